/*
 * Lays out the interface for a collection named "SetsEdit": one fixed 640x480 window whose left
 * panel holds labelled choice buttons, two colour pickers and pairs of horizontal scrollbars,
 * beside a right-hand background panel. A constructor, SetScreensVar or AddToScreens can bind the
 * controller to a Screens object and pick up that object's MWin and program. CreateCollection or
 * AddCollectionToDesktop then creates the collection, that call creates the window, and the window
 * is filled with widgets. Each window and widget is kept in a public field, and RemoveVars resets
 * them all to null. The start, tick, render and button callbacks do no work here.
 */
using Engine;
using Engine.GUI;
using BrasaRix.Modules.GUI;

namespace BrasaRix.Modules.GUI
{
    /// <summary>
    /// Its state is the program reference, the collection and window it created, and one field per
    /// widget. Each widget field stays null until the button builder has created that widget for
    /// the current window.
    /// </summary>
    public class SetsEditCollectionController : CollectionController
    {
        /// <summary>
        /// Copied from the MWin. It stays null when neither the base constructor nor SetScreensVar
        /// leaves a non-null _mwin.
        /// </summary>
        public Program _program;

        // Variables
        public Collection _collection;
        /// <summary>
        /// The single window built by AddMainWinWindowToCollectionNormal. It is null before that
        /// call and null again when AddWindow fails.
        /// </summary>
        public Window _mainWinWindow;
        /// <summary>
        /// Fields ending in TextText hold plain Text labels and fields ending in Choice hold Choice
        /// buttons. The two Bg text fields are background panels drawn with the "Back1" and "Back3"
        /// texbut ids. The button builder assigns every one of these fields and RemoveVars clears
        /// them.
        /// </summary>
        public Button _mainWinBgText;
        public Button _mainWinWhichTextText;
        public Button _mainWinWhichChoice;
        public Button _mainWinCloseButton;
        public Button _mainWinTypeTextText;
        public Button _mainWinSeTypeChoice;
        public Button _mainWinShapeTextText;
        public Button _mainWinShapeChoice;
        public Button _mainWinFileTextText;
        public Button _mainWinFilenameButton;
        /// <summary>
        /// Created as a List button on the File row, in the same 200-wide slot as the Filename and
        /// Browse buttons.
        /// </summary>
        public Button _mainWinTexturesList;
        public Button _mainWinLitTextText;
        public Button _mainWinLitChoice;
        public Button _mainWinGradientTextText;
        public Button _mainWinGradientChoice;
        public Button _mainWinBrowseButton;
        public Button _mainWinColour1TextText;
        /// <summary>
        /// The colour pickers are a separate widget type, created with AddColourPicker rather than
        /// AddButton.
        /// </summary>
        public ColourPicker _mainWinColour1Colour;
        public Button _mainWinColour2TextText;
        public ColourPicker _mainWinColour2Colour;
        public Button _mainWinXTilingTextText;
        public Button _mainWinXTilingChoice;
        public Button _mainWinYTilingTextText;
        public Button _mainWinYTilingChoice;
        public Button _mainWinExtraSizeTextText;
        /// <summary>
        /// Extra size and playing area each get a pair of horizontal scrollbars, width first and
        /// then height, followed by a "?" push button on the same row.
        /// </summary>
        public HorzScrollbar _mainWinExtraWidthHScrollbar;
        public HorzScrollbar _mainWinExtraHeightHScrollbar;
        public Button _mainWinExtraSizeInfoButton;
        public Button _mainWinRenderBgText;
        public Button _mainWinPlayingAreaSizeTextText;
        public HorzScrollbar _mainWinPlayingAreaWidthHScrollbar;
        public HorzScrollbar _mainWinPlayingAreaHeightHScrollbar;
        public Button _mainWinPlayingAreaSizeInfoButton;

        /// <summary>
        /// The MWin is passed to the base constructor. _program is nulled and RemoveVars clears
        /// every widget field before anything else, so a new controller starts with no stale
        /// references. When screens is given, SetScreensVar sets _mwin from the screens' own MWin.
        /// The final check then copies the program from whichever _mwin is current, and leaves
        /// _program null if there is none.
        /// </summary>
        public SetsEditCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
        {
            _program = null;

            // RemoveVars is overridden in this class, so this call runs this class's version. It
            // nulls the collection, the window and every widget field.
            RemoveVars();

            if (screens != null)
            {
                SetScreensVar(screens);
            }

            if (_mwin != null)
            {
                _program = _mwin._program;
            }
        }

        /// <summary>
        /// Follows the same sequence as the MWin constructor. Here _mwin can only come from the
        /// base constructor or, when screens is non-null, from SetScreensVar.
        /// </summary>
        public SetsEditCollectionController(Screens screens) : base(screens)
        {
            _program = null;

            RemoveVars();

            if (screens != null)
            {
                SetScreensVar(screens);
            }

            if (_mwin != null)
            {
                _program = _mwin._program;
            }
        }

        /// <summary>
        /// Binds the controller to screens and to the MWin it returns, then copies that MWin's
        /// program. Precondition: screens and screens.GetMWin() must both be non-null, as the
        /// assert states. SetScreens runs before _mwin and _program are replaced.
        /// </summary>
        public void SetScreensVar(Screens screens)
        {
            Log.Assert(screens != null && screens.GetMWin() != null, "");
            SetScreens(screens);
            _mwin = screens.GetMWin();
            _program = _mwin._program;
        }

        /// <summary>
        /// Registers this controller as the screen for screenId. SetScreensVar runs first, so _mwin
        /// and _program are already set when the screen is added. The result is whatever
        /// screens.AddScreen reports.
        /// </summary>
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            Log.Assert(screens != null, "");

            SetScreensVar(screens);

            return screens.AddScreen(screenId, this);
        }

        /// <summary>
        /// StartingCB, TickCB and RenderCB have empty bodies. Starting the screen, each tick and
        /// each render stage therefore do no work in this controller.
        /// </summary>
        public override void StartingCB(object extraData)
        {
        }

        public override void TickCB()
        {
        }

        public override void RenderCB(RenderStage renderStage)
        {
        }

        /// <summary>
        /// Returns false for every button and callback info without inspecting either.
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            return false;
        }

        // Mwin
        public override bool CreateCollection(MWin mwinp)
        {
            // Creates the collection on mwinp's own desktop. Returns false for a null MWin or when
            // AddCollectionToDesktop yields null, and true otherwise.
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return false;
            }

            // mwinp.GetDesktop() is passed explicitly. If it is null, AddCollectionToDesktop makes
            // the same call again as its fallback and logs when the result is still null.
            if(AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates the "SetsEdit" collection on desktop, or on mwinp's default desktop when desktop
        /// is null, builds its window and remembers the collection in _collection. _collection is
        /// cleared first, so every early return leaves it null rather than pointing at an earlier
        /// collection. Returns null when mwinp is missing, when the default desktop is missing or
        /// when AddCollection fails.
        /// </summary>
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            _collection = null;

            if(mwinp == null)
            {
                Log.Error("No mwinp");
                return null;
            }

            Desktop d;

            if(desktop != null)
            {
                d = desktop;
            }
            else
            {
                d = mwinp.GetDesktop();
                if(d == null)
                {
                    Log.Error("Could not get default desktop");
                    return null;
                }
            }

            Collection c = d.AddCollection("SetsEdit");
            if (c != null)
            {
                bool done = false;

                // The collection first takes the MWin's layout. AddMainWinWindowToCollectionNormal
                // then sets it to Program.Layout.Desktop before adding the window, so Desktop is
                // the value that stays in place.
                c.SetScreenLayout(mwinp.GetScreenLayout());
                // The Landscape branch and the fallback call the same Normal builder, so every
                // layout gets identical content. done only stops the fallback from adding a second
                // window once the first branch has run.
                if (mwinp.GetScreenLayout() == Program.Layout.Landscape)
                {
                    AddMainWinWindowToCollectionNormal(c);
                    done = true;
                }

                if(!done)
                {
                    // The window builder's return value is not checked. c is stored and returned
                    // whenever the collection itself was created, even when no window could be
                    // added.
                    AddMainWinWindowToCollectionNormal(c);
                    done = true;
                }
            }
            else
            {
                Log.Error("Could not create collection 'SetsEdit'");
                return null;
            }

            _collection = c;

            return c;
        }

        /// <summary>
        /// Fills an existing window w with the widgets for layout. Landscape and every other layout
        /// use the same Normal builder, so the result is true for any non-null window. The
        /// builder's own success flag is not passed on, so a failed widget is reported only by the
        /// builder's log message.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            if (w == null)
            {
                Log.ErrorDoesNotExist(null);
                return false;
            }

            bool done = false;

            if (layout == Program.Layout.Landscape)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                done = true;
            }

            if (!done)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                done = true;
            }

            return done;
        }
        // MainWin
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            // Cleared first so that a failed AddWindow leaves the field null.
            _mainWinWindow = null;

            // The window fills 640x480 from the origin, cannot be moved and has no title bar, hide
            // button or extra button. Its title and back texbuts use "MWIN_TEXBUT_NONE".
            Window.CreateInfo info = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0.0f,
                Y = 0.0f,
                W = 640.0f,
                H = 480.0f,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = false,
                HasExtraButton = false,
                HasTitleBar = false,
                TitleTexbutId = "MWIN_TEXBUT_NONE",
                HideTexbutId = null,
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_NONE",
                TitleFontId = "MWIN_FONT_DEFAULT",
                TitleStr = null,
                HideButtonStr = null,
                ExtraButtonStr = null,
                TitleLangToken = null,
                HideButtonLangToken = null,
                ExtraButtonLangToken = null
            };

            // The layout is fixed to Desktop here, whatever layout the caller set on c.
            c.SetScreenLayout(Program.Layout.Desktop);
            // info is passed with the in modifier, which makes it a read-only reference.
            _mainWinWindow = c.AddWindow("MainWin", in info);
            if(_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }

            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            
            // A widget failure is logged, but the window is still kept, given this controller and
            // returned. Callers can therefore receive a window whose widget fields are partly
            // null.
            if(!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            // Links the window back to this controller once its widgets exist.
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// Creates every widget of the main window in w's first group and stores each one in its
        /// field. All fields are nulled before the null-window check, so after a failure none still
        /// points at a widget from an earlier window. A missing widget does not stop the build: its
        /// setup is skipped, done becomes false, and the remaining widgets are still created. If
        /// any widget failed, the method logs once and returns false at the end.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            // Variables
            _mainWinBgText = null;
            _mainWinWhichTextText = null;
            _mainWinWhichChoice = null;
            _mainWinCloseButton = null;
            _mainWinTypeTextText = null;
            _mainWinSeTypeChoice = null;
            _mainWinShapeTextText = null;
            _mainWinShapeChoice = null;
            _mainWinFileTextText = null;
            _mainWinFilenameButton = null;
            _mainWinTexturesList = null;
            _mainWinLitTextText = null;
            _mainWinLitChoice = null;
            _mainWinGradientTextText = null;
            _mainWinGradientChoice = null;
            _mainWinBrowseButton = null;
            _mainWinColour1TextText = null;
            _mainWinColour1Colour = null;
            _mainWinColour2TextText = null;
            _mainWinColour2Colour = null;
            _mainWinXTilingTextText = null;
            _mainWinXTilingChoice = null;
            _mainWinYTilingTextText = null;
            _mainWinYTilingChoice = null;
            _mainWinExtraSizeTextText = null;
            _mainWinExtraWidthHScrollbar = null;
            _mainWinExtraHeightHScrollbar = null;
            _mainWinExtraSizeInfoButton = null;
            _mainWinRenderBgText = null;
            _mainWinPlayingAreaSizeTextText = null;
            _mainWinPlayingAreaWidthHScrollbar = null;
            _mainWinPlayingAreaHeightHScrollbar = null;
            _mainWinPlayingAreaSizeInfoButton = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool done = true;
            // Left panel background: it spans x 20 to 310 (20+290) and y 105 to 425 (105+320).
            // That encloses every left-hand row, the lowest of which ends at 415 (400+15).
            _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 20.0f, 105.0f, 290.0f, 320.0f);
            if (_mainWinBgText != null)
            {
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBgText.SetTextScale(1.0f, 1.0f);
                _mainWinBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            // The heading is centred over the Which choice. It starts at 56.27 and is 212.45 wide,
            // so its centre is 56.27+106.225 = 162.495, matching the choice's centre of 25+137.5 =
            // 162.5. "Edit Part" is the creation text, and the language token is assigned after
            // the styling.
            _mainWinWhichTextText = w.GetFirstGroup().AddButton("WhichText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Edit Part", 56.27f, 110.0f, 212.45f, 20.0f);
            if (_mainWinWhichTextText != null)
            {
                // Only the 20-high heading, the Which choice and the Close button call
                // UseStandardHeight(true). The 15-high and 30-high rows keep their given heights.
                _mainWinWhichTextText.UseStandardHeight(true);
                _mainWinWhichTextText.SetFont("Main");
                _mainWinWhichTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWhichTextText.SetTextScale(1.0f, 1.0f);
                _mainWinWhichTextText.SetTextAlign(Font.TextAlign.Center);
                _mainWinWhichTextText.SetTextLanguageToken("EditBoard_WhichText");
            }
            else
            {
                done = false;
            }
            _mainWinWhichChoice = w.GetFirstGroup().AddButton("Which", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 25.0f, 135.0f, 275.0f, 20.0f);
            if (_mainWinWhichChoice != null)
            {
                _mainWinWhichChoice.UseStandardHeight(true);
                _mainWinWhichChoice.SetFont("Main");
                _mainWinWhichChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWhichChoice.SetTextScale(1.0f, 1.0f);
                _mainWinWhichChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            // The Close button sits in the panel's top-right corner. It starts at x 285 and is 25
            // wide, so it ends at 310, the panel's right edge (20+290), at the panel's top y of
            // 105.
            _mainWinCloseButton = w.GetFirstGroup().AddButton("Close", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "X", 285.0f, 105.0f, 25.0f, 20.0f);
            if (_mainWinCloseButton != null)
            {
                _mainWinCloseButton.UseStandardHeight(true);
                _mainWinCloseButton.SetFont("Main");
                _mainWinCloseButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCloseButton.SetTextScale(1.0f, 1.0f);
                _mainWinCloseButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            // Each labelled row follows one pattern: a right-aligned label at x 25, 70 wide and
            // ending at 95, then the control at x 100, 200 wide and ending at 300, leaving a
            // 5-pixel gap. Rows step by 20: Type at 170, Shape at 190, File at 210, Lighting at
            // 230 and Gradient at 250.
            _mainWinTypeTextText = w.GetFirstGroup().AddButton("TypeText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Type", 25.0f, 170.0f, 70.0f, 15.0f);
            if (_mainWinTypeTextText != null)
            {
                _mainWinTypeTextText.SetFont("Main");
                _mainWinTypeTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                // Row text is scaled 0.75 horizontally and 0.9 vertically. The heading, the Close
                // button, the backgrounds and the "?" buttons keep a scale of 1.0.
                _mainWinTypeTextText.SetTextScale(0.75f, 0.9f);
                _mainWinTypeTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinTypeTextText.SetTextLanguageToken("EditBoard_TypeText");
            }
            else
            {
                done = false;
            }
            _mainWinSeTypeChoice = w.GetFirstGroup().AddButton("SeType", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 100.0f, 170.0f, 200.0f, 15.0f);
            if (_mainWinSeTypeChoice != null)
            {
                _mainWinSeTypeChoice.SetFont("Main");
                _mainWinSeTypeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSeTypeChoice.SetTextScale(0.75f, 0.9f);
                _mainWinSeTypeChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            _mainWinShapeTextText = w.GetFirstGroup().AddButton("ShapeText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Shape", 25.0f, 190.0f, 70.0f, 15.0f);
            if (_mainWinShapeTextText != null)
            {
                _mainWinShapeTextText.SetFont("Main");
                _mainWinShapeTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinShapeTextText.SetTextScale(0.75f, 0.9f);
                _mainWinShapeTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinShapeTextText.SetTextLanguageToken("EditBoard_ShapeText");
            }
            else
            {
                done = false;
            }
            _mainWinShapeChoice = w.GetFirstGroup().AddButton("Shape", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 100.0f, 190.0f, 200.0f, 15.0f);
            if (_mainWinShapeChoice != null)
            {
                _mainWinShapeChoice.SetFont("Main");
                _mainWinShapeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinShapeChoice.SetTextScale(0.75f, 0.9f);
                _mainWinShapeChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            _mainWinFileTextText = w.GetFirstGroup().AddButton("FileText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "File", 25.0f, 210.0f, 70.0f, 15.0f);
            if (_mainWinFileTextText != null)
            {
                _mainWinFileTextText.SetFont("Main");
                _mainWinFileTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFileTextText.SetTextScale(0.75f, 0.9f);
                _mainWinFileTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinFileTextText.SetTextLanguageToken("EditBoard_FileText");
            }
            else
            {
                done = false;
            }
            // The Filename push button covers x 100 to 235 on the File row. That leaves a 10-pixel
            // gap before Browse, which runs from 245 to 300 (245+55).
            _mainWinFilenameButton = w.GetFirstGroup().AddButton("Filename", Button.ButtonType.PushButton, "Black2", "", 100.0f, 210.0f, 135.0f, 15.0f);
            if (_mainWinFilenameButton != null)
            {
                _mainWinFilenameButton.SetFont("Main");
                _mainWinFilenameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFilenameButton.SetTextScale(0.75f, 0.9f);
                _mainWinFilenameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            // The Textures list sits at x 100, y 210 and is 200 wide, so it covers the same
            // rectangle as Filename and Browse together. "Row 1" is its creation text.
            _mainWinTexturesList = w.GetFirstGroup().AddButton("Textures", Button.ButtonType.List, "MWIN_TEXBUT_DEFAULT", "Row 1", 100.0f, 210.0f, 200.0f, 15.0f);
            if (_mainWinTexturesList != null)
            {
                _mainWinTexturesList.SetFont("Main");
                _mainWinTexturesList.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTexturesList.SetTextScale(0.75f, 0.9f);
                _mainWinTexturesList.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            _mainWinLitTextText = w.GetFirstGroup().AddButton("LitText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Lighting", 25.0f, 230.0f, 70.0f, 15.0f);
            if (_mainWinLitTextText != null)
            {
                _mainWinLitTextText.SetFont("Main");
                _mainWinLitTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLitTextText.SetTextScale(0.75f, 0.9f);
                _mainWinLitTextText.SetTextAlign(Font.TextAlign.Right);
                // The Lighting label uses the "Lights_Title" token, whereas the other labels use
                // EditBoard_ tokens.
                _mainWinLitTextText.SetTextLanguageToken("Lights_Title");
            }
            else
            {
                done = false;
            }
            _mainWinLitChoice = w.GetFirstGroup().AddButton("Lit", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 100.0f, 230.0f, 200.0f, 15.0f);
            if (_mainWinLitChoice != null)
            {
                _mainWinLitChoice.SetFont("Main");
                _mainWinLitChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLitChoice.SetTextScale(0.75f, 0.9f);
                _mainWinLitChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            _mainWinGradientTextText = w.GetFirstGroup().AddButton("GradientText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Gradient", 25.0f, 250.0f, 70.0f, 15.0f);
            if (_mainWinGradientTextText != null)
            {
                _mainWinGradientTextText.SetFont("Main");
                _mainWinGradientTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGradientTextText.SetTextScale(0.75f, 0.9f);
                _mainWinGradientTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinGradientTextText.SetTextLanguageToken("EditBoard_GradientText");
            }
            else
            {
                done = false;
            }
            _mainWinGradientChoice = w.GetFirstGroup().AddButton("Gradient", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 100.0f, 250.0f, 200.0f, 15.0f);
            if (_mainWinGradientChoice != null)
            {
                _mainWinGradientChoice.SetFont("Main");
                _mainWinGradientChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGradientChoice.SetTextScale(0.75f, 0.9f);
                _mainWinGradientChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            _mainWinBrowseButton = w.GetFirstGroup().AddButton("Browse", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Browse...", 245.0f, 210.0f, 55.0f, 15.0f);
            if (_mainWinBrowseButton != null)
            {
                _mainWinBrowseButton.SetFont("Main");
                _mainWinBrowseButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBrowseButton.SetTextScale(0.75f, 0.9f);
                _mainWinBrowseButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinBrowseButton.SetTextLanguageToken("EditBoard_Browse");
            }
            else
            {
                done = false;
            }
            // The colour rows are 30 high. Colour 1 runs from y 270 to 300 and Colour 2 starts at
            // 305, keeping a 5-pixel gap. The next row begins at 340 (305+30+5).
            _mainWinColour1TextText = w.GetFirstGroup().AddButton("Colour1Text", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Colour 1", 25.0f, 270.0f, 70.0f, 30.0f);
            if (_mainWinColour1TextText != null)
            {
                _mainWinColour1TextText.SetFont("Main");
                _mainWinColour1TextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinColour1TextText.SetTextScale(0.75f, 0.9f);
                _mainWinColour1TextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinColour1TextText.SetTextLanguageToken("EditBoard_Colour1Text");
            }
            else
            {
                done = false;
            }
            // The colour pickers get a single-space text and no language token.
            _mainWinColour1Colour = w.GetFirstGroup().AddColourPicker("Colour1", "MWIN_TEXBUT_DEFAULT", " ", 100.0f, 270.0f, 200.0f, 30.0f);
            if (_mainWinColour1Colour != null)
            {
                _mainWinColour1Colour.SetFont("Main");
                _mainWinColour1Colour.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinColour1Colour.SetTextScale(0.75f, 0.9f);
                _mainWinColour1Colour.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            _mainWinColour2TextText = w.GetFirstGroup().AddButton("Colour2Text", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Colour 2", 25.0f, 305.0f, 70.0f, 30.0f);
            if (_mainWinColour2TextText != null)
            {
                _mainWinColour2TextText.SetFont("Main");
                _mainWinColour2TextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinColour2TextText.SetTextScale(0.75f, 0.9f);
                _mainWinColour2TextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinColour2TextText.SetTextLanguageToken("EditBoard_Colour2Text");
            }
            else
            {
                done = false;
            }
            _mainWinColour2Colour = w.GetFirstGroup().AddColourPicker("Colour2", "MWIN_TEXBUT_DEFAULT", " ", 100.0f, 305.0f, 200.0f, 30.0f);
            if (_mainWinColour2Colour != null)
            {
                _mainWinColour2Colour.SetFont("Main");
                _mainWinColour2Colour.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinColour2Colour.SetTextScale(0.75f, 0.9f);
                _mainWinColour2Colour.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            // After the colour rows the 20-pixel step resumes: Horz. Tiling at 340, Vert. Tiling
            // at 360, Extra Size at 380 and Playing Area at 400.
            _mainWinXTilingTextText = w.GetFirstGroup().AddButton("XTilingText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Horz. Tiling", 25.0f, 340.0f, 70.0f, 15.0f);
            if (_mainWinXTilingTextText != null)
            {
                _mainWinXTilingTextText.SetFont("Main");
                _mainWinXTilingTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinXTilingTextText.SetTextScale(0.75f, 0.9f);
                _mainWinXTilingTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinXTilingTextText.SetTextLanguageToken("EditBoard_XTilingText");
            }
            else
            {
                done = false;
            }
            _mainWinXTilingChoice = w.GetFirstGroup().AddButton("XTiling", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 100.0f, 340.0f, 200.0f, 15.0f);
            if (_mainWinXTilingChoice != null)
            {
                _mainWinXTilingChoice.SetFont("Main");
                _mainWinXTilingChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinXTilingChoice.SetTextScale(0.75f, 0.9f);
                _mainWinXTilingChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            _mainWinYTilingTextText = w.GetFirstGroup().AddButton("YTilingText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Vert. Tiling", 25.0f, 360.0f, 70.0f, 15.0f);
            if (_mainWinYTilingTextText != null)
            {
                _mainWinYTilingTextText.SetFont("Main");
                _mainWinYTilingTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinYTilingTextText.SetTextScale(0.75f, 0.9f);
                _mainWinYTilingTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinYTilingTextText.SetTextLanguageToken("EditBoard_YTilingText");
            }
            else
            {
                done = false;
            }
            _mainWinYTilingChoice = w.GetFirstGroup().AddButton("YTiling", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 100.0f, 360.0f, 200.0f, 15.0f);
            if (_mainWinYTilingChoice != null)
            {
                _mainWinYTilingChoice.SetFont("Main");
                _mainWinYTilingChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinYTilingChoice.SetTextScale(0.75f, 0.9f);
                _mainWinYTilingChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            _mainWinExtraSizeTextText = w.GetFirstGroup().AddButton("ExtraSizeText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Extra Size", 25.0f, 380.0f, 70.0f, 15.0f);
            if (_mainWinExtraSizeTextText != null)
            {
                _mainWinExtraSizeTextText.SetFont("Main");
                _mainWinExtraSizeTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinExtraSizeTextText.SetTextScale(0.75f, 0.9f);
                _mainWinExtraSizeTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinExtraSizeTextText.SetTextLanguageToken("EditBoard_ExtraSizeText");
            }
            else
            {
                done = false;
            }
            // On a scrollbar row the width bar spans x 100 to 185, the height bar 190 to 275 and
            // the "?" button 285 to 300. All three together end at the same x of 300 as the
            // full-width controls.
            _mainWinExtraWidthHScrollbar = w.GetFirstGroup().AddHorzScrollbar("ExtraWidth", "MWIN_TEXBUT_DEFAULT", "", 100.0f, 380.0f, 85.0f, 15.0f);
            if (_mainWinExtraWidthHScrollbar != null)
            {
                _mainWinExtraWidthHScrollbar.SetFont("Main");
                _mainWinExtraWidthHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinExtraWidthHScrollbar.SetTextScale(0.75f, 0.9f);
                _mainWinExtraWidthHScrollbar.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            _mainWinExtraHeightHScrollbar = w.GetFirstGroup().AddHorzScrollbar("ExtraHeight", "MWIN_TEXBUT_DEFAULT", "", 190.0f, 380.0f, 85.0f, 15.0f);
            if (_mainWinExtraHeightHScrollbar != null)
            {
                _mainWinExtraHeightHScrollbar.SetFont("Main");
                _mainWinExtraHeightHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinExtraHeightHScrollbar.SetTextScale(0.75f, 0.9f);
                _mainWinExtraHeightHScrollbar.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            // The "?" buttons are 15 by 15 squares with literal text and no language token.
            _mainWinExtraSizeInfoButton = w.GetFirstGroup().AddButton("ExtraSizeInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 285.0f, 380.0f, 15.0f, 15.0f);
            if (_mainWinExtraSizeInfoButton != null)
            {
                _mainWinExtraSizeInfoButton.SetFont("Main");
                _mainWinExtraSizeInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinExtraSizeInfoButton.SetTextScale(1.0f, 1.0f);
                _mainWinExtraSizeInfoButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            // Right-hand background: it spans x 330 to 620 (330+290) and y 105 to 375 (105+270).
            // It has the left panel's width and a 20-pixel gap from it (310 to 330). It also
            // leaves 20 pixels to the right edge of the 640-wide window, matching the 20-pixel
            // left margin.
            _mainWinRenderBgText = w.GetFirstGroup().AddButton("RenderBg", Button.ButtonType.Text, "Back3", "", 330.0f, 105.0f, 290.0f, 270.0f);
            if (_mainWinRenderBgText != null)
            {
                _mainWinRenderBgText.SetFont("Main");
                _mainWinRenderBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinRenderBgText.SetTextScale(1.0f, 1.0f);
                _mainWinRenderBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            // The Playing Area row, at y 400, is the lowest row and is built after the right
            // panel. Its label, two scrollbars and "?" button mirror the Extra Size row 20 pixels
            // lower.
            _mainWinPlayingAreaSizeTextText = w.GetFirstGroup().AddButton("PlayingAreaSizeText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Playing Area", 25.0f, 400.0f, 70.0f, 15.0f);
            if (_mainWinPlayingAreaSizeTextText != null)
            {
                _mainWinPlayingAreaSizeTextText.SetFont("Main");
                _mainWinPlayingAreaSizeTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPlayingAreaSizeTextText.SetTextScale(0.75f, 0.9f);
                _mainWinPlayingAreaSizeTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinPlayingAreaSizeTextText.SetTextLanguageToken("EditBoard_PlayingAreaSizeText");
            }
            else
            {
                done = false;
            }
            _mainWinPlayingAreaWidthHScrollbar = w.GetFirstGroup().AddHorzScrollbar("PlayingAreaWidth", "MWIN_TEXBUT_DEFAULT", "", 100.0f, 400.0f, 85.0f, 15.0f);
            if (_mainWinPlayingAreaWidthHScrollbar != null)
            {
                _mainWinPlayingAreaWidthHScrollbar.SetFont("Main");
                _mainWinPlayingAreaWidthHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPlayingAreaWidthHScrollbar.SetTextScale(0.75f, 0.9f);
                _mainWinPlayingAreaWidthHScrollbar.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            _mainWinPlayingAreaHeightHScrollbar = w.GetFirstGroup().AddHorzScrollbar("PlayingAreaHeight", "MWIN_TEXBUT_DEFAULT", "", 190.0f, 400.0f, 85.0f, 15.0f);
            if (_mainWinPlayingAreaHeightHScrollbar != null)
            {
                _mainWinPlayingAreaHeightHScrollbar.SetFont("Main");
                _mainWinPlayingAreaHeightHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPlayingAreaHeightHScrollbar.SetTextScale(0.75f, 0.9f);
                _mainWinPlayingAreaHeightHScrollbar.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }
            _mainWinPlayingAreaSizeInfoButton = w.GetFirstGroup().AddButton("PlayingAreaSizeInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 285.0f, 400.0f, 15.0f, 15.0f);
            if (_mainWinPlayingAreaSizeInfoButton != null)
            {
                _mainWinPlayingAreaSizeInfoButton.SetFont("Main");
                _mainWinPlayingAreaSizeInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPlayingAreaSizeInfoButton.SetTextScale(1.0f, 1.0f);
                _mainWinPlayingAreaSizeInfoButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                done = false;
            }

            // done is false when at least one widget is null. Widgets that were created stay in
            // the window and in their fields.
            if(!done)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Nulls the collection, the window and every widget field: the same list the button
        /// builder clears, plus _collection and _mainWinWindow. _program is left untouched. Both
        /// constructors call this first. It only drops references and removes nothing from the
        /// desktop.
        /// </summary>
        public override void RemoveVars()
        {
            _collection = null;
            _mainWinWindow = null;
            _mainWinBgText = null;
            _mainWinWhichTextText = null;
            _mainWinWhichChoice = null;
            _mainWinCloseButton = null;
            _mainWinTypeTextText = null;
            _mainWinSeTypeChoice = null;
            _mainWinShapeTextText = null;
            _mainWinShapeChoice = null;
            _mainWinFileTextText = null;
            _mainWinFilenameButton = null;
            _mainWinTexturesList = null;
            _mainWinLitTextText = null;
            _mainWinLitChoice = null;
            _mainWinGradientTextText = null;
            _mainWinGradientChoice = null;
            _mainWinBrowseButton = null;
            _mainWinColour1TextText = null;
            _mainWinColour1Colour = null;
            _mainWinColour2TextText = null;
            _mainWinColour2Colour = null;
            _mainWinXTilingTextText = null;
            _mainWinXTilingChoice = null;
            _mainWinYTilingTextText = null;
            _mainWinYTilingChoice = null;
            _mainWinExtraSizeTextText = null;
            _mainWinExtraWidthHScrollbar = null;
            _mainWinExtraHeightHScrollbar = null;
            _mainWinExtraSizeInfoButton = null;
            _mainWinRenderBgText = null;
            _mainWinPlayingAreaSizeTextText = null;
            _mainWinPlayingAreaWidthHScrollbar = null;
            _mainWinPlayingAreaHeightHScrollbar = null;
            _mainWinPlayingAreaSizeInfoButton = null;
        }
}
}

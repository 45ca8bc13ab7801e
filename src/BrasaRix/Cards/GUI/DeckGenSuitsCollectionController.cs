/*
 * Builds and holds the controls for the deck suit settings: a suits choice, colour-keeping and
 * transparency choices, one colour picker per suit, two lock checkboxes and a note, all inside one
 * fixed 640 by 480 window. Setup binds the controller to a Screens object, which supplies the MWin
 * and, through it, the Program. CreateCollection or AddCollectionToDesktop then adds a collection
 * named DeckGenSuits to a desktop; that call adds the window, and the window call adds the
 * controls. Each created control is kept in a public field, and RemoveVars sets those fields back
 * to null. The start, tick, render and button callbacks do nothing here.
 */
using Engine;
using Engine.GUI;

namespace BrasaRix.Cards.GUI
{
    /// <summary>
    /// The controller owns the references to its collection, window and controls, and the window is
    /// given this object as its controller once the controls are built.
    /// </summary>
    public class DeckGenSuitsCollectionController : CollectionController
    {
        #region Views
        // Outer pointers
        public Program _program;
        // Collections
        public Collection _collection;
        // Windows
        public Window _mainWinWindow;
        // Buttons
        public Button _mainWinSysSuitsPanel;
        /// <summary>
        /// Each control field is null until AddMainWinWindowButtonsToWindowNormal creates that
        /// control, and stays null if its creation returned null. Callers must check for null
        /// before use.
        /// </summary>
        public Button _mainWinSuitsTextText;
        public Button _mainWinSuitsChoice;
        public Button _mainWinSuitColsTextText;
        public Button _mainWinSuitColsChoice;
        public Button _mainWinSuitTransTextText;
        public Button _mainWinSuitTransChoice;
        public Button _mainWinHeartsColTextText;
        /// <summary>
        /// The four suit colour fields use ColourPicker rather than Button because they are created
        /// with AddColourPicker instead of AddButton.
        /// </summary>
        public ColourPicker _mainWinHeartsColColour;
        public Button _mainWinDiamondsColTextText;
        public ColourPicker _mainWinDiamondsColColour;
        public Button _mainWinSpadesColTextText;
        public ColourPicker _mainWinSpadesColColour;
        public Button _mainWinClubsColTextText;
        public ColourPicker _mainWinClubsColColour;
        public Button _mainWinDiamondsLockCheckbox;
        public Button _mainWinClubsLockCheckbox;
        public Button _mainWinFourColNoteText;
        #endregion Views

        #region Setup
        /// <summary>
        /// RemoveVars runs before anything else so every view field starts as null. _program is
        /// then filled from the given screens if there are any, and otherwise from whatever _mwin
        /// the base constructor left.
        /// </summary>
        public DeckGenSuitsCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
        {
            _program = null;
            RemoveVars();

            if (screens != null)
            {
                SetScreensVar(screens);
            }

            // With a non-null screens, SetScreensVar has already set _program, so this reads the
            // same value again. With null screens it is the only way _program can be set.
            if (_mwin != null)
            {
                _program = _mwin._program;
            }
        }

        /// <summary>
        /// Same sequence as the MWin constructor, but the base gets only the screens. When screens
        /// is null, _program stays null unless the base constructor set _mwin.
        /// </summary>
        public DeckGenSuitsCollectionController(Screens screens) : base(screens)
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
        /// The order matters: SetScreens runs first, then _mwin is read from the screens and
        /// _program from that _mwin. A null screens or a screens without an MWin fails the
        /// assertion before the fields are read.
        /// </summary>
        public void SetScreensVar(Screens screens)
        {
            Log.Assert(screens != null && screens.GetMWin() != null, "");

            SetScreens(screens);
            _mwin = screens.GetMWin();
            _program = _mwin._program;
        }

        /// <summary>
        /// The controller is bound to the screens before it is registered. The fields stay set even
        /// when AddScreen reports failure, and the result of AddScreen is passed straight back to
        /// the caller.
        /// </summary>
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            Log.Assert(screens != null, "");

            // Set variables successfully
            SetScreensVar(screens);

            return screens.AddScreen(screenId, this);
        }
        #endregion Setup

        #region CollectionController
        /// <summary>
        /// No start-up work is needed. The extra data passed on start is ignored.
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
        /// Returns false for every button, so no button event is handled by this controller itself.
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            return false;
        }

        /// <summary>
        /// Passes the MWin's own desktop on explicitly. If that desktop is null,
        /// AddCollectionToDesktop falls back to the same GetDesktop call, logs, and returns null,
        /// which makes this return false.
        /// </summary>
        public override bool CreateCollection(MWin mwinp)
        {
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return false;
            }
            // Add the collection
            if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// _collection is cleared first and assigned only at the end. Any early return therefore
        /// leaves it null, and the caller never sees a stale collection from an earlier call.
        /// </summary>
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            _collection = null;
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return null;
            }
            // Use default desktop
            Desktop wantDesktop;
            // A passed desktop takes priority. A null desktop means the MWin's default desktop is
            // used, and if that is also missing the method logs and returns null.
            if (desktop != null)
            {
                wantDesktop = desktop;
            }
            else
            {
                wantDesktop = mwinp.GetDesktop();
                if (wantDesktop == null)
                {
                    Log.Error("Could not get default desktop");
                    return null;
                }
            }
            // Add new collection to desktop
            Collection childCol = wantDesktop.AddCollection("DeckGenSuits");
            // Once the collection exists, the window is always added. The return value of
            // AddMainWinWindowToCollectionNormal is not checked here, so the collection is stored
            // and returned even if the window could not be added.
            if (childCol != null)
            {
                // Just set the screen layout. This is just for it
                childCol.SetScreenLayout(mwinp.GetScreenLayout());
                // Check for layout
                bool layoutAdded = false;
                // Desktop is the only layout with its own case, and it uses the normal window. Any
                // other layout falls through to the check below and gets the same window.
                // layoutAdded ensures the window is added exactly once in both paths.
                switch (mwinp.GetScreenLayout())
    {
    case Program.Layout.Desktop:
                    {
            AddMainWinWindowToCollectionNormal(childCol);
                        layoutAdded = true;
                    }
                    break;
    default:
        break;
                }
                if (!layoutAdded)
                {
                    AddMainWinWindowToCollectionNormal(childCol);
                    layoutAdded = true;
                }
            }
            else
            {
                Log.Error("Could not create collection 'DeckGenSuits'");
                return null;
            }
            // Now possible
            _collection = childCol;
            return childCol;
        }

        /// <summary>
        /// Picks the control set for a layout using the same switch-and-fallback as
        /// AddCollectionToDesktop, so every layout gets the normal controls. It returns false only
        /// for a null window. A failure inside AddMainWinWindowButtonsToWindowNormal still returns
        /// true.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            if (w == null)
            {
                Log.ErrorDoesNotExist();
                return false;
            }

            // Check for layout
            bool layoutAdded = false;
            switch (layout)
            {
            case Program.Layout.Desktop:
                {
                    AddMainWinWindowButtonsToWindowNormal(w);
                    layoutAdded = true;
                }
                break;
            default:
                break;
            }
            // Reached for any layout other than Desktop, so those layouts get the normal controls
            // too.
            if (!layoutAdded)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                layoutAdded = true;
            }

            return true;
        }

        /// <summary>
        /// Creates a window named MainWin: 640 by 480 at position 0,0, not movable, with no title
        /// bar and no hide or extra buttons. It then adds the controls and hands the window to this
        /// controller. _mainWinWindow is cleared first, so a failed AddWindow leaves it null.
        /// </summary>
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            _mainWinWindow = null;
            Window.CreateInfo cInfo = new Window.CreateInfo();
            cInfo.Type = Window.WindowType.Normal;
            cInfo.X = 0.000000f;
            cInfo.Y = 0.000000f;
            cInfo.W = 640.000000f;
            cInfo.H = 480.000000f;
            cInfo.Moveable = Window.MoveableType.NotMoveable;
            cInfo.HasHideButton = false;
            cInfo.HasExtraButton = false;
            cInfo.HasTitleBar = false;
            cInfo.TitleTexbutId = "MWIN_TEXBUT_NONE";
            cInfo.HideTexbutId = null;
            cInfo.ExtraTexbutId = null;
            cInfo.BackTexbutId = "MWIN_TEXBUT_NONE";
            cInfo.TitleFontId = "MWIN_FONT_DEFAULT";
            cInfo.TitleStr = null;
            cInfo.HideButtonStr = null;
            cInfo.ExtraButtonStr = null;
            cInfo.TitleLangToken = null;
            cInfo.HideButtonLangToken = null;
            cInfo.ExtraButtonLangToken = null;
            // Create window
            c.SetScreenLayout(Program.Layout.Desktop);
            _mainWinWindow = c.AddWindow("MainWin", cInfo);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            // Constant title stuff
            _mainWinWindow.SetTitleTextColour(1.000000f, 1.000000f, 1.000000f, 1.000000f);
            _mainWinWindow.SetTitleTextScale(1.000000f, 1.000000f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            // Constant extra stuff
            _mainWinWindow.SetExtraSize(0.000000f, 0.000000f);
            // Failing to add the controls is only logged. The window is still wired to this
            // controller and returned, with some control fields possibly null.
            if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }
            // Constant window
            _mainWinWindow.SetController(this);
            // Return pointer
            return _mainWinWindow;
        }

        /// <summary>
        /// Adds every control to the window's first group in a fixed order. A control that fails to
        /// be created does not stop the rest: allAdded is cleared, the next control is still tried,
        /// and one error is logged at the end before returning false.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            // All control fields are cleared before a null window can cause an early return. Any
            // failure therefore leaves nulls rather than references to controls from an earlier
            // window.
            _mainWinSysSuitsPanel = null;
            _mainWinSuitsTextText = null;
            _mainWinSuitsChoice = null;
            _mainWinSuitColsTextText = null;
            _mainWinSuitColsChoice = null;
            _mainWinSuitTransTextText = null;
            _mainWinSuitTransChoice = null;
            _mainWinHeartsColTextText = null;
            _mainWinHeartsColColour = null;
            _mainWinDiamondsColTextText = null;
            _mainWinDiamondsColColour = null;
            _mainWinSpadesColTextText = null;
            _mainWinSpadesColColour = null;
            _mainWinClubsColTextText = null;
            _mainWinClubsColColour = null;
            _mainWinDiamondsLockCheckbox = null;
            _mainWinClubsLockCheckbox = null;
            _mainWinFourColNoteText = null;
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }
            bool allAdded = true;
            // Add buttons
            _mainWinSysSuitsPanel = w.GetFirstGroup().AddButton("SysSuits", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 524.000000f, 80.000000f, 109.000000f, 355.000000f);
            if (_mainWinSysSuitsPanel != null)
            {
                _mainWinSysSuitsPanel.SetFont("Main");
                _mainWinSysSuitsPanel.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinSysSuitsPanel.SetTextScale(1.000000f, 1.000000f);
                _mainWinSysSuitsPanel.SetTextAlign(Font.TextAlign.Left);
            }
            else
            {
                allAdded = false;
            }
            // A label is created with its literal text and is also given a language token. The
            // choice it labels follows at 132.07, just to the right of the label's 68.32 start
            // plus its 60.75 width.
            _mainWinSuitsTextText = w.GetFirstGroup().AddButton("SuitsText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Suits", 68.320000f, 79.930000f, 60.750000f, 19.000000f);
            if (_mainWinSuitsTextText != null)
            {
                _mainWinSuitsTextText.SetFont("Main");
                _mainWinSuitsTextText.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinSuitsTextText.SetTextScale(1.000000f, 1.000000f);
                _mainWinSuitsTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinSuitsTextText.SetTextLanguageToken("DeckGen_SuitsText");
            }
            else
            {
                allAdded = false;
            }
            _mainWinSuitsChoice = w.GetFirstGroup().AddButton("Suits", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 132.070000f, 79.930000f, 384.000000f, 19.000000f);
            if (_mainWinSuitsChoice != null)
            {
                _mainWinSuitsChoice.SetFont("Main");
                _mainWinSuitsChoice.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinSuitsChoice.SetTextScale(1.000000f, 1.000000f);
                _mainWinSuitsChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                allAdded = false;
            }
            // The keep-colours row and the transparency row share the second value 107. Each label
            // sits just left of its choice: 134 plus 65 gives 199, and the choice starts at
            // 204.74.
            _mainWinSuitColsTextText = w.GetFirstGroup().AddButton("SuitColsText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Keep Colours:", 134.000000f, 107.000000f, 65.000000f, 19.000000f);
            if (_mainWinSuitColsTextText != null)
            {
                _mainWinSuitColsTextText.SetFont("Main");
                _mainWinSuitColsTextText.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinSuitColsTextText.SetTextScale(1.000000f, 1.000000f);
                _mainWinSuitColsTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinSuitColsTextText.SetTextLanguageToken("DeckGenSuits_SuitColsText");
            }
            else
            {
                allAdded = false;
            }
            _mainWinSuitColsChoice = w.GetFirstGroup().AddButton("SuitCols", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 204.740000f, 107.000000f, 84.240000f, 19.000000f);
            if (_mainWinSuitColsChoice != null)
            {
                _mainWinSuitColsChoice.SetFont("Main");
                _mainWinSuitColsChoice.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinSuitColsChoice.SetTextScale(1.000000f, 1.000000f);
                _mainWinSuitColsChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                allAdded = false;
            }
            _mainWinSuitTransTextText = w.GetFirstGroup().AddButton("SuitTransText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Transparent Part:", 302.000000f, 107.000000f, 100.000000f, 19.000000f);
            if (_mainWinSuitTransTextText != null)
            {
                _mainWinSuitTransTextText.SetFont("Main");
                _mainWinSuitTransTextText.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinSuitTransTextText.SetTextScale(1.000000f, 1.000000f);
                _mainWinSuitTransTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinSuitTransTextText.SetTextLanguageToken("DeckGenRanks_RankTransText");
            }
            else
            {
                allAdded = false;
            }
            _mainWinSuitTransChoice = w.GetFirstGroup().AddButton("SuitTrans", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 405.000000f, 107.000000f, 110.000000f, 19.000000f);
            if (_mainWinSuitTransChoice != null)
            {
                _mainWinSuitTransChoice.SetFont("Main");
                _mainWinSuitTransChoice.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinSuitTransChoice.SetTextScale(1.000000f, 1.000000f);
                _mainWinSuitTransChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                allAdded = false;
            }
            // The suit rows all use 135 for the label and 205 for the picker, with second values
            // 130 for hearts, 170 for spades, 210 for diamonds and 250 for clubs. That is a
            // 40-unit step, so on that axis the order is hearts, spades, diamonds, clubs, unlike
            // the field order.
            _mainWinHeartsColTextText = w.GetFirstGroup().AddButton("HeartsColText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Hearts", 135.000000f, 130.000000f, 65.000000f, 10.000000f);
            if (_mainWinHeartsColTextText != null)
            {
                _mainWinHeartsColTextText.SetFont("Main");
                _mainWinHeartsColTextText.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinHeartsColTextText.SetTextScale(1.000000f, 1.000000f);
                _mainWinHeartsColTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinHeartsColTextText.SetTextLanguageToken("DeckGenSuits_HeartsColText");
            }
            else
            {
                allAdded = false;
            }
            _mainWinHeartsColColour = w.GetFirstGroup().AddColourPicker("HeartsCol", "MWIN_TEXBUT_NONE", "", 205.000000f, 130.000000f, 310.000000f, 30.000000f);
            if (_mainWinHeartsColColour != null)
            {
                _mainWinHeartsColColour.SetFont("Main");
                _mainWinHeartsColColour.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinHeartsColColour.SetTextScale(1.000000f, 1.000000f);
                _mainWinHeartsColColour.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                allAdded = false;
            }
            // Diamonds sits at 210 on the second axis. This is the third slot on that axis, after
            // spades at 170 even though spades is created after diamonds.
            _mainWinDiamondsColTextText = w.GetFirstGroup().AddButton("DiamondsColText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Diamonds", 135.000000f, 210.000000f, 65.000000f, 10.000000f);
            if (_mainWinDiamondsColTextText != null)
            {
                _mainWinDiamondsColTextText.SetFont("Main");
                _mainWinDiamondsColTextText.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinDiamondsColTextText.SetTextScale(1.000000f, 1.000000f);
                _mainWinDiamondsColTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinDiamondsColTextText.SetTextLanguageToken("DeckGenSuits_DiamondsColText");
            }
            else
            {
                allAdded = false;
            }
            _mainWinDiamondsColColour = w.GetFirstGroup().AddColourPicker("DiamondsCol", "MWIN_TEXBUT_NONE", "", 205.000000f, 210.000000f, 310.000000f, 30.000000f);
            if (_mainWinDiamondsColColour != null)
            {
                _mainWinDiamondsColColour.SetFont("Main");
                _mainWinDiamondsColColour.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinDiamondsColColour.SetTextScale(1.000000f, 1.000000f);
                _mainWinDiamondsColColour.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                allAdded = false;
            }
            // Spades takes the 170 slot between hearts at 130 and diamonds at 210, and its picker
            // shares the same 205 and 310 by 30 values as the other pickers.
            _mainWinSpadesColTextText = w.GetFirstGroup().AddButton("SpadesColText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Spades", 135.000000f, 170.000000f, 65.000000f, 10.000000f);
            if (_mainWinSpadesColTextText != null)
            {
                _mainWinSpadesColTextText.SetFont("Main");
                _mainWinSpadesColTextText.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinSpadesColTextText.SetTextScale(1.000000f, 1.000000f);
                _mainWinSpadesColTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinSpadesColTextText.SetTextLanguageToken("DeckGenSuits_SpadesColText");
            }
            else
            {
                allAdded = false;
            }
            _mainWinSpadesColColour = w.GetFirstGroup().AddColourPicker("SpadesCol", "MWIN_TEXBUT_NONE", "", 205.000000f, 170.000000f, 310.000000f, 30.000000f);
            if (_mainWinSpadesColColour != null)
            {
                _mainWinSpadesColColour.SetFont("Main");
                _mainWinSpadesColColour.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinSpadesColColour.SetTextScale(1.000000f, 1.000000f);
                _mainWinSpadesColColour.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                allAdded = false;
            }
            _mainWinClubsColTextText = w.GetFirstGroup().AddButton("ClubsColText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Clubs", 135.000000f, 250.000000f, 65.000000f, 10.000000f);
            if (_mainWinClubsColTextText != null)
            {
                _mainWinClubsColTextText.SetFont("Main");
                _mainWinClubsColTextText.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinClubsColTextText.SetTextScale(1.000000f, 1.000000f);
                _mainWinClubsColTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinClubsColTextText.SetTextLanguageToken("DeckGenSuits_ClubsColText");
            }
            else
            {
                allAdded = false;
            }
            _mainWinClubsColColour = w.GetFirstGroup().AddColourPicker("ClubsCol", "MWIN_TEXBUT_NONE", "", 205.000000f, 250.000000f, 310.000000f, 30.000000f);
            if (_mainWinClubsColColour != null)
            {
                _mainWinClubsColColour.SetFont("Main");
                _mainWinClubsColColour.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinClubsColColour.SetTextScale(1.000000f, 1.000000f);
                _mainWinClubsColColour.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                allAdded = false;
            }
            // Only diamonds and clubs get lock checkboxes. Their second values are 225 and 265,
            // which is each suit row's 210 or 250 plus 15, placing them under that row's label at
            // 155. Their text is drawn at 0.9 scale.
            _mainWinDiamondsLockCheckbox = w.GetFirstGroup().AddButton("DiamondsLock", Button.ButtonType.Checkbox, "MWIN_TEXBUT_DEFAULT", "Lock", 155.000000f, 225.000000f, 45.000000f, 15.000000f);
            if (_mainWinDiamondsLockCheckbox != null)
            {
                _mainWinDiamondsLockCheckbox.SetFont("Main");
                _mainWinDiamondsLockCheckbox.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinDiamondsLockCheckbox.SetTextScale(0.900000f, 0.900000f);
                _mainWinDiamondsLockCheckbox.SetTextAlign(Font.TextAlign.Right);
                _mainWinDiamondsLockCheckbox.SetTextLanguageToken("DeckGen_ClubsLock");
            }
            else
            {
                allAdded = false;
            }
            _mainWinClubsLockCheckbox = w.GetFirstGroup().AddButton("ClubsLock", Button.ButtonType.Checkbox, "MWIN_TEXBUT_DEFAULT", "Lock", 155.000000f, 265.000000f, 45.000000f, 15.000000f);
            if (_mainWinClubsLockCheckbox != null)
            {
                _mainWinClubsLockCheckbox.SetFont("Main");
                _mainWinClubsLockCheckbox.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinClubsLockCheckbox.SetTextScale(0.900000f, 0.900000f);
                _mainWinClubsLockCheckbox.SetTextAlign(Font.TextAlign.Left);
                _mainWinClubsLockCheckbox.SetTextLanguageToken("DeckGen_ClubsLock");
            }
            else
            {
                allAdded = false;
            }
            // The note sits at 285 on the second axis, below the last suit row at 250. It is drawn
            // at 0.9 scale and centred across a width of 381.42.
            _mainWinFourColNoteText = w.GetFirstGroup().AddButton("FourColNote", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "The Diamonds and Clubs colours are for when four colour decks are being used.", 135.990000f, 285.000000f, 381.420000f, 17.000000f);
            if (_mainWinFourColNoteText != null)
            {
                _mainWinFourColNoteText.SetFont("Main");
                _mainWinFourColNoteText.SetTextColour(1.000000f, 1.000000f, 1.000000f, 0.700000f);
                _mainWinFourColNoteText.SetTextScale(0.900000f, 0.900000f);
                _mainWinFourColNoteText.SetTextAlign(Font.TextAlign.Center);
                _mainWinFourColNoteText.SetTextLanguageToken("DeckGenSuits_FourColNote");
            }
            else
            {
                allAdded = false;
            }
            // Check add all
            if (!allAdded)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the collection, the window and every control field, but leaves _program and _mwin
        /// alone. The constructors rely on that: they call this before filling _program. When a
        /// control is added to the window builder, its field must also be cleared here and at the
        /// start of AddMainWinWindowButtonsToWindowNormal.
        /// </summary>
        public override void RemoveVars()
        {
            _collection = null;
            _mainWinWindow = null;
            _mainWinSysSuitsPanel = null;
            _mainWinSuitsTextText = null;
            _mainWinSuitsChoice = null;
            _mainWinSuitColsTextText = null;
            _mainWinSuitColsChoice = null;
            _mainWinSuitTransTextText = null;
            _mainWinSuitTransChoice = null;
            _mainWinHeartsColTextText = null;
            _mainWinHeartsColColour = null;
            _mainWinDiamondsColTextText = null;
            _mainWinDiamondsColColour = null;
            _mainWinSpadesColTextText = null;
            _mainWinSpadesColColour = null;
            _mainWinClubsColTextText = null;
            _mainWinClubsColColour = null;
            _mainWinDiamondsLockCheckbox = null;
            _mainWinClubsLockCheckbox = null;
            _mainWinFourColNoteText = null;
        }
        #endregion CollectionController
    } // class DeckGenSuitsCollectionController : CollectionController
} // namespace BrasaRix.Cards.GUI

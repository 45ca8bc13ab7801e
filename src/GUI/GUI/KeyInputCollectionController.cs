/*
 * Builds a fixed 640×480 screen with a title, an optional message, a text line, a large backdrop
 * panel and three push buttons labelled Done, Shift and Delete, in one of five screen layouts. A
 * caller binds the controller to a Screens object, either through a constructor, SetScreensVar or
 * AddToScreens, and then calls CreateCollection. CreateCollection adds a "KeyInput" collection to
 * a desktop, picks a window builder from the MWin's layout, and that builder picks the matching
 * buttons builder. The window and every widget are kept in public fields; each builder resets its
 * fields first, so they always describe the most recent build. The start, tick, render and button
 * callbacks do no work, so this class only lays the screen out.
 */
using Engine;
using Engine.GUI;

namespace GUI.GUI
{
    public class KeyInputCollectionController : CollectionController
    {
        /// <summary>
        /// Copied from the bound MWin each time screens or an MWin are bound; it stays null while
        /// neither has been supplied.
        /// </summary>
        public Program              _program;
        /// <summary>
        /// Cleared at the start of every AddCollectionToDesktop call and set only when a collection
        /// was added, so a failed call leaves it null rather than pointing at an older collection.
        /// </summary>
        public Collection           _collection;
        /// <summary>
        /// Holds the window from the most recent window builder; it is null after a failed
        /// AddWindow because each builder clears it before trying.
        /// </summary>
        public Window               _mainWinWindow;
        /// <summary>
        /// These eight widget fields are cleared by each buttons builder before it adds anything.
        /// After a partial failure, the widgets that failed stay null and the others hold the new
        /// widgets, so every use needs a null check.
        /// </summary>
        public Button               _mainWinBgText;
        public Button               _mainWinTitleText;
        public Button               _mainWinMessageText;
        public Button               _mainWinTextText;
        public Button               _mainWinKeysBackText;
        public Button               _mainWinDoneButton;
        public Button               _mainWinShiftButton;
        public Button               _mainWinDelButton;


        /// <summary>
        /// Binds in a fixed order: clear the widget references, bind screens if given, then take
        /// _program from whatever _mwin holds at that point.
        /// </summary>
        public KeyInputCollectionController(MWin mwin, Screens screens)
            : base(mwin, screens)
        {
            _program = null;

            // Clears the collection, window and widget references before any binding, so a new
            // controller starts with every UI field null.
            RemoveVars();

            // When screens is given, SetScreensVar overwrites _mwin with screens.GetMWin(), so the
            // MWin from screens replaces whatever _mwin held before.
            if(screens != null)
            {
                SetScreensVar(screens);
            }

            // With null screens this is the only place _program is set, from whatever _mwin holds
            // after the base constructor; with non-null screens it repeats the assignment
            // SetScreensVar already made.
            if(_mwin != null)
            {
                _program = _mwin._program;
            }
        }


        /// <summary>
        /// Follows the same steps without an MWin argument; with null screens and no _mwin,
        /// _program stays null until SetScreensVar or AddToScreens is called.
        /// </summary>
        public KeyInputCollectionController(Screens screens)
            : base(screens)
        {
            _program = null;

            RemoveVars();

            if(screens != null)
            {
                SetScreensVar(screens);
            }

            if(_mwin != null)
            {
                _program = _mwin._program;
            }
        }


        /// <summary>
        /// Can be called again to rebind. SetScreens runs first, then _mwin and _program are both
        /// taken from the new screens, so all three always come from the same Screens object.
        /// </summary>
        public void SetScreensVar(Screens screens)
        {
            // Requires non-null screens with a non-null MWin. If the assert lets execution
            // continue, a null screens throws NullReferenceException at the GetMWin call below at
            // the latest.
            Log.Assert(screens != null && screens.GetMWin() != null, "");

            SetScreens(screens);

            _mwin = screens.GetMWin();
            _program = _mwin._program;
        }


        /// <summary>
        /// Binds before registering, so _mwin and _program are set by the time the screen is known
        /// under screenId; the result is whatever AddScreen reports, including for an id that is
        /// already in use.
        /// </summary>
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            Log.Assert(screens != null, "");

            SetScreensVar(screens);

            return screens.AddScreen(screenId, this);
        }


        /// <summary>
        /// Does no work when the screen starts, and extraData is ignored.
        /// </summary>
        public override void StartingCB(object extraData)
        {
        }


        /// <summary>
        /// Does no work on each tick.
        /// </summary>
        public override void TickCB()
        {
        }


        /// <summary>
        /// Draws nothing extra in any render stage.
        /// </summary>
        public override void RenderCB(RenderStage renderStage)
        {
        }


        /// <summary>
        /// Returns false for every button and every callback info, so no press is acted on here.
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            return false;
        }


        /// <summary>
        /// Returns true only when AddCollectionToDesktop hands back a collection. It passes
        /// mwinp.GetDesktop(); if that is null, the callee calls GetDesktop again and logs the
        /// failure.
        /// </summary>
        public override bool CreateCollection(MWin mwinp)
        {
            if(mwinp == null)
            {
                Log.Error("No mwinp");
                return false;
            }

            if(AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Adds the collection to the given desktop, or to the MWin's default desktop when desktop
        /// is null, copies the MWin's layout onto it, and runs the window builder for that layout.
        /// A null mwinp, a missing default desktop or a failed AddCollection each log an error and
        /// return null.
        /// </summary>
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            // Reset first so every early return below leaves _collection null.
            _collection = null;

            if(mwinp == null)
            {
                Log.Error("No mwinp");
                return null;
            }

            Desktop d;

            // An explicit desktop takes priority; the MWin's default desktop is only looked up
            // when none is passed.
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

            Collection c = d.AddCollection("KeyInput");

            if(c != null)
            {
                bool  ok;


                ok = false;

                // Sets the collection's layout from the MWin before building. The chosen window
                // builder sets it again with its own value, so the value set here is replaced.
                c.SetScreenLayout(mwinp.GetScreenLayout());

                // Layout holds a single value, so at most one of these five checks matches. For
                // example, PhoneLandscape runs only the third branch, which sets ok so that the
                // Normal fallback further down is skipped.
                if(mwinp.GetScreenLayout() == Program.Layout.Normal)
                {
                    AddMainWinWindowToCollectionNormal(c);
                    ok = true;
                }

                if(mwinp.GetScreenLayout() == Program.Layout.PhonePortrait)
                {
                    AddMainWinWindowToCollectionIPhonePortrait(c);
                    ok = true;
                }

                if(mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape)
                {
                    AddMainWinWindowToCollectionIPhoneLandscape(c);
                    ok = true;
                }

                if(mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
                {
                    AddMainWinWindowToCollectionIPadPortrait(c);
                    ok = true;
                }

                if(mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
                {
                    AddMainWinWindowToCollectionIPadLandscape(c);
                    ok = true;
                }

                if(ok == false && mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
                {
                    AddMainWinWindowToCollectionIPhonePortrait(c);
                    ok = true;
                }

                if(ok == false && mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
                {
                    AddMainWinWindowToCollectionIPhoneLandscape(c);
                    ok = true;
                }
                    
                // Any layout outside the five handled above, Desktop for example, gets the Normal
                // window.
                if(ok == false)
                {
                    AddMainWinWindowToCollectionNormal(c);
                    ok = true;
                }
            }
            else
            {
                Log.Error("Could not create collection 'KeyInput'");
                return null;
            }

            // Stored only here, after a collection exists, so _collection and the return value
            // always match.
            _collection = c;

            return c;
        }


        /// <summary>
        /// Rebuilds the widgets on an existing window for a given layout without creating a window
        /// or collection, using the same layout-to-builder choice as AddCollectionToDesktop. It
        /// returns false only for a null window; the chosen builder's own success result is not
        /// passed on, so true does not mean every widget was added.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            if(w == null)
            {
                Log.ErrorDoesNotExist();
                return false;
            }

            bool ok;

            ok = false;

            // The layout is one value, so exactly one of these five branches runs for a handled
            // layout.
            if(layout == Program.Layout.Normal)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                ok = true;
            }

            if(layout == Program.Layout.PhonePortrait)
            {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                ok = true;
            }

            if(layout == Program.Layout.PhoneLandscape)
            {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                ok = true;
            }

            if(layout == Program.Layout.TabletPortrait)
            {
                AddMainWinWindowButtonsToWindowIPadPortrait(w);
                ok = true;
            }

            if(layout == Program.Layout.TabletLandscape)
            {
                AddMainWinWindowButtonsToWindowIPadLandscape(w);
                ok = true;
            }
                    
            if(ok == false && layout == Program.Layout.TabletPortrait)
            {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                ok = true;
            }

            if(ok == false && layout == Program.Layout.TabletLandscape)
            {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                ok = true;
            }
                    
            // Unhandled layouts get the Normal widgets, so ok is always true by the time it is
            // returned.
            if(ok == false)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                ok = true;
            }

            return ok;
        }


        /// <summary>
        /// Creates a fixed 640×480 window at the origin, with no title bar, hide button or extra
        /// button. All of the Normal widget coordinates are in this 640×480 space. It then adds the
        /// Normal widgets and makes this controller the window's controller.
        /// </summary>
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            // Cleared first so a failed AddWindow leaves the field null instead of holding an
            // earlier window.
            _mainWinWindow = null;

            Window.CreateInfo wci = new Window.CreateInfo();

            // Every window builder fills the CreateInfo with these same values; only the layout
            // set on the collection and the title text colour differ between them.
            wci.Type = Window.WindowType.Normal;
            wci.X = 0.0f;
            wci.Y = 0.0f;
            wci.W = 640.0f;
            wci.H = 480.0f;
            wci.Moveable = Window.MoveableType.NotMoveable;
            wci.HasHideButton = false;
            wci.HasExtraButton = false;
            wci.HasTitleBar = false;
            wci.TitleTexbutId = "MWIN_TEXBUT_NONE";
            wci.HideTexbutId = null;
            wci.ExtraTexbutId = null;
            wci.BackTexbutId = "MWIN_TEXBUT_NONE";
            wci.TitleFontId = "MWIN_FONT_DEFAULT";
            wci.TitleStr = null;
            wci.HideButtonStr = null;
            wci.ExtraButtonStr = null;
            wci.TitleLangToken = null;
            wci.HideButtonLangToken = null;
            wci.ExtraButtonLangToken = null;

            // Stores Desktop, not Normal, on the collection. When AddCollectionToDesktop chose
            // this builder for the Normal layout, the collection therefore ends up with the
            // Desktop layout.
            c.SetScreenLayout(Program.Layout.Desktop);

            // The "MainWin" name is shared by all five builders.
            _mainWinWindow = c.AddWindow("MainWin", in wci);
            if(_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }

            // An alpha of 0 makes the title text fully transparent; the window has no title bar
            // and a null title string anyway.
            _mainWinWindow.SetTitleTextColour(0.0f, 0.0f, 0.0f, 0.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            // A widget failure is only logged. The window is still given its controller and
            // returned, so a caller can get a non-null window with some widget fields still null.
            if(AddMainWinWindowButtonsToWindowNormal(_mainWinWindow) == false)
            {
                Log.Error("Could not add buttons to window");
            }

            // The controller is set after the widgets, so it is set whether or not every widget
            // was created.
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }


        /// <summary>
        /// Adds eight widgets to the window's first group in a fixed order, with the text widgets
        /// in a centred column from x=100 to x=540 and a row of push buttons below it. It returns
        /// false if any widget could not be added.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            // Cleared before the null check, so even a null window leaves no stale widgets from a
            // previous build.
            _mainWinBgText = null;
            _mainWinTitleText = null;
            _mainWinMessageText = null;
            _mainWinTextText = null;
            _mainWinKeysBackText = null;
            _mainWinDoneButton = null;
            _mainWinShiftButton = null;
            _mainWinDelButton = null;

            if(w == null)
            {
                Log.Error("No window");
                return false;
            }

            // ok only collects failures. There is no early return, so each later widget is still
            // tried after one fails.
            bool ok = true;

            // The full-window background panel, with empty text, is added first, so it precedes
            // every other widget in the group's order.
            _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 0.0f, 0.0f, 640.0f, 480.0f);
            if(_mainWinBgText != null)
            {
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                _mainWinBgText.SetTextScale(1.0f, 1.0f);
                _mainWinBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Column geometry: x=100, width 440, which spans 100..540 and leaves 100 on each side
            // of the 640-wide window. Title (10..50), Message (50..90) and Text (90..130) are
            // stacked with no gap between them.
            _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Button.ButtonType.Text, "Back2", "Title", 100.0f, 10.0f, 440.0f, 40.0f);
            if(_mainWinTitleText != null)
            {
                _mainWinTitleText.SetFont("Main");
                _mainWinTitleText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTitleText.SetTextScale(1.0f, 1.0f);
                _mainWinTitleText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            _mainWinMessageText = w.GetFirstGroup().AddButton("Message", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Optional Message", 100.0f, 50.0f, 440.0f, 40.0f);
            if(_mainWinMessageText != null)
            {
                _mainWinMessageText.SetFont("Main");
                _mainWinMessageText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinMessageText.SetTextScale(1.0f, 1.0f);
                _mainWinMessageText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // The text line is drawn larger than the other text (scale 1.6 by 1.74) and with a
            // stronger alpha of 0.8; it starts with the placeholder "Text".
            _mainWinTextText = w.GetFirstGroup().AddButton("Text", Button.ButtonType.Text, "Back1", "Text", 100.0f, 90.0f, 440.0f, 40.0f);
            if(_mainWinTextText != null)
            {
                _mainWinTextText.SetFont("Main");
                _mainWinTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTextText.SetTextScale(1.6f, 1.74f);
                _mainWinTextText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // The backdrop panel spans y 137.5..342.5 (137.5 + 205), 7.5 below the text line and
            // 22.5 above the button row at 365.
            _mainWinKeysBackText = w.GetFirstGroup().AddButton("KeysBack", Button.ButtonType.Text, "Back1", "", 100.0f, 137.5f, 440.0f, 205.0f);
            if(_mainWinKeysBackText != null)
            {
                _mainWinKeysBackText.SetFont("Main");
                _mainWinKeysBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinKeysBackText.SetTextScale(1.0f, 1.0f);
                _mainWinKeysBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Done spans x 275..365, so its centre is 275 + 45 = 320, half of 640. Its height of
            // 30 puts it at y 365..395.
            _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Done", 275.0f, 365.0f, 90.0f, 30.0f);
            if(_mainWinDoneButton != null)
            {
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDoneButton.SetTextScale(1.0f, 1.0f);
                _mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Shift starts at x=100, in line with the column's left edge.
            _mainWinShiftButton = w.GetFirstGroup().AddButton("Shift", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Shift", 100.0f, 365.0f, 60.0f, 30.0f);
            if(_mainWinShiftButton != null)
            {
                _mainWinShiftButton.SetFont("Main");
                _mainWinShiftButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinShiftButton.SetTextScale(1.0f, 1.0f);
                _mainWinShiftButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Delete spans x 480..540, so its right edge meets the column's right edge at 540.
            _mainWinDelButton = w.GetFirstGroup().AddButton("Del", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 480.0f, 365.0f, 60.0f, 30.0f);
            if(_mainWinDelButton != null)
            {
                _mainWinDelButton.SetFont("Main");
                _mainWinDelButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDelButton.SetTextScale(1.0f, 1.0f);
                _mainWinDelButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }


            // One error is logged for any number of failures. Widgets that were added are not
            // removed here.
            if(ok == false)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }


        /// <summary>
        /// Same window as the Normal builder, but it stores PhonePortrait on the collection, uses
        /// opaque white title text and adds the phone-portrait widgets.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo wci = new Window.CreateInfo();

            wci.Type = Window.WindowType.Normal;
            wci.X = 0.0f;
            wci.Y = 0.0f;
            wci.W = 640.0f;
            wci.H = 480.0f;
            wci.Moveable = Window.MoveableType.NotMoveable;
            wci.HasHideButton = false;
            wci.HasExtraButton = false;
            wci.HasTitleBar = false;
            wci.TitleTexbutId = "MWIN_TEXBUT_NONE";
            wci.HideTexbutId = null;
            wci.ExtraTexbutId = null;
            wci.BackTexbutId = "MWIN_TEXBUT_NONE";
            wci.TitleFontId = "MWIN_FONT_DEFAULT";
            wci.TitleStr = null;
            wci.HideButtonStr = null;
            wci.ExtraButtonStr = null;
            wci.TitleLangToken = null;
            wci.HideButtonLangToken = null;
            wci.ExtraButtonLangToken = null;

            // This layout value replaces the one AddCollectionToDesktop set on the collection.
            c.SetScreenLayout(Program.Layout.PhonePortrait);

            _mainWinWindow = c.AddWindow("MainWin", in wci);
            if(_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }

            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            // As in the Normal builder, a widget failure is logged and the window is still
            // returned.
            if(AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow) == false)
            {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }


        /// <summary>
        /// Uses the same eight widgets and order as the Normal builder, but with a wider column
        /// from x=40 to x=600, taller push buttons, and UseStandardHeight enabled on the three push
        /// buttons.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
        {
            _mainWinBgText = null;
            _mainWinTitleText = null;
            _mainWinMessageText = null;
            _mainWinTextText = null;
            _mainWinKeysBackText = null;
            _mainWinDoneButton = null;
            _mainWinShiftButton = null;
            _mainWinDelButton = null;

            if(w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool ok = true;

            // The background's text scale is 2.5 by 1.5 here, compared with 1.0 in the Normal and
            // tablet layouts.
            _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 0.0f, 0.0f, 640.0f, 480.0f);
            if(_mainWinBgText != null)
            {
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                _mainWinBgText.SetTextScale(2.5f, 1.5f);
                _mainWinBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // The column spans 40..600 (x=40, width 560), which leaves 40 on each side of 640.
            _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Button.ButtonType.Text, "Back2", "Title", 40.0f, 10.0f, 560.0f, 40.0f);
            if(_mainWinTitleText != null)
            {
                _mainWinTitleText.SetFont("Main");
                _mainWinTitleText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTitleText.SetTextScale(1.0f, 1.0f);
                _mainWinTitleText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            _mainWinMessageText = w.GetFirstGroup().AddButton("Message", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Optional Message", 40.0f, 50.0f, 560.0f, 40.0f);
            if(_mainWinMessageText != null)
            {
                _mainWinMessageText.SetFont("Main");
                _mainWinMessageText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinMessageText.SetTextScale(1.0f, 1.0f);
                _mainWinMessageText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // The text line uses a smaller scale (1.3 by 1.42) and alpha 0.75, compared with 1.6
            // by 1.74 and 0.8 in Normal.
            _mainWinTextText = w.GetFirstGroup().AddButton("Text", Button.ButtonType.Text, "Back1", "Text", 40.0f, 90.0f, 560.0f, 40.0f);
            if(_mainWinTextText != null)
            {
                _mainWinTextText.SetFont("Main");
                _mainWinTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.75f);
                _mainWinTextText.SetTextScale(1.3f, 1.42f);
                _mainWinTextText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // The backdrop panel spans y 140..420 (140 + 280), 10 below the text line and 10 above
            // the button row.
            _mainWinKeysBackText = w.GetFirstGroup().AddButton("KeysBack", Button.ButtonType.Text, "Back1", "", 40.0f, 140.0f, 560.0f, 280.0f);
            if(_mainWinKeysBackText != null)
            {
                _mainWinKeysBackText.SetFont("Main");
                _mainWinKeysBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinKeysBackText.SetTextScale(1.0f, 1.0f);
                _mainWinKeysBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Done spans x 220..420, centred on 320, and y 430..475, 5 short of the window bottom
            // at 480. UseStandardHeight(true) is set before the font, and the Normal buttons never
            // set it.
            _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Done", 220.0f, 430.0f, 200.0f, 45.0f);
            if(_mainWinDoneButton != null)
            {
                _mainWinDoneButton.UseStandardHeight(true);
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDoneButton.SetTextScale(1.0f, 1.0f);
                _mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Shift spans x 50..150, 10 inside the column's left edge at 40.
            _mainWinShiftButton = w.GetFirstGroup().AddButton("Shift", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Shift", 50.0f, 430.0f, 100.0f, 45.0f);
            if(_mainWinShiftButton != null)
            {
                _mainWinShiftButton.UseStandardHeight(true);
                _mainWinShiftButton.SetFont("Main");
                _mainWinShiftButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinShiftButton.SetTextScale(1.0f, 1.0f);
                _mainWinShiftButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Delete spans x 490..590, 10 inside the column's right edge at 600, mirroring Shift.
            _mainWinDelButton = w.GetFirstGroup().AddButton("Del", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 490.0f, 430.0f, 100.0f, 45.0f);
            if(_mainWinDelButton != null)
            {
                _mainWinDelButton.UseStandardHeight(true);
                _mainWinDelButton.SetFont("Main");
                _mainWinDelButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDelButton.SetTextScale(1.0f, 1.0f);
                _mainWinDelButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }


            // As in Normal, any failure logs once and returns false, with the created widgets left
            // in place.
            if(ok == false)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }


        /// <summary>
        /// Same window as the other builders, but it stores PhoneLandscape on the collection, uses
        /// opaque white title text and adds the phone-landscape widgets.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo wci = new Window.CreateInfo();

            wci.Type = Window.WindowType.Normal;
            wci.X = 0.0f;
            wci.Y = 0.0f;
            wci.W = 640.0f;
            wci.H = 480.0f;
            wci.Moveable = Window.MoveableType.NotMoveable;
            wci.HasHideButton = false;
            wci.HasExtraButton = false;
            wci.HasTitleBar = false;
            wci.TitleTexbutId = "MWIN_TEXBUT_NONE";
            wci.HideTexbutId = null;
            wci.ExtraTexbutId = null;
            wci.BackTexbutId = "MWIN_TEXBUT_NONE";
            wci.TitleFontId = "MWIN_FONT_DEFAULT";
            wci.TitleStr = null;
            wci.HideButtonStr = null;
            wci.ExtraButtonStr = null;
            wci.TitleLangToken = null;
            wci.HideButtonLangToken = null;
            wci.ExtraButtonLangToken = null;

            // This layout value replaces the one AddCollectionToDesktop set on the collection.
            c.SetScreenLayout(Program.Layout.PhoneLandscape);

            _mainWinWindow = c.AddWindow("MainWin", in wci);
            if(_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }

            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            // A widget failure is only logged, and the window is still returned with its
            // controller set.
            if(AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow) == false)
            {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }


        /// <summary>
        /// Uses the same widget order as the other layouts, with the column widened to 10..630 and
        /// a shorter backdrop panel, so the 50-high button row fits above the bottom.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
        {
            _mainWinBgText = null;
            _mainWinTitleText = null;
            _mainWinMessageText = null;
            _mainWinTextText = null;
            _mainWinKeysBackText = null;
            _mainWinDoneButton = null;
            _mainWinShiftButton = null;
            _mainWinDelButton = null;

            if(w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool ok = true;

            // This background also uses the 2.5 by 1.5 text scale of the phone-portrait layout.
            _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 0.0f, 0.0f, 640.0f, 480.0f);
            if(_mainWinBgText != null)
            {
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                _mainWinBgText.SetTextScale(2.5f, 1.5f);
                _mainWinBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // The column spans 10..630 (x=10, width 620), leaving 10 on each side.
            _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Button.ButtonType.Text, "Back2", "Title", 10.0f, 10.0f, 620.0f, 40.0f);
            if(_mainWinTitleText != null)
            {
                _mainWinTitleText.SetFont("Main");
                _mainWinTitleText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTitleText.SetTextScale(1.0f, 1.0f);
                _mainWinTitleText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            _mainWinMessageText = w.GetFirstGroup().AddButton("Message", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Optional Message", 10.0f, 50.0f, 620.0f, 40.0f);
            if(_mainWinMessageText != null)
            {
                _mainWinMessageText.SetFont("Main");
                _mainWinMessageText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinMessageText.SetTextScale(1.0f, 1.0f);
                _mainWinMessageText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // The text line uses the phone text style: scale 1.3 by 1.42 and alpha 0.75.
            _mainWinTextText = w.GetFirstGroup().AddButton("Text", Button.ButtonType.Text, "Back1", "Text", 10.0f, 90.0f, 620.0f, 40.0f);
            if(_mainWinTextText != null)
            {
                _mainWinTextText.SetFont("Main");
                _mainWinTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.75f);
                _mainWinTextText.SetTextScale(1.3f, 1.42f);
                _mainWinTextText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // The backdrop panel spans y 140..390 (140 + 250), 10 above the button row at 400.
            _mainWinKeysBackText = w.GetFirstGroup().AddButton("KeysBack", Button.ButtonType.Text, "Back1", "", 10.0f, 140.0f, 620.0f, 250.0f);
            if(_mainWinKeysBackText != null)
            {
                _mainWinKeysBackText.SetFont("Main");
                _mainWinKeysBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinKeysBackText.SetTextScale(1.0f, 1.0f);
                _mainWinKeysBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Done spans x 220..420, centred on 320, and y 400..450, which leaves 30 below it.
            _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Done", 220.0f, 400.0f, 200.0f, 50.0f);
            if(_mainWinDoneButton != null)
            {
                _mainWinDoneButton.UseStandardHeight(true);
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDoneButton.SetTextScale(1.0f, 1.0f);
                _mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Shift spans x 20..120, 10 inside the column's left edge at 10.
            _mainWinShiftButton = w.GetFirstGroup().AddButton("Shift", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Shift", 20.0f, 400.0f, 100.0f, 50.0f);
            if(_mainWinShiftButton != null)
            {
                _mainWinShiftButton.UseStandardHeight(true);
                _mainWinShiftButton.SetFont("Main");
                _mainWinShiftButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinShiftButton.SetTextScale(1.0f, 1.0f);
                _mainWinShiftButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Delete spans x 520..620, 10 inside the column's right edge at 630.
            _mainWinDelButton = w.GetFirstGroup().AddButton("Del", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 520.0f, 400.0f, 100.0f, 50.0f);
            if(_mainWinDelButton != null)
            {
                _mainWinDelButton.UseStandardHeight(true);
                _mainWinDelButton.SetFont("Main");
                _mainWinDelButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDelButton.SetTextScale(1.0f, 1.0f);
                _mainWinDelButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }


            // Any failure logs once and returns false; the widgets that were added stay in the
            // group.
            if(ok == false)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }


        /// <summary>
        /// Same window as the other builders, but it stores TabletPortrait on the collection, uses
        /// opaque black title text and adds the tablet-portrait widgets.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo wci = new Window.CreateInfo();

            wci.Type = Window.WindowType.Normal;
            wci.X = 0.0f;
            wci.Y = 0.0f;
            wci.W = 640.0f;
            wci.H = 480.0f;
            wci.Moveable = Window.MoveableType.NotMoveable;
            wci.HasHideButton = false;
            wci.HasExtraButton = false;
            wci.HasTitleBar = false;
            wci.TitleTexbutId = "MWIN_TEXBUT_NONE";
            wci.HideTexbutId = null;
            wci.ExtraTexbutId = null;
            wci.BackTexbutId = "MWIN_TEXBUT_NONE";
            wci.TitleFontId = "MWIN_FONT_DEFAULT";
            wci.TitleStr = null;
            wci.HideButtonStr = null;
            wci.ExtraButtonStr = null;
            wci.TitleLangToken = null;
            wci.HideButtonLangToken = null;
            wci.ExtraButtonLangToken = null;

            // This layout value replaces the one AddCollectionToDesktop set on the collection.
            c.SetScreenLayout(Program.Layout.TabletPortrait);

            _mainWinWindow = c.AddWindow("MainWin", in wci);
            if(_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }

            _mainWinWindow.SetTitleTextColour(0.0f, 0.0f, 0.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            // A widget failure is only logged, and the window is still returned with its
            // controller set.
            if(AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow) == false)
            {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }


        /// <summary>
        /// Uses the phone-portrait geometry for the column (40..600) with the Normal text styles:
        /// background scale 1.0, and text-line scale 1.6 by 1.74 with alpha 0.8.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
        {
            _mainWinBgText = null;
            _mainWinTitleText = null;
            _mainWinMessageText = null;
            _mainWinTextText = null;
            _mainWinKeysBackText = null;
            _mainWinDoneButton = null;
            _mainWinShiftButton = null;
            _mainWinDelButton = null;

            if(w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool ok = true;

            // The background's text scale is 1.0, not the 2.5 by 1.5 of the phone layouts.
            _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 0.0f, 0.0f, 640.0f, 480.0f);
            if(_mainWinBgText != null)
            {
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                _mainWinBgText.SetTextScale(1.0f, 1.0f);
                _mainWinBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Button.ButtonType.Text, "Back2", "Title", 40.0f, 10.0f, 560.0f, 40.0f);
            if(_mainWinTitleText != null)
            {
                _mainWinTitleText.SetFont("Main");
                _mainWinTitleText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTitleText.SetTextScale(1.0f, 1.0f);
                _mainWinTitleText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            _mainWinMessageText = w.GetFirstGroup().AddButton("Message", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Optional Message", 40.0f, 50.0f, 560.0f, 40.0f);
            if(_mainWinMessageText != null)
            {
                _mainWinMessageText.SetFont("Main");
                _mainWinMessageText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinMessageText.SetTextScale(1.0f, 1.0f);
                _mainWinMessageText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // The text line uses the Normal style here: scale 1.6 by 1.74 and alpha 0.8.
            _mainWinTextText = w.GetFirstGroup().AddButton("Text", Button.ButtonType.Text, "Back1", "Text", 40.0f, 90.0f, 560.0f, 40.0f);
            if(_mainWinTextText != null)
            {
                _mainWinTextText.SetFont("Main");
                _mainWinTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTextText.SetTextScale(1.6f, 1.74f);
                _mainWinTextText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // The backdrop panel spans y 140..425 (140 + 285), 10 above the button row at 435.
            _mainWinKeysBackText = w.GetFirstGroup().AddButton("KeysBack", Button.ButtonType.Text, "Back1", "", 40.0f, 140.0f, 560.0f, 285.0f);
            if(_mainWinKeysBackText != null)
            {
                _mainWinKeysBackText.SetFont("Main");
                _mainWinKeysBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinKeysBackText.SetTextScale(1.0f, 1.0f);
                _mainWinKeysBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Done spans x 220..420, centred on 320, and y 435..465 with a height of 30.
            // UseStandardHeight is enabled as in the phone layouts.
            _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Done", 220.0f, 435.0f, 200.0f, 30.0f);
            if(_mainWinDoneButton != null)
            {
                _mainWinDoneButton.UseStandardHeight(true);
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDoneButton.SetTextScale(1.0f, 1.0f);
                _mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Shift spans x 50..150 and Delete spans x 490..590, the same horizontal positions as
            // in phone portrait.
            _mainWinShiftButton = w.GetFirstGroup().AddButton("Shift", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Shift", 50.0f, 435.0f, 100.0f, 30.0f);
            if(_mainWinShiftButton != null)
            {
                _mainWinShiftButton.UseStandardHeight(true);
                _mainWinShiftButton.SetFont("Main");
                _mainWinShiftButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinShiftButton.SetTextScale(1.0f, 1.0f);
                _mainWinShiftButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            _mainWinDelButton = w.GetFirstGroup().AddButton("Del", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 490.0f, 435.0f, 100.0f, 30.0f);
            if(_mainWinDelButton != null)
            {
                _mainWinDelButton.UseStandardHeight(true);
                _mainWinDelButton.SetFont("Main");
                _mainWinDelButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDelButton.SetTextScale(1.0f, 1.0f);
                _mainWinDelButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }


            // Any failure logs once and returns false; the widgets that were added stay in the
            // group.
            if(ok == false)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }


        /// <summary>
        /// Same window as the other builders, but it stores TabletLandscape on the collection, uses
        /// opaque black title text and adds the tablet-landscape widgets.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo wci = new Window.CreateInfo();

            wci.Type = Window.WindowType.Normal;
            wci.X = 0.0f;
            wci.Y = 0.0f;
            wci.W = 640.0f;
            wci.H = 480.0f;
            wci.Moveable = Window.MoveableType.NotMoveable;
            wci.HasHideButton = false;
            wci.HasExtraButton = false;
            wci.HasTitleBar = false;
            wci.TitleTexbutId = "MWIN_TEXBUT_NONE";
            wci.HideTexbutId = null;
            wci.ExtraTexbutId = null;
            wci.BackTexbutId = "MWIN_TEXBUT_NONE";
            wci.TitleFontId = "MWIN_FONT_DEFAULT";
            wci.TitleStr = null;
            wci.HideButtonStr = null;
            wci.ExtraButtonStr = null;
            wci.TitleLangToken = null;
            wci.HideButtonLangToken = null;
            wci.ExtraButtonLangToken = null;

            // This layout value replaces the one AddCollectionToDesktop set on the collection.
            c.SetScreenLayout(Program.Layout.TabletLandscape);

            _mainWinWindow = c.AddWindow("MainWin", in wci);
            if(_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }

            _mainWinWindow.SetTitleTextColour(0.0f, 0.0f, 0.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            // A widget failure is only logged, and the window is still returned with its
            // controller set.
            if(AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow) == false)
            {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }


        /// <summary>
        /// Uses the phone-landscape column (10..630) with the Normal text styles and the tallest
        /// backdrop panel of the five layouts.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
        {
            _mainWinBgText = null;
            _mainWinTitleText = null;
            _mainWinMessageText = null;
            _mainWinTextText = null;
            _mainWinKeysBackText = null;
            _mainWinDoneButton = null;
            _mainWinShiftButton = null;
            _mainWinDelButton = null;

            if(w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool ok = true;

            _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 0.0f, 0.0f, 640.0f, 480.0f);
            if(_mainWinBgText != null)
            {
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                _mainWinBgText.SetTextScale(1.0f, 1.0f);
                _mainWinBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Button.ButtonType.Text, "Back2", "Title", 10.0f, 10.0f, 620.0f, 40.0f);
            if(_mainWinTitleText != null)
            {
                _mainWinTitleText.SetFont("Main");
                _mainWinTitleText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTitleText.SetTextScale(1.0f, 1.0f);
                _mainWinTitleText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            _mainWinMessageText = w.GetFirstGroup().AddButton("Message", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Optional Message", 10.0f, 50.0f, 620.0f, 40.0f);
            if(_mainWinMessageText != null)
            {
                _mainWinMessageText.SetFont("Main");
                _mainWinMessageText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinMessageText.SetTextScale(1.0f, 1.0f);
                _mainWinMessageText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // The text line uses the Normal style: scale 1.6 by 1.74 and alpha 0.8.
            _mainWinTextText = w.GetFirstGroup().AddButton("Text", Button.ButtonType.Text, "Back1", "Text", 10.0f, 90.0f, 620.0f, 40.0f);
            if(_mainWinTextText != null)
            {
                _mainWinTextText.SetFont("Main");
                _mainWinTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTextText.SetTextScale(1.6f, 1.74f);
                _mainWinTextText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // The backdrop panel spans y 140..430 (140 + 290), leaving only 5 above the button row
            // at 435.
            _mainWinKeysBackText = w.GetFirstGroup().AddButton("KeysBack", Button.ButtonType.Text, "Back1", "", 10.0f, 140.0f, 620.0f, 290.0f);
            if(_mainWinKeysBackText != null)
            {
                _mainWinKeysBackText.SetFont("Main");
                _mainWinKeysBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinKeysBackText.SetTextScale(1.0f, 1.0f);
                _mainWinKeysBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Done spans x 220..420, centred on 320, and y 435..470 with a height of 35, which
            // leaves 10 to the window bottom.
            _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Done", 220.0f, 435.0f, 200.0f, 35.0f);
            if(_mainWinDoneButton != null)
            {
                _mainWinDoneButton.UseStandardHeight(true);
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDoneButton.SetTextScale(1.0f, 1.0f);
                _mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Shift spans x 20..120 and Delete spans x 520..620, the same horizontal positions as
            // in phone landscape.
            _mainWinShiftButton = w.GetFirstGroup().AddButton("Shift", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Shift", 20.0f, 435.0f, 100.0f, 35.0f);
            if(_mainWinShiftButton != null)
            {
                _mainWinShiftButton.UseStandardHeight(true);
                _mainWinShiftButton.SetFont("Main");
                _mainWinShiftButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinShiftButton.SetTextScale(1.0f, 1.0f);
                _mainWinShiftButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            _mainWinDelButton = w.GetFirstGroup().AddButton("Del", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 520.0f, 435.0f, 100.0f, 35.0f);
            if(_mainWinDelButton != null)
            {
                _mainWinDelButton.UseStandardHeight(true);
                _mainWinDelButton.SetFont("Main");
                _mainWinDelButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDelButton.SetTextScale(1.0f, 1.0f);
                _mainWinDelButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }


            // Any failure logs once and returns false; the widgets that were added stay in the
            // group.
            if(ok == false)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }


        /// <summary>
        /// Clears the collection, the window and all eight widget references. It leaves _program
        /// and _mwin as they are, so the controller stays bound and can build again. Both
        /// constructors call it before binding.
        /// </summary>
        public override void RemoveVars()
        {
            _collection = null;
            _mainWinWindow = null;
            _mainWinBgText = null;
            _mainWinTitleText = null;
            _mainWinMessageText = null;
            _mainWinTextText = null;
            _mainWinKeysBackText = null;
            _mainWinDoneButton = null;
            _mainWinShiftButton = null;
            _mainWinDelButton = null;
        }
    }
}

/*
 * Builds the Options screen: one "Options" collection on a desktop, holding a fixed, non-movable
 * "MainWin" window whose size and buttons depend on the screen layout. Control runs from
 * CreateCollection to AddCollectionToDesktop, which picks one per-layout window builder; that
 * builder then calls the matching button builder. Each step keeps the object it creates in a
 * public field, so later code can reach the window and its buttons. The constructors clear those
 * fields through RemoveVars and copy the Program from the MWin. The callbacks are empty hooks, so
 * the window and buttons are only built and stored here; no click or tick is acted on.
 */
using System;

using Engine;
using Engine.GUI;

using BrasaRix.Modules.GUI;


namespace BrasaRix.Modules.GUI
{
    /// <summary>
    /// A per-screen controller that the engine calls back into: StartingCB, TickCB, RenderCB and
    /// ButtonsCallback are overrides, and each window built here is handed this object through
    /// SetController.
    /// </summary>
    public class OptionsCollectionController : CollectionController
    {
        /// <summary>
        /// Copied from _mwin._program whenever _mwin is known, so it stays null if neither the base
        /// constructor nor SetScreensVar supplied an MWin.
        /// </summary>
        public Program _program;

        // Collection
        //
        public Collection _collection;


        // Windows and buttons
        //
        public Window _mainWinWindow;
        
        /// <summary>
        /// Filled only by the Normal and tablet button builders. The phone builders leave these
        /// alone, so after a phone build they still hold whatever an earlier build or RemoveVars
        /// left in them.
        /// </summary>
        public Button _mainWinTypeBgText;
        public Button _mainWinTypeChoice;
        
        /// <summary>
        /// Filled only by the two phone button builders, which reset all three to null before
        /// rebuilding them; the Normal and tablet builders never touch these.
        /// </summary>
        public Button _mainWinFirstButton;
        public Button _mainWinHybridModeChoice;
        public Button _mainWinHybridModeInfoButton;


        /// <summary>
        /// The order matters here: the fields are cleared first, the screens wiring may then set
        /// _mwin, and only after that is _program read from _mwin. With screens null, _program
        /// comes only from an _mwin set by the base constructor.
        /// </summary>
        public OptionsCollectionController(MWin mwin, Screens screens)
        : base(mwin, screens)
        {
            _program = null;

            // Set all GUI variables to null
            RemoveVars();

            if (screens != null)
                SetScreensVar(screens);

            // Repeats the copy SetScreensVar already made, which also covers the case where
            // screens was null but the base constructor left an _mwin.
            if (_mwin != null)
                _program = _mwin._program;
        }


        /// <summary>
        /// Same steps as the other constructor, without an explicit MWin, so _mwin can only come
        /// from the base constructor or from screens.
        /// </summary>
        public OptionsCollectionController(Screens screens)
        : base(screens)
        {
            _program = null;

            // Set all GUI variables to null
            RemoveVars();

            if (screens != null)
                SetScreensVar(screens);

            if (_mwin != null)
                _program = _mwin._program;
        }


        /// <summary>
        /// Requires a non-null screens whose GetMWin is non-null. The Screens object is registered
        /// first, and then _mwin and _program are taken from it, so all three fields always point
        /// at the same MWin.
        /// </summary>
        public void SetScreensVar(Screens screens)
        {
            Log.Assert((screens != null) && (screens.GetMWin() != null), "");
            SetScreens(screens);

            _mwin = screens.GetMWin();
            _program = _mwin._program;
        }


        /// <summary>
        /// Rewires this controller to the given screens before it is added, so a controller made
        /// with null screens can still be attached later. The result is whatever screens.AddScreen
        /// reports for screenId.
        /// </summary>
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            Log.Assert((screens != null), "");

            SetScreensVar(screens);

            return screens.AddScreen(screenId, this);
        }


        // Invoked when the right collection is set and the screen needs to update anything
        // that is dynamic e.g. shuffling a deck of cards
        public override void StartingCB(object extraData) // override
        {
        }


        // Invoked at very start of MWin::Tick()
        public override void TickCB() // override
        {
        }


        // Invoked when a screen has been rendered
        public override void RenderCB(RenderStage renderStage) // override
        {
        }


        // Invoked when a button is clicked
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci) // override
        {
            // No button is handled here: every click returns false, whichever button and callback
            // info arrive.
            return false;
        }


        /// <summary>
        /// Returns false either when mwinp is null or when no collection could be created. Window
        /// or button failures inside the layout builders are only logged, so they still give true.
        /// </summary>
        public override bool CreateCollection(MWin mwinp) // override
        {
            // Checked here as well as in AddCollectionToDesktop, because mwinp.GetDesktop() below
            // would be called on null otherwise.
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return false;
            }

            // Add the options collection to the default desktop
            if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
                return false;

            return true;
        }

        /// <summary>
        /// Resolves a desktop, creates the "Options" collection on it, and fills it with the
        /// MainWin window for the MWin's current layout. It returns the collection, or null with an
        /// error logged if mwinp, the desktop or the collection is missing.
        /// </summary>
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            // Cleared first, so every early return leaves _collection null rather than pointing at
            // a collection from an earlier call.
            _collection = null;
            
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return null;
            }


            Desktop d;
            // A null desktop means the MWin's default one. CreateCollection passes
            // mwinp.GetDesktop(), so in that case a null here leads to the same lookup again and
            // then to the "Could not get default desktop" error.
            if (desktop != null)
            {
                d = desktop;
            }
            else
            {
                d = mwinp.GetDesktop();
                if (d == null)
                {
                    Log.Error("Could not get default desktop");
                    return null;
                }
            }

            // Create the new collection "Options" on the desktop
            Collection c = d.AddCollection("Options");
            if (c != null)
            {
                bool added = false;
                // The collection is first tagged with the MWin's layout, but each window builder
                // below sets its own layout on it afterwards. For Normal, the collection therefore
                // ends up tagged Program.Layout.Desktop, not Normal.
                c.SetScreenLayout(mwinp.GetScreenLayout());
                // The five checks are separate ifs rather than else-ifs, so each one is tested;
                // since layouts are single values, at most one matches and sets added.
                if (mwinp.GetScreenLayout() == Program.Layout.Normal)
                {
                    AddMainWinWindowToCollectionNormal(c);
                    added = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.PhonePortrait)
                {
                    AddMainWinWindowToCollectionIPhonePortrait(c);
                    added = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape)
                {
                    AddMainWinWindowToCollectionIPhoneLandscape(c);
                    added = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
                {
                    AddMainWinWindowToCollectionIPadPortrait(c);
                    added = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
                {
                    AddMainWinWindowToCollectionIPadLandscape(c);
                    added = true;
                }

                // If a specialised tablet setting is not found then fall back to the phone layout
                if ((!added) && (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait))
                {
                    // Used only when added is still false and the layout is TabletPortrait; it
                    // then gets the phone portrait window instead.
                    AddMainWinWindowToCollectionIPhonePortrait(c);
                    added = true;
                }
                if ((!added) && (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape))
                {
                    AddMainWinWindowToCollectionIPhoneLandscape(c);
                    added = true;
                }

                // If no specialised setting found then add the Normal display
                if (!added)
                {
                    // The catch-all: any layout value outside the five handled above, for example
                    // Program.Layout.Desktop, gets the Normal window.
                    AddMainWinWindowToCollectionNormal(c);
                    added = true;
                }
            }
            else
            {
                Log.Error("Could not create collection 'Options'");
                return null;
            }
            // Saved and returned whenever the collection exists, even if the chosen window builder
            // returned null.
            _collection = c;

            return c;
        }


        /// <summary>
        /// Adds only the buttons, without a new window, to a window the caller supplies. It
        /// dispatches on the given layout the same way AddCollectionToDesktop does, with the same
        /// tablet-to-phone and Normal fallbacks.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            if (w == null)
            {
                Log.ErrorDoesNotExist(null);
                return false;
            }

            bool added = false;
            if (layout == Program.Layout.Normal)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                added = true;
            }
            if (layout == Program.Layout.PhonePortrait)
            {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                added = true;
            }
            if (layout == Program.Layout.PhoneLandscape)
            {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                added = true;
            }
            if (layout == Program.Layout.TabletPortrait)
            {
                AddMainWinWindowButtonsToWindowIPadPortrait(w);
                added = true;
            }
            if (layout == Program.Layout.TabletLandscape)
            {
                AddMainWinWindowButtonsToWindowIPadLandscape(w);
                added = true;
            }

            // If a specialised tablet setting is not found then fall back to the phone layout
            if ((!added) && (layout == Program.Layout.TabletPortrait))
            {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                added = true;
            }
            if ((!added) && (layout == Program.Layout.TabletLandscape))
            {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                added = true;
            }

            // If no specialised setting found then add the Normal display
            if (!added)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                added = true;
            }

            // The final fallback sets added, so any non-null window gives true. A button builder
            // that fails only logs its error, because its bool result is not passed on.
            return added;
        }


        /// <summary>
        /// Builds the desktop-style MainWin. The window is placed at y 30 and is 450 high, so it
        /// reaches 30 + 450 = 480, with the title bar, a "Back" hide button and an extra "LANG"
        /// button.
        /// </summary>
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            _mainWinWindow = null;

            // Every layout keeps X 0, W 640, and Y + H = 480: Normal 30+450, phone portrait
            // 50+430, phone landscape 55+425, tablet portrait 35+445, tablet landscape 40+440.
            // Only the top offset changes. TitleLangToken and HideButtonLangToken are set next to
            // the fallback strings, while the extra button has no token.
            Window.CreateInfo ci = new Window.CreateInfo()
            {
                Type = Window.WindowType.Normal,
                X = 0,
                Y = 30.0f,
                W = 640.0f,
                H = 450.0f,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = true,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = "MWIN_TEXBUT_DEFAULT",
                BackTexbutId = "MWIN_TEXBUT_NONE",
                TitleFontId = "Main",
                TitleStr = "Options",
                HideButtonStr = "Back",
                ExtraButtonStr = "LANG",
                TitleLangToken = "Options_OptionsTitle",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = null
            };

            // This overrides the layout AddCollectionToDesktop set on the collection a moment
            // earlier. A window added to c after this point uses Desktop.
            c.SetScreenLayout(Program.Layout.Desktop);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            // The title is set to white at 0.8 alpha, unscaled and centred; every window builder
            // uses these same settings.
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.8f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            // A button failure does not stop the window: it is still wired to this controller and
            // returned. SetController runs after the buttons, whatever their result.
            if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
                Log.Error("Could not add buttons to window");

            // Set the window's collection controller
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }


        /// <summary>
        /// Fills the Normal window's first group with a Text button and a Choice button, storing
        /// them in the Type fields. Both are always attempted, and if either is missing the method
        /// logs one error and returns false.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            _mainWinTypeBgText = null;
            _mainWinTypeChoice = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool created = true;


            // Taking each pair as position then size, the background spans x 5 to 635 and y 4 to
            // 447. That sits inside the 640 by 450 window, with a margin of 5 at the left and
            // right. It uses the "Back3" texture id and black text at 0.7 alpha, stretched twice
            // as much vertically (1.8) as horizontally (0.9).
            _mainWinTypeBgText = w.GetFirstGroup().AddButton("TypeBg", Button.ButtonType.Text, "Back3", "",
                5.0f, 4.0f,
                630.0f, 443.0f);
            if (_mainWinTypeBgText != null)
            {
                _mainWinTypeBgText.SetFont("Main");
                _mainWinTypeBgText.SetTextColour(0.0f, 0.0f, 0.0f, 0.7f);
                _mainWinTypeBgText.SetTextScale(0.9f, 1.8f);
                _mainWinTypeBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else created = false;
            

            // The choice sits inside the background, from x 10 to 630 and y 8 to 38. Its label is
            // empty, as no text is passed at creation.
            _mainWinTypeChoice = w.GetFirstGroup().AddButton("Type", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "",
                10.0f, 8.0f,
                620.0f, 30.0f);
            if (_mainWinTypeChoice != null)
            {
                _mainWinTypeChoice.SetFont("Main");
                _mainWinTypeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTypeChoice.SetTextScale(1.0f, 1.0f);
                _mainWinTypeChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else created = false;


            // One combined error is logged at the end instead of one per button, so a partial set
            // of buttons is left in place and stays reachable through whichever fields are
            // non-null.
            if (!created)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }


        /// <summary>
        /// The phone portrait window starts lower than Normal, at y 50 with height 430. Unlike the
        /// Normal and tablet windows, it passes "MWIN_TEXBUT_DEFAULT" as BackTexbutId instead of
        /// "MWIN_TEXBUT_NONE".
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo ci = new Window.CreateInfo()
            {
                Type = Window.WindowType.Normal,
                X = 0,
                Y = 50.0f,
                W = 640.0f,
                H = 430.0f,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = true,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = "MWIN_TEXBUT_DEFAULT",
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",
                TitleFontId = "Main",
                TitleStr = "Options",
                HideButtonStr = "Back",
                ExtraButtonStr = "LANG",
                TitleLangToken = "Options_OptionsTitle",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = null
            };

            c.SetScreenLayout(Program.Layout.PhonePortrait);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.8f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
                Log.Error("Could not add buttons to window");

            // Set the window's collection controller
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }


        /// <summary>
        /// Builds the three phone controls, a "First Option" push button, the HybridMode choice and
        /// a "?" info button, each with UseStandardHeight(true). Fields that are null on return
        /// show which of them failed.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
        {
            _mainWinFirstButton = null;
            _mainWinHybridModeChoice = null;
            _mainWinHybridModeInfoButton = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool created = true;


            // The button spans x 30 to 610, i.e. 580 wide, centred in the 640-wide window with 30
            // on each side.
            _mainWinFirstButton = w.GetFirstGroup().AddButton("First", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "First Option",
                30.0f, 10.0f,
                580.0f, 45.0f);
            if (_mainWinFirstButton != null)
            {
                _mainWinFirstButton.UseStandardHeight(true);
                _mainWinFirstButton.SetFont("Main");
                _mainWinFirstButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinFirstButton.SetTextScale(1.0f, 1.0f);
                _mainWinFirstButton.SetTextAlign(Font.TextAlign.Center);
            }
            else created = false;


            // Placed on the bottom row at y 380, from x 30 to 530. Its smaller 0.75 by 0.9 text
            // scale and 0.7 alpha set it apart from the push buttons.
            _mainWinHybridModeChoice = w.GetFirstGroup().AddButton("HybridMode", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "",
                30.0f, 380.0f,
                500.0f, 45.0f);
            if (_mainWinHybridModeChoice != null)
            {
                _mainWinHybridModeChoice.UseStandardHeight(true);
                _mainWinHybridModeChoice.SetFont("Main");
                _mainWinHybridModeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinHybridModeChoice.SetTextScale(0.75f, 0.9f);
                _mainWinHybridModeChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else created = false;


            // The info button spans x 545 to 610, leaving a 15 gap after the choice and ending at
            // the same right edge as the First button above it.
            _mainWinHybridModeInfoButton = w.GetFirstGroup().AddButton("HybridModeInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?",
                545.0f, 380.0f,
                65.0f, 45.0f);
            if (_mainWinHybridModeInfoButton != null)
            {
                _mainWinHybridModeInfoButton.UseStandardHeight(true);
                _mainWinHybridModeInfoButton.SetFont("Main");
                _mainWinHybridModeInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinHybridModeInfoButton.SetTextScale(1.0f, 1.0f);
                _mainWinHybridModeInfoButton.SetTextAlign(Font.TextAlign.Center);
            }
            else created = false;


            if (!created)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }


        /// <summary>
        /// The phone landscape window, at y 55 with height 425. It is otherwise identical to the
        /// phone portrait window apart from the layout tag it sets on the collection.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo ci = new Window.CreateInfo()
            {
                Type = Window.WindowType.Normal,
                X = 0,
                Y = 55.0f,
                W = 640.0f,
                H = 425.0f,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = true,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = "MWIN_TEXBUT_DEFAULT",
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",
                TitleFontId = "Main",
                TitleStr = "Options",
                HideButtonStr = "Back",
                ExtraButtonStr = "LANG",
                TitleLangToken = "Options_OptionsTitle",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = null
            };

            c.SetScreenLayout(Program.Layout.PhoneLandscape);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.8f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
                Log.Error("Could not add buttons to window");

            // Set the window's collection controller
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }


        /// <summary>
        /// Uses the same three buttons as phone portrait, in a narrower central column and without
        /// UseStandardHeight.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
        {
            _mainWinFirstButton = null;
            _mainWinHybridModeChoice = null;
            _mainWinHybridModeInfoButton = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool created = true;


            // The button spans x 140 to 500, 360 wide, which again leaves 140 on each side of the
            // 640 width.
            _mainWinFirstButton = w.GetFirstGroup().AddButton("First", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "First Option",
                140.0f, 10.0f,
                360.0f, 45.0f);
            if (_mainWinFirstButton != null)
            {
                _mainWinFirstButton.SetFont("Main");
                _mainWinFirstButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinFirstButton.SetTextScale(1.0f, 1.0f);
                _mainWinFirstButton.SetTextAlign(Font.TextAlign.Center);
            }
            else created = false;


            // The choice runs from x 140 to 445 on the bottom row at y 370, and the info button
            // below fills the rest of the column.
            _mainWinHybridModeChoice = w.GetFirstGroup().AddButton("HybridMode", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "",
                140.0f, 370.0f,
                305.0f, 45.0f);
            if (_mainWinHybridModeChoice != null)
            {
                _mainWinHybridModeChoice.SetFont("Main");
                _mainWinHybridModeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinHybridModeChoice.SetTextScale(0.75f, 0.9f);
                _mainWinHybridModeChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else created = false;


            // This is a 45 by 45 square from x 455 to 500, so it leaves a gap of 10 after the
            // choice and ends at the First button's right edge.
            _mainWinHybridModeInfoButton = w.GetFirstGroup().AddButton("HybridModeInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?",
                455.0f, 370.0f,
                45.0f, 45.0f);
            if (_mainWinHybridModeInfoButton != null)
            {
                _mainWinHybridModeInfoButton.SetFont("Main");
                _mainWinHybridModeInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinHybridModeInfoButton.SetTextScale(1.0f, 1.0f);
                _mainWinHybridModeInfoButton.SetTextAlign(Font.TextAlign.Center);
            }
            else created = false;


            if (!created)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }


        /// <summary>
        /// The tablet portrait window, at y 35 with height 445. It reuses the Normal look, with a
        /// "MWIN_TEXBUT_NONE" back texture.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo ci = new Window.CreateInfo()
            {
                Type = Window.WindowType.Normal,
                X = 0,
                Y = 35.0f,
                W = 640.0f,
                H = 445.0f,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = true,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = "MWIN_TEXBUT_DEFAULT",
                BackTexbutId = "MWIN_TEXBUT_NONE",
                TitleFontId = "Main",
                TitleStr = "Options",
                HideButtonStr = "Back",
                ExtraButtonStr = "LANG",
                TitleLangToken = "Options_OptionsTitle",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken= null
            };

            c.SetScreenLayout(Program.Layout.TabletPortrait);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.8f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
                Log.Error("Could not add buttons to window");

            // Set the window's collection controller
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }


        /// <summary>
        /// Builds the same pair of controls as the Normal builder, but uses the "Back2" background
        /// and a smaller, dimmer Type choice that is the only one set to UseStandardHeight.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
        {
            _mainWinTypeBgText = null;
            _mainWinTypeChoice = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool created = true;


            // The background spans x 10 to 630 and y 5 to 440, within the 445-high window.
            _mainWinTypeBgText = w.GetFirstGroup().AddButton("TypeBg", Button.ButtonType.Text, "Back2", "",
                10.0f, 5.0f,
                620.0f, 435.0f);
            if (_mainWinTypeBgText != null)
            {
                _mainWinTypeBgText.SetFont("Main");
                _mainWinTypeBgText.SetTextColour(0.0f, 0.0f, 0.0f, 0.7f);
                _mainWinTypeBgText.SetTextScale(0.9f, 1.8f);
                _mainWinTypeBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else created = false;



            // The choice runs from x 20 to 620, set 10 in from each side of the background, at
            // 0.75 by 0.9 text scale.
            _mainWinTypeChoice = w.GetFirstGroup().AddButton("Type", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "",
                20.0f, 10.0f,
                600.0f, 30.0f);
            if (_mainWinTypeChoice != null)
            {
                _mainWinTypeChoice.UseStandardHeight(true);
                _mainWinTypeChoice.SetFont("Main");
                _mainWinTypeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTypeChoice.SetTextScale(0.75f, 0.9f);
                _mainWinTypeChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else created = false;


            if (!created)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }


        /// <summary>
        /// The tablet landscape window, at y 40 with height 440.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo ci = new Window.CreateInfo()
            {
                Type = Window.WindowType.Normal,
                X = 0,
                Y = 40.0f,
                W = 640.0f,
                H = 440.0f,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = true,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = "MWIN_TEXBUT_DEFAULT",
                BackTexbutId = "MWIN_TEXBUT_NONE",
                TitleFontId = "Main",
                TitleStr = "Options",
                HideButtonStr = "Back",
                ExtraButtonStr = "LANG",
                TitleLangToken = "Options_OptionsTitle",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = null
            };

            c.SetScreenLayout(Program.Layout.TabletLandscape);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.8f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
                Log.Error("Could not add buttons to window");

            // Set the window's collection controller
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }


        /// <summary>
        /// The same controls as tablet portrait, with the background 5 shorter to fit the 440-high
        /// window and a taller choice without UseStandardHeight.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
        {
            _mainWinTypeBgText = null;
            _mainWinTypeChoice = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool created = true;


            // The background spans y 5 to 435, which leaves 5 below it inside the 440-high window.
            _mainWinTypeBgText = w.GetFirstGroup().AddButton("TypeBg", Button.ButtonType.Text, "Back2", "",
                10.0f, 5.0f,
                620.0f, 430.0f);
            if (_mainWinTypeBgText != null)
            {
                _mainWinTypeBgText.SetFont("Main");
                _mainWinTypeBgText.SetTextColour(0.0f, 0.0f, 0.0f, 0.7f);
                _mainWinTypeBgText.SetTextScale(0.9f, 1.8f);
                _mainWinTypeBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else created = false;


            // The choice sits at y 15 and is 40 high, so it reaches y 55, against 30 high on the
            // other layouts.
            _mainWinTypeChoice = w.GetFirstGroup().AddButton("Type", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "",
                20.0f, 15.0f,
                600.0f, 40.0f);
            if (_mainWinTypeChoice != null)
            {
                _mainWinTypeChoice.SetFont("Main");
                _mainWinTypeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTypeChoice.SetTextScale(0.75f, 0.9f);
                _mainWinTypeChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else created = false;


            if (!created)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }


        /// <summary>
        /// Drops every reference this controller holds to the collection, window and buttons. It
        /// calls nothing on them, so anything already added to a desktop or collection stays there.
        /// _program and the MWin link are left untouched, and the constructors run this before any
        /// of these fields can be used.
        /// </summary>
        public override void RemoveVars() // override
        {
            _collection = null;

            _mainWinWindow = null;
            _mainWinTypeBgText = null;
            _mainWinTypeChoice = null;

            _mainWinFirstButton = null;
            _mainWinHybridModeChoice = null;
            _mainWinHybridModeInfoButton = null;
        }
    }
}

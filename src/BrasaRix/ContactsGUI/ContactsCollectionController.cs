/*
 * Builds a Contacts screen for the GUI engine: a collection named "Contacts" on a desktop, holding
 * one window named "MainWin" with an info line, a contacts tab panel and New, Delete and OK
 * buttons. CreateCollection calls AddCollectionToDesktop, which adds the collection and picks one
 * window builder from the MWin's screen layout. Each window builder calls its matching controls
 * builder and then attaches this controller to the window. All builders write the same instance
 * fields, so only the controls of the latest build are reachable through them. _mwin and _program
 * are taken from a screens object when one is given to a constructor, SetScreensVar or
 * AddToScreens.
 */
namespace BrasaRix.ContactsGUI
{
    using System;

    using Engine;
    using Engine.GUI;
    using Window = Engine.GUI.Window;
    using Screens = Engine.GUI.Screens;

    /// <summary>
    /// Controller for the Contacts collection. It keeps references to the window and controls it
    /// creates so other code can reach them after a build; its frame and button callbacks do no
    /// work.
    /// </summary>
    public class ContactsCollectionController : CollectionController
    {
        /// <summary>
        /// Taken from _mwin._program whenever _mwin is known; stays null if neither a screens
        /// object nor an MWin gives one, and RemoveVars leaves it alone.
        /// </summary>
        public Program _program;

        /// <summary>
        /// Set only at the end of a successful AddCollectionToDesktop; reset to null at the start
        /// of every call, so a failed call leaves it null rather than holding an older collection.
        /// </summary>
        public Collection _collection;

        /// <summary>
        /// The "MainWin" window from the most recent window builder; null after a failed AddWindow.
        /// </summary>
        public Window _mainWinWindow;
        /// <summary>
        /// Text-type control showing the selection prompt at the top of the window.
        /// </summary>
        public Button _mainWinInfoText;

        /// <summary>
        /// Tab panel that fills most of the window; every layout places the New and Delete buttons
        /// relative to its edges.
        /// </summary>
        public TabPanel _mainWinContactsTabPanel;

        /// <summary>
        /// These three, like the info text and the panel, are cleared at the start of each controls
        /// builder; any that could not be created stays null.
        /// </summary>
        public Button _mainWinDoneButton;
        public Button _mainWinAddButton;
        public Button _mainWinDeleteButton;

        /// <summary>
        /// Clears _program and the control fields first, then, if screens are given, takes _mwin
        /// and _program from them. Otherwise _program comes from whatever _mwin holds after the
        /// base constructor, and stays null if that is null too.
        /// </summary>
        public ContactsCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
        {
            _program = null;
            // RemoveVars runs before SetScreensVar, so it cannot undo the values SetScreensVar
            // sets.
            RemoveVars();
            if (screens != null) {
                SetScreensVar(screens);
            }
            // When screens were given, this assigns the same _program again; it only changes
            // anything when screens is null.
            if (_mwin != null) {
                _program = _mwin._program;
            }
        }

        /// <summary>
        /// Same sequence as the other constructor, but without an MWin, so _mwin and _program can
        /// only come from the screens argument or from the base constructor.
        /// </summary>
        public ContactsCollectionController(Screens screens) : base(screens)
        {
            _program = null;
            RemoveVars();
            if (screens != null) {
                SetScreensVar(screens);
            }
            if (_mwin != null) {
                _program = _mwin._program;
            }
        }

        /// <summary>
        /// Stores the screens object and derives _mwin and _program from it. screens and its MWin
        /// are asserted non-null; when the assert does not stop execution, a null screens would
        /// fail at GetMWin and a null MWin at _mwin._program.
        /// </summary>
        public void SetScreensVar(Screens screens)
        {
            Log.Assert(screens != null && screens.GetMWin() != null, "");
            // SetScreens runs first so the base class holds the screens object before _mwin is
            // read from it.
            SetScreens(screens);
            // _screens gets set in the base class
            _mwin = screens.GetMWin();
            _program = _mwin._program;
        }

        /// <summary>
        /// Binds this controller to the screens object first, so _mwin and _program are set, then
        /// registers it under screenId. Returns whatever AddScreen reports.
        /// </summary>
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            Log.Assert(screens != null, "");
            SetScreensVar(screens);
            return screens.AddScreen(screenId, this);
        }

        public override void StartingCB(object extraData)
        {

        }

        public override void TickCB()
        {

        }

        public override void RenderCB(Engine.GUI.RenderStage renderStage)
        {

        }

        /// <summary>
        /// Returns false for every button and callback info, so this controller handles no click
        /// here.
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            return false;
        }

        /// <summary>
        /// Returns true only when a collection was added, using the MWin's own desktop. A null
        /// mwinp is logged and gives false before anything is touched.
        /// </summary>
        public override bool CreateCollection(MWin mwinp)
        {
            if (mwinp == null) {
                Log.Error("No mwinp");
                return false;
            }

            // Passing the MWin's desktop here means AddCollectionToDesktop does not need its own
            // fallback lookup.
            if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the "Contacts" collection to a desktop and builds one MainWin window inside it
        /// chosen by mwinp's screen layout. Returns the collection and stores it in _collection, or
        /// returns null when mwinp is null, no desktop can be found, or AddCollection fails. A
        /// window builder that fails only logs, so the collection is still returned.
        /// </summary>
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            // Cleared first so every early return below leaves _collection null.
            _collection = null;

            if (mwinp == null) {
                Log.Error("No mwinp");
                return null;
            }

            Desktop desktop2 = null;
            Collection desktopCollection = null;
            // An explicit desktop wins; otherwise the MWin's default desktop is used, and a
            // missing one ends the call with null.
            if (desktop != null) {
                desktop2 = desktop;
            } else {
                desktop2 = mwinp.GetDesktop();
                if (desktop2 == null) {
                    Log.Error("Could not get default desktop");
                    return null;
                }
            }

            desktopCollection = desktop2.AddCollection("Contacts");
            if (desktopCollection != null) {
                bool wasCreated = false;
                // From here on, all code is part of a Collection
                desktopCollection.SetScreenLayout(mwinp.GetScreenLayout());

                // Layout selection: the five checks compare against different values, so at most
                // one of them runs. For example, PhoneLandscape builds the 640x425 window at y 55
                // and sets wasCreated.
                if (mwinp.GetScreenLayout() == Program.Layout.Normal) {
                    AddMainWinWindowToCollectionNormal(desktopCollection);
                    wasCreated = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.PhonePortrait) {
                    AddMainWinWindowToCollectionIPhonePortrait(desktopCollection);
                    wasCreated = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape) {
                    AddMainWinWindowToCollectionIPhoneLandscape(desktopCollection);
                    wasCreated = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait) {
                    AddMainWinWindowToCollectionIPadPortrait(desktopCollection);
                    wasCreated = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape) {
                    AddMainWinWindowToCollectionIPadLandscape(desktopCollection);
                    wasCreated = true;
                }
                if (!wasCreated && mwinp.GetScreenLayout() == Program.Layout.TabletPortrait) {
                    AddMainWinWindowToCollectionIPhonePortrait(desktopCollection);
                    wasCreated = true;
                }
                if (!wasCreated && mwinp.GetScreenLayout() == Program.Layout.TabletLandscape) {
                    AddMainWinWindowToCollectionIPhoneLandscape(desktopCollection);
                    wasCreated = true;
                }
                // Any layout not matched above, such as Desktop, gets the Normal window, so every
                // successful call builds exactly one window.
                if (!wasCreated) {
                    AddMainWinWindowToCollectionNormal(desktopCollection);
                    wasCreated = true;
                }
            } else {
                Log.Error("Could not create collection 'Contacts'");
                return null;
            }

            // Stored only after a window builder has run, whether or not that builder succeeded.
            _collection = desktopCollection;

            return desktopCollection;
        }

        /// <summary>
        /// Adds the MainWin controls to an existing window using the same layout selection as
        /// AddCollectionToDesktop, without creating a window or calling SetController. A null
        /// window is logged and gives false. The chosen builder's result is not checked, so true
        /// means a builder ran, not that every control was created.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            if (w == null) {
                Log.ErrorDoesNotExist(null);
                return false;
            }

            bool wasCreated = false;
            if (layout == Program.Layout.Normal) {
                AddMainWinWindowButtonsToWindowNormal(w);
                wasCreated = true;
            }
            if (layout == Program.Layout.PhonePortrait) {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                wasCreated = true;
            }
            if (layout == Program.Layout.PhoneLandscape) {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                wasCreated = true;
            }
            if (layout == Program.Layout.TabletPortrait) {
                AddMainWinWindowButtonsToWindowIPadPortrait(w);
                wasCreated = true;
            }
            if (layout == Program.Layout.TabletLandscape) {
                AddMainWinWindowButtonsToWindowIPadLandscape(w);
                wasCreated = true;
            }
            if (!wasCreated && layout == Program.Layout.TabletPortrait) {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                wasCreated = true;
            }
            if (!wasCreated && layout == Program.Layout.TabletLandscape) {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                wasCreated = true;
            }
            // Any layout not matched above falls back to the Normal controls.
            if (!wasCreated) {
                AddMainWinWindowButtonsToWindowNormal(w);
                wasCreated = true;
            }

            return wasCreated;
        }

        /// <summary>
        /// Creates the MainWin window for the Normal layout: 640x450 at y 30, fixed in place, with
        /// a title bar and a Back hide button. The bottom edge is 30 + 450 = 480, the same bottom
        /// as every other layout's window. Returns null when AddWindow fails; a failure to add
        /// controls is only logged and the window is still returned.
        /// </summary>
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            // Cleared first so a failed AddWindow leaves the field null rather than holding an
            // earlier window.
            _mainWinWindow = null;

            Window.CreateInfo ci = new Window.CreateInfo();
            ci.Type = Window.WindowType.Normal;
            ci.X = 0; ci.Y = 30; ci.W = 640; ci.H = 450;
            ci.Moveable = Window.MoveableType.NotMoveable;
            ci.HasHideButton = true; ci.HasExtraButton = false; ci.HasTitleBar = true;
            ci.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
            ci.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
            ci.ExtraTexbutId = null; // Default
            ci.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
            ci.TitleFontId = "Main"; ci.TitleStr = "Contacts";
            ci.HideButtonStr = "Back"; ci.ExtraButtonStr = null; // Default
            ci.TitleLangToken = null; // Default
            ci.HideButtonLangToken = null; // Default
            ci.ExtraButtonLangToken = null; // Default

            c.SetScreenLayout(Program.Layout.Desktop);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null) {
                Log.Error("Could not add window");
                return null;
            }
            // White title text at 0.7 alpha, the same colour used for every control label in this
            // controller.
            _mainWinWindow.SetTitleTextColour(1, 1, 1, 0.7f);
            _mainWinWindow.SetTitleTextScale(1, 1);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0, 0);

            // A controls failure is logged but does not stop the build; the window keeps whichever
            // controls were created.
            if (AddMainWinWindowButtonsToWindowNormal(_mainWinWindow) == false) {
                Log.Error("Could not add buttons to window");
            }

            // Attached last, after the controls exist, and also when some controls failed.
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// Creates the five controls for the Normal layout in the window's first group and stores
        /// them in the fields. Each control is styled only if it was created; a missing one sets
        /// allOk to false but the remaining controls are still attempted. Returns false for a null
        /// window or any missing control. Info and panel are 325 wide at x 157.5, centred because
        /// (640 − 325) / 2 = 157.5.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            // Reset before the null-window check so a failed call never leaves references to
            // controls from an earlier build.
            _mainWinInfoText = null;
            _mainWinContactsTabPanel = null;
            _mainWinDoneButton = null;
            _mainWinAddButton = null;
            _mainWinDeleteButton = null;

            if (w == null) {
                Log.Error("No window");
                return false;
            }

            bool allOk = true;

            // Text type with the MWIN_TEXBUT_NONE texture, so the prompt shows as a label rather
            // than a push button.
            _mainWinInfoText = w.GetFirstGroup().AddButton(
                "Info", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Select one or more contacts below:", 157.5f, 15f, 325, 25);

            if (_mainWinInfoText != null) {
                _mainWinInfoText.SetFont("Main");
                _mainWinInfoText.SetTextColour(1.0f, 1.0f, 1f, 0.7f);
                _mainWinInfoText.SetTextScale(1, 1);
                _mainWinInfoText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            // Spans x 157.5 to 482.5 and y 45 to 335; the New and Delete buttons sit just below it
            // at y 340.
            _mainWinContactsTabPanel = w.GetFirstGroup().AddTabPanel(
                "Contacts",
                "MWIN_TEXBUT_DEFAULT",
                157.5f,
                45.0f,
                325,
                290);

            if (_mainWinContactsTabPanel != null) {
                _mainWinContactsTabPanel.SetFont("Main");
                _mainWinContactsTabPanel.SetTextColour(1.0f, 1.0f, 1f, 0.7f);
                _mainWinContactsTabPanel.SetTextScale(1, 1);
                _mainWinContactsTabPanel.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            // 140 wide at x 250, centred because (640 − 140) / 2 = 250, near the window bottom at
            // y 415 to 444.
            _mainWinDoneButton = w.GetFirstGroup().AddButton(
                "Done", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "OK",
                250, 415, 140, 29);

            if (_mainWinDoneButton != null) {
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDoneButton.SetTextScale(1, 1);
                _mainWinDoneButton.SetTextAlign(Engine.Font.TextAlign.Center);
                // Only the Done button gets a language token; every other label here keeps its
                // literal string.
                _mainWinDoneButton.SetTextLanguageToken("Common_ButtonOk");
            }
            else {
                allOk = false;
            }

            // Ends at 432.5 + 50 = 482.5, the tab panel's right edge.
            _mainWinAddButton = w.GetFirstGroup().AddButton(
                "Add", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "New",
                432.5f, 340.0f, 50, 20);
            if (_mainWinAddButton != null) {
                _mainWinAddButton.SetFont("Main");
                _mainWinAddButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinAddButton.SetTextScale(1, 1);
                _mainWinAddButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            // Starts at x 160, just inside the panel's left edge at 157.5.
            _mainWinDeleteButton = w.GetFirstGroup().AddButton(
                "Delete", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "Delete",
                160, 340, 50, 20);

            if (_mainWinDeleteButton != null) {
                _mainWinDeleteButton.SetFont("Main");
                _mainWinDeleteButton.SetTextColour(1, 1, 1, 0.7f);
                // Delete is the only control drawn at 0.9 text scale, in every layout.
                _mainWinDeleteButton.SetTextScale(0.9f, 0.9f);
                _mainWinDeleteButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            // One error covers any number of missing controls; the fields show which ones are
            // null.
            if (allOk == false) {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same build as the Normal window but for PhonePortrait: 640x430 at y 50, so the bottom
        /// edge is again 50 + 430 = 480.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo ci = new Window.CreateInfo();
            ci.Type = Window.WindowType.Normal;
            ci.X = 0; ci.Y = 50; ci.W = 640; ci.H = 430;
            ci.Moveable = Window.MoveableType.NotMoveable;
            ci.HasHideButton = true; ci.HasExtraButton = false; ci.HasTitleBar = true;
            ci.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
            ci.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
            ci.ExtraTexbutId = null; // Default
            ci.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
            ci.TitleFontId = "Main"; ci.TitleStr = "Contacts";
            ci.HideButtonStr = "Back"; ci.ExtraButtonStr = null; // Default
            ci.TitleLangToken = null; // Default
            ci.HideButtonLangToken = null; // Default
            ci.ExtraButtonLangToken = null; // Default

            // Matches the layout AddCollectionToDesktop set when it chose this builder.
            c.SetScreenLayout(Program.Layout.PhonePortrait);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null) {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1, 1, 1, 0.7f);
            _mainWinWindow.SetTitleTextScale(1, 1);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0, 0);

            if (AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow) == false) {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// PhonePortrait controls: info and panel run from x 15 to 630, with larger buttons than
        /// the Normal layout. Same creation, styling and allOk rules as the Normal controls
        /// builder.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
        {
            _mainWinInfoText = null;
            _mainWinContactsTabPanel = null;
            _mainWinDoneButton = null;
            _mainWinAddButton = null;
            _mainWinDeleteButton = null;

            if (w == null) {
                Log.Error("No window");
                return false;
            }

            bool allOk = true;

            _mainWinInfoText = w.GetFirstGroup().AddButton(
                "Info", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Select one or more contacts below:", 15f, 5f, 615, 25);

            if (_mainWinInfoText != null) {
                _mainWinInfoText.SetFont("Main");
                _mainWinInfoText.SetTextColour(1.0f, 1.0f, 1f, 0.7f);
                _mainWinInfoText.SetTextScale(1, 1);
                _mainWinInfoText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            _mainWinContactsTabPanel = w.GetFirstGroup().AddTabPanel(
                "Contacts",
                "MWIN_TEXBUT_DEFAULT",
                15f,
                35f,
                615,
                260);

            if (_mainWinContactsTabPanel != null) {
                _mainWinContactsTabPanel.SetFont("Main");
                _mainWinContactsTabPanel.SetTextColour(1.0f, 1.0f, 1f, 0.7f);
                _mainWinContactsTabPanel.SetTextScale(1, 1);
                _mainWinContactsTabPanel.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            // Centred: (640 − 200) / 2 = 220, so it spans x 220 to 420.
            _mainWinDoneButton = w.GetFirstGroup().AddButton(
                "Done", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "OK",
                220.0f, 375.0f, 200, 45);

            if (_mainWinDoneButton != null) {
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDoneButton.SetTextScale(1, 1);
                _mainWinDoneButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinDoneButton.SetTextLanguageToken("Common_ButtonOk");
            }
            else {
                allOk = false;
            }

            // Ends at 490 + 140 = 630, the panel's right edge; Delete mirrors it on the left at x
            // 20. Both sit at y 300, just under the panel's bottom at 35 + 260 = 295.
            _mainWinAddButton = w.GetFirstGroup().AddButton(
                "Add", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "New",
                490, 300, 140, 45);
            if (_mainWinAddButton != null) {
                _mainWinAddButton.SetFont("Main");
                _mainWinAddButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinAddButton.SetTextScale(1, 1);
                _mainWinAddButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            _mainWinDeleteButton = w.GetFirstGroup().AddButton(
                "Delete", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "Delete",
                20, 300, 140, 45);

            if (_mainWinDeleteButton != null) {
                _mainWinDeleteButton.SetFont("Main");
                _mainWinDeleteButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDeleteButton.SetTextScale(0.9f, 0.9f);
                _mainWinDeleteButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            if (allOk == false) {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same build for PhoneLandscape: 640x425 at y 55, bottom edge 55 + 425 = 480.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo ci = new Window.CreateInfo();
            ci.Type = Window.WindowType.Normal;
            ci.X = 0; ci.Y = 55; ci.W = 640; ci.H = 425;
            ci.Moveable = Window.MoveableType.NotMoveable;
            ci.HasHideButton = true; ci.HasExtraButton = false; ci.HasTitleBar = true;
            ci.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
            ci.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
            ci.ExtraTexbutId = null; // Default
            ci.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
            ci.TitleFontId = "Main"; ci.TitleStr = "Contacts";
            ci.HideButtonStr = "Back"; ci.ExtraButtonStr = null; // Default
            ci.TitleLangToken = null; // Default
            ci.HideButtonLangToken = null; // Default
            ci.ExtraButtonLangToken = null; // Default

            c.SetScreenLayout(Program.Layout.PhoneLandscape);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null) {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1, 1, 1, 0.7f);
            _mainWinWindow.SetTitleTextScale(1, 1);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0, 0);

            if (AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow) == false) {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// PhoneLandscape controls in two columns: a left column from x 10 to 415 holding the
        /// prompt and the tab panel, and a right column from x 430 to 630 stacking New, Delete and
        /// OK. Same creation, styling and allOk rules as the other controls builders.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
        {
            _mainWinInfoText = null;
            _mainWinContactsTabPanel = null;
            _mainWinDoneButton = null;
            _mainWinAddButton = null;
            _mainWinDeleteButton = null;

            if (w == null) {
                Log.Error("No window");
                return false;
            }

            bool allOk = true;

            _mainWinInfoText = w.GetFirstGroup().AddButton(
                "Info", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Select one or more contacts below:", 10f, 5f, 405, 35);

            if (_mainWinInfoText != null) {
                _mainWinInfoText.SetFont("Main");
                _mainWinInfoText.SetTextColour(1.0f, 1.0f, 1f, 0.7f);
                _mainWinInfoText.SetTextScale(1, 1);
                // Left-aligned only in this layout, since the prompt sits over the left column
                // instead of centred over the window.
                _mainWinInfoText.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else {
                allOk = false;
            }

            // Runs from y 50 to 410, ending at the same height as the Done button's bottom (345 +
            // 65 = 410).
            _mainWinContactsTabPanel = w.GetFirstGroup().AddTabPanel(
                "Contacts",
                "MWIN_TEXBUT_DEFAULT",
                10f,
                50f,
                405,
                360);

            if (_mainWinContactsTabPanel != null) {
                _mainWinContactsTabPanel.SetFont("Main");
                _mainWinContactsTabPanel.SetTextColour(1.0f, 1.0f, 1f, 0.7f);
                _mainWinContactsTabPanel.SetTextScale(1, 1);
                _mainWinContactsTabPanel.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            _mainWinDoneButton = w.GetFirstGroup().AddButton(
                "Done", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "OK",
                430f, 345f, 200, 65);

            if (_mainWinDoneButton != null) {
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDoneButton.SetTextScale(1, 1);
                _mainWinDoneButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinDoneButton.SetTextLanguageToken("Common_ButtonOk");
            }
            else {
                allOk = false;
            }

            // New at the top of the right column (y 50 to 110), level with the panel's top; Delete
            // follows at y 125 to 175.
            _mainWinAddButton = w.GetFirstGroup().AddButton(
                "Add", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "New",
                430, 50, 200, 60);
            if (_mainWinAddButton != null) {
                _mainWinAddButton.SetFont("Main");
                _mainWinAddButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinAddButton.SetTextScale(1, 1);
                _mainWinAddButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            _mainWinDeleteButton = w.GetFirstGroup().AddButton(
                "Delete", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "Delete",
                430, 125, 200, 50);

            if (_mainWinDeleteButton != null) {
                _mainWinDeleteButton.SetFont("Main");
                _mainWinDeleteButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDeleteButton.SetTextScale(0.9f, 0.9f);
                _mainWinDeleteButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            if (allOk == false) {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same build for TabletPortrait: 640x445 at y 35, bottom edge 35 + 445 = 480.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo ci = new Window.CreateInfo();
            ci.Type = Window.WindowType.Normal;
            ci.X = 0; ci.Y = 35; ci.W = 640; ci.H = 445;
            ci.Moveable = Window.MoveableType.NotMoveable;
            ci.HasHideButton = true; ci.HasExtraButton = false; ci.HasTitleBar = true;
            ci.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
            ci.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
            ci.ExtraTexbutId = null; // Default
            ci.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
            ci.TitleFontId = "Main"; ci.TitleStr = "Contacts";
            ci.HideButtonStr = "Back"; ci.ExtraButtonStr = null; // Default
            ci.TitleLangToken = null; // Default
            ci.HideButtonLangToken = null; // Default
            ci.ExtraButtonLangToken = null; // Default

            c.SetScreenLayout(Program.Layout.TabletPortrait);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null) {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1, 1, 1, 0.7f);
            _mainWinWindow.SetTitleTextScale(1, 1);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0, 0);

            if (AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow) == false) {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// TabletPortrait controls: a centred prompt and a 460-wide panel, with small New and
        /// Delete buttons under the panel's corners. Same creation, styling and allOk rules as the
        /// other controls builders.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
        {
            _mainWinInfoText = null;
            _mainWinContactsTabPanel = null;
            _mainWinDoneButton = null;
            _mainWinAddButton = null;
            _mainWinDeleteButton = null;

            if (w == null) {
                Log.Error("No window");
                return false;
            }

            bool allOk = true;

            // 400 wide at x 120, centred because (640 − 400) / 2 = 120.
            _mainWinInfoText = w.GetFirstGroup().AddButton(
                "Info", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Select one or more contacts below:", 120f, 10f, 400, 25);

            if (_mainWinInfoText != null) {
                _mainWinInfoText.SetFont("Main");
                _mainWinInfoText.SetTextColour(1.0f, 1.0f, 1f, 0.7f);
                _mainWinInfoText.SetTextScale(1, 1);
                _mainWinInfoText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            // x 90 to 550, centred because (640 − 460) / 2 = 90; y 40 to 320, leaving room for the
            // buttons at y 325.
            _mainWinContactsTabPanel = w.GetFirstGroup().AddTabPanel(
                "Contacts",
                "MWIN_TEXBUT_DEFAULT",
                90f,
                40.0f,
                460,
                280);

            if (_mainWinContactsTabPanel != null) {
                _mainWinContactsTabPanel.SetFont("Main");
                _mainWinContactsTabPanel.SetTextColour(1.0f, 1.0f, 1f, 0.7f);
                _mainWinContactsTabPanel.SetTextScale(1, 1);
                _mainWinContactsTabPanel.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            // 155 wide at x 242.5, centred because (640 − 155) / 2 = 242.5.
            _mainWinDoneButton = w.GetFirstGroup().AddButton(
                "Done", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "OK",
                242.5f, 405, 155f, 30.3f);

            if (_mainWinDoneButton != null) {
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDoneButton.SetTextScale(1, 1);
                _mainWinDoneButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinDoneButton.SetTextLanguageToken("Common_ButtonOk");
            }
            else {
                allOk = false;
            }

            // Ends at 475 + 75 = 550, the panel's right edge; Delete starts at 90, the panel's
            // left edge.
            _mainWinAddButton = w.GetFirstGroup().AddButton(
                "Add", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "New",
                475, 325, 75, 30);
            if (_mainWinAddButton != null) {
                _mainWinAddButton.SetFont("Main");
                _mainWinAddButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinAddButton.SetTextScale(1, 1);
                _mainWinAddButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            _mainWinDeleteButton = w.GetFirstGroup().AddButton(
                "Delete", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "Delete",
                90, 325, 75, 30);

            if (_mainWinDeleteButton != null) {
                _mainWinDeleteButton.SetFont("Main");
                _mainWinDeleteButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDeleteButton.SetTextScale(0.9f, 0.9f);
                _mainWinDeleteButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            if (allOk == false) {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same build for TabletLandscape: 640x440 at y 40, bottom edge 40 + 440 = 480.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo ci = new Window.CreateInfo();
            ci.Type = Window.WindowType.Normal;
            ci.X = 0; ci.Y = 40; ci.W = 640; ci.H = 440;
            ci.Moveable = Window.MoveableType.NotMoveable;
            ci.HasHideButton = true; ci.HasExtraButton = false; ci.HasTitleBar = true;
            ci.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
            ci.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
            ci.ExtraTexbutId = null; // Default
            ci.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
            ci.TitleFontId = "Main"; ci.TitleStr = "Contacts";
            ci.HideButtonStr = "Back"; ci.ExtraButtonStr = null; // Default
            ci.TitleLangToken = null; // Default
            ci.HideButtonLangToken = null; // Default
            ci.ExtraButtonLangToken = null; // Default

            c.SetScreenLayout(Program.Layout.TabletLandscape);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null) {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1, 1, 1, 0.7f);
            _mainWinWindow.SetTitleTextScale(1, 1);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0, 0);

            if (AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow) == false) {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// TabletLandscape controls: the same arrangement as TabletPortrait with a shorter window
        /// and smaller buttons. Same creation, styling and allOk rules as the other controls
        /// builders.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
        {
            _mainWinInfoText = null;
            _mainWinContactsTabPanel = null;
            _mainWinDoneButton = null;
            _mainWinAddButton = null;
            _mainWinDeleteButton = null;

            if (w == null) {
                Log.Error("No window");
                return false;
            }

            bool allOk = true;

            // 340 wide at x 150, centred because (640 − 340) / 2 = 150.
            _mainWinInfoText = w.GetFirstGroup().AddButton(
                "Info", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Select one or more contacts below:", 150f, 10f, 340, 25);

            if (_mainWinInfoText != null) {
                _mainWinInfoText.SetFont("Main");
                _mainWinInfoText.SetTextColour(1.0f, 1.0f, 1f, 0.7f);
                _mainWinInfoText.SetTextScale(1, 1);
                _mainWinInfoText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            // x 90 to 550 and y 35 to 330; New and Delete start 5 below it at y 335.
            _mainWinContactsTabPanel = w.GetFirstGroup().AddTabPanel(
                "Contacts",
                "MWIN_TEXBUT_DEFAULT",
                90f,
                35.0f,
                460,
                295);

            if (_mainWinContactsTabPanel != null) {
                _mainWinContactsTabPanel.SetFont("Main");
                _mainWinContactsTabPanel.SetTextColour(1.0f, 1.0f, 1f, 0.7f);
                _mainWinContactsTabPanel.SetTextScale(1, 1);
                _mainWinContactsTabPanel.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            // 100 wide at x 270, centred because (640 − 100) / 2 = 270.
            _mainWinDoneButton = w.GetFirstGroup().AddButton(
                "Done", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "OK",
                270, 390, 100, 40);

            if (_mainWinDoneButton != null) {
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDoneButton.SetTextScale(1, 1);
                _mainWinDoneButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinDoneButton.SetTextLanguageToken("Common_ButtonOk");
            }
            else {
                allOk = false;
            }

            // Ends at 485 + 65 = 550, the panel's right edge; Delete starts at the panel's left
            // edge, x 90.
            _mainWinAddButton = w.GetFirstGroup().AddButton(
                "Add", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "New",
                485, 335, 65, 35);
            if (_mainWinAddButton != null) {
                _mainWinAddButton.SetFont("Main");
                _mainWinAddButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinAddButton.SetTextScale(1, 1);
                _mainWinAddButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            _mainWinDeleteButton = w.GetFirstGroup().AddButton(
                "Delete", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "Delete",
                90, 335, 65, 35);

            if (_mainWinDeleteButton != null) {
                _mainWinDeleteButton.SetFont("Main");
                _mainWinDeleteButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDeleteButton.SetTextScale(0.9f, 0.9f);
                _mainWinDeleteButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else {
                allOk = false;
            }

            if (allOk == false) {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Drops the references to the collection, window and all controls without removing them
        /// from the GUI. The constructors call it before any screens are bound; _program is not
        /// cleared here.
        /// </summary>
        public override void RemoveVars()
        {
            _collection = null;

            _mainWinWindow = null;
            _mainWinInfoText = null;
            _mainWinContactsTabPanel = null;
            _mainWinAddButton = null;
            _mainWinDeleteButton = null;
            _mainWinDoneButton = null;
        }
    }
}

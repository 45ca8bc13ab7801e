/*
 * Builds the country selection screen as a GUI collection named "Country" on an MWin desktop and
 * keeps references to its window and its four buttons. CreateCollection or AddCollectionToDesktop
 * picks a builder from the MWin's screen layout. Each builder makes one fixed 640x480 window
 * called "MainWin", fills the window's first group with a title, a continue button, a country
 * panel and a note, and then registers this controller on the window. The window and button
 * references live in public fields that each builder and RemoveVars set to null before filling
 * them. SetScreensVar must run before _program points at a program, either directly or through
 * AddToScreens or a constructor. The starting, tick, render and button callbacks do no work.
 */
using System;
using Engine;
using Engine.GUI;

namespace BrasaRix.Modules.GUI
{
    //
    // Country selection screen
    //
    public class CountryCollectionController : Engine.GUI.CollectionController
    {
        // Engine program instance
        public Program _program;

        // Currently selected collection
        public Collection _collection;

        // Main window window
        public Window _mainWinWindow;

        // Main window window items
        public Button _mainWinTitleText;
        /// <summary>
        /// Each button field is set by the layout builder that ran most recently and is null if
        /// that builder could not add the button, so code that reads these fields must check for
        /// null first.
        /// </summary>
        public Button _mainWinContinueButton;
        public Button _mainWinCountryPanel;
        public Button _mainWinNoteText;

        // Constructor
        public CountryCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
        {
            // _program is cleared and RemoveVars is called first, so every reference starts as
            // null and is filled only from the screens argument or from the base's _mwin.
            _program = null;
            RemoveVars();
            // A non-null screens lets SetScreensVar set the screens, _mwin and _program together.
            // A null screens skips this, and the MWin passed to the base is then the only source.
            if (screens != null) { SetScreensVar(screens); }
            // Reads the program from _mwin whether _mwin came from the base constructor or from
            // SetScreensVar, so _program is set whenever either route produced an MWin.
            if (_mwin != null) { _program = _mwin._program; }
        }
        /// <summary>
        /// Does the same setup as the other constructor, but the base gets only screens. Here _mwin
        /// can only come from what the base does with screens or from SetScreensVar.
        /// </summary>
        public CountryCollectionController(Screens screens) : base(screens)
        {
            _program = null;
            RemoveVars();
            if (screens != null) { SetScreensVar(screens); }
            if (_mwin != null) { _program = _mwin._program; }
        }

        // Set the screens var
        public void SetScreensVar(Screens screens)
        {
            // Requires screens and the MWin it returns to be non-null, because the last step of
            // this method dereferences that MWin to read its program.
            Log.Assert((screens != null) && (screens.GetMWin() != null), "");
            // The screens are stored first, then _mwin is taken from them, then _program is taken
            // from _mwin. This order keeps all three tied to the same screens object.
            SetScreens(screens);
            _mwin = screens.GetMWin();
            _program = _mwin._program;
        }

        // Add to a screens object
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            // Wires this controller to the screens before registering it, so _mwin and _program
            // are already set when AddScreen is called. The result is whatever AddScreen reports
            // for screenId.
            Log.Assert(screens != null, "");
            SetScreensVar(screens);
            return screens.AddScreen(screenId, this);
        }

        //
        // Callbacks
        //

        // Override starting callback
        public override void StartingCB(object extraData)
        {
            // nothing required for this collection
        }

        // Override tick callback
        public override void TickCB()
        {
            // nothing required for this collection
        }

        // Override render callback
        public override void RenderCB(RenderStage renderStage)
        {
            // nothing required for this collection
        }

        // Callback for buttons in this collection
        public override bool ButtonsCallback(Engine.GUI.Button b, Engine.GUI.Button.CallbackInfo ci)
        {
            // Returns false for every button, including the continue button, and does nothing with
            // b or ci.
            return false;
        }

        //
        // Create collection
        //

        // Create the screen collection
        public override bool CreateCollection(MWin mwinp)
        {
            // Check mwin
            if (mwinp == null)
            {
                // A null MWin is logged and reported as failure before any desktop lookup.
                // Otherwise the MWin's own desktop is passed on, and AddCollectionToDesktop falls
                // back to that same desktop if it is null.
                Log.Error("No mwinp");
                return false;
            }

            // Add collection to desktop
            if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null) { return false; }

            // All OK
            return true;
        }

        // Add collection to desktop
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            // Cleared first, so every failure path below leaves _collection null. It is set only
            // in the last step, after the collection and its window have been built.
            _collection = null;

            // Check mwin
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                // Unlike CreateCollection, this method returns the collection itself so callers
                // can keep it. A null result means nothing was stored.
                return null;
            }

            // Check desktop
            Desktop desk;
            // A desktop supplied by the caller is used first. A null desktop falls back to the
            // MWin's default desktop, and if that is also null the method logs and returns null.
            if (desktop != null) { desk = desktop; }
            else
            {
                desk = mwinp.GetDesktop();
                if (desk == null) { Log.Error("Could not get default desktop"); return null; }
            }

            // Create collection
            const string col = "Country";
            // Asks the desktop for a collection named "Country". A null result ends the method
            // with null, and _collection stays null.
            Collection c = desk.AddCollection(col);

            // Check collection
            if (c == null) { Log.Error("Could not create collection 'Country'"); return null; }

            // Check for layouts
            bool layoutSet = false;
            // Tags the collection with the MWin's layout. Each builder called below then makes its
            // own SetScreenLayout call on the same collection; the Normal builder passes Desktop.
            c.SetScreenLayout(mwinp.GetScreenLayout());
            // Each of the five Layout values tested here selects its matching builder and sets
            // layoutSet. For example, PhoneLandscape fails the Normal and PhonePortrait tests and
            // runs the PhoneLandscape builder. A layout that matches none of the five, such as
            // Desktop, gets the Normal builder.
            if (mwinp.GetScreenLayout() == Program.Layout.Normal) { AddMainWinWindowToCollectionNormal(c); layoutSet = true; }
            if (mwinp.GetScreenLayout() == Program.Layout.PhonePortrait) { AddMainWinWindowToCollectionIPhonePortrait(c); layoutSet = true; }
            if (mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape) { AddMainWinWindowToCollectionIPhoneLandscape(c); layoutSet = true; }
            if (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait) { AddMainWinWindowToCollectionIPadPortrait(c); layoutSet = true; }
            if (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape) { AddMainWinWindowToCollectionIPadLandscape(c); layoutSet = true; }

            // Set tablet layout to iphone layout if tablet layout not specifically added
            if (!layoutSet && mwinp.GetScreenLayout() == Program.Layout.TabletPortrait) { AddMainWinWindowToCollectionIPhonePortrait(c); layoutSet = true; }
            if (!layoutSet && mwinp.GetScreenLayout() == Program.Layout.TabletLandscape) { AddMainWinWindowToCollectionIPhoneLandscape(c); layoutSet = true; }

            // Check if the layout was set
            if (!layoutSet) { AddMainWinWindowToCollectionNormal(c); layoutSet = true; }

            // Save created collection
            _collection = c;
            // The collection is returned even when the chosen builder failed to add its window,
            // because the builder's return value is not checked here. Such a failure shows only in
            // the log.
            return c;
        }

        // Add Main Window buttons to window
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            // A null window is logged and returns false before any builder runs.
            if (w == null) { Log.ErrorDoesNotExist(null); return false; }
            bool layoutSet = false;
            // Uses the same layout choice as AddCollectionToDesktop, but only adds buttons to an
            // existing window. It creates no window and sets no controller. Any unmatched layout
            // gets the Normal buttons.
            if (layout == Program.Layout.Normal) { AddMainWinWindowButtonsToWindowNormal(w); layoutSet = true; }
            if (layout == Program.Layout.PhonePortrait) { AddMainWinWindowButtonsToWindowIPhonePortrait(w); layoutSet = true; }
            if (layout == Program.Layout.PhoneLandscape) { AddMainWinWindowButtonsToWindowIPhoneLandscape(w); layoutSet = true; }
            if (layout == Program.Layout.TabletPortrait) { AddMainWinWindowButtonsToWindowIPadPortrait(w); layoutSet = true; }
            if (layout == Program.Layout.TabletLandscape) { AddMainWinWindowButtonsToWindowIPadLandscape(w); layoutSet = true; }
            if (!layoutSet && layout == Program.Layout.TabletPortrait) { AddMainWinWindowButtonsToWindowIPhonePortrait(w); layoutSet = true; }
            if (!layoutSet && layout == Program.Layout.TabletLandscape) { AddMainWinWindowButtonsToWindowIPhoneLandscape(w); layoutSet = true; }
            if (!layoutSet) { AddMainWinWindowButtonsToWindowNormal(w); layoutSet = true; }
            // layoutSet is true on every path past the null check, so the result says only that w
            // was non-null. Whether every button was added is reported by the builder, and that
            // return value is dropped here.
            return layoutSet;
        }

        // Create main win window as part of a collection
        // Normal layout (default layout)
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            // Cleared first, so a failed AddWindow leaves the field null instead of pointing at a
            // window from an earlier build.
            _mainWinWindow = null;

            // Create window
            Window.CreateInfo ci = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0.0f,
                Y = 0.0f,
                W = 640f,
                H = 480f,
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
                ExtraButtonLangToken = null,
            };
            // All five builders pass the same create info: 640 by 480 at the origin, not moveable,
            // with no title bar and no hide or extra button. They differ only in the layout tag
            // and the buttons they add. This builder tags the collection Desktop; the other four
            // use the layout they are named for.
            c.SetScreenLayout(Program.Layout.Desktop);
            // The window is named "MainWin" within the collection. A null result is logged and
            // returns null, with no buttons added and no controller set.
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }

            // Set window properties
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            // These title text settings and the zero extra size are the same in all five builders.
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            // A failure to add buttons below is only logged. The window still gets this controller
            // and is returned, and the fields of any missing buttons stay null.
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            // Add buttons to window
            if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }


            // Set controller
            _mainWinWindow.SetController(this);

            // Return window object
            return _mainWinWindow;
        }

        // Add window buttons stuff for main win window normal layout
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            // All four fields are cleared before the null check. A null window or a failed
            // AddButton therefore leaves the matching field null, rather than pointing at a button
            // from an earlier layout.
            _mainWinTitleText = null;
            _mainWinContinueButton = null;
            _mainWinCountryPanel = null;
            _mainWinNoteText = null;
            if (w == null) { Log.Error("No window"); return false; }

            // Stays true only if all four AddButton calls return a button. Any null result sets it
            // to false, but the remaining buttons are still attempted.
            bool allButtonsAdded = true;

            // Add text button
            _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "SELECT YOUR COUNTRY", 189.0f, 18.0f, 262.0f, 18.0f);
            // Positions are given as x, y, width and height in the window's 640x480 space. Every
            // element in this layout is centred horizontally; for example, the title's 189 + 262/2
            // = 320, which is half of 640.
            if (_mainWinTitleText != null)
            {
                // The title uses alpha 0.75 and a larger text scale of 1.3 by 1.42. The other
                // three elements use alpha 0.7 and scale 1.
                _mainWinTitleText.SetFont("Main");
                _mainWinTitleText.SetTextColour(1f, 1f, 1f, 0.75f);
                _mainWinTitleText.SetTextScale(1.3f, 1.42f);
                _mainWinTitleText.SetTextAlign(Font.TextAlign.Center);
                _mainWinTitleText.SetTextLanguageToken("Country_Title");
            }
            else { allButtonsAdded = false; }

            // Add continue button
            _mainWinContinueButton = w.GetFirstGroup().AddButton("Continue", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 250f, 425f, 140f, 35f);
            // Continue spans x 250 to 390, centred on 320. Its y range of 425 to 460 starts after
            // the note's 380 to 413 and ends inside the window height of 480.
            if (_mainWinContinueButton != null)
            {
                _mainWinContinueButton.SetFont("Main");
                _mainWinContinueButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinContinueButton.SetTextScale(1f, 1f);
                _mainWinContinueButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinContinueButton.SetTextLanguageToken("Common_ButtonContinue");
            }
            else { allButtonsAdded = false; }

            // Add Panel button
            _mainWinCountryPanel = w.GetFirstGroup().AddButton("Country", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", " unset", 169.5f, 50.0f, 301f, 323f);
            // The panel is 301 wide starting at 169.5, so 169.5 + 150.5 = 320 keeps it centred. It
            // covers y 50 to 373, between the title, which ends at 36, and the note, which starts
            // at 380. It gets no language token, unlike the other three elements.
            if (_mainWinCountryPanel != null)
            {
                // Only the Normal layout makes the country panel the focus button of its parent
                // window; the other four layouts skip this call.
                _mainWinCountryPanel.SetFocusButtonForParentWindow();
                _mainWinCountryPanel.SetFont("Main");
                _mainWinCountryPanel.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinCountryPanel.SetTextScale(1f, 1f);
                _mainWinCountryPanel.SetTextAlign(Font.TextAlign.Center);
            }
            else { allButtonsAdded = false; }

            // Add note text button
            _mainWinNoteText = w.GetFirstGroup().AddButton("Note", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Your country is used for the game's online features.", 40.0f, 380f, 560.0f, 33f);
            // The note spans x 40 to 600, centred on 320. It carries the Country_Note token in the
            // same way that the title carries Country_Title.
            if (_mainWinNoteText != null)
            {
                _mainWinNoteText.SetFont("Main");
                _mainWinNoteText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinNoteText.SetTextScale(1f, 1f);
                _mainWinNoteText.SetTextAlign(Font.TextAlign.Center);
                _mainWinNoteText.SetTextLanguageToken("Country_Note");
            }
            else { allButtonsAdded = false; }

            // Check if all buttons added
            if (!allButtonsAdded) { Log.Error("Could not add button(s) to window"); return false; }

            // All OK
            return true;
        }

        // Create main win window as part of a collection
        // IPhone Portrait layout
        public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
        {
            // Builds the same window as the Normal builder, except that the collection is tagged
            // PhonePortrait and the PhonePortrait buttons are added.
            _mainWinWindow = null;

            // Create window
            Window.CreateInfo ci = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0.0f,
                Y = 0.0f,
                W = 640f,
                H = 480f,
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
                ExtraButtonLangToken = null,
            };
            c.SetScreenLayout(Program.Layout.PhonePortrait);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }

            // Set window properties
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            // Add buttons to window
            if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }


            // Set controller
            _mainWinWindow.SetController(this);

            // Return window object
            return _mainWinWindow;
        }

        // Add window buttons stuff for main win window iphone portrait layout
        public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
        {
            // Uses the same four-field reset and all-or-nothing flag as the Normal builder. Only
            // positions and sizes differ, apart from UseStandardHeight on the continue button and
            // no focus call on the panel.
            _mainWinTitleText = null;
            _mainWinContinueButton = null;
            _mainWinCountryPanel = null;
            _mainWinNoteText = null;
            if (w == null) { Log.Error("No window"); return false; }

            bool allButtonsAdded = true;

            // Add text button
            _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "SELECT YOUR COUNTRY", 110.0f, 10.0f, 420.0f, 25.0f);
            // The title is 420 wide starting at 110, so 110 + 210 = 320 keeps it centred. Its
            // height is 25, against 18 in the Normal layout.
            if (_mainWinTitleText != null)
            {
                _mainWinTitleText.SetFont("Main");
                _mainWinTitleText.SetTextColour(1f, 1f, 1f, 0.75f);
                _mainWinTitleText.SetTextScale(1.3f, 1.42f);
                _mainWinTitleText.SetTextAlign(Font.TextAlign.Center);
                _mainWinTitleText.SetTextLanguageToken("Country_Title");
            }
            else { allButtonsAdded = false; }

            // Add continue button
            _mainWinContinueButton = w.GetFirstGroup().AddButton("Continue", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 220f, 430f, 200f, 45f);
            // Continue spans x 220 to 420 (centre 320) and y 430 to 475. UseStandardHeight(true)
            // is set on it, which the Normal layout does not do.
            if (_mainWinContinueButton != null)
            {
                _mainWinContinueButton.UseStandardHeight(true);
                _mainWinContinueButton.SetFont("Main");
                _mainWinContinueButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinContinueButton.SetTextScale(1f, 1f);
                _mainWinContinueButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinContinueButton.SetTextLanguageToken("Common_ButtonContinue");
            }
            else { allButtonsAdded = false; }

            // Add Panel button
            _mainWinCountryPanel = w.GetFirstGroup().AddButton("Country", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", " unset", 115.0f, 40.0f, 505f, 350f);
            // The panel spans x 115 to 620 and y 40 to 390. The note starts at y 393, so the two
            // do not overlap, and the note runs the full 640 width from x 0.
            if (_mainWinCountryPanel != null)
            {
                _mainWinCountryPanel.SetFont("Main");
                _mainWinCountryPanel.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinCountryPanel.SetTextScale(1f, 1f);
                _mainWinCountryPanel.SetTextAlign(Font.TextAlign.Center);
            }
            else { allButtonsAdded = false; }

            // Add note text button
            _mainWinNoteText = w.GetFirstGroup().AddButton("Note", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Your country is used for the game's online features.", 0f, 393.0f, 640.0f, 33f);
            if (_mainWinNoteText != null)
            {
                _mainWinNoteText.SetFont("Main");
                _mainWinNoteText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinNoteText.SetTextScale(1f, 1f);
                _mainWinNoteText.SetTextAlign(Font.TextAlign.Center);
                _mainWinNoteText.SetTextLanguageToken("Country_Note");
            }
            else { allButtonsAdded = false; }

            // Check if all buttons added
            if (!allButtonsAdded) { Log.Error("Could not add button(s) to window"); return false; }

            // All OK
            return true;
        }

        // Create main win window as part of a collection
        // IPhone Landscape layout
        public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
        {
            // Builds the same window again, tagged PhoneLandscape, with the PhoneLandscape
            // buttons.
            _mainWinWindow = null;

            // Create window
            Window.CreateInfo ci = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0.0f,
                Y = 0.0f,
                W = 640f,
                H = 480f,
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
                ExtraButtonLangToken = null,
            };
            c.SetScreenLayout(Program.Layout.PhoneLandscape);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }

            // Set window properties
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            // Add buttons to window
            if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }


            // Set controller
            _mainWinWindow.SetController(this);

            // Return window object
            return _mainWinWindow;
        }

        // Add window buttons stuff for main win window iphone landscape layout
        public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
        {
            _mainWinTitleText = null;
            _mainWinContinueButton = null;
            _mainWinCountryPanel = null;
            _mainWinNoteText = null;
            if (w == null) { Log.Error("No window"); return false; }

            bool allButtonsAdded = true;

            // Add text button
            _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "SELECT YOUR COUNTRY", 110.0f, 10.0f, 420.0f, 35.0f);
            // The title box is 35 high here, against 25 in PhonePortrait, with the same horizontal
            // span of 110 to 530.
            if (_mainWinTitleText != null)
            {
                _mainWinTitleText.SetFont("Main");
                _mainWinTitleText.SetTextColour(1f, 1f, 1f, 0.75f);
                _mainWinTitleText.SetTextScale(1.3f, 1.42f);
                _mainWinTitleText.SetTextAlign(Font.TextAlign.Center);
                _mainWinTitleText.SetTextLanguageToken("Country_Title");
            }
            else { allButtonsAdded = false; }

            // Add continue button
            _mainWinContinueButton = w.GetFirstGroup().AddButton("Continue", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 220f, 423f, 200f, 50f);
            // Continue spans x 220 to 420 and y 423 to 473, leaving 7 units below it in the
            // 480-high window.
            if (_mainWinContinueButton != null)
            {
                _mainWinContinueButton.UseStandardHeight(true);
                _mainWinContinueButton.SetFont("Main");
                _mainWinContinueButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinContinueButton.SetTextScale(1f, 1f);
                _mainWinContinueButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinContinueButton.SetTextLanguageToken("Common_ButtonContinue");
            }
            else { allButtonsAdded = false; }

            // Add Panel button
            _mainWinCountryPanel = w.GetFirstGroup().AddButton("Country", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", " unset", 107.8f, 50.0f, 424.39f, 330f);
            // The panel's fractional x and width give 107.8 + 424.39/2 ≈ 320.0, so it stays
            // centred. It covers y 50 to 380.
            if (_mainWinCountryPanel != null)
            {
                _mainWinCountryPanel.SetFont("Main");
                _mainWinCountryPanel.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinCountryPanel.SetTextScale(1f, 1f);
                _mainWinCountryPanel.SetTextAlign(Font.TextAlign.Center);
            }
            else { allButtonsAdded = false; }

            // Add note text button
            _mainWinNoteText = w.GetFirstGroup().AddButton("Note", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Your country is used for the game's online features.", 5f, 390.0f, 635f, 20f);
            // The note starts at x 5 with width 635, so its right edge is at 640. It is only 20
            // high, spanning y 390 to 410, just after the panel ends at 380.
            if (_mainWinNoteText != null)
            {
                _mainWinNoteText.SetFont("Main");
                _mainWinNoteText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinNoteText.SetTextScale(1f, 1f);
                _mainWinNoteText.SetTextAlign(Font.TextAlign.Center);
                _mainWinNoteText.SetTextLanguageToken("Country_Note");
            }
            else { allButtonsAdded = false; }

            // Check if all buttons added
            if (!allButtonsAdded) { Log.Error("Could not add button(s) to window"); return false; }

            // All OK
            return true;
        }

        // Create main win window as part of a collection
        // IPad Portrait layout
        public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
        {
            // Builds the same window, tagged TabletPortrait, with the TabletPortrait buttons.
            // AddCollectionToDesktop calls it directly for that layout.
            _mainWinWindow = null;

            // Create window
            Window.CreateInfo ci = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0.0f,
                Y = 0.0f,
                W = 640f,
                H = 480f,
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
                ExtraButtonLangToken = null,
            };
            c.SetScreenLayout(Program.Layout.TabletPortrait);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }

            // Set window properties
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            // Add buttons to window
            if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }


            // Set controller
            _mainWinWindow.SetController(this);

            // Return window object
            return _mainWinWindow;
        }

        // Add window buttons stuff for main win window ipad portrait layout
        public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
        {
            _mainWinTitleText = null;
            _mainWinContinueButton = null;
            _mainWinCountryPanel = null;
            _mainWinNoteText = null;
            if (w == null) { Log.Error("No window"); return false; }

            bool allButtonsAdded = true;

            // Add text button
            _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "SELECT YOUR COUNTRY", 110.0f, 10.0f, 420.0f, 18.0f);
            // The title box is 18 high, matching Normal, while its x and width match the phone
            // layouts.
            if (_mainWinTitleText != null)
            {
                _mainWinTitleText.SetFont("Main");
                _mainWinTitleText.SetTextColour(1f, 1f, 1f, 0.75f);
                _mainWinTitleText.SetTextScale(1.3f, 1.42f);
                _mainWinTitleText.SetTextAlign(Font.TextAlign.Center);
                _mainWinTitleText.SetTextLanguageToken("Country_Title");
            }
            else { allButtonsAdded = false; }

            // Add continue button
            _mainWinContinueButton = w.GetFirstGroup().AddButton("Continue", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 240f, 440f, 160f, 30f);
            // Continue spans x 240 to 400 (centre 320) and y 440 to 470.
            if (_mainWinContinueButton != null)
            {
                _mainWinContinueButton.UseStandardHeight(true);
                _mainWinContinueButton.SetFont("Main");
                _mainWinContinueButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinContinueButton.SetTextScale(1f, 1f);
                _mainWinContinueButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinContinueButton.SetTextLanguageToken("Common_ButtonContinue");
            }
            else { allButtonsAdded = false; }

            // Add Panel button
            _mainWinCountryPanel = w.GetFirstGroup().AddButton("Country", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", " unset", 140f, 40.0f, 400f, 350f);
            // The panel spans x 140 to 540 and y 40 to 390. The note begins at y 400, leaving a
            // 10-unit gap.
            if (_mainWinCountryPanel != null)
            {
                _mainWinCountryPanel.SetFont("Main");
                _mainWinCountryPanel.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinCountryPanel.SetTextScale(1f, 1f);
                _mainWinCountryPanel.SetTextAlign(Font.TextAlign.Center);
            }
            else { allButtonsAdded = false; }

            // Add note text button
            _mainWinNoteText = w.GetFirstGroup().AddButton("Note", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Your country is used for the game's online features.", 10f, 400f, 620.0f, 33f);
            // The note spans x 10 to 630, centred on 320, and y 400 to 433.
            if (_mainWinNoteText != null)
            {
                _mainWinNoteText.SetFont("Main");
                _mainWinNoteText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinNoteText.SetTextScale(1f, 1f);
                _mainWinNoteText.SetTextAlign(Font.TextAlign.Center);
                _mainWinNoteText.SetTextLanguageToken("Country_Note");
            }
            else { allButtonsAdded = false; }

            // Check if all buttons added
            if (!allButtonsAdded) { Log.Error("Could not add button(s) to window"); return false; }

            // All OK
            return true;
        }

        // Create main win window as part of a collection
        // IPad Landscape layout
        public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
        {
            // Builds the same window, tagged TabletLandscape, with the TabletLandscape buttons.
            _mainWinWindow = null;

            // Create window
            Window.CreateInfo ci = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0.0f,
                Y = 0.0f,
                W = 640f,
                H = 480f,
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
                ExtraButtonLangToken = null,
            };
            c.SetScreenLayout(Program.Layout.TabletLandscape);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }

            // Set window properties
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            // Add buttons to window
            if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }


            // Set controller
            _mainWinWindow.SetController(this);

            // Return window object
            return _mainWinWindow;
        }

        // Add window buttons stuff for main win window ipad landscape layout
        public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
        {
            _mainWinTitleText = null;
            _mainWinContinueButton = null;
            _mainWinCountryPanel = null;
            _mainWinNoteText = null;
            if (w == null) { Log.Error("No window"); return false; }

            bool allButtonsAdded = true;

            // Add text button
            _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "SELECT YOUR COUNTRY", 110.0f, 15.0f, 420.0f, 20.0f);
            // The title sits a little lower than in the other layouts, at y 15, with height 20.
            if (_mainWinTitleText != null)
            {
                _mainWinTitleText.SetFont("Main");
                _mainWinTitleText.SetTextColour(1f, 1f, 1f, 0.75f);
                _mainWinTitleText.SetTextScale(1.3f, 1.42f);
                _mainWinTitleText.SetTextAlign(Font.TextAlign.Center);
                _mainWinTitleText.SetTextLanguageToken("Country_Title");
            }
            else { allButtonsAdded = false; }

            // Add continue button
            _mainWinContinueButton = w.GetFirstGroup().AddButton("Continue", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 240f, 435f, 160f, 35f);
            // Continue spans x 240 to 400 (centre 320) and y 435 to 470.
            if (_mainWinContinueButton != null)
            {
                _mainWinContinueButton.UseStandardHeight(true);
                _mainWinContinueButton.SetFont("Main");
                _mainWinContinueButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinContinueButton.SetTextScale(1f, 1f);
                _mainWinContinueButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinContinueButton.SetTextLanguageToken("Common_ButtonContinue");
            }
            else { allButtonsAdded = false; }

            // Add Panel button
            _mainWinCountryPanel = w.GetFirstGroup().AddButton("Country", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", " unset", 145f, 50.0f, 380f, 330f);
            // The panel spans x 145 to 525 and y 50 to 380. The note starts at y 400.
            if (_mainWinCountryPanel != null)
            {
                _mainWinCountryPanel.SetFont("Main");
                _mainWinCountryPanel.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinCountryPanel.SetTextScale(1f, 1f);
                _mainWinCountryPanel.SetTextAlign(Font.TextAlign.Center);
            }
            else { allButtonsAdded = false; }

            // Add note text button
            _mainWinNoteText = w.GetFirstGroup().AddButton("Note", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Your country is used for the game's online features.", 5f, 400f, 630.0f, 20f);
            // The note spans x 5 to 635, centred on 320, and y 400 to 420.
            if (_mainWinNoteText != null)
            {
                _mainWinNoteText.SetFont("Main");
                _mainWinNoteText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinNoteText.SetTextScale(1f, 1f);
                _mainWinNoteText.SetTextAlign(Font.TextAlign.Center);
                _mainWinNoteText.SetTextLanguageToken("Country_Note");
            }
            else { allButtonsAdded = false; }

            // Check if all buttons added
            if (!allButtonsAdded) { Log.Error("Could not add button(s) to window"); return false; }

            // All OK
            return true;
        }

        // Remove vars pointing to things that don't belong to us
        public override void RemoveVars()
        {
            // Clears only the references to the collection, window and buttons; _program and _mwin
            // keep their values. Both constructors call this before any screens setup.
            _collection = null;

            // Main window
            _mainWinWindow = null;

            // Main win window items
            _mainWinTitleText = null;
            _mainWinContinueButton = null;
            _mainWinCountryPanel = null;
            _mainWinNoteText = null;
        }
    }
}

/*
 * Builds the main menu screen for one of five screen layouts and keeps public references to every
 * window and widget it creates. A controller is first bound to a Screens object, through a
 * constructor, SetScreensVar or AddToScreens, and that Screens supplies the MWin and, through it,
 * the program. CreateCollection then calls AddCollectionToDesktop, which adds a collection named
 * Main to a desktop and chooses one of five window builders from the MWin's screen layout. Each
 * window builder makes the same 640 by 480 window, sets the collection's layout, calls its
 * matching button builder and attaches this controller to the window. The per-frame and button
 * callbacks do nothing, and RemoveVars drops every stored reference.
 */
using Engine;
using Engine.GUI;
using static Engine.GUI.Textures;

namespace Solitaire.GUI
{
    /// <summary>
    /// Each widget lives in one public field that all five layouts share, so an instance holds the
    /// widgets of only the layout it built last. Because the fields are public, other code can read
    /// them after a build. Any field whose layout did not create it is null, or keeps a reference
    /// left from an earlier build.
    /// </summary>
    public class MainCollectionController : Engine.GUI.CollectionController
    {
        // Program class
        public Engine.Program _program;

        // Collection
        public Engine.GUI.Collection _collection;

        // Main window
        public Engine.GUI.Window _mainWinWindow;

        // Main window buttons
        public Engine.GUI.Button _mainWinSolTextPicButton;
        /// <summary>
        /// The Normal builder fills 38 of these 41 widget fields, each phone builder fills 20 and
        /// each tablet builder fills 27. A builder nulls only the fields it is about to assign, so
        /// fields that belong to other layouts keep their previous value. After RemoveVars that
        /// value is null.
        /// </summary>
        public Engine.GUI.Button _mainWinGameSelBgText;
        /// <summary>
        /// In all five layouts the games panel is created as ButtonType.Panel. The favourites panel
        /// below is also a Panel, is smaller, and overlaps part of the games panel's rectangle.
        /// </summary>
        public Engine.GUI.Button _mainWinGamesPanel;
        public Engine.GUI.Button _mainWinGamesFavsPanel;
        /// <summary>
        /// In every layout this button carries the label More Solitaires and the language token
        /// Main_Reg1. It always sits at or near the bottom of the games column.
        /// </summary>
        public Engine.GUI.Button _mainWinReg1Button;
        public Engine.GUI.Button _mainWinBonusBgText;
        public Engine.GUI.Button _mainWinBonusNoteText;
        public Engine.GUI.Button _mainWinBonusMarkerText;
        public Engine.GUI.Button _mainWinBonusInfoButton;
        public Engine.GUI.Button _mainWinFavsAddDelButton;
        /// <summary>
        /// This is a Choice widget in every layout. The favourites add/delete button always sits
        /// just to its right in the same row, and the games panel sits below it.
        /// </summary>
        public Engine.GUI.Button _mainWinTabChoice;
        public Engine.GUI.Button _mainWinGameBgText;
        /// <summary>
        /// Only the Normal layout creates the demo time text, so this field stays null after a
        /// phone or tablet build.
        /// </summary>
        public Engine.GUI.Button _mainWinDemoTimeButton;
        public Engine.GUI.Button _mainWinGameTitleText;
        public Engine.GUI.Button _mainWinGameDivText;
        /// <summary>
        /// Only the Normal layout creates Compete and OCM. Challenge appears in the Normal layout
        /// and in both tablet layouts, but in neither phone layout.
        /// </summary>
        public Engine.GUI.Button _mainWinCompeteButton;
        public Engine.GUI.Button _mainWinChallengeButton;
        public Engine.GUI.Button _mainWinOCMButton;
        /// <summary>
        /// Every layout creates a small push button labelled D. The Normal and phone layouts also
        /// give it a translucent colour through SetColour, and the two tablet layouts do not.
        /// </summary>
        public Engine.GUI.Button _mainWinDebugButton;
        /// <summary>
        /// The type-row background, the type choice and the console menu strip and button all
        /// belong to the Normal layout only.
        /// </summary>
        public Engine.GUI.Button _mainWinTypeButtonsBgText;
        public Engine.GUI.Button _mainWinTypeBgText;
        public Engine.GUI.Button _mainWinTypeChoice;
        public Engine.GUI.Button _mainWinConsoleMenuButtonsBgText;
        public Engine.GUI.Button _mainWinConsoleMenuButton;
        /// <summary>
        /// New, Continue and End exist in all five layouts and always use the tokens Main_NewGame,
        /// Main_ContinueGame and Main_EndGame. Their rectangles differ between layouts.
        /// </summary>
        public Engine.GUI.Button _mainWinNewGameButton;
        public Engine.GUI.Button _mainWinContinueGameButton;
        public Engine.GUI.Button _mainWinQuitGameButton;
        /// <summary>
        /// Only the Normal layout creates the bottom divider line and the Exit button.
        /// </summary>
        public Engine.GUI.Button _mainWinBottomDivText;
        /// <summary>
        /// Every layout creates Options. In the phone layouts it is an icon with no label, and in
        /// the others it is labelled with the Main_Options token. Videos, Awards, Share, Tips, DLC,
        /// Other Games, Player Change and About exist only in the Normal and tablet layouts.
        /// </summary>
        public Engine.GUI.Button _mainWinOptionsButton;
        public Engine.GUI.Button _mainWinVideosButton;
        public Engine.GUI.Button _mainWinAwardsButton;
        public Engine.GUI.Button _mainWinShareButton;
        public Engine.GUI.Button _mainWinTipsButton;
        public Engine.GUI.Button _mainWinDlcButton;
        public Engine.GUI.Button _mainWinOtherGamesButton;
        public Engine.GUI.Button _mainWinPlayerChangeButton;
        public Engine.GUI.Button _mainWinAboutButton;
        public Engine.GUI.Button _mainWinExitButton;
        /// <summary>
        /// Only the two phone builders set the top-bar background and the mobile menu button.
        /// </summary>
        public Engine.GUI.Button _mainWinButtonsBgText;
        public Engine.GUI.Button _mainWinMobileMenuButton;
        /// <summary>
        /// Only the two tablet builders set the games background button. It is a PushButton with
        /// the Back1 texture, placed behind the games panel.
        /// </summary>
        public Engine.GUI.Button _mainWinGamesBgButton;

        /// <summary>
        /// Both constructors follow the same steps after their base constructor. They clear
        /// _program and all widget references, bind to screens when one is given, and then take the
        /// program from _mwin if a non-null MWin is available by then.
        /// </summary>
        public MainCollectionController(MWin mwin, Screens screens)
            : base(mwin, screens)
        {
            _program = null;
            // The override of RemoveVars nulls the collection, the window and all 41 widget
            // fields. It leaves _program alone, which is why _program is cleared separately just
            // before.
            RemoveVars();

            // SetScreensVar asserts that screens has an MWin, so a Screens object without one
            // should not reach this point.
            if (screens != null)
                SetScreensVar(screens);

            // When screens was given, SetScreensVar has already set _program and this assignment
            // writes the same value again. When screens is null, this is the only source of
            // _program, using whatever _mwin the base constructor left.
            if (_mwin != null)
                _program = _mwin._program;
        }

        /// <summary>
        /// This constructor receives no MWin. _mwin can therefore come only from the base
        /// constructor or, through SetScreensVar, from screens.GetMWin().
        /// </summary>
        public MainCollectionController(Screens screens)
            : base(screens)
        {
            _program = null;
            RemoveVars();

            if (screens != null)
                SetScreensVar(screens);

            if (_mwin != null)
                _program = _mwin._program;
        }

        /// <summary>
        /// Binds the controller to screens, takes the MWin from screens and the program from that
        /// MWin. The order matters because _program is read through _mwin, which is assigned on the
        /// line before.
        /// </summary>
        public void SetScreensVar(Screens screens)
        {
            // The assertion covers both of the dereferences below. The following lines call
            // screens.GetMWin() and read _mwin._program with no null checks of their own.
            Engine.Log.Assert(screens != null && screens.GetMWin() != null, "");

            SetScreens(screens);

            _mwin = screens.GetMWin();
            _program = _mwin._program;
        }

        /// <summary>
        /// Rebinds to screens before registering, so _mwin and _program match the Screens that will
        /// hold this controller. AddScreen's result is returned unchanged.
        /// </summary>
        public bool AddToScreens(Screens screens, Engine.FourCharId screenId)
        {
            Engine.Log.Assert(screens != null, "");

            SetScreensVar(screens);

            // Registers this controller under screenId. Whether a repeated id is accepted is
            // decided by AddScreen, whose bool becomes this method's result.
            return (screens.AddScreen(screenId, this));
        }

        /// <summary>
        /// No start-up work is done, and extraData is ignored.
        /// </summary>
        public override void StartingCB(object extraData)
        {
        }

        /// <summary>
        /// No per-tick work is done; the widgets change only when a builder runs.
        /// </summary>
        public override void TickCB()
        {
        }

        /// <summary>
        /// Draws nothing of its own for any renderStage. The widgets are drawn by whatever renders
        /// the collection.
        /// </summary>
        public override void RenderCB(RenderStage renderStage)
        {
        }

        /// <summary>
        /// Returns false for every button and callback info without reading either argument. No
        /// widget event is handled in this class.
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            return false;
        }

        // Create new collection and place it on screen
        public override bool CreateCollection(MWin mwinp)
        {
            // A null MWin is logged and rejected before any desktop lookup.
            if (mwinp == null) { Engine.Log.Error("No mwinp"); return false; }
            // Passes the MWin's own desktop explicitly. AddCollectionToDesktop would fetch that
            // same desktop if given null, so the result is the same. Only a null collection counts
            // as failure here, so a failed window or widget build inside still returns true.
            if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null) return false;
            return true;
        }

        /// <summary>
        /// Adds a collection named Main to a desktop, builds the main window into it for the MWin's
        /// layout, and stores and returns it. It returns null, and leaves _collection null, when
        /// the MWin is null, no desktop can be found, or the collection cannot be added.
        /// </summary>
        public Engine.GUI.Collection AddCollectionToDesktop(MWin mwinp, Engine.GUI.Desktop desktop)
        {
            // Cleared first so that each early return below leaves _collection null instead of
            // pointing at a collection from an earlier call.
            _collection = null;

            if (mwinp == null) { Engine.Log.Error("No mwinp"); return null; }

            Desktop d;
            // An explicitly passed desktop is used as given. Otherwise the MWin's default desktop
            // is used, and it must exist.
            if (desktop != null)
            {
                d = desktop;
            }
            else
            {
                d = mwinp.GetDesktop();
                if (d == null) { Engine.Log.Error("Could not get default desktop"); return null; }
            }

            // The collection name is fixed, so every call asks the chosen desktop for another
            // collection named Main.
            Collection c = d.AddCollection("Main");
            if (c != null)
            {
                // done records whether one of the five named layouts matched. If none matched, the
                // fallback at the end uses the Normal builder.
                bool done = false;

                // This layout is temporary, because each window builder calls SetScreenLayout
                // again before adding its window. The Normal builder sets Layout.Desktop, so an
                // MWin reporting Layout.Normal ends with a collection marked Layout.Desktop.
                c.SetScreenLayout(mwinp.GetScreenLayout());

                // Each check calls GetScreenLayout again rather than reading a stored copy. The
                // layout names map to builders as follows: PhonePortrait and PhoneLandscape go to
                // the IPhone builders, and TabletPortrait and TabletLandscape go to the IPad
                // builders.
                if (mwinp.GetScreenLayout() == Engine.Program.Layout.Normal)
                {
                    AddMainWinWindowToCollectionNormal(c);
                    done = true;
                }
                if (mwinp.GetScreenLayout() == Engine.Program.Layout.PhonePortrait)
                {
                    AddMainWinWindowToCollectionIPhonePortrait(c);
                    done = true;
                }
                if (mwinp.GetScreenLayout() == Engine.Program.Layout.PhoneLandscape)
                {
                    AddMainWinWindowToCollectionIPhoneLandscape(c);
                    done = true;
                }
                if (mwinp.GetScreenLayout() == Engine.Program.Layout.TabletPortrait)
                {
                    AddMainWinWindowToCollectionIPadPortrait(c);
                    done = true;
                }
                if (mwinp.GetScreenLayout() == Engine.Program.Layout.TabletLandscape)
                {
                    AddMainWinWindowToCollectionIPadLandscape(c);
                    done = true;
                }

                if (!done && mwinp.GetScreenLayout() == Engine.Program.Layout.TabletPortrait)
                {
                    AddMainWinWindowToCollectionIPhonePortrait(c);
                    done = true;
                }
                if (!done && mwinp.GetScreenLayout() == Engine.Program.Layout.TabletLandscape)
                {
                    AddMainWinWindowToCollectionIPhoneLandscape(c);
                    done = true;
                }
                // Any layout other than the five named ones falls back to the Normal builder. For
                // example, an MWin reporting Layout.Desktop gets the Normal window with all 38
                // Normal widgets.
                if (!done)
                {
                    AddMainWinWindowToCollectionNormal(c);
                    done = true;
                }
            }
            else { Engine.Log.Error("Could not create collection 'Main'"); return null; }

            // This point is reached for every non-null collection, even when the chosen window
            // builder returned null, because the builders' results are not inspected.
            // _mainWinWindow is therefore the place to check whether a window exists.
            _collection = c;
            return c;
        }

        /// <summary>
        /// Refills an existing window with the widgets for a given layout. It uses the same mapping
        /// as AddCollectionToDesktop but calls the button builders directly, so the window's size
        /// and the collection's layout stay as they are. It returns false only when the window is
        /// null. For a non-null window done always ends true, even if the chosen builder failed to
        /// add some widgets.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(Engine.Program.Layout layout, Window w)
        {
            // Assume same buttons for normal mode as for lower-resoulution modes
            if (w == null) { Engine.Log.ErrorDoesNotExist(null); return false; }

            // done plays the same role as in AddCollectionToDesktop: it is set when one of the
            // named layouts matches, so that the final fallback does not run a second builder.
            bool done = false;

            // Normal
            if (layout == Engine.Program.Layout.Normal)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                done = true;
            }
            // Phone portrait
            if (layout == Engine.Program.Layout.PhonePortrait)
            {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                done = true;
            }
            // Phone landscape
            if (layout == Engine.Program.Layout.PhoneLandscape)
            {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                done = true;
            }
            // Tablet portrait
            if (layout == Engine.Program.Layout.TabletPortrait)
            {
                AddMainWinWindowButtonsToWindowIPadPortrait(w);
                done = true;
            }
            // Tablet landscape
            if (layout == Engine.Program.Layout.TabletLandscape)
            {
                AddMainWinWindowButtonsToWindowIPadLandscape(w);
                done = true;
            }

            if (!done && layout == Engine.Program.Layout.TabletPortrait)
            {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                done = true;
            }
            if (!done && layout == Engine.Program.Layout.TabletLandscape)
            {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                done = true;
            }
            // This fallback covers every layout not named above. Once it has run, done is true in
            // every path.
            if (!done)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                done = true;
            }

            return done;
        }

        /// <summary>
        /// Creates the 640 by 480 MainWin window at the origin, with no title bar and no hide or
        /// extra button. It fills the window with the Normal widgets and attaches this controller.
        /// It returns null only if AddWindow fails; a widget failure is logged and the window is
        /// still returned.
        /// </summary>
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            // Cleared first so that a failed AddWindow leaves _mainWinWindow null rather than
            // holding a window from an earlier build.
            _mainWinWindow = null;

            // Main window
            Window.CreateInfo ss = new Window.CreateInfo();
            ss.Type = Window.WindowType.Normal;
            ss.X = 0;
            ss.Y = 0;
            // All five builders use this same 640 by 480 size, and every widget rectangle in the
            // button builders fits inside it. For example, the Normal Exit button ends at 590 + 45
            // = 635, and the Normal bottom row ends at 447 + 27 = 474.
            ss.W = 640;
            ss.H = 480;
            // The window is fixed in place, and with no title bar, hide button or extra button it
            // shows none of that chrome. The same CreateInfo values are repeated in every window
            // builder.
            ss.Moveable = Window.MoveableType.NotMoveable;
            ss.HasHideButton = false;
            ss.HasExtraButton = false;
            ss.HasTitleBar = false;
            ss.TitleTexbutId = "MWIN_TEXBUT_NONE";
            ss.HideTexbutId = null;
            ss.ExtraTexbutId = null;
            ss.BackTexbutId = "MWIN_TEXBUT_NONE";
            ss.TitleFontId = "MWIN_FONT_DEFAULT";
            ss.TitleStr = null;
            ss.HideButtonStr = null;
            ss.ExtraButtonStr = null;
            ss.TitleLangToken = null;
            ss.HideButtonLangToken = null;
            ss.ExtraButtonLangToken = null;

            // Sets Layout.Desktop, not Layout.Normal, on the collection before the window is
            // added. This replaces the layout that AddCollectionToDesktop stored a moment earlier.
            c.SetScreenLayout(Engine.Program.Layout.Desktop);

            // All five builders use the same window name, MainWin.
            _mainWinWindow = c.AddWindow("MainWin", ss);
            if (_mainWinWindow == null) { Engine.Log.Error("Could not add window"); return null; }

            // Title styling is set even though HasTitleBar is false. The same four calls follow
            // AddWindow in every window builder.
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0,0);

            // Add buttons
            if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow)) { Engine.Log.Error("Could not add buttons to window"); }

            // The controller is attached after the widgets are created, whether or not that
            // succeeded, so a partly built window still has this controller set.
            _mainWinWindow.SetController(this);

            // The returned window is the same object stored in _mainWinWindow.
            return _mainWinWindow;
        }

        /// <summary>
        /// Creates the 38 widgets of the desktop-sized layout in the window's first group. There is
        /// a left selection column (x 5 to 205), a right area for the selected game (x 205 to 635),
        /// a divider line, and a row of ten small buttons along the bottom. If AddButton fails for
        /// a widget, that field stays null, the other widgets are still created, and the method
        /// logs an error and returns false.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Engine.GUI.Window w)
        {
            // Every field this layout assigns is nulled before the window check. As a result, even
            // a call with a null window clears references from an earlier Normal build.
            _mainWinSolTextPicButton = null;
            _mainWinGameSelBgText = null;
            _mainWinGamesPanel = null;
            _mainWinGamesFavsPanel = null;
            _mainWinReg1Button = null;
            _mainWinBonusBgText = null;
            _mainWinBonusNoteText = null;
            _mainWinBonusMarkerText = null;
            _mainWinBonusInfoButton = null;
            _mainWinFavsAddDelButton = null;
            _mainWinTabChoice = null;
            _mainWinGameBgText = null;
            _mainWinDemoTimeButton = null;
            _mainWinGameTitleText = null;
            _mainWinGameDivText = null;
            _mainWinCompeteButton = null;
            _mainWinChallengeButton = null;
            _mainWinOCMButton = null;
            _mainWinDebugButton = null;
            _mainWinTypeButtonsBgText = null;
            _mainWinTypeBgText = null;
            _mainWinTypeChoice = null;
            _mainWinConsoleMenuButtonsBgText = null;
            _mainWinConsoleMenuButton = null;
            _mainWinNewGameButton = null;
            _mainWinContinueGameButton = null;
            _mainWinQuitGameButton = null;
            _mainWinBottomDivText = null;
            _mainWinOptionsButton = null;
            _mainWinVideosButton = null;
            _mainWinAwardsButton = null;
            _mainWinShareButton = null;
            _mainWinTipsButton = null;
            _mainWinDlcButton = null;
            _mainWinOtherGamesButton = null;
            _mainWinPlayerChangeButton = null;
            _mainWinAboutButton = null;
            _mainWinExitButton = null;

            // The null check comes after the reset. The calls below use w.GetFirstGroup() without
            // checking the group for null.
            if (w == null) { Engine.Log.Error("No window"); return false; }

            // done starts true and can only be set to false. One failed widget makes the whole
            // method report failure, while the remaining widgets are still created.
            bool done = true;

            // Solitaire text pic
            _mainWinSolTextPicButton = w.GetFirstGroup().AddButton("SolTextPic", Button.ButtonType.PushButton, "Back1", "", 10, 4, 190, 50);
            // In each AddButton call the four numbers are x, y, width and height. This picture is
            // 190 by 50 at (10, 4), centred over the 200-wide selection column because 10 + 95 =
            // 105 = 5 + 100. After creation every widget gets the same four style calls: font
            // Main, white text with some alpha, a text scale and an alignment.
            if (_mainWinSolTextPicButton != null)
            {
                _mainWinSolTextPicButton.SetFont("Main");
                _mainWinSolTextPicButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinSolTextPicButton.SetTextScale(1.0f, 1.0f);
                _mainWinSolTextPicButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Game selection background text
            _mainWinGameSelBgText = w.GetFirstGroup().AddButton("GameSelBg", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 5, 60, 200, 375);
            // This Text background covers x 5 to 205 and y 60 to 435. Its bottom edge matches the
            // right-hand game background (2 + 433 = 435), and its right edge of 205 is where that
            // background starts.
            if (_mainWinGameSelBgText != null)
            {
                _mainWinGameSelBgText.SetFont("Main");
                _mainWinGameSelBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGameSelBgText.SetTextScale(1.0f, 1.0f);
                _mainWinGameSelBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Games panel
            _mainWinGamesPanel = w.GetFirstGroup().AddButton("Games", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 10, 105, 190, 320);
            // The panel covers x 10 to 200 and y 105 to 425, inset 5 from each side of the
            // selection column. Its bottom edge of 425 is shared by Reg1 and by the type
            // background on the right.
            if (_mainWinGamesPanel != null)
            {
                // Only the Normal layout marks the games panel as its parent window's focus
                // button. None of the phone or tablet builders make this call.
                _mainWinGamesPanel.SetFocusButtonForParentWindow();

                _mainWinGamesPanel.SetFont("Main");
                _mainWinGamesPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGamesPanel.SetTextScale(1.0f, 1.0f);
                _mainWinGamesPanel.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Games favourites panel
            _mainWinGamesFavsPanel = w.GetFirstGroup().AddButton("GamesFavs", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 120, 80, 70, 100);
            // The favourites panel covers x 120 to 190 and y 80 to 180. It overlaps both the tab
            // choice row (y 65 to 95) and the top of the games panel, which starts at y 105.
            if (_mainWinGamesFavsPanel != null)
            {
                _mainWinGamesFavsPanel.SetFont("Main");
                _mainWinGamesFavsPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGamesFavsPanel.SetTextScale(1.0f, 1.0f);
                _mainWinGamesFavsPanel.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Reg1
            _mainWinReg1Button = w.GetFirstGroup().AddButton("Reg1", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "More Solitaires", 10, 400, 190, 25);
            // Reg1 spans the panel's width and ends on the panel's bottom edge, since 400 + 25 =
            // 425 = 105 + 320. It therefore occupies the panel's last 25 units.
            if (_mainWinReg1Button != null)
            {
                _mainWinReg1Button.SetFont("Main");
                _mainWinReg1Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinReg1Button.SetTextScale(1.0f, 1.0f);
                _mainWinReg1Button.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinReg1Button.SetTextLanguageToken("Main_Reg1");
            }
            else
                done = false;

            // Bonus background text
            _mainWinBonusBgText = w.GetFirstGroup().AddButton("BonusBg", Button.ButtonType.Text, "Black", "", 10, 345, 190, 30);
            // This black strip covers x 10 to 200 and y 345 to 375, leaving a 25-unit gap above
            // Reg1, which starts at 400.
            if (_mainWinBonusBgText != null)
            {
                _mainWinBonusBgText.SetFont("Main");
                _mainWinBonusBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinBonusBgText.SetTextScale(1.0f, 1.0f);
                _mainWinBonusBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Bonus note text
            _mainWinBonusNoteText = w.GetFirstGroup().AddButton("BonusNote", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "* Weekly Bonus Solitaire", 15, 350, 155, 21);
            // The note sits inside the bonus strip at x 15 to 170 and y 350 to 371, with
            // left-aligned text at 0.9 scale. That leaves 5 units before the info button at 175.
            if (_mainWinBonusNoteText != null)
            {
                _mainWinBonusNoteText.SetFont("Main");
                _mainWinBonusNoteText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBonusNoteText.SetTextScale(0.9f, 0.9f);
                _mainWinBonusNoteText.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
                done = false;

            // Bonus marker text
            _mainWinBonusMarkerText = w.GetFirstGroup().AddButton("BonusMarker", Button.ButtonType.Text, "Black", "*", 7, 315, 20, 30);
            // The marker covers x 7 to 27 and ends at y 345, where the bonus strip begins, so it
            // sits just above the strip's left end. Its 1.6 scale draws the asterisk larger than
            // the note's 0.9 text.
            if (_mainWinBonusMarkerText != null)
            {
                _mainWinBonusMarkerText.SetFont("Main");
                _mainWinBonusMarkerText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinBonusMarkerText.SetTextScale(1.6f, 1.6f);
                _mainWinBonusMarkerText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Bonus info button
            _mainWinBonusInfoButton = w.GetFirstGroup().AddButton("BonusInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 175, 350, 20, 21);
            // The info button has the same y and height as the note (350, 21). At x 175 to 195 it
            // stays inside the strip, which ends at 200.
            if (_mainWinBonusInfoButton != null)
            {
                _mainWinBonusInfoButton.SetFont("Main");
                _mainWinBonusInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBonusInfoButton.SetTextScale(0.9f, 0.9f);
                _mainWinBonusInfoButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Favs add/delete button
            _mainWinFavsAddDelButton = w.GetFirstGroup().AddButton("FavsAddDel", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 180, 67, 20, 27);
            // This 20 by 27 button covers x 180 to 200. It sits right of the tab choice, which
            // ends at 10 + 162 = 172, within the same row (y 65 to 95).
            if (_mainWinFavsAddDelButton != null)
            {
                _mainWinFavsAddDelButton.SetFont("Main");
                _mainWinFavsAddDelButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFavsAddDelButton.SetTextScale(0.9f, 0.9f);
                _mainWinFavsAddDelButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Tab choice
            _mainWinTabChoice = w.GetFirstGroup().AddButton("Tab", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "Tab", 10, 65, 162, 30);
            // The tab choice covers x 10 to 172 and y 65 to 95, between the title picture (ending
            // at 54) and the games panel (starting at 105).
            if (_mainWinTabChoice != null)
            {
                _mainWinTabChoice.SetFont("Main");
                _mainWinTabChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTabChoice.SetTextScale(1.0f, 1.0f);
                _mainWinTabChoice.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Game background text
            _mainWinGameBgText = w.GetFirstGroup().AddButton("GameBg", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 205, 2, 430, 433);
            // This background covers the whole right area, x 205 to 635 and y 2 to 435. Every
            // widget of the game area is placed inside it.
            if (_mainWinGameBgText != null)
            {
                _mainWinGameBgText.SetFont("Main");
                _mainWinGameBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGameBgText.SetTextScale(1.0f, 1.0f);
                _mainWinGameBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Demo time button
            _mainWinDemoTimeButton = w.GetFirstGroup().AddButton("DemoTime", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Demo Minutes Play Remaining: 1", 460, 44, 170, 15);
            // The demo text runs from the New button's left edge (460) to the End button's right
            // edge (595 + 35 = 630). It starts at y 44, just as that button row ends at 45.
            if (_mainWinDemoTimeButton != null)
            {
                _mainWinDemoTimeButton.SetFont("Main");
                _mainWinDemoTimeButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDemoTimeButton.SetTextScale(0.8f, 0.8f);
                _mainWinDemoTimeButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Game title text
            _mainWinGameTitleText = w.GetFirstGroup().AddButton("GameTitle", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Klondike", 210, 11, 230, 30);
            // The title uses left alignment at 1.6 scale in a box covering x 210 to 440 and y 11
            // to 41.
            if (_mainWinGameTitleText != null)
            {
                _mainWinGameTitleText.SetFont("Main");
                _mainWinGameTitleText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGameTitleText.SetTextScale(1.6f, 1.6f);
                _mainWinGameTitleText.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
                done = false;

            // Game div text
            _mainWinGameDivText = w.GetFirstGroup().AddButton("GameDiv", Button.ButtonType.Text, "HorzLine", "", 214, 54, 417, 4);
            // This 4-unit HorzLine runs from x 214 to 631 at y 54, between the header buttons and
            // the type row at y 65.
            if (_mainWinGameDivText != null)
            {
                _mainWinGameDivText.SetFont("Main");
                _mainWinGameDivText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGameDivText.SetTextScale(1.0f, 1.0f);
                _mainWinGameDivText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Compete button
            _mainWinCompeteButton = w.GetFirstGroup().AddButton("Compete", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Compete", 385, 10, 65, 35);
            // Compete starts a top-right row with 10-unit gaps: Compete at 385 to 450, New at 460
            // to 510, Continue at 520 to 585, and End at 595 to 630, all at y 10 to 45.
            if (_mainWinCompeteButton != null)
            {
                _mainWinCompeteButton.SetFont("Main");
                _mainWinCompeteButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCompeteButton.SetTextScale(1.0f, 1.0f);
                _mainWinCompeteButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Challenge button
            _mainWinChallengeButton = w.GetFirstGroup().AddButton("Challenge", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Challenge", 465, 425, 70, 20);
            // Challenge covers x 465 to 535 and y 425 to 445. OCM follows 10 units to its right at
            // 545 to 590, at the same height.
            if (_mainWinChallengeButton != null)
            {
                // UseStandardHeight(true) is set before the styling calls. It is called on
                // Challenge and OCM but not on the other Normal widgets.
                _mainWinChallengeButton.UseStandardHeight(true);
                _mainWinChallengeButton.SetFont("Main");
                _mainWinChallengeButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinChallengeButton.SetTextScale(0.9f, 0.9f);
                _mainWinChallengeButton.SetTextAlign(Engine.Font.TextAlign.Center);
                // The colour alpha is below 1, and Challenge and OCM use the same alpha literal
                // here.
                _mainWinChallengeButton.SetColour(1.0f, 1.0f, 1.0f, 0.2990479f);
            }
            else
                done = false;

            // OCM button
            _mainWinOCMButton = w.GetFirstGroup().AddButton("OCM", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "OCM", 545, 425, 45, 20);
            // OCM uses the same style as Challenge: standard height, 0.9 text scale and the same
            // translucent colour.
            if (_mainWinOCMButton != null)
            {
                _mainWinOCMButton.UseStandardHeight(true);
                _mainWinOCMButton.SetFont("Main");
                _mainWinOCMButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinOCMButton.SetTextScale(0.9f, 0.9f);
                _mainWinOCMButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinOCMButton.SetColour(1.0f, 1.0f, 1.0f, 0.2990479f);
            }
            else
                done = false;

            // Debug button
            _mainWinDebugButton = w.GetFirstGroup().AddButton("Debug", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "D", 215, 6, 25, 9);
            // At 25 by 9, placed at (215, 6), this is the smallest widget in the layout. It
            // overlaps the left end of the game title box, which starts at x 210 and y 11.
            if (_mainWinDebugButton != null)
            {
                _mainWinDebugButton.SetFont("Main");
                _mainWinDebugButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDebugButton.SetTextScale(0.9f, 0.9f);
                _mainWinDebugButton.SetTextAlign(Engine.Font.TextAlign.Center);
                // The alpha literal here is slightly different from the one used by Challenge and
                // OCM.
                _mainWinDebugButton.SetColour(1.0f, 1.0f, 1.0f, 0.2972412f);
            }
            else
                done = false;

            // Type buttons background text
            _mainWinTypeButtonsBgText = w.GetFirstGroup().AddButton("TypeButtonsBg", Button.ButtonType.Text, "Back2", "", 215, 65, 410, 30);
            // This background covers x 215 to 625 and y 65 to 95, the same rectangle as the type
            // choice created below. If either one is moved, the other must be moved with it to
            // stay aligned.
            if (_mainWinTypeButtonsBgText != null)
            {
                _mainWinTypeButtonsBgText.SetFont("Main");
                _mainWinTypeButtonsBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTypeButtonsBgText.SetTextScale(1.0f, 1.0f);
                _mainWinTypeButtonsBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Type background text
            _mainWinTypeBgText = w.GetFirstGroup().AddButton("TypeBg", Button.ButtonType.Text, "Back2", "", 215, 105, 410, 320);
            // The type background covers y 105 to 425, the same vertical span as the games panel
            // on the left, so both columns share a top and a bottom edge.
            if (_mainWinTypeBgText != null)
            {
                _mainWinTypeBgText.SetFont("Main");
                _mainWinTypeBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTypeBgText.SetTextScale(1.0f, 1.0f);
                _mainWinTypeBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Type choice
            _mainWinTypeChoice = w.GetFirstGroup().AddButton("Type", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 215, 65, 410, 30);
            // The type choice has an empty label and sits on the same rectangle as the type-row
            // background above.
            if (_mainWinTypeChoice != null)
            {
                _mainWinTypeChoice.SetFont("Main");
                _mainWinTypeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTypeChoice.SetTextScale(1.0f, 1.0f);
                _mainWinTypeChoice.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Console menu buttons background text
            _mainWinConsoleMenuButtonsBgText = w.GetFirstGroup().AddButton("ConsoleMenuButtonsBg", Button.ButtonType.Text, "Back2", "", 215, 115, 410, 30);
            // This strip covers x 215 to 625 and y 115 to 145, inside the top of the type
            // background, which starts at 105.
            if (_mainWinConsoleMenuButtonsBgText != null)
            {
                _mainWinConsoleMenuButtonsBgText.SetFont("Main");
                _mainWinConsoleMenuButtonsBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinConsoleMenuButtonsBgText.SetTextScale(1.0f, 1.0f);
                _mainWinConsoleMenuButtonsBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Console menu button
            _mainWinConsoleMenuButton = w.GetFirstGroup().AddButton("ConsoleMenu", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Menu", 528, 118, 92, 25);
            // The menu button covers x 528 to 620, ending 5 units before the strip's right edge of
            // 625. It is centred vertically: 118 + 12.5 = 130.5 against 115 + 15 = 130.
            if (_mainWinConsoleMenuButton != null)
            {
                _mainWinConsoleMenuButton.SetFont("Main");
                _mainWinConsoleMenuButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinConsoleMenuButton.SetTextScale(1.0f, 1.0f);
                _mainWinConsoleMenuButton.SetTextAlign(Engine.Font.TextAlign.Center);
                // This token uses the Common_ prefix rather than the Main_ prefix used by the
                // other main-screen buttons.
                _mainWinConsoleMenuButton.SetTextLanguageToken("Common_ButtonMenu");
            }
            else
                done = false;

            // New game button
            _mainWinNewGameButton = w.GetFirstGroup().AddButton("NewGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New", 460, 10, 50, 35);
            // New fills the 460 to 510 slot of the top-right row and is labelled through the
            // Main_NewGame token.
            if (_mainWinNewGameButton != null)
            {
                _mainWinNewGameButton.SetFont("Main");
                _mainWinNewGameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinNewGameButton.SetTextScale(1.0f, 1.0f);
                _mainWinNewGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinNewGameButton.SetTextLanguageToken("Main_NewGame");
            }
            else
                done = false;

            // Continue game button
            _mainWinContinueGameButton = w.GetFirstGroup().AddButton("ContinueGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 520, 10, 65, 35);
            // Continue fills the 520 to 585 slot, 10 units after New.
            if (_mainWinContinueGameButton != null)
            {
                _mainWinContinueGameButton.SetFont("Main");
                _mainWinContinueGameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinContinueGameButton.SetTextScale(1.0f, 1.0f);
                _mainWinContinueGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinContinueGameButton.SetTextLanguageToken("Main_ContinueGame");
            }
            else
                done = false;

            // Quit game button
            _mainWinQuitGameButton = w.GetFirstGroup().AddButton("QuitGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "End", 595, 10, 35, 35);
            // End fills the 595 to 630 slot, the last in the row. Its right edge of 630 is also
            // where the demo text ends.
            if (_mainWinQuitGameButton != null)
            {
                _mainWinQuitGameButton.SetFont("Main");
                _mainWinQuitGameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinQuitGameButton.SetTextScale(1.0f, 1.0f);
                _mainWinQuitGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinQuitGameButton.SetTextLanguageToken("Main_EndGame");
            }
            else
                done = false;

            // Bottom div text
            _mainWinBottomDivText = w.GetFirstGroup().AddButton("BottomDiv", Button.ButtonType.Text, "HorzLine", "", 5, 434, 630, 4);
            // This full-width line covers x 5 to 635 at y 434 to 438. It lies just below the
            // column backgrounds, which end at 435, and above the bottom row, which starts at 447.
            if (_mainWinBottomDivText != null)
            {
                _mainWinBottomDivText.SetFont("Main");
                _mainWinBottomDivText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinBottomDivText.SetTextScale(1.0f, 1.0f);
                _mainWinBottomDivText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Options button
            _mainWinOptionsButton = w.GetFirstGroup().AddButton("Options", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Options", 5, 447, 60, 27);
            // Options starts the bottom row of ten buttons at y 447. Their widths add up to 530,
            // and the row spans 5 to 635 (630 units), which leaves 100 / 9 ≈ 11.11 for each gap.
            // Each x is the previous x plus the previous width plus 11.11.
            if (_mainWinOptionsButton != null)
            {
                _mainWinOptionsButton.SetFont("Main");
                _mainWinOptionsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinOptionsButton.SetTextScale(0.9f, 0.9f);
                _mainWinOptionsButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinOptionsButton.SetTextLanguageToken("Main_Options");
            }
            else
                done = false;

            // Videos button
            _mainWinVideosButton = w.GetFirstGroup().AddButton("Videos", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Videos", 76.11f, 447, 45, 27);
            // For example, Videos starts at 5 + 60 + 11.11 = 76.11.
            if (_mainWinVideosButton != null)
            {
                _mainWinVideosButton.SetFont("Main");
                _mainWinVideosButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinVideosButton.SetTextScale(0.9f, 0.9f);
                _mainWinVideosButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinVideosButton.SetTextLanguageToken("Main_Videos");
            }
            else
                done = false;

            // Awards button
            _mainWinAwardsButton = w.GetFirstGroup().AddButton("Awards", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Awards", 132.22f, 447, 55, 27);
            // Awards starts at 76.11 + 45 + 11.11 = 132.22. It uses the Awards_Title token rather
            // than a Main_ token.
            if (_mainWinAwardsButton != null)
            {
                _mainWinAwardsButton.SetFont("Main");
                _mainWinAwardsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinAwardsButton.SetTextScale(0.9f, 0.9f);
                _mainWinAwardsButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinAwardsButton.SetTextLanguageToken("Awards_Title");
            }
            else
                done = false;

            // Share button
            _mainWinShareButton = w.GetFirstGroup().AddButton("Share", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Share", 198.33f, 447, 50, 27);
            // Share starts at 132.22 + 55 + 11.11 = 198.33.
            if (_mainWinShareButton != null)
            {
                _mainWinShareButton.SetFont("Main");
                _mainWinShareButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinShareButton.SetTextScale(0.9f, 0.9f);
                _mainWinShareButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinShareButton.SetTextLanguageToken("Main_Share");
            }
            else
                done = false;

            // Tips button
            _mainWinTipsButton = w.GetFirstGroup().AddButton("Tips", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Tips", 259.44f, 447, 40, 27);
            // Tips starts at 198.33 + 50 + 11.11 = 259.44.
            if (_mainWinTipsButton != null)
            {
                _mainWinTipsButton.SetFont("Main");
                _mainWinTipsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTipsButton.SetTextScale(0.9f, 0.9f);
                _mainWinTipsButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinTipsButton.SetTextLanguageToken("Main_Tips");
            }
            else
                done = false;

            // Dlc button
            _mainWinDlcButton = w.GetFirstGroup().AddButton("Dlc", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "DLC", 310.56f, 447, 30, 27);
            // DLC starts at 259.44 + 40 + 11.11 = 310.55, which is written as 310.56.
            if (_mainWinDlcButton != null)
            {
                _mainWinDlcButton.SetFont("Main");
                _mainWinDlcButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDlcButton.SetTextScale(0.9f, 0.9f);
                _mainWinDlcButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinDlcButton.SetTextLanguageToken("Main_DLC");
            }
            else
                done = false;

            // Other games button
            _mainWinOtherGamesButton = w.GetFirstGroup().AddButton("OtherGames", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Other Games", 351.67f, 447, 70, 27);
            // Other Games starts at 310.56 + 30 + 11.11 = 351.67.
            if (_mainWinOtherGamesButton != null)
            {
                _mainWinOtherGamesButton.SetFont("Main");
                _mainWinOtherGamesButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinOtherGamesButton.SetTextScale(0.9f, 0.9f);
                _mainWinOtherGamesButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinOtherGamesButton.SetTextLanguageToken("Main_OtherGames");
            }
            else
                done = false;

            // Player change button
            _mainWinPlayerChangeButton = w.GetFirstGroup().AddButton("PlayerChange", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Player: Unset", 432.78f, 447, 85, 27);
            // Player Change starts at 351.67 + 70 + 11.11 = 432.78. Unlike its neighbours it gets
            // no language token, so only the literal label Player: Unset is supplied.
            if (_mainWinPlayerChangeButton != null)
            {
                _mainWinPlayerChangeButton.SetFont("Main");
                _mainWinPlayerChangeButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPlayerChangeButton.SetTextScale(0.9f, 0.9f);
                _mainWinPlayerChangeButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // About button
            _mainWinAboutButton = w.GetFirstGroup().AddButton("About", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "About", 528.89f, 447, 50, 27);
            // About starts at 432.78 + 85 + 11.11 = 528.89 and uses the About_Title token.
            if (_mainWinAboutButton != null)
            {
                _mainWinAboutButton.SetFont("Main");
                _mainWinAboutButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinAboutButton.SetTextScale(0.9f, 0.9f);
                _mainWinAboutButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinAboutButton.SetTextLanguageToken("About_Title");
            }
            else
                done = false;

            // Exit button
            _mainWinExitButton = w.GetFirstGroup().AddButton("Exit", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Exit", 590, 447, 45, 27);
            // Exit starts at 528.89 + 50 + 11.11 = 590 and ends at 635, which closes the row with
            // the same 5-unit margin it opened with.
            if (_mainWinExitButton != null)
            {
                _mainWinExitButton.SetFont("Main");
                _mainWinExitButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinExitButton.SetTextScale(0.9f, 0.9f);
                _mainWinExitButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinExitButton.SetTextLanguageToken("Main_Exit");
            }
            else
                done = false;

            // One error message covers any number of failed widgets. The fields left null show
            // which ones failed.
            if (!done) { Engine.Log.Error("Could not add button(s) to window"); return false; }

            return true;
        }

        /// <summary>
        /// Builds the same 640 by 480 MainWin window as the Normal builder, except that it marks
        /// the collection as PhonePortrait and adds the phone portrait widgets.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
        {
            // Cleared first so that a failed AddWindow does not leave a window from an earlier
            // build in the field.
            _mainWinWindow = null;

            // Main window
            Window.CreateInfo ss = new Window.CreateInfo();
            ss.Type = Window.WindowType.Normal;
            ss.X = 0;
            ss.Y = 0;
            ss.W = 640;
            ss.H = 480;
            ss.Moveable = Window.MoveableType.NotMoveable;
            ss.HasHideButton = false;
            ss.HasExtraButton = false;
            ss.HasTitleBar = false;
            ss.TitleTexbutId = "MWIN_TEXBUT_NONE";
            ss.HideTexbutId = null;
            ss.ExtraTexbutId = null;
            ss.BackTexbutId = "MWIN_TEXBUT_NONE";
            ss.TitleFontId = "MWIN_FONT_DEFAULT";
            ss.TitleStr = null;
            ss.HideButtonStr = null;
            ss.ExtraButtonStr = null;
            ss.TitleLangToken = null;
            ss.HideButtonLangToken = null;
            ss.ExtraButtonLangToken = null;

            // The collection's layout is set before the window is added, replacing the value
            // stored by AddCollectionToDesktop with PhonePortrait.
            c.SetScreenLayout(Engine.Program.Layout.PhonePortrait);

            _mainWinWindow = c.AddWindow("MainWin", ss);
            if (_mainWinWindow == null) { Engine.Log.Error("Could not add window"); return null; }

            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0, 0);

            // Add buttons
            if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow)) { Engine.Log.Error("Could not add buttons to window"); }

            // The controller is attached whether or not the widgets were all created.
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// Creates 20 widgets. They form a top bar holding menu and options icons on either side of
        /// the title picture, a left column for choosing a game (x 10 to 360) and a right column
        /// for the chosen game (x 381 to 624). None of the bottom-row or header buttons from the
        /// Normal layout are created, and their fields are left untouched.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Engine.GUI.Window w)
        {
            // The reset list matches exactly the 20 fields this method assigns below.
            _mainWinButtonsBgText = null;
            _mainWinSolTextPicButton = null;
            _mainWinGameBgText = null;
            _mainWinGameTitleText = null;
            _mainWinDebugButton = null;
            _mainWinFavsAddDelButton = null;
            _mainWinTabChoice = null;
            _mainWinGamesPanel = null;
            _mainWinGamesFavsPanel = null;
            _mainWinTypeBgText = null;
            _mainWinBonusBgText = null;
            _mainWinBonusNoteText = null;
            _mainWinBonusInfoButton = null;
            _mainWinBonusMarkerText = null;
            _mainWinNewGameButton = null;
            _mainWinContinueGameButton = null;
            _mainWinQuitGameButton = null;
            _mainWinMobileMenuButton = null;
            _mainWinOptionsButton = null;
            _mainWinReg1Button = null;

            // The null check comes after the reset, so a null window still clears the phone
            // portrait fields.
            if (w == null) { Engine.Log.Error("No window"); return false; }

            // As in the Normal builder, a single failed AddButton makes the method return false,
            // while the other widgets are still created.
            bool done = true;

            // Buttons background text
            _mainWinButtonsBgText = w.GetFirstGroup().AddButton("ButtonsBg", Button.ButtonType.Text, "Back3", "", 2, 2, 636, 52);
            // The top bar covers x 2 to 638 and y 2 to 54, a 2-unit margin around the window's top
            // edge.
            if (_mainWinButtonsBgText != null)
            {
                _mainWinButtonsBgText.SetFont("Main");
                _mainWinButtonsBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinButtonsBgText.SetTextScale(1.0f, 1.0f);
                _mainWinButtonsBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Solitaire text pic
            _mainWinSolTextPicButton = w.GetFirstGroup().AddButton("SolTextPic", Button.ButtonType.PushButton, "Back1", "", 105, 5, 430, 41.13f);
            // The picture covers x 105 to 535 and is centred, since 105 + 215 = 320, half of 640.
            // Its height is 41.13.
            if (_mainWinSolTextPicButton != null)
            {
                _mainWinSolTextPicButton.SetFont("Main");
                _mainWinSolTextPicButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinSolTextPicButton.SetTextScale(1.0f, 1.0f);
                _mainWinSolTextPicButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Game background text
            _mainWinGameBgText = w.GetFirstGroup().AddButton("GameBg", Button.ButtonType.Text, "Back3", "", 2, 55, 636, 425);
            // The background fills everything below the top bar down to the window's bottom edge,
            // since 55 + 425 = 480.
            if (_mainWinGameBgText != null)
            {
                _mainWinGameBgText.SetFont("Main");
                _mainWinGameBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGameBgText.SetTextScale(1.0f, 1.0f);
                _mainWinGameBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Game title text
            _mainWinGameTitleText = w.GetFirstGroup().AddButton("GameTitle", Button.ButtonType.Text, "Back1", "KLONDIKE", 381, 60, 243, 50);
            // The title covers x 381 to 624 and y 60 to 110, directly above the type background,
            // which starts at y 110 with the same x and width. Here the label is upper case and
            // drawn at 0.9 scale.
            if (_mainWinGameTitleText != null)
            {
                _mainWinGameTitleText.SetFont("Main");
                _mainWinGameTitleText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGameTitleText.SetTextScale(0.9f, 0.9f);
                _mainWinGameTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Debug button
            _mainWinDebugButton = w.GetFirstGroup().AddButton("Debug", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "D", 110, 10, 45, 30);
            // Debug covers x 110 to 155 and y 10 to 40, overlapping the left end of the title
            // picture (from 105).
            if (_mainWinDebugButton != null)
            {
                _mainWinDebugButton.SetFont("Main");
                _mainWinDebugButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                // The text scale is uneven (0.75 wide, 0.9 high), which narrows the label
                // horizontally. All three non-Normal layouts that set a Debug scale use this pair.
                _mainWinDebugButton.SetTextScale(0.75f, 0.9f);
                _mainWinDebugButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinDebugButton.SetColour(1.0f, 1.0f, 1.0f, 0.3047925f);
            }
            else
                done = false;

            // Favs add/delete button
            _mainWinFavsAddDelButton = w.GetFirstGroup().AddButton("FavsAddDel", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 315, 64, 45, 37);
            // This button covers x 315 to 360. Its right edge matches the games panel's right
            // edge, 10 + 350.
            if (_mainWinFavsAddDelButton != null)
            {
                _mainWinFavsAddDelButton.SetFont("Main");
                _mainWinFavsAddDelButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFavsAddDelButton.SetTextScale(0.9f, 0.9f);
                _mainWinFavsAddDelButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Tab choice
            _mainWinTabChoice = w.GetFirstGroup().AddButton("Tab", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "Tab", 10, 60, 293, 45);
            // The tab choice covers x 10 to 303 and y 60 to 105, leaving a 12-unit gap before the
            // add/delete button.
            if (_mainWinTabChoice != null)
            {
                _mainWinTabChoice.SetFont("Main");
                _mainWinTabChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTabChoice.SetTextScale(1.0f, 1.0f);
                _mainWinTabChoice.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Games panel
            _mainWinGamesPanel = w.GetFirstGroup().AddButton("Games", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 10, 110, 350, 360);
            // The games panel covers x 10 to 360 and y 110 to 470. Its text is left-aligned,
            // whereas the Normal layout centres it.
            if (_mainWinGamesPanel != null)
            {
                _mainWinGamesPanel.SetFont("Main");
                _mainWinGamesPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGamesPanel.SetTextScale(1.0f, 1.0f);
                _mainWinGamesPanel.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
                done = false;

            // Games favourites panel
            _mainWinGamesFavsPanel = w.GetFirstGroup().AddButton("GamesFavs", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 175, 210, 115, 105);
            // The favourites panel covers x 175 to 290 and y 210 to 315, entirely inside the games
            // panel.
            if (_mainWinGamesFavsPanel != null)
            {
                _mainWinGamesFavsPanel.SetFont("Main");
                _mainWinGamesFavsPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGamesFavsPanel.SetTextScale(1.0f, 1.0f);
                _mainWinGamesFavsPanel.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
                done = false;

            // Type background text
            _mainWinTypeBgText = w.GetFirstGroup().AddButton("TypeBg", Button.ButtonType.Text, "Back1NoHead", "", 381, 110, 243, 363);
            // The type background covers x 381 to 624 and y 110 to 473. It uses the Back1NoHead
            // texture, which only the two phone builders use.
            if (_mainWinTypeBgText != null)
            {
                _mainWinTypeBgText.SetFont("Main");
                _mainWinTypeBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTypeBgText.SetTextScale(1.0f, 1.0f);
                _mainWinTypeBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Bonus background text
            _mainWinBonusBgText = w.GetFirstGroup().AddButton("BonusBg", Button.ButtonType.Text, "Black", "", 15, 375, 340, 40);
            // The black bonus strip covers x 15 to 355 and y 375 to 415, inside the games panel.
            if (_mainWinBonusBgText != null)
            {
                _mainWinBonusBgText.SetFont("Main");
                _mainWinBonusBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinBonusBgText.SetTextScale(1.0f, 1.0f);
                _mainWinBonusBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Bonus note text
            _mainWinBonusNoteText = w.GetFirstGroup().AddButton("BonusNote", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "* Weekly Bonus Solitaire", 15, 380, 283, 30);
            // The note covers x 15 to 298. The info button starts at 309, leaving an 11-unit gap.
            if (_mainWinBonusNoteText != null)
            {
                _mainWinBonusNoteText.SetFont("Main");
                _mainWinBonusNoteText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinBonusNoteText.SetTextScale(1.0f, 1.0f);
                _mainWinBonusNoteText.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
                done = false;

            // Bonus info button
            _mainWinBonusInfoButton = w.GetFirstGroup().AddButton("BonusInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 309, 380, 40, 30);
            // The info button covers x 309 to 349 and y 380 to 410, the same rows as the note.
            if (_mainWinBonusInfoButton != null)
            {
                _mainWinBonusInfoButton.SetFont("Main");
                _mainWinBonusInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBonusInfoButton.SetTextScale(0.9f, 0.9f);
                _mainWinBonusInfoButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Bonus marker text
            _mainWinBonusMarkerText = w.GetFirstGroup().AddButton("BonusMarker", Button.ButtonType.Text, "Black", "*", 15, 350, 30, 25);
            // The marker covers y 350 to 375 and ends where the bonus strip begins, so it sits
            // directly above the strip's left end.
            if (_mainWinBonusMarkerText != null)
            {
                _mainWinBonusMarkerText.SetFont("Main");
                _mainWinBonusMarkerText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinBonusMarkerText.SetTextScale(1.0f, 1.0f);
                _mainWinBonusMarkerText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // New game button
            _mainWinNewGameButton = w.GetFirstGroup().AddButton("NewGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New", 395, 364, 215, 35);
            // The three game buttons are stacked and share x 395 to 610. That is centred in the
            // type column because 395 + 107.5 = 502.5 = 381 + 121.5. New covers y 364 to 399,
            // Continue 404 to 439, and End 443 to 463, all above the column's bottom edge at 473.
            if (_mainWinNewGameButton != null)
            {
                _mainWinNewGameButton.SetFont("Main");
                _mainWinNewGameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinNewGameButton.SetTextScale(0.9f, 0.9f);
                _mainWinNewGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinNewGameButton.SetTextLanguageToken("Main_NewGame");
            }
            else
                done = false;

            // Continue game button
            _mainWinContinueGameButton = w.GetFirstGroup().AddButton("ContinueGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 395, 404, 215, 35);
            // Continue starts 5 units below New.
            if (_mainWinContinueGameButton != null)
            {
                _mainWinContinueGameButton.SetFont("Main");
                _mainWinContinueGameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinContinueGameButton.SetTextScale(0.9f, 0.9f);
                _mainWinContinueGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinContinueGameButton.SetTextLanguageToken("Main_ContinueGame");
            }
            else
                done = false;

            // Quit game button
            _mainWinQuitGameButton = w.GetFirstGroup().AddButton("QuitGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "End", 395, 443, 215, 20);
            // End is 20 high rather than 35 and starts 4 units below Continue.
            if (_mainWinQuitGameButton != null)
            {
                _mainWinQuitGameButton.SetFont("Main");
                _mainWinQuitGameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinQuitGameButton.SetTextScale(0.9f, 0.9f);
                _mainWinQuitGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinQuitGameButton.SetTextLanguageToken("Main_EndGame");
            }
            else
                done = false;

            // Phone menu button
            _mainWinMobileMenuButton = w.GetFirstGroup().AddButton("MobileMenu", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "", 15, 10, 75, 35);
            // This is an icon button with an empty label that uses the standard Menu overlay. It
            // covers x 15 to 90 and mirrors Options (550 to 625), so both sit 15 units from the
            // window's edges, since 640 − 625 = 15.
            if (_mainWinMobileMenuButton != null)
            {
                // The overlay is set before the font and text style. The label is empty, so the
                // overlay is the only content given to this button.
                _mainWinMobileMenuButton.SetOverlayToStdOverlay(StdOverlay.Menu);
                _mainWinMobileMenuButton.SetFont("Main");
                _mainWinMobileMenuButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinMobileMenuButton.SetTextScale(0.9f, 0.9f);
                _mainWinMobileMenuButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Options button
            _mainWinOptionsButton = w.GetFirstGroup().AddButton("Options", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "", 550, 10, 75, 35);
            // In the phone layouts Options gets the Settings overlay and no label or language
            // token. The Normal and tablet layouts label it with Main_Options instead.
            if (_mainWinOptionsButton != null)
            {
                _mainWinOptionsButton.SetOverlayToStdOverlay(StdOverlay.Settings);
                _mainWinOptionsButton.SetFont("Main");
                _mainWinOptionsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinOptionsButton.SetTextScale(0.9f, 0.9f);
                _mainWinOptionsButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Reg1 button
            _mainWinReg1Button = w.GetFirstGroup().AddButton("Reg1", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "More Solitaires", 20, 425, 330, 40);
            // Reg1 covers x 20 to 350 and y 425 to 465, inside the games panel, which ends at 470.
            if (_mainWinReg1Button != null)
            {
                _mainWinReg1Button.SetFont("Main");
                _mainWinReg1Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinReg1Button.SetTextScale(0.9f, 0.9f);
                _mainWinReg1Button.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinReg1Button.SetTextLanguageToken("Main_Reg1");
            }
            else
                done = false;

            // A single logged error covers all failed widgets, and the fields left null show which
            // ones failed.
            if (!done) { Engine.Log.Error("Could not add button(s) to window"); return false; }

            return true;
        }

        /// <summary>
        /// Builds the same 640 by 480 MainWin window, marks the collection as PhoneLandscape and
        /// adds the phone landscape widgets.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
        {
            _mainWinWindow = null;

            // Main window
            Window.CreateInfo ss = new Window.CreateInfo();
            ss.Type = Window.WindowType.Normal;
            ss.X = 0;
            ss.Y = 0;
            ss.W = 640;
            ss.H = 480;
            ss.Moveable = Window.MoveableType.NotMoveable;
            ss.HasHideButton = false;
            ss.HasExtraButton = false;
            ss.HasTitleBar = false;
            ss.TitleTexbutId = "MWIN_TEXBUT_NONE";
            ss.HideTexbutId = null;
            ss.ExtraTexbutId = null;
            ss.BackTexbutId = "MWIN_TEXBUT_NONE";
            ss.TitleFontId = "MWIN_FONT_DEFAULT";
            ss.TitleStr = null;
            ss.HideButtonStr = null;
            ss.ExtraButtonStr = null;
            ss.TitleLangToken = null;
            ss.HideButtonLangToken = null;
            ss.ExtraButtonLangToken = null;

            // This layout value replaces the one AddCollectionToDesktop stored on the collection.
            c.SetScreenLayout(Engine.Program.Layout.PhoneLandscape);

            _mainWinWindow = c.AddWindow("MainWin", ss);
            if (_mainWinWindow == null) { Engine.Log.Error("Could not add window"); return null; }

            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0, 0);

            // Add buttons
            if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow)) { Engine.Log.Error("Could not add buttons to window"); }

            // The controller is attached even when some widgets could not be created.
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// Creates the same 20 widgets as the phone portrait builder with different geometry. The
        /// top bar is 75 high, the left column covers x 15 to 310, the right column covers x 331 to
        /// 624, and the three game buttons sit side by side instead of stacked.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Engine.GUI.Window w)
        {
            // The reset list holds the same 20 fields as in the portrait builder, in a different
            // order.
            _mainWinButtonsBgText = null;
            _mainWinSolTextPicButton = null;
            _mainWinGameBgText = null;
            _mainWinGameTitleText = null;
            _mainWinDebugButton = null;
            _mainWinFavsAddDelButton = null;
            _mainWinTabChoice = null;
            _mainWinGamesPanel = null;
            _mainWinGamesFavsPanel = null;
            _mainWinBonusBgText = null;
            _mainWinBonusNoteText = null;
            _mainWinBonusInfoButton = null;
            _mainWinBonusMarkerText = null;
            _mainWinTypeBgText = null;
            _mainWinNewGameButton = null;
            _mainWinContinueGameButton = null;
            _mainWinQuitGameButton = null;
            _mainWinMobileMenuButton = null;
            _mainWinOptionsButton = null;
            _mainWinReg1Button = null;

            if (w == null) { Engine.Log.Error("No window"); return false; }

            bool done = true;

            // Buttons background text
            _mainWinButtonsBgText = w.GetFirstGroup().AddButton("ButtonsBg", Button.ButtonType.Text, "Back3", "", 5, 5, 630, 75);
            // The top bar covers x 5 to 635 and y 5 to 80, a 5-unit margin on each side.
            if (_mainWinButtonsBgText != null)
            {
                _mainWinButtonsBgText.SetFont("Main");
                _mainWinButtonsBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinButtonsBgText.SetTextScale(1.0f, 1.0f);
                _mainWinButtonsBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Solitaire text pic
            _mainWinSolTextPicButton = w.GetFirstGroup().AddButton("SolTextPic", Button.ButtonType.PushButton, "Back1", "", 160, 10, 320, 67.07f);
            // The picture covers x 160 to 480, centred since 160 + 160 = 320. It is 67.07 high and
            // covers y 10 to 77.07.
            if (_mainWinSolTextPicButton != null)
            {
                _mainWinSolTextPicButton.SetFont("Main");
                _mainWinSolTextPicButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinSolTextPicButton.SetTextScale(1.0f, 1.0f);
                _mainWinSolTextPicButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Game background text
            _mainWinGameBgText = w.GetFirstGroup().AddButton("GameBg", Button.ButtonType.Text, "Back3", "", 5, 85, 630, 390);
            // The game background covers x 5 to 635 and y 85 to 475, below the top bar with the
            // same 5-unit margins.
            if (_mainWinGameBgText != null)
            {
                _mainWinGameBgText.SetFont("Main");
                _mainWinGameBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGameBgText.SetTextScale(1.0f, 1.0f);
                _mainWinGameBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Game title text
            _mainWinGameTitleText = w.GetFirstGroup().AddButton("GameTitle", Button.ButtonType.Text, "Back1", "KLONDIKE", 331, 95, 293, 48);
            // The title covers x 331 to 624 and y 95 to 143. The type background starts 2 units
            // below it.
            if (_mainWinGameTitleText != null)
            {
                _mainWinGameTitleText.SetFont("Main");
                _mainWinGameTitleText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGameTitleText.SetTextScale(1.0f, 1.0f);
                _mainWinGameTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Debug button
            _mainWinDebugButton = w.GetFirstGroup().AddButton("Debug", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "D", 110, 20, 41, 40);
            // Debug covers x 110 to 151 and y 20 to 60, inside the top bar and to the left of the
            // picture.
            if (_mainWinDebugButton != null)
            {
                _mainWinDebugButton.SetFont("Main");
                _mainWinDebugButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDebugButton.SetTextScale(0.75f, 0.9f);
                _mainWinDebugButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinDebugButton.SetColour(1.0f, 1.0f, 1.0f, 0.301875f);
            }
            else
                done = false;

            // Favs add/delete button
            _mainWinFavsAddDelButton = w.GetFirstGroup().AddButton("FavsAddDel", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 270, 98, 40, 45.4f);
            // This button covers x 270 to 310. Its right edge matches the games panel's right
            // edge, 15 + 295.
            if (_mainWinFavsAddDelButton != null)
            {
                _mainWinFavsAddDelButton.SetFont("Main");
                _mainWinFavsAddDelButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFavsAddDelButton.SetTextScale(0.9f, 0.9f);
                _mainWinFavsAddDelButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Tab choice
            _mainWinTabChoice = w.GetFirstGroup().AddButton("Tab", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "Tab", 15, 95, 245, 50.4f);
            // The tab choice covers x 15 to 260, leaving 10 units before the add/delete button.
            if (_mainWinTabChoice != null)
            {
                _mainWinTabChoice.SetFont("Main");
                _mainWinTabChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTabChoice.SetTextScale(1.0f, 1.0f);
                _mainWinTabChoice.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Games panel
            _mainWinGamesPanel = w.GetFirstGroup().AddButton("Games", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 15, 150, 295, 315);
            // The games panel covers x 15 to 310 and y 150 to 465, with left-aligned text as in
            // the other phone layout.
            if (_mainWinGamesPanel != null)
            {
                _mainWinGamesPanel.SetFont("Main");
                _mainWinGamesPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGamesPanel.SetTextScale(1.0f, 1.0f);
                _mainWinGamesPanel.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
                done = false;

            // Games favourites panel
            _mainWinGamesFavsPanel = w.GetFirstGroup().AddButton("GamesFavs", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 135, 165, 135, 160);
            // The favourites panel covers x 135 to 270 and y 165 to 325, inside the games panel.
            if (_mainWinGamesFavsPanel != null)
            {
                _mainWinGamesFavsPanel.SetFont("Main");
                _mainWinGamesFavsPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGamesFavsPanel.SetTextScale(1.0f, 1.0f);
                _mainWinGamesFavsPanel.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
                done = false;

            // Bonus background text
            _mainWinBonusBgText = w.GetFirstGroup().AddButton("BonusBg", Button.ButtonType.Text, "Black", "", 11, 370, 295, 55);
            // The black strip covers x 11 to 306 and y 370 to 425. It starts 4 units left of the
            // games panel.
            if (_mainWinBonusBgText != null)
            {
                _mainWinBonusBgText.SetFont("Main");
                _mainWinBonusBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinBonusBgText.SetTextScale(1.0f, 1.0f);
                _mainWinBonusBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Bonus note text
            _mainWinBonusNoteText = w.GetFirstGroup().AddButton("BonusNote", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "* Weekly Bonus Solitaire", 16, 380, 215, 30);
            // The note covers x 16 to 231. The info button follows at 256.
            if (_mainWinBonusNoteText != null)
            {
                _mainWinBonusNoteText.SetFont("Main");
                _mainWinBonusNoteText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBonusNoteText.SetTextScale(0.9f, 0.9f);
                _mainWinBonusNoteText.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
                done = false;

            // Bonus info button
            _mainWinBonusInfoButton = w.GetFirstGroup().AddButton("BonusInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 256, 380, 40, 35);
            // The info button covers x 256 to 296 and y 380 to 415, which is 5 units taller than
            // the note.
            if (_mainWinBonusInfoButton != null)
            {
                _mainWinBonusInfoButton.SetFont("Main");
                _mainWinBonusInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBonusInfoButton.SetTextScale(0.9f, 0.9f);
                _mainWinBonusInfoButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Bonus marker text
            _mainWinBonusMarkerText = w.GetFirstGroup().AddButton("BonusMarker", Button.ButtonType.Text, "Black", "*", 10, 327, 20, 25);
            // The marker covers y 327 to 352, above the bonus strip, which starts at 370.
            if (_mainWinBonusMarkerText != null)
            {
                _mainWinBonusMarkerText.SetFont("Main");
                _mainWinBonusMarkerText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinBonusMarkerText.SetTextScale(1.0f, 1.0f);
                _mainWinBonusMarkerText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Type background text
            _mainWinTypeBgText = w.GetFirstGroup().AddButton("TypeBg", Button.ButtonType.Text, "Back1NoHead", "", 331, 145, 293, 324);
            // The type background covers x 331 to 624 and y 145 to 469, under the title.
            if (_mainWinTypeBgText != null)
            {
                _mainWinTypeBgText.SetFont("Main");
                _mainWinTypeBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTypeBgText.SetTextScale(1.0f, 1.0f);
                _mainWinTypeBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // New game button
            _mainWinNewGameButton = w.GetFirstGroup().AddButton("NewGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New", 339, 405, 90, 50);
            // The game buttons form one row at y 405 with 10.5-unit gaps: 339 + 90 + 10.5 = 439.5
            // for Continue, and 439.5 + 107 + 10.5 = 557 for End. End ends at 617, so the row sits
            // 8 and 7 units inside the column's 331 to 624.
            if (_mainWinNewGameButton != null)
            {
                // UseStandardHeight(true) is set on all three game buttons in this layout.
                _mainWinNewGameButton.UseStandardHeight(true);
                _mainWinNewGameButton.SetFont("Main");
                _mainWinNewGameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinNewGameButton.SetTextScale(1.0f, 1.0f);
                _mainWinNewGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinNewGameButton.SetTextLanguageToken("Main_NewGame");
            }
            else
                done = false;

            // Continue game button
            _mainWinContinueGameButton = w.GetFirstGroup().AddButton("ContinueGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 439.5f, 405, 107, 50);
            // Continue is the widest of the three at 107 units.
            if (_mainWinContinueGameButton != null)
            {
                _mainWinContinueGameButton.UseStandardHeight(true);
                _mainWinContinueGameButton.SetFont("Main");
                _mainWinContinueGameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinContinueGameButton.SetTextScale(1.0f, 1.0f);
                _mainWinContinueGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinContinueGameButton.SetTextLanguageToken("Main_ContinueGame");
            }
            else
                done = false;

            // Quit game button
            _mainWinQuitGameButton = w.GetFirstGroup().AddButton("QuitGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "End", 557, 405, 60, 50);
            // End is the only widget in this layout that also calls UseStandardWidth(true).
            if (_mainWinQuitGameButton != null)
            {
                _mainWinQuitGameButton.UseStandardWidth(true);
                _mainWinQuitGameButton.UseStandardHeight(true);
                _mainWinQuitGameButton.SetFont("Main");
                _mainWinQuitGameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinQuitGameButton.SetTextScale(1.0f, 1.0f);
                _mainWinQuitGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinQuitGameButton.SetTextLanguageToken("Main_EndGame");
            }
            else
                done = false;

            // Phone menu button
            _mainWinMobileMenuButton = w.GetFirstGroup().AddButton("MobileMenu", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "", 20, 17.24f, 50, 50);
            // The menu icon covers x 20 to 70 and y 17.24 to 67.24. Its vertical centre of 42.24
            // is close to the top bar's centre, 5 + 37.5 = 42.5.
            if (_mainWinMobileMenuButton != null)
            {
                _mainWinMobileMenuButton.SetOverlayToStdOverlay(StdOverlay.Menu);
                _mainWinMobileMenuButton.SetFont("Main");
                _mainWinMobileMenuButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinMobileMenuButton.SetTextScale(0.9f, 0.9f);
                _mainWinMobileMenuButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Options button
            _mainWinOptionsButton = w.GetFirstGroup().AddButton("Options", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "", 570, 17.24f, 50, 50);
            // Options mirrors the menu icon at x 570 to 620, so both sit 20 units from the
            // window's edges.
            if (_mainWinOptionsButton != null)
            {
                _mainWinOptionsButton.SetOverlayToStdOverlay(StdOverlay.Settings);
                _mainWinOptionsButton.SetFont("Main");
                _mainWinOptionsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinOptionsButton.SetTextScale(0.9f, 0.9f);
                _mainWinOptionsButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Reg1 button
            _mainWinReg1Button = w.GetFirstGroup().AddButton("Reg1", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "More Solitaires", 20, 420, 285, 45);
            // Reg1 covers x 20 to 305 and y 420 to 465. Its bottom edge matches the games panel's
            // bottom edge, 150 + 315 = 465.
            if (_mainWinReg1Button != null)
            {
                _mainWinReg1Button.SetFont("Main");
                _mainWinReg1Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinReg1Button.SetTextScale(1.0f, 1.0f);
                _mainWinReg1Button.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinReg1Button.SetTextLanguageToken("Main_Reg1");
            }
            else
                done = false;

            // One logged error covers any number of failed widgets.
            if (!done) { Engine.Log.Error("Could not add button(s) to window"); return false; }

            return true;
        }

        /// <summary>
        /// Builds the same 640 by 480 MainWin window, marks the collection as TabletPortrait and
        /// adds the tablet portrait widgets.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
        {
            _mainWinWindow = null;

            // Main window
            Window.CreateInfo ss = new Window.CreateInfo();
            ss.Type = Window.WindowType.Normal;
            ss.X = 0;
            ss.Y = 0;
            ss.W = 640;
            ss.H = 480;
            ss.Moveable = Window.MoveableType.NotMoveable;
            ss.HasHideButton = false;
            ss.HasExtraButton = false;
            ss.HasTitleBar = false;
            ss.TitleTexbutId = "MWIN_TEXBUT_NONE";
            ss.HideTexbutId = null;
            ss.ExtraTexbutId = null;
            ss.BackTexbutId = "MWIN_TEXBUT_NONE";
            ss.TitleFontId = "MWIN_FONT_DEFAULT";
            ss.TitleStr = null;
            ss.HideButtonStr = null;
            ss.ExtraButtonStr = null;
            ss.TitleLangToken = null;
            ss.HideButtonLangToken = null;
            ss.ExtraButtonLangToken = null;

            // This overrides the layout stored by AddCollectionToDesktop with TabletPortrait.
            c.SetScreenLayout(Engine.Program.Layout.TabletPortrait);

            _mainWinWindow = c.AddWindow("MainWin", ss);
            if (_mainWinWindow == null) { Engine.Log.Error("Could not add window"); return null; }

            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0, 0);

            // Add buttons
            if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow)) { Engine.Log.Error("Could not add buttons to window"); }

            // The controller is attached regardless of the widget result.
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// Creates 27 widgets. There is a header row of text buttons across the title picture, a
        /// left games area (x 4 to 317.09) with its own background button, and a right game area (x
        /// 330 to 635) with two rows of small buttons beneath it.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadPortrait(Engine.GUI.Window w)
        {
            // The reset list matches exactly the 27 fields this method assigns.
            _mainWinSolTextPicButton = null;
            _mainWinGameTitleText = null;
            _mainWinDebugButton = null;
            _mainWinFavsAddDelButton = null;
            _mainWinTabChoice = null;
            // The games background field is set only by the two tablet builders.
            _mainWinGamesBgButton = null;
            _mainWinGamesPanel = null;
            _mainWinGamesFavsPanel = null;
            _mainWinBonusBgText = null;
            _mainWinBonusNoteText = null;
            _mainWinBonusInfoButton = null;
            _mainWinBonusMarkerText = null;
            _mainWinTypeBgText = null;
            _mainWinNewGameButton = null;
            _mainWinContinueGameButton = null;
            _mainWinQuitGameButton = null;
            _mainWinReg1Button = null;
            _mainWinShareButton = null;
            _mainWinOptionsButton = null;
            _mainWinChallengeButton = null;
            _mainWinOtherGamesButton = null;
            _mainWinVideosButton = null;
            _mainWinAwardsButton = null;
            _mainWinTipsButton = null;
            _mainWinDlcButton = null;
            _mainWinPlayerChangeButton = null;
            _mainWinAboutButton = null;

            if (w == null) { Engine.Log.Error("No window"); return false; }

            bool done = true;

            // Solitaire text pic
            _mainWinSolTextPicButton = w.GetFirstGroup().AddButton("SolTextPic", Button.ButtonType.PushButton, "Back1", "", 144.98f, 6.24f, 350.05f, 43.13f);
            // The picture covers x 144.98 to 495.03, centred since 144.98 + 175.025 ≈ 320. Its
            // vertical centre, 6.24 + 21.565 ≈ 27.8, lines up with the 25-high header buttons at y
            // 15.24, whose centre is 27.74.
            if (_mainWinSolTextPicButton != null)
            {
                _mainWinSolTextPicButton.SetFont("Main");
                _mainWinSolTextPicButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinSolTextPicButton.SetTextScale(1.0f, 1.0f);
                _mainWinSolTextPicButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Game title
            _mainWinGameTitleText = w.GetFirstGroup().AddButton("GameTitle", Button.ButtonType.Text, "Back1", "KLONDIKE", 330, 57, 305, 35);
            // The title covers x 330 to 635 and y 57 to 92. The type background starts 3 units
            // below it.
            if (_mainWinGameTitleText != null)
            {
                _mainWinGameTitleText.SetFont("Main");
                _mainWinGameTitleText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGameTitleText.SetTextScale(1.0f, 1.0f);
                _mainWinGameTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Debug button
            _mainWinDebugButton = w.GetFirstGroup().AddButton("Debug", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "D", 140, 15.24f, 43, 25);
            // Debug covers x 140 to 183, overlapping the picture's left end. Unlike the Normal and
            // phone layouts, no translucent colour is set on it.
            if (_mainWinDebugButton != null)
            {
                _mainWinDebugButton.SetFont("Main");
                _mainWinDebugButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDebugButton.SetTextScale(0.75f, 0.9f);
                _mainWinDebugButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Favourites add button
            _mainWinFavsAddDelButton = w.GetFirstGroup().AddButton("FavsAddDel", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 272.09f, 58.6f, 45, 27.27f);
            // This button covers x 272.09 to 317.09. Its right edge equals the games background's
            // right edge, 4 + 313.09.
            if (_mainWinFavsAddDelButton != null)
            {
                _mainWinFavsAddDelButton.SetFont("Main");
                _mainWinFavsAddDelButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFavsAddDelButton.SetTextScale(0.9f, 0.9f);
                _mainWinFavsAddDelButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Tab choice
            _mainWinTabChoice = w.GetFirstGroup().AddButton("Tab", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "Tab", 4, 56.6f, 255, 30.27f);
            // The tab choice covers x 4 to 259 and y 56.6 to 86.87, aligned with the left edge of
            // the games background.
            if (_mainWinTabChoice != null)
            {
                _mainWinTabChoice.SetFont("Main");
                _mainWinTabChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTabChoice.SetTextScale(1.0f, 1.0f);
                _mainWinTabChoice.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Games background button
            _mainWinGamesBgButton = w.GetFirstGroup().AddButton("GamesBg", Button.ButtonType.PushButton, "Back1", "", 4, 95.15f, 313.09f, 382.67f);
            // This PushButton with the Back1 texture covers x 4 to 317.09 and y 95.15 to 477.82
            // behind the games panel. Only the two tablet builders create it.
            if (_mainWinGamesBgButton != null)
            {
                _mainWinGamesBgButton.SetFont("Main");
                _mainWinGamesBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGamesBgButton.SetTextScale(1.0f, 1.0f);
                _mainWinGamesBgButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Games panel
            _mainWinGamesPanel = w.GetFirstGroup().AddButton("Games", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 12, 98.73f, 297.09f, 374.14f);
            // The panel is inset 8 units on each side within its background: 4 + 8 = 12, and 12 +
            // 297.09 = 309.09 = 317.09 − 8. Vertically it covers y 98.73 to 472.87.
            if (_mainWinGamesPanel != null)
            {
                _mainWinGamesPanel.SetFont("Main");
                _mainWinGamesPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGamesPanel.SetTextScale(1.0f, 1.0f);
                _mainWinGamesPanel.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
                done = false;

            // Games favourites panel
            _mainWinGamesFavsPanel = w.GetFirstGroup().AddButton("GamesFavs", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 246.19f, 240.48f, 145, 140);
            // The favourites panel covers x 246.19 to 391.19 and y 240.48 to 380.48.
            if (_mainWinGamesFavsPanel != null)
            {
                _mainWinGamesFavsPanel.SetFont("Main");
                _mainWinGamesFavsPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGamesFavsPanel.SetTextScale(1.0f, 1.0f);
                _mainWinGamesFavsPanel.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
                done = false;

            // Bonus background text
            _mainWinBonusBgText = w.GetFirstGroup().AddButton("BonusBg", Button.ButtonType.Text, "Black", "", 15, 405, 291.09f, 35);
            // The black strip covers x 15 to 306.09 and y 405 to 440. Its x and width match Reg1
            // below.
            if (_mainWinBonusBgText != null)
            {
                _mainWinBonusBgText.SetFont("Main");
                _mainWinBonusBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinBonusBgText.SetTextScale(1.0f, 1.0f);
                _mainWinBonusBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Bonus note text
            _mainWinBonusNoteText = w.GetFirstGroup().AddButton("BonusNote", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "* Weekly Bonus Solitaire", 21, 410, 230, 25);
            // The note covers x 21 to 251 and y 410 to 435, inside the strip.
            if (_mainWinBonusNoteText != null)
            {
                _mainWinBonusNoteText.SetFont("Main");
                _mainWinBonusNoteText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBonusNoteText.SetTextScale(0.9f, 0.9f);
                _mainWinBonusNoteText.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
                done = false;

            // Bonus info button
            _mainWinBonusInfoButton = w.GetFirstGroup().AddButton("BonusInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 256, 410, 40, 25);
            // The info button covers x 256 to 296 and sits in the same rows as the note.
            if (_mainWinBonusInfoButton != null)
            {
                _mainWinBonusInfoButton.SetFont("Main");
                _mainWinBonusInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBonusInfoButton.SetTextScale(0.9f, 0.9f);
                _mainWinBonusInfoButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Bonus marker text
            _mainWinBonusMarkerText = w.GetFirstGroup().AddButton("BonusMarker", Button.ButtonType.Text, "Black", "*", 11, 385, 25, 20);
            // The marker covers y 385 to 405 and ends where the bonus strip starts.
            if (_mainWinBonusMarkerText != null)
            {
                _mainWinBonusMarkerText.SetFont("Main");
                _mainWinBonusMarkerText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinBonusMarkerText.SetTextScale(1.0f, 1.0f);
                _mainWinBonusMarkerText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Type background text
            _mainWinTypeBgText = w.GetFirstGroup().AddButton("TypeBg", Button.ButtonType.Text, "Back1", "", 330, 95, 305, 300);
            // The type background covers x 330 to 635 and y 95 to 395.
            if (_mainWinTypeBgText != null)
            {
                _mainWinTypeBgText.SetFont("Main");
                _mainWinTypeBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTypeBgText.SetTextScale(1.0f, 1.0f);
                _mainWinTypeBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // New game button
            _mainWinNewGameButton = w.GetFirstGroup().AddButton("NewGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New", 385, 295, 195, 25);
            // The game buttons are stacked and centred in the type column: 385 + 97.5 = 482.5 =
            // 330 + 152.5. New covers y 295 to 320, Continue 330 to 355, and End 365 to 385, with
            // 10-unit gaps, all inside the background, which ends at 395.
            if (_mainWinNewGameButton != null)
            {
                _mainWinNewGameButton.SetFont("Main");
                _mainWinNewGameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinNewGameButton.SetTextScale(1.0f, 1.0f);
                _mainWinNewGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinNewGameButton.SetTextLanguageToken("Main_NewGame");
            }
            else
                done = false;

            // Continue game button
            _mainWinContinueGameButton = w.GetFirstGroup().AddButton("ContinueGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 385, 330, 195, 25);
            // Continue has New's x and size, 10 units lower.
            if (_mainWinContinueGameButton != null)
            {
                _mainWinContinueGameButton.SetFont("Main");
                _mainWinContinueGameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinContinueGameButton.SetTextScale(1.0f, 1.0f);
                _mainWinContinueGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinContinueGameButton.SetTextLanguageToken("Main_ContinueGame");
            }
            else
                done = false;

            // Quit game button
            _mainWinQuitGameButton = w.GetFirstGroup().AddButton("QuitGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "End", 410, 365, 145, 20);
            // End is narrower at x 410 to 555, but still centred at 410 + 72.5 = 482.5.
            if (_mainWinQuitGameButton != null)
            {
                _mainWinQuitGameButton.SetFont("Main");
                _mainWinQuitGameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinQuitGameButton.SetTextScale(1.0f, 1.0f);
                _mainWinQuitGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinQuitGameButton.SetTextLanguageToken("Main_EndGame");
            }
            else
                done = false;

            // Reg1 button
            _mainWinReg1Button = w.GetFirstGroup().AddButton("Reg1", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "More Solitaires", 15, 446, 291.09f, 25);
            // Reg1 covers x 15 to 306.09 and y 446 to 471, under the bonus strip.
            if (_mainWinReg1Button != null)
            {
                _mainWinReg1Button.SetFont("Main");
                _mainWinReg1Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinReg1Button.SetTextScale(1.0f, 1.0f);
                _mainWinReg1Button.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinReg1Button.SetTextLanguageToken("Main_Reg1");
            }
            else
                done = false;

            // Share
            _mainWinShareButton = w.GetFirstGroup().AddButton("Share", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Share", 330, 445, 70, 25);
            // Share starts the lower button row at y 445. The widths 70 + 60 + 60 + 90 = 280 fill
            // the 305 units from 330 to 635, leaving 25 / 3 ≈ 8.33 per gap. That gives Tips at
            // 408.33, DLC at 476.67 and About at 545.
            if (_mainWinShareButton != null)
            {
                _mainWinShareButton.SetFont("Main");
                _mainWinShareButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinShareButton.SetTextScale(0.9f, 0.9f);
                _mainWinShareButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinShareButton.SetTextLanguageToken("Main_Share");
            }
            else
                done = false;

            // Options button
            _mainWinOptionsButton = w.GetFirstGroup().AddButton("Options", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Options", 535, 410, 100, 25);
            // Options ends the upper row at y 410. Videos covers 330 to 420, Awards 432.5 to 522.5
            // and Options 535 to 635, so the widths total 280 and the two gaps are 12.5 each.
            if (_mainWinOptionsButton != null)
            {
                _mainWinOptionsButton.SetFont("Main");
                _mainWinOptionsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinOptionsButton.SetTextScale(0.9f, 0.9f);
                _mainWinOptionsButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinOptionsButton.SetTextLanguageToken("Main_Options");
            }
            else
                done = false;

            // Challenge button
            _mainWinChallengeButton = w.GetFirstGroup().AddButton("Challenge", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Challenge", 392, 15.24f, 110, 25);
            // Challenge sits in the header row at x 392 to 502, overlapping the picture's right
            // end (495.03).
            if (_mainWinChallengeButton != null)
            {
                _mainWinChallengeButton.SetFont("Main");
                _mainWinChallengeButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinChallengeButton.SetTextScale(0.9f, 0.9f);
                _mainWinChallengeButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Other games button
            _mainWinOtherGamesButton = w.GetFirstGroup().AddButton("OtherGames", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Other Games", 6, 15.24f, 127.45f, 25);
            // Other Games covers x 6 to 133.45 on the header's left. Player Change mirrors it with
            // the same width at 507 to 634.45 on the right.
            if (_mainWinOtherGamesButton != null)
            {
                _mainWinOtherGamesButton.SetFont("Main");
                _mainWinOtherGamesButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinOtherGamesButton.SetTextScale(1.0f, 1.0f);
                _mainWinOtherGamesButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinOtherGamesButton.SetTextLanguageToken("Main_OtherGames");
            }
            else
                done = false;

            // Videos button
            _mainWinVideosButton = w.GetFirstGroup().AddButton("Videos", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Videos", 330, 410, 90, 25);
            // Videos opens the upper row at the type column's left edge, x 330.
            if (_mainWinVideosButton != null)
            {
                _mainWinVideosButton.SetFont("Main");
                _mainWinVideosButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinVideosButton.SetTextScale(0.9f, 0.9f);
                _mainWinVideosButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinVideosButton.SetTextLanguageToken("Main_Videos");
            }
            else
                done = false;

            // Awards button
            _mainWinAwardsButton = w.GetFirstGroup().AddButton("Awards", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Awards", 432.5f, 410, 90, 25);
            // Awards starts at 330 + 90 + 12.5 = 432.5.
            if (_mainWinAwardsButton != null)
            {
                _mainWinAwardsButton.SetFont("Main");
                _mainWinAwardsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinAwardsButton.SetTextScale(0.9f, 0.9f);
                _mainWinAwardsButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinAwardsButton.SetTextLanguageToken("Awards_Title");
            }
            else
                done = false;

            // Tips button
            _mainWinTipsButton = w.GetFirstGroup().AddButton("Tips", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Tips", 408.33f, 445, 60, 25);
            // Tips starts at 330 + 70 + 8.33 = 408.33.
            if (_mainWinTipsButton != null)
            {
                _mainWinTipsButton.SetFont("Main");
                _mainWinTipsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTipsButton.SetTextScale(0.9f, 0.9f);
                _mainWinTipsButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinTipsButton.SetTextLanguageToken("Main_Tips");
            }
            else
                done = false;

            // Dlc button
            _mainWinDlcButton = w.GetFirstGroup().AddButton("Dlc", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "DLC", 476.67f, 445, 60, 25);
            // DLC starts at 408.33 + 60 + 8.33 = 476.67.
            if (_mainWinDlcButton != null)
            {
                _mainWinDlcButton.SetFont("Main");
                _mainWinDlcButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDlcButton.SetTextScale(0.9f, 0.9f);
                _mainWinDlcButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinDlcButton.SetTextLanguageToken("Main_DLC");
            }
            else
                done = false;

            // Player change button
            _mainWinPlayerChangeButton = w.GetFirstGroup().AddButton("PlayerChange", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Change Player", 507, 15.24f, 127.45f, 25);
            // Here the label reads Change Player. As in the Normal layout, no language token is
            // set on this button.
            if (_mainWinPlayerChangeButton != null)
            {
                _mainWinPlayerChangeButton.SetFont("Main");
                _mainWinPlayerChangeButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinPlayerChangeButton.SetTextScale(1.0f, 1.0f);
                _mainWinPlayerChangeButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // About  button
            _mainWinAboutButton = w.GetFirstGroup().AddButton("About", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "About", 545, 445, 90, 25);
            // About starts at 476.67 + 60 + 8.33 = 545 and ends at 635, the right edge of the type
            // column.
            if (_mainWinAboutButton != null)
            {
                _mainWinAboutButton.SetFont("Main");
                _mainWinAboutButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinAboutButton.SetTextScale(0.9f, 0.9f);
                _mainWinAboutButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinAboutButton.SetTextLanguageToken("About_Title");
            }
            else
                done = false;

            // One logged error covers any number of failed widgets.
            if (!done) { Engine.Log.Error("Could not add button(s) to window"); return false; }

            return true;
        }

        /// <summary>
        /// Builds the same 640 by 480 MainWin window, marks the collection as TabletLandscape and
        /// adds the tablet landscape widgets.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
        {
            _mainWinWindow = null;

            // Main window
            Window.CreateInfo ss = new Window.CreateInfo();
            ss.Type = Window.WindowType.Normal;
            ss.X = 0;
            ss.Y = 0;
            ss.W = 640;
            ss.H = 480;
            ss.Moveable = Window.MoveableType.NotMoveable;
            ss.HasHideButton = false;
            ss.HasExtraButton = false;
            ss.HasTitleBar = false;
            ss.TitleTexbutId = "MWIN_TEXBUT_NONE";
            ss.HideTexbutId = null;
            ss.ExtraTexbutId = null;
            ss.BackTexbutId = "MWIN_TEXBUT_NONE";
            ss.TitleFontId = "MWIN_FONT_DEFAULT";
            ss.TitleStr = null;
            ss.HideButtonStr = null;
            ss.ExtraButtonStr = null;
            ss.TitleLangToken = null;
            ss.HideButtonLangToken = null;
            ss.ExtraButtonLangToken = null;

            // This replaces the provisional layout from AddCollectionToDesktop with
            // TabletLandscape.
            c.SetScreenLayout(Engine.Program.Layout.TabletLandscape);

            _mainWinWindow = c.AddWindow("MainWin", ss);
            if (_mainWinWindow == null) { Engine.Log.Error("Could not add window"); return null; }

            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0, 0);

            // Add buttons
            if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow)) { Engine.Log.Error("Could not add buttons to window"); }

            // The controller is attached even if some widgets failed.
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// Creates the same 27 widgets as the tablet portrait builder. Here the left games area
        /// covers x 21 to 279, the right game area covers x 313.55 to 620, and the header row has a
        /// 20-unit margin from each window edge.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadLandscape(Engine.GUI.Window w)
        {
            // The reset list holds the same 27 fields as in the portrait builder, in a different
            // order.
            _mainWinSolTextPicButton = null;
            _mainWinGameTitleText = null;
            _mainWinDebugButton = null;
            _mainWinFavsAddDelButton = null;
            _mainWinTabChoice = null;
            _mainWinGamesBgButton = null;
            _mainWinGamesPanel = null;
            _mainWinGamesFavsPanel = null;
            _mainWinBonusBgText = null;
            _mainWinBonusNoteText = null;
            _mainWinBonusInfoButton = null;
            _mainWinBonusMarkerText = null;
            _mainWinTypeBgText = null;
            _mainWinNewGameButton = null;
            _mainWinContinueGameButton = null;
            _mainWinQuitGameButton = null;
            _mainWinShareButton = null;
            _mainWinDlcButton = null;
            _mainWinOptionsButton = null;
            _mainWinChallengeButton = null;
            _mainWinOtherGamesButton = null;
            _mainWinVideosButton = null;
            _mainWinAwardsButton = null;
            _mainWinTipsButton = null;
            _mainWinPlayerChangeButton = null;
            _mainWinReg1Button = null;
            _mainWinAboutButton = null;

            if (w == null) { Engine.Log.Error("No window"); return false; }

            bool done = true;

            // Solitaire text pic
            _mainWinSolTextPicButton = w.GetFirstGroup().AddButton("SolTextPic", Button.ButtonType.PushButton, "Back1", "", 187.5f, 6, 265, 53);
            // The picture covers x 187.5 to 452.5, centred since 187.5 + 132.5 = 320, and y 6 to
            // 59.
            if (_mainWinSolTextPicButton != null)
            {
                _mainWinSolTextPicButton.SetFont("Main");
                _mainWinSolTextPicButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinSolTextPicButton.SetTextScale(1.0f, 1.0f);
                _mainWinSolTextPicButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Game title text
            _mainWinGameTitleText = w.GetFirstGroup().AddButton("GameTitle", Button.ButtonType.Text, "Back1", "KLONDIKE", 313.55f, 69.6f, 306.45f, 50);
            // The title covers x 313.55 to 620 and y 69.6 to 119.6, with the same top edge as the
            // tab choice on the left.
            if (_mainWinGameTitleText != null)
            {
                _mainWinGameTitleText.SetFont("Main");
                _mainWinGameTitleText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGameTitleText.SetTextScale(1.0f, 1.0f);
                _mainWinGameTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Debug button
            _mainWinDebugButton = w.GetFirstGroup().AddButton("Debug", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "D", 185, 15, 41, 35);
            // Debug covers x 185 to 226 and y 15 to 50, overlapping the picture's left end
            // (187.5). Only in this tablet layout does it call UseStandardHeight(true).
            if (_mainWinDebugButton != null)
            {
                _mainWinDebugButton.UseStandardHeight(true);
                _mainWinDebugButton.SetFont("Main");
                _mainWinDebugButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDebugButton.SetTextScale(0.75f, 0.9f);
                _mainWinDebugButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Favourites add button
            _mainWinFavsAddDelButton = w.GetFirstGroup().AddButton("FavsAddDel", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 239, 71.6f, 40, 37.14f);
            // This button covers x 239 to 279. Its right edge equals the games background's right
            // edge, 21 + 258.
            if (_mainWinFavsAddDelButton != null)
            {
                _mainWinFavsAddDelButton.SetFont("Main");
                _mainWinFavsAddDelButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFavsAddDelButton.SetTextScale(0.9f, 0.9f);
                _mainWinFavsAddDelButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Tab choice
            _mainWinTabChoice = w.GetFirstGroup().AddButton("Tab", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "Tab", 21, 69.6f, 210, 40.14f);
            // The tab choice covers x 21 to 231 and y 69.6 to 109.74, leaving 8 units before the
            // add/delete button.
            if (_mainWinTabChoice != null)
            {
                _mainWinTabChoice.SetFont("Main");
                _mainWinTabChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTabChoice.SetTextScale(1.0f, 1.0f);
                _mainWinTabChoice.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Games background text
            _mainWinGamesBgButton = w.GetFirstGroup().AddButton("GamesBg", Button.ButtonType.PushButton, "Back1", "", 21, 116.53f, 258, 358.47f);
            // The background PushButton covers x 21 to 279 and y 116.53 to 475.
            if (_mainWinGamesBgButton != null)
            {
                _mainWinGamesBgButton.SetFont("Main");
                _mainWinGamesBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGamesBgButton.SetTextScale(1.0f, 1.0f);
                _mainWinGamesBgButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Games panel
            _mainWinGamesPanel = w.GetFirstGroup().AddButton("Games", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 25, 120.53f, 250, 350.47f);
            // The panel is inset exactly 4 units on every side of its background: 21 + 4 = 25, 279
            // − 4 = 275, 116.53 + 4 = 120.53, and 475 − 4 = 471.
            if (_mainWinGamesPanel != null)
            {
                _mainWinGamesPanel.SetFont("Main");
                _mainWinGamesPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGamesPanel.SetTextScale(1.0f, 1.0f);
                _mainWinGamesPanel.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
                done = false;

            // Games favourites panel
            _mainWinGamesFavsPanel = w.GetFirstGroup().AddButton("GamesFavs", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 229.71f, 156.32f, 135, 165);
            // The favourites panel covers x 229.71 to 364.71 and y 156.32 to 321.32.
            if (_mainWinGamesFavsPanel != null)
            {
                _mainWinGamesFavsPanel.SetFont("Main");
                _mainWinGamesFavsPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGamesFavsPanel.SetTextScale(1.0f, 1.0f);
                _mainWinGamesFavsPanel.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
                done = false;

            // Bonus background text
            _mainWinBonusBgText = w.GetFirstGroup().AddButton("BonusBg", Button.ButtonType.Text, "Black", "", 25, 380, 250, 40);
            // The black strip covers x 25 to 275, the same width as the games panel, and y 380 to
            // 420.
            if (_mainWinBonusBgText != null)
            {
                _mainWinBonusBgText.SetFont("Main");
                _mainWinBonusBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinBonusBgText.SetTextScale(1.0f, 1.0f);
                _mainWinBonusBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Bonus note text
            _mainWinBonusNoteText = w.GetFirstGroup().AddButton("BonusNote", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "* Weekly Bonus Solitaire", 35, 385, 205, 30);
            // The note covers x 35 to 240 and y 385 to 415, centred vertically in the strip.
            if (_mainWinBonusNoteText != null)
            {
                _mainWinBonusNoteText.SetFont("Main");
                _mainWinBonusNoteText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBonusNoteText.SetTextScale(0.9f, 0.9f);
                _mainWinBonusNoteText.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
                done = false;

            // Bonus info button
            _mainWinBonusInfoButton = w.GetFirstGroup().AddButton("BonusInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 245, 385, 25, 30);
            // The info button covers x 245 to 270, 5 units inside the strip's right edge.
            if (_mainWinBonusInfoButton != null)
            {
                _mainWinBonusInfoButton.SetFont("Main");
                _mainWinBonusInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBonusInfoButton.SetTextScale(0.9f, 0.9f);
                _mainWinBonusInfoButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Bonus marker text
            _mainWinBonusMarkerText = w.GetFirstGroup().AddButton("BonusMarker", Button.ButtonType.Text, "Black", "*", 20, 350, 25, 30);
            // The marker covers y 350 to 380 and ends at the top of the bonus strip.
            if (_mainWinBonusMarkerText != null)
            {
                _mainWinBonusMarkerText.SetFont("Main");
                _mainWinBonusMarkerText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinBonusMarkerText.SetTextScale(1.0f, 1.0f);
                _mainWinBonusMarkerText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Type background text
            _mainWinTypeBgText = w.GetFirstGroup().AddButton("TypeBg", Button.ButtonType.Text, "Back1", "", 313.55f, 123.5f, 306.45f, 245.61f);
            // The type background covers x 313.55 to 620 and y 123.5 to 369.11, just under the
            // title.
            if (_mainWinTypeBgText != null)
            {
                _mainWinTypeBgText.SetFont("Main");
                _mainWinTypeBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTypeBgText.SetTextScale(1.0f, 1.0f);
                _mainWinTypeBgText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // New game button
            _mainWinNewGameButton = w.GetFirstGroup().AddButton("NewGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New", 322.72f, 320, 87.68f, 39.7f);
            // The game buttons form a row at y 320 to 359.7 inside the type background, which ends
            // at 369.11. The x ranges are 322.72 to 410.4, 423.93 to 534.94, and 548.48 to 611,
            // giving gaps of about 13.5 and margins of 9.17 and 9 within the column.
            if (_mainWinNewGameButton != null)
            {
                _mainWinNewGameButton.SetFont("Main");
                _mainWinNewGameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinNewGameButton.SetTextScale(1.0f, 1.0f);
                _mainWinNewGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinNewGameButton.SetTextLanguageToken("Main_NewGame");
            }
            else
                done = false;

            // Continue game button
            _mainWinContinueGameButton = w.GetFirstGroup().AddButton("ContinueGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 423.93f, 320, 111.01f, 39.7f);
            // Continue is the widest of the row at 111.01 units.
            if (_mainWinContinueGameButton != null)
            {
                _mainWinContinueGameButton.SetFont("Main");
                _mainWinContinueGameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinContinueGameButton.SetTextScale(1.0f, 1.0f);
                _mainWinContinueGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinContinueGameButton.SetTextLanguageToken("Main_ContinueGame");
            }
            else
                done = false;

            // Quit game button
            _mainWinQuitGameButton = w.GetFirstGroup().AddButton("QuitGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "End", 548.48f, 320, 62.52f, 39.7f);
            // End closes the row at 548.48 + 62.52 = 611.
            if (_mainWinQuitGameButton != null)
            {
                _mainWinQuitGameButton.SetFont("Main");
                _mainWinQuitGameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinQuitGameButton.SetTextScale(1.0f, 1.0f);
                _mainWinQuitGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinQuitGameButton.SetTextLanguageToken("Main_EndGame");
            }
            else
                done = false;

            // Share
            _mainWinShareButton = w.GetFirstGroup().AddButton("Share", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Share", 312, 432, 88, 40);
            // Share starts the lower row at y 432. The widths 88 + 55 + 55 + 90 = 288 fill 308
            // units, leaving 20 / 3 ≈ 6.67 per gap. Tips follows at 406.67, DLC at 468.33 and
            // About at 530 to 620. DLC is created before Tips even though it sits to the right of
            // Tips.
            if (_mainWinShareButton != null)
            {
                _mainWinShareButton.SetFont("Main");
                _mainWinShareButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinShareButton.SetTextScale(0.9f, 0.9f);
                _mainWinShareButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinShareButton.SetTextLanguageToken("Main_Share");
            }
            else
                done = false;

            // Dlc button
            _mainWinDlcButton = w.GetFirstGroup().AddButton("Dlc", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "DLC", 468.33f, 432, 55, 41);
            // DLC starts at 406.67 + 55 + 6.67 = 468.33 and is 41 high, matching Tips.
            if (_mainWinDlcButton != null)
            {
                _mainWinDlcButton.SetFont("Main");
                _mainWinDlcButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDlcButton.SetTextScale(0.9f, 0.9f);
                _mainWinDlcButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinDlcButton.SetTextLanguageToken("Main_DLC");
            }
            else
                done = false;

            // Options button
            _mainWinOptionsButton = w.GetFirstGroup().AddButton("Options", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Options", 520, 380, 100, 40);
            // Options ends the upper row at y 380. Videos covers 312 to 402, Awards 411 to 511 and
            // Options 520 to 620, with 9-unit gaps.
            if (_mainWinOptionsButton != null)
            {
                _mainWinOptionsButton.SetFont("Main");
                _mainWinOptionsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinOptionsButton.SetTextScale(0.9f, 0.9f);
                _mainWinOptionsButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinOptionsButton.SetTextLanguageToken("Main_Options");
            }
            else
                done = false;

            // Challenge button
            _mainWinChallengeButton = w.GetFirstGroup().AddButton("Challenge", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Challenge", 365, 15, 90, 35);
            // Challenge covers x 365 to 455 in the header, overlapping the picture's right end
            // (452.5), and uses standard height.
            if (_mainWinChallengeButton != null)
            {
                _mainWinChallengeButton.UseStandardHeight(true);
                _mainWinChallengeButton.SetFont("Main");
                _mainWinChallengeButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinChallengeButton.SetTextScale(0.9f, 0.9f);
                _mainWinChallengeButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Other games button
            _mainWinOtherGamesButton = w.GetFirstGroup().AddButton("OtherGames", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Other Games", 20, 15, 155, 35);
            // Other Games covers x 20 to 175. Player Change mirrors it at 465 to 620, so the
            // header keeps 20-unit margins from both window edges.
            if (_mainWinOtherGamesButton != null)
            {
                _mainWinOtherGamesButton.UseStandardHeight(true);
                _mainWinOtherGamesButton.SetFont("Main");
                _mainWinOtherGamesButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinOtherGamesButton.SetTextScale(0.9f, 0.9f);
                _mainWinOtherGamesButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinOtherGamesButton.SetTextLanguageToken("Main_OtherGames");
            }
            else
                done = false;

            // Videos button
            _mainWinVideosButton = w.GetFirstGroup().AddButton("Videos", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Videos", 312, 380, 90, 40);
            // Videos opens the upper row at x 312, just left of the type column's edge at 313.55.
            if (_mainWinVideosButton != null)
            {
                _mainWinVideosButton.SetFont("Main");
                _mainWinVideosButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinVideosButton.SetTextScale(0.9f, 0.9f);
                _mainWinVideosButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinVideosButton.SetTextLanguageToken("Main_Videos");
            }
            else
                done = false;

            // Awards button
            _mainWinAwardsButton = w.GetFirstGroup().AddButton("Awards", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Awards", 411, 380, 100, 40);
            // Awards starts at 312 + 90 + 9 = 411.
            if (_mainWinAwardsButton != null)
            {
                _mainWinAwardsButton.SetFont("Main");
                _mainWinAwardsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinAwardsButton.SetTextScale(0.9f, 0.9f);
                _mainWinAwardsButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinAwardsButton.SetTextLanguageToken("Awards_Title");
            }
            else
                done = false;

            // Tips button
            _mainWinTipsButton = w.GetFirstGroup().AddButton("Tips", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Tips", 406.67f, 432, 55, 41);
            // Tips starts at 312 + 88 + 6.67 = 406.67.
            if (_mainWinTipsButton != null)
            {
                _mainWinTipsButton.SetFont("Main");
                _mainWinTipsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTipsButton.SetTextScale(0.9f, 0.9f);
                _mainWinTipsButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinTipsButton.SetTextLanguageToken("Main_Tips");
            }
            else
                done = false;

            // Player change button
            _mainWinPlayerChangeButton = w.GetFirstGroup().AddButton("PlayerChange", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Change Player", 465, 15, 155, 35);
            // Player Change has no language token here either. The header buttons in this layout
            // all call UseStandardHeight(true).
            if (_mainWinPlayerChangeButton != null)
            {
                _mainWinPlayerChangeButton.UseStandardHeight(true);
                _mainWinPlayerChangeButton.SetFont("Main");
                _mainWinPlayerChangeButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPlayerChangeButton.SetTextScale(0.9f, 0.9f);
                _mainWinPlayerChangeButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
                done = false;

            // Reg1 button
            _mainWinReg1Button = w.GetFirstGroup().AddButton("Reg1", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "More Solitaires", 25, 428.88f, 250, 40);
            // Reg1 covers x 25 to 275, the games panel's width, and y 428.88 to 468.88, below the
            // bonus strip.
            if (_mainWinReg1Button != null)
            {
                _mainWinReg1Button.SetFont("Main");
                _mainWinReg1Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinReg1Button.SetTextScale(1.0f, 1.0f);
                _mainWinReg1Button.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinReg1Button.SetTextLanguageToken("Main_Reg1");
            }
            else
                done = false;

            // About
            _mainWinAboutButton = w.GetFirstGroup().AddButton("About", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "About", 530, 432, 90, 40);
            // About starts at 468.33 + 55 + 6.67 = 530 and ends at 620, the right edge of the type
            // column.
            if (_mainWinAboutButton != null)
            {
                _mainWinAboutButton.SetFont("Main");
                _mainWinAboutButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinAboutButton.SetTextScale(0.9f, 0.9f);
                _mainWinAboutButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinAboutButton.SetTextLanguageToken("About_Title");
            }
            else
                done = false;

            // One logged error covers any number of failed widgets.
            if (!done) { Engine.Log.Error("Could not add button(s) to window"); return false; }

            return true;
        }

        /// <summary>
        /// Drops the collection, the window and all 41 widget references, including those only a
        /// phone or tablet build creates. It does not touch _program or the screens binding, and it
        /// only forgets the references without calling into the collection or window.
        /// </summary>
        public override void RemoveVars()
        {
            // Remove collection
            _collection = null;

            // Remove main window
            _mainWinWindow = null;

            // Remove main window buttons
            _mainWinSolTextPicButton = null;
            // These are the widget fields in declaration order, so every field declared above is
            // cleared here.
            _mainWinGameSelBgText = null;
            _mainWinGamesPanel = null;
            _mainWinGamesFavsPanel = null;
            _mainWinReg1Button = null;
            _mainWinBonusBgText = null;
            _mainWinBonusNoteText = null;
            _mainWinBonusMarkerText = null;
            _mainWinBonusInfoButton = null;
            _mainWinFavsAddDelButton = null;
            _mainWinTabChoice = null;
            _mainWinGameBgText = null;
            _mainWinDemoTimeButton = null;
            _mainWinGameTitleText = null;
            _mainWinGameDivText = null;
            _mainWinCompeteButton = null;
            _mainWinChallengeButton = null;
            _mainWinOCMButton = null;
            _mainWinDebugButton = null;
            _mainWinTypeButtonsBgText = null;
            _mainWinTypeBgText = null;
            _mainWinTypeChoice = null;
            _mainWinConsoleMenuButtonsBgText = null;
            _mainWinConsoleMenuButton = null;
            _mainWinNewGameButton = null;
            _mainWinContinueGameButton = null;
            _mainWinQuitGameButton = null;
            _mainWinBottomDivText = null;
            _mainWinOptionsButton = null;
            _mainWinVideosButton = null;
            _mainWinAwardsButton = null;
            _mainWinShareButton = null;
            _mainWinTipsButton = null;
            _mainWinDlcButton = null;
            _mainWinOtherGamesButton = null;
            _mainWinPlayerChangeButton = null;
            _mainWinAboutButton = null;
            _mainWinExitButton = null;
            // The last three fields are the ones only the phone or tablet builders set. No builder
            // resets them when a layout without them is built.
            _mainWinButtonsBgText = null;
            _mainWinMobileMenuButton = null;
            _mainWinGamesBgButton = null;
        }
    }
}

/*
 * Builds the GUI for the intro screen: a collection named "Intro" on a desktop, holding one fixed
 * 640x480 window with a column of push buttons and a few text boxes, and keeps each created widget
 * in a public field. Creation runs CreateCollection, then AddCollectionToDesktop, then
 * AddMainWinWindowToCollectionNormal, then AddMainWinWindowButtonsToWindowNormal, and each step
 * stores what it made before handing it back. The constructors clear every widget field and, when
 * given screens, bind the controller to them and to their MWin and program. The tick, render and
 * start callbacks are empty, and the button callback returns false for every button.
 */
using Engine;
using Engine.GUI;

namespace Solitaire.GUI
{
    /// <summary>
    /// Screen controller that owns the widget references for the intro window; the fields below are
    /// null until the build methods fill them, and RemoveVars resets them all.
    /// </summary>
    public class IntroCollectionController : CollectionController
    {
        /// <summary>
        /// Copied from the bound MWin, either in SetScreensVar or at the end of the constructors.
        /// </summary>
        public Program _program;

        /// <summary>
        /// Set only after AddCollectionToDesktop succeeds, and cleared at its start, so a failed
        /// build leaves it null.
        /// </summary>
        public Collection _collection;

        public Window _mainWinWindow;

        /// <summary>
        /// A Text-type widget with empty text, used as the large box behind the right-hand area
        /// (250 to 610 across, 67.5 to 412.5 down).
        /// </summary>
        public Button _mainWinStatsBgText;

        public Button _mainWinSolTextPicButton;

        public Button _mainWinPlayButton;

        public Button _mainWinOptionsButton;

        public Button _mainWinVideosButton;

        public Button _mainWinAwardsButton;

        public Button _mainWinShareButton;

        public Button _mainWinTipsButton;

        public Button _mainWinDlcButton;

        public Button _mainWinOtherGamesButton;

        public Button _mainWinPlayerChangeButton;

        public Button _mainWinAboutButton;

        public Button _mainWinExitButton;

        /// <summary>
        /// A Text-type box with empty text, placed inside the StatsBg area just below the game
        /// title text.
        /// </summary>
        public Button _mainWinCardsText;

        public Button _mainWinGameTitleText;

        /// <summary>
        /// Calls RemoveVars before binding so a new controller never keeps widget references.
        /// </summary>
        public IntroCollectionController(MWin mwin, Screens screens)
            : base(mwin, screens)
        {
            // When screens is null, _program is filled only if the base constructor has already
            // set _mwin from the mwin argument.
            _program = null;
            RemoveVars();
            if (screens != null)
            {
                // SetScreensVar asserts that screens has an MWin and sets _mwin and _program from
                // it.
                SetScreensVar(screens);
            }
            if (_mwin != null)
            {
                _program = _mwin._program;
            }
        }

        /// <summary>
        /// Same steps as the other constructor, but with no MWin passed to the base, so a null
        /// screens leaves _program null unless the base set _mwin.
        /// </summary>
        public IntroCollectionController(Screens screens)
            : base(screens)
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
        /// Requires screens and its MWin to be non-null; this is checked only by the assert, and a
        /// null MWin would fail on the _program read after it.
        /// </summary>
        public void SetScreensVar(Screens screens)
        {
            Log.Assert(screens != null && screens.GetMWin() != null);
            SetScreens(screens);
            _mwin = screens.GetMWin();
            _program = _mwin._program;
        }

        /// <summary>
        /// Binds this controller to screens first, so _mwin and _program are set before the screen
        /// is registered under screenId, and returns whatever AddScreen reports.
        /// </summary>
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            Log.Assert(screens != null);
            SetScreensVar(screens);
            return screens.AddScreen(screenId, this);
        }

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
        /// Handles no button itself: false is returned for every button and callback info.
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            return false;
        }

        /// <summary>
        /// Builds on the MWin's current desktop; true means only that the collection was created,
        /// because the window build result is not checked further down.
        /// </summary>
        public override bool CreateCollection(MWin mwinp)
        {
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return false;
            }
            // If GetDesktop returns null here, AddCollectionToDesktop falls back to the same call,
            // then logs and returns null.
            if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds the "Intro" collection to the given desktop, or to the MWin's desktop when none is
        /// given, and returns it, storing it in _collection only on success.
        /// </summary>
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            // Cleared first so any early return leaves no stale collection reference.
            _collection = null;
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return null;
            }
            Desktop desktop2;
            if (desktop != null)
            {
                desktop2 = desktop;
            }
            else
            {
                desktop2 = mwinp.GetDesktop();
                if (desktop2 == null)
                {
                    Log.Error("Could not get default desktop");
                    return null;
                }
            }
            Collection collection = desktop2.AddCollection("Intro");
            if (collection != null)
            {
                bool windowAdded = false;
                // Copies the MWin's layout onto the collection before the window is added; the
                // window builder then sets the layout to Desktop.
                collection.SetScreenLayout(mwinp.GetScreenLayout());
                // Both branches call the Normal builder, so every layout gets the same window; the
                // windowAdded flag only stops it from running twice.
                if (mwinp.GetScreenLayout() == Program.Layout.Normal)
                {
                    AddMainWinWindowToCollectionNormal(collection);
                    windowAdded = true;
                }
                if (!windowAdded)
                {
                    AddMainWinWindowToCollectionNormal(collection);
                    windowAdded = true;
                }
            }
            else
            {
                Log.Error("Could not create collection 'Intro'");
                return null;
            }
            // Stored and returned even if the window or its buttons could not be added, since the
            // window builder's return value is not consulted.
            _collection = collection;
            return collection;
        }

        /// <summary>
        /// Returns false only when w is null; for any layout the Normal buttons are added and true
        /// is returned, whether or not every button could be created.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            if (w == null)
            {
                Log.ErrorDoesNotExist();
                return false;
            }
            bool buttonsAdded = false;
            if (layout == Program.Layout.Normal)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                buttonsAdded = true;
            }
            if (!buttonsAdded)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                buttonsAdded = true;
            }
            return buttonsAdded;
        }

        /// <summary>
        /// Creates the borderless, fixed 640x480 window "MainWin" at the origin, with no title bar
        /// or hide and extra buttons, fills it with buttons and attaches this controller.
        /// </summary>
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            // Reset first so a failed AddWindow leaves the field null.
            _mainWinWindow = null;
            Window.CreateInfo ci = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0f,
                Y = 0f,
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
                ExtraButtonLangToken = null
            };
            // Overrides the layout that AddCollectionToDesktop copied from the MWin.
            c.SetScreenLayout(Program.Layout.Desktop);
            _mainWinWindow = c.AddWindow("MainWin", in ci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            // Title text settings are applied even though the window has no title bar and no title
            // string.
            _mainWinWindow.SetTitleTextColour(1f, 1f, 1f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize();
            // A failure to add buttons is only logged: the window still gets its controller and is
            // returned.
            if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }
            _mainWinWindow.SetController(this);
            return _mainWinWindow;
        }

        /// <summary>
        /// Creates the buttons and text boxes in the window's first group and stores each in its
        /// field. A failed widget marks the result false but does not stop the rest, so the return
        /// is true only if all fifteen were created.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            // Every widget field is nulled before building, so after a partial failure each field
            // is either the new widget or null, never one from an earlier build.
            _mainWinStatsBgText = null;
            _mainWinSolTextPicButton = null;
            _mainWinPlayButton = null;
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
            _mainWinCardsText = null;
            _mainWinGameTitleText = null;
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }
            bool allAdded = true;
            // Background box for the right side; its text is empty, and the title and cards boxes
            // sit inside its area.
            _mainWinStatsBgText = w.GetFirstGroup().AddButton("StatsBg", Button.ButtonType.Text, "Box", "", 250f, 67.5f, 360f, 345f);
            if (_mainWinStatsBgText != null)
            {
                _mainWinStatsBgText.SetFont("Main");
                _mainWinStatsBgText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinStatsBgText.SetTextScale(0.9f, 0.9f);
                _mainWinStatsBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                allAdded = false;
            }
            // Uses the "Back1" texture and no text, and sits at the top of the left column, above
            // the menu buttons.
            _mainWinSolTextPicButton = w.GetFirstGroup().AddButton("SolTextPic", Button.ButtonType.PushButton, "Back1", "", 30f, 24f, 190f, 50f);
            if (_mainWinSolTextPicButton != null)
            {
                _mainWinSolTextPicButton.SetFont("Main");
                _mainWinSolTextPicButton.SetTextColour(1f, 1f, 1f, 0.8f);
                _mainWinSolTextPicButton.SetTextScale(1f, 1f);
                _mainWinSolTextPicButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                allAdded = false;
            }
            // The menu buttons form one column at x 30, each 190 wide and 27 high, with y stepping
            // by 33.9 (27 plus a 6.9 gap): Play 90, Options 123.9, Videos 157.8, Awards 191.7,
            // Tips 225.6, DLC 259.5, Player 293.4, About 327.3, Share 361.2, Other Games 395.1,
            // Exit 429.
            _mainWinPlayButton = w.GetFirstGroup().AddButton("Play", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Play", 30f, 90f, 190f, 27f);
            if (_mainWinPlayButton != null)
            {
                _mainWinPlayButton.SetFont("Main");
                _mainWinPlayButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPlayButton.SetTextScale(0.9f, 0.9f);
                _mainWinPlayButton.SetTextAlign(Font.TextAlign.Center);
                // The literal "Play" is the text before the language token is applied; each menu
                // button after this one follows the same pattern with its own token.
                _mainWinPlayButton.SetTextLanguageToken("Startup_Play");
            }
            else
            {
                allAdded = false;
            }
            _mainWinOptionsButton = w.GetFirstGroup().AddButton("Options", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Options", 30f, 123.9f, 190f, 27f);
            if (_mainWinOptionsButton != null)
            {
                _mainWinOptionsButton.SetFont("Main");
                _mainWinOptionsButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinOptionsButton.SetTextScale(0.9f, 0.9f);
                _mainWinOptionsButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinOptionsButton.SetTextLanguageToken("Main_Options");
            }
            else
            {
                allAdded = false;
            }
            _mainWinVideosButton = w.GetFirstGroup().AddButton("Videos", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Videos", 30f, 157.8f, 190f, 27f);
            if (_mainWinVideosButton != null)
            {
                _mainWinVideosButton.SetFont("Main");
                _mainWinVideosButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinVideosButton.SetTextScale(0.9f, 0.9f);
                _mainWinVideosButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinVideosButton.SetTextLanguageToken("Main_Videos");
            }
            else
            {
                allAdded = false;
            }
            _mainWinAwardsButton = w.GetFirstGroup().AddButton("Awards", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Awards", 30f, 191.7f, 190f, 27f);
            if (_mainWinAwardsButton != null)
            {
                _mainWinAwardsButton.SetFont("Main");
                _mainWinAwardsButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinAwardsButton.SetTextScale(0.9f, 0.9f);
                _mainWinAwardsButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinAwardsButton.SetTextLanguageToken("Awards_Title");
            }
            else
            {
                allAdded = false;
            }
            // Created before Tips, DLC, Player and About but placed below them at y 361.2; on
            // screen the order comes from the y values, not from creation order.
            _mainWinShareButton = w.GetFirstGroup().AddButton("Share", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Share", 30f, 361.2f, 190f, 27f);
            if (_mainWinShareButton != null)
            {
                _mainWinShareButton.SetFont("Main");
                _mainWinShareButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinShareButton.SetTextScale(0.9f, 0.9f);
                _mainWinShareButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinShareButton.SetTextLanguageToken("Main_Share");
            }
            else
            {
                allAdded = false;
            }
            _mainWinTipsButton = w.GetFirstGroup().AddButton("Tips", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Tips", 30f, 225.6f, 190f, 27f);
            if (_mainWinTipsButton != null)
            {
                _mainWinTipsButton.SetFont("Main");
                _mainWinTipsButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinTipsButton.SetTextScale(0.9f, 0.9f);
                _mainWinTipsButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinTipsButton.SetTextLanguageToken("Main_Tips");
            }
            else
            {
                allAdded = false;
            }
            _mainWinDlcButton = w.GetFirstGroup().AddButton("Dlc", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "DLC", 30f, 259.5f, 190f, 27f);
            if (_mainWinDlcButton != null)
            {
                _mainWinDlcButton.SetFont("Main");
                _mainWinDlcButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinDlcButton.SetTextScale(0.9f, 0.9f);
                _mainWinDlcButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinDlcButton.SetTextLanguageToken("Main_DLC");
            }
            else
            {
                allAdded = false;
            }
            // Second from the bottom of the column, between Share at 361.2 and Exit at 429.
            _mainWinOtherGamesButton = w.GetFirstGroup().AddButton("OtherGames", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Other Games", 30f, 395.1f, 190f, 27f);
            if (_mainWinOtherGamesButton != null)
            {
                _mainWinOtherGamesButton.SetFont("Main");
                _mainWinOtherGamesButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinOtherGamesButton.SetTextScale(0.9f, 0.9f);
                _mainWinOtherGamesButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinOtherGamesButton.SetTextLanguageToken("Main_OtherGames");
            }
            else
            {
                allAdded = false;
            }
            // No language token is set, so the text stays "Player: Unset" until other code changes
            // it.
            _mainWinPlayerChangeButton = w.GetFirstGroup().AddButton("PlayerChange", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Player: Unset", 30f, 293.4f, 190f, 27f);
            if (_mainWinPlayerChangeButton != null)
            {
                _mainWinPlayerChangeButton.SetFont("Main");
                _mainWinPlayerChangeButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPlayerChangeButton.SetTextScale(0.9f, 0.9f);
                _mainWinPlayerChangeButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                allAdded = false;
            }
            _mainWinAboutButton = w.GetFirstGroup().AddButton("About", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "About", 30f, 327.3f, 190f, 27f);
            if (_mainWinAboutButton != null)
            {
                _mainWinAboutButton.SetFont("Main");
                _mainWinAboutButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinAboutButton.SetTextScale(0.9f, 0.9f);
                _mainWinAboutButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinAboutButton.SetTextLanguageToken("About_Title");
            }
            else
            {
                allAdded = false;
            }
            // Last button in the column; its bottom edge is 429 + 27 = 456, inside the 480-high
            // window.
            _mainWinExitButton = w.GetFirstGroup().AddButton("Exit", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Exit", 30f, 429f, 190f, 27f);
            if (_mainWinExitButton != null)
            {
                _mainWinExitButton.SetFont("Main");
                _mainWinExitButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinExitButton.SetTextScale(0.9f, 0.9f);
                _mainWinExitButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinExitButton.SetTextLanguageToken("Main_Exit");
            }
            else
            {
                allAdded = false;
            }
            // Spans y 170 to 370, starting where the GameTitle box ends (135 + 35 = 170).
            _mainWinCardsText = w.GetFirstGroup().AddButton("Cards", Button.ButtonType.Text, "Box", "", 260f, 170f, 340f, 200f);
            if (_mainWinCardsText != null)
            {
                _mainWinCardsText.SetFont("Main");
                _mainWinCardsText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinCardsText.SetTextScale(0.9f, 0.9f);
                _mainWinCardsText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                allAdded = false;
            }
            // Shows the literal "Klondike" at 1.6 scale with no language token, in a 35-high strip
            // directly above the Cards box.
            _mainWinGameTitleText = w.GetFirstGroup().AddButton("GameTitle", Button.ButtonType.Text, "Box", "Klondike", 260f, 135f, 340f, 35f);
            if (_mainWinGameTitleText != null)
            {
                _mainWinGameTitleText.SetFont("Main");
                _mainWinGameTitleText.SetTextColour(1f, 1f, 1f, 0.8f);
                _mainWinGameTitleText.SetTextScale(1.6f, 1.6f);
                _mainWinGameTitleText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                allAdded = false;
            }
            // One log line covers any number of missing widgets; the fields show which ones are
            // null.
            if (!allAdded)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Nulls the collection, the window and every widget field; the constructors call it before
        /// binding, and the build methods also reset their own fields before creating anything.
        /// </summary>
        public override void RemoveVars()
        {
            _collection = null;
            _mainWinWindow = null;
            _mainWinStatsBgText = null;
            _mainWinSolTextPicButton = null;
            _mainWinPlayButton = null;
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
            _mainWinCardsText = null;
            _mainWinGameTitleText = null;
        }
    }
}

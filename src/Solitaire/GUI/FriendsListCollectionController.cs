/*
 * Builds the friends-list screen as a GUI collection on a desktop and makes this controller the
 * controller of the resulting window. When given a Screens object, construction binds the
 * controller to it and takes its MWin and that MWin's _program. CreateCollection or
 * AddCollectionToDesktop then reads the MWin's screen layout and dispatches to one of five window
 * builders. Each builder creates a fixed 640 by 480 window and calls its matching widget builder.
 * Every builder writes the same shared widget fields, so they describe only the most recently
 * built window, and RemoveVars clears them all. The frame callbacks are empty and ButtonsCallback
 * returns false for any button.
 */
using System;
using Engine;
using Engine.GUI;


namespace Solitaire.GUI
{
    /// <summary>
    /// A CollectionController whose work is building the friends-list window; each build step both
    /// returns the object it made and records it in one of the public fields below.
    /// </summary>
    public class FriendsListCollectionController : CollectionController
    {
        // Vars
        public Program _program;
        /// <summary>
        /// The collection made by the last AddCollectionToDesktop call; reset to null at that
        /// call's start, so it stays null if the call fails.
        /// </summary>
        public Collection _collection;
        /// <summary>
        /// The MainWin window of the last window builder to run; each builder nulls it first, so a
        /// failed AddWindow leaves it null.
        /// </summary>
        public Window _mainWinWindow;
        /// <summary>
        /// Widget references from here down are overwritten by whichever widget builder ran last,
        /// whatever its layout; any widget whose creation failed stays null.
        /// </summary>
        public Button _mainWinFriendsTitleButton;
        public Button _mainWinFriendsBgButton;
        /// <summary>
        /// The only widget added with AddTabPanel rather than AddButton; taking the four numbers
        /// given as x, y, width and height, it lies inside the FriendsBg box in every layout.
        /// </summary>
        public TabPanel _mainWinFriendsTabPanel;
        /// <summary>
        /// A Choice-type button, unlike the other widgets, which are PushButtons; it is created
        /// with empty text.
        /// </summary>
        public Button _mainWinSetChoice;
        public Button _mainWinBackButton;
        public Button _mainWinSetInfoButton;


        /// <summary>
        /// Passes mwin to the base, clears every widget reference, and when screens is given binds
        /// through SetScreensVar, which sets _mwin from screens.
        /// </summary>
        public FriendsListCollectionController(MWin mwin, Screens screens)
            : base(mwin, screens)
        {
            // Nulled before anything else so _program stays null unless an MWin is found below.
            _program = null;
            RemoveVars();
            if (screens != null)
                SetScreensVar(screens);
            // When screens is null this is the only place _program can be set, and it depends on
            // whatever _mwin the base constructor left.
            if (_mwin != null)
                _program = _mwin._program;
        }
        /// <summary>
        /// Same sequence as the other constructor but without an MWin argument, so _program can
        /// come only from screens or from a _mwin the base sets.
        /// </summary>
        public FriendsListCollectionController(Screens screens)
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
        /// Binds this controller to screens and copies both its MWin and that MWin's _program; used
        /// by both constructors and by AddToScreens, so a later call rebinds to the new Screens.
        /// </summary>
        public void SetScreensVar(Screens screens)
        {
            // Precondition: screens and its MWin must both exist, because the lines below
            // dereference screens.GetMWin() without another check.
            Log.Assert((screens != null) && (screens.GetMWin() != null), "");
            SetScreens(screens);
            _mwin = screens.GetMWin();
            _program = _mwin._program;
        }
        /// <summary>
        /// Rebinds to screens first, then registers this controller under screenId and returns
        /// whatever AddScreen reports; the binding stays even when registration fails.
        /// </summary>
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            Log.Assert(screens != null, "");
            SetScreensVar(screens);
            return screens.AddScreen(screenId, this);
        }


        /// <summary>
        /// StartingCB, TickCB and RenderCB are empty overrides, so this screen does nothing on
        /// start, per tick or per render stage.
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
        /// Returns false for every button and callback info, so no press on Back, SetInfo or the
        /// Set choice is acted on here.
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            return false;
        }


        /// <summary>
        /// Builds the collection on mwinp's own desktop and turns the result into a bool: true only
        /// when AddCollectionToDesktop returned a collection.
        /// </summary>
        public override bool CreateCollection(MWin mwinp)
        {
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return false;
            }
            // If GetDesktop() returns null here, AddCollectionToDesktop's fallback asks mwinp for
            // the same desktop again, logs and returns null, so this returns false.
            Collection c = AddCollectionToDesktop(mwinp, mwinp.GetDesktop());
            if (c == null)
                return false;
            return true;
        }
        /// <summary>
        /// Adds a collection named FriendsList to desktop, or to mwinp's desktop when desktop is
        /// null, and fills it with the MainWin window built for mwinp's current screen layout.
        /// Returns the collection, also stored in _collection, or null when the MWin, the desktop
        /// or the new collection is missing.
        /// </summary>
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            // Cleared first so every early return below leaves _collection null rather than
            // pointing at an older collection.
            _collection = null;
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return null;
            }
            Desktop d;
            if (desktop != null)
                d = desktop;
            else
            {
                d = mwinp.GetDesktop();
                if (d == null)
                {
                    Log.Error("Could not get default desktop");
                    return null;
                }
            }

            bool r;
            // A null result is the one failure handled at this level; it logs and returns null
            // with _collection still null.
            Collection c = d.AddCollection("FriendsList");
            if (c != null)
            {
                // r records whether a layout branch has already built the window, so the catch-all
                // at the end runs only when none of the tested layouts matched.
                r = false;

                // The collection first takes mwinp's layout, but each builder calls
                // SetScreenLayout again with its own value; the Normal builder sets
                // Program.Layout.Desktop, so a Normal layout ends with the collection marked
                // Desktop.
                c.SetScreenLayout(mwinp.GetScreenLayout());

                // Normal
                if (mwinp.GetScreenLayout() == Program.Layout.Normal)
                {
                    AddMainWinWindowToCollectionNormal(c);
                    r = true;
                }
                // iPhone portrait
                if (mwinp.GetScreenLayout() == Program.Layout.PhonePortrait)
                {
                    AddMainWinWindowToCollectionIPhonePortrait(c);
                    r = true;
                }
                // iPhone landscape
                if (mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape)
                {
                    AddMainWinWindowToCollectionIPhoneLandscape(c);
                    r = true;
                }
                // iPad portrait
                if (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
                {
                    AddMainWinWindowToCollectionIPadPortrait(c);
                    r = true;
                }
                // iPad landscape
                if (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
                {
                    AddMainWinWindowToCollectionIPadLandscape(c);
                    r = true;
                }
                // iPad portrait, default to iPhone
                if ((!r) && (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait))
                {
                    AddMainWinWindowToCollectionIPhonePortrait(c);
                    r = true;
                }

                // iPad landscape, default to iPhone
                if ((!r) && (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape))
                {
                    AddMainWinWindowToCollectionIPhoneLandscape(c);
                    r = true;
                }
                // Catch-all: any layout other than the five tested above gets the Normal window.
                if (!r)
                {
                    AddMainWinWindowToCollectionNormal(c);
                    r = true;
                }
            }
            else
            {
                Log.Error("Could not create collection 'FriendsList'");
                return null;
            }

            // Store
            _collection = c;
            // The builder's Window result is not checked, so the collection is stored and returned
            // even when its MainWin window could not be added.
            return c;
        }
        /// <summary>
        /// Rebuilds only the widgets on an existing window w, choosing the widget builder by layout
        /// with the same order and Normal catch-all as AddCollectionToDesktop. It changes neither
        /// the collection's layout nor the window's controller.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            if (w == null)
            {
                Log.ErrorDoesNotExist(null);
                return false;
            }
            // r tracks only whether a branch ran, not whether its builder succeeded, so any
            // non-null w yields true; with PhoneLandscape, for example, the third branch sets r
            // even if every AddButton call failed.
            bool r = false;
            if (layout == Program.Layout.Normal)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                r = true;
            }
            if (layout == Program.Layout.PhonePortrait)
            {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                r = true;
            }
            if (layout == Program.Layout.PhoneLandscape)
            {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                r = true;
            }
            if (layout == Program.Layout.TabletPortrait)
            {
                AddMainWinWindowButtonsToWindowIPadPortrait(w);
                r = true;
            }
            if (layout == Program.Layout.TabletLandscape)
            {
                AddMainWinWindowButtonsToWindowIPadLandscape(w);
                r = true;
            }
            if ((!r) && (layout == Program.Layout.TabletPortrait))
            {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                r = true;
            }
            if ((!r) && (layout == Program.Layout.TabletLandscape))
            {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                r = true;
            }
            // Layouts outside the five tested values fall back to the Normal widget set.
            if (!r)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                r = true;
            }
            return r;
        }


        /// <summary>
        /// Creates the Normal-layout MainWin window in c: a non-moveable 640 by 480 window at the
        /// origin with no title bar, hide or extra button, filled with the Normal widget set and
        /// given this controller. Returns the window, or null if c would not add it; c must be
        /// non-null, as it is dereferenced without a check.
        /// </summary>
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            _mainWinWindow = null;
            // The four other window builders use an identical CreateInfo; only the layout value
            // and the widget builder they call differ.
            Window.CreateInfo wci = new Window.CreateInfo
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
            // Marks c as Desktop rather than Normal, replacing the layout AddCollectionToDesktop
            // set just before.
            c.SetScreenLayout(Program.Layout.Desktop);
            // The window name MainWin is the same in every layout.
            _mainWinWindow = c.AddWindow("MainWin", in wci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            // A widget failure is only logged: the window is still given this controller and
            // returned, possibly with some widget fields null.
            if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
                Log.Error("Could not add buttons to window");
            // In every window builder the controller is set last, after the widgets exist.
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }
        /// <summary>
        /// Adds the six Normal-layout widgets to w's first group in a fixed order: title,
        /// background box, tab panel, Set choice, Back and SetInfo. Each creation failure clears r
        /// but does not stop the later ones, so the result is false if any one failed while the
        /// rest may still exist.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            // All six fields are nulled before the null check on w, so a call with no window also
            // forgets the widgets of any earlier build.
            _mainWinFriendsTitleButton = null;
            _mainWinFriendsBgButton = null;
            _mainWinFriendsTabPanel = null;
            _mainWinSetChoice = null;
            _mainWinBackButton = null;
            _mainWinSetInfoButton = null;
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }
            bool r = true;

            // The friends title bar box
            _mainWinFriendsTitleButton = w.GetFirstGroup().AddButton("FriendsTitle", Button.ButtonType.PushButton, "Back2", "CONNECTED FRIENDS", 125.0f, 4.0f, 390.0f, 36.0f);
            // Taking the last four numbers as x, y, width and height, the title is centred in the
            // 640-wide window: 125 + 390 + 125 = 640, spanning y 4 to 40.
            if (_mainWinFriendsTitleButton != null)
            {
                _mainWinFriendsTitleButton.SetFont("Main");
                _mainWinFriendsTitleButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.75f);
                _mainWinFriendsTitleButton.SetTextScale(1.3f, 1.42f);
                _mainWinFriendsTitleButton.SetTextAlign(Font.TextAlign.Center);
                // Only the Normal builder sets language tokens, on this title and on Back; the
                // other layouts keep the literal texts passed to AddButton.
                _mainWinFriendsTitleButton.SetTextLanguageToken("FriendsList_FriendsTitle");
            }
            else r = false;

            // The friends name box
            _mainWinFriendsBgButton = w.GetFirstGroup().AddButton("FriendsBg", Button.ButtonType.PushButton, "Back2", "", 125.0f, 45.0f, 390.0f, 385.0f);
            // The background box reuses the title's x and width so the two line up, starting 5
            // below the title's bottom edge (4 + 36 + 5 = 45) and reaching y 430.
            if (_mainWinFriendsBgButton != null)
            {
                _mainWinFriendsBgButton.SetFont("Main");
                _mainWinFriendsBgButton.SetTextColour(0.0f, 0.0f, 0.0f, 0.7f);
                _mainWinFriendsBgButton.SetTextScale(0.9f, 1.8f);
                _mainWinFriendsBgButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The friends tab panel
            _mainWinFriendsTabPanel = w.GetFirstGroup().AddTabPanel("Friends", "MWIN_TEXBUT_NONE", 140.0f, 90.0f, 360.0f, 270.0f);
            // The tab panel sits inside the box with a 15 margin on each side (140 - 125 = 15, 515
            // - 500 = 15), its bottom at 90 + 270 = 360 against the box's 430.
            if (_mainWinFriendsTabPanel != null)
            {
                _mainWinFriendsTabPanel.SetFont("Main");
                _mainWinFriendsTabPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFriendsTabPanel.SetTextScale(1.0f, 1.0f);
                _mainWinFriendsTabPanel.SetTextAlign(Font.TextAlign.Left);
            }
            else r = false;

            // The set choices
            _mainWinSetChoice = w.GetFirstGroup().AddButton("Set", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 217.50f, 55.0f, 205.0f, 30.0f);
            // Centred like the title, at (640 - 205) / 2 = 217.5, and placed between the box top
            // at 45 and the panel top at 90.
            if (_mainWinSetChoice != null)
            {
                _mainWinSetChoice.SetFont("Main");
                _mainWinSetChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSetChoice.SetTextScale(1.0f, 1.0f);
                _mainWinSetChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The back button
            _mainWinBackButton = w.GetFirstGroup().AddButton("Back", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Back", 264.0f, 435.0f, 112.0f, 41.0f);
            // Centred below the box at (640 - 112) / 2 = 264, spanning y 435 to 476 within the 480
            // height.
            if (_mainWinBackButton != null)
            {
                _mainWinBackButton.SetFont("Main");
                _mainWinBackButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBackButton.SetTextScale(1.0f, 1.0f);
                _mainWinBackButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinBackButton.SetTextLanguageToken("Common_ButtonGoBack");
            }
            else r = false;

            // The set info button
            _mainWinSetInfoButton = w.GetFirstGroup().AddButton("SetInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 480.0f, 55.0f, 20.0f, 30.0f);
            // The 20-wide ? button ends at 480 + 20 = 500, the panel's right edge, level with the
            // Set choice at y 55.
            if (_mainWinSetInfoButton != null)
            {
                _mainWinSetInfoButton.SetFont("Main");
                _mainWinSetInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSetInfoButton.SetTextScale(1.0f, 1.0f);
                _mainWinSetInfoButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;


            // Sanity check
            if (!r)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }


        /// <summary>
        /// Same shape as the Normal window builder, but marks c as PhonePortrait and calls the
        /// phone-portrait widget builder.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
        {
            _mainWinWindow = null;
            Window.CreateInfo wci = new Window.CreateInfo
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
            c.SetScreenLayout(Program.Layout.PhonePortrait);
            _mainWinWindow = c.AddWindow("MainWin", in wci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
                Log.Error("Could not add buttons to window");
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }
        /// <summary>
        /// Phone-portrait widget set: the box nearly fills the window, the Set choice runs across
        /// the top, and Back and ? share the bottom row. Reset, order and failure rules match the
        /// Normal builder, and Set, Back and ? also get UseStandardHeight(true).
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
        {
            _mainWinFriendsTitleButton = null;
            _mainWinFriendsBgButton = null;
            _mainWinFriendsTabPanel = null;
            _mainWinSetChoice = null;
            _mainWinBackButton = null;
            _mainWinSetInfoButton = null;
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }
            bool r = true;

            // The friends title bar box
            _mainWinFriendsTitleButton = w.GetFirstGroup().AddButton("FriendsTitle", Button.ButtonType.PushButton, "Back2", "CONNECTED FRIENDS", 125.0f, 4.0f, 390.0f, 36.0f);
            // The title's position and size match the Normal layout here, in phone landscape and
            // in tablet portrait; only tablet landscape widens it.
            if (_mainWinFriendsTitleButton != null)
            {
                _mainWinFriendsTitleButton.SetFont("Main");
                _mainWinFriendsTitleButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.75f);
                _mainWinFriendsTitleButton.SetTextScale(1.3f, 1.42f);
                _mainWinFriendsTitleButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The friends name box
            _mainWinFriendsBgButton = w.GetFirstGroup().AddButton("FriendsBg", Button.ButtonType.PushButton, "Back2", "", 5.0f, 5.0f, 630.0f, 425.0f);
            // The box leaves a 5 margin on the left, right and top: 5 + 630 + 5 = 640, with its
            // bottom at 5 + 425 = 430.
            if (_mainWinFriendsBgButton != null)
            {
                _mainWinFriendsBgButton.SetFont("Main");
                _mainWinFriendsBgButton.SetTextColour(0.0f, 0.0f, 0.0f, 0.7f);
                _mainWinFriendsBgButton.SetTextScale(0.9f, 1.8f);
                _mainWinFriendsBgButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The friends tab panel
            _mainWinFriendsTabPanel = w.GetFirstGroup().AddTabPanel("Friends", "MWIN_TEXBUT_NONE", 15.0f, 60.0f, 610.0f, 360.0f);
            // The panel spans 15 to 625 across and 60 to 420 down, 10 inside the box on the left,
            // right and bottom.
            if (_mainWinFriendsTabPanel != null)
            {
                _mainWinFriendsTabPanel.SetFont("Main");
                _mainWinFriendsTabPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFriendsTabPanel.SetTextScale(0.9f, 0.9f);
                _mainWinFriendsTabPanel.SetTextAlign(Font.TextAlign.Left);
            }
            else r = false;

            // The set choices
            _mainWinSetChoice = w.GetFirstGroup().AddButton("Set", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 15.0f, 10.0f, 610.0f, 45.0f);
            // The Set choice spans the panel's full width (15 to 625) in the strip from y 10 to
            // 55, just above the panel.
            if (_mainWinSetChoice != null)
            {
                _mainWinSetChoice.UseStandardHeight(true);
                _mainWinSetChoice.SetFont("Main");
                _mainWinSetChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSetChoice.SetTextScale(0.9f, 0.9f);
                _mainWinSetChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The back button
            _mainWinBackButton = w.GetFirstGroup().AddButton("Back", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Back", 240.0f, 430.0f, 160.0f, 45.0f);
            // Back is centred at (640 - 160) / 2 = 240, in the bottom row from y 430 to 475.
            if (_mainWinBackButton != null)
            {
                _mainWinBackButton.UseStandardHeight(true);
                _mainWinBackButton.SetFont("Main");
                _mainWinBackButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBackButton.SetTextScale(1.0f, 1.0f);
                _mainWinBackButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The set info button
            _mainWinSetInfoButton = w.GetFirstGroup().AddButton("SetInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 570.0f, 430.0f, 55.0f, 45.0f);
            // The ? button's right edge, 570 + 55 = 625, lines up with the panel's right edge on
            // the same row as Back.
            if (_mainWinSetInfoButton != null)
            {
                _mainWinSetInfoButton.UseStandardHeight(true);
                _mainWinSetInfoButton.SetFont("Main");
                _mainWinSetInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSetInfoButton.SetTextScale(1.0f, 1.0f);
                _mainWinSetInfoButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;


            // Sanity check
            if (!r)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }


        /// <summary>
        /// Same shape as the Normal window builder, but marks c as PhoneLandscape and calls the
        /// phone-landscape widget builder.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
        {
            _mainWinWindow = null;
            Window.CreateInfo wci = new Window.CreateInfo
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
            c.SetScreenLayout(Program.Layout.PhoneLandscape);
            _mainWinWindow = c.AddWindow("MainWin", in wci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
                Log.Error("Could not add buttons to window");
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }
        /// <summary>
        /// Phone-landscape widget set: a narrower centred box, the Set choice and ? side by side at
        /// the top, and Back alone at the bottom. Reset, order and failure rules match the other
        /// widget builders.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
        {
            _mainWinFriendsTitleButton = null;
            _mainWinFriendsBgButton = null;
            _mainWinFriendsTabPanel = null;
            _mainWinSetChoice = null;
            _mainWinBackButton = null;
            _mainWinSetInfoButton = null;
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }
            bool r = true;

            // The friends title bar box
            _mainWinFriendsTitleButton = w.GetFirstGroup().AddButton("FriendsTitle", Button.ButtonType.PushButton, "Back2", "CONNECTED FRIENDS", 125.0f, 4.0f, 390.0f, 36.0f);
            if (_mainWinFriendsTitleButton != null)
            {
                _mainWinFriendsTitleButton.SetFont("Main");
                _mainWinFriendsTitleButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.75f);
                _mainWinFriendsTitleButton.SetTextScale(1.3f, 1.42f);
                _mainWinFriendsTitleButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The friends name box
            _mainWinFriendsBgButton = w.GetFirstGroup().AddButton("FriendsBg", Button.ButtonType.PushButton, "Back2", "", 70.0f, 5.0f, 500.0f, 415.0f);
            // The box is centred with 70 on each side (70 + 500 + 70 = 640) and runs from y 5 to
            // 420.
            if (_mainWinFriendsBgButton != null)
            {
                _mainWinFriendsBgButton.SetFont("Main");
                _mainWinFriendsBgButton.SetTextColour(0.0f, 0.0f, 0.0f, 0.7f);
                _mainWinFriendsBgButton.SetTextScale(0.9f, 1.8f);
                _mainWinFriendsBgButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The friends tab panel
            _mainWinFriendsTabPanel = w.GetFirstGroup().AddTabPanel("Friends", "MWIN_TEXBUT_NONE", 82.5f, 80.0f, 475.0f, 335.0f);
            // The fractional x keeps the panel centred: 82.5 + 475 + 82.5 = 640; it ends at y 415,
            // 5 above the box bottom.
            if (_mainWinFriendsTabPanel != null)
            {
                _mainWinFriendsTabPanel.SetFont("Main");
                _mainWinFriendsTabPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFriendsTabPanel.SetTextScale(0.9f, 0.9f);
                _mainWinFriendsTabPanel.SetTextAlign(Font.TextAlign.Left);
            }
            else r = false;

            // The set choices
            _mainWinSetChoice = w.GetFirstGroup().AddButton("Set", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 155.0f, 10.0f, 330.0f, 45.0f);
            // Centred at (640 - 330) / 2 = 155, ending at x 485 with a 30 gap before the ? button
            // at 515.
            if (_mainWinSetChoice != null)
            {
                _mainWinSetChoice.UseStandardHeight(true);
                _mainWinSetChoice.SetFont("Main");
                _mainWinSetChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSetChoice.SetTextScale(0.9f, 0.9f);
                _mainWinSetChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The back button
            _mainWinBackButton = w.GetFirstGroup().AddButton("Back", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Back", 245.0f, 430.0f, 150.0f, 45.0f);
            // Centred at (640 - 150) / 2 = 245, from y 430 to 475.
            if (_mainWinBackButton != null)
            {
                _mainWinBackButton.UseStandardHeight(true);
                _mainWinBackButton.SetFont("Main");
                _mainWinBackButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBackButton.SetTextScale(1.0f, 1.0f);
                _mainWinBackButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The set info button
            _mainWinSetInfoButton = w.GetFirstGroup().AddButton("SetInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 515.0f, 10.0f, 40.0f, 45.0f);
            if (_mainWinSetInfoButton != null)
            {
                _mainWinSetInfoButton.UseStandardHeight(true);
                _mainWinSetInfoButton.SetFont("Main");
                _mainWinSetInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSetInfoButton.SetTextScale(1.0f, 1.0f);
                _mainWinSetInfoButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;


            // Sanity check
            if (!r)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }


        /// <summary>
        /// Same shape as the Normal window builder, but marks c as TabletPortrait and calls the
        /// tablet-portrait widget builder.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
        {
            _mainWinWindow = null;
            Window.CreateInfo wci = new Window.CreateInfo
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
            c.SetScreenLayout(Program.Layout.TabletPortrait);
            _mainWinWindow = c.AddWindow("MainWin", in wci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
                Log.Error("Could not add buttons to window");
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }
        /// <summary>
        /// Tablet-portrait widget set: the Normal arrangement with a shorter box, a panel from y 85
        /// to 375, smaller panel and Set text, a 30-high Back, a 40-wide ? and UseStandardHeight on
        /// Set, Back and ?. Reset, order and failure rules match the other widget builders.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
        {
            _mainWinFriendsTitleButton = null;
            _mainWinFriendsBgButton = null;
            _mainWinFriendsTabPanel = null;
            _mainWinSetChoice = null;
            _mainWinBackButton = null;
            _mainWinSetInfoButton = null;
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }
            bool r = true;

            // The friends title bar box
            _mainWinFriendsTitleButton = w.GetFirstGroup().AddButton("FriendsTitle", Button.ButtonType.PushButton, "Back2", "CONNECTED FRIENDS", 125.0f, 4.0f, 390.0f, 36.0f);
            if (_mainWinFriendsTitleButton != null)
            {
                _mainWinFriendsTitleButton.SetFont("Main");
                _mainWinFriendsTitleButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.75f);
                _mainWinFriendsTitleButton.SetTextScale(1.3f, 1.42f);
                _mainWinFriendsTitleButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The friends name box
            _mainWinFriendsBgButton = w.GetFirstGroup().AddButton("FriendsBg", Button.ButtonType.PushButton, "Back2", "", 125.0f, 45.0f, 390.0f, 340.0f);
            // The box ends at 45 + 340 = 385, 45 higher than in the Normal layout.
            if (_mainWinFriendsBgButton != null)
            {
                _mainWinFriendsBgButton.SetFont("Main");
                _mainWinFriendsBgButton.SetTextColour(0.0f, 0.0f, 0.0f, 0.7f);
                _mainWinFriendsBgButton.SetTextScale(0.9f, 1.8f);
                _mainWinFriendsBgButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The friends tab panel
            _mainWinFriendsTabPanel = w.GetFirstGroup().AddTabPanel("Friends", "MWIN_TEXBUT_NONE", 140.0f, 85.0f, 360.0f, 290.0f);
            // The panel spans y 85 to 375, 10 above the box bottom, with the same 15 side margins
            // as the Normal layout.
            if (_mainWinFriendsTabPanel != null)
            {
                _mainWinFriendsTabPanel.SetFont("Main");
                _mainWinFriendsTabPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFriendsTabPanel.SetTextScale(0.9f, 0.9f);
                _mainWinFriendsTabPanel.SetTextAlign(Font.TextAlign.Left);
            }
            else r = false;

            // The set choices
            _mainWinSetChoice = w.GetFirstGroup().AddButton("Set", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 217.50f, 55.0f, 205.0f, 30.0f);
            if (_mainWinSetChoice != null)
            {
                _mainWinSetChoice.UseStandardHeight(true);
                _mainWinSetChoice.SetFont("Main");
                _mainWinSetChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSetChoice.SetTextScale(0.9f, 0.9f);
                _mainWinSetChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The back button
            _mainWinBackButton = w.GetFirstGroup().AddButton("Back", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Back", 264.0f, 435.0f, 112.0f, 30.0f);
            if (_mainWinBackButton != null)
            {
                _mainWinBackButton.UseStandardHeight(true);
                _mainWinBackButton.SetFont("Main");
                _mainWinBackButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBackButton.SetTextScale(1.0f, 1.0f);
                _mainWinBackButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The set info button
            _mainWinSetInfoButton = w.GetFirstGroup().AddButton("SetInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 460.0f, 55.0f, 40.0f, 30.0f);
            // The ? button spans x 460 to 500, ending at the panel's right edge; the Set choice
            // ends at 217.5 + 205 = 422.5.
            if (_mainWinSetInfoButton != null)
            {
                _mainWinSetInfoButton.UseStandardHeight(true);
                _mainWinSetInfoButton.SetFont("Main");
                _mainWinSetInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSetInfoButton.SetTextScale(1.0f, 1.0f);
                _mainWinSetInfoButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;


            // Sanity check
            if (!r)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }

        
        /// <summary>
        /// Same shape as the Normal window builder, but marks c as TabletLandscape and calls the
        /// tablet-landscape widget builder.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
        {
            _mainWinWindow = null;
            Window.CreateInfo wci = new Window.CreateInfo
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
            c.SetScreenLayout(Program.Layout.TabletLandscape);
            _mainWinWindow = c.AddWindow("MainWin", in wci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
                Log.Error("Could not add buttons to window");
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }
        /// <summary>
        /// Tablet-landscape widget set: like tablet portrait but with the title and box widened to
        /// 400, 45-high Set, Back and ? buttons, and a 25-wide ?. Reset, order and failure rules
        /// match the other widget builders.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
        {
            _mainWinFriendsTitleButton = null;
            _mainWinFriendsBgButton = null;
            _mainWinFriendsTabPanel = null;
            _mainWinSetChoice = null;
            _mainWinBackButton = null;
            _mainWinSetInfoButton = null;
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }
            bool r = true;

            // The friends title bar box
            _mainWinFriendsTitleButton = w.GetFirstGroup().AddButton("FriendsTitle", Button.ButtonType.PushButton, "Back2", "CONNECTED FRIENDS", 120.0f, 4.0f, 400.0f, 36.0f);
            // The one layout that changes the title: 400 wide and centred at (640 - 400) / 2 =
            // 120.
            if (_mainWinFriendsTitleButton != null)
            {
                _mainWinFriendsTitleButton.SetFont("Main");
                _mainWinFriendsTitleButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.75f);
                _mainWinFriendsTitleButton.SetTextScale(1.3f, 1.42f);
                _mainWinFriendsTitleButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The friends name box
            _mainWinFriendsBgButton = w.GetFirstGroup().AddButton("FriendsBg", Button.ButtonType.PushButton, "Back2", "", 120.0f, 45.0f, 400.0f, 345.0f);
            // The box shares the title's x and width and runs from y 45 to 390.
            if (_mainWinFriendsBgButton != null)
            {
                _mainWinFriendsBgButton.SetFont("Main");
                _mainWinFriendsBgButton.SetTextColour(0.0f, 0.0f, 0.0f, 0.7f);
                _mainWinFriendsBgButton.SetTextScale(0.9f, 1.8f);
                _mainWinFriendsBgButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The friends tab panel
            _mainWinFriendsTabPanel = w.GetFirstGroup().AddTabPanel("Friends", "MWIN_TEXBUT_NONE", 140.0f, 95.0f, 360.0f, 285.0f);
            // The panel is inset 20 from each box side (140 - 120 and 520 - 500) and ends at y
            // 380, 10 above the box bottom.
            if (_mainWinFriendsTabPanel != null)
            {
                _mainWinFriendsTabPanel.SetFont("Main");
                _mainWinFriendsTabPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFriendsTabPanel.SetTextScale(0.9f, 0.9f);
                _mainWinFriendsTabPanel.SetTextAlign(Font.TextAlign.Left);
            }
            else r = false;

            // The set choices
            _mainWinSetChoice = w.GetFirstGroup().AddButton("Set", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 217.50f, 55.0f, 205.0f, 45.0f);
            // Same x and width as the tablet-portrait Set choice, but 45 high, spanning y 55 to
            // 100 and overlapping the panel top at 95.
            if (_mainWinSetChoice != null)
            {
                _mainWinSetChoice.UseStandardHeight(true);
                _mainWinSetChoice.SetFont("Main");
                _mainWinSetChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSetChoice.SetTextScale(0.9f, 0.9f);
                _mainWinSetChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The back button
            _mainWinBackButton = w.GetFirstGroup().AddButton("Back", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Back", 264.0f, 435.0f, 112.0f, 45.0f);
            // Back spans y 435 to 480, reaching the bottom of the 480-high window.
            if (_mainWinBackButton != null)
            {
                _mainWinBackButton.UseStandardHeight(true);
                _mainWinBackButton.SetFont("Main");
                _mainWinBackButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBackButton.SetTextScale(1.0f, 1.0f);
                _mainWinBackButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;

            // The set info button
            _mainWinSetInfoButton = w.GetFirstGroup().AddButton("SetInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 475.0f, 55.0f, 25.0f, 45.0f);
            // The 25-wide ? ends at 475 + 25 = 500, the panel's right edge.
            if (_mainWinSetInfoButton != null)
            {
                _mainWinSetInfoButton.UseStandardHeight(true);
                _mainWinSetInfoButton.SetFont("Main");
                _mainWinSetInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSetInfoButton.SetTextScale(1.0f, 1.0f);
                _mainWinSetInfoButton.SetTextAlign(Font.TextAlign.Center);
            }
            else r = false;


            // Sanity check
            if (!r)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }

 
        /// <summary>
        /// Nulls the collection, the window and all six widget references; it leaves _program alone
        /// and calls nothing on the objects it drops. Both constructors call it before binding to
        /// Screens, so every field starts null.
        /// </summary>
        public override void RemoveVars()
        {
            _collection = null;
            _mainWinWindow = null;
            _mainWinFriendsTitleButton = null;
            _mainWinFriendsBgButton = null;
            _mainWinFriendsTabPanel = null;
            _mainWinSetChoice = null;
            _mainWinBackButton = null;
            _mainWinSetInfoButton = null;
        }
    }
}

/*
 * MainCC runs the solitaire main menu. It sets up the menu buttons for each platform and hands the
 * content area to the game, rules, stats or scores controller chosen by the stored McType. It
 * starts, continues and quits games through the shared gen object. StartingCB runs before the
 * screen is shown and calls DoStartingCB, which picks the game from the options, lays out the
 * panels, loads graphics and runs one tick. Presses that switch screens or rebuild graphics only
 * record a ButtonCommand, which the next TickCB carries out. Static logo fields keep the title
 * fade cycle running across visits to the screen.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using Engine;
using Engine.GUI;
using BrasaRix.GameAdsGUI;

namespace Solitaire.GUI
{
    using Solitaire.Core;
    using BrasaRix;
    using static Engine.Misc;
    using static Engine.Font;
    using BrasaRix.RecommendGUI;
    using static Core.SolScreens;
    using BrasaRix.Modules;
    using BrasaRix.Cards.GUI;

    /// <summary>Class MainCC.</summary>
    public class MainCC : MainCollectionController
    {
        /// <summary>Types.</summary>
        private const int NUM_SHOW_TYPES = 4;

        /// <summary>
        /// Drives the logo cycle in UpdateTitleTextButton. The angle step per frame is the frame
        /// time times 2 divided by this value, and the fade alpha is the throb value times this
        /// value, capped at 1.
        /// </summary>
        private const float LOGO_CHANGE_TIME = 15f;           // In seconds.

        /// <summary>Types.</summary>
        public enum ButtonCommand
        {
            /// <summary>
            /// Unset means no command is waiting. TickCB checks for any other value on the next
            /// frame, clears it and runs the matching handler.
            /// </summary>
            Unset = 0,
            NewGame,
            ContinueGame,
            ChangePlayer,
            Options,
            MobileMenu,
            GoToTelrilia,
            Exit
        }

        /// <summary>Variables.</summary>
        private Solitaire.Core.SolGame _game;
        /// <summary>
        /// Shared game-rules object. It is fetched again in StartingCB and asserted non-null there
        /// and in the constructor.
        /// </summary>
        private GenClass _gen;
        /// <summary>
        /// Scroll offset of the games panel, saved in GamesPanelPositionUpdated. -1 means none has
        /// been saved yet, and SetupPanelsForCurGame restores the scroll only when this is 0 or
        /// more.
        /// </summary>
        private int _gamesPanelDisplayPos;
        /// <summary>
        /// "New" marker picture. CreateGraphics loads it only when at least one button qualifies,
        /// and RenderCB draws it over one button at most per frame.
        /// </summary>
        private Picture _newEpic;
        /// <summary>
        /// Created the first time DoTickCB needs the New Game shimmer, then reused on every later
        /// tick.
        /// </summary>
        private ThrobVar _newButtonThrob;
        /// <summary>
        /// Starts false and is set to true once in StartGame, the first time a normal game starts
        /// while the menu screens are off.
        /// </summary>
        private bool _sgShowedPopup;
        /// <summary>
        /// Command waiting for TickCB. ButtonsCallback sets it, and DoStartingCB and TickCB reset
        /// it to Unset.
        /// </summary>
        private ButtonCommand _buttonCommand;
        /// <summary>
        /// Run counts the user must reach before the share marker (20) or the DLC marker (30) can
        /// appear.
        /// </summary>
        private const int NUMBER_RUNS_BEFORE_SHOWING_SHARE_NEW_PICTURE = 20;
        private const int NUMBER_RUNS_BEFORE_SHOWING_DLC_NEW_PICTURE = 30;

        /// <summary>
        /// Set by ShareCB once the unlock popup has been shown. After that,
        /// ShouldShowNewPictureOnShareButton returns false for the rest of this controller's life.
        /// </summary>
        private bool _showedSharePopup;
        /// <summary>
        /// Set when the user goes on to the recommend screen. StartingCB then counts verified
        /// contacts on each return to this screen until the unlock happens.
        /// </summary>
        private bool _wentToShareScreen;
        /// <summary>
        /// Unscaled area of the title button on mobile. Caching it lets later layouts scale from
        /// the original size instead of scaling an area that was already scaled.
        /// </summary>
        private Dimension? _titleArea;
        /// <summary>
        /// Created on first need by CreateGameAdsIfNeeded and kept for later share and other-games
        /// visits.
        /// </summary>
        private GameAds _gameAds;

        /// <summary>
        /// Time after which TickCB applies the games panel selection. Null means no update is
        /// waiting.
        /// </summary>
        private DateTime? _gamesPanelPosUpdateTime;

        /// <summary>
        /// Size of the "new" marker for each screen layout value. All four arrays have five entries
        /// and are indexed together in RenderNewButton.
        /// </summary>
        private readonly float[] markerWidths = new float[] { 40f, 90f, 60f, 60f, 50f };
        private readonly float[] markerHeights = new float[] { 30f, 50f, 70f, 35f, 50f };
        private readonly float[] markerWidthDivisors = new float[] { 1.5f, 1.2f, 1.2f, 1.2f, 1.5f };
        private readonly float[] markerHeightDivisors = new float[] { 2.5f, 2.5f, 3.2f, 2.5f, 2.5f };

        /// <summary>
        /// The last two throb values: [0] is the previous frame and [1] the frame before it. They
        /// are compared with the current value to find a local minimum. Because the field is
        /// static, the cycle carries on across instances and screen visits.
        /// </summary>
        private static float[] _logoPrevVal = new float[2];
        /// <summary>
        /// Starting angle of 180 degrees in radians. It is set again on the first setup so the logo
        /// starts partway into its cycle.
        /// </summary>
        private static float _logoAng = 180 * Engine.Math.DegToRad;
        /// <summary>
        /// Which logo is shown: 0 is the title texture and 1 is the text picture. It flips between
        /// the two with 1 - n.
        /// </summary>
        private static int _logoTexToUse = 0;
        /// <summary>
        /// Logo index last attached to the button. -1 matches neither 0 nor 1, so the next update
        /// always attaches a picture.
        /// </summary>
        private static int _logoLastTexToUse = -1;
        /// <summary>
        /// True until the first DoStartingCB. That call seeds the logo angle, the random starting
        /// logo and the value history.
        /// </summary>
        private static bool _logoFirstCall = true;

        /// <summary>
        /// Set in StartingCB to true on desktop when the legacy interface option is off. It turns
        /// off the button-width equalising in DoStartingCB and feeds UsingConsoleLayout.
        /// </summary>
        private bool _isConsoleLayout;
        /// <summary>
        /// When true, MenuButtonPressed closes the console menu and opens options instead of
        /// opening a menu.
        /// </summary>
        private bool _consoleMenuPopupShown;

        ////************************************************************************************
        public MainCC(SolGame game, MWin mwinP, Engine.GUI.Screens screensP) : base(mwinP, screensP)
        {
            // The gen object is taken from the game at once, and the assert below catches a game
            // that has none yet.
            _game = game;

            _gen = _game.GetGen();
            Log.Assert(_gen != null, "No gen.");

            // Starts with no command waiting, no saved panel scroll and no popup shown. TickCB and
            // SetupPanelsForCurGame rely on these values.
            _buttonCommand = ButtonCommand.Unset;
            _gamesPanelDisplayPos = -1;
            _sgShowedPopup = false;
        }

        /// <summary>Returns the game.</summary>
        /// <returns>A CoreGame.</returns>
        private SolGame GetGame()
        {
            return _game;
        }

        ////*********************************************************************************************
        /// <summary>Starting callback. This gets called before this screen is shown (after graphics loaded).</summary>
        /// <param name="extraData">Parameter.</param>
        public override void StartingCB(Object extraData)
        {
            // Fetched again on every start, so setup always uses the game's current gen rather
            // than the one held since construction.
            _gen = _game.GetGen();
            Log.Assert(_gen != null, "No genp.");

            // Check game is ok (if restoring saved user can be set differently).
            if (_gen.CurrentGame < 0 || _gen.CurrentGame >= _gen.GG_NUM_GAMES)
            {
                _gen.SetGame(0);
            }

            // Decides the layout for this visit. It must be set before DoStartingCB, whose
            // button-width code is skipped for the console layout.
            _isConsoleLayout = Platform.IsDesktop() && !_game.GetUserOptions(false).Misc.UseLegacyInterface;

            // Runs before DoStartingCB so that ClickedShareButton is up to date before
            // CreateGraphics decides whether to load the "new" marker.
            CheckClickShareButtonDate();

            // Only after a visit to the share screen, and while the game is still locked, are
            // verified contacts counted. The nullable count compares false when null, so a null
            // result never unlocks.
            var gotUnlockFromRecommend = false;
            if (_wentToShareScreen && !_game.GetUserExtraData(false).AlgerianPatienceUnlocked)
            {
                var contacts = new Contacts(_program, _game.GetProgram()._encryption);
                var numConts = contacts?.GetNumberOfVerifiedContacts();
                if (numConts >= 2)
                {
                    // Two or more verified contacts unlock the game. The game list is rebuilt at
                    // once so the panels built by DoStartingCB below include it.
                    gotUnlockFromRecommend = true;
                    _game.GetUserExtraData(false).AlgerianPatienceUnlocked = (BoolOneByte)true;
                    _gen.GamesSetupCurrentGames();
                }
            }

            FavsSort();
            FavsCheckOk();

            // Builds the whole menu. The popups below are shown only after this, so they appear
            // over a complete screen.
            DoStartingCB(true);

            if (gotUnlockFromRecommend)
            {
                // Any popup left from setup is closed first, so the unlock message is the one that
                // is visible.
                if (_mwin.PopupIsOn())
                {
                    _mwin.PopupTurnOff();
                }

                _mwin.PopupMessage("Algerian patience has been unlocked!");
            }

            // One-time question for non-English languages. The flag is set before the popup opens,
            // so it is not asked again even if the popup is dismissed without an answer.
            if ((!_game.GetUserOptions(false).Misc.ShowedGameNamesNativeOrEnglishPopup) &&
                (!Languages.IsCurrentLanguageEnglish()) &&
                (!_mwin.PopupIsOn()))
            {
                _game.GetUserOptions(false).Misc.ShowedGameNamesNativeOrEnglishPopup = true;

                var txt = Languages.GetStringFromTokenWithArg("General_GameNamesMsg", Languages.GetCurrentLanguageNameNative());
                if (txt.HasContent())
                {
                    // A message ending in "." gets ":" instead, so it leads into the two language
                    // buttons shown with it.
                    if (txt.EndsWith("."))
                    {
                        txt = txt.Substring(0, txt.Length - 1) + ":";
                    }

                    // The Ok button shows the native language name and the other button shows
                    // "English".
                    _mwin.PopupChangeButtonTextsForNextPopup(Languages.GetCurrentLanguageNameNative(),
                        Languages.LSE("General_EnglishLanguage", "English", false)?.Text);
                    // Ok keeps native names. Any other result, including cancel, switches to
                    // English names. The game list is rebuilt and the menu set up again only when
                    // the setting really changed, so the panel shows the new names.
                    _mwin.PopupYesNo(null, txt, (result) =>
                    {
                        var prevShowNamesInEnglish = _game.GetUserOptions(false).Misc.ShowGameNamesInEnglish;

                        if (result == MWin.PopupResult.Ok)
                        {
                            _game.GetUserOptions(false).Misc.ShowGameNamesInEnglish = false;
                        }
                        else
                        {
                            _game.GetUserOptions(false).Misc.ShowGameNamesInEnglish = true;
                        }

                        if (_game.GetUserOptions(false).Misc.ShowGameNamesInEnglish != prevShowNamesInEnglish)
                        {
                            _gen.GamesSetupCurrentGames();
                            DoStartingCB(true);
                        }
                    });
                }
            }

            if (_mainWinDemoTimeButton != null)
            {
                _mainWinDemoTimeButton.Hide();
            }

            // With a controller, focus goes to Continue when a saved game enabled it
            // (SetupGameDetails ran during DoStartingCB), and otherwise to New Game.
            if (_mwin.IsControllerActive())
            {
                if (_mainWinContinueGameButton.IsEnabled())
                {
                    _mainWinContinueGameButton.SetFocusButtonForParentWindow();
                }
                else
                {
                    _mainWinNewGameButton.SetFocusButtonForParentWindow();
                }
            }
        }

        ////*********************************************************************************************
        /// <summary>The Main Callback. (Used for screens that don't require starting callback).</summary>
        public void DoStartingCB(bool fromStartingCb)
        {
            // Drops any command recorded before the screen was set up, so an old press is not run
            // on the next tick.
            _buttonCommand = ButtonCommand.Unset;

            _game.GetCards().RenderAllCardsNormal();

            // The bonus group is hidden only when its three main parts all exist. The background
            // is hidden too if it is present.
            if (_mainWinBonusNoteText != null &&
                _mainWinBonusInfoButton != null &&
                _mainWinBonusMarkerText != null)
            {
                _mainWinBonusNoteText.Hide();
                _mainWinBonusInfoButton.Hide();
                _mainWinBonusMarkerText.Hide();
                if (_mainWinBonusBgText != null)
                {
                    _mainWinBonusBgText.Hide();
                }
            }

            if (_mainWinChallengeButton != null)
            {
                _mainWinChallengeButton.Hide();
            }

            if (_mainWinCompeteButton != null)
            {
                _mainWinCompeteButton.Hide();
            }

            // When the OCM button exists it is hidden, and the other-games button takes the
            // Main_OtherGames label.
            if (_mainWinOCMButton != null)
            {
                _mainWinOCMButton.Hide();
                _mainWinOtherGamesButton.SetTextLanguageToken("Main_OtherGames");
            }

            if (_mainWinTabChoice != null)
            {
                if (_mainWinTabChoice != null) { _mainWinTabChoice.Hide(); }

                if (_mainWinGamesFavsPanel != null) { _mainWinGamesFavsPanel.Hide(); }
                if (_mainWinFavsAddDelButton != null) { _mainWinFavsAddDelButton.Hide(); }
            }

            // Setup questions buttons and game changing panels.
            _mainWinDebugButton?.Hide();
            // Selects the game stored in the options and fills the games panel. This must come
            // before SetupGameDetails, which reads the current game.
            SetupPanels();

            #region titles

            // TabCB returns false here, so the game details are always set up. When called from
            // StartingCB, that step also runs TypeCB and rebuilds the lower buttons.
            if (!TabCB())
            {
                SetupGameDetails(fromStartingCb);
            }

            // Loads the user graphics, including the title texture that SetupTitleTextButton
            // attaches on the next line.
            CreateGraphics();

            SetupTitleTextButton(_game, _mainWinSolTextPicButton, fromStartingCb, ref _titleArea);

            // The favourites panel takes the same area as the games panel, so switching between
            // them does not move the list.
            if (_mainWinGamesFavsPanel != null && _mainWinGamesPanel != null)
            {
                _mainWinGamesFavsPanel.SetOrigArea(_mainWinGamesPanel.GetOrigAreaCopy());
                _mainWinGamesFavsPanel.SetBackTexButToDefault();
            }

            if (_mainWinTypeChoice != null)
            {
                // Loads NUM_SHOW_TYPES entries from one token list and selects the stored McType.
                // The callback writes each new choice back as an sbyte.
                _mainWinTypeChoice.ChoiceSetStringsLanguageToken(NUM_SHOW_TYPES, "Main_TypeList");

                _mainWinTypeChoice.ChoiceSetSelAndUpdateCallback(
                    _game.GetUserOptions(false).Menus.McType,
                    (x) => _game.GetUserOptions(false).Menus.McType = (sbyte)x.ChoiceGetSel(),
                    false);
            }

            if (_mainWinPlayerChangeButton != null)
            {
                // Compact layouts (portrait tablet with a DLC button, portrait phone, and UWP)
                // show only the player name. Other layouts use the formatted Main_PlayerName text.
                // Both clear the second text line.
                if ((Platform.IsTablet() && _program.IsOrientationPortraitOrPortraitUpsideDown() && _mainWinDlcButton != null) ||
                    (Platform.IsPhone() && _program.IsOrientationPortraitOrPortraitUpsideDown()) ||
                    Platform.IsUWP())
                {
                    _mainWinPlayerChangeButton.Text = _game.GetUser(false).GetNameForDisplay(true);
                    _mainWinPlayerChangeButton.SetText2((string)null);
                }
                else
                {
                    var txt = Languages.GetStringFromTokenWithArg("Main_PlayerName", _game.GetUser(false).GetNameForDisplay(true));
                    _mainWinPlayerChangeButton.Text = txt;
                    _mainWinPlayerChangeButton.SetText2((string)null);
                }
            }

            if (Platform.IsUWP())
            {
                _mainWinOtherGamesButton?.Hide();

                if (!Platform.IsDesktop())
                {
                    // Checck this as while may be hidden better to align buttons to above one.
                    Log.Error("Buttons not updated for hiding other games button.");
                }
            }

            if (!_game.HasSharing())
            {
                _mainWinShareButton?.Hide();
            }

            // Make button sizes same.
            if (fromStartingCb && !_isConsoleLayout)
            {
                if (Platform.IsDesktop())
                {
                    // Measure all buttons and use the widest one for all.
                    var ddd = new List<Engine.GUI.Button>();
                    var b = _mainWinOptionsButton;
                    while (b != null)
                    {
                        if (b.IsShown())
                        {
                            ddd.Add(b);
                        }

                        if (b == _mainWinExitButton)
                        {
                            b = null;
                        }
                        else
                        {
                            b = b.GetNextButton();
                        }
                    }

                    // The group is sized by its texts, spaced and centred on its window. All of
                    // this uses the Options button's window, so it is skipped when that button has
                    // none.
                    if (ddd.Count > 0 && _mainWinOptionsButton != null && _mainWinOptionsButton.GetWindow() != null)
                    {
                        Button.DistributeWidthsUsingTextWidths(ddd);
                        var w = _mainWinOptionsButton.GetWindow();
                        w.SpaceGroupOfButtons(ddd, true, false);
                        Button.ReduceSpacingBetweenButtonsIfNeeded(ddd, LOGO_CHANGE_TIME);
                        w.CenterGroupOfButtons(ddd, true, false, 0.0f);
                    }

                    // Make three left buttons all same width.
                    var four = new List<Engine.GUI.Button>();
                    four.Add(_mainWinNewGameButton);
                    four.Add(_mainWinContinueGameButton);
                    four.Add(_mainWinQuitGameButton);
                    Button.DistributeWidthsUsingTextWidths(four);
                }
                else if (!Platform.IsPhone() && Platform.IsTablet())
                {
                    // The second tablet row below includes the share button, so a build without
                    // sharing logs that this layout needs updating.
                    if (!_game.HasSharing())
                    {
                        Log.ErrorNeedsUpdating();
                    }

                    var v = new List<Engine.GUI.Button>();
                    v.Add(_mainWinVideosButton);
                    v.Add(_mainWinAwardsButton);
                    v.Add(_mainWinOptionsButton);
                    Button.DistributeWidthsUsingTextWidths(v);

                    var s = new List<Engine.GUI.Button>();
                    s.Add(_mainWinShareButton);
                    s.Add(_mainWinTipsButton);
                    s.Add(_mainWinDlcButton);
                    s.Add(_mainWinAboutButton);
                    Button.DistributeWidthsUsingTextWidths(s);
                }
            }

            _program._graphics.SetViewportFullScreen();

            // Logo.
            if (_logoFirstCall)
            {
                _logoFirstCall = false;
                _logoAng = 180 * Engine.Math.DegToRad;      // Fade in give slide.
                // Picks a random starting logo: 0 (title texture) or 1 (text picture), the two
                // that UpdateTitleTextButton alternates between with 1 - n.
                _logoTexToUse = Utilities.RandomNumber(2);
                _logoPrevVal[0] = 0;
                _logoPrevVal[1] = 0;
            }
            else
            {
                // SetupTitleTextButton has just attached the title texture, which is wrong when
                // the current logo is 1. Setting -1 makes the DoTickCB call below attach the right
                // one.
                _logoLastTexToUse = -1;     // Force update.
            }

            // One tick here puts the content controller, the logo and the shimmer into their
            // first-frame state before the screen is drawn.
            DoTickCB();
            #endregion // titles

            if (!Utilities.IsObfuscationPresentOrNotNeeded(true))
            {
                _mainWinNewGameButton?.SetColour(Colour.Red);
            }
        }

        /// <summary>
        /// Shared by any screen that shows the title button. On mobile the cached area is scaled
        /// about its centre. For example, a 300-wide area at X 10 with a text ratio of 0.8 becomes
        /// 240 wide at X 40, keeping its centre at 160. The height is scaled by the narrow-screen
        /// ratio and, in portrait, by 1.2 more.
        /// </summary>
        internal static void SetupTitleTextButton(SolGame game, Engine.GUI.Button b, bool fromStartingCb, ref Dimension? titleArea)
        {
            if (b == null)
            {
                return;
            }

            if (Platform.IsMobile())
            {
                // A fresh area is read on each StartingCB setup or when nothing is cached. Other
                // calls reuse the cache, so the scaling is not applied on top of itself.
                if (fromStartingCb || !titleArea.HasValue)
                {
                    titleArea = b.GetOrigAreaCopy();
                }
                var a = new Dimension(titleArea.Value);
                var xc = a.XCenter;
                a.W = titleArea.Value.W * game.GetProgram()._window._xWidescreenRatioForTexts;
                a.X = xc - a.W / 2;
                var yc = a.YCenter;
                a.H = titleArea.Value.H * game.GetProgram()._window._yNarrowscreenRatioForGUI * GetHeightRatioAdjustMobile(game);
                a.Y = yc - a.H / 2;
                b.SetOrigArea(a);
            }

            // The button background is cleared. The title texture is attached only if it exists
            // and reports itself usable, so a missing texture leaves the button without a picture.
            b.SetBackTexButToNone();
            var tex = game.GetScreens(false).GetUserScreens().GetUsersCC().GetTitleTexture();
            if (tex != null && tex.IsOk())
            {
                b.PictureAttachTextureToButton(tex);
            }
        }

        /// <summary>
        /// Extra height factor for the mobile title: 1.2 in portrait and 1 in every other case.
        /// </summary>
        private static float GetHeightRatioAdjustMobile(SolGame game)
        {
            if (!Platform.IsMobile())
            {
                return 1;
            }

            if (!game.GetProgram().IsOrientationPortraitOrPortraitUpsideDown())
            {
                return 1;
            }

            return 1.2f;
        }

        /// <summary>
        /// Called every frame from DoTickCB. The logo fades out and back in on a throb curve, and
        /// the picture swaps at the lowest point so the change happens while it is least visible.
        /// </summary>
        internal static void UpdateTitleTextButton(SolGame game, Engine.GUI.Button b)
        {
            if (b == null)
            {
                return;
            }

            // From TT code.
            var t = ThrobEffect(ref _logoAng, game.GetProgram()._fpsInverse * 2 / LOGO_CHANGE_TIME, out bool cw);
            // If two frames ago is higher than last frame and now is higher again, last frame was
            // a local minimum. At that point the logo flips between 0 and 1.
            if (_logoPrevVal[1] > _logoPrevVal[0] && t > _logoPrevVal[0])   // Local min.
            {
                _logoTexToUse = 1 - _logoTexToUse;
            }

            // Only values near the minimum are see-through. For example, t of 0.02 gives alpha
            // 0.3, and any t of 1/15 (about 0.067) or more is clamped to fully opaque.
            var alpha = t * LOGO_CHANGE_TIME;
            if (alpha > 1)
            {
                alpha = 1;
            }

            // The picture is reattached only when the logo index changed, not every frame. The
            // title texture gets no borders and the text picture gets side borders of 10.
            if (_logoTexToUse != _logoLastTexToUse)
            {
                if (_logoTexToUse == 0)
                {
                    b.PictureAttachTextureToButton(game.GetScreens(false).GetUserScreens().GetUsersCC().GetTitleTexture());
                    b.PictureSetBorders(0, 0, 0, 0);
                }
                else
                {
                    b.PictureAttachPictureToButton(game.GetScreens(false).GetUserScreens().GetUsersCC().GetGgTextPicture(), true, 0.5f);
                    b.PictureSetBorders(10, 0, 10, 0);
                }

                _logoLastTexToUse = _logoTexToUse;
            }
            b.SetTransparency(alpha);

            // Shifts the history so the next frame compares against this frame and the one before
            // it.
            _logoPrevVal[1] = _logoPrevVal[0];
            _logoPrevVal[0] = t;
        }

        ////*********************************************************************************************
        public void AdjustMobileButtonsForThinDisplays()
        {
            // Runs only on mobile in portrait. When the narrow-screen ratio is 1 or more, the
            // buttons already fit, and only the right-hand spacing is evened out.
            if (!Platform.IsMobile())
            {
                return;
            }

            if (!_program.IsOrientationPortraitOrPortraitUpsideDown())
            {
                return;
            }

            if (_program._window._yNarrowscreenRatioForGUI >= 1)
            {
                MakeRightSideSpacingEqual();
                return;
            }

            // Base height is the default button height times the narrow-screen ratio. For example,
            // 60 times 0.8 gives 48.
            var defh = _mwin.GetLayoutSettings().DefaultButtonH;
            var pawidth = defh * _program._window._yNarrowscreenRatioForGUI;

            // This assumes always W wider then H.
            var xc = _game.GetScreens(false).GetGameCC();
            // The game details controller's buttons are resized and moved here as well, so without
            // them the layout stops and logs an internal error.
            if (xc == null || xc._mainWinScoresButton == null)
            {
                Log.ErrorInternalError();
                return;
            }

            if (!_game.HasSharing())
            {
                Log.ErrorNeedsUpdating();
            }

            // Each entry gives the edge to keep when the button shrinks. Top keeps Y, Center keeps
            // the middle and Bottom keeps Y2. HeightMult scales the new height, and values of 0.1
            // or less mean no scaling.
            var jj = new[] {
                new ButtonAndAlign(){Button = _mainWinReg1Button, Align = VertTextAlign.Center},
                new ButtonAndAlign(){Button = _mainWinBonusInfoButton, Align = VertTextAlign.Center},
                new ButtonAndAlign(){Button = _mainWinGameTitleText, Align = VertTextAlign.Top, HeightMult = 1.25f},

                new ButtonAndAlign(){Button = _mainWinTabChoice, Align = VertTextAlign.Top, HeightMult = 1.25f},
                new ButtonAndAlign(){Button = _mainWinFavsAddDelButton, Align = VertTextAlign.Top, HeightMult = 1.25f},

                new ButtonAndAlign(){Button = _mainWinCompeteButton, Align = VertTextAlign.Center},

                new ButtonAndAlign(){Button = _mainWinNewGameButton, Align = VertTextAlign.Bottom, HeightMult = 1},     // Include decks to second.
                new ButtonAndAlign(){Button = _mainWinContinueGameButton, Align = VertTextAlign.Center, HeightMult = 1},
                new ButtonAndAlign(){Button = _mainWinQuitGameButton, Align = VertTextAlign.Top, HeightMult = 0.7f},      // Always have more space above QuitGame button than to anything else.

                new ButtonAndAlign(){Button = _mainWinSolTextPicButton, Align = VertTextAlign.Top, HeightMult = 1.25f},
                new ButtonAndAlign(){Button = _mainWinMobileMenuButton, Align = VertTextAlign.Top},
                new ButtonAndAlign(){Button = _mainWinOptionsButton, Align = VertTextAlign.Top},
                new ButtonAndAlign(){Button = _mainWinVideosButton, Align = VertTextAlign.Top},
                new ButtonAndAlign(){Button = _mainWinShareButton, Align = VertTextAlign.Top},
                new ButtonAndAlign(){Button = _mainWinTipsButton, Align = VertTextAlign.Top},
                new ButtonAndAlign(){Button = _mainWinDlcButton, Align = VertTextAlign.Top},
                new ButtonAndAlign(){Button = _mainWinPlayerChangeButton, Align = VertTextAlign.Top},
                new ButtonAndAlign(){Button = _mainWinOtherGamesButton, Align = VertTextAlign.Center},
                new ButtonAndAlign(){Button = _mainWinAboutButton, Align = VertTextAlign.Center},
                new ButtonAndAlign(){Button = _mainWinExitButton, Align = VertTextAlign.Center},

                new ButtonAndAlign(){Button = xc._mainWinScoresButton, Align = VertTextAlign.Center},
                new ButtonAndAlign(){Button = xc._mainWinStatsButton, Align = VertTextAlign.Center},

                new ButtonAndAlign(){Button = xc._mainWinRulesButton, Align = VertTextAlign.Center},
            };

            for (int i = 0; i < jj.Length; i++)
            {
                var b = jj[i].Button; var align = jj[i].Align;
                if (b == _mainWinAboutButton && Platform.IsTablet())
                {
                    // Use same one as scores on right.
                    align = VertTextAlign.Top;
                }
                if (b == _mainWinTabChoice && Platform.IsTablet())
                {
                    // WE AREN'T READY FOR THIS.
                    b = null;
                }

                if (b == _mainWinPlayerChangeButton && Platform.IsTablet())
                {
                    align = VertTextAlign.Center;
                }

                // For example, with a base of 48 and a HeightMult of 1.25, the new height is 60.
                var newHeight = pawidth;
                if (jj[i].HeightMult > 0.1f)
                {
                    newHeight *= jj[i].HeightMult;
                }

                // Only buttons present and taller than the base height are changed. The test uses
                // the base, not the multiplied height, so a 55-high button with HeightMult 1.25
                // still changes from 55 to 60.
                if (b != null && b.GetOrigAreaHeight() > pawidth)
                {
                    var ra = b.GetOrigAreaCopy();
                    if (align == VertTextAlign.Top)
                    {
                        ra.H = newHeight;
                    }
                    else if (align == VertTextAlign.Center)
                    {
                        var yc = ra.YCenter;
                        ra.H = newHeight; ra.Y = yc - newHeight / 2;
                    }
                    else
                    {
                        var y2 = ra.Y2;
                        ra.H = newHeight; ra.Y = y2 - newHeight;
                    }

                    b.SetOrigArea(ra);
                }
            }

            // Phone layout is a chain in which each step reads an area the step before it has just
            // changed. Reordering these lines would place buttons against old positions.
            if (Engine.Platform.IsPhone())
            {
                // Positions.
                _mainWinButtonsBgText.StretchButtonY2(_mainWinMobileMenuButton.GetOrigAreaCopy().Y2 + 8);

                // Game details bg.
                _mainWinGameBgText.StretchButtonY1(_mainWinButtonsBgText.GetOrigAreaCopy().Y2 + 4);

                // Continue with tabs not games panel second as panel goes off screen.
                var yc2 = _mainWinGameBgText.GetOrigAreaCopy().Y1 + 7;

                _mainWinTabChoice.MoveButtonY1(yc2);
                _mainWinFavsAddDelButton.H = _mainWinTabChoice.H - 5;
                _mainWinFavsAddDelButton.AlignToButtonVerticalCenter(_mainWinTabChoice);

                _mainWinGameTitleText.MoveButtonY1(yc2);

                _mainWinTypeBgText.StretchButtonY1(_mainWinGameTitleText.GetOrigAreaY2());
                _mainWinTypeBgText.StretchButtonY2(_mainWinGameBgText.GetOrigAreaY2() - 7);

                _mainWinSolTextPicButton.AlignToButtonVerticalCenter(_mainWinButtonsBgText);

                _mainWinGamesPanel.MoveButtonY1(yc2 + 3);

                // Additional buttons.
                xc._mainWinScoresButton.MoveButtonY1(_mainWinGameTitleText.GetOrigAreaY2() + 5);
                // Stats and rules sit side by side on one row, 6 units below the scores button.
                var statsY = xc._mainWinScoresButton.GetOrigAreaCopy().Y2 + 6;
                xc._mainWinStatsButton.MoveButtonY1(statsY);
                xc._mainWinRulesButton.MoveButtonY1(statsY);

                // Increase space between continue and quit.
                _mainWinContinueGameButton.MoveButtonY2(_mainWinQuitGameButton.GetOrigAreaYPos() - 5);

                _mainWinNewGameButton.MoveButtonY2(_mainWinContinueGameButton.GetOrigAreaYPos() - 5);
            }
            else if (Engine.Platform.IsTablet())
            {
                // Tablet keeps a gap of 7 above and below Continue. The favourites button is made
                // 5 units shorter than the tab choice and centred on it.
                _mainWinNewGameButton.MoveButtonY2(_mainWinContinueGameButton.GetOrigAreaYPos() - 7);
                _mainWinQuitGameButton.MoveButtonY1(_mainWinContinueGameButton.GetOrigAreaY2() + 7);

                _mainWinFavsAddDelButton.H = _mainWinTabChoice.H - 5;
                _mainWinFavsAddDelButton.AlignToButtonVerticalCenter(_mainWinTabChoice);

                _mainWinSolTextPicButton.AlignToButtonVerticalCenter(_mainWinOtherGamesButton);
            }

            MakeRightSideSpacingEqual();
        }

        ////*********************************************************************************************
        private void MakeRightSideSpacingEqual()
        {
            // Makes three vertical gaps equal to their average: rules to the first detail block,
            // between the two detail blocks, and last block to New Game. For example, gaps of 10,
            // 20 and 30 give 20. Phone measures the background texts and tablet measures the label
            // texts.
            if (!Platform.IsMobile())
            {
                return;
            }

            if (!_program.IsOrientationPortraitOrPortraitUpsideDown())
            {
                return;
            }

            // This assumes always W wider then H.
            var xc = _game.GetScreens(false).GetGameCC();
            if (xc == null || xc._mainWinScoresButton == null)
            {
                Log.ErrorInternalError();
                return;
            }

            Button v1;
            Button v2;
            Button v3;

            if (Platform.IsPhone())
            {
                v1 = xc._mainWinDecksBackText;
                v2 = xc._mainWinSkillBackText;
                v3 = xc._mainWinGameNumBackText;
            }
            else
            {
                v1 = xc._mainWinDecksTextText;
                v2 = xc._mainWinSkillTextText;
                v3 = xc._mainWinGameNumTextText;
            }

            var d1 = xc._mainWinRulesButton.YDistanceToButton(v1);
            var d2 = v2.YDistanceToButton(v3);
            var d3 = v3.YDistanceToButton(_mainWinNewGameButton);
            var avg = (d1 + d2 + d3) / 3;
            // The offset that puts v1's top exactly avg below the rules button's bottom edge.
            // Every button in the chain from v1 up to and including _mainWinSkillText moves by it.
            var newY = xc._mainWinRulesButton.GetOrigAreaY2() + avg - v1.GetOrigAreaYPos();
            if (newY != 0)
            {
                var ps = v1;
                while (ps != xc._mainWinSkillText.GetNextButton())
                {
                    ps.SetOrigYPos(ps.GetOrigAreaYPos() + newY);
                    ps = ps.GetNextButton();
                }
            }

            // Read after the first move, so v2's new position counts. The three game-number parts
            // then move so that v3's top sits avg below v2's bottom edge.
            newY = v2.GetOrigAreaY2() + avg - v3.GetOrigAreaYPos();
            if (newY != 0)
            {
                if (xc._mainWinGameNumBackText != null)
                {
                    xc._mainWinGameNumBackText.SetOrigYPos(xc._mainWinGameNumBackText.GetOrigAreaYPos() + newY);
                }

                xc._mainWinGameNumButton.SetOrigYPos(xc._mainWinGameNumButton.GetOrigAreaYPos() + newY);
                xc._mainWinGameNumTextText.SetOrigYPos(xc._mainWinGameNumTextText.GetOrigAreaYPos() + newY);
            }
        }

        ////*********************************************************************************************
        public override bool ButtonsCallback(Engine.GUI.Button b, Engine.GUI.Button.CallbackInfo ci)
        {
            // Presses that switch screens or rebuild graphics only record a command here for
            // TickCB. Panel, type, quit, about and the remaining buttons act at once.
            if (b == _mainWinPlayerChangeButton)
            {
                _buttonCommand = ButtonCommand.ChangePlayer;
            }
            else if (b == _mainWinTypeChoice) { TypeCB(); }
            else if (b == _mainWinGamesPanel) { GamesPanelCB(); }
            else if (b == _mainWinNewGameButton)
            {
                _buttonCommand = ButtonCommand.NewGame;
            }
            else if (b == _mainWinContinueGameButton)
            {
                _buttonCommand = ButtonCommand.ContinueGame;
            }
            else if (b == _mainWinQuitGameButton) { QuitGameCB(); }
            else if (b == _mainWinAboutButton)
            {
                AboutCB();
            }
            else if (b == _mainWinOptionsButton)
            {
                _buttonCommand = ButtonCommand.Options;
            }
            else if (b == _mainWinMobileMenuButton)
            {
                _buttonCommand = ButtonCommand.MobileMenu;
            }
            else
            {
                // The console handler gets the remaining buttons first. It returns false in this
                // class, so they fall through to the checks below.
                var usedConsole = ConsoleButtonsCallback(b, ci);
                if (usedConsole)
                {
                    return true;
                }

                if (b == _mainWinVideosButton) { VideosCB(); }
                else if (b == _mainWinAwardsButton) { AwardsCB(); }
                else if (b == _mainWinDlcButton)
                {
                    DlcCB(_game);
                }
                else if (b == _mainWinReg1Button)
                {
                    Reg1CB(_game);
                }
                else if (b == _mainWinSolTextPicButton)
                {
                    // Must go from here as saving subroutine clears the removed screens and then Activate fails.
                    _buttonCommand = ButtonCommand.GoToTelrilia;
                }
                else if (b == _mainWinTipsButton) { TipsCB(); }
                else if (b == _mainWinShareButton) { ShareCB(); }
                else if (b == _mainWinOtherGamesButton) { GameAdsCB(); }
                else if (b == _mainWinExitButton)
                {
                    _buttonCommand = ButtonCommand.Exit;
                }
                else
                {
                    // Any other button belongs to the content controller for the current McType
                    // and is passed on to it. An McType outside 0 to 3 matches no case and returns
                    // true.
                    var c = _game.GetScreens(false).GetGameCC();
                    var ch = _game.GetScreens(false).GetHelpCC();
                    var s = _game.GetScreens(false).GetStatsCC();
                    var sc = _game.GetScreens(false).GetScoresCC();

                    switch (_game.GetUserOptions(false).Menus.McType)
                    {
                        case (int)ShowType.Game:
                            return c.ButtonsCallback(b, ci);

                        case (int)ShowType.Rules:
                            return ch.ButtonsCallback(b, ci);

                        case (int)ShowType.Stats:
                            return s.ButtonsCallback(b, ci);

                        case (int)ShowType.Scores:
                            return sc.ButtonsCallback(b, ci);
                    }
                }
            }

            return true;
        }

        ////*********************************************************************************************
        public void CreateGraphics()
        {
            // User graphics are created first. The "new" marker below is loaded only for a loaded
            // user who has something to mark.
            _game.GetScreens(false).GetUserScreens().GetUsersCC().CreateGraphics();

            if (_game.GetUser(true) != null && _game.GetUser(false).IsLoaded)
            {
                // Any of these conditions loads the marker: video, tips or games never clicked (a
                // value below 0), a shown DLC button with RunCounter of 30 or more and
                // ClickedDlcButton below 2, or the share rules. For example, RunCounter 30 with
                // ClickedDlcButton 0 loads it.
                if (_game.GetUserOptions(false).ClickedVideoButton < 0 ||
                    _game.GetUserOptions(false).ClickedTipsButton < 0 ||
                    _game.GetUserOptions(false).ClickedGamesButton < 0 ||
                    (_mainWinDlcButton != null && _mainWinDlcButton.IsShown() &&
                        _game.GetUser(false).RunCounter >= NUMBER_RUNS_BEFORE_SHOWING_DLC_NEW_PICTURE &&
                        _game.GetUserOptions(false).ClickedDlcButton < 2) ||
                    ShouldShowNewPictureOnShareButton())
                {
                    _newEpic = new Picture(_program);
                    _newEpic.LoadFromFile(null, "Content/Common/Misc/New.ttx", false);
                    _newEpic.CreateGraphics();
                }
            }
        }

        ////*********************************************************************************************
        public void DestroyGraphics()
        {
            // The marker reference is dropped first, so RenderNewButton and DoTickCB skip it once
            // the user graphics are gone.
            _newEpic = null;

            _game.GetScreens(false).GetUserScreens().GetUsersCC().DestroyGraphics();
        }

        ////*********************************************************************************************
        /// <summary>See if share button time and day need setting.</summary>
        private void CheckClickShareButtonDate()
        {
            // Timer for the share marker while ClickedShareButton is 1 or less. Below 20 runs the
            // date stays clear. The first start at 20 runs sets a date four days ahead. The first
            // start on or after that date sets the value to 2, which ends the marker.
            if (_game.GetUserOptions(false).ClickedShareButton <= 1)
            {
                if (_game.GetUser(false).RunCounter < NUMBER_RUNS_BEFORE_SHOWING_SHARE_NEW_PICTURE)
                {
                    _game.GetUserOptions(false).ClickedShareButtonDate = null;
                }
                else
                {
                    if (!_game.GetUserOptions(false).ClickedShareButtonDate.HasValue)
                    {
                        _game.GetUserOptions(false).ClickedShareButtonDate = DateTime.Now.AddDays(4);
                    }
                    else
                    {
                        if (DateTime.Now >= _game.GetUserOptions(false).ClickedShareButtonDate.Value)
                        {
                            _game.GetUserOptions(false).ClickedShareButton = 2;
                        }
                    }
                }
            }
        }

        ////*********************************************************************************************
        private bool ShouldShowNewPictureOnShareButton()
        {
            // The share marker needs all of these: the share timer has not reached 2, at least 20
            // runs, the game still locked, and no share popup shown during this controller's life.
            if (_game.GetUserOptions(false).ClickedShareButton > 1)
            {
                return false;
            }
            if (_game.GetUser(false).RunCounter < NUMBER_RUNS_BEFORE_SHOWING_SHARE_NEW_PICTURE)
            {
                return false;
            }

            if (_game.GetUserExtraData(false).AlgerianPatienceUnlocked)
            {
                return false;
            }

            if (_showedSharePopup)
            {
                return false;
            }

            return true;
        }

        ////*********************************************************************************************
        public void SetupPanels()
        {
            // The game comes from the stored panel selection, not from gen's current index, so the
            // panel reopens on the game last picked there.
            _gen.SetGame(GetCurGameFromOptions());
            SetupPanelsForCurGame();
        }

        ////*********************************************************************************************
        public override void TickCB()
        {
            // Only one branch runs per tick. A waiting command comes first, then a waiting panel
            // update, then normal ticking, so DoTickCB is skipped on those frames. Each command is
            // cleared before its handler runs, so it runs exactly once.
            if (_buttonCommand != ButtonCommand.Unset)   // Delayed via events due to messing up graphics.
            {
                switch (_buttonCommand)
                {
                    case ButtonCommand.NewGame:
                        _buttonCommand = ButtonCommand.Unset;
                        NewGameCB();
                        break;
                    case ButtonCommand.ContinueGame:
                        _buttonCommand = ButtonCommand.Unset;
                        ContinueGameCB();
                        break;
                    case ButtonCommand.ChangePlayer:
                        _buttonCommand = ButtonCommand.Unset;
                        // This controller's variables are removed before the user is unloaded and
                        // the users screen opens.
                        RemoveVars();
                        PlayerChangeCB(_game);
                        break;
                    case ButtonCommand.Options:
                        _buttonCommand = ButtonCommand.Unset;
                        OptionsCB();
                        break;
                    case ButtonCommand.MobileMenu:
                        _buttonCommand = ButtonCommand.Unset;
                        MobileMenuCB();
                        break;
                    case ButtonCommand.GoToTelrilia:
                        _buttonCommand = ButtonCommand.Unset;
                        GoToTelriLiaCB(_game);
                        break;
                    case ButtonCommand.Exit:
                        _buttonCommand = ButtonCommand.Unset;
                        ExitCB();
                        break;
                    default:
                        Log.Error("Unknown button command " + _buttonCommand.ToString());
                        break;
                }
            }
            else if (_gamesPanelPosUpdateTime.HasValue)
            {
                // The panel update waits until its set time has passed. A D-pad user who keeps
                // scrolling pushes the time later, so only the final entry gets applied.
                if (DateTime.Now > _gamesPanelPosUpdateTime.Value)
                {
                    _gamesPanelPosUpdateTime = null;
                    GamesPanelPositionUpdated();
                }
            }
            else
            {
                DoTickCB();
            }
        }

        ////*********************************************************************************************
        public void DoTickCB()
        {
            // Ticks the content controller for the current McType, the marker picture and the
            // logo. An McType outside 0 to 3 ticks no controller.
            var s = _game.GetScreens(false);
            switch (_game.GetUserOptions(false).Menus.McType)
            {
                case (int)ShowType.Game:
                    s.GetGameCC().TickCB();
                    break;
                case (int)ShowType.Rules:
                    s.GetHelpCC().TickCB();
                    break;
                case (int)ShowType.Stats:
                    s.GetStatsCC().TickCB();
                    break;
                case (int)ShowType.Scores:
                    s.GetScoresCC().TickCB();
                    break;
            }

            if (_newEpic != null)
            {
                _newEpic.Tick(1.0f);
            }

            UpdateTitleTextButton(_game, _mainWinSolTextPicButton);

            // Shimmer if highlighted.
            if (!_game.GetUserOptions(false).Misc.StartedAGame && _mainWinNewGameButton != null &&
                _mainWinNewGameButton.IsShown() && _mainWinNewGameButton.IsEnabled())
            {
                _newButtonThrob ??= new ThrobVar(_program, 10f, 0.6f, 0.4f);
                _mainWinNewGameButton.SetTransparency(_newButtonThrob.Tick());
            }
        }

        ////*********************************************************************************************
        /// <param name="tabNum">Parameter.</param>
        public void SelectTab(int tabNum)
        {
            // Sets the choice and rebuilds the buttons just as a user selection would. It does
            // nothing when the type choice is absent.
            if (_mainWinTypeChoice == null)
            {
                return;
            }

            _mainWinTypeChoice.ChoiceSetSel(tabNum);
            TypeCB();
        }

        ////*********************************************************************************************
        public void TypeCB()
        {
            // Rebuilds the lower part of the menu window for the current type. Every button after
            // a fixed reference button is removed, then the content controller adds its own
            // buttons and starts. The reference is the first of Exit, About or Options that
            // exists.
            var s = _game.GetScreens(false);

            Button refButton;
            if (_mainWinExitButton != null)
            {
                refButton = _mainWinExitButton;
            }
            else if (_mainWinAboutButton != null)
            {
                refButton = _mainWinAboutButton;
            }
            else
            {
                refButton = _mainWinOptionsButton;
            }

            if (refButton == null)
            {
                return;
            }
            var w = refButton.GetWindow();

            if (w == null)
            {
                return;
            }

            Button pb = null; // Init to stop warning below.
            // The focused button is kept only for D-pad navigation, so focus can return to it
            // after the rebuild if it is still there.
            if (_mwin.UsingControllersDPadForNavigating())
            {
                pb = w.GetActiveButton();
            }

            // Clear buttons. Leave ok and refButton.
            var b = w.GetFirstGroup().GetLastButton();
            if (b == null)
            {
                return;
            }

            // Removal runs backward from the last button. For example, with [... Exit, A, B] and
            // Exit as the reference, B and then A are removed, and Exit and everything before it
            // remain.
            while (b.GetPrevButton() != null && b != refButton)
            {
                b = b.GetPrevButton();
                w.GetFirstGroup().RemoveButton(b.GetNextButton());
            }

            // Mobile always shows the game details (McType is forced to 0). The button set depends
            // on tablet or phone and on orientation.
            if (Platform.IsMobile())
            {
                _game.GetUserOptions(false).Menus.McType = 0;
                if (Platform.IsTablet())
                {
                    if (_program.IsOrientationPortraitOrPortraitUpsideDown())
                    {
                        s.GetGameCC().RemoveVars();
                        s.GetGameCC().AddMainWinWindowButtonsToWindowIPadPortrait(w);
                        s.GetGameCC().StartingCB(null);
                    }
                    else
                    {
                        s.GetGameCC().RemoveVars();
                        s.GetGameCC().AddMainWinWindowButtonsToWindowIPadLandscape(w);
                        s.GetGameCC().StartingCB(null);
                    }
                }
                else
                {
                    if (_program.IsOrientationPortraitOrPortraitUpsideDown())
                    {
                        s.GetGameCC().RemoveVars();
                        s.GetGameCC().AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                        s.GetGameCC().StartingCB(null);
                    }
                    else
                    {
                        s.GetGameCC().RemoveVars();
                        s.GetGameCC().AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                        s.GetGameCC().StartingCB(null);
                    }
                }
            }
            else
            {
                switch (_game.GetUserOptions(false).Menus.McType)
                {
                    case (int)ShowType.Game:
                        s.GetGameCC().RemoveVars();
                        s.GetGameCC().AddMainWinWindowButtonsToWindowNormal(w);
                        s.GetGameCC().StartingCB(null);
                        break;
                    case (int)ShowType.Rules:
                        s.GetHelpCC().RemoveVars();
                        s.GetHelpCC().AddMainWinWindowButtonsToWindowNormal(w);
                        s.GetHelpCC().StartingCB(null);
                        break;
                    case (int)ShowType.Stats:
                        s.GetStatsCC().RemoveVars();
                        s.GetStatsCC().AddMainWinWindowButtonsToWindowNormal(w);
                        s.GetStatsCC().StartingCB(null);
                        break;
                    case (int)ShowType.Scores:
                        s.GetScoresCC().RemoveVars();
                        s.GetScoresCC().AddMainWinWindowButtonsToWindowNormal(w);
                        s.GetScoresCC().StartingCB(null);
                        break;
                }
            }

            // Focus returns only if the saved button object is still in the window. Buttons that
            // were removed and replaced do not count, even with the same ID.
            FocusToButtonIfNeeded(w, pb);

            ShowControllerButtonsIfNeeded();
        }

        ////*********************************************************************************************
        private void FocusToButtonIfNeeded(Window w, Button b, bool moveCursor = false)
        {
            // Looks the button up by ID and refocuses it only when the lookup returns the same
            // shown object. moveCursor lets the window move its cursor to it as well.
            if (w == null || b == null)
            {
                return;
            }

            var nb = w.GetButtonFromID(b._id);
            if (nb == b && nb.IsShown())
            {
                nb.SetFocusButtonForParentWindow();
                if (moveCursor)
                {
                    _mwin.MoveFocusIfNeeded();
                }

                _mwin.ButtonsChanged();
            }
        }

        ////*********************************************************************************************
        public bool UsingConsoleLayout()
        {
            // True only while the menu screens are on, the main screen is current and StartingCB
            // chose the console layout.
            if (!_game.GetScreens(false).AreOn())
            {
                return false;
            }

            if (_game.GetScreens(false).GetCurrentScreen() != MainScreenId)
            {
                return false;
            }

            if (!_isConsoleLayout)
            {
                return false;
            }

            return true;
        }

        ////*********************************************************************************************
        public Nullable<float> GetCameraAspectMult()
        {
            return null;
        }

        ////*********************************************************************************************
        /// <summary>Callbacks.</summary>
        internal static void PlayerChangeCB(SolGame game)
        {
            // Turns off the automatic load of the last user, so the choice screen appears instead.
            // The user's state is saved and unloaded before the change.
            game.GetResolution(false).Settings.AlwaysLoadLastUser = false;

            game.SetUserEndState();
            game.UserIsBeingUnloaded();

            // This makes sure everything is shutdown first.
            game.SetGameState(SolGame.GameState.UserMenus);

            // Mobile opens the user select screen and desktop opens the users screen.
            if (Engine.Platform.IsMobile())
            {
                game.GetMWin(false).GotoScreen(UserScreens.UserSelectScreenId, "");
            }
            else
            {
                game.GetMWin(false).GotoScreen(UserScreens.UsersScreenId);
            }
        }

        /// <summary>
        /// Turns the stored panel game code into a game index, with 0 meaning no code is stored.
        /// For example, code 0 skips the lookup, the option is set to gen's current game code and
        /// that code's index is returned. An index that is still out of range logs an error and
        /// returns 0.
        /// </summary>
        public int GetCurGameFromOptions()
        {
            var m = _game.GetUserOptions(false).Misc;
            var curGame = -1;
            if (m.GamesPanelGameCode != 0)
            {
                curGame = _gen.GamesGetGameNumFromNameCode(m.GamesPanelGameCode);
            }

            if (curGame < 0 || curGame >= _gen.GG_NUM_GAMES)
            {
                // An unknown non-zero code is logged before being replaced, so bad saved options
                // show up in the log. A zero code is replaced silently.
                if (m.GamesPanelGameCode != 0)
                {
                    Log.Error("Misc games panel pos has a bad value of " + m.GamesPanelGameCode.ToString() + ".");
                }

                m.GamesPanelGameCode = _gen.GetCurrentGameCodeAsCode();
                curGame = _gen.GamesGetGameNumFromNameCode(m.GamesPanelGameCode);
            }

            if (curGame < 0 || curGame >= _gen.GG_NUM_GAMES)
            {
                Log.Error("Invalid game num " + curGame.ToString());
                curGame = 0;
            }

            return curGame;
        }

        ////*********************************************************************************************
        #region setup stuff
        public void SetupGameDetails(bool fromStartingCb)
        {
            // Puts the current game's name in the title. Continue and Quit are enabled only when a
            // saved game for the current game is valid.
            var txt = _gen.GetGameDisplayName(_gen.CurrentGame, false, true);
            _mainWinGameTitleText?.SetText(txt);

            // On a full setup, the type-specific buttons are also rebuilt through TypeCB.
            if (fromStartingCb)
            {
                TypeCB();
            }

            bool enableLoad = _gen.IsSavedGameOk(false, true);
            if (_mainWinContinueGameButton != null)
            {
                _mainWinContinueGameButton.Enable(enableLoad);
            }

            if (_mainWinQuitGameButton != null)
            {
                _mainWinQuitGameButton.Enable(enableLoad);
            }
        }

        /// <summary>
        /// Panel row callback that turns a game index into its display name. The button argument is
        /// accepted but not read.
        /// </summary>
        public string FillGamesPanel(int num, Engine.GUI.Button b = null)
        {
            return _gen.GetGameDisplayName(num, true, true);
        }

        public string FillFavsGamesPanel(int num, Engine.GUI.Button b = null)
        {
            // A favourites row holds a stored game code, which becomes a game index and then a
            // display name.
            return FillGamesPanel(_gen.GamesGetGameNumFromNameCode(_game.GetUserFavs(false).GameCodes[num]));
        }

        public bool TabCB(bool updateSelectedGame = true)
        {
            return false;
        }

        ////*********************************************************************************************
        /// <summary>Check favourite games are ok.</summary>
        public void FavsCheckOk()
        {
        }

        ////*********************************************************************************************
        public void FavsPanelCB()
        {
        }

        /// <summary>
        /// Sort comparer for game codes. A null code or a missing full-list name compares as equal
        /// (0). With English names the codes are compared directly; otherwise the full-list names
        /// from gen are compared.
        /// </summary>
        private int MainFavsSortCB(string p1, string p2)
        {
            if (p1 == null || p2 == null)
            {
                return 0;
            }

            if (_game.GetUserOptions(false).Misc.ShowGameNamesInEnglish)
            {
                return p1.CompareTo(p2);
            }
            else
            {
                var p1name = _game.GetGen().GetFullListGameNameFromGameCode(p1);
                var p2name = _game.GetGen().GetFullListGameNameFromGameCode(p2);

                if (p1name == null || p2name == null)
                {
                    return 0;
                }

                return p1name.CompareTo(p2name);
            }
        }

        public void FavsAddDelCB()
        {
            int favsPanelPos;
            int gamesPanelPos;
            // Tab position 0 shows all games, so the button adds the selected game. Any other tab
            // shows favourites, so it removes the selected favourite.
            if (_game.GetUserOptions(false).MainMenuTabPos == 0)    // All so add.
            {
                gamesPanelPos = _mainWinGamesPanel.PanelGetCapturedFrameCurrentItemOrPos();
                FavsAdd(gamesPanelPos);
            }
            else    // Delete.
            {
                favsPanelPos = _mainWinGamesFavsPanel.PanelGetCapturedFrameCurrentItemOrPos();
                FavsDelete(favsPanelPos);
            }
        }

        private void FavsAdd(int gamesPanelPos)
        {
        }

        private void FavsDelete(int? favsPanelPos)
        {
        }

        public void FavsSort()
        {
        }

        ////*********************************************************************************************
        public void GamesPanelCB()
        {
            // Set a time in future (a bit) to then set it if the callback repeats (exits).
            if (_mwin.UsingControllersDPadForNavigating())
            {
                // D-pad selection waits 0.3 seconds, so moving through several entries applies
                // only the last one. Other input uses the current time, so the next TickCB applies
                // it.
                _gamesPanelPosUpdateTime = DateTime.Now.AddSeconds(0.3);
            }
            else
            {
                _gamesPanelPosUpdateTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Stores the code of the selected game and the panel's scroll position, then makes that
        /// game current and refreshes the details.
        /// </summary>
        private void GamesPanelPositionUpdated()
        {
            if (_mainWinGamesPanel == null)
            {
                return;
            }

            _game.GetUserOptions(false).Misc.GamesPanelGameCode =
                _game.GetGen().GamesGetGameCodeAsCode(_mainWinGamesPanel.PanelGetPos());
            _gamesPanelDisplayPos = (int)_mainWinGamesPanel.PanelGetDisplayPos();

            _gen.SetGame(GetCurGameFromOptions());

            NewGameSelected();
        }

        ////*********************************************************************************************
        public void NewGameSelected()
        {
            // Refreshes the details and buttons. If the help screen is open, it is reopened
            // through the main screen so it shows the newly selected game.
            SetupGameDetails(true);

            if (_mwin.GetCurrentScreen() == HelpScreenId)
            {
                _mwin.GotoScreen(MainScreenId, null);
                _mwin.GotoScreen(HelpScreenId, null);
            }

            ShowControllerButtonsIfNeeded();
        }

        ////*********************************************************************************************
        public void SetupPanelsForCurGame()
        {
            // Sizes the games panel at one row per game and clips it above the registration or
            // bonus area. For example, 12 games at 40 each is 480. With Y at 100 and a bound of
            // 500 - 10 = 490, the bottom at 580 is past the bound, so the height becomes 390.
            var m = _game.GetUserOptions(false).Misc;
            if (_mainWinGamesPanel == null)
            {
                return;
            }

            var maxDisplay = -3;        // Use default size.
            if (Platform.IsMobile())
            {
                maxDisplay = -1;
            }

            if (_mainWinGamesPanel != null)
            {
                var panelHeight = 40f;
                // Phone landscape uses taller rows of 60. Every other case stays at 40.
                if (Platform.IsPhone())
                {
                    if (_program.IsOrientationPortraitOrPortraitUpsideDown())
                    {
                        panelHeight = 40;
                    }
                    else
                    {
                        panelHeight = 60;
                    }
                }

                var orig = _mainWinGamesPanel.GetOrigAreaCopy();
                orig.H = _gen.GG_NUM_GAMES * panelHeight;

                if (_mainWinTabChoice != null)
                {
                    // Don't overlap.
                    orig.Y = _mainWinTabChoice.GetOrigAreaCopy().Y;
                }

                // Don't overlap.
                var yBound = _mainWinReg1Button.GetOrigAreaCopy().Y;
                if (_mainWinBonusBgText != null && _mainWinBonusBgText.IsShown())
                {
                    yBound = _mainWinBonusBgText.GetOrigAreaCopy().Y;
                }
                else if (_mainWinBonusNoteText != null && _mainWinBonusNoteText.IsShown())
                {
                    yBound = _mainWinBonusNoteText.GetOrigAreaCopy().Y;
                }

                // The panel keeps at least 10 units clear above whichever element lies below it.
                yBound -= 10;
                if (orig.Y + orig.H >= yBound)
                {
                    orig.H = yBound - orig.Y;
                }
                _mainWinGamesPanel.SetOrigArea(orig);

                // The background reaches 4 above and 5 below the panel. When a title text exists,
                // the background moves up to the title's Y and the panel moves to 4 below it,
                // keeping its height.
                if (_mainWinGamesBgButton != null && _mainWinGamesBgButton.IsShown())
                {
                    var gap = 4;
                    var under = 5;
                    var rr = _mainWinGamesBgButton.GetOrigAreaCopy();
                    rr.Y = orig.Y - gap;
                    rr.H = orig.H + gap + under;
                    _mainWinGamesBgButton.SetOrigArea(rr);

                    if (_mainWinGameTitleText != null)
                    {
                        rr = _mainWinGamesBgButton.GetOrigAreaCopy();
                        rr.Y = _mainWinGameTitleText.GetOrigAreaCopy().Y;
                        _mainWinGamesBgButton.SetOrigArea(rr);

                        orig = _mainWinGamesPanel.GetOrigAreaCopy();
                        orig.Y = _mainWinGameTitleText.GetOrigAreaCopy().Y + gap;
                        _mainWinGamesPanel.SetOrigArea(orig);
                    }
                }

                // Lists of 10 games or fewer show every row. Longer lists use the platform's
                // display setting.
                if (_gen.GG_NUM_GAMES <= 10)
                {
                    _mainWinGamesPanel.PanelSetStringsCallback(_gen.GG_NUM_GAMES, _gen.GG_NUM_GAMES, FillGamesPanel);
                }
                else
                {
                    _mainWinGamesPanel.PanelSetStringsCallback(_gen.GG_NUM_GAMES, maxDisplay, FillGamesPanel);
                }

                // Selects the current game, then restores the saved scroll offset if one was
                // recorded.
                _mainWinGamesPanel.PanelSetPos(_gen.CurrentGame);
            }

            if (_gamesPanelDisplayPos >= 0)
            {
                _mainWinGamesPanel.PanelSetDisplayPos(_gamesPanelDisplayPos);
            }
        }
        #endregion // setup stuff

        ////*********************************************************************************************
        /// <summary>User call backs.</summary>
        public void NewGameCB(bool doChecks = true)
        {
            // Marking a game as started also stops the New Game shimmer in DoTickCB.
            _game.GetUserOptions(false).Misc.StartedAGame = true;

            if (!Engine.Utilities.IsObfuscationPresentOrNotNeeded(false))
            {
                if (!_program.IsShiftPressed() || !_program.IsControlPressed())
                {
                    _mwin.PopupMessage("This game is not configured for release.\n\nPlease contact the developer.");
                    return;
                }
            }

            // Do after setting mode so stats and scores are cleared for right game.
            if (_game.GetOptions(false).GetGameOptionsForCurrentGame().GameOptions.NumPlays == 0)
            {
                if (!_game.GetTutPlay().DoesCurrentGameHaveTutorial())
                {
                    if (_game.GetTutorials().VideoDoesCurrentGameHaveTutorial() != 0)
                    {
                        _mwin.PopupYesNo(null, Languages.LS("Main_LearnGamePrompt")?.Text, NewGameAfterTutVideoPopupCB);

                        return;
                    }
                }
            }

            NewGame2CB();
        }

        ////*********************************************************************************************
        public void NewGameAfterTutVideoPopupCB(MWin.PopupResult popupResult)
        {
            // NumPlays is set to 1 here as well, so a later NewGameCB for this game does not ask
            // again. Ok plays the video and does not start a game; any other answer starts a new
            // game.
            if (_game.GetOptions(false).GetGameOptionsForCurrentGame().GameOptions.NumPlays == 0)
            {
                _game.GetOptions(false).GetGameOptionsForCurrentGame().GameOptions.NumPlays = 1; // Update this because it creates graphics after this.
            }

            if (popupResult != MWin.PopupResult.Ok)
            {
                NewGame2CB();
                return;
            }

            // VIDEOS ARE SHOWN FROM MAIN SCREEN NOT GAMBE SCREEN.
            _game.GetTutorials().VideoShowVideo();
        }

        ////*********************************************************************************************
        public void NewGame2CB()
        {
            // Closes the splash and any animation, and counts any unfinished game as abandoned
            // before the new game starts. Seed 0 gives an unseeded game, and the flag records
            // that.
            _game.GetScreens(false).GetUserScreens().Splash.Exit();
            _game.GetAnimPlayer().Exit(false);

            EndAnyCurrentGame();
            StartGame(false, 0);

            _game.GetGameTime().ResetForNewGame();
            _game.GetScores().ResetForNewGame();
            _game.GetTutorials().NewGame();

            _gen.GenCurrent.Vars.GameStartedWithSeed = false;
        }

        ////*********************************************************************************************
        /// <summary>Handle reverting the current game (resume) resets.</summary>
        public void EndAnyCurrentGame()
        {
            // A valid saved game is resumed only so its state can be read. An unfinished one is
            // added to stats as abandoned.
            _game.GetAnimPlayer().Exit(false);

            // If not won then the game is being abandoned to add to stats.
            if (_gen.IsSavedGameOk(false, false) && _gen.ResumeSavedGame(true))
            {
                if (!_gen.GenCurrent.GameOver)
                {
                    _game.GetStats().AddCurrentGame(false, true);
                }
            }

            _game.GetOptions(false).RecordGameSeedNumber();     // This must be after game has finished otherwise finding one to null won't get set.
        }

        ////*********************************************************************************************
        /// <param name="seed">Seed for game.</param>
        public void NewGameWithSeed(uint seed)
        {
            // Seed 0 is rejected because StartGame and DoStartGame treat 0 as a request for an
            // unseeded game.
            if (seed == 0)
            {
                return;
            }

            // If not won then the game is being abandoned to add to stats.
            if (_gen.IsNormalGame())
            {
                if (_gen.IsSavedGameOk(false, true) && _gen.ResumeSavedGame(true))
                {
                    if (!_gen.GenCurrent.GameOver)
                    {
                        _game.GetStats().AddCurrentGame(false, true);
                    }
                }
            }

            _game.GetOptions(false).RecordGameSeedNumber();    // This must be after game has finished otherwise finding one to null won't get set.

            StartGame(false, seed);
            _game.GetGameTime().ResetForNewGame();
            _game.GetScores().ResetForNewGame();
            _game.GetTutorials().NewGame();

            // Set after StartGame, so the new game is marked as started from a seed.
            _gen.GenCurrent.Vars.GameStartedWithSeed = true;
        }

        ////*********************************************************************************************
        public void ContinueGameCB()
        {
            // Passing true resumes the saved game when possible. Time and scores then carry on
            // instead of being reset.
            _game.GetScreens(false).GetUserScreens().Splash.Exit();

            StartGame(true, 0);
            _game.GetGameTime().GameBeingContinued();
            _game.GetScores().GameBeingContinued();
        }

        ////*********************************************************************************************
        public void QuitGameCB()
        {
            // Passing 1 tells QuitGame the call came from the main screen, so it always refreshes
            // the menu.
            QuitGame(1);        // Come from main screen.
        }

        ////*********************************************************************************************
        public void QuitGame(sbyte fromMainScreen = -1)
        {
            // The saved game is resumed so it can be added to stats (skipped while tutorials are
            // on). After that its save is removed and gen is reset.
            _gen.ResumeSavedGame(true);
            _game.GetGameTime().GameBeingContinued();
            _game.GetScores().GameBeingContinued();
            if (!_game.GetTutorials().AreOn())
            {
                _game.GetStats().AddCurrentGame(false, true);
            }

            _game.GetOptions(false).RecordGameSeedNumber();
            _gen.GenCurrent.Vars.NumPlays = 0;

            _game.GetGameTime().ResetForNewGame();
            _game.GetScores().ResetForNewGame();

            _game.GetTutorials().NewGame();

            _gen.RemoveSavedGameForCurrentGame();
            _gen.Init(true);

            // If called from elsewhere (in-game or rules) don't update the display.
            if (fromMainScreen == 1 || (fromMainScreen < 0 && _mwin.IsOn() && _game.GetScreens(false).GetCurrentScreen() == MainScreenId))
            {
                SetupGameDetails(true);
                if (_game.GetUserOptions(false).Menus.McType == ((int)ShowType.Stats))
                {
                    _game.GetScreens(false).GetStatsCC().StartingCB(null);
                }
            }

            // Remove recom.
            _game.GetScores().LastEntryPos = -1;
        }

        ////*********************************************************************************************
        public void StartGame(bool continueSavedGameIfPossible, uint newSeed, bool shutdownMwin = true, int gameNumToUse = -1)
        {
            // A gameNumToUse below 0 takes the game from the stored panel option.
            var gameNum = -1;
            if (gameNumToUse < 0)
            {
                gameNum = GetCurGameFromOptions();
            }
            else
            {
                gameNum = gameNumToUse;
            }

            // Leaving the menu: mobile goes to the in-game screen and desktop ends the screens.
            if (shutdownMwin)
            {
                if (Platform.IsMobile())
                {
                    _mwin.GotoScreen(InGameScreenId);
                }
                else
                {
                    _mwin.EndScreens();
                }
            }

            // A game that is not a normal game keeps the current game instead of the one from the
            // options.
            if (!_game.GetGen().IsNormalGame())
            {
                gameNum = _gen.CurrentGame; // Keep going with the same game.
            }

            // The game is set up first. Menu button, status bar, autoplay, deck, mobile undo and
            // brightness setup all come after it, and GameStarted is called last.
            DoStartGame(gameNum, continueSavedGameIfPossible, newSeed);
            _game.GetMisc().TurnOnMenuButton(true);

            if (_game.GetGen().IsNormalGame())
            {
                if (!_mwin.AreScreensOn() && !_sgShowedPopup)
                {
                    _sgShowedPopup = true;
                }
            }

            _game.GetViewport().ShowMenuAndStatsbar(0);
            _game.GetScreens(false).GetGameCC().SetupAutoplayEntries();

            _game.GetDecks().EnsureUsingCorrectDeck();

            if (Platform.IsMobile())
            {
                _game.GetScreens(false).GetInGameCC().ActivateUndoButtons();
                _game.GetScreens(false).GetDisplayCC().UpdateBrightnessMobileCB();
            }

            _game.GetAnim().WaitABitBeforeStarting();

            if (continueSavedGameIfPossible)
            {
                if (_gen.GenCurrent.Vars.TutorialGame)
                {
                    if (!_game.GetTutorials().AreOn())
                    {
                        // If user chose to play a demo game last time, then check whether they want to see the demo game again.
                        _game.GetTutorials().Requested(2);
                    }
                }
            }

            // Remove recom.
            _game.GetScores().LastEntryPos = -1;

            _game.GetScreens(false).GetGameCC().GameStarted();
        }

        ////*********************************************************************************************
        /// <summary>.</summary>
        /// <param name="gnum">Games number to select.</param>
        /// <param name="continueSavedGameIfPossible">If true then try restoring saved game.</param>
        /// <param name="newSeed">Seed to new game.</param>
        public void DoStartGame(int gnum, bool continueSavedGameIfPossible, uint newSeed)
        {
            // Resets state, camera, effects and cursor before the game changes, so nothing left
            // from the previous game carries into the new one.
            _game.SetGameState(SolGame.GameState.Playing);     // In case not done.

            _game.GetCameras()?.SetView(-1);

            // This may not be done if restoring from suspend. Need for moving undo's on mobile.
            _game.CameraChanged(false);

            _game.GetEffects().StopFoundations();       // For new game after game from free cell preview or weird d&d.

            if (Platform.CanChangeCursorSpeed())
            {
                _game.SetCursorSpeedIfNeeded();
            }

            _gen.SetGame(gnum);

            // Lighting is not expected to be on here on mobile. If it is, that is logged and
            // lighting is turned off.
            if (Platform.IsMobile() && _program._graphics != null && _program._graphics.IsLightingOn())
            {
                Log.Error("Lighting was on.");
                _program._graphics.TurnOffLighting();
            }

            bool res = false;
            if (continueSavedGameIfPossible)
            {
                _gen.NewGame(false, null); // Must setup vars before can load game.
                res = _gen.ResumeSavedGame(false);
            }

            // Runs when not continuing or when the resume failed. Seed 0 makes an unseeded new
            // game; any other value is used as the game's seed.
            if (!res) // Force new game.
            {
                if (newSeed == 0)
                {
                    _gen.NewGame(true, null);
                }
                else
                {
                    _gen.NewGame(true, newSeed);
                }
            }

            //Needs to be here for loaded, new and continued games.
            if (_gen.IsNormalGame() && !_game.GetTutorials().AreOn() && !_game.GetAnimPlayer().IsPlaying())
            {
                _gen.OngoingGamesAddCurrentGame();
            }

            if (Platform.IsMobile())
            {
                _game.GetScreens(false).GetDisplayCC().UpdateBrightnessMobileCB();
            }

            // The cards are checked as the last step of every start, with a label naming where the
            // check came from.
            _gen.CardsIntegrityCheck("main menu start game", true);
        }

        public void AboutCB()
        {
            _mwin.GotoScreen(AboutScreenId, null);
        }

        public void MenuButtonPressed()
        {
            // Priority order: an open console menu gives way to options, then the console menu
            // button, then the mobile menu button, and options when neither menu button is shown.
            if (_consoleMenuPopupShown)
            {
                ConsoleCloseMenu();
                OptionsCB();
                return;
            }

            if (_mainWinConsoleMenuButton.IsShown())
            {
                ConsoleMenuCB();
                return;
            }

            if (_mainWinMobileMenuButton.IsShown())
            {
                MobileMenuCB();
                return;
            }

            OptionsCB();
        }

        #region popups
        internal void OptionsCB()
        {
            _mwin.GotoScreen(ModulesScreens.OptionsScreenId, null);
        }

        private void MobileMenuCB()
        {
            // Each entry closes the popup before acting, so the next screen or popup opens on its
            // own. Share appears only with sharing, and Exit is left out on iOS.
            var list = new List<MWin.ButtonTextAndCallback>();

            var userName = Languages.GetStringFromTokenWithArg("Main_PlayerName", _game.GetUser(false).GetNameForDisplay(true));

            list.Add(new MWin.ButtonTextAndCallback(Languages.LS("Awards_Title")?.Text, () => { _mwin.PopupTurnOff(); AwardsCB(); }));
            list.Add(new MWin.ButtonTextAndCallback(Languages.LS("Main_Videos")?.Text, () => { _mwin.PopupTurnOff(); VideosCB(); }));
            list.Add(new MWin.ButtonTextAndCallback(Languages.LS("Main_Tips")?.Text, () => { _mwin.PopupTurnOff(); TipsCB(); }));
            list.Add(new MWin.ButtonTextAndCallback(Languages.LS("Main_DLC")?.Text, () => { _mwin.PopupTurnOff(); DlcCB(_game); }));
            if (_game.HasSharing())
            {
                list.Add(new MWin.ButtonTextAndCallback(Languages.LS("Main_Share")?.Text, () => { _mwin.PopupTurnOff(); ShareCB(); }));
            }
            list.Add(new MWin.ButtonTextAndCallback(Languages.LS("Main_OtherGames")?.Text, () => { _mwin.PopupTurnOff(); GameAdsCB(); }));

            list.Add(new MWin.ButtonTextAndCallback(userName, () => { _mwin.PopupTurnOff(); RemoveVars(); PlayerChangeCB(_game); }));
            list.Add(new MWin.ButtonTextAndCallback(Languages.LS("About_Title")?.Text, () => { _mwin.PopupTurnOff(); AboutCB(); }));
            if (!Platform.IsIOS())
            {
                list.Add(new MWin.ButtonTextAndCallback(Languages.LS("Main_Exit")?.Text, () => { _mwin.PopupTurnOff(); ExitCB(); }));
            }

            _mwin.PopupButtons(list, true, out _);
            if (_mwin.PopupGetWindow() != null)
            {
                var pos = _mainWinMobileMenuButton.GetActualAreaPos();
                // If the popup fits below 480 when its top sits at the menu button's Y, it opens
                // at the button. For example, a height of 300 at Y 150 gives 450. Otherwise only X
                // follows the button and the popup keeps its own Y.
                if (_mwin.PopupGetWindow().GetOrigAreaCopy().H + pos.Y < 480)
                {
                    _mwin.PopupGetWindow().SetOrigPos(_mainWinMobileMenuButton.GetActualAreaPos());
                }
                else
                {
                    _mwin.PopupGetWindow().SetOrigPos(_mainWinMobileMenuButton.GetActualAreaPos().X, _mwin.PopupGetWindow().GetOrigAreaCopy().Y);
                }
            }
        }

        public void DecksCB()
        {
            _mwin.GotoScreen(CardsScreens.DecksScreenId, null);
        }

        public static void DlcCB(SolGame game)
        {
            // A value of 2 fails the "below 2" test in CreateGraphics and RenderCB, so the DLC
            // marker stops.
            game.GetUserOptions(false).ClickedDlcButton = 2;
            game.GetMWin(false).GotoScreen(DlcScreenId, null);
        }

        public void VideosCB()
        {
            _mwin.GotoScreen(VideosScreenId, null);
        }

        public void AwardsCB()
        {
            _game.GetScreens(false).GotoScreen(AwardsScreenId);
        }

        public void ShareCB()
        {
            // Once the game is unlocked, the share screen opens directly. Otherwise a popup
            // explains the unlock, and the share marker is hidden from then on.
            if (_game.GetUserExtraData(false).AlgerianPatienceUnlocked)
            {
                AfterSharePopupCB(MWin.PopupResult.Ok);
            }
            else
            {
                _showedSharePopup = true;

                string txt;
                var gameName = "'" + Languages.LS("GN_AlgerianPatience")?.Text + "'";
                var contacts = new Contacts(_program, _game.GetProgram()._encryption);
                // With no contacts stored, the message asks the user to recommend the game;
                // otherwise it asks them to verify their contacts.
                if (contacts.GetNumContacts() == 0)
                {
                    txt = Languages.GetStringFromTokenWith2Args("Recommend_ShareUnlockRecommend", gameName, Version.GetGameDisplayName());
                }
                else
                {
                    txt = Languages.GetStringFromTokenWithArg("Recommend_ShareUnlockVerify", gameName);
                }

                _mwin.PopupOkCancel(null, txt, AfterSharePopupCB);
            }
        }

        /// <summary>
        /// Only Ok continues. The recommend screen asks for 2 verified contacts, the same number
        /// StartingCB checks for the unlock when the user returns.
        /// </summary>
        private void AfterSharePopupCB(MWin.PopupResult result)
        {
            if (result != MWin.PopupResult.Ok)
            {
                return;
            }

            CreateGameAdsIfNeeded();
            var ggg = new RecommendCC.StartupCBData
            {
                GameAdTextId = _gameAds.GetGameAdTextIdForRunningApp(),

                RecommendingRunningProgram = true,

                ShowVerifications = true,
                MinNumberOfVerifiedContactsNeeded = 2,
                VerifiedContactsUnlockText = "unlock Algerian Patience",
            };

            // After the unlock, sharing stays open but asks for no minimum and shows no unlock
            // text.
            if (_game.GetUserExtraData(false).AlgerianPatienceUnlocked)
            {
                ggg.MinNumberOfVerifiedContactsNeeded = 0;
                ggg.VerifiedContactsUnlockText = null;
            }

            _wentToShareScreen = true;

            // When the recommend screen reports back, the shares award is updated.
            _game.GetScreens(false).GetRecommendScreen().GotoScreen(ggg, (x) => _game.GetAwards().UpdateShares(true));
        }
        #endregion // popups

        ////*********************************************************************************************
        public override void RenderCB(RenderStage renderStage)
        {
            // Draws only at the stage after the main window and only while the game is in the main
            // menu state. Only the game and scores types have extra drawing.
            if (renderStage != RenderStage.PostMWin)
            {
                return;
            }

            if (_game.GetGameState() != SolGame.GameState.MainMenu)
            {
                return;
            }

            var s = _game.GetScreens(false);
            switch (_game.GetUserOptions(false).Menus.McType)
            {
                case (int)ShowType.Game:
                    s.GetGameCC().RenderCB(renderStage);
                    break;

                case (int)ShowType.Scores:
                    s.GetScoresCC().RenderCB(renderStage);
                    break;
            }

            // Start do it after main window render call back so pictures appear on top.
            if (_newEpic != null && _newEpic.AreGraphicsCreated())
            {
                // The marker goes on one button at most, in this order: Share, Videos, Tips, Other
                // Games, DLC. For example, with both Videos and Tips unclicked, only Videos is
                // marked until its value is no longer below 0.
                var rendered = false;

                if (!rendered && ShouldShowNewPictureOnShareButton())
                {
                    RenderNewButton(_mainWinShareButton);
                    rendered = true;
                }

                if (!rendered && _game.GetUserOptions(false).ClickedVideoButton < 0)
                {
                    RenderNewButton(_mainWinVideosButton);
                    rendered = true;
                }

                if (!rendered && _game.GetUserOptions(false).ClickedTipsButton < 0)
                {
                    RenderNewButton(_mainWinTipsButton);
                    rendered = true;
                }

                if (!rendered && _game.GetUserOptions(false).ClickedGamesButton < 0)
                {
                    RenderNewButton(_mainWinOtherGamesButton);
                    rendered = true;
                }

                if (!rendered && _game.GetUser(false).RunCounter >= NUMBER_RUNS_BEFORE_SHOWING_DLC_NEW_PICTURE &&
                    _game.GetUserOptions(false).ClickedDlcButton < 2)
                {
                    RenderNewButton(_mainWinDlcButton);
                    rendered = true;
                }
            }
        }

        /// <summary>
        /// Places the marker over the button's top-right corner. It then widens or narrows the
        /// marker by the widescreen ratio about its centre. For example, layout 1 on a button at X
        /// 100, W 200 gives X 225 and W 90, and a ratio of 0.8 makes W 72 at X 234.
        /// </summary>
        public void RenderNewButton(Engine.GUI.Button b)
        {
            if (_newEpic == null)
            {
                return;
            }

            if (b == null || !b.IsShown())
            {
                return;
            }

            // Desktop needs a 2D state set up and restored around the draw; mobile does not.
            if (!Platform.IsMobile())
            {
                _program._graphics.PrepareFor2DWithOrientation(true);
            }

            var layout = (int)_mwin.GetScreenLayout();

            var orig = b.GetActualAreaCopy();
            // The marker is placed over the button's top-right corner. It sticks out by width/markerWidthDivisors
            // to the left of the right edge and sits height/markerHeightDivisors above the top. For layout 1 that
            // is 90/1.2 = 75 units in and 50/2.5 = 20 units up. The screen layout value indexes
            // all four tables, so it must stay below 5.
            orig.X = orig.X + orig.W - markerWidths[layout] / markerWidthDivisors[layout];
            orig.W = markerWidths[layout];
            orig.Y = orig.Y - markerHeights[layout] / markerHeightDivisors[layout];
            orig.H = markerHeights[layout];

            var xc = orig.XCenter;

            orig.W *= _program._window._xWidescreenRatio;
            orig.X = orig.XCenter - orig.W / 2;

            _newEpic.SetDrawArea(orig);
            _newEpic.Draw();

            if (!Platform.IsMobile())
            {
                _program._graphics.RestoreAfter2D();
            }
        }

        ////*********************************************************************************************
        public void GameAdsCB()
        {
            // The ads object is shared with the ads controller and set to browse style before the
            // screen opens.
            CreateGameAdsIfNeeded();

            _gameAds.SetupAdsToBeIncluded();
            var gameAdsC = _game.GetScreens(false).GetGameAdsCC();
            Log.Assert(gameAdsC != null, "No game ads CC.");
            gameAdsC.SetGameAds(_gameAds);

            gameAdsC.UseBrowseStyle();
            gameAdsC.CustomiseAppearence(false);

            // A value below 0 means never clicked. Setting it to 0 ends the games marker in
            // RenderCB.
            if (_game.GetUserOptions(false).ClickedGamesButton < 0)
            {
                _game.GetUserOptions(false).ClickedGamesButton = 0;
            }

            // The ad position holder starts at 0 and is stored in the user options, then given to
            // the ads object.
            if (_game.GetUserOptions(false).Misc.GameAdNum == null)
            {
                _game.GetUserOptions(false).Misc.GameAdNum = new Engine.IntHolder(0);
            }

            _gameAds.SetGameAdIntVariable(_game.GetUserOptions(false).Misc.GameAdNum);
            _mwin.GotoScreen(GameAdsScreenId, null);
        }

        /// <summary>
        /// The ads object is created once with the solitaire ID and the recommend screen ID, then
        /// reused.
        /// </summary>
        private void CreateGameAdsIfNeeded()
        {
            if (_gameAds != null)
            {
                return;
            }

            var descriptionOnDifferentTab = true;
            _gameAds = new GameAds(_program, GameAds.GameId.Solitaire, descriptionOnDifferentTab, RecommendScreen.RecommendScreenId);
        }

        /// <summary>
        /// Gives other screens the shared ads object, creating it first if needed.
        /// </summary>
        public GameAds GetGameAdsAndCreateIfNeeded()
        {
            CreateGameAdsIfNeeded();
            return _gameAds;
        }

        #region other games
        /// <summary>
        /// Static, so any screen can use it. Everything is saved first, and the prompt and exit
        /// behaviour are set by the two Various options.
        /// </summary>
        internal static void GoToTelriLiaCB(SolGame game)
        {
            // Must not be here for this to work and messing up graphics onwards.
            game.SaveAllForExiting(true, false);

            Various.GoOnlineToTelriLia(game.GetProgram(), game.GetMWin(false),
                Languages.LS("Misc_GoOnline")?.Text, null, Various.GoOnlinePrompt.Always, Various.GoOnlineExit.AlwaysExceptMobile);
        }
        #endregion // other games

        ////*********************************************************************************************
        public void ExitCB()
        {
            // The Ok button gets its own label for the exit popup, and only Ok closes the program.
            _mwin.PopupChangeButtonTextsForNextPopup(Languages.LS("Main_ExitOrWindowedButtons", 0).ToString(), null);
            _mwin.PopupOkCancel(null, Languages.LS("Main_ExitMsg").ToString(), AfterExitPopupCB);
        }

        private void AfterExitPopupCB(MWin.PopupResult result)
        {
            if (result != MWin.PopupResult.Ok)
            {
                return;
            }

            Misc.CloseProgram(_program);
        }

        ////*********************************************************************************************
        public bool BackButtonCB(bool buttonDown)
        {
            // Acts only when the button is released. The press is still reported as handled.
            if (buttonDown)
            {
                return true;
            }

            // With a saved game, the popup offers Exit or return to the game. Without one, it only
            // asks to confirm exit.
            if (_gen.IsSavedGameOk(true, true))
            {
                _mwin.PopupChangeButtonTextsForNextPopup(Languages.LS("Common_ButtonExit")?.Text, Languages.LS("Common_ButtonGame")?.Text);
                _mwin.PopupYesNo(null, Languages.LS("Common_ExitOrGameMsg")?.Text, AfterBackButtonCB);
            }
            else
            {
                _mwin.PopupOkCancel(null, Languages.LS("Common_ExitMsg")?.Text, AfterBackButtonCB);
            }

            return true;
        }

        ////*********************************************************************************************
        public void AfterBackButtonCB(MWin.PopupResult popupResult)
        {
            // The saved game is checked again when the answer arrives. Ok closes the program, and
            // the other answer continues the saved game only when one is valid.
            if (_gen.IsSavedGameOk(true, true))
            {
                if (popupResult == MWin.PopupResult.Ok)
                {
                    Misc.CloseProgram(_program);
                }
                else
                {
                    ContinueGameCB();
                }
            }
            else
            {
                if (popupResult == MWin.PopupResult.Ok)
                {
                    Misc.CloseProgram(_program);
                }
            }
        }

        #region important
        /// <summary>
        /// Static, so other screens can open the full info screen the same way.
        /// </summary>
        public static void Reg1CB(SolGame game)
        {
            game.GetMWin(false).GotoScreen(FullInfoScreenId, null);
        }
        #endregion // important

        internal bool SetupButtonsForConsoleLayout()
        {
            return false;
        }

        private void ShowControllerButtonsIfNeeded(bool force = false)
        {
        }

        private void ConsoleLayoutUpdatePanelButtons()
        {
        }

        ////*********************************************************************************************
        /// <summary>Button callbacks.</summary>
        internal bool ConsoleButtonsCallback(Engine.GUI.Button b, Engine.GUI.Button.CallbackInfo ci)
        {
            return false;
        }

        private void ConsoleMenuCB()
        {
        }

        private void ConsoleCloseMenu()
        {
        }

        ////*********************************************************************************************
        /// <summary>Tips.</summary>
        private class TipInfo
        {
            /// <summary>
            /// Title and text are looked up once, when the tip is built, and shown later.
            /// </summary>
            public TextContainer Title;
            public TextContainer Text;

            public TipInfo(string titleLangToken, string textLangToken)
            {
                Title = Languages.LS(titleLangToken);
                Text = Languages.LS(textLangToken);
            }
        }

        /// <summary>
        /// Built on first use. CurrentTipNum in the user options indexes this list, so its order
        /// and length set the tip numbers.
        /// </summary>
        private List<TipInfo> _tips;

        /// <summary>
        /// The list depends on the platform. The startup tip appears only where more than one user
        /// is possible. Desktop adds deck creation only when paid decks are included and folders
        /// can be opened, and adds modes and keys only off consoles.
        /// </summary>
        private void SetupTipsIfNeeded()
        {
            if (_tips != null)
            {
                return;
            }

            _tips = new List<TipInfo>();
            _tips.Add(new TipInfo("Tips_Title_GameSpeeds", "Tips_GameSpeeds"));
            _tips.Add(new TipInfo("Tips_Title_ColoredDecks", "Tips_ColoredDecks"));
            _tips.Add(new TipInfo("Tips_Title_Tutorials", "Tips_Tutorials"));
            if (!Platform.HasSingleUserOnly())
            {
                _tips.Add(new TipInfo("Tips_Title_Startup", "Tips_Startup"));
            }
            _tips.Add(new TipInfo("Tips_Title_Alignment", "Tips_Alignment"));
            _tips.Add(new TipInfo("Tips_Title_WhatsNew", "Tips_WhatsNew"));
            _tips.Add(new TipInfo("Tips_Title_Platforms", "Tips_Platforms"));

            if (Platform.IsDesktop())
            {
                _tips.Add(new TipInfo("Tips_Title_Backgrounds", "Tips_Backgrounds_Desktop"));
                _tips.Add(new TipInfo("Tips_Title_CardBacks", "Tips_CardBacks_Desktop"));

                _tips.Add(new TipInfo("Tips_Title_Cameras_Desktop", "Tips_Cameras_Desktop"));
                if (!_game.GetCards().OnlyFreeDecksAndCardBacksIncluded() && Platform.CanOpenFoldersInSystem())
                {
                    _tips.Add(new TipInfo("Tips_Title_CreateDecks_Desktop", "Tips_CreateDecks_Desktop"));
                }
                if (!Platform.IsConsole())
                {
                    _tips.Add(new TipInfo("Tips_Title_Modes_Desktop", "Tips_Modes_Desktop"));
                    _tips.Add(new TipInfo("Tips_Title_Keys_Desktop", "Tips_Keys_Desktop"));
                }
            }

            if (Platform.IsMobile())
            {
                _tips.Add(new TipInfo("Tips_Title_Backgrounds", "Tips_Backgrounds_Mobile"));
                _tips.Add(new TipInfo("Tips_Title_CardBacks", "Tips_CardBacks_Mobile"));

                // Ignore decks (as mostly don't have) and cameras as mostly locked.
                _tips.Add(new TipInfo("Tips_Title_Rotation_Mobile", "Tips_Rotation_Mobile"));
                _tips.Add(new TipInfo("Tips_Title_ScreenSize_Mobile", "Tips_ScreenSize_Mobile"));
                _tips.Add(new TipInfo("Tips_Title_Brightness_Mobile", "Tips_Brightness_Mobile"));
            }
        }

        public void TipsCB()
        {
            // Ignored while any popup is open. Otherwise it moves to the next tip and wraps. For
            // example, with 12 tips, tip 11 goes to 12, which becomes 0.
            if (_mwin.PopupIsOn())
            {
                return;
            }

            SetupTipsIfNeeded();

            _game.GetUserOptions(false).CurrentTipNum++;
            if (_game.GetUserOptions(false).CurrentTipNum >= _tips.Count)
            {
                _game.GetUserOptions(false).CurrentTipNum = 0;
            }

            TipsDo();
        }

        /// <summary>
        /// The buttons are labelled Previous (Ok), Next (No) and Done (Cancel). Previous and Next
        /// step the index and show the popup again. Done closes it without changing the index.
        /// </summary>
        public void AfterTipsPopupCB(MWin.PopupResult popupResult)
        {
            if (popupResult == MWin.PopupResult.Ok)
            {
                _game.GetUserOptions(false).CurrentTipNum--;
                TipsDo(true);
            }
            else if (popupResult == MWin.PopupResult.No)
            {
                _game.GetUserOptions(false).CurrentTipNum++;
                TipsDo();
            }
        }

        public void TipsDo(bool fromPrevPress = false)
        {
            // Unlike TipsCB, this clamps instead of wrapping. An index below 0 becomes 0 and one
            // past the end becomes the last tip.
            if (_tips == null)
            {
                Log.ErrorNotSetup();
                return;
            }

            if (_game.GetUserOptions(false).CurrentTipNum < 0)
            {
                _game.GetUserOptions(false).CurrentTipNum = 0;
            }

            if (_game.GetUserOptions(false).CurrentTipNum >= _tips.Count)
            {
                _game.GetUserOptions(false).CurrentTipNum = _tips.Count - 1;
            }

            var tip = _tips[_game.GetUserOptions(false).CurrentTipNum];
            _mwin.PopupChangeButtonTextsForNextPopup(Languages.LS("Common_PreviousShort")?.Text, Languages.LS("Common_NextShort")?.Text, Languages.LS("Common_ButtonDone")?.Text);
            // Box size depends on the device and orientation: phone, portrait tablet, landscape
            // tablet, then every other case.
            if (Platform.IsPhone())
            {
                _mwin.PopupSetSizeOfBoxForNextPopup(640, 430);
            }
            else if (Platform.IsTablet() && _program.IsOrientationPortraitOrPortraitUpsideDown())
            {
                _mwin.PopupSetSizeOfBoxForNextPopup(520, 220);
            }
            else if (Platform.IsTablet() && _program.IsOrientationLandscapeLeftOrLandscapeRight())
            {
                _mwin.PopupSetSizeOfBoxForNextPopup(420, 350);
            }
            else
            {
                _mwin.PopupSetSizeOfBoxForNextPopup(480, 240);
            }

            _mwin.PopupYesNoCancel(tip.Title?.Text, tip.Text?.Text, AfterTipsPopupCB);

            // Focus stays on the button just used, so repeated presses keep stepping the same way.
            if (fromPrevPress)
            {
                _mwin.PopupGetOkButton().SetFocusButtonForParentWindow();
            }
            else
            {
                _mwin.PopupGetNoButton().SetFocusButtonForParentWindow();
            }

            // Previous is disabled on the first tip and Next on the last, so stepping never leaves
            // the list.
            _mwin.PopupGetOkButton().Enable(_game.GetUserOptions(false).CurrentTipNum > 0);
            _mwin.PopupGetNoButton().Enable(_game.GetUserOptions(false).CurrentTipNum < _tips.Count - 1);

            _mwin.MoveFocusIfNeeded();
            _mwin.ButtonsChanged();
        }

        ////*********************************************************************************************
        private class ButtonAndAlign
        {
            /// <summary>
            /// One entry of the thin-display resize table. HeightMult defaults to 0, which
            /// AdjustMobileButtonsForThinDisplays treats as no scaling.
            /// </summary>
            public Engine.GUI.Button Button;
            public VertTextAlign Align;
            public float HeightMult;
        }

        /// <summary>
        /// Values match the stored McType and the order of the Main_TypeList strings. The type
        /// choice loads NUM_SHOW_TYPES, which is 4.
        /// </summary>
        private enum ShowType
        {
            Game = 0,
            Rules,
            Stats,
            Scores
        }
    }
}

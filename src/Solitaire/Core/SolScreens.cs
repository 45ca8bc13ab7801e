/*
 * Builds the solitaire program's screen controllers and screen groups, wires them to the game, and
 * registers most of them with the base Screens manager. The constructor creates every controller
 * and group field from the game and window, then adds three option sub-screens.
 * SetupProgramScreens must run after the constructor, because it registers those objects under
 * four-character ids. CreateGraphics and DestroyGraphics forward graphics setup and teardown to
 * the groups and to the per-screen controllers that hold graphics. Before each screen change, the
 * desktop's collections are cleared.
 */
using Engine;
using Engine.GUI;
using BrasaRix.AwardsGUI;
using BrasaRix.Cards.GUI;
using BrasaRix.ContactsGUI;
using static BrasaRix.GameAds;
using BrasaRix.GameAdsGUI;
using BrasaRix.Modules;
using BrasaRix.Modules.GUI;
using BrasaRix.RecommendGUI;
using Solitaire.GUI;

namespace Solitaire.Core
{
    //----------------------------------------------------------------------------

    public class SolScreens : Screens
    {
        //--------------------------------------------------------------------------

        public static readonly FourCharId NoScreenId = new("NONE");
        /// <summary>
        /// SetupProgramScreens registers controllers under these ids, and CreateGraphics and
        /// DestroyGraphics compare the current screen against them. The Game, Debug, Designer and
        /// None ids are not passed to AddScreen in this class.
        /// </summary>
        public static readonly FourCharId IntroScreenId = new("INTR");
        public static readonly FourCharId MainScreenId = new("MAIN");
        public static readonly FourCharId AboutScreenId = new("ABOU");
        public static readonly FourCharId GameScreenId = new("GAME");
        public static readonly FourCharId ScoresScreenId = new("SCOR");
        public static readonly FourCharId StatsScreenId = new("STAT");
        public static readonly FourCharId AwardsScreenId = new("AWAR");
        public static readonly FourCharId PauseScreenId = new("PAUS");
        public static readonly FourCharId HelpScreenId = new("HELP");
        public static readonly FourCharId PopupScreenId = new("POPU");
        public static readonly FourCharId FriendsScreenId = new("FRND");
        public static readonly FourCharId FriendsListScreenId = new("FRLS");
        public static readonly FourCharId GameOverScreenId = new("GOVR");
        public static readonly FourCharId InGameScreenId = new("INGM");
        public static readonly FourCharId FullInfoScreenId = new("FINF");
        public static readonly FourCharId VideosScreenId = new("VIDS");
        public static readonly FourCharId PlayerScreenId = new("PLYR");
        public static readonly FourCharId DebugScreenId = new("DEBG");
        public static readonly FourCharId DesignerScreenId = new("DESN");
        public static readonly FourCharId DlcScreenId = new("DLCO");
        public static readonly FourCharId DlcCodeScreenId = new("DLCC");
        public static readonly FourCharId GameAdsScreenId = new("GADS");
        /// <summary>
        /// These three ids go to the options controller through AddSubScreen in the constructor,
        /// not to AddScreen, so they name pages inside the options screen rather than top-level
        /// screens.
        /// </summary>
        public static readonly FourCharId GeneralOptionsSubScreenId = new("GENo");
        public static readonly FourCharId DisplayOptionsSubScreenId = new("DISo");
        public static readonly FourCharId SoundsOptionsSubScreenId = new("SNDo");

        //--------------------------------------------------------------------------
        private Program _program = null;
        /// <summary>
        /// Set once in the constructor and asserted non-null there. KeysMouseControlPressedCB and
        /// one of the modules lambdas read it, while the other lambdas capture the constructor's
        /// game parameter instead.
        /// </summary>
        private SolGame _game = null;

        /// <summary>
        /// The constructor assigns each of these public fields. They can also be reached through
        /// the asserting getters below, except _friendsListCC, _soundsCC and _gameCC's siblings
        /// that have no getter.
        /// </summary>
        public IntroCC _introCC = null;
        public MainCC _mainCC = null;
        public HelpCC _helpCC = null;
        public StatsCC _statsCC = null;
        public ScoresCC _scoresCC = null;
        public AwardsCC _awardsCC = null;
        public AboutCC _aboutCC = null;
        public GameCC _gameCC = null;
        public GameOverCC _gameOverCC = null;
        public GeneralCC _generalCC = null;
        public InGameCC _inGameCC = null;
        public VideosCC _videosCC = null;
        public PlayerCC _playerCC = null;
        public PauseCC _pauseCC = null;
        public PopupCC _popupCC = null;
        public DisplayCC _displayCC = null;
        public SoundsCC _soundsCC = null;
        public DlcCC _dlcCC = null;
        public DlcCodeCC _dlcCodeCC = null;
        public FullInfoCC _fullInfoCC = null;
        public StatbarCC _statbarCC = null;
        public FriendsCC _friendsCC = null;
        public FriendsListCC _friendsListCC = null;
        public GameAdsCC _gameAdsCC = null;
        public UserScreens _userScreens = null;
        public ModulesScreens _modulesScreens = null;
        public CardsScreens _cardsScreens = null;
        public RecommendScreen _recommendScreen = null;
        public ContactsScreens _contactsScreens = null;

        /// <summary>
        /// Each getter asserts that its controller is present before returning it. Because the
        /// constructor fills every field, the assert can only trip if a public field is later set
        /// to null.
        /// </summary>
        public IntroCC GetIntroCC() { Log.Assert(_introCC != null, ""); return _introCC; }
        public MainCC GetMainCC() { Log.Assert(_mainCC != null, ""); return _mainCC; }
        public StatsCC GetStatsCC() { Log.Assert(_statsCC != null, ""); return _statsCC; }
        public ScoresCC GetScoresCC() { Log.Assert(_scoresCC != null, ""); return _scoresCC; }
        public AwardsCC GetAwardsCC() { Log.Assert(_awardsCC != null, ""); return _awardsCC; }
        public HelpCC GetHelpCC() { Log.Assert(_helpCC != null, ""); return _helpCC; }
        public AboutCC GetAboutCC() { Log.Assert(_aboutCC != null, ""); return _aboutCC; }
        public GameCC GetGameCC() { Log.Assert(_gameCC != null, ""); return _gameCC; }
        public GameOverCC GetGameOverCC() { Log.Assert(_gameOverCC != null, ""); return _gameOverCC; }
        public DisplayCC GetDisplayCC() { Log.Assert(_displayCC != null, ""); return _displayCC; }
        public GeneralCC GetGeneralCC() { Log.Assert(_generalCC != null, ""); return _generalCC; }
        public InGameCC GetInGameCC() { Log.Assert(_inGameCC != null, ""); return _inGameCC; }
        public VideosCC GetVideosCC() { Log.Assert(_videosCC != null, ""); return _videosCC; }
        public PlayerCC GetPlayerCC() { Log.Assert(_playerCC != null, ""); return _playerCC; }
        public PauseCC GetPauseCC() { Log.Assert(_pauseCC != null, ""); return _pauseCC; }
        public PopupCC GetPopupCC() { Log.Assert(_pauseCC != null, ""); return _popupCC; }
        public DlcCC GetDlcCC() { Log.Assert(_dlcCC != null, ""); return _dlcCC; }
        public DlcCodeCC GetDlcCodeCC() { Log.Assert(_dlcCodeCC != null, ""); return _dlcCodeCC; }
        public FullInfoCC GetFullInfoCC() { Log.Assert(_fullInfoCC != null, ""); return _fullInfoCC; }
        public FriendsCC GetFriendsCC() { Log.Assert(_friendsCC != null, ""); return _friendsCC; }
        public GameAdsCC GetGameAdsCC() { Log.Assert(_gameAdsCC != null, ""); return _gameAdsCC; }
        public StatbarCC GetStatbarCC() { Log.Assert(_statbarCC != null, ""); return _statbarCC; }
        public UserScreens GetUserScreens() { Log.Assert(_userScreens != null, ""); return _userScreens; }
        public ModulesScreens GetModulesScreens() { Log.Assert(_modulesScreens != null, ""); return _modulesScreens; }
        public CardsScreens GetCardsScreens() { Log.Assert(_cardsScreens != null, ""); return _cardsScreens; }
        public ContactsScreens GetContactsScreens() { Log.Assert(_contactsScreens != null, ""); return _contactsScreens; }
        public RecommendScreen GetRecommendScreen() { Log.Assert(_contactsScreens != null, ""); return _recommendScreen; }

        /// <summary>
        /// Built at field initialisation, before the constructor body runs. That is why
        /// GetLayoutsCC returns it without an assert.
        /// </summary>
        private LayoutsCC _layoutsCC = new SolScreens.LayoutsCC();
        public LayoutsCC GetLayoutsCC() { return _layoutsCC; }
        //--------------------------------------------------------------------
        public class LayoutsCC
        {
            public void StartingCB() { }
            public void CreateCollection(MWin mwin) { Log.ErrorNotImplemented(null); }
        }
        //--------------------------------------------------------------------
        public SolScreens(Program program, Modules modules, SolGame game, MWin mwin) : base(program, mwin, false)
        {
            _program = program;
            Log.Assert(_program != null, "No program");

            _game = game;
            Log.Assert(_game != null, "No game");

            // The order of creation matters. The General, Display and Sounds controllers must
            // exist before their methods are bound into the sub-screens at the end. _userScreens
            // is passed to ModulesScreens, _modulesScreens to CardsScreens, and _contactsScreens
            // to RecommendScreen, so each of these must be built before the object that receives
            // it.
            _introCC = new IntroCC(game, this);
            _mainCC = new MainCC(game, mwin, this);
            _statsCC = new StatsCC(game, this);
            _scoresCC = new ScoresCC(game, this);
            // Unlike its siblings, AwardsCC receives the award list taken from the game's awards
            // object, not the game itself.
            _awardsCC = new AwardsCC(this, game.GetAwards().GetAwards());
            _aboutCC = new AboutCC(game, this);
            _helpCC = new HelpCC(game, mwin, this);
            _gameCC = new GameCC(game, mwin, this);
            _gameOverCC = new GameOverCC(game, this);
            _generalCC = new GeneralCC(game, mwin, this);
            _displayCC = new DisplayCC(game, mwin, this);
            _soundsCC = new SoundsCC(game, mwin, this);
            _inGameCC = new InGameCC(game, this);
            _videosCC = new VideosCC(game, this);
            _playerCC = new PlayerCC(game, this);
            _pauseCC = new PauseCC(game, this);
            _popupCC = new PopupCC(game, this);
            _dlcCC = new DlcCC(game, this);
            _dlcCodeCC = new DlcCodeCC(game, this);
            _fullInfoCC = new FullInfoCC(game, this);
            _statbarCC = new StatbarCC(game, this);
            _friendsCC = new FriendsCC(game, this);
            _friendsListCC = new FriendsListCC(game, this);
            _gameAdsCC = new GameAdsCC(program, null, this);
            // If the token lookup returns null, the ?. operator yields null, so the group then
            // gets a null note text instead of throwing.
            _userScreens = new UserScreens(program, modules, this, mwin, Languages.LS("Country_Note_Scores")?.Text, true);

            // The positional bools come from platform checks made once here, so they stay fixed
            // for the life of this object. Most lambdas guard against a null game by returning
            // null or false, or by doing nothing. The main-menu lambda is true only when the game
            // state is MainMenu. The options-done lambda returns false without a game; otherwise
            // it calls OptionsScreenDone and returns true. The light-options lambda also returns
            // null when the game has no user.
            _modulesScreens = new ModulesScreens(program, modules, this, mwin, _userScreens, game.GetSets(),
                null, true, !Platform.IsMobile(), false, !Platform.IsConsole(),
                !Platform.IsMobile(), true, Platform.IsDesktop(), !Platform.HasSingleUserOnly(), true, !Platform.IsMobile(), true, false, true, true,
                () => game.GetModulesOptions(),
                () => { return game != null && game.GetGameState() == SolGame.GameState.MainMenu; },
                () => { return Platform.IsHybridModeAvailable(); },
                () => { _game?.GetGen()?.GamesSetupCurrentGames(); },
                () => { if (game == null) { return false; } game.OptionsScreenDone(); return true; },
                null,
                (in Dimension back, bool yes) => { if (game == null) { return; } game.RenderForMenus(in back, yes); },
                () => { if (game == null) { return null; } return game.GetCameras(); },
                () => { if (game != null) { game.CameraChanged(true); } },
                () => { if (game == null || game.GetUser(false) == null) { return null; } return game.GetUserOptions(false).LightOptions; },
                () => { if (game != null) { game.UpdateLights(true); } },
                () => { if (game == null) { return null; } return game.GetSets(); },
                null,
                UpdateKeyMappingsCB,
                KeysMouseControlPressedCB);

            // The provider lambdas give the game's cards, decks and load-cards objects, or null
            // when there is no game. The unlock callback passes its two arguments straight on to
            // UnlockCardDecksCB.
            _cardsScreens = new CardsScreens(this, modules, _modulesScreens, null, false,
                    () => { if (game == null) { return null; } return game.GetCards(); },
                    () => { if (game == null) { return null; } return game.GetDecks(); },
                    () => { if (game == null) { return null; } return game.GetLoadCards(); },
                    false, true,
                    Languages.LS("Decks_Lock4ColsMessageSol")?.Text,
                    (x, y) => { if (game == null) { return; } game.UnlockCardDecksCB(x, y); }
                    );

            // Contacts take the encryption object reached through the game's program. The
            // recommend screen below uses the one on _program and takes _contactsScreens. Its name
            // lambda yields null when there is no game or no user.
            _contactsScreens = new ContactsScreens(this, null, _game.GetProgram()._encryption);
            _recommendScreen = new RecommendScreen(this, _contactsScreens,
                () => { return game?.GetUser(true)?.GetNameForDisplay(true); },
                GameId.Solitaire, 7.84f, _program._encryption, null
                );

            // The three sub-screens are added in the order General, Display, Sounds. Each one
            // routes its layout, start, tick, render, button and closing callbacks to method
            // groups bound to the matching controller instance. TextOrToken pairs a literal title
            // with a localisation token.
            _modulesScreens.GetOptionsCC(false).AddSubScreen(new OptionsCC.OptionsSubScreen()
            {
                SubScreenId = GeneralOptionsSubScreenId,
                TitleShort = new OptionsCC.TextOrToken("Main", "Options_MainTitleShort"),
                TitleLong = new OptionsCC.TextOrToken("General Options", "Options_MainTitle"),
                AddMainWinWindowButtonsToWindowCB = _generalCC.AddMainWinWindowButtonsToWindowForLayout,
                StartingCB = _generalCC.StartingCB,
                TickCB = _generalCC.TickCB,
                RenderCB = _generalCC.RenderCB,
                ButtonsCB = _generalCC.ButtonsCallback,
                OptionsMenuClosingCB = _generalCC.OptionsMenuClosingCB
            });

            _modulesScreens.GetOptionsCC(false).AddSubScreen(new OptionsCC.OptionsSubScreen()
            {
                SubScreenId = DisplayOptionsSubScreenId,
                TitleShort = new OptionsCC.TextOrToken("Display", "Options_DisplayTitleShort"),
                TitleLong = new OptionsCC.TextOrToken("Display Options", "Options_DisplayTitle"),
                AddMainWinWindowButtonsToWindowCB = _displayCC.AddMainWinWindowButtonsToWindowForLayout,
                StartingCB = _displayCC.StartingCB,
                TickCB = _displayCC.TickCB,
                RenderCB = _displayCC.RenderCB,
                ButtonsCB = _displayCC.ButtonsCallback,
                OptionsMenuClosingCB = _displayCC.OptionsMenuClosingCB
            });

            _modulesScreens.GetOptionsCC(false).AddSubScreen(new OptionsCC.OptionsSubScreen()
            {
                SubScreenId = SoundsOptionsSubScreenId,
                TitleShort = new OptionsCC.TextOrToken("Sounds", "Options_SoundsTitleShort"),
                TitleLong = new OptionsCC.TextOrToken("Sounds", "Options_SoundsTitle"),
                AddMainWinWindowButtonsToWindowCB = _soundsCC.AddMainWinWindowButtonsToWindowForLayout,
                StartingCB = _soundsCC.StartingCB,
                TickCB = _soundsCC.TickCB,
                RenderCB = _soundsCC.RenderCB,
                ButtonsCB = _soundsCC.ButtonsCallback,
                OptionsMenuClosingCB = _soundsCC.OptionsMenuClosingCB
            });
        }

        //--------------------------------------------------------------------------

        public override bool SetupProgramScreens()
        {
            // Each registration is tried even after an earlier one fails, so a single failure does
            // not skip the rest. For example, if the Stats registration fails, the other eighteen
            // screen registrations and the five group registrations still run, and the method
            // returns false.
            bool fine = true;

            if (!AddScreen(IntroScreenId, _introCC)) { fine = false; }
            if (!AddScreen(MainScreenId, _mainCC)) { fine = false; }
            if (!AddScreen(StatsScreenId, _statsCC)) { fine = false; }
            if (!AddScreen(ScoresScreenId, _scoresCC)) { fine = false; }
            if (!AddScreen(AwardsScreenId, _awardsCC)) { fine = false; }
            if (!AddScreen(AboutScreenId, _aboutCC)) { fine = false; }
            if (!AddScreen(HelpScreenId, _helpCC)) { fine = false; }
            if (!AddScreen(GameOverScreenId, _gameOverCC)) { fine = false; }
            if (!AddScreen(InGameScreenId, _inGameCC)) { fine = false; }
            if (!AddScreen(VideosScreenId, _videosCC)) { fine = false; }
            if (!AddScreen(PlayerScreenId, _playerCC)) { fine = false; }
            if (!AddScreen(PauseScreenId, _pauseCC)) { fine = false; }
            if (!AddScreen(PopupScreenId, _popupCC)) { fine = false; }
            if (!AddScreen(DlcScreenId, _dlcCC)) { fine = false; }
            if (!AddScreen(DlcCodeScreenId, _dlcCodeCC)) { fine = false; }
            if (!AddScreen(FullInfoScreenId, _fullInfoCC)) { fine = false; }
            if (!AddScreen(FriendsScreenId, _friendsCC)) { fine = false; }
            if (!AddScreen(FriendsListScreenId, _friendsListCC)) { fine = false; }
            if (!AddScreen(GameAdsScreenId, _gameAdsCC)) { fine = false; }

            // The groups register their own screens after the individual controllers. Their
            // failures feed the same flag as the individual registrations.
            if (!_userScreens.AddScreens(true)) { fine = false; }
            if (!_modulesScreens.AddScreens()) { fine = false; }
            if (!_cardsScreens.AddScreens()) { fine = false; }
            if (!_recommendScreen.AddScreen()) { fine = false; }
            if (!_contactsScreens.AddScreens()) { fine = false; }

            return fine;
        }

        /// <summary>
        /// Builds a fresh list each time it is called. Each entry pairs a localised action label
        /// with either literal key text or a localised key name; shared entries come from KeysCC
        /// factory methods. On consoles the full-screen entry is left out, so the list holds 19
        /// entries there and 20 elsewhere.
        /// </summary>
        private System.Collections.Generic.List<BrasaRix.Modules.GUI.KeysCC.KeyMappingEntry> UpdateKeyMappingsCB()
        {
            System.Collections.Generic.List<BrasaRix.Modules.GUI.KeysCC.KeyMappingEntry> km = new();
            km.Add(new(Engine.Languages.LS("Keys_NewGame"), "Control + N"));
            km.Add(new(Engine.Languages.LS("Keys_MoveCursor"), Engine.Languages.LS("Misc_ArrowKeys")));

            km.Add(new(Engine.Languages.LS("Keys_MainPress"), Engine.Languages.LS("Misc_SpaceKey")));
            km.Add(new(Engine.Languages.LS("Keys_SecondaryPress"), Engine.Languages.LS("Misc_EnterKey")));
            km.Add(new(Engine.Languages.LS("Keys_Undo"), "Control + Z"));
            km.Add(new(Engine.Languages.LS("Keys_Redo"), "Control + Y"));

            km.Add(new(Engine.Languages.LS("Keys_DeckCardKeyText"), Engine.Languages.LS("Misc_TabKey")));
            km.Add(new(Engine.Languages.LS("Keys_FoundationKeyText"), "F"));
            km.Add(new(Engine.Languages.LS("Keys_Auotplay"), "A"));
            km.Add(new(Engine.Languages.LS("Keys_Rules"), "F1"));

            km.Add(BrasaRix.Modules.GUI.KeysCC.GetOptionsMapping("O"));
            km.Add(BrasaRix.Modules.GUI.KeysCC.GetCamerasMapping());
            km.Add(BrasaRix.Modules.GUI.KeysCC.GetBoardsMapping());
            km.Add(BrasaRix.Modules.GUI.KeysCC.GetEditBoardMapping());
            km.Add(BrasaRix.Modules.GUI.KeysCC.GetEditDeckMapping());

            km.Add(new(Engine.Languages.LS("Keys_ShowScores"), "S"));
            km.Add(new(Engine.Languages.LS("Keys_SwapButtons"), "W"));
            km.Add(new(Engine.Languages.LS("Keys_Pause"), "P"));

            if (!Platform.IsConsole())
            {
                km.Add(BrasaRix.Modules.GUI.KeysCC.GetToggleFullScreenMapping());
            }
            
            km.Add(BrasaRix.Modules.GUI.KeysCC.GetMainMenuMapping());

            return km;
        }

        /// <summary>
        /// Builds a localised help popup whose button roles depend on SwapMouseButtons. When it is
        /// off, the message reads left: drag, then right: quick moves, a blank line and the swap
        /// hint. When it is on, the two roles trade places. It reads _game with no null check, so
        /// it relies on the constructor's non-null game.
        /// </summary>
        private void KeysMouseControlPressedCB()
        {
            string left = Engine.Languages.LS("Misc_LeftMouseButton").Text;
            string right = Engine.Languages.LS("Misc_RightMouseButton").Text;
            string quick = Engine.Languages.LS("Keys_MouseControlsQuickMoves").Text;
            string drag = Engine.Languages.LS("Keys_MouseControlsDragCrards").Text;
            string swap = Engine.Languages.LS("Keys_MouseControlsSwap").Text;
            string msg = "";

            if (_game.GetUserOptions(false).Misc.SwapMouseButtons)
            {
                msg = left + ": " + quick + "\n" + right + ": " + drag + "\n\n" + swap;
            }
            else
            {
                msg = left + ": " + drag + "\n" + right + ": " + quick + "\n\n" + swap;
            }

            _game.GetMWin(false).PopupMessage(Engine.Languages.LS("Keys_MouseControlsMessageTitle").Text, msg);
        }


        //----------------------------------------------------------------------------

        public override void PreScreensStartCB() { }
        public override void PostScreensStartCB(FourCharId screenId) { }
        /// <summary>
        /// Removes every collection from the desktop before a screen change, so the next screen
        /// starts with an empty desktop and builds its own collections. The other hooks here do
        /// nothing.
        /// </summary>
        public override void PreScreenChangeCB() { _mwin.GetDesktop().RemoveAllCollections(); }
        public override void PostScreenChangeCB(FourCharId screenNum) { }
        public override void PostScreensFinishCB() { }

        //----------------------------------------------------------------------------

        public bool CreateGraphics()
        {
            // Each group is asked to create graphics only if it exists, and any failure turns the
            // result false without stopping the remaining steps.
            bool fine = true;

            if (_userScreens != null)
            {
                if (!_userScreens.CreateGraphics())
                { fine = false; }
            }

            if (_modulesScreens != null)
            {
                if (!_modulesScreens.CreateGraphics())
                { fine = false; }
            }

            if (_cardsScreens != null)
            {
                if (!_cardsScreens.CreateGraphics())
                { fine = false; }
            }

            // The else-if chain means at most one of Main, Friends or Dlc rebuilds its graphics,
            // and only the one that is the current screen. Among the per-screen controllers, only
            // the GameAds step below feeds the result flag.
            if (GetCurrentScreen() == SolScreens.MainScreenId)
            {
                GetMainCC().CreateGraphics();
            }
            else if (GetCurrentScreen() == SolScreens.FriendsScreenId)
            {
                GetFriendsCC().CreateGraphics();
            }
            else if (GetCurrentScreen() == SolScreens.DlcScreenId)
            {
                GetDlcCC().CreateGraphics(false);
            }

            if (GetCurrentScreen() == GameAdsScreenId)
            {
                if (!_gameAdsCC.CreateGraphics())
                { fine = false; }
            }

            return fine;
        }

        //----------------------------------------------------------------------------

        public void DestroyGraphics()
        {
            // Teardown differs from creation. The groups are torn down when present, and Main,
            // Friends and Dlc are destroyed whatever the current screen is, while CreateGraphics
            // only rebuilds the current one. GameAds is torn down only while it is the current
            // screen, which matches how it is created.
            if (_userScreens != null)
            {
                _userScreens.DestroyGraphics();
            }

            if (_modulesScreens != null)
            {
                _modulesScreens.DestroyGraphics();
            }

            if (_cardsScreens != null)
            {
                _cardsScreens.DestroyGraphics();
            }

            GetMainCC().DestroyGraphics();
            GetFriendsCC().DestroyGraphics();
            GetDlcCC().DestroyGraphics();

            if (GetCurrentScreen() == GameAdsScreenId)
            {
                _gameAdsCC.DestroyGraphics();
            }

        }
        //----------------------------------------------------------------------------

    }

    //----------------------------------------------------------------------------
}

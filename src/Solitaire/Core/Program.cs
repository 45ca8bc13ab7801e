/*
 * Hosts a Klondike solitaire game on top of Engine.Program. The constructor logs device details,
 * loads language texts and creates the encryption object, then builds the shared modules for
 * users, countries and resolution. The base class then calls the overrides.
 * InitialisePreContentLoaded creates the SolGame, the two later init and resource methods build
 * graphics, and the per-frame update, render and input calls are forwarded to that game.
 * Activation events set a background flag that pauses update and render work, and an optional
 * publish-test stage counter drives a timed sequence that takes a screenshot and closes the
 * program.
 */
#nullable enable annotations
using System;

using Engine;

using ESystem = System.Environment;

using BrasaRix.Modules;
using static BrasaRix.Updater;

using Android.Content.Res;

using Plugin.DeviceInfo;

// ReSharper disable PossibleInvalidOperationException
// ReSharper disable UnusedMember.Local

namespace Solitaire.Core
{
    public class Program : Engine.Program
    {
        #region Fields

        /// <summary>
        /// Created in SetupModules during construction, so the overrides use it without null
        /// checks.
        /// </summary>
        private BrasaRix.Modules.Modules _modules;
        /// <summary>
        /// Null until InitialisePreContentLoaded and again after ProgramExiting, which is why most
        /// overrides check it first.
        /// </summary>
        private SolGame _game;
        private Engine.GUI.MWin _mwin;

        /// <summary>
        /// Captured when the instance is initialised, before the constructor body runs.
        /// </summary>
        private readonly DateTime _classStartTime = DateTime.Now;

        /// <summary>
        /// Set when the program is deactivated; while it is true, ProcessUpdate returns true
        /// without ticking and ProcessRender draws nothing.
        /// </summary>
        private bool _appInBg;

        /// <summary>
        /// When this has a value, PublishTestTick runs its timed sequence on each update and
        /// SetupResolution skips the weekly version check; while it is null, neither happens.
        /// </summary>
        internal int? _publishTestStage = null;
        /// <summary>
        /// Deadline for the current publish-test stage; stage 0 sets it before stages 1 to 3 read
        /// it.
        /// </summary>
        internal DateTime? _publishTestTime = null;

        public Encryption _encryption;

        // Several players share the program, each picked on the user select screen.
        private const bool MULTIPLE_USERS_BUILD = true;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public Program(bool useTelriLiaStandardAppDataFolder, FolderLocation? appDataFolderLocation, string appDataSubFolders,
            IVector2d screenSizeAndroid, AssetManager assetManagerAndroid)
            : base(useTelriLiaStandardAppDataFolder, appDataFolderLocation, appDataSubFolders, assetManagerAndroid, LogsUICreationSetting.CreateForDebugOnly)
        {
            DoConstruction(screenSizeAndroid);
        }

        /// <summary>
        /// Order matters here. Languages must be initialised before SetupResolution applies a
        /// stored language name. The encryption object must exist before SetupModules and
        /// SetupResolution pass it to the user manager and resolution module. CompleteConstruction
        /// runs last, with the Android screen size.
        /// </summary>
        private void DoConstruction(IVector2d screenSizeAndroid)
        {
            Log.LogsPrefixForConsole = "Sol> ";
            OutputDeviceInfo();
            SetupLanguages();
            _encryption = new Encryption(MULTIPLE_USERS_BUILD ? "PLACEHOLDER_KEY!" : "PLACEHOLDER_KEY!", true);
            SetupLogsUI();
            SetupModules();
            SetupResolution();
            CompleteConstruction(screenSizeAndroid);
        }

        private void SetupLogsUI()
        {
            //NOTE: Enabled for all builds. Decided is useful for release builds too in case a User has problems.
            LogsUI? logsUI = _logsUI;
        }

        /// <summary>
        /// Resolves to the Solitaire texts folder under the platform assets folder, for example
        /// "&lt;assets&gt;/Solitaire/Texts".
        /// </summary>
        private static readonly string DF_APP_TEXTS_PATH = Platform.AssetsFolderName + @"/" + "Solitaire" + @"/Texts";

        /// <summary>
        /// Adds the app, common and cards text paths in that order and returns false at the first
        /// one that fails. InitFinished runs only after all three succeed. Having one language or
        /// fewer is logged as an error, but the method still returns true.
        /// </summary>
        private bool SetupLanguages()
        {
            #region Init Main Languages System

            if (!Languages.Init(DF_APP_TEXTS_PATH, null, false)) 
                return false;
            if (!Languages.InitAddCommonTextsPath()) 
                return false;
            if (!Languages.InitAddCardsTextsPath()) 
                return false;
            Languages.InitFinished();
            if (Languages.GetNumberOfLanguages() <= 1)
                Log.Error("Languages are missing");

            #endregion Init Main Languages System

            return true;
        }

        private void SetupModules()
        {
            // The callback maps only UserItem.TitlePic to the title image path; every other item
            // gets null.
            _modules = new BrasaRix.Modules.Modules(this, "Klondike", Version.GAME_VERSION,
                (item) => item switch
                    {
                        BrasaRix.Modules.Modules.UserItem.TitlePic => "Content/Solitaire/MainSolText.png",
                        _ => null
                    }
                );
            // The user-created-or-loaded callback forwards to the game, so it relies on _game
            // having been created by InitialisePreContentLoaded before any user is created or
            // loaded.
            _modules.SetupUserManager(Version.RESOLUTION_FILE_VERSION, 2, _encryption, null, typeof(Options.UserExtraData), null, null, null, null,
                (x,y,z) =>
                    {
                        Log.Assert(_game != null, "No game.");
                        return _game.AfterUserCreatedOrLoaded(x, y, z);
                    },
                null,
                new BrasaRix.Modules.Modules.UserModuleDetails
                    {
                        TitlePicType = BrasaRix.Modules.Modules.PictureType.Texture,
                        TitlePicHasAlpha = true,
                        ShowSplash = true,
                        GgTextPicType = BrasaRix.Modules.Modules.PictureType.Picture,
                        CountryScreensEnabled = true,
                        IsMultiLingual = true,
                        ModeOptions = Platform.IsDesktop() ?
                                        BrasaRix.Modules.Modules.UserModeOptions.DesktopUserCounting :
                                        BrasaRix.Modules.Modules.UserModeOptions.SingleUserModeOnly
                    }
                );
            // Only MainSolTextFull.png is redirected to the shorter title image; any other
            // filename is logged as unexpected and gets null.
            _modules.SetPictureTextureFileOverwriteCB(delegate(string path, string filename)
                {
                    if (filename.Is("MainSolTextFull.png")) return "Content/Solitaire/MainSolText.png";
                    Log.Error($@"Unexpected file <{filename}>");
                    return null;
                }
                );

            _modules.SetupCountries(true);
        }

        private void SetupResolution()
        {
            _modules.SetupResolution(new BrasaRix.Modules.Resolution.ModuleInfo
                    {
                    ProgName = ProgramName.Solitaire,
                    ProgType = ProgramType.ExtraVersion1,
                    ProgMainVersion = Version.GAME_VERSION,
                    ProgResFileVersion = Version.RESOLUTION_FILE_VERSION,
                    ProgFullName = Version.GetGameDisplayName(),
                    PreferWindowedMode = true
                    }, 
                _encryption, 
                null
                );
            // Settings are loaded before the language is chosen, so a stored language name with
            // content overrides the one picked during SetupLanguages.
            _modules.Resolution.LoadSettings();
            if (_modules.Resolution.Settings.LanguageName.HasContent()) Languages.SetCurrentLanguage(_modules.Resolution.Settings.LanguageName);

            UseLatinAndJapaneseCharsetAlways(true);

            #region Version Check

            // Skipped during a publish test run, that is, whenever _publishTestStage has a value.
            if (!_publishTestStage.HasValue) _modules.Resolution.DoWeeklyVersionCheck(false);

            #endregion Version Check
        }

        #endregion Constructor

        #region virtual overrides

        /// <summary>
        /// Creates the game and fetches its window before content is loaded. PreDeviceInit then
        /// starts the sound engine and lets the game do its own pre-device setup.
        /// </summary>
        protected override bool InitialisePreContentLoaded()
        {
            if (!SetupAll()) return false;
            _game = new SolGame(this, _modules, "Game", 0);
            _mwin = _game.GetMWin();
            Log.Assert(_mwin != null, "No mwin.");
            _game.InitVars();
            PreDeviceInit();
            return true;
        }

        private bool SetupAll()
        {
            return true;
        }

        private bool PreDeviceInit()
        {
            bool result = true;
            // The sound engine is started even when the game is missing.
            SolSound.InitSoundEngine(this);
            if (_game == null)
            {
                Log.Error("No game.");
                return false;
            }
            if (!_game.PreDeviceInit()) result = false;
            return result;
        }

        /// <summary>
        /// Both graphics steps always run; a failure in either one only turns the result to false.
        /// </summary>
        protected override bool LoadResources()
        {
            bool result = true;
            if (!CreateMainGraphics()) result = false;
            Log.Assert(_game != null);
            if (!_game.CreateGraphics()) result = false;
            return result;
        }

        private bool CreateMainGraphics()
        {
            _modules.CreateMenuGraphics();
#pragma warning disable CA1416
            _modules.Countries.CreateGraphics();
#pragma warning restore CA1416
            PlatformGraphics.LoadPictureIfNeeded(this);
            return true;
        }

        /// <summary>
        /// Game graphics are destroyed before the main graphics, the reverse of the creation order
        /// in LoadResources.
        /// </summary>
        protected override void UnloadResources()
        {
            _game?.DestroyGraphics();
            DestroyMainGraphics();
        }

        private void DestroyMainGraphics()
        {
            _modules.DestroyMenuGraphics();
            PlatformGraphics.UnloadPicture();
#pragma warning disable CA1416
            _modules.Countries.DestroyGraphics();
#pragma warning restore CA1416
        }

        protected override bool InitialisePostContentLoaded()
        {
            bool result = true;
            Log.Assert(_game != null);
            if (!_game.Post3dInit()) result = false;
            return result;
        }

        protected override void WindowResized()
        {
            _game?.WindowResizedCB();
        }

        protected override void ProgramActivated()
        {
            ProgramActivatedOrDeactivated(true);
        }

        protected override void ProgramDeactivated()
        {
            ProgramActivatedOrDeactivated(false);
        }

        private void ProgramActivatedOrDeactivated(bool active)
        {
            _appInBg = ! active;
            if (_game == null)
            {
                Log.Error("No game.");
                return;
            }
            _game.AppActivatedCB(active);
        }

        /// <summary>
        /// Returns true while in the background or before a window exists, so updating can carry on
        /// later; only a missing graphics object gives false.
        /// </summary>
        protected override bool ProcessUpdate()
        {
            if (_appInBg) return true;
            if (_graphics == null) return false;
            if (_window == null) return true;
            PublishTestTick();
            _game?.Tick();
            return true;
        }

        /// <summary>
        /// Stage 0 sets a deadline 10 s ahead. Stage 1 waits for it, pops up an error message and
        /// adds 5 s if any error was logged. Stage 2 saves a screenshot and sets another 5 s. Stage
        /// 3 closes the program with exit code -1 if an error occurred, otherwise 100. Example with
        /// no errors and a start at time t: stage 2 reads the unchanged deadline, so the screenshot
        /// comes at about t+10 s and the close at about t+15 s. With errors, these are about t+15 s
        /// and t+20 s.
        /// </summary>
        private void PublishTestTick()
        {
            if (!_publishTestStage.HasValue) return;

            switch (_publishTestStage.Value)
            {
                case 0:
                    _publishTestTime = DateTime.Now.AddSeconds(10);
                    _publishTestStage++;
                    break;
                case 1:
                    if (DateTime.Now > _publishTestTime.Value)
                    {
                        if (Log.AnErrorOccurred)
                        {
                            _game?.GetMWin(true)?.PopupErrorMessage("Errors Occurred.");
                            _publishTestTime = DateTime.Now.AddSeconds(5);
                        }
                        _publishTestStage++;
                    }
                    break;
                case 2:
                    if (DateTime.Now > _publishTestTime.Value)
                    {
                        SaveScreenshot("/Projects/Publish_Screenshot.png", true);
                        _publishTestTime = DateTime.Now.AddSeconds(5);
                        _publishTestStage++;
                    }
                    break;
                case 3:
                    if (DateTime.Now > _publishTestTime.Value)
                    {
                        // The stage is advanced before closing, so no later tick repeats the
                        // close. At stage 4 no case matches and the method does nothing.
                        _publishTestStage++;
                        Misc.CloseProgram(this, Log.AnErrorOccurred ? -1 : 100);
                    }
                    break;
            }
        }

        /// <summary>
        /// The logs UI is drawn after the game.
        /// </summary>
        protected override void ProcessRender()
        {
            if (_graphics == null) return;
            if (_appInBg) return;
            _game?.Render();
            _logsUI?.Render();
        }

        /// <summary>
        /// Input is rejected with false before a window exists, and logged as an error when no game
        /// exists.
        /// </summary>
        protected override bool ProcessInput(in Input.InputEvent e)
        {
            if (_window == null) 
                return false;
            if (_game == null)
            {
                Log.Error("No game.");
                return false;
            }
            return _game.ProcessInput(in e);
        }

        /// <summary>
        /// Orientation changes are forwarded only on mobile platforms, and only once a game exists.
        /// </summary>
        protected override void OrientationChanged()
        {
            if (_game == null) return;
            if (!Platform.IsMobile()) return;
            _game.OrientationChanged(GetOrientation(), true);
        }

        /// <summary>
        /// The game is set to null after Exiting so later calls see no game. Sound and languages
        /// are shut down even if no game was ever created.
        /// </summary>
        protected override void ProgramExiting()
        {
            if (_game != null)
            {
                _game.Exiting();
                _game = null;
            }
            SolSound.ExitSoundEngine();
            Languages.Exit();
        }

        #endregion virtual overrides

        #region Misc

        /// <summary>
        /// The plugin's device info is inside try/catch, so a failure there is logged and the
        /// Android version lines are still written. The app version is logged only when it differs
        /// from "1.0", and " (Sim)" marks a device that is not physical.
        /// </summary>
        private void OutputDeviceInfo()
        {
            Log.InfoShort("Game: " + Version.GetGameDisplayName() + " (Klondike)");
            Log.InfoShort("Version " + Version.GAME_VERSION + " (UFV: " + Version.RESOLUTION_FILE_VERSION + ")");
            Log.InfoShort("Platform: " + Platform.GetDeviceDisplayName());
            Log.InfoShort("OS Version: " + Platform.GetOperatingSystemVersion());
            try
            {
                if (!CrossDeviceInfo.Current.AppVersion.Is("1.0")) Log.InfoShort("App Version: " + CrossDeviceInfo.Current.AppVersion + " (" + CrossDeviceInfo.Current.AppBuild + ")");
                Log.InfoShort("Device: " + CrossDeviceInfo.Current.Platform + " (" + CrossDeviceInfo.Current.Idiom + ") Version " + CrossDeviceInfo.Current.Version + (CrossDeviceInfo.Current.IsDevice ? "" : " (Sim)"));
            }
            catch (Exception e)
            {
                Log.Exception(e, "DeviceInfo");
            }

            Log.Info("---");
            int? sdkVersion = Engine.Android.Utils.GetBuildSdkVersion(out string androidVersion);
            Log.InfoShort("Android Version: " + androidVersion + " (SDK: " + sdkVersion + ").");
        }

        #endregion Misc
    }
}

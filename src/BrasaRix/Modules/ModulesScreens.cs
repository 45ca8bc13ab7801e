/*
 * Builds the options-related screen content controllers for the modules layer, registers them with
 * the shared Screens manager and hooks most of them into the options menu as sub-screens. The
 * constructor decides which controllers exist from the include flags and the platform, passing the
 * caller's callbacks straight through; a controller that is not included stays null, and later
 * steps test for null before using it. AddScreens must run after construction: it registers each
 * existing controller under its screen id and then calls AddOptionsScreens, which needs the
 * options controller to exist. ResetAllVars sends RemoveVars to the same controllers.
 */
using Engine;
using Engine.GUI;
using BrasaRix.Modules.GUI;
using static BrasaRix.Modules.GUI.OptionsCC;
using static BrasaRix.Modules.GUI.SetsCC;
using static BrasaRix.Modules.GUI.CamerasCC;
using static BrasaRix.Modules.GUI.CamerasAltCC;
using static BrasaRix.Modules.GUI.LightsCC;
using static BrasaRix.Modules.GUI.KeysCC;

namespace BrasaRix.Modules
{
    /// <summary>
    /// Owns at most one controller per screen kind and exposes each through a getter that asserts
    /// it is present unless the caller passes canBeNull true.
    /// </summary>
    public class ModulesScreens
    {
        // ###################################################################################################
        // Public delegates.
        // ###################################################################################################

        public delegate void RenderGameDelegate(in Dimension area, bool renderBackgroundAlso);

        // ###################################################################################################
        // Public static fields and properties.
        // ###################################################################################################

        public static readonly FourCharId OptionsScreenId = new FourCharId("mOPT");
        public static readonly FourCharId CamerasScreenId = new FourCharId("mCAM");
        public static readonly FourCharId SystemScreenId = new FourCharId("mSYS");
        public static readonly FourCharId LightsScreenId = new FourCharId("mLIG");
        public static readonly FourCharId SetsScreenId = new FourCharId("mSET");
        public static readonly FourCharId SetsEditScreenId = new FourCharId("mSED");
        public static readonly FourCharId StartupScreenId = new FourCharId("mSTR");
        public static readonly FourCharId LogsScreenId = new FourCharId("mLOG");
        public static readonly FourCharId KeysScreenId = new FourCharId("mKEY");
        public static readonly FourCharId ControllersScreenId = new FourCharId("mCON");
        public static readonly FourCharId FeaturesScreenId = new FourCharId("mFET");

        /// <summary>
        /// Ids for options-menu entries added by AddOptionsScreens; they differ from the
        /// full-screen ids above, so a controller is both registered as a screen and added as an
        /// options sub-screen under a second id.
        /// </summary>
        public static readonly FourCharId CamerasOptionsSubScreenId = new FourCharId("CAMo");
        public static readonly FourCharId SystemOptionsSubScreenId = new FourCharId("SYSo");
        public static readonly FourCharId LightsOptionsSubScreenId = new FourCharId("LIGo");
        public static readonly FourCharId SetsOptionsSubScreenId = new FourCharId("SETo");
        public static readonly FourCharId StartupOptionsSubScreenId = new FourCharId("STRo");
        public static readonly FourCharId KeysOptionsSubScreenId = new FourCharId("KEYo");
        public static readonly FourCharId ControllersOptionsSubScreenId = new FourCharId("CONo");

        /// <summary>
        /// Holds no state; its constructor takes the screens manager but stores nothing, so
        /// building one only makes _featuresCC non-null for GetFeaturesCC.
        /// </summary>
        public class FeaturesCC
        {
            public FeaturesCC(Screens screens)
            {
            }
        }

        // ###################################################################################################
        // Private fields.
        // ###################################################################################################

        private Program _program;
        private Modules _modules;
        private MWin _mwin;
        private Screens _screens;
        /// <summary>
        /// Each controller field stays null when its include flag was false or was forced off on
        /// mobile; the getters, AddScreens, AddOptionsScreens and ResetAllVars all depend on that
        /// null test.
        /// </summary>
        private OptionsCC _optionsCC;
        private CamerasCC _camerasCC;
        private CamerasAltCC _camerasAltCC;
        private LightsCC _lightsCC;
        private SetsCC _setsCC;
        private LogsCC _logsCC;
        private KeysCC _keysCC;
        private ControllersCC _controllersCC;
        private BrasaRix.Modules.GUI.StartupCC _startupCC;
        private FeaturesCC _featuresCC;

        /// <summary>
        /// With the default canBeNull false, a missing options controller trips the assertion; pass
        /// true to check whether options were included without asserting. The getters below follow
        /// the same pattern for their own controllers.
        /// </summary>
        public OptionsCC GetOptionsCC(bool canBeNull = false)
        {
            Log.Assert(canBeNull || _optionsCC != null, "");
            return _optionsCC;
        }

        public CamerasCC GetCamerasCC(bool canBeNull = false)
        { Log.Assert(canBeNull|| _camerasCC != null, ""); return _camerasCC; }

        public CamerasAltCC GetCamerasAltCC(bool canBeNull = false)
        { Log.Assert(canBeNull || _camerasAltCC != null, ""); return _camerasAltCC; }
        
        public LightsCC GetLightsCC(bool canBeNull = false)
        { Log.Assert(canBeNull || _lightsCC != null, ""); return _lightsCC; }

        public SetsCC GetSetsCC(bool canBeNull = false) { Log.Assert(canBeNull || _setsCC != null, ""); return _setsCC; }

        public LogsCC GetLogsCC(bool canBeNull = false) { Log.Assert(canBeNull || _logsCC != null, ""); return _logsCC; }

        public KeysCC GetKeysCC(bool canBeNull = false) { Log.Assert(canBeNull || _keysCC != null, ""); return _keysCC; }

        public ControllersCC GetControllersCC(bool canBeNull = false) { Log.Assert(canBeNull || _controllersCC != null, ""); return _controllersCC; }

        public BrasaRix.Modules.GUI.StartupCC GetStartupCC(bool canBeNull = false) { Log.Assert(canBeNull || _startupCC != null, ""); return _startupCC; }

        /// <summary>
        /// The features controller is built by the constructor but is not registered in AddScreens
        /// or reset in ResetAllVars, so this getter is how it is reached.
        /// </summary>
        public FeaturesCC GetFeaturesCC(bool canBeNull = false) { Log.Assert(canBeNull || _featuresCC != null, ""); return _featuresCC; }

        /// <summary>
        /// The four dependencies are asserted after assignment, but flags and callbacks are not
        /// checked: a null callback is handed on to the controller as is. includeCamerasAlt
        /// defaults to false while includeCameras and the other include flags default to true.
        /// </summary>
        public ModulesScreens(Program program, Modules modules, Screens screens, MWin mwin, UserScreens userScreens, Sets sets, Controllers controllers, 
            
            bool includeOptions = true, bool includeCameras = true, bool includeCamerasAlt = false, bool includeSystem = true, bool includeLights = true, 
            
            bool includeSets = true, bool includeSetsEdit = true, bool includeStartup = true, bool includeLogs = true, 
            
            bool includeKeys = true, bool includeControllers = true, bool includeFeatures = true, 
            
            bool includeSetsTablePlayingAreaDesktop = true, bool showControllerButtons = true, 
            
            // Callbacks.
            OptionsCC.GetModulesOptionsDelegate getModulesOptionsCB = null, OptionsCC.IsInMainMenuDelegate isInMainMenuCB = null,
            OptionsCC.IsHybridModeAvailableDelegate isHybridModeAvailableCB = null, OptionsCC.OptionsLanguageChangedCB optionsLanguageChangedCB = null,
            OptionsCC.OptionsScreenDoneDelegate optionsScreenDoneCB = null, SetsCC.SetScreenClearColourDelegate setScreenClearColourCB = null,
            RenderGameDelegate renderGameCB = null, CamerasCC.GetCamerasDelegate getCamerasCB = null, CamerasCC.UpdateCameraDelegate updateCameraCB = null,
            LightsCC.GetLightOptionsDelegate getLightOptionsCB = null, LightsCC.UpdateLightsDelegate updateLightsCB = null, SetsCC.GetSetsDelegate getSetsCB = null,
            SetsCC.BoardUpdatedDelegate boardUpdatedCB = null, KeysCC.UpdateKeyMappingsDelegate updateKeyMappingsCB = null,
            KeysCC.MouseControlPressedDelegate keysMouseControlPressedCB = null)
        {
            _program = program;
            Log.Assert(_program != null, "No program");
            _modules = modules;
            Log.Assert(_modules != null, "No modules");
            _screens = screens;
            Log.Assert(_screens != null, "No screens");
            _mwin = mwin;
            Log.Assert(_mwin != null, "No mwin");

            // On mobile the sets-edit and controllers flags are overwritten with false whatever
            // the caller passed, so no ControllersCC is built there and no Controllers options
            // entry is added later.
            if (Platform.IsMobile())
            {
                includeSetsEdit = false;
                // Don't include controllers on mobiles.
                includeControllers = false;
            }

            // *******************************************************************************************************************************************************
            // Create the Modules GUI Screen Content Controllers and windows..
            // *******************************************************************************************************************************************************

            if (includeOptions)
            { _optionsCC = new OptionsCC(mwin, screens, _modules, this, userScreens, controllers, showControllerButtons, getModulesOptionsCB, isInMainMenuCB, isHybridModeAvailableCB, optionsLanguageChangedCB, optionsScreenDoneCB); }
            // The cameras, alternate cameras and lights controllers share the renderGameCB,
            // isInMainMenuCB and optionsScreenDoneCB given to this constructor, so one set of
            // caller hooks serves each of these screens.
            if (includeCameras)
            { _camerasCC = new CamerasCC(mwin, screens, getCamerasCB, updateCameraCB, renderGameCB, isInMainMenuCB, optionsScreenDoneCB); }
            if (includeCamerasAlt)
            { _camerasAltCC = new CamerasAltCC(mwin, screens, getCamerasCB, updateCameraCB, renderGameCB, isInMainMenuCB, optionsScreenDoneCB); }
            if (includeLights)
            { _lightsCC = new LightsCC(mwin, screens, getLightOptionsCB, updateLightsCB, renderGameCB, isInMainMenuCB, optionsScreenDoneCB); }
            // Like the options controller, the sets controller receives this instance along with
            // the modules object and controllers.
            if (includeSets)
            { _setsCC = new SetsCC(screens, modules, this, controllers, showControllerButtons, getSetsCB, setScreenClearColourCB, boardUpdatedCB, renderGameCB, isInMainMenuCB, optionsScreenDoneCB); }
            if (includeStartup)
            { _startupCC = new BrasaRix.Modules.GUI.StartupCC(screens, _modules, optionsScreenDoneCB); }
            // The logs controller takes only the screens manager and none of the callbacks.
            if (includeLogs)
            { _logsCC = new LogsCC(screens); }
            if (includeKeys)
            { _keysCC = new KeysCC(screens, controllers, showControllerButtons, updateKeyMappingsCB, keysMouseControlPressedCB, optionsScreenDoneCB); }
            if (includeControllers)
            { _controllersCC = new ControllersCC(screens, controllers, optionsScreenDoneCB); }
            if (includeFeatures)
            { _featuresCC = new FeaturesCC(screens); }
        }



        // ###################################################################################################
        // Add game screens and options menus and sub-screens.
        // ###################################################################################################

        public bool AddScreens()
        {
            // Each registration is tried even after an earlier one fails; the flag only records
            // that at least one failed. For example, if only the lights registration fails, sets,
            // startup, logs, keys and controllers are still added and the method returns false.
            bool allOkay = true;

            if (_optionsCC != null && _screens.AddScreen(OptionsScreenId, _optionsCC) == false)
            { allOkay = false; }

            if (_camerasCC != null && _screens.AddScreen(CamerasScreenId, _camerasCC) == false)
            { allOkay = false; }

            // Uses CamerasScreenId, the same id as the standard cameras controller above, so with
            // both included the manager is asked to add two controllers under one id.
            if (_camerasAltCC != null && _screens.AddScreen(CamerasScreenId, _camerasAltCC) == false)
            { allOkay = false; }

            if (_lightsCC != null && _screens.AddScreen(LightsScreenId, _lightsCC) == false)
            { allOkay = false; }

            if (_setsCC != null && _screens.AddScreen(SetsScreenId, _setsCC) == false)
            { allOkay = false; }

            if (_startupCC != null && _screens.AddScreen(StartupScreenId, _startupCC) == false)
            { allOkay = false; }

            if (_logsCC != null && _screens.AddScreen(LogsScreenId, _logsCC) == false)
            { allOkay = false; }

            if (_keysCC != null && _screens.AddScreen(KeysScreenId, _keysCC) == false)
            { allOkay = false; }

            if (_controllersCC != null && _screens.AddScreen(ControllersScreenId, _controllersCC) == false)
            { allOkay = false; }

            // Options sub-screens are added whatever allOkay holds, and since AddOptionsScreens
            // returns nothing their outcome does not change the value returned here.
            AddOptionsScreens();
            return allOkay;
        }

        // After main screens have been created, add them to the options menu as options screens.
        private void AddOptionsScreens()
        {
            // With includeOptions false the options controller is null, so GetOptionsCC(false)
            // asserts, then a not-setup error is logged and no sub-screens are added.
            if (GetOptionsCC(false) == null)
            {
                Log.ErrorNotSetup();
                return;
            }

            // Add sub screens to the options menu's menu items.
            if (_startupCC != null)
            {
                // Each entry wires the controller's own layout, starting, tick, render, button and
                // menu-closing callbacks into the options menu. Logs has a full screen but gets no
                // options entry here.
                GetOptionsCC(false).AddSubScreen(new OptionsSubScreen()
                {
                    SubScreenId = StartupOptionsSubScreenId,
                    TitleShort = new TextOrToken("Startup", "Options_StartupTitleShort"),
                    TitleLong = new TextOrToken("Startup Options", "Options_StartupTitle"),
                    AddMainWinWindowButtonsToWindowCB = _startupCC.AddMainWinWindowButtonsToWindowForLayout,
                    StartingCB = _startupCC.StartingCB,
                    TickCB = _startupCC.TickCB,
                    RenderCB = _startupCC.RenderCB,
                    ButtonsCB = _startupCC.ButtonsCallback,
                    OptionsMenuClosingCB = _startupCC.OptionsMenuClosingCB,
                });
            }

            if (_camerasCC != null)
            {
                GetOptionsCC(false).AddSubScreen(new OptionsSubScreen()
                {
                    SubScreenId = CamerasOptionsSubScreenId,
                    TitleShort = new TextOrToken("Cameras", "Options_CamerasTitleShort"),
                    TitleLong = new TextOrToken("Cameras", "Options_CamerasTitle"),
                    AddMainWinWindowButtonsToWindowCB = _camerasCC.AddMainWinWindowButtonsToWindowForLayout,
                    StartingCB = _camerasCC.StartingCB,
                    TickCB = _camerasCC.TickCB,
                    RenderCB = _camerasCC.RenderCB,
                    ButtonsCB = _camerasCC.ButtonsCallback,
                    OptionsMenuClosingCB = _camerasCC.OptionsMenuClosingCB
                });
            }

            // Added with the same sub-screen id and titles as the standard cameras entry, so with
            // both controllers included AddSubScreen is called twice with
            // CamerasOptionsSubScreenId.
            if (_camerasAltCC != null)
            {
                GetOptionsCC(false).AddSubScreen(new OptionsSubScreen()
                {
                    SubScreenId = CamerasOptionsSubScreenId,
                    TitleShort = new TextOrToken("Cameras", "Options_CamerasTitleShort"),
                    TitleLong = new TextOrToken("Cameras", "Options_CamerasTitle"),
                    AddMainWinWindowButtonsToWindowCB = _camerasAltCC.AddMainWinWindowButtonsToWindowForLayout,
                    StartingCB = _camerasAltCC.StartingCB,
                    TickCB = _camerasAltCC.TickCB,
                    RenderCB = _camerasAltCC.RenderCB,
                    ButtonsCB = _camerasAltCC.ButtonsCallback,
                    OptionsMenuClosingCB = _camerasAltCC.OptionsMenuClosingCB
                });
            }

            if (_lightsCC != null)
            {
                GetOptionsCC(false).AddSubScreen(new OptionsSubScreen()
                {
                    SubScreenId = LightsOptionsSubScreenId,
                    TitleShort = new TextOrToken("Lights", "Options_LightsTitleShort"),
                    TitleLong = new TextOrToken("Lights", "Options_LightsTitle"),
                    AddMainWinWindowButtonsToWindowCB =_lightsCC.AddMainWinWindowButtonsToWindowForLayout,
                    StartingCB = _lightsCC.StartingCB,
                    TickCB = _lightsCC.TickCB,
                    RenderCB = _lightsCC.RenderCB,
                    ButtonsCB = _lightsCC.ButtonsCallback,
                    OptionsMenuClosingCB = _lightsCC.OptionsMenuClosingCB
                });
            }

            // The title depends on the platform: on mobile both titles read Backgrounds, elsewhere
            // Boards, each paired with its own token.
            if (_setsCC != null)
            {
                GetOptionsCC(false).AddSubScreen(new OptionsSubScreen()
                {
                    SubScreenId = SetsOptionsSubScreenId,
                    TitleShort = Platform.IsMobile() ? new TextOrToken("Backgrounds", "Options_BackgroundsTitleShort") : new TextOrToken("Boards", "Options_BoardsTitleShort"),
                    TitleLong = Platform.IsMobile() ? new TextOrToken("Backgrounds", "Options_BackgroundsTitle") : new TextOrToken("Boards", "Options_BoardsTitle"),
                    AddMainWinWindowButtonsToWindowCB = _setsCC.AddMainWinWindowButtonsToWindowForLayout,
                    StartingCB = _setsCC.StartingCB,
                    TickCB = _setsCC.TickCB,
                    RenderCB = _setsCC.RenderCB,
                    ButtonsCB = _setsCC.ButtonsCallback,
                    OptionsMenuClosingCB = _setsCC.OptionsMenuClosingCB
                });
            }

            // Never reached on mobile, because the constructor forced includeControllers off
            // there.
            if (_controllersCC != null)
            {
                GetOptionsCC(false).AddSubScreen(new OptionsSubScreen()
                {
                    SubScreenId = ControllersOptionsSubScreenId,
                    TitleShort = new TextOrToken("Controllers", "Options_ControlsTitleShort"),
                    TitleLong = new TextOrToken("Controllers", "Options_ControlsTitle"),
                    AddMainWinWindowButtonsToWindowCB = _controllersCC.AddMainWinWindowButtonsToWindowForLayout,
                    StartingCB =_controllersCC.StartingCB,
                    TickCB = _controllersCC.TickCB,
                    RenderCB = _controllersCC.RenderCB,
                    ButtonsCB = _controllersCC.ButtonsCallback,
                    OptionsMenuClosingCB = _controllersCC.OptionsMenuClosingCB
                });
            }

            // This keys entry is shown as Controls with Options_Keys tokens, while the controllers
            // entry above is shown as Controllers with Options_Controls tokens.
            if (_keysCC != null)
            {
                GetOptionsCC(false).AddSubScreen(new OptionsSubScreen()
                {
                    SubScreenId = KeysOptionsSubScreenId,
                    TitleShort = new TextOrToken("Controls", "Options_KeysTitleShort"),
                    TitleLong = new TextOrToken("Controls", "Options_KeysTitle"),
                    AddMainWinWindowButtonsToWindowCB = _keysCC.AddMainWinWindowButtonsToWindowForLayout,
                    StartingCB = _keysCC.StartingCB,
                    TickCB = _keysCC.TickCB,
                    RenderCB = _keysCC.RenderCB,
                    ButtonsCB = _keysCC.ButtonsCallback,
                    OptionsMenuClosingCB = _keysCC.OptionsMenuClosingCB
                });
            }
        }

        // ###################################################################################################
        // Reset module vars.
        // ###################################################################################################

        public void ResetAllVars()
        {
            // Null-conditional calls skip controllers that were never created; the features
            // controller has no RemoveVars call here.
            _optionsCC?.RemoveVars();
            _camerasCC?.RemoveVars();
            _camerasAltCC?.RemoveVars();
            _lightsCC?.RemoveVars();
            _setsCC?.RemoveVars();
            _startupCC?.RemoveVars();
            _logsCC?.RemoveVars();
            _keysCC?.RemoveVars();
            _controllersCC?.RemoveVars();
        }

        // ###################################################################################################
        // Graphics.
        // ###################################################################################################

        public bool CreateGraphics()
        {
            // Always succeeds; nothing is created at this level.
            return true;
        }

        /// <summary>
        /// Nothing to release, matching CreateGraphics.
        /// </summary>
        public void DestroyGraphics()
        {
        }
    }
}

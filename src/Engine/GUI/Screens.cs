/*
 * Drives a set of screens for one window through an inner Engine.Screens list, adding optional
 * fades and overridable hooks around start, change and finish. The constructor links the window
 * back to this object. SetupAllScreens then clears the list, registers the pre-change and
 * post-change handlers and asks the SetupProgramScreens override to add screens through AddScreen.
 * Start, StartScreen, GotoScreen, GoBack and End wrap the inner call in Fade(-1) and Fade(1).
 * Every change away from a current screen clears the desktop's collections before the next one is
 * built; Tick and Render simply forward to the inner list.
 */
using Microsoft.Xna.Framework.Input;

namespace Engine.GUI
{
    public class Screens
    {
        private Program _mainProgram;
        private Engine.Window _mainWindow;
        private Graphics _mainGraphics;
        private Engine.Screens _screens;

        public delegate void MWIN_SCREENS_SCREEN_CREATE_COLLECTION_CB(MWin mwinp);
        public delegate void MWIN_SCREENS_SCREEN_STARTING_CALLBACK_CB(MWin mwinp);
        public delegate void MWIN_SCREENS_SCREEN_TICK_CALLBACK_CB(MWin mwinp);
        public delegate void MWIN_SCREENS_SCREEN_RENDER_CALLBACK_CB(MWin mwinp);

        public MWin _mwin;
        /// <summary>
        /// When false, Fade returns at once; only the constructor sets it.
        /// </summary>
        private bool _doFade;

        private const double MWIN_SCREENS_FADE_TIME = 0.15;

        /// <summary>
        /// Override to add screens; returning false makes SetupAllScreens log an error and fail.
        /// </summary>
        public virtual bool SetupProgramScreens()
        {
            return true;
        }
        public virtual void PreScreensStartCB()
        {
        }
        public virtual void PostScreensStartCB(FourCharId screenId)
        {
        }
        public virtual void PreScreenChangeCB()
        {
        }
        public virtual void PostScreenChangeCB(FourCharId screenId)
        {
        }
        public virtual void PostScreensFinishCB()
        {
        }

        public MWin GetMWin()
        {
            return _mwin;
        }

        /// <summary>
        /// Takes the window and graphics from program, asserts that mwin is non-null, builds the
        /// inner list and then registers itself with mwin.
        /// </summary>
        public Screens(Program program, MWin mwin, bool doFade = false)
        {
            _mainProgram = program;
            _mainWindow = program.GetWindow();
            _mainGraphics = program.GetGraphics();

            _mwin = mwin;
            Log.Assert(_mwin != null, "No mwin");

            _doFade = doFade;

            _screens = new Engine.Screens(_mainProgram, _mwin);
            _mwin.SetScreens(this);
        }

        /// <summary>
        /// Runs on the finalizer thread, so it only drops the screen list; the screens are removed
        /// on the main thread by Exit or RemoveAllScreens.
        /// </summary>
        ~Screens()
        {
            _screens = null;
        }

        /// <summary>
        /// Clears any previous screens before registering the change handlers, then leaves adding
        /// screens to SetupProgramScreens.
        /// </summary>
        public bool SetupAllScreens()
        {
            _screens.RemoveAll();

            _screens.RegisterPreChangeCallback(PreChangingCB);
            _screens.RegisterPostChangeCallback(PostChangingCB);

            if (!SetupProgramScreens())
            {
                Log.Error("Could not setup program's screens");
                return false;
            }

            return true;
        }

        public bool AddScreen(FourCharId screenId, CollectionController controllerP)
        {
            if (!_screens.Add(screenId, controllerP))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Skipped when no screen is current yet, as on the first start, so the hook and the
        /// collection removal run only when leaving a screen. The hook runs before the old screen's
        /// collections are removed.
        /// </summary>
        private void PreChangingCB()
        {
            if (_screens == null)
            {
                Log.ErrorNotSetup();
                return;
            }

            if (_screens.GetCurrentScreenID() == FourCharId.NotSet)
            {
                return;
            }

            PreScreenChangeCB();

            _mwin.GetDesktop().RemoveAllCollections();
        }

        /// <summary>
        /// Reports the screen that has just become current to PostScreenChangeCB.
        /// </summary>
        private void PostChangingCB()
        {
            if (_screens == null)
            {
                Log.ErrorNotSetup();
                return;
            }

            PostScreenChangeCB(_screens.GetCurrentScreenID());
        }

        /// <summary>
        /// Runs fade out, PreScreensStartCB, turning the inner list on, reporting the starting
        /// screen, then fade in; startupMWin goes straight to TurnOn.
        /// </summary>
        public void Start(sbyte startupMWin = -1)
        {
            if (_screens == null)
            {
                Log.ErrorNotSetup();
                return;
            }

            Fade(-1);

            PreScreensStartCB();

            _screens.TurnOn(startupMWin);
            PostScreensStartCB(GetCurrentScreen());

            Fade(1);
        }

        public bool AreScreensOn()
        {
            if (_screens == null)
            {
                return false;
            }

            return _screens.AreOn();
        }

        /// <summary>
        /// Sets the current id before turning on, and unlike Start does not call
        /// PostScreensStartCB.
        /// </summary>
        public void StartScreen(FourCharId screenId, sbyte startupMWin = -1)
        {
            if (_screens == null)
            {
                Log.ErrorNotSetup();
                return;
            }

            _screens.SetCurrentScreenID(screenId);

            Fade(-1);
            PreScreensStartCB();
            _screens.TurnOn(startupMWin);
            Fade(1);
        }

        /// <summary>
        /// Desktop collections are removed only while mwin is on, and PostScreensFinishCB runs
        /// before the fade back in.
        /// </summary>
        public void End(sbyte shutdownMWin = -1)
        {
            if (_screens == null)
            {
                Log.ErrorNotSetup();
                return;
            }

            Fade(-1);

            _screens.TurnOff(shutdownMWin);

            if (_mwin.IsOn())
            {
                _mwin.GetDesktop().RemoveAllCollections();
            }

            PostScreensFinishCB();

            Fade(1);
        }

        /// <summary>
        /// A popup that is still open is logged and turned off before the change.
        /// </summary>
        public void GotoScreen(FourCharId screenId, object extraData = null)
        {
            if (_screens == null || _mwin == null)
            {
                Log.ErrorNotSetup();
                return;
            }

            if (_mwin.PopupIsOn())
            {
                Log.Error("Called when a popup was on. Turning popup off...");

                _mwin.PopupTurnOff();
            }

            Fade(-1);
            _screens.GotoScreen(screenId, extraData);
            Fade(1);
        }

        /// <summary>
        /// Goes to the screen when the list is already on, otherwise starts with it. AreScreensOn
        /// returns false when there is no inner list, which leads to StartScreen's not-setup error.
        /// </summary>
        public void StartOrGotoScreen(FourCharId screenId)
        {
            if (AreScreensOn())
            {
                GotoScreen(screenId);
                return;
            }

            StartScreen(screenId);
        }

        public void GoBack()
        {
            if (_screens == null)
            {
                Log.ErrorNotSetup();
                return;
            }

            Fade(-1);
            _screens.GoBack();
            Fade(1);
        }

        /// <summary>
        /// Unlike GotoScreen and GoBack, it reloads without fading.
        /// </summary>
        public void ReloadCurrentScreen()
        {
            if (_screens == null)
            {
                Log.ErrorNotSetup();
                return;
            }

            _screens.ReloadCurrentScreen();
        }

        public bool SetCurrentScreen(FourCharId screenId) {
        if (_screens == null)
        {
            Log.ErrorNotSetup();
            return false;
        }

        return _screens.SetCurrentScreenID(screenId);
    }

        public FourCharId GetCurrentScreen()
        {
            if (_screens == null)
            {
                Log.ErrorNotSetup();
                return FourCharId.NotSet;
            }

            return _screens.GetCurrentScreenID();
        }

        public void SetPreviousScreen(FourCharId screenId)
        {
            if (_screens == null)
            {
                Log.ErrorNotSetup();
                return;
            }

            _screens.SetPreviousScreenID(screenId);
        }

        public FourCharId GetPreviousScreen()
        {
            if (_screens == null)
            {
                Log.ErrorNotSetup();
                return FourCharId.NotSet;
            }

            return _screens.GetPreviousScreenID();
        }

        public void SetFromScreen(FourCharId screenId)
        {
            _screens.SetFromScreenID(screenId);
        }

        public FourCharId GetFromScreen()
        {
            return _screens.GetFromScreenID();
        }

        public bool Tick()
        {
            return _screens.Tick();
        }

        public void Render(RenderStage renderStage)
        {
            _screens.Render(renderStage);
        }

        /// <summary>
        /// Every call site here passes -1 before a change and 1 after it.
        /// </summary>
        public void Fade(sbyte dir)
        {
            if (!_doFade)
            {
                return;
            }

            DoFade(dir, MWIN_SCREENS_FADE_TIME);
        }

        public void DoFade(sbyte dir, double fadeTime)
        {
            Log.ErrorNotImplemented();
        }

        /// <summary>
        /// Unlike AreScreensOn, also requires the window to be on.
        /// </summary>
        public bool AreOn()
        {
            if (!_mwin.IsOn())
            {
                return false;
            }

            return _screens.AreOn();
        }

        public void RemoveAllScreens()
        {
            _screens.RemoveAll();
        }

        public void Exit()
        {
            RemoveAllScreens();
        }
    }
}

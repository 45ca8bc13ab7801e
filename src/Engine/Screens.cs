/*
 * Keeps a list of screens, each pairing a FourCharId with a CollectionController, and runs one at
 * a time inside an MWin. The current screen is held as both a list index and an id. Methods that
 * read the current Screen index _screens directly, so SetCurrentScreenID must be called before
 * TurnOn, Tick, Render or GoBack. A screen change runs in a fixed order: the old controller's
 * RemoveVars, the id updates, the pre-change callback, CreateCollection and StartingCB on the new
 * controller, and finally the post-change callback. TurnOn and TurnOff also start and stop the
 * MWin, remembering whether this class opened it.
 */
using System.Collections.Generic;
using Engine.GUI;


namespace Engine
{
    public class Screens
    {
        public delegate void MAIN_CB();
        public delegate void ENG_SCREENS_SCREEN_CBPROC(MWin mwin);

        /// <summary>
        /// One registered screen. PrevScreenId is where GoBack returns to, and FromScreenId is the
        /// screen last left to reach this one. Both ids are NotSet when unknown.
        /// </summary>
        public class Screen
        {
            public FourCharId ScreenId;
            public CollectionController Controller;
            public FourCharId PrevScreenId;
            public FourCharId FromScreenId;
            public IVector2d MousePos;
        }

        private Program _mainProgram;
        private Window _mainWindow;
        private Graphics _mainGraphics;
        private Engine.GUI.MWin _mwin;

        // Screens
        private List<Screen> _screens;

        // Screen on or off
        private bool _on;

        // Current
        private FourCharId _currentScreenId;
        /// <summary>
        /// List index that matches _currentScreenId, or -1 once cleared. It starts at 0 while the
        /// id is NotSet, and StartCurrent refuses to run until the id is set.
        /// </summary>
        private int _currentScreen;

        // Callbacks
        private MAIN_CB _tickCB;
        private MAIN_CB _preChangeCB;
        private MAIN_CB _postChangeCB;

        // Did we open the mwin ourselves or was it already open when 
        // turning on these screens
        private sbyte _turnedOnMWin;


        public Screens(Program program, MWin mwin)
        {
            _mainProgram = program;
            _mainWindow = program.GetWindow();
            _mainGraphics = program.GetGraphics();

            if (mwin == null)
            {
                Log.Error("No mwin");
            }
            _mwin = mwin;

            _on = false;

            // Current screen
            _currentScreen = 0;
            _currentScreenId = FourCharId.NotSet;
            _tickCB = null;
            _preChangeCB = null;
            _postChangeCB = null;
            // A value of -1 means the screens are off. TurnOn sets it to 1 if it started the MWin
            // and to 0 otherwise, and TurnOff uses it to decide whether to shut the MWin down.
            _turnedOnMWin = -1;

            _screens = new List<Screen>();
        }

        // Runs on the finalizer thread, so nothing is removed here; Exit or RemoveAll does that on
        // the main thread.
        ~Screens()
        {
        }

        public void Init()
        {
            RemoveAll();
        }

        public void RegisterMainTickCallback(MAIN_CB proc)
        {
            _tickCB = proc;
        }
        public void RegisterPreChangeCallback(MAIN_CB proc)
        {
            _preChangeCB = proc;
        }
        public void RegisterPostChangeCallback(MAIN_CB proc)
        {
            _postChangeCB = proc;
        }

        /// <summary>
        /// Ids must be unique: a duplicate is logged and rejected with false, and the list is left
        /// unchanged. New screens are appended, so their index stays fixed until RemoveAll.
        /// </summary>
        public bool Add(FourCharId screenId, CollectionController controllerP)
        {
            Screen scr;

            // Check if screen id already exists
            for (int snum = 0; snum < _screens.Count; snum++)
            {
                scr = _screens[snum];

                if (scr == null)
                {
                    continue;
                }

                if (scr.ScreenId == screenId)
                {
                    Log.Error("Screen [" + screenId + "] already exists.");
                    return false;
                }
            }

            scr = new Screen();
            ResetScreen(scr);

            scr.ScreenId = screenId;
            scr.Controller = controllerP;

            // Finally add screen to end of list
            _screens.Add(scr);
            return true;
        }

        /// <summary>
        /// Linear search that returns the screen and its index. A missing id is logged and returns
        /// null with screenNum set to -1.
        /// </summary>
        private Screen GetScreenFromID(FourCharId screenId, out int screenNum)
        {
            Screen scr;

            screenNum = -1;

            for (int snum = 0; snum < _screens.Count; snum++)
            {
                scr = _screens[snum];

                if (scr == null)
                {
                    continue;
                }

                if (scr.ScreenId == screenId)
                {
                    screenNum = snum;
                    return scr;
                }
            }

            Log.Error("Screen [" + screenId + "] not found.");
            return null;
        }

        //
        // Reset screen variables
        //
        private void ResetScreen(Screen scr)
        {
            scr.Controller = null;

            scr.FromScreenId = FourCharId.NotSet;
            scr.PrevScreenId = FourCharId.NotSet;

            scr.ScreenId = FourCharId.NotSet;

            scr.MousePos = new IVector2d(-1, -1);
        }

        /// <summary>
        /// turnOnMWin has three states: a negative value means decide automatically, 0 leaves the
        /// MWin alone, and any other value starts it. Calling this while already on does nothing.
        /// </summary>
        public void TurnOn(sbyte turnOnMWin)
        {
            if (_on)
            {
                return;
            }

            //
            // Should we turn on the main window?
            //
            if (turnOnMWin < 0)
            {
                // In automatic mode the MWin is started only if it is not already on, so an MWin
                // opened elsewhere is left as it is.
                if ((_mwin != null) && (_mwin.IsOn()))
                {
                    turnOnMWin = 0;
                }
                else
                {
                    turnOnMWin = 1;
                }
            }
            // Set to 0 before the start attempt, so TurnOff treats the MWin as not opened here
            // unless the Startup below succeeds.
            _turnedOnMWin = 0;

            if (turnOnMWin != 0)
            {
                if (_mwin != null)
                {
                    if (!_mwin.Startup(true))
                    {
                        Log.ExitPopup("Could not start the user interface");
                        return;
                    }
                    _turnedOnMWin = 1;
                }
                else
                {
                    Log.Error("No mwin");
                }
            }

            if (_preChangeCB != null)
            {
                _preChangeCB();
            }

            StartCurrent();

            if (_postChangeCB != null)
            {
                _postChangeCB();
            }
        }

        /// <summary>
        /// Builds the current screen's collection in the MWin and only then marks the screens on.
        /// It logs and gives up if there is no MWin, the MWin is off, or no current id is set.
        /// extraData is passed through to the controller's StartingCB.
        /// </summary>
        public void StartCurrent(object extraData = null)
        {
            if (_mwin == null)
            {
                Log.Error("No mwin");
                return;
            }

            if (!_mwin.IsOn())
            {
                Log.Error("MWin is not on");
                return;
            }

            if (_currentScreenId == FourCharId.NotSet)
            {
                Log.Error("No start screen set.");
                return;
            }

            Screen scr = _screens[_currentScreen];
            if (scr == null)
            {
                return;
            }

            CollectionController controllerP = scr.Controller;
            Log.Assert(controllerP != null, "No controller");

            // The collection must exist before StartingCB runs and before the MWin refreshes its
            // buttons and focus.
            controllerP.CreateCollection(_mwin);

            _on = true;

            // Call any start CB
            controllerP.StartingCB(extraData);

            // Update the mwin buttons
            _mwin.ButtonsChanged();

            // See if we need to change focus
            _mwin.MoveFocusIfNeeded();
        }

        /// <summary>
        /// turnOffMWin uses the same three states as TurnOn, plus the value 2. That value also
        /// shuts the MWin and clears the current screen, so the next TurnOn needs a new
        /// SetCurrentScreenID.
        /// </summary>
        public void TurnOff(sbyte turnOffMWin)
        {
            if (!_on)
            {
                return;
            }

            StopCurrent();

            if (_turnedOnMWin < 0)
            {
                Log.ErrorInternalError();
            }

            //
            // Check if we need to turn off the mwin?
            //
            if (turnOffMWin < 0)
            {
                if (_turnedOnMWin != 0)
                {
                    turnOffMWin = 1;
                }
                else
                {
                    turnOffMWin = 0;
                }
            }

            if (turnOffMWin != 0)
            {
                if (_mwin != null)
                {
                    _mwin.Shutdown();
                }
                else
                {
                    Log.Error("No mwin");
                }
            }

            _turnedOnMWin = -1;

            if (turnOffMWin == 2)
            {
                _currentScreen = -1;
                _currentScreenId = FourCharId.NotSet;
            }
            _on = false;
        }

        /// <summary>
        /// Lets the current controller drop its state through RemoveVars; the current index and id
        /// stay as they are.
        /// </summary>
        public void StopCurrent()
        {
            // With no current screen (-1) there is nothing to stop.
            if (_currentScreen < 0)
            {
                return;
            }

            Screen scr = _screens[_currentScreen];
            if (scr == null)
            {
                return;
            }

            CollectionController controllerP = scr.Controller;
            if (controllerP != null)
            {
                controllerP.RemoveVars();
            }
        }

        public bool SetCurrentScreenID(FourCharId screenId)
        {
            // Both are cleared before the lookup, so an unknown id leaves no current screen (index
            // -1) rather than the old one.
            _currentScreenId = FourCharId.NotSet;
            _currentScreen = -1;

            int screenNum = -1;
            Screen scr = GetScreenFromID(screenId, out screenNum);

            if (scr == null)
            {
                Log.Error("Screen [" + screenId + "] not found.");
                return false;
            }

            _currentScreen = screenNum;
            _currentScreenId = scr.ScreenId;
            return true;
        }

        /// <summary>
        /// Stores prevScreenId on the current screen only if that id is registered; otherwise
        /// NotSet is stored after the lookup logs. Returns false only when the current slot holds
        /// null.
        /// </summary>
        public bool SetPreviousScreenID(FourCharId prevScreenId)
        {
            Screen scr = _screens[_currentScreen];
            if (scr == null)
            {
                return false;
            }

            int screenNum = -1;
            if (GetScreenFromID(prevScreenId, out screenNum) != null)
            {
                scr.PrevScreenId = prevScreenId;
            }
            else
            {
                scr.PrevScreenId = FourCharId.NotSet;
            }

            return true;
        }

        public bool SetFromScreenID(FourCharId fromScreenId)
        {
            Screen scr = _screens[_currentScreen];
            if (scr == null)
            {
                return false;
            }

            int screenNum = -1;
            if (GetScreenFromID(fromScreenId, out screenNum) != null)
            {
                scr.FromScreenId = fromScreenId;
            }
            else
            {
                scr.FromScreenId = FourCharId.NotSet;
            }

            return true;
        }

        public void GotoScreen(FourCharId screenId, object extraData = null)
        {
            // Captured before SetCurrentScreenID overwrites it, so the new screen can record where
            // it came from.
            FourCharId lastScreenId = _currentScreenId;

            int screenNum = -1;
            // The target is checked first, so an unknown id leaves the running screen untouched.
            if (GetScreenFromID(screenId, out screenNum) == null)
            {
                return;
            }

            // The old controller's RemoveVars must run while _currentScreen still points at it.
            StopCurrent();

            // Current screen
            SetCurrentScreenID(screenId);

            // Previous and from screens are both the last screen
            SetPreviousScreenID(lastScreenId);
            // If nothing was current before, lastScreenId is NotSet, so both ids end up NotSet
            // after a logged lookup failure.
            SetFromScreenID(lastScreenId);

            if (_preChangeCB != null)
            {
                _preChangeCB();
            }

            StartCurrent(extraData);

            if (_postChangeCB != null)
            {
                _postChangeCB();
            }
        }

        /// <summary>
        /// Returns to the current screen's PrevScreenId. The target keeps its own stored
        /// PrevScreenId, and only its FromScreenId is set to the screen being left, so repeated
        /// calls follow each screen's stored chain. A missing or NotSet previous id is logged and
        /// the current screen keeps running.
        /// </summary>
        public void GoBack()
        {
            Screen scr = _screens[_currentScreen];
            if (scr == null)
            {
                return;
            }

            FourCharId prevScreenId = scr.PrevScreenId;
            FourCharId currentScreenId = _currentScreenId;

            if (prevScreenId == currentScreenId)
            {
                Log.Error("Prev screen is the same as the current screen.");
            }

            int screenNum = -1;
            if (GetScreenFromID(prevScreenId, out screenNum) == null)
            {
                return;
            }

            StopCurrent();

            // Current screen
            SetCurrentScreenID(prevScreenId);

            SetFromScreenID(currentScreenId);

            if (_preChangeCB != null)
            {
                _preChangeCB();
            }

            StartCurrent();

            if (_postChangeCB != null)
            {
                _postChangeCB();
            }
        }

        public void ReloadCurrentScreen()
        {
            // Restarts the same screen: its controller's RemoveVars runs, then a new collection is
            // built and StartingCB runs, with no ids changed.
            StopCurrent();

            if (_preChangeCB != null)
            {
                _preChangeCB();
            }

            StartCurrent();

            if (_postChangeCB != null)
            {
                _postChangeCB();
            }

            if (_mwin != null)
            {
                _mwin.ButtonsChanged();
            }
        }

        public bool AreOn()
        {
            return _on;
        }

        /// <summary>
        /// Returns false when the screens are off at the start, or are off after the controller
        /// tick, or there is no program. Otherwise it returns true, even if the main callback
        /// turned them off.
        /// </summary>
        public bool Tick()
        {
            Screen scr;
            CollectionController controllerP;

            if (!_on)
            {
                return false;
            }

            scr = _screens[_currentScreen];
            if ((scr != null) && (scr.Controller != null))
            {
                controllerP = scr.Controller;

                controllerP.TickCB();
            }

            // _on is checked again after each callback, so if it was cleared during the controller
            // tick or the main callback, nothing more runs on a screen that is off.
            if ((_mainProgram == null) || !_on)
            {
                return false;
            }

            if (_tickCB != null)
            {
                _tickCB();
            }

            if (!_on)
            {
                return true;
            }

            if (_mwin != null)
            {
                _mwin.Tick();
            }

            return true;
        }

        public void Render(RenderStage renderStage)
        {
            if (!_on)
            {
                return;
            }

            Screen scr = _screens[_currentScreen];
            if ((scr != null) && (scr.Controller != null))
            {
                CollectionController controllerP = scr.Controller;

                controllerP.RenderCB(renderStage);
            }
        }


        public FourCharId GetCurrentScreenID()
        {
            return _currentScreenId;
        }

        public FourCharId GetPreviousScreenID()
        {
            Screen scr = _screens[_currentScreen];
            if (scr == null)
            {
                return FourCharId.NotSet;
            }

            return scr.PrevScreenId;
        }

        public FourCharId GetFromScreenID()
        {
            Screen scr = _screens[_currentScreen];
            if (scr == null)
            {
                return FourCharId.NotSet;
            }

            return scr.FromScreenId;
        }

        /// <summary>
        /// Only clears the current index and id; the running controller is not stopped and _on is
        /// unchanged.
        /// </summary>
        public void ResetCurrent()
        {
            _currentScreen = -1;
            _currentScreenId = FourCharId.NotSet;
        }

        /// <summary>
        /// The controller's RemoveVars runs only when GetScreens(true) returns non-null; otherwise
        /// the case is logged. The Screen object is then reset but stays in the list.
        /// </summary>
        private void RemoveScreen(int snum)
        {
            Screen scr = _screens[snum];
            if (scr == null)
            {
                return;
            }

            if (scr.Controller != null)
            {
                if (scr.Controller.GetScreens(true) != null)
                {
                    scr.Controller.RemoveVars();
                }
                else
                {
                    Log.Error("Bad controllerP");
                }
            }

            ResetScreen(scr);
        }

        public void RemoveAll()
        {
            int snum;

            for (snum = 0; snum < _screens.Count; snum++)
            {
                RemoveScreen(snum);
            }

            // Each entry is reset first so its controller is released before the list drops it.
            // _currentScreen is left alone here; Exit clears it.
            _screens.Clear();
        }

        public void Exit()
        {
            RemoveAll();

            // With index -1 and _on false, StopCurrent returns at once and Tick and Render do
            // nothing.
            _currentScreen = -1;
            _on = false;
        }
    }
}

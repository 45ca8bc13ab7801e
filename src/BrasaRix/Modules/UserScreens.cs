/*
 * Holds the user select, users, user load, new user and country screen controllers plus the splash
 * object, all created in the constructor from the shared screens manager and main window.
 * AddScreens registers them with Screens, the country screen only on request, and the
 * starting-screen helpers pick the select screen on mobile and the users screen elsewhere.
 * AfterUserCreatedOrLoaded hands a finished user on to its user manager's callback.
 */
using Engine;
using Engine.GUI;

namespace BrasaRix.Modules
{
    public class UserScreens
    {
        public static readonly FourCharId UserSelectScreenId = new FourCharId("uSEL");
        public static readonly FourCharId UsersScreenId = new FourCharId("uUSR");
        public static readonly FourCharId UserLoadScreenId = new FourCharId("uLOD");
        public static readonly FourCharId UserNewScreenId = new FourCharId("uNEW");

        /// <summary>
        /// Public fields that the getters below also return after asserting; the constructor fills
        /// every one, so an assert fires only if a field is later set to null.
        /// </summary>
        public BrasaRix.Modules.GUI.UserSelectCC UserSelectCC;
        public BrasaRix.Modules.GUI.UsersCC UsersCC;
        public BrasaRix.Modules.GUI.UserLoadCC UserLoadCC;
        public BrasaRix.Modules.GUI.UserNewCC UserNewCC;
        public BrasaRix.Modules.GUI.CountryCC CountryCC;

        public Splash Splash;

        public Modules GetModules()
        { Log.Assert(_modules != null, ""); return _modules; }

        public BrasaRix.Modules.GUI.UserSelectCC GetUserSelectCC()
        { Log.Assert(UserSelectCC != null, ""); return UserSelectCC; }

        public BrasaRix.Modules.GUI.UsersCC GetUsersCC()
        { Log.Assert(UsersCC != null, ""); return UsersCC; }

        public BrasaRix.Modules.GUI.UserLoadCC GetUserLoadCC()
        { Log.Assert(UserLoadCC != null, ""); return UserLoadCC; }

        public BrasaRix.Modules.GUI.UserNewCC GetUserNewCC()
        { Log.Assert(UserNewCC != null, ""); return UserNewCC; }

        public BrasaRix.Modules.GUI.CountryCC GetCountryCC()
        { Log.Assert(CountryCC != null, ""); return CountryCC; }

        /// <summary>
        /// Only screens is asserted; modules must also be non-null because its Countries is read
        /// for the country controller, while program is stored unchecked and passed to Splash.
        /// </summary>
        public UserScreens(Program program, Modules modules, Screens screens, MWin mwin, string countriesCCNoteText, bool countryCCKeepCountryGraphicsCreated)
        {
            _program = program;
            _modules = modules;

            Log.Assert(screens != null, "No screens");
            _screens = screens;

            UserSelectCC = new BrasaRix.Modules.GUI.UserSelectCC(mwin, screens, this);
            UsersCC = new BrasaRix.Modules.GUI.UsersCC(mwin, screens, this);
            UserLoadCC = new BrasaRix.Modules.GUI.UserLoadCC(mwin, screens, this);
            UserNewCC = new BrasaRix.Modules.GUI.UserNewCC(mwin, screens, this);
            CountryCC = new BrasaRix.Modules.GUI.CountryCC(mwin, screens, _modules.Countries, countriesCCNoteText, countryCCKeepCountryGraphicsCreated);
            Splash = new Splash(_program, _modules);
        }

        ~UserScreens()
        {
        }

        Program _program;
        Modules _modules;
        Screens _screens;

        /// <summary>
        /// As in ModulesScreens.AddScreens, every registration is attempted and any failure makes
        /// the result false; CountryCC is always constructed, but with includeCountryScreen false
        /// it is not registered.
        /// </summary>
        public bool AddScreens(bool includeCountryScreen)
        {
            bool allOkay = true;

            if (_screens.AddScreen(UserSelectScreenId, UserSelectCC) == false)
            { allOkay = false; }

            if (_screens.AddScreen(UsersScreenId, UsersCC) == false)
            { allOkay = false; }
            
            if (_screens.AddScreen(UserLoadScreenId, UserLoadCC) == false)
            { allOkay = false; }
            
            if (_screens.AddScreen(UserNewScreenId, UserNewCC) == false)
            { allOkay = false; }

            if (includeCountryScreen)
            {
                if (_screens.AddScreen(Countries.CountryScreenId, CountryCC) == false)
                { allOkay = false; }
            }

            return allOkay;
        }

        public bool CreateGraphics()
        {
            return true;
        }

        public void DestroyGraphics()
        {
        }

        /// <summary>
        /// Mobile starts on the user select screen; other platforms start on the users screen.
        /// </summary>
        public FourCharId GetStartingScreenID()
        { if (Platform.IsMobile()) return UserSelectScreenId; else return UsersScreenId; }

        /// <summary>
        /// Only sets the current screen and returns the manager's result; StartUserScreen instead
        /// starts that same screen, passing -1 on to StartScreen.
        /// </summary>
        public bool SetStartingScreenToUsersScreen()
        { return _screens.SetCurrentScreen(GetStartingScreenID()); }

        public void StartUserScreen()
        { _screens.StartScreen(GetStartingScreenID(), -1); }

        /// <summary>
        /// Returns false when the screens manager is missing or off, before any id is compared; the
        /// country id is matched even when AddScreens was told not to register it.
        /// </summary>
        public bool CurrentScreenIsUserOrCountyScreen()
        {
            if (_screens == null || _screens.AreOn() == false) return false;
            if (_screens.GetCurrentScreen() == UserSelectScreenId) return true;
            if (_screens.GetCurrentScreen() == UsersScreenId) return true;
            if (_screens.GetCurrentScreen() == UserLoadScreenId) return true;
            if (_screens.GetCurrentScreen() == UserNewScreenId) return true;
            if (_screens.GetCurrentScreen() == Countries.CountryScreenId) return true;
            return false;
        }

        /// <summary>
        /// Logs an error and returns false when there is no user, no user manager or no callback;
        /// otherwise the callback's own result is returned, with both flags passed on unchanged.
        /// </summary>
        internal bool AfterUserCreatedOrLoaded(User user, bool newUserCreated, bool forReset)
        {
            if (user == null)
            {
                Log.Error("No user."); 
                return false;
            } 
            if (user.UserManager == null || user.UserManager.AfterUserCreatedOrLoadedCB == null)
            {
                Log.Error("Callback not setup."); 
                return false;
            }
            return user.UserManager.AfterUserCreatedOrLoadedCB(user, newUserCreated, forReset);
        }
    }
}

/*
 * Runs a Facebook login and profile fetch for the game as a polled state machine. UpdateUser or
 * LoginOnly first tries the stored access token with a Graph "me" request. If that works, it moves
 * straight to LoggedInOk; if not, it opens the in-game browser at the OAuth authorize page and
 * waits in AwaitingLogin. SetState hooks UpdateEventCB onto the program's update events while the
 * state is not Idle, so Tick runs on every update but does its work at most once per 2.0 interval.
 * Tick watches the browser URL for login pages, the success redirect carrying the token, or a
 * closed browser, and a shared deadline aborts to Idle when no progress is seen. For the Update
 * action, Tick downloads the profile JSON, ProcessUpdatingHtml parses it into _user, and the
 * after-update callback fires once.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Engine;


namespace BrasaRix
{
    // ------------------------------------------------------------------------

    /// <summary>
    /// Facebook API interface class.
    /// </summary>
    public class FacebookCS
    {
        // ------------------------------------------------------------------------
        #region Constants

        public const int MAX_PROGRAM_NAME_LEN = 8;

        public const int ACCESS_TOKEN_MAX_LEN = 512;
        
        public const int GP_ID_MAX_LEN = 22;

        /// <summary>
        /// Length caps applied in ProcessUpdatingHtml; a longer value keeps only its first
        /// characters, e.g. a 25-character id is cut to its first 20.
        /// </summary>
        public const int USER_ID_STR_MAX_LEN = 20;
        public const int NAME_MAX_LEN = 64;
        public const int FIRST_NAME_MAX_LEN = 32;
        public const int LAST_NAME_MAX_LEN = 32;
        public const int EMAIL_MAX_LEN = 100;

        /// <summary>
        /// Base of the "/me" query IsUserAccessable uses to test the stored token.
        /// </summary>
        const string GRAPH_BASE_URL = "https://graph.facebook.com"; 
        /// <summary>
        /// The constructor picks _graphUrl from these two and logs an internal error if both have
        /// content; the profile request in Tick is built from whichever one has content, with the
        /// second check overriding the first.
        /// </summary>
        const string GRAPH_ME_URL_NORM = "https://graph.facebook.com/me";     
        const string GRAPH_ME_URL_GG = null;  

        /// <summary>
        /// These URL path parts are matched by IsFbUrl against the text right after the
        /// facebook.com host prefix.
        /// </summary>
        const string LOGGING_IN_1_URL_PART = "login.php";     
        const string LOGGING_IN_2_URL_PART = "dialog/oauth";      
        const string HOME_PAGE_URL_PART = "home.php";     
        const string LOGGED_OUT_URL_PART = "index.php";     
        const string LOGIN_SUCCESS_URL_PART = "connect/login_success.html";     
        /// <summary>
        /// This is the success redirect with the token in the fragment; Tick tests it before
        /// LOGIN_SUCCESS_URL_PART because that part is a prefix of this one.
        /// </summary>
        const string LOGIN_SUCCESS_TOKEN_URL_PART = LOGIN_SUCCESS_URL_PART + "#access_token=";     
        const string USER_INTERACTING_URL_PART = "connect/uiserver.php";     

        /// <summary>
        /// Seconds that ResetTimeoutTime adds to now; the blocking profile download in Tick also
        /// uses it as its timeout.
        /// </summary>
        const double TIMEOUT_TIME = 30.0;

        const int VERSION = 100;
        /// <summary>
        /// Sent as client_id in the OAuth authorize URL built by StartBrowserForLoggingIn.
        /// </summary>
        const string APP_CLIENT_ID = "YOUR_FACEBOOK_APP_ID";

        #endregion
        // ------------------------------------------------------------------------
        #region Variables

        Program _program;
        string _programName;
        Engine.GUI.MWin _mwin;

        /// <summary>
        /// Change this only through SetState, so the update-event subscription stays in step with
        /// it.
        /// </summary>
        State _state;        
        /// <summary>
        /// Prefix that ProcessUpdatingState uses to recognise that the browser is showing a Graph
        /// response.
        /// </summary>
        string _graphUrl;       

        /// <summary>
        /// Decides what LoggedInOk does next: Update fetches the profile, Done returns to Idle
        /// without fetching, and any other value also returns to Idle.
        /// </summary>
        AfterLoginAction _afterLoginAction;

        /// <summary>
        /// Holds the details given to the constructor; its AccessToken is what IsUserAccessable
        /// tries, and GetUserAccessDetails overwrites its fields with the live values.
        /// </summary>
        UserAccessDetails _userAccessDetails;
        /// <summary>
        /// Token in use, copied from the stored details or parsed from the redirect URL; Exit
        /// clears it.
        /// </summary>
        string _accessToken;
        DateTime? _accessTokenExpiryTime;

        /// <summary>
        /// Returns true only when both the id and the full name are non-empty, which needs a
        /// profile stored by ProcessUpdatingHtml that included a name and not just a first name.
        /// </summary>
        public bool IsUserSetup()
        {           
            if (string.IsNullOrEmpty(_user.FbUserIdStr) || string.IsNullOrEmpty(_user.Name)) { 
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deadline that Tick compares with now in non-Idle states; both paths out of
        /// StartBrowserForLoggingIn reset it, so the MinValue start never triggers at once.
        /// </summary>
        DateTime _timeoutTime = DateTime.MinValue;
        /// <summary>
        /// Counts responses that have neither an id nor an OAuthException; the eleventh such
        /// response aborts. It is zeroed before each profile fetch and on abort.
        /// </summary>
        int _numUpdateErrors;

        User _user;

        /// <summary>
        /// True while UpdateEventCB is subscribed to _program.OnUpdateEvents; it stops the handler
        /// being added or removed twice.
        /// </summary>
        bool _updateActive;
        Browser _browser;

        public delegate void AfterUpdateDelegate();
        /// <summary>
        /// One-shot callback run after the profile fetch; it is cleared before being invoked, so it
        /// fires once per request.
        /// </summary>
        AfterUpdateDelegate _afterUpdateCb;

        /// <summary>
        /// 0 disables debug logs, above 0 logs the state flow, and 2 or more also logs every update
        /// tick and raw responses.
        /// </summary>
        sbyte _debugOn;
        /// <summary>
        /// Time of the last periodic update log, passed by ref to the logger so it can throttle.
        /// </summary>
        DateTime? _debugLogTime;

        /// <summary>
        /// Timer state for Misc.HasTimeRepeated, which limits Tick's real work to one pass per 2.0
        /// interval.
        /// </summary>
        double _tickTimeVar;

        #endregion
        // ------------------------------------------------------------------------
        #region Structures
               
        public enum AfterLoginAction
        {
            Unset = 0,
            Update = 1,
            Done = 3
        };

        /// <summary>
        /// Login details handed in to the constructor and read back with GetUserAccessDetails, so a
        /// caller can offer the same token again.
        /// </summary>
        public struct UserAccessDetails
        {
            public string AccessToken;
            public DateTime? AccessTokenExpiryTime;       
            public string FbUserIdStr;

            /// <summary>
            /// A null argument leaves every field null, so IsUserAccessable fails at once and login
            /// goes through the browser.
            /// </summary>
            public UserAccessDetails(UserAccessDetails? uad)
            {
                AccessToken = null;
                AccessTokenExpiryTime = null;
                FbUserIdStr = null;

                if (uad != null) {                    
                    AccessToken = uad.Value.AccessToken;
                    AccessTokenExpiryTime = uad.Value.AccessTokenExpiryTime;
                    FbUserIdStr = uad.Value.FbUserIdStr;
                }
            }
        }

        /// <summary>
        /// The usual flow is Idle to AwaitingLogin, then LoginNeedsUserInput while the user types,
        /// then LoggedInOk once a token exists, and back to Idle. Updating is served by
        /// ProcessUpdatingState.
        /// </summary>
        public enum State
        {
            Idle = 0,
            AwaitingLogin = 1,
            LoginNeedsUserInput = 2,
            LoggedInOk = 3,
            Updating = 4,
        };

        public class User
        {
            public string Name;
            public string FbUserIdStr;
            public string FirstName;
            public string LastName;
            public string Email;
        };

        /// <summary>
        /// Values returned by Tick: Idle when nothing is in progress, Ok while waiting, Error after
        /// an abort, UserUpdated after a profile was stored, and NotSameUser when a different
        /// account's id came back.
        /// </summary>
        public enum TickResult
        {
            Idle = 0,
            Ok = 1,
            Error = 2,
            UserUpdated = 3,
            NotSameUser = 4,
            UserChanged = 5,
            ChangingDone = 7
        };

        #endregion
        // ------------------------------------------------------------------------
        #region Initializing and Exiting

        /// <summary>
        /// Initalising
        /// </summary>
        /// <param name="program">Engine Program.</param>
        /// <param name="programName">Name of program used in Preferences and IDs.</param>
        /// <param name="mwin">Message window used to print on.</param>
        public FacebookCS(Program program, string programName, Engine.GUI.MWin mwin, FacebookCS.UserAccessDetails? userAccessDetails,
            sbyte debugOn = 0)
        {
            _program = program;
            _programName = programName;
            _mwin = mwin;
            _debugOn = debugOn;

            // Starting Idle with _updateActive false means the first non-Idle SetState adds the
            // update handler.
            _state = State.Idle;      
            _afterLoginAction = AfterLoginAction.Unset;
            _accessToken = null;
            _accessTokenExpiryTime = null;

            _numUpdateErrors = 0;

            _user = new User();

            _updateActive = false;

            _afterUpdateCb = null;

            // The browser is only created here; StartBrowserForLoggingIn navigates it, and Tick
            // shows it once a login page appears.
            _browser = new Browser(_program);

            if (GRAPH_ME_URL_GG.HasContent()) {
                _graphUrl = GRAPH_ME_URL_GG;
            }
            // Assigned after the other constant, so if both had content this one would win; the
            // next check logs that case.
            if (GRAPH_ME_URL_NORM.HasContent()) {
                _graphUrl = GRAPH_ME_URL_NORM;
            }

            if (GRAPH_ME_URL_GG.HasContent() && GRAPH_ME_URL_NORM.HasContent()) {Log.ErrorInternalError();}

            // Copies the nullable argument into a struct, so later changes to the caller's value
            // do not reach this object.
            _userAccessDetails = new UserAccessDetails(userAccessDetails);
        }
      
        ~FacebookCS()
        {
            // Closes the browser and forgets the user and token; the state and the event
            // subscription are left as they are.
            Exit();
        }

        void SetState(State state)
        {
            // Moving to Idle removes UpdateEventCB, and any other state adds it once. For example,
            // Idle to AwaitingLogin subscribes, AwaitingLogin to LoginNeedsUserInput changes
            // nothing, and the later move to Idle unsubscribes.
            if (state == State.Idle)
            {
                if (_updateActive) {
                    _program.OnUpdateEvents -= UpdateEventCB;
                    _updateActive = false;
                }
            }
            else
            {
                if (!_updateActive) {
                    _program.OnUpdateEvents += UpdateEventCB;
                    _updateActive = true;
                }
            }

            _state = state;
            
            if (_debugOn > 0) {
                Log.DebugShort("FB> State: " + state);
            }
        }

        public UserAccessDetails GetUserAccessDetails() {
            // Refreshes the cached struct from the live fields before returning it; since it is a
            // struct, the caller gets a copy. After Exit this writes a null token and id into the
            // cache.
            _userAccessDetails.AccessToken = _accessToken;
            _userAccessDetails.FbUserIdStr = _user.FbUserIdStr;
            _userAccessDetails.AccessTokenExpiryTime = _accessTokenExpiryTime;
            return _userAccessDetails;
        }

        #endregion
        // ------------------------------------------------------------------------
        #region Public methods

        public bool UpdateUser(bool reRequestPermissionsIfNeeded = false, AfterUpdateDelegate afterUpdateCb = null)
        {
            // This requires the message window, when there is one, to be on with no popup, and the
            // state to be Idle. A true return only means login started or the stored token worked;
            // the profile arrives later through Tick, which then calls afterUpdateCb.
            if (_mwin != null) {
                if (_mwin.PopupIsOn() || !_mwin.IsOn()) {
                    Log.Error("MWin not ready");
                    return false;
                }
            }

            if (_state != State.Idle)
            {
                return false;
            }

            if (_mwin != null) {
                _mwin.PopupNotice(null, Languages.LSE("Friends_ConnectingToFacebook", "Connecting to Facebook...")?.Text);
                // Presents the frame so the notice is drawn before StartBrowserForLoggingIn blocks
                // on its network check.
                _program.PresentDisplay();
            }

            if (!StartBrowserForLoggingIn(AfterLoginAction.Update, reRequestPermissionsIfNeeded, afterUpdateCb))
            {
                if (_mwin != null) {
                    _mwin.PopupTurnOff();
                    _mwin.PopupMessage(null, "Error starting browser.");
                }
                return false;
            }        

            return true;
        }

        /// <summary>
        /// Same guards and notice as UpdateUser, but with the Done action: once a token is held,
        /// Tick returns to Idle without fetching the profile, and no callback is set.
        /// </summary>
        public bool LoginOnly()
        {
            if (_mwin != null) {
                if (_mwin.PopupIsOn() || !_mwin.IsOn()) {
                    Log.Error("MWin not ready");
                    return false;
                }
            }

            if (_state != State.Idle)
            {
                return false;
            }

            if (_mwin != null) {
                _mwin.PopupNotice(null, Languages.LSE("Friends_ConnectingToFacebook", "Connecting to Facebook...")?.Text);
                _program.PresentDisplay();
            }

            if (!StartBrowserForLoggingIn(AfterLoginAction.Done, false, null))
            {
                if (_mwin != null) {
                    _mwin.PopupTurnOff();
                    _mwin.PopupMessage(null, "Error starting browser.");
                }
                return false;
            }

            return true;
        }

        bool IsUserAccessable()
        {
            // Checks synchronously whether the stored token still works with a Graph "/me" request
            // that has a 5.0 timeout. An empty token or any failed request returns false. It reads
            // only _userAccessDetails, not _accessToken.
            if (string.IsNullOrEmpty(_userAccessDetails.AccessToken)) {
                return false;
            }
            
            string request = GRAPH_BASE_URL + "/me";
            request += "?access_token=" + _userAccessDetails.AccessToken;
            request += "&scope=email";

            if (_debugOn > 0) {
                // The token is masked in the logged request.
                Log.DebugShort("FB> " + request.Replace(_userAccessDetails.AccessToken, "***"));
            }

            bool success;

            JObject result = EngineWebClient.DownloadJsonObject(request, out success, 
                false, 5.0f);

            if (!success) {
                if (result != null) {
                    Log.Debug("FB> user query returned: " + result.ToString());
                }
                return false;
            }
            if (_debugOn > 0) {
                Log.DebugShort("FB> User: [ " + result?.ToString() + " ]");
            }            

            return true;
        }

        /// <summary>
        /// Starts browser navigating to a Facebook page, to initiate login.
        /// </summary>
        /// <param name="afterLoginState">State user assumes after login.</param>
        /// <returns>True if browser is loading.</returns>
        bool StartBrowserForLoggingIn(AfterLoginAction afterLoginState, bool reRequestPermissionsIfNeeded,
            AfterUpdateDelegate afterUpdateCb)
        {
            // The callback is stored first so both the stored-token path and the browser path keep
            // it; it is cleared again if the browser fails to start.
            _afterUpdateCb = afterUpdateCb;

            // When the stored token works, no browser is opened; going to LoggedInOk lets the next
            // throttled Tick carry out the after-login action with that token.
            if (IsUserAccessable()) {

                if (_debugOn > 0) {
                    Log.DebugShort("FB> Already logged in.");
                }

                _afterLoginAction = afterLoginState;

                _accessToken = _userAccessDetails.AccessToken;              

                ResetTimeoutTime();
                SetState(State.LoggedInOk);

                return true;
            }

            // Builds the authorize URL with type=user_agent, so Facebook returns the token in the
            // redirect to login_success.html, which Tick watches for.
            string url = "https://graph.facebook.com/oauth/authorize";
            url += "?client_id=" + APP_CLIENT_ID;
            url += "&scope=email";
            url += "&redirect_uri=https://www.facebook.com/connect/login_success.html";
            url += "&type=user_agent";
            
            // Touch display on mobile platforms and page display elsewhere.
            if (Platform.IsMobile()) {
                url += "&display=touch";
            }
            else {
                url += "&display=page";
            }

            if (reRequestPermissionsIfNeeded) {
                url += "&auth_type=rerequest";
            }

            if (_debugOn > 0) {
                Log.DebugShort("FB> " + url);
            }

            Log.WarningNeedsUpdating();

            // Start only navigates the browser; Tick shows it once a login or dialog page is seen,
            // so a quick redirect may never be shown.
            if (!_browser.Start(url)) {
                if (_mwin != null && _mwin.PopupIsOn()) {
                    _mwin.PopupTurnOff();
                }
                if (_mwin != null) {
                    _mwin.PopupMessage("Sorry", "Could not load in-Game browser");
                }
                _afterUpdateCb = null;
                return false;
            }

            // Subscribing here makes Tick start polling the browser URL on the program's update
            // events.
            SetState(State.AwaitingLogin);
            
            _afterLoginAction = afterLoginState;
           
            ResetTimeoutTime();

            return true;
        }

        /// <summary>
        /// Gets user ID this is only valid after a successful login.
        /// </summary>
        /// <returns>User ID.</returns>
        public string GetUserId()
        {
            // Returns null and logs unless both name and id are set, which is the same test as
            // IsUserSetup.
            if (string.IsNullOrEmpty(_user.Name) ||
                string.IsNullOrEmpty(_user.FbUserIdStr))
            {
                Log.ErrorNotSetup();
                return null;
            }

            return _user.FbUserIdStr;
        }

        /// <summary>
        /// Gets user name, this is only valid after a successful login.
        /// </summary>
        /// <returns>User name.</returns>
        public string GetUserName(bool showErrorIfNotSetup)
        {
            // Needs both name and id; the error log is optional so callers can probe quietly.
            if (string.IsNullOrEmpty(_user.Name) ||
                string.IsNullOrEmpty(_user.FbUserIdStr))
            {
                if (showErrorIfNotSetup) {
                    Log.ErrorNotSetup();
                }
                return null;
            }

            return _user.Name;
        }

        /// <summary>
        /// Gets user email, this is only valid after a successful login.
        /// </summary>
        /// <returns>User email.</returns>
        public string GetUserEmail(bool showErrorIfNotSetup)
        {
            // Needs the email and id but not the name, so an email can be returned while
            // GetUserName gives null.
            if (string.IsNullOrEmpty(_user.Email) ||
                string.IsNullOrEmpty(_user.FbUserIdStr))
            {
                if (showErrorIfNotSetup) {
                    Log.ErrorNotSetup();
                }
                return null;
            }

            return _user.Email;
        }

        /// <summary>
        /// Saving the facebook user to a file is not supported, always reports an error.
        /// </summary>
        /// <param name="filename">Filename save to.</param>
        /// <returns>Always false.</returns>
        public bool SaveUserToFile(string filename, bool showErrors)
        {
            Log.ErrorNotImplemented();

            return false;
        }

        /// <summary>
        /// Loading the facebook user from a file is not supported, always reports an error.
        /// </summary>
        /// <param name="filename">Filename load from.</param>
        /// <param name="showErrors">True to display reason for failure.</param>
        /// <returns>Always false.</returns>
        public bool LoadUserFromFile(string filename, bool showErrors)
        {
            Log.ErrorNotImplemented();
            
            return false;
        }

        #endregion
        // ------------------------------------------------------------------------
        #region Messages

        public bool ShowPrivacyMessage()
        {
            // Unlike UpdateUser, this needs a message window. It refuses while a login is in
            // progress so its popup does not clash with the login popups.
            if (_mwin == null || _mwin.PopupIsOn() || !_mwin.IsOn()) {
                Log.Error("MWin not ready");
                return false;
            }

            if (_state != State.Idle) {
                Log.Error("State is " + _state.ToString());
                return false;
            }
            
            _mwin.PopupMessage("PRIVACY", "The game will only retrieve your name, your Facebook ID, " + 
                "and your friend list from your Facebook account. No other information is retrieved." +
                "\n\nAll this information is stored locally on your computer, and none of it is sent " + 
                "to "+Program.DEVELOPER_NAME+", with the exception of your Facebook ID. This is stored, " + 
                "together with some basic information about the game you are running, in a list at "+Program.DEVELOPER_NAME+", " + 
                "to allow people to see which of their friends are connected to the game.");
            
            return true;
        }


        #endregion
        // ------------------------------------------------------------------------
        #region Timeout

        public void ResetTimeoutTime()
        {
            // A call at time t makes Tick abort at t plus 30 seconds unless this is called again;
            // callers call it on each sign of progress.
            _timeoutTime = DateTime.Now.AddSeconds(TIMEOUT_TIME);
        }

        #endregion
        // ------------------------------------------------------------------------
        #region Exiting

        public void Exit()
        {            
            // Closes the browser without changing the state, so a non-Idle instance stays
            // subscribed and keeps ticking.
            _browser.Close(false);
            _user = new User();
            _accessToken = null;
        }

        #endregion
        // ------------------------------------------------------------------------
        #region Update

        /// <summary>
        /// This is the tick callback the Engine Program will call on regular intervals, if the
        /// facebook interface is not idle.
        /// </summary>
        public void UpdateEventCB()
        {
            // Logs at most once per 2.0 interval through _debugLogTime, then ticks.
            if (_debugOn >= 2) {
                Log.DebugShortPeriodically(ref _debugLogTime, 2.0, "FB> Update (" + _state.ToString() + ")");
            }            

            Tick();
        }

        /// <summary>
        /// Tick callback for a loop that does not render: it ticks while not finished, and a finish
        /// with any what other than 1 is logged as an error.
        /// </summary>
        public void Facebook_NoRenderTickCB(bool finished, int what)
        {
            if (!finished) {
                Tick();
            }
            if (finished && what != 1) {
                Log.Error("Unexpected what: " + what.ToString());
            }            
        }

        /// <summary>
        /// Checks if an absolute url is of format http://www.facebook.com/PARTTOMATCH/...
        /// </summary>
        /// <param name="url">Absolute url like http://www.facebook.com/PARTTOMATCH/...</param>
        /// <param name="partToMatch">Part to match.</param>
        /// <returns>True if url matches part.</returns>
        public bool IsFbUrl(string url, string partToMatch, out int partMatchEndPos)
        {
            partMatchEndPos = -1;

            if (url == null || string.IsNullOrEmpty(url)) {
                Log.ErrorBadParameters();
                return false;
            }

            if(partToMatch == null || string.IsNullOrEmpty(partToMatch)) {
                Log.ErrorInternalError();
                return false;
            }

            int startFbPos = -1;
            if (url.StartsWith("http://www.facebook.com/")) {
                startFbPos = "http://www.facebook.com/".Length;
            }
            else if(url.StartsWith("https://www.facebook.com/")) {
                startFbPos = "https://www.facebook.com/".Length;
            }
            else if(url.StartsWith("http://m.facebook.com/")) {
                startFbPos = "http://m.facebook.com/".Length;
            }
            else if(url.StartsWith("https://m.facebook.com/")) {
                startFbPos = "https://m.facebook.com/".Length;
            }

            if (startFbPos < 0) {
                return false;
            }

            // Rejects a URL that is only the host prefix.
            if (startFbPos >= url.Length) {
                return false;
            }

            // Stops the Substring below from running past the end when the URL is shorter than
            // prefix plus part.
            if (startFbPos + partToMatch.Length > url.Length) {
                return false;
            }

            if (!url.Substring(startFbPos).Substring(0, partToMatch.Length).Is(partToMatch)) {
                return false;
            }
        
            partMatchEndPos = startFbPos + partToMatch.Length;
            
            return true;
        }

        /// <summary>
        /// Overload for callers that only need the yes/no answer.
        /// </summary>
        public bool IsFbUrl(string url, string partToMatch)
        {
            int partMatchEndPos;
            return IsFbUrl(url, partToMatch, out partMatchEndPos);
        }

        /// <summary>
        /// Ticks the browser on every call, even when Idle, but does the login work only when not
        /// Idle and only once per 2.0 interval. Then it checks the deadline, reads the browser URL,
        /// and dispatches on the state.
        /// </summary>
        public TickResult Tick()
        {
            if (_browser != null) {
                _browser.Tick();
            }

            if (_state == State.Idle) {
                return TickResult.Idle;
            }

            // Between polls this returns Ok without touching the deadline or the URL.
            if (!Misc.HasTimeRepeated(_program, ref _tickTimeVar, 2.0)) { 
                return TickResult.Ok;
            }           

            // Deadline passed: closes the browser, tells the user, resets the deadline for the
            // next attempt and goes Idle.
            if (DateTime.Now >= _timeoutTime)
            {
                if (_debugOn > 0) {
                    Log.DebugShort("FB> Timeout [" + _state.ToString() + "]");
                }
                if (_browser != null && _browser.IsOn()) {
                    _browser.Close(false);
                }
                if (_mwin != null) {
                    _mwin.PopupTurnOff();
                }
                if (_mwin != null) {
                    _mwin.PopupMessage("No response received.\n\nTry logging in to facebook.com from your web browser instead.");
                }

                ResetTimeoutTime();                
                SetState(FacebookCS.State.Idle);
                return TickResult.Error;
            }

            // url stays null when the browser is off; the state branches treat a null url as the
            // browser having closed.
            string url = null;
            if (_browser != null && _browser.IsOn()) {
                url = _browser.GetURL();
            }
            if (url.IsEmpty() || url.Is("about:blank")) {
                // A blank page means still loading, except in LoggedInOk, which works without the
                // browser.
                if (_state != State.LoggedInOk) {
                    if (_debugOn > 0) {
                        Log.DebugShort("FB> [" + _state.ToString() + "] > Blank url.");
                    }
                    return TickResult.Ok;
                }
            }

            // Any login or dialog page, and any URL this code does not recognise, means the user
            // has to act, so the browser is shown and the state moves to LoginNeedsUserInput.
            // Either success URL goes to ProcessLoginSuccessUrl.
            if (_state == State.AwaitingLogin)
            {
                if (url != null) {
                    // Tested before the plain success part, which is a prefix of the token form.
                    if (IsFbUrl(url, LOGIN_SUCCESS_TOKEN_URL_PART)) {                     
                        return ProcessLoginSuccessUrl(url);
                    }
                    if (IsFbUrl(url, LOGGING_IN_1_URL_PART)) {
                        ResetTimeoutTime();
                        if (_browser != null) {
                            _browser.Show();
                        }
                        SetState(State.LoginNeedsUserInput);
                    }
                    else if (IsFbUrl(url, LOGGING_IN_2_URL_PART)) {
                        ResetTimeoutTime();
                        if (_browser != null) {
                            _browser.Show();
                        }
                        SetState(State.LoginNeedsUserInput);
                    }
                    else if (IsFbUrl(url, USER_INTERACTING_URL_PART)) {
                        ResetTimeoutTime();                        
                        if (_browser != null) {
                            _browser.Show();
                        }
                        SetState(State.LoginNeedsUserInput);
                    }
                    else if (IsFbUrl(url, LOGIN_SUCCESS_URL_PART)) {
                        return ProcessLoginSuccessUrl(url);
                    }
                    else {
                        ResetTimeoutTime();                   
                        if (_debugOn > 0) {
                            Log.DebugShort("FB> [" + _state.ToString() + "] Unexpected URL: <" + url + ">");
                        }
                        if (_browser != null) {
                            _browser.Show();
                        }
                        SetState(State.LoginNeedsUserInput);
                    }
                }
                else
                {
                    // The browser has closed before login, so the attempt is dropped to Idle with
                    // no message.
                    if (_debugOn > 0) {
                        Log.DebugShort("FB> Browser closed [" + _state.ToString() + "]");
                    }                    
                    if (_browser != null && _browser.IsOn()) {
                        _browser.Close(false);
                    }
                    if (_mwin != null) {
                        _mwin.PopupTurnOff();
                    }
                    SetState(State.Idle);
                }
            }

            else if (_state == State.LoginNeedsUserInput)
            {
                // Every branch that sees a URL resets the deadline, so the limit does not end the
                // login while a page is open; it only fires after 30 seconds with no URL change.
                if (url != null) {
                    if (IsFbUrl(url, LOGIN_SUCCESS_TOKEN_URL_PART)) {                     
                        return ProcessLoginSuccessUrl(url);
                    }              
                    if (IsFbUrl(url, LOGIN_SUCCESS_URL_PART))
                    {
                        // A success page carrying error= ends the attempt with a message, for
                        // example when the user declines.
                        if (url.Contains("error=")) {
                            if (_browser != null && _browser.IsOn()) {
                                _browser.Close(false);
                            }
                            SetState(State.Idle);
                            if (_mwin != null) {
                                _mwin.PopupTurnOff();
                            }
                            if (_mwin != null) {
                                _mwin.PopupMessage("Sorry", "Did not login ok at Facebook.");
                            }
                        }
                        else if (url.Contains("access_token=")) {
                            return ProcessLoginSuccessUrl(url);
                        }
                    }
                    else if (IsFbUrl(url, LOGGING_IN_1_URL_PART)) {
                        ResetTimeoutTime();                        
                        if (_debugOn > 0) {
                            Log.DebugShort("FB> User is logging in...");
                        }
                    }
                    else if (IsFbUrl(url, LOGGING_IN_2_URL_PART)) {
                        ResetTimeoutTime();                        
                        if (_debugOn > 0) {
                            Log.DebugShort("FB> User is logging in...");
                        }
                    }
                    else if (IsFbUrl(url, USER_INTERACTING_URL_PART)) {
                        ResetTimeoutTime();                        
                        if (_debugOn > 0) {
                            Log.DebugShort("FB> User is interacting with Facebook");
                        }
                    }
                    else {
                        ResetTimeoutTime();                        
                        if (_debugOn > 0) {
                            Log.DebugShort("FB> [" + _state.ToString() + "] URL: <" + url + ">");
                        }
                    }
                }
                else
                {
                    if (_debugOn > 0) {
                        Log.DebugShort("FB> Browser closed [" + _state.ToString() + "]");                        
                    }
                    if (_browser != null && _browser.IsOn()) {
                        _browser.Close(false);
                    }
                    if (_mwin != null) {
                        _mwin.PopupTurnOff();
                    }
                    SetState(State.Idle);
                }
            }

            else if (_state == State.LoggedInOk)
            {                
                // Update action: fetches the profile synchronously with the current token, using
                // whichever graph URL constant has content.
                if (_afterLoginAction == AfterLoginAction.Update)
                {
                    ResetTimeoutTime();     
                    _numUpdateErrors = 0;
                    if (_mwin != null) {                          
                        _mwin.PopupTurnOff();
                        _mwin.PopupNotice(null, "Retrieving Information...");
                    }
                    // Presents the frame so "Retrieving Information..." is drawn before the
                    // blocking download.
                    _program.PresentDisplay();

                    if (_accessToken.IsEmpty()) {
                        Log.Error("No access token");
                        if (_mwin != null) {
                            _mwin.PopupTurnOff();
                        }
                        if (_mwin != null) {
                            _mwin.PopupMessage("An error occurred while connecting.\n\nTry logging in to facebook.com from your web browser instead.");
                        }
                        SetState(State.Idle);
                        return TickResult.Error;
                    }

                    string request = null;

                    if (GRAPH_ME_URL_NORM.HasContent())
                    {
                        request = GRAPH_ME_URL_NORM;
                        request += "?method=get&access_token=" + _accessToken;
                        request += "&fields=";
                        request += "id,name,first_name,last_name,email,friends";
                    }

                    if (GRAPH_ME_URL_GG.HasContent())
                    {
                        request = GRAPH_ME_URL_GG;
                        request += "?at=" + _accessToken;
                        request += "&fields=";
                        request += "id,name,first_name,last_name,email,friends";
                    }

                    if (_debugOn > 0) { 
                        // The token is masked in the logged request.
                        Log.DebugShort("FB> " + request?.Replace(_accessToken, "***"));
                    }

                    // The browser is closed before the download, since the data comes from a web
                    // request, not from the page.
                    if (_browser != null && _browser.IsOn()) {
                        _browser.Close(false);
                    }

                    // Blocks this tick until the download finishes or TIMEOUT_TIME runs out.
                    string jsonString = AsyncHelper.RunSync(() => EngineWebClient.DownloadStringAsync(request, TIMEOUT_TIME));

                    if (jsonString.IsEmpty()) {
                        if (_mwin != null) {
                            _mwin.PopupTurnOff();
                        }
                        if (_mwin != null) {
                            _mwin.PopupMessage("Sorry", "Could not get data from Facebook");
                        }
                        SetState(State.Idle);
                        return TickResult.Error;
                    }

                    // ProcessUpdatingHtml goes Idle on a recognised response, so a non-Idle state
                    // afterwards means the reply was unrecognised, and it is reported as an error.
                    TickResult result = ProcessUpdatingHtml(jsonString);
                    if (_state != State.Idle) {
                        if (_mwin != null) {
                            _mwin.PopupTurnOff();
                            _mwin.PopupMessage("Sorry", "Could not get data from Facebook");
                        }
                        SetState(State.Idle);
                        result = TickResult.Error;
                    }
                    // The callback runs once whatever the result, including errors. The state is
                    // Idle by now, so the callback can start another UpdateUser with a new
                    // callback.
                    if (_afterUpdateCb != null) {
                        if (_debugOn > 0) {
                            Log.DebugShort("FB> Calling after update cb.");
                        }
                        AfterUpdateDelegate cb = _afterUpdateCb;
                        _afterUpdateCb = null;
                        cb();
                    }

                    return result;
                }
                else if (_afterLoginAction == AfterLoginAction.Done) 
                {
                    // Login-only flow: the token is kept and nothing is fetched.
                    SetState(State.Idle);
                    if (_debugOn > 0) {
                        Log.DebugShort("FB> Login done.");
                    }
                }
                else
                {
                    // Any other action, including Unset, just ends the flow.
                    SetState(State.Idle);
                }
            }

            else if (_state == State.Updating)
            { 
                // The callback runs only when the profile was stored and the flow has ended.
                TickResult result = ProcessUpdatingState(url);
                if (_debugOn > 0) {
                    Log.DebugShort("FB> " + _state.ToString() + " " + result);
                }
                if (_state == State.Idle && result == TickResult.UserUpdated && _afterUpdateCb != null) {
                    if (_debugOn > 0) {
                        Log.DebugShort("FB> Calling after update cb.");
                    }
                    AfterUpdateDelegate cb = _afterUpdateCb;
                    _afterUpdateCb = null;
                    cb();
                }
                return result;
            }             

            // Reached after a state change or while waiting in a login state.
            return TickResult.Ok;
        }

        /// <summary>
        /// Takes the token from the whole URL, between "access_token=" and the next "&amp;", e.g.
        /// "…#access_token=abc&amp;expires_in=…" gives "abc". It then closes the browser and enters
        /// LoggedInOk so the next poll carries out the after-login action.
        /// </summary>
        public TickResult ProcessLoginSuccessUrl(string url)
        {
            if (url.IsEmpty()) {
                Log.ErrorInternalError();
                return TickResult.Error;
            }

            ResetTimeoutTime();                      

            int urlPart;
            // Accepts the token form or the plain success page; any other URL is an internal error
            // and ends the flow.
            if (!IsFbUrl(url, LOGIN_SUCCESS_TOKEN_URL_PART, out urlPart)) {
                if (!IsFbUrl(url, LOGIN_SUCCESS_URL_PART, out urlPart)) { 
                    Log.ErrorInternalError();
                    SetState(State.Idle);
                    return TickResult.Error;
                }
            }

            string leftUrl = url.Substring(urlPart);

            _accessToken = StringUtilities.GetStringInBetweenStrings(url, "access_token=", "&");            
            // An empty extraction clears the token and ends the flow.
            if (_accessToken.IsEmpty()) {
                Log.Error("Could not read access token.");
                _accessToken = null;
                _accessTokenExpiryTime = null;
                SetState(State.Idle);
                return TickResult.Error;
            }

            if (_debugOn > 0) {
                Log.DebugShort("FB> ACCESS TOKEN received.");
            }

            if (_browser != null && _browser.IsOn()) {
                _browser.Close(false);
            }
            if (_mwin != null) {
                _mwin.PopupTurnOff();
            }

            SetState(State.LoggedInOk);
            return TickResult.Ok;
        }

        /// <summary>
        /// A null url means the browser closed, so the flow ends with Ok. A page under _graphUrl
        /// has its HTML read from the browser and parsed. Any other URL is only logged while
        /// waiting continues.
        /// </summary>
        public TickResult ProcessUpdatingState(string url)
        {
            if (url == null) {
                if (_debugOn > 0) {
                    Log.DebugShort("FB> Updating: Browser closed [" + _state.ToString() + "]");
                }
                if (_browser != null && _browser.IsOn()) {
                    _browser.Close(false);
                }
                if (_mwin != null) {
                    _mwin.PopupTurnOff();
                }
                SetState(State.Idle);
                return TickResult.Ok;
            }

            if (_graphUrl.HasContent() && url.StartsWith(_graphUrl))
            {
                if (_browser == null) {
                    Log.ErrorNotImplemented();
                    SetState(State.Idle);
                    return TickResult.Error;
                }

                return ProcessUpdatingHtml(_browser.GetHtml());
            }

            if (_debugOn > 0) {
                Log.DebugShort("FB> [" + _state.ToString() + "] URL: <" + url + ">");
            }
            return TickResult.Ok;
        }

        /// <summary>
        /// Sorts the response by substring. Text containing "id": is parsed as the profile, text
        /// containing OAuthException aborts, and anything else counts toward the error limit. A
        /// null response returns Error without changing the state.
        /// </summary>
        public TickResult ProcessUpdatingHtml(string html)
        {
            if (html == null) {
                return TickResult.Error;
            }

            if (_debugOn >= 2) {
                Log.DebugShort("FB> HTML: [" + html + "]");
            }

            if (html.Contains("\"id\":")) {

                // The state goes Idle before parsing, so parse failures and NotSameUser also end
                // the flow.
                ResetTimeoutTime();
                if (_browser != null && _browser.IsOn()) {
                    _browser.Close(false);
                }
                if (_mwin != null) {
                    _mwin.PopupTurnOff();
                }                
                if (_debugOn > 0) {
                    Log.DebugShort("FB> Got information ok");
                }
                SetState(State.Idle);

                if (_debugOn > 0) {
                    Log.DebugShort("FB> HTML:\n" + html + "\n\n");
                }

                try
                {
                    JObject o = JObject.Parse(@html);
                    string id = o["id"]?.ToString();
                    string name = o["name"]?.ToString();
                    string firstName = o["first_name"]?.ToString();
                    string lastName = o["last_name"]?.ToString();
                    string email = o["email"]?.ToString();

                    // Needs an id and either a full name or a first name; the email and last name
                    // may be missing.
                    if (id.IsEmpty() || (name.IsEmpty() && firstName.IsEmpty())) {
                        if (_mwin != null) {
                            _mwin.PopupMessage("Could not receive your data from Facebook.");
                        }
                        return TickResult.Error;
                    }

                    // Once a user is stored, a different id is rejected and _user is kept
                    // unchanged; an empty stored id accepts any account.
                    if (_user.FbUserIdStr.HasContent() && !_user.FbUserIdStr.Is(id)) {
                        if (_mwin != null) {
                            _mwin.PopupMessage("The Facebook account logged in is not yours.\n\nPress \"Change\" to login to your Facebook account.");
                        }
                        return TickResult.NotSameUser;
                    }

                    if (id != null && id.Length > USER_ID_STR_MAX_LEN) { id = id.Substring(0, USER_ID_STR_MAX_LEN); }
                    if (name != null && name.Length > NAME_MAX_LEN) { name = name.Substring(0, NAME_MAX_LEN); }
                    if (firstName != null && firstName.Length > FIRST_NAME_MAX_LEN) { firstName = firstName.Substring(0, FIRST_NAME_MAX_LEN); }
                    if (lastName != null && lastName.Length > LAST_NAME_MAX_LEN) { lastName = lastName.Substring(0, LAST_NAME_MAX_LEN); }
                    if (email != null && email.Length > EMAIL_MAX_LEN) { email = email.Substring(0, EMAIL_MAX_LEN); }
                    // The whole User object is replaced, so fields missing from the response
                    // become null.
                    _user = new User() { 
                        FbUserIdStr = id, 
                        Name = name, 
                        FirstName = firstName, 
                        LastName = lastName, 
                        Email = email
                    };

                    if (_debugOn > 0) {
                        Log.DebugShort("FB> Your details:");
                        Log.InfoShort("   ID:         [" + _user.FbUserIdStr + "]");
                        Log.InfoShort("   Name:       [" + _user.Name + "]");
                        Log.InfoShort("   First Name: [" + _user.FirstName + "]");
                        Log.InfoShort("   Last Name:  [" + _user.LastName + "]");
                        Log.InfoShort("   Email:      [" + _user.Email + "]");
                        Log.InfoShort("");
                    }

                } catch (Exception) {
                    Log.Error("Invalid response: " + html);
                    return TickResult.Error;
                }

                return TickResult.UserUpdated;
            }
            else if (html.Contains("OAuthException"))
            {
                Log.Error("Exception:\n" + html + "\n");
                if (_mwin != null) {
                    _mwin.PopupTurnOff();
                }
                if (_mwin != null) {
                    _mwin.PopupMessage("Could not get information from Facebook.\n\nYou can try ensuring you are logged in at facebook.com from your web browser.");
                }
                SetState(State.Idle);
                return TickResult.Error;
            }
            else
            {              
                // Counts 1 to 10 return Ok and keep waiting; the eleventh resets the count, shows
                // a message and ends the flow with Error.
                _numUpdateErrors++;
                if (_numUpdateErrors > 10)
                {
                    _numUpdateErrors = 0;
                    if (_mwin != null) {
                        _mwin.PopupTurnOff();
                    }
                    if (_mwin != null) {
                        _mwin.PopupMessage("Could not get correct information from Facebook.\n\nYou can try ensuring you are logged in at facebook.com from your web browser.");
                    }
                    SetState(State.Idle);
                    return TickResult.Error;
                }            
            }

            // Returned for an unrecognised response still under the limit.
            return TickResult.Ok;           
        }

        #endregion       
    }

    // ------------------------------------------------------------------------
}

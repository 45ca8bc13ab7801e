/*
 * Hosts an Android game on the XNA-style Game class: a derived game overrides the virtual hooks,
 * and this base routes the framework's Initialize, LoadContent, Update and Draw calls to them.
 * Construction has two steps. The constructor sets the culture, the app data folder and the main
 * font details, and CompleteConstruction then builds the graphics device manager, the window and
 * graphics wrappers, and the font. Each Update polls mouse, touch and keyboard state into input
 * events, and those events drive the variable frame rate and the render-on-input countdown that
 * Draw consults. Window size and Android configuration changes unload and reload all content and
 * work out the orientation again, which the layout and coordinate helpers then read.
 */
using Engine.Android;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Engine
{
    /// <summary>
    /// Abstract base: a derived game supplies the overridable hooks, and the host must call
    /// CompleteConstruction after the constructor and before the framework starts running the game.
    /// </summary>
    public abstract class Program : Game
    {
        /// <summary>
        /// Equals the number of distinct non-negative Layout values, Desktop through
        /// TabletLandscape, which are 0 to 4.
        /// </summary>
        public const int                            NumLayouts = 5;
        public const string                         DEVELOPER_NAME = "TelriLia";
        public static      int?                     ExitReturnCode;

        /// <summary>
        /// Last mouse snapshot that differed from the one before it. CheckForMouseInput compares
        /// against it to detect moves, button edges and wheel changes, and the cursor-position
        /// helpers read it.
        /// </summary>
        private MouseState                          _previousMouseState;
        /// <summary>
        /// Captured only at initialisation; touch handling reads the touch panel state fresh on
        /// each frame.
        /// </summary>
        private TouchCollection                     _previousTouchCollection;
        /// <summary>
        /// Reset at the start of each CheckForInput and set by any dispatched event, so it tells
        /// whether the current frame produced input.
        /// </summary>
        private bool                                _inputEventOcurred;

        /// <summary>
        /// A release counts as a tap only if it comes within this many seconds of the matching
        /// press.
        /// </summary>
        public const double                         TOUCH_TAP_MAX_TIME = 0.30d;
        /// <summary>
        /// Squared distance limit of 18 units, measured in a 640 by 480 space so the tap test does
        /// not depend on screen resolution; the squared value is 324.
        /// </summary>
        public const float                          TOUCH_TAP_MAX_DIST_SQUARED = 18 * 18;

        /// <summary>
        /// Press time in _currentTime seconds and press position, recorded on a touch press and
        /// compared on release to classify a tap.
        /// </summary>
        private double                              _startTouchPressTime;
        private Vector2                             _startTouchPressPos = Vector2.Zero;

        /// <summary>
        /// Optional override for cursor visibility. It is called with true or false to show or hide
        /// and returns true if it handled the request, or it is called with null to query and
        /// returns null to fall back to IsMouseVisible.
        /// </summary>
        public ShowHideOrGetMouseCursorDelegate     ShowHideOrGetMouseCursorCB;

        /// <summary>
        /// Held-button state that keeps the fast frame rate active during a drag even when no new
        /// event arrives in a frame.
        /// </summary>
        private bool                                _leftButtonDown, _rightButtonDown;

        public Font                                 _mainFont;
        /// <summary>
        /// Created by the first SetMainFontParameters call, which the constructor makes, so it
        /// exists before CompleteConstruction builds the font from it.
        /// </summary>
        private Font.Details                        _mainFontDetails;                                                       // Used to make it work together with SetMainFontParameters().

        /// <summary>
        /// Bitmap main font defaults used by the Latin charset settings; the Latin-and-Japanese
        /// settings pass their own values instead.
        /// </summary>
        public readonly Vector2                     MainFontDefaultSizeMultiplier = new Vector2( 0.23f, 0.26f );
        public readonly Vector2                     MainFontDefaultPosAdjust = new Vector2( -1.0f, -2.2f );
        public readonly float                       MainFontDefaultLetterSpacing = -14;
        public readonly float                       MainFontDefaultLineSpacingMultiplier = 0.70f;

        public Window                               _window;
        public Graphics                             _graphics;
        /// <summary>
        /// Makes the post-content initialisation run once, even though LoadAllContent runs again
        /// after every real window resize.
        /// </summary>
        private bool                                _initPostLoadResourcesCalled;

        private bool                                _calcAverageFrameRate;
        private bool                                _showFrameRateInTitleBar;
        /// <summary>
        /// Length of the rolling average window. The history array must have this length, and
        /// CalculateAverageFrameRate keeps the two in step by reallocating them together.
        /// </summary>
        private int                                 _numFramesToAverage = 5;
        private float[]                             _prevFramesPerSecond = new float[5];
        /// <summary>
        /// Client bounds last processed. Update and Window_ClientSizeChanged compare against it to
        /// tell real resizes from repeat or move events, and a width of 0 means nothing has been
        /// recorded yet.
        /// </summary>
        private Rectangle                           _lastWindowClientBounds = Rectangle.Empty;
        private double                              _nextUpdateFrameRateInTitleBarTime;
        public  LogsUI                              _logsUI;

        /// <summary>
        /// Seconds of total game time, set on each Update and advanced within a frame by
        /// UpdateCurrentTime. Touch tap timing and key repeat both compare against it.
        /// </summary>
        public  double                              _currentTime;

        /// <summary>
        /// Instantaneous rate computed from the last Update's elapsed time; it holds 60 until the
        /// first frame with a non-zero elapsed time.
        /// </summary>
        public  float                               _framesPerSecond = 60.0f;
        public  float                               _fpsInverse = 1.0f / 60.0f;                                             // The time since the last call to Update.
        /// <summary>
        /// Mean of the last _numFramesToAverage instantaneous rates, updated only while averaging
        /// is enabled.
        /// </summary>
        public  float                               _avgFramesPerSecond;
        private DateTime                            _classCreationTime = DateTime.Now;

        /// <summary>
        /// Read once from the current region at construction and used to choose the main font
        /// charset.
        /// </summary>
        public readonly string                      CurrentCountryIsoCode;                                                  // eg. US, AU etc.
        /// <summary>
        /// When set, the Latin-and-Japanese font is chosen whatever the region.
        /// </summary>
        private bool                                _useLatinAndJapaneseCharsetAlways;

        /// <summary>
        /// Rate requested by callers. NeedToRender sizes its frame countdown from it and restores
        /// it after render-on-input has dropped to the idle rate.
        /// </summary>
        private double                              _desiredFramesPerSecond;
        /// <summary>
        /// Rate last applied to TargetElapsedTime; callers compare against it before reapplying so
        /// that no change is made when the rate is already set.
        /// </summary>
        private double                              _lastSetFramesPerSecond;

        /// <summary>
        /// Settings for temporarily raising the fixed frame rate after input.
        /// FasterFrameRateEndTime is null while at the normal rate; otherwise it holds the
        /// wall-clock time at which the fast rate ends.
        /// </summary>
        private class VariableFrameRateInfo
        {
            public double           NormalFramesPerSecond;
            public double           FasterFramesPerSecond;
            public double           FasterFrameRateDuration;
            public DateTime?        FasterFrameRateEndTime;
        };

        /// <summary>
        /// Null when the input-driven speed-up is off; every frame-rate helper that reads it
        /// returns early on null.
        /// </summary>
        private VariableFrameRateInfo                       _variableFrameRateInfo;
        private bool                                        _renderOnlyWhenInputOccurs = false;
        /// <summary>
        /// Frames still to render after the last NeedToRender. Draw decrements it, and reaching
        /// zero drops to the idle rate.
        /// </summary>
        private int                                         _inputOccurred = 0;

        /// <summary>
        /// Created lazily by GetContentManager; UnloadAllContent unloads it only if it exists.
        /// </summary>
        private CustomContentManager                        _contentManager;

        public delegate bool? ShowHideOrGetMouseCursorDelegate(bool? showCursor);

        /// <summary>
        /// Only CreateAlways makes the constructor create the logs UI.
        /// </summary>
        public enum LogsUICreationSetting
        {
            DontCreate,
            CreateAlways,
            CreateForDebugOnly
        }

        #region Persistent object creation
        /// <summary>
        /// Runs before any graphics device exists, so it prepares only state that needs no device:
        /// region code, default thread culture, app data folder, main font details and the Android
        /// asset manager. CompleteConstruction must run afterwards to build the objects that depend
        /// on the device.
        /// </summary>
        public Program( bool                            useTelriLiaStandardAppDataFolder,
                        FolderLocation?                 appDataFolderLocation,
                        string                          appDataSubFolders,
                        global::Android.Content.Res.AssetManager assetManagerAndroid,
                        LogsUICreationSetting           createLogsUI = LogsUICreationSetting.CreateForDebugOnly )
        {
            CurrentCountryIsoCode = RegionInfo.CurrentRegion.TwoLetterISORegionName;                                        // eg. US, AU etc.

            // Threads that have not set their own culture then format and parse numbers and dates
            // with the invariant culture, so text written by the game does not change with the
            // device locale.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

            // Also creates the folder on disk if it is missing, so later file access can assume it
            // exists.
            InitFolders(useTelriLiaStandardAppDataFolder, appDataFolderLocation, appDataSubFolders);

            if (createLogsUI == LogsUICreationSetting.CreateAlways)
                _logsUI = new LogsUI(this);

            // Root for the framework's content pipeline; GetContentManager passes the same root to
            // the custom manager.
            Content.RootDirectory = "Content";

            // Stores the font details only; the Font object does not exist yet, so nothing is
            // loaded or pushed to a font here.
            SetDefaultMainFontParameters(CurrentCountryIsoCode);

            Android.Assets.SetAssetManager(assetManagerAndroid);
        }

        /// <summary>
        /// Must follow the constructor. The device manager has to exist before Window and Graphics
        /// wrap the program, and the font is built from the details the constructor stored. A null
        /// screen size throws inside SetupGraphicsDeviceManager before the wrappers are created.
        /// </summary>
        internal void CompleteConstruction(IVector2d screenSizeAndroid)
        {
            SetupGraphicsDeviceManager(screenSizeAndroid);

            _window = new Window(this);
            _graphics = new Graphics(this);

            _graphics.UseDepthBuffer(false);                                                                                // Disable depth buffer for most 2D games.

            OutputGraphicsDetails();

            // The font is built from the details gathered so far, but its graphics are created
            // later, in LoadMainFont during content loading.
            _mainFont = new Font(this, _mainFontDetails);

            // Some characters that may be different in different fonts depending on origin of the font.
            _mainFont.AddSwappedCharacter('€', (char)128);
            // Each call maps a source character to a replacement code in the font; several sources
            // can share one target, as these two signs do.
            _mainFont.AddSwappedCharacter('฿', (char)129);
            _mainFont.AddSwappedCharacter('₿', (char)129);
            _mainFont.AddSwappedCharacter('⁰', (char)130);
            _mainFont.AddSwappedCharacter('⁴', (char)131);
            _mainFont.AddSwappedCharacter('⁵', (char)132);
            _mainFont.AddSwappedCharacter('⁶', (char)133);
            _mainFont.AddSwappedCharacter('⁷', (char)134);
            _mainFont.AddSwappedCharacter('⁸', (char)135);
            _mainFont.AddSwappedCharacter('⁹', (char)136);
            _mainFont.AddSwappedCharacter('⁻', (char)137);
            _mainFont.AddSwappedCharacter('Ξ', (char)138);
            // The curly quotes fold onto the plain apostrophe and double quote codes.
            _mainFont.AddSwappedCharacter('‘', (char)39);
            _mainFont.AddSwappedCharacter('’', (char)39);
            _mainFont.AddSwappedCharacter('“', (char)34);
            _mainFont.AddSwappedCharacter('”', (char)34);

            // Lets a logs UI that already exists pick up the window and graphics objects, which
            // did not exist when it was constructed.
            _logsUI?.UpdateWindowAndGraphics();
        }
        #endregion

        public void SetDefaultMainFontParameters(string countryCode = null)
        {
            // A JP country code or the always flag selects the Latin-and-Japanese font; any other
            // code selects the Latin bitmap font.
            if (_useLatinAndJapaneseCharsetAlways || countryCode.Is("JP"))
                SetDefaultMainFontParametersForLatinAndJapaneseCharset();
            else
                SetDefaultMainFontParametersForLatinCharset();
        }

        public void SetDefaultMainFontParametersForLatinCharset()
        {
            // If the always flag is set, this logs an internal error but still applies the Latin
            // bitmap settings, so callers must check the flag first.
            if (_useLatinAndJapaneseCharsetAlways)
                Log.ErrorInternalError();

            // Passing every argument overwrites all stored details except the extra asset name and
            // the Japanese flag, which keep their earlier values because null means keep.
            SetMainFontParameters(  fontLoadType:           Font.LoadType.Bitmap, 
                                    assetName:              "Graphics/MainFont",
                                    assetNameExtra:         null,
                                    sizeMultiplier:         MainFontDefaultSizeMultiplier,
                                    posAdjust:              MainFontDefaultPosAdjust,
                                    letterSpacing:          MainFontDefaultLetterSpacing,
                                    lineSpacingMultiplier:  MainFontDefaultLineSpacingMultiplier,
                                    ttfFontHeight:          100,
                                    ttfFontBlur:            0,
                                    ttfFontStroke:          0,
                                    ttfShadowSize:          null,
                                    ttfShadowLevel:         null,
                                    wantJapaneseCharacters: null);
        }

        public void SetDefaultMainFontParametersForLatinAndJapaneseCharset()
        {
            // Switches to dynamic rendering of a TrueType CJK font from the platform assets
            // folder, with its own scale, a blur of 1 and a 4 by 6 shadow at level 0.8.
            SetMainFontParameters(  fontLoadType:           Font.LoadType.Dynamic,
                                    assetName:              Platform.AssetsFolderName + "/Fonts/NotoSansCJK.ttf",
                                    assetNameExtra:         null,
                                    sizeMultiplier:         new Vector2( 0.17f, 0.18f ),
                                    posAdjust:              new Vector2( 0.0f, 0.0f ),
                                    letterSpacing:          0,
                                    lineSpacingMultiplier:  1.0f,
                                    ttfFontHeight:          100,
                                    ttfFontBlur:            1,
                                    ttfFontStroke:          0,
                                    ttfShadowSize:          new IVector2d( 4, 6 ),
                                    ttfShadowLevel:         0.8f,
                                    wantJapaneseCharacters: null);
        }

        public void UseLatinAndJapaneseCharsetAlways(bool useAlways = true)
        {
            // Setting true applies the Latin-and-Japanese settings at once. Setting false only
            // clears the flag and leaves the current font details in place until a later
            // SetDefaultMainFontParameters call.
            _useLatinAndJapaneseCharsetAlways = useAlways;
            if (useAlways)
                SetDefaultMainFontParametersForLatinAndJapaneseCharset();
        }
        #region Frame rates
        public void SetDesiredFrameRate(double framesPerSecond = 60.0)
        {
            // It's better to setup the fixed frame rate sooner rather than later in case deadlines are missed /discarded.

            if (framesPerSecond <= 0)
            {
                // A zero or negative rate is rejected with a logged error and leaves both the
                // current and the desired rate untouched.
                Log.ErrorBadParameters();
                return;
            }

            // The accepted rate becomes the desired rate, which render-on-input returns to after
            // idling.
            _desiredFramesPerSecond = framesPerSecond;
            DoSetFrameRate(_desiredFramesPerSecond);
        }

        /// <summary>
        /// Applies a rate as the fixed-step target: 60 gives a step of one sixtieth of a second,
        /// and the idle rate 4 gives a quarter of a second. It also turns fixed time steps back on
        /// if SetFullFrameRate had turned them off.
        /// </summary>
        private void DoSetFrameRate(double framesPerSecond)
        {
            _lastSetFramesPerSecond = framesPerSecond;
            TargetElapsedTime = TimeSpan.FromSeconds(1.0d / framesPerSecond);

            if (!IsFixedTimeStep)
                IsFixedTimeStep = true;
        }

        /// <summary>
        /// Lets Update run as often as the framework allows and turns off the input-driven
        /// speed-up. The desired rate is kept, so a later DoSetFrameRate call, which
        /// render-on-input can make, turns fixed steps back on.
        /// </summary>
        public void SetFullFrameRate()
        {
            if (IsFixedTimeStep)
                IsFixedTimeStep = false;

            _variableFrameRateInfo = null;
        }

        /// <summary>
        /// Starts at the normal rate. Input frames switch to the faster rate, and each input pushes
        /// the end time on by the duration. With the defaults, input at t=0 raises the rate to 180,
        /// more input at t=0.5 moves the end to t=1.5, and the first input-free frame after that
        /// returns to 60.
        /// </summary>
        public void SetFasterFrameRateWhenInputEventOccurs(double normalFramesPerSecond = 60.0d, 
                                                           double fasterFramesPerSecond = 180.0d,
                                                           double timeToKeepAtFasterFrameRate = 1.0d)
        {
            _variableFrameRateInfo = new VariableFrameRateInfo()
            {
                NormalFramesPerSecond = normalFramesPerSecond, 
                FasterFramesPerSecond = fasterFramesPerSecond, 
                FasterFrameRateDuration = timeToKeepAtFasterFrameRate, 
                FasterFrameRateEndTime = null
            };

            SetDesiredFrameRate(normalFramesPerSecond);
        }

        public void StopSettingFasterFrameRateWhenInputEventOccurs()
        {
            if (_variableFrameRateInfo == null)
                return;

            // Restores the normal rate before dropping the settings, so stopping while at the fast
            // rate does not leave the rate raised.
            SetDesiredFrameRate(_variableFrameRateInfo.NormalFramesPerSecond);
            _variableFrameRateInfo = null;
        }

        private void UpdateVariableFrameRateForInput()
        {
            if (_variableFrameRateInfo == null)
                return;

            // Only the first input of a burst changes the rate, because the end time is non-null
            // afterwards; later inputs only extend the end time.
            if ( !_variableFrameRateInfo.FasterFrameRateEndTime.HasValue )
                SetDesiredFrameRate(_variableFrameRateInfo.FasterFramesPerSecond);

            // Uses wall-clock DateTime.Now, not game time, so the duration is measured in real
            // seconds even if frames are slow.
            _variableFrameRateInfo.FasterFrameRateEndTime = DateTime.Now.AddSeconds( _variableFrameRateInfo.FasterFrameRateDuration );
        }

        private void UpdateVariableFrameRateForNoInput()
        {
            if (_variableFrameRateInfo == null)
                return;

            // Reverts only once the end time has passed, then clears it so that the next input
            // starts a new burst.
            if ((_variableFrameRateInfo.FasterFrameRateEndTime != null) && (DateTime.Now > _variableFrameRateInfo.FasterFrameRateEndTime))
            {
                SetDesiredFrameRate(_variableFrameRateInfo.NormalFramesPerSecond);
                _variableFrameRateInfo.FasterFrameRateEndTime = null;
            }
        }

        /// <summary>
        /// Does exactly what an input frame does, so a caller can keep the fast rate alive without
        /// an input event.
        /// </summary>
        public void KeepUsingFasterFrameRate()
        {
            UpdateVariableFrameRateForInput();
        }

        public void RenderOnlyWhenInputOccurs(bool renderOnlyWhenInputOccurs = true)
        {
            _renderOnlyWhenInputOccurs = renderOnlyWhenInputOccurs;
            // Calling NeedToRender right away makes enabling render-on-input start with a burst of
            // rendered frames rather than going straight to idle.
            NeedToRender();
        }

        /// <summary>
        /// Arms the countdown to twice the desired rate in frames: at 60 desired, 120 Draw calls
        /// render before the idle drop. It also reapplies the desired rate if the idle rate is in
        /// force. It does nothing while render-on-input is off.
        /// </summary>
        public void NeedToRender()
        {
            if (_renderOnlyWhenInputOccurs)
            {
                _inputOccurred = ((int)_desiredFramesPerSecond) * 2;                                                        // The *2 is working around a timing issue that this hack is addressing.

                if (_lastSetFramesPerSecond != _desiredFramesPerSecond)
                    DoSetFrameRate(_desiredFramesPerSecond);
            }
        }

        /// <summary>
        /// Returns true while rendering is needed. With clearFlag set, each call uses up one frame
        /// of the countdown, and the call that reaches zero switches to the 4 fps idle rate until
        /// NeedToRender raises it again. Without clearFlag it only queries.
        /// </summary>
        private bool DoWeNeedToRender(bool clearFlag)
        {
            if (!_renderOnlyWhenInputOccurs)
                return true;

            if (_inputOccurred > 0)
            {
                if (clearFlag)
                {
                    _inputOccurred--;
                    if (_inputOccurred == 0)
                    {
                        // Compares against the last applied rate so TargetElapsedTime is not set
                        // again when the idle rate is already in force.
                        if (_lastSetFramesPerSecond != 4.0f)
                            DoSetFrameRate(4);      // Frame rate to switch to when not rendering.
                    }
                }
                return true;
            }

            return false;
        }
        #endregion

        #region Overridables
        /// <summary>
        /// Called from Initialize before base.Initialize, so before any content loads; returning
        /// false shows the tail of the log and exits.
        /// </summary>
        protected virtual bool InitialisePreContentLoaded()
        {
            return true;
        }

        /// <summary>
        /// Called on every LoadAllContent, including the reloads after a resize; returning false
        /// exits with the tail of the log.
        /// </summary>
        protected virtual bool LoadResources()
        {
            return true;
        }

        /// <summary>
        /// Called first in UnloadAllContent, before the event handlers run and before the font
        /// graphics and content manager are released.
        /// </summary>
        protected virtual void UnloadResources()
        {
        }

        /// <summary>
        /// Runs once, after the first successful LoadResources and the graphics post-load setup;
        /// returning false exits.
        /// </summary>
        protected virtual bool InitialisePostContentLoaded()
        {
            return true;
        }

        /// <summary>
        /// Called after resize handling and after the WindowSizeChangedEvents handlers, including
        /// when the bounds did not change.
        /// </summary>
        protected virtual void WindowResized()
        {
        }

        protected virtual void WindowMinimisedOrRestored(bool minimised)
        {
        }

        /// <summary>
        /// Called after the window has recomputed its size and the OrientationChangedEvents
        /// handlers have run.
        /// </summary>
        protected virtual void OrientationChanged()
        {
        }

        /// <summary>
        /// Called once per Update after input polling, where false leads to an exit popup;
        /// DoGameLoop also calls it and stops its step on false.
        /// </summary>
        protected virtual bool ProcessUpdate()
        {
            return true;
        }

        /// <summary>
        /// Draws one frame. Draw, PresentDisplay and TakeScreenshot all call it, so it must draw to
        /// whatever render target is currently set.
        /// </summary>
        protected virtual void ProcessRender()
        {
        }

        /// <summary>
        /// Receives each input event that the logs UI did not consume; the dispatcher ignores the
        /// return value.
        /// </summary>
        protected virtual bool ProcessInput(in Input.InputEvent e)
        {
            return false;
        }

        protected virtual void ProgramActivated()
        {
        }

        protected virtual void ProgramDeactivated()
        {
        }

        protected virtual void ProgramExiting()
        {
        }
        #endregion

        /// <summary>
        /// The order of steps matters. Handlers are hooked before the manual orientation call,
        /// input baselines are taken before any Update compares against them, and graphics is
        /// initialised before the derived pre-content hook. base.Initialize comes last because it
        /// leads on to LoadContent, and it is skipped on a pre-content failure so that no content
        /// loads.
        /// </summary>
        protected override void Initialize()
        {
            ShowMouseCursor();

            InitialiseGraphicsDeviceManager();

            Activated += Program_Activated;
            Deactivated += Program_Deactivated;
            Exiting += Program_Exiting;

            Window.AllowUserResizing = true;
            // Resizes are routed through Window_ClientSizeChanged, which unloads and reloads all
            // content when the bounds really change.
            Window.ClientSizeChanged += Window_ClientSizeChanged; ;

            Window.OrientationChanged += Window_OrientationChanged;

            KeysOnInitialize();

            // Handles the first orientation directly, since no orientation event has arrived yet;
            // this uses up the one-time orientation flag.
            Window_OrientationChanged(this, null);

            // Snapshots the current mouse and touch state so the first frame does not report the
            // starting cursor position or already held buttons as new events.
            InputInitialise();

            _graphics.Initialise();

            if (!InitialisePreContentLoaded())
            {
                Log.Error("InitialisePreContentLoaded failed.");
                ExitAndShowLogs("InitialisePreContentLoaded");
                return;
            }

            base.Initialize();
        }

        private void Program_Activated(object sender, EventArgs e)
        {
            // Forces a render burst on activation so that a render-on-input game repaints when it
            // comes back to the foreground.
            NeedToRender();
            ProgramActivated();
        }

        private void Program_Deactivated(object sender, EventArgs e)
        {
            ProgramDeactivated();
        }

        private void Program_Exiting(object sender, EventArgs e)
        {
            ProgramExiting();
        }

        public Window GetWindow()
        {
            // The wrapper exists only after CompleteConstruction; before that the assertion
            // reports the missing object.
            Log.Assert((_window != null), "");
            return _window;
        }

        public Graphics GetGraphics()
        {
            Log.Assert((_graphics != null), "");
            return _graphics;
        }

        /// <summary>
        /// Builds one shared manager on the framework's service provider and root folder, so every
        /// asset loaded through it is released together by UnloadAllContent.
        /// </summary>
        public ContentManager GetContentManager()
        {
            if (_contentManager == null)
                _contentManager = new CustomContentManager(Content.ServiceProvider, Content.RootDirectory);
            return _contentManager;
        }

        /// <summary>
        /// Content manager that records each disposable object the reader produces and disposes
        /// them all on Unload. It also turns load exceptions into a logged default result instead
        /// of throwing.
        /// </summary>
        private class CustomContentManager : ContentManager
        {
            private List<DisposableIndexed>     disposableAssets = new List<DisposableIndexed>();

            public CustomContentManager(IServiceProvider serviceProvider, string rootDirectory) : base(serviceProvider, rootDirectory)
            {
            }

            public override T Load<T>(string assetName)
            {
                try
                {
                    // ReadAsset invokes the recorder for each disposable object it creates while
                    // reading this asset.
                    return ReadAsset<T>(assetName, RecordDisposableAsset);
                }
                catch (Exception ex)
                {
                    Log.Error("Exception trying to load asset: " + assetName);
                    Log.Exception(ex);
                    // A failed load returns default(T), which is null for reference types, so
                    // callers must check the result.
                    return default(T);
                }
            }

            public override void Unload()
            {
                // Disposes every recorded object and then empties the list, so a second Unload has
                // nothing left to dispose.
                foreach (DisposableIndexed asset in disposableAssets)
                {
                    if (asset.Disposable != null)
                        asset.Disposable.Dispose();
                }
                disposableAssets.Clear();
            }

            private void RecordDisposableAsset(IDisposable disposable)
            {
                disposableAssets.Add(new DisposableIndexed() { Disposable = disposable });
            }

            private struct DisposableIndexed
            {
                public IDisposable Disposable;
            }
        }
        #region
        public DisplayModeCollection GetDisplayModes()
        {

            // Lists the display modes of the default adapter.
            return GraphicsAdapter.DefaultAdapter.SupportedDisplayModes;
        }
        #endregion
        #region
        public void HybridModeUpdated()
        {
        }

        public delegate bool LoadContentDelegate();
        /// <summary>
        /// Handlers run after the main font loads and before LoadResources; a handler returns false
        /// to report failure, which is logged but does not stop loading.
        /// </summary>
        public event LoadContentDelegate LoadContentEvents;

        protected override void LoadContent()
        {
            LoadAllContent();
        }

        /// <summary>
        /// Also called after each real resize, so it must be safe to repeat: the font and resources
        /// reload every time, while the post-content initialisation runs only once.
        /// </summary>
        public void LoadAllContent()
        {
            LoadMainFont();

            if (LoadContentEvents != null)
            {
                // Can't use LoadContentEvents?.Invoke because needs Log.Error.

                foreach (LoadContentDelegate del in LoadContentEvents.GetInvocationList())
                {
                    bool ret = del();
                    if (!ret)
                        Log.Error("Did not load content for " + del.Method?.ToString());
                }
            }

            // On failure this exits with the tail of the log and skips the post-content
            // initialisation and the render request.
            if (!LoadResources())
            {
                ExitAndShowLogs("LoadResources");
                return;
            }

            if (!_initPostLoadResourcesCalled)
            {
                // The graphics post-load setup runs before the derived hook, and the flag is set
                // before the hook runs, so a failing hook is not retried on a later reload.
                _graphics.InitialisePostContentLoaded();
                _initPostLoadResourcesCalled = true;

                if (!InitialisePostContentLoaded())
                {
                    ExitAndShowLogs("InitialisePostContentLoaded");
                    return;
                }
            }
            // Requests a render burst so freshly loaded content appears under render-on-input.
            NeedToRender();
        }
        #endregion
        #region
        // Will be LoadType.Bitmap (default or specified assetName) or LoadType.Dynamic.
        // Only useful parameters are: 
        //      sizeMultiplier
        //      posAdjust
        //      letterSpacing
        //      lineSpacingMultiplier
        //      ttfFontHeight
        //      ttfShadowSize
        //      ttfShadowLevel
        public void SetMainFontParameters(  Font.LoadType fontLoadType,
                                            string assetName,
                                            string assetNameExtra,
                                            Vector2? sizeMultiplier = null,
                                            Vector2? posAdjust = null,
                                            float? letterSpacing = null,
                                            float? lineSpacingMultiplier = null,
                                            int? ttfFontHeight = 100,
                                            int? ttfFontBlur = 0,
                                            int? ttfFontStroke = 0,
                                            IVector2d? ttfShadowSize = null,
                                            float? ttfShadowLevel = null,
                                            bool? wantJapaneseCharacters = null)
        {
            // Null arguments keep the stored value, so details build up across calls; the load
            // type is not nullable and is always replaced. The first call creates the details
            // object from assetName. Before CompleteConstruction there is no font and the details
            // are only stored; after it they are also handed to the font.
            if (_mainFontDetails == null)
                _mainFontDetails = new Font.Details(assetName);
            _mainFontDetails.LoadType = fontLoadType;

            if (assetName != null)
                _mainFontDetails.AssetName = assetName;

            if (assetNameExtra != null)
                _mainFontDetails.AssetNameExtra = assetNameExtra;

            if (sizeMultiplier != null)
                _mainFontDetails.SizeMultiplier = sizeMultiplier.Value;

            if (posAdjust != null)
                _mainFontDetails.PosAdjust = posAdjust.Value;

            if (letterSpacing != null)
                _mainFontDetails.LetterSpacing = letterSpacing.Value;

            if (lineSpacingMultiplier != null)
                _mainFontDetails.LineSpacingMultiplier = lineSpacingMultiplier.Value;

            if (ttfFontHeight != null)
                _mainFontDetails.TtfFontHeight = ttfFontHeight.Value;

            if (ttfFontBlur != null)
                _mainFontDetails.TtfFontBlur = ttfFontBlur.Value;

            if (ttfFontStroke != null)
                _mainFontDetails.TtfFontStroke = ttfFontStroke.Value;

            if (ttfShadowSize != null)
                _mainFontDetails.TtfShadowSize = ttfShadowSize.Value;

            if (ttfShadowLevel != null)
                _mainFontDetails.TtfShadowLevel = ttfShadowLevel.Value;

            if (wantJapaneseCharacters != null)
                _mainFontDetails.WantJapaneseCharacters = wantJapaneseCharacters.Value;

            _mainFont?.SetDetails(_mainFontDetails);
        }

        private void LoadMainFont()
        {
            // Returns early when the check reports no font, which is the case if content loads
            // before CompleteConstruction. Otherwise it reapplies the stored details and builds
            // the font graphics.
            if (!Log.CheckIfExists(_mainFont))
                return;

            _mainFont.SetDetails(_mainFontDetails);
            _mainFont.CreateGraphics();
        }

        public void ReloadMainFont()
        {
            // Public entry for rebuilding the font graphics after the font parameters have
            // changed.
            LoadMainFont();
        }
        #endregion
        #region
        public delegate void UnloadContentDelegate();
        /// <summary>
        /// Handlers run after UnloadResources and before the font graphics and the content
        /// manager's assets are released.
        /// </summary>
        public event UnloadContentDelegate UnloadContentEvents;

        protected override void UnloadContent()
        {
            UnloadAllContent();
        }

        /// <summary>
        /// Releases things in order: the derived resources first, then the subscribers, then the
        /// font graphics, and last the assets held by the content manager.
        /// </summary>
        public void UnloadAllContent()
        {
            UnloadResources();

            UnloadContentEvents?.Invoke();

            _mainFont?.DestroyGraphics();

            if (_contentManager != null)
                _contentManager.Unload();
        }
        #endregion
        #region
        public bool OkToCreateGraphicsObjects()
        {
            // True only when a device exists and is not disposed and has not lost its resources or
            // content.
            if (GraphicsDevice == null)
                return false;
            if (GraphicsDevice.ResourcesLost || GraphicsDevice.IsContentLost || GraphicsDevice.IsDisposed)
                return false;

            return true;
        }
        #endregion
        #region
        protected override void Update(GameTime gameTime)
        {
            // While an Android configuration change is pending, the frame skips input and game
            // logic and waits for the size event. If the change was noted at time T and no event
            // has come, the first Update after T plus 3 seconds calls the size handler directly.
            if (_androidConfigChangedTime != null)
            {
                if (DateTime.Now > _androidConfigChangedTime.Value.AddSeconds(3))
                {
                    Log.Error("Did not get a window size event. Calling it...");
                    Window_ClientSizeChanged(null, null);
                    // Returns without base.Update for this frame, because the handler has just
                    // unloaded and reloaded content.
                    return;
                }

                base.Update(gameTime);
                return;
            }

            // Catches a windowed width change that produced no size event: it applies the new back
            // buffer size and runs the same size handler.
            if ((Window != null) && _window._windowed && (Window.ClientBounds.Width > 0))
            {
                if (_lastWindowClientBounds.Width != Window.ClientBounds.Width)
                {
                    // A zero width means no bounds have been recorded yet, so the first bounds
                    // seen are stored without being treated as a resize.
                    if (_lastWindowClientBounds.Width == 0)
                    {
                        _lastWindowClientBounds = Window.ClientBounds;
                    }
                    else
                    {
                        Log.Debug("Un-processed window size change detected.");
                        _lastWindowClientBounds = Window.ClientBounds;
                        // Only width differences are checked here; a change in height alone is
                        // left to the size event.
                        _graphicsDeviceManager.PreferredBackBufferWidth = Window.ClientBounds.Width;
                        _graphicsDeviceManager.PreferredBackBufferHeight = Window.ClientBounds.Height;
                        _graphicsDeviceManager.ApplyChanges();

                        Window_ClientSizeChanged(this, null);
                        return;
                    }
                }
            }

            _currentTime = gameTime.TotalGameTime.TotalSeconds;

            // A zero elapsed time leaves the previous rate in place instead of dividing by zero;
            // an elapsed time of 0.02 s gives a rate of 50.
            _fpsInverse = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (_fpsInverse > 0)
                _framesPerSecond = 1.0f / _fpsInverse;
            if (_calcAverageFrameRate)
            {
                // Shifts the history one slot towards the end, dropping the oldest rate, then puts
                // the new rate in slot 0. With slots holding 60, 58 and 50 and a new rate of 40,
                // the slots become 40, 60 and 58, and the average is 52.67.
                if (_numFramesToAverage > 1)
                {
                    for (int i = _numFramesToAverage - 2; i >= 0; --i)
                        _prevFramesPerSecond[i + 1] = _prevFramesPerSecond[i];
                }
                _prevFramesPerSecond[0] = _framesPerSecond;
                _avgFramesPerSecond = _prevFramesPerSecond.Average();
            }

            // Input is polled before ProcessUpdate, so the game logic sees this frame's events and
            // key state.
            CheckForInput();

            if (!ProcessUpdate())
                Log.ExitPopup("An error occurred during app execution.");

            // Subscribers run after the derived update, so they see the changes it made.
            OnUpdateEvents?.Invoke();

            base.Update(gameTime);
        }
        #endregion
        #region
        public delegate void OnUpdateDelegate();
        public event OnUpdateDelegate OnUpdateEvents;
        #endregion
        #region
        public delegate void OnDrawOnTopDelegate();
        public event OnDrawOnTopDelegate OnDrawOnTopEvents;

        protected override void Draw(GameTime gameTime)
        {
            // While a configuration change is pending, only a clear is drawn, and only if the
            // device is ready, so no frame is rendered at a stale size.
            if (_androidConfigChangedTime != null)
            {
                if ((_graphics != null) && _graphics.IsGraphicsDeviceReady())
                    _graphics.ClearScreen();
                base.Draw(gameTime);
                return;
            }

            // Passing true uses up one frame of the countdown; once the countdown is spent, both
            // rendering and base.Draw are skipped.
            if (!DoWeNeedToRender(true))
                return;

            ProcessRender();

            OnDrawOnTopEvents?.Invoke();

            base.Draw(gameTime);
        }
        #endregion
        #region
        /// <summary>
        /// Runs one manual loop step outside the framework's Update and Draw: update, then present,
        /// then poll input. It returns false only when the update hook fails, and in that case
        /// rendering and input are skipped.
        /// </summary>
        public bool DoGameLoop( bool doTick,
                                bool doRender,
                                bool doInput)
        {
            if (doTick && !ProcessUpdate())
                return false;

            if (doRender)
                PresentDisplay();

            if (doInput)
                CheckForInput();

            return true;
        }       

        public void PresentDisplay()
        {
            // Renders and presents up to eight times in a row, skipping any pass in which the
            // device is unusable. Each pass calls ProcessRender and the draw-on-top handlers, then
            // presents.
            for (int i = 0; i < 8; ++i)
            {
                if (!SwapBuffersPre())
                    continue;

                ProcessRender();

                OnDrawOnTopEvents?.Invoke();

                SwapBuffersPost();
            }
        }

        public void ClearDisplay()
        {
            // Same eight-pass pattern as PresentDisplay, but each pass only clears the screen with
            // the current clear colour.
            for (int i = 0; i < 8; ++i)
            {
                if (!SwapBuffersPre())
                    continue;
                _graphics?.ClearScreen();
                SwapBuffersPost();
            }
        }

        public bool SwapBuffersPre()
        {
            // Logs and returns false when the device is missing, disposed or has lost its content;
            // the caller then skips rendering for that pass.
            if ((GraphicsDevice == null) || GraphicsDevice.IsDisposed ||  GraphicsDevice.IsContentLost)
            { 
                Log.Error("Cannot swap buffers now."); 
                return false;
            }
            return true;
        }

        public void SwapBuffersPost()
        {
            // Repeats the device check, because the device may have been lost during rendering,
            // and then presents. Exceptions from presenting are logged, not rethrown.
            if ((GraphicsDevice == null) || GraphicsDevice.IsDisposed || GraphicsDevice.IsContentLost)
            {
                Log.Error("Cannot swap buffers now.");
                return;
            }

            try
            {
                SwapBuffers_Android();
                GraphicsDevice.Present();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
        }

        private void SwapBuffers_Android()
        {
            BeginDraw();            // In XNA4 and MonoGames these does nothing except increase (beginDrawCounter++) if not called from Update() or Draw() (and not back to zero if draw ends).
            EndDraw();              // In XNA4 and MonoGames these do nothing except decrease (beginDrawCounter--), and prevent lockup if Draw() is overridden/not used.
        }
        #endregion
        #region Update Current Time
        /// <summary>
        /// A stopwatch runs between UpdateCurrentTimeStart and UpdateCurrentTimeEnd, so
        /// _currentTime can advance in real time during one long frame.
        /// </summary>
        public Stopwatch                        _updateCurrentTimeStopwatch;
        public double                           _updateCurrentTimeStartTime;
        public int                              _updateCurrentTimeCallCounter;

        /// <summary>
        /// Returns a token that the other two calls must pass back. Starting again without ending
        /// logs an error but still restarts the stopwatch and issues a new token; if the counter
        /// was 4, this returns 5.
        /// </summary>
        public int UpdateCurrentTimeStart()
        {
            if (_updateCurrentTimeStopwatch != null)
                Log.Error("UpdateCurrentTimeEnd() was not called.");

            _updateCurrentTimeStopwatch = Stopwatch.StartNew();
            _updateCurrentTimeStartTime = _currentTime;
            _updateCurrentTimeCallCounter += 1;
            return _updateCurrentTimeCallCounter;
        }

        /// <summary>
        /// With token 5 and a _currentTime of 10.0 at the start, 0.25 s of stopwatch time sets and
        /// returns 10.25. A stale token or a stopwatch that is not running logs an error and
        /// returns 0 without changing _currentTime.
        /// </summary>
        public double UpdateCurrentTime(int callCounter)
        {
            if ((_updateCurrentTimeStopwatch == null) || (callCounter != _updateCurrentTimeCallCounter))
            {
                Log.Error("UpdateCurrentTimeStart() was not called.");
                return 0;
            }
            _currentTime = _updateCurrentTimeStartTime + _updateCurrentTimeStopwatch.Elapsed.TotalSeconds;
            return _currentTime;
        }

        /// <summary>
        /// Stops tracking only for the matching token; _currentTime keeps its last advanced value
        /// until the next Update overwrites it.
        /// </summary>
        public void UpdateCurrentTimeEnd(int callCounter)
        {
            if (callCounter != _updateCurrentTimeCallCounter)
            {
                Log.ErrorNotValid();
                return;
            }

            if (_updateCurrentTimeStopwatch == null)
            {
                Log.ErrorNotSetup();
                return;
            }

            _updateCurrentTimeStopwatch = null;
            _updateCurrentTimeStartTime = 0;
        }
        #endregion
        #region Frame rate
        /// <summary>
        /// Turns on averaging. A positive count replaces the history with a new array of zeros of
        /// that length, so early averages are pulled down until it fills. Title bar display is
        /// forced off on mobile.
        /// </summary>
        public void CalculateAverageFrameRate(bool showInWindowTitleBar, int? numFramesToAverage = null)
        {
            _calcAverageFrameRate = true;
            _showFrameRateInTitleBar = showInWindowTitleBar;

            if ((numFramesToAverage != null) && (numFramesToAverage.Value > 0))
            {
                _numFramesToAverage = numFramesToAverage.Value;
                _prevFramesPerSecond = new float[_numFramesToAverage];
            }

            if (Platform.IsMobile())
                _showFrameRateInTitleBar = false;
        }

        public void RenderFrameRate()
        {
            // When averaging is off, the first call turns it on with a 3-frame average.
            if (!_calcAverageFrameRate)                                                 // First time we call RenderFrameRate() it will also setup CalculateAverageFrameRate().
                CalculateAverageFrameRate(showInWindowTitleBar:true, numFramesToAverage:3);

            if (!_graphics.IsGraphicsDeviceReady())
                return;

            if (_mainFont?.AreGraphicsCreated() != true)
                return;

            // The font's scale is saved here and restored at the end, so callers' text size is
            // unchanged after the overlay is drawn.
            Vector2 oldScale = _mainFont.GetScaleCopy();
            _mainFont.SetScaleIncWidescreen(1.5f, 1.5f);

            // Green at 60 or more, yellow from 45, red below; all three use an alpha of 0.4.
            if (_avgFramesPerSecond >= 60.0f)
                _mainFont.SetColour(new ColourRGBA(Colour.FernGreen.Lighten(0.3f), 0.4f));
            else if (_avgFramesPerSecond >= 45.0f)
                _mainFont.SetColour(new ColourRGBA(Colour.MarigoldYellow, 0.4f));
            else
                _mainFont.SetColour(new ColourRGBA(Colour.IndianRed, 0.4f));

            _mainFont.PrepareForDrawing(1, true);

            // Drawn right-aligned and top-aligned at x 635, y 5, with the average rounded to a
            // whole number.
            _mainFont.DrawStringAlign(635, 5, Font.TextAlign.Right, Font.VertTextAlign.Top, new TextContainer("FPS: " + Math.Round(_avgFramesPerSecond).ToString()), false);

            _mainFont.RestoreAfterDrawing();
            _mainFont.SetScale(oldScale);
        }
        #endregion
        #region 
        public void ShowPopupPresentItAndDismissIt(string message, Popup.Placement placement = Popup.Placement.Center, float textSizeMult = 1.0f)
        {
            // The popup is disposed as soon as PresentDisplay returns, so it exists only for the
            // frames presented inside the block.
            using (new Popup(this, _mainFont, null, message, placement, textSizeMult))
            {
                PresentDisplay();
            }
        }

        public void ShowPopupForTimePresentItAndDismissIt(string message, double timeInSeconds, Popup.Placement placement = Popup.Placement.Center, float textSizeMult = 1.0f)
        {
            ShowPopupPresentItAndDismissIt(message, placement, textSizeMult);
            // Sleeps for the given seconds after the popup has been presented and disposed,
            // blocking the calling thread.
            Misc.SleepWithHang(timeInSeconds);
        }
        #endregion
        #region Event code (seems to be a hack or accommodation of some kind, or rather seems like it's not working as it should).
        public void EventDrivenLoopDoTimerActionOnNextTick()
        {
        }
        #endregion

        public delegate bool PreStartupTaskDelegate(string appDataFolder);

        /// <summary>
        /// Returns false when the callback fails, and also when it succeeds but a window will be
        /// shown. Returns true when there is no callback, or when it succeeds and no window will
        /// follow.
        /// </summary>
        public static bool PerformPreStartTasks(string          appDataFolder, 
                                                PreStartupTaskDelegate      startupTaskCB,
                                                bool            aWindowWillBeShown)
        {
            if (startupTaskCB != null)
            {
                if (!startupTaskCB(appDataFolder))
                    return false;

                if (aWindowWillBeShown)
                    return false;
            }

            return true;
        }

        #region

        /// <summary>
        /// Builds an error message naming the failing step and appends the last ten lines of the
        /// log file when that file exists and is not empty, shows it in a native popup, then exits.
        /// A 25-line log contributes its 16th to 25th lines, joined with newlines and no trailing
        /// newline.
        /// </summary>
        private void ExitAndShowLogs(string caller)
        {
            string message = "The game failed to start (" + caller + ").";

            string[] lines = null;

            string filename = Log.GetFilename();
            if (filename.HasContent() && File.Exists(filename))
                lines = File.ReadAllLines(filename);
            if ((lines != null) && (lines.Length == 0))
                lines = null;

            if (lines != null)
            {
                int firstLine = 0;
                if (lines.Length > 10)
                    firstLine = lines.Length - 10;
                message += System.Environment.NewLine + System.Environment.NewLine;
                for (int i = firstLine; i < lines.Length; ++i)
                {
                    message += lines[i];
                    if (i < lines.Length - 1)
                        message += System.Environment.NewLine;
                }
            }

            Misc.ShowNativePopupMessageNow(Misc.PopupType.Error, "Error", message);
            Exit();
        }

        #region Paths/folders
        /// <summary>
        /// Absolute app data path, set once by InitFolders and then read by all the folder helpers.
        /// </summary>
        public string _appDataFolder;

        public enum FolderLocation 
        { 
            ApplicationData, 
            LocalApplicationData, 
            Documents 
        }

        /// <summary>
        /// Combines a base location and optional subfolders into _appDataFolder and creates the
        /// folder. The location is never null after GetAppDataSubFolders, because that method fills
        /// in ApplicationData when no location is given. Subfolders "Saves" give the base path plus
        /// "/Saves".
        /// </summary>
        private void            InitFolders(bool        useTelriLiaStandardAppDataFolder, 
                                            FolderLocation?       appDataFolderLocation, 
                                            string      appDataSubFolders)
        {
            string appDataGameSubFolder = null;             // Obsolete.
            string useOldFolderLayoutGameName_IOS = null;

            string subs = GetAppDataSubFolders(useTelriLiaStandardAppDataFolder, appDataSubFolders, appDataGameSubFolder, ref appDataFolderLocation);
            // Without subfolders, the base location itself becomes the app data folder.
            if (subs.HasContent())
                _appDataFolder = GetFolderLocationPath(appDataFolderLocation.Value, useOldFolderLayoutGameName_IOS) + "/" + subs;
            else
                _appDataFolder = GetFolderLocationPath(appDataFolderLocation.Value, useOldFolderLayoutGameName_IOS);

            if ((_appDataFolder != null) && !File.DirectoryExists(_appDataFolder))
                File.CreateDirectory(_appDataFolder);
        }

        /// <summary>
        /// When the standard-folder flag is set, any location or subfolders passed in are reported
        /// as an error and replaced by ApplicationData with no subfolders. A missing location also
        /// falls back to ApplicationData with an error. Both subfolder strings are cleaned, then
        /// joined with '/' if both have content, so "Saves" and "Game" give "Saves/Game"; the
        /// result is null when neither has content.
        /// </summary>
        private static string   GetAppDataSubFolders(bool        useTelriLiaStandardAppDataFolder, 
                                                     string      appDataSubFolders, 
                                                     string      appDataGameSubFolder, 
                                                     ref FolderLocation?     appDataFolderLocation)
        {
            if (useTelriLiaStandardAppDataFolder)
            {
                if (appDataFolderLocation != null || appDataSubFolders.HasContent())
                    Log.Error("App data folder details present.");
                appDataFolderLocation = FolderLocation.ApplicationData;
                appDataSubFolders = null;           // We'll determine these below based on platform.
            }

            if (appDataFolderLocation == null)
            {
                Log.Error("No appDataFolderLocation.");
                appDataFolderLocation = FolderLocation.ApplicationData;
            }

            // Cleanup the names and make them divider '/'.
            appDataSubFolders = PathUtilities.MakeFolderDividersStandardAndRemoveBeginningAndTrailing(appDataSubFolders);
            appDataGameSubFolder = PathUtilities.MakeFolderDividersStandardAndRemoveBeginningAndTrailing(appDataGameSubFolder);

            if (appDataSubFolders.HasContent() && appDataGameSubFolder.HasContent())
                return appDataSubFolders + "/" + appDataGameSubFolder;
            else if (appDataSubFolders.HasContent())
                return appDataSubFolders;
            else if (appDataGameSubFolder.HasContent())
                return appDataGameSubFolder;
            return null;
        }

        /// <summary>
        /// Maps a location to a base path with standardised dividers. Documents uses the Android
        /// public Documents directory when it exists, and otherwise ApplicationData plus
        /// "/Documents" with a warning. An unrecognised value logs an error and returns the current
        /// directory ".".
        /// </summary>
        public static string    GetFolderLocationPath( FolderLocation   folderLocation, 
                                                       string           useOldFolderLayoutGameName_IOS = null)
        {
            switch (folderLocation)
            {
                case FolderLocation.ApplicationData:
                {
                    return PathUtilities.MakeFolderDividersStandardAndRemoveTrailing(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                }

                case FolderLocation.LocalApplicationData:
                {
                    return PathUtilities.MakeFolderDividersStandardAndRemoveTrailing(System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
                }


                case FolderLocation.Documents:
                {
                    string filepath = (string)global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryDocuments);
                    if (filepath.HasContent() && File.DirectoryExists(filepath))
                        return PathUtilities.MakeFolderDividersStandardAndRemoveTrailing(filepath);

                    Log.Warning("Public docs folder not found: " + filepath);
                    return PathUtilities.MakeFolderDividersStandardAndRemoveTrailing(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Documents");
                }
            }

            Log.ErrorBadParameters();
            return ".";
        }

        public string GetAppDataFolder(bool createIfDoesNotExist = false)
        {
            // Returns "." with an error if the folder was never set, so callers get a relative
            // path rather than null.
            if (_appDataFolder.IsEmpty())
            {
                Log.Error("App data folder is not set.");
                return ".";
            }

            if (createIfDoesNotExist && !File.DirectoryExists(_appDataFolder))
                File.CreateDirectory(_appDataFolder);
            return _appDataFolder;
        }
        public string GetAppDataFolderWithFileAppended(string fileName, bool createFolderIfDoesNotExist = false)
        {
            // With the folder unset, this yields a path relative to the current directory, "./"
            // followed by the file name.
            return GetAppDataFolder(createFolderIfDoesNotExist) + "/" + fileName;
        }
        /// <summary>
        /// Changes backslashes to '/' and strips trailing dividers before appending, so
        /// Saves\Slot1/ becomes the app data folder plus "/Saves/Slot1". When creation is
        /// requested, the base folder is created before the subfolder. An empty base or subfolder
        /// name logs an error and returns ".".
        /// </summary>
        public string GetAppDataSubFolder(string subFolderName, bool createIfDoesNotExist = false)
        {
            if (_appDataFolder.IsEmpty())
            {
                Log.Error("App data folder is not set.");
                return ".";
            }

            if (subFolderName.IsEmpty())
            {
                Log.Error("Sub folder name is not set.");
                return ".";
            }

            if (createIfDoesNotExist && !File.DirectoryExists(_appDataFolder))
                File.CreateDirectory(_appDataFolder);

            // Cleanup the subFolderName parameter.
            subFolderName = subFolderName.Replace('\\', '/');                       // Standardise on / as divider.
            subFolderName = subFolderName.TrimEnd(new char[] { '/' });

            string subFolder = _appDataFolder + "/" + subFolderName;

            if (createIfDoesNotExist && !File.DirectoryExists(subFolder))
                File.CreateDirectory(subFolder);

            return subFolder;
        }
        public string GetAppDataSubFolderWithFileAppended(string subFolderName, string fileName, bool createFolderIfDoesNotExist = false)
        {
            return GetAppDataSubFolder(subFolderName, createFolderIfDoesNotExist) + "/" + fileName;
        }
        /// <summary>
        /// Builds on GetAppDataSubFolder, then cleans and appends the second name in the same way
        /// and creates it if asked. An empty second name logs an error and returns ".".
        /// </summary>
        public string GetAppDataSubSubFolder(string subFolderName, string subSubFolderName, bool createIfDoesNotExist = false)
        {
            string subFolder = GetAppDataSubFolder(subFolderName, createIfDoesNotExist);
            if (subFolder.IsEmpty())
                return ".";

            if (subSubFolderName.IsEmpty())
            {
                Log.Error("Sub sub folder name is not set.");
                return ".";
            }

            // Cleanup the subSubFolderName parameter.
            subSubFolderName = subSubFolderName.Replace('\\', '/');                       // Standardise on / as divider.
            subSubFolderName = subSubFolderName.TrimEnd(new char[] { '/' });

            string subSubFolder = subFolder + "/" + subSubFolderName;

            if (createIfDoesNotExist && !File.DirectoryExists(subSubFolder))
                File.CreateDirectory(subSubFolder);

            return subSubFolder;
        }
        #endregion
        #endregion

        #region Shared data folders
        /// <summary>
        /// Shared data folders are not provided on this platform: the availability and set checks
        /// return false, and the folder getters log not-supported and return null.
        /// </summary>
        public bool IsPrivateSharedDataFolderAvailable()
        {
            return false;
        }

        public bool IsPrivateSharedDataFolderSet()
        {
            Log.ErrorNotSupported();
            return false;
        }

        public string GetPrivateSharedDataFolder(bool createIfDoesNotExist = false)
        {
            Log.ErrorNotSupported();
            return null;
        }

        public string GetPrivateSharedDataSubFolder(string subFolderName, bool createIfDoesNotExist = false)
        {
            Log.ErrorNotSupported();
            return null;
        }

        public bool IsPublicSharedDataFolderAvailable()
        {
            return false;
        }

        public bool IsPublicSharedDataFolderSet()
        {
            return false;
        }

        public bool DoesPublicSharedDataFolderExist(bool createIfNeeded)
        {
            Log.ErrorNotSupported();
            return false;
        }

        public string GetPublicSharedDataFolder(bool createIfDoesNotExist = false)
        {
            Log.ErrorNotSupported();
            return null;
        }

        public string GetPublicSharedDataSubFolder(string subFolderName, bool createIfDoesNotExist = false)
        {
            Log.ErrorNotSupported();
            return null;
        }
        #endregion
        #region Input
        private void InputInitialise()
        {
            _previousMouseState = Mouse.GetState();
            _previousTouchCollection = TouchPanel.GetState();
        }

        /// <summary>
        /// Skips all polling while the game is inactive, so changes made in the background are
        /// compared against the old snapshots on return. After polling, any event or a held mouse
        /// button counts as input for the variable frame rate; otherwise the no-input path may end
        /// the fast rate.
        /// </summary>
        private void CheckForInput()
        {
            if (!IsActive)
                return;

            _inputEventOcurred = false;

            CheckForMouseInput();
            CheckForTouchInput();
            CheckForKeysInput();

            if (_inputEventOcurred || _leftButtonDown || _rightButtonDown)
                UpdateVariableFrameRateForInput();
            else
                UpdateVariableFrameRateForNoInput();
        }

        /// <summary>
        /// Compares with the last stored snapshot and dispatches, in order, a move, the left and
        /// right button edges, and a wheel change. The snapshot is replaced only when something
        /// changed.
        /// </summary>
        private void CheckForMouseInput()
        {
            MouseState mouseState = Mouse.GetState();
            bool changed = false;

            if ((mouseState.X != _previousMouseState.X) || (mouseState.Y != _previousMouseState.Y))
            {
                InputEventOccurred(new Input.InputEvent { Type = Input.InputEventType.MouseMove, Pos = new Vector2(mouseState.X, mouseState.Y) });
                changed = true;
            }

            // Button 0 is left and 1 is right. Only transitions create events, so holding a button
            // sends nothing further.
            if ((_previousMouseState.LeftButton == ButtonState.Released) && (mouseState.LeftButton == ButtonState.Pressed))
            {
                _leftButtonDown = true;
                SendMouseButtonEvent(0, true, mouseState);
                changed = true;
            }

            if ((_previousMouseState.LeftButton == ButtonState.Pressed) && (mouseState.LeftButton == ButtonState.Released))
            {
                _leftButtonDown = false;
                SendMouseButtonEvent(0, false, mouseState);
                changed = true;
            }

            if ((_previousMouseState.RightButton == ButtonState.Released) && (mouseState.RightButton == ButtonState.Pressed))
            {
                _rightButtonDown = true;
                SendMouseButtonEvent(1, true, mouseState);
                changed = true;
            }

            if ((_previousMouseState.RightButton == ButtonState.Pressed) && (mouseState.RightButton == ButtonState.Released))
            {
                _rightButtonDown = false;
                SendMouseButtonEvent(1, false, mouseState);
                changed = true;
            }

            if (_previousMouseState.ScrollWheelValue != mouseState.ScrollWheelValue)
            {
                // Wheel changes are divided by 120 per notch: going from 240 to 360 gives -(240 -
                // 360) / 120 = 1, and scrolling back gives -1.
                InputEventOccurred(new Input.InputEvent { Type = Input.InputEventType.MouseWheel, WheelAmount = -(_previousMouseState.ScrollWheelValue - mouseState.ScrollWheelValue) / 120.0f });
                changed = true;
            }

            if (changed)
                _previousMouseState = mouseState;
        }

        private void SendMouseButtonEvent(int button, bool pressed, MouseState mouseState)
        {
            InputEventOccurred(new Input.InputEvent
            {
                Type = Input.InputEventType.MouseButtonPressed,
                ButtonOrFingerNumber = (sbyte)button,
                PressedOrRepeat = pressed,
                Pos = new Vector2(mouseState.X, mouseState.Y)
            });
        }

        public Vector2 GetCursorPosWindowCoords()
        {
            // Uses the stored snapshot rather than a fresh poll, so it reports the position from
            // the last poll in which the mouse changed.
            return new Vector2(_previousMouseState.X, _previousMouseState.Y);
        }

        public Vector2 GetCursorPosRatioed()
        {
            // Scales by the window's inverse ratio; before the window exists it falls back to raw
            // window coordinates.
            if (_window == null)
                return GetCursorPosWindowCoords();

            return new Vector2(_previousMouseState.X * _window._ratioInv.X, _previousMouseState.Y * _window._ratioInv.Y);
        }

        public bool IsCursorInsideAreaWindowCoords(in Dimension area)
        {
            // Half-open test: X2 and Y2 lie outside the area, so two areas that touch never both
            // contain the cursor.
            if ((_previousMouseState.X >= area.X) && (_previousMouseState.Y >= area.Y) &&
                (_previousMouseState.X < area.X2) && (_previousMouseState.Y < area.Y2))
                return true;
            return false;
        }

        /// <summary>
        /// Only the first touch point is used. A press records its time and position; a release
        /// within 0.3 s and a short distance becomes a tap and otherwise a move end, and an Invalid
        /// state becomes a cancel.
        /// </summary>
        private void CheckForTouchInput()
        {
            TouchCollection touches = TouchPanel.GetState();
            if (touches.Count < 1)
                return;

            TouchLocation touch = touches[0];

            switch (touch.State)
            {
                case TouchLocationState.Pressed:
                    _startTouchPressTime = _currentTime;
                    _startTouchPressPos = touch.Position;
                    SendTouchEvent(Input.InputEventType.TouchPressed, touch.Position);
                    return;

                case TouchLocationState.Moved:
                    SendTouchEvent(Input.InputEventType.TouchMoved, touch.Position);
                    return;

                case TouchLocationState.Released:
                {
                    bool isTap = false;
                    if (_currentTime - _startTouchPressTime <= TOUCH_TAP_MAX_TIME)
                    {
                        // Distances are scaled to a 640 by 480 space before the squared test. On a
                        // 1280 by 960 window, a drift of 20 by 10 pixels becomes 10 by 5, squared
                        // 125, which is under the 324 limit, so it counts as a tap.
                        float dx = (touch.Position.X - _startTouchPressPos.X) * 640.0f / _window.Size.W;
                        float dy = (touch.Position.Y - _startTouchPressPos.Y) * 480.0f / _window.Size.H;
                        if (dx * dx + dy * dy <= TOUCH_TAP_MAX_DIST_SQUARED)
                            isTap = true;
                    }

                    if (isTap)
                        SendTouchEvent(Input.InputEventType.TouchTapEnded, touch.Position);
                    else
                        SendTouchEvent(Input.InputEventType.TouchMoveEnded, touch.Position);
                    return;
                }

                case TouchLocationState.Invalid:
                    SendTouchEvent(Input.InputEventType.TouchCancelled, touch.Position);
                    return;
            }

            // Reached only for touch states the switch does not handle.
            Log.Error("Unexpected state: " + touch.State.ToString());
        }

        private void SendTouchEvent(Input.InputEventType type, Vector2 pos)
        {
            InputEventOccurred(new Input.InputEvent { Type = type, Pos = pos, ButtonOrFingerNumber = 0 });
        }

        /// <summary>
        /// Sends a press followed by a release, so handlers that act on either edge both see the
        /// back button; it always reports the event as handled.
        /// </summary>
        public bool HandleBackButtonPressedEvent()
        {
            InputEventOccurred(new Input.InputEvent { Type = Input.InputEventType.BackButton, PressedOrRepeat = true });
            InputEventOccurred(new Input.InputEvent { Type = Input.InputEventType.BackButton, PressedOrRepeat = false });
            return true;
        }

        /// <summary>
        /// Every event marks input for this frame and arms a render burst before it is dispatched.
        /// The logs UI sees the event first, and if it consumes the event the game never receives
        /// it.
        /// </summary>
        private void InputEventOccurred(in Input.InputEvent e)
        {
            if (!_inputEventOcurred)
                _inputEventOcurred = true;

            NeedToRender();

            if ((_logsUI != null) && _logsUI.ProcessInput(in e))
                return;

            ProcessInput(in e);
        }
        #endregion
        #region Mouse cursor
        public void ShowMouseCursor()
        {
            // The callback, if set, gets the first chance; the framework's cursor flag is changed
            // only when the callback returns something other than true.
            if (ShowHideOrGetMouseCursorCB?.Invoke(true) == true)
                return;

            IsMouseVisible = true;
        }

        public void HideMouseCursor()
        {
            if (ShowHideOrGetMouseCursorCB?.Invoke(false) == true)
                return;

            IsMouseVisible = false;
        }

        public bool IsMouseCursorShown()
        {
            // A non-null answer from the callback wins; otherwise the framework's flag is
            // reported.
            bool? shown = ShowHideOrGetMouseCursorCB?.Invoke(null);
            if (shown.HasValue)
                return shown.Value;
            return IsMouseVisible;
        }
        #endregion
        #region Keys
        /// <summary>
        /// Keys held at the previous poll; they are compared with the current set to find releases,
        /// new presses and held keys.
        /// </summary>
        private Keys[]          _lastKeysPressed = new Keys[0];
        /// <summary>
        /// Next time, in _currentTime seconds, at which a held key may repeat. It is shared by all
        /// keys, so any press or release restarts the 0.5 s delay.
        /// </summary>
        private double          _keyRepeatTime;
        private const double    KEY_REPEAT_FIRST_TIME = 0.5d;
        private const double    KEY_REPEAT_AFTER_TIME = 0.05d;
        /// <summary>
        /// Next wall-clock time at which WasKeyPressedWithWait may report again; a single value is
        /// shared across all keys.
        /// </summary>
        private DateTime?       _nextKeyPressedWithWaitTime;

        /// <summary>
        /// Refreshed in CheckForKeysInput and read by the key and modifier queries, so those
        /// reflect the most recent poll.
        /// </summary>
        public KeyboardState    _currentKeyboardState = Keyboard.GetState();

        private void KeysOnInitialize()
        {
        }

        private void CheckForKeysInput()
        {
            _currentKeyboardState = Keyboard.GetState();
            Keys[] keysPressed = _currentKeyboardState.GetPressedKeys();

            // Does nothing only when no key is held now and none was held before. Releases are
            // sent first, then new presses, then repeats. With polls at those times, holding A
            // from t=1.0 sends a down at 1.0, repeats at 1.5, 1.55 and 1.6, and an up on release.
            if ((keysPressed.Length != 0) || (_lastKeysPressed.Length != 0))
            {
                // Sometimes the back space and forward slash key both produce keysPressed == {191} which is forward slash. 
                // The meta key being released causes this extra event.
                // Issue occurs if back space is pressed and them forward slash (not occuring the other way around).

                foreach (Keys key in _lastKeysPressed)
                {
                    // Each key that is no longer held sends KeyUp and restarts the repeat delay.
                    if (keysPressed.Count(x => x == key) == 0)
                    {
                        Input.InputEvent e = new Input.InputEvent
                        {
                            Type = Input.InputEventType.KeyUp,
                            Key = (Key)key
                        };

                        InputEventOccurred(e);
                        _keyRepeatTime = _currentTime + KEY_REPEAT_FIRST_TIME;
                    }
                }

                foreach (Keys key in keysPressed)
                {
                    if (_lastKeysPressed.Count(x => x == key) == 0)
                    {
                        // Specicial cases. Control and alt on desktop is different from Mac command and option.
                        if ( (key == Keys.Tab || key == Keys.Enter) && (_lastKeysPressed.Count(x => x == Keys.LeftAlt || x == Keys.RightAlt) > 0 || keysPressed.Count(x => x == Keys.LeftAlt || x == Keys.RightAlt) > 0))
                        {
                            // Only pass alt+tab up. The down is passed by the OS?
                        }
                        else if (key == Keys.Back)
                        {
                            Input.InputEvent e = new Input.InputEvent   { Type = Input.InputEventType.BackButton };
                            InputEventOccurred(e);
                        }
                        else if (key == Keys.Help)                                                                          // Android menu button shows up as help.
                        {
                            Input.InputEvent e = new Input.InputEvent   { Type = Input.InputEventType.MenuButton };
                            InputEventOccurred(e);
                        }
                        else
                        {
                            Input.InputEvent e = new Input.InputEvent { Type = Input.InputEventType.KeyDown, Key = (Key)key };
                            e.PressedOrRepeat = false;
                            InputEventOccurred(e);
                        }
                        // Every newly pressed key, including the suppressed and special ones,
                        // restarts the repeat delay.
                        _keyRepeatTime = _currentTime + KEY_REPEAT_FIRST_TIME;
                    }
                    else
                    { 
                        // Held keys repeat once the shared delay has passed. With several keys
                        // held, the first one checked takes the repeat and resets the time, so the
                        // others wait for a later frame.
                        if (_currentTime >= _keyRepeatTime)
                        {
                            Input.InputEvent e = new Input.InputEvent   { Type = Input.InputEventType.KeyDown, Key = (Key)key, PressedOrRepeat = true };
                            InputEventOccurred(e);
                            _keyRepeatTime = _currentTime + KEY_REPEAT_AFTER_TIME;
                        }
                    }
                }

                _lastKeysPressed = (Keys[])keysPressed.Clone();
            }
        }

        public bool IsKeyPressed(Key key)
        {
            // Casts between the engine's Key and the framework's Keys, which depends on their
            // numeric values matching.
            return _currentKeyboardState.IsKeyDown((Keys)key);
        }

        public bool IsShiftPressed()
        {
            if (_currentKeyboardState.IsKeyDown((Keys)Key.LeftShift) || _currentKeyboardState.IsKeyDown((Keys)Key.RightShift))
                return true;
            return false;
        }

        public bool IsControlPressed()
        {
            if (_currentKeyboardState.IsKeyDown((Keys)Key.LeftControl) || _currentKeyboardState.IsKeyDown((Keys)Key.RightControl))
                return true;
            return false;
        }

        public bool IsAltPressed()
        {
            if (_currentKeyboardState.IsKeyDown((Keys)Key.LeftAlt) || _currentKeyboardState.IsKeyDown((Keys)Key.RightAlt))
                return true;
            return false;
        }

        public bool IsPcControlOrMacCommandPressed()                                                                        // Mac command key seems to come through as a control key (on desktop build).
        {
            // KeyInfoModifiers.Command will be used on desktop builds that support a separate command key.
            return IsControlPressed();
        }

        public bool IsPcAltOrMacOptionPressed()                                                                             // Mac option key seems to come through as an alt key (on desktop build).
        {
            // KeyInfoModifiers.Option will be used on desktop builds that support a separate option key.
            return IsAltPressed();
        }

        public bool IsAModifierExceptShiftPressed()
        {
            if (IsAltPressed() || IsControlPressed())
                return true;
            return false;
        }

        public bool IsAModifierPressed()
        {
            if (IsAltPressed() || IsControlPressed() || IsShiftPressed())
                return true;
            return false;
        }

        /// <summary>
        /// Maps keys to characters with a fixed US-style layout. Shift selects the upper symbol for
        /// letters, digits and most punctuation, while the numpad digits, decimal, divide and
        /// backslash keys ignore it. Tab gives a tab character only when allowTab is set, and any
        /// unmapped key returns null.
        /// </summary>
        public char? GetCharacterForKey(Key key, bool allowTab)
        {
            bool shiftPressed = IsShiftPressed();

            switch (key)
            {
                case Key.A                  : return shiftPressed ? 'A' : 'a';
                case Key.B                  : return shiftPressed ? 'B' : 'b';
                case Key.C                  : return shiftPressed ? 'C' : 'c';
                case Key.D                  : return shiftPressed ? 'D' : 'd';
                case Key.E                  : return shiftPressed ? 'E' : 'e';
                case Key.F                  : return shiftPressed ? 'F' : 'f';
                case Key.G                  : return shiftPressed ? 'G' : 'g';
                case Key.H                  : return shiftPressed ? 'H' : 'h';
                case Key.I                  : return shiftPressed ? 'I' : 'i';
                case Key.J                  : return shiftPressed ? 'J' : 'j';
                case Key.K                  : return shiftPressed ? 'K' : 'k';
                case Key.L                  : return shiftPressed ? 'L' : 'l';
                case Key.M                  : return shiftPressed ? 'M' : 'm';
                case Key.N                  : return shiftPressed ? 'N' : 'n';
                case Key.O                  : return shiftPressed ? 'O' : 'o';
                case Key.P                  : return shiftPressed ? 'P' : 'p';
                case Key.Q                  : return shiftPressed ? 'Q' : 'q';
                case Key.R                  : return shiftPressed ? 'R' : 'r';
                case Key.S                  : return shiftPressed ? 'S' : 's';
                case Key.T                  : return shiftPressed ? 'T' : 't';
                case Key.U                  : return shiftPressed ? 'U' : 'u';
                case Key.V                  : return shiftPressed ? 'V' : 'v';
                case Key.W                  : return shiftPressed ? 'W' : 'w';
                case Key.X                  : return shiftPressed ? 'X' : 'x';
                case Key.Y                  : return shiftPressed ? 'Y' : 'y';
                case Key.Z                  : return shiftPressed ? 'Z' : 'z';
                case Key.D0                 : return shiftPressed ? ')' : '0';
                case Key.D1                 : return shiftPressed ? '!' : '1';
                case Key.D2                 : return shiftPressed ? '@' : '2';
                case Key.D3                 : return shiftPressed ? '#' : '3';
                case Key.D4                 : return shiftPressed ? '$' : '4';
                case Key.D5                 : return shiftPressed ? '%' : '5';
                case Key.D6                 : return shiftPressed ? '^' : '6';
                case Key.D7                 : return shiftPressed ? '&' : '7';
                case Key.D8                 : return shiftPressed ? '*' : '8';
                case Key.D9                 : return shiftPressed ? '(' : '9';
                case Key.NumPad0            : return '0';
                case Key.NumPad1            : return '1';
                case Key.NumPad2            : return '2';
                case Key.NumPad3            : return '3';
                case Key.NumPad4            : return '4';
                case Key.NumPad5            : return '5';
                case Key.NumPad6            : return '6';
                case Key.NumPad7            : return '7';
                case Key.NumPad8            : return '8';
                case Key.NumPad9            : return '9';
                case Key.Decimal            : return '.';
                case Key.Divide             : return '/';
                case Key.OemBackslash       : return '\\';
                case Key.OemTilde           : return shiftPressed ? '~' : '`';
                case Key.OemSemicolon       : return shiftPressed ? ':' : ';';
                case Key.OemQuotes          : return shiftPressed ? '"' : '\'';
                case Key.OemQuestion        : return shiftPressed ? '?' : '/';
                case Key.OemPlus            : return shiftPressed ? '+' : '=';
                case Key.OemPipe            : return shiftPressed ? '|' : '\\';
                case Key.OemPeriod          : return shiftPressed ? '>' : '.';
                case Key.OemOpenBrackets    : return shiftPressed ? '{' : '[';
                case Key.OemCloseBrackets   : return shiftPressed ? '}' : ']';
                case Key.OemMinus           : return shiftPressed ? '_' : '-';
                case Key.OemComma           : return shiftPressed ? '<' : ',';
                case Key.Subtract           : return shiftPressed ? '_' : '-';
                case Key.Space              : return ' ';

                case Key.Tab:
                    if (allowTab)
                        return '\t';
                    break;
            }
            return null;
        }

        /// <summary>
        /// Returns true on the first poll in which the key is down, then false until the wait has
        /// passed while the key stays down; releasing clears the timer so the next press reports at
        /// once. With a 1 s wait, holding from t=0 reports at 0, 1 and 2.
        /// </summary>
        public bool WasKeyPressedWithWait(Key key, double waitBetweenPressesTime = 1.0d)
        {
            if (!IsKeyPressed(key))
            {
                if (_nextKeyPressedWithWaitTime != null)
                    _nextKeyPressedWithWaitTime = null;

                return false;
            }

            if ((_nextKeyPressedWithWaitTime != null) && (DateTime.Now < _nextKeyPressedWithWaitTime.Value))
                return false;

            _nextKeyPressedWithWaitTime = DateTime.Now.AddSeconds(waitBetweenPressesTime);

            return true;
        }
        #endregion

        #region Graphics
        /// <summary>
        /// Created in SetupGraphicsDeviceManager; the resize paths write preferred back buffer
        /// sizes to it and apply them.
        /// </summary>
        internal GraphicsDeviceManager _graphicsDeviceManager;
        /// <summary>
        /// Set when Android reports a configuration change and cleared by the size handler; while
        /// it is set, Update and Draw skip their normal work.
        /// </summary>
        private DateTime?             _androidConfigChangedTime;

        /// <summary>
        /// Full screen at the given Android screen size, allowing all four orientations, with
        /// vertical sync off. A missing size throws after the manager has already been created.
        /// </summary>
        private void SetupGraphicsDeviceManager(IVector2d? screenSizeAndroid)
        {
            _graphicsDeviceManager = new GraphicsDeviceManager(this);
            _graphicsDeviceManager.IsFullScreen = true;

            if (screenSizeAndroid == null)
                throw new ArgumentNullException("Screen size not specified.");
            _graphicsDeviceManager.PreferredBackBufferWidth = screenSizeAndroid.Value.X;
            _graphicsDeviceManager.PreferredBackBufferHeight = screenSizeAndroid.Value.Y;

            _graphicsDeviceManager.SupportedOrientations = DisplayOrientation.LandscapeRight | DisplayOrientation.LandscapeLeft | DisplayOrientation.Portrait | DisplayOrientation.PortraitDown;
            _graphicsDeviceManager.SynchronizeWithVerticalRetrace = false;
        }

        /// <summary>
        /// Called with the new size on an Android configuration change: clears the display if the
        /// device is ready, then applies the new back buffer size. Exceptions are logged, and the
        /// pending time stays set, so Update forces the size handler after three seconds if no size
        /// event arrives.
        /// </summary>
        public void AndroidConfigurationChanged(int width, int height)
        {
            _androidConfigChangedTime = DateTime.Now;

            try
            {
                if ((_graphics != null) && _graphics.IsGraphicsDeviceReady())
                    ClearDisplay();
                _graphicsDeviceManager.PreferredBackBufferWidth = width;
                _graphicsDeviceManager.PreferredBackBufferHeight = height;
                _graphicsDeviceManager.ApplyChanges();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
        }

        private void OutputGraphicsDetails()
        {
            Log.InfoShort("Graphics Profile: " + _graphicsDeviceManager.GraphicsProfile.ToString());
        }
        #endregion
        #region Window size and orientation
        /// <summary>
        /// Clears any pending configuration change and works out the orientation again. Bounds
        /// equal to the last processed ones only notify subscribers and the derived hook. A real
        /// change clears the screen to grey, unloads all content, records the bounds, lets the
        /// window recompute its sizes and reloads content before notifying.
        /// </summary>
        private void Window_ClientSizeChanged(object sender, EventArgs e)
        {
            if (_androidConfigChangedTime != null)
            {
                _androidConfigChangedTime = null;
                HandleWindowOrientationChangedEvent(full: true);
            }

            if ((Window.ClientBounds.Width <= 0) || (Window.ClientBounds.Height <= 0))
                Log.Error("Bad Window.ClientBounds values: " + Window.ClientBounds.ToString());

            if ((_lastWindowClientBounds.Width == Window.ClientBounds.Width) && (_lastWindowClientBounds.Height == Window.ClientBounds.Height))
            {
                _lastWindowClientBounds = Window.ClientBounds;                                          // Happens every time game window moved so ignore it.

                WindowSizeChangedEvents?.Invoke();
                WindowResized();
                return;
            }

            ClearScreenForResize();                                                                     // Otherwise image still remains in the old window size.

            UnloadAllContent();
            _lastWindowClientBounds = Window.ClientBounds;
            _window.WindowSizeChanged();
            LoadAllContent();

            WindowSizeChangedEvents?.Invoke();
            WindowResized();
        }

        /// <summary>
        /// Clears with grey through the eight-pass ClearDisplay, then restores the game's own clear
        /// colour so later frames are unaffected.
        /// </summary>
        private void ClearScreenForResize()
        {
            if ((_graphics == null) || !_graphics.IsGraphicsDeviceReady())
                return;
            ColourRGB clearColour = _graphics.GetClearColourCopy();

            _graphics.SetClearColour(Colour.Gray4);

            ClearDisplay();

            _graphics.SetClearColour(clearColour);
        }

        private void Window_OrientationChanged(object sender, EventArgs e)
        {
            // Handles only the first call, which Initialize makes. The flag is then cleared and
            // nothing shown sets it again, so later framework orientation events are ignored and
            // changes arrive through the size handler instead.
            if (_handleOrientationChangeEvent)
            {
                _handleOrientationChangeEvent = false;
                HandleWindowOrientationChangedEvent();
            }
        }

        /// <summary>
        /// Records the current bounds, maps the framework orientation to the engine's when full is
        /// set, and corrects it against the device and the window shape. It then lets the window
        /// recompute its sizes and notifies subscribers and the derived hook. Default maps to
        /// Portrait, and any unlisted value maps to LandscapeRight.
        /// </summary>
        private void HandleWindowOrientationChangedEvent(bool full = true)
        {
            _lastWindowClientBounds = Window.ClientBounds;

            if (full)
            {
                switch (Window.CurrentOrientation)
                {
                    case DisplayOrientation.Default:            SetOrientation(Orientation.Portrait); break;
                    case DisplayOrientation.Portrait:           SetOrientation(Orientation.Portrait); break;
                    case DisplayOrientation.PortraitDown:       SetOrientation(Orientation.PortraitUpsideDown); break;
                    case DisplayOrientation.LandscapeLeft:      SetOrientation(Orientation.LandscapeLeft); break;
                    case DisplayOrientation.LandscapeRight:     SetOrientation(Orientation.LandscapeRight); break;
                    default:                                    SetOrientation(Orientation.LandscapeRight); break;      // Just pick a default.
                }
            }

            EnsureOrientationCorrect_Android();

            _window?.WindowSizeChanged();
            OrientationChangedEvents?.Invoke();
            OrientationChanged();
        }

        /// <summary>
        /// Runs when the SDK version is unknown or is 24 or higher. The orientation from
        /// GetDefaultDisplayOrientation replaces the framework's when the two disagree between
        /// portrait and landscape. The window shape has the final say: a taller window forces
        /// Portrait, and a wider one forces LandscapeLeft.
        /// </summary>
        private void EnsureOrientationCorrect_Android()
        {
            int? sdkVersion = Engine.Android.Utils.GetBuildSdkVersion(out string version);

            if (sdkVersion == null || sdkVersion.Value >= 24)
            {
                Orientation? defaultDisplayOrientation = Engine.Android.Utils.GetDefaultDisplayOrientation();
                if (defaultDisplayOrientation != null)
                {
                    if (((defaultDisplayOrientation.Value == Orientation.Portrait) || (defaultDisplayOrientation.Value == Orientation.PortraitUpsideDown)) &&
                        ((Window.CurrentOrientation == DisplayOrientation.LandscapeLeft) || (Window.CurrentOrientation == DisplayOrientation.LandscapeRight)) ||
                        ((defaultDisplayOrientation.Value == Orientation.LandscapeLeft) || (defaultDisplayOrientation.Value == Orientation.LandscapeRight)) &&
                        ((Window.CurrentOrientation == DisplayOrientation.Portrait) || (Window.CurrentOrientation == DisplayOrientation.PortraitDown)))
                    {
                        Log.Error("Device orientation is " + defaultDisplayOrientation + " not " + Window.CurrentOrientation + ". Using " + defaultDisplayOrientation + ".");
                        SetOrientation(defaultDisplayOrientation.Value);
                    }
                }

                // A 1080 by 1920 client area with a landscape orientation stored is switched to
                // Portrait.
                if ((Window.ClientBounds.Height > Window.ClientBounds.Width) && IsOrientationLandscapeLeftOrLandscapeRight())
                {
                    Log.Error("Orientation landscape but window size is portrait.");
                    SetOrientation(Orientation.Portrait);
                }
                else if ((Window.ClientBounds.Width > Window.ClientBounds.Height) && IsOrientationPortraitOrPortraitUpsideDown())
                {
                    Log.Error("Orientation portrait but window size is landscape.");
                    SetOrientation(Orientation.LandscapeLeft);
                }
            }
        }
        #endregion
        #region Screenshot
        /// <summary>
        /// Accepts only non-empty names ending in .png. It renders a new frame into a texture and
        /// writes it as PNG, replacing any existing file. Exceptions are logged and return false.
        /// </summary>
        public bool SaveScreenshot(string fileName, bool outputToLogIfSaved = false)
        {
            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return false;
            }

            if (!fileName.EndsWith(".png"))
            {
                Log.Error("Only PNG files supported.");
                return false;
            }

            try
            {
                using (Texture2D texture = TakeScreenshot())
                {
                    using (System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create))
                    {
                        texture.SaveAsPng(fs, texture.Width, texture.Height);
                        if (outputToLogIfSaved)
                            Log.InfoShort("Saved sceenshot to: " + fileName);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Points rendering at a target the size of the back buffer, renders a frame into it,
        /// restores the back buffer and presents. The target itself is returned as the texture, so
        /// the caller owns it and must dispose it.
        /// </summary>
        private Texture2D TakeScreenshot()
        {
            int width = GraphicsDevice.PresentationParameters.BackBufferWidth;
            int height = GraphicsDevice.PresentationParameters.BackBufferHeight;

            // Create the render target and render into it.
            RenderTarget2D renderTarget = new RenderTarget2D(GraphicsDevice, width, height);           // Ensure render target and graphicsDevice same size.

            GraphicsDevice.SetRenderTarget(renderTarget);

            SwapBuffersPre();                                                                           // Backbuffer re-made/cleared after SetRenderTarget, so need to render to it again.
            ProcessRender();
            GraphicsDevice.SetRenderTarget(null);                                                       // Reset the render target, it will still be associated with the render target texture.

            SwapBuffersPost();

            return renderTarget;
        }
        #endregion

        public delegate void WindowSizeChangedDelegate();
        public event WindowSizeChangedDelegate WindowSizeChangedEvents;

        #region Orientation
        public enum Orientation                 // Here an implementation dependent values.
        {
            /// <summary>
            /// Unset is -1, below Portrait, so the value comparison in the portrait check counts it
            /// as portrait.
            /// </summary>
            Unset                   = -1,
            Portrait                = 0,
            PortraitUpsideDown      = 1,
            LandscapeLeft           = 2,
            LandscapeRight          = 3
        }

        /// <summary>
        /// _orientation is the engine's current orientation; _orientationAlt chooses the branch
        /// used by the mouse and position converters.
        /// </summary>
        private Orientation         _orientation;
        private Orientation         _orientationAlt;
        /// <summary>
        /// Throttles the untested-path warning in the inverse converter.
        /// </summary>
        private DateTime?           _lastWarningTime;

        private void InitialiseGraphicsDeviceManager()
        {
        }

        public void SetOrientation(Orientation orientation)
        {
            // Also resets the converter orientation to Portrait, so after any call the converters
            // use their Portrait branch.
            _orientation = orientation;
            _orientationAlt = Orientation.Portrait;
        }

        public Orientation GetOrientation()
        {
            return _orientation;
        }

        public Orientation GetOrientationAlt()
        {
            return _orientationAlt;
        }

        public Orientation UpdateOrientationFromDevice()
        {
            // Returns the stored orientation without querying the device.
            return _orientation;
        }

        public delegate void OrientationChangedDelegate();
        public event OrientationChangedDelegate OrientationChangedEvents;

        public void UpdateForNewOrientation()
        {
            OrientationChanged();
        }

        public bool IsOrientationPortraitOrPortraitUpsideDown()
        {
            return IsOrientationPortraitOrPortraitUpsideDown(_orientation);
        }

        public bool IsOrientationLandscapeLeftOrLandscapeRight()
        {
            return IsOrientationLandscapeLeftOrLandscapeRight(_orientation);
        }

        public bool IsOrientationPortraitOrPortraitUpsideDown(Orientation orientation)
        {
            // Any value up to PortraitUpsideDown counts, so Unset, which is -1, reports as
            // portrait.
            if ((int)orientation <= (int)Orientation.PortraitUpsideDown)
                return true;
            return false;
        }

        public bool IsOrientationLandscapeLeftOrLandscapeRight(Orientation orientation)
        {
            // Only LandscapeLeft and LandscapeRight reach this threshold.
            if ((int)orientation >= (int)Orientation.LandscapeLeft)
                return true;
            return false;
        }

        /// <summary>
        /// Keeps the current orientation if it already belongs to the requested family, and
        /// otherwise forces Portrait or LandscapeLeft. UseDeviceOrientation keeps the current
        /// value, because UpdateOrientationFromDevice returns the stored one.
        /// </summary>
        public void SetOrientationFromStartupOrientation(StartupType startupOrientation)
        {
            if (startupOrientation == StartupType.UseDeviceOrientation)
            {
                _orientation = UpdateOrientationFromDevice();
            }
            else if (startupOrientation == StartupType.PotraitOrPotraitUpsideDown)
            {
                if ((_orientation == Orientation.Portrait) || (_orientation == Orientation.PortraitUpsideDown))
                    _orientation = UpdateOrientationFromDevice();
                else
                    _orientation = Orientation.Portrait;
            }
            else       // if (_startupOrientation == StartupType.LandscapeLeftOrLandscapeRight)   -  covers all
            {
                if ((_orientation == Orientation.LandscapeLeft) || (_orientation == Orientation.LandscapeRight))
                    _orientation = UpdateOrientationFromDevice();
                else
                    _orientation = Orientation.LandscapeLeft;
            }
        }

        /// <summary>
        /// One-shot guard for Window_OrientationChanged.
        /// </summary>
        private bool                _handleOrientationChangeEvent = true;

        /// <summary>
        /// Maps window pixels to virtual coordinates for the converter orientation, swapping axes
        /// for the landscape cases. In Portrait, a 1280 by 960 window with a 640 by 480 virtual
        /// size maps (640, 480) to (320, 240). A zero or negative window size returns the input
        /// unchanged.
        /// </summary>
        public Vector2 ChangeMousePosRatioedForOrientation(in Vector2 pos)
        {
            if ((_window.Size.W <= 0) || (_window.Size.H <= 0))
                return pos;

            switch (_orientationAlt)
            { 
                case Orientation.Portrait           : return new Vector2(pos.X * _window.VirtualSize.W / _window.Size.W, 
                                                                         pos.Y * _window.VirtualSize.H / _window.Size.H);
                case Orientation.PortraitUpsideDown : return new Vector2(_window.VirtualSize.W - (pos.X * _window.VirtualSize.W / _window.Size.W), 
                                                                         _window.VirtualSize.H - (pos.Y * _window.VirtualSize.H / _window.Size.H));
                case Orientation.LandscapeLeft      : return new Vector2(pos.Y * _window.VirtualSize.W / _window.Size.H, 
                                                                         _window.VirtualSize.H - (pos.X * _window.VirtualSize.H / _window.Size.W));
                case Orientation.LandscapeRight     : return new Vector2((_window.Size.H - pos.Y) * _window.VirtualSize.W / _window.Size.H, 
                                                                         pos.X * _window.VirtualSize.H / _window.Size.W);
            }
            return pos;
        }

        /// <summary>
        /// Reverse of the previous mapping, from virtual coordinates to window pixels; in Portrait
        /// with the same sizes, (320, 240) maps back to (640, 480). Any case other than Portrait on
        /// desktop logs a "Not tested" note, throttled through _lastWarningTime.
        /// </summary>
        public Vector2 ChangeMousePosRatioedForOrientationInverse(in Vector2 pos)
        {
            if ((_window.Size.W <= 0) || (_window.Size.H <= 0))
                return pos;

            const double Interval = 1;
            if (!(Platform.IsDesktop() && (_orientationAlt == Orientation.Portrait)))
                Log.NoteBadPeriodically(ref _lastWarningTime, Interval, "Warning: Not tested");

            switch (_orientationAlt)
            {
                case Orientation.Portrait           : return new Vector2(pos.X * _window.Size.W / _window.VirtualSize.W, 
                                                                         pos.Y * _window.Size.H / _window.VirtualSize.H);
                case Orientation.PortraitUpsideDown : return new Vector2((_window.VirtualSize.W - pos.X) * _window.Size.W / _window.VirtualSize.W, 
                                                                         (_window.VirtualSize.H - pos.Y) * _window.Size.H / _window.VirtualSize.H);
                case Orientation.LandscapeLeft      : return new Vector2((-pos.Y + _window.VirtualSize.H) * _window.Size.W / _window.VirtualSize.H, 
                                                                         pos.X * _window.Size.H / _window.VirtualSize.W);
                case Orientation.LandscapeRight     : return new Vector2(pos.Y * _window.Size.W / _window.VirtualSize.H, 
                                                                         -_window.Size.H * pos.X / _window.VirtualSize.W + _window.Size.H);
            }
            return pos;
        }

        /// <summary>
        /// Same rotation as the previous converter, but staying in window pixels.
        /// PortraitUpsideDown mirrors both axes, so (100, 50) in a 1280 by 960 window becomes
        /// (1180, 910).
        /// </summary>
        public Vector2 ChangeMousePosScreenForOrientation(in Vector2 pos)
        {
            if ((_window.Size.W <= 0) || (_window.Size.H <= 0))
                return pos;

            switch (_orientationAlt)
            { 
                case Orientation.Portrait           : return pos;
                case Orientation.PortraitUpsideDown : return new Vector2(_window.Size.W - pos.X, _window.Size.H - pos.Y);
                case Orientation.LandscapeLeft      : return new Vector2(pos.Y * _window.Size.W / _window.Size.H, _window.Size.H - (pos.X * _window.Size.H / _window.Size.W));
                case Orientation.LandscapeRight     : return new Vector2((_window.Size.H - pos.Y) * _window.Size.W / _window.Size.H, pos.X * _window.Size.H / _window.Size.W );
            }
            return pos;
        }

        /// <summary>
        /// Rotates within virtual coordinates only, so no window size is involved.
        /// </summary>
        public Vector2 ChangeRatioedPosForOrientation(in Vector2 pos)
        {
            switch (_orientationAlt)
            {
                case Orientation.Portrait           : return pos;
                case Orientation.PortraitUpsideDown : return new Vector2(_window.VirtualSize.W - pos.X, _window.VirtualSize.H - pos.Y);
                case Orientation.LandscapeLeft      : return new Vector2(pos.Y * _window.VirtualSize.W / _window.VirtualSize.H, _window.VirtualSize.H - (pos.X * _window.VirtualSize.H / _window.VirtualSize.W));
                case Orientation.LandscapeRight     : return new Vector2((_window.VirtualSize.H - pos.Y) * _window.VirtualSize.W / _window.VirtualSize.H, pos.X * _window.VirtualSize.H / _window.VirtualSize.W);
            }
            return pos;
        }

        public string GetOrientationAsString(Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Unset                  : return "Unset";
                case Orientation.Portrait               : return "Portrait";
                case Orientation.PortraitUpsideDown     : return "PortraitUpsideDown";
                case Orientation.LandscapeLeft          : return "LandscapeLeft";
                case Orientation.LandscapeRight         : return "LandscapeRight";
            }

            // An unlisted value logs an error and returns "?".
            Log.Error("Unexpected orientation: " + orientation.ToString());
            return "?";
        }
        #endregion

        #region Layout
        /// <summary>
        /// Desktop, Normal and Landscape share the value 0, so they cannot be told apart at run
        /// time. The mobile layouts are 1 to 4, which IsLayoutMobile relies on.
        /// </summary>
        [System.Reflection.Obfuscation]
        public enum Layout
        {
            Unset = -1,                     // No restrictions on layout
            Desktop = 0,
            Normal = Desktop,               // The name the collection controllers use for it
            Landscape = Desktop,            // The name the sets edit screen uses for it
            PhonePortrait = 1,
            PhoneLandscape = 2,
            TabletPortrait = 3,
            TabletLandscape = 4
        }

        /// <summary>
        /// A non-negative override wins. Otherwise desktop platforms get Desktop, while tablets and
        /// other devices choose portrait or landscape from the orientation, with Unset falling back
        /// to Desktop.
        /// </summary>
        public Layout GetCurrentLayout(Layout layoutOverwrite = Layout.Unset)
        {
            if ((int)layoutOverwrite >= 0)
                return layoutOverwrite;

            if (Platform.IsDesktop())
                return Layout.Desktop;

            if (Platform.IsTablet())
            {
                Orientation orientation = GetOrientation();
                if ((orientation == Orientation.Portrait) || (orientation == Orientation.PortraitUpsideDown))
                    return Layout.TabletPortrait;
                else if ((orientation == Orientation.LandscapeLeft) || (orientation == Orientation.LandscapeRight))
                    return Layout.TabletLandscape;
                else
                    return Layout.Desktop;       // Can get here when starting app on landscape.
            }
            else
            {
                Orientation orientation = GetOrientation();
                if ((orientation == Orientation.Portrait) || (orientation == Orientation.PortraitUpsideDown))
                    return Layout.PhonePortrait;
                else if ((orientation == Orientation.LandscapeLeft) || (orientation == Orientation.LandscapeRight))
                    return Layout.PhoneLandscape;
                else
                    return Layout.Desktop;       // Can get here when starting app on landscape.
            }
        }

        public bool IsLayoutMobile(Layout layoutOverwrite = Layout.Unset)
        {
            // Any layout above Desktop, that is 1 to 4, counts as mobile.
            if ((int)GetCurrentLayout(layoutOverwrite) > (int)Layout.Desktop)
                return true;
            return false;
        }

        public bool IsLayoutPhone(Layout layoutOverwrite = Layout.Unset)
        {
            Layout layout = GetCurrentLayout(layoutOverwrite);
            if ((layout == Layout.PhonePortrait) || (layout == Layout.PhoneLandscape))
                return true;
            return false;
        }

        public bool IsLayoutPhonePotrait(Layout layoutOverwrite = Layout.Unset)
        {
            if (GetCurrentLayout(layoutOverwrite) == Layout.PhonePortrait)
                return true;
            return false;
        }

        public bool IsLayoutTablet(Layout layoutOverwrite = Layout.Unset)
        {
            Layout layout = GetCurrentLayout(layoutOverwrite);
            if ((layout == Layout.TabletPortrait) || (layout == Layout.TabletLandscape))
                return true;
            return false;
        }

        /// <summary>
        /// Desktop counts as portrait here, so IsLayoutPortrait and IsLayoutLandscape are never
        /// both true, and between them they cover every layout GetCurrentLayout can return.
        /// </summary>
        public bool IsLayoutPortrait(Layout layoutOverwrite = Layout.Unset)
        {
            Layout layout = GetCurrentLayout(layoutOverwrite);
            if ((layout == Layout.Desktop) || (layout == Layout.PhonePortrait) || (layout == Layout.TabletPortrait))
                return true;
            return false;
        }

        public bool IsLayoutLandscape(Layout layoutOverwrite = Layout.Unset)
        {
            Layout layout = GetCurrentLayout(layoutOverwrite);
            if ((layout == Layout.PhoneLandscape) || (layout == Layout.TabletLandscape))
                return true;
            return false;
        }

        /// <summary>
        /// Reference width of the mobile layout: 768 or 1024 for tablets and 320 or 480 for phones,
        /// depending on orientation. A non-mobile layout logs an error and returns 640.
        /// </summary>
        public int GetLayoutWidth(Layout layoutOverwrite = Layout.Unset)
        {
            if (!IsLayoutMobile(layoutOverwrite))
            {
                Log.Error("Not mobile.");
                return 640;
            }

            if (IsLayoutTablet(layoutOverwrite))
            {
                if (IsLayoutPortrait(layoutOverwrite))
                    return 768;     // XGA.
                else
                    return 1024;    // XGA.            
            }
            else
            {
                if (IsLayoutPortrait(layoutOverwrite))
                    return 320;
                else
                    return 480;
            }
        }

        /// <summary>
        /// Heights mirror the widths, so phone portrait is 320 by 480 and tablet landscape is 1024
        /// by 768; a non-mobile layout logs an error and returns 480.
        /// </summary>
        public int GetLayoutHeight(Layout layoutOverwrite = Layout.Unset)
        {
            if (!IsLayoutMobile(layoutOverwrite))
            {
                Log.Error("Not mobile.");
                return 480;
            }

            if (IsLayoutTablet(layoutOverwrite))
            {
                if (IsLayoutPortrait(layoutOverwrite))
                    return 1024;    // XGA.
                else
                    return 768;     // XGA.
            }
            else
            {
                if (IsLayoutPortrait(layoutOverwrite))
                    return 480;
                else
                    return 320;
            }
        }

        /// <summary>
        /// Width over height: 320 / 480 = 0.667 for phone portrait and 1024 / 768 = 1.333 for
        /// tablet landscape. A non-mobile layout gives 640 / 480 after two logged errors.
        /// </summary>
        public float GetLayoutRatio(Layout layoutOverwrite = Layout.Unset)
        {
            return (float)GetLayoutWidth(layoutOverwrite) / (float)GetLayoutHeight(layoutOverwrite);
        }

        public Size GetSizeForLayoutRatio(float? desiredWidth, float? desiredHeight, float? maxWidth, float? maxHeight, Layout optionalLayout = Layout.Unset)
        {
            // The desiredWidth and desiredHeight could be optionally overwritten if they exceed the maxWidth and maxHeight.

            float r = GetLayoutRatio(optionalLayout);

            float w, h;

            if ((desiredWidth != null) && (desiredHeight == null))
            {
                w = desiredWidth.Value;
                h = desiredWidth.Value / r;
            }
            else if ((desiredHeight != null) && (desiredWidth == null))
            {
                h = desiredHeight.Value;
                w = desiredHeight.Value * r;
            }
            else
            {
                Log.ErrorNotSupported();
                return new Size(10, 10 * r);
            }

            if ((maxWidth != null) && (w > maxWidth.Value))
            {
                h = (h * maxWidth.Value) / w;
                w = maxWidth.Value;
            }

            if ((maxHeight != null) && (h > maxHeight.Value))
            {
                w = (w * maxHeight.Value) / h;
                h = maxHeight.Value;
            }

            return new Size(w, h);
        }

        public Size AdjustSizeToKeepSameRatioAsWindow(float? desiredWidth, float? desiredHeight, float? maxWidth, float? maxHeight, bool keepSmaller)
        {
            // The desiredWidth and desiredHeight could be optionally overwritten if they exceed the maxWidth and maxHeight.

            float r = _window._heightOverWidth;

            float w, h;

            if ((desiredWidth != null) && (desiredHeight == null))
            {
                w = desiredWidth.Value;
                h = desiredWidth.Value * r;
            }
            else if ((desiredHeight != null) && (desiredWidth == null))
            {
                h = desiredHeight.Value;
                w = desiredHeight.Value / r;
            }
            else if (keepSmaller)
            {
                if (r >= 1)
                {
                    h = desiredHeight.Value;
                    w = desiredHeight.Value / r;
                }
                else
                {
                    w = desiredWidth.Value;
                    h = desiredWidth.Value * r;
                }
            }
            else
            {
                if (r <= 1)
                {
                    h = desiredHeight.Value;
                    w = desiredHeight.Value / r;
                }
                else
                {
                    w = desiredWidth.Value;
                    h = desiredWidth.Value * r;
                }
            }

            if ((maxWidth != null) && (w > maxWidth.Value))
            {
                h = (h * maxWidth.Value) / w;
                w = maxWidth.Value;
            }

            if ((maxHeight != null) && (h > maxHeight.Value))
            {
                w = (w * maxHeight.Value) / h;
                h = maxHeight.Value;
            }

            return new Size(w, h);
        }

        /// <summary>
        /// Requested family of startup orientations, read by SetOrientationFromStartupOrientation.
        /// </summary>
        public enum StartupType
        {
            UseDeviceOrientation,
            PotraitOrPotraitUpsideDown,
            LandscapeLeftOrLandscapeRight
        }
        #endregion
    }
}

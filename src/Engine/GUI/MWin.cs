/*
 * Central GUI manager that owns the desktop, textures, fonts, screen fade, background clear image
 * and GUI sounds, and keeps one set of layout settings per screen layout. The constructor fills
 * base settings for all five layouts from the standard sizes, and UpdateLayoutSettings derives the
 * effective per-layout copies, widening horizontal measures when auto-resize is on. Startup turns
 * the manager on, creates graphics when a graphics device exists and picks the layout from
 * platform and orientation; Shutdown reverses this, removing collections and graphics. Screen
 * navigation calls go to a Screens object, which must be set with SetScreens before they are used.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Engine.GUI {
    //---------------------------------------------------------------------------
    public partial class MWin {
        //-----------------------------------------------------------------------
        private const int NUM_SOUNDS = 4;
        //-----------------------------------------------------------------------
        internal Program _program;
        /// <summary>
        /// Cached from the program in the constructor; GetMainAutoResizeScaleX and the related
        /// methods read its ratio fields.
        /// </summary>
        internal Engine.Window _window;
        internal Graphics _graphics;
        /// <summary>
        /// Created in the constructor and handed out by GetScreenFade.
        /// </summary>
        internal ScreenFade _screenFade;
        /// <summary>
        /// Null when GUI sounds are off; SetupSounds compares a new engine against this to decide
        /// whether sounds must be reloaded or only given a new volume.
        /// </summary>
        internal SoundEngine _soundEngine;
        /// <summary>
        /// Last volume stored by SetupSounds; a repeat call with the same engine and an equal
        /// volume returns without doing anything.
        /// </summary>
        internal float _soundsVolume;
        /// <summary>
        /// Base settings written by SetupStandardSettings; its per-layout entries in Layouts are
        /// the source that UpdateLayoutSettings copies from.
        /// </summary>
        internal Settings _settings = new Settings ();
        /// <summary>
        /// Effective settings, one per Program.Layout value, indexed by casting the layout to int;
        /// rebuilt by UpdateLayoutSettings and read through GetLayoutSettings.
        /// </summary>
        internal LayoutSettings[] _layoutSettings = new LayoutSettings[5];
        private QueueEntry _queueEntry;
        /// <summary>
        /// Reset to zero by Shutdown.
        /// </summary>
        private int _numQueueEntries;
        /// <summary>
        /// Set to true by Startup; AllowInput logs an error when input is disallowed while it is
        /// already disallowed.
        /// </summary>
        private bool _allowInput;
        /// <summary>
        /// Returned by IsKeyboardInputAllowed; the constructor starts it as true.
        /// </summary>
        private bool _allowKeyboardInput;
        private bool _controllerNavigatingUsingDPad;
        private Vector2 _lastMousePosForControllerDPadNavigation;
        /// <summary>
        /// Starts as Desktop in the constructor; only SetScreenLayout changes it, and that runs
        /// from UpdateOrientation once the manager is on.
        /// </summary>
        private Program.Layout _screenLayout;
        /// <summary>
        /// Show and Hide only flip this flag.
        /// </summary>
        private bool _isShown;
        /// <summary>
        /// Starts true; read back through ShouldCropButtonsWhenRendering.
        /// </summary>
        private bool _cropButtonsWhenRendering;
        /// <summary>
        /// Set by BounceButtons and read by ShouldBounceButtons; the constructor leaves it false.
        /// </summary>
        private bool _bounceButtons;
        /// <summary>
        /// Null until SetScreens; methods that go through GetScreens assert on null, while the
        /// query methods return NotSet or false instead.
        /// </summary>
        private Screens _screens;
        internal bool _inputIsFromController;
        /// <summary>
        /// Reported by IsControllerActive.
        /// </summary>
        internal bool _controllerIsActive;
        //-----------------------------------------------------------------------
        public bool _isOn;
        /// <summary>
        /// Created in the constructor; Shutdown empties its collections, and SetScreenLayout passes
        /// each layout change to every collection it holds.
        /// </summary>
        public Desktop _desktop;
        public Textures _textures;
        public Fonts _fonts;
        /// <summary>
        /// Background clear image loaded from BgTexFilename when the settings supply no texture of
        /// their own; destroyed whenever the clear method stops being the background image.
        /// </summary>
        public Texture _bgTex;
        /// <summary>
        /// Shutdown sets this to (-1, -1), a point outside the screen.
        /// </summary>
        public Vector2 _mousePos;
        public Vector2 _viewportMousePos;
        public bool _viewportActive;
        public Viewport _viewport;
        /// <summary>
        /// Standard control width and height, with the standard margins below;
        /// SetupStandardSettings derives many per-layout sizes from them, so a change only takes
        /// effect once it runs again.
        /// </summary>
        public float _stdW;
        public float _stdH;
        public float _stdXMargin;
        public float _stdYMargin;
        public bool _extSubForDat;
        /// <summary>
        /// Read by GetMainAutoResizeScaleX, GetMainAutoResizeTextScaleY and CalcWidth; when false,
        /// all three return unscaled values.
        /// </summary>
        public bool _mainAutoResizeWindows ;                     // whether to adjust all Windows for the screen ratio
        /// <summary>
        /// Five sizes, all set to the window's virtual size in the constructor and again whenever
        /// that size changes.
        /// </summary>
        public Vector2[] _screenSizes = new Vector2[5];
        public InputCallbackEvent InputCallbackEvents;

        /// <summary>
        /// Holds the four GUI sounds that SetupSounds loads at indices 0 to 3; null when sounds are
        /// not set up.
        /// </summary>
        private SoundSet _soundSet;

        //-----------------------------------------------------------------------
        private bool _activeFrameGotActiveButton;
        private bool _activeFrameShown;
        private Misc.ThrobVar _activeFrameThrobVar;
        private ColourRGBA _activeFrameCol;
        private Dimension _activeFrameArea;
        // the following variables have the item details of the currently active item -
        private Button _activeFrameButton;
        private int? _activeFrameButtonPart;
        private bool _activeFrameCaptured;
        internal int _activeFrameCaptureItem ; // only valid if Captured equals true
        internal Dimension _activeFrameCaptureArea; // only valid if Captured equals true
        private ActiveFrameChangedDelegate _activeFrameChangedCB ;

        //-----------------------------------------------------------------------
        public const int MWP_MIN_BOX_W_P_TABLET = 300;
        public const int MWP_MAX_BOX_W_P_TABLET = 600;
        public const int MWP_DEFAULT_BUTTON_W_P_TABLET = 110;
        public const int MWP_BUTTON_H_P_TABLET = 30;

        public const int MWP_MIN_BOX_W_L_TABLET = 200;
        public const int MWP_MAX_BOX_W_L_TABLET = 600;
        public const int MWP_DEFAULT_BUTTON_W_L_TABLET = 90;
        public const int MWP_BUTTON_H_L_TABLET = 35;

        public const int MWP_MIN_BOX_W_P_PHONE =500;
        public const int MWP_MAX_BOX_W_P_PHONE = 630;
        public const int MWP_DEFAULT_BUTTON_W_P_PHONE = 160;
        public const int MWP_BUTTON_H_P_PHONE = 40;

        public const int MWP_MIN_BOX_W_L_PHONE = 400;
        public const int MWP_MAX_BOX_W_L_PHONE = 630;
        public const int MWP_DEFAULT_BUTTON_W_L_PHONE = 120;
        public const int MWP_BUTTON_H_L_PHONE = 50;

        public const int MWP_MIN_BOX_W_DESKTOP = 50;
        public const int MWP_MAX_BOX_W_DESKTOP = 600;
        public const int MWP_DEFAULT_BUTTON_W_DESKTOP = 60;
        public const int MWP_BUTTON_H_DESKTOP = 30;

        public const float MWP_BUTTON_SIZES_MULT = 0.8f;
        public const float MWP_BUTTON_HEIGHT_MULT = 0.9f;

        /// <summary>
        /// Popup state; Shutdown turns an open popup off, and IsAtScreen can count an open popup as
        /// not being at the current screen.
        /// </summary>
        private bool _popupOn;
        private sbyte _popupSaveMouseOverCollections;
        private Vector2? _popupSaveCursorPos;
        private sbyte _popupDisabledComMenu;
        private float[] _popupMinBoxWs = new float[2];
        private float[] _popupMaxBoxWs = new float[2];
        private float[] _popupDefaultButtonWsMobile = new float[2];
        private float[] _popupDefaultButtonWsDesktop = new float[2];
        private string _popupWinBackTexbutId ; // tex button id for window back
        private string _popupTitleTexbutId ; // tex button id for title bar back
        private string _popupTitleFontId ;       // font id for title bar text
        private string _popupButtonsTexbutId ; // tex button id for buttons on window
        private string _popupButtonsFontId ;    // font id for button text
        private ColourRGBA _popupTextCol ;   // text colour
        private Vector2 _popupTextScale ;       // percentage scale for text
        private ColourRGBA _popupTitleTextCol; // text colour
        private Vector2 _popupTitleTextScale;      // percentage scale for text
        private float _popupTextScaleMultiplier;        // master text scaler, multiplies with above
        private float[] _popupButtonWs = new float[2];
        private float[] _popupButtonHs = new float[2];
        private Vector2 _popupTextCharPressedPos = Vector2.Zero;
        private Dimension _popupTextCharPressedDim = new Dimension (0f, 0f, 0f, 0f);
        private float _popupDefaultMinBoxWD;      // defaults given from desktop layout size
        private float _popupDefaultMaxBoxWD;      // defaults given from desktop layout size
        private float _popupDefaultButtonWD ;    // defaults given from desktop layout size
        private float _popupDefaultButtonHD ;    // defaults given from desktop layout size
        private float _popupDefaultMinBoxWHp ;        // defaults given from phone portrait layout size
        private float _popupDefaultMaxBoxWHp ;          // defaults given from phone portrait layout size
        private float _popupDefaultButtonWHp ;        // defaults given from phone portrait layout size
        private float _popupDefaultButtonHHp ;        // defaults given from phone portrait layout size
        private float _popupDefaultMinBoxWHl ;       // defaults given from phone landscape layout size
        private float _popupDefaultMaxBoxWHl ;         // defaults given from phone landscape layout size
        private float _popupDefaultButtonWHl ;       // defaults given from phone landscape layout size
        private float _popupDefaultButtonHHl;       // defaults given from phone landscape layout size
        private float _popupDefaultMinBoxWTp ;       // defaults given from tablet portrait layout size
        private float _popupDefaultMaxBoxWTp ;         // defaults given from tablet portrait layout size
        private float _popupDefaultButtonWTp ;       // defaults given from tablet portrait layout size
        private float _popupDefaultButtonHTp ;       // defaults given from tablet portrait layout size
        private float _popupDefaultMinBoxWTl ;       // defaults given from tablet landscape layout size
        private float _popupDefaultMaxBoxWTl ;         // defaults given from tablet landscape layout size
        private float _popupDefaultButtonWTl ;       // defaults given from tablet landscape layout size
        private float _popupDefaultButtonHTl ;       // defaults given from tablet landscape layout size
        private sbyte _popupTextColourType;     // use popup default text col type if not told to use text col 
        private bool _popupDontDarkenScreen;
        private Vector2 _popupBoxSize;
        private Font.TextAlign _popupTitleTextAlign;
        private DateTime? _popupRemovePopupTime;
        private string _popupOkStr;
        private string _popupCancelStr;
        private string _popupNoStr;
        private string _popupExtraStr;
        private bool _popupNextHideTextKI;
        private bool _popupNextFirstLetterCapsKI;
        private Button.TextEditType _popupNextTextEditTypeKI;
        public PopupCallback _popupCallback;
        internal Collection _popupColl;
        internal Window _popupWin;
        internal Button _popupMessageButton;
        internal Button _popupOkButton;
        internal Button _popupCancelButton;
        internal Button _popupNoButton;
        internal Button _popupExtraButton;
        internal Button _popupTextEditButton;
        internal Button _popupPanelButton;
        internal ScriptButton _popupScriptButton;
        internal Button _popupChoiceButton;
        internal PopupPanelSelectionCallback _popupPanelSelCb;
        internal PopupBeforeCloseCallback _popupBeforeCloseCb;
        private StringHolder _popupTextHolder;
        private int? _popupTextMaxLen;
        private Button.TextEditType _popupGettextType;
        private bool _popupHideText;
        private bool _popupFirstLetterCaps;
        private KeyInputCC _popupKeyInputCC;
        private bool _popupTextShiftOn;
        private VerifyTextOkDelegate _popupVerifyTextEntryOkCB;
        private Window _popupGettextWindow;
        private Button _popupGettextButton;
        private string _popupTextCharPressed;
        private double _popupTextCharPressedTime;
        private SaveGTM _saveGTM;

        //-----------------------------------------------------------------------
        public const string TexbutDefaultId = "MWIN_TEXBUT_DEFAULT";
        public const string TexbutNoneId = "MWIN_TEXBUT_NONE";
        public const string FontDefaultId = "MWIN_FONT_DEFAULT";
        public const string FontNoneId = "MWIN_FONT_NONE";
        public const string MWIN_BUTTONTEXT_MAINWIN_TITLEPIC = "";
        public const int IgnoreParameter = -9999;


        //-----------------------------------------------------------------------
        //-----------------------------------------------------------------------
        public MWin (Program program) {
            _program = program;
            _window = program.GetWindow ();
            _graphics = program.GetGraphics ();


            _screenFade = new ScreenFade (_program);

            _screens = null;
            _allowInput = true;
            _allowKeyboardInput = true;
            _screenLayout = Program.Layout.Desktop;
            for (var i = 0; i < 5; i++) {
                // Each of the five layout slots gets the same size; VirtualSizeChangedCB repeats
                // this whenever the window's virtual size changes.
                _screenSizes[i] = new Vector2 (_program._window.VirtualSize.W, _program._window.VirtualSize.H);
            }

            // These subscriptions let later virtual size changes refresh _screenSizes and the
            // desktop.
            _program._window.VirtualSizeChangedEvents += VirtualSizeChangedCB;
            _program._window.CursorPosWasSetEvents += CursorPosWasSetCB;
            _isShown = true;
            _cropButtonsWhenRendering = true;
            _viewport = new Viewport ();
            // These defaults must be set before SetupStandardSettings, which reads them; with 12
            // and 3, for example, SbButtonHorzLength becomes 24 and CheckTextXGap becomes 3.
            _stdW = 12;
            _stdH = 12;
            _stdXMargin = 3;
            _stdYMargin = 3;
            // Passing true also sets the controlled-from-main flags, clear method, title bar
            // heights and default button sizes, which a later call with false keeps as they are.
            SetupStandardSettings (true);
            _desktop = new Desktop (this);
            _textures = new Textures (_program, this);
            _fonts = new Fonts (_program, this);
            // Popup state is initialised last, after the desktop, textures and fonts exist.
            PopupInit ();
        }

        /// <summary>
        /// Runs Destroy when the garbage collector finalizes this object.
        /// </summary>
        ~MWin () {
            Destroy ();
        }

        //-----------------------------------------------------------------------
        public void SetupSounds (SoundEngine soundEngine, float volume = 1.0f, bool forceReload = false) {
            // A forced reload drops the current sound set first, so a non-null engine passed in
            // then counts as new. With the same engine only the volume can change, and an equal
            // volume returns at once. A different engine, including null, discards the old set; a
            // non-null engine then loads four sounds, each expected at the next index from 0 to 3.
            // Any mismatch logs an error and recurses with null, which leaves sounds off.
            if (forceReload) {
                RemoveSounds ();
            }

            if (_soundEngine == soundEngine) {
                if (_soundsVolume == volume) {
                    return;
                }
                _soundsVolume = volume;
                SetSoundsVolume (volume);
                return;
            }

            if (_soundEngine != soundEngine) {
                if (_soundSet != null) {
                    _soundSet.RemoveAllSounds ();
                    _soundSet = null;
                }
            }
            _soundEngine = soundEngine;
            _soundsVolume = volume;
            if (_soundEngine != null) {
                // The engines differ whenever control reaches here, so the set was just discarded
                // and a fresh one is built for the new engine.
                if (_soundSet == null) {
                    _soundSet = new SoundSet (_program, _soundEngine);
                    var soundsPath = "Common/Sounds/GUI";
                    // Each load result is compared against the index the sound should take, 0 for
                    // ButtonPress through 3 for Highlight; these are the indices SetSoundsVolume
                    // walks.
                    if (_soundSet.LoadSoundFromContentFile (
                                soundsPath + "/ButtonPress.wav", 2
                            ) != 0
                            || _soundSet.LoadSoundFromContentFile (
                                soundsPath + "/OptionPress.wav", 10
                            ) != 1
                            || _soundSet.LoadSoundFromContentFile (
                                soundsPath + "/OptionMove.wav", 10
                            ) != 2
                            || _soundSet.LoadSoundFromContentFile (
                                soundsPath + "/Highlight.wav", 10
                            ) != 3) {
                        Log.Error ("Problem loading sounds.");
                        // The nested call sees a different engine (null), clears the partly loaded
                        // set and leaves _soundEngine null, so AreSoundsLoaded reports false
                        // afterwards.
                        SetupSounds (null); // Disables sounds
                        return;
                    }
                }
                // A freshly loaded set gets the requested volume on all four indices.
                SetSoundsVolume (volume);
            }
        }

        //-----------------------------------------------------------------------
        public void SetSoundsVolume (float volume) {
            // Does nothing when no set is loaded; otherwise applies the same volume to indices 0
            // through NUM_SOUNDS - 1, the four that SetupSounds loads. It does not write
            // _soundsVolume, which SetupSounds compares against on its next call.
            if (_soundSet == null) {
                return;
            }

            for (var i = 0; i < NUM_SOUNDS; ++i) {
                _soundSet.SetSoundVolume (i, volume);
            }
        }

        //-----------------------------------------------------------------------
        public bool AreSoundsLoaded () {
            // True only when both an engine and a sound set are present; a failed load in
            // SetupSounds leaves both null.
            if (_soundEngine == null || _soundSet == null) {
                return false;
            }
            return true;
        }


        //-----------------------------------------------------------------------
        public void RemoveSounds () {
            // After this, a SetupSounds call with any non-null engine loads the sounds again,
            // since the stored engine no longer matches.
            if (_soundSet != null) {
                _soundSet.RemoveAllSounds ();
                _soundSet = null;
            }
            _soundEngine = null;
        }


        //-----------------------------------------------------------------------
        public void SetScreens (Screens screens) {
            // Replacing one Screens object with a different one is allowed but logged as a
            // warning; setting the same object again is silent.
            if (_screens != null && _screens != screens) {
                Log.Warning ("Screens were already set");
            }
            _screens = screens;
        }


        //-----------------------------------------------------------------------
        public Screens GetScreens () {
            // Asserts that SetScreens was called; the navigation methods below go through here,
            // while the query methods check _screens themselves and return a neutral value.
            Log.Assert (_screens != null, "No screens");
            return _screens;
        }


        //-----------------------------------------------------------------------
        public void StartScreensAtScreen (FourCharId screenId, sbyte startupMWin = -1) {
            // startupMWin defaults to -1 and is passed straight to StartScreen.
            GetScreens ().StartScreen (screenId, startupMWin);
        }


        //-----------------------------------------------------------------------
        public bool AreScreensOn () {
            // True only when screens are set, this manager is on and the Screens object itself
            // reports being on.
            if (_screens == null) {
                return false;
            }
            if (!IsOn ()) {
                return false;
            }
            if (!_screens.AreOn ()) {
                return false;
            }
            return true;
        }


        //-----------------------------------------------------------------------
        public FourCharId GetCurrentScreen () {
            // Returns FourCharId.NotSet instead of asserting when no Screens object is set; the
            // two methods below follow the same rule.
            if (_screens == null) {
                return FourCharId.NotSet;
            }
            return _screens.GetCurrentScreen ();
        }


        //-----------------------------------------------------------------------
        public FourCharId GetPreviousScreen () {
            if (_screens == null) {
                return FourCharId.NotSet;
            }
            return _screens.GetPreviousScreen ();
        }


        //-----------------------------------------------------------------------
        public FourCharId GetFromScreen () {
            if (_screens == null) {
                return FourCharId.NotSet;
            }
            return _screens.GetFromScreen ();
        }


        //-----------------------------------------------------------------------
        public void GotoScreen (FourCharId screenId, object extraData = null) {
            // Requires screens to be set; extraData is passed through untouched.
            GetScreens ().GotoScreen (screenId, extraData);
        }


        //-----------------------------------------------------------------------
        public void StartOrGotoScreen (FourCharId screenId) {
            // Uses GotoScreen when screens are already running and otherwise starts them at the
            // given screen, so a caller need not know which state applies.
            if (AreScreensOn ()) {
                GetScreens ().GotoScreen (screenId);
            } else {
                StartScreensAtScreen (screenId);
            }
        }


        //-----------------------------------------------------------------------
        public void GoBackToPreviousScreen () {
            GetScreens ().GoBack ();
        }


        //-----------------------------------------------------------------------
        public void ReloadCurrentScreen () {
            GetScreens ().ReloadCurrentScreen ();
        }


        //-----------------------------------------------------------------------
        public bool IsAtScreen (FourCharId screenNum, bool allowPopups = true) {
            // False when screens are missing, the id is not set, or the manager is off. With
            // allowPopups false, an open popup also gives false, so it counts as not being at the
            // screen.
            if (_screens == null) {
                return false;
            }
            if (!screenNum.IsSet ()) {
                return false;
            }
            if (!_isOn) {
                return false;
            }

            if (!allowPopups) {
                if (PopupIsOn ()) {
                    return false;
                }
            }
            if (_screens.GetCurrentScreen () != screenNum) {
                return false;
            }

            return true;
        }

        //-----------------------------------------------------------------------
        public void EndScreens (sbyte shutdownMWin = -1) {
            // Requires screens to be set; shutdownMWin is passed through unchanged.
            GetScreens ().End (shutdownMWin);
        }

        //-----------------------------------------------------------------------
        public Program.Layout GetScreenLayout () {
            // Changes only through SetScreenLayout, which UpdateOrientation calls once the manager
            // is on.
            return _screenLayout;
        }

        //-----------------------------------------------------------------------
        public bool IsKeyboardInputAllowed () {
            return _allowKeyboardInput;
        }


        //-----------------------------------------------------------------------
        public void Show () {
            _isShown = true;
        }


        //-----------------------------------------------------------------------
        public void Hide () {
            _isShown = false;
        }


        //-----------------------------------------------------------------------
        public void CropButtonsWhenRendering (bool crop) {
            _cropButtonsWhenRendering = crop;
        }


        //-----------------------------------------------------------------------
        public bool ShouldCropButtonsWhenRendering () {
            return _cropButtonsWhenRendering;
        }


        //-----------------------------------------------------------------------
        public void SetMainUseAutoResize (bool useAutoResize = true) {
            // UpdateLayoutSettings reads this through GetMainAutoResizeScaleX, so it must run
            // again after a change here for the effective layout sizes to follow.
            _mainAutoResizeWindows = useAutoResize;
        }


        //-----------------------------------------------------------------------
        public bool IsMainAutoResizeOn () {
            return _mainAutoResizeWindows;
        }


        //-----------------------------------------------------------------------
        public float GetMainAutoResizeScaleX () {
            // With auto-resize on and a widescreen ratio of 1.25, the factor is 1.25, so a width
            // of 40 scales to 50; with auto-resize off the factor is 1.
            if (!_mainAutoResizeWindows) {
                return 1.0f;
            }
            return _window._xWidescreenRatio;
        }


        //-----------------------------------------------------------------------
        public float GetMainAutoResizeTextScaleY () {
            // Vertical text counterpart, taken from the window's narrow-screen ratio for the GUI,
            // or 1 when auto-resize is off.
            if (!_mainAutoResizeWindows) {
                return 1.0f;
            }
            return _window._yNarrowscreenRatioForGUI;
        }


        //-----------------------------------------------------------------------
        public float CalcWidth (float w) {
            // Applies the same factor as GetMainAutoResizeScaleX to one width: 100 with a ratio of
            // 1.2 gives 120, and with auto-resize off the width comes back unchanged.
            if (!_mainAutoResizeWindows) {
                return w;
            }
            return w * _window._xWidescreenRatio;
        }


        //-----------------------------------------------------------------------
        public bool ShouldBounceButtons () {
            return _bounceButtons;
        }


        //-----------------------------------------------------------------------
        public bool IsControllerActive () {
            return _controllerIsActive;
        }


        //-----------------------------------------------------------------------
        private void VirtualSizeChangedCB (Engine.Window window) {
            // Every layout slot gets the new size before the desktop is told, so the desktop sees
            // the updated sizes.
            for (var i = 0; i < 5; i++) {
                _screenSizes[i] = new Vector2 (window.VirtualSize.W, window.VirtualSize.H);
            }
            _desktop.VirtualSizeChanged ();
        }


        //-----------------------------------------------------------------------
        public bool CreateGraphics () {
            // Nothing is created while the manager is off, and that counts as success. Each step
            // runs even when an earlier one failed, so one failing resource does not stop the
            // rest; the result is false if any step failed.
            if (!IsOn ()) {
                return true;
            }
            var ok = true;
            if (!Log.CheckOk (_textures.CreateTextures (), "Could not load textures")) {
                ok = false;
            }

            if (!Log.CheckOk (_fonts.CreateGraphics (), "Could not load fonts")) {
                ok = false;
            }

            if (_desktop != null) {
                if (!_desktop.CreateGraphics ()) {
                    ok = false;
                }
            }

            // The background image is handled last, after textures, fonts and the desktop.
            if (!CreateBgClearImage ()) {
                ok = false;
            }

            return ok;
        }

        //-----------------------------------------------------------------------
        private bool CreateBgClearImage () {
            // Any clear method other than the background image frees a loaded background texture
            // and succeeds.
            if (_settings.ClearMethod != ClearMethod.ClearUsingBackgroundImage) {
                if (_bgTex != null) {
                    _bgTex.Destroy ();
                    _bgTex = null;
                }
                return true;
            }

            // A texture supplied in the settings takes precedence over the file name; it is only
            // positioned to fill the screen, and _bgTex is left as it is.
            if (_settings.BgTex != null) {
                _settings.BgTex.SetPositionToFillScreen ();
            } else {
                // The texture object is created once and reused by later loads.
                if (_bgTex == null) {
                    _bgTex = new Texture (_program, null, false);
                }

                // On a failed load the texture is dropped and the clear method falls back to
                // clearing the screen buffer.
                if (!_bgTex.Load (_settings.BgTexFilename, false, Texture.AlphaType.AllFull)) {
                    Log.Error ("Could not load background image: " + _settings.BgTexFilename);
                    _bgTex = null;
                    _settings.ClearMethod = ClearMethod.ClearScreenBuffer;
                    return false;
                }
                _bgTex.SetPositionToFillScreen ();
            }
            return true;
        }

        //-----------------------------------------------------------------------
        public void DestroyGraphics () {
            // Each resource is released only if it exists and, for textures and fonts, only if it
            // reports being loaded, so a repeat call finds nothing to release.
            if (_textures != null) {
                if (_textures.AreTexturesLoaded ()) {
                    _textures.DestroyTextures ();
                }
            }
            if (_fonts != null && _fonts.AreFontsLoaded ()) {
                _fonts.DestroyGraphics ();
            }
            if (_desktop != null) {
                _desktop.DestroyGraphics ();
            }
            if (_bgTex != null) {
                _bgTex.Destroy ();
                _bgTex = null;
            }
        }

        //-----------------------------------------------------------------------
        private void SetupStandardSettings (bool all) {
            // Builds the base settings. With all true, the global flags, clear method, title bar
            // heights and default button sizes are reset too; with false, only the remaining
            // values are rewritten, many of them derived from _stdW, _stdH and the standard
            // margins. UpdateLayoutSettings then rebuilds the effective copies.
            if (all) {
                _settings.RenderControlledFromMain = true;
                _settings.TickControlledFromMain = true;
                _settings.MouseInputControlledFromMain = true;
                _settings.KeyInputControlledFromMain = true;
                _settings.ActivateCollectionsOnMouseOver = 1;
                _settings.ActivateWindowsOnMouseOver = true;
                _settings.ClearMethod = ClearMethod.DontClearScreen;
                _settings.BgTexFilename = null;
                _settings.PanelsDisplayFullBox = false;
                _settings.PanelsDifferentIfHighlighted = false;
                _settings.PanelsShowSelectedBackOnly = false;
                _settings.DisabledButtonFontTransparencyMult = 1.0f;
            }

            _settings.ShrinkTexts = true;

            if (Platform.IsDesktop ()) {
                _settings.ChoiceHighlightType = 2;  // line under highlighted text
            } else {
                _settings.ChoiceHighlightType = 0; // col behind highlighted text
            }

            // colourbuttongroup
            _settings.ColourBorderCol = Colour.DarkGray.Darken (0.3f);

            // tabpanel
            _settings.TabpanelAlternateRowBacks = true;
            _settings.TabpanelAllowSelection = true;
            _settings.TabpanelAutoCalcColumnWidths = true;
            _settings.TabpanelOneButtonBackPerLine = true;

            // match2/BrightPie/pie buttons
            _settings.PieShowPart = true;
            _settings.PieShowFull = true;
            _settings.PieShowRim = true;
            _settings.PieBlendType = -1; //no blending
            _settings.PiePartCol = new ColourRGBA (Colour.WineA1,1.0f);
            _settings.PieFullCol = new ColourRGBA (Colour.GreenA1,1.0f);
            _settings.PieRimCol = new ColourRGBA (Colour.Black,1.0f);

            // graph button
            _settings.GraphStyle = GraphButton.Style.Lines;
            _settings.GraphDrawAxes = true;
            _settings.GraphDrawMarks = GraphButton.DrawMarksType.EndMarks;
            _settings.GraphShowBorders = true;
            _settings.GraphAxesCol = Colour.White2;
            _settings.GraphMarksCol = Colour.White2;
            _settings.GraphBorderCol = _settings.GraphAxesCol;
            _settings.GraphLine1Col = Colour.White;

            // Each array holds one value per layout slot, indexed the same way as
            // _settings.Layouts and _layoutSettings.
            var titleBarHeightByLayout = new float[5] {30,50,55,35,40};
            var titleBarTextSideMarginByLayout = new float[5] { 7,7,7,7,7 };
            var titleHideButtonWByLayout = new float[5] { 50, 140, 100, 90, 80};
            var titleHideButtonHByLayout = new float[5] { 22, 36, 50, 28, 33};
            var titleHideButtonMarginByLayout = new float[5] { 5, 6, 4, 7, 6};
            var defaultButtonWByLayout = new float[5] { 60, 100, 60, 60, 60};
            var defaultButtonHByLayout = new float[5] { 20, 45, 65, 25, 35};
            for (var i = 0; i < 5; i ++) {
                // Taken by ref, so every assignment below changes the stored element itself.
                ref LayoutSettings x = ref _settings.Layouts[i];
                if (all) {
                    // window
                    x.TitleBarHeight = titleBarHeightByLayout[i];
                    x.TitleTextSideMargin = titleBarTextSideMarginByLayout[i];
                    x.DefaultButtonW = defaultButtonWByLayout[i];
                    x.DefaultButtonH = defaultButtonHByLayout[i];
                }
                x.TitleHideButtonSize.X = titleHideButtonWByLayout[i];
                x.TitleHideButtonSize.Y = titleHideButtonHByLayout[i];
                x.TitleHideButtonMargins.X = titleHideButtonMarginByLayout[i];
                x.TitleHideButtonMargins.Y = 0;
                // Only slot 0 places the title hide button on the right; the other four slots
                // place it on the left.
                if (i == 0) {
                    x.TitleHideButtonOnRight = true;
                } else {
                    x.TitleHideButtonOnRight = false;
                }

                var windowCropXMarginByLayout = new float[5] {3, 3, 3, 3,3 };
                var windowCropYMarginByLayout = new float[5] {3, 6, 6, 3, 3 };
                var windowScrollVertBackWByLayout = new float[5] { 30, 20, 14, 4, 4};
                var windowScrollVertButtonWByLayout = new float[5] { 28, 20, 14, 4, 4};
                var windowScrollHorzBackHByLayout = new float[5] { 30, 20, 14, 4, 4};
                var windowScrollHorzButtonHByLayout = new float[5] { 28, 20, 14, 4, 4};
                x.WindowCropXMargin = windowCropXMarginByLayout[i];
                x.WindowCropYMargin = windowCropYMarginByLayout[i];
                x.WindowScrollVertBackW = windowScrollVertBackWByLayout[i];
                x.WindowScrollVertButtonW = windowScrollVertButtonWByLayout[i];
                x.WindowScrollHorzBackH = windowScrollHorzBackHByLayout[i];
                x.WindowScrollHorzButtonH = windowScrollHorzButtonHByLayout[i];

                // text
                x.TextXMargin = _stdXMargin;   // margin along the x axis
                x.TextXMarginPerc = 0;                 // extra margin along the x axis in percentage (based off its available pixel width)
                x.TextDoubleLineYMult = 10.0f;	
                                                       // panel text
                var panelTextXMarginByLayout = new float[5] { 3, 7, 4, 7, 6 };
                x.PanelTextXMargin = panelTextXMarginByLayout[i];	// margin along the x axis

                // arrow/arrowbutton
                x.ArrowXMargin = _stdXMargin;  // left and right margins
                x.ArrowW = _stdW;		// width of arrow/arrowbutton
                x.ArrowH = _stdH;		// height of arrow/arrowbutton

                // sbbutton
                x.SbButtonHorzMargin = _stdXMargin;    // margins
                x.SbButtonVertMargin = _stdYMargin;
                x.SbButtonHorzH = _stdH;					// size of arrow buttons
                // Slider lengths are twice the standard size: 24 with the default of 12.
                x.SbButtonHorzLength = _stdH * 2.0f;			// size of slider buttons
                x.SbButtonVertW = _stdW;					// size of arrow buttons
                x.SbButtonVertLength = _stdW * 2.0f;			// size of slider buttons
                // With _stdW at 12, this gives 12 × 5 / 4 = 15.
                x.SbButtonVertBackW = _stdW * 5.0f / 4.0f;			// size of slider background of scroll bar
                x.SbButtonHorzH = _stdH;							// size of scroll bar
                x.SbButtonVertMinH = 3;			// size of scroll bar

                x.ProgressBarXMargin = 1;		// margin
                x.ProgressBarYMargin = 1;		// margin

                // listbutton
                x.ListXMargin = _stdXMargin;		// margin to left and right of list box buttons
                x.ListButtonW = _stdW;			// width of the list box buttons
                x.ListButtonH = _stdH;			// height of the list box buttons

                // checkbutton
                x.CheckW = _stdW;		// width of check part
                x.CheckH = _stdH;		// height of check part
                // A quarter of the standard width: 3 with the default of 12.
                x.CheckTextXGap = _stdW / 4.0f;		// gap between check and text
                x.CheckXMargin = _stdXMargin;		// margin

                var choiceTextXMarginByLayout = new float[5] { 3, 6, 3, 6, 3 };
                x.ChoiceTextXMargin = choiceTextXMarginByLayout[i];  // margin for choice text

                // colour
                x.ColourXGap = 0;		// x gap between colours
                x.ColourYGap = 0;		// y gap between colours
                x.ColourXCenGap = 1;	// x gap between rows of colours
                x.ColourBorderW = 2; // colour box border
                x.ColourBorderH = 2; // colour box border
                x.ColourSideW = 12f;			// width of side buttons
                x.ColourSideButtonH = 4.0f;	// height of side buttons

                // script button
                var scriptTextXMarginByLayout = new float[5] { 5,12,8,8,5 };
                var scriptTextYMarginByLayout = new float[5] { 5,8,5,5,5 };
                x.ScriptTextXMargin = scriptTextXMarginByLayout[i];
                x.ScriptTextYMargin = scriptTextYMarginByLayout[i];

                // tabpanel
                var tabpanelHeadingHByLayout = new float[5] { 20,22,36,25,25 };
                x.TabpanelHeadingH = tabpanelHeadingHByLayout[i];		// heading button's height
                x.TabpanelVerticalDividerW = 1;	// thickness
                x.TabpanelVerticalDividerTopMargin = 1;	// in pixels
                x.TabpanelVerticalDividerBottomMargin = 0;	// in pixels
                // because we make the last row's bottom edge overlap the bottom of the
                // tabpanel, we can set DividerBottomMargin to zero without worry of it
                // covering up the bottom-most row (which we would get if DividerTopMargin
                // and DividerBottomMargin were set to zero)

                // pie button
                x.PieBorderPerc = 0.0f;
                x.PieRimPerc = 0.05f;

                // Graph button
                x.GraphOuterSpacing = 1.0f;
                x.GraphBorderLineThickness = 1.0f; // pixels
                x.GraphLineThickness = 4.0f; // pixels
                x.GraphAxisThickness = 2.0f; // pixels
                x.GraphMarkThickness = 2.0f; // pixels
                x.GraphMarkLength = 5.0f; // pixels

                // rangebutton
                x.RangeButtonMainW = x.SbButtonHorzLength / 3.0f;
                x.RangeButtonSideW = x.RangeButtonMainW;
                x.RangeButtonTotalW = x.RangeButtonMainW + (x.RangeButtonSideW * 2.0f);

                var frameHeadingHByLayout = new float[5] { 30,30,45,25,30 };
                var frameCloseButtonWByLayout = new float[5] { 30,30,60,25,40 };
                var frameCloseButtonMarginXByLayout = new float[5] { 3,0,4,0,0 };
                var frameCloseButtonMarginYByLayout = new float[5] { 5,0,5,0,0 };
                x.FrameHeadingH = frameHeadingHByLayout[i];
                x.FrameCloseButtonW = frameCloseButtonWByLayout[i];
                x.FrameCloseButtonMarginX = frameCloseButtonMarginXByLayout[i];
                x.FrameCloseButtonMarginY = frameCloseButtonMarginYByLayout[i];
            }

            // Must run after the base values change, since _layoutSettings holds separately built
            // objects that are not updated otherwise.
            UpdateLayoutSettings ();
        }
        //-----------------------------------------------------------------------
        private void SetStandardButtonsWidthAndHeightAndMargins (float width, float height, float xmargin, float ymargin) {
            // Width and height change only when positive, and the margins only when zero or more,
            // so a negative argument such as IgnoreParameter keeps the current value. The derived
            // sizes are then recomputed with all set to false, which keeps title bar heights and
            // default button sizes.
            if (width > 0) {
                _stdW = width;
            }
            if (height > 0) {
                _stdH = height;
            }
            if (xmargin >= 0) {
                _stdXMargin = xmargin;
            }
            if (ymargin >= 0) {
                _stdYMargin = ymargin;
            }
            SetupStandardSettings (false);
        }

        //-----------------------------------------------------------------------
        private void SetControlledFromMainSettings (bool renderContolledFromMain, bool tickControlledFromMain,
                bool mouseInputControlledFromMain, bool keyInputControlledFromMain) {
            // Sets the four controlled-from-main flags together; unlike SetupStandardSettings, it
            // resets nothing else.
            _settings.RenderControlledFromMain = renderContolledFromMain;
            _settings.TickControlledFromMain = tickControlledFromMain;
            _settings.MouseInputControlledFromMain = mouseInputControlledFromMain;
            _settings.KeyInputControlledFromMain = keyInputControlledFromMain;
        }

        //-----------------------------------------------------------------------
        public LayoutSettings GetLayoutSettings () {
            // Returns the effective settings for the current layout, including any auto-resize
            // scaling; the unscaled originals stay in _settings.Layouts.
            return _layoutSettings[(int)_screenLayout];
        }

        //-----------------------------------------------------------------------
        public void SetClearMethod (ClearMethod method, string imageFileName = null) {
            // A null or empty file name for the background method is rejected and nothing changes.
            // A missing file logs an error, switches to clearing the screen buffer and returns.
            // Any other method frees a loaded background texture. Every path that reaches the end
            // stores the requested method last.
            if (method == ClearMethod.ClearUsingBackgroundImage) {
                if (!Log.CheckOk (!string.IsNullOrEmpty (imageFileName), "Background image file name not ok")) {
                    return;
                }
                if (File.Exists (imageFileName, false)) {
                    // The image is loaded now only when the UI is on and either a texture is
                    // already loaded, the clear method is not yet the background image, or the
                    // file name changed. Otherwise only the name is stored, and the clear method
                    // is set at the end; CreateGraphics picks the image up later.
                    if (_isOn
                            && ((_bgTex != null && _bgTex.IsOk ())
                            || _settings.ClearMethod != ClearMethod.ClearUsingBackgroundImage
                            || !imageFileName.Is (_settings.BgTexFilename))) {
                        _settings.ClearMethod = ClearMethod.ClearUsingBackgroundImage;
                        _settings.BgTexFilename = imageFileName;
                        // CreateBgClearImage reads the clear method and file name set just above,
                        // so they must be stored before it runs.
                        CreateBgClearImage ();
                    } else {
                        _settings.BgTexFilename = imageFileName;
                    }
                } else {
                    Log.Error ("Background image file does not exist: " + imageFileName);
                    _settings.ClearMethod = ClearMethod.ClearScreenBuffer;
                    return;
                }
            } else {
                if (_bgTex != null) {
                    _bgTex.Destroy ();
                    _bgTex = null;
                }
            }
            _settings.ClearMethod = method;
        }

        //-----------------------------------------------------------------------
        private void BounceButtons (bool bounce) {
            _bounceButtons = bounce;
        }

        //-----------------------------------------------------------------------
        public Desktop GetDesktop () {
            return _desktop;
        }

        //-----------------------------------------------------------------------
        public ScreenFade GetScreenFade () {
            return _screenFade;
        }

        //-----------------------------------------------------------------------
        internal Textures GetTextures () {
            return _textures;
        }

        //-----------------------------------------------------------------------
        public Fonts GetFonts () {
            return _fonts;
        }

        //-----------------------------------------------------------------------
        public bool Startup (bool loadResourcesIfNeeded = true) {
            // Calling this while already on logs an error and runs a full Shutdown first, so
            // startup always begins from the off state. Graphics are created only when asked and
            // when a graphics device exists that is not disposed; a failure is logged, but Startup
            // still returns true. UpdateOrientation comes last because it does nothing while the
            // manager is off.
            if (_isOn) {
                Log.Error ("MWin already on");
                Shutdown ();
            }
            _isOn = true;
            _allowInput = true;

            if (loadResourcesIfNeeded && _program.GraphicsDevice != null && !_program.GraphicsDevice.IsDisposed) {
                if (!CreateGraphics ()) {
                    Log.Error ("Could not create graphics");
                }
            }
            UpdateOrientation ();
            return true;
        }

        //-----------------------------------------------------------------------
        public bool Shutdown () {
            // Tears down in order: active frame, any open popup, all desktop collections, then
            // graphics. A call while already off is logged, but the teardown still runs, and the
            // result is true in every case.
            TurnOffActiveFrame ();
            if (PopupIsOn ()) {
                PopupTurnOff ();
            }
            if (_desktop != null) {
                _desktop.RemoveAllCollections ();
            }
            if (!_isOn) {
                Log.Error ("MWin not on");
            }
            DestroyGraphics ();
            _isOn = false;
            // The queue count is cleared and the mouse position is set outside the screen before
            // RenderNeeded is called.
            _numQueueEntries = 0;

            _mousePos = new Vector2 (-1, -1);
            RenderNeeded ();
            return true;
        }

        //-----------------------------------------------------------------------
        public bool IsOn () {
            return _isOn;
        }


        //-----------------------------------------------------------------------
        public void AllowInput (bool allowInput) {
            // Disallowing twice in a row is logged as an error, though the flag is still written;
            // allowing input is never logged.
            if (allowInput == false && _allowInput == false) {
                Log.Error ("Already disallowed.");
            }
            _allowInput = allowInput;
        }

        //-----------------------------------------------------------------------
        public void AllowKeyboardInput (bool allowKeyboardInput) {
            _allowKeyboardInput = allowKeyboardInput;
        }


        //-----------------------------------------------------------------------
        public void WindowWasResized () {
            // Resize and orientation changes both just re-run UpdateOrientation, which ignores
            // them while the manager is off.
            UpdateOrientation ();
        }

        //-----------------------------------------------------------------------
        public void OrientationWasChanged () {
            UpdateOrientation ();
        }

        //-----------------------------------------------------------------------
        public void UpdateOrientation () {
            // Does nothing while off. Desktop platforms always get the Desktop layout, whatever
            // the orientation; tablets and all other devices choose portrait or landscape from the
            // program's orientation, with upside-down portrait counted as portrait.
            if (!IsOn ()) {
                return;
            }
            if (Platform.IsDesktop ()) {
                SetScreenLayout (Program.Layout.Desktop);
            } else if (Platform.IsTablet ()) {
                if (_program.IsOrientationPortraitOrPortraitUpsideDown ()) {
                    SetScreenLayout (Program.Layout.TabletPortrait);
                } else {
                    SetScreenLayout (Program.Layout.TabletLandscape);
                }
            } else //phone
              {
                if (_program.IsOrientationPortraitOrPortraitUpsideDown ()) {
                    SetScreenLayout (Program.Layout.PhonePortrait);
                } else {
                    SetScreenLayout (Program.Layout.PhoneLandscape);
                }
            }
        }

        //-----------------------------------------------------------------------
        private void SetScreenLayout (Program.Layout layout) {
            // Popup button sizes and the effective layout settings are refreshed before the layout
            // value itself changes.
            PopupInitButtonSizes ();
            UpdateLayoutSettings ();
            // The active collection is deactivated around the switch, every desktop collection is
            // given the new layout, and the same collection is activated again afterwards.
            Collection oldActiveColl = null;
            if (_desktop != null && _desktop.GetActiveCollection () != null) {
                oldActiveColl = _desktop.GetActiveCollection ();
                oldActiveColl.Deactivate ();
            }

            _screenLayout = layout;
            if (_desktop != null) {
                foreach (var c in _desktop._collections) {
                    c.SetScreenLayout (_screenLayout);
                }

                if (oldActiveColl != null) {
                    oldActiveColl.Activate ();
                }
            }
        }

        //-----------------------------------------------------------------------
        public void UpdateLayoutSettings ()  // called after changing standard sizes, or if we are changing the screen size
        {
            // Rebuilds all five effective entries from _settings.Layouts, each as a fresh object
            // filled by DuckCopyShallowSlow. When the auto-resize factor is 1, the copy is used
            // unscaled; otherwise only horizontal measures such as widths, x margins and x gaps
            // are multiplied, while heights and y margins stay as they are.
            for (var i = 0; i < 5; i++) {
                _layoutSettings[i] = new LayoutSettings ();
                Utilities.DuckCopyShallowSlow (_layoutSettings[i], _settings.Layouts[i]);
                // The factor is the same for every entry; a ratio of 1.25 turns a TextXMargin of 3
                // into 3.75.
                var mult = GetMainAutoResizeScaleX ();
                if (mult == 1.0f) {
                    continue;
                }
                _layoutSettings[i].TitleTextSideMargin *= mult;
                _layoutSettings[i].TitleHideButtonMargins.X *= mult;
                _layoutSettings[i].WindowScrollVertBackW *= mult;
                _layoutSettings[i].WindowScrollVertButtonW *= mult;
                _layoutSettings[i].TextXMargin *= mult;
                _layoutSettings[i].PanelTextXMargin *= mult;
                _layoutSettings[i].ArrowW *= mult;
                _layoutSettings[i].ArrowXMargin *= mult;
                _layoutSettings[i].SbButtonVertW *= mult;
                _layoutSettings[i].SbButtonVertBackW *= mult;
                _layoutSettings[i].ListButtonW *= mult;
                _layoutSettings[i].ListXMargin *= mult;
                _layoutSettings[i].CheckW *= mult;
                _layoutSettings[i].CheckTextXGap *= mult;
                _layoutSettings[i].CheckXMargin *= mult;
                _layoutSettings[i].ChoiceTextXMargin *= mult;
                _layoutSettings[i].ScriptTextXMargin *= mult;
                _layoutSettings[i].TabpanelVerticalDividerW *= mult;
                _layoutSettings[i].RangeButtonMainW *= mult;
                _layoutSettings[i].RangeButtonSideW *= mult;
                // Scaling the total along with both parts keeps it equal to the main width plus
                // twice the side width.
                _layoutSettings[i].RangeButtonTotalW *= mult;
                _layoutSettings[i].ColourXGap *= mult;
                _layoutSettings[i].ColourXCenGap *= mult;
                // This border is rounded back to a whole number after scaling, using the default
                // round-half-to-even of Math.Round: a factor of 1.25 gives 2.5, which rounds to 2,
                // while a factor of 1.5 gives 3.
                _layoutSettings[i].ColourBorderW = (int)Math.Round (mult * _layoutSettings[i].ColourBorderW);
                _layoutSettings[i].ColourSideW *= mult;
                _layoutSettings[i].FrameCloseButtonW *= mult;
                _layoutSettings[i].FrameCloseButtonMarginX *= mult;
            }
        }
    }
}

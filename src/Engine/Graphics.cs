/*
 * Wraps the graphics device state used for sprite-batch and BasicEffect rendering. It keeps shadow
 * flags for lighting, depth, culling, blending and cropping, and pushes them into the device or
 * the effect when they change. Drawing is bracketed by BeginRendering and EndRendering; blend and
 * crop changes made while a batch is open end and restart the batch, because SpriteBatch reads its
 * blend, sampler, depth and rasterizer states only at Begin. Projection, view and world matrices
 * are cached in fields, copied into BasicEffect, and saved on stacks around 2D rendering. Viewport
 * helpers track a full-screen and a current viewport and their ratios to the window;
 * SetupFor2DRender bundles these steps into a disposable scope.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework;

namespace Engine
{
    /// <summary>
    /// The constructor subscribes to the program's content load and unload events. On unload the
    /// BasicEffect reference is dropped; on load it is recreated and refilled from the cached
    /// matrices. Initialise must run after construction to create the SpriteBatch that
    /// BeginRendering uses.
    /// </summary>
    public class Graphics
    {
        private Program _program;
        private Window _window;

        /// <summary>
        /// Created in Initialise from the program's GraphicsDevice. BeginRendering and EndRendering
        /// both call into it, so they need Initialise to have run first.
        /// </summary>
        private SpriteBatch _spriteBatch;
        /// <summary>
        /// Null whenever there is no usable device, and after content unload. Every write to the
        /// effect in this class is guarded by a null check or by MatricesEnsureBasicEffectOk. The
        /// fields hold the real state and are copied in again whenever the effect is recreated.
        /// </summary>
        internal BasicEffect _basicEffect;

        /// <summary>
        /// When false, TurnOnDepthBuffer and TurnOffDepthBuffer return at once, so _depthBufferOn
        /// and the device state stay where UseDepthBuffer left them.
        /// </summary>
        private bool _useDepthBuffer;   // Use this to disable the Depth Buffer completely
        private bool _lightingOn;
        private bool _depthBufferOn;
        /// <summary>
        /// Together with _polygonOrderNormal and _cropOn, this selects one of the six prebuilt
        /// rasterizer states in UpdateCurrentRasterizerState.
        /// </summary>
        private bool _twoSidedOn;       // (Normal Graphics Culling)
        private bool _polygonOrderNormal;

        private Color _bgColor;

        /// <summary>
        /// Six rasterizer states are built once and only swapped, never changed. The CropOn
        /// variants enable the scissor test, so the rectangle BeginRendering puts on the device
        /// takes effect. Normal order culls counter-clockwise faces, reverse order culls clockwise
        /// faces, and two-sided culls none.
        /// </summary>
        private readonly Microsoft.Xna.Framework.Graphics.RasterizerState _rsCropOffPolyOrderNormal =
            new Microsoft.Xna.Framework.Graphics.RasterizerState { CullMode = Microsoft.Xna.Framework.Graphics.CullMode.CullCounterClockwiseFace };

        private readonly Microsoft.Xna.Framework.Graphics.RasterizerState _rsCropOffPolyOrderReverse =
            new Microsoft.Xna.Framework.Graphics.RasterizerState { CullMode = Microsoft.Xna.Framework.Graphics.CullMode.CullClockwiseFace };

        private readonly Microsoft.Xna.Framework.Graphics.RasterizerState _rsCropOffTwoSidedPolys =
            new Microsoft.Xna.Framework.Graphics.RasterizerState { CullMode = Microsoft.Xna.Framework.Graphics.CullMode.None };

        private readonly Microsoft.Xna.Framework.Graphics.RasterizerState _rsCropOnPolyOrderNormal =
            new Microsoft.Xna.Framework.Graphics.RasterizerState { ScissorTestEnable = true,
                CullMode = Microsoft.Xna.Framework.Graphics.CullMode.CullCounterClockwiseFace };

        private readonly Microsoft.Xna.Framework.Graphics.RasterizerState _rsCropOnPolyOrderReverse =
            new Microsoft.Xna.Framework.Graphics.RasterizerState { ScissorTestEnable = true,
                CullMode = Microsoft.Xna.Framework.Graphics.CullMode.CullClockwiseFace };

        private readonly Microsoft.Xna.Framework.Graphics.RasterizerState _rsCropOnTwoSidedPolys =
            new Microsoft.Xna.Framework.Graphics.RasterizerState { ScissorTestEnable = true,
                CullMode = Microsoft.Xna.Framework.Graphics.CullMode.None };

        /// <summary>
        /// Passed to SpriteBatch.Begin. It starts as DepthStencilState.None; TurnOnDepthBuffer and
        /// TurnOffDepthBuffer set it to null and write the device's DepthStencilState directly
        /// instead.
        /// </summary>
        private Microsoft.Xna.Framework.Graphics.DepthStencilState _depthStencilState = DepthStencilState.None;

        private Microsoft.Xna.Framework.Graphics.RasterizerState _rasterizerState;

        /// <summary>
        /// True from BeginRendering until EndRendering. Blending, crop and 2D preparation calls
        /// check it to decide whether the open batch must be ended and restarted, or whether the
        /// call must be refused.
        /// </summary>
        private bool _rendering;

        /// <summary>
        /// Equals the number of BlendStateType members (0 through 36). It sizes the _blendStates
        /// cache and is the exclusive upper bound that EnableBlendingType checks.
        /// </summary>
        private const int NUM_BLEND_STATES = 37;

        /// <summary>
        /// Degrees-to-radians factor, pi divided by 180; for example 45 degrees times 0.017453292
        /// gives about 0.7854 radians.
        /// </summary>
        private const float RADIAN_FACTOR = 0.017453292f;

        /// <summary>
        /// Each name gives the source blend factor, then the destination factor, as mapped in
        /// GetBlendState. The numeric value is the slot index in _blendStates.
        /// </summary>
        public enum BlendStateType
        {
            SourceAlpha_InverseSourceAlpha,             // [0]
            SourceAlpha_SourceAlpha,                    // [1]
            SourceAlpha_DestinationColor,               // [2]
            One_SourceAlpha,                            // [3]
            SourceColor_SourceAlpha,                    // [4]
            SourceColor_InverseSourceColor,             // [5]
            InverseSourceColor_InverseSourceColor,      // [6]
            One_InverseSourceAlpha,                     // [7]
            SourceAlpha_One,                            // [8]
            SourceColor_InverseSourceAlpha,             // [9]
            One_One,                                    // [10]
            InverseSourceAlpha_One,                     // [11]
            InverseSourceColor_One,                     // [12]
            SourceColor_One,                            // [13]
            Zero_InverseSourceColor,                    // [14]
            InverseSourceAlpha_SourceAlpha,             // [15]
            SourceColor_One_Repeated,                   // [16]
            One_InverseSourceColor,                     // [17]
            SourceAlpha_SourceColor,                    // [18]

            SourceAlpha_InverseDestinationColor,        // [19]
            SourceAlpha_DestinationAlpha,               // [20]
            SourceAlpha_InverseDestinationAlpha,        // [21]
            SourceAlpha_SourceAlphaSaturation,          // [22]

            InverseDestinationAlpha_InverseSourceAlpha, // [23] idalpha_isalpha
            InverseDestinationAlpha_SourceAlpha,        // [24] idalpha_salpha
            InverseDestinationAlpha_One,                // [25] idalpha_one
            InverseDestinationAlpha_SourceColor,        // [26] idalpha_scolor
            InverseDestinationAlpha_InverseSourceColor, // [27] idalpha_iscolor
            InverseDestinationAlpha_DestinationColor,   // [28] idalpha_dcolor
            InverseDestinationAlpha_InverseDestinationColor, // [29] idalpha_idcolor
            InverseDestinationAlpha_DestinationAlpha,   // [30] idalpha_dalpha
            InverseDestinationAlpha_InverseDestinationAlpha, // [31] idalpha_idalpha
            InverseDestinationAlpha_Zero,               // [32] idalpha_zero

            DestinationColour_One,                      // [33] Mono blend type.
            InverseDestinationColour_SourceColor,       // [34] Mono blend type.
            SourceAlphaSaturate_InverseSourceAlpha,     // [35] Mono blend type.
            InverseDestinationColour_InverseSourceColor,// [36] Mono blend type.
        };

        /// <summary>
        /// Lazily filled cache indexed by BlendStateType. A slot stays null until
        /// EnableBlendingType first selects that type, and is then reused on every later Begin.
        /// </summary>
        private Microsoft.Xna.Framework.Graphics.BlendState[] _blendStates;
        private BlendStateType _blendTypeIndex;
        private bool _blendingOn;

        /// <summary>
        /// These fields are static, so the one saved blending state in SaveOrRestoreBlendingState
        /// is shared by every Graphics instance and only one save can be outstanding at a time. The
        /// nullable time throttles the invalid-type note.
        /// </summary>
        private static DateTime? _enableBlendingTypeNoteTime = null;
        private static bool _sbsIsSaved = false;
        private static bool _sbsBlendingWasOn = false;
        private static BlendStateType _sbsBlendTypeIndex;

        /// <summary>
        /// _scissorRectangleForCrop is the rounded crop area from DoCrop. _scissorRectanglePreCrop
        /// holds the device scissor captured in BeginRendering, so EndRendering can put it back.
        /// </summary>
        private bool _cropOn;
        private bool _cropRenderingWasOn;
        private Microsoft.Xna.Framework.Rectangle _scissorRectanglePreCrop;
        private Microsoft.Xna.Framework.Rectangle _scissorRectangleForCrop;

        /// <summary>
        /// Full-screen black texture for DimScreen. It is created on demand and destroyed by
        /// EndScreenDimming.
        /// </summary>
        private Texture _dimTex;

        /// <summary>
        /// Throttles the disposed-SpriteBatch error in BeginRendering to at most one message every
        /// five seconds.
        /// </summary>
        private DateTime _lastErrorTime = DateTime.MinValue;

        /// <summary>
        /// Fills the material and light fields with defaults only; nothing reaches the effect here,
        /// because the constructor calls this before any device exists. LightsUpdateBasicEffect
        /// copies these values once an effect is created.
        /// </summary>
        private void LightsInit()
        {
            _ambientColour = new Vector3(0.25f);

            _diffuseColour = new Vector3(1.0f);
            _emmisiveColour = new Vector3(0.0f);
            _specularColour = new Vector3(1.0f);
            _specularPower = 16.0f;
            _alpha = 1.0f;

            _lightSystem = LightSystem.Directional;

            _directionalLight.Colour = new Vector3(0.8f);
            _directionalLight.Specular = new Vector3(0.0f);
            _directionalLight.Dir = new Vector3(0.0f, 1.0f, 5.0f);
            // Dir is a field of a struct field, so Normalize changes it in place: (0, 1, 5) has
            // length about 5.099 and becomes about (0, 0.196, 0.981).
            _directionalLight.Dir.Normalize();

            for (int i = 0; i < MAX_POINT_LIGHTS; i++)
            {
                SetDefaultPointLightValues(ref _pointLights[i]);
                
                // This overrides the default position just set: light 0 ends at (0, 10, 10) and
                // light 1 at (-10, 10, 10).
                _pointLights[i].Pos = new Vector3(-10.0f * i, 10.0f, 10.0f);
            }
        }

        /// <summary>
        /// Copies the lighting flag, the cached material colours, specular power and alpha into the
        /// effect, then refreshes DirectionalLight0. It runs from SetupBasicEffect each time an
        /// effect is created or set up again.
        /// </summary>
        private void LightsUpdateBasicEffect()
        {
            if (_basicEffect == null)
                return;

            _basicEffect.LightingEnabled = _lightingOn;

            _basicEffect.AmbientLightColor = _ambientColour;
            _basicEffect.DiffuseColor = _diffuseColour;
            _basicEffect.EmissiveColor = _emmisiveColour;
            _basicEffect.SpecularColor = _specularColour;
            _basicEffect.SpecularPower = _specularPower;
            _basicEffect.Alpha = _alpha;

            // Set the direction light0 (black=off)
            UpdateDirectionalLight();
        }

        // Only used for 3D rendering.
        public const int MAX_POINT_LIGHTS = 2;

        /// <summary>
        /// SetDefaultPointLightValues stores POINT_RANGE_MAX as a new point light's Range.
        /// </summary>
        public const int DIRECTIONAL_RANGE_MAX = -1;
        public const int POINT_RANGE_MAX = -1;
        /// <summary>
        /// An array of structs, so each light is changed in place through its index;
        /// SetDefaultPointLightValues receives an element by ref.
        /// </summary>
        private PointLightInfo[] _pointLights = new PointLightInfo[MAX_POINT_LIGHTS];

        private Vector3 _ambientColour;

        private Vector3 _diffuseColour;
        private Vector3 _emmisiveColour;
        private Vector3 _specularColour;
        private float _specularPower;

        private float _alpha;

        /// <summary>
        /// SetLightSystem accepts only Directional and SinglePoint and logs any other value.
        /// </summary>
        public enum LightSystem { Directional, SinglePoint, TwoPoints };
        private LightSystem _lightSystem;

        public struct DirectionalLightInfo
        {
            public Vector3 Colour;
            public Vector3 Specular;
            public Vector3 Dir;
        };
        /// <summary>
        /// A struct field, so the setters below write its members in place; UpdateDirectionalLight
        /// then copies it into the effect's DirectionalLight0.
        /// </summary>
        private DirectionalLightInfo _directionalLight;

        public struct PointLightInfo
        {
            public Vector3 Pos;
            public Vector3 Colour;
            public float AttenuationConstant;
            public float AttenuationLinear;
            public float AttenuationQuadratic;
            public float Range;
            public float Intensity;
        };

        /// <summary>
        /// About 1.84e19, the square root of Single.MaxValue.
        /// </summary>
        private readonly float MAX_LIGHT_RANGE = (float)System.Math.Sqrt(Single.MaxValue);

        /// <summary>
        /// Set by SetLightSystem: 1 for SinglePoint and 0 for Directional.
        /// </summary>
        private int _numPointLights;

        /// <summary>
        /// The perspective parameters are kept apart so any one can change and
        /// UpdateProjectionMatrix can rebuild the matrix. Degrees are kept for GetPerspectiveFOV,
        /// and radians are what the matrix builder takes.
        /// </summary>
        private float _perspectiveFov;
        private float _perspectiveFovInRadians;
        private float _perspectiveAspect; 
        private float _perspectiveNearPlane;
        private float _perspectiveFarPlane;

        /// <summary>
        /// Set by PrepareFor2D and cleared by RestoreAfter2D. The IfNeeded variants read it so that
        /// 2D preparation is not applied twice.
        /// </summary>
        private bool _2dPrepared;

        /// <summary>
        /// _currentMatrixStackLevel counts the entries pushed together onto the projection, view
        /// and world stacks. _currentTransformMatrixStackLevel counts entries on
        /// _transformMatrixStack. PushAllMatrices and PopAllMatrices log when the transform level
        /// is not 0.
        /// </summary>
        private int _currentMatrixStackLevel;
        private int _currentTransformMatrixStackLevel;

        /// <summary>
        /// _transformMatrix is what goes into BasicEffect.World. _inverseViewMatrix is recomputed
        /// on every view change for screen-point picking.
        /// </summary>
        private Matrix _projectionMatrix;
        private Matrix _viewMatrix;
        private Matrix _inverseViewMatrix;
        private Matrix _transformMatrix;
        private List<Matrix> _projMatrixStack = new List<Matrix>();
        private List<Matrix> _viewMatrixStack = new List<Matrix>();
        private List<Matrix> _worldMatrixStack = new List<Matrix>();
        private List<Matrix> _transformMatrixStack = new List<Matrix>();

        /// <summary>
        /// A single slot, so only the most recent PushPopMatricesAndLighting push is remembered for
        /// lighting, even though the matrix stacks themselves can nest.
        /// </summary>
        private bool _saveLightingState;

        /// <summary>
        /// _fullViewport covers the whole window and _viewport is the one in use. The public ratio
        /// fields compare _viewport with the window's virtual size. _saveViewport2 and
        /// _savedViewport2 form the one-slot save for SetViewportToFullScreenIfNeeded.
        /// </summary>
        private Viewport _fullViewport;
        public Viewport _viewport;
        public Vector2 _viewportRatio = Vector2.One;
        public Vector2 _viewportRatioInv = Vector2.One;
        private bool _viewportIsFullscreen;
        public Viewport _saveViewport2;
        public bool _savedViewport2;

        public SpriteBatch GetSpriteBatch() { return _spriteBatch; }

        /// <summary>
        /// Construction order matters. ViewportsInit needs _window. The blend cache must exist
        /// before EnableDefaultBlendingType indexes it. No device exists yet, so matrix and light
        /// calls here only fill fields, and the effect stays null until content loads.
        /// </summary>
        public Graphics(Program program)
        {
            _program = program;
            _window = program.GetWindow();

            // Misc init
            ViewportsInit();
            MatricesInit();

            _useDepthBuffer = true;
            _lightingOn     = true;
            _depthBufferOn  = true;
            _twoSidedOn     = false;
            _polygonOrderNormal = true;
            _bgColor        = Color.Black;

            _rendering      = false;

            _blendTypeIndex = BlendStateType.SourceAlpha_InverseSourceAlpha;
            _blendingOn     = false;

            _cropOn         = false;

            // Set up the blend state objects for later use.
            SetupBlendStates();
            // This leaves _blendingOn true with slot 0 cached. _rendering is still false, so no
            // batch restart happens.
            EnableDefaultBlendingType();

            // Lights defaults
            LightsInit();

            UpdateCurrentRasterizerState();

            // LoadContentEvents recreates the effect and UnloadContentEvents drops it, so device
            // loss and recovery follow the program's content cycle.
            _program.LoadContentEvents += LoadContentEvents;
            _program.UnloadContentEvents += UnloadContentEvents;
        }

        /// <summary>
        /// The finalizer only drops the effect reference through Destroy; it does not touch the
        /// device.
        /// </summary>
        ~Graphics()
        {
            Destroy();
        }

        /// <summary>
        /// A newly created effect is set up with vertex colours and lights but not with matrices,
        /// so the cached projection, view and world are copied in here. The method returns true
        /// even when no effect could be made.
        /// </summary>
        private bool LoadContentEvents()
        {
            if (MatricesEnsureBasicEffectOk())
            {
                _basicEffect.Projection = _projectionMatrix;
                _basicEffect.View = _viewMatrix;
                _basicEffect.World = _transformMatrix;
            }

            return true;
        }

        /// <summary>
        /// Forcing removal means the next matrix or setup call recreates the effect on the reloaded
        /// device instead of using one tied to unloaded content.
        /// </summary>
        private void UnloadContentEvents()
        {
            MatricesEnsureBasicEffectOk(true);
        }

        /// <summary>
        /// Needs _program.GraphicsDevice to exist. It creates the SpriteBatch and then applies the
        /// default state to the new device.
        /// </summary>
        internal void Initialise()
        {
            _spriteBatch = new SpriteBatch(_program.GraphicsDevice);

            SetDefaultSettings();
        }

        /// <summary>
        /// Resets flags, then drives each subsystem through its public switch so that both the
        /// flags and the device or effect end up in the default state.
        /// </summary>
        private void SetDefaultSettings()
        {
            ResetVariables();
            CreateBasicEffectIfNeeded(true);

            //
            // 3D
            //

            _useDepthBuffer = false;

            // Clearing the flag first makes the following TurnOnLighting write LightingEnabled =
            // true into the effect; both flag and effect end with lighting on.
            _lightingOn = false;
            TurnOnLighting();

            // With _useDepthBuffer now false, this writes DepthStencilState.None to the device and
            // leaves depth switching disabled, so later TurnOn and TurnOff depth calls return at
            // once.
            UseDepthBuffer(_useDepthBuffer);

            //
            // Render State
            //
            
            // The next 2 if-else statements enable default blending type and enable blending or disable blending with a minimum amount of work.
            if (_blendingOn)
            {
                // Clearing the flag first gets past EnableBlendingType's already-enabled return,
                // so the cache slot for the current type is filled if it is empty.
                _blendingOn = false;
                EnableBlendingType(_blendTypeIndex);
            }
            else
            {
                // Setting the flag first lets DisableBlending pass its _blendingOn guard. Since
                // _rendering was just reset to false, no batch restart happens.
                _blendingOn = true;
                DisableBlending();
            }

            UpdateCurrentRasterizerState();
        }

        /// <summary>
        /// Resets viewport and matrix bookkeeping and the lighting, depth, culling and rendering
        /// flags. Blending, crop and light colours are left as they are. The rasterizer choice is
        /// refreshed because the culling flags changed.
        /// </summary>
        private void ResetVariables()
        {
            ViewportsResetVariables();
            MatricesResetVariables();

            _lightingOn     = true;
            _depthBufferOn  = true;

            _twoSidedOn = false;
            _polygonOrderNormal = true;

            _rendering      = false;

            UpdateCurrentRasterizerState();
            CreateBasicEffectIfNeeded(true);
        }

        /// <summary>
        /// Returns true when an effect exists afterwards and false only when the device is missing,
        /// disposed or has lost content. With callSetupIfExists, an existing effect has its colour,
        /// texture and lighting settings applied again.
        /// </summary>
        private bool CreateBasicEffectIfNeeded(bool callSetupIfExists = false)
        {
            if (_basicEffect != null)
            {
                if (callSetupIfExists)
                    SetupBasicEffect();

                return true;
            }

            if (!IsGraphicsDeviceReady())
                return false;

            // From here because we have a device
            _basicEffect = new BasicEffect(_program.GraphicsDevice);
            SetupBasicEffect();

            return true;
        }

        /// <summary>
        /// The effect draws with vertex colours and no texture by default; SetBasicEffectTexture
        /// turns texturing on per use.
        /// </summary>
        private void SetupBasicEffect()
        {
            if (_basicEffect == null)
            {
                Log.ErrorDoesNotExist();
                return;
            }

            _basicEffect.VertexColorEnabled = true;
            _basicEffect.TextureEnabled = false;

            LightsUpdateBasicEffect();
        }

        /// <summary>
        /// A null texture goes through ClearBasicEffectTexture, so TextureEnabled is true only
        /// while a texture is set.
        /// </summary>
        internal void SetBasicEffectTexture(Texture2D texture)
        {
            if (_basicEffect == null)
                return;

            if (texture == null)
            {
                ClearBasicEffectTexture();
                return;
            }

            _basicEffect.TextureEnabled = true;
            _basicEffect.Texture = texture;
        }
        internal void ClearBasicEffectTexture()
        {
            if (_basicEffect == null)
                return;

            _basicEffect.TextureEnabled = false;
            _basicEffect.Texture = null;
        }

        public void ApplyBasicEffect()
        {
        }

        /// <summary>
        /// Two-sided takes precedence over polygon order, and crop picks the scissor-enabled
        /// family. For example, crop on, two-sided off and reversed order give
        /// _rsCropOnPolyOrderReverse. The chosen state reaches the device only at the next
        /// BeginRendering.
        /// </summary>
        private void UpdateCurrentRasterizerState()
        {
            if (_cropOn)
            {
                if (_twoSidedOn)
                    _rasterizerState = _rsCropOnTwoSidedPolys;
                else if (_polygonOrderNormal)
                    _rasterizerState = _rsCropOnPolyOrderNormal;
                else
                    _rasterizerState = _rsCropOnPolyOrderReverse;
            }
            else
            {
                if (_twoSidedOn)
                    _rasterizerState = _rsCropOffTwoSidedPolys;
                else if (_polygonOrderNormal)
                    _rasterizerState = _rsCropOffPolyOrderNormal;
                else
                    _rasterizerState = _rsCropOffPolyOrderReverse;
            }
        }

        internal void InitialisePostContentLoaded()
        {
        }

        public void SetClearColour(in ColourRGB col)
        {
            _bgColor = new Color(col.R, col.G, col.B);
        }
        /// <summary>
        /// The float Color constructor takes each channel in the 0 to 1 range and stores it as a
        /// byte; GetClearColour converts back.
        /// </summary>
        public void SetClearColour(float r, float g, float b)
        {
            _bgColor = new Color(r, g, b);
        }

        public ColourRGB GetClearColourCopy()
        {
            return _bgColor.ToColourRGB();
        }

        public void GetClearColour(out float r, out float g, out float b)
        {
            // Color's R, G and B are bytes, so they are divided by 255 to give the 0..1 units
            // SetClearColour takes.
            r = (float)(_bgColor.R / 255f);
            // For example, a stored byte of 51 gives 0.2.
            g = (float)(_bgColor.G / 255f);
            b = (float)(_bgColor.B / 255f);
        }

        /// <summary>
        /// With restoreClearColourAfterwards, the previous colour is saved as a Color and set back
        /// after the clear, so col is used for one clear only; otherwise col stays the clear colour
        /// for later ClearScreen calls.
        /// </summary>
        public void ClearScreen(in ColourRGB col, bool restoreClearColourAfterwards = false)
        {
            if (restoreClearColourAfterwards)
            {
                Color col2 = _bgColor;

                SetClearColour(col);

                ClearScreen();

                SetClearColour(col2.ToColourRGB());
            }
            else
            {
                SetClearColour(col);

                ClearScreen();
            }
        }

        /// <summary>
        /// The depth-and-colour path is taken only when depth use is allowed and depth is currently
        /// on; otherwise only the colour buffer is cleared with _bgColor.
        /// </summary>
        public void ClearScreen()
        {
            if (_useDepthBuffer && _depthBufferOn)
            {
                ClearScreenAndDepthBuffers();
            }
            else
            {
                ClearScreenBuffer();
            }
        }

        public void ClearScreenAndDepthBuffers()
        {
            Log.ErrorNotImplemented();
        }

        public void ClearScreenBuffer()
        {
            _program.GraphicsDevice.Clear(_bgColor);
        }

        public void ClearDepthBuffer()
        {
            Log.ErrorNotImplemented();
        }

        public void ForceClearDepthBuffer (bool showNotImplementedWarning)
        {
            if (showNotImplementedWarning)
                Log.WarningNotImplemented();
        }

        //
        public void UseDepthBuffer(bool useDepthBuffer)
        {
            //
            // Turn depth buffer of first in case use is off so that, when on we know we need to change...
            //
            if (!useDepthBuffer)
            {
                // Both flags are forced true so that TurnOffDepthBuffer passes its two guards and
                // writes DepthStencilState.None. Both are then set false, so later TurnOn and
                // TurnOff calls return at once.
                _useDepthBuffer = true;
                _depthBufferOn  = true;
                TurnOffDepthBuffer();

                _useDepthBuffer = false;
                _depthBufferOn  = false;
            }
            else
            {
                // _depthBufferOn is forced false so that TurnOnDepthBuffer passes its already-on
                // guard and writes DepthStencilState.Default to the device.
                _useDepthBuffer = true;
                _depthBufferOn  = false;
                TurnOnDepthBuffer();
            }
        }

        //
        public bool IsDepthBufferOn() { return _depthBufferOn; }

        //
        public void TurnOnDepthBuffer()
        {
            // This returns without any change when depth use is disabled or depth is already on,
            // so the device is written only on a real change.
            if (!_useDepthBuffer) return;
            if (_depthBufferOn) return;

            // The cached state for SpriteBatch.Begin is cleared, and the depth mode is written to
            // the device itself instead.
            _depthStencilState = null;

            // Before the device exists only the flag changes, so the state is tracked but not
            // applied.
            if (_program.GraphicsDevice != null)
                _program.GraphicsDevice.DepthStencilState = DepthStencilState.Default;

            _depthBufferOn = true;
        }

        //
        public void TurnOffDepthBuffer()
        {
            if (!_useDepthBuffer) return;
            if (!_depthBufferOn) return;

            _depthStencilState = null;
            if (_program.GraphicsDevice != null)
                _program.GraphicsDevice.DepthStencilState = DepthStencilState.None;

            _depthBufferOn = false;
        }

        /// <summary>
        /// Returns true only when this call turned depth off, so the caller knows whether to call
        /// TurnOnDepthBuffer afterwards.
        /// </summary>
        public bool TurnOffDepthBufferIfNeeded()
        {
            if (!_useDepthBuffer || !_depthBufferOn) return false;
            
            TurnOffDepthBuffer();
            return true;
        }

        /// <summary>
        /// Every slot starts null; EnableBlendingType fills a slot on first use of its type.
        /// </summary>
        private void SetupBlendStates()
        {
            _blendStates = new Microsoft.Xna.Framework.Graphics.BlendState[NUM_BLEND_STATES];
        }

        // 
        public Microsoft.Xna.Framework.Graphics.BlendState GetBlendState(BlendStateType type)
        {
            // Builds a new BlendState for the type, using the same source and destination factors
            // for colour and alpha with the Add function. The result is not cached here;
            // EnableBlendingType stores it in _blendStates.
            Microsoft.Xna.Framework.Graphics.Blend sourceBlend;
            Microsoft.Xna.Framework.Graphics.Blend destinationBlend;

            switch (type)
            {
                case BlendStateType.SourceAlpha_InverseSourceAlpha:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseSourceAlpha;
                    break;

                case BlendStateType.SourceAlpha_SourceAlpha:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceAlpha;
                    break;

                case BlendStateType.SourceAlpha_DestinationColor:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.DestinationColor;
                    break;

                case BlendStateType.One_SourceAlpha:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.One;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceAlpha;
                    break;

                case BlendStateType.SourceColor_SourceAlpha:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceColor;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceAlpha;
                    break;

                case BlendStateType.SourceColor_InverseSourceColor:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceColor;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseSourceColor;
                    break;

                case BlendStateType.InverseSourceColor_InverseSourceColor:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseSourceColor;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseSourceColor;
                    break;

                case BlendStateType.One_InverseSourceAlpha:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.One;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseSourceAlpha;
                    break;

                case BlendStateType.SourceAlpha_One:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.One;
                    break;

                case BlendStateType.SourceColor_InverseSourceAlpha:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceColor;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseSourceAlpha;
                    break;

                case BlendStateType.One_One:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.One;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.One;
                    break;

                case BlendStateType.InverseSourceAlpha_One:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseSourceAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.One;
                    break;

                case BlendStateType.InverseSourceColor_One:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseSourceColor;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.One;
                    break;

                case BlendStateType.SourceColor_One:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceColor;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.One;
                    break;

                case BlendStateType.Zero_InverseSourceColor:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.Zero;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseSourceColor;
                    break;

                case BlendStateType.InverseSourceAlpha_SourceAlpha:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseSourceAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceAlpha;
                    break;

                case BlendStateType.SourceColor_One_Repeated:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceColor;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.One;
                    break;

                case BlendStateType.One_InverseSourceColor:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.One;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseSourceColor;
                    break;

                case BlendStateType.SourceAlpha_SourceColor:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceColor;
                    break;

                case BlendStateType.SourceAlpha_InverseDestinationColor:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseDestinationColor;
                    break;

                case BlendStateType.SourceAlpha_DestinationAlpha:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.DestinationAlpha;
                    break;

                case BlendStateType.SourceAlpha_InverseDestinationAlpha:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseDestinationAlpha;
                    break;

                case BlendStateType.SourceAlpha_SourceAlphaSaturation:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceAlphaSaturation;
                    break;

                case BlendStateType.InverseDestinationAlpha_InverseSourceAlpha:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseDestinationAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseSourceAlpha;
                    break;

                case BlendStateType.InverseDestinationAlpha_SourceAlpha:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseDestinationAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceAlpha;
                    break;

                case BlendStateType.InverseDestinationAlpha_One:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseDestinationAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.One;
                    break;

                case BlendStateType.InverseDestinationAlpha_SourceColor:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseDestinationAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceColor;
                    break;

                case BlendStateType.InverseDestinationAlpha_InverseSourceColor:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseDestinationAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseSourceColor;
                    break;

                case BlendStateType.InverseDestinationAlpha_DestinationColor:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseDestinationAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.DestinationColor;
                    break;

                case BlendStateType.InverseDestinationAlpha_InverseDestinationColor:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseDestinationAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseDestinationColor;
                    break;

                case BlendStateType.InverseDestinationAlpha_DestinationAlpha:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseDestinationAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.DestinationAlpha;
                    break;

                case BlendStateType.InverseDestinationAlpha_InverseDestinationAlpha:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseDestinationAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseDestinationAlpha;
                    break;

                case BlendStateType.InverseDestinationAlpha_Zero:
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseDestinationAlpha;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.Zero;
                    break;


                // Mono Graphics Types

                case BlendStateType.DestinationColour_One:
                    // 33. destination.one
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.DestinationColor;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.One;
                    break;

                case BlendStateType.InverseDestinationColour_SourceColor:
                    // 34. invdestination.sourcecolour
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseDestinationColor;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceColor;
                    break;

                case BlendStateType.SourceAlphaSaturate_InverseSourceAlpha:
                    // 35. sourcealphasat.inversesourcealpha
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceAlphaSaturation;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseSourceAlpha;
                    break;

                case BlendStateType.InverseDestinationColour_InverseSourceColor:
                    // 36. invdestination.inversesourcecolour
                    sourceBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseDestinationColor;
                    destinationBlend = Microsoft.Xna.Framework.Graphics.Blend.InverseSourceColor;
                    break;

                // Reached only for values outside the enum, for example a cast integer. The error
                // is logged and a BlendState with the library's default settings is returned.
                default:
                    Log.Error("Unsupported type " + type);

                    return new Microsoft.Xna.Framework.Graphics.BlendState();
            }

            // For SourceAlpha_InverseSourceAlpha the result is src * srcAlpha + dst * (1 -
            // srcAlpha); with srcAlpha 0.25, a red source over a blue destination gives 0.25 red
            // plus 0.75 blue.
            return new Microsoft.Xna.Framework.Graphics.BlendState() { AlphaSourceBlend = sourceBlend, AlphaDestinationBlend = destinationBlend, AlphaBlendFunction = Microsoft.Xna.Framework.Graphics.BlendFunction.Add,
                ColorSourceBlend = sourceBlend, ColorDestinationBlend = destinationBlend, ColorBlendFunction = Microsoft.Xna.Framework.Graphics.BlendFunction.Add };
        }

        public void EnableDefaultBlendingType()
        {
            EnableBlendingType(BlendStateType.SourceAlpha_InverseSourceAlpha);
        }

        /// <summary>
        /// Accepts values 0 through 36. It records the type, marks blending on and fills the cache
        /// slot. If a batch is open, the batch is ended and begun again so the new blend state
        /// takes effect.
        /// </summary>
        public void EnableBlendingType(BlendStateType type)
        {
            if ((int)type >= 0 && (int)type < NUM_BLEND_STATES)
            {
                // Returns early only when blending is on with this same type; a matching type
                // while blending is off still goes through and turns blending on.
                if (_blendingOn && _blendTypeIndex == type)
                {
                    // Already got it.
                    return;
                }

                if (_rendering)
                {
                    Log.Error("Do not call when rendering");

                    // The restart uses BeginRendering's default arguments, so the batch resumes
                    // with LinearWrap sampling whatever the earlier Begin used.
                    EndRendering();

                    _blendTypeIndex = type;

                    _blendingOn = true;

                    if (_blendStates[(int)_blendTypeIndex] == null)
                    {
                        _blendStates[(int)_blendTypeIndex] = GetBlendState(_blendTypeIndex);
                    }

                    BeginRendering();
                }
                else
                {
                    _blendTypeIndex = type;

                    _blendingOn = true;

                    if (_blendStates[(int)_blendTypeIndex] == null)
                    {
                        _blendStates[(int)_blendTypeIndex] = GetBlendState(_blendTypeIndex);
                    }
                }
            }
            else
            {
                // Out-of-range values, such as (BlendStateType)37, are reported through the
                // throttled note that uses the static timestamp, and are otherwise ignored.
                Log.NoteBadPeriodically(ref _enableBlendingTypeNoteTime, 1, "Invalid Blending Type: " + type);

                return;
            }
        }

        /// <summary>
        /// With blending off, BeginRendering still passes BlendState.NonPremultiplied to Begin, so
        /// "off" means non-premultiplied alpha blending rather than an opaque draw.
        /// </summary>
        public void DisableBlending()
        {
            // Only do anything if we're on
            if (_blendingOn)
            {
                // An open batch is ended and begun again with default arguments so that the
                // NonPremultiplied state takes effect.
                if (_rendering)
                {
                    // restart rendering with off
                    Log.Error("Do not call when rendering");

                    EndRendering();

                    _blendingOn = false;

                    BeginRendering();
                }
                else
                {
                    _blendingOn = false;
                }
            }
        }

        public bool IsBlendingEnabled()
        {
            return _blendingOn;
        }

        /// <summary>
        /// Reports the type even while blending is off, so the pair can be handed back to
        /// SetBlendingState unchanged. The return value repeats blendingIsOn.
        /// </summary>
        public bool GetBlendingState(out bool blendingIsOn, out BlendStateType blendType)
        {
            blendingIsOn    = _blendingOn;
            blendType       = _blendTypeIndex;
            return _blendingOn;
        }

        /// <summary>
        /// Restores a pair taken from GetBlendingState. When turning off, the type is still
        /// recorded, so (false, One_One) leaves blending off with index 10 ready for
        /// SetDefaultSettings.
        /// </summary>
        public void SetBlendingState(bool blendingOn, BlendStateType blendType)
        {
            // Restore the old state
            if (blendingOn)
            {
                EnableBlendingType (blendType);
            }
            else
            {
                _blendTypeIndex = blendType;

                if (IsBlendingEnabled())
                {
                    DisableBlending();
                }
            }
        }

        /// <summary>
        /// Uses the static slot: a second save before a restore logs and returns false, and a
        /// restore without a save logs and returns false. A restore clears the slot so the next
        /// save is accepted.
        /// </summary>
        public bool SaveOrRestoreBlendingState (bool save)
        {
            if (save)
            {
                if (_sbsIsSaved)
                {
                    Log.Error("Already saved");
                    return false;
                }

                // The static fields are passed as out arguments, so they receive the live state
                // directly.
                GetBlendingState (out _sbsBlendingWasOn, out _sbsBlendTypeIndex);

                _sbsIsSaved = true;
            }
            else
            {
                if (! _sbsIsSaved)
                {
                    Log.Error("Not saved");
                    return false;
                }

                // Restore the old state
                if (_sbsBlendingWasOn)
                {
                    EnableBlendingType(_sbsBlendTypeIndex);
                }
                else
                {
                    _blendTypeIndex = _sbsBlendTypeIndex;

                    if (IsBlendingEnabled())
                    {
                        DisableBlending();
                    }
                }

                _sbsIsSaved = false;
            }

            return true;
        }

        public bool AreTwoSidedPolygonsOn() { return _twoSidedOn; }

        /// <summary>
        /// Setting the flag to the value it already has is logged as an error and changes nothing;
        /// ShowTwoSidedPolygonsIfNeeded is the variant that skips this silently.
        /// </summary>
        public void ShowTwoSidedPolygons (bool twoSidedOn = true)
        {
            if (twoSidedOn == _twoSidedOn)
            {
                Log.Error("Flag already set to: " + twoSidedOn);
                return;
            }

            _twoSidedOn = twoSidedOn;
            UpdateCurrentRasterizerState();
        }

        /// <summary>
        /// The result is the state before the call in both branches, since in the first branch it
        /// equals the requested value, so a caller can pass it back later to restore.
        /// </summary>
        public bool ShowTwoSidedPolygonsIfNeeded(bool twoSidedOn = true)
        {
            if (twoSidedOn == _twoSidedOn)
                return _twoSidedOn;

            bool twoSidedWasOn = _twoSidedOn;
            _twoSidedOn = twoSidedOn;
            // Only the selected rasterizer state changes; an open batch keeps its old culling
            // until the next BeginRendering.
            UpdateCurrentRasterizerState();
            
            return twoSidedWasOn;
        }

        /// <summary>
        /// Like the two-sided switch, this only takes effect at the next BeginRendering.
        /// </summary>
        public void SetPolygonDrawOrder(bool normal)
        {
            if (_polygonOrderNormal == normal)
                return;

            _polygonOrderNormal = normal;
            UpdateCurrentRasterizerState();
        }

        /// <summary> Set the crop to the given area with an implicit ratio multiply. </summary>
        public void CropToAreaRatioed (Dimension d)
        {
            // Each value is scaled by the window ratio before DoCrop; with a ratio of (1.5, 1.5),
            // the area (10, 20, 100, 50) becomes (15, 30, 150, 75).
            DoCrop (d.X * _window._ratio.X, d.Y * _window._ratio.Y, d.W * _window._ratio.X, d.H * _window._ratio.Y);
        }

        public void CropToAreaRatioed (float x, float y, float w, float h)
        {
            DoCrop (x * _window._ratio.X, y * _window._ratio.Y, w * _window._ratio.X, h * _window._ratio.Y);
        }

        public void CropToAreaInViewportRatioed(Dimension d)
        {
            CropToAreaInViewportRatioed(d.X, d.Y, d.W, d.H);
        }

        /// <summary>
        /// Maps an area given in window units into a sub-viewport. For example, with ratio 1, a
        /// viewport at (100, 50) of 400x300 and a window of 800x600, the area (40, 20, 200, 100)
        /// gives scale factors 0.5 and a crop of (120, 60, 100, 50).
        /// </summary>
        public void CropToAreaInViewportRatioed (float x, float y, float w, float h)
        {
            if (IsViewportFullScreen())
            {
                CropToAreaRatioed(x, y, w, h);
            }
            else
            {
                // Place in the full screen
                float ax = x * _window._ratio.X;
                float ay = y * _window._ratio.Y;
                float aw = w * _window._ratio.X;
                float ah = h * _window._ratio.Y;

                // Compensate for the size of the viewport
                float ratioX = (float)_viewport.Width / (float)_window.Size.W;
                float ratioY = (float)_viewport.Height / (float)_window.Size.H;

                // Add the position too
                DoCrop (_viewport.X + ax * ratioX, _viewport.Y + ay * ratioY, aw * ratioX, ah * ratioY);
            }
        }

        //
        public void CropToArea(Dimension d)
        {
            DoCrop(d.X, d.Y, d.W, d.H);
        }

        public void CropToArea(int x, int y, int w, int h)
        {
            DoCrop(x, y, w, h);
        }

        /// <summary>
        /// Math.Round works on doubles and rounds midpoints to even, so 2.5 gives 2 and 3.5 gives
        /// 4. Every crop call then switches crop on at once, restarting an open batch.
        /// </summary>
        private void DoCrop(float x, float y, float w, float h)
        {
            _scissorRectangleForCrop = new Microsoft.Xna.Framework.Rectangle(
                (int)Math.Round(x),
                (int)Math.Round(y),
                (int)Math.Round(w),
                (int)Math.Round(h));

            // This reuses TurnOnLastCrop so that a new rectangle also gets the batch restart that
            // applies it.
            TurnOnLastCrop();                
        }

        public void TurnOnLastCrop()
        {
            // The rasterizer state is only read by Begin, so while a batch is open it is ended,
            // the crop is switched on, and the batch is begun again. _cropRenderingWasOn records
            // that restart.
            if (IsRenderingOn())
            {
                // EndRendering runs while _cropOn still holds its old value, so when crop was
                // already on, the previous pre-crop scissor is put back before the new rectangle
                // is applied.
                EndRendering();
                _cropRenderingWasOn = true;

                _cropOn = true;
                UpdateCurrentRasterizerState();

                // The restart passes false and no point clamping, so it samples with LinearWrap.
                // With _cropOn now true, Begin saves the device scissor and installs
                // _scissorRectangleForCrop.
                BeginRendering(false);
            }
            else
            {
                _cropOn = true;
                UpdateCurrentRasterizerState();
            }
        }

        /// <summary>
        /// Logs and returns when crop is not on; TurnOffCropInNeeded is the silent variant.
        /// </summary>
        public void TurnOffCrop()
        {
            if (!_cropOn)
            {
                Log.Error("Crop is not on.");
                return;
            }

            // The restart depends on IsRenderingOn(), so only an open batch is restarted.
            if (IsRenderingOn())
            {
                // The batch ends while _cropOn is still true, so EndRendering puts the pre-crop
                // scissor back before the batch restarts without the scissor test.
                EndRendering();
                _cropRenderingWasOn = false;

                _cropOn = false;
                UpdateCurrentRasterizerState();

                BeginRendering(false);
            }
            else
            {
                _cropOn = false;
                UpdateCurrentRasterizerState();
            }
        }

        /// <summary>
        /// Returns true only when crop was on and has been turned off, so callers can turn it back
        /// on with TurnOnLastCrop.
        /// </summary>
        public bool TurnOffCropInNeeded()
        {
            if (!_cropOn)
            {
                return false;
            }

            TurnOffCrop();

            return true;
        }

        public bool IsCropOn() { return _cropOn; }

        public bool IsRenderingOn() { return _rendering; }

        /// <summary>
        /// Opens a SpriteBatch in Immediate mode, so each draw goes to the device at once and state
        /// changes between draws apply. Sampler choice: usePointClamping wins, then the
        /// non-power-of-two flag; (false, true) gives PointClamp, (true, false) gives LinearClamp
        /// and (false, false) gives LinearWrap.
        /// </summary>
        public bool BeginRendering (bool texturesAreNotPowerOfTwoOrNotWrapped = false, bool usePointClamping = false)
        {
            // A second Begin is not nested: the open batch is ended first, and the error is
            // logged.
            if (_rendering)
            {
                Log.Error("Already rendering");

                EndRendering();
            }

            try
            {
                // A disposed SpriteBatch makes this return false with _rendering unchanged, so
                // callers must check the result before drawing.
                if (_spriteBatch.IsDisposed)
                {
                    if (DateTime.Now > _lastErrorTime.AddSeconds(5))
                    {
                        Log.Error("SpriteBatch is disposed.");
                        _lastErrorTime = DateTime.Now;
                    }

                    return false;
                }

                // With blending on, the cached state for _blendTypeIndex is used.
                // EnableBlendingType filled that slot, which is why blending is switched on only
                // through it.
                if (_blendingOn)
                {
                    _spriteBatch.Begin(SpriteSortMode.Immediate, _blendStates[(int)_blendTypeIndex],
                        usePointClamping ? SamplerState.PointClamp : texturesAreNotPowerOfTwoOrNotWrapped ? SamplerState.LinearClamp : SamplerState.LinearWrap,
                        _depthStencilState, _rasterizerState);
                }
                else
                {
                    _spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied,
                        usePointClamping ? SamplerState.PointClamp : texturesAreNotPowerOfTwoOrNotWrapped ? SamplerState.LinearClamp : SamplerState.LinearWrap,
                        _depthStencilState, _rasterizerState);
                }

                // The device scissor is read after Begin and replaced for the life of the batch;
                // EndRendering restores it from _scissorRectanglePreCrop.
                if (_cropOn)
                {
                    _scissorRectanglePreCrop = _spriteBatch.GraphicsDevice.ScissorRectangle;
                    _spriteBatch.GraphicsDevice.ScissorRectangle = _scissorRectangleForCrop;
                }
            }
            catch (Exception e)
            {
                // Exceptions from Begin are logged rather than passed up, and _rendering is still
                // set so that EndRendering can pair with this call.
                Log.Exception(e);
            }

            _rendering = true;

            return true;
        }

        /// <summary>
        /// Logs and returns when no batch is open. Otherwise it restores the scissor when crop is
        /// on, ends the batch and clears _rendering even if End throws.
        /// </summary>
        public void EndRendering()
        {
            if (!_rendering)
            {
                Log.Error("Not rendering");
                return;
            }

            try
            {
                if (_cropOn)
                {
                    _spriteBatch.GraphicsDevice.ScissorRectangle = _scissorRectanglePreCrop;
                    _spriteBatch.End();
                }
                else
                {
                    _spriteBatch.End();
                }
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }

            _rendering = false;
        }

        /// <summary>
        /// Both IfNeeded methods return true only when they changed the state, so a caller undoes
        /// just its own change, as SetupFor2DRender does.
        /// </summary>
        public bool BeginRenderingIfNeeded()
        {
            if (_rendering) return false;

            BeginRendering();
            return true;
        }

        public bool EndRenderingIfNeeded()
        {
            if (!_rendering) return false;

            EndRendering();
            return true;
        }

        /// <summary>
        /// A missing, disposed or content-lost device all count as not ready; effect creation and
        /// SetupFor2DRender check this first.
        /// </summary>
        public bool IsGraphicsDeviceReady()
        {
            if (_program.GraphicsDevice == null || _program.GraphicsDevice.IsDisposed || _program.GraphicsDevice.IsContentLost)
                return false;

            return true;
        }

        /// <summary>
        /// Builds a 64x64 black texture through the engine's Texture class and sizes it to cover
        /// the screen.
        /// </summary>
        public void SetupScreenDimming()
        {
            _dimTex = new Texture(_program, null);
            _dimTex.CreateEmptyTexture(64, 64, true, Color.Black);
            _dimTex.SetPositionToFillScreen();
        }
        /// <summary>
        /// When no dim texture exists, it is created only if setupIfNeeded is true; otherwise
        /// nothing is drawn. blend is passed to the texture as its transparency.
        /// </summary>
        public void DimScreen(float blend, bool setupIfNeeded = false, bool endWhenDone = false)
        {
            if (_dimTex == null)
            {
                if (setupIfNeeded)
                    SetupScreenDimming();
                else
                    return;
            }

            // The scope turns lighting off, forces the full viewport, enables blending and opens a
            // batch if needed, then undoes each of these when disposed after the draw.
            using (var setup = new SetupFor2DRender (this, true, true, true))
            {
                _dimTex.SetTransparency (blend);
                _dimTex.Draw();
            }

            // Destroying the texture after the draw means the next DimScreen must pass
            // setupIfNeeded to draw again.
            if (endWhenDone)
                EndScreenDimming();
        }

        public void EndScreenDimming()
        {
            if (_dimTex == null)
                return;

            _dimTex.Destroy();
            _dimTex = null;
        }

        private void Destroy()
        {
            MatricesEnsureBasicEffectOk(true);
        }

        /**
         * Point Light functions
         */

        public void SetDefaultPointLightValues(ref PointLightInfo pli)
        {
            // The struct is filled through ref, so an array element passed in is changed in place.
            pli.Pos = new Vector3(0.0f, 0.0f, 10.0f);

            pli.Colour = new Vector3(0.8f);

            // No attenuation at all
            pli.AttenuationConstant = 1.0f;
            pli.AttenuationLinear = 0.0f;
            pli.AttenuationQuadratic = 0.0f;

            pli.Range = POINT_RANGE_MAX;

            pli.Intensity = 1.0f;
        }

        public bool IsLightingOn() { return _lightingOn; }

        // 
        public void TurnOnLighting()
        {
            // The flag is kept even without an effect; LightsUpdateBasicEffect copies it into the
            // effect when one is created.
            if (_basicEffect != null)
                _basicEffect.LightingEnabled = true;

            _lightingOn = true;
        }

        //
        public void TurnOffLighting()
        {
            if (_basicEffect != null)
                _basicEffect.LightingEnabled = false;

            _lightingOn = false;
        }

        /// <summary>
        /// Returns true only when lighting was off and has now been switched on, so the caller can
        /// switch it off again later.
        /// </summary>
        public bool TurnOnLightingIfNeeded()
        {
            if (_lightingOn)
                return false;

            TurnOnLighting();
            return true;
        }

        public bool TurnOffLightingIfNeeded()
        {
            if (!_lightingOn)
                return false;

            TurnOffLighting();
            return true;
        }

        /// <summary>Set the overall ambient light colour</summary>
        public void SetOverallAmbientLightColour (in ColourRGB colour)
        {
            _ambientColour.X = colour.R;
            _ambientColour.Y = colour.G;
            _ambientColour.Z = colour.B;

            UpdateOverallAmbientLight();
        }
        /// <summary>
        /// Sets a grey ambient level; 0.25 gives (0.25, 0.25, 0.25), the value LightsInit uses.
        /// </summary>
        public void SetOverallAmbientLightLevel (float level)
        {
            _ambientColour.X = level;
            _ambientColour.Y = level;
            _ambientColour.Z = level;

            UpdateOverallAmbientLight();
        }

        /// <summary>
        /// Without an effect the colour is only stored; LightsUpdateBasicEffect applies it when the
        /// effect is created.
        /// </summary>
        public void UpdateOverallAmbientLight()
        {
            if (_basicEffect != null)
                _basicEffect.AmbientLightColor = _ambientColour;
        }

        //
        public void SetDirectionalLightSystem()
        {
            SetLightSystem (LightSystem.Directional);
        }
        public void SetOnePointLightSystem()
        {
            SetLightSystem (LightSystem.SinglePoint);
        }
        public void SetTwoPointsLightSystem()
        {
            Log.ErrorNotImplemented();
        }

        //
        public void SetLightSystem(LightSystem lightSystem)
        {
            // Only Directional and SinglePoint pass this check. The light count is set, then
            // SetupLights applies the chosen system.
            if (lightSystem != LightSystem.Directional && lightSystem != LightSystem.SinglePoint)
            {
                Log.Error("Unsupported light sytem (" + lightSystem + ")");

                return;
            }

            _lightSystem = lightSystem;

            // SinglePoint gives one point light; Directional falls to the last branch and gives
            // zero.
            if (lightSystem == LightSystem.SinglePoint)
            {
                _numPointLights = 1;
            }
            else if (lightSystem == LightSystem.TwoPoints)
            {
                _numPointLights = 2;
            }
            else
            {
                _numPointLights = 0;
            }

            SetupLights();
        }

        public LightSystem GetLightSystem() { return _lightSystem; }

        //
        public void SetupLights()
        {
            // Each case that breaks also reapplies the ambient colour after the switch; the cases
            // that return skip it.
            switch (_lightSystem)
            {
                case LightSystem.Directional: SetupDirectionalLight();  break;
                case LightSystem.SinglePoint: SetupSinglePointLight();  break;
                case LightSystem.TwoPoints: Log.ErrorNotImplemented();    return;

                default:
                    Log.Error("Unknown light type <" + _lightSystem + ">");
                    return;
            }

            UpdateOverallAmbientLight();
        }

        //
        public void SetupDirectionalLight()
        {
            // Forcing the system to Directional makes UpdateDirectionalLight enable
            // DirectionalLight0.
            _lightSystem = LightSystem.Directional;

            UpdateDirectionalLight();
        }

        //
        private void UpdateDirectionalLight()
        {
            // Copies colour, specular and direction into the effect's DirectionalLight0. The light
            // is enabled only while the system is Directional, so the same values can be stored
            // without lighting anything.
            if (_basicEffect == null)
                return;

            _basicEffect.DirectionalLight0.DiffuseColor = _directionalLight.Colour;
            _basicEffect.DirectionalLight0.SpecularColor = _directionalLight.Specular;
            _basicEffect.DirectionalLight0.Direction = _directionalLight.Dir;

            // Only turn on if added in
            _basicEffect.DirectionalLight0.Enabled = _lightSystem == LightSystem.Directional;
        }

        //
        public void SetupSinglePointLight()
        {
            Log.ErrorNotSupported();
        }

        public void UpdatePointLights()
        {
        }

        // 
        public void SetDirectionalLightAttributes (in ColourRGB mainCol, in ColourRGB specularCol, in Vector3 direction)
        {
            // The direction is normalized after copying, so callers may pass any non-zero length;
            // (0, 0, -3) is stored as (0, 0, -1).
            _directionalLight.Colour.X = mainCol.R;
            _directionalLight.Colour.Y = mainCol.G;
            _directionalLight.Colour.Z = mainCol.B;
            _directionalLight.Specular.X = specularCol.R;
            _directionalLight.Specular.Y = specularCol.G;
            _directionalLight.Specular.Z = specularCol.B;
            _directionalLight.Dir = direction;
            _directionalLight.Dir.Normalize();
            
            UpdateDirectionalLight();
        }

        public void SetDirectionalLightDirection (in Vector3 direction)
        {
            _directionalLight.Dir = direction;
            _directionalLight.Dir.Normalize();

            UpdateDirectionalLight();
        }
        public void SetDirectionalLightDirection(float dx, float dy, float dz)
        {
            _directionalLight.Dir.SetFrom(dx, dy, dz);
            _directionalLight.Dir.Normalize();

            UpdateDirectionalLight();
        }

        //
        public void SetDirectionalLightColours(in ColourRGB mainCol, in ColourRGB specularCol)
        {
            _directionalLight.Colour.X = mainCol.R;
            _directionalLight.Colour.Y = mainCol.G;
            _directionalLight.Colour.Z = mainCol.B;
            _directionalLight.Specular.X = specularCol.R;
            _directionalLight.Specular.Y = specularCol.G;
            _directionalLight.Specular.Z = specularCol.B;

            UpdateDirectionalLight();
        }
        public void SetDirectionalLightColour(in ColourRGB colour)
        {
            _directionalLight.Colour.X = colour.R;
            _directionalLight.Colour.Y = colour.G;
            _directionalLight.Colour.Z = colour.B;

            UpdateDirectionalLight();
        }
        public void SetDirectionalSpecularColour (in ColourRGB colour)
        {
            _directionalLight.Specular.X = colour.R;
            _directionalLight.Specular.Y = colour.G;
            _directionalLight.Specular.Z = colour.B;

            UpdateDirectionalLight();
        }

        public void LockDirectionalSpecularColourWithMainColour (bool lockColours)
        {
            Log.ErrorNotImplemented();
        }

        public void SetPointLightAttributes(int num, ColourRGB mainCol, ColourRGB specularCol, Vector3 pos, float range, float intensity, float attenuationConstant, float attenuationLinear, float attenuationQuadratic)
        {
            // Valid numbers are 0 and 1, since MAX_POINT_LIGHTS is 2. An out-of-range number is
            // logged and the method returns before any field changes.
            if (num < 0 || num >= MAX_POINT_LIGHTS)
            {
                Log.Error("Invalid light number "+num+".");
                return;
            }

            _pointLights[num].Colour = new Vector3(mainCol.R, mainCol.G, mainCol.B);

            if (!specularCol.Is(Colour.Black))
                Log.Error("Specular colour not implemented yet.");

            _pointLights[num].Pos = pos;

            _pointLights[num].Range = range;
            _pointLights[num].Intensity = intensity;

            _pointLights[num].AttenuationConstant = attenuationConstant;
            _pointLights[num].AttenuationLinear = attenuationLinear;
            _pointLights[num].AttenuationQuadratic = attenuationQuadratic;

            UpdatePointLight(num);
        }

        public void SetPointLightRange(int num, float range)
        {
            if (num < 0 || num >= MAX_POINT_LIGHTS)
            {
                Log.Error("Invalid light number "+num+".");
                return;
            }

            _pointLights[num].Range = range;

            UpdatePointLightsAttributes(num);
        }


        public void SetPointLightIntensity(int num, float intensity)
        {
            if (num < 0 || num >= MAX_POINT_LIGHTS)
            {
                Log.Error("Invalid light number "+num+".");
                return;
            }

            _pointLights[num].Intensity = intensity;

            UpdatePointLightsAttributes(num);
        }


        public void SetPointLightAttenuation(int num, float attenuationConstant, float attenuationLinear, float attenuationQuadratic)
        {
            if (num < 0 || num >= MAX_POINT_LIGHTS)
            {
                Log.Error("Invalid light number "+num+".");
                return;
            }

            _pointLights[num].AttenuationConstant = attenuationConstant;
            _pointLights[num].AttenuationLinear = attenuationLinear;
            _pointLights[num].AttenuationQuadratic = attenuationQuadratic;

            UpdatePointLightsAttributes(num);
        }


        private void UpdatePointLight(int num)
        {
            if (num < 0 || num >= MAX_POINT_LIGHTS)
            {
                Log.Error("Invalid light number "+num+".");
                return;
            }

            Log.ErrorNotSupported();
        }

        private void UpdatePointLightsAttributes(int num)
        {
            if (num < 0 || num >= MAX_POINT_LIGHTS)
            {
                Log.Error("Invalid light number "+num+".");
                return;
            }

            Log.ErrorNotSupported();
        }

        public void SetPointLightPosition(int num, Vector3 pos)
        {
            if (num < 0 || num >= MAX_POINT_LIGHTS)
            {
                Log.Error("Invalid light number " + num + ".");
                return;
            }

            _pointLights[num].Pos = pos;

            Log.ErrorNotSupported();
        }

        /// <summary>
        /// Sets the perspective defaults and identity matrices in fields only; no effect exists yet
        /// when the constructor calls this.
        /// </summary>
        private void MatricesInit()
        {
            _perspectiveFov             = 45f;
            // 45 degrees times RADIAN_FACTOR gives about 0.7854 radians.
            _perspectiveFovInRadians    = _perspectiveFov * RADIAN_FACTOR;
            _perspectiveAspect          = 1f;
            _perspectiveNearPlane       = 0.01f;
            _perspectiveFarPlane        = 100f;

            _2dPrepared                 = false;
            _currentMatrixStackLevel    = 0;
            _currentTransformMatrixStackLevel   = 0;

            _projectionMatrix           = Matrix.Identity;
            _viewMatrix                 = Matrix.Identity;
            _inverseViewMatrix          = Matrix.Identity;
            _transformMatrix            = Matrix.Identity;
        }

        /// <summary>
        /// Resets the stack counters and world matrix, sets an identity view and rebuilds the
        /// projection from the stored perspective values.
        /// </summary>
        private void MatricesSetDefaultSettings()
        {
            MatricesResetVariables();

            SetViewMatrixToIdentity();
            UpdateProjectionMatrix();
        }

        /// <summary>
        /// With forceRemove, or when the device is not ready, the reference is dropped and false is
        /// returned. Otherwise the effect is created if missing. Matrix setters call this before
        /// each write, so the cached fields stay correct even without an effect.
        /// </summary>
        private bool MatricesEnsureBasicEffectOk(bool forceRemove = false)
        {
            if (forceRemove || !IsGraphicsDeviceReady())
            {
                // Remove the current one if it's exists and we can't do that now.
                if (_basicEffect != null)
                    _basicEffect = null;

                return false;
            }

            // The device can now be accesses - re-add if needs be.
            if (!CreateBasicEffectIfNeeded())
                return false;

            return true;
        }

        /// <summary>
        /// Only the counters are reset here; the stack lists keep their contents. The current world
        /// matrix is pushed to the effect if one can be had.
        /// </summary>
        private void MatricesResetVariables()
        {
            DoSetTransformMatrix();

            _2dPrepared = false;

            _currentMatrixStackLevel = 0;
            _currentTransformMatrixStackLevel = 0;
        }

        /// <summary>
        /// The matrix is copied into the field, so later changes to the caller's variable have no
        /// effect.
        /// </summary>
        public void SetProjectionMatrix(ref Matrix matrix)
        {
            _projectionMatrix = matrix;

            if (MatricesEnsureBasicEffectOk())
                _basicEffect.Projection = _projectionMatrix;
        }

        public void SetProjectionMatrixToIdentity()
        {
            _projectionMatrix = Matrix.Identity;

            if (MatricesEnsureBasicEffectOk())
                _basicEffect.Projection = _projectionMatrix;
        }

        private void SetProjectionMatrixToStackLevel(int level)
        {
            _projectionMatrix = _projMatrixStack[level];

            if (MatricesEnsureBasicEffectOk())
                _basicEffect.Projection = _projectionMatrix;
        }

        /// <summary>
        /// A null argument keeps the current value. For example, (60, null, null, 500) sets the
        /// field of view to 60 degrees (about 1.047 radians), keeps the aspect and near plane, and
        /// sets the far plane to 500.
        /// </summary>
        public void SetProjectionMatrix(float? fovInDegrees, float? aspect, float? nearPlane, float? farPlane)
        {
            if (fovInDegrees != null)
            {
                _perspectiveFov = fovInDegrees.Value;
                _perspectiveFovInRadians = _perspectiveFov * RADIAN_FACTOR;
            }
            if (aspect != null)
                _perspectiveAspect = aspect.Value;
            if (nearPlane != null)
                _perspectiveNearPlane = nearPlane.Value;
            if (farPlane != null)
                _perspectiveFarPlane = farPlane.Value;

            UpdateProjectionMatrix();
        }

        // 
        public void UpdateProjectionMatrix()
        {
            // Rebuilt from the four stored values; with the defaults this is 45 degrees, aspect 1,
            // near 0.01 and far 100. The library throws for a field of view outside 0 to pi, for
            // non-positive planes, or for a near plane not less than the far plane.
            _projectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                _perspectiveFovInRadians, _perspectiveAspect,
                _perspectiveNearPlane, _perspectiveFarPlane);

            if (MatricesEnsureBasicEffectOk())
                _basicEffect.Projection = _projectionMatrix;
        }

        // 
        public Matrix GetProjectionMatrixCopy() { return _projectionMatrix; }
        /// <summary>
        /// Writes through these references change the fields only. The effect keeps its old matrix
        /// until a setter runs, and for the view, _inverseViewMatrix is not recomputed.
        /// </summary>
        public ref Matrix GetProjectionMatrixRef() { return ref _projectionMatrix; }

        public Matrix GetViewMatrixCopy() { return _viewMatrix; }
        public ref Matrix GetViewMatrixRef() { return ref _viewMatrix; }

        public Matrix GetTransformMatrixCopy() { return _transformMatrix; }
        public ref Matrix GetTransformMatrixRef() { return ref _transformMatrix; }

        /// <summary>
        /// Uses exact equality, so a matrix that is identity only within float rounding counts as
        /// not identity.
        /// </summary>
        public bool IsCurrentTransformMatrixIdentity()
        {
            if (_transformMatrix == Matrix.Identity)
                return true;

            return false;
        }

        //
        public void SetViewMatrix (ref Matrix matrix)
        {
            _viewMatrix = matrix;

            UpdateViewMatrix();
        }

        public void SetViewMatrixToIdentity()
        {
            _viewMatrix = Matrix.Identity;

            UpdateViewMatrix();
        }

        private void SetViewMatrixToStackLevel(int level)
        {
            _viewMatrix = _viewMatrixStack[level];

            UpdateViewMatrix();
        }

        /// <summary>
        /// The inverse is recomputed on every view change, even without an effect, because
        /// GetScreenPointInViewportStruct reads it.
        /// </summary>
        private void UpdateViewMatrix()
        {
            _inverseViewMatrix = Matrix.Invert(_viewMatrix);

            if (MatricesEnsureBasicEffectOk())
                _basicEffect.View = _viewMatrix;
        }

        //
        public void SetTransformMatrix(ref Matrix matrix)
        {
            _transformMatrix = matrix;

            DoSetTransformMatrix();
        }

        public void SetTransformMatrix(Matrix matrix)
        {
            _transformMatrix = matrix;

            DoSetTransformMatrix();
        }

        public void SetTransformMatrixToIdentity()
        {
            _transformMatrix = Matrix.Identity;

            DoSetTransformMatrix();
        }

        private void SetTransformMatrixToStackLevel(int level)
        {
            _transformMatrix = _transformMatrixStack[level];

            DoSetTransformMatrix();
        }

        private void SetTransformMatrixToWorldStackLevel(int level)
        {
            _transformMatrix = _worldMatrixStack[level];

            DoSetTransformMatrix();
        }

        /// <summary>
        /// Every transform setter ends here. Without a usable effect the matrix is only kept in
        /// _transformMatrix.
        /// </summary>
        private void DoSetTransformMatrix()
        {
            if (MatricesEnsureBasicEffectOk())
                _basicEffect.World = _transformMatrix;
        }

        //! Set the fov in degrees
        public void SetPerspectiveFOV (float fovInDegrees, bool update = true)
        {
            // Passing update as false lets several perspective values change before one
            // UpdateProjectionMatrix call.
            _perspectiveFov = fovInDegrees;
            _perspectiveFovInRadians = fovInDegrees * RADIAN_FACTOR;

            if (update)
                UpdateProjectionMatrix();
        }
        public float GetPerspectiveFOV() { return _perspectiveFov; }

        //
        public void SetPerspectiveAspect(float aspect, bool update = true)
        {
            // Zero or negative aspects are logged and ignored, leaving the old aspect and matrix
            // in place.
            if (aspect <= 0f)
            {
                Log.Error("Bad Aspect:" + aspect);
                return;
            }

            _perspectiveAspect = aspect;

            if (update)
                UpdateProjectionMatrix();
        }
        /// <summary>
        /// On desktop, the aspect is scaled by the window's aspect relative to 1.28, with window
        /// aspects below 1.28 clamped up to it. A 1920x1080 window (1.778) turns 1.0 into about
        /// 1.389. A square window, or a zero height, leaves the aspect unchanged.
        /// </summary>
        public void SetPerspectiveAspectRelative (float aspect, bool update = true)
        {
            if (Platform.IsDesktop() && _program._window != null)
            {
                int dw = _program._window.Size.W;
                int dh = _program._window.Size.H;
                float ar2 = 1f;
                if (dh != 0f)
                    ar2 = (float)dw / (float)dh;

                float arTest = 1.28f;
                if (ar2 < arTest)
                    ar2 = arTest;

                aspect /= arTest;
                aspect *= ar2;

                SetPerspectiveAspect(aspect, update);
            }
            else
            {
                SetPerspectiveAspect(aspect, update);
            }
        }
        public float GetPerspectiveAspect() { return _perspectiveAspect; }

        //
        public void SetPerspectiveNearAndFarPlanes (float nearPlane, float farPlane, bool update)
        {
            // No checks are made here; bad planes surface only when UpdateProjectionMatrix builds
            // the matrix.
            _perspectiveNearPlane = nearPlane;
            _perspectiveFarPlane = farPlane;

            if (update)
                UpdateProjectionMatrix();
        }
        public void GetPerspectiveNearAndFarPlanes (out float nearPlane, out float farPlane)
        {
            nearPlane = _perspectiveNearPlane;
            farPlane = _perspectiveFarPlane;
        }
        public float GetPerspectiveFarPlane() { return _perspectiveFarPlane; }

        //
        public void PrepareFor2D (bool turnOffLighting = true)
        {
            // Pushes all three matrices and records lighting, sets each matrix to identity,
            // optionally turns lighting off and turns depth off. RestoreAfter2D reverses these
            // steps.
            if (_2dPrepared)
            {
                Log.Error("Already Called");
                return;
            }

            // Refused while a batch is open; the batch must be ended first.
            if (_rendering)
            {
                Log.Error("Do not call when rendering.");
                return;
            }

            // Pushing with doLighting true records the current lighting flag in the single
            // _saveLightingState slot.
            PushPopMatricesAndLighting (true, true);

            SetProjectionMatrixToIdentity();
            SetViewMatrixToIdentity();
            SetTransformMatrixToIdentity();

            if (turnOffLighting)
                TurnOffLighting();

            TurnOffDepthBuffer();

            _2dPrepared = true;
        }

        public void PrepareFor2DWithOrientation (bool turnOffLighting = true)
        {
            PrepareFor2D (turnOffLighting);
        }

        public void RestoreAfter2D()
        {
            // Turns depth on if depth use is allowed, rather than restoring the earlier depth
            // state, then pops the matrices and restores the lighting flag recorded by
            // PrepareFor2D.
            if (!_2dPrepared)
            {
                Log.Error("Not prepared");
                return;
            }

            if (_rendering)
            {
                Log.Error("Do not call when rendering.");
                return;
            }

            //
            TurnOnDepthBuffer();

            //
            PushPopMatricesAndLighting (false, true);

            _2dPrepared = false;
        }

        public bool RestoreAfter2DIfNeeded()
        {
            if (!_2dPrepared)
                return false;

            RestoreAfter2D();
            return true;
        }

        public bool Is2dPrepared() { return _2dPrepared; }

        public bool PrepareFor2DIfNeeded(bool turnOffLighting = true)
        {
            if (_2dPrepared)
                return false;

            PrepareFor2D(turnOffLighting);
            return true;
        }

        public bool PrepareFor2DWithOrientationIfNeeded(bool turnOffLighting = true)
        {
            return PrepareFor2DIfNeeded(turnOffLighting);
        }

        /// <summary>
        /// A push records lighting whatever doLighting is. A pop restores the recorded lighting
        /// only when doLighting is true, and pops the matrices in both cases.
        /// </summary>
        public void PushPopMatricesAndLighting (bool push, bool doLighting)
        {
            if (push)
            {
                PushAllMatrices();

                // Only the flag is saved; ambient and light colours are not part of this save.
                _saveLightingState = _lightingOn;
            }
            else
            {
                PopAllMatrices();

                if (doLighting)
                {
                    if (_saveLightingState)
                    {
                        TurnOnLighting();
                    }
                    else
                    {
                        TurnOffLighting();
                    }
                }
            }
        }

        /// <summary>
        /// The three stacks grow together, so after a push each list holds _currentMatrixStackLevel
        /// entries.
        /// </summary>
        public void PushAllMatrices()
        {
            if (_currentTransformMatrixStackLevel != 0)
                Log.Error("Transform matrix stack level not 0: " + _currentTransformMatrixStackLevel);

            if (_currentMatrixStackLevel < 0)
            {
                Log.Error("Stack level: " + _currentMatrixStackLevel);
                _currentMatrixStackLevel = 0;
            }

            // The matrices are value types, so each list holds its own copy, unaffected by later
            // setters.
            _projMatrixStack.Add(_projectionMatrix);
            _viewMatrixStack.Add(_viewMatrix);
            _worldMatrixStack.Add(_transformMatrix);

            _currentMatrixStackLevel++;
        }

        /// <summary>
        /// An unmatched pop is logged, the level is set to 0 and nothing changes.
        /// </summary>
        public void PopAllMatrices()
        {
            if (_currentMatrixStackLevel <= 0)
            {
                Log.Error("Not pushed");
                _currentMatrixStackLevel = 0;
                return;
            }
            
            if (_currentTransformMatrixStackLevel != 0)
                Log.Error("Transform matrix stack level not 0 : " + _currentTransformMatrixStackLevel);

            // Decrementing first makes the level the index of the last entry; with level 1 this
            // reads index 0, the single pushed set, and then removes it.
            _currentMatrixStackLevel--;

            SetProjectionMatrixToStackLevel(_currentMatrixStackLevel);
            SetViewMatrixToStackLevel(_currentMatrixStackLevel);
            SetTransformMatrixToWorldStackLevel(_currentMatrixStackLevel);

            _projMatrixStack.RemoveAt(_projMatrixStack.Count - 1);
            _viewMatrixStack.RemoveAt(_viewMatrixStack.Count - 1);
            _worldMatrixStack.RemoveAt(_worldMatrixStack.Count - 1);
        }

        /// <summary>
        /// A negative level, or a list count that differs from the level, is logged and both are
        /// reset. For example, a count of 2 with level 1 clears the list, and this push leaves
        /// count 1 and level 1.
        /// </summary>
        public void PushTransformMatrix()
        {
            if (_currentTransformMatrixStackLevel < 0)
            {
                Log.Error("Stack level: " + _currentTransformMatrixStackLevel);
                _currentTransformMatrixStackLevel = 0;
                _transformMatrixStack.Clear();
            }

            // This check keeps index level minus 1 pointing at the newest entry, which
            // PopTransformMatrix relies on.
            if (_transformMatrixStack.Count != _currentTransformMatrixStackLevel)
            {
                Log.Error((_transformMatrixStack.Count) + " != " + _currentTransformMatrixStackLevel);
                _currentTransformMatrixStackLevel = 0;
                _transformMatrixStack.Clear();
            }

            _transformMatrixStack.Add(_transformMatrix);

            _currentTransformMatrixStackLevel++;
        }

        /// <summary>
        /// Restores the newest pushed transform into the world matrix and the effect, then removes
        /// that entry.
        /// </summary>
        public void PopTransformMatrix()
        {
            if (_currentTransformMatrixStackLevel <= 0)
            {
                Log.Error("Not pushed");
                _currentTransformMatrixStackLevel = 0;
                return;
            }

            _currentTransformMatrixStackLevel--;

            SetTransformMatrixToStackLevel(_currentTransformMatrixStackLevel);

            _transformMatrixStack.RemoveAt(_transformMatrixStack.Count - 1);
        }

        public void SetTransformMatrixIdentity()
        {
            _transformMatrix = Matrix.Identity;
            DoSetTransformMatrix();
        }
        public void SetTransformMatrixForCurrentOrientation()
        {
            SetTransformMatrixForOrientation(_program.GetOrientation());
        }
        /// <summary>
        /// Unlisted orientations return without touching the matrix. The others rotate about Z
        /// only: upside-down by pi, LandscapeLeft by 3*pi/2 and LandscapeRight by pi/2.
        /// </summary>
        public void SetTransformMatrixForOrientation(Program.Orientation orientation)
        {
            switch (orientation)
            {
                default: return;
                case Program.Orientation.Portrait: SetTransformMatrixIdentity(); break;
                case Program.Orientation.PortraitUpsideDown: SetTransformMatrixRot(0f, 0f, (float)System.Math.PI); break;
                case Program.Orientation.LandscapeLeft: SetTransformMatrixRot(0f, 0f, (float)(3.0 * System.Math.PI / 2.0)); break;
                case Program.Orientation.LandscapeRight: SetTransformMatrixRot(0f, 0f, (float)(1.0 * System.Math.PI / 2.0)); break;
            }
        }

        //
        public void SetTransformMatrixPos(float px, float py, float pz)
        {
            _transformMatrix = Matrix.CreateTranslation(px, py, pz);
            DoSetTransformMatrix();
        }

        /// <summary>
        /// Angles are in radians.
        /// </summary>
        public void SetTransformMatrixRot(float rx, float ry, float rz)
        {
            Matrix mat;

            // Feels backwards but comes out right this way..
            Vector3 rot = new Vector3(rx, ry, rz);
            mat = CalcTransformMatrixRot(in rot);

            SetTransformMatrix(ref mat);
        }
        /// <summary>
        /// Degrees are converted first; for example rz of 90 becomes about 1.5708 radians.
        /// </summary>
        public void SetTransformMatrixRotDeg(float rx, float ry, float rz)
        {
            Vector3 rot;

            // Feels backwards but comes out right this way..
            rot.X = rx * RADIAN_FACTOR;
            rot.Y = ry * RADIAN_FACTOR;
            rot.Z = rz * RADIAN_FACTOR;
            Matrix mat = CalcTransformMatrixRot(in rot);

            SetTransformMatrix(ref mat);
        }
        public void SetTransformMatrixRotDeg(in Vector3 rotDeg)
        {
            Vector3 rot;

            // Feels backwards but comes out right this way..
            rot.X = rotDeg.X * RADIAN_FACTOR;
            rot.Y = rotDeg.Y * RADIAN_FACTOR;
            rot.Z = rotDeg.Z * RADIAN_FACTOR;
            Matrix mat = CalcTransformMatrixRot(in rot);

            SetTransformMatrix(ref mat);
        }


        //
        public void SetTransformMatrixPosRot(float px, float py, float pz, float rx, float ry, float rz)
        {
            Vector3 pos;
            pos.X = px;
            pos.Y = py;
            pos.Z = pz;
            Vector3 rot;
            rot.X = rx;
            rot.Y = ry;
            rot.Z = rz;

            Matrix mat = CalcTransformMatrixPosRot (in pos, in rot);

            SetTransformMatrix(ref mat);
        }
        public void SetTransformMatrixPosRotZDeg(float px, float py, float pz, float rz)
        {
            Vector3 pos;
            pos.X = px;
            pos.Y = py;
            pos.Z = pz;
            Vector3 rot;
            rot.X = 0f;
            rot.Y = 0f;
            rot.Z = rz * RADIAN_FACTOR;

            Matrix mat = CalcTransformMatrixPosRot (in pos, in rot);

            SetTransformMatrix(ref mat);
        }

        //
        public void SetTransformMatrixPosScale(float px, float py, float pz, float sx, float sy, float sz)
        {
            // The library uses row vectors, so the scale is applied before the translation and the
            // offset is not scaled: with scale 2 and position (5, 0, 0), the point (1, 0, 0) goes
            // to (7, 0, 0).
            Matrix mat = Matrix.Multiply(
                Matrix.CreateScale(sx, sy, sz), 
                Matrix.CreateTranslation(px, py, pz));

            SetTransformMatrix(ref mat);
        }

        //
        public void SetTransformMatrixPosRotScale(float px, float py, float pz, float rx, float ry, float rz, float sx, float sy, float sz)
        {
            Vector3 pos;
            pos.X = px;
            pos.Y = py;
            pos.Z = pz;
            Vector3 rot;
            rot.X = rx;
            rot.Y = ry;
            rot.Z = rz;
            Vector3 scale;
            scale.X = sx;
            scale.Y = sy;
            scale.Z = sz;

            SetTransformMatrixPosRotScale (in pos, in rot, in scale);
        }

        //
        public void SetTransformMatrixPosScaleRot(float px, float py, float pz, float sx, float sy, float sz, float rx, float ry, float rz)
        {
            Vector3 pos;
            pos.X = px;
            pos.Y = py;
            pos.Z = pz;
            Vector3 rot;
            rot.X = rx;
            rot.Y = ry;
            rot.Z = rz;

            // The matrix is built as scale, then Y, X and Z rotations, then translation.
            Matrix mat = CalcTransformMatrixPosRot (in pos, in rot);

            mat = Matrix.Multiply(Matrix.CreateScale(sx, sy, sz), mat);

            SetTransformMatrix(ref mat);
        }

        //
        public void SetTransformMatrixPos(in Vector3 pos)
        {
            Matrix mat = Matrix.CreateTranslation(pos);

            SetTransformMatrix(ref mat);
        }

        public void SetTransformMatrixRot(in Vector3 rot)
        {
            Matrix mat = CalcTransformMatrixRot(in rot);

            SetTransformMatrix(ref mat);
        }

        public void SetTransformMatrixScale(in Vector3 scale)
        {
            Matrix mat = Matrix.CreateScale(scale);

            SetTransformMatrix(ref mat);
        }

        //
        public void SetTransformMatrixPosRot(in Vector3 pos, in Vector3 rot)
        {
            Matrix mat = CalcTransformMatrixPosRot(in pos, in rot);

            SetTransformMatrix(ref mat);
        }
        public void SetTransformMatrixPosRotDeg(in Vector3 pos, in Vector3 rot)
        {
            Vector3 rotRadians = new Vector3(rot.X * RADIAN_FACTOR, rot.Y * RADIAN_FACTOR, rot.Z * RADIAN_FACTOR);

            Matrix mat = CalcTransformMatrixPosRot(in pos, in rotRadians);

            SetTransformMatrix(ref mat);
        }
        public void SetTransformMatrixPosRotZyx(in Vector3 pos, in Vector3 rot)
        {
            Matrix mat = CalcTransformMatrixZYXPosRot(in pos, in rot);

            SetTransformMatrix(ref mat);
        }
        public void SetTransformMatrixPosRotZyxDeg(in Vector3 pos, in Vector3 rot)
        {
            Matrix mat = CalcTransformMatrixZyxDegreesPosRot(in pos, in rot);

            SetTransformMatrix(ref mat);
        }

        //
        public void SetTransformMatrixPosRotScale(in Vector3 pos, in Vector3 rot, in Vector3 scale)
        {
            // The scale is applied before the rotation and the translation, so the scaling happens
            // along the object's own axes.
            Matrix mat = CalcTransformMatrixPosRot(in pos, in rot);

            mat = Matrix.Multiply(Matrix.CreateScale(scale.X, scale.Y, scale.Z), mat);

            SetTransformMatrix(ref mat);
        }
        public void SetTransformMatrixPosRotScaleDeg(in Vector3 pos, in Vector3 rot, in Vector3 scale)
        {
            Vector3 rotRadians = new Vector3(rot.X * RADIAN_FACTOR, rot.Y * RADIAN_FACTOR, rot.Z * RADIAN_FACTOR);
            Matrix mat = CalcTransformMatrixPosRot(in pos, in rotRadians);

            mat = Matrix.Multiply(Matrix.CreateScale(scale.X, scale.Y, scale.Z), mat);

            SetTransformMatrix(ref mat);
        }

        //
        public void SetTransformMatrixXScaleZRotPos(float xscale, float zdeg, float px, float py, float pz)
        {
            Log.ErrorNotVerified();

            Vector3 pos;
            pos.X = px;
            pos.Y = py;
            pos.Z = pz;
            Vector3 rot;
            rot.X = zdeg * RADIAN_FACTOR;
            rot.Y = 0;
            rot.Z = 0;
            Matrix mat = CalcTransformMatrixPosRot(in pos, in rot);

            mat = Matrix.Multiply(Matrix.CreateScale(xscale, 1, 1), mat);

            SetTransformMatrix(ref mat);
        }

        //
        private Matrix CalcTransformMatrixPosRot (in Vector3 pos, in Vector3 rot)
        {
            // With row vectors, this applies the Y rotation first, then X, then Z, then the
            // translation. For example, rot.Z of pi/2 at the origin turns the point (1, 0, 0) into
            // (0, 1, 0).
            return Matrix.Multiply(Matrix.Multiply(Matrix.Multiply(Matrix.CreateRotationY(rot.Y), Matrix.CreateRotationX(rot.X)), Matrix.CreateRotationZ(rot.Z)), Matrix.CreateTranslation(pos.X, pos.Y, pos.Z));
        }

        //
        private Matrix CalcTransformMatrixPos (in Vector3 pos)
        {
            return Matrix.CreateTranslation(pos.X, pos.Y, pos.Z);
        }

        //
        private Matrix CalcTransformMatrixRot (in Vector3 rot)
        {
            // Uses the same Y, X, Z order as CalcTransformMatrixPosRot, without the translation.
            return Matrix.Multiply(Matrix.Multiply(Matrix.CreateRotationY(rot.Y), Matrix.CreateRotationX(rot.X)), Matrix.CreateRotationZ(rot.Z));
        }

        //
        private Matrix CalcTransformMatrixZYXPosRot(in Vector3 pos, in Vector3 rot)
        {
            // The components are used as rot.Y about Z first, then rot.X about Y, then rot.Z about
            // X, then the translation.
            return Matrix.Multiply(Matrix.Multiply(Matrix.Multiply(Matrix.CreateRotationZ(rot.Y), Matrix.CreateRotationY(rot.X)), Matrix.CreateRotationX(rot.Z)), Matrix.CreateTranslation(pos.X, pos.Y, pos.Z));
        }

        //
        private Matrix CalcTransformMatrixZYXPos (in Vector3 pos)
        {
            return Matrix.CreateTranslation(pos.X, pos.Y, pos.Z);
        }

        //
        private Matrix CalcTransformMatrixZYXRot (in Vector3 rot)
        {
            return Matrix.Multiply(Matrix.Multiply(Matrix.CreateRotationZ(rot.Y), Matrix.CreateRotationY(rot.X)), Matrix.CreateRotationX(rot.Z));
        }

        //
        private Matrix CalcTransformMatrixZyxDegreesPosRot(in Vector3 pos, in Vector3 rot)
        {
            // The same axis use as the ZYX version, with each angle converted from degrees first.
            return Matrix.Multiply (Matrix.Multiply (Matrix.Multiply (Matrix.CreateRotationZ (rot.Y * RADIAN_FACTOR), Matrix.CreateRotationY (rot.X*RADIAN_FACTOR)), Matrix.CreateRotationX (rot.Z*RADIAN_FACTOR)), 
                Matrix.CreateTranslation(pos.X, pos.Y, pos.Z));
        }

        //
        private Matrix CalcTransformMatrixZyxDegreesPos(in Vector3 pos)
        {
            return Matrix.CreateTranslation(pos.X, pos.Y, pos.Z);
        }

        //
        private Matrix CalcTransformMatrixZyxDegreesRot(in Vector3 rot)
        {
            return Matrix.Multiply(Matrix.Multiply(Matrix.CreateRotationZ(rot.Y * RADIAN_FACTOR), Matrix.CreateRotationY(rot.X * RADIAN_FACTOR)), Matrix.CreateRotationX(rot.Z * RADIAN_FACTOR));
        }

        // 
        public void SetupLookAtView(in Vector3 lookFrom, in Vector3 lookAt)
        {
            // Z is treated as up. The direction from lookFrom to lookAt must not be parallel to
            // this up vector for the view to be well defined.
            Vector3 up = new Vector3(0.0f, 0.0f, 1.0f);

            _viewMatrix = Matrix.CreateLookAt(lookFrom, lookAt, up);

            UpdateViewMatrix();
        }
        public void SetupLookAtViewForOrientation(in Vector3 lookFrom, in Vector3 lookAt)
        {
            SetupLookAtView (in lookFrom, in lookAt);
        }

        //
        public void SetupLookAtViewInvUp (in Vector3 lookFrom, in Vector3 lookAt) 
        {
            // With -Z as up, the view is rolled 180 degrees about the look direction compared with
            // SetupLookAtView.
            Vector3 lf2 = new Vector3 (lookFrom.X, lookFrom.Y, lookFrom.Z);
            Vector3 la2 = new Vector3 (lookAt.X, lookAt.Y, lookAt.Z);
            Vector3 up = new Vector3 (0.0f, 0.0f, -1.0f);

            _viewMatrix = Matrix.CreateLookAt (lf2, la2, up);

            UpdateViewMatrix();
        }

        //
        public void SetupLookAtViewAxisUp (in Vector3 lookFrom, in Vector3 lookAt, in Vector3 upAxis)
        {
            Vector3 lf2 = new Vector3 (lookFrom.X, lookFrom.Y, lookFrom.Z);
            Vector3 la2 = new Vector3 (lookAt.X, lookAt.Y, lookAt.Z);
            Vector3 up = new Vector3 (upAxis.X, upAxis.Y, upAxis.Z);

            _viewMatrix = Matrix.CreateLookAt (lf2, la2, up);

            UpdateViewMatrix();
        }

        /// <summary>
        /// Both viewports start at the window's virtual size with depth 0 to 1, so the ratios begin
        /// at (1, 1).
        /// </summary>
        private void ViewportsInit()
        {
            _fullViewport.X             = 0;
            _fullViewport.Y             = 0;
            _fullViewport.Width         = _window.VirtualSize.W;
            _fullViewport.Height        = _window.VirtualSize.H;
            _fullViewport.MinDepth      = 0f;
            _fullViewport.MaxDepth      = 1f;

            _viewport.X                 = 0;
            _viewport.Y                 = 0;
            _viewport.Width             = _window.VirtualSize.W;
            _viewport.Height            = _window.VirtualSize.H;
            _viewport.MinDepth          = 0f;
            _viewport.MaxDepth          = 1f;

            _viewportIsFullscreen = true;

            ViewportUpdateRatios();
        }

        /// <summary>
        /// For example, a 1280x720 virtual size with a 640x360 viewport gives a ratio of 0.5 and an
        /// inverse of 2. A zero width or height gives a ratio of 0 and an inverse of 1.
        /// </summary>
        private void ViewportUpdateRatios()
        {
            _viewportRatio.X = (float)_viewport.Width / (float)_window.VirtualSize.W;
            _viewportRatio.Y = (float)_viewport.Height / (float)_window.VirtualSize.H;

            if (_viewport.Width > 0)
            {
                _viewportRatioInv.X = (float)_window.VirtualSize.W / (float)_viewport.Width;
            }
            else
            {
                _viewportRatioInv.X = 1;
            }

            if (_viewport.Height > 0)
            {
                _viewportRatioInv.Y = (float)_window.VirtualSize.H / (float)_viewport.Height;
            }
            else
            {
                _viewportRatioInv.Y = 1;
            }
        }


        private void ViewportsSetDefaultSettings()
        {
            ViewportsResetVariables();
        }

        private void ViewportsResetVariables()
        {
            _viewportIsFullscreen = true;
        }

        /// <summary>
        /// Rebuilds the full viewport from the window's actual Size, where ViewportsInit used
        /// VirtualSize, and then reapplies whichever viewport is current.
        /// </summary>
        public void SetFullViewportSize()
        {
            _fullViewport.X             = 0;
            _fullViewport.Y             = 0;
            _fullViewport.Width         = _window.Size.W;
            _fullViewport.Height        = _window.Size.H;
            _fullViewport.MinDepth      = 0f;
            _fullViewport.MaxDepth      = 1f;            

            if (_viewportIsFullscreen)
            {
                SetViewportFullScreen();
            }
            else
            {
                DoSetViewport(_viewport);
            }
        }

        /// <summary>
        /// Only the rectangle is copied into _viewport; the device receives _fullViewport,
        /// including its 0 to 1 depth range.
        /// </summary>
        public void SetViewportFullScreen()
        {
            _viewport.X = _fullViewport.X;
            _viewport.Y = _fullViewport.Y;
            _viewport.Width = _fullViewport.Width;
            _viewport.Height = _fullViewport.Height;

            _viewportIsFullscreen = true;

            ViewportUpdateRatios();

            DoSetViewport(_fullViewport);
        }

        //
        public void SetViewportToSize(int X, int Y, int Width, int Height)
        {
            // DoSetViewport writes straight to _program.GraphicsDevice, so a created device is
            // needed.
            _viewport.X             = X;
            _viewport.Y             = Y;
            _viewport.Width         = Width;
            _viewport.Height        = Height;

            _viewportIsFullscreen = false;

            ViewportUpdateRatios();

            DoSetViewport(_viewport);
        }
        public void SetViewportToSize (in Dimension d)
        {
            SetViewportToSize((int)d.X, (int)d.Y, (int)d.W, (int)d.H);
        }
        public void SetViewportToSize (in IDimension d)
        {
            SetViewportToSize(d.X, d.Y, d.W, d.H);
        }

        /// <summary>
        /// Each value is scaled by the window ratio and rounded; with ratio 1.5, (10, 10, 100, 50)
        /// becomes (15, 15, 150, 75).
        /// </summary>
        public void SetViewportToSizeRatioed(int X, int Y, int Width, int Height)
        {
            SetViewportToSize((int)Math.Round(X * _window._ratio.X), (int)Math.Round(Y * _window._ratio.Y), (int)Math.Round(Width * _window._ratio.X), (int)Math.Round(Height * _window._ratio.Y));
        }
        public void SetViewportToSizeRatioed(in Dimension d)
        {
            SetViewportToSize((int)Math.Round(d.X * _window._ratio.X), (int)Math.Round(d.Y * _window._ratio.Y), (int)Math.Round(d.W * _window._ratio.X), (int)Math.Round(d.H * _window._ratio.Y));
        }
        public void SetViewportToSizeWithOrientationRatioed(int X, int Y, int Width, int Height)
        {
            SetViewportToSizeRatioed(X, Y, Width, Height);
        }
        public void SetViewportToSizeWithOrientationRatioed(in Dimension d)
        {
            SetViewportToSizeRatioed((int)d.X, (int)d.Y, (int)d.W, (int)d.H);
        }
        /// <summary>
        /// The static helpers build a viewport with depth 0 to 1 without changing any state.
        /// </summary>
        public static Viewport ViewportFromSize (int X, int Y, int Width, int Height)
        {
            return new Viewport(X, Y, Width, Height, 0f, 1f);
        }
        public static Viewport ViewportFromSize (Dimension d)
        {
            return new Viewport((int)d.X, (int)d.Y, (int)d.W, (int)d.H, 0f, 1f);
        }
        public Viewport ViewportFromSizeRatioed (int X, int Y, int Width, int Height)
        {
            return ViewportFromSize((int)Math.Round(X * _window._ratio.X), (int)Math.Round(Y * _window._ratio.Y),
                (int)Math.Round(Width * _window._ratio.X), (int)Math.Round(Height * _window._ratio.Y));
        }

        //
        public void SetViewportToViewportStruct(in Viewport vp)
        {
            // Only the rectangle is kept in _viewport, while the device receives vp itself, so
            // vp's own depth range is used.
            _viewport.X         = vp.X;
            _viewport.Y         = vp.Y;
            _viewport.Width     = vp.Width;
            _viewport.Height    = vp.Height;

            _viewportIsFullscreen = false;

            ViewportUpdateRatios();

            DoSetViewport (vp);
        }
        public void SetViewportToViewportStructRatioed(in Viewport vp)
        {
            SetViewportToSizeRatioed(vp.X, vp.Y, vp.Width, vp.Height);
        }
        public void SetViewportToViewportStructWithOrientationRatioed(in Viewport vp)
        {
            SetViewportToViewportStructRatioed(in vp);
        }

        //
        public Viewport GetFullScreenViewportCopy () { return _fullViewport; }
        public bool IsViewportFullScreen() { return _viewportIsFullscreen; }
        /// <summary>
        /// While full screen this returns _fullViewport; otherwise it returns _viewport.
        /// </summary>
        public Viewport GetCurrentViewportCopy()
        {
            if (_viewportIsFullscreen)
                return _fullViewport;
            else
                return _viewport;
        }

        //
        private void DoSetViewport (in Viewport vp)
        {
            _program.GraphicsDevice.Viewport = vp;
        }

        // The last copied one gets overridden.
        public bool SetViewportToFullScreenIfNeeded()
        {
            // An earlier save that was never restored is logged and discarded. When already full
            // screen, nothing is saved and false is returned.
            if (_savedViewport2)
            {
                // Error - not restored
                Log.Error("Not restored.");
                _savedViewport2 = false;
            }

            // Nothing to do?
            if (_viewportIsFullscreen) return false;

            _saveViewport2 = _viewport;

            SetViewportFullScreen();

            _savedViewport2 = true;

            return true;
        }

        /// <summary>
        /// Restoring goes through SetViewportToViewportStruct, so the full-screen flag ends false
        /// and the ratios are recomputed.
        /// </summary>
        public void RestoreAfterSettingViewportToFullScreen()
        {
            if (!_savedViewport2)
            {
                // Error - not saved.
                Log.Error("Not saved.");

                return;
            }

            SetViewportToViewportStruct(_saveViewport2);
            _savedViewport2 = false;
        }

        //
        public Vector3 ConvertWindowCoordinatesToViewportCoordinates (in Viewport vp, in Vector3 pos)
        {
            // Scales a window position into the viewport and offsets it. For example, with an
            // 800x600 window and viewport (100, 50, 400, 300), the point (400, 300) maps to (300,
            // 200).
            return new Vector3 (
                ((pos.X * vp.Width) / _window.Size.W) + vp.X,
                ((pos.Y * vp.Height) / _window.Size.H) + vp.Y,
                pos.Z);
        }

        /// <summary>
        /// Passing null makes the conversion use the window size with no offset.
        /// </summary>
        public bool GetScreenPointInFullScreen (in Vector2 sPos, float zIn, ref Vector3 vOut)
        {
            return GetScreenPointInViewportStruct (null, in sPos, zIn, ref vOut);
        }

        public bool GetScreenPointInCurrentViewport (in Vector2 sPos, float zIn, ref Vector3 vOut)
        {
            // A full-screen viewport is passed as null, so the window size is used instead of
            // _viewport.
            return GetScreenPointInViewportStruct (_viewportIsFullscreen ? null : new Viewport?(_viewport), in sPos, zIn, ref vOut);
        }

        /// <summary>
        /// Casts a ray from the camera through a screen point and returns where it meets the plane
        /// z = zIn. It returns false when the point is outside the viewport, when a size or
        /// projection scale is zero, or when the ray is parallel to the plane.
        /// </summary>
        public bool GetScreenPointInViewportStruct (in Viewport? vp, in Vector2 sPos, float zIn, ref Vector3 vOut)
        {
            // Screen Position
            float sx = sPos.X;
            float sy = sPos.Y;

            // Window Width and height
            int ww;
            int wh;

            // If the viewport is specified, adjust it
            if (vp.HasValue)
            {
                // The bounds test includes the edges, so a point exactly on the right or bottom
                // edge is accepted. The point is then made relative to the viewport corner.
                if (sx < vp.Value.X || sx > vp.Value.X + vp.Value.Width
                        || sy < vp.Value.Y || sy > vp.Value.Y + vp.Value.Height)
                    return false;

                ww = vp.Value.Width;
                wh = vp.Value.Height;

                sx -= vp.Value.X;
                sy -= vp.Value.Y;
            }
            else
            {
                ww = _window.Size.W;
                wh = _window.Size.H;
            }

            // A zero projection scale would make the divisions below undefined, so such input is
            // rejected.
            if (ww <= 0 || wh <= 0 || _projectionMatrix.M11 == 0 || _projectionMatrix.M22 == 0)
                return false;

            //re-invert x and y
            sx = ww - sx;
            sy = wh - sy;

            //transform the screen point (2d) into 3d space
            Vector3 rayPos = new Vector3();
            // Maps the point to -1..1 and divides by the projection scale to get a view-space
            // direction at depth 1. For example, ww 800 and sx 600 give 0.5 before the division.
            rayPos.X = (((2.0f * sx) / ww) - 1.0f) / _projectionMatrix.M11;
            rayPos.Y = -(((2.0f * sy) / wh) - 1.0f) / _projectionMatrix.M22;
            rayPos.Z = 1.0f;

            //hmm, usually I would use the Transform(Vector3) call here but
            //because I used the inverse of my view matrix I actually need to
            //Transform(Vector2) (which multiplies like the method in this snippet)
            //to successfully apply all transformations.

            //apply the transform information
            Vector3 rayDir = new Vector3();
            rayDir.X = ((rayPos.X * _inverseViewMatrix.M11) + (rayPos.Y * _inverseViewMatrix.M21) + (rayPos.Z * _inverseViewMatrix.M31));
            rayDir.Y = ((rayPos.X * _inverseViewMatrix.M12) + (rayPos.Y * _inverseViewMatrix.M22) + (rayPos.Z * _inverseViewMatrix.M32));
            rayDir.Z = ((rayPos.X * _inverseViewMatrix.M13) + (rayPos.Y * _inverseViewMatrix.M23) + (rayPos.Z * _inverseViewMatrix.M33));


            Vector3 worldPos = new Vector3();
            // The translation row of the inverse view is the camera position in world space, where
            // the ray starts.
            worldPos.X = _inverseViewMatrix.M41;
            worldPos.Y = _inverseViewMatrix.M42;
            worldPos.Z = _inverseViewMatrix.M43;


            //grab the x, y and z components of our transformed screen point with respect to the world...
            //worldPos.Z is the component closest to the 2d screen
            //rayDir is the point out in the world, away from the 2d screen
            //add in the screen distance to the direction

            if (rayDir.Z == 0) return false;

            // For example, a camera at (0, 0, 10), a ray direction of (0.1, 0.2, -1) and zIn 0
            // give travel 10 and a result of (1, 2, 0). Only X and Y are computed; Z is set to
            // zIn.
            float travel = (zIn - worldPos.Z) / rayDir.Z;
            vOut.X = worldPos.X + (travel * rayDir.X);
            vOut.Y = worldPos.Y + (travel * rayDir.Y);
            if (vOut.Z != zIn)
                vOut.Z = zIn;

            return true;
        }

        /// <summary>
        /// Projects through _viewport using the current world matrix, so the point is taken in the
        /// current model space. Depth is dropped from the result.
        /// </summary>
        public Vector2 Convert3DPointTo2D (in Vector3 point3dIn, bool returnRatioed = true)
        {
            Vector3 v = _viewport.Project (point3dIn, _projectionMatrix, _viewMatrix, _transformMatrix);

            // Multiplying by the window's inverse ratio turns device pixels back into window
            // units; an inverse of 0.5 turns 400 into 200.
            if (returnRatioed)
                return new Vector2 (v.X * _window._ratioInv.X, v.Y * _window._ratioInv.Y);
            else
                return new Vector2(v.X, v.Y);
        }

        /// <summary>
        /// A disposable scope for 2D drawing. The constructor records each change it makes, and
        /// Dispose undoes only those changes, in reverse order.
        /// </summary>
        public class SetupFor2DRender : IDisposable
        {
            private Graphics _graphics;

            Viewport? _saveViewport;
            bool _turnedOffLighting;
            bool _turnedOnLighting;
            bool _enabledBlending;
            bool _p2d;
            bool _beganRendering;

            public SetupFor2DRender(Graphics graphics, bool turnOffLighting = true, bool ensureFullViewport = true, bool enableBlending = true)
            {
                _graphics = graphics;

                // A null Graphics is logged and every flag stays false, so Dispose returns at
                // once.
                if (_graphics == null)
                {
                    Log.ErrorBadParameters();
                    return;
                }
                // When the device is not ready, no change is made, leaving nothing for Dispose to
                // undo.
                if (!_graphics.IsGraphicsDeviceReady())
                {
                    Log.Error("Cannot render now.");
                    return;
                }
                // The current viewport is saved only when it is not already full screen, so
                // Dispose restores just what was changed.
                if (ensureFullViewport && !graphics._viewportIsFullscreen)
                {
                    _saveViewport = graphics.GetCurrentViewportCopy();
                    graphics.SetViewportFullScreen();
                }

                // Exactly one lighting flag can be set, recording which way this scope switched
                // lighting.
                if (turnOffLighting)
                    _turnedOffLighting = _graphics.TurnOffLightingIfNeeded();
                else
                    _turnedOnLighting = _graphics.TurnOnLightingIfNeeded();

                // The default type is enabled only when blending was off, so a caller's own blend
                // type is kept.
                if (enableBlending && !_graphics.IsBlendingEnabled())
                {
                    _graphics.EnableDefaultBlendingType();
                    _enabledBlending = true;
                }

                // Runs after the lighting change, so the lighting state pushed by PrepareFor2D is
                // the one this scope has already set.
                _p2d = _graphics.PrepareFor2DIfNeeded(turnOffLighting);

                // Opens a batch with default arguments (LinearWrap sampling) only when none is
                // open.
                _beganRendering = _graphics.BeginRenderingIfNeeded();
            }

            /// <summary>
            /// The batch is ended first, because RestoreAfter2D refuses to run while rendering and
            /// DisableBlending would otherwise restart a batch.
            /// </summary>
            public void Dispose()
            {
                if (_graphics == null) return;

                // A batch that was already open when the scope began is left open.
                if (_beganRendering)
                    _graphics.EndRendering();
                if (_p2d)
                    _graphics.RestoreAfter2D();
                if (_enabledBlending)
                    _graphics.DisableBlending();

                // Lighting is switched back the opposite way to the constructor's change, after
                // RestoreAfter2D has reapplied the lighting state it saved.
                if (_turnedOnLighting)
                    _graphics.TurnOffLighting();
                else if (_turnedOffLighting)
                    _graphics.TurnOnLighting();
                // The saved viewport is restored last, which also marks the viewport as not full
                // screen.
                if (_saveViewport.HasValue)
                    _graphics.SetViewportToViewportStruct(_saveViewport.Value);
            }
        };
    }
}

/*
 * Keeps a single live view (an eye point and a target point) and up to twelve stored camera
 * settings, and pushes the view into the program's graphics object. SetView and SetViewMobile turn
 * a stored or layout-specific CameraSetting into the LookFrom/LookAt pair, set field of view and
 * aspect, then call Update. The mouse and wheel handlers move those two vectors directly: button 0
 * pans, button 1 rotates and zooms, and the wheel zooms. A release or wheel step can optionally
 * write the result back into the current stored setting. Default settings come from
 * SetDefaultOptions, which first offers the job to a static callback shared by every instance.
 */
using System.Reflection;
using Engine;
using Microsoft.Xna.Framework;
using static Microsoft.Xna.Framework.MathHelper;

namespace BrasaRix.Modules
{
    public class Cameras
    {
        // Constants:
        public const int NUM_USER_CAMERAS = 10;
        /// <summary>
        /// Size of CameraOptions.Cams; valid camera numbers run from 0 to 11.
        /// </summary>
        public const int MAX_CAMERAS = 12;
        public const float DEFAULT_FOV = 30.0f;
        public const float DEFAULT_ASPECT_DESKTOP = 1.3f;

        /// <summary>
        /// Lower bound for the horizontal eye-to-target offset after an angle or length change, so
        /// the eye never sits exactly above the target.
        /// </summary>
        public const float MIN_DISTANCE = 0.00001f;
        public const float MIN_LENGTH = 20.0f;
        /// <summary>
        /// Angle limits in degrees for SetAngle when clamping is requested; 0 means straight above
        /// the target and 89 is nearly level with it.
        /// </summary>
        public const float MIN_NORM_ANGLE_DEG = 0.0f;
        public const float MAX_NORM_ANGLE_DEG = 89.0f;
        /// <summary>
        /// Converted to radians because SetAngle feeds the angle straight to Sin and Cos; 89
        /// degrees becomes about 1.553.
        /// </summary>
        public const float MIN_NORM_ANGLE = MIN_NORM_ANGLE_DEG * (Pi / 180.0f);
        public const float MAX_NORM_ANGLE = MAX_NORM_ANGLE_DEG * (Pi / 180.0f);

        // Statics:
        private static GetDefaultCameraSettingDelegate GetDefaultCameraSettingsCB;

        // Fields:
        private Program _program;
        /// <summary>
        /// Fixed settings used only by SetViewMobile for the non-11 cameras; with a Distance of
        /// almost zero, the eye sits nearly straight above the target, higher in landscape (232)
        /// than portrait (215).
        /// </summary>
        private CameraSetting _handheldPortrait;
        private CameraSetting _handheldLandscape;
        private CameraSetting _tabletPortrait;
        private CameraSetting _tabletLandscape;

        /// <summary>
        /// Live eye position; Z is the vertical axis in this class, as Height is added to Z when
        /// converting from a CameraSetting.
        /// </summary>
        public Vector3 LookFrom;
        public Vector3 LookAt;
        /// <summary>
        /// Stored camera slots plus the index of the current one; SetOptionsToDefault replaces it
        /// with a fresh default instance.
        /// </summary>
        public CameraOptions Options;
        /// <summary>
        /// Last far-clip-based length cap from CalcMaxLength; left unchanged while the graphics
        /// device is not ready.
        /// </summary>
        public float? MaxLength;

        /// <summary>
        /// Only the nonzero test in SetViewMobile reads these, because that method takes the aspect
        /// from the window instead.
        /// </summary>
        private const float ASPECT_HANDHELD_PORTRAIT = 0.73f;
        private const float ASPECT_HANDHELD_LANDSCAPE = 1.6f;
        private const float ASPECT_TABLET_PORTRAIT = 0.8f;
        private const float ASPECT_TABLET_LANDSCAPE = 1.44f;

        // Mouse dragging and zooming:
        private Vector3? _dragStartPos;
        private Vector3? _dragStartLookAt;
        private Vector3? _dragStartLookFrom;
        private bool _dragMovedMouse;
        /// <summary>
        /// Raw screen position from the previous rotate/zoom step; non-null only between a button 1
        /// press and any release.
        /// </summary>
        private Vector2? _zoomStartPos;
        private bool _zoomMovedMouse;

        public Vector3 GetLookAtPoint()
        {
            return LookAt;
        }
        public Vector3 GetLookFromPoint()
        {
            return LookFrom;
        }

        // Constructors:
        public Cameras(Program program, GetDefaultCameraSettingDelegate getDefaultCamerasSettingsCB = null)
        {
            Log.Assert(program != null, "No program");
            _program = program;

            LookFrom = new Vector3(0.0f, 1.0f, 1.0f);
            LookAt = new Vector3(0.0f, 0.0f, 0.0f);

            _handheldPortrait = new CameraSetting
            {
                From = new Vector3(0.0f, 0.0f, -100.0f),
                Side = 0.0f,
                Distance = 0.0001f,
                Height = 215.0f,
                FOV = DEFAULT_FOV,
                Aspect = ASPECT_HANDHELD_PORTRAIT,
            };
            _handheldLandscape = new CameraSetting
            {
                From = new Vector3(0.0f, 0.0f, -100.0f),
                Side = 0.0f,
                Distance = 0.0001f,
                Height = 232.0f,
                FOV = DEFAULT_FOV,
                Aspect = ASPECT_HANDHELD_LANDSCAPE,
            };
            _tabletPortrait = new CameraSetting
            {
                From = new Vector3(0.0f, 0.0f, -100.0f),
                Side = 0.0f,
                Distance = 0.0001f,
                Height = 215.0f,
                FOV = DEFAULT_FOV,
                Aspect = ASPECT_TABLET_PORTRAIT,
            };
            _tabletLandscape = new CameraSetting
            {
                From = new Vector3(0.0f, 0.0f, -100.0f),
                Side = 0.0f,
                Distance = 0.0001f,
                Height = 232.0f,
                FOV = DEFAULT_FOV,
                Aspect = ASPECT_TABLET_LANDSCAPE,
            };

            GetDefaultCameraSettingsCB = getDefaultCamerasSettingsCB;
            Options = new CameraOptions();
        }
        public void SetOptionsToDefault()
        {
            Options = new CameraOptions();
        }

        #region Restore_To_Default
        /// <summary>
        /// Resets one slot of the live Options, or all slots when num is -1, through
        /// SetDefaultOptions.
        /// </summary>
        public void RestoreToDefault(int num)
        {
            if (_program == null)
            {
                // This shouldn't happen since was given in constructor to constructor of Cameras.
                Log.ErrorInternalError();
                return;
            }
            SetDefaultOptions(Options, num);
        }
        /// <summary>
        /// Caps zoom distance at 90 percent of the far clip plane, so a far plane of 1000 gives
        /// 900. Returns null when the graphics device is missing or not ready.
        /// </summary>
        public float? CalcMaxLength()
        {
            if (_program == null)
            {
                // This shouldn't happen since was given in constructor to constructor of Cameras.
                Log.ErrorInternalError();
                return null;
            }
            if (_program._graphics == null || !_program._graphics.IsGraphicsDeviceReady())
            {
                return null;
            }
            MaxLength = _program._graphics.GetPerspectiveFarPlane() * 0.9f;
            return MaxLength;
        }
        public CameraSetting GetCurrentCameraSettings()
        {
            // Returns null with a logged error for an out-of-range index, so callers that
            // dereference the result need a valid Current.
            if (Options.Current < 0 || Options.Current >= Options.Cams.Length)
            {
                Log.Error("Bad current camera number: " + Options.Current);
                return null;
            }
            return Options.Cams[Options.Current];
        }

        /// <summary>
        /// Set default settings to camera options.
        /// </summary>
        /// <param name="co">Camera options.</param>
        /// <param name="num">
        /// Camera number.
        /// Use -1 here to set default settings for all cameras.
        /// </param>
        public static void SetDefaultOptions(CameraOptions co, int num)
        {
            if (co == null)
            {
                return;
            }

            // A callback that returns true fully replaces the built-in defaults below, and the
            // range check is skipped as well.
            if (GetDefaultCameraSettingsCB != null)
            {
                if (GetDefaultCameraSettingsCB(co, num))
                {
                    // Default is plugged in and it returned true which means game wants to handle settings.
                    return;
                }
                // otherwise just continue to default code
            }

            // Only -1 (all cameras) and 0 to 11 are accepted.
            if (num < -1 || num >= MAX_CAMERAS)
            {
                Log.Error("Bad num " + num + ".");
                return;
            }

            // Since -1 is the only negative value that gets past the range check, num < 0 means
            // "reset every slot." Each block writes into the existing CameraSetting object instead
            // of replacing it, so references held elsewhere see the new values.
            if (num < 0 || num == 0)
            {
                CameraSetting c0 = co.Cams[0];
                // From holds the target with Y negated. With Distance near zero, this camera and
                // cameras 5 and 11 look almost straight down.
                c0.From = new Vector3(0.0f, -5.1598101f, -100.0f);
                c0.Side = 0.0f;
                c0.Distance = 0.0001f;
                c0.Height = 215.169937f;
                c0.FOV = DEFAULT_FOV;
                c0.Aspect = 1.27961588f;
            }
            if (num < 0 || num == 1)
            {
                CameraSetting c1 = co.Cams[1];
                // Traced through UpdateLookFromAndAtVectors: LookAt becomes (0, 1.716, 12.150) and
                // LookFrom becomes (0, 1.716 - 16.823 = -15.107, 12.150 + 100.239 = 112.389).
                c1.From = new Vector3(0.0f, -1.7158899f, 12.1495399f);
                c1.Side = 0.0f;
                c1.Distance = 16.8225098f;
                c1.Height = 100.239227f;
                c1.FOV = DEFAULT_FOV;
                c1.Aspect = 1.31036866f;
            }
            if (num < 0 || num == 2)
            {
                CameraSetting c2 = co.Cams[2];
                c2.From = new Vector3(0.0f, -1.19532990f, 6.36364f);
                c2.Side = 0.0f;
                c2.Distance = 27.1028683f;
                c2.Height = 100.794403f;
                c2.FOV = DEFAULT_FOV;
                c2.Aspect = 1.35179198f;
            }
            if (num < 0 || num == 3)
            {
                CameraSetting c3 = co.Cams[3];
                c3.From = new Vector3(0.0f, 3.01025987f, 11.7824602f);
                c3.Side = 0.0f;
                c3.Distance = 35.0689201f;
                c3.Height = 85.5187378f;
                c3.FOV = DEFAULT_FOV;
                c3.Aspect = 1.40441597f;
            }
            if (num < 0 || num == 4)
            {
                CameraSetting c4 = co.Cams[4];
                c4.From = new Vector3(0.0f, 9.318689f, 14.9532700f);
                c4.Side = 0.0f;
                c4.Distance = 42.0561295f;
                c4.Height = 66.9158936f;
                c4.FOV = DEFAULT_FOV;
                c4.Aspect = 1.44037914f;
            }
            if (num < 0 || num == 5)
            {
                CameraSetting c5 = co.Cams[5];
                c5.From = new Vector3(0.0f, -5.06131f, -100.0f);
                c5.Side = 0.0f;
                c5.Distance = 0.0001f;
                c5.Height = 207.259216f;
                c5.FOV = DEFAULT_FOV;
                c5.Aspect = 1.29892874f;
            }
            if (num < 0 || num == 6)
            {
                CameraSetting c6 = co.Cams[6];
                c6.From = new Vector3(0.0f, -10.2916698f, -27.1028099f);
                c6.Side = 0.0f;
                c6.Distance = 34.5795097f;
                c6.Height = 127.244232f;
                c6.FOV = DEFAULT_FOV;
                c6.Aspect = 1.33675349f;
            }
            if (num < 0 || num == 7)
            {
                CameraSetting c7 = co.Cams[7];
                c7.From = new Vector3(0.0f, 1.27531f, 5.34909010f);
                c7.Side = 0.0f;
                c7.Distance = 39.6399498f;
                c7.Height = 79.5024490f;
                c7.FOV = DEFAULT_FOV;
                c7.Aspect = 1.46224f;
            }
            if (num < 0 || num == 8)
            {
                CameraSetting c8 = co.Cams[8];
                c8.From = new Vector3(0.0f, 3.4749198f, 12.1495399f);
                c8.Side = 0.0f;
                c8.Distance = 38.3178215f;
                c8.Height = 88.972679f;
                c8.FOV = DEFAULT_FOV;
                c8.Aspect = 1.32757032f;
            }
            if (num < 0 || num == 9)
            {
                CameraSetting c9 = co.Cams[9];
                c9.From = new Vector3(0.0f, -2.93645f, -4.6728999f);
                c9.Side = 0.0f;
                c9.Distance = 58.87854f;
                c9.Height = 81.851745f;
                c9.FOV = DEFAULT_FOV;
                c9.Aspect = 1.44409203f;
            }
            if (num < 0 || num == NUM_USER_CAMERAS)
            {
                CameraSetting c10 = co.Cams[NUM_USER_CAMERAS];
                c10.From = new Vector3(0.0f, -1.14859998f, 12.1495399f);
                c10.Side = 0.0f;
                c10.Distance = 38.3178215f;
                c10.Height = 85.308411f;
                c10.FOV = DEFAULT_FOV;
                c10.Aspect = 1.25839996f;
            }
            if (num < 0 || num == 11)
            {
                CameraSetting c11 = co.Cams[11];
                c11.From = new Vector3(0.0f, 0.0f, -100.0f);
                c11.Side = 0.0f;
                c11.Distance = 0.0001f;
                c11.Height = 204.166718f;
                // Camera 11 is the only default with an FOV other than DEFAULT_FOV.
                c11.FOV = 31.1f;
                c11.Aspect = 1.0226424f;
            }
        }

        #endregion

        // Set and update camera views Methods:
        public void SetView(int cam, float? aspectMult = null)
        {
            // On mobile the whole call goes to SetViewMobile with no layout override, and
            // aspectMult is ignored.
            if (Platform.IsMobile())
            {
                SetViewMobile(cam, Program.Layout.Unset);
                return;
            }

            if (_program == null)
            {
                // This shouldn't happen since was given in constructor to constructor of Cameras.
                Log.ErrorInternalError();
                return;
            }
            if (_program._graphics == null)
            {
                return;
            }
            CameraSetting cs;
            // A negative cam selects Options.Current; an out-of-range Current is logged and reset
            // to slot 0 before use.
            if (cam < 0) // use current if -1 given
            {
                if (Options.Current < 0 || Options.Current >= MAX_CAMERAS)
                {
                    Log.Error("Bad current camera " + Options.Current + " (" + MAX_CAMERAS + ")");
                    Options.Current = 0;
                }
                cs = Options.Cams[Options.Current];
            }
            else
            {
                cs = Options.Cams[cam];
            }
            // A zero FOV or Aspect marks an unset slot. The built-in reset writes into the same
            // object cs refers to, so the code below then uses the restored values.
            if (cs.FOV == 0.0f || cs.Aspect == 0.0f)
            {
                Log.Error("Camera " + cam + " (" + Options.Current + ") not ok. Setting default values.");
                if (cam < 0)
                {
                    RestoreToDefault(Options.Current);
                }
                else
                {
                    RestoreToDefault(cam);
                }
            }

            // Rebuilds the live vectors from the setting; any earlier panning or zooming of
            // LookFrom/LookAt is discarded.
            cs.UpdateLookFromAndAtVectors(ref LookFrom, ref LookAt);

            _program._graphics.SetPerspectiveFOV(cs.FOV);
            // aspectMult scales the stored aspect, so 1.31 with a multiplier of 1.1 gives 1.441.
            if (aspectMult != null)
            {
                _program._graphics.SetPerspectiveAspectRelative(cs.Aspect * aspectMult.Value);
            }
            else
            {
                _program._graphics.SetPerspectiveAspectRelative(cs.Aspect);
            }

            // Must come after the vectors are rebuilt, so that graphics receives the new eye and
            // target.
            Update();
        }
        public void SetViewMobile(int cam, Program.Layout layoutOverwrite)
        {
            if (_program == null || _program._window == null)
            {
                // This shouldn't happen since was given in constructor to constructor of Cameras.
                Log.ErrorInternalError();
                return;
            }
            if (_program._graphics == null)
            {
                return;
            }

            if (cam < 0) // use current if -1 given
            {
                cam = Options.Current;
            }

            CameraSetting cs;
            // Every camera except 11 takes its position from the current device layout, so on
            // mobile slots 0 to 10 all give the same view.
            if (cam != 11)
            {
                // When using special camera (number 11) we just use camera position from this camera
                // and don't bother to set angle, distance, height, fov and aspect values.
                cs = GetCameraSettingForMobileLayout(layoutOverwrite);
            }
            else
            {
                cs = Options.Cams[11];
            }
            // Here an invalid setting only restores defaults for the slot and returns without
            // changing the view; a later call picks up the restored values.
            if (cs.FOV == 0.0f || cs.Aspect == 0.0f)
            {
                Log.Error("Camera " + cam + " is invalid.");
                SetDefaultOptions(Options, cam);
                return;
            }

            // Same conversion as CameraSetting.UpdateLookFromAndAtVectors: subtract Side from X,
            // negate Y and subtract Distance, and add Height to Z.
            LookFrom = new Vector3(
                cs.From.X - cs.Side,
                -cs.From.Y - cs.Distance,
                 cs.From.Z + cs.Height);
            LookAt = new Vector3(cs.From.X, -cs.From.Y, cs.From.Z);

            _program._graphics.SetPerspectiveFOV(cs.FOV);
            // Aspect follows the actual window shape, not cs.Aspect.
            _program._graphics.SetPerspectiveAspect(_program._window._widthOverHeight);

            Update();
        }
        /// <summary>
        /// Picks one of four fixed settings from the tablet/handheld and portrait/landscape tests
        /// on the program, passing the override through to both tests.
        /// </summary>
        public CameraSetting GetCameraSettingForMobileLayout(Program.Layout layoutOverwrite)
        {
            if (_program.IsLayoutTablet(layoutOverwrite))
            {
                // Tablets
                if (_program.IsLayoutPortrait(layoutOverwrite))
                {
                    return _tabletPortrait;
                }
                return _tabletLandscape;
            }
            else
            {
                // Mobiles
                if (_program.IsLayoutPortrait(layoutOverwrite))
                {
                    return _handheldPortrait;
                }
                return _handheldLandscape;
            }
        }
        /// <summary>
        /// SetAngle and SetLength only change the vectors, so callers must call this afterward for
        /// the change to reach the graphics object.
        /// </summary>
        public void Update()
        {
            if (_program._graphics == null)
            {
                return;
            }
            _program._graphics.SetupLookAtViewForOrientation(in LookFrom, in LookAt);
        }

        /// <summary>
        /// Every branch returns DEFAULT_ASPECT_DESKTOP; non-desktop platforms also log an error
        /// first.
        /// </summary>
        public static float GetDefaultAspect()
        {
            if (Platform.IsDesktop())
            {
                return DEFAULT_ASPECT_DESKTOP;
            }
            if (Platform.IsTablet())
            {
                Log.ErrorNeedsUpdating();
                return DEFAULT_ASPECT_DESKTOP;
            }
            if (Platform.IsMobile())
            {
                Log.ErrorNeedsUpdating();
                return DEFAULT_ASPECT_DESKTOP;
            }
            Log.ErrorInternalError();
            return DEFAULT_ASPECT_DESKTOP;
        }

        // Angle and zooming
        public float GetAngle()
        {
            // x is the height of the eye above the target and y is the horizontal offset along Y,
            // the same pair CameraSetting.GetAngle uses (Height, Distance).
            float x = LookFrom.Z - LookAt.Z;
            float y = -(LookFrom.Y - LookAt.Y);

            return Math.GetAngleFromDirection(x, y);
        }
        /// <summary>
        /// Rotates the eye about LookAt in the vertical Y-Z plane while keeping the eye-to-target
        /// distance; X is untouched. With length 100 and angle 0.5 radians, the offset becomes y =
        /// 47.94 and x = 87.76.
        /// </summary>
        public void SetAngle(float angle, bool keepToNormalLimits)
        {
            if (keepToNormalLimits)
            {
                if (angle < MIN_NORM_ANGLE)
                {
                    angle = MIN_NORM_ANGLE;
                }
                if (angle > MAX_NORM_ANGLE)
                {
                    angle = MAX_NORM_ANGLE;
                }
            }

            float x = LookFrom.Z - LookAt.Z;
            float y = -(LookFrom.Y - LookAt.Y);
            float length = Math.GetLineLength2D(x, y);

            y = (float)(length * System.Math.Sin(angle));
            x = (float)(length * System.Math.Cos(angle));

            // Keeps the eye at least MIN_DISTANCE behind the target along Y, so an angle at or
            // below zero still leaves a tiny offset.
            if (y < MIN_DISTANCE)
            {
                y = MIN_DISTANCE; // Don't allow z == 0
            }
            LookFrom.Z = LookAt.Z + x;
            LookFrom.Y = LookAt.Y - y;
        }

        public float GetLength()
        {
            float x = LookFrom.Z - LookAt.Z;
            float y = -(LookFrom.Y - LookAt.Y);

            return Math.GetLineLength2D(x, y);
        }
        /// <summary>
        /// Moves the eye along its current angle to a distance clamped to at least 20 and, when the
        /// device is ready, at most MaxLength.
        /// </summary>
        public void SetLength(float length)
        {
            if (length < MIN_LENGTH)
            {
                length = MIN_LENGTH;
            }

            // CalcMaxLength also refreshes the MaxLength field, which is why MaxLength.Value can
            // be read once the result is non-null.
            float? maxLength = CalcMaxLength();
            if ((maxLength != null) && (length > MaxLength.Value))
            {
                length = MaxLength.Value;
            }

            float angle = GetAngle();

            float y = (float)(length * System.Math.Sin(angle));
            float x = (float)(length * System.Math.Cos(angle));

            if (y < MIN_DISTANCE)
            {
                y = MIN_DISTANCE; // Don't allow z == 0
            }
            LookFrom.Z = LookAt.Z + x;
            LookFrom.Y = LookAt.Y - y;
        }

        // Mouse handling:
        public void MouseButtonPressed(sbyte button, Vector2 mousePosRaw, Vector3 cursorPos)
        {
            // Button 0 starts a pan and button 1 starts rotate/zoom; any other button only matters
            // to MouseButtonReleased.
            if (button == 0)
            {
                // Start dragging
                _dragStartPos = cursorPos;
                _dragStartLookAt = LookAt;
                _dragStartLookFrom = LookFrom;
                _dragMovedMouse = false;
            }
            else if (button == 1)
            {
                // Start rotating and zooming
                _zoomStartPos = mousePosRaw;
                _zoomMovedMouse = false;
                // Puts the target on the Z = 0 plane, so rotation pivots around a ground-level
                // point below or above the current target.
                LookAt.Z = 0.0f;
            }
        }
        public void MouseMoved(Vector2 mousePosRaw, Vector3 cursorPos)
        {
            if (_program._window == null)
            {
                return;
            }

            // The first move after a press only re-captures the look vectors and returns. Later
            // moves add the offset from the press cursor point to the vectors saved at the
            // previous move, then save the new ones.
            if (_dragStartPos != null)
            {
                Vector3 delta = _dragStartPos.Value - cursorPos;
                if (!_dragMovedMouse)
                {
                    _dragStartLookFrom = LookFrom;
                    _dragStartLookAt = LookAt;
                    _dragMovedMouse = true;
                    return;
                }
                LookAt = _dragStartLookAt.Value + delta;
                LookFrom = _dragStartLookFrom.Value + delta;
                Update();
                _dragStartLookFrom = LookFrom;
                _dragStartLookAt = LookAt;
            }

            // Like panning, the first move just records a baseline position. After that, each move
            // applies only the change since the previous move.
            if (_zoomStartPos != null)
            {
                if (!_zoomMovedMouse)
                {
                    _zoomStartPos = mousePosRaw;
                    _zoomMovedMouse = true;
                    return;
                }
                float deltaX = _zoomStartPos.Value.X - mousePosRaw.X;
                float deltaY = _zoomStartPos.Value.Y - mousePosRaw.Y;
                if (deltaX != 0.0f)
                {
                    // Horizontal motion rotates by 0.003 radians per pixel; moving 10 pixels right
                    // gives deltaX = -10 and lowers the angle by 0.03, clamped to 0 to 89 degrees.
                    float angle = GetAngle() + deltaX * 0.003f;
                    SetAngle(angle, true);
                }
                if (deltaY != 0.0f)
                {
                    // Vertical motion zooms by 0.5 units per pixel; moving 20 pixels up gives
                    // deltaY = 20 and shortens the length by 10.
                    float length = GetLength() + -deltaY * 0.5f;
                    SetLength(length);
                }
                Update();
                _zoomStartPos = mousePosRaw;
            }
        }
        /// <summary>
        /// Ends both pan and rotate/zoom whatever the button. When asked, it stores the final view
        /// in the current slot so a later SetView reproduces it.
        /// </summary>
        public void MouseButtonReleased(sbyte button, Vector2 mousePosRaw, Vector3 cursorPos, bool updateCurrentSetting)
        {
            _dragStartPos = null;
            _zoomStartPos = null;
            if (updateCurrentSetting)
            {
                GetCurrentCameraSettings().UpdateFromLookFromAndLookAtVectors(LookFrom, LookAt);
            }
        }
        public void MouseWheelMoved(float amount, bool updateCurrentSetting)
        {
            // Each wheel unit changes the length by 5, so a positive amount moves the eye closer
            // before the length limits apply.
            float length = GetLength() + amount * -5.0f;
            SetLength(length);
            Update();
            if (updateCurrentSetting)
            {
                GetCurrentCameraSettings().UpdateFromLookFromAndLookAtVectors(LookFrom, LookAt);
            }
        }

        // Classes:
        [Obfuscation]
        public class CameraSetting
        {
            // Fields:
            public float Side;
            public float Distance;
            public float Height;
            public float FOV;
            public float Aspect;

            public Vector3 From = Vector3.Zero; // this is used as 'LookAt' point

            /// <summary>
            /// Inverse of UpdateLookFromAndAtVectors: a vector pair converted here and then back
            /// gives the same LookFrom and LookAt.
            /// </summary>
            public void UpdateFromLookFromAndLookAtVectors(Vector3 lookFrom, Vector3 lookAt)
            {
                From.SetFrom(lookAt.X, -lookAt.Y, lookAt.Z);

                Side = From.X - lookFrom.X;
                Distance = (-From.Y - lookFrom.Y);
                Height = lookFrom.Z - From.Z;
            }
            public void UpdateLookFromAndAtVectors(ref Vector3 lookFrom, ref Vector3 lookAt)
            {
                lookFrom.SetFrom(
                    From.X - Side,
                    -From.Y - Distance,
                    From.Z + Height);
                lookAt.SetFrom(From.X, -From.Y, From.Z);
            }

            public float GetAngle()
            {
                return Math.GetAngleFromDirection(Height, Distance);
            }
            /// <summary>
            /// Same rotation as Cameras.SetAngle, applied to the stored Height/Distance pair, but
            /// with no angle clamping.
            /// </summary>
            public void SetAngle(float angle)
            {
                float length = Math.GetLineLength2D(Height, Distance);

                Distance = (float)(length * System.Math.Sin(angle));
                Height = (float)(length * System.Math.Cos(angle));

                if (Distance < MIN_DISTANCE)
                {
                    Distance = MIN_DISTANCE; // Don't allow z == 0
                }
            }

            public float GetLength()
            {
                return Math.GetLineLength2D(Height, Distance);
            }
            /// <summary>
            /// Keeps the current angle and clamps only to MIN_LENGTH, with no upper limit, unlike
            /// Cameras.SetLength.
            /// </summary>
            public void SetLength(float length)
            {
                if (length < MIN_LENGTH)
                {
                    length = MIN_LENGTH;
                }

                float angle = GetAngle();

                Distance = (float)(length * System.Math.Sin(angle));
                Height = (float)(length * System.Math.Cos(angle));

                if (Distance < MIN_DISTANCE)
                {
                    Distance = MIN_DISTANCE; // Don't allow z == 0
                }
            }
        }

        /// <summary>
        /// A set of MAX_CAMERAS camera slots and the index of the one in use.
        /// </summary>
        [Obfuscation(ApplyToMembers = false)]
        public class CameraOptions
        {
            // Fields:
            [Obfuscation]
            public CameraSetting[] Cams;
            [Obfuscation] // Note! Used value of this work as camera number.
            public short Current;

            // Constructors:
            public CameraOptions()
            {
                Init();
            }
            /// <summary>
            /// Init runs first so the instance holds full defaults, which stay in place when the
            /// source is null.
            /// </summary>
            public CameraOptions(CameraOptions co)
            {
                Init();
                CopyFrom(co);
            }
            private void Init()
            {
                // Slot 1 is the camera in use after construction or a reset.
                Current = 1; //Default view-camera.
                Cams = new CameraSetting[MAX_CAMERAS];
                for (int i = 0; i < MAX_CAMERAS; i++)
                {
                    Cams[i] = new CameraSetting();
                }
                // Defaults go through SetDefaultOptions, so the static callback must be set before
                // any CameraOptions is built; the Cameras constructor assigns it before creating
                // Options.
                SetDefaultOptions(this, -1);
            }

            // Methods:
            public void CopyFrom(CameraOptions options)
            {
                if (options == null)
                {
                    return;
                }
                Utilities.DuckCopyShallowSlow(this, options);
            }
        }

        //Delegates:
        public delegate bool GetDefaultCameraSettingDelegate(CameraOptions co, int num);
    }
}

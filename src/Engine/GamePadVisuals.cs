/*
 * Draws a picture of a gamepad that mirrors the live state read through Controllers. Two textures
 * are used. The first is the whole pad and is drawn first. The second supplies highlight parts
 * that are drawn over it for each pressed button or deflected stick, each picked by a fixed
 * TexCoords region set up once per instance. LoadResources must succeed before RenderController
 * draws anything; after UnloadResources or a failed load, rendering is skipped until a later load
 * succeeds. When no pad is connected, only the first texture is drawn, dimmed.
 */
using Microsoft.Xna.Framework.Input;

namespace Engine
{
    public class GamePadVisuals
    {
        /// <summary>
        /// Supplies the graphics object for the 2D render scope and is handed to each Texture
        /// created in LoadResources.
        /// </summary>
        Program _program;
        /// <summary>
        /// Source of CurrentGamePadState, read again on every RenderController call, so the picture
        /// follows the pad frame by frame.
        /// </summary>
        Controllers _controllers;
        /// <summary>
        /// Index 0 holds the full pad image and index 1 the sheet of highlight parts. The field is
        /// null whenever resources are not loaded, which RenderController takes as its signal to
        /// draw nothing.
        /// </summary>
        Texture[] _controllerTexs;

        /// <summary>
        /// Regions of the second texture, one per button or stick direction, each passed to
        /// DrawPartWithinArea; every value in the table lies between 0 and 1.
        /// </summary>
        TexCoords _leftTriggerTCs;
        TexCoords _leftShoulderTCs;

        TexCoords _rightTriggerTCs;
        TexCoords _rightShoulderTCs;

        TexCoords _backButtonTCs;
        TexCoords _startButtonTCs;

        TexCoords _AButtonTCs;
        TexCoords _BButtonTCs;

        TexCoords _XButtonTCs;
        TexCoords _YButtonTCs;

        TexCoords _dPadLeftTCs;
        TexCoords _dPadRightTCs;
        TexCoords _dPadUpTCs;
        TexCoords _dPadDownTCs;

        /// <summary>
        /// These thumbstick regions are chosen by the sign of each stick axis, not by a button
        /// press.
        /// </summary>
        TexCoords _leftThumbLeftTCs;
        TexCoords _leftThumbRightTCs;
        TexCoords _leftThumbUpTCs;
        TexCoords _leftThumbDownTCs;

        TexCoords _rightThumbLeftTCs;
        TexCoords _rightThumbRightTCs;
        TexCoords _rightThumbUpTCs;
        TexCoords _rightThumbDownTCs;

        /// <summary>
        /// Stick-click regions sit inside the four direction regions of the same stick and are
        /// drawn after them, so they show on top.
        /// </summary>
        TexCoords _leftStickButtonTCs;
        TexCoords _rightStickButtonTCs;

        /// <summary>
        /// The regions are filled here so they exist even before LoadResources runs.
        /// </summary>
        public GamePadVisuals(Program program, Controllers controllers)
        {
            _program = program;
            _controllers = controllers;

            SetupTexCoords();
        }

        /// <summary>
        /// Returns at once when the left trigger region already has a positive TU1, which the 0.195
        /// set below gives it. This way the calls from the constructor and from LoadResources fill
        /// the table only once.
        /// </summary>
        void SetupTexCoords()
        {
            if (_leftTriggerTCs.TU1 > 0f) return;

            _leftTriggerTCs= new TexCoords(0.195f, 0.021f, 0.271f, 0.152f);
            _leftShoulderTCs= new TexCoords(0.107f, 0.157f, 0.302f, 0.277f);

            _rightTriggerTCs= new TexCoords(0.718f, 0.021f, 0.819f, 0.152f);
            _rightShoulderTCs= new TexCoords(0.705f, 0.157f, 0.896f, 0.277f);

            _backButtonTCs= new TexCoords(0.357f, 0.474f, 0.427f, 0.547f);
            _startButtonTCs= new TexCoords(0.575f, 0.478f, 0.64f, 0.543f);

            _AButtonTCs= new TexCoords(0.748f, 0.560f, 0.832f, 0.655f);
            _BButtonTCs= new TexCoords(0.834f, 0.452f, 0.911f, 0.550f);

            _XButtonTCs= new TexCoords(0.673f, 0.460f, 0.754f, 0.558f);
            _YButtonTCs= new TexCoords(0.754f, 0.350f, 0.840f, 0.454f);

            _dPadLeftTCs= new TexCoords(0.274f, 0.723f, 0.323f, 0.792f);
            _dPadRightTCs= new TexCoords(0.381f, 0.723f, 0.430f, 0.792f);
            _dPadUpTCs= new TexCoords(0.322f, 0.655f, 0.380f, 0.716f);
            _dPadDownTCs= new TexCoords(0.322f, 0.794f, 0.380f, 0.896f);

            _leftThumbLeftTCs= new TexCoords(0.150f, 0.544f, 0.194f, 0.579f);
            _leftThumbRightTCs= new TexCoords(0.206f, 0.544f, 0.253f, 0.579f);
            _leftThumbUpTCs= new TexCoords(0.181f, 0.497f, 0.217f, 0.553f);
            _leftThumbDownTCs= new TexCoords(0.181f, 0.572f, 0.217f, 0.631f);

            _rightThumbLeftTCs= new TexCoords(0.585f, 0.777f, 0.629f, 0.813f);
            _rightThumbRightTCs= new TexCoords(0.641f, 0.777f, 0.686f, 0.813f);
            _rightThumbUpTCs= new TexCoords(0.622f, 0.734f, 0.647f, 0.787f);
            _rightThumbDownTCs= new TexCoords(0.622f, 0.806f, 0.647f, 0.863f);

            _leftStickButtonTCs = new TexCoords(0.194f, 0.553f, 0.205f, 0.571f);
            _rightStickButtonTCs= new TexCoords(0.628f, 0.786f, 0.642f, 0.806f);
        }

        /// <summary>
        /// Creates the array and each Texture only where one is missing, so existing objects are
        /// reused. After a failure or an unload, everything is rebuilt. Returns false when either
        /// image fails to load.
        /// </summary>
        public bool LoadResources()
        {
            SetupTexCoords();

            if (_controllerTexs == null) _controllerTexs = new Texture[2];

            if (_controllerTexs[0] == null) _controllerTexs[0] = new Texture(_program);
            if (_controllerTexs[1] == null) _controllerTexs[1] = new Texture(_program);
            
            // The second image is only tried when the first loads, since || stops at the first
            // failure. Either failure drops both textures and the array, so RenderController stays
            // idle rather than drawing a half-loaded pair.
            if (!_controllerTexs[0].Load(Platform.AssetsFolderName + "/Common/GamePadMappings1.png", true) ||
                !_controllerTexs[1].Load(Platform.AssetsFolderName + "/Common/GamePadMappings2.png", true))
            {
                _controllerTexs[0] = null;
                _controllerTexs[1] = null;
                _controllerTexs = null;
                
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does nothing when the array is already null. Otherwise it destroys each texture that
        /// exists, with the null-conditional call skipping empty slots, and drops the array so a
        /// later RenderController draws nothing.
        /// </summary>
        public void UnloadResources()
        {
            if (_controllerTexs != null)
            {
                for (int s = 0; s < 2; ++s)
                {
                    _controllerTexs[s]?.Destroy();
                    _controllerTexs[s] = null;
                }
                _controllerTexs = null;

                System.GC.Collect();
            }
        }

        /// <summary>
        /// Both textures are positioned on the same area so each highlight part lands over the
        /// matching spot of the full pad. Each active input adds one more draw, in the order below,
        /// so later parts overlay earlier ones.
        /// </summary>
        public void RenderController(in Dimension area)
        {
            if (_controllerTexs == null) return;

            // The using block keeps the 2D render setup in force for all the draws below and ends
            // it when the block exits.
            using (new Graphics.SetupFor2DRender(_program._graphics))
            {
                _controllerTexs[0].SetPosition(in area);
                _controllerTexs[1].SetPosition(in area);

                // Connected: full pad, then highlights for the current inputs. Not connected: only
                // the dimmed pad, with no highlights at all.
                if (_controllers.CurrentGamePadState.IsConnected)
                {
                    _controllerTexs[0].Draw();

                    if (_controllers.CurrentGamePadState.IsButtonDown(Buttons.LeftTrigger))
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _leftTriggerTCs);
                    }
                    if (_controllers.CurrentGamePadState.IsButtonDown(Buttons.LeftShoulder))
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _leftShoulderTCs);
                    }
                    
                    if (_controllers.CurrentGamePadState.IsButtonDown(Buttons.RightTrigger))
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _rightTriggerTCs);
                    }
                    if (_controllers.CurrentGamePadState.IsButtonDown(Buttons.RightShoulder))
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _rightShoulderTCs);
                    }

                    if (_controllers.CurrentGamePadState.IsButtonDown(Buttons.Back))
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _backButtonTCs);
                    }
                    if (_controllers.CurrentGamePadState.IsButtonDown(Buttons.Start))
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _startButtonTCs);
                    }

                    if (_controllers.CurrentGamePadState.IsButtonDown(Buttons.A))
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _AButtonTCs);
                    }
                    if (_controllers.CurrentGamePadState.IsButtonDown(Buttons.B))
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _BButtonTCs);
                    }

                    if (_controllers.CurrentGamePadState.IsButtonDown(Buttons.X))
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _XButtonTCs);
                    }
                    if (_controllers.CurrentGamePadState.IsButtonDown(Buttons.Y))
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _YButtonTCs);
                    }

                    if (_controllers.CurrentGamePadState.IsButtonDown(Buttons.DPadLeft))
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _dPadLeftTCs);
                    }
                    if (_controllers.CurrentGamePadState.IsButtonDown(Buttons.DPadRight))
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _dPadRightTCs);
                    }
                    if (_controllers.CurrentGamePadState.IsButtonDown(Buttons.DPadUp))
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _dPadUpTCs);
                    }
                    if (_controllers.CurrentGamePadState.IsButtonDown(Buttons.DPadDown))
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _dPadDownTCs);
                    }

                    // The horizontal and vertical axes are tested separately, so a diagonal
                    // deflection draws two parts and an axis at exactly 0 draws none. The signed
                    // axis value goes to DrawPartWithinArea, X in the third argument and Y in the
                    // fourth; for example, Left.X = -0.5 picks the left-pointing region and passes
                    // -0.5.
                    if (_controllers.CurrentGamePadState.ThumbSticks.Left.X < 0f)
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _leftThumbLeftTCs, false, _controllers.CurrentGamePadState.ThumbSticks.Left.X);
                    }
                    else if (_controllers.CurrentGamePadState.ThumbSticks.Left.X > 0f)
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _leftThumbRightTCs, false, _controllers.CurrentGamePadState.ThumbSticks.Left.X);
                    }
                    if (_controllers.CurrentGamePadState.ThumbSticks.Left.Y > 0f)
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _leftThumbUpTCs, false, null, _controllers.CurrentGamePadState.ThumbSticks.Left.Y);
                    }
                    else if (_controllers.CurrentGamePadState.ThumbSticks.Left.Y < 0f)
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _leftThumbDownTCs, false, null, _controllers.CurrentGamePadState.ThumbSticks.Left.Y);
                    }
                    
                    // The right stick follows the same rules as the left one, with its own four
                    // regions.
                    if (_controllers.CurrentGamePadState.ThumbSticks.Right.X < 0f)
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _rightThumbLeftTCs, false, _controllers.CurrentGamePadState.ThumbSticks.Right.X);
                    }
                    else if (_controllers.CurrentGamePadState.ThumbSticks.Right.X > 0f)
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _rightThumbRightTCs, false, _controllers.CurrentGamePadState.ThumbSticks.Right.X);
                    }
                    if (_controllers.CurrentGamePadState.ThumbSticks.Right.Y > 0f)
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _rightThumbUpTCs, false, null, _controllers.CurrentGamePadState.ThumbSticks.Right.Y);
                    }
                    else if (_controllers.CurrentGamePadState.ThumbSticks.Right.Y < 0f)
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _rightThumbDownTCs, false, null, _controllers.CurrentGamePadState.ThumbSticks.Right.Y);
                    }

                    // Stick clicks are drawn after the direction parts so their small regions
                    // appear on top of any deflection highlight.
                    if (_controllers.CurrentGamePadState.IsButtonDown(Buttons.LeftStick))
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _leftStickButtonTCs);
                    }
                    if (_controllers.CurrentGamePadState.IsButtonDown(Buttons.RightStick))
                    {
                        _controllerTexs[1].DrawPartWithinArea(in _rightStickButtonTCs);
                    }
                }
                else
                {
                    // The pad is tinted by Darken(0.8f) for this draw only. The colour is then put
                    // back to white, so the tint does not carry over to the next connected-state
                    // draw of this texture.
                    _controllerTexs[0].SetColour(Colour.White.Darken(0.8f));
                    _controllerTexs[0].Draw();

                    _controllerTexs[0].SetColour(Colour.White);
                }
            }
        }
    }
}

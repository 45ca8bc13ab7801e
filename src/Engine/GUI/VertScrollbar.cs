/*
 * Implements a vertical scrollbar control on top of Button. It holds a double position kept
 * between a low and a high bound, with a small step size and a larger jump size. Mouse presses on
 * the arrows, thumb or track, thumb dragging, the wheel, keys and controller actions all go
 * through Step, Jump, Move or SetPos, and these end in DoSetPos. DoSetPos clamps and snaps the
 * value, stores it, refreshes the optional auto text, writes it into any registered holder
 * variable and then fires a callback. GetScreenYPos maps the position to the thumb's pixel Y and
 * DoGetYPosFromScreen maps a pixel Y back, so both must use the same geometry.
 */
using System;

using Engine;
using Newtonsoft.Json;

namespace Engine.GUI
{
    public class VertScrollbar : Button
    {
        // https://docs.microsoft.com/en-us/dotnet/api/system.windows.forms.scrollbar?redirectedfrom=MSDN&view=netframework-4.8
        // https://github.com/microsoft/referencesource/blob/master/System.Windows.Forms/ScrollBar.cs

        private double _pos;
        /// <summary>
        /// Bounds of the position. DoSetValues ignores a high bound below the low one, but it
        /// accepts equal bounds.
        /// </summary>
        private double _lowPos;
        private double _highPos;
        /// <summary>
        /// Used by Jump for track clicks, Left/Right and PageUp/PageDown keys and controller
        /// ChangeLeft/ChangeRight. When not given, DoSetValues sets it to a tenth of the range.
        /// </summary>
        private double _jump;
        /// <summary>
        /// Used by Step for arrow clicks, wheel lines, Up/Down keys and some controller actions.
        /// When not given, DoSetValues sets it to a hundredth of the range.
        /// </summary>
        private double _step;


        // Scrollbar will show float value ~ e.g. "0.33"
        // When sbyte is zero, no text is set automatically
        // This controls the precision of that float.
        // 1, 2, 3, 4 is one more than the number of decimal places shown.
        // 100, shows int
        private sbyte _autoSetText;
        /// <summary>
        /// Count of leading characters of the first text kept as a label when UpdateText rewrites
        /// it. With 0, the number replaces the whole text.
        /// </summary>
        private int _autoTextPrefixLen;
        // To used with _autoSetText
        // Could be used to show 0 to 0.1 instead of 0 to 1
        private float _autoTextFloatMult;
        // If 0 then not used
        private float _snapFloat;
        /// <summary>
        /// With a label, true gives "Label [5]" and false gives "Label 5".
        /// </summary>
        private bool _autoTextShowBrackets;

        /// <summary>
        /// HandleKeyDown clears this while it dispatches a key and sets it back only for keys this
        /// control handles, so an unhandled key leaves it false.
        /// </summary>
        private bool _wantsRepeating;
        // We don't call the callback when dragging, but we do when the dragging is finished,
        // so we need a bool for that.
        private bool _wasDragging;

        /// <summary>
        /// Passes ButtonType.VertScrollbar to the base, and the type checks in this class test for
        /// that value. Reset then sets the defaults: range 0 to 100, jump 10, step 1.
        /// </summary>
        public VertScrollbar(MWin mwin, string id, Group parent, string texbutId, string text, float x, float y, float w, float h)
            : base(mwin, id, parent, ButtonType.VertScrollbar, texbutId, text, x, y, w, h)
        {
            Reset();
        }

        /// <summary>
        /// Restores default range, sizes, auto text and snap settings. It leaves the arrow flags,
        /// any registered variable and the current text as they are, because it does not call
        /// UpdateText.
        /// </summary>
        public override void Reset()
        {
            _wantsRepeating = true;
            // Clearing this stops a later DraggingOver from sending an end-of-drag update for a
            // drag from before the reset.
            _wasDragging = false;
            _pos = 0;
            _lowPos = 0;
            _highPos = 100;
            _jump = 10;
            _step = 1;
            _autoSetText = 0; // Disabled
            _autoTextPrefixLen = 0;
            _autoTextFloatMult = 1;
            _autoTextShowBrackets = false;
            _snapFloat = 0;
        }

        /// <summary>
        /// Sets both arrow flags together. They also change the thumb's travel length in
        /// GetScreenYPos and DoGetYPosFromScreen, where the arrow heights are subtracted, and they
        /// turn on the arrow hit tests in HandleMouseButtonPressed.
        /// </summary>
        public void TurnOnArrows(bool arrowsOn)
        {
            _leftArrow = arrowsOn;
            _rightArrow = arrowsOn;
        }

        /// <summary>
        /// Each overload widens its arguments to double. A jump or step of zero or less asks
        /// DoSetValues to derive it from the range.
        /// </summary>
        public void SetValues(int lowPos, int highPos, int jump = 0, int step = 0)
        {
            DoSetValues(lowPos, highPos, jump, step);
        }
        public void SetValues(float lowPos, float highPos, float jump = 0, float step = 0)
        {
            DoSetValues(lowPos, highPos, jump, step);
        }
        public void SetValues(double lowPos, double highPos, double jump = 0, double step = 0)
        {
            DoSetValues(lowPos, highPos, jump, step);
        }
        /// <summary>
        /// Example: low 0, high 50, jump 0, step 0 gives jump 5 and step 0.5. The position is set
        /// straight to lowPos without DoSetPos, so no text refresh, registered variable write or
        /// callback happens here.
        /// </summary>
        private void DoSetValues(double lowPos, double highPos, double jump, double step)
        {
            if (highPos < lowPos)
            {
                return;
            }

            // With equal bounds the derived jump and step are both 0.
            if (jump <= 0)
            {
                jump = (highPos - lowPos) / 10;
            }
            if (step <= 0)
            {
                step = (highPos - lowPos) / 100;
            }

            _pos = lowPos;
            _lowPos = lowPos;
            _highPos = highPos;
            _jump = jump;
            _step = step;
            // Marks the control as configured through the base class field.
            _setup = true;
        }

        /// <summary>
        /// Stores 1 plus the number of decimals in _autoSetText, and UpdateText subtracts the 1
        /// again to build the "N" format. For example, 2 places gives 3, which becomes "N2". The
        /// label length is taken from the current first text before the enable check, so even a
        /// disabling call updates it.
        /// </summary>
        public void SetAutoTextFloat(bool autoSetText, sbyte numDecimalPlaces,
            bool getFromText, float floatMult = 0, bool showBrackets = true)
        {
            if (!getFromText || !HasText())
            {
                _autoTextPrefixLen = 0;
            }
            else
            {
                _autoTextPrefixLen = _texts[0].GetTextLengthOrZero();
            }

            // An unsupported count is only logged, and the value is still used below.
            if (numDecimalPlaces != 0 && numDecimalPlaces != 1 && numDecimalPlaces != 2 && numDecimalPlaces != 3)
            {
                Log.Error("Decimal places not supported: " + numDecimalPlaces.ToString());
            }

            if (!autoSetText)
            {
                _autoSetText = 0;
                return;
            }
            _autoSetText = (sbyte)(1 + numDecimalPlaces);
            _autoTextShowBrackets = showBrackets;

            // A multiplier of 0 means 1. With multiplier 0.1, position 5 and 2 places, the text
            // shows "0.50".
            if (floatMult != 0)
            {
                _autoTextFloatMult = floatMult;
            } else
            {
                _autoTextFloatMult = 1;
            }

            // Refreshes at once so the text matches the current position without waiting for a
            // move.
            UpdateText();
        }

        /// <summary>
        /// Any positive autoSetText turns on integer display, which UpdateText recognises by the
        /// value 100. Zero or below turns auto text off.
        /// </summary>
        public void SetAutoText(int autoSetText, bool getFromText, bool showBrackets = true)
        {
            if (!getFromText || !HasText())
            {
                _autoTextPrefixLen = 0;
            }
            else
            {
                _autoTextPrefixLen = _texts[0].GetTextLengthOrZero();
            }

            if (autoSetText <= 0)
            {
                _autoSetText = 0;
                return;
            }
            _autoSetText = 100; // Special meaning: ints
            _autoTextShowBrackets = showBrackets;

            UpdateText();
        }

        /// <summary>
        /// Rebuilds the text as the label plus the formatted value. The label is cut from the
        /// current text on each call, so the number added last time is dropped before the new one
        /// is added and repeated calls do not grow the text. Example: text "Speed", label length 5,
        /// brackets on, position 42 gives "Speed [42]", and the next call starts again from
        /// "Speed".
        /// </summary>
        private void UpdateText()
        {
            if (_autoSetText == 0)
            {
                return;
            }

            var posF = GetPosFloat();
            string text = "";
            if (HasText())
            {
                text = _texts[0].Text.Substring(0, _autoTextPrefixLen);
            }
            // Integer mode casts _pos, so 4.9 shows "4", and the float multiplier is not applied.
            if (_autoSetText == 100)
            {
                // Ints
                if (_autoTextPrefixLen == 0)
                {
                    text = ((int)_pos).ToString();
                }
                else if (_autoTextShowBrackets)
                {
                    text = text + " [" + ((int)_pos).ToString() + "]";
                }
                else
                {
                    text = text + " " + ((int)_pos).ToString();
                }
            }
            else
            {
                // Float
                var floatResult = posF * _autoTextFloatMult;
                if (_autoTextPrefixLen == 0)
                {
                    text = floatResult.ToString("N" + (_autoSetText - 1).ToString());
                }
                else if (_autoTextShowBrackets)
                {
                    text = text + " [" + floatResult.ToString("N" + (_autoSetText - 1).ToString()) + "]";
                }
                else
                {
                    text = text + " " + floatResult.ToString("N" + (_autoSetText - 1).ToString());
                }
            }

            SetText(text);
        }

        /// <summary>
        /// ApplySnap handles only 0 or less, 1, 0.1, 0.01 and 0.001. Any other value is logged and
        /// turned off at the next position change, and nothing is re-snapped until then.
        /// </summary>
        public void SetSnapFloat(float snap)
        {
            _snapFloat = snap;
        }

        /// <summary>
        /// These overloads never mark a drag or force an update.
        /// </summary>
        public void SetPos(int pos, bool callCallback)
        {
            DoSetPos((double)pos, false, false, callCallback);
        }
        public void SetPos(float pos, bool callCallback)
        {
            DoSetPos((double)pos, false, false, callCallback);
        }
        public void SetPos(double pos, bool isDragging, bool forceUpdate, bool callCallback)
        {
            DoSetPos(pos, isDragging, forceUpdate, callCallback);
        }

        /// <summary>
        /// The steps run in this order: type check, clamp to the bounds, unchanged-position
        /// shortcut, snap, store, text refresh, registered variable write, callback.
        /// </summary>
        public void DoSetPos(double pos, bool isDragging, bool forceUpdate, bool callCallback)
        {
            if (_type != ButtonType.VertScrollbar)
            {
                Log.Error("Not a scrollbar: " + _id);
                return;
            }

            if (pos < _lowPos)
            {
                pos = _lowPos;
            }
            if (pos > _highPos)
            {
                pos = _highPos;
            }

            // When the clamped value equals the current one, the text is still refreshed and the
            // callback can still fire with the same position. Snapping, the registered variable
            // write, the update-variable callback and the _wasDragging flag are all skipped.
            // DraggingOver depends on this path to send its end-of-drag callback.
            if (!forceUpdate && _pos == pos)
            {
                UpdateText();

                if (callCallback && HasCallback())
                {
                    CallbackInfo info = FillCallbackInfo();
                    info.ScrollbarDragging = isDragging;
                    info.ScrollbarPos = pos;
                    CallCallback(info);
                }
                return;
            }

            // Snapping runs on the value that has already been clamped.
            pos = ApplySnap(pos);

            _pos = pos;
            UpdateText();

            // Set registered variable
            // --------------------
            if (_regVar.VarType == RegVarType.SByte)
            {
                // Rounded, then limited to -127 to 127. For example, 130.6 becomes 131 and then
                // 127.
                var i = Math.RoundDouble(pos);
                i = Math.Clamp(i, -127, 127);
                if (_regVar.SByteVar != null)
                {
                    _regVar.SByteVar.Value = (sbyte)i;
                }
            }
            else if (_regVar.VarType == RegVarType.Byte)
            {
                // Rounded, then limited to 0 to 255.
                var i = Math.RoundDouble(pos);
                i = Math.Clamp(i, 0, 255);
                if (_regVar.ByteVar != null)
                {
                    _regVar.ByteVar.Value = (byte)i;
                }
            }
            else if (_regVar.VarType == RegVarType.Int)
            {
                if (_regVar.IntVar != null)
                {
                    // A positive divisor scales the position down before rounding, so position 250
                    // with IntDiv 10 stores 25. RegisterIntVariable multiplies by the same
                    // divisor, so the two conversions undo each other.
                    if (_regVar.IntDiv > 0)
                    {
                        _regVar.IntVar.Value = Math.RoundDouble(pos / _regVar.IntDiv);
                    }
                    else
                    {
                        _regVar.IntVar.Value = Math.RoundDouble(pos);
                    }
                }
            }
            else if (_regVar.VarType == RegVarType.Float)
            {
                if (_regVar.FloatVar != null)
                {
                    // Position 50 with FloatDiv 100 stores 0.5.
                    if (_regVar.FloatDiv > 0)
                    {
                        _regVar.FloatVar.Value = (float)pos / (float)_regVar.FloatDiv;
                    }
                    else
                    {
                        _regVar.FloatVar.Value = (float)pos;
                    }
                }
            }

            // --------------------

            if (callCallback && HasCallback())
            {
                CallbackInfo info = FillCallbackInfo();
                info.ScrollbarDragging = isDragging;
                info.ScrollbarPos = pos;
                CallCallback(info);
            }
            else
            {
                if (!CallUpdateVarCallbackWithChecks())
                {
                    return;
                }
            }

            // Records that a drag changed the value, so DraggingOver knows to send the final
            // update.
            if (isDragging)
            {
                _wasDragging = true;
            }
        }

        /// <returns>The new value to use as the new _pos</returns>
        private double ApplySnap(double pos)
        {
            if (_snapFloat <= 0)
            {
                return pos;
            }
            else if (_snapFloat == 1) // Snap to the nearest whole number
            {
                return System.Math.Round(pos);
            }
            else if (_snapFloat == 0.1f)
            {
                return System.Math.Round(pos * 10) * 0.1;
            }
            else if (_snapFloat == 0.01f)
            {
                return System.Math.Round(pos * 100) * 0.01;
            }
            else if (_snapFloat == 0.001f)
            {
                return System.Math.Round(pos * 1000) * 0.001;
            }
            else
            {
                // Logged, and the snap is switched off so the error is not repeated.
                Log.Error("Unsupported snap value: " + _snapFloat.ToString());
                _snapFloat = 0;
                return pos;
            }
        }

        // Important: Not ensuring the value is valid for the range - might be overwitten by SetPos if SetPos called with callCallback true
        public void RegisterSByteVariable(SByteHolder regVar, bool callCallback)
        {
            if (_type != ButtonType.VertScrollbar)
            {
                return;
            }

            var success = RegisterSByteVariable(regVar);
            if (!success)
            {
                return;
            }

            SetPos((int)regVar.Value, callCallback);
        }

        /// <summary>
        /// Same flow as the sbyte version for a byte holder.
        /// </summary>
        public void RegisterByteVariable(ByteHolder regVar, bool callCallback)
        {
            if (_type != ButtonType.VertScrollbar)
            {
                return;
            }

            var success = RegisterByteVariable(regVar);
            if (!success)
            {
                return;
            }

            SetPos((int)regVar.Value, callCallback);
        }

        /// <summary>
        /// The position is the holder value times the divisor the base class stored, so a value of
        /// 25 with divisor 10 gives position 250.
        /// </summary>
        public void RegisterIntVariable(IntHolder regVar, int intDiv, bool callCallback)
        {
            if (_type != ButtonType.VertScrollbar)
            {
                return;
            }

            var success = RegisterIntVariable(regVar, intDiv);
            if (!success)
            {
                return;
            }

            SetPos(regVar.Value * _regVar.IntDiv, callCallback);
        }

        /// <summary>
        /// Here the holder is registered before the type and null checks run. Position = holder
        /// value × FloatDiv.
        /// </summary>
        public void RegisterFloatVariable(FloatHolder regVar, float floatDiv, bool callCallback)
        {
            var success = RegisterFloatVariable(regVar, floatDiv);
            if (!success)
            {
                return;
            }

            if (_type != ButtonType.VertScrollbar)
            {
                return;
            }
            if (regVar == null)
            {
                return;
            }

            SetPos(regVar.Value * _regVar.FloatDiv, callCallback);
        }

        // This will use the registered variable to load in the slider's position
        // This won't change the registerd variable - use the update (lock) button to do that
        // This is an important distinction since the scrollbar will "snap" according
        // to its step value.
        internal void UpdateFromRegisteredVariable(bool callCallback)
        {
            if (_type != ButtonType.VertScrollbar)
            {
                return;
            }

            switch (_regVar.VarType)
            {
                case RegVarType.SByte:
                    SetPos((int)_regVar.SByteVar.Value, callCallback);
                    break;
                case RegVarType.Byte:
                    SetPos((int)_regVar.ByteVar.Value, callCallback);
                    break;
                case RegVarType.Int:
                    SetPos(_regVar.IntVar.Value * _regVar.IntDiv, callCallback);
                    break;
                case RegVarType.Float:
                    SetPos(_regVar.FloatVar.Value * _regVar.FloatDiv, callCallback);
                    break;
                default:
                    Log.Error("Type not implemented: " + _regVar.VarType.ToString());
                   break;
            }
        }

        /// <summary>
        /// The cast truncates toward zero, so 7.9 gives 7 and -2.5 gives -2. A wrong control type
        /// logs an error and returns -1.
        /// </summary>
        public int GetPos()
        {
            if (_type != ButtonType.VertScrollbar)
            {
                Log.Error("Bad type: " + _type.ToString());
                return -1;
            }
            return (int)GetPosDouble();
        }

        public float GetPosFloat()
        {
            if (_type != ButtonType.VertScrollbar)
            {
                Log.Error("Bad type: " + _type.ToString());
                return -1;
            }
            return (float)GetPosDouble();
        }
        public double GetPosDouble()
        {
            if (_type != ButtonType.VertScrollbar)
            {
                Log.Error("Bad type: " + _type.ToString());
                return -1;
            }
            return _pos;
        }

        /// <summary>
        /// RenderNoPrepare runs only when PrepareForRender succeeds, and RestoreAfterRender is
        /// paired with that preparation.
        /// </summary>
        internal override void Render()
        {
            var success = PrepareForRender();
            if (!success)
            {
                return;
            }

            RenderNoPrepare();

            RestoreAfterRender();
        }

        /// <summary>
        /// The text is drawn last so it sits on top of the track and thumb.
        /// </summary>
        internal override void RenderNoPrepare()
        {
            var state = GetRenderState();
            RenderNormalBack(state);
            RenderButton(state);
            RenderText(state);
        }

        /// <summary>
        /// The thumb width comes from the layout settings, scaled by the window's widescreen ratio,
        /// and it is centred across the area. The arrows are inset from the top and bottom by
        /// ArrowXMargin and use the button state, while the thumb is always drawn with Normal.
        /// </summary>
        private void RenderButton(Textures.State state)
        {
            var layoutSettings = GetLayoutSettings();

            var w = layoutSettings.SbButtonVertW * _mwin._window._xWidescreenRatio;
            var y = GetScreenYPos();
            var x = _actualArea.X + _actualArea.W / 2f - w / 2f;

            ColourRGBA? col = null;
            if (_hasColour)
            {
                col = _colour;
            }
            if (_leftArrow)
            {
                _mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.LeftArrow),
                    state, x, _actualArea.Y + layoutSettings.ArrowXMargin, w,
                    layoutSettings.ArrowW, col
                    );
            }
            if (_rightArrow)
            {
                _mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.RightArrow),
                    state, x, _actualArea.Y + _actualArea.H - layoutSettings.ArrowW - layoutSettings.ArrowXMargin,
                    w, layoutSettings.ArrowW, col
                    );
            }

            _mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.VScrollButton),
                Textures.State.Normal, x, y, w, layoutSettings.SbButtonVertLength, col);
        }

        /// <summary>
        /// A release or a non-primary button ends any drag and returns true only if a drag was
        /// active. A primary press is tested in this order: top arrow, bottom arrow, thumb, then
        /// track. The variable mx holds the mouse Y.
        /// </summary>
        internal override bool HandleMouseButtonPressed(sbyte button, bool down, byte fromMove, bool fromTapEnd)
        {
            _pressed = false;

            var handle = ShouldHandleMouseButtonPressed(button, down, fromMove);
            if (!handle)
            {
                return false;
            }

            if (button != 0 || !down)
            {
                bool finishedDragging = false;
                if (_dragging != 0)
                {
                    finishedDragging = true;
                }

                DraggingOver();

                return finishedDragging;
            }

            _pressed = true;

            // Go through some tests to see what area was clicked
            // --------
            float mx = _mwin._viewportMousePos.Y;
            var yyy = _actualArea.Y;
            if (mx < yyy || mx >= yyy + _actualArea.H)
            {
                return false;
            }

            var layoutSettings = GetLayoutSettings();

            if (_leftArrow)
            {
                // Arrow hit zones leave out their edge pixels.
                if (mx > yyy + layoutSettings.ArrowXMargin && mx < yyy + layoutSettings.ArrowXMargin + layoutSettings.ArrowW)
                {
                    ArrowPress(0);
                    return true;
                }
            }
            if (_rightArrow)
            {
                if (mx > yyy + _actualArea.H - layoutSettings.ArrowXMargin - layoutSettings.ArrowW && mx < yyy + _actualArea.H - layoutSettings.ArrowXMargin)
                {
                    ArrowPress(1);
                    return true;
                }
            }

            // --------

            var y = GetScreenYPos();
            // Check for the button
            if (mx >= y && mx < y + layoutSettings.SbButtonVertLength)
            {
                // Stores the click's offset from the thumb centre so the thumb does not jump while
                // dragged. Thumb top 100, length 40 and click 130 gives 130 - 100 - 20 = 10.
                _draggingExtraX = mx - y - (layoutSettings.SbButtonVertLength / 2f);
                _dragging = 1;
                return true;
            }

            // Check for the track
            double realYPos = GetYPosFromScreen(mx);
            if (realYPos < _lowPos || realYPos > _highPos)
            {
                return false;
            }

            if (realYPos > _pos)
            {
                Jump(1);
            }
            else
            {
                Jump(-1);
            }

            return true;
        }

        /// <summary>
        /// Ends any drag before the base class handles the cancel.
        /// </summary>
        internal override void HandleMouseButtonPressCanceled()
        {
            DraggingOver();

            base.HandleMouseButtonPressCanceled();
        }

        /// <summary>
        /// Arrow 0, the top one, steps toward _lowPos. Any other value steps toward _highPos.
        /// </summary>
        private bool ArrowPress(int arrow)
        {
            if (arrow == 0)
            {
                return Step(-1);
            }
            else
            {
                return Step(1);
            }
        }

        /// <summary>
        /// Does nothing unless a thumb drag is active. The grab offset is removed, the pixel is
        /// turned into a position, and SetPos runs with the dragging flag and callback on, followed
        /// by a render request.
        /// </summary>
        internal override bool HandleMouseMove()
        {
            var handle = ShouldHandleMouseMove();
            if (!handle)
            {
                return false;
            }

            if (_dragging == 0)
            {
                return false;
            }

            float mousey = _mwin._viewportMousePos.Y;

            // Take the extra drag into consideration
            // (ex. when dragging, you may grab the middle of the scrollbar instead of the top left)
            mousey -= _draggingExtraX;

            double realPos = GetYPosFromScreen(mousey);

            SetPos(realPos, true, false, true);

            _mwin.RenderNeeded();
            return true;
        }

        /// <summary>
        /// Positive lines press the top arrow, moving toward _lowPos. The loop rounds a fraction
        /// up, so 1.5 lines gives two steps, and each step is its own SetPos and callback. The
        /// sound plays only when the net position changed.
        /// </summary>
        internal override bool HandleMouseWheel(float linesToScroll)
        {
            var handle = ShouldHandleMouseWheel();
            if (!handle)
            {
                return false;
            }

            var oldPos = _pos;
            if (linesToScroll > 0)
            {
                for (int i = 0; i < linesToScroll; i++)
                {
                    ArrowPress(0);
                }
            }
            else if (linesToScroll < 0)
            {
                for (int i = 0; i < -linesToScroll; i++)
                {
                    ArrowPress(1);
                }
            }

            // Play a sound if the scrollbar changed
            if (_pos != oldPos)
            {
                _mwin.PlaySound(MWin.SoundEvent.OptionMove);
            }

            return true;
        }

        /// <summary>
        /// Returns true only while a thumb drag is active and the base check allows it.
        /// </summary>
        internal override bool KeepFocusOnMouseMove()
        {
            var ret = ShouldKeepFocusOnMouseMove();
            if (!ret)
            {
                return false;
            }

            return _dragging != 0;
        }

        /// <summary>
        /// Always clears _dragging. The flag is cleared before SetPos so a drag is finished only
        /// once. Because the current position is passed, DoSetPos takes its unchanged branch, which
        /// refreshes the text and fires the callback with ScrollbarDragging false.
        /// </summary>
        internal void DraggingOver()
        {
            // Check if it was finished (will call for callback, unlike _dragging = 0)
            // --------
            _dragging = 0;
            if (_wasDragging)
            {
                _wasDragging = false;
                _dragging = 0;
                // SetPos so that the button snaps to the nearest location (respecting the step value)
                _pressed = false;
                SetPos(GetPosDouble(), false, false, true);
            }
        }

        /// <summary>
        /// Up and Down move one step, toward the low and high ends. Left, Right, PageUp and
        /// PageDown move one jump. Other keys go to PostHandleKeyDown marked as unhandled.
        /// </summary>
        internal override bool HandleKeyDown(Key key)
        {
            var handle = ShouldHandleKeyDown();
            if (!handle)
            {
                return false;
            }

            _wantsRepeating = false;
            switch (key)
            {
                case Key.Up:
                    Step(-1);
                    break;
                case Key.Down:
                    Step(1);
                    break;
                case Key.Left:
                    Jump(-1);
                    break;
                case Key.Right:
                    Jump(1);
                    break;
                case Key.PageUp:
                    Jump(-1);
                    break;
                case Key.PageDown:
                    Jump(1);
                    break;
                default:
                    return PostHandleKeyDown(key, false);
            }

            _wantsRepeating = true;
            return PostHandleKeyDown(key, true);
        }

        /// <summary>
        /// Primary steps toward _highPos, and Secondary and Tertiary step toward _lowPos. The
        /// Change actions jump, and their Alt forms step. Movement happens only on button down, but
        /// both down and up return true, so the release is consumed as well.
        /// </summary>
        internal override bool ProcessControllerInput(MWin.ControllerInputData data)
        {
            switch (data.Action)
            {
                case MWin.ControllerAction.Primary:
                        if (data.ButtonDown)
                        {
                            Step(1);
                        }

                        return true;
                case MWin.ControllerAction.Secondary:
                case MWin.ControllerAction.Tertiary:
                        if (data.ButtonDown)
                        {
                            Step(-1);
                        }

                        return true;
                case MWin.ControllerAction.ChangeLeft:
                case MWin.ControllerAction.ChangeRight:
                case MWin.ControllerAction.ChangeLeftAlt:
                case MWin.ControllerAction.ChangeRightAlt:
                    if (data.ButtonDown)
                    {
                        if (data.Action == MWin.ControllerAction.ChangeLeft)
                        {
                            Jump(-1);
                        }

                        if (data.Action == MWin.ControllerAction.ChangeRight)
                        {
                            Jump(1);
                        }

                        if (data.Action == MWin.ControllerAction.ChangeLeftAlt)
                        {
                            Step(-1);
                        }

                        if (data.Action == MWin.ControllerAction.ChangeRightAlt)
                        {
                            Step(1);
                        }
                    }

                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Moves only when a whole step fits inside the bounds. With range 0 to 10 and step 3,
        /// position 9 cannot step up because 9 &lt;= 7 is false, so Step alone never reaches 10.
        /// Returns false when nothing moved.
        /// </summary>
        public bool Step(sbyte dir)
        {
            double newPos = _pos;
            if (dir > 0)
            {
                if (_pos <= _highPos - _step)
                {
                    newPos += _step;
                }
            }
            else if (dir < 0)
            {
                if (_pos >= _lowPos + _step)
                {
                    newPos -= _step;
                }
            }

            if (newPos == _pos)
            {
                return false;
            }

            SetPos(newPos, false, false, true);
            return true;
        }

        /// <summary>
        /// Unlike Step, this clamps a partial move, so 95 plus a jump of 10 gives 100. It calls
        /// SetPos even when the position is unchanged, so the callback can fire through DoSetPos's
        /// unchanged branch.
        /// </summary>
        public void Jump(int dir)
        {
            double newPos = _pos;
            if (dir > 0)
            {
                newPos += _jump;
            }
            else if (dir < 0)
            {
                newPos -= _jump;
            }

            if (newPos >= _highPos)
            {
                newPos = _highPos;
            }

            if (newPos < _lowPos)
            {
                newPos = _lowPos;
            }

            SetPos(newPos, false, false, true);
        }

        /// <summary>
        /// The amount is either absolute or a fraction of the range. With range 0 to 200, 0.25 and
        /// multByRange moves by 50. The result is clamped, and the method returns false when it
        /// equals the current position.
        /// </summary>
        public bool Move(float amount, bool multByRange)
        {
            double newPos = _pos;

            if (multByRange)
            {
                newPos += (amount * (_highPos - _lowPos));
            }
            else
            {
                newPos += amount;
            }

            if (newPos > _highPos)
            {
                newPos = _highPos;
            }

            if (newPos < _lowPos)
            {
                newPos = _lowPos;
            }

            if (newPos == _pos)
            {
                return false;
            }

            SetPos(newPos, false, false, true);
            return true;
        }

        /// <summary>
        /// Finishes any drag, with its final callback, before the base class deactivates the
        /// control.
        /// </summary>
        internal override void Deactivate()
        {
            DraggingOver();

            base.Deactivate();
        }

        /// <returns>The top of the button that slides up and down</returns>
        private float GetScreenYPos()
        {
            double realWorldYPosDiff; // For where pos is at

            var yyy = _actualArea.Y;

            var layoutSettings = GetLayoutSettings();

            float ypos;
            if (_leftArrow)
            {
                realWorldYPosDiff = (_pos - _lowPos);
                realWorldYPosDiff *= (_actualArea.H - layoutSettings.SbButtonVertLength - layoutSettings.SbButtonVertMargin * 2 - layoutSettings.ArrowW * 2);
                ypos = yyy + layoutSettings.SbButtonVertMargin + layoutSettings.ArrowW;
            }
            else
            {
                realWorldYPosDiff = (_pos - _lowPos);
                realWorldYPosDiff *= ((yyy + _actualArea.H) - yyy - layoutSettings.SbButtonVertLength - (layoutSettings.SbButtonVertMargin * 2));
                ypos = yyy + layoutSettings.SbButtonVertMargin;
            }

            double realWorldRange = _highPos - _lowPos;
            if (realWorldRange == 0)
            {
                return ypos;
            }
            realWorldYPosDiff /= realWorldRange;
            realWorldYPosDiff += ypos;

            return (float)realWorldYPosDiff;
        }

        // Given the pixel ypos, find the _pos
        private double GetYPosFromScreen(float pos)
        {
            return DoGetYPosFromScreen(pos);
        }

        private double DoGetYPosFromScreen(float pos)
        {
            double realWorldPixelDiff;
            double realWorldDistRange;

            var yyy = _actualArea.Y;

            var layoutSettings = GetLayoutSettings();

            if (_leftArrow)
            {
                realWorldPixelDiff = pos - (layoutSettings.SbButtonVertLength / 2f) - (yyy + layoutSettings.SbButtonVertMargin + layoutSettings.ArrowW);
                realWorldPixelDiff *= (_highPos - _lowPos);
                realWorldDistRange = _actualArea.H - layoutSettings.SbButtonVertLength - layoutSettings.SbButtonVertMargin * 2f - layoutSettings.ArrowW * 2f;
            }
            else
            {
                realWorldPixelDiff = pos - (layoutSettings.SbButtonVertLength / 2f) - (yyy + layoutSettings.SbButtonVertMargin);
                realWorldPixelDiff *= (_highPos - _lowPos);
                realWorldDistRange = _actualArea.H - layoutSettings.SbButtonVertLength - layoutSettings.SbButtonVertMargin * 2f;
            }

            // Zero travel returns 0 before any scaling.
            if (realWorldDistRange == 0)
            {
                return 0;
            }

            realWorldPixelDiff /= realWorldDistRange;
            realWorldPixelDiff += _lowPos;

            // Clamping happens only for pixels inside the area's vertical span. A pixel above or
            // below it can give a value outside the range, which HandleMouseButtonPressed rejects
            // and DoSetPos clamps.
            if (pos >= yyy && realWorldPixelDiff < _lowPos)
            {
                realWorldPixelDiff = _lowPos;
            }
            if (pos < (yyy + _actualArea.H) && realWorldPixelDiff > _highPos)
            {
                realWorldPixelDiff = _highPos;
            }

            return realWorldPixelDiff;
        }
    }
}

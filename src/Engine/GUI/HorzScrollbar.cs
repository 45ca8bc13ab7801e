/*
 * Implements a horizontal slider button whose position is a double kept between a low and a high
 * bound, with optional arrow buttons, snapping, a log-scaled track and self-updating label text.
 * Mouse, wheel, key, controller and stick input all end in Step, Jump, Move or DoSetPos. DoSetPos
 * clamps and snaps the value, stores _pos, refreshes the label, writes the value back into any
 * registered byte, sbyte, int or float holder, and then fires either the button callback or the
 * update-var callback. GetScreenXPos and DoGetXPosFromScreen map _pos to the thumb's screen X and
 * back, and rendering and hit testing both use them. Call SetValues before SetPos, because
 * SetValues resets _pos to the low bound.
 */
using System;

namespace Engine.GUI {
    public class HorzScrollbar : Button {

        public HorzScrollbar(MWin mwin, string id, Group parent, string texbutId, string text, float x, float y, float w,
            float h) : base(mwin, id, parent, ButtonType.HorzScrollbar, texbutId, text, x, y, w, h) {
            Reset();
        }

        /// <summary>
        /// Restores the default 0..100 range with jump 10 and step 1, and turns off auto text,
        /// snapping and log scale. It does not touch the arrow flags, registered variables or
        /// callbacks.
        /// </summary>
        public override void Reset() {
            _wantsRepeating = true;
            _wasDragging = false;
            _pos = 0.0;
            _lowPos = 0.0;
            _highPos = 100.0;
            _jump = 10.0;
            _useLogScale = false;
            _logScaleAmount = 1f;
            _step = 1;
            _isRounded = true;
            _autoSetText = 0;
            _autoTextPrefixLen = 0;
            _autoTextFloatMult = 1.0f;
            _autoTextShowBrackets = false;
            _snapFloat = 0.0f;
        }

        public void TurnOnArrows(bool arrowsOn) {
            _leftArrow = arrowsOn;
            _rightArrow = arrowsOn;
        }

        /// <summary>
        /// The int overload is the only one that sets _isRounded back to true, after DoSetValues
        /// has cleared it.
        /// </summary>
        public void SetValues(int lowPos, int highPos, int jump = 0, int step = 0) {
            DoSetValues(lowPos, highPos, jump, step);
            _isRounded = true;
        }

        public void SetValues(float lowPos, float highPos, float jump = 0, float step = 0) {
            DoSetValues(lowPos, highPos, jump, step);
        }

        public void SetValues(double lowPos, double highPos, double jump = 0.0, double step = 0.0) {
            DoSetValues(lowPos, highPos, jump, step);
        }

        /// <summary>
        /// Omitted or non-positive jump and step default to a tenth and a hundredth of the range.
        /// For example, low 0 and high 50 give jump 5 and step 0.5. _pos is reset to the low bound
        /// directly, so no text update, write-back or callback happens here.
        /// </summary>
        private void DoSetValues(double lowPos, double highPos, double jump, double step) {
            if (highPos < lowPos) {
                Log.Error($"highPos: {highPos} < lowPos: {lowPos}. Inverting...");
                double tmp = highPos;
                highPos = lowPos;
                lowPos = tmp;
            }

            if (jump <= 0.0) {
                jump = System.Math.Abs(highPos - lowPos) / 10.0;
            }

            if (step <= 0.0) {
                step = System.Math.Abs(highPos - lowPos) / 100.0;
            }

            _pos = lowPos;
            _lowPos = lowPos;
            _highPos = highPos;
            _jump = jump;
            _step = step;

            _isRounded = false;
            _setup = true;
        }

        /// <summary>
        /// _autoSetText packs the mode into one value: 0 is off, 100 is integer text, and 1 +
        /// decimals selects float text. For example, 2 decimals stores 3, and UpdateText then
        /// formats with "N2". Values outside 0..4 are logged but still stored. A floatMult of 0
        /// means a multiplier of 1.
        /// </summary>
        public void SetAutoTextFloat(bool autoSetText, int numDecimalPlaces, bool getFromText, float floatMult = 0.0f, bool showBrackets = true) {
            // With getFromText, the current label length becomes the prefix that later values are
            // appended to, e.g. "Volume" gives 6.
            if (getFromText && HasText()) {
                _autoTextPrefixLen = _texts[0].GetTextLengthOrZero();
            } else {
                _autoTextPrefixLen = 0;
            }

            if (numDecimalPlaces < 0 || numDecimalPlaces > 4) {
                Log.Error($"Decimal places not supported: {numDecimalPlaces}");
            }

            // The prefix length is captured even when auto text is being turned off. Returning
            // here leaves the brackets flag and the multiplier unchanged.
            if (!autoSetText) {
                _autoSetText = 0;
                return;
            } else {
                _autoSetText = (sbyte)(1 + numDecimalPlaces);
            }

            _autoTextShowBrackets = showBrackets;
            
            if (floatMult != 0.0f) {
                _autoTextFloatMult = floatMult;
            } else {
                _autoTextFloatMult = 1.0f;
            }

            UpdateText();
        }

        // Make sure to set text to display
        public void SetAutoText(bool autoSetText, bool getFromText, bool showBrackets = true) {
            if (getFromText && HasText()) {
                _autoTextPrefixLen = _texts[0].GetTextLengthOrZero();
            } else {
                _autoTextPrefixLen = 0;
            }

            if (!autoSetText) {
                _autoSetText = 0;
                return;
            } else {
                _autoSetText = 100;
            }

            _autoTextShowBrackets = showBrackets;

            UpdateText();
        }

        /// <summary>
        /// Rebuilds the label from the first _autoTextPrefixLen characters of the current text plus
        /// the position. For example, with prefix "Volume", brackets on and _pos 42, the label
        /// becomes "Volume [42]". If the current text is shorter than the prefix, the prefix is
        /// dropped and only the value part remains.
        /// </summary>
        private void UpdateText() {
            if (_autoSetText == 0) {
                return;
            }

            // This is just _pos converted to float; the log scale only affects the thumb's screen
            // placement.
            var logPos = GetPosFloat();

            string txt = "";

            if (HasText() && _texts[0].Text.Length >= _autoTextPrefixLen) {
                txt = _texts[0].Text.Substring(0, _autoTextPrefixLen);
            }

            // Remove old value
            if (_autoTextShowBrackets && _autoTextPrefixLen != 0 && txt.HasContent() && txt.Contains(" [")) {
                var index = txt.IndexOf(" [");
                if (index > 0) {
                    txt = txt.Substring(0, index);
                }
            }

            if (_autoSetText == 100) {
                if (_autoTextPrefixLen == 0) {
                    // Integer mode truncates toward zero, so 3.9 shows as 3.
                    txt = $"{(int)_pos}";
                } else {
                    if (_autoTextShowBrackets) {
                        txt += $" [{(int)_pos}]";
                    } else {
                        txt += $" {(int)_pos}";
                    }
                }
            } else {
                if (_autoTextPrefixLen == 0) {
                    var r = logPos * _autoTextFloatMult;
                    // "N" formats with group separators and (_autoSetText - 1) decimals. For
                    // example, _pos 0.5 with multiplier 100 and mode 3 gives "50.00".
                    txt = r.ToString($"N{_autoSetText - 1}");
                } else {
                    if (_autoTextShowBrackets) {
                        var r = logPos * _autoTextFloatMult;
                        txt += $" [{r.ToString($"N{_autoSetText - 1}")}]";
                    } else {
                        var r = logPos * _autoTextFloatMult;
                        txt += $" {r.ToString($"N{_autoSetText - 1}")}";
                    }
                }
            }

            SetText(txt);
        }

        /// <summary>
        /// Only the values that ApplySnap recognises take effect. Any other positive value is
        /// logged and reset to 0 the first time a position is applied.
        /// </summary>
        public void SetSnapFloat(float snap) {
            _snapFloat = snap;
        }

        public float GetSnapFloat() {
            return _snapFloat;
        }

        public void SetPos(int pos, bool callCallback) {
            DoSetPos(pos, false, false, callCallback);
        }

        public void SetPos(float pos, bool callCallback = false) {
            DoSetPos(pos, false, false, callCallback);
        }

        public void SetPos(long pos, bool callCallback) {
            DoSetPos(pos, false, false, callCallback);
        }

        public void SetPos(ulong pos, bool callCallback) {
            DoSetPos(pos, false, false, callCallback);
        }

        public void SetPos(double pos, bool callCallback) {
            DoSetPos(pos, false, false, callCallback);
        }

        /// <summary>
        /// Every position change funnels through here. isDragging marks values that come from a
        /// live thumb drag, and forceUpdate makes a write-back happen even when the value is
        /// unchanged.
        /// </summary>
        private void DoSetPos(double pos, bool isDragging, bool forceUpdate, bool callCallback) {
            if (_type != ButtonType.HorzScrollbar) {
                Log.Error($"Not a scrollbar: {_id}");
                return;
            }

            // The range check runs before snapping, so the stored value is the snapped form of the
            // clamped position.
            if (pos < _lowPos) {
                pos = _lowPos;
            }

            if (pos > _highPos) {
                pos = _highPos;
            }

            // An unchanged value still refreshes the text and can still fire the callback, but it
            // skips snapping, write-back and the update-var callback. DraggingOver relies on this
            // to report a final non-dragging callback at the same position.
            if (!forceUpdate && _pos == pos) {
                UpdateText();
                if (callCallback && HasCallback()) {
                    var info = FillCallbackInfo();
                    info.ScrollbarDragging = isDragging;
                    info.ScrollbarPos = pos;
                    CallCallback(info);
                }
                return;
            }

            pos = ApplySnap(pos);

            _pos = pos;
            UpdateText();

            if (_regVar.VarType == RegVarType.SByte) {
                // The slider value is rounded and then limited to -127..127 before it goes into
                // the sbyte holder.
                int roundedPos = Math.RoundDouble(_pos);
                roundedPos = Math.Clamp(roundedPos, -127, 127);

                if (_regVar.SByteVar != null) {
                    _regVar.SByteVar.Value = (sbyte)roundedPos;
                }
            } else if (_regVar.VarType == RegVarType.Byte) {
                int roundedPos = Math.RoundDouble(_pos);
                roundedPos = Math.Clamp(roundedPos, (int)byte.MinValue, (int)byte.MaxValue);

                if (_regVar.ByteVar != null) {
                    _regVar.ByteVar.Value = (byte)roundedPos;
                }
            } else if (_regVar.VarType == RegVarType.Int) {
                if (_regVar.IntVar != null) {
                    // The holder gets the slider value divided by IntDiv. For example, _pos 37
                    // with IntDiv 10 gives 3.7, which RoundDouble turns into the int that is
                    // stored. The Register and Update methods multiply by IntDiv on the way in.
                    if (_regVar.IntDiv > 0) {
                        _regVar.IntVar.Value = Math.RoundDouble(_pos / _regVar.IntDiv);
                    } else {
                        _regVar.IntVar.Value = Math.RoundDouble(_pos);
                    }
                }
            } else if (_regVar.VarType == RegVarType.Float) {
                if (_regVar.FloatVar != null) {
                    // For example, _pos 25 with FloatDiv 100 stores 0.25.
                    if (_regVar.FloatDiv > 0) {
                        _regVar.FloatVar.Value = (float)_pos / _regVar.FloatDiv;
                    } else {
                        _regVar.FloatVar.Value = (float)_pos;
                    }
                }
            }

            // Exactly one notification path runs: the button callback when asked for and present,
            // or otherwise the update-var path.
            if (callCallback && HasCallback()) {
                var info = FillCallbackInfo();
                info.ScrollbarDragging = isDragging;
                info.ScrollbarPos = pos;
                CallCallback(info);
            } else {
                // Default implementation - if not calling callback, then use the update callback for value
                if (!CallUpdateVarCallbackWithChecks()) {
                    return;
                }
            }

            // Marks a drag that changed the value, so DraggingOver knows to send one final
            // non-dragging callback.
            if (isDragging) {
                _wasDragging = true;
            }
        }

        /// <summary>
        /// Rounds to a multiple of the snap size, and only for the fixed set of sizes below. The
        /// float field is compared exactly against float literals. System.Math.Round rounds halves
        /// to even, so with snap 1, 2.5 becomes 2. For example, snap 0.125 turns 3.3 into 3.3 * 8 =
        /// 26.4, which rounds to 26 and gives 3.25.
        /// </summary>
        private double ApplySnap(double pos) {
            if (_snapFloat <= 0) {
                return pos;
            }

            if (_snapFloat == 1.0f) {
                return System.Math.Round(pos);
            }

            if (_snapFloat == 0.1f) {
                return System.Math.Round(pos * 10.0) * 0.1;
            }

            if (_snapFloat == 0.01f) {
                return System.Math.Round(pos * 100.0) * 0.01;
            }

            if (_snapFloat == 0.001f) {
                return System.Math.Round(pos * 1000.0) * 0.001;
            }

            if (_snapFloat == 0.0001f) {
                return System.Math.Round(pos * 10000.0) * 0.0001;
            }

            if (_snapFloat == 10.0f) {
                return System.Math.Round(pos / 10.0) * 10;
            }
            
            if (_snapFloat == 0.125f) {
                return System.Math.Round(pos * 8.0) * 1.0 / 8.0;
            }

            if (_snapFloat == 0.0625f) {
                return System.Math.Round(pos * 16.0) * 1.0 / 16.0;
            }

            Log.Error($"Unsupported snap value: {_snapFloat}");
            // Clearing the field means the error is logged once, and later positions are not
            // snapped.
            _snapFloat = 0.0f;
            return pos;
        }

        public delegate void HorzScrollbarUpdateVarCallback(HorzScrollbar hs);

        /// <summary>
        /// The update callback is cleared while the position is set, so CallUpdateVarCallback has
        /// nothing to invoke during this first positioning. The new callback is installed only
        /// afterwards.
        /// </summary>
        public void SetPosAndUpdateCallback<T>(T sel, HorzScrollbarUpdateVarCallback cb, bool callCallback = false) {
            _hsUpdateVarCallback = null;
            SetPosGeneric(sel, callCallback);
            _hsUpdateVarCallback = cb;
        }

        public void ClearUpdateCallback() {
            _hsUpdateVarCallback = null;
        }

        internal override void CallUpdateVarCallback() {
            _hsUpdateVarCallback?.Invoke(this);
        }

        /// <summary>
        /// Dispatches on the runtime type of sel. byte, sbyte, short and ushort all resolve to the
        /// int overload, float and double keep their own, and any other type (long included) is
        /// only logged.
        /// </summary>
        private void SetPosGeneric<T>(T sel, bool callCallback) {
            switch (Type.GetTypeCode(sel.GetType())) {
            case TypeCode.Byte:
                SetPos((byte)(object)sel, callCallback);
                break;
            case TypeCode.SByte:
                SetPos((sbyte)(object)sel, callCallback);
                break;
            case TypeCode.Int16:
                SetPos((short)(object)sel, callCallback);
                break;
            case TypeCode.UInt16:
                SetPos((ushort)(object)sel, callCallback);
                break;
            case TypeCode.Int32:
                SetPos((int)(object)sel, callCallback);
                break;
            case TypeCode.Single:
                SetPos((float)(object)sel, callCallback);
                break;
            case TypeCode.Double:
                SetPos((double)(object)sel, callCallback);
                break;
            default:
                Log.Error($"Unsupported type:{sel.GetType()}");
                break;
            }
        }

        /// <summary>
        /// The base registration must succeed before the slider is moved to the holder's current
        /// value.
        /// </summary>
        public void RegisterSByteVariable(SByteHolder regVar, bool callCallback) {
            if (_type != ButtonType.HorzScrollbar) {
                return;
            }

            if (!RegisterSByteVariable(regVar)) {
                return;
            }

            SetPos(regVar.Value, callCallback);
        }

        public void RegisterByteVariable(ByteHolder regVar, bool callCallback) {
            if (_type != ButtonType.HorzScrollbar) {
                return;
            }

            if (!RegisterByteVariable(regVar)) {
                return;
            }

            SetPos(regVar.Value, callCallback);
        }

        /// <summary>
        /// The slider works in units of the holder value times IntDiv. On write-back DoSetPos
        /// divides _pos by IntDiv and rounds, so the holder receives the unscaled value.
        /// </summary>
        public void RegisterIntVariable(IntHolder regVar, int intDiv, bool callCallback) {
            if (_type != ButtonType.HorzScrollbar) {
                return;
            }

            if (!RegisterIntVariable(regVar, intDiv)) {
                return;
            }

            SetPos(regVar.Value * _regVar.IntDiv, callCallback);
        }

        /// <summary>
        /// Here the base registration runs before the type and null checks, the reverse of the
        /// other Register methods. The slider then starts at the value times FloatDiv, e.g. 0.25 *
        /// 100 = 25.
        /// </summary>
        public void RegisterFloatVariable(FloatHolder regVar, float floatDiv, bool callCallback) {
            if (!RegisterFloatVariable(regVar, floatDiv)) {
                return;
            }

            if (_type != ButtonType.HorzScrollbar) {
                return;
            }

            if (regVar == null) {
                return;
            }

            SetPos(regVar.Value * _regVar.FloatDiv, callCallback);
        }

        /// <summary>
        /// Pulls the holder's value back into the slider, the inverse of the write-back in
        /// DoSetPos. For example, IntVar 4 with IntDiv 10 gives position 40.
        /// </summary>
        internal void UpdateFromRegisteredVariable(bool callCallback) {
            if (_type != ButtonType.HorzScrollbar) {
                return;
            }

            switch (_regVar.VarType) {
            case RegVarType.SByte:
                SetPos(_regVar.SByteVar.Value, callCallback);
                break;
            case RegVarType.Byte:
                SetPos(_regVar.ByteVar.Value, callCallback);
                break;
            case RegVarType.Int:
                SetPos(_regVar.IntVar.Value * _regVar.IntDiv, callCallback);
                break;
            case RegVarType.Float:
                SetPos(_regVar.FloatVar.Value * _regVar.FloatDiv, callCallback);
                break;
            default:
                Log.Error($"Type not implemented: {_regVar.VarType}");
                break;
            }
        }

        /// <summary>
        /// Only the on/off flag affects the mapping in GetScreenXPos and DoGetXPosFromScreen. Any
        /// amount other than 1 is reported as not implemented.
        /// </summary>
        public void UseLogScale(bool use = true, float amount = 1f) {
            _useLogScale = use;
            _logScaleAmount = amount;
            if (amount != 1f) {
                Log.ErrorNotImplemented();
            }
        }

        public int GetPosInt() {
            if (_type != ButtonType.HorzScrollbar) {
                Log.Error($"Bad type: {_type}");
                return -1;
            }

            // The cast truncates toward zero, so 3.9 gives 3 and -1.5 gives -1.
            return (int)GetPosDouble();
        }

        public float GetPosFloat() {
            if (_type != ButtonType.HorzScrollbar) {
                Log.Error($"Bad type: {_type}");
                return -1;
            }

            return (float)GetPosDouble();
        }

        /// <summary>
        /// Positions outside the sbyte range are logged and return 0 rather than wrapping. A
        /// non-scrollbar returns -1.
        /// </summary>
        public sbyte GetPosSByte() {
            if (_type != ButtonType.HorzScrollbar) {
                Log.Error($"Bad type: {_type}");
                return -1;
            }

            var pos = (int)GetPosDouble();

            if (pos < sbyte.MinValue || pos > sbyte.MaxValue) {
                Log.Error($"Bad value: {pos}");
                return 0;
            }

            return (sbyte)pos;
        }

        /// <summary>
        /// Positions outside the byte range are logged and return 0, as does a non-scrollbar.
        /// </summary>
        public byte GetPosByte() {
            if (_type != ButtonType.HorzScrollbar) {
                Log.Error($"Bad type: {_type}");
                return 0;
            }

            var pos = (int)GetPosDouble();

            if (pos < byte.MinValue || pos > byte.MaxValue) {
                Log.Error($"Bad value: {pos}");
                return 0;
            }

            return (byte)pos;
        }

        public double GetPosDouble() {
            if (_type != ButtonType.HorzScrollbar) {
                Log.Error($"Bad type: {_type}");
                return -1;
            }

            return _pos;
        }

        /// <summary>
        /// RenderNoPrepare runs only if PrepareForRender succeeds, and RestoreAfterRender is paired
        /// with that success.
        /// </summary>
        internal override void Render() {
            bool prepared = PrepareForRender();
            if (!prepared) {
                return;
            }

            RenderNoPrepare();

            RestoreAfterRender();
        }

        /// <summary>
        /// The drawing order matters: the background first, then the arrows and thumb, then the
        /// label on top.
        /// </summary>
        internal override void RenderNoPrepare() {
            var texState = GetRenderState();

            RenderNormalBack(texState);

            RenderButton(texState);

            RenderText(texState);
        }

        private void RenderButton(Textures.State texState) {
            var settings = GetLayoutSettings();
            // The thumb is centred vertically in the area. For example, Y 100, H 40 and a scaled
            // thumb height of 20 give screenY 110. Both arrows share that Y but are drawn at the
            // unscaled height.
            var scrollButtonHeight = settings.SbButtonHorzH * GetAutoResizeScaleY();
            var screenX = GetScreenXPos();
            var screenY = _actualArea.Y + (_actualArea.H / 2.0f) - scrollButtonHeight / 2.0f;

            ColourRGBA? tintCol = null;
            if (_hasColour) {
                tintCol = _colour;
            }

            if (_leftArrow) {
                _mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.LeftArrow),
                    texState, _actualArea.X + settings.ArrowXMargin, screenY,
                    settings.ArrowW, settings.SbButtonHorzH, tintCol);
            }

            if (_rightArrow) {
                _mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.RightArrow),
                    texState, _actualArea.X + _actualArea.W - settings.ArrowW - settings.ArrowXMargin, screenY,
                    settings.ArrowW, settings.SbButtonHorzH, tintCol);
            }

            // The thumb always uses the Normal texture state, while the arrows follow the button's
            // current state.
            _mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.ScrollButton),
                Textures.State.Normal, screenX, screenY,
                settings.SbButtonHorzLength * GetAutoResizeScaleX(), scrollButtonHeight, tintCol);
        }

        /// <summary>
        /// Hit tests run in priority order: horizontal bounds, left arrow, right arrow, thumb, then
        /// the rest of the track. A press or release of any other button ends a drag, and returns
        /// true only if no drag was in progress.
        /// </summary>
        internal override bool HandleMouseButtonPressed(sbyte button, bool down, byte fromMove, bool fromTapEnd) {
            _pressed = false;

            if (!ShouldHandleMouseButtonPressed(button, down, fromMove)) {
                return false;
            }

            if (button != 0 || !down) {
                bool returnValue = false;

                if (_dragging == 0) {
                    returnValue = true;
                }

                DraggingOver();
                return returnValue;
            }

            _pressed = true;

            var mx = _mwin._viewportMousePos.X;

            var actualX = _actualArea.X;
            var actualW = _actualArea.W;

            if (mx < actualX || mx >= actualX + actualW) {
                return false;
            }

            var settings = GetLayoutSettings();

            if (_leftArrow && mx > actualX + settings.ArrowXMargin &&
                mx < actualX + settings.ArrowXMargin + settings.ArrowW) {
                ArrowPress(0);
                return true;
            }

            if (_rightArrow && mx > actualX + actualW - settings.ArrowXMargin - settings.ArrowW &&
                       mx < actualX + actualW - settings.ArrowXMargin) {
                ArrowPress(1);
                return true;
            }

            var screenPos = GetScreenXPos();
            var sbButtonLength = settings.SbButtonHorzLength * GetAutoResizeScaleX();

            if (mx >= screenPos && mx < screenPos + sbButtonLength) {
                // The offset of the click from the thumb's centre is kept so the thumb does not
                // jump under the cursor. For example, a thumb at 200 with length 40 clicked at 230
                // gives 10.
                _draggingExtraX = mx - screenPos - sbButtonLength / 2.0f;
                _dragging = 1;
                return true;
            }

            // A click on the track outside the thumb jumps one page toward the clicked position.
            var xPos = GetXPosFromScreen(mx);

            if (xPos < _lowPos || xPos > _highPos) {
                return false;
            }
            
            if (xPos > _pos) {
                Jump(1);
                return true;
            } else {
                Jump(-1);
                return true;
            }
        }

        internal override void HandleMouseButtonPressCanceled() {
            DraggingOver();
            base.HandleMouseButtonPressCanceled();
        }

        private void ArrowPress(int arrow) {
            if (arrow == 0) {
                Step(-1);
                return;
            }

            Step(1);
        }

        internal override bool HandleMouseMove() {
            if (!ShouldHandleMouseMove()) {
                return false;
            }

            if (_dragging == 0) {
                return false;
            }

            var mx = _mwin._viewportMousePos.X;
            // Removes the grab offset, so the thumb's centre follows the same relative point under
            // the cursor.
            mx -= _draggingExtraX;

            var xPos = GetXPosFromScreen(mx);

            // Live drag updates fire the callback with ScrollbarDragging true, and DraggingOver
            // later sends the final update.
            DoSetPos(xPos, true, false, true);
            return true;
        }

        /// <summary>
        /// HandleKeyDown sets this true only for the six keys it moves the slider with, and false
        /// for any other key. Reset sets it true.
        /// </summary>
        bool _wantsRepeating;
        internal override bool HandleMouseWheel(float linesToScroll) {
            if (!ShouldHandleMouseWheel()) {
                return false;
            }

            var oldPos = _pos;

            if (linesToScroll > 0) {
                // The loop counts against a float, so 1.5 lines give two steps and 0.3 gives one.
                for (int i = 0; i < linesToScroll; i++) {
                    ArrowPress(1);
                }
            } else if (linesToScroll < 0) {
                for (int i = 0; i < -linesToScroll; i++) {
                    ArrowPress(0);
                }
            }

            // The sound plays only when the steps actually moved the slider.
            if (_pos != oldPos) {
                _mwin.PlaySound(MWin.SoundEvent.OptionMove);
            }

            return true;
        }

        internal override bool KeepFocusOnMouseMove() {
            if (!ShouldKeepFocusOnMouseMove()) {
                return false;
            }

            // Keeps focus only while a thumb drag is in progress.
            return _dragging != 0;
        }

        /// <summary>
        /// Ends a drag. If the drag changed the value, it calls DoSetPos again with the same
        /// position and isDragging false, which reaches the unchanged-value branch and fires the
        /// callback as a final, non-dragging update.
        /// </summary>
        private void DraggingOver() {
            _dragging = 0;
            _pressed = false;
            if (_wasDragging) {
                _wasDragging = false;
                DoSetPos(GetPosDouble(), false, false, true);
            }
        }

        internal override bool HandleKeyDown(Key key) {
            if (!ShouldHandleKeyDown()) {
                return false;
            }

            _wantsRepeating = false;

            // Up and Down move by step, while Left/Right and PageUp/PageDown move by jump. PageUp
            // moves toward the high end.
            switch (key) {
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
                Jump(1);
                break;
            case Key.PageDown:
                Jump(-1);
                break;
            default:
                _wantsRepeating = false;
                return PostHandleKeyDown(key, false);
            }

            _wantsRepeating = true;
            return PostHandleKeyDown(key, true);
        }

        internal override bool ProcessControllerInput(MWin.ControllerInputData data) {
            // Left and Right are consumed on both press and release, but only a press moves the
            // slider.
            switch (data.Action) {
            case MWin.ControllerAction.Left:
                if (data.ButtonDown) {
                    Step(-1);
                }

                return true;
            case MWin.ControllerAction.Right:
                if (data.ButtonDown) {
                    Step(1);
                }

                return true;
            }

            return false;
        }

        internal override bool HandleControllerRightStickInput(float xDir, float yDir) {
            // Don't care about vertical axis
            if (xDir == 0.0f) {
                return false;
            }

            // Moves by a fraction of the range: xDir * 60 * _fpsInverse. For example, xDir 0.5 and
            // _fpsInverse 0.016 give 0.48 of the range in one call.
            var speed = 60f;
            Move(xDir * speed * _program._fpsInverse, true);
            return true;
        }

        /// <summary>
        /// Moves only when a full step fits inside the range. For example, at 0.5 with low 0 and
        /// step 1, stepping down does nothing, so the slider never snaps partway to the bound.
        /// </summary>
        public void Step(sbyte dir) {
            var scrollTo = _pos;

            if (dir < 0) {
                if (_pos >= _lowPos + _step) {
                    scrollTo = _pos - _step;
                }
            } else if (dir > 0) {
                if (_pos <= _highPos - _step) {
                    scrollTo = _pos + _step;
                }
            }

            if (scrollTo == _pos) {
                return;
            }

            DoSetPos(scrollTo, false, false, true);
        }

        // Moves the slider by the specified scrollbar's jump
        public void Jump(int dir) {
            var scrollTo = _pos;

            if (dir > 0) {
                scrollTo += _jump;
            } else if (dir < 0) {
                scrollTo -= _jump;
            }

            if (scrollTo >= _highPos) {
                scrollTo = _highPos;
            }

            if (scrollTo < _lowPos) {
                scrollTo = _lowPos;
            }

            DoSetPos(scrollTo, false, false, true);
        }

        /// <summary>
        /// With multByRange, amount is a fraction of the range, e.g. 0.1 on 0..200 moves by 20. The
        /// result is clamped, and nothing happens when it is unchanged.
        /// </summary>
        public void Move(float amount, bool multByRange) {
            var scrollTo = _pos;

            if (multByRange) {
                scrollTo += amount * (_highPos - _lowPos);
            } else {
                scrollTo += amount;
            }

            if (scrollTo > _highPos) {
                scrollTo = _highPos;
            }

            if (scrollTo < _lowPos) {
                scrollTo = _lowPos;
            }

            if (scrollTo == _pos) {
                return;
            }

            DoSetPos(scrollTo, false, false, true);
        }

        /// <summary>
        /// Ends any drag before deactivating, so a final callback is sent if the value changed.
        /// </summary>
        internal override void Deactivate() {
            DraggingOver();
            base.Deactivate();
        }

        /// <summary>
        /// Returns the thumb's left edge. The track length is the width minus the thumb, both
        /// margins and, when the left arrow is shown, two arrow widths. For example, X 0, W 300,
        /// thumb 40, margin 10 and no arrows give a track of 240. Position 25 on 0..100 then gives
        /// 25 * 240 / 100 + 10 = 70.
        /// </summary>
        private float GetScreenXPos() {
            var posPrime = _actualArea.X;
            var settings = GetLayoutSettings();
            var sbButtonLength = settings.SbButtonHorzLength * GetAutoResizeScaleX();

            double x;

            if (_useLogScale && _highPos > _lowPos) {
                // Range 0 .. 1
                double posRatio = (_pos - _lowPos) / (_highPos - _lowPos);

                if (posRatio < 0.0) {
                    posRatio = 0.0;
                }

                if (posRatio > 1.0) {
                    posRatio = 1.0;
                }

                double t = 0D;
                if (posRatio > 0.0) {
                    // ln(r*(e-1)+1) maps 0 to 0 and 1 to 1 but pushes low values to the right.
                    // DoGetXPosFromScreen applies the exact inverse.
                    t = System.Math.Log(posRatio * (System.Math.E - 1) + 1);
                }

                x = t * (_highPos - _lowPos);
            } else {
                x = _pos - _lowPos;
            }

            var actualW = _actualArea.W;

            if (_leftArrow) {
                x *= (actualW - sbButtonLength - settings.SbButtonHorzMargin * 2.0f - settings.ArrowW * 2.0f);
            } else {
                x *= (posPrime + actualW - posPrime -
                      sbButtonLength - settings.SbButtonHorzMargin * 2.0f);
            }

            double x2;
            if (_leftArrow) {
                x2 = posPrime + settings.SbButtonHorzMargin + settings.ArrowW;
            } else {
                x2 = posPrime + settings.SbButtonHorzMargin;
            }

            var max = _highPos - _lowPos;
            // An empty range puts the thumb at the start of the track, which also avoids dividing
            // by zero below.
            if (max == 0.0) {
                return (float)x2;
            }

            x /= max;
            x += x2;

            return (float)x;
        }

        private double GetXPosFromScreen(float pos) {
            return DoGetXPosFromScreen(pos);
        }

        /// <summary>
        /// Turns a pointer X, taken as the thumb's centre, back into a position. With the example
        /// from GetScreenXPos, a centre of 90 gives (90 - 20 - 10) * 100 / 240 = 25. A zero-length
        /// track returns 0.0 rather than the low bound.
        /// </summary>
        private double DoGetXPosFromScreen(float pos) {
            double x;
            double trackW;
            var posPrime = _actualArea.X;

            var settings = GetLayoutSettings();
            var sbButtonLength = settings.SbButtonHorzLength * GetAutoResizeScaleX();

            if (_leftArrow) {
                x = pos - sbButtonLength / 2.0f - (posPrime + settings.SbButtonHorzMargin + settings.ArrowW);
                x *= (_highPos - _lowPos);
                trackW = _actualArea.W - sbButtonLength - settings.SbButtonHorzMargin * 2.0f - settings.ArrowW * 2.0f;
            } else {
                x = pos - sbButtonLength / 2.0f - (posPrime + settings.SbButtonHorzMargin);
                x *= (_highPos - _lowPos);
                trackW = _actualArea.W - sbButtonLength - settings.SbButtonHorzMargin * 2.0f;
            }

            if (trackW == 0.0) {
                return 0.0;
            }

            x /= trackW;
            x += _lowPos;

            // Clamps only while the pointer is inside the area. Values from outside it are limited
            // later in DoSetPos.
            if (pos >= posPrime && x < _lowPos) {
                x = _lowPos;
            }

            if (pos < posPrime + _actualArea.W &&
                x > _highPos) {
                x = _highPos;
            }

            if (_useLogScale && _highPos > _lowPos) {
                double posRatio = (x - _lowPos) / (_highPos - _lowPos);

                if (posRatio < 0.0) {
                    posRatio = 0.0;
                }

                if (posRatio > 1.0) {
                    posRatio = 1.0;
                }

                double t = 0D;
                if (posRatio > 0.0) {
                    // This inverts the log mapping: (e^r - 1)/(e - 1) turns the linear ratio back
                    // into the position ratio.
                    t = (System.Math.Exp(posRatio) - 1.0) / (System.Math.E - 1);
                }

                x = t * (_highPos - _lowPos) + _lowPos;
            }

            return x;
        }

        /// <summary>
        /// True only when the cursor is inside the area vertically and inside the thumb
        /// horizontally, not anywhere on the track.
        /// </summary>
        public bool IsMouseVieportCursorInButton() {
            if (_mwin == null) {
                return false;
            }

            if (_mwin._viewportMousePos.Y < _actualArea.Y ||
                _mwin._viewportMousePos.Y >= _actualArea.Y + _actualArea.H) {
                return false;
            }

            var settings = GetLayoutSettings();
            var screenX = GetScreenXPos();

            if (_mwin._viewportMousePos.X < screenX ||
                _mwin._viewportMousePos.X >= screenX + settings.SbButtonHorzLength * GetAutoResizeScaleX()) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The position in slider units. It is kept between _lowPos and _highPos by DoSetPos, and
        /// for int holders it is the holder value times IntDiv.
        /// </summary>
        private double _pos;

        private double _lowPos;
        private double _highPos;
        /// <summary>
        /// _jump is the page size used by Jump, and _step is the arrow, wheel and key step used by
        /// Step.
        /// </summary>
        private double _jump;
        private double _step;

        private bool _useLogScale;
        private float _logScaleAmount;

        /// <summary>
        /// 0 means off, 100 means integer text, and 1..5 means float text with this value minus 1
        /// decimals.
        /// </summary>
        sbyte _autoSetText;
        /// <summary>
        /// The number of leading label characters kept as a fixed prefix before the value.
        /// </summary>
        int _autoTextPrefixLen;
        float _autoTextFloatMult;

        float _snapFloat;

        bool _autoTextShowBrackets;

        bool _isRounded;
        /// <summary>
        /// Set when a drag has changed the value, and cleared by DraggingOver after it sends the
        /// final callback.
        /// </summary>
        bool _wasDragging;

        /// <summary>
        /// Invoked through CallUpdateVarCallback and cleared temporarily by
        /// SetPosAndUpdateCallback.
        /// </summary>
        HorzScrollbarUpdateVarCallback _hsUpdateVarCallback;
    }
}

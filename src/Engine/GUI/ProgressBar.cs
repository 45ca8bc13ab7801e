/*
 * Implements a horizontal bar widget whose fill shows a double value between a low and a high
 * bound. When input is allowed, the user can change the value by dragging, with the wheel or with
 * keys. Every change funnels through DoSetProgress, which clamps the value, snaps it, refreshes
 * the auto text and writes it into whichever holder variable was registered, scaled by its
 * divisor. It then fires either the button callback or the update-var callback. GetEndXPos maps
 * the value to a screen X for RenderBar, and DoGetXPosFromScreen maps a pointer X back to a value,
 * both with the same optional log curve. Set the range before registering a variable: registration
 * clamps the held value to the current range, and SetValues* reset the value to the low bound.
 */
using System;
using Microsoft.Xna.Framework;

namespace Engine.GUI
{
    /// <summary>
    /// GUI button acting as a progress bar.
    /// </summary>
    public class ProgressBar : Button
    {
        /// <summary>
        /// Receives the bar itself; SetProgressAndUpdateCallback stores it and
        /// CallUpdateVarCallback runs it.
        /// </summary>
        public delegate void ProgressBarUpdateVarCallback(ProgressBar hs);

        /// <summary>
        /// Chooses where the fill is anchored: FromLeft grows from the left margin, FromRight is
        /// mirrored to grow from the right margin, and FromCenter draws only the span between the
        /// centre and the value's position.
        /// </summary>
        public enum StartPositionType
        {
            FromLeft = 0,
            FromRight,
            FromCenter
        }

        private double _progress;
        /// <summary>
        /// Setting goes through SetProgress with callbacks on, so an assignment clamps, snaps,
        /// writes the registered variable and fires the callback.
        /// </summary>
        public double Progress
        {
            get => _progress;
            set => SetProgress(value, true);
        }

        /// <summary>
        /// Fill colour for FromLeft, and for FromCenter when the value lies right of the centre;
        /// the constructor defaults it to ForestGreen.
        /// </summary>
        private ColourRGBA _progressBarRightColour;
        public ColourRGBA ProgressBarRightColour
        {
            get => _progressBarRightColour;
            set => _progressBarRightColour = value;
        }

        /// <summary>
        /// Fill colour for FromRight, and for FromCenter when the value lies left of the centre;
        /// the constructor defaults it to MexicanRed.
        /// </summary>
        private ColourRGBA _progressBarLeftColour;
        public ColourRGBA ProgressBarLeftColour
        {
            get => _progressBarLeftColour;
            set => _progressBarLeftColour = value;
        }

        private StartPositionType _startPosition;
        public StartPositionType StartPosition
        {
            get => _startPosition;
            set => _startPosition = value;
        }

        // Low position in value.
        private double _lowPos;
        // High position in value.
        private double _highPos;
        // Jump amount (pgup/pgdown) in value.
        private double _jump;
        // Step amount (arrow keys) in value.
        private double _step;
        // Logarithmic scale.
        private bool _useLogScale;
        private float _logScaleAmount;
        /// <summary>
        /// Auto text mode: 0 leaves the text alone, 1 to 5 shows the value with (mode - 1) decimal
        /// places, and 100 shows it truncated to an int.
        /// </summary>
        private sbyte _autoSetText;
        /// <summary>
        /// Number of leading characters of the first text that are kept as a label in front of the
        /// auto value.
        /// </summary>
        private int _autoTextPrefixLen;
        /// <summary>
        /// Factor applied before display in the decimal modes only; for example, 0.25 with factor
        /// 100 and two places shows 25.00.
        /// </summary>
        private float _autoTextFloatMult;
        // 0: no snap, 1: 1, 0.1, 0.01, 0.001, 0.0001, 10.
        private float _snapFloat;
        private bool _autoTextShowBrackets;
        private bool _isRounded;
        private bool _wantsRepeating;
        /// <summary>
        /// Set once a drag has gone through DoSetProgress's write path, so DraggingOver knows to
        /// send one final non-dragging update.
        /// </summary>
        private bool _wasDragging;
        /// <summary>
        /// Starts false and Reset leaves it alone, so every input handler returns false until
        /// AllowInput is set to true.
        /// </summary>
        private bool _allowInput;
        public bool AllowInput
        {
            set => _allowInput = value;
        }
        private ProgressBarUpdateVarCallback _hsUpdateVarCallback;

        /// <summary>
        /// Sets the two default fill colours, then applies the default range, step and text
        /// settings via Reset.
        /// </summary>
        public ProgressBar(MWin mwin, string id, Group parent, string texbutId, string  text, float x, float y, float w, float h) : base(mwin, id, parent, ButtonType.ProgressBar, texbutId, text, x, y, w, h)
        {
            ColourRGB colour = Colour.ForestGreen;
            _progressBarRightColour = new ColourRGBA(in colour);
            colour = Colour.MexicanRed;
            _progressBarLeftColour = new ColourRGBA(in colour);
            Reset();
        }

        #region Common

        /// <summary>
        /// Restores range 0..100, jump 10, step 1, integer rounding, no auto text and no snap, with
        /// the value at 0. Colours, start position and AllowInput are kept, and no registered
        /// variable is written and no callback is called.
        /// </summary>
        public override void Reset()
        {
            _wantsRepeating = true;
            _wasDragging = false;

            _progress = 0.0;

            _lowPos = 0.0;
            _highPos = 100.0;
            _jump = 10.0;
            _useLogScale = false;
            _logScaleAmount = 1.0f;
            _step = 1.0;
            _isRounded = true;

            _autoSetText = 0;
            _autoTextPrefixLen = 0;
            _autoTextFloatMult = 1.0f;
            _autoTextShowBrackets = false;

            _snapFloat = 0.0f;
        }

        /// <summary>
        /// Goes through the double version, which clears _isRounded, so the flag is set again
        /// afterwards to mark integer use.
        /// </summary>
        public void SetValues(int lowProgress, int highProgress, int jump, int step)
        {
            SetValuesDouble(lowProgress, highProgress, jump, step);
            // Override previous call above.
            _isRounded = true;
        }

        /// <summary>
        /// A range whose high is below its low is ignored and leaves every setting unchanged. A
        /// jump or step of zero or less falls back to a tenth or a hundredth of the range, so 0..50
        /// gives jump 5 and step 0.5. The value resets to the low bound with no text update,
        /// variable write or callback.
        /// </summary>
        public void SetValuesFloat(float lowProgress, float highProgress, float jump, float step)
        {
            if (highProgress < lowProgress)
            {
                return;
            }
            if (jump <= 0.0f)
            {
                jump = (highProgress - lowProgress) / 10.0f;
            }
            if (step <= 0.0f)
            {
                step = (highProgress - lowProgress) / 100.0f;
            }

            _progress = lowProgress;

            _lowPos = lowProgress;
            _highPos = highProgress;
            _jump = jump;
            _step = step;
            _isRounded = false;
            _setup = true;
        }

        /// <summary>
        /// Same as the float form but with integer arithmetic: only a jump or step of exactly zero
        /// is replaced (negative values are kept), and the defaults are truncated, so 0..1000 gives
        /// jump 100 and step 10.
        /// </summary>
        public void SetValuesLong(int lowProgress, int highProgress, int jump, int step)
        {
            if (highProgress < lowProgress)
            {
                return;
            }
            if (jump == 0)
            {
                jump = (highProgress - lowProgress) / 10;
            }
            if (step == 0)
            {
                step = (highProgress - lowProgress) / 100;
            }

            _progress = lowProgress;

            _lowPos = lowProgress;
            _highPos = highProgress;
            _jump = jump;
            _step = step;
            _isRounded = true;
            _setup = true;
        }

        public void SetValuesDouble(double lowProgress, double highProgress, double jump, double step)
        {
            DoSetValuesDouble(lowProgress, highProgress, jump, step);
        }

        /// <summary>
        /// Same rules as SetValuesFloat, applied in double precision.
        /// </summary>
        private void DoSetValuesDouble(double lowProgress, double highProgress, double jump, double step)
        {
            if (highProgress < lowProgress)
            {
                return;
            }
            if (jump <= 0.0)
            {
                jump = (highProgress - lowProgress) / 10.0;
            }
            if (step <= 0.0)
            {
                step = (highProgress - lowProgress) / 100.0;
            }

            _progress = lowProgress;

            _lowPos = lowProgress;
            _highPos = highProgress;
            _jump = jump;
            _step = step;
            _isRounded = false;
            _setup = true;
        }

        /// <summary>
        /// When getFromText is set and the bar has text, the length of the first text becomes the
        /// label prefix, so a label "Gain" with two places and value 0.5 later reads "Gain [0.50]".
        /// A floatMult of 0 means 1. Turning auto text off returns early and leaves the current
        /// text unchanged; otherwise the text is rebuilt at once.
        /// </summary>
        public void SetAutoTextFloat(bool autoSetText, int numDecimalPlaces, bool getFromText,
                                     float floatMult = 0.0f, bool showBrackets = true)
        {
            if (!getFromText || !HasText())
            {
                _autoTextPrefixLen = 0;
            }
            else
            {
                _autoTextPrefixLen = _texts[0].GetTextLengthOrZero();
            }

            // Decimal counts outside 0..4 are only logged; execution continues.
            if (numDecimalPlaces < 0 || numDecimalPlaces > 4)
            {
                Log.Error("Decimal places not supported: " + numDecimalPlaces);
            }
            if (!autoSetText)
            {
                _autoSetText = 0;
                return;
            }
            _autoSetText = (sbyte)(1 + numDecimalPlaces);
            _autoTextShowBrackets = showBrackets;

            if (floatMult != 0.0f)
            {
                _autoTextFloatMult = floatMult;
            }
            else
            {
                _autoTextFloatMult = 1.0f;
            }

            UpdateText();
        }

        /// <summary>
        /// Any positive autoSetText selects the integer display mode (100); zero or less turns auto
        /// text off and leaves the current text unchanged.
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
            _autoSetText = 100;
            _autoTextShowBrackets = showBrackets;
            UpdateText();
        }

        /// <summary>
        /// Rebuilds the text as the kept prefix followed by the value: the number alone when there
        /// is no prefix, otherwise prefix plus " [n]" or " n". Integer mode truncates toward zero,
        /// so 7.9 shows 7 and -0.5 shows 0. Decimal modes use the culture's N format, which adds
        /// group separators, as in 1,234.50.
        /// </summary>
        private void UpdateText()
        {
            if (_autoSetText == 0)
            {
                return;
            }

            var val = (float)_progress;

            var strappend = "";

            if (HasText())
            {
                // Needs the first text to be at least _autoTextPrefixLen long; every rebuild
                // starts with that prefix, so the length is kept.
                strappend = _texts[0].Text.Substring(0, _autoTextPrefixLen);
            }

            if (_autoSetText == 100)
            {
                if (_autoTextPrefixLen == 0)
                {
                    strappend = ((int)_progress).ToString();
                }
                else if (_autoTextShowBrackets)
                {
                    strappend += " [" + ((int)_progress) + "]";
                }
                else
                {
                    strappend += " " + ((int)_progress);
                }
            }
            else
            {
                if (_autoTextPrefixLen == 0)
                {
                    float val2 = val * _autoTextFloatMult;
                    // Mode minus one is the decimal count; for example, mode 3 uses format N2.
                    strappend = val2.ToString("N" + (_autoSetText - 1));
                }
                else if (_autoTextShowBrackets)
                {
                    float val4 = val * _autoTextFloatMult;
                    strappend += " [" + val4.ToString("N" + (_autoSetText - 1)) + "]";
                }
                else
                {
                    float val5 = val * _autoTextFloatMult;
                    strappend += " " + val5.ToString("N" + (_autoSetText - 1));
                }
            }

            SetText(strappend);
        }

        /// <summary>
        /// The accepted values are 0 or less (off), 1, 0.1, 0.01, 0.001, 0.0001 and 10. Any other
        /// value is reported and cleared by the next ApplySnap.
        /// </summary>
        public void SetSnapFloat(float snap)
        {
            _snapFloat = snap;
        }

        /// <summary>
        /// External set: not treated as a drag and not forced, and out-of-range values log a
        /// warning before they are clamped.
        /// </summary>
        public void SetProgress(double pos, bool callCallback)
        {
            DoSetProgress(pos, false, false, callCallback);
        }

        /// <summary>
        /// Clamps pos to the range first, so 120 on 0..100 becomes 100, with a warning unless
        /// warnings are suppressed. If the clamped value equals the current one, nothing is
        /// written, but a requested callback still fires, so a drag resting on one spot keeps
        /// reporting. Otherwise the value is snapped, stored, shown and copied to the registered
        /// variable, and then the button callback or the update-var path runs. If the update-var
        /// check fails, the call ends before the drag flag is set.
        /// </summary>
        private void DoSetProgress(double pos, bool isDragging, bool forceUpdate, bool callCallback,
                                   bool showWarningIfOutOfRange = true)
        {
            if (_type != ButtonType.ProgressBar)
            {
                Log.Error("Not a scrollbar: " + _id);
                return;
            }

            if (pos < _lowPos)
            {
                if (showWarningIfOutOfRange)
                {
                    Log.Warning(_id + ": Clamped low value from " + pos + " to " + _lowPos);
                }

                pos = _lowPos;
            }

            if (pos > _highPos)
            {
                if (showWarningIfOutOfRange)
                {
                    Log.Warning(_id + ": Clamped high value from " + pos + " to " + _highPos);
                }

                pos = _highPos;
            }

            // Compares the clamped but not yet snapped value; forceUpdate bypasses this shortcut.
            if (!forceUpdate && _progress == pos)
            {
                if (callCallback && HasCallback())
                {
                    var ci = FillCallbackInfo();
                    ci.ScrollbarDragging = isDragging;
                    ci.ScrollbarPos = pos;
                    CallCallback(ci);
                }
                return;
            }

            // Snapping comes after clamping; for example, snap 10 turns 47 into 50.
            pos = ApplySnap(pos);
            _progress = pos;

            UpdateText();

            // The holder receives the rounded bar value clamped to its type's range, so -200 is
            // stored as -127 here and as 0 for a byte.
            if (_regVar.VarType == RegVarType.SByte)
            {
                var int32 = Math.RoundDouble(pos);
                int32 = Math.Clamp(int32, -127, 127);
                if (_regVar.SByteVar != null)
                {
                    _regVar.SByteVar.Value = (sbyte)int32;
                }
            }
            else if (_regVar.VarType == RegVarType.Byte)
            {
                var int32 = Math.RoundDouble(pos);
                int32 = Math.Clamp(int32, 0, 255);
                if (_regVar.ByteVar != null)
                {
                    _regVar.ByteVar.Value = (byte)int32;
                }
            }
            else if (_regVar.VarType == RegVarType.Int)
            {
                if (_regVar.IntVar != null)
                {
                    // With a divisor, the bar runs at IntDiv times the stored value: IntDiv 10
                    // with bar 47 stores RoundDouble of 4.7.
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
            else if (_regVar.VarType == RegVarType.Long)
            {
                if (_regVar.LongVar != null)
                {
                    _regVar.LongVar.Value = Math.RoundDouble(pos);
                }
            }
            else if (_regVar.VarType == RegVarType.ULong)
            {
                if (_regVar.ULongVar != null)
                {
                    // The rounded bar value is cast to uint before it is stored.
                    _regVar.ULongVar.Value = (uint)Math.RoundDouble(pos);
                }
            }
            else if (_regVar.VarType == RegVarType.Float)
            {
                if (_regVar.FloatVar != null)
                {
                    // A FloatDiv of zero or less stores the bar value unchanged; otherwise the
                    // value is divided, so bar 50 with FloatDiv 100 stores 0.5.
                    if (_regVar.FloatDiv > 0.0f)
                    {
                        _regVar.FloatVar.Value = (float)pos / _regVar.FloatDiv;
                    }
                    else
                    {
                        _regVar.FloatVar.Value = (float)pos;
                    }
                }
            }

            // The button callback receives the drag state and the final snapped position; the
            // update-var path runs only when no button callback is used.
            if (callCallback && HasCallback())
            {
                var ci = FillCallbackInfo();
                ci.ScrollbarDragging = isDragging;
                ci.ScrollbarPos = pos;
                CallCallback(ci);
            }
            else
            {
                if (!CallUpdateVarCallbackWithChecks())
                {
                    return;
                }
            }

            // Set only after a completed write, so DraggingOver sends one non-dragging update when
            // the drag ends.
            if (isDragging)
            {
                _wasDragging = true;
            }
        }

        /// <summary>
        /// Matches _snapFloat by exact float equality against the supported steps, then rounds to
        /// that step with Math.Round's default round-half-to-even rule. With step 1, both 1.5 and
        /// 2.5 give 2. With 0.1, 3.14159 gives about 3.1, because the result is a scaled double.
        /// </summary>
        private double ApplySnap(double pos)
        {
            if (_snapFloat <= 0.0f)
            {
                return pos;
            }
            if (_snapFloat == 1.0f)
            {
                return System.Math.Round(pos);
            }
            if (_snapFloat == 0.1f)
            {
                return System.Math.Round(pos * 10.0) * 0.1;
            }
            if (_snapFloat == 0.01f)
            {
                return System.Math.Round(pos * 100.0) * 0.01;
            }
            if (_snapFloat == 0.001f)
            {
                return System.Math.Round(pos * 1000.0) * 0.001;
            }
            if (_snapFloat == 0.0001f)
            {
                return System.Math.Round(pos * 10000.0) * 0.0001;
            }
            if (_snapFloat == 10.0f)
            {
                return System.Math.Round(pos / 10.0) * 10;
            }

            // An unsupported step disables snapping, so the error is logged once and pos passes
            // through unchanged.
            Log.Error("Unsupported snap value: " + _snapFloat);
            _snapFloat = 0.0f;
            return pos;
        }

        /// <summary>
        /// The value is set without the button callback before cb is stored, so cb does not run for
        /// this initial value.
        /// </summary>
        public void SetProgressAndUpdateCallback<T>(T sel, ProgressBarUpdateVarCallback cb)
        {
            SetProgressGeneric(sel, false);
            _hsUpdateVarCallback = cb;
        }

        /// <summary>
        /// Called by the base button's update-var path; does nothing when no callback is stored.
        /// </summary>
        internal override void CallUpdateVarCallback()
        {
            _hsUpdateVarCallback?.Invoke(this);
        }

        /// <summary>
        /// Unboxes sel according to its runtime type code and passes it on as a double; long, uint,
        /// decimal and other unlisted types are logged and leave the value unchanged.
        /// </summary>
        private void SetProgressGeneric<T>(T sel, bool callCallback)
        {
            var typecode = Type.GetTypeCode(sel.GetType());
            switch (typecode)
            {
                case TypeCode.Byte:
                    SetProgress((byte)(object)sel, callCallback);
                    break;
                case TypeCode.SByte:
                    SetProgress((sbyte)(object)sel, callCallback);
                    break;
                case TypeCode.Int16:
                    SetProgress((short)(object)sel, callCallback);
                    break;
                case TypeCode.UInt16:
                    SetProgress((ushort)(object)sel, callCallback);
                    break;

                case TypeCode.Int32:
                    SetProgress((int)(object)sel, callCallback);
                    break;
                case TypeCode.Single:
                    SetProgress((float)(object)sel, callCallback);
                    break;
                case TypeCode.Double:
                    SetProgress((double)(object)sel, callCallback);
                    break;

                default:
                    Log.Error("Unsupported type:" + sel.GetType());
                    break;
            }
        }

        /// <summary>
        /// A non-ProgressBar type or a failed base registration leaves the bar unchanged; otherwise
        /// the held value is pushed into the bar, clamped to the current range.
        /// </summary>
        public void RegisterSByteVariable(SByteHolder regVar, bool callCallback)
        {
            if (_type != ButtonType.ProgressBar)
            {
                return;
            }
            if (!RegisterSByteVariable(regVar))
            {
                return;
            }
            SetProgress(regVar.Value, callCallback);
        }

        public void RegisterByteVariable(ByteHolder regVar, bool callCallback)
        {
            if (_type != ButtonType.ProgressBar)
            {
                return;
            }
            if (!RegisterByteVariable(regVar))
            {
                return;
            }
            SetProgress(regVar.Value, callCallback);
        }

        public void RegisterIntVariable(IntHolder regVar, int intDiv, bool callCallback)
        {
            if (_type != ButtonType.ProgressBar)
            {
                return;
            }
            if (!RegisterIntVariable(regVar, intDiv))
            {
                return;
            }
            // The value times IntDiv becomes the bar position; the bar divides by it again when it
            // writes back.
            SetProgress(regVar.Value * _regVar.IntDiv, callCallback);
        }

        public void RegisterLongVariable(LongHolder regVar, int longDiv, bool callCallback)
        {
            if (_type != ButtonType.ProgressBar)
            {
                return;
            }
            if (!RegisterLongVariable(regVar, longDiv))
            {
                return;
            }
            // Scaled by LongDiv in the same way as IntDiv; DoSetProgress writes the rounded bar
            // value back without dividing.
            SetProgress(regVar.Value * _regVar.LongDiv, callCallback);
        }

        public void RegisterUnsignedLongVariable(ULongHolder regVar, uint ulongDiv, bool callCallback)
        {
            if (_type != ButtonType.ProgressBar)
            {
                return;
            }
            if (!RegisterUnsignedLongVariable(regVar, ulongDiv))
            {
                return;
            }
            // Scaled by ULongDiv; DoSetProgress writes the rounded bar value back as a uint,
            // without dividing.
            SetProgress(regVar.Value * _regVar.ULongDiv, callCallback);
        }

        public void RegisterFloatVariable(FloatHolder regVar, float floatDiv, bool callCallback)
        {
            // Registration is attempted before the type and null checks. The held value is
            // multiplied by FloatDiv so that DoSetProgress's division returns it, so 0.5 with
            // FloatDiv 100 shows as 50.
            if (!RegisterFloatVariable(regVar, floatDiv))
            {
                return;
            }

            if (_type != ButtonType.ProgressBar)
            {
                return;
            }

            if (regVar == null)
            {
                return;
            }

            SetProgress(regVar.Value * _regVar.FloatDiv, callCallback);
        }

        /// <summary>
        /// Pulls the held value back into the bar with the same scaling as registration. The holder
        /// that matches VarType is dereferenced directly, so a variable must have been registered
        /// first; other VarType values leave the bar unchanged.
        /// </summary>
        internal void UpdateFromRegisteredVariable(bool callCallback)
        {
            if (_type != ButtonType.ProgressBar)
            {
                return;
            }

            if (_regVar.VarType == RegVarType.Float)
            {
                SetProgress((float)(_regVar.FloatVar.Value * _regVar.FloatDiv), callCallback);
            }
            else if (_regVar.VarType == RegVarType.SByte)
            {
                SetProgress(_regVar.SByteVar.Value, callCallback);
            }
            else if (_regVar.VarType == RegVarType.Byte)
            {
                SetProgress(_regVar.ByteVar.Value, callCallback);
            }
            else if (_regVar.VarType == RegVarType.Int)
            {
                SetProgress(_regVar.IntVar.Value * _regVar.IntDiv, callCallback);
            }
            else if (_regVar.VarType == RegVarType.Long)
            {
                SetProgress(_regVar.LongVar.Value * _regVar.LongDiv, callCallback);
            }
            else if (_regVar.VarType == RegVarType.ULong)
            {
                SetProgress(_regVar.ULongVar.Value * _regVar.ULongDiv, callCallback);
            }
        }

        /// <summary>
        /// Stores the curve flag and amount; only an amount of 1 is implemented, and any other
        /// amount is stored with an error.
        /// </summary>
        private void UseLogScale(bool use = true, float amount = 1.0f)
        {
            _useLogScale = use;
            _logScaleAmount = amount;

            if (amount != 1.0f)
            {
                Log.ErrorNotImplemented();
            }
        }

        #endregion

        #region Rendering

        /// <summary>
        /// RestoreAfterRender runs only when PrepareForRender succeeded.
        /// </summary>
        internal override void Render()
        {
            if (!PrepareForRender())
            {
                return;
            }

            RenderNoPrepare();

            RestoreAfterRender();
        }

        /// <summary>
        /// The order draws the bar over the background and the text over the bar.
        /// </summary>
        internal override void RenderNoPrepare()
        {
            var state = GetRenderState();

            RenderNormalBack(state);
            RenderBar(state);
            RenderText(state);
        }

        /// <summary>
        /// The fill spans from the left margin to GetEndXPos's X, inside the vertical margins; X
        /// 100, W 200, margin 10 and end 155 give a 45-wide fill starting at 110. FromRight keeps
        /// that width but ends it at the right margin, at 245..290. FromCenter spans from the
        /// centre to the end, and nothing is drawn when the two coincide.
        /// </summary>
        private void RenderBar(Textures.State state)
        {
            var layoutSettings = GetLayoutSettings();

            var endX = GetEndXPos();

            var xmarg = layoutSettings.ProgressBarXMargin * GetAutoResizeScaleX();
            var ymarg = layoutSettings.ProgressBarYMargin * GetAutoResizeScaleY();
            var lineY = _actualArea.Y + ymarg;
            var lineHeight = _actualArea.H - ymarg - ymarg;

            float x1;
            float x2;
            bool preferRight;
            if (_startPosition == StartPositionType.FromRight)
            {
                x1 = _actualArea.X + xmarg;
                x2 = endX - x1;

                x1 = _actualArea.X + _actualArea.W - xmarg - x2;
                preferRight = false;
            }
            else if (_startPosition == StartPositionType.FromCenter)
            {
                x1 = _actualArea.X + xmarg;
                x2 = endX - x1;

                var end = x1 + x2;
                var cen = GetActualAreaXCen();
                if (end > cen)
                {
                    x1 = cen;
                    x2 = end - cen;
                    preferRight = true;
                }
                else if (end < cen)
                {
                    x1 = end;
                    x2 = cen - end;
                    preferRight = false;
                }
                else
                {
                    return;
                }
            }
            else
            {
                x1 = _actualArea.X + xmarg;
                x2 = endX - x1;
                preferRight = true;
            }

            // A zero or negative width, as when the value sits at the low bound, draws nothing.
            if (x2 <= 0.0f)
            {
                return;
            }

            // When the widget has its own colour, the chosen fill colour is multiplied by it.
            if (_hasColour)
            {
                _mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.Progress),
                                                  Textures.State.Normal, x1, lineY, x2, lineHeight,
                                                  preferRight ? _progressBarRightColour * _colour : _progressBarLeftColour * _colour);
            }
            else
            {
                _mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.Progress),
                                                  Textures.State.Normal,
                                                  x1, lineY, x2, lineHeight,
                                                  preferRight ? _progressBarRightColour : _progressBarLeftColour);
            }
        }
        #endregion

        #region InputHandling

        /// <summary>
        /// Pressing any button other than 0, or releasing, ends the drag and returns true only when
        /// no drag was under way. A left press whose X lies outside the area sets _pressed but
        /// returns false. A press inside starts a drag and moves the value to the pointer at once.
        /// </summary>
        internal override bool HandleMouseButtonPressed(sbyte button, bool down, byte fromMove, bool fromTapEnd)
        {
            if (!_allowInput)
            {
                return false;
            }

            _pressed = false;

            if (!ShouldHandleMouseButtonPressed(button, down, fromMove))
            {
                return false;
            }

            if (button != 0 || !down)
            {
                var result = false;
                if (_dragging == 0)
                {
                    result = true;
                }
                DraggingOver();
                return result;
            }

            _pressed = true;

            if (_mwin._viewportMousePos.X < _actualArea.X ||
                _mwin._viewportMousePos.X >= _actualArea.X + _actualArea.W)
            {
                return false;
            }

            _dragging = 1;
            HandleMouseMove();

            return true;
        }

        /// <summary>
        /// Ends any drag, so a final non-dragging update is sent before the base handles the
        /// cancel.
        /// </summary>
        internal override void HandleMouseButtonPressCanceled()
        {
            if (!_allowInput)
            {
                return;
            }

            DraggingOver();

            base.HandleMouseButtonPressCanceled();
        }

        /// <summary>
        /// Acts only during a drag: the pointer X becomes a value through DoGetXPosFromScreen, and
        /// out-of-range results are clamped silently because warnings are off.
        /// </summary>
        internal override bool HandleMouseMove()
        {
            if (!_allowInput)
            {
                return false;
            }
            if (!ShouldHandleMouseMove())
            {
                return false;
            }

            if (_dragging == 0)
            {
                return false;
            }

            var pos = GetXPosFromScreen(_mwin._viewportMousePos.X);
            DoSetProgress(pos, true, false, true, false);

            return true;
        }

        /// <summary>
        /// Each positive line steps down and each negative line steps up; fractional counts round
        /// up, so 2.5 lines gives three steps. The sound plays only when the value moved, but the
        /// wheel counts as handled either way.
        /// </summary>
        internal override bool HandleMouseWheel(float linesToScroll)
        {
            if (!_allowInput)
            {
                return false;
            }

            if (!ShouldHandleMouseWheel())
            {
                return false;
            }

            var oldProgress = _progress;
            if (linesToScroll > 0)
            {
                for (var i = 0; i < linesToScroll; i++)
                {
                    MoveStep(-1);
                }
            }
            else if (linesToScroll < 0)
            {
                for (var i = 0; i < -linesToScroll; i++)
                {
                    MoveStep(1);
                }
            }

            if (_progress != oldProgress)
            {
                _mwin.PlaySound(MWin.SoundEvent.OptionMove);
            }

            return true;
        }

        /// <summary>
        /// Returns true only while a drag is active, subject to the input check and the base check.
        /// </summary>
        internal override bool KeepFocusOnMouseMove()
        {
            if (!_allowInput)
            {
                return false;
            }

            if (!ShouldKeepFocusOnMouseMove())
            {
                return false;
            }

            return _dragging != 0;
        }

        /// <summary>
        /// Clears the drag and press state. If a drag changed the value, the current value is sent
        /// again with isDragging false. Because it equals _progress, it takes DoSetProgress's
        /// equal-value path and only fires the button callback.
        /// </summary>
        private void DraggingOver()
        {
            _dragging = 0;
            _pressed = false;

            if (_wasDragging)
            {
                _wasDragging = false;
                DoSetProgress(_progress, false, false, true, false);
            }
        }

        /// <summary>
        /// Up and Down move one step (Up lowers the value); Left/Right and PageUp/PageDown move one
        /// jump. Other keys go to PostHandleKeyDown marked unhandled, with repeating off.
        /// </summary>
        internal override bool HandleKeyDown(Key keyFlt)
        {
            if (!_allowInput)
            {
                return false;
            }

            if (!ShouldHandleKeyDown())
            {
                return false;
            }

            _wantsRepeating = false;
            switch (keyFlt)
            {
                case Key.Up:
                    MoveStep(-1);
                    break;
                case Key.Down:
                    MoveStep(1);
                    break;

                case Key.Left:
                    MoveJump(-1);
                    break;
                case Key.Right:
                    MoveJump(1);
                    break;

                case Key.PageUp:
                    MoveJump(-1);
                    break;
                case Key.PageDown:
                    MoveJump(1);
                    break;

                default:
                    _wantsRepeating = false;
                    return PostHandleKeyDown(keyFlt, false);
            }

            _wantsRepeating = true;
            return PostHandleKeyDown(keyFlt, true);
        }

        /// <summary>
        /// dir &gt; 0 increases the value and anything else decreases it, but only when a whole
        /// step fits in the range. With 0..100, step 1 and value 99.5, an increase does nothing
        /// rather than stopping at 100.
        /// </summary>
        private void MoveStep(int dir)
        {
            var prevProgress = _progress;

            if (dir > 0)
            {
                if (_progress <= _highPos - _step)
                {
                    prevProgress = _progress + _step;
                }
            }
            else
            {
                if (_progress >= _lowPos + _step)
                {
                    prevProgress = _progress - _step;
                }
            }

            if (prevProgress == _progress)
            {
                return;
            }

            DoSetProgress(prevProgress, false, false, true, false);
        }

        /// <summary>
        /// Unlike MoveStep, the jump is clamped to the bounds, so 95 plus jump 10 on 0..100 lands
        /// on 100.
        /// </summary>
        private void MoveJump(int dir)
        {
            var prevProgress = _progress;

            if (dir > 0)
            {
                prevProgress += _jump;
            }
            else
            {
                prevProgress -= _jump;
            }

            if (prevProgress >= _highPos)
            {
                prevProgress = _highPos;
            }
            if (prevProgress < _lowPos)
            {
                prevProgress = _lowPos;
            }

            DoSetProgress(prevProgress, false, false, true, false);
        }

        /// <summary>
        /// Ends any drag before the base deactivates, so the final update is still sent.
        /// </summary>
        internal override void Deactivate()
        {
            DraggingOver();

            base.Deactivate();
        }

        #endregion

        /// <summary>
        /// Maps the value to the screen X where the fill ends. Linear mode gives left margin +
        /// (value - low) / (high - low) of the inner width, so X 100, W 200, margin 10, range
        /// 0..100 and value 25 give 110 + 45 = 155. With the log curve, the range fraction f is
        /// bent by a natural log that keeps 0 at 0, and DoGetXPosFromScreen applies the matching
        /// exp. An empty range returns the left margin.
        /// </summary>
        private float GetEndXPos()
        {
            double val;
            float val2;
            double val3;
            var x = _actualArea.X;

            var layoutSettings = GetLayoutSettings();

            if (_useLogScale && _highPos > _lowPos)
            {
                double f = (_progress - _lowPos) / (_highPos - _lowPos);
                if (f < 0.0)
                {
                    f = 0.0;
                }
                if (f > 1.0)
                {
                    f = 1.0;
                }

                var v = 0.0;
                if (f > 0.0)
                {
                    v = System.Math.Log(f * 1.718281828459045 + 1.0);
                }

                val = v * (_highPos - _lowPos);
            }
            else
            {
                val = _progress - _lowPos;
            }

            var xmarg = layoutSettings.ProgressBarXMargin * GetAutoResizeScaleX();
            // (x + W - x) is just W, so val is scaled by the inner width, W minus both margins.
            val *= (x + _actualArea.W - x) - xmarg * 2.0f;

            val2 = x + xmarg;
            val3 = _highPos - _lowPos;
            if (val3 == 0.0)
            {
                return val2;
            }

            val /= val3;
            val += val2;

            return (float)val;
        }

        private double GetXPosFromScreen(float pos)
        {
            return DoGetXPosFromScreen(pos);
        }

        /// <summary>
        /// Inverse of GetEndXPos: pointer X 155 in that example area gives (155 - 110) * 100 / 180
        /// = 25. FromRight first mirrors the pointer about GetActualAreaXCen, so 245 becomes 155
        /// and the right margin reads as low. Out-of-range results are clamped here only while the
        /// pointer is inside the area; DoSetProgress clamps the rest. A zero-width inner area
        /// returns 0.
        /// </summary>
        private double DoGetXPosFromScreen(float pos)
        {
            double val;
            double val2;
            float x;
            float xmarg;

            if (_startPosition == StartPositionType.FromRight)
            {
                var val3 = GetActualAreaXCen() - pos;
                pos = GetActualAreaXCen() + val3;
            }

            x = _actualArea.X;
            xmarg = GetLayoutSettings().ProgressBarXMargin * GetAutoResizeScaleX();
            val = pos - (x + xmarg);
            val *= _highPos - _lowPos;

            val2 = _actualArea.W - xmarg * 2.0f;
            if (val2 <= 0.0)
            {
                return 0.0;
            }

            val /= val2;
            val += _lowPos;

            if (pos >= x && val < _lowPos)
            {
                val = _lowPos;
            }

            if (pos < x + _actualArea.W && val > _highPos)
            {
                val = _highPos;
            }

            // Converts the linear fraction back through exp, so the result matches the fill drawn
            // by GetEndXPos's log curve.
            if (_useLogScale && _highPos > _lowPos)
            {
                double f = (val - _lowPos) / (_highPos - _lowPos);
                if (f < 0.0)
                {
                    f = 0.0;
                }
                if (f > 1.0)
                {
                    f = 1.0;
                }

                var v = 0.0;
                if (f > 0.0)
                {
                    v = (System.Math.Exp(f) - 1.0) / 1.718281828459045;
                }

                val = (v * (_highPos - _lowPos)) + _lowPos;
            }

            return val;
        }
    }
}

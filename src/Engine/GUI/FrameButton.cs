/*
 * Draws a frame-style button as a heading bar over a body panel, with an optional 'X' close button
 * at the right of the heading that reports clicks through a callback. Render sizes the heading
 * from the layout settings, scaled by the main window's narrow-screen ratio. HandleMouseMove uses
 * the same geometry to track whether the cursor is over the close button, and
 * HandleMouseButtonPressed fires the close callback when the left button is released there.
 * PositionUpdated clears that hover flag, so it becomes true again only after the next mouse move.
 */
#nullable enable annotations
using Microsoft.Xna.Framework.Graphics;

namespace Engine.GUI
{
    public class FrameButton : Button {
        /// <summary>
        /// Taken from the program at construction; its narrow-screen ratio scales the heading
        /// height in both Render and HandleMouseMove.
        /// </summary>
        private Engine.Window  _mainWindow;                 // program main window
        private bool           _hasCloseButton;             // whether or not we have a close button
        private CallbackPlain? _onClosePlainCb;             // close button on click callback, if we hook it up by registering the callback
        /// <summary>
        /// When both callbacks are set, this form is invoked and the plain one is not.
        /// </summary>
        private Callback?      _onCloseCb;                  // close button on click callback, if we hook it up by registering the callback
        private bool           _handleEscapeKey;            // whether we want to close when esc key pressed, or not bother
        /// <summary>
        /// Set by HandleMouseMove and cleared by PositionUpdated and Reset; drives the close
        /// button's highlight and the click handling.
        /// </summary>
        private bool           _overCloseButton;            // mouse cursor over close button?
        private TextContainer? _closeButtonText;            // the close button text container

        //----------------------------------------------
        public FrameButton(MWin mw, string? id, Group? parent, string texbutId,
                           string? text,
                           float             x, float y, float w, float h) : base(mw, id, parent, ButtonType.Frame, texbutId, text, x, y, w, h) {
            _mainWindow            = mw._program.GetWindow();

            Reset();
        }

        //----------------------------------------------
        ~FrameButton() {
            Reset();
        }

        //==============================================================================
        // overridables
        //
        public override void Reset() {
            GetLayoutSettings();

            // Clears every close-button setting except the text container, leaving a frame with no
            // close button.
            _hasCloseButton      = false;
            _onClosePlainCb      = null;
            _onCloseCb           = null;
            _handleEscapeKey     = false;
            _overCloseButton     = false;
        }

        //==============================================================================
        // user
        //
        public void AddCloseButton(CallbackPlain? onCloseCb, bool handleEscapeKey) {
            // Each overload sets only its own callback field, so the other form keeps any earlier
            // value, and HandleMouseButtonPressed prefers the Callback form.
            _hasCloseButton      = true;
            _closeButtonText     = new( "X" );
            _onClosePlainCb      = onCloseCb;
            _handleEscapeKey     = handleEscapeKey;
            _setup               = true;   // close button not setup yet
        }

        //-------------------------
        public void AddCloseButton(Callback? onCloseCb, bool handleEscapeKey) {
            _hasCloseButton      = true;
            _closeButtonText     = new( "X" );
            _onCloseCb           = onCloseCb;
            _handleEscapeKey     = handleEscapeKey;
            _setup               = true;   // close button not setup yet
        }

        //==============================================================================
        // system
        //
        internal override void PositionUpdated() {
            _overCloseButton     = false;
        }

        //-------------------------
        internal override void Render() {
            if (_mwin == null || _mwin._textures == null ) return;

            var     st = GetLayoutSettings();
            // Heading height, e.g. FrameHeadingH 30 with a ratio of 1 gives hh = 30, leaving H -
            // 30 for the body drawn below it.
            float   hh = st.FrameHeadingH * _mainWindow._yNarrowscreenRatioForGUI;

            if (!PrepareForRender() ) { // also checks visibile for us
                return;
            }

            ColourRGBA? colPtr;

            if (_hasColour) colPtr = _colour;
            else            colPtr = null;

            if (HasText() ) {
                // The width is read before RestoreAfterRenderAreaCrop, so the heading uses the
                // width from before the restore while the body uses the width after it.
                float traceW = _actualArea.W;
                RestoreAfterRenderAreaCrop();
                _mwin!._textures!.DrawTextureButton(_mwin!._textures!.GetStandardTexButNum( Textures.StdTex.BackHeading ) , Textures.State.Normal, _actualArea.X, _actualArea.Y, traceW, hh, colPtr);
                _mwin!._textures!.DrawTextureButton(_mwin!._textures!.GetStandardTexButNum( Textures.StdTex.BackMain ) ,    Textures.State.Normal, _actualArea.X, _actualArea.Y+hh, _actualArea.W, _actualArea.H-hh, colPtr);
               
                // render text part
                var oh = _actualArea.H;
                // Temporarily shrinks the area to the heading so the text is cropped and aligned
                // within it; H is put back right after rendering.
                _actualArea.H = hh;
                CropRenderAreaToButton();
                UpdateTextFontColourAndScale();
                RenderNormalText();
                _actualArea.H = oh;
            }

            else { // HasText() fails for empty strings
                RestoreAfterRenderAreaCrop();
                RenderNormalBack(Textures.State.Normal, _actualArea.X, _actualArea.Y, _actualArea.W, _actualArea.H);
                CropRenderAreaToButton();
            }

            // close button
            if (_hasCloseButton && _window != null ) {
                // The close button sits inside the heading at its right edge, e.g. X 100, W 300,
                // button width 20 and margin 4 give x = 376. Its height is hh minus both vertical
                // margins, e.g. 30 - 5 - 5 = 20, and a negative height skips drawing.
                float  x    = _actualArea.X+_actualArea.W-st.FrameCloseButtonW-st.FrameCloseButtonMarginX;
                float  h    = hh-st.FrameCloseButtonMarginY-st.FrameCloseButtonMarginY;

                if (h >= 0) {
                    var texType = _overCloseButton ? Textures.State.High : Textures.State.Normal;
                    _mwin!._textures!.DrawTextureButton(_mwin!._textures!.GetStandardTexButNum( Textures.StdTex.PushButton ) , texType, x, _actualArea.Y+st.FrameCloseButtonMarginY, st.FrameCloseButtonW, h, colPtr);

                    // set Text part
                    if (!HasText() ) {
                        // Font colour and scale are otherwise set only in the text branch, so they
                        // are prepared here for the X when there is no heading text.
                        UpdateTextFontColourAndScale();
                    }
                    _mwin!.RenderTextPart(_fontNum, Font.TextAlign.Center, 0, x, _actualArea.Y+st.FrameCloseButtonMarginY, st.FrameCloseButtonW, h, _window._actualArea, _closeButtonText, true, true, false);
                }
            }
            RestoreAfterRender();
        }

        //-------------------------
        internal override bool HandleMouseButtonPressed(sbyte  button, bool down, byte fromMove, bool fromTapEnd) {
            if (!ShouldHandleMouseButtonPressed(button, down, fromMove) ) {
                return( false );
            }
            if (_overCloseButton) {
                // Non-left buttons and the press itself are consumed without action; only a
                // left-button release triggers the close callback.
                if (button != 0) {
                    // not left button
                    return( true );
                }
                if (down) {
                    // we are over button, but only register on the up
                    return( true );
                }
                // button up
                if (_onCloseCb != null) {
                    CallbackInfo btnInfo = FillCallbackInfo();
                    _onCloseCb.Invoke(_mwin!, btnInfo, 0, 0);
                } else if (_onClosePlainCb != null) {
                    _onClosePlainCb.Invoke();
                }
                return( true );
            }
            // Clicks elsewhere on the frame return false and are not consumed here.
            return( false );
        }

        //-------------------------
        internal override void HandleMouseButtonPressCanceled() {
        }

        //-------------------------
        internal override bool HandleMouseMove() {
            if (!ShouldHandleMouseMove() ) {
                return( false );
            }
            if (!_hasCloseButton || _window == null || _mwin == null ) {
                return( false );
            }

            var   st = GetLayoutSettings();
            float hh = st.FrameHeadingH * _mainWindow._yNarrowscreenRatioForGUI;

            // The hit area spans the full heading height from the top and is not trimmed by the
            // vertical margins used when drawing.
            Dimension closeButtonArea = new Dimension(_actualArea.X+_actualArea.W-st.FrameCloseButtonW-st.FrameCloseButtonMarginX, _actualArea.Y, st.FrameCloseButtonW, hh);
            _overCloseButton          = _mwin.IsMouseViewportCursorInArea( in closeButtonArea, null );

            // Returns false even when over the button, so the move is never reported as consumed.
            return( false );
        }

        //-------------------------
        internal override bool KeepFocusOnMouseMove() {
            return( false );
        }

        //-------------------------
        internal override bool HandleKeyDown(Key key) {
            if (!ShouldHandleKeyDown() ) {
                return( false );
            }

            // Passes every key on, whether or not the check above allows handling.
            return( false );
        }

        //-------------------------
        internal override void Activate() {
            base.Activate();
        }

        //-------------------------
        internal override void Deactivate() {
            base.Deactivate();
        }
    }
}

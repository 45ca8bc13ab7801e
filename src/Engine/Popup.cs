/*
 * Shows a semi-transparent box with an optional title and message, drawn over the rest of the
 * frame. The constructor hooks the popup into the program's resize, content load/unload and
 * draw-on-top events, so graphics are rebuilt and drawn without further calls; Dispose removes
 * those hooks. Layout is worked out in a 640 by 480 virtual space and scaled by the window ratio.
 * SetupBgQuad picks a platform scale, and SetBoxSize places the text and five background quads.
 * ShowFor arms a timer that only raises a flag, and the next Render does the disposal.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Threading;
using Timer=System.Threading.Timer;
using MGMouse=Microsoft.Xna.Framework.Input.Mouse;
using MGKeyboard=Microsoft.Xna.Framework.Input.Keyboard;
using MGButtonState=Microsoft.Xna.Framework.Input.ButtonState;
using MGKeys=Microsoft.Xna.Framework.Input.Keys;
using MGKeyboardState=Microsoft.Xna.Framework.Input.KeyboardState;

namespace Engine {
	public class Popup : IDisposable {
		public enum Placement {
			Center,
			TopCenter,
			BottomCenter,
			NearBottomCenter
		};

		private Program _program;
		private Font _font;
		private SpriteBatch _spriteBatch;

		private Vector2 _scale;
		private bool _resolutionIndependant;
		private bool _adjustForWideScreens;

		// Colours for the texts, the border and the background
		private Color _titleColour;
		private Color _messageColour;
		private Color _borderColour;
		private Color _bgColour;

		private QuadList _bgQuadList;

		private float _opacity;
		/// <summary>
		/// Caller's text size factor, applied on top of the per-platform base scale in SetupBgQuad.
		/// </summary>
		private float _scaleMult;
		private Vector2 _scaleForRender;
		private Vector2 _scaleForTitleRender;

		private Placement _placement;
		/// <summary>
		/// Text box in 640 by 480 virtual units, before ratio scaling and without padding or
		/// border.
		/// </summary>
		public Dimension _boxArea;

		private bool _shown;

		private string _title;
		private string _message;

		// These are calculated depending on variables above
		private Vector2 _titlePos;
		private Vector2 _messagePos;
		private Size _titleSize;
		private Size _messageSize;
		private bool _disposed;
		private Timer _timer;
		/// <summary>
		/// Written by the timer thread and read by Render, hence volatile.
		/// </summary>
		private volatile bool _disposeRequested;

		public Popup(Program program,
			Font font,
			string title,
			string message,
			Placement placement = Placement.Center,
			float textSizeMult = 1.0f) {
			_program = program;

			_font = font;
			if(_font == null)
				Log.Error("No font.");
			_placement = placement;
			_scaleMult = textSizeMult;
			_opacity = 0.75f;
			_scale = new Vector2(1.0f, 1.0f);
			_scaleForRender = _scale;
			_scaleForTitleRender = _scale;
			_resolutionIndependant = false;
			_adjustForWideScreens = true;
			// With the default opacity of 0.75, this gives 0.95 for the text, background and
			// border colours. The quads themselves are recoloured with the plain opacity in
			// SetupBgQuad.
			var borderAlpha = this._opacity + 0.2f;
			if(borderAlpha > 1f)
				borderAlpha = 1.0f;
			this._bgColour = Colour.Black.ToColor() * borderAlpha;
			this._titleColour = Colour.White.ToColor() * borderAlpha;
			this._messageColour = Colour.Beige.ToColor() * borderAlpha;
			this._borderColour = Colour.Gray2.Darken(0.1f).ToColor() * borderAlpha;

			_program.WindowSizeChangedEvents += WindowSizeChanged;
			_program.LoadContentEvents += CreateGraphics;
			_program.UnloadContentEvents += DestroyGraphics;
			_program.OnDrawOnTopEvents += Render;

			// Set labels
			_title = title;
			_message = message;
			if(_font != null) {
				// Characters the font flags for swapping are replaced once here, so measuring and
				// drawing both see the same string.
				if(_font.StringContainsCharactersToBeSwapped(_title)) {
					_title = font.ReplaceUnsupporterCharactersInString(_title);
				}
				if(_font.StringContainsCharactersToBeSwapped(_message)) {
					_message = font.ReplaceUnsupporterCharactersInString(_message);
				}
			}

			// If the device is not ready, the LoadContentEvents handler creates the graphics
			// later.
			if(_program._graphics != null && _program._graphics.IsGraphicsDeviceReady()) {
				CreateGraphics();
			} else {
				Log.Error("Graphics device is not ready.");
			}

			// A new popup is visible at once; Hide must be called to keep it hidden.
			_shown = true;
		}

		public void Dispose() {
			if(_disposed == true)
				return;

			// Dropping graphics and unhooking events stops Render from being called again; a
			// second Dispose does nothing.
			DestroyGraphics();
			if(_program != null) {
				_program.WindowSizeChangedEvents -= WindowSizeChanged;
				_program.LoadContentEvents -= CreateGraphics;
				_program.UnloadContentEvents -= DestroyGraphics;
				_program.OnDrawOnTopEvents -= Render;
			}

			// Set disposed flag
			_disposed = true;
		}
		public bool IsDisposed() {
			return _disposed;
		}
		public void SetTextScaleMultiplier(float mult) {
			_scaleMult = mult;
			if(_bgQuadList != null)
				SetupBgQuad();
		}

		public void Show() {
			this._shown = true;
		}
		public void Hide() {
			this._shown = false;
		}
		public void ShowFor(double seconds) {
			if(_disposed == true) {
				Log.ErrorDisposed();
				return;
			}
			// The timer fires once after the delay, since a period of -1 means no repeat; for
			// example, 2.5 seconds becomes 2500 ms.
			_timer = new Timer(TimerElapsedCB, null, (int)(seconds * 1000.0), -1);
		}
		private void TimerElapsedCB(object sender) {
			_timer.Dispose();
			_timer = null;
			// Only a flag is set here; disposal waits for the next Render on the draw path.
			_disposeRequested = true;
		}

		private void WindowSizeChanged() {
			if(this._bgQuadList != null) {
				// Layout is rebuilt only when graphics already exist; before CreateGraphics has
				// run there is nothing to resize.
				this._bgQuadList = null;

				SetupBgQuad();
			}
		}

		private bool CreateGraphics() {
			if(_disposed == true) {
				Log.ErrorDisposed();
				// A disposed popup logs and reports success without creating anything.
				return true;
			}

			try {
				_spriteBatch = new SpriteBatch(_program.GraphicsDevice);
			} catch(Exception e) {
				Log.Exception(e);

				return false;
			}

			this.SetupBgQuad();
			return true;
		}

		public void SetupBgQuad() {
			// Base text scale is 0.8 on desktop, 0.6 on tablet and 0.7 elsewhere, times the
			// caller's multiplier; for example, a multiplier of 1.5 on tablet gives 0.9.
			if(Platform.IsDesktop()) {
				_scale = new Vector2(0.8f * _scaleMult, 0.8f * _scaleMult);
			} else if(Platform.IsTablet()) {
				_scale = new Vector2(0.6f * _scaleMult, 0.6f * _scaleMult);
			} else {
				_scale = new Vector2(0.7f * _scaleMult, 0.7f * _scaleMult);
			}

			// Quad 0 is the background and quads 1 to 4 are the border strips; SetBoxSize sets
			// their positions.
			_bgQuadList = new QuadList(_program, QuadList.Type.PosCol, 5);
			SetBoxSize();

			_bgQuadList.SetQuadColour(0, new ColourRGBA(_bgColour.ToColourRGB(), _opacity));
			for(int i = 1; i < 5; ++i)
				_bgQuadList.SetQuadColour(i, new ColourRGBA(_borderColour.ToColourRGB(), _opacity));
		}

		private void DestroyGraphics() {
			_bgQuadList = null;
			_spriteBatch = null;
		}

		public void SetBoxSize() {
			if(_disposed == true) {
				Log.ErrorDisposed();
				return;
			}
			if(_bgQuadList == null)
				return;
			if(_font == null)
				return;
			Vector2 border = new Vector2(2.0f, 2.0f);
			Vector2 extraPadding = new Vector2(10.0f, 10.0f);
			Vector2? titleDimension = null;
			Vector2? messageDimension = null;

			// get/calc the scale, additional x scale for x screensize
			if(_resolutionIndependant) {
				this._scaleForRender = this._scale;
			} else {
				// Screen-dependent scale is 0.3 of the base scale times the window ratio, then
				// optionally stretched by the window's text and GUI ratios.
				this._scaleForRender = this._scale * 0.3f * _program._window._ratio;

				// for smaller screen sizes and especially on android, we don't want the text to be too small
				if(_adjustForWideScreens) {
					this._scaleForRender.X *= _program._window._xWidescreenRatioForTexts;

					// on smaller screen sizes we also want the text to be a bit bigger
					this._scaleForRender.Y *= _program._window._yNarrowscreenRatioForGUI;
				}

				// on mobile we must scale according to orientation
				if(Platform.IsMobile()  && _program.IsOrientationPortraitOrPortraitUpsideDown()) {
					// In portrait on mobile, X is widened by 640/480 (about 1.33) and the vertical
					// padding drops from 10 to 5.
					_scaleForRender.X *= 640.0f / 480.0f;
					extraPadding.Y = 5.0f;
				}
			}
			_scaleForTitleRender = _scaleForRender * 1.2f;

			if(_title.HasContent()) {
				// Font measurements are in render pixels; ratioInv brings them back into virtual
				// units to match the 640 by 480 layout.
				titleDimension = _font.MeasureStringRenderSize(_title) * _program._window._ratioInv * _scaleForTitleRender;
			}
			if(_message.HasContent()) {
				messageDimension = _font.MeasureStringRenderSize(_message) * _program._window._ratioInv * _scaleForRender;
			}

			if(titleDimension != null)
				_titleSize = new Size(titleDimension.Value.X, titleDimension.Value.Y);
			else
				_titleSize = new Size(0.0f, 0.0f);
			if(messageDimension != null)
				_messageSize = new Size(messageDimension.Value.X, messageDimension.Value.Y);
			else
				_messageSize = new Size(0.0f, 0.0f);


			float boxW = System.Math.Max(_titleSize.W, _messageSize.W);
			// Measure box & position text
			float boxY = _font.GetLineHeight() * _program._window._ratioInv.Y * _scaleForRender.Y * 0.6f;
			float boxH;
			if(_title.HasContent() && !_message.HasContent()) {
				_titlePos.Y = 0;
				boxH = _titleSize.H;
			} else if(_message.HasContent() && !_title.HasContent()) {
				_messagePos.Y = 0;
				boxH = _messageSize.H;
			} else if(_message.HasContent() && _title.HasContent()) {
				_titlePos.Y = 0;
				_messagePos.Y = _titleSize.H + boxY;
				boxH = _titleSize.H + boxY + _messageSize.H;
			} else {
				// With neither text, layout stops here, and the positions, box and quads keep
				// their earlier values.
				return;
			}

			// Example: a box 200 wide and 60 high (title 30, gap 10, message 20) gives boxX 220
			// and a centred boxStartY of 210. BottomCenter would give 400, leaving 20 units below
			// the box just as TopCenter leaves 20 above.
			float boxX = 320.0f - boxW / 2.0f;
			float boxStartY = 240.0f - boxH / 2.0f;
			if(_placement == Placement.TopCenter) {
				boxStartY = 20.0f;
			} else if(_placement == Placement.BottomCenter) {
				boxStartY = 460.0f - boxH;
			} else if(_placement == Placement.NearBottomCenter) {
				boxStartY = 400.0f - boxH;
			}

			// Each text line is centred on its own width at X 320, then converted to screen pixels
			// with the window ratio for the sprite batch.
			_titlePos.X = (320.0f - _titleSize.W / 2.0f)* _program._window._ratio.X;
			_titlePos.Y = (_titlePos.Y + boxStartY) * _program._window._ratio.Y;
			_messagePos.X = (320.0f - _messageSize.W / 2.0f) * _program._window._ratio.X;
			_messagePos.Y = (_messagePos.Y + boxStartY) * _program._window._ratio.Y;

			// _boxArea stays in virtual units and goes to SetQuadPositionRatioed without
			// conversion.
			_boxArea = new Dimension(boxX, boxStartY, boxW, boxH);
			// Give the render size info.
			float top = _boxArea.X - border.X - extraPadding.X;
			float left = _boxArea.Y - border.Y - extraPadding.Y;
			float width = _boxArea.W + border.X * 2.0f + extraPadding.X * 2.0f;
			float height = _boxArea.H + border.Y * 2.0f + extraPadding.Y * 2.0f;

			// The background covers the text box plus padding. Strips 1 and 3 span the full outer
			// width at the top and bottom, and strips 2 and 4 fill the height between them on the
			// left and right.
			_bgQuadList.SetQuadPositionRatioed(0, new Dimension(_boxArea.X - extraPadding.X, _boxArea.Y - extraPadding.Y, _boxArea.W + extraPadding.X * 2.0f, _boxArea.H + extraPadding.Y * 2.0f));
			_bgQuadList.SetQuadPositionRatioed(1, new Dimension(top, left, width, border.Y));
			_bgQuadList.SetQuadPositionRatioed(2, new Dimension(top, left + border.Y, border.X, height - border.Y - border.Y));
			_bgQuadList.SetQuadPositionRatioed(3, new Dimension(top, left + height - border.Y, width, border.Y));
			_bgQuadList.SetQuadPositionRatioed(4, new Dimension(top + width - border.X, left + border.Y, border.X, height - border.Y - border.Y));
		}

		public void Render() {
			// A pending timer disposal is handled first, so the popup is removed on the thread
			// that draws it.
			if(_disposeRequested && _disposed == false) {
				Dispose();
				return;
			}
			if(_disposed == true) {
				Log.ErrorDisposed();
				return;
			}
			if(_shown == false)
				return;
			if(_spriteBatch == null || _spriteBatch.IsDisposed)
				return;
			if(_font == null)
				return;

			// Background quads are drawn before the text so the text lands on top.
			if(_bgQuadList != null) {
				using(new Graphics.SetupFor2DRender(_program._graphics, true, true, false)) {
					_bgQuadList.Render();
				}
			}

			using(new Graphics.SetupFor2DRender(_program._graphics, true, true, false)) {
				_spriteBatch.Begin();

				if(_title.HasContent())
					_font.DrawString(_spriteBatch, _title, _titlePos, _titleColour, _scaleForTitleRender);
				if(_message.HasContent())
					_font.DrawString(_spriteBatch, _message, _messagePos, _messageColour, _scaleForRender);

				_spriteBatch.End();
			}
		}
	}
}

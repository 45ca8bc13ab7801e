/*
 * Keeps the window's pixel size and a separate virtual size that game layout is measured in, and
 * derives from the pair the scale ratios, aspect values and widescreen and narrowscreen correction
 * factors that other code reads from public fields. WindowSizeChanged reads the client bounds, can
 * rebuild the virtual size from them, and then stores the new window size. Every change to either
 * size ends in UpdateWindowSizeVariables, which recomputes the derived values. The cursor helpers
 * wrap MonoGame's Mouse with exception logging and pass ratioed positions through the program's
 * orientation mapping.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Plugin.CurrentActivity;

namespace Engine
{
	public class Window
	{
		public delegate void CursorPosWasSetDelegate(int xPos, int yPos);
		public delegate void VirtualSizeChangedDelegate(Window window);


		/// <summary>
		/// Raised at the end of each accepted SetVirtualSize call, after the ratios have been
		/// refreshed, so handlers read current values.
		/// </summary>
		public event VirtualSizeChangedDelegate VirtualSizeChangedEvents;
		/// <summary>
		/// Raised only after Mouse.SetPosition succeeds, and with the truncated integer
		/// coordinates.
		/// </summary>
		public event CursorPosWasSetDelegate CursorPosWasSetEvents;


		private Program _program;
		public bool _disableWidescreenCalcs;
		public bool _disableNarrowscreenCalcs;
		public bool _windowed = true;
		public bool _portraited = false;

		public Vector2 _ratioInv = new Vector2(1f, 1f);
		public Vector2 _ratio = new Vector2(1f, 1f);
		
		public float _xWidescreenRatio = 1f;
		public float _xWidescreenRatioForTexts = 1f;
		
		public float _yNarrowscreenRatio = 1f;
		public float _yNarrowscreenRatioForGUI = 1f;
		/// <summary>
		/// While true, UpdateWindowSizeVariables resets _yNarrowscreenRatio to 1 after copying the
		/// computed value into _yNarrowscreenRatioForGUI, so only GUI scaling gets the narrowscreen
		/// factor.
		/// </summary>
		public bool YNarrowscreenRatioForGUIOnly = true;

		public float _widthOverHeight = 4f/3f;
		public float _heightOverWidth = 3f/4f;
		
		public bool _wasCreated = false;
		
		public Menu _menu;

		ISize _size = new ISize(640, 480);
		ISize _virtualSize = new ISize(640, 480);

		public ISize Size
		{
			get { return _size; }
		}
		
		public ISize VirtualSize
		{
			get { return _virtualSize; }
		}

		bool _virtualSizeMatchesWindowRatio = false;
		bool _useWindowSizeForVirtualSize = false;
		/// <summary>
		/// Holds the reciprocal of the multiplier given to UseWindowSizeForVirtualSize.
		/// </summary>
		float _useWindowSizeForVirtualSizeMult = 1f;

		/// <summary>
		/// Scale of the virtual size against the 640x480 base, used by the GetFullVirtual methods;
		/// a width of 1280 gives X = 2.
		/// </summary>
		Vector2 _virtualMult = new Vector2(1f, 1f);

		public Vector2 VirtualMult
		{
			get { return _virtualMult; }
		}

		public Window(Program program)
		{
			_program = program;
		}

		public void WindowSizeChanged()
		{
			// Does nothing until both the graphics device manager and the device exist.
			if (_program._graphicsDeviceManager == null || _program.GraphicsDevice == null)
			{
				return;
			}
			
			// Runs before NewWindowSize, so the ratios computed inside this call still use the old
			// window size until NewWindowSize recomputes them. For example, 1280x720 client bounds
			// with a stored multiplier of 0.5 give a 640x360 virtual size.
			if (_useWindowSizeForVirtualSize)
			{
				SetVirtualSize((int) Math.Round(_program.Window.ClientBounds.Width * _useWindowSizeForVirtualSizeMult),
					(int) Math.Round(_program.Window.ClientBounds.Height * _useWindowSizeForVirtualSizeMult), false);
			}

			// The windowed state is the inverse of the manager's full-screen flag.
			NewWindowSize(!_program._graphicsDeviceManager.IsFullScreen,
				_program.Window.ClientBounds.X, _program.Window.ClientBounds.Y, _program.Window.ClientBounds.Width,
				_program.Window.ClientBounds.Height);

			if (!_useWindowSizeForVirtualSize && _virtualSizeMatchesWindowRatio)
			{
				// Re-applies the stored width once Size holds the new window size, so the height
				// follows the new window aspect ratio; SetVirtualSize refreshes the ratios itself.
				SetVirtualSize(_virtualSize.W, _virtualSize.H, true);
			}
		}

		public void UseWindowSizeForVirtualSize(bool useWindowSizeForVirtualSize = true, float mult = 1f)
		{
			_useWindowSizeForVirtualSize = useWindowSizeForVirtualSize;
			
			// Zero or negative multipliers fall back to 1. For example, mult 2 stores 0.5, so the
			// virtual size becomes half the window size.
			if (mult > 0.0f)
			{
				_useWindowSizeForVirtualSizeMult = 1.0f/mult;
			}
			else
			{
				_useWindowSizeForVirtualSizeMult = 1f;
			}
		}

		// Bigger virtual size shows more stuff in the same amount of space in the same aspect ratio.
		public void SetVirtualSize(int width, int height, bool matchWindowRatio)
		{
			// Rejects widths of 80 or less and heights of 60 or less, logging and leaving all
			// state unchanged.
			if (width <= 80 || height <= 60)
			{
				Log.ErrorBadParameters();
				return;
			}

			_virtualSizeMatchesWindowRatio = matchWindowRatio;

			if (!_virtualSizeMatchesWindowRatio)
			{
				_virtualSize.W = width;
				_virtualSize.H = height;
			}
			else
			{
				_virtualSize.W = width;
				// Uses integer arithmetic: width 640 with a 1280x720 window gives 640 * 720 / 1280
				// = 360.
				_virtualSize.H = width * Size.H / Size.W;
			}

			// Both factors use the passed width and height against 640x480.
			_virtualMult.X = width / 640.0f;
			_virtualMult.Y = height / 480.0f;
			
			UpdateWindowSizeVariables();

			if (VirtualSizeChangedEvents != null)
			{
				VirtualSizeChangedEvents(this);
			}
		}

		public Dimension GetFullVirtualSize(Dimension d)
		{
			return new Dimension(d.X * _virtualMult.X, d.Y * _virtualMult.Y, d.W * _virtualMult.X, d.H * _virtualMult.Y);
		}

		public float GetFullVirtualWidth(float x)
		{
			return x * _virtualMult.X;
		}

		public float GetFullVirtualHeight(float y)
		{
			return y * _virtualMult.Y;
		}

		void NewWindowSize(bool isWindowed, int x, int y, int w, int h)
		{
			_windowed = isWindowed;

			// Non-positive sizes keep the previous value, and the clamps below keep both
			// dimensions at least 1 because UpdateWindowSizeVariables divides by them.
			if (w > 0)
			{
				_size.W = w;
			}

			if (h > 0)
			{
				_size.H = h;
			}

			if (_size.W < 1)
			{
				_size.W = 1;
			}

			if (_size.H < 1)
			{
				_size.H = 1;
			}

			UpdateWindowSizeVariables();

			// This seems to be needed in case of screen rotation/fold or multitasking.
			if (_program._graphics != null)
			{
				_program._graphics.SetFullViewportSize();
			}
		}

		public void DisableWidescreenOrNarrowscreenCalculations(bool disableWidescreen = true,
			bool disableNarrowscreen = true)
		{
			_disableWidescreenCalcs = disableWidescreen;
			_disableNarrowscreenCalcs = disableNarrowscreen;
			UpdateWindowSizeVariables();
		}

		public void UpdateWindowSizeVariables(bool suppressMessages = false, bool forceMobile = false, Program.Layout? useLayout = null)
		{
			// _ratio maps virtual to window pixels and _ratioInv maps the reverse; a 1280x960
			// window with a 640x480 virtual size gives 2 and 0.5.
			_ratio.X = (float) Size.W / (float)VirtualSize.W;
			_ratio.Y = (float) Size.H / (float)VirtualSize.H;
			_ratioInv.X = (float) VirtualSize.W / (float)Size.W;
			_ratioInv.Y = (float) VirtualSize.H / (float)Size.H;

			_widthOverHeight = (float) Size.W / 
			                   (float) Size.H;
			_heightOverWidth = (float)Size.H / Size.W;

			if (Size.H > Size.W)
			{
				_portraited = true;
			}
			else
			{
				_portraited = false;
			}

			// Falls below 1 when the window is relatively wider than the virtual size: 1920x1080
			// against 640x480 gives 0.5625 * 1.333 = 0.75. Anything above 1 is clamped.
			_xWidescreenRatio = (float)Size.H / Size.W;
			_xWidescreenRatio *= (float)VirtualSize.W / VirtualSize.H;

			if (_xWidescreenRatio > 1.0f)
			{
				_xWidescreenRatio = 1.0f;
			}

			if (_disableWidescreenCalcs)
			{
				_xWidescreenRatio = 1.0f;
			}

			// Texts get their own X factor only on mobile (or with forceMobile), in portrait, and
			// when no widescreen correction applies; useLayout overrides the orientation check.
			bool useIconTexts = _program.IsOrientationPortraitOrPortraitUpsideDown();
			if (useLayout.HasValue)
			{
				useIconTexts =
					useLayout.Value == Program.Layout.PhonePortrait || useLayout.Value == Program.Layout.TabletPortrait;
			}

			if ((forceMobile || Platform.IsMobile()) && useIconTexts && _xWidescreenRatio == 1.0f)
			{
				// For example, a 900x1000 window with a 640x480 virtual size gives 1.111 * 480 /
				// 640 = 0.833, capped at 1.
				_xWidescreenRatioForTexts = (_heightOverWidth * VirtualSize.H) / VirtualSize.W;

				if (_xWidescreenRatioForTexts > 1.0f)
				{
					_xWidescreenRatioForTexts = 1.0f;
				}
			}
			else
			{
				_xWidescreenRatioForTexts = _xWidescreenRatio;
			}
			
			// Window width over height times virtual width over height, capped at 1: a 600x1000
			// window against 640x480 gives 0.6 * 1.333 = 0.8.
			_yNarrowscreenRatio = (float)Size.W / Size.H;
			_yNarrowscreenRatio *= (float)VirtualSize.W / VirtualSize.H;
		
			if (_yNarrowscreenRatio > 1.0f)
			{
				_yNarrowscreenRatio = 1.0f;
			}

			if (forceMobile || Platform.IsMobile())
			{
				if (_yNarrowscreenRatio > 1.0f)
				{
					_yNarrowscreenRatio = 1.0f;
				}

				_yNarrowscreenRatioForGUI = _yNarrowscreenRatio;
			}
			else
			{
				_yNarrowscreenRatioForGUI = _yNarrowscreenRatio;
			}

			if (YNarrowscreenRatioForGUIOnly)
			{
				_yNarrowscreenRatio = 1.0f;
			}

			// Disabling narrowscreen calculations neutralises both the general factor and the GUI
			// factor.
			if (_disableNarrowscreenCalcs)
			{
				_yNarrowscreenRatio = 1.0f;
				_yNarrowscreenRatioForGUI = 1.0f;
			}
		}

		public void EnsureNotBiggerThanSize(ISize size)
		{
			bool reducedAnySize = false;

			// Clamps each dimension separately; derived values are recomputed only when something
			// shrank.
			if (_program._window.Size.W > size.W)
			{
				_program._window._size.W = size.W;
				reducedAnySize = true;
			}

			if (_program._window.Size.H > size.H)
			{
				_program._window._size.H = size.H;
				reducedAnySize = true;
			}

			if (reducedAnySize)
			{
				Log.Warning("Keeping window size to: "+size);
				UpdateWindowSizeVariables();
			}
		}

		public void ForceSetWindowSize(ISize size, bool suppressMessages = false, bool forceMobile = false, Program.Layout? useLayout = null)
		{
			// Only the stored size changes here; unlike WindowSizeChanged, there is no viewport
			// update or event.
			_program._window._size = size;
			UpdateWindowSizeVariables(suppressMessages, forceMobile, useLayout);
		}

		public void AdjustTextScaleForWideAndNarrowScreens(ref Vector2 v)
		{
			// X takes the text widescreen factor and Y the GUI narrowscreen factor; a factor of
			// exactly 1 leaves that component untouched.
			if (_xWidescreenRatioForTexts != 1.0f)
			{
				v.X *= _xWidescreenRatioForTexts;
			}

			if (_yNarrowscreenRatioForGUI != 1.0f)
			{
				v.Y *= _yNarrowscreenRatioForGUI;
			}
		}

		/// <summary>
		/// On failure, logs the exception, sets both outputs to 0 and returns false.
		/// </summary>
		public bool GetCursorPos(out float x, out float y)
		{
			try
			{
				MouseState ms = Mouse.GetState();
				x = ms.X;
				y = ms.Y;
				return true;
			}
			catch (Exception e)
			{
				Log.Exception(e);
				x = 0;
				y = 0;
				return false;
			}
		}

		/// <summary>
		/// Returns Vector2.Zero if reading the mouse throws, which looks the same as a cursor at
		/// the origin.
		/// </summary>
		public Vector2 GetCursorPos()
		{
			try
			{
				MouseState ms = Mouse.GetState();
				return new Vector2(ms.X, ms.Y);
			}
			catch (Exception e)
			{
				Log.Exception(e);
				return Vector2.Zero;
			}
		}
		
		public Vector2 GetCursorPosRatioed()
		{
			return _program.ChangeMousePosRatioedForOrientation(GetCursorPos());
		}

		public void SetCursorPos(in Vector2 pos)
		{
			try
			{
				// The int casts truncate coordinates toward zero; if this call throws, the event
				// is not raised.
				Mouse.SetPosition((int) pos.X, (int) pos.Y);
			}
			catch (Exception e)
			{
				Log.Exception(e);
				return;
			}
			
			if (CursorPosWasSetEvents != null)
			{
				CursorPosWasSetEvents((int) pos.X, (int) pos.Y);
			}
		}

		public void SetCursorPosRatioed(in Vector2 pos)
		{
			// Maps the ratioed position back through the program's inverse orientation transform
			// before moving the cursor.
			Vector2 newCursorPos = _program.ChangeMousePosRatioedForOrientationInverse(pos);
			SetCursorPos(in newCursorPos);
		}
		
		public void SetCursorPosRatioed(float x, float y)
		{
			Vector2 newCursorPos = _program.ChangeMousePosRatioedForOrientationInverse(new Vector2(x, y));
			SetCursorPos(in newCursorPos);
		}

		public Vector2 ConvertToWindowCoordinates(Vector2 pos)
		{
			// Multiplies virtual coordinates by _ratio, so with a ratio of 2, (100, 50) becomes
			// (200, 100); the Vector3 overload sets Z to 0.
			return new Vector2(pos.X * _ratio.X, pos.Y * _ratio.Y);
		}

		public Vector3 ConvertToWindowCoordinates(Vector3 pos)
		{
			return new Vector3(pos.X * _ratio.X, pos.Y * _ratio.Y, 0);
		}

		public void ConvertToWindowCoordinates(ref float x, ref float y)
		{
			x = x * _ratio.X;
			y = y * _ratio.Y;
		}

		public void SetMenu(Menu menu)
		{
			_menu = menu;
		}

		// Mouse: there are no options to enable or disable double-clicks.
		public bool AreDoubleClicksEnabled()
		{
			Log.NoteBadNotImplemented();
			return false;
		}
	}
}

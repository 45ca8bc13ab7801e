/*
 * Draws small platform icons from one texture sheet, which is loaded on demand and kept in static
 * fields shared by all callers. LoadPictureIfNeeded must succeed before DrawIcon draws anything;
 * until then both overloads return without drawing. The char overload maps a character to a device
 * kind and hands off to the enum overload. The enum overload either draws a region of the sheet or
 * redraws with another kind's icon.
 */
using System;

namespace Engine {
	public static class PlatformGraphics {
		private const string PLATFORM_PIC = "Content/Common/Misc/Platform.xnb";
		private static Texture _platformTex;

		/// <summary>
		/// Shared by both DrawIcon overloads, so unsupported or unknown inputs log at most 20
		/// errors in total rather than once per frame.
		/// </summary>
		private static int _platformDrawIconMessageCount;

		public static bool LoadPictureIfNeeded(Program program) {
			if(_platformTex != null && _platformTex.IsOk())
				return true;

			// A texture that exists but is not OK is destroyed and reloaded in the same object. A
			// failed load leaves it non-null, so the next call retries.
			if(_platformTex == null)
				_platformTex = new Texture(program);
			else {
				_platformTex.Destroy();
			}
			if(!_platformTex.Load(PLATFORM_PIC))
			{
				Log.Error("Could not create texture");
				return false;
			}

			return true;
		}

		public static void UnloadPicture() {
			// Only an OK texture is destroyed and cleared; a non-OK object stays and is reused by
			// the next load.
			if(_platformTex == null || !_platformTex.IsOk())
				return;

			_platformTex.Destroy();
			_platformTex = null;
		}

		public static void DrawIcon(Platform.DeviceChar dc, in Dimension dim, float alpha = 1.0f) {
			if(_platformTex == null || !_platformTex.IsOk())
				return;

			// Each region below is 0.23 across, and its values step by 0.25, so the sheet is read
			// as a four-by-four grid with a 0.01 margin inside each cell. Mac uses 0.01 to 0.24 on
			// both axes, and Console uses 0.76 to 0.99.
			_platformTex.SetPosition(dim);
			switch(dc) {
				case Platform.DeviceChar.Mac:
					_platformTex.DrawPartWithColour(0.01f, 0.01f, 0.24f, 0.24f, alpha:alpha);
					break;
				case Platform.DeviceChar.WindowsDesktop:
					_platformTex.DrawPartWithColour(0.26f, 0.01f, 0.49f, 0.24f, alpha:alpha);
					break;
				case Platform.DeviceChar.iPhone:
					_platformTex.DrawPartWithColour(0.51f, 0.01f, 0.74f, 0.24f, alpha:alpha);
					break;
				case Platform.DeviceChar.iPad:
					_platformTex.DrawPartWithColour(0.76f, 0.01f, 0.99f, 0.24f, alpha:alpha);
					break;
				case Platform.DeviceChar.Android:
					_platformTex.DrawPartWithColour(0.01f, 0.26f, 0.24f, 0.49f, alpha:alpha);
					break;
				case Platform.DeviceChar.Linux:
					_platformTex.DrawPartWithColour(0.26f, 0.26f, 0.49f, 0.49f, alpha:alpha);
					break;
				case Platform.DeviceChar.WindowsStore:
					_platformTex.DrawPartWithColour(0.51f, 0.26f, 0.74f, 0.49f, alpha:alpha);
					break;
				case Platform.DeviceChar.Xbox:
					_platformTex.DrawPartWithColour(0.76f, 0.26f, 0.99f, 0.49f, alpha:alpha);
					break;
				case Platform.DeviceChar.WindowsPhone_Old:
					_platformTex.DrawPartWithColour(0.01f, 0.51f, 0.24f, 0.74f, alpha:alpha);
					break;
				case Platform.DeviceChar.BlackBerryPhone_Old:
					_platformTex.DrawPartWithColour(0.26f, 0.51f, 0.49f, 0.74f, alpha:alpha);
					break;
				case Platform.DeviceChar.Phone:
					_platformTex.DrawPartWithColour(0.01f, 0.76f, 0.24f, 0.99f, alpha:alpha);
					break;
				case Platform.DeviceChar.Tablet:
					_platformTex.DrawPartWithColour(0.26f, 0.76f, 0.49f, 0.99f, alpha:alpha);
					break;
				case Platform.DeviceChar.Desktop:
					_platformTex.DrawPartWithColour(0.51f, 0.76f, 0.74f, 0.99f, alpha:alpha);
					break;
				case Platform.DeviceChar.Console:
					_platformTex.DrawPartWithColour(0.76f, 0.76f, 0.99f, 0.99f, alpha:alpha);
					break;
				case Platform.DeviceChar.Unknown:
					return;
				case Platform.DeviceChar.MacAppStore:
					// Aliased kinds redraw with another kind's icon through a recursive call, at
					// the same position and alpha.
					DrawIcon(Platform.DeviceChar.Mac, dim, alpha:alpha);
					break;
				case Platform.DeviceChar.Surface_Old:
					DrawIcon(Platform.DeviceChar.WindowsStore, dim, alpha:alpha);
					break;
				case Platform.DeviceChar.Kindle_Old:
					DrawIcon(Platform.DeviceChar.Android, dim, alpha:alpha);
					break;
				case Platform.DeviceChar.BlackBerryPlaybook_Old:
					DrawIcon(Platform.DeviceChar.BlackBerryPhone_Old, dim, alpha:alpha);
					break;
				default:
					if(_platformDrawIconMessageCount++ < 20)
						Log.Error("Unsupported: " + dc.ToString());
					return;
			}

			// After a custom alpha, the texture colour is set back to opaque white, so the next
			// draw starts from full opacity.
			if(alpha != 1.0f)
				_platformTex.SetColour(1.0f, 1.0f, 1.0f, 1.0f);
		}

		public static void DrawIcon(char c, in Dimension dim, float alpha = 1.0f) {
			// Unknown covers any char the mapping does not recognise; it is logged under the
			// shared cap instead of being passed on.
			Platform.DeviceChar dc = Platform.GetDeviceCharForChar(c, false);
			if(dc == Platform.DeviceChar.Unknown) {
				if(_platformDrawIconMessageCount++ < 20)
					Log.Error("Unknown char: " + c.ToString());
				return;
			}

			DrawIcon(dc, dim, alpha);
		}
	}
}

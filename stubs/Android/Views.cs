// Stands in for the Android API's Android.Views, Android.Graphics and Android.Util: the window,
// the display and its size.
using System;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
	public class View
	{
		public StatusBarVisibility SystemUiVisibility { get; set; }
	}

	public enum StatusBarVisibility
	{
		Visible = 0,
	}

	[Flags]
	public enum SystemUiFlags
	{
		HideNavigation = 2,
		Fullscreen = 4,
		LayoutStable = 256,
		LayoutHideNavigation = 512,
		LayoutFullscreen = 1024,
		ImmersiveSticky = 4096,
	}

	public interface IMenuItem
	{
		int ItemId { get; }
	}

	public interface IWindowManager
	{
		Display DefaultDisplay { get; }
	}

	internal sealed class DisplayWindowManager : IWindowManager
	{
		public Display DefaultDisplay { get; } = new Display();
	}

	public enum SurfaceOrientation
	{
		Rotation0 = 0,
		Rotation90 = 1,
		Rotation180 = 2,
		Rotation270 = 3,
	}

	/// <summary>
	/// The screen the game gets: by default 1280x720 at 160 dpi, held sideways. The host may set
	/// another size before the activity starts.
	/// </summary>
	public class Display
	{
		public static int Width = 1280;
		public static int Height = 720;
		public static int DensityDpi = 160;

		/// <summary>
		/// A wider than tall screen is a device turned a quarter from its portrait position.
		/// </summary>
		public SurfaceOrientation Rotation => Width > Height ? SurfaceOrientation.Rotation90 : SurfaceOrientation.Rotation0;

		public void GetRealSize(Point outSize)
		{
			outSize.X = Width;
			outSize.Y = Height;
		}

		/// <summary>
		/// No system bars take room here, so the usable area is the whole screen.
		/// </summary>
		public void GetRectSize(Rect outRect)
		{
			outRect.Left = 0;
			outRect.Top = 0;
			outRect.Right = Width;
			outRect.Bottom = Height;
		}

		public void GetMetrics(DisplayMetrics outMetrics)
		{
			outMetrics.WidthPixels = Width;
			outMetrics.HeightPixels = Height;
			outMetrics.DensityDpi = DensityDpi;
		}
	}

	[Flags]
	public enum WindowManagerFlags
	{
		KeepScreenOn = 128,
	}

	public class Window
	{
		public WindowManagerFlags Flags { get; private set; }
		public string Title { get; private set; }

		public void AddFlags(WindowManagerFlags flags)
		{
			Flags |= flags;
		}

		public void ClearFlags(WindowManagerFlags flags)
		{
			Flags &= ~flags;
		}

		public void SetTitle(string title)
		{
			Title = title;
		}
	}
}

namespace Android.Graphics
{
	public class Point
	{
		public int X;
		public int Y;
	}

	public class Rect
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;

		public int Width() => Right - Left;
		public int Height() => Bottom - Top;
	}
}

namespace Android.Util
{
	public class DisplayMetrics
	{
		public int WidthPixels;
		public int HeightPixels;
		public int DensityDpi;
	}
}

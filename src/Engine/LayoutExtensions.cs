/*
 * Maps each Program.Layout value to a readable label for display.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace Engine
{
	public static class LayoutExtensions
	{
		public static string ToText(this Program.Layout layout)
		{
			switch (layout)
			{
				case Program.Layout.Desktop:
					return "Desktop";
				case Program.Layout.PhonePortrait:
					return "Phone Portrait";
				case Program.Layout.PhoneLandscape:
					return "Phone Landscape";
				case Program.Layout.TabletPortrait:
					return "Tablet Portrait";
				case Program.Layout.TabletLandscape:
					return "Tablet Landscape";
				// Any value other than the five named layouts, such as a cast integer, yields
				// "Unknown".
				default:
					return "Unknown";
			}
		}
	}
}

using Microsoft.Xna.Framework;

namespace Engine
{
	/// <summary>
	/// Float channels (0..1) to MonoGame colours.
	/// </summary>
	public static class ColorConverters
	{
		public static Color FromRGBFloats(float r, float g, float b) { return new Color(r, g, b); }

		public static Color FromRGBAFloats(float r, float g, float b, float a) { return new Color(r, g, b, a); }
	}
}

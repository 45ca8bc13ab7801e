/*
 * Converts colours between float RGB, RGBA and HSV forms and the framework's byte-based Color, and
 * holds preset colours for shared use. Conversions go through extension methods, so they can be
 * chained, such as HSV to RGB to Color. Float channels are meant to lie in 0 to 1.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
	public static class Constants
	{
		public static readonly ColourRGBA WhiteColour			= new ColourRGBA(Colour.White, 1f);
		public static readonly ColourRGBA GoodColour			= new ColourRGBA(Colour.GreenA.Desaturate(0.3f), 0.9f);
		public static readonly ColourRGBA BadColour				= new ColourRGBA(Colour.RedA, 0.9f);
		public static readonly ColourRGBA NeutralColour			= new ColourRGBA(Colour.White, 0.9f);
		public static readonly ColourRGBA InactiveColour		= new ColourRGBA(Colour.Gray, 0.8f);

		public static readonly ColourRGB DarkGrayBackgroundColour = new ColourRGB(0.078431f, 0.09804f, 0.109804f);
	}

	public static class ColourRGBExtensions
	{
		public static Color ToColor(this ColourRGB c)
		{
			return ColorConverters.FromRGBFloats(c.R, c.G, c.B);
		}

		public static ColourRGBA ToColourRGBA(this ColourRGB c)
		{
			return new ColourRGBA(c.R, c.G, c.B, 1);
		}

		public static ColourHSV ToColourHSV(this ColourRGB colour)
		{
			float M = System.Math.Max(colour.R, System.Math.Max(colour.G, colour.B));
			float m = System.Math.Min(colour.R, System.Math.Min(colour.G, colour.B));

			// Saturation is 1 - min/max, with black (max 0) given saturation 0 to avoid dividing
			// by zero; for example, (1, 0.5, 0.25) gives S 0.75 and V 1.
			return new ColourHSV(colour.GetHue(), (M == 0.0f) ? 0.0f : 1.0f - (1.0f * m / M), M);
		}
	}

	public static class ColourRGBAExtensions
	{
		public static Color ToColor(this ColourRGBA c)
		{
			return ColorConverters.FromRGBAFloats(c.R, c.G, c.B, c.A);
		}

		public static ColourRGB ToColourRGB(this ColourRGBA c)
		{
			// Folds alpha into the channels, so (1, 0.5, 0) at A 0.5 becomes (0.5, 0.25, 0).
			return new ColourRGB(c.R * c.A, c.G * c.A, c.B * c.A);
		}
	}

	public static class ColourHSVExtensions
	{
		public static ColourRGB ToColourRGB(this ColourHSV c)
		{
			// Picks which 60-degree hue sector the colour lies in; the modulo 6 wraps H 360 back
			// to sector 0.
			int hi = Convert.ToInt32(System.Math.Floor(c.H / 60)) % 6;

			// f is the position within the sector, so H 90 gives sector 1 and f 0.5.
			float f = c.H / 60 - (float)System.Math.Floor(c.H / 60);

			float value = c.V;
			float p = value * (1 - c.S);
			float q = value * (1 - f * c.S);
			float t = value * (1 - (1 - f) * c.S);

			// Clamping happens after p, q and t are computed, so those use the unclamped value.
			if (value < 0)
			{
				value = 0f;
			}

			if (value > 1)
			{
				value = 1f;
			}

			if (p < 0)
			{
				p = 0f;
			}

			if (p > 1)
			{
				p = 1f;
			}

			if (q < 0)
			{
				q = 0f;
			}

			if (q > 1)
			{
				q = 1f;
			}

			if (t < 0)
			{
				t = 0f;
			}

			if (t > 1)
			{
				t = 1f;
			}

			// In each sector, one channel takes V, one takes t or q, and one takes p; H 90, S 1, V
			// 1 gives (0.5, 1, 0).
			if (hi == 0)
				return new ColourRGB(value, t, p);
			if (hi == 1)
				return new ColourRGB(q, value, p);
			if (hi == 2)
				return new ColourRGB(p, value, t);
			if (hi == 3)
				return new ColourRGB(p, q, value);
			if (hi == 4)
				return new ColourRGB(t, p, value);
			return new ColourRGB(value, p, q);
		}
	}

	public static class ColorExtensions
	{
		public static ColourRGB ToColourRGB(this Color c)
		{
			return ColourConverters.FromRGBBytes(c.R, c.G, c.B);
		}

		public static ColourRGBA ToColourRGBA(this Color c)
		{
			return ColourConverters.FromRGBABytes(c.R, c.G, c.B, c.A);
		}
	}

	public static class ColourConverters
	{
		public static ColourRGB FromRGBBytes(byte r, byte g, byte b)
		{
			// Dividing by 255 maps 0 to 255 onto 0 to 1, so 128 becomes about 0.502.
			return new ColourRGB(r / 255f, g / 255f, b / 255f);
		}

		public static ColourRGBA FromRGBABytes(byte r, byte g, byte b, byte a)
		{
			return new ColourRGBA(r / 255f, g / 255f, b / 255f, a / 255f);
		}
	}
}

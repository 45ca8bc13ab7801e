using System;

namespace Engine
{
	/// <summary>
	/// Opaque colour with float channels in the 0..1 range.
	/// </summary>
	public struct ColourRGB : IEquatable<ColourRGB>
	{
		public float R;
		public float G;
		public float B;

		public ColourRGB(float r, float g, float b)
		{
			R = r;
			G = g;
			B = b;
		}

		public void SetFrom(float r, float g, float b)
		{
			R = r;
			G = g;
			B = b;
		}

		public void CopyFrom(in ColourRGB col)
		{
			R = col.R;
			G = col.G;
			B = col.B;
		}

		public void SetWhite() { SetFrom(1f, 1f, 1f); }

		public void SetBlack() { SetFrom(0f, 0f, 0f); }

		public bool Is(in ColourRGB col) { return R == col.R && G == col.G && B == col.B; }

		/// <summary>
		/// Component 0 is red, 1 green, 2 blue.
		/// </summary>
		public float GetComponent(int i) { return i == 0 ? R : (i == 1 ? G : B); }

		public void SetComponent(int i, float value)
		{
			if (i == 0) R = value; else if (i == 1) G = value; else B = value;
		}

		public void Clamp()
		{
			R = System.Math.Clamp(R, 0f, 1f);
			G = System.Math.Clamp(G, 0f, 1f);
			B = System.Math.Clamp(B, 0f, 1f);
		}

		/// <summary>
		/// Hue in degrees, 0..360; grey has hue 0.
		/// </summary>
		public float GetHue()
		{
			float max = System.Math.Max(R, System.Math.Max(G, B));
			float min = System.Math.Min(R, System.Math.Min(G, B));
			float d = max - min;
			if (d == 0f) return 0f;
			float h;
			if (max == R) h = (G - B) / d;
			else if (max == G) h = 2f + (B - R) / d;
			else h = 4f + (R - G) / d;
			h *= 60f;
			return h < 0f ? h + 360f : h;
		}

		/// <summary>
		/// Moves each channel the given fraction of the way to black.
		/// </summary>
		public ColourRGB Darken(float amount) { return new ColourRGB(R * (1f - amount), G * (1f - amount), B * (1f - amount)); }

		/// <summary>
		/// Moves each channel the given fraction of the way to white.
		/// </summary>
		public ColourRGB Lighten(float amount) { return new ColourRGB(R + (1f - R) * amount, G + (1f - G) * amount, B + (1f - B) * amount); }

		/// <summary>
		/// Each channel times the factor.
		/// </summary>
		public ColourRGB Multiply(float factor) { return new ColourRGB(R * factor, G * factor, B * factor); }

		/// <summary>
		/// Moves each channel the given fraction of the way to the colour's grey (its luminance).
		/// </summary>
		public ColourRGB Desaturate(float amount)
		{
			float grey = 0.299f * R + 0.587f * G + 0.114f * B;
			return new ColourRGB(R + (grey - R) * amount, G + (grey - G) * amount, B + (grey - B) * amount);
		}

		public bool Equals(ColourRGB other) { return Is(other); }

		public override bool Equals(object obj) { return obj is ColourRGB c && Is(c); }

		public override int GetHashCode() { return HashCode.Combine(R, G, B); }

		public static bool operator ==(ColourRGB a, ColourRGB b) { return a.Is(b); }

		public static bool operator !=(ColourRGB a, ColourRGB b) { return !a.Is(b); }

		public override string ToString() { return "(" + R + ", " + G + ", " + B + ")"; }
	}
}

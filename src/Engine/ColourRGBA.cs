/*
 * Holds a mutable float colour with alpha that callers build from separate channels or from a
 * ColourRGB, which gets alpha 1. Equals, == and != all go through Is, so every equality test
 * compares the four channels exactly.
 */
using System;

namespace Engine
{
	/// <summary>
	/// Colour with alpha, float channels in the 0..1 range.
	/// </summary>
	public struct ColourRGBA : IEquatable<ColourRGBA>
	{
		/// <summary>
		/// Channels are public and nothing limits them to 0..1 until Clamp is called.
		/// </summary>
		public float R;
		public float G;
		public float B;
		public float A;

		public ColourRGBA(float r, float g, float b, float a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}

		public ColourRGBA(in ColourRGB col, float a) : this(col.R, col.G, col.B, a) { }

		public ColourRGBA(in ColourRGBA col) : this(col.R, col.G, col.B, col.A) { }

		/// <summary>
		/// An RGB colour is fully opaque.
		/// </summary>
		public ColourRGBA(in ColourRGB col) : this(col.R, col.G, col.B, 1f) { }

		/// <summary>
		/// Because this conversion is implicit, an RGB colour passed where RGBA is expected always
		/// arrives fully opaque.
		/// </summary>
		public static implicit operator ColourRGBA(ColourRGB col) { return new ColourRGBA(col); }

		public void SetFrom(float r, float g, float b, float a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}

		public void SetFrom(in ColourRGB col, float a) { SetFrom(col.R, col.G, col.B, a); }

		public void CopyFrom(in ColourRGBA col) { SetFrom(col.R, col.G, col.B, col.A); }

		public void SetWhite() { SetFrom(1f, 1f, 1f, 1f); }

		public void SetBlack() { SetFrom(0f, 0f, 0f, 1f); }

		public void SetAlpha(float a) { A = a; }

		/// <summary>
		/// This compares floats exactly, so colours that differ only by rounding count as
		/// different.
		/// </summary>
		public bool Is(in ColourRGBA col) { return R == col.R && G == col.G && B == col.B && A == col.A; }

		/// <summary>
		/// Component 0 is red, 1 green, 2 blue, 3 alpha.
		/// </summary>
		public float GetComponent(int i) { return i == 0 ? R : (i == 1 ? G : (i == 2 ? B : A)); }

		public void SetComponent(int i, float value)
		{
			// Any index other than 0, 1 or 2 writes alpha, including negative values and values of
			// 4 or more, which matches GetComponent.
			if (i == 0) R = value; else if (i == 1) G = value; else if (i == 2) B = value; else A = value;
		}

		/// <summary>
		/// Each channel is limited to 0..1, so (1.2, -0.1, 0.5, 1) becomes (1, 0, 0.5, 1).
		/// </summary>
		public void Clamp()
		{
			R = System.Math.Clamp(R, 0f, 1f);
			G = System.Math.Clamp(G, 0f, 1f);
			B = System.Math.Clamp(B, 0f, 1f);
			A = System.Math.Clamp(A, 0f, 1f);
		}

		public bool Equals(ColourRGBA other) { return Is(other); }

		public override bool Equals(object obj) { return obj is ColourRGBA c && Is(c); }

		public override int GetHashCode() { return HashCode.Combine(R, G, B, A); }

		/// <summary>
		/// Channel by channel, as a tint applied to a colour.
		/// </summary>
		public static ColourRGBA operator *(ColourRGBA a, ColourRGBA b) { return new ColourRGBA(a.R * b.R, a.G * b.G, a.B * b.B, a.A * b.A); }

		public static bool operator ==(ColourRGBA a, ColourRGBA b) { return a.Is(b); }

		public static bool operator !=(ColourRGBA a, ColourRGBA b) { return !a.Is(b); }

		public override string ToString() { return "(" + R + ", " + G + ", " + B + ", " + A + ")"; }
	}
}

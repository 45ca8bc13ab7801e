/*
 * Describes an axis-aligned rectangle in float units as a top-left corner X,Y with width W and
 * height H. Edges, center, half sizes and Size are derived on each read rather than stored.
 * Equality compares all four fields exactly, and + adds fields pairwise, so it moves the corner
 * and changes the size in one step.
 */
using Microsoft.Xna.Framework;
using Newtonsoft.Json;
using System;

namespace Engine
{
    [System.Reflection.Obfuscation(ApplyToMembers = false)]
    public struct Dimension
    {
        [System.Reflection.ObfuscationAttribute] public float X;
        [System.Reflection.ObfuscationAttribute] public float Y;
        [System.Reflection.ObfuscationAttribute] public float W;
        [System.Reflection.ObfuscationAttribute] public float H;

        public Dimension(float x, float y, float w, float h)
        {
            X = x;
            Y = y;
            W = w;
            H = h;
        }

        public Dimension(Vector2 p, Size s)
        {
            X = p.X;
            Y = p.Y;
            W = s.W;
            H = s.H;
        }

        public Dimension(float x, float y, Size s)
        {
            X = x;
            Y = y;
            W = s.W;
            H = s.H;
        }

        public Dimension(in Dimension d)
        {
            X = d.X;
            Y = d.Y;
            W = d.W;
            H = d.H;
        }

        public void CopyFrom(in Dimension d)
        {
            X = d.X;
            Y = d.Y;
            W = d.W;
            H = d.H;
        }

        public void SetFrom(float x, float y, float w, float h)
        {
            X = x;
            Y = y;
            W = w;
            H = h;
        }

        public void SetZero()
        {
            X = 0;
            Y = 0;
            W = 0;
            H = 0;
        }

        public bool Is(in Dimension other)
        {
            // This is exact float comparison, so two rectangles whose fields differ only by
            // rounding error compare unequal.
            return (other.X == X && other.Y == Y && other.W == W && other.H == H);
        }

        /// <summary>
        /// Edges and centers are derived: for X=10 and W=30, X2 is 40 and XCenter is 25. JsonIgnore
        /// keeps these out of JSON, so only the four fields are written.
        /// </summary>
        [JsonIgnore] public float X1 => X;
        [JsonIgnore] public float X2 => X + W;
        [JsonIgnore] public float Y1 => Y;
        [JsonIgnore] public float Y2 => Y + H;
        [JsonIgnore] public float XCenter => X + W / 2;
        [JsonIgnore] public float YCenter => Y + H / 2;
        [JsonIgnore] public Vector2 Center => new Vector2(XCenter, YCenter);
        [JsonIgnore] public Size Size => new Size(W, H);

        [JsonIgnore] public float HalfWidth => W / 2;
        [JsonIgnore] public float HalfHeight => H / 2;

        public override string ToString()
        {
            return $"{X},{Y} {W}x{H}";
        }

        /// <summary>
        /// Math.Round rounds halves to even by default, so 2.5 prints as 2 and 3.5 prints as 4.
        /// </summary>
        public string ToStringRounded()
        {
            return $"{Math.Round(X)},{Math.Round(Y)} {Math.Round(W)}x{Math.Round(H)}";
        }

        public static bool operator ==(in Dimension value1, in Dimension value2)
        {
            return value1.Is(value2);
        }

        public static bool operator !=(in Dimension value1, in Dimension value2)
        {
            return !value1.Is(value2);
        }

        public override bool Equals(object obj)
        {
            if (obj.GetType() != this.GetType()) return false;
            return (Is((Dimension)obj));
        }

        public override int GetHashCode()
        {
            // Sums the four fields and truncates toward zero: 1.5, 2.5, 10 and 20 give 34. Equal
            // dimensions give equal sums, but many unequal ones share a hash.
            return (int)(X + Y + W + H);
        }

        /// <summary>
        /// Adds fields pairwise: (10,20,30,40) + (1,2,3,4) gives (11,22,33,44).
        /// </summary>
        public static Dimension operator +(in Dimension d1, in Dimension d2)
        {
            return new Dimension(d1.X + d2.X, d1.Y + d2.Y, d1.W + d2.W, d1.H + d2.H);
        }
    }
}

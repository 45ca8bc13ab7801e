/*
 * Holds four float margin values, X1, Y1, X2 and Y2, which can be set uniformly, per axis or
 * individually. Is, ==, != and Equals all compare the four values exactly and agree with one
 * another.
 */
using System;

namespace Engine
{
    [System.Reflection.Obfuscation(ApplyToMembers = false)]
    public struct Margin
    {
        [System.Reflection.ObfuscationAttribute]  public float X1;
        [System.Reflection.ObfuscationAttribute]  public float Y1;
        [System.Reflection.ObfuscationAttribute]  public float X2;
        [System.Reflection.ObfuscationAttribute]  public float Y2;

        public Margin(float m)
        {
            X1 = m;
            Y1 = m;
            X2 = m;
            Y2 = m;
        }

        /// <summary>
        /// mX goes to both X1 and X2, and mY goes to both Y1 and Y2: Margin(4, 2) is 4,2,4,2.
        /// </summary>
        public Margin(float mX, float mY)
        {
            X1 = mX;
            Y1 = mY;
            X2 = mX;
            Y2 = mY;
        }

        public Margin(float x1, float y1, float x2, float y2)
        {
            X1 = x1;
            Y1 = y1;
            X2 = x2;
            Y2 = y2;
        }

        public void CopyFrom(in Margin m)
        {
            X1 = m.X1;
            Y1 = m.Y1;
            X2 = m.X2;
            Y2 = m.Y2;
        }

        public void SetFrom(float x1, float y1, float x2, float y2)
        {
            X1 = x1;
            Y1 = y1;
            X2 = x2;
            Y2 = y2;
        }

        public void SetZero()
        {
            X1 = 0;
            Y1 = 0;
            X2 = 0;
            Y2 = 0;
        }

        public bool Is(Margin other)
        {
            return (other.X1 == X1 && other.Y1 == Y1 && other.X2 == X2 && other.Y2 == Y2);
        }
        
        public override string ToString()
        {
            return $"{X1},{Y1},{X2},{Y2}";
        }

        public string ToStringRounded()
        {
            // Math.Round rounds halves to even by default, so 0.5 prints as 0 and 1.5 prints as 2.
            return $"{Math.Round(X1)},{Math.Round(Y1)},{Math.Round(X2)},{Math.Round(Y2)}";
        }

        public static bool operator ==(Margin value1, Margin value2)
        {
            return value1.Is(value2);
        }

        public static bool operator !=(Margin value1, Margin value2)
        {
            return !value1.Is(value2);
        }

        public override bool Equals(object obj)
        {
            // The type check runs first, so a boxed value of another type returns false instead of
            // failing the cast.
            return (obj.GetType() == this.GetType() && Is((Margin)obj));
        }

        public override int GetHashCode()
        {
            // Sum of all four values truncated toward zero: four values of 1.5 sum to 6 and hash
            // to 6.
            return (int)(X1 + Y1 + X2 + Y2);
        }
    }
}

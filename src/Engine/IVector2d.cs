/*
 * Integer 2D vector with in-place setters, exact equality through Is, and scaling by integer
 * multiply and divide.
 */
namespace Engine
{
    [System.Reflection.Obfuscation(ApplyToMembers = false)]
    public struct IVector2d
    {
        [System.Reflection.ObfuscationAttribute] public int X;
        [System.Reflection.ObfuscationAttribute] public int Y;
        
        public IVector2d(int x, int y)
        {
            X = x;
            Y = y;
        }
        
        /// <summary>
        /// Sets both components to the same value, so new IVector2d(3) is (3,3).
        /// </summary>
        public IVector2d(int xy)
        {
            X = xy;
            Y = xy;
        }
        
        public IVector2d(in IVector2d v)
        {
            X = v.X;
            Y = v.Y;
        }
        
        public void CopyFrom(in IVector2d v)
        {
            X = v.X;
            Y = v.Y;
        }
        
        public void SetFrom(int x, int y)
        {
            X = x;
            Y = y;
        }

        public void SetToZero()
        {
            X = 0;
            Y = 0;
        }

        public void SetToOne()
        {
            X = 1;
            Y = 1;
        }

        /// <summary>
        /// Compares both components exactly. The type defines no == operator, so equality checks go
        /// through this method.
        /// </summary>
        public bool Is(IVector2d v) 
        {
            return X == v.X && Y == v.Y;
        }

        public static IVector2d operator *(IVector2d v, int t) 
        {
            return new IVector2d(v.X * t, v.Y * t);
        }
        
        /// <summary>
        /// Truncates toward zero per component: (7,-7) / 2 gives (3,-3).
        /// </summary>
        public static IVector2d operator /(IVector2d v, int t) 
        {
            return new IVector2d(v.X / t, v.Y / t);
        }
        
        public override string ToString() => $"{X}, {Y}";
    }
}

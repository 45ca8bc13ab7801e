/*
 * Pair of byte components, each 0 to 255, with in-place setters and exact equality through Is.
 * Unlike IVector2d, it defines no arithmetic operators.
 */
namespace Engine
{
    [System.Reflection.Obfuscation(ApplyToMembers = false)]
    public struct UCVector2d
    {
        [System.Reflection.ObfuscationAttribute] public byte X;
        [System.Reflection.ObfuscationAttribute] public byte Y;
        
        public UCVector2d(byte x, byte y)
        {
            X = x;
            Y = y;
        }
        
        /// <summary>
        /// Both components take the same byte: UCVector2d(7) is (7,7).
        /// </summary>
        public UCVector2d(byte xy)
        {
            X = xy;
            Y = xy;
        }
        
        public UCVector2d(in UCVector2d v)
        {
            X = v.X;
            Y = v.Y;
        }
        
        public void CopyFrom(in UCVector2d v)
        {
            X = v.X;
            Y = v.Y;
        }
        
        public void SetFrom(byte x, byte y)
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

        public bool Is(UCVector2d v) 
        {
            return X == v.X && Y == v.Y;
        }
        
        /// <summary>
        /// Bytes print as numbers, so X=7 and Y=255 print as "7, 255".
        /// </summary>
        public override string ToString() => $"{X}, {Y}";
    }
}

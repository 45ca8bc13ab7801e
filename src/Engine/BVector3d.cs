/*
 * Groups three independent boolean flags, X, Y and Z, which can be built in one call or
 * overwritten together in place through SetFrom.
 */
namespace Engine
{
    [System.Reflection.Obfuscation(ApplyToMembers = false)]
    public struct BVector3d
    {
        [System.Reflection.ObfuscationAttribute] public bool X;
        [System.Reflection.ObfuscationAttribute] public bool Y;
        [System.Reflection.ObfuscationAttribute] public bool Z;
        
        public BVector3d(bool x, bool y, bool z)
        {
            X = x;
            Y = y;
            Z = z;
        }
        
        public void SetFrom(bool x, bool y, bool z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}

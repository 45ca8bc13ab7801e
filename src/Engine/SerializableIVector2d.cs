/*
 * Protobuf-serializable form of IVector2d that stores X as field 1 and Y as field 2. Its implicit
 * conversions in both directions copy the two ints, so values round-trip unchanged.
 */
using ProtoBuf;

namespace Engine
{
    [ProtoContract]
    [System.Reflection.Obfuscation(ApplyToMembers = false)]
    public struct SerializableIVector2d
    {
        /// <summary>
        /// Keep these field numbers fixed, because serialized data refers to X and Y by them.
        /// </summary>
        [System.Reflection.ObfuscationAttribute] [ProtoMember (1)] public int X;
        [System.Reflection.ObfuscationAttribute] [ProtoMember (2)] public int Y;

        public SerializableIVector2d(int x, int y)
        {
            X = x;
            Y = y;
        }
        
        public override string ToString() => $"[{X}, {Y}]";

        public static implicit operator IVector2d(SerializableIVector2d rValue)
        {
            return new IVector2d( rValue.X, rValue.Y );
        }

        public static implicit operator SerializableIVector2d(IVector2d rValue)
        {
            return new SerializableIVector2d( rValue.X, rValue.Y );
        }
    }
}

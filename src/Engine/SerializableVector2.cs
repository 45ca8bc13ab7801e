/*
 * Stores the two floats of a MonoGame Vector2 in a protobuf contract. Implicit conversions in both
 * directions let stored fields be assigned to and from Vector2 directly.
 */
using Microsoft.Xna.Framework;
using ProtoBuf;

namespace Engine
{
    /// <summary>
    /// Wire form of Vector2; the ProtoMember numbers are what stored data is matched by.
    /// </summary>
    [ProtoContract]
    [System.Reflection.Obfuscation(ApplyToMembers = false)]
    public struct SerializableVector2
    {
        [System.Reflection.ObfuscationAttribute] [ProtoMember (1)] public float X;
        [System.Reflection.ObfuscationAttribute] [ProtoMember (2)] public float Y;

        public SerializableVector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public override string ToString() => $"[{X}, {Y}]";

        /// <summary>
        /// Both conversions copy X and Y unchanged, so a round trip through this struct gives back
        /// the same values.
        /// </summary>
        public static implicit operator Vector2(SerializableVector2 rValue)
        {
            return new Vector2( rValue.X, rValue.Y );
        }

        public static implicit operator SerializableVector2(Vector2 rValue)
        {
            return new SerializableVector2( rValue.X, rValue.Y );
        }
    }
}

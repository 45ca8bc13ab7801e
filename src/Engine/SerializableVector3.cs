/*
 * Stores the three floats of a MonoGame Vector3 in a protobuf contract and converts implicitly to
 * and from Vector3. This lets serialised data hold vectors while the rest of the code keeps using
 * Vector3.
 */
using Microsoft.Xna.Framework;
using ProtoBuf;

namespace Engine
{
    /// <summary>
    /// Wire form of Vector3; the ProtoMember numbers are what stored data is matched by.
    /// </summary>
    [ProtoContract]
    [System.Reflection.Obfuscation(ApplyToMembers = false)]
    public struct SerializableVector3
    {
        [System.Reflection.ObfuscationAttribute] [ProtoMember (1)] public float X;
        [System.Reflection.ObfuscationAttribute] [ProtoMember (2)] public float Y;
        [System.Reflection.ObfuscationAttribute] [ProtoMember (3)] public float Z;

        public SerializableVector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public override string ToString() => $"[{X}, {Y}, {Z}]";

        /// <summary>
        /// Each conversion copies the components one to one, so none is lost or changed in either
        /// direction.
        /// </summary>
        public static implicit operator Vector3(SerializableVector3 rValue)
        {
            return new Vector3( rValue.X, rValue.Y, rValue.Z );
        }

        public static implicit operator SerializableVector3(Vector3 rValue)
        {
            return new SerializableVector3( rValue.X, rValue.Y, rValue.Z );
        }
    }
}

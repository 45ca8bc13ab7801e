/*
 * Protobuf-serializable copy of Array2 that writes V0 and V1 as fields 1 and 2. Implicit
 * conversions in both directions let either type be used where the other is expected, and SetValue
 * follows the same index rules as Array2.
 */
using ProtoBuf;

namespace Engine
{
    [ProtoContract]
    [System.Reflection.Obfuscation(ApplyToMembers = false)]
    public struct SerializableArray2
    {
        /// <summary>
        /// Field numbers 1 and 2 identify the values in serialized data, so changing them stops
        /// existing data from reading back into the same fields.
        /// </summary>
        [System.Reflection.ObfuscationAttribute] [ProtoMember (1)] public float V0;
        [System.Reflection.ObfuscationAttribute] [ProtoMember (2)] public float V1;

        public SerializableArray2(float rV0, float rV1)
        {
            V0 = rV0;
            V1 = rV1;
        }
        
        public override string ToString() => $"[{V0}, {V1}]";

        public static implicit operator Array2(SerializableArray2 rValue)
        {
            return new Array2( rValue.V0, rValue.V1 );
        }

        public static implicit operator SerializableArray2(Array2 rValue)
        {
            return new SerializableArray2( rValue.V0, rValue.V1 );
        }

        public void SetValue(int index, float value)
        {
            switch (index)
            {
                case 0: V0 = value; return;
                case 1: V1 = value; return;
            }

            Log.Error($"Bad index: {index}");
        }
    }
}

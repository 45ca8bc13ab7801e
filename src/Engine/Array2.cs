/*
 * Holds two float values, V0 and V1, that can be set directly or by index 0 or 1 through SetValue.
 */
namespace Engine
{
    [System.Reflection.Obfuscation(ApplyToMembers = false)]
    public struct Array2
    {
        [System.Reflection.ObfuscationAttribute] public float V0;
        [System.Reflection.ObfuscationAttribute] public float V1;

        public Array2(float v0, float v1)
        {
            V0 = v0;
            V1 = v1;
        }

        public void SetValue(int index, float value)
        {
            switch (index)
            {
                case 0: V0 = value; return;
                case 1: V1 = value; return;
            }

            // Any index other than 0 or 1 ends up here: neither value is changed and only an error
            // is logged.
            Log.Error($"Bad index: {index}");
        }

        public void SetValues(float v0, float v1)
        {
            V0 = v0;
            V1 = v1;
        }
    }
}

/*
 * Holds a texture coordinate rectangle as a start corner TU1,TV1 and an end corner TU2,TV2. The
 * full range 0,0 to 1,1 is set by SetFull and tested by AreFull.
 */
namespace Engine
{
    [System.Reflection.Obfuscation(ApplyToMembers = false)]
    public struct TexCoords
    {
        [System.Reflection.ObfuscationAttribute] public float TU1;
        [System.Reflection.ObfuscationAttribute] public float TV1;
        [System.Reflection.ObfuscationAttribute] public float TU2;
        [System.Reflection.ObfuscationAttribute] public float TV2;

        public TexCoords(float tu1, float tv1, float tu2, float tv2)
        {
            TU1 = tu1;
            TV1 = tv1;
            TU2 = tu2;
            TV2 = tv2;
        }

        /// <summary>
        /// true gives the full 0,0 to 1,1 range. false sets all four values to zero, an empty
        /// range.
        /// </summary>
        public TexCoords(bool setToFull)
        {
            TU1 = 0;
            TV1 = 0;
            if (setToFull)
            {
                TU2 = 1;
                TV2 = 1;
            }
            else
            {
                TU2 = 0;
                TV2 = 0;
            }
        }

        public TexCoords(in TexCoords tcs)
        {
            TU1 = tcs.TU1;
            TV1 = tcs.TV1;
            TU2 = tcs.TU2;
            TV2 = tcs.TV2;
        }

        public void CopyFrom(in TexCoords tcs)
        {
            TU1 = tcs.TU1;
            TV1 = tcs.TV1;
            TU2 = tcs.TU2;
            TV2 = tcs.TV2;
        }

        public void SetFrom(float tu1, float tv1, float tu2, float tv2)
        {
            TU1 = tu1;
            TV1 = tv1;
            TU2 = tu2;
            TV2 = tv2;
        }

        public void SetFull()
        {
            TU1 = 0;
            TV1 = 0;
            TU2 = 1;
            TV2 = 1;
        }

        /// <summary>
        /// This is exact float comparison, so coordinates that only come close to 1 through
        /// arithmetic, such as 0.9999999, do not count as full.
        /// </summary>
        public bool AreFull()
        {
            return TU1 == 0 && TV1 == 0 && TU2 == 1 && TV2 == 1;
        }
    }
}

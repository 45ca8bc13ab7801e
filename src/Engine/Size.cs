/*
 * Float width and height with arithmetic operators that take either a scalar applied to both sizes
 * or another Size applied component by component.
 */
using Newtonsoft.Json;

namespace Engine
{
    [System.Reflection.Obfuscation(ApplyToMembers = false)]
    public struct Size
    {
        [System.Reflection.ObfuscationAttribute] public float W;
        [System.Reflection.ObfuscationAttribute] public float H;

        public Size(float w, float h)
        {
            W = w;
            H = h;
        }

        /// <summary>
        /// Gives a square size: Size(3) is 3 x 3.
        /// </summary>
        public Size(float wh)
        {
            W = wh;
            H = wh;
        }

        public Size(in Size v)
        {
            W = v.W;
            H = v.H;
        }

        public void CopyFrom(in Size v)
        {
            W = v.W;
            H = v.H;
        }

        public void SetFrom(float w, float h)
        {
            W = w;
            H = h;
        }

        public void SetToZero()
        {
            W = 0;
            H = 0;
        }

        public void SetToOne()
        {
            W = 1;
            H = 1;
        }

        public bool Is(in Size s) => W == s.W && H == s.H;

        [JsonIgnore] public float HalfWidth => W / 2;
        [JsonIgnore] public float HalfHeight => H / 2;

        public static Size operator -(Size s) => new Size(-s.W, -s.H);

        /// <summary>
        /// The scalar is added to each size: (10,4) + 2 gives (12,6).
        /// </summary>
        public static Size operator +(Size s, float amount) => new Size(s.W + amount, s.H + amount);

        public static Size operator -(Size s, float amount) => new Size(s.W - amount, s.H - amount);

        public static Size operator *(Size s, float amount) => new Size(s.W * amount, s.H * amount);

        public static Size operator /(Size s, float amount) => new Size(s.W / amount, s.H / amount);

        public static Size operator +(Size s, Size t) => new Size(s.W + t.W, s.H + t.H);

        public static Size operator -(Size s, Size t) => new Size(s.W - t.W, s.H - t.H);

        /// <summary>
        /// Works component-wise rather than as an area: (2,3) * (4,5) gives (8,15). Dividing by a
        /// Size with a zero component yields infinity or NaN in that component, as float division
        /// does.
        /// </summary>
        public static Size operator *(Size s, Size t) => new Size(s.W * t.W, s.H * t.H);

        public static Size operator /(Size s, Size t) => new Size(s.W / t.W, s.H / t.H);

        /// <summary>
        /// Always prints three decimals in the current culture's number format: 1.5 by 2 prints as
        /// 1.500 x 2.000 where the decimal separator is a dot.
        /// </summary>
        public override string ToString() => W.ToString("F3") + " x " + H.ToString("F3");
    }
}

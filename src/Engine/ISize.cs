/*
 * Integer width and height with whole-number scaling, plus operators that scale a Vector2
 * component-wise by a size.
 */
using Microsoft.Xna.Framework;
using Newtonsoft.Json;

namespace Engine
{
    [System.Reflection.Obfuscation(ApplyToMembers = false)]
    public struct ISize
    {
        [System.Reflection.ObfuscationAttribute] public int W;
        [System.Reflection.ObfuscationAttribute] public int H;

        public ISize(int w, int h)
        {
            W = w;
            H = h;
        }

        public ISize(int wh)
        {
            W = wh;
            H = wh;
        }

        public ISize(in ISize v)
        {
            W = v.W;
            H = v.H;
        }

        public void CopyFrom(in ISize v)
        {
            W = v.W;
            H = v.H;
        }

        public void SetFrom(int w, int h)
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

        public bool Is(in ISize s) => W == s.W && H == s.H;

        /// <summary>
        /// Dividing by 2f keeps the fraction for odd sizes: W=5 gives 2.5, where integer division
        /// would give 2.
        /// </summary>
        [JsonIgnore] public float HalfWidth => W / 2f;
        [JsonIgnore] public float HalfHeight => H / 2f;

        public static ISize operator *(ISize s, int t) => new ISize(s.W * t, s.H * t);

        /// <summary>
        /// Integer division truncates each component: (7,5) / 2 gives (3,2).
        /// </summary>
        public static ISize operator /(ISize s, int t) => new ISize(s.W / t, s.H / t);

        /// <summary>
        /// Multiplies X by W and Y by H: (0.5,0.25) times 640 x 480 gives (320,120). The / operator
        /// below reverses this.
        /// </summary>
        public static Vector2 operator *(Vector2 v, ISize t) => new Vector2(v.X * t.W, v.Y * t.H);

        public static Vector2 operator /(Vector2 v, ISize t) => new Vector2(v.X / t.W, v.Y / t.H);

        public override string ToString() => W + " x " + H;
    }
}

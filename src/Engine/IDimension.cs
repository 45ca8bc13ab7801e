/*
 * Integer counterpart of Dimension: a rectangle as a top-left X,Y with width W and height H. It
 * can be built from an XNA Rectangle and exposes derived edges and center.
 */
namespace Engine
{
    [System.Reflection.Obfuscation(ApplyToMembers = false)]
    public struct IDimension
    {
        [System.Reflection.ObfuscationAttribute] public int X;
        [System.Reflection.ObfuscationAttribute] public int Y;
        [System.Reflection.ObfuscationAttribute] public int W;
        [System.Reflection.ObfuscationAttribute] public int H;

        public IDimension(int x, int y, int w, int h)
        {
            X = x;
            Y = y;
            W = w;
            H = h;
        }

        public IDimension(in IDimension d)
        {
            X = d.X;
            Y = d.Y;
            W = d.W;
            H = d.H;
        }

        /// <summary>
        /// Maps the Rectangle's X, Y, Width and Height straight onto X, Y, W and H, so the edges
        /// are reproduced unchanged.
        /// </summary>
        public IDimension(in Microsoft.Xna.Framework.Rectangle r)
        {
            X = r.X;
            Y = r.Y;
            W = r.Width;
            H = r.Height;
        }

        public void CopyFrom(in IDimension d)
        {
            X = d.X;
            Y = d.Y;
            W = d.W;
            H = d.H;
        }

        public void SetFrom(int x, int y, int w, int h)
        {
            X = x;
            Y = y;
            W = w;
            H = h;
        }

        public void SetZero()
        {
            X = 0;
            Y = 0;
            W = 0;
            H = 0;
        }

        /// <summary>
        /// Derived values are left out of JSON, so only the four fields are serialized.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore] public int X1 => X;
        [Newtonsoft.Json.JsonIgnore] public int X2 => X + W;
        [Newtonsoft.Json.JsonIgnore] public int Y1 => Y;
        [Newtonsoft.Json.JsonIgnore] public int Y2 => Y + H;
        /// <summary>
        /// Integer division truncates, so X=10 with W=5 gives an XCenter of 12, not 12.5.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore] public int XCenter => X + W / 2;
        [Newtonsoft.Json.JsonIgnore] public int YCenter => Y + H / 2;

        public override string ToString()
        {
            return $"{X},{Y} {W}x{H}";
        }
    }
}

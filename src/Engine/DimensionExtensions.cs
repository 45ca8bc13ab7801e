/*
 * Extension methods that derive a new Dimension from an existing one by shrinking it by margins,
 * moving it, growing its size or stretching it about its center, and that test whether it contains
 * a point. SetFrom is the only method that writes into d in place, filling it from a float array.
 * Every other method returns a new value and leaves the source unchanged.
 */
using Microsoft.Xna.Framework;

namespace Engine
{
    public static class DimensionExtensions
    {
        /// <summary>
        /// Expects exactly four values in X, Y, W, H order. A null or wrong-length array logs an
        /// error, returns false and leaves d unchanged.
        /// </summary>
        public static bool SetFrom(this ref Dimension d, float[] array)
        {
            if (array == null)
            {
                Log.Error("No array.");
                return false;
            }

            if (array.Length != 4)
            {
                Log.Error($"Array has length of {array.Length}.");
                return false;
            }

            d.X = array[0];
            d.Y = array[1];
            d.W = array[2];
            d.H = array[3];
            return true;
        }

        /// <summary>
        /// The margin is taken off both sides, so each size shrinks by twice the margin:
        /// (0,0,100,50) with margin 10 becomes (10,10,80,30). A margin larger than half a size
        /// makes that size negative.
        /// </summary>
        public static Dimension AddInnerMargin(this in Dimension d, float margin) 
        {
            return new Dimension(d.X + margin, d.Y + margin, d.W - margin - margin, d.H - margin - margin);
        }

        public static Dimension AddInnerMargin(this in Dimension d, Vector2 margin) 
        {
            return new Dimension(d.X + margin.X, d.Y + margin.Y, d.W - margin.X - margin.X, d.H - margin.Y - margin.Y);
        }

        public static Dimension AddInnerMargin(this in Dimension d, float xMargin, float yMargin)
        {
            return new Dimension(d.X + xMargin, d.Y + yMargin, d.W - xMargin - xMargin, d.H - yMargin - yMargin);
        }

        public static Dimension AddInnerMargin(this in Dimension d, float leftMargin, float topMargin, float rightMargin, float bottomMargin)
        {
            return new Dimension(d.X + leftMargin, d.Y + topMargin, d.W - leftMargin - rightMargin, d.H - topMargin - bottomMargin);
        }

        public static Dimension Translate(this in Dimension d, in Vector2 v) 
        {
            return new Dimension(d.X + v.X, d.Y + v.Y, d.W, d.H);
        }

        public static Dimension Translate(this in Dimension d, float x, float y)
        {
            return new Dimension(d.X + x, d.Y + y, d.W, d.H);
        }
        
        public static Dimension AddSize(this in Dimension d, in Vector2 v)
        {
            return new Dimension(d.X, d.Y, d.W + v.X, d.H + v.Y);
        }

        /// <summary>
        /// Scales the size and recenters it: (0,0,100,50) with multipliers 2 and 1 becomes
        /// (-50,0,200,50), which keeps the center at 50,25.
        /// </summary>
        public static Dimension StretchKeepingCenter(this in Dimension d, float xMult, float yMult)
        {
            var newW = d.W * xMult;
            var newH = d.H * yMult;
            return new Dimension(d.XCenter - newW / 2, d.YCenter - newH / 2, newW, newH);
        }

        /// <summary>
        /// Left and top edges are inclusive and right and bottom edges are exclusive. A point on
        /// the shared edge of two touching rectangles therefore counts for the one on the right or
        /// below.
        /// </summary>
        public static bool ContainsPoint(this in Dimension d, in Vector2 p)
        {
            return (p.X >= d.X && p.Y >= d.Y && p.X < d.X2 && p.Y < d.Y2);
        }
    }
}

/*
 * Adds extension helpers for XNA framework value types. They compare Matrix values exactly, build
 * a rotation matrix from three Euler angles, give a short Viewport string, and set Vector2 and
 * Vector3 components from numbers or arrays. The ref and in receivers work on the caller's
 * variable without copying it, so the setters change that variable in place.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
    public static class MatrixExtensions
    {
        /// <summary>
        /// Compares all sixteen elements with exact float equality and no tolerance. Matrices that
        /// differ only by rounding are unequal, and any NaN element makes the result false.
        /// </summary>
        public static bool Is(this ref Matrix a, ref Matrix b)
        {
            return a.M11 == b.M11 && a.M22 == b.M22 && a.M33 == b.M33 && a.M44 == b.M44 &&
                a.M12 == b.M12 && a.M13 == b.M13 && a.M14 == b.M14 &&
                a.M21 == b.M21 && a.M23 == b.M23 && a.M24 == b.M24 &&
                a.M31 == b.M31 && a.M32 == b.M32 && a.M34 == b.M34 &&
                a.M41 == b.M41 && a.M42 == b.M42 && a.M43 == b.M43;
        }

        /// <summary>
        /// Exact as well: a matrix meant to be the identity but carrying rounding error, such as a
        /// rotation by 2π, fails.
        /// </summary>
        public static bool IsIdentity(this ref Matrix m)
        {
            return m.M11 == 1 && m.M22 == 1 && m.M33 == 1 && m.M44 == 1 &&
                m.M12 == 0 && m.M13 == 0 && m.M14 == 0 &&
                m.M21 == 0 && m.M23 == 0 && m.M24 == 0 &&
                m.M31 == 0 && m.M32 == 0 && m.M34 == 0 &&
                m.M41 == 0 && m.M42 == 0 && m.M43 == 0;
        }

        /// <summary>
        /// Takes the vector's components as angles in radians about X, Y and Z.
        /// </summary>
        public static Matrix CreateRotationXYZ(this in Vector3 rot)
        {
            return CreateRotationXYZ(rot.X, rot.Y, rot.Z);
        }

        /// <summary>
        /// Gives the same matrix as CreateRotationZ(z) * CreateRotationY(y) * CreateRotationX(x),
        /// so a row vector turns about Z, then Y, then X. With x = y = 0 and z = π/2, M12 is 1 and
        /// M21 is -1.
        /// </summary>
        public static Matrix CreateRotationXYZ(float x, float y, float z)
        {
            float cosx = (float)System.Math.Cos(x);
            float sinx = (float)System.Math.Sin(x);
            float cosy = (float)System.Math.Cos(y);
            float siny = (float)System.Math.Sin(y);
            float cosz = (float)System.Math.Cos(z);
            float sinz = (float)System.Math.Sin(z);

            // Shared products, each used in two of the entries below.
            float sinxsiny = sinx * siny;
            float cosxsiny = cosx * siny;

            Matrix result = new Matrix(
                cosy * cosz,
                sinxsiny * cosz + cosx * sinz,
                -cosxsiny * cosz + sinx * sinz, 0,
                -cosy * sinz,
                -sinxsiny * sinz + cosx * cosz,
                cosxsiny * sinz + sinx * cosz, 0,
                siny,
                -sinx * cosy,
                cosx * cosy, 0,
                0, 0, 0, 1);

            return result;
        }
    }

    public static class ViewportExtensions
    {
        public static string ToShortString(this ref Viewport v)
        {
            // A viewport at 0, 0 of 800 by 600 gives "[ 0, 0 ], [ 800 x 600 ]".
            return string.Format("[ {0}, {1} ], [ {2} x {3} ]", v.X, v.Y, v.Width, v.Height);
        }
    }

    public static class Vector2Extensions
    {
        public static void SetFrom(this ref Vector2 v, float x, float y)
        {
            v.X = x;
            v.Y = y;
        }

        /// <summary>
        /// The array must hold exactly two values; otherwise v is left unchanged and false is
        /// returned.
        /// </summary>
        public static bool SetFrom(this ref Vector2 v, float[] array)
        {
            if (array == null)
            {
                Log.Error("No array.");
                return false;
            }
            if (array.Length != 2)
            {
                Log.Error($"Array has length of {array.Length}.");
                return false;
            }
            v.X = array[0];
            v.Y = array[1];
            return true;
        }
    }

    public static class Vector3Extensions
    {
        public static void SetFrom(this ref Vector3 v, float x, float y, float z)
        {
            v.X = x;
            v.Y = y;
            v.Z = z;
        }

        /// <summary>
        /// Needs exactly three values; with a null or wrong-length array, v is left unchanged.
        /// </summary>
        public static bool SetFrom(this ref Vector3 v, float[] array)
        {
            if (array == null)
            {
                Log.Error("No array.");
                return false;
            }
            if (array.Length != 3)
            {
                Log.Error($"Array has length of {array.Length}.");
                return false;
            }
            v.X = array[0];
            v.Y = array[1];
            v.Z = array[2];
            return true;
        }

        /// <summary>
        /// Z keeps its value.
        /// </summary>
        public static void SetXYFrom(this ref Vector3 v, float x, float y)
        {
            v.X = x;
            v.Y = y;
        }

        public static void SetXYFrom(this ref Vector3 v, Vector2 v2)
        {
            v.X = v2.X;
            v.Y = v2.Y;
        }
    }
}

/*
 * Single-precision pi and half pi, for float angle maths without casts.
 */
namespace Engine
{
	public static class Trig
	{
		public const float PI = (float)System.Math.PI;
		public const float PIOver2 = (float)(System.Math.PI / 2);
	}
}

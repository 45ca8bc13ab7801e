/*
 * A static toolbox of float math for a MonoGame engine: vector lengths, dot and cross products,
 * rounding, clamping, angle wrapping and interpolation, planes, triangle tests, power-of-two
 * sizing and point-in-rectangle checks. Every method is pure except the ref-parameter helpers,
 * which change the caller's variable in place. RangeVar and Range3Var hold min/max pairs that are
 * later turned into random vectors. Angle helpers expect radians unless their names say 360 or
 * 180. The helpers build on each other: GetAngleBetweenTwoPoints calls GetAngleFromDirection, and
 * the triangle test calls the same-side test.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework; // MonoGame

namespace Engine
{
	public class Math
	{
		public const float PIF = (float)System.Math.PI;
		public const float PIFBY180 = PIF / 180f;

		/// <summary>
		/// A min/max pair. Nothing here keeps Min &lt;= Max; CheckIfRange3VarActive is where an
		/// inverted pair is treated as inactive.
		/// </summary>
		public struct RangeVar
		{
			public float Min;
			public float Max;

			public bool IsZero()
			{
				if (Min == 0f && Max == 0f)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Three RangeVars addressed by index 0, 1 or 2, one per vector component (X, Y, Z in
		/// GetVector3FromRandRange3Var).
		/// </summary>
		public struct Range3Var
		{
			public RangeVar R0;
			public RangeVar R1;
			public RangeVar R2;

			public bool IsZero()
			{
				if (R0.IsZero() && R1.IsZero() && R2.IsZero())
				{
					return true;
				}
				return false;
			}

			public RangeVar GetComponent(int component)
			{
				if (component == 0)
					return R0;
				if (component == 1)
					return R1;
				if (component == 2)
					return R2;
				// An index other than 0, 1 or 2 is logged and yields a zeroed RangeVar, which then
				// reports IsZero as true.
				Log.Error("Bad component: " + component.ToString());
				return default(RangeVar);
			}

			public void SetComponent(int component, float min, float max)
			{
				if (component == 0)
				{
					R0.Min = min;
					R0.Max = max;
					return;
				}
				if (component == 1)
				{
					R1.Min = min;
					R1.Max = max;
					return;
				}
				if (component == 2)
				{
					R2.Min = min;
					R2.Max = max;
					return;
				}
				// An invalid index only logs; none of the three ranges is changed.
				Log.Error("Bad component: " + component.ToString());
			}
		}

		/// <summary>
		/// A plane stored as the coefficients of Ax + By + Cz + D = 0. (A, B, C) is the normal, and
		/// it has unit length only after NormalisePlane.
		/// </summary>
		public struct Plane
		{
			public float A;
			public float B;
			public float C;
			public float D;

			// plane equation
			// Ax + By + Cz + D = 0
		}




		#region Useful Maths Consts


		public const float HalfPi = 1.570796327f;
		public const float Pi = 3.141592653f;
		public const float OneAndAHalfPi = 4.71238898f;
		public const float TwicePi = 6.283185307f;
		public const float FourTimesPi = 12.566370614f;
		public const float RadToDeg = 57.29577951f;   // 180 / pi
		public const float DegToRad = 0.01745329252f; // pi / 180
		public const float EulersNumber = (float)2.718281828;
		public const double EulersNumberD = 2.718281828459045;

		/// <summary>
		/// Shared tolerance for FloatsAreEqual and for the parallel check in
		/// DoesLineIntersectTriangle. It is absolute, so for large magnitudes it acts like an exact
		/// comparison.
		/// </summary>
		const float EPSILON = 0.000001f;

		#endregion // Maths Consts


		#region Magnitude/Length

		/// <summary>
		/// Get the squared magnitude of a vector.
		/// </summary>
		public static float GetVectorMagnitudeSquared(in Vector3 v)
		{
			// No square root is taken, so this is cheaper than GetVectorMagnitude when only
			// comparing lengths.
			return (v.X*v.X + v.Y*v.Y + v.Z*v.Z);
		}

		// Also called Get Vector Length
		public static float GetVectorMagnitude(in Vector3 v)
		{
			return ((float)System.Math.Sqrt(GetVectorMagnitudeSquared(v)));
		}

		/// <summary>
		/// Euclidean distance between two points, computed inline rather than through the magnitude
		/// helpers.
		/// </summary>
		public static float GetLineLength3D(in Vector3 v1, in Vector3 v2)
		{
			float xdiff = (v2.X - v1.X);
			float ydiff = (v2.Y - v1.Y);
			float zdiff = (v2.Z - v1.Z);

			return ((float)(System.Math.Sqrt(xdiff * xdiff + ydiff * ydiff + zdiff * zdiff)));
		}

		public static float GetLineLength2D(float x1, float y1, float x2, float y2)
		{
			float dx = x2-x1;
			float dy = y2-y1;
			// Forwards the deltas to the two-float overload, which takes the square root.
			return(GetLineLength2D(dx, dy));
		}
		public static float GetLineLength2D(float dx, float dy)
		{
			return((float)(System.Math.Sqrt(dx*dx + dy*dy)));
		}
		public static float GetLineLength2D(in Vector2 a, in Vector2 b)
		{
			float dx = b.X - a.X;
			float dy = b.Y - a.Y;
			return (GetLineLength2D(dx, dy));
		}

		#endregion // Magnitude/Length


		#region DotProduct

		public static float DotProduct(in Vector3 v1, in Vector3 v2)
		{
			return (v1.X*v2.X + v1.Y*v2.Y + v1.Z*v2.Z);
		}
		public static float DotProduct2D(in Vector2 v1, in Vector2 v2)
		{
			return (v1.X * v2.X + v1.Y * v2.Y);
		}

		#endregion // DotProduct


		#region Cross Product

		/// <summary>
		/// Writes the cross product v1 × v2 into res. With right-handed axes, (1,0,0) × (0,1,0)
		/// gives (0,0,1).
		/// </summary>
		public static void GetVectorCrossProduct(out Vector3 res, in Vector3 v1, in Vector3 v2)
		{
			res.X = (v1.Y * v2.Z - v1.Z * v2.Y);
			res.Y = (v1.Z * v2.X - v1.X * v2.Z);
			res.Z = (v1.X * v2.Y - v1.Y * v2.X);
		}

		#endregion // Cross Product

		#region Abs and Fabs

		public static int Abs(int i)
		{
			if (i < 0)
				return -i;
			return i;
		}

		public static float Fabs(float f)
		{
			if (f < 0f)
				return -f;
			return f;
		}

		public static double Dabs(double f)
		{
			if (f < 0)
				return -f;
			return f;
		}

		#endregion // Abs and Fabs

		public static bool FloatsAreEqual(float f1, float f2)
		{
			// Uses an absolute difference below EPSILON (1e-6). For example 1.0000005 and 1.0 are
			// equal, but 1000.001 and 1000.0 are not.
			return (System.Math.Abs(f1 - f2) < EPSILON);
		}

		// using my own round function so it's predictable.
		public static int Round(float f)
		{
			// Rounds half toward zero: 2.5 gives 2, 2.6 gives 3, -2.5 gives -2 and -2.7 gives -3
			// (the (int) cast gives -2, then 1 is subtracted).
			if (f > 0)
			{
				if ((f - (int)f) > 0.5f)
				{
					return ((int)f + 1);
				}
				else
				{
					return ((int)f);
				}
			}
			else
			{
				if (((-f) - (int)(-f)) > 0.5f)
				{
					return ((int)f - 1);
				}
				else
				{
					return ((int)f);
				}
			}
		}

		/// <summary>
		/// Same half-toward-zero rule as Round, applied to a double. The result is still cast
		/// through int.
		/// </summary>
		public static int RoundDouble(double d)
		{
			if (d > 0)
			{
				if ((d - (int)d) > 0.5)
				{
					return ((int)d + 1);
				}
				else
				{
					return ((int)d);
				}
			}
			else
			{
				if (((-d) - (int)(-d)) > 0.5)
				{
					return ((int)d - 1);
				}
				else
				{
					return ((int)d);
				}
			}
		}

		/// <summary>
		/// Same body as RoundDouble: it takes a double and returns an int.
		/// </summary>
		public static int RoundLong(double d)
		{
			if (d > 0)
			{
				if ((d - (int)d) > 0.5)
				{
					return ((int)d + 1);
				}
				else
				{
					return ((int)d);
				}
			}
			else
			{
				if (((-d) - (int)(-d)) > 0.5)
				{
					return ((int)d - 1);
				}
				else
				{
					return ((int)d);
				}
			}
		}

		// convert a float to an unsigned long, by rounding it to the nearest integer any negative values are converted to 0.
		public static uint RoundFloatToUnsignedLong(float f)
		{
			// Rounds with the same half-toward-zero rule as Round, then clamps to zero. For
			// example -3.7 gives 0, 0.5 gives 0 and 2.6 gives 3.
			int ui;

			// round f
			if (f > 0)
			{
				if ((f - (int)f) > 0.5f)
				{
					ui = ((int)f + 1);
				}
				else
				{
					ui = ((int)f);
				}
			}
			else
			{
				if (((-f) - (int)(-f)) > 0.5f)
				{
					ui = ((int)f - 1);
				}
				else
				{
					ui = ((int)f);
				}
			}

			// now keep it non-negative
			if (ui <= 0)
			{
				return(0);
			}

			return(((uint)ui));
		}

		// this function gets the sign +ve = 1, -ve = -1, 0 = 0
		public static int GetSignFloat(float value)
		{
			if (value < 0f)
			{
				return(-1);
			}
			else if (value > 0f)
			{
				return(1);
			}
			return(0);
		}
		public static bool SameSignFloat(float f1, float f2)
		{
			// Zero matches either sign: (0, -5) and (0, 5) both return true. Only a strictly
			// positive and a strictly negative pair return false.
			if (f1 <= 0f && f2 <= 0f)
			{
				return(true);
			}
			if (f1 >= 0f && f2 >= 0f)
			{
				return(true);
			}
			return (false);
		}



		public static void Swap(ref float f1, ref float f2)
		{
			float temp;
			temp=f1;
			f1=f2;
			f2=temp;
		}

		#region Range Traversal MIN - MAX

		// is the value within the range?
		public static bool IsInRange(int num, int min, int maxPlusOne)
		{
			// Half-open test: min is included and maxPlusOne is excluded. So (4, 0, 5) is true and
			// (5, 0, 5) is false.
			if (num >= min && num < maxPlusOne)
			{
				return true;
			}
			return false;
		}

		// GoToPreviousInRange
		public static void GoToPreviousInRange(ref int traverse, int numItems, bool loop)
		{
			// Steps back one item. At 0 it either wraps to numItems-1 or stays at 0. With numItems
			// 0 and loop set, the wrap gives -1, which is clamped back to 0.
			if (traverse > 0)
			{
				// can go back
				traverse--;
			}
			else
			{
				if (loop)
				{
					traverse = numItems-1;
					if (traverse < 0)
					{
						traverse = 0;
					}
				}
				else
				{
					traverse = 0;
				}
			}
		}

		/// <summary>
		/// Steps forward one item. An index at or past the last item either wraps to 0 or is pulled
		/// back to numItems-1. For example traverse 10 with numItems 5 and no loop gives 4; an
		/// empty range gives 0.
		/// </summary>
		public static void GoToNextInRange(ref int traverse, int numItems, bool loop)
		{
			if (traverse < numItems-1)
			{
				// can go on
				traverse++;
			}
			else
			{
				// can't go on
				if (loop)
				{
					traverse = 0;
					return;
				}
				else
				{
					// stay at the end
					traverse = numItems-1;
					if (traverse < 0)
					{
						traverse = 0;
					}
				}
				return;
			}
		}

		public static void GoToNextOrPreviousInRange(ref int traverse, int numItems, bool next, bool loop)
		{
			if (next)
			{
				GoToNextInRange(ref traverse, numItems, loop);
			}
			else
			{
				GoToPreviousInRange(ref traverse, numItems, loop);
			}
		}

		#endregion // Range Traversal MIN - MAX

		#region Truncation

		#region Truncate Float

		/// <summary>
		/// Scales by 1000, rounds with the half-toward-zero Round, then scales back. For example
		/// 1.23456 becomes 1.235. Any count other than 3 logs an error and returns f unchanged.
		/// </summary>
		public static float TruncateFloat(float f, int numDecimalPlaces)
		{
			if (numDecimalPlaces == 3)
			{
				f *= 1000f;
				f = (float)Round(f)/1000.0f;
			}
			else
			{
				Engine.Log.Error("Num decimal places = "+numDecimalPlaces.ToString()+" is not implemented yet");
			}

			return(f);
		}

		#endregion // Truncate Float

		#endregion // Truncation

		#region Clamp
		// input limits
		public static float Clamp(float val, float min, float max)
		{
			// The max check runs last, so when min > max the result is max. For example val 5 with
			// min 10 and max 0 becomes 10, then 0.
			if (val < min)
				val = min;
			if (val > max)
				val = max;
			return (val);
		}
		public static int Clamp(int val, int min, int max)
		{
			if (val < min)
				val = min;
			if (val > max)
				val = max;
			return (val);
		}
		#endregion // Clamp
		#region MidPoint
		public static float MidPoint(float a, float p)
		{
			// Halfway between a and p, computed as a plus half the gap. For example a 2 and p 8
			// gives 5.
			return (float)(a + ((p - a) / 2f));
		}
		#endregion // Midpoint

		#region LogarithmicValueRangeZeroToOne

		// v = incoming value, exponential scale from 0 - 1
		public static float GetLogarithmicValueRangeZeroToOne(float v)
		{
			if (v == 0)
				return(v);
			if (v < 0)
			{
				Log.Warning("Value is negative.");
			}
			if (v > 1)
			{
				Log.Warning("Value is > 1.0.");
			}
			// Maps v through (e^v - 1)/(e - 1), so 0 maps to 0, 1 maps to 1 and 0.5 maps to about
			// 0.378. Out-of-range input only logs a warning and is still computed.
			return((float)((System.Math.Exp(v)-1)/1.7182817459106445));
		}
		public static float GetDoubleLogarithmicValueRangeZeroToOne(float v)
		{
			// Applies the curve twice, so 0.5 maps to about 0.27 while the endpoints 0 and 1 stay
			// fixed.
			return(GetLogarithmicValueRangeZeroToOne(GetLogarithmicValueRangeZeroToOne(v)));
		}

		#endregion // LogarithmicValueRangeZeroToOne

		/// <summary>
		/// The normal is the cross product (v2-v1) × (v3-v1), so the point order sets which way the
		/// plane faces. D is chosen so that v1 satisfies the equation. Three collinear points give
		/// a zero normal.
		/// </summary>
		public static void GetPlaneFromThreePoints(in Vector3 v1, in Vector3 v2, in Vector3 v3, out Plane plane)
		{
			float x21 = v2.X-v1.X;
			float y21 = v2.Y-v1.Y;
			float z21 = v2.Z-v1.Z;

			float x31 = v3.X-v1.X;
			float y31 = v3.Y-v1.Y;
			float z31 = v3.Z-v1.Z;

			float a = y21*z31 - y31*z21;
			float b = -(x21*z31 - x31*z21);
			float c = x21*y31 - x31*y21;
			plane.A = a;
			plane.B = b;
			plane.C = c;
			plane.D = -(v1.X*a + v1.Y*b + v1.Z*c);
		}

		/// <summary>
		/// Divides all four coefficients by the normal's length, so that GetPlanePointDotProduct
		/// then returns a signed distance. A zero-length normal leaves the plane as it was.
		/// </summary>
		public static void NormalisePlane(ref Plane plane)
		{
			// normalise the plane by the magnitude

			double mag = (plane.A * plane.A) + (plane.B * plane.B) + (plane.C * plane.C);
			mag = System.Math.Sqrt(mag);
			if (mag != 0)
			{
				plane.A = (float)(plane.A / mag);
				plane.B = (float)(plane.B / mag);
				plane.C = (float)(plane.C / mag);
				plane.D = (float)(plane.D / mag);
			}
		}

		public static void GetPlaneNormal(in Plane plane, out Vector3 normal)
		{
			normal.X = plane.A;
			normal.Y = plane.B;
			normal.Z = plane.C;
			normal.Normalize();
		}

		/// <summary>
		/// Gives zero on the plane, positive on the side the normal points to and negative behind
		/// it. The value is a true distance only after NormalisePlane.
		/// </summary>
		public static float GetPlanePointDotProduct(in Plane plane, in Vector3 point)
		{
			// NOTE: this dp will be negative if the plane is facing away!
			return(plane.A*point.X + plane.B*point.Y + plane.C*point.Z + plane.D);
		}

		/// <summary>
		/// The sign of the result tells the side of the infinite line a→b, and zero means the point
		/// is on it. For example a (0,0), b (1,0) and p (0,1) give +1, so positive is to the left
		/// when the Y axis points up.
		/// </summary>
		public static float GetSideOfLineAPointIsOn2D(float px, float py, float ax, float ay, float bx, float by)
		{
			return((ay-by)*px + (bx-ax)*py + (ax*by - bx*ay));
		}

		public static float GetSideOfLineAPointIsOn2D(in Vector2 p, in Vector2 a, in Vector2 b)
		{
			return ((a.Y - b.Y) * p.X + (b.X - a.X) * p.Y + (a.X * b.Y - b.X * a.Y));
		}

		public static float GetDistanceAndSideOfPointFromLine2D(in Vector2 p, in Vector2 a, in Vector2 b)
		{
			// Dividing the side value by the length of a→b turns it into a signed perpendicular
			// distance. When a equals b, the length is zero, so the raw side value is scaled by a
			// fixed factor instead of divided.
			float res = GetSideOfLineAPointIsOn2D(p, a, b);
			float dist = (float)System.Math.Sqrt((b.X - a.X)*(b.X - a.X) + (b.Y - a.Y)*(b.Y - a.Y));
			if (dist == 0)
			{
				return (res * 100000.0f);
			}
			return (res / dist);
		}

		#region Is a Point in a Triangle?

		/// <summary>
		/// Both points are measured from a. Each offset is crossed with the line direction, and the
		/// two cross products point the same way exactly when the points share a side. A zero dot
		/// product, such as a point lying on the line, counts as the same side.
		/// </summary>
		public static bool ArePointsOnSameSideOfLine(in Vector3 p1, in Vector3 p2, in Vector3 a, in Vector3 b)
		{
			// get the numeric position of the 2 points, if they are the same side of the line, then done
			// construct vectors
			Vector3 cp1, cp2;
			Vector3 d, d1, d2;

			d = new Vector3(b.X - a.X, b.Y - a.Y, b.Z - a.Z);
			d1 = new Vector3(p1.X - a.X, p1.Y - a.Y, p1.Z - a.Z);
			d2 = new Vector3(p2.X - a.X, p2.Y - a.Y, p2.Z - a.Z);

			GetVectorCrossProduct(out cp1, d, d1);
			GetVectorCrossProduct(out cp2, d, d2);

			if (Math.DotProduct(cp1, cp2) >= 0.0f)
			{
				return (true);
			}
			return (false);
		}

		/// <summary>
		/// Runs one same-side test per edge, each pairing p with the vertex opposite that edge, and
		/// stops at the first failure. Points on an edge pass.
		/// </summary>
		public static bool IsPointInTriangle(in Vector3 p, in Vector3 a, in Vector3 b, in Vector3 c)
		{
			// a-b-c is the triangle, will say the p is in it too if it's on the edge

			// p is in the ABC triangle if:
			// 1. p and a are on the same side of the BC line
			// 2. p and b are on the same side of the AC line
			// 3. p and c are on the same side of the AB line

			if (ArePointsOnSameSideOfLine(p, a, b, c))
			{
				if (ArePointsOnSameSideOfLine(p, b, a, c))
				{
					if (ArePointsOnSameSideOfLine(p, c, a, b))
					{
						// all means p is in the triangle
						return (true);
					}
				}
			}
			return (false);
		}

		#endregion // Is a Point in a Triangle?
		#region Angle Calcs

		// GetAngleFromDirection returns 0 -> PI2
		public static float GetAngleBetweenTwoPoints(float x1, float y1, float x2, float y2)
		{
			// Direction from the first point to the second, returned in [0, 2π).
			return (Math.GetAngleFromDirection((x2 - x1), (y2 - y1)));
		}

		// returns the angle of the direction in the range 0 -> 2PI
		public static float GetAngleFromDirection(float dx, float dy)
		{
			float ang;
			// The axis cases are handled without Atan, which avoids dividing by zero. A zero
			// vector gives angle 0.
			if (dx == 0)
			{
				if (dy == 0)
				{
					ang=0;
				}
				else
				{
					if (dy > 0)
					{
						ang=Math.HalfPi;
					}
					else
					{
						ang=Math.OneAndAHalfPi;
					}
				}
			}
			else
			{				
				if (dy == 0)
				{
					if (dx > 0)
					{
						ang=0;
					}
					else
					{
						ang=Math.Pi;
					}
				}
				else
				{
					if (dx < 0)
					{
						// Atan only returns angles in (-π/2, π/2), so negative dx adds π. For
						// example dx -1 and dy -1 give π/4 + π = 5π/4. In the fourth quadrant 2π
						// is added instead.
						ang=(float)System.Math.Atan(dy/dx) + Math.Pi;
					}
					else
					{
						if (dy < 0)
						{
							ang=(float)System.Math.Atan(dy/dx) + Math.TwicePi;
						}
						else
						{
							ang=(float)System.Math.Atan(dy/dx);
						}
					}
				}
			}

			// Float rounding can land an angle exactly on 2π, so the result is wrapped into [0,
			// 2π).
			while (ang < 0f)
			{
				ang += Math.TwicePi;
			}	

			while (ang >= Math.TwicePi)
			{
				ang -= Math.TwicePi;
			}

			return (ang);
		}
		#endregion // Angle Calcs


		private static Vector3 CROSS(in Vector3 a, in Vector3 b)
		{
			return (new Vector3(a.Y * b.Z - a.Z * b.Y,
								a.Z * b.X - a.X * b.Z,
								a.X * b.Y - a.Y * b.X));
		}
		private static float DOT(in Vector3 a, in Vector3 b)
		{
			return (a.X * b.X + a.Y * b.Y + a.Z * b.Z);
		}
		private static Vector3 SUB(in Vector3 a, in Vector3 b)
		{
			return (new Vector3 (a.X - b.X,
								 a.Y - b.Y,
								 a.Z - b.Z));
		}
		/// <summary>
		/// Casts a ray from orig along dir against triangle v1-v2-v3. u and v are barycentric
		/// weights for v2 and v3. t is measured in multiples of dir and is returned without a range
		/// check. A determinant within EPSILON of zero means dir lies in the triangle's plane, and
		/// the test reports a miss.
		/// </summary>
		public static bool DoesLineIntersectTriangle(in Vector3 orig, in Vector3 dir, in Vector3 v1, in Vector3 v2, in Vector3 v3, out float t, out float u, out float v)
		{
			t=0;
			u=0;
			v=0;
			Vector3 edge1, edge2, tvec, pvec, qvec;
			float det, inverse_det;
			edge1 = SUB(v2, v1);
			edge2 = SUB(v3, v1);
			pvec = CROSS(dir, edge2);
			det = DOT(edge1, pvec);
			if (det > -EPSILON && det < EPSILON) return false;
			inverse_det = 1.0f/det;
			tvec = SUB(orig, v1);
			u = DOT(tvec, pvec)*inverse_det;
			// A u outside [0,1] puts the hit outside the triangle, so the test exits before
			// computing v and t.
			if (u < 0.0 || u > 1.0) return false;
			qvec = CROSS(tvec, edge1);
			v = DOT(dir, qvec)*inverse_det;
			if (v < 0.0 || u + v > 1.0) return false;
			t = DOT(edge2, qvec) * inverse_det;
			return true;
		}

		/// <summary>
		/// When the two angles are more than π apart across the 0/2π seam, the smaller one is
		/// lifted by 2π so the midpoint lands on the short arc. For example 6.11 and 0.17 become
		/// 6.11 and 6.45, whose mean of about 6.28 wraps to about 0.
		/// </summary>
		public static float Average2AngsRad(float ang1, float ang2)
		{
			if (ang1 >= Math.Pi && ang2 <= Math.Pi && (ang1-ang2) > Math.Pi)
			{
				ang2 += Math.TwicePi;
			}
			else if (ang2 >= Math.Pi && ang1 <= Math.Pi && (ang2-ang1) > Math.Pi)
			{
				ang1 += Math.TwicePi;
			}
			float ret = (((float)ang2 - (float)ang1) / 2.0f) + (float)ang1;

			while (ret < 0f)
			{
				ret += Math.TwicePi;
			}
			while (ret >= Math.TwicePi)
			{
				ret -= Math.TwicePi;
			}

			return (ret);
		}

		#region KeepAngle

		/// <summary>
		/// Loops add or subtract whole turns until the angle is in [0, 2π). Each pass moves by one
		/// turn, so very large inputs take many iterations.
		/// </summary>
		public static void KeepAngleBetween0AndTwoPi(ref float ang)
		{
			while (ang < 0f)
			{
				ang += Math.TwicePi;
			}	

			while (ang >= Math.TwicePi)
			{
				ang -= Math.TwicePi;
			}
		}

		/// <summary>
		/// Result range is [-π, π): exactly π maps to -π.
		/// </summary>
		public static void KeepAngleBetweenMinusPiAndPi(ref float ang)
		{
			while (ang < -Math.Pi)
			{
				ang += Math.TwicePi;
			}	

			while (ang >= Math.Pi)
			{
				ang -= Math.TwicePi;
			}
		}

		public static void KeepAngleBetween0And360(ref float ang)
		{
			while (ang < 0f)
			{
				ang += 360f;
			}	

			while (ang >= 360f)
			{
				ang -= 360f;
			}
		}

		/// <summary>
		/// Degree version of the half-open range: 180 maps to -180.
		/// </summary>
		public static void KeepAngleBetweenMinus180And180(ref float ang)
		{
			while (ang < -180f)
			{
				ang += 360f;
			}	
			
			while (ang >= 180f)
			{
				ang -= 360f;
			}
		}

		public static void KeepBetween0And1(ref float f)
		{
			if (f<0)
			{
				f=0;
			}
			if (f>1)
			{
				f=1;
			}
		}

		public static void KeepBetweenLimits(ref float f, float minValue, float maxValue)
		{
			// sets f between minValue and maxValue
			if (f<minValue)
			{
				f=minValue;
			}
			if (f>maxValue)
			{
				f=maxValue;
			}
		}

		#endregion // KeepAngle
		#region Angle Difference Traversal and Interpolation

		/// <summary>
		/// Returns a - b adjusted by one turn into roughly (-π, π], the short way round when both
		/// inputs are within one turn. For example a 0.1 and b 6.2 give a diff of -6.1, and adding
		/// 2π gives about 0.18.
		/// </summary>
		public static float GetDifferenceBetweenAnglesCenterPiRad(float a, float b)
		{
			// give radian difference between the 2 angles

			float diff = a - b;
			if (Fabs(diff) < Pi)
			{
				return (diff);
			}
			else
			{
				if (diff >= Pi)
				{
					return (a-TwicePi-b);
				}
				else
				{
					return (a+TwicePi-b);
				}
			}
		}


		public static void ConvertCartesianToPolar(float x, float y, out double angleRad, out double radius)
		{
			radius = System.Math.Sqrt(x * x + y * y);
			// Atan2 returns (-π, π], unlike GetAngleFromDirection, which returns [0, 2π).
			angleRad = System.Math.Atan2(y, x);
		}

		public static void ConvertPolarToCartesian(double angleRad, double radius, out float x, out float y)
		{
			x = (float)(radius * System.Math.Cos(angleRad));
			y = (float)(radius * System.Math.Sin(angleRad));
		}

		#region min/max variables

		/// <summary>
		/// A component counts as active when it is not both zero and Min &lt;= Max. The first
		/// active component returns true; an inverted range such as (5, 1) is ignored.
		/// </summary>
		public static bool CheckIfRange3VarActive(in Range3Var rv)
		{
			if ((rv.R0.Min != 0 || rv.R0.Max != 0) && rv.R0.Min <= rv.R0.Max)
			{
				return(true);
			}
			else if ((rv.R1.Min != 0 || rv.R1.Max != 0) && rv.R1.Min <= rv.R1.Max)
			{
				return(true);
			}
			else if ((rv.R2.Min != 0 || rv.R2.Max != 0) && rv.R2.Min <= rv.R2.Max)
			{
				return(true);
			}
			return(false);
		}

		public static Vector3 GetVector3FromRandRange3Var(in Range3Var rv)
		{
			// creates a random value between the ranges
			return (new Vector3(Misc.RandRangeFloat(rv.R0.Min, rv.R0.Max, false), Misc.RandRangeFloat(rv.R1.Min, rv.R1.Max, false), Misc.RandRangeFloat(rv.R2.Min, rv.R2.Max, false)));
		}

		#endregion // min/max variables

		// Interpolation
		public static float InterpolateTwoAnglesRad(float start, float end, float perc)
		{
			// Both ends are wrapped into [-π, π) before the shortest signed arc is taken.
			if (start == end)
			{
				return(start);
			}

			// make values valid
			Math.KeepAngleBetweenMinusPiAndPi(ref start);
			Math.KeepAngleBetweenMinusPiAndPi(ref end);

			// interpolate along the shortest arc from start to end

			float dif = GetDifferenceBetweenAnglesCenterPiRad(end, start);
			// For example start 3.0 and end -3.0 give a difference of about 0.283 rather than -6.
			// At perc 0.5 that reaches about 3.14, which the final wrap turns into -π.
			float angle=start+(dif*perc);

			// missed range check
			Math.KeepAngleBetweenMinusPiAndPi(ref angle);

			return(angle);
		}
		public static float InterpolateTwoFloats(float start, float end, float perc)
		{
			if (start == end)
			{
				return(start);
			}

			// perc is not clamped, so values outside 0..1 extrapolate past either end.
			return(start + (end - start) * perc);
		}
		public static Vector2 GetPointAlongLine(in Vector2 start, in Vector2 end, float perc)
		{
			if (start == end)
			{
				return(start);
			}

			return(start + (end - start) * perc);
		}
		public static Vector3 GetPointAlongLine(in Vector3 start, in Vector3 end, float perc)
		{
			if (start == end)
			{
				return(start);
			}

			return(start + (end - start) * perc);
		}

		// Colour Support
		public static ColourRGBA InterpolateTwoColourRGBAs(in ColourRGBA start, in ColourRGBA end, float perc)
		{
			if (start == end)
			{
				return(start);
			}

			// Each of the four channels is interpolated on its own. Like the other interpolators,
			// perc is not clamped.
			float RDif = end.R-start.R;
			float GDif = end.G-start.G;
			float BDif = end.B-start.B;
			float ADif = end.A-start.A;

			float r=RDif*perc;
			float g=GDif*perc;
			float b=BDif*perc;
			float a=ADif*perc;

			return(new ColourRGBA(r + start.R, g + start.G, b + start.B, a + start.A));
		}

		public static Dimension InterpolateTwoDimensions(in Dimension start, in Dimension end, float perc)
		{
			// Position and size (X, Y, W, H) are each interpolated independently.
			return(new Dimension(InterpolateTwoFloats(start.X, end.X, perc), InterpolateTwoFloats(start.Y, end.Y, perc),
				InterpolateTwoFloats(start.W, end.W, perc), InterpolateTwoFloats(start.H, end.H, perc)));
		}

		#endregion // Angle Difference Traversal and Interpolation
		#region Power of 2

		// Given a max size allowed returns the closest ^2 value of the size, function created for GPU textures.
		public  static uint GetClosestPowerOf2Max(uint num)
		{
			// Doubles until reaching num, giving the smallest power of two not below it. For
			// example 200 gives 256, and 0 or 1 give 1.
			uint res = 1;
			while (res < num)
				res <<= 1;
			return res;
		} 

		public static int PowerOfTwoCeiling(int x)
		{
			if (x < 2)
			{
				return(1);  // 2^0
			}
			else
			{
				// Uses log2 of x-1 so that exact powers keep their value. For example 200 gives
				// log2(199) ≈ 7.64, +1 → 8, so 256. And 256 gives log2(255) ≈ 7.99, +1 → 8, so
				// 256.
				return((int)System.Math.Pow(2, (int)(System.Math.Log((double)x-1, 2) + 1)));
			}
		}
		public static int PowerOfTwoFloor(int x)
		{
			if (x < 1)
			{
				return(1);
			}
			else
			{
				// For example 200 gives log2(200) ≈ 7.64, truncated to 7, so 128. Zero and
				// negatives return 1.
				return((int)System.Math.Pow(2, (int)(System.Math.Log((double)x, 2))));
			}
		}
		// given any number it gets the nearest ^2
		public static int PowerOfTwoNear(int x)
		{
			int xC = PowerOfTwoCeiling(x);
			int xF = PowerOfTwoFloor(x);
			int absC = System.Math.Abs(x - xC);
			int absF = System.Math.Abs(x - xF);
			// A tie goes to the floor. For example 192 is 64 from both 128 and 256, so it returns
			// 128; 200 is closer to 256.
			if (absC < absF)
			{
				return(xC);
			}
			return(xF);
		}

		public static int PowerOfTwoNearOrCeiling(int x, int minSizeToNear)
		{
			// useful for texture size as it will create a best fitting texture,but if x is too small it will keep it bigger to avoid cutting corners of goodness off edges.
			if (x >= minSizeToNear)
			{
				return(PowerOfTwoNear(x));
			}
			// Values below minSizeToNear always round up, so a small size is never shrunk by
			// rounding.
			return(PowerOfTwoCeiling(x));
		}

		public static bool IsPowerOfTwo(int x)
		{
			// Since Near returns 1 for 0 and for negatives, those inputs report false.
			if (x == PowerOfTwoNear(x))
			{
				return (true);
			}
			return (false);
		}

		// for surfaces - each of w and h is converted to its own ^2 value
		// e.g. 200x200 will result in 256x256 with the ceiling version
		public static ISize PowerOfTwoCeiling(in ISize s)
		{
			// Width and height are rounded independently, so 200×60 becomes 256×64.
			return (new ISize(Math.PowerOfTwoCeiling(s.W), Math.PowerOfTwoCeiling(s.H)));
		}
		public static ISize PowerOfTwoFloor(in ISize s)
		{
			return (new ISize(Math.PowerOfTwoFloor(s.W), Math.PowerOfTwoFloor(s.H)));
		}
		public static ISize PowerOfTwoNear(in ISize s)
		{
			return (new ISize(Math.PowerOfTwoNear(s.W), Math.PowerOfTwoNear(s.H)));
		}
		public static ISize PowerOfTwoNearOrCeiling(in ISize s, int minSizeToNear)
		{
			return (new ISize(Math.PowerOfTwoNearOrCeiling(s.W, minSizeToNear), Math.PowerOfTwoNearOrCeiling(s.H, minSizeToNear)));
		}
		public static bool IsPowerOfTwo(in ISize s)
		{
			if (s.W == Math.PowerOfTwoNear(s.W) && s.H == Math.PowerOfTwoNear(s.H))
			{
				return (true);
			}
			return (false);
		}
		#endregion // Power of 2

		#region Dimension tests

		/// <summary>
		/// The area is half-open: the left and top edges are inside, the right and bottom edges
		/// (X+W, Y+H) are outside.
		/// </summary>
		public static bool IsPointInArea(in Vector2 p, in Dimension area)
		{
			if (p.X >= area.X && p.X < (area.X + area.W) && p.Y >= area.Y && p.Y < (area.Y + area.H))
			{
				return(true);
			}
			return(false);
		}
		public static bool IsPointInArea(float x, float y, in Dimension area)
		{
			if (x >= area.X && x < (area.X+area.W) && y >= area.Y && y < (area.Y+area.H))
			{
				return(true);
			}
			return(false);
		}

		#endregion // Dimension tests
	}
}

/*
 * Holds the engine's shared helpers: random numbers built on Utilities.RandomNumber, float
 * comparison, stepping vectors, colours and floats toward targets, 2D line-side tests and
 * power-of-two rounding. It also has per-frame animation helpers that read a Program's
 * _currentTime and _fpsInverse each time they are ticked, so callers must tick them once per frame
 * for their rates to hold. File polling runs either from a caller's Tick or on a
 * System.Timers.Timer. Static popup state lets a closing program show one message only after
 * Program.Exit has run. It ends with line reading, byte-size, version, filename and email-text
 * helpers.
 */
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using NVector3 = Microsoft.Xna.Framework.Vector3;
using NVector4 = Microsoft.Xna.Framework.Vector4;
using System.IO;

namespace Engine
{
	public static class Misc
	{
		#region VectorFunctions

		/// <summary>
		/// Returns a value in steps chosen by the size of num. The step is 1e-6 below 0.01, 1e-5
		/// below 0.1, 1e-4 below 1, 1e-3 below 10, 0.01 below 100 and 1 above that. For example,
		/// num 25 gives val 2500 and (RandomNumber() % 2500) * 0.01. A negative num is made
		/// positive first. A num too small to give a non-zero val, such as 5e-7, returns 0. With
		/// sign set, the result is negated on an even draw.
		/// </summary>
		public static float RandFloat( float num, bool sign = false )
		{
			int val;
			float ret = 0f;

			if( num < 0f ) { num = -num; }

			if( num < 0.01f )
			{
				val = (int)( num * 1000000f );
				if( val == 0 )
					return ( 0 );

				ret = (float)( ( Utilities.RandomNumber() % val ) * 0.000001f );
			}
			else if( num < 0.1f )
			{
				val = (int)( num * 100000f );
				if( val == 0 )
					return ( 0 );

				ret = (float)( ( Utilities.RandomNumber() % val ) * 0.00001f );
			}
			else if( num < 1f )
			{
				val = (int)( num * 10000f );
				if( val == 0 )
					return ( 0 );

				ret = (float)( Utilities.RandomNumber() % val ) * 0.0001f;
			}
			else if( num < 10f )
			{
				val = (int)( num * 1000f );
				if( val == 0 )
					return ( 0 );

				ret = (float)( Utilities.RandomNumber() % val ) * 0.001f;
			}
			else if( num < 100f )
			{
				val = (int)( num * 100f );
				if( val == 0 )
					return ( 0 );

				ret = (float)( Utilities.RandomNumber() % val ) * 0.01f;
			}
			else
			{
				val = (int)( num );
				if( val == 0 )
					return ( 0 );

				ret = (float)( Utilities.RandomNumber() % val );
			}

			// This check only logs. The value is still returned if it falls outside [0, num).
			if( ret < 0f || ret >= num ) { Log.Error( "Function not working properly" ); }

			if( sign && Utilities.RandomNumber() % 2 == 0 )
				ret = -ret;

			return ret;
		}

		/// <summary>
		/// Goes through RandFloat, so the result has float precision and the same step sizes.
		/// </summary>
		public static double RandDouble( double num, bool sign = false )
		{
			return ( RandFloat( (float)num, sign ) );
		}

		public static int RandSign()
		{
			if( ( Utilities.RandomNumber() % 2 ) == 0 ) { return -1; }
			else { return 1; }
		}

		/// <summary>
		/// Returns false only when the remainder modulo chance + 1 is zero. A chance of 1 therefore
		/// gives true on odd draws. Other callers in this file use RandChance(1) as a coin flip.
		/// </summary>
		public static bool RandChance( int chance )
		{
			if( chance < 1 )
				return false;

			if( ( Utilities.RandomNumber() % ( chance + 1 ) ) > 0 )
				return true;

			return false;
		}

		/// <summary>Rand 1 in n chances.</summary>
		public static bool Rand1InN( int num )
		{
			// Returns true when the draw divides evenly by num. Any num of 1 or less always
			// returns true.
			if( num <= 1 )
				return true;

			if( ( Utilities.RandomNumber() % num ) == 0 )
				return true;

			return false;
		}

		/// <summary>
		/// Does not inclue the max
		/// </summary>
		public static float RandRangeFloat( float min, float max, bool sign = false )
		{
			// When the range is empty or inverted (min >= max), returns min unchanged, or min with
			// a random sign when sign is set.
			if( min >= max )
			{
				if( sign )
				{
					if( RandChance( 1 ) ) { return min; }
					else { return -min; }
				}
				else
				{
					return min;
				}
			}

			// The step size comes from the width max - min, not from min or max. A 0.5-wide range
			// starting at 100 still moves in 0.0001 steps.
			float ret = RandFloat( ( max - min ) ) + min;

			// The sign flip applies to the whole result, so a range of [2, 5) can also give values
			// in (-5, -2].
			if( sign && RandChance( 1 ) )
				ret = -ret;

			return ret;
		}
		public static double RandRangeDouble( double min, double max, bool sign = false )
		{
			if( min >= max )
			{
				if( sign )
				{
					if( RandChance( 1 ) ) { return min; }
					else { return -min; }
				}
				else
				{
					return min;
				}
			}

			// Same shape as RandRangeFloat, but RandDouble narrows the width to float.
			double ret = RandDouble( ( max - min ) ) + min;

			if( sign && RandChance( 1 ) )
				ret = -ret;

			return ret;
		}

		/// <summary>
		/// Does not inclue the max
		/// </summary>
		public static int RandRangeInt( int min, int max, bool sign = false )
		{
			if( min >= max )
			{
				if( sign )
				{
					if( RandChance( 1 ) ) { return min; }
					else { return -min; }
				}
				else
				{
					return min;
				}
			}

			// Picks from min up to max - 1 using the remainder of the draw modulo the range width.
			int ret = ( Utilities.RandomNumber() % ( max - min ) ) + min;

			if( sign && RandChance( 1 ) )
				ret = -ret;

			return ret;
		}

		/// <summary> Does not include the max </summary>
		public static uint RandRangeULong( uint min, uint max )
		{
			// An inverted or equal range returns min. There is no sign option for this unsigned
			// type.
			if( min >= max )
			{
				return min;
			}

			uint range = max - min;
			if( range == 0 )
				return min;

			return (uint)( min + ( Utilities.RandomNumber() % range ) );
		}

		public static bool FloatsAreNearlyEqual( float f1, float f2 )
		{
			// Returns true for exactly equal values or for a relative difference under 0.001. The
			// difference is divided by f2, or by f1 when f2 is zero. For example, f1 = 1000 and f2
			// = 1000.5 gives about 0.0005, so the result is true.
			if( Math.FloatsAreEqual( f1, f2 ) )
				return true;

			float diff;

			if( f2 != 0f )
				diff = ( f2 - f1 ) / f2;
			else if( f1 != 0f )
				diff = ( f2 - f1 ) / f1;
			else
				return true;

			if( diff < 0f )
				diff = -diff;

			if( diff < 0.001 ) { return true; }

			return false;
		}

		/// <summary>
		/// Same test as FloatsAreNearlyEqual, with a 10% tolerance: 90 and 100 give 0.1, which
		/// fails, while 91 and 100 pass.
		/// </summary>
		public static bool FloatsAreQuiteNearlyEqual( float f1, float f2 )
		{
			if( Math.FloatsAreEqual( f1, f2 ) )
				return true;

			float diff;

			if( f2 != 0f )
				diff = ( f2 - f1 ) / f2;
			else if( f1 != 0f )
				diff = ( f2 - f1 ) / f1;
			else
				return true;

			if( diff < 0f )
				diff = -diff;

			if( diff < 0.1 ) { return true; }

			return false;
		}

		/// <summary>
		/// Moves cur toward des so that the largest single-axis gap shrinks by at most speed. This
		/// caps movement per axis, not along the straight-line distance. For example, cur (0,0,0),
		/// des (10,5,0) and speed 2 give factor 0.2 and a new cur of (2,1,0), and the method
		/// returns false. amountDone is the share of the remaining gap covered by this call, not of
		/// the whole trip.
		/// </summary>
		public static bool MoveVectorAtSpeed( ref NVector3 cur, in NVector3 des, float speed, out float amountDone )
		{
			amountDone = 0f;

			NVector3 diff;
			diff.X = des.X - cur.X;
			NVector3 absDiff;
			absDiff.X = Math.Fabs( diff.X );
			diff.Y = des.Y - cur.Y;
			absDiff.Y = Math.Fabs( diff.Y );
			diff.Z = des.Z - cur.Z;
			absDiff.Z = Math.Fabs( diff.Z );

			float highestVal;

			// Get highest val for speed
			if( absDiff.X > absDiff.Y ) { highestVal = absDiff.X; }
			else { highestVal = absDiff.Y; }

			if( absDiff.Z > highestVal ) { highestVal = absDiff.Z; }

			// Already at the target: returns true, leaves cur untouched and leaves amountDone at
			// 0.
			if( Math.FloatsAreEqual( highestVal, 0f ) )
				return true;

			float factor;

			// When the largest gap is below speed, factor 1 snaps cur exactly onto des, and that
			// is what makes the method return true.
			if( highestVal >= speed )
				factor = speed / highestVal;
			else
				factor = 1f;

			cur.X += diff.X * factor;
			cur.Y += diff.Y * factor;
			cur.Z += diff.Z * factor;

			amountDone = factor;

			if( Math.FloatsAreEqual( factor, 1f ) )
				return true;

			return false;
		}

		/// <summary>
		/// Same stepping as MoveVectorAtSpeed, but reports arrival early. With percOk 0.1, it
		/// returns true once a step covers at least 90% of the remaining gap, and cur may still be
		/// short of des.
		/// </summary>
		public static bool MoveVectorAtSpeed2( ref NVector3 cur, NVector3 des, float speed, float percOk )
		{
			NVector3 diff;
			diff.X = des.X - cur.X;
			NVector3 absDiff;
			absDiff.X = Math.Fabs( diff.X );
			diff.Y = des.Y - cur.Y;
			absDiff.Y = Math.Fabs( diff.Y );
			diff.Z = des.Z - cur.Z;
			absDiff.Z = Math.Fabs( diff.Z );

			float highestVal;

			// Get highest val for speed
			if( absDiff.X > absDiff.Y ) { highestVal = absDiff.X; }
			else { highestVal = absDiff.Y; }

			if( absDiff.Z > highestVal ) { highestVal = absDiff.Z; }

			if( Math.FloatsAreEqual( highestVal, 0f ) )
				return true;

			float factor;

			if( highestVal >= speed )
				factor = speed / highestVal;
			else
				factor = 1f;

			cur.X += diff.X * factor;
			cur.Y += diff.Y * factor;
			cur.Z += diff.Z * factor;

			if( factor >= ( 1f - percOk ) )
				return true;

			return false;
		}

		/// <summary>
		/// The 2D form of MoveVectorAtSpeed with no amountDone output. Arrival is still the step
		/// where the largest of the X or Y gaps falls below speed.
		/// </summary>
		public static bool MoveVectorAtSpeed2D( ref Vector2 cur, Vector2 des, float speed )
		{
			Vector2 diff;
			diff.X = des.X - cur.X;
			Vector2 absDiff;
			absDiff.X = Math.Fabs( diff.X );
			diff.Y = des.Y - cur.Y;
			absDiff.Y = Math.Fabs( diff.Y );

			float highestVal;

			// Get highest val for speed
			if( absDiff.X > absDiff.Y ) { highestVal = absDiff.X; }
			else { highestVal = absDiff.Y; }

			if( Math.FloatsAreEqual( highestVal, 0f ) )
				return true;

			float factor;

			if( highestVal >= speed )
				factor = speed / highestVal;
			else
				factor = 1f;

			cur.X += diff.X * factor;
			cur.Y += diff.Y * factor;

			if( Math.FloatsAreEqual( factor, 1f ) )
				return true;

			return false;
		}

		/// <summary>
		/// MoveVectorAtSpeed extended to W. The largest of the four component gaps sets the step.
		/// </summary>
		public static bool MoveVectorAtSpeed4D( ref NVector4 cur, NVector4 des, float speed, out float amountDone )
		{
			amountDone = 0f;

			NVector4 diff;
			diff.X = des.X - cur.X;
			NVector4 absDiff;
			absDiff.X = Math.Fabs( diff.X );
			diff.Y = des.Y - cur.Y;
			absDiff.Y = Math.Fabs( diff.Y );
			diff.Z = des.Z - cur.Z;
			absDiff.Z = Math.Fabs( diff.Z );
			diff.W = des.W - cur.W;
			absDiff.W = Math.Fabs( diff.W );

			float highestVal;

			// Get highest val for speed
			if( absDiff.X > absDiff.Y ) { highestVal = absDiff.X; }
			else { highestVal = absDiff.Y; }

			if( absDiff.Z > highestVal ) { highestVal = absDiff.Z; }

			if( absDiff.W > highestVal ) { highestVal = absDiff.W; }

			if( Math.FloatsAreEqual( highestVal, 0f ) )
				return true;

			float factor;

			if( highestVal >= speed )
				factor = speed / highestVal;
			else
				factor = 1f;

			cur.X += diff.X * factor;
			cur.Y += diff.Y * factor;
			cur.Z += diff.Z * factor;
			cur.W += diff.W * factor;

			amountDone = factor;

			if( Math.FloatsAreEqual( factor, 1f ) )
				return true;

			return false;
		}

		/// <summary>
		/// Treats R, G, B and A as a 4D vector and steps them together, so all channels reach the
		/// target on the same call. The largest channel gap sets the step.
		/// </summary>
		public static bool MoveColourRGBAAtSpeed( ref ColourRGBA cur, ColourRGBA des, float speed, out float amountDone )
		{
			amountDone = 0f;

			NVector4 diff;
			diff.X = des.R - cur.R;
			NVector4 absDiff;
			absDiff.X = Math.Fabs( diff.X );
			diff.Y = des.G - cur.G;
			absDiff.Y = Math.Fabs( diff.Y );
			diff.Z = des.B - cur.B;
			absDiff.Z = Math.Fabs( diff.Z );
			diff.W = des.A - cur.A;
			absDiff.W = Math.Fabs( diff.W );

			float highestVal;

			// Get highest val for speed
			if( absDiff.X > absDiff.Y ) { highestVal = absDiff.X; }
			else { highestVal = absDiff.Y; }

			if( absDiff.Z > highestVal ) { highestVal = absDiff.Z; }

			if( absDiff.W > highestVal ) { highestVal = absDiff.W; }

			if( Math.FloatsAreEqual( highestVal, 0f ) )
				return true;

			float factor;

			if( highestVal >= speed )
				factor = speed / highestVal;
			else
				factor = 1f;

			cur.R += diff.X * factor;
			cur.G += diff.Y * factor;
			cur.B += diff.Z * factor;
			cur.A += diff.W * factor;
			// Clamp runs after the step and before arrival is judged, so the clamped colour is
			// what the caller keeps.
			cur.Clamp();

			amountDone = factor;

			if( Math.FloatsAreEqual( factor, 1f ) )
				return true;

			return false;
		}

		/// <summary>
		/// Moves source by speed toward dest, snapping onto dest on the step that reaches or passes
		/// it. The comparisons are exact, with no tolerance as used in
		/// ChangeVariableAtSpeedToDesiredAmount.
		/// </summary>
		public static bool MoveFloatAtSpeed( ref float source, float dest, float speed )
		{
			if( source < dest )
			{
				source += speed;
				if( source >= dest )
				{
					source = dest;
					return true;
				}
			}
			else if( source > dest )
			{
				source -= speed;
				if( source <= dest )
				{
					source = dest;
					return true;
				}
			}
			else
			{
				return true;
			}

			return false;
		}

		/// <summary> Inclusive </summary>
		public static void KeepInRangeFloat( ref float v, float min, float max )
		{
			// If min is greater than max, the second test wins and v ends at max. For example, v =
			// 5 with min 10 and max 0 becomes 0.
			if( v < min ) { v = min; }
			if( v > max ) { v = max; }
		}

		public static bool ChangeVariableAtSpeedToDesiredAmount( ref float v, float desired, float speed )
		{
			// Returns true once v is within Math.FloatsAreEqual tolerance of desired. Only an
			// overshoot is snapped; a step that lands within tolerance returns true without
			// setting v to desired exactly.
			if( Math.FloatsAreEqual( v, desired ) ) { return true; }

			if( v < desired )
			{
				v += speed;
				if( v > desired )
				{
					v = desired;
					return true;
				}
				else if( Math.FloatsAreEqual( v, desired ) ) { return true; }
			}
			else
			{
				v -= speed;
				if( v < desired )
				{
					v = desired;
					return true;
				}
				else if( Math.FloatsAreEqual( v, desired ) ) { return true; }
			}

			return false;
		}

		public static bool ChangeVariableAtSpeedToDesiredAmount( ref float v, float desired, float incSpeed, float decSpeed )
		{
			// Same as the single-speed overload, but incSpeed is used when rising and decSpeed
			// when falling.
			if( Math.FloatsAreEqual( v, desired ) ) { return true; }

			if( v < desired )
			{
				v += incSpeed;
				if( v > desired )
				{
					v = desired;
					return true;
				}
				else if( Math.FloatsAreEqual( v, desired ) ) { return true; }
			}
			else
			{
				v -= decSpeed;
				if( v < desired )
				{
					v = desired;
					return true;
				}
				else if( Math.FloatsAreEqual( v, desired ) ) { return true; }
			}

			return false;
		}

		/// <param name="timeRepeatVar">The variable to hold the amount of time that needs to pass to repeat the function</param>
		/// <param name="repeatTime">The amount of time to repeat the function</param>
		public static bool HasTimeRepeated( Program program, ref double timeRepeatVar, double repeatTime )
		{
			// Returns true once _currentTime reaches timeRepeatVar, then moves the deadline to the
			// current time plus repeatTime. A zero timeRepeatVar fires on the first call. Time
			// lost past the deadline is not made up, so a late check does not fire twice.
			if( ( program._currentTime ) < timeRepeatVar )
			{
				return false;
			}
			else
			{
				timeRepeatVar = program._currentTime + repeatTime;
				return true;
			}
		}

		/// <returns> Returns > 0 for left, < 0 for right and = 0 for it if exactly on the line (use Math.FloatsAreEqual())</returns>
		public static float GetSideOfLinePointIsOn2D( ref Vector2 p, ref Vector2 a, ref Vector2 b )
		{
			// Computes the 2D cross product of (b - a) with (a - p). Its sign depends on p's side
			// of the infinite line through a and b. For example, a = (0,0), b = (1,0) and p =
			// (0,1) give -1.
			return ( ( a.Y - p.Y ) * ( b.X - a.X ) - ( a.X - p.X ) * ( b.Y - a.Y ) );
		}

		/// <returns> Returns > 0 for left, < 0 for right and = 0 for it if exactly on the line (use Math.FloatsAreEqual())</returns>
		public static float GetSideOfLinePointIsOn2DXZ( ref NVector3 p, ref NVector3 a, ref NVector3 b )
		{
			// The same cross product as GetSideOfLinePointIsOn2D, using X and Z, for points on a
			// horizontal plane.
			return ( ( a.Z - p.Z ) * ( b.X - a.X ) - ( a.X - p.X ) * ( b.Z - a.Z ) );
		}

		/// <returns> Returns < 0 if p is outside the line, 0 if p is at either end of the line, >0 if within the line length.</returns>
		public static float GetSideOfLinePointIsOn2DPerp( ref Vector2 p, ref Vector2 a, ref Vector2 b )
		{
			// Computes the dot product of (p - a) with (b - a). It is positive when p is on b's
			// side of the line through a perpendicular to ab, negative on the other side, and zero
			// on that perpendicular.
			return ( ( p.X - a.X ) * ( b.X - a.X ) + ( p.Y - a.Y ) * ( b.Y - a.Y ) );
		}

		public static float GetSideOfLinePointIsOn2DPerpXZ( ref NVector3 p, ref NVector3 a, ref NVector3 b )
		{
			// The XZ-plane version of GetSideOfLinePointIsOn2DPerp.
			return ( ( p.X - a.X ) * ( b.X - a.X ) + ( p.Z - a.Z ) * ( b.Z - a.Z ) );
		}

		public static uint GetClosestPowerOf2( uint num )
		{
			// Up to 8192, each power is chosen when num is below 1.5 times it, so the result is
			// the nearest power: 5 gives 4, 6 gives 8, 11 gives 8 and 12 gives 16. Inputs 0 and 1
			// give 2.
			if( num < 2 ) { num = 2u; }
			else if( num < 6 ) { num = 4; }
			else if( num < 12 ) { num = 8; }
			else if( num < 24 ) { num = 16; }
			else if( num < 48 ) { num = 32; }
			else if( num < 96 ) { num = 64; }
			else if( num < 192 ) { num = 128; }
			else if( num < 384 ) { num = 256; }
			else if( num < 768 ) { num = 512; }
			else if( num < 1536 ) { num = 1024; }
			else if( num < 3072 ) { num = 2048; }
			else if( num < 6144 ) { num = 4096; }
			else if( num < 12288 ) { num = 8192; }
			else
			{
				// From 12288 up, the result rounds up instead, to the first power of two at or
				// above num. For example, 12288 gives 16384 and 20000 gives 32768.
				uint i = 1u;
				while( i < num )
				{
					i <<= 1;
				}

				return i;
			}

			return num;
		}
		#endregion

		#region GeneralEffectFunctions

		public static bool BounceVariable( ref float v, ref sbyte dir, float min, float max, float speed )
		{
			// dir is expected to be +1 or -1 and scales the step. A dir of 0 leaves v unchanged
			// and never bounces.
			v += dir * speed;

			// The value is clamped to the bound it crossed and dir is reversed on the same call.
			// The method returns true only on that reversing call.
			if( dir > 0 && v >= max )
			{
				dir = (sbyte)-dir;
				v = max;
				return true;
			}

			if( dir < 0 && v <= min )
			{
				dir = (sbyte)-dir;
				v = min;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Adds 2 * perSecond to the angle and returns (1 - cos(angle)) / 2, written as sin(angle +
		/// 3π/2). The result is 0 at angle 0 and 1 at π.
		/// </summary>
		public static float ThrobEffect( ref float staticAng, float perSecond, out bool looped )
		{
			looped = false;

			float prevAng = staticAng;
			staticAng += 2f * perSecond;

			// The angle is kept within [-π/2, 4π), a range holding two full sine periods, so each
			// wrap covers two throbs.
			if( staticAng >= 12.566371f )
			{
				staticAng -= 12.566371f;
				looped = true;
			}
			else if( staticAng < -1.5707964f )
			{
				staticAng += 12.566371f;
				looped = true;
			}

			if( !looped )
			{
				// looped is also set when the angle falls, or when it passes 2π without wrapping,
				// so it marks each throb cycle rather than each 4π wrap.
				if( prevAng > staticAng || ( prevAng < 6.2831855f && staticAng >= 6.2831855f ) )
				{
					looped = true;
				}
			}

			return ( (float)System.Math.Sin( staticAng + 4.712389f ) + 1f ) / 2f;
		}

		public static float ThrobEffect( ref float staticAng, float perSecond )
		{
			// Discards the loop flag for callers that only need the 0..1 value.
			return ThrobEffect( ref staticAng, perSecond, out bool looped );
		}

		public static float SineWaveEffect( ref float staticAng, float perSecond, out bool looped )
		{
			looped = false;

			// The angle wraps at 2π. The value rises from 0 at angle 0 to 1 at π and back to 0,
			// giving (1 - cos(angle)) / 2.
			staticAng += 2f * perSecond;

			if( staticAng >= 6.2831855f )
			{
				staticAng -= 6.2831855f;
				looped = true;
			}

			return 1f - ( (float)System.Math.Sin( staticAng + 1.5707964f ) + 1f ) / 2f;
		}

		public static float HalfSineWaveEffect( ref float staticAng, float perSecond, out bool looped )
		{
			looped = false;

			// Uses the same curve as SineWaveEffect, but wraps at π. The value climbs from 0 to
			// near 1 and then jumps back to 0, with looped marking the jump.
			staticAng += 2f * perSecond;

			if( staticAng >= 3.1415927f )
			{
				staticAng -= 3.1415927f;
				looped = true;
			}

			return 1f - ( (float)System.Math.Sin( staticAng + 1.5707964f ) + 1f ) / 2f;
		}

		/// <summary>
		/// Produces a 0..1 position each Tick in one of several motion patterns. Speed is scaled by
		/// _program._fpsInverse, so it must be ticked once per frame. Ang is only used by the sine
		/// types and Dir only by PingPong. Changing Type keeps CurrentPos, Ang and Dir as they are.
		/// </summary>
		public class TraverseVar
		{
			public enum TraverseType
			{
				Unset,
				Paused,
				StraightRun,
				HalfSineWaveRun,
				Loop,
				HalfSineWave,
				PingPong,
				SineWave
			}

			private readonly Program _program;

			public TraverseType Type;
			public float Speed;
			public float Ang;
			public sbyte Dir;
			public float CurrentPos;

			public TraverseVar( Program program, TraverseType type, float speed )
			{
				_program = program;
				Type = type;
				Speed = speed;
				Ang = 0f;
				CurrentPos = 0f;
				Dir = 1;
			}

			/// <param name="looped">Will be true if right before the final value is set</param>
			/// <returns>A fraction between 0 and 1</returns>
			public float Tick( out bool looped )
			{
				// Once StraightRun or HalfSineWaveRun reaches 1, every later tick sets looped
				// again, so callers react to the first true. Unset falls to the default case and
				// logs an error.
				looped = false;

				switch( Type )
				{
				case TraverseType.StraightRun:
					CurrentPos += Speed * _program._fpsInverse;

					if( CurrentPos >= 1f )
					{
						CurrentPos = 1f;
						looped = true;
					}
					break;

				case TraverseType.HalfSineWaveRun:
					if( CurrentPos < 1f )
					{
						// HalfSineWaveEffect's wrap at π would drop the value back to 0, so the
						// wrap tick pins CurrentPos at 1 instead. After that, the outer check
						// stops further calls.
						CurrentPos = HalfSineWaveEffect( ref Ang, Speed * _program._fpsInverse, out bool l );
						if( l )
						{
							CurrentPos = 1f;
						}
					}

					if( CurrentPos >= 1f )
					{
						CurrentPos = 1f;
						looped = true;
					}
					break;

				case TraverseType.Loop:
					CurrentPos += Speed * _program._fpsInverse;

					if( CurrentPos >= 1f )
					{
						// Subtracts 1 instead of zeroing, so any overshoot carries into the next
						// cycle. For example, 1.03 becomes 0.03.
						CurrentPos--;
						looped = true;
					}
					break;

				case TraverseType.HalfSineWave:
					CurrentPos = HalfSineWaveEffect( ref Ang, Speed * _program._fpsInverse, out looped );
					break;

				case TraverseType.PingPong:
					// The position is not clamped at the turning point, so on that tick the
					// returned value can go slightly past 1 or below 0.
					CurrentPos += Speed * (float)Dir * _program._fpsInverse;

					if( ( Dir > 0 && CurrentPos >= 1f ) || ( Dir < 0 && CurrentPos <= 0f ) )
					{
						Dir = (sbyte)-Dir;
						looped = true;
					}
					break;

				case TraverseType.SineWave:
					CurrentPos = SineWaveEffect( ref Ang, Speed * _program._fpsInverse, out looped );
					break;

				case TraverseType.Paused:
					break;

				default:
					Log.Error( "Unknown type:  [" + Type.ToString() + " ]" );
					break;
				}

				return CurrentPos;
			}
		}

		public delegate void AfterExitDelegate();


		/// <summary>
		/// Drives Blend through a stage machine: set start (0), schedule delay (1), wait (2), blend
		/// in (3), hold (4), blend out (5), wait after (6) and done (7). Call Update once per
		/// frame. Each call advances at most one stage, and Stages 0 and 1 each use up a call.
		/// </summary>
		public class BlendVar
		{
			private readonly Program _program;

			public float OverallSpeedAdjust;
			public float StartingBlend;
			public float MinBlend;
			public float MaxBlend;
			public float BlendInRate;
			public float BlendOutRate;
			public double TimeToWaitBeforeBlendingIn;
			public double TimeToWaitFullyBlended;
			public double TimeToWaitAfterBlendingOut;
			public sbyte Stage;
			public double Time;
			public bool Loop;
			public bool DoFadeOut;
			public float Blend;



			public BlendVar( Program program )
			{
				_program = program;
				SetDefault();
			}

			/// <summary>
			/// StartingBlend is not set here. Restart copies MinBlend into it, so the presets call
			/// SetDefault(false) and run Restart after their changes.
			/// </summary>
			public void SetDefault( bool callRestart = true )
			{
				OverallSpeedAdjust = 0f;
				MinBlend = 0f;
				MaxBlend = 1f;
				BlendInRate = 1f;
				BlendOutRate = 1f;
				TimeToWaitBeforeBlendingIn = 0.0;
				TimeToWaitAfterBlendingOut = 0.0;
				TimeToWaitFullyBlended = 0.0;
				Loop = true;
				DoFadeOut = true;

				if( callRestart ) { Restart(); }
			}

			public void ShowFor3Seconds( bool loop = true )
			{
				SetDefault( false );
				Loop = loop;
				BlendInRate = 1f;
				BlendOutRate = 1f;
				TimeToWaitFullyBlended = 3.0;

				Restart();
			}

			public void ShowFor5Seconds( bool loop = true )
			{
				SetDefault( false );
				Loop = loop;
				BlendInRate = 1f;
				BlendOutRate = 1f;
				TimeToWaitFullyBlended = 5.0;

				Restart();
			}

			public void ShowFor3SecondsSlowly( bool loop = true )
			{
				SetDefault( false );
				Loop = loop;
				BlendInRate = 0.5f;
				BlendOutRate = 0.5f;
				TimeToWaitFullyBlended = 3.0;

				Restart();
			}

			public void ShowFor5SecondsSlowly( bool loop = true )
			{
				SetDefault( false );
				Loop = loop;
				BlendInRate = 0.5f;
				BlendOutRate = 0.5f;
				TimeToWaitFullyBlended = 5.0;

				Restart();
			}

			public void ShowForNSecondsAtSpeed( double numberOfSeconds, float speed, bool loop = true )
			{
				SetDefault( false );
				Loop = loop;
				BlendInRate = speed;
				BlendOutRate = speed;
				TimeToWaitFullyBlended = numberOfSeconds;

				Restart();
			}

			/// <summary>
			/// Returns to stage 0 with Blend at MinBlend. A later change to MinBlend does not
			/// affect StartingBlend until the next Restart.
			/// </summary>
			public void Restart()
			{
				Stage = 0;
				Time = 0.0;
				Blend = MinBlend;
				StartingBlend = MinBlend;
			}

			public bool Update()
			{
				// A speed adjust of zero or less means 1, which is the default. A value of 2
				// halves every wait and doubles both blend rates.
				float speedMod = OverallSpeedAdjust;
				if( speedMod <= 0f ) { speedMod = 1f; }

				switch( Stage )
				{
				case 0:
					Blend = StartingBlend;
					Time = _program._currentTime;
					Stage++;
					break;

				case 1:
					Time = _program._currentTime + TimeToWaitBeforeBlendingIn / speedMod;
					Stage++;
					break;

				case 2:
					if( _program._currentTime > Time ) { Stage++; }
					break;

				case 3:
					Blend += BlendInRate * speedMod * _program._fpsInverse;
					if( Blend >= MaxBlend )
					{
						Blend = MaxBlend;
						Time = _program._currentTime + TimeToWaitFullyBlended / speedMod;
						Stage++;
					}
					break;

				case 4:
					if( _program._currentTime > Time )
					{
						// Without fade-out, Stage 4 jumps straight to Stage 6 with Time already
						// passed, so Stage 6 completes on the next call, Blend stays at MaxBlend
						// and TimeToWaitAfterBlendingOut is not used.
						if( DoFadeOut ) { Stage++; }
						else { Stage += 2; }
					}
					break;

				case 5:
					Blend -= BlendOutRate * speedMod * _program._fpsInverse;
					if( Blend <= MinBlend )
					{
						Blend = MinBlend;
						Time = _program._currentTime + TimeToWaitAfterBlendingOut / speedMod;
						Stage++;
					}
					break;

				case 6:
					if( _program._currentTime > Time )
					{
						// A loop restarts at Stage 1, not 0, so Blend is not reset to
						// StartingBlend. Update returns true once per finished cycle.
						if( Loop ) { Stage = 1; }
						else { Stage++; }

						return true;
					}
					break;

				// A non-looping var stays at Stage 7 and returns true on every later call.
				case 7:
					return true;
				}

				return false;
			}

			public bool IsFinished()
			{
				// Finishing only applies to non-looping vars. For a looping one, this logs
				// ErrorInternalError and returns false.
				if( Loop )
				{
					Log.ErrorInternalError();
					return false;
				}

				if( Stage >= 7 ) { return true; }

				return false;
			}

			public override string ToString()
			{
				return "[" + Stage.ToString() + "] " + Blend.ToString();
			}
		}

		/// <summary>
		/// Changes CurrentValue at random intervals. Each Tick is either idle, waiting for
		/// NextChangeTimeInSecs, or changing, moving CurrentValue toward NextVal at ChangeSpeed
		/// scaled by _program._fpsInverse. The speeds must be positive for a change to finish.
		/// </summary>
		public class ChangeVar
		{
			private Program _program;

			public double MinChangeTimeInSecs;
			public double MaxChangeTimeInSecs;
			public float MinNextVal;
			public float MaxNextVal;
			public bool NextValSign;
			public bool IsAngle;
			public float MaxAngleChangeAmount;
			public float MinChangeSpeed;
			public float MaxChangeSpeed;
			public float CurrentValue;
			public bool IsChanging;
			public double NextChangeTimeInSecs;
			public float ChangeSpeed;
			public float NextVal;



			public ChangeVar( Program program, double minChangeTime = 0.0, double maxChangeTime = 0.0,
					float minNextValue = 0f, float maxNextValue = 0f, bool nextValueSign = false,
					bool isAngle = false, float maxAngleChangeAmount = 0f, float minChangeSpeed = 0f,
					float maxChangeSpeed = 0f, bool initValue = false )
			{
				_program = program;

				// Parameter problems are only logged. Construction continues with the values
				// given.
				if( isAngle & nextValueSign ) { Log.Error( "Sign and angle specified" ); }
				if( !isAngle && maxAngleChangeAmount == 0f ) { Log.ErrorBadParameters(); }

				MinChangeTimeInSecs = minChangeTime;
				MaxChangeTimeInSecs = maxChangeTime;
				MinNextVal = minNextValue;
				MaxNextVal = maxNextValue;
				NextValSign = nextValueSign;
				IsAngle = isAngle;
				MaxAngleChangeAmount = maxAngleChangeAmount;
				MinChangeSpeed = minChangeSpeed;
				MaxChangeSpeed = maxChangeSpeed;

				// Without initValue, CurrentValue starts at the field default of 0.
				if( initValue ) { CurrentValue = RandRangeFloat( minNextValue, maxNextValue, nextValueSign ); }

				NextChangeTimeInSecs = 0.0;
				IsChanging = false;
			}

			public float Tick()
			{
				if( IsChanging )
				{
					if( CurrentValue < NextVal )
					{
						// The step is not clamped at NextVal, so CurrentValue can end slightly
						// past the target when the change stops.
						CurrentValue += ChangeSpeed * _program._fpsInverse;
						if( CurrentValue >= NextVal ) { IsChanging = false; }
					}
					else if( CurrentValue > NextVal )
					{
						CurrentValue -= ChangeSpeed * _program._fpsInverse;
						if( CurrentValue <= NextVal ) { IsChanging = false; }
					}
					else { IsChanging = false; }
				}
				else
				{
					// A NextChangeTimeInSecs of 0.0 means no change is scheduled. The next call
					// picks a random wait from now, between MinChangeTimeInSecs and
					// MaxChangeTimeInSecs.
					if( NextChangeTimeInSecs == 0.0 )
					{
						NextChangeTimeInSecs = RandRangeDouble( MinChangeTimeInSecs, MaxChangeTimeInSecs ) + _program._currentTime;
					}
					else if( _program._currentTime >= NextChangeTimeInSecs )
					{
						NextChangeTimeInSecs = 0.0;

						if( IsAngle && MaxAngleChangeAmount != 0f )
						{
							// In angle mode, the target is the current value shifted by up to
							// MaxAngleChangeAmount either way. It is shifted once by Trig.PIOver2
							// to bring it into [0, Trig.PIOver2), then clamped to [MinNextVal,
							// MaxNextVal].
							NextVal = CurrentValue + RandFloat( MaxAngleChangeAmount, true );
							if( NextVal < 0f ) { NextVal += Trig.PIOver2; }
							if( NextVal >= Trig.PIOver2 ) { NextVal -= Trig.PIOver2; }
							if( NextVal < MinNextVal ) { NextVal = MinNextVal; }
							if( NextVal > MaxNextVal ) { NextVal = MaxNextVal; }
						}
						else
						{
							NextVal = RandRangeFloat( MinNextVal, MaxNextVal, NextValSign );
						}

						if( IsAngle )
						{
							// When the gap between the values exceeds Trig.PI, CurrentValue is
							// shifted by Trig.PIOver2 toward the target before the move starts.
							if( NextVal - CurrentValue > Trig.PI ) { CurrentValue += Trig.PIOver2; }
							else if( CurrentValue - NextVal > Trig.PI ) { CurrentValue -= Trig.PIOver2; }
						}

						ChangeSpeed = RandRangeFloat( MinChangeSpeed, MaxChangeSpeed );
						IsChanging = true;
					}
				}

				return CurrentValue;
			}
		}

		/// <summary>
		/// Wraps ThrobEffect so that CurrentThrobValue = throb * ThrobMultiplier + ThrobIncrement.
		/// The text-highlight preset therefore moves between 0.7 and 1.0. Both constructors call
		/// Tick once, so _program must already have a usable _fpsInverse, and the angle starts one
		/// step past initalAngleValue.
		/// </summary>
		public class ThrobVar
		{
			private Program _program;

			public float Speed;
			public float ThrobIncrement;
			public float ThrobMultiplier;
			public float CurrentAngle;
			public float CurrentThrobValue;
			public bool JustLooped;



			public ThrobVar( Program program, float speed = 1f, float throbIncrement = 0f, float throbMultiplier = 1f,
					float initalAngleValue = 0f )
			{
				_program = program;

				Speed = speed;
				ThrobIncrement = throbIncrement;
				ThrobMultiplier = throbMultiplier;

				CurrentAngle = initalAngleValue;
				JustLooped = false;

				CurrentThrobValue = Tick();
			}

			public ThrobVar( Program program, bool setDefaultValuesForTextHighlight )
			{
				_program = program;

				if( setDefaultValuesForTextHighlight )
				{
					Speed = 2f;
					ThrobIncrement = 0.7f;
					ThrobMultiplier = 0.3f;
				}
				else
				{
					Speed = 1f;
					ThrobIncrement = 0f;
					ThrobMultiplier = 1f;
				}

				CurrentAngle = 0f;
				JustLooped = false;

				CurrentThrobValue = Tick();
			}

			public float Tick()
			{
				// JustLooped is written on every tick, so it is true only on the tick where
				// ThrobEffect reports a loop.
				CurrentThrobValue = ThrobEffect( ref CurrentAngle, _program._fpsInverse * Speed, out JustLooped )
						 * ThrobMultiplier + ThrobIncrement;
				return CurrentThrobValue;
			}
		}

		public class StaticTimer
		{
			private Program _program;
			private double _fireTime;
			private double _nextFireTime;



			public StaticTimer( Program program, double fireTime )
			{
				_program = program;
				_fireTime = fireTime;
				_nextFireTime = 0.0;
			}

			public bool Tick()
			{
				// _nextFireTime starts at 0, so the first Tick fires at once. Later firings are
				// scheduled from the actual fire time, and missed periods are not queued.
				if( _program._currentTime >= _nextFireTime )
				{
					_nextFireTime = _program._currentTime + _fireTime;
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Polls a file's modified time using the wall clock (DateTime.Now), not program time. The
		/// first check after a period only records a baseline and returns false, so a change can be
		/// reported from the second check on.
		/// </summary>
		public class CheckFileModifiedVar
		{
			private string _fileName;
			private bool _showDebugMessageWhenModified;
			private int _showDebugNoticeLength;
			private bool _extraDebug;
			private double _checkRate;
			private DateTime _nextCheckTime;
			private DateTime? _lastModifiedTime;



			public CheckFileModifiedVar( string fileName, double checkRateInSeconds = 1.0,
					bool showDebugMessageWhenModified = false, int showDebugNoticeLength = 0, bool extraDebug = false )
			{
				_fileName = fileName;
				_checkRate = checkRateInSeconds;
				_showDebugMessageWhenModified = showDebugMessageWhenModified;
				_showDebugNoticeLength = showDebugNoticeLength;
				_extraDebug = extraDebug;
				_nextCheckTime = DateTime.Now.AddSeconds( _checkRate );
			}

			/// <summary> Checks if it was modified and if so, returns true. </summary>
			public bool Tick()
			{
				// The notice is shown once, on the first Tick, with the length reduced by one, and
				// is then switched off.
				if( _showDebugNoticeLength > 0 )
				{
					Log.DebugNoticeShort( _showDebugNoticeLength - 1, "Monitoring " +
							PathUtilities.GetFilenameWithoutPath( _fileName ) + " for changes..." );
					_showDebugNoticeLength = 0;
				}

				if( DateTime.Now < _nextCheckTime )
				{
					return false;
				}

				_nextCheckTime = DateTime.Now.AddSeconds( _checkRate );

				if( _lastModifiedTime == null )
				{
					if( _extraDebug )
					{
						Log.DebugShort( "Setting modified time: " + PathUtilities.GetFilenameWithoutPath( _fileName ) );
					}

					// If this returns null, the baseline stays unset and the next check tries
					// again to set it.
					_lastModifiedTime = File.GetLastModifiedTime( _fileName );

					return false;
				}

				DateTime? newLastModifiedTime = File.GetLastModifiedTime( _fileName );

				if( newLastModifiedTime == null )
				{
					if( _checkRate < 10.0 )
					{
						_nextCheckTime = DateTime.Now.AddSeconds( 10.0 );
					} // try to check it every 10 seconds so we don't flood err.txt

					if( _extraDebug ) { Log.DebugShort( "Could not get modified time." ); }
					return false;
				}

				// Only a time strictly newer than the baseline counts as a change. A file restored
				// with an older time is not reported.
				if( newLastModifiedTime <= _lastModifiedTime )
				{
					if( _extraDebug ) { Log.DebugShort( "Not modified: " + PathUtilities.GetFilenameWithoutPath( _fileName ) ); }
					return false;
				}

				if( _showDebugMessageWhenModified || _extraDebug )
				{
					Log.DebugShort( PathUtilities.GetFilenameWithoutPath( _fileName ) + " was modified." );
				}

				_lastModifiedTime = newLastModifiedTime;

				return true;
			}

			public string GetFileName()
			{
				return ( _fileName );
			}

			public void SetFileName( string fileName )
			{
				_fileName = fileName;
				// Clearing the baseline makes the next check record the new file's time rather
				// than report a change.
				_lastModifiedTime = null;
			}
		}

		/// <summary>
		/// Runs a CheckFileModifiedVar from a System.Timers.Timer set to the same rate. Elapsed is
		/// raised on a thread-pool thread, so the callback and any sleep before it run off the
		/// caller's thread.
		/// </summary>
		public class CheckFileWasModifiedWithTimer
		{
			public delegate void FileWasModifiedDelegate();

			private FileWasModifiedDelegate _fileWasModifiedCB;
			private CheckFileModifiedVar _checkFileModifiedVar;
			private double? _sleepTimeBeforeCallingCB;
			private System.Timers.Timer _timer;



			public CheckFileWasModifiedWithTimer( string fileName, FileWasModifiedDelegate FileWasModifiedCB,
					double checkRateInSeconds = 1.0, double? sleepTimeBeforeCallingCB = null, bool showDebugMessageWhenModified = false,
					int showDebugNoticeLength = 0, bool extraDebug = false )
			{
				_fileWasModifiedCB = FileWasModifiedCB;
				_sleepTimeBeforeCallingCB = sleepTimeBeforeCallingCB;

				_checkFileModifiedVar =
						new CheckFileModifiedVar( fileName, checkRateInSeconds, showDebugMessageWhenModified, showDebugNoticeLength, extraDebug );

				// System.Timers.Timer takes its interval in milliseconds while this value is in
				// seconds, so it is converted here.
				_timer = new System.Timers.Timer( checkRateInSeconds * 1000.0 );
				_timer.Elapsed += Timer_Elapsed;
				_timer.Start();
			}

			private void Timer_Elapsed( object sender, System.Timers.ElapsedEventArgs e )
			{
				if( _checkFileModifiedVar.Tick() )
				{
					// Sleeps on the timer's thread before notifying. SleepWithHang blocks that
					// thread for the whole delay.
					if( _sleepTimeBeforeCallingCB != null ) { SleepWithHang( _sleepTimeBeforeCallingCB.Value ); }

					_fileWasModifiedCB?.Invoke();
				}
			}

			public void Exit()
			{
				// Stopping and dropping the timer ends all further checks. The null-conditional
				// call makes a second Exit, including the one from the finaliser, do nothing.
				_timer?.Stop();
				_timer = null;
			}

			~CheckFileWasModifiedWithTimer()
			{
				Exit();
			}
		}

		#endregion

		#region WinSendMessageEffects

		public enum PopupType
		{
			Unset,
			Normal,
			Warning,
			Error
		}

		/// <summary>
		/// This static state is shared by the whole process. A popup stays pending until
		/// ShowPopupAfterExitIfNeeded shows it, and only one can be pending at a time.
		/// </summary>
		private static bool _programExited = false;
		private static PopupType _popupType = PopupType.Unset;
		private static string _popupTitle = "";
		private static string _popupMessage = "";

		/// <summary>
		/// This closes the program and at the point where it is safe, clears
		/// the screen and makes a native popup message box.  This function should
		/// be called instead of ScreenSaver.ExitBox(...), MessageBox(...) or
		/// other native function when in a full-screen mode.
		/// </summary>
		public static void CloseProgramAndShowPopupMessage( Program program, PopupType type, string title, string message )
		{
			// A second request while one is pending is logged and dropped. A request of type
			// Unset, or one with both title and message empty, is rejected.
			if( _popupType != PopupType.Unset )
			{
				Log.Error( "Popup already set." );
				return;
			}

			if( type == PopupType.Unset )
			{
				Log.ErrorBadParameters();
				return;
			}

			if( title.IsEmpty() && message.IsEmpty() )
			{
				Log.ErrorBadParameters();
				return;
			}

			_popupType = type;
			_popupTitle = title;
			_popupMessage = message;

			// After exit the popup is shown at once. Otherwise CloseProgram shows it after
			// Program.Exit has run.
			if( _programExited )
			{
				ShowPopupAfterExitIfNeeded();
			}
			else
			{
				CloseProgram( program );
			}
		}

		private static void ShowPopupAfterExitIfNeeded()
		{
			if( _popupType == PopupType.Unset )
			{
				return;
			}

			ShowNativePopupMessageNow( _popupType, _popupTitle, _popupMessage );

			// Resetting to Unset lets a later call queue a new popup.
			_popupType = PopupType.Unset;
			_popupTitle = null;
			_popupMessage = null;
		}

		public static void ShowNativePopupMessageNow( PopupType type, string title, string message )
		{
			// The popup is only written through Log.Error, with the title and message in brackets.
			Log.Error( "POPUP: < [" + title + "] > < [" + message + "] >" );
		}

		public static void CloseProgram( Program program, int returnCode = 0 )
		{
			// _programExited is set below once the program has exited, so a second close returns here.
			if( _programExited ) { return; }

			if( program == null )
			{
				Log.ErrorBadParameters();
				return;
			}

			// The return code is stored before Exit is called. The popup is shown after the exited
			// flag is set, so a nested close request shows its popup directly.
			Program.ExitReturnCode = returnCode;
			program.Exit();
			_programExited = true;
			ShowPopupAfterExitIfNeeded();

			Android.Utils.ExitApp();
		}

		#endregion

		#region Win32CallEffects

		public static bool GetDesktopDimensions( Program program, out IDimension desktopDim, bool workAreaOnly )
		{
			// Always fills a fixed 1024 by 768 rectangle at the origin, logs ErrorNotImplemented
			// and returns false.
			desktopDim = new IDimension( 0, 0, 1024, 768 );
			Log.ErrorNotImplemented();
			return false;
		}
		#endregion

		#region GeneralFunctions

		public static void SleepWithHang( double seconds )
		{
			if( seconds <= 0 ) { return; }

			// Sleeps in 10 ms slices until a wall-clock deadline, so the real delay can run up to
			// about one slice long. The calling thread is blocked throughout.
			DateTime delayTime = DateTime.Now.AddSeconds( seconds );
			while( DateTime.Now < delayTime )
			{
				System.Threading.Thread.Sleep( 10 );
			}
		}

        /// <summary>
        /// Stops what happens in the function for the specified number of milliseconds.  Specifically,
        /// it puts the current thread in the 'sleep' state.  The 'sleep' state removes the thread from
        /// scheduling and relinquishes the rest of its time slice.  To wake up a thread in the 'sleep'
        /// state, call Thread.Interrupt().  This will raise ThreadInterruptedException in the thread
        /// you interrupted.
        /// </summary>
        public static void CallSleepFuncMilliseconds(int milliseconds)
        {
            // Zero or negative values return at once instead of reaching Thread.Sleep.
            if (milliseconds <= 0) { return; }
            System.Threading.Thread.Sleep(milliseconds);
        }

        /// <summary>Reads a 'line' from *data and updates di.dataPos</summary>
        public static string GetLineFromData( ref GetLineFromDataInfo di )
		{
			// Splits on '\n' only, so a '\r' from CRLF text stays at the end of the line. For
			// example, Data "ab\ncd" returns "ab" (DataPos 3), then "cd" (DataPos 5), then null. A
			// trailing '\n' does not produce a final empty line.
			if( di.Data == null )
			{
				Log.ErrorBadParameters();
				return null;
			}

			if( di.DataPos > di.Data.Length )
			{
				Log.Error( "Data pos " + di.DataPos + " > data length " + di.Data.Length + "." );
				return null;
			}

			if( di.DataPos == di.Data.Length )
			{
				return null;
			}

			// Copies the remainder of the string on every call, so reading a large string line by
			// line copies a lot of data.
			string remainderData = di.Data.Substring( di.DataPos );
			int newLinePos = remainderData.IndexOf( '\n' );

			if( newLinePos < 0 )
			{
				di.DataPos += remainderData.Length;
				return remainderData;
			}

			string lineStr = remainderData.Substring( 0, newLinePos );

			// The +1 skips the newline, so the next call starts on the following line.
			di.DataPos += lineStr.Length + 1;

			return lineStr;
		}

		public struct GetFieldFromDataInfo
		{
			public string Data;
			public bool DelimiterChar;
			public int DataPos;
		}

		public struct GetLineFromDataInfo
		{
			public string Data;
			public int DataPos;
		}

		public static bool IsAtTheEndOfData( in GetLineFromDataInfo di )
		{
			// Null data counts as the end and is logged, so read loops using this test stop.
			if( di.Data == null )
			{
				Log.ErrorBadParameters();
				return true;
			}

			if( di.DataPos >= di.Data.Length )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Index 0 holds "??", so a month number from 1 to 12 indexes the name directly.
		/// </summary>
		public static readonly string[] _monthNames = { "??", "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
		public static readonly string[] _monthShortNames = { "??", "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
		public static readonly string[] _monthShortNamesCaps = { "??", "JAN", "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" };
		/// <summary>
		/// Starts on Sunday, matching the order of DayOfWeek, so (int)DayOfWeek indexes it.
		/// </summary>
		public static readonly string[] _dayNames = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };
		public static readonly string[] _dayNamesShort = { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };

		private static readonly string[] SizeSuffixes = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };

		public static string GetBytesDisplayString( long value, int decimalPlaces = 1 )
		{
			// Negative values are formatted through their absolute value with a leading '-', and
			// always with one decimal place.
			if( value < 0 ) { return "-" + GetBytesDisplayString( -value, 1 ); }

			int i = 0;
			decimal dValue = (decimal)value;
			// Divides by 1024 while the rounded value is 1000 or more, so 1000 to 1023 bytes show
			// as "1.0 KB". For example, 1536 gives "1.5 KB". The "n" format uses the current
			// culture's separators.
			while( System.Math.Round( dValue, decimalPlaces ) >= 1000 )
			{
				dValue /= 1024;
				i++;
			}

			return string.Format( "{0:n" + decimalPlaces + "} {1}", dValue, SizeSuffixes[i] );
		}

		public static string GetVersionAsString( float version )
		{
			// When the version has at most two decimals, only those are shown: 1.5 gives "1.50".
			// Otherwise the rounded-off third decimal is appended, so 1.234 gives ret 1.23, minor
			// 4 and "1.23.4".
			float ret = Math.Round( version * 100f ) / 100f;
			if( Math.FloatsAreEqual( ret, version ) )
			{
				return version.ToString( "N2" );
			}

			int minor = Math.Round( ( version - ret ) * 1000f );
			return version.ToString( "N2" ) + "." + minor.ToString();
		}

		public static bool IsFilenamePicture( string filename )
		{
			if( filename == null || filename.IsEmpty() )
			{
				return false;
			}

			int sLen = filename.Length;

			if( sLen < 4 ) { return false; }

			// The loop keeps the last '.', so "a.b.jpg" is judged by "jpg".
			int indexerIndex = -1;
			string tempStr;

			// Skipping first extension type character to avoid file "PYJPG" returning true.

			for( int i = 0; i < sLen; i++ )
			{
				if( filename[i] == '.' )
				{
					indexerIndex = i;
				}
			}

			// Rejects a dot at index 0, a missing dot, or fewer than three characters after the
			// dot. "x.gz" fails here, while "a.JPG" passes on to the case-insensitive list.
			if( indexerIndex < 1 || indexerIndex >= sLen - 3 )
			{
				return false;
			}

			tempStr = filename.Substring( indexerIndex + 1 );

			if( tempStr.IsCaseInsensitive( "jpg" ) ) { return true; }
			if( tempStr.IsCaseInsensitive( "jpeg" ) ) { return true; }
			if( tempStr.IsCaseInsensitive( "tga" ) ) { return true; }
			if( tempStr.IsCaseInsensitive( "bmp" ) ) { return true; }

			return false;
		}

		public static bool IsEmailAddressValid( string str, int maxLen = -1 )
		{
			if( str == null || str.IsEmpty() )
			{
				return false;
			}

			int slen = str.Length;
			int i;
			int at_count;
			int period_count;
			int nonat_count;
			int name_nonat_count;

			// Checks to see if str is null or if its length is
			// at least three or is too long.
			if( slen < 3 || ( maxLen > 0 && slen >= maxLen ) )
			{
				return false;
			}

			// Check for spaces in str.
			for( i = 0; i < slen; i++ )
			{
				// Any character at or below code 32 fails, which covers spaces, tabs and other
				// control characters.
				if( str[i] <= 32 )
				{
					return false;
				}
			}

			// Find out if there's more than one '@' in str.
			at_count = 0;

			for( i = 0; i < slen; i++ )
			{
				if( str[i] == '@' )
				{
					at_count++;
				}
			}

			if( at_count != 1 )
			{
				return false;
			}

			// Make sure that there is at least one '.' after the '@'
			period_count = 0;
			at_count = 0;

			for( i = 0; i < slen; i++ )
			{
				if( str[i] == '@' )
				{
					at_count++;
				}

				if( at_count == 1 && str[i] == '.' )
				{
					period_count++;
				}
			}

			if( period_count == 0 )
			{
				return false;
			}

			// Check for at least one non-at sign before the '@' and
			// at least one non-at sign after the '@'.

			nonat_count = 0;
			name_nonat_count = 0;
			at_count = 0;

			for( i = 0; i < slen; i++ )
			{
				if( str[i] == '@' )
				{
					at_count++;
				}

				// The name part counts characters before the '@' and the domain part counts
				// characters after it. Both must be non-empty, so "@b.c" fails.
				if( at_count == 0 && str[i] != '@' )
				{
					name_nonat_count++;
				}

				if( at_count == 1 && str[i] != '@' )
				{
					nonat_count++;
				}
			}

			if( name_nonat_count == 0 || nonat_count == 0 )
			{
				return false;
			}

			return true;
		}

		public static string GetCurrentUsersName()
		{
			// Always returns null, so callers must handle a missing name.
			return null;
		}

		#endregion
	}
}

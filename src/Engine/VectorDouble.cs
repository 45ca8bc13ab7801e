/*
 * Value-only structs holding two or three vector components or RGB and RGBA colour channels as
 * public fields, typed signed byte, int or byte; none of them has methods.
 */
using System.Reflection;

namespace Engine
{
	#region Structures

	/// <summary>
	/// Two signed bytes, so each axis spans -128 to 127; a value such as 200 can't be stored.
	/// </summary>
	[Obfuscation(ApplyToMembers = false)]
	public struct CVector2d
	{
		[Obfuscation]
		public sbyte X;
		[Obfuscation]
		public sbyte Y;
	}

	[Obfuscation(ApplyToMembers = false)]
	public struct CVector3d
	{
		[Obfuscation]
		public sbyte X;
		[Obfuscation]
		public sbyte Y;
		[Obfuscation]
		public sbyte Z;
	}

	/// <summary>
	/// Full 32-bit int axes for values outside any byte range.
	/// </summary>
	[Obfuscation(ApplyToMembers = false)]
	public struct IVector3d
	{
		[Obfuscation]
		public int X;
		[Obfuscation]
		public int Y;
		[Obfuscation]
		public int Z;
	}

	/// <summary>
	/// Channels are bytes, 0 to 255; UCColourRGBA below adds alpha as a fourth.
	/// </summary>
	[Obfuscation(ApplyToMembers = false)]
	public struct UCColourRGB
	{
		[Obfuscation]
		public byte R;
		[Obfuscation]
		public byte G;
		[Obfuscation]
		public byte B;
	}

	[Obfuscation(ApplyToMembers = false)]
	public struct UCColourRGBA
	{
		[Obfuscation]
		public byte R;
		[Obfuscation]
		public byte G;
		[Obfuscation]
		public byte B;
		[Obfuscation]
		public byte A;
	}

	/// <summary>
	/// Unsigned bytes: each axis spans 0 to 255, with no negatives.
	/// </summary>
	[Obfuscation(ApplyToMembers = false)]
	public struct UCVector3d
	{
		[Obfuscation]
		public byte X;
		[Obfuscation]
		public byte Y;
		[Obfuscation]
		public byte Z;
	}

	#endregion
}

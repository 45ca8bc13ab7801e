using System;

namespace Engine
{
	/// <summary>
	/// Base 32 for codes typed by hand: the alphabet leaves out L, O, 0 and 1, which are easily
	/// mistaken (Compression.TrimBase32String reads 1 and L as I).
	/// </summary>
	public static class Base32Encoding
	{
		public const string CharMapData = "ABCDEFGHIJKMNPQRSTUVWXYZ23456789";

		/// <summary>
		/// Each character gives 5 bits, most significant first; bits left over at the end are
		/// dropped. An unknown character throws ArgumentException.
		/// </summary>
		public static byte[] ToBytes(string input)
		{
			byte[] bytes = new byte[input.Length * 5 / 8];
			int buffer = 0, bits = 0, pos = 0;
			foreach (char ch in input)
			{
				int value = CharMapData.IndexOf(ch);
				if (value < 0) throw new ArgumentException("Not a base 32 character: " + ch);
				buffer = (buffer << 5) | value;
				bits += 5;
				if (bits >= 8)
				{
					bits -= 8;
					bytes[pos++] = (byte)(buffer >> bits);
				}
			}
			return bytes;
		}
	}
}

using System;
using System.Numerics;

namespace Simias.Encryption
{
	/// <summary>
	/// The Blowfish block cipher (64-bit blocks, big-endian words), used in ECB mode in place on a
	/// byte array. Its starting P-array and S-boxes are the hexadecimal digits of pi, worked out
	/// once here rather than listed.
	/// </summary>
	public class Blowfish
	{
		private const int ROUNDS = 16;
		private static readonly uint[] PiWords = ComputePiWords(18 + 4 * 256);

		private readonly uint[] _p = new uint[18];
		private readonly uint[,] _s = new uint[4, 256];

		public Blowfish(byte[] key)
		{
			Array.Copy(PiWords, _p, 18);
			for (int i = 0; i < 4 * 256; i++) _s[i / 256, i % 256] = PiWords[18 + i];
			int k = 0;
			for (int i = 0; i < 18; i++)
			{
				uint w = 0;
				for (int j = 0; j < 4; j++, k++) w = (w << 8) | key[k % key.Length];
				_p[i] ^= w;
			}
			uint l = 0, r = 0;
			for (int i = 0; i < 18; i += 2)
			{
				EncryptBlock(ref l, ref r);
				_p[i] = l;
				_p[i + 1] = r;
			}
			for (int b = 0; b < 4; b++)
			for (int i = 0; i < 256; i += 2)
			{
				EncryptBlock(ref l, ref r);
				_s[b, i] = l;
				_s[b, i + 1] = r;
			}
		}

		/// <summary>
		/// Encrypts the first length bytes (a multiple of 8) of data in place.
		/// </summary>
		public void Encipher(byte[] data, int length) { Transform(data, length, true); }

		public void Decipher(byte[] data, int length) { Transform(data, length, false); }

		private void Transform(byte[] data, int length, bool encrypt)
		{
			for (int i = 0; i + 8 <= length; i += 8)
			{
				uint l = (uint)(data[i] << 24 | data[i + 1] << 16 | data[i + 2] << 8 | data[i + 3]);
				uint r = (uint)(data[i + 4] << 24 | data[i + 5] << 16 | data[i + 6] << 8 | data[i + 7]);
				if (encrypt) EncryptBlock(ref l, ref r); else DecryptBlock(ref l, ref r);
				for (int j = 0; j < 4; j++)
				{
					data[i + j] = (byte)(l >> (24 - 8 * j));
					data[i + 4 + j] = (byte)(r >> (24 - 8 * j));
				}
			}
		}

		private uint F(uint x)
		{
			return ((_s[0, x >> 24] + _s[1, (x >> 16) & 0xFF]) ^ _s[2, (x >> 8) & 0xFF]) + _s[3, x & 0xFF];
		}

		private void EncryptBlock(ref uint l, ref uint r)
		{
			for (int i = 0; i < ROUNDS; i++)
			{
				l ^= _p[i];
				r ^= F(l);
				(l, r) = (r, l);
			}
			(l, r) = (r ^ _p[ROUNDS + 1], l ^ _p[ROUNDS]);
		}

		private void DecryptBlock(ref uint l, ref uint r)
		{
			for (int i = ROUNDS + 1; i > 1; i--)
			{
				l ^= _p[i];
				r ^= F(l);
				(l, r) = (r, l);
			}
			(l, r) = (r ^ _p[0], l ^ _p[1]);
		}

		/// <summary>
		/// The first count 32-bit words of pi's fraction, from pi = 16 atan(1/5) - 4 atan(1/239).
		/// </summary>
		private static uint[] ComputePiWords(int count)
		{
			int bits = count * 32, guard = 64;
			BigInteger one = BigInteger.One << (bits + guard);
			BigInteger pi = 16 * ArcTanInverse(5, one) - 4 * ArcTanInverse(239, one);
			BigInteger fraction = (pi >> guard) & ((BigInteger.One << bits) - 1);
			uint[] words = new uint[count];
			for (int i = 0; i < count; i++) words[i] = (uint)((fraction >> (bits - 32 * (i + 1))) & uint.MaxValue);
			return words;
		}

		private static BigInteger ArcTanInverse(int x, BigInteger one)
		{
			BigInteger power = one / x, sum = power;
			int x2 = x * x;
			for (int n = 3; !power.IsZero; n += 2)
			{
				power /= x2;
				sum += ((n & 2) != 0 ? -power : power) / n;
			}
			return sum;
		}
	}
}

// Stand-in for the outside Simias.Encryption.Blowfish class that Engine.Encryption calls: Blowfish in
// ECB mode, in place on a byte array, with the cipher itself handed on to the BouncyCastle package.
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace Simias.Encryption
{
	public class Blowfish
	{
		private readonly byte[] _key;

		public Blowfish(byte[] key) { _key = key; }

		/// <summary>
		/// Encrypts the first length bytes (a multiple of 8) of data in place.
		/// </summary>
		public void Encipher(byte[] data, int length) { Transform(data, length, true); }

		public void Decipher(byte[] data, int length) { Transform(data, length, false); }

		private void Transform(byte[] data, int length, bool encrypt)
		{
			var engine = new BlowfishEngine();
			engine.Init(encrypt, new KeyParameter(_key));
			for (int i = 0; i + 8 <= length; i += 8)
			{
				engine.ProcessBlock(data, i, data, i);
			}
		}
	}
}

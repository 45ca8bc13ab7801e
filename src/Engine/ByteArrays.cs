using System;
using System.IO;

namespace Engine
{
	/// <summary>
	/// Field-by-field reading and writing of structs as little-endian byte arrays, for file and
	/// network formats that must not depend on the in-memory struct layout.
	/// </summary>
	public static class ByteArrays
	{
		public delegate bool ReadStructDelegate<T>(Reader br, ref T structure);

		public class Reader : BinaryReader
		{
			public Reader(byte[] bytes) : base(new MemoryStream(bytes, false)) { }

			public bool ReadBool() { return ReadBoolean(); }

			public bool HaveReadAll() { return BaseStream.Position == BaseStream.Length; }
		}

		public class Writer : BinaryWriter
		{
			public Writer(int size) : base(new MemoryStream(size)) { }

			/// <summary>
			/// Writes exactly len bytes: the start of bytes, padded with zeros when it is shorter.
			/// </summary>
			public void Write(byte[] bytes, int len)
			{
				int n = bytes == null ? 0 : System.Math.Min(bytes.Length, len);
				if (n > 0) Write(bytes, 0, n);
				for (int i = n; i < len; i++) Write((byte)0);
			}

			public byte[] GetBytes()
			{
				Flush();
				return ((MemoryStream)BaseStream).ToArray();
			}
		}

		/// <summary>
		/// False when the callback fails or the bytes run out.
		/// </summary>
		public static bool ReadStructFromByteArray<T>(byte[] bytes, ref T structure, ReadStructDelegate<T> cb)
		{
			try
			{
				using (Reader br = new Reader(bytes))
				{
					return cb(br, ref structure);
				}
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
				return false;
			}
		}

		public static T ReadStructFromByteArray<T>(byte[] bytes, ReadStructDelegate<T> cb, out bool problem) where T : struct
		{
			T structure = new T();
			problem = !ReadStructFromByteArray(bytes, ref structure, cb);
			return structure;
		}

		/// <summary>
		/// Reads the next struct-sized block of an open file.
		/// </summary>
		public static bool ReadStructFromFile<T>(File file, ref T structure, ReadStructDelegate<T> cb) where T : struct
		{
			return file.ReadStructFromBytes(ref structure, cb);
		}
	}
}

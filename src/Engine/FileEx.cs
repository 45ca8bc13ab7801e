using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Engine
{
	/// <summary>
	/// An asynchronous file reader.
	/// </summary>
	[System.Reflection.Obfuscation(ApplyToMembers = false, Exclude = false)]
	public static class FileEx
	{
		/// <summary>
		/// Buffer size passed to the FileStream used by ReadAllLinesAsync.
		/// </summary>
		private const int DefaultBufferSize = 4096;

		/// <summary>
		/// Reads the file as UTF-8; see the overload for the rules.
		/// </summary>
		public static Task<string[]> ReadAllLinesAsync(string path)
		{
			return ReadAllLinesAsync(path, Encoding.UTF8);
		}

		/// <summary>
		/// Asynchronously reads the lines of a file.
		/// </summary>
		/// <param name="path">The file to read.</param>
		/// <param name="encoding">The encoding that is applied to the contents of the file.</param>
		public static async Task<string[]> ReadAllLinesAsync(string path, Encoding encoding)
		{
			List<string> lines = new List<string>();

			// Opens with asynchronous, sequential-scan options and FileShare.Read, so other
			// readers may open the file but writers are refused while it is open.
			using (var stream = new FileStream(path,
											   FileMode.Open, FileAccess.Read, FileShare.Read,
											   DefaultBufferSize, FileOptions.Asynchronous | FileOptions.SequentialScan))
			using (var reader = new StreamReader(stream, encoding))
			{
				string line;

				// ReadLineAsync returns null only at end of stream, so an empty file gives an
				// empty array.
				while ((line = await reader.ReadLineAsync()) != null)
				{
					lines.Add(line);
				}
			}

			return lines.ToArray();
		}

		public static async Task<byte[]> ReadAllBytesAsync(string fileName)
		{
			using (var stream = System.IO.File.Open(fileName, FileMode.Open, FileAccess.Read))
			{
				// The buffer is sized from the stream length at open time.
				var buffer = new byte[stream.Length];
				await stream.ReadAsync(buffer, 0, (int)stream.Length);
				return buffer;
			}
		}
	}
}

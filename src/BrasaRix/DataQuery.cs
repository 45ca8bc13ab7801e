/*
 * Sends a query to a web endpoint and turns its encrypted reply into a table of string rows. With
 * arguments, the object is serialised, encrypted, compressed and base64-encoded with the key, then
 * posted. Without arguments, a plain GET with a 30 timeout is made. A reply starting "Y " is
 * decoded with the same key, deserialised into ServerResult and copied into DataQueryResult. A
 * reply starting "X " carries a server message that is logged. Every failure returns null.
 */
using System.Collections.Generic;

namespace BrasaRix
{
	using Engine;

	public static class DataQuery
	{
		/// <summary>
		/// A null argsObj sends a GET with no query string. A failed serialisation or encryption
		/// returns null before any request is made.
		/// </summary>
		public static DataQueryResult DataQueryURL<T>(string url, T argsObj, string argsEncKey, uint maxSizeToDownload = 0)
		{
			if (argsObj == null)
			{
				return DataDoQueryURL(url, null, argsEncKey, false, maxSizeToDownload);
			}
			string s = Utilities.SerialiseObject(argsObj);
			if (s == null)
			{
				return null;
			}
			string encryptedStr = Compression.EncryptCompressAndEncodeAsciiStringToBase64Data(argsEncKey, s);
			if (encryptedStr == null)
			{
				return null;
			}
			return DataDoQueryURL(url, encryptedStr, argsEncKey, true, maxSizeToDownload);
		}

		private static DataQueryResult DataDoQueryURL(string url, string args, string decodeKey, bool usePost, uint maxSizeToDownload)
		{
			if (url.IsEmpty() || decodeKey.IsEmpty())
			{
				Log.ErrorBadParameters();
				return null;
			}

			// Zero selects the default of 65536.
			if (maxSizeToDownload == 0) maxSizeToDownload = 65536;

			string result;

			if (usePost)
			{
				result = AsyncHelper.RunSync(() => DataUploader.PostJsonDataAsync(url, args));
			}
			else
			{
				// The "?" and args are appended only when args has content, so a null args
				// requests the URL as given.
				result = AsyncHelper.RunSync(() => EngineWebClient.DownloadStringAsync(url + (args.HasContent() ? "?" + args : ""), 30));
			}

			if (result == null)
			{
				Log.Error("No response.");
				return null;
			}
			// Three characters is the minimum, because the two-character prefix must be followed
			// by at least one payload character.
			if (result.Length < 3)
			{
				Log.Error("Not enough data.");
				return null;
			}

			// For example, "X Bad key" logs "Bad key".
			if (result[0] == 'X' && result[1] == ' ')
			{
				Log.Error(result.Substring(2)); // X 
				return null;
			}
			else if (result[0] != 'Y' || result[1] != ' ')  // If other than Y.
			{
				Log.Error("Unexpected result: [" + result + "]");
				return null;
			}

			// Decoding uses the same key that encrypted the arguments, so a wrong key gives an
			// empty string here.
			string s = Compression.DecodeDataFromBase64UncompressItAndDecrpytItToString(decodeKey, result.Substring(2));
			if (s.IsEmpty()) return null; // Bad argsKey?

			ServerResult sr = Utilities.DeserialiseObject<ServerResult>(s, out bool success);
			if (sr == null || success == false) return null;

			if (sr.num_cols < 0)
			{
				Log.Error("Bad data (nc:" + sr.num_cols + ").");
				return null;
			}

			// With no rows, the result is a fresh DataQueryResult whose NumColumns and
			// NumRowsAffected stay 0 and whose Rows stays null.
			if (sr.rows == null || sr.rows.Count == 0) return new DataQueryResult();

			DataQueryResult dqr = new DataQueryResult();
			dqr.NumColumns = sr.num_cols;
			dqr.NumRowsAffected = sr.rc;
			dqr.Rows = new DataQueryResultRow[sr.rows.Count];
			for (int i = 0; i < sr.rows.Count; i++)
			{
				ServerResultRow row = sr.rows[i];
				if (row == null)
				{
					Log.Error("Bad row: " + i);
					return null;
				}

				dqr.Rows[i] = new DataQueryResultRow();
				dqr.Rows[i].Columns = new string[sr.num_cols];
				// Each row gets exactly num_cols entries. For example, num_cols 3 reads _0, _1 and
				// _2. A null row or null entry makes the whole result null, so num_cols above 21
				// also fails.
				for (int j = 0; j < sr.num_cols; j++)
				{
					dqr.Rows[i].Columns[j] = row.GetEntry(j);
					if (dqr.Rows[i].Columns[j] == null)
					{
						Log.Error("Bad col " + j + " in row " + i + ".");
						return null;
					}
				}
			}

			return dqr;
		}

		/// <summary>
		/// This is the shape the decoded payload is deserialised into.
		/// </summary>
		private class ServerResult
		{
			public uint rc;
			public uint num_cols;
			public List<ServerResultRow> rows;
		}
		
		/// <summary>
		/// Holds one row as 21 fixed string fields, _0 to _20.
		/// </summary>
		private class ServerResultRow
		{
			public string _0;
			public string _1;
			public string _2;
			public string _3;
			public string _4;
			public string _5;
			public string _6;
			public string _7;
			public string _8;
			public string _9;
			public string _10;
			public string _11;
			public string _12;
			public string _13;
			public string _14;
			public string _15;
			public string _16;
			public string _17;
			public string _18;
			public string _19;
			public string _20;

			/// <summary>
			/// Maps a column index to its field. An index outside 0 to 20 logs an error and returns
			/// null, which the caller treats as a bad column.
			/// </summary>
			public string GetEntry(int entry)
			{
				switch (entry)
				{
					case 0: return _0;
					case 1: return _1;
					case 2: return _2;
					case 3: return _3;
					case 4: return _4;
					case 5: return _5;
					case 6: return _6;
					case 7: return _7;
					case 8: return _8;
					case 9: return _9;
					case 10: return _10;
					case 11: return _11;
					case 12: return _12;
					case 13: return _13;
					case 14: return _14;
					case 15: return _15;
					case 16: return _16;
					case 17: return _17;
					case 18: return _18;
					case 19: return _19;
					case 20: return _20;
					default: Log.Error("Too many columns."); return null;
				}
			}
		}

		public class DataQueryResult
		{
			public uint NumRowsAffected;
			public uint NumColumns;
			public DataQueryResultRow[] Rows;
		}
		
		public class DataQueryResultRow
		{
			public string[] Columns;			
		}
	}
}

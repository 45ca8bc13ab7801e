/*
 * Builds the fixed-layout binary messages of the scores protocol as structs: ToByteArray writes
 * fields through an Engine Writer, and a static FromByteArray fills a ref instance from a Reader
 * in the same field order. Text fields are held as fixed-length byte arrays converted through
 * Utilities helpers, so each length is part of the layout. Every message here except ScoreEntry
 * starts with a one-byte Id, and ScoreEntry is written into a Writer the caller supplies.
 * SubmitScore and ScoreEntry also have IsValid checks that reject bad fields, logging most
 * reasons.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.Diagnostics.CodeAnalysis;

using static BrasaRix.Scores;

using Engine;
using static Engine.ByteArrays;

namespace ScoresServer
{
	public static class Messages
	{
		/// <summary>
		/// Numbered from Unset = 0, so DeleteResponse is 11; every ToByteArray casts the id to one
		/// byte and every FromByteArray casts it back, so inserting or reordering members changes
		/// the bytes sent.
		/// </summary>
		public enum Id
		{
			Unset = 0,
			GeneralMessage,
			OkMessage,
			ErrorMessage,
			VersionMessage,
			GetScores,
			ScoresCompact,
			ScoresFull,
			SubmitScore,
			SubmitResponse,
			DeleteScore,
			DeleteResponse
		}

		/// <summary>
		/// Used for the buffer size, the conversion in SetMessage, the write and the read, so
		/// changing it changes the message size, now 3 + 512 = 515 bytes.
		/// </summary>
		public const int GENERAL_MESSAGE_LEN = 512;
		public struct GeneralMessage
		{
			public Id MessageId;
			public byte SubCode1;
			public byte SubCode2;
			/// <summary>
			/// SizeConst mirrors GENERAL_MESSAGE_LEN so interop marshalling sees the same length as
			/// the manual Writer layout.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = GENERAL_MESSAGE_LEN)]
			[SuppressMessage("Minor Code Smell", "S2365:Properties should not make collection or array copies", Justification = "")]
			public byte[] MessageBytes;

			public string GetMessage()
			{
				return Utilities.FixedByteArrayToString(MessageBytes);
			}

			public void SetMessage(string message)
			{
				// Converts to an array of GENERAL_MESSAGE_LEN bytes, the length ToByteArray writes
				// and FromByteArray reads.
				MessageBytes = Utilities.StringToFixedByteArray(message, GENERAL_MESSAGE_LEN, true);
			}

			public byte[] ToByteArray()
			{
				// Capacity is the id, two subcodes and the text: 1 + 1 + 1 + 512 = 515 bytes.
				Writer writer = new Writer(1 + 1 + 1 + GENERAL_MESSAGE_LEN);
				writer.Write((byte)MessageId);
				writer.Write(SubCode1);
				writer.Write(SubCode2);
				writer.Write(MessageBytes, GENERAL_MESSAGE_LEN);
				return writer.GetBytes();
			}

			/// <summary>
			/// Reads the fields in the order ToByteArray writes them, filling the ref parameter in
			/// place; true is returned in every case.
			/// </summary>
			public static bool FromByteArray(Reader br, ref GeneralMessage msg)
			{
				msg.MessageId = (Id)br.ReadByte();
				msg.SubCode1 = br.ReadByte();
				msg.SubCode2 = br.ReadByte();
				msg.MessageBytes = br.ReadBytes(GENERAL_MESSAGE_LEN);
				return true;
			}

			public override string ToString()
			{
				// SubCode2 is tested first, so a nonzero second code shows both, e.g. SubCode1 = 0
				// and SubCode2 = 5 give "(0, 5): text"; with both zero only the text is shown.
				if (SubCode2 != 0)
				{
					return "(" + SubCode1.ToString() + ", " + SubCode2.ToString() + "): " + GetMessage();
				}
				else if (SubCode1 != 0)
				{
					return "(" + SubCode1.ToString() + "): " + GetMessage();
				}
				return GetMessage();
			}
		}

		/// <summary>
		/// A three-byte reply with no text: the id and two subcodes.
		/// </summary>
		public struct OkMessage
		{
			public Id MessageId;
			public byte SubCode1;
			public byte SubCode2;

			public byte[] ToByteArray()
			{
				Writer writer = new Writer(1 + 1 + 1);
				writer.Write((byte)MessageId);
				writer.Write(SubCode1);
				writer.Write(SubCode2);
				return writer.GetBytes();
			}

			public static bool FromByteArray(Reader br, ref OkMessage msg)
			{
				msg.MessageId = (Id)br.ReadByte();
				msg.SubCode1 = br.ReadByte();
				msg.SubCode2 = br.ReadByte();
				return true;
			}

			public override string ToString()
			{
				if (SubCode2 != 0)
				{
					return "OK (" + SubCode1.ToString() + ", " + SubCode2.ToString() + ")";
				}
				else if (SubCode1 != 0)
				{
					return "OK (" + SubCode1.ToString() + ")";
				}
				return "OK";
			}
		}

		/// <summary>
		/// Five bytes: the id, then two 16-bit version numbers.
		/// </summary>
		public struct VersionMessage
		{
			public Id MessageId;
			public ushort ServerVersion;
			public ushort ReceivedVersion;

			public byte[] ToByteArray()
			{
				Writer writer = new Writer(1 + 2 + 2);
				writer.Write((byte)MessageId);
				writer.Write(ServerVersion);
				writer.Write(ReceivedVersion);
				return writer.GetBytes();
			}

			public static bool FromByteArray(Reader br, ref VersionMessage msg)
			{
				msg.MessageId = (Id)br.ReadByte();
				msg.ServerVersion = br.ReadUInt16();
				msg.ReceivedVersion = br.ReadUInt16();
				return true;
			}
			public override string ToString()
			{
				return string.Format("Version [ S: {0}, R: {1} ]",
					ServerVersion, ReceivedVersion);
			}
		}

		/// <summary>
		/// Error text width, making an ErrorMessage 1 + 1 + 1 + 128 = 131 bytes.
		/// </summary>
		public const int ERROR_MESSAGE_LEN = 128;
		public struct ErrorMessage
		{
			public Id MessageId;
			public byte SubCode1;
			public byte SubCode2;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = ERROR_MESSAGE_LEN)]
			[SuppressMessage("Minor Code Smell", "S2365:Properties should not make collection or array copies", Justification = "")]
			public byte[] ErrorMessageBytes;

			public string GetErrorMessage()
			{
				return Utilities.FixedByteArrayToString(ErrorMessageBytes);
			}

			public void SetErrorMessage(string message)
			{
				ErrorMessageBytes = Utilities.StringToFixedByteArray(message, ERROR_MESSAGE_LEN, true);
			}

			public byte[] ToByteArray()
			{
				Writer writer = new Writer(1 + 1 + 1 + ERROR_MESSAGE_LEN);
				writer.Write((byte)MessageId);
				writer.Write(SubCode1);
				writer.Write(SubCode2);
				writer.Write(ErrorMessageBytes, ERROR_MESSAGE_LEN);
				return writer.GetBytes();
			}

			public static bool FromByteArray(Reader br, ref ErrorMessage msg)
			{
				msg.MessageId = (Id)br.ReadByte();
				msg.SubCode1 = br.ReadByte();
				msg.SubCode2 = br.ReadByte();
				msg.ErrorMessageBytes = br.ReadBytes(ERROR_MESSAGE_LEN);
				return true;
			}

			/// <summary>
			/// Same subcode rules as GeneralMessage.ToString, but the result always begins with
			/// "Error".
			/// </summary>
			public override string ToString()
			{
				if (SubCode2 != 0)
				{
					return "Error (" + SubCode1.ToString() + ", " + SubCode2.ToString() + "): " + GetErrorMessage();
				}
				else if (SubCode1 != 0)
				{
					return "Error (" + SubCode1.ToString() + "): " + GetErrorMessage();
				}
				return "Error: " + GetErrorMessage();
			}
		}


		/// <summary>
		/// A request naming game, version, platform, set, range and entry count, 14 bytes long.
		/// </summary>
		public struct GetScores
		{
			public Id MessageId;
			public ushort ServerVersion;
			public ushort GameVersion;
			public byte Platform;
			public GameId GameId;
			public uint Set;
			public Range Range;
			public ushort NumberOfEntries;

			public byte[] ToByteArray()
			{
				// 1 id + 2 + 2 versions + 1 platform + 1 game + 4 set + 1 range + 2 count = 14
				// bytes; GameId and Range are cast to one byte, so values above 255 would not
				// survive the round trip.
				Writer writer = new Writer(1 + 2 + 2 + 1 + 1 + 4 + 1 + 2);
				writer.Write((byte)MessageId);
				writer.Write(ServerVersion);
				writer.Write(GameVersion);
				writer.Write(Platform);
				writer.Write((byte)GameId);
				writer.Write(Set);
				writer.Write((byte)Range);
				writer.Write(NumberOfEntries);
				return writer.GetBytes();
			}

			public static bool FromByteArray(Reader br, ref GetScores msg)
			{
				msg.MessageId = (Id)br.ReadByte();
				msg.ServerVersion = br.ReadUInt16();
				msg.GameVersion = br.ReadUInt16();
				msg.Platform = br.ReadByte();
				msg.GameId = (GameId)br.ReadByte();
				msg.Set = br.ReadUInt32();
				msg.Range = (Range)br.ReadByte();
				msg.NumberOfEntries = br.ReadUInt16();
				return true;
			}

			public override string ToString()
			{
				// ServerVersion and NumberOfEntries are left out, and Platform prints as a
				// character, e.g. byte 87 shows as W.
				return string.Format("G: {0}, GV:{1}, P:{2}, S: {3}, R:{4}", GameId, GameVersion, (char)Platform, Set, Range);
			}
		}

		/// <summary>
		/// Only read here; GetByteArraySize reports its 5 bytes, an id plus a 32-bit entry count.
		/// </summary>
		public struct ScoresHeader
		{
			public Id MessageId;
			public uint NumScoreEntries;

			public static int GetByteArraySize()
			{
				return 1 + 4;
			}

			public static bool FromByteArray(Reader br, ref ScoresHeader msg)
			{
				msg.MessageId = (Id)br.ReadByte();
				msg.NumScoreEntries = br.ReadUInt32();
				return true;
			}
		}

		/// <summary>
		/// One score record with no message id; WriteBytes appends it to a caller's Writer, so
		/// several entries can go into one buffer.
		/// </summary>
		public struct ScoreEntry
		{
			public ushort UserId;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			[SuppressMessage("Minor Code Smell", "S2365:Properties should not make collection or array copies", Justification = "")]
			public byte[] NameBytes;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
			[SuppressMessage("Minor Code Smell", "S2365:Properties should not make collection or array copies", Justification = "")]
			public byte[] CountryCodeBytes;
			public byte Platform;
			public Engine.Date Date;
			public int Value1;
			public int Value2;
			public uint Value3;
			public uint Value4;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
			[SuppressMessage("Minor Code Smell", "S2365:Properties should not make collection or array copies", Justification = "")]
			public byte[] ExtraIdBytes;

			public string GetName()
			{
				return Utilities.FixedByteArrayToString(NameBytes);
			}

			public void SetName(string name)
			{
				NameBytes = Utilities.StringToFixedByteArray(name, 32, true);
			}

			public string GetCountryCode()
			{
				return Utilities.FixedByteArrayToString(CountryCodeBytes);
			}

			public void SetCountryCode(string countryCode)
			{
				CountryCodeBytes = Utilities.StringToFixedByteArray(countryCode, 3, true);
			}

			public string GetExtraId()
			{
				return Utilities.FixedByteArrayToString(ExtraIdBytes);
			}

			/// <summary>
			/// Stores the extra id in 20 bytes, the width WriteBytes and FromByteArray use.
			/// </summary>
			public void SetGetExtraId(string extraId)
			{
				ExtraIdBytes = Utilities.StringToFixedByteArray(extraId, 20, true);
			}

			public static int GetByteArraySize()
			{
				// 2 user id + 32 name + 3 country + 1 platform + 4 date + 16 for four values + 20
				// extra id = 78 bytes; keep it in step with WriteBytes and FromByteArray.
				return 2 + 32 + 3 + 1 + 4 + 4 + 4 + 4 + 4 + 20;
			}

			public void WriteBytes(Writer bWriter)
			{
				bWriter.Write(UserId);
				bWriter.Write(NameBytes, 32);
				bWriter.Write(CountryCodeBytes, 3);
				bWriter.Write(Platform);
				// The date goes out as a number that FromByteArray reads back as a 32-bit unsigned
				// value and restores with SetFromNumber.
				bWriter.Write(Date.GetNumber());
				bWriter.Write(Value1);
				bWriter.Write(Value2);
				bWriter.Write(Value3);
				bWriter.Write(Value4);
				bWriter.Write(ExtraIdBytes, 20);
			}

			/// <summary>
			/// Field order must match WriteBytes exactly; it differs from SubmitScore, where the
			/// extra id comes before the values and the date comes last.
			/// </summary>
			public static bool FromByteArray(Reader br, ref ScoreEntry msg)
			{
				msg.UserId = br.ReadUInt16();
				msg.NameBytes = br.ReadBytes(32);
				msg.CountryCodeBytes = br.ReadBytes(3);
				msg.Platform = br.ReadByte();
				msg.Date.SetFromNumber(br.ReadUInt32());
				msg.Value1 = br.ReadInt32();
				msg.Value2 = br.ReadInt32();
				msg.Value3 = br.ReadUInt32();
				msg.Value4 = br.ReadUInt32();
				msg.ExtraIdBytes = br.ReadBytes(20);
				return true;
			}

			/// <summary>
			/// Checks date, user id, name and country code in that order and stops at the first
			/// failure; the date test passes 2000 and true and logs nothing here, while the other
			/// checks log a reason, and a null or zero-length array counts as missing.
			/// </summary>
			public bool IsValid()
			{
				if (!Date.IsValid(2000, true))
				{
					return false;
				}

				if (UserId == 0)
				{
					Log.Error("No user id");
					return false;
				}

				if (NameBytes == null || NameBytes.Length == 0)
				{
					Log.Error("No name");
					return false;
				}

				if (CountryCodeBytes == null || CountryCodeBytes.Length == 0)
				{
					Log.Error("No country code");
					return false;
				}

				return true;
			}

			public override string ToString()
			{
				string strExtraId = GetExtraId();
				// Brackets the extra id only when HasContent reports content.
				if (strExtraId.HasContent())
				{
					strExtraId = " [ " + strExtraId + " ]";
				}
				return string.Format("{0} [ {1}, {2}, {3} ] [ P: {4}, Vs: [ {5}, {6}, {7}, {8} ]{9}", Date, GetName(), GetCountryCode(), UserId,
					(char)Platform, Value1, Value2, Value3, Value4, strExtraId);
			}

		}

		/// <summary>
		/// A score submission with game context, player identity, four values, four flags, a date
		/// and a daily-scores switch.
		/// </summary>
		public struct SubmitScore
		{
			public Id MessageId;
			public ushort ServerVersion;
			public ushort GameVersion;
			public byte Platform;
			public GameId GameId;
			public uint Set;
			public ushort UserId;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			[SuppressMessage("Minor Code Smell", "S2365:Properties should not make collection or array copies", Justification = "")]
			public byte[] NameBytes;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
			[SuppressMessage("Minor Code Smell", "S2365:Properties should not make collection or array copies", Justification = "")]
			public byte[] CountryCodeBytes;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
			[SuppressMessage("Minor Code Smell", "S2365:Properties should not make collection or array copies", Justification = "")]
			public byte[] ExtraIdBytes;
			public int Value1;
			public int Value2;
			public uint Value3;
			public uint Value4;
			public sbyte Flag1;
			public sbyte Flag2;
			public sbyte Flag3;
			public sbyte Flag4;
			public Engine.Date Date;
			public bool UseDailyScores;

			public string GetName()
			{
				return Utilities.FixedByteArrayToString(NameBytes);
			}

			public void SetName(string name)
			{
				NameBytes = Utilities.StringToFixedByteArray(name, 32, true);
			}

			public string GetCountryCode()
			{
				return Utilities.FixedByteArrayToString(CountryCodeBytes);
			}

			public void SetCountryCode(string countryCode)
			{
				CountryCodeBytes = Utilities.StringToFixedByteArray(countryCode, 3, true);
			}

			public string GetExtraId()
			{
				return Utilities.FixedByteArrayToString(ExtraIdBytes);
			}

			public void SetExtraId(string extraId)
			{
				ExtraIdBytes = Utilities.StringToFixedByteArray(extraId, 20, true);
			}

			public byte[] ToByteArray()
			{
				// Fields before UseDailyScores take 92 bytes: 1 id + 4 versions + 1 platform + 1
				// game + 4 set + 2 user + 55 text + 16 values + 4 flags + 4 date; the capacity
				// allows one more byte for the switch.
				Writer writer = new Writer(92 + 1);
				writer.Write((byte)MessageId);
				writer.Write(ServerVersion);
				writer.Write(GameVersion);
				writer.Write(Platform);
				writer.Write((byte)GameId);
				writer.Write(Set);
				writer.Write(UserId);
				writer.Write(NameBytes, 32);
				writer.Write(CountryCodeBytes, 3);
				writer.Write(ExtraIdBytes, 20);
				writer.Write(Value1);
				writer.Write(Value2);
				writer.Write(Value3);
				writer.Write(Value4);
				writer.Write(Flag1);
				writer.Write(Flag2);
				writer.Write(Flag3);
				writer.Write(Flag4);
				writer.Write(Date.GetNumber());
				writer.Write(UseDailyScores);
				return writer.GetBytes();
			}

			/// <summary>
			/// Must mirror ToByteArray field for field; Date is rebuilt from a 32-bit value with
			/// SetFromNumber and UseDailyScores is read with ReadBool.
			/// </summary>
			public static bool FromByteArray(Reader br, ref SubmitScore msg)
			{
				msg.MessageId = (Id)br.ReadByte();
				msg.ServerVersion = br.ReadUInt16();
				msg.GameVersion = br.ReadUInt16();
				msg.Platform = br.ReadByte();
				msg.GameId = (GameId)br.ReadByte();
				msg.Set = br.ReadUInt32();
				msg.UserId = br.ReadUInt16();
				msg.NameBytes = br.ReadBytes(32);
				msg.CountryCodeBytes = br.ReadBytes(3);
				msg.ExtraIdBytes = br.ReadBytes(20);
				msg.Value1 = br.ReadInt32();
				msg.Value2 = br.ReadInt32();
				msg.Value3 = br.ReadUInt32();
				msg.Value4 = br.ReadUInt32();
				msg.Flag1 = br.ReadSByte();
				msg.Flag2 = br.ReadSByte();
				msg.Flag3 = br.ReadSByte();
				msg.Flag4 = br.ReadSByte();
				msg.Date.SetFromNumber(br.ReadUInt32());
				msg.UseDailyScores = br.ReadBool();
				return true;
			}

			/// <summary>
			/// Runs the same checks as ScoreEntry.IsValid, then also requires a known platform
			/// letter and a positive Value1.
			/// </summary>
			public bool IsValid()
			{
				if (!Date.IsValid(2000, true))
				{
					return false;
				}

				if (UserId == 0)
				{
					Log.Error("No user id");
					return false;
				}

				if (NameBytes == null || NameBytes.Length == 0)
				{
					Log.Error("No name");
					return false;
				}

				if (CountryCodeBytes == null || CountryCodeBytes.Length == 0)
				{
					Log.Error("No country code");
					return false;
				}

				// Platform holds a letter's character code; eleven letters pass and case matters,
				// so 'M' and 'm' are both listed while 'w' fails.
				if (Platform != 'W' && Platform != 'M' && Platform != 'm' && Platform != 'L'
					&& Platform != 'I' && Platform != 'P' && Platform != 'A' && Platform != 'B'
					&& Platform != 'b' && Platform != 'R' && Platform != 'r')
				{
					// Logs the platform as its number rather than as a letter.
					Log.Error(string.Format("Unsupported platform {0}.", (byte)Platform));
					return false;
				}

				// Value1 must be at least 1, so 0 or any negative value is rejected.
				if (Value1 < 1)
				{
					Log.Error(string.Format("Bad value {0}.", Value1));
					return false;
				}

				return true;
			}

			public override string ToString()
			{
				string strExtraId = GetExtraId();
				if (strExtraId.HasContent())
				{
					strExtraId = " [ " + strExtraId + " ]";
				}

				// Date is formatted through its own ToString; versions, flags and UseDailyScores
				// are not shown.
				return string.Format("G: {0}, S: {1}, D:{2}, [ {3}, {4}, {5} ] [ P: {6}, Vs: [ {7}, {8}, {9}, {10} ]{11}", 
					GameId, Set, Date, GetName(), GetCountryCode(), UserId,
					(char)Platform, Value1, Value2, Value3, Value4, strExtraId);
			}
		}
	}
}

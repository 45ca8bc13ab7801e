/*
 * Sends score requests, submissions and deletions to a scores server over the TcpSocketClient
 * base, and decodes the binary replies. Each public method builds a message struct from the
 * caller's versions, the device platform byte and the stored game id. It passes the struct's bytes
 * to SendData, then reads a header to learn which message id came back. When that id is not the
 * one expected for the request, GetGeneralOkErrorOrVersionMessage decodes a general, error or
 * version reply into the out parameters instead. Every out parameter is reset first, so a failing
 * path leaves it null, zero or Unset unless the server supplied a value.
 */
using System;

using Engine;
using Engine.Internet;

using static BrasaRix.Scores;

using Newtonsoft.Json;

using static ScoresServer.Messages;

namespace ScoresServer
{
	public class Client : TcpSocketClient
	{
		/// <summary>
		/// Game id copied into every outgoing message; it is assigned only by the constructor.
		/// </summary>
		private GameId _gameId;

		/// <summary>
		/// The port and the string passed to the base are fixed for every instance; only the
		/// address and the game id vary.
		/// </summary>
		public Client(string url, GameId gameId)
			: base(url, 2991, "ScoresEncV100")
		{
			_gameId = gameId;
		}

		/// <summary>
		/// Returns null for an empty reply, a non-score reply (the out parameters then carry the
		/// server's text or version), a size mismatch, or an entry that fails to parse. A valid
		/// reply with zero entries gives an empty array.
		/// </summary>
		public Messages.ScoreEntry[] RequestScores(ushort serverVersion, ushort gameVersion, uint set,
			BrasaRix.Scores.Range range, ushort numEntries,
			out ushort? receivedServerVersion, out string message, out string errorMessage)
		{
			// Out parameters must be assigned on every return path, including the early returns
			// below.
			receivedServerVersion = null;
			message = null;
			errorMessage = null;

			GetScores request = new GetScores()
			{
				MessageId = Id.GetScores,
				ServerVersion = serverVersion,
				GameVersion = gameVersion,
				Platform = (byte)Platform.GetCurrentDeviceChar(false, false, false, false),
				GameId = _gameId,
				Set = set,
				Range = range,
				NumberOfEntries = numEntries,
			};

			byte[] resultData = SendData(request.ToByteArray());

			if (resultData == null || resultData.Length == 0)
			{
				Log.Error("No data.");
				return null;
			}
			ByteArrays.Reader BR = new ByteArrays.Reader(resultData);

			ScoresHeader header = new ScoresHeader();
			// The header is read from the same reader the loop uses, so BR is left positioned at
			// the first entry.
			ScoresHeader.FromByteArray(BR, ref header);

			// Any other id is a general, error or version reply, and the helper re-decodes the
			// buffer from its start.
			if (header.MessageId != Id.ScoresCompact)
			{
				GetGeneralOkErrorOrVersionMessage(header.MessageId, resultData, out receivedServerVersion, out message, out errorMessage);
				return null;
			}
			Log.Info("Received " + header.NumScoreEntries + " score(s) (" + resultData.Length + " bytes).");

			// The expected length is the header plus fixed-size entries. For example, with a
			// 12-byte header and 20-byte entries, 3 entries need 12 + 3*20 = 72 bytes. Any
			// difference rejects the whole reply before any entry is read.
			int correctSize = (int)(ScoresHeader.GetByteArraySize() + header.NumScoreEntries * Messages.ScoreEntry.GetByteArraySize());
			if (correctSize != resultData.Length)
			{
				Log.Error("Received " + resultData.Length + " not " + correctSize + " bytes.");
				return null;
			}

			Messages.ScoreEntry[] ret = new Messages.ScoreEntry[header.NumScoreEntries];
			for (int i = 0; i < header.NumScoreEntries; i++)
			{
				ret[i] = new Messages.ScoreEntry() { };

				// One entry that fails to parse discards the whole result; no partial array is
				// returned.
				if (!Messages.ScoreEntry.FromByteArray(BR, ref ret[i]))
					return null;
			}

			// Leftover bytes are only logged here, and the parsed entries are still returned.
			if (!BR.HaveReadAll())
				Log.Error("BR did not finish.");

			Log.Info("Read " + header.NumScoreEntries + " score(s).");
			return ret;
		}

		/**************************** New scores ****************************/

		public bool SubmitScore(ushort serverVersion, ushort gameVersion, bool useDailyScores, uint set, Score ss,
			out ushort? receivedServerVersion, out string message, out string errorMessage,
			out SubmitResult submitResult, out int minScoreNeeded)
		{
			// Returns true only when the reply is a submit response that parses. submitResult then
			// holds its first sub-code, and for TooLow, minScoreNeeded holds the number parsed
			// from the message text.
			receivedServerVersion = null;
			message = null;
			errorMessage = null;
			submitResult = SubmitResult.Unset;
			minScoreNeeded = 0;

			// The set argument must equal the score's own set; a mismatch is rejected locally
			// before anything is sent.
			if (set != ss.SetNum)
			{
				Log.Error(string.Format("Set {0} is not the same as the scores set {1}.", set, ss.SetNum));
				errorMessage = "An internal error occurred (sn).";
				return false;
			}

			SubmitScore msg = new SubmitScore()
			{
				MessageId = Id.SubmitScore,
				ServerVersion = serverVersion,
				UseDailyScores = useDailyScores,
				GameVersion = gameVersion,
				Platform = (byte)Platform.GetCurrentDeviceChar(false, false, false, false),
				GameId = _gameId,
				Set = set,
				UserId = ss.UserId,
				Value1 = ss.Value1Int32,
				Value2 = ss.Value2Int32,
				Value3 = ss.Value3Uint32,
				Value4 = ss.Value4Uint32,
				Flag1 = ss.Flag1,
				Flag2 = ss.Flag2,
				Flag3 = ss.Flag3,
				Flag4 = ss.Flag4,

				Date = ss.DateAddedUTC,
			};
			msg.SetName(ss.Name);
			msg.SetCountryCode(ss.CountryCode);
			msg.SetExtraId(ss.FacebookId);

			byte[] resultData = SendData(msg.ToByteArray());

			///// Process response

			if (resultData == null || resultData.Length == 0)
			{
				Log.Error("No data.");
				return false;
			}

			ByteArrays.Reader BR = new ByteArrays.Reader(resultData);
			GeneralMessage response = new GeneralMessage();
			// Only the message id from this read is used to choose the branch.
			GeneralMessage.FromByteArray(BR, ref response);
			if (response.MessageId != Id.SubmitResponse)
			{
				GetGeneralOkErrorOrVersionMessage(response.MessageId, resultData, out receivedServerVersion, out message, out errorMessage);
				return false;
			}

			Log.Info(string.Format("Received {0} ({1} bytes).", response.MessageId, resultData.Length));

			bool err;
			// The decoded value is discarded; this second decode of the full buffer serves only to
			// report, through err, whether the reply is well formed.
			ByteArrays.ReadStructFromByteArray<GeneralMessage>(resultData, GeneralMessage.FromByteArray, out err);

			if (err)
			{
				errorMessage = "An invalid response was received from the server.";
				return false;
			}

			try
			{
				// The first sub-code is cast directly to SubmitResult, so any byte value passes
				// through as r.
				SubmitResult r = (SubmitResult)response.SubCode1;
				if (response.SubCode2 != 0)
					Log.Error(string.Format("SubCode2 is {0}.", response.SubCode2));

				string resultMessage = response.GetMessage();
				if (r == SubmitResult.TooLow)
				{
					// For TooLow the message text must be an integer: "1500" gives minScoreNeeded
					// 1500. Text that does not parse turns the whole call into a failure.
					if (int.TryParse(resultMessage, out minScoreNeeded))
					{
						submitResult = SubmitResult.TooLow;
						return true;
					}
					Log.Error("Got invalid message text: " + resultMessage);
					errorMessage = "The server did not return the minimum score needed.";
					return false;
				}

				if (resultMessage.HasContent())
					Log.Error("Got unexpected message text: " + resultMessage);

				submitResult = r;
				return true;
			}
			catch (Exception ex)
			{
				// Any exception while reading the reply fields ends in a false return with a
				// generic error message.
				Log.Exception(ex);
				errorMessage = "A problem occurred parsing the score.";
				return false;
			}
		}

		/// <summary>
		/// Same exchange as SubmitScore, but with the DeleteScore id. The full score is sent, and
		/// the reply's first sub-code is returned raw as deleteResult.
		/// </summary>
		public bool DeleteScore(ushort serverVersion, ushort gameVersion, bool useDailyScores, uint set, Score ss,
			out ushort? receivedServerVersion, out string message, out string errorMessage, out byte deleteResult)
		{
			receivedServerVersion = null;
			message = null;
			errorMessage = null;
			deleteResult = 0;

			if (set != ss.SetNum)
			{
				Log.Error(string.Format("Set {0} is not the same as the scores set {1}.", set, ss.SetNum));
				errorMessage = "An internal error occurred (sn).";
				return false;
			}

			SubmitScore msg = new SubmitScore()
			{
				MessageId = Id.DeleteScore,
				ServerVersion = serverVersion,
				UseDailyScores = useDailyScores,
				GameVersion = gameVersion,
				Platform = (byte)Platform.GetCurrentDeviceChar(false, false, false, false),
				GameId = _gameId,
				Set = set,
				UserId = ss.UserId,
				Value1 = ss.Value1Int32,
				Value2 = ss.Value2Int32,
				Value3 = ss.Value3Uint32,
				Value4 = ss.Value4Uint32,
				Flag1 = ss.Flag1,
				Flag2 = ss.Flag2,
				Flag3 = ss.Flag3,
				Flag4 = ss.Flag4,

				Date = ss.DateAddedUTC,
			};
			msg.SetName(ss.Name);
			msg.SetCountryCode(ss.CountryCode);
			msg.SetExtraId(ss.FacebookId);

			byte[] resultData = SendData(msg.ToByteArray());

			///// Process response

			if (resultData == null || resultData.Length == 0)
			{
				Log.Error("No data.");
				return false;
			}

			ByteArrays.Reader BR = new ByteArrays.Reader(resultData);
			GeneralMessage response = new GeneralMessage();
			GeneralMessage.FromByteArray(BR, ref response);
			if (response.MessageId != Id.DeleteResponse)
			{
				GetGeneralOkErrorOrVersionMessage(response.MessageId, resultData, out receivedServerVersion, out message, out errorMessage);
				return false;
			}

			Log.Info(string.Format("Received {0} ({1} bytes).", response.MessageId, resultData.Length));

			bool err;
			ByteArrays.ReadStructFromByteArray<GeneralMessage>(resultData, GeneralMessage.FromByteArray, out err);

			if (err)
			{
				errorMessage = "An invalid response was received from the server.";
				return false;
			}

			try
			{
				string resultMessage = response.GetMessage();
				if (resultMessage.HasContent())
					Log.Error("Got unexpected message text: " + resultMessage);

				// The byte is not interpreted here; its meaning is left to the caller.
				deleteResult = response.SubCode1;

				return true;
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
				errorMessage = "A problem occurred parsing the response.";
				return false;
			}
		}

		/// <summary>
		/// Decodes an unexpected reply from the full buffer into at most one of message,
		/// errorMessage or receivedServerVersion. Each known kind falls back to a fixed
		/// errorMessage if it fails to parse, and any other id yields an error quoting its numeric
		/// value.
		/// </summary>
		private void GetGeneralOkErrorOrVersionMessage(Id messageId, byte[] resultData, 
			out ushort? receivedServerVersion,
			out string message, out string errorMessage)
		{
			receivedServerVersion = null;
			message = null;
			errorMessage = null;
			if (resultData == null)
			{
				Log.Error("No result data.");
				errorMessage = "No data returned from the server.";
				return;
			}
			switch (messageId)
			{
				case Id.GeneralMessage:
				{
					bool err;
					GeneralMessage msgReceived = ByteArrays.ReadStructFromByteArray<GeneralMessage>(
						resultData, GeneralMessage.FromByteArray, out err);

					if (!err)
					{
						Log.Info("Message: " + msgReceived.ToString());
						message = msgReceived.GetMessage();
					}
					else
						errorMessage = "An invalid message was received from the server.";
					break;
				}

				case Id.ErrorMessage:
				{
					bool err;
					ErrorMessage msgReceived = ByteArrays.ReadStructFromByteArray<ErrorMessage>(
						resultData, ErrorMessage.FromByteArray, out err);

					if (!err)
					{
						Log.Error("Result: " + msgReceived.ToString());
						errorMessage = msgReceived.GetErrorMessage();
					}
					else
						errorMessage = "An error message was received from the server.";
					break;
				}

				case Id.VersionMessage:  // Response to send bad version.
				{
					bool err;
					VersionMessage msgReceived = ByteArrays.ReadStructFromByteArray<VersionMessage>(
						resultData, VersionMessage.FromByteArray, out err);

					if (!err)
					{
						Log.Error("Bad version: " + msgReceived.ToString());
						// Only the version is handed back, and errorMessage stays null, so callers
						// must check receivedServerVersion to detect this case.
						receivedServerVersion = msgReceived.ServerVersion;
					}
					else
						errorMessage = "An bad version message was received from the server.";
					break;
				}

				default:
					Log.Error("Got unexpected message id: " + messageId.ToString());
					errorMessage = "Unexpected message (" + (byte)messageId + ") received from the server.";
					break;
			}
		}
	}
}

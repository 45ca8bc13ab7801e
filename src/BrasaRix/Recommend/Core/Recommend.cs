/*
 * Sends one game recommendation by email through a web service, and remembers for the whole
 * process whether any send worked. Setup stores the calling game's id and version.
 * SetGameToBeRecommended stores the game ad being recommended, and Send refuses to run until that
 * is set. Send packs the fields into newline-separated text, then encrypts, compresses and
 * Base64-encodes it into the data query argument. Only a reply matching "Y" counts as success.
 */
using System;
using System.Linq;
using Engine;
using static BrasaRix.GameAds;


namespace BrasaRix.Recommend.Core
{
	public static class Recommend
	{
		const string REC_SEND_EMAIL_CGI ="http://www.recommend-service.example/cgi-bin/common/recommend/RecommendIG.cgi";

		private static GameId _callerGameId;
		private static float _callerVersion;
		private static string _recommendingGameAdTextId;
		private static string _recommendingGameAdTitle;
		private static bool _recommendingRunningProgram;
		/// <summary>
		/// Set after the first successful Send and never cleared, so it covers sends from any
		/// caller.
		/// </summary>
		private static bool _sentSome = false;

		public static void Setup(GameId callerGameId, float callerVersion)
		{
			_callerGameId = callerGameId;
			_callerVersion = callerVersion;
		}

		/// <summary>
		/// An empty text id returns false and keeps the previous selection; Send never uses the
		/// stored title.
		/// </summary>
		public static bool SetGameToBeRecommended(string gameAdTextId, string gameAdTitle, bool recommendingRunningProgram)
		{
			if (gameAdTextId.IsEmpty())
			{
				Log.Error("No text id.");
				return false;
			}
			
			_recommendingGameAdTextId = gameAdTextId;
			_recommendingGameAdTitle = gameAdTitle;
			_recommendingRunningProgram = recommendingRunningProgram;
			return true;
		}

		public static bool Send(string fromNameAlt, string fromEmailAddress, string toEmailAddress, 
			string toFirstName, string toFullName, string verifyCode)
		{
			// Empty here means SetGameToBeRecommended has not yet succeeded.
			if (_recommendingGameAdTextId.IsEmpty())
			{
				Log.ErrorNotSetup(null);
				return false;
			}

			if (!Misc.IsEmailAddressValid(toEmailAddress))
			{
				Log.Error("To email is not valid.");
				return false;
			}

			if (fromEmailAddress.HasContent())
			{
				if (!Misc.IsEmailAddressValid(fromEmailAddress))
				{
					Log.Warning("From email is not valid.");
					fromEmailAddress = null;
				}
			}

			string fromName = "";
			
			if (fromNameAlt != null)
			{
				fromName = fromNameAlt;
			}

			string toName = "";
			
			if (toFullName != null)
			{
				toName = toFullName;
			}

			bool sent = false; 

			if (!sent)
			{
				// Field order is fixed: ad id, caller id, version, device, sender name, sender
				// email, recipient name, recipient email, blank line, verify code. Null strings
				// become empty lines, and F4 turns 1.5 into 1.5000.
				string data = _recommendingGameAdTextId + "\n";
				data += _callerGameId.ToString() + "\n";
				data += _callerVersion.ToString("F4") + "\n";
				data += Platform.GetCurrentDeviceCharAsString(false, false, false, false) + "\n";

				data += fromName + "\n";
				data += fromEmailAddress + "\n";
				data += toName + "\n";
				data += toEmailAddress + "\n";
				data += "\n";
				data += verifyCode + "\n";
				
				string encoded = Compression.EncryptCompressAndEncodeToBase64Data("<RECOMMEND_ENCRYPTION_KEY>", Utilities.AsciiStringToByteArray(data, true), false);

				if (encoded.IsEmpty())
				{
					return false;
				}

				// When the RECOMMEND_URL environment variable is set, it replaces the built-in
				// endpoint.
				string url = (Environment.GetEnvironmentVariable("RECOMMEND_URL") ?? REC_SEND_EMAIL_CGI) + "?" + "data=" + encoded;

				string result = AsyncHelper.RunSync(async () => { return await EngineWebClient.DownloadStringAsync(url, 20); });

				if (result.IsEmpty())
				{
					Log.Error("Could not connect to URL.");
					return false;
				}

				if (!result.Is("Y"))
				{
					Log.Error("Got unexpected result from web:");
					Log.Error("--> " + result);
					return false;
				}

				sent = true; 
			}

			if (!sent)
			{
				Log.Error("Not sent.");
				return false;
			}

			_sentSome = true; 

			return true;
		}

		public static bool WereSomeSent()
		{
			return _sentSome;
		}

		public static void Exit()
		{
		}
	}
}

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

using Engine;
using Engine.GUI;

namespace BrasaRix
{
	/// <summary>
	/// The world score lists: one list per game, set and range, fetched from the scores server
	/// through ScoresServer.Client, kept in an encrypted file in the scores folder, and scores
	/// submitted to (or deleted from) the server.
	/// </summary>
	public class Scores
	{
		/// <summary>
		/// Travels as one byte.
		/// </summary>
		public enum GameId
		{
			SolKlondike = 1
		}

		/// <summary>
		/// Travels as one byte. Ranges run from the widest to the narrowest, so the first range a
		/// new score beats is the most telling one.
		/// </summary>
		public enum Range
		{
			All = 0,
			Any = All,
			Year,
			Month,
			Week,
			Day
		}

		/// <summary>
		/// Sent by the server as SubCode1 of its submit response.
		/// </summary>
		public enum SubmitResult
		{
			Unset = 0,
			AddedNew,
			TooLow,
			IsUpdating,
			OldVersion,
			Error,
			MiscError
		}

		/// <summary>
		/// Indexed by Range.
		/// </summary>
		public static readonly string[] RangesAdjStrs = { "all-time", "yearly", "monthly", "weekly", "daily" };

		public delegate bool ShowPopupMessageDelegate(bool checkIfCanShowPopupOnly, bool showNoticeAndRemoveIt,
			string title, string message, double? removeAnyPopupOnAfterTime);

		/// <summary>
		/// One score line. The meaning of the value and flag slots is up to the game.
		/// </summary>
		public class Score
		{
			public uint SetNum;
			public Date DateAddedUTC;
			public ushort UserId;
			public string Name;
			public string CountryCode;
			public string FacebookId;
			public char Platform = '?';
			public int Value1Int32;
			public int Value2Int32;
			public uint Value3Uint32;
			public uint Value4Uint32;
			public sbyte Flag1;
			public sbyte Flag2;
			public sbyte Flag3;
			public sbyte Flag4;
		}

		[Obfuscation(ApplyToMembers = true, Exclude = true)]
		private class ScoresFileData
		{
			public int V;
			public DateTime U;
			public List<Score> L;
		}

		private class UpdateResult
		{
			public ScoresServer.Messages.ScoreEntry[] Entries;
			public ushort? ServerVersion;
			public string Message;
			public string ErrorMessage;
		}

		public readonly int NUM_RANGES = RangesAdjStrs.Length;

		private string _folder;
		private Encryption _encryption;
		private bool _useDailyScores;

		private bool _isSetup;
		private GameId _gameId;
		private ushort _fileVersion;
		private ushort _serverVersion;
		private ushort _gameVersion;
		private ushort _numEntries;
		private uint _setNum;
		private Range _range;
		private string _serverHost;
		private bool _updateAutomatically;
		private uint _autoUpdateTimeMins;

		private List<Score> _scores = new List<Score>();
		private bool _listLoaded;
		private DateTime? _lastUpdateTime;
		private Task<UpdateResult> _updateTask;

		public Scores(string folder, Encryption encryption, bool useDailyScores)
		{
			_folder = folder;
			_encryption = encryption;
			_useDailyScores = useDailyScores;
		}

		/// <summary>
		/// serverHost null means the SCORES_SERVER_HOST setting, or this machine when it is not set.
		/// </summary>
		public bool Setup(GameId gameId, ushort fileVersion, ushort serverVersion, ushort gameVersion, ushort numEntries,
			uint setNum, Range range, string serverHost, bool updateAutomatically, uint autoUpdateTimeMins)
		{
			if (_folder.IsEmpty() || _encryption == null || setNum == 0 || (int)range < 0 || (int)range >= NUM_RANGES)
			{
				Log.ErrorBadParameters();
				return false;
			}
			_gameId = gameId;
			_fileVersion = fileVersion;
			_serverVersion = serverVersion;
			_gameVersion = gameVersion;
			_numEntries = numEntries;
			_setNum = setNum;
			_range = range;
			_serverHost = serverHost ?? GetServerHostSetting();
			_updateAutomatically = updateAutomatically;
			_autoUpdateTimeMins = autoUpdateTimeMins;
			_scores = new List<Score>();
			_listLoaded = false;
			_lastUpdateTime = null;
			_updateTask = null;
			_isSetup = true;
			return true;
		}

		/// <summary>
		/// The scores server's host: the SCORES_SERVER_HOST setting, else this machine.
		/// </summary>
		private static string GetServerHostSetting()
		{
			return Environment.GetEnvironmentVariable("SCORES_SERVER_HOST") ?? "127.0.0.1";
		}

		/// <summary>
		/// A download still running is left to finish and its result is dropped.
		/// </summary>
		public void End()
		{
			_isSetup = false;
			_updateTask = null;
			_scores = new List<Score>();
			_listLoaded = false;
		}

		public bool IsSetup()
		{
			return _isSetup;
		}

		public bool IsUpdating()
		{
			return _updateTask != null;
		}

		public int GetNumScores()
		{
			return _scores.Count;
		}

		public Score GetScore(int num)
		{
			if (num < 0 || num >= _scores.Count)
			{
				Log.ErrorBadParameters();
				return null;
			}
			return _scores[num];
		}

		public List<Score> GetScoresList(bool makeCopy)
		{
			return makeCopy ? new List<Score>(_scores) : _scores;
		}

		private string GetScoresFileName()
		{
			return _folder + "/W" + (int)_gameId + "_" + _setNum + "_" + (int)_range + (_useDailyScores ? "d" : "") + ".scw";
		}

		public bool DeleteScoresFile()
		{
			if (!_isSetup)
			{
				Log.ErrorNotSetup();
				return false;
			}
			string fileName = GetScoresFileName();
			return !Engine.File.Exists(fileName) || Engine.File.Delete(fileName, true);
		}

		/// <summary>
		/// A file of another version, or one that cannot be read, is deleted.
		/// </summary>
		private bool ReadScoresFile()
		{
			string fileName = GetScoresFileName();
			if (!Engine.File.Exists(fileName))
			{
				return false;
			}
			bool readOk;
			ScoresFileData data = _encryption.ReadJson<ScoresFileData>(fileName, out readOk);
			if (!readOk || data == null || data.V != _fileVersion || data.L == null)
			{
				Log.Error("Deleting unreadable world scores file.");
				Engine.File.Delete(fileName, true);
				return false;
			}
			_scores = data.L;
			_lastUpdateTime = data.U;
			_listLoaded = true;
			return true;
		}

		private bool WriteScoresFile()
		{
			return _encryption.WriteJson<ScoresFileData>(GetScoresFileName(),
				new ScoresFileData { V = _fileVersion, U = _lastUpdateTime ?? DateTime.UtcNow, L = _scores });
		}

		/// <summary>
		/// Returns 2 when the list was just read from its file, 1 when a download was started or
		/// is running, otherwise 0. A download starts when forced, or when updating automatically
		/// and the last one is older than the auto update time.
		/// </summary>
		public sbyte UpdateIfNeeded(uint setNum, bool forceUpdate)
		{
			if (!_isSetup)
			{
				Log.ErrorNotSetup();
				return 0;
			}
			if (IsUpdating())
			{
				return 1;
			}
			if (setNum != _setNum)
			{
				Log.Error(string.Format("Set {0} is not the set up set {1}.", setNum, _setNum));
				return 0;
			}
			sbyte ret = 0;
			if (!_listLoaded && ReadScoresFile())
			{
				ret = 2;
			}
			if (forceUpdate || (_updateAutomatically &&
				(_lastUpdateTime == null || (DateTime.UtcNow - _lastUpdateTime.Value).TotalMinutes >= _autoUpdateTimeMins)))
			{
				if (Update() && ret == 0)
				{
					ret = 1;
				}
			}
			return ret;
		}

		/// <summary>
		/// Starts downloading the list in the background; IsUpdateFinished collects the result.
		/// </summary>
		public bool Update()
		{
			if (!_isSetup)
			{
				Log.ErrorNotSetup();
				return false;
			}
			if (IsUpdating())
			{
				return true;
			}
			_lastUpdateTime = DateTime.UtcNow;
			string serverHost = _serverHost;
			GameId gameId = _gameId;
			ushort serverVersion = _serverVersion;
			ushort gameVersion = _gameVersion;
			uint setNum = _setNum;
			Range range = _range;
			ushort numEntries = _numEntries;
			_updateTask = Task.Run(delegate
			{
				UpdateResult r = new UpdateResult();
				ScoresServer.Client client = new ScoresServer.Client(serverHost, gameId);
				if (!client.Connect())
				{
					r.ErrorMessage = "Could not connect to the scores server.";
					return r;
				}
				try
				{
					r.Entries = client.RequestScores(serverVersion, gameVersion, setNum, range, numEntries,
						out r.ServerVersion, out r.Message, out r.ErrorMessage);
				}
				catch (Exception ex)
				{
					Log.Exception(ex);
					r.ErrorMessage = "An invalid response was received from the server.";
				}
				client.Disconnect();
				return r;
			});
			return true;
		}

		/// <summary>
		/// Returns 0 while downloading, 1 when the new list is in place, -1 on an error and -2 when
		/// the download gave no list but nothing is wrong to show as a failure (a server message,
		/// an old version, or the set changed meanwhile).
		/// </summary>
		public sbyte IsUpdateFinished(uint setNum, out DataDownloader.Status status, out string message, out bool oldVersion)
		{
			status = DataDownloader.Status.Idle;
			message = null;
			oldVersion = false;
			if (_updateTask == null)
			{
				return 0;
			}
			if (!_updateTask.IsCompleted)
			{
				status = DataDownloader.Status.Downloading;
				return 0;
			}
			UpdateResult r = _updateTask.Result;
			_updateTask = null;
			if (setNum != _setNum)
			{
				status = DataDownloader.Status.Cancelled;
				return -2;
			}
			if (r.ServerVersion != null)
			{
				status = DataDownloader.Status.Error;
				oldVersion = true;
				return -2;
			}
			if (r.Entries == null)
			{
				if (r.Message.HasContent())
				{
					status = DataDownloader.Status.CompletedOk;
					message = r.Message;
					return -2;
				}
				status = DataDownloader.Status.Error;
				message = r.ErrorMessage ?? "No scores were received from the server.";
				return -1;
			}
			List<Score> scores = new List<Score>();
			foreach (ScoresServer.Messages.ScoreEntry e in r.Entries)
			{
				if (!e.IsValid())
				{
					continue;
				}
				scores.Add(new Score
				{
					SetNum = _setNum,
					DateAddedUTC = e.Date,
					UserId = e.UserId,
					Name = e.GetName(),
					CountryCode = e.GetCountryCode(),
					FacebookId = e.GetExtraId(),
					Platform = (char)e.Platform,
					Value1Int32 = e.Value1,
					Value2Int32 = e.Value2,
					Value3Uint32 = e.Value3,
					Value4Uint32 = e.Value4
				});
			}
			_scores = scores;
			_listLoaded = true;
			WriteScoresFile();
			status = DataDownloader.Status.CompletedOk;
			return 1;
		}

		/// <summary>
		/// Date, user, name, country code and set; the values are the game's to check.
		/// </summary>
		public static bool IsScoreValid(in Score ss, bool showErrors)
		{
			if (ss == null || ss.SetNum == 0 || !ss.DateAddedUTC.IsValid(2000, showErrors) || ss.UserId == 0 ||
				ss.Name.IsEmpty() || ss.Name.Length > 32 || ss.CountryCode.IsEmpty() || ss.CountryCode.Length > 3)
			{
				if (showErrors)
				{
					Log.Error("Invalid score.");
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Whether date falls on the day, in the week, month and year of now.
		/// </summary>
		public static void GetRangesFromDate(in Date now, in Date date, out bool day, out bool week, out bool month, out bool year)
		{
			year = date.Year == now.Year;
			month = year && date.Month == now.Month;
			day = month && date.Day == now.Day;
			week = date.IsValid() && now.IsInTheSameWeekAs(date);
		}

		/// <summary>
		/// Sends the score at once and tells the player the outcome through showPopup.
		/// minScoreNeeded is set when the score was too low for the list.
		/// </summary>
		public SubmitResult SubmitScore(GameId gameId, ushort serverVersion, ushort gameVersion, uint numEntries, uint setNum,
			Score ss, ShowPopupMessageDelegate showPopup, MWin mwin, out int minScoreNeeded)
		{
			minScoreNeeded = 0;
			SubmitResult result;
			string text;
			if (IsUpdating())
			{
				result = SubmitResult.IsUpdating;
				text = "The scores are being updated. Please try again in a moment.";
			}
			else
			{
				ScoresServer.Client client = new ScoresServer.Client(_serverHost ?? GetServerHostSetting(), gameId);
				ushort? receivedServerVersion = null;
				string message = null;
				string errorMessage = "Could not connect to the scores server.";
				bool ok = false;
				result = SubmitResult.Error;
				if (client.Connect())
				{
					ok = client.SubmitScore(serverVersion, gameVersion, _useDailyScores, setNum, ss,
						out receivedServerVersion, out message, out errorMessage, out result, out minScoreNeeded);
					client.Disconnect();
				}
				if (receivedServerVersion != null)
				{
					result = SubmitResult.OldVersion;
					text = "Please update the game to submit scores.";
				}
				else if (!ok)
				{
					result = message.HasContent() ? SubmitResult.MiscError : SubmitResult.Error;
					text = message.HasContent() ? message : errorMessage;
				}
				else if (result == SubmitResult.AddedNew)
				{
					text = "Your score was added to the world scores.";
				}
				else if (result == SubmitResult.TooLow)
				{
					text = "A score of at least " + minScoreNeeded + " is needed for the world scores.";
				}
				else
				{
					text = "The server answered " + result + ".";
				}
			}
			if (showPopup != null && showPopup(true, false, null, null, null))
			{
				if (mwin != null)
				{
					if (result == SubmitResult.AddedNew)
						mwin.PopupSetGoodColoursForNextPopup();
					else if (result != SubmitResult.TooLow)
						mwin.PopupSetErrorColoursForNextPopup();
				}
				showPopup(false, false, null, text, null);
			}
			return result;
		}

		/// <summary>
		/// True when the server took the request; the line is then also dropped from the list.
		/// </summary>
		public bool DeleteOnlineScore(ushort serverVersion, ushort gameVersion, Score ss)
		{
			if (!_isSetup || ss == null)
			{
				Log.ErrorBadParameters();
				return false;
			}
			ScoresServer.Client client = new ScoresServer.Client(_serverHost, _gameId);
			if (!client.Connect())
			{
				return false;
			}
			ushort? receivedServerVersion;
			string message;
			string errorMessage;
			byte deleteResult;
			bool ok = client.DeleteScore(serverVersion, gameVersion, _useDailyScores, ss.SetNum, ss,
				out receivedServerVersion, out message, out errorMessage, out deleteResult);
			client.Disconnect();
			if (!ok)
			{
				Log.Error("Delete failed: " + (errorMessage ?? message));
				return false;
			}
			if (_scores.Remove(ss))
			{
				WriteScoresFile();
			}
			return true;
		}
	}
}

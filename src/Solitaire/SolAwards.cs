/*
 * Keeps per-user solitaire statistics in a FileData record stored as encrypted JSON, and feeds
 * them into the tasks of an Awards instance. SetupForUser loads the file, or starts fresh when it
 * is absent or unreadable, and then registers the tasks. Game events bump counters, mark the data
 * dirty and call CheckTasksCompleted, while UpdateTasksProgressCB, registered in the constructor,
 * copies the counters into task progress. SaveAsync writes the file, Save blocks on it, and
 * SaveIfNeeded waits up to 10 seconds for an ongoing save before writing dirty data. The event
 * methods return early until SetupForUser has created _fileData.
 */
namespace Solitaire
{
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using Engine;
	using BrasaRix;
	using Solitaire.Core;
	using Program = Solitaire.Core.Program;

	//=========================================================================
	
	class SolAwards
	{
		//---------------------------------------------------------------------

		Program					_program;
		SolGame					_game;
		Awards					_awards;

		/// <summary>
		/// _needsSaving is the dirty flag, and _savesOngoing is true only while SaveAsync is
		/// awaiting its write.
		/// </summary>
		bool					_needsSaving = false;
		bool					_savesOngoing = false;

		/// <summary>
		/// Targets passed to AddTask as its third argument for the matching tasks.
		/// </summary>
		const int				GAMER_AMT	= 25;
		const int				WINNER_AMT	= 10;
		const int				CONT_AMT	= 10;
		const int				CONT_PYR	= 10;
		const int				CONT_TD		= 10;
		const int				REVL_AMT	= 100;

		/// <summary>
		/// These IDs must match between SetupTasks and the lookups in UpdateTasksProgressCB.
		/// </summary>
		static readonly FourCharId GAMER_TASK_ID	= new FourCharId("Gamr");
		static readonly FourCharId WINNER_TASK_ID	= new FourCharId("Winr");
		static readonly FourCharId CONTENDER_TASK_ID= new FourCharId("Cont");
		static readonly FourCharId REVEALER_TASK_ID	= new FourCharId("Revl");
		static readonly FourCharId MYSTICAL_TASK_ID	= new FourCharId("Myst");
		static readonly FourCharId SHARE_TASK_ID	= new FourCharId("Shar");

		FileData				_fileData;

		//=====================================================================

		public SolAwards(SolGame game)
		{
			_game = game;
			_program = game.GetProgram();
			_awards = new Awards(game.GetProgram(),
									   game.GetProgram()._encryption,
									   null,
									   true,
									   0.5f);

			_awards.SetUpdateTasksProgressCallback(UpdateTasksProgressCB);
		}

		//---------------------------------------------------------------------

		public Awards GetAwards()
		{
			return _awards;
		}

		//---------------------------------------------------------------------

		public void UpdateSoundVolume()
		{
			// Volume becomes 0 when award sounds are switched off in the user options.
			_awards.SetSoundVolume(_game.GetUserOptions(false).Sounds.AwardsSoundsOn == true? _game.GetUserOptions(false).Sounds.AwardsSoundsVol : 0.0f);
		}

		//---------------------------------------------------------------------

		private string GetFileName(bool createFolderIfDoesNotExist)
		{
			// Builds the current user's file name with the "awd" argument, creating the folder
			// only when asked.
			return _game.GetUser(false).UserManager.GetUserFileName(_game.GetUser(false).GetNameForFiles(),
																	"awd",
																	createFolderIfDoesNotExist,
																	false);
		}

		//---------------------------------------------------------------------

		public void SetupForUser()
		{
			string str = GetFileName(false);
			_fileData = null;

			// A missing file, a failed read or a null result all lead to fresh data below; a
			// loaded record without Games gets an empty dictionary.
			if (File.Exists(null,
							str,
							false) == true)
			{
				bool success = false;
				_fileData = _program._encryption.ReadJson<FileData>(null,
																	 str,
																	 out success);
				if (success == true &&
					_fileData != null)
				{
					if (_fileData.Games == null)
					{
						Log.Error("No games in file data.");
						_fileData.Games = new Dictionary<GenClass.GameCode, FileDataGame>();
					}
				}
				else
				{
					_fileData = null;
				}
			}

			// For fresh data, the share count is taken at once without marking the data dirty or
			// checking tasks.
			if (_fileData == null)
			{
				_fileData = new FileData();
				UpdateShares(false);
			}

			SetupTasks();
		}

		//---------------------------------------------------------------------

		private bool IsSetup()
		{
			// Besides checking for data, this replaces a null Games dictionary so later lookups
			// can index it.
			if (_fileData == null)
			{
				Log.ErrorNotSetup();
				return false;
			}
			if (_fileData.Games == null)
			{
				Log.Error("No game.");
				_fileData.Games = new Dictionary<GenClass.GameCode, FileDataGame>();
			}

			return true;
		}

		//---------------------------------------------------------------------

		private void NeedsSaving()
		{
			if (_needsSaving == false)
			{
				_needsSaving = true;
			}
		}

		//---------------------------------------------------------------------

		public bool Save()
		{
			// Blocks the caller until the async write finishes.
			return AsyncHelper.RunSync<bool>(() => SaveAsync());
		}

		//---------------------------------------------------------------------

		public async Task<bool> SaveAsync()
		{
			if (IsSetup() == false)
			{
				return false;
			}

			// The flag brackets the await so SaveIfNeeded can wait for it; _needsSaving is cleared
			// even when the write reports failure.
			_savesOngoing = true;
			bool success = await _program._encryption.WriteJsonAsync(null,
																	 GetFileName(true),
																	 _fileData);
			_savesOngoing = false;
			_needsSaving = false;
			return success;
		}

		//---------------------------------------------------------------------

		public void SaveIfNeeded()
		{
			if (IsSetup() == false)
			{
				return;
			}

			// Polls every 0.01 for up to 10 seconds, and if a save is still running it forces the
			// dirty flag so a save happens anyway.
			DateTime hangTime = DateTime.Now.AddSeconds(10.0);
			while (_savesOngoing == true &&
				   DateTime.Now < hangTime)
			{
				Misc.SleepWithHang(0.01);
			}
			if (_savesOngoing == true)
			{
				Log.Error("Ongoing saves did not finish.");
				_needsSaving = true;
			}

			if (_needsSaving == true)
			{
				Save();
			}
		}

		//---------------------------------------------------------------------

		private void SetupTasks()
		{
			// Steam builds pass 5 instead of 3 to the share task.
			int numSharesToWin = 3;
			if (Platform.IsSteam() == true)
			{
				numSharesToWin = 5;
			}

			// Clearing first means repeated SetupForUser calls do not duplicate tasks.
			_awards.RemoveAllTasks();

			_awards.AddTask(GAMER_TASK_ID,
							0L,
							GAMER_AMT,
							250L,
							2500L,
							true,
							5,
							1,
							"PLAYER",
							GLanguageRefs.Awards_PlayerTitle,
							null,
							GLanguageRefs.Awards_PlayerDesc,
							null);

			_awards.AddTask(WINNER_TASK_ID,
							0L,
							WINNER_AMT,
							100L,
							1000L,
							true,
							10,
							4,
							"WINNER",
							GLanguageRefs.Awards_WinnerTitle,
							null,
							GLanguageRefs.Awards_WinnerDesc,
							null);

			_awards.AddTask(CONTENDER_TASK_ID,
							0L,
							CONT_AMT,
							100L,
							1000L,
							true,
							10,
							13,
							"CONTENDER",
							GLanguageRefs.Awards_ContenderTitle,
							null,
							GLanguageRefs.Awards_ContenderDesc,
							null);

			_awards.AddTask(REVEALER_TASK_ID,
							0L,
							REVL_AMT,
							1000L,
							10000L,
							true,
							5,
							16,
							"REVEALER",
							GLanguageRefs.Awards_RevealerTitle,
							null,
							GLanguageRefs.Awards_RevealerDesc,
							null);

			_awards.AddTask(MYSTICAL_TASK_ID,
							0L,
							1L,
							5L,
							25L,
							false,
							10,
							46,
							"MYSTICAL",
							GLanguageRefs.Awards_MysticalTitle,
							null,
							GLanguageRefs.Awards_MysticalDesc,
							null);

			// The share task is left out on UWP, giving 5 tasks instead of 6, and
			// UpdateTasksProgressCB mirrors this so its count matches.
			if (Platform.IsUWP() == false)
			{
				_awards.AddTask(SHARE_TASK_ID,
								0L,
								1L,
								2L,
								numSharesToWin,
								false,
								5,
								49,
								"SHARE",
								GLanguageRefs.Awards_ShareTitle,
								null,
								GLanguageRefs.Awards_ShareDesc,
								null);
			}

			_awards.FinishedAddingTasks();
			UpdateSoundVolume();
		}

		//---------------------------------------------------------------------

		public void NewTableauCardsRevealed(int numCardsTurnedOver)
		{
			if (IsSetup() == false)
			{
				return;
			}

			// Cards revealed during tutorials are not counted.
			if (_game.GetTutorials().AreOn() == true)
			{
				return;
			}

			_fileData.NumTableauCardsRevealed += numCardsTurnedOver;
			NeedsSaving();

			// Checks only when the running total lands exactly on a multiple of 100: moving from
			// 97 to 100 checks, but moving from 98 to 101 does not.
			if ((_fileData.NumTableauCardsRevealed % 100) == 0)
			{
				_awards.CheckTasksCompleted();
			}
		}

		//---------------------------------------------------------------------

		public void PlayedGame(GenClass.GameCode gameCode)
		{
			if (IsSetup() == false)
			{
				return;
			}

			if (gameCode == GenClass.GameCode.UNSET)
			{
				Log.Error("No game code.");
				return;
			}

			if (_game.GetTutorials().AreOn() == true)
			{
				return;
			}

			bool isNew;
			// The overall total rises even if no per-game entry comes back.
			_fileData.NumGamesPlayed++;

			FileDataGame gameData = GetGameDataForGameCode(gameCode, out isNew);
			if (gameData != null)
			{
				gameData.NumPlayed++;
			}

			NeedsSaving();
			_awards.CheckTasksCompleted();
		}

		//---------------------------------------------------------------------

		public void WonGame(GenClass.GameCode gameCode,
							int score)
		{
			if (IsSetup() == false)
			{
				return;
			}

			if (gameCode == GenClass.GameCode.UNSET)
			{
				Log.Error("No game code.");
				return;
			}

			if (_game.GetTutorials().AreOn() == true)
			{
				return;
			}

			bool isNew;
			_fileData.NumGamesWon++;

			FileDataGame gameData = GetGameDataForGameCode(gameCode, out isNew);
			if (gameData != null)
			{
				gameData.NumWon++;
			}

			if (score > 0)
			{
				// Counts a positive score that is a multiple of 1111 (1111, 2222, …) or exactly
				// 1234 or 4321; for example, 3333 counts and 1235 does not.
				if ((score % 1111) == 0 ||
					score == 1234 ||
					score == 4321)
				{
					_fileData.NumMysticalScores++;
				}
			}

			NeedsSaving();
			_awards.CheckTasksCompleted();
		}

		//---------------------------------------------------------------------

		public void SubmittedGameScore(GenClass.GameCode gameCode,
									   int score)
		{
			if (IsSetup() == false)
			{
				return;
			}

			if (gameCode == GenClass.GameCode.UNSET)
			{
				Log.Error("No game code.");
				return;
			}

			// Unlike played and won games, submitted scores are counted during tutorials too.
			_fileData.NumScoresSubmitted++;

			bool isNew;
			FileDataGame gameData = GetGameDataForGameCode(gameCode, out isNew);
			if (gameData != null)
			{
				gameData.NumScoresSubmitted++;
			}

			NeedsSaving();
			_awards.CheckTasksCompleted();
		}

		//---------------------------------------------------------------------

		private FileDataGame GetGameDataForGameCode(GenClass.GameCode gameCode,
													out bool addedNewEntry)
		{
			addedNewEntry = false;

			if (gameCode == GenClass.GameCode.UNSET)
			{
				Log.Error("No game code.");
				return null;
			}

			// An existing key with a null value is repaired in place, while a missing key is added
			// and reported through addedNewEntry.
			if (_fileData.Games.ContainsKey(gameCode) == true)
			{
				if (_fileData.Games[gameCode] == null)
				{
					Log.Error("No game data was set for '" + gameCode.ToString() + "'.");
					_fileData.Games[gameCode] = new FileDataGame();
				}

				return _fileData.Games[gameCode];
			}

			addedNewEntry = true;
			_fileData.Games.Add(gameCode,
								new FileDataGame());

			return _fileData.Games[gameCode];
		}

		//=====================================================================

		[System.Reflection.Obfuscation(Exclude = true)]
		class FileData
		{
			/// <summary>
			/// Serialized as JSON through the encryption helper, so field names form the saved
			/// file's layout.
			/// </summary>
			public long				NumTableauCardsRevealed	= 0;

			public int				NumGamesPlayed			= 0;
			public int				NumGamesWon				= 0;

			public int				NumFreeCellTypeWins		= 0;
			public int				NumKlondikeTypeWins		= 0;
			public int				NumPyramidTypeWins		= 0;
			public int				NumSpiderTypeWins		= 0;
			public int				NumScorpionTypeWins		= 0;
			public int				NumFanTypeWins			= 0;

			public int				NumSkillWins			= 0;
			public int				NumLuckWins				= 0;
			public int				NumDifficultWins		= 0;
			public int				NumTripleDeckWins		= 0;

			public int				NumScoresSubmitted		= 0;
			public int				NumMysticalScores		= 0;

			public int				NumSharesDone			= 0;

			public Dictionary<GenClass.GameCode,FileDataGame>
									Games;

			//-----------------------------------------------------------------

			public FileData()
			{
				Games = new Dictionary<GenClass.GameCode,FileDataGame>();
			}

			//-----------------------------------------------------------------

			public int GetNumDifferentGamesPlayed()
			{
				if (Games == null)
				{
					return 0;
				}
				int num = 0;
				foreach (KeyValuePair<GenClass.GameCode, FileDataGame> kvp in Games)
				{
					if (kvp.Value?.NumPlayed > 0)
					{
						num++;
					}
				}
				return num;
			}

			//-----------------------------------------------------------------

			public int GetNumDifferentGamesWon()
			{
				if (Games == null)
				{
					return 0;
				}
				int num = 0;
				foreach (KeyValuePair<GenClass.GameCode, FileDataGame> kvp in Games)
				{
					if (kvp.Value?.NumWon > 0)
					{
						num++;
					}
				}
				return num;
			}
		}

		//=====================================================================

		[System.Reflection.Obfuscation(Exclude = true)]
		class FileDataGame
		{
			public int				NumPlayed = 0;
			public int				NumWon = 0;

			public int				NumScoresSubmitted = 0;
		}

		//=====================================================================

		public void UpdateShares(bool checkTasks)
		{
			// Returns at once on UWP, which has no share task.
			if (Platform.IsUWP() == true)
			{
				return;
			}

			if (IsSetup() == false)
			{
				return;
			}

			// The share count is overwritten with the number of verified contacts each time; a
			// result of zero returns before anything is marked dirty or checked.
			Contacts c = new Contacts(_program, _game.GetProgram()._encryption);
			_fileData.NumSharesDone = c.GetNumberOfVerifiedContacts();
			if (_fileData.NumSharesDone == 0)
			{
				return;
			}

			// Only with checkTasks set is the new count marked for saving and checked against
			// tasks.
			if (checkTasks == true)
			{
				NeedsSaving();
				_awards.CheckTasksCompleted();
			}
		}

		//---------------------------------------------------------------------

		void UpdateTasksProgressCB(out bool showPopupsIfAny)
		{
			// Assigned first because the out parameter must be set even when no data is loaded
			// yet.
			showPopupsIfAny = _game.GetUserOptions(false).Misc.ShowAwardsPopups;

			if (_fileData == null)
			{
				return;
			}

			int numFoundTasks = 0;

			Awards.Task task = _awards.GetTaskFromID(GAMER_TASK_ID, true);
			if (task != null)
			{
				task.AmountDone = _fileData.NumGamesPlayed;
			}
			// The counter rises whether or not the lookup found the task, and the final comparison
			// with GetNumTasks logs when this list and SetupTasks disagree.
			numFoundTasks++;

			task = _awards.GetTaskFromID(WINNER_TASK_ID, true);
			if (task != null)
			{
				task.AmountDone = _fileData.NumGamesWon;
			}
			numFoundTasks++;

			task = _awards.GetTaskFromID(CONTENDER_TASK_ID, true);
			if (task != null)
			{
				task.AmountDone = _fileData.NumScoresSubmitted;
			}
			numFoundTasks++;

			task = _awards.GetTaskFromID(REVEALER_TASK_ID , true);
			if (task != null)
			{
				task.AmountDone = _fileData.NumTableauCardsRevealed;
			}
			numFoundTasks++;

			task = _awards.GetTaskFromID(MYSTICAL_TASK_ID , true);
			if (task != null)
			{
				task.AmountDone = _fileData.NumMysticalScores;
			}
			numFoundTasks++;

			// The same UWP condition as in SetupTasks keeps the expected count at 5 there.
			if (Platform.IsUWP() == false)
			{
				task = _awards.GetTaskFromID(SHARE_TASK_ID, true);
				if (task != null)
				{
					task.AmountDone = _fileData.NumSharesDone;
				}
				numFoundTasks++;
			}

			if (numFoundTasks != _awards.GetNumTasks())
			{
				Log.Error(string.Format("Tasks not aligned ({0} not {1}).",
										 numFoundTasks,
										 _awards.GetNumTasks()));
			}
		}

		//---------------------------------------------------------------------
	}
}

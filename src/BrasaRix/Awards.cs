/*
 * Tracks a fixed set of tasks that each earn a medal level (Locked, Unlocked, Bronze, Silver,
 * Gold) once their AmountDone passes per-level thresholds, and announces newly earned levels with
 * timed, fading on-screen popups and sounds. Callers register tasks with AddTask, then call
 * FinishedAddingTasks, which runs the progress callback, computes the first levels and loads the
 * level sounds. After that, CheckTasksCompleted re-runs the callback, recomputes levels,
 * percentages and descriptions, and queues a popup for every task whose level rose. Tick advances
 * popup timing and fades each frame and Render draws the queue as a stack. Reached levels are
 * saved and loaded as task-ID and level pairs, plain or through the Encryption object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Engine;
using static Engine.Graphics;
using static Engine.Input;
using static Engine.Misc;
using static Engine.Platform;
using static Engine.Program;
using static Engine.Random;
using static Engine.Time;

namespace BrasaRix
{
	public class Awards
	{
		/// <summary>
		/// Values are used as array indices into Task.Amounts and _levelInfos, so their order and
		/// count must match NUM_LEVELS and the _levelInfos table.
		/// </summary>
		[Obfuscation]
		public enum Level
		{
			Locked,
			Unlocked,
			Bronze,
			Silver,
			Gold
		}

		/// <summary>
		/// Holds one task's thresholds, progress and derived display strings; the internal setters
		/// are filled in by AddTask and UpdateTasksValues, while only AmountDone is meant to be
		/// written from outside.
		/// </summary>
		public class Task
		{
			private readonly string TitleLangToken;
			private readonly string Title;
			private readonly string DescLangToken;
			private readonly string Desc;

			public FourCharId TaskId
			{
				get; internal set;
			}

			public Level CompletedLevel
			{
				get; internal set;
			}

			/// <summary>
			/// Percentage, clamped to 0..100, of the way from the current level's threshold to the
			/// next one; it is 0 at Gold.
			/// </summary>
			public int NextLevelPercCompleted
			{
				get; internal set;
			}

			/// <summary>
			/// Description worded for the threshold of the level already reached; it is null while
			/// the task is Locked.
			/// </summary>
			public string DescPrev
			{
				get; internal set;
			}

			/// <summary>
			/// Description worded for the next level's threshold; it is null once Gold is reached.
			/// </summary>
			public string DescCurrent
			{
				get; internal set;
			}

			public string ProgressStr
			{
				get; internal set;
			}

			/// <summary>
			/// Thresholds indexed by Level: index 0 is always -1 and unused, then the unlock,
			/// bronze, silver and gold amounts.
			/// </summary>
			public long[] Amounts
			{
				get; internal set;
			}

			public bool RevealIfLocked
			{
				get; internal set;
			}

			public int GamerScoreWeight
			{
				get; internal set;
			}

			public int XboxBronzeId
			{
				get; internal set;
			}

			public string SteamAchievementId
			{
				get; internal set;
			}

			/// <summary>
			/// Progress counter compared against Amounts by UpdateTasksValues; it is not persisted
			/// by SaveToFileAsync, only the reached level is.
			/// </summary>
			public long AmountDone
			{
				get; set;
			}

			public Task(string titleLangToken, string title, string descLangToken, string desc)
			{
				TitleLangToken	= titleLangToken;
				Title			= title;
				DescLangToken	= descLangToken;
				Desc			= desc;
			}

			/// <summary>
			/// Uses the literal title when there is no token, a token lookup when there is no
			/// literal, and otherwise passes both to Languages.LSE.
			/// </summary>
			public string GetTitle()
			{
				if(TitleLangToken == null)
				{
					return Title;
				}

				if(Title == null)
				{
					return (Languages.LS(TitleLangToken)?.Text);
				}

				return (Languages.LSE(TitleLangToken, Title, true)?.Text);
			}

			/// <summary>
			/// Picks the description source the same way as GetTitle, then substitutes the given
			/// amount into it.
			/// </summary>
			public string GetDesc(long amount)
			{
				if(DescLangToken == null)
				{
					return ParseDescString(Desc, amount);
				}

				if(Desc == null)
				{
					return ParseDescString(Languages.LS(DescLangToken)?.Text, amount);
				}

				return ParseDescString(Languages.LSE(DescLangToken, Desc, true)?.Text, amount);
			}

			/// <summary>
			/// Returns just the number when the text is empty; otherwise substitutes %1 and
			/// resolves singular/plural choices written as [one|many].
			/// </summary>
			private static string ParseDescString(string desc, long amount)
			{
				if(desc.IsEmpty())
				{
					return (amount.ToString());
				}

				// Example: "Win %1 [game|games]" with amount 3 becomes "Win 3 [game|games]" here,
				// then "Win 3 games" in the loop; with amount 1 it ends as "Win 1 game".
				string output = desc.Replace("%1", amount.ToString());

				// Group 1 is greedy, so each match resolves the last bracketed choice in the
				// string; the loop re-matches until none remain, handling several choices in one
				// text.
				Regex re		= new Regex(@"^(.*)\[(.+)\|(.+)\](.*)$");
				Match match		= re.Match(output);

				while(match.Success)
				{
					output = match.Groups[1].Value;

					if(amount == 1)
					{
						output += match.Groups[2].Value;
					}
					else
					{
						output += match.Groups[3].Value;
					}

					output += match.Groups[4].Value;

					match = re.Match(output);
				}

				return output;
			}

			/// <summary>
			/// Assumes Amounts has five entries, which AddTask always sets up.
			/// </summary>
			public override string ToString()
			{
				return $"{TaskId}: {CompletedLevel}, {NextLevelPercCompleted}%, {AmountDone}, [{Amounts[1]},{Amounts[2]},{Amounts[3]},{Amounts[4]}], {GetTitle()}.";
			}
		}

		/// <summary>
		/// One queued announcement. Box and the Y centres are laid out with the box top at 0;
		/// DrawAwardPopup adds the stacking offset when it draws.
		/// </summary>
		private class Popup
		{
			public FourCharId		TaskId;
			public TextContainer	TitleText;
			public TextContainer	BaseText;
			public Level			Level;
			public Dimension		Box;
			public float			BoxXCen;
			public float			TitleYCen;
			public float			AwardYCen;
			public float			AwardH;
			public float			BaseYCen;
			/// <summary>
			/// Both times are set to 0 by Tick once passed: a zero start means the sound has
			/// played, and a zero stop means fade-out has begun.
			/// </summary>
			public double			StartShowingTime;
			public double			StopShowingTime;
			public float			Fade;
			/// <summary>
			/// +1 while fading in, 0 while fully shown, -1 while fading out.
			/// </summary>
			public sbyte			Fading;

			public override string ToString()
			{
				return $"{TaskId}: {Level} ({TitleText})";
			}
		}

		public enum Position
		{
			TopRight,
			BottomCenter,
			BottomRight
		}

		/// <summary>
		/// Current save format: parallel arrays where Levels[i] is the Level reached by the task
		/// with TaskIDs[i].
		/// </summary>
		[Obfuscation]
		private class FileData
		{
			public float	Version;
			public uint[]	TaskIDs;
			public sbyte[]	Levels;
		}

		/// <summary>
		/// Older save format with one object per task, holding the ID as text and the level.
		/// </summary>
		[Obfuscation]
		private class FileDataLegacy
		{
			public float					Version;
			public FileDataLegacyTask[]		Tasks;
		}

		private class FileDataLegacyTask
		{
			public string	ID;
			public sbyte	LEV;
		}

		public const int NUM_LEVELS						= 5;

		/// <summary>
		/// Texture coordinate bounds of the medal and lock images on the awards sheet, used by the
		/// _levelInfos table.
		/// </summary>
		private const float	GOLD_MEDAL_TU1				= (7f/512f);
		private const float	GOLD_MEDAL_TU2				= (156f/512f);
		private const float	SILVER_MEDAL_TU1			= (179f/512f);
		private const float	SILVER_MEDAL_TU2			= (329f/512f);
		private const float	BRONZE_MEDAL_TU1			= (356f/512f);
		private const float	BRONZE_MEDAL_TU2			= (506f/512f);
		private const float	MEDAL_TV1					= (1f/128f);
		private const float	MEDAL_TV2					= (151f/512f);

		private const float	UNLOCK_TU1					= (72f/256f);
		private const float	UNLOCK_TU2					= (138f/256f);
		private const float LOCK_TU1					= (12f/256f);
		private const float	LOCK_TU2					= (68f/256f);
		private const float	LOCKS_TV1					= (79f/256f);
		private const float	LOCKS_TV2					= (309f/512f);

		/// <summary>
		/// Display colours per level, returned by GetLevelColour.
		/// </summary>
		public readonly static ColourRGB	LockedColour	= (new ColourRGB(90f/255f, 100f/255f, 112f/255f)).Lighten(0.0f);
		public readonly static ColourRGB	UnlockedColour	= (new ColourRGB(90f/255f, 100f/255f, 112f/255f)).Lighten(0.2f);
		public readonly static ColourRGB	BronzeColour	= (new ColourRGB(226f/255f, 125f/255f, 73f/255f)).Lighten(0.1f);
		public readonly static ColourRGB	SilverColour	= (new ColourRGB(223f/255f, 223f/255f, 223f/255f));
		public readonly static ColourRGB	GoldColour		= (new ColourRGB(225f/255f, 189f/255f, 130f/255f));
		public readonly static ColourRGB	GoldColour2		= (new ColourRGB(225f/255f, 165f/255f, 83f/255f));

		/// <summary>
		/// Called before levels are recomputed so the game can bring each Task.AmountDone up to
		/// date; its out flag decides whether newly reached levels get popups.
		/// </summary>
		public delegate void UpdateTasksProgressDelegate(out bool showPopupsIfAny);
		public delegate void TransferCB();

		private Program						_program;
		private Encryption					_encryption;
		/// <summary>
		/// When false there is no Locked state: any task below Bronze is treated as Unlocked.
		/// </summary>
		private bool						_unlockingEnabled;
		/// <summary>
		/// Null means no volume was set; zero or less makes PlayAwardSound return success without
		/// playing.
		/// </summary>
		private float?						_soundVolume;
		private Position					_screenPosition;
		private UpdateTasksProgressDelegate	_updateTasksProgressCb;
		private TransferCB					_transferCb;
		private Texture						_awardsTex;
		private Texture						_overlayTex;
		private ColourRGBA					_boxCol;
		private TexCoords					_boxTc;
		private TexCoords					_progressTc;
		private string						_overlayPicFileName;
		private float						_overlaySizeMult;
		private float						_overlayYposMult;
		private float						_overlayBlend;
        private List<Task>				    _tasks;
		private List<Popup>					_popups;
		/// <summary>
		/// Lets Tick and Render return early when the popup list is empty.
		/// </summary>
		private bool						_havePopups;
		/// <summary>
		/// Set when a level rises and cleared only after a successful save; it makes saving a no-op
		/// when nothing changed and makes loading refuse to run.
		/// </summary>
		private bool						_somethingAwardedSinceLastSave;
		private SoundSet					_soundSet;

		private readonly RenderLayoutInfo[]	_renderLayoutInfos;
		private readonly LevelInfo[]		_levelInfos;

		private static readonly string		DF_PIC			= Platform.AssetsFolderName+"/Common/Awards/Awards.png";
		private static readonly string		DF_UNLOCK_SND	= Platform.AssetsFolderName+"/Common/Awards/Unlock.wav";
		private static readonly string		DF_BRONZE_SND	= Platform.AssetsFolderName+"/Common/Awards/Bronze.wav";
		private static readonly string		DF_SILVER_SND	= Platform.AssetsFolderName+"/Common/Awards/Silver.wav";
		private static readonly string		DF_GOLD_SND		= Platform.AssetsFolderName+"/Common/Awards/Gold.wav";

		/// <summary>
		/// Popup timing in the units of _program._currentTime; fade rates are multiplied by
		/// _program._fpsInverse each tick, so with both at 1 a fade lasts about one unit.
		/// </summary>
		private const double				TIME_BEFORE_SHOW = 2.0;
		private const double				POPUP_SHOWN_TIME = 4.0;
		private const double				TIME_BETWEEN_POPUPS = 2.0;
		private const float					POPUP_FADE_IN_RATE = 1.0f;
		private const float					POPUP_FADE_OUT_RATE = 1.0f;

		public bool HasTransferCB()
		{
			if(_transferCb != null)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public void CallTransferCB()
		{
			if(_transferCb != null)
			{
				_transferCb();
			}
		}

		public bool IsUnlockingEnabled()
		{
			return _unlockingEnabled;
		}

		/// <summary>
		/// Multiplies every popup's alpha when drawn.
		/// </summary>
		public float OverallTransparency = 1.0f;

		/// <summary>
		/// Passing a null soundEngine leaves _soundSet unset; SetSoundEngine can supply one later,
		/// before FinishedAddingTasks loads the sounds.
		/// </summary>
		public Awards(Program program, Encryption encryption, SoundEngine soundEngine, bool unlockingEnabled, float? soundVolume = null)
		{
			_program						= program;
			_encryption						= encryption;
			_unlockingEnabled				= unlockingEnabled;
			_soundVolume					= soundVolume;
			_updateTasksProgressCb			= null;
			_transferCb						= null;
			_awardsTex						= null;
			_overlayTex						= null;
			_boxCol							= new ColourRGBA(1.0f, 1.0f, 1.0f, 1.0f);
			_boxTc							= new TexCoords(0.5f, 1.5f/2.0f, 1.0f, 2.0f/2.0f);
			_progressTc						= new TexCoords(0.0f, 1.5f/2.0f, 0.5f, 2.0f/2.0f);
			_overlayTex						= null;
			_overlayPicFileName				= null;
			_overlaySizeMult				= 1.0f;
			_overlayYposMult				= 0.0f;
			_overlayBlend					= 1.0f;
			_tasks						    = new List<Task>();
			_popups							= new List<Popup>();
			_havePopups						= false;
			_somethingAwardedSinceLastSave	= false;

			// Entries follow the Level enum order, so _levelInfos[(int)level] works: text, overlay
			// tint, texture coordinates, size multiplier and alpha per level.
			_levelInfos = new LevelInfo[]
			{
				new LevelInfo(Languages.LSE("Awards_LevelLocked", "Locked", false		), new ColourRGBA(Colour.Black, 0.1f), new TexCoords(LOCK_TU1,   LOCKS_TV1, LOCK_TU2,   LOCKS_TV2	), 0.5f, 0.3f),
				new LevelInfo(Languages.LSE("Awards_LevelUnlocked", "Unlocked", false	), new ColourRGBA(Colour.Black, 0.1f), new TexCoords(UNLOCK_TU1, LOCKS_TV1, UNLOCK_TU2, LOCKS_TV2	), 0.5f, 0.7f),
				new LevelInfo(Languages.LSE("Awards_LevelBronze", "Bronze", false		), new ColourRGBA(Colour.BrownB, 1.0f	), new TexCoords(BRONZE_MEDAL_TU1, MEDAL_TV1, BRONZE_MEDAL_TU2, MEDAL_TV2	), 0.8f, 1.0f),
				new LevelInfo(Languages.LSE("Awards_LevelSilver", "Silver", false		), new ColourRGBA(Colour.White, 1.0f	), new TexCoords(SILVER_MEDAL_TU1, MEDAL_TV1, SILVER_MEDAL_TU2, MEDAL_TV2	), 0.9f, 1.0f),
				new LevelInfo(Languages.LSE("Awards_LevelGold", "Gold", false			), new ColourRGBA(Colour.YellowB, 1.0f	), new TexCoords(GOLD_MEDAL_TU1, MEDAL_TV1, GOLD_MEDAL_TU2, MEDAL_TV2	), 1.0f, 1.0f),
			};

			// Indexed by the value of _program.GetCurrentLayout(), so the row order must match
			// that layout numbering, as labelled on each row.
			_renderLayoutInfos = new RenderLayoutInfo[]
			{
				new RenderLayoutInfo(1.2f  , 1.0f  , 121.0f , 16.0f  , 16.0f  , 5.0f  , 16.0f , 32.0f ), // Mobile: portrait.
				new RenderLayoutInfo(2.249f, 1.296f, 106.668f, 0.0f  , 31.667f, 0.0f  , 0.0f  , 55.0f ), // Mobile: portrait widescreen.
				new RenderLayoutInfo(1.852f, 1.806f, 150.001f, 0.0f  , 44.333f, 0.0f  , 0.0f  , 55.667f), // Mobile: landscape widescreen.
				new RenderLayoutInfo(2.0f  , 1.0f  , 85.666f, 13.333f, 1.0f   , 9.333f, 13.0f , 32.0f ), // PC: fullscreen.
				new RenderLayoutInfo(1.288f, 1.366f, 121.0f , 10.0f  , 13.667f, 12.0f , 7.334f, 32.0f ), // PC: windowed.
			};

			if(soundEngine != null)
			{
				_soundSet = new SoundSet(_program, soundEngine);
			}
		}

		public void SetSoundEngine(SoundEngine soundEngine)
		{
			if(soundEngine == null)
			{
				return;
			}

			_soundSet = new SoundSet(_program, soundEngine);
		}

		/// <summary>
		/// Stores the volume so FinishedAddingTasks can apply it to sounds loaded later.
		/// </summary>
		public void SetSoundVolume(float volume)
		{
			// NB: This function can be called before FinishedAddingTasks().

			_soundVolume = volume;

			// A volume of zero or less is not pushed to the sounds; PlayAwardSound skips playing
			// instead.
			if((_soundSet != null) && (volume > (0.0f)))
			{
				// NB: We can't use the sound set because it sets the volume on all sounds, not just ours.

				for(int levelNum = 1 ; levelNum < (NUM_LEVELS) ; levelNum++)
				{
					if((_levelInfos[levelNum] != null) && (_levelInfos[levelNum].SoundNum != null))
					{
						_soundSet.SetSoundVolume(_levelInfos[levelNum].SoundNum.Value, volume);
					}
				}
			}
		}

		public void SetUpdateTasksProgressCallback(UpdateTasksProgressDelegate cb)
		{
			_updateTasksProgressCb = cb;
		}

		/// <summary>
		/// Must be called after the last AddTask. The progress callback's popup flag is discarded,
		/// since levels reached before this point are just the starting state. SoundNum values are
		/// reset and reloaded, so calling it again reloads the sounds.
		/// </summary>
		public void FinishedAddingTasks()
		{
			_updateTasksProgressCb?.Invoke(out _);

			UpdateTasksValues();

			for(int i = 0 ; i < NUM_LEVELS ; i++)
			{
				_levelInfos[i].SoundNum = null;
			}

			if(_soundSet != null)
			{
				_levelInfos[(int)Level.Unlocked	].SoundNum = _soundSet.LoadSoundFromContentFile(Awards.DF_UNLOCK_SND, 1);
				_levelInfos[(int)Level.Bronze	].SoundNum = _soundSet.LoadSoundFromContentFile(Awards.DF_BRONZE_SND, 1);
				_levelInfos[(int)Level.Silver	].SoundNum = _soundSet.LoadSoundFromContentFile(Awards.DF_SILVER_SND, 1);
				_levelInfos[(int)Level.Gold		].SoundNum = _soundSet.LoadSoundFromContentFile(Awards.DF_GOLD_SND  , 1);

				if(_soundVolume != null)
				{
					SetSoundVolume(_soundVolume.Value);
				}
			}
		}

		/// <summary>
		/// Returns the live list, so changes by the caller affect this object.
		/// </summary>
		public List<Task> GetTasks()
		{
            return _tasks;
		}

        public void SetTransferCallback(TransferCB cb)
        {
            _transferCb = cb;
		}

		/// <summary>
		/// A missing overlay file is logged and clears the overlay but does not stop the textures
		/// being reloaded; the return value reports the missing file.
		/// </summary>
		public bool SetupOverlay(string overlayPicFileName, float overlaySizeMult, float overlayYposMult, float overlayBlend)
		{
			bool result = true;

			if((overlayPicFileName != null) && (!File.Exists(overlayPicFileName, false)))
			{
				Log.Error($"File does not exist [{overlayPicFileName}].");

				overlayPicFileName	= null;
				result				= false;
			}

			if((overlayPicFileName != null) && (overlayPicFileName.HasContent()))
			{
				_overlayPicFileName	= overlayPicFileName;
				_overlaySizeMult	= overlaySizeMult;
				_overlayYposMult	= overlayYposMult;
				_overlayBlend		= overlayBlend;
			}
			else
			{
				_overlayPicFileName = null;
			}

			// Textures can only be created once graphics exist; otherwise CreateGraphics has to be
			// called later.
			if(_program._graphics != null)
			{
				CreateGraphics();
			}

			return result;
		}

		public bool AddTask(FourCharId taskId, long unlockTaskAmount, long bronzeTaskAmount, long silverTaskAmount, long goldTaskAmount, bool revealIfLocked, int gamerScoreWeight, int xboxBronzeId, string steamAchievementId, string titleLangToken, string title, string descLangToken, string desc = null)
		{
			// NB: unlockTaskAmount can be -1 meaning it isn't used, if unlocking isn't enabled for the app.
			// NB: Similarly, xboxBronzeId can be -1.
			// NB: bronzeTaskAmount etc. can also be -1 to indicate that they are not applicable, but they will all have the same value.

			if((title.IsEmpty()) && (titleLangToken.IsEmpty()) || (desc.IsEmpty() && descLangToken.IsEmpty()))
			{
				Log.ErrorBadParameters();
				return false;
			}

			// Task IDs must be unique; a duplicate is rejected rather than replacing the earlier
			// task.
			if(GetTaskFromID(taskId, false) != null)
			{
				Log.Error($"Task '{taskId}' already exists.");
				return false;
			}

			// Every task starts Locked; the first real level comes from the next UpdateTasksValues
			// run.
			Task task = new Task(titleLangToken, title, descLangToken, desc)
			{
				TaskId				= taskId,
				CompletedLevel		= Level.Locked,
				Amounts				= new long[] { -1, unlockTaskAmount, bronzeTaskAmount, silverTaskAmount, goldTaskAmount },
				RevealIfLocked		= revealIfLocked,
				GamerScoreWeight	= gamerScoreWeight,
				XboxBronzeId		= xboxBronzeId,
				SteamAchievementId	= steamAchievementId
			};

			_tasks.Add(task);

			return true;
		}

		public int GetNumTasks()
		{
			return _tasks.Count;
		}

		/// <summary>
		/// Returns null for an out-of-range index, logging only when asked to.
		/// </summary>
		public Task GetTask(int taskNum, bool showErrorIfDoesNotExist = true)
		{
			if((taskNum < 0) || (taskNum >= GetNumTasks()))
			{
				if(showErrorIfDoesNotExist == true)
				{
					Log.ErrorDoesNotExist();
				}

				return null;
			}

            return _tasks[taskNum];
		}

		/// <summary>
		/// Linear scan in insertion order; returns the first task with a matching ID.
		/// </summary>
		public Task GetTaskFromID(FourCharId taskId, bool showErrorIfNotFound = true)
		{
			//
			// NB: This may be slowish because it searches.
			//

            for(int taskNum = 0 ; taskNum < _tasks.Count ; taskNum++)
			{
                if( _tasks[taskNum] != null && _tasks[taskNum].TaskId == taskId )
				{
                    return _tasks[taskNum];
				}
			}

			if(showErrorIfNotFound == true)
			{
				Log.ErrorDoesNotExist();
			}

			return null;
		}

		public List<Task> GetTasksSortedCopy()
		{
			if((_tasks == null) || (_tasks.Count == 0))
			{
				return new List<Task>();
			}

			// LINQ ordering is stable, so the second sort by level keeps the earlier percentage
			// order among tasks with equal levels: highest level first, then most progress.
			return _tasks.OrderByDescending(x => x.NextLevelPercCompleted).OrderByDescending(x => x.CompletedLevel).ToList();
		}

		/// <summary>
		/// Returns true if any task's level rose; does nothing and returns false when no progress
		/// callback has been set or there are no tasks.
		/// </summary>
		public bool CheckTasksCompleted()
		{
			if(_updateTasksProgressCb == null)
			{
				Log.NoteBadNotSetup();
				return false;
			}

			int n = GetNumTasks();
			if(n <= 0)
			{
				return false;
			}

			// Old levels are captured before the callback so rises can be detected afterwards.
			Level[] oldLevels	= new Level[n];
			int[] oldPercs		= new int[n];

			for(int taskNum = 0 ; taskNum < n ; taskNum++)
			{
				oldLevels[taskNum]	= _tasks[taskNum].CompletedLevel;
				oldPercs[taskNum]	= _tasks[taskNum].NextLevelPercCompleted;
			}

			// The callback can change AmountDone on any task and chooses whether popups are shown
			// for this round.
			_updateTasksProgressCb(out bool showPopupsIfAny);

			bool result = UpdateTasksValues();

			for(int taskNum = 0 ; taskNum < n ; taskNum++)
			{
				Task taskp = _tasks[taskNum];

				if(taskp == null)
				{
					continue;
				}

				// A rise always marks the data as needing a save, even when popups are suppressed.
				if(taskp.CompletedLevel > oldLevels[taskNum])
				{
					_somethingAwardedSinceLastSave = true;

					if(showPopupsIfAny == true)
					{
						AddAwardPopup(taskp);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Recomputes level, progress percentage and description strings for each task from
		/// AmountDone; returns true if any level rose.
		/// </summary>
		private bool UpdateTasksValues()
		{
			if((_tasks == null) || (_tasks.Count == 0))
			{
				return false;
			}

			bool result = false;

			foreach(var taskp in _tasks)
			{
				var oldLevel = taskp.CompletedLevel;

				// Checked from Gold downwards so a task gets the highest level whose threshold it
				// meets.
				if(taskp.AmountDone >= taskp.Amounts[(int)Level.Gold])
				{
					taskp.CompletedLevel = Level.Gold;
				}
				else if(taskp.AmountDone >= taskp.Amounts[(int)Level.Silver])
				{
					taskp.CompletedLevel = Level.Silver;
				}
				else if(taskp.AmountDone >= taskp.Amounts[(int)Level.Bronze])
				{
					taskp.CompletedLevel = Level.Bronze;
				}
				else if((_unlockingEnabled == true) && (taskp.AmountDone >= taskp.Amounts[(int)Level.Unlocked]))
				{
					taskp.CompletedLevel = Level.Unlocked;
				}
				else if(_unlockingEnabled == true)
				{
					taskp.CompletedLevel = Level.Locked;
				}
				else
				{
					taskp.CompletedLevel = Level.Unlocked;
				}

				// A level that went down is logged but the lower level is still kept.
				if(taskp.CompletedLevel > oldLevel)
				{
					result = true;
				}
				else if(oldLevel != taskp.CompletedLevel)
				{
					Log.Error($"Level was {oldLevel} but is now {taskp.CompletedLevel}.");
				}

				// The next threshold to aim for; null only at Gold.
				long? nextLevelAmount;

				if(taskp.CompletedLevel == Level.Gold)
				{
					nextLevelAmount = null;
				}
				else if(taskp.CompletedLevel == Level.Silver)
				{
					nextLevelAmount = taskp.Amounts[(int)Level.Gold];
				}
				else if(taskp.CompletedLevel == Level.Bronze)
				{
					nextLevelAmount = taskp.Amounts[(int)Level.Silver];
				}
				else if(_unlockingEnabled == true)
				{
					if(taskp.CompletedLevel == Level.Unlocked)
					{
						nextLevelAmount = taskp.Amounts[(int)Level.Bronze];
					}
					else
					{
						nextLevelAmount = taskp.Amounts[(int)Level.Unlocked];
					}
				}
				else
				{
					nextLevelAmount = taskp.Amounts[(int)Level.Bronze];
				}

				// Example with unlocking on, Amounts {-1, 0, 10, 50, 100} and AmountDone 30: level
				// Bronze, amountAtCurrentLevel 10, next 50, so the percentage is
				// (30-10)*100/(50-10) = 50.
				long amountAtCurrentLevel = 0;

				if(_unlockingEnabled == true)
				{
					if(taskp.CompletedLevel >= Level.Unlocked)
					{
						amountAtCurrentLevel = taskp.Amounts[(int)taskp.CompletedLevel];
					}
				}
				else
				{
					// Without unlocking, progress below Bronze is measured from 0, since the
					// Unlocked threshold may be -1.
					if(taskp.CompletedLevel >= Level.Bronze)
					{
						amountAtCurrentLevel = taskp.Amounts[(int)taskp.CompletedLevel];
					}
				}

				if(nextLevelAmount != null)
				{
					taskp.NextLevelPercCompleted = 0;

					// Guards the division when the next threshold is not above the current one;
					// the percentage then stays 0.
					if((nextLevelAmount.Value - amountAtCurrentLevel) > 0)
					{
						taskp.NextLevelPercCompleted = (int)(((taskp.AmountDone - amountAtCurrentLevel) * 100) / (nextLevelAmount.Value - amountAtCurrentLevel));
					}

					if(taskp.NextLevelPercCompleted < 0)
					{
						taskp.NextLevelPercCompleted = 0;
					}

					if(taskp.NextLevelPercCompleted > 100)
					{
						taskp.NextLevelPercCompleted = 100;
					}
				}
				else
				{
					taskp.NextLevelPercCompleted = 0;
				}

				taskp.DescCurrent	= null;
				taskp.DescPrev		= null;
				taskp.ProgressStr	= null;

				// Pass 0 builds DescCurrent from the next threshold, pass 1 builds DescPrev from
				// the threshold already reached.
				for(int i = 0 ; i < 2 ; i++)
				{
					long amount;

					if(i == 0)
					{
						amount = (nextLevelAmount != null) ? nextLevelAmount.Value : 0;
					}
					else
					{
						amount = amountAtCurrentLevel;
					}

					string ds = taskp.GetDesc(amount);

					if(i == 0)
					{
						taskp.DescCurrent = ds;
					}
					else
					{
						taskp.DescPrev = ds;
					}
				}

				if(taskp.CompletedLevel == Level.Locked)
				{
					taskp.DescPrev = null;
				}

				if(taskp.CompletedLevel == Level.Gold)
				{
					taskp.DescCurrent = null;
				}

				// Built after the clamping, so it always shows a value between 0 and 100.
				taskp.ProgressStr = (" ") + taskp.NextLevelPercCompleted + "%";
			}

			return result;
		}

		/// <summary>
		/// Queues a popup for the task's current level; the box layout is computed here once, using
		/// the layout and font scale current at that moment.
		/// </summary>
		private bool AddAwardPopup(Task task)
		{
			if((task == null) || ((task.GetTitle()).IsEmpty()))
			{
				Log.ErrorBadParameters();
				return false;
			}

			if((_program == null) || (_popups == null) || (_program._mainFont == null))
			{
				Log.ErrorInternalError();
				return false;
			}

			if(task.CompletedLevel == Level.Locked)
			{
				Log.Error($"Task not completed.");
				return false;
			}

			Font font = _program._mainFont;
			if(font == null)
			{
				Log.Error("No font.");
				return false;
			}

			LevelInfo levelInfo = _levelInfos[(int)task.CompletedLevel];

			// Layout row chosen from the current screen layout; it sets text scale, box height and
			// margins.
			RenderLayoutInfo renderLayoutInfo = _renderLayoutInfos[(int)(_program.GetCurrentLayout())];

			Popup popup = new Popup
			{
				TaskId		= task.TaskId,
				TitleText	= new TextContainer(task.GetTitle().ToUpper()),
				BaseText	= new TextContainer(levelInfo.Text.ToUpper()),
				Level		= task.CompletedLevel,
			};

			// The screen position is shared by all popups, so the latest popup decides where the
			// whole stack is drawn.
			if(Platform.IsMobile())
			{
				_screenPosition = Position.BottomRight;
			}
			else
			{
				_screenPosition = Position.TopRight;
			}

			font.SetScaleIncWidescreen(in renderLayoutInfo.BoxTextScale);
			font.SetColour(1, 1, 1, 1);

			// The font scale must be set before measuring, because the widths decide the box
			// width.
			float titleWidth = font.GetStringWidth(popup.TitleText.Text);

			if(titleWidth <= 0.0f)
			{
				Log.Error("No title text width.");
			}

			float textWidth = font.GetStringWidth(popup.BaseText.Text);

			if(textWidth <= 0.0f)
			{
				Log.Error($"No base text width.");
			}

			// The box is as wide as the longer of the title and level name, plus the horizontal
			// margin.
			float boxW3 = System.Math.Max(titleWidth, textWidth);

			popup.Box			= new Dimension
			{
				W				= boxW3 + renderLayoutInfo.TitleXMargin,
				H				= renderLayoutInfo.BoxHeight
			};

			popup.Box.Y			= (0);

			if((_screenPosition == Position.TopRight) || (_screenPosition == Position.BottomRight))
			{
				// Right positions put the box against the right edge of a 640-wide area; the
				// centre position puts it in the middle at 320.
				popup.Box.X		= (640 - popup.Box.W);
			}
			else
			{
				popup.Box.X		= (320 - (popup.Box.W / 2.0f));
			}

			// From the top: title band, gap, medal area, then the level name band at the bottom,
			// each centre stored for drawing.
			float ypos			= (popup.Box.Y + renderLayoutInfo.TitleYMargin);

			popup.TitleYCen		= ypos + (renderLayoutInfo.TitleHeight / 2.0f);
			ypos				+= renderLayoutInfo.TitleHeight + renderLayoutInfo.TitleYGap;

			float endY			= popup.Box.Y2 - renderLayoutInfo.MedalYMargin - renderLayoutInfo.TitleYGap - renderLayoutInfo.TitleHeight;
			popup.AwardH		= endY - ypos;
			popup.AwardYCen		= ypos + (popup.AwardH / 2.0f);
			popup.BaseYCen		= popup.Box.Y2 - renderLayoutInfo.TitleYMargin - (renderLayoutInfo.TitleHeight / 2.0f);
			popup.BoxXCen		= popup.Box.XCenter;

			// Example: a popup queued at time 10 starts at 12 and stops at 16; one queued at 11
			// follows the previous stop, starting at 18 and stopping at 22.
			popup.StartShowingTime	= _program._currentTime + TIME_BEFORE_SHOW;

			// Chaining only applies while the last popup still has a stop time; once it has begun
			// fading out, the new popup uses the plain delay.
			if(_popups.Count > 0)
			{
				var lastAward = _popups[_popups.Count - 1];

				if((lastAward != null) && (lastAward.StopShowingTime > 0.0))
				{
					popup.StartShowingTime = lastAward.StopShowingTime + TIME_BETWEEN_POPUPS;
				}
			}

			popup.StopShowingTime	= popup.StartShowingTime + POPUP_SHOWN_TIME;

			popup.Fade				= 0.0f;
			popup.Fading			= +1;

			_popups.Add(popup);

			_havePopups = true;

			return true;
		}

		/// <summary>
		/// Returns true without writing when nothing was awarded since the last save.
		/// </summary>
		public async System.Threading.Tasks.Task<bool> SaveToFileAsync(float version, string fileName, bool useLegacyFormat = false)
		{
			if((fileName == null) || (fileName.IsEmpty()) || (version <= 0.0f))
			{
				Log.ErrorBadParameters();
				return false;
			}

			if((_tasks == null) || (_tasks.Count == 0))
			{
				Log.ErrorNotSetup();
				return false;
			}

			if(!_somethingAwardedSinceLastSave)
			{
				return true;
			}

			FileData data		= new FileData();
			data.Version		= version;
			data.TaskIDs		= new uint[_tasks.Count];
			data.Levels			= new sbyte[_tasks.Count];

            for(int taskNum = 0 ; taskNum < _tasks.Count ; taskNum++)
			{
                if(_tasks[taskNum] == null)
				{
                    Log.Error("No task "+taskNum+".");
					return false;
				}

                // Only IDs and levels are written; progress amounts are not saved.
                data.TaskIDs[taskNum]	= (uint)_tasks[taskNum].TaskId;
                data.Levels[taskNum]	= (sbyte)_tasks[taskNum].CompletedLevel;
			}

			// The old file is removed before the new one is written.
			if(File.Exists(fileName, false))
			{
				File.Delete(fileName, true);
			}

			if(_encryption != null)
			{
				if(!useLegacyFormat)
				{
					if(!await _encryption.WriteJsonAsync(fileName, data))
					{
						return false;
					}
				}
				else
				{
					// The legacy format stores each ID as its text form and goes through the
					// compressed and encrypted writer.
					FileDataLegacy dataLegacy	= new FileDataLegacy();
					dataLegacy.Version			= data.Version;
					dataLegacy.Tasks			= new FileDataLegacyTask[data.TaskIDs.Length];

					for(int dataNum = 0 ; dataNum < data.TaskIDs.Length ; dataNum++)
					{
						dataLegacy.Tasks[dataNum]		= new FileDataLegacyTask();
						dataLegacy.Tasks[dataNum].ID	= new FourCharId(data.TaskIDs[dataNum]).ToString();
						dataLegacy.Tasks[dataNum].LEV	= data.Levels[dataNum];
					}

					if(!await _encryption.WriteCompressedAndEncryptedJsonDataAsync(fileName, dataLegacy))
					{
						return false;
					}
				}
			}
			else
			{
				Log.Error("There is no async version of File.WriteJsonToFile yet.");

				if(useLegacyFormat)
				{
					Log.ErrorNotImplemented();
				}

				if(!File.WriteJsonToFile(fileName, data))
				{
					return false;
				}
			}

			// Cleared only after a successful write, so a failed save is retried on the next call.
			_somethingAwardedSinceLastSave = false;
			return true;
		}

		/// <summary>
		/// Applies saved levels to tasks already added; it must run after AddTask, and before any
		/// award is made since the last save.
		/// </summary>
		public bool LoadFromFile(float version, string fileName, bool useLegacyFormat = false)
		{
			if((fileName == null) || (fileName.IsEmpty()) || (version <= 0.0f))
			{
				Log.ErrorBadParameters();
				return false;
			}

			// Refuses to load while unsaved awards exist, so they are not overwritten by older
			// levels from the file.
			if(_somethingAwardedSinceLastSave)
			{
				Log.Error("Something awarded since save.");
				return false;
			}

			if(!File.Exists(fileName, true))
			{
				return false;
			}

			FileData data;
			bool success;

			if(_encryption != null)
			{
				if(!useLegacyFormat)
				{
					data = _encryption.ReadJson<FileData>(fileName, out success);
				}
				else
				{
					FileDataLegacy dataLegacy = _encryption.ReadCompressedAndEncryptedJsonData<FileDataLegacy>(fileName, out success);
					if((dataLegacy != null) && (dataLegacy.Tasks != null))
					{
						data			= new FileData();
						data.Version	= dataLegacy.Version;
						data.TaskIDs	= new uint[dataLegacy.Tasks.Length];
						data.Levels		= new sbyte[dataLegacy.Tasks.Length];

						for(int taskNum = 0 ; taskNum < dataLegacy.Tasks.Length ; taskNum++)
						{
							data.TaskIDs[taskNum]	= (uint)new FourCharId(dataLegacy.Tasks[taskNum].ID);
							data.Levels[taskNum]	= dataLegacy.Tasks[taskNum].LEV;
						}
					}
					else
					{
						data = null;
					}
				}
			}
			else
			{
				if(useLegacyFormat)
				{
					Log.ErrorNotImplemented();
				}

				data = File.ReadJsonFromFile<FileData>(fileName, out success);
			}
			if((data == null) || (!success))
			{
				return false;
			}

			// Versions are compared with a tolerance because they are stored as floats.
			if(!FloatsAreNearlyEqual(data.Version, version))
			{
				Log.Error($"Bad version ({data.Version} not {version}) in file.");
				return false;
			}

			// Requires both arrays present, non-empty and of equal length so they can be read in
			// pairs.
			if((data.TaskIDs == null) || (data.Levels == null) || (data.TaskIDs.Length == 0) || (data.Levels.Length != data.TaskIDs.Length))
			{
				Log.Error("Bad data in file.");
				return false;
			}

			for(int taskNum = 0 ; taskNum < data.TaskIDs.Length ; taskNum++)
			{
				int oldTaskNum = -1;

				// Matched tasks take the saved level directly; percentages and descriptions are
				// not recomputed here. Tasks missing from the file keep their current level.
				for(int i = 0 ; i < GetNumTasks() ; i++)
				{
					Task taskp = GetTask(i);

					if((taskp != null) && (taskp.TaskId == (FourCharId)data.TaskIDs[taskNum]))
					{
						taskp.CompletedLevel	= (Level)data.Levels[taskNum];
						oldTaskNum				= i;
						// Setting i past the end stops the inner scan after the first match.
						i						= GetNumTasks();
					}
				}

				// Unknown IDs in the file are logged and skipped, and loading still succeeds.
				if(oldTaskNum == -1)
				{
					Log.Error($"Could not find task '{(new FourCharId(data.TaskIDs[taskNum]))}'.");
				}
			}

			return true;
		}

		/// <summary>
		/// Clears tasks and any pending popups; the save flag and loaded sounds are left as they
		/// are.
		/// </summary>
		public void RemoveAllTasks()
		{
            if(_tasks != null)
			{
				_tasks.Clear();
			}

			if(_popups != null)
			{
				_popups.Clear();
			}

			_havePopups = false;
		}

		/// <summary>
		/// Destroys existing textures first so it can be called again to reload; returns false if
		/// either texture fails to load and leaves that texture null.
		/// </summary>
		public bool CreateGraphics()
		{
			bool result = true;

			DestroyGraphics();

			_awardsTex = new Texture(_program, null, false);
			if(!_awardsTex.Load(DF_PIC, true, Texture.AlphaType.FromFile))
			{
				_awardsTex	= null;
				result		= false;
			}

			if(_overlayPicFileName.HasContent())
			{
				_overlayTex = new Texture(_program, null, false);
				if(!_overlayTex.Load(_overlayPicFileName, true, Texture.AlphaType.FromFile))
				{
					_overlayTex	= null;
					result		= false;
				}
			}

			return result;
		}

		public void DestroyGraphics()
		{
			if(_overlayTex != null)
			{
				_overlayTex.Destroy();
				_overlayTex = null;
			}

			if(_awardsTex != null)
			{
				_awardsTex.Destroy();
				_awardsTex = null;
			}
		}

		/// <summary>
		/// Call once per frame; the fade step uses _program._fpsInverse as the frame time.
		/// </summary>
		public void Tick()
		{
			if(!_havePopups)
			{
				return;
			}

			for(int popupNum = 0 ; popupNum < _popups.Count ; popupNum++)
			{
				Popup popup = _popups[popupNum];

				if(popup == null)
				{
					continue;
				}

				// Once the stop time passes, the popup switches to fading out, even if it has not
				// fully faded in yet.
				if((popup.StopShowingTime > 0.0)&&(_program._currentTime >= popup.StopShowingTime))
				{
					popup.StopShowingTime = 0.0;
					popup.Fading = -1;
				}

				// A fading-in popup waits until its start time, then plays its level sound once
				// and fades up to full.
				if(popup.Fading > 0.0f)
				{
					if((popup.StartShowingTime == 0.0) || (_program._currentTime >= popup.StartShowingTime))
					{
		                if(popup.StartShowingTime != 0.0)
		                {
		                    popup.StartShowingTime = 0.0;
		                    PlayAwardSound(popup.Level, false);
		                }

						popup.Fade += POPUP_FADE_IN_RATE * _program._fpsInverse;

						if(popup.Fade >= 1.0f)
						{
							popup.Fade = 1.0f;
							popup.Fading = 0;
						}
					}
				}
				else if(popup.Fading < 0.0f)
				{
					popup.Fade -= POPUP_FADE_OUT_RATE * _program._fpsInverse;

					// A fully faded popup is removed and the loop ends, so at most one popup is
					// removed per tick and the index shift causes no skipped entries.
					if(popup.Fade <= 0.0f)
					{
						_popups.RemoveAt(popupNum);

						if(_popups.Count == 0)
						{
							_havePopups = false;
						}

						break;
					}
				}
			}
		}

		/// <summary>
		/// Unknown values are logged and fall back to grey.
		/// </summary>
		public static ColourRGB GetLevelColour(Level level)
		{
			switch(level)
			{
			case Level.Locked:
				return LockedColour;

			case Level.Unlocked:
				return UnlockedColour;

			case Level.Bronze:
				return BronzeColour;

			case Level.Silver:
				return SilverColour;

			case Level.Gold:
				return GoldColour;

			default:
				Log.Error("Unsupported level: "+level);
				return Colour.Gray;
			}
		}

		/// <summary>
		/// Draws nothing until the awards texture is loaded and a popup is queued.
		/// </summary>
		public void Render()
		{
			if(_awardsTex == null)
			{
				return;
			}

			if(!_havePopups)
			{
				return;
			}

			Font font = _program._mainFont;

			if(font == null)
			{
				return;
			}

			using(new SetupFor2DRender(_program._graphics))
			{
				RenderLayoutInfo renderLayoutInfo = _renderLayoutInfos[(int)(_program.GetCurrentLayout())];
				font.SetScaleIncWidescreen(in renderLayoutInfo.BoxTextScale);

				float yPos;

				// At the top, popups stack downwards from 0; otherwise they stack upwards from the
				// bottom of a 480-high area, based on the first popup's height.
				if(_screenPosition == Position.TopRight)
				{
					yPos = 0.0f;
				}
				else
				{
					yPos = 480 - _popups[0].Box.H;
				}

				foreach(Popup popup in _popups)
				{
					DrawAwardPopup(popup, font, ref yPos);
				}
			}
		}

		/// <summary>
		/// Draws one popup at the running offset and moves the offset by the box height, even while
		/// the popup is fading.
		/// </summary>
		private void DrawAwardPopup(Popup ap, Font font, ref float yPos)
		{
			if((font == null)||(ap == null))
			{
				return;
			}

			if(ap.Fade <= 0.0f)
			{
				return;
			}

			float alpha = ap.Fade * OverallTransparency;

			// The stored box is at Y 0, so the stacking offset is added to it and to every stored
			// Y centre.
			Dimension d = new Dimension(ap.Box.X, ap.Box.Y + yPos, ap.Box.W, ap.Box.H);

			RenderBoxBg(in d, alpha);

			DrawAward(ap.Level, ap.BoxXCen, ap.AwardYCen + yPos, ap.AwardH, true, 1.0f, alpha);

			font.PrepareForDrawing(1);

			font.SetColour(1, 1, 1, alpha);
			font.DrawStringAlign(ap.BoxXCen, ap.TitleYCen + yPos, Font.TextAlign.Center, Font.VertTextAlign.Center, ap.TitleText);
			font.DrawStringAlign(ap.BoxXCen, ap.BaseYCen  + yPos, Font.TextAlign.Center, Font.VertTextAlign.Center, ap.BaseText);

			font.RestoreAfterDrawing();

			if(_screenPosition == Position.TopRight)
			{
				yPos += ap.Box.H;
			}
			else
			{
				yPos -= ap.Box.H;
			}
		}

        /// <summary>
        /// Stretches the progress bar region of the awards sheet over the given area in ten
        /// horizontal parts.
        /// </summary>
        public void RenderProgress(in Dimension d, ColourRGBA col)
        {
			if(_awardsTex == null)
			{
				return;
			}

			_awardsTex.SetColour(in col);
			_awardsTex.SetTexCoords(in _progressTc);
            _awardsTex.DrawInPartsHorz(in d, 10, 0.04f, true, true);
        }

		/// <summary>
		/// Draws the box region of the awards sheet as a nine-part box so its corners keep their
		/// shape at any size.
		/// </summary>
		public void RenderBoxBg(in Dimension d, float alpha)
		{
			if(_awardsTex == null)
			{
				return;
			}

			_awardsTex.SetColour(_boxCol.R, _boxCol.G, _boxCol.G, _boxCol.A * alpha);
			_awardsTex.SetTexCoords(in _boxTc);
			_awardsTex.DrawInParts(in d, 10, 10, 0.04f, 0.04f, true, true);
		}

		/// <summary>
		/// Draws the level's medal or lock centred at x, y, then the optional overlay tinted with
		/// the level colour.
		/// </summary>
		public void DrawAward(Level level, float x, float y, float size, bool adjustSize, float additionalSizeMult = 1.0f, float alpha = 1.0f)
		{
			if(_program._graphics == null)
			{
				return;
			}

			if(_awardsTex == null)
			{
				return;
			}

			LevelInfo levelInfo = _levelInfos[(int)level];

			float baseSize;

			// SizeMult evens out medal images of different sizes on the sheet.
			if(adjustSize == true)
			{
				baseSize = size * levelInfo.SizeMult; // NB: This adjusts and keeps the image looking uniform (e.g. some files are smaller).
			}
			else
			{
				baseSize = size;
			}

			// X is widened by the window's widescreen ratio so the image keeps its proportions.
			Vector2 scale = new Vector2(baseSize * _program._window._xWidescreenRatio, baseSize);

			// On mobile, Y is rederived from X and the window aspect, then both are rescaled so Y
			// equals baseSize in portrait and X equals baseSize in landscape.
			if(Platform.IsMobile() && (_program._window._ratio.X > 0))
			{
				if(_program.IsOrientationPortraitOrPortraitUpsideDown())
				{
					scale.Y = scale.X * _program._window._widthOverHeight * 480.0f / 640.0f;

					scale		*= baseSize / scale.Y;
				}
				else
				{
					scale.Y = scale.X * _program._window._widthOverHeight * 480.0f / 640.0f;

					scale		*= baseSize / scale.X;
				}
			}

			if(additionalSizeMult != 1.0f)
			{
				scale.X	*= additionalSizeMult;
				scale.Y	*= additionalSizeMult;
			}

			_awardsTex.SetColour(1.0f, 1.0f, 1.0f, levelInfo.Alpha * alpha);
			_awardsTex.SetTexCoords(in levelInfo.TCs);
			_awardsTex.SetPosition(x - scale.X / 2.0f, y - scale.Y / 2.0f, scale.X, scale.Y);
			_awardsTex.Draw();

			if(_overlayTex != null)
			{
				Vector2 oscale	= scale * _overlaySizeMult;

				// The overlay is raised from the medal centre by _overlayYposMult times the medal
				// height.
				float ypos		= (y - ((scale.Y) * (_overlayYposMult)));

				_overlayTex.SetColour(levelInfo.Col.R, levelInfo.Col.G, levelInfo.Col.B, levelInfo.Col.A * _overlayBlend * alpha);
				_overlayTex.SetPosition(x - oscale.X / 2.0f, ypos - oscale.Y / 2.0f, oscale.X, oscale.Y);
				_overlayTex.Draw();
			}
		}

		/// <summary>
		/// Returns false when there is no sound set or no sound loaded for that level, which is
		/// always the case for Locked.
		/// </summary>
		public bool PlayAwardSound(Level level, bool showErrorIfCannotPlay = true)
		{
			if((_soundSet != null) && (_levelInfos[(int)level].SoundNum != null))
			{
				// A muted volume counts as success so callers do not treat it as an error.
				if((_soundVolume != null) && (_soundVolume <= 0.0f))
				{
					return true;
				}

				return _soundSet.PlaySound(_levelInfos[(int)level].SoundNum.Value);
			}
			else
			{
				if(showErrorIfCannotPlay == true)
				{
					Log.Error($"Cannot play sound for level: {level}");
				}
			}

			return false;
		}

		/// <summary>
		/// Per-layout popup metrics: text scale, box height, title margins and height, gap, medal
		/// margin and horizontal margin.
		/// </summary>
		private class RenderLayoutInfo
		{
			public Vector2	BoxTextScale;
			public float	BoxHeight;
			public float	TitleYMargin;
			public float	TitleHeight;
			public float	TitleYGap;
			public float	MedalYMargin;
			public float	TitleXMargin;

			public RenderLayoutInfo(float textSX, float textSY, float boxH, float titleYM, float titleH, float titleYG, float medalYM, float titleXM)
			{
				BoxTextScale	= new Vector2(textSX, textSY);
				BoxHeight		= boxH;
				TitleYMargin	= titleYM;
				TitleHeight		= titleH;
				TitleYGap		= titleYG;
				MedalYMargin	= medalYM;
				TitleXMargin	= titleXM;
			}
		}

		/// <summary>
		/// Per-level display data; SoundNum stays null until FinishedAddingTasks loads sounds
		/// through a sound set.
		/// </summary>
		private class LevelInfo
		{
			public string		Text;
			public ColourRGBA	Col;
			public TexCoords	TCs;
			public float		SizeMult;
			public float		Alpha;
			public int?			SoundNum;

			public LevelInfo(TextContainer text, ColourRGBA col, TexCoords tcs, float sizeMult, float alpha)
			{
				Text		= text?.Text;
				Col			= col;
				TCs			= tcs;
				SizeMult	= sizeMult;
				Alpha		= alpha;
				SoundNum	= null;
			}
		}
	}
}

/*
 * Holds one user's settings in three JSON files: the general options, a per-game list of options,
 * and a favourites list. It also provides the defaults used when a file is missing, corrupt, has
 * the wrong version, or is being reset. Load resets everything to defaults and then reads each
 * file. A file that fails to load is deleted and falls back to defaults. After loading,
 * UpdateGameOptions pushes the stored camera, set and deck options into the live game modules.
 * Save copies those modules' current state back into the options before writing all three files.
 * GetGameOptionsForCurrentGame looks up or adds the entry for the game being played, caching the
 * index of the last hit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Engine;
using static Solitaire.Core.GenClass;
using BrasaRix;
using BrasaRix.Cards;
using BrasaRix.Cards.GUI;
using BrasaRix.Modules;
using static BrasaRix.Scores;
using Newtonsoft.Json;

namespace Solitaire.Core
{
	public class Options
	{
		[Obfuscation]
		public enum ScoresWhich
		{
			GameInDevice,
			World
		}

		[Obfuscation]
		public class MiscOptions
		{
			public string Language;

			public GameCode GamesPanelGameCode;

			public sbyte CardAlign;

			public sbyte CardSpacing;

			public bool ShowDeckNumCards;

			public sbyte UndoLevel;

			public sbyte FoundationEffects;

			public bool SwapMouseButtons;

			public sbyte Power;

			public bool ShowScore;

			public bool ShowTime;

			public sbyte ShowTimeFormat;

			public bool ShowClock;

			public float ScoreTimeBlend;

			public sbyte GameOverWhatToDo;

			public bool GameOverMoveCards;

			public sbyte GameOverShowText;

			public sbyte BatteryShowType;

			public sbyte BatteryPos;

			public int BatteryThrobPerc;

			public int BatteryTrans;

			public byte PowerType;

			public bool ShowUndoPopup;

			public bool ShowFourColsDeckPopup;

			public IntHolder GameAdNum;

			public sbyte HideMenuMobile;

			public bool HideStatsbarMobile;

			public sbyte HideTypeMobile;

			public sbyte MenuSizeMobile;

			public sbyte MenuPosMobile;

			public int OverallBrightnessMobile;

			public bool ShowBatteryMobile;

			public int CardsBrightnessMobile;

			public int BgBrightnessMobile;

			public BrasaRix.Modules.Resolution.RotationSetting RotationSettingMobile;

			public sbyte CursorSpeed;

			public bool ConvertedStats;

			public bool StartedAGame;

			public bool ShowGameNamesInEnglish;

			public bool ShowedGameNamesNativeOrEnglishPopup;

			public bool ShowAwardsPopups;

			public bool UseLegacyInterface;

			public bool HideInterfaceIcons;

			public bool ShowScoreReductionWarning;
		}

		[Obfuscation]
		public class MiscGameOptions
		{
			public int InternetMinHighScore;
		}

		[Obfuscation]
		public class GameOptions
		{
			/// <summary>The values of AutoplayLevel, in the order of the autoplay list texts.</summary>
			public enum Autoplay { Off, On, Greedy, Grand, NUM_LEVELS }

			/// <summary>
			/// Uses the numbering of the Autoplay enum above (Off = 0 up to Grand = 3);
			/// SetDefaultAutoplayLevelForFullGameNum picks the starting value from the game's own
			/// AutoplayLevels flags.
			/// </summary>
			public sbyte AutoplayLevel;

			public sbyte Variation;

			public uint NumPlays;
		}

		[Obfuscation]
		public class ScoresOptions
		{
			public ScoresWhich Which;

			public BrasaRix.Scores.Range Range;

			public bool UpdateAutomatically;

			public bool AskedForAutoUpdate;

			public bool Friends;

			public sbyte Devices;
		}

		[Obfuscation]
		public class MenuOptions
		{
			public sbyte McType;

			public sbyte OcType;

			public sbyte ScPieSet;

			public sbyte ScGraphSet;

			public sbyte ScGraphType;

			public SolGame.GameState EndGameState;

			public FourCharId EndGameScreen;
		}

		[Obfuscation]
		public class SoundOptions
		{
			public bool CardSoundsOn;

			public float CardSoundsVol;

			public bool ControllerSoundsOn;

			public float ControllerSoundsVol;

			public bool MenuSoundsOn;

			public float MenuSoundsVol;

			public bool GameMusicOn;

			/// <summary>
			/// Expected range is 0 to 100; LoadOptionsFile turns any larger loaded value into 90
			/// and switches music on.
			/// </summary>
			public byte GameMusicVol100;

			public bool AwardsSoundsOn;

			public float AwardsSoundsVol;
		}

		[Obfuscation]
		public class SolUserOptions
		{
			/// <summary>
			/// Each of the three load methods compares the file's version with 7 using a
			/// near-equality test and deletes the file if it differs, so changing this number
			/// discards every saved file.
			/// </summary>
			public float FileVersion;

			public Modules.Options ModulesOptions;

			public BrasaRix.Modules.Cameras.CameraOptions CameraOptionsStore;

			public Lights.Options LightOptions;

			public BrasaRix.Modules.Sets.SetsOptions SetsOptionsStore;

			public Decks.DecksOptions DeckOptionsStore;

			public MiscOptions Misc = new MiscOptions();

			public ScoresOptions Scores = new ScoresOptions();

			public MenuOptions Menus = new MenuOptions();

			public SoundOptions Sounds = new SoundOptions();

			public byte OcmLastMonth;

			public byte OcmLastYear1;

			public byte OcmLastYear2;

			public bool PromptedToReviewApp;

			public int CurrentTipNum;

			public sbyte MainMenuTabPos;

			public int ClickedFriendsButton;

			public int ClickedVideoButton;

			public int ClickedTipsButton;

			public int ClickedGamesButton;

			public int ClickedShareButton;

			public DateTime? ClickedShareButtonDate;

			public sbyte VideosType;

			public bool VideosViewedUpgradeVideo;

			public int UpgradesLastPackSelected;

			public uint LastGameSeedNumber;

			public sbyte GameSpeed;

			public int ClickedDlcButton;
		}

		[Obfuscation]
		public class UserSingleGameOptions
		{
			/// <summary>
			/// Stored as the text of a GameCode value and matched with Is rather than by enum
			/// comparison.
			/// </summary>
			public string GameCode;

			public int GameScore;

			public int GameTimeDeciSecs;

			public GameOptions GameOptions = new GameOptions();

			public MiscGameOptions MiscOptions = new MiscGameOptions();
		}

		[Obfuscation]
		public class UserAllGamesOptions
		{
			public float FileVersion;

			public List<UserSingleGameOptions> Games = new List<UserSingleGameOptions>();
		}

		[Obfuscation]
		public class UserFavs
		{
			public float FileVersion;

			public List<string> GameCodes = new List<string>();
		}

		public enum FileType
		{
			Options,
			AllGamesOptions,
			Favs
		}

		public enum UserFileType
		{
			UserFileTypeUser,
			UserFileTypeOptions,
			UserFileTypeFavs,
			UserFileTypeFacebook,
			UserFileTypeStatsA,
			UserFileTypeStatsB,
			UserFileTypeOcm,
			UserFileTypeAccount,
			UserFileTypeChallenges,
			UserFileTypeChalStats
		}

		[Obfuscation(ApplyToMembers = false)]
		public class UserExtraData
		{
			[Obfuscation]
			public string GameVersion_1000;

			[Obfuscation]
			public Date DateToUnlockGame;

			[Obfuscation]
			public BoolOneByte ExtraGameUnlocked;

			[Obfuscation]
			public BoolOneByte AlgerianPatienceUnlocked;

			[Obfuscation]
			public BoolOneByte HasDecksDLC;

			/// <summary>
			/// Every new instance, including one created lazily by GetUserExtraData, starts stamped
			/// with the current version string.
			/// </summary>
			public UserExtraData()
			{
				UpdateGameVersion();
			}

			public void UpdateGameVersion()
			{
				// Kept as an integer string scaled by 1000; GetGameVersion parses it and divides,
				// so 7840 reads back as 7.84.
				GameVersion_1000 = 7840.ToString();
			}
		}

		public const int FACEBOOK_ID_MAX_LEN = 64;

		public const int CLICKED_FRIENDS_LATEST_NUMBER = 0;

		public const int CLICKED_VIDEO_LATEST_NUMBER = 0;

		public const int CLICKED_TIPS_LATEST_NUMBER = 0;

		public const int CLICKED_SHARE_LATEST_NUMBER = 1;

		public const int CLICKED_GAMES_LATEST_NUMBER = 0;

		public const int CLICKED_DLC_LATEST_NUMBER = 2;

		internal const float DEFAULT_MENU_SOUNDS_VOLUME = 0.1f;

		internal const float DEFAULT_CONTROLLER_SOUNDS_VOLUME = 0.2f;

		/// <summary>
		/// Source of the user, cards, generator, cameras, sets and decks; SetDefaultOptions
		/// dereferences it, so it must be set before any defaults are built.
		/// </summary>
		private SolGame _game;

		private BrasaRix.Modules.User _user;

		/// <summary>
		/// Replaced wholesale by SetDefaultOptions and by the JSON read in LoadOptionsFile, so
		/// callers should re-fetch it through GetOptions instead of keeping an old reference.
		/// </summary>
		private SolUserOptions _options;

		private UserFavs _favs;

		private UserAllGamesOptions _allGamesOptions;

		/// <summary>
		/// Shared fallback returned by GetGameOptionsForCurrentGame when no real entry can be
		/// found; it is not in _allGamesOptions, so changes made to it are never saved.
		/// </summary>
		private UserSingleGameOptions _emptySingleGameOptions;

		/// <summary>
		/// Index into _allGamesOptions.Games of the last entry returned, or -1 for none; it is not
		/// reset when the list is replaced, so every use re-checks its range and game code.
		/// </summary>
		private int _lastAllGameOptionsEntryNum;

		/// <summary>
		/// The initial 1 is overwritten by SetDefaultAnimationSpeed during construction.
		/// </summary>
		public FloatHolder AnimSpeed = new FloatHolder(1f);

		public SolUserOptions GetOptions()
		{
			return _options;
		}

		public UserFavs GetFavs()
		{
			return _favs;
		}

		/// <summary>
		/// The fields must be assigned before SetDefaultOptions runs, because that call reads
		/// _game; it also replaces the favourites and all-games list created here.
		/// </summary>
		public Options(SolGame game, BrasaRix.Modules.User user)
		{
			_game = game;
			_user = user;
			_favs = new UserFavs();
			_allGamesOptions = new UserAllGamesOptions
			{
				Games = new List<UserSingleGameOptions>()
			};
			_emptySingleGameOptions = new UserSingleGameOptions();
			_lastAllGameOptionsEntryNum = -1;
			SetDefaultOptions();
		}

		/// <summary>
		/// Rebuilds every option group from scratch, then runs the newer-option defaults, rebuilds
		/// the per-game list, clears favourites and pushes camera, set and deck options into the
		/// live modules. It therefore wipes all three data sets, not only the general options.
		/// </summary>
		public void SetDefaultOptions()
		{
			_options = new SolUserOptions();
			_options.FileVersion = 7f;
			_options.Misc.CardAlign = 0;
			_options.Misc.CardSpacing = 0;
			_options.Misc.ShowDeckNumCards = true;
			_options.Misc.FoundationEffects = 3;
			_options.Misc.SwapMouseButtons = false;
			_options.Misc.PowerType = 0;
			_options.Misc.Power = 1;
			_options.Misc.ShowScore = true;
			_options.Misc.ShowTime = true;
			_options.Misc.ShowTimeFormat = 0;
			_options.Misc.ScoreTimeBlend = 0.5f;
			// Several defaults differ by platform: mobile shows the clock but does not move cards
			// at game over, mutes menu sounds and does not update scores automatically; desktop
			// does the opposite.
			if (Platform.IsMobile())
			{
				_options.Misc.ShowClock = true;
			}
			else
			{
				_options.Misc.ShowClock = false;
			}
			_options.Misc.ShowAwardsPopups = true;
			_options.Misc.UseLegacyInterface = false;
			_options.Misc.HideInterfaceIcons = false;
			_options.Misc.ShowScoreReductionWarning = true;
			_options.Misc.GamesPanelGameCode = GameCode.KLON;
			_options.Misc.UndoLevel = 2;
			_options.Misc.GameOverWhatToDo = 0;
			if (Platform.IsMobile())
			{
				_options.Misc.GameOverMoveCards = false;
			}
			else
			{
				_options.Misc.GameOverMoveCards = true;
			}
			_options.Misc.GameOverShowText = 1;
			_options.Sounds.CardSoundsOn = true;
			_options.Sounds.CardSoundsVol = 0.5f;
			_options.Sounds.ControllerSoundsOn = true;
			_options.Sounds.ControllerSoundsVol = 0.2f;
			if (Platform.IsMobile())
			{
				_options.Sounds.MenuSoundsOn = false;
			}
			else
			{
				_options.Sounds.MenuSoundsOn = true;
			}
			_options.Sounds.MenuSoundsVol = 0.1f;
			_options.Sounds.AwardsSoundsOn = true;
			_options.Sounds.AwardsSoundsVol = 0.2f;
			_options.Sounds.GameMusicOn = true;
			_options.Sounds.GameMusicVol100 = 50;
			_options.PromptedToReviewApp = false;
			_options.CurrentTipNum = -1;
			_options.OcmLastMonth = 0;
			_options.OcmLastYear1 = 0;
			_options.OcmLastYear2 = 0;
			_options.Menus.McType = 0;
			_options.Menus.OcType = 0;
			_options.Menus.ScPieSet = 0;
			_options.Menus.ScGraphSet = 0;
			_options.Menus.ScGraphType = 0;
			_options.Menus.EndGameState = SolGame.GameState.Unset;
			_options.Menus.EndGameScreen = FourCharId.NotSet;
			// Uses the current user's country code when a user exists; the null-conditional passes
			// null when there is none.
			_options.ModulesOptions = new Modules.Options(_game.GetUser(true)?.CountryCode);
			_options.CameraOptionsStore = new BrasaRix.Modules.Cameras.CameraOptions();
			_options.LightOptions = new Lights.Options();
			_options.SetsOptionsStore = Sets.GetDefaultOptions();
			_options.DeckOptionsStore = Decks.GetDefaultOptions(_game.GetCards());
			_options.Misc.GameAdNum = new IntHolder(0);
			_options.Misc.ShowUndoPopup = true;
			_options.Misc.ShowFourColsDeckPopup = true;
			_options.Misc.HideMenuMobile = 0;
			_options.Misc.HideStatsbarMobile = false;
			_options.Misc.HideTypeMobile = 0;
			_options.Misc.MenuSizeMobile = 1;
			_options.Misc.OverallBrightnessMobile = 100;
			_options.Misc.CardsBrightnessMobile = 100;
			_options.Misc.BgBrightnessMobile = 100;
			_options.Misc.RotationSettingMobile = BrasaRix.Modules.Resolution.RotationSetting.Normal;
			_options.Misc.BatteryPos = 0;
			_options.Misc.BatteryThrobPerc = 15;
			_options.Misc.BatteryTrans = 30;
			_options.Scores.Which = ScoresWhich.World;
			_options.Scores.Range = BrasaRix.Scores.Range.Year;
			_options.Scores.Friends = false;
			if (Platform.IsMobile())
			{
				_options.Scores.UpdateAutomatically = false;
			}
			else
			{
				_options.Scores.UpdateAutomatically = true;
			}
			_options.Scores.AskedForAutoUpdate = false;
			_options.UpgradesLastPackSelected = 0;
			_options.ClickedFriendsButton = 0;
			_options.VideosType = 0;
			_options.ClickedVideoButton = 0;
			_options.ClickedTipsButton = 0;
			_options.ClickedGamesButton = 0;
			_options.ClickedShareButton = 0;
			_options.ClickedDlcButton = 0;
			_options.VideosViewedUpgradeVideo = false;
			// Must come after the block above because it writes into ModulesOptions, which is only
			// created there.
			SetDefaultNewerOptions();
			SetDefaultAllGamesOptions();
			_favs = new UserFavs();
			// Pushes the defaults just built into the cameras, sets and decks so the live modules
			// match _options.
			UpdateGameOptions();
		}

		/// <summary>
		/// GameSpeed is set before SetDefaultAnimationSpeed because that method reads it; with
		/// GameSpeed 1 the default animation speed becomes 16 on mobile and 12 elsewhere.
		/// </summary>
		public void SetDefaultNewerOptions()
		{
			_options.Misc.CursorSpeed = 0;
			_options.ModulesOptions.HybridMode = Platform.HybridMode.Detect;
			_options.GameSpeed = 1;
			SetDefaultAnimationSpeed();
			_options.Misc.ShowBatteryMobile = true;
		}

		/// <summary>
		/// Only GameSpeed 0 gives the slower value (10 on mobile, 7 elsewhere); any other value,
		/// not just 1, gives the faster one (16 or 12).
		/// </summary>
		public void SetDefaultAnimationSpeed()
		{
			if (Platform.IsMobile())
			{
				if (_options.GameSpeed == 0)
				{
					AnimSpeed.Value = 10f;
					return;
				}
				AnimSpeed.Value = 16f;
				return;
			}
			if (_options.GameSpeed == 0)
			{
				AnimSpeed.Value = 7f;
				return;
			}
			AnimSpeed.Value = 12f;
		}

		public void SetDefaultAllGamesOptions()
		{
			_allGamesOptions = new UserAllGamesOptions
			{
				FileVersion = 7f,
				Games = new List<UserSingleGameOptions>()
			};
			// Builds one default entry for each of the 125 full-list games; a slot with an UNSET
			// code is only logged and skipped.
			for (int i = 0; i < 125; i++)
			{
				if (_game.GetGen().FullGames[i].GameCode != GameCode.UNSET)
				{
					AddDefaultGameOptionsToAllGameOptions(_game.GetGen().FullGames[i].GameCode);
				}
				else
				{
					Log.Error("No game code for entry " + i + ".");
				}
			}
		}

		/// <summary>
		/// Returns false for UNSET or a code missing from the full game list, and true without
		/// adding anything if an entry for the code already exists. A new entry starts with zero
		/// score, time, variation and play count, then gets its autoplay level set.
		/// </summary>
		private bool AddDefaultGameOptionsToAllGameOptions(GameCode gameCode)
		{
			if (gameCode == GameCode.UNSET)
			{
				Log.ErrorBadParameters();
				return false;
			}
			if (_game.GetGen().GetFullListGameNumFromGameCode(gameCode) < 0)
			{
				Log.Error("Game code problem [" + gameCode.ToString() + "]");
				return false;
			}
			// Detects an existing entry by comparing game-code text, so the list keeps at most one
			// entry per code when built through this method.
			if (_allGamesOptions.Games.Where((UserSingleGameOptions x) => x.GameCode.Is(gameCode.ToString())).FirstOrDefault() != null)
			{
				Log.Error("Have game options already for game code " + gameCode.ToString());
				return true;
			}
			UserSingleGameOptions userSingleGameOptions = new UserSingleGameOptions
			{
				GameCode = gameCode.ToString(),
				MiscOptions = new MiscGameOptions(),
				GameTimeDeciSecs = 0,
				GameScore = 0,
				GameOptions = new GameOptions()
			};
			userSingleGameOptions.GameOptions.Variation = 0;
			userSingleGameOptions.GameOptions.NumPlays = 0u;
			_allGamesOptions.Games.Add(userSingleGameOptions);
			SetDefaultAutoplayLevelForFullGameNum(gameCode);
			return true;
		}

		/// <summary>
		/// Runs only after the entry exists, since it looks the entry up by code and logs an error
		/// if it is missing.
		/// </summary>
		private void SetDefaultAutoplayLevelForFullGameNum(GameCode gameCode)
		{
			if (_game == null)
			{
				Log.Error("No game.");
				return;
			}
			if (gameCode == GameCode.UNSET)
			{
				Log.ErrorBadParameters();
				return;
			}
			UserSingleGameOptions userSingleGameOptions = _allGamesOptions.Games.Where((UserSingleGameOptions x) => x.GameCode != null && x.GameCode.Is(gameCode.ToString())).FirstOrDefault();
			if (userSingleGameOptions == null)
			{
				Log.Error("No game options for " + gameCode.ToString() + ".");
				return;
			}
			int fullListGameNumFromGameCode = _game.GetGen().GetFullListGameNumFromGameCode(gameCode);
			if (fullListGameNumFromGameCode < 0)
			{
				return;
			}
			// When flag 0 is set, the first set flag among 1, 2 and 3 wins. For example, flags
			// [true, false, true, true] give level 2, and [true, false, false, false] gives 0.
			// When flag 0 is clear, the level is always 0.
			if (_game.GetGen().FullGames[fullListGameNumFromGameCode].AutoplayLevels[0])
			{
				if (_game.GetGen().FullGames[fullListGameNumFromGameCode].AutoplayLevels[1])
				{
					userSingleGameOptions.GameOptions.AutoplayLevel = 1;
				}
				else if (_game.GetGen().FullGames[fullListGameNumFromGameCode].AutoplayLevels[2])
				{
					userSingleGameOptions.GameOptions.AutoplayLevel = 2;
				}
				else if (_game.GetGen().FullGames[fullListGameNumFromGameCode].AutoplayLevels[3])
				{
					userSingleGameOptions.GameOptions.AutoplayLevel = 3;
				}
				else
				{
					userSingleGameOptions.GameOptions.AutoplayLevel = 0;
				}
				// These two game codes are forced to level 0 whatever their flags say.
				if (_game.GetGen().GetFullListGameCodeFromNum(fullListGameNumFromGameCode) == GameCode.SIRT || _game.GetGen().GetFullListGameCodeFromNum(fullListGameNumFromGameCode) == GameCode.ALGP)
				{
					userSingleGameOptions.GameOptions.AutoplayLevel = 0;
				}
			}
			else
			{
				userSingleGameOptions.GameOptions.AutoplayLevel = 0;
			}
		}

		/// <summary>
		/// Creates the user's extra data on first use. Returns null with no user; the assert fires
		/// in that case unless canBeNull is true. Also returns null, after logging, when the stored
		/// object has a different type.
		/// </summary>
		public UserExtraData GetUserExtraData(bool canBeNull = false)
		{
			Log.Assert(canBeNull || _user != null, "");
			if (_user == null)
			{
				return null;
			}
			if (_user.ExtraData == null)
			{
				_user.ExtraData = new UserExtraData();
			}
			if (_user.ExtraData is UserExtraData)
			{
				return (UserExtraData)_user.ExtraData;
			}
			Log.Error("User extra data has type: " + _user.ExtraData.GetType());
			return null;
		}

		/// <summary>
		/// Maps each file type to its extension; any other value logs and returns null, which
		/// GetFileName treats as empty.
		/// </summary>
		public static string GetFileNameExtension(FileType fileType)
		{
			switch (fileType)
			{
			case FileType.Options:
				return ".opn";
			case FileType.AllGamesOptions:
				return ".gop";
			case FileType.Favs:
				return ".fvr";
			default:
				Log.Error("Unsupported file type: " + fileType.ToString());
				return null;
			}
		}

		/// <summary>
		/// Returns null unless there is a user with a non-empty file name and a user manager; the
		/// final path comes from the user manager.
		/// </summary>
		private string GetFileName(FileType fileType, bool createIfDoesNotExist = false)
		{
			if (_user == null || _user.GetNameForFiles().IsEmpty() || _user.UserManager == null)
			{
				Log.Error("User not setup.");
				return null;
			}
			string fileNameExtension = GetFileNameExtension(fileType);
			if (fileNameExtension.IsEmpty())
			{
				return null;
			}
			return _user.UserManager.GetUserFileName(_user.GetNameForFiles(), fileNameExtension, createIfDoesNotExist, false);
		}

		/// <summary>
		/// Starts from full defaults so any file that fails leaves defaults behind. Only a failed
		/// general-options load makes the result false. A failed options load calls
		/// SetDefaultOptions again, because the failed read may have left _options null or
		/// half-filled; that also resets the per-game list and favourites, which are then loaded
		/// next.
		/// </summary>
		public bool Load(bool newUserCreated, bool forReset)
		{
			bool result = true;
			SetDefaultOptions();
			_favs = new UserFavs();
			if (!LoadOptionsFile(newUserCreated, forReset))
			{
				SetDefaultOptions();
				result = false;
			}
			if (!LoadAllGameOptionsFile(newUserCreated, forReset))
			{
				// A missing or rejected per-game options file also removes the user's saved games
				// before the list is rebuilt from defaults.
				_game.GetGen().RemoveAllSavedGamesForCurrentUser();
				SetDefaultAllGamesOptions();
			}
			if (!LoadFavsFile(newUserCreated, forReset))
			{
				_favs = new UserFavs();
			}
			return result;
		}

		/// <summary>
		/// Returns false when there is no file name, no file, the JSON cannot be read or the
		/// version is wrong; the last two cases delete the file. A reset or new user deletes all
		/// three files, restores defaults and counts as success.
		/// </summary>
		public bool LoadOptionsFile(bool newUserCreated, bool forReset)
		{
			string fileName = GetFileName(FileType.Options);
			if (fileName.IsEmpty())
			{
				return false;
			}
			if (forReset || newUserCreated)
			{
				Engine.File.Delete(null, fileName, true);
				Engine.File.Delete(null, GetFileName(FileType.AllGamesOptions), false);
				Engine.File.Delete(null, GetFileName(FileType.Favs), false);
				SetDefaultOptions();
				return true;
			}
			if (!Engine.File.Exists(null, fileName, false))
			{
				return false;
			}
			bool okay;
			_options = Engine.File.ReadJsonFromFile<SolUserOptions>(null, fileName, out okay);
			if (_options == null || !okay)
			{
				Engine.File.Delete(null, fileName, true);
				return false;
			}
			// The read has already replaced _options at this point, so a version mismatch returns
			// false with a wrong object in place; Load then restores defaults.
			if (!Misc.FloatsAreNearlyEqual(_options.FileVersion, 7f))
			{
				Log.Error("Invalid version in options file (" + _options.FileVersion + " not " + 7f + ")");
				Engine.File.Delete(null, fileName, true);
				return false;
			}
			// Recomputed from the loaded GameSpeed, since the animation speed itself is not among
			// the stored fields.
			SetDefaultAnimationSpeed();
			// Groups absent from an older or partial file come back null and are rebuilt here so
			// later code can dereference them.
			if (_options.ModulesOptions == null)
			{
				_options.ModulesOptions = new Modules.Options(_game.GetUser(true)?.CountryCode);
			}
			if (_options.CameraOptionsStore == null)
			{
				_options.CameraOptionsStore = new BrasaRix.Modules.Cameras.CameraOptions();
			}
			if (_options.LightOptions == null)
			{
				_options.LightOptions = new Lights.Options();
			}
			// Unlike the groups above, the sets options get no null check before this call.
			_options.LightOptions.SetDefaultIfNotOk();
			_options.SetsOptionsStore.SetDefaultIfNotOk();
			if (_options.DeckOptionsStore == null)
			{
				_options.DeckOptionsStore = new Decks.DecksOptions(_game.GetCards(), true);
			}
			if (_options.Sounds.GameMusicVol100 > 100)
			{
				_options.Sounds.GameMusicOn = true;
				_options.Sounds.GameMusicVol100 = 90;
			}
			UpdateGameOptions();
			return true;
		}

		/// <summary>
		/// Camera and deck options are copied into the module's own object, while the sets options
		/// are assigned directly. A missing module only logs, leaving that module unchanged.
		/// </summary>
		private void UpdateGameOptions()
		{
			if (_game.GetCameras() != null && _options.CameraOptionsStore != null)
			{
				_game.GetCameras().Options.CopyFrom(_options.CameraOptionsStore);
			}
			else
			{
				Log.Error("No cameras or camera options.");
			}
			if (_game.GetSets() != null)
			{
				_game.GetSets().Options = _options.SetsOptionsStore;
			}
			else
			{
				Log.Error("No sets.");
			}
			if (_game.GetDecks() != null && _options.DeckOptionsStore != null)
			{
				_game.GetDecks().Options.CopyFrom(in _options.DeckOptionsStore, true);
			}
			else
			{
				Log.Error("No decks or deck options.");
			}
		}

		/// <summary>
		/// Same flow as LoadOptionsFile: reset or new user deletes the file and succeeds, and a
		/// missing file fails without deleting. An unreadable file or version mismatch deletes it
		/// and fails, leading Load to remove saved games and rebuild defaults.
		/// </summary>
		public bool LoadAllGameOptionsFile(bool newUserCreated, bool forReset)
		{
			string fileName = GetFileName(FileType.AllGamesOptions);
			if (fileName.IsEmpty())
			{
				return false;
			}
			if (forReset || newUserCreated)
			{
				Engine.File.Delete(null, fileName, true);
				return true;
			}
			if (!Engine.File.Exists(null, fileName, false))
			{
				return false;
			}
			bool okay;
			_allGamesOptions = Engine.File.ReadJsonFromFile<UserAllGamesOptions>(null, fileName, out okay);
			if (_allGamesOptions == null || !okay)
			{
				Engine.File.Delete(null, fileName, true);
				return false;
			}
			if (!Misc.FloatsAreNearlyEqual(_allGamesOptions.FileVersion, 7f))
			{
				Log.Error("Invalid version in all game options file (" + _allGamesOptions.FileVersion + " not " + 7f + ")");
				Engine.File.Delete(null, fileName, true);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Follows the same pattern for the favourites list; on failure Load replaces _favs with an
		/// empty list.
		/// </summary>
		public bool LoadFavsFile(bool newUserCreated, bool forReset)
		{
			string fileName = GetFileName(FileType.Favs);
			if (fileName.IsEmpty())
			{
				return false;
			}
			if (forReset || newUserCreated)
			{
				Engine.File.Delete(null, fileName, true);
				return true;
			}
			if (!Engine.File.Exists(null, fileName, false))
			{
				return false;
			}
			bool okay;
			_favs = Engine.File.ReadJsonFromFile<UserFavs>(null, fileName, out okay);
			if (_favs == null || !okay)
			{
				Engine.File.Delete(fileName, true);
				return false;
			}
			if (!Misc.FloatsAreNearlyEqual(_favs.FileVersion, 7f))
			{
				Log.Error("Invalid version in favourties file (" + _favs.FileVersion + " not " + 7f + ")");
				Engine.File.Delete(fileName, true);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns 0 when there is no extra data, an empty string, or text that is not an
		/// invariant-culture integer; otherwise the integer divided by 1000.
		/// </summary>
		public float GetGameVersion()
		{
			UserExtraData userExtraData = GetUserExtraData();
			if (userExtraData == null)
			{
				return 0f;
			}
			if (userExtraData.GameVersion_1000.IsEmpty())
			{
				return 0f;
			}
			int result;
			if (!int.TryParse(userExtraData.GameVersion_1000, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
			{
				return 0f;
			}
			return (float)result / 1000f;
		}

		/// <summary>
		/// Keeps the last non-zero shuffle seed of the current game; a zero seed or a missing
		/// current game leaves the stored value unchanged.
		/// </summary>
		public void RecordGameSeedNumber()
		{
			if (_game.GetGen().GenCurrent != null && _game.GetGen().GenCurrent.Vars.ShuffleSeed != 0 && _game.GetGen().GenCurrent.Vars.ShuffleSeed != _options.LastGameSeedNumber)
			{
				_options.LastGameSeedNumber = _game.GetGen().GenCurrent.Vars.ShuffleSeed;
			}
		}

		/// <summary>
		/// Takes a fresh snapshot of the live camera, set and deck options first, so the saved file
		/// reflects any changes made since load. Files are written in order and the method stops at
		/// the first failure, leaving later files unwritten.
		/// </summary>
		public bool Save()
		{
			if (_game.GetCameras() != null)
			{
				_options.CameraOptionsStore = new BrasaRix.Modules.Cameras.CameraOptions(_game.GetCameras().Options);
			}
			else
			{
				_options.CameraOptionsStore = new BrasaRix.Modules.Cameras.CameraOptions();
			}
			// With no sets module the stored value becomes the type's default.
			if (_game.GetSets() != null)
			{
				_options.SetsOptionsStore = _game.GetSets().Options;
			}
			else
			{
				_options.SetsOptionsStore = default(BrasaRix.Modules.Sets.SetsOptions);
			}
			if (_game.GetDecks() != null)
			{
				_options.DeckOptionsStore = new Decks.DecksOptions(in _game.GetDecks().Options, false);
			}
			else
			{
				_options.DeckOptionsStore = Decks.GetDefaultOptions(_game.GetCards());
			}
			_options.FileVersion = 7f;
			if (!SaveOptionsToFile(GetFileName(FileType.Options), _options))
			{
				return false;
			}
			_allGamesOptions.FileVersion = 7f;
			if (!SaveAllGamesOptionsToFile(GetFileName(FileType.AllGamesOptions), _allGamesOptions))
			{
				return false;
			}
			_favs.FileVersion = 7f;
			if (!SaveFavouritesToFile(GetFileName(FileType.Favs), _favs))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Rejects null options and an empty file name, and turns any exception from the JSON write
		/// into a logged false.
		/// </summary>
		public static bool SaveOptionsToFile(string fileName, SolUserOptions options)
		{
			if (options == null)
			{
				Log.ErrorBadParameters();
				return false;
			}
			if (fileName.IsEmpty())
			{
				return false;
			}
			try
			{
				return Engine.File.WriteJsonToFile(null, fileName, options);
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
				return false;
			}
		}

		/// <summary>
		/// Same guards and error handling as SaveOptionsToFile, applied to the per-game list.
		/// </summary>
		public static bool SaveAllGamesOptionsToFile(string fileName, UserAllGamesOptions allGamesOptions)
		{
			if (allGamesOptions == null)
			{
				Log.ErrorBadParameters();
				return false;
			}
			if (fileName.IsEmpty())
			{
				return false;
			}
			try
			{
				return Engine.File.WriteJsonToFile(null, fileName, allGamesOptions);
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
				return false;
			}
		}

		/// <summary>
		/// Same guards and error handling as SaveOptionsToFile, applied to the favourites list.
		/// </summary>
		public static bool SaveFavouritesToFile(string fileName, UserFavs favs)
		{
			if (favs == null)
			{
				Log.ErrorBadParameters();
				return false;
			}
			if (fileName.IsEmpty())
			{
				return false;
			}
			try
			{
				return Engine.File.WriteJsonToFile(null, fileName, favs);
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
				return false;
			}
		}

		/// <summary>
		/// Every failure path logs and returns the shared empty entry rather than null, so callers
		/// can always read fields but any edits are lost. A game with no entry yet gets a default
		/// one appended and cached.
		/// </summary>
		public UserSingleGameOptions GetGameOptionsForCurrentGame()
		{
			if (_game == null)
			{
				Log.Error("No game.");
				return _emptySingleGameOptions;
			}
			if (_user == null || !_user.IsLoaded)
			{
				Log.Error("User not loaded.");
				return _emptySingleGameOptions;
			}
			if (_game.GetGen().CurrentGame < 0 || _game.GetGen().CurrentGame >= _game.GetGen().GG_NUM_GAMES)
			{
				Log.Error("Invalid game num: " + _game.GetGen().CurrentGame + " [" + _game.GetGen().GG_NUM_GAMES + "]");
				return _emptySingleGameOptions;
			}
			// A list that was replaced by a bad read and still carries a wrong version is rebuilt
			// before it is searched.
			if (!Misc.FloatsAreNearlyEqual(_allGamesOptions.FileVersion, 7f))
			{
				SetDefaultAllGamesOptions();
			}
			GameCode? gameCode = _game.GetGen().GamesGetGameCodeAsCode(_game.GetGen().CurrentGame);
			if (!gameCode.HasValue || gameCode == GameCode.UNSET)
			{
				Log.Error("No game code for current game.");
				return _emptySingleGameOptions;
			}
			string text = gameCode.ToString();
			// Fast path: reuse the cached index only if it is still in range and still holds this
			// game's code, which also covers the list having been replaced since the index was
			// stored.
			if (_lastAllGameOptionsEntryNum >= 0 && _lastAllGameOptionsEntryNum < _allGamesOptions.Games.Count && text.Is(_allGamesOptions.Games[_lastAllGameOptionsEntryNum].GameCode))
			{
				return _allGamesOptions.Games[_lastAllGameOptionsEntryNum];
			}
			for (int i = 0; i < _allGamesOptions.Games.Count; i++)
			{
				if (_allGamesOptions.Games[i].GameCode.Is(text))
				{
					_lastAllGameOptionsEntryNum = i;
					return _allGamesOptions.Games[i];
				}
			}
			if (!AddDefaultGameOptionsToAllGameOptions(gameCode.Value))
			{
				Log.Error("Could not add entry");
				return _emptySingleGameOptions;
			}
			// The add can report success without appending when an entry already exists, so this
			// checks that the last entry really is this game before caching its index.
			if (_allGamesOptions.Games.Count == 0 || !_allGamesOptions.Games[_allGamesOptions.Games.Count - 1].GameCode.Is(text))
			{
				Log.Error("Game options were not added for game: " + gameCode);
				return _emptySingleGameOptions;
			}
			_lastAllGameOptionsEntryNum = _allGamesOptions.Games.Count - 1;
			return _allGamesOptions.Games[_allGamesOptions.Games.Count - 1];
		}
	}
}

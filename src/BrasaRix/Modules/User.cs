/*
 * Holds one user's state: an id kept within 1 to 30000, names for files and display, country code,
 * run counter, versions, extra data and an Account. The constructor picks a random id, then
 * creates the Account and has it load by the file name. SetFrom later overwrites versions,
 * counter, extra data and id, and the names and country code only when asked. GetFileName depends
 * on UserManager being set. Unload just clears IsLoaded.
 */
using Engine;

namespace BrasaRix.Modules
{
	public class User
	{
		public const ushort MIN_USER_ID = 1;
		public const ushort MAX_USER_ID = 30000;
		private           Program   _program;
		private           Modules   _modules;
		public            ushort    UserId      { get; private set; }
		private           string    _nameForFiles;
		private           string    _nameForDisplay;
		public            UserManager UserManager;
		public            float     GameVersion;
		public            float     FileVersion;
		public            string    CountryCode;
		public            uint      RunCounter;
		public            Account   Account;
		public            object    ExtraData;
		public            bool      IsLoaded;

		public User(Program program, Modules modules, UserManager userManager, string nameForFiles, string nameForDisplay, string countryCode, uint runCounter, object extraData)
		{
			_program = program;
			_modules = modules;
			UserManager = userManager;
			Account = null;
			_nameForFiles = nameForFiles;
			_nameForDisplay = nameForDisplay;
			// Placeholder id; SetFrom replaces it when saved file data is applied.
			UserId = GenerateNewUserId();
			CountryCode = countryCode;
			RunCounter = runCounter;
			ExtraData = extraData;
			Account = new(_program, _modules);
			// Uses the file name, so nameForFiles must already be assigned above.
			Account?.LoadFromUserFileIfExists(_nameForFiles);
			IsLoaded = true;
		}

		internal void SetFrom(UserManager.UserFileData data, bool setNameAndCountryCodeAlso)
		{
			GameVersion = data.GameVersion;
			FileVersion = data.FileVersion;
			if (setNameAndCountryCodeAlso)
			{
				_nameForFiles = data.GetNameForFiles();
				_nameForDisplay = data.GetNameForDisplay();
				CountryCode = data.GetCountryCode();
			}
			RunCounter = data.RunCounter;
			ExtraData = data.ExtraData;
			// Uses the uint overload, so an out-of-range stored id is logged and the current id is
			// kept.
			SetUserId(data.UserIdLarge);
		}

		public static ushort GenerateNewUserId() { return (ushort)Utilities.RandomNumber(MIN_USER_ID, MAX_USER_ID); }

		public bool SetUserId(ushort userId)
		{
			if (!IsUserIdValid(userId)) { return false; }

			UserId = userId;
			return true;
		}

		public bool SetUserId(uint userId)
		{
			if (!IsUserIdValid(userId)) { return false; }

			// The cast cannot truncate because validation has capped the value at 30000.
			UserId = (ushort)userId;
			return true;
		}

		/// <summary>
		/// Both bounds are inclusive: 0 fails the lower check, 30001 fails the upper, while 1 and
		/// 30000 pass.
		/// </summary>
		public static bool IsUserIdValid(uint userId, bool showErrorIfNotValid = true)
		{
			if (userId < MIN_USER_ID)
			{
				if (showErrorIfNotValid) { Log.Error($"User id {userId} is < {MIN_USER_ID}."); }

				return false;
			}

			if (userId > MAX_USER_ID)
			{
				if (showErrorIfNotValid) { Log.Error($"User id {userId} is > {MAX_USER_ID}."); }

				return false;
			}

			return true;
		}

		public void SetNameForFiles(string nameForFiles) { _nameForFiles = nameForFiles; }
		public void SetNameForDisplay(string nameForDisplay) { _nameForDisplay = nameForDisplay; }

		public string GetNameForDisplay(bool returnNameForFilesIfNone = true)
		{
			// If the display name has no content, the file name is returned instead.
			if (returnNameForFilesIfNone && !_nameForDisplay.HasContent()) { return _nameForFiles; }

			return _nameForDisplay;
		}

		public string GetNameForFiles() { return _nameForFiles; }

		public Program GetProgram(bool canBeNull = false)
		{
			// Asserts only when null is not allowed; the field is returned either way.
			Log.Assert(canBeNull || _program != null, "");
			return _program;
		}

		public Account GetAccount(bool canBeNull = false)
		{
			Log.Assert(canBeNull || Account != null, "");
			return Account;
		}

		public string GetFileName(string optionalExtension = null)
		{
			if (UserManager == null)
			{
				Log.ErrorNotSetup();
				return null;
			}

			// Derives the path from the file name plus an optional extension.
			return UserManager.GetUserFileName(GetNameForFiles(), optionalExtension);
		}

		public void Unload()
		{
			if (!IsLoaded)
			{
				Log.Error("Not loaded.");
				return;
			}

			IsLoaded = false;
		}
	}
}

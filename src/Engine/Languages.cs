/*
 * Loads localized texts from per-language .txt files and answers lookups by token name or by
 * position in the loaded list. Init scans one folder for .txt files, creates an InfoC per file
 * whose English name is the file name without its extension, and reads only each file's Language=
 * and FlagCountryCode= entries; more folders may then be added, and InitFinished parses the full
 * current language from every folder into one token list. elSetup (0, 1, 2) enforces that call
 * order. When a lookup misses in a non-English language, the English file is parsed once into a
 * second list and the matching entry is copied into the current list. Changing language re-parses
 * and raises LanguageChangedEvents with the flag code.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace Engine
{
	public static class Languages
	{
		/// <summary>
		/// The languages CalculateCurrentLangNameInEnglish can recognise; a file with any other
		/// name is classed as English, so every IsCurrentLanguageX query except the English one
		/// returns false for it.
		/// </summary>
		internal enum NameInEnglish
		{
			English, German, Spanish, Portuguese, French, Italian, Japanese, Korean
		}
		
		/* Call before every other function. The path of the folder holding the language .txt files must be
		given - this is the default folder to get data from. The languages can be read one by one and the name
		of the language got programmatically to show in a menu. */
		public static bool Init(string appLangPath, string defLangName = "English", bool forceEnglishOnly = false)
		{
			// A repeated Init logs and then resets instead of refusing, so the scan below starts
			// from empty lists.
			if (elSetup != 0) {
				Log.Error(Log.StandardError.AlreadySetup);
				elSetup = 0;
			}
			elEngOnly = forceEnglishOnly;
			// -1 means the default language has not been found yet; the check after the scan turns
			// that into language 0.
			elCurLang = -1;
			elLangInfos.Clear();
			elLangPaths.Clear();
			
			DirList dirList = new DirList();
			// DirListMatchCB limits the listing to names ending in ".txt".
			if (!dirList.OpenDir(appLangPath, DirListMatchCB, false)) {
				Log.Error("dirList.OpenDir() failed");
				Exit();
				return false;
			}
			if (!dirList.PrepareToGetFilenamesInDir()) {
				Exit();
				return false;
			}
			
			string name = null;
			// Names are read until one has no content. The continue in a do-while still evaluates
			// the loop condition, so skipping a non-English file in English-only mode does not end
			// the scan.
			do {
				name = dirList.GetNextFilenameInDir();
				if (name.HasContent() == true) {
					if (forceEnglishOnly && name.Is("English.txt") == false)
						continue;
					InfoC langInfo = new InfoC();
					// Strips the four-character ".txt", so "French.txt" gives "French". A
					// language's number is its position in elLangInfos, which follows the order of
					// the directory listing.
					langInfo.SetNameInEnglish(name.Substring(0, name.Length - 4));
					// With no defLangName, "English" is the default. Each match overwrites
					// elCurLang, so a later matching file wins over an earlier one.
					if (defLangName.HasContent() && langInfo.GetNameInEnglish().Is(defLangName))
						elCurLang = elLangInfos.Count;
					else if (defLangName.HasContent() == false && langInfo.GetNameInEnglish().Is("English"))
						elCurLang = elLangInfos.Count;
					elLangInfos.Add(langInfo);
				}
			} while (name.HasContent() == true);
				
			dirList.CleanupAfterGettingFilenamesInDir();
			dirList.CloseDir();
			
			// Nothing is registered when the folder holds no matching files, so every later call
			// sees zero languages.
			if (elLangInfos.Count == 0) {
				Log.Error("No language files found in directory: " + appLangPath);
				Exit();
				return false;
			}
			
			// Default language could not be found.
			if (elCurLang < 0) {
				if (defLangName.HasContent() == true)
					Log.Error("Could not find default language <" + defLangName + "> - using language 0 <" + elLangInfos[0].GetNameInEnglish() + ">");
				else
					Log.Error("Could not find default language - using language 0 <" + elLangInfos[0].GetNameInEnglish() + ">");
				// For example, a default of "Latin" with files English.txt and German.txt falls
				// back to whichever of them the listing returned first.
				elCurLang = 0;
			}
			
			// The Init folder becomes elLangPaths[0], the folder AddTokenAndTextToAppTexts writes
			// into.
			if (AddTextsPath(appLangPath) == false) {
				Exit();
				return false;
			}
			
			// Name-only parsing fills each language's native name and flag code. A failure is
			// logged but Init still succeeds, leaving those fields null for that language.
			for (int i = 0; i < elLangInfos.Count; i++) {
				if (ParseLanguage(i, true) == false)
					Log.Error("Failed to get language name <" + elLangInfos[i].GetNameInEnglish() + ">");
			}
			// elSetup 1 allows extra text folders to be added. Full texts are not loaded until
			// InitFinished.
			CalculateCurrentLangNameInEnglish();
			elSetup = 1;
			return true;
		}

        /* Calls Init() with the engine's own texts. AddTextPath() etc. can then be called. */
        public static bool InitWithCommonTexts(string defLangName = "English", bool forceEnglishOnly = false) {
            return Init(EL_COMMON_TEXTS_PATH, defLangName, forceEnglishOnly);
        }
		
		/* Adds a directory containing .txt language files.  */
		static bool AddTextsPath(string langDir)
		{
			// Missing folders and exact duplicates are rejected. The order of elLangPaths is the
			// parse order, so tokens from earlier folders come first in the list and win the
			// first-match searches.
			if (File.DirectoryExists(langDir, false) == false) {
				Log.Error("Languages directory does not exist: " + langDir);
				return false;
			}
			for (int i = 0; i < elLangPaths.Count; i++) {
				if (elLangPaths[i].GetPath().Is(langDir)) {
					Log.Error("Path already present:" + langDir);
					return false;
				}
			}
			PathC path = new PathC();
			if (path.SetPath(langDir) == false)
				return false;
			elLangPaths.Add(path);
			return true;
		}
		
        /* Add a texts paths, or tell the program where to find languages texts, in additional to the ones provided in the inputs for Init(). */

        public static bool InitAddCommonTextsPath() {
            // Extra folders are accepted only between Init and InitFinished, because
            // InitAddExtraTextsPath requires elSetup to be exactly 1.
            return InitAddExtraTextsPath(EL_COMMON_TEXTS_PATH);
        }

        public static bool InitAddCardsTextsPath() {
            return InitAddExtraTextsPath(EL_CARDS_TEXTS_PATH);
        }

        public static bool InitAddExtraTextsPath(string langDir) {
			if (elSetup != 1) {
                Log.ErrorNotSetup();
				return false;
			}
			if (AddTextsPath(langDir) == false)
				return false;
			return true;
		}
		
		/* Load the current language. The current language can be changed after this function. */
		public static void InitFinished()
		{
			if (elSetup != 1) {
                Log.ErrorNotSetup();
				return;
			}
			// Must be set before ParseLanguage, which refuses a full parse unless elSetup is 2.
			elSetup = 2;
			// Each registered folder needs a file named after the current language. ParseLanguage
			// stops at the first file that cannot be opened, and that result is not checked here.
			ParseLanguage(elCurLang, false);
			if (GetCurrentLanguageNumber() > 0)
				CheckTranslation();
			// Subscribers get the current flag code, for example "DE", or "" if the current index
			// is out of range.
			LanguageChangedEvents?.Invoke(GetCurrentLanguageFlagCode());
		}

		/* The string is returned if it has content and onlyIfEmpty is set, or if it is "English". Otherwise "English" is returned. */
		public static string GetLangNameStringInEnglish(string langNameIn, bool onlyIfEmpty, bool showWarningIfEmpty)
		{
			// Traced results: null gives null; "French" with onlyIfEmpty gives "French"; "French"
			// without it gives "English"; "" gives "English" (with a note if showWarningIfEmpty);
			// "English" gives "English".
			if (langNameIn == null) {
				if (showWarningIfEmpty)
					Log.Error(Log.StandardError.BadParameters);
				return null;
			}
			
			if (langNameIn.HasContent() && onlyIfEmpty)
				return langNameIn;
			
			if (langNameIn.IsEmpty() && showWarningIfEmpty)
				Log.Note(Log.NoteType.Bad, "String is empty.");
			if (langNameIn.Equals("English"))
				return langNameIn;
			return "English";
		}

        /// <summary>
        /// Receives the flag country code of the newly active language.
        /// </summary>
        public delegate void LanguageChangedDelegate(string currentLanguageCountryCode);

        /// <summary>
        /// Raised by InitFinished and by each SetCurrentLanguage call that actually changes and
        /// re-parses the language.
        /// </summary>
        public static event LanguageChangedDelegate LanguageChangedEvents;
		
		#region Language Files
        #region Setup
        /// <summary>
        /// Requires more than four characters, so a bare ".txt" is rejected and "a.txt" is
        /// accepted.
        /// </summary>
        static bool DirListMatchCB(int fileNum, string fileName, string path)
		{
			int len = fileName.Length;
			if (len <= 4)
				return false;
			if (fileName.Substring(len - 4).Is(".txt") == false)
				return false;
			return true;
		}
		
		/// <summary>
		/// Maps the current English name onto NameInEnglish without regard to case. An out-of-range
		/// elCurLang is reset to 0, but the enum is set to English without reading language 0's
		/// name.
		/// </summary>
		static void CalculateCurrentLangNameInEnglish()
		{
			if (elLangInfos.Count == 0) {
				Log.Error("No languages");
				elCurLangNameInEnglish = NameInEnglish.English;
				return;
			}
			if (elCurLang < 0 || elCurLang >= elLangInfos.Count) {
				Log.Error("Bad cur lang value " + elCurLang + " (" + elLangInfos.Count + ")");
				elCurLang = 0;
				elCurLangNameInEnglish = NameInEnglish.English;
				return;
			}
			
			string langName = elLangInfos[elCurLang].GetNameInEnglish();
			if (langName.IsEmpty()) {
				Log.Error("No lang name in english.");
				elCurLangNameInEnglish = NameInEnglish.English;
				return;
			}
			
			if (langName.IsCaseInsensitive("english")) {
				elCurLangNameInEnglish = NameInEnglish.English;
				return;
			}
			if (langName.IsCaseInsensitive("german")) {
				elCurLangNameInEnglish = NameInEnglish.German;
				return;
			}
			if (langName.IsCaseInsensitive("spanish")) {
				elCurLangNameInEnglish = NameInEnglish.Spanish;
				return;
			}
			if (langName.IsCaseInsensitive("portuguese")) {
				elCurLangNameInEnglish = NameInEnglish.Portuguese;
				return;
			}
			if (langName.IsCaseInsensitive("french")) {
				elCurLangNameInEnglish = NameInEnglish.French;
				return;
			}
			if (langName.IsCaseInsensitive("italian")) {
				elCurLangNameInEnglish = NameInEnglish.Italian;
				return;
			}
			if (langName.IsCaseInsensitive("japanese")) {
				elCurLangNameInEnglish = NameInEnglish.Japanese;
				return;
			}
			if (langName.IsCaseInsensitive("korean")) {
				elCurLangNameInEnglish = NameInEnglish.Korean;
				return;
			}
			
			Log.Error("Language not fully supported: " + langName);
			elCurLangNameInEnglish = NameInEnglish.English;
		}
		
		public static bool IsCurrentLanguageEnglish()
		{
			return elCurLangNameInEnglish == NameInEnglish.English;
		}
		
		public static bool IsCurrentLanguageGerman()
		{
			return elCurLangNameInEnglish == NameInEnglish.German;
		}
		
		public static bool IsCurrentLanguageSpanish()
		{
			return elCurLangNameInEnglish == NameInEnglish.Spanish;
		}
		
		public static bool IsCurrentLanguagePortuguese()
		{
			return elCurLangNameInEnglish == NameInEnglish.Portuguese;
		}
		
		public static bool IsCurrentLanguageFrench()
		{
			return elCurLangNameInEnglish == NameInEnglish.French;
		}
		
		public static bool IsCurrentLanguageItalian()
		{
			return elCurLangNameInEnglish == NameInEnglish.Italian;
		}
		
		public static bool IsCurrentLanguageJapanese()
		{
			return elCurLangNameInEnglish == NameInEnglish.Japanese;
		}
		
		public static bool IsCurrentLanguageKorean()
		{
			return elCurLangNameInEnglish == NameInEnglish.Korean;
		}
		#endregion
		
		/// <summary>
		/// Name-only mode is what Init uses while elSetup is still 0. A full parse needs elSetup 2.
		/// Texts from every folder's &lt;path&gt;/&lt;EnglishName&gt;.txt are appended in folder
		/// order.
		/// </summary>
		static bool ParseLanguage(int langNum, bool langNameOnly)
		{
			if (langNameOnly == false && elSetup != 2) {
                Log.ErrorNotSetup();
				return false;
			}
			
            if (elLangPaths.Count < 1) {
                Log.ErrorNotSetup();
                return false;
            }

			if (langNum < 0 || langNum >= elLangInfos.Count) {
				Log.Error(Log.StandardError.InternalError);
				return false;
			}
			
			// Clears only the list at elTextsIndex. During the English fallback load that index is
			// 1, so the current language's list is left alone.
			FreeTexts();
			
			for (int i = 0; i < elLangPaths.Count; i++) {
				string path = elLangPaths[i].GetPath();
				string langName = elLangInfos[langNum].GetNameInEnglish();
				if (path.HasContent() && langName.HasContent()) {
					// A failure in one folder returns at once, leaving tokens from earlier folders
					// in the list.
					if (ParseLanguageFile(path + "/" + langName + ".txt", langNum, langNameOnly) == false)
						return false;
				}
			}
			
			return true;
		}
		
		// If getting the name only, the name is stored but the rest of the language is
		// not parsed or stored, saving resources and time.
		static bool ParseLanguageFile(string fileName, int langNum, bool langNameOnly)
		{
			File file = new File();
			if (file.OpenForReading(fileName, true) == false) {
				Log.Error("Could not open file: " + fileName);
				return false;
			}
			
			if (langNameOnly)
			{
				// Name-only mode returns as soon as both Language= and FlagCountryCode= have been
				// seen. If the file ends first, it logs and returns false, but keeps any value it
				// did find.
				bool hasName = false;
				bool hasFlag = false;
				string line = null;
				while ((line = file.ReadLine()) != null) {
					int len = line.Length;
					// Empty lines and lines starting with ';' or '[' are skipped in both modes.
					if (len > 0 && line[0] != ';' && line[0] != '[') {
						int eq = -1;
						// Finds the first '='; setting i to len ends the scan, so later '='
						// characters stay in the value.
						for (int i = 0; i < len; i++) {
							if (line[i] == '=') {
								eq = i;
								i = len;
							}
						}
						// eq > 0 rejects a line that begins with '=', since its key would be
						// empty.
						if (eq > 0 && len > eq) {
							// The key must start the line exactly, so "Language =X" is not matched
							// here, though the full parse trims spaces from keys.
							// "Language=Deutsch  " stores "Deutsch".
							if (line.StartsWith("Language="))
							{
								string langString = line.Substring(eq + 1);
								langString = langString.TrimEnd('\r', '\n', ' ', '\t');
								elLangInfos[langNum].SetNameNative(langString);
								hasName = true;
							}
                            if (line.StartsWith("FlagCountryCode=")) {
                                string langString = line.Substring(eq + 1);
                                langString = langString.TrimEnd('\r', '\n', ' ', '\t');
                                elLangInfos[langNum].SetFlagCountryCode(langString);
                                hasFlag = true;
							}
                            if (hasName == true && hasFlag == true) {
                                file.Close();
								return true;   
							}
						}
					}
				}
				if (hasName == false)
					Log.Error("Could not get language name.");
				if (hasFlag == false)
					Log.Error("No FlagCountryCode entry.");
				file.Close();
				return false;
			}
			
			// The full parse turns each "token=value" line into a TextC whose value is split into
			// sub-texts.
			string readLine = null;
			while ((readLine = file.ReadLine()) != null) {
				int len = readLine.Length;
				if (len > 0 && readLine[0] != ';' && readLine[0] != '[') {
					int eq = -1;
					for (int i = 0; i < len; i++) {
						if (readLine[i] == '=') {
							eq = i;
							i = len;
						}
					}
					if (eq > 0 && len > eq) {
						TextC newToken = new TextC();
						// Spaces around the key are trimmed: "cmd_ok = OK" gives the token
						// "cmd_ok".
						string token = readLine.Substring(0, eq).Trim(' ');
						newToken.SetToken(token);
						newToken.SubTexts.Clear();
						int lastSlash = eq + 1;
						// Runs one step past the end so that i == len closes the final segment;
						// every value yields at least one sub-text.
						for (int i = eq + 1; i <= len; i++) {
							// && binds tighter than ||, so a segment ends at the end of the line
							// or at a '#' with no '#' on either side. Traced: "T=a#b##c" gives the
							// sub-texts "a" and "b#c".
							if (i == len
							||	readLine[i] == '#'
							&& (i == len - 1 || readLine[i + 1] != '#')
							&& (i == 0 || readLine[i - 1] != '#')
							) {
								SubTextC newSubToken = new SubTextC();
								int newLen = i - lastSlash;
								string text = "";
								string ren = readLine.Substring(0, i);
								// A backslash followed by 'n' in the file becomes a real newline:
								// "One\nTwo" gives two lines of text.
								if (ren.Substring(lastSlash).Contains("\\n")) {
									int oLen = newLen;
									ren = ren.Substring(lastSlash);
									for (int l = 0; l < oLen; l++) {
										if (ren[l] == '\\' && l + 1 < oLen && ren[l + 1] == 'n') {
											text += "\n";
											newLen--;
											l++;
										}
										else
											text += ren[l].ToString();
									}
								}
								else {
									text = readLine.Substring(0, i);
									text = text.Substring(lastSlash);
								}
								// The next segment starts just after the '#' that ended this one.
								lastSlash = i + 1;
								
								// Escape '#'
								int escSlash = text.IndexOf("##");
								if (escSlash >= 0) {
									text = text.Substring(0, escSlash) + text.Substring(escSlash + 1);
								}

                                // Spaces at both ends are trimmed. If SetText rejects the
                                // container, the sub-text is still added, holding a null text.
                                newSubToken.SetText(new TextContainer(text.Trim(' ')));
								newToken.SubTexts.Add(newSubToken);
							}
						}
						// Appends to the list at elTextsIndex, so the English fallback load fills
						// list 1. Duplicate tokens are all kept, and lookups return the first one.
						elTexts[(int)elTextsIndex].Add(newToken);
					}
				}
			}
			
			file.Close();
			
			return true;
		}
		
		// Setup has been done and at least one language is loaded.
		public static bool IsSetup()
		{
			// True as soon as Init has registered any language file, even before InitFinished has
			// loaded any texts.
			if (elLangInfos.Count >= 1)
				return true;
			return false;
		}
		
		public static int GetNumberOfLanguages()
		{
			return elLangInfos.Count;
		}
		
		// Returns the english name of the specified language or null.
		public static string GetLanguageNameInEnglish(int langNum)
		{
			if (langNum < 0 || langNum >= elLangInfos.Count)
				return null;
			return elLangInfos[langNum].GetNameInEnglish();
		}
		
		public static string GetLanguageNameNative(int langNum)
		{
			if (langNum < 0 || langNum >= elLangInfos.Count)
				return null;
			return elLangInfos[langNum].GetNameNative();
		}
		
		public static string GetLanguageCountryFlagCode(int langNum)
		{
			if (langNum < 0 || langNum >= elLangInfos.Count)
				return null;
			return elLangInfos[langNum].GetFlagCountryCode();
		}
		
		/// <summary>
		/// Unknown codes, and every code not listed below, count as Latin.
		/// </summary>
		public static bool DoesLanguageUseLatinCodeSet(int langNum)
		{
			string flag = GetLanguageCountryFlagCode(langNum);
			if (flag.Is("UK"))
				return true;
			if (flag.Is("JP"))
				return false;
			if (flag.Is("KP"))
				return false;
			if (flag.Is("KR"))
				return false;
			if (flag.Is("CN"))
				return false;
			return true;
		}
		
		// The language name is in English, eg 'French' not 'Français'
		public static string GetCurrentLanguageNameInEnglish()
		{
			if (elCurLang < 0 || elCurLang >= elLangInfos.Count)
				return null;
			return elLangInfos[elCurLang].GetNameInEnglish();
		}
		
		public static string GetCurrentLanguageNameNative()
		{
			if (elCurLang < 0 || elCurLang >= elLangInfos.Count)
				return null;
			return elLangInfos[elCurLang].GetNameNative();
		}
		
		/* Uses the two letter ISO code upper case. If this is used with a specific country then it
		needs to be checked for that region. */
		public static string GetCurrentLanguageFlagCode()
		{
			// Returns "" here rather than null, so the event always receives a string.
			if (elCurLang < 0 || elCurLang >= elLangInfos.Count)
				return "";
			return elLangInfos[elCurLang].GetFlagCountryCode();
		}
		
		public static bool DoesCurrentLangaugeUseLatinCodeSet()
		{
			return DoesLanguageUseLatinCodeSet(elCurLang);
		}
		
		/// <summary>
		/// Repairs an out-of-range index to 0 and recomputes the enum instead of failing.
		/// </summary>
		public static int GetCurrentLanguageNumber()
		{
			if (elLangInfos.Count < 1) {
				Log.ErrorNotSetup();
				return 0;
			}
			if (elCurLang < 0 || elCurLang >= elLangInfos.Count) {
				Log.Error("Bad cur lang: " + elCurLang);
				elCurLang = 0;
				CalculateCurrentLangNameInEnglish();
				return 0;
			}
			return elCurLang;
		}
		
		// If the string does not match any language then the current language stays the same.
		public static bool SetCurrentLanguage(string langNameInEnglish)
		{
			// Selecting the language that is already current returns true with no reload and no
			// event.
			if (elLangInfos.Count < 1)
				return false;
			for (int i = 0; i < elLangInfos.Count; i++) {
				if (langNameInEnglish.IsCaseInsensitive(elLangInfos[i].GetNameInEnglish())) {
					if (elCurLang == i)
						return true;
					// Only the current-language list is freed; the English fallback list in
					// elTexts[1] stays cached across language changes.
					FreeTexts();
					elCurLang = i;
					CalculateCurrentLangNameInEnglish();
					// On failure elCurLang and the enum already refer to the new language, no
					// event is raised, and the list holds whatever was parsed before the failure.
					if (ParseLanguage(elCurLang, false) == false)
						return false;
					LanguageChangedEvents?.Invoke(GetCurrentLanguageFlagCode());
					return true;
				}
			}
			Log.Error("Language does not exist: " + langNameInEnglish);
			return false;
		}
		
		// Returns false if the language number is out of range.
		public static bool SetCurrentLanguage(int langNum)
		{
			// Same sequence as the name-based overload, addressed by the language's position in
			// elLangInfos.
			if (langNum < 0 || langNum >= elLangInfos.Count) {
				Log.Error("Bad lang num: " + langNum);
				return false;
			}
			if (elCurLang == langNum)
				return true;
			FreeTexts();
			elCurLang = langNum;
			CalculateCurrentLangNameInEnglish();
			if (ParseLanguage(elCurLang, false) == false)
				return false;
			LanguageChangedEvents?.Invoke(GetCurrentLanguageFlagCode());
			return true;
		}		
		#endregion

		#region Language Strings
        /// <summary>
        /// Relative folders built from Platform.AssetsFolderName. InitWithCommonTexts uses the
        /// first; the add-path methods use both.
        /// </summary>
        static readonly string EL_COMMON_TEXTS_PATH = Platform.AssetsFolderName + "/Common/CommonTexts";
        static readonly string EL_CARDS_TEXTS_PATH = Platform.AssetsFolderName + "/Common/CardsTexts";

        /* Gets the suggested language as a language string, eg. "Japanese" based on input of a country code, eg. "JP".
		Only works for common locations where one language dominates. */
		public static string GetLanguageNameInEnglishBasedOnCountryCode(string countryCode)
		{
			// The returned name does not depend on which language files are loaded; the code only
			// requires that at least one is registered.
			if (countryCode.IsEmpty()) {
                Log.ErrorBadParameters();
				return null;
			}
			if (elLangInfos.Count < 1)
				return null;
			string[] codes = {"US", "GB", "UK", "IE", "CA", "AU", "NZ", "AG", "BS",
			"BZ", "DM", "GD", "GY", "JM", "KN", "LC", "VC", "TT"};
			foreach (string n in codes) {
				if (countryCode.Is(n))
					return "English";
			}
			// "GQ" is also listed under Portuguese, but this list is checked first, so "GQ" gives
			// "Spanish".
			string[] codes2 = {"ES", "AR", "BO", "CL", "CO", "CR", "CU", "EC", "DO",
			"GT", "GQ", "HN", "MX", "NI", "PA", "PE", "PR", "PY", "SV", "UY", "VE"};
			foreach (string n in codes2) {
				if (countryCode.Is(n))
					return "Spanish";
			} 
			string[] codes3 = {"BR", "MZ", "AO", "PT", "GW", "TL", "GQ", "MO", "CV", "ST"};
			foreach (string n in codes3) {
				if (countryCode.Is(n))
					return "Portuguese";
			}
			string[] codes4 = {"DE", "AT", "LI", "CH"};
			foreach (string n in codes4) {
				if (countryCode.Is(n))
					return "German";
			}
			if (countryCode.Is("JP"))
				return "Japanese";
			Log.Warning("No language for country code: " + countryCode);
			return null;
		}

        #region TokenExists
        public static bool TokenExists(string tokenName)
        {
            return TokenExists(tokenName, 0);
        }

        /// <summary>
        /// Passes false for showErrorIfDoesNotExist, so a missing token never triggers the English
        /// fallback load or the copy into the current list.
        /// </summary>
        public static bool TokenExists(string tokenName, int subTextNum)
        {
            if (elLangInfos.Count < 1)
                return false;

            if (GetTokenNumForToken(tokenName, subTextNum, false) >= 0)
                return true;
            return false;
        }
        #endregion

        #region GetString
        /* Gets the text corresponding to 'token' in the current language. An error is logged
		and null is returned if the token does not exist. */

        public static TextContainer GetString(string tokenName)
		{
            return GetString(tokenName, 0);
		}

        public static TextContainer LS(string tokenName) { return GetString(tokenName); }

        public static TextContainer GetString(string tokenName, int subTextNum)
        {
            // Uses the default showErrorIfDoesNotExist of true, so a token missing in a
            // non-English language can be filled from English. The index returned then points at
            // the copy appended to list 0.
            int tokenNum = GetTokenNumForToken(tokenName, subTextNum);
            if (tokenNum < 0) {
                Log.Error("Token not found: " + tokenName + ":" + subTextNum);
                return null;
            }
            // subTextNum has already been range-checked by GetTokenNumForToken for the token
            // found.
            return elTexts[(int)elTextsIndex][tokenNum].SubTexts[subTextNum].GetText();
        }

        public static TextContainer LS(string tokenName, int subTextNum) { return GetString(tokenName, subTextNum); }

        /* As above but a text made from 'stringIfDoesNotExist' is returned if the token does not exist.
		If an error is wanted to be displayed if the token does not exist, set the show error
		param to true. */
		public static TextContainer GetStringIfExists(string tokenName, string stringIfDoesNotExist, bool showErrorIFDoesNotExist = false)
		{
            return GetStringIfExists(tokenName, 0, stringIfDoesNotExist, showErrorIFDoesNotExist);
        }

        public static TextContainer LSE(string tokenName, string stringIfDoesNotExist, bool showErrorIFDoesNotExist = false)
        {
            return GetStringIfExists(tokenName, stringIfDoesNotExist, showErrorIFDoesNotExist);
        }

        public static TextContainer GetStringIfExists(string tokenName, int subTextNum, string stringIfDoesNotExist, bool showErrorIFDoesNotExist = false)
        {
            // Returns the caller's string before Init. It passes showErrorIFDoesNotExist on, so
            // with the default of false no English text is tried and the given string comes back
            // instead.
            if (!IsSetup())
                return new TextContainer(stringIfDoesNotExist);

            int tokenNum = GetTokenNumForToken(tokenName, subTextNum, showErrorIFDoesNotExist);
            if (tokenNum < 0)
                return new TextContainer(stringIfDoesNotExist);
            return elTexts[(int)elTextsIndex][tokenNum].SubTexts[subTextNum].GetText();
        }

        public static TextContainer LSE(string tokenName, int subTextNum, string stringIfDoesNotExist, bool showErrorIFDoesNotExist = false)
        {
            return GetStringIfExists(tokenName, subTextNum, stringIfDoesNotExist, showErrorIFDoesNotExist);
        }

        /* Gets the string at position tokenNum (between 0 and GetNumTokensForCurrentLanguage() - 1) in the current
		language. An error is logged and null is returned if the position is out of range. */
        public static TextContainer GetString(int tokenNum)
		{
            return GetString(tokenNum, 0);
		}

        public static TextContainer LS(int tokenNum) { return GetString(tokenNum); }

        public static TextContainer GetString(int tokenNum, int subTextNum)
        {
            // Only the list bounds are checked here, not elCurLang.
            if (tokenNum < 0 || tokenNum >= elTexts[(int)elTextsIndex].Count) {
                Log.Error("Token " + tokenNum + " does not exist");
                return null;
            }

            TextC text = elTexts[(int)elTextsIndex][tokenNum];

            if (subTextNum < 0 || subTextNum >= text.SubTexts.Count) {
                Log.Error("Sub text num " + subTextNum + " does not exist in token " + text.GetToken());
                return null;
            }

            return text.SubTexts[subTextNum].GetText();
        }

        public static TextContainer LS(int tokenNum, int subTextNum) { return GetString(tokenNum, subTextNum); }

        #endregion

        #region GetStringFromToken
        public static string GetStringFromTokenWithArg(string tokenName, string arg)
		{
			return GetStringFromTokenWith3Args(tokenName, arg, null, null);
		}
		
		public static string GetStringFromTokenWith2Args(string tokenName, string arg1, string arg2)
		{
			return GetStringFromTokenWith3Args(tokenName, arg1, arg2, null);
		}
		
		// Use %1 in the token to signify where the arg should be. Use %%1 for a literal %1.
		public static string GetStringFromTokenWith3Args(string tokenName, string arg1, string arg2, string arg3)
		{
			// arg1 is required; arg2 and arg3 may be null, and their placeholders are then copied
			// literally.
			if (tokenName.IsEmpty() || arg1.IsEmpty()) {
				Log.Error(Log.StandardError.BadParameters);
				return null;
			}
			
			TextContainer text = GetString(tokenName);
			if (text.IsEmpty() == true)
				return null;
			
			int arg1Len = arg1.Length;
			int arg2Len = 0;
			if (arg2.HasContent())
				arg2Len = arg2.Length;
			int arg3Len = 0;
			if (arg3.HasContent())
				arg3Len = arg3.Length;
			
			int textLen = text.Text.Length;
			int len = 0;
			string newText = "";
			bool used1 = false;
			bool used2 = false;
			bool used3 = false;
			// Only the first %1, %2 and %3 are replaced; later ones are copied as they stand. "%%"
			// outputs one '%' and skips the next character, so "%%1" gives "%1". Traced: "Score %1
			// of %2" with "3" and "5" gives "Score 3 of 5".
			for (int i = 0; i < textLen; i++) {
				// The last character cannot start a two-character placeholder, so it is always
				// copied.
				if (i < textLen - 1) {
					if (used1 == false && text.Text[i] == '%' && text.Text[i + 1] == '1') {
						newText += arg1;
						len += arg1Len;
						used1 = true;
						i++;
					}
					else if (arg2 != null && used2 == false && text.Text[i] == '%' && text.Text[i + 1] == '2') {
						newText += arg2;
						len += arg2Len;
						used2 = true;
						i++;
					}
					else if (arg3 != null && used3 == false && text.Text[i] == '%' && text.Text[i + 1] == '3') {
						newText += arg3;
						len += arg3Len;
						used3 = true;
						i++;
					}
					else if (text.Text[i] == '%' && text.Text[i + 1] == '%') {
						newText += text.Text[i].ToString();
						i++;
					}
					else
						newText += text.Text[i].ToString();
				}
				else
					newText += text.Text[i].ToString();
			}
			return newText;
		}
        #endregion

        #region TokenQueryFunctions
        /* Get the number of tokens in the current language. */
        public static int GetNumTokensForCurrentLanguage()
        {
            // Counts the list at elTextsIndex, including any English entries copied in by the
            // fallback.
            return elTexts[(int)elTextsIndex].Count;
        }

        /* Gets the token name (eg "cmd_load_game") of the num item of tokens in the
		current language. Used for menu automation. */
        public static string GetTokenAtPos(int num)
        {
            // Returns "" where GetTextAtPos returns null for the same bad input.
            if (elCurLang < 0 || elCurLang >= elLangInfos.Count)
                return "";
            if (num < 0 || num >= elTexts[(int)elTextsIndex].Count)
                return "";

            return elTexts[(int)elTextsIndex][num].GetToken();
        }

        public static string GetTextAtPos(int num)
        {
            if (elCurLang < 0 || elCurLang >= elLangInfos.Count)
                return null;
            if (num < 0 || num >= elTexts[(int)elTextsIndex].Count)
                return null;

            // Only the first sub-text is returned; ?. yields null when that sub-text holds no
            // text.
            return elTexts[(int)elTextsIndex][num].SubTexts[0].GetText()?.Text;
        }

        public static int GetTokenNumForToken(string token, bool showErrorIfDoesNotExist = true)
        {
            return GetTokenNumForToken(token, 0, showErrorIfDoesNotExist);
        }

        /// <summary>
        /// A linear, case-sensitive search that returns the first match. A token that is found but
        /// lacks subTextNum returns -1 at once, without the English fallback.
        /// </summary>
        public static int GetTokenNumForToken(string tokenName, int subTextNum, bool showErrorIfDoesNotExist = true)
        {
            if (!IsSetup()) {
                Log.ErrorNotSetup();
                return -1;
            }

            if (tokenName.IsEmpty()) {
                Log.Error("Invalid token name");
                return -1;
            }

            int num = elTexts[(int)elTextsIndex].Count;

            for (int i = 0; i < num; i++) {
                if (tokenName.Equals(elTexts[(int)elTextsIndex][i].GetToken())) {
                    if (subTextNum < 0 || subTextNum >= elTexts[(int)elTextsIndex][i].SubTexts.Count) {
                        Log.Error("Invalid sub text num " + subTextNum + " for token " + tokenName);
                        return -1;
                    }
                    return i;
                }
            }

            // Callers passing false get -1 with no log and no fallback.
            if (!showErrorIfDoesNotExist)
                return -1;

            // The fallback runs only from the current list (index 0), which also prevents the
            // recursive call below from falling back again.
            if (!IsCurrentLanguageEnglish() && elTextsIndex == 0) {

                // The English list is parsed lazily, once. With elTextsIndex set to 1,
                // ParseLanguage and FreeTexts work on list 1. elCurLang is pointed at the entry
                // named English (0 if none) and then restored, and the enum is not recomputed, so
                // the current language appears unchanged.
                if (elTexts[1].Count == 0) {
                    Log.Info("Loading english texts");

                    elTextsIndex = 1;
                    int cl = elCurLang;
                    elCurLang = 0;
                    for (int e = 0; e < elLangInfos.Count; e++) {
                        if (elLangInfos[e].GetNameInEnglish().IsCaseInsensitive("English"))
                            elCurLang = e;
                    }
                    ParseLanguage(elCurLang, false);
                    elCurLang = cl;
                    elTextsIndex = 0;

                    // Covers both a failed parse and an English file with no tokens.
                    if (elTexts[1].Count == 0) {
                        Log.Error("No english texts.");
                        return -1;
                    }
                }
                // The nested call searches list 1. It cannot fall back again because the branch
                // requires elTextsIndex 0, and if English lacks the token too it logs and returns
                // -1.
                elTextsIndex = 1;
                int englishTokenNum = GetTokenNumForToken(tokenName, subTextNum);
                elTextsIndex = 0;

                // The copy is appended to list 0, so later lookups find it directly. Its sub-texts
                // hold the same TextContainer references as the English entry. The copy disappears
                // when the current language is re-parsed.
                if (englishTokenNum >= 0) {
                    TextC srcText = elTexts[1][englishTokenNum];
                    TextC newText = new TextC();
                    string t = srcText.GetToken();
                    newText.SetToken(t);

                    for (int i = 0; i < srcText.SubTexts.Count; i++) {
                        SubTextC sub = srcText.SubTexts[i];
                        SubTextC newSub = new SubTextC();
                        newSub.SetText(sub.GetText());
                        newText.SubTexts.Add(newSub);
                    }
                    elTexts[0].Add(newText);
                    return elTexts[0].Count - 1;
                }
            }

            Log.Error("Token not found: " + tokenName);

            return -1;
        }

        /* Gets the position of the specified token and its number of sub texts.
		-1 is returned if the token is not found.
		Current language only. */
        public static int GetTokenNumAndNumSubTextsForToken(string token, out int numSubTexts)
        {
            numSubTexts = 0;
            if (token.IsEmpty()) {
                Log.Error("Invalid token");
                return -1;
            }

            int num = elTexts[(int)elTextsIndex].Count;

            for (int i = 0; i < num; i++) {
                if (token.Equals(GetTokenAtPos(i))) {
                    numSubTexts = elTexts[(int)elTextsIndex][i].SubTexts.Count;
                    return i;
                }
            }
            Log.Error("Could not find token: " + token);
            return -1;
        }

		/// <summary>
		/// By C#'s overload rules, a one-argument call GetTokenNumForToken("x") resolves here
		/// rather than to the overload with an optional flag, so it gets this search without the
		/// English fallback.
		/// </summary>
		public static int GetTokenNumForToken(string token)
		{
            return GetTokenNumAndNumSubTextsForToken(token, out int _);
		}
		
		/// <summary>
		/// The first pass compares texts exactly; unless mustMatchCase is set, a second pass
		/// ignores case. startTokenPos lets a caller continue searching after a previous hit.
		/// </summary>
		public static int GetTokenNumThatMatchesText(string text, bool mustMatchCase, bool showErrorIfNotFound = false, int startTokenPos = 0)
		{
			if (text.IsEmpty()) {
				Log.Error(Log.StandardError.BadParameters);
				return -1;
			}
			int numTokens = GetNumTokensForCurrentLanguage();
			for (int i = startTokenPos; i < numTokens; i++) {
				// LS looks each position's token up by name, so with duplicate names both
				// positions return the first entry's first sub-text.
				if (LS(GetTokenAtPos(i)).Is(text))
					return i;
			}
			if (mustMatchCase) {
				if (showErrorIfNotFound)
					Log.Error("Text not found: " + text);
				return -1;
			}
			
			for (int i = startTokenPos; i < numTokens; i++) {
				if (LS(GetTokenAtPos(i)).IsCaseInsensitive(text))
					return i;
			}
			if (showErrorIfNotFound)
				Log.Error("Text not found: " + text);
			return -1;
		}
        #endregion

        #region Modification
        // Gets the added language token position (0 to GetNumTokensForCurrentLanguage() - 1) or -1 on error.
        public static int AddTokenAndTextToAppTexts(string token, string text)
		{
			// Returns the existing position when the token is already in the current list, and
			// writes nothing.
			if (token.IsEmpty()) {
				Log.ErrorBadParameters();
				return -1;
			}
			
			for (int i = 0; i < GetNumTokensForCurrentLanguage(); i++) {
				if (GetTokenAtPos(i).Is(token)) {
					// Token already added.
					return i;
				}
			}

            if (elLangPaths.Count < 1) {
                Log.ErrorNotSetup();
                return -1;
            }
            // Only the entry named English acts, writing "token=text", or the bare token, to
            // English.txt in elLangPaths[0] alone.
            for (int i = 0; i < elLangInfos.Count; i++) {
				string langName = elLangInfos[i].GetNameInEnglish();
				string path = elLangPaths[0].GetPath();
				if (path.HasContent() && langName.HasContent() && langName.IsCaseInsensitive("english")) {
					string fname = path + "/" + langName + ".txt";
					File file = new File();
					if (file.OpenForAppending(fname) && file.PrepareForWriting())
					{
						if (text.HasContent()) {
							fname = token + "=" + text;
						}
						else {
							fname = token;
						}
						if (file.WriteLine(fname) == false)
							Log.Error("Could not append to file");
						file.Close();	
					}
					else {
						file.Close();
						Log.Error("Could not open file: " + fname);
					}
				}
			}

            // Re-parses the current language so that the written line can be found.
            if (ParseLanguage(elCurLang, false) == false) {
                Log.Error("Failed parsing language: " + elLangInfos[elCurLang].GetNameInEnglish());
            }

            // Scans only the current language's list, so the new token is found here only when
            // that list is English.
            for (int i = 0; i < GetNumTokensForCurrentLanguage(); i++) {
				if (GetTokenAtPos(i).Is(token)) {
					// Token already added.
					return i;
				}
			}
			Log.Error("Error adding token");
			return -1;
		}
        #endregion

        static void CheckTranslation()
		{
            Log.WarningNotImplemented();
		}
		#endregion
		
		#region Memory Functions
		/// <summary>
		/// With no argument, frees the list at elTextsIndex. Tokens and sub-texts are set to null
		/// before the list is cleared.
		/// </summary>
		static void FreeTexts(List<TextC> texts = null)
		{
			if (texts == null)
				texts = elTexts[(int)elTextsIndex];
			if (texts.Count == 0)
				return;
			for (int i = 0; i < texts.Count; i++) {
				TextC text = texts[i];
				text.FreeToken();
				if (text.SubTexts.Count > 0) {
					for (int j = 0; j < text.SubTexts.Count; j++) {
						text.SubTexts[j].FreeText();
					}
					text.SubTexts.Clear();
				}
			}
			texts.Clear();
		}

        /// <summary>
        /// Returns the class to elSetup 0 so that Init can run again. elCurLang and event
        /// subscribers are left as they are.
        /// </summary>
        public static void Exit()
        {
            FreeTexts(elTexts[1]);
            FreeTexts(elTexts[0]);

            elLangInfos.Clear();
            if (elLangPaths.Count > 0) {
                for (int i = 0; i < elLangPaths.Count; i++) {
                    elLangPaths[i].FreePath();
                }
                elLangPaths.Clear();
            }
            elSetup = 0;
        }
        #endregion

        #region Static
        /// <summary>
        /// Holds one segment of a token's value. SetText rejects an empty container and leaves the
        /// text null.
        /// </summary>
        internal class SubTextC
        {
            TextContainer mText = null;

            internal SubTextC()
            {
            }

            ~SubTextC()
            {
                FreeText();
            }

            internal TextContainer GetText()
            {
                return mText;
            }

            internal int GetTextLen()
            {
                return mText.GetTextLengthOrZero();
            }

            internal bool SetText(TextContainer token)
            {
                if (token.IsEmpty()) {
                    Log.Error(Log.StandardError.BadParameters);
                    FreeText();
                    return false;
                }
                mText = token;
                return true;
            }

            internal void FreeText()
            {
                mText = null;
            }
        }

        /// <summary>
        /// One token and its values in order; sub-text n is the n-th '#'-separated segment of the
        /// line.
        /// </summary>
        internal class TextC
		{
			string mToken = null;
			internal List<SubTextC> SubTexts = new List<SubTextC>();
			
			internal TextC()
			{
			}

            ~TextC()
			{
				FreeToken();
				SubTexts.Clear();
			}

            internal string GetToken()
			{
				return mToken;
			}
			
			internal int GetTokenLen()
			{
				return mToken.Length;
			}
			
			internal bool SetToken(string token)
			{
				if (string.IsNullOrEmpty(token)) {
					Log.Error(Log.StandardError.BadParameters);
					FreeToken();
					return false;
				}
				mToken = token;
				return true;
			}
			
			internal void FreeToken()
			{
				mToken = null;
			}
		}
		
		/// <summary>
		/// The English name comes from the file name; the native name and flag code come from the
		/// file's Language= and FlagCountryCode= lines.
		/// </summary>
		internal class InfoC
		{
			string mNameInEnglish = null;
			string mNameNative = null;
            string mFlagCountryCode = null;
			
			internal InfoC()
			{
			}

            ~InfoC()
			{
				Free();
			}
			
			internal string GetNameInEnglish()
			{
				return mNameInEnglish;
			}
			
			internal string GetNameNative()
			{
				return mNameNative;
			}
			
			internal string GetFlagCountryCode()
			{
				return mFlagCountryCode;
			}
			
			internal bool SetNameInEnglish(string nameInEnglish)
			{
				if (string.IsNullOrEmpty(nameInEnglish)) {
					Log.Error(Log.StandardError.BadParameters);
					mNameInEnglish = null;
					return false;
				}
				mNameInEnglish = nameInEnglish;
				return true;
			}
			
			internal bool SetNameNative(string nameNative)
			{
				if (string.IsNullOrEmpty(nameNative)) {
					Log.Error(Log.StandardError.BadParameters);
					mNameNative = null;
					return false;
				}
				mNameNative = nameNative;
				return true;
			}
			
			internal bool SetFlagCountryCode(string flagCountryCode)
			{
				if (string.IsNullOrEmpty(flagCountryCode)) {
					Log.Error(Log.StandardError.BadParameters);
					mFlagCountryCode = null;
					return false;
				}
				mFlagCountryCode = flagCountryCode;
				return true;
			}

			void Free()
			{
				mNameInEnglish = null;
				mNameNative = null;
				mFlagCountryCode = null;
			}
		}
		
		/// <summary>
		/// One folder searched for &lt;EnglishName&gt;.txt files, in the order the folders were
		/// added.
		/// </summary>
		internal class PathC
		{
			string mPath = null;
			
			internal PathC()
			{
			}

            ~PathC()
			{
				FreePath();
			}
			
			internal string GetPath()
			{
				return mPath;
			}
			
			internal bool SetPath(string path)
			{
				if (string.IsNullOrEmpty(path)) {
					Log.Error(Log.StandardError.BadParameters);
					FreePath();
					return false;
				}
				mPath = path;
				return true;
			}
			
			internal void FreePath()
			{
				mPath = null;
			}
		}
		
		/// <summary>
		/// 0 before Init or after Exit, 1 after Init, 2 after InitFinished.
		/// </summary>
		static sbyte elSetup = 0;
		static bool elEngOnly = false;
		/// <summary>
		/// Index into elLangInfos of the active language.
		/// </summary>
		static int elCurLang = 0;
		/// <summary>
		/// Cached result of CalculateCurrentLangNameInEnglish, read by the IsCurrentLanguageX
		/// methods.
		/// </summary>
		static NameInEnglish elCurLangNameInEnglish = NameInEnglish.English;
		static List<InfoC> elLangInfos = new List<InfoC>();
		static List<PathC> elLangPaths = new List<PathC>();
		static List<TextC>[] elTexts = new List<TextC>[] { new List<TextC>(), new List<TextC>() };  // 0 is current language, 1 is English even if not selected.
		/// <summary>
		/// Selects which list in elTexts parsing, freeing and lookups use; it is 1 only during the
		/// English fallback inside GetTokenNumForToken.
		/// </summary>
		static sbyte elTextsIndex = 0;
		#endregion
	}
}

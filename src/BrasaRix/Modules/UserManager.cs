/*
 * Creates, loads, saves, renames and deletes user profiles. Each profile is a JSON file named
 * after the user in the app data Users folder, optionally encrypted. LoadUser and SaveUserToFile
 * map between User and the serialisable UserFileData, with GetUserFileName building every path and
 * IsUserNameOk vetting the name before each save. The constructor fixes the file version and
 * encryption mode for all later calls. UserCreateNewIfCannotLoad decides whether a damaged file is
 * replaced with fresh data or reported as a failure. Callbacks supplied at construction are
 * stored, and of them only the extra-file deletion callback is called in this class.
 */
using System;
using System.Reflection;

using Engine;

namespace BrasaRix.Modules
{
    public class UserManager
    {
        /// <summary>
        /// The record written to and read from each user file. Its setters cut both names to 20
        /// characters and the country code to 3.
        /// </summary>
        [System.Reflection.Obfuscation(ApplyToMembers = false)]
        internal class UserFileData
        {
            [System.Reflection.Obfuscation(ApplyToMembers = true)]
            public float FileVersion;
            [System.Reflection.Obfuscation(ApplyToMembers = true)]
            public float GameVersion;
            [System.Reflection.Obfuscation(ApplyToMembers = true)]
            public uint UserIdLarge;
            [System.Reflection.Obfuscation(ApplyToMembers = true)]
            public uint RunCounter;
            [System.Reflection.Obfuscation(ApplyToMembers = true)]
            public string Name;
            [System.Reflection.Obfuscation(ApplyToMembers = true)]
            public string DisplayName;
            [System.Reflection.Obfuscation(ApplyToMembers = true)]
            public string CountryCode;
            [System.Reflection.Obfuscation(ApplyToMembers = true)]
            public object ExtraData;

            public string GetNameForFiles() { return Name; }
            /// <summary>
            /// An empty name is logged as bad but still stored. A name over 20 characters is cut to
            /// its first 20, so a 25-character name keeps characters 0..19.
            /// </summary>
            public void SetNameForFiles(string name)
            {
                if (name.IsEmpty()) {
                    Log.ErrorBadParameters();
                    Name = name;
                    return;
                }
                if (name.Length > 20) {
                    Log.Error("Name too long");
                    Name = name.Substring(0, 20);
                    return;
                }
                Name = name;
            }
            public string GetNameForDisplay() { return DisplayName; }
            /// <summary>
            /// Unlike the file name, an empty display name is accepted without logging. One longer
            /// than 20 characters is cut and logged.
            /// </summary>
            public void SetNameForDisplay(string displayName)
            {
                if (displayName.IsEmpty()) {
                    DisplayName = displayName;
                    return;
                }
                if (displayName.Length > 20) {
                    Log.Error("DisplayName too long");
                    DisplayName = displayName.Substring(0, 20);
                    return;
                }
                DisplayName = displayName;
            }

            public string GetCountryCode() { return CountryCode; }
            /// <summary>
            /// Keeps at most 3 characters, so "ABCD" is stored as "ABC". An empty code is logged
            /// but still stored.
            /// </summary>
            public void SetCountryCode(string countryCode)
            {
                if (countryCode.IsEmpty()) {
                    Log.ErrorBadParameters();
                    CountryCode = countryCode;
                    return;
                }
                if (countryCode.Length > 3) {
                    Log.Error("CountryCode too long");
                    CountryCode = countryCode.Substring(0, 3);
                    return;
                }
                CountryCode = countryCode;
            }
        }

        public delegate bool AfterUserCreatedOrLoadedDelegate(User user, bool newUserCreated, bool forReset);
        public delegate bool ConvertOldUserFileDelegate(Engine.Program program, Modules modules, UserManager userManager, Encryption encryption, string filenameOld, string filenameNew);
        public delegate void DeleteExtraUserFilesDelegate(string userName, bool forReset);
        public delegate void ReloadFontCB();
        public delegate void UserAboutToBeDeletedDelegate(string userName, bool forReset);

        /// <summary>
        /// Extension used for a user file whenever GetUserFileName is not given another one.
        /// </summary>
        public const string FILE_EXTENSION = ".usn";
        public const string FILE_EXTENSION_OLD = ".usr";
        public const string STEAM_USER_FILE_PREFIX = "_ST_";
        public const string CLOUD_CONTAINER_NAME = "dorrolix_users";
        private Engine.Program _program;
        private Modules _modules;
        private float _fileVersion;
        /// <summary>
        /// 0 reads and writes plain JSON, while any positive value reads and writes through
        /// _encryption. The value 2 also lets LoadUser fall back to plain JSON when decryption
        /// fails.
        /// </summary>
        private sbyte _useEncryption;
        internal Encryption _encryption;
        internal ReloadFontCB _reloadFontCB;
        private Type _userExtraDataType;
        /// <summary>
        /// False until UserCreateNewIfCannotLoad is called, so by default LoadUser fails on a
        /// damaged file rather than replacing its data.
        /// </summary>
        private bool _createNewIfCannotLoad;
        private DeleteExtraUserFilesDelegate _deleteExtraUserFilesCB;
        public ConvertOldUserFileDelegate ConvertOldUserFileCB;
        public string ImportOldUserFilesFolderName;
        public string ImportOldUserWarningMessage;
        public AfterUserCreatedOrLoadedDelegate AfterUserCreatedOrLoadedCB;
        public UserAboutToBeDeletedDelegate UserAboutToBeDeletedCB;

        /// <summary>
        /// Checks encryption once, throwing if it is required but _encryption is null or not set
        /// up. Later methods can then use _encryption without their own check whenever
        /// _useEncryption is positive.
        /// </summary>
        public UserManager(Engine.Program program, Modules modules, float userFileVersion, sbyte userFilesUseEncryption, Encryption encryption, ReloadFontCB reloadFontCB,
            Type userExtraDataType, DeleteExtraUserFilesDelegate deleteExtraUserFilesCB, ConvertOldUserFileDelegate convertOldUserFileCB,
            string importOldUserFilesFolderName, string importOldUserWarningMessage, AfterUserCreatedOrLoadedDelegate afterUserCreatedOrLoadedCB,
            UserAboutToBeDeletedDelegate userAboutToBeDeletedCB)
        {
            _program = program;
            _modules = modules;
            _fileVersion = userFileVersion;
            _useEncryption = userFilesUseEncryption;
            _encryption = encryption;   //may be null.
            _reloadFontCB = reloadFontCB;   //may be null.
            _userExtraDataType = userExtraDataType;
            _deleteExtraUserFilesCB = deleteExtraUserFilesCB;   //may be null
            ConvertOldUserFileCB = convertOldUserFileCB;
            ImportOldUserFilesFolderName = importOldUserFilesFolderName;
            ImportOldUserWarningMessage = importOldUserWarningMessage;
            AfterUserCreatedOrLoadedCB = afterUserCreatedOrLoadedCB;    //may be null
            UserAboutToBeDeletedCB = userAboutToBeDeletedCB;    //may be null
            //
            if (_useEncryption > 0) {
                if (_encryption == null || _encryption.IsSetup() == false) {
                    throw new Exception("Encryption not setup.");
                }
            }
        }

        /// <summary>
        /// Rejects a null or over-20-character file name and a null or over-3-character country.
        /// The user is then built with a run counter of 0 and no extra data, and saved at once with
        /// the current game version stamped. If the save fails, null is returned.
        /// </summary>
        public User CreateNewUser(string nameForFiles, string nameForDisplay, string countryCode)
        {
            if (nameForFiles == null || nameForFiles.Length > 20 || countryCode == null || countryCode.Length > 3) {
                Log.Error("Invalid name or country");
                return null;
            }
            //
            User user = new User(_program, _modules, this, nameForFiles, nameForDisplay, countryCode, 0, null);
            if (user == null) {
                return null;
            }
            if (!SaveUserToFile(user, true, true)) {
                Log.Error("Could not save user to file.");
                return null;
            }
            return user;
        }

        /// <summary>
        /// Checks only that the user's file exists, not that it can be read.
        /// </summary>
        public bool DoesUserFileExist(string name)
        {
            if (name.IsEmpty()) {
                Log.Error("No name");
                return false;
            }
            string fileName = GetUserFileName(name);
            if (fileName.IsEmpty()) {
                return false;
            }
            return File.Exists(null, fileName);
        }

        /// <summary>
        /// Reads and validates the user's file, builds a User from it, then saves it back. With
        /// checkOnly it stops once the country code is known, so nothing is created or written. On
        /// a missing file, or a damaged one with create-on-failure off, it returns false with user
        /// null; problemInFile is set only in the damaged case.
        /// </summary>
        public bool LoadUser(string nameForFiles, string nameForDisplay, bool checkOnly, out string userLocalCountryCode, out bool problemInFile, out bool createdNewUser, out User user)
        {
            userLocalCountryCode = null;
            problemInFile = false;
            createdNewUser = false;
            user = null;
            //
            if (nameForFiles == null || nameForFiles.IsEmpty()) {
                Log.Error("No name");
                return false;
            }
            // checkOnly only stops a missing file from being logged as an error; the result is
            // false either way.
            if (!DoesUserFileExist(nameForFiles)) {
                if (checkOnly == false) {
                    Log.Error("User file does not exist <" + nameForFiles + ">");
                }
                return false;
            }
            string fileName = GetUserFileName(nameForFiles);
            if (fileName.IsEmpty()) {
                return false;
            }
            bool createNewUserBecauseErrorInFile = false;
            UserFileData filedata = null;
            bool userFileProblem = false;
            if (_useEncryption > 0) {
                //Encrypted file.
                filedata = _encryption.ReadJson<UserFileData>(null, fileName, out bool readingFileSucceeded);
                if (filedata == null || readingFileSucceeded == false) {
                    // In mode 2, a file that fails to decrypt is retried as plain JSON, so an
                    // unencrypted user file still loads.
                    if (_useEncryption == 2) {
                        //Maybe the file is not encrypted.
                        filedata = File.ReadJsonFromFile<UserFileData>(fileName, out readingFileSucceeded);
                        if (filedata == null || readingFileSucceeded == false) {
                            //Okay, probably there was just a problem in the file, code below will deal with that.
                            userFileProblem = true;
                        }
                    } else {
                        userFileProblem = true;
                    }
                }
            } else {
                //Unencrypted file
                filedata = File.ReadJsonFromFile<UserFileData>(null, fileName, out bool readingFileSucceeded);
                if (filedata == null || readingFileSucceeded == false) {
                    //Okay, probably there was just a problem in the file, code below will deal with that.
                    userFileProblem = true;
                }
            }
            // The file version must match exactly. A file saved as 1.1 when the manager expects
            // 1.2 counts as damaged and is not converted here.
            if (userFileProblem == false && filedata.FileVersion != _fileVersion) {
                Log.NoteBad("Version problem in file (version " + filedata.FileVersion + " not " + _fileVersion + ") (" + nameForFiles + ").");
                userFileProblem = true;
            }
            // These checks run only once the data has been read, so filedata is non-null whenever
            // they are reached.
            if (userFileProblem == false && User.IsUserIdValid(filedata.UserIdLarge) == false) {
                Log.NoteBad("Invalid user id in file (" + filedata.UserIdLarge + ") (" + nameForFiles + ").");
                userFileProblem = true;
            }
            if (userFileProblem == false) {
                if (Misc.FloatsAreNearlyEqual(filedata.GameVersion, _modules.GameVersion) == false) {
                    //Might want to handle this differently depending on the version difference between the data in the file and the current version.
                    //There may be useful data in a file saved in another version.
                }
            } else {
                // With create-on-failure off, a damaged file fails the load and is left untouched
                // on disk.
                if (_createNewIfCannotLoad == false) {
                    //Cannot load user
                    Log.Error("Could not load data for user " + nameForFiles + ".");
                    problemInFile = true;
                    return false;
                }
                Log.NoteBad("Could not load user data for user " + nameForFiles + ". Creating new file.");
                createNewUserBecauseErrorInFile = true;
                createdNewUser = true;
            }
            if (createNewUserBecauseErrorInFile) {
                // Fresh data gets a new user id, a run counter of 0, the caller's names and the
                // local country code. Nothing from the damaged file is kept.
                filedata = new UserFileData();

                filedata.FileVersion = _fileVersion;
                filedata.UserIdLarge = User.GenerateNewUserId();
                filedata.RunCounter = 0;
                filedata.SetNameForFiles(nameForFiles);
                filedata.SetNameForDisplay(nameForDisplay);
                filedata.SetCountryCode(_modules.Countries.GetLocalCountryCode());
                filedata.ExtraData = null;
                Log.Warning("Setting default options not implemented yet.");
            } else {
                if (filedata.ExtraData != null) {
                    try {
                        // ExtraData comes back from JSON as a generic object and is converted here
                        // to the type given at construction. If the cast or conversion throws, the
                        // exception is logged and ExtraData keeps the raw object.
                        filedata.ExtraData = ((Newtonsoft.Json.Linq.JObject)filedata.ExtraData).ToObject(_userExtraDataType);
                    } catch (Exception e) {
                        Log.Exception(e, null);
                    }
                }
            }
            userLocalCountryCode = filedata.GetCountryCode();
            // A check discards the loaded or generated data, so a damaged file is not replaced
            // yet.
            if (checkOnly) {
                return true;
            }
            //Create the user.
            user = new User(_program, _modules, this, filedata.GetNameForFiles(), filedata.GetNameForDisplay(), filedata.GetCountryCode(), filedata.RunCounter, filedata.ExtraData);
            user.SetFrom(filedata, false);
            // Writes the file back straight after loading with updateGameVersion false, so the
            // current file version is stamped but the game version is not. A failed save discards
            // the user and fails the load.
            if (SaveUserToFile(user, false) == false) {
                user = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Refuses a null or unloaded user, or one whose file name fails IsUserNameOk with a limit
        /// of 20. That check rejects lengths of 20 or more, so a 20-character name gets a path from
        /// GetUserFileName but cannot be saved.
        /// </summary>
        public bool SaveUserToFile(User user, bool updateGameVersion, bool dummyForNewUserCreation = false)
        {
            if (user == null) {
                Log.Error("No user.");
                return false;
            }
            if (user.IsLoaded == false) {
                Log.Error("User is not loaded.");
                return false;
            }
            bool tooLong;
            if (!IsUserNameOk(user.GetNameForFiles(), 20, _program._mainFont, out tooLong)) {
                Log.Error("User name is not ok (tl: " + tooLong + ").");
                return false;
            }
            // Asks for the Users folder to be created if it does not exist, so the first save can
            // succeed.
            string fileName = GetUserFileName(user.GetNameForFiles(), null, true);
            if (fileName == null) {
                Log.Error("Could not get file name for user " + user.GetNameForFiles() + ".");
                return false;
            }
            //
            if (updateGameVersion) {
                user.GameVersion = _modules.GameVersion;
            }
            // Every save stamps the manager's file version, so a file saved here passes LoadUser's
            // version check under the same manager.
            user.FileVersion = _fileVersion;
            UserFileData filedata = new UserFileData();
            filedata.FileVersion = user.FileVersion;
            filedata.GameVersion = user.GameVersion;
            filedata.UserIdLarge = user.UserId;
            filedata.RunCounter = user.RunCounter;
            filedata.SetNameForFiles(user.GetNameForFiles());
            filedata.SetNameForDisplay(user.GetNameForDisplay(false));  //don't trim.
            filedata.SetCountryCode(user.CountryCode);
            filedata.ExtraData = user.ExtraData;
            bool success = true;
            if (_useEncryption > 0) {
                //Encrypted
                if (!_encryption.WriteJson(null, fileName, filedata)) {
                    success = false;
                }
            } else {
                //Unencrypted
                if (!File.WriteJsonToFile(null, fileName, filedata)) {
                    success = false;
                }
            }
            //
            if (success == false) {
                // A failed write removes the file, so a later DoesUserFileExist or LoadUser treats
                // the user as missing.
                File.Delete(fileName);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds &lt;Users folder&gt;/&lt;name&gt;&lt;extension&gt;. For example, "Anna" gives
        /// ".../Users/Anna.usn", and "Anna" with "cfg" gives ".../Users/Anna.cfg" because a missing
        /// dot is added. Null, empty and over-20-character names return null.
        /// </summary>
        public string GetUserFileName(string name, string optionalExtension = null, bool createFolderIfDoesNotExist = false, bool localOnly = false)
        {
            if (name == null || name.IsEmpty()) {
                Log.Error("No name");
                return null;
            }
            if (name.IsEmpty() || name.Length > 20) {
                Log.Error("Invlalid name parameter");
                return null;
            }
            if (optionalExtension.HasContent()) {
                if (!optionalExtension.StartsWith(".")) {
                    optionalExtension = "." + optionalExtension;
                }
            }
            if (optionalExtension.HasContent()) {
                return GetUsersFolder(createFolderIfDoesNotExist, localOnly) + "/" + name + optionalExtension;
            } else {
                return GetUsersFolder(createFolderIfDoesNotExist, localOnly) + "/" + name + FILE_EXTENSION;
            }
        }

        /// <summary>
        /// Every user file lives in the app data subfolder "Users", which is created only when
        /// asked.
        /// </summary>
        public string GetUsersFolder(bool createIfDoesNotExist, bool localOnly = false)
        {
            return _program.GetAppDataSubFolder("Users", createIfDoesNotExist);
        }

        /// <summary>
        /// With cloud saving, a full delete removes every file whose path starts with the user
        /// file's path, while a reset removes only the user file. Without cloud saving, a reset
        /// deletes only the user file, and a full delete removes each file in the Users folder
        /// named after the user with any extension. The extra-files callback runs on every path
        /// that reaches the end.
        /// </summary>
        public bool DeleteUser(string name, bool forReset)
        {
            if (name.IsEmpty()) {
                Log.Error("No name");
                return false;
            }
            string fileName = GetUserFileName(name);
            if (fileName.IsEmpty()) {
                return false;
            }
            if (File.Exists(null, fileName) == false) {
                Log.Error("User <" + name + "> does not exist.");
                return false;
            }
            if (Platform.IsCloudSavingSupported()) {
                if (forReset == false) {
                    Log.Info("Deleting cloud user: " + name);
                    File.DeleteFilesWithPrefix(null, fileName);
                } else {
                    //If we just created a new empty user, then we can't delete the file. This would cause all other cloud saved files to be deleted, which we don't want.
                    Log.Info("Reseting clould user: " + name);
                    File.Delete(null, fileName);
                }
            } else {
                if (forReset) {
                    Log.Info("Reseting user: " + name);
                    File.Delete(fileName);
                } else {
                    Log.Info("Deleting user: " + name);
                    string folder = GetUsersFolder(false);
                    if (folder.IsEmpty()) {
                        return false;
                    }
                    DirList dirList = new DirList();
                    //
                    if (dirList.OpenDir(folder) == false) {
                        return false;
                    }
                    if (dirList.PrepareToGetFilenamesInDir() == false) {
                        dirList.CloseDir();
                        return false;
                    }
                    int nameLen = name.Length;
                    string filename = dirList.GetNextFilenameInDir();
                    while (filename != null && filename.HasContent()) {
                        // Matches the exact name followed by a dot. For "Anna", both "Anna.usn"
                        // and "Anna.cfg" match, but "Annabel.usn" does not because character 4 is
                        // 'b', not '.'.
                        if (filename.Length > nameLen && filename.Substring(0, nameLen).Is(name.Substring(0, nameLen)) && filename[nameLen] == '.') {
                            File.Delete(folder + "/" + filename);
                        }
                        filename = dirList.GetNextFilenameInDir();
                    }
                    // Cleanup and close run after the loop so the listing is released before
                    // returning.
                    dirList.CleanupAfterGettingFilenamesInDir();
                    dirList.CloseDir();
                }
            }
            //
            if (_deleteExtraUserFilesCB != null) {
                _deleteExtraUserFilesCB(name, forReset);
            }
            return true;
        }

        /// <summary>
        /// Fails if the names are equal, the old user file is missing, or a user file already
        /// exists under the new name. Every file named &lt;oldName&gt;.&lt;ext&gt; in the Users
        /// folder is moved to &lt;newName&gt;.&lt;ext&gt;, e.g. "Bob.usn" to "Rob.usn". The call
        /// succeeds if at least one file moved.
        /// </summary>
        private bool RenameUserFiles(string oldName, string newName)
        {
            if (oldName.IsEmpty() || newName.IsEmpty()) {
                Log.ErrorBadParameters();
                return false;
            }
            if (oldName.Is(newName)) {
                Log.Error("Names are the same.");
                return false;
            }
            string oldFileName = GetUserFileName(oldName);
            if (oldFileName.IsEmpty()) {
                return false;
            }
            if (File.Exists(oldFileName) == false) {
                Log.Error("Old user file <" + oldName + "> does not exist.");
                return false;
            }
            string newFileName = GetUserFileName(newName);
            if (newFileName.IsEmpty()) {
                return false;
            }
            if (File.Exists(newFileName) == true) {
                Log.Error("New user file <" + newName + "> exists.");
                return false;
            }
            Log.Info("Renaming user '" + oldName + "' to '" + newName + "'.");
            int nRenamed = 0;
            string folder = GetUsersFolder(false);
            if (folder.IsEmpty()) {
                return false;
            }
            DirList dirList = new DirList();
            //
            if (dirList.OpenDir(folder)) {
                if (dirList.PrepareToGetFilenamesInDir()) {
                    int oldNameLen = oldName.Length;
                    string filename = dirList.GetNextFilenameInDir();
                    while (filename.HasContent()) {
                        if (filename.Length > oldNameLen && filename.Substring(0, oldNameLen).Is(oldName.Substring(0, oldNameLen)) && filename[oldNameLen] == '.') {
                            string extension = PathUtilities.GetExtensionFromFilename(filename);
                            if (extension.HasContent()) {
                                string oldFile = folder + "/" + oldName + "." + extension;
                                string newFile = folder + "/" + newName + "." + extension;
                                Log.InfoShort(oldFile + " -> " + newFile);
                                // A leftover target with the same extension is deleted first so
                                // the move can go ahead. The main user file's target was already
                                // checked to be absent.
                                if (File.Exists(newFile) && File.Exists(oldFile)) {
                                    File.Delete(newFile);
                                }
                                if (File.MoveFile(oldFile, newFile)) {
                                    nRenamed++;
                                }
                            }
                        }
                        filename = dirList.GetNextFilenameInDir();
                    }
                    dirList.CleanupAfterGettingFilenamesInDir();
                }
                dirList.CloseDir();
            }
            if (nRenamed == 0) {
                Log.Error("Did not rename any files ('" + oldName + "' -> '" + newName + "').");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets whether LoadUser replaces a damaged file's data with fresh defaults (true) or fails
        /// (false).
        /// </summary>
        public void UserCreateNewIfCannotLoad(bool createNew = true)
        {
            _createNewIfCannotLoad = createNew;
        }

        /// <summary>
        /// Validates a name in order. Null fails, empty passes only while beingEdited, and the
        /// length must be below maxNameLen. Only letters, digits, spaces and dashes are allowed,
        /// and a space or dash may not come first, last (unless being edited) or twice in a row. At
        /// most two spaces and two dashes are allowed, no listed word may appear, and the font must
        /// draw every character. "Ann-Marie Lee" passes; "Ann  Lee" fails.
        /// </summary>
        public static bool IsUserNameOk(string name, int maxNameLen, Font fontForLettersChecking, out bool tooLong, bool beingEdited=false)
        {
            tooLong = false;
            if (name == null) {
                return false;
            }
            int len = name.Length;
            if (len == 0) {
                if (beingEdited) {
                    return true;
                }
                return false;
            }
            // tooLong is set only here, so callers can tell a long name from a badly formed one.
            // With maxNameLen 20, a 20-character name is too long.
            if (len >= maxNameLen) {
                tooLong = true;
                return false;
            }
            for (int i = 0; i < len; i++) {
                if (Char.IsLetterOrDigit(name[i]) == false && name[i] != ' ' && name[i] != '-') {
                    return false;
                }
            }
            //Check name doesn't start with a space or a dash
            if (name[0] == ' ' || name[0] == '-') {
                return false;
            }
            //Check name doesn't end with a space or a dash
            if (!beingEdited) {
                if ((name[len - 1] == ' ') || (name[len - 1] == '-')) {
                    return false;
                }
            }
            //Check name doesn't have two spaces or dashes in a row
            if (len >= 2) {
                for (int i = 0; i < (len - 1); i++) {
                    if (name[i] == ' ' || name[i] == '-') {
                        if (name[i + 1] == ' ' || name[i + 1] == '-') {
                            return false;
                        }
                    }
                }
            }
            //Check name not too similar to a disallowed name
            string[] disallowedNames = new string[] { "telrilia", "telrilia", "ggmonitor", "gg monitor", "unset", "unselected", "not selected", "fuck", "shit", "cunt", "whore", "bastard", "fart" };
            // A listed word anywhere in the name rejects it, ignoring case, not just an exact
            // match. For example, any name containing "unset" fails.
            for (int i = 0; i < 13; i++) {
                if (name.IndexOf(disallowedNames[i], StringComparison.OrdinalIgnoreCase) >= 0) {
                    return false;
                }
            }
            //Check number of spaces in the name.
            int spaces = 0;
            for (int i = 0; i < len; i++) {
                if (name[i] == ' ') {
                    spaces++;
                }
            }
            if (spaces > 2) {
                return false;
            }
            //Check number of dashes in the name.
            int dashes = 0;
            for (int i = 0; i < len; i++) {
                if (name[i] == '-') {
                    dashes++;
                }
            }
            if (dashes > 2) {
                return false;
            }

            // The character check is skipped when there is no font or no sprite font, so the name
            // is then judged only by the rules above.
            if (fontForLettersChecking != null) {
                if (fontForLettersChecking.GetSpriteFont(true) != null) {
                    if (fontForLettersChecking.DoesStringContainUnsupporterCharacters(name)) {
                        Log.Debug("Letter not supported in name: " + name);
                        return false;
                    }
                }
            }
            return true;
        }
    }
}

/*
 * Reads and writes the older stats format, in which each finished game is an 80-byte record that
 * names its game as text. The file starts with a 16-byte StatsVersionV6 header holding 4.3,
 * followed by StatsLineV6 records, all passed through the program's encryption
 * ReadStruct/WriteStruct. Every reader checks the header first and then walks the records in
 * order. Records are matched to the current game by its file name wrapped in underscores. Besides
 * adding, resetting and the day-based queries, ReadAllLinesFromFile returns every record as a list
 * StatsStorage.SetupFromV6Lines accepts, and RemoveFile moves the file aside as a .old copy.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Engine;

namespace Solitaire.Core
{
    internal class StatsStorageV6
    {
        /// <summary>
        /// Extension of the older per-user file, distinct from StatsStorage.FILE_EXT.
        /// </summary>
        public const string FILE_EXT = "sta";

        /// <summary>
        /// Fixed byte length of the stored game name, which takes up most of the 80-byte record.
        /// </summary>
        const int GAME_NAME_LEN = 68;
        /// <summary>
        /// 4 + 1 + 1 + 1 + 1 + 4 + 68 = 80 bytes for StatsLineV6 with Pack = 1; reads and adds stop
        /// when the runtime size differs.
        /// </summary>
        const int STATS_LINE_STRUCT_SIZE = 80;

        SolGame _game;

        internal StatsStorageV6(SolGame game)
        {
            _game = game;
        }


        internal void LoadDataIfNeeded()
        {
        }

        /// <summary>
        /// Returns null after logging when no user is loaded; createFolderIfDoesNotExist is true
        /// only on the adding path.
        /// </summary>
        private string GetFileName(bool createFolderIfDoesNotExist)
        {
            if (!_game.GetUser().IsLoaded)
            {
                Log.Error("User not loaded");
                return null;
            }

            string fileName = _game.GetUser().UserManager.GetUserFileName(_game.GetUser().GetNameForFiles(), FILE_EXT, createFolderIfDoesNotExist, true);
            return fileName;
        }

        /// <summary>
        /// A file whose header is unreadable or not 4.3 is deleted, so a later
        /// AddCurrentGameToStatsFile starts a new file.
        /// </summary>
        internal bool CheckFileOk()        // return false if file does not exist, or is invalid
        {
            string file = GetFileName(false);       // ok null
            if (file.IsEmpty())
            {
                return false;
            }

            if (!File.Exists(file))
            {
                return false;
            }

            File f = new File();
            if (!f.OpenFile(file, true))
            {
                return false;
            }

            if (ReadVersionFromFile(f) == null)
            {
                Log.Error("Could not get version (deleting).");
                f.Close();
                File.Delete(file);
                return false;
            }
            f.Close();

            return true;
        }

        /// <summary>
        /// Accepts the header only with a 16-byte layout, a float plus 12 filler bytes, and a
        /// version nearly equal to 4.3; a failed read also closes the file. The record reads rely
        /// on this call having consumed the header first.
        /// </summary>
        StatsVersionV6? ReadVersionFromFile(File file)
        {
            StatsVersionV6 version;
            version = new StatsVersionV6();

            int? versionSize = Utilities.GetStructureSize(version);
            if (versionSize == null || versionSize != 16)
            {
                Log.Error("Bad statsVersionSize of " + versionSize);
                return null;
            }

            if (!_game._program._encryption.ReadStruct<StatsVersionV6>(file, ref version))
            {
                Log.Error("Could not read version.");
                file.Close();
                return null;
            }
            if (!Misc.FloatsAreNearlyEqual(version.Version, 4.3f))
            {
                Log.Error("Incorrect version in file: " + version.Version);
                return null;
            }

            return version;
        }

        /// <summary>
        /// Writes the 4.3 header expected at the start of a new or rewritten file.
        /// </summary>
        bool WriteVersionToFile(File file)
        {
            StatsVersionV6 version = new StatsVersionV6();
            version.Version = 4.3f;

            if (!_game._program._encryption.WriteStruct<StatsVersionV6>(file, version))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null both at a clean end, flagged by alreadyAtEndOfFile, and on a size mismatch,
        /// failed read or invalid record, which leave the flag false.
        /// </summary>
        StatsLineV6? ReadStatsLineFromFile(File file, out bool alreadyAtEndOfFile)
        {
            if (file.IsAtEnd())
            {
                alreadyAtEndOfFile = true;
                return null;
            }
            alreadyAtEndOfFile = false;

            StatsLineV6 line;
            line = new StatsLineV6();

            int? statsLineSize = Utilities.GetStructureSize(line);
            if (statsLineSize == null || statsLineSize != STATS_LINE_STRUCT_SIZE)
            {
                Log.Error("Struct size is " + statsLineSize + ", not " + STATS_LINE_STRUCT_SIZE + ".");
                return null;
            }

            if (!_game._program._encryption.ReadStruct<StatsLineV6>(file, ref line))
            {
                Log.Error("Could not read stats line.");
                file.Close();
                return null;
            }

            if (!line.IsValid())
            {
                Log.Error("Stats line is not ok.");
                return null;
            }

            return line;
        }

        /// <summary>
        /// Rejects an invalid record before it reaches the file.
        /// </summary>
        bool WriteStatsLineToFile(File file, in StatsLineV6 line)
        {
            StatsLineV6 lineCopy = line;
            if (!lineCopy.IsValid())
            {
                Log.Error("Line is not valid.");
                return false;
            }

            if (!_game._program._encryption.WriteStruct<StatsLineV6>(file, line))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the record from the date's year, month and day, a 0 or 1 win flag and the current
        /// game's underscored name, then appends it. The file and its header are created first when
        /// absent.
        /// </summary>
        internal bool AddCurrentGameToStatsFile(Date date, bool completed, int debugNumDaysToGoBack)
        {
            StatsLineV6 line = new StatsLineV6();

            line.Year = date.Year;
            line.Month = date.Month;
            line.Day = date.Day;
            line.Won = (sbyte)(completed ? 1 : 0);
            // The stored time is in whole seconds, e.g. 125 tenths becomes 12.
            line.GameTime = _game.GetOptions().GetGameOptionsForCurrentGame().GameTimeDeciSecs / 10;
            line.SetGameName(GetCurrentGameName());

            int? statsLineSize = Utilities.GetStructureSize(line);
            if (statsLineSize == null || statsLineSize != STATS_LINE_STRUCT_SIZE)
            {
                Log.Error("Struct size is " + statsLineSize + ", not " + STATS_LINE_STRUCT_SIZE + ".");
                return false;
            }

            string fileName = GetFileName(true);      // ok false
            if (fileName.IsEmpty())
            {
                return false;
            }

            File file = new File();

            bool newFile = false;
            // Called for its side effect: an unreadable file is deleted, so the branch below
            // creates a new headed file instead of appending.
            CheckFileOk();
            if (File.Exists(fileName))
            {
                file.OpenForAppending(fileName);
            }
            else
            {
                file.CreateFile(fileName);
                newFile = true;
            }

            if (!file.IsOpen())
            {
                Log.Error("Could not open stats file");
                return false;
            }

            if (newFile && !WriteVersionToFile(file))
            {
                file.Close();
                return false;
            }

            if (!WriteStatsLineToFile(file, line))
            {
                file.Close();
                return false;
            }

            file.Close();

            return true;
        }

        internal void ResetAllGames()
        {
            string fileName = GetFileName(false); ;       // ok null
            if (fileName.IsEmpty())
            {
                return;
            }

            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
        }

        /// <summary>
        /// Rewrites the file without the current game's records. It renames the file to .tmp,
        /// writes a new header to a fresh file, copies each record whose game name differs and
        /// deletes the .tmp; any leftover .tmp is removed first.
        /// </summary>
        internal void ResetThisGame()
        {
            string fileName = GetFileName(false);       // ok null

            if (fileName.IsEmpty())
            {
                return;
            }

            if (!File.Exists(fileName))
            {
                return;
            }

            string fileNameTmp = fileName + ".tmp";
            if (File.Exists(fileNameTmp))
            {
                File.Delete(fileNameTmp);
            }

            if (!File.MoveFile(fileName, fileNameTmp))
            {
                Log.Error("Could not move file <" + fileName + "> to <" + fileNameTmp + ">");
                return;
            }

            File fileIn = new File();
            if (!fileIn.OpenForReading(fileNameTmp))
            {
                Log.Error("Could not open file <" + fileNameTmp + ">");
                File.Delete(fileNameTmp);
                return;
            }

            File fileOut = new File();
            if (!fileOut.CreateFile(fileName))
            {
                Log.Error("Could not open file <" + fileName + ">");
                fileIn.Close();
                File.Delete(fileNameTmp);
                return;
            }

            if (ReadVersionFromFile(fileIn) == null)
            {
                Log.ErrorInternalError();
            }
            else if (WriteVersionToFile(fileOut))
            {
                {
                    bool shouldContinue = true;
                    while (shouldContinue)
                    {
                        StatsLineV6? line = ReadStatsLineFromFile(fileIn, out bool isEnd);
                        if (line == null)
                        {
                            Log.Error("Internal Error 2");
                            break;
                        }

                        StatsLineV6 line2 = line.Value;
                        // Compares each stored name with Is against the underscored current name,
                        // which is built again for every record.
                        if (!line2.GetGameName().Is(GetCurrentGameName()))
                        {
                            line2 = line.Value;
                            if (!WriteStatsLineToFile(fileOut, in line2))
                            {
                                break;
                            }
                        }

                        if (fileIn.IsAtEnd())
                        {
                            shouldContinue = false;
                        }
                    }
                }
            }

            fileOut.Close();
            fileIn.Close();
            File.Delete(fileNameTmp);
        }

        /// <summary>
        /// Places each current-game record into statsData by age: index 0 for today and index k for
        /// k days back, up to Count - 1. Dates are compared field by field because the record
        /// stores year, month and day separately. With 5 entries, yesterday's record lands in
        /// statsData[1], and one from 5 days ago is logged as not found. Returns Count - 1, or 0
        /// when there is no user, no file, a bad header or an unreadable record.
        /// </summary>
        internal int GetPrevDaysStatsForCurGame(List<Stats.StatsEntry> statsData)
        {
            string fileName = GetFileName(false);       // ok null
            if (fileName.IsEmpty())
            {
                return 0;
            }

            if (!File.Exists(fileName))
            {
                return 0;
            }

            File file = new File();
            if (!file.OpenForReading(fileName))
            {
                return 0;
            }

            if (ReadVersionFromFile(file) == null)
            {
                file.Close();
                return 0;
            }

            {
                string gameName = GetCurrentGameName();

                while (!file.IsAtEnd())
                {
                    StatsLineV6? line = ReadStatsLineFromFile(file, out bool alreadyAtEndOfFile);
                    if (line == null)
                    {
                        if (alreadyAtEndOfFile)
                        {
                            Log.ErrorInternalError();
                        }

                        file.Close();
                        return 0;
                    }

                    if (line.Value.GetGameName().Is(gameName))
                    {
                        // find it

                        int n = -1;

                        Date date = Date.CurrentDateLocal;
                        if (line.Value.Year == date.Year && line.Value.Month == date.Month && line.Value.Day == date.Day)
                        {
                            n = 0;
                        }
                        else if (statsData.Count > 0)
                        {
                            // Each pass moves date one day back; assigning Count to i ends the
                            // search on a match.
                            for (int i = 0; i < statsData.Count - 1; ++i)
                            {
                                date = date.PreviousDay();
                                if (line.Value.Year == date.Year && line.Value.Month == date.Month && line.Value.Day == date.Day)
                                {
                                    n = i + 1;
                                    i = statsData.Count;
                                }
                            }
                        }

                        if (n >= 0)
                        {
                            statsData[n].AddPlayedEntry(line.Value.Won == 1, line.Value.GameTime);
                        }
                        else
                        {
                            Log.Error("Could not find date");
                        }

                    }

                }

                file.Close();
                return statsData.Count - 1;
            }
        }

        /// <summary>
        /// Finds the earliest date among the current game's records and returns the inclusive day
        /// count from it to today, setting startDate to it. It returns 1 when the first play is
        /// today. It returns 0, leaving startDate as today, when there are no such records or
        /// reading fails.
        /// </summary>
        internal int GetNumberOfDaysSinceStartForCurGame(out Date startDate)        // gets today as default
        {
            startDate = Date.CurrentDateLocal;
            string fileName = GetFileName(false); ;       // ok null
            if (fileName.IsEmpty())
            {
                return 0;
            }

            if (!File.Exists(fileName))
            {
                return 0;
            }

            File file = new File();
            if (!file.OpenForReading(fileName))
            {
                return 0;
            }

            StatsVersionV6? version = ReadVersionFromFile(file);
            if (version == null)
            {
                file.Close();
                return 0;
            }

            Date firstPlayDate = Date.CurrentDateLocal;
            bool gotOne = false;

            while (!file.IsAtEnd())
            {
                StatsLineV6? line = ReadStatsLineFromFile(file, out bool alreadyAtEndOfFile);
                if (line == null)
                {
                    Log.ErrorInternalError();
                    file.Close();
                    return 0;
                }

                if (line.Value.GetGameName().Is(GetCurrentGameName()))
                {
                    // Earlier means a lower year, or an equal year with a lower month, or equal
                    // year and month with a lower day.
                    if (line.Value.Year < firstPlayDate.Year || (line.Value.Year == firstPlayDate.Year && (line.Value.Month < firstPlayDate.Month || (line.Value.Month == firstPlayDate.Month && line.Value.Day < firstPlayDate.Day))))
                    {
                        firstPlayDate.Year = line.Value.Year;
                        firstPlayDate.Month = line.Value.Month;
                        firstPlayDate.Day = line.Value.Day;
                    }

                    gotOne = true;
                }
            }

            file.Close();

            if (!gotOne)
            {
                return 0;
            }

            Date today = Date.CurrentDateLocal;

            if (firstPlayDate.Year == today.Year && firstPlayDate.Month == today.Month && firstPlayDate.Day == today.Day)
            {
                return 1;
            }

            // Counts back until the date meets firstPlayDate: with today the 3rd and first play
            // the 1st, n is 2 on the 2nd and 3 on the 1st. After 50000 steps the walk ends and 0
            // is returned.
            int n = 1;
            for (; ; )
            {
                today = today.PreviousDay();
                ++n;
                if (today.Day == firstPlayDate.Day && today.Month == firstPlayDate.Month && today.Year == firstPlayDate.Year)
                {
                    break;
                }
                else if (n >= 50000)
                {
                    break;
                }
            }
            if (n >= 50000)
            {
                Log.Error("Could not get previous day count [ today: " + Date.CurrentDateLocal + "  first: " + firstPlayDate + " ].");
                return 0;
            }

            startDate = firstPlayDate;
            return n;
        }

        /// <summary>
        /// Key for the current game in records: its file name wrapped in underscores, the form that
        /// StatsStorage.SetupFromV6Lines strips. An empty name is logged and gives _?_.
        /// </summary>
        private string GetCurrentGameName()
        {
            string gameName = _game.GetGen().GetGameFilename(_game.GetGen().CurrentGame);
            if (gameName.IsEmpty())
            {
                Log.Error("No game name.");
                return "_?_";
            }

            gameName = "_" + gameName + "_";
            return gameName;
        }

        /// <summary>
        /// Returns every record in file order. It returns null when there is no user, no file, a
        /// bad header, an unreadable record or no records at all, so callers never get an empty
        /// list.
        /// </summary>
        internal List<StatsLineV6> ReadAllLinesFromFile()
        {
            string fileName = GetFileName(false);
            if (fileName.IsEmpty())
            {
                return null;
            }

            if (!File.Exists(fileName))
            {
                return null;
            }

            File file = new File();
            if (!file.OpenForReading(fileName))
            {
                return null;
            }

            StatsVersionV6? version = ReadVersionFromFile(file);
            if (version == null)
            {
                file.Close();
                return null;
            }

            List<StatsLineV6> lines = new List<StatsLineV6>();

            while (!file.IsAtEnd())
            {
                StatsLineV6? line = ReadStatsLineFromFile(file, out bool alreadyAtEndOfFile);
                if (line == null)
                {
                    Log.ErrorInternalError();
                    file.Close();
                    return null;
                }

                lines.Add(line.Value);
            }

            file.Close();

            if (lines.Count == 0)
            {
                return null;
            }

            return lines;
        }

        /// <summary>
        /// Moves the file to its name plus .old, deleting any earlier .old first, so later reads of
        /// this format find no file.
        /// </summary>
        internal void RemoveFile()
        {
            string fileNameOld = GetFileName(false);        // ok null
            string fileNameBak = fileNameOld + ".old";
            if (File.Exists(fileNameBak))
            {
                File.Delete(fileNameBak);
            }

            File.MoveFile(fileNameOld, fileNameBak);
        }


        internal void Exit()
        {
        }


        /// <summary>
        /// With Pack = 1, Padding1 places GameTime at byte offset 8, and ByValArray gives the name
        /// exactly 68 bytes, for 80 in total. Field order is byte order in the file.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct StatsLineV6     //     STATS_LINE_STRUCT_SIZE = 80
        {
            public int                  Year;
            public sbyte                Month;
            public sbyte                Day;
            public sbyte                Won;
            public sbyte                Padding1;
            public int                  GameTime;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = GAME_NAME_LEN)]
            public			 byte[]		GameNameBytes;

            // sizeof() is 80

            public string GetGameName()
            {
                string str = Utilities.FixedByteArrayToString(GameNameBytes);
                return str;
            }

            /// <summary>
            /// Stores the name in exactly GAME_NAME_LEN bytes, the array length the marshalled
            /// layout needs.
            /// </summary>
            public void SetGameName(string gameName)
            {
                GameNameBytes = Utilities.StringToFixedByteArray(gameName, GAME_NAME_LEN, true);
            }

            /// <summary>
            /// Valid when year, month and day form a valid Date, Won is 0 or 1, GameTime is not
            /// negative and the name is non-empty and no longer than GAME_NAME_LEN.
            /// </summary>
            public bool IsValid()
            {
                Date date = new Date(Year, Month, Day);
                if (!date.IsValid())
                {
                    return false;
                }

                if (Won < 0 || Won > 1)        // if changing this sot object, making it an enum, or adding more info, need to convert in GetPrevDaysStatsForCurGame() and  GetNumberOfDaysSinceStartForCurGame()
                {
                    return false;
                }

                if (GameTime < 0)
                {
                    return false;
                }

                string gameName = GetGameName();
                if (gameName.IsEmpty() || gameName.Length > GAME_NAME_LEN)
                {
                    return false;
                }

                return true;
            }

        }

        /// <summary>
        /// 16-byte header: the 4.3 float followed by 12 filler bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct StatsVersionV6
        {
            public float                Version;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public			 byte[]		Filler;
        }

    }
}

/*
 * Records one fixed-size, 15-byte entry per finished game in a per-user binary file and answers
 * per-game questions from it. The file is a StatsVersion header holding 7.5 followed by StatsLine
 * records, all passed through the program's encryption ReadStruct/WriteStruct. Every reader checks
 * the header first and then walks the records in order. Adding appends a record, creating the file
 * with its header when it is absent. Resetting one game rewrites the file through a temporary copy
 * without that game's records, the queries filter records by the current game's FourCharId, and
 * SetupFromV6Lines builds a fresh file from older StatsStorageV6 records.
 */
using System;
using System.Collections.Generic;
using Engine;

namespace Solitaire.Core
{
    internal class StatsStorage
    {
        /// <summary>
        /// Extension passed to the user manager to form the per-user file name; it differs from
        /// StatsStorageV6.FILE_EXT, so the two formats live in separate files.
        /// </summary>
        public const string FILE_EXT = "stn";

        /// <summary>
        /// Expected marshalled size of StatsLine; reading and adding stop when the runtime size
        /// differs, so every record in the file has the same length.
        /// </summary>
        const int STATS_LINE_STRUCT_SIZE = 15;

        /// <summary>
        /// Source of the current user, the game options, the game generator and the encryption
        /// object used for all file reads and writes.
        /// </summary>
        SolGame                 _game;

        internal StatsStorage(SolGame game)
        {
            _game = game;
        }

        /// <summary>
        /// Returns null after logging when no user is loaded; callers test the result with IsEmpty.
        /// createFolderIfDoesNotExist is true only on the paths that create the file.
        /// </summary>
        private string GetFileName(bool createFolderIfDoesNotExist)
        {
            if (!_game.GetUser().IsLoaded)
            {
                Log.Error("User not loaded");
                return null;
            }

            string fileName = _game.GetUser().UserManager.GetUserFileName(_game.GetUser().GetNameForFiles(), FILE_EXT, createFolderIfDoesNotExist, false);
            return fileName;
        }

        internal void LoadDataIfNeeded()
        {
        }

        /// <summary>
        /// A file whose header cannot be read or does not hold 7.5 is deleted here, so the next add
        /// starts a new file instead of appending to an unreadable one.
        /// </summary>
        internal bool EnsureFileOk()        // return false if file does not exist, or is invalid
        {
            string file = GetFileName(false);     // ok null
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
        /// Returns the header only if its layout is 4 bytes and its version is nearly equal to 7.5;
        /// otherwise it returns null, closing the file when the read itself fails. The record reads
        /// expect to start right after this header, so every reader calls this first.
        /// </summary>
        StatsVersion? ReadVersionFromFile(File file)
        {
            StatsVersion version;
            version = new StatsVersion();

            // The header is a single float, so anything other than 4 bytes means the layout no
            // longer matches the file.
            int? versionSize = Utilities.GetStructureSize(version);
            if (versionSize == null || versionSize != 4)
            {
                Log.Error("Bad statsVersionSize of " + versionSize);
                return null;
            }

            if (!_game._program._encryption.ReadStruct<StatsVersion>(file, ref version))
            {
                Log.Error("Could not read version.");
                file.Close();
                return null;
            }
            if (!Misc.FloatsAreNearlyEqual(version.Version, 7.5f))
            {
                Log.Error("Incorrect version in file: " + version.Version);
                return null;
            }

            return version;
        }

        /// <summary>
        /// Writes the 7.5 header, which belongs only at the very start of a new or rewritten file.
        /// </summary>
        bool WriteVersionToFile(File file)
        {
            StatsVersion version = new StatsVersion();
            version.Version = 7.5f;

            if (!_game._program._encryption.WriteStruct<StatsVersion>(file, version))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the next record. alreadyAtEndOfFile is true only when nothing was left to read, so
        /// callers can tell a clean end from a size mismatch, failed read or invalid record, which
        /// also return null but leave the flag false.
        /// </summary>
        StatsLine? ReadStatsLineFromFile(File file, out bool alreadyAtEndOfFile)
        {
            if (file.IsAtEnd())
            {
                alreadyAtEndOfFile = true;
                return null;
            }
            alreadyAtEndOfFile = false;

            StatsLine line;
            line = new StatsLine();

            int? statsLineSize = Utilities.GetStructureSize(line);
            if (statsLineSize == null || statsLineSize != STATS_LINE_STRUCT_SIZE)
            {
                Log.Error("Struct size is " + statsLineSize + ", not " + STATS_LINE_STRUCT_SIZE + ".");
                return null;
            }

            if (!_game._program._encryption.ReadStruct<StatsLine>(file, ref line))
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
        /// Refuses an invalid record before writing, so only records that pass IsValid reach the
        /// file.
        /// </summary>
        bool WriteStatsLineToFile(File file, in StatsLine line)
        {
            StatsLine lineCopy = line;
            if (!lineCopy.IsValid())
            {
                Log.Error("Line is not valid.");
                return false;
            }

            if (!_game._program._encryption.WriteStruct<StatsLine>(file, line))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Appends one record for the current game dated date, with Won 1 for a completed game and
        /// 0 otherwise; the game options supply the elapsed time in tenths of a second.
        /// </summary>
        internal bool AddCurrentGameToStatsFile(Date date, bool completed, int debugNumDaysToGoBack)
        {
            StatsLine line = new StatsLine();

            line.Date = date;
            line.Won = (sbyte)(completed ? 1 : 0);
            // The stored time is in whole seconds, e.g. 125 tenths becomes 12.
            line.GameTime = _game.GetOptions().GetGameOptionsForCurrentGame().GameTimeDeciSecs / 10;
            line.GameFourCharId = GetCurrentGameFourCharId();

            int? statsLineSize = Utilities.GetStructureSize(line);
            if (statsLineSize == null || statsLineSize != STATS_LINE_STRUCT_SIZE)
            {
                Log.Error("Struct size is " + statsLineSize + ", not " + STATS_LINE_STRUCT_SIZE + ".");
                return false;
            }

            string fileName = GetFileName(true);
            if (fileName.IsEmpty())
            {
                return false;
            }

            File file = new File();

            // newFile records which branch ran, because only a freshly created file needs the
            // header written before the record.
            bool newFile = false;
            // Called for its side effect: an unreadable file is deleted, so the existence check
            // below creates a new headed file rather than appending to the broken one.
            EnsureFileOk();
            if (File.Exists(fileName))
            {
                file.OpenForAppending(fileName);
            }
            else
            {
                file.CreateFile(fileName);
                newFile = true;
            }

            // The two open calls are not checked one by one; IsOpen covers both branches.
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

        /// <summary>
        /// Deletes the whole file, dropping records for every game; does nothing when no user is
        /// loaded or no file exists.
        /// </summary>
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
        /// Removes the current game's records while keeping all others. The file is renamed to its
        /// name plus .tmp, a new file gets a fresh header, each record whose FourCharId differs is
        /// copied across, and the .tmp file is deleted at the end.
        /// </summary>
        internal void ResetThisGame()
        {
            string fileName = GetFileName(false);   // ok null
            if (fileName.IsEmpty())
            {
                return;
            }

            if (!File.Exists(fileName))
            {
                return;
            }

            // A leftover .tmp from an earlier run is removed first, so the rename does not meet an
            // existing file.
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
                    FourCharId curFourCharId = GetCurrentGameFourCharId();
                    bool shouldContinue = true;
                    // Each pass reads one record and only then checks for the end; a null read
                    // logs and stops, as does a failed write, keeping the records copied so far.
                    while (shouldContinue)
                    {
                        StatsLine? line = ReadStatsLineFromFile(fileIn, out bool isEnd);
                        if (line == null)
                        {
                            Log.Error("Internal Error 2");
                            break;
                        }

                        if (line.Value.GameFourCharId != curFourCharId)
                        {
                            StatsLine statsLine = line.Value;
                            if (!WriteStatsLineToFile(fileOut, in statsLine))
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
        /// Spreads the current game's records over statsData by day: index 0 is today and index k
        /// is k days ago, for k up to statsData.Count - 1. With 7 entries, a record from 3 days ago
        /// goes to statsData[3] through AddPlayedEntry with its win flag and seconds, while a
        /// record older than 6 days is logged and skipped. Returns statsData.Count - 1, or 0 when
        /// there is no user, no file, a bad header or an unreadable record.
        /// </summary>
        public int GetPrevDaysStatsForCurGame(List<Stats.StatsEntry> statsData)
        {
            string fileName = GetFileName(false);   // ok null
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
                FourCharId curFourCharId = GetCurrentGameFourCharId();

                while (!file.IsAtEnd())
                {
                    StatsLine? line = ReadStatsLineFromFile(file, out bool alreadyAtEndOfFile);
                    if (line == null)
                    {
                        if (alreadyAtEndOfFile)
                        {
                            Log.ErrorInternalError();
                        }

                        file.Close();
                        return 0;
                    }

                    if (line.Value.GameFourCharId == curFourCharId)
                    {
                        // find it

                        int n = -1;

                        Date date = Date.CurrentDateLocal;
                        if (line.Value.Date == date)
                        {
                            n = 0;
                        }
                        else if (statsData.Count > 0)
                        {
                            // Steps back one day per pass; setting i to Count ends the loop once
                            // the matching day is found.
                            for (int i = 0; i < statsData.Count - 1; ++i)
                            {
                                date = date.PreviousDay();
                                if (line.Value.Date == date)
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
        /// Returns the number of calendar days, counting both ends, from the current game's
        /// earliest record to today, and sets startDate to that date. firstPlayDate starts at
        /// today, so records dated later never move it. With no records for the game, or any read
        /// failure, it returns 0 and startDate stays today; a first play today gives 1.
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

            StatsVersion? version = ReadVersionFromFile(file);
            if (version == null)
            {
                file.Close();
                return 0;
            }

            FourCharId curFourCharId = GetCurrentGameFourCharId();
            Date firstPlayDate = Date.CurrentDateLocal;
            bool gotOne = false;

            while (!file.IsAtEnd())
            {
                StatsLine? line = ReadStatsLineFromFile(file, out bool alreadyAtEndOfFile);
                if (line == null)
                {
                    Log.ErrorInternalError();
                    file.Close();
                    return 0;
                }

                if (line.Value.GameFourCharId == curFourCharId)
                {
                    if (line.Value.Date < firstPlayDate)
                    {
                        firstPlayDate = line.Value.Date;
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

            if (firstPlayDate == today)
            {
                return 1;
            }

            // Counts back one day at a time. With today the 10th and a first play on the 8th, the
            // loop reaches the 9th with n 2 and the 8th with n 3, so it returns 3. The 50000-step
            // limit ends the walk when the dates never meet, and the method then reports 0.
            int n = 1;
            do
            {
                today = today.PreviousDay();
                ++n;
            }
            while (today != firstPlayDate && n < 50000);
            if (n >= 50000)
            {
                Log.Error("Could not get previous day count [ today: " + Date.CurrentDateLocal + "  first: " + firstPlayDate + " ].");
                return 0;
            }

            startDate = firstPlayDate;
            return n;
        }

        /// <summary>
        /// Identifies the current game in records by turning its game code string into a
        /// FourCharId; ResetThisGame and both queries compare records against this value.
        /// </summary>
        private FourCharId GetCurrentGameFourCharId()
        {
            FourCharId fourCharId = new FourCharId(_game.GetGen().GetCurrentGameCodeAsString());
            return fourCharId;
        }

        // returns false on major error, such as cannot backup previous version, or create file for writing
        internal bool SetupFromV6Lines(List<StatsStorageV6.StatsLineV6> lines)
        {
            // A null or empty list counts as a bad call rather than an empty result, and no file
            // is touched.
            if (lines == null || lines.Count == 0)
            {
                Log.ErrorBadParameters();
                return false;
            }

            // Any existing file is replaced, so the new file holds only the converted records.
            string fileName = GetFileName(true);      // ok false
            if (fileName.IsEmpty())
            {
                return false;
            }

            if (File.Exists(fileName))
            {
                Log.Error("File exists: " + fileName + ". Deleting...");
                File.Delete(fileName);
            }

            File file = new File();
            if (!file.CreateFile(fileName))
            {
                return false;
            }

            if (!WriteVersionToFile(file))
            {
                file.Close();
                File.Delete(fileName);
                return false;
            }

            // V6 records name their game as a file name wrapped in underscores, such as _abc_. The
            // length test requires at least one character between them. The name is stripped to
            // abc, mapped to a game number and then to a game code, which becomes the FourCharId.
            // Names without the wrapping are logged, while names or codes that cannot be resolved
            // are skipped without a log entry.
            foreach (StatsStorageV6.StatsLineV6 line in lines)
            {
                string gName = line.GetGameName();
                if (gName.Length > 2 && gName[0] == '_' && gName[gName.Length - 1] == '_')
                {
                    gName = gName.Substring(1, gName.Length - 2);

                    int n = _game.GetGen().GetGameNumFromFilename(gName);
                    if (n >= 0)
                    {
                        string gCode = _game.GetGen().GamesGetGameCodeAsString(n);
                        if (gCode.HasContent())
                        {
                            StatsLine sLine = new StatsLine();
                            // Date, win flag and seconds carry over as they are; only the way the
                            // game is identified changes.
                            sLine.Date = new Date(line.Year, line.Month, line.Day);
                            sLine.Won = line.Won;
                            sLine.GameTime = line.GameTime;
                            sLine.GameFourCharId = new FourCharId(gCode);

                            // A record that WriteStatsLineToFile rejects is left out while the
                            // conversion goes on, and the method still returns true.
                            WriteStatsLineToFile(file, sLine);
                        }
                    }

                }
                else
                {
                    Log.Error("Invalid game name: " + gName);
                }
            }

            file.Close();

            return true;
        }

        internal void Exit()
        {
        }

        /// <summary>
        /// Pack = 1 removes padding, so the marshalled size matches STATS_LINE_STRUCT_SIZE and the
        /// bytes read back line up with those written. Field order is byte order in the file, so
        /// reordering or resizing fields makes existing files unreadable.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        struct StatsLine     //     STATS_LINE_STRUCT_SIZE = 15
        {
            public Date                 Date;
            public sbyte                Won;
            public int                  GameTime;
            public FourCharId           GameFourCharId;

            /// <summary>
            /// Rejects an invalid date, a Won outside 0 to 1, a negative time or an invalid
            /// FourCharId; reads and writes both check it, so only passing records are stored or
            /// returned.
            /// </summary>
            public bool IsValid()
            {
                if (!Date.IsValid())
                {
                    return false;
                }

                if (Won < 0 || Won > 1)
                {
                    return false;
                }

                if (GameTime < 0)
                {
                    return false;
                }

                if (!FourCharId.IsValid((uint)GameFourCharId, false))
                {
                    return false;
                }

                return true;
            }

        }

        /// <summary>
        /// Header at the start of every file; its one float must be 7.5 and take exactly 4 bytes.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        struct StatsVersion
        {
            public float        Version;
        }

    }
}

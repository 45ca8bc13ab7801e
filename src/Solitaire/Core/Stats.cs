using System.Collections.Generic;

namespace Solitaire.Core
{
    public class Stats
    {
        #region Private members

        private SolGame _game = null;

        /// <summary>
        /// Stats data.  Null if not loaded.
        /// </summary>
        List<StatsEntry> _statsData = null;

        /// <summary>
        /// Storage class.
        /// </summary>
        StatsStorage _storage = null;

        /// <summary>
        /// An entry for the stats.
        /// </summary>
        internal class StatsEntry
        {
            public int NumPlayed;
            public int NumWon;
            public int GameTimeTotal;

            /// <summary>
            /// NumPlayed counts every entry, won or not, so NumWon never exceeds NumPlayed.
            /// </summary>
            public void AddPlayedEntry(bool won, int gameTime)
            {
                if (won)
                    NumWon++;

                GameTimeTotal += gameTime;

                NumPlayed++;
            }
        }

        public Stats(SolGame game)
        {
            _game = game;
            Engine.Log.Assert(_game != null, "No game.");

            _statsData = new List<StatsEntry>();

            _storage = new StatsStorage(game);
        }
        #endregion

        /// <summary>
        /// Add a game to the stats (play or win).
        /// </summary>
        public void AddCurrentGame(bool completed, bool quit, int debugNumDaysToGoBack = 0)
        {
            // don't add for Tutorial games

            if (_game.GetGen().GenCurrent.Vars.TutorialGame)
                return;

            // checks

            if ((!completed && !quit) || (completed && quit)) {
                Engine.Log.Error("Parameter Error");
                return;
            }
            // AddedToStats: 0 not added, 1 added as a quit, 2 added as completed. A quit after a
            // completion resets it to 0 without adding anything again.
            if (_game.GetGen().GenCurrent.Vars.AddedToStats > 0) {
                if (_game.GetGen().GenCurrent.Vars.AddedToStats == 2 && quit) {
                    _game.GetGen().GenCurrent.Vars.AddedToStats = 0; // clear if adding a play and a win (we may have added just a play earlier, so more to add)
                    return;
                }

                Engine.Log.Error("Game already added to stats (" + completed.ToString() + ", " + quit.ToString() + ")");
                return;
            }

            // update score stats

            if (completed)
                _game.GetScores().GameCompleted();
            if (quit)
                _game.GetScores().GameQuit();

            // check if we want to add this completed/quit game to the stats

            bool addToStats = false;

            // A quit counts as a play only after enough moves, but it is always marked as 1 so
            // that it cannot be added twice.
            if (quit)
                if (ShouldCurrentGameBeAdded())
                    addToStats = true;

            if (quit)
                _game.GetGen().GenCurrent.Vars.AddedToStats = 1;

            if (completed) {
                addToStats = true; // for completed games

                _game.GetGen().GenCurrent.Vars.AddedToStats = 2;
            }

            if (!addToStats)
                return;

            // NumPlays goes up only when the game is actually added to the stats.
            _game.GetOptions(false).GetGameOptionsForCurrentGame().GameOptions.NumPlays++;

            Engine.Date dt = Engine.Date.CurrentDateLocal;

            // The time string is refreshed before the game is written, so the entry records the
            // current game time.
            _game.GetGameTime().UpdateTimeStr(true); // update anyway just to make sure this is set

            _storage.AddCurrentGameToStatsFile(dt, completed, debugNumDaysToGoBack);
        }

        /// <summary>
        /// Load stats - for quicker loading data on a background thread.
        /// </summary>
        /// <remarks>
        /// Doesn't block, but may be quicker.  Can't fail.
        /// </remarks>
        public void LoadDataIfNeeded() { _storage.LoadDataIfNeeded(); }

        /// <summary>
        /// Check if current game should be added to stats.
        /// </summary>
        /// <remarks>
        /// Used after a StatsQuit.  If false, don't add to stats, but lose saved game.
        /// </remarks>
        public bool ShouldCurrentGameBeAdded()
        {
            // Quit games with fewer than 8 plays are left out of the stats.
            if (_game.GetGen().GenCurrent.Vars.NumPlays >= 8)
                return true;

            return false;
        }

        /// <summary>
        /// Reset all games in the stats.
        /// </summary>
        public void ResetAllGames() { _storage.ResetAllGames(); }

        /// <summary>
        /// Reset the current game in the stats.
        /// </summary>
        public void ResetThisGame() { _storage.ResetThisGame(); }

        /// <summary>
        /// Get the stats for the current game in previous days.
        /// </summary>
        /// <returns>Actual number of days is returned (0 if none), or -1 for error.</returns>
        /// <remarks>
        /// Adds empty days to ensure at leasts as many days as came from this function.
        /// </remarks>
        public int GetPrevDaysStatsForCurGame()
        {
            // Cleared first, so an error or zero-day result leaves the list empty rather than
            // holding stale days.
            _statsData.Clear();

            int num;
            Engine.Date dtEnd;

            num = _storage.GetNumberOfDaysSinceStartForCurGame(out dtEnd);
            if (num <= 0)
                return num;

            // add empty days

            for (int a = 0; a < num; a++)
                _statsData.Add(new StatsEntry() { NumPlayed = 0, NumWon = 0, GameTimeTotal = 0 });

            // read day files for current game only

            return _storage.GetPrevDaysStatsForCurGame(_statsData);
        }

        /// <summary>
        /// Get stats for a game for the last numLastDays ( -1 is since u started, 0 today, 1 today and yest ).
        /// </summary>
        internal void GetGameStats(int gameNum, int numLastDays, out int numPlayed, out int numWon)
        {
            numPlayed = 0;
            numWon = 0;

            // gameNum is only range checked; the totals come from the one list loaded for the
            // current game.
            if (gameNum < 0 || gameNum >= _game.GetGen().GG_NUM_GAMES)
                return;

            if (_statsData == null)
                return;

            int numDaysToCheck;
            if (numLastDays < 0)
                numDaysToCheck = _statsData.Count;
            else {
                // numLastDays 0 means today only, so one entry is read; 1 reads two entries. The
                // count is capped at the number of loaded days.
                numDaysToCheck = numLastDays + 1;
                if (numDaysToCheck > _statsData.Count)
                    numDaysToCheck = _statsData.Count;
            }

            int played = 0;
            int won = 0;

            for (int a = 0; a < numDaysToCheck; a++) {
                played += _statsData[a].NumPlayed;
                won += _statsData[a].NumWon;
            }

            numPlayed = played;
            numWon = won;
        }

        /// <summary>
        /// Get game stats for a group of games for a day previous to the last day downloaded into the stats.
        /// </summary>
        internal void GetGameStatsForAPreviousDay(int gameNum, int numDaysPrev, out int numPlayed, out int numWon, out int gameTimeTotal)
        {
            numPlayed = 0;
            numWon = 0;
            gameTimeTotal = 0;

            if (gameNum < 0 || gameNum >= _game.GetGen().GG_NUM_GAMES)
                return;

            if (_statsData == null)
                return;

            // Index 0 is the most recent loaded day; indices out of range leave all outputs at
            // zero.
            if (numDaysPrev < 0 || numDaysPrev >= _statsData.Count)
                return;

            numPlayed = _statsData[numDaysPrev].NumPlayed;
            numWon = _statsData[numDaysPrev].NumWon;
            gameTimeTotal = _statsData[numDaysPrev].GameTimeTotal;
        }

        /// <summary>
        /// Exit the class.
        /// </summary>
        public void Exit()
        {
            _storage.Exit();
            _statsData.Clear();
        }

        /// <summary>
        /// Convert version 6 stats file to version 7 if needed.
        /// </summary>
        /// <remarks>
        /// On failure, keeps V6 file (so tries again later).
        /// </remarks>
        public bool ConvertV6ToV7IfNeeded()
        {
            // check user is loaded

            if (!_game.IsUserLoaded()) {
                Engine.Log.ErrorNotSetup();
                return false;
            }

            // read file to memory (if it exists)

            StatsStorageV6 v6 = new StatsStorageV6(_game);

            List<StatsStorageV6.StatsLineV6> lines = v6.ReadAllLinesFromFile();

            // The V6 reader is closed before conversion; the lines are held in memory.
            v6.Exit();

            if (lines == null) // no file - nothing to do
                return true;

            // setup V7 NEW from these lines

            if (!_storage.SetupFromV6Lines(lines)) { // appends to existing day files
                // On failure the V6 file is kept so that conversion runs again next time; the
                // lines are freed and a collection is forced to release the large list.
                lines.Clear();
                System.GC.Collect();
                return false;
            }

            // remove previous file (version 6)

            v6.RemoveFile();

            lines.Clear();
            System.GC.Collect();

            return true; // already updated (or now updated)
        }
    }
}

/*
 * Measures how long the current solitaire game has run, using the program clock, and stores it as
 * whole deciseconds in the current game's options; time spent dealing and paused is left out. A
 * new game starts with ResetForNewGame and the timer waits until DealFinished, while a continued
 * game uses GameBeingContinued, which rebuilds the start time from the stored deciseconds.
 * PauseGame and ResumeGame shift the start time by the length of the pause, and GameOver freezes
 * the time. Tick, GetTimeStr and the lifecycle calls all go through UpdateTimeStr, which stores
 * the time, refreshes the shared text and recalculates the score. CheckOk flags the score when the
 * play count is high for the time recorded.
 */
using System;
using Engine;

namespace Solitaire.Core
{
    public class SolGameTime
    {
        private bool _gamePlaying;
        private SolGame _game;
        private bool _paused;
        private bool _waitingDeal;
        /// <summary>
        /// Program time at which timing began. Dealing and each pause move it forward, so the
        /// current time minus this value gives play time in seconds.
        /// </summary>
        private double _startTime;
        /// <summary>
        /// Program time when the current pause began; elapsed time is frozen at this point while
        /// paused.
        /// </summary>
        private double _pauseStartTime;
        private bool _gameOver;
        /// <summary>
        /// Program time when GameOver ran; elapsed time stays frozen at it afterwards.
        /// </summary>
        private double _gameFinishedTime;
        /// <summary>
        /// A single text object shared by every formatting call; GetTimeString overwrites it, so it
        /// always holds the last value formatted.
        /// </summary>
        private TextContainer _timeText;
        /// <summary>
        /// Elapsed seconds at the last stored update, used to skip updates that change by less than
        /// 0.1 s.
        /// </summary>
        private double _lastUpdateTime;
        /// <summary>
        /// Next program time at which Tick refreshes; it starts at zero, so the first Tick always
        /// refreshes.
        /// </summary>
        private double _nextUpdateTime;

        internal SolGameTime(SolGame game)
        {
            _game = game;
            Log.Assert(_game != null, "No game.");

            _gamePlaying = false;
            _paused = false;
            _waitingDeal = false;
            _startTime = 0;
            _pauseStartTime = 0;
            _gameOver = false;
            _gameFinishedTime = 0;
            _timeText = new TextContainer("0:00");
            _lastUpdateTime = 0;
            _nextUpdateTime = 0;
        }

        public void ResetForNewGame()
        {
            _game.GetOptions().GetGameOptionsForCurrentGame().GameTimeDeciSecs = 0;
            _startTime = _game.GetProgram()._currentTime;
            _paused = false;
            _timeText.SetText("");
            _gamePlaying = true;
            // UpdateTimeStr keeps the start at the current time until DealFinished clears this
            // flag.
            _waitingDeal = true;
            _gameOver = false;
            UpdateTimeStr(false);

            _game.GetCards().RenderAllCardsNormal();

            // With animation off there is no deal to wait for, so timing starts at once.
            if (!_game.GetAnim().IsOn())
            {
                DealFinished();
            }

            CheckOk("RNG");
        }


        /// <summary>
        /// Compares the play count with the stored time in three tiers: more than 4 plays in under
        /// 0.1 s, more than 8 in under 1 s, and more than 30 in under 3 s. The first tier that
        /// matches logs the caller's tag, the play count and the time, marks the current game's
        /// score as a problem and returns false. Callers in this class ignore the result.
        /// </summary>
        public bool CheckOk(string fromWhere)
        {
            if (_game.GetGen().GenCurrent.Vars.NumPlays > 4 &&
                _game.GetOptions().GetGameOptionsForCurrentGame().GameTimeDeciSecs < 1)
            {
                Log.InfoShort("GT> [" + fromWhere + ", " + _game.GetGen().GenCurrent.Vars.NumPlays + ", " +
                              _game.GetOptions().GetGameOptionsForCurrentGame().GameTimeDeciSecs);
                _game.GetGen().GenCurrent.Vars.ScoreProblem = true;
                return false;
            }

            if (_game.GetGen().GenCurrent.Vars.NumPlays > 8 &&
                _game.GetOptions().GetGameOptionsForCurrentGame().GameTimeDeciSecs < 10)
            {
                Log.InfoShort("GT> [" + fromWhere + ", " + _game.GetGen().GenCurrent.Vars.NumPlays + ", " +
                              _game.GetOptions().GetGameOptionsForCurrentGame().GameTimeDeciSecs);
                _game.GetGen().GenCurrent.Vars.ScoreProblem = true;
                return false;
            }

            if (_game.GetGen().GenCurrent.Vars.NumPlays > 30 &&
                _game.GetOptions().GetGameOptionsForCurrentGame().GameTimeDeciSecs < 30)
            {
                Log.InfoShort("GT> [" + fromWhere + ", " + _game.GetGen().GenCurrent.Vars.NumPlays + ", " +
                              _game.GetOptions().GetGameOptionsForCurrentGame().GameTimeDeciSecs);
                _game.GetGen().GenCurrent.Vars.ScoreProblem = true;
                return false;
            }

            return true;
        }


        public bool AreWeWaitingForDeal()
        {
            return _waitingDeal;
        }


        public void DealFinished()
        {
            _waitingDeal = false;
            UpdateTimeStr(false);
        }


        public void GameBeingContinued()
        {
            _timeText.SetText("");
            _gamePlaying = true;
            _waitingDeal = false;
            _paused = false;
            _gameOver = false;
            // Rebuilds the start from the stored time: with 1234 deciseconds saved and the clock
            // at 500.0 s, the start becomes 376.6 s, so the display resumes at 2:03.
            _startTime = _game.GetProgram()._currentTime - _game.GetOptions().GetGameOptionsForCurrentGame().GameTimeDeciSecs / 10.0;
            UpdateTimeStr(true);

            _game.GetCards().RenderAllCardsNormal();

            CheckOk("GBC");
        }


        public void PauseGame(bool turnCardsDown = true)
        {
            // Forced before the guards, so the stored time is brought up to date even when the
            // pause is refused.
            UpdateTimeStr(true);

            if (_gameOver)
            {
                return;
            }

            if (!_gamePlaying)
            {
                return;
            }

            if (_paused)
            {
                return;
            }

            _pauseStartTime = _game.GetProgram()._currentTime;
            _paused = true;
            // From here on UpdateTimeStr measures up to the pause start, so the stored time stops
            // advancing.
            UpdateTimeStr(false);
            if (turnCardsDown)
            {
                _game.GetCards().RenderAllCardsFaceDown();
            }

            CheckOk("PG");
        }


        public void ResumeGame()
        {
            if (_gameOver)
            {
                return;
            }

            if (!_gamePlaying)
            {
                return;
            }

            if (!_paused)
            {
                return;
            }

            var dt = _game.GetProgram()._currentTime - _pauseStartTime;

            // If the clock went backwards, the pause counts as zero length and the score is
            // flagged.
            if (dt < 0.0)
            {
                dt = 0.0;
                _game.GetGen().GenCurrent.Vars.ScoreProblem = true;
            }

            // Example: started at 100 s, paused at 130 s and resumed at 150 s; the start becomes
            // 120 s, so at 150 s the time shows 30 s again and the 20 s pause is left out.
            _startTime += dt;
            _paused = false;
            UpdateTimeStr(false);

            _game.GetCards().RenderAllCardsNormal();

            CheckOk("RG");
        }


        public bool IsGamePaused()
        {
            return _paused;
        }


        public void GameOver()
        {
            // A second call logs an error and keeps the first finish time.
            if (_gameOver)
            {
                Log.Error("Already called");
                return;
            }

            _gameFinishedTime = _game.GetProgram()._currentTime;
            _gameOver = true;
            UpdateTimeStr(true);
        }


        public void ReturningToMenus()
        {
            _gamePlaying = false;
        }


        /// <summary>
        /// While not playing or paused, returns the last text unchanged; otherwise it refreshes
        /// first, subject to the 0.1 s threshold.
        /// </summary>
        public TextContainer GetTimeStr()
        {
            if (!_gamePlaying)
            {
                return _timeText;
            }

            if (_paused)
            {
                return _timeText;
            }

            UpdateTimeStr(false);
            return _timeText;
        }


        /// <summary>
        /// Refreshes at most once per second of program time.
        /// </summary>
        public void Tick()
        {
            if (_game.GetProgram()._currentTime < _nextUpdateTime)
            {
                return;
            }

            UpdateTimeStr(false);

            _nextUpdateTime = _game.GetProgram()._currentTime + 1;
        }


        public void UpdateTimeStr(bool forceUpdate)
        {
            // After ReturningToMenus nothing is updated, so the stored time keeps its last value.
            if (!_gamePlaying)
            {
                return;
            }

            // Until the deal ends the start keeps moving to now, so dealing time always shows as
            // zero. In a pause it stays, so the time frozen at the pause start never goes below
            // zero.
            if (_waitingDeal && !_paused)
            {
                _startTime = _game.GetProgram()._currentTime;
            }

            // Order matters here: a finished game uses its finish time even if it is also paused.
            double t;
            if (_gameOver)
            {
                t = _gameFinishedTime - _startTime;
            }
            else if (_paused)
            {
                t = _pauseStartTime - _startTime;
            }
            else
            {
                t = _game.GetProgram()._currentTime - _startTime;
            }

            // Changes under 0.1 s are skipped unless forced, so callers that need the exact
            // current value pass true.
            if (!forceUpdate && Engine.Math.Dabs(t - _lastUpdateTime) < 0.1)
            {
                return;
            }

            if (t < 0.0)
            {
                Log.Error("Time (" + t + ") < 0");
                _game.GetGen().GenCurrent.Vars.ScoreProblem = true;
                t = 0.0;
            }

            // Truncates to whole deciseconds: 12.37 s is stored as 123.
            _game.GetOptions().GetGameOptionsForCurrentGame().GameTimeDeciSecs = (int)(t * 10.0);
            // Called only for its effect of writing _timeText, without deciseconds; the returned
            // value is not used.
            GetTimeString(_game.GetOptions().GetGameOptionsForCurrentGame().GameTimeDeciSecs, false);
            _lastUpdateTime = t;

            if (Platform.IsMobile())
            {
                _game.GetScreens().GetStatbarCC().UpdateGameTime(_timeText);
            }

            // The score is recalculated after each stored update, once the new time is written.
            _game.GetScores().CalcCurGameScore();
        }


        /// <summary>
        /// Splits the deciseconds by 36000 per hour, 600 per minute and 10 per second. For 45678: 1
        /// hour leaves 9678, 16 minutes leave 78, and that gives 7 seconds and 8 deciseconds.
        /// </summary>
        public TextContainer GetTimeString(int timeInDeciSecs, bool includeDeciSecs = true)
        {
            var unitsHours = timeInDeciSecs / 36000;
            timeInDeciSecs -= unitsHours * 36000;

            var unitsMinutes = timeInDeciSecs / 600;
            timeInDeciSecs -= unitsMinutes * 600;

            var unitsSeconds = timeInDeciSecs / 10;
            timeInDeciSecs -= unitsSeconds * 10;

            var unitsDeciSecs = timeInDeciSecs;

            // Format 1 shows only hours and two-digit minutes, for example "1:16", and drops the
            // seconds.
            if (_game.GetUserOptions().Misc.ShowTimeFormat == 1)
            {
                _timeText.SetText("" + unitsHours + ":" +
                                  unitsMinutes.ToString("D2"));
            }
            else
            {
                // Otherwise hours appear only when nonzero, as in "1:16:07.8" or "1:16:07". Under
                // an hour the result is "16:07.8" or "16:07", with the minutes not padded.
                if (includeDeciSecs)
                {
                    if (unitsHours > 0)
                    {
                        _timeText.SetText("" + unitsHours + ":" +
                                          unitsMinutes.ToString("D2") + ":" +
                                          unitsSeconds.ToString("D2") + "." +
                                          unitsDeciSecs);
                    }
                    else
                    {
                        _timeText.SetText("" + unitsMinutes + ":" +
                                          unitsSeconds.ToString("D2") + "." + unitsDeciSecs);
                    }
                }
                else
                {
                    if (unitsHours > 0)
                    {
                        _timeText.SetText("" + unitsHours + ":" +
                                          unitsMinutes.ToString("D2") + ":" +
                                          unitsSeconds.ToString("D2"));
                    }
                    else
                    {
                        _timeText.SetText("" + unitsMinutes + ":" +
                                          unitsSeconds.ToString("D2"));
                    }
                }
            }

            // Returns the shared text object, so a caller that keeps it sees every later
            // overwrite.
            return _timeText;
        }
    }
}

/*
 * Keeps the running score of the solitaire game in play and each game's table of saved scores, on
 * the device and online. CalcCurGameScore rebuilds the score from the board, timer and undo
 * counters, using a ScoreSystem that GetScoreSystemForCurrentGame builds for each game, and stores
 * it in the current game's options. When a game is won or quit, AddGameScore loads that game's
 * local file into GameScores, prunes the user's older rows, appends the new row, and WriteToFile
 * sorts the list and saves it as encrypted JSON. Most methods act on whichever game
 * _gen.CurrentGame names, so loops over all games move that index and then put it back. The World
 * methods drive the shared online Scores object, which is set up lazily and tagged with the set
 * number that WorldGetSetNumFromCurrentGame derives from the game code and speed.
 */
using CardsCore;
using Engine;
using Engine.GUI;
using BrasaRix;
using System;
using System.Collections.Generic;
using System.Reflection;
namespace Solitaire.Core
{
    public class SolScores
    {
        /// <summary>
        /// Capacity of one game's local table. The same value appears as the literal 201 in
        /// AddGameScore, ReadCurrentGameScores, SubmitScore and WorldSetupNew.
        /// </summary>
        public const int MAX_SCORES = 201;
        private SolGame _game;
        private MWin _mwin;
        private GenClass _gen;
        private TextContainer _scoreText;
        /// <summary>
        /// Separate copy of the row that AddGameScore last appended. ReadCurrentGameScores uses it
        /// to re-flag that row after a reload, and GetLastAddedScore returns it. It is replaced
        /// with a fresh Score at the start of every AddGameScore.
        /// </summary>
        private BrasaRix.Scores.Score _lastAddedScore;
        /// <summary>
        /// Online scores object. It is built in the constructor but only becomes usable after
        /// WorldSetupNew, and WorldExit or the finalizer end it.
        /// </summary>
        private BrasaRix.Scores _scoresMain;
        /// <summary>
        /// Rows for the current game only. ReadCurrentGameScores fills the list, and after each
        /// read or write it is sorted best first by ScoreSortCallback.
        /// </summary>
        public List<BrasaRix.Scores.Score> GameScores;
        /// <summary>
        /// Filtered view rebuilt by GetSubsetForRange. It holds the same Score objects as
        /// GameScores, not copies, so a change to one shows in the other.
        /// </summary>
        public List<BrasaRix.Scores.Score> GameScoresSubset;
        /// <summary>
        /// Index in GameScores of the flagged last-added row after the latest WriteToFile, or -1
        /// when there is none. LastEntryGameNum records which game that index belongs to.
        /// </summary>
        public int LastEntryPos;
        public int LastEntryGameNum;
        public const int RECENT_SCORE_LIMIT_IN_DAYS_FOR_SUBMITTING = 2;
        /// <summary>
        /// Holds whatever was last passed to SubmitScore, including null.
        /// </summary>
        private BrasaRix.Scores.Score trackSs;
        private const int SW_AUTO_UPDATE_TIME_MINS = 60;
        public BrasaRix.Scores GetScores()
        {
            return this._scoresMain;
        }
        /// <summary>
        /// The game must already have its window and generator, because both are fetched once here
        /// and kept. The online Scores object gets the Scores app-data subfolder, created if it is
        /// missing, and the program's encryption helper.
        /// </summary>
        internal SolScores(SolGame gameP)
        {
            this._game = gameP;
            Log.Assert(this._game != null, "No game.");
            this._mwin = this._game.GetMWin(false);
            Log.Assert(this._mwin != null, "No mwin.");
            this._gen = gameP.GetGen();
            Log.Assert(this._gen != null, "No gen.");
            // Shows "0" until the first UpdateGameScoreStr.
            this._scoreText = new TextContainer("0");
            this.LastEntryPos = -1;
            this.LastEntryGameNum = -1;
            this._lastAddedScore = new BrasaRix.Scores.Score();
            this.GameScores = new List<BrasaRix.Scores.Score>();
            this.GameScoresSubset = new List<BrasaRix.Scores.Score>();
            this._scoresMain = new BrasaRix.Scores(this._game.GetProgram().GetAppDataSubFolder("Scores", true), this._game.GetProgram()._encryption, false);
        }
        /// <summary>
        /// The finalizer only ends the online session, and only if it was set up. It writes
        /// nothing.
        /// </summary>
        ~SolScores()
        {
            this.WorldExit();
        }
        /// <summary>
        /// Zeroes the stored score before recalculating. If CalcCurGameScore returns early (game
        /// over, quick move or animation), the display then shows 0 rather than the previous game's
        /// score.
        /// </summary>
        public void ResetForNewGame()
        {
            this._game.GetOptions(false).GetGameOptionsForCurrentGame().GameScore = 0;
            this.UpdateGameScoreStr();
            this.CalcCurGameScore();
        }
        /// <summary>
        /// Same steps as ResetForNewGame: the score is rebuilt from the restored board and the
        /// saved timer and undo counts, not carried over.
        /// </summary>
        public void GameBeingContinued()
        {
            this._game.GetOptions(false).GetGameOptionsForCurrentGame().GameScore = 0;
            this.UpdateGameScoreStr();
            this.CalcCurGameScore();
        }
        /// <summary>
        /// Rebuilds the whole score from the board on each call instead of adding deltas, so it can
        /// follow any move or undo. While the game is over, a quick move is running or an animation
        /// is on, nothing changes and the last stored score stays in place.
        /// </summary>
        public void CalcCurGameScore()
        {
            if (this._gen.GenCurrent.GameOver)
            {
                return;
            }
            if (this._gen.DoingQuickMove != 0)
            {
                return;
            }
            if (this._game.GetAnim().IsOn())
            {
                return;
            }
            int score = 0;
            SolScores.ScoreSystem scoreSystemForCurrentGame = this.GetScoreSystemForCurrentGame();
            // Starts below zero for systems with InitScoreFndReduce set. Osmosis and Peek set it
            // to FoundationsMult, so exactly one foundation card's worth is cancelled.
            score -= scoreSystemForCurrentGame.InitScoreFndReduce;
            // Deck terms: credit for the cards not dealt at the start, minus the cards still in
            // stock and waste, all times DeckPenaltyMult. Every ScoreSystem built in
            // GetScoreSystemForCurrentGame leaves that multiplier at 0, so these three lines add
            // nothing.
            score += (this._gen.GenCurrent.Vars.TotalCards - this._gen.GenCurrent.Vars.NumDealtOrig) * scoreSystemForCurrentGame.DeckPenaltyMult;
            score -= this._gen.GenCurrent.Deck._vars.NumCards * scoreSystemForCurrentGame.DeckPenaltyMult;
            score -= this._gen.GenCurrent.Waste._vars.NumCards * scoreSystemForCurrentGame.DeckPenaltyMult;
            // Every card on any foundation earns FoundationsMult, which is 50 by default.
            for (int i = 0; i < this._gen.GenCurrent.Foundations.NumGroups; i++)
            {
                score += scoreSystemForCurrentGame.FoundationsMult * this._gen.GenCurrent.Foundations[i]._vars.NumCards;
            }
            // Sequence bonuses run only when at least one rule is switched on; -1 switches a rule
            // off.
            if (scoreSystemForCurrentGame.TableauFanRule_1 >= 0 || scoreSystemForCurrentGame.TableauFanRule_2 >= 0)
            {
                int rule1Count = 0;
                int rule2Count = 0;
                // Each adjacent pair of face-up cards counts once: toward rule 1 if it matches,
                // otherwise toward rule 2. The card at index k-1 is passed as c1 and the card at
                // index k as c2. For example, a black 9, red 8 and black 7 in sequence under rule
                // 1 give rule1Count 2.
                for (int j = 0; j < this._gen.GenCurrent.Tableaus.NumGroups; j++)
                {
                    CardGroup cardGroup = this._gen.GenCurrent.Tableaus[j];
                    if (cardGroup._vars.NumCards > 1)
                    {
                        for (int k = 1; k < cardGroup._vars.NumCards; k++)
                        {
                            Card card = cardGroup.GetCard(k - 1);
                            Card card2 = cardGroup.GetCard(k);
                            if (card._faceUp && card2._faceUp)
                            {
                                int rule1Before = rule1Count;
                                rule1Count += this.CheckTableauFanRule(scoreSystemForCurrentGame.TableauFanRule_1, true, j, card, card2);
                                if (rule1Before == rule1Count)
                                {
                                    rule2Count += this.CheckTableauFanRule(scoreSystemForCurrentGame.TableauFanRule_2, true, j, card, card2);
                                }
                            }
                        }
                    }
                    else if (cardGroup._vars.NumCards == 1)
                    {
                        Card card3 = cardGroup.GetCard(0);
                        if (card3._faceUp)
                        {
                            int rule1Before = rule1Count;
                            rule1Count += this.CheckTableauFanRule(scoreSystemForCurrentGame.TableauFanRule_1, true, j, card3, null);
                            if (rule1Before == rule1Count)
                            {
                                rule2Count += this.CheckTableauFanRule(scoreSystemForCurrentGame.TableauFanRule_2, true, j, card3, null);
                            }
                        }
                    }
                }
                // Tableau counts are paid out here and reset. Fans are then scored with the same
                // rules and multipliers; the only difference is isTable false, and the Gaps rule
                // requires it to be true.
                score += rule1Count * scoreSystemForCurrentGame.TableauMult1;
                score += rule2Count * scoreSystemForCurrentGame.TableauMult2;
                rule1Count = 0;
                rule2Count = 0;
                for (int l = 0; l < this._gen.GenCurrent.Fans.NumGroups; l++)
                {
                    CardGroup cardGroup2 = this._gen.GenCurrent.Fans[l];
                    if (cardGroup2._vars.NumCards > 1)
                    {
                        for (int m = 1; m < cardGroup2._vars.NumCards; m++)
                        {
                            Card card4 = cardGroup2.GetCard(m - 1);
                            Card card5 = cardGroup2.GetCard(m);
                            if (card4._faceUp && card5._faceUp)
                            {
                                int rule1Before = rule1Count;
                                rule1Count += this.CheckTableauFanRule(scoreSystemForCurrentGame.TableauFanRule_1, false, l, card4, card5);
                                if (rule1Before == rule1Count)
                                {
                                    rule2Count += this.CheckTableauFanRule(scoreSystemForCurrentGame.TableauFanRule_2, false, l, card4, card5);
                                }
                            }
                        }
                    }
                    else if (cardGroup2._vars.NumCards == 1)
                    {
                        Card card6 = cardGroup2.GetCard(0);
                        if (card6._faceUp)
                        {
                            int rule1Before = rule1Count;
                            rule1Count += this.CheckTableauFanRule(scoreSystemForCurrentGame.TableauFanRule_1, false, l, card6, null);
                            if (rule1Before == rule1Count)
                            {
                                rule2Count += this.CheckTableauFanRule(scoreSystemForCurrentGame.TableauFanRule_2, false, l, card6, null);
                            }
                        }
                    }
                }
                score += rule1Count * scoreSystemForCurrentGame.TableauMult1;
                score += rule2Count * scoreSystemForCurrentGame.TableauMult2;
            }
            // Time penalty counts whole periods of TimeSecs seconds, truncated. For example, 1234
            // decisecs with TimeSecs 1 gives 123 periods, which is -123 with TimeMult 1. TimeSecs
            // 0 (the Poker games) turns the penalty off and avoids a division by zero.
            int timePeriods = 0;
            if (scoreSystemForCurrentGame.TimeSecs > 0)
            {
                timePeriods = this._game.GetOptions(false).GetGameOptionsForCurrentGame().GameTimeDeciSecs / 10 / scoreSystemForCurrentGame.TimeSecs;
            }
            score -= timePeriods * scoreSystemForCurrentGame.TimeMult;
            // Cheat undos and normal undos are counted separately in the game vars and charged at
            // different rates. Systems that set UndoCheatMult to 0 charge nothing for the cheat
            // kind.
            score -= this._gen.GenCurrent.Vars.UndoNumCheats * scoreSystemForCurrentGame.UndoCheatMult;
            score -= this._gen.GenCurrent.Vars.UndoNumNormals * scoreSystemForCurrentGame.UndoMult;
            // Each unused move recorded in the game vars costs NoMoveMult.
            score -= this._gen.GenCurrent.Vars.NumUnusedMoves * scoreSystemForCurrentGame.NoMoveMult;
            // Games with their own scoring add the callback's result on top of the general terms.
            // Most of those systems set FoundationsMult and TableauMult1 to 0.
            if (scoreSystemForCurrentGame.CustomScoreCB != null)
            {
                score += scoreSystemForCurrentGame.CustomScoreCB();
            }
            // The score is never stored below 0. Worked example for Klondike: 10 foundation cards
            // give +500, 4 alternate-colour pairs give +100, 120 seconds give -120, and one normal
            // undo gives -20, for a total of 460.
            if (score < 0)
            {
                score = 0;
            }
            this._game.GetOptions(false).GetGameOptionsForCurrentGame().GameScore = score;
            this.UpdateGameScoreStr();
        }
        /// <summary>
        /// Returns the same container object every time. UpdateGameScoreStr changes its text in
        /// place, so anything holding it sees each update.
        /// </summary>
        public TextContainer GetGameScoreStr() {
            return this._scoreText;
        }
        /// <summary>
        /// Formats the value stored in the current game's options, not a field of this class. On
        /// mobile the status bar is also handed the same container.
        /// </summary>
        public void UpdateGameScoreStr()
        {
            this._scoreText.SetText(this._game.GetOptions(false).GetGameOptionsForCurrentGame().GameScore.ToString());
            if (Platform.IsMobile())
            {
                this._game.GetScreens(false).GetStatbarCC().UpdateGameScore(this._scoreText);
            }
        }
        /// <summary>
        /// A quit records a score only when the game vars show at least two plays. A win always
        /// attempts to record one, through GameCompleted.
        /// </summary>
        public void GameQuit()
        {
            if (this._gen.GenCurrent.Vars.NumPlays >= 2)
            {
                this.AddGameScore(false);
            }
        }
        public void GameCompleted()
        {
            this.AddGameScore(true);
        }
        /// <summary>
        /// Path of the current game's local table in the Scores app-data folder, named after the
        /// game filename: .sco for olderVersion, .scn otherwise. Returns null when CurrentGame is
        /// outside 0 to GG_NUM_GAMES-1, and WriteToFile and ReadCurrentGameScores treat that as
        /// empty.
        /// </summary>
        public string GetLocalScoresFileName(bool createIfDoesNotExist, bool olderVersion)
        {
            if (this._gen.CurrentGame < 0 || this._gen.CurrentGame >= (int)this._gen.GG_NUM_GAMES)
            {
                Log.Error("Invalid game num " + this._gen.CurrentGame);
                return null;
            }
            if (olderVersion)
            {
                return this._game.GetProgram().GetAppDataSubFolder("Scores", createIfDoesNotExist) + "/" + this._gen.GetGameFilename(this._gen.CurrentGame) + ".sco";
            }
            return this._game.GetProgram().GetAppDataSubFolder("Scores", createIfDoesNotExist) + "/" + this._gen.GetGameFilename(this._gen.CurrentGame) + ".scn";
        }
        /// <summary>
        /// Appends the finished game's score to the current game's local table and saves it. It
        /// returns without writing for a tutorial game, an unloaded user, a score of 0, a score
        /// over 200000, a time of 0 or a flagged score problem. Each of those early returns leaves
        /// _lastAddedScore freshly replaced and LastEntryPos at -1.
        /// </summary>
        public void AddGameScore(bool completed)
        {
            this.LastEntryPos = -1;
            // Clears the last-added marks on the rows now in memory. After the reload below, the
            // same clearing runs again on the freshly read rows.
            for (int i = 0; i < this.GameScores.Count; i++)
            {
                this.GameScores[i].LastAddedFlag() = 0;
            }
            this._lastAddedScore = new BrasaRix.Scores.Score();
            if (this._gen.GenCurrent.Vars.TutorialGame)
            {
                return;
            }
            if (!this._game.GetUser(false).IsLoaded)
            {
                Log.Error("User not loaded");
                return;
            }
            int gameScore = this._game.GetOptions(false).GetGameOptionsForCurrentGame().GameScore;
            if (gameScore == 0)
            {
                return;
            }
            if (gameScore > 200000)
            {
                Log.NoteBad("AddGameScore: AS_IS");
                return;
            }
            if (this._game.GetOptions(false).GetGameOptionsForCurrentGame().GameTimeDeciSecs == 0)
            {
                Log.NoteBad("AddGameScore: AS_DS");
                return;
            }
            this._game.GetGameTime().CheckOk("AS");
            if (this._gen.GenCurrent.Vars.ScoreProblem)
            {
                Log.NoteBad("AddGameScore: AS_SP");
                return;
            }
            // Only wins are reported to awards, and this happens before the local write, so the
            // award call does not depend on the file write succeeding.
            if (completed)
            {
                this._game.GetAwards().WonGame(this._game.GetGen().GetCurrentGameCodeAsCode(), gameScore);
            }
            // Loads this game's file into GameScores sorted best first. The pruning below depends
            // on that order.
            this.ReadCurrentGameScores();
            for (int j = 0; j < this.GameScores.Count; j++)
            {
                this.GameScores[j].LastAddedFlag() = 0;
            }
            Date currentDateUtc = Date.CurrentDateUtc;
            // Pruning runs for GameSpeedPlus1 values 1 and 2 only, and only on rows with this
            // user's id and display name. Walking best first, the first matching row sets the bar
            // for each period. Rows from earlier years that score below the user's best at that
            // speed are marked 99. Rows from earlier months of this year below this year's best
            // are marked 99. Rows from this month dated more than eight days before today, and
            // below this month's best, are marked 99. With today the 20th, a row from the 10th
            // that scores under the month's best is removed, but one from the 13th stays.
            for (int k = 1; k < 3; k++)
            {
                int num = -1;
                int num2 = -1;
                int num3 = -1;
                for (int l = 0; l < this.GameScores.Count; l++)
                {
                    BrasaRix.Scores.Score score = this.GameScores[l];
                    if (score.GameSpeedPlus1() == k && score.UserId == this._game.GetUser(false).UserId && score.Name.Is(this._game.GetUser(false).GetNameForDisplay(true)))
                    {
                        if (num < 0)
                        {
                            num = score.Score();
                        }
                        if (score.DateAddedUTC.Year < currentDateUtc.Year)
                        {
                            if (score.Score() < num)
                            {
                                score.LastAddedFlag() = 99;
                            }
                        }
                        else
                        {
                            if (num2 < 0)
                            {
                                num2 = score.Score();
                            }
                            if (score.DateAddedUTC.Month < currentDateUtc.Month)
                            {
                                if (score.Score() < num2)
                                {
                                    score.LastAddedFlag() = 99;
                                }
                            }
                            else
                            {
                                if (num3 < 0)
                                {
                                    num3 = score.Score();
                                }
                                if (currentDateUtc.Day >= 9 && score.DateAddedUTC.Day < currentDateUtc.Day - 8 && score.Score() < num3)
                                {
                                    score.LastAddedFlag() = 99;
                                }
                            }
                        }
                    }
                }
            }
            // Removes the marked rows in place. Stepping m back after RemoveAt makes sure the row
            // that moved into slot m is still checked.
            for (int m = 0; m < this.GameScores.Count; m++)
            {
                if (this.GameScores[m].LastAddedFlag() == 99)
                {
                    this.GameScores.RemoveAt(m);
                    m--;
                }
            }
            // At 201 rows, the lowest row (last in sorted order) is dropped, so the table holds at
            // most 201 after the append. The new row is added even if it scores below the row just
            // dropped.
            if (this.GameScores.Count >= 201)
            {
                this.GameScores.RemoveAt(this.GameScores.Count - 1);
            }
            // The new row gets this user's id, name and country, today's UTC date and the set
            // number for the current speed. FacebookId is whatever GetUsersExtraId returns, which
            // is null when friends are not set up.
            BrasaRix.Scores.Score score2 = new BrasaRix.Scores.Score
            {
                SetNum = this.WorldGetSetNumFromCurrentGame(false),
                DateAddedUTC = currentDateUtc,
                UserId = this._game.GetUser(false).UserId,
                Name = this._game.GetUser(false).GetNameForDisplay(true),
                CountryCode = this._game.GetUser(false).CountryCode,
                FacebookId = this.GetUsersExtraId()
            };
            // An empty country code, or one starting with '?', is stored as "US".
            if (score2.CountryCode.IsEmpty() || score2.CountryCode[0] == '?')
            {
                score2.CountryCode = "US";
            }
            // Flag 1 marks this as the last-added row. WriteToFile turns that flag into
            // LastEntryPos after sorting.
            score2.LastAddedFlag() = 1;
            score2.Score() = gameScore;
            score2.GameCompleted() = (sbyte)(completed ? 1 : 0);
            score2.GameStartedWithSeed() = (sbyte)(this._gen.GenCurrent.Vars.GameStartedWithSeed ? 1 : 0);
            score2.GameSpeedPlus1() = (sbyte)(this._game.GetUserOptions(false).GameSpeed + 1);
            score2.GameTimeDeciSecs() = this._game.GetOptions(false).GetGameOptionsForCurrentGame().GameTimeDeciSecs;
            score2.GameSeed() = this._gen.GenCurrent.Vars.ShuffleSeed;
            // Platform is kept in memory only, because the file line has no field for it.
            score2.Platform = (char)Platform.GetCurrentDeviceChar(false, false, false, false);
            this.GameScores.Add(score2);
            this._game.GetGameTime().UpdateTimeStr(true);
            // A separate Score receives the copied fields, so a later reload that rebuilds
            // GameScores leaves this record in place for GetLastAddedScore and the re-flagging in
            // ReadCurrentGameScores.
            this._lastAddedScore = new BrasaRix.Scores.Score();
            Utilities.DuckCopyShallowSlow<BrasaRix.Scores.Score>(this._lastAddedScore, score2);
            this.WriteToFile();
        }
        /// <summary>
        /// Returns null when the stored copy's score is 0 or less, logging an error unless
        /// showErrorIfNone is false.
        /// </summary>
        public BrasaRix.Scores.Score GetLastAddedScore(bool showErrorIfNone = true)
        {
            if (this._lastAddedScore.Score() <= 0)
            {
                if (showErrorIfNone)
                {
                    Log.Error("No last added score.");
                }
                return null;
            }
            return this._lastAddedScore;
        }
        /// <summary>
        /// Field-by-field match used to find the just-added row again after a reload. GameSeed,
        /// FacebookId and the last-added flag are not compared. Platform is skipped when
        /// ignorePlatform is set, which ReadCurrentGameScores relies on because file lines carry no
        /// platform. A null on either side logs an error and returns false.
        /// </summary>
        public bool AreScoresTheSame(BrasaRix.Scores.Score s1, BrasaRix.Scores.Score s2, bool ignorePlatform)
        {
            if (s1 == null || s2 == null)
            {
                Log.ErrorBadParameters();
                return false;
            }
            if (s1.Score() != s2.Score())
            {
                return false;
            }
            if (s1.GameTimeDeciSecs() != s2.GameTimeDeciSecs())
            {
                return false;
            }
            if (s1.GameCompleted() != s2.GameCompleted())
            {
                return false;
            }
            if (s1.GameStartedWithSeed() != s2.GameStartedWithSeed())
            {
                return false;
            }
            if (s1.GameSpeedPlus1() != s2.GameSpeedPlus1())
            {
                return false;
            }
            if (s1.SetNum != s2.SetNum)
            {
                return false;
            }
            if (!s1.DateAddedUTC.Is(s2.DateAddedUTC))
            {
                return false;
            }
            if (s1.UserId != s2.UserId)
            {
                return false;
            }
            if (!s1.Name.Is(s2.Name))
            {
                return false;
            }
            if (!s1.CountryCode.Is(s2.CountryCode))
            {
                return false;
            }
            if (!ignorePlatform && s1.Platform != s2.Platform)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Sorts the rows best first, records the index of the flagged row as LastEntryPos, then
        /// writes every row of GameScores as one encrypted JSON document for the current game.
        /// Returns false for an invalid game or a failed write; in both cases the in-memory list
        /// stays sorted.
        /// </summary>
        public bool WriteToFile()
        {
            if (this.GameScores.Count > 0)
            {
                this.GameScores.Sort(new Comparison<BrasaRix.Scores.Score>(this.ScoreSortCallback));
            }
            this.LastEntryPos = -1;
            // If more than one row is flagged, the last one in sorted order sets LastEntryPos.
            for (int i = 0; i < this.GameScores.Count; i++)
            {
                if (this.GameScores[i].LastAddedFlag() != 0)
                {
                    this.LastEntryPos = i;
                    this.LastEntryGameNum = this._gen.CurrentGame;
                }
            }
            string localScoresFileName = this.GetLocalScoresFileName(true, false);
            if (localScoresFileName.IsEmpty())
            {
                return false;
            }
            // Version 7.1 is the only one ReadCurrentGameScores accepts; a file with any other V
            // is deleted when read. G records the game filename, but the reader does not check it.
            SolScores.LocalScoresFileData localScoresFileData = new SolScores.LocalScoresFileData
            {
                V = 7.1f,
                G = this._gen.GetGameFilename(this._gen.CurrentGame),
                L = new SolScores.LocalScoresFileDataLine[this.GameScores.Count]
            };
            for (int j = 0; j < this.GameScores.Count; j++)
            {
                BrasaRix.Scores.Score score = this.GameScores[j];
                // Each row is copied into a short-named line. Platform, FacebookId and the
                // last-added flag are not written, so a row read back has its last-added flag set
                // only by matching _lastAddedScore.
                localScoresFileData.L[j] = new SolScores.LocalScoresFileDataLine
                {
                    S = score.Score(),
                    C = score.GameCompleted(),
                    SS = score.GameStartedWithSeed(),
                    SP = score.GameSpeedPlus1(),
                    D = score.DateAddedUTC,
                    GT = score.GameTimeDeciSecs(),
                    SD = score.GameSeed(),
                    U = score.UserId,
                    N = score.Name,
                    CC = score.CountryCode,
                    SN = score.SetNum
                };
            }
            if (!this._game._program._encryption.WriteJson<SolScores.LocalScoresFileData>(localScoresFileName, localScoresFileData))
            {
                Log.Error("Could not write local scores data.");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Replaces GameScores with the current game's saved rows. A missing file leaves the list
        /// empty. A file that fails to read is deleted. A file with another version is logged and
        /// deleted. A null result from a successful read leaves the file on disk. The scores screen
        /// is told through UpdateForNewGame at the start and again on every exit path.
        /// </summary>
        public void ReadCurrentGameScores()
        {
            this.GameScores.Clear();
            this._game.GetScreens(false).GetScoresCC().UpdateForNewGame();
            string localScoresFileName = this.GetLocalScoresFileName(false, false);
            if (localScoresFileName.IsEmpty() || !Engine.File.Exists(localScoresFileName))
            {
                this._game.GetScreens(false).GetScoresCC().UpdateForNewGame();
                return;
            }
            bool flag;
            SolScores.LocalScoresFileData localScoresFileData = this._game._program._encryption.ReadJson<SolScores.LocalScoresFileData>(localScoresFileName, out flag);
            if (!flag || localScoresFileData == null)
            {
                if (!flag)
                {
                    Engine.File.Delete(localScoresFileName, true);
                }
                this._game.GetScreens(false).GetScoresCC().UpdateForNewGame();
                return;
            }
            if (localScoresFileData.V != 7.1f)
            {
                Log.Error("File version: " + localScoresFileData.V + " != " + 7.1f);
                Engine.File.Delete(localScoresFileName, true);
                this._game.GetScreens(false).GetScoresCC().UpdateForNewGame();
                return;
            }
            if (localScoresFileData.L != null)
            {
                // num is the set number for the current speed. It is used only in the error
                // message below.
                uint num = this.WorldGetSetNumFromCurrentGame(false);
                for (int i = 0; i < localScoresFileData.L.Length; i++)
                {
                    // Lines beyond the 201st are skipped without any message.
                    if (this.GameScores.Count < 201)
                    {
                        ref SolScores.LocalScoresFileDataLine localScoresFileDataLine = ref localScoresFileData.L[i];
                        // Lines from older files with no set number are given the current game's
                        // set number for their own speed and kept. The change stays in memory
                        // until the next WriteToFile.
                        uint lineSetNum = this.GetSetNumForSpeedPlus1(localScoresFileDataLine.SP);
                        if (localScoresFileDataLine.SN == 0u)
                        {
                            Log.Warning("Setting set num for older local score");
                            localScoresFileDataLine.SN = lineSetNum;
                        }
                        // A line is kept only if its set number matches the current game at the
                        // line's own speed. Rows of every speed for this game therefore load, and
                        // rows tagged for another game are logged and skipped.
                        if (localScoresFileDataLine.SN == lineSetNum)
                        {
                            BrasaRix.Scores.Score score = new BrasaRix.Scores.Score
                            {
                                SetNum = localScoresFileDataLine.SN,
                                DateAddedUTC = localScoresFileDataLine.D,
                                UserId = localScoresFileDataLine.U,
                                Name = localScoresFileDataLine.N,
                                CountryCode = localScoresFileDataLine.CC
                            };
                            score.Score() = localScoresFileDataLine.S;
                            score.GameCompleted() = localScoresFileDataLine.C;
                            score.GameStartedWithSeed() = localScoresFileDataLine.SS;
                            score.GameSpeedPlus1() = localScoresFileDataLine.SP;
                            score.GameTimeDeciSecs() = localScoresFileDataLine.GT;
                            score.GameSeed() = localScoresFileDataLine.SD;
                            // The row AddGameScore last wrote is found again by value and
                            // re-flagged, so the next WriteToFile can point LastEntryPos at it.
                            if (this.AreScoresTheSame(score, this._lastAddedScore, true))
                            {
                                score.LastAddedFlag() = 1;
                            }
                            this.GameScores.Add(score);
                        }
                        else
                        {
                            Log.Error(string.Format("Line set num {0} != {1}.", localScoresFileDataLine.SN, num));
                        }
                    }
                }
            }
            // Because of this sort, GameScores is best first whenever a read returns with rows.
            if (this.GameScores.Count > 0)
            {
                this.GameScores.Sort(new Comparison<BrasaRix.Scores.Score>(this.ScoreSortCallback));
            }
            this._game.GetScreens(false).GetScoresCC().UpdateForNewGame();
        }
        /// <summary>
        /// Renames one user's rows in every game's local file. GetLocalScoresFileName reads
        /// _gen.CurrentGame, so the loop steps that index through all games and restores it at the
        /// end. Only version 7.1 files with lines are rewritten, and only when at least one line
        /// changed. Returns false only for bad arguments or when there are no games; failed reads
        /// and writes still return true.
        /// </summary>
        public bool ChangeUserNameInLocalScores(ushort userId, string oldName, string newName)
        {
            if (userId == 0 || oldName.IsEmpty() || newName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return false;
            }
            if (this._gen.GG_NUM_GAMES < 1)
            {
                Log.ErrorNotSetup();
                return false;
            }
            int currentGame = this._gen.CurrentGame;
            this._gen.CurrentGame = 0;
            while (this._gen.CurrentGame < (int)this._gen.GG_NUM_GAMES)
            {
                string localScoresFileName = this.GetLocalScoresFileName(false, false);
                if (localScoresFileName.HasContent() && Engine.File.Exists(localScoresFileName))
                {
                    bool flag;
                    SolScores.LocalScoresFileData localScoresFileData = this._game._program._encryption.ReadJson<SolScores.LocalScoresFileData>(localScoresFileName, out flag);
                    if (flag && localScoresFileData != null)
                    {
                        if (localScoresFileData.V == 7.1f && localScoresFileData.L != null)
                        {
                            int num = 0;
                            for (int i = 0; i < localScoresFileData.L.Length; i++)
                            {
                                ref SolScores.LocalScoresFileDataLine localScoresFileDataLine = ref localScoresFileData.L[i];
                                // Lines are matched by user id, not by the old name. A line whose
                                // name differs from oldName is still renamed, with a warning.
                                // Lines that already hold newName are left alone and not counted.
                                if (localScoresFileDataLine.U == userId && !localScoresFileDataLine.N.Is(newName))
                                {
                                    if (!localScoresFileDataLine.N.Is(oldName))
                                    {
                                        Log.Warning("Old name was '" + localScoresFileDataLine.N + "' not '" + oldName + "'.");
                                    }
                                    localScoresFileDataLine.N = newName;
                                    num++;
                                }
                            }
                            if (num > 0)
                            {
                                this._game._program._encryption.WriteJson<SolScores.LocalScoresFileData>(localScoresFileName, localScoresFileData);
                            }
                        } else {
                            Log.Error("Not updating file: " + PathUtilities.GetFilenameWithoutPath(localScoresFileName));
                        }
                    }
                }
                this._gen.CurrentGame++;
            }
            this._gen.CurrentGame = currentGame;
            return true;
        }
        /// <summary>
        /// Orders rows by higher score first, then shorter time, then name in reverse CompareTo
        /// order. For example, 500 points in 900 decisecs sorts before 500 in 1200, and both sort
        /// before 480 in any time.
        /// </summary>
        private int ScoreSortCallback(BrasaRix.Scores.Score s1, BrasaRix.Scores.Score s2)
        {
            if (s1.Score() != s2.Score())
            {
                return s2.Score() - s1.Score();
            }
            if (s1.GameTimeDeciSecs() != s2.GameTimeDeciSecs())
            {
                return s1.GameTimeDeciSecs() - s2.GameTimeDeciSecs();
            }
            return s2.Name.CompareTo(s1.Name);
        }
        /// <summary>
        /// Deletes the current user's rows from the current game's file and rewrites it. Rows are
        /// matched by display name and country code, not by user id. An empty file is left
        /// unwritten, but a non-empty one is rewritten even when no row matched.
        /// </summary>
        public void ResetThisGame()
        {
            this.ReadCurrentGameScores();
            if (this.GameScores.Count <= 0)
            {
                return;
            }
            int num = this.GameScores.Count;
            // num tracks the expected count as rows are removed. Stepping i back after RemoveAt
            // rechecks the row that moved into slot i. The comparison after the loop logs an
            // internal error if the two counts ever differ.
            for (int i = 0; i < this.GameScores.Count; i++)
            {
                BrasaRix.Scores.Score score = this.GameScores[i];
                if (i < num && score.Name.Is(this._game.GetUser(false).GetNameForDisplay(true)) && score.CountryCode.Is(this._game.GetUser(false).CountryCode))
                {
                    this.GameScores.RemoveAt(i);
                    num--;
                    i--;
                }
            }
            if (this.GameScores.Count != num)
            {
                Log.ErrorInternalError();
            }
            this.WriteToFile();
        }
        /// <summary>
        /// Runs ResetThisGame for each game by moving _gen.CurrentGame, then restores it. Each pass
        /// reads and rewrites that game's own file.
        /// </summary>
        public void ResetAllGames()
        {
            int currentGame = this._gen.CurrentGame;
            for (int i = 0; i < (int)this._gen.GG_NUM_GAMES; i++)
            {
                this._gen.CurrentGame = i;
                this.ResetThisGame();
            }
            this._gen.CurrentGame = currentGame;
        }
        /// <summary>
        /// Popup callback from SubmitScore's yes/no prompt. On Ok it removes the user's seeded-game
        /// rows from the current game, using the same name and country match as ResetThisGame,
        /// saves, and restarts the scores screen. Any other result does nothing.
        /// </summary>
        public void DeleteSeededGameScores(MWin.PopupResult popupResult)
        {
            if (popupResult != MWin.PopupResult.Ok)
            {
                return;
            }
            this.ReadCurrentGameScores();
            if (this.GameScores.Count <= 0)
            {
                return;
            }
            int num = this.GameScores.Count;
            for (int i = 0; i < this.GameScores.Count; i++)
            {
                BrasaRix.Scores.Score score = this.GameScores[i];
                if (i < num && score.Name.Is(this._game.GetUser(false).GetNameForDisplay(true)) && score.CountryCode.Is(this._game.GetUser(false).CountryCode) && score.GameStartedWithSeed() != 0)
                {
                    this.GameScores.RemoveAt(i);
                    num--;
                    i--;
                }
            }
            if (this.GameScores.Count != num)
            {
                Log.ErrorInternalError();
            }
            this.WriteToFile();
            this._game.GetScreens(false).GetScoresCC().StartingCB(null);
        }
        /// <summary>
        /// Fills GameScoresSubset with the rows of GameScores at the given speed whose date falls
        /// in range. The speed is 0-based and is compared with GameSpeedPlus1 - 1. Rows are not
        /// filtered by user here, and the method always returns true.
        /// </summary>
        public bool GetSubsetForRange(BrasaRix.Scores.Range range, bool friendsOnly, sbyte gameSpeed, bool fromScoresControl)
        {
            this.GameScoresSubset.Clear();
            Date currentDateUtc = Date.CurrentDateUtc;
            uint num = this.WorldGetSetNumFromCurrentGame(false);
            for (int i = 0; i < this.GameScores.Count; i++)
            {
                BrasaRix.Scores.Score score = this.GameScores[i];
                // A row whose set number does not match the game at its own speed is logged and
                // left out. The message shows the set number for the current speed.
                if (score.SetNum == this.GetSetNumForSpeedPlus1(score.GameSpeedPlus1()))
                {
                    if (score.GameSpeedPlus1() - 1 == gameSpeed)
                    {
                        bool flag;
                        bool flag2;
                        bool flag3;
                        bool flag4;
                        // GetRangesFromDate sets four flags, which are read here as day, week,
                        // month and year in that order. Range Any keeps every row at this speed.
                        BrasaRix.Scores.GetRangesFromDate(in currentDateUtc, in score.DateAddedUTC, out flag, out flag2, out flag3, out flag4);
                        if (range == BrasaRix.Scores.Range.Any || (range == BrasaRix.Scores.Range.Year && flag4) || (range == BrasaRix.Scores.Range.Month && flag3) || (range == BrasaRix.Scores.Range.Week && flag2) || (range == BrasaRix.Scores.Range.Day && flag))
                        {
                            this.GameScoresSubset.Add(score);
                        }
                    }
                }
                else
                {
                    Log.Error(string.Format("Score set num {0} != {1}.", score.SetNum, num));
                }
            }
            return true;
        }
        /// <summary>
        /// Builds a fresh ScoreSystem on each call, starting from defaults: +50 per foundation
        /// card, +25 and +10 per rule-1 and rule-2 pair, -1 per second, -100 per cheat undo, -20
        /// per undo, -2 per unused move, and no sequence rules. The independent ifs below set the
        /// cheat-undo exemption and rule 1, with a later if overriding an earlier one. The final
        /// else-if chain applies at most one game's special settings.
        /// </summary>
        public SolScores.ScoreSystem GetScoreSystemForCurrentGame()
        {
            SolScores.ScoreSystem result = new SolScores.ScoreSystem
            {
                TableauFanRule_1 = -1,
                TableauFanRule_2 = -1,
                DeckPenaltyMult = 0,
                FoundationsMult = 50,
                TableauMult1 = 25,
                TableauMult2 = 10,
                TimeSecs = 1,
                TimeMult = 1,
                UndoCheatMult = 100,
                UndoMult = 20,
                NoMoveMult = 2,
                InitScoreFndReduce = 0,
                CustomScoreCB = null
            };
            // Games in this list are not charged for cheat undos.
            if (this._gen.CurrentGame == (int)this._gen.GG_ACCORDION || this._gen.CurrentGame == (int)this._gen.GG_SPIRAL || this._gen.CurrentGame == (int)this._gen.GG_BAKERS_DOZEN || this._gen.CurrentGame == (int)this._gen.GG_BAKERS_GAME || this._gen.CurrentGame == (int)this._gen.GG_BARONESS || this._gen.CurrentGame == (int)this._gen.GG_BUFFALO_BILL || this._gen.CurrentGame == (int)this._gen.GG_CLOCK || this._gen.CurrentGame == (int)this._gen.GG_CURDS_AND_WHEY || this._gen.CurrentGame == (int)this._gen.GG_CURDS_AND_WHEY_EASIER || this._gen.CurrentGame == (int)this._gen.GG_FOURTEEN_OUT || this._gen.CurrentGame == (int)this._gen.GG_FREECELL || this._gen.CurrentGame == (int)this._gen.GG_GAPS || this._gen.CurrentGame == (int)this._gen.GG_GIZA || this._gen.CurrentGame == (int)this._gen.GG_GOOD_MEASURE || this._gen.CurrentGame == (int)this._gen.GG_INTELLIGENCE || this._gen.CurrentGame == (int)this._gen.GG_KINGS || this._gen.CurrentGame == (int)this._gen.GG_LA_NIVERNAISE || this._gen.CurrentGame == (int)this._gen.GG_MEMORY || this._gen.CurrentGame == (int)this._gen.GG_MEMORY_2 || this._gen.CurrentGame == (int)this._gen.GG_NEW_YORK || this._gen.CurrentGame == (int)this._gen.GG_PENGUIN || this._gen.CurrentGame == (int)this._gen.GG_POKER_SQUARE || this._gen.CurrentGame == (int)this._gen.GG_POKER_SHUFFLE || this._gen.CurrentGameIsPyramidAOrB() || this._gen.CurrentGame == (int)this._gen.GG_SHAMROCKS || this._gen.CurrentGame == (int)this._gen.GG_SIMPLE_SIMON || this._gen.CurrentGame == (int)this._gen.GG_SIMON_JESTER || this._gen.CurrentGame == (int)this._gen.GG_THREECELL || this._gen.CurrentGame == (int)this._gen.GG_TUTS_TOMB || this._gen.CurrentGame == (int)this._gen.GG_TRI_PEAKS)
            {
                result.UndoCheatMult = 0;
            }
            // Rule 1 means alternate colours, descending (see CheckTableauFanRule).
            if (this._gen.CurrentGame == (int)this._gen.GG_AGNES_BERNAUER || this._gen.CurrentGame == (int)this._gen.GG_BLIND_ALLEYS || this._gen.CurrentGame == (int)this._gen.GG_CHINESE_SOLITAIRE || this._gen.CurrentGame == (int)this._gen.GG_CHINESE_SOLITAIRE_EASIER || this._gen.CurrentGame == (int)this._gen.GG_DOUBLE_EASTHAVEN || this._gen.CurrentGame == (int)this._gen.GG_DOUBLE_KLONDIKE || this._gen.CurrentGame == (int)this._gen.GG_DOUBLE_YUKON || this._gen.CurrentGame == (int)this._gen.GG_EASTHAVEN || this._gen.CurrentGame == (int)this._gen.GG_FREECELL || this._gen.CurrentGame == (int)this._gen.GG_HARP || this._gen.CurrentGame == (int)this._gen.GG_KINGSDOWN_EIGHTS || this._gen.CurrentGame == (int)this._gen.GG_KLONDIKE || this._gen.CurrentGame == (int)this._gen.GG_KLONDIKE_EASIER || this._gen.CurrentGame == (int)this._gen.GG_LAS_VEGAS || this._gen.CurrentGame == (int)this._gen.GG_LAS_VEGAS_EASIER || this._gen.CurrentGame == (int)this._gen.GG_MISS_MILLIGAN || this._gen.CurrentGame == (int)this._gen.GG_NEW_YORK || this._gen.CurrentGame == (int)this._gen.GG_NUMBER_TEN || this._gen.CurrentGame == (int)this._gen.GG_STONEWALL || this._gen.CurrentGame == (int)this._gen.GG_STREETS || this._gen.CurrentGame == (int)this._gen.GG_THREECELL || this._gen.CurrentGame == (int)this._gen.GG_TRIPLE_EASTHAVEN || this._gen.CurrentGame == (int)this._gen.GG_TRIPLE_KLONDIKE || this._gen.CurrentGame == (int)this._gen.GG_WESTCLIFF || this._gen.CurrentGame == (int)this._gen.GG_YUKON)
            {
                result.TableauFanRule_1 = 1;
            }
            // Rule 2 means same suit, descending, and covers every Scorpion-type game. The Spider
            // and Simon games later add rule 6 as a second, lower-paid rule.
            if (this._gen.CurrentGame == (int)this._gen.GG_BAKERS_GAME || this._gen.CurrentGame == (int)this._gen.GG_COLEOPTER || this._gen.CurrentGame == (int)this._gen.GG_CRUEL || this._gen.CurrentGame == (int)this._gen.GG_FORTY_AND_EIGHT || this._gen.CurrentGame == (int)this._gen.GG_FORTY_THIEVES || this._gen.CurrentGame == (int)this._gen.GG_FORTY_THIEVES_EASIER || this._gen.CurrentGame == (int)this._gen.GG_PENGUIN || this._gen.CurrentGame == (int)this._gen.GG_PERSEVERANCE || this._gen.CurrentGame == (int)this._gen.GG_SIMPLE_SIMON || this._gen.CurrentGame == (int)this._gen.GG_SIMON_JESTER || this._gen.CurrentGame == (int)this._gen.GG_SPIDER || this._gen.CurrentGame == (int)this._gen.GG_SPIDER_3_SUITS || this._gen.CurrentGame == (int)this._gen.GG_SPIDER_2_SUITS || this._gen.CurrentGame == (int)this._gen.GG_SPIDER_1_SUIT || this._gen.CurrentGame == (int)this._gen.GG_SPIDER_TRIPLE_DECK || this._gen.CurrentGame == (int)this._gen.GG_SPIDERETTE || this._gen.CurrentGame == (int)this._gen.GG_SPIDERETTE_3_SUITS || this._gen.CurrentGame == (int)this._gen.GG_SPIDERETTE_2_SUITS || this._gen.CurrentGame == (int)this._gen.GG_SPIDERETTE_1_SUIT || this._gen.CurrentGame == (int)this._gen.GG_SPIDERS_CROSSING || this._gen.CurrentGame == (int)this._gen.GG_SPIDERS_CROSSING_TD || this._gen.CurrentGame == (int)this._gen.GG_WANING_MOON || this._gen.IsCurrentGameAScorpionTypeGame(false, false, false))
            {
                result.TableauFanRule_1 = 2;
            }
            // Rule 6 means any suit, descending.
            if (this._gen.CurrentGame == (int)this._gen.GG_BAKERS_DOZEN || this._gen.CurrentGame == (int)this._gen.GG_GOOD_MEASURE)
            {
                result.TableauFanRule_1 = 6;
            }
            if (this._gen.CurrentGame == (int)this._gen.GG_AGNES_SOREL)
            {
                result.TableauFanRule_1 = 3;
            }
            // Rule 21 means a game-specific check in CheckTableauFanRule.
            if (this._gen.CurrentGame == (int)this._gen.GG_CURDS_AND_WHEY || this._gen.CurrentGame == (int)this._gen.GG_CURDS_AND_WHEY_EASIER || this._gen.CurrentGame == (int)this._gen.GG_GAPS)
            {
                result.TableauFanRule_1 = 21;
            }
            if (this._gen.CurrentGame == (int)this._gen.GG_THUMB_AND_POUCH)
            {
                result.TableauFanRule_1 = 5;
            }
            if (this._gen.CurrentGame == (int)this._gen.GG_ALGERIAN_PATIENCE)
            {
                result.TableauFanRule_1 = 4;
            }
            // Only the first matching branch from here on applies. The branches that set
            // CustomScoreCB get extra points from a method on the generator.
            if (this._gen.CurrentGame == (int)this._gen.GG_ACCORDION || this._gen.CurrentGame == (int)this._gen.GG_SPIRAL)
            {
                result.FoundationsMult = 0;
                result.UndoMult = 100;
                result.CustomScoreCB = new SolScores.GEN_SCORE_CB(this._game.GetGen().AccordionCalcScores);
            }
            else if (this._gen.CurrentGame == (int)this._gen.GG_BARONESS)
            {
                result.FoundationsMult = 0;
                result.TableauMult1 = 0;
                result.UndoMult = 100;
                result.CustomScoreCB = new SolScores.GEN_SCORE_CB(this._game.GetGen().BaronessCalcScores);
            }
            else if (this._gen.CurrentGame == (int)this._gen.GG_COLORADO)
            {
                result.UndoCheatMult = 50;
                result.NoMoveMult = 0;
            }
            else if (this._gen.CurrentGame == (int)this._gen.GG_MEMORY || this._gen.CurrentGame == (int)this._gen.GG_MEMORY_2)
            {
                result.FoundationsMult = 0;
                result.TableauMult1 = 0;
                result.UndoMult = 0;
                result.CustomScoreCB = new SolScores.GEN_SCORE_CB(this._game.GetGen().MemoryCalcScores);
            }
            else if (this._gen.CurrentGame == (int)this._gen.GG_MONTE_CARLO)
            {
                result.FoundationsMult = 0;
                result.TableauMult1 = 0;
                result.CustomScoreCB = new SolScores.GEN_SCORE_CB(this._game.GetGen().MemoryCalcScores);
            }
            else if (this._gen.CurrentGame == (int)this._gen.GG_BUFFALO_BILL)
            {
                result.FoundationsMult = 25;
                result.UndoMult = 100;
            }
            else if (this._gen.CurrentGame == (int)this._gen.GG_COLEOPTER)
            {
                result.TableauFanRule_2 = 6;
            }
            else if (this._gen.CurrentGame == (int)this._gen.GG_CURDS_AND_WHEY || this._gen.CurrentGame == (int)this._gen.GG_CURDS_AND_WHEY_EASIER)
            {
                result.UndoMult = 100;
            }
            else if (this._gen.CurrentGame == (int)this._gen.GG_GAPS)
            {
                result.FoundationsMult = 0;
                result.TableauMult1 = 50;
                result.UndoMult = 100;
            }
            else if (this._gen.CurrentGame == (int)this._gen.GG_GRANDFATHERS_CLOCK)
            {
                // Each calculation for this game starts 120 below zero, and the foundation line in
                // GetSystemStrForCurrentGame is worded as counting new cards.
                result.InitScoreFndReduce = 120;
            }
            else if (this._gen.CurrentGame == (int)this._gen.GG_NEW_YORK)
            {
                result.UndoMult = 100;
            }
            else if (this._gen.CurrentGame == (int)this._gen.GG_OSMOSIS || this._gen.CurrentGame == (int)this._gen.GG_PEEK)
            {
                // InitScoreFndReduce is set to FoundationsMult (50), subtracting exactly one
                // foundation card's worth. GetSystemStrForCurrentGame then words the foundation
                // line as counting new cards.
                result.NoMoveMult = 5;
                result.InitScoreFndReduce = result.FoundationsMult;
            }
            else if (this._gen.CurrentGame == (int)this._gen.GG_POKER_SQUARE || this._gen.CurrentGame == (int)this._gen.GG_POKER_SHUFFLE)
            {
                // TimeSecs 0 removes the time penalty for both Poker games.
                result.TimeSecs = 0;
                result.FoundationsMult = 0;
                result.UndoMult = 100;
                result.CustomScoreCB = new SolScores.GEN_SCORE_CB(this._game.GetGen().PokerCalcScores);
            }
            else if (this._gen.CurrentGameIsPyramidAOrB() || this._gen.CurrentGame == (int)this._gen.GG_TUTS_TOMB || this._gen.CurrentGame == (int)this._gen.GG_GIZA || this._gen.CurrentGame == (int)this._gen.GG_FOURTEEN_OUT)
            {
                result.UndoMult = 100;
                result.NoMoveMult = 0;
            }
            else if (this._gen.CurrentGame == (int)this._gen.GG_SIMPLE_SIMON || this._gen.CurrentGame == (int)this._gen.GG_SIMON_JESTER || this._gen.CurrentGame == (int)this._gen.GG_SPIDER || this._gen.CurrentGame == (int)this._gen.GG_SPIDER_3_SUITS || this._gen.CurrentGame == (int)this._gen.GG_SPIDER_2_SUITS || this._gen.CurrentGame == (int)this._gen.GG_SPIDER_1_SUIT || this._gen.CurrentGame == (int)this._gen.GG_SPIDER_TRIPLE_DECK || this._gen.CurrentGame == (int)this._gen.GG_SPIDERETTE || this._gen.CurrentGame == (int)this._gen.GG_SPIDERETTE_3_SUITS || this._gen.CurrentGame == (int)this._gen.GG_SPIDERETTE_2_SUITS || this._gen.CurrentGame == (int)this._gen.GG_SPIDERETTE_1_SUIT || this._gen.CurrentGame == (int)this._gen.GG_SPIDERS_CROSSING || this._gen.CurrentGame == (int)this._gen.GG_SPIDERS_CROSSING_TD)
            {
                // Spider family: rule 6 (any suit descending, +10) scores the pairs that fail rule
                // 2 (same suit, +25). In Simple Simon and Simon Jester, the 50 per foundation card
                // moves to rule-1 pairs instead.
                result.TableauFanRule_2 = 6;
                if (this._gen.CurrentGame == (int)this._gen.GG_SIMPLE_SIMON || this._gen.CurrentGame == (int)this._gen.GG_SIMON_JESTER)
                {
                    result.TableauMult1 = result.FoundationsMult;
                    result.FoundationsMult = 0;
                }
            }
            else if (this._gen.CurrentGame == (int)this._gen.GG_TRI_PEAKS)
            {
                result.FoundationsMult = 0;
                result.TableauMult1 = 50;
                result.UndoMult = 100;
                result.CustomScoreCB = new SolScores.GEN_SCORE_CB(this._game.GetGen().TriPeaksCalcScores);
            }
            else if (this._gen.CurrentGame == (int)this._gen.GG_CLOCK)
            {
                result.FoundationsMult = 0;
                result.TableauMult1 = 0;
                result.UndoMult = 0;
                result.CustomScoreCB = new SolScores.GEN_SCORE_CB(this._game.GetGen().ClockCalcScores);
            }
            else if (this._gen.CurrentGame == (int)this._gen.GG_TWENTY)
            {
                // Each calculation for Twenty starts 80 below zero.
                result.InitScoreFndReduce = 80;
            }
            return result;
        }
        /// <summary>
        /// Builds the localized explanation of the current game's scoring, with one "label: +n" or
        /// "label: -n" entry per active term, separated by blank lines. It mirrors the terms
        /// CalcCurGameScore applies. Custom-callback games get a leading line whose point value is
        /// written here, not read from the callback.
        /// </summary>
        public string GetSystemStrForCurrentGame()
        {
            SolScores.ScoreSystem scoreSystemForCurrentGame = this.GetScoreSystemForCurrentGame();
            string text = "";
            if (scoreSystemForCurrentGame.CustomScoreCB != null)
            {
                if (this._gen.CurrentGame == (int)this._gen.GG_ACCORDION || this._gen.CurrentGame == (int)this._gen.GG_SPIRAL)
                {
                    text += "\n";
                    text += Engine.Languages.LS("Score_SysShoterTab");
                    text += "\n";
                    text += "\n";
                }
                else if (this._gen.CurrentGame == (int)this._gen.GG_BARONESS)
                {
                    text += "\n";
                    text += Engine.Languages.LS("Score_SysEveryCardRemoved");
                    text += ": +50\n\n";
                }
                else if (this._gen.CurrentGame == (int)this._gen.GG_MEMORY || this._gen.CurrentGame == (int)this._gen.GG_MEMORY_2 || this._gen.CurrentGame == (int)this._gen.GG_MONTE_CARLO)
                {
                    text += "\n";
                    text += Engine.Languages.LS("Score_SysEveryCardRemoved");
                    text += ": +50\n\n";
                }
                else if (this._gen.CurrentGame == (int)this._gen.GG_POKER_SQUARE || this._gen.CurrentGame == (int)this._gen.GG_POKER_SHUFFLE)
                {
                    text += "\n";
                    text += Engine.Languages.LS("Score_SysPoker");
                    text += "\n\n";
                }
                else if (this._gen.CurrentGame == (int)this._gen.GG_TRI_PEAKS)
                {
                    text += "\n";
                    text += Engine.Languages.LS("Score_SysTriPeaks");
                    text += ": +50\n\n";
                }
                else if (this._gen.CurrentGame == (int)this._gen.GG_CLOCK)
                {
                    text += "\n";
                    text += Engine.Languages.LS("Score_SysClock");
                    text += ": +100\n\n";
                }
            }
            // Worded as "new" foundation cards when InitScoreFndReduce is set.
            if (scoreSystemForCurrentGame.FoundationsMult > 0)
            {
                if (scoreSystemForCurrentGame.InitScoreFndReduce > 0)
                {
                    string text2 = text;
                    text = text2 + Engine.Languages.LS("Score_SysEveryNewCardFnd") + ": +" + scoreSystemForCurrentGame.FoundationsMult + "\n\n";
                }
                else
                {
                    string text2 = text;
                    text = text2 + Engine.Languages.LS("Score_SysEveryCardFnd") + ": +" + scoreSystemForCurrentGame.FoundationsMult + "\n\n";
                }
            }
            if (scoreSystemForCurrentGame.DeckPenaltyMult > 0)
            {
                string text2 = text;
                text = text2 + Engine.Languages.LS("Score_SysEveryCardStockWaste") + ": -" + scoreSystemForCurrentGame.DeckPenaltyMult + "\n\n";
            }
            // Names where sequences count, based on the board's group counts: tableau and fans,
            // tableau only, fans only, or a fallback wording when there are neither.
            string text3;
            if (this._gen.GenCurrent.Tableaus.NumGroups > 0 && this._gen.GenCurrent.Fans.NumGroups > 0)
            {
                text3 = Engine.Languages.LS("Score_SysTabOrFan")?.Text;
            }
            else if (this._gen.GenCurrent.Tableaus.NumGroups > 0)
            {
                text3 = Engine.Languages.LS("Score_SysTab")?.Text;
            }
            else if (this._gen.GenCurrent.Fans.NumGroups > 0)
            {
                text3 = Engine.Languages.LS("Score_SysFan")?.Text;
            }
            else
            {
                text3 = Engine.Languages.LS("Score_SysTabAndOrFan")?.Text;
            }
            // A rule line appears only when the rule is on and its multiplier is positive,
            // matching what CalcCurGameScore would pay.
            if (scoreSystemForCurrentGame.TableauFanRule_1 >= 0 && scoreSystemForCurrentGame.TableauMult1 > 0)
            {
                text += Engine.Languages.GetStringFromTokenWith2Args("Score_SysForXInY", this.GetRuleDescription(scoreSystemForCurrentGame.TableauFanRule_1), text3);
                string text2 = text;
                text = text2 + ": +" + scoreSystemForCurrentGame.TableauMult1 + "\n\n";
            }
            if (scoreSystemForCurrentGame.TableauFanRule_2 >= 0 && scoreSystemForCurrentGame.TableauMult2 > 0)
            {
                text += Engine.Languages.GetStringFromTokenWith2Args("Score_SysForXInY", this.GetRuleDescription(scoreSystemForCurrentGame.TableauFanRule_2), text3);
                string text2 = text;
                text = text2 + ": +" + scoreSystemForCurrentGame.TableauMult2 + "\n\n";
            }
            // The time wording depends on TimeSecs: per second when it is 1, per N seconds
            // otherwise.
            if (scoreSystemForCurrentGame.TimeMult > 0 && scoreSystemForCurrentGame.TimeSecs > 0)
            {
                if (scoreSystemForCurrentGame.TimeSecs == 1)
                {
                    string text2 = text;
                    text = text2 + Engine.Languages.LS("Score_SysEverySecondPlaying") + ": -" + scoreSystemForCurrentGame.TimeMult + "\n\n";
                }
                else
                {
                    string text2 = text;
                    text = text2 + Engine.Languages.GetStringFromTokenWithArg("Score_SysEveryNSecondsPlaying", scoreSystemForCurrentGame.TimeSecs.ToString()) + ": -" + scoreSystemForCurrentGame.TimeMult + "\n\n";
                }
            }
            // When cheat undos are charged separately, the normal-undo line says so; otherwise a
            // single line covers every undo.
            if (scoreSystemForCurrentGame.UndoMult > 0)
            {
                if (scoreSystemForCurrentGame.UndoCheatMult > 0)
                {
                    string text2 = text;
                    text = text2 + Engine.Languages.LS("Score_SysEveryNormalUndo") + ": -" + scoreSystemForCurrentGame.UndoMult + "\n\n";
                }
                else
                {
                    string text2 = text;
                    text = text2 + Engine.Languages.LS("Score_SysEveryUndo") + ": -" + scoreSystemForCurrentGame.UndoMult + "\n\n";
                }
            }
            if (scoreSystemForCurrentGame.UndoCheatMult > 0)
            {
                string text2 = text;
                text = text2 + Engine.Languages.LS("Score_SysEveryCheatUndo") + ": -" + scoreSystemForCurrentGame.UndoCheatMult + "\n\n";
            }
            if (scoreSystemForCurrentGame.NoMoveMult > 0)
            {
                string text2 = text;
                text = text2 + Engine.Languages.LS("Score_SysEveryNoMove") + ": -" + scoreSystemForCurrentGame.NoMoveMult + "\n\n";
            }
            // Drops the trailing blank line. An empty text stays empty.
            if (text.EndsWith("\n\n"))
            {
                text = text.Substring(0, text.Length - 2);
            }
            return text;
        }
        /// <summary>
        /// Returns the text for a rule number, used by GetSystemStrForCurrentGame. Unknown rules
        /// log an error and return "???". Rule 21 has per-game text; for games other than Gaps and
        /// the two Curds and Whey versions it logs an error and keeps "???". A missing language
        /// entry yields null through ?.Text.
        /// </summary>
        public string GetRuleDescription(int rule)
        {
            string result = "???";
            switch (rule)
            {
            case 1:
                result = Engine.Languages.LS("Score_SysRuleAlternateDown")?.Text;
                break;
            case 2:
                result = Engine.Languages.LS("Score_SysRuleSameSuitDown")?.Text;
                break;
            case 3:
                result = Engine.Languages.LS("Score_SysRuleSameColourDown")?.Text;
                break;
            case 4:
                result = Engine.Languages.LS("Score_SysRuleSameSuitUpDown")?.Text;
                break;
            case 5:
                result = Engine.Languages.LS("Score_SysRuleDiffSuitDown")?.Text;
                break;
            case 6:
                result = Engine.Languages.LS("Score_SysRuleAnySuitDown")?.Text;
                break;
            case 21:
                if (this._gen.CurrentGame == (int)this._gen.GG_GAPS)
                {
                    result = Engine.Languages.LS("Score_SysRuleGaps")?.Text;
                }
                else if (this._gen.CurrentGame == (int)this._gen.GG_CURDS_AND_WHEY)
                {
                    result = Engine.Languages.LS("Score_SysRuleCurdsAndWhey")?.Text;
                }
                else if (this._gen.CurrentGame == (int)this._gen.GG_CURDS_AND_WHEY_EASIER)
                {
                    result = Engine.Languages.LS("Score_SysRuleCurdsAndWhey")?.Text;
                }
                else
                {
                    Log.Error("Unknow custom game " + this._gen.CurrentGame);
                }
                break;
            default:
                Log.Error("Unknow rule " + rule);
                break;
            }
            return result;
        }
        /// <summary>
        /// Returns 1 when the pair fits the rule, otherwise 0, with c1 the card at the lower index
        /// and c2 the one after it. A rule below 0 always gives 0. Rules 1 to 6 need both cards and
        /// a descending rank step from c1 to c2 (rule 4 also accepts ascending). Their suit tests
        /// are: 1 different colour, 2 same suit, 3 same colour, 4 same suit, 5 different suit, 6
        /// none. isTable and tabFanNum are read only by rule 21.
        /// </summary>
        public int CheckTableauFanRule(int rule, bool isTable, int tabFanNum, Card c1, Card c2)
        {
            if (rule < 0)
            {
                return 0;
            }
            switch (rule)
            {
            case 1:
                if (c1 != null && c2 != null && !this._gen.AreSuitsSameColour(c1._suit, c2._suit) && this._gen.AreRanksSequentialDown(c1._rank, c2._rank))
                {
                    return 1;
                }
                break;
            case 2:
                if (c1 != null && c2 != null && c1._suit == c2._suit && this._gen.AreRanksSequentialDown(c1._rank, c2._rank))
                {
                    return 1;
                }
                break;
            case 3:
                if (c1 != null && c2 != null && this._gen.AreSuitsSameColour(c1._suit, c2._suit) && this._gen.AreRanksSequentialDown(c1._rank, c2._rank))
                {
                    return 1;
                }
                break;
            case 4:
                if (c1 != null && c2 != null && c1._suit == c2._suit && this._gen.AreRanksSequentialUpOrDown(c1._rank, c2._rank))
                {
                    return 1;
                }
                break;
            case 5:
                if (c1 != null && c2 != null && c1._suit != c2._suit && this._gen.AreRanksSequentialDown(c1._rank, c2._rank))
                {
                    return 1;
                }
                break;
            case 6:
                if (c1 != null && c2 != null && this._gen.AreRanksSequentialDown(c1._rank, c2._rank))
                {
                    return 1;
                }
                break;
            // Under rule 21, Baroness and Tri Peaks score nothing without logging; any other game
            // without a branch logs an error.
            case 21:
                if (this._gen.CurrentGame == (int)this._gen.GG_BARONESS)
                {
                    return 0;
                }
                if (this._gen.CurrentGame == (int)this._gen.GG_GAPS)
                {
                    // Gaps scores one card per tableau slot, with c2 null. Slots run in rows of 13
                    // starting at 0, 13, 26 and 39. A slot counts when every slot from its row
                    // start up to itself holds the row-start card's suit, with a rank value equal
                    // to its offset plus 2. For example, slot 15 counts when slots 13, 14 and 15
                    // hold rank values 2, 3 and 4 of one suit.
                    if (isTable && c1 != null && c2 == null)
                    {
                        int num;
                        if (tabFanNum >= 39)
                        {
                            num = 39;
                        }
                        else if (tabFanNum >= 26)
                        {
                            num = 26;
                        }
                        else if (tabFanNum >= 13)
                        {
                            num = 13;
                        }
                        else
                        {
                            num = 0;
                        }
                        bool flag = true;
                        for (int i = num; i <= tabFanNum; i++)
                        {
                            Card card = this._gen.GenCurrent.Tableaus[i].GetCard(0, true);
                            Card card2 = this._gen.GenCurrent.Tableaus[num].GetCard(0, true);
                            if (card == null || card2 == null || card._suit != card2._suit || (int)card._rank != i - num + 2)
                            {
                                flag = false;
                            }
                        }
                        if (flag)
                        {
                            return 1;
                        }
                    }
                }
                else if (this._gen.CurrentGame == (int)this._gen.GG_CURDS_AND_WHEY || this._gen.CurrentGame == (int)this._gen.GG_CURDS_AND_WHEY_EASIER)
                {
                    // In Curds and Whey a pair counts when the ranks are equal, or when the suit
                    // is the same and the ranks descend.
                    if (c1 != null && c2 != null)
                    {
                        if (c1._rank == c2._rank)
                        {
                            return 1;
                        }
                        if (c1._suit == c2._suit && this._gen.AreRanksSequentialDown(c1._rank, c2._rank))
                        {
                            return 1;
                        }
                    }
                }
                else
                {
                    if (this._gen.CurrentGame == (int)this._gen.GG_TRI_PEAKS)
                    {
                        return 0;
                    }
                    Log.Error("Unknow custom game " + this._gen.CurrentGame);
                }
                break;
            default:
                Log.Error("Unknow rule " + rule);
                break;
            }
            return 0;
        }
        /// <summary>
        /// Reloads the current game's file and returns the user's highest row at the current speed,
        /// matched by display name and country code, with the extra id written onto that row. Rows
        /// at other speeds are passed over quietly, and rows tagged for another game are logged. On
        /// a tie the earlier row, which is the faster one after sorting, is kept. Returns null if
        /// the user is not loaded or no row matches. The returned object belongs to GameScores and
        /// is replaced on the next reload.
        /// </summary>
        public BrasaRix.Scores.Score GetUsersBestScoreForCurrentGame()
        {
            if (!this._game.GetUser(false).IsLoaded)
            {
                Log.Error("User not loaded.");
                return null;
            }
            this.ReadCurrentGameScores();
            if (this.GameScores.Count <= 0)
            {
                return null;
            }
            int num = 0;
            int num2 = -1;
            uint num3 = this.WorldGetSetNumFromCurrentGame(false);
            for (int i = 0; i < this.GameScores.Count; i++)
            {
                BrasaRix.Scores.Score score = this.GameScores[i];
                if (score.SetNum == num3)
                {
                    if (score.Name.Is(this._game.GetUser(false).GetNameForDisplay(true)) && score.CountryCode.Is(this._game.GetUser(false).CountryCode) && score.Score() > num)
                    {
                        num2 = i;
                        num = score.Score();
                    }
                }
                else if (score.SetNum != this.GetSetNumForSpeedPlus1(score.GameSpeedPlus1()))
                {
                    Log.Error(string.Format("Score set num {0} != {1}.", score.SetNum, num3));
                }
            }
            if (num2 < 0)
            {
                return null;
            }
            this.GameScores[num2].FacebookId = this.GetUsersExtraId();
            return this.GameScores[num2];
        }
        /// <summary>
        /// Uses the same matching as the best-score lookup, but picks the row with the latest
        /// DateAddedUTC among rows dated no earlier than two days before now. Among rows with equal
        /// dates, the first is kept. Returns null when no row is that recent.
        /// </summary>
        public BrasaRix.Scores.Score GetUsersMostRecentScoreForCurrentGame()
        {
            if (!this._game.GetUser(false).IsLoaded)
            {
                Log.Error("User not loaded.");
                return null;
            }
            this.ReadCurrentGameScores();
            if (this.GameScores.Count <= 0)
            {
                return null;
            }
            int num = -1;
            Date date = default(Date);
            // The two-day cut-off has the same value as RECENT_SCORE_LIMIT_IN_DAYS_FOR_SUBMITTING.
            Date date2 = Date.CurrentDateUtc.AddDays(-2);
            uint num2 = this.WorldGetSetNumFromCurrentGame(false);
            for (int i = 0; i < this.GameScores.Count; i++)
            {
                BrasaRix.Scores.Score score = this.GameScores[i];
                if (score.SetNum == num2)
                {
                    if (score.Name.Is(this._game.GetUser(false).GetNameForDisplay(true)) && score.CountryCode.Is(this._game.GetUser(false).CountryCode) && score.DateAddedUTC > date && score.DateAddedUTC >= date2)
                    {
                        num = i;
                        date = score.DateAddedUTC;
                    }
                }
                else if (score.SetNum != this.GetSetNumForSpeedPlus1(score.GameSpeedPlus1()))
                {
                    Log.Error(string.Format("Score set num {0} != {1}.", score.SetNum, num2));
                }
            }
            if (num < 0)
            {
                return null;
            }
            this.GameScores[num].FacebookId = this.GetUsersExtraId();
            return this.GameScores[num];
        }
        /// <summary>
        /// Filters through GetSubsetForRange at the user's current speed, then takes the user's
        /// highest row in that subset. The returned object is a row of GameScoresSubset and is also
        /// shared with GameScores.
        /// </summary>
        public BrasaRix.Scores.Score GetUsersBestScoreForCurrentGameAndRange(BrasaRix.Scores.Range range)
        {
            if (!this._game.GetUser(false).IsLoaded)
            {
                Log.Error("User not loaded.");
                return null;
            }
            this.ReadCurrentGameScores();
            if (this.GameScores.Count <= 0)
            {
                return null;
            }
            if (!this.GetSubsetForRange(range, true, this._game.GetUserOptions(false).GameSpeed, false))
            {
                return null;
            }
            int num = 0;
            int num2 = -1;
            uint num3 = this.WorldGetSetNumFromCurrentGame(false);
            for (int i = 0; i < this.GameScoresSubset.Count; i++)
            {
                BrasaRix.Scores.Score score = this.GameScoresSubset[i];
                if (score.SetNum == num3)
                {
                    if (score.Name.Is(this._game.GetUser(false).GetNameForDisplay(true)) && score.CountryCode.Is(this._game.GetUser(false).CountryCode) && score.Score() > num)
                    {
                        num2 = i;
                        num = score.Score();
                    }
                }
                else
                {
                    Log.Error(string.Format("Score set num {0} != {1}.", score.SetNum, num3));
                }
            }
            if (num2 < 0)
            {
                return null;
            }
            this.GameScoresSubset[num2].FacebookId = this.GetUsersExtraId();
            return this.GameScoresSubset[num2];
        }
        /// <summary>
        /// Like the best-score lookup, but skips any row flagged as last added and any row outside
        /// range, so the result is the user's best row other than the one just added. The flag
        /// comes from ReadCurrentGameScores matching _lastAddedScore, so the just-added row is
        /// excluded only if AddGameScore has stored a score since this object was created.
        /// </summary>
        public BrasaRix.Scores.Score GetUsersBestScoreForCurrentGameNotLastScore(BrasaRix.Scores.Range range)
        {
            if (!this._game.GetUser(false).IsLoaded)
            {
                Log.Error("User not loaded.");
                return null;
            }
            this.ReadCurrentGameScores();
            if (this.GameScores.Count <= 0)
            {
                return null;
            }
            int num = 0;
            int num2 = -1;
            int num3 = 0;
            uint num4 = this.WorldGetSetNumFromCurrentGame(false);
            Date currentDateUtc = Date.CurrentDateUtc;
            for (int i = 0; i < this.GameScores.Count; i++)
            {
                BrasaRix.Scores.Score score = this.GameScores[i];
                if (score.SetNum == num4)
                {
                    if (score.Name.Is(this._game.GetUser(false).GetNameForDisplay(true)) && score.CountryCode.Is(this._game.GetUser(false).CountryCode) && score.Score() > num)
                    {
                        if (num3 < 1)
                        {
                            num3 = 1;
                        }
                        if (score.LastAddedFlag() == 0)
                        {
                            if (num3 < 2)
                            {
                                num3 = 2;
                            }
                            bool flag;
                            bool flag2;
                            bool flag3;
                            bool flag4;
                            BrasaRix.Scores.GetRangesFromDate(in currentDateUtc, in score.DateAddedUTC, out flag, out flag2, out flag3, out flag4);
                            if (range == BrasaRix.Scores.Range.Any || (range == BrasaRix.Scores.Range.Year && flag4) || (range == BrasaRix.Scores.Range.Month && flag3) || (range == BrasaRix.Scores.Range.Week && flag2) || (range == BrasaRix.Scores.Range.Day && flag))
                            {
                                if (num3 < 3)
                                {
                                    num3 = 3;
                                }
                                num2 = i;
                                num = score.Score();
                            }
                        }
                    }
                }
                else if (score.SetNum != this.GetSetNumForSpeedPlus1(score.GameSpeedPlus1()))
                {
                    Log.Error(string.Format("Score set num {0} != {1}.", score.SetNum, num4));
                }
            }
            if (num2 < 0)
            {
                return null;
            }
            this.GameScores[num2].FacebookId = this.GetUsersExtraId();
            return this.GameScores[num2];
        }
        /// <summary>
        /// Returns the extra id from the friends screen when that screen is set up, otherwise null.
        /// Rows store it as FacebookId.
        /// </summary>
        public string GetUsersExtraId()
        {
            if (this._game.GetScreens(false).GetFriendsCC().IsUserSetup())
            {
                return this._game.GetScreens(false).GetFriendsCC().GetUsersExtraId();
            }
            return null;
        }
        /// <summary>
        /// Clears only the filtered subset; GameScores and the online session are untouched.
        /// </summary>
        public void Exit()
        {
            this.GameScoresSubset.Clear();
        }
        /// <summary>
        /// Submits the row from GetUsersMostRecentScoreForCurrentGame. If that lookup returns null,
        /// SubmitScore shows the internal-error popup.
        /// </summary>
        public void SubmitMostRecentScoreForCurrentGame()
        {
            this.SubmitScore(this.GetUsersMostRecentScoreForCurrentGame());
        }
        /// <summary>
        /// Checks run in order: null, IsScoreValid, seeded game, then zero score. A null, invalid
        /// or zero score shows an internal-error popup. A seeded score instead asks the player, and
        /// on Ok DeleteSeededGameScores removes such rows. Each of these paths returns false
        /// without submitting.
        /// </summary>
        public bool SubmitScore(BrasaRix.Scores.Score ss)
        {
            this.trackSs = ss;
            if (ss == null)
            {
                Log.Error("Internal Error (no ss)");
                this._mwin.PopupMessage((TextContainer)null, Languages.LS("Common_InternalError"));
                return false;
            }
            if (!BrasaRix.Scores.IsScoreValid(in ss, false))
            {
                Log.Error("Internal Error (invalid ss)");
                this._mwin.PopupMessage((TextContainer)null, Languages.LS("Common_InternalError"));
                return false;
            }
            if (ss.GameStartedWithSeed() != 0)
            {
                this._mwin.PopupYesNo(null, Engine.Languages.LS("Score_InternetGameNumberMessage")?.Text, new MWin.PopupCallback(this.DeleteSeededGameScores));
                return false;
            }
            if (ss.Score() == 0)
            {
                Log.Error("Internal Error (s 0)");
                this._mwin.PopupMessage((TextContainer)null, Languages.LS("Common_InternalError"));
                return false;
            }
            // The out argument writes the server's minimum high score into the current game's
            // options. The 201 passed here equals MAX_SCORES.
            BrasaRix.Scores.SubmitResult submitResult = this._scoresMain.SubmitScore(this.WorldGetGameId(), 100, 710, 201u, this.WorldGetSetNumFromCurrentGame(false), ss, new BrasaRix.Scores.ShowPopupMessageDelegate(this.SubmitShowPopupCB), this._mwin, out this._game.GetOptions(false).GetGameOptionsForCurrentGame().MiscOptions.InternetMinHighScore);
            // Only AddedNew triggers the award and the scores-screen update. Any result other than
            // the four error kinds below returns true, even when nothing new was added.
            if (submitResult == BrasaRix.Scores.SubmitResult.AddedNew)
            {
                this._game.GetAwards().SubmittedGameScore(this._game.GetGen().GetCurrentGameCodeAsCode(), ss.Score());
                this._game.GetScreens(false).GetScoresCC().InternetDoneAddingLastScore(true);
            }
            if (submitResult == BrasaRix.Scores.SubmitResult.Error || submitResult == BrasaRix.Scores.SubmitResult.MiscError || submitResult == BrasaRix.Scores.SubmitResult.IsUpdating || submitResult == BrasaRix.Scores.SubmitResult.OldVersion)
            {
                Log.Error("Problem submitting score [" + submitResult + "].");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Callback handed to the Scores library. With checkIfCanShowPopupOnly it only reports
        /// whether a popup could be shown now: false without a window, when the window is off, or
        /// when a popup is already up. Otherwise it shows a notice or a message, optionally
        /// schedules its removal after the given time, and returns true.
        /// </summary>
        private bool SubmitShowPopupCB(bool checkIfCanShowPopupOnly, bool showNoticeAndRemoveIt, string title, string message, double? removeAnyPopupOnAfterTime)
        {
            if (checkIfCanShowPopupOnly)
            {
                if (this._mwin == null || !this._mwin.IsOn() || this._mwin.PopupIsOn())
                {
                    return false;
                }
                return true;
            }
            if (showNoticeAndRemoveIt)
            {
                this._mwin.PopupNoticeShowItAndRemoveIt(title, message);
            }
            else
            {
                this._mwin.PopupMessage(title, message);
            }
            if (removeAnyPopupOnAfterTime != null)
            {
                this._mwin.PopupRemoveMessageAfterTime(removeAnyPopupOnAfterTime.Value);
            }
            return true;
        }
        /// <summary>
        /// These World reads return 0 or null until _scoresMain has been set up.
        /// </summary>
        public int WorldGetNumScores()
        {
            if (this._scoresMain == null || !this._scoresMain.IsSetup())
            {
                return 0;
            }
            return this._scoresMain.GetNumScores();
        }
        public List<BrasaRix.Scores.Score> WorldGetScores()
        {
            if (this._scoresMain == null || !this._scoresMain.IsSetup())
            {
                return null;
            }
            return this._scoresMain.GetScoresList(false);
        }
        /// <summary>
        /// Ends the online session and clears the subset, so the next WorldUpdate or
        /// WorldUpdateIfNeeded sets up again for the new game or range.
        /// </summary>
        public void WorldNewGameOrRangeSelected()
        {
            this.WorldExit();
            this.Exit();
        }
        /// <summary>
        /// Every solitaire game uses the same online game id; the set number from
        /// WorldGetSetNumFromCurrentGame tells games and speeds apart.
        /// </summary>
        public BrasaRix.Scores.GameId WorldGetGameId()
        {
            return BrasaRix.Scores.GameId.SolKlondike;
        }
        /// <summary>
        /// Packs the current game code into a number, reading it as base 36 with the first
        /// character as the lowest digit. 'A'..'Z' count as 0..25 and '0'..'9' as 26..35. For
        /// example, "AB" gives 0*1 + 1*36 = 36. With forOlderVersion false the result is then 37
        /// plus 2000000 per game-speed step, so "AB" at speed 1 gives 2000037. This number tags
        /// every local and online score line, and lines whose tag differs from the current game and
        /// the line's own speed are logged and skipped by the readers.
        /// </summary>
        public uint WorldGetSetNumFromCurrentGame(bool forOlderVersion = false)
        {
            uint num = uint.MaxValue;
            uint num2 = 0u;
            string currentGameCodeAsString = this._game.GetGen().GetCurrentGameCodeAsString();
            if (currentGameCodeAsString == null || currentGameCodeAsString.IsEmpty())
            {
                return 0u;
            }
            int length = currentGameCodeAsString.Length;
            for (int i = 0; i < length; i++)
            {
                char c = currentGameCodeAsString[i];
                // For the code CRQU only, the fourth character is counted as '2'.
                if (i == 3 && currentGameCodeAsString.Is("CRQU"))
                {
                    c = '2';
                }
                char c2 = '\0';
                if (c >= 'A' && c <= 'Z')
                {
                    c2 = (char)(c - 'A');
                }
                else if (c >= '0' && c <= '9')
                {
                    // Digits map to 26 to 35 (0x1a is 26). Any other character is logged and adds
                    // 0.
                    c2 = (char)(c - '0' + '\u001a');
                }
                else
                {
                    Log.Error(string.Concat(new string[]
                    {
                        "Unexpected char ",
                        c.ToString(),
                        " in gameCode <",
                        currentGameCodeAsString,
                        ">"
                    }));
                }
                // num3 becomes 36 raised to the power i, the weight of position i.
                uint num3 = 1u;
                if (i > 0)
                {
                    for (int j = 0; j < i; j++)
                    {
                        num3 *= 36u;
                    }
                }
                num2 += num3 * (uint)c2;
            }
            if (!forOlderVersion)
            {
                // The current format adds 1 plus the speed offset; the older format is the bare
                // base-36 value.
                num2 += 1u;
                // Each game-speed step is offset by 2000000, so scores for different speeds get
                // different set numbers; local rows keep the set number of their own speed.
                num2 += (uint)(2000000 * (int)this._game.GetUserOptions(false).GameSpeed);
            }
            if (num2 >= num)
            {
                Log.Error("Set num too long in gameCode <" + currentGameCodeAsString + ">");
            }
            return num2;
        }
        /// <summary>
        /// Swaps the speed offset in the current set number: it removes the current speed's 2000000
        /// steps and adds those for speedPlus1 - 1. For example, with base 37 at current speed 1
        /// (2000037), speedPlus1 3 gives 4000037. An empty game code (0) or a speedPlus1 below 1
        /// returns the current-speed number unchanged.
        /// </summary>
        private uint GetSetNumForSpeedPlus1(sbyte speedPlus1)
        {
            uint num = this.WorldGetSetNumFromCurrentGame(false);
            if (num == 0u || speedPlus1 < 1)
            {
                return num;
            }
            return num - (uint)(2000000 * (int)this._game.GetUserOptions(false).GameSpeed) + (uint)(2000000 * (speedPlus1 - 1));
        }
        /// <summary>
        /// Ends any previous session, then sets up the online table for the current set number, the
        /// user's chosen range and the auto-update option. The 60 passed here matches
        /// SW_AUTO_UPDATE_TIME_MINS. WorldUpdateIfNeeded and WorldUpdate call it lazily, and
        /// WorldAllScoresForCurrentGameNeedToBeUpdated calls it once per range.
        /// </summary>
        private bool WorldSetupNew()
        {
            if (this._scoresMain == null)
            {
                Log.ErrorNotSetup();
                return false;
            }
            this._scoresMain.End();
            if (!this._scoresMain.Setup(this.WorldGetGameId(), 710, 120, 710, 201, this.WorldGetSetNumFromCurrentGame(false), this._game.GetUserOptions(false).Scores.Range, null, this._game.GetUserOptions(false).Scores.UpdateAutomatically, 60u))
            {
                Log.Error("Setup failed");
                return false;
            }
            return true;
        }
        public bool WorldIsUpdating()
        {
            if (this._scoresMain == null || !this._scoresMain.IsSetup())
            {
                return false;
            }
            return this._scoresMain.IsUpdating();
        }
        /// <summary>
        /// Returns 0 when there is no Scores object or setup fails; otherwise returns the library's
        /// result for the current set number.
        /// </summary>
        public sbyte WorldUpdateIfNeeded()
        {
            if (this._scoresMain == null)
            {
                Log.ErrorNotSetup();
                return 0;
            }
            if (!this._scoresMain.IsSetup() && !this.WorldSetupNew())
            {
                return 0;
            }
            return this._scoresMain.UpdateIfNeeded(this.WorldGetSetNumFromCurrentGame(false), false);
        }
        /// <summary>
        /// Same lazy setup as WorldUpdateIfNeeded, but it requests an update directly.
        /// </summary>
        public bool WorldUpdate()
        {
            if (this._scoresMain == null)
            {
                Log.ErrorNotSetup();
                return false;
            }
            if (!this._scoresMain.IsSetup() && !this.WorldSetupNew())
            {
                return false;
            }
            return this._scoresMain.Update();
        }
        /// <summary>
        /// Polls a running update. An old-version reply shows the app-store notice; otherwise any
        /// status text is shown, marked as an error when the status is Error. On result 1, every
        /// downloaded score has its completion set to -1 and its seed and last-added flags cleared.
        /// </summary>
        public sbyte WorldIsUpdateFinished()
        {
            if (this._scoresMain == null || !this._scoresMain.IsSetup())
            {
                Log.Error("Class not setup.");
                return 0;
            }
            Engine.DataDownloader.Status status;
            string text;
            bool flag;
            sbyte b = this._scoresMain.IsUpdateFinished(this.WorldGetSetNumFromCurrentGame(false), out status, out text, out flag);
            if (flag)
            {
                this._game.GetScreens(false).GetScoresCC().SetInfoMessage(Languages.LS("Scores_OldVersionAppStore")?.Text, false);
            }
            else if (text.HasContent())
            {
                this._game.GetScreens(false).GetScoresCC().SetInfoMessage(text, status == Engine.DataDownloader.Status.Error);
            }
            if (b == 1)
            {
                for (int i = 0; i < this._scoresMain.GetNumScores(); i++)
                {
                    BrasaRix.Scores.Score score = this._scoresMain.GetScore(i);
                    if (score != null)
                    {
                        score.GameCompleted() = -1;
                        score.GameStartedWithSeed() = 0;
                        score.LastAddedFlag() = 0;
                    }
                }
            }
            return b;
        }
        /// <summary>
        /// Clears the cached online files for every range of the current game. Each range is set in
        /// the user options in turn, set up, has its scores file deleted, and is ended. Afterwards
        /// the user's range is restored and the session is left ended.
        /// </summary>
        public void WorldAllScoresForCurrentGameNeedToBeUpdated()
        {
            this.WorldExit();
            if (this._scoresMain == null)
            {
                Log.Error("No class.");
                return;
            }
            BrasaRix.Scores.Range range = this._game.GetUserOptions(false).Scores.Range;
            for (int i = 0; i < (int)this._scoresMain.NUM_RANGES; i++)
            {
                this._game.GetUserOptions(false).Scores.Range = (BrasaRix.Scores.Range)i;
                this._scoresMain.End();
                if (this.WorldSetupNew())
                {
                    this._scoresMain.DeleteScoresFile();
                    this._scoresMain.End();
                }
            }
            this._game.GetUserOptions(false).Scores.Range = range;
        }
        /// <summary>
        /// Needs a set-up session, and passes the same two numbers that SubmitScore sends.
        /// </summary>
        public bool WorldDeleteOnlineScore(BrasaRix.Scores.Score ss)
        {
            if (this._scoresMain == null || !this._scoresMain.IsSetup())
            {
                Log.Error("No scores main");
                return false;
            }
            return this._scoresMain.DeleteOnlineScore(100, 710, ss);
        }
        /// <summary>
        /// Ends the online session only when it is set up, so calling it repeatedly does nothing
        /// more.
        /// </summary>
        public void WorldExit()
        {
            if (this._scoresMain != null && this._scoresMain.IsSetup())
            {
                this._scoresMain.End();
            }
        }
        /// <summary>
        /// Signature of the per-game extra-score callbacks. The returned value is added before the
        /// score is clamped at 0.
        /// </summary>
        public delegate int GEN_SCORE_CB();
        public struct ScoreSystem
        {
            /// <summary>
            /// Rule numbers for CheckTableauFanRule: -1 for off, or 1 to 6 or 21. A pair can score
            /// under rule 2 only if it fails rule 1.
            /// </summary>
            public int TableauFanRule_1;
            public int TableauFanRule_2;
            /// <summary>
            /// Per-card amount for the stock and waste terms in CalcCurGameScore.
            /// </summary>
            public int DeckPenaltyMult;
            public int FoundationsMult;
            /// <summary>
            /// Points for each pair counted under rule 1 and under rule 2.
            /// </summary>
            public int TableauMult1;
            public int TableauMult2;
            /// <summary>
            /// Length in seconds of one time period; 0 turns the time penalty off.
            /// </summary>
            public int TimeSecs;
            public int TimeMult;
            /// <summary>
            /// Penalties per cheat undo, per normal undo and per unused move.
            /// </summary>
            public int UndoCheatMult;
            public int UndoMult;
            public int NoMoveMult;
            /// <summary>
            /// Subtracted once at the start of every calculation.
            /// </summary>
            public int InitScoreFndReduce;
            /// <summary>
            /// Extra-points callback, null unless the game's branch sets it.
            /// </summary>
            public SolScores.GEN_SCORE_CB CustomScoreCB;
        }
        /// <summary>
        /// Root of one game's local JSON file: V is the format version (7.1), G the game filename,
        /// and L the saved rows.
        /// </summary>
        [Obfuscation(ApplyToMembers = true, Exclude = true)]
        private class LocalScoresFileData
        {
            public float V;
            public string G;
            public LocalScoresFileDataLine[] L;
        }
        /// <summary>
        /// One saved row. The fields map to Score as S score, GT time in tenths of a second, SD
        /// seed, C completed flag, SS seeded flag, SP speed plus 1, D date added, U user id, N
        /// name, CC country code and SN set number.
        /// </summary>
        [Obfuscation(ApplyToMembers = false)]
        private class LocalScoresFileDataLine
        {
            [Obfuscation]
            public int S;
            [Obfuscation]
            public int GT;
            [Obfuscation]
            public uint SD;
            [Obfuscation]
            public sbyte C;
            [Obfuscation]
            public sbyte SS;
            [Obfuscation]
            public sbyte SP;
            [Obfuscation]
            public Date D;
            [Obfuscation]
            public ushort U;
            [Obfuscation]
            public string N;
            [Obfuscation]
            public string CC;
            [Obfuscation]
            public uint SN;
            /// <summary>
            /// Accepts a line only with a positive score and time, C and SS each 0 or 1, SP not
            /// negative, a valid date, a nonzero user id, a name of 1 to 32 characters, a country
            /// code of 1 to 3 characters, and a nonzero set number.
            /// </summary>
            public bool IsValid()
            {
                if (this.S <= 0)
                {
                    return false;
                }
                if (this.GT <= 0)
                {
                    return false;
                }
                if (this.SD < 0u)
                {
                    return false;
                }
                if (this.C < 0 || this.C > 1)
                {
                    return false;
                }
                if (this.SS < 0 || this.SS > 1)
                {
                    return false;
                }
                if (this.SP < 0)
                {
                    return false;
                }
                if (!this.D.IsValid(0, false))
                {
                    return false;
                }
                if (this.U == 0)
                {
                    return false;
                }
                if (this.N.IsEmpty() || this.N.Length > 32)
                {
                    return false;
                }
                if (this.CC.IsEmpty() || this.CC.Length > 3)
                {
                    return false;
                }
                if (this.SN == 0u)
                {
                    return false;
                }
                return true;
            }
        }
    }
}

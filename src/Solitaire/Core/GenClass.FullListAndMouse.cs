/*
 * Maps between a game's index in the full games list (FullGames), its GameCode, its code string
 * and its localized name. It can swap the current games list for the full set and back, saving and
 * restoring the current game and two unlock flags. It also handles pointer input.
 * MouseButtonPressed queues presses made while an animation runs, and InputTick replays them once
 * it ends. MoveMouse converts the screen position into CursorPos and drags any held selection, and
 * GetClosestDroppableCardToCursor picks the drop target. Button presses become quick moves or are
 * passed to the game's selection handler, with SelectedPlace, SelectedCardNum and
 * ClosestDroppableCard shared between these steps.
 */
using System;
using Engine;
using CardsCore;
using Microsoft.Xna.Framework.Graphics;
using static CardsCore.Cards;
using Microsoft.Xna.Framework;

namespace Solitaire.Core
{
    public partial class GenClass
    {
        /// <summary>
        /// Checks the index against GG_TOTAL_NUM_GAMES, not FullGames.Count as
        /// GetFullListGenGameFromNum does. An out-of-range index such as -1, or GG_TOTAL_NUM_GAMES
        /// itself, is logged and returns null.
        /// </summary>
        public GameCode? GetFullListGameCodeFromNum(int fullListNum)
        {
            if (fullListNum < 0 || fullListNum >= GG_TOTAL_NUM_GAMES)
            {
                Log.Error("Invalid full game num " + fullListNum);
                return null;
            }
            return FullGames[fullListNum].GameCode;
        }

        /// <summary>
        /// Scans the first GG_TOTAL_NUM_GAMES entries of FullGames in order and returns the first
        /// match, so a code listed twice resolves to the lower index. UNSET and unknown codes are
        /// both logged and give -1.
        /// </summary>
        public int GetFullListGameNumFromGameCode(GameCode gameCode)
        {
            if (gameCode == GameCode.UNSET)
            {
                Log.Error("No game code");
                return -1;
            }

            for (int i = 0; i < GG_TOTAL_NUM_GAMES; i++)
            {
                if (FullGames[i].GameCode == gameCode)
                {
                    return i;
                }
            }

            Log.Error("Could not find game code [" + gameCode + "]");
            return -1;
        }

        public int GetFullListGameNumFromGameCode(string gameCodeStr)
        {
            // Parse failures are already logged inside GetGameCodeFromString, so this overload
            // just returns -1 without logging again.
            GameCode? gameCode = GetGameCodeFromString(gameCodeStr);
            if (!gameCode.HasValue)
            {
                return -1;
            }

            return GetFullListGameNumFromGameCode(gameCode.Value);
        }

        /// <summary>
        /// Static, so it needs no instance. Enum.TryParse is case-sensitive by default and also
        /// accepts numeric text such as "3", which can yield a value that names no member. Every
        /// failure (empty input, no match, or an exception) ends as null, with the reason logged.
        /// </summary>
        public static GameCode? GetGameCodeFromString(string gameCodeStr)
        {
            if (StringExtensions.IsEmpty(gameCodeStr))
            {
                Log.Error("No game code");
                return null;
            }

            try
            {
                if (Enum.TryParse(gameCodeStr, out GameCode gameCode))
                {
                    return gameCode;
                }

                Log.Error("Game code: '" + gameCodeStr + "' not found.");
                return null;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Builds the localization key "GN_" plus the game's Filename and passes the name from
        /// genGameStrings at the same index with it. genGameStrings must therefore stay in the same
        /// order as FullGames. An unknown code gives the unlocalized text "(Invalid Game)".
        /// </summary>
        public string GetFullListGameNameFromGameCode(GameCode gameCode)
        {
            int gameNum = GetFullListGameNumFromGameCode(gameCode);
            if (gameNum < 0)
            {
                return "(Invalid Game)";
            }

            return Languages.LSE("GN_" + FullGames[gameNum].Filename, genGameStrings[gameNum].Name).ToString();
        }

        public string GetFullListGameNameFromGameCode(string gameCodeStr)
        {
            // Unlike the GameCode overload, an unparsable string gives null rather than the
            // "(Invalid Game)" text.
            GameCode? gameCode = GetGameCodeFromString(gameCodeStr);
            if (!gameCode.HasValue)
            {
                return null;
            }

            return GetFullListGameNameFromGameCode(gameCode.Value);
        }

        /// <summary>
        /// Treats its argument as a game-code string and returns the same localized display name as
        /// GetFullListGameNameFromGameCode. Both unparsable input and an unknown code give
        /// "(Invalid Game)".
        /// </summary>
        public string GetFullListGameCodeFromGameName(string gameCode)
        {
            int gameNum = GetFullListGameNumFromGameCode(gameCode);
            if (gameNum < 0)
            {
                return "(Invalid Game)";
            }

            return Languages.LSE("GN_" + FullGames[gameNum].Filename, genGameStrings[gameNum].Name).ToString();
        }

        public GenGame GetFullListGenGameFromNum(int fullListNum)
        {
            // Checks against FullGames.Count and returns null for a bad index, so callers must
            // null-check the result.
            if (fullListNum < 0 || fullListNum >= FullGames.Count)
            {
                Log.Error("Invalid full game num: " + fullListNum);
                return null;
            }

            return FullGames[fullListNum];
        }

        /// <summary>
        /// Converts an index in the current games list into a full-list index by way of the game's
        /// code; -1 if either lookup fails.
        /// </summary>
        public int GetFullListGameNumForCurrentGamesGameNum(int gameNum)
        {
            GameCode? gameCode = GamesGetGameCodeAsCode(gameNum);
            if (!gameCode.HasValue)
            {
                return -1;
            }

            return GetFullListGameNumFromGameCode(gameCode.Value);
        }

        /// <summary>
        /// Goes from full index to code, confirms the code maps back to a full index, then looks
        /// the code up in the current list. Returns true only when all three lookups succeed.
        /// </summary>
        public bool DoesFullGameNumExistInCurrentGamesList(int fullGameNum)
        {
            GameCode? gameCode = GetFullListGameCodeFromNum(fullGameNum);
            if (!gameCode.HasValue)
            {
                return false;
            }

            int otherGameNum = GetFullListGameNumFromGameCode(gameCode.Value);
            if (otherGameNum < 0)
            {
                Log.Error("Invalid full game num " + fullGameNum);
                return false;
            }

            otherGameNum = GamesGetGameNumFromNameCode(gameCode.Value);
            if (otherGameNum < 0)
            {
                return false;
            }

            return true;
        }

        public bool DoesFullGameFilenameExistInCurrentGamesList(string fullGameFilename)
        {
            // A null or empty filename is logged and gives false before any comparison is made.
            if (fullGameFilename == null || StringExtensions.IsEmpty(fullGameFilename))
            {
                Log.Error("No filename");
                return false;
            }

            // GG_NUM_GAMES counts the current games list, which can be smaller than
            // GG_TOTAL_NUM_GAMES for the full list.
            if (GG_NUM_GAMES <= 0)
            {
                Log.Error("No games");
                return false;
            }

            // Compares the filename against each current game with Is and stops at the first
            // match.
            for (int i = 0; i < GG_NUM_GAMES; i++)
            {
                if (GamesGetGameFilenameSameForAll(i).Is(fullGameFilename))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same linear scan as the filename version, but matches on GameCode; UNSET and an empty
        /// current list both log and give false.
        /// </summary>
        public bool DoesFullGameGameCodeExistInCurrentGamesList(GameCode gameCode)
        {
            if (gameCode == GameCode.UNSET)
            {
                Log.Error("No code");
                return false;
            }

            if (GG_NUM_GAMES <= 0)
            {
                Log.Error("No games");
                return false;
            }

            for (int i = 0; i < GG_NUM_GAMES; i++)
            {
                if (GamesGetGameCodeAsCode(i) == gameCode)
                {
                    return true;
                }
            }

            return false;
        }

        public bool DoesFullGameGameCodeExistInCurrentGamesList(string gameCodeStr)
        {
            GameCode? gameCode = GetGameCodeFromString(gameCodeStr);
            if (!gameCode.HasValue)
            {
                return false;
            }

            return DoesFullGameGameCodeExistInCurrentGamesList(gameCode.Value);
        }

        /// <summary>
        /// Switches the current list to every game and saves what is needed to switch back. A
        /// non-negative ggSaveGenCurGame marks the full set as active, so a second call without a
        /// restore in between is refused.
        /// </summary>
        public bool GamesSaveCurrentGamesAndMakeCurrentGamesFullSet()
        {
            if (ggSaveGenCurGame >= 0)
            {
                Log.Error("Already done");
                return false;
            }
            // A negative current game is clamped to 0 before it is saved. Saving -1 would leave
            // the marker looking as if no switch had been made.
            if (CurrentGame < 0)
            {
                CurrentGame = 0;
            }

            ggSaveGenCurGame = CurrentGame;
            ggSaveUserOption = _game.GetUserExtraData().ExtraGameUnlocked;
            ggSaveUserOption2 = _game.GetUserExtraData().AlgerianPatienceUnlocked;

            CurrentGame = 0;

            // Both unlock flags are forced on before the list is rebuilt; the saved values are
            // written back by GamesRestoreNormalGamesSet.
            _game.GetUserExtraData().ExtraGameUnlocked = true;
            _game.GetUserExtraData().AlgerianPatienceUnlocked = true;

            GamesSetupAllGamesAsCurrentGames(false);

            return true;
        }

        /// <summary>
        /// True when no full-set switch is pending, that is, when the marker is negative.
        /// </summary>
        public bool GamesAreNormalGamesSet()
        {
            if (ggSaveGenCurGame < 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Undoes GamesSaveCurrentGamesAndMakeCurrentGamesFullSet. If no switch was made it logs
        /// and still continues, so CurrentGame is set to the marker value -1.
        /// </summary>
        public void GamesRestoreNormalGamesSet()
        {
            if (ggSaveGenCurGame < 0)
            {
                Log.Error("Games were not set to full set");
            }

            CurrentGame = ggSaveGenCurGame;
            // Each flag is written back only if a value was saved; null means there is nothing to
            // restore.
            if (ggSaveUserOption != null)
            {
                _game.GetUserExtraData().ExtraGameUnlocked = ggSaveUserOption.Value;
            }
            if (ggSaveUserOption2 != null)
            {
                _game.GetUserExtraData().AlgerianPatienceUnlocked = ggSaveUserOption2.Value;
            }

            // Clearing the marker and saved flags lets the full-set switch be made again.
            // GamesSetupCurrentGames then rebuilds the normal list using the restored unlock
            // flags.
            ggSaveGenCurGame = -1;
            ggSaveUserOption = null;
            ggSaveUserOption2 = null;

            GamesSetupCurrentGames();
        }

        /// <summary>
        /// Empties the current list and discards any pending full-set switch without restoring the
        /// saved unlock flags.
        /// </summary>
        public void GamesClearAllCurrentGames()
        {
            GG_NUM_GAMES = 0;
            GamesUpdateGameVariables();

            ggSaveGenCurGame = -1;
            ggSaveUserOption = null;
            ggSaveUserOption2 = null;
        }

        public void InputInitVars()
        {
            // Drops every queued press; the entries stay in giQueue but are ignored because only
            // indexes below giQueueSize are read.
            giQueueSize = 0;
        }

        /// <summary>
        /// Runs at the start of each InputTick to keep a short grace window after an animation.
        /// While the animation is on but the anim player is not playing, the deadline is pushed to
        /// now plus 0.02. After the animation turns off, _animOnExtraTime stays set until
        /// _currentTime reaches it. Example: last pushed at 10.00, so InputIsAnimOn still reports
        /// true until a tick at 10.02 or later.
        /// </summary>
        void InputIsAnimOnTick()
        {
            if (_game.GetAnim().IsOn())
            {
                if (!_game.GetAnimPlayer().IsPlaying())
                {
                    _animOnExtraTime = _program._currentTime + 0.02d;
                }
            }
            else
            {
                if (_animOnExtraTime.HasValue)
                {
                    if (_program._currentTime >= _animOnExtraTime)
                    {
                        _animOnExtraTime = null;
                    }
                }
            }
        }
        /// <summary>
        /// True during an animation or its grace window. This gates both queueing in
        /// MouseButtonPressed and replay in InputTick.
        /// </summary>
        bool InputIsAnimOn()
        {
            if (_animOnExtraTime.HasValue)
            {
                return true;
            }

            if (_game.GetAnim().IsOn())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Replays presses that MouseButtonPressed queued during an animation, once the animation
        /// and its grace window are over. It returns true only when the queue is discarded because
        /// the game is not being played, is over, or is showing a new-deal animation.
        /// </summary>
        public bool InputTick()
        {
            Vector2 pos;

            InputIsAnimOnTick();

            if (giQueueSize > 0 && !InputIsAnimOn())
            {
                if (_game.GetGameState() != SolGame.GameState.Playing || GenCurrent.GameOver || _game.GetAnim().IsNewDealOn())
                {
                    giQueueSize = 0;
                    return true;
                }

                // pos keeps the real pointer position so the cursor can be put back after replay
                // moves it. qpos tracks where replay last placed it, so repeated positions cause
                // no extra move.
                pos = MousePos;

                Vector2 qpos;

                qpos = MousePos;

                bool didMove = false;

                for (int i = 0; i < giQueueSize; i++)
                {
                    InputQueueEntry entry = giQueue[i];

                    // Entries older than 5 units of _currentTime are skipped. Example: queued at
                    // 100, replayed at 104.9 is kept; replayed at 105 it is dropped.
                    if (_program._currentTime < (entry.Time + 5))
                    {
                        if (entry.MousePos.X != qpos.X || entry.MousePos.Y != qpos.Y)
                        {
                            // The pointer is moved to where the press was recorded before
                            // replaying it, so the press is resolved at that spot rather than at
                            // the current position.
                            MoveMouse(entry.MousePos, entry.FromTapEnd, true);
                            qpos = entry.MousePos;
                            didMove = true;
                        }

                        // MouseButtonPressed resets giQueueSize to 0 once past its animation gate.
                        // Saving and restoring the size keeps this loop running over all the
                        // entries that were queued.
                        int k = giQueueSize;
                        MouseButtonPressed(entry.Button, entry.Down, false, entry.FromTapEnd, true);
                        giQueueSize = k;
                    }
                }

                // Puts the pointer back at its real position if replay moved it, or if the card
                // outline is on, so the outline is worked out at the true position.
                if (didMove || IsCardsOutlineOn())
                {
                    MoveMouse(pos, false, true);
                }

                giQueueSize = 0;
                RefreshCardOutlineIfOn();
            }

            return false;
        }

        /// <summary>
        /// Stores the screen position and maps it to CursorPos with Z set to 0. On mobile it maps
        /// into the mobile game viewport, otherwise into the full screen. It then drags any held
        /// selection through DoMoveMouse. Nothing happens while the anim player's playing value is
        /// 1.
        /// </summary>
        public void MoveMouse(in Vector2 pos, bool fromTapEnd = false, bool fromQueue = false)
        {
            // If an anim is playing then we don't want to do anything.
            if (_game.GetAnimPlayer().GetPlayingValue() != 1)
            {
                MousePos = pos;
                CursorPos.Z = 0;

                if (Platform.IsMobile())
                {
                    _program._graphics.GetScreenPointInViewportStruct(_game.GetViewport().GameViewportMobile, MousePos, CursorPos.Z, ref CursorPos);
                }
                else
                {
                    _program._graphics.GetScreenPointInFullScreen(MousePos, CursorPos.Z, ref CursorPos);
                }

                DoMoveMouse(false);

                // On mobile, while the left button is held with a selection, each move slides the
                // selection down by part of the genAdjustSelY budget that GetSelectedPlace sets.
                // An X of -1000 is the sentinel MouseButtonPressed sets for no previous position,
                // so the first move only records the position.
                if (Platform.IsMobile())
                {
                    if (genLastMousePos.X == -1000f)
                    {
                        genLastMousePos = pos;
                    }
                    else
                    {
                        if (genLeftButtonDown == 1 && GenCurrent.Selection.HasCards())
                        {
                            if (genAdjustSelY > 0)
                            {
                                // Step = 6 × distance moved × _fpsInverse, capped at the remaining
                                // budget. Example: a 10 px move at _fpsInverse 1/60 gives 1.0.
                                // With 0.4 of budget left the step is 0.4 and the budget reaches
                                // 0, which ends the slide.
                                Vector2 diff = pos - genLastMousePos;
                                float dist = (float)System.Math.Sqrt((diff.X * diff.X) + (diff.Y * diff.Y));
                                float rel = 6f * dist * _program._fpsInverse;

                                if (rel > genAdjustSelY)
                                {
                                    rel = genAdjustSelY;
                                }

                                GenCurrent.Selection.CardGroup._vars.Pos.Y += rel;
                                GenCurrent.Selection.CardGroup.UpdateMatrix();
                                // SelectionOffY drops by the same amount the group moved, so the
                                // next DoMoveMouse (cursor Y minus SelectionOffY) keeps the group
                                // where it was slid instead of snapping back.
                                SelectionOffY -= rel;
                                genAdjustSelY -= rel;
                                genAdjustSelYAdded += rel;

                                // The render amount grows linearly to 2.7 (3 × 0.9) when the whole
                                // starting budget is used. Example: start 3 and 1.5 added gives
                                // 1.35 on both axes. The guard avoids dividing by zero.
                                if (genStartAdjustSelY > 0)
                                {
                                    genAdjustSelRenderAmt.Y = genAdjustSelYAdded * 3 * 0.9f / genStartAdjustSelY;
                                    genAdjustSelRenderAmt.X = genAdjustSelYAdded * 3 * 0.9f / genStartAdjustSelY;
                                }
                            }
                        }

                        genLastMousePos = pos;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the held group so it follows the cursor minus the grab offset, keeping its Z, then
        /// recomputes the drop target. Except during quick moves, the chosen target card is marked
        /// _selected if it is a real card, is not where the selection came from, and the game is
        /// not Monte Carlo or Strategy. Candidates are unmarked first, so at most one card ends up
        /// marked.
        /// </summary>
        public void DoMoveMouse(bool fromQuickMove)
        {
            if (GenCurrent.InitOk)
            {
                if (GenCurrent.Selection.HasCards())
                {
                    GenCurrent.Selection.CardGroup.SetPosLoosely(
                        CursorPos.X - SelectionOffX,
                        CursorPos.Y - SelectionOffY,
                        GenCurrent.Selection.CardGroup._vars.Pos.Z);

                    GetClosestDroppableCardToCursor();

                    if (!fromQuickMove)
                    {
                        if (ClosestDroppableCard >= 0 && !ClosestDroppableCardIsGroup)
                        {
                            GenPlayableCard pcard = DroppableCards[ClosestDroppableCard];
                            if (!pcard.IsSpace && !pcard.DropIsSameAsPickup)
                            {                         
                                if (CurrentGame != GG_MONTE_CARLO && CurrentGame != GG_STRATEGY)
                                {
                                    pcard.CardP._selected = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the drop target for the held selection. When DroppableCards is empty nothing is
        /// reset, and ClosestDroppableCard keeps its previous value.
        /// </summary>
        public void GetClosestDroppableCardToCursor()
        {
            if (DroppableCards.Count > 0)
            {
                ClosestDroppableCard = -1;

                float dist = 0;
                float distX = 0;
                float distY = 0;
                sbyte distMode = 0;
                bool tableauDistFound = false;

                float clx = GenCurrent.Selection.CardGroup._vars.Pos.X;
                float cly = GenCurrent.Selection.CardGroup._vars.Pos.Y;

                // Four sample points at the corners of the held card, pulled in to 90% of its half
                // width and height. Points 0 and 1 use the smaller Y, 2 and 3 the larger; 0 and 2
                // use the smaller X, 1 and 3 the larger. Each point is tested against every
                // candidate.
                float[] plxs = new float[4];
                float[] plys = new float[4];

                plxs[0] = clx - _game._loadCards.CardWidth2 * 0.9f;
                plxs[2] = plxs[0];
                plxs[1] = clx + _game._loadCards.CardWidth2 * 0.9f;
                plxs[3] = plxs[1];
                plys[0] = cly - _game._loadCards.CardHeight2 * 0.9f;
                plys[1] = plys[0];
                plys[2] = cly + _game._loadCards.CardHeight2 * 0.9f;
                plys[3] = plys[2];

                for (int i = 0; i < DroppableCards.Count; i++)
                {
                    GenPlayableCard pcard = DroppableCards[i];
                    if (pcard.GroupP != null && pcard.CardP != null)
                    {
                        if (!pcard.IsSpace)
                        {
                            // Clears any marking left on this candidate by earlier calls;
                            // DoMoveMouse re-marks only the winner.
                            pcard.CardP._selected = false;
                        }

                        for (int p = 0; p < 4; p++)
                        {
                            // A space never counts as a card hit. When a corner misses the card,
                            // the group's area test is tried and returns a screen point in scx and
                            // scy.
                            bool isInsideCard =
                                pcard.IsSpace ? false : pcard.CardP.IsPointInside(plxs[p], plys[p]);

                            bool isAreaInside = false;
                            float scx = 0;
                            float scy = 0;

                            if (!isInsideCard)
                            {
                                isAreaInside = pcard.GroupP.IsScreenPointInsideGroupArea(
                                    plxs[p], plys[p], clx, cly, out scx, out scy, true);
                            }

                            if (isInsideCard || isAreaInside)
                            {
                                float curDist = 0;
                                float curDistX = 0;
                                float curDistY = 0;
                                sbyte curDistMode = -1;

                                // A card hit is measured from the corner to the card's centre
                                // (group position plus the card's fixed offset) and compared by
                                // straight-line distance (mode 0).
                                if (isInsideCard)
                                {
                                    if (pcard.GroupP != null)
                                    {
                                        curDistX = Engine.Math.Fabs(
                                            pcard.GroupP._vars.Pos.X + pcard.CardP._fixedPos.X - plxs[p]);
                                        curDistY = Engine.Math.Fabs(
                                            pcard.GroupP._vars.Pos.Y + pcard.CardP._fixedPos.Y - plys[p]);
                                    }
                                    else
                                    {
                                        curDistX = Engine.Math.Fabs(pcard.CardP._fixedPos.X - plxs[p]);
                                        curDistY = Engine.Math.Fabs(pcard.CardP._fixedPos.Y - plys[p]);
                                    }

                                    curDistMode = 0;
                                }
                                else if (isAreaInside)
                                {
                                    // An area hit is measured from the held card's centre to the
                                    // returned point. Vertical groups are compared on X only (mode
                                    // 1), horizontal groups on Y only (mode 2), and other
                                    // alignments by straight-line distance.
                                    curDistX = Engine.Math.Fabs(scx - clx);
                                    curDistY = Engine.Math.Fabs(scy - cly);

                                    if (pcard.GroupP.AlignmentIsVertical())
                                    {
                                        curDistMode = 1;
                                    }
                                    else if (pcard.GroupP.AlignmentIsHorizontal())
                                    {
                                        curDistMode = 2;
                                    }
                                    else
                                    {
                                        curDistMode = 0;
                                    }
                                }

                                curDist = (float)System.Math.Sqrt((curDistX * curDistX) + (curDistY * curDistY));

                                // Makes the pile the selection came from a worse target: half a
                                // card width is added for vertical piles, half a card height for
                                // horizontal ones. Example: CardWidth 100 adds 50, so a
                                // neighbouring pile wins unless it is clearly farther away.
                                if (pcard.GroupType + pcard.GroupNum == SelectedPlace)
                                {
                                    float gTolerence = 0.5f;

                                    if (pcard.GroupP.AlignmentIsVertical())
                                    {
                                        curDistX += _game._loadCards.CardWidth * gTolerence;
                                        curDist += _game._loadCards.CardWidth * gTolerence;
                                    }
                                    if (pcard.GroupP.AlignmentIsHorizontal())
                                    {
                                        curDistY += _game._loadCards.CardHeight * gTolerence;
                                        curDist += _game._loadCards.CardHeight * gTolerence;
                                    }
                                }

                                if (DoingQuickMove != 0 && pcard.DropIsSameAsPickup)
                                {
                                    // we should try to never drop on the same spot we picked up.
                                    float changeBack = _game._loadCards.CardHeight * 3;
                                    curDistX += changeBack;
                                    curDistY += changeBack;
                                    curDist += changeBack;
                                }

                                // The first hit is always taken. After that, a candidate replaces
                                // the best only if it is closer on the measure of the current
                                // best's mode. Once a mode-0 target has been chosen, later mode-1
                                // and mode-2 area hits are ignored. Example: best is a vertical
                                // area with distX 40, and a card hit with curDistX 30 replaces it
                                // whatever its straight-line distance.
                                if (curDistMode >= 0)
                                {
                                    if (!tableauDistFound || curDistMode == 0)
                                    {
                                        if (ClosestDroppableCard < 0 || (distMode == 0 && curDist < dist) ||
                                           (distMode == 1 && curDistX < distX) || (distMode == 2 && curDistY < distY))
                                        {
                                            ClosestDroppableCard = i;
                                            ClosestDroppableCardIsGroup = pcard.IsSpace;
                                            dist = curDist;
                                            distX = curDistX;
                                            distY = curDistY;
                                            distMode = curDistMode;
                                            if (curDistMode == 0) { tableauDistFound = true; }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inclusive axis-aligned test using half card extents. cx and cy are relative to the group
        /// when one is given, otherwise absolute.
        /// </summary>
        public bool IsPointInsideCard(float px, float py, CardGroup group, float cx, float cy)
        {
            if (group != null)
            {
                cx += group._vars.Pos.X;
                cy += group._vars.Pos.Y;
            }

            if (px >= cx - _game._loadCards.CardWidth2 &&
                px <= cx + _game._loadCards.CardWidth2 &&
                py >= cy - _game._loadCards.CardHeight2 &&
                py <= cy + _game._loadCards.CardHeight2)
            { 
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tests CursorPos against a card-sized rectangle centred on the card's actual position, or
        /// on the group's position when no card is given. Both null is logged and gives false.
        /// </summary>
        public bool IsCursorInsideCard(CardGroup group, Card card)
        {
            if (group == null && card == null)
            {
                Log.ErrorBadParameters();
                return false;
            }

            Vector3 pos;

            if (card != null)
            {
                pos = card.GetActualPos();
            }
            else
            {
                pos = group.GetPos();
            }

            float cx = pos.X;
            float cy = pos.Y;

            if (CursorPos.X >= cx - _game._loadCards.CardWidth2 &&
                CursorPos.X <= cx + _game._loadCards.CardWidth2 &&
                CursorPos.Y >= cy - _game._loadCards.CardHeight2 &&
                CursorPos.Y <= cy + _game._loadCards.CardHeight2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Central press handler. In order it tries the mobile tap-release quick move and resets
        /// drag tracking. Presses made during an animation are queued. It then remaps the button
        /// for some games and runs quick moves on right-button down. Otherwise it resolves the
        /// place under the pointer and hands off to CurrentUpdateSelectionFromMousePress.
        /// </summary>
        public bool MouseButtonPressed(sbyte button, bool down, bool fromQuick,
            bool fromTapEnd = false, bool fromQueue = false, object mpress = null,
            bool internalCall = false)
        {
            if (!_game.GetAnimPlayer().IsPlaying())
            {
                // try to quick move if possible just by releasing the tap
                if (DoesCurGameUseTapForQuickMove() && button == GEN_MOUSE_LEFT &&
                    !fromQuick && !InputIsAnimOn() && !down && GenCurrent.Selection.HasCards() &&
                    Platform.IsMobile() && fromTapEnd)
                {
                    // Releasing a tap while holding cards, in a game that uses tap for quick move,
                    // cancels the selection and sends a synthetic right down and up with
                    // internalCall set. The down press attempts the quick move and sets
                    // genDidQuickMove on success. The up press's result is returned.
                    UndoSelection();
                    _game.GetAnim().DontPlayNextAnimSound(1);
                    genDidQuickMove = false;
                    MouseButtonPressed(GEN_MOUSE_RIGHT, true, false, false, false, null, true);
                    bool qresult = MouseButtonPressed(GEN_MOUSE_RIGHT, false, false, false, false, null, true);

                    if (!genDidQuickMove)
                    {
                        _game.GetAnim().DoesntWantNextSound(true);
                        genDidQuickMove = false;
                    }

                    RefreshCardOutlineIfOn();

                    return qresult;
                }
            }
            
            // Reset so the next mobile MoveMouse only records a position instead of treating the
            // jump from an old touch as drag distance.
            genLastMousePos.X = -1000f;
            genLastMousePos.Y = -1000f;

            // Selection size before the press; sound is played later only when the size has
            // changed.
            int origNumCards = GenCurrent.Selection.CardGroup._vars.NumCards;

            // genLeftButtonDown is 1 while the left button is held and 0 once released. It is -1
            // for other buttons and for quick-move presses. MoveMouse slides the selection only
            // when it is 1.
            if (!fromQuick && button == GEN_MOUSE_LEFT)
            {
                if (down)
                {
                    genLeftButtonDown = 1;
                }
                else
                {
                    genLeftButtonDown = 0;
                }
            }
            else
            {
                genLeftButtonDown = -1;
            }

            // During an animation, ordinary presses are recorded in place in giQueue up to
            // GEN_INPUT_QUEUE_MAX_ENTRIES, and later ones are dropped. A quick-move press clears
            // the queue instead. Either way the press is not acted on now.
            if (InputIsAnimOn())
            {
                if (!fromQuick)
                {
                    if (giQueueSize < GEN_INPUT_QUEUE_MAX_ENTRIES)
                    {
                        ref InputQueueEntry entry = ref giQueue[giQueueSize];

                        entry.Time = _program._currentTime;
                        entry.MousePos = MousePos;
                        entry.Button = button;
                        entry.Down = down;
                        entry.FromTapEnd = fromTapEnd;

                        giQueueSize++;
                    }
                }
                else
                {
                    giQueueSize = 0;
                }

                return false;
            }

            // Past the animation gate the queue is emptied, which is why InputTick saves and
            // restores the size around its calls.
            giQueueSize = 0;

            if (!GenCurrent.InitOk)
            {
                return false;
            }

            bool butUp;
            if (!down)
            {
                butUp = true;
            }
            else
            {
                butUp = false;
            }

            // On left press down, Golf, Tri Peaks and Black Hole always treat the press as a quick
            // move. Sir Tommy does so only when pressing a tableau pile. Releases keep the left
            // button.
            if (!fromQuick && button == GEN_MOUSE_LEFT)
            {
                if (down)
                {
                    if (CurrentGame == GG_GOLF || CurrentGame == GG_TRI_PEAKS || CurrentGame == GG_BLACK_HOLE)
                    {
                        button = GEN_MOUSE_RIGHT;
                    }
                    else if (CurrentGame == GG_SIR_TOMMY &&
                        GetSelectedPlace(butUp) && SelectedPlace >= GP_TABLEAU &&
                        SelectedPlace < GP_TABLEAU + GenCurrent.Tableaus.NumGroups)
                    {
                        button = GEN_MOUSE_RIGHT;
                    }
                }
            }

            bool checkForNoMove = false;
            // These games are always handled as left-button selection, which also overrides the
            // remap above, so presses never quick move in them. checkForNoMove asks
            // CurrentUpdateSelectionFromMousePress to run DoNoQuickMoveDoneCheck when a release
            // fails.
            if (CurrentGame == GG_ACES_UP || CurrentGame == GG_BARONESS || CurrentGame == GG_GAPS ||
                CurrentGame == GG_POKER_SQUARE || CurrentGame == GG_POKER_SHUFFLE || CurrentGameIsPyramidAOrB() ||
                CurrentGame == GG_GIZA || CurrentGame == GG_TUTS_TOMB || CurrentGame == GG_ACCORDION ||
                CurrentGame == GG_SPIRAL || CurrentGame == GG_MONTE_CARLO || CurrentGame == GG_CLOCK ||
                CurrentGame == GG_FOURTEEN_OUT)
            {
                button = GEN_MOUSE_LEFT;
                checkForNoMove = true;
            }

            if (button == GEN_MOUSE_RIGHT)
            {
                // In Sir Tommy a right press on the deck is ignored.
                if (CurrentGame == GG_SIR_TOMMY && GetSelectedPlace(butUp) && SelectedPlace == GP_DECK)
                {
                    return false;
                }
            }

            if (button == GEN_MOUSE_RIGHT)
            {
                // right click == QuickMove

                if (!_game.GetAnimPlayer().IsPlaying())
                { 
                    // While the anim player is playing, SelectedPlace is not recomputed and keeps
                    // its previous value.
                    GetSelectedPlace(butUp); 
                }

                if (SelectedPlace < 0)
                {
                    return false;
                }

                // Quick moves happen only on press down. Autoplay is turned off while moves are
                // attempted and turned back on afterwards.
                if (down)
                {
                    short sgroup = 0;
                    bool doneAddingToHiddenZone = false;

                    genCanAutoplay = false;

                    // Spider-type games look for a preferred target. The loop stops at the first
                    // other tableau whose top card is the same suit and one rank higher; otherwise
                    // it remembers the first pile that is one rank higher in any suit. Example:
                    // pressing 7♠ with 8♥ on pile 1 and 8♠ on pile 3 picks pile 1 first, then pile
                    // 3 replaces it.
                    if (CurrentGame == GG_COLEOPTER || CurrentGame == GG_SIMPLE_SIMON ||
                        CurrentGame == GG_SIMON_JESTER || CurrentGame == GG_SPIDER ||
                        CurrentGame == GG_SPIDER_3_SUITS || CurrentGame == GG_SPIDER_2_SUITS ||
                        CurrentGame == GG_SPIDER_1_SUIT || CurrentGame == GG_SPIDER_TRAP ||
                        CurrentGame == GG_SPIDER_TRIPLE_DECK || CurrentGame == GG_SPIDERETTE ||
                        CurrentGame == GG_SPIDERETTE_3_SUITS || CurrentGame == GG_SPIDERETTE_2_SUITS ||
                        CurrentGame == GG_SPIDERETTE_1_SUIT ||
                        CurrentGame == GG_SPIDERS_CROSSING || CurrentGame == GG_SPIDERS_CROSSING_TD)
                    {
                        bool isSameSuitButtonFound = false;
                        bool isAnyRuleButtonFound = false;
                        short doubleClickGroup = -1;
                        short doubleClickCardNum = -1;
                        bool okayToPeform = true;

                        if (GetUnderCursor(out short groupNum, out short cardNum, butUp) &&
                            groupNum >= GP_TABLEAU &&
                            groupNum <= GP_TABLEAU + GenCurrent.Tableaus.NumGroups)
                        {
                            CardGroup group = GenCurrent.Tableaus[groupNum - GP_TABLEAU];
                            if (cardNum >= 0 && cardNum < group._vars.NumCards)
                            {
                                // In Simple Simon and Simon Jester the pressed card and every card
                                // below it must share a suit. Example: ♣9, ♣8, ♦7 pressed at ♣9
                                // fails, so only the final targetless QuickMove is tried.
                                if (CurrentGame == GG_SIMPLE_SIMON || CurrentGame == GG_SIMON_JESTER)
                                {
                                    if (cardNum < group._vars.NumCards - 1)
                                    {
                                        Suit suit = group.GetCard(cardNum).GetSuit();
                                        for (int i = cardNum + 1; i < group._vars.NumCards; i++)
                                        {
                                            if (group.GetCard(i).GetSuit() != suit)
                                            {
                                                okayToPeform = false;
                                                i = group._vars.NumCards;
                                            }
                                        }
                                    }
                                }

                                Card curCard = group.GetCard(cardNum);
                                for (short i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                                {
                                    if (i != groupNum - GP_TABLEAU)
                                    {
                                        Card card = GenCurrent.Tableaus[i].GetTopCard();

                                        if (card != null)
                                        {
                                            if (curCard._suit == card._suit && curCard._rank == card._rank - 1)
                                            {
                                                isSameSuitButtonFound = true;
                                                doubleClickGroup = GP_TABLEAU;
                                                doubleClickCardNum = i;

                                                i = (short)GenCurrent.Tableaus.NumGroups;
                                            }
                                            else if (curCard._rank == card._rank - 1)
                                            {
                                                if (!isSameSuitButtonFound && !isAnyRuleButtonFound)
                                                {
                                                    doubleClickGroup = GP_TABLEAU;
                                                    doubleClickCardNum = i;

                                                }
                                                isAnyRuleButtonFound = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // In Coleopter a press on the deck targets the deck itself and skips the
                        // tableau rules below.
                        if (!isSameSuitButtonFound && CurrentGame == GG_COLEOPTER && groupNum == GP_DECK)
                        {
                            isSameSuitButtonFound = true;
                            isAnyRuleButtonFound = true;
                            doubleClickGroup = GP_DECK;
                            doubleClickCardNum = -1;
                        }

                        if (okayToPeform && sgroup == 0 && !isSameSuitButtonFound)
                        {
                            if (CurrentGame == GG_SPIDERS_CROSSING || CurrentGame == GG_SPIDERS_CROSSING_TD || CurrentGame == GG_SPIDER_TRAP)
                            {
                                // for this game, there is a 3rd place to check, and that's the cells.
                                // If the card to add is from the cells, then puting it on the same suit is more important,
                                // otherwise, we won't be able to un-cell the other card, and we'll have the same number of cards.

                                if (groupNum >= GP_CELL && groupNum <= GP_CELL + GenCurrent.Cells.NumGroups &&
                                    cardNum >= 0 && cardNum < GenCurrent.Cells[groupNum - GP_CELL]._vars.NumCards)
                                {
                                    Card curCard = GenCurrent.Cells[groupNum - GP_CELL].GetCard(cardNum);
                                    for (short i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                                    {
                                        Card card = GenCurrent.Tableaus[i].GetTopCard();
                                        if (card != null)
                                        {
                                            if (curCard._suit == card._suit && curCard._rank == card._rank - 1)
                                            {
                                                isSameSuitButtonFound = true;
                                                doubleClickGroup = GP_TABLEAU;
                                                doubleClickCardNum = i;

                                                i = (short)GenCurrent.Tableaus.NumGroups;
                                            }
                                            else if (curCard._rank == card._rank - 1)
                                            {
                                                isAnyRuleButtonFound = true;
                                                if (!isSameSuitButtonFound && !isAnyRuleButtonFound)
                                                {
                                                    doubleClickGroup = GP_TABLEAU;
                                                    doubleClickCardNum = i;

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // QuickMove is tried with rules loosened step by step, each step only
                        // while nothing has moved. The steps are same suit with spaces not filled,
                        // then any suit, then no space rule, then no preferred target when the
                        // suit run failed. SelDropRule is left as any suit with no space rule
                        // afterwards.
                        ref SelectionRule tempRule = ref GenCurrent.Vars.SelDropRule;

                        tempRule.TableauRule = GS_SAME_SUIT_DOWN;
                        tempRule.TableauSpaceRule = GS_SPACE_NOT_FILLED;
                        if (okayToPeform && sgroup == 0 && isSameSuitButtonFound)
                        {
                            sgroup = QuickMove(doubleClickGroup, doubleClickCardNum, out doneAddingToHiddenZone);
                        }

                        tempRule.TableauRule = GS_ANY_SUIT_DOWN;
                        tempRule.TableauSpaceRule = GS_SPACE_NOT_FILLED;
                        if (okayToPeform && sgroup == 0 && isAnyRuleButtonFound)
                        { 
                            sgroup = QuickMove(doubleClickGroup, doubleClickCardNum, out doneAddingToHiddenZone); 
                        }

                        tempRule.TableauSpaceRule = GS_NO_RULE;
                        if (sgroup == 0)
                        {
                            sgroup = QuickMove(doubleClickGroup, doubleClickCardNum, out doneAddingToHiddenZone);
                        }

                        if (sgroup == 0 && !okayToPeform)
                        {
                            sgroup = QuickMove(-1, -1, out doneAddingToHiddenZone);
                        }
                    }
                    else if (CurrentGame == GG_CURDS_AND_WHEY || CurrentGame == GG_CURDS_AND_WHEY_EASIER)
                    {
                        // Curds and Whey first tries same-suit moves without filling spaces. It
                        // then restores the game's own rules and retries with them if nothing
                        // moved.
                        ref SelectionRule tempRule = ref GenCurrent.Vars.SelDropRule;
                        short oldTableauRule = tempRule.TableauRule;
                        short oldTableauSpaceRule = tempRule.TableauSpaceRule;

                        tempRule.TableauRule = GS_SAME_SUIT_DOWN;
                        tempRule.TableauSpaceRule = GS_SPACE_NOT_FILLED;
                        sgroup = QuickMove(-1, -1, out doneAddingToHiddenZone);

                        tempRule.TableauRule = oldTableauRule;
                        tempRule.TableauSpaceRule = oldTableauSpaceRule;

                        if (sgroup == 0)
                        {
                            sgroup = QuickMove(-1, -1, out doneAddingToHiddenZone);
                        }

                    }
                    else
                    {
                        sgroup = QuickMove(-1, -1, out doneAddingToHiddenZone);
                    }

                    genCanAutoplay= true;

                    // A non-zero sgroup means a quick move was found. It is animated and recorded
                    // for undo, pickupable cards and highlights are recomputed, and
                    // genDidQuickMove is set for the tap-release path.
                    if (sgroup != 0)
                    {
                        AnimateQuickMove(sgroup, doneAddingToHiddenZone);
                        AddCurrentLayoutToUndoList();
                        
                        CalcPickupableCards();
                        ClearAllHighlightedCards();
                        ClosestDroppableCard = -1;

                        genDidQuickMove = true;
                    }

                    // no quick move allowed when mouse button is released!
                    return false;
                }
            }

            // Release uses butUp, so GetSelectedPlace resolves a drop against ClosestDroppableCard
            // instead of what is under the pointer.
            if (!_game.GetAnimPlayer().IsPlaying()) 
            { 
                GetSelectedPlace(butUp); 
            }
            else if (fromQuick)
            {
                // don't allow any other input when a quick move is happening
                GetSelectedPlace(butUp);
            }

            // Pressing or releasing over nothing returns any held cards. A drop sound plays only
            // if that changed the selection size.
            if (SelectedPlace < 0)
            {
                if (!fromQuick && GenCurrent.Selection.HasCards())
                {
                    UndoSelection();
                    if (_game.GetUserOptions().Sounds.CardSoundsOn && !fromQuick &&
                        GenCurrent.Selection.CardGroup._vars.NumCards != origNumCards)
                    {
                        _game.GetSound().Play(_game.GetAnim().GetCardDropSound());
                    }
                }

                return false;
            }

            if (CurrentUpdateSelectionFromMousePress(button, down, fromQuick, origNumCards, checkForNoMove, mpress))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A right button on anything but the waste cancels the selection and returns false.
        /// Otherwise the game's SelectionFunc decides. On success the move is completed through
        /// MoveDone, with a pickup sound if cards are now held or a drop sound if the selection
        /// emptied. Sound plays only when the card count changed and DoesntWantNextSound(true) is
        /// false.
        /// </summary>
        public bool CurrentUpdateSelectionFromMousePress(
            sbyte button, bool down, bool fromQuick, int origNumCards, bool checkForNoMove = false, object mpress = null)
        {
            if (button == GEN_MOUSE_RIGHT && SelectedPlace != GP_WASTE)
            {
                if (GenCurrent.Selection.HasCards())
                {
                    UndoSelection();
                }

                return false;
            }
            else
            {
                if (GenProc.SelectionFunc != null)
                {
                    if (!fromQuick)
                    {
                        CardsOutlineSelectionAboutToStart();
                    }

                    if (GenProc.SelectionFunc(button, down, 0))
                    {
                        // mpress comes from the anim player's recorded press; a mismatch with the
                        // place resolved now is only logged.
                        if (mpress != null)
                        {
                            AnimPlayer.MousePress rmp = (AnimPlayer.MousePress)mpress;
                            if (rmp.SelectedPlace != SelectedPlace || rmp.SelectedCardNum != SelectedCardNum)
                            {
                                Log.Error(rmp.SelectedPlace + ", " + rmp.SelectedCardNum + " != " + SelectedPlace + ", " + SelectedCardNum);
                            }
                        }

                        if (!fromQuick)
                        {
                            MoveDone(true);

                            if (_game.GetUserOptions().Sounds.CardSoundsOn && !fromQuick &&
                                GenCurrent.Selection.CardGroup._vars.NumCards != origNumCards &&
                                !_game.GetAnim().DoesntWantNextSound(true))
                            {
                                if (GenCurrent.Selection.HasCards())
                                {
                                    _game.GetSound().Play(_game.GetAnim().GetCardPickupSound());
                                }
                                else
                                {
                                    _game.GetSound().Play(_game.GetAnim().GetCardDropSound());
                                }
                            }
                        }

                        return true;
                    }
                    else
                    {
                        // no success
                        if (!down && checkForNoMove)
                        {
                            DoNoQuickMoveDoneCheck(true);
                        }
                    }
                }

                if (!fromQuick)
                {
                    // NumUnusedMoves is kept across UndoSelection so a rejected press leaves it
                    // unchanged.
                    int numUnusedMoves = GenCurrent.Vars.NumUnusedMoves;

                    UndoSelection();

                    GenCurrent.Vars.NumUnusedMoves = numUnusedMoves;
                }

                return false;
            }
        }

        /// <summary>
        /// Mobile double tap is ignored when the game is over or cards are held. Otherwise it sends
        /// the card under the cursor to the foundations. If that fails and no pickupable card is
        /// near the cursor, the menu and stats bar are shown. Returns true only after a foundation
        /// move; always false on desktop.
        /// </summary>
        public bool MouseButtonDoubleClicked()
        {
            if (Platform.IsMobile())
            {
                if (GenCurrent.GameOver)
                {
                    return false;
                }

                if (GenCurrent.Selection.HasCards())
                {
                    return false;
                }

                if (MoveCardUnderCursorToFoundationsIfPossible())
                {
                    return true;
                }

                if (!GetClosestPickupableCardToCursor(true))
                {
                    _game.GetViewport().ShowMenuAndStatsbar(1);
                }
            }

            return false;
        }

        /// <summary>
        /// Sets SelectedPlace as group type plus group number, and SelectedCardNum, with both -1
        /// when nothing is found. A drop with a chosen target uses that target directly, with card
        /// number -1 for a space. Anything else falls back to the hit test under the cursor.
        /// </summary>
        public bool GetSelectedPlace(bool dropping = false)
        {
            SelectedPlace = -1;
            SelectedCardNum = -1;
            bool ret = true;

            if (dropping && ClosestDroppableCard >= 0)
            {
                GenPlayableCard pcard = DroppableCards[ClosestDroppableCard];
                SelectedPlace = (short)(pcard.GroupType + pcard.GroupNum);
                if (ClosestDroppableCardIsGroup)
                {
                    SelectedCardNum = -1;
                }
                else
                {
                    SelectedCardNum = pcard.CardNum;
                }

                return true;
            }

            // for a drop, if we don't have a valid card index, we want to return nothing selected
            // since we arent dropping on a card/group.
            ret = GetUnderCursor(out SelectedPlace, out SelectedCardNum, dropping);
            if (!ret)
            {
                ret = false;
            }

            // On a mobile pickup, sets MoveMouse's slide budget to how far SelectionOffY exceeds
            // addY (1 on tablets, -4 otherwise), with a minimum of 3. Example: phone with
            // SelectionOffY 10 gives 14; SelectionOffY -6 gives 0, raised to 3. The added and
            // render amounts restart at 0.
            if (Platform.IsMobile() && !dropping)
            {
                float addY;

                if (Platform.IsTablet())
                {
                    addY = 1;
                }
                else
                {
                    addY = -4;
                }
                if (SelectionOffY > addY)
                {
                    genAdjustSelY = SelectionOffY - addY;
                }
                else
                {
                    genAdjustSelY = 0;
                }

                if (genAdjustSelY < 3)
                {
                    genAdjustSelY = 3;
                }

                genStartAdjustSelY = genAdjustSelY;
                genAdjustSelYAdded = 0;
                genAdjustSelRenderAmt.X = 0;
                genAdjustSelRenderAmt.Y = 0;
            }

            return ret;
        }
    }
}

/*
 * Builds the card-move animations for a solitaire game and runs their timing, sounds, finish
 * callbacks and the bookkeeping after a move. Each Setup method checks group indices and card
 * counts against the current game state in _genCurrent. It then either queues a single
 * group-to-group move on the card engine, or opens a batch with Begin, adds every card with its
 * own target slot, and closes the batch with End. Nearly every Setup path then calls
 * SetAnimationSounds, which installs the per-card sound callbacks and stamps the last action time.
 * Tick can hold the engine back for a short start delay, and OnEndOrCancelCB does the end-of-move
 * bookkeeping once the engine is idle. SoundPlay decides for each card whether to play a sound,
 * suppress it, or replace it with a foundation sound or effect.
 */
using System;
using CardsCore;
using Engine;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;

namespace Solitaire.Core
{
    /// <summary>
    /// Wraps the card engine's animation slot 0 for the solitaire rules generator. Callers queue a
    /// move with one Setup method and can attach finish and post-finish callbacks through
    /// SetFinishCB and SetPostFinishCB.
    /// </summary>
    public class Anim
    {

        // Support

        internal Anim(SolGame gameP)
        {
            // Caches the game, the rules generator, the generator's current state and the card
            // engine, asserting that each exists. _genCurrent is read once, here, and every later
            // Setup method reads group counts through it.
            _game = gameP;
            Log.Assert(_game != null, "No game.");
            _gen = gameP.GetGen();
            Log.Assert(_gen != null, "No gen.");
			_genCurrent = _gen.GenCurrent;
            _cards = gameP.GetCards();
            Log.Assert(_cards != null, "No cards.");
            ChangeCamera = false;
            _soundsOn = true;
            // Multiplier applied to the speed of moves that end on a foundation, for example a
            // requested speed of 0.4 becomes 0.52.
            _fndSpeedMult = 1.3f;
            _setStartTime = 0;
            _startTime = null;
            _numSoundsNotToPlay = 0;
            _finishCb = null;
            _postFinishCb = null;
        }


        /// <summary>
        /// Sets the animation speed, registers OnEndOrCancelCB with the card engine, cancels any
        /// running animation and resets the sound-suppression counter, so no skip request from an
        /// earlier game survives.
        /// </summary>
        public void Init()
        {
            UpdateSpeed();
            _game.GetCards().RegisterOnEndOrCancelCB(OnEndOrCancelCB);
            Cancel();
            _numSoundsNotToPlay = 0;
        }

        public void UpdateSpeed()
        {
            // Stops when GetOptions(true) yields null. Otherwise it resets the options to their
            // default animation speed and hands the options' AnimSpeed variable to the card
            // engine.
            if (_game.GetOptions(true) == null)
                return;

            _game.GetOptions(false).SetDefaultAnimationSpeed();
            _game.GetCards().AnimRegisterOverallSpeedVariable(_game.GetOptions(false).AnimSpeed);
        }

        /// <summary>
        /// Lets SoundPlay play sounds again after TurnOffSounds.
        /// </summary>
        public void TurnOnSounds()
        {
            _soundsOn = true;
        }


        /// <summary>
        /// Makes SoundPlay return at once for every card until TurnOnSounds is called.
        /// </summary>
        public void TurnOffSounds()
        {
            _soundsOn = false;
        }


        /// <summary>
        /// Called by the card engine when an animation ends or is cancelled. animNum is not used.
        /// </summary>
        public void OnEndOrCancelCB(int animNum)
        {
            // Returns while any animation is still running, so the bookkeeping below runs only
            // once the engine has gone idle.
            if (_game.GetCards().AnimIsOn())
                return;

            // Clears both callbacks first so they cannot carry over to the next queued animation.
            // It then reports the move as done, drops the camera switch, and recalculates the
            // score before the set of pickupable cards.
            SetFinishCB(null);
            SetPostFinishCB(null);
            _gen.MoveDone(false);
            ChangeCamera = false;
            _game.GetScores().CalcCurGameScore();
            _gen.CalcPickupableCards();
        }


        /// <summary>
        /// Forces the current animation to its end. AnimEnd receives true unless the game is
        /// quitting, and the score and pickupable cards are recalculated so they match the finished
        /// positions.
        /// </summary>
        public void End(bool quit)
        {
            _gen.CheckOk();
            _game.GetCards().AnimEnd(!quit);
            _game.GetScores().CalcCurGameScore();
            _gen.CalcPickupableCards();
        }

        
        /// <summary>
        /// Cancels the engine's animation without the rules check and recalculation that End
        /// performs.
        /// </summary>
        public void Cancel()
        {
            _game.GetCards().AnimCancel();
        }

        // Animation

        public void Tick()
        {
            // The anim player is ticked on every frame, even while the card animation is held back
            // by the start delay below.
            _game.GetAnimPlayer().Tick(true);
            // Start delay set up by WaitABitBeforeStarting. With _setStartTime at 3, each of the
            // next three ticks moves _startTime to 0.2 s from now and returns. Later ticks return
            // until that time has passed, then clear it, so the cards start about 0.2 s after the
            // third delayed tick.
            if (_startTime != null || _setStartTime != 0)
            {
                if (_setStartTime > 0)
                {
                    _startTime = System.DateTime.Now.AddSeconds(0.2);
                    --_setStartTime;
                    return;
                }
                else
                {
                    if (_startTime == null || System.DateTime.Now < (System.DateTime)_startTime)
                        return;

                    _startTime = null;
                }
            }
            // The game-over animation is ticked only after any start delay has passed, together
            // with the cards.
            _game.GetCards().AnimTick();
            _game.GetAnimGameOver().Tick();
        }

        /// <summary>
        /// The anim player is drawn with the camera view as it stands. Only the card animation is
        /// drawn under view 11, and view -1 is set again afterwards.
        /// </summary>
        public void Render()
        {
            _game.GetAnimPlayer().Render();
            if (ChangeCamera)
                _game.GetCameras().SetView(11);
            _game.GetCards().AnimRender();
            if (ChangeCamera)
                _game.GetCameras().SetView(-1);
        }

        /// <summary>
        /// True while the card engine reports any animation running.
        /// </summary>
        public bool IsOn()
        {
            return _game.GetCards().AnimIsOn();
        }


        /// <summary>
        /// SetupFromDeal stores 1 in slot 0's UserData1 for a new-game deal and 0 otherwise. The
        /// result is therefore true only while a new-game deal animation is running.
        /// </summary>
        public bool IsNewDealOn()
        {
            if (_game.GetCards().AnimIsOn() == true && _game.GetCards()._anims[0].UserData1 != 0)
                return true;

            return false;
        }


        /// <summary>
        /// Adapts the engine's finish callback, which takes an animation number, to the generator's
        /// GEN_PROC_CB, which is invoked with three zeros. The score is recalculated before the
        /// callback runs, and again after it when one is set.
        /// </summary>
        public void ConvertFinishCB(int animNum)
        {
            // Have to give the finish a chance to set up stuff already set by the finish
            // - if it sets something, it will set it again
            _game.GetScores().CalcCurGameScore();
            if (_finishCb == null)
                return;
            _finishCb.Invoke(0, 0, 0);
            _game.GetScores().CalcCurGameScore();
        }


        /// <summary>
        /// Passing null clears _finishCb but leaves ConvertFinishCB installed on slot 0. A finished
        /// animation therefore still triggers the score recalculation in ConvertFinishCB.
        /// </summary>
        public void SetFinishCB(GenClass.GEN_PROC_CB proc)
        {
            if (proc == null)
            {
                _finishCb = null;
                _game.GetCards()._anims[0].FinishedCb = ConvertFinishCB;
                return;
            }

            // Logs when slot 0 already holds a finish callback, then overwrites it anyway.
            if (_game.GetCards()._anims[0].FinishedCb != null)
                Log.Error("Callback already specified - overwriting");

            _finishCb = proc;
            _game.GetCards()._anims[0].FinishedCb = ConvertFinishCB;
        }


        /// <summary>
        /// Unlike SetFinishCB, passing null here removes the engine's post-finish callback
        /// entirely, so nothing runs after the animation.
        /// </summary>
        public void SetPostFinishCB(GenClass.GEN_PROC_CB proc)
        {
            if (proc == null)
            {
                _postFinishCb = null;
                _game.GetCards()._anims[0].PostFinishedCb = null;
                return;
            }

            if (_game.GetCards()._anims[0].PostFinishedCb != null)
                Log.Error("Callback already specified - overwriting");

            _postFinishCb = proc;
            _game.GetCards()._anims[0].PostFinishedCb = ConvertPostFinishCB;
        }

        /// <summary>
        /// Invokes the stored post-finish procedure with three zeros, and does nothing if it has
        /// been cleared.
        /// </summary>
        private void ConvertPostFinishCB(int animNum)
        {
            _postFinishCb?.Invoke(0, 0, 0);
        }


        /// <summary>
        /// Asks the card engine directly rather than checking _postFinishCb.
        /// </summary>
        public bool IsPostFinishCBSetup()
        {
            return _game.GetCards().AnimIsPostFinishedCBSetup();
        }


        // Deal from Gen

        public void SetupFromDeal(bool newGame = false)
        {
            // Base deal speed is 0.25 on mobile and 0.35 elsewhere. A non-zero Deal.Speed scales
            // it, so Deal.Speed 2 on desktop gives 0.7.
            float normalSpeed;
            if (Platform.IsMobile())
                normalSpeed = 0.25f;
            else
                normalSpeed = 0.35f;

            // Nothing is animated when the current game failed to initialise.
            if (_genCurrent.InitOk == false)
            {
                return;
            }

            if (_genCurrent.Deal.Speed != 0)
                normalSpeed *= _genCurrent.Deal.Speed;

            GenClass.Deal deal = _genCurrent.Deal;
            GenClass.Deck deck = _genCurrent.Deck;

            // A deal with no cards produces no animation and does not touch GenSave.
            if (deal.Cards.Length <= 0)
                return;

            // Copies GenCurrent into GenSave before the loop. The loop changes the deck and target
            // pile counts to work out each card's slot, and the copy back after the loop writes
            // the snapshot into GenCurrent again.
            _gen.GenCopy(_gen.GenSave, in _gen.GenCurrent, true, true);
            // Begin
            if (_cards.AnimMoveCardsBetweenGroupsBegin(deal.Cards.Length, 1, normalSpeed, null) == false)
            {
                return;
            }

            // Add cards

            for (int i = 0; i < deal.Cards.Length; i++)
            {
                // The source is always the deck's current top index. The count drops after each
                // added card, so a 52-card deck hands out slots 51, 50, 49 and so on.
                int location = deck._vars.NumCards - 1;
                bool faceUp = deal.Cards[i].FaceUp;
                // Place codes encode the target group as a base plus an index: 10 for foundations,
                // 100 for cells, 200 for tableaus, 300 for fans, 600 for reserves, and exactly 500
                // for the waste. For example, 203 means tableau 3. A code is tested against these
                // ranges in the order written.
                if (deal.Place[i] >= 200 && deal.Place[i] < 200 + _genCurrent.Tableaus.NumGroups)
                {
                    CardGroup cg = _genCurrent.Tableaus[deal.Place[i] - 200];
                    // NumCards++ passes the pile's current size as the target slot and then grows
                    // the pile. Two cards dealt to an empty pile land at slots 0 and 1.
                    _cards.AnimMoveCardsBetweenGroupsAddCard(deck, location, (CardsCore.CardGroup)cg, cg._vars.NumCards++, faceUp);
                    --deck._vars.NumCards;
                }
                else if (deal.Place[i] >= 300 && deal.Place[i] < 300 + _genCurrent.Fans.NumGroups)
                {
                    CardGroup cg = _genCurrent.Fans[deal.Place[i] - 300];
                    _cards.AnimMoveCardsBetweenGroupsAddCard(deck, location, (CardsCore.CardGroup)cg, cg._vars.NumCards++, faceUp);
                    --deck._vars.NumCards;
                }
                else if (deal.Place[i] >= 600 && deal.Place[i] < 600 + _genCurrent.Reserves.NumGroups)
                {
                    CardGroup cg = _genCurrent.Reserves[deal.Place[i] - 600];
                    _cards.AnimMoveCardsBetweenGroupsAddCard(deck, location, (CardsCore.CardGroup)cg, cg._vars.NumCards++, faceUp);
                    --deck._vars.NumCards;
                }
                else if (deal.Place[i] >= 100 && deal.Place[i] < 100 + _genCurrent.Cells.NumGroups)
                {
                    CardGroup cg = _genCurrent.Cells[deal.Place[i] - 100];
                    _cards.AnimMoveCardsBetweenGroupsAddCard(deck, location, (CardsCore.CardGroup)cg, cg._vars.NumCards++, faceUp);
                    --deck._vars.NumCards;
                }
                else if (deal.Place[i] == 500)
                {
                    GenClass.Waste wc = _genCurrent.Waste;
                    _cards.AnimMoveCardsBetweenGroupsAddCard(deck, location, (CardsCore.CardGroup)wc, wc._vars.NumCards++, faceUp);
                    --deck._vars.NumCards;
                }
                else if (deal.Place[i] >= 10 && deal.Place[i] < 10 + _genCurrent.Foundations.NumGroups)
                {
                    CardGroup cg = _genCurrent.Foundations[deal.Place[i] - 10];
                    _cards.AnimMoveCardsBetweenGroupsAddCard(deck, location, (CardsCore.CardGroup)cg, cg._vars.NumCards++, faceUp);
                    --deck._vars.NumCards;
                }
                else
                {
                    // An unknown code is logged and its card skipped. The deck count is not
                    // decreased, so the next card is taken from the same deck slot.
                    Log.Error("Unknown deal place: " + deal.Place[i].ToString());
                }
            }

            // Change the last cards to face up or down
            if (deal.Type == GenClass.DealType.LastCardsFaceUp || deal.Type == GenClass.DealType.Klondike)
                for (int g = 0; g < _genCurrent.Tableaus.NumGroups; g++)
                {
                    // -1 means no card in this deal goes to tableau g, and that tableau is left as
                    // it is.
                    int last = -1;
                    for (int m = 0; m < _game.GetCards()._anims[0].NumCards; m++)       // For each tableau, keep the last card number registered, which will be the last card of this pile after the dealing is finished
                    {
                        if (_game.GetCards()._anims[0].Cards[m].ToGroup == _genCurrent.Tableaus[g])
                            last = m;
                    }
                    if (last >= 0)
                    {
                        _game.GetCards()._anims[0].Cards[last].ToCard._faceUp = true;

                        if (deal.Type == GenClass.DealType.LastCardsFaceUp)
                            _game.GetCards()._anims[0].Cards[last].Speed = 0.5f;
                    }
                }

            // Copies GenSave back into GenCurrent, so the counts changed in the loop above are
            // replaced by the snapshot taken before it.
            _gen.GenCopy(_gen.GenCurrent, in _gen.GenSave, true, true);
            // End
            if (_cards.AnimMoveCardsBetweenGroupsEnd(true) == false)
            {
                return;
            }

            SetAnimationSounds(true);
            // Marks new-game deals so that IsNewDealOn can tell them apart from other deals.
            _game.GetCards()._anims[0].UserData1 = newGame ? 1 : 0;
        }

        // New Anim - MoveNCardsFromDeckToWaste

        public void SetupMoveNCardsFromDeckToWaste(int numCards, float speed)
        {

            // Logs and stops when the deck holds fewer than numCards cards.
            GenClass.Deck deck = _genCurrent.Deck;
            if (deck._vars.NumCards < numCards)
            {
                Log.Error("Not enough cards in deck");
                return;
            }

            bool faceUp;
            // New waste cards take the face state of the waste's card 0, so they match what is
            // already there. An empty waste gets face-up cards.
            if (_genCurrent.Waste.GetNumCards() > 0)
                faceUp = ((GenClass.Waste)_genCurrent.Waste).GetCard(0).GetFaceUp();
            else
                faceUp = true;
            // The second argument, 1, moves the cards one at a time rather than as one unit, in
            // the same way as the moveAsUnit switch elsewhere. The third argument is the animation
            // type, here 0.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, (CardsCore.CardGroup)deck, (CardsCore.CardGroup)_genCurrent.Waste, faceUp, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromTableauToFoundation

        public void SetupMoveNCardsFromTableauToFoundation(int numCards, int tabNum, int fndNum, float speed, bool foundationFaceUp = true)
        {
            // Rejects out-of-range tableau or foundation indices, and rejects a tableau with fewer
            // cards than requested.
            if (tabNum < 0 || tabNum >= _genCurrent.Tableaus.NumGroups || fndNum < 0 || fndNum >= _genCurrent.Foundations.NumGroups
                || _genCurrent.Tableaus[tabNum]._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            // A 13-card move uses an overload that starts at index NumCards - 13. A 20-card
            // tableau therefore moves cards 7 to 19. That move uses a fixed speed of 0.2 and
            // ignores the speed parameter. Every other count uses speed times _fndSpeedMult.
            if (numCards == 13)         // Moving a sequence to foundation
                _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, true, 1, _genCurrent.Tableaus[tabNum], _genCurrent.Foundations[fndNum], _genCurrent.Tableaus[tabNum]._vars.NumCards - numCards, foundationFaceUp, 0.2f, null);
            else                        // Normal card to foundation
                _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Tableaus[tabNum], _genCurrent.Foundations[fndNum], foundationFaceUp, speed * _fndSpeedMult, null);

            SetAnimationSounds(false);
        }


        // New Anim - MoveNCardsFromTableauToCell

        public void SetupMoveCardFromTableauToCell(int tabNum, int cellNum, float speed)
        {
            // Exactly one card, the tableau's top card, moves to the cell, and it always lands
            // face up.
            if (tabNum < 0 || tabNum >= _genCurrent.Tableaus.NumGroups || cellNum < 0 || cellNum >= _genCurrent.Cells.NumGroups
                || _genCurrent.Tableaus[tabNum]._vars.NumCards < 1)
            {
                Log.Error("Parameter Error");
                return;
            }
            _cards.AnimMoveCardsFromGroupToGroup(1, 1, 0, _genCurrent.Tableaus[tabNum], _genCurrent.Cells[cellNum], true, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromTableauToWaste

        public void SetupMoveCardFromTableauToWaste(int tabNum, float speed)
        {
            // Only checks that the tableau exists and is not empty, because just one card moves.
            if (tabNum < 0 || tabNum >= _genCurrent.Tableaus.NumGroups || _genCurrent.Tableaus[tabNum]._vars.NumCards < 1)
            {
                Log.Error("Parameter Error");
                return;
            }
            _cards.AnimMoveCardsFromGroupToGroup(1, 1, 0, _genCurrent.Tableaus[tabNum], _genCurrent.Waste, true, speed, null);      // Always face up

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromTableauToReserve

        public void SetupMoveNCardsFromTableauToReserve(int numCards, int tabNum, int resNum, float speed, bool moveAsUnit)
        {
            // The reserve must exist and the tableau must hold at least numCards cards.
            if (tabNum < 0 || tabNum >= _genCurrent.Tableaus.NumGroups || resNum < 0 || resNum >= _genCurrent.Reserves.NumGroups
                || (_genCurrent.Tableaus[tabNum]._vars.NumCards < numCards))
            {
                Log.Error("Parameter Error");
                return;
            }

            // With moveAsUnit, all numCards cards travel together as one unit. Otherwise they
            // travel one at a time.
            int actualNumCards = 1;
            if (moveAsUnit == true)
                actualNumCards = numCards;

            _cards.AnimMoveCardsFromGroupToGroup(numCards, actualNumCards, 0, _genCurrent.Tableaus[tabNum], _genCurrent.Reserves[resNum], true, speed, null);

            SetAnimationSounds(false);
        }



        // New Anim - MoveNCardsFromFanToFoundation

        public void SetupMoveNCardsFromFanToFoundation(int numCards, int fanNum, int fndNum, float speed, bool? toFaceUp = null)
        {
            // Fan and foundation indices must be in range, and the fan must hold at least numCards
            // cards.
            if (fanNum < 0 || fanNum >= _genCurrent.Fans.NumGroups || fndNum < 0 || fndNum >= _genCurrent.Foundations.NumGroups
                || _genCurrent.Fans[fanNum]._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            // toFaceUp is passed to the engine unchanged, null included. Foundation moves use the
            // foundation speed multiplier.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Fans[fanNum], _genCurrent.Foundations[fndNum], toFaceUp, speed * _fndSpeedMult, null);

            SetAnimationSounds(false);
        }
        // New Anim - MoveNCardsFromFanToCell

        public void SetupMoveACardFromFanToCell(int fanNum, int cellNum, float speed)
        {
            // Requires a valid fan and cell and a non-empty fan, because only one card moves.
            if (fanNum < 0 || fanNum >= _genCurrent.Fans.NumGroups || cellNum < 0 || cellNum >= _genCurrent.Cells.NumGroups
                || _genCurrent.Fans[fanNum]._vars.NumCards < 1)
            {
                Log.Error("Parameter Error");
                return;
            }
            // No face state is forced here: null goes to the engine.
            _cards.AnimMoveCardsFromGroupToGroup(1, 1, 0, _genCurrent.Fans[fanNum], _genCurrent.Cells[cellNum], null, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromFanToWaste

        public void SetupMoveACardFromFanToWaste(int fanNum, float speed)
        {
            // Requires a valid, non-empty fan, because just one card moves.
            if (fanNum < 0 || fanNum >= _genCurrent.Fans.NumGroups || _genCurrent.Fans[fanNum]._vars.NumCards < 1)
            {
                Log.Error("Parameter Error");
                return;
            }
            // As with the fan-to-cell move, the face state is left to the engine by passing null.
            _cards.AnimMoveCardsFromGroupToGroup(1, 1, 0, _genCurrent.Fans[fanNum], _genCurrent.Waste, null, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromCellToFoundation

        public void SetupMoveNCardsFromCellToFoundation(int numCards, int cellNum, int fndNum, float speed)
        {
            // The cell and foundation must exist, and the cell must hold at least numCards cards.
            if (cellNum < 0 || cellNum >= _genCurrent.Cells.NumGroups || fndNum < 0 || fndNum >= _genCurrent.Foundations.NumGroups
                || _genCurrent.Cells[cellNum]._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Uses the foundation speed multiplier and passes a null face state.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Cells[cellNum], _genCurrent.Foundations[fndNum], null, speed * _fndSpeedMult, null);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromCellToTableau

        public void SetupMoveNCardsFromCellToTableau(int numCards, int cellNum, int tabNum, float speed)
        {
            // The cell and tableau must exist, and the cell must hold at least numCards cards.
            if (cellNum < 0 || cellNum >= _genCurrent.Cells.NumGroups || tabNum < 0 || tabNum >= _genCurrent.Tableaus.NumGroups
                || _genCurrent.Cells[cellNum]._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }
            // Cards move one at a time, with the face state left to the engine.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Cells[cellNum], _genCurrent.Tableaus[tabNum], null, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromCellsToTableaus

        public void SetupMoveNCardsFromCellsToTableaus(int numCards, int cellNum, int tabNum, bool incCellNum, bool incTabNum, bool alignTabAndCellNum, float speed)
        {
            // Only the starting indices are checked, not the number of cards held in the cells.
            // Aligning tableaus with cells requires both to have the same number of groups.
            if (cellNum < 0 || cellNum >= _genCurrent.Cells.NumGroups || tabNum < 0 || tabNum >= _genCurrent.Tableaus.NumGroups
                || (alignTabAndCellNum && _genCurrent.Cells.NumGroups != _genCurrent.Tableaus.NumGroups))
            {
                Log.Error("Parameter Error");
                return;
            }

            // Working copy of each tableau's size. It grows as cards are queued, so several cards
            // sent to one tableau get consecutive slots without changing the real counts.
            int[] locations = new int[_genCurrent.Tableaus.NumGroups];
            for (int n = 0; n < _genCurrent.Tableaus.NumGroups; n++)
            {
                locations[n] = _genCurrent.Tableaus[n]._vars.NumCards;
            }

            _cards.AnimMoveCardsBetweenGroupsBegin(numCards, 1, speed, null);

            for (int i = 0; i < numCards; i++)
            {
                // Alignment overrides both the tabNum argument and incTabNum: each card goes to
                // the tableau with the same index as its cell.
                if (alignTabAndCellNum == true)
                    tabNum = cellNum;

                // Move a card from the cell to the tableau
                CardGroup cgCell = _genCurrent.Cells[cellNum];
                CardGroup cgTab = _genCurrent.Tableaus[tabNum];
                // The source is the cell's top index. The cell's count is not changed inside the
                // loop.
                _cards.AnimMoveCardsBetweenGroupsAddCard(cgCell, cgCell._vars.NumCards - 1, cgTab, locations[tabNum]++, true);

                // Move to the next tableau
                if (incTabNum == true)
                {
                    ++tabNum;
                    if (tabNum >= _genCurrent.Tableaus.NumGroups)
                        tabNum = 0;
                }
                // Move to the next cell with cards in it
                if (incCellNum == true)
                {
                    // Advances at least once, wrapping round past the last cell, and skips empty
                    // cells. count caps the search at NumGroups + 1 steps, so the loop also ends
                    // when every cell is empty. With 4 cells, starting at cell 3, with cell 0
                    // empty and cell 1 filled, it stops at cell 1.
                    int count = 0;
                    do
                    {
                        ++cellNum;
                        if (cellNum >= _genCurrent.Cells.NumGroups)
                            cellNum = 0;

                        ++count;
                    } while (_genCurrent.Cells[cellNum]._vars.NumCards == 0 && count <= _genCurrent.Cells.NumGroups);
                }
            }

            // Closes the batch so every queued card animates together.
            _cards.AnimMoveCardsBetweenGroupsEnd(true);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromCellToReserve

        public void SetupMoveNCardsFromCellToReserve(int numCards, int cellNum, int resNum, float speed)
        {
            if (cellNum < 0 || cellNum >= _genCurrent.Cells.NumGroups || resNum < 0 || resNum >= _genCurrent.Reserves.NumGroups
                || _genCurrent.Cells[cellNum]._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Cells[cellNum], _genCurrent.Reserves[resNum], null, speed, null);

            // Moves the cells' cards to the chosen reserve one at a time, with the face state left
            // to the engine.
            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromFoundationToTableau

        public void SetupMoveNCardsFromFoundationToTableau(int numCards, int fndNum, int tabNum, float speed)
        {
            // The foundation and tableau must exist, and the foundation must hold at least
            // numCards cards.
            if (fndNum < 0 || fndNum >= _genCurrent.Foundations.NumGroups || tabNum < 0 || tabNum >= _genCurrent.Tableaus.NumGroups
                || _genCurrent.Foundations[fndNum]._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }
            // Taking cards off a foundation uses the plain speed, not the foundation multiplier.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Foundations[fndNum], _genCurrent.Tableaus[tabNum], null, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - NewAnimMoveNCardsFromFoundationToFan

        public void SetupMoveNCardsFromFoundationToFan(int numCards, int fndNum, int fanNum, float speed)
        {
            // The foundation and fan must exist, and the foundation must hold at least numCards
            // cards.
            if (fndNum < 0 || fndNum >= _genCurrent.Foundations.NumGroups || fanNum < 0 || fanNum >= _genCurrent.Fans.NumGroups
                || _genCurrent.Foundations[fndNum]._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Foundations[fndNum], _genCurrent.Fans[fanNum], null, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - NewAnimMoveNCardsFromFoundationToReserve

        public void SetupMoveNCardsFromFoundationToReserve(int numCards, int fndNum, int reserveNum, float speed)
        {
            // The foundation and reserve must exist, and the foundation must hold at least
            // numCards cards.
            if (fndNum < 0 || fndNum >= _genCurrent.Foundations.NumGroups || reserveNum < 0 || reserveNum >= _genCurrent.Reserves.NumGroups
                || _genCurrent.Foundations[fndNum]._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Foundations[fndNum], _genCurrent.Reserves[reserveNum], null, speed, null);

            SetAnimationSounds(false);
        }


        // New Anim - NewAnimMoveNCardsFromFoundationToFoundation

        public void SetupMoveNCardsFromFoundationToFoundation(int numCards, int fndFromNum, int fndToNum, float speed)
        {
            // The two foundation indices may be equal. Only their ranges and the source count are
            // checked.
            if (fndFromNum < 0 || fndFromNum >= _genCurrent.Foundations.NumGroups || fndToNum < 0 || fndToNum >= _genCurrent.Foundations.NumGroups
                || _genCurrent.Foundations[fndFromNum]._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }
            // Uses the plain speed. SoundPlay treats a foundation-to-foundation move as an
            // ordinary move, not as a move onto a foundation.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Foundations[fndFromNum], _genCurrent.Foundations[fndToNum], null, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - NewAnimMoveNCardsFromWasteToFoundation

        public void SetupMoveNCardsFromWasteToFoundation(int numCards, int fndNum, float speed)
        {
            // The foundation must exist and the waste must hold at least numCards cards.
            if (fndNum < 0 || fndNum >= _genCurrent.Foundations.NumGroups || _genCurrent.Waste._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }
            // Moving onto a foundation, so the foundation speed multiplier applies.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Waste, _genCurrent.Foundations[fndNum], null, speed * _fndSpeedMult, null);

            SetAnimationSounds(false);
        }

        // New Anim - NewAnimMoveNCardsFromWasteToReserve

        public void SetupMoveNCardsFromWasteToReserve(int numCards, int resNum, float speed)
        {
            // The reserve must exist and the waste must hold at least numCards cards.
            if (resNum < 0 || resNum >= _genCurrent.Reserves.NumGroups || _genCurrent.Waste._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Waste, _genCurrent.Reserves[resNum], null, speed, null);

            SetAnimationSounds(false);
        }

        // NewAnimMoveNCardsFromDeckToFoundation

        public void SetupMoveNCardsFromDeckToFoundation(int numCards, int fndNum, float speed)
        {
            // The foundation must exist and the deck must hold at least numCards cards.
            if (fndNum < 0 || fndNum >= _genCurrent.Foundations.NumGroups || _genCurrent.Deck._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }
            // Deck cards always land face up on the foundation, at the foundation speed.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Deck, _genCurrent.Foundations[fndNum], true, speed * _fndSpeedMult, null);

            SetAnimationSounds(false);
        }

        // NewAnimMoveNCardsFromDeckToTableau

        public void SetupMoveNCardsFromDeckToTableau(int numCards, int tabNum, short incTabNum, float speed)
        {

            // An empty deck returns without logging. A request larger than the deck is cut down,
            // so asking for 10 with 6 left moves 6.
            GenClass.Deck deck = _genCurrent.Deck;
            if (deck._vars.NumCards < 1)
            {
                return;
            }
            else if (numCards > deck._vars.NumCards)
            {
                numCards = deck._vars.NumCards;
            }
            // After the clamp, this mainly validates tabNum.
            if (tabNum < 0 || tabNum >= _genCurrent.Tableaus.NumGroups || _genCurrent.Deck._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Per-tableau working sizes, increased as cards are queued, so that cards dealt to the
            // same tableau stack in order.
            int[] locations = new int[_genCurrent.Tableaus.NumGroups];
            for (int l = 0; l < _genCurrent.Tableaus.NumGroups; l++)
            {
                locations[l] = _genCurrent.Tableaus[l]._vars.NumCards;
            }
            _cards.AnimMoveCardsBetweenGroupsBegin(numCards, 1, speed, null);

            for (int i = 0; i < numCards; i++)
            {
                // The deck count is not changed during the loop, so i walks down from the top:
                // with 24 cards, i = 0 takes slot 23 and i = 1 takes slot 22.
                _cards.AnimMoveCardsBetweenGroupsAddCard(_genCurrent.Deck, _genCurrent.Deck._vars.NumCards - 1 - i, _genCurrent.Tableaus[tabNum], locations[tabNum]++, true);
                // 0 keeps every card on one tableau. 1 moves to the next tableau after each card,
                // wrapping round. A larger n moves on after every n cards, so n = 3 advances after
                // i = 2, 5 and 8. A negative n never matches and so never advances.
                switch (incTabNum)
                {
                    case 0:
                        break;

                    case 1:
                        ++tabNum;
                        if (tabNum >= _genCurrent.Tableaus.NumGroups)
                            tabNum = 0;
                        break;

                    default:
                        if (i % incTabNum == incTabNum - 1)
                        {
                            ++tabNum;
                            if (tabNum >= _genCurrent.Tableaus.NumGroups)
                                tabNum = 0;
                        }
                        break;
                }
            }

            // All queued cards are released as one batch. Nothing is recorded in GenSave here,
            // unlike in SetupFromDeal.
            _cards.AnimMoveCardsBetweenGroupsEnd(true);

            SetAnimationSounds(false);
        }

        // NewAnimMoveNCardsFromDeckToFan

        public void SetupMoveNCardsFromDeckToFan(int numCards, int fanNum, bool incFanNum, float speed)
        {
            // An empty deck returns silently, and the request is clamped to the cards the deck
            // holds.
            GenClass.Deck deck = _genCurrent.Deck;
            if (deck._vars.NumCards < 1)
                return;
            else if (numCards > deck._vars.NumCards)
                numCards = deck._vars.NumCards;

            // After the clamp, only the fan index can fail this check.
            if (fanNum < 0 || fanNum >= _genCurrent.Fans.NumGroups || _genCurrent.Deck._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Working fan sizes, grown per queued card so that repeated targets get consecutive
            // slots.
            int[] locations = new int[_genCurrent.Fans.NumGroups];
            for (int l = 0; l < _genCurrent.Fans.NumGroups; l++)
            {
                locations[l] = _genCurrent.Fans[l]._vars.NumCards;
            }
            _cards.AnimMoveCardsBetweenGroupsBegin(numCards, 1, speed, null);

            for (int i = 0; i < numCards; i++)
            {
                int loc = _genCurrent.Deck._vars.NumCards - 1 - i;
                _cards.AnimMoveCardsBetweenGroupsAddCard(_genCurrent.Deck, loc, _genCurrent.Fans[fanNum], locations[fanNum]++, true);
                // When incFanNum is set, each card goes to the next fan, wrapping from the last
                // fan back to fan 0.
                if (incFanNum == true)
                {
                    ++fanNum;
                    if (fanNum >= _genCurrent.Fans.NumGroups)
                        fanNum = 0;
                }
            }

            _cards.AnimMoveCardsBetweenGroupsEnd(true);

            SetAnimationSounds(false);
        }

        // NewAnimMoveNCardsFromDeckToReserve

        public void SetupMoveNCardsFromDeckToReserve(int numCards, int resNum, int incResNum, float speed)
        {

            // Works double power as Wastes as well
            GenClass.Deck deck = _genCurrent.Deck;
            // Same early return and clamp as the other deck moves, but only the reserve index is
            // checked afterwards.
            if (deck._vars.NumCards <= 0)
                return;
            else if (numCards > _genCurrent.Deck._vars.NumCards) 
                numCards = deck._vars.NumCards;

            if (resNum < 0 || resNum >= _genCurrent.Reserves.NumGroups)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Working reserve sizes, so several cards sent to one reserve stack in order.
            int[] locations = new int[_genCurrent.Reserves.NumGroups];
            for (int l = 0; l < _genCurrent.Reserves.NumGroups; l++)
            {
                locations[l] = _genCurrent.Reserves[l]._vars.NumCards;
            }
            _cards.AnimMoveCardsBetweenGroupsBegin(numCards, 1, speed, null);

            for (int i = 0; i < numCards; i++)
            {
                int loc = _genCurrent.Deck._vars.NumCards - 1 - i;
                _cards.AnimMoveCardsBetweenGroupsAddCard(_genCurrent.Deck, loc, _genCurrent.Reserves[resNum], locations[resNum]++, true);
                // incResNum follows the same rule as incTabNum in
                // SetupMoveNCardsFromDeckToTableau: 0 stays put, 1 advances each card, n advances
                // after every n cards.
                switch (incResNum)
                {
                    case 0:
                        break;

                    case 1:
                        ++resNum;
                        if (resNum >= _genCurrent.Reserves.NumGroups)
                            resNum = 0;
                        break;

                    default:
                        if (i % incResNum == incResNum - 1)
                        {
                            ++resNum;
                            if (resNum >= _genCurrent.Reserves.NumGroups)
                                resNum = 0;
                        }
                        break;
                }
            }

            _cards.AnimMoveCardsBetweenGroupsEnd(true);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromDeckToCell

        public void SetupMoveNCardsFromDeckToCells(int numCards, int cellNum, bool incCellNum, float speed)
        {
            // An empty deck returns without logging, and numCards is clamped to the deck size.
            GenClass.Deck deck = _genCurrent.Deck;
            if (deck._vars.NumCards < 1)
            {
                return;
            }
            else if (numCards > deck._vars.NumCards)
            {
                numCards = deck._vars.NumCards;
            }

            if (cellNum < 0 || cellNum >= _genCurrent.Cells.NumGroups || _genCurrent.Deck._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Working cell sizes, grown as cards are queued.
            int[] locations = new int[_genCurrent.Cells.NumGroups];
            for (int l = 0; l < _genCurrent.Cells.NumGroups; l++)
            {
                locations[l] = _genCurrent.Cells[l]._vars.NumCards;
            }
            _cards.AnimMoveCardsBetweenGroupsBegin(numCards, 1, speed, null);

            for (int i = 0; i < numCards; i++)
            {
                int loc = _genCurrent.Deck._vars.NumCards - 1 - i;
                _cards.AnimMoveCardsBetweenGroupsAddCard(_genCurrent.Deck, loc, _genCurrent.Cells[cellNum], locations[cellNum]++, true);
                // Spreads cards across the cells one per cell, wrapping round, when incCellNum is
                // set. Otherwise every card goes to the one cell.
                if (incCellNum == true)
                {
                    ++cellNum;
                    if (cellNum >= _genCurrent.Cells.NumGroups)
                        cellNum = 0;
                }
            }

            _cards.AnimMoveCardsBetweenGroupsEnd(true);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromReserveToFoundation

        public void SetupMoveNCardsFromReserveToFoundation(int numCards, int resNum, int fndNum, float speed)
        {
            // The reserve is fetched before the index check below.
            CardGroup cgReserve = _genCurrent.Reserves[resNum];

            if (resNum < 0 || resNum >= _genCurrent.Reserves.NumGroups || fndNum < 0 || fndNum >= _genCurrent.Foundations.NumGroups || cgReserve._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Reserve cards land face up on the foundation, at the foundation speed.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Reserves[resNum], _genCurrent.Foundations[fndNum], true, speed * _fndSpeedMult, null);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromReserveToTableau

        public void SetupMoveNCardsFromReserveToTableau(int numCards, int resNum, int tabNum, float speed, bool moveAsUnit = false)
        {
            CardGroup cgReserve = _genCurrent.Reserves[resNum];
            if (resNum < 0 || resNum >= _genCurrent.Reserves.NumGroups || tabNum < 0 || tabNum >= _genCurrent.Tableaus.NumGroups || cgReserve._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            // moveAsUnit sends all numCards cards as a single unit. The default sends them one by
            // one.
            int actualNumCards = 1;
            if (moveAsUnit == true)
                actualNumCards = numCards;

            // Face state null is passed on, so the engine decides how the cards land.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, actualNumCards, 0, _genCurrent.Reserves[resNum], _genCurrent.Tableaus[tabNum], null, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromReserveToFan

        public void SetupMoveNCardsFromReserveToFan(int numCards, int resNum, int fanNum, float speed)
        {
            CardGroup cgReserve = _genCurrent.Reserves[resNum];
            if (resNum < 0 || resNum >= _genCurrent.Reserves.NumGroups || fanNum < 0 || fanNum >= _genCurrent.Fans.NumGroups || cgReserve._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Reserve cards land face up in the fan and move one at a time.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Reserves[resNum], _genCurrent.Fans[fanNum], true, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromReserveToCell

        public void SetupMoveNCardsFromReserveToCell(int numCards, int resNum, int cellNum, float speed)
        {
            CardGroup cgReserve = _genCurrent.Reserves[resNum];
            if (resNum < 0 || resNum >= _genCurrent.Reserves.NumGroups || cellNum < 0 || cellNum >= _genCurrent.Cells.NumGroups || cgReserve._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Reserve cards land face up in the cell.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Reserves[resNum], _genCurrent.Cells[cellNum], true, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromReserveToReserve

        public void SetupMoveNCardsFromReserveToReserve(int numCards, int res1Num, int res2Num, float speed)
        {
            // Moving a reserve onto itself is refused, with its own message, before the range
            // checks.
            if (res1Num == res2Num)
            {
                Log.Error("Reserves are the same: " + res1Num);
                return;
            }
            CardGroup cgReserve = _genCurrent.Reserves[res1Num];
            if (res1Num < 0 || res1Num >= _genCurrent.Reserves.NumGroups || res2Num < 0 || res2Num >= _genCurrent.Reserves.NumGroups || cgReserve._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Cards land face up on the second reserve and move one at a time.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Reserves[res1Num], _genCurrent.Reserves[res2Num], true, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromReserveToWaste

        public void SetupMoveNCardsFromReserveToWaste(int numCards, int resNum, float speed)
        {
            CardGroup cgReserve = _genCurrent.Reserves[resNum];
            if (resNum < 0 || resNum >= _genCurrent.Reserves.NumGroups || cgReserve._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Reserve cards land face up on the waste.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Reserves[resNum], _genCurrent.Waste, true, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromWasteToTableau

        public void SetupMoveNCardsFromWasteToTableau(int numCards, int tabNum, float speed)
        {
            // The tableau must exist and the waste must hold at least numCards cards.
            if (tabNum < 0 || tabNum >= _genCurrent.Tableaus.NumGroups || _genCurrent.Waste._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Waste cards always land face up on the tableau.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Waste, _genCurrent.Tableaus[tabNum], true, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromWasteToFan

        public void SetupMoveNCardsFromWasteToFan(int numCards, int fanNum, float speed)
        {
            if (fanNum < 0 || fanNum >= _genCurrent.Fans.NumGroups || _genCurrent.Waste._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Waste cards always land face up in the fan.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Waste, _genCurrent.Fans[fanNum], true, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromWasteToDeck

        public void SetupMoveNCardsFromWasteToDeck(int numCards, bool moveAsUnit, float speed)
        {
            // Only the waste's card count is checked. The deck is not checked before GetCard is
            // called on it below.
            if (_genCurrent.Waste._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            int actualNumCards = 1;
            if (moveAsUnit == true)
                actualNumCards = numCards;

            sbyte animType = 1;         // Assume different sides of the card and cater for it, so that if it's all at once it doesn't flip over the extra card (which is less obvious if cards are being moved individually
            // When the waste's card 0 and the deck's card 0 already share a face state, type 0 is
            // used and no flip is animated.
            if (_genCurrent.Waste.GetCard(0)._faceUp == _genCurrent.Deck.GetCard(0, true)._faceUp)
                animType = 0;

            // Moved cards take the deck card's face state, so the returned cards match the deck.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, actualNumCards, animType, _genCurrent.Waste, _genCurrent.Deck, _genCurrent.Deck.GetCard(0, true)._faceUp, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromTableauToTableau

        public void SetupMoveNCardsFromTableauToTableau(int numCards, int fromTableau, int toTableau, float speed)
        {

            // Both tableau indices must be in range, and the source must hold at least numCards
            // cards.
            if (fromTableau < 0 || fromTableau >= _genCurrent.Tableaus.NumGroups || toTableau < 0 || toTableau >= _genCurrent.Tableaus.NumGroups
                || _genCurrent.Tableaus[fromTableau]._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Passing numCards as the unit size always moves the run as one block, face up.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, numCards, 0, _genCurrent.Tableaus[fromTableau], _genCurrent.Tableaus[toTableau], true, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromFanToFan

        public void SetupMoveNCardsFromFanToFan(int numCards, int fromFan, int toFan, float speed)
        {

            // Both fan indices must be in range, and the source fan must hold at least numCards
            // cards.
            if (fromFan < 0 || fromFan >= _genCurrent.Fans.NumGroups || toFan < 0 || toFan >= _genCurrent.Fans.NumGroups
                || _genCurrent.Fans[fromFan]._vars.NumCards < numCards)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Unlike tableau-to-tableau, fan cards move one at a time.
            _cards.AnimMoveCardsFromGroupToGroup(numCards, 1, 0, _genCurrent.Fans[fromFan], _genCurrent.Fans[toFan], true, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - TurnOverCardInTableau

        public void SetupTurnOverCardInTableau(int tabNum, float speed, bool origFaceUp = false)
        {
            // The tableau must exist and hold at least one card to turn.
            if (tabNum < 0 || tabNum >= _genCurrent.Tableaus.NumGroups || _genCurrent.Tableaus[tabNum]._vars.NumCards < 1)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Source and destination are the same group, so the card stays where it is and ends
            // with the face state opposite to origFaceUp. SoundPlay sees a same-place move and
            // plays a turn sound at the start.
            _cards.AnimMoveSingleCardFromGroupToGroup(_genCurrent.Tableaus[tabNum], _genCurrent.Tableaus[tabNum], !origFaceUp, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - TurnOverCardInFan

        public void SetupTurnOverCardInFan(int fanNum, float speed, bool origFaceUp = false)
        {
            // The fan must exist and hold at least one card.
            if (fanNum < 0 || fanNum >= _genCurrent.Fans.NumGroups || _genCurrent.Fans[fanNum]._vars.NumCards < 1)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Flips the fan's card in place to the face state opposite to origFaceUp.
            _cards.AnimMoveSingleCardFromGroupToGroup(_genCurrent.Fans[fanNum], _genCurrent.Fans[fanNum], !origFaceUp, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - TurnOverCardInReserve

        public void SetupTurnOverCardInReserve(int resNum, float speed, bool origFaceUp = false)
        {
            // The reserve must exist and hold at least one card.
            if (resNum < 0 || resNum >= _genCurrent.Reserves.NumGroups || _genCurrent.Reserves[resNum]._vars.NumCards < 1)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Flips the reserve's card in place to the face state opposite to origFaceUp.
            _cards.AnimMoveSingleCardFromGroupToGroup(_genCurrent.Reserves[resNum], _genCurrent.Reserves[resNum], !origFaceUp, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - SwapCardsInAGroup

        public void SetupSwapCardsInAGroup(CardsCore.CardGroup g, short card_1, short card_2, float speed)
        {
            // The group and both indices go straight to the engine without any checks here.
            _cards.AnimSwapTwoCardsInAGroup(g, card_1, card_2, speed, null);

            SetAnimationSounds(false);
        }


        // Moving Back To Deck

        public void SetupMoveAllCardsToDeck(int numAtATime, float speed)
        {
            // Do this in case deck wasn't up to full size (which it should be) to avoid problems
            if (_gen.GenCurrent.Deck.GetMaxNumCards() != _gen.GenCurrent.Vars.TotalCards)
                _gen.GenCurrent.Deck.SetMaxCards(_gen.GenCurrent.Vars.TotalCards);

            // Reaching this with a game that does not want cards returned is logged as an internal
            // error. Callers are expected to check WantToMoveCardsToDeck first.
            if (WantToMoveCardsToDeck() == false)
            {
                Log.ErrorInternalError();
                return;
            }

            // Picks the group that holds the cards at game end for the current game: reserve 0,
            // the tableaus, the waste, or the foundations by default. Each choice scales the given
            // speed differently.
            if (_gen.CurrentGame == _gen.GG_BARONESS || _gen.CurrentGame == _gen.GG_MEMORY || _gen.CurrentGame == _gen.GG_MEMORY_2 || _gen.CurrentGame == _gen.GG_MONTE_CARLO)
            {
                SetupMoveAllCardsFromReserveToDeck(0, speed * 4);		// There is one Reserve with all the cards in it
            }
            else if (_gen.CurrentGame == _gen.GG_GAPS || _gen.CurrentGame == _gen.GG_CURDS_AND_WHEY || _gen.CurrentGame == _gen.GG_CURDS_AND_WHEY_EASIER
                    || _gen.CurrentGame == _gen.GG_SIMPLE_SIMON || _gen.CurrentGame == _gen.GG_SIMON_JESTER || _gen.CurrentGame == _gen.GG_SPIRAL || _gen.CurrentGame == _gen.GG_ACCORDION)	// A lot faster as later games there will be a lot of cards in the tableau
            {
                SetupMoveAllCardsFromTableausToDeck(speed / 2);
            }
            else if (_gen.CurrentGame == _gen.GG_TRI_PEAKS)
            {
                SetupMoveAllCardsFromWasteToDeck(speed * 4);
            }
            else
            {
                SetupMoveAllCardsFromFoundationsToDeck(speed);
            }
        }

        /// <summary>
        /// Returns false only for the two poker games. Every other game returns true.
        /// </summary>
        public bool WantToMoveCardsToDeck()
        {
            if (_gen.CurrentGame == _gen.GG_POKER_SHUFFLE || _gen.CurrentGame == _gen.GG_POKER_SQUARE)
                return false;

            return true;
        }

        // New Anim - MoveNCardsFromRFoundationsToDeck

        public void SetupMoveAllCardsFromFoundationsToDeck(float speed)
        {
            // Totals the foundation cards so one batch can hold them all. Empty foundations are
            // logged and nothing is queued.
            int totalNum = 0;
            for (int i = 0; i < _genCurrent.Foundations.NumGroups; i++)
            {
                totalNum += _genCurrent.Foundations[i]._vars.NumCards;
            }
            if (totalNum == 0)
            {
                Log.Error("No cards to move.");
                return;
            }

            // Raises the deck's card limit when the foundations hold more than it allows.
            if (_genCurrent.Deck.GetMaxNumCards() < totalNum)    // Force the upper limit to work
                _genCurrent.Deck.SetMaxCards((short)totalNum);

            _cards.AnimMoveCardsBetweenGroupsBegin(totalNum, 1, speed, null);
            int added = 0;
            for (int fndNum = 0; fndNum < _genCurrent.Foundations.NumGroups; fndNum++)
            {
                CardGroup cg = _genCurrent.Foundations[fndNum];
                for (int c = 0; c < cg._vars.NumCards; c++)     // Have to move each card one at a time, as they are all on top of one another
                {
                    // Each foundation gives up its cards top first. They are placed at deck slots
                    // starting after the deck's current cards. From an empty deck, foundation 0
                    // with 13 cards fills slots 0 to 12 and foundation 1 starts at 13. Every card
                    // takes the face state of the deck's card 0.
                    _cards.AnimMoveCardsBetweenGroupsAddCard(cg, cg._vars.NumCards - 1 - c, _genCurrent.Deck, _genCurrent.Deck._vars.NumCards + added, _genCurrent.Deck.GetCard(0, true)._faceUp);
                    ++added;
                }
            }

            _cards.AnimMoveCardsBetweenGroupsEnd(true);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromTableausToDeck

        public void SetupMoveAllCardsFromTableausToDeck(float speed)
        {
            // Unlike the foundation version, there is no empty check and no increase of the deck
            // limit.
            int totalNum = 0;
            for (int i = 0; i < _genCurrent.Tableaus.NumGroups; i++)
            {
                totalNum += _genCurrent.Tableaus[i]._vars.NumCards;
            }

            _cards.AnimMoveCardsBetweenGroupsBegin(totalNum, 1, speed, null);
            int added = 0;
            for (int tabNum = 0; tabNum < _genCurrent.Tableaus.NumGroups; tabNum++)
            {
                CardsCore.CardGroup cg = _genCurrent.Tableaus[tabNum];
                for (int c = 0; c < cg._vars.NumCards; c++) // Have to move each card one at a time, as they are all on top of one another
                {
                    // Tableau cards go top first into consecutive deck slots after the existing
                    // deck cards, taking the deck card's face state.
                    _cards.AnimMoveCardsBetweenGroupsAddCard(cg, cg._vars.NumCards - 1 - c, _genCurrent.Deck, _genCurrent.Deck._vars.NumCards + added, _genCurrent.Deck.GetCard(0, true)._faceUp);
                    ++added;
                }
            }

            _cards.AnimMoveCardsBetweenGroupsEnd(true);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromFansToDeck

        public void SetupMoveAllCardsFromFansToDeck(float speed)
        {
            // Totals the fan cards for one batch. The deck limit is raised below when needed, but
            // an empty total is not rejected.
            int totalNum = 0;
            for (int i = 0; i < _genCurrent.Fans.NumGroups; i++)
            {
                totalNum += _genCurrent.Fans[i]._vars.NumCards;
            }

            if (_genCurrent.Deck.GetMaxNumCards() < totalNum)    // Force the upper limit to work
                _genCurrent.Deck.SetMaxCards((short)totalNum);

            _cards.AnimMoveCardsBetweenGroupsBegin(totalNum, 1, speed, null);
            int added = 0;
            for (int fanNum = 0; fanNum < _genCurrent.Fans.NumGroups; fanNum++)
            {
                CardsCore.CardGroup cg = _genCurrent.Fans[fanNum];
                for (int c = 0; c < cg._vars.NumCards; c++) // Have to move each card one at a time, as they are all on top of one another
                {
                    // Fan cards go top first into consecutive deck slots after the existing deck
                    // cards, taking the deck card's face state.
                    _cards.AnimMoveCardsBetweenGroupsAddCard(cg, cg._vars.NumCards - 1 - c, _genCurrent.Deck, _genCurrent.Deck._vars.NumCards + added, _genCurrent.Deck.GetCard(0, true)._faceUp);
                    ++added;
                }
            }

            _cards.AnimMoveCardsBetweenGroupsEnd(true);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromReserveToDeck

        public void SetupMoveAllCardsFromReserveToDeck(int resNum, float speed)
        {
            // The reserve is fetched before its index is checked.
            CardGroup cg = _genCurrent.Reserves[resNum];
            if (resNum < 0 || resNum >= _genCurrent.Reserves.NumGroups)
            {
                Log.Error("Parameter Error");
                return;
            }

            // Raises the deck limit to this reserve's count when it is lower.
            if (_genCurrent.Deck.GetMaxNumCards() < cg._vars.NumCards)       // Force the upper limit to work
                _genCurrent.Deck.SetMaxCards(cg._vars.NumCards);

            // The whole reserve moves with one engine call, one card at a time, taking the deck
            // card's face state.
            _cards.AnimMoveCardsFromGroupToGroup(cg._vars.NumCards, 1, 0, cg, (CardsCore.CardGroup)_genCurrent.Deck, _genCurrent.Deck.GetCard(0, true)._faceUp, speed, null);

            SetAnimationSounds(false);
        }

        // New Anim - MoveNCardsFromWasteToDeck

        public void SetupMoveAllCardsFromWasteToDeck(float speed)
        {
            // Moves the entire waste back to the deck in one call.
            GenClass.Waste waste = _genCurrent.Waste;

            // Raises the deck limit to the waste's count when it is lower.
            if (_genCurrent.Deck.GetMaxNumCards() < waste._vars.NumCards)       // Force the upper limit to work
                _genCurrent.Deck.SetMaxCards(waste._vars.NumCards);

            _cards.AnimMoveCardsFromGroupToGroup(waste._vars.NumCards, 1, 0, waste, (CardsCore.CardGroup)_genCurrent.Deck, _genCurrent.Deck.GetCard(0, true)._faceUp, speed, null);

            SetAnimationSounds(false);
        }

        // Sound Control

        public void SetAnimationSounds(bool fromDeal)
        {
            // The first callback is used for pickup and the second for drop, as the overload below
            // shows. Deals therefore sound a drop when a card lifts and a deal sound when it
            // lands, while other moves get pickup and drop sounds.
            if (fromDeal == true)
                _cards.AnimSetSoundsForAllCardsCB(GetCardDropSoundCB, GetCardDealSoundCB);
            else
                _cards.AnimSetSoundsForAllCardsCB(GetCardPickupSoundCB, GetCardDropSoundCB);

            // Every sound setup also stamps the time of the last action.
            UpdateLastActionTime();
        }

        /// <summary>
        /// null switches off that half of the card sounds. Both false gives silent cards, but the
        /// last action time is still stamped.
        /// </summary>
        public void SetAnimationSounds(bool pickupOn, bool dropOn)
        {
            if (pickupOn == true && dropOn == true)
                _cards.AnimSetSoundsForAllCardsCB(GetCardPickupSoundCB, GetCardDropSoundCB);
            else if (pickupOn == true)
                _cards.AnimSetSoundsForAllCardsCB(GetCardPickupSoundCB, null);
            else if (dropOn == true)
                _cards.AnimSetSoundsForAllCardsCB(null, GetCardDropSoundCB);
            else
                _cards.AnimSetSoundsForAllCardsCB(null, null);

            UpdateLastActionTime();
        }

        /// <summary>
        /// Copies the program's current time, so IsLastActionTimeSet reports true until
        /// ClearLastActionTime is called.
        /// </summary>
        private void UpdateLastActionTime()
        {
            _lastActionTime = _game._program._currentTime;
        }

        public void ClearLastActionTime()
        {
            _lastActionTime = null;
        }

        public bool IsLastActionTimeSet()
        {
            return _lastActionTime != null;
        }

        /// <summary>
        /// Adds an offset from Utilities.RandomNumber, given SolSound.NUM_DEALS, to the base DEAL
        /// sound, so that successive deals can vary.
        /// </summary>
        public int GetCardDealSound()
        {
            int offset = Utilities.RandomNumber(SolSound.NUM_DEALS);
            return SolSound.DEAL + offset;
        }
        /// <summary>
        /// Engine-shaped callback. The card and its number are ignored.
        /// </summary>
        public int GetCardDealSoundCB(in Cards.AnimCard ac, int cardNum)       // In case we want a different sound for different types of animation
        {
            return GetCardDealSound();
        }
        /// <summary>
        /// Base pickup sound plus an offset from Utilities.RandomNumber given NUM_CARD_PICKUPS.
        /// </summary>
        public int GetCardPickupSound()
        {
            int offset = Utilities.RandomNumber(SolSound.NUM_CARD_PICKUPS);
            return SolSound.CARD_PICKUP + offset;
        }
        /// <summary>
        /// Engine-shaped callback that ignores the card and its number.
        /// </summary>
        public int GetCardPickupSoundCB(in Cards.AnimCard ac, int cardNum)     // In case we want a different sound for different types of animation
        {
            return GetCardPickupSound();
        }
        /// <summary>
        /// Base drop sound plus an offset from Utilities.RandomNumber given NUM_CARD_DROPS.
        /// </summary>
        public int GetCardDropSound()
        {
            int offset = Utilities.RandomNumber(SolSound.NUM_CARD_DROPS);
            return SolSound.CARD_DROP + offset;
        }
        /// <summary>
        /// Engine-shaped callback that ignores the card and its number.
        /// </summary>
        public int GetCardDropSoundCB(in Cards.AnimCard ac, int cardNum)       // In case we want a different sound for different types of animation
        {
            return GetCardDropSound();
        }

        /// <summary>
        /// After any call to SetFinishCB, slot 0 holds ConvertFinishCB even when the procedure was
        /// cleared, so this returns true from then on.
        /// </summary>
        public bool IsFinishCBSetup()
        {
            if (_game.GetCards()._anims[0].FinishedCb != null)
                return true;

            return false;
        }


        /// <summary>
        /// Plays or suppresses the sound for one card. startAnim is true when the card starts
        /// moving and false when it arrives.
        /// </summary>
        public void SoundPlay(int soundNum, CardsCore.Cards.AnimType animType, Cards.AnimCard ac, bool startAnim)
        {
            if (_soundsOn == false)
            {
                return;
            }
            // A null card or a negative sound number is an internal error. No sound plays and no
            // suppression is consumed.
            if (ac == null || soundNum < 0)
            {
                Log.ErrorInternalError();
                return;
            }
            // Cards without a source group or with negative slot numbers are logged and stay
            // silent.
            if (ac.FromGroup == null || ac.FromNum < 0 || ac.ToNum < 0)
            {
                Log.Error("Invalid groups or cards. [" + ac.FromNum + ", " + ac.ToNum + "]");
                return;
            }
            if (startAnim == false)
            {

                // In these two games arrivals skip the foundation logic: a pending suppression is
                // used up, otherwise the given sound plays.
                if (_gen.CurrentGame == _gen.GG_ACES_UP || _gen.CurrentGame == _gen.GG_GOLF)
                {
                    if (_numSoundsNotToPlay > 0)
                    {
                        --_numSoundsNotToPlay;
                        return;
                    }
                    _game.GetSound().Play(soundNum);
                    return;
                }

                // Detects a card arriving on a foundation. The second loop then clears the flag
                // when the card came from a foundation, so foundation-to-foundation moves count as
                // plain moves.
                bool moveToFoundation = false;
                for (int i = 0; i < _genCurrent.Foundations.NumGroups; i++)
                {
                    if (ac.ToGroup != null && ac.ToGroup == _genCurrent.Foundations[i]) // Is it a foundation
                    {
                        moveToFoundation = true;
                    }
                }
                if (moveToFoundation == true)
                {
                    for (int i = 0; i < _genCurrent.Foundations.NumGroups; i++)
                    {
                        if (ac.FromGroup == _genCurrent.Foundations[i]) // Is it a foundation
                        {
                            moveToFoundation = false;
                        }
                    }
                }

                if (moveToFoundation == true)
                {
                    // The arrival sound is either the rank-based foundation sound or the given
                    // sound, chosen by the user's foundation-effect option. A pending suppression
                    // silences it and is used up instead.
                    if (_numSoundsNotToPlay <= 0)
                    {
                        if (_game.GetUserOptions(false).Misc.FoundationEffects == (int)GameDefines.FoundationEffectOptions.SoundsOnly
                            || _game.GetUserOptions(false).Misc.FoundationEffects == (int)GameDefines.FoundationEffectOptions.EffectsAndSoundsTogether)
                        {
                            _game.GetSound().PlayFoundationSound(ac.FromCard._rank);
                        }
                        else
                            _game.GetSound().Play(soundNum);
                    }
                    else
                        --_numSoundsNotToPlay;

                    // The visual effect is not affected by suppression: it runs whenever the
                    // option includes effects, even if the sound was skipped.
                    if (_game.GetUserOptions(false).Misc.FoundationEffects == (int)GameDefines.FoundationEffectOptions.EffectsOnly
                        || _game.GetUserOptions(false).Misc.FoundationEffects == (int)GameDefines.FoundationEffectOptions.EffectsAndSoundsTogether)
                    {
                        float me = (float)GameDefines.PICKUP_CARD_SCALE_UP_TOP_MULTIPLIER;
                        // The effect area is the card size scaled by the pickup scale-up
                        // multiplier, with a depth of 1.
                        Vector3 size = new Vector3(_game._loadCards.CardWidth * me, _game._loadCards.CardHeight * me, 1);

                        if (ac.ToGroup != null)
                        {
                            // The effect's position is the target group's position plus the card's
                            // fixed offset. Without a group, the card's fixed offset is used
                            // alone.
                            Vector3 fixedPos = new Vector3(ac.ToGroup._vars.Pos.X + ac.ToCard._fixedPos.X,
                                ac.ToGroup._vars.Pos.Y + ac.ToCard._fixedPos.Y, ac.ToGroup._vars.Pos.Z + ac.ToCard._fixedPos.Z);

                            _game.GetEffects().DoFoundation(fixedPos, size);
                        }
                        else
                        {
                            _game.GetEffects().DoFoundation(ac.ToCard._fixedPos, size);
                        }
                    }
                    // Foundation arrivals end here, so the general sound below never plays twice
                    // for them.
                    return;
                }
            }

            // Any other start or arrival uses up one pending suppression instead of sounding.
            if (_numSoundsNotToPlay > 0)
            {
                --_numSoundsNotToPlay;
                return;
            }
            // A card moved to its own slot is a turn-over: a random turn sound plays at the start
            // and nothing plays on arrival.
            if (ac.FromGroup == ac.ToGroup && ac.FromNum == ac.ToNum)  // Moving to the same place
            {
                if (startAnim == true)
                    _game.GetSound().Play(SolSound.TURN + Utilities.RandomNumber(SolSound.NUM_TURNS));

                return;
            }

            _game.GetSound().Play(soundNum);
        }

        /// <summary>
        /// Replaces the counter rather than adding to it. A value of 2 silences the next two sounds
        /// that reach a suppression check.
        /// </summary>
        public void DontPlayNextAnimSound(int numSoundsNotToPlay)
        {
            _numSoundsNotToPlay = numSoundsNotToPlay;
        }

        /// <summary>
        /// Reports whether a suppression is pending, using one up only when reduceNum is true.
        /// </summary>
        public bool DoesntWantNextSound(bool reduceNum)
        {
            if (_numSoundsNotToPlay > 0)
            {
                if (reduceNum == true)
                    --_numSoundsNotToPlay;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts the three-tick delay that Tick works through before the card animation runs.
        /// </summary>
        public void WaitABitBeforeStarting()
        {
            _setStartTime = 3;
        }

        // Private

        private SolGame _game;
        /// <summary>
        /// Rules generator. It owns GenCurrent and GenSave, and it receives MoveDone and the
        /// recalculation calls.
        /// </summary>
        private GenClass _gen;
        /// <summary>
        /// Current game state cached at construction. It holds the group counts that the Setup
        /// methods read.
        /// </summary>
        private GenClass.Gen _genCurrent;
        /// <summary>
        /// Card engine that runs animation slot 0.
        /// </summary>
        private CardsCore.Cards _cards;
        private bool _soundsOn;
        private float _fndSpeedMult;
        /// <summary>
        /// Ticks left in which Tick restarts the 0.2 s start delay. 0 means no delay is pending.
        /// </summary>
        private short _setStartTime;
        /// <summary>
        /// Time before which Tick holds the card animation back. null when no delay is waiting.
        /// </summary>
        private System.DateTime? _startTime;
        /// <summary>
        /// Number of upcoming card sounds to skip. SoundPlay and DoesntWantNextSound decrease it.
        /// </summary>
        private int _numSoundsNotToPlay;
        /// <summary>
        /// Procedure run by ConvertFinishCB when slot 0 finishes. OnEndOrCancelCB clears it.
        /// </summary>
        private GenClass.GEN_PROC_CB _finishCb;
        /// <summary>
        /// Procedure run by ConvertPostFinishCB after slot 0 finishes.
        /// </summary>
        private GenClass.GEN_PROC_CB _postFinishCb;
		/// <summary>
		/// When true, Render draws the cards under camera view 11. OnEndOrCancelCB resets it to
		/// false.
		/// </summary>
		public bool ChangeCamera;

		/// <summary>
		/// Included by Newtonsoft.Json serialization although it is private. It holds the program
		/// time of the last sound setup, or null once cleared.
		/// </summary>
		[JsonProperty]
        private double? _lastActionTime;


    }
}

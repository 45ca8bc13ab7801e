/*
 * Lays out the piles and sets the move rules and deals for a family of solitaire variants, chosen
 * by CurrentGame, and reads back the saved ongoing-games summary. The Setup methods that build a
 * layout clear the table, call SetAttrs, register deal, selection and autoplay callbacks, write
 * pickup and drop rules into GenCurrent.Vars, place each pile type and end with FinishedInit. The
 * engine later calls those callbacks. Deal callbacks fill GenCurrent.Deal.Place and FaceUp by card
 * index. Selection callbacks try the pile types in a fixed order and fall back to a deck click,
 * which starts an animation whose finish callback leads into autoplay.
 */
using System;
using CardsCore;
using BrasaRix.Cards.GUI;

namespace Solitaire.Core
{
    public partial class GenClass
    {
        /// <summary>
        /// Fills GenCurrent.Deal in row-major order. Card index i * columns + j goes to tableau j,
        /// so each pass of the outer loop deals one card across every column. The face-up flag
        /// comes from the row and the column. It returns true in every branch.
        /// </summary>
        public bool ScorpionSetupDeal(int v1, int v2, SByte checkOnly)
        {
            Deal deal = GenCurrent.Deal;

            if (CurrentGame == GG_THREE_BLIND_MICE)
            {
                // Three Blind Mice deals 5 rows of 10 columns, filling indices 0 to 49. Columns 7
                // to 9 have rows 0 to 2 face down. For example, index 27 (row 2, column 7) is face
                // down, while index 37 (row 3, column 7) is face up.
                for (int i = 0; i < 5; i++)
                {
                    for (int j = 0; j < 10; j++)
                    {
                        var gc = i * 10 + j;
                        deal.Place[gc] = GP_TABLEAU + j;
                        if (j >= 7 && i <= 2) // Face down
                        {
                            deal.Cards[gc].FaceUp = false;
                        }
                        else
                        {
                            deal.Cards[gc].FaceUp = true;
                        }
                    }
                }
            }
            else if (CurrentGame == GG_DOUBLE_SCORPION || CurrentGame == GG_DOUBLE_SCORPION_EASIER)
            {
                // Double Scorpion deals up to 11 rows of 10, stopping at index 104. The break only
                // leaves the inner loop, but it is first reached at row 10, column 4, which is the
                // last outer pass. So columns 0 to 3 get 11 cards and columns 4 to 9 get 10.
                for (int i = 0; i < 11; i++)
                {
                    for (int j = 0; j < 10; j++)
                    {
                        var gc = i * 10 + j;
                        if (gc >= 104)
                        {
                            break;
                        }

                        deal.Place[gc] = GP_TABLEAU + j;
                        // 11 - 7 is 4, so rows 0 to 3 of columns 0 to 4 are face down, which is 20
                        // cards. For example, index 34 (row 3, column 4) is down and index 35 (row
                        // 3, column 5) is up.
                        if (i < 11 - 7 && j < 5) // Face down
                        {
                            deal.Cards[gc].FaceUp = false;
                        }
                        else
                        {
                            deal.Cards[gc].FaceUp = true;
                        }
                    }
                }
            }
            else
            {
                // The remaining variants deal 7 rows of 7 columns into indices 0 to 48, using
                // index i * 7 + j.
                for (int i = 0; i < 7; i++)
                {
                    for (int j = 0; j < 7; j++)
                    {
                        var gc = i * 7 + j;
                        deal.Place[gc] = GP_TABLEAU + j;
                        // Scorpion II and its easier form turn down rows 0 to 2 of columns 0 to 2,
                        // which is 9 cards. For example, index 16 is row 2, column 2 and is face
                        // down.
                        if (CurrentGame == GG_SCORPION_II || CurrentGame == GG_SCORPION_II_EASIER)
                        {
                            if (j < 3 && i < 3) // Face down
                            {
                                deal.Cards[gc].FaceUp = false;
                            }
                            else
                            {
                                deal.Cards[gc].FaceUp = true;
                            }
                        }
                        else if (CurrentGame == GG_DOUBLE_SCORPION)
                        {
                            if (j < 3 && i < 3) // Face down
                            {
                                deal.Cards[gc].FaceUp = false;
                            }
                            else
                            {
                                deal.Cards[gc].FaceUp = true;
                            }
                        }
                        else if (j < 4 && i < 3) // Face down
                        {
                            deal.Cards[gc].FaceUp = false;
                        }
                        else
                        {
                            deal.Cards[gc].FaceUp = true;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the Spiders Crossing table in two shapes picked by CurrentGame. The TD variant
        /// has 11 cells, 11 tableaus and 12 foundations. The other variant has 9 cells, 9 tableaus
        /// and 8 foundations.
        /// </summary>
        public void SpidersCrossingSetup()
        {
            // Both rule sets are taken by ref, so the field assignments below write straight into
            // GenCurrent.Vars.
            ref var stdRule = ref GenCurrent.Vars.SelPickupRule;
            ref var dropRule = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY());

            Clear();

            if (CurrentGame == GG_SPIDERS_CROSSING_TD)
            {
                SetAttrs(156, 79, GenClass.DealType.LastCardsFaceUp, 1.0f);
            }
            else
            {
                SetAttrs(104, 68, GenClass.DealType.LastCardsFaceUp, 1.0f);
            }

            // The selection callback hands deck clicks on to SpidersCrossingMoveCardsPart2. The
            // autoplay callback sends each finished run on to
            // SpidersCrossingAfterMoveToFoundation.
            SetDealSetupFunc(SpidersCrossingDeal);
            SetSelectionFunc(SpidersCrossingSelection);
            SetAutoplayFunc(SpidersCrossingAutoplay);

            // Pickup takes same-suit descending runs from tableaus and one card from a cell. Drops
            // onto cells are disabled, so cells are filled only by the deck deal in
            // SpidersCrossingMoveCardsPart2. Tableaus accept any suit one rank down.
            stdRule.TableauRule = GS_SAME_SUIT_DOWN;
            stdRule.CellRule = GS_ONE_ONLY;

            dropRule.TableauRule = GS_ANY_SUIT_DOWN;
            dropRule.CellRule = GS_DISABLE;

            GenCurrent.Vars.TableauShowSpaces = true;

            if (CurrentGame == GG_SPIDERS_CROSSING_TD)
            {
                StdSetNCellsPosition(11, GGLX_CW(0), GTL.FndNearerTopY, GGLX_CW(1), 0.0f, true);
                StdSetNTableausPosition(11, GGLX_CW(0), GTL.TabNearerTopY, GGLX_CW(1), true, 114);

                // On a mobile portrait layout the deck and the foundation row sit at NearBottomY.
                // Each tableau's render limit is then set a tenth of a card height past that row.
                if (IsMobileLayout() && IsPortraitLayout())
                {
                    StdSetDeckPos(GTL.NearerLeftX, GTL.NearBottomY, 1, false);
                    StdSetNFoundationsPositionOverSpace(12, 13, GTL.NearerLeftX + _loadCards.CardWidth * 1.20f,
                        GTL.NearBottomY, GTL.NearerRightX, GTL.NearBottomY, true, 0, Cards.Rank.Zero);
                    for (var i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                    {
                        GenCurrent.Tableaus[i].SetMaxRenderY(GTL.NearBottomY + _loadCards.CardHeight * 0.10f);
                    }
                }
                else
                {
                    // Here the foundations are placed from Deck._vars.Pos, so StdSetDeckPos has to
                    // run first.
                    StdSetDeckPos(GTL.NearerLeftX, GTL.AtTopY, 1, false);
                    StdSetNFoundationsPositionOverSpace(12, 13, GenCurrent.Deck._vars.Pos.X,
                        GenCurrent.Deck._vars.Pos.Y - _loadCards.CardHeight * 1.20f, 0.0f, GTL.AtBottomY, false, 0, Cards.Rank.Zero);
                }
            }
            else
            {
                // The order of placement matters. The deck goes first because the cells take their
                // Y from it and the foundations start from its position. The tableaus then take
                // their X from Cells[0], so the cells must be placed before the tableaus.
                StdSetDeckPos(GTL.AtLeftX, GTL.FndNearerTopY, 1, false);

                if (IsMobileLayout())
                {
                    // The mobile and desktop layouts differ only in their card-width factors.
                    // Mobile uses a cell offset of 0.60 and spacings of 0.06 and 0.059; desktop
                    // uses 0.50, 0.02 and 0.019.
                    StdSetNCellsPosition(9, _loadCards.CardWidth * 0.60f, GenCurrent.Deck._vars.Pos.Y,
                        _loadCards.CardWidth * 0.06f, 0.0f, true);
                    StdSetNTableausPosition(9, GenCurrent.Cells[0]._vars.Pos.X, GTL.TabNearerTopY,
                        _loadCards.CardWidth * 0.059f, false, 78);
                    StdSetNFoundationsPositionOverSpace(8, 13, GenCurrent.Deck._vars.Pos.X,
                        GenCurrent.Deck._vars.Pos.Y - _loadCards.CardHeight * 1.20f, 0.0f, GTL.AtBottomY, false, 0, Cards.Rank.Zero);
                }
                else
                {
                    StdSetNCellsPosition(9, _loadCards.CardWidth * 0.50f,
                        GenCurrent.Deck._vars.Pos.Y, _loadCards.CardWidth * 0.02f, 0.0f, true);
                    StdSetNTableausPosition(9, GenCurrent.Cells[0]._vars.Pos.X,
                        GTL.TabNearerTopY, _loadCards.CardWidth * 0.019f, false, 78);
                    StdSetNFoundationsPositionOverSpace(8, 13,
                        GenCurrent.Deck._vars.Pos.X, GenCurrent.Deck._vars.Pos.Y - _loadCards.CardHeight * 1.20f,
                        0.0f, GTL.AtBottomY, false, 0, Cards.Rank.Zero);
                }
            }

            GenCurrent.Vars.DontSelectFoundations = true;

            FinishedInit();
        }

        /// <summary>
        /// Deals all but the last Cells.NumGroups cards face down, round-robin across the tableaus.
        /// It then puts those last cards face up, one per cell in order. If init failed, the deal
        /// is empty, or the deck holds fewer cards than the deal, it returns false and leaves the
        /// deal untouched.
        /// </summary>
        public bool SpidersCrossingDeal(int v1, int v2, SByte checkOnly)
        {
            Deal deal = GenCurrent.Deal;

            var group = 0;
            var d = GenCurrent.Deck;

            if (!GenCurrent.InitOk || deal.Cards.Length <= 0 || d._vars.NumCards < deal.Cards.Length)
            {
                return false;
            }

            // The group counter wraps at Tableaus.NumGroups, not at the cell count. For example,
            // with a 68-card deal, 9 cells and 9 tableaus, indices 0 to 58 go to tableaus 0, 1,
            // ..., 8, 0, and so on. Tableaus 0 to 4 then get 7 cards each and tableaus 5 to 8 get
            // 6.
            for (var i = 0; i < deal.Cards.Length - GenCurrent.Cells.NumGroups; i++)
            {
                deal.Place[i] = GP_TABLEAU + group;
                deal.Cards[i].FaceUp = false;
                group++;
                if (group >= GenCurrent.Tableaus.NumGroups)
                {
                    group = 0;
                }
            }

            for (var i = deal.Cards.Length - GenCurrent.Cells.NumGroups; i < deal.Cards.Length; i++)
            {
                // The cell index is the offset into the final block of cards. With 68 cards and 9
                // cells, index 59 goes to cell 0 and index 67 goes to cell 8.
                deal.Place[i] = GP_CELL + i - (deal.Cards.Length - GenCurrent.Cells.NumGroups);
                deal.Cards[i].FaceUp = true;
            }

            return true;
        }

        /// <summary>
        /// Tries the tableaus for pickup or drop first, then pickup from a cell, and only then a
        /// deck click. There is no cell drop, in line with the disabled cell drop rule. It returns
        /// true when one of these handled the click or started an animation.
        /// </summary>
        public bool SpidersCrossingSelection(SByte button, bool down, SByte checkOnly)
        {
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
            {
                return true;
            }

            if (StdSelectionPickup(button, down, checkOnly, GP_CELL))
            {
                return true;
            }

            // A deck click first sweeps every card still in the cells back to the tableaus. It
            // then refills the cells from the deck. The refill is set as the sweep animation's
            // finish callback, so it runs only after the sweep ends.
            if (GamesClickedOnDeck(button, down, checkOnly))
            {
                var numCardsInCells = 0;
                var firstGroupCell = -1;
                // Adds up the cards across all cells and remembers the first non-empty cell. For
                // example, if only cells 2 and 5 each hold a card, numCardsInCells is 2 and
                // firstGroupCell is 2.
                for (var i = 0; i < GenCurrent.Cells.NumGroups; i++)
                {
                    if (GenCurrent.Cells[i]._vars.NumCards > 0)
                    {
                        numCardsInCells += GenCurrent.Cells[i]._vars.NumCards;
                        if (firstGroupCell < 0)
                        {
                            firstGroupCell = i;
                        }
                    }
                }

                if (numCardsInCells > 0)
                {
                    _game.GetAnim().SetupMoveNCardsFromCellsToTableaus(numCardsInCells, firstGroupCell, firstGroupCell, true, true, true, 0.4f);
                    _game.GetAnim().SetFinishCB(SpidersCrossingMoveCardsPart2);
                    return true;
                }
                else
                {
                    // With empty cells and an empty deck there is nothing to do, so the click is
                    // reported as not handled.
                    if (GenCurrent.Deck._vars.NumCards <= 0)
                    {
                        return false;
                    }

                    // With empty cells there is no sweep, so the refill is called at once rather
                    // than as a callback.
                    return SpidersCrossingMoveCardsPart2(0, 0, checkOnly);
                }
            }

            return false;
        }

        /// <summary>
        /// Has the callback signature so it can serve both as an animation finish callback and as a
        /// direct call. With an empty deck it skips dealing and returns the result of autoplay.
        /// Otherwise it deals Cells.NumGroups cards from the deck to the cells and runs autoplay
        /// when that animation finishes.
        /// </summary>
        public bool SpidersCrossingMoveCardsPart2(int v1, int v2, SByte checkOnly)
        {
            if (GenCurrent.Deck._vars.NumCards <= 0)
            {
                return SpidersCrossingAutoplay(v1, v2, checkOnly);
            }

            _game.GetAnim().SetupMoveNCardsFromDeckToCells(GenCurrent.Cells.NumGroups, 0, true, 0.5f);
            _game.GetAnim().SetFinishCB(SpidersCrossingAutoplay);

            return true;
        }

        /// <summary>
        /// Looks in each tableau for a face-up, same-suit run from a King down to rank 1 that ends
        /// at the tableau's last card. When it finds one, it animates those 13 cards to the first
        /// empty foundation and stops. Only one run moves per call;
        /// SpidersCrossingAfterMoveToFoundation calls this again to find the next one. It returns
        /// false on every path.
        /// </summary>
        public bool SpidersCrossingAutoplay(int v1, int v2, SByte checkOnly)
        {
            // Passes itself to StdEnsureLastCardInTableTurnedUp. When that call returns false,
            // this method returns false without scanning.
            if (!StdEnsureLastCardInTableTurnedUp(SpidersCrossingAutoplay))
            {
                return false;
            }

            for (var tab = 0; tab < GenCurrent.Tableaus.NumGroups; tab++)
            {
                var t = GenCurrent.Tableaus[tab];
                // The seek blocks
                short startOfGroup = -1;
                short rank = -1;
                short numCardsInGroup = -1;
                int i;
                // Example trace: for a tableau ending in K, Q, J, ... 2, A of one suit,
                // numCardsInGroup steps down by one per card and is 1 after the last card.
                for (i = 0; i < t._vars.NumCards; i++)
                {
                    // If currently on no group
                    if (startOfGroup < 0)
                    {
                        if (t.GetCard(i)._faceUp == true)
                        {
                            GetCardSuitAndRank(t.GetCard(i), false, out startOfGroup, out rank);
                            // A run can only start on a face-up King. numCardsInGroup then holds
                            // the rank the next card must be one below.
                            if (rank == (short)Cards.Rank.King)
                            {
                                numCardsInGroup = rank;
                            }
                            else
                            {
                                startOfGroup = -1;
                                rank = -1;
                            }
                        }
                    }
                    // If currently on a group
                    else
                    {
                        if (t.GetCard(i)._faceUp)
                        {
                            GetCardSuitAndRank(t.GetCard(i), false, out short suit, out rank);
                            // A card extends the run only if it has the run's suit and is exactly
                            // one rank lower than the previous card.
                            if (suit == startOfGroup && rank == numCardsInGroup - 1)
                            {
                                numCardsInGroup = rank;
                            }
                            else
                            {
                                startOfGroup = -1;
                                rank = -1;
                                numCardsInGroup = -1;
                                // Resetting and then stepping i back makes the breaking card be
                                // looked at again in the no-run branch, where a King can start a
                                // new run. That branch always moves i forward, so the loop cannot
                                // repeat forever.
                                i--; // Run the loop again, starting this card as a possible start
                            }
                        }
                        else // Card is face down, therefore the group is invalid
                        {
                            // A face-down card ends the run and is not looked at again, because
                            // only a face-up King can start one.
                            startOfGroup = -1;
                            rank = -1;
                            numCardsInGroup = -1;
                        }
                    }
                }

                // If on 1, then it should make it to the foundation
                if (numCardsInGroup == 1)
                {
                    var foundationSpace = -1;
                    // Picks the lowest-index empty foundation; setting i to 1000 ends the loop.
                    // This method always fills the lowest empty foundation, so the foundations
                    // fill in index order.
                    for (i = 0; i < GenCurrent.Foundations.NumGroups; i++)
                    {
                        if (GenCurrent.Foundations[i]._vars.NumCards == 0)
                        {
                            foundationSpace = i;
                            i = 1000;
                        }
                    }

                    // No free foundation or too few cards is an internal error
                    if (foundationSpace == -1 || t._vars.NumCards < 13)
                    {
                        Engine.Log.ErrorInternalError();
                        return false;
                    }

                    // Starts the 13-card move and still returns false. The finish callback then
                    // checks for the end of the game and scans again.
                    _game.GetAnim().SetupMoveNCardsFromTableauToFoundation(13, tab,
                        foundationSpace, 0.6f, true);
                    _game.GetAnim().SetFinishCB(SpidersCrossingAfterMoveToFoundation);

                    return false;
                }
                else
                {
                    CheckOk();
                }
            }

            return false;
        }

        /// <summary>
        /// Runs always go to the lowest-index empty foundation, so a non-empty last foundation
        /// means every foundation is full, and the game ends. Otherwise autoplay is run again to
        /// look for more runs, and false is returned whatever that call does.
        /// </summary>
        public bool SpidersCrossingAfterMoveToFoundation(int v1, int v2, SByte checkOnly)
        {
            if (GenCurrent.Foundations.NumGroups > 0 &&
                GenCurrent.Foundations[GenCurrent.Foundations.NumGroups - 1]._vars.NumCards > 0)
            {
                GameOver();
                return true;
            }

            SpidersCrossingAutoplay(0, 0, checkOnly);
            return false;
        }

        /// <summary>
        /// Builds a table of five tableaus with four foundations, one cell and one reserve. It
        /// registers StdDealToTableaus for the deal and adds SpiderTrapConfirmDropSelection to
        /// enforce the reserve's card limit.
        /// </summary>
        public void SpiderTrapSetup()
        {
            ref var stdRule = ref GenCurrent.Vars.SelPickupRule;
            ref var dropRule = ref GenCurrent.Vars.SelDropRule;
            SetCardScale(GGLSX(), GGLSY());

            Clear();

            SetAttrs(52, 25, GenClass.DealType.LastCardsFaceUp, 1.0f);

            SetDealSetupFunc(StdDealToTableaus);
            SetSelectionFunc(SpiderTrapSelection);
            SetConfirmDropSelectionFunc(SpiderTrapConfirmDropSelection);
            SetAutoplayFunc(StdAutoplay);

            // Pickup takes single cards from foundations and the cell, and same-suit descending
            // runs from tableaus and the reserve. Drops build foundations upward and tableaus down
            // in any suit. The cell takes one card. The reserve takes same-suit descending cards,
            // subject to the three-card check in SpiderTrapConfirmDropSelection.
            stdRule.FoundationRule = GS_ONE_ONLY;
            stdRule.TableauRule = GS_SAME_SUIT_DOWN;
            stdRule.CellRule = GS_ONE_ONLY;
            stdRule.ReserveRule = GS_SAME_SUIT_DOWN;

            dropRule.FoundationRule = GS_FOUNDATION_UP;
            dropRule.TableauRule = GS_ANY_SUIT_DOWN;
            dropRule.TableauSpaceRule = GS_NO_RULE;
            dropRule.CellRule = GS_ONE_ONLY;
            dropRule.ReserveRule = GS_SAME_SUIT_DOWN;

            GenCurrent.Vars.TableauShowSpaces = true;

            // Tableaus are placed first because every other pile's position is worked out from
            // tableau 0, 3 or 4. spc is the gap left of tableau 0 and right of the last tableau.
            StdSetNTableausPosition(5, 0.0f, GTL.TabY, GGLX_CW(0), true, null);
            StdSetNFoundationsPosition(4, 13, GenCurrent.Tableaus[3]._vars.Pos.X - GGLX_CW(1),
                GTL.FndY, GGLX_CW(2), 0.0f, 0, 1, Cards.Rank.AceLow);
            var spc = GGLX_CW(3);
            // The deck goes left of tableau 0 on the foundation row, and the single cell sits
            // directly below it on the tableau row.
            StdSetDeckPos(GenCurrent.Tableaus[0]._vars.Pos.X - spc, GenCurrent.Foundations[0]._vars.Pos.Y, 2, false);

            StdSetNCellsPosition(1, GenCurrent.Tableaus[0]._vars.Pos.X - spc,
                GenCurrent.Tableaus[0]._vars.Pos.Y, 0.0f, 0.0f, false);

            StdSetupReserve(1, true, true, false, false);
            StdSetSingleReservePos(GenCurrent.Tableaus[5 - 1]._vars.Pos.X + spc,
                GenCurrent.Tableaus[0]._vars.Pos.Y, 3);

            FinishedInit();
        }

        /// <summary>
        /// Lays out a staircase on tableaus 0 to 3 from the first 20 deal entries: 8, 6, 4 and 2
        /// cards. All are face down except the last card of each pile, at indices 7, 13, 17 and 19.
        /// It returns false when init failed, the deal is empty or the deck is short. The deal
        /// needs at least 20 entries.
        /// </summary>
        public bool SpiderTrapSetupDeal(int v1, int v2, SByte checkOnly)
        {
            Deal deal = GenCurrent.Deal;

            if (!GenCurrent.InitOk || deal.Cards.Length <= 0 || GenCurrent.Deck._vars.NumCards < deal.Cards.Length)
            {
                return false;
            }

            int i;

            for (i = 0; i < 8; i++)
            {
                deal.Place[i] = GP_TABLEAU;
                deal.Cards[i].FaceUp = false;
            }

            for (i = 8; i < 14; i++)
            {
                deal.Place[i] = GP_TABLEAU + 1;
                deal.Cards[i].FaceUp = false;
            }

            for (i = 14; i < 18; i++)
            {
                deal.Place[i] = GP_TABLEAU + 2;
                deal.Cards[i].FaceUp = false;
            }

            for (i = 18; i < 20; i++)
            {
                deal.Place[i] = GP_TABLEAU + 3;
                deal.Cards[i].FaceUp = false;
            }

            // The loops turn every card face down first; these lines then turn up the final index
            // of each block.
            deal.Cards[7].FaceUp = true;
            deal.Cards[13].FaceUp = true;
            deal.Cards[17].FaceUp = true;
            deal.Cards[19].FaceUp = true;

            return true;
        }

        /// <summary>
        /// Tries the piles in a fixed order: tableau, cell, reserve pickup, then reserve drop. A
        /// positive count from StdSelectionDrop counts as handled. After that come the foundation
        /// and finally the deck.
        /// </summary>
        public bool SpiderTrapSelection(SByte button, bool down, SByte checkOnly)
        {
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
            {
                return true;
            }

            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_CELL))
            {
                return true;
            }

            if (StdSelectionPickup(button, down, checkOnly, GP_RESERVE))
            {
                return true;
            }

            if (StdSelectionDrop(button, down, checkOnly, GP_RESERVE, false) > 0)
            {
                return true;
            }

            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_FOUNDATION))
            {
                return true;
            }

            // A deck click deals five cards to the tableaus, starting at tableau 0, and then runs
            // StdAutoplay. With an empty deck the click falls through to false.
            if (GamesClickedOnDeck(button, down, checkOnly) && GenCurrent.Deck._vars.NumCards > 0)
            {
                _game.GetAnim().SetupMoveNCardsFromDeckToTableau(5, 0, 1, 0.5f);
                _game.GetAnim().SetFinishCB(StdAutoplay);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Allows a drop anywhere except the reserve. For the reserve, the selected cards plus
        /// those already there may total at most 3. For example, a reserve with 2 cards accepts a
        /// 1-card selection (total 3) but rejects a 2-card run (total 4).
        /// </summary>
        public bool SpiderTrapConfirmDropSelection(short dropWhere, SByte checkOnly)
        {
            var setDropWhere = GetGroupSetFromPlace(dropWhere);
            if (setDropWhere != GP_RESERVE)
            {
                return true;
            }

            if (GetSelNumCards(checkOnly) + GenCurrent.Reserves[0]._vars.NumCards <= 3)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shared by Tournament, Cicely and La Nivernaise, with the differences chosen by
        /// CurrentGame. Cicely has 8 tableaus, tableau drops and a deck offset of 2. Tournament and
        /// La Nivernaise pass 16 as the tableau size, and La Nivernaise also stacks its tableaus.
        /// Every game except Cicely sets CVar1, which is used when the deck runs out.
        /// </summary>
        public void TournamentSetup()
        {
            ref var stdRule = ref GenCurrent.Vars.SelPickupRule;
            ref var dropRule = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY());

            Clear();

            short tableaus = 6;
            short numInTab = 4;
            short reserves = 1;

            if (CurrentGame == GG_CICELY)
            {
                tableaus = 8;
            }

            // The second value is 8 * reserves + tableaus * numInTab: 8 + 6 * 4 = 32, or 8 + 8 * 4
            // = 40 for Cicely. TournamentSetupDeal sends the first 8 deal cards to reserves and
            // the rest round-robin to tableaus.
            SetAttrs(104, (short)(8 * reserves + tableaus * numInTab), GenClass.DealType.AllCardsFaceUp, 0.50f);

            SetDealSetupFunc(TournamentSetupDeal);
            SetPostDealFunc(TournamentAfterDeal);
            SetSelectionFunc(TournamentSelection);
            SetAutoplayFunc(TournamentAutoplay);

            // Only single cards are picked up, from tableaus and reserves. Dropping onto tableaus
            // is allowed only in Cicely, and TournamentSelection tries a tableau drop only for
            // that game.
            stdRule.TableauRule = GS_ONE_ONLY;
            stdRule.ReserveRule = GS_ONE_ONLY;

            if (CurrentGame == GG_CICELY)
            {
                dropRule.TableauRule = GS_SAME_SUIT_UP_DOWN;
            }
            else
            {
                dropRule.TableauRule = GS_DISABLE;
            }

            dropRule.TableauSpaceRule = GS_SPACE_NOT_FILLED;
            dropRule.ReserveRule = GS_ONE_ONLY;
            dropRule.FoundationRule = GS_FOUNDATION_FIRST_4_UP_LAST_4_DOWN;

            StdSetNFoundationsPosition(8, 13, GGLX_CW(0), GTL.FndY,
                GGLX_CW(1), 0.0f, 1, 2, Cards.Rank.AceLow);
            // Moves the first four foundations left by spc and the last four right by spc, opening
            // a gap between the two halves. Each one then gets RefreshAlignmentNow after its Pos
            // changes.
            var spc = GGLX(2) * _loadCards.CardWidth;
            int i;
            for (i = 0; i < 4; i++)
            {
                GenCurrent.Foundations[i]._vars.Pos.X -= spc;
            }

            for (; i < 8; i++)
            {
                GenCurrent.Foundations[i]._vars.Pos.X += spc;
            }

            for (i = 0; i < 8; i++)
            {
                GenCurrent.Foundations[i].RefreshAlignmentNow();
            }

            _game.GetSolCards().DoSetSpaceRank(Cards.Rank.AceLow, GP_FOUNDATION);
            _game.GetSolCards().DoSetSpaceRank(Cards.Rank.King, 11);

            short? cardsPerTableau = null;
            if ((CurrentGame == GG_TOURNAMENT) || (CurrentGame == GG_LA_NIVERNAISE))
            {
                cardsPerTableau = 16;
            }

            StdSetNTableausPosition(tableaus, 0.0f, GTL.TabY, GGLX_CW(3), true, cardsPerTableau);
            if (CurrentGame == GG_LA_NIVERNAISE)
            {
                for (i = 0; i < tableaus; i++)
                {
                    GenCurrent.Tableaus[i].SetAlignment(CardGroup.AlignType.Stacked, 52, 0.0f, 0.0f, 0.0f, 0.0f);
                }
            }

            StdSetupReserve(1, false, true, true, false);
            // Places eight reserves in a column at negative X. Reserves 4 to 7 are then moved to
            // the mirrored positive X of reserves 0 to 3 at the same Y, giving four reserves on
            // each side.
            StdSetNReservesPosition(8, -GGLX_CW(4), GenCurrent.Tableaus[0]._vars.Pos.Y, 0.0f,
                GGLY_CH(0), false, 1);
            for (i = 4; i < 8; i++)
            {
                GenCurrent.Reserves[i]._vars.Pos.X = -GenCurrent.Reserves[i - 4]._vars.Pos.X;
                GenCurrent.Reserves[i]._vars.Pos.Y = GenCurrent.Reserves[i - 4]._vars.Pos.Y;
                GenCurrent.Reserves[i].RefreshAlignmentNow();
            }

            sbyte CVarIfLastDealingReturnDealingOffset = 1;
            if (CurrentGame == GG_CICELY)
            {
                CVarIfLastDealingReturnDealingOffset = 2;
            }

            StdSetDeckPos(-GGLX_CW(5), GTL.FndY, CVarIfLastDealingReturnDealingOffset, false);
            if (CurrentGame != GG_CICELY)
            {
                // Outside Cicely, CVar1 starts at 2. TournamentSelection reads it when the deck is
                // empty and passes the click to PerseveranceExtraSelection only while it is above
                // zero.
                GenCurrent.Vars.CVar1 = 2;
                GamesUpdateDeckCardSpaceForGame(true);
            }

            FinishedInit();
        }

        /// <summary>
        /// Deals every card face up. The first 8 go to the reserves, cycling through
        /// Reserves.NumGroups, and the rest go round-robin across the tableaus. For example, with 8
        /// reserves and a 32-card deal, each reserve gets one card and indices 8 to 31 give each of
        /// 6 tableaus 4 cards. With no reserves, every card goes to the tableaus.
        /// </summary>
        public bool TournamentSetupDeal(int v1, int v2, SByte checkOnly)
        {
            Deal deal = GenCurrent.Deal;

            var group = 0;
            for (var i = 0; i < deal.Cards.Length; i++)
            {
                if (i < 8 && GenCurrent.Reserves.NumGroups > 0)
                {
                    // The modulo keeps the place valid when there are fewer than 8 reserves. For
                    // example, with 4 reserves, cards 0 and 4 both go to reserve 0.
                    deal.Place[i] = GP_RESERVE + i % GenCurrent.Reserves.NumGroups;
                    deal.Cards[i].FaceUp = true;
                }
                else
                {
                    deal.Place[i] = GP_TABLEAU + group;
                    deal.Cards[i].FaceUp = true;
                    group++;
                    if (group >= GenCurrent.Tableaus.NumGroups)
                    {
                        group = 0;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Checks whether any reserve's top card is an Ace or a King. If none is, the first Ace or
        /// King found by scanning the tableaus in order swaps card data with card 0 of reserve 0.
        /// It then runs the registered autoplay and returns false. Being called in check-only mode,
        /// or with an empty deck, is logged as an internal error.
        /// </summary>
        public bool TournamentAfterDeal(int v1, int v2, SByte checkOnly)
        {
            if (checkOnly > 0)
            {
                Engine.Log.ErrorInternalError();
                return false;
            }
            var d = GenCurrent.Deck;
            if (!GenCurrent.InitOk || d._vars.NumCards <= 0)
            {
                Engine.Log.ErrorInternalError();
                return false;
            }

            var ok = false;

            for (var i = 0; i < GenCurrent.Reserves.NumGroups; i++)
            {
                var card = GenCurrent.Reserves[i].GetTopCard(true);
                if (card != null)
                {
                    if (card.GetRank() == Cards.Rank.AceLow || card.GetRank() == Cards.Rank.King)
                    {
                        ok = true;
                        // Setting i to NumGroups ends the scan at the first match.
                        i = GenCurrent.Reserves.NumGroups;
                    }
                }
            }

            if (!ok) // Find a card with A or K and swap that with the card in a reserve
            {
                for (var i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                {
                    var t = GenCurrent.Tableaus[i];
                    for (var j = 0; j < t.GetNumCards(); j++)
                    {
                        var card = t.GetCard(j);
                        if (card != null)
                        {
                            if (card.GetRank() == Cards.Rank.AceLow || card.GetRank() == Cards.Rank.King)
                            {
                                var card2 = GenCurrent.Reserves[0].GetCard(0);
                                if (card2 != null)
                                {
                                    // Both cards' values are copied out before either is
                                    // overwritten; otherwise the second assignment would copy back
                                    // the value just written. The card objects stay in their piles
                                    // and only their data is exchanged.
                                    var store = Cards.SetCardTinyFromCard(card);
                                    var store2 = Cards.SetCardTinyFromCard(card2);
                                    card.SetFromCardTiny(store2);
                                    card2.SetFromCardTiny(store);
                                    // Setting i and j to their bounds ends both loops after the
                                    // first swap, so at most one card is swapped.
                                    i = GenCurrent.Tableaus.NumGroups;
                                    j = t.GetNumCards();
                                    MoveDone(false);
                                }
                            }
                        }
                    }
                }
            }

            GenProc.AutoplayFunc?.Invoke(0, 0, checkOnly);

            return false;
        }

        /// <summary>
        /// Tries the piles in this order: tableau pickup (plus a tableau drop for Cicely), reserve,
        /// foundation, then the deck.
        /// </summary>
        public bool TournamentSelection(SByte button, bool down, SByte checkOnly)
        {
            if (StdSelectionPickup(button, down, checkOnly, GP_TABLEAU))
            {
                return true;
            }

            if (CurrentGame == GG_CICELY)
            {
                if (StdSelectionDrop(button, down, checkOnly, GP_TABLEAU, false) > 0)
                {
                    return true;
                }
            }

            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_RESERVE))
            {
                return true;
            }

            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_FOUNDATION))
            {
                return true;
            }

            if (GamesClickedOnDeck(button, down, checkOnly))
            {
                // When the deck is empty, the click is handled with no action for Cicely, or once
                // CVar1 has reached zero. Otherwise it goes to PerseveranceExtraSelection.
                if (GenCurrent.Deck.GetNumCards() <= 0)
                {
                    if (CurrentGame == GG_CICELY)
                    {
                        return true;
                    }

                    if (GenCurrent.Vars.CVar1 <= 0)
                    {
                        return true;
                    }

                    return PerseveranceExtraSelection(button, down, checkOnly);
                }

                // Deals up to four cards per tableau. Six tableaus give 24, but if only 10 cards
                // remain, n1 becomes 10. Autoplay runs once the animation finishes.
                var n1 = GenCurrent.Tableaus.NumGroups * 4;
                if (GenCurrent.Deck.GetNumCards() < n1)
                {
                    n1 = GenCurrent.Deck.GetNumCards();
                }

                _game.GetAnim().SetupMoveNCardsFromDeckToTableau(n1, 0, 4, 0.1f);
                _game.GetAnim().SetFinishCB(GenProc.AutoplayFunc);
                return true;
            }

            return false;
        }

        /// <summary>
        /// While the deck has cards, the first empty tableau found gets up to 4 cards, with
        /// autoplay as the finish callback. Several empty tableaus are therefore filled one
        /// animation at a time before StdAutoplay runs. With an empty deck or no empty tableau, it
        /// returns StdAutoplay's result.
        /// </summary>
        public bool TournamentAutoplay(int v1, int v2, SByte checkOnly)
        {
            if (GenCurrent.Deck.GetNumCards() > 0)
            {
                for (var i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                {
                    if (GenCurrent.Tableaus[i].GetNumCards() == 0)
                    {
                        // Deal to the empty space
                        var num = 4;

                        if (GenCurrent.Deck.GetNumCards() < num)
                        {
                            num = GenCurrent.Deck.GetNumCards();
                        }

                        _game.GetAnim().SetupMoveNCardsFromDeckToTableau(num, i, 0, 0.3f);
                        _game.GetAnim().SetFinishCB(GenProc.AutoplayFunc);

                        return false;
                    }
                }
            }

            return StdAutoplay(v1, v2, checkOnly);
        }

        /// <summary>
        /// La Nivernaise and Cicely reuse TournamentSetup, which branches on CurrentGame.
        /// </summary>
        public void LaNivernaiseSetup()
        {
            TournamentSetup();
        }

        public void CicelySetup()
        {
            TournamentSetup();
        }

        /// <summary> Test whether specified game is a tournament-type game or not. </summary>
        /// <param name="gameNum"> Game number to test, or -1 for the current game. </param>
        /// <returns> true if it is one of the tournament collection of games. </returns>
        public bool IsGameATournamentTypeGame(int gameNum = -1)
        {
            if (gameNum < 0)
            {
                gameNum = CurrentGame;
            }

            // Catches the case where CurrentGame itself is negative, which is logged as an
            // internal error.
            if (gameNum < 0)
            {
                Engine.Log.ErrorInternalError();
                return false;
            }

            if (gameNum == GG_TOURNAMENT)
            {
                return true;
            }

            if (gameNum == GG_CICELY)
            {
                return true;
            }

            if (gameNum == GG_LA_NIVERNAISE)
            {
                return true;
            }

            return false;
        }

        public void KingsdownEightsSetup()
        {
            ref var stdRule = ref GenCurrent.Vars.SelPickupRule;
            ref var dropRule = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY());

            Clear();

            // The foundations are built upward from AceLow. Tableaus take single cards dropped in
            // the alternate-down pattern, and an empty tableau takes one card. Reserves accept no
            // drops, so they change only through deck deals and pickups.
            SetAttrs(104, 40, GenClass.DealType.AllCardsFaceUp, 0.50f);

            SetDealSetupFunc(KingsdownEightsSetupDeal);
            SetSelectionFunc(KingsdownEightsSelection);
            SetAutoplayFunc(StdAutoplay);

            stdRule.TableauRule = GS_ONE_ONLY;
            stdRule.ReserveRule = GS_ONE_ONLY;

            dropRule.TableauRule = GS_ALTERNATE_DOWN;
            dropRule.TableauSpaceRule = GS_ONE_ONLY;
            dropRule.ReserveRule = GS_DISABLE;
            dropRule.FoundationRule = GS_FOUNDATION_UP;

            // First lays out the eight foundations in a single column. Foundations 4 to 7 are then
            // moved one card width plus GGLX(1) to the right of foundations 0 to 3, at the same Y,
            // giving two columns of four.
            StdSetNFoundationsPosition(8, 13, GGLX_CW(0), GTL.FndY - GGLY_CH(0), 0.0f, GGLY_CH(1), 0, 1, Cards.Rank.AceLow);
            for (var i = 4; i < 8; i++)
            {
                GenCurrent.Foundations[i]._vars.Pos.X =
                    GenCurrent.Foundations[i - 4]._vars.Pos.X + _loadCards.CardWidth * (1.0f + GGLX(1));
                GenCurrent.Foundations[i]._vars.Pos.Y = GenCurrent.Foundations[i - 4]._vars.Pos.Y;
                GenCurrent.Foundations[i].RefreshAlignmentNow();
            }

            _game.GetSolCards().DoSetSpaceRank(Cards.Rank.AceLow, GP_FOUNDATION);

            GenCurrent.Vars.TableauShowSpaces = true;
            StdSetNTableausPosition(8, GGLX_CW(2), GTL.FndY - GGLY_CH(2), GGLX_CW(3),
                true, 14);

            StdSetupReserve(1, true, false, false, false);
            // The reserves must be placed before this loop reads Reserves[0]. Each tableau's
            // render limit is set 0.3 of a card height past the reserve row's Y.
            StdSetNReservesPosition(8, GGLX_CW(2), -GGLY_CH(3), GGLX_CW(3), 0.0f, true, 13);
            for (var i = 0; i < 8; i++)
            {
                GenCurrent.Tableaus[i].SetMaxRenderY(
                    GenCurrent.Reserves[0]._vars.Pos.Y + _loadCards.CardHeight * 0.3f);
            }

            StdSetDeckPos(GGLX_CW(4), -GGLY_CH(4), 2, false);

            FinishedInit();
        }

        /// <summary>
        /// Deals the first 8 cards face up, one to each tableau (cycling if there are fewer than
        /// 8). Every later card goes face up into the reserves by index modulo the reserve count.
        /// For example, with 8 reserves, index 8 goes to reserve 0, index 9 to reserve 1 and index
        /// 15 to reserve 7. The group-count check comes first because both modulo operations would
        /// divide by zero with no tableaus or no reserves.
        /// </summary>
        public bool KingsdownEightsSetupDeal(int v1, int v2, SByte checkOnly)
        {
            Deal deal = GenCurrent.Deal;

            if (GenCurrent.Tableaus.NumGroups <= 0 || GenCurrent.Reserves.NumGroups <= 0)
            {
                Engine.Log.ErrorInternalError();
                return false;
            }

            for (var i = 0; i < deal.Cards.Length; i++)
            {
                if (i < 8)
                {
                    deal.Place[i] = GP_TABLEAU + i % GenCurrent.Tableaus.NumGroups;
                    deal.Cards[i].FaceUp = true;
                }
                else
                {
                    deal.Place[i] = GP_RESERVE + i % GenCurrent.Reserves.NumGroups;
                    deal.Cards[i].FaceUp = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Tableaus allow pickup or drop, reserves allow pickup only, and foundations are tried
        /// only as drop targets, before the deck.
        /// </summary>
        public bool KingsdownEightsSelection(SByte button, bool down, SByte checkOnly)
        {
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
            {
                return true;
            }

            if (StdSelectionPickup(button, down, checkOnly, GP_RESERVE))
            {
                return true;
            }

            if (StdSelectionDrop(button, down, checkOnly, GP_FOUNDATION, false) > 0)
            {
                return true;
            }

            // A click on an empty deck is handled with no action. Otherwise up to four cards per
            // reserve are dealt: 8 reserves give 32, or fewer if the deck holds less. Autoplay
            // runs afterwards.
            if (GamesClickedOnDeck(button, down, checkOnly))
            {
                if (GenCurrent.Deck.GetNumCards() <= 0)
                {
                    return true;
                }

                var n1 = GenCurrent.Reserves.NumGroups * 4;
                if (GenCurrent.Deck.GetNumCards() < n1)
                {
                    n1 = GenCurrent.Deck.GetNumCards();
                }

                _game.GetAnim().SetupMoveNCardsFromDeckToReserve(n1, 0, 4, 0.1f);
                _game.GetAnim().SetFinishCB(GenProc.AutoplayFunc);
                return true;
            }

            return false;
        }

        /// <summary> File name for the 'Ongoing Games' summary. This is just one file for all games. </summary>
        /// <param name="createFolderIfNeeded"> pass false to stop folder being created if it doesn't already exist </param>
        /// <returns> Name of the file with its folder. </returns>
        private string OngoingGamesGetFileName(bool createFolderIfNeeded = false)
        {
            // The loader passes false, so checking for the file never creates the folder.
            return _program.GetAppDataSubFolderWithFileAppended("SavedGames", "Summary.dat",
                createFolderIfNeeded);
        }

        /// <summary> Load the Ongoing Games Summary. </summary>
        /// <returns> Null in case of error, else the Ongoing Games since there might just be zero of them. </returns>
        private OngoingGames OngoingGamesLoadFromFile()
        {
            var file = OngoingGamesGetFileName(false);
            if (!Engine.File.Exists(file, false))
            {
                return null;
            }

            bool ok;
            // If the read fails or returns null, the file is deleted and null is returned.
            OngoingGames og = _program._encryption.ReadJson<OngoingGames>(file, out ok);

            if (!ok || og == null)
            {
                Engine.File.Delete(file, true);
                return null;
            }

            // Any version other than the exact float this code expects is logged, and the file is
            // deleted.
            if (og.Version != 7.2f)
            {
                Engine.Log.ErrorShort(
                    "Bad version " + (og.Version) + " in file.");
                Engine.File.Delete(file, true);
                return null;
            }

            // A null Games list is treated the same way: it is logged, the file is deleted and
            // null is returned. An empty but non-null list is accepted.
            if (og.Games == null)
            {
                Engine.Log.ErrorInternalError();
                Engine.File.Delete(file, true);
                return null;
            }

            return og;
        }
    }
}

/*
 * Sets up the table for a family of FreeCell-style games, a family of Klondike-style games and a 5
 * by 5 poker grid game, and supplies the rule checks and deals they use. FreeCellSetup,
 * KlondikeSetup and PokerSetup each follow the same order: scale the cards, Clear, SetAttrs, fill
 * the pickup and drop rules through refs into GenCurrent.Vars, register the deal, selection,
 * confirm-drop and autoplay callbacks, position every card group, then call FinishedInit. The
 * per-variant setup methods only forward to the shared setup, which branches on CurrentGame, so
 * CurrentGame must already hold the variant before one of them is called. Card positions are
 * derived from _loadCards card sizes and GTL layout values, and later groups are often placed
 * relative to groups positioned earlier in the same method.
 */
using CardsCore;
using static CardsCore.Cards;

namespace Solitaire.Core
{
    public partial class GenClass
    {
        /// <summary>
        /// The new setup function, for Free Cell.
        /// <para/>We also add the 3-cell game, Baker's Game, and Seas Towers.
        /// </summary>
        public void FreeCellSetup()
        {
            // Both rules are taken by ref, so every assignment below writes into the rule stored
            // in GenCurrent.Vars itself, which also holds if SelectionRule is a value type.
            ref GenClass.SelectionRule pickupRule = ref GenCurrent.Vars.SelPickupRule;
            ref GenClass.SelectionRule dropRule = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY());

            Clear();

            // All 52 cards go to the layout face up, so nothing is left in the deck once the deal
            // is done.
            SetAttrs(52, 52, DealType.AllCardsFaceUp, 1.0f);

            // The deck is emptied entirely by the deal, so it is removed from play afterwards.
            GenCurrent.Vars.RemoveDeckAfterDeal = true;

            // important, ensure we can remove them from the deck and modify the cards so that
            // state is saved properly with the serialization.
            pickupRule.CellRule = GS_NO_RULE;
            // Cards may be lifted from any cell or foundation without a sequence check.
            pickupRule.FoundationRule = GS_NO_RULE;

            // Baker's Game, Eight Off and Sea Towers build down in suit; FreeCell and Three Cell
            // build down in alternating colours.
            if (CurrentGame == GG_BAKERS_GAME || CurrentGame == GG_EIGHT_OFF ||
                CurrentGame == GG_SEA_TOWERS)
            {
                // Same-suit building applies both to lifting a run and, through the copy below, to
                // dropping it.
                pickupRule.TableauRule = GS_SAME_SUIT_DOWN;
            }
            else
            {
                // Alternating colours for FreeCell, Three Cell and any other game reaching this
                // setup.
                pickupRule.TableauRule = GS_ALTERNATE_DOWN;
            }

            dropRule.CellRule = GS_NO_RULE;
            // Foundations only accept the next card up in sequence.
            dropRule.FoundationRule = GS_FOUNDATION_UP;
            // Dropping on a tableau uses the same building rule as picking up from one, so any run
            // that can be lifted can also be placed on a matching card.
            dropRule.TableauRule = pickupRule.TableauRule;

            // Only Eight Off and Sea Towers restrict an empty tableau to kings; the other variants
            // do not set TableauSpaceRule here.
            if (CurrentGame == GG_EIGHT_OFF || CurrentGame == GG_SEA_TOWERS)
            {
                dropRule.TableauSpaceRule = GS_SPACE_KING_ONLY;
                // TableauSpaceRank gives the single rank allowed by the king-only space rule.
                GenCurrent.Vars.TableauSpaceRank = (sbyte)Rank.King;
            }

            if (CurrentGame == GG_EIGHT_OFF)
            {
                // Eight Off and Sea Towers need their own deals because part of the pack goes to
                // the cells; the other variants spread every card over the tableaus.
                SetDealSetupFunc(EightOffSetupDeal);
            }
            else if (CurrentGame == GG_SEA_TOWERS)
            {
                SetDealSetupFunc(SeaTowersSetupDeal);
            }
            else
            {
                // change the deal
                SetDealSetupFunc(StdDealToTableaus);
            }

            // change selection for changed selection rules
            SetConfirmDropSelectionFunc(FreeCellConfirmDropSelection);

            // Cells are tried first, then foundations, then tableaus; see FreeCellSelection.
            SetSelectionFunc(FreeCellSelection);

            // Autoplay uses the standard routine shared with the Klondike games.
            SetAutoplayFunc(StdAutoplay);

            // important, so we can see spaces in wasteland
            GenCurrent.Vars.TableauShowSpaces = true;

            // the number of wastelands we can have
            short? numWasteLands;

            // Stays null for any game not listed below; the value is only passed on to
            // StdSetNTableausPosition as its last argument.
            numWasteLands = null;

            if (CurrentGame == GG_FREECELL)
            {
                // FreeCell and Three Cell share the same value; Baker's Game and Sea Towers use 18
                // and Eight Off 19.
                numWasteLands = (short)20;
            }
            else if (CurrentGame == GG_THREECELL)
            {
                numWasteLands = (short)20;
            }
            else if (CurrentGame == GG_BAKERS_GAME)
            {
                numWasteLands = (short)18;
            }
            else if (CurrentGame == GG_EIGHT_OFF)
            {
                numWasteLands = (short)19;
            }
            else if (CurrentGame == GG_SEA_TOWERS)
            {
                numWasteLands = (short)18;
            }

            // change the overrides here
            if (CurrentGame == GG_EIGHT_OFF)
            {
                // modify our position functions here to handle 8 off placement
                StdSetNFoundationsPosition(
                    4, 13, GTL.AtRightX, 0.0f,
                    0.0f, GTL.VertCardGapY, 1, 1,
                    Rank.AceLow);

                // 8 tableau positions
                StdSetNTableausPosition(
                    8, -_loadCards.CardWidth * 0.6f, GTL.FndY, _loadCards.CardWidth * 0.07f,
                    true, numWasteLands);
            }
            else if (CurrentGame == GG_SEA_TOWERS)
            {
                // Sea Towers lays out four foundations in the FndY row, one tenth of a card width
                // apart; they swap places with the cells further down.
                StdSetNFoundationsPosition(
                    4, 13, 0.0f, GTL.FndY,
                    _loadCards.CardWidth * 0.1f, 0.0f, 1, 1,
                    Rank.AceLow);

                // Ten tableaus start 1.2 card heights below the FndY row, leaving room for the
                // foundation and cell row above them.
                StdSetNTableausPosition(
                    10, 0.0f,
                    GTL.FndY - _loadCards.CardHeight * 1.2f, _loadCards.CardWidth * 0.04f,
                    true, numWasteLands);
            }
            else
            {
                // setup the positions for our foundations
                bool resetX = false;

                // In phone portrait, FreeCell and Baker's Game pass resetX as true to both the
                // foundation and cell placement; Three Cell keeps the default and builds its own
                // three cells further down.
                if (IsPhonePortraitLayout())
                {
                    // different... sit above with larger gap
                    if (CurrentGame == GG_FREECELL || CurrentGame == GG_BAKERS_GAME)
                    {
                        resetX = true;
                    }
                }

                // The foundation spacing is GGLX(1) card widths, the same value the FreeCell cells
                // use below.
                StdSet4FoundationsPosition(Rank.AceLow, GGLX(1) * _loadCards.CardWidth,
                    resetX);

                // Eight tableaus in the TabY row; the Three Cell cells below are placed from
                // Tableaus[0], so this must run before them.
                StdSetNTableausPosition(8, 0.0f, GTL.TabY,
                    GGLX_CW(0), true, numWasteLands);
            }

            //
            // cells or wastelands
            if (CurrentGame == GG_FREECELL || CurrentGame == GG_BAKERS_GAME)
            {
                bool resetX = false;

                if (IsPhonePortraitLayout())
                {
                    // different... sit above with larger gap
                    resetX = true;
                }

                // Four cells, spaced the same as the foundations and with the same phone portrait
                // rule.
                StdSet4CellsPosition(GGLX(1) * _loadCards.CardWidth, resetX);
            }
            else if (CurrentGame == GG_EIGHT_OFF)
            {
                // Eight Off has eight cells, one per tableau; the loop reads Tableaus[i] for i up
                // to 7, which relies on the eight tableaus placed above.
                GenCurrent.Cells.SetNumGroups(8);

                for (int i = 0; i < 8; i++)
                {
                    CardGroup cell = GenCurrent.Cells[i];

                    // Each cell is emptied before Setup so it starts the game with no cards.
                    cell.SetNumCards(0);

                    // exactly the same x as the tableau they sit on top off
                    cell._vars.Pos.X = GenCurrent.Tableaus[i]._vars.Pos.X;
                    // The cells sit in the NearBottomY row, each lined up with the X of its
                    // tableau.
                    cell._vars.Pos.Y = GTL.NearBottomY;
                    cell._vars.Pos.Z = OnTableZ;

                    // then setup
                    cell.Setup(_game.GetCards(), "Cell", 1, 0,
                        1, 1, cell._vars.Pos.X, cell._vars.Pos.Y, cell._vars.Pos.Z,
                        1, CardGroup.AlignType.Stacked, 0,
                        0, 0, 0, 0, 0, GP_CELL + i, 0);


                    // An empty cell still draws its space, so the player can see where a card may
                    // go.
                    cell._vars.RenderSpaceIfEmpty = true;
                }

                // and we can see the wastelands
                for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                {
                    // Each tableau's render limit is the cell row's Y plus 0.2 card heights, so
                    // the columns and the cell row share the screen height.
                    GenCurrent.Tableaus[i].SetMaxRenderY(
                        GenCurrent.Cells[0]._vars.Pos.Y +
                        _loadCards.CardHeight * 0.2f);
                }
            }
            else if (CurrentGame == GG_SEA_TOWERS)
            {
                // Sea Towers starts from the standard four cells, then moves cells 2 and 3 to
                // mirror cells 1 and 0 about X = 0.
                StdSet4CellsPosition(-1.0f, false);

                //
                // Unfortunately, the first Cell (which is the Six card one) and the last cell
                // (which is the two Jokers), are the easiest to code in a step in the below.
                // So I just fudged some of the settings here.
                //

                for (int i = 2; i < 4; i++)
                {
                    CardGroup cell = GenCurrent.Cells[i];

                    if (i == 2)
                    {
                        // Example: with cell 1 at X = -200, cell 2 moves to X = 200.
                        cell._vars.Pos.X = -GenCurrent.Cells[1]._vars.Pos.X;
                    }

                    if (i == 3)
                    {
                        // Cell 3 mirrors cell 0, so the outermost cells sit at the same distance
                        // on both sides.
                        cell._vars.Pos.X = -GenCurrent.Cells[0]._vars.Pos.X;
                    }

                    // then align them again
                    cell.RefreshAlignment(0, false, 0, 0, 0, 0, false);
                }

                // The X of each foundation and of the cell with the same index are swapped, so the
                // cells take the foundation columns and the foundations take the cell columns,
                // while each keeps its own Y.
                for (int i = 0; i < 4; i++)
                {
                    CardGroup fnd = GenCurrent.Foundations[i];
                    CardGroup cel = GenCurrent.Cells[i];

                    float x = fnd._vars.Pos.X;

                    fnd._vars.Pos.X = cel._vars.Pos.X;
                    cel._vars.Pos.X = x;

                    // Alignment is refreshed after the move so the group lays out its cards at the
                    // new position.
                    fnd.RefreshAlignment(0, false, 0, 0, 0, 0, false);
                    cel.RefreshAlignment(0, false, 0, 0, 0, 0, false);
                }
            }
            else
            {
                // setup the cells
                GenCurrent.Cells.SetNumGroups(3);

                // Three Cell builds three cells by hand in the FndY row, starting at the X of
                // Tableaus[0] and stepping 1.1 card widths; for example, cell 2 lands at
                // Tableaus[0].X + 2.2 card widths.
                for (int i = 0; i < 3; i++)
                {
                    CardGroup wasteland = GenCurrent.Cells[i];

                    // The cell starts empty before Setup.
                    wasteland.SetNumCards(0);

                    wasteland._vars.Pos.X = GenCurrent.Tableaus[0]._vars.Pos.X +
                                            _loadCards.CardWidth * 1.1f * i;
                    wasteland._vars.Pos.Y = GTL.FndY;
                    wasteland._vars.Pos.Z = OnTableZ;

                    // then setup
                    wasteland.Setup(_game.GetCards(), "Cell", 1, 0,
                        1, 1, wasteland._vars.Pos.X, wasteland._vars.Pos.Y,
                        wasteland._vars.Pos.Z, 1,
                        CardGroup.AlignType.Stacked, 0, 0, 0, 0, 0,
                        0, GP_CELL + i, 0);


                    // An empty cell still draws its space.
                    wasteland._vars.RenderSpaceIfEmpty = true;
                }
            }

            // where we put the deck
            if (CurrentGame == GG_EIGHT_OFF)
            {
                // underneath the bottom of the 8 offs
                StdSetDeckPos(GenCurrent.Foundations[3]._vars.Pos.X,
                    GenCurrent.Cells[0]._vars.Pos.Y,
                    2, false);
            }
            else
            {
                // underneath the bottom right of the cells/foundations
                StdSetDeckPos(GenCurrent.Foundations[3]._vars.Pos.X,
                    -_loadCards.CardHeight * 2.1f,
                    2, false);
            }

            // Called only after every group is placed and every callback is registered.
            FinishedInit();
        }

        /// <summary>
        /// We need to use a different pick-up rule, so we can move all of the cards that we want to move.
        /// <para/>This is taken from Simple Simon which also does this.
        /// </summary>
        public bool FreeCellConfirmDropSelection(short dropWhere, sbyte checkOnly)
        {
            // test, to prevent any deselection
            int gs;

            // Only drops onto a tableau are limited here; drops onto cells and foundations are
            // left to the standard play rules.
            gs = GetGroupSetFromPlace(dropWhere);

            if (gs != GP_TABLEAU)
            {
                // everything is handled in the standard play rules.
                return true;
            }

            // ok, handle this
            int numSelCards;

            // just the size of it
            numSelCards = GetSelNumCards(checkOnly);

            // An empty selection is never a valid drop.
            if (numSelCards <= 0)
            {
                return false;
            }

            // For Simple Simon and Simon Jester, a selection whose cards all share the first
            // card's suit is accepted whatever its size; a mixed selection, or one whose cards
            // can't be read, goes on to the count check below.
            if (CurrentGame == GG_SIMPLE_SIMON || CurrentGame == GG_SIMON_JESTER)
            {
                Suit suitSelStart;
                Rank rankSelStart;

                // Index 0 is the first selected card; its suit is compared with every later card.
                if (GetSelCard(0, out suitSelStart, out rankSelStart, false, checkOnly))
                {
                    bool bIsJester = true;

                    for (int i = 1; i < numSelCards; i++)
                    {
                        Suit suitSel;
                        Rank rankSel;

                        if (!GetSelCard(i, out suitSel, out rankSel, false, checkOnly))
                        {
                            bIsJester = false;
                            // Setting i to the end is redundant with the break; either way the
                            // loop stops at the first failure.
                            i = numSelCards;
                            break;
                        }

                        if (suitSel != suitSelStart)
                        {
                            // a LOT easier this way, however also a lot more
                            // limited.
                            bIsJester = false;
                            i = numSelCards;
                            break;
                        }
                    }

                    if (bIsJester)
                    {
                        return true;
                    }
                }
            }

            int[] tableausNumCards;

            // A check-only call counts cards in the live tableaus; a real drop uses the counts in
            // giPreSelTableausNumCards, which must exist and hold one entry per tableau, or the
            // drop is refused with a logged error.
            if (checkOnly > 0)
            {
                tableausNumCards = new int[GenCurrent.Tableaus.NumGroups];

                for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                {
                    tableausNumCards[i] = GenCurrent.Tableaus[i]._vars.NumCards;
                }
            }
            else
            {
                if (giPreSelTableausNumCards == null)
                {
                    Engine.Log.Error("Pre selection not setup.");
                    return false;
                }

                if (giPreSelTableausNumCards.Length != GenCurrent.Tableaus.NumGroups)
                {
                    Engine.Log.Error("Pre selection size not ok.");
                    return false;
                }

                tableausNumCards = giPreSelTableausNumCards;
            }

            short groupPlace;
            int tableausDstIndex;
            CardGroup tableauDst;

            // SelectedPlace is turned into a tableau index by subtracting GP_TABLEAU; anything
            // outside the tableau range is refused.
            groupPlace = SelectedPlace;

            tableausDstIndex = groupPlace - GP_TABLEAU;

            if (tableausDstIndex < 0 || tableausDstIndex >= GenCurrent.Tableaus.NumGroups)
            {
                return false;
            }

            tableauDst = GenCurrent.Tableaus[tableausDstIndex];

            int numWasteLands;

            numWasteLands = 0;

            // Each empty cell lets one more card be moved through it.
            for (int i = 0; i < GenCurrent.Cells.NumGroups; i++)
            {
                if (GenCurrent.Cells[i]._vars.NumCards == 0)
                {
                    numWasteLands++;
                }
            }

            // The extra one counts the card that moves last, so with no empty cells a single card
            // can still move.
            numWasteLands++;

            int groupPlaceDraggingTo;
            int tableausDstIndexDragTo;

            // The drag target from GetSelPlace is also turned into a tableau index, and that
            // tableau is not counted as free space.
            groupPlaceDraggingTo = GetSelPlace(checkOnly);

            tableausDstIndexDragTo = groupPlaceDraggingTo - GP_TABLEAU;

            // Every other empty tableau, apart from the two indices above, doubles the limit; for
            // example, 2 empty cells and 1 such empty tableau give (2 + 1) * 2 = 6 cards.
            for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
            {
                if (i != tableausDstIndex && tableausNumCards[i] == 0 &&
                    i != tableausDstIndexDragTo)
                {
                    numWasteLands *= 2;
                }
            }

            // The selection size is read again, because the count must match the same checkOnly
            // view used for the limit.
            numSelCards = GetSelNumCards(checkOnly);

            // In the Simon games each neighbouring pair of selected cards with the same suit is
            // subtracted, so a run in one suit counts as fewer cards against the limit.
            if (CurrentGame == GG_SIMPLE_SIMON || CurrentGame == GG_SIMON_JESTER)
            {
                // its suited, if multiple cards, we need to subtract Jesters
                if (numSelCards > 1)
                {
                    // Example: suits spade, spade, heart gives one matching pair, so three
                    // selected cards count as two.
                    int numSubtract = 0;

                    // test for Jester
                    for (int i = 1; i < numSelCards; i++)
                    {
                        Suit suit;
                        Rank rank;

                        Suit suitLast;
                        Rank rankLast;

                        // last one
                        if (GetSelCard(i - 1, out suitLast, out rankLast, false, checkOnly))
                        {
                            if (GetSelCard(i, out suit, out rank, false, checkOnly))
                            {
                                if (suit == suitLast)
                                {
                                    numSubtract++;
                                }
                            }
                        }
                    }


                    numSelCards -= numSubtract;
                }
            }

            // The drop is refused when the adjusted selection is larger than the computed limit.
            if (numSelCards > numWasteLands)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Standard selection rules
        /// </summary>
        public bool FreeCellSelection(sbyte button, bool down, sbyte checkOnly)
        {
            // Cells are tried first, then foundations, then tableaus; the first call that handles
            // the input ends the search, and false means none handled it.
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_CELL))
            {
                return true;
            }

            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_FOUNDATION))
            {
                return true;
            }

            // drop target
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// the setup function for Three Wastelands
        /// </summary>
        public void ThreeCellSetup()
        {
            // Three Cell, Baker's Game, Eight Off and Sea Towers all forward to FreeCellSetup,
            // which branches on CurrentGame.
            FreeCellSetup();
        }

        public void BakersGameSetup()
        {
            FreeCellSetup();
        }

        public void EightOffSetup()
        {
            FreeCellSetup();
        }

        public void SeaTowersSetup()
        {
            FreeCellSetup();
        }

        /// <summary>
        /// 8 off deal.
        /// </summary>
        public bool EightOffSetupDeal(int v1, int v2, sbyte checkOnly)
        {
            // Deals the pack with its last four cards going to the cells and all earlier cards
            // going round the tableaus in turn; place codes are 100 plus a cell index or 200 plus
            // a tableau index.
            int i;
            int t;
            int c;

            // cells
            t = 0;
            c = 0;

            Deal d = GenCurrent.Deal;
            Deck deck = GenCurrent.Deck;

            // Fails without changing any place when the game is not initialised or the deal holds
            // no cards.
            if (!GenCurrent.InitOk || d.Cards.Length <= 0)
            {
                return false;
            }

            // final check we can deal from the deck
            if (deck._vars.NumCards < d.Cards.Length)
            {
                // Fails when the deck holds fewer cards than the deal needs.
                return false;
            }

            // place them all going up
            for (i = 0; i < d.Cards.Length; i++)
            {
                // With 52 cards, indices 48 to 51 go to cells 0 to 3; the other 48 go round the 8
                // tableaus, 6 to each.
                if (i >= d.Cards.Length - 4)
                {
                    d.Place[i] = 100 + c;
                    c++;
                }
                else
                {
                    d.Place[i] = 200 + t;
                    t++;

                    // t wraps to the first tableau once every tableau has had a card.
                    if (t >= GenCurrent.Tableaus.NumGroups)
                    {
                        t = 0;
                    }
                }

                // Every dealt card is face up, as FreeCellSetup's DealType requires.
                d.Cards[i].FaceUp = true;
            }

            return true;
        }

        /// <summary>
        /// Sea Towers deal.
        /// </summary>
        public bool SeaTowersSetupDeal(int v1, int v2, sbyte checkOnly)
        {
            // Deals the two cards at indices 50 and 51 to cells 0 and 3 and every other card round
            // the tableaus in turn.
            int i = 0;
            int t = 0;

            Deal d = GenCurrent.Deal;
            Deck deck = GenCurrent.Deck;

            // Same guards as the Eight Off deal: no placement without an initialised game and
            // enough cards in the deck.
            if (!GenCurrent.InitOk || d.Cards.Length <= 0)
            {
                return false;
            }

            // final check we can deal from the deck
            if (deck._vars.NumCards < d.Cards.Length)
            {
                return false;
            }

            // place them all going up
            for (i = 0; i < d.Cards.Length; i++)
            {
                // The indices are fixed, so this split matches a 52-card pack: the other 50 cards
                // go round the 10 tableaus, 5 to each.
                if (i == 50 || i == 51)
                {
                    // the last 2 cards go to the first and last cells
                    d.Place[i] = 100 + ((i - 50) * 3);
                }
                else
                {
                    // Round-robin over the tableaus, wrapping to the first once each has a card.
                    d.Place[i] = 200 + t;
                    t++;

                    if (t >= GenCurrent.Tableaus.NumGroups)
                    {
                        t = 0;
                    }
                }

                // all cards face up
                d.Cards[i].FaceUp = true;
            }

            return true;
        }

        /// <summary>
        /// To test if we are a Free Cell variation.
        /// </summary>
        public bool IsCurrentGameAFreeCellVariation()
        {
            // True only for FreeCell, Three Cell, Baker's Game, Eight Off and Sea Towers, the five
            // games FreeCellSetup handles by name.
            if (CurrentGame == GG_FREECELL)
            {
                return true;
            }

            if (CurrentGame == GG_THREECELL)
            {
                return true;
            }

            if (CurrentGame == GG_BAKERS_GAME)
            {
                return true;
            }

            if (CurrentGame == GG_EIGHT_OFF)
            {
                return true;
            }

            if (CurrentGame == GG_SEA_TOWERS)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// New setup function, for Klondike.
        /// </summary>
        public void KlondikeSetup()
        {
            // Same ref pattern as FreeCellSetup: the rule assignments write straight into
            // GenCurrent.Vars.
            ref GenClass.SelectionRule pickupRule = ref GenCurrent.Vars.SelPickupRule;
            ref GenClass.SelectionRule dropRule = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY());

            Clear();

            // The second argument is the number of layout cards, and each value matches the
            // tableau count set further down: 1 + 2 + ... + 9 = 45 for Double Klondike, 1 + ... +
            // 13 = 91 for Triple Klondike and 1 + ... + 7 = 28 by default.
            if (CurrentGame == GG_DOUBLE_KLONDIKE)
            {
                // two decks
                SetAttrs(104, 45, DealType.Klondike, 1.0f);
            }
            else if (CurrentGame == GG_TRIPLE_KLONDIKE)
            {
                // three decks
                SetAttrs(156, 91, DealType.Klondike, 1.0f);
            }
            else if (CurrentGame == GG_EASTHAVEN)
            {
                // Easthaven games deal three cards per tableau: 7 x 3 = 21 here, 8 x 3 = 24 for
                // Double and 12 x 3 = 36 for Triple Easthaven.
                SetAttrs(52, 21, DealType.LastCardsFaceUp, 1.0f);
            }
            else if (CurrentGame == GG_DOUBLE_EASTHAVEN)
            {
                SetAttrs(104, 24, DealType.LastCardsFaceUp, 1.0f);
            }
            else if (CurrentGame == GG_TRIPLE_EASTHAVEN)
            {
                SetAttrs(156, 36, DealType.LastCardsFaceUp, 1.0f);
            }
            else if (CurrentGame == GG_BLIND_ALLEYS)
            {
                // Blind Alleys deals 6 x 3 = 18 and Westcliff 10 x 3 = 30, again three per
                // tableau.
                SetAttrs(52, 18, DealType.LastCardsFaceUp, 1.0f);
            }
            else if (CurrentGame == GG_WESTCLIFF)
            {
                SetAttrs(52, 30, DealType.LastCardsFaceUp, 1.0f);
            }
            else if (IsGameAustralianPatience(-1))
            {
                // all face up at start
                SetAttrs(52, 28, DealType.AllCardsFaceUp, 1.0f);
            }
            else
            {
                // one deck of cards, 28 cards on layout
                SetAttrs(52, 28, DealType.Klondike, 1.0f);
            }


            // false for the Easthaven games
            bool dealForWasteLand = true;

            // The Easthaven games have no waste pile; their deck deals straight to the tableaus in
            // KlondikeSelection.
            if (CurrentGame == GG_EASTHAVEN || CurrentGame == GG_DOUBLE_EASTHAVEN ||
                CurrentGame == GG_TRIPLE_EASTHAVEN)
            {
                dealForWasteLand = false;
            }

            pickupRule.FoundationRule = GS_NO_RULE;

            if (CurrentGame == GG_THUMB_AND_POUCH)
            {
                // Thumb and Pouch builds in different suits, Australian Patience lets any run be
                // lifted, and the rest alternate colours.
                pickupRule.TableauRule = GS_DIFFERENT_SUIT_DOWN;
            }
            else if (IsGameAustralianPatience(-1))
            {
                pickupRule.TableauRule = GS_NO_RULE;
            }
            else
            {
                pickupRule.TableauRule = GS_ALTERNATE_DOWN;
            }

            // Waste pickup is only opened up for games that have a waste pile.
            if (dealForWasteLand)
            {
                pickupRule.WasteRule = GS_NO_RULE;
            }

            dropRule.FoundationRule = GS_FOUNDATION_UP;

            if (CurrentGame == GG_THUMB_AND_POUCH)
            {
                dropRule.TableauRule = GS_DIFFERENT_SUIT_DOWN;
            }
            else if (IsGameAustralianPatience(-1))
            {
                // Australian Patience lifts any run but accepts drops only in suit.
                dropRule.TableauRule = GS_SAME_SUIT_DOWN;
            }
            else
            {
                dropRule.TableauRule = GS_ALTERNATE_DOWN;
            }

            // Drop a card into an empty cascade
            if (CurrentGame == GG_THUMB_AND_POUCH || CurrentGame == GG_KLONDIKE_EASIER ||
                CurrentGame == GG_EASTHAVEN || CurrentGame == GG_DOUBLE_EASTHAVEN || 
                CurrentGame == GG_TRIPLE_EASTHAVEN || CurrentGame == GG_BLIND_ALLEYS || 
                CurrentGame == GG_WESTCLIFF)
            {
                // These games accept any card in an empty tableau; the second list allows only
                // kings, and any game in neither list keeps whatever space rule Clear leaves.
                dropRule.TableauSpaceRule = GS_NO_RULE;
            }
            else if (CurrentGame == GG_KLONDIKE || CurrentGame == GG_LAS_VEGAS || 
                     CurrentGame == GG_LAS_VEGAS_EASIER || CurrentGame == GG_DOUBLE_KLONDIKE || 
                     CurrentGame == GG_TRIPLE_KLONDIKE || IsGameAustralianPatience(-1) )
            {
                dropRule.TableauSpaceRule = GS_SPACE_KING_ONLY;
                GenCurrent.Vars.TableauSpaceRank = (sbyte)Rank.King;
            }


            // Cards can never be dropped onto the waste.
            dropRule.WasteRule = GS_DISABLE;


            // new deal setup function
            SetDealSetupFunc(StdDealToTableaus);

            // standard selection rules
            SetSelectionFunc(KlondikeSelection);

            // normal
            SetAutoplayFunc(StdAutoplay);

            // important, so we can see spaces in Cliff/East haven
            GenCurrent.Vars.TableauShowSpaces = true;
            // important, we want to shortcut our to foundation test
            GenCurrent.Vars.QuickCheckFoundationsFirst = true;

            // the number of wastelands we can have
            short? numWasteLands;

            numWasteLands = null;

            // Passing false leaves out Double and Triple Klondike, which get 22 below; the
            // Easthaven games and Australian Patience keep null.
            if (IsGameKlondikeOrLasVegas(false))
            {
                numWasteLands = (short)20;
            }
            else if (CurrentGame == GG_THUMB_AND_POUCH)
            {
                numWasteLands = (short)20;
            }
            else if (CurrentGame == GG_BLIND_ALLEYS)
            {
                numWasteLands = 16;
            }
            else if (CurrentGame == GG_WESTCLIFF)
            {
                numWasteLands = 16;
            }
            else if (CurrentGame == GG_DOUBLE_KLONDIKE)
            {
                numWasteLands = 22;
            }
            else if (CurrentGame == GG_TRIPLE_KLONDIKE)
            {
                numWasteLands = 22;
            }

            // change the overrides here
            if (CurrentGame == GG_DOUBLE_KLONDIKE || CurrentGame == GG_TRIPLE_KLONDIKE ||
                CurrentGame == GG_DOUBLE_EASTHAVEN || CurrentGame == GG_TRIPLE_EASTHAVEN)
            {
                // double/triple decks... clustered psoitions
                short numTableaus = 9;

                // Cascade counts: nine by default, eight for Double Easthaven, and the named
                // Klondike and twelve for Triple Easthaven.
                if (CurrentGame == GG_DOUBLE_EASTHAVEN)
                {
                    numTableaus = 8;
                }

                if (CurrentGame == GG_TRIPLE_KLONDIKE)
                {
                    numTableaus = 13;
                }

                if (CurrentGame == GG_TRIPLE_EASTHAVEN)
                {
                    numTableaus = 12;
                }

                // Four foundations per pack: eight for two packs, twelve for three.
                short numFoundations = 8;

                if (CurrentGame == GG_TRIPLE_KLONDIKE || CurrentGame == GG_TRIPLE_EASTHAVEN)
                {
                    numFoundations = 12;
                }

                // On mobile the foundations start at -GGLX_CW(0), the deck sits to the right of
                // the last foundation and the waste to the left of the deck; the desktop branch
                // mirrors this, with the deck to the left of the first foundation and the waste to
                // its right.
                if (IsMobileLayout())
                {
                    StdSetNFoundationsPosition(
                        numFoundations, 13, -GGLX_CW(0), GTL.FndY,
                        GGLX_CW(1), 0.0f, 1, 1,
                        Rank.AceLow);

                    StdSetNTableausPosition(
                        numTableaus, 0.0f, GTL.TabY, GGLX_CW(2),
                        true, numWasteLands);

                    // The deck is placed from the last foundation, so the foundations must be
                    // positioned first.
                    StdSetDeckPos(GenCurrent.Foundations[numFoundations - 1]._vars.Pos.X + GGLX_CW(3), GTL.FndY,
                        1, false);

                    if (dealForWasteLand)
                    {
                        StdSetWastePos(GenCurrent.Deck._vars.Pos.X - GGLX_CW(4), GTL.FndY, 1,
                            true, null, true);
                    }

                    // On mobile the deck and every tableau get RotateReverse, so they turn the
                    // opposite way.
                    GenCurrent.Deck._vars.RotateReverse = true;

                    for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                    {
                        GenCurrent.Tableaus[i]._vars.RotateReverse = true;
                    }
                }
                else
                {
                    StdSetNFoundationsPosition(
                        numFoundations, 13, GGLX_CW(0), GTL.FndY,
                        GGLX_CW(1), 0.0f, 1, 1,
                        Rank.AceLow);

                    StdSetNTableausPosition(
                        numTableaus, 0.0f, GTL.TabY, GGLX_CW(2),
                        true, numWasteLands);

                    // The desktop deck sits GGLX_CW(3) to the left of the first foundation.
                    StdSetDeckPos(GenCurrent.Foundations[0]._vars.Pos.X - GGLX_CW(3), GTL.FndY,
                        1, false);

                    if (dealForWasteLand)
                    {
                        StdSetWastePos(GenCurrent.Deck._vars.Pos.X + GGLX_CW(4), GTL.FndY, 1,
                            true, null, true);
                    }
                }
            }
            else
            {
                // Blind Alleys uses 6 tableaus, Westcliff 10 and the other single-pack games 7,
                // matching the layout counts passed to SetAttrs.
                short numTableaus;

                if (CurrentGame == GG_BLIND_ALLEYS)
                {
                    numTableaus = 6;
                }
                else if (CurrentGame == GG_WESTCLIFF)
                {
                    numTableaus = 10;
                }
                else
                {
                    // standard Klondike and clones
                    numTableaus = 7;
                }

                // On mobile the four foundations start at NearLeftX, the deck mirrors the first
                // foundation's X, and the waste sits one card width plus a small gap to the left
                // of the deck.
                if (IsMobileLayout())
                {
                    StdSetNFoundationsPosition(
                        4, 13, GTL.NearLeftX, GTL.FndY,
                        GTL.CardSmallGapX, 0.0f, 0, 1,
                        Rank.AceLow);

                    // the number of tableaus if different for games
                    StdSetNTableausPosition(
                        numTableaus, 0.0f, GTL.TabY, GTL.CardMedGapX,
                        true, numWasteLands);


                    StdSetDeckPos(-GenCurrent.Foundations[0]._vars.Pos.X,
                        GenCurrent.Foundations[0]._vars.Pos.Y,
                        1, false);

                    if (dealForWasteLand)
                    {
                        StdSetWastePos(GenCurrent.Deck._vars.Pos.X - _loadCards.CardWidth - GTL.CardSmallGapX,
                            GenCurrent.Foundations[0]._vars.Pos.Y,
                            1, true, null, true);
                    }

                    // override decks, so that we rotate the correct way around.
                    GenCurrent.Deck._vars.RotateReverse = true;


                    for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                    {
                        GenCurrent.Tableaus[i]._vars.RotateReverse = true;
                    }
                }
                else
                {
                    // On desktop the deck takes the mirror of foundation 3's X and the waste the
                    // mirror of foundation 2's, both in the foundation row.
                    StdSet4FoundationsPosition(Rank.AceLow, -1.0f, false);

                    // the number of tableaus if different for games
                    StdSetNTableausPosition(
                        numTableaus, 0.0f, GTL.TabY,
                        _loadCards.CardWidth * 0.08f, true, numWasteLands);


                    StdSetDeckPos(-GenCurrent.Foundations[3]._vars.Pos.X,
                        GenCurrent.Foundations[0]._vars.Pos.Y,
                        1, false);

                    if (dealForWasteLand)
                    {
                        StdSetWastePos(-GenCurrent.Foundations[2]._vars.Pos.X,
                            GenCurrent.Foundations[0]._vars.Pos.Y,
                            1, true, null, true);
                    }
                }
            }

            // With no waste pile, the waste line is hidden and the deck no longer draws a space
            // once it is empty.
            if (!dealForWasteLand)
            {
                // disable waste line
                GenCurrent.Vars.ShowWaste = false;
                GenCurrent.Deck._vars.RenderSpaceIfEmpty = false;
            }

            if (CurrentGame == GG_BLIND_ALLEYS)
            {
                // For Blind Alleys, KlondikeSelection uses this count as the number of times the
                // waste may still go back to the deck when the deck runs out, lowering it by one
                // each time.
                GenCurrent.Vars.CVar1 = 1; // num cards to flip (from waste to deck)
            }

            // re-calc the card space for the deck group
            GamesUpdateDeckCardSpaceForGame(true);


            // Called once every group has been placed and the deck card space recalculated.
            FinishedInit();
        }

        /// <summary>
        /// Standard selection rules
        /// </summary>
        public bool KlondikeSelection(sbyte button, bool down, sbyte checkOnly)
        {
            // pick up from a tableau or drop to a tableau
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
            {
                // Tableau, foundation and waste are tried first; only then is a click on the deck
                // handled.
                return true;
            }

            // pick up or drop onto the foundation
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_FOUNDATION))
            {
                return true;
            }

            // pick up from the waste (done before the deck pickup)
            if (StdSelectionPickup(button, down, checkOnly, GP_WASTE))
            {
                return true;
            }

            // Any input that is not a click on the deck is left unhandled.
            if (!GamesClickedOnDeck(button, down, checkOnly))
            {
                // not handled by us
                return false;
            }

            if (CurrentGame == GG_EASTHAVEN ||
                CurrentGame == GG_DOUBLE_EASTHAVEN || CurrentGame == GG_TRIPLE_EASTHAVEN)
            {
                // An Easthaven deal from an empty deck is left unhandled.
                if (GenCurrent.Deck._vars.NumCards <= 0)
                {
                    return false;
                }

                // deal up to the number of tableaus, unless we don't have enough
                int numTableaus = GenCurrent.Tableaus.NumGroups;
                // One card goes to each tableau, limited by the cards left: with 7 tableaus and 4
                // cards left, only 4 are dealt.
                if (numTableaus > GenCurrent.Deck._vars.NumCards)
                {
                    numTableaus = GenCurrent.Deck._vars.NumCards;
                }

                // move from the deck to N cascades
                _game.GetAnim().SetupMoveNCardsFromDeckToTableau(numTableaus, 0, 1, 0.3f);
                // Autoplay runs once the deal animation finishes.
                _game.GetAnim().SetFinishCB(StdAutoplay);

                return true;
            }

            // is there a card in the deck? no? then
            if (GenCurrent.Deck._vars.NumCards <= 0)
            {
                // Thumb and Pouch, Las Vegas, Westcliff and Australian Patience allow no redeal:
                // the click counts as handled but nothing moves.
                if (CurrentGame == GG_THUMB_AND_POUCH ||
                    CurrentGame == GG_LAS_VEGAS || CurrentGame == GG_WESTCLIFF ||
                    CurrentGame == GG_AUSTRALIAN_PATIENCE)
                {
                    // sorry, not allowed
                    return true;
                }

                if (CurrentGame == GG_BLIND_ALLEYS)
                {
                    // Blind Alleys stops redealing once its count in CVar1 reaches zero.
                    if (GenCurrent.Vars.CVar1 <= 0)
                    {
                        return true;
                    }

                    // reduce so you can not flip
                    GenCurrent.Vars.CVar1--;
                    // The deck card space is recalculated after the count changes.
                    GamesUpdateDeckCardSpaceForGame(true);
                }

                // all others
                GamesMoveWasteToDeck();
            }
            else
            {
                // the deck has some cards:

                if (CurrentGame == GG_KLONDIKE || CurrentGame == GG_KLONDIKE_EASIER ||
                    CurrentGame == GG_DOUBLE_KLONDIKE || CurrentGame == GG_TRIPLE_KLONDIKE)
                {
                    // The Klondike, Klondike Easier, Double and Triple Klondike games turn three
                    // cards at a time; every other game reaching here turns one.
                    GamesMoveNCardsFromDeckToWaste(3, StdAutoplay, 0.6f);
                }
                else
                {
                    GamesMoveNCardsFromDeckToWaste(1, StdAutoplay, 0.6f);
                }
            }

            return true;
        }

        /// <summary>
        /// the setup function for Las Vegas
        /// </summary>
        public void LasVegasSetup()
        {
            // These variants all forward to KlondikeSetup, which branches on CurrentGame.
            KlondikeSetup();
        }

        /// <summary>
        /// new standard
        /// </summary>
        public void ThumbAndPouchSetup()
        {
            KlondikeSetup();
        }

        public void DoubleKlondikeSetup()
        {
            KlondikeSetup();
        }

        public void TripleKlondikeSetup()
        {
            KlondikeSetup();
        }

        public void EasthavenSetup()
        {
            KlondikeSetup();
        }

        public void DoubleEasthavenSetup()
        {
            KlondikeSetup();
        }

        public void TripleEasthavenSetup()
        {
            KlondikeSetup();
        }

        public void BlindAlleysSetup()
        {
            KlondikeSetup();
        }

        public void WestcliffSetup()
        {
            KlondikeSetup();
        }

        public void AustralianPatienceSetup()
        {
            KlondikeSetup();
        }

        /// <summary>
        /// Is the game Klondike or Las Vegas for special processing.
        /// </summary>
        public bool IsGameKlondikeOrLasVegas(bool includeDoubleAndTripleKlondikes = false)
        {
            // True for Klondike, Klondike Easier, Las Vegas and Las Vegas Easier; the flag adds
            // Double and Triple Klondike.
            if (CurrentGame == GG_KLONDIKE)
            {
                return true;
            }

            if (CurrentGame == GG_KLONDIKE_EASIER)
            {
                return true;
            }

            if (CurrentGame == GG_LAS_VEGAS)
            {
                return true;
            }

            if (CurrentGame == GG_LAS_VEGAS_EASIER)
            {
                return true;
            }

            if (includeDoubleAndTripleKlondikes)
            {
                if (CurrentGame == GG_DOUBLE_KLONDIKE)
                {
                    return true;
                }

                if (CurrentGame == GG_TRIPLE_KLONDIKE)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// is gameNum an Australian Patiance game/
        /// </summary>
        public bool IsGameAustralianPatience(int gameNum = -1)
        {
            // A negative gameNum means the current game is checked.
            if (gameNum < 0)
            {
                gameNum = CurrentGame;
            }


            if (gameNum < 0)
            {
                // If CurrentGame is also negative, an internal error is logged and the answer is
                // false.
                Engine.Log.ErrorInternalError(null);
                return false;
            }

            // Both Australian Patience and its easier variant count.
            if (gameNum == GG_AUSTRALIAN_PATIENCE)
            {
                return true;
            }

            if (gameNum == GG_AUSTRALIAN_PATIENCE_EASIER)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Klondike +
        /// </summary>
        public bool IsGameAKlondikeVariant()
        {
            // Covers every game KlondikeSetup handles by name, plus the two Agnes games.
            if (IsGameKlondikeOrLasVegas(false))
            {
                return true;
            }

            if (IsGameAustralianPatience(-1))
            {
                return true;
            }

            if (CurrentGame == GG_DOUBLE_KLONDIKE)
            {
                return true;
            }

            if (CurrentGame == GG_TRIPLE_KLONDIKE)
            {
                return true;
            }

            if (CurrentGame == GG_EASTHAVEN)
            {
                return true;
            }

            if (CurrentGame == GG_DOUBLE_EASTHAVEN)
            {
                return true;
            }

            if (CurrentGame == GG_TRIPLE_EASTHAVEN)
            {
                return true;
            }

            if (CurrentGame == GG_BLIND_ALLEYS)
            {
                return true;
            }

            if (CurrentGame == GG_WESTCLIFF)
            {
                return true;
            }

            if (CurrentGame == GG_THUMB_AND_POUCH)
            {
                return true;
            }

            if (CurrentGame == GG_AGNES_BERNAUER)
            {
                return true;
            }

            if (CurrentGame == GG_AGNES_SOREL)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// The new setup function, for Poker/Triangle.
        /// </summary>
        public void PokerSetup()
        {
            // Same ref pattern: the rule assignments write straight into GenCurrent.Vars.
            ref GenClass.SelectionRule pickupRule = ref GenCurrent.Vars.SelPickupRule;
            ref GenClass.SelectionRule dropRule = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY());

            Clear();

            // No cards go to the layout at deal time; all 52 stay in the deck and are placed from
            // there.
            SetAttrs(52, 0, DealType.AllCardsFaceUp, 1.0f);

            SetSelectionFunc(PokerSelection);
            SetAutoplayFunc(PokerAutoplay);
            SetConfirmDropSelectionFunc(PokerConfirmDropSelection);

            // Cards may always be picked up from the deck.
            pickupRule.DeckRule = GS_NO_RULE;

            if (CurrentGame == GG_POKER_SHUFFLE)
            {
                // Only Poker Shuffle lets a card be lifted back out of the grid.
                pickupRule.ReserveRule = GS_NO_RULE;
            }

            // allow the reserve to be filled
            dropRule.ReserveRule = GS_NO_RULE;

            // use aces high
            GenCurrent.Vars.AcesHigh = true;


            //
            StdSetupReserve(1, false, true, true, false);


            // setup the positions
            StdSetNReservesPosition(25, 0.0f, 0.0f,
                _loadCards.CardWidth * 0.1f, 0.0f, false, 1);

            // now we have the positions, arrange them in a 5 x 5 layout
            for (int x = 0; x < 5; x++)
            {
                for (int y = 0; y < 5; y++)
                {
                    // The 25 reserves form the grid row by row: index y * 5 + x, so Reserves[0..4]
                    // is row 0 and Reserves[i * 5] is the first card of row i.
                    CardGroup group = GenCurrent.Reserves[y * 5 + x];

                    // Columns are 1.1 card widths apart: x = 0 lands at -2.25 card widths and x =
                    // 4 at 2.15 card widths.
                    group._vars.Pos.X = _loadCards.CardWidth * 1.1f * (x - 2.5f) + _loadCards.CardWidth * 0.5f;
                    // Row 0 gets a factor of 1.5 and row 4 a factor of -2.5 times GGLY_CH(0), each
                    // shifted by GGLY_CH(1).
                    group._vars.Pos.Y = GGLY_CH(0) * (4 - y - 2.5f) + GGLY_CH(1);

                    // Alignment is refreshed after the move so each group lays out its cards at
                    // the new position; the deck is then placed 1.3 card widths right of
                    // Reserves[4], level with Reserves[10] in the middle row.
                    group.RefreshAlignment(0, false, 0, 0, 0, 0, false);
                }
            }


            //
            // deck to the right of the reserves.
            //
            StdSetDeckPos(GenCurrent.Reserves[4]._vars.Pos.X + _loadCards.CardWidth * 1.3f,
                GenCurrent.Reserves[10]._vars.Pos.Y,
                1, true);


            // The main position is derived from the finished grid: one GGLX_CW(1) left of the
            // first column, and offset by GGLY_CH(3) from the Y of Reserves[24] in the last row.
            pokerXMain = GenCurrent.Reserves[0]._vars.Pos.X - GGLX_CW(1);
            pokerYMain = GenCurrent.Reserves[24]._vars.Pos.Y - GGLY_CH(3);

            // need two lists, X and Y, for the horz/vert scores.

            for (int i = 0; i < 5; i++)
            {
                // Each column's X is read from row 0, one entry per column.
                pokerXVals[i] = GenCurrent.Reserves[i]._vars.Pos.X;
            }

            for (int i = 0; i < 5; i++)
            {
                // drop down a little bit below the card centre
                pokerYVals[i] = GenCurrent.Reserves[i * 5]._vars.Pos.Y - GGLY_CH(4);
            }

            // Scores are calculated only after the main position and both position lists are
            // filled in.
            PokerCalcScores();

            // Finishes set-up once the grid, deck and score positions are in place.
            FinishedInit();
        }
    }
}

/*
 * Sets up and plays several solitaire layouts as GenClass members: each setup method clears the
 * table, sets card counts and pickup and drop rules, positions the card groups, registers its
 * deal, selection, autoplay or drop-confirm callbacks, and then calls FinishedInit. Deal callbacks
 * fill deal.Place with a target group and deal.Cards with a face state for each dealt position.
 * Selection callbacks try pickup and drop handlers in a fixed order and stop at the first one that
 * acts. Some autoplay callbacks start an animation and register themselves as its finish callback,
 * so they run again after each card lands. All shared state lives in GenCurrent (Deal, Deck,
 * Tableaus, Reserves, Vars).
 */
using System.Collections.Generic;
using CardsCore;
using BrasaRix;
using BrasaRix.Cards.GUI;

namespace Solitaire.Core
{
    public partial class GenClass
    {
        /// <summary>
        /// Reorders the deck so the first eight dealt positions hold one ace and one king of each
        /// suit. Those eight go to group 10 plus suit (aces) or 10 plus suit plus 4 (kings), and
        /// every later card goes to the next reserve. Dealt position i reads deck index
        /// NumCards-1-i, so "first dealt" means the highest deck indices. Returns false when init
        /// failed, the deal is empty, or the deck holds fewer cards than the deal.
        /// </summary>
        public bool TwentySetupDeal(int v1, int v2, sbyte checkOnly)
        {
            int i;
            GenClass.Deal deal = this.GenCurrent.Deal;
            GenClass.Deck deck = this.GenCurrent.Deck;
            int reserveIndex = 0;
            Cards.Rank rank;
            if (!this.GenCurrent.InitOk || deal.Cards.Length <= 0 || this.GenCurrent.Deck._vars.NumCards < (int)deal.Cards.Length)
            {
                return false;
            }
            int swapIndex = 0;
            // One flag per suit, indexed by (int)suit. Only the first ace and the first king of
            // each suit found by the second pass are pulled forward; any later ace or king of the
            // same suit stays where it is.
            sbyte[] acePlaced = new sbyte[4];
            sbyte[] kingPlaced = new sbyte[4];
            // First pass: any ace or king in the eight first-dealt positions (deck indices
            // NumCards-1 down to NumCards-8) is swapped with an ordinary card from the low end of
            // the deck. This puts every ace and king inside the range the second pass scans, so
            // none can be missed or swapped away by it.
            for (i = 0; i < 8; i++)
            {
                int lastIndex = deck._vars.NumCards - 1;
                // Skips aces and kings at the low end so the swap partner is always an ordinary
                // card. The loop relies on the deck holding some card that is neither.
                do
                {
                    Cards.Suit suit;
                    this.GetCardSuitAndRank(deck.GetCard(swapIndex), this.GenCurrent.Vars.AcesHigh, out suit, out rank);
                    if (rank == Cards.Rank.AceLow || rank == Cards.Rank.King)
                    {
                        swapIndex++;
                    }
                }
                while (rank == Cards.Rank.AceLow || rank == Cards.Rank.King);
                Cards.Suit bottomSuit;
                Cards.Rank bottomRank;
                this.GetCardSuitAndRank(deck.GetCard(lastIndex - i), this.GenCurrent.Vars.AcesHigh, out bottomSuit, out bottomRank);
                if (bottomRank == Cards.Rank.AceLow || bottomRank == Cards.Rank.King)
                {
                    // The low-end slot now holds the ace or king that was moved out, so swapIndex
                    // steps past it before the next search.
                    Cards.SwapCards(deck.GetCard(swapIndex), deck.GetCard(lastIndex - i), false);
                    swapIndex++;
                }
            }
            // swapIndex now counts the picks placed at the dealing end; pick k goes to deck index
            // NumCards-1-k.
            swapIndex = 0;
            // Scans dealt positions from 8 onward. For example, if the first ace of some suit is
            // found at position 30, it swaps with position 0 and the next pick swaps with position
            // 1. The displaced ordinary card lands at position 30, which the scan has already
            // passed.
            for (i = 8; i < deck._vars.NumCards; i++)
            {
                int lastIndex = deck._vars.NumCards - 1;
                Cards.Suit cardSuit;
                Cards.Rank cardRank;
                this.GetCardSuitAndRank(deck.GetCard(lastIndex - i), this.GenCurrent.Vars.AcesHigh, out cardSuit, out cardRank);
                if ((cardRank == Cards.Rank.AceLow && acePlaced[(int)cardSuit] == 0 || cardRank == Cards.Rank.King && kingPlaced[(int)cardSuit] == 0))
                {
                    Cards.SwapCards(deck.GetCard(lastIndex - swapIndex), deck.GetCard(lastIndex - i), false);
                    swapIndex++;
                    if (cardRank == Cards.Rank.AceLow)
                    {
                        acePlaced[(int)cardSuit] = 1;
                    }
                    if (cardRank == Cards.Rank.King)
                    {
                        kingPlaced[(int)cardSuit] = 1;
                    }
                }
            }
            // Exactly eight picks (four aces, four kings) are expected. A shortfall is logged as
            // an internal error, but the deal still goes ahead.
            if (swapIndex != 8)
            {
                Engine.Log.ErrorInternalError(null);
            }
            for (i = 0; i < deal.Cards.Length; i++)
            {
                Cards.Suit dealSuit;
                Cards.Rank dealRank;
                this.GetCardSuitAndRank(deck.GetCard(deck._vars.NumCards - 1 - i), this.GenCurrent.Vars.AcesHigh, out dealSuit, out dealRank);
                // Only the first eight positions can go to the ace and king groups; an ace or king
                // further into the deal goes to a reserve like any other card.
                if (i >= 8 || dealRank != Cards.Rank.AceLow)
                {
                    if (i >= 8 || dealRank != Cards.Rank.King)
                    {
                        // Reserves fill in deal order: position 8 goes to reserve 0, position 9 to
                        // reserve 1, and so on.
                        deal.Place[i] = (short)(GP_RESERVE + reserveIndex);
                        reserveIndex++;
                    }
                    else
                    {
                        deal.Place[i] = (short)(10 + dealSuit + 4);
                    }
                }
                else
                {
                    deal.Place[i] = (short)(10 + dealSuit);
                }
                deal.Cards[i].FaceUp = true;
            }
            // Twenty reserve cards are expected, so a 28-card deal. Any other count is logged, but
            // true is still returned.
            if (reserveIndex != 20)
            {
                Engine.Log.Error("Internal Error [2]");
            }
            return true;
        }

        /// <summary>
        /// Tries, in order: picking up from a reserve, dropping on a reserve, then dropping on
        /// group 10. Returns true at the first handler that acts.
        /// </summary>
        public bool TwentySelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (this.StdSelectionPickup(button, down, checkOnly, GP_RESERVE))
            {
                return true;
            }
            if (this.StdSelectionDrop(button, down, checkOnly, GP_RESERVE, false) > 0)
            {
                return true;
            }
            if (this.StdSelectionDrop(button, down, checkOnly, 10, false) > 0)
            {
                return true;
            }
            // A click on a non-empty deck starts an animated move of cards from the deck to the
            // reserves and clears the finish callback. The method returns false even though the
            // animation has started.
            if (this.GamesClickedOnDeck(button, down, checkOnly) && this.GenCurrent.Deck._vars.NumCards > 0)
            {
                this._game.GetAnim().SetupMoveNCardsFromDeckToReserve(20, 0, 1, 0.7f);
                this._game.GetAnim().SetFinishCB(null);
                return false;
            }
            return false;
        }

        /// <summary>
        /// A drop outside the reserve range is accepted here and left to that group's own rules. A
        /// reserve accepts a drop only while it is empty; for example, GP_RESERVE+3 holding one
        /// card rejects it.
        /// </summary>
        public bool TwentyConfirmDropSelection(short dropWhere, sbyte checkOnly)
        {
            if (dropWhere < GP_RESERVE || dropWhere >= GP_RESERVE + this.GenCurrent.Reserves.NumGroups)
            {
                return true;
            }
            if (this.GenCurrent.Reserves[(int)dropWhere - GP_RESERVE]._vars.NumCards != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs standard autoplay first. Only when that does nothing and the deck still has cards
        /// does it refill the lowest-numbered empty reserve with one card. Registering itself as
        /// the animation's finish callback makes it run again after the card lands, so empty
        /// reserves fill one per pass until none is empty or the deck runs out.
        /// </summary>
        public bool TwentyAutoplay(int v1, int v2, sbyte checkOnly)
        {
            if (!this.StdAutoplay(v1, v2, checkOnly))
            {
                if (this.GenCurrent.Deck._vars.NumCards > 0)
                {
                    for (int i = 0; i < this.GenCurrent.Reserves.NumGroups; i++)
                    {
                        if (this.GenCurrent.Reserves[i]._vars.NumCards == 0)
                        {
                            this._game.GetAnim().SetupMoveNCardsFromDeckToReserve(1, i, 0, 0.7f);
                            this._game.GetAnim().SetFinishCB(new GenClass.GEN_PROC_CB(this.TwentyAutoplay));
                            return false;
                        }
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deals 104 cards face up to 26 fans through StdDealToFans and removes the deck after the
        /// deal. Cards are picked up one at a time from fans or cells, and dropped on group 10 or
        /// on cells, never on fans.
        /// </summary>
        public void BuffaloBillSetup()
        {
            ref GenClass.SelectionRule pickupRule = ref this.GenCurrent.Vars.SelPickupRule;
            ref GenClass.SelectionRule dropRule = ref this.GenCurrent.Vars.SelDropRule;
            this.SetCardScale(this.GGLSX(), this.GGLSY());
            this.Clear();
            this.SetAttrs(104, 104, GenClass.DealType.AllCardsFaceUp, 1.5f);
            this.SetDealSetupFunc(new GenClass.GEN_PROC_CB(this.StdDealToFans));
            this.SetSelectionFunc(new GenClass.GEN_SELECTION_CB(this.BuffaloBillSelection));
            this.SetAutoplayFunc(new GenClass.GEN_PROC_CB(this.StdAutoplay));
            this.GenCurrent.Vars.RemoveDeckAfterDeal = true;
            pickupRule.FanRule = GS_ONE_ONLY;
            pickupRule.CellRule = GS_ONE_ONLY;
            dropRule.FoundationRule = GS_FOUNDATION_FIRST_4_UP_LAST_4_DOWN;
            dropRule.CellRule = GS_ONE_ONLY;
            dropRule.FanRule = GS_DISABLE;
            this.StdSetNFoundationsPosition(8, 13, 0f, this.GTL.FndY, this.GGLX_CW(0), 0f, 1, 2, Cards.Rank.AceLow);
            this._game.GetSolCards().DoSetSpaceRank(Cards.Rank.King, 11);
            this.GenCurrent.Fans.SetNumGroups(26);
            this.GenCurrent.Vars.DontSelectFanAreas = true;
            // Layout walks a rows × columns grid of slots: 5 × 7 for the wide layout, 6 × 5 for
            // portrait mobile. fanIndex counts every slot visited, so slots past fan 25 are
            // visited but not placed.
            int fanIndex = 0;
            int rows = 5;
            int columns = 7;
            bool wideLayout = true;
            if (this.IsMobileLayout() && this.IsPortraitLayout())
            {
                rows = 6;
                columns = 5;
                wideLayout = false;
            }
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    if (fanIndex < this.GenCurrent.Fans.NumGroups)
                    {
                        CardGroup fan = this.GenCurrent.Fans[fanIndex];
                        fan._vars.Pos.X = -this.GGLX_CW(1);
                        if (wideLayout)
                        {
                            if (i == 0 || i == 3)
                            {
                                fan._vars.Pos.X += this.GGLX_CW(2);
                            }
                        }
                        if (!wideLayout && i >= 1 && i <= 4)
                        {
                            fan._vars.Pos.X += this.GGLX_CW(2);
                        }
                        fan._vars.Pos.X += ((float)j * this._loadCards.CardWidth + (float)j * this.GGLX_CW(3));
                        if (!wideLayout && i >= 1 && i <= 4)
                        {
                            fan._vars.Pos.X += ((float)j * this._loadCards.CardWidth * 0.5f);
                        }
                        fan._vars.Pos.Y = -((float)i * this.GGLY_CH(0));
                        fan._vars.Pos.Z = this.OnTableZ;
                        // Each fan gets group id GP_FAN+fanIndex, which is how the GP_FAN pickup
                        // in BuffaloBillSelection reaches it.
                        fan.Setup(this._game.GetCards(), string.Concat("Fan ", fanIndex.ToString()), 4, 0, 1, 1, fan._vars.Pos.X, fan._vars.Pos.Y, fan._vars.Pos.Z, 1, CardGroup.AlignType.HorzFromLeft, 0, 0f, this.CardsXGap, 0f, this.CardsXGap, 0, (short)(GP_FAN + fanIndex), 0);
                        fan._vars.RenderSpaceIfEmpty = false;
                        fan.SetMaxRenderWidth(this.GGLX_CW(4));
                    }
                    fanIndex++;
                    // Wide trace: row 0 stops after j = 5, so it holds 6 fans (0-5). Rows 1 and 2
                    // hold 7 each (6-19). Row 3 holds 6 (20-25) because fanIndex runs out, and row
                    // 4 places none. Rows 0 and 3, one short, were shifted right by GGLX_CW(2).
                    if (wideLayout && i == 0 && j == columns - 2)
                    {
                        j++;
                    }
                    // Portrait trace: rows 1-4 stop after j = 3, so they hold 4 fans each, spread
                    // by an extra half card width per column and shifted by GGLX_CW(2). Rows 0 and
                    // 5 hold 5 each, giving 5 + 16 + 5 = 26 fans exactly.
                    if (!wideLayout && i >= 1 && i <= 4 && j == columns - 2)
                    {
                        j++;
                    }
                }
            }
            List<CardGroup> fans = new List<CardGroup>();
            for (int k = 0; k < this.GenCurrent.Fans.NumGroups; k++)
            {
                fans.Add(this.GenCurrent.Fans[k]);
            }
            this.StdCenterCardGroups(fans, false, true, true);
            // The deck is placed left of fan 6 (the first fan of the second row in the wide
            // layout) near the bottom. The eight cells then take the deck's Y, so the deck must be
            // placed first.
            this.StdSetDeckPos(this.GenCurrent.Fans[6]._vars.Pos.X - this.GGLX_CW(5), this.GTL.NearBottomY, 2, false);
            this.StdSetNCellsPosition(8, 0f, this.GenCurrent.Deck._vars.Pos.Y, this.GGLX_CW(6), 0f, true);
            this.FinishedInit();
        }

        public bool BuffaloBillSelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (this.StdSelectionPickup(button, down, checkOnly, GP_FAN))
            {
                return true;
            }
            if (this.StdSelectionPickup(button, down, checkOnly, GP_CELL))
            {
                return true;
            }
            if (this.StdSelectionDrop(button, down, checkOnly, 10, false) > 0)
            {
                return true;
            }
            if (this.StdSelectionDrop(button, down, checkOnly, GP_CELL, false) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deals 52 cards through MarthaSetupDeal to 12 tableaus laid out as two rows of six.
        /// Tableau pickup and drop both use GS_ALTERNATE_DOWN, and building up by group 10 uses
        /// GS_FOUNDATION_UP.
        /// </summary>
        public void MarthaSetup()
        {
            ref GenClass.SelectionRule pickupRule = ref this.GenCurrent.Vars.SelPickupRule;
            ref GenClass.SelectionRule dropRule = ref this.GenCurrent.Vars.SelDropRule;
            this.SetCardScale(this.GGLSX(), this.GGLSY());
            this.Clear();
            this.SetAttrs(52, 52, GenClass.DealType.None, 1f);
            this.SetDealSetupFunc(new GenClass.GEN_PROC_CB(this.MarthaSetupDeal));
            this.SetSelectionFunc(new GenClass.GEN_SELECTION_CB(this.MarthaSelection));
            this.SetAutoplayFunc(new GenClass.GEN_PROC_CB(this.StdAutoplay));
            pickupRule.FoundationRule = GS_NO_RULE;
            pickupRule.TableauRule = GS_ALTERNATE_DOWN;
            dropRule.FoundationRule = GS_FOUNDATION_UP;
            dropRule.TableauRule = GS_ALTERNATE_DOWN;
            dropRule.TableauSpaceRule = 8;
            this.StdSetDeckPos(0f, -this._loadCards.CardHeight * 2.2f, 2, false);
            this.GenCurrent.Tableaus.SetNumGroups(12);
            this.StdSetNFoundationsPosition(4, 13, this.GGLX_CW(0), this.GGLY_CH(0), 0f, this.GGLY_CH(1), 1, 1, Cards.Rank.AceLow);
            this.GenCurrent.Vars.TableauShowSpaces = true;
            this.StdSetNTableausPosition(12, -this.GGLX_CW(1), this.GTL.FndY, this.GGLX_CW(2), false, new short?(17));
            // Tableaus 6-11 form a second row, each placed directly under tableau i-6 at NearCenY.
            for (int i = 6; i < 12; i++)
            {
                this.GenCurrent.Tableaus[i]._vars.Pos.X = this.GenCurrent.Tableaus[i - 6]._vars.Pos.X;
                this.GenCurrent.Tableaus[i]._vars.Pos.Y = this.GTL.NearCenY;
                this.GenCurrent.Tableaus[i].RefreshAlignment(0, false, 0f, 0f, 0f, 0f, false);
            }
            // Covers indices 0-10. Top-row tableaus 0-5 stop rendering just past tableau 8's Y
            // plus a tenth of a card height, so their fans do not run over the second row;
            // tableaus 6 to 10 get no cap.
            for (int j = 0; j < 11; j++)
            {
                CardGroup tableau = this.GenCurrent.Tableaus[j];
                if (j >= 6)
                {
                    tableau.SetMaxRenderY(false, 0f);
                }
                else
                {
                    tableau.SetMaxRenderY(true, this.GenCurrent.Tableaus[8]._vars.Pos.Y + this._loadCards.CardHeight * 0.1f);
                }
                tableau.RefreshAlignment(0, false, 0f, 0f, 0f, 0f, false);
            }
            this.FinishedInit();
        }

        public bool MarthaSelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (this.StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
            {
                return true;
            }
            if (this.StdSelectionPickupOrDrop(button, down, checkOnly, 10))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deals every position. Aces go face up to group 10 plus their suit. Other cards go
        /// round-robin over the tableaus, and the column only advances on non-aces, so aces leave
        /// no gap. Even rows are face down and odd rows face up: with 48 non-aces over 12 tableaus,
        /// rows 0 and 2 are down and rows 1 and 3 are up.
        /// </summary>
        public bool MarthaSetupDeal(int v1, int v2, sbyte checkOnly)
        {
            GenClass.Deal deal = this.GenCurrent.Deal;
            int row = 0;
            int column = 0;
            if (!this.GenCurrent.InitOk || deal.Cards.Length <= 0 || this.GenCurrent.Deck._vars.NumCards < (int)deal.Cards.Length)
            {
                return false;
            }
            for (int i = 0; i < (int)deal.Cards.Length; i++)
            {
                Cards.Suit suit;
                Cards.Rank rank;
                // Position i reads deck index Cards.Length-1-i, counting back from the end of the
                // dealt range.
                this.GetCardSuitAndRank(this.GenCurrent.Deck.GetCard((int)deal.Cards.Length - i - 1), this.GenCurrent.Vars.AcesHigh, out suit, out rank);
                if (rank != Cards.Rank.AceLow)
                {
                    deal.Place[i] = (short)(GP_TABLEAU + column);
                    // row / 2 * 2 == row holds only for even rows, because integer division drops
                    // the remainder.
                    if (row / 2 * 2 == row)
                    {
                        deal.Cards[i].FaceUp = false;
                    }
                    else
                    {
                        deal.Cards[i].FaceUp = true;
                    }
                    column++;
                    if (column >= this.GenCurrent.Tableaus.NumGroups)
                    {
                        row++;
                        column = 0;
                    }
                }
                else
                {
                    deal.Place[i] = (short)(10 + suit);
                    deal.Cards[i].FaceUp = true;
                }
            }
            return true;
        }

        /// <summary>
        /// Serves both GG_ACCORDION and GG_SPIRAL: 52 tableaus dealt face up by StdDealToTableaus,
        /// with the deck removed after the deal. Selecting a tableau takes its whole stack, and
        /// drop legality is decided by AccordionConfirmDropSel. Any other game keeps the positions
        /// StdSetNTableausPosition gave.
        /// </summary>
        public void AccordionSetup()
        {
            ref GenClass.SelectionRule pickupRule = ref this.GenCurrent.Vars.SelPickupRule;
            ref GenClass.SelectionRule dropRule = ref this.GenCurrent.Vars.SelDropRule;
            this.SetCardScale(this.GGLSX(), this.GGLSY());
            this.Clear();
            this.SetAttrs(52, 52, GenClass.DealType.AllCardsFaceUp, 1.5f);
            this.SetDealSetupFunc(new GenClass.GEN_PROC_CB(this.StdDealToTableaus));
            this.SetSelectionFunc(new GenClass.GEN_SELECTION_CB(this.AccordionSelection));
            this.SetAutoplayFunc(new GenClass.GEN_PROC_CB(this.AccordionAutoplay));
            this.GenCurrent.Vars.RemoveDeckAfterDeal = true;
            pickupRule.TableauRule = GS_NO_RULE;
            dropRule.TableauRule = GS_NO_RULE;
            float leftX = this.GTL.AtLeftX;
            float topY = this.GTL.FndY;
            this.GenCurrent.Vars.TableauShowSpaces = false;
            this.StdSetNTableausPosition(52, leftX, topY, this._loadCards.CardWidth * 0.1f, false, new short?(2));
            this.GenCurrent.Vars.SelectionSelectsEntireTableauStack = true;
            float xDir = 1f;
            float y = topY;
            if (this.CurrentGame == this.GG_ACCORDION)
            {
                this.StdSetDeckPos(leftX, topY, 2, false);
                float xStep = this.GGLX_CW(0);
                float yStep = this.GGLY_CH(0);
                float x = this.GenCurrent.Deck._vars.Pos.X + xStep;
                bool shiftDown = false;
                // Accordion path: the deck takes the first slot and tableaus 0-7 follow in +x.
                // When (i + 2) % 9 == 0 (i = 7, 16, 25, 34, 43), the direction flips and y
                // decreases by yStep. Because x was already advanced, the next tableau (8, 17, …)
                // sits one step past the row end, half a row off the new row, forming the turn.
                // The tableau after it steps back under the row end.
                for (int i = 0; i < 52; i++)
                {
                    CardGroup tableau = this.GenCurrent.Tableaus[i];
                    tableau._vars.Pos.X = x;
                    tableau._vars.Pos.Y = y;
                    if (shiftDown)
                    {
                        tableau._vars.Pos.Y += yStep * 0.5f;
                        shiftDown = false;
                    }
                    x = x + xStep * xDir;
                    if ((i + 2) % 9 == 0)
                    {
                        xDir = -xDir;
                        y = y - yStep;
                        shiftDown = true;
                    }
                    tableau._vars.Align = CardGroup.AlignType.Stacked;
                    tableau.RefreshAlignment(0, false, 0f, 0f, 0f, 0f, false);
                }
                // Each straight run between turn tableaus (0-7, 9-16, 18-25, 27-34, 36-43, 45-51)
                // gets linearly interpolated Y values. The run starts at the previous turn's Y
                // minus half a card height and ends at the next turn's Y plus half a card height.
                // For run 0-7 the step is span/8 and tableau 7 lands at 7/8 of the way. Run 45-51
                // uses count 5, so its step is span/6 and tableau 51 lands exactly on its earlier
                // Y. Turn tableaus keep their Y because k < last skips them.
                for (int j = 0; j < 6; j++)
                {
                    int first = 0;
                    int last = 0;
                    int count = 0;
                    if (j == 0)
                    {
                        first = 0;
                        last = 8;
                        count = 7;
                    }
                    else if (j == 1)
                    {
                        first = 9;
                        last = 17;
                        count = 7;
                    }
                    else if (j == 2)
                    {
                        first = 18;
                        last = 26;
                        count = 7;
                    }
                    else if (j == 3)
                    {
                        first = 27;
                        last = 35;
                        count = 7;
                    }
                    else if (j != 4)
                    {
                        first = 45;
                        last = 52;
                        count = 5;
                    }
                    else
                    {
                        first = 36;
                        last = 44;
                        count = 7;
                    }
                    float startY = (first != 0 ? this.GenCurrent.Tableaus[first - 1]._vars.Pos.Y - this._loadCards.CardHeight * 0.5f : this.GenCurrent.Tableaus[0]._vars.Pos.Y);
                    float endY = (last != 52 ? this.GenCurrent.Tableaus[last]._vars.Pos.Y + this._loadCards.CardHeight * 0.5f : this.GenCurrent.Tableaus[51]._vars.Pos.Y);
                    float span = endY - startY;
                    for (int k = first; k < last; k++)
                    {
                        CardGroup tableau = this.GenCurrent.Tableaus[k];
                        tableau._vars.Pos.Y = startY + span / (float)(count + 1) * (float)(k - first);
                        tableau.RefreshAlignment(0, false, 0f, 0f, 0f, 0f, false);
                    }
                }
                // Turn tableaus 8, 17, 26, 35 and 44 are nudged sideways by 3% of a card width,
                // alternating -1 and +1.
                for (int l = 0; l < 5; l++)
                {
                    int[] rowEnds = new int[] { 8, 17, 26, 35, 44 };
                    int[] nudges = new int[] { -1, 1, -1, 1, -1 };
                    CardGroup tableau = this.GenCurrent.Tableaus[rowEnds[l]];
                    tableau._vars.Pos.X += ((float)nudges[l] * this._loadCards.CardWidth * 0.03f);
                    tableau.RefreshAlignment(0, false, 0f, 0f, 0f, 0f, false);
                }
                // The deck is put in the centring list with all 52 tableaus, so the path and deck
                // slot are centred as one block.
                List<CardGroup> groups = new List<CardGroup>();
                groups.Add(this.GenCurrent.Deck);
                for (int m = 1; m < 53; m++)
                {
                    groups.Add(this.GenCurrent.Tableaus[m - 1]);
                }
                this.StdCenterCardGroups(groups, true, true, true);
            }
            else if (this.CurrentGame == this.GG_SPIRAL)
            {
                // Spiral path: starts along +x, and after placing each turn index the direction
                // changes: 8 and 36 to -y, 15 and 40 to -x, 24 and 45 to +y, 29 and 47 back to +x.
                // Tableaus 0-8, 9-15, 16-24 and 25-29 form the outer loop, and 30 onward the inner
                // loop. Quarter-card Y offsets before 25 and 31 shift everything after them.
                float xStep = this.GGLX_CW(0);
                float yDir = 0f;
                float yStep = this.GGLY_CH(0);
                float x = leftX + this._loadCards.CardWidth * 0.1f;
                y += this._loadCards.CardHeight * 0.1f;
                for (int n = 0; n < 52; n++)
                {
                    CardGroup tableau = this.GenCurrent.Tableaus[n];
                    if (n == 25)
                    {
                        y += this._loadCards.CardHeight * 0.25f;
                    }
                    if (n == 31)
                    {
                        y += this._loadCards.CardHeight * 0.25f;
                    }
                    tableau._vars.Pos.X = x;
                    tableau._vars.Pos.Y = y;
                    x = x + xStep * xDir;
                    y = y + yStep * yDir;
                    if (n == 8 || n == 36)
                    {
                        xDir = 0f;
                        yDir = -1f;
                    }
                    else if (n == 15 || n == 40)
                    {
                        yDir = 0f;
                        xDir = -1f;
                    }
                    else if (n == 24 || n == 45)
                    {
                        xDir = 0f;
                        yDir = 1f;
                    }
                    else if (n == 29 || n == 47)
                    {
                        yDir = 0f;
                        xDir = 1f;
                    }
                    tableau._vars.Align = CardGroup.AlignType.Stacked;
                    tableau.RefreshAlignment(0, false, 0f, 0f, 0f, 0f, false);
                }
                List<CardGroup> groups = new List<CardGroup>();
                for (int o = 0; o < this.GenCurrent.Tableaus.NumGroups; o++)
                {
                    groups.Add(this.GenCurrent.Tableaus[o]);
                }
                this.StdCenterCardGroups(groups, true, true, true);
                // The deck sits on tableau 51, the end of the spiral. It is placed after centring
                // so it uses the centred coordinates.
                this.StdSetDeckPos(this.GenCurrent.Tableaus[51]._vars.Pos.X, this.GenCurrent.Tableaus[51]._vars.Pos.Y, 2, false);
            }
            this.SetConfirmDropSelectionFunc(new GenClass.CONFIRM_DROP_SEL_PROC(this.AccordionConfirmDropSel));
            this.FinishedInit();
        }

        public bool AccordionSelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (this.StdSelectionPickup(button, down, checkOnly, GP_DECK))
            {
                return true;
            }
            if (this.StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts a drop only between tableaus exactly 1 or 3 places apart, in either direction,
        /// and only when the last selected card matches the target's top card in suit or rank.
        /// Tableau 10 onto 7 with two sevens passes; 10 onto 8 (distance 2) fails whatever the
        /// cards. Both indices are checked against the current tableau count, which
        /// AccordionAutoplay keeps shrinking.
        /// </summary>
        public bool AccordionConfirmDropSel(short toWhere, sbyte checkOnly)
        {
            Cards.Rank rank;
            Cards.Suit suit;
            GenClass.Selection selection = this.GenCurrent.Selection;
            int toIndex = toWhere - GP_TABLEAU;
            int fromIndex = selection.FromWhere - GP_TABLEAU;
            if (toIndex < 0 || toIndex >= this.GenCurrent.Tableaus.NumGroups)
            {
                return false;
            }
            if (fromIndex < 0 || fromIndex >= this.GenCurrent.Tableaus.NumGroups)
            {
                return false;
            }
            if (fromIndex - toIndex != 1 && fromIndex - toIndex != 3 && toIndex - fromIndex != 1 && toIndex - fromIndex != 3)
            {
                return false;
            }
            if (this.GetSelNumCards(checkOnly) < 1)
            {
                return false;
            }
            CardGroup target = this.GenCurrent.Tableaus[toIndex];
            Card topCard = target.GetCard(target._vars.NumCards - 1);
            this.GetSelCard(this.GetSelNumCards(checkOnly) - 1, out suit, out rank, null, checkOnly);
            if (topCard._suit != suit && topCard._rank != rank)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Scores 10 points per pile closed up from the starting 52, since AccordionAutoplay lowers
        /// the tableau count: 40 piles left scores 10 × 12 = 120.
        /// </summary>
        public int AccordionCalcScores()
        {
            return 10 * (52 - this.GenCurrent.Tableaus.NumGroups);
        }

        /// <summary>
        /// Runs after each move. A pile holds at most two cards, so the card a move covered goes
        /// face down into the deck, where it no longer counts. An emptied pile is closed up, each
        /// later pile moving one place back, and the game is won when one pile is left.
        /// </summary>
        public bool AccordionAutoplay(int v1, int v2, sbyte checkOnly)
        {
            // The covered card is the one at index 0, so the card moved on top stays. Before each
            // add, the deck's capacity is raised to TotalCards if it is smaller, so the deck can
            // hold every discarded card.
            CardGroupFixedCollection tableaus = this.GenCurrent.Tableaus;
            for (int i = 0; i < tableaus.NumGroups; i++)
            {
                while (tableaus[i]._vars.NumCards > 1)
                {
                    if (this.GenCurrent.Deck.GetMaxNumCards() < this.GenCurrent.Vars.TotalCards)
                    {
                        this.GenCurrent.Deck.SetMaxCards(this.GenCurrent.Vars.TotalCards);
                    }
                    this.GenCurrent.Deck.AddCard(tableaus[i].GetCard(0), false, false, true);
                    this.GenCurrent.Deck.GetTopCard().SetFaceUp(false);
                    tableaus[i].RemoveCard(0);
                }
            }
            // Walks from the last pile down, so closing a gap only shifts piles above i, which
            // were already checked. Each shift moves pile j+1's single remaining card into pile j,
            // then the count drops by one. With piles A, empty, C, D: pile 1 takes C, pile 2 takes
            // D, and three piles remain.
            for (int i = tableaus.NumGroups - 1; i >= 0; i--)
            {
                if (tableaus[i]._vars.NumCards > 0)
                {
                    continue;
                }
                for (int j = i; j < tableaus.NumGroups - 1; j++)
                {
                    if (tableaus[j + 1]._vars.NumCards > 0)
                    {
                        tableaus[j].AddCard(tableaus[j + 1].GetCard(0), false, false, true);
                        tableaus[j + 1].RemoveCard(0);
                    }
                }
                tableaus.SetNumGroups(tableaus.NumGroups - 1);
            }
            if (tableaus.NumGroups == 1)
            {
                this.GameOver();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reuses AccordionSetup, which picks the spiral layout from CurrentGame.
        /// </summary>
        public void SpiralSetup()
        {
            this.AccordionSetup();
        }

        /// <summary>
        /// Deals through AlternationsDeal to seven tableaus. Tableau pickup and drop use
        /// GS_ALTERNATE_DOWN for GG_ALTERNATIONS, GS_ANY_SUIT_DOWN for GG_BREAKWATER, and
        /// GS_SAME_SUIT_DOWN for any other game. Waste cards can be picked up, but drops on the
        /// waste are disabled.
        /// </summary>
        public void AlternationsSetup()
        {
            ref GenClass.SelectionRule pickupRule = ref this.GenCurrent.Vars.SelPickupRule;
            ref GenClass.SelectionRule dropRule = ref this.GenCurrent.Vars.SelDropRule;
            this.SetCardScale(this.GGLSX(), this.GGLSY());
            this.Clear();
            this.SetAttrs(104, 49, GenClass.DealType.None, 1f);
            pickupRule.FoundationRule = GS_NO_RULE;
            if (this.CurrentGame == this.GG_ALTERNATIONS)
            {
                pickupRule.TableauRule = GS_ALTERNATE_DOWN;
            }
            else if (this.CurrentGame != this.GG_BREAKWATER)
            {
                pickupRule.TableauRule = GS_SAME_SUIT_DOWN;
            }
            else
            {
                pickupRule.TableauRule = GS_ANY_SUIT_DOWN;
            }
            pickupRule.WasteRule = GS_NO_RULE;
            dropRule.FoundationRule = GS_FOUNDATION_UP;
            if (this.CurrentGame == this.GG_ALTERNATIONS)
            {
                dropRule.TableauRule = GS_ALTERNATE_DOWN;
            }
            else if (this.CurrentGame != this.GG_BREAKWATER)
            {
                dropRule.TableauRule = GS_SAME_SUIT_DOWN;
            }
            else
            {
                dropRule.TableauRule = GS_ANY_SUIT_DOWN;
            }
            dropRule.TableauSpaceRule = GS_NO_RULE;
            dropRule.WasteRule = GS_DISABLE;
            this.SetDealSetupFunc(new GenClass.GEN_PROC_CB(this.AlternationsDeal));
            this.SetSelectionFunc(new GenClass.GEN_SELECTION_CB(this.AlternationsSelection));
            this.SetAutoplayFunc(new GenClass.GEN_PROC_CB(this.StdAutoplay));
            this.GenCurrent.Vars.TableauShowSpaces = true;
            this.StdSetNFoundationsPosition(8, 13, 0f, this.GTL.FndY, this._loadCards.CardWidth * 0.1f, 0f, 1, 1, Cards.Rank.AceLow);
            // The tableau row's Y is foundation 0's Y minus offsets[0] card heights, and the
            // deck's Y is tableau 0's Y minus offsets[1] card heights. Mobile uses the smaller
            // values 1.2 and 0.
            float[] offsets = new float[2];
            if (!this.IsMobileLayout())
            {
                offsets[0] = 1.5f;
                offsets[1] = 0.3f;
            }
            else
            {
                offsets[0] = 1.2f;
                offsets[1] = 0f;
            }
            this.StdSetNTableausPosition(7, -this._loadCards.CardWidth * 0.5f, this.GenCurrent.Foundations[0]._vars.Pos.Y - this._loadCards.CardHeight * offsets[0], this._loadCards.CardWidth * 0.1f, true, new short?(20));
            this.StdSetDeckPos(this.GenCurrent.Tableaus[6]._vars.Pos.X + this._loadCards.CardWidth * 1.3f, this.GenCurrent.Tableaus[0]._vars.Pos.Y - this._loadCards.CardHeight * offsets[1], 1, false);
            this.StdSetWastePos(this.GenCurrent.Deck._vars.Pos.X, this.GenCurrent.Deck._vars.Pos.Y - this._loadCards.CardHeight * 1.2f, 1, true, null, new bool?(true));
            this.GamesUpdateDeckCardSpaceForGame(true);
            this.FinishedInit();
        }

        /// <summary>
        /// Deals round-robin, with row = i / NumGroups. FaceUp is true when 1 - row % 2 &gt; 0, so
        /// even rows are face up and odd rows face down. With seven tableaus, cards 0-6 are up,
        /// 7-13 down, 14-20 up, and so on.
        /// </summary>
        public bool AlternationsDeal(int v1, int v2, sbyte checkOnly)
        {
            int i;
            int column = 0;
            GenClass.Deal deal = this.GenCurrent.Deal;
            GenClass.Deck deck = this.GenCurrent.Deck;
            if (!this.GenCurrent.InitOk || deal.Cards.Length <= 0 || this.GenCurrent.Tableaus.NumGroups < 0 || deck._vars.NumCards < (int)deal.Cards.Length)
            {
                return false;
            }
            for (i = 0; i < (int)deal.Cards.Length; i++)
            {
                deal.Place[i] = (short)(GP_TABLEAU + column);
                deal.Cards[i].FaceUp = 1 - i / this.GenCurrent.Tableaus.NumGroups % 2 > 0;
                column++;
                if (column >= this.GenCurrent.Tableaus.NumGroups)
                {
                    column = 0;
                }
            }
            return true;
        }

        public bool AlternationsSelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (this.StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
            {
                return true;
            }
            if (this.StdSelectionPickupOrDrop(button, down, checkOnly, 10))
            {
                return true;
            }
            if (this.StdSelectionPickup(button, down, checkOnly, GP_WASTE))
            {
                return true;
            }
            // A deck click draws one card to the waste with StdAutoplay as the finish callback.
            // When the deck is empty, only GG_UNLIMITED turns the waste back into the deck; other
            // games return false.
            if (!this.GamesClickedOnDeck(button, down, checkOnly))
            {
                return false;
            }
            if (this.GenCurrent.Deck._vars.NumCards <= 0)
            {
                if (this.CurrentGame == this.GG_UNLIMITED)
                {
                    this.GamesMoveWasteToDeck();
                    return true;
                }
                return false;
            }
            this.GamesMoveNCardsFromDeckToWaste(1, new GenClass.GEN_PROC_CB(this.StdAutoplay), 0.6f);
            return true;
        }

        /// <summary>
        /// Lays out 26 stacked tableaus for GG_MEMORY and 52 for other games, then places the deck
        /// and a single reserve at the same spot. Deal, selection and autoplay go to
        /// MemoryDealFunc, MemorySelection and MemoryAutoplayCB.
        /// </summary>
        public void MemorySetup()
        {
            ref GenClass.SelectionRule pickupRule = ref this.GenCurrent.Vars.SelPickupRule;
            ref GenClass.SelectionRule dropRule = ref this.GenCurrent.Vars.SelDropRule;
            this.SetCardScale(this.GGLSX(), this.GGLSY());
            this.Clear();
            if (this.CurrentGame != this.GG_MEMORY)
            {
                this.SetAttrs(104, 52, GenClass.DealType.None, 1.5f);
            }
            else
            {
                this.SetAttrs(104, 26, GenClass.DealType.None, 1f);
            }
            this.SetDealSetupFunc(new GenClass.GEN_PROC_CB(this.MemoryDealFunc));
            this.SetSelectionFunc(new GenClass.GEN_SELECTION_CB(this.MemorySelection));
            this.SetAutoplayFunc(new GenClass.GEN_PROC_CB(this.MemoryAutoplayCB));
            pickupRule.TableauRule = GS_ONE_ONLY;
            dropRule.TableauRule = GS_NO_RULE;
            float leftX = -this.GGLX_CW(0);
            float topY = this.GTL.FndY - this.GGLY_CH(0);
            float xStep = this.GGLX_CW(1);
            float yStep = this.GGLY_CH(1);
            if (this.CurrentGame != this.GG_MEMORY)
            {
                leftX = -this.GGLX_CW(0);
                topY = this.GTL.FndY - this.GGLY_CH(0);
                xStep = this.GGLX_CW(1);
                yStep = this.GGLY_CH(1);
            }
            else
            {
                leftX = -this.GGLX_CW(0);
                topY = this.GTL.FndY - this.GGLY_CH(0);
                xStep = this.GGLX_CW(1);
                yStep = this.GGLY_CH(1);
            }
            this.GenCurrent.Vars.TableauShowSpaces = true;
            if (this.CurrentGame != this.GG_MEMORY)
            {
                this.StdSetNTableausPosition(52, leftX, topY, xStep, false, new short?(1));
            }
            else
            {
                this.StdSetNTableausPosition(26, leftX, topY, xStep, false, new short?(1));
            }
            float x = leftX;
            float y = topY;
            for (int i = 0; i < this.GenCurrent.Tableaus.NumGroups; i++)
            {
                CardGroup tableau = this.GenCurrent.Tableaus[i];
                tableau._vars.Pos.X = x;
                tableau._vars.Pos.Y = y;
                x += xStep;
                // GG_MEMORY rows break after tableaus 5, 12 and 19, giving rows of 6, 7, 7 and 6.
                // The 7-card rows start half a step left of leftX, so every row shares one centre:
                // the 6-card row spans 0 to 5 steps (centre 2.5), and the 7-card row spans -0.5 to
                // 5.5.
                if (this.CurrentGame == this.GG_MEMORY)
                {
                    if (i == 5 || i == 12 || i == 19)
                    {
                        x = (i != 19 ? leftX - xStep / 2f : leftX);
                        y -= yStep;
                    }
                }
                else if (this.IsMobileLayout() && this.CurrentGame == this.GG_MEMORY_2)
                {
                    bool newRow = (this.IsPortraitLayout() && (i == 7 || i == 15 || i == 23 || i == 31 || i == 39 || i == 47))
                        || (this.IsLandscapeLayout() && (i == 10 || i == 21 || i == 32 || i == 43));
                    if (newRow)
                    {
                        x = leftX;
                        if (this.IsPortraitLayout() && i == 47)
                        {
                            x = x + xStep * 2f;
                        }
                        if (this.IsLandscapeLayout() && i == 43)
                        {
                            x = x + xStep * 1.5f;
                        }
                        y -= yStep;
                    }
                }
                else if (!this.IsMobileLayout() && this.CurrentGame == this.GG_MEMORY_2)
                {
                    if (i == 8 || i == 17 || i == 26 || i == 35 || i == 44)
                    {
                        x = leftX;
                        if (i == 44)
                        {
                            x = x + xStep;
                        }
                        y -= yStep;
                    }
                }
                tableau._vars.Align = CardGroup.AlignType.Stacked;
                tableau.RefreshAlignment(0, false, 0f, 0f, 0f, 0f, false);
            }
            List<CardGroup> groups = new List<CardGroup>();
            for (int j = 0; j < this.GenCurrent.Tableaus.NumGroups; j++)
            {
                groups.Add(this.GenCurrent.Tableaus[j]);
            }
            this.StdCenterCardGroups(groups, true, true, true);
            // On desktop, games other than GG_MEMORY put the deck at tableau 44's X on the last
            // row's Y. With rows of 9, tableau 44 sits at column 8 while 51 sits at column 7, so
            // the deck takes the free slot after the last card. Mobile uses tableau 0's X on the
            // last row instead.
            if (!this.IsMobileLayout())
            {
                if (this.CurrentGame != this.GG_MEMORY)
                {
                    this.StdSetDeckPos(this.GenCurrent.Tableaus[44]._vars.Pos.X, this.GenCurrent.Tableaus[45]._vars.Pos.Y, 2, false);
                }
                else
                {
                    this.StdSetDeckPos(leftX - this._loadCards.CardWidth * 1.1f, topY + this._loadCards.CardHeight * 0.5f, 2, false);
                }
            }
            else if (this.CurrentGame != this.GG_MEMORY)
            {
                this.StdSetDeckPos(this.GenCurrent.Tableaus[0]._vars.Pos.X, this.GenCurrent.Tableaus[51]._vars.Pos.Y, 2, false);
            }
            else
            {
                this.StdSetDeckPos(leftX - this.GGLX_CW(2), topY + this.GGLY_CH(2), 2, false);
            }
            // One reserve is created and placed on the deck's position, so the deck must be
            // positioned first.
            this.StdSetupReserve(1, false, false, true, false);
            this.StdSetSingleReservePos(this.GenCurrent.Deck._vars.Pos.X, this.GenCurrent.Deck._vars.Pos.Y, null);
            this.FinishedInit();
        }
    }
}

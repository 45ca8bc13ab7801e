/*
 * Sets up several solitaire variants on the shared GenCurrent state and supplies the callbacks
 * they use. Each Setup method clears the game, writes the pickup and drop SelectionRule structs
 * through refs, registers callbacks, positions its card groups and ends with FinishedInit. Later,
 * deal-setup callbacks walk the deck from its top card and write a place code and face-up flag
 * into each Deal slot. Selection callbacks try areas in a fixed order and stop at the first
 * success. Autoplay callbacks check for completion or compact reserves. Brigade and Stonewall
 * reuse FlowerGardenSetup, which branches on CurrentGame.
 */
using System.Collections.Generic;
using CardsCore;

namespace Solitaire.Core
{
    public partial class GenClass
    {
        /// <summary>
        /// Configures New York. Group positions are chained: tableaus take their x from foundation
        /// 0, the deck from foundation 7, and the reserves from the deck. Foundations must
        /// therefore be placed first, then tableaus, then the deck, then the reserves.
        /// Empty-tableau and reserve drops go through the two custom rule callbacks registered
        /// here. Reserve drops are also screened by NewYorkConfirmDropSelection.
        /// </summary>
        public void NewYorkSetup()
        {
            // Both locals are refs into GenCurrent.Vars, so each rule assignment below writes
            // straight into the shared rule structs rather than into copies.
            ref SelectionRule pickupRule = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule dropRule = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY());
            Clear();
            GenCurrent.Vars.RankWrapped = true;
            SetAttrs(104, 9, DealType.AllCardsFaceUp, 0.5f);
            SetDealSetupFunc(new GEN_PROC_CB(StdDealToTableausReverse));
            GenCurrent.Deal.FirstCardToFoundation = true;
            SetPreDoDealFunc(new GEN_PROC_CB(GamesSetFoundationRankToFirstCardInDeck_PreDoDealFunc));
            SetSelectionFunc(new GEN_SELECTION_CB(NewYorkSelection));
            SetConfirmDropSelectionFunc(new CONFIRM_DROP_SEL_PROC(NewYorkConfirmDropSelection));
            SetAutoplayFunc(new GEN_PROC_CB(StdAutoplay));

            pickupRule.FoundationRule = GS_NO_RULE;
            pickupRule.TableauRule = GS_ONE_ONLY;
            pickupRule.ReserveRule = GS_ONE_ONLY;
            pickupRule.WasteRule = GS_NO_RULE;
            pickupRule.DeckRule = GS_NO_RULE;
            dropRule.FoundationRule = GS_FOUNDATION_UP;
            dropRule.TableauRule = GS_ALTERNATE_DOWN;
            // GS_SPACE_CUSTOM_FUNC hands empty-tableau decisions to NewYorkTableauSpaceCustomCB.
            // That callback accepts only a single card from the deck or a reserve.
            dropRule.TableauSpaceRule = GS_SPACE_CUSTOM_FUNC;
            dropRule.ReserveRule = GS_RULE_CUSTOM;
            dropRule.DeckRule = GS_DISABLE;

            SetTableauSpaceCustomRuleFunc(new CUSTOM_RULE_PROC(NewYorkTableauSpaceCustomCB));
            SetPickupAndDropCustomRuleFunc(new CUSTOM_RULE_2_PROC(NewYorkPickupAndDropCustomRuleCB));

            // Eight foundation groups are created, but the loop below sets only indexes 0 to 3
            // face up.
            GenCurrent.Foundations.SetNumGroups(8);
            GenCurrent.Vars.FoundationShowSpaces = 1;
            SetFoundationRank(CardsCore.Cards.Rank.AceLow);
            for (int ii = 0; ii < 4; ii++)
            {
                StdSetFoundationFaceUp(ii, true);
            }
            StdSetNFoundationsPosition(8, 13, -GGLX_CW(0), GTL.FndY, _loadCards.CardWidth * 0.05f, 0f, 0, 1, CardsCore.Cards.Rank.Zero);

            GenCurrent.Vars.TableauShowSpaces = true;
            StdSetNTableausPosition(8, GenCurrent.Foundations[0]._vars.Pos.X, GTL.TabY, _loadCards.CardWidth * 0.05f, false, null);

            // The deck sits one column right of foundation 7. Its position must be set before the
            // reserves are placed and before GamesUpdateDeckCardSpaceForGame reads it.
            StdSetDeckPos(GenCurrent.Foundations[7]._vars.Pos.X + GGLX_CW(1), GTL.TabY + GGLY_CH(0), 2, true);

            StdSetupReserve(1, false, true, true, false);
            // Three reserves stack from the deck's x, starting 1.1 card heights above the deck and
            // stepping down by GGLY_CH(1).
            StdSetNReservesPosition(3, GenCurrent.Deck._vars.Pos.X, GenCurrent.Deck._vars.Pos.Y - _loadCards.CardHeight * 1.1f, 0f, GGLY_CH(1), false, null);

            GenCurrent.Vars.QuickMoveCheckType = 5;
            GamesUpdateDeckCardSpaceForGame(true);
            // FinishedInit comes last, after every callback, rule and position has been set.
            FinishedInit();
        }

        /// <summary>
        /// Tries areas in priority order and returns true at the first that handles the input. The
        /// order is tableau pickup or drop, then the group range starting at 10, then deck pickup,
        /// then reserve pickup. Last comes a reserve drop.
        /// </summary>
        public bool NewYorkSelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
            {
                return true;
            }
            // Place 10 is the base of the range that GiantFoundationPickupCustomCB checks against
            // Foundations.NumGroups, so this handles the foundations.
            if (StdSelectionPickupOrDrop(button, down, checkOnly, 10))
            {
                return true;
            }
            if (StdSelectionPickup(button, down, checkOnly, GP_DECK))
            {
                return true;
            }
            if (StdSelectionPickup(button, down, checkOnly, GP_RESERVE))
            {
                return true;
            }
            // A reserve drop is attempted only on release of button 0 while at least one card is
            // selected. StdSelectionDrop returns a count, and only a positive one counts as
            // handled.
            if (button == 0 && !down && GetSelNumCards(checkOnly) > 0 && StdSelectionDrop(button, down, checkOnly, GP_RESERVE, false) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Confirms any drop whose target lies outside the reserve range [GP_RESERVE, GP_RESERVE +
        /// Reserves.NumGroups). For example, a target of GP_RESERVE + NumGroups is outside and
        /// returns true at once. Inside the range, the drop is confirmed only when the selection's
        /// place equals 400.
        /// </summary>
        public bool NewYorkConfirmDropSelection(short dropWhere, sbyte checkOnly)
        {
            if (dropWhere < GP_RESERVE || dropWhere >= GP_RESERVE + GenCurrent.Reserves.NumGroups)
            {
                return true;
            }
            if (GetSelPlace(checkOnly) != 400)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Decides whether a card may go into an empty tableau. The target must be a valid tableau
        /// index, that tableau must be empty, and exactly one card must be selected. If any check
        /// fails, an internal error is logged and the move is refused. After that, only a card from
        /// the deck or from any reserve is allowed. A card coming from another tableau, such as
        /// GP_TABLEAU + 2, returns false.
        /// </summary>
        public bool NewYorkTableauSpaceCustomCB(short toWhere, short fromWhere, bool drop, CardsCore.Cards.Suit s, CardsCore.Cards.Rank r, sbyte checkOnly)
        {
            int tableauIndex = toWhere - GP_TABLEAU;

            if (tableauIndex < 0 || tableauIndex >= GenCurrent.Tableaus.NumGroups || GenCurrent.Tableaus[tableauIndex]._vars.NumCards != 0 || GetSelNumCards(checkOnly) != 1)
            {
                Engine.Log.ErrorInternalError(null);
                return false;
            }
            if (fromWhere == GP_DECK)
            {
                return true;
            }
            if (fromWhere >= GP_RESERVE && fromWhere < GP_RESERVE + GenCurrent.Reserves.NumGroups)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pickups pass unconditionally. A drop passes only for a single selected card whose
        /// selection started at the deck. Any multi-card selection, or a single card from a tableau
        /// or reserve, is refused.
        /// </summary>
        public bool NewYorkPickupAndDropCustomRuleCB(short toWhere, bool drop, CardsCore.Cards.Suit s1, CardsCore.Cards.Rank r1, CardsCore.Cards.Suit? s2, CardsCore.Cards.Rank? r2, sbyte checkOnly)
        {
            if (!drop)
            {
                return true;
            }
            if (GetSelNumCards(checkOnly) != 1)
            {
                return false;
            }
            if (GenCurrent.Selection.FromWhere == GP_DECK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Configures Giant. Cards are dealt face up to eight tableaus. Clicking the deck moves
        /// cards onto the tableaus through an animation. Foundation pickups are gated by
        /// GiantFoundationPickupCustomCB, so cards can leave the foundations only once the deck is
        /// empty.
        /// </summary>
        public void GiantSetup()
        {
            ref SelectionRule pickupRule = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule dropRule = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY());
            Clear();
            SetAttrs(104, 8, DealType.AllCardsFaceUp, 0.7f);
            SetDealSetupFunc(new GEN_PROC_CB(StdDealToTableaus));
            SetSelectionFunc(new GEN_SELECTION_CB(GiantSelection));
            SetAutoplayFunc(new GEN_PROC_CB(StdAutoplay));

            pickupRule.FoundationRule = GS_FOUNDATION_CUSTOM;
            SetFoundationCustomRuleFunc(new CUSTOM_RULE_PROC(GiantFoundationPickupCustomCB));
            pickupRule.TableauRule = GS_ALTERNATE_DOWN;
            dropRule.FoundationRule = GS_FOUNDATION_UP;
            dropRule.TableauRule = GS_ALTERNATE_DOWN;
            dropRule.TableauSpaceRule = GS_NO_RULE;

            // Foundations are positioned before the deck because the deck's x is derived from
            // foundation 0.
            StdSetNFoundationsPosition(8, 13, GGLX_CW(0), GTL.FndY, GGLX_CW(1), 0f, 1, 1, CardsCore.Cards.Rank.AceLow);
            StdSetFoundationFaceUp(-1, true);

            GenCurrent.Vars.TableauShowSpaces = true;
            StdSetNTableausPosition(8, GGLX_CW(2), GTL.TabY, GGLX_CW(3), true, null);

            StdSetDeckPos(GenCurrent.Foundations[0]._vars.Pos.X - GGLX_CW(4), GTL.TabY - GGLY_CH(0), 2, false);
            FinishedInit();
        }

        /// <summary>
        /// Handles tableau pickup or drop first, then the foundation range at 10. A click on a
        /// non-empty deck queues a deck-to-tableau move instead of making a selection, and the
        /// method returns false even though an animation was started. A click on an empty deck
        /// falls through to false.
        /// </summary>
        public bool GiantSelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
            {
                return true;
            }
            if (StdSelectionPickupOrDrop(button, down, checkOnly, 10))
            {
                return true;
            }
            if (GamesClickedOnDeck(button, down, checkOnly) && GenCurrent.Deck._vars.NumCards > 0)
            {
                // The move is set up before its finish callback is attached. StdAutoplay is
                // chained to the animation rather than called immediately, so it runs after the
                // moved cards are placed.
                _game.GetAnim().SetupMoveNCardsFromDeckToTableau(8, 0, 1, 0.7f);
                _game.GetAnim().SetFinishCB(new GEN_PROC_CB(StdAutoplay));
                return false;
            }
            return false;
        }

        /// <summary>
        /// The foundation custom pickup rule for Giant. It expects a target inside [10, 10 +
        /// Foundations.NumGroups) and a pickup, not a drop. The single | evaluates both bool
        /// operands but gives the same result as ||. Otherwise it logs an internal error and
        /// refuses. A foundation card may be taken back only when the deck has no cards left.
        /// </summary>
        public bool GiantFoundationPickupCustomCB(short toWhere, short fromWhere, bool drop, CardsCore.Cards.Suit s, CardsCore.Cards.Rank r, sbyte checkOnly)
        {
            if ((toWhere < 10 || toWhere >= 10 + GenCurrent.Foundations.NumGroups) | drop)
            {
                Engine.Log.ErrorInternalError(null);
                return false;
            }
            if (GenCurrent.Deck._vars.NumCards == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Configures Penguin with 52 face-up cards on seven tableaus, seven cells and four
        /// foundations. The deck is removed once dealt. Same-suit descending runs may be picked up
        /// and dropped on tableaus. Empty tableaus follow GS_SPACE_TOP_RANK_ONLY, with
        /// TableauSpaceRank set to -1.
        /// </summary>
        public void PenguinSetup()
        {
            ref SelectionRule pickupRule = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule dropRule = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY());
            Clear();
            SetAttrs(52, 52, DealType.AllCardsFaceUp, 1f);

            pickupRule.CellRule = GS_NO_RULE;
            pickupRule.FoundationRule = GS_ONE_ONLY;
            pickupRule.TableauRule = GS_SAME_SUIT_DOWN;
            dropRule.CellRule = GS_NO_RULE;
            dropRule.FoundationRule = GS_FOUNDATION_UP;
            dropRule.TableauRule = GS_SAME_SUIT_DOWN;
            dropRule.TableauSpaceRule = GS_SPACE_TOP_RANK_ONLY;

            SetDealSetupFunc(new GEN_PROC_CB(PenguinSetupDeal));
            SetPreDoDealFunc(new GEN_PROC_CB(GamesSetFoundationRankToFirstCardInDeck_PreDoDealFunc));
            SetSelectionFunc(new GEN_SELECTION_CB(PenguinSelection));
            SetAutoplayFunc(new GEN_PROC_CB(StdAutoplay));

            StdSetNFoundationsPosition(4, 13, GGLX_CW(0), 0f, 0f, _loadCards.CardHeight * 0.1f, 1, 1, CardsCore.Cards.Rank.Zero);

            GenCurrent.Vars.TableauShowSpaces = true;
            GenCurrent.Vars.TableauSpaceRank = -1;
            // Tableaus start 4.1 card widths left of centre. The cells and the deck both take
            // their x from tableau 0, so tableaus must be positioned before them.
            StdSetNTableausPosition(7, -_loadCards.CardWidth * 4.1f, GTL.TabY, _loadCards.CardWidth * 0.1f, false, (short?)20);

            StdSetNCellsPosition(7, GenCurrent.Tableaus[0]._vars.Pos.X, GTL.FndY, _loadCards.CardWidth * 0.2f, 0f, false);

            StdSetDeckPos(GenCurrent.Tableaus[0]._vars.Pos.X, -_loadCards.CardHeight * 2.1f, 2, false);
            GenCurrent.Vars.RemoveDeckAfterDeal = true;
            FinishedInit();
        }

        /// <summary>
        /// Deal slot ii is paired with the card ii positions below the deck top, and that card's
        /// rank picks the slot's place. The top card's rank becomes firstRank. Later cards of that
        /// rank go to successive foundations. Every other card, including the top one, goes
        /// round-robin across the tableaus. The deal is refused if init failed, the deal is empty,
        /// or the deck holds fewer cards than the deal has slots.
        /// </summary>
        public bool PenguinSetupDeal(int v1, int v2, sbyte checkOnly)
        {
            int ii;
            Deal deal = GenCurrent.Deal;
            Deck deck = GenCurrent.Deck;
            int tableauIndex = 0;
            int foundationIndex = 0;

            if (!GenCurrent.InitOk || deal.Cards.Length <= 0)
            {
                return false;
            }
            if (GenCurrent.Deck._vars.NumCards < deal.Cards.Length)
            {
                return false;
            }

            CardsCore.Cards.Rank firstRank = GetCardRank(deck.GetCard(deck._vars.NumCards - 1), GenCurrent.Vars.AcesHigh);

            for (ii = 0; ii < deal.Cards.Length; ii++)
            {
                CardsCore.Cards.Rank rank = GetCardRank(deck.GetCard(deck._vars.NumCards - 1 - ii), GenCurrent.Vars.AcesHigh);

                // The ii != 0 test keeps the top card itself on tableau 0 even though it matches
                // firstRank. Example with seven tableaus: cards 0 to 2 go to tableaus 0 to 2. If
                // card 3 matches firstRank, it goes to foundation 0. Card 4 then goes to tableau
                // 3, because tableauIndex advances only for tableau cards.
                if (ii != 0 && rank == firstRank)
                {
                    deal.Place[ii] = 10 + foundationIndex;
                    deal.Cards[ii].FaceUp = true;
                    foundationIndex++;
                }
                else
                {
                    deal.Place[ii] = 200 + tableauIndex;
                    deal.Cards[ii].FaceUp = true;
                    tableauIndex++;
                    // The tableau counter wraps to 0 after the last tableau, so cards are dealt in
                    // rows.
                    if (tableauIndex >= GenCurrent.Tableaus.NumGroups)
                    {
                        tableauIndex = 0;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Gives cells first claim on a pickup or drop, then the foundation range at 10, then the
        /// tableaus.
        /// </summary>
        public bool PenguinSelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_CELL))
            {
                return true;
            }
            if (StdSelectionPickupOrDrop(button, down, checkOnly, 10))
            {
                return true;
            }
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Configures Black Hole: 52 face-up cards, one foundation group, and seventeen fans laid
        /// out from the fanX and fanY tables. Foundation drops use GS_ANY_SUIT_UP_OR_DOWN with
        /// RankWrapped on. Fans allow single-card pickup only.
        /// </summary>
        public void BlackHoleSetup()
        {
            int ii;
            ref SelectionRule pickupRule = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule dropRule = ref GenCurrent.Vars.SelDropRule;
            // The two tables give column and row offsets per fan. There are rows of 4, 4, 4 and 5
            // fans, with fanY values of -2, -1, 0 and 1.
            float[] fanX = new float[] { -1.5f, -0.5f, 0.5f, 1.5f, -2f, -1f, 1f, 2f, -2f, -1f, 1f, 2f, -2f, -1f, 0f, 1f, 2f };
            float[] fanY = new float[] { -2f, -2f, -2f, -2f, -1f, -1f, -1f, -1f, 0f, 0f, 0f, 0f, 1f, 1f, 1f, 1f, 1f };

            SetCardScale(GGLSX(), GGLSY());
            Clear();
            SetAttrs(52, 52, DealType.AllCardsFaceUp, 1.5f);
            GenCurrent.Vars.RankWrapped = true;
            GenCurrent.Vars.RemoveDeckAfterDeal = true;

            pickupRule.FanRule = GS_ONE_ONLY;
            dropRule.FoundationRule = GS_ANY_SUIT_UP_OR_DOWN;

            SetDealSetupFunc(new GEN_PROC_CB(BlackHoleSetupDeal));
            SetSelectionFunc(new GEN_SELECTION_CB(BlackHoleSelection));
            SetAutoplayFunc(new GEN_PROC_CB(StdAutoplay));

            StdSetNFoundationsPosition(1, 52, 0f, 0f, 0f, 0f, 1, 1, CardsCore.Cards.Rank.AceLow);

            GenCurrent.Fans.SetNumGroups(17);
            for (ii = 0; ii < 17; ii++)
            {
                CardGroup fan = GenCurrent.Fans[ii];

                // Fan x is the column offset times card width times GGLX(0). Fan y is the negated
                // row offset times GGLY_CH(0), so row -2 ends up at positive y.
                fan._vars.Pos.X = fanX[ii] * _loadCards.CardWidth * GGLX(0);
                fan._vars.Pos.Y = -fanY[ii] * GGLY_CH(0);
                fan._vars.Pos.Z = OnTableZ;
                // The top row of four is widened by 1.2 and the bottom row of five is narrowed by
                // 0.9. For example, fan 0 ends at -1.5 × 1.2 = -1.8 card-width units, and fan 12
                // ends at -2 × 0.9 = -1.8, so both rows start at the same x.
                if (ii < 4)
                {
                    fan._vars.Pos.X *= 1.2f;
                }
                if (ii >= 12)
                {
                    fan._vars.Pos.X *= 0.9f;
                }

                // Each fan is registered with place code 300 + ii. BlackHoleSetupDeal writes the
                // same code as 300 + fanIndex.
                fan.Setup(_game.GetCards(), "Fan " + ii.ToString(), 3, 0, 1, 1, fan._vars.Pos.X, fan._vars.Pos.Y, fan._vars.Pos.Z, 1,
                          CardGroup.AlignType.HorzSpreadFan1, 0, 0f, CardsXGap, 0f, CardsXGap, 0, 300 + ii, 0);
                fan._vars.RenderSpaceIfEmpty = false;
                SetupSpreadedFan(fan);
            }
            GenCurrent.Vars.DontSelectFanAreas = true;

            List<CardGroup> fans = new List<CardGroup>();
            for (ii = 0; ii < GenCurrent.Fans.NumGroups; ii++)
            {
                fans.Add(GenCurrent.Fans[ii]);
            }
            // All fans are centred as one block after their individual positions are set, so the
            // centring moves the whole grid together.
            StdCenterCardGroups(fans, false, true, true);

            // The deck goes 1.1 card heights below foundation 0, which StdSetNFoundationsPosition
            // placed at the origin.
            StdSetDeckPos(GenCurrent.Foundations[0]._vars.Pos.X, GenCurrent.Foundations[0]._vars.Pos.Y - _loadCards.CardHeight * 1.1f, 2, false);
            GenCurrent.Vars.QuickMoveCheckType = 1;
            FinishedInit();
        }

        /// <summary>
        /// Walks the deck from the top. The card whose suit is Spades and whose rank is AceLow goes
        /// to place 10, the foundation. Every other card fills the fans three at a time: a fan is
        /// filled, then fanIndex advances. With one ace removed from 52 cards, the remaining 51
        /// fill the 17 fans exactly. Example: if the ace is card 4, cards 0 to 2 go to fan 0, card
        /// 3 to fan 1, card 4 to the foundation, and cards 5 and 6 complete fan 1.
        /// </summary>
        public bool BlackHoleSetupDeal(int v1, int v2, sbyte checkOnly)
        {
            int ii;
            Deal deal = GenCurrent.Deal;
            Deck deck = GenCurrent.Deck;
            int fanIndex = 0;
            int cardsInFan = 0;

            if (!GenCurrent.InitOk || deal.Cards.Length <= 0)
            {
                return false;
            }
            if (GenCurrent.Deck._vars.NumCards < deal.Cards.Length)
            {
                return false;
            }

            for (ii = 0; ii < deal.Cards.Length; ii++)
            {
                CardsCore.Cards.Suit suit;
                CardsCore.Cards.Rank rank;

                GetCardSuitAndRank(deck.GetCard(deck._vars.NumCards - 1 - ii), GenCurrent.Vars.AcesHigh, out suit, out rank);

                if (suit == CardsCore.Cards.Suit.Spades && rank == CardsCore.Cards.Rank.AceLow)
                {
                    deal.Place[ii] = 10;
                    deal.Cards[ii].FaceUp = true;
                }
                else
                {
                    deal.Place[ii] = 300 + fanIndex;
                    deal.Cards[ii].FaceUp = true;
                    cardsInFan++;
                    if (cardsInFan == 3)
                    {
                        fanIndex++;
                        cardsInFan = 0;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Tries a drop on the foundation at place 10 before a fan pickup. A release carrying a
        /// selection therefore lands on the foundation before a new pickup is considered.
        /// </summary>
        public bool BlackHoleSelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (StdSelectionDrop(button, down, checkOnly, 10, false) > 0)
            {
                return true;
            }
            if (StdSelectionPickup(button, down, checkOnly, GP_FAN))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Configures Curds and Whey, or another game that shares this setup through CurrentGame.
        /// Curds and Whey gets 13 tableaus, empty spaces limited by GS_SPACE_KING_ONLY, and
        /// TableauSpaceRank 13. Any other game gets 10 tableaus with no space rule. Both use
        /// GS_SAME_SUIT_DOWN_XOR_SAME_RANK for pickup and drop. Completion is detected by
        /// CurdsAndWheyAutoplay.
        /// </summary>
        public void CurdsAndWheySetup()
        {
            ref SelectionRule pickupRule = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule dropRule = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY());
            Clear();
            SetAttrs(52, 52, DealType.AllCardsFaceUp, 1.5f);
            SetDealSetupFunc(new GEN_PROC_CB(StdDealToTableaus));
            SetSelectionFunc(new GEN_SELECTION_CB(CurdsAndWheySelection));
            SetAutoplayFunc(new GEN_PROC_CB(CurdsAndWheyAutoplay));

            pickupRule.TableauRule = GS_SAME_SUIT_DOWN_XOR_SAME_RANK;
            dropRule.TableauRule = GS_SAME_SUIT_DOWN_XOR_SAME_RANK;

            if (CurrentGame == GG_CURDS_AND_WHEY)
            {
                dropRule.TableauSpaceRule = GS_SPACE_KING_ONLY;
                GenCurrent.Vars.TableauSpaceRank = 13;
                StdSetNTableausPosition(13, 0f, GTL.FndY, _loadCards.CardWidth * 0.015f, true, null);
            }
            else
            {
                dropRule.TableauSpaceRule = GS_NO_RULE;
                StdSetNTableausPosition(10, 0f, GTL.FndY, _loadCards.CardWidth * 0.1f, true, null);
            }
            GenCurrent.Vars.TableauShowSpaces = true;

            StdSetDeckPos(0f, -_loadCards.CardHeight * 1.8f, 2, false);
            GenCurrent.Vars.RemoveDeckAfterDeal = true;
            FinishedInit();
        }

        public bool CurdsAndWheySelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ends the game once every tableau is either empty or holds exactly 13 cards. Setting ii
        /// to NumGroups exits the loop at the first tableau that fails the test. Example: counts
        /// 13, 0, 13, 12 stop at index 3 and return false. It returns true only after calling
        /// GameOver, and it does not fall back to StdAutoplay.
        /// </summary>
        public bool CurdsAndWheyAutoplay(int v1, int v2, sbyte checkOnly)
        {
            int ii;
            bool allComplete = true;

            for (ii = 0; ii < GenCurrent.Tableaus.NumGroups; ii++)
            {
                CardGroup tableau = GenCurrent.Tableaus[ii];

                if (tableau._vars.NumCards != 13 && tableau._vars.NumCards > 0)
                {
                    allComplete = false;
                }
                if (!allComplete)
                {
                    ii = GenCurrent.Tableaus.NumGroups;
                }
            }

            if (allComplete)
            {
                GameOver();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shared setup for Flower Garden, Brigade and Stonewall, chosen by CurrentGame. Flower
        /// Garden and Brigade pick up single tableau cards and drop any suit descending. Stonewall
        /// uses alternate colours descending for both pickup and drop. Reserves allow pickup with
        /// no rule but refuse all drops. Reserve counts match the deals: 52 − 36 = 16 for Flower
        /// Garden and Stonewall, and 52 − 4 aces − 35 = 13 for Brigade.
        /// </summary>
        public void FlowerGardenSetup()
        {
            ref SelectionRule pickupRule = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule dropRule = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY());
            Clear();
            SetAttrs(52, 52, DealType.AllCardsFaceUp, 1f);
            GenCurrent.Vars.RemoveDeckAfterDeal = true;

            pickupRule.FoundationRule = GS_ONE_ONLY;
            if (CurrentGame == GG_FLOWER_GARDEN || CurrentGame == GG_BRIGADE)
            {
                pickupRule.TableauRule = GS_ONE_ONLY;
            }
            if (CurrentGame == GG_STONEWALL)
            {
                pickupRule.TableauRule = GS_ALTERNATE_DOWN;
            }
            pickupRule.ReserveRule = GS_NO_RULE;

            dropRule.FoundationRule = GS_FOUNDATION_UP;
            if (CurrentGame == GG_FLOWER_GARDEN || CurrentGame == GG_BRIGADE)
            {
                dropRule.TableauRule = GS_ANY_SUIT_DOWN;
            }
            if (CurrentGame == GG_STONEWALL)
            {
                dropRule.TableauRule = GS_ALTERNATE_DOWN;
            }
            dropRule.TableauSpaceRule = GS_NO_RULE;
            dropRule.ReserveRule = GS_DISABLE;

            if (CurrentGame == GG_FLOWER_GARDEN)
            {
                SetDealSetupFunc(new GEN_PROC_CB(FlowerGardenSetupDeal));
            }
            if (CurrentGame == GG_BRIGADE)
            {
                SetDealSetupFunc(new GEN_PROC_CB(BrigadeSetupDeal));
            }
            if (CurrentGame == GG_STONEWALL)
            {
                SetDealSetupFunc(new GEN_PROC_CB(FlowerGardenSetupDeal));
            }
            SetSelectionFunc(new GEN_SELECTION_CB(FlowerGardenSelection));
            SetAutoplayFunc(new GEN_PROC_CB(FlowerGardenAutoplay));

            // The foundations are positioned first because the non-mobile reserve x and the deck y
            // below are derived from them.
            StdSet4FoundationsPosition(CardsCore.Cards.Rank.AceLow, -1f, false);

            // The short passed as the last argument of StdSetNTableausPosition is 19 for Flower
            // Garden and Stonewall and 18 for Brigade. It stays null for any other game.
            short? tableauOption = null;
            if (CurrentGame == GG_FLOWER_GARDEN)
            {
                tableauOption = 19;
            }
            else if (CurrentGame == GG_BRIGADE)
            {
                tableauOption = 18;
            }
            else if (CurrentGame == GG_STONEWALL)
            {
                tableauOption = 19;
            }

            GenCurrent.Vars.TableauShowSpaces = true;
            if (CurrentGame == GG_FLOWER_GARDEN || CurrentGame == GG_STONEWALL)
            {
                StdSetNTableausPosition(6, GGLX_CW(0), GTL.TabY, GGLX_CW(1), true, tableauOption);
            }
            if (CurrentGame == GG_BRIGADE)
            {
                StdSetNTableausPosition(7, GGLX_CW(0), GTL.TabY, GGLX_CW(1), true, tableauOption);
            }

            float reserveX;
            if (IsMobileLayout())
            {
                reserveX = GTL.NearLeftX;
            }
            else
            {
                // On non-mobile layouts, the reserve column mirrors foundation 3's x across the
                // centre line.
                reserveX = -GenCurrent.Foundations[3]._vars.Pos.X;
            }

            StdSetupReserve(1, false, false, true, false);
            GenCurrent.Vars.ReserveVertical = true;
            if (CurrentGame == GG_FLOWER_GARDEN || CurrentGame == GG_STONEWALL)
            {
                StdSetNReservesPosition(16, reserveX, GTL.FndY, 0f, -GGLY_CH(0), false, (short?)1);
            }
            if (CurrentGame == GG_BRIGADE)
            {
                StdSetNReservesPosition(13, reserveX, GTL.FndY, 0f, -GGLY_CH(0), false, (short?)1);
            }

            StdSetDeckPos(GenCurrent.Tableaus[0]._vars.Pos.X, GenCurrent.Foundations[0]._vars.Pos.Y, 2, false);
            FinishedInit();
        }

        /// <summary>
        /// Used by Flower Garden and Stonewall. The first 36 deal slots go round-robin to the
        /// tableaus, which is six rows of six with six tableaus. Every later slot goes to the next
        /// reserve, one card each, numbered by reserveIndex. The deal is refused if init failed,
        /// the deal is empty, or the deck is short.
        /// </summary>
        public bool FlowerGardenSetupDeal(int v1, int v2, sbyte checkOnly)
        {
            int ii;
            Deal deal = GenCurrent.Deal;
            int tableauIndex = 0;
            int reserveIndex = 0;
            int row = 0;

            if (!GenCurrent.InitOk || deal.Cards.Length <= 0)
            {
                return false;
            }
            if (GenCurrent.Deck._vars.NumCards < deal.Cards.Length)
            {
                return false;
            }

            for (ii = 0; ii < deal.Cards.Length; ii++)
            {
                if (ii < 36)
                {
                    deal.Place[ii] = 200 + tableauIndex;
                    if (CurrentGame == GG_FLOWER_GARDEN)
                    {
                        deal.Cards[ii].FaceUp = true;
                    }
                    // For Stonewall, face-down state alternates by row. row / 2 * 2 == row holds
                    // only for even rows, so rows 0, 2 and 4 are face down and rows 1, 3 and 5
                    // face up. Slots 0 to 5 are row 0, slots 6 to 11 row 1, and so on.
                    if (CurrentGame == GG_STONEWALL)
                    {
                        if (row / 2 * 2 == row)
                        {
                            deal.Cards[ii].FaceUp = false;
                        }
                        else
                        {
                            deal.Cards[ii].FaceUp = true;
                        }
                    }
                    tableauIndex++;
                    if (tableauIndex >= GenCurrent.Tableaus.NumGroups)
                    {
                        // The row counter advances only when the tableau index wraps, so it counts
                        // completed rows.
                        row++;
                        tableauIndex = 0;
                    }
                }
                else
                {
                    deal.Place[ii] = 600 + reserveIndex;
                    deal.Cards[ii].FaceUp = true;
                    reserveIndex++;
                }
            }
            return true;
        }

        /// <summary>
        /// Handles foundation pickup or drop first, then tableaus. Reserves are tried last and for
        /// pickup only, matching their GS_DISABLE drop rule.
        /// </summary>
        public bool FlowerGardenSelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (StdSelectionPickupOrDrop(button, down, checkOnly, 10))
            {
                return true;
            }
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
            {
                return true;
            }
            if (StdSelectionPickup(button, down, checkOnly, GP_RESERVE))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compacts the reserve row before normal autoplay. Each pass counts the filled reserves.
        /// If any reserve is empty, the pass takes the highest-numbered empty one and shifts every
        /// later reserve down by one. It then shrinks Reserves.NumGroups by one. Passes repeat
        /// until no empty reserve remains, so the count ends equal to the number of filled
        /// reserves. When all reserves are empty, the count reaches zero.
        /// </summary>
        public bool FlowerGardenAutoplay(int v1, int v2, sbyte checkOnly)
        {
            int numFilled, ii;
            bool compacted = false;

            do
            {
                compacted = false;
                numFilled = 0;
                for (ii = 0; ii < GenCurrent.Reserves.NumGroups; ii++)
                {
                    if (GenCurrent.Reserves[ii]._vars.NumCards > 0)
                    {
                        numFilled++;
                    }
                }

                if (numFilled < GenCurrent.Reserves.NumGroups)
                {
                    int gap = -1;
                    // The search keeps overwriting gap, so it ends on the last empty reserve, not
                    // the first.
                    for (ii = 0; ii < GenCurrent.Reserves.NumGroups; ii++)
                    {
                        if (GenCurrent.Reserves[ii]._vars.NumCards == 0)
                        {
                            gap = ii;
                        }
                    }

                    if (gap >= 0)
                    {
                        for (ii = gap + 1; ii < GenCurrent.Reserves.NumGroups; ii++)
                        {
                            // Only card 0 of each neighbouring pair is swapped, so each shift step
                            // carries a single card per reserve. The card count is then copied
                            // down, and both groups refresh their vars and pointers.
                            CardsCore.Cards.SwapCards(GenCurrent.Reserves[ii - 1].GetCard(0, true), GenCurrent.Reserves[ii].GetCard(0, true), false);
                            GenCurrent.Reserves[ii - 1]._vars.NumCards = GenCurrent.Reserves[ii]._vars.NumCards;
                            GenCurrent.Reserves[ii - 1].UpdateVars(true);
                            GenCurrent.Reserves[ii - 1].UpdatePointers(_game.GetCards());
                            GenCurrent.Reserves[ii].UpdateVars(true);
                            GenCurrent.Reserves[ii].UpdatePointers(_game.GetCards());
                        }
                        // After the count drops, the index equal to the new NumGroups is the
                        // former last reserve. That group is emptied, so its card is not left
                        // behind.
                        GenCurrent.Reserves.SetNumGroups(GenCurrent.Reserves.NumGroups - 1);
                        GenCurrent.Reserves[GenCurrent.Reserves.NumGroups].RemoveAllCards();
                        compacted = true;
                    }
                    else
                    {
                        Engine.Log.Error("Interal error (no gap)");
                    }
                }
            } while (compacted);

            return StdAutoplay(v1, v2, checkOnly);
        }

        /// <summary>
        /// Delegates to FlowerGardenSetup, which branches on CurrentGame. CurrentGame must already
        /// identify Brigade for the Brigade deal, tableau count and reserve count to be chosen.
        /// </summary>
        public void BrigadeSetup()
        {
            FlowerGardenSetup();
        }

        /// <summary>
        /// Walks the deck from the top. Each card whose _rank field is AceLow goes to the next
        /// foundation. The first 35 other cards go round-robin to the tableaus, which is five rows
        /// on seven tableaus. Every remaining card gets its own reserve place. With 48 non-aces, 35
        /// go to the tableaus and 13 to reserves. The deal is refused if init failed, the deal is
        /// empty, or the deck is short.
        /// </summary>
        public bool BrigadeSetupDeal(int v1, int v2, sbyte checkOnly)
        {
            int ii;
            Deal deal = GenCurrent.Deal;
            Deck deck = GenCurrent.Deck;
            int tableauIndex = 0;
            int reserveIndex = 0;
            int numOnTableaus = 0;
            int foundationIndex = 0;

            if (!GenCurrent.InitOk || deal.Cards.Length <= 0)
            {
                return false;
            }
            if (GenCurrent.Deck._vars.NumCards < deal.Cards.Length)
            {
                return false;
            }

            for (ii = 0; ii < deal.Cards.Length; ii++)
            {
                // Unlike PenguinSetupDeal, this checks the card's _rank field directly instead of
                // calling GetCardRank with AcesHigh.
                if (deck.GetCard(deck._vars.NumCards - 1 - ii)._rank == CardsCore.Cards.Rank.AceLow)
                {
                    deal.Place[ii] = 10 + foundationIndex;
                    deal.Cards[ii].FaceUp = true;
                    foundationIndex++;
                }
                else if (numOnTableaus < 35)
                {
                    deal.Place[ii] = 200 + tableauIndex;
                    deal.Cards[ii].FaceUp = true;
                    tableauIndex++;
                    if (tableauIndex >= GenCurrent.Tableaus.NumGroups)
                    {
                        tableauIndex = 0;
                    }
                    numOnTableaus++;
                }
                else
                {
                    deal.Place[ii] = 600 + reserveIndex;
                    deal.Cards[ii].FaceUp = true;
                    reserveIndex++;
                }
            }
            return true;
        }

        /// <summary>
        /// Delegates to FlowerGardenSetup, which picks the Stonewall rules and reuses
        /// FlowerGardenSetupDeal when CurrentGame identifies Stonewall.
        /// </summary>
        public void StonewallSetup()
        {
            FlowerGardenSetup();
        }

        /// <summary>
        /// Configures Twenty: eight foundations, twenty single-card-pickup reserves, and a
        /// foundation drop rule named GS_FOUNDATION_FIRST_4_UP_LAST_4_DOWN. Foundations 4 to 7 are
        /// moved one column right of foundations 0 to 3, keeping each partner's y, which forms two
        /// columns of four.
        /// </summary>
        public void TwentySetup()
        {
            int ii, jj;
            ref SelectionRule pickupRule = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule dropRule = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY());
            Clear();
            SetAttrs(104, 28, DealType.AllCardsFaceUp, 1f);
            SetDealSetupFunc(new GEN_PROC_CB(TwentySetupDeal));
            SetSelectionFunc(new GEN_SELECTION_CB(TwentySelection));
            SetAutoplayFunc(new GEN_PROC_CB(TwentyAutoplay));
            SetConfirmDropSelectionFunc(new CONFIRM_DROP_SEL_PROC(TwentyConfirmDropSelection));

            pickupRule.ReserveRule = GS_ONE_ONLY;
            dropRule.ReserveRule = GS_NO_RULE;
            dropRule.FoundationRule = GS_FOUNDATION_FIRST_4_UP_LAST_4_DOWN;

            StdSetNFoundationsPosition(8, 13, GGLX_CW(0), GTL.TabY + GGLY_CH(0), 0f, _loadCards.CardHeight * 0.2f, 0, 1, CardsCore.Cards.Rank.Zero);
            StdSetFoundationFaceUp(-1, true);
            for (ii = 4; ii < 8; ii++)
            {
                GenCurrent.Foundations[ii]._vars.Pos.X = GenCurrent.Foundations[ii - 4]._vars.Pos.X + GGLX_CW(1);
                GenCurrent.Foundations[ii]._vars.Pos.Y = GenCurrent.Foundations[ii - 4]._vars.Pos.Y;
            }

            StdSetupReserve(1, false, true, true, false);
            // The reserves are first placed by the helper, then the loop below overwrites each
            // position into four rows of five.
            StdSetNReservesPosition(20, 0f, 0f, GGLX_CW(2), 0f, false, (short?)5);
            for (ii = 0; ii < 5; ii++)
            {
                for (jj = 0; jj < 4; jj++)
                {
                    // Reserve jj * 5 + ii is column ii of row jj, and its y copies foundation jj's
                    // y. Its x is (ii − 2.5) card pitches minus GGLX_CW(3). For example, column 0
                    // is 2.5 pitches left and column 4 is 1.5 pitches right, before the shift.
                    CardGroup reserve = GenCurrent.Reserves[jj * 5 + ii];

                    reserve._vars.Pos.X = _loadCards.CardWidth * (1f + GGLX(2)) * (ii - 2.5f) - GGLX_CW(3);
                    reserve._vars.Pos.Y = GenCurrent.Foundations[jj]._vars.Pos.Y;
                }
            }

            // The deck goes left of reserve 0 and takes its y from reserve 5, the first reserve of
            // the second row, minus GGLY_CH(1).
            StdSetDeckPos(GenCurrent.Reserves[0]._vars.Pos.X - GGLX_CW(4), GenCurrent.Reserves[5]._vars.Pos.Y - GGLY_CH(1), 2, false);
            GenCurrent.Vars.QuickMoveCheckType = 4;
            FinishedInit();
        }
    }
}

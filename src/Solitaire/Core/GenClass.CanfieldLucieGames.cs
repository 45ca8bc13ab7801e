/*
 * Sets up and runs several patience games on the shared GenClass engine: Miss Milligan, Rouge et
 * Noir, Coleopter, Canfield, and a family built around La Belle Lucie. Each setup method clears
 * the current game, sets the card count, registers its deal, selection, drop-confirm, autoplay and
 * custom foundation callbacks, fills the pickup and drop SelectionRule structs, and positions
 * every card group before calling FinishedInit. The registered deal callbacks then fill
 * GenCurrent.Deal's Place and FaceUp entries card by card. Selection callbacks try group handlers
 * in a fixed priority order before treating the click as a deck click. Autoplay and redeal steps
 * chain through animation finish callbacks, and GenCurrent.Vars.CVar1 carries the remaining redeal
 * and draw count from setup through selection to redeal.
 */
using CardsCore;
using Engine;
using BrasaRix.Cards.GUI;

namespace Solitaire.Core
{
    public partial class GenClass
    {
        /////////////////////////////////////////////////////////////////////////////////

        public void MissMilliganSetup()
        {
            // Held by ref so every rule assignment below writes into GenCurrent.Vars itself rather
            // than into a local copy.
            ref SelectionRule selP = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule selD = ref GenCurrent.Vars.SelDropRule;

            //set card scale
            SetCardScale(GGLSX(), GGLSY());

            Clear();
            // 104 cards, two 52-card decks, dealt face up by the standard tableau deal registered
            // next.
            SetAttrs(104, 8, DealType.AllCardsFaceUp);
            SetDealSetupFunc(StdDealToTableaus);
            SetSelectionFunc(MissMilliganSelection);
            SetConfirmDropSelectionFunc(MissMilliganConfirmDropSelection);
            SetAutoplayFunc(MissMilliganAutoplay);
            selP.TableauRule = GS_ALTERNATE_DOWN;
            selP.ReserveRule = GS_ALTERNATE_DOWN;
            selD.TableauRule = GS_ALTERNATE_DOWN;
            // An empty tableau accepts only a king; TableauSpaceRank is set to the same rank just
            // below, and the two must agree.
            selD.TableauSpaceRule = GS_SPACE_KING_ONLY;
            selD.ReserveRule = GS_ALTERNATE_DOWN;
            selD.FoundationRule = GS_FOUNDATION_UP;
            GenCurrent.Vars.TableauSpaceRank = (sbyte)Cards.Rank.King;
            GenCurrent.Vars.TableauShowSpaces = true;

            StdSetNTableausPosition(8, -GGLX_CW(0), GTL.TabY, GGLX_CW(1), true);
            StdSetNFoundationsPosition(8, 13, -GGLX_CW(0), GTL.FndY, GGLX_CW(1), 0, 1, 1);
            StdSetDeckPos(GGLX_CW(2), GTL.FndY, 2, false);
            StdSetupReserve(1, true, true, false, true);
            // The reserve reuses the deck's X, so StdSetDeckPos must already have run; it sits on
            // the tableau row.
            StdSetSingleReservePos(GenCurrent.Deck._vars.Pos.X, GTL.TabY, 13);

            FinishedInit();
        }

        /// <summary>
        /// Handlers are tried in a fixed order, and the first one that claims the click ends the
        /// search: tableau pickup or drop, foundation drop (no foundation pickup is tried), reserve
        /// pickup or drop, then the deck. False means the click went unused. A click on an empty
        /// deck is still consumed but does nothing.
        /// </summary>
        public bool MissMilliganSelection(sbyte button, bool down, sbyte checkOnly)
        {
            Deck deck = GenCurrent.Deck;

            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
                return true;

            if (StdSelectionDrop(button, down, checkOnly, GP_FOUNDATION) > 0)
                return true;

            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_RESERVE))
                return true;

            if (!GamesClickedOnDeck(button, down, checkOnly))
                return false;

            // click on deck
            if (deck._vars.NumCards <= 0)
                return true;

            // Each deck click animates one card onto every tableau, Tableaus.NumGroups cards in
            // all, which is 8 with this layout.
            _game.GetAnim().SetupMoveNCardsFromDeckToTableau(GenCurrent.Tableaus.NumGroups, 0, 1, 0.5f);
            // Autoplay is the animation's finish callback, so it runs only after the dealt cards
            // have landed.
            _game.GetAnim().SetFinishCB(MissMilliganAutoplay);
            return true;
        }

        /// <summary>
        /// Only reserve drops are restricted: while the deck holds any card, a drop onto the
        /// reserve is refused. Once the deck is empty, and for every other group, the drop is
        /// accepted.
        /// </summary>
        public bool MissMilliganConfirmDropSelection(short dropWhere, sbyte checkOnly)
        {
            int groupSet = GetGroupSetFromPlace(dropWhere);

            if (groupSet != GP_RESERVE)
                return true;

            if (GenCurrent.Deck._vars.NumCards > 0)
                return false;

            return true;
        }

        /// <summary>
        /// Wrapper with the hook signature. It is registered both as the autoplay function and as
        /// an animation finish callback.
        /// </summary>
        public bool MissMilliganAutoplay(int v1, int v2, sbyte checkOnly)
        {
            return StdAutoplay(v1, v2, checkOnly);
        }

        //////////////////////////////////////////////////////////////

        public void RougeEtNoirSetup()
        {
            ref SelectionRule selP = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule selD = ref GenCurrent.Vars.SelDropRule;

            //set card scale
            SetCardScale(GGLSX(), GGLSY());

            Clear();
            // 104 cards with no built-in deal type; RougeEtNoirSetupDeal assigns each card's place
            // and face.
            SetAttrs(104, (int)(1 + 4 + 32), DealType.None, 1.5f);
            SetDealSetupFunc(RougeEtNoirSetupDeal);
            // Play and autoplay reuse the Spider handlers; only the foundation drop rule is
            // specific to this game.
            SetSelectionFunc(SpiderSelection);
            SetAutoplayFunc(SpiderAutoplay);
            selP.TableauRule = GS_ALTERNATE_DOWN;
            selD.TableauRule = GS_ALTERNATE_DOWN;
            selD.TableauSpaceRule = GS_SPACE_KING_ONLY;
            // GS_FOUNDATION_CUSTOM defers every foundation drop to the callback registered on the
            // next line.
            selD.FoundationRule = GS_FOUNDATION_CUSTOM;
            SetFoundationCustomRuleFunc(RougeEtNoirFoundationDropCustomCB);
            GenCurrent.Vars.TableauSpaceRank = (sbyte)Cards.Rank.King;
            GenCurrent.Vars.TableauShowSpaces = true;

            // Eight foundations: the custom rule treats 0-3 as ace-up piles and 4-7 as homes for
            // 13-card runs headed by a king.
            StdSetNFoundationsPosition(8, 13, GGLX_CW(0), GTL.FndY, GGLX_CW(1), 0, 1, 2);//uses custom rule function
            // Ten tableaus. The deal reaches tableau 8 at most, so the last one starts empty.
            StdSetNTableausPosition(10, 0, GTL.TabY, GGLX_CW(1), true);
            StdSetDeckPos(-GGLX_CW(2), GTL.FndY, 2, false);

            _game.GetSolCards().DoSetSpaceRank(-1, 11);

            FinishedInit();
        }

        /// <summary>
        /// Deals in shrinking rows, each restarting at tableau 0. Indexes 0-8 go to tableaus 0-8,
        /// then 9-15 to tableaus 0-6, 16-21 to 0-5, 22-26 to 0-4, 27-30 to 0-3, 31-33 to 0-2, and
        /// 34-35 to 0-1. Index 36 starts again at tableau 0. Cards are face down except the last
        /// card of each row and indexes 7 and 36.
        /// </summary>
        public bool RougeEtNoirSetupDeal(int v1, int v2, sbyte checkOnly)
        {
            int i;
            int cardsOnTab = 0;
            Deal deal = GenCurrent.Deal;

            for (i = 0; i < deal.Cards.Length; i++)
            {
                // cardsOnTab is the tableau offset within the current row, so the place is read
                // before it is advanced.
                deal.Place[i] = GP_TABLEAU + cardsOnTab;
                deal.Cards[i].FaceUp = false;

                if (i == 7 || i == 36)
                    deal.Cards[i].FaceUp = true;

                cardsOnTab++;

                // The listed indexes end a row: they fall out of the switch, turn face up and
                // reset the offset. Every other index continues and keeps its face-down state.
                switch (i)
                {
                    case 8:
                    case 15:
                    case 21:
                    case 26:
                    case 30:
                    case 33:
                    case 35:
                        break;
                    default:
                        continue;
                }

                deal.Cards[i].FaceUp = true;
                cardsOnTab = 0;
            }

            return true;
        }

        // custom gloss rule function to workout are foundation drop rules for Rouge et Noir
        public bool RougeEtNoirFoundationDropCustomCB(short toWhere, short fromWhere, bool drop, Cards.Suit s, Cards.Rank r, sbyte checkOnly)
        {
            // Only drops onto a foundation place are valid here, and the foundation index is the
            // drop place minus GP_FOUNDATION.
            if (toWhere < GP_FOUNDATION || toWhere >= (GP_FOUNDATION + GenCurrent.Foundations.NumGroups) || !drop)
            {
                Log.ErrorInternalError();
                return false;
            }

            // Foundation index ranges: 0-1 take red cards and 2-3 black, built up one card at a
            // time from the ace. 4-5 take red and 6-7 black, as a whole 13-card selection.
            int fi = toWhere - GP_FOUNDATION;
            CardGroup cardFoundation = GenCurrent.Foundations[fi];

            if (fi < 4)
            {
                // The ace-up piles take exactly one card per drop.
                if (GetSelNumCards(checkOnly) != 1)
                    return false;

                // Suit and rank come from the first selected card, not from the s and r arguments.
                GetSelCard(0, out Cards.Suit dropSuit, out Cards.Rank dropRank, null, checkOnly);

                if (fi < 2)
                {
                    if (dropSuit == Cards.Suit.Spades || dropSuit == Cards.Suit.Clubs)
                        return false;
                }

                if (fi >= 2)
                {
                    if (dropSuit == Cards.Suit.Hearts || dropSuit == Cards.Suit.Diamonds)
                        return false;
                }

                // An empty pile accepts only an ace (AceLow); any other rank is refused.
                if (cardFoundation._vars.NumCards == 0)
                {
                    if (dropRank == Cards.Rank.AceLow)
                        return true;

                    return false;
                }

                // The card must be one rank above the pile's top card; for example, a 5 on top
                // needs a 6. A mismatch falls through to the final false.
                if (dropRank == (GetCardRank(cardFoundation.GetCard(cardFoundation._vars.NumCards - 1), GenCurrent.Vars.AcesHigh) + 1))
                    return true;
            }
            else
            {
                // Foundations 4-7 accept only a full 13-card selection.
                if (GetSelNumCards(checkOnly) != 13)
                    return false;

                GetSelCard(0, out Cards.Suit dropSuit, out Cards.Rank dropRank, null, checkOnly);

                // A 13-card selection headed by anything but a king is logged and refused.
                if (dropRank != Cards.Rank.King)
                {
                    Log.Error("13 card sel not headed by a king");
                    return false;
                }

                // Only the head card's colour is checked here.
                if (fi < 6)
                {
                    if (dropSuit == Cards.Suit.Spades || dropSuit == Cards.Suit.Clubs)
                        return false;
                }

                if (fi >= 6)
                {
                    if (dropSuit == Cards.Suit.Hearts || dropSuit == Cards.Suit.Diamonds)
                        return false;
                }
                // A king-headed 13-card run of the right colour is accepted.
                return true;
            }
            // Reached only when a single card's rank does not follow the top card of a non-empty
            // ace-up pile.
            return false;
        }

        //////////////////////////////////////////////////////////////

        public void ColeopterSetup()
        {
            ref SelectionRule selP = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule selD = ref GenCurrent.Vars.SelDropRule;

            //set card scale
            SetCardScale(GGLSX(), GGLSY());

            Clear();
            // 104 cards face up; ColeopterSetupDeal decides each card's place.
            SetAttrs(104, 16, DealType.AllCardsFaceUp);
            SetDealSetupFunc(ColeopterSetupDeal);
            SetSelectionFunc(ColeopterSelection);
            SetAutoplayFunc(StdAutoplay);

            // Tableau runs can be picked up only in same suit, descending order. Foundations
            // cannot be picked from, and the waste has no pickup restriction.
            selP.TableauRule = GS_SAME_SUIT_DOWN;
            selP.FoundationRule = GS_DISABLE;
            selP.WasteRule = GS_NO_RULE;
            // ColeopterCustomRule judges every foundation drop once FoundationRule is set to
            // GS_FOUNDATION_CUSTOM below.
            SetFoundationCustomRuleFunc(ColeopterCustomRule);

            // Drops onto tableaus need only descending rank; suit is ignored.
            selD.TableauRule = GS_ANY_SUIT_DOWN;
            selD.FoundationRule = GS_FOUNDATION_CUSTOM;
            selD.WasteRule = GS_DISABLE;
            GenCurrent.Vars.TableauShowSpaces = true;


            StdSetNTableausPosition(8, GGLX_CW(0), GTL.TabY, GGLX_CW(1), true, 13);
            // Foundations start at tableau 0's X, so the tableaus must be positioned first.
            StdSetNFoundationsPosition(8, 13, GenCurrent.Tableaus[0]._vars.Pos.X, GTL.FndY, GGLX_CW(2), 0, 0, 1);
            // The deck goes one step right of tableau 7 on the foundation row; this reads
            // Tableaus[7] and Foundations[0], so both must already be placed.
            StdSetDeckPos(GenCurrent.Tableaus[7]._vars.Pos.X + GGLX_CW(3), GenCurrent.Foundations[0]._vars.Pos.Y, 1, false);
            // The waste sits under the deck, on the tableau row.
            StdSetWastePos(GenCurrent.Deck._vars.Pos.X, GTL.TabY, 1, true, null, true);

            GamesUpdateDeckCardSpaceForGame(true);
            FinishedInit();
        }

        public bool ColeopterSetupDeal(int v1, int v2, sbyte checkOnly)
        {
            Deal deal = GenCurrent.Deal;
            Deck deck = GenCurrent.Deck;

            // Fails the deal if init did not complete or there are no deal entries.
            if (!GenCurrent.InitOk || deal.Cards.Length <= 0)
            {
                return false;
            }

            // make certain that the deck has all the cards
            if (GenCurrent.Deck._vars.NumCards < deal.Cards.Length)
                return false;

            // move the aces to the end of the deck so they are dealt to the foundations
            for (int i = 0; i < 8; i++)
            {
                // Pass i places an ace of suit i % 4 into deck slot NumCards-1-i. Suits 0,1,2,3
                // fill the last four slots, then a second ace of each suit fills the four before
                // them. The scan stops short of the slots already filled, so a placed ace is never
                // moved again; setting ci to NumCards ends the scan after the first match.
                for (int ci = 0; ci < deck._vars.NumCards - i - 1; ci++)
                {
                    int siToFind = i % 4;
                    if (deck.GetCard(ci)._suit == (Cards.Suit)siToFind && deck.GetCard(ci)._rank == Cards.Rank.AceLow)
                    {
                        Cards.SwapCards(deck.GetCard(ci), deck.GetCard(deck._vars.NumCards - i - 1));
                        ci = deck._vars.NumCards;
                    }
                }
            }

            // create attribs
            for (int i = 0; i < deal.Cards.Length; i++)
            {
                // The first 8 entries go to foundations 0-7, one ace each.
                if (i < 8)
                {
                    deal.Place[i] = GP_FOUNDATION + i;
                }
                else
                {
                    // Entries from 8 on go to tableaus, so entry 8 lands on tableau 0 and entry 9
                    // on tableau 1.
                    deal.Place[i] = GP_TABLEAU + i - 8;
                }

                //turn card face up
                deal.Cards[i].FaceUp = true;
            }

            return true;
        }

        /// <summary>
        /// Tries tableau pickup or drop, then foundation, then waste pickup, then the deck. A deck
        /// click turns one card to the waste and chains StdAutoplay.
        /// </summary>
        public bool ColeopterSelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
                return true;

            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_FOUNDATION))
                return true;

            if (StdSelectionPickup(button, down, checkOnly, GP_WASTE))
                return true;

            if (!GamesClickedOnDeck(button, down, checkOnly))
                return false;

            // click on deck
            GamesMoveNCardsFromDeckToWaste(1, StdAutoplay, 0.6f);

            // always refresh
            return true;
        }

        // custom gloss rule function - foundations use a custom rule for Coleopter
        public bool ColeopterCustomRule(short toWhere, short fromWhere, bool drop, Cards.Suit s, Cards.Rank r, sbyte checkOnly)
        {
            // Rejects calls that are not drops onto a foundation, logging the arguments.
            if (!drop || toWhere < GP_FOUNDATION || toWhere >= (GP_FOUNDATION + GenCurrent.Foundations.NumGroups))
            {
                Log.Error("Bad Call (" + toWhere + ", " + drop + " [" + s + ", " + r + "])");
                return false;
            }

            int fi = toWhere - GP_FOUNDATION;
            CardGroup cardFoundation = GenCurrent.Foundations[fi];

            // The deal seeds every foundation with an ace, so an empty foundation here is logged
            // as an error.
            if (cardFoundation._vars.NumCards < 1)
            {
                Log.Error("Empty Foundation [" + fi + "]");
                return false;
            }

            // Foundations take one card at a time.
            if (GetSelNumCards(checkOnly) > 1)
                return false;

            // Cards reach a foundation only from a tableau, never from the waste.
            if (fromWhere < GP_TABLEAU || fromWhere >= (GP_TABLEAU + GenCurrent.Tableaus.NumGroups))
                return false;

            // Tableau k can feed only foundation k; for example, a card from tableau 3 can go only
            // onto foundation 3.
            if (fi != fromWhere - GP_TABLEAU)
                return false;

            // card must match suit
            if (cardFoundation.GetCard(cardFoundation._vars.NumCards - 1)._suit != s)
                return false;

            // card must be one less than card used
            if ((int)cardFoundation.GetCard(cardFoundation._vars.NumCards - 1)._rank != (int)(r - 1))
                return false;

            // Same suit and exactly one rank above the top card: a 4 of hearts on top accepts only
            // the 5 of hearts from the matching tableau.
            return true;
        }

        //////////////////////////////////////////////////////////////

        public void CanfieldSetup()
        {
            ref SelectionRule selP = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule selD = ref GenCurrent.Vars.SelDropRule;

            //set card scale
            SetCardScale(GGLSX(), GGLSY());

            Clear();
            // A single 52-card deck, dealt by CanfieldSetupDeal.
            SetAttrs(52, 18, DealType.None);
            SetDealSetupFunc(CanfieldSetupDeal);
            // Runs before the deal. The foundations below are set up with Cards.Rank.Zero rather
            // than a fixed starting rank.
            SetPreDoDealFunc(GamesSetFoundationRankToFirstCardInDeck_PreDoDealFunc);
            SetSelectionFunc(CanfieldSelection);
            SetAutoplayFunc(CanfieldAutoplay);

            // setup rule sets
            selP.FoundationRule = GS_NO_RULE;
            selP.TableauRule = GS_ALTERNATE_DOWN;
            selP.WasteRule = GS_NO_RULE;
            // Only the reserve's top card can be picked up.
            selP.ReserveRule = GS_ONE_ONLY;

            selD.FoundationRule = GS_FOUNDATION_UP;
            selD.TableauRule = GS_ALTERNATE_DOWN;
            // Nothing may be dropped on the reserve or the waste; they only give cards.
            selD.ReserveRule = GS_DISABLE;
            selD.WasteRule = GS_DISABLE;

            StdSetNFoundationsPosition(4, 13, GGLX(0) * _loadCards.CardWidth, GTL.FndY, GGLX(1) * _loadCards.CardWidth, 0, 0, 1, Cards.Rank.Zero);
            GenCurrent.Vars.TableauShowSpaces = true;
            StdSetNTableausPosition(4, GGLX(0) * _loadCards.CardWidth, GTL.TabY, GGLX(1) * _loadCards.CardWidth, false);
            StdSetDeckPos(GGLX(2) * _loadCards.CardWidth, GTL.FndY, 1, false);
            GenCurrent.Deck._vars.RotateReverse = true;
            // The waste sits one card width plus one gap left of the deck. With card width W, deck
            // at 5W and GGLX(1) at 0.2, the waste lands at 5W - W - 0.2W = 3.8W.
            StdSetWastePos((GGLX(2) * _loadCards.CardWidth) - _loadCards.CardWidth - (GGLX(1) * _loadCards.CardWidth), GTL.FndY, 1, true, null, true);
            StdSetupReserve(1, true, false, false, false);
            // The single reserve shares the deck's X on the tableau row.
            StdSetSingleReservePos(GGLX(2) * _loadCards.CardWidth, GTL.TabY, 13);

            GamesUpdateDeckCardSpaceForGame(true);

            FinishedInit();
        }

        /// <summary>
        /// Tries tableau and foundation pickup or drop, then waste and reserve pickups only, then
        /// the deck.
        /// </summary>
        public bool CanfieldSelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
                return true;

            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_FOUNDATION))
                return true;

            if (StdSelectionPickup(button, down, checkOnly, GP_WASTE))
                return true;

            if (StdSelectionPickup(button, down, checkOnly, GP_RESERVE))
                return true;

            if (!GamesClickedOnDeck(button, down, checkOnly))
                return false;

            // click on deck
            if (GenCurrent.Deck._vars.NumCards <= 0)
            {
                // An empty deck is refilled from the waste on the next deck click.
                GamesMoveWasteToDeck();
                return true;
            }

            // Otherwise three cards turn to the waste, and StdAutoplay runs when the animation
            // ends.
            GamesMoveNCardsFromDeckToWaste(3, StdAutoplay, 0.6f);

            // always refresh
            return true;
        }

        public bool CanfieldSetupDeal(int v1, int v2, sbyte checkOnly)
        {
            Deal deal = GenCurrent.Deal;

            if (!GenCurrent.InitOk || deal.Cards.Length <= 0)
            {
                return false;
            }

            // make certain that the deck has all the cards
            if (GenCurrent.Deck._vars.NumCards < deal.Cards.Length)
                return false;

            // create attribs
            for (int i = 0; i < deal.Cards.Length; i++)
            {
                // Entry 0 starts foundation 0, entries 1-4 go to tableaus 0-3, and the rest go to
                // the reserve. An 18-entry deal gives 1 foundation card, 4 tableau cards and 13
                // reserve cards.
                if (i == 0)
                {
                    deal.Place[i] = GP_FOUNDATION;
                }
                else if (i < 5)
                {
                    deal.Place[i] = GP_TABLEAU + i - 1;
                }
                else
                {
                    deal.Place[i] = GP_RESERVE;
                }

                // turn card face up
                deal.Cards[i].FaceUp = true;
            }

            return true;
        }

        /// <summary>
        /// Keeps filling empty tableaus from the reserve before normal autoplay runs.
        /// </summary>
        public bool CanfieldAutoplay(int v1, int v2, sbyte checkOnly)
        {
            // check reserve to see if you can move onto a tableau when one empty
            if (GenCurrent.Reserves[0]._vars.NumCards > 0)
            {
                // Scans from tableau 0 up, so the lowest-numbered empty tableau is filled first.
                for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                {
                    if (GenCurrent.Tableaus[i]._vars.NumCards == 0)
                    {
                        // Moves one reserve card into empty tableau i.
                        _game.GetAnim().SetupMoveNCardsFromReserveToTableau(1, 0, i, 0.2f);
                        // Re-enters itself when the move finishes. With tableaus 1 and 3 empty,
                        // the first pass fills 1, the callback fills 3, and the third pass reaches
                        // StdAutoplay.
                        _game.GetAnim().SetFinishCB(CanfieldAutoplay);
                        // False is returned while a reserve move is in flight; StdAutoplay is
                        // deferred to a later pass.
                        return false;
                    }
                }
            }

            // Reached once the reserve is empty or no tableau is empty.
            return StdAutoplay(v1, v2, checkOnly);
        }



        //////////////////////////////////////////////////////////////

        public void LaBelleLucieSetup()
        {
            ref SelectionRule selP = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule selD = ref GenCurrent.Vars.SelDropRule;

            //set card scale
            SetCardScale(GGLSX(), GGLSY());


            Clear();
            // Intelligence plays with 104 cards; the others use 52.
            if (CurrentGame == GG_INTELLIGENCE)
                SetAttrs(104, (int)(2 + 4 + 8 + 16 + 32), DealType.None, 1.5f);
            else
                SetAttrs(52, (int)(4 + 16 + 32), DealType.None);

            SetDealSetupFunc(LaBelleLucieSetupDeal);
            SetSelectionFunc(LaBelleLucieSelection);
            SetConfirmDropSelectionFunc(LaBelleLucieConfirmDropSelection);
            SetAutoplayFunc(StdAutoplay);


            // Only one card at a time can be lifted from a fan.
            selP.FanRule = GS_ONE_ONLY;

            selD.FoundationRule = GS_FOUNDATION_UP;

            // Fan drop rules differ by game. Only Fan lets an empty space be refilled, and only
            // with a king.
            if (CurrentGame == GG_LA_BELLE_LUCIE || CurrentGame == GG_THREE_SHUFFLES_AND_A_DRAW)
            {
                selD.FanRule = GS_SAME_SUIT_DOWN;
                selD.FanSpaceRule = GS_SPACE_NOT_FILLED;
            }
            else if (CurrentGame == GG_SHAMROCKS)
            {
                selD.FanRule = GS_ANY_SUIT_UP_OR_DOWN;
                selD.FanSpaceRule = GS_SPACE_NOT_FILLED;
            }
            else if (CurrentGame == GG_FAN)
            {
                selD.FanRule = GS_SAME_SUIT_DOWN;
                selD.FanSpaceRule = GS_SPACE_KING_ONLY;
                GenCurrent.Vars.FanSpaceRank = Cards.Rank.King;
            }
            else if (CurrentGame == GG_INTELLIGENCE)
            {
                selD.FanRule = GS_SAME_SUIT_UP_DOWN;
                selD.FanSpaceRule = GS_SPACE_NOT_FILLED;
                // Replaces the StdAutoplay registration made above, so this must come after it.
                SetAutoplayFunc(IntelligenceAutoplay);
            }

            // Intelligence's two decks need 8 foundations; the others use 4.
            if (CurrentGame == GG_INTELLIGENCE)
                StdSetNFoundationsPosition(8, 13, 0, GTL.FndNearerTopY, GGLX_CW(0), 0, 1, 1);
            else
                StdSetNFoundationsPosition(4, 13, 0, GTL.FndNearerTopY, GGLX_CW(0), 0, 1, 1);
            GenCurrent.Vars.DontSelectFanAreas = true;

            #region mixed

            float gXGap;
            float gX;
            short numLayerDeep;
            short numAcross, i, j;
            short? fanMinCards = null;

            // Per-game value passed with 32 into StdMinTotalCards for each fan's Setup.
            // Intelligence leaves it null.
            if (CurrentGame == GG_LA_BELLE_LUCIE)
                fanMinCards = 16;
            else if (CurrentGame == GG_FAN)
                fanMinCards = 16;
            else if (CurrentGame == GG_THREE_SHUFFLES_AND_A_DRAW)
                fanMinCards = 16;
            else if (CurrentGame == GG_SHAMROCKS)
                fanMinCards = 3;

            // Always 18 fans, laid out on a grid with 20 slots.
            GenCurrent.Fans.SetNumGroups(18);

            // 4 columns by 5 rows, or 5 columns by 4 rows for Shamrocks. Either way two grid slots
            // have no fan.
            if (CurrentGame == GG_LA_BELLE_LUCIE || CurrentGame == GG_FAN || CurrentGame == GG_INTELLIGENCE || CurrentGame == GG_THREE_SHUFFLES_AND_A_DRAW)
            {
                numAcross = 4;
                numLayerDeep = 5;
                gXGap = CardsXGap * GGLX(1);
                // Centres a row of cards and gaps on X 0. With width 100 and gap 20, the row spans
                // 460, so gX = -230 + 50 = -180 and the columns fall at -180, -60, 60 and 180.
                gX = -(((((float)_loadCards.CardWidth) * 4) + (gXGap * 3)) / 2) + (_loadCards.CardWidth / 2f);
            }
            else if (CurrentGame == GG_SHAMROCKS)
            {
                numAcross = 5;
                numLayerDeep = 4;
                gXGap = CardsXGap * GGLX(1);
                gX = -(((((float)_loadCards.CardWidth) * 5) + (gXGap * 4)) / 2) + (_loadCards.CardWidth / 2f);
            }
            else
            {
                // Any other game logs an error and zeroes the counts, so the layout loops do
                // nothing.
                Log.ErrorInternalError();
                numAcross = 0;
                numLayerDeep = 0;
                gXGap = 0;
                gX = 0;
            }

            for (i = 0; i < numAcross; i++)
            {
                // The fan block is centred between its start Y and NearBottomY. gY starts at the
                // first row's position and steps by one card height plus the row gap for each
                // later row.
                float fanAreaStartY = GTL.FndNearerTopY - (_loadCards.CardHeight * (1 + GGLY(1)));
                float fanAreaMidY = fanAreaStartY + ((GTL.NearBottomY - fanAreaStartY) / 2f);
                float fansHeight = (numLayerDeep * _loadCards.CardHeight) + ((numLayerDeep - 1) * GGLY_CH(0));
                float gY = fanAreaMidY + (fansHeight / 2f) - _loadCards.CardHeight2;

                for (j = 0; j < numLayerDeep; j++, gY -= _loadCards.CardHeight + GGLY_CH(0))
                {
                    // Row-major index: in a 4-column grid, fan 6 sits at column 2, row 1.
                    int fi = i + (j * numAcross);

                    // Skips the two grid slots past fan 17.
                    if (fi < GenCurrent.Fans.NumGroups)
                    {
                        CardGroup cardGroup = GenCurrent.Fans[fi];

                        cardGroup._vars.Pos.X = gX;
                        if (i > 0) cardGroup._vars.Pos.X += (float)i * _loadCards.CardWidth + (float)i * gXGap;
                        cardGroup._vars.Pos.Y = gY;
                        cardGroup._vars.Pos.Z = OnTableZ;

                        // Each fan's place is GP_FAN + fi; selection code subtracts GP_FAN to
                        // recover the fan index.
                        cardGroup.Setup(_game.GetCards(), "Fan", (int)StdMinTotalCards(32, fanMinCards), 0, 1, 1, cardGroup._vars.Pos.X, cardGroup._vars.Pos.Y, cardGroup._vars.Pos.Z, 1, CardGroup.AlignType.HorzSpreadFan1, 0, 0, CardsXGap, 0, CardsXGap, 0, GP_FAN + fi, 0);
                        // Only Fan draws empty fan spaces, matching its king-only refill rule.
                        if (CurrentGame == GG_FAN)
                            cardGroup._vars.RenderSpaceIfEmpty = true;
                        else
                            cardGroup._vars.RenderSpaceIfEmpty = false;

                        SetupSpreadedFan(cardGroup);
                    }
                }
            }

            if (CurrentGame == GG_LA_BELLE_LUCIE || CurrentGame == GG_THREE_SHUFFLES_AND_A_DRAW)
            {
                StdSetDeckPos(gX, GTL.FndNearerTopY, 1, false);
            }
            else if (CurrentGame == GG_INTELLIGENCE)
            {
                // Fan 15 is at column 3, row 3 and fan 17 at column 1, row 4, so the deck takes
                // column 3 on row 4, the grid slot that has no fan.
                StdSetDeckPos(GenCurrent.Fans[15]._vars.Pos.X, GenCurrent.Fans[17]._vars.Pos.Y, 1, false);
            }
            else if (CurrentGame == GG_SHAMROCKS || CurrentGame == GG_FAN)
            {
                StdSetDeckPos(gX, GTL.FndNearerTopY, 2, false);
            }

            // CVar1 counts the remaining deck-click actions: 2 redeals for La Belle Lucie and
            // Intelligence.
            if (CurrentGame == GG_LA_BELLE_LUCIE || CurrentGame == GG_INTELLIGENCE)
            {
                GenCurrent.Vars.CVar1 = 2;
                GamesUpdateDeckCardSpaceForGame(true);
                GenCurrent.Vars.QuickCheckFoundationsFirst = true;
            }
            else if (CurrentGame == GG_THREE_SHUFFLES_AND_A_DRAW)
            {
                // Three Shuffles and a Draw starts at 4: two redeals take it to 2, a deck click
                // then announces the draw (1), and choosing a card ends at 0.
                GenCurrent.Vars.CVar1 = 4;
                GamesUpdateDeckCardSpaceForGame(true);
            }
            else
            {
                // Shamrocks and Fan have no redeals, so the deck is removed once dealt.
                GenCurrent.Vars.RemoveDeckAfterDeal = true;
            }

            #endregion

            FinishedInit();
        }

        /// <summary>
        /// In Three Shuffles and a Draw, CVar1 values 2 and 1 switch the click handling into the
        /// draw phase. At other counts, and in the other games, clicks go through fan pickup, fan
        /// drop, foundation drop, then a redeal on a deck click.
        /// </summary>
        public bool LaBelleLucieSelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (CurrentGame == GG_THREE_SHUFFLES_AND_A_DRAW)
            {
                // At 2, a deck click announces the draw and moves to 1, but only if the popup was
                // actually shown.
                if (GenCurrent.Vars.CVar1 == 2)
                {
                    if (GamesClickedOnDeck(button, down, checkOnly) && checkOnly == 0)
                    {
                        if (ThreeShufflesAndADrawShopPopup())
                        {
                            GenCurrent.Vars.CVar1--;
                            GamesUpdateDeckCardSpaceForGame(true);

                            return true;
                        }
                    }
                }
                else if (GenCurrent.Vars.CVar1 == 1)
                {
                    // At 1, deck clicks just repeat the notice, and all other play is blocked
                    // until a card is drawn.
                    if (GamesClickedOnDeck(button, down, checkOnly))
                    {
                        if (checkOnly == 0)
                            ThreeShufflesAndADrawShopPopup();

                        return true;
                    }

                    if (down && checkOnly == 0)
                    {
                        ref SelectionRule selP = ref GenCurrent.Vars.SelPickupRule;

                        // The pickup rule is loosened for a moment so that any run can be lifted;
                        // it is restored to GS_ONE_ONLY on every path out.
                        selP.FanRule = GS_NO_RULE;
                        if (StdSelectionPickup(button, down, checkOnly, GP_FAN))
                        {
                            // Picking only the top card draws nothing, so the player is prompted
                            // again.
                            if (GenCurrent.Selection.CardGroup.GetNumCards() <= 1)
                            {
                                UndoSelection();
                                selP.FanRule = GS_ONE_ONLY;

                                ThreeShufflesAndADrawShopPopup();
                                return true;
                            }

                            // grab the card so we can find in elsewhere
                            Card cardToFind = new Card(GenCurrent.Selection.CardGroup.GetCard(0));

                            // The selected card was copied first because undoing the selection
                            // returns the cards to the fan.
                            UndoSelection();
                            selP.FanRule = GS_ONE_ONLY;

                            // SelectedPlace is GP_FAN plus the fan index.
                            int fanGroupIndex = SelectedPlace - GP_FAN;
                            if (fanGroupIndex < 0 || fanGroupIndex >= GenCurrent.Fans.NumGroups)
                            {
                                Log.ErrorInternalError();
                                return true;
                            }

                            CardGroup cardFanGroup = GenCurrent.Fans[fanGroupIndex];

                            // find and delete this card
                            short delCardIndex = cardFanGroup.GetCardNumberForFirstOccurenceOfSuitAndRank(cardToFind._suit, cardToFind._rank);
                            // If the card cannot be found in the fan, nothing changes and CVar1
                            // stays at 1.
                            if (delCardIndex < 0)
                                return true;

                            // The chosen card is taken out of its buried position and added back
                            // face up on top of the same fan.
                            cardFanGroup.RemoveCard(delCardIndex);

                            // add a card on
                            cardFanGroup.AddCard(true, cardToFind._suit, cardToFind._rank);
                            cardFanGroup.RefreshAlignmentNow();

                            // Drops CVar1 to 0, ending the draw phase.
                            GenCurrent.Vars.CVar1--;
                            GamesUpdateDeckCardSpaceForGame(true);

                            return true;
                        }

                        selP.FanRule = GS_ONE_ONLY;
                    }

                    // While the draw is pending, no other click is handled.
                    return false;
                }
            }

            // Normal play: fan pickup first, then fan drops, then foundation drops.
            if (StdSelectionPickup(button, down, checkOnly, GP_FAN))
                return true;

            if (CurrentGame == GG_LA_BELLE_LUCIE || CurrentGame == GG_FAN || CurrentGame == GG_INTELLIGENCE || (CurrentGame == GG_THREE_SHUFFLES_AND_A_DRAW))
            {
                if (StdSelectionDrop(button, down, checkOnly, GP_FAN) > 0)
                    return true;
            }
            else if (CurrentGame == GG_SHAMROCKS)
            {
                if (StdSelectionDrop(button, down, checkOnly, GP_FAN) > 0)
                    return true;
            }

            // drop on foundations
            if (StdSelectionDrop(button, down, checkOnly, GP_FOUNDATION) > 0)
                return true;

            // Redeals are offered while CVar1 is above 0 for La Belle Lucie and Intelligence, and
            // only above 2 for Three Shuffles and a Draw, whose lower counts belong to the draw.
            if (CurrentGame == GG_LA_BELLE_LUCIE || CurrentGame == GG_INTELLIGENCE || ((CurrentGame == GG_THREE_SHUFFLES_AND_A_DRAW) && GenCurrent.Vars.CVar1 > 2))
            {
                if (!GamesClickedOnDeck(button, down, checkOnly))
                    return false;

                // click on deck
                if (GenCurrent.Vars.CVar1 <= 0)
                    return true;

                // pick up all cards and deal
                _game.GetAnim().SetupMoveAllCardsFromFansToDeck(4);
                // The fans are gathered into the deck first; LaBelleLucieReDeal then redeals when
                // the animation finishes.
                _game.GetAnim().SetFinishCB(LaBelleLucieReDeal);
            }

            return false;
        }

        /// <summary>
        /// In Shamrocks a fan accepts a drop only while it holds fewer than 3 cards; an index
        /// outside the fans is refused. Every other drop is accepted.
        /// </summary>
        public bool LaBelleLucieConfirmDropSelection(short dropWhere, sbyte checkOnly)
        {
            if (CurrentGame == GG_SHAMROCKS)
            {
                int groupSet = GetGroupSetFromPlace(dropWhere);

                if (groupSet == GP_FAN)
                {
                    int i = dropWhere - GP_FAN;
                    if (i >= 0 && i < GenCurrent.Fans.NumGroups && (GenCurrent.Fans[i]._vars.NumCards < 3))
                    {
                        return true;
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Display popup telling player to select a card to remove
        /// </summary>
        /// <returns>returns true if it faded in popup - so doesn't overwrite it over a fade, if there is one</returns>
        private bool ThreeShufflesAndADrawShopPopup()
        {
            // Shows the notice unless the message window is already on with a popup showing.
            if (!_game.GetMWin(false).IsOn() || !_game.GetMWin(false).PopupIsOn())
            {
                bool wasOff = false;
                if (!_game.GetMWin(false).IsOn())
                {
                    // A window that was off is started just for this notice and shut down again
                    // afterwards.
                    _game.GetMWin(false).Startup(true);
                    wasOff = true;
                }

                double fTime = 2;
                // Shown for 2, or for 3 when GameSpeed is 0.
                if (_game.GetUserOptions().GameSpeed == 0) fTime = 3;

                // A missing string entry passes null text through ?.Text.
                _game.GetMWin(false).PopupNoticeForTime((string)null, Engine.Languages.LS("Game_SelectDrawCard")?.Text, fTime);

                if (wasOff)
                    _game.GetMWin(false).Shutdown();

                // True tells the caller the notice was shown; only then does the deck click
                // advance CVar1.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs after the fans have been gathered into the deck. An empty deck aborts with false
        /// and leaves CVar1 unchanged.
        /// </summary>
        public bool LaBelleLucieReDeal(int v1, int v2, sbyte checkOnly)
        {
            if (GenCurrent.Deck._vars.NumCards <= 0)
                return false;


            // Sizes the new deal to the cards now in the deck.
            ReSetupDeal(GenCurrent.Deck._vars.NumCards);

            // Reseeding from ShuffleSeed makes each redeal reproducible for a given seed.
            RandomMain.InitWithSeed(GenCurrent.Vars.ShuffleSeed);
            uint a = RandomMain.Unsigned();
            // The number of values skipped depends on CVar1, so each redeal gets a different
            // value. With CVar1 at 2 the loop runs 38 times, 39 draws in all.
            for (int i = 0; i <= GenCurrent.Vars.CVar1 * 7 + 23; i++)
                a = RandomMain.Unsigned();

            // The last value drawn is passed to DoDeal.
            DoDeal(false, a);

            // Uses up one redeal and refreshes the deck's space for the new count.
            GenCurrent.Vars.CVar1--;
            GamesUpdateDeckCardSpaceForGame(true);

            return true;
        }
    }
}

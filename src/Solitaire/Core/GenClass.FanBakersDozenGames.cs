/*
 * Sets up, deals and runs the play rules for a group of fan-style and Baker's Dozen-style
 * solitaire games in one partial class. Each Setup method configures card groups, pickup and drop
 * rules and layout, then registers deal, post-deal, selection and autoplay callbacks that the
 * engine calls later. Several games forward to a shared setup that branches on CurrentGame. Deal
 * methods mostly just fill GenCurrent.Deal with a destination place and face-up flag per card.
 * Animations then move the cards, and their finish callbacks re-enter methods such as autoplay or
 * post-deal, so multi-step work runs one animation at a time. GenCurrent.Vars.CVar1 carries the
 * remaining redeal count between the Perseverance setup, selection and redeal methods.
 */
using System.Security.Cryptography;
using static Microsoft.Xna.Framework.MathHelper;


namespace Solitaire.Core
{
    public partial class GenClass
    {
        /// <summary>
        /// Builds the deal plan for the fan games: for each deal slot it records a place id in
        /// deal.Place and marks the card face up, without moving any card itself. Returns false
        /// when init failed, the deal is empty or the deck holds fewer cards than the deal.
        /// </summary>
        public bool LaBelleLucieSetupDeal(int v1, int v2, sbyte checkOnly)
        {
            Deal            deal = GenCurrent.Deal;
            Deck            Deck = GenCurrent.Deck;
            int             index;
            int             toFan = 0;
            int             toFoundation = 0;

            if (!GenCurrent.InitOk || deal.Cards.Length <= 0)
                return false;

            if (GenCurrent.Deck._vars.NumCards < deal.Cards.Length)
                return false;

            // Intelligence resizes the deal and sends aces straight to foundations, so it needs
            // the deal length and the first free foundation before the placement loop.
            if (CurrentGame == GG_INTELLIGENCE)
            {
                int NumAcesAfter = 0;
                int RealDeckCards = -1;

                // Scans from the last deck card toward the first, counting cards whose rank is not
                // AceLow; RealDeckCards ends as the last scan position at which that count equals
                // 54, since later AceLow cards leave the count unchanged.
                for (int bottomcard = 0; bottomcard < Deck._vars.NumCards; ++bottomcard)
                {
                    if (Deck.GetCard(Deck._vars.NumCards - bottomcard - 1)._rank != CardsCore.Cards.Rank.AceLow)
                        ++NumAcesAfter;

                    if (NumAcesAfter == 54)
                        RealDeckCards = bottomcard + 1;
                }

                // When the count never reaches 54, the whole deck is dealt.
                if (RealDeckCards > 0)
                    deal.Cards.Recreate(RealDeckCards);
                else
                    deal.Cards.Recreate(Deck._vars.NumCards);

                // Finds the first empty foundation among eight; setting index to 8 ends the loop
                // early, and toFoundation stays 0 if none is empty.
                for (index = 0; index < 8; ++index)
                    if (GenCurrent.Foundations[index]._vars.NumCards == 0)
                    {
                        toFoundation = index;
                        index = 8;
                    }
            }

            int numSuits = 0;

            for (index = 0; index < deal.Cards.Length; ++index)
            {
                bool    placed = true;
                
                // For Intelligence, the deck card matching this slot is read from the end of the
                // deck; an AceLow there goes to the next foundation in order, and placed is
                // cleared so it takes no fan slot.
                if (CurrentGame == GG_INTELLIGENCE && Deck.GetCard(Deck._vars.NumCards - index - 1)._rank == CardsCore.Cards.Rank.AceLow)
                {
                    deal.Place[index] = (short)(GP_FOUNDATION + toFoundation);
                    deal.Cards[index].FaceUp = true;
                    ++toFoundation;
                    placed = false;
                }

                if (placed)
                {
                    deal.Place[index] = (short)(GP_FAN + toFan);
                    deal.Cards[index].FaceUp = true;

                    // These games put three consecutive cards on each fan before moving on: cards
                    // 0-2 go to fan 0 and cards 3-5 to fan 1, wrapping to fan 0 after the last
                    // fan.
                    if (CurrentGame == GG_INTELLIGENCE || CurrentGame == GG_LA_BELLE_LUCIE || CurrentGame == GG_THREE_SHUFFLES_AND_A_DRAW)
                    {
                        ++numSuits;
                        if (numSuits >= 3)
                        {
                            numSuits = 0;
                            ++toFan;
                            if (toFan >= GenCurrent.Fans.NumGroups)
                                toFan = 0;
                        }
                    }
                    else
                    {
                        // Other fan games deal one card per fan in turn, wrapping after the last
                        // fan.
                        ++toFan;
                        if (toFan >= GenCurrent.Fans.NumGroups)
                            toFan = 0;
                    }
                }
                // Set up shamrocks
                if (CurrentGame == GG_SHAMROCKS)
                {
                    // Shamrocks keeps the last fan out of the rotation: whenever toFan reaches it,
                    // toFan resets to 0, so cards 0-50 cycle over the other fans. After card 50,
                    // toFan is pointed at the last fan, so only card 51 lands there.
                    if (index == 50)
                        toFan = GenCurrent.Fans.NumGroups - 1;
                    else if (toFan == GenCurrent.Fans.NumGroups - 1)
                        toFan = 0;
                }
            }
           
            return true;
            
        }

        /// <summary>
        /// Fan, Shamrocks and Intelligence all use LaBelleLucieSetup; the per-game differences
        /// shown here come from CurrentGame checks in LaBelleLucieSetupDeal and from
        /// IntelligenceAutoplay.
        /// </summary>
        public void FanSetup()
        {
            LaBelleLucieSetup();
        }
        public void ShamrocksSetup()
        {
            LaBelleLucieSetup();
        }
        public void IntelligenceSetup()
        {
            LaBelleLucieSetup();
        }

        
        /// <summary>
        /// Runs the standard autoplay, then refills the first empty fan with three deck cards.
        /// Because the move is animated, the method registers itself as the finish callback and
        /// returns false; the next call refills the next empty fan, so fans are filled one
        /// animation at a time until none is empty. Nothing is refilled while the game is over or
        /// an animation is still running.
        /// </summary>
        public bool IntelligenceAutoplay(int v1, int v2, sbyte checkOnly)
        {
            bool    gotSpaces = StdAutoplay(v1, v2, checkOnly);

            if (GenCurrent.GameOver || _game.GetAnim().IsOn())
                return gotSpaces;

            for (int idx = 0; idx < GenCurrent.Fans.NumGroups; idx += 1)
                if (GenCurrent.Fans[idx]._vars.NumCards == 0)
                {
                    _game.GetAnim().SetupMoveNCardsFromDeckToFan(3, idx, false, 0.5F);
                    _game.GetAnim().SetFinishCB(IntelligenceAutoplay);
                    return false;
                }

            return gotSpaces;
        }

        
        /// <summary>
        /// Reports true for eight games treated as fan variants, including Beleaguered Castle,
        /// Black Hole, Bristol and Buffalo Bill; every other game returns false.
        /// </summary>
        public bool IsGameAFanVariant()
        {
            if (CurrentGame == GG_LA_BELLE_LUCIE)
                return true;
            if (CurrentGame == GG_FAN)
                return true;
            if (CurrentGame == GG_THREE_SHUFFLES_AND_A_DRAW)
                return true;
            if (CurrentGame == GG_SHAMROCKS)
                return true;
            if (CurrentGame == GG_BELEAGUERED_CASTLE)
                return true;
            
            if (CurrentGame == GG_BLACK_HOLE)
                return true;
            if (CurrentGame == GG_BRISTOL)
                return true;
            if (CurrentGame == GG_BUFFALO_BILL)
                return true;
            
            return false;
        }

        /// <summary>
        /// Configures Beleaguered Castle: 52 cards, eight fans in two columns of four, and four
        /// foundations in a centre column between them, each row sharing one y. Only single cards
        /// can be picked up from fans; drops go up on foundations or down in any suit on fans. The
        /// deck is removed once the deal is done.
        /// </summary>
        public void BCastleSetup()
        {
            ref SelectionRule    sRules = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule    dRules = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY());
            float cardHeight = _loadCards.CardHeight;

            Clear();
            SetAttrs(52, 52, DealType.None);
            SetDealSetupFunc(BCastleSetupDeal);
            SetSelectionFunc(BCastleSelection);
            SetAutoplayFunc(StdAutoplay);

            GenCurrent.Vars.RemoveDeckAfterDeal = true;
            sRules.FoundationRule   = GS_NO_RULE;
            sRules.FanRule          = GS_ONE_ONLY;

            dRules.FoundationRule   = GS_FOUNDATION_UP;
            dRules.FanRule           = GS_ANY_SUIT_DOWN;
            dRules.FanSpaceRule      = GS_NO_RULE;

            StdSetDeckPos(0, -cardHeight * 3, 2);
            GenCurrent.Fans.SetNumGroups(8);
            GenCurrent.Foundations.SetNumGroups(4);
            GenCurrent.Vars.FoundationShowSpaces = 1;
            SetFoundationRank(CardsCore.Cards.Rank.AceLow);
            StdSetFoundationFaceUp(-1, true);

            // Row idx gets y = cardHeight * (idx - 2) * GGLY(0) + GGLY_CH(1), so rows 0-3 use
            // factors -2, -1, 0 and 1 on top of that offset.
            for (int idx = 0; idx < 4; ++idx) // rows
            {
                CardsCore.CardGroup Found = GenCurrent.Foundations[idx];
                float y = cardHeight * (idx - 2) * GGLY(0) + GGLY_CH(1);

                Found._vars.Pos.X = 0;
                Found._vars.Pos.Y = y;
                Found._vars.Pos.Z = OnTableZ;
                
                for (int columnnos = 0; columnnos < 2; ++columnnos) // Left or right
                {
                    // Fan index is columnnos * 4 + idx, so fans 0-3 form the left column and fans
                    // 4-7 the right; their place ids follow the same numbering.
                    CardsCore.CardGroup Fan = GenCurrent.Fans[columnnos * 4 + idx];

                    if (columnnos == 0)
                        Fan._vars.Pos.X = -GGLX_CW(0);
                    else
                        Fan._vars.Pos.X = GGLX_CW(0);

                    Fan._vars.Pos.Y = y;
                    Fan._vars.Pos.Z = OnTableZ;
                    Fan.Setup(_game.GetCards(), "Fan", 19, 0, 1, 1, Fan._vars.Pos.X, Fan._vars.Pos.Y, Fan._vars.Pos.Z, 1, CardsCore.CardGroup.AlignType.HorzSpreadFan1, 0, 0, CardsXGap, 0, CardsXGap, 0, GP_FAN + (columnnos * 4 + idx));
                    Fan._vars.RenderSpaceIfEmpty = true;
                    SetupSpreadedFan(Fan);
                }

                // The foundation place id is GP_FOUNDATION + row. The deal adds the
                // suit to this base, so each suit's ace lands on its own foundation.
                Found.Setup(_game.GetCards(), "Fnd", 13, 0, 1, 1, Found._vars.Pos.X, Found._vars.Pos.Y, Found._vars.Pos.Z, 1, CardsCore.CardGroup.AlignType.Stacked, 0, 0, 0, 0, 0, 0, GP_FOUNDATION + idx);
            }

            FinishedInit();
        }
        /// <summary>
        /// Tries fans first, then foundations, and returns true whatever the foundation attempt
        /// returned.
        /// </summary>
        public bool BCastleSelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_FAN))
                return true;
            StdSelectionPickupOrDrop(button, down, checkOnly, GP_FOUNDATION); // Foundations

            return true;
        }
        /// <summary>
        /// Plans the Beleaguered Castle deal. Deck cards are read from index deal.Cards.Length - 1
        /// downward. Each AceLow goes to the foundation at GP_FOUNDATION plus its suit, and every
        /// other card goes to the next of the eight fans in turn. If four of 52 cards are aces, the
        /// remaining 48 give each fan six cards, all face up.
        /// </summary>
        public bool BCastleSetupDeal(int v1, int v2, sbyte checkOnly)
        {
            Deal            deal = GenCurrent.Deal;
            int             toFan = 0;

            if (!GenCurrent.InitOk || deal.Cards.Length <= 0)
                return false;

            if (GenCurrent.Deck._vars.NumCards < deal.Cards.Length)
                return false;

            for (int cardb = 0; cardb < deal.Cards.Length; ++cardb)
            {
                CardsCore.Cards.Suit    suit;
                CardsCore.Cards.Rank    rank;

                GetCardSuitAndRank(GenCurrent.Deck.GetCard(deal.Cards.Length - cardb - 1), GenCurrent.Vars.AcesHigh, out suit, out rank);

                if (rank == CardsCore.Cards.Rank.AceLow)
                    deal.Place[cardb] = (short)(GP_FOUNDATION + (int)suit);
                else
                {
                    deal.Place[cardb] = (short)(GP_FAN + toFan);
                    ++toFan;
                    if (toFan >= 8)
                        toFan = 0;
                }

                deal.Cards[cardb].FaceUp = true;
            }

            return true;
        }

        /// <summary>
        /// Shared setup for Castles in Spain, Baker's Dozen, Good Measure, Perseverance and Cruel;
        /// any other CurrentGame is logged as an error and uses card scale 1. It sets per-game
        /// pickup and drop rules, lays out two rows of tableaus with a foundation column at
        /// GGLX_CW(0), and registers the shared deal, post-deal and selection callbacks.
        /// </summary>
        public void BakersDozenSetup()
        {
            ref SelectionRule    sRules = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule    dRules = ref GenCurrent.Vars.SelDropRule;

            if (CurrentGame == GG_CASTLES_IN_SPAIN)
                SetCardScale(GGLSX(), GGLSY()); 
            else if (CurrentGame == GG_BAKERS_DOZEN)
                SetCardScale(GGLSX(), GGLSY()); 
            else if (CurrentGame == GG_GOOD_MEASURE)
                SetCardScale(GGLSX(), GGLSY()); 
            else if (CurrentGame == GG_PERSEVERANCE)
                SetCardScale(GGLSX(), GGLSY());
            else if (CurrentGame == GG_CRUEL)
                SetCardScale(GGLSX(), GGLSY());
            else
            {
                Engine.Log.Error("Unexpected game: " + CurrentGame.ToString());
                SetCardScale(1, 1);
            }

            float cardHeight = _loadCards.CardHeight;

            Clear();
            SetAttrs(52, 52, DealType.None);
            SetDealSetupFunc(BakersDozenSetupDeal);
            SetPostDealFunc(BakersDozenPostDeal);
            SetSelectionFunc(BakersDozenSelection);
            SetAutoplayFunc(StdAutoplay);

            sRules.FoundationRule   = GS_NO_RULE;
            sRules.TableauRule      = GS_ONE_ONLY;

            // Among these games, only Perseverance lets a same-suit descending run be picked up;
            // the others pick up single cards.
            if (CurrentGame == GG_PERSEVERANCE)
                sRules.TableauRule = GS_SAME_SUIT_DOWN;

            dRules.FoundationRule   = GS_FOUNDATION_UP;

            // Tableau drop rules are alternating colour down with no space rule for Castles in
            // Spain, any suit down for Baker's Dozen and Good Measure, and same suit down for
            // Perseverance and Cruel; the last three settings also use GS_SPACE_NOT_FILLED.
            if (CurrentGame == GG_BAKERS_DOZEN)
            {
                dRules.TableauRule = GS_ANY_SUIT_DOWN;
                dRules.TableauSpaceRule = GS_SPACE_NOT_FILLED;
            }
            else if (CurrentGame == GG_CASTLES_IN_SPAIN)
            {
                dRules.TableauRule = GS_ALTERNATE_DOWN;
                dRules.TableauSpaceRule = GS_NO_RULE;
            }
            else if (CurrentGame == GG_GOOD_MEASURE)
            {
                dRules.TableauRule = GS_ANY_SUIT_DOWN;
                dRules.TableauSpaceRule = GS_SPACE_NOT_FILLED;
            }
            else if (CurrentGame == GG_PERSEVERANCE || CurrentGame == GG_CRUEL)
            {
                dRules.TableauRule = GS_SAME_SUIT_DOWN;
                dRules.TableauSpaceRule = GS_SPACE_NOT_FILLED;
            }

            // cardsPerTableau is 18 for Good Measure and 17 for the other four games, stays null
            // for an unexpected game, and is passed with 156 to StdMinTotalCards to size each
            // tableau.
            short? cardsPerTableau = null;

            if (CurrentGame == GG_CASTLES_IN_SPAIN)
                cardsPerTableau = 17;
            else if (CurrentGame == GG_BAKERS_DOZEN)
                cardsPerTableau = 17;
            else if (CurrentGame == GG_GOOD_MEASURE)
                cardsPerTableau = 18;
            else if (CurrentGame == GG_PERSEVERANCE)
                cardsPerTableau = 17;
            else if (CurrentGame == GG_CRUEL)
                cardsPerTableau = 17;
        
            // cols holds the tableau counts of the first and second row: 7 + 6 = 13 by default, 5
            // + 5 = 10 for Good Measure, and 6 + 6 = 12 for Perseverance and Cruel.
            int[]   cols = {7, 6};

            if (CurrentGame == GG_GOOD_MEASURE)
            {
                cols[0] = 5;
                cols[1] = 5;
            }

            if (CurrentGame == GG_PERSEVERANCE || CurrentGame == GG_CRUEL)
            {
                cols[0] = 6;
                cols[1] = 6;
            }

            GenCurrent.Tableaus.SetNumGroups((short)(cols[0] + cols[1]));
            GenCurrent.Foundations.SetNumGroups(4);
            SetFoundationRank(CardsCore.Cards.Rank.AceLow);

            GenCurrent.Vars.FoundationShowSpaces = 1;
            StdSetFoundationFaceUp(-1, true);

            // Foundations stack downward, one card height times GGLY(1) apart; Perseverance and
            // Cruel start from -GGLY_CH(0), the rest from GTL.FndY.
            for (int idx = 0; idx < 4; ++idx)
            {
                CardsCore.CardGroup Foundation = GenCurrent.Foundations[idx];

                Foundation._vars.Pos.X   = GGLX_CW(0);

                if (CurrentGame == GG_PERSEVERANCE || CurrentGame == GG_CRUEL)
                    Foundation._vars.Pos.Y = -GGLY_CH(0) - cardHeight * idx * GGLY(1);
                else
                    Foundation._vars.Pos.Y   = GTL.FndY - cardHeight * idx * GGLY(1);

                Foundation._vars.Pos.Z   = OnTableZ;
                string name = "Fnd";
                Foundation.Setup(_game.GetCards(), name, 13, 0, 1, 1, Foundation._vars.Pos.X, Foundation._vars.Pos.Y, Foundation._vars.Pos.Z, 1, CardsCore.CardGroup.AlignType.Stacked, 0, 0, 0, 0, 0, 0, GP_FOUNDATION + idx);
                Foundation._vars.RenderSpaceIfEmpty = true;
            }

            GenCurrent.Vars.TableauShowSpaces = false;
            {
                // Runs from the last tableau to the first, so the second row, including
                // Tableaus[cols[0]], has its y set before first-row tableaus read it for their
                // render limit.
                for (int idx = GenCurrent.Tableaus.NumGroups - 1; idx >= 0; --idx)
                {
                    CardsCore.CardGroup Tableau = GenCurrent.Tableaus[idx];

                    if (idx >= cols[0])
                    {
                        // Centres the second row: with cols {7, 6}, idx 7 gives 7 - 10 = -3
                        // spacings and idx 12 gives 2, before the GGLX_CW(2) shift. Its y follows
                        // foundation 2, or -GGLY_CH(3) for Perseverance and Cruel.
                        Tableau._vars.Pos.X = (idx - (cols[0] + cols[1] / 2F)) * GGLX_CW(1) - GGLX_CW(2);

                        if (CurrentGame == GG_PERSEVERANCE || CurrentGame == GG_CRUEL)
                            Tableau._vars.Pos.Y = -GGLY_CH(3);
                        else
                            Tableau._vars.Pos.Y = GenCurrent.Foundations[2]._vars.Pos.Y;

                        Tableau.SetMaxRenderY(false, 0);
                    }
                    else
                    {
                        // First row: with cols[0] = 7, idx 0 to 6 give -3.5 to 2.5 spacings, so
                        // both rows share the centre of -0.5 spacings.
                        Tableau._vars.Pos.X = (idx - cols[0] / 2F) * GGLX_CW(1) - GGLX_CW(2);

                        if (CurrentGame == GG_PERSEVERANCE || CurrentGame == GG_CRUEL)
                            Tableau._vars.Pos.Y = -GGLY_CH(2);
                        else
                            Tableau._vars.Pos.Y = GenCurrent.Foundations[0]._vars.Pos.Y;

                        // First-row tableaus get a render limit at the second row's y plus a tenth
                        // of a card height; when cols[1] is 0, no limit is set.
                        if (cols[1] > 0)
                            Tableau.SetMaxRenderY(true, GenCurrent.Tableaus[cols[0]]._vars.Pos.Y + cardHeight * 0.1F);
                    }

                    Tableau._vars.Pos.Z = OnTableZ;
                    string name = "Tab" + idx.ToString();
                    Tableau.Setup(_game.GetCards(), name, (int)StdMinTotalCards(156, cardsPerTableau), 0, 1, 1, Tableau._vars.Pos.X, Tableau._vars.Pos.Y, Tableau._vars.Pos.Z, 1, CardsCore.CardGroup.AlignType.VertFromTop, 0, 0, CardsYGap, 0, CardsBackYGap, 0, GP_TABLEAU + idx);

                    // Among the five games, only Castles in Spain draws empty tableau spaces; an
                    // unexpected game also takes the true branch.
                    if (CurrentGame == GG_BAKERS_DOZEN)
                        Tableau._vars.RenderSpaceIfEmpty = false;

                    else if (CurrentGame == GG_GOOD_MEASURE)
                        Tableau._vars.RenderSpaceIfEmpty = false;

                    else if (CurrentGame == GG_PERSEVERANCE)
                        Tableau._vars.RenderSpaceIfEmpty = false;

                    else if (CurrentGame == GG_CRUEL)
                        Tableau._vars.RenderSpaceIfEmpty = false;

                    else
                        Tableau._vars.RenderSpaceIfEmpty = true;
                }
            }

            // Perseverance and Cruel keep the deck on the table as the redeal control, with CVar1
            // = 2 as the count that PerseveranceRedeal spends for Perseverance. The other games
            // remove the deck after the deal.
            if (CurrentGame == GG_PERSEVERANCE || CurrentGame == GG_CRUEL)
            {
                StdSetDeckPos(GenCurrent.Foundations[0]._vars.Pos.X, -GGLY_CH(4), 1, true);
                GenCurrent.Vars.CVar1 = 2;
                GamesUpdateDeckCardSpaceForGame(true);
            }
            else
            {
                StdSetDeckPos(0, -GGLY_CH(0), 2);
                GenCurrent.Vars.RemoveDeckAfterDeal = true;
            }

            FinishedInit();
        }
        /// <summary>
        /// Plans a deal for this family, and is also used by PerseveranceRedeal. Deck cards are
        /// read from index deal.Cards.Length - 1 downward. Baker's Dozen, Perseverance and Cruel
        /// send aces to their suit's foundation, while Good Measure sends only the first two aces
        /// found. Perseverance, Cruel, Tournament, La Nivernaise and Cicely deal four cards per
        /// tableau; other games deal one card per tableau in turn.
        /// </summary>
        public bool BakersDozenSetupDeal(int v1, int v2, sbyte checkOnly)
        {
            Deal            deal = GenCurrent.Deal;

            if (!GenCurrent.InitOk || deal.Cards.Length <= 0)
                return false;

            if (GenCurrent.Deck._vars.NumCards < deal.Cards.Length)
                return false;

            int toTableau = 0;
            int numAces = 0;

            for (int cardb = 0; cardb < deal.Cards.Length; ++cardb)
            {
                CardsCore.Cards.Suit    suit;
                CardsCore.Cards.Rank    rank;

                GetCardSuitAndRank(GenCurrent.Deck.GetCard(deal.Cards.Length - cardb - 1), GenCurrent.Vars.AcesHigh, out suit, out rank);

                if ((CurrentGame == GG_BAKERS_DOZEN || CurrentGame == GG_PERSEVERANCE || CurrentGame == GG_CRUEL) && rank == CardsCore.Cards.Rank.AceLow)
                {
                    deal.Place[cardb] = (short)(GP_FOUNDATION + (int)suit);
                    ++numAces;
                }
                else if (CurrentGame == GG_GOOD_MEASURE && rank == CardsCore.Cards.Rank.AceLow && numAces < 2)
                {
                    deal.Place[cardb] = (short)(GP_FOUNDATION + (int)suit);
                    ++numAces;
                }
                else if (CurrentGame == GG_PERSEVERANCE || CurrentGame == GG_CRUEL || CurrentGame == GG_TOURNAMENT || CurrentGame == GG_LA_NIVERNAISE || CurrentGame == GG_CICELY)
                {
                    deal.Place[cardb] = (short)(GP_TABLEAU + toTableau);

                    // numAces is subtracted so that aces sent to foundations don't count toward a
                    // tableau's four. With no aces, cards 0-3 go to tableau 0; with an ace at card
                    // 1, cards 0, 2, 3 and 4 fill tableau 0.
                    if (((cardb - numAces) % 4) == 3)
                        ++toTableau;
                    if (toTableau >= GenCurrent.Tableaus.NumGroups)
                        toTableau = 0;
                }
                else
                {
                    // One card per tableau in turn: with 52 cards, Baker's Dozen's 48 non-aces
                    // over 13 tableaus give tableaus 0-8 four cards and 9-12 three, and Good
                    // Measure's 50 over 10 give five each.
                    deal.Place[cardb] = (short)(GP_TABLEAU + toTableau);
                    ++toTableau;
                    if (toTableau >= GenCurrent.Tableaus.NumGroups)
                        toTableau = 0;
                }

                deal.Cards[cardb].FaceUp = true;
            }

            return true;
        }
        /// <summary>
        /// After the deal in Baker's Dozen, Good Measure, Perseverance and Cruel, moves kings
        /// toward the start of each tableau one swap at a time; other games only run the standard
        /// autoplay. For positions 0-2, if the card there is not a king and a king sits at or after
        /// the next position, that king is swapped with the card before it, and the method
        /// re-registers itself and returns. For example, a king at position 5 reaches position 0
        /// after five animated swaps, and standard autoplay runs once no swap is left.
        /// </summary>
        public bool BakersDozenPostDeal(int v1, int v2, sbyte checkOnly)
        {
            if (CurrentGame != GG_BAKERS_DOZEN && CurrentGame != GG_GOOD_MEASURE && CurrentGame != GG_PERSEVERANCE && CurrentGame != GG_CRUEL)
            {
                StdAutoplay(0, 0, 0);
                return false;
            }

            for (short toplace = 0; toplace < GenCurrent.Tableaus.NumGroups; toplace += 1)
            {
                CardsCore.CardGroup    Tableau = GenCurrent.Tableaus[toplace];
                 
                for (short idx = 1; idx < 4; idx += 1)
                {
                    CardsCore.Cards.Suit    card1Suit;
                    CardsCore.Cards.Rank    card1Rank;

                    GetCardSuitAndRank(Tableau.GetCard(idx - 1), false, out card1Suit, out card1Rank);

                    if (card1Rank != CardsCore.Cards.Rank.King)
                        for (short idx2 = idx; idx2 < Tableau._vars.NumCards; idx2 += 1)
                        {
                            CardsCore.Cards.Suit    card2Suit;
                            CardsCore.Cards.Rank    card2Rank;

                            GetCardSuitAndRank(Tableau.GetCard(idx2), false, out card2Suit, out card2Rank);

                            if (card2Rank == CardsCore.Cards.Rank.King)
                            {
                                // Swaps are animated only when checkOnly is 0; any other value
                                // just logs an error and the scan continues.
                                if (checkOnly == 0)
                                { 
                                    _game.GetAnim().SetupSwapCardsInAGroup(Tableau, idx2, (short)(idx2 - 1), 10.0f);
                                    _game.GetAnim().SetFinishCB(BakersDozenPostDeal);
                                    return false;
                                }
                                else
                                    Engine.Log.Error("Check only should not be set.");
                            }
                        }
                }
            }

            StdAutoplay(0, 0, 0);
            return false;
        }
        /// <summary>
        /// Tableau moves are tried first, then foundations, and Perseverance and Cruel also handle
        /// the deck click through PerseveranceExtraSelection. Returns false when none of them
        /// claimed the input.
        /// </summary>
        public bool BakersDozenSelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
                return true;

            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_FOUNDATION))
                return true;

            if (CurrentGame == GG_PERSEVERANCE || CurrentGame == GG_CRUEL)
                if (PerseveranceExtraSelection(button, down, checkOnly))
                    return true;

            return false;
        }
        public void CastlesInSpainSetup()
        {
            BakersDozenSetup(); 
        }
        public void GoodMeasureSetup()
        {
            BakersDozenSetup(); 
        }
        public void PerseveranceSetup()
        {
            BakersDozenSetup(); 
        }
        /// <summary>
        /// Handles the redeal click for Perseverance and Cruel, acting only on button release with
        /// nothing selected and the deck as the selected place. Perseverance with CVar1 at 0 or
        /// below swallows the click by returning true. Otherwise all tableau cards are gathered
        /// into the deck in one batched animation, and its finish callback, PerseveranceRedeal,
        /// deals them out again.
        /// </summary>
        public bool PerseveranceExtraSelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (GetSelNumCards(checkOnly) > 0 || down)
                return false;

            if (SelectedPlace == GP_DECK)
            {
                if (CurrentGame == GG_PERSEVERANCE && GenCurrent.Vars.CVar1 <= 0)
                    return true;

                int numCards = 0;
                int toDeck = GenCurrent.Deck._vars.NumCards;

                // Pass 0 only counts the tableau cards so the batched animation can be opened with
                // that count; pass 1 adds the same cards, so both passes must walk the tableaus
                // identically.
                for (int pass = 0; pass < 2; ++pass)
                {
                    if (pass == 1 && numCards > 0)
                        _game.GetCards().AnimMoveCardsBetweenGroupsBegin(numCards, 1, 3.5F);

                    // Tableaus are walked from last to first and each from its last card,
                    // appending to the deck at positions starting from its current count. With a
                    // deck of 0 and 3 cards in the last tableau, that tableau's last card goes to
                    // deck position 0 and its first to position 2.
                    for (int toplace = GenCurrent.Tableaus.NumGroups - 1; toplace >= 0; --toplace)
                    {
                        CardsCore.CardGroup Tableau = GenCurrent.Tableaus[toplace];

                        if (Tableau.GetNumCards() > 0)
                        {
                            for (int idx = Tableau.GetNumCards() - 1; idx >= 0; --idx)
                            {
                                if (pass == 0)
                                    numCards += 1;
                                else
                                    _game.GetCards().AnimMoveCardsBetweenGroupsAddCard(Tableau, idx, GenCurrent.Deck, toDeck++, false);
                            }
                        }
                    }

                    // The batch is ended, its callback set and its sounds turned off only if at
                    // least one card was added.
                    if (pass == 1 && numCards > 0)
                    { 
                        _game.GetCards().AnimMoveCardsBetweenGroupsEnd(true);
                        _game.GetAnim().SetFinishCB(PerseveranceRedeal);
                        _game.GetAnim().SetAnimationSounds(false);
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Finish callback of the gather animation. It spends one redeal for Perseverance,
        /// Tournament and La Nivernaise and refreshes the deck display, then sizes the deal and
        /// reuses BakersDozenSetupDeal to plan each card's place before animating that plan. The
        /// whole deck is redealt, except that Tournament and La Nivernaise deal at most four cards
        /// per tableau: with 8 tableaus and 40 deck cards, 32 are dealt. An empty deck is logged as
        /// an internal error.
        /// </summary>
        public bool PerseveranceRedeal(int v1, int v2, sbyte checkOnly)
        {
            Deck                   Deck = GenCurrent.Deck;
            CardsCore.CardGroup    Reserve = GenCurrent.Reserves[0];

            if (Deck._vars.NumCards <= 0)
            {
                Engine.Log.ErrorInternalError(null);
                return false;
            }

            if (CurrentGame == GG_PERSEVERANCE || CurrentGame == GG_TOURNAMENT || CurrentGame == GG_LA_NIVERNAISE)
            {
                // CVar1 is only decremented while positive, so it never goes below 0 here.
                if (GenCurrent.Vars.CVar1 > 0)
                    GenCurrent.Vars.CVar1--;

                GamesUpdateDeckCardSpaceForGame(true);
            }

            int toplace = GenCurrent.Deck._vars.NumCards;

            if (CurrentGame == GG_TOURNAMENT || CurrentGame == GG_LA_NIVERNAISE)
            {                
                toplace = GenCurrent.Tableaus.NumGroups * 4;

                if (toplace > GenCurrent.Deck._vars.NumCards)
                    toplace = GenCurrent.Deck._vars.NumCards;
            }

            GenCurrent.Deal.Cards.Recreate(toplace);

            BakersDozenSetupDeal(0, 0, checkOnly);
            _game.GetAnim().SetupFromDeal(false);
            _game.GetAnim().SetFinishCB(null);
            return true;
        }
        public void CruelSetup()
        {
            BakersDozenSetup(); 
        }

        /// <summary>
        /// Configures Baroness: five tableaus in a row at GTL.FndY dealt face up by
        /// StdDealToTableaus, a deck right of the last tableau, and one reserve near the bottom
        /// left of the first that collects removed cards. Single cards are picked up from tableaus,
        /// drops use PyramidPickupAndDropCustomRuleCB, and the standard rules disable the reserve
        /// for both pickup and drop.
        /// </summary>
        public void BaronessSetup()
        {
            ref SelectionRule    sRules = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule    dRules = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY()); 
            Clear();
            SetAttrs(52, 5, DealType.AllCardsFaceUp);
            SetDealSetupFunc(StdDealToTableaus);
            SetSelectionFunc(BaronessSelection);
            SetAutoplayFunc(BaronessAutoplay);

            sRules.TableauRule  = GS_ONE_ONLY;
            sRules.ReserveRule  = GS_DISABLE;
            dRules.TableauRule  = GS_RULE_CUSTOM;
            dRules.ReserveRule  = GS_DISABLE;
            SetPickupAndDropCustomRuleFunc(PyramidPickupAndDropCustomRuleCB);
            GenCurrent.Vars.TableauShrinkVertically = true;
            GenCurrent.Vars.TableauShowSpaces = false;
            StdSetNTableausPosition(5, 0, GTL.FndY, GGLX_CW(0), true, 12);

            StdSetDeckPos(GenCurrent.Tableaus[4]._vars.Pos.X + GGLX_CW(1), GTL.FndY, 2);

            if (IsMobileLayout())
                StdSetupReserve(1, false, false, true);
            else  
                StdSetupReserve(1, false, false, false);

            StdSetSingleReservePos(GenCurrent.Tableaus[0]._vars.Pos.X - GGLX_CW(1), GTL.NearBottomY);
            FinishedInit();
        }
        /// <summary>
        /// Handles pickups, deck clicks and pair drops for Baroness. A picked-up king is removed at
        /// once, and a deck click deals more cards. Dropping a single card on a different,
        /// non-empty tableau sends both cards to the reserve.
        /// </summary>
        public bool BaronessSelection(sbyte button, bool down, sbyte checkOnly)
        {
            const float dealBufferY = 0.5F;

            if (StdSelectionPickup(button, down, checkOnly, GP_TABLEAU))
            {
                BaronessCheckPickedUpKing(checkOnly);
                return true;
            }
            
            if (GamesClickedOnDeck(button, down, checkOnly))
            {
                int numCards = GenCurrent.Deck._vars.NumCards;

                // Deals five cards while seven or more remain; with 3 to 6 left it deals all but
                // two, so 6 left means 4 are dealt; with 2 or fewer the click does nothing. Two
                // cards always stay for BaronessAutoplay, which lays them out when the deck holds
                // exactly two.
                if (numCards >= 7)
                    numCards = 5;
                else if (numCards > 2)
                    numCards -= 2;
                else
                    return false;

                _game.GetAnim().SetupMoveNCardsFromDeckToTableau(numCards, 0, 1, 0.8F);
                _game.GetAnim().SetFinishCB(BaronessAutoplay);
                return true;
            }

            // toTableau is a valid index only when SelectedPlace is a tableau place, which the
            // range check below confirms.
            int toTableau = SelectedPlace - GP_TABLEAU;

            if (GetSelNumCards(checkOnly) == 1 && toTableau >= 0 && toTableau < GenCurrent.Tableaus.NumGroups)
            {
                CardsCore.CardGroup Tableau = GenCurrent.Tableaus[toTableau];

                if (Tableau._vars.NumCards < 1)
                    return false;

                // Dropping back onto the tableau the card came from is refused.
                if (SelectedPlace == GetSelPlace(checkOnly))
                    return false;

                CardsCore.Cards.Suit topSuit;
                CardsCore.Cards.Rank topRank;
                GetCardSuitAndRank(Tableau.GetCard(Tableau._vars.NumCards - 1), false, out topSuit, out topRank);
                
                CardsCore.Cards.Suit pickedSuit;
                CardsCore.Cards.Rank pickedRank;
                GetSelCard(0, out pickedSuit, out pickedRank, null, checkOnly);

                // Two cards can be removed only when their ranks add up to 13, the rank of a
                // king, which is recognised below when played alone.
                if ((int)topRank + (int)pickedRank != 13)
                    return false;

                // The pair goes to the reserve only after the standard drop accepts it, with
                // dealBufferY passed to the move; the method still returns false.
                if (StdSelectionDrop(button, down, checkOnly, GP_TABLEAU) > 0)
                {
                    _game.GetAnim().SetupMoveNCardsFromTableauToReserve(2, toTableau, 0, dealBufferY, false);
                    _game.GetAnim().SetFinishCB(BaronessAutoplay);
                }

                return false ;
            }

            return false;
        }
        /// <summary>
        /// Scores 50 points per card in the reserve, so moving all 52 there gives 2600.
        /// </summary>
        public int BaronessCalcScores()
        {
            return GenCurrent.Reserves[0]._vars.NumCards * 50;
        }
        /// <summary>
        /// Sends a single king picked up from a tableau straight to the reserve, since a king needs
        /// no partner. With checkOnly above 0, it only reports that the move applies; otherwise it
        /// undoes the selection before animating the king away.
        /// </summary>
        public bool BaronessCheckPickedUpKing(sbyte checkOnly)
        {
            if (GetSelNumCards(checkOnly) != 1)
                return false;
            if (GetSelCardRank(0, checkOnly) != (sbyte)CardsCore.Cards.Rank.King)
                return false;

            int toTableau = GetSelPlace(checkOnly) - GP_TABLEAU;
            if (toTableau < 0 || toTableau >= GenCurrent.Tableaus.NumGroups)
                return false;

            if (checkOnly > 0)
                return true;

            UndoSelection();
            _game.GetAnim().SetupMoveNCardsFromTableauToReserve(1, toTableau, 0, 0.5F, false);
            _game.GetAnim().SetFinishCB(BaronessAutoplay);
            return true;
        }

        /// <summary>
        /// When exactly two deck cards remain, adds tableaus 5 and 6 three card heights below
        /// tableaus 0 and 1, each set up for two cards. It then starts the animation that moves the
        /// two deck cards, passing tableau index 5, and returns false without checking for game
        /// over. Otherwise it only checks whether the game is won.
        /// </summary>
        public bool BaronessAutoplay(int v1, int v2, sbyte checkOnly)
        {
            if (GenCurrent.Deck._vars.NumCards == 2)
            {
                GenCurrent.Tableaus.SetNumGroups(7);

                for (int idx = 5; idx < 7; idx++)
                {
                    CardsCore.CardGroup Tableau = GenCurrent.Tableaus[idx];

                    Tableau._vars.Pos.X = GenCurrent.Tableaus[idx - 5]._vars.Pos.X;
                    Tableau._vars.Pos.Y = GenCurrent.Tableaus[0]._vars.Pos.Y - _loadCards.CardHeight * 3;
                    Tableau._vars.Pos.Z = GenCurrent.Tableaus[0]._vars.Pos.Z;
                    string name = "Tab" + idx.ToString();
                    Tableau.Setup(
                        _game.GetCards(),
                        name, 
                        2, 
                        0, 
                        1, 
                        0, 
                        0, 0, 0, 1, 
                        CardsCore.CardGroup.AlignType.VertFromTop, 
                        0, 
                        0, 
                        CardsYGap, 
                        0, CardsBackYGap, 0, GP_TABLEAU + idx
                    );
                }

                _game.GetAnim().SetupMoveNCardsFromDeckToTableau(2, 5, 1, 0.5F);
                return false;
            }

            return BaronessCheckGameOver(0, 0, checkOnly);
        }

        /// <summary>
        /// The game ends only when all 52 cards are in the reserve; GameOver() is then called and
        /// true returned.
        /// </summary>
        public bool BaronessCheckGameOver(int v1, int v2, sbyte checkOnly)
        {
            if (GenCurrent.Reserves[0]._vars.NumCards < 52)
                return false;

            GameOver();
            return true;
        }
    }
}

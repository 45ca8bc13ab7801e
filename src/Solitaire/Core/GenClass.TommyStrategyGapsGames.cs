/*
 * Game-specific setup and rule callbacks for three solitaire families: Sir Tommy, Calculation and
 * Strategy (one shared setup), Gaps, and Bristol. Each setup method clears the layout, sets the
 * card counts and the pickup and drop rules, registers the deal, selection, autoplay and
 * custom-rule callbacks, positions the card groups, and calls FinishedInit last. During play, the
 * registered callbacks read and change the shared GenCurrent groups (Deck, Waste, Tableaus,
 * Foundations, Reserves) and GenCurrent.Vars. Animated moves chain through SetFinishCB, so each
 * move can start the next one by running autoplay, the game-over check or the Gaps reshuffle when
 * it finishes.
 */
using System.Collections.Generic;
using BrasaRix.Cards.GUI;
using Engine;
using Engine.GUI;
using CardsCore;

using static CardsCore.Cards;

namespace Solitaire.Core
{
    public partial class GenClass
    {
        #region Tommy

        #region Common

        /// <summary>
        /// Sets up Sir Tommy, Calculation or Strategy, depending on CurrentGame. All three deal the
        /// whole deck to the waste and allow single cards to be played from there. They differ in
        /// their foundation drop rules, their number of tableaus (eight for Strategy, four
        /// otherwise), and their selection and autoplay callbacks.
        /// </summary>
        public void SirTommySetup()
        {
            // Both rules are taken by ref, so the assignments below write straight into
            // GenCurrent.Vars.
            ref SelectionRule selPR = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule selDR = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY());
            Clear();
            // Calculation's second argument is 4, which matches the four foundation starters that
            // SirTommyAfterDeal moves out of the waste. The other two games pass 0.
            if (CurrentGame == GG_SIR_TOMMY)
            {
                SetAttrs(52, 0, DealType.AllCardsFaceUp, 1.0f);
            }
            else if (CurrentGame == GG_CALCULATION)
            {
                SetAttrs(52, 4, DealType.AllCardsFaceUp, 1.0f);
            }
            else if (CurrentGame == GG_STRATEGY)
            {
                SetAttrs(52, 0, DealType.AllCardsFaceUp, 1.0f);
            }
            // The deck is emptied after the deal. SirTommyAfterDeal also copies every deck card
            // into the waste and sets the deck count to 0.
            GenCurrent.Vars.RemoveDeckAfterDeal = true;

            // In all three games, foundation cards cannot be picked up, and only a single top card
            // can be taken from a tableau.
            selPR.FoundationRule = GS_DISABLE;
            selPR.TableauRule = GS_ONE_ONLY;

            // Sir Tommy builds foundations up regardless of suit, Calculation defers to
            // CalculationCustomRule, and Strategy builds up (GS_FOUNDATION_UP).
            if (CurrentGame == GG_SIR_TOMMY)
            {
                selDR.FoundationRule = GS_FOUNDATION_ANY_UP;
            }
            else if (CurrentGame == GG_CALCULATION)
            {
                selDR.FoundationRule = GS_FOUNDATION_CUSTOM;
            }
            else if (CurrentGame == GG_STRATEGY)
            {
                selDR.FoundationRule = GS_FOUNDATION_UP;
            }
            selDR.TableauRule = GS_NO_RULE;
            selDR.TableauSpaceRule = GS_NO_RULE;
            selDR.WasteRule = GS_DISABLE;

            // In Calculation, tableau drops go through CalculationPickupAndDropCustomRuleCB, which
            // accepts only a single card picked up from the waste.
            if (CurrentGame == GG_CALCULATION)
            {
                // Drop Only On Any Tableau
                selDR.TableauRule = GS_RULE_CUSTOM;
                SetPickupAndDropCustomRuleFunc(CalculationPickupAndDropCustomRuleCB);
            }

            // Strategy moves waste cards to tableaus through StrategySelection's animation instead
            // of through a drag-and-drop, so normal tableau drops are switched off.
            if (CurrentGame == GG_STRATEGY)
            {
                // Must Cover Tableaus With Foundations - Only Pick Up On Waste... Drop Any On Tableaus
                selDR.TableauRule = GS_DISABLE;
                selDR.TableauRule = GS_DISABLE;
            }

            // No deal-setup callback is registered. SirTommyAfterDeal runs after the deal and
            // moves everything into the waste.
            SetDealSetupFunc(null);
            SetPostDealFunc(SirTommyAfterDeal);

            // Strategy replaces both selection and autoplay. StrategyAutoplayCB adapts the
            // callback signature to StrategyAutoplay.
            if (CurrentGame == GG_STRATEGY)
            {
                SetSelectionFunc(StrategySelection);
            }
            else
            {
                SetSelectionFunc(SirTommySelection);
            }
            // The confirm callback applies to all three games: it limits tableau drops to cards
            // taken from the waste.
            SetConfirmDropSelectionFunc(SirTommyConfirmDropSelection);

            if (CurrentGame == GG_STRATEGY)
            {
                SetAutoplayFunc(StrategyAutoplayCB);
            }
            else
            {
                SetAutoplayFunc(StdAutoplay);
            }

            // CalculationCustomRule is used because selDR.FoundationRule was set to
            // GS_FOUNDATION_CUSTOM for Calculation above.
            if (CurrentGame == GG_CALCULATION)
            {
                SetFoundationCustomRuleFunc(CalculationCustomRule);
            }

            // Four foundations of up to 13 cards, with AceLow as the foundation base rank.
            StdSetNFoundationsPosition(4, 13,
                    0.0f, GTL.FndY, GGLX_CW(0), 0.0f, 1, 1,
                    Rank.AceLow);

            // Tableaus beneath
            GenCurrent.Vars.TableauShowSpaces = true;
            // The tableau count chosen here also decides where the deck and waste go below,
            // because both positions are read from GenCurrent.Tableaus after this call.
            if (CurrentGame == GG_STRATEGY)
            {
                // Eight Tableaus
                StdSetNTableausPosition((short)8, 0.0f, GTL.TabY,
                    GGLX_CW(0), true);
            }
            else
            {
                // Four Tableaus
                StdSetNTableausPosition((short)4, 0.0f, GTL.TabY,
                    GGLX_CW(0), true);
            }

            // For Strategy, the deck and waste sit on the foundation row, above tableaus 1 and 0.
            // For the other games, both sit 1.5 card widths right of the last tableau: the deck on
            // the foundation row and the waste on the tableau row.
            if (CurrentGame == GG_STRATEGY)
            {
                StdSetDeckPos(
                    GenCurrent.Tableaus[1]._vars.Pos.X,
                    GTL.FndY, 2);
                StdSetWastePos(
                    GenCurrent.Tableaus[0]._vars.Pos.X,
                    GTL.FndY, (sbyte)2);
            }
            else
            {
                // Right Of Foundation
                StdSetDeckPos(GenCurrent.Tableaus[GenCurrent.Tableaus.NumGroups - 1]._vars.Pos.X + _loadCards.CardWidth * 1.5f,
                    GTL.FndY, 2);

                // Right Of Tableau
                StdSetWastePos(GenCurrent.Tableaus[GenCurrent.Tableaus.NumGroups - 1]._vars.Pos.X + _loadCards.CardWidth * 1.5f,
                    GTL.TabY, (sbyte)2);
            }

            // Check Foundations First So Cards Fill From Foundation To Tableau
            GenCurrent.Vars.QuickCheckFoundationsFirst = true;

            // Called last, after all rules, callbacks and positions are in place.
            FinishedInit();
        }

        /// <summary>
        /// Post-deal step for all three games. It moves the whole deck into the waste face up and
        /// empties the deck. For Calculation only, it pulls out the four foundation starters. It
        /// then runs the registered autoplay once. It always returns false.
        /// </summary>
        public bool SirTommyAfterDeal(int v1, int v2, sbyte checkOnly)
        {
            Deck deck = GenCurrent.Deck;
            Waste waste = GenCurrent.Waste;

            // Nothing is done before initialisation, or when there are no cards to move.
            if (!GenCurrent.InitOk || deck._vars.NumCards <= 0)
            {
                return false;
            }
            int i;

            // Copy The Whole Deck To The Waste To Make It Easy To Cover The Tableaus
            waste.SetNumCards(deck._vars.NumCards);
            // Each waste slot receives a copy of the deck card at the same index, so the waste
            // ends up in deck order.
            for (i = 0; i < deck._vars.NumCards; i++)
            {
                waste.GetCard(i).SetSuitAndRank(deck.GetCard(i)._suit, deck.GetCard(i)._rank);
                waste.GetCard(i)._faceUp = true;
            }
            waste.UpdateVars();
            // The deck count is set to zero directly, without moving cards, because the waste now
            // holds copies of all of them.
            deck._vars.NumCards = 0;
            deck.UpdateVars();

            ClearAfterDeal();

            // Scans the waste for the four starters: the Ace of the first suit value, the Two of
            // Spades, the Three of Diamonds and the Four of Clubs. It puts each one alone on
            // foundation 0, 1, 2 or 3 respectively.
            if (CurrentGame == GG_CALCULATION)
            {
                // For Calculation, Put Out The First 4 Cards Automatically
                for (i = 0; i < waste._vars.NumCards; i++)
                {
                    if (i >= waste._vars.NumCards)
                    {
                        break;
                    }
                    // foundNum is 1-based, and 0 means the card is not a starter. That is why the
                    // foundation index below is foundNum - 1.
                    sbyte foundNum = 0;
                    GetCardSuitAndRank(waste.GetCard(i), false, out Suit s, out Rank r);
                    if ((int)s == 0 && r == Rank.AceLow)
                    {
                        foundNum = 1;
                    }
                    else if (s == Suit.Spades && r == Rank.Two)
                    {
                        foundNum = 2;
                    }
                    else if (s == Suit.Diamonds && r == Rank.Three)
                    {
                        foundNum = 3;
                    }
                    else if (s == Suit.Clubs && r == Rank.Four)
                    {
                        foundNum = 4;
                    }

                    // Removal is swap-with-last. The starter is copied onto the foundation, then
                    // the last waste card overwrites slot i and the count drops by one. For
                    // example, with 52 cards and the Three of Diamonds at slot 10, foundation 2
                    // receives it, card 51 moves into slot 10, and the count becomes 51.
                    if (foundNum > 0)
                    {
                        CardsCore.Cards.CopyCard(GenCurrent.Foundations[foundNum - 1].GetCard(0, true), waste.GetCard(i));
                        GenCurrent.Foundations[foundNum - 1].SetNumCards(1);
                        GenCurrent.Foundations[foundNum - 1].UpdateVars();
                        CardsCore.Cards.CopyCard(waste.GetCard(i),
                            waste.GetCard(waste._vars.NumCards - 1), false, true);
                        waste.SetNumCards((short)(waste.GetNumCards() - 1));
                        waste.UpdateVars();
                        // Steps i back so that the card just moved into slot i is also checked.
                        // Without this step, a starter sitting in the last slot would be skipped.
                        i--;
                    }
                }
            }

            // For Strategy this is StrategyAutoplayCB, which can send a waste ace to a foundation
            // straight after the deal. For the other two games it is StdAutoplay.
            if (GenProc.AutoplayFunc != null)
            {
                GenProc.AutoplayFunc(0, 0, checkOnly);
            }
            return false;
        }

        /// <summary>
        /// Handlers are tried in a fixed order, and the first one that handles the click wins: pick
        /// up from the waste, drop on a foundation, pick up from a tableau, then drop on a tableau.
        /// </summary>
        public bool SirTommySelection(sbyte button, bool down, sbyte checkOnly)
        {
            // Group Set / Place of 500 = Waste
            // Only Pick Up From Waste - Move To Foundations Or Tableaus
            if (StdSelectionPickup(button, down, checkOnly, GP_WASTE))
            {
                return true;
            }
            // A positive result from StdSelectionDrop counts as handled. Zero or a negative value
            // falls through to the next handler.
            if (StdSelectionDrop(button, down, checkOnly, GP_FOUNDATION, false) > 0)
            {
                return true;
            }

            if (StdSelectionPickup(button, down, checkOnly, GP_TABLEAU))
            {
                return true;
            }
            if (StdSelectionDrop(button, down, checkOnly, GP_TABLEAU, false) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false to refuse a drop. Only drops onto the tableau group set are checked; any
        /// other destination is always accepted here.
        /// </summary>
        public bool SirTommyConfirmDropSelection(short dropWhere, sbyte checkOnly)
        {
            // Cannot drop a foundation card onto the tableau
            if (GetGroupSetFromPlace(dropWhere) == GP_TABLEAU)
            {
                // Only allow the card to go onto the tableau if it came from the waste
                if (GetGroupSetFromPlace(GetSelPlace(checkOnly)) != GP_WASTE)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Foundation rule for Calculation. Foundation n (0-based) builds by steps of n + 1, so
        /// foundation 0 goes up by ones, foundation 1 by twos, and so on. The expected rank is the
        /// current top rank plus n + 1, wrapped by 13.
        /// </summary>
        public bool CalculationCustomRule(short toWhere, short fromWhere, bool drop, Suit s, Rank r, sbyte checkOnly)
        {
            // Only a drop onto one of the foundation places is valid here. Foundation places start
            // at GP_FOUNDATION, and any other call is logged and refused.
            if (!drop || toWhere < GP_FOUNDATION || toWhere >= GP_FOUNDATION + GenCurrent.Foundations.NumGroups)
            {
                Log.Error("Bad Call (" + toWhere + ", " + drop + ", [" + s + ", " + r + "])");
                return false;
            }
            // Converts the place into a 0-based foundation index, which is also the step size
            // minus one.
            short foundationToGoOn = (short)(toWhere - GP_FOUNDATION);
            CardGroup foundation = GenCurrent.Foundations[foundationToGoOn];
            // SirTommyAfterDeal always seeds Calculation's foundations, so an empty foundation
            // here means there is no base rank to add to.
            if (foundation._vars.NumCards < 1)
            {
                // None left In This Suit
                Log.Error("Empty Foundation [" + foundationToGoOn + "]");
                return false;
            }

            // Worked example: foundation 3 (step 4) with a top rank numbered 12 gives 12 + 4 = 16,
            // which wraps to 3.
            Rank rankExpected = (Rank)((int)GetCardRank(foundation.GetCard(foundation._vars.NumCards - 1), GenCurrent.Vars.AcesHigh)
                + foundationToGoOn + 1);
            // Ranks past the top wrap around by subtracting 13. A top rank plus
            // a step of up to 4 can only overflow once, so the repeated checks below change
            // nothing once the value is back in range.
            if ((int)rankExpected > 13)
            {
                rankExpected = (Rank)((int)rankExpected - 13);
            }
            if ((int)rankExpected > 13)
            {
                rankExpected = (Rank)((int)rankExpected - 13);
            }
            if ((int)rankExpected > 13)
            {
                rankExpected = (Rank)((int)rankExpected - 13);
            }
            // The rank must match exactly; suit is not checked.
            if (r != rankExpected)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Calculation's custom tableau rule. Pickups always pass. A drop passes only when exactly
        /// one card is selected and it came from the waste, so cards cannot move between tableaus
        /// or from foundations.
        /// </summary>
        public bool CalculationPickupAndDropCustomRuleCB(short toWhere, bool drop,
            Suit s1, Rank r1, Suit? s2, Rank? r2, sbyte checkOnly)
        {
            if (!drop)
            {
                return true;
            }
            if (GetSelNumCards(checkOnly) != 1)
            {
                return false;
            }
            if (GetSelPlace(checkOnly) == GP_WASTE)
            {
                return true;
            }
            return false;
        }

        #endregion Common

        #region Strategy

        /// <summary>
        /// Callback for the explanatory popup in StrategySelection. It closes the message window
        /// whatever the popup result.
        /// </summary>
        private void StrategyAfterPopup(MWin.PopupResult result)
        {
            _mwin.Shutdown();
        }

        /// <summary>
        /// Strategy selection. While the waste still has cards, the player picks a tableau and the
        /// top waste card is animated onto it. Clicking the waste only shows a hint. Once the waste
        /// is empty, play switches to the normal tableau-to-foundation pickup and drop.
        /// </summary>
        public bool StrategySelection(sbyte button, bool down, sbyte checkOnly)
        {
            Waste waste = GenCurrent.Waste;

            // An empty waste means the dealing phase is over. From here on, only tableau pickups
            // and foundation drops are used.
            if (waste._vars.NumCards <= 0)
            {
                if (StdSelectionPickup(button, down, checkOnly, GP_TABLEAU))
                {
                    return true;
                }
                if (StdSelectionDrop(button, down, checkOnly, GP_FOUNDATION, false) > 0)
                {
                    return true;
                }
                return false;
            }

            // During the waste phase, only the button press acts; the release is ignored.
            if (!down)
            {
                // Released
                return false;
            }

            // Group Set / Place of 500 = Waste
            if (SelectedPlace == GP_WASTE)
            {
                // Waste So Passes Message To Move To Tableau
                if (_mwin.IsOn())
                {
                    // If the message window is already on, a timed notice is shown, but only when
                    // no popup is open and the game is in the Playing state. This avoids stacking
                    // messages.
                    if (!_mwin.PopupIsOn() && _game.GetGameState() == SolGame.GameState.Playing)
                    {
                        _mwin.PopupNoticeForTime((TextContainer)null, Languages.LS("Game_ClickOnTableausToMoveStockCards"), 1.5, false);
                    }
                }
                else
                {
                    // Otherwise the window is started and a message popup is shown.
                    // StrategyAfterPopup shuts the window down again when the popup closes.
                    _mwin.Startup(true);
                    _mwin.PopupMessage((string)null, Languages.LS("Game_ClickOnTableausToMoveStockCards")?.Text, StrategyAfterPopup);
                }
                return false;
            }

            // Group Set / Place of 200 = Tableaus
            int tableauNum = SelectedPlace - GP_TABLEAU;
            // Any place outside the tableau range (for example a foundation) is ignored while the
            // waste still has cards.
            if (tableauNum < 0 || tableauNum >= GenCurrent.Tableaus.NumGroups)
            {
                // Not a Tableau
                return false;
            }
            // Moves one waste card onto the chosen tableau. When the animation finishes,
            // StrategyAutoplayCB runs and can send a newly exposed waste ace to a foundation.
            _game.GetAnim().SetupMoveNCardsFromWasteToTableau(1, tableauNum, 0.8f);
            _game.GetAnim().SetFinishCB(StrategyAutoplayCB);
            return false;
        }

        /// <summary>
        /// Strategy autoplay. Each call starts at most one animated move, and the move's finish
        /// callback calls this method again, so moves cascade one at a time. When no move applies
        /// and the waste is empty, the result of StdGameOverCheck is returned.
        /// </summary>
        public bool StrategyAutoplay(sbyte button, bool down, sbyte checkOnly)
        {
            // Move Aces To Foundation As Soon As They Become Available
            Waste waste = GenCurrent.Waste;
            if (waste._vars.NumCards > 0)
            {
                // An ace on top of the waste goes to the first empty foundation, lowest index
                // first. If every foundation already holds cards, nothing moves.
                if (GetCardRank(waste.GetCard(waste._vars.NumCards - 1), GenCurrent.Vars.AcesHigh) == Rank.AceLow)
                {
                    for (int i = 0; i < GenCurrent.Foundations.NumGroups; i++)
                    {
                        if (GenCurrent.Foundations[i]._vars.NumCards == 0)
                        {
                            _game.GetAnim().SetupMoveNCardsFromWasteToFoundation(
                                1, i, 0.8f);
                            _game.GetAnim().SetFinishCB(StrategyAutoplayCB);
                            return false;
                        }
                    }
                }
            }

            // Quit If Waste Playable As That Takes Precedence
            if (waste._vars.NumCards > 0)
            {
                // Tableau-to-foundation moves are only made after the waste is empty, because the
                // player must first place every waste card on a tableau.
                return false;
            }

            // Scans tableaus in index order and moves the first top card that fits. A fitting card
            // has the same suit as a foundation's top card and a rank one higher.
            for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
            {
                CardGroup tableau = GenCurrent.Tableaus[i];
                if (tableau._vars.NumCards > 0)
                {
                    GetCardSuitAndRank(
                        tableau.GetCard(tableau._vars.NumCards - 1),
                        false, out Suit s2, out Rank r2);

                    for (int foundationNum = 0; foundationNum < GenCurrent.Foundations.NumGroups; foundationNum++)
                    {
                        CardGroup foundation = GenCurrent.Foundations[foundationNum];
                        // Foundations that are empty (waiting for an ace) or full (13 cards) are
                        // skipped.
                        if (foundation._vars.NumCards < 13 && foundation._vars.NumCards > 0)
                        {
                            GetCardSuitAndRank(
                                foundation.GetCard(foundation._vars.NumCards - 1),
                                false, out Suit s1, out Rank r1);
                            if (s2 == s1 && ((int)r2 == (int)r1 + 1))
                            {
                                _game.GetAnim().SetupMoveNCardsFromTableauToFoundation(
                                    1, i, foundationNum, 1.0f, true);
                                _game.GetAnim().SetFinishCB(StrategyAutoplayCB);
                                return false;
                            }
                        }
                    }
                }
            }

            // Reached only when the waste is empty and no tableau card can move.
            return StdGameOverCheck(button, down, checkOnly);
        }

        /// <summary>
        /// Adapts the animation and autoplay callback signature: v1 becomes the button and any
        /// positive v2 means pressed.
        /// </summary>
        public bool StrategyAutoplayCB(int v1, int v2, sbyte checkOnly)
        {
            return StrategyAutoplay((sbyte)v1, v2 > 0, checkOnly);
        }

        #endregion Strategy

        #endregion Tommy

        #region Gaps

        /// <summary>
        /// Gaps uses 52 single-card tableaus in 4 rows of 13. Tableau number =
        /// row * 13 + column, and place = 200 + tableau number.
        /// </summary>
        public void GapsSetup()
        {
            int i, j;
            ref SelectionRule selPR = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule selDR = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY());
            Clear();

            // All 52 cards are dealt, at a speed factor of 3.5.
            SetAttrs(52, 52, DealType.AllCardsFaceUp, 3.5f);
            selPR.TableauRule = GS_ONE_ONLY;
            selDR.TableauRule = GS_NO_RULE;

            SetDealSetupFunc(GapsSetupDeal);
            SetSelectionFunc(GapsSelection);
            SetAutoplayFunc(GapsCheckGameOver);

            // Creates the full grid of 52 single-card tableaus before the loop below positions
            // them.
            GenCurrent.Tableaus.SetNumGroups(52);

            // Setup Tableaus
            for (i = 0; i < 4; i++)
            {
                for (j = 0; j < 13; j++)
                {
                    // Row i runs downwards from the foundation row, one card-height step
                    // (GGLY_CH(0)) per row. Column j steps right by one card-width step, starting
                    // half a card width in.
                    CardGroup tableau = GenCurrent.Tableaus[i * 13 + j];
                    tableau._vars.Pos.X = j * GGLX_CW(0) + _loadCards.CardWidth2;
                    tableau._vars.Pos.Y = GTL.FndY - i * GGLY_CH(0);
                    if (IsLandscapeLayout())
                    {
                        // Move Tableaus Up On Landscape
                        tableau._vars.Pos.Y -= GGLY_CH(1);
                    }
                    tableau._vars.Pos.Z = OnTableZ;
                    // The place id encodes the grid position, GP_TABLEAU + i * 13 + j.
                    // GapsSelection and GapsSetupDeal depend on that mapping.
                    tableau.Setup(_game.GetCards(), "Tab " + i + ":" + j, 1, 0, 1, 1,
                        tableau._vars.Pos.X, tableau._vars.Pos.Y, tableau._vars.Pos.Z,
                        1, CardGroup.AlignType.Stacked, 0, 0, 0, 0, 0, 0, GP_TABLEAU + i * 13 + j, 0);
                    tableau._vars.RenderSpaceIfEmpty = true;
                }
            }

            // Setup Reserve
            GenCurrent.Reserves.SetNumGroups(1);
            // A single reserve, not shown, receives the four aces that GapsSetupDeal sets aside.
            // It is placed 15 card widths left of tableau 0.
            GenCurrent.Vars.ShowReserve = 0;
            StdSetSingleReservePos(
                GenCurrent.Tableaus[0]._vars.Pos.X
                    - _loadCards.CardWidth * 15.0f,
                GTL.FndY, null);

            // The tableaus are centred as one block. Desktop and portrait layouts pass true as the
            // second flag, and mobile landscape passes false.
            if (!IsMobileLayout() || IsPortraitLayout())
            {
                List<CardGroup> tableausToCenter = new List<CardGroup>();
                for (i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                {
                    tableausToCenter.Add(GenCurrent.Tableaus[i]);
                }
                StdCenterCardGroups(tableausToCenter,
                    true, true, true);
            }
            else
            {
                List<CardGroup> tableausToCenter = new List<CardGroup>();
                for (i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                {
                    tableausToCenter.Add(GenCurrent.Tableaus[i]);
                }
                StdCenterCardGroups(tableausToCenter,
                    true, false, true);
            }

            // Setup Deck
            float deckY = GenCurrent.Tableaus[13]._vars.Pos.Y - GenCurrent.Tableaus[0]._vars.Pos.Y;
            // deckY is the signed distance from row 0 to row 1. Subtracting it places the deck one
            // row step beyond row 0, on the side away from the grid.
            StdSetDeckPos(GenCurrent.Tableaus[0]._vars.Pos.X,
                GenCurrent.Tableaus[0]._vars.Pos.Y - deckY, 1);
            GenCurrent.Vars.CVar1 = 3; // Number Of Times Allowed To Go Through The Deck
            // CVar1 counts the redeals left. GapsSelection refuses a redeal at 0, GapsReshuffle
            // decrements it, and GapsSetupDeal reads it to decide whether leftmost gaps stay
            // empty.
            GamesUpdateDeckCardSpaceForGame();

            FinishedInit();
        }

        /// <summary>
        /// Decides where each dealt card goes, writing deal.Place[i] for every card. It fills empty
        /// tableaus in index order and sends aces to the reserve. It is used for the first deal and
        /// for every reshuffle, when the tableaus may still hold kept sequences.
        /// </summary>
        public bool GapsSetupDeal(int v1, int v2, sbyte checkOnly)
        {
            int i;
            int tableau = 0;
            Deal deal = GenCurrent.Deal;

            // A deal needs cards, and the deck must hold at least as many cards as are to be
            // dealt.
            if (!GenCurrent.InitOk || deal.Cards.Length <= 0)
            {
                return false;
            }
            if (GenCurrent.Deck._vars.NumCards < deal.Cards.Length)
            {
                return false;
            }
            // The tableau cursor is shared across all cards, so each card continues from where the
            // previous one stopped.
            for (i = 0; i < deal.Cards.Length; i++)
            {
                // Move On If Tableau Not Empty
                for (int j = 0; j < 5; j++)
                {
                    // On landing on an occupied tableau, the cursor skips the whole occupied run
                    // and then one more slot. This leaves a gap after each kept sequence. The
                    // check repeats up to five times to cover runs met after wrapping.
                    if (GenCurrent.Tableaus[tableau]._vars.NumCards > 0)
                    {
                        for (; GenCurrent.Tableaus[tableau]._vars.NumCards > 0; tableau++)
                        {
                        }
                        tableau++;
                        if (tableau >= GenCurrent.Tableaus.NumGroups)
                        {
                            tableau = 0;
                        }
                    }
                }

                // This applies only when CVar1 is below 2, that is, from the second reshuffle
                // onwards (CVar1 starts at 3). An empty leftmost column is then skipped and left
                // as a gap.
                if (GenCurrent.Vars.CVar1 < 2 && GapsIsLeftmostTab(tableau)
                        && GenCurrent.Tableaus[tableau]._vars.NumCards == 0)
                {
                    tableau++;
                }

                // Cards are dealt from the top of the deck, so card i is the deck card at index
                // Length - i - 1, the one checked just below.
                deal.Place[i] = (short)(GP_TABLEAU + tableau);
                deal.Cards[i].FaceUp = true;

                // If The Last Card in the Deck Is An Ace, Place It Aside
                if (GenCurrent.Deck.GetCard((short)(deal.Cards.Length - i - 1))._rank
                        == Rank.AceLow)
                {
                    deal.Place[i] = GP_RESERVE; // Reserve
                }

                // The cursor advances even for an ace sent to the reserve. The slot assigned to an
                // ace stays empty, and these slots are the gaps on the first deal.
                tableau++;
                if (tableau >= GenCurrent.Tableaus.NumGroups)
                {
                    tableau = 0;
                }
            }

            return true;
        }

        /// <summary>
        /// Gaps play is click-based and acts on release. A click on a single-card tableau moves
        /// that card to the first gap it can legally fill. A click on the deck collects all
        /// misplaced cards for a reshuffle.
        /// </summary>
        public bool GapsSelection(sbyte button, bool down, sbyte checkOnly)
        {
            // Only a release with nothing already selected is handled.
            if (GetSelNumCards(checkOnly) > 0 || down)
            {
                return false;
            }

            // Group Set / Place of 200 = Tableaus
            if (SelectedPlace >= GP_TABLEAU && SelectedPlace < GP_TABLEAU + 52)
            {
                int tabNum = SelectedPlace - GP_TABLEAU;
                // Can Move Singleton To Another Tableau?
                CardGroup tableau = GenCurrent.Tableaus[tabNum];
                if (tableau._vars.NumCards == 1)
                {
                    GetCardSuitAndRank(tableau.GetCard(0),
                        false, out Suit c1, out Rank r1);

                    // See If They Can Move To Another Tableau
                    for (int i = 0; i < 52; i++)
                    {
                        // Targets are tried from tableau 0 upwards, and the first legal gap is
                        // used even if several exist.
                        if (GapsCanMoveCardToTableau(tabNum, tableau.GetCard(0), i, false))
                        {
                            // After the move animation, GapsCheckGameOver runs to detect a win.
                            _game.GetAnim().SetupMoveNCardsFromTableauToTableau(1, tabNum, i, 1.0f);
                            _game.GetAnim().SetFinishCB(GapsCheckGameOver);
                            return true;
                        }
                    }
                }
            }
            else if (SelectedPlace == GP_DECK)
            {
                // Clicked On Deck
                // No Redeals Left
                if (GenCurrent.Vars.CVar1 <= 0)
                {
                    // Returns true with no action when no redeals remain.
                    return true;
                }

                // Move All Singletons To The End Of The Deck
                int moveNum = 0;
                // Cards taken from the tableaus are appended after the cards already in the deck.
                int deckCardOn = GenCurrent.Deck._vars.NumCards;

                // Two identical scans: pass 0 counts the cards to move so the animation can be
                // sized, and pass 1 adds each card to that animation.
                for (int i = 0; i < 2; i++)
                {
                    // suitStats[row] stays 1 while the row, read from column 0, is an unbroken
                    // same-suit sequence starting at a Two. suitFirstNum records the suit of
                    // column 0.
                    sbyte[] suitStats = new sbyte[]{ 1, 1, 1, 1 };
                    sbyte[] suitFirstNum = new sbyte[4];
                    if (i == 1)
                    {
                        _game.GetCards().AnimMoveCardsBetweenGroupsBegin(moveNum, 1, 3.5f);
                    }
                    for (int ss = 0; ss < 4; ss++)
                    {
                        for (int r = 0; r < 13; r++)
                        {
                            int tabNum = ss * 13 + r;
                            CardGroup tableau = GenCurrent.Tableaus[tabNum];
                            if (suitStats[ss] > 0)
                            {
                                if (tableau._vars.NumCards == 1)
                                {
                                    GetCardSuitAndRank(tableau.GetCard(0),
                                        false, out Suit s1, out Rank r1);
                                    // Column 0 fixes the row's suit. Columns 0, 1, 2… must hold
                                    // ranks 2, 3, 4… (r + 2) in that suit.
                                    if (r == 0)
                                    {
                                        suitFirstNum[ss] = (sbyte)s1;
                                    }
                                    // The first mismatch, or the first empty slot, ends the kept
                                    // sequence for the rest of the row.
                                    if ((short)s1 != suitFirstNum[ss] || (short)r1 != r + 2)
                                    {
                                        suitStats[ss] = 0;
                                    }
                                }
                                else
                                {
                                    suitStats[ss] = 0;
                                }
                            }
                            // Every card from the first break onwards is collected, including the
                            // card that broke the sequence. For example, a row reading Two, Three,
                            // Five of one suit keeps the Two and Three and collects the Five and
                            // all later cards.
                            if (suitStats[ss] == 0 && tableau._vars.NumCards == 1)
                            {
                                if (i == 0)
                                {
                                    moveNum++;
                                }
                                else
                                {
                                    _game.GetCards().AnimMoveCardsBetweenGroupsAddCard(
                                        tableau, 0, GenCurrent.Deck, deckCardOn, false);
                                    deckCardOn++;
                                }
                            }
                        }
                    }

                    if (i == 1)
                    {
                        // When the collection animation finishes, GapsReshuffle shuffles the deck
                        // and redeals it into the gaps.
                        _game.GetCards().AnimMoveCardsBetweenGroupsEnd(true);
                        _game.GetAnim().SetFinishCB(GapsReshuffle);
                        _game.GetAnim().SetAnimationSounds(false);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True for column 0 of any row, that is, tableaus 0, 13, 26 and 39.
        /// </summary>
        public bool GapsIsLeftmostTab(int tabNum)
        {
            if (tabNum == 0 || tabNum == 13 || tabNum == 26 || tabNum == 39)
            {
                // Is Leftmost Column, Can Move A Two In
                return true;
            }
            return false;
        }

        /// <summary>
        /// A Gaps move needs an empty target. A leftmost gap takes any Two. Any other gap takes the
        /// card one rank above, and in the same suit as, the single card to its left. tabNumFrom is
        /// read only when fromTut is true.
        /// </summary>
        public bool GapsCanMoveCardToTableau(int tabNumFrom, Card c, int tabNumTo, bool fromTut)
        {
            if (GenCurrent.Tableaus[tabNumTo]._vars.NumCards == 0)
            {
                if (GapsIsLeftmostTab(tabNumTo))
                {
                    bool excludeTwo = false;
                    // With fromTut set, a Two that already starts a Two-Three run of its suit in a
                    // leftmost column is not offered a move to another leftmost gap.
                    if (fromTut && GapsIsLeftmostTab(tabNumFrom))
                    {
                        CardGroup cg1 = GenCurrent.Tableaus[tabNumFrom];
                        CardGroup cg2 = GenCurrent.Tableaus[tabNumFrom + 1];
                        if (cg1._vars.NumCards == 1 && cg2._vars.NumCards == 1
                                && cg1.GetCard(0)._rank == Rank.Two
                                && cg2.GetCard(0)._rank == Rank.Three
                                && cg1.GetCard(0)._suit == cg2.GetCard(0)._suit)
                        {
                            excludeTwo = true;
                        }
                    }

                    if (!excludeTwo && c._rank == Rank.Two)
                    {
                        // Place onto empty leftmost tableau
                        return true;
                    }
                }
                else
                {
                    // Place Onto Next Tableau If Called For
                    CardGroup tableauToTryAndPlaceOn = GenCurrent.Tableaus[tabNumTo - 1];
                    // Column 0 was handled above, so tabNumTo - 1 is always the left neighbour in
                    // the same row.
                    if (tableauToTryAndPlaceOn._vars.NumCards == 1)
                    {
                        Card c2 = tableauToTryAndPlaceOn.GetCard(0);
                        if (c._suit == c2._suit && (int)c._rank == (int)c2._rank + 1)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Runs after the redeal collection animation. It shuffles the deck, uses up one redeal,
        /// then builds and animates a new deal into the gaps through GapsSetupDeal.
        /// </summary>
        public bool GapsReshuffle(int v1, int v2, sbyte checkOnly)
        {
            Deck deck = GenCurrent.Deck;
            CardGroup deckDeck = GenCurrent.Reserves[0];
            // The four aces must be in the reserve, and the deck can hold at most the other 48
            // cards. Any other state is treated as an internal error.
            if (deck._vars.NumCards > 48 || deckDeck._vars.NumCards != 4)
            {
                Log.ErrorInternalError();
                return false;
            }

            // CVar1 is reduced before GapsSetupDeal runs, so the deal sees the redeal count that
            // remains after this one.
            ShuffleDeck(false);
            if (GenCurrent.Vars.CVar1 > 0)
            {
                GenCurrent.Vars.CVar1--;
            }
            GamesUpdateDeckCardSpaceForGame();

            // The deal array is resized to the current deck count, so only the collected cards are
            // dealt.
            GenCurrent.Deal.Cards.Recreate(GenCurrent.Deck._vars.NumCards);
            GapsSetupDeal(0, 0, checkOnly);
            _game.GetAnim().SetupFromDeal();
            _game.GetAnim().SetFinishCB(null);

            return true;
        }

        /// <summary>
        /// The game is won when every row's first 12 columns each hold one card: Two
        /// upward in the suit of column 0. Any empty or out-of-order slot ends the check.
        /// </summary>
        public bool GapsCheckGameOver(int v1, int v2, sbyte checkOnly)
        {
            // Column 12 of each row is not checked, because one slot per row stays empty when the
            // game is won.
            int i, j;
            short[] firstCardSuitNum = new short[4];

            // Check For GameOver If All Singletons
            for (i = 0; i < 4; i++)
            {
                for (j = 0; j < 12; j++)
                {
                    int tabNum = i * 13 + j;
                    CardGroup tableau = GenCurrent.Tableaus[tabNum];
                    if (tableau._vars.NumCards == 1)
                    {
                        GetCardSuitAndRank(tableau.GetCard(0),
                            false, out Suit c1, out Rank r1);
                        if (j == 0)
                        {
                            firstCardSuitNum[i] = (short)c1;
                        }
                        if ((short)c1 != firstCardSuitNum[i] || (short)r1 != j + 2)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            // Only reached when all 48 checked slots are in order.
            GameOver();
            return true;
        }

        #endregion Gaps

        #region Bristol

        /// <summary>
        /// Sets up Bristol: eight fans in two rows under four foundations, three reserves, and the
        /// deck on a row below. Single cards are picked up from fans and reserves. Fans build down
        /// regardless of suit, and empty fans are not refilled.
        /// </summary>
        public void BristolSetup()
        {
            ref SelectionRule selPR = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule selDR = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY());
            Clear();

            // 24 of the 52 cards are dealt to the fans through StdDealToFans, and the rest stay in
            // the deck.
            SetAttrs(52, 24, DealType.AllCardsFaceUp, 1.0f);
            SetDealSetupFunc(StdDealToFans);
            SetSelectionFunc(BristolSelection);
            SetAutoplayFunc(StdAutoplay);

            // Pickups are limited to one card from a fan or reserve. Drops onto reserves are
            // disabled, so reserves are filled only from the deck.
            selPR.FoundationRule = GS_NO_RULE;
            selPR.FanRule = GS_ONE_ONLY;
            selPR.ReserveRule = GS_ONE_ONLY;

            selDR.FoundationRule = GS_FOUNDATION_ANY_UP;
            selDR.FanRule = GS_ANY_SUIT_DOWN;
            selDR.FanSpaceRule = GS_SPACE_NOT_FILLED;
            selDR.ReserveRule = GS_DISABLE;

            // This deck position is replaced inside the loop below, when i is 0.
            StdSetDeckPos(0, -GGLY_CH(0), 2);

            // Draw The Game
            GenCurrent.Fans.SetNumGroups(8);
            GenCurrent.Foundations.SetNumGroups(4);
            GenCurrent.Vars.FoundationShowSpaces = 1;
            SetFoundationRank(Rank.AceLow);
            StdSetFoundationFaceUp(-1);
            StdSetupReserve(1, false,
                true, true, false);
            GenCurrent.Reserves.SetNumGroups(3);
            GenCurrent.Vars.ReserveShowSpaces = false;

            for (int i = 0; i < 4; i++)
            {
                CardGroup foundation = GenCurrent.Foundations[i];
                // Foundations are spaced by card width times GGLX(0), with index 2 at the
                // GGLX_CW(1) offset.
                float x = _loadCards.CardWidth * (i - 2) * GGLX(0) + GGLX_CW(1);
                foundation._vars.Pos.X = x;
                foundation._vars.Pos.Y = GTL.FndY;
                foundation._vars.Pos.Z = OnTableZ;
                foundation.Setup(_game.GetCards(), "Fnd " + i, 13, 0, 1, 1,
                    foundation._vars.Pos.X, foundation._vars.Pos.Y, foundation._vars.Pos.Z,
                    1, CardGroup.AlignType.Stacked, 0, 0, 0, 0, 0, 0, GP_FOUNDATION + i, 0);
                foundation._vars.RenderSpaceIfEmpty = true;
                for (int j = 0; j < 2; j++)
                {
                    // Fan j*4+i is placed in row j under foundation i, so fans 0–3 form the first
                    // row and fans 4–7 the second.
                    CardGroup fan = GenCurrent.Fans[j * 4 + i];
                    fan._vars.Pos.X = foundation._vars.Pos.X;
                    fan._vars.Pos.Y = GTL.FndY - GGLY_CH(1) * (j + 1);
                    fan._vars.Pos.Z = OnTableZ;
                    GenCurrent.Vars.FanMaxWidth = GGLX_CW(2);
                    fan.SetMaxRenderWidth(GenCurrent.Vars.FanMaxWidth);
                    fan.Setup(_game.GetCards(), "Fan " + i + ":" + j, 16, 0, 1, 1,
                        fan._vars.Pos.X, fan._vars.Pos.Y, fan._vars.Pos.Z, 1,
                        CardGroup.AlignType.HorzSpreadFan1, 0, 0, CardsXGap,
                        0, CardsXGap, 0, GP_FAN + i, 0);
                    fan._vars.RenderSpaceIfEmpty = false;
                    SetupSpreadedFan(fan);
                }
                // Reserves sit three rows below the foundations, under columns 1–3. Column 0 on
                // that row holds the deck.
                if (i > 0)
                {
                    CardGroup reserve = GenCurrent.Reserves[i - 1];
                    reserve._vars.Pos.X = foundation._vars.Pos.X;
                    reserve._vars.Pos.Y = GTL.FndY - GGLY_CH(1) * 3;
                    reserve._vars.Pos.Z = OnTableZ;
                    reserve.Setup(_game.GetCards(), "Res " + (i - 1), 10, 0, 1, 1,
                        reserve._vars.Pos.X, reserve._vars.Pos.Y, reserve._vars.Pos.Z, 1,
                        CardGroup.AlignType.Stacked, 0, 0, 0, 0, 0, 0, GP_RESERVE + i - 1, 0);
                    reserve._vars.RenderSpaceIfEmpty = false;
                }
                if (i == 0)
                {
                    // Deck Is Before The Reserves On The Row
                    StdSetDeckPos(foundation._vars.Pos.X, GTL.FndY - GGLY_CH(1) * 3, 1);
                }
            }

            GamesUpdateDeckCardSpaceForGame();

            FinishedInit();
        }

        /// <summary>
        /// Handlers are tried in order: fans, foundations, then reserve pickup. Only when none of
        /// them handles the click and GamesClickedOnDeck reports a deck click are three deck cards
        /// sent to the reserves.
        /// </summary>
        public bool BristolSelection(sbyte button, bool down, sbyte checkOnly)
        {
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_FAN))
            {
                return true;
            }
            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_FOUNDATION))
            {
                return true;
            }
            if (StdSelectionPickup(button, down, checkOnly, GP_RESERVE))
            {
                return true;
            }
            if (!GamesClickedOnDeck(button, down, checkOnly))
            {
                return false;
            }
            // Starts the animation that moves three cards from the deck to the reserves, then
            // reports the click as handled.
            _game.GetAnim().SetupMoveNCardsFromDeckToReserve(3, 0, 1, 0.7f);
            return true;
        }

        #endregion Bristol
    }
}

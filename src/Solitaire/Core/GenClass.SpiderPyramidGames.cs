/*
 * Game-specific setup, selection and autoplay code for pyramid-style games (Pyramid, Giza, Tut's
 * Tomb, TriPeaks), spider-style games (Spider, Spiderette, Simple Simon, Simon the Jester, Rouge
 * et Noir) and scorpion-style games, all working on the shared GenCurrent card groups and chosen
 * by CurrentGame. The setup methods run in a fixed order: scale, Clear, SetAttrs, then register
 * deal, selection and autoplay callbacks, set rules and positions, and end with FinishedInit. Play
 * is driven by animations whose finish callbacks re-enter autoplay, so a chain of moves is handled
 * one at a time. Pyramid autoplay packs the reserves and lifts uncovered cards into them until
 * none are left. Spider autoplay finds full King-to-Ace runs and sends each one to the first empty
 * foundation.
 */
using System;
using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CardsCore;
using BrasaRix.Cards.GUI;
using Plugin.CurrentActivity;
using static Solitaire.Core.GenClass;

namespace Solitaire.Core
{
    public partial class GenClass
    {
        // ------------------------------------------------------------------------------
        // Pyramid variants (Pyramid, Giza, TriPeaks)
        // ------------------------------------------------------------------------------
        // rule callback for pickup and drop on pyramid.
        public bool PyramidPickupAndDropCustomRuleCB(short toWhere, bool drop, Cards.Suit s1, Cards.Rank r1, Cards.Suit? s2, Cards.Rank? r2, sbyte checkOnly)
        {
            // A pickup is never approved by this rule; only a drop of a card onto a second card is
            // judged.
            if (!drop)
                return false;
            // A drop has to name the target card's suit and rank, because the pair is judged on
            // both cards.
            if (s2 == null || r2 == null)
            {
                Log.ErrorBadParameters();
                return false;
            }
            // A pair matches when the two rank values add up to 13. For example, a 6 dropped on a
            // 7 gives 6+7=13 and is accepted, and a Queen (12) on an Ace (1) also gives 13.
            if ((int)r1 + (int)r2.Value == 13)
                return true;
            return false;
        }

        /// <summary>
        /// Moves the card in fan fnum into a new reserve group placed at the same spot. The card
        /// stays where it is on screen, but it now counts as uncovered.
        /// </summary>
        public void PyramidMoveFanToReserve(int fnum)
        {
            // The new reserve is the first unused slot, index NumGroups. That count is only raised
            // at the end, so the new group is not part of the active reserves while it is being
            // built.
            CardGroup r = GenCurrent.Reserves[GenCurrent.Reserves.NumGroups];
            CardGroup f = GenCurrent.Fans[fnum];

            // The caps are 10 reserves for TriPeaks and 7 for the other games, and fnum must be a
            // valid fan index. If either check fails, both numbers are written to the error log.
            if (((CurrentGame == GG_TRI_PEAKS) && (GenCurrent.Reserves.NumGroups >= 10))
              || ((CurrentGame != GG_TRI_PEAKS) && (GenCurrent.Reserves.NumGroups >= 7))
              || (fnum<0) || (fnum>=GenCurrent.Fans.NumGroups))
            {
                Log.Error("Internal Error [" + Convert.ToString(GenCurrent.Reserves.NumGroups) + ", " + Convert.ToString(fnum) + "]");
            }

            // The reserve copies the fan's X, Y and Z so the card keeps its place on screen. Its
            // group id is GP_RESERVE plus its slot index.
            r.Setup(_game.GetCards(), "PyrRes", (short)2,
                                                (short)0,
                                                true, true,
                                                f._vars.Pos.X, f._vars.Pos.Y, f._vars.Pos.Z,
                                                true,
                                                CardGroup.AlignType.Stacked, (short)0,
                                                0, 0, 0, 0, false,
                                                (short)(GP_RESERVE + GenCurrent.Reserves.NumGroups),
                                                0);

            // copy one card in - first card removed when new card added
            r.AddCard(f.GetCard(0), true, true, true);
            r.AddCard(f.GetCard(0), true, true, true);
            // The count is forced to 1, so the reserve holds exactly the one card from the fan.
            r._vars.NumCards = 1;
            // The card's random angle and its gap multipliers are copied from the fan card, and
            // its matrix is rebuilt. Without this the card would jump or tilt when it moves into
            // the reserve.
            r.GetCard(0)._zAngleRandomAdjust = f.GetCard(0)._zAngleRandomAdjust;
            r.GetCard(0)._xGapMult = f.GetCard(0)._xGapMult;
            r.GetCard(0)._yGapMult = f.GetCard(0)._yGapMult;
            r.GetCard(0).UpdateMatrix();
            // Emptying the fan sets its NumCards to 0. Autoplay only lifts fans that hold one
            // card, so this fan is not picked again, and PyramidFree can now look at it.
            f.RemoveAllCards();
            r.UpdateVars(true);
            f.UpdateVars(true);

            // The group count is raised only after the group is fully set up. This adds the new
            // reserve to the active set that PyramidFree and the next pass will scan.
            GenCurrent.Reserves.SetNumGroups(GenCurrent.Reserves.NumGroups + 1);
        }

        /// <summary>
        /// Reports whether the card that started in fan fnum has left the board. If the fan still
        /// holds its card, the answer is false. If a one-card reserve sits at the fan's position,
        /// the card was only lifted and is still in play, so the answer is also false. Only when
        /// the fan is empty and no reserve is there is the answer true.
        /// </summary>
        public bool PyramidFree(int fnum)
        {
            CardGroup f = GenCurrent.Fans[fnum];

            if (f._vars.NumCards == 1)
                return false;
            for (int i=0; i<GenCurrent.Reserves.NumGroups; i++)
            {
                CardGroup r = GenCurrent.Reserves[i];
                // Positions are compared as whole numbers. This works because a reserve takes its
                // X and Y straight from the fan it was made from, in PyramidMoveFanToReserve.
                if ((r._vars.NumCards == 1) && ((int)r._vars.Pos.X == (int)f._vars.Pos.X) && ((int)r._vars.Pos.Y == (int)f._vars.Pos.Y))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Packs the live reserves together, then keeps lifting fan cards whose two covering slots
        /// are gone. After that it turns over a hidden TriPeaks reserve card if there is one, and
        /// otherwise checks whether the round or the game is over.
        /// </summary>
        public bool PyramidAutoplay(int v1, int v2, sbyte checkOnly)
        {
            short numReserves=0;
            short tempRes = -1;

            // A scratch group is made for every current reserve, so all of them can be saved
            // before the reserve list is rewritten.
            CardGroup[] temp = new CardGroup[GenCurrent.Reserves.NumGroups];
            for (int i = 0; i < GenCurrent.Reserves.NumGroups; i++)
                temp[i] = new CardGroup(_cardsClass);

            // save, move active reserves to start of group so no gaps (for dealing game over from tri-peaks)
            for (short i = 0; i < GenCurrent.Reserves.NumGroups; i++)
            {
                // Only reserves that still hold their one card are kept. Reserves emptied by a
                // match are dropped, so the saved ones sit together from index 0 with no gaps.
                if (GenCurrent.Reserves[i]._vars.NumCards == 1)
                {
                    temp[numReserves].CopyFromOtherCardGroup(GenCurrent.Reserves[i]);
                    numReserves++;
                }
            }

            // Too many live reserves (more than 10 for TriPeaks, more than 7 otherwise) stops
            // autoplay with false before anything is written back.
            if (((CurrentGame == GG_TRI_PEAKS) && (numReserves > 10))
              || ((CurrentGame != GG_TRI_PEAKS) && (numReserves > 7)))
            {
                Log.Error("Internal Error [" + Convert.ToString(numReserves) + "]");
                return false;
            }

            // copy all reserves back at the start of group
            for (short i = 0; i < numReserves; i++)
            {
                // Each saved group is copied back into its packed slot. Its vars are then
                // refreshed and every card's _parent is set again to the group that now holds it.
                GenCurrent.Reserves[i].CopyFromOtherCardGroup(temp[i]);
                GenCurrent.Reserves[i].UpdateVars(true);
                for (int a=0; a<GenCurrent.Reserves[i]._vars.NumCards; a++)
                    GenCurrent.Reserves[i].GetCard(a)._parent = GenCurrent.Reserves[i];
            }
            // Shrinking the count to the number of live reserves means the next
            // PyramidMoveFanToReserve puts its new group right after them.
            GenCurrent.Reserves.SetNumGroups(numReserves);

            // Each pass scans every fan and keeps the highest-index fan that has one card and is
            // uncovered, then moves only that card. Moving a card can uncover the slot above it,
            // so the scan repeats until a full pass finds nothing.
            do
            {
                tempRes = -1;

                // check the other fans
                for (short i = 0; i < GenCurrent.Fans.NumGroups; i++)
                {
                    if (GenCurrent.Fans[i]._vars.NumCards == 1)
                    {
                        // Example: slot 9 is uncovered once fans 18 and 19 are both free, and slot
                        // 3 needs fans 9 and 10. The top slots 0, 1 and 2 need the pairs 3 and 4,
                        // 5 and 6, and 7 and 8.
                        if (CurrentGame == GG_TRI_PEAKS)
                        {
                            // In TriPeaks each slot is free when both cards covering it are free;
                            // the bottom slots from 18 on have nothing
                            // covering them.
                            if ((i >= 18)
                             || ((i >= 9) && (i <= 17) && PyramidFree(i+9) && PyramidFree(i+10))
                             || ((i >= 3) && (i <= 4) && PyramidFree(i+6) && PyramidFree(i+7))
                             || ((i >= 5) && (i <= 6) && PyramidFree(i+7) && PyramidFree(i+8))
                             || ((i >= 7) && (i <= 8) && PyramidFree(i+8) && PyramidFree(i+9))
                             || ((i == 0) && PyramidFree(3) && PyramidFree(4))
                             || ((i == 1) && PyramidFree(5) && PyramidFree(6))
                             || ((i == 2) && PyramidFree(7) && PyramidFree(8)))
                            {
                                tempRes = i;
                            }
                        }
                        else
                        {
                            // The pyramid rows hold 1, 2, 3, 4, 5, 6 and 7 cards, at indices 0,
                            // 1-2, 3-5, 6-9, 10-14, 15-20 and 21-27. A slot is covered by the two
                            // slots in the next row. For example, slot 0 needs 1 and 2, slot 4
                            // needs 7 and 8, and slot 15 needs 21 and 22. The bottom row, from 21
                            // on, has nothing covering it.
                            if ((i >= 21)
                             || ((i >= 15) && (i < 21) && PyramidFree(i+6) && PyramidFree(i+7))
                             || ((i >= 10) && (i < 15) && PyramidFree(i+5) && PyramidFree(i+6))
                             || ((i >= 6) && (i < 10) && PyramidFree(i+4) && PyramidFree(i+5))
                             || ((i >= 3) && (i < 6) && PyramidFree(i+3) && PyramidFree(i+4))
                             || ((i >= 1) && (i < 3) && PyramidFree(i+2) && PyramidFree(i+3))
                             || ((i >= 0) && (i < 1) && PyramidFree(i+1) && PyramidFree(i+2)))
                            {
                                tempRes = i;
                            }
                        }
                    }
                }

                if (tempRes >= 0)
                {
                    // found a free card, move up to reserves
                    PyramidMoveFanToReserve(tempRes);
                }
            } while (tempRes >= 0);

            // there should be no non-reserve cards left
            if (CurrentGame == GG_TRI_PEAKS)
            {
                // but if reserve card left unturned over, turn it over. this will trigger a new round
                for (short i = 0; i < GenCurrent.Reserves.NumGroups; i++)
                {
                    // Only the first face-down reserve card is turned, with a half-second
                    // animation. Returning true straight away puts off the game-over check until
                    // the animation's finish callback runs PyramidAutoplay again.
                    if (!GenCurrent.Reserves[i].GetCard(0)._faceUp)
                    {
                        _game.GetAnim().SetupTurnOverCardInReserve(i, 0.5f);
                        _game.GetAnim().SetFinishCB(PyramidAutoplay);
                        return true;
                    }
                }
            }

            // nothing cross matched and no cards turned up from in reserve, so see
            // if we've got a result
            return PyramidCheckGameOver(0, 0, checkOnly);
        }

        /// <summary>
        /// If any reserve still holds a card, the result is false. Otherwise the result is true,
        /// and one of two things happens. Outside TriPeaks, a non-empty waste is moved back to the
        /// deck for another round. If that case does not apply and the deck holds fewer than 52
        /// cards, GameOver is called. With all reserves empty and a full 52-card deck, neither
        /// happens.
        /// </summary>
        public bool PyramidCheckGameOver(int v1, int v2, sbyte checkOnly)
        {
            // see if all reserves are empty
            for (int i = 0; i < GenCurrent.Reserves.NumGroups; i++)
            {
                if (GenCurrent.Reserves[i]._vars.NumCards > 0)
                    return false;
            }

            // get from deck unless TriPeaks
            if ((CurrentGame != GG_TRI_PEAKS) && (GenCurrent.Waste._vars.NumCards > 0))
            {
                // start new round
                GamesMoveWasteToDeck();
            }
            else if (GenCurrent.Deck._vars.NumCards < 52)
            {
                // player has won!
                GameOver();
            }
            return true;
        }
        
        public bool CurrentGameIsPyramidAOrB()
        {
            if ((CurrentGame == GG_PYRAMID_A) || (CurrentGame == GG_PYRAMID_B))
                return true;
            return false;
        }

        /// <summary>
        /// TriPeaks is not part of this test; it covers only Pyramid A and B, Giza and Tut's Tomb.
        /// </summary>
        public bool IsGameAPyramidVariant()
        {
            if (CurrentGameIsPyramidAOrB())
                return true;
            if (CurrentGame == GG_GIZA)
                return true;
            if (CurrentGame == GG_TUTS_TOMB)
                return true;
            return false;
        }

        public void TutsTombSetup()
        {
            PyramidSetup();
        }
        
        // ------------------------------------------------------------------------------
        // Tri Peaks
        // ------------------------------------------------------------------------------
        public void TriPeaksSetup()
        {
            PyramidSetup();
        }

        /// <summary>
        /// The score counts the cards left in the deck and the waste together. Totals under 24 give
        /// 0, and each card above 24 is worth 50. For example, 30 cards give (30-24)*50 = 300, and
        /// exactly 24 gives 0.
        /// </summary>
        public int TriPeaksCalcScores()
        {
            int score = GenCurrent.Deck._vars.NumCards + GenCurrent.Waste._vars.NumCards;
            if (score < 24)
                return 0;
            return (score - 24) * 50;
        }

        // ------------------------------------------------------------------------------
        // Spider variants (Spider, Spiderette, Chinese Scorpian, Simple Simon)
        // ------------------------------------------------------------------------------
        public void SpiderSetup()
        {
            // These are ref locals, so every assignment below writes straight into
            // GenCurrent.Vars' pickup and drop rules.
            ref SelectionRule pickup = ref GenCurrent.Vars.SelPickupRule;
            ref SelectionRule drop = ref GenCurrent. Vars.SelDropRule;

            // The first SetAttrs argument is the card count: 156 for triple deck, 104 for the
            // two-deck games and 52 for the single-deck games.
            SetCardScale(GGLSX(), GGLSY());
            Clear();
            if (CurrentGame == GG_SPIDER_TRIPLE_DECK)
                SetAttrs(156, 54, DealType.LastCardsFaceUp, 1);
            else if (IsGameASpideretteNSuitsGame(CurrentGame))
                SetAttrs(52, 28, DealType.Klondike, 1);
            else if (CurrentGame == GG_SIMPLE_SIMON)
                SetAttrs(52, 52, DealType.Klondike, 1);
            else if (CurrentGame == GG_SIMON_JESTER)
                SetAttrs(104, 104, DealType.Klondike, 1);
            else
                SetAttrs(104, 54, DealType.LastCardsFaceUp, 1);
            // The two Simon games use the reverse face-up deal. All other games handled here use
            // the standard tableau deal.
            if ((CurrentGame==GG_SIMPLE_SIMON) || (CurrentGame==GG_SIMON_JESTER))
                SetDealSetupFunc(StdDealToTableausReverseFaceUp);
            else
                SetDealSetupFunc(StdDealToTableaus);
            // Both callbacks are shared with ScorpionSetup, so any change here also affects the
            // scorpion games.
            SetSelectionFunc(SpiderSelection);
            SetAutoplayFunc(SpiderAutoplay);

            // default rules - insofar as not overriden in the actual game section

            pickup.TableauRule = GS_SAME_SUIT_DOWN;
            // These defaults are pickup of a same-suit descending run and drop in any suit
            // descending. The Simon branch below replaces both.
            drop.TableauRule = GS_ANY_SUIT_DOWN;
            drop.FoundationRule = GS_DISABLE; // not relevant as won't allow foundations selection, but just in case

            GenCurrent.Vars.TableauShowSpaces = true;
            
            // totalCards starts from Vars.TotalCards and is overridden for some games: 6*13=78 for
            // Spider N suits, 4*31=124 for triple deck, 21 for Simple Simon and 26 for Simon the
            // Jester. It is passed as the last argument to StdSetNTableausPosition.
            short totalCards = GenCurrent.Vars.TotalCards;
            if (IsGameASpiderNSuitsGame(CurrentGame))
                totalCards = 6 * 13;
            else if (CurrentGame == GG_SPIDER_TRIPLE_DECK)
                totalCards = 4 * 31;
            else if (CurrentGame == GG_SIMPLE_SIMON)
                totalCards = 21;
            else if (CurrentGame == GG_SIMON_JESTER) 
                totalCards = 26;

            if (CurrentGame == GG_SPIDER_TRIPLE_DECK)
            {
                // Triple deck spider -- needs space on left for slightly larger foundation stack
                if (IsMobileLayout() && IsLandscapeLayout())
                {
                    // Foundations must be placed before the deck here, because the deck's X is
                    // read from Foundations[0].
                    StdSetNTableausPosition(12, GGLX(0), GTL.NearTopY, GGLX_CW(1), true, totalCards);
                    StdSetNFoundationsPositionOverSpace(12, 13, GTL.NearerRightX, GTL.FndY - _loadCards.CardHeight * 1.1f, 0, GTL.AtBottomY, false);
                    StdSetDeckPos(GenCurrent.Foundations[0]._vars.Pos.X, GTL.FndY, 2, false);
                }
                else
                {
                    StdSetNTableausPosition(12, 0, GTL.NearTopY, GGLX_CW(1), true, totalCards);
                    // The deck has to be placed first, because the render limit set on each
                    // tableau below is read from the deck's Y.
                    StdSetDeckPos(GTL.NearerLeftX, GTL.NearBottomY, 2, false);
                    StdSetNFoundationsPositionOverSpace(12, 13, GTL.NearerLeftX + _loadCards.CardWidth * 1.1f, GTL.NearBottomY, GTL.NearerRightX, 0, true);
                    // Each tableau's drawing is capped at 0.1 card height past the deck's Y, so
                    // long columns stop there.
                    for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                        GenCurrent.Tableaus[i].SetMaxRenderY(GenCurrent.Deck._vars.Pos.Y + _loadCards.CardHeight * 0.1f);
                }
            }
            else if (IsGameASpideretteNSuitsGame(CurrentGame))
            {
                // Spiderette variants
                // 7 tableau spaces
                // 4 foundations underneath the deck
                // 1 spot for deck
                StdSetDeckPos(GTL.NearLeftX, GTL.FndY, 1, false);
                // Spiderette uses 7 tableaus. The deck is placed first at NearLeftX, FndY.
                StdSetNTableausPosition(7, GGLX_CW(0), GTL.FndY, GGLX_CW(1), true, totalCards);
                if (IsMobileLayout() && IsLandscapeLayout())
                {
                    StdSetNFoundationsPositionOverSpace(4, 13, GTL.NearLeftX, GTL.FndY - _loadCards.CardHeight * 1.1f, GTL.NearLeftX, GTL.NearBottomY, false);
                }
                else
                {
                    // In this layout the four foundations sit at the lower left, under the deck's
                    // column.
                    StdSetNFoundationsPosition(4, 13, GTL.NearLeftX, GTL.NearBottomY, 0, _loadCards.CardHeight * 0.01f, 2);
                }
                // When the deck runs out, no empty-space marker is drawn for it.
                GenCurrent.Deck._vars.RenderSpaceIfEmpty = false;
            }
            else if ((CurrentGame == GG_SIMPLE_SIMON) || (CurrentGame == GG_SIMON_JESTER))
            {
                // Simple Simon, Simon the Jester
                pickup.TableauRule = GS_ANY_SUIT_DOWN;
                drop.TableauRule = pickup.TableauRule;
                SetConfirmDropSelectionFunc(FreeCellConfirmDropSelection);

                if (CurrentGame == GG_SIMPLE_SIMON)
                {
                    // Simple Simon uses 10 tableaus with a small gap, and Simon the Jester uses 14
                    // with a very small gap.
                    StdSetNTableausPosition(10, 0, GTL.NearTopY, GTL.CardSmallGapX, true, totalCards);
                    StdSetDeckPos(GTL.AtRightX, GTL.AtBottomY, 2, false);
                }
                else if (CurrentGame == GG_SIMON_JESTER)
                {
                    StdSetNTableausPosition(14, 0, GTL.NearTopY, GTL.CardVsmallGapX, true, totalCards);
                    StdSetDeckPos(GTL.AtRightX, GTL.AtBottomY, 2, false);
                }

                // The deck is removed once the deal is done. These games deal all their cards (52
                // of 52 and 104 of 104).
                GenCurrent.Vars.RemoveDeckAfterDeal = true;
            }
            else
            {
                // NSuits Spider, Chinese Scorpian
                short totalFoundation = (short)(GenCurrent.Vars.TotalCards / 13);
                sbyte minFoundationSpace = 0;
                // halfCardWidth holds 1.1 card widths and halfCardHeight holds 1.2 card heights.
                // They are used as offsets from the deck.
                float halfCardWidth = 1.1f * _loadCards.CardWidth;
                float halfCardHeight= 1.2f * _loadCards.CardHeight;
                if (IsMobileLayout())
                {
                    if (IsPortraitLayout())
                    {
                        // portrait - we can do both as the aspect ratio allows enough space
                        StdSetDeckPos(GTL.AtLeftX, GTL.NearerBottomY, 2, false);
                        // The foundation row starts one offset to the right of the deck, at the
                        // deck's Y. This is why the deck is placed first.
                        StdSetNFoundationsPositionOverSpace(totalFoundation, 13, GTL.AtLeftX + halfCardWidth, GenCurrent.Deck._vars.Pos.Y, GTL.AtRightX, 0, true, minFoundationSpace);
                        StdSetNTableausPosition(10, 0, GTL.NearTopY, GTL.CardSmallGapX, true, totalCards);
                        // In portrait, tableaus are drawn down to NearBottomY at most, which keeps
                        // them clear of the deck and foundation row.
                        for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                            GenCurrent.Tableaus[i].SetMaxRenderY(GTL.NearBottomY);
                    }
                    else
                    {
                        // landscape - just do deal centre top, foundation right
                        StdSetNTableausPosition(10, GTL.AtLeftX, GTL.NearTopY, GTL.CardVsmallGapX, false, totalCards);
                        StdSetDeckPos(GTL.AtRightX, GTL.NearTopY, 2, false);
                        // In landscape the foundations run down the right edge, starting 1.2 card
                        // heights above the deck. This reads the deck's Y, so the deck must be
                        // placed first.
                        StdSetNFoundationsPositionOverSpace(totalFoundation, 13, GTL.AtRightX, GenCurrent.Deck._vars.Pos.Y - halfCardHeight, 0, GTL.AtBottomY, false, minFoundationSpace);
                    }
                }
                else
                {
                    // desktop
                    StdSetNTableausPosition(10, GTL.AtLeftX, GTL.NearTopY, GTL.CardVsmallGapX, false, totalCards);
                    StdSetDeckPos(GTL.AtRightX, GTL.NearTopY, 2, false);
                    // This desktop layout matches the mobile landscape layout. The deck is placed
                    // before the foundations for the same reason.
                    StdSetNFoundationsPositionOverSpace(totalFoundation, 13, GTL.AtRightX, GenCurrent.Deck._vars.Pos.Y - halfCardHeight, 0, GTL.AtBottomY, false, minFoundationSpace);
                }
            }

            // remove tableaus as an option for selecting foundations -- obviously some tableaus
            // will be empty and therefore available as a foundation move
            GenCurrent.Vars.DontSelectFoundations = true;

            // FinishedInit is called last, after all rules, callbacks and positions are set.
            FinishedInit();
        }

        public bool SpiderSelection(sbyte button, bool down, sbyte checkOnly)
        {
            // Tableau pickup and drop are tried first. If either handles the click, true is
            // returned.
            Deck deck = GenCurrent.Deck;

            if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
                return true;

            // Only Rouge et Noir allows a drop onto a foundation from here.
            if ((CurrentGame==GG_ROUGE_ET_NOIR) && (StdSelectionDrop(button, down, checkOnly, GP_FOUNDATION, false)>0))
                return true;

            // Any other click does something only if it lands on the deck, and only while the deck
            // still has cards.
            if (!GamesClickedOnDeck(button, down, checkOnly))
                return false;
            if (deck._vars.NumCards <= 0)
                return false;

            // then move 10 tableau groups and have them do autocomplete

            int total;
            // The listed games deal one card to each tableau. Every other game using this
            // function, which includes the scorpion games through ScorpionSetup, deals 3 cards.
            if (IsGameASpiderNSuitsGame(CurrentGame) || IsGameASpideretteNSuitsGame(CurrentGame) ||
                (CurrentGame == GG_SPIDER_TRAP) || (CurrentGame == GG_SPIDER_TRIPLE_DECK) || (CurrentGame == GG_ROUGE_ET_NOIR))
            {
                total = GenCurrent.Tableaus.NumGroups;
            }
            else
            {
                total = 3;
            }

            // The deal runs as an animation. SpiderAutoplay is its finish callback, so runs are
            // checked only after the cards have landed.
            _game.GetAnim().SetupMoveNCardsFromDeckToTableau(total, 0, 1, 0.3f);
            _game.GetAnim().SetFinishCB(SpiderAutoplay);
            return true;
        }

        /// <summary>
        /// A negative gameNum means the current game. If that is also negative, an internal error
        /// is logged and the result is false.
        /// </summary>
        public bool IsGameASpiderNSuitsGame(int gameNum)
        {
            if (gameNum < 0)
                gameNum = CurrentGame;
            if (gameNum < 0)
            {
                Log.ErrorInternalError();
                return false;
            }
            if (gameNum == GG_SPIDER)
                return true;
            if (gameNum == GG_SPIDER_3_SUITS)
                return true;
            if (gameNum == GG_SPIDER_2_SUITS)
                return true;
            if (gameNum == GG_SPIDER_1_SUIT)
                return true;
            return false;
        }

        /// <summary>
        /// Uses the same negative-number rule as IsGameASpiderNSuitsGame, but tests the four
        /// Spiderette games.
        /// </summary>
        public bool IsGameASpideretteNSuitsGame(int gameNum)
        {
            if (gameNum < 0)
                gameNum = CurrentGame;
            if (gameNum < 0)
            {
                Log.ErrorInternalError();
                return false;
            }
            if (gameNum == GG_SPIDERETTE)
                return true;
            if (gameNum == GG_SPIDERETTE_3_SUITS)
                return true;
            if (gameNum == GG_SPIDERETTE_2_SUITS)
                return true;
            if (gameNum == GG_SPIDERETTE_1_SUIT)
                return true;
            return false;
        }

        /// <summary>
        /// Rouge et Noir and the scorpion games use SpiderSelection and SpiderAutoplay, but this
        /// test does not count them.
        /// </summary>
        public bool IsGameASpiderVariant()
        {
            if (IsGameASpiderNSuitsGame(CurrentGame))
                return true;
            if (IsGameASpideretteNSuitsGame(CurrentGame))
                return true;
            if (CurrentGame == GG_SPIDER_TRIPLE_DECK)
                return true;
            if (CurrentGame == GG_SPIDERS_CROSSING)
                return true;
            if (CurrentGame == GG_SPIDERS_CROSSING_TD)
                return true;
            if (CurrentGame == GG_SPIDER_TRAP)
                return true;
            if (CurrentGame == GG_SIMPLE_SIMON)
                return true;
            if (CurrentGame == GG_SIMON_JESTER)
                return true;
            return false;
        }

        /// <summary>
        /// Runs after each deal or move. It ends Rouge et Noir when its foundations are full, ends
        /// the Simon games when every tableau is sorted, and otherwise sends one complete run to a
        /// foundation.
        /// </summary>
        public bool SpiderAutoplay(int v1, int v2, sbyte checkOnly)
        {
            // SpiderAutoplay is given as the callback to run again with. A false result ends this
            // pass.
            if (!StdEnsureLastCardInTableTurnedUp(SpiderAutoplay))
                return false;

            if (CurrentGame == GG_ROUGE_ET_NOIR)
            {
                bool finished = true;
                // The game is won when foundations 0 to 7 each hold 13 cards. No run detection is
                // done for Rouge et Noir.
                for (int i = 0; i < 8; i++)
                {
                    if (GenCurrent.Foundations[i]._vars.NumCards != 13)
                        finished = false;
                }
                if (finished)
                {
                    GameOver();
                    return true;
                }
                return false;
            }

            if (((CurrentGame==GG_SIMPLE_SIMON) || (CurrentGame==GG_SIMON_JESTER)))
            {
                // scan for 13 cards in order -- or not. if 13 that's a game over

                short numOkTableaus = 0;

                // Every tableau must be empty or hold exactly 13 cards. Any other count, or a
                // 13-card pile out of order, sets the count to -99. Later good piles add at most
                // 8, so the count can never reach the target.
                for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                {
                    CardGroup spiderTableau = GenCurrent.Tableaus[i];

                    if (spiderTableau.GetNumCards() == 13)
                    {
                        // maximum cards in tableau

                        // check same suit
                        bool success = true;
                        // Every card must match the suit of the card before it.
                        for (int j = 1; j < 13; j++)
                        {
                            if (spiderTableau.GetCard(j).GetSuit() != spiderTableau.GetCard(j-1).GetSuit())
                                success = false;
                        }

                        // Card j must have rank 13-j, so card 0 is the King (13) and card 12 is
                        // the Ace (1).
                        for (int j = 0; j < 13; j++)
                        {
                            if ((int)spiderTableau.GetCard(j).GetRank() != (13 - j))
                                success = false;
                        }

                        if (success)
                        {
                            numOkTableaus++;
                        }
                        else
                        {
                            numOkTableaus = -99; // set so we can't win
                        }
                    }
                    else if (spiderTableau.GetNumCards() != 0)
                    {
                        numOkTableaus = -99; // set so we can't win
                    }
                }

                // Simple Simon or Simon the Jester
                if (((CurrentGame==GG_SIMPLE_SIMON) && (numOkTableaus == 4))
                  || ((CurrentGame==GG_SIMON_JESTER) && (numOkTableaus == 8)))
                {
                    // if each card is in a suit order (i.e. SimpleSimon explicit rule), then finished
                    GameOver();
                    return true;
                }
            }
            else
            {
                // Spider, Spiderette, Chinese Scorpian...
                // scan tablueau for 13 card stacks which we can lay down from ace up
                for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                {
                    // Walks the pile from index 0 and follows a run that starts at a face-up King,
                    // with each following face-up card the same suit and one rank lower. If the
                    // next card is wrong, the run ends. topRank is 1 at the end only when the
                    // pile's last card is the Ace of a full King-to-Ace run.
                    CardGroup spiderTableau = GenCurrent.Tableaus[i];

                    short topSuit = -1;
                    short topRank = -1;

                    short rank = -1;
                    for (int cardCnt = 0; cardCnt < spiderTableau._vars.NumCards; cardCnt++)
                    {
                        if (topSuit < 0)
                        {
                            // see if we're at a king, which needs to be face up
                            if (spiderTableau.GetCard(cardCnt)._faceUp)
                            {
                                GetCardSuitAndRank(spiderTableau.GetCard(cardCnt), false, out topSuit, out rank);
                                if (rank == (short)Cards.Rank.King)
                                {
                                    topRank = rank;
                                }
                                else
                                {
                                    // or not at a king, so reset
                                    topSuit = -1;
                                    rank = -1;
                                }
                            }
                        }
                        else
                        {
                            // see if we're still going down the cards in proper order
                            if (spiderTableau.GetCard(cardCnt)._faceUp)
                            {
                                GetCardSuitAndRank(spiderTableau.GetCard(cardCnt), false, out short cSuit, out rank);
                                if ((cSuit == topSuit) && (rank == topRank - 1))
                                {
                                    topRank = rank;
                                }
                                else
                                {
                                    // or not at king, so reset
                                    topSuit = -1;
                                    rank = -1;
                                    topRank = -1;
                                    // Stepping back one card makes the next loop look at this same
                                    // card again with no run open, so it can start a new run if it
                                    // is a King. It goes through the first branch, which never
                                    // steps back, so the loop still moves forward.
                                    cardCnt--;
                                    // recheck this loop since the card may be able to start again
                                }
                            }
                            else
                            {
                                // or not at a face up card, so reset
                                topSuit = -1;
                                rank = -1;
                                topRank = -1;
                            }
                        }
                    }
                    if (topRank == 1)
                    {
                        // found full suit in this tableau
                        // find foundation
                        int foundationIndex = -1;
                        // The first empty foundation is used. Setting cnt to 1000 ends the search.
                        // Foundations therefore fill in index order.
                        for (int cnt = 0; cnt < GenCurrent.Foundations.NumGroups; cnt++)
                        {
                            if (GenCurrent.Foundations[cnt]._vars.NumCards == 0)
                            {
                                foundationIndex = cnt;
                                cnt = 1000;
                            }
                        }
                        // If no foundation is empty, or the pile has fewer than 13 cards, an
                        // internal error is logged and nothing is moved.
                        if ((foundationIndex == -1) || (spiderTableau._vars.NumCards < 13))
                        {
                            Log.ErrorInternalError();
                            return false;
                        }
                        // The top 13 cards move as one animation. Only one run is moved per call;
                        // SpiderAfterMoveToFoundation looks for the next one when the animation
                        // ends.
                        _game.GetAnim().SetupMoveNCardsFromTableauToFoundation(13, i, foundationIndex, 0.6f, true);
                        _game.GetAnim().SetFinishCB(SpiderAfterMoveToFoundation);
                        return false;
                    }
                    else
                    {
                        CheckOk();
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Foundations fill in index order, so a non-empty last foundation means all of them are
        /// full and the game is won. For example, with 8 foundations the eighth run lands in index
        /// 7. Otherwise autoplay runs again to look for another run.
        /// </summary>
        public bool SpiderAfterMoveToFoundation(int v1, int v2, sbyte checkOnly)
        {
            if ((GenCurrent.Foundations.NumGroups > 0) && (GenCurrent.Foundations[GenCurrent.Foundations.NumGroups - 1]._vars.NumCards > 0))
            {
                GameOver();
                return true;
            }
            // else if we have foundations left, keep checking tableaus to see if we can move more!
            SpiderAutoplay(0, 0, checkOnly);
            return false;
        }

        // ------------------------------------------------------------------------------
        // Spiderette - 4 foundations under deck and no space on tableau
        // ------------------------------------------------------------------------------
        public void SpideretteSetup()
        {
            SpiderSetup(); // similar
        }

        // ------------------------------------------------------------------------------
        // Simple Simon Setup
        // ------------------------------------------------------------------------------
        public void SimpleSimonSetup()
        {
            SpiderSetup(); // similar
        }

        // ------------------------------------------------------------------------------
        // Simon the Jester Setup
        // ------------------------------------------------------------------------------
        public void SimonJesterSetup()
        {
            SpiderSetup(); // similar
        }

        // ------------------------------------------------------------------------------
        // Scorpion variants (Chinese, Yukon, Forty Thievers)
        // ------------------------------------------------------------------------------
        public bool IsCurrentGameAScorpionTypeGame(bool includeChineseSolitaires, bool includeYukonSolitaires=false, bool includeFortyTheivesEasier=false)
        {
            // The eight scorpion games always count. The flags add the two Chinese Solitaire
            // games, Yukon and Double Yukon, and Forty Thieves Easier.
            if (CurrentGame == GG_DOUBLE_SCORPION)
                return true;
            if (CurrentGame == GG_DOUBLE_SCORPION_EASIER)
                return true;
            if (CurrentGame == GG_SCORPION)
                return true;
            if (CurrentGame == GG_SCORPION_EASIER)
                return true;
            if (CurrentGame == GG_SCORPION_II)
                return true;
            if (CurrentGame == GG_SCORPION_II_EASIER)
                return true;
            if (CurrentGame == GG_THREE_BLIND_MICE)
                return true;
            if (CurrentGame == GG_WASP)
                return true;
            if (includeChineseSolitaires)
            {
                if (CurrentGame == GG_CHINESE_SOLITAIRE)
                    return true;
                if (CurrentGame == GG_CHINESE_SOLITAIRE_EASIER)
                    return true;
            }
            if (includeYukonSolitaires)
            {
                if (CurrentGame == GG_YUKON)
                    return true;
                if (CurrentGame == GG_DOUBLE_YUKON)
                    return true;
            }
            if (includeFortyTheivesEasier)
            {
                if (CurrentGame == GG_FORTY_THIEVES_EASIER)
                    return true;
            }
            return false;
        }

        public void ScorpionSetup()
        {
            ref SelectionRule drop = ref GenCurrent.Vars.SelDropRule;

            SetCardScale(GGLSX(), GGLSY());
            Clear();

            // set deck standard -- remove deck later after we deal
            // 104 cards in double deck, 52 in single
            if (CurrentGame == GG_DOUBLE_SCORPION)
                SetAttrs(104, 104, DealType.None, 1);
            else if (CurrentGame == GG_DOUBLE_SCORPION_EASIER)
                SetAttrs(104, 104, DealType.None, 1);
            else if (CurrentGame == GG_THREE_BLIND_MICE)
                SetAttrs(52, 50, DealType.None, 1);
            else
                SetAttrs(52, 49, DealType.None, 1);
            SetDealSetupFunc(ScorpionSetupDeal);
            // The spider callbacks are reused. A deck click therefore deals 3 cards, and complete
            // King-to-Ace runs go to foundations.
            SetSelectionFunc(SpiderSelection);
            SetAutoplayFunc(SpiderAutoplay);

            drop.TableauRule = GS_NO_RULE;
            drop.TableauRule = GS_SAME_SUIT_DOWN;

            // Wasp and the easier games allow any card into an empty tableau.
            if ((CurrentGame==GG_WASP) || (CurrentGame==GG_SCORPION_EASIER) || (CurrentGame==GG_SCORPION_II_EASIER) || (CurrentGame==GG_DOUBLE_SCORPION_EASIER))
            {
                drop.TableauSpaceRule = GS_NO_RULE;
            }
            else
            {
                // In the non-easier games only a King can be put
                // into an empty tableau.
                drop.TableauSpaceRule = GS_SPACE_KING_ONLY;
                GenCurrent.Vars.TableauSpaceRank = (sbyte)Cards.Rank.King;
            }

            short numTableaus;
            // The two-deck games and Three Blind Mice use 10 tableaus; all the others use 7.
            if (CurrentGame == GG_DOUBLE_SCORPION)
                numTableaus = 10;
            else if (CurrentGame == GG_DOUBLE_SCORPION_EASIER)
                numTableaus = 10;
            else if (CurrentGame == GG_THREE_BLIND_MICE)
                numTableaus = 10;
            else
                numTableaus = 7;

            // 4 foundations at top, 1 space anywhere for deck
            GenCurrent.Vars.TableauShowSpaces = true;
            if (CurrentGame == GG_THREE_BLIND_MICE)
            {
                StdSetNFoundationsPosition(4, 13, GTL.NearRightX + GGLX_CW(0), GTL.FndY + GGLY_CH(0), GGLX_CW(1), 0, 2);
                StdSetDeckPos(GTL.NearLeftX + GGLX_CW(2), GTL.FndY + GGLY_CH(1), 2, false);
                StdSetNTableausPosition(numTableaus, GGLX_CW(3), GTL.TabY + GGLY_CH(2), GGLX_CW(4), true);
            }
            else if ((CurrentGame == GG_DOUBLE_SCORPION) || (CurrentGame == GG_DOUBLE_SCORPION_EASIER))
            {
                // Only the double scorpion games remove the deck after the deal. They also get 8
                // foundations instead of 4.
                GenCurrent.Vars.RemoveDeckAfterDeal = true;
                StdSetNFoundationsPosition(8, 13, GTL.NearRightX + GGLX_CW(0), GTL.FndY + GGLY_CH(0), GGLX_CW(1), 0, 2);
                StdSetDeckPos(GTL.NearLeftX + GGLX_CW(2), GTL.FndY + GGLY_CH(1), 2, false);
                StdSetNTableausPosition(numTableaus, GGLX_CW(3), GTL.TabY + GGLY_CH(2), GGLX_CW(4), true);
            }
            else if (IsMobileLayout())
            {
                if (IsPortraitLayout())
                {
                    // foundation top right, starting for left hand side and tableu below at left
                    StdSetNFoundationsPosition(4, 13, GTL.NearRightX, GTL.FndY, _loadCards.CardWidth * 0.1f, 0, 2);
                    StdSetDeckPos(GTL.NearLeftX, GTL.FndY, 2, false);
                    StdSetNTableausPosition(numTableaus, 0, GTL.TabY, _loadCards.CardWidth * 0.12f, true);
                }
                else
                {
                    // foundations top edge at right, start tableau to left of deck in centre, then below
                    StdSetNFoundationsPosition(4, 13, GTL.AtRightX, 0, 0, _loadCards.CardHeight * 0.1f, 1);
                    StdSetDeckPos(GTL.AtLeftX, 0, 2, false);
                    StdSetNTableausPosition(numTableaus, 0, GTL.FndY, _loadCards.CardWidth * 0.12f, true);
                }
            }
            else
            {
                // deck top left
                // foundations top right
                // tableaus row 1, full size, spread to bottom (spaces at side)
                StdSet4FoundationsPosition();
                // The deck mirrors Foundations[3]'s X across the centre and uses Foundations[0]'s
                // Y. This means StdSet4FoundationsPosition must run before it.
                StdSetDeckPos(-GenCurrent.Foundations[3]._vars.Pos.X, GenCurrent.Foundations[0]._vars.Pos.Y, 2, false);
                StdSetNTableausPosition(numTableaus, 0, GTL.TabY, _loadCards.CardWidth * 0.12f, true);
            }

            // FinishedInit comes last, as it does in SpiderSetup.
            FinishedInit();
        }

    }
}

/*
 * Hit-tests the cursor against the card groups of the current game and keeps the lists of cards
 * that may be picked up or dropped on while a selection is dragged. GetUnderCursor and
 * GetClosestPickupableCardToCursor turn the pointer into table coordinates through
 * GetCursorAtHeight and report a group code (group base plus group index) and a card index. While
 * no cards are held, they also record SelectionOffX/Y, the cursor's offset from the hit card's
 * centre. CalcPickupableCards fills PickupableCards while nothing is held, SaveBeforeSelection
 * snapshots the source group, SelectionStarted fills DroppableCards, and UndoSelection or
 * SelectionDone end the drag. The list builders temporarily overwrite SelectedPlace and
 * SelectedCardNum to query the rule functions, then restore them.
 */
using Microsoft.Xna.Framework;
using CardsCore;
using BrasaRix.Cards.GUI;

namespace Solitaire.Core
{
    /// <summary>
    /// Represents a generic card game. The card game rules may come from a script.
    /// </summary>
    public partial class GenClass
    {
        /// <summary>
        /// Gets the card group & card number at the screen position
        /// </summary>
        /// <returns>in [where]... 100=OfCellNum, 200=OfColNum, etc.
        /// offsetX and offsetY contain the offset from the cursor to the card center</returns>
        public bool GetUnderCursor(out short where, out short selNum, bool dropping = false)
        {
            // The result code is a group base plus the group's index: 100 cells, 200 tableaus, 300
            // fans, 400 deck, 500 waste, 600 reserves, and 10 for
            // foundations. It stays -1 until something is hit. Every later hit overwrites
            // objCounter and selNum, so when areas overlap the group tested last wins.
            short objCounter = -1;
            where = 0;
            // selNum -1 means no particular card; it is reported for hits on the empty area of a
            // reserve, tableau or fan, and it is what a failed search returns.
            selNum = -1;

            // On mobile, when picking up rather than dropping and outside the strategy game, a
            // nearest-card search over PickupableCards runs first; a success skips every area test
            // below, so a touch near a pickupable card, not only on it, selects it.
            if (Engine.Platform.IsMobile())
                if (!dropping)
                    if (CurrentGame != GG_STRATEGY)
                        if (GetClosestPickupableCardToCursor())
                        {
                            // The cursor was closer to a pickupable card.
                            GenPlayableCard pc = PickupableCards[ClosestPickupableCard];
                            where = (short)(pc.GroupType + pc.GroupNum);
                            selNum = pc.CardNum;

                            // Offsets are recorded only while nothing is held; once a drag is
                            // under way they must stay fixed, because GetCursorAtHeight subtracts
                            // them to place the held cards.
                            if (GenCurrent.Selection.CardGroup._vars.NumCards == 0)
                            {
                                // A card's _fixedPos is added to its group position to get its
                                // centre, so here it is relative to the group; without a group it
                                // is used as an absolute position. The raw CursorPos is used, not
                                // a height-projected point.
                                if (pc.GroupP != null)
                                {
                                    SelectionOffX = CursorPos.X - (pc.GroupP._vars.Pos.X + pc.CardP._fixedPos.X);
                                    SelectionOffY = CursorPos.Y - (pc.GroupP._vars.Pos.Y + pc.CardP._fixedPos.Y);
                                }
                                else
                                {
                                    SelectionOffX = CursorPos.X - (pc.CardP._fixedPos.X);
                                    SelectionOffY = CursorPos.Y - (pc.CardP._fixedPos.Y);
                                }
                            }
                            return true;
                        }

            // The cursor is projected to the top of the pile (base Z plus stack height) so a tall
            // deck is hit where its top card is drawn rather than at its base.
            if (GenCurrent.Vars.ShowDeck)
            {
                Deck objDeck = GenCurrent.Deck;
                GetCursorAtHeight(out float xc, out float yc, objDeck._vars.Pos.Z + objDeck._vars.StackHeight);
                if (IsPointInsideCard(xc, yc, null, objDeck._vars.Pos.X, objDeck._vars.Pos.Y))
                {
                    if (GenCurrent.Selection.CardGroup._vars.NumCards == 0)
                    {
                        SelectionOffX = xc - objDeck._vars.Pos.X;
                        SelectionOffY = yc - objDeck._vars.Pos.Y;
                    }
                    objCounter = GP_DECK;
                    // Reports the top card's index, for example 23 for a 24-card deck; an empty
                    // deck whose spot is hit gives -1.
                    selNum = (short)(objDeck.GetNumCards() - 1);
                }
            }

            // Tested the same way as the deck: projected to the top of the pile and reporting the
            // top card's index.
            if (GenCurrent.Vars.ShowWaste)
            {
                Waste objWaste = GenCurrent.Waste;
                GetCursorAtHeight(out float xc, out float yc, objWaste._vars.Pos.Z + objWaste._vars.StackHeight);
                if (IsPointInsideCard(xc, yc, null, objWaste._vars.Pos.X, objWaste._vars.Pos.Y))
                {
                    if (GenCurrent.Selection.CardGroup._vars.NumCards == 0)
                    {
                        SelectionOffX = xc - objWaste._vars.Pos.X;
                        SelectionOffY = yc - objWaste._vars.Pos.Y;
                    }
                    objCounter = GP_WASTE;
                    selNum = (short)(objWaste.GetNumCards() - 1);
                }
            }

            if (GenCurrent.Vars.ShowReserve > 0)
            {
                // Each reserve is projected to its own stack-top height once and then every card
                // in it is tested.
                for (short i = 0; i < GenCurrent.Reserves.NumGroups; i++)
                {
                    CardGroup objReserve = GenCurrent.Reserves[i];
                    GetCursorAtHeight(out float xc, out float yc, objReserve._vars.Pos.Z + objReserve._vars.StackHeight);
                    for (short j = 0; j < objReserve._vars.NumCards; j++)
                    {
                        // GetReserveCardPos gives one coordinate along the reserve's spread; it
                        // becomes Y for a vertical reserve, X for a horizontal one, and is ignored
                        // when the reserve is drawn as a single pile.
                        float posHorzOrVert = GetReserveCardPos(i, j);
                        float cardX;
                        float cardY;
                        if (GenCurrent.Vars.ReservePileOnly)
                        {
                            cardX = objReserve._vars.Pos.X;
                            cardY = objReserve._vars.Pos.Y;
                        }
                        else if (GenCurrent.Vars.ReserveVertical)
                        {
                            cardX = objReserve._vars.Pos.X;
                            cardY = posHorzOrVert;
                        }
                        else
                        {
                            cardX = posHorzOrVert;
                            cardY = objReserve._vars.Pos.Y;
                        }

                        // j rises through the cards, so a later hit overwrites an earlier one and
                        // the highest-index card under the cursor is reported when cards overlap.
                        if (IsPointInsideCard(xc, yc, null, cardX, cardY))
                        {
                            if (GenCurrent.Selection.CardGroup._vars.NumCards == 0)
                            {
                                SelectionOffX = xc - cardX;
                                SelectionOffY = yc - cardY;
                            }
                            objCounter = (short)(GP_RESERVE + i);
                            // In pile-only mode every card shares one spot, so the top card's
                            // index is reported whichever j matched.
                            if (GenCurrent.Vars.ReservePileOnly)
                                selNum = (short)(objReserve._vars.NumCards - 1);
                            else
                                selNum = j;
                        }
                    }
                }

                // This second pass runs only when nothing has been hit yet, which includes deck
                // and waste hits. It tests the area each reserve occupies at its base height, so
                // empty reserves and the space beyond their cards can still be targeted, with
                // selNum -1.
                if (objCounter < 0)
                {
                    for (short i = 0; i < GenCurrent.Reserves.NumGroups; i++)
                    {
                        CardGroup objReserve = GenCurrent.Reserves[i];
                        bool pointIsInside = false;
                        GetCursorAtHeight(out float xc, out float yc, objReserve._vars.Pos.Z);
                        if (GenCurrent.Vars.ReservePileOnly)
                        {
                            // CardWidth2 and CardHeight2 serve as half extents: the box spans the
                            // centre position plus or minus each of them.
                            if ((xc > objReserve._vars.Pos.X - _game._loadCards.CardWidth2) && (xc < objReserve._vars.Pos.X + _game._loadCards.CardWidth2))
                                if ((yc > objReserve._vars.Pos.Y - _game._loadCards.CardHeight2) && (yc < objReserve._vars.Pos.Y + _game._loadCards.CardHeight2))
                                {
                                    pointIsInside = true;
                                }
                        }
                        else if (GenCurrent.Vars.ReserveVertical)
                        {
                            // A vertical reserve bounds X, but bounds Y only from above, so its
                            // target area runs on without limit in the direction of decreasing Y.
                            if ((xc > objReserve._vars.Pos.X - _game._loadCards.CardWidth2) && (xc < objReserve._vars.Pos.X + _game._loadCards.CardWidth2))
                                if ((yc < objReserve._vars.Pos.Y + _game._loadCards.CardHeight2))
                                {
                                    pointIsInside = true;
                                }
                        }
                        else
                        {
                            // A horizontal reserve bounds Y, but bounds X only from the left, so
                            // its target area runs on without limit toward increasing X.
                            if ((xc > objReserve._vars.Pos.X - _game._loadCards.CardWidth2))
                                if ((yc > objReserve._vars.Pos.Y - _game._loadCards.CardHeight2) && (yc < objReserve._vars.Pos.Y + _game._loadCards.CardHeight2))
                                {
                                    pointIsInside = true;
                                }
                        }
                        if (pointIsInside)
                        {
                            if (GenCurrent.Selection.CardGroup._vars.NumCards == 0)
                            {
                                SelectionOffX = xc - objReserve._vars.Pos.X;
                                SelectionOffY = yc - objReserve._vars.Pos.Y;
                            }
                            objCounter = (short)(GP_RESERVE + i);
                            selNum = -1;
                        }
                    }
                }
            }

            // Cells are tested at their base height with a single card-sized box. An empty cell
            // reports -1 as its card index.
            for (short i = 0; i < GenCurrent.Cells.NumGroups; i++)
            {
                CardGroup objCell = GenCurrent.Cells[i];
                GetCursorAtHeight(out float xc, out float yc, objCell._vars.Pos.Z);
                if (IsPointInsideCard(xc, yc, null, objCell._vars.Pos.X, objCell._vars.Pos.Y))
                {
                    if (GenCurrent.Selection.CardGroup._vars.NumCards == 0)
                    {
                        SelectionOffX = xc - objCell._vars.Pos.X;
                        SelectionOffY = yc - objCell._vars.Pos.Y;
                    }
                    objCounter = (short)(GP_CELL + i);
                    selNum = (short)(objCell.GetNumCards() - 1);
                }
            }

            for (short i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
            {
                CardGroup objTableau = GenCurrent.Tableaus[i];
                GetCursorAtHeight(out float xc, out float yc, objTableau._vars.Pos.Z);
                // When a stacked tableau selects its entire stack, only card 0's position is
                // tested and index 0 is reported for any hit on the pile.
                if (objTableau._vars.Align == CardGroup.AlignType.Stacked && GenCurrent.Vars.SelectionSelectsEntireTableauStack)
                {
                    if (objTableau._vars.NumCards > 0)
                    {
                        if (IsPointInsideCard(xc, yc, objTableau, objTableau.GetCard(0)._fixedPos.X, objTableau.GetCard(0)._fixedPos.Y))
                        {
                            if (GenCurrent.Selection.CardGroup._vars.NumCards == 0)
                            {
                                SelectionOffX = xc - (objTableau._vars.Pos.X + objTableau.GetCard(0)._fixedPos.X);
                                SelectionOffY = yc - (objTableau._vars.Pos.Y + objTableau.GetCard(0)._fixedPos.Y);
                            }
                            objCounter = (short)(GP_TABLEAU + i);
                            selNum = 0;
                        }
                    }
                }
                else
                    for (short j = 0; j < objTableau._vars.NumCards; j++)
                    {
                        // Spread tableaus test every card; as with reserves, the highest-index
                        // card under the cursor wins.
                        if (IsPointInsideCard(xc, yc, objTableau, objTableau.GetCard(j)._fixedPos.X, objTableau.GetCard(j)._fixedPos.Y))
                        {
                            if (GenCurrent.Selection.CardGroup._vars.NumCards == 0)
                            {
                                SelectionOffX = xc - (objTableau._vars.Pos.X + objTableau.GetCard(j)._fixedPos.X);
                                SelectionOffY = yc - (objTableau._vars.Pos.Y + objTableau.GetCard(j)._fixedPos.Y);
                            }
                            objCounter = (short)(GP_TABLEAU + i);
                            selNum = j;
                        }
                    }
            }

            // When nothing at all was hit and a drop is in progress, or in the strategy game, each
            // non-stacked tableau gets a tall column as its target, so an empty or short column
            // can still receive cards.
            if (objCounter < 0)
                if (dropping || CurrentGame == GG_STRATEGY)
                {
                    // The column spans from half a card above Pos.Y down to maxHeight plus half a
                    // card below it; with Pos.Y 500, CardHeight2 60 and maxHeight 1000, yc must
                    // lie between -560 and 560. 1000 applies when TableauMaxHeight is not
                    // positive.
                    float maxHeight = 1000;
                    if (GenCurrent.Vars.TableauMaxHeight > 0)
                        maxHeight = GenCurrent.Vars.TableauMaxHeight;
                    for (short i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                    {
                        CardGroup objTableau = GenCurrent.Tableaus[i];
                        if (objTableau._vars.Align != CardGroup.AlignType.Stacked)
                        {
                            GetCursorAtHeight(out float xc, out float yc, objTableau._vars.Pos.Z);
                            if ((xc > objTableau._vars.Pos.X - _game._loadCards.CardWidth2) && (xc < objTableau._vars.Pos.X + _game._loadCards.CardWidth2))
                                if ((yc < objTableau._vars.Pos.Y + _game._loadCards.CardHeight2) && (yc > objTableau._vars.Pos.Y - maxHeight - _game._loadCards.CardHeight2))
                                {
                                    if (GenCurrent.Selection.CardGroup._vars.NumCards == 0)
                                    {
                                        SelectionOffX = xc - objTableau._vars.Pos.X;
                                        SelectionOffY = yc - objTableau._vars.Pos.Y;
                                    }
                                    objCounter = (short)(GP_TABLEAU + i);
                                    selNum = -1;
                                }
                        }
                    }
                }

            for (int i = 0; i < GenCurrent.Foundations.NumGroups; i++)
            {
                CardGroup objFoundation = GenCurrent.Foundations[i];
                // Foundations are projected to their stack-top height like the deck and waste, and
                // report their top card's index.
                GetCursorAtHeight(out float xc, out float yc, objFoundation._vars.Pos.Z + objFoundation._vars.StackHeight);
                if (IsPointInsideCard(xc, yc, null, objFoundation._vars.Pos.X, objFoundation._vars.Pos.Y))
                {
                    if (GenCurrent.Selection.CardGroup._vars.NumCards == 0)
                    {
                        SelectionOffX = xc - objFoundation._vars.Pos.X;
                        SelectionOffY = yc - objFoundation._vars.Pos.Y;
                    }
                    objCounter = (short)(GP_FOUNDATION + i);
                    selNum = (short)(objFoundation.GetNumCards() - 1);
                }
            }

            // Fans are skipped entirely when DontSelectFans is set; otherwise each card is tested,
            // and the highest-index card under the cursor wins.
            if (!GenCurrent.Vars.DontSelectFans)
                for (int i = 0; i < GenCurrent.Fans.NumGroups; i++)
                {
                    CardGroup objFan = GenCurrent.Fans[i];
                    GetCursorAtHeight(out float xc, out float yc, objFan._vars.Pos.Z);
                    for (short j = 0; j < objFan._vars.NumCards; j++)
                    {
                        if (IsPointInsideCard(xc, yc, objFan, objFan.GetCard(j)._fixedPos.X, objFan.GetCard(j)._fixedPos.Y))
                        {
                            if (GenCurrent.Selection.CardGroup._vars.NumCards == 0)
                            {
                                SelectionOffX = xc - (objFan._vars.Pos.X + objFan.GetCard(j)._fixedPos.X);
                                SelectionOffY = yc - (objFan._vars.Pos.Y + objFan.GetCard(j)._fixedPos.Y);
                            }
                            objCounter = (short)(GP_FAN + i);
                            selNum = j;
                        }
                    }
                    // objCounter holds the result from every group tested so far, so the fan-area
                    // fallback runs only while nothing has been hit, including by an earlier fan.
                    if (objCounter < 0 && !GenCurrent.Vars.DontSelectFanAreas)
                    {
                        // objX2 is taken from the card returned by GetCard(12,
                        // true). When no card comes back, the area test is skipped.
                        Card objCard = objFan.GetCard(12, true);
                        if (objCard != null)
                        {
                            // objX2 is the absolute X of that card's centre and marks the right
                            // end of the fan's target strip.
                            float objX2 = objCard._fixedPos.X + objFan._vars.Pos.X;
                            GetCursorAtHeight(out xc, out yc, objFan._vars.Pos.Z);
                            // Only a fan that has a next fan in the list can be clipped against
                            // it.
                            if (i < GenCurrent.Fans.NumGroups - 1)
                            {
                                CardGroup objNext = GenCurrent.Fans[i + 1];
                                if (objNext._vars.Pos.Y == objFan._vars.Pos.Y)    // Fans directly next to each other
                                    if (objX2 + _game._loadCards.CardWidth2 >= objNext._vars.Pos.X - _game._loadCards.CardWidth2)
                                        objX2 = objNext._vars.Pos.X - _game._loadCards.CardWidth;
                            }

                            // The strip spans from half a card left of the fan's position to half
                            // a card right of objX2, and one card height centred on the fan's Y; a
                            // hit here reports selNum -1.
                            if ((xc > objFan._vars.Pos.X - _game._loadCards.CardWidth2) && (xc < objX2 + _game._loadCards.CardWidth2))
                                if ((yc > objFan._vars.Pos.Y - _game._loadCards.CardHeight2) && (yc < objFan._vars.Pos.Y + _game._loadCards.CardHeight2))
                                {
                                    if (GenCurrent.Selection.CardGroup._vars.NumCards == 0)
                                    {
                                        SelectionOffX = xc - objFan._vars.Pos.X;
                                        SelectionOffY = yc - objFan._vars.Pos.Y;
                                    }
                                    objCounter = (short)(GP_FAN + i);
                                    selNum = -1;
                                }
                        }
                    }
                }

            // On failure, where stays 0 and selNum stays -1, because every hit sets both
            // objCounter and selNum.
            if (objCounter < 0)
                return false;

            where = objCounter;
            return true;
        }

        /// <summary>
        /// Determine which pickupable card is closest to the cursor.
        /// </summary>
        public bool GetClosestPickupableCardToCursor(bool checkOnly = false)
        {
            // In checkOnly mode the previous ClosestPickupableCard is left as it was, so a probe
            // does not disturb the stored choice.
            if (!checkOnly)
                ClosestPickupableCard = -1;
            for (int i = 0; i < PickupableCards.Count; i++)
            {
                GenPlayableCard pc = PickupableCards[i];
                float x = CursorPos.X;
                float y = CursorPos.Y;
                // Only stacked groups project the cursor to the pile's top height; every other
                // card is tested against the raw CursorPos.
                if (pc.GroupP != null)
                    if (pc.GroupP._vars.Align == CardGroup.AlignType.Stacked)
                    {
                        // If the top card of a waste pile is being checked, then update x and y to indicate its centre point.
                        GetCursorAtHeight(out x, out y, pc.GroupP._vars.Pos.Z + pc.GroupP._vars.StackHeight);
                    }
                if (pc.CardP != null)
                    if (IsPointInsideCard(x, y, pc.GroupP, pc.CardP._fixedPos.X, pc.CardP._fixedPos.Y))
                    {
                        // If we just want to know if the cursor is over a card, we can quit as soon as we have found one.
                        if (checkOnly)
                            return true;
                        // In order to calculate nearest distance, or determine whether we are just above a pickupable card selected, continue.
                        ClosestPickupableCard = i;
                        // Setting i to the count ends the loop, so the first exact hit in list
                        // order is chosen, not the nearest one; list order therefore decides
                        // overlaps.
                        i = PickupableCards.Count;
                    }
            }
            // The proximity search runs when no card lies exactly under the cursor; in checkOnly
            // mode, reaching here already means there was no exact hit.
            if (checkOnly || ClosestPickupableCard < 0)
            {
                // The starting 0 is compared only once ClosestPickupableCard is set, so the first
                // card inside the tolerance is always accepted and later ones must be strictly
                // nearer.
                float closestDistSquared = 0;
                for (int j = 0; j < PickupableCards.Count; j++)
                {
                    GenPlayableCard pc = PickupableCards[j];
                    // Entries without a group or card are skipped here, although the exact test
                    // above accepts a null group.
                    if (pc.CardP != null && pc.GroupP != null)
                    {
                        float cardX = pc.CardP._fixedPos.X + pc.GroupP._vars.Pos.X;
                        float cardY = pc.CardP._fixedPos.Y + pc.GroupP._vars.Pos.Y;
                        // Distances are measured from the raw CursorPos to each card centre,
                        // without height projection.
                        float xOffset = cardX - CursorPos.X;
                        float yOffset = cardY - CursorPos.Y;
                        float distFromCursorSquared = xOffset * xOffset + yOffset * yOffset;
                        // If the cursor is within the width, height of a pickupable card, then it is a candidate.
                        if (checkOnly || ClosestPickupableCard < 0 || distFromCursorSquared < closestDistSquared)
                        {
                            // The tolerance is 1.7 half-card sizes on each axis, narrowed to 1.4
                            // along a horizontally or vertically aligned group's axis; with
                            // CardWidth2 40, xOffset must be under 68, or under 56 in a horizontal
                            // group.
                            float autoDropWidthVal = 1.7f;
                            float autoDropHeightVal = 1.7f;

                            if (pc.GroupP.AlignmentIsHorizontal())
                            {
                                autoDropWidthVal = 1.4f;
                            }
                            if (pc.GroupP.AlignmentIsVertical())
                            {
                                autoDropHeightVal = 1.4f;
                            }
                            if (Engine.Math.Fabs(xOffset) < _game._loadCards.CardWidth2 * autoDropWidthVal && Engine.Math.Fabs(yOffset) < _game._loadCards.CardHeight2 * autoDropHeightVal)
                            {
                                // If we just want to know if the cursor is over a card, we can quit as soon as we have found one.
                                if (checkOnly)
                                    return true;
                                // In order to calculate nearest distance, or determine whether we are just above a pickupable card selected, continue.

                                ClosestPickupableCard = j;
                                // Storing the distance makes any later candidate replace this one
                                // only if it is strictly closer.
                                closestDistSquared = distFromCursorSquared;
                            }

                        }
                    }
                }
            }

            // A probe that reaches here found nothing within the tolerance.
            if (checkOnly)
                return false;
            if (ClosestPickupableCard < 0)
                return false;

            return true;
        }

        /// <summary>
        /// Calculate the cursor position at a defined z-coordinate.
        /// </summary>
        public void GetCursorAtHeight(out float x, out float y, float height)
        {
            Vector3 stackTopPos = new Vector3(0, 0, 0);
            // When heights are disabled or an animation is playing, the projection is skipped and
            // the cursor position is used directly.
            if (genDontUseHeightsForCursorCalcs || _game.GetAnimPlayer().IsPlaying())
            {
                // Explicitly don't calculate cursor height, otherwise when there are many cards, the cursor doesn't point exactly at the top card.
                x = CursorPos.X;
                y = CursorPos.Y;
                // Subtracting the pickup offset makes the result the point where the held card's
                // centre belongs rather than the cursor tip; offset = cursor - centre at pickup,
                // so cursor - offset = centre.
                if (GenCurrent.Selection.HasCards())
                {
                    x -= SelectionOffX;
                    y -= SelectionOffY;
                }
            }
            else
            {
                // Calculate the cursor position from the screen position of the pointer.
                if (DoOverwriteCursorPos)
                {
                    // An overwritten cursor position returns at once, ignoring both the requested
                    // height and the selection offset.
                    x = OverwriteCursorPos.X;
                    y = OverwriteCursorPos.Y;
                    return;
                }

                // Z is set before the call; stackTopPos goes in by ref and its X and Y are read
                // back afterwards. This branch projects MousePos, whereas the direct branch uses
                // CursorPos.
                stackTopPos.Z = height;

                if (Engine.Platform.IsMobile())
                {
                    // Mobile projects through the game viewport; other platforms project against
                    // the full screen.
                    _program._graphics.GetScreenPointInViewportStruct(_game.GetViewport().GameViewportMobile, MousePos, height, ref stackTopPos);
                }
                else
                {
                    _program._graphics.GetScreenPointInFullScreen(MousePos, height, ref stackTopPos);
                }

                // As in the direct branch, the pickup offset is removed so held cards keep the
                // spot on the card where they were grabbed.
                if (GenCurrent.Selection.HasCards())
                {
                    stackTopPos.X -= SelectionOffX;
                    stackTopPos.Y -= SelectionOffY;
                }
                x = stackTopPos.X;
                y = stackTopPos.Y;
            }
        }

        /// <summary>
        /// Returns whether there is a group selection in progress
        /// </summary>
        /// <returns></returns>
        public bool AreCardsSelected()
        {
            // Before the game is initialised, false is returned without consulting the selection.
            if (!GenCurrent.InitOk)
                return false;
            if (GenCurrent.Selection.HasCards())
                return true;
            return false;
        }

        /// <summary>
        /// Save a copy of the group & card number from where the selection is from
        /// </summary>
        /// <param name="group"></param>
        public void SaveBeforeSelection(CardGroup group)
        {
            // An existing selection is only logged; the snapshot is still taken and replaces any
            // earlier one.
            if (GenCurrent.Selection.CardGroup.GetNumCards() > 0)
                Engine.Log.Error("Selection already present.");

            // A null group clears all three snapshot fields, so a later UndoSelection restores
            // nothing and only cancels the outline.
            if (group == null)
            {
                Engine.Log.ErrorBadParameters();
                giPreSelGroupCompact = null;
                giPreSelGroup = null;
                giPreSelTableausNumCards = null;
                return;
            }
            // The compact buffer is reused between selections and created only on first use.
            if (giPreSelGroupCompact == null)
                giPreSelGroupCompact = new CardGroup.Compact();

            // The snapshot has to be taken before cards leave the group, because UndoSelection
            // rebuilds the group from it.
            group.FillCompactCardGroup(ref giPreSelGroupCompact, false);

            // Delegate equality compares the target method, so tableau card counts are captured
            // only while the drop-confirm procedure is FreeCellConfirmDropSelection; otherwise
            // that array is cleared.
            if (GenProc.ConfirmDropSelFunc == new CONFIRM_DROP_SEL_PROC(FreeCellConfirmDropSelection))
            {
                giPreSelTableausNumCards = new int[GenCurrent.Tableaus.NumGroups];
                for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                {
                    giPreSelTableausNumCards[i] = GenCurrent.Tableaus[i]._vars.NumCards;
                }
            }
            else
            {
                giPreSelTableausNumCards = null;
            }

            // giPreSelGroup is set last and is what UndoSelection checks to decide whether
            // anything must be restored.
            giPreSelGroup = group;
        }

        /// <summary>
        /// Function which is called when a new group selection is started...
        /// fills in the foundation & other cards as where the selection can be
        /// dropped.
        /// </summary>
        public void SelectionStarted()
        {
            // Clearing first ensures stale highlights and DroppableCards entries from an earlier
            // drag never survive into this one.
            ClearAllHighlightedCards();
            if (GenCurrent.Selection.CardGroup._vars.NumCards <= 0)
                return;

            // CheckForDroppableCardsInGroup overwrites SelectedPlace for each group it tests; the
            // value is saved here and restored at the end.
            short objOldPlace = SelectedPlace;

            // Calculate the droppable cards.
            for (short i = 0; i < GenCurrent.Foundations.NumGroups; i++)
                CheckForDroppableCardsInGroup(GenCurrent.Foundations[i], GP_FOUNDATION, i, false);

            for (short i = 0; i < GenCurrent.Cells.NumGroups; i++)
                CheckForDroppableCardsInGroup(GenCurrent.Cells[i], GP_CELL, i, false);

            for (short i = 0; i < GenCurrent.Reserves.NumGroups; i++)
                CheckForDroppableCardsInGroup(GenCurrent.Reserves[i], GP_RESERVE, i, false);

            for (short i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                CheckForDroppableCardsInGroup(GenCurrent.Tableaus[i], GP_TABLEAU, i, false);

            for (short i = 0; i < GenCurrent.Fans.NumGroups; i++)
                CheckForDroppableCardsInGroup(GenCurrent.Fans[i], GP_FAN, i, false);

            // These first passes skip the selection's own source group, so it is not listed twice
            // when it is added back below.
            CheckForDroppableCardsInGroup(GenCurrent.Deck, GP_DECK, 0, false);
            CheckForDroppableCardsInGroup(GenCurrent.Waste, GP_WASTE, 0, false);

            // Except in these three games, the source group is added back with the rule check
            // bypassed, so the cards can always be put back where they came from; the entry is
            // marked DropIsSameAsPickup.
            if (CurrentGame != GG_ACCORDION && CurrentGame != GG_GIZA && CurrentGame != GG_SPIRAL)
            {

                // Each range check decodes FromWhere into a group index; for example FromWhere
                // GP_TABLEAU + 2 selects Tableaus[2] with groupNum 2.
                if (GenCurrent.Selection.FromWhere >= GP_FOUNDATION && GenCurrent.Selection.FromWhere < GP_FOUNDATION + GenCurrent.Foundations.NumGroups)
                    CheckForDroppableCardsInGroup(GenCurrent.Foundations[GenCurrent.Selection.FromWhere - GP_FOUNDATION], GP_FOUNDATION, (short)(GenCurrent.Selection.FromWhere - GP_FOUNDATION), true);

                if (GenCurrent.Selection.FromWhere >= GP_CELL && GenCurrent.Selection.FromWhere < GP_CELL + GenCurrent.Cells.NumGroups)
                    CheckForDroppableCardsInGroup(GenCurrent.Cells[GenCurrent.Selection.FromWhere - GP_CELL], GP_CELL, (short)(GenCurrent.Selection.FromWhere - GP_CELL), true);

                if (GenCurrent.Selection.FromWhere >= GP_TABLEAU && GenCurrent.Selection.FromWhere < GP_TABLEAU + GenCurrent.Tableaus.NumGroups)
                    CheckForDroppableCardsInGroup(GenCurrent.Tableaus[GenCurrent.Selection.FromWhere - GP_TABLEAU], GP_TABLEAU, (short)(GenCurrent.Selection.FromWhere - GP_TABLEAU), true);

                if (GenCurrent.Selection.FromWhere >= GP_FAN && GenCurrent.Selection.FromWhere < GP_FAN + GenCurrent.Fans.NumGroups)
                    CheckForDroppableCardsInGroup(GenCurrent.Fans[GenCurrent.Selection.FromWhere - GP_FAN], GP_FAN, (short)(GenCurrent.Selection.FromWhere - GP_FAN), true);

                if (GenCurrent.Selection.FromWhere >= GP_RESERVE && GenCurrent.Selection.FromWhere < GP_RESERVE + GenCurrent.Reserves.NumGroups)
                    CheckForDroppableCardsInGroup(GenCurrent.Reserves[GenCurrent.Selection.FromWhere - GP_RESERVE], GP_RESERVE, (short)(GenCurrent.Selection.FromWhere - GP_RESERVE), true);

                if (GenCurrent.Selection.FromWhere == GP_DECK)
                    CheckForDroppableCardsInGroup(GenCurrent.Deck, GP_DECK, 0, true);

                if (GenCurrent.Selection.FromWhere == GP_WASTE)
                    CheckForDroppableCardsInGroup(GenCurrent.Waste, GP_WASTE, 0, true);


            }

            SelectedPlace = objOldPlace;
        }

        public void ClearAllHighlightedCards()
        {
            // Resets the droppable list and nearest-drop index, then clears the highlight in every
            // group kind, deck and waste included.
            DroppableCards.Clear();
            ClosestDroppableCard = -1;
            for (int i = 0; i < GenCurrent.Foundations.NumGroups; i++)
                GenCurrent.Foundations[i].ClearSelectedCardsOrSpace();
            for (int i = 0; i < GenCurrent.Cells.NumGroups; i++)
                GenCurrent.Cells[i].ClearSelectedCardsOrSpace();
            for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                GenCurrent.Tableaus[i].ClearSelectedCardsOrSpace();
            for (int i = 0; i < GenCurrent.Fans.NumGroups; i++)
                GenCurrent.Fans[i].ClearSelectedCardsOrSpace();
            for (int i = 0; i < GenCurrent.Reserves.NumGroups; i++)
                GenCurrent.Reserves[i].ClearSelectedCardsOrSpace();
            GenCurrent.Deck.ClearSelectedCardsOrSpace();
            GenCurrent.Waste.ClearSelectedCardsOrSpace();
        }

        /// <summary>
        /// Cancel the selection of a group of cards
        /// </summary>
        /// <returns></returns>
        public void UndoSelection()
        {
            // While DoingQuickMove is 2, both the held cards and the snapshot are left untouched.
            if (DoingQuickMove == 2)
                return;
            ClearAllHighlightedCards();
            // The held cards are discarded rather than moved back; the source group is restored
            // below from its compact snapshot.
            GenCurrent.Selection.CardGroup.RemoveAllCards();
            if (giPreSelGroup == null)
            {
                CardsOutlineSelectionCancelled();
                return;
            }
            giPreSelGroup.SetupFromCompactCardGroup(giPreSelGroupCompact);
            // After the group's contents are restored, its card models and textures are set up
            // again so the display matches.
            _game.GetSolCards().SetupCardGroupModelsAndTextures(giPreSelGroup);
            CardsOutlineSelectionCancelled();
            // Clearing the reference makes a second undo only empty the selection and cancel the
            // outline.
            giPreSelGroup = null;
        }

        /// <summary>
        /// End the selection, without undoing anything. If moving cards, make a copy.
        /// </summary>
        public void SelectionDone()
        {
            if (DoingQuickMove == 2)
                return;
            ClearAllHighlightedCards();
            // Dropping the snapshot means a later UndoSelection can no longer restore the source
            // group.
            giPreSelGroup = null;
            // The board has changed, so the pickupable list is rebuilt for the next pick.
            CalcPickupableCards();
        }

        /// <summary>
        /// Check if the current selection of cards can be dropped on a card group.
        /// </summary>
        public void CheckForDroppableCardsInGroup(CardGroup group, short groupType, short groupNum, bool allowFromCurrentSelection)
        {
            if (group == null)
                return;
            // Groups that can hold no cards never become drop targets.
            if (group.GetMaxNumCards() <= 0)
                return;
            // SelectedPlace is the input StdSelectionDrop reads to know the target; callers save
            // and restore it around these checks.
            SelectedPlace = (short)(groupType + groupNum);
            if (!allowFromCurrentSelection && SelectedPlace == GenCurrent.Selection.FromWhere)
                return;
            // A nonzero result from StdSelectionDrop allows the drop; when
            // allowFromCurrentSelection is set, the rule check is not made at all.
            if (allowFromCurrentSelection || (StdSelectionDrop(0, false, 1, (short)(groupType), false) != 0))
            {
                GenPlayableCard pc = new GenPlayableCard();
                pc.GroupType = groupType;
                pc.GroupNum = groupNum;
                pc.GroupP = group;
                if (SelectedPlace == GenCurrent.Selection.FromWhere)
                    pc.DropIsSameAsPickup = true;
                else
                    pc.DropIsSameAsPickup = false;
                // Setup the card property to the last card in the group, or to the invisible card if group is empty.
                if (group._vars.NumCards > 0)
                {
                    pc.IsSpace = false;
                    pc.CardNum = (short)(group._vars.NumCards - 1);
                    pc.CardP = pc.GroupP.GetCard(pc.CardNum);
                }
                else
                {
                    pc.IsSpace = true;
                    pc.CardNum = 0;
                    // Last parameter over-rides the current group and simply gets the 0th card.
                    // Hence the card will have the invisible flag set to true.
                    pc.CardP = pc.GroupP.GetCard(0, true);
                }

                // A card lacking its cards class is logged and repaired with _cardsClass; a card
                // whose parent differs from the group is only logged.
                if (pc.CardP != null)
                {
                    if (!pc.CardP.HasCardsClass())
                    {
                        Engine.Log.Error("Card not setup.");
                        pc.CardP.SetCardsClass(_cardsClass);
                    }
                    if (pc.CardP.GetParent() != pc.GroupP)
                        Engine.Log.Error("Card not ok.");
                }

                // The entry is added even when no card object could be fetched.
                DroppableCards.Add(pc);
            }
        }

        /// <summary>
        /// Populate a list with all of the pickupable cards/spaces.
        /// </summary>
        public void CalcPickupableCards()
        {

            // While cards are held, the index is reset but PickupableCards keeps its previous
            // contents.
            ClosestPickupableCard = -1;

            if (GenCurrent.Selection.HasCards())
                return;

            // Save the old values so they can be restored at the end.
            short SelectedPlaceOld = SelectedPlace;
            short SelectedCardNumOld = SelectedCardNum;
            PickupableCards.Clear();

            for (short i = 0; i < GenCurrent.Foundations.NumGroups; i++)
                CheckForPickupableCardsInGroup(GenCurrent.Foundations[i], GP_FOUNDATION, i);

            for (short i = 0; i < GenCurrent.Cells.NumGroups; i++)
                CheckForPickupableCardsInGroup(GenCurrent.Cells[i], GP_CELL, i);

            // Reserves are scanned from the highest index down, so higher-index reserves come
            // first in the list and win overlaps in the first-exact-hit search.
            for (short i = (short)(GenCurrent.Reserves.NumGroups - 1); i >= 0; i--)
                CheckForPickupableCardsInGroup(GenCurrent.Reserves[i], GP_RESERVE, i);

            for (short i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
                CheckForPickupableCardsInGroup(GenCurrent.Tableaus[i], GP_TABLEAU, i);

            for (short i = 0; i < GenCurrent.Fans.NumGroups; i++)
                CheckForPickupableCardsInGroup(GenCurrent.Fans[i], GP_FAN, i);

            // Make sure this is last so it drops goes on top of stacks etc.
            CheckForPickupableCardsInGroup(GenCurrent.Deck, GP_DECK, 0);
            CheckForPickupableCardsInGroup(GenCurrent.Waste, GP_WASTE, 0);

            // Restore the old values.
            SelectedPlace = SelectedPlaceOld;
            // SelectedPlace and SelectedCardNum are restored before CalcAvailMoves runs, so it
            // sees the values they had before the scan.
            SelectedCardNum = SelectedCardNumOld;

            _game.GetTutPlay().CalcAvailMoves();
        }

        /// <summary>
        /// Check if various cards in a card group can be picked up.
        /// </summary>
        public void CheckForPickupableCardsInGroup(CardGroup group, short groupType, short groupNum)
        {
            if (group == null)
                return;
            if (group.GetMaxNumCards() <= 0)
                return;

            // SelectedPlace and SelectedCardNum are the inputs StdSelectionPickup reads to
            // identify the place and card being tested.
            SelectedPlace = (short)(groupType + groupNum);

            if (group._vars.NumCards > 0)
            {
                // Candidates are scanned from the top card down to stop; with a 5-card spread
                // tableau, j runs 4 to 0 and every card that passes is added, top first.
                short start = (short)(group._vars.NumCards - 1);
                short stop = 0;
                // Setting stop to start limits such a tableau to its top card.
                if (groupType == GP_TABLEAU && group._vars.Align == CardGroup.AlignType.Stacked && GenCurrent.Vars.SelectionSelectsEntireTableauStack)
                {
                    // Ensure a tableau where SelectionSelectsEntireTableauStack is used
                    // does not select an entire stack of cards because it would look
                    // like a stack of cards may be dropped between cards.
                    stop = start;
                }
                // Any stacked group, whatever its kind, is limited to its top card.
                if (group._vars.Align == CardGroup.AlignType.Stacked)
                {
                    // Only the top card of a stacked group can be picked up.
                    stop = (short)(group._vars.NumCards - 1);
                    if (stop < 0)
                        stop = 0;
                }
                for (short j = start; j >= stop; j--)
                {
                    SelectedCardNum = j;
                    if (StdSelectionPickup(0, true, 1, groupType))
                    {
                        GenPlayableCard pc = new GenPlayableCard();
                        pc.GroupType = groupType;
                        pc.GroupNum = groupNum;
                        pc.GroupP = group;
                        pc.IsSpace = false;
                        pc.CardNum = j;
                        pc.CardP = group.GetCard(j);

                        PickupableCards.Add(pc);
                    }
                }
            }
            else
            {
                // An empty group is tested as a space at card 0; unlike the droppable check,
                // GetCard is called without the second argument here.
                SelectedCardNum = 0;
                if (StdSelectionPickup(0, true, 1, groupType))
                {
                    GenPlayableCard pc = new GenPlayableCard();
                    pc.GroupType = groupType;
                    pc.GroupNum = groupNum;
                    pc.GroupP = group;
                    pc.IsSpace = true;
                    pc.CardNum = 0;
                    pc.CardP = group.GetCard(0);

                    PickupableCards.Add(pc);
                }
            }

        }

    }
}

#region Using Statements
using System;
using CardsCore;
using Microsoft.Xna.Framework;
#endregion

namespace Solitaire.Core
{
    public partial class GenClass
    {
        public void HandleDPadControl(sbyte xDir, sbyte yDir, bool fromSelectionUpdate = false, bool fromInput=true)
        {
            // The whole idea here is to find the closest group, and try to move the cursor there.
            // We do that by calling GetClosestPlaceToController data to get a place looking at all pos, then all allowed in pickup or drop selection.


            // Variations on behaviour
            if (CurrentGame == GG_THREE_SHUFFLES_AND_A_DRAW && GenCurrent.Vars.CVar1 == 1)
            {
                _gciTraverseAllCardsInFans = true;
                _gciSelectFanCorner = true;
            }
            else
            {
                _gciTraverseAllCardsInFans = false;
                _gciSelectFanCorner = false;
            }


            // Get group, card that contains 
            ClosestPlaceInfo curPlace = GetClosestPlaceToCursorForController(null, 0, 0, true);

            // The first search covers only groups valid for the current pickup or drop selection.
            // The second covers every group, and both need the cursor inside a card or empty
            // group. The third drops the inside requirement and snaps to the nearest place.
            if (curPlace == null)
                curPlace = GetClosestPlaceToCursorForController(null, 0, 0, true, true);

            if (curPlace == null)
            {
                curPlace = GetClosestPlaceToCursorForController(null, 0, 0, false);

                if (curPlace == null)
                    return;

                // We were not within the bounds of any currently draggable group e.g. cursor was within first fan of 3ShufAndADraw
                // Just go to first closest match.

                MoveCursorToCard(curPlace.Coll, curPlace.GroupType, curPlace.GroupNum, curPlace.Group, curPlace.CardNum, null);

                if (fromInput)
                    PlayControllerMoveSound();

                return;
            }


            // Sanity..
            if (curPlace.Coll != null)
            {
                // A group index outside the collection would make the later Coll[] lookups throw,
                // so the move is abandoned and an error is logged.
                if (curPlace.GroupNum < 0 || curPlace.GroupNum >= curPlace.Coll.NumGroups || curPlace.Group == null)
                {
                    Engine.Log.ErrorInternalError();
                    return; // Don't use
                }
            }


            // If (0.0) - e.g. just update to actual pos, used after kb select cards or cursor moved
            if (xDir == 0 && yDir == 0 && fromSelectionUpdate)
            {
                MoveCursorToCard(curPlace.Coll, curPlace.GroupType, curPlace.GroupNum, curPlace.Group, curPlace.CardNum, curPlace.Group.GetNumCards()-1, fromSelectionUpdate);
                return;
            }


            // Rebuild a bit
            _gciUseSameLevelCalcs = true;

            // Grandfather's Clock foundations switch off the angle and same-level
            // bias, so distances there are plain squared distances weighted by 20.
            if (CurrentGame == GG_GRANDFATHERS_CLOCK && curPlace.GroupType == GP_FOUNDATION)
                _gciUseSameLevelCalcs = false;


            // Check if we just move card within same tableau - upor or down. This is counter-intact with adustment to pos to bottom card when moving groups. Must do this first.
            // (Might be could do later but this way we will describe current card in tableau instead of traversing to next covered card.)
            if ((xDir != 0 || yDir != 0) && curPlace?.Group != null && curPlace.CardNum >= 0 && GenCurrent.Selection.IsEmpty())
            {
                bool keepWithin = false;
                short newCard = curPlace.CardNum;

                // Shifting up or down
                sbyte shiftBy = 0;

                if (yDir != 0 && curPlace.Group.GetAlignType() == CardGroup.AlignType.VertFromTop)
                {
                    // The card index is kept within 0..count-1, so shifting never leaves the
                    // group.
                    if ((yDir < 0 && curPlace.CardNum > 0) || yDir > 0 && curPlace.CardNum < curPlace.Group.GetNumCards() - 1)
                        shiftBy = yDir;
                }
                if (xDir != 0 && curPlace.Group.GetAlignType() != CardGroup.AlignType.VertFromTop)
                {
                    if ((xDir < 0 && curPlace.CardNum > 0) || xDir > 0 && curPlace.CardNum < curPlace.Group.GetNumCards() - 1)
                        shiftBy = xDir;
                }

                // Does it stay in sequence?
                if (shiftBy != 0)
                {
                    newCard = (short)(curPlace.CardNum + shiftBy);

                    // AreCardsInSequenceInGroupForSelectionPickup expects the lower index first,
                    // so the argument order is swapped for upward moves.
                    if (shiftBy < 0)
                    {
                        if (AreCardsInSequenceInGroupForSelectionPickup(curPlace.GroupType, curPlace.Group, newCard, curPlace.CardNum))
                            keepWithin = true;
                    }
                    else
                    {
                        if (AreCardsInSequenceInGroupForSelectionPickup(curPlace.GroupType, curPlace.Group, curPlace.CardNum, newCard))
                            keepWithin = true;
                    }
                }

                if (keepWithin)
                {
                    MoveCursorToCard(curPlace.Coll, curPlace.GroupType, curPlace.GroupNum, curPlace.Group, newCard, curPlace.Group.GetNumCards() - 1);

                    if (fromInput)
                        PlayControllerMoveSound();

                    return;
                }
            }


            // Check if just shift horizontally among row of exact collection, e.g. reserves in AcesUp
            if (xDir != 0 && curPlace.Coll != null && curPlace.GroupType != GP_RESERVE)
            {
                bool onRow = false;

                // Can we go shift left or right?
                if ((xDir < 0 && curPlace.GroupNum > 0) || xDir > 0 && curPlace.GroupNum < curPlace.Coll.NumGroups - 1)
                {
                    CardGroup group = curPlace.Coll[curPlace.GroupNum];
                    CardGroup group2 = curPlace.Coll[curPlace.GroupNum + xDir];    // xDir is either 1 or -1

                    float xDiff = group2.GetXPos() - group.GetXPos();

                    // Neighbours only count as one row if their Y is exactly equal, they lie on
                    // the side of travel, and they are less than 1.6 card widths apart.
                    if (group.GetYPos() == group2.GetYPos() && ((xDir < 0 && xDiff < 0) || (xDir > 0 && xDiff > 0)))
                    {
                        if (Engine.Math.Fabs(xDiff) < _loadCards.CardWidth * 1.6f)
                            onRow = true;
                    }
                }


                // If on row, just move along current row
                if (onRow)
                {
                    short groupNewIndex = (short)(curPlace.GroupNum + xDir);
                    CardGroup group3 = curPlace.Coll[groupNewIndex];

                    short toCardNum = (short)(group3.GetNumCards() - 1);
                    short cardNum = AdustCardNumForMovingToNewGroup(curPlace.GroupType, group3, toCardNum);

                    MoveCursorToCard(curPlace.Coll, curPlace.GroupType, groupNewIndex, group3, cardNum, toCardNum);

                    if (fromInput)
                        PlayControllerMoveSound();

                    return;
                }
            }
            else if (yDir != 0 && curPlace.Coll != null && curPlace.GroupType == GP_RESERVE && GenCurrent.Vars.ReserveVertical)
            {
                bool onRow = false;

                // Can we go shift up or down?
                if ((yDir < 0 && curPlace.GroupNum > 0) || yDir > 0 && curPlace.GroupNum < curPlace.Coll.NumGroups - 1)
                {
                    CardGroup group = curPlace.Coll[curPlace.GroupNum];
                    CardGroup group2 = curPlace.Coll[curPlace.GroupNum + yDir];    // yDir is either 1 or -1

                    // The Y difference is negated so that its sign matches yDir, as in the
                    // directional filter in GetDistanceFromPointToCursor.
                    float yDiff = -(group2.GetYPos() - group.GetYPos());     // Is actually relative y due to parent cards having yAdd etc

                    if (group.GetXPos() == group2.GetXPos() && ((yDir < 0 && yDiff < 0) || (yDir > 0 && yDiff > 0)))
                    {
                        if (Engine.Math.Fabs(yDiff) < _loadCards.CardHeight * 1.6f)
                            onRow = true;
                    }
                }


                // If on row, just move along current row
                if (onRow)
                {
                    short groupNewIndex = (short)(curPlace.GroupNum + yDir);
                    CardGroup group3 = curPlace.Coll[groupNewIndex];

                    short toCardNum = (short)(group3.GetNumCards() - 1);
                    short cardNum = AdustCardNumForMovingToNewGroup(curPlace.GroupType, group3, toCardNum);

                    MoveCursorToCard(curPlace.Coll, curPlace.GroupType, groupNewIndex, group3, cardNum, toCardNum);

                    if (fromInput)
                        PlayControllerMoveSound();

                    return;
                }
            }


            // Close up - We will do checking in GetDistanceFromCardToCursor later.
            ClosestPlaceInfo newPlace = GetClosestPlaceToCursorForController(curPlace, xDir, yDir);

            if (newPlace == null)
                return;

            short cardNum2 = AdustCardNumForMovingToNewGroup(newPlace.GroupType, newPlace.Group, newPlace.CardNum);
            MoveCursorToCard(newPlace.Coll, newPlace.GroupType, newPlace.GroupNum, newPlace.Group, cardNum2, newPlace.Group.GetNumCards() - 1);

            if (fromInput)
                PlayControllerMoveSound();
        }


        ClosestPlaceInfo GetClosestPlaceToCursorForController(ClosestPlaceInfo curPlace = null, sbyte xDir = 0, sbyte yDir = 0, bool mustBeInside = false, bool checkAll = false)
        {
            float? closestDis = null;

            // With checkAll every group is searched. Otherwise drop targets are searched while
            // cards are held, and pickup sources when they are not.
            TraverseGroupType types = checkAll ? TraverseGroupType.Normal : (GenCurrent.Selection.HasCards()) ? TraverseGroupType.Drop : TraverseGroupType.Pickup;

            TraverseGroupData[] traversalArray = GetGroupsToTraverse(types);

            if (traversalArray == null)
            {
                Engine.Log.ErrorInternalError();
                return null;
            }

            if (traversalArray.Length == 0)
            {
                Engine.Log.Error("No groups.");
                return null;
            }


            ClosestPlaceInfo newPlace = null;

            // Iterate groups - can you pickup here, how closeish, any cards up..?
            // Each group is [Collection, Group<tableau, fan, pile or other>

            foreach (TraverseGroupData traGroup in traversalArray)
            {
                // The current group is skipped when moving, unless no direction is given.
                if (curPlace == null || curPlace.Group != traGroup.Group || (xDir == 0 && yDir == 0))
                {
                    bool ignoreGroup = true;

                    // Despite the name, ignoreGroup true means the group is considered. Groups on
                    // the same row are dropped for vertical moves, and groups in the same column
                    // for horizontal moves.
                    if (curPlace?.Group != null)
                    {
                        // (Y) Skip groups on the same row when moving vertically
                        if (yDir != 0 && traGroup.Group.GetYPos() == curPlace.Group.GetYPos())
                            ignoreGroup = false;


                        // (X) Skip groups in the same column when moving horizontally
                        // Based on their x pos rather than group num
                        if (ignoreGroup && xDir != 0 && traGroup.Group.GetXPos() == curPlace.Group.GetXPos())
                            ignoreGroup = false;
                    }

                    // Consider the group
                    if (ignoreGroup)
                    {
                        // Check types of cards in group
                        if (traGroup.Group.HasCards())
                        {
                            // Default closest card within available range
                            int i = 0;

                            // If not mustBeInside and in fan, just use top card for now.
                            if (!mustBeInside && traGroup.Group.GetAlignType() == CardGroup.AlignType.VertFromTop)
                                i = traGroup.Group.GetNumCards() - 1;

                            // Cards are in groups, and in collections, and also shown in fans, and tableau like groups
                            for (int j = traGroup.Group.GetNumCards() - 1; j >= i; j--)
                            {
                                Card card = traGroup.Group.GetCard(j);
                                float? distance = GetDistanceFromCardToCursor(traGroup, card, j, xDir, yDir);

                                // Only a strictly smaller distance replaces the best place, so on
                                // a tie the first group and the topmost card found win.
                                if (!distance.HasValue || (closestDis.HasValue && distance.Value >= closestDis.Value))
                                    continue;

                                if (mustBeInside && !card.IsPointInside(CursorPos.X, CursorPos.Y))
                                    continue;

                                // Favour face-up until passed closest face up card.
                                if (mustBeInside && newPlace != null)
                                {
                                    // Cards we test from TOP down. We prefer top face up over down. e.g. Shafty Card over back of card.
                                    if (newPlace.Card?.IsFaceUp() == true && !card.IsFaceUp())
                                        continue;
                                }

                                newPlace = new ClosestPlaceInfo(traGroup.GroupType, traGroup.Coll, traGroup.Group, traGroup.GroupNum, (short)j);
                                closestDis = distance.Value;
                            }
                        }
                        else
                        {
                            // Finally consider empty group - with the same x a spot check here
                            float? distance = GetDistanceFromEmptyGroupToCursor(traGroup.Group, xDir, yDir);

                            if (distance == null || (closestDis.HasValue && distance.Value >= closestDis.Value))
                                continue;

                            if (mustBeInside && !traGroup.Group.IsScreenPointInsideGroupArea(CursorPos.X, CursorPos.Y, 0, 0, out _, out _, false))
                                continue;

                            // Card number -1 marks an empty group. MoveCursorToCard then aims at
                            // the group position.
                            newPlace = new ClosestPlaceInfo(traGroup.GroupType, traGroup.Coll, traGroup.Group, traGroup.GroupNum, -1);
                            closestDis = distance.Value;
                        }
                    }
                }
            }

            return newPlace;
        }

        float? GetDistanceFromPointToCursor(Vector3 p, sbyte xDir, sbyte yDir, float xAdd = 0, float yAdd = 0)
        {
            // Directional filtering for now
            if (xDir < 0 && p.X > CursorPos.X)
                return null;
            if (xDir > 0 && p.X < CursorPos.X)
                return null;
            if (yDir < 0 && p.Y < CursorPos.Y)
                return null;
            if (yDir > 0 && p.Y > CursorPos.Y)
                return null;


            // Calc both dis - note coord in 3d space depends on cam, and postion is not rect
            // Figure out top point = card center, attached to col or row relative
            float xDist = CursorPos.X - p.X;    
            float yDist = CursorPos.Y - p.Y;
            

            // Bias by angle between cursor and point
            float angAdd = 1;

            if (_gciUseSameLevelCalcs && xDist != 0)
            {
                // Atan of dy/dx gives an angle in (-90, 90) degrees, so a point straight along the
                // axis scores 0 and a steep one about 90. The factor 57.29578 converts radians to
                // degrees.
                int angle = Engine.Math.Round(((float)System.Math.Atan((double)(yDist / xDist))) * 57.29578f); // convert rads to deg

                if (angle >= -90 && angle <= 90)
                {
                    int angAbs = Engine.Math.Abs(angle);

                    // For horizontal moves the factor runs from 1 at 0 degrees to 11 at 90
                    // degrees, e.g. 45 degrees gives 1 + 45*10/90 = 6. Vertical moves invert it,
                    // so points straight above or below are favoured.
                    if (xDir != 0)  // Just use reverse so 0->10 and 90->0 and 45-> 5, depressing larger angs
                        angAdd = 1 + angAbs * 10 / 90f;
                    else
                        angAdd = 1 + (90 - angAbs) * 10 / 90f;
                }
                else
                    Engine.Log.Error("Not expecting ang: " + angle);
            }


            // Bias for position groups in line.
            float xDistA = Engine.Math.Fabs(xDist);
            float yDistA = Engine.Math.Fabs(yDist);
            bool sameLevel = false;

            if (_gciUseSameLevelCalcs)
            {
                // Same level means within half a card of the cursor across the direction of
                // travel, and nearer across than along.
                if (xDir != 0 && yDistA < _loadCards.CardHeight2 && yDistA < xDistA)
                    sameLevel = true;

                if (yDir != 0 && xDistA < _loadCards.CardWidth2 && xDistA < yDistA)
                    sameLevel = true;
            }


            // The offsets move the target point, e.g. to a card's visible top edge. They only
            // change the distance magnitude, never the directional filter or the same-level test
            // above.
            if (xAdd != 0)
                xDistA = Engine.Math.Fabs(CursorPos.X - (p.X + xAdd));

            if (yAdd != 0)
                yDistA = Engine.Math.Fabs(CursorPos.Y - (p.Y + yAdd));


            // Calc dist
            float dis = (xDistA * xDistA + yDistA * yDistA);

            dis *= angAdd;

            // Points not on the same row or column as the cursor have their squared distance
            // multiplied by 20. A nearby in-line group therefore beats a slightly closer diagonal
            // one.
            if (!sameLevel)
                return dis * 20;    // Give close alternatives opportunity 

            return dis;
        }

        float? GetDistanceFromCardToCursor(TraverseGroupData trav, Card card, int cardNum, sbyte xDir=0, sbyte yDir=0)
        {
            if (card == null)
            {
                Engine.Log.ErrorBadParameters();
                return null;
            }


            // We wish to get closest to top of card, we add card height for fans, and card close
            Vector3 p = card.GetActualPos();


            // If active for 3 shuffles and drop fan - go to corner
            if (_gciSelectFanCorner && trav.GroupType == GP_FAN && trav.Group != null && cardNum < trav.Group.GetNumCards() - 1)
                return GetDistanceFromPointToCursor(p, xDir, yDir, CardNearLeftEdge(0), CardNearTopEdge(0));


            // Hack...
            if (trav.Group?.GetAlignType() == CardGroup.AlignType.VertFromTop && cardNum < trav.Group.GetNumCards() - 1)
                return GetDistanceFromPointToCursor(p, xDir, yDir, 0, CardNearTopEdge(0));
            if (trav.GroupType == GP_RESERVE && GenCurrent.Vars.ReserveVertical && trav.Group != null)
                return GetDistanceFromPointToCursor(p, xDir, yDir, 0, CardNearTopEdge(0));


            // Default
            return GetDistanceFromPointToCursor(p, xDir, yDir);
        }

        float? GetDistanceFromEmptyGroupToCursor(CardGroup group, sbyte xDir=0, sbyte yDir=0)
        {
            if (group == null)
            {
                Engine.Log.ErrorBadParameters();
                return null;
            }

            return GetDistanceFromPointToCursor(group.GetPos(), xDir, yDir);
        }

        short AdustCardNumForMovingToNewGroup(short groupType, CardGroup group, short cardNum)
        {
            ref GenClass.SelectionRule pur = ref GenCurrent.Vars.SelPickupRule;


            // Now select most fitting card within new group, given this is a movement shift type move for a  multi-group type (only tableau? and reserves for now)
            int numCards = group.GetNumCards();

            // For tableau rules 1 or 2, or reserve rule 2, the cursor lands on the top card and
            // then climbs down the run while it stays in sequence. For example, in 5 cards where
            // the last three form a run, card 2 is chosen.
            if ((groupType == GP_TABLEAU && (pur.TableauRule == GS_ALTERNATE_DOWN || pur.TableauRule == GS_SAME_SUIT_DOWN)) || 
                (groupType == GP_RESERVE && pur.ReserveRule == GS_SAME_SUIT_DOWN))
            {
                cardNum = (short)(numCards - 1);

                // We only target one group rather than cards, adjust card number to topmost in sequence
                if (numCards > 1 && pur.TableauRule != GS_ONE_ONLY)
                {
                    for (short i = (short)(cardNum - 1); i >= 0; i--)
                    {
                        if (!AreCardsInSequenceInGroupForSelectionPickup(groupType, group, i, cardNum))
                            break;

                        cardNum--;
                    }
                }
            }
            else if (groupType == GP_TABLEAU && pur.TableauRule == GS_ONE_ONLY || (groupType == GP_FAN && pur.FanRule == GS_ONE_ONLY) || (groupType == GP_RESERVE && pur.ReserveRule == GS_ONE_ONLY))
            {
                cardNum = (short)(numCards - 1);
            }


            // Uncover card if necessary
            if (cardNum < (numCards - 1) && group.GetCard(cardNum).IsFaceDown() && group.GetTopCard(true).IsFaceUp())
            {
                while (group.GetCard(cardNum).IsFaceDown())
                    cardNum++;
            }

            return cardNum;
        }

        bool AreCardsInSequenceInGroupForSelectionPickup(short groupType, CardGroup group, short cardNum1, short cardNum2)
        {
            // The indices must be distinct and in range. Callers pass the lower index first, and
            // the sequence checks compare card1 against card2 in that order.
            if (group == null || cardNum1 < 0 || cardNum2 < 0 || cardNum1==cardNum2)
            {
                Engine.Log.ErrorBadParameters();
                return false;
            }

            // Check if cards are all included within collection bound
            int numCards = group.GetNumCards();

            if (cardNum1 >= numCards || cardNum2 >= numCards)
            {
                Engine.Log.ErrorBadParameters();
                return false;
            }


            // Stacked groups have no sequences to pick up
            if (group.GetAlignType() == CardGroup.AlignType.Stacked)
            {
                return false;
            }


            // Similar rule params
            ref GenClass.SelectionRule sel = ref GenCurrent.Vars.SelPickupRule;


            // Both cards must../should be face-up
            Card card1 = group.GetCard(cardNum1);
            Card card2 = group.GetCard(cardNum2);

            if (card1.IsFaceDown() || card2.IsFaceDown())
                return false;


            // Depends on group type
            if (groupType == GP_TABLEAU)
            {
                switch (sel.TableauRule)
                {
                    case 0:
                    {
                        // Unlimited in sequence
                        return true;
                    }

                    case 8:
                    {
                        // No cards self movable in the Tableau
                        return false;
                    }

                    case 1:
                    {
                        return AreSuitsAlternateColourAndRanksSequentialDown(card1, card2);
                    }

                    case 2:
                    {
                        return AreSuitsTheSameAndRanksSequentialDown(card1, card2);
                    }

                    case 9:
                    {
                        // As long in sequence
                        return true;
                    }

                    default:
                        Engine.Log.Error("Tableau rule " + sel.TableauRule + " not checked.");
                        return false;
                }
            }

            if (groupType == GP_FAN)
            {
                // In the Three Shuffles and a Draw variant, any pair of face-up fan cards counts
                // as a sequence, so the cursor can walk through the whole fan.
                if (_gciTraverseAllCardsInFans)
                    return true;

                switch (sel.FanRule)
                {
                    case 8:
                        return false;

                    default:
                        Engine.Log.Error("Fan rule " + sel.FanRule + " not checked.");
                        return false;
                }
            }

            if (groupType == GP_RESERVE)
            {
                switch (sel.ReserveRule)
                {
                    case 2:
                        return AreSuitsTheSameAndRanksSequentialDown(card1, card2);

                    case 8:
                        return false;

                    default:
                        Engine.Log.Error("Reserve rule " + sel.ReserveRule + " not checked.");
                        return false;
                }
            }

            Engine.Log.Error("Group type " + groupType + " not checked.");
            return false;
        }

        void MoveCursorToCard(CardGroupFixedCollection coo, short groupType, short groupNum, CardGroup group, int cardNum, int ? endCardNum, bool fromSelectionUpdate = false)
        {
            // If no card or group then group pos or bust!
            Card card = null;
            Vector3 pos;

            if (cardNum >= 0 && group != null)
            {
                card = group.GetCard(cardNum);
                // The cursor aim point starts at the card center, or at the group position when
                // there is no card.
                pos = card.GetActualPos();
            }
            else if (group != null)
                pos = group.GetPos();
            else
            {
                Engine.Log.ErrorBadParameters();
                return;
            }


            // Customise positional aim a bit? Could of course target top corner of card, or point to left of tableau whatever

            if (GenCurrent.Selection.IsEmpty())
            {
                // Aim at exact middle point between cards?
                if (group != null && group._vars.Align != CardGroup.AlignType.Stacked && cardNum >= 0 && cardNum < group.GetNumCards() - 1)
                {
                    if (group._vars.Align == CardGroup.AlignType.VertFromTop)
                    {
                        Card card2 = group.GetCard(cardNum + 1);

                        if (card2 != null)
                            pos.Y = Engine.Math.MidPoint(card2.GetActualPos().Y + _loadCards.CardHeight2, pos.Y + _loadCards.CardHeight2);
                    }

                    if (group._vars.Align == CardGroup.AlignType.HorzSpreadFan1)
                    {
                        Card card2 = group.GetCard(cardNum + 1);

                        if (card != null && card2 != null)
                        {
                            Vector2[] points = card.GetCornerPoints();
                            Vector2[] points2 = card2.GetCornerPoints();

                            if (points != null && points2 != null)
                            {
                                // about 1 / 5
                                Vector2 p1 = Engine.Math.GetPointAlongLine(in points[0], in points[3], 0.2f);
                                Vector2 p2 = Engine.Math.GetPointAlongLine(in points2[0], in points2[3], 0.2f);
                                Vector2 p3 = Engine.Math.GetPointAlongLine(in p1, in p2, 0.5f);

                                Engine.Vector3Extensions.SetXYFrom(ref pos, p3);
                            }
                        }
                    }
                }

                // Aim above final card if replacing existing reserve card in vertical reserves
                if (GenCurrent.Vars.ReserveVertical && groupType == GP_RESERVE && group != null && group.GetNumCards() == 1)
                {
                    // Single-card vertical reserves aim between this card and the next. The last
                    // reserve aims 0.4 of a half card height higher.
                    if (groupNum < GenCurrent.Reserves.NumGroups - 1 && GenCurrent.Reserves[groupNum + 1].GetNumCards() == 1)
                    {
                        pos.Y = Engine.Math.MidPoint(GenCurrent.Reserves[groupNum + 1].GetCard(0).GetActualPos().Y + _loadCards.CardHeight2, pos.Y + _loadCards.CardHeight2);
                    }
                    else if (groupNum == GenCurrent.Reserves.NumGroups - 1)
                        pos.Y += _loadCards.CardHeight2 * 0.4f;
                }
            }
            else if (fromSelectionUpdate)
            {
                // Put cursor in middle of selection always. (centered based on drag on)
                SelectionOffY = _loadCards.CardHeight2 / 2;

                GenCurrent.Selection.CardGroup.SetPosLoosely(CursorPos.X - SelectionOffX, CursorPos.Y - SelectionOffY, GenCurrent.Selection.CardGroup._vars.Pos.Z);
            }
            else if (card != null && cardNum < group.GetNumCards() - 1)
            {
                // Aim at the top card of the group while dragging
                pos = group.GetTopCard(true).GetActualPos();
            }

            // The identity transform is set so the 3D to 2D projection uses no leftover model
            // transform.
            _program._graphics.SetTransformMatrixIdentity();

            Vector2 p2Dv2 = _program._graphics.Convert3DPointTo2D(in pos);

            _program._window.SetCursorPos(in p2Dv2);
        }

        void PlayControllerMoveSound()
        {
        }
        float CardNearLeftEdge(float cardCenterX)
        {
            return cardCenterX - _loadCards.CardWidth2 * 0.8f;
        }

        float CardNearTopEdge(float cardCenterY)
        {
            return cardCenterY + _loadCards.CardHeight2 * 0.8f;
        }

        // CARDS OUTLINE SELECTION ROUTINE

        public bool RefreshCardOutlineIfOn(bool fromSelectionUpdate = false)
        {
            return false;
        }

        void CardsOutlineSelectionAboutToStart()
        {
        }

        void CardsOutlineSelectionCancelled()
        {
        }


        public void ClearCardsOutline()
        {
        }

        public bool IsCardsOutlineOn()
        {
            return false;
        }

        public bool DoesCurGameUseTapForQuickMove()
        {
            if (CurrentGame == GG_ACES_UP)
                return false;

            if (CurrentGame == GG_BARONESS)
                return false;

            return true;
        }

        public short QuickMove(short gotPlace, short gotNum, out bool didFastQuickMove)
        {
            didFastQuickMove = false;


            // Must have no selection for quick picking up.
            if (GenCurrent.Selection.CardGroup._vars.NumCards != 0)
                return 0;

            didFastQuickMove = true;


            // Check just get where we go, or, move is done
            short status = DoQuickMoveCheck(true, gotPlace, gotNum);

            // A zero or negative status means nothing moved. That counts as an unused quick move,
            // not a left-button one.
            if (status <= 0)
            {
                // Track unused move
                DoNoQuickMoveDoneCheck(false);
                return 0;
            }

            return status;
        }

        public bool DoNoQuickMoveDoneCheck(bool fromLeftButton)
        {
            sbyte sIndex;

            if (fromLeftButton)
                sIndex = 0;
            else 
                sIndex = 1;

            // Just don't track move if 
            // - not selecting anything
            // - from ACES UP etc
            // - from fan or something, not a tappable quick move
            if (GetSelPlace(sIndex) <= 0)
                return false;

            // We don't count from foundation
            if (GetSelPlace(sIndex) == GP_DECK)
                return false;

            // If quick moving card from tableau or wherever to foundation - should be nothing being moved!
            if (GetSelNumCards(sIndex) <= 0)
                return false;

            // Track in number, 
            GenCurrent.Vars.NumUnusedMoves++;

            UnusedQuickMoveOccurred();

            return true;
        }

        void UnusedQuickMoveOccurred()
        {
            // Only one warning is shown at a time. No warning appears during tutorials, when the
            // user has turned it off, or when the score system gives unused moves no penalty.
            if (_scoreWarningPopup != null)
                return;

            if (_game.GetTutorials().AreOn())
                return;


            // Check show setting
            if (!_game.GetUserOptions().Misc.ShowScoreReductionWarning)
                return;


            // No warning when the score system does not penalise unused moves
            if (_game.GetScores().GetScoreSystemForCurrentGame().NoMoveMult == 0)
            {
                _lastUQMTime = null;
                return;
            }


            // The first unused move, or one more than 10 seconds after the window started, begins
            // a new window and resets the count. The window start is not moved by later moves.
            if (_lastUQMTime == null || (DateTime.Now - _lastUQMTime) >= TimeSpan.FromSeconds(10))
            {
                _lastUQMTime = DateTime.Now;
                _numRecentUQMs = 0;
                return;
            }

            _numRecentUQMs++;

            // The counter starts at zero on the window's first move, so the warning appears on the
            // fifth unused move within 10 seconds of that first one.
            if (_numRecentUQMs < 4)
                return;

            // Warn about score reductions for a few seconds
            string ss = Engine.Languages.LSE("Scores_ReductionWarning", "WARNING - SCORE REDUCTION!")?.Text;

            _scoreWarningPopup = new Engine.Popup(_program, _game.GetFont(), null, ss, Engine.Popup.Placement.NearBottomCenter, 0.75f);
            // The popup lasts 5 seconds and is removed early when the game ends. See
            // UnusedQuickMoveTick.
            _scoreWarningPopupTime = DateTime.Now.AddSeconds(5);
        }

        void UnusedQuickMoveTick()
        {
            if (_scoreWarningPopup == null)
                return;

            if (DateTime.Now >= _scoreWarningPopupTime || GenCurrent.GameOver)
                RemoveAnyUnusedQuickMovePopup();
        }

        public void RemoveAnyUnusedQuickMovePopup()
        {
            if (_scoreWarningPopup == null)
                return;

            _scoreWarningPopup.Hide();
            _scoreWarningPopup = null;
            _scoreWarningPopupTime = null;

            // Removing the popup also resets the count and the window, so a new warning needs a
            // fresh run of unused moves.
            _numRecentUQMs = 0;
            _lastUQMTime = null;
        }

        public void Gen_SetFastVars(ref QMC_FastVars fastVars, CardGroup toGroup, short toWhere, short toGroupNum)
        {
            fastVars.ToGroup = toGroup;
            fastVars.ToWhere = toWhere;
            fastVars.ToGroupNum = toGroupNum;
        }

        public void Gen_SetSlowVars(ref QMC_SlowVars slowVars, CardGroup cg, short atGroup, short atNum)
        {
            slowVars.AtCg = cg;
            slowVars.AtGroup = atGroup;
            slowVars.AtNum = atNum;
        }
    }
}

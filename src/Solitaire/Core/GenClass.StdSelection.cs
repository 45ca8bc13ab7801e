/*
 * Runs drag-and-drop of cards between the piles of the table. StdSelectionPickup checks a click on
 * a pile against the pickup rule for that pile type and lifts the run from the clicked card to the
 * top of the pile into GenCurrent.Selection. StdSelectionDrop then tests the held run against the
 * drop rule of the target pile and either moves it there or gives it back with UndoSelection. Both
 * methods read SelectedPlace, a group-type base plus a group index, and share
 * GenCurrent.Selection: PickedUp records where the run came from, and the selection CardGroup
 * holds the lifted cards between the two calls. With a nonzero checkOnly they only test, and a
 * drop check of 2 works from the PickedUp left by a pickup check while the selection group is
 * still empty, so the pickup check must run first. AreCardsInSequence applies the pairwise
 * sequence rules used by drops, and CheckGameOver reports whether every foundation is full.
 */
using CardsCore;
using Microsoft.Xna.Framework;

namespace Solitaire.Core
{
    public partial class GenClass
    {

        // Select for 3D.
        //

        public bool StdSelectionPickup(sbyte button, bool down, sbyte checkOnly, short fromWhere)
        {

            // Returns false for every refusal. True means the click was handled, which covers a
            // completed pickup and also a real pickup that a rule refused, in which case nothing
            // is lifted. With checkOnly nonzero no card moves and the result says whether the run
            // may be lifted, while PickedUp is left filled for a following drop check.
            if(IgnoreSelectionPickup)
            {
                // When IgnoreSelectionPickup is set the pickup is refused before PickedUp is
                // reset, so the details from the previous call stay in place.
                return false;
            }

            // NOTE: 'button' shouldn't actually be needed as it's in 3D.

            ref var pickupRule = ref GenCurrent.Vars.SelPickupRule;

            // Clear last pick up proc.

            GenCurrent.Selection.PickedUp = new SelectionPickedUpDetails();
            // PickedUp is reset before any of the refusals below, so a refused pickup leaves only
            // the reset details behind for a later StdSelectionDrop hint check.
            ref SelectionPickedUpDetails pickedUp = ref GenCurrent.Selection.PickedUp;

            // Check selection not already in progress..

            if(GenCurrent.Selection.CardGroup._vars.NumCards > 0)
            {
                // Cards still in the selection group mean a run is already being held, and lifting
                // a second one would overwrite it.
                return false;
            }

            // Check mouse down and started (a double-up can reach here with it false).

            if(!down)
            {
                return false;
            }

            // Check click is where card moving from.

            if(SelectedPlace < 0)
            {
                // A negative SelectedPlace is treated as no pile under the pointer.
                return false;
            }

            // No place to pick up from.

            if(fromWhere == 0)
            {
                return false;
            }

            // Initial checks to get the card group need to be split
            // up by type and only by type.

            CardGroup CGclicked = null;

            // Load rule.

            int theRuleNumber;

            // fromWhere gives only the group type, while SelectedPlace also carries the index
            // inside that type. Each type has its own entry in SelPickupRule, and an unknown type
            // is logged and refused.
            switch(fromWhere)
            {
                case GP_CELL:
                    theRuleNumber = pickupRule.CellRule;
                    break;
                case GP_FOUNDATION:
                    theRuleNumber = pickupRule.FoundationRule;
                    break;
                case GP_TABLEAU:
                    theRuleNumber = pickupRule.TableauRule;
                    break;
                case GP_FAN:
                    theRuleNumber = pickupRule.FanRule;
                    break;
                case GP_DECK:
                    theRuleNumber = pickupRule.DeckRule;
                    break;
                case GP_WASTE:
                    theRuleNumber = pickupRule.WasteRule;
                    break;
                case GP_RESERVE:
                    theRuleNumber = pickupRule.ReserveRule;
                    break;
                default:
                    Engine.Log.Error("Selection pickup not implemented [" + fromWhere + "]");
                    return false;
            }

            // Check card is allowed to be picked up.

            if(theRuleNumber == GS_DISABLE)
            {
                // A disabled source rule refuses the pickup in check mode and real mode alike.
                return false;
            }

            // Get info depending on group type.

            if(fromWhere == GP_TABLEAU)
            {

                // Get number of tableau we are dragging from.

                short GroupNum = (short)(SelectedPlace - GP_TABLEAU);
                // Example: SelectedPlace of GP_TABLEAU + 3 gives GroupNum 3. A result below zero
                // or past the last tableau means the place is not a tableau, and the pickup is
                // refused.
                if(GroupNum < 0 || GroupNum >= GenCurrent.Tableaus.NumGroups)
                {
                    return false;
                }

                // Get number of cards to be dragged.

                if(SelectedCardNum < 0)
                {
                    // SelectedCardNum is the index of the clicked card inside the pile, and a
                    // negative value means no card was hit.
                    return false;
                }
                pickedUp.FromGroupNum = GroupNum;
                CGclicked = GenCurrent.Tableaus[GroupNum];
                pickedUp.StartIndex = SelectedCardNum;
                pickedUp.EndIndex = CGclicked._vars.NumCards;
                // The run always reaches the top of the pile. Example: with 7 cards and a click on
                // index 4, StartIndex is 4, EndIndex is 7 and NumCards is 3.
                pickedUp.NumCards = (short)(pickedUp.EndIndex - pickedUp.StartIndex);

                // Check card exists.

                if(!CGclicked.DoesCardExist(pickedUp.StartIndex) || !CGclicked.GetCard(pickedUp.StartIndex)._faceUp)
                {
                    // The clicked card must exist and be face up. Cards above it are not checked
                    // for facing here; the loop below checks them only for sequence.
                    return false;
                }

                // Option to treat stacked tableaus as a whole card, so they can all be moved.

                if(GenCurrent.Vars.SelectionSelectsEntireTableauStack)
                {
                    // With this option a Stacked tableau is lifted whole from index 0, wherever it
                    // was clicked. Example: 5 stacked cards clicked at index 3 give StartIndex 0,
                    // EndIndex 5 and NumCards 5. The setup further down repeats this test to give
                    // the selection Stacked alignment.
                    if(GenCurrent.Tableaus[GroupNum]._vars.Align == CardGroup.AlignType.Stacked)
                    {
                        pickedUp.StartIndex = 0;
                        pickedUp.NumCards = (short)(pickedUp.EndIndex - pickedUp.StartIndex);
                    }
                }
            }
            else if(fromWhere == GP_FAN)
            {

                // Get number of fan we are dragging from.

                short GroupNum = (short)(SelectedPlace - GP_FAN);
                // Fans use the same index arithmetic and face-up check as tableaus, but they have
                // no whole-stack option.
                if(GroupNum < 0 || GroupNum >= GenCurrent.Fans.NumGroups)
                {
                    return false;
                }

                // Get number of cards to be dragged.

                if(SelectedCardNum < 0)
                {
                    return false;
                }
                pickedUp.FromGroupNum = GroupNum;
                CGclicked = GenCurrent.Fans[GroupNum];
                pickedUp.StartIndex = SelectedCardNum;
                pickedUp.EndIndex = CGclicked._vars.NumCards;
                pickedUp.NumCards = (short)(pickedUp.EndIndex - pickedUp.StartIndex);

                // Check card exists.

                if(!CGclicked.DoesCardExist(pickedUp.StartIndex) ||
                    !CGclicked.GetCard(pickedUp.StartIndex)._faceUp)
                {
                    return false;
                }
            }
            else if(fromWhere == GP_CELL)
            {

                // Get number of cell we are dragging from.

                short GroupNum = (short)(SelectedPlace - GP_CELL);
                // Cells do not use SelectedCardNum, because the whole cell is taken.
                if(GroupNum < 0 || GroupNum >= GenCurrent.Cells.NumGroups)
                {
                    return false;
                }
                pickedUp.FromGroupNum = GroupNum;
                CGclicked = GenCurrent.Cells[GroupNum];
                pickedUp.StartIndex = 0;
                pickedUp.EndIndex = 1;
                // A cell is read as a single slot: EndIndex is fixed at 1 while NumCards takes the
                // cell's count. An empty cell therefore gives NumCards 0, which the count check
                // below refuses.
                pickedUp.NumCards = CGclicked._vars.NumCards;
            }
            else if(fromWhere == GP_FOUNDATION)
            {

                // Get number of foundation we are dragging from.

                short GroupNum = (short)(SelectedPlace - GP_FOUNDATION);
                // Example: SelectedPlace of GP_FOUNDATION + 2 gives foundation 2.
                if(GroupNum < 0 || GroupNum >= GenCurrent.Foundations.NumGroups)
                {
                    return false;
                }
                pickedUp.FromGroupNum = GroupNum;
                CGclicked = GenCurrent.Foundations[GroupNum];
                if(CGclicked._vars.NumCards < 1)
                {
                    return false;
                }
                // Only the top card of a foundation can be lifted. Example: with 9 cards,
                // StartIndex is 8, EndIndex is 9 and NumCards is 1.
                pickedUp.StartIndex = (short)(CGclicked._vars.NumCards - 1);
                pickedUp.EndIndex = CGclicked._vars.NumCards;
                pickedUp.NumCards = 1;
            }
            else if(fromWhere == GP_WASTE)
            {
                // Waste and deck are single groups, so SelectedPlace must equal the base exactly
                // and FromGroupNum is 0.
                if(SelectedPlace != GP_WASTE)
                {
                    return false;
                }
                pickedUp.FromGroupNum = 0;
                CGclicked = GenCurrent.Waste;
                if(CGclicked._vars.NumCards < 1)
                {
                    return false;
                }
                pickedUp.StartIndex = (short)(CGclicked._vars.NumCards - 1);
                pickedUp.EndIndex = CGclicked._vars.NumCards;
                pickedUp.NumCards = 1;
            }
            else if(fromWhere == GP_DECK)
            {
                // As with the waste, only the top card of the deck can be lifted, whichever card
                // index was clicked.
                if(SelectedPlace != GP_DECK)
                {
                    return false;
                }
                pickedUp.FromGroupNum = 0;
                CGclicked = GenCurrent.Deck;
                if(CGclicked._vars.NumCards < 1)
                {
                    return false;
                }
                pickedUp.StartIndex = (short)(CGclicked._vars.NumCards - 1);
                pickedUp.EndIndex = CGclicked._vars.NumCards;
                pickedUp.NumCards = 1;
            }
            else if(fromWhere == GP_RESERVE)
            {

                // Reserves take the run from the clicked index to the top, like tableaus, but the
                // clicked card is not checked for being face up.
                short GroupNum = (short)(SelectedPlace - GP_RESERVE);
                if(GroupNum < 0 || GroupNum >= GenCurrent.Reserves.NumGroups)
                {
                    return false;
                }
                // Get number of reserve cards to be dragged.

                if(SelectedCardNum < 0)
                {
                    return false;
                }
                pickedUp.FromGroupNum = GroupNum;
                CGclicked = GenCurrent.Reserves[GroupNum];
                if(CGclicked._vars.NumCards < 1)
                {
                    return false;
                }
                // Example: a reserve of 4 cards clicked at index 1 gives NumCards 3. A click index
                // of 4 or more gives 0 or less, which is refused below.
                pickedUp.StartIndex = SelectedCardNum;
                pickedUp.EndIndex = CGclicked._vars.NumCards;
                pickedUp.NumCards = (short)(pickedUp.EndIndex - pickedUp.StartIndex);
            }

            // Refuses the pickup if none of the branches above set the source group.
            if(CGclicked == null)
            {
                return false;
            }

            // A click index at or past the top of the pile gives a count of zero or less, and so
            // does an empty cell.
            if(pickedUp.NumCards <= 0)
            {
                return false;
            }

            // FromGroupSet holds the group type. Together with FromGroupNum it lets
            // StdSelectionDrop find the source pile again during a checkOnly 2 hint check.
            pickedUp.FromGroupSet = fromWhere;

            // A one-card-only source refuses runs of more than one card. In check mode that gives
            // false. Otherwise the method returns true with the selection group still empty, so
            // nothing is lifted and PickedUp keeps only the source details.
            if(theRuleNumber == GS_ONE_ONLY && pickedUp.NumCards > 1)
            {
                if(checkOnly != 0)
                {
                    return false;
                }
                return true;
            }

            // Check last card in selection exists.

            if(!CGclicked.DoesCardExist(pickedUp.StartIndex))
            {
                // StartIndex was already checked for tableaus and fans; this covers the other pile
                // types before the card is read.
                Engine.Log.Error("First card in selection does not exist.");
                return false;
            }

            // Copy the suit and rank from the last card as we're going to work
            // through the other cards in the selection to check their suits and
            // ranks work.

            GetCardSuitAndRank(CGclicked.GetCard(pickedUp.StartIndex), GenCurrent.Vars.AcesHigh,
                out Cards.Suit theLastSuitNum, out Cards.Rank theLastRankNum);

            // Set pickup func to okay by default.

            bool theCanPickupFunc = true;

            // Foundation drop custom func.

            if(theRuleNumber == GS_FOUNDATION_CUSTOM && GenProc.FoundationCustomRuleFunc != null)
            {
                // The suit and rank read above come from the bottom card of the run, at
                // StartIndex, and are the base that each later card is compared with. The
                // foundation custom function gets SelectedPlace twice and false, and its answer
                // replaces the default true. The loop below has no case for this rule, so only the
                // custom function decides.
                theCanPickupFunc = GenProc.FoundationCustomRuleFunc(SelectedPlace, SelectedPlace, false,
                    theLastSuitNum, theLastRankNum, checkOnly);
            }

            // Pickup and drop custom func.

            if(theRuleNumber == GS_RULE_CUSTOM && pickedUp.NumCards == 1 && GenProc.PickupAndDropCustomRuleFunc != null)
            {
                // For a custom rule with a single card, the function is asked once with null for
                // the second card. Longer runs skip this call and are judged pair by pair in the
                // loop instead.
                theCanPickupFunc = GenProc.PickupAndDropCustomRuleFunc(SelectedPlace, false,
                    theLastSuitNum, theLastRankNum, null, null, checkOnly);
            }

            // Go through selected cards to make sure all valid.

            int theType = -1;

            // Walks each card above the base and compares it with the card before it. On the first
            // bad pair a rule case sets theCanPickupFunc to false and i to EndIndex, and the ++i
            // then takes i past EndIndex, ending the loop. Rules with no case here, such as
            // GS_NO_RULE or the foundation rules, accept the run in any order.
            for(short i = (short)(pickedUp.StartIndex + 1); i < pickedUp.EndIndex; ++i)
            {

                // Check card exists.

                if(!CGclicked.DoesCardExist(i))
                {
                    // A missing card inside the run aborts the pickup at once. A sequence failure,
                    // by contrast, only clears theCanPickupFunc.
                    Engine.Log.Error("Card " + i + " in selection does not exist.");
                    return false;
                }

                // Copy this suit and rank for check.

                GetCardSuitAndRank(CGclicked.GetCard(i), GenCurrent.Vars.AcesHigh,
                    out Cards.Suit theThisSuitNum, out Cards.Rank theThisRankNum);

                // Switch based on rule number.

                switch(theRuleNumber)
                {
                    // Example: for ranks 9, 8, 7 the helpers are asked about the pair (9, 8) and
                    // then (8, 7), never (9, 7), because each accepted card becomes the new base.
                    case GS_ALTERNATE_DOWN:

                        // Down, alternate colour.

                        if(AreRanksSequentialDown(theLastRankNum, theThisRankNum) &&
                            !AreSuitsSameColour(theLastSuitNum, theThisSuitNum))
                        {
                            // Moving the base forward is what makes every rule a check of
                            // neighbouring pairs along the run.
                            theLastSuitNum = theThisSuitNum;
                            theLastRankNum = theThisRankNum;
                        }
                        else
                        {
                            theCanPickupFunc = false;
                            // Setting i to EndIndex stops the walk after the first bad pair.
                            i = pickedUp.EndIndex;
                        }
                        break;

                    case GS_SAME_SUIT_DOWN:

                        // Down, in suit.

                        if(AreRanksSequentialDown(theLastRankNum, theThisRankNum) && theLastSuitNum == theThisSuitNum)
                        {
                            theLastSuitNum = theThisSuitNum;
                            theLastRankNum = theThisRankNum;
                        }
                        else
                        {
                            theCanPickupFunc = false;
                            i = pickedUp.EndIndex;
                        }
                        break;

                    // Steps up and steps down may be mixed within one run, each pair being tested
                    // on its own. The suit must match in either direction.
                    case GS_SAME_SUIT_UP_DOWN:

                        // Up or down, in suit.

                        if(AreRanksSequentialDown(theLastRankNum, theThisRankNum) ||
                            AreRanksSequentialUp(theLastRankNum, theThisRankNum))
                        {
                            if(theLastSuitNum == theThisSuitNum)
                            {
                                theLastSuitNum = theThisSuitNum;
                                theLastRankNum = theThisRankNum;
                            }
                            else
                            {
                                theCanPickupFunc = false;
                                i = pickedUp.EndIndex;
                            }
                        }
                        else
                        {
                            theCanPickupFunc = false;
                            i = pickedUp.EndIndex;
                        }
                        break;

                    case GS_SAME_COLOUR_DOWN:

                        // Down, same colour.

                        if(AreRanksSequentialDown(theLastRankNum, theThisRankNum) &&
                            AreSuitsSameColour(theLastSuitNum, theThisSuitNum))
                        {
                            theLastSuitNum = theThisSuitNum;
                            theLastRankNum = theThisRankNum;
                        }
                        else
                        {
                            theCanPickupFunc = false;
                            i = pickedUp.EndIndex;
                        }
                        break;

                    case GS_DIFFERENT_SUIT_DOWN:

                        // Down, different suit.

                        if(AreRanksSequentialDown(theLastRankNum, theThisRankNum) &&
                            theLastSuitNum != theThisSuitNum)
                        {
                            theLastSuitNum = theThisSuitNum;
                            theLastRankNum = theThisRankNum;
                        }
                        else
                        {
                            theCanPickupFunc = false;
                            i = pickedUp.EndIndex;
                        }
                        break;

                    case GS_ANY_SUIT_DOWN:

                        // Down, any suit.

                        if(AreRanksSequentialDown(theLastRankNum, theThisRankNum))
                        {
                            theLastSuitNum = theThisSuitNum;
                            theLastRankNum = theThisRankNum;
                        }
                        else
                        {
                            theCanPickupFunc = false;
                            i = pickedUp.EndIndex;
                        }
                        break;

                    case GS_ANY_SUIT_UP_OR_DOWN:

                        // Up or down, any suit.

                        if(AreRanksSequentialUp(theLastRankNum, theThisRankNum) ||
                            AreRanksSequentialDown(theLastRankNum, theThisRankNum))
                        {
                            theLastSuitNum = theThisSuitNum;
                            theLastRankNum = theThisRankNum;
                        }
                        else
                        {
                            theCanPickupFunc = false;
                            i = pickedUp.EndIndex;
                        }
                        break;

                    case GS_SAME_SUIT_DOWN_XOR_SAME_RANK:

                        // theType stays -1 until the first pair decides it. A value of 0 locks the
                        // rest of the run to same-suit descending, and 1 locks it to equal ranks.
                        // Example: for three fives the first pair sets 1, so every later card must
                        // also be a five. In a run locked to 0, a later card of equal rank fails
                        // because the same-rank test is skipped.
                        if(theType == -1 || theType == 0)
                        {

                            // First try down sequencing.

                            if(AreRanksSequentialDown(theLastRankNum, theThisRankNum) &&
                                theLastSuitNum == theThisSuitNum)
                            {

                                // It worked, save details.

                                theLastSuitNum = theThisSuitNum;
                                theLastRankNum = theThisRankNum;

                                // The rest of this selection must use this type now.

                                theType = 0;

                                // Next loop.

                                continue;
                            }
                        }

                        // Reached when the descending test failed, or when the run is locked to
                        // type 1.
                        if(theType == -1 || theType == 1)
                        {

                            // Try same rank.

                            if(theLastRankNum == theThisRankNum)
                            {

                                // It worked, save details.

                                theLastSuitNum = theThisSuitNum;
                                theLastRankNum = theThisRankNum;

                                // The rest of this selection must use this type now.

                                theType = 1;

                                // Next loop.

                                continue;
                            }
                        }

                        // Reached when no type matched this pair, or when the locked type failed
                        // for it.
                        theCanPickupFunc = false;
                        i = pickedUp.EndIndex;

                        break;

                    case GS_RULE_CUSTOM:

                        // The custom pickup func decides if this card's suit/rank is allowed.

                        if(GenProc.PickupAndDropCustomRuleFunc != null)
                        {
                            // Each pair goes to the custom function with drop set to false, along
                            // with the last and this suit and rank, and any refusal ends the walk.
                            // With no function set, this case accepts every pair.
                            if(GenProc.PickupAndDropCustomRuleFunc(SelectedPlace, false,
                                theLastSuitNum, theLastRankNum, theThisSuitNum, theThisRankNum, checkOnly))
                            {
                                theLastSuitNum = theThisSuitNum;
                                theLastRankNum = theThisRankNum;
                            }
                            else
                            {
                                theCanPickupFunc = false;
                                i = pickedUp.EndIndex;
                            }
                        }
                        break;
                }
            }

            // FromPlace keeps the full SelectedPlace, type base plus index. The drop hint check
            // later passes it as the origin to custom rules and to the reserve test.
            pickedUp.FromPlace = SelectedPlace;

            // Make list of all cards from their (tiny) cards.

            pickedUp.TinyCards = new Card.Tiny[pickedUp.EndIndex - pickedUp.StartIndex];
            for(short i = pickedUp.StartIndex; i < pickedUp.EndIndex; ++i)
            {
                // Index i is shifted by StartIndex so that TinyCards starts at 0. Example:
                // StartIndex 4 and EndIndex 7 fill TinyCards[0] to [2] from cards 4, 5 and 6.
                pickedUp.TinyCards[i - pickedUp.StartIndex] = Cards.SetCardTinyFromCard(CGclicked.GetCard(i));
            }

            // If just doing a check...

            if(checkOnly != 0)
            {
                // Check mode ends here with PickedUp and TinyCards filled but no card moved.
                return theCanPickupFunc;
            }

            // Copy selection into selection card group if ok.

            if(!theCanPickupFunc)
            {
                // A real pickup refused by its rule still returns true, so the click counts as
                // handled even though nothing was lifted.
                return true;
            }

            // Make sure can set up selection now - we'll hide the cards in the tableau if so.

            SaveBeforeSelection(CGclicked);

            // Set up selection card group.

            CardGroup.AlignType AlignType = CardGroup.AlignType.VertFromTop;

            // Entire stack is in selected card group, so it appears above the tableaus.

            if(GenCurrent.Vars.SelectionSelectsEntireTableauStack)
            {
                // SaveBeforeSelection is called before any card leaves the source group. Here the
                // tableau range and Stacked tests from above are repeated against SelectedPlace,
                // because only a whole-stack pickup from a Stacked tableau keeps that alignment;
                // every other selection is laid out VertFromTop.
                if(SelectedPlace >= GP_TABLEAU && SelectedPlace < GP_TABLEAU + GenCurrent.Tableaus.NumGroups)
                {
                    if(GenCurrent.Tableaus[SelectedPlace - GP_TABLEAU]._vars.Align == CardGroup.AlignType.Stacked)
                    {
                        AlignType = CardGroup.AlignType.Stacked;
                    }
                }
            }

            var sel = GenCurrent.Selection;

            // Initially the selection occupies the same screen position as the card(s) being moved.
            // But the Selection_DoOfs function will update its screen position to match the pointer's exactly.

            sel.CardGroup.Setup(_cardsClass, "Sel", pickedUp.NumCards, pickedUp.NumCards, true, true, CursorPos.X - SelectionOffX,
                CursorPos.Y - SelectionOffY, SelZPos, true, AlignType, 0, 0, CardsYGap, 0, CardsBackYGap, false, 801, 0);

            // The selection group is sized for exactly NumCards cards and placed at the cursor
            // minus the selection offsets. FromWhere stores SelectedPlace, which a real drop later
            // passes to custom rules as the origin.
            sel.FromWhere = SelectedPlace;

            // Copy cards.

            for(short i = pickedUp.StartIndex; i < pickedUp.EndIndex; ++i)
            {
                Card CDto = sel.CardGroup.GetCard(i - pickedUp.StartIndex);
                Card CDfrom = CGclicked.GetCard(i);
                // Cards are copied in order, so selection index 0 is the bottom card of the run,
                // from StartIndex. StdSelectionDrop reads index 0 as the card that must fit the
                // target, and each copy is forced face up.
                Cards.CopyCard(CDto, in CDfrom, false, true);
                sel.CardGroup.GetCard(i - pickedUp.StartIndex)._faceUp = true;
            }

            // Update vars so things appear faster.

            sel.CardGroup.UpdateVars(true);

            // Remove selected cards from original pile.

            CGclicked._vars.NumCards -= pickedUp.NumCards;
            // Reducing the source count removes the lifted cards, because the run always ends at
            // the top of the source pile. The source is then refreshed before CheckOk and the
            // SelectionStarted callback run.
            CGclicked.UpdateVars(true);
            CheckOk();

            // Call player callback.

            SelectionStarted();

            // The run now sits in the selection group until a drop moves it or UndoSelection is
            // called.
            return true;
        }

        // Drop the selected card(s) onto A CARD GROUP (card number is not important).
        //

        public sbyte StdSelectionDrop(int button, bool down, sbyte checkOnly, int toWhere, bool fromInternal = false)
        {

            // Check for doing drag & drop, so was down.

            if(down)
            {
                // Results: 0 means nothing was done or a check failed. 1 means a real drop was
                // refused and undone, or, in check mode, that the drop would work. 2 means the
                // cards were moved. A real drop with no droppable card under the pointer is undone
                // but returns 0. Mouse-down events are ignored because drops happen on release.
                return 0;
            }

            // Work out dropping type (a checkOnly of 2 is a quick move hint check).

            if(toWhere == 0 || checkOnly != 2 && GenCurrent.Selection.CardGroup._vars.NumCards <= 0)
            {
                // The selection check stops a drop with no card selected.

                return 0;
            }

            // In the test above, && binds tighter than ||, so a zero toWhere always fails while
            // the empty-selection refusal does not apply to checkOnly 2. A checkOnly of 2 tests a
            // possible move while nothing is held, so PickedUp from a pickup check must name a
            // source group type and a positive count.
            if(checkOnly == 2)
            {

                // Check for selection not current in progress, or no card selected.

                if(GenCurrent.Selection.PickedUp.FromGroupSet <= 0 || GenCurrent.Selection.PickedUp.NumCards <= 0)
                {
                    return 0;
                }

                // A hint check describes the run from PickedUp and the source pile rather than
                // from the selection group, so a held run at this point is logged and refused.
                if(GenCurrent.Selection.CardGroup._vars.NumCards > 0)
                {
                    Engine.Log.Error("Selection should be empty.");
                    return 0;
                }
            }

            // Only a real pointer drop retargets SelectedPlace. Internal calls, quick moves and
            // drops made while an animation plays keep the SelectedPlace they were given.
            if(checkOnly == 0)
            {

                // Process drag & drop.

                if(!fromInternal)
                {
                    if(DoingQuickMove == 0)
                    {
                        if(!_game.GetAnimPlayer().IsPlaying())
                        {

                            // Fetch card we dropped over the closest to the cursor (if the game has sent us a valid one).
                            // Drops will fail, especially for stacks, if the CLOSEST card won't allow the drop, even if another card in the drop rectangle would
                            // have allowed it!

                            if(ClosestDroppableCard >= 0)
                            {

                                // We have a card dropped onto - drop on that.

                                GenPlayableCard droppableCard = DroppableCards[ClosestDroppableCard];

                                // The target place is rebuilt as group type plus group number, the
                                // same encoding that the range checks below subtract from.
                                SelectedPlace = (short) (droppableCard.GroupType + droppableCard.GroupNum);
                            }
                            else
                            {

                                // Otherwise drop failed.

                                UndoSelection();
                                // With no droppable card the held run is given back at once, and 0
                                // is returned instead of the 1 used for other refused real drops.
                                return 0;
                            }
                        }
                    }
                }
            }

            ref var putdownRule = ref GenCurrent.Vars.SelDropRule;

            // Work out what to do.

            CardGroup toGroup = null;

            short theRuleNumber;

            // toWhere again gives only the group type. Each type has its own entry in SelDropRule,
            // and unknown types are logged and refused.
            switch(toWhere)
            {
                case GP_CELL:
                    theRuleNumber = putdownRule.CellRule;
                    break;
                case GP_FOUNDATION:
                    theRuleNumber = putdownRule.FoundationRule;
                    break;
                case GP_TABLEAU:
                    theRuleNumber = putdownRule.TableauRule;
                    break;
                case GP_FAN:
                    theRuleNumber = putdownRule.FanRule;
                    break;
                case GP_RESERVE:
                    theRuleNumber = putdownRule.ReserveRule;
                    break;
                case GP_WASTE:
                    theRuleNumber = putdownRule.WasteRule;
                    break;
                case GP_DECK:
                    theRuleNumber = putdownRule.DeckRule;
                    break;
                default:
                    Engine.Log.Error("Selection drop not implemented [" + toWhere + "]");
                    return 0;
            }

            // Check where dropping to.

            if(theRuleNumber == GS_DISABLE)
            {
                // A disabled target returns 0 before any UndoSelection step is taken.
                return 0;
            }

            int theDropNumCards;
            // Foundation never given suit/rank straight away.
            Cards.Suit theDropSuitNum;
            Cards.Rank theDropRankNum;
            short theDropFromSet;

            if(checkOnly != 2)
            {
                // For a held run, the moving card is selection index 0, the bottom of the run, and
                // its origin is Selection.FromWhere. theDropNumCards counts the whole run and is
                // used later by the cell, foundation, one-only and capacity tests.
                theDropNumCards = GenCurrent.Selection.CardGroup._vars.NumCards;
                GetCardSuitAndRank(
                    GenCurrent.Selection.CardGroup.GetCard(0),
                    GenCurrent.Vars.AcesHigh,
                    out theDropSuitNum,
                    out theDropRankNum);
                theDropFromSet = GenCurrent.Selection.FromWhere;
            }
            else
            {
                theDropNumCards = GenCurrent.Selection.PickedUp.NumCards;

                // In a hint check the source pile is found again from the group type and number in
                // PickedUp, and the bottom card is read at StartIndex.
                CardGroup cg = GetCardGroupFromSetAndNum(GenCurrent.Selection.PickedUp.FromGroupSet, GenCurrent.Selection.PickedUp.FromGroupNum);

                if(cg == null)
                {
                    return 0;
                }

                Card cardfirst = cg.GetCard(GenCurrent.Selection.PickedUp.StartIndex, true);

                if(cardfirst == null)
                {
                    return 0;
                }

                theDropSuitNum = cardfirst._suit;
                theDropRankNum = cardfirst._rank;

                // This branch reads _rank directly, so an ace stored as AceLow is raised to
                // AceHigh here when aces are high.
                if(theDropRankNum == Cards.Rank.AceLow && GenCurrent.Vars.AcesHigh)
                {
                    theDropRankNum = Cards.Rank.AceHigh;
                }

                // FromPlace is the type-plus-index place saved by the pickup check.
                theDropFromSet = GenCurrent.Selection.PickedUp.FromPlace;
            }

            // Load rule for drop.

            Cards.Suit theDestSuitNum = Cards.Suit.Unset;
            // Unset stays in these fields when the target is empty. The test after the type
            // branches uses it to spot an occupied pile that gave no top card.
            Cards.Rank theDestRankNum = Cards.Rank.Unset;

            // Set to allow drop if found rule to decide it should work.

            bool theDropWorks = false;

            // Default drop type flags. Could make into flags if need to.

            bool isNoCards = false;

            // Check where dropping onto cards.

            if(toWhere == GP_TABLEAU)
            {
                int GroupNum = SelectedPlace - GP_TABLEAU;
                if(GroupNum < 0 || GroupNum >= GenCurrent.Tableaus.NumGroups)
                {
                    return 0;
                }
                toGroup = GenCurrent.Tableaus[GroupNum];
                // The top card of the destination, at index NumCards - 1, is what the bottom card
                // of the run must follow. Example: a tableau of 6 cards is compared against card
                // 5.
                if(toGroup._vars.NumCards <= 0)
                {
                    isNoCards = true;
                }
                else
                {
                    GetCardSuitAndRank(
                        toGroup.GetCard(toGroup._vars.NumCards - 1),
                        GenCurrent.Vars.AcesHigh,
                        out theDestSuitNum,
                        out theDestRankNum);
                }
            }
            else if(toWhere == GP_FAN)
            {
                // Fans are handled like tableaus and compared against their top card.
                int GroupNum = SelectedPlace - GP_FAN;
                if(GroupNum < 0 || GroupNum >= GenCurrent.Fans.NumGroups)
                {
                    return 0;
                }
                toGroup = GenCurrent.Fans[GroupNum];
                if(toGroup._vars.NumCards <= 0)
                {
                    isNoCards = true;
                }
                else
                {
                    GetCardSuitAndRank(
                    toGroup.GetCard(toGroup._vars.NumCards - 1),
                    GenCurrent.Vars.AcesHigh,
                    out theDestSuitNum,
                    out theDestRankNum);
                }
            }
            else if(toWhere == GP_CELL)
            {
                int GroupNum = SelectedPlace - GP_CELL;
                if(GroupNum < 0 || GroupNum >= GenCurrent.Cells.NumGroups)
                {
                    return 0;
                }
                // A cell holds one card. A run of more than one card, or a cell that already holds
                // a card, is refused at once: 0 in check mode, otherwise an undo and 1.
                if(theDropNumCards != 1)
                {
                    if(checkOnly != 0)
                    {
                        return 0;
                    }
                    UndoSelection();
                    return 1;
                }
                toGroup = GenCurrent.Cells[GroupNum];
                if(toGroup._vars.NumCards <= 0)
                {
                    isNoCards = true;
                }
                else
                {
                    if(checkOnly != 0)
                    {
                        return 0;
                    }
                    UndoSelection();
                    return 1;
                }
            }
            else if(toWhere == GP_FOUNDATION)
            {
                int GroupNum = SelectedPlace - GP_FOUNDATION;
                if(GroupNum < 0 || GroupNum >= GenCurrent.Foundations.NumGroups)
                {
                    return 0;
                }
                // Foundations take one card at a time except in GG_ROUGE_ET_NOIR, where a longer
                // run may be dropped; the capacity test below still applies.
                if(theDropNumCards != 1 && CurrentGame != GG_ROUGE_ET_NOIR)
                {
                    if(checkOnly != 0)
                    {
                        return 0;
                    }
                    UndoSelection();
                    return 1;
                }
                toGroup = GenCurrent.Foundations[GroupNum];
                if(toGroup._vars.NumCards <= 0)
                {
                    isNoCards = true;
                }
                else
                {
                    GetCardSuitAndRank(
                    toGroup.GetCard(toGroup._vars.NumCards - 1),
                    GenCurrent.Vars.AcesHigh,
                    out theDestSuitNum,
                    out theDestRankNum);
                }
            }
            else if(toWhere == GP_RESERVE)
            {
                // Reserves follow the same base-plus-index numbering as the other groups.
                int GroupNum = SelectedPlace - GP_RESERVE;
                if(GroupNum < 0 || GroupNum >= GenCurrent.Reserves.NumGroups)
                {
                    return 0;
                }
                toGroup = GenCurrent.Reserves[GroupNum];
                // With ReserveMustBeEmpty set, an occupied reserve refuses any drop.
                if(GenCurrent.Vars.ReserveMustBeEmpty && toGroup._vars.NumCards > 0)
                {
                    if(checkOnly != 0)
                    {
                        return 0;
                    }
                    UndoSelection();
                    return 1;
                }
                if(toGroup._vars.NumCards <= 0)
                {
                    isNoCards = true;
                }
                else
                {
                    GetCardSuitAndRank(
                    toGroup.GetCard(toGroup._vars.NumCards - 1),
                    GenCurrent.Vars.AcesHigh,
                    out theDestSuitNum,
                    out theDestRankNum);
                }
            }
            else if(toWhere == GP_WASTE)
            {
                // Waste and deck are single groups, so SelectedPlace must be exactly their base.
                if(SelectedPlace != GP_WASTE)
                {
                    return 0;
                }
                toGroup = GenCurrent.Waste;
                if(toGroup._vars.NumCards <= 0)
                {
                    isNoCards = true;
                }
                else
                {
                    GetCardSuitAndRank(
                    toGroup.GetCard(toGroup._vars.NumCards - 1),
                    GenCurrent.Vars.AcesHigh,
                    out theDestSuitNum,
                    out theDestRankNum);
                }
            }
            else if(toWhere == GP_DECK)
            {
                if(SelectedPlace != GP_DECK)
                {
                    return 0;
                }
                toGroup = GenCurrent.Deck;
                if(toGroup._vars.NumCards <= 0)
                {
                    isNoCards = true;
                }
                else
                {
                    GetCardSuitAndRank(
                    toGroup.GetCard(toGroup._vars.NumCards - 1),
                    GenCurrent.Vars.AcesHigh,
                    out theDestSuitNum,
                    out theDestRankNum);
                }
            }

            if(theDestSuitNum == Cards.Suit.Unset && !isNoCards)
            {
                // Could not get card suit from the top one - that shouldn't happen,
                // so probably drop onto a dead space.

                return 0;
            }

            // Work out if no cards at the drop yet.

            if(isNoCards)
            {

                // Nothing there yet.

                if(toWhere == GP_FOUNDATION)
                {
                    // On an empty foundation rule 7 takes any card, while the listed foundation rules
                    // need the configured starting rank.
                    if(theRuleNumber == GS_ANY_SUIT_UP_OR_DOWN)
                    {
                        theDropWorks = true;
                    }
                    else if(theRuleNumber == GS_FOUNDATION_UP ||
                        theRuleNumber == GS_FOUNDATION_ANY_UP ||
                        theRuleNumber == GS_FOUNDATION_ALTERNATE_UP)
                    {
                        // For these three rules an empty foundation can only be started by a card
                        // whose rank equals FoundationRank. Example: with FoundationRank set to
                        // Five, a Five starts the pile and a Six is refused with an undo.
                        if(theDropRankNum != GenCurrent.Vars.FoundationRank)
                        {
                            if(checkOnly != 0)
                            {
                                return 0;
                            }
                            UndoSelection();
                            return 1;
                        }
                        theDropWorks = true;
                    }
                    else if(theRuleNumber == GS_FOUNDATION_CUSTOM)
                    {

                        // Foundation custom drop rule func - might be all 4 suits together.

                        if(GenProc.FoundationCustomRuleFunc != null)
                        {
                            // The custom function receives the target place, the origin place,
                            // true for a drop, and the suit and rank of the bottom card of the
                            // run; its answer is the result. With no function set, the drop stays
                            // refused.
                            theDropWorks = GenProc.FoundationCustomRuleFunc(SelectedPlace, theDropFromSet,
                                true, theDropSuitNum, theDropRankNum, checkOnly);
                        }
                    }
                    else if(theRuleNumber == GS_FOUNDATION_FIRST_4_UP_LAST_4_DOWN)
                    {

                        // Check starting foundation correct.

                        int FoundationNum = SelectedPlace - GP_FOUNDATION;
                        // Foundations 0 to 3 start from AceLow and build up, while foundations 4
                        // and above start from King and build down.
                        if(FoundationNum < 0 || FoundationNum >= GenCurrent.Foundations.NumGroups)
                        {


                            if(checkOnly != 0)
                            {
                                return 0;
                            }
                            UndoSelection();
                            return 1;
                        }
                        if(FoundationNum < 4 && theDropRankNum != Cards.Rank.AceLow)
                        {

                            if(checkOnly != 0)
                            {
                                return 0;
                            }
                            UndoSelection();
                            return 1;
                        }
                        if(FoundationNum >= 4 && theDropRankNum != Cards.Rank.King)
                        {

                            if(checkOnly != 0)
                            {
                                return 0;
                            }
                            UndoSelection();
                            return 1;
                        }

                        // Check no other suit from the same colour has been staked out
                        // as the starting card...

                        theDropWorks = true;

                        int fstart = 0;
                        if(FoundationNum >= 4)
                        {
                            fstart = 4;
                        }

                        // Scans the other foundations in the same block of four, 0 to 3 or 4 to 7,
                        // for one already started with this suit. Example: the ace of hearts
                        // dropped on foundation 2 is refused if foundation 0 already starts with
                        // hearts.
                        for(int i = fstart; i < fstart + 4; i++)
                        {
                            if(i != FoundationNum &&
                                GenCurrent.Foundations[i].GetNumCards() > 0 &&
                                GenCurrent.Foundations[i].GetCard(0)._suit == theDropSuitNum)
                            {
                                if(checkOnly != 0)
                                {
                                    return 0;
                                }
                                UndoSelection();
                                return 1;
                            }
                        }
                    }
                }
                else if(toWhere == GP_TABLEAU || toWhere == GP_FAN)
                {

                    // Empty spot for Tableau/Fan.

                    if(toWhere == GP_TABLEAU && putdownRule.TableauSpaceRule == GS_SPACE_KING_ONLY ||
                        toWhere == GP_FAN && putdownRule.FanSpaceRule == GS_SPACE_KING_ONLY)
                    {
                        // Only a King fills the empty space; any other rank leaves theDropWorks
                        // false.
                        if(theDropRankNum == Cards.Rank.King)
                        {
                            theDropWorks = true;
                        }
                    }
                    else if(toWhere == GP_TABLEAU && putdownRule.TableauSpaceRule == GS_SPACE_TOP_RANK_ONLY ||
                        toWhere == GP_FAN && putdownRule.FanSpaceRule == GS_SPACE_TOP_RANK_ONLY)
                    {

                        // Get the card preceding round from the foundation.

                        Cards.Rank prec;
                        if(GenCurrent.Vars.FoundationRank == Cards.Rank.AceHigh ||
                            GenCurrent.Vars.FoundationRank == Cards.Rank.AceLow)
                        {
                            prec = Cards.Rank.King;
                        }
                        else
                        {
                            // The allowed rank is the one just below the foundation base, wrapping
                            // from an ace to King: an ace base gives King, and any other base
                            // gives the enum value one below FoundationRank. Example: with an ace
                            // base, only Kings may fill spaces.
                            prec = GenCurrent.Vars.FoundationRank - 1;
                        }
                        // The drop method (deal order) might be different to the pickup, which was 'up down any suit' etc..

                        Cards.Rank drank = theDropRankNum;
                        // An AceHigh card is lowered to AceLow before the comparison, so both
                        // forms of the ace compare the same way against prec.
                        if(drank == Cards.Rank.AceHigh)
                        {
                            drank = Cards.Rank.AceLow;
                        }
                        if(drank == prec)
                        {
                            theDropWorks = true;
                        }
                    }
                    else if(toWhere == GP_TABLEAU && putdownRule.TableauSpaceRule == GS_SPACE_NOT_FILLED ||
                        toWhere == GP_FAN && putdownRule.FanSpaceRule == GS_SPACE_NOT_FILLED)
                    {

                        // Nothing may be dropped onto this space.

                        theDropWorks = false;
                    }
                    else if(toWhere == GP_TABLEAU && putdownRule.TableauSpaceRule == GS_ONE_ONLY ||
                        toWhere == GP_FAN && putdownRule.FanSpaceRule == GS_ONE_ONLY)
                    {

                        // Only a single card may be dropped onto this space.

                        if(theDropNumCards == 1)
                        {
                            // A run of two or more cards leaves the space unfilled.
                            theDropWorks = true;
                        }
                    }
                    else if(toWhere == GP_TABLEAU && putdownRule.TableauSpaceRule == GS_SPACE_CUSTOM_FUNC)
                    {

                        // Only tableaus have a custom space function. A fan with this space rule
                        // falls through to the last branch and accepts any card.
                        if(GenProc.TableauSpaceCustomRuleFunc != null)
                        {
                            theDropWorks = GenProc.TableauSpaceCustomRuleFunc(SelectedPlace, theDropFromSet,
                                true, theDropSuitNum, theDropRankNum, checkOnly);
                        }
                        else
                        {
                            theDropWorks = false;
                        }
                    }
                    else
                    {
                        // Any other space rule lets an empty tableau or fan take any run.
                        theDropWorks = true;
                    }
                }
                else if(toWhere == GP_RESERVE)
                {

                    // Any card may be put in an empty reserve.

                    theDropWorks = true;
                }
                else if(toWhere == GP_WASTE)
                {
                    // An empty waste takes anything unless its space rule is GS_SPACE_NOT_FILLED.
                    if(putdownRule.WasteSpaceRule != GS_SPACE_NOT_FILLED)
                    {
                        theDropWorks = true;
                    }
                }
                else if(toWhere == GP_DECK)
                {
                    theDropWorks = true;
                }
                else if(theRuleNumber == GS_MUST_BE_EMPTY)
                {
                    // By this point every group type except GP_CELL has been handled, so these
                    // last three tests apply to an empty cell. Must-be-empty and no-rule cells
                    // accept the card, a one-only cell needs a single card, and any other cell
                    // rule leaves the drop refused.
                    theDropWorks = true;
                }
                else if(theRuleNumber == GS_NO_RULE)
                {
                    theDropWorks = true;
                }
                else if(theRuleNumber == GS_ONE_ONLY && theDropNumCards == 1)
                {
                    // Only places on a single card as more aren't allowed.

                    theDropWorks = true;
                }
            }
            else
            {

                // Cards already there - check the sequence rules.

                if(theRuleNumber == GS_ALTERNATE_DOWN ||
                    theRuleNumber == GS_SAME_SUIT_DOWN ||
                    theRuleNumber == GS_SAME_SUIT_UP_DOWN ||
                    theRuleNumber == GS_SAME_COLOUR_DOWN ||
                    theRuleNumber == GS_DIFFERENT_SUIT_DOWN ||
                    theRuleNumber == GS_ANY_SUIT_DOWN ||
                    theRuleNumber == GS_ANY_SUIT_UP_OR_DOWN ||
                    theRuleNumber == GS_SAME_SUIT_DOWN_XOR_SAME_RANK)
                {

                    // The top card of the destination is passed as the first rank and suit, and
                    // the bottom card of the run as the second, so the moving card must follow the
                    // top card under the rule.
                    if(AreCardsInSequence(theRuleNumber, theDestRankNum, theDestSuitNum, theDropRankNum, theDropSuitNum))
                    {
                        theDropWorks = true;
                    }
                }
                else if(theRuleNumber == GS_FOUNDATION_ANY_UP ||
                    theRuleNumber == GS_FOUNDATION_UP ||
                    theRuleNumber == GS_FOUNDATION_ALTERNATE_UP ||
                    theRuleNumber == GS_FOUNDATION_FIRST_4_UP_LAST_4_DOWN ||
                    theRuleNumber == GS_FOUNDATION_CUSTOM)
                {

                    // GS_FOUNDATION_UP needs the next rank up from the top card, in the same suit.
                    if(theRuleNumber == GS_FOUNDATION_UP)
                    {
                        if(AreRanksSequentialUp(theDestRankNum, theDropRankNum) && theDropSuitNum == theDestSuitNum)
                        {
                            theDropWorks = true;
                        }
                    }
                    else if(theRuleNumber == GS_FOUNDATION_ALTERNATE_UP)
                    {
                        // Alternate-up needs the next rank up together with a change of colour.
                        if(AreRanksSequentialUp(theDestRankNum, theDropRankNum) &&
                            !AreSuitsSameColour(theDropSuitNum, theDestSuitNum))
                        {
                            theDropWorks = true;
                        }
                    }
                    else if(theRuleNumber == GS_FOUNDATION_FIRST_4_UP_LAST_4_DOWN)
                    {

                        // Check starting foundation correct.

                        if(SelectedPlace - GP_FOUNDATION < 4)
                        {
                            // Uses the same split as the empty case: foundations below index 4 go
                            // up in suit and the rest go down in suit.
                            if(AreRanksSequentialUp(theDestRankNum, theDropRankNum) && theDropSuitNum == theDestSuitNum)
                            {
                                theDropWorks = true;
                            }
                        }
                        else
                        {
                            if(AreRanksSequentialDown(theDestRankNum, theDropRankNum) && theDropSuitNum == theDestSuitNum)
                            {
                                theDropWorks = true;
                            }
                        }
                    }
                    else if(theRuleNumber == GS_FOUNDATION_CUSTOM)
                    {

                        // Foundation custom drop rule func - might be all 4 suits together.

                        if(GenProc.FoundationCustomRuleFunc != null)
                        {
                            theDropWorks = GenProc.FoundationCustomRuleFunc(SelectedPlace, theDropFromSet,
                                true, theDropSuitNum, theDropRankNum, checkOnly);
                        }
                    }
                    else
                    {
                        // Reached only for GS_FOUNDATION_ANY_UP, which here needs just the
                        // next rank up, any suit.
                        if(AreRanksSequentialUp(theDestRankNum, theDropRankNum))
                        {
                            theDropWorks = true;
                        }
                    }
                }
                else if(theRuleNumber == GS_RULE_CUSTOM)
                {

                    // Custom rule func for drop.

                    if(GenProc.PickupAndDropCustomRuleFunc != null)
                    {
                        // For a drop the custom function gets true, then the suit and rank of the
                        // top card of the destination, then those of the bottom card of the run.
                        // With no function set, the drop stays refused.
                        if(GenProc.PickupAndDropCustomRuleFunc(SelectedPlace, true,
                            theDestSuitNum, theDestRankNum, theDropSuitNum, theDropRankNum, checkOnly))
                        {
                            theDropWorks = true;
                        }
                    }
                }
                else if(theRuleNumber == GS_NO_RULE)
                {

                    // Any drop allowed.

                    theDropWorks = true;
                }
            }

            // Special rule for Queen of Italy...
            if(CurrentGame == GG_QUEEN_OF_ITALY &&
                 SelectedPlace >= GP_TABLEAU && SelectedPlace < GP_TABLEAU + GenCurrent.Tableaus.NumGroups &&
                    theDropFromSet == GP_RESERVE)
            {
                // In GG_QUEEN_OF_ITALY, cards whose origin is a reserve may never go onto a
                // tableau, whatever the rules above decided. Occupied piles whose rule has no
                // branch above, such as GS_ONE_ONLY, also arrive here refused.
                theDropWorks = false;
            }

            // Decide how many cards are allowed at the drop.

            if(theDropWorks && toGroup != null)
            {

                // Example: a foundation with a maximum of 13 that holds 12 cards takes 1 more, but
                // 12 cards plus a 2-card run is refused.
                if(toGroup.GetNumCards() + theDropNumCards > toGroup.GetMaxNumCards())
                {
                    // A maximum of 0 or less counts as no limit, so the overflow is only logged
                    // and the drop goes ahead.
                    if(toGroup.GetMaxNumCards() > 0)
                    {
                        theDropWorks = false;
                    }
                    else
                    {
                        // No maximum set for the group, so just warn and allow the drop.

                        Engine.Log.Error("Group's (" + toGroup.GetName() + ") max cards num is " + toGroup.GetMaxNumCards() + ", allowing drop.");
                    }
                }
            }

            // Confirm drop if required.

            if(theDropWorks && GenProc.ConfirmDropSelFunc != null)
            {
                // The confirm callback can refuse a drop that the rules allowed, and it is also
                // given checkOnly.
                if(!GenProc.ConfirmDropSelFunc(SelectedPlace, checkOnly))
                {
                    // Drop refused.

                    if(checkOnly != 0)
                    {
                        return 0;
                    }
                    UndoSelection();
                    return 1;
                }
            }

            if(theDropWorks)
            {

                // In check mode success is reported as 1, not the 2 that a completed real drop
                // returns.
                if(checkOnly != 0)
                {
                    return 1;
                }

                // Drag done.

                var selection = GenCurrent.Selection;

                // Add cards to from pile.

                if(toWhere == GP_TABLEAU && toGroup != null)
                {
                    // Cards are added from selection index 0 upward, so the bottom card of the run
                    // lands on the top card of the destination and the run keeps its order.
                    for(int i = 0; i < selection.CardGroup._vars.NumCards; ++i)
                    {
                        toGroup.AddCard(selection.CardGroup.GetCard(i), false, true, true);
                    }
                }
                else if(toWhere == GP_FAN && toGroup != null)
                {
                    for(int i = 0; i < selection.CardGroup._vars.NumCards; ++i)
                    {
                        toGroup.AddCard(selection.CardGroup.GetCard(i), false, true, true);
                    }
                }
                else if(toWhere == GP_CELL && toGroup != null)
                {
                    for(int i = 0; i < selection.CardGroup._vars.NumCards; ++i)
                    {
                        toGroup.AddCard(selection.CardGroup.GetCard(i), false, true, true);
                    }
                }
                else if(toWhere == GP_FOUNDATION && toGroup != null)
                {

                    // Slightly paranoid safety check.
                    // Shouldn't get to here and overflow, but won't hurt to be sure.

                    if(toGroup._vars.NumCards >= toGroup.GetMaxNumCards())
                    {
                        // The foundation is tested again before adding, and a full foundation is
                        // undone with a return of 1 instead of receiving the cards.
                        UndoSelection();
                        return 1;
                    }
                    else
                    {
                        for(int i = 0; i < selection.CardGroup._vars.NumCards; ++i)
                        {
                            toGroup.AddCard(selection.CardGroup.GetCard(i), false, true, true);
                        }
                    }
                }
                else if(toWhere == GP_RESERVE && toGroup != null)
                {
                    for(int i = 0; i < selection.CardGroup._vars.NumCards; ++i)
                    {
                        toGroup.AddCard(selection.CardGroup.GetCard(i), false, true, true);
                    }
                }
                else if(toWhere == GP_WASTE && toGroup != null)
                {
                    for(int i = 0; i < selection.CardGroup._vars.NumCards; ++i)
                    {
                        toGroup.AddCard(selection.CardGroup.GetCard(i), false, true, true);
                    }
                }
                else if(toWhere == GP_DECK && toGroup != null)
                {
                    for(int i = 0; i < selection.CardGroup._vars.NumCards; ++i)
                    {
                        toGroup.AddCard(selection.CardGroup.GetCard(i), false, true, true);
                    }
                }

                // Reset selection.

                selection.CardGroup._vars.NumCards = 0;
                // Setting the selection count to zero empties the held run, which the in-progress
                // check in StdSelectionPickup requires before the next pickup. CheckOk and the
                // SelectionDone callback follow.
                CheckOk();

                // Callback.

                SelectionDone();

                return 2;
            }
            else
            {

                // A refused check returns 0.
                if(checkOnly != 0)
                {
                    return 0;
                }

                // A refused real drop gives the run back with UndoSelection and returns 1.
                UndoSelection();
                return 1;
            }
        }


        // Checks if the second rank/suit is in sequence according to the rules given by 'rule'.

        public bool AreCardsInSequence(short rule, Cards.Rank r1, Cards.Suit s1, Cards.Rank r2, Cards.Suit s2,
                                             bool showErrorIfNotSupported = true)
        {
            // r1 and s1 are the base card, and r2 and s2 the card placed after it; true means the
            // second card may follow the first. Any case whose test fails breaks out to the final
            // false.
            switch(rule)
            {

                case GS_ALTERNATE_DOWN:
                    if(AreRanksSequentialDown(r1, r2) && !AreSuitsSameColour(s1, s2))
                    {
                        return true;
                    }
                    break;

                case GS_SAME_SUIT_DOWN:
                    if(AreRanksSequentialDown(r1, r2) && s1 == s2)
                    {
                        return true;
                    }
                    break;

                case GS_SAME_SUIT_UP_DOWN:
                    if(AreRanksSequentialDown(r1, r2) || AreRanksSequentialUp(r1, r2))
                    {

                        // Must be same suit.

                        if(s1 == s2)
                        {
                            return true;
                        }
                    }
                    break;

                case GS_SAME_COLOUR_DOWN:
                    if(AreRanksSequentialDown(r1, r2) && AreSuitsSameColour(s1, s2))
                    {
                        return true;
                    }
                    break;

                case GS_DIFFERENT_SUIT_DOWN:

                    // Complex ... this function is used in conjunction with the foundation
                    // custom drop rule func - make sure all suits different.

                    if(AreRanksSequentialDown(r1, r2) && s1 != s2)
                    {
                        return true;
                    }
                    break;

                case GS_ANY_SUIT_DOWN:
                    if(AreRanksSequentialDown(r1, r2))
                    {
                        return true;
                    }
                    break;

                case GS_ANY_SUIT_UP_OR_DOWN:
                    if(AreRanksSequentialDown(r1, r2) || AreRanksSequentialUp(r1, r2))
                    {
                        return true;
                    }
                    break;

                case GS_SAME_SUIT_DOWN_XOR_SAME_RANK:
                    // && binds tighter than ||, so this accepts either a same-suit descending step
                    // or any two cards of equal rank. Unlike the pickup loop, each pair is judged
                    // on its own, with no lock to one kind for the whole run.
                    if(AreRanksSequentialDown(r1, r2) && s1 == s2 || r1 == r2)
                    {
                        return true;
                    }
                    break;

                // Rule 0 always matches.

                case GS_NO_RULE:
                    return true;

                default:
                    // Rules without a case, such as the foundation rules, return false, and this
                    // is logged unless showErrorIfNotSupported is false.
                    if(showErrorIfNotSupported)
                    {
                        Engine.Log.Error("Not supported for rule: " + rule);
                    }
                    break;
            }

            return false;
        }


        // Finds out if group 2 is in sequence using group 1 as the basis according to rule.
        //

        public bool AreCardsInSequence(short rule, Card c1, Card c2, bool showErrorIfNotSupported = true)
        {
            // Both cards must be non-null, and a null is logged and treated as not in sequence.
            // The stored _rank values are passed on unchanged, without the AcesHigh handling that
            // the drop code applies.
            if(c1 == null || c2 == null)
            {
                Engine.Log.ErrorBadParameters(null);
                return false;
            }

            // Call other overload.

            return AreCardsInSequence(rule, c1._rank, c1._suit, c2._rank, c2._suit, showErrorIfNotSupported);
        }


        // See if the game is over, based on the foundation piles
        // being full.

        public bool CheckGameOver()
        {

            // Assume game over - just test foundations for if all full.

            bool theGameOver = true;

            // Test all foundations.

            for(int i = 0; i < GenCurrent.Foundations.NumGroups; ++i)
            {

                // Check group is full for correct number of cards.

                CardGroup CGfound = GenCurrent.Foundations[i];
                int theMaxNum;
                // A foundation whose maximum is below 1 is treated as needing 13 cards. The game
                // counts as over only when every foundation holds exactly its target, and with no
                // foundations the loop never runs, so the result is true.
                if(CGfound.GetMaxNumCards() < 1)
                {
                    theMaxNum = 13;
                }
                else
                {
                    theMaxNum = CGfound.GetMaxNumCards();
                }
                // Example: eight foundations with a maximum of 13 each need 104 cards in all, and
                // a single pile that is one card short makes the result false.
                if(CGfound._vars.NumCards != theMaxNum)
                {
                    theGameOver = false;
                }
            }

            return theGameOver;
        }
    }
}

/*
 * Static helpers that treat a Card.Basic array plus a separate count as one group: only the first
 * count slots hold cards, and slots past the count are left as they are rather than cleared.
 * Adding writes the card into the slot at the count and raises the count by reference. Removing
 * shifts the later cards down and lowers the count, so the remaining cards keep their order. Other
 * helpers check, compare, copy, fill with one or two decks, shuffle through a temporary CardGroup
 * and log a group. Failures are logged and returned as false or null, and the ref counts change
 * only on success.
 */
using Engine;

namespace CardsCore
{
    public static class CardBasicArray
    {
        public static bool HasCard(Card.Basic[] group, short groupNumCards, in Card.Basic cb)
        {
            if(group == null) { Log.Error("No group"); return false; }
            // IsSet is called on a local copy of the read-only parameter.
            Card.Basic cbTemp = cb;
            if(!cbTemp.IsSet()) { Log.Error("Card is not set."); return false; }

            // The count must lie in 0..group.Length, or the scan below would index past the array.
            if(groupNumCards < 0 || groupNumCards > group.Length) { Log.ErrorInternalError(); return false; }
            // Only the first groupNumCards slots are searched; a matching card in a spare slot
            // past the count is not found.
            for(int i=0; i<groupNumCards; ++i)
            {
                if(group[i].Is(cb)) { return true; }
            }

            return false;
        }

        /// <summary>
        /// Appends at index groupNumCards: with a count of 3 the card goes into slot 3 and the
        /// count becomes 4. It fails once the count equals the array length, meaning the group is
        /// full.
        /// </summary>
        public static bool AddCard(in Card.Basic cb, Card.Basic[] group, ref sbyte groupNumCards)
        {
            if(group == null) { Log.Error("No group"); return false; }
            if(groupNumCards < 0) { Log.Error("Bad num cards: " + groupNumCards); return false; }
            if(groupNumCards >= group.Length) { Log.Error("No space in group."); return false; }

            group[groupNumCards].Suit = cb.Suit;
            // Only Suit and Rank are written, so any other field of the slot keeps its earlier
            // value.
            group[groupNumCards].Rank = cb.Rank;
            ++groupNumCards;
            return true;
        }

        /// <summary>
        /// Does the same as the Card.Basic overload, but narrows the card's suit and rank to sbyte.
        /// </summary>
        public static bool AddCard(Card c, Card.Basic[] group, ref sbyte groupNumCards)
        {
            if(c == null) { Log.Error("No card."); return false; }
            if(group == null) { Log.Error("No group"); return false; }
            if(groupNumCards < 0) { Log.Error("Bad num cards: " + groupNumCards); return false; }
            if(groupNumCards >= group.Length) { Log.Error("No space in group."); return false; }

            group[groupNumCards].Suit = (sbyte)c._suit;
            group[groupNumCards].Rank = (sbyte)c._rank;
            ++groupNumCards;
            return true;
        }

        public static bool RemoveCard(in Card.Basic cb, Card.Basic[] group, ref sbyte groupNumCards)
        {
            if(group == null) { Log.Error("No group"); return false; }
            if(groupNumCards <= 0) { Log.Error("No cards in group."); return false; }
            if(groupNumCards > group.Length) { Log.Error($"Problem in group ({groupNumCards} > {group.Length})."); return false; }

            //get index
            sbyte index = -1;
            // The loop does not stop at the first match, so with duplicates the last matching slot
            // is the one removed.
            for(int i = 0; i < groupNumCards; ++i)
            {
                if(group[i].Is(cb))
                {
                    index = (sbyte)i;
                }
            }

            //did we find the card?
            if(index < 0) { Log.Error($"Card {cb} not in group."); return false; }

            //last index?
            if(index == (groupNumCards - 1))
            {
                // The card is already at the end, so lowering the count is enough; its slot keeps
                // stale data outside the group.
                --groupNumCards;
                return true;
            }

            //move the end cards into this index to remove it.
            for(int i = index; i < (sbyte)(groupNumCards - 1); ++i)
            {
                // Shifts each later card down one slot. With a count of 5 and index 1, slots 2, 3
                // and 4 move into 1, 2 and 3, and the count then drops to 4.
                group[i].CopyFrom(group[i + 1]);
            }

            --groupNumCards;
            return true;
        }

        //this will return false if:
        // - the cards list has card stuff that isn't setup
        public static bool IsGroupOk(in Card.Basic[] cards, sbyte numCards, sbyte? maxCards = null)
        {
            //do they have any cards?
            if(cards == null) { Log.ErrorBadParameters(); return false; }

            //only allow 0 or more as num cards
            if(numCards < 0) { Log.Error("Bad num cards: " + numCards); return false; }

            //do we have space in our cards array/list?
            if(numCards > cards.Length) { Log.Error($"Group length is {cards.Length} but numCards is {numCards}."); return false; }

            //do we have too many cards?
            if(maxCards != null)
            {
                // When maxCards is null this limit is skipped, and only the array length bounds
                // the count.
                if(numCards > maxCards) { Log.Error($"numCards {numCards} > maxCards {maxCards}."); return false; }
            }

            //are any of the cards not setup?
            for(int i = 0; i < numCards; ++i)
            {
                // Only slots below numCards must be set; spare slots past the count are not
                // checked.
                if(!cards[i].IsSet()) { Log.Error($"Card {i} ({cards[i]}) is not set."); return false; }
            }

            //all cards are setup
            return true;
        }

        /// <summary>
        /// Counts are compared first, then only the first count cards; spare slots past the count
        /// are not compared.
        /// </summary>
        public static bool AreGroupsTheSame(in Card.Basic[] cardsA, sbyte numCardsA, in Card.Basic[] cardsB, sbyte numCardsB, string name = null, bool canBeNull = true, bool showErrorsIfNotTheSame = false)
        {
            // Adds a "(name) " prefix to error messages only when a name was given.
            string GetName() { return name.HasContent() ? $"({name}) " : ""; }

            // Counts are checked before nulls, so two null arrays with different counts are
            // reported as different.
            if(numCardsA != numCardsB)
            {
                if(showErrorsIfNotTheSame)
                {
                    Log.Error(GetName() + $"NumCards not the same ({numCardsA} != {numCardsB}).");
                }
                return false;
            }

            // Two null arrays with equal counts, even nonzero ones, match only when canBeNull
            // allows it.
            if(cardsA == null && cardsB == null)
            {
                if(!canBeNull)
                {
                    if(showErrorsIfNotTheSame)
                    {
                        Log.Error(GetName() + "Both groups cards are not set.");
                    }
                    return false;
                }
                return true;
            }

            if(cardsA == null)
            {
                if(showErrorsIfNotTheSame)
                {
                    Log.Error(GetName() + "Group A cards are not set.");
                }
                return false;
            }

            if(cardsB == null)
            {
                if(showErrorsIfNotTheSame)
                {
                    Log.Error(GetName() + "Group B cards are not set.");
                }
                return false;
            }

            // Capacities must match too, so groups holding the same cards in arrays of different
            // lengths are not the same.
            if(cardsA.Length != cardsB.Length)
            {
                if(showErrorsIfNotTheSame)
                {
                    Log.Error(GetName() + $"Array lengths are not the same ({cardsA.Length} != {cardsB.Length}).");
                }
                return false;
            }

            for(int i = 0; i < numCardsA; ++i)
            {
                if(!cardsA[i].Is(cardsB[i]))
                {
                    if(showErrorsIfNotTheSame)
                    {
                        Log.Error(GetName() + $"Card {i} is not the same ({cardsA[i]} != {cardsB[i]}).");
                    }
                    return false;
                }
            }

            return true;
        }

        public static bool FillAFullDeckOrDecks(Card.Basic[] group, int numCardsToFill, bool acesHigh)
        {
            // Only one deck (52) or two decks (104) are accepted.
            if(numCardsToFill != 52 && numCardsToFill != 104)
            {
                Log.Error("Invalid num cards to fill for deck");
                return false;
            }
            if(group == null) { Log.Error("No group"); return false; }
            if(group.Length < numCardsToFill) { Log.Error($"Group can only hold {group.Length} cards, not {numCardsToFill}."); return false; }

            //fill it up
            int index = 0;
            //for 52 cards this will be a once loop, for 104 it will be twice, etc.
            int numDecks = numCardsToFill / 52;
            // Runs four passes per deck. For 104 cards, d goes from 0 to 7 and d % 4 gives suits
            // 0,1,2,3,0,1,2,3.
            for(int d=0; d<numDecks * 4; ++d) //4 suits per deck
            {
                int numSuits = d % 4; //this will restart each time d is equal to 4
                for(int i=(int)Cards.Rank.AceLow; i<=(int)Cards.Rank.King; ++i) //13 ranks per suit
                {
                    int rank = i;
                    // With acesHigh the ace gets the AceHigh value, so every slot still gets a
                    // card but the ace sorts above King.
                    if(acesHigh && rank == (int)Cards.Rank.AceLow)
                    {
                        rank = (int)Cards.Rank.AceHigh;
                    }
                    group[index].Suit = (sbyte)numSuits;
                    group[index].Rank = (sbyte)rank;
                    ++index;
                }
            }

            // index is numDecks * 4 * (ranks from AceLow to King), which equals 52 per deck only
            // if that range spans exactly 13 values.
            if(index != numCardsToFill)
            {
                Log.ErrorInternalError(); //this shouldn't be possible
                return false;
            }

            return true;
        }

        public static bool ShuffleGroupNew(Card.Basic[] group, int numCards, bool useSpecificSeedNum, uint seedNum, bool dontInitRandomMain = false)
        {
            if(group == null) { Log.Error("No group"); return false; }
            // The card data goes through a temporary CardGroup of numCards cards. It is copied in,
            // shuffled there, and copied back in its new order.
            if(group.Length < numCards) { Log.Error($"Group can only hold {group.Length} cards, not {numCards}."); return false; }

            CardGroup cardGroup = new CardGroup(null, null);
            cardGroup.Setup(null, null, numCards, numCards, 0, 0, 0, 0, 0, 0, CardGroup.AlignType.None, 0);
            for(int i = 0; i < numCards; ++i)
            {
                cardGroup.GetCard(i).SetFromCardBasic(group[i]);
            }

            // On a failed shuffle it returns before the copy back, so the caller's group keeps its
            // old order.
            if(!cardGroup.ShuffleNew(useSpecificSeedNum, seedNum, dontInitRandomMain)) { return false; }

            for(int i = 0; i < numCards; ++i)
            {
                group[i].CopyFrom(cardGroup.GetCard(i));
            }

            return true;
        }

        public static bool CopyGroup(Card.Basic[] destGroup, ref sbyte destNumCards, Card.Basic[] srcGroup, sbyte srcNumCards, bool arraysCanBeDifferentSizes = false)
        {
            if(destGroup == null || srcGroup == null) { Log.ErrorBadParameters(); return false; }
            if(srcNumCards < 0 || srcNumCards > srcGroup.Length) { Log.Error($"Source group not ok ({srcNumCards}, {srcGroup.Length})."); return false; }
            if(destGroup.Length < srcNumCards) { Log.Error($"Desc group can only hold {destGroup.Length} cards, not {srcNumCards}."); return false; }
            // By default both arrays must have the same capacity; arraysCanBeDifferentSizes only
            // requires the destination to hold srcNumCards.
            if(!arraysCanBeDifferentSizes && destGroup.Length != srcGroup.Length) { Log.Error($"Desc group size {destGroup.Length} != source groups size {srcGroup.Length}."); return false; }

            // Destination slots from srcNumCards up keep their old contents but fall outside the
            // new count.
            destNumCards = srcNumCards;
            for(int i=0; i<srcNumCards; ++i)
            {
                // Assigning the struct copies the whole card value, not only Suit and Rank.
                destGroup[i] = srcGroup[i];
            }

            return true;
        }

        public static Card.Basic[] CreateFromGroup(ref sbyte destNumCards, Card.Basic[] srcGroup, sbyte srcNumCards)
        {
            if(srcGroup == null) { Log.ErrorBadParameters(); return null; }
            if(srcNumCards < 0 || srcNumCards > srcGroup.Length) { Log.Error($"Source group not ok ({srcNumCards}, {srcGroup.Length})."); return null; }

            // The helper is given the whole source array, not the count, and destNumCards mirrors
            // srcNumCards.
            destNumCards = srcNumCards;
            return ArrayUtilites.CreateArrayFromArray(srcGroup, true);
        }

        public static bool PrintGroup(string gameName, string prefix, Card.Basic[] group, sbyte groupNumCards, bool onlyIfHasSomeCards = false)
        {
            if(group == null) { Log.Error("No group"); return false; }
            if(groupNumCards < 0) { Log.Error("Bad num cards " + groupNumCards + "."); return false; }
            // An empty group prints nothing yet still counts as success when onlyIfHasSomeCards is
            // set.
            if(onlyIfHasSomeCards && groupNumCards == 0) { return true; }

            string text;
            // The header depends on which labels have content. With gameName "Solo", no prefix and
            // 3 cards it is "Solo: (3): ".
            if(gameName.HasContent() && prefix.HasContent())
            {
                text = $"{gameName}: {prefix} ({groupNumCards}): ";
            }
            else if(gameName.HasContent())
            {
                text = $"{gameName}: ({groupNumCards}): ";
            }
            else if(prefix.HasContent())
            {
                text = $"{prefix} ({groupNumCards}): ";
            }
            else
            {
                text = $"({groupNumCards}): ";
            }
            for(int i=0; i<groupNumCards; ++i)
            {
                text += group[i];
                // A space goes between cards but not after the last one, so the line has no
                // trailing space.
                if(i < (groupNumCards - 1)) { text += " "; }
            }
            Log.InfoShort(text);

            return true;
        }
    }
}

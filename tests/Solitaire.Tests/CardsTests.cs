/*
 * Checks CardGroup and CardBasicArray: filling full decks, seeded shuffles, moving cards between
 * groups, face-up state, bounds checks, comparing groups, and saving through the compact protobuf
 * form. NewGroup sets up a group and asserts the setup worked. Contents flattens a group into
 * (suit, rank, deck number) tuples, so groups can be compared as ordered lists or as sets. Each
 * test builds its own groups and shares no state.
 */
using CardsCore;
using Xunit;
using static CardsCore.Cards;

namespace Solitaire.Tests;

public class CardsTests
{
    /// <summary>
    /// maxCards is the capacity and numCards the starting count. fill asks Setup to fill the group
    /// with one or more full decks.
    /// </summary>
    static CardGroup NewGroup(short maxCards, short numCards, bool fill, bool faceUp = false)
    {
        var g = new CardGroup();
        Assert.True(g.Setup(null, "T", maxCards, numCards, faceUp, false, 0, 0, 0, false, CardGroup.AlignType.None, fillAFullDeckOrDecks: fill));
        return g;
    }

    /// <summary>
    /// The deck number tells apart duplicate cards in a multi-deck group, so Distinct counts each
    /// physical card once.
    /// </summary>
    static List<(Suit, Rank, sbyte)> Contents(CardGroup g) =>
        Enumerable.Range(0, g.GetNumCards()).Select(i => g.GetCard(i)).Select(c => (c.GetSuit(), c.GetRank(), c.GetDeckNum())).ToList();

    [Theory]
    [InlineData(52)]
    [InlineData(104)]
    public void FullDeckHoldsEachCardOncePerDeck(short numCards)
    {
        // For 104 cards, each suit and rank appears 104 / 52 = 2 times, and the 52 cards past the
        // first deck carry deck number 1.
        var cards = Contents(NewGroup(numCards, numCards, true));

        Assert.Equal(numCards, cards.Distinct().Count());
        foreach (Suit suit in new[] { Suit.Hearts, Suit.Spades, Suit.Diamonds, Suit.Clubs })
            for (Rank rank = Rank.AceLow; rank <= Rank.King; rank++)
                Assert.Equal(numCards / 52, cards.Count(c => c.Item1 == suit && c.Item2 == rank));
        Assert.Equal(numCards - 52, cards.Count(c => c.Item3 == 1));
    }

    [Fact]
    public void DeckFillRulesAndAcesHigh()
    {
        // 40 is not a whole number of 52-card decks, so a full-deck fill is refused.
        Assert.False(new CardGroup().Setup(null, "T", 40, 40, false, false, 0, 0, 0, false, CardGroup.AlignType.None, fillAFullDeckOrDecks: true));

        var basic = new Card.Basic[104];
        // With aces high, every ace is AceHigh: 4 per deck times 2 decks gives 8, and no AceLow is
        // left.
        Assert.True(CardBasicArray.FillAFullDeckOrDecks(basic, 104, true));
        Assert.Equal(8, basic.Count(b => b.Rank == (sbyte)Rank.AceHigh));
        Assert.DoesNotContain(basic, b => b.Rank == (sbyte)Rank.AceLow);
        Assert.True(CardBasicArray.IsGroupOk(basic, 104));
        // A 10-slot array cannot take 52 cards, so the fill fails.
        Assert.False(CardBasicArray.FillAFullDeckOrDecks(new Card.Basic[10], 52, false));
    }

    [Fact]
    public void ShuffleByDealNumberIsRepeatableAndKeepsTheCards()
    {
        CardGroup a = NewGroup(52, 52, true), b = NewGroup(52, 52, true), c = NewGroup(52, 52, true);
        var sorted = Contents(a).OrderBy(x => x).ToList();

        // Deal number 1234 gives the same order twice and 1235 a different one. Sorting afterwards
        // shows the shuffle only reorders the cards.
        Assert.True(a.ShuffleNew(true, 1234));
        Assert.True(b.ShuffleNew(true, 1234));
        Assert.True(c.ShuffleNew(true, 1235));
        Assert.Equal(Contents(a), Contents(b));
        Assert.NotEqual(Contents(a), Contents(c));
        Assert.Equal(sorted, Contents(a).OrderBy(x => x).ToList());

        // The Basic array shuffle goes through a CardGroup, so the same deal number gives the same order.
        var basic = new Card.Basic[52];
        Assert.True(CardBasicArray.FillAFullDeckOrDecks(basic, 52, false));
        Assert.True(CardBasicArray.ShuffleGroupNew(basic, 52, true, 1234));
        // Suit and rank are cast to sbyte because Basic stores them that way.
        Assert.Equal(Contents(a).Select(x => ((sbyte)x.Item1, (sbyte)x.Item2)), basic.Select(x => (x.Suit, x.Rank)));

        // The other routine, Shuffle, is also repeatable for a given deal number and keeps every
        // card.
        a.Shuffle(true, 99, false);
        b.Shuffle(true, 99, false);
        Assert.Equal(Contents(a), Contents(b));
        Assert.Equal(sorted, Contents(a).OrderBy(x => x).ToList());
    }

    [Fact]
    public void MovingCardsBetweenGroupsKeepsEveryCardOnce()
    {
        CardGroup deck = NewGroup(52, 52, true), tableau = NewGroup(52, 0, false);
        // Each pass adds the deck's top card to the tableau and then removes it from the deck, so
        // every card stays in exactly one group.
        for (int i = 0; i < 10; i++)
        {
            Assert.True(tableau.AddCard(deck.GetTopCard(), false, false, true));
            Assert.True(deck.RemoveCardFromEnd());
        }
        // The card at deck index 5 goes to the front of the tableau. Then the deck-0 ace of Hearts
        // is removed by identity and added by suit and rank. That leaves 52 − 10 − 1 − 1 = 40 and
        // 10 + 1 + 1 = 12.
        var middle = deck.GetCard(5);
        var moved = (middle.GetSuit(), middle.GetRank(), middle.GetDeckNum());
        Assert.True(tableau.InsertCard(middle, 0, false, false, true));
        Assert.True(deck.RemoveCard((short)5));
        Assert.True(deck.RemoveCard(Suit.Hearts, Rank.AceLow, 0, true));
        Assert.True(tableau.AddCard(true, Suit.Hearts, Rank.AceLow));

        Assert.Equal(40, deck.GetNumCards());
        Assert.Equal(12, tableau.GetNumCards());
        Assert.Equal(52, Contents(deck).Concat(Contents(tableau)).Distinct().Count());
        Assert.Equal(moved, Contents(tableau)[0]);
        Assert.False(deck.HasCard(moved.Item1, moved.Item2));
        // The inserted card's parent is now the tableau.
        Assert.Same(tableau, tableau.GetCard(0).GetParent());
    }

    [Fact]
    public void FaceUpTravelsWithTheCardInNewShuffleAndStaysWithTheSlotInOldShuffle()
    {
        CardGroup a = NewGroup(52, 52, true), b = NewGroup(52, 52, true);
        // Before shuffling, index 0 holds the ace of Hearts, as the check after ShuffleNew bears
        // out.
        a.GetCard(0).TurnFaceUp();
        b.GetCard(0).TurnFaceUp();

        // ShuffleNew carries the face-up flag with the card, so exactly one card is up and it is
        // that ace. Shuffle leaves the flag with slot 0, and the other 51 are down.
        a.ShuffleNew(true, 7);
        b.Shuffle(true, 7, false);

        var up = Enumerable.Range(0, 52).Where(i => a.GetCard(i).IsFaceUp()).ToList();
        Assert.Single(up);
        Assert.Equal((Suit.Hearts, Rank.AceLow), (a.GetCard(up[0]).GetSuit(), a.GetCard(up[0]).GetRank()));
        Assert.True(b.GetCard(0).IsFaceUp());
        Assert.Equal(51, Enumerable.Range(0, 52).Count(i => b.GetCard(i).IsFaceDown()));

        // SetFaceUp(true) turns every card in the group face up.
        a.SetFaceUp(true);
        Assert.All(Enumerable.Range(0, 52), i => Assert.True(a.GetCard(i).GetFaceUp()));
    }

    [Fact]
    public void GroupRejectsBadCountsAndIndexes()
    {
        var card = new Card(Suit.Spades, Rank.Two);
        // A group that was never set up refuses cards.
        Assert.False(new CardGroup().AddCard(card, false, false, true));
        // A capacity of zero is refused.
        Assert.False(new CardGroup().Setup(null, "T", 0, 0, false, false, 0, 0, 0, false, CardGroup.AlignType.None));
        // The sbyte overload refuses a face-up value of 2.
        Assert.False(new CardGroup().Setup(null, "T", 5, 0, (sbyte)2, (sbyte)0, 0, 0, 0, (sbyte)0, CardGroup.AlignType.None));

        // Capacity 2: the same card can be added twice, but a third add fails. Index 2 is out of
        // range, shrinking below the 2 held cards fails, and removing an absent card fails. The
        // group stays valid with 2 cards.
        var g = NewGroup(2, 0, false);
        Assert.True(g.AddCard(card, false, false, true));
        Assert.True(g.AddCard(card, false, false, true));
        Assert.False(g.AddCard(card, false, false, true));
        Assert.False(g.RemoveCard((short)2));
        Assert.False(g.SetMaxCards(1));
        Assert.False(g.RemoveCard(Suit.Hearts, Rank.Two, 0, true));
        Assert.True(g.IsOk());
        Assert.Equal(2, g.GetNumCards());
    }

    [Fact]
    public void GroupsWithTheSameCardsAreTheSameWhateverTheirSpareSlotsHold()
    {
        // After removing three, a holds one card like b, while a's spare slot still holds three. A
        // count of 2 compares that spare slot against b's empty one, so they differ.
        Card.Basic two = new(1, 2), three = new(1, 3);
        var a = new Card.Basic[3];
        var b = new Card.Basic[3];
        sbyte numA = 0, numB = 0;
        Assert.True(CardBasicArray.AddCard(two, a, ref numA) && CardBasicArray.AddCard(three, a, ref numA));
        Assert.True(CardBasicArray.AddCard(two, b, ref numB));
        Assert.True(CardBasicArray.RemoveCard(three, a, ref numA));

        Assert.True(CardBasicArray.AreGroupsTheSame(a, numA, b, numB));
        Assert.False(CardBasicArray.AreGroupsTheSame(a, 2, b, 2));
    }

    /// <summary>
    /// AceHigh counts as AceLow, Queen as Ten and Seven as itself. A Basic made from an AceHigh
    /// card is invalid when high aces are not allowed.
    /// </summary>
    [Theory]
    [InlineData(Suit.Hearts, Rank.AceHigh, SuitColour.Red, Rank.AceLow)]
    [InlineData(Suit.Clubs, Rank.Queen, SuitColour.Black, Rank.Ten)]
    [InlineData(Suit.Diamonds, Rank.Seven, SuitColour.Red, Rank.Seven)]
    public void CardColourAndCountingRank(Suit suit, Rank rank, SuitColour colour, Rank counted)
    {
        var card = new Card(suit, rank);
        Assert.Equal(colour, card.GetSuitColour());
        Assert.Equal(counted, card.GetRankAcesLowCourtsTen());
        Assert.Equal(rank != Rank.AceHigh, new Card.Basic(card).IsValid(allowHighAce: false, showErrorIfNotValid: false));
    }

    [Fact]
    public void SavedGroupComesBackWithTheSameCards()
    {
        var deck = NewGroup(52, 52, true);
        deck.ShuffleNew(true, 42);
        var tableau = NewGroup(52, 0, false);
        for (int i = 0; i < 7; i++)
        {
            Assert.True(tableau.AddCard(deck.GetTopCard(), false, false, true));
            deck.RemoveCardFromEnd();
        }
        tableau.GetTopCard().TurnFaceUp();

        // DeepClone sends the compact form through protobuf serialization and back, as saving and
        // loading would.
        var saved = ProtoBuf.Serializer.DeepClone(tableau.FillCompactCardGroup());
        var restored = new CardGroup(null, saved);

        Assert.Equal(Contents(tableau), Contents(restored));
        Assert.Equal(52, restored.GetMaxNumCards());
        Assert.True(restored.GetTopCard().IsFaceUp());
        Assert.True(saved.HasTheSameCardsAs(restored.FillCompactCardGroup(), true));
    }
}

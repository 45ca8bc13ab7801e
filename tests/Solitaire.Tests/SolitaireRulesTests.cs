/*
 * Checks solitaire rules on the real program and game. The fixture runs the program's pre-content
 * setup, then uses reflection to take its game and modules, creates the player Tester, installs
 * default options for all games and makes every game current. Tests deal with a fixed seed, play
 * through Press and Move, which place the cursor and press or release the mouse as a touch would,
 * and call Settle to run animations to their end. All tests in the class share one game, so each
 * starts a new deal or restores what it changed in a finally block.
 */
using System.Reflection;
using CardsCore;
using Engine;
using Microsoft.Xna.Framework;
using Solitaire.Core;
using Xunit;
using static CardsCore.Cards;

namespace Solitaire.Tests;

/// <summary>
/// The real program and game, made as the Android host makes them but never run, with a new
/// player whose files go to a temporary folder.
/// </summary>
public sealed class SolitaireGameFixture
{
    sealed class TestProgram : Core.Program
    {
        /// <summary>
        /// Builds the program with a 720 by 1280 screen; Start fails the fixture unless the
        /// pre-content setup reports success.
        /// </summary>
        public TestProgram() : base(false, FolderLocation.ApplicationData, "SolitaireRulesTests", new IVector2d(720, 1280), new global::Android.Content.Res.AssetManager()) { }
        public void Start() => Assert.True(InitialisePreContentLoaded());
    }

    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
    readonly TestProgram _program;
    public readonly SolGame Game;
    public readonly GenClass Gen;

    public SolitaireGameFixture()
    {
        // On Unix, .NET resolves ApplicationData from XDG_CONFIG_HOME, so setting it before the
        // program is built sends the game's files to a new temporary folder.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("sol").FullName);
        GameHarness.Finished.Add(_program = new TestProgram());
        _program.Start();
        // Reads private fields by name, so renaming _game, _modules, _user or _options breaks the
        // fixture.
        Game = (SolGame)typeof(Core.Program).GetField("_game", Private).GetValue(_program);
        Gen = Game.GetGen();
        var modules = (BrasaRix.Modules.Modules)typeof(Core.Program).GetField("_modules", Private).GetValue(_program);
        var user = modules.UserManager.CreateNewUser("Tester", "Tester", "GB");
        // The player is placed in the game before Options is built with it.
        typeof(SolGame).GetField("_user", Private).SetValue(Game, user);
        Gen.SetupFullGamesList();
        var options = new Options(Game, user);
        options.SetDefaultAllGamesOptions();
        typeof(SolGame).GetField("_options", Private).SetValue(Game, options);
        // Makes the full games list the current one, so game numbers here match FullGames, as the
        // first test checks.
        Gen.GamesSetupAllGamesAsCurrentGames(true);
    }

    /// <summary>Runs the animations (deal, moves, autoplay) to their end.</summary>
    public void Settle()
    {
        // _fpsInverse of 1 makes each Tick advance a whole second, so animations end within a few
        // ticks. The loop stops after 20000 ticks, and the assertion fails if an animation is
        // still running.
        _program._fpsInverse = 1f;
        for (int i = 0; i < 20000 && Game.GetAnim().IsOn(); i++)
            Game.GetAnim().Tick();
        Assert.False(Game.GetAnim().IsOn());
    }

    public void NewGame(int gameNum)
    {
        Gen.CurrentGame = gameNum;
        // The fixed seed 1234 gives the same deal each time a game is started.
        Gen.NewGame(true, 1234u);
        Settle();
    }

    /// <summary>Presses or releases over the top card of a pile, the way a touch does.</summary>
    public void Press(CardGroup group, bool down)
    {
        // Aims at the top card: the pile's position plus that card's fixed offset, or the pile's
        // position alone when it is empty.
        Vector3 at = group._vars.Pos;
        if (group._vars.NumCards > 0)
            at += group.GetTopCard()._fixedPos;
        // The overwrite flag makes the mouse handling use this position in place of the real
        // cursor; it is cleared once the press is handled.
        Gen.CursorPos = Gen.OverwriteCursorPos = at;
        Gen.DoOverwriteCursorPos = true;
        // A release first moves the mouse, so a dragged selection reaches the target pile before
        // the button comes up.
        if (!down)
            Gen.DoMoveMouse(false);
        Gen.MouseButtonPressed(0, down, false);
        Gen.DoOverwriteCursorPos = false;
        Settle();
    }

    public void Move(CardGroup from, CardGroup to)
    {
        Press(from, true);
        Press(to, false);
    }
}

public class SolitaireRulesTests(SolitaireGameFixture f) : IClassFixture<SolitaireGameFixture>
{
    GenClass.Gen G => f.Gen.GenCurrent;

    /// <summary>
    /// Collects every pile of the current game: all tableaus, foundations, fans, cells and
    /// reserves, then the deck and waste.
    /// </summary>
    List<CardGroup> Groups() => new[] { G.Tableaus, G.Foundations, G.Fans, G.Cells, G.Reserves }
        .SelectMany(c => Enumerable.Range(0, c.NumGroups).Select(i => c[i])).Concat(new CardGroup[] { G.Deck, G.Waste }).ToList();

    /// <summary>
    /// Lists every card as a sorted suit and rank pair, so two card sets can be compared as
    /// multisets whatever their order.
    /// </summary>
    static List<(Suit, Rank)> Cards(IEnumerable<CardGroup> groups) => groups
        .SelectMany(g => Enumerable.Range(0, g._vars.NumCards).Select(i => (g.GetCard(i)._suit, g.GetCard(i)._rank))).OrderBy(c => c).ToList();

    /// <summary>
    /// Shows a pile as top card and count, for example "HeartsKing/5", and as "" when the pile is
    /// empty.
    /// </summary>
    static string Top(CardGroup g) => g._vars.NumCards == 0 ? "" : $"{g.GetTopCard()._suit}{g.GetTopCard()._rank}/{g._vars.NumCards}";

    [Fact]
    public void EveryVariantSetsUpAndDealsEachCardOfItsDecksOnce()
    {
        Assert.Equal(GenClass.GG_TOTAL_NUM_GAMES, f.Gen.FullGames.Count);
        Assert.Equal(GenClass.GG_TOTAL_NUM_GAMES, f.Gen.FullGames.Select(g => g.GameCode).Distinct().Count());
        Assert.Equal(GenClass.GG_TOTAL_NUM_GAMES, f.Gen.GG_NUM_GAMES);
        for (int i = 0; i < f.Gen.GG_NUM_GAMES; i++)
        {
            f.Gen.CurrentGame = i;
            f.Gen.NewGame(true, 1234u);
            // The cards are taken right after NewGame and again after the deal animation, so a
            // deal that drops or copies a card shows up as a difference.
            var shuffled = Cards(Groups());
            f.Settle();
            var placed = Cards(Groups());
            string game = f.Gen.GetGameFilename(i);
            Assert.True(G.InitOk, game);
            // A game that deals cards must leave some of them outside the deck.
            if (G.Vars.NumDealtOrig > 0)
                Assert.True(Cards(Groups().Where(g => g != G.Deck)).Count > 0, game);
            if (i == f.Gen.GG_MEMORY || i == f.Gen.GG_MEMORY_2)
            {
                // Memory deals matched pairs and lays the rest of its two decks aside.
                Assert.Equal(G.Vars.NumDealtOrig, placed.Count);
                Assert.All(placed.GroupBy(c => c), p => Assert.Equal(2, p.Count()));
            }
            else
            {
                // Every other game keeps all its cards, the same ones it shuffled, and has 52
                // cards per deck.
                Assert.Equal(G.Vars.TotalCards, placed.Count);
                Assert.Equal(shuffled, placed);
                Assert.Equal(f.Gen.FullGames[i].NumDecks * 52, G.Vars.TotalCards);
            }
        }
    }

    [Fact]
    public void FreeCellTakesALegalMoveRefusesIllegalOnesAndUndoes()
    {
        f.NewGame(f.Gen.GG_FREECELL);
        string[] before = Groups().Select(Top).ToArray();
        CardGroup t0 = G.Tableaus[0], t1 = G.Tableaus[1], cell = G.Cells[0];
        Card moving = t0.GetTopCard();

        f.Move(t0, cell);
        Assert.Equal((moving._suit, moving._rank), (cell.GetTopCard()._suit, cell.GetTopCard()._rank));
        // The first FreeCell tableau starts with 7 cards, so after one card leaves it has 6, or
        // fewer if autoplay took more.
        Assert.True(t0._vars.NumCards <= 6);   // autoplay may take more from it

        // A cell holds one card, and an empty foundation takes only an ace.
        string t1Top = Top(t1);
        // The cell already holds a card, so this move is refused and both piles keep their cards.
        f.Move(t1, cell);
        Assert.Equal(t1Top, Top(t1));
        Assert.Equal(1, cell._vars.NumCards);
        // Finds a tableau among 1 to 7 whose top card is not an ace; First throws if every one
        // shows an ace.
        CardGroup notAce = Enumerable.Range(1, 7).Select(i => G.Tableaus[i]).First(t => t.GetTopCard()._rank != Rank.AceLow);
        CardGroup emptyFoundation = Enumerable.Range(0, 4).Select(i => G.Foundations[i]).First(fd => fd._vars.NumCards == 0);
        string notAceTop = Top(notAce);
        f.Move(notAce, emptyFoundation);
        Assert.Equal(notAceTop, Top(notAce));
        Assert.Equal(0, emptyFoundation._vars.NumCards);
        // Refused moves leave no cards selected.
        Assert.False(G.Selection.HasCards());

        Assert.True(f.Gen.CanUndo(out _));
        // before was taken right after the deal, so one undo must bring back the top card of every
        // pile, including piles changed by autoplay.
        f.Gen.Undo();
        f.Settle();
        Assert.Equal(before, Groups().Select(Top).ToArray());
    }

    [Fact]
    public void TheLastCardToTheFoundationsWinsTheGame()
    {
        f.NewGame(f.Gen.GG_FREECELL);
        // Takes copies of every card and empties all piles. Each suit then fills a foundation in
        // rank order, except that the fourth suit's king goes on tableau 0, so the game is one
        // move from won.
        var all = Groups().SelectMany(g => Enumerable.Range(0, g._vars.NumCards).Select(i => new Card(g.GetCard(i)))).ToList();
        Groups().ForEach(g => g.RemoveAllCards());
        int fnd = 0;
        foreach (var suit in all.GroupBy(c => c._suit))
        {
            foreach (var card in suit.OrderBy(c => c._rank))
                (fnd == 3 && card._rank == Rank.King ? G.Tableaus[0] : G.Foundations[fnd]).AddCard(card, false, false, true);
            fnd++;
        }
        // Cards placed directly skip the normal bookkeeping, so pickable cards and the score are
        // recalculated before the game-over checks.
        f.Gen.CalcPickupableCards();
        f.Game.GetScores().CalcCurGameScore();
        Assert.False(f.Gen.CheckGameOver());
        Assert.False(f.Gen.IsGameOver());

        f.Move(G.Tableaus[0], G.Foundations[3]);
        Assert.Equal(13, G.Foundations[3]._vars.NumCards);
        Assert.True(f.Gen.CheckGameOver());
        Assert.True(f.Gen.IsGameOver());
        var opts = f.Game.GetOptions(false).GetGameOptionsForCurrentGame();
        // The winning score is 50 points per card less one per second: 52 × 50 = 2600, so 125
        // tenths of a second give 2600 − 12 = 2588 with integer division.
        Assert.Equal(52 * 50 - opts.GameTimeDeciSecs / 10, opts.GameScore);
    }

    [Fact]
    public void AutoplayPlaysAnAceWhileOnlyALaterFoundationHoldsCards()
    {
        f.NewGame(f.Gen.GG_FREECELL);
        // Sorting by rank before dealing the rest round-robin leaves the highest ranks on top of
        // each tableau.
        var all = Groups().SelectMany(g => Enumerable.Range(0, g._vars.NumCards).Select(i => new Card(g.GetCard(i)))).OrderBy(c => c._rank).ToList();
        Groups().ForEach(g => g.RemoveAllCards());
        // Hearts Ace to Three on the last foundation, the Ace of Spades alone on the first
        // tableau, the rest on the others with queens and kings on top.
        var rest = new List<Card>();
        foreach (var c in all)
            if (c._suit == Suit.Hearts && c._rank <= Rank.Three)
                G.Foundations[3].AddCard(c, false, false, true);
            else if (c._suit == Suit.Spades && c._rank == Rank.AceLow)
                G.Tableaus[0].AddCard(c, false, false, true);
            else
                rest.Add(c);
        for (int i = 0; i < rest.Count; i++)
            G.Tableaus[1 + i % 7].AddCard(rest[i], false, false, true);
        f.Gen.CalcPickupableCards();

        // Any move lets autoplay run.
        f.Move(G.Tableaus[1], G.Cells[0]);
        Assert.Equal(1, G.Cells[0]._vars.NumCards);
        Assert.Equal(0, G.Tableaus[0]._vars.NumCards);
    }

    [Fact]
    public void AccordionClosesUpTheRowAfterAMoveAndUndoReopensIt()
    {
        f.NewGame(f.Gen.GG_ACCORDION);
        Assert.Equal(52, G.Tableaus.NumGroups);
        // Picks the first pile whose top card matches its left neighbour by suit or rank; First
        // throws if no pile in the deal matches.
        int from = Enumerable.Range(1, 51).First(i =>
            G.Tableaus[i].GetTopCard()._suit == G.Tableaus[i - 1].GetTopCard()._suit || G.Tableaus[i].GetTopCard()._rank == G.Tableaus[i - 1].GetTopCard()._rank);
        string moving = Top(G.Tableaus[from]), next = from < 51 ? Top(G.Tableaus[from + 1]) : null;

        // Moving onto the left neighbour removes one pile, so the card that was to the right of it
        // moves into index from.
        f.Move(G.Tableaus[from], G.Tableaus[from - 1]);
        Assert.Equal(51, G.Tableaus.NumGroups);
        Assert.Equal(moving, Top(G.Tableaus[from - 1]));
        if (next != null)
            Assert.Equal(next, Top(G.Tableaus[from]));
        Assert.Equal(1, G.Deck._vars.NumCards);
        Assert.Equal(52, Cards(Groups()).Count);

        // Undo brings back all 52 piles, with the moved card back at its old index.
        f.Gen.Undo();
        f.Settle();
        Assert.Equal(52, G.Tableaus.NumGroups);
        Assert.Equal(moving, Top(G.Tableaus[from]));
    }

    [Fact]
    public void FoundationEffectDrawnWithItsOwnSetupLeavesTheTransformAsItWas()
    {
        var program = (Core.Program)f.Game.GetProgram();
        // A scale of 2, 3, 1 in place of identity lets the check detect a render that resets or
        // leaves its own transform.
        program._graphics.SetTransformMatrixScale(new Vector3(2, 3, 1));
        Matrix before = program._graphics.GetTransformMatrixCopy();
        var effect = new FoundationEffect(program);
        Assert.True(effect.SetupParameters(100, 1, null) && effect.CreateSystem(true, false));

        effect.Render(true, true, false, true);
        Assert.Equal(before, program._graphics.GetTransformMatrixCopy());
        // Restores identity, because the graphics object belongs to the shared fixture.
        program._graphics.SetTransformMatrixIdentity();
    }

    [Fact]
    public void AlgerianPatienceJoinsThePlayersGamesOnceUnlocked()
    {
        var extra = f.Game.GetUserExtraData();
        try
        {
            // While the flag is off, rebuilding the current list leaves Algerian Patience out and
            // sets its game number to -1.
            extra.AlgerianPatienceUnlocked = (BoolOneByte)false;
            f.Gen.GamesSetupCurrentGames();
            int locked = f.Gen.GG_NUM_GAMES;
            Assert.Equal(-1, f.Gen.GG_ALGERIAN_PATIENCE);
            Assert.False(f.Gen.DoesFullGameGameCodeExistInCurrentGamesList(GenClass.GameCode.ALGP));

            extra.AlgerianPatienceUnlocked = (BoolOneByte)true;
            f.Gen.GamesSetupCurrentGames();
            // Unlocking adds exactly one game, and Klondike can still be found by its code.
            Assert.Equal(locked + 1, f.Gen.GG_NUM_GAMES);
            Assert.Equal(GenClass.GameCode.ALGP, f.Gen.GamesGetGameCodeAsCode(f.Gen.GG_ALGERIAN_PATIENCE));
            Assert.Equal(f.Gen.GG_KLONDIKE, f.Gen.GamesGetGameNumFromNameCode(GenClass.GameCode.KLON));
        }
        finally
        {
            // Restores the full games list, since the other tests rely on game numbers from it.
            f.Gen.GamesSetupAllGamesAsCurrentGames(true);
        }
    }
}

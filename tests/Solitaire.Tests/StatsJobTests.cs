/*
 * Checks statistics, scores and awards in two ways. StatsJobsRun is an xUnit class fixture. Its
 * constructor builds an ordered list of harness steps, runs them once against a stub scores
 * server, and stores what each screen showed in public fields. StatsJobTests only reads those
 * fields. Each step depends on the screen the previous step left open. StatsRulesTests calls the
 * stats and scores objects directly on one shared game fixture, starting a fresh game in each
 * case.
 */
using BrasaRix;
using Engine.GUI;
using Solitaire.Core;
using Xunit;
using static Solitaire.Tests.GameHarness;

namespace Solitaire.Tests;

/// <summary>
/// Jobs 7, 8 and 9 in one run of the program: a new player with nine wins behind him wins a
/// FreeCell game, opens the scores from the game's menu bar (local list, submits the score, world
/// list with a score already on the stand-in server), then statistics and awards from the main
/// screen, and a second new player's awards. What each screen showed is kept for the tests below.
/// </summary>
public sealed class StatsJobsRun
{
	/// <summary>
	/// Holds the harness result. Each test checks H.Failure first, so a broken run reports its own
	/// failure instead of a confusing field mismatch.
	/// </summary>
	public readonly GameHarness H;
	/// <summary>
	/// Each entry is one table row with its cells joined by commas, for example "1.,Ann,...".
	/// </summary>
	public string[] Local, World;
	public string Won, Lost, Total, TotalAfterReset;
	public int DaySecs, GameSecs;
	public string WinnerRow;
	public Awards.Level WinnerLevel;
	/// <summary>
	/// Starts at -1 rather than 0, so the test's expected 0 fails if the last step never ran.
	/// </summary>
	public long NewPlayerWins = -1;

	/// <summary>
	/// string.Join writes a null cell text as an empty string, so an empty last cell leaves a
	/// trailing comma.
	/// </summary>
	static string[] Rows(TabPanel tp, int cols) => Enumerable.Range(0, tp.GetNumRows())
		.Select(r => string.Join(",", Enumerable.Range(0, cols).Select(c => tp.GetCellText(r, c)?.Text))).ToArray();

	/// <summary>Lays every card but one king on the foundations, then moves that king up through the game's own pointer handling.</summary>
	static Step Win() => Do(h =>
	{
		// Lists every group, including the deck, and builds a new Card from each card before
		// RemoveAllCards empties the groups.
		var gen = h.Game.GetGen();
		var g = gen.GenCurrent;
		var groups = new[] { g.Tableaus, g.Foundations, g.Cells }.SelectMany(c => Enumerable.Range(0, c.NumGroups).Select(i => c[i])).Append(g.Deck).ToList();
		var all = groups.SelectMany(x => Enumerable.Range(0, x._vars.NumCards).Select(i => new CardsCore.Card(x.GetCard(i)))).ToList();
		groups.ForEach(x => x.RemoveAllCards());
		int fnd = 0;
		// Each suit, in the order it is first seen, fills foundation 0, 1, 2 and then 3 from low
		// rank to high. For the fourth suit only, the king goes to tableau 0, so foundation 3 ends
		// on a queen.
		foreach (var suit in all.GroupBy(c => c._suit))
		{
			foreach (var card in suit.OrderBy(c => c._rank))
				(fnd == 3 && card._rank == CardsCore.Cards.Rank.King ? g.Tableaus[0] : g.Foundations[fnd]).AddCard(card, false, false, true);
			fnd++;
		}
		// As at the end of the move before, the pickable cards and the score follow the board.
		gen.CalcPickupableCards();
		h.Game.GetScores().CalcCurGameScore();
		// First a press on the king at tableau 0, then a mouse move and release over foundation
		// 3's top card. The cursor is forced to the group's position plus its top card's offset,
		// or to the bare group position if the group is empty.
		foreach (var (group, down) in new[] { (g.Tableaus[0], true), (g.Foundations[3], false) })
		{
			gen.CursorPos = gen.OverwriteCursorPos = group._vars.Pos + (group._vars.NumCards > 0 ? group.GetTopCard()._fixedPos : default);
			gen.DoOverwriteCursorPos = true;
			if (!down)
				gen.DoMoveMouse(false);
			gen.MouseButtonPressed(0, down, false);
			gen.DoOverwriteCursorPos = false;
		}
	});

	/// <summary>Taps the window's close (or extra) button, as a finger does on mobile.</summary>
	static Step Close(string collection, bool extra = false) => h =>
	{
		// Returns the result of the callback message as the step's own result.
		var w = h.MWin.GetButtonFromIDs(collection, "MainWin", "Bg").GetWindow();
		return w.SendButtonCallCallbackMessage(extra ? w.GetExtraButton() : w.GetHideButton());
	};

	/// <summary>
	/// Only sets the choice. Each use below is followed by a press on the same Which control.
	/// </summary>
	static Step Which(Options.ScoresWhich which) => Do(h => h.MWin.GetButtonFromIDs("Scores", "MainWin", "Which").ChoiceSetSel((int)which));

	public StatsJobsRun()
	{
		// The server starts before any step and is stopped in the finally block even if Run
		// throws.
		var server = new ScoresServer.Stub.StubServer();
		server.Start();
		var steps = ToMain();
		// Nine recorded wins make this run's FreeCell win the tenth. The step waits until the game
		// time reaches 20 deciseconds before winning, and GameSecs uses integer division, so 27
		// becomes 2. The world list is read only once it holds two rows. Closing Stats with the
		// extra button raises a popup, and pressing OK on it leads to the reset total.
		steps.AddRange(new[] {
			Do(h => h.MWin.GetButtonFromIDs("Main", "MainWin", "Games").PanelSetPos(h.Game.GetGen().GG_FREECELL, 1, 1)),
			Until(h => h.Game.GetGen().CurrentGame == h.Game.GetGen().GG_FREECELL),
			Do(h => { for (int i = 0; i < 9; i++) h.Game.GetAwards().WonGame(h.Game.GetGen().GetCurrentGameCodeAsCode(), 0); }),
			// Another player's score is already on the server.
			Do(h => new Scores(h.AppData, new Engine.Encryption("k", true), false).SubmitScore(Scores.GameId.SolKlondike, 100, 710, 201, h.Game.GetScores().WorldGetSetNumFromCurrentGame(),
				new Scores.Score { SetNum = h.Game.GetScores().WorldGetSetNumFromCurrentGame(), DateAddedUTC = Engine.Date.CurrentDateUtc, UserId = 7, Name = "Ann", CountryCode = "FR", Value1Int32 = 5000, Value2Int32 = 1200 }, null, null, out _)),
			Press("Main", "MainWin", "NewGame"), Until(h => h.MWin.PopupIsOn()), Press("MWIN_POPUP", "MWinPopupWindow", "CANCEL"), WaitFor("INGM"),
			Until(h => h.Game.GetOptions().GetGameOptionsForCurrentGame().GameTimeDeciSecs >= 20), Win(), Until(h => h.Game.GetGen().GenCurrent.GameOver), Frames(30),
			Do(h => GameSecs = h.Game.GetOptions().GetGameOptionsForCurrentGame().GameTimeDeciSecs / 10),
			Press("InGame2", "MainWin", "Scores"), WaitFor("SCOR"), Which(Options.ScoresWhich.GameInDevice), Press("Scores", "MainWin", "Which"), Frames(5),
			Do(h => Local = Rows(h.Game.GetScreens().GetScoresCC()._mainWinScoresTabPanel, 7)),
			Press("Scores", "MainWin", "Submit"), Until(h => h.MWin.PopupIsOn()), Press("MWIN_POPUP", "MWinPopupWindow", "OK"),
			Which(Options.ScoresWhich.World), Press("Scores", "MainWin", "Which"), Until(h => h.Game.GetScreens().GetScoresCC()._mainWinScoresTabPanel.GetNumRows() == 2),
			Do(h => World = Rows(h.Game.GetScreens().GetScoresCC()._mainWinScoresTabPanel, 7)),
			Close("Scores"), WaitFor("INGM"), Press("InGame2", "MainWin", "Main"), WaitFor("MAIN"),
			Press("Main", "MainWin", "Stats"), WaitFor("STAT"),
			Do(h =>
			{
				var s = h.Game.GetScreens().GetStatsCC();
				(Won, Lost, Total) = (s._mainWinWonNumText.GetText(), s._mainWinLostNumText.GetText(), s._mainWinTotalNumText.GetText());
				// Day index 0. The out value is discarded.
				DaySecs = s.GetTimeForAPreviousDay(0, out _);
			}),
			Close("Stats", true), Until(h => h.MWin.PopupIsOn()), Press("MWIN_POPUP", "MWinPopupWindow", "OK"), Frames(2),
			Do(h => TotalAfterReset = h.Game.GetScreens().GetStatsCC()._mainWinTotalNumText.GetText()),
			Close("Stats"), WaitFor("MAIN"), Press("Main", "MainWin", "Awards"), WaitFor("AWAR"),
			Do(h =>
			{
				var awards = h.Game.GetAwards().GetAwards();
				// Single throws unless exactly one task has the title "Winner".
				WinnerLevel = awards.GetTasks().Single(t => t.GetTitle() == "Winner").CompletedLevel;
				WinnerRow = Rows(h.Game.GetScreens().GetAwardsCC()._mainWinTasksTabPanel, 3).Single(r => r.StartsWith("Winner"));
			}),
			Close("Awards"), WaitFor("MAIN"), Press("Main", "MainWin", "PlayerChange"), WaitFor("uSEL"),
			Press("UserSelect", "MainWin", "New"), WaitFor("uNEW"), Press("UserNew", "MainWin", "Name"), Until(h => h.MWin.PopupIsOn()) });
		// Each letter is pressed by its character code: 'B' gives KEY_66 and 'O' gives KEY_79.
		steps.AddRange("BOB".Select(c => Press("MWIN_POPUP", "MainWin", "KEY_" + (int)c)));
		// These are read right after the new player reaches the main screen.
		steps.AddRange(new[] { Press("MWIN_POPUP", "MainWin", "Done"), Press("UserNew", "MainWin", "Continue"), WaitFor("MAIN"),
			Do(h => NewPlayerWins = h.Game.GetAwards().GetAwards().GetTasks().Single(t => t.GetTitle() == "Winner").AmountDone) });
		try
		{
			H = Run(steps.ToArray());
		}
		finally
		{
			server.Stop();
		}
	}
}

/// <summary>
/// Tests in the same xUnit collection do not run in parallel with each other.
/// </summary>
[Collection(GameHarness.Name)]
public class StatsJobTests(StatsJobsRun run) : IClassFixture<StatsJobsRun>
{
	[Fact]
	public void TheWonGameShowsInTheStatisticsAndResetClearsIt()
	{
		Assert.Null(run.H.Failure);
		// Won, lost and total are compared as the screen's text.
		Assert.Equal(("1", "0", "1"), (run.Won, run.Lost, run.Total));
		// Times are kept in seconds: the graph's day average is the game's time.
		Assert.Equal(run.GameSecs, run.DaySecs);
		Assert.Equal("0", run.TotalAfterReset);
	}

	[Fact]
	public void TheScoreShowsInTheLocalListAndAfterSubmittingInTheWorldList()
	{
		Assert.Null(run.H.Failure);
		// Assert.Single requires exactly one local row, and that row must name the player.
		Assert.Contains("Tester", Assert.Single(run.Local));
		Assert.True(File.Exists(Path.Combine(run.H.AppData, "Scores", "FreeCell.scn")));
		Assert.Equal(2, run.World.Length);
		// Ann's 5000 ranks above the tester's score, so hers is row "1.".
		Assert.StartsWith("1.,Ann,", run.World[0]);
		Assert.Contains(",5000", run.World[0]);
		Assert.StartsWith("2.,Tester,", run.World[1]);
	}

	[Fact]
	public void TheTenthWinEarnsTheWinnerBronzeMedal()
	{
		Assert.Null(run.H.Failure);
		Assert.Equal(Awards.Level.Bronze, run.WinnerLevel);
		// The table then shows the next task.
		Assert.Equal("Winner,Win 100 games,", run.WinnerRow);
		// A new player then starts from no wins.
		Assert.Equal(0, run.NewPlayerWins);
	}
}

/// <summary>
/// One fixture serves every test here, so each test starts its own new game first.
/// </summary>
public class StatsRulesTests(SolitaireGameFixture f) : IClassFixture<SolitaireGameFixture>
{
	(int played, int won) Counts()
	{
		// Drops this call's result, then reads played and won for the current game with -1 as the
		// day argument.
		f.Game.GetStats().GetPrevDaysStatsForCurGame();
		f.Game.GetStats().GetGameStats(f.Gen.CurrentGame, -1, out int played, out int won);
		return (played, won);
	}

	[Fact]
	public void AQuitCountsAfterEightMovesAndEachGameOnlyOnce()
	{
		f.NewGame(f.Gen.GG_KLONDIKE);
		// Seven moves, recorded twice, counts nothing.
		f.Game.GetStats().ResetThisGame();
		var vars = f.Gen.GenCurrent.Vars;
		vars.NumPlays = 7;
		f.Game.GetStats().AddCurrentGame(false, true);
		f.Game.GetStats().AddCurrentGame(false, true);
		Assert.Equal((0, 0), Counts());

		f.NewGame(f.Gen.GG_KLONDIKE);
		// A fresh game with eight moves counts as one played game, not won.
		f.Gen.GenCurrent.Vars.NumPlays = 8;
		f.Game.GetStats().AddCurrentGame(false, true);
		Assert.Equal((1, 0), Counts());

		// A win, then the quit that follows it when the next game starts: one game, won.
		f.NewGame(f.Gen.GG_KLONDIKE);
		// The win counts once. The following quit and a repeated call add nothing, which gives
		// played 2 and won 1 overall.
		f.Game.GetStats().AddCurrentGame(true, false);
		f.Game.GetStats().AddCurrentGame(false, true);
		f.Game.GetStats().AddCurrentGame(true, true);
		Assert.Equal((2, 1), Counts());
	}

	[Fact]
	public void AScoreAtOneSpeedKeepsTheLocalScoresOfTheOther()
	{
		f.NewGame(f.Gen.GG_FREECELL);
		var scores = f.Game.GetScores();
		var game = f.Game.GetOptions().GetGameOptionsForCurrentGame();
		// Speed 0 stores 700 and speed 1 stores 800, both with 600 deciseconds of play.
		foreach (sbyte speed in new sbyte[] { 0, 1 })
		{
			f.Game.GetUserOptions().GameSpeed = speed;
			(game.GameScore, game.GameTimeDeciSecs) = (700 + 100 * speed, 600);
			scores.AddGameScore(false);
		}
		// Switching back to speed 0 before reading should show only the 700.
		f.Game.GetUserOptions().GameSpeed = 0;
		scores.ReadCurrentGameScores();
		Assert.True(scores.GetSubsetForRange(Scores.Range.Any, false, 0, false));
		Assert.Equal(700, Assert.Single(scores.GameScoresSubset).Score());
	}

	[Fact]
	public void AnOldStatsFileIsConvertedForEachGameAndMovedAside()
	{
		f.NewGame(f.Gen.GG_KLONDIKE);
		// Writes version 6 data: one Klondike win today, and for FreeCell one win today and one
		// loss the day before.
		var old = new StatsStorageV6(f.Game);
		old.AddCurrentGameToStatsFile(Engine.Date.CurrentDateLocal, true, 0);
		f.NewGame(f.Gen.GG_FREECELL);
		old.AddCurrentGameToStatsFile(Engine.Date.CurrentDateLocal, true, 0);
		old.AddCurrentGameToStatsFile(Engine.Date.CurrentDateLocal.PreviousDay(), false, 0);
		string file = f.Game.GetUser().UserManager.GetUserFileName(f.Game.GetUser().GetNameForFiles(), StatsStorageV6.FILE_EXT, false, true);

		// The converter returns true, and the old file is renamed with ".old" appended.
		Assert.True(f.Game.GetStats().ConvertV6ToV7IfNeeded());
		Assert.False(File.Exists(file));
		Assert.True(File.Exists(file + ".old"));
		Assert.Equal((2, 1), Counts());
		// FreeCell's two games fall on one earlier day.
		Assert.Equal(1, f.Game.GetStats().GetPrevDaysStatsForCurGame());
		f.NewGame(f.Gen.GG_KLONDIKE);
		Assert.Equal((1, 1), Counts());
		// Nothing left to convert.
		Assert.True(f.Game.GetStats().ConvertV6ToV7IfNeeded());
		Assert.Equal((1, 1), Counts());
	}
}

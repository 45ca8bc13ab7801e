/*
 * Drives FreeCell deal 1234 through the real screens as a list of steps that GameHarness.Run calls
 * in order, each again on later updates until it returns true. Layout turns the piles into a
 * string, so undo, redo, continue and restart can be compared with the dealt position. At and Drag
 * turn piles into screen points and touch events, and AllButOneKingHome rewrites the piles so that
 * one drag wins. SavedGameTests skips the screens and reads back the saved game of every variant.
 */
using CardsCore;
using Microsoft.Xna.Framework;
using Solitaire.Core;
using Xunit;
using static Solitaire.Tests.GameHarness;

namespace Solitaire.Tests;

/// <summary>Job 3 (play a game) and job 16 (pause, popups), through the screens as a player uses them.</summary>
[Collection(GameHarness.Name)]
public class PlayJobTests
{
	/// <summary>
	/// Done once the card animation is off, so layouts are read only after a move has finished.
	/// </summary>
	static readonly Step Settled = h => !h.Game.GetAnim().IsOn();

	static GenClass.Gen G(GameHarness h) => h.Game.GetGen().GenCurrent;

	/// <summary>
	/// Piles are joined by spaces and cards by commas as suit then rank, so equal strings mean the
	/// same cards in the same places.
	/// </summary>
	static string Layout(GameHarness h) => string.Join(" ", new[] { G(h).Tableaus, G(h).Cells, G(h).Foundations }
		.SelectMany(c => Enumerable.Range(0, c.NumGroups).Select(i => c[i]))
		.Select(c => string.Join(",", Enumerable.Range(0, c._vars.NumCards).Select(i => c.GetCard(i)._suit + "" + c.GetCard(i)._rank))));

	/// <summary>FreeCell chosen on the main screen's games panel, deal 1234 typed on the deal number popup.</summary>
	static List<Step> FreeCellDeal1234()
	{
		// ToMain makes the named player; the deal number is then typed as KEY_ plus each
		// character's code, so '1' presses KEY_49.
		var steps = ToMain("Player");
		steps.Add(h => Pick("Main", "MainWin", "Games", h.Game.GetGen().GG_FREECELL)(h));
		steps.Add(Press("Main", "MainWin", "Games"));
		steps.Add(Until(h => h.Game.GetGen().CurrentGame == h.Game.GetGen().GG_FREECELL));
		steps.Add(Press("Main", "MainWin", "GameNum"));
		steps.Add(Until(h => h.MWin.PopupIsOn()));
		steps.AddRange("1234".Select(c => Press("MWIN_POPUP", "MainWin", "KEY_" + (int)c)));
		// Done closes the keyboard, and a second popup must be confirmed with OK before the game
		// screen INGM appears.
		steps.AddRange(new[] { Press("MWIN_POPUP", "MainWin", "Done"), Until(h => h.MWin.PopupIsOn()), Press("MWIN_POPUP", "MWinPopupWindow", "OK"), WaitFor("INGM"), Settled });
		return steps;
	}

	/// <summary>The screen point over the top card of a pile, through the game's own pointer mapping.</summary>
	static Vector2 At(GameHarness h, CardGroup g)
	{
		// The point to hit is the pile position plus the top card's offset, or the pile itself
		// when it is empty.
		var w = g._vars.Pos + (g._vars.NumCards > 0 ? g.GetTopCard()._fixedPos : default);
		var vp = h.Game.GetViewport().GameViewportMobile;
		Vector3 P(float x, float y) { var v = new Vector3(); h.Program._graphics.GetScreenPointInViewportStruct(vp, new(x, y), g._vars.Pos.Z + g._vars.StackHeight, ref v); return v; }
		float cx = vp.X + vp.Width / 2f, cy = vp.Y + vp.Height / 2f;
		// Near the viewport centre the mapping is taken as linear: o is where the centre lands at
		// the pile's height, and dx and dy are how far one pixel right or down moves it.
		Vector3 o = P(cx, cy), dx = P(cx + 1, cy) - o, dy = P(cx, cy + 1) - o, d = w - o;
		float det = dx.X * dy.Y - dx.Y * dy.X;
		// Cramer's rule solves d = sx·dx + sy·dy; with dx (2,0), dy (0,2) and d (10,4), det is 4
		// and the point is the centre plus (5,2).
		return new(cx + (d.X * dy.Y - d.Y * dy.X) / det, cy + (dx.X * d.Y - dx.Y * d.X) / det);
	}

	/// <summary>
	/// The end is set on the first call, so the wait counts from when the step starts; each Step
	/// object serves one wait.
	/// </summary>
	static Step Wait(double seconds) { DateTime? end = null; return h => DateTime.Now >= (end ??= DateTime.Now.AddSeconds(seconds)); }

	static void Touch(GameHarness h, Engine.Input.InputEventType type, Vector2 at) => h.Game.ProcessInput(new Engine.Input.InputEvent { Type = type, Pos = at });

	/// <summary>A finger drags the top card of one pile onto another, over a few updates.</summary>
	static Step Drag(Func<GenClass.Gen, CardGroup> from, Func<GenClass.Gen, CardGroup> to)
	{
		// Stage 0 presses at the source, stages 1 to 4 each move a fifth of the way, and stage 5
		// ends at the target; the step returns true on its sixth call.
		int stage = 0;
		Vector2 a = default, b = default;
		return h =>
		{
			if (stage == 0) { a = At(h, from(G(h))); b = At(h, to(G(h))); }
			Touch(h, stage == 0 ? Engine.Input.InputEventType.TouchPressed : stage < 5 ? Engine.Input.InputEventType.TouchMoved : Engine.Input.InputEventType.TouchMoveEnded, Vector2.Lerp(a, b, stage / 5f));
			return ++stage > 5;
		};
	}

	/// <summary>Every card on its foundation but the last king, which waits on the first tableau.</summary>
	static void AllButOneKingHome(GameHarness h)
	{
		var g = G(h);
		var groups = new[] { g.Tableaus, g.Cells, g.Foundations }.SelectMany(c => Enumerable.Range(0, c.NumGroups).Select(i => c[i])).ToList();
		// Copies are taken before the piles are emptied.
		var all = groups.SelectMany(c => Enumerable.Range(0, c._vars.NumCards).Select(i => new Card(c.GetCard(i)))).ToList();
		groups.ForEach(c => c.RemoveAllCards());
		int fnd = 0;
		// Each suit, in order of first appearance, fills the next foundation by rising rank; in
		// the fourth group the king goes to the first tableau instead.
		foreach (var suit in all.GroupBy(c => c._suit))
		{
			foreach (var card in suit.OrderBy(c => c._rank))
				(fnd == 3 && card._rank == Cards.Rank.King ? g.Tableaus[0] : g.Foundations[fnd]).AddCard(card, false, false, true);
			fnd++;
		}
		// Piles were rewritten directly, so which cards can be picked up is worked out again.
		h.Game.GetGen().CalcPickupableCards();
	}

	static string SavedGame(GameHarness h) => Path.Combine(h.AppData, "SavedGames", "Player_FreeCell.s3d");

	[Fact]
	public void AGameIsDealtPlayedUndoneLeftContinuedAndWon()
	{
		string dealt = null, moved = null;
		var steps = FreeCellDeal1234();
		// The score check waits until the status bar shows the same nonzero text as the scores,
		// and both time texts hold a colon.
		steps.AddRange(new[] { Do(h => dealt = Layout(h)), Check(h => G(h).Vars.ShuffleSeed == 1234 && G(h).Cells[0]._vars.NumCards == 0, "deal 1234"),
			Drag(g => g.Tableaus[0], g => g.Cells[0]), Settled, Check(h => G(h).Cells[0]._vars.NumCards == 1, "the card was not moved to the free cell"),
			Until(h => h.Game.GetScreens().GetStatbarCC() is var s && s._mainWinGameScoreButton?.Text == h.Game.GetScores().GetGameScoreStr().Text && s._mainWinGameScoreButton.Text != "0"
				&& s._mainWinGameTimeButton.Text?.Contains(':') == true && s._mainWinClockText.Text?.Contains(':') == true),
			Press("InGame2", "MainWin", "Undo"), Settled, Check(h => Layout(h) == dealt, "undo did not restore the deal"),
			Press("InGame2", "MainWin", "Redo"), Settled, Do(h => moved = Layout(h)), Check(h => moved != dealt, "redo"),
			Press("InGame2", "MainWin", "Main"), WaitFor("MAIN"), Check(h => File.Exists(SavedGame(h)), "no saved game"),
			Press("Main", "MainWin", "ContinueGame"), WaitFor("INGM"), Settled, Check(h => Layout(h) == moved, "the continued game differs"),
			Do(AllButOneKingHome), Drag(g => g.Tableaus[0], g => g.Foundations[3]), Until(h => G(h).GameOver), Until(h => h.Game.GetAnimGameOver().IsOn()),
			Check(h => !File.Exists(SavedGame(h)), "the won game is still saved"),
			Do(h => { Touch(h, Engine.Input.InputEventType.TouchPressed, new(400, 300)); Touch(h, Engine.Input.InputEventType.TouchTapEnded, new(400, 300)); }), WaitFor("SCOR"),
			Check(h => h.MWin.PopupIsOn(), "no score popup after the win") });
		string failure = Run(steps.ToArray()).Failure;
		Assert.True(failure == null, failure);
	}

	[Fact]
	public void PauseStopsTheClockAndTheRestartPopupRedealsTheDeal()
	{
		string dealt = null, clock = null;
		var steps = FreeCellDeal1234();
		// The clock text read at pause must be unchanged 1.5 s later, and RestartCurrent must give
		// the dealt layout.
		steps.AddRange(new[] { Do(h => dealt = Layout(h)), Drag(g => g.Tableaus[0], g => g.Cells[0]), Settled,
			Press("InGame2", "MainWin", "Pause"), WaitFor("PAUS"), Do(h => clock = h.Game.GetGameTime().GetTimeStr().Text), Wait(1.5),
			Check(h => h.Game.GetGameTime().IsGamePaused() && h.Game.GetGameTime().GetTimeStr().Text == clock, "the clock ran on in the pause"),
			Press("Pause", "MainWin", "Box"), WaitFor("INGM"), Check(h => !h.Game.GetGameTime().IsGamePaused(), "still paused"),
			Press("InGame2", "MainWin", "Restart"), WaitFor("POPU"), Press("Popup", "MainWin", "RestartCurrent"), WaitFor("INGM"), Settled,
			Check(h => Layout(h) == dealt, "the restart did not redeal deal 1234") });
		string failure = Run(steps.ToArray()).Failure;
		Assert.True(failure == null, failure);
	}
}

/// <summary>The saved game (GenClass.QuickMoveAndSave.cs, GenClass.ResumeAndStdSetup.cs) of every variant reads back as it was written.</summary>
public class SavedGameTests(SolitaireGameFixture f) : IClassFixture<SolitaireGameFixture>
{
	/// <summary>
	/// Unlike Layout, this also covers fans, reserves, deck, waste and each card's face-up flag.
	/// </summary>
	static string Cards(GenClass.Gen g) => string.Join(" ", new[] { g.Tableaus, g.Cells, g.Foundations, g.Fans, g.Reserves }
		.SelectMany(c => Enumerable.Range(0, c.NumGroups).Select(i => c[i])).Append(g.Deck).Append(g.Waste)
		.Select(c => string.Join(",", Enumerable.Range(0, c._vars.NumCards).Select(i => c.GetCard(i)._suit + "" + c.GetCard(i)._rank + c.GetCard(i).IsFaceUp()))));

	[Fact]
	public void EveryVariantReadsBackTheGameItSaved()
	{
		// A failing variant is named by its game file name in the assertion message.
		for (int i = 0; i < f.Gen.GG_NUM_GAMES; i++)
		{
			f.NewGame(i);
			var file = f.Gen.GetCurrentSavedGameFilename(GenClass.SaveGameFilenameType.Normal, true);
			Assert.True(f.Gen.WriteGenToSavedGameFile(file, f.Gen.GenCurrent, true));
			var read = f.Gen.ReadGenFromSavedGameFile(file, false, null, true, out bool ok);
			Assert.True(ok, f.Gen.GetGameFilename(i));
			Assert.Equal(Cards(f.Gen.GenCurrent), Cards(read));
		}
	}
}

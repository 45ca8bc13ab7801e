/*
 * Drives the full game through GameHarness as a list of steps. WaitFor waits for a screen id,
 * Until for a condition, Press and Tap work a button by collection, window and id, and Do runs any
 * code. Run executes the steps and records Failure and Errors. ToMain creates user TESTER with
 * country GB and reaches the main screen. Locals are filled by Do steps during Run and asserted
 * after it returns. Private fields of ScriptButton, TutPlay and AnimPlayer are read by reflection.
 * The Collection attribute keeps these tests from running in parallel with others in the same
 * collection.
 */
using System.Reflection;
using Engine.GUI;
using Solitaire.Core;
using Xunit;
using static Solitaire.Tests.GameHarness;

namespace Solitaire.Tests;

/// <summary>Rules, tutorials and tips; replays; the full-version preview.</summary>
[Collection(GameHarness.Name)]
public class HelpJobTests
{
	/// <summary>
	/// Flags for reading private instance fields by reflection.
	/// </summary>
	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

	static List<Step> ToMain()
	{
		// The steps dismiss the first popup, choose New, and type the name one key at a time. Then
		// they press Done, pick GB on the country panel and press Continue until MAIN appears.
		var steps = new List<Step> { WaitFor("uSEL"), Until(h => h.MWin.PopupIsOn()), Press("MWIN_POPUP", "MWinPopupWindow", "OK"), Until(h => !h.MWin.PopupIsOn()),
			Press("UserSelect", "MainWin", "New"), WaitFor("uNEW"), Until(h => h.MWin.PopupIsOn()) };
		// Each key id is KEY_ plus the character code, so 'T' becomes KEY_84.
		steps.AddRange("TESTER".Select(c => Press("MWIN_POPUP", "MainWin", "KEY_" + (int)c)));
		steps.AddRange(new[] { Press("MWIN_POPUP", "MainWin", "Done"), Until(h => !h.MWin.PopupIsOn()), Press("UserNew", "MainWin", "Country"), WaitFor("mCTY"),
			Do(h => h.MWin.GetButtonFromIDs("Country", "MainWin", "Country").PanelSetPos(h.Modules.Countries.GetCountryNumFromCode("GB"))),
			Press("Country", "MainWin", "Continue"), WaitFor("uNEW"), Press("UserNew", "MainWin", "Continue"), WaitFor("MAIN") });
		return steps;
	}

	/// <summary>Queues the title-bar Back (hide) or extra button of the collection's main window, as a click does.</summary>
	static Step TitleBar(string collection, bool extra) => h =>
	{
		// The first MainWin across the collection's window layers. The step returns false when the
		// button is missing or hidden.
		var w = h.MWin.GetDesktop()._collections.First(c => c._id == collection)._windows.SelectMany(l => l).First(w => w._id == "MainWin");
		var b = extra ? w.GetExtraButton() : w.GetHideButton();
		return b != null && b.IsShown() && w.SendButtonCallCallbackMessage(b);
	};

	/// <summary>Picks the game on the main screen's games panel, as a tap on its row does.</summary>
	static IEnumerable<Step> SelectGame(string code) => new[]
	{
		Do(h => { h.MWin.GetButtonFromIDs("Main", "MainWin", "Games").PanelSetPos(h.Game.GetGen().GamesGetGameNumFromNameCode(code, false)); h.Game.GetScreens().GetMainCC().GamesPanelCB(); }),
		Until(h => h.Game.GetGen().GamesGetGameCodeAsString(h.Game.GetGen().CurrentGame) == code)
	};

	/// <summary>
	/// Counts TutPlay's private _moves list only while the tutorial stage is TutPlay; any other
	/// stage gives 0.
	/// </summary>
	static int TutMoves(GameHarness h) => h.Game.GetTutorials().Stage == Tutorials.TutStage.TutPlay ? ((System.Collections.IList)typeof(TutPlay).GetField("_moves", Private).GetValue(h.Game.GetTutPlay())).Count : 0;

	static bool PlaybackEnded(GameHarness h) => (sbyte)typeof(AnimPlayer).GetField("_playing", Private).GetValue(h.Game.GetAnimPlayer()) == 2;

	/// <summary>
	/// Sends the button's click only when the button exists and is enabled.
	/// </summary>
	static Step PopupButton(Func<MWin, Button> button) => h => { var b = button(h.MWin); return b != null && b.IsEnabled() && b.GetWindow().SendButtonCallCallbackMessage(b); };

	[Fact]
	public void RulesTutorialsAndTips()
	{
		// Filled by Do steps while Run executes, then checked afterwards.
		string rules = null;
		List<float> lineYs = null;
		var tips = new List<string>();
		string[] expectedTips = null;
		var tutorials = new Dictionary<string, int>();
		var steps = ToMain();
		steps.AddRange(SelectGame("KLON"));
		steps.AddRange(new[] { Press("Main", "MainWin", "Rules"), WaitFor("HELP"),
			Do(h => rules = ((ScriptButton.ScriptInfo)typeof(ScriptButton).GetField("_info", Private).GetValue(h.MWin.GetButtonFromIDs("Help", "MainWin", "Script"))).Text),
			// A paragraph cut short by a marker, and one that wraps, take a row per line: no two lines share a Y.
			Do(h => { var s = (ScriptButton)h.MWin.GetButtonFromIDs("Help", "MainWin", "Script"); s.SetContent("Short<2<" + string.Concat(Enumerable.Repeat("a paragraph that wraps ", 20)) + "<1<After");
				// The real rules text is put back after the layout check, so later steps see the
				// original content.
				lineYs = ((ScriptButton.ScriptInfo)typeof(ScriptButton).GetField("_info", Private).GetValue(s)).LineInfos.Where(l => l.LineInfo != null).Select(l => l.LineInfo.Pos.Y).ToList(); s.SetContent(rules); }),
			TitleBar("Help", true), WaitFor("INGM"), Until(h => TutMoves(h) > 0), Do(h => tutorials["KLON"] = TutMoves(h)),
			Press("InGame2", "MainWin", "Main"), WaitFor("MAIN") });
		// Games whose hints come from Content/Solitaire/Tutorials/<code>.tut (BADO, LBLU: one card at a time; GIZA: pairs of 13; AGBE: ranks wrap).
		foreach (var code in new[] { "AGBE", "BADO", "GIZA", "LBLU" })
		{
			// Errors are counted before each game, so only new ones count. A TutPlay error records
			// -1, which the later assertion rejects.
			int errors = 0;
			steps.AddRange(SelectGame(code));
			steps.AddRange(new[] { Do(h => errors = h.Errors.Count), Press("Main", "MainWin", "Rules"), WaitFor("HELP"), TitleBar("Help", true), WaitFor("INGM"),
				Until(h => TutMoves(h) > 0 || h.Game.GetTutorials().Stage == Tutorials.TutStage.TutPlayNoMoves),
				Do(h => tutorials[code] = h.Errors.Skip(errors).Any(e => e.Contains("TutPlay")) ? -1 : TutMoves(h)),
				Do(h => h.Game.GetGameMenu().ReturnToMainMenu(SolGameMenu.GameMenuRmmType.FromInGameMenu)), WaitFor("MAIN") });
		}
		// No moves to the next tip and OK back to the previous, so the first and third texts
		// match. Cancel closes the popup.
		steps.AddRange(new[] { Do(h => expectedTips = new[] { "Tips_GameSpeeds", "Tips_ColoredDecks", "Tips_GameSpeeds" }.Select(t => Engine.Languages.LS(t).Text).ToArray()), Press("Main", "MainWin", "Tips"), Until(h => h.MWin.PopupIsOn()), Do(h => tips.Add(h.MWin.PopupGetMessageButton().Text)),
			PopupButton(m => m.PopupGetNoButton()), Do(h => tips.Add(h.MWin.PopupGetMessageButton().Text)),
			PopupButton(m => m.PopupGetOkButton()), Do(h => tips.Add(h.MWin.PopupGetMessageButton().Text)), PopupButton(m => m.PopupGetCancelButton()), Until(h => !h.MWin.PopupIsOn()) });
		// Every variant's rules text (GenClass.GameStringsList.cs) finds each of its tokens in the English texts.
		var missing = new List<string>();
		// Selects each game in turn and rebuilds its help texts, keeping only the "Token not
		// found" errors that these rebuilds add.
		steps.Add(Do(h => { int e = h.Errors.Count; for (int n = 0; n < h.Game.GetGen().GG_NUM_GAMES; n++) { h.Game.GetGen().SetGame(n); h.Game.GetScreens().GetHelpCC().SetTexts(); } missing.AddRange(h.Errors.Skip(e).Where(x => x.Contains("Token not found"))); }));

		var h = Run(steps.ToArray());

		Assert.Null(h.Failure);
		Assert.Contains("Build down alternate colour", rules);
		// The Y values must strictly increase, so no two lines share a row.
		Assert.True(lineYs.Count > 3 && lineYs.Zip(lineYs.Skip(1)).All(p => p.Second > p.First), string.Join(", ", lineYs));
		// A value of 0 or -1 fails, naming the game.
		Assert.All(tutorials, t => Assert.True(t.Value > 0, t.Key + " tutorial shows no moves"));
		// A new player's first tip is the first of the list; Next and Previous step through it.
		Assert.Equal(expectedTips, tips);
		Assert.Empty(missing);
	}

	[Fact]
	public void TipsNextTakesASecondTapAtTheSameSpot()
	{
		var tips = new List<string>();
		string[] expectedTips = null;
		var steps = ToMain();
		// Here the first tap on No shows ColoredDecks, and a second tap at the same spot must move
		// on to Tutorials.
		steps.AddRange(new[] { Do(h => expectedTips = new[] { "Tips_ColoredDecks", "Tips_Tutorials" }.Select(t => Engine.Languages.LS(t).Text).ToArray()),
			Tap(h => h.MWin.GetButtonFromIDs("Main", "MainWin", "Tips")), Until(h => h.MWin.PopupIsOn()),
			Tap(h => h.MWin.PopupGetNoButton()), Do(h => tips.Add(h.MWin.PopupGetMessageButton().Text)),
			Tap(h => h.MWin.PopupGetNoButton()), Do(h => tips.Add(h.MWin.PopupGetMessageButton().Text)) });

		var h = Run(steps.ToArray());

		Assert.Null(h.Failure);
		Assert.Equal(expectedTips, tips);
	}

	[Fact]
	public void ReplaysPlayInThePlayerAndTutorialVideosOpenFromTheRules()
	{
		// Filled during Run by the player steps.
		int waste = -1, speed = -1;
		bool paused = false;
		string tutorialVideo = null;
		var steps = ToMain();
		steps.AddRange(new[] { Press("Main", "MainWin", "Videos"), WaitFor("VIDS"),
			Do(h => { var b = h.MWin.GetButtonFromIDs("Videos", "MainWin", "Type"); b.ChoiceSetSel((int)AnimPlayer.DirType.Tutorials); b.GetWindow().SendButtonCallCallbackMessage(b); }),
			Do(h => ((TabPanel)h.MWin.GetButtonFromIDs("Videos", "MainWin", "Videos")).SelectRow(Enumerable.Range(0, h.Game.GetVideos().GetNumVideos()).First(i => h.Game.GetVideos().GetVideoInfo(i).GameCode == "KLON"), 1, true, 0)),
			Press("Videos", "MainWin", "View"), WaitFor("PLYR"),
			Press("Player", "MainWin", "Play"), Do(h => paused = h.Game.GetAnimPlayer().IsPlaybackPaused()), Press("Player", "MainWin", "Play"),
			Press("Player", "MainWin", "Faster"), Do(h => speed = h.Game.GetAnimPlayer().GetPlaybackSpeed()),
			// The Klondike replay ends with a click on the stock, which turns three cards to the waste.
			Until(PlaybackEnded), Do(h => waste = h.Game.GetGen().GenCurrent.Waste._vars.NumCards),
			Press("Player", "MainWin", "Done"), WaitFor("VIDS"), TitleBar("Videos", false), WaitFor("MAIN") });
		// After the replay, FreeCell's rules open the player through the title bar's extra button
		// rather than tutorial play.
		steps.AddRange(SelectGame("FRCE"));
		steps.AddRange(new[] { Press("Main", "MainWin", "Rules"), WaitFor("HELP"), TitleBar("Help", true), WaitFor("PLYR"),
			Do(h => tutorialVideo = h.Game.GetGen().GamesGetGameCodeAsString(h.Game.GetGen().CurrentGame)), Until(PlaybackEnded), Press("Player", "MainWin", "Done"), WaitFor("MAIN") });

		var h = Run(steps.ToArray());

		Assert.Null(h.Failure);
		Assert.True(paused);
		// Pressing Faster once during playback is expected to leave a speed of 3.
		Assert.Equal(3, speed);
		Assert.Equal(3, waste);
		Assert.Equal("FRCE", tutorialVideo);
		// No error from AnimPlayer may appear during either playback.
		Assert.DoesNotContain(h.Errors, e => e.Contains("AnimPlayer"));
	}

	[Fact]
	public void FullVersionPreviewCyclesSamplesAndOpensTheStorePage()
	{
		var games = new List<string>();
		bool stillPlaying = true;
		int started = 0;
		var steps = ToMain();
		// Opens the preview, records the first sample's name, moves to the next and records it,
		// then presses Get and Done.
		steps.AddRange(new[] { Press("Main", "MainWin", "Reg1"), WaitFor("FINF"), Until(h => h.Game.GetAnimPlayer().IsPlaying()),
			Do(h => games.Add(h.MWin.GetButtonFromIDs("FullInfo", "MainWin", "CurGameName").Text)),
			Press("FullInfo", "MainWin", "NextGame"), Do(h => games.Add(h.MWin.GetButtonFromIDs("FullInfo", "MainWin", "CurGameName").Text)),
			Do(h => started = global::Android.Content.Context.StartedActivities.Count), Press("FullInfo", "MainWin", "Get"),
			Press("FullInfo", "MainWin", "Done"), WaitFor("MAIN"), Do(h => stillPlaying = h.Game.GetAnimPlayer().IsPlaying()) });

		var h = Run(steps.ToArray());

		Assert.Null(h.Failure);
		Assert.Equal(new[] { "FreeCell", "Spider" }, games.OrderBy(g => g));
		// Leaving the preview stops its playback.
		Assert.False(stillPlaying);
		var intent = global::Android.Content.Context.StartedActivities[started];
		Assert.Equal((global::Android.Content.Intent.ActionView, "market://details?id=com.telrilia.Solitaire3D7"), (intent.Action, intent.Data.ToString()));
	}
}

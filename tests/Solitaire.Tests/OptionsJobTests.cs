/*
 * Drives the whole app through GameHarness steps to change options on the Options screens, then
 * starts a second run on the same app-data folder to check that the changes were kept. ToMain
 * creates the player TESTER from the player-select screen and reaches the main screen, and
 * ToOptions goes on into Options. Each test appends its own steps and hands them to Run, then
 * checks Failure, the screens shown or the logged errors. The Collection attribute puts these
 * tests in the harness collection, so xUnit does not run them alongside other tests in that
 * collection.
 */
using Engine.GUI;
using Xunit;
using static Solitaire.Tests.GameHarness;

namespace Solitaire.Tests;

[Collection(GameHarness.Name)]
public class OptionsJobTests
{
	static List<Step> ToMain()
	{
		// Closes the popup shown on the player-select screen, then opens the new-player name
		// popup.
		var steps = new List<Step> { WaitFor("uSEL"), Until(h => h.MWin.PopupIsOn()), Press("MWIN_POPUP", "MWinPopupWindow", "OK"), Until(h => !h.MWin.PopupIsOn()),
			Press("UserSelect", "MainWin", "New"), WaitFor("uNEW"), Until(h => h.MWin.PopupIsOn()) };
		// Types the name by pressing one key button per letter, named by its character code: 'T'
		// presses "KEY_84".
		steps.AddRange("TESTER".Select(c => Press("MWIN_POPUP", "MainWin", "KEY_" + (int)c)));
		// Sets the country panel straight to GB's position rather than scrolling to it, then
		// continues to the main screen.
		steps.AddRange(new[] { Press("MWIN_POPUP", "MainWin", "Done"), Until(h => !h.MWin.PopupIsOn()), Press("UserNew", "MainWin", "Country"), WaitFor("mCTY"),
			Do(h => h.MWin.GetButtonFromIDs("Country", "MainWin", "Country").PanelSetPos(h.Modules.Countries.GetCountryNumFromCode("GB"))),
			Press("Country", "MainWin", "Continue"), WaitFor("uNEW"), Press("UserNew", "MainWin", "Continue"), WaitFor("MAIN") });
		return steps;
	}

	static List<Step> ToOptions() => ToMain().Append(Press("Main", "MainWin", "Options")).Append(WaitFor("mOPT")).ToList();

	static Button B(GameHarness h, string id) => h.MWin.GetButtonFromIDs("Options", "MainWin", id);
	/// <summary>
	/// Enters an options sub screen by its four-character id rather than pressing its tab button.
	/// </summary>
	static Step Tab(string subScreenId) => Do(h => h.Game.GetScreens().GetModulesScreens().GetOptionsCC().EnterSubScreen(new Engine.FourCharId(subScreenId)));
	/// <summary>
	/// Sends the hide-button callback of the window that holds the given button, as pressing its
	/// back button would.
	/// </summary>
	static Step Back(string buttonInWindow) => Do(h => { var w = B(h, buttonInWindow).GetWindow(); w.SendButtonCallCallbackMessage(w.GetHideButton()); });
	/// <summary>
	/// Reads every entry label of a choice button through reflection on the non-public
	/// ChoiceGetTextForEntry and joins them with '#'.
	/// </summary>
	static string Texts(Button choice) => string.Join("#", Enumerable.Range(0, choice.ChoiceGetNumItems())
		.Select(i => (string)typeof(Button).GetMethod("ChoiceGetTextForEntry", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(choice, new object[] { i })));

	[Fact]
	public void Options_ChangedOnTheScreens_AreSavedAndUsedNextRun()
	{
		// Filled in by a step during the first run and read by a check in the second run.
		short set = -1;
		var steps = ToOptions();
		// Undo entry 2 becomes UndoLevel 2. The set is the next one, wrapping to 0 after the last.
		// Card5 becomes back number 4 with Back5.png. Entry 1 of AlwaysStart makes the next run
		// start with this player.
		steps.AddRange(new[] { Tab("GENo"), Do(h => B(h, "Undo").ChoiceSetSel(2, 1)),
			Tab("SETo"), Do(h => { set = (short)((h.Game.GetSets().GetCurSetVarMobile() + 1) % h.Game.GetSets().SetsListMobile.Count); B(h, "Set").PanelSetPos(set, 1); }),
			Tab("DEKo"), Press("Options", "MainWin", "Card5"),
			Do(h => B(h, "Deck").PanelSetPos(h.Game.GetDecks().GetCurrentDeckNumFromShortNameMobile("Cassandre").Value, 1)), Until(h => !h.MWin.PopupIsOn()),
			Tab("DISo"), Until(h => B(h, "Spacing")?.IsShown() == true), Check(h => Texts(B(h, "Spacing")) == "None#Small#Medium#Large", "spacing labels"),
			Tab("STRo"), Do(h => B(h, "AlwaysStart").ChoiceSetSel(1, 1)),
			Back("Type"), WaitFor("MAIN") });
		var first = Run(steps.ToArray());
		Assert.Null(first.Failure);

		// Always start with the last player: the next run goes to the main screen by itself.
		var next = Run(Path.GetDirectoryName(first.AppData), WaitFor("MAIN"),
			Check(h => h.Game.GetUserOptions(false).Misc.UndoLevel == 2, "undo level"),
			Check(h => h.Game.GetSets().GetCurSetVarMobile() == set && h.Game.GetSets().BoardMainTexMobile.IsOk(), "background"),
			Check(h => h.Game.GetDecks().Options.CurBackMobile == 4 && h.Game.GetDecks().GetCardBackFilenameMobile().EndsWith("Back5.png"), "card back"),
			Check(h => h.Game.GetDecks().GetCardDecksFilenameMobile().Contains("Cassandre"), "deck"));
		Assert.Null(next.Failure);
		Assert.DoesNotContain("uNEW", next.Screens);
	}

	[Fact]
	public void Backgrounds_PickedPhotoIsDrawn_CancelledPickKeepsTheBoard()
	{
		var steps = ToOptions();
		// The first GetPhoto press has no file to pick, so the pick is cancelled and no custom
		// photo is used. Setting FileToPick makes the second press load the picture, which must
		// give a 320-wide board and write SelectedBoard.tga.
		steps.AddRange(new[] { Tab("SETo"), Press("Options", "MainWin", "GetPhoto"), Until(h => !h.MWin.PopupIsOn()),
			Check(h => !h.Game.GetSets().Options.UsingCustomPhoto, "cancelled pick"),
			Do(h => global::Android.App.Activity.FileToPick = Path.Combine(AppContext.BaseDirectory, "Content/IGA/SolitaireAndroid1.jpg")),
			Press("Options", "MainWin", "GetPhoto"), Until(h => h.Game.GetSets().Options.UsingCustomPhoto),
			Check(h => h.Game.GetSets().BoardMainTexMobile.GetWidth() == 320 && File.Exists(Path.Combine(h.AppData, "SelectedBoard.tga")), "photo board") });
		try
		{
			var h = Run(steps.ToArray());
			Assert.Null(h.Failure);
			Assert.DoesNotContain(h.Errors, e => e.Contains("rendering") || e.Contains("Already Called"));
		}
		finally
		{
			// FileToPick is static, so it is cleared even on failure; otherwise later tests would
			// get a picked file.
			global::Android.App.Activity.FileToPick = null;
		}
	}

	[Fact]
	public void ViewMode_PhoneChosen_ShowsThePhoneListAndIsKept()
	{
		var steps = ToOptions();
		// Entry 0 of HybridMode switches to phone mode. The Options screen then shows the tab
		// button whose list holds GetPhoto, and the next run on the same folder starts in phone
		// mode.
		steps.AddRange(new[] { Tab("GENo"), Do(h => B(h, "HybridMode").ChoiceSetSel(0, 1)), Until(h => B(h, "_OPT_SETo")?.IsShown() == true),
			Press("Options", "MainWin", "_OPT_SETo"), Until(h => B(h, "GetPhoto")?.IsShown() == true) });
		var first = Run(steps.ToArray());
		Assert.Null(first.Failure);
		Assert.Null(Run(Path.GetDirectoryName(first.AppData), WaitFor("uSEL"), Check(h => Engine.Platform.IsPhone(), "phone mode")).Failure);
	}

	[Fact]
	public void About_WhatsNewAndLogs_CopiedLogHoldsTheLogLines()
	{
		var steps = ToMain();
		// Logs a marker first, so that after CopyAll the clipboard must hold that line, tagged
		// [Info] and ending with the marker text.
		steps.AddRange(new[] { Do(h => Engine.Log.Info("marker for the log copy")),
			Press("Main", "MainWin", "About"), WaitFor("ABOU"),
			Press("About", "MainWin", "WhatsNew"), Until(h => h.MWin.PopupIsOn()), Check(h => h.MWin.PopupGetScriptButton() != null, "what's new"),
			Do(h => h.MWin.PopupTurnOff()), Until(h => !h.MWin.PopupIsOn()),
			Press("About", "MainWin", "Log"), WaitFor("mLOG"), Press("Log", "MainWin", "CopyAll"), Until(h => h.MWin.PopupIsOn()) });
		Assert.Null(Run(steps.ToArray()).Failure);
		var lines = Engine.Clipboard.GetString().Split('\n');
		Assert.Contains(lines, l => l.Contains("[Info]") && l.EndsWith("> marker for the log copy"));
	}
}

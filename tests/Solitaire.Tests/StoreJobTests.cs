/*
 * Drives the store screens end to end: buying the deck pack through the billing plugin, redeeming
 * a code, recommending to contacts through a local HTTP listener, the ads for other games, the
 * prompt at the 25th run and the exit. Each test begins with ToMain, which makes a player with a
 * country, and then adds its own steps. PopupSays waits for a popup message, records it and closes
 * it, and the recorded lists are compared with the exact messages at the end. Started Android
 * activities are counted before and after a test to see which pages it opened.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Engine.GUI;
using Plugin.InAppBilling;
using Xunit;
using static Solitaire.Tests.GameHarness;
using Intents = global::Android.Content.Context;

namespace Solitaire.Tests;

/// <summary>
/// The DLC deck pack, recommend to contacts, other games, the review prompt and the exit, used
/// through their screens.
/// </summary>
[Collection(GameHarness.Name)]
public class StoreJobTests
{
	/// <summary>
	/// Adding this id to the plugin's owned set makes the second Buy succeed.
	/// </summary>
	const string DeckPackId = "com.telrilia.solitaire.deckspack1";

	/// <summary>
	/// No Done press here, so callers decide how the keyboard is closed.
	/// </summary>
	static IEnumerable<Step> Type(string text) => text.Select(c => Press("MWIN_POPUP", "MainWin", "KEY_" + (int)c));

	/// <summary>Taps a text field and types the text on the keyboard popup it opens.</summary>
	static IEnumerable<Step> Enter(string collectionId, string buttonId, string text) =>
		new[] { Tap(collectionId, "MainWin", buttonId), Until(h => h.MWin.PopupIsOn()) }.Concat(Type(text))
			.Concat(new[] { Press("MWIN_POPUP", "MainWin", "Done"), Until(h => !h.MWin.PopupIsOn()) });

	/// <summary>
	/// The end is set on the first call, so the wait starts when the step runs.
	/// </summary>
	static Step Wait(double seconds) { DateTime? t = null; return h => DateTime.Now >= (t ??= DateTime.Now.AddSeconds(seconds)); }

	/// <summary>A tap: the pointer moves onto the button, which is pressed and released.</summary>
	static Step Tap(string collectionId, string windowId, string buttonId) => h => Tap(h.MWin.GetButtonFromIDs(collectionId, windowId, buttonId, false));

	static bool Tap(Button b)
	{
		// A missing or hidden button gives false, so the step is tried again on a later update.
		if (b == null || !b.IsShown())
			return false;
		b.Activate();
		// The release is sent only when the press was taken, and the tap counts only when both are
		// taken.
		return b.HandleMouseButtonPressed(0, true, 0, false) && b.HandleMouseButtonPressed(0, false, 0, true);
	}

	/// <summary>Taps the button a tab panel shows in one of its cells.</summary>
	static Step TapCell(string collectionId, string panelId, int row, int column) => h =>
	{
		// The rows are private, so they are read by reflection and the cell's InnerButton through
		// dynamic; the result is false until the row exists.
		var rows = (System.Collections.IList)typeof(TabPanel).GetField("_rows", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(h.MWin.GetButtonFromIDs(collectionId, "MainWin", panelId));
		return rows.Count > row && Tap(((dynamic)rows[row]).Cells[column].InnerButton as Button);
	};

	/// <summary>The message of the popup on screen, once it is up and not a passing notice.</summary>
	static string Popup(GameHarness h) => h.MWin.PopupIsOn() ? h.MWin.GetButtonFromIDs("MWIN_POPUP", "MWinPopupWindow", "MSG", false)?.Text : null;

	static Step PopupSays(string text, List<string> seen) => h =>
	{
		// Any other message, or no popup, leaves the step waiting.
		if (Popup(h) is not string s || !s.Contains(text))
			return false;
		seen.Add(s);
		// Closed here so that the next step does not see the same message.
		h.MWin.PopupTurnOff();
		return true;
	};

	static List<Step> ToMain()
	{
		// The first popup on the player list is closed with OK before a new player is made.
		var steps = new List<Step> { WaitFor("uSEL"), Until(h => h.MWin.PopupIsOn()), Press("MWIN_POPUP", "MWinPopupWindow", "OK"), Until(h => !h.MWin.PopupIsOn()),
			Press("UserSelect", "MainWin", "New"), WaitFor("uNEW"), Until(h => h.MWin.PopupIsOn()) };
		steps.AddRange(Type("TESTER"));
		// The country panel is set directly to GB's index instead of being scrolled.
		steps.AddRange(new[] { Press("MWIN_POPUP", "MainWin", "Done"), Until(h => !h.MWin.PopupIsOn()), Press("UserNew", "MainWin", "Country"), WaitFor("mCTY"),
			Do(h => h.MWin.GetButtonFromIDs("Country", "MainWin", "Country").PanelSetPos(h.Modules.Countries.GetCountryNumFromCode("GB"))),
			Press("Country", "MainWin", "Continue"), WaitFor("uNEW"), Press("UserNew", "MainWin", "Continue"), WaitFor("MAIN") });
		return steps;
	}

	[Fact]
	public void DlcPurchase_UnpaidStoreKeepsThePackLocked_OwnedPackUnlocksIt()
	{
		var seen = new List<string>();
		bool lockedAfterUnpaid = true;
		var steps = ToMain();
		// With nothing owned, the first Buy shows an error; the id is added under the set's lock
		// before the second Buy.
		steps.AddRange(new[] { Press("Main", "MainWin", "Dlc"), WaitFor("DLCO"), Press("Dlc", "MainWin", "Buy"), PopupSays("error", seen),
			Do(h => lockedAfterUnpaid = !h.Game.AreDecksDLCActivated()),
			Do(h => { lock (InAppBillingImplementation.OwnedProductIds) InAppBillingImplementation.OwnedProductIds.Add(DeckPackId); }),
			Press("Dlc", "MainWin", "Buy"), PopupSays("Thank you", seen), Check(h => h.Game.AreDecksDLCActivated(), "the bought pack is not active") });
		try
		{
			var h = Run(steps.ToArray());
			Assert.Null(h.Failure);
		}
		finally
		{
			// Cleared in finally so that later tests in the collection start with nothing owned.
			lock (InAppBillingImplementation.OwnedProductIds)
				InAppBillingImplementation.OwnedProductIds.Clear();
		}
		Assert.True(lockedAfterUnpaid);
		Assert.Equal(new[] { "An internal error occurred.", "Thank you for your purchase!" }, seen);
	}

	[Fact]
	public void DlcCode_MissingFieldsAndABadCodeAreRefused()
	{
		var seen = new List<string>();
		var steps = ToMain();
		// The screen's Enter Code button shows only on desktops; its callback opens the code screen.
		steps.AddRange(new[] { Press("Main", "MainWin", "Dlc"), WaitFor("DLCO"), Do(h => h.Game.GetScreens(false).GetDlcCC().EnterCodeCB()), WaitFor("DLCC"),
			Press("DlcCode", "MainWin", "Redeem"), PopupSays("first name", seen) });
		steps.AddRange(Enter("DlcCode", "FirstName", "ANN"));
		steps.AddRange(new[] { Press("DlcCode", "MainWin", "Redeem"), PopupSays("last name", seen) });
		steps.AddRange(Enter("DlcCode", "LastName", "LEE"));
		steps.AddRange(new[] { Press("DlcCode", "MainWin", "Redeem"), PopupSays("code", seen),
			Do(h => Engine.Clipboard.PushString("ABCDEFGHIJKLMNOP")), Press("DlcCode", "MainWin", "Paste"),
			Check(h => h.MWin.GetButtonFromIDs("DlcCode", "MainWin", "Code").TextEditGetText() == "ABCDEFGHIJKLMNOP", "the code was not pasted"),
			Press("DlcCode", "MainWin", "Redeem"), PopupSays("not ok", seen), Check(h => !h.Game.AreDecksDLCActivated(), "a bad code unlocked the pack") });
		var h = Run(steps.ToArray());
		Assert.Null(h.Failure);
		Assert.Equal(new[] { "Please enter your first name.", "Please enter your last name.", "Please enter your code.", "The data entered is not ok." }, seen);
	}

	[Fact]
	public void Recommend_SendsThroughTheService_TwoVerifiedContactsUnlockAlgerianPatience()
	{
		// Binding port 0 gets a free loopback port, which is released and then given to the local
		// listener.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener standIn = Recommend.Stub.Program.Start(port);
		new Thread(() => Recommend.Stub.Program.Serve(standIn)) { IsBackground = true }.Start();
		// RECOMMEND_URL gets the listener's address, and Received is counted first so that only
		// this test's requests are compared.
		Environment.SetEnvironmentVariable("RECOMMEND_URL", "http://127.0.0.1:" + port + "/cgi-bin/common/recommend/RecommendIG.cgi");
		int received = Recommend.Stub.Program.Received.Count;

		var seen = new List<string>();
		var steps = ToMain();
		steps.AddRange(new[] { Press("Main", "MainWin", "Share"), Until(h => Popup(h) != null), Press("MWIN_POPUP", "MWinPopupWindow", "OK"), WaitFor("RECM") });
		// Each contact gets a typed first name and an email pasted from the clipboard.
		foreach (var (name, email) in new[] { ("ANN", "ann@example.org"), ("BOB", "bob@example.org") })
		{
			steps.AddRange(new[] { Press("Recommend", "MainWin", "AddContact"), WaitFor("CONN") });
			steps.AddRange(Enter("New", "FirstName", name));
			steps.AddRange(new[] { Do(h => Engine.Clipboard.PushString(email)), Press("New", "MainWin", "PasteEmail"), Press("New", "MainWin", "OK"), WaitFor("RECM") });
		}
		// Row 0 is Ann: recommend (column 2), then verify (column 3) with a wrong and the right code.
		steps.AddRange(new[] { TapCell("Recommend", "Contacts", 0, 2), PopupSays("sent", seen), TapCell("Recommend", "Contacts", 0, 3), Until(h => h.MWin.PopupIsOn()) });
		// A wrong code must be refused before the expected code is tried on the same row.
		steps.AddRange(Type("9999").Append(Press("MWIN_POPUP", "MainWin", "Done")).Append(PopupSays("not correct", seen)));
		steps.AddRange(new[] { TapCell("Recommend", "Contacts", 0, 3), Until(h => h.MWin.PopupIsOn()) });
		steps.AddRange(Type("1551").Append(Press("MWIN_POPUP", "MainWin", "Done")).Append(PopupSays("successful", seen)));
		// The second row is checked the same way, which leaves two verified contacts.
		steps.AddRange(new[] { TapCell("Recommend", "Contacts", 1, 3), Until(h => h.MWin.PopupIsOn()) });
		steps.AddRange(Type("1511").Append(Press("MWIN_POPUP", "MainWin", "Done")).Append(PopupSays("successful", seen)));
		// STD_HIDE returns to the main screen; the awards tasks panel must then have a Share row.
		steps.AddRange(new[] { Press("Recommend", "MainWin", "STD_HIDE"), WaitFor("MAIN"),
			Check(h => h.Game.GetUserExtraData(false).AlgerianPatienceUnlocked, "two verified contacts did not unlock Algerian Patience"),
			Press("Main", "MainWin", "Awards"), WaitFor("AWAR"), Check(h => h.Game.GetScreens().GetAwardsCC()._mainWinTasksTabPanel is var tp && Enumerable.Range(0, tp.GetNumRows())
				.Any(r => tp.GetCellText(r, 0)?.Text == "Share" && tp.GetCellText(r, 1)?.Text == "Share the game with 3 friends"), "the awards do not show the two shares") });
		var h = Run(steps.ToArray());
		Assert.Null(h.Failure);
		// Exactly one request arrived, because only the first contact was recommended.
		Assert.Equal(received + 1, Recommend.Stub.Program.Received.Count);
		// Four messages: sent, not correct and two successful.
		Assert.Equal(4, seen.Count);
		// The contacts live in a single Contacts.dat somewhere under the app data.
		Assert.Single(Directory.GetFiles(h.AppData, "Contacts.dat", SearchOption.AllDirectories));
	}

	[Fact]
	public void OtherGames_ShowsTheAdsPictures_OpensTheStoreAndTheWebPage()
	{
		int intents = Intents.StartedActivities.Count;
		var steps = ToMain();
		// GetApp on the ads screen opens one activity; the text picture on the main screen, after
		// its popup, opens another.
		steps.AddRange(new[] { Press("Main", "MainWin", "OtherGames"), WaitFor("GADS"), Wait(0.5), Press("GameAds", "MainWin", "Next"), Wait(0.5), Press("GameAds", "MainWin", "GetApp"),
			Until(h => Intents.StartedActivities.Count > intents), Press("GameAds", "MainWin", "STD_HIDE"), WaitFor("MAIN"),
			Press("Main", "MainWin", "SolTextPic"), Until(h => Popup(h) != null), Press("MWIN_POPUP", "MWinPopupWindow", "OK"), Until(h => Intents.StartedActivities.Count > intents + 1) });
		var h = Run(steps.ToArray());
		Assert.Null(h.Failure);
		Assert.DoesNotContain(h.Errors, e => e.Contains("IGA"));
		// The first new activity is the store link and the second is the web page.
		Assert.StartsWith("market://details?id=com.telrilia.", Intents.StartedActivities[intents].Data.ToString());
		Assert.Equal("https://www.telrilia.com", Intents.StartedActivities[intents + 1].Data.ToString());
	}

	[Fact]
	public void ReviewPrompt_OnThe25thRun_YesOpensTheStorePage()
	{
		int intents = Intents.StartedActivities.Count;
		var steps = ToMain();
		// The counter is set to 24, so that the next start is run 25.
		steps.Add(Do(h => h.Game.GetUser().RunCounter = 24));
		var first = Run(steps.ToArray());
		Assert.Null(first.Failure);

		string asked = null;
		// The second run reuses the first run's parent folder; the player is chosen by setting the
		// panel to row 0 and pressing it.
		var h = Run(Path.GetDirectoryName(first.AppData), WaitFor("uSEL"), Do(h => h.MWin.GetButtonFromIDs("UserSelect", "MainWin", "Panel").PanelSetPos(0)), Press("UserSelect", "MainWin", "Panel"),
			WaitFor("MAIN"), Until(h => (asked = Popup(h)) != null), Press("MWIN_POPUP", "MWinPopupWindow", "OK"),
			Check(h => h.Game.GetUser().RunCounter == 25 && h.Game.GetUserOptions(false).PromptedToReviewApp, "not asked once at run 25"));
		Assert.Null(h.Failure);
		Assert.Contains("review", asked);
		Assert.Equal("market://details?id=" + global::Android.App.Application.Context.PackageName, Intents.StartedActivities.Last().Data.ToString());
		// OK opens exactly one activity, the store page for this package.
		Assert.Equal(intents + 1, Intents.StartedActivities.Count);
	}

	[Fact]
	public void Exit_BackLeavesTheGameThenAsks_TheExitSavesPlayerGameAndSettings()
	{
		string asked = null;
		DateTime askedAt = default;
		var steps = ToMain();
		// Back in a game returns to the main screen without asking; back there asks to exit, and
		// CANCEL must stay on MAIN.
		steps.AddRange(new[] { Press("Main", "MainWin", "NewGame"), WaitFor("INGM"), Wait(0.5), Do(h => h.OnBackPressed()), WaitFor("MAIN"), Wait(0.5),
			Check(h => !h.MWin.PopupIsOn(), "back from the game asked to exit"), Do(h => h.OnBackPressed()), Until(h => (asked = Popup(h)) != null),
			Press("MWIN_POPUP", "MWinPopupWindow", "CANCEL"), Until(h => !h.MWin.PopupIsOn()), Check(h => h.Screen == "MAIN", "cancel left the main screen"),
			// The phone menu's Exit entry asks the same, with an Exit button.
			Do(h => h.Game.GetScreens(false).GetMainCC().ExitCB()), Check(h => Popup(h) == asked && h.MWin.GetButtonFromIDs("MWIN_POPUP", "MWinPopupWindow", "OK").Text == "Exit", "Exit asks otherwise"),
			Do(h => askedAt = DateTime.Now) });
		// The answer OK calls Misc.CloseProgram, whose Game.Exit the harness does here; it does not
		// end the test process.
		var h = Run(steps.ToArray());
		Assert.Null(h.Failure);
		Assert.Equal("Do you want to exit?", asked);
		// Each file's write time must be no earlier than the moment the question was asked, which
		// shows the exit saved it.
		foreach (string file in new[] { "Users/Tester.usn", "Users/Tester.opn", "Settings.dat" })
			Assert.True(File.GetLastWriteTime(Path.Combine(h.AppData, file)) >= askedAt, file + " was not saved on exit");
		// The game started with NewGame is still saved.
		Assert.True(File.Exists(Path.Combine(h.AppData, "SavedGames/Tester_Klondike.s3d")));
	}
}

/*
 * Checks awards, contacts, in-app purchases, recommendation sending and the file picker using the
 * smallest real objects each needs. Awards are built with one win-count task, and its progress
 * comes from a callback that reads a counter the test controls. Contacts are written to a
 * program's app data folder, so a new Contacts built on the same folder reads back what earlier
 * ones saved. Recommend sends to a local HTTP listener whose address is set in an environment
 * variable. The picker test drives the running game through GameHarness.
 */
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using BrasaRix;
using Engine;
using Xunit;

namespace Solitaire.Tests
{
	public class BrasaRixTests
	{
		// Awards and contacts only need the app data folder of a program, not a window.
		private sealed class FolderProgram : Engine.Program
		{
			/// <summary>
			/// Create never runs this constructor; it exists only so the class can derive from
			/// Program.
			/// </summary>
			private FolderProgram() : base(false, null, null, null) { }

			public static FolderProgram Create(string folder)
			{
				// GetUninitializedObject runs no constructor, so no window or graphics device is
				// made.
				var p = (FolderProgram)RuntimeHelpers.GetUninitializedObject(typeof(FolderProgram));
				// The constructor never ran, so finalizing this object could touch state that was
				// never built.
				GC.SuppressFinalize(p);
				// Only the app data folder is filled in, and Awards and Contacts read nothing else
				// from the program.
				p._appDataFolder = folder;
				return p;
			}
		}

		private static string TempFolder()
		{
			// The "N" format gives 32 hex digits with no dashes, so each call makes a new folder
			// and tests never share saved files.
			string dir = Path.Combine(Path.GetTempPath(), "brx-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		private static Awards NewAwards(bool unlockingEnabled, Func<long> amountDone)
		{
			var awards = new Awards(null, null, null, unlockingEnabled);
			// One task named WINS. The theory cases show its thresholds: 1 win unlocks it, then 5,
			// 10 and 20 reach Bronze, Silver and Gold. "%1" and "[game|games]" pick the count and
			// the singular or plural form.
			awards.AddTask(new FourCharId("WINS"), 1, 5, 10, 20, true, 10, -1, null, null, "Winner", null, "Win %1 [game|games]");
			// The callback runs when tasks are checked. It copies the counter into task 0 and
			// turns popups off, so no GUI is needed.
			awards.SetUpdateTasksProgressCallback((out bool showPopups) => { showPopups = false; awards.GetTask(0).AmountDone = amountDone(); });
			awards.FinishedAddingTasks();
			return awards;
		}

		/// <summary>
		/// Worked example: 7 wins is past Bronze at 5, and (7 − 5) / (10 − 5) gives 40% toward
		/// Silver. 12 wins gives (12 − 10) / (20 − 10) = 20% toward Gold. With unlocking disabled,
		/// the task is Unlocked even at zero wins.
		/// </summary>
		[Theory]
		[InlineData(true, 0, Awards.Level.Locked, 0, "Win 1 game")]
		[InlineData(true, 1, Awards.Level.Unlocked, 0, "Win 5 games")]
		[InlineData(true, 7, Awards.Level.Bronze, 40, "Win 10 games")]
		[InlineData(true, 12, Awards.Level.Silver, 20, "Win 20 games")]
		[InlineData(true, 25, Awards.Level.Gold, 0, null)]
		[InlineData(false, 0, Awards.Level.Unlocked, 0, "Win 5 games")]
		public void Awards_UnlockByAmount(bool unlockingEnabled, long done, Awards.Level level, int perc, string nextDesc)
		{
			// The lambda captures amount itself, not its value, so setting it after construction
			// changes what the callback reads at check time.
			long amount = 0;
			var awards = NewAwards(unlockingEnabled, () => amount);
			amount = done;

			// A check returns true only when a level was reached; at zero wins nothing changes.
			Assert.Equal(done > 0, awards.CheckTasksCompleted());
			Awards.Task task = awards.GetTask(0);
			Assert.Equal(level, task.CompletedLevel);
			Assert.Equal(perc, task.NextLevelPercCompleted);
			Assert.Equal(nextDesc, task.DescCurrent);
		}

		[Fact]
		public void Awards_SaveAndLoadKeepLevels()
		{
			string file = Path.Combine(TempFolder(), "Awards.dat");
			long amount = 0;
			var awards = NewAwards(true, () => amount);
			amount = 10;
			awards.CheckTasksCompleted();
			Assert.True(awards.SaveToFileAsync(1.0f, file).GetAwaiter().GetResult());

			var loaded = NewAwards(true, () => 0);
			// A load with a different version (2.0 against the saved 1.0) fails and leaves the
			// task Locked. The matching version restores Silver from the 10 saved wins.
			Assert.False(loaded.LoadFromFile(2.0f, file));
			Assert.Equal(Awards.Level.Locked, loaded.GetTask(0).CompletedLevel);
			Assert.True(loaded.LoadFromFile(1.0f, file));
			Assert.Equal(Awards.Level.Silver, loaded.GetTask(0).CompletedLevel);
		}

		[Fact]
		public void Contacts_SavedAndLoaded()
		{
			var program = FolderProgram.Create(TempFolder());
			var contacts = new Contacts(program, null);
			// The extra spaces in the first name and email are trimmed away, as the display name
			// at the next check shows.
			Assert.Equal(0, contacts.AddContact("Ann ", "Lee", " ann@example.org", false, true, out _));
			Assert.Equal(1, contacts.AddContact("Bob", null, "bob@example.org", false, true, out _));

			var loaded = new Contacts(program, null);
			Assert.Equal(2, loaded.GetNumContacts());
			Assert.Equal("Ann Lee (ann@example.org)", loaded.GetContactDisplayName(0, true));

			// Deleting index 1 first keeps index 0 valid. A fresh load then finds nothing, so
			// deletes are saved too.
			Assert.True(loaded.DeleteContact(1));
			Assert.True(loaded.DeleteContact(0));
			Assert.Equal(0, new Contacts(program, null).GetNumContacts());
		}

		[Fact]
		public void Contacts_SameNameOtherEmailIsKeptOnLoad()
		{
			var program = FolderProgram.Create(TempFolder());
			var contacts = new Contacts(program, null);
			contacts.AddContact("Ann", "Lee", "ann@example.org", false, true, out _);
			// The same name with a different email counts as a new contact. It gets index 1 and
			// survives a reload.
			Assert.Equal(1, contacts.AddContact("Ann", "Lee", "ann.lee@example.org", false, true, out _));

			Assert.Equal(2, new Contacts(program, null).GetNumContacts());
		}

		/// <summary>
		/// The cases are a missing email, a malformed email, a blank first name, and an email that
		/// differs from the existing one only in case, so the duplicate check ignores case. Each
		/// returns -1 with an error message and leaves one contact.
		/// </summary>
		[Theory]
		[InlineData("Ann", null)]
		[InlineData("Ann", "not-an-email")]
		[InlineData(" ", "new@example.org")]
		[InlineData("Ann", "ANN@example.org")]
		public void Contacts_AddRejectsBadEntries(string firstName, string email)
		{
			var contacts = new Contacts(FolderProgram.Create(TempFolder()), null);
			contacts.AddContact("Ann", null, "ANN@example.org", false, false, out _);

			Assert.Equal(-1, contacts.AddContact(firstName, null, email, false, false, out string error));
			Assert.False(string.IsNullOrEmpty(error));
			Assert.Equal(1, contacts.GetNumContacts());
		}

		/// <summary>
		/// The code depends on the email alone, and upper and lower case give the same code.
		/// </summary>
		[Theory]
		[InlineData("bob@x", "1511")]
		[InlineData("BOB@X", "1511")]
		[InlineData("zz", "9911")]
		public void Contacts_VerifyCode(string email, string code)
		{
			Assert.Equal(code, new Contacts.Contact { Email = email }.GetVerifyCode());
		}

		[Fact]
		public void Purchases_StayUnpaid()
		{
			const string id = "com.telrilia.solitaire.deckspack1";
			var iaps = new InAppPurchases(null, 1, new[] { id }, new[] { false }, _ => { }, "coded-key");
			// No products ever arrive: getting them ends at once with nothing received.
			iaps.StartGettingProducts();
			Assert.False(iaps.AreWeGettingProducts());
			Assert.False(iaps.DidWeGetProducts());

			// The purchase is accepted but fails at once and is never in progress. Restore reports
			// success through its callback yet marks nothing as restored.
			Assert.True(iaps.StartDoingPurchase(id));
			Assert.False(iaps.IsPurchaseInProgress());
			Assert.False(iaps.DidPurchaseSucceed(id));
			Assert.True(iaps.DidPurchaseFail(id));

			bool? restored = null;
			Assert.True(iaps.RestoreAnyPreviousPurchases((ok, _) => restored = ok));
			Assert.True(restored);
			Assert.False(iaps.WasPurchaseRestored(id));
		}

		[Fact]
		public void Recommend_RequestReachesStandIn()
		{
			// Binding to port 0 lets the OS choose a free port. The listener is then stopped so
			// the HTTP listener can take that port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			HttpListener standIn = Recommend.Stub.Program.Start(port);
			// A background thread keeps Serve from holding the test process open.
			new System.Threading.Thread(() => Recommend.Stub.Program.Serve(standIn)) { IsBackground = true }.Start();
			// The address is set before Setup so the sends below go to the local listener.
			Environment.SetEnvironmentVariable("RECOMMEND_URL", "http://127.0.0.1:" + port + "/cgi-bin/common/recommend/RecommendIG.cgi");

			BrasaRix.Recommend.Core.Recommend.Setup(GameAds.GameId.Solitaire, 7.0f);
			Assert.True(BrasaRix.Recommend.Core.Recommend.SetGameToBeRecommended("Solitaire", "Solitaire", true));
			// An invalid recipient email makes Send return false. A valid one succeeds, and
			// WereSomeSent then reports true.
			Assert.False(BrasaRix.Recommend.Core.Recommend.Send("Me", null, "not-an-email", "Ann", "Ann Lee", "1511"));
			Assert.True(BrasaRix.Recommend.Core.Recommend.Send("Me", null, "ann@example.org", "Ann", "Ann Lee", "1511"));
			Assert.True(BrasaRix.Recommend.Core.Recommend.WereSomeSent());
		}

		[Fact]
		public void GetFileWin_OnAnotherWindowClosesThePickerOnTheFirst()
		{
			bool firstFreed = false, secondOpen = false;
			// The steps wait for the uSEL screen, then open the picker on two windows in turn.
			var h = GameHarness.Run(GameHarness.WaitFor("uSEL"), GameHarness.Do(g =>
			{
				var picker = new GetFileWin(g.Program);
				var other = new Engine.GUI.MWin(g.Program);
				Assert.True(picker.StartGetFile(g.MWin, "First", g.AppData, false, false, null, null));
				Assert.True(picker.StartGetFile(other, "Second", g.AppData, false, false, null, null));
				// Moving the picker frees the first window: it gets keyboard input back and loses
				// its GetFileWin collection. The second window is now blocked and has the
				// collection.
				firstFreed = g.MWin.IsKeyboardInputAllowed() && !g.MWin.GetDesktop()._collections.Exists(c => c._id == "GetFileWin");
				secondOpen = !other.IsKeyboardInputAllowed() && other.GetDesktop()._collections.Exists(c => c._id == "GetFileWin");
				// The picker is stopped before the harness ends.
				picker.Stop();
			}));
			Assert.Null(h.Failure);
			Assert.True(firstFreed);
			Assert.True(secondOpen);
		}
	}
}

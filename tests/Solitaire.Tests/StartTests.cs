/*
 * Walks the start screens: making a player, picking it on a later start, choosing a country,
 * refusing a taken name, deleting a player and the exit question. GameHarness.Run returns the
 * failure, the screens visited, the logged errors and the app data folder, which the tests check
 * on disk.
 */
using Xunit;
using static Solitaire.Tests.GameHarness;

namespace Solitaire.Tests;

/// <summary>Jobs 1, 2 and 17: the start, players (create, select, delete) and the way out.</summary>
[Collection(GameHarness.Name)]
public class StartTests
{
    /// <summary>
    /// Ends with Done, which submits the typed name.
    /// </summary>
    static IEnumerable<Step> Type(string text) => text.Select(c => Press("MWIN_POPUP", "MainWin", "KEY_" + (int)c)).Append(Press("MWIN_POPUP", "MainWin", "Done"));
    static string User(GameHarness h) => h.Game.GetUser(false).GetNameForDisplay(true);
    static string UserFile(GameHarness h, string file) => Path.Combine(h.AppData, "Users", file);

    [Fact]
    public void StartReachesTheMainScreenThroughANewPlayerAndBackAsksToExit()
    {
        string user = null;
        // Back on the main screen opens the exit question, and CANCEL must close it.
        var h = Run(ToMain("Ann").Concat(new[] {
            Do(g => user = User(g)),
            Do(g => g.Game.BackButtonPressed()), Until(g => g.MWin.PopupIsOn()),
            Press("MWIN_POPUP", "MWinPopupWindow", "CANCEL"), Until(g => !g.MWin.PopupIsOn()) }).ToArray());
        Assert.Null(h.Failure);
        // The new-player screen comes twice, before and after the country screen.
        Assert.Equal(new[] { "uSEL", "uNEW", "mCTY", "uNEW", "MAIN" }, h.Screens);
        Assert.Equal("Ann", user);
        Assert.True(File.Exists(UserFile(h, "Ann.usn")));
        Assert.True(File.Exists(UserFile(h, "Ann.opn")), "options saved on exit");

        // The next start lists the player and loads the one tapped.
        var again = Run(h.Home, WaitFor("uSEL"), Pick("UserSelect", "MainWin", "Panel", 0), WaitFor("MAIN"), Do(g => user = User(g)));
        Assert.Null(again.Failure);
        Assert.Equal("Ann", user);
    }

    [Fact]
    public void ANewPlayerCanChooseTheFirstCountryInTheList()
    {
        string country = null;
        var h = Run(ToMain("Ann", "AF").Append(Do(g => country = g.Game.GetUser(false).CountryCode)).ToArray());
        Assert.Null(h.Failure);
        Assert.Equal("AF", country);
    }

    [Fact]
    public void PlayersAreSelectedAndDeletedAndANameIsTakenOnce()
    {
        string user = null;
        var first = Run(ToMain("Ann").ToArray());
        // The second run uses the first run's home, so "ANN" is offered while the first player
        // exists.
        var steps = new List<Step> { WaitFor("uSEL"), Press("UserSelect", "MainWin", "New"), WaitFor("uNEW"), Until(g => g.MWin.PopupIsOn()) };
        steps.AddRange(Type("ANN"));    // refused: the name is cleared, with a notice
        steps.AddRange(new[] { Until(g => !g.MWin.PopupIsOn()), Frames(10), Check(g => g.MWin.GetButtonFromIDs("UserNew", "MainWin", "Name").GetText() == "", "second Ann kept"),
            Press("UserNew", "MainWin", "Name"), Until(g => g.MWin.PopupIsOn()) });
        steps.AddRange(Type("BOB"));
        // After Bob is made, the player list is opened to delete the other player through the
        // delete popup.
        steps.AddRange(new[] { Press("UserNew", "MainWin", "Continue"), WaitFor("MAIN"),
            Press("Main", "MainWin", "PlayerChange"), WaitFor("uSEL"),
            Press("UserSelect", "MainWin", "Delete"), Until(g => g.MWin.PopupIsOn()),
            Pick("MWIN_POPUP", "MWinPopupWindow", "PANEL", 0),                       // Ann: the list is sorted
            Press("MWIN_POPUP", "MWinPopupWindow", "OK"), Until(g => !File.Exists(UserFile(g, "Ann.usn"))),
            Pick("UserSelect", "MainWin", "Panel", 0), WaitFor("MAIN"), Do(g => user = User(g)) });
        // Both runs must pass: the first makes the player that the second refuses to duplicate.
        var h = Run(first.Home, steps.ToArray());
        Assert.Null(first.Failure);
        Assert.Null(h.Failure);
        Assert.DoesNotContain(h.Errors, e => e.Contains("Already setup"));    // the switch back to Bob
        Assert.Equal("Bob", user);
        Assert.False(File.Exists(UserFile(h, "Ann.usn")));
        Assert.True(File.Exists(UserFile(h, "Bob.usn")));
    }
}

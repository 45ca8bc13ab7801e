using System.Runtime.CompilerServices;
using Engine;
using Engine.GUI;
using Microsoft.Xna.Framework;
using Xunit;

namespace Solitaire.Tests;

public class GuiTests
{
    // Only _currentTime of the program is used, so no window or graphics device is made.
    class TestProgram : Engine.Program
    {
        TestProgram() : base(false, null, null, null) { }
    }

    static Engine.Program NewProgram() => (Engine.Program)RuntimeHelpers.GetUninitializedObject(typeof(TestProgram));

    // A list of 100 rows, 10 of them shown in a 200-high area, turned on as TabPanel does.
    static Scroller NewListScroller(Engine.Program p)
    {
        var s = new Scroller(p);
        s.TurnOn(new Dimension(0, 0, 100, 200), true, false, 0, 0, 0, 0, 0, false, true, 5, 0, 90, 10, 0, true, 1f);
        return s;
    }

    // ---- Skin (.mwp) texbut names

    [Fact]
    public void StandardTextureAndOverlayNamesMapExactlyToTheirEnums()
    {
        for (int i = 0; i < Textures.NumStandardTexs; i++)
            Assert.Equal((Textures.StdTex)i, MWin.GetStandardTexButNumFromName(MWin.StandardTexNames[i]));
        Assert.Equal(Textures.StdTex.PushButton, MWin.GetStandardTexButNumFromName("StdPushButton"));
        Assert.Equal(Textures.StdOverlay.Next, MWin.GetStandardOverlayFromName("StdOverlayNext"));
        Assert.Null(MWin.GetStandardTexButNumFromName("stdpushbutton", false));
        Assert.Null(MWin.GetStandardTexButNumFromName("StdNothing", false));
        Assert.Null(MWin.GetStandardOverlayFromName("", false));
    }

    // ---- Touch scrolling of lists

    [Fact]
    public void ScrollerLetsTapsThroughDragsByShownRowsAndStopsAtTheEnds()
    {
        Engine.Program p = NewProgram();
        Scroller s = NewListScroller(p);

        // A tap: the press is taken, the release is not, so the row under the finger gets the click.
        Assert.True(s.MouseButtonPressed(0, true, new Vector2(50, 100)));
        Assert.False(s.MouseMoved(new Vector2(50, 103), 0));
        Assert.False(s.MouseButtonPressed(0, false, new Vector2(50, 103)));
        Assert.Equal(5f, s.GetCurrentYPos());
        Assert.False(s.MouseButtonPressed(0, true, new Vector2(150, 100)));

        // Half the area upwards moves on half of the 10 rows shown; the end holds at the last page.
        s.MouseButtonPressed(0, true, new Vector2(50, 150));
        p._currentTime = 0.05;
        Assert.True(s.MouseMoved(new Vector2(50, 50), 0));
        Assert.True(s.IsDragging());
        Assert.Equal(10f, s.GetCurrentYPos());
        s.MouseMoved(new Vector2(50, -2000), 0);
        Assert.Equal(90f, s.GetCurrentYPos());
        Assert.True(s.MouseButtonPressed(0, false, new Vector2(50, -2000)));
        s.MouseButtonPressed(0, true, new Vector2(50, 10));
        s.MouseMoved(new Vector2(50, 3000), 0);
        Assert.Equal(0f, s.GetCurrentYPos());
    }

    [Fact]
    public void ScrollerCoastsAfterAFlickOnlyAndSlowsToAStop()
    {
        Engine.Program p = NewProgram();
        Scroller s = NewListScroller(p);
        s.MouseButtonPressed(0, true, new Vector2(50, 150));
        p._currentTime = 0.05;
        s.MouseMoved(new Vector2(50, 100), 0);
        Assert.Equal(7.5f, s.GetCurrentYPos());
        p._currentTime = 0.06;
        s.MouseButtonPressed(0, false, new Vector2(50, 100));

        p._currentTime = 0.1;
        Assert.True(s.Tick());
        float pos = s.GetCurrentYPos();
        Assert.True(pos > 7.5f);
        int ticks = 0;
        do { p._currentTime += 0.1; ticks++; } while (s.Tick() && ticks < 100);
        Assert.True(ticks < 100);
        Assert.InRange(s.GetCurrentYPos(), pos + 5f, 25f);

        // A finger that rests before lifting leaves no speed.
        s.MouseButtonPressed(0, true, new Vector2(50, 150));
        p._currentTime += 0.05;
        s.MouseMoved(new Vector2(50, 100), 0);
        p._currentTime += 0.5;
        s.MouseButtonPressed(0, false, new Vector2(50, 100));
        p._currentTime += 0.1;
        Assert.False(s.Tick());
    }

    // ---- Screens

    [Fact]
    public void ScreensThatFailToBeMadeAreFinalizedWithoutEndingTheProcess()
    {
        // The program has no window yet, so each constructor throws before its screen list exists.
        Assert.ThrowsAny<Exception>(() => new Engine.GUI.Screens(NewProgram(), null));
        Assert.ThrowsAny<Exception>(() => new Engine.Screens(NewProgram(), null));
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }
}

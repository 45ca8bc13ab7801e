using System.Reflection;
using Android.App;
using Bundle = Android.OS.Bundle;
using Engine;
using Engine.GUI;
using Microsoft.Xna.Framework;
using Solitaire.Core;
using Xunit;

namespace Solitaire.Tests;

/// <summary>
/// Runs the real program in the test process, started the way the Android host starts it
/// (SolActivity through Instrumentation.CallActivityOnCreate), on a fresh app data folder.
/// Needs a display (Xvfb); every test that uses it goes in [Collection(GameHarness.Name)].
///
///   var h = GameHarness.Run(steps...);   returns once the game has exited (Run() returned)
///   Steps run in order, one try per Update (a step that holds moves on at the next one), 90 s in all:
///     WaitFor("MAIN")                    until the current screen id is MAIN
///     Do(h => ...)                       any call on the program's own objects (h.Game, h.MWin, h.Modules)
///     Press(collection, window, button)  queues the button through its window (SendButtonCallCallbackMessage) and
///                                        MWin runs its callback, as for the window's Enter/Escape buttons
///     Until(h => condition)              until the condition holds
///     Frames(n)                          lets n updates pass
///     Pick(collection, window, panel, n) taps row n of a panel button
///     Tap(h => button)                   clicks the button's middle as the stand-in's mouse does (see Tap)
///     Check(h => condition, message)     fails the run unless the condition holds
///   Ready-made: ToMain(name, country) = FirstStart() (the language popup over uSEL) + NewPlayer(...)
///   (New Player, the name typed on the key popup, a country, Continue) and ends on MAIN.
///   Then the harness ends the game with Game.Exit (never Misc.CloseProgram: that ends the process).
///   After Run: h.Failure (null when every step ran), h.AppData (the run's app data folder, in h.Home),
///   h.Errors (every Log.Error of the run), h.Screens (each screen id the run saw, in order).
///   GameHarness.Run(h.Home, steps...) runs again on the app data of an earlier run.
/// </summary>
public sealed class GameHarness : Solitaire.Android.SolActivity
{
	public const string Name = "Game";
	public delegate bool Step(GameHarness h);

	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
	static readonly TimeSpan Timeout = TimeSpan.FromSeconds(90);

	// Ended games are kept alive: a finalizer freeing one's window or device later, on its own thread, breaks the X
	// connection of the next game (several games per process crash without this); disposing them stops OpenAL for good.
	internal static readonly List<Core.Program> Finished = new();
	readonly Queue<Step> _steps;
	readonly int _total;
	public int StepsDone;
	readonly DateTime _end = DateTime.Now + Timeout;
	public Core.Program Program;
	public string Home;
	public string AppData;
	public string Failure;
	public readonly List<string> Errors = new();
	public readonly List<string> Screens = new();
	Vector2? _mouse;

	public SolGame Game => (SolGame)typeof(Core.Program).GetField("_game", Private).GetValue(Program);
	public MWin MWin => Game?.GetMWin(true);
	public BrasaRix.Modules.Modules Modules => Game?.GetModules();
	public string Screen => MWin?.GetScreens() == null ? null : MWin.GetCurrentScreen().ToString();

	GameHarness(IEnumerable<Step> steps) => _total = (_steps = new Queue<Step>(steps)).Count;

	public static GameHarness Run(params Step[] steps) => Run(Directory.CreateTempSubdirectory("solgame").FullName, steps);

	public static GameHarness Run(string home, params Step[] steps)
	{
		var h = new GameHarness(steps) { Home = home, AppData = Directory.CreateDirectory(Path.Combine(home, ".config")).FullName };
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", h.AppData);
		Directory.SetCurrentDirectory(AppContext.BaseDirectory);
		Log.LogMessageAndLevelEventHandler onLog = e => { if (e.Level == Log.Level.Error) h.Errors.Add(e.Caller + " > " + e.Message); };
		Log.LogMessageCallback += onLog;
		try
		{
			new Instrumentation().CallActivityOnCreate(h, new Bundle());
		}
		finally
		{
			Log.LogMessageCallback -= onLog;
			Finished.Add(h.Program);
		}
		if (h._steps.Count > 0 && h.Failure == null)
			h.Failure = "The game ended by itself at step " + h.StepsDone + " on the screen " + h.Screen;
		return h;
	}

	protected override Engine.Program CreateProgram(IVector2d screenSize, global::Android.Content.Res.AssetManager assetManager)
	{
		Program = (Core.Program)base.CreateProgram(screenSize, assetManager);
		Program.Components.Add(new Driver(this));
		return Program;
	}

	sealed class Driver : GameComponent
	{
		readonly GameHarness _h;
		public Driver(GameHarness h) : base(h.Program) => _h = h;

		public override void Update(GameTime gameTime)
		{
			if (_h.Screen != null && (_h.Screens.Count == 0 || _h.Screens[^1] != _h.Screen))
				_h.Screens.Add(_h.Screen);
			try
			{
				if (_h._steps.Count > 0 && _h._steps.Peek()(_h))
					_h._steps.Dequeue();
				_h.StepsDone = _h._total - _h._steps.Count;
			}
			catch (Exception e)
			{
				_h.Failure = e.ToString();
			}
			if (_h._steps.Count > 0 && _h.Failure == null && DateTime.Now < _h._end)
				return;
			if (_h._steps.Count > 0 && _h.Failure == null)
				_h.Failure = "Timed out at step " + _h.StepsDone + " (from 0) on the screen " + _h.Screen;
			Game.Exit();
			_h._steps.Clear();
		}
	}

	public static Step WaitFor(string screenId) => h => h.Screen == screenId;

	public static Step Until(Func<GameHarness, bool> condition) => h => condition(h);

	public static Step Frames(int n) => h => n-- <= 0;

	public static Step Do(Action<GameHarness> action) => h => { action(h); return true; };

	public static Step Press(string collectionId, string windowId, string buttonId) => h =>
	{
		Button b = h.MWin.GetButtonFromIDs(collectionId, windowId, buttonId, false);
		return b != null && b.IsShown() && b.IsEnabled() && b.GetWindow().SendButtonCallCallbackMessage(b);
	};

	/// <summary>Taps item pos of a panel button, as a tap on that row does.</summary>
	public static Step Pick(string collectionId, string windowId, string panelId, int pos) => Do(h => h.MWin.GetButtonFromIDs(collectionId, windowId, panelId).PanelSetPos(pos, 1, 1));

	/// <summary>Clicks the middle of the button in window pixels, sending the input events Program.CheckForMouseInput makes of
	/// a click: a mouse move only when the spot differs from the last tap's, the left button down, and up at the next update.</summary>
	public static Step Tap(Func<GameHarness, Button> button)
	{
		bool down = false;
		return h =>
		{
			var send = typeof(Engine.Program).GetMethod("InputEventOccurred", Private);
			if (!down)
			{
				var a = button(h)._actualArea;
				var pos = new Vector2(a.X + a.W / 2f, a.Y + a.H / 2f) * h.Program.GetWindow()._ratio;
				if (pos != h._mouse)
					send.Invoke(h.Program, new object[] { new Input.InputEvent { Type = Input.InputEventType.MouseMove, Pos = (h._mouse = pos).Value } });
			}
			send.Invoke(h.Program, new object[] { new Input.InputEvent { Type = Input.InputEventType.MouseButtonPressed, PressedOrRepeat = !down, Pos = h._mouse.Value } });
			return !(down = !down);
		};
	}

	public static IEnumerable<Step> FirstStart() => new[] { WaitFor("uSEL"), Until(h => h.MWin.PopupIsOn()), Press("MWIN_POPUP", "MWinPopupWindow", "OK"), Until(h => !h.MWin.PopupIsOn()) };

	public static IEnumerable<Step> NewPlayer(string name, string country = "GB")
	{
		yield return Press("UserSelect", "MainWin", "New");
		yield return WaitFor("uNEW");
		yield return Until(h => h.MWin.PopupIsOn());
		foreach (char c in name.ToUpperInvariant())
			yield return Press("MWIN_POPUP", "MainWin", "KEY_" + (int)c);
		yield return Press("MWIN_POPUP", "MainWin", "Done");
		yield return Press("UserNew", "MainWin", "Country");
		yield return WaitFor("mCTY");
		yield return h => Pick("Country", "MainWin", "Country", h.Modules.Countries.GetCountryNumFromCode(country))(h);
		yield return Press("Country", "MainWin", "Continue");
		yield return WaitFor("uNEW");
		yield return Press("UserNew", "MainWin", "Continue");
		yield return WaitFor("MAIN");
	}

	public static List<Step> ToMain(string name = "Tester", string country = "GB") => FirstStart().Concat(NewPlayer(name, country)).ToList();

	/// <summary>Fails the run with the message if the condition does not hold.</summary>
	public static Step Check(Func<GameHarness, bool> condition, string message) => h =>
	{
		if (!condition(h))
			throw new Xunit.Sdk.XunitException(message + " (screen " + h.Screen + ")");
		return true;
	};
}

[CollectionDefinition(GameHarness.Name, DisableParallelization = true)]
public class GameCollection
{
}

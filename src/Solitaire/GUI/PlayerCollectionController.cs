/*
 * Builds the "Player" screen: a fixed 640x480 window of media-style controls (play, restart,
 * speed, loop, step and seek buttons, text add/delete, and on desktop only, cut markers) placed on
 * a desktop collection. Creation starts at CreateCollection or AddCollectionToDesktop. These pick
 * one of five layout builders from the window manager's screen layout. Each builder makes the
 * window and calls its matching button builder. Every builder stores what it creates in the shared
 * public fields, so those fields always point at the widgets of the last layout built. The tick,
 * render, start and button callbacks are empty, so this controller only constructs and holds
 * widgets and leaves behaviour to code that reads its fields.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

using Engine;
using Engine.GUI;
using static Engine.Program;
using Font = Engine.Font;

namespace Solitaire.GUI
{
	/// <summary>
	/// Subclass of CollectionController that owns one collection, one window and up to twenty-four
	/// buttons. RemoveVars, the constructors and every builder reset these fields before filling
	/// them, so a failed step leaves nulls rather than stale widgets.
	/// </summary>
	public class PlayerCollectionController : CollectionController
	{
		/// <summary>
		/// Program reached through _mwin. It is set by the constructors and SetScreensVar, and
		/// RemoveVars leaves it alone, so it survives a widget reset.
		/// </summary>
		public Program _program;
		/// <summary>
		/// The "Player" collection from the last successful AddCollectionToDesktop. It stays null
		/// when that call fails at any point.
		/// </summary>
		public Collection _collection;
		/// <summary>
		/// The single "MainWin" window. Each AddMainWinWindowToCollection* method nulls it first
		/// and then reassigns it, so after a failed AddWindow it is null.
		/// </summary>
		public Window _mainWinWindow;
		/// <summary>
		/// Title text across the top. Its height differs by layout: 35 on desktop, 45 in phone
		/// portrait and tablet landscape, 50 in phone landscape and 30 in tablet portrait.
		/// </summary>
		public Button _mainWinTitleText;
		/// <summary>
		/// Push button filling the area below the title down to y 480. Every layout starts it where
		/// the title ends, for example 0,35 with height 445 on desktop (35 + 445 = 480).
		/// </summary>
		public Button _mainWinViewAreaButton;
		/// <summary>
		/// Background strip behind the lower row of controls (play, restart, speed, loop).
		/// </summary>
		public Button _mainWinControlsBgText;
		/// <summary>
		/// Play/pause push button. Every layout gives it the text "Pause" and the Misc_MediaPause
		/// token. Only the desktop layout makes it the window's focus button.
		/// </summary>
		public Button _mainWinPlayButton;
		/// <summary>
		/// Non-clickable text label that sits between the slower and faster buttons.
		/// </summary>
		public Button _mainWinSpeedText;
		public Button _mainWinSlowerButton;
		public Button _mainWinFasterButton;
		public Button _mainWinRestartButton;
		/// <summary>
		/// Checkbox-type button. In all but the desktop layout its text is left-aligned, unlike the
		/// centred text of its neighbours.
		/// </summary>
		public Button _mainWinLoopCheckbox;
		/// <summary>
		/// "Back" button near the top-left corner, bound to the Common_ButtonGoBack token in every
		/// layout.
		/// </summary>
		public Button _mainWinDoneButton;
		/// <summary>
		/// Background strip behind the upper row of seek and text buttons.
		/// </summary>
		public Button _mainWinControls2BgText;
		/// <summary>
		/// Text label that starts with "No." and sits at the left end of the upper row, or just
		/// above that row in phone portrait.
		/// </summary>
		public Button _mainWinCurAnimNumText;
		public Button _mainWinRewindFastButton;
		public Button _mainWinRewindButton;
		public Button _mainWinForwardButton;
		public Button _mainWinForwardFastButton;
		public Button _mainWinAddTextButton;
		public Button _mainWinDelTextButton;
		/// <summary>
		/// The three cut buttons ("[", "]", "X") are created only by the desktop layout. The other
		/// layouts neither create nor clear them.
		/// </summary>
		public Button _mainWinCutStartButton;
		public Button _mainWinCutEndButton;
		public Button _mainWinCutButton;
		public Button _mainWinRewindVeryFastButton;
		public Button _mainWinForwardVeryFastButton;
		/// <summary>
		/// Created only by the phone portrait layout, where it draws the heading behind a narrower
		/// title text. No other builder creates it, and only the phone portrait builder and
		/// RemoveVars clear it.
		/// </summary>
		public Button _mainWinTitleFrameButton;


		/// <summary>
		/// Builds the controller from a window manager and a screen set. It clears every widget
		/// field through RemoveVars before any wiring, so a new instance never carries widget
		/// references.
		/// </summary>
		public PlayerCollectionController(MWin mwin, Screens screens)
			: base(mwin, screens)
		{
			// _program starts null and is filled only when a window manager is reachable, either
			// through screens or through _mwin afterwards.
			_program = null;
			
			// RemoveVars runs before SetScreensVar so the reset cannot wipe anything SetScreensVar
			// sets. RemoveVars leaves _program, _mwin and the screens untouched anyway.
			RemoveVars();
			// With non-null screens, SetScreensVar asserts that screens has a window manager, then
			// takes _mwin and _program from it. This replaces whatever mwin was passed to the base
			// constructor.
			if (screens != null)
				SetScreensVar(screens);
			// Covers the case of null screens: if the base already holds a window manager, its
			// program is taken from there.
			if (_mwin != null)
				_program = _mwin._program;
		}

		
		/// <summary>
		/// Same setup as the other constructor, but the base is given only the screen set. _program
		/// therefore stays null unless screens is non-null or the base supplies _mwin.
		/// </summary>
		public PlayerCollectionController(Screens screens)
			: base(screens)
		{
			_program = null;
			
			// The reset comes first, as in the two-argument constructor.
			RemoveVars();
			if (screens != null)
				SetScreensVar(screens);
			if (_mwin != null)
				_program = _mwin._program;
		}

		
		/// <summary>
		/// Links this controller to a screen set and pulls the window manager and program from it.
		/// Both builders and callers that need _program rely on this having run.
		/// </summary>
		public void SetScreensVar(Screens screens)
		{
			// Precondition: screens and its window manager must both be non-null, because the next
			// lines dereference the window manager without further checks.
			Log.Assert(screens != null && screens.GetMWin() != null, "");

			// The base class stores the screen set before the local fields are derived from it.
			SetScreens(screens);
			// The window manager is reassigned from the screen set each time, so calling this
			// again with another screen set moves the controller to that set's window manager.
			_mwin = screens.GetMWin();
			// Must follow the _mwin assignment, since the program is read from the window manager
			// just stored.
			_program = _mwin._program;
		}

		
		/// <summary>
		/// Wires this controller to the screen set and registers it under screenId. The result is
		/// whatever AddScreen reports, for example false if the set refuses the id.
		/// </summary>
		public bool AddToScreens(Screens screens, FourCharId screenId)
		{
			// The assert here only covers null screens. The window-manager check happens inside
			// SetScreensVar.
			Log.Assert(screens != null, "");

			SetScreensVar(screens);
			// Registration happens after SetScreensVar, so by the time the screen set holds this
			// controller, _mwin and _program already point at that set's window manager.
			return screens.AddScreen(screenId, this);
		}


		/// <summary>
		/// Empty override: starting the screen does nothing with extraData.
		/// </summary>
		override public void StartingCB(System.Object extraData)
		{}
		
		/// <summary>
		/// Empty override: no per-frame work happens in this controller.
		/// </summary>
		override public void TickCB()
		{}

		
		/// <summary>
		/// Empty override: nothing is drawn here beyond what the window and buttons draw
		/// themselves.
		/// </summary>
		override public void RenderCB(RenderStage renderStage)
		{}

		
		/// <summary>
		/// Returns false for every button and every callback info, whichever button was pressed.
		/// </summary>
		override public bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			return false;
		}


		/// <summary>
		/// Entry point for building the screen. It succeeds only when a "Player" collection could
		/// be made on mwinp's own desktop. Null mwinp logs an error and returns false before
		/// anything is touched.
		/// </summary>
		public override bool CreateCollection(MWin mwinp)
		{
			if (mwinp == null)
			{
				Log.Error("No mwinp");
				return false;
			}

			// Passing mwinp's desktop means the fallback inside AddCollectionToDesktop is not used
			// on this path, though a null desktop still reaches that fallback and fails there too.
			if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
				return false;
			
			return true;
		} //CreateCollection
		

		/// <summary>
		/// Creates a collection named "Player" on desktop, or on mwinp's default desktop when
		/// desktop is null. It then builds the window that matches mwinp's screen layout and stores
		/// the collection in _collection. It returns null, with _collection still null, when mwinp
		/// is null, no desktop is found or the collection cannot be created.
		/// </summary>
		public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
		{
			// Cleared up front so that every early return leaves _collection null instead of
			// pointing at an older collection.
			_collection = null;

			if (mwinp == null)
			{
				Log.Error("No mwinp");
				return null;
			}

			Desktop desktop2;
			// An explicit desktop wins. Only a null argument falls through to mwinp's default
			// desktop.
			if (desktop != null)
				desktop2 = desktop;
			else
			{
				// The default desktop can itself be null, which is reported separately from a
				// missing mwinp.
				desktop2 = mwinp.GetDesktop();
				if (desktop2 == null)
				{
					Log.Error("Could not get default desktop");
					return null;
				}
			}

			// A fresh collection is requested on each call. The result of this call, not any
			// earlier _collection, is what the rest of the method fills.
			Collection c = desktop2.AddCollection("Player");
			if (c != null)
			{
				// Tracks whether a layout builder has run, so the final fallback fires only when
				// the screen layout matched none of the explicit cases.
				bool done = false;
				
				//Add window to collection

				c.SetScreenLayout(mwinp.GetScreenLayout());

				// One branch per known layout, each calling the window builder written for it. The
				// builder also sets the collection's layout again to its own value, overriding the
				// call just above.
				if(mwinp.GetScreenLayout() == Layout.Desktop)
				{
					AddMainWinWindowToCollectionNormal(c);
					done = true;
				}
				if(mwinp.GetScreenLayout() == Layout.PhonePortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(c);
					done = true;
				}
				if(mwinp.GetScreenLayout() == Layout.PhoneLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(c);
					done = true;
				}
				if(mwinp.GetScreenLayout() == Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPadPortrait(c);
					done = true;
				}
				if(mwinp.GetScreenLayout() == Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPadLandscape(c);
					done = true;
				}

				if(!done && mwinp.GetScreenLayout() == Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(c);
					done = true;
				}
				if(!done && mwinp.GetScreenLayout() == Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(c);
					done = true;
				}
				// Any layout value other than Desktop, PhonePortrait, PhoneLandscape,
				// TabletPortrait or TabletLandscape gets the desktop window. For example, an
				// unknown layout still yields the 640x480 desktop arrangement.
				if(!done)
				{
					AddMainWinWindowToCollectionNormal(c);
					done = true;
				}
			}
			else
			{
				Log.Error("Could not create collection 'Player'");
				return null;
			}

			// Stored even if the window builder returned null, because the builders' return values
			// are not checked here. A non-null collection therefore does not guarantee that
			// _mainWinWindow exists.
			_collection = c;

			return c;
		} //AddCollectionToDesktop
		

		/// <summary>
		/// Adds the buttons for a given layout to an existing window, without creating a window or
		/// collection. It uses the same layout-to-builder mapping as AddCollectionToDesktop.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowForLayout(Layout layout, Window w)
		{
			// A null window is the only case that returns false. ErrorDoesNotExist is given null
			// rather than a name.
			if(w == null)
			{
				Log.ErrorDoesNotExist(null);
				return false;
			}

			// The builders' own results are not kept. After the fallback below, done is always
			// true, so a true return means some builder ran, not that every button was created.
			bool done = false;

			// Layout and button set pair up as in AddCollectionToDesktop: Desktop uses the Normal
			// buttons and the phone and tablet layouts use their own builders.
			if(layout == Layout.Desktop)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				done = true;
			}
			if(layout == Layout.PhonePortrait)
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);
				done = true;
			}
			if(layout == Layout.PhoneLandscape)
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
				done = true;
			}
			if(layout == Layout.TabletPortrait)
			{
				AddMainWinWindowButtonsToWindowIPadPortrait(w);
				done = true;
			}
			if(layout == Layout.TabletLandscape)
			{
				AddMainWinWindowButtonsToWindowIPadLandscape(w);
				done = true;
			}

			if(!done && layout == Layout.TabletPortrait)
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);
				done = true;
			}
			if(!done && layout == Layout.TabletLandscape)
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
				done = true;
			}
			// Unlisted layouts fall back to the desktop button set, as the window dispatch does.
			if(!done)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				done = true;
			}

			// True for every non-null window, because the fallback above always sets done.
			return done;
		}


		/// <summary>
		/// Builds the desktop window: 640x480 at the origin, not movable, with no title bar, hide
		/// or extra button. It then adds the desktop buttons and sets this controller as the
		/// window's controller. It returns null only if AddWindow fails. A failed button step is
		/// logged but the window is still returned.
		/// </summary>
		public Window AddMainWinWindowToCollectionNormal(Collection c)
		{
			// Cleared first so a failed AddWindow leaves the field null rather than pointing at a
			// window from an earlier build.
			_mainWinWindow = null;

			// All five layouts use this same CreateInfo. The layouts differ only in the collection
			// layout value, the title settings and the button rectangles, all of which lie inside
			// this 640x480 space.
			Window.CreateInfo wci = new Window.CreateInfo
			{
				Type = Window.WindowType.Normal,
				X = 0, Y = 0,
				W = 640, H = 480,
				Moveable = Window.MoveableType.NotMoveable,
				HasHideButton = false, HasExtraButton = false, HasTitleBar = false,
				TitleTexbutId = "MWIN_TEXBUT_NONE",
				HideTexbutId = null, ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_NONE",
				TitleFontId = "MWIN_FONT_DEFAULT",
				TitleStr = null, HideButtonStr = null, ExtraButtonStr = null,
				TitleLangToken = null, HideButtonLangToken = null, ExtraButtonLangToken = null
			};
			// The collection layout is set before the window is added, so the window is created
			// under the Desktop layout even if the caller set something else.
			c.SetScreenLayout(Layout.Desktop);
			// The window is named "MainWin" in every layout. wci is passed by readonly reference.
			_mainWinWindow = c.AddWindow("MainWin", in wci);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			// With HasTitleBar false these title settings are applied anyway. This layout uses
			// black at full fourth component, unit scale and left alignment.
			_mainWinWindow.SetTitleTextColour(0.000F, 0.000F, 0.000F, 1.000F);
			_mainWinWindow.SetTitleTextScale(1.000F, 1.000F);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
			// No extra size is added around the window's 640x480 area.
			_mainWinWindow.SetExtraSize(0, 0);

			//Add buttons to window.
			if(!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
				Log.Error("Could not add buttons to window");

			// Runs after the buttons are added, and runs even when some buttons failed, so the
			// window always reports this controller once it exists.
			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		} //AddMainWinWindowToCollectionNormal
		

		/// <summary>
		/// Adds the desktop control set to w's first group and stores each widget in its field.
		/// Each widget gets the "Main" font plus text colour, scale and alignment. A widget that
		/// cannot be added leaves its field null and makes the method return false, but the
		/// remaining widgets are still attempted.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowNormal(Window w)
		{
			// Clears every field this builder assigns, including the three cut buttons, which only
			// this layout creates. _mainWinTitleFrameButton is not in this list and keeps its
			// previous value.
			_mainWinTitleText = null;
			_mainWinViewAreaButton = null;
			_mainWinControlsBgText = null;
			_mainWinPlayButton = null;
			_mainWinSpeedText = null;
			_mainWinSlowerButton = null;
			_mainWinFasterButton = null;
			_mainWinRestartButton = null;
			_mainWinLoopCheckbox = null;
			_mainWinDoneButton = null;
			_mainWinControls2BgText = null;
			_mainWinCurAnimNumText = null;
			_mainWinRewindFastButton = null;
			_mainWinRewindButton = null;
			_mainWinForwardButton = null;
			_mainWinForwardFastButton = null;
			_mainWinAddTextButton = null;
			_mainWinDelTextButton = null;
			_mainWinCutStartButton = null;
			_mainWinCutEndButton = null;
			_mainWinCutButton = null;
			_mainWinRewindVeryFastButton = null;
			_mainWinForwardVeryFastButton = null;

			// The reset happens before the null check, so even a call with a null window wipes the
			// references from any earlier build.
			if (w == null)
			{
				Log.Error("No window");
				return false;
			}

			// Starts true and only ever flips to false. One missing widget is enough for a false
			// result, while the widgets that did succeed stay added and assigned.
			bool done = true;


			//Title Text.
			{
				// The title spans the full width, x 0 to 640, and y 0 to 35, directly above the
				// view area, which starts at y 35.
				_mainWinTitleText = w.GetFirstGroup().AddButton
				(
					"Title",
					Button.ButtonType.Text,
					"Heading",
					"",
					0, 0,
					640, 35
				);
				if (_mainWinTitleText != null)
				{
					_mainWinTitleText.SetFont("Main");
					_mainWinTitleText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinTitleText.SetTextScale(1.000F, 1.000F);
					_mainWinTitleText.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//View Area.
			{
				// From y 35 to 480 (35 + 445), covering the rest of the window. The control strips
				// added next lie inside this rectangle.
				_mainWinViewAreaButton = w.GetFirstGroup().AddButton
				(
					"ViewArea",
					Button.ButtonType.PushButton,
					"Back2",
					"",
					0, 35,
					640, 445
				);
				if (_mainWinViewAreaButton != null)
				{
					_mainWinViewAreaButton.SetFont("Main");
					_mainWinViewAreaButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinViewAreaButton.SetTextScale(1.000F, 1.000F);
					_mainWinViewAreaButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Controls Bg.
			{
				// Lower strip from x 145 to 495 (145 + 350) and y 440 to 477. It is centred on x
				// 320, half the 640 width, and contains every lower-row button below.
				_mainWinControlsBgText = w.GetFirstGroup().AddButton
				(
					"ControlsBg",
					Button.ButtonType.Text,
					"Back1",
					"",
					145 , 440,
					350, 37
				);
				if (_mainWinControlsBgText != null)
				{
					_mainWinControlsBgText.SetFont("Main");
					_mainWinControlsBgText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinControlsBgText.SetTextScale(1.000F, 1.000F);
					_mainWinControlsBgText.SetTextAlign(Font.TextAlign.Center);
					_mainWinControlsBgText.SetColour(1,1,1, 0.5044531f);
				}
				else
					done = false;
			}

				
			//Play.
			{
				// First in the lower row, x 152 to 207. The row continues with Restart at 217 to
				// 282, Slower at 292 to 317, Speed at 317 to 392, Faster at 392 to 417 and Loop at
				// 427 to 487. Every one of these lies inside the strip's 145 to 495 range.
				_mainWinPlayButton = w.GetFirstGroup().AddButton
				(
					"Play",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"Pause",
					152, 447,
					55, 22
				);
				if (_mainWinPlayButton != null)
				{
					// Only the desktop layout marks Play as the window's focus button. The other
					// layouts make no such call.
					_mainWinPlayButton.SetFocusButtonForParentWindow();
					_mainWinPlayButton.SetFont("Main");
					_mainWinPlayButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinPlayButton.SetTextScale(1.000F, 1.000F);
					_mainWinPlayButton.SetTextAlign(Font.TextAlign.Center);

					// The token is set after the font and alignment calls. The constructor text
					// "Pause" is what the button holds until then.
					_mainWinPlayButton.SetTextLanguageToken("Misc_MediaPause");
					_mainWinPlayButton.SetColour(1,1,1, 0.4986456f);
				}
				else
					done = false;
			}

			
			//Speed.
			{
				// Speed's left edge, x 317, equals Slower's right edge (292 + 25), and its right
				// edge, 392, equals Faster's left edge, so the label sits exactly between the two
				// arrows.
				_mainWinSpeedText = w.GetFirstGroup().AddButton
				(
					"Speed",
					Button.ButtonType.Text,
					"MWIN_TEXBUT_NONE",
					"Speed",
					317, 447,
					75, 22
				);
				if (_mainWinSpeedText != null)
				{
					_mainWinSpeedText.SetFont("Main");
					_mainWinSpeedText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinSpeedText.SetTextScale(1.000F, 1.000F);
					_mainWinSpeedText.SetTextAlign(Font.TextAlign.Center);

					_mainWinSpeedText.SetTextLanguageToken("Scores_Speed");
					_mainWinSpeedText.SetColour(1,1,1, 0.4986456f);
				}
				else
					done = false;
			}

			
			//Slower.
			{
				// "<" sits to the left of the speed label and ">" to the right, both 25 wide and
				// 22 high like the row's other small controls.
				_mainWinSlowerButton = w.GetFirstGroup().AddButton
				(
					"Slower",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<",
					292, 447,
					25, 22
				);
				if (_mainWinSlowerButton != null)
				{
					_mainWinSlowerButton.SetFont("Main");
					_mainWinSlowerButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinSlowerButton.SetTextScale(1.000F, 1.000F);
					_mainWinSlowerButton.SetTextAlign(Font.TextAlign.Center);

					_mainWinSlowerButton.SetColour(1,1,1, 0.4986456f);
				}
				else
					done = false;
			}

			
			//Quicker.
			{
				_mainWinFasterButton = w.GetFirstGroup().AddButton
				(
					"Faster",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">",
					392, 447,
					25, 22
				);
				if (_mainWinFasterButton != null)
				{
					_mainWinFasterButton.SetFont("Main");
					_mainWinFasterButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinFasterButton.SetTextScale(1.000F, 1.000F);
					_mainWinFasterButton.SetTextAlign(Font.TextAlign.Center);

					_mainWinFasterButton.SetColour(1,1,1, 0.4986456f);
				}
				else
					done = false;
			}

			
			//Restart.
			{
				// Restart, x 217 to 282, sits between Play and the speed controls, with a 10-pixel
				// gap on each side.
				_mainWinRestartButton = w.GetFirstGroup().AddButton
				(
					"Restart",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"Restart",
					217, 447,
					65, 22
				);
				if (_mainWinRestartButton != null)
				{
					_mainWinRestartButton.SetFont("Main");
					_mainWinRestartButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRestartButton.SetTextScale(1.000F, 1.000F);
					_mainWinRestartButton.SetTextAlign(Font.TextAlign.Center);

					_mainWinRestartButton.SetTextLanguageToken("Misc_MediaRestart");
					_mainWinRestartButton.SetColour(1,1,1, 0.4986456f);
				}
				else
					done = false;
			}

			
			//Loop.
			{
				// Created with ButtonType.Checkbox rather than PushButton, x 427 to 487 at the
				// right end of the lower row.
				_mainWinLoopCheckbox = w.GetFirstGroup().AddButton
				(
					"Loop",
					Button.ButtonType.Checkbox,
					"MWIN_TEXBUT_DEFAULT",
					"Loop",
					427, 447,
					60, 22
				);
				if (_mainWinLoopCheckbox != null)
				{
					_mainWinLoopCheckbox.SetFont("Main");
					_mainWinLoopCheckbox.SetTextColour(1, 1, 1, 0.7f);
					_mainWinLoopCheckbox.SetTextScale(1.000F, 1.000F);
					_mainWinLoopCheckbox.SetTextAlign(Font.TextAlign.Center);

					_mainWinLoopCheckbox.SetTextLanguageToken("Misc_MediaLoop");
					_mainWinLoopCheckbox.SetColour(1,1,1, 0.4986456f);
				}
				else
					done = false;
			}


			//Done.
			{
				// Back button in the top-left, x 5 to 61 and y 5 to 32. That rectangle overlaps
				// the 35-high title, which spans the full width.
				_mainWinDoneButton = w.GetFirstGroup().AddButton
				(
					"Done",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"Back",
					5, 5,
					56, 27
				);
				if (_mainWinDoneButton != null)
				{
					_mainWinDoneButton.SetFont("Main");
					_mainWinDoneButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinDoneButton.SetTextScale(1.000F, 1.000F);
					_mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);

					_mainWinDoneButton.SetTextLanguageToken("Common_ButtonGoBack");
				}
				else
					done = false;
			}

			
			//Controls2 Bg.
			{
				// Upper strip from x 40 to 600 and y 395 to 431, centred like the lower strip.
				// Every upper-row widget below lies inside it.
				_mainWinControls2BgText = w.GetFirstGroup().AddButton
				(
					"Controls2Bg",
					Button.ButtonType.Text,
					"Back1",
					"",
					40, 395,
					560, 36
				);
				if (_mainWinControls2BgText != null)
				{
					_mainWinControls2BgText.SetFont("Main");
					_mainWinControls2BgText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinControls2BgText.SetTextScale(1.000F, 1.000F);
					_mainWinControls2BgText.SetTextAlign(Font.TextAlign.Center);
					_mainWinControls2BgText.SetColour(1,1,1, 0.5041283f);
				}
				else
					done = false;
			}


			//Current anim number.
			{
				// Label at x 45 to 170 and y 405 to 420 with text scaled to 0.9. It is the first
				// item in the upper row.
				_mainWinCurAnimNumText = w.GetFirstGroup().AddButton
				(
					"CurAnimNum",
					Button.ButtonType.Text,
					"Back2",
					"No.",
					45, 405,
					125, 15
				);
				if (_mainWinCurAnimNumText != null)
				{
					_mainWinCurAnimNumText.SetFont("Main");
					_mainWinCurAnimNumText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinCurAnimNumText.SetTextScale(0.9f, 0.9f);
					_mainWinCurAnimNumText.SetTextAlign(Font.TextAlign.Center);
					_mainWinCurAnimNumText.SetColour(1,1,1, 0.5044531f);
				}
				else
					done = false;
			}

			
			//Rewind Fast.
			{
				// The transport buttons are 25 by 25 on a 30-pixel step: RewindVeryFast at 180,
				// RewindFast at 210, Rewind at 240, Forward at 270, ForwardFast at 300 and
				// ForwardVeryFast at 330. RewindVeryFast and ForwardVeryFast are created last but
				// take the outer positions.
				_mainWinRewindFastButton = w.GetFirstGroup().AddButton
				(
					"RewindFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<<",
					210, 400,
					25, 25
				);
				if (_mainWinRewindFastButton != null)
				{
					_mainWinRewindFastButton.SetFont("Main");
					_mainWinRewindFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRewindFastButton.SetTextScale(0.9f, 0.9f);
					_mainWinRewindFastButton.SetTextAlign(Font.TextAlign.Center);
					_mainWinRewindFastButton.SetColour(1,1,1, 0.5044514f);
				}
				else
					done = false;
			}


			//Rewind.
			{
				_mainWinRewindButton = w.GetFirstGroup().AddButton
				(
					"Rewind",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<",
					240, 400,
					25, 25
				);
				if (_mainWinRewindButton != null)
				{
					_mainWinRewindButton.SetFont("Main");
					_mainWinRewindButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRewindButton.SetTextScale(0.9f, 0.9f);
					_mainWinRewindButton.SetTextAlign(Font.TextAlign.Center);

					_mainWinRewindButton.SetColour(1,1,1, 0.5044514f);
				}
				else
					done = false;
			}

			
			//Forward.
			{
				_mainWinForwardButton = w.GetFirstGroup().AddButton
				(
					"Forward",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">",
					270, 400,
					25, 25
				);
				if (_mainWinForwardButton != null)
				{
					_mainWinForwardButton.SetFont("Main");
					_mainWinForwardButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinForwardButton.SetTextScale(0.9f, 0.9f);
					_mainWinForwardButton.SetTextAlign(Font.TextAlign.Center);

					_mainWinForwardButton.SetColour(1,1,1, 0.5044514f);
				}
				else
					done = false;
			}
				
			
			//Forward Fast.
			{
				_mainWinForwardFastButton = w.GetFirstGroup().AddButton
				(
					"ForwardFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">>",
					300, 400,
					25, 25
				);
				if (_mainWinForwardFastButton != null)
				{
					_mainWinForwardFastButton.SetFont("Main");
					_mainWinForwardFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinForwardFastButton.SetTextScale(0.9f, 0.9f);
					_mainWinForwardFastButton.SetTextAlign(Font.TextAlign.Center);

					_mainWinForwardFastButton.SetColour(1,1,1, 0.5044514f);
				}
				else
					done = false;
			}


			//Add Text.
			{
				// "Add Text" and "Del Text" are 55 wide at x 370 and 435, after the transport
				// buttons end at 355 (330 + 25).
				_mainWinAddTextButton = w.GetFirstGroup().AddButton
				(
					"AddText",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"Add Text",
					370, 400,
					55, 25
				);
				if (_mainWinAddTextButton != null)
				{
					_mainWinAddTextButton.SetFont("Main");
					_mainWinAddTextButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinAddTextButton.SetTextScale(0.9f, 0.9f);
					_mainWinAddTextButton.SetTextAlign(Font.TextAlign.Center);

					_mainWinAddTextButton.SetColour(1,1,1, 0.5044514f);
				}
				else
					done = false;
			}


			//Del Text.
			{
				_mainWinDelTextButton = w.GetFirstGroup().AddButton
				(
					"DelText",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"Del Text",
					435, 400,
					55, 25
				);
				if (_mainWinDelTextButton != null)
				{
					_mainWinDelTextButton.SetFont("Main");
					_mainWinDelTextButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinDelTextButton.SetTextScale(0.9f, 0.9f);
					_mainWinDelTextButton.SetTextAlign(Font.TextAlign.Center);

					_mainWinDelTextButton.SetColour(1,1,1, 0.5044514f);
				}
				else
					done = false;
			}


			//Cut Start.
			{
				// The three cut buttons follow at x 505, 535 and 565, each 25 wide. The last ends
				// at 590, inside the strip's right edge of 600. Only this layout creates them.
				_mainWinCutStartButton = w.GetFirstGroup().AddButton
				(
					"CutStart",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"[",
					505, 400,
					25, 25
				);
				if (_mainWinCutStartButton != null)
				{
					_mainWinCutStartButton.SetFont("Main");
					_mainWinCutStartButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinCutStartButton.SetTextScale(0.9f, 0.9f);
					_mainWinCutStartButton.SetTextAlign(Font.TextAlign.Center);

					_mainWinCutStartButton.SetColour(1,1,1, 0.5044514f);
				}
				else
					done = false;
			}


			//Cut End.
			{
				_mainWinCutEndButton = w.GetFirstGroup().AddButton
				(
					"CutEnd",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"]",
					535, 400,
					25, 25
				);
				if (_mainWinCutEndButton != null)
				{
					_mainWinCutEndButton.SetFont("Main");
					_mainWinCutEndButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinCutEndButton.SetTextScale(0.9f, 0.9f);
					_mainWinCutEndButton.SetTextAlign(Font.TextAlign.Center);

					_mainWinCutEndButton.SetColour(1,1,1, 0.5044514f);
				}
				else
					done = false;
			}


			//Cut.
			{
				_mainWinCutButton = w.GetFirstGroup().AddButton
				(
					"Cut",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"X",
					565, 400,
					25, 25
				);
				if (_mainWinCutButton != null)
				{
					_mainWinCutButton.SetFont("Main");
					_mainWinCutButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinCutButton.SetTextScale(0.9f, 0.9f);
					_mainWinCutButton.SetTextAlign(Font.TextAlign.Center);

					_mainWinCutButton.SetColour(1,1,1, 0.5044514f);
				}
				else
					done = false;
			}


			//Rewind Very Fast.
			{
				// Although declared after the cut buttons, it takes the leftmost transport slot, x
				// 180 to 205, just right of the number label, which ends at 170.
				_mainWinRewindVeryFastButton = w.GetFirstGroup().AddButton
				(
					"RewindVeryFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<<<",
					180, 400,
					25, 25
				);
				if (_mainWinRewindVeryFastButton != null)
				{
					_mainWinRewindVeryFastButton.SetFont("Main");
					_mainWinRewindVeryFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRewindVeryFastButton.SetTextScale(0.9f, 0.9f);
					_mainWinRewindVeryFastButton.SetTextAlign(Font.TextAlign.Center);

					_mainWinRewindVeryFastButton.SetColour(1,1,1, 0.5044531f);
				}
				else
					done = false;
			}


			//Forward Very Fast.
			{
				_mainWinForwardVeryFastButton = w.GetFirstGroup().AddButton
				(
					"ForwardVeryFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">>>",
					330, 400,
					25, 25
				);
				if (_mainWinForwardVeryFastButton != null)
				{
					_mainWinForwardVeryFastButton.SetFont("Main");
					_mainWinForwardVeryFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinForwardVeryFastButton.SetTextScale(0.9f, 0.9f);
					_mainWinForwardVeryFastButton.SetTextAlign(Font.TextAlign.Center);

					_mainWinForwardVeryFastButton.SetColour(1,1,1, 0.5044531f);
				}
				else
					done = false;
			}



			// One error line covers all missing widgets. The caller
			// AddMainWinWindowToCollectionNormal logs a second error and still keeps the window.
			if (!done)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}
			else
				return true;

		} //AddMainWinWindowButtonsToWindowNormal
		

		/// <summary>
		/// Builds the phone portrait window with the same 640x480 CreateInfo as the desktop. It
		/// sets the collection layout to PhonePortrait, applies its own title settings and adds the
		/// phone portrait buttons. Success and failure work as in the desktop window builder.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
		{
			_mainWinWindow = null;

			Window.CreateInfo wci = new Window.CreateInfo
			{
				Type = Window.WindowType.Normal,
				X = 0, Y = 0,
				W = 640, H = 480,
				Moveable = Window.MoveableType.NotMoveable,
				HasHideButton = false, HasExtraButton = false, HasTitleBar = false,
				TitleTexbutId = "MWIN_TEXBUT_NONE",
				HideTexbutId = null, ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_NONE",
				TitleFontId = "MWIN_FONT_DEFAULT",
				TitleStr = null, HideButtonStr = null, ExtraButtonStr = null,
				TitleLangToken = null, HideButtonLangToken = null, ExtraButtonLangToken = null
			};
			// As on desktop, the layout is set just before AddWindow, here to PhonePortrait.
			c.SetScreenLayout(Layout.PhonePortrait);
			_mainWinWindow = c.AddWindow("MainWin", in wci);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(-5.9654141928993E+29F, -5.9654141928993E+29F, -5.9654141928993E+29F, -5.9654141928993E+29F);
			_mainWinWindow.SetTitleTextScale(-5.9654141928993E+29F, -5.9654141928993E+29F);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
			_mainWinWindow.SetExtraSize(0, 0);

			//Add buttons to window.
			if(!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
				Log.Error("Could not add buttons to window");

			// The controller is attached after the buttons, whether or not every button was
			// created.
			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		} //AddMainWinWindowToCollectionIPhonePortrait
		

		/// <summary>
		/// Adds the phone portrait control set: a title frame behind a narrower title, larger
		/// touch-sized buttons mostly 45 high, and no cut buttons. Most interactive widgets call
		/// UseStandardHeight(true) before their text settings.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
		{
			// The reset list includes the title frame, which only this layout creates, and leaves
			// out the three cut buttons, which this layout neither creates nor clears.
			_mainWinTitleFrameButton = null;
			_mainWinTitleText = null;
			_mainWinDoneButton = null;
			_mainWinViewAreaButton = null;
			_mainWinControlsBgText = null;
			_mainWinPlayButton = null;
			_mainWinSpeedText = null;
			_mainWinSlowerButton = null;
			_mainWinFasterButton = null;
			_mainWinRestartButton = null;
			_mainWinLoopCheckbox = null;
			_mainWinControls2BgText = null;
			_mainWinCurAnimNumText = null;
			_mainWinRewindFastButton = null;
			_mainWinRewindButton = null;
			_mainWinForwardButton = null;
			_mainWinForwardFastButton = null;
			_mainWinAddTextButton = null;
			_mainWinDelTextButton = null;
			_mainWinRewindVeryFastButton = null;
			_mainWinForwardVeryFastButton = null;

			if (w == null)
			{
				Log.Error("No window");
				return false;
			}

			bool done = true;


			//Title Frame.
			{
				// Push button spanning x 0 to 640 and y 0 to 45 with the "Heading" skin. In this
				// layout it carries the heading visuals, while the title text above it uses the
				// "MWIN_TEXBUT_NONE" skin.
				_mainWinTitleFrameButton = w.GetFirstGroup().AddButton
				(
					"TitleFrame",
					Button.ButtonType.PushButton,
					"Heading",
					"",
					0, 0,
					640, 45
				);
				if (_mainWinTitleFrameButton != null)
				{
					// Called before the font and text settings, like every UseStandardHeight call
					// in this file.
					_mainWinTitleFrameButton.UseStandardHeight(true);

					_mainWinTitleFrameButton.SetFont("Main");
					_mainWinTitleFrameButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinTitleFrameButton.SetTextScale(1.000F, 1.000F);
					_mainWinTitleFrameButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Title Text.
			{
				// The title runs from x 105 to 535 (105 + 430) inside the frame. That leaves room
				// on the left for the Back button, which ends at x 100.
				_mainWinTitleText = w.GetFirstGroup().AddButton
				(
					"Title",
					Button.ButtonType.Text,
					"MWIN_TEXBUT_NONE",
					"Unset",
					105, 0,
					430, 45
				);
				if (_mainWinTitleText != null)
				{
					_mainWinTitleText.UseStandardHeight(true);

					_mainWinTitleText.SetFont("Main");
					_mainWinTitleText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinTitleText.SetTextScale(1.000F, 1.000F);
					_mainWinTitleText.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Done.
			{
				// Back at x 10 to 100 and y 6 to 41. Its text scale is 0.75 by 0.9, and the other
				// phone portrait buttons use the same scale.
				_mainWinDoneButton = w.GetFirstGroup().AddButton
				(
					"Done",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"Back",
					10, 6,
					90, 35
				);
				if (_mainWinDoneButton != null)
				{
					_mainWinDoneButton.SetFont("Main");
					_mainWinDoneButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinDoneButton.SetTextScale(0.75f, 0.9f);
					_mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);

					_mainWinDoneButton.SetTextLanguageToken("Common_ButtonGoBack");
				}
				else
					done = false;
			}


			//View Area.
			{
				// Starts at y 45, the frame's bottom edge, and runs to 480 (45 + 435).
				_mainWinViewAreaButton = w.GetFirstGroup().AddButton
				(
					"ViewArea",
					Button.ButtonType.PushButton,
					"Back2",
					"",
					0, 45,
					640, 435
				);
				if (_mainWinViewAreaButton != null)
				{
					_mainWinViewAreaButton.SetFont("Main");
					_mainWinViewAreaButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinViewAreaButton.SetTextScale(1.000F, 1.000F);
					_mainWinViewAreaButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Controls Bg.
			{
				// The lower strip nearly fills the width, x 5 to 635 and y 419 to 476, and uses
				// the "Back2" skin where the desktop uses "Back1".
				_mainWinControlsBgText = w.GetFirstGroup().AddButton
				(
					"ControlsBg",
					Button.ButtonType.Text,
					"Back2",
					"",
					5 , 419,
					630, 57
				);
				if (_mainWinControlsBgText != null)
				{
					_mainWinControlsBgText.SetFont("Main");
					_mainWinControlsBgText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinControlsBgText.SetTextScale(1.000F, 1.000F);
					_mainWinControlsBgText.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

				
			//Play.
			{
				// Lower row: Play at 15 to 120, Restart at 140 to 265, Slower at 285 to 360, Speed
				// at 354 to 439, Faster at 435 to 510 and Loop at 529 to 629. All are 45 high from
				// y 425.
				_mainWinPlayButton = w.GetFirstGroup().AddButton
				(
					"Play",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"Pause",
					15, 425,
					105, 45
				);
				if (_mainWinPlayButton != null)
				{
					_mainWinPlayButton.UseStandardHeight(true);

					_mainWinPlayButton.SetFont("Main");
					_mainWinPlayButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinPlayButton.SetTextScale(0.75f, 0.9f);
					_mainWinPlayButton.SetTextAlign(Font.TextAlign.Center);
					_mainWinPlayButton.SetTextLanguageToken("Misc_MediaPause");
				}
				else
					done = false;
			}

			
			//Speed.
			{
				// The speed label starts at 354, six pixels before Slower's right edge at 360, and
				// ends at 439, four pixels past Faster's left edge at 435.
				_mainWinSpeedText = w.GetFirstGroup().AddButton
				(
					"Speed",
					Button.ButtonType.Text,
					"MWIN_TEXBUT_NONE",
					"Speed",
					354, 425,
					85, 45
				);
				if (_mainWinSpeedText != null)
				{
					_mainWinSpeedText.UseStandardHeight(true);

					_mainWinSpeedText.SetFont("Main");
					_mainWinSpeedText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinSpeedText.SetTextScale(0.75f, 0.9f);
					_mainWinSpeedText.SetTextAlign(Font.TextAlign.Center);
					_mainWinSpeedText.SetTextLanguageToken("Scores_Speed");
				}
				else
					done = false;
			}

			
			//Slower.
			{
				// The arrows are 75 wide here, against 25 on desktop, which gives larger touch
				// targets.
				_mainWinSlowerButton = w.GetFirstGroup().AddButton
				(
					"Slower",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<",
					285, 425,
					75, 45
				);
				if (_mainWinSlowerButton != null)
				{
					_mainWinSlowerButton.UseStandardHeight(true);

					_mainWinSlowerButton.SetFont("Main");
					_mainWinSlowerButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinSlowerButton.SetTextScale(0.75f, 0.9f);
					_mainWinSlowerButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//Quicker.
			{
				_mainWinFasterButton = w.GetFirstGroup().AddButton
				(
					"Faster",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">",
					435, 425,
					75, 45
				);
				if (_mainWinFasterButton != null)
				{
					_mainWinFasterButton.UseStandardHeight(true);

					_mainWinFasterButton.SetFont("Main");
					_mainWinFasterButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinFasterButton.SetTextScale(0.75f, 0.9f);
					_mainWinFasterButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//Restart.
			{
				_mainWinRestartButton = w.GetFirstGroup().AddButton
				(
					"Restart",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"Restart",
					140, 425,
					125, 45
				);
				if (_mainWinRestartButton != null)
				{
					_mainWinRestartButton.UseStandardHeight(true);

					_mainWinRestartButton.SetFont("Main");
					_mainWinRestartButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRestartButton.SetTextScale(0.75f, 0.9f);
					_mainWinRestartButton.SetTextAlign(Font.TextAlign.Center);
					_mainWinRestartButton.SetTextLanguageToken("Misc_MediaRestart");
				}
				else
					done = false;
			}

			
			//Loop.
			{
				// The loop checkbox ends at x 629, inside the strip's right edge of 635. It is the
				// only lower-row widget with left-aligned text.
				_mainWinLoopCheckbox = w.GetFirstGroup().AddButton
				(
					"Loop",
					Button.ButtonType.Checkbox,
					"MWIN_TEXBUT_DEFAULT",
					"Loop",
					529, 425,
					100, 45
				);
				if (_mainWinLoopCheckbox != null)
				{
					_mainWinLoopCheckbox.UseStandardHeight(true);

					_mainWinLoopCheckbox.SetFont("Main");
					_mainWinLoopCheckbox.SetTextColour(1, 1, 1, 0.7f);
					_mainWinLoopCheckbox.SetTextScale(0.75f, 0.9f);
					_mainWinLoopCheckbox.SetTextAlign(Font.TextAlign.Left);
					_mainWinLoopCheckbox.SetTextLanguageToken("Misc_MediaLoop");
				}
				else
					done = false;
			}

			
			//Controls2 Bg.
			{
				// In this layout the upper strip spans the full width, x 0 to 640, and y 350 to
				// 405.
				_mainWinControls2BgText = w.GetFirstGroup().AddButton
				(
					"Controls2Bg",
					Button.ButtonType.Text,
					"Back1",
					"",
					0, 350,
					640, 55
				);
				if (_mainWinControls2BgText != null)
				{
					_mainWinControls2BgText.SetFont("Main");
					_mainWinControls2BgText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinControls2BgText.SetTextScale(1.000F, 1.000F);
					_mainWinControls2BgText.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Current anim number.
			{
				// Unlike the other layouts, the number label sits above the upper strip, at y 330
				// to 345, and spans x 10 to 630, so the whole strip is left for buttons.
				_mainWinCurAnimNumText = w.GetFirstGroup().AddButton
				(
					"CurAnimNum",
					Button.ButtonType.Text,
					"Back2",
					"No.",
					10, 330,
					620, 15
				);
				if (_mainWinCurAnimNumText != null)
				{
					_mainWinCurAnimNumText.SetFont("Main");
					_mainWinCurAnimNumText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinCurAnimNumText.SetTextScale(0.75f, 0.9f);
					_mainWinCurAnimNumText.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//Rewind Fast.
			{
				// Transport buttons are 65 wide on a 70-pixel step: RewindVeryFast at 15,
				// RewindFast at 85, Rewind at 155, Forward at 225, ForwardFast at 295 and
				// ForwardVeryFast at 365, ending at 430.
				_mainWinRewindFastButton = w.GetFirstGroup().AddButton
				(
					"RewindFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<<",
					85, 355,
					65, 45
				);
				if (_mainWinRewindFastButton != null)
				{
					_mainWinRewindFastButton.UseStandardHeight(true);

					_mainWinRewindFastButton.SetFont("Main");
					_mainWinRewindFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRewindFastButton.SetTextScale(0.75f, 0.9f);
					_mainWinRewindFastButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Rewind.
			{
				_mainWinRewindButton = w.GetFirstGroup().AddButton
				(
					"Rewind",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<",
					155, 355,
					65, 45
				);
				if (_mainWinRewindButton != null)
				{
					_mainWinRewindButton.UseStandardHeight(true);

					_mainWinRewindButton.SetFont("Main");
					_mainWinRewindButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRewindButton.SetTextScale(0.75f, 0.9f);
					_mainWinRewindButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//Forward.
			{
				_mainWinForwardButton = w.GetFirstGroup().AddButton
				(
					"Forward",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">",
					225, 355,
					65, 45
				);
				if (_mainWinForwardButton != null)
				{
					_mainWinForwardButton.UseStandardHeight(true);

					_mainWinForwardButton.SetFont("Main");
					_mainWinForwardButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinForwardButton.SetTextScale(0.75f, 0.9f);
					_mainWinForwardButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}
				
			
			//Forward Fast.
			{
				_mainWinForwardFastButton = w.GetFirstGroup().AddButton
				(
					"ForwardFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">>",
					295, 355,
					65, 45
				);
				if (_mainWinForwardFastButton != null)
				{
					_mainWinForwardFastButton.UseStandardHeight(true);

					_mainWinForwardFastButton.SetFont("Main");
					_mainWinForwardFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinForwardFastButton.SetTextScale(0.75f, 0.9f);
					_mainWinForwardFastButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Add Text.
			{
				// The text buttons use the short labels "AddT" and "DelT". They sit at 460 to 540
				// and 550 to 625 after the transport buttons.
				_mainWinAddTextButton = w.GetFirstGroup().AddButton
				(
					"AddText",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"AddT",
					460, 355,
					80, 45
				);
				if (_mainWinAddTextButton != null)
				{
					_mainWinAddTextButton.UseStandardHeight(true);

					_mainWinAddTextButton.SetFont("Main");
					_mainWinAddTextButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinAddTextButton.SetTextScale(0.75f, 0.9f);
					_mainWinAddTextButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Del Text.
			{
				_mainWinDelTextButton = w.GetFirstGroup().AddButton
				(
					"DelText",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"DelT",
					550, 355,
					75, 45
				);
				if (_mainWinDelTextButton != null)
				{
					_mainWinDelTextButton.UseStandardHeight(true);

					_mainWinDelTextButton.SetFont("Main");
					_mainWinDelTextButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinDelTextButton.SetTextScale(0.75f, 0.9f);
					_mainWinDelTextButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//Rewind Very Fast.
			{
				// Created late but placed first, x 15 to 80, matching the left edge of Play in the
				// row below.
				_mainWinRewindVeryFastButton = w.GetFirstGroup().AddButton
				(
					"RewindVeryFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<<<",
					15, 355,
					65, 45
				);
				if (_mainWinRewindVeryFastButton != null)
				{
					_mainWinRewindVeryFastButton.UseStandardHeight(true);

					_mainWinRewindVeryFastButton.SetFont("Main");
					_mainWinRewindVeryFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRewindVeryFastButton.SetTextScale(0.75f, 0.9f);
					_mainWinRewindVeryFastButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Forward Very Fast.
			{
				_mainWinForwardVeryFastButton = w.GetFirstGroup().AddButton
				(
					"ForwardVeryFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">>>",
					365, 355,
					65, 45
				);
				if (_mainWinForwardVeryFastButton != null)
				{
					_mainWinForwardVeryFastButton.UseStandardHeight(true);

					_mainWinForwardVeryFastButton.SetFont("Main");
					_mainWinForwardVeryFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinForwardVeryFastButton.SetTextScale(0.75f, 0.9f);
					_mainWinForwardVeryFastButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}



			// Same result rule as the other builders: false if any one widget is missing, true
			// only when all were created.
			if (!done)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}
			else
				return true;

		} //AddMainWinWindowButtonsToWindowIPhonePortrait
		

		/// <summary>
		/// Builds the phone landscape window. It differs from the desktop builder in the layout
		/// value, the title settings and the button builder it calls. The return value and failure
		/// logging match the other window builders.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
		{
			_mainWinWindow = null;

			Window.CreateInfo wci = new Window.CreateInfo
			{
				Type = Window.WindowType.Normal,
				X = 0, Y = 0,
				W = 640, H = 480,
				Moveable = Window.MoveableType.NotMoveable,
				HasHideButton = false, HasExtraButton = false, HasTitleBar = false,
				TitleTexbutId = "MWIN_TEXBUT_NONE",
				HideTexbutId = null, ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_NONE",
				TitleFontId = "MWIN_FONT_DEFAULT",
				TitleStr = null, HideButtonStr = null, ExtraButtonStr = null,
				TitleLangToken = null, HideButtonLangToken = null, ExtraButtonLangToken = null
			};
			// The collection is switched to PhoneLandscape just before the window is added.
			c.SetScreenLayout(Layout.PhoneLandscape);
			_mainWinWindow = c.AddWindow("MainWin", in wci);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(7.5747004033054E-26F, 3.24583874106062E+13F, 3.90703192849465E+14F, 1.78055355551906E+18F);
			_mainWinWindow.SetTitleTextScale(7.59234422080255E+32F, -9.40841216230444E+14F);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
			_mainWinWindow.SetExtraSize(0, 0);

			//Add buttons to window.
			if(!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
				Log.Error("Could not add buttons to window");

			// The controller is attached only when AddWindow succeeded, as in every window
			// builder.
			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		} //AddMainWinWindowToCollectionIPhoneLandscape
		

		/// <summary>
		/// Adds the phone landscape control set. It has no title frame and no cut buttons, and most
		/// buttons are 45 high in the lower row and 35 high in the upper row. UseStandardWidth
		/// appears here on the speed label and the two text buttons.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
		{
			// Neither the title frame nor the cut buttons are in this reset list, so they keep
			// whatever an earlier build left in them.
			_mainWinTitleText = null;
			_mainWinViewAreaButton = null;
			_mainWinDoneButton = null;
			_mainWinControlsBgText = null;
			_mainWinPlayButton = null;
			_mainWinSpeedText = null;
			_mainWinSlowerButton = null;
			_mainWinFasterButton = null;
			_mainWinRestartButton = null;
			_mainWinLoopCheckbox = null;
			_mainWinControls2BgText = null;
			_mainWinCurAnimNumText = null;
			_mainWinRewindVeryFastButton = null;
			_mainWinRewindFastButton = null;
			_mainWinRewindButton = null;
			_mainWinForwardButton = null;
			_mainWinForwardFastButton = null;
			_mainWinForwardVeryFastButton = null;
			_mainWinAddTextButton = null;
			_mainWinDelTextButton = null;

			if (w == null)
			{
				Log.Error("No window");
				return false;
			}

			bool done = true;


			//Title Text.
			{
				// The title is a "Heading" text, x 0 to 640 and y 0 to 50, with "Unset" as its
				// initial text and a standard-height request.
				_mainWinTitleText = w.GetFirstGroup().AddButton
				(
					"Title",
					Button.ButtonType.Text,
					"Heading",
					"Unset",
					0, 0,
					640, 50
				);
				if (_mainWinTitleText != null)
				{
					_mainWinTitleText.UseStandardHeight(true);

					_mainWinTitleText.SetFont("Main");
					_mainWinTitleText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinTitleText.SetTextScale(1.000F, 1.000F);
					_mainWinTitleText.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//View Area.
			{
				_mainWinViewAreaButton = w.GetFirstGroup().AddButton
				(
					"ViewArea",
					Button.ButtonType.PushButton,
					"Back2",
					"",
					0, 50,
					640, 430
				);
				if (_mainWinViewAreaButton != null)
				{
					_mainWinViewAreaButton.SetFont("Main");
					_mainWinViewAreaButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinViewAreaButton.SetTextScale(1.000F, 1.000F);
					_mainWinViewAreaButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Done.
			{
				// Back at x 5 to 75 and y 6 to 46, over the title's left end.
				_mainWinDoneButton = w.GetFirstGroup().AddButton
				(
					"Done",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"Back",
					5, 6,
					70, 40
				);
				if (_mainWinDoneButton != null)
				{
					_mainWinDoneButton.SetFont("Main");
					_mainWinDoneButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinDoneButton.SetTextScale(0.9f, 0.9f);
					_mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);
					_mainWinDoneButton.SetTextLanguageToken("Common_ButtonGoBack");
				}
				else
					done = false;
			}


			//Controls Bg.
			{
				// Lower strip from x 75 to 560 and y 418 to 477, holding Play at 85, Restart at
				// 175, Slower at 280, Speed at 340, Faster at 405 and Loop at 480 to 555.
				_mainWinControlsBgText = w.GetFirstGroup().AddButton
				(
					"ControlsBg",
					Button.ButtonType.Text,
					"Back2",
					"",
					75 , 418,
					485, 59
				);
				if (_mainWinControlsBgText != null)
				{
					_mainWinControlsBgText.SetFont("Main");
					_mainWinControlsBgText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinControlsBgText.SetTextScale(1.000F, 1.000F);
					_mainWinControlsBgText.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

							
			//Play.
			{
				// Play is 70 by 45. In this layout it makes no UseStandardHeight call.
				_mainWinPlayButton = w.GetFirstGroup().AddButton
				(
					"Play",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"Pause",
					85, 425,
					70, 45
				);
				if (_mainWinPlayButton != null)
				{
					_mainWinPlayButton.SetFont("Main");
					_mainWinPlayButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinPlayButton.SetTextScale(0.9f, 0.9f);
					_mainWinPlayButton.SetTextAlign(Font.TextAlign.Center);

					_mainWinPlayButton.SetTextLanguageToken("Misc_MediaPause");
				}
				else
					done = false;
			}

			
			//Speed.
			{
				// The speed label fills x 340 to 400 between Slower, which ends at 335, and
				// Faster, which starts at 405.
				_mainWinSpeedText = w.GetFirstGroup().AddButton
				(
					"Speed",
					Button.ButtonType.Text,
					"MWIN_TEXBUT_NONE",
					"Speed",
					340, 425,
					60, 45
				);
				if (_mainWinSpeedText != null)
				{
					// This builder calls UseStandardWidth on only three widgets: this label and
					// the two text buttons.
					_mainWinSpeedText.UseStandardWidth(true);

					_mainWinSpeedText.SetFont("Main");
					_mainWinSpeedText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinSpeedText.SetTextScale(0.9f, 0.9f);
					_mainWinSpeedText.SetTextAlign(Font.TextAlign.Center);
					_mainWinSpeedText.SetTextLanguageToken("Scores_Speed");
				}
				else
					done = false;
			}

			
			//Slower.
			{
				_mainWinSlowerButton = w.GetFirstGroup().AddButton
				(
					"Slower",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<",
					280, 425,
					55, 45
				);
				if (_mainWinSlowerButton != null)
				{
					_mainWinSlowerButton.SetFont("Main");
					_mainWinSlowerButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinSlowerButton.SetTextScale(0.9f, 0.9f);
					_mainWinSlowerButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//Quicker.
			{
				_mainWinFasterButton = w.GetFirstGroup().AddButton
				(
					"Faster",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">",
					405, 425,
					55, 45
				);
				if (_mainWinFasterButton != null)
				{
					_mainWinFasterButton.SetFont("Main");
					_mainWinFasterButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinFasterButton.SetTextScale(0.9f, 0.9f);
					_mainWinFasterButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//Restart.
			{
				_mainWinRestartButton = w.GetFirstGroup().AddButton
				(
					"Restart",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"Restart",
					175, 425,
					85, 45
				);
				if (_mainWinRestartButton != null)
				{
					_mainWinRestartButton.SetFont("Main");
					_mainWinRestartButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRestartButton.SetTextScale(0.9f, 0.9f);
					_mainWinRestartButton.SetTextAlign(Font.TextAlign.Center);
					_mainWinRestartButton.SetTextLanguageToken("Misc_MediaRestart");
				}
				else
					done = false;
			}

			
			//Loop.
			{
				_mainWinLoopCheckbox = w.GetFirstGroup().AddButton
				(
					"Loop",
					Button.ButtonType.Checkbox,
					"MWIN_TEXBUT_DEFAULT",
					"Loop",
					480, 425,
					75, 45
				);
				if (_mainWinLoopCheckbox != null)
				{
					_mainWinLoopCheckbox.SetFont("Main");
					_mainWinLoopCheckbox.SetTextColour(1, 1, 1, 0.7f);
					_mainWinLoopCheckbox.SetTextScale(0.9f, 0.9f);
					_mainWinLoopCheckbox.SetTextAlign(Font.TextAlign.Left);
					_mainWinLoopCheckbox.SetTextLanguageToken("Misc_MediaLoop");
				}
				else
					done = false;
			}

			
			//Controls2 Bg.
			{
				// Upper strip from x 5 to 635 and y 360 to 405.
				_mainWinControls2BgText = w.GetFirstGroup().AddButton
				(
					"Controls2Bg",
					Button.ButtonType.Text,
					"Back1",
					"",
					5, 360,
					630, 45
				);
				if (_mainWinControls2BgText != null)
				{
					_mainWinControls2BgText.SetFont("Main");
					_mainWinControls2BgText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinControls2BgText.SetTextScale(1.000F, 1.000F);
					_mainWinControls2BgText.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Current anim number.
			{
				// Number label at x 15 to 180 and y 370 to 395, left of the transport buttons,
				// which start at 190.
				_mainWinCurAnimNumText = w.GetFirstGroup().AddButton
				(
					"CurAnimNum",
					Button.ButtonType.Text,
					"Back2",
					"No.",
					15, 370,
					165, 25
				);
				if (_mainWinCurAnimNumText != null)
				{
					_mainWinCurAnimNumText.SetFont("Main");
					_mainWinCurAnimNumText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinCurAnimNumText.SetTextScale(0.75f, 0.9f);
					_mainWinCurAnimNumText.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//Rewind Very Fast.
			{
				// Transport buttons are 45 by 35 on a 50-pixel step: 190, 240, 290, 340, 390 and
				// 440, the last ending at 485. In this layout both rewind-very-fast and
				// rewind-fast show "<<".
				_mainWinRewindVeryFastButton = w.GetFirstGroup().AddButton
				(
					"RewindVeryFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<<",
					190, 365,
					45, 35
				);
				if (_mainWinRewindVeryFastButton != null)
				{
					_mainWinRewindVeryFastButton.SetFont("Main");
					_mainWinRewindVeryFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRewindVeryFastButton.SetTextScale(0.75f, 0.9f);
					_mainWinRewindVeryFastButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Rewind Fast.
			{
				_mainWinRewindFastButton = w.GetFirstGroup().AddButton
				(
					"RewindFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<<",
					240, 365,
					45, 35
				);
				if (_mainWinRewindFastButton != null)
				{
					_mainWinRewindFastButton.SetFont("Main");
					_mainWinRewindFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRewindFastButton.SetTextScale(0.75f, 0.9f);
					_mainWinRewindFastButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Rewind.
			{
				_mainWinRewindButton = w.GetFirstGroup().AddButton
				(
					"Rewind",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<",
					290, 365,
					45, 35
				);
				if (_mainWinRewindButton != null)
				{
					_mainWinRewindButton.SetFont("Main");
					_mainWinRewindButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRewindButton.SetTextScale(0.75f, 0.9f);
					_mainWinRewindButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//Forward.
			{
				_mainWinForwardButton = w.GetFirstGroup().AddButton
				(
					"Forward",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">",
					340, 365,
					45, 35
				);
				if (_mainWinForwardButton != null)
				{
					_mainWinForwardButton.SetFont("Main");
					_mainWinForwardButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinForwardButton.SetTextScale(0.75f, 0.9f);
					_mainWinForwardButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}
				
			
			//Forward Fast.
			{
				_mainWinForwardFastButton = w.GetFirstGroup().AddButton
				(
					"ForwardFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">>",
					390, 365,
					45, 35
				);
				if (_mainWinForwardFastButton != null)
				{
					_mainWinForwardFastButton.SetFont("Main");
					_mainWinForwardFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinForwardFastButton.SetTextScale(0.75f, 0.9f);
					_mainWinForwardFastButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Forward Very Fast.
			{
				_mainWinForwardVeryFastButton = w.GetFirstGroup().AddButton
				(
					"ForwardVeryFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">>>",
					440, 365,
					45, 35
				);
				if (_mainWinForwardVeryFastButton != null)
				{
					_mainWinForwardVeryFastButton.SetFont("Main");
					_mainWinForwardVeryFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinForwardVeryFastButton.SetTextScale(0.75f, 0.9f);
					_mainWinForwardVeryFastButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Add Text.
			{
				// "AddT" at x 500 to 560 and "DelT" at x 570 to 630, both 60 wide and both asking
				// for the standard width.
				_mainWinAddTextButton = w.GetFirstGroup().AddButton
				(
					"AddText",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"AddT",
					500, 365,
					60, 35
				);
				if (_mainWinAddTextButton != null)
				{
					// Comes before the font and text settings, in the same position as the
					// UseStandardHeight calls elsewhere.
					_mainWinAddTextButton.UseStandardWidth(true);

					_mainWinAddTextButton.SetFont("Main");
					_mainWinAddTextButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinAddTextButton.SetTextScale(0.75f, 0.9f);
					_mainWinAddTextButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Del Text.
			{
				_mainWinDelTextButton = w.GetFirstGroup().AddButton
				(
					"DelText",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"DelT",
					570, 365,
					60, 35
				);
				if (_mainWinDelTextButton != null)
				{
					_mainWinDelTextButton.UseStandardWidth(true);

					_mainWinDelTextButton.SetFont("Main");
					_mainWinDelTextButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinDelTextButton.SetTextScale(0.75f, 0.9f);
					_mainWinDelTextButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}



			if (!done)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}
			else
				return true;

		} //AddMainWinWindowButtonsToWindowIPhoneLandscape
		

		/// <summary>
		/// Builds the tablet portrait window: the same 640x480 CreateInfo, the TabletPortrait
		/// collection layout, its own title settings and the tablet portrait buttons.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
		{
			_mainWinWindow = null;

			Window.CreateInfo wci = new Window.CreateInfo
			{
				Type = Window.WindowType.Normal,
				X = 0, Y = 0,
				W = 640, H = 480,
				Moveable = Window.MoveableType.NotMoveable,
				HasHideButton = false, HasExtraButton = false, HasTitleBar = false,
				TitleTexbutId = "MWIN_TEXBUT_NONE",
				HideTexbutId = null, ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_NONE",
				TitleFontId = "MWIN_FONT_DEFAULT",
				TitleStr = null, HideButtonStr = null, ExtraButtonStr = null,
				TitleLangToken = null, HideButtonLangToken = null, ExtraButtonLangToken = null
			};
			// The layout is set just before AddWindow, as in every window builder.
			c.SetScreenLayout(Layout.TabletPortrait);
			_mainWinWindow = c.AddWindow("MainWin", in wci);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(-0.00422260444611311F, -8.24300134953858E+26F, -5.00134897478482E-09F, -5580.29150390625F);
			_mainWinWindow.SetTitleTextScale(7.5747004033054E-26F, 3.24583874106062E+13F);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0, 0);

			//Add buttons to window.
			if(!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
				Log.Error("Could not add buttons to window");

			// The controller is attached after the buttons, regardless of how many were created.
			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		} //AddMainWinWindowToCollectionIPadPortrait
		

		/// <summary>
		/// Adds the tablet portrait control set. It uses the phone landscape positions in the upper
		/// row but shorter heights, with 30-high lower buttons and 30.3-high upper buttons, plus a
		/// narrower title. There are no cut buttons and no title frame.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
		{
			_mainWinTitleText = null;
			_mainWinViewAreaButton = null;
			_mainWinDoneButton = null;
			_mainWinControlsBgText = null;
			_mainWinPlayButton = null;
			_mainWinSpeedText = null;
			_mainWinSlowerButton = null;
			_mainWinFasterButton = null;
			_mainWinRestartButton = null;
			_mainWinLoopCheckbox = null;
			_mainWinControls2BgText = null;
			_mainWinCurAnimNumText = null;
			_mainWinRewindVeryFastButton = null;
			_mainWinRewindFastButton = null;
			_mainWinRewindButton = null;
			_mainWinForwardButton = null;
			_mainWinForwardFastButton = null;
			_mainWinForwardVeryFastButton = null;
			_mainWinAddTextButton = null;
			_mainWinDelTextButton = null;

			if (w == null)
			{
				Log.Error("No window");
				return false;
			}

			bool done = true;


			//Title Text.
			{
				// A short title, x 0 to 640 and y 0 to 30. The view area starts right at y 30.
				_mainWinTitleText = w.GetFirstGroup().AddButton
				(
					"Title",
					Button.ButtonType.Text,
					"Heading",
					"Unset",
					0, 0,
					640, 30
				);
				if (_mainWinTitleText != null)
				{
					_mainWinTitleText.UseStandardHeight(true);

					_mainWinTitleText.SetFont("Main");
					_mainWinTitleText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinTitleText.SetTextScale(1.000F, 1.000F);
					_mainWinTitleText.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//View Area.
			{
				_mainWinViewAreaButton = w.GetFirstGroup().AddButton
				(
					"ViewArea",
					Button.ButtonType.PushButton,
					"Back2",
					"",
					0, 30,
					640, 450
				);
				if (_mainWinViewAreaButton != null)
				{
					_mainWinViewAreaButton.SetFont("Main");
					_mainWinViewAreaButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinViewAreaButton.SetTextScale(1.000F, 1.000F);
					_mainWinViewAreaButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Done.
			{
				// Back at x 8 to 78 and y 6 to 26, the smallest Back button of all the layouts.
				_mainWinDoneButton = w.GetFirstGroup().AddButton
				(
					"Done",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"Back",
					8, 6,
					70, 20
				);
				if (_mainWinDoneButton != null)
				{
					_mainWinDoneButton.SetFont("Main");
					_mainWinDoneButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinDoneButton.SetTextScale(0.9f, 0.9f);
					_mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);
					_mainWinDoneButton.SetTextLanguageToken("Common_ButtonGoBack");
				}
				else
					done = false;
			}


			//Controls Bg.
			{
				// The strip starts at the fractional x 92.5 and spans 455, ending at 547.5, so it
				// is centred on x 320. The coordinates are floats, so half-pixel positions are
				// allowed.
				_mainWinControlsBgText = w.GetFirstGroup().AddButton
				(
					"ControlsBg",
					Button.ButtonType.Text,
					"Back2",
					"",
					92.5F, 423,
					455, 43
				);
				if (_mainWinControlsBgText != null)
				{
					_mainWinControlsBgText.SetFont("Main");
					_mainWinControlsBgText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinControlsBgText.SetTextScale(1.000F, 1.000F);
					_mainWinControlsBgText.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

				
			//Play.
			{
				// Lower row at y 430, 30 high: Play at 100 to 170, Restart at 190 to 275, Slower
				// at 295 to 335, Speed at 340 to 400, Faster at 405 to 445 and Loop at 465 to 540.
				// All lie inside the strip's 92.5 to 547.5 range.
				_mainWinPlayButton = w.GetFirstGroup().AddButton
				(
					"Play",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"Pause",
					100, 430,
					70, 30
				);
				if (_mainWinPlayButton != null)
				{
					_mainWinPlayButton.UseStandardHeight(true);

					_mainWinPlayButton.SetFont("Main");
					_mainWinPlayButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinPlayButton.SetTextScale(0.9f, 0.9f);
					_mainWinPlayButton.SetTextAlign(Font.TextAlign.Center);
					_mainWinPlayButton.SetTextLanguageToken("Misc_MediaPause");
				}
				else
					done = false;
			}

			
			//Speed.
			{
				// The speed label is the only widget in this builder that asks for both the
				// standard width and the standard height.
				_mainWinSpeedText = w.GetFirstGroup().AddButton
				(
					"Speed",
					Button.ButtonType.Text,
					"MWIN_TEXBUT_NONE",
					"Speed",
					340, 430,
					60, 30
				);
				if (_mainWinSpeedText != null)
				{
					// Width is requested before height. Both calls come before the font settings.
					_mainWinSpeedText.UseStandardWidth(true);
					_mainWinSpeedText.UseStandardHeight(true);

					_mainWinSpeedText.SetFont("Main");
					_mainWinSpeedText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinSpeedText.SetTextScale(0.9f, 0.9f);
					_mainWinSpeedText.SetTextAlign(Font.TextAlign.Center);
					_mainWinSpeedText.SetTextLanguageToken("Scores_Speed");
				}
				else
					done = false;
			}

			
			//Slower.
			{
				_mainWinSlowerButton = w.GetFirstGroup().AddButton
				(
					"Slower",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<",
					295, 430,
					40, 30
				);
				if (_mainWinSlowerButton != null)
				{
					_mainWinSlowerButton.UseStandardHeight(true);

					_mainWinSlowerButton.SetFont("Main");
					_mainWinSlowerButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinSlowerButton.SetTextScale(0.9f, 0.9f);
					_mainWinSlowerButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//Quicker.
			{
				_mainWinFasterButton = w.GetFirstGroup().AddButton
				(
					"Faster",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">",
					405 , 430,
					40, 30
				);
				if (_mainWinFasterButton != null)
				{
					_mainWinFasterButton.UseStandardHeight(true);

					_mainWinFasterButton.SetFont("Main");
					_mainWinFasterButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinFasterButton.SetTextScale(0.9f, 0.9f);
					_mainWinFasterButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//Restart.
			{
				_mainWinRestartButton = w.GetFirstGroup().AddButton
				(
					"Restart",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"Restart",
					190, 430,
					85, 30
				);
				if (_mainWinRestartButton != null)
				{
					_mainWinRestartButton.UseStandardHeight(true);

					_mainWinRestartButton.SetFont("Main");
					_mainWinRestartButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRestartButton.SetTextScale(0.9f, 0.9f);
					_mainWinRestartButton.SetTextAlign(Font.TextAlign.Center);
					_mainWinRestartButton.SetTextLanguageToken("Misc_MediaRestart");
				}
				else
					done = false;
			}

			
			//Loop.
			{
				_mainWinLoopCheckbox = w.GetFirstGroup().AddButton
				(
					"Loop",
					Button.ButtonType.Checkbox,
					"MWIN_TEXBUT_DEFAULT",
					"Loop",
					465, 430,
					75, 30
				);
				if (_mainWinLoopCheckbox != null)
				{
					_mainWinLoopCheckbox.UseStandardHeight(true);

					_mainWinLoopCheckbox.SetFont("Main");
					_mainWinLoopCheckbox.SetTextColour(1, 1, 1, 0.7f);
					_mainWinLoopCheckbox.SetTextScale(0.9f, 0.9f);
					_mainWinLoopCheckbox.SetTextAlign(Font.TextAlign.Left);
					_mainWinLoopCheckbox.SetTextLanguageToken("Misc_MediaLoop");
				}
				else
					done = false;
			}

			
			//Controls2 Bg.
			{
				// Upper strip from x 5 to 635 and y 360 to 400.
				_mainWinControls2BgText = w.GetFirstGroup().AddButton
				(
					"Controls2Bg",
					Button.ButtonType.Text,
					"Back1",
					"",
					5, 360,
					630, 40
				);
				if (_mainWinControls2BgText != null)
				{
					_mainWinControls2BgText.SetFont("Main");
					_mainWinControls2BgText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinControls2BgText.SetTextScale(1.000F, 1.000F);
					_mainWinControls2BgText.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Current anim number.
			{
				// A height of 30.30 makes the label run from y 365 to 395.3, matching the 30.3
				// height of the buttons beside it.
				_mainWinCurAnimNumText = w.GetFirstGroup().AddButton
				(
					"CurAnimNum",
					Button.ButtonType.Text,
					"Back2",
					"No.",
					15, 365,
					165, 30.30F
				);
				if (_mainWinCurAnimNumText != null)
				{
					_mainWinCurAnimNumText.SetFont("Main");
					_mainWinCurAnimNumText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinCurAnimNumText.SetTextScale(0.75f, 0.9f);
					_mainWinCurAnimNumText.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//Rewind Very Fast.
			{
				// The transport buttons sit at the same x positions as in phone landscape (190 to
				// 440 on a 50 step), but are 30.3 high instead of 35.
				_mainWinRewindVeryFastButton = w.GetFirstGroup().AddButton
				(
					"RewindVeryFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<<",
					190, 365,
					45, 30.3F
				);
				if (_mainWinRewindVeryFastButton != null)
				{
					_mainWinRewindVeryFastButton.SetFont("Main");
					_mainWinRewindVeryFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRewindVeryFastButton.SetTextScale(0.75f, 0.9f);
					_mainWinRewindVeryFastButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Rewind Fast.
			{
				_mainWinRewindFastButton = w.GetFirstGroup().AddButton
				(
					"RewindFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<<",
					240, 365,
					45, 30.3F
				);
				if (_mainWinRewindFastButton != null)
				{
					_mainWinRewindFastButton.SetFont("Main");
					_mainWinRewindFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRewindFastButton.SetTextScale(0.75f, 0.9f);
					_mainWinRewindFastButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Rewind.
			{
				_mainWinRewindButton = w.GetFirstGroup().AddButton
				(
					"Rewind",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<",
					290, 365,
					45, 30.3F
				);
				if (_mainWinRewindButton != null)
				{
					_mainWinRewindButton.SetFont("Main");
					_mainWinRewindButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRewindButton.SetTextScale(0.75f, 0.9f);
					_mainWinRewindButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//Forward.
			{
				_mainWinForwardButton = w.GetFirstGroup().AddButton
				(
					"Forward",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">",
					340, 365,
					45, 30.3F
				);
				if (_mainWinForwardButton != null)
				{
					_mainWinForwardButton.SetFont("Main");
					_mainWinForwardButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinForwardButton.SetTextScale(0.75f, 0.9f);
					_mainWinForwardButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}
				
			
			//Forward Fast.
			{
				_mainWinForwardFastButton = w.GetFirstGroup().AddButton
				(
					"ForwardFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">>",
					390, 365,
					45, 30.3F
				);
				if (_mainWinForwardFastButton != null)
				{
					_mainWinForwardFastButton.SetFont("Main");
					_mainWinForwardFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinForwardFastButton.SetTextScale(0.75f, 0.9f);
					_mainWinForwardFastButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Forward Very Fast.
			{
				_mainWinForwardVeryFastButton = w.GetFirstGroup().AddButton
				(
					"ForwardVeryFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">>>",
					440, 365,
					45, 30.3F
				);
				if (_mainWinForwardVeryFastButton != null)
				{
					_mainWinForwardVeryFastButton.SetFont("Main");
					_mainWinForwardVeryFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinForwardVeryFastButton.SetTextScale(0.75f, 0.9f);
					_mainWinForwardVeryFastButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Add Text.
			{
				// "AddT" at x 500 to 560 and "DelT" at x 565 to 625, five pixels further left than
				// in the landscape layouts.
				_mainWinAddTextButton = w.GetFirstGroup().AddButton
				(
					"AddText",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"AddT",
					500, 365,
					60, 30.3F
				);
				if (_mainWinAddTextButton != null)
				{
					_mainWinAddTextButton.UseStandardWidth(true);

					_mainWinAddTextButton.SetFont("Main");
					_mainWinAddTextButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinAddTextButton.SetTextScale(0.75f, 0.9f);
					_mainWinAddTextButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Del Text.
			{
				_mainWinDelTextButton = w.GetFirstGroup().AddButton
				(
					"DelText",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"DelT",
					565, 365,
					60, 30.3F
				);
				if (_mainWinDelTextButton != null)
				{
					_mainWinDelTextButton.UseStandardWidth(true);

					_mainWinDelTextButton.SetFont("Main");
					_mainWinDelTextButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinDelTextButton.SetTextScale(0.75f, 0.9f);
					_mainWinDelTextButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}



			if (!done)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}
			else
				return true;

		} //AddMainWinWindowButtonsToWindowIPadPortrait
		

		/// <summary>
		/// Builds the tablet landscape window with the shared CreateInfo, the TabletLandscape
		/// collection layout, its own title settings and the tablet landscape buttons.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
		{
			_mainWinWindow = null;

			Window.CreateInfo wci = new Window.CreateInfo
			{
				Type = Window.WindowType.Normal,
				X = 0, Y = 0,
				W = 640, H = 480,
				Moveable = Window.MoveableType.NotMoveable,
				HasHideButton = false, HasExtraButton = false, HasTitleBar = false,
				TitleTexbutId = "MWIN_TEXBUT_NONE",
				HideTexbutId = null, ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_NONE",
				TitleFontId = "MWIN_FONT_DEFAULT",
				TitleStr = null, HideButtonStr = null, ExtraButtonStr = null,
				TitleLangToken = null, HideButtonLangToken = null, ExtraButtonLangToken = null
			};
			// The collection is switched to TabletLandscape just before AddWindow.
			c.SetScreenLayout(Layout.TabletLandscape);
			_mainWinWindow = c.AddWindow("MainWin", in wci);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(0.000610864161979407F, 1.66337729506646E-33F, 1.13844548724257E+37F, 1.64955640383048E-33F);
			_mainWinWindow.SetTitleTextScale(2.7837446017656E+12F, 15.2781705856323F);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0, 0);

			//Add buttons to window.
			if(!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
				Log.Error("Could not add buttons to window");

			// The controller is attached only after AddWindow has succeeded.
			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		} //AddMainWinWindowToCollectionIPadLandscape
		

		/// <summary>
		/// Adds the tablet landscape control set. It has a 45-high title, 30-high lower buttons at
		/// half-pixel x positions, and 35-high upper buttons that mostly ask for the standard
		/// height. There are no cut buttons and no title frame.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
		{
			_mainWinTitleText = null;
			_mainWinViewAreaButton = null;
			_mainWinDoneButton = null;
			_mainWinControlsBgText = null;
			_mainWinPlayButton = null;
			_mainWinSpeedText = null;
			_mainWinSlowerButton = null;
			_mainWinFasterButton = null;
			_mainWinRestartButton = null;
			_mainWinLoopCheckbox = null;
			_mainWinControls2BgText = null;
			_mainWinCurAnimNumText = null;
			_mainWinRewindVeryFastButton = null;
			_mainWinRewindFastButton = null;
			_mainWinRewindButton = null;
			_mainWinForwardButton = null;
			_mainWinForwardFastButton = null;
			_mainWinForwardVeryFastButton = null;
			_mainWinAddTextButton = null;
			_mainWinDelTextButton = null;

			if (w == null)
			{
				Log.Error("No window");
				return false;
			}

			bool done = true;


			//Title Text.
			{
				// The title spans x 0 to 640 and y 0 to 45. Unlike phone landscape and tablet
				// portrait, it makes no standard-height call.
				_mainWinTitleText = w.GetFirstGroup().AddButton
				(
					"Title",
					Button.ButtonType.Text,
					"Heading",
					"Unset",
					0, 0,
					640, 45
				);
				if (_mainWinTitleText != null)
				{
					_mainWinTitleText.SetFont("Main");
					_mainWinTitleText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinTitleText.SetTextScale(1.000F, 1.000F);
					_mainWinTitleText.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//View Area.
			{
				_mainWinViewAreaButton = w.GetFirstGroup().AddButton
				(
					"ViewArea",
					Button.ButtonType.PushButton,
					"Back2",
					"",
					0, 45,
					640, 435
				);
				if (_mainWinViewAreaButton != null)
				{
					_mainWinViewAreaButton.SetFont("Main");
					_mainWinViewAreaButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinViewAreaButton.SetTextScale(1.000F, 1.000F);
					_mainWinViewAreaButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Done.
			{
				// Back at x 5 to 75 and y 6 to 41. In this layout it asks for the standard height.
				_mainWinDoneButton = w.GetFirstGroup().AddButton
				(
					"Done",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"Back",
					5, 6,
					70, 35
				);
				if (_mainWinDoneButton != null)
				{
					_mainWinDoneButton.UseStandardHeight(true);

					_mainWinDoneButton.SetFont("Main");
					_mainWinDoneButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinDoneButton.SetTextScale(0.9f, 0.9f);
					_mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);
					_mainWinDoneButton.SetTextLanguageToken("Common_ButtonGoBack");
				}
				else
					done = false;
			}


			//Controls Bg.
			{
				// Lower strip from x 120 to 520 and y 418 to 462, centred on x 320 (120 + 400 /
				// 2).
				_mainWinControlsBgText = w.GetFirstGroup().AddButton
				(
					"ControlsBg",
					Button.ButtonType.Text,
					"Back2",
					"",
					120 , 418,
					400, 44
				);
				if (_mainWinControlsBgText != null)
				{
					_mainWinControlsBgText.SetFont("Main");
					_mainWinControlsBgText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinControlsBgText.SetTextScale(1.000F, 1.000F);
					_mainWinControlsBgText.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

							
			//Play.
			{
				// Lower row at y 425: Play at 127.5 to 182.5, Restart at 192.5 to 262.5, Slower at
				// 287.5 to 322.5, Speed at 327.5 to 387.5, Faster at 392.5 to 427.5 and Loop at
				// 452.5 to 512.5. All fit inside 120 to 520.
				_mainWinPlayButton = w.GetFirstGroup().AddButton
				(
					"Play",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"Pause",
					127.5F, 425,
					55, 30
				);
				if (_mainWinPlayButton != null)
				{
					_mainWinPlayButton.SetFont("Main");
					_mainWinPlayButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinPlayButton.SetTextScale(0.9f, 0.9f);
					_mainWinPlayButton.SetTextAlign(Font.TextAlign.Center);
					_mainWinPlayButton.SetTextLanguageToken("Misc_MediaPause");
				}
				else
					done = false;
			}

			
			//Speed.
			{
				// The speed label keeps the five-pixel gaps on both sides, from 322.5 to 327.5 and
				// from 387.5 to 392.5, and asks for the standard width.
				_mainWinSpeedText = w.GetFirstGroup().AddButton
				(
					"Speed",
					Button.ButtonType.Text,
					"MWIN_TEXBUT_NONE",
					"Speed",
					327.5F, 425,
					60, 30
				);
				if (_mainWinSpeedText != null)
				{
					_mainWinSpeedText.UseStandardWidth(true);

					_mainWinSpeedText.SetFont("Main");
					_mainWinSpeedText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinSpeedText.SetTextScale(0.9f, 0.9f);
					_mainWinSpeedText.SetTextAlign(Font.TextAlign.Center);
					_mainWinSpeedText.SetTextLanguageToken("Scores_Speed");
				}
				else
					done = false;
			}

			
			//Slower.
			{
				_mainWinSlowerButton = w.GetFirstGroup().AddButton
				(
					"Slower",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<",
					287.5F, 425,
					35, 30
				);
				if (_mainWinSlowerButton != null)
				{
					_mainWinSlowerButton.SetFont("Main");
					_mainWinSlowerButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinSlowerButton.SetTextScale(0.9f, 0.9f);
					_mainWinSlowerButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//Quicker.
			{
				_mainWinFasterButton = w.GetFirstGroup().AddButton
				(
					"Faster",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">",
					392.5F, 425,
					35, 30
				);
				if (_mainWinFasterButton != null)
				{
					_mainWinFasterButton.SetFont("Main");
					_mainWinFasterButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinFasterButton.SetTextScale(0.9f, 0.9f);
					_mainWinFasterButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//Restart.
			{
				_mainWinRestartButton = w.GetFirstGroup().AddButton
				(
					"Restart",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"Restart",
					192.5F, 425,
					70, 30
				);
				if (_mainWinRestartButton != null)
				{
					_mainWinRestartButton.SetFont("Main");
					_mainWinRestartButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRestartButton.SetTextScale(0.9f, 0.9f);
					_mainWinRestartButton.SetTextAlign(Font.TextAlign.Center);
					_mainWinRestartButton.SetTextLanguageToken("Misc_MediaRestart");
				}
				else
					done = false;
			}

			
			//Loop.
			{
				// The loop checkbox asks for the standard width and keeps left-aligned text, as it
				// does in every non-desktop layout.
				_mainWinLoopCheckbox = w.GetFirstGroup().AddButton
				(
					"Loop",
					Button.ButtonType.Checkbox,
					"MWIN_TEXBUT_DEFAULT",
					"Loop",
					452.5F, 425,
					60, 30
				);
				if (_mainWinLoopCheckbox != null)
				{
					_mainWinLoopCheckbox.UseStandardWidth(true);

					_mainWinLoopCheckbox.SetFont("Main");
					_mainWinLoopCheckbox.SetTextColour(1, 1, 1, 0.7f);
					_mainWinLoopCheckbox.SetTextScale(0.9f, 0.9f);
					_mainWinLoopCheckbox.SetTextAlign(Font.TextAlign.Left);
					_mainWinLoopCheckbox.SetTextLanguageToken("Misc_MediaLoop");
				}
				else
					done = false;
			}

			
			//Controls2 Bg.
			{
				_mainWinControls2BgText = w.GetFirstGroup().AddButton
				(
					"Controls2Bg",
					Button.ButtonType.Text,
					"Back1",
					"",
					5, 360,
					630, 45
				);
				if (_mainWinControls2BgText != null)
				{
					_mainWinControls2BgText.SetFont("Main");
					_mainWinControls2BgText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinControls2BgText.SetTextScale(1.000F, 1.000F);
					_mainWinControls2BgText.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Current anim number.
			{
				_mainWinCurAnimNumText = w.GetFirstGroup().AddButton
				(
					"CurAnimNum",
					Button.ButtonType.Text,
					"Back2",
					"No.",
					15, 370,
					165, 25
				);
				if (_mainWinCurAnimNumText != null)
				{
					_mainWinCurAnimNumText.SetFont("Main");
					_mainWinCurAnimNumText.SetTextColour(1, 1, 1, 0.7f);
					_mainWinCurAnimNumText.SetTextScale(0.75f, 0.9f);
					_mainWinCurAnimNumText.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//Rewind Very Fast.
			{
				// The transport buttons use the phone landscape rectangles, 45 by 35 from x 190 on
				// a 50-pixel step. Each one here also asks for the standard height.
				_mainWinRewindVeryFastButton = w.GetFirstGroup().AddButton
				(
					"RewindVeryFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<<",
					190, 365,
					45, 35
				);
				if (_mainWinRewindVeryFastButton != null)
				{
					_mainWinRewindVeryFastButton.UseStandardHeight(true);

					_mainWinRewindVeryFastButton.SetFont("Main");
					_mainWinRewindVeryFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRewindVeryFastButton.SetTextScale(0.75f, 0.9f);
					_mainWinRewindVeryFastButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Rewind Fast.
			{
				_mainWinRewindFastButton = w.GetFirstGroup().AddButton
				(
					"RewindFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<<",
					240, 365,
					45, 35
				);
				if (_mainWinRewindFastButton != null)
				{
					_mainWinRewindFastButton.UseStandardHeight(true);

					_mainWinRewindFastButton.SetFont("Main");
					_mainWinRewindFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRewindFastButton.SetTextScale(0.75f, 0.9f);
					_mainWinRewindFastButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Rewind.
			{
				_mainWinRewindButton = w.GetFirstGroup().AddButton
				(
					"Rewind",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"<",
					290, 365,
					45, 35
				);
				if (_mainWinRewindButton != null)
				{
					_mainWinRewindButton.UseStandardHeight(true);

					_mainWinRewindButton.SetFont("Main");
					_mainWinRewindButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinRewindButton.SetTextScale(0.75f, 0.9f);
					_mainWinRewindButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}

			
			//Forward.
			{
				_mainWinForwardButton = w.GetFirstGroup().AddButton
				(
					"Forward",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">",
					340, 365,
					45, 35
				);
				if (_mainWinForwardButton != null)
				{
					_mainWinForwardButton.UseStandardHeight(true);

					_mainWinForwardButton.SetFont("Main");
					_mainWinForwardButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinForwardButton.SetTextScale(0.75f, 0.9f);
					_mainWinForwardButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}
				
			
			//Forward Fast.
			{
				_mainWinForwardFastButton = w.GetFirstGroup().AddButton
				(
					"ForwardFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">>",
					390, 365,
					45, 35
				);
				if (_mainWinForwardFastButton != null)
				{
					_mainWinForwardFastButton.UseStandardHeight(true);

					_mainWinForwardFastButton.SetFont("Main");
					_mainWinForwardFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinForwardFastButton.SetTextScale(0.75f, 0.9f);
					_mainWinForwardFastButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Forward Very Fast.
			{
				_mainWinForwardVeryFastButton = w.GetFirstGroup().AddButton
				(
					"ForwardVeryFast",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					">>>",
					440, 365,
					45, 35
				);
				if (_mainWinForwardVeryFastButton != null)
				{
					_mainWinForwardVeryFastButton.UseStandardHeight(true);

					_mainWinForwardVeryFastButton.SetFont("Main");
					_mainWinForwardVeryFastButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinForwardVeryFastButton.SetTextScale(0.75f, 0.9f);
					_mainWinForwardVeryFastButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Add Text.
			{
				// "AddT" at x 500 to 560 and "DelT" at x 570 to 630. Both ask for the standard
				// width and the standard height.
				_mainWinAddTextButton = w.GetFirstGroup().AddButton
				(
					"AddText",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"AddT",
					500, 365,
					60, 35
				);
				if (_mainWinAddTextButton != null)
				{
					_mainWinAddTextButton.UseStandardWidth(true);
					_mainWinAddTextButton.UseStandardHeight(true);

					_mainWinAddTextButton.SetFont("Main");
					_mainWinAddTextButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinAddTextButton.SetTextScale(0.75f, 0.9f);
					_mainWinAddTextButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}


			//Del Text.
			{
				_mainWinDelTextButton = w.GetFirstGroup().AddButton
				(
					"DelText",
					Button.ButtonType.PushButton,
					"MWIN_TEXBUT_DEFAULT",
					"DelT",
					570, 365,
					60, 35
				);
				if (_mainWinDelTextButton != null)
				{
					_mainWinDelTextButton.UseStandardWidth(true);
					_mainWinDelTextButton.UseStandardHeight(true);

					_mainWinDelTextButton.SetFont("Main");
					_mainWinDelTextButton.SetTextColour(1, 1, 1, 0.7f);
					_mainWinDelTextButton.SetTextScale(0.75f, 0.9f);
					_mainWinDelTextButton.SetTextAlign(Font.TextAlign.Center);
				}
				else
					done = false;
			}



			// Same result rule as the other builders: any missing widget gives false, even though
			// the rest were added.
			if (!done)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}
			else
				return true;

		} //AddMainWinWindowButtonsToWindowIPadLandscape
		
		
		/// <summary>
		/// Resets every field that refers to the collection, window or widgets, twenty-six in all.
		/// It leaves _program, _mwin and the screen set alone. The constructors call it before any
		/// wiring, and since it only nulls references, the widgets themselves stay wherever they
		/// were added.
		/// </summary>
		public override void RemoveVars()
		{
			// The collection is cleared along with the window and buttons, so after this call the
			// controller holds no reference to anything it created.
			_collection = null;
			_mainWinWindow = null;
			_mainWinTitleText = null;
			_mainWinViewAreaButton = null;
			_mainWinControlsBgText = null;
			_mainWinPlayButton = null;
			_mainWinSpeedText = null;
			_mainWinSlowerButton = null;
			_mainWinFasterButton = null;
			_mainWinRestartButton = null;
			_mainWinLoopCheckbox = null;
			_mainWinDoneButton = null;
			_mainWinControls2BgText = null;
			_mainWinCurAnimNumText = null;
			_mainWinRewindFastButton = null;
			_mainWinRewindButton = null;
			_mainWinForwardButton = null;
			_mainWinForwardFastButton = null;
			_mainWinAddTextButton = null;
			_mainWinDelTextButton = null;
			_mainWinCutStartButton = null;
			_mainWinCutEndButton = null;
			_mainWinCutButton = null;
			_mainWinRewindVeryFastButton = null;
			_mainWinForwardVeryFastButton = null;
			_mainWinTitleFrameButton = null;
		} //RemoveVars
	}
} //Solitaire.GUI

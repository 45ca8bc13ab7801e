/*
 * Builds the "UserNew" screen of the GUI. It is a fixed 640 by 480 window with a player name row,
 * a country row, Continue and Back buttons and a heading element, laid out separately for the
 * normal layout and for phone and tablet in portrait and landscape. A caller first binds the
 * controller to a Screens object through a constructor, SetScreensVar or AddToScreens. It then
 * calls CreateCollection or AddCollectionToDesktop, which adds a "UserNew" collection to a desktop
 * and runs exactly one window builder, chosen from the current screen layout. Each window builder
 * creates the "MainWin" window, fills it through its matching buttons method and registers this
 * object as the window's controller. The collection, window and widgets are kept in public fields
 * that each builder overwrites and RemoveVars clears, while the tick, render and button callbacks
 * do nothing.
 */
using Engine;
using Engine.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace BrasaRix.Modules.GUI
{
	/// <summary>
	/// Controller for the screen; it keeps direct references to the widgets it creates so other
	/// code can reach them after a build, and those fields hold real widgets only after the
	/// matching build step succeeded.
	/// </summary>
	public class UserNewCollectionController : CollectionController
	{
		/* Members */
		public Program _program;

		/// <summary>
		/// The collection made by the last AddCollectionToDesktop call; it is cleared at the start
		/// of that method, so it is null after any failure there.
		/// </summary>
		public Collection _collection;
		/// <summary>
		/// The "MainWin" window from the most recent window builder, whatever layout it was for;
		/// each builder nulls it on entry, so a failed AddWindow leaves it null.
		/// </summary>
		public Window _mainWinWindow;
		/// <summary>
		/// Name row push button; like the other widget fields it is nulled and then reassigned by
		/// each buttons method, and stays null if its own AddButton call fails.
		/// </summary>
		public Button _mainWinNameButton;
		public Button _mainWinBackButton;
		/// <summary>
		/// Although typed as Button, this field and _mainWinCountryTextText hold Text-type buttons
		/// that carry the right-aligned captions beside the Name and Country push buttons.
		/// </summary>
		public Button _mainWinNameTextText;
		public Button _mainWinCountryButton;
		public Button _mainWinCountryTextText;
		public Button _mainWinContinueButton;
		/// <summary>
		/// Heading element that only the Normal buttons method creates; the phone and tablet
		/// buttons methods neither create nor clear it.
		/// </summary>
		public Button _mainWinGameTitlePicText;
		/// <summary>
		/// Heading element created by the phone and tablet buttons methods; the Normal buttons
		/// method neither creates nor clears it, so after a Normal build it keeps whatever an
		/// earlier build stored unless RemoveVars ran in between.
		/// </summary>
		public Button _mainWinSolTextPicText;

		/* Funcs */
		public UserNewCollectionController(MWin mwin, Screens screens)
			: base(mwin, screens)
		{
			// Cleared first so it stays null when neither the screens argument nor the base
			// constructor supplies an _mwin.
			_program = null;

			// Starts with every widget reference null; this calls the RemoveVars override near the
			// end of this class.
			RemoveVars();

			// Set vars
			if (screens != null)
			{
				// SetScreensVar asserts that screens has a MWin, so a Screens object without one
				// trips the assert here rather than later.
				SetScreensVar(screens);
			} // Else your are probably making a sub class and will call SetScreensVar later

			// Try to auot get _program
			if (_mwin != null)
			{
				// Takes the program from whatever _mwin holds by now, set either by the base
				// constructor or by SetScreensVar above; when SetScreensVar ran, this stores the
				// same value again.
				_program = _mwin._program;
			} // Else non auto
		}

		/// <summary>
		/// Same steps as the other constructor, for callers that have only a Screens object; here
		/// _mwin can only come from the base constructor or from SetScreensVar.
		/// </summary>
		public UserNewCollectionController(Screens screens) :
			base(screens)
		{
			_program = null;

			RemoveVars();

			// Set vars
			if (screens != null)
			{
				SetScreensVar(screens);
			} // Else your are probably making a sub class and will call SetScreensVar later

			// Try to auot get _program
			if (_mwin != null)
			{
				_program = _mwin._program;
			} // Else non auto
		}

		/// <summary>
		/// Binds the controller to a Screens object: registers it through SetScreens, then takes
		/// the MWin from screens and the program from that MWin, overwriting any values the
		/// constructor stored.
		/// </summary>
		public void SetScreensVar(Screens screens)
		{
			// Both screens and its MWin are required, since the next lines dereference them
			// without further checks.
			Log.Assert(screens != null && screens.GetMWin() != null, "");

			// Auto
			SetScreens(screens);
			_mwin = screens.GetMWin();
			_program = _mwin._program;
		}

		/// <summary>
		/// Binds to screens and then registers this controller under screenId, returning whatever
		/// AddScreen returns.
		/// </summary>
		public bool AddToScreens(Screens screens, FourCharId screenId)
		{
			Log.Assert(screens != null, "");

			SetScreensVar(screens);

			// The binding above has already happened at this point, so it stays in place even when
			// AddScreen returns false.
			return screens.AddScreen(screenId, this);
		}

		/* GUI Input */

		public override void StartingCB(object extraData)
		{
		}

		/// <summary>
		/// The tick and render hooks are empty, so nothing on this screen changes or draws per
		/// frame beyond what its widgets do themselves.
		/// </summary>
		public override void TickCB()
		{
		}

		public override void RenderCB(RenderStage renderStage)
		{
		}

		/// <summary>
		/// No button is handled here, so presses on Name, Country, Continue and Back all report
		/// back as unused through the false result.
		/// </summary>
		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			return false; // false means did not use the ci
		}


		/* Collection */

		public override bool CreateCollection(MWin mwinp)
		{
			// Create base collection
			if (mwinp == null) { Log.Error("No mwinp"); return false; }
			// Builds on the MWin's default desktop. Success is judged only by whether a collection
			// came back, so a window built without all of its buttons still counts as success.
			if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Creates the "UserNew" collection on desktop, or on the MWin's default desktop when
		/// desktop is null, and builds the main window for the MWin's current screen layout. It
		/// returns the collection and stores it in _collection, or returns null with an error
		/// logged when there is no MWin, no desktop, or the collection could not be added.
		/// </summary>
		public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
		{
			// Create base collection
			_collection = null;
			// _collection was cleared just above, so this and every later early return leave it
			// null.
			if (mwinp == null) { Log.Error("No mwinp"); return null; }

			// mwinp ok
			Desktop d;
			if (desktop != null)
			{
				// A non-null desktop is used as given, without any check that it belongs to mwinp.
				d = desktop; // Assume is valid?
			}
			else
			{
				d = mwinp.GetDesktop();
				// Only reached when no desktop was passed, so a null default desktop ends the call
				// with nothing created.
				if (d == null) { Log.Error("Could not get default desktop"); return null; }
			}

			// The collection name is fixed, so every call asks the desktop for a collection with
			// the same name.
			Collection c = d.AddCollection("UserNew");
			if (c != null)
			{
				bool flag = false;

				// The collection first takes the MWin's layout; each window builder then sets the
				// layout again, and the Normal builder replaces it with Desktop.
				c.SetScreenLayout(mwinp.GetScreenLayout());

				// The five layout checks are separate ifs, but a layout equals at most one of
				// these values, so at most one of them runs. For example, Program.Layout.Desktop
				// matches none, flag stays false, and the Normal builder further down is used.
				if (mwinp.GetScreenLayout() == Program.Layout.Normal)
				{
					AddMainWinWindowToCollectionNormal(c);
					flag = true;
				}

				if (mwinp.GetScreenLayout() == Program.Layout.PhonePortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(c);
					flag = true;
				}
				if (mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(c);
					flag = true;
				}
				if (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPadPortrait(c);
					flag = true;
				}
				if (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPadLandscape(c);
					flag = true;
				}

				// Use IPhone for ipad if ipad cannot be found, it has no extra bits
				if (!flag && mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
				{
					// Reached only when flag is still false and the layout is a tablet one; it
					// then builds the phone window of the same orientation.
					AddMainWinWindowToCollectionIPhonePortrait(c);
					flag = true;
				}
				if (!flag && mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(c);
					flag = true;
				}
				
				// Use normal for the rest
				if (!flag)
				{
					// Any layout not matched above, such as Desktop, gets the Normal window; with
					// this step exactly one builder runs for every layout.
					AddMainWinWindowToCollectionNormal(c);
					flag = true;
				}

			}
			else { Log.Error("Could not create collection 'UserNew'"); return null; }

			// The builder's result is not checked, so the collection is stored and returned even
			// when adding its window failed.
			_collection = c;
			return c;
		}


		/* WinMenu */
		public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
		{
			// Adds only the buttons, to an existing window, for the given layout, choosing the
			// buttons method the same way AddCollectionToDesktop chooses a window builder. A null
			// window is the only case that returns false.
			if (w == null) { Log.ErrorDoesNotExist(null); return false; }

			// calls AddMainWinWindowButtonsToWindow<layout>
			bool flag = false;

			// Same order of checks as in AddCollectionToDesktop; for example a Desktop layout
			// falls through to the Normal buttons at the end.
			if (layout == Program.Layout.Normal)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				flag = true;
			}

			if (layout == Program.Layout.PhonePortrait)
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);
				flag = true;
			}
			if (layout == Program.Layout.PhoneLandscape)
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
				flag = true;
			}
			if (layout == Program.Layout.TabletPortrait)
			{
				AddMainWinWindowButtonsToWindowIPadPortrait(w);
				flag = true;
			}
			if (layout == Program.Layout.TabletLandscape)
			{
				AddMainWinWindowButtonsToWindowIPadLandscape(w);
				flag = true;
			}

			// Use IPhone for ipad if ipad cannot be found, it has no extra bits
			if (!flag && layout == Program.Layout.TabletPortrait)
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);
				flag = true;
			}
			if (!flag && layout == Program.Layout.TabletLandscape)
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
				flag = true;
			}

			// Use normal for the rest
			if (!flag)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				flag = true;
			}

			// flag only records that a buttons method was chosen, and every path chooses one, so
			// the chosen method's own result is not passed on; a layout whose buttons partly
			// failed still returns true here.
			return flag;
		}

		/// <summary>
		/// Builds the 640 by 480 "MainWin" window for the Normal layout and fills it with buttons.
		/// It returns the window, or null with an error logged if AddWindow fails, and expects a
		/// non-null collection because c is used without a check.
		/// </summary>
		public Window AddMainWinWindowToCollectionNormal(Collection c)
		{
			_mainWinWindow = null;

			// Create base window
			Window.CreateInfo ci = new Window.CreateInfo()
			{
				// Basic info
				Type = Window.WindowType.Normal,
				X = 0.0f,
				Y = 0.0f,
				W = 640,
				H = 480,

				// Read only, cannot be moved
				Moveable = Window.MoveableType.NotMoveable,

				// Title bar
				HasHideButton = false,
				HasExtraButton = false, // Create Extra button?

				HasTitleBar = false,
				TitleTexbutId = "MWIN_TEXBUT_NONE", // Must be valid (use a blank twine with min sizing)

				// Optional (maybe NULL)
				HideTexbutId = null, // Optionaly use this for the Hide button
				ExtraTexbutId = null, // Optionaly use this for the Extra button
				BackTexbutId = "MWIN_TEXBUT_NONE",

				// Can be NULL (Auto is used) as long as you dont want title bar text, unless you set these to proper values later!
				TitleFontId = "MWIN_FONT_DEFAULT",

				// Override - NULL for default
				TitleStr = null,
				HideButtonStr = null,
				ExtraButtonStr = null,

				TitleLangToken = null,
				HideButtonLangToken = null,
				ExtraButtonLangToken = null
			};

			// Create new window
			c.SetScreenLayout(Program.Layout.Desktop); // Ensure collection is for desktop - so it wont be overlpaied by others when running in CreateGuiForAspectRatioResize
			_mainWinWindow = c.AddWindow("MainWin", ci);
			// On failure _mainWinWindow stays null, as set at entry, and no buttons or controller
			// are attached.
			if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }

			// Init
			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
			// Title text settings are applied even though the window is created with HasTitleBar
			// set to false.
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0.0f, 0.0f);

			// Add buttons to window
			if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }

			// Set controller
			_mainWinWindow.SetController(this);

			// A failure while adding buttons is only logged above; the window is still returned
			// with its controller set, holding whichever buttons were created.
			return _mainWinWindow;
		}

		/// <summary>
		/// Adds the seven Normal-layout elements to the window's first group: the heading, the Name
		/// and Country rows with their captions, Continue and Back. Each AddButton takes a name, a
		/// button type, a texture-button id, the initial text and four numbers that here work as x,
		/// y, width and height within the 640 by 480 window. It returns false if the window is null
		/// or any element could not be added.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowNormal(Window w)
		{
			// Clears the fields this method sets, so a failed add leaves its field null rather
			// than pointing at a widget from an earlier build; _mainWinSolTextPicText is not among
			// them.
			_mainWinNameButton = null;
			_mainWinBackButton = null;
			_mainWinNameTextText = null;
			_mainWinCountryButton = null;
			_mainWinCountryTextText = null;
			_mainWinContinueButton = null;
			_mainWinGameTitlePicText = null;

			if (w == null) { Log.Error("No window"); return false; }
			// flag records any failed add, but the method carries on so the remaining elements are
			// still created.
			bool flag = true;

			// Name
			_mainWinNameButton = w.GetFirstGroup().AddButton("Name", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "", 210, 200, 220, 35);
			// Name push button: 220 wide at x 210, so it spans 210 to 430 and is centred in the
			// 640 width ((640 - 220) / 2 = 210). It starts with empty text and no language token.
			if (_mainWinNameButton != null)
			{
				_mainWinNameButton.SetFont("Main");
				_mainWinNameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinNameButton.SetTextScale(1.0f, 1.0f);
				_mainWinNameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else { flag = false; }
			// Back
			_mainWinBackButton = w.GetFirstGroup().AddButton("Back", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Back", 535, 430, 90, 35);
			// Back sits at the bottom right: 535 + 90 = 625 leaves 15 at the right edge, and 430 +
			// 35 = 465 leaves 15 below it in the 480 height.
			if (_mainWinBackButton != null)
			{
				_mainWinBackButton.SetFont("Main");
				_mainWinBackButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinBackButton.SetTextScale(1.0f, 1.0f);
				_mainWinBackButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinBackButton.SetTextLanguageToken("Common_ButtonGoBack");
			}
			else { flag = false; }
			// NameText
			_mainWinNameTextText = w.GetFirstGroup().AddButton("NameText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Player Name", 90, 200, 113, 35);
			// Right-aligned caption ending at 90 + 113 = 203, seven units left of the Name button
			// at 210 and on the same y of 200; it gets both literal text and a language token.
			if (_mainWinNameTextText != null)
			{
				_mainWinNameTextText.SetFont("Main");
				_mainWinNameTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinNameTextText.SetTextScale(1.0f, 1.0f);
				_mainWinNameTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinNameTextText.SetTextLanguageToken("UserNew_NameText");
			}
			else { flag = false; }
			// Country
			_mainWinCountryButton = w.GetFirstGroup().AddButton("Country", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "", 210, 275, 220, 35);
			// The Country row repeats the Name row geometry 75 units lower, at y 275.
			if (_mainWinCountryButton != null)
			{
				_mainWinCountryButton.SetFont("Main");
				_mainWinCountryButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinCountryButton.SetTextScale(1.0f, 1.0f);
				_mainWinCountryButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else { flag = false; }
			// CountryText
			_mainWinCountryTextText = w.GetFirstGroup().AddButton("CountryText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Country", 90, 275, 113, 35);
			if (_mainWinCountryTextText != null)
			{
				_mainWinCountryTextText.SetFont("Main");
				_mainWinCountryTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinCountryTextText.SetTextScale(1.0f, 1.0f);
				_mainWinCountryTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinCountryTextText.SetTextLanguageToken("UserNew_CountryText");
			}
			else { flag = false; }
			// Continue
			_mainWinContinueButton = w.GetFirstGroup().AddButton("Continue", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 245, 430, 150, 35);
			// Continue is centred, since (640 - 150) / 2 = 245. Only the Normal layout makes it
			// the window's focus button.
			if (_mainWinContinueButton != null)
			{
				_mainWinContinueButton.SetFocusButtonForParentWindow();
				_mainWinContinueButton.SetFont("Main");
				_mainWinContinueButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinContinueButton.SetTextScale(1.0f, 1.0f);
				_mainWinContinueButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinContinueButton.SetTextLanguageToken("UserNew_Continue");
			}
			else { flag = false; }
			// GameTitlePic
			_mainWinGameTitlePicText = w.GetFirstGroup().AddButton("GameTitlePic", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 170, 10, 300, 90);
			// Heading at the top, 300 by 90 and centred at x 170 (170 + 300 = 470). It is drawn in
			// black at 0.7 alpha with a horizontal text scale of 0.7, and starts with empty text.
			if (_mainWinGameTitlePicText != null)
			{
				_mainWinGameTitlePicText.SetFont("Main");
				_mainWinGameTitlePicText.SetTextColour(0.0f, 0.0f, 0.0f, 0.7f);
				_mainWinGameTitlePicText.SetTextScale(0.7f, 1.0f);
				_mainWinGameTitlePicText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else { flag = false; }


			// A single error is logged for all failed elements; the fields of the elements that
			// were added stay set.
			if (!flag) { Log.Error("Could not add button(s) to window"); return false; }

			return true;
		}

		/// <summary>
		/// Phone portrait window builder. It matches the Normal builder except for the layout it
		/// gives the collection and the buttons method it calls.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
		{
			_mainWinWindow = null;

			// Create base window
			Window.CreateInfo ci = new Window.CreateInfo()
			{
				// Basic info
				Type = Window.WindowType.Normal,
				X = 0.0f,
				Y = 0.0f,
				W = 640,
				H = 480,

				// Read only, cannot be moved
				Moveable = Window.MoveableType.NotMoveable,

				// Title bar
				HasHideButton = false,
				HasExtraButton = false, // Create Extra button?

				HasTitleBar = false,
				TitleTexbutId = "MWIN_TEXBUT_NONE", // Must be valid (use a blank twine with min sizing)

				// Optional (maybe NULL)
				HideTexbutId = null, // Optionaly use this for the Hide button
				ExtraTexbutId = null, // Optionaly use this for the Extra button
				BackTexbutId = "MWIN_TEXBUT_NONE",

				// Can be NULL (Auto is used) as long as you dont want title bar text, unless you set these to proper values later!
				TitleFontId = "MWIN_FONT_DEFAULT",

				// Override - NULL for default
				TitleStr = null,
				HideButtonStr = null,
				ExtraButtonStr = null,

				TitleLangToken = null,
				HideButtonLangToken = null,
				ExtraButtonLangToken = null
			};

			// Create new window
			c.SetScreenLayout(Program.Layout.PhonePortrait);
			_mainWinWindow = c.AddWindow("MainWin", ci);
			// On failure _mainWinWindow stays null and the buttons method is not called.
			if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }

			// Init
			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0.0f, 0.0f);

			// Add buttons to window
			if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }

			// Set controller
			_mainWinWindow.SetController(this);

			// Returned even if the buttons method reported a failure, which is only logged.
			return _mainWinWindow;
		}


		/// <summary>
		/// Phone portrait elements use rows 45 high, and every element except the heading is asked
		/// to use the standard height. The heading is stored in _mainWinSolTextPicText, and
		/// _mainWinGameTitlePicText is left untouched.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
		{
			_mainWinNameButton = null;
			_mainWinBackButton = null;
			_mainWinNameTextText = null;
			_mainWinCountryButton = null;
			_mainWinCountryTextText = null;
			_mainWinContinueButton = null;
			_mainWinSolTextPicText = null;

			if (w == null) { Log.Error("No window"); return false; }
			// As in the Normal version, a failed add clears flag but does not stop the remaining
			// adds.
			bool flag = true;

			// Name
			_mainWinNameButton = w.GetFirstGroup().AddButton("Name", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "", 250, 200, 360, 45);
			// Name spans 250 to 610 and its caption 5 to 245, leaving a gap of 5 between them on
			// row y 200.
			if (_mainWinNameButton != null)
			{
				_mainWinNameButton.UseStandardHeight(true);
				_mainWinNameButton.SetFont("Main");
				_mainWinNameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinNameButton.SetTextScale(1.0f, 1.0f);
				_mainWinNameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else { flag = false; }
			// Back
			_mainWinBackButton = w.GetFirstGroup().AddButton("Back", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Back", 535, 430, 90, 45);
			if (_mainWinBackButton != null)
			{
				_mainWinBackButton.UseStandardHeight(true);
				_mainWinBackButton.SetFont("Main");
				_mainWinBackButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinBackButton.SetTextScale(1.0f, 1.0f);
				_mainWinBackButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinBackButton.SetTextLanguageToken("Common_ButtonGoBack");
			}
			else { flag = false; }
			// NameText
			_mainWinNameTextText = w.GetFirstGroup().AddButton("NameText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Player Name", 5, 200, 240, 45);
			if (_mainWinNameTextText != null)
			{
				_mainWinNameTextText.UseStandardHeight(true);
				_mainWinNameTextText.SetFont("Main");
				_mainWinNameTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinNameTextText.SetTextScale(1.0f, 1.0f);
				_mainWinNameTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinNameTextText.SetTextLanguageToken("UserNew_NameText");
			}
			else { flag = false; }
			// Country
			_mainWinCountryButton = w.GetFirstGroup().AddButton("Country", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "", 250, 270, 300, 45);
			// The Country button is narrower than Name, spanning 250 to 550, on a row 70 below at
			// y 270.
			if (_mainWinCountryButton != null)
			{
				_mainWinCountryButton.UseStandardHeight(true);
				_mainWinCountryButton.SetFont("Main");
				_mainWinCountryButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinCountryButton.SetTextScale(1.0f, 1.0f);
				_mainWinCountryButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else { flag = false; }
			// CountryText
			_mainWinCountryTextText = w.GetFirstGroup().AddButton("CountryText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Country", 5, 270, 240, 45);
			if (_mainWinCountryTextText != null)
			{
				_mainWinCountryTextText.UseStandardHeight(true);
				_mainWinCountryTextText.SetFont("Main");
				_mainWinCountryTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinCountryTextText.SetTextScale(1.0f, 1.0f);
				_mainWinCountryTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinCountryTextText.SetTextLanguageToken("UserNew_CountryText");
			}
			else { flag = false; }
			// Continue
			_mainWinContinueButton = w.GetFirstGroup().AddButton("Continue", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 140, 430, 360, 45);
			// Continue is 360 wide and centred, since (640 - 360) / 2 = 140; Back keeps the Normal
			// position at 535 but is 45 high.
			if (_mainWinContinueButton != null)
			{
				_mainWinContinueButton.UseStandardHeight(true);
				_mainWinContinueButton.SetFont("Main");
				_mainWinContinueButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinContinueButton.SetTextScale(1.0f, 1.0f);
				_mainWinContinueButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinContinueButton.SetTextLanguageToken("UserNew_Continue");
			}
			else { flag = false; }
			// SolTextPic
			_mainWinSolTextPicText = w.GetFirstGroup().AddButton("SolTextPic", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 10, 10, 620, 90);
			// The heading spans almost the full width, 10 to 630, at the top, with the same black
			// 0.7 alpha text and 0.7 horizontal scale as the Normal heading.
			if (_mainWinSolTextPicText != null)
			{
				_mainWinSolTextPicText.SetFont("Main");
				_mainWinSolTextPicText.SetTextColour(0.0f, 0.0f, 0.0f, 0.7f);
				_mainWinSolTextPicText.SetTextScale(0.7f, 1.0f);
				_mainWinSolTextPicText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else { flag = false; }


			if (!flag) { Log.Error("Could not add button(s) to window"); return false; }

			return true;
		}

		/// <summary>
		/// Phone landscape window builder; it differs from the Normal builder only in the
		/// collection layout and the buttons method.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
		{
			_mainWinWindow = null;

			// Create base window
			Window.CreateInfo ci = new Window.CreateInfo()
			{
				// Basic info
				Type = Window.WindowType.Normal,
				X = 0.0f,
				Y = 0.0f,
				W = 640,
				H = 480,

				// Read only, cannot be moved
				Moveable = Window.MoveableType.NotMoveable,

				// Title bar
				HasHideButton = false,
				HasExtraButton = false, // Create Extra button?

				HasTitleBar = false,
				TitleTexbutId = "MWIN_TEXBUT_NONE", // Must be valid (use a blank twine with min sizing)

				// Optional (maybe NULL)
				HideTexbutId = null, // Optionaly use this for the Hide button
				ExtraTexbutId = null, // Optionaly use this for the Extra button
				BackTexbutId = "MWIN_TEXBUT_NONE",

				// Can be NULL (Auto is used) as long as you dont want title bar text, unless you set these to proper values later!
				TitleFontId = "MWIN_FONT_DEFAULT",

				// Override - NULL for default
				TitleStr = null,
				HideButtonStr = null,
				ExtraButtonStr = null,

				TitleLangToken = null,
				HideButtonLangToken = null,
				ExtraButtonLangToken = null
			};

			// Create new window
			c.SetScreenLayout(Program.Layout.PhoneLandscape);
			_mainWinWindow = c.AddWindow("MainWin", ci);
			if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }

			// Init
			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0.0f, 0.0f);

			// Add buttons to window
			if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }

			// Set controller
			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Phone landscape elements use rows 50 high at fractional y positions 171.15 and 258.85,
		/// which are 87.7 apart.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
		{
			_mainWinNameButton = null;
			_mainWinBackButton = null;
			_mainWinNameTextText = null;
			_mainWinCountryButton = null;
			_mainWinCountryTextText = null;
			_mainWinContinueButton = null;
			_mainWinSolTextPicText = null;

			if (w == null) { Log.Error("No window"); return false; }
			bool flag = true;

			// Name
			_mainWinNameButton = w.GetFirstGroup().AddButton("Name", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "", 259.51f, 171.15f, 295, 50);
			// Name spans 259.51 to 554.51 and its caption 20 to 250, so the gap between them is
			// 9.51.
			if (_mainWinNameButton != null)
			{
				_mainWinNameButton.UseStandardHeight(true);
				_mainWinNameButton.SetFont("Main");
				_mainWinNameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinNameButton.SetTextScale(1.0f, 1.0f);
				_mainWinNameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else { flag = false; }
			// Back
			_mainWinBackButton = w.GetFirstGroup().AddButton("Back", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Back", 510, 419, 120, 50);
			// Back spans 510 to 630 across and ends at 419 + 50 = 469 down, leaving 11 of the 480
			// height below it.
			if (_mainWinBackButton != null)
			{
				_mainWinBackButton.UseStandardHeight(true);
				_mainWinBackButton.SetFont("Main");
				_mainWinBackButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinBackButton.SetTextScale(1.0f, 1.0f);
				_mainWinBackButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinBackButton.SetTextLanguageToken("Common_ButtonGoBack");
			}
			else { flag = false; }
			// NameText
			_mainWinNameTextText = w.GetFirstGroup().AddButton("NameText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Player Name", 20, 171.15f, 230, 50);
			if (_mainWinNameTextText != null)
			{
				_mainWinNameTextText.UseStandardHeight(true);
				_mainWinNameTextText.SetFont("Main");
				_mainWinNameTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinNameTextText.SetTextScale(1.0f, 1.0f);
				_mainWinNameTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinNameTextText.SetTextLanguageToken("UserNew_NameText");
			}
			else { flag = false; }
			// Country
			_mainWinCountryButton = w.GetFirstGroup().AddButton("Country", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "", 259.51f, 258.85f, 295, 50);
			if (_mainWinCountryButton != null)
			{
				_mainWinCountryButton.UseStandardHeight(true);
				_mainWinCountryButton.SetFont("Main");
				_mainWinCountryButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinCountryButton.SetTextScale(1.0f, 1.0f);
				_mainWinCountryButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else { flag = false; }
			// CountryText
			_mainWinCountryTextText = w.GetFirstGroup().AddButton("CountryText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Country", 20, 258.85f, 230, 50);
			if (_mainWinCountryTextText != null)
			{
				_mainWinCountryTextText.UseStandardHeight(true);
				_mainWinCountryTextText.SetFont("Main");
				_mainWinCountryTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinCountryTextText.SetTextScale(1.0f, 1.0f);
				_mainWinCountryTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinCountryTextText.SetTextLanguageToken("UserNew_CountryText");
			}
			else { flag = false; }
			// Continue
			_mainWinContinueButton = w.GetFirstGroup().AddButton("Continue", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 220, 419, 200, 50);
			// Continue is centred, since (640 - 200) / 2 = 220, and shares Back's row at y 419.
			if (_mainWinContinueButton != null)
			{
				_mainWinContinueButton.UseStandardHeight(true);
				_mainWinContinueButton.SetFont("Main");
				_mainWinContinueButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinContinueButton.SetTextScale(1.0f, 1.0f);
				_mainWinContinueButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinContinueButton.SetTextLanguageToken("UserNew_Continue");
			}
			else { flag = false; }
			// SolTextPic
			_mainWinSolTextPicText = w.GetFirstGroup().AddButton("SolTextPic", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 169.97f, 10, 300.07f, 90);
			// The heading spans 169.97 to 470.04, so its centre is about 320, the middle of the
			// 640 width.
			if (_mainWinSolTextPicText != null)
			{
				_mainWinSolTextPicText.SetFont("Main");
				_mainWinSolTextPicText.SetTextColour(0.0f, 0.0f, 0.0f, 0.7f);
				_mainWinSolTextPicText.SetTextScale(0.7f, 1.0f);
				_mainWinSolTextPicText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else { flag = false; }

			if (!flag) { Log.Error("Could not add button(s) to window"); return false; }

			return true;
		}

		/// <summary>
		/// Tablet portrait window builder; it differs from the Normal builder only in the
		/// collection layout and the buttons method.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
		{
			_mainWinWindow = null;

			// Create base window
			Window.CreateInfo ci = new Window.CreateInfo()
			{
				// Basic info
				Type = Window.WindowType.Normal,
				X = 0.0f,
				Y = 0.0f,
				W = 640,
				H = 480,

				// Read only, cannot be moved
				Moveable = Window.MoveableType.NotMoveable,

				// Title bar
				HasHideButton = false,
				HasExtraButton = false, // Create Extra button?

				HasTitleBar = false,
				TitleTexbutId = "MWIN_TEXBUT_NONE", // Must be valid (use a blank twine with min sizing)

				// Optional (maybe NULL)
				HideTexbutId = null, // Optionaly use this for the Hide button
				ExtraTexbutId = null, // Optionaly use this for the Extra button
				BackTexbutId = "MWIN_TEXBUT_NONE",

				// Can be NULL (Auto is used) as long as you dont want title bar text, unless you set these to proper values later!
				TitleFontId = "MWIN_FONT_DEFAULT",

				// Override - NULL for default
				TitleStr = null,
				HideButtonStr = null,
				ExtraButtonStr = null,

				TitleLangToken = null,
				HideButtonLangToken = null,
				ExtraButtonLangToken = null
			};

			// Create new window
			c.SetScreenLayout(Program.Layout.TabletPortrait);
			_mainWinWindow = c.AddWindow("MainWin", ci);
			if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }

			// Init
			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0.0f, 0.0f);

			// Add buttons to window
			if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }

			// Set controller
			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Tablet portrait elements are added heading first, in slimmer rows 30 high. The heading
		/// uses 0.8 alpha and a vertical text scale of 1.3, and _mainWinGameTitlePicText is left
		/// untouched.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
		{
			_mainWinSolTextPicText = null;
			_mainWinNameButton = null;
			_mainWinBackButton = null;
			_mainWinNameTextText = null;
			_mainWinCountryButton = null;
			_mainWinCountryTextText = null;
			_mainWinContinueButton = null;

			if (w == null) { Log.Error("No window"); return false; }
			bool flag = true;

			// SolTextPic
			_mainWinSolTextPicText = w.GetFirstGroup().AddButton("SolTextPic", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 90, 10, 460, 50);
			// The heading is centred: (640 - 460) / 2 = 90, so it spans 90 to 550 and is 50 high.
			if (_mainWinSolTextPicText != null)
			{
				_mainWinSolTextPicText.SetFont("Main");
				_mainWinSolTextPicText.SetTextColour(0.0f, 0.0f, 0.0f, 0.8f);
				_mainWinSolTextPicText.SetTextScale(1.0f, 1.3f);
				_mainWinSolTextPicText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else { flag = false; }
			// Name
			_mainWinNameButton = w.GetFirstGroup().AddButton("Name", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "", 250, 190, 305, 30);
			// Name spans 250 to 555 and its caption 5 to 245; the two rows sit at y 190 and 260.
			if (_mainWinNameButton != null)
			{
				_mainWinNameButton.UseStandardHeight(true);
				_mainWinNameButton.SetFont("Main");
				_mainWinNameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinNameButton.SetTextScale(1.0f, 1.0f);
				_mainWinNameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else { flag = false; }
			// Back
			_mainWinBackButton = w.GetFirstGroup().AddButton("Back", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Back", 520, 440, 100, 30);
			// Back spans 520 to 620 on the bottom row at y 440, the same row as Continue.
			if (_mainWinBackButton != null)
			{
				_mainWinBackButton.UseStandardHeight(true);
				_mainWinBackButton.SetFont("Main");
				_mainWinBackButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinBackButton.SetTextScale(1.0f, 1.0f);
				_mainWinBackButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinBackButton.SetTextLanguageToken("Common_ButtonGoBack");
			}
			else { flag = false; }
			// NameText
			_mainWinNameTextText = w.GetFirstGroup().AddButton("NameText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Player Name", 5, 190, 240, 30);
			if (_mainWinNameTextText != null)
			{
				_mainWinNameTextText.UseStandardHeight(true);
				_mainWinNameTextText.SetFont("Main");
				_mainWinNameTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinNameTextText.SetTextScale(1.0f, 1.0f);
				_mainWinNameTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinNameTextText.SetTextLanguageToken("UserNew_NameText");
			}
			else { flag = false; }
			// Country
			_mainWinCountryButton = w.GetFirstGroup().AddButton("Country", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "", 250, 260, 305, 30);
			if (_mainWinCountryButton != null)
			{
				_mainWinCountryButton.UseStandardHeight(true);
				_mainWinCountryButton.SetFont("Main");
				_mainWinCountryButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinCountryButton.SetTextScale(1.0f, 1.0f);
				_mainWinCountryButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else { flag = false; }
			// CountryText
			_mainWinCountryTextText = w.GetFirstGroup().AddButton("CountryText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Country", 5, 260, 240, 30);
			if (_mainWinCountryTextText != null)
			{
				_mainWinCountryTextText.UseStandardHeight(true);
				_mainWinCountryTextText.SetFont("Main");
				_mainWinCountryTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinCountryTextText.SetTextScale(1.0f, 1.0f);
				_mainWinCountryTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinCountryTextText.SetTextLanguageToken("UserNew_CountryText");
			}
			else { flag = false; }
			// Continue
			_mainWinContinueButton = w.GetFirstGroup().AddButton("Continue", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 240, 440, 160, 30);
			// Continue is centred, since (640 - 160) / 2 = 240.
			if (_mainWinContinueButton != null)
			{
				_mainWinContinueButton.UseStandardHeight(true);
				_mainWinContinueButton.SetFont("Main");
				_mainWinContinueButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinContinueButton.SetTextScale(1.0f, 1.0f);
				_mainWinContinueButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinContinueButton.SetTextLanguageToken("UserNew_Continue");
			}
			else { flag = false; }

			if (!flag) { Log.Error("Could not add button(s) to window"); return false; }

			return true;
		}

		/// <summary>
		/// Tablet landscape window builder; it differs from the Normal builder only in the
		/// collection layout and the buttons method.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
		{
			_mainWinWindow = null;

			// Create base window
			Window.CreateInfo ci = new Window.CreateInfo()
			{
				// Basic info
				Type = Window.WindowType.Normal,
				X = 0.0f,
				Y = 0.0f,
				W = 640,
				H = 480,

				// Read only, cannot be moved
				Moveable = Window.MoveableType.NotMoveable,

				// Title bar
				HasHideButton = false,
				HasExtraButton = false, // Create Extra button?

				HasTitleBar = false,
				TitleTexbutId = "MWIN_TEXBUT_NONE", // Must be valid (use a blank twine with min sizing)

				// Optional (maybe NULL)
				HideTexbutId = null, // Optionaly use this for the Hide button
				ExtraTexbutId = null, // Optionaly use this for the Extra button
				BackTexbutId = "MWIN_TEXBUT_NONE",

				// Can be NULL (Auto is used) as long as you dont want title bar text, unless you set these to proper values later!
				TitleFontId = "MWIN_FONT_DEFAULT",

				// Override - NULL for default
				TitleStr = null,
				HideButtonStr = null,
				ExtraButtonStr = null,

				TitleLangToken = null,
				HideButtonLangToken = null,
				ExtraButtonLangToken = null
			};

			// Create new window
			c.SetScreenLayout(Program.Layout.TabletLandscape);
			_mainWinWindow = c.AddWindow("MainWin", ci);
			if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }

			// Init
			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0.0f, 0.0f);

			// Add buttons to window
			if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }

			// Set controller
			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Tablet landscape elements use rows 35 high at y 190 and 280, with the heading added
		/// first and _mainWinGameTitlePicText left untouched.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
		{
			_mainWinSolTextPicText = null;
			_mainWinNameButton = null;
			_mainWinBackButton = null;
			_mainWinNameTextText = null;
			_mainWinCountryButton = null;
			_mainWinCountryTextText = null;
			_mainWinContinueButton = null;

			if (w == null) { Log.Error("No window"); return false; }
			bool flag = true;

			// SolTextPic
			_mainWinSolTextPicText = w.GetFirstGroup().AddButton("SolTextPic", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 140, 10, 360, 70);
			// The heading is centred, spanning 140 to 500 (140 + 360), and is 70 high with the
			// same 0.8 alpha and 1.3 vertical scale as the tablet portrait heading.
			if (_mainWinSolTextPicText != null)
			{
				_mainWinSolTextPicText.SetFont("Main");
				_mainWinSolTextPicText.SetTextColour(0.0f, 0.0f, 0.0f, 0.8f);
				_mainWinSolTextPicText.SetTextScale(1.0f, 1.3f);
				_mainWinSolTextPicText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else { flag = false; }
			// Name
			_mainWinNameButton = w.GetFirstGroup().AddButton("Name", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "", 285, 190, 240, 35);
			// Name spans 285 to 525 and its caption 65 to 275, leaving a gap of 10.
			if (_mainWinNameButton != null)
			{
				_mainWinNameButton.UseStandardHeight(true);
				_mainWinNameButton.SetFont("Main");
				_mainWinNameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinNameButton.SetTextScale(1.0f, 1.0f);
				_mainWinNameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else { flag = false; }
			// Back
			_mainWinBackButton = w.GetFirstGroup().AddButton("Back", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Back", 525, 435, 100, 35);
			// Back spans 525 to 625 at y 435, five units lower than Continue at y 430.
			if (_mainWinBackButton != null)
			{
				_mainWinBackButton.UseStandardHeight(true);
				_mainWinBackButton.SetFont("Main");
				_mainWinBackButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinBackButton.SetTextScale(1.0f, 1.0f);
				_mainWinBackButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinBackButton.SetTextLanguageToken("Common_ButtonGoBack");
			}
			else { flag = false; }
			// NameText
			_mainWinNameTextText = w.GetFirstGroup().AddButton("NameText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Player Name", 65, 190, 210, 35);
			if (_mainWinNameTextText != null)
			{
				_mainWinNameTextText.UseStandardHeight(true);
				_mainWinNameTextText.SetFont("Main");
				_mainWinNameTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinNameTextText.SetTextScale(1.0f, 1.0f);
				_mainWinNameTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinNameTextText.SetTextLanguageToken("UserNew_NameText");
			}
			else { flag = false; }
			// Country
			_mainWinCountryButton = w.GetFirstGroup().AddButton("Country", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "", 285, 280, 240, 35);
			if (_mainWinCountryButton != null)
			{
				_mainWinCountryButton.UseStandardHeight(true);
				_mainWinCountryButton.SetFont("Main");
				_mainWinCountryButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinCountryButton.SetTextScale(1.0f, 1.0f);
				_mainWinCountryButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else { flag = false; }
			// CountryText
			_mainWinCountryTextText = w.GetFirstGroup().AddButton("CountryText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Country", 65, 280, 210, 35);
			if (_mainWinCountryTextText != null)
			{
				_mainWinCountryTextText.UseStandardHeight(true);
				_mainWinCountryTextText.SetFont("Main");
				_mainWinCountryTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinCountryTextText.SetTextScale(1.0f, 1.0f);
				_mainWinCountryTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinCountryTextText.SetTextLanguageToken("UserNew_CountryText");
			}
			else { flag = false; }
			// Continue
			_mainWinContinueButton = w.GetFirstGroup().AddButton("Continue", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 240, 430, 160, 35);
			// Continue is centred, since (640 - 160) / 2 = 240.
			if (_mainWinContinueButton != null)
			{
				_mainWinContinueButton.UseStandardHeight(true);
				_mainWinContinueButton.SetFont("Main");
				_mainWinContinueButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinContinueButton.SetTextScale(1.0f, 1.0f);
				_mainWinContinueButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinContinueButton.SetTextLanguageToken("UserNew_Continue");
			}
			else { flag = false; }

			// As in the other buttons methods, the caller gets false while any elements that were
			// added stay in the window and their fields stay set.
			if (!flag) { Log.Error("Could not add button(s) to window"); return false; }

			return true;
		}

		/// <summary>
		/// Clears all ten references held by this controller, including both heading fields that
		/// the buttons methods handle separately. It only drops the references; nothing here
		/// removes the widgets from their window or collection.
		/// </summary>
		public override void RemoveVars()
		{
			_collection = null;
			_mainWinWindow = null;
			_mainWinNameButton = null;
			_mainWinBackButton = null;
			_mainWinNameTextText = null;
			_mainWinCountryButton = null;
			_mainWinCountryTextText = null;
			_mainWinContinueButton = null;
			_mainWinGameTitlePicText = null;
			_mainWinSolTextPicText = null;
		}

	}
}

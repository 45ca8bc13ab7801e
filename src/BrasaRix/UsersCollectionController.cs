/*
 * Builds and tracks one screen: a collection named "Users" on a desktop, holding a fixed 640 by
 * 480 window named "MainWin" with ten controls. The controls are laid out differently for desktop,
 * phone and tablet screen layouts. A caller first links the controller to a Screens object,
 * through a constructor, SetScreensVar or AddToScreens, which also fills _mwin and _program.
 * CreateCollection or AddCollectionToDesktop then reads the layout from the MWin and hands the new
 * collection to one of five window builders, and each of those adds the window, runs its matching
 * button builder and attaches this controller. The builders share the window and control fields,
 * so whichever ran last owns them, and RemoveVars drops them all.
 */
using System;

using Engine;
using Engine.GUI;
using Button = Engine.GUI.Button;

namespace BrasaRix
{
namespace Modules
{
namespace GUI
{
	/// <summary>
	/// Keeps the collection, window and controls it builds in public fields that other code can
	/// read directly; the per-stage callbacks are empty and the button callback returns false.
	/// </summary>
	public class UsersCollectionController : Engine.GUI.CollectionController
	{
		/// <summary>
		/// Copied from _mwin._program whenever an MWin becomes known; it stays null if neither
		/// screens nor _mwin is available during construction.
		/// </summary>
		public Engine.Program _program;

		/// <summary>
		/// Set only as the last step of a successful AddCollectionToDesktop; that method nulls it
		/// first, so after any failure it is null rather than holding an older collection.
		/// </summary>
		public Engine.GUI.Collection _collection;

		/// <summary>
		/// Each window builder nulls this before calling AddWindow and then stores the result, so
		/// it refers to the latest attempt, or is null if that attempt's AddWindow failed.
		/// </summary>
		public Window _mainWinWindow;
		/// <summary>
		/// These ten fields are written by all five button builders, and each builder nulls every
		/// one of them before building; a control whose AddButton returned null stays null, so
		/// readers must check each field before use.
		/// </summary>
		public Button _mainWinContinueButton;
		public Button _mainWinNewButton;
		public Button _mainWinImportButton;
		public Button _mainWinManageButton;
		public Button _mainWinDeviceButton;
		public Button _mainWinExitButton;
		/// <summary>
		/// Declared as Button, but this and the next two fields hold Text and Checkbox kinds of
		/// button, chosen by the ButtonType passed to AddButton.
		/// </summary>
		public Button _mainWinTitlePicText;
		public Button _mainWinLoadProgressText;
		public Button _mainWinAlwaysLoadCheckbox;
		public Button _mainWinLangFlagButton;


		/// <summary>
		/// Clears all state, then links to screens when it is given; the MWin is passed only to the
		/// base constructor, and this body never assigns _mwin from it.
		/// </summary>
		public UsersCollectionController(MWin mwin, Engine.GUI.Screens screens) : base(mwin, screens)
		{
			// _program is reset and RemoveVars nulls every GUI reference, so a new controller
			// starts with nothing built or cached.
			_program = null;
			RemoveVars();

			// When screens is given, SetScreensVar fills _mwin and _program from it, replacing
			// whatever value _mwin had at this point.
			if (screens != null)
			{
				SetScreensVar(screens);
			}

			// With no screens this is the only way _program gets set here, and it depends on
			// whatever _mwin already holds, since this body does not assign _mwin itself; when
			// screens was given it repeats the assignment SetScreensVar already made.
			if (_mwin != null)
			{
				_program = _mwin._program;
			}
		}

		/// <summary>
		/// Same steps as the other constructor, for callers that have only a Screens object; here
		/// an MWin can come only from screens or from whatever _mwin already holds.
		/// </summary>
		public UsersCollectionController(Engine.GUI.Screens screens) : base(screens)
		{
			_program = null;
			RemoveVars();

			if (screens != null)
			{
				// Set screens var to passed in screens, and set _mwin and _program from it
				SetScreensVar(screens);
			}

			// Without screens, _program stays null unless _mwin already holds an MWin at this
			// point.
			if (_mwin != null)
			{
				_program = _mwin._program;
			}
		}

		/// <summary>
		/// Links this controller to screens and caches its MWin and that MWin's program, in that
		/// order; _mwin must be set before _program because _program is read from it. The assert
		/// states the precondition: screens and screens.GetMWin() are both non-null. Calling it
		/// again with another Screens object overwrites all three links.
		/// </summary>
		public void SetScreensVar(Screens screens)
		{
			Log.Assert(screens != null && screens.GetMWin() != null, "");

			SetScreens(screens);
			_mwin = screens.GetMWin();
			_program = _mwin._program;
		}

		// Add the collection to screens so it can be triggered
		public bool AddToScreens(Engine.GUI.Screens screens, Engine.FourCharId screenId)
		{
			// Links to screens first so _mwin and _program are ready, then registers this
			// controller under screenId and returns AddScreen's result unchanged.
			Log.Assert(screens != null, "");

			SetScreensVar(screens);
			return screens.AddScreen(screenId, this);
		}

		// The callbacks are what happens during each of these stages
		public override void StartingCB(Object extraData)
		{
		}

		/// <summary>
		/// Empty, like StartingCB and RenderCB; no field changes on any tick.
		/// </summary>
		public override void TickCB()
		{
		}

		/// <summary>
		/// Empty for every render stage.
		/// </summary>
		public override void RenderCB(RenderStage renderStage)
		{
		}

		/// <summary>
		/// Ignores both arguments and returns false for every button, including all the controls
		/// built by this class.
		/// </summary>
		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			return false;
		}

		/// <summary>
		/// Builds the collection on mwinp's own desktop and reports only whether a collection came
		/// back. Returns false if mwinp is null or AddCollectionToDesktop yields null; a window or
		/// button failure inside does not change the result, because AddCollectionToDesktop still
		/// returns the collection then.
		/// </summary>
		public override bool CreateCollection(MWin mwinp)
		{
			if (mwinp == null)
			{
				Log.Error("No mwinp");
				return false;
			}

			// Passing GetDesktop() means a null desktop reaches AddCollectionToDesktop as null,
			// which then asks GetDesktop() again and fails with its own "Could not get default
			// desktop" error.
			if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
			{
				return false;
			}

			return true;
		}

		// Desktop desktop may be null to add to default desktop
		public Engine.GUI.Collection AddCollectionToDesktop(MWin mwinp, Engine.GUI.Desktop desktop)
		{
			// Clear collection
			_collection = null;

			// A null mwinp fails before any desktop is touched; _collection has already been
			// nulled above, so the previous collection reference is gone even on this early
			// return.
			if (mwinp == null)
			{
				Log.Error("No mwinp");
				return null;
			}

			// intoDesktop is the given desktop when non-null, otherwise mwinp's default one; only
			// the default path can fail at this step.
			Engine.GUI.Desktop intoDesktop;
			// Check if new desktop
			if (desktop != null)
			{
				intoDesktop = desktop;
			}
			else
			{
				// Get default desktop
				intoDesktop = mwinp.GetDesktop();
				if (intoDesktop == null)
				{
					Log.Error("Could not get default desktop");
					return null;
				}
			}

			// Add collection to desktop
			Engine.GUI.Collection collection = intoDesktop.AddCollection("Users");

			// Did we manage to add a collection?
			if (collection == null)
			{
				// If the desktop returns no collection, nothing is built and _collection stays
				// null.
				Log.Error("Could not create collection 'Users'");
				return null;
			}

			// added records whether a layout-specific builder ran; it only steers the fallback
			// below and is not returned.
			bool added = false;

			// Set the screen size of the collection
			collection.SetScreenLayout(mwinp.GetScreenLayout());

			// The layout is compared with each of the five known values in turn, and for a given
			// layout value at most one test matches. The chosen builder sets the collection's
			// layout again to its own value. Example: PhoneLandscape fails the Desktop and
			// PhonePortrait tests, runs AddMainWinWindowToCollectionIPhoneLandscape and sets
			// added, and the later tests do not match.
			if (mwinp.GetScreenLayout() == Engine.Program.Layout.Desktop)
			{
				AddMainWinWindowToCollectionNormal(collection);
				added = true;
			}

			if (mwinp.GetScreenLayout() == Engine.Program.Layout.PhonePortrait)
			{
				AddMainWinWindowToCollectionIPhonePortrait(collection);
				added = true;
			}

			if (mwinp.GetScreenLayout() == Engine.Program.Layout.PhoneLandscape)
			{
				AddMainWinWindowToCollectionIPhoneLandscape(collection);
				added = true;
			}

			if (mwinp.GetScreenLayout() == Engine.Program.Layout.TabletPortrait)
			{
				AddMainWinWindowToCollectionIPadPortrait(collection);
				added = true;
			}

			if (mwinp.GetScreenLayout() == Engine.Program.Layout.TabletLandscape)
			{
				AddMainWinWindowToCollectionIPadLandscape(collection);
				added = true;
			}

			// Use holding sizes if device sizes not switched on
			if (!added && mwinp.GetScreenLayout() == Engine.Program.Layout.TabletPortrait)
			{
				AddMainWinWindowToCollectionIPhonePortrait(collection);
				added = true;
			}

			if (!added && mwinp.GetScreenLayout() == Engine.Program.Layout.TabletLandscape)
			{
				AddMainWinWindowToCollectionIPhoneLandscape(collection);
				added = true;
			}

			// Any layout outside the five values reaches this branch and gets the desktop window;
			// because that builder sets the collection's layout to Desktop, it overrides the
			// layout applied just after AddCollection.
			if (!added)
			{
				// Add MainWin window to collection
				AddMainWinWindowToCollectionNormal(collection);
				// Although this is the default option, leave this here for avoidance of doubt
				added = true;
			}

			// Save collection to the local holder
			_collection = collection;

			// The collection is returned and saved even if the window builder failed, because the
			// builders' return values are not checked here. Callers that need the window should
			// read _mainWinWindow, which is null after such a failure.
			return collection;
		}
		
			/// <summary>
			/// Adds only the controls, to an existing window, using the same dispatch as
			/// AddCollectionToDesktop but with the layout passed in instead of read from an MWin,
			/// and without touching any collection layout. Returns false only for a null window:
			/// after that check some builder always runs, and its own success flag is not passed
			/// on, so true does not mean every control was created.
			/// </summary>
			public bool AddMainWinWindowButtonsToWindowForLayout(Engine.Program.Layout layout, Window w)
		{
			if (w == null)
			{
				Log.ErrorDoesNotExist(null);
				return false;
			}

			bool added = false;

			if (layout == Engine.Program.Layout.Desktop)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				added = true;
			}
			
			if (layout == Engine.Program.Layout.PhonePortrait)
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);
				added = true;
			}

			if (layout == Engine.Program.Layout.PhoneLandscape)
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
				added = true;
			}

			if (layout == Engine.Program.Layout.TabletPortrait)
			{
				AddMainWinWindowButtonsToWindowIPadPortrait(w);
				added = true;
			}

			if (layout == Engine.Program.Layout.TabletLandscape)
			{
				AddMainWinWindowButtonsToWindowIPadLandscape(w);
				added = true;
			}

			// Use holding sizes if device sizes not switched on
			if (!added && layout == Engine.Program.Layout.TabletPortrait)
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);
				added = true;
			}

			if (!added && layout == Engine.Program.Layout.TabletLandscape)
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
				added = true;
			}

			// Layouts outside the five known values get the desktop controls here.
			if (!added)
			{
				// Add MainWin buttons to window
				AddMainWinWindowButtonsToWindowNormal(w);
				// Although this is the default option, leave this here for avoidance of doubt
				added = true;
			}

			return added;
		}


		// Create the MainWin window to the specified collection
		// Uses the MWIN_TEXBUT_NONE textbut definition
		public Window AddMainWinWindowToCollectionNormal(Engine.GUI.Collection c)
		{
			// Nulling first means a failed AddWindow leaves _mainWinWindow null instead of
			// pointing at a window from an earlier build.
			_mainWinWindow = null;

			// Create Window
			Window.CreateInfo wdInfo = new Window.CreateInfo();

			// All five window builders fill this CreateInfo identically: a fixed, non-moveable 640
			// by 480 window at the origin with no title bar, hide or extra button, using
			// MWIN_TEXBUT_NONE for title and background. Between builders only the collection
			// layout, the title text colour and the button builder called differ.
			wdInfo.Type = Window.WindowType.Normal;
			wdInfo.X = 0.0f;
			wdInfo.Y = 0.0f;
			wdInfo.W = 640.0f;
			wdInfo.H = 480.0f;
			wdInfo.Moveable = Window.MoveableType.NotMoveable;
			wdInfo.HasHideButton = false;
			wdInfo.HasExtraButton = false;
			wdInfo.HasTitleBar = false;
			wdInfo.TitleTexbutId = "MWIN_TEXBUT_NONE";
			wdInfo.HideTexbutId = null;
			wdInfo.ExtraTexbutId = null;
			wdInfo.BackTexbutId = "MWIN_TEXBUT_NONE";
			wdInfo.TitleFontId = "MWIN_FONT_DEFAULT";
			wdInfo.TitleStr = null;						// null/blank so uses title from window definition (if one)
			wdInfo.HideButtonStr = null;
			wdInfo.ExtraButtonStr = null;
			wdInfo.TitleLangToken = null;
			wdInfo.HideButtonLangToken = null;
			wdInfo.ExtraButtonLangToken = null;

			// Set the screen size of the collection and add window
			c.SetScreenLayout(Engine.Program.Layout.Desktop);
			// The collection's layout was set to Desktop just before this call, overriding
			// whatever AddCollectionToDesktop gave it, and it stays Desktop afterwards.
			_mainWinWindow = c.AddWindow("MainWin", wdInfo);
			// On failure the method returns before buttons or controller are set; the button
			// builder never runs, so the ten control fields keep whatever values they had before
			// this call.
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}


			// White, fully opaque, left-aligned title text; the two tablet builders use black
			// instead.
			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);

			_mainWinWindow.SetExtraSize(0.0f, 0.0f);

			// A partial set of controls is logged but not treated as failure: the window is still
			// given this controller and returned, and each control that failed is null in its
			// field.
			if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
				// Do not return null, allow the window to still work minus the buttons
			}

			// Set controller for the window
			_mainWinWindow.SetController(this);

			// Returns the same window held in _mainWinWindow; the controller is attached just
			// above, after the buttons, so it is set whether or not the buttons succeeded.
			return _mainWinWindow;
		}


		// Add the buttons to MainWin window
		public bool AddMainWinWindowButtonsToWindowNormal(Window w)
		{
			// Clear out in-case we don't manage to fill them in
			_mainWinContinueButton = null;
			// All ten fields are nulled before the null-window check, so even a call with a null
			// window wipes the references left by an earlier build.
			_mainWinNewButton = null;
			_mainWinImportButton = null;
			_mainWinManageButton = null;
			_mainWinDeviceButton = null;
			_mainWinExitButton = null;
			_mainWinTitlePicText = null;
			_mainWinLoadProgressText = null;
			_mainWinAlwaysLoadCheckbox = null;
			_mainWinLangFlagButton = null;


			// A null window returns false with every control field already null.
			if (w == null)
			{
				Log.Error("No window");
				return false;
			}


			// Assume we manage all the buttons... we'll watch for failures
			bool addedButtons = true;


			// Continue button
			_mainWinContinueButton = w.GetFirstGroup().AddButton("Continue", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 215, 430, 210, 35);
			// Reading AddButton's four trailing numbers as x, y, width and height in the 640 by
			// 480 window, Continue spans 215 to 425, centred on 320. Only this desktop layout
			// makes Continue the focus button for its window.
			if (_mainWinContinueButton != null)
			{
				_mainWinContinueButton.SetFocusButtonForParentWindow();
				_mainWinContinueButton.SetFont("Main");
				_mainWinContinueButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinContinueButton.SetTextScale(1.0f, 1.0f);
				_mainWinContinueButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinContinueButton.SetTextLanguageToken("Common_ButtonContinue");
			}
			else
			{
				// A failed control clears addedButtons, but the remaining controls are still
				// built, so one failure does not stop the rest; the failure is reported once at
				// the end.
				addedButtons = false;
			}


			// New button
			_mainWinNewButton = w.GetFirstGroup().AddButton("New", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New Player", 15, 430, 120, 35);
			// New sits in the left column at x 15, mirrored by Exit on the right, which ends at
			// 505 + 120 = 625, leaving the same 15-unit margin.
			if (_mainWinNewButton != null)
			{
				_mainWinNewButton.SetFont("Main");
				_mainWinNewButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinNewButton.SetTextScale(1.0f, 1.0f);
				_mainWinNewButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinNewButton.SetTextLanguageToken("Users_New");
			}
			else
			{
				addedButtons = false;
			}


			// Import button
			_mainWinImportButton = w.GetFirstGroup().AddButton("Import", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Import Player", 15, 340, 120, 35);
			// Import uses the Users_ImportPlayer token with "Import Player" text on desktop and
			// tablets, while both phone layouts use Users_Import and the shorter "Import".
			if (_mainWinImportButton != null)
			{
				_mainWinImportButton.SetFont("Main");
				_mainWinImportButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinImportButton.SetTextScale(1.0f, 1.0f);
				_mainWinImportButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinImportButton.SetTextLanguageToken("Users_ImportPlayer");
			}
			else
			{
				addedButtons = false;
			}


			// Manage button
			_mainWinManageButton = w.GetFirstGroup().AddButton("Manage", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Load Player", 15, 385, 120, 35);
			// The Manage field carries the "Load Player" text and the Users_Load token; the left
			// column stacks Import, Manage and New at y 340, 385 and 430, 45 units apart.
			if (_mainWinManageButton != null)
			{
				_mainWinManageButton.SetFont("Main");
				_mainWinManageButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinManageButton.SetTextScale(1.0f, 1.0f);
				_mainWinManageButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinManageButton.SetTextLanguageToken("Users_Load");
			}
			else
			{
				addedButtons = false;
			}


			// Device button
			_mainWinDeviceButton = w.GetFirstGroup().AddButton("Device", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Device", 505, 385, 120, 35);
			// Device sits at 505, 385, directly above Exit at 505, 430, forming the right column.
			if (_mainWinDeviceButton != null)
			{
				_mainWinDeviceButton.SetFont("Main");
				_mainWinDeviceButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinDeviceButton.SetTextScale(1.0f, 1.0f);
				_mainWinDeviceButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinDeviceButton.SetTextLanguageToken("Users_Device");
			}
			else
			{
				addedButtons = false;
			}
			
			
			// Exit button
			_mainWinExitButton = w.GetFirstGroup().AddButton("Exit", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Exit Game", 505, 430, 120, 35);
			// On desktop Exit stays visible and carries the Users_Exit token; every phone and
			// tablet builder hides it after setup.
			if (_mainWinExitButton != null)
			{
				_mainWinExitButton.SetFont("Main");
				_mainWinExitButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinExitButton.SetTextScale(1.0f, 1.0f);
				_mainWinExitButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinExitButton.SetTextLanguageToken("Users_Exit");
			}
			else
			{
				addedButtons = false;
			}
			
			
			// TitlePic button
			// Only to set out the area to draw the title pic
			_mainWinTitlePicText = w.GetFirstGroup().AddButton("TitlePic", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", MWin.MWIN_BUTTONTEXT_MAINWIN_TITLEPIC, 170, 10, 300, 90);
			// TitlePic is a Text-type control whose text comes from
			// MWin.MWIN_BUTTONTEXT_MAINWIN_TITLEPIC with no language token; 170 + 300 / 2 = 320
			// centres it. Its text is black at 0.7 alpha and scaled to 0.7 horizontally.
			if (_mainWinTitlePicText != null)
			{
				_mainWinTitlePicText.SetFont("Main");
				_mainWinTitlePicText.SetTextColour(0.0f, 0.0f, 0.0f, 0.7f);
				_mainWinTitlePicText.SetTextScale(0.7f, 1.0f);
				_mainWinTitlePicText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				addedButtons = false;
			}


			// LoadProgress button
			_mainWinLoadProgressText = w.GetFirstGroup().AddButton("LoadProgress", Button.ButtonType.Text, "Black", "Loading...", 375, 445, 75, 30);
			// LoadProgress uses the "Black" texbut definition and the Common_Loading token, at
			// 375, 445 with size 75 by 30.
			if (_mainWinLoadProgressText != null)
			{
				_mainWinLoadProgressText.SetFont("Main");
				_mainWinLoadProgressText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinLoadProgressText.SetTextScale(1.0f, 1.0f);
				_mainWinLoadProgressText.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinLoadProgressText.SetTextLanguageToken("Common_Loading");
			}
			else
			{
				addedButtons = false;
			}


			// AlwaysLoad Checkbox
			_mainWinAlwaysLoadCheckbox = w.GetFirstGroup().AddButton("AlwaysLoad", Button.ButtonType.Checkbox, "MWIN_TEXBUT_NONE", "Always load this player:", 215, 410, 210, 15);
			// The checkbox ends at 410 + 15 = 425, five units above Continue's top at 430, and
			// shares Continue's span of 215 to 425. Its colour is the same in every layout.
			if (_mainWinAlwaysLoadCheckbox != null)
			{
				_mainWinAlwaysLoadCheckbox.SetFont("Main");
				_mainWinAlwaysLoadCheckbox.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinAlwaysLoadCheckbox.SetTextScale(0.9f, 0.9f);
				_mainWinAlwaysLoadCheckbox.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinAlwaysLoadCheckbox.SetTextLanguageToken("Users_AlwaysLoad");
				_mainWinAlwaysLoadCheckbox.SetColour(1.0f, 1.0f, 1.0f, 0.8981103f);
			}
			else
			{
				addedButtons = false;
			}


			// LangFlag
			_mainWinLangFlagButton = w.GetFirstGroup().AddButton("LangFlag", Button.ButtonType.PushButton, "Main", null, 595, 5, 40, 35);
			// LangFlag uses the "Main" texbut, passes null as its text and right-aligns; 595 + 40
			// = 635 puts its right edge 5 units inside the window, matching its y of 5 at the top.
			if (_mainWinLangFlagButton != null)
			{
				_mainWinLangFlagButton.SetFont("Main");
				_mainWinLangFlagButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinLangFlagButton.SetTextScale(1.0f, 1.0f);
				_mainWinLangFlagButton.SetTextAlign(Engine.Font.TextAlign.Right);
			}
			else
			{
				addedButtons = false;
			}

			// Any single failure makes the whole result false, though the controls that were
			// created stay in the window and in their fields.
			if (!addedButtons)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}


		// Create the MainWin window to the specified collection
		// Uses the MWIN_TEXBUT_NONE textbut definition
		public Window AddMainWinWindowToCollectionIPhonePortrait(Engine.GUI.Collection c)
		{
			// Same steps as the desktop window builder, differing only in the PhonePortrait layout
			// set on the collection and the button builder called.
			_mainWinWindow = null;

			// Create Window
			Window.CreateInfo wdInfo = new Window.CreateInfo();

			wdInfo.Type = Window.WindowType.Normal;
			wdInfo.X = 0.0f;
			wdInfo.Y = 0.0f;
			wdInfo.W = 640.0f;
			wdInfo.H = 480.0f;
			wdInfo.Moveable = Window.MoveableType.NotMoveable;
			wdInfo.HasHideButton = false;
			wdInfo.HasExtraButton = false;
			wdInfo.HasTitleBar = false;
			wdInfo.TitleTexbutId = "MWIN_TEXBUT_NONE";
			wdInfo.HideTexbutId = null;
			wdInfo.ExtraTexbutId = null;
			wdInfo.BackTexbutId = "MWIN_TEXBUT_NONE";
			wdInfo.TitleFontId = "MWIN_FONT_DEFAULT";
			wdInfo.TitleStr = null;						// null/blank so uses title from window definition (if one)
			wdInfo.HideButtonStr = null;
			wdInfo.ExtraButtonStr = null;
			wdInfo.TitleLangToken = null;
			wdInfo.HideButtonLangToken = null;
			wdInfo.ExtraButtonLangToken = null;

			// Set the screen size of the collection and add window
			c.SetScreenLayout(Engine.Program.Layout.PhonePortrait);
			// The layout set just before this call replaces AddCollectionToDesktop's value with
			// PhonePortrait.
			_mainWinWindow = c.AddWindow("MainWin", wdInfo);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}


			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);

			_mainWinWindow.SetExtraSize(0.0f, 0.0f);

			// As on desktop, a button failure is only logged and the window is still returned with
			// this controller attached.
			if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
				// Do not return null, allow the window to still work minus the buttons
			}

			// Set controller for the window
			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}


		/// <summary>
		/// Phone portrait controls: larger buttons, 45 units tall, with UseStandardHeight on the
		/// main buttons and LangFlag; the field clearing and failure rules match the desktop
		/// builder.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
		{
			// Clear out in-case we don't manage to fill them in
			_mainWinContinueButton = null;
			_mainWinNewButton = null;
			_mainWinImportButton = null;
			_mainWinManageButton = null;
			_mainWinDeviceButton = null;
			_mainWinExitButton = null;
			_mainWinTitlePicText = null;
			_mainWinLoadProgressText = null;
			_mainWinAlwaysLoadCheckbox = null;
			_mainWinLangFlagButton = null;


			if (w == null)
			{
				Log.Error("No window");
				return false;
			}


			// Assume we manage all the buttons... we'll watch for failures
			bool addedButtons = true;


			// Continue button
			_mainWinContinueButton = w.GetFirstGroup().AddButton("Continue", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 190, 380, 260, 45);
			// Continue at 190 with width 260 is centred (190 + 130 = 320); unlike desktop, it is
			// not made the focus button.
			if (_mainWinContinueButton != null)
			{
				_mainWinContinueButton.UseStandardHeight(true);

				_mainWinContinueButton.SetFont("Main");
				_mainWinContinueButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinContinueButton.SetTextScale(1.0f, 1.0f);
				_mainWinContinueButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinContinueButton.SetTextLanguageToken("Common_ButtonContinue");
			}
			else
			{
				addedButtons = false;
			}


			// New button
			_mainWinNewButton = w.GetFirstGroup().AddButton("New", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New Player", 20, 430, 280, 45);
			// New and Manage form the bottom row: New spans 20 to 300 and Manage 340 to 620, each
			// 280 wide with 20-unit outer margins.
			if (_mainWinNewButton != null)
			{
				_mainWinNewButton.UseStandardHeight(true);

				_mainWinNewButton.SetFont("Main");
				_mainWinNewButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinNewButton.SetTextScale(1.0f, 1.0f);
				_mainWinNewButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinNewButton.SetTextLanguageToken("Users_New");
			}
			else
			{
				addedButtons = false;
			}


			// Import button
			_mainWinImportButton = w.GetFirstGroup().AddButton("Import", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Import", 20, 380, 120, 45);
			// Import (token Users_Import) spans 20 to 140 and Device spans 470 to 620, flanking
			// Continue on the row at y 380.
			if (_mainWinImportButton != null)
			{
				_mainWinImportButton.UseStandardHeight(true);

				_mainWinImportButton.SetFont("Main");
				_mainWinImportButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinImportButton.SetTextScale(1.0f, 1.0f);
				_mainWinImportButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinImportButton.SetTextLanguageToken("Users_Import");
			}
			else
			{
				addedButtons = false;
			}


			// Manage button
			_mainWinManageButton = w.GetFirstGroup().AddButton("Manage", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Load Player", 340, 430, 280, 45);
			if (_mainWinManageButton != null)
			{
				_mainWinManageButton.UseStandardHeight(true);

				_mainWinManageButton.SetFont("Main");
				_mainWinManageButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinManageButton.SetTextScale(1.0f, 1.0f);
				_mainWinManageButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinManageButton.SetTextLanguageToken("Users_Load");
			}
			else
			{
				addedButtons = false;
			}


			// Device button
			_mainWinDeviceButton = w.GetFirstGroup().AddButton("Device", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Device", 470, 380, 150, 45);
			if (_mainWinDeviceButton != null)
			{
				_mainWinDeviceButton.UseStandardHeight(true);

				_mainWinDeviceButton.SetFont("Main");
				_mainWinDeviceButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinDeviceButton.SetTextScale(1.0f, 1.0f);
				_mainWinDeviceButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinDeviceButton.SetTextLanguageToken("Users_Device");
			}
			else
			{
				addedButtons = false;
			}
			
			
			// Exit button
			_mainWinExitButton = w.GetFirstGroup().AddButton("Exit", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Exit Game", 15, 35, 120, 35);
			// Exit is fully configured and then hidden, so it exists in the window and in its
			// field but starts invisible.
			if (_mainWinExitButton != null)
			{
				_mainWinExitButton.SetFont("Main");
				_mainWinExitButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinExitButton.SetTextScale(1.0f, 1.0f);
				_mainWinExitButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinExitButton.SetTextLanguageToken("Users_Exit");
				_mainWinExitButton.Hide();
			}
			else
			{
				addedButtons = false;
			}
			
			
			// TitlePic button
			// Only to set out the area to draw the title pic
			_mainWinTitlePicText = w.GetFirstGroup().AddButton("TitlePic", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", MWin.MWIN_BUTTONTEXT_MAINWIN_TITLEPIC, 10, 10, 620, 90);
			// TitlePic spans 10 to 630, nearly the full 640 width, centred on 320.
			if (_mainWinTitlePicText != null)
			{
				_mainWinTitlePicText.SetFont("Main");
				_mainWinTitlePicText.SetTextColour(0.0f, 0.0f, 0.0f, 0.7f);
				_mainWinTitlePicText.SetTextScale(0.7f, 1.0f);
				_mainWinTitlePicText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				addedButtons = false;
			}


			// LoadProgress button
			_mainWinLoadProgressText = w.GetFirstGroup().AddButton("LoadProgress", Button.ButtonType.Text, "Black", "Loading...", 197.5f, 305, 245, 35);
			// The half-unit x of 197.5 makes 197.5 + 245 / 2 = 320 exact, centring LoadProgress;
			// the checkbox below uses 62.5 + 515 / 2 = 320 the same way.
			if (_mainWinLoadProgressText != null)
			{
				_mainWinLoadProgressText.SetFont("Main");
				_mainWinLoadProgressText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinLoadProgressText.SetTextScale(1.0f, 1.0f);
				_mainWinLoadProgressText.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinLoadProgressText.SetTextLanguageToken("Common_Loading");
			}
			else
			{
				addedButtons = false;
			}


			// AlwaysLoad Checkbox
			_mainWinAlwaysLoadCheckbox = w.GetFirstGroup().AddButton("AlwaysLoad", Button.ButtonType.Checkbox, "MWIN_TEXBUT_NONE", "Always load this player:", 62.5f, 353, 515, 26);
			if (_mainWinAlwaysLoadCheckbox != null)
			{
				_mainWinAlwaysLoadCheckbox.SetFont("Main");
				_mainWinAlwaysLoadCheckbox.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinAlwaysLoadCheckbox.SetTextScale(0.9f, 0.9f);
				_mainWinAlwaysLoadCheckbox.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinAlwaysLoadCheckbox.SetTextLanguageToken("Users_AlwaysLoad");
				_mainWinAlwaysLoadCheckbox.SetColour(1.0f, 1.0f, 1.0f, 0.8981103f);
			}
			else
			{
				addedButtons = false;
			}


			// LangFlag
			_mainWinLangFlagButton = w.GetFirstGroup().AddButton("LangFlag", Button.ButtonType.PushButton, "Main", null, 540, 5, 90, 45);
			// LangFlag here is 90 wide at x 540, ending at 630, and takes the standard height.
			if (_mainWinLangFlagButton != null)
			{
				_mainWinLangFlagButton.UseStandardHeight(true);

				_mainWinLangFlagButton.SetFont("Main");
				_mainWinLangFlagButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinLangFlagButton.SetTextScale(1.0f, 1.0f);
				_mainWinLangFlagButton.SetTextAlign(Engine.Font.TextAlign.Right);
			}
			else
			{
				addedButtons = false;
			}

			if (!addedButtons)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}



		// Create the MainWin window to the specified collection
		// Uses the MWIN_TEXBUT_NONE textbut definition
		public Window AddMainWinWindowToCollectionIPhoneLandscape(Engine.GUI.Collection c)
		{
			// Same steps as the desktop window builder, with the collection layout set to
			// PhoneLandscape and the phone landscape controls added.
			_mainWinWindow = null;

			// Create Window
			Window.CreateInfo wdInfo = new Window.CreateInfo();

			wdInfo.Type = Window.WindowType.Normal;
			wdInfo.X = 0.0f;
			wdInfo.Y = 0.0f;
			wdInfo.W = 640.0f;
			wdInfo.H = 480.0f;
			wdInfo.Moveable = Window.MoveableType.NotMoveable;
			wdInfo.HasHideButton = false;
			wdInfo.HasExtraButton = false;
			wdInfo.HasTitleBar = false;
			wdInfo.TitleTexbutId = "MWIN_TEXBUT_NONE";
			wdInfo.HideTexbutId = null;
			wdInfo.ExtraTexbutId = null;
			wdInfo.BackTexbutId = "MWIN_TEXBUT_NONE";
			wdInfo.TitleFontId = "MWIN_FONT_DEFAULT";
			wdInfo.TitleStr = null;						// null/blank so uses title from window definition (if one)
			wdInfo.HideButtonStr = null;
			wdInfo.ExtraButtonStr = null;
			wdInfo.TitleLangToken = null;
			wdInfo.HideButtonLangToken = null;
			wdInfo.ExtraButtonLangToken = null;

			// Set the screen size of the collection and add window
			c.SetScreenLayout(Engine.Program.Layout.PhoneLandscape);
			// The collection's layout becomes PhoneLandscape before the window is added.
			_mainWinWindow = c.AddWindow("MainWin", wdInfo);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}


			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);

			_mainWinWindow.SetExtraSize(0.0f, 0.0f);

			// Button failure is logged only; the window is still returned with this controller
			// attached.
			if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
				// Do not return null, allow the window to still work minus the buttons
			}

			// Set controller for the window
			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}


		/// <summary>
		/// Phone landscape controls use 50-unit heights and follow the phone portrait arrangement,
		/// with the two button rows at y 355 and 420.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
		{
			// Clear out in-case we don't manage to fill them in
			_mainWinContinueButton = null;
			_mainWinNewButton = null;
			_mainWinImportButton = null;
			_mainWinManageButton = null;
			_mainWinDeviceButton = null;
			_mainWinExitButton = null;
			_mainWinTitlePicText = null;
			_mainWinLoadProgressText = null;
			_mainWinAlwaysLoadCheckbox = null;
			_mainWinLangFlagButton = null;


			if (w == null)
			{
				Log.Error("No window");
				return false;
			}


			// Assume we manage all the buttons... we'll watch for failures
			bool addedButtons = true;


			// Continue button
			_mainWinContinueButton = w.GetFirstGroup().AddButton("Continue", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 197.5f, 355, 245, 50);
			// 197.5 + 245 / 2 = 320 centres Continue between Import and Device.
			if (_mainWinContinueButton != null)
			{
				_mainWinContinueButton.UseStandardHeight(true);

				_mainWinContinueButton.SetFont("Main");
				_mainWinContinueButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinContinueButton.SetTextScale(1.0f, 1.0f);
				_mainWinContinueButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinContinueButton.SetTextLanguageToken("Common_ButtonContinue");
			}
			else
			{
				addedButtons = false;
			}


			// New button
			_mainWinNewButton = w.GetFirstGroup().AddButton("New", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New Player", 20, 420, 280, 50);
			// New from 20 to 300 and Manage from 340 to 620 again form the bottom row, here at y
			// 420.
			if (_mainWinNewButton != null)
			{
				_mainWinNewButton.UseStandardHeight(true);

				_mainWinNewButton.SetFont("Main");
				_mainWinNewButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinNewButton.SetTextScale(1.0f, 1.0f);
				_mainWinNewButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinNewButton.SetTextLanguageToken("Users_New");
			}
			else
			{
				addedButtons = false;
			}


			// Import button
			_mainWinImportButton = w.GetFirstGroup().AddButton("Import", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Import", 20, 355, 145, 50);
			// Import spans 20 to 165 and Device 490 to 620, on Continue's row at y 355.
			if (_mainWinImportButton != null)
			{
				_mainWinImportButton.UseStandardHeight(true);

				_mainWinImportButton.SetFont("Main");
				_mainWinImportButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinImportButton.SetTextScale(1.0f, 1.0f);
				_mainWinImportButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinImportButton.SetTextLanguageToken("Users_Import");
			}
			else
			{
				addedButtons = false;
			}


			// Manage button
			_mainWinManageButton = w.GetFirstGroup().AddButton("Manage", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Load Player", 340, 420, 280, 50);
			if (_mainWinManageButton != null)
			{
				_mainWinManageButton.UseStandardHeight(true);

				_mainWinManageButton.SetFont("Main");
				_mainWinManageButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinManageButton.SetTextScale(1.0f, 1.0f);
				_mainWinManageButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinManageButton.SetTextLanguageToken("Users_Load");
			}
			else
			{
				addedButtons = false;
			}


			// Device button
			_mainWinDeviceButton = w.GetFirstGroup().AddButton("Device", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Device", 490, 355, 130, 50);
			if (_mainWinDeviceButton != null)
			{
				_mainWinDeviceButton.UseStandardHeight(true);

				_mainWinDeviceButton.SetFont("Main");
				_mainWinDeviceButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinDeviceButton.SetTextScale(1.0f, 1.0f);
				_mainWinDeviceButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinDeviceButton.SetTextLanguageToken("Users_Device");
			}
			else
			{
				addedButtons = false;
			}
			
			
			// Exit button
			_mainWinExitButton = w.GetFirstGroup().AddButton("Exit", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Exit Game", 40, 35, 120, 35);
			// Exit is hidden as in the other phone layout, but placed at x 40.
			if (_mainWinExitButton != null)
			{
				_mainWinExitButton.SetFont("Main");
				_mainWinExitButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinExitButton.SetTextScale(1.0f, 1.0f);
				_mainWinExitButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinExitButton.SetTextLanguageToken("Users_Exit");
				_mainWinExitButton.Hide();
			}
			else
			{
				addedButtons = false;
			}
			
			
			// TitlePic button
			// Only to set out the area to draw the title pic
			_mainWinTitlePicText = w.GetFirstGroup().AddButton("TitlePic", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", MWin.MWIN_BUTTONTEXT_MAINWIN_TITLEPIC, 120, 0, 400, 90);
			// TitlePic starts at y 0 in this layout; 120 + 400 / 2 = 320 centres it.
			if (_mainWinTitlePicText != null)
			{
				_mainWinTitlePicText.SetFont("Main");
				_mainWinTitlePicText.SetTextColour(0.0f, 0.0f, 0.0f, 0.7f);
				_mainWinTitlePicText.SetTextScale(0.7f, 1.0f);
				_mainWinTitlePicText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				addedButtons = false;
			}


			// LoadProgress button
			_mainWinLoadProgressText = w.GetFirstGroup().AddButton("LoadProgress", Button.ButtonType.Text, "Black", "Loading...", 240, 230, 160, 52);
			// LoadProgress is centred by 240 + 160 / 2 = 320, and the checkbox below by 147.5 +
			// 345 / 2 = 320.
			if (_mainWinLoadProgressText != null)
			{
				_mainWinLoadProgressText.SetFont("Main");
				_mainWinLoadProgressText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinLoadProgressText.SetTextScale(1.0f, 1.0f);
				_mainWinLoadProgressText.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinLoadProgressText.SetTextLanguageToken("Common_Loading");
			}
			else
			{
				addedButtons = false;
			}


			// AlwaysLoad Checkbox
			_mainWinAlwaysLoadCheckbox = w.GetFirstGroup().AddButton("AlwaysLoad", Button.ButtonType.Checkbox, "MWIN_TEXBUT_NONE", "Always load this player:", 147.5f, 312, 345, 29);
			if (_mainWinAlwaysLoadCheckbox != null)
			{
				_mainWinAlwaysLoadCheckbox.SetFont("Main");
				_mainWinAlwaysLoadCheckbox.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinAlwaysLoadCheckbox.SetTextScale(0.9f, 0.9f);
				_mainWinAlwaysLoadCheckbox.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinAlwaysLoadCheckbox.SetTextLanguageToken("Users_AlwaysLoad");
				_mainWinAlwaysLoadCheckbox.SetColour(1.0f, 1.0f, 1.0f, 0.8981103f);
			}
			else
			{
				addedButtons = false;
			}


			// LangFlag
			_mainWinLangFlagButton = w.GetFirstGroup().AddButton("LangFlag", Button.ButtonType.PushButton, "Main", null, 585, 5, 50, 50);
			// LangFlag is a 50 by 50 square ending at 585 + 50 = 635.
			if (_mainWinLangFlagButton != null)
			{
				_mainWinLangFlagButton.UseStandardHeight(true);

				_mainWinLangFlagButton.SetFont("Main");
				_mainWinLangFlagButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinLangFlagButton.SetTextScale(1.0f, 1.0f);
				_mainWinLangFlagButton.SetTextAlign(Engine.Font.TextAlign.Right);
			}
			else
			{
				addedButtons = false;
			}

			if (!addedButtons)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}


		// Create the MainWin window to the specified collection
		// Uses the MWIN_TEXBUT_NONE textbut definition
		public Window AddMainWinWindowToCollectionIPadPortrait(Engine.GUI.Collection c)
		{
			// Same steps as the other window builders, setting TabletPortrait on the collection
			// and using black title text.
			_mainWinWindow = null;

			// Create Window
			Window.CreateInfo wdInfo = new Window.CreateInfo();

			wdInfo.Type = Window.WindowType.Normal;
			wdInfo.X = 0.0f;
			wdInfo.Y = 0.0f;
			wdInfo.W = 640.0f;
			wdInfo.H = 480.0f;
			wdInfo.Moveable = Window.MoveableType.NotMoveable;
			wdInfo.HasHideButton = false;
			wdInfo.HasExtraButton = false;
			wdInfo.HasTitleBar = false;
			wdInfo.TitleTexbutId = "MWIN_TEXBUT_NONE";
			wdInfo.HideTexbutId = null;
			wdInfo.ExtraTexbutId = null;
			wdInfo.BackTexbutId = "MWIN_TEXBUT_NONE";
			wdInfo.TitleFontId = "MWIN_FONT_DEFAULT";
			wdInfo.TitleStr = null;						// null/blank so uses title from window definition (if one)
			wdInfo.HideButtonStr = null;
			wdInfo.ExtraButtonStr = null;
			wdInfo.TitleLangToken = null;
			wdInfo.HideButtonLangToken = null;
			wdInfo.ExtraButtonLangToken = null;

			// Set the screen size of the collection and add window
			c.SetScreenLayout(Engine.Program.Layout.TabletPortrait);
			_mainWinWindow = c.AddWindow("MainWin", wdInfo);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}


			// Black title text, unlike the white used by the desktop and phone builders.
			_mainWinWindow.SetTitleTextColour(0.0f, 0.0f, 0.0f, 1.0f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);

			_mainWinWindow.SetExtraSize(0.0f, 0.0f);

			// Button failure is logged only; the window is still returned with this controller
			// attached.
			if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
				// Do not return null, allow the window to still work minus the buttons
			}

			// Set controller for the window
			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}


		/// <summary>
		/// Tablet portrait controls keep the desktop arrangement, a left column at x 15 and
		/// Continue centred at the bottom, but with 140-wide side buttons, 30-unit heights and
		/// UseStandardHeight on most controls.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
		{
			// Clear out in-case we don't manage to fill them in
			_mainWinContinueButton = null;
			_mainWinNewButton = null;
			_mainWinImportButton = null;
			_mainWinManageButton = null;
			_mainWinDeviceButton = null;
			_mainWinExitButton = null;
			_mainWinTitlePicText = null;
			_mainWinLoadProgressText = null;
			_mainWinAlwaysLoadCheckbox = null;
			_mainWinLangFlagButton = null;


			if (w == null)
			{
				Log.Error("No window");
				return false;
			}


			// Assume we manage all the buttons... we'll watch for failures
			bool addedButtons = true;


			// Continue button
			_mainWinContinueButton = w.GetFirstGroup().AddButton("Continue", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 195, 430, 250, 30);
			// 195 + 250 / 2 = 320 centres Continue.
			if (_mainWinContinueButton != null)
			{
				_mainWinContinueButton.UseStandardHeight(true);

				_mainWinContinueButton.SetFont("Main");
				_mainWinContinueButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinContinueButton.SetTextScale(1.0f, 1.0f);
				_mainWinContinueButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinContinueButton.SetTextLanguageToken("Common_ButtonContinue");
			}
			else
			{
				addedButtons = false;
			}


			// New button
			_mainWinNewButton = w.GetFirstGroup().AddButton("New", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New Player", 15, 430, 140, 30);
			if (_mainWinNewButton != null)
			{
				_mainWinNewButton.UseStandardHeight(true);

				_mainWinNewButton.SetFont("Main");
				_mainWinNewButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinNewButton.SetTextScale(1.0f, 1.0f);
				_mainWinNewButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinNewButton.SetTextLanguageToken("Users_New");
			}
			else
			{
				addedButtons = false;
			}


			// Import button
			_mainWinImportButton = w.GetFirstGroup().AddButton("Import", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Import Player", 15, 340, 140, 30);
			if (_mainWinImportButton != null)
			{
				_mainWinImportButton.UseStandardHeight(true);

				_mainWinImportButton.SetFont("Main");
				_mainWinImportButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinImportButton.SetTextScale(1.0f, 1.0f);
				_mainWinImportButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinImportButton.SetTextLanguageToken("Users_ImportPlayer");
			}
			else
			{
				addedButtons = false;
			}


			// Manage button
			_mainWinManageButton = w.GetFirstGroup().AddButton("Manage", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Load Player", 15, 385, 140, 30);
			if (_mainWinManageButton != null)
			{
				_mainWinManageButton.UseStandardHeight(true);

				_mainWinManageButton.SetFont("Main");
				_mainWinManageButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinManageButton.SetTextScale(1.0f, 1.0f);
				_mainWinManageButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinManageButton.SetTextLanguageToken("Users_Load");
			}
			else
			{
				addedButtons = false;
			}


			// Device button
			_mainWinDeviceButton = w.GetFirstGroup().AddButton("Device", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Device", 485, 430, 140, 30);
			// Device moves to the bottom-right corner, ending at 485 + 140 = 625.
			if (_mainWinDeviceButton != null)
			{
				_mainWinDeviceButton.UseStandardHeight(true);

				_mainWinDeviceButton.SetFont("Main");
				_mainWinDeviceButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinDeviceButton.SetTextScale(1.0f, 1.0f);
				_mainWinDeviceButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinDeviceButton.SetTextLanguageToken("Users_Device");
			}
			else
			{
				addedButtons = false;
			}
			
			
			// Exit button
			_mainWinExitButton = w.GetFirstGroup().AddButton("Exit", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Exit Game", 35, 20, 140, 35);
			// Exit is hidden and, unlike in the phone layouts, gets no language token here.
			if (_mainWinExitButton != null)
			{
				_mainWinExitButton.SetFont("Main");
				_mainWinExitButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinExitButton.SetTextScale(1.0f, 1.0f);
				_mainWinExitButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinExitButton.Hide();
			}
			else
			{
				addedButtons = false;
			}
			
			
			// TitlePic button
			// Only to set out the area to draw the title pic
			_mainWinTitlePicText = w.GetFirstGroup().AddButton("TitlePic", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", MWin.MWIN_BUTTONTEXT_MAINWIN_TITLEPIC, 120, 10, 400, 90);
			// TitlePic here is white at full scale and alpha, instead of black at 0.7 as on
			// desktop and phones.
			if (_mainWinTitlePicText != null)
			{
				_mainWinTitlePicText.SetFont("Main");
				_mainWinTitlePicText.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
				_mainWinTitlePicText.SetTextScale(1.0f, 1.0f);
				_mainWinTitlePicText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				addedButtons = false;
			}


			// LoadProgress button
			_mainWinLoadProgressText = w.GetFirstGroup().AddButton("LoadProgress", Button.ButtonType.Text, "Black", "Loading...", 222.5f, 350, 195, 30);
			// LoadProgress is the only Text-type control given UseStandardHeight in any layout;
			// 222.5 + 195 / 2 = 320 centres it.
			if (_mainWinLoadProgressText != null)
			{
				_mainWinLoadProgressText.UseStandardHeight(true);

				_mainWinLoadProgressText.SetFont("Main");
				_mainWinLoadProgressText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinLoadProgressText.SetTextScale(1.0f, 1.0f);
				_mainWinLoadProgressText.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinLoadProgressText.SetTextLanguageToken("Common_Loading");
			}
			else
			{
				addedButtons = false;
			}


			// AlwaysLoad Checkbox
			_mainWinAlwaysLoadCheckbox = w.GetFirstGroup().AddButton("AlwaysLoad", Button.ButtonType.Checkbox, "MWIN_TEXBUT_NONE", "Always load this player:", 200, 410, 240, 20);
			// The checkbox spans 200 to 440, centred on 320, and ends at 430, where Continue
			// begins.
			if (_mainWinAlwaysLoadCheckbox != null)
			{
				_mainWinAlwaysLoadCheckbox.SetFont("Main");
				_mainWinAlwaysLoadCheckbox.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinAlwaysLoadCheckbox.SetTextScale(0.9f, 0.9f);
				_mainWinAlwaysLoadCheckbox.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinAlwaysLoadCheckbox.SetTextLanguageToken("Users_AlwaysLoad");
				_mainWinAlwaysLoadCheckbox.SetColour(1.0f, 1.0f, 1.0f, 0.8981103f);
			}
			else
			{
				addedButtons = false;
			}


			// LangFlag
			_mainWinLangFlagButton = w.GetFirstGroup().AddButton("LangFlag", Button.ButtonType.PushButton, "Main", null, 575, 5, 60, 30);
			// LangFlag is the only control in any layout that also enables UseStandardWidth.
			if (_mainWinLangFlagButton != null)
			{
				_mainWinLangFlagButton.UseStandardWidth(true);
				_mainWinLangFlagButton.UseStandardHeight(true);

				_mainWinLangFlagButton.SetFont("Main");
				_mainWinLangFlagButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinLangFlagButton.SetTextScale(1.0f, 1.0f);
				_mainWinLangFlagButton.SetTextAlign(Engine.Font.TextAlign.Right);
			}
			else
			{
				addedButtons = false;
			}

			if (!addedButtons)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}


		// Create the MainWin window to the specified collection
		// Uses the MWIN_TEXBUT_NONE textbut definition
		public Window AddMainWinWindowToCollectionIPadLandscape(Engine.GUI.Collection c)
		{
			// Same steps as the other window builders, setting TabletLandscape on the collection
			// and using black title text.
			_mainWinWindow = null;

			// Create Window
			Window.CreateInfo wdInfo = new Window.CreateInfo();

			wdInfo.Type = Window.WindowType.Normal;
			wdInfo.X = 0.0f;
			wdInfo.Y = 0.0f;
			wdInfo.W = 640.0f;
			wdInfo.H = 480.0f;
			wdInfo.Moveable = Window.MoveableType.NotMoveable;
			wdInfo.HasHideButton = false;
			wdInfo.HasExtraButton = false;
			wdInfo.HasTitleBar = false;
			wdInfo.TitleTexbutId = "MWIN_TEXBUT_NONE";
			wdInfo.HideTexbutId = null;
			wdInfo.ExtraTexbutId = null;
			wdInfo.BackTexbutId = "MWIN_TEXBUT_NONE";
			wdInfo.TitleFontId = "MWIN_FONT_DEFAULT";
			wdInfo.TitleStr = null;						// null/blank so uses title from window definition (if one)
			wdInfo.HideButtonStr = null;
			wdInfo.ExtraButtonStr = null;
			wdInfo.TitleLangToken = null;
			wdInfo.HideButtonLangToken = null;
			wdInfo.ExtraButtonLangToken = null;

			// Set the screen size of the collection and add window
			c.SetScreenLayout(Engine.Program.Layout.TabletLandscape);
			_mainWinWindow = c.AddWindow("MainWin", wdInfo);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}


			// Black title text, as in the tablet portrait builder.
			_mainWinWindow.SetTitleTextColour(0.0f, 0.0f, 0.0f, 1.0f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);

			_mainWinWindow.SetExtraSize(0.0f, 0.0f);

			// Button failure is logged only; the window is still returned with this controller
			// attached.
			if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
				// Do not return null, allow the window to still work minus the buttons
			}

			// Set controller for the window
			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}


		/// <summary>
		/// Tablet landscape controls use 130-wide side buttons and 35-unit heights; Import moves to
		/// the right column above Device, while Manage and New stay on the left.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
		{
			// Clear out in-case we don't manage to fill them in
			_mainWinContinueButton = null;
			_mainWinNewButton = null;
			_mainWinImportButton = null;
			_mainWinManageButton = null;
			_mainWinDeviceButton = null;
			_mainWinExitButton = null;
			_mainWinTitlePicText = null;
			_mainWinLoadProgressText = null;
			_mainWinAlwaysLoadCheckbox = null;
			_mainWinLangFlagButton = null;


			if (w == null)
			{
				Log.Error("No window");
				return false;
			}


			// Assume we manage all the buttons... we'll watch for failures
			bool addedButtons = true;


			// Continue button
			_mainWinContinueButton = w.GetFirstGroup().AddButton("Continue", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Continue", 195, 430, 250, 35);
			// 195 + 250 / 2 = 320 centres Continue.
			if (_mainWinContinueButton != null)
			{
				_mainWinContinueButton.UseStandardHeight(true);

				_mainWinContinueButton.SetFont("Main");
				_mainWinContinueButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinContinueButton.SetTextScale(1.0f, 1.0f);
				_mainWinContinueButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinContinueButton.SetTextLanguageToken("Common_ButtonContinue");
			}
			else
			{
				addedButtons = false;
			}


			// New button
			_mainWinNewButton = w.GetFirstGroup().AddButton("New", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New Player", 15, 430, 130, 35);
			if (_mainWinNewButton != null)
			{
				_mainWinNewButton.UseStandardHeight(true);

				_mainWinNewButton.SetFont("Main");
				_mainWinNewButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinNewButton.SetTextScale(1.0f, 1.0f);
				_mainWinNewButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinNewButton.SetTextLanguageToken("Users_New");
			}
			else
			{
				addedButtons = false;
			}


			// Import button
			_mainWinImportButton = w.GetFirstGroup().AddButton("Import", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Import Player", 495, 385, 130, 35);
			// Import at x 495 lines up with Device at x 495, both ending at 625, at y 385 and 430.
			if (_mainWinImportButton != null)
			{
				_mainWinImportButton.UseStandardHeight(true);

				_mainWinImportButton.SetFont("Main");
				_mainWinImportButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinImportButton.SetTextScale(1.0f, 1.0f);
				_mainWinImportButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinImportButton.SetTextLanguageToken("Users_ImportPlayer");
			}
			else
			{
				addedButtons = false;
			}


			// Manage button
			_mainWinManageButton = w.GetFirstGroup().AddButton("Manage", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Load Player", 15, 385, 130, 35);
			if (_mainWinManageButton != null)
			{
				_mainWinManageButton.UseStandardHeight(true);

				_mainWinManageButton.SetFont("Main");
				_mainWinManageButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinManageButton.SetTextScale(1.0f, 1.0f);
				_mainWinManageButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinManageButton.SetTextLanguageToken("Users_Load");
			}
			else
			{
				addedButtons = false;
			}


			// Device button
			_mainWinDeviceButton = w.GetFirstGroup().AddButton("Device", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Device", 495, 430, 130, 35);
			if (_mainWinDeviceButton != null)
			{
				_mainWinDeviceButton.UseStandardHeight(true);

				_mainWinDeviceButton.SetFont("Main");
				_mainWinDeviceButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinDeviceButton.SetTextScale(1.0f, 1.0f);
				_mainWinDeviceButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinDeviceButton.SetTextLanguageToken("Users_Device");
			}
			else
			{
				addedButtons = false;
			}
			
			
			// Exit button
			_mainWinExitButton = w.GetFirstGroup().AddButton("Exit", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Exit Game", 25, 35, 130, 35);
			// Exit gets standard height before being hidden, which only this layout does.
			if (_mainWinExitButton != null)
			{
				_mainWinExitButton.UseStandardHeight(true);

				_mainWinExitButton.SetFont("Main");
				_mainWinExitButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinExitButton.SetTextScale(1.0f, 1.0f);
				_mainWinExitButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinExitButton.Hide();
			}
			else
			{
				addedButtons = false;
			}
			
			
			// TitlePic button
			// Only to set out the area to draw the title pic
			_mainWinTitlePicText = w.GetFirstGroup().AddButton("TitlePic", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", MWin.MWIN_BUTTONTEXT_MAINWIN_TITLEPIC, 150, 10, 340, 90);
			// 150 + 340 / 2 = 320 centres TitlePic; its text is white at full size, as in tablet
			// portrait.
			if (_mainWinTitlePicText != null)
			{
				_mainWinTitlePicText.SetFont("Main");
				_mainWinTitlePicText.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
				_mainWinTitlePicText.SetTextScale(1.0f, 1.0f);
				_mainWinTitlePicText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				addedButtons = false;
			}


			// LoadProgress button
			_mainWinLoadProgressText = w.GetFirstGroup().AddButton("LoadProgress", Button.ButtonType.Text, "Black", "Loading...", 235, 295, 145, 30);
			if (_mainWinLoadProgressText != null)
			{
				_mainWinLoadProgressText.SetFont("Main");
				_mainWinLoadProgressText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinLoadProgressText.SetTextScale(1.0f, 1.0f);
				_mainWinLoadProgressText.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinLoadProgressText.SetTextLanguageToken("Common_Loading");
			}
			else
			{
				addedButtons = false;
			}


			// AlwaysLoad Checkbox
			_mainWinAlwaysLoadCheckbox = w.GetFirstGroup().AddButton("AlwaysLoad", Button.ButtonType.Checkbox, "MWIN_TEXBUT_NONE", "Always load this player:", 195, 405, 250, 20);
			// 195 + 250 / 2 = 320 centres the checkbox directly above Continue: 405 + 20 = 425,
			// five units above Continue's top at 430.
			if (_mainWinAlwaysLoadCheckbox != null)
			{
				_mainWinAlwaysLoadCheckbox.SetFont("Main");
				_mainWinAlwaysLoadCheckbox.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinAlwaysLoadCheckbox.SetTextScale(0.9f, 0.9f);
				_mainWinAlwaysLoadCheckbox.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinAlwaysLoadCheckbox.SetTextLanguageToken("Users_AlwaysLoad");
				_mainWinAlwaysLoadCheckbox.SetColour(1.0f, 1.0f, 1.0f, 0.8981103f);
			}
			else
			{
				addedButtons = false;
			}


			// LangFlag
			_mainWinLangFlagButton = w.GetFirstGroup().AddButton("LangFlag", Button.ButtonType.PushButton, "Main", null, 595, 5, 40, 35);
			// LangFlag matches the desktop size and place, 595 to 635, but with standard height.
			if (_mainWinLangFlagButton != null)
			{
				_mainWinLangFlagButton.UseStandardHeight(true);

				_mainWinLangFlagButton.SetFont("Main");
				_mainWinLangFlagButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinLangFlagButton.SetTextScale(1.0f, 1.0f);
				_mainWinLangFlagButton.SetTextAlign(Engine.Font.TextAlign.Right);
			}
			else
			{
				addedButtons = false;
			}

			if (!addedButtons)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}
			return true;
		}


		/// <summary>
		/// Drops this controller's references to the collection, window and all ten controls
		/// without removing anything from a desktop or window; _program, _mwin and the linked
		/// screens are left as they are. The constructors call it before linking to screens.
		/// </summary>
		public override void RemoveVars()
		{
			_collection = null;
			_mainWinWindow = null;
			_mainWinContinueButton = null;
			_mainWinNewButton = null;
			_mainWinImportButton = null;
			_mainWinManageButton = null;
			_mainWinDeviceButton = null;
			_mainWinExitButton = null;
			_mainWinTitlePicText = null;
			_mainWinLoadProgressText = null;
			_mainWinAlwaysLoadCheckbox = null;
			_mainWinLangFlagButton = null;
		}

	};
};
};
};

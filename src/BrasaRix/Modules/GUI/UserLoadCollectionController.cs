/*
 * Builds and holds the "UserLoad" screen: one collection with a single fixed 640 by 480 window
 * containing a title picture area, a panel, Load, Delete, Settings and Back push buttons and a
 * "Loading: 0%" text. A caller first links the controller to a Screens object, through a
 * constructor or AddToScreens, which also fetches the main window and its program.
 * CreateCollection or AddCollectionToDesktop then chooses a builder from the main window's current
 * screen layout. That builder adds the window, lays out the buttons for the layout, stores each
 * created object in the public fields and sets this controller on the window. The frame callbacks
 * do nothing, and RemoveVars clears the stored references.
 */
using System;
using Engine;
using static Engine.Font;
using Engine.GUI;

namespace BrasaRix.Modules.GUI
{
	public class UserLoadCollectionController : CollectionController
	{
		/// <summary>
		/// Program taken from the main window's _program field. It stays null until a Screens with
		/// a main window is supplied, or until the base constructor has already set _mwin.
		/// </summary>
		public Program _program;

		//-------------
		//   START
		//-------------
		public void SetScreensVar(Screens screens)
		{
			// The Screens object and its main window are both dereferenced below, so both must be
			// present. The message string is empty, so any failure report carries no text of its
			// own.
			Log.Assert(screens != null && screens.GetMWin() != null, "");
			// Order matters: the screens are stored first, then _mwin is read from them, and
			// _program is read from _mwin. Changing the order would read _program from a stale or
			// null main window.
			SetScreens(screens);
			_mwin = screens.GetMWin();
			_program = _mwin._program;
		}


		/// <summary>
		/// After base construction, _program and all GUI references are cleared. The screens, when
		/// given, then supply _mwin and _program. Otherwise _program comes from whatever _mwin the
		/// base constructor left.
		/// </summary>
		public UserLoadCollectionController(MWin mwin, Screens screens)
			: base(mwin, screens)
		{
			_program = null;
			// Called in the constructor so every GUI field starts null before any builder runs.
			// This is the only method in this class that also clears _collection and
			// _mainWinWindow together with the buttons.
			RemoveVars();
			if (screens != null) SetScreensVar(screens);
			// Covers the case where screens is null but the base constructor set _mwin. If
			// SetScreensVar already ran, this assigns the same program again.
			if (_mwin != null) _program = _mwin._program;
		}

		/// <summary>
		/// Same sequence as the constructor above, except the base receives only the screens.
		/// Whether _mwin is known here depends on what that base constructor sets.
		/// </summary>
		public UserLoadCollectionController(Screens screens)
			: base(screens)
		{
			// Cleared first so a null screens argument, combined with no _mwin from the base,
			// leaves the program null rather than unset.
			_program = null;
			RemoveVars();
			if (screens != null) SetScreensVar(screens);
			if (_mwin != null) _program = _mwin._program;
		}

		/// <summary>
		/// Links the controller to the given screens, then registers it under screenId. The return
		/// value is AddScreen's result, so a false here comes from the Screens object, not from
		/// this class.
		/// </summary>
		public bool AddToScreens(Screens screens, FourCharId screenId)
		{
			Log.Assert(screens != null, "");
			// Refreshes _mwin and _program from these screens before registering. This means a
			// controller that was built without screens still picks up the main window at this
			// point.
			SetScreensVar(screens);
			return screens.AddScreen(screenId, this);
		}

		//-------------
		// CALLBACKS
		//-------------
		//--------------------------------------------------------
		public override void StartingCB(object extraData)
		{
		}

		//--------------------------------------------------------
		public override void TickCB()
		{
		}

		//--------------------------------------------------------
		public override void RenderCB(RenderStage renderStage)
		{
		}

		//-------------------------------------------------------------
		// Return true handled, false not handled (and do default)
		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			// Returns false for every button and every callback info. This class therefore adds no
			// handling of its own for the Load, Back, Settings or Delete presses created below.
			return false;
		}

		//-------------------------------------------------------------
		public override bool CreateCollection(MWin mwinp)
		{
			// The window's own desktop is passed on. Because AddCollectionToDesktop falls back to
			// that same desktop when given null, a null desktop here is also reported there.
			if (mwinp == null) { Log.Error("No mwinp"); return false; }
			// Reduces the collection result to a bool. Null means the main window, its desktop or
			// the "UserLoad" collection could not be obtained.
			if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null) return false;
			return true;
		}

		public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
		{
			// Cleared before any check so that each early return leaves _collection null rather
			// than pointing at a collection from an earlier call.
			_collection = null;
			if (mwinp == null) { Log.Error("No mwinp"); return null; }
			Desktop d;
			// An explicit desktop takes priority. Otherwise the main window's desktop is used, and
			// a missing one ends the call with null.
			if (desktop != null) d = desktop;
			else
			{
				d = mwinp.GetDesktop();
				if (d == null) { Log.Error("Could not get default desktop"); return null; }
			}

			// The collection is always named "UserLoad", whichever desktop receives it.
			Collection c = d.AddCollection("UserLoad");
			if (c != null)
			{
				bool ok = false;

				// The collection gets the main window's layout here. Each per-layout window
				// builder then sets the layout again, and the Normal builder sets it to Desktop.
				c.SetScreenLayout(mwinp.GetScreenLayout());
				// The layout is read fresh for each test, and each match calls the matching
				// builder. For example, PhoneLandscape skips the first two tests, runs the phone
				// landscape builder on the third and sets ok.
				if (mwinp.GetScreenLayout() == Program.Layout.Normal) { AddMainWinWindowToCollectionNormal(c); ok = true; }
				if (mwinp.GetScreenLayout() == Program.Layout.PhonePortrait) { AddMainWinWindowToCollectionIPhonePortrait(c); ok = true; }
				if (mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape) { AddMainWinWindowToCollectionIPhoneLandscape(c); ok = true; }
				if (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait) { AddMainWinWindowToCollectionIPadPortrait(c); ok = true; }
				if (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape) { AddMainWinWindowToCollectionIPadLandscape(c); ok = true; }
				// These two tests only run when ok is still false. Since the tablet layouts
				// already set ok in the tests above, they do not fire in the code as written.
				if (!ok && mwinp.GetScreenLayout() == Program.Layout.TabletPortrait) { AddMainWinWindowToCollectionIPhonePortrait(c); ok = true; }
				if (!ok && mwinp.GetScreenLayout() == Program.Layout.TabletLandscape) { AddMainWinWindowToCollectionIPhoneLandscape(c); ok = true; }
				// Any layout not matched above, such as Desktop, gets the Normal window.
				if (!ok) { AddMainWinWindowToCollectionNormal(c); ok = true; }
			}
			else { Log.Error("Could not create collection 'UserLoad'"); return null; }
			// The builders' return values are not checked, so the collection is stored and
			// returned even if the window inside it could not be added.
			_collection = c;
			return c;
		}

		/// <summary>
		/// Rebuilds only the buttons for a given layout into an existing window. It does not create
		/// the window. The dispatch order is the same as in AddCollectionToDesktop.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
		{
			// A null window is the only case that returns false.
			if (w == null) { Log.ErrorDoesNotExist(); return false; }
			bool ok = false;
			if (layout == Program.Layout.Normal) { AddMainWinWindowButtonsToWindowNormal(w); ok = true; }
			if (layout == Program.Layout.PhonePortrait) { AddMainWinWindowButtonsToWindowIPhonePortrait(w); ok = true; }
			if (layout == Program.Layout.PhoneLandscape) { AddMainWinWindowButtonsToWindowIPhoneLandscape(w); ok = true; }
			if (layout == Program.Layout.TabletPortrait) { AddMainWinWindowButtonsToWindowIPadPortrait(w); ok = true; }
			if (layout == Program.Layout.TabletLandscape) { AddMainWinWindowButtonsToWindowIPadLandscape(w); ok = true; }
			if (!ok && layout == Program.Layout.TabletPortrait) { AddMainWinWindowButtonsToWindowIPhonePortrait(w); ok = true; }
			if (!ok && layout == Program.Layout.TabletLandscape) { AddMainWinWindowButtonsToWindowIPhoneLandscape(w); ok = true; }
			// Every branch sets ok to true and the builders' own results are ignored. For any
			// non-null window the method returns true, even if some buttons failed.
			if (!ok) { AddMainWinWindowButtonsToWindowNormal(w); ok = true; }
			// To learn whether the buttons were really created, check the _mainWin button fields
			// for null rather than this return value.
			return ok;
		}

		/// <summary>
		/// Builds the default window. The same CreateInfo settings are used by all five window
		/// builders; only the layout value set on the collection and the button layout differ.
		/// </summary>
		public Window AddMainWinWindowToCollectionNormal(Collection c)
		{
			// Cleared first so a failed AddWindow leaves the field null instead of holding a
			// window from an earlier build.
			_mainWinWindow = null;
			Window.CreateInfo ci = new Window.CreateInfo();
			ci.Type = Window.WindowType.Normal;
			// The window covers the whole 640 by 480 space from the origin. Every button position
			// below is inside this space.
			ci.X = 0; ci.Y = 0; ci.W = 640; ci.H = 480;
			ci.Moveable = Window.MoveableType.NotMoveable;
			// With no title bar and no hide or extra buttons, the title and texbut settings below
			// have nothing visible to apply to.
			ci.HasHideButton = false; ci.HasExtraButton = false; ci.HasTitleBar = false;
			ci.TitleTexbutId = "MWIN_TEXBUT_NONE"; ci.HideTexbutId = null; ci.ExtraTexbutId = null; ci.BackTexbutId = "MWIN_TEXBUT_NONE";
			ci.TitleFontId = "MWIN_FONT_DEFAULT";
			ci.TitleStr = null; ci.HideButtonStr = null; ci.ExtraButtonStr = null;
			ci.TitleLangToken = null; ci.HideButtonLangToken = null; ci.ExtraButtonLangToken = null;

			// The collection is tagged with the Desktop layout, not Normal, before the window is
			// added.
			c.SetScreenLayout(Program.Layout.Desktop);
			// The window is named "MainWin" in every layout, so each builder produces a window
			// with the same name.
			_mainWinWindow = c.AddWindow("MainWin", ci);
			// Only a missing window ends the build. After this point, button failures are logged
			// and the window is still returned.
			if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }
			_mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
			_mainWinWindow.SetTitleTextScale(1, 1);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Left);
			_mainWinWindow.SetExtraSize(0, 0);
			// A false result is only logged. The window still gets this controller and is
			// returned, with the failed button fields left null.
			if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }

			// Sets this controller on the window, which is how the empty callbacks above are tied
			// to it. This happens only after the buttons exist.
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}

		//-------------------------------------------------------------
		public bool AddMainWinWindowButtonsToWindowNormal(Window w)
		{
			// All seven button fields are cleared before the null check. This way, a call with a
			// null window, or any button that fails, leaves null rather than a button from a
			// previous window.
			_mainWinPanelPanel = null;
			_mainWinLoadButton = null;
			_mainWinBackButton = null;
			_mainWinGameTitlePicText = null;
			_mainWinLoadProgressText = null;
			_mainWinSettingsButton = null;
			_mainWinDeleteButton = null;

			if (w == null) { Log.Error("No window"); return false; }
			// ok collects failures without stopping early, so one failed AddButton still lets the
			// remaining buttons be created.
			bool ok = true;
			// The last four numbers appear to be left, top, width and height, the same order as
			// the CreateInfo fields. For example, the panel spans x 200 to 440, which puts its
			// centre at 320, the middle of the 640 wide window.
			_mainWinPanelPanel = w.GetFirstGroup().AddButton("Panel", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 200, 145, 240, 230);
			if (_mainWinPanelPanel != null)
			{
				_mainWinPanelPanel.SetFont("Main");
				// Text is white with 0.8 alpha. Settings and Delete use 0.7 alpha and a 0.9 scale
				// to look less prominent.
				_mainWinPanelPanel.SetTextColour(1, 1, 1, 0.8f);
				_mainWinPanelPanel.SetTextScale(1, 1);
				_mainWinPanelPanel.SetTextAlign(TextAlign.Center);
			}
			else ok = false;

			// The literal caption is followed by a language token. The token is set after the
			// caption, so it decides the displayed label.
			_mainWinLoadButton = w.GetFirstGroup().AddButton("Load", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Load Player", 455, 145, 100, 35);
			if (_mainWinLoadButton != null)
			{
				_mainWinLoadButton.SetFont("Main");
				_mainWinLoadButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinLoadButton.SetTextScale(1, 1);
				_mainWinLoadButton.SetTextAlign(TextAlign.Center);
				_mainWinLoadButton.SetTextLanguageToken("UserLoad_Load");
			}
			else ok = false;

			// Back sits in the bottom right corner: 535 + 90 = 625 across and 430 + 35 = 465 down,
			// which stays inside the 640 by 480 window.
			_mainWinBackButton = w.GetFirstGroup().AddButton("Back", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Back", 535, 430, 90, 35);
			if (_mainWinBackButton != null)
			{
				_mainWinBackButton.SetFont("Main");
				_mainWinBackButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinBackButton.SetTextScale(1, 1);
				_mainWinBackButton.SetTextAlign(TextAlign.Center);
				_mainWinBackButton.SetTextLanguageToken("Common_ButtonGoBack");
			}
			else ok = false;

			// This is a text button with an empty caption and the MWIN_TEXBUT_NONE texbut. The
			// title box spans 170 to 470, so it is centred at 320.
			_mainWinGameTitlePicText = w.GetFirstGroup().AddButton("GameTitlePic", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 170, 10, 300, 90);
			if (_mainWinGameTitlePicText != null)
			{
				_mainWinGameTitlePicText.SetFont("Main");
				_mainWinGameTitlePicText.SetTextColour(1, 1, 1, 0.8f);
				_mainWinGameTitlePicText.SetTextScale(1, 1);
				_mainWinGameTitlePicText.SetTextAlign(TextAlign.Center);
			}
			else ok = false;

			// The progress text has no language token, so it shows the literal "Loading: 0%" until
			// other code changes it. It uses the "Back1" texbut and sits on the same row as Back.
			_mainWinLoadProgressText = w.GetFirstGroup().AddButton("LoadProgress", Button.ButtonType.Text, "Back1", "Loading: 0%", 200, 430, 240, 35);
			if (_mainWinLoadProgressText != null)
			{
				_mainWinLoadProgressText.SetFont("Main");
				_mainWinLoadProgressText.SetTextColour(1, 1, 1, 0.8f);
				_mainWinLoadProgressText.SetTextScale(1, 1);
				_mainWinLoadProgressText.SetTextAlign(TextAlign.Center);
			}
			else ok = false;

			_mainWinSettingsButton = w.GetFirstGroup().AddButton("Settings", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Settings", 30, 340, 100, 35);
			if (_mainWinSettingsButton != null)
			{
				_mainWinSettingsButton.SetFont("Main");
				_mainWinSettingsButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinSettingsButton.SetTextScale(0.9f, 0.9f);
				_mainWinSettingsButton.SetTextAlign(TextAlign.Center);
				_mainWinSettingsButton.SetTextLanguageToken("UserLoad_Settings");
			}
			else ok = false;

			// In this layout Delete sits to the left of the panel (100 + 85 = 185, just before the
			// panel starts at 200) and uses the UserLoad_Delete token. The other layouts place it
			// at the bottom and use Boards_Delete.
			_mainWinDeleteButton = w.GetFirstGroup().AddButton("Delete", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete Player", 100, 145, 85, 30);
			if (_mainWinDeleteButton != null)
			{
				_mainWinDeleteButton.SetFont("Main");
				_mainWinDeleteButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinDeleteButton.SetTextScale(0.9f, 0.9f);
				_mainWinDeleteButton.SetTextAlign(TextAlign.Center);
				_mainWinDeleteButton.SetTextLanguageToken("UserLoad_Delete");
			}
			else ok = false;

			// A single summary error covers however many buttons failed. The fields for the failed
			// buttons are left null.
			if (!ok) { Log.Error("Could not add button(s) to window"); return false; }
			return true;
		}

		//-------------------------------------------------------------
		public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
		{
			// Identical to the Normal builder except that the collection is tagged PhonePortrait
			// and the phone portrait buttons are used.
			_mainWinWindow = null;
			Window.CreateInfo ci = new Window.CreateInfo();
			ci.Type = Window.WindowType.Normal;
			ci.X = 0; ci.Y = 0; ci.W = 640; ci.H = 480;
			ci.Moveable = Window.MoveableType.NotMoveable;
			ci.HasHideButton = false; ci.HasExtraButton = false; ci.HasTitleBar = false;
			ci.TitleTexbutId = "MWIN_TEXBUT_NONE"; ci.HideTexbutId = null; ci.ExtraTexbutId = null; ci.BackTexbutId = "MWIN_TEXBUT_NONE";
			ci.TitleFontId = "MWIN_FONT_DEFAULT";
			ci.TitleStr = null; ci.HideButtonStr = null; ci.ExtraButtonStr = null;
			ci.TitleLangToken = null; ci.HideButtonLangToken = null; ci.ExtraButtonLangToken = null;

			c.SetScreenLayout(Program.Layout.PhonePortrait);
			_mainWinWindow = c.AddWindow("MainWin", ci);
			if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }
			_mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
			_mainWinWindow.SetTitleTextScale(1, 1);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Left);
			_mainWinWindow.SetExtraSize(0, 0);
			// As in the Normal builder, a button failure is only logged; the window is still
			// returned with this controller set.
			if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }

			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}

		//-------------------------------------------------------------
		public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
		{
			// The same seven fields are cleared as in the Normal builder, but in creation order.
			// The order of clearing has no effect, since every field is set again below.
			_mainWinGameTitlePicText = null;
			_mainWinPanelPanel = null;
			_mainWinDeleteButton = null;
			_mainWinLoadButton = null;
			_mainWinBackButton = null;
			_mainWinLoadProgressText = null;
			_mainWinSettingsButton = null;

			if (w == null) { Log.Error("No window"); return false; }
			bool ok = true;
			// The title is stretched almost to the full width (10 to 630, centre 320). It uses
			// black text at 0.7 alpha with a horizontal scale of 0.7.
			_mainWinGameTitlePicText = w.GetFirstGroup().AddButton("GameTitlePic", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 10, 10, 620, 90);
			if (_mainWinGameTitlePicText != null)
			{
				_mainWinGameTitlePicText.SetFont("Main");
				_mainWinGameTitlePicText.SetTextColour(0, 0, 0, 0.7f);
				_mainWinGameTitlePicText.SetTextScale(0.7f, 1);
				_mainWinGameTitlePicText.SetTextAlign(TextAlign.Center);
			}
			else ok = false;

			// The panel spans 125 to 515, which again centres it at 320 (125 + 390 / 2).
			_mainWinPanelPanel = w.GetFirstGroup().AddButton("Panel", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 125, 145, 390, 215);
			if (_mainWinPanelPanel != null)
			{
				_mainWinPanelPanel.SetFont("Main");
				_mainWinPanelPanel.SetTextColour(1, 1, 1, 0.8f);
				_mainWinPanelPanel.SetTextScale(1, 1);
				_mainWinPanelPanel.SetTextAlign(TextAlign.Center);
			}
			else ok = false;

			// Delete and Back are mirrored at the bottom: Delete starts 15 in from the left, and
			// Back ends at 505 + 120 = 625, 15 in from the right.
			_mainWinDeleteButton = w.GetFirstGroup().AddButton("Delete", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 15, 430, 120, 40);
			if (_mainWinDeleteButton != null)
			{
				_mainWinDeleteButton.SetFont("Main");
				_mainWinDeleteButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinDeleteButton.SetTextScale(0.9f, 0.9f);
				_mainWinDeleteButton.SetTextAlign(TextAlign.Center);
				_mainWinDeleteButton.SetTextLanguageToken("Boards_Delete");
			}
			else ok = false;

			// Load is centred (200 + 240 / 2 = 320) on the row at y 380.
			_mainWinLoadButton = w.GetFirstGroup().AddButton("Load", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Load Player", 200, 380, 240, 40);
			if (_mainWinLoadButton != null)
			{
				_mainWinLoadButton.SetFont("Main");
				_mainWinLoadButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinLoadButton.SetTextScale(1, 1);
				_mainWinLoadButton.SetTextAlign(TextAlign.Center);
				_mainWinLoadButton.SetTextLanguageToken("UserLoad_Load");
			}
			else ok = false;

			_mainWinBackButton = w.GetFirstGroup().AddButton("Back", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Back", 505, 430, 120, 40);
			if (_mainWinBackButton != null)
			{
				_mainWinBackButton.SetFont("Main");
				_mainWinBackButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinBackButton.SetTextScale(1, 1);
				_mainWinBackButton.SetTextAlign(TextAlign.Center);
				_mainWinBackButton.SetTextLanguageToken("Common_ButtonGoBack");
			}
			else ok = false;

			// The progress text covers 120 to 520 on the same y 380 row as Load. It is added
			// later, so the two rectangles overlap.
			_mainWinLoadProgressText = w.GetFirstGroup().AddButton("LoadProgress", Button.ButtonType.Text, "Back1", "Loading: 0%", 120, 380, 400, 44);
			if (_mainWinLoadProgressText != null)
			{
				_mainWinLoadProgressText.SetFont("Main");
				_mainWinLoadProgressText.SetTextColour(1, 1, 1, 0.8f);
				_mainWinLoadProgressText.SetTextScale(1, 1);
				_mainWinLoadProgressText.SetTextAlign(TextAlign.Center);
			}
			else ok = false;

			// Settings sits between Delete and Back on the bottom row, centred at 245 + 150 / 2 =
			// 320.
			_mainWinSettingsButton = w.GetFirstGroup().AddButton("Settings", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Settings", 245, 430, 150, 40);
			if (_mainWinSettingsButton != null)
			{
				_mainWinSettingsButton.SetFont("Main");
				_mainWinSettingsButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinSettingsButton.SetTextScale(0.9f, 0.9f);
				_mainWinSettingsButton.SetTextAlign(TextAlign.Center);
				_mainWinSettingsButton.SetTextLanguageToken("UserLoad_Settings");
			}
			else ok = false;

			if (!ok) { Log.Error("Could not add button(s) to window"); return false; }
			return true;
		}

		//-------------------------------------------------------------
		public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
		{
			// Identical window settings again, with the collection tagged PhoneLandscape.
			_mainWinWindow = null;
			Window.CreateInfo ci = new Window.CreateInfo();
			ci.Type = Window.WindowType.Normal;
			ci.X = 0; ci.Y = 0; ci.W = 640; ci.H = 480;
			ci.Moveable = Window.MoveableType.NotMoveable;
			ci.HasHideButton = false; ci.HasExtraButton = false; ci.HasTitleBar = false;
			ci.TitleTexbutId = "MWIN_TEXBUT_NONE"; ci.HideTexbutId = null; ci.ExtraTexbutId = null; ci.BackTexbutId = "MWIN_TEXBUT_NONE";
			ci.TitleFontId = "MWIN_FONT_DEFAULT";
			ci.TitleStr = null; ci.HideButtonStr = null; ci.ExtraButtonStr = null;
			ci.TitleLangToken = null; ci.HideButtonLangToken = null; ci.ExtraButtonLangToken = null;

			c.SetScreenLayout(Program.Layout.PhoneLandscape);
			_mainWinWindow = c.AddWindow("MainWin", ci);
			if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }
			_mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
			_mainWinWindow.SetTitleTextScale(1, 1);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Left);
			_mainWinWindow.SetExtraSize(0, 0);
			// Unlike the other window builders, there is no blank line before SetController. The
			// behaviour is the same: a button failure is logged and the window is still returned.
			if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}

		//-------------------------------------------------------------
		public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
		{
			// All seven fields are cleared before the null check, as in the other button builders.
			_mainWinPanelPanel = null;
			_mainWinDeleteButton = null;
			_mainWinLoadButton = null;
			_mainWinBackButton = null;
			_mainWinLoadProgressText = null;
			_mainWinGameTitlePicText = null;
			_mainWinSettingsButton = null;

			if (w == null) { Log.Error("No window"); return false; }
			bool ok = true;

			// Fractional sizes keep the panel centred: 158.58 + 322.83 / 2 = 319.995, about 320.
			_mainWinPanelPanel = w.GetFirstGroup().AddButton("Panel", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 158.58f, 120.61f, 322.83f, 282.61f);
			if (_mainWinPanelPanel != null)
			{
				_mainWinPanelPanel.SetFont("Main");
				_mainWinPanelPanel.SetTextColour(1, 1, 1, 0.8f);
				_mainWinPanelPanel.SetTextScale(1, 1);
				_mainWinPanelPanel.SetTextAlign(TextAlign.Center);
			}
			else ok = false;

			_mainWinDeleteButton = w.GetFirstGroup().AddButton("Delete", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 10, 420, 100, 50);
			if (_mainWinDeleteButton != null)
			{
				// In this layout and both tablet layouts, each push button and the progress text
				// calls UseStandardHeight(true) before styling. The Normal and phone portrait
				// layouts do not.
				_mainWinDeleteButton.UseStandardHeight(true);
				_mainWinDeleteButton.SetFont("Main");
				_mainWinDeleteButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinDeleteButton.SetTextScale(1, 1);
				_mainWinDeleteButton.SetTextAlign(TextAlign.Center);
				// This layout uses the Boards_Delete token; the Normal layout uses
				// UserLoad_Delete.
				_mainWinDeleteButton.SetTextLanguageToken("Boards_Delete");
			}
			else ok = false;

			// Load reuses the panel's x and width, so it lines up with the panel edges, on the y
			// 420 row.
			_mainWinLoadButton = w.GetFirstGroup().AddButton("Load", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Load Player", 158.58f, 420, 322.83f, 50);
			if (_mainWinLoadButton != null)
			{
				_mainWinLoadButton.UseStandardHeight(true);
				_mainWinLoadButton.SetFont("Main");
				_mainWinLoadButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinLoadButton.SetTextScale(1, 1);
				_mainWinLoadButton.SetTextAlign(TextAlign.Center);
				_mainWinLoadButton.SetTextLanguageToken("UserLoad_Load");
			}
			else ok = false;

			// Back ends at 530 + 100 = 630, mirroring Delete's 10 unit left margin.
			_mainWinBackButton = w.GetFirstGroup().AddButton("Back", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Back", 530, 420, 100, 50);
			if (_mainWinBackButton != null)
			{
				_mainWinBackButton.UseStandardHeight(true);
				_mainWinBackButton.SetFont("Main");
				_mainWinBackButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinBackButton.SetTextScale(1, 1);
				_mainWinBackButton.SetTextAlign(TextAlign.Center);
				_mainWinBackButton.SetTextLanguageToken("Common_ButtonGoBack");
			}
			else ok = false;

			// The progress text uses exactly the same rectangle as Load (158.58, 420, 322.83, 50).
			// Both occupy the same spot.
			_mainWinLoadProgressText = w.GetFirstGroup().AddButton("LoadProgress", Button.ButtonType.Text, "Back1", "Loading: 0%", 158.58f, 420, 322.83f, 50);
			if (_mainWinLoadProgressText != null)
			{
				_mainWinLoadProgressText.UseStandardHeight(true);
				_mainWinLoadProgressText.SetFont("Main");
				_mainWinLoadProgressText.SetTextColour(1, 1, 1, 0.8f);
				_mainWinLoadProgressText.SetTextScale(1, 1);
				_mainWinLoadProgressText.SetTextAlign(TextAlign.Center);
			}
			else ok = false;

			// The title sits at the very top (y 0) and spans 120 to 520, centred at 320.
			_mainWinGameTitlePicText = w.GetFirstGroup().AddButton("GameTitlePic", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 120, 0, 400, 90);
			if (_mainWinGameTitlePicText != null)
			{
				_mainWinGameTitlePicText.SetFont("Main");
				_mainWinGameTitlePicText.SetTextColour(0, 0, 0, 0.7f);
				_mainWinGameTitlePicText.SetTextScale(0.7f, 1);
				_mainWinGameTitlePicText.SetTextAlign(TextAlign.Center);
			}
			else ok = false;

			// Settings is stacked above Delete in the left column: y 360 with height 50 ends at
			// 410, before Delete starts at 420.
			_mainWinSettingsButton = w.GetFirstGroup().AddButton("Settings", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Settings", 10, 360, 100, 50);
			if (_mainWinSettingsButton != null)
			{
				_mainWinSettingsButton.UseStandardHeight(true);
				_mainWinSettingsButton.SetFont("Main");
				_mainWinSettingsButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinSettingsButton.SetTextScale(1, 1);
				_mainWinSettingsButton.SetTextAlign(TextAlign.Center);
				_mainWinSettingsButton.SetTextLanguageToken("UserLoad_Settings");
			}
			else ok = false;

			// As in the other button builders, failed buttons leave their fields null, and only a
			// single error is logged.
			if (!ok) { Log.Error("Could not add button(s) to window"); return false; }
			return true;
		}

		//-------------------------------------------------------------
		public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
		{
			// Identical window settings, with the collection tagged TabletPortrait.
			_mainWinWindow = null;
			Window.CreateInfo ci = new Window.CreateInfo();
			ci.Type = Window.WindowType.Normal;
			ci.X = 0; ci.Y = 0; ci.W = 640; ci.H = 480;
			ci.Moveable = Window.MoveableType.NotMoveable;
			ci.HasHideButton = false; ci.HasExtraButton = false; ci.HasTitleBar = false;
			ci.TitleTexbutId = "MWIN_TEXBUT_NONE"; ci.HideTexbutId = null; ci.ExtraTexbutId = null; ci.BackTexbutId = "MWIN_TEXBUT_NONE";
			ci.TitleFontId = "MWIN_FONT_DEFAULT";
			ci.TitleStr = null; ci.HideButtonStr = null; ci.ExtraButtonStr = null;
			ci.TitleLangToken = null; ci.HideButtonLangToken = null; ci.ExtraButtonLangToken = null;

			c.SetScreenLayout(Program.Layout.TabletPortrait);
			_mainWinWindow = c.AddWindow("MainWin", ci);
			if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }
			_mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
			_mainWinWindow.SetTitleTextScale(1, 1);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Left);
			_mainWinWindow.SetExtraSize(0, 0);
			// A button failure is only logged; the window is still returned with this controller
			// set.
			if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }

			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}

		//-------------------------------------------------------------
		public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
		{
			// All seven fields are cleared first, so a null window leaves no stale buttons.
			_mainWinGameTitlePicText = null;
			_mainWinPanelPanel = null;
			_mainWinDeleteButton = null;
			_mainWinLoadButton = null;
			_mainWinBackButton = null;
			_mainWinLoadProgressText = null;
			_mainWinSettingsButton = null;

			if (w == null) { Log.Error("No window"); return false; }
			bool ok = true;
			// The title is centred (90 + 460 / 2 = 320). Its text is black at 0.8 alpha and
			// stretched vertically by 1.3.
			_mainWinGameTitlePicText = w.GetFirstGroup().AddButton("GameTitlePic", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 90, 10, 460, 70);
			if (_mainWinGameTitlePicText != null)
			{
				_mainWinGameTitlePicText.SetFont("Main");
				_mainWinGameTitlePicText.SetTextColour(0, 0, 0, 0.8f);
				_mainWinGameTitlePicText.SetTextScale(1, 1.3f);
				_mainWinGameTitlePicText.SetTextAlign(TextAlign.Center);
			}
			else ok = false;

			// The panel spans 120 to 520, centred at 320.
			_mainWinPanelPanel = w.GetFirstGroup().AddButton("Panel", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 120, 145, 400, 215);
			if (_mainWinPanelPanel != null)
			{
				_mainWinPanelPanel.SetFont("Main");
				_mainWinPanelPanel.SetTextColour(1, 1, 1, 0.8f);
				_mainWinPanelPanel.SetTextScale(1, 1);
				_mainWinPanelPanel.SetTextAlign(TextAlign.Center);
			}
			else ok = false;

			// Delete and Back mirror each other with 10 unit margins: Delete starts at 10, and
			// Back ends at 510 + 120 = 630.
			_mainWinDeleteButton = w.GetFirstGroup().AddButton("Delete", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 10, 440, 120, 30);
			if (_mainWinDeleteButton != null)
			{
				_mainWinDeleteButton.UseStandardHeight(true);
				_mainWinDeleteButton.SetFont("Main");
				_mainWinDeleteButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinDeleteButton.SetTextScale(1, 1);
				_mainWinDeleteButton.SetTextAlign(TextAlign.Center);
				_mainWinDeleteButton.SetTextLanguageToken("Boards_Delete");
			}
			else ok = false;

			// Load is centred at 240 + 160 / 2 = 320 on the y 380 row.
			_mainWinLoadButton = w.GetFirstGroup().AddButton("Load", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Load Player", 240, 380, 160, 30);
			if (_mainWinLoadButton != null)
			{
				_mainWinLoadButton.UseStandardHeight(true);
				_mainWinLoadButton.SetFont("Main");
				_mainWinLoadButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinLoadButton.SetTextScale(1, 1);
				_mainWinLoadButton.SetTextAlign(TextAlign.Center);
				_mainWinLoadButton.SetTextLanguageToken("UserLoad_Load");
			}
			else ok = false;

			_mainWinBackButton = w.GetFirstGroup().AddButton("Back", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Back", 510, 440, 120, 30);
			if (_mainWinBackButton != null)
			{
				_mainWinBackButton.UseStandardHeight(true);
				_mainWinBackButton.SetFont("Main");
				_mainWinBackButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinBackButton.SetTextScale(1, 1);
				_mainWinBackButton.SetTextAlign(TextAlign.Center);
				_mainWinBackButton.SetTextLanguageToken("Common_ButtonGoBack");
			}
			else ok = false;

			// The progress text spans 120 to 520 on the same row as Load and overlaps it. Because
			// it is created after Load, it is added to the group later.
			_mainWinLoadProgressText = w.GetFirstGroup().AddButton("LoadProgress", Button.ButtonType.Text, "Back1", "Loading: 0%", 120, 380, 400, 30);
			if (_mainWinLoadProgressText != null)
			{
				_mainWinLoadProgressText.UseStandardHeight(true);
				_mainWinLoadProgressText.SetFont("Main");
				_mainWinLoadProgressText.SetTextColour(1, 1, 1, 0.8f);
				_mainWinLoadProgressText.SetTextScale(1, 1);
				_mainWinLoadProgressText.SetTextAlign(TextAlign.Center);
			}
			else ok = false;

			// Settings sits on the bottom row between Delete and Back, centred at 260 + 120 / 2 =
			// 320.
			_mainWinSettingsButton = w.GetFirstGroup().AddButton("Settings", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Settings", 260, 440, 120, 30);
			if (_mainWinSettingsButton != null)
			{
				_mainWinSettingsButton.UseStandardHeight(true);
				_mainWinSettingsButton.SetFont("Main");
				_mainWinSettingsButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinSettingsButton.SetTextScale(1, 1);
				_mainWinSettingsButton.SetTextAlign(TextAlign.Center);
				_mainWinSettingsButton.SetTextLanguageToken("UserLoad_Settings");
			}
			else ok = false;

			if (!ok) { Log.Error("Could not add button(s) to window"); return false; }
			return true;
		}

		//-------------------------------------------------------------
		public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
		{
			// Identical window settings, with the collection tagged TabletLandscape.
			_mainWinWindow = null;
			Window.CreateInfo ci = new Window.CreateInfo();
			ci.Type = Window.WindowType.Normal;
			ci.X = 0; ci.Y = 0; ci.W = 640; ci.H = 480;
			ci.Moveable = Window.MoveableType.NotMoveable;
			ci.HasHideButton = false; ci.HasExtraButton = false; ci.HasTitleBar = false;
			ci.TitleTexbutId = "MWIN_TEXBUT_NONE"; ci.HideTexbutId = null; ci.ExtraTexbutId = null; ci.BackTexbutId = "MWIN_TEXBUT_NONE";
			ci.TitleFontId = "MWIN_FONT_DEFAULT";
			ci.TitleStr = null; ci.HideButtonStr = null; ci.ExtraButtonStr = null;
			ci.TitleLangToken = null; ci.HideButtonLangToken = null; ci.ExtraButtonLangToken = null;

			c.SetScreenLayout(Program.Layout.TabletLandscape);
			_mainWinWindow = c.AddWindow("MainWin", ci);
			if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }
			_mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
			_mainWinWindow.SetTitleTextScale(1, 1);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Left);
			_mainWinWindow.SetExtraSize(0, 0);
			// A button failure is only logged; the window is still returned with this controller
			// set.
			if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }

			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}

		//-------------------------------------------------------------
		public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
		{
			// All seven fields are cleared first so a failed build leaves nulls behind.
			_mainWinGameTitlePicText = null;
			_mainWinPanelPanel = null;
			_mainWinDeleteButton = null;
			_mainWinLoadButton = null;
			_mainWinBackButton = null;
			_mainWinLoadProgressText = null;
			_mainWinSettingsButton = null;

			if (w == null) { Log.Error("No window"); return false; }
			bool ok = true;
			// The title spans 140 to 500, centred at 320, with the same vertical 1.3 stretch as
			// tablet portrait.
			_mainWinGameTitlePicText = w.GetFirstGroup().AddButton("GameTitlePic", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 140, 10, 360, 90);
			if (_mainWinGameTitlePicText != null)
			{
				_mainWinGameTitlePicText.SetFont("Main");
				_mainWinGameTitlePicText.SetTextColour(0, 0, 0, 0.8f);
				_mainWinGameTitlePicText.SetTextScale(1, 1.3f);
				_mainWinGameTitlePicText.SetTextAlign(TextAlign.Center);
			}
			else ok = false;

			// The panel has the same size as in phone landscape but starts at y 125. Its centre is
			// 158.59 + 161.415 = 320.005.
			_mainWinPanelPanel = w.GetFirstGroup().AddButton("Panel", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 158.59f, 125, 322.83f, 282.61f);
			if (_mainWinPanelPanel != null)
			{
				_mainWinPanelPanel.SetFont("Main");
				_mainWinPanelPanel.SetTextColour(1, 1, 1, 0.8f);
				_mainWinPanelPanel.SetTextScale(1, 1);
				_mainWinPanelPanel.SetTextAlign(TextAlign.Center);
			}
			else ok = false;

			// Delete sits 15 in from the left. Back, below, ends at 525 + 100 = 625, 15 in from
			// the right.
			_mainWinDeleteButton = w.GetFirstGroup().AddButton("Delete", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 15, 435, 100, 35);
			if (_mainWinDeleteButton != null)
			{
				_mainWinDeleteButton.UseStandardHeight(true);
				_mainWinDeleteButton.SetFont("Main");
				_mainWinDeleteButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinDeleteButton.SetTextScale(1, 1);
				_mainWinDeleteButton.SetTextAlign(TextAlign.Center);
				_mainWinDeleteButton.SetTextLanguageToken("Boards_Delete");
			}
			else ok = false;

			// Load is narrower than the panel but still centred: 236.8 + 166.41 / 2 = 320.005.
			_mainWinLoadButton = w.GetFirstGroup().AddButton("Load", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Load Player", 236.8f, 435, 166.41f, 35);
			if (_mainWinLoadButton != null)
			{
				_mainWinLoadButton.UseStandardHeight(true);
				_mainWinLoadButton.SetFont("Main");
				_mainWinLoadButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinLoadButton.SetTextScale(1, 1);
				_mainWinLoadButton.SetTextAlign(TextAlign.Center);
				_mainWinLoadButton.SetTextLanguageToken("UserLoad_Load");
			}
			else ok = false;

			_mainWinBackButton = w.GetFirstGroup().AddButton("Back", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Back", 525, 435, 100, 35);
			if (_mainWinBackButton != null)
			{
				_mainWinBackButton.UseStandardHeight(true);
				_mainWinBackButton.SetFont("Main");
				_mainWinBackButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinBackButton.SetTextScale(1, 1);
				_mainWinBackButton.SetTextAlign(TextAlign.Center);
				_mainWinBackButton.SetTextLanguageToken("Common_ButtonGoBack");
			}
			else ok = false;

			// The progress text takes the panel's x and width on the y 435 row, so it covers the
			// Load button's rectangle.
			_mainWinLoadProgressText = w.GetFirstGroup().AddButton("LoadProgress", Button.ButtonType.Text, "Back1", "Loading: 0%", 158.59f, 435, 322.83f, 35);
			if (_mainWinLoadProgressText != null)
			{
				_mainWinLoadProgressText.UseStandardHeight(true);
				_mainWinLoadProgressText.SetFont("Main");
				_mainWinLoadProgressText.SetTextColour(1, 1, 1, 0.8f);
				_mainWinLoadProgressText.SetTextScale(1, 1);
				_mainWinLoadProgressText.SetTextAlign(TextAlign.Center);
			}
			else ok = false;

			// Settings is stacked above Delete: y 390 with height 35 ends at 425, before Delete
			// starts at 435.
			_mainWinSettingsButton = w.GetFirstGroup().AddButton("Settings", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Settings", 15, 390, 100, 35);
			if (_mainWinSettingsButton != null)
			{
				_mainWinSettingsButton.UseStandardHeight(true);
				_mainWinSettingsButton.SetFont("Main");
				_mainWinSettingsButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinSettingsButton.SetTextScale(1, 1);
				_mainWinSettingsButton.SetTextAlign(TextAlign.Center);
				_mainWinSettingsButton.SetTextLanguageToken("UserLoad_Settings");
			}
			else ok = false;

			if (!ok) { Log.Error("Could not add button(s) to window"); return false; }
			return true;
		}

		//-------------------------------------------------------------
		public override void RemoveVars()
		{
			// Drops every GUI reference this class stores. It does not touch _program or _mwin,
			// and it does not remove anything from the desktop.
			_collection = null;

			_mainWinWindow = null;
			_mainWinPanelPanel = null;
			_mainWinLoadButton = null;
			_mainWinBackButton = null;
			_mainWinGameTitlePicText = null;
			_mainWinLoadProgressText = null;
			_mainWinSettingsButton = null;
			_mainWinDeleteButton = null;
		}

		//GUI
		public Collection _collection;
		/// <summary>
		/// Window named "MainWin", set by whichever per-layout builder ran last. It is null if
		/// AddWindow failed.
		/// </summary>
		public Window _mainWinWindow;
		/// <summary>
		/// The seven button references are replaced on each button build. A field is null when its
		/// AddButton call failed or when no build has run yet.
		/// </summary>
		public Button _mainWinPanelPanel;
		public Button _mainWinLoadButton;
		public Button _mainWinBackButton;
		public Button _mainWinGameTitlePicText;
		public Button _mainWinLoadProgressText;
		public Button _mainWinSettingsButton;
		public Button _mainWinDeleteButton;

	}
}

/*
 * Builds the Awards screen's GUI. This is a collection named "Awards" holding one non-movable
 * window "MainWin", which contains a background push button and a "Tasks" tab panel, with sizes
 * chosen per screen layout. A constructor, SetScreensVar or AddToScreens binds the controller to a
 * Screens object and caches its MWin and program. CreateCollection or AddCollectionToDesktop reads
 * the MWin's layout and runs one AddMainWinWindowToCollection* builder, which creates the window
 * and then calls its matching AddMainWinWindowButtonsToWindow* method. Each step stores what it
 * creates in the shared public fields, which RemoveVars clears; the per-frame callbacks do
 * nothing.
 */
using System;
using Engine;
using Engine.GUI;
using static Engine.Font;

namespace BrasaRix.AwardsGUI
{
	/// <summary>
	/// The public fields hold the most recently built collection, window and controls, and stay
	/// null until the step that creates each one succeeds.
	/// </summary>
	public class AwardsCollectionController : Engine.GUI.CollectionController
	{
		/// <summary>
		/// Filled from _mwin whenever a Screens object is bound; stays null if none is and the base
		/// left _mwin null.
		/// </summary>
		public Program _program;
		/// <summary>
		/// Assigned only at the end of a successful AddCollectionToDesktop, which resets it to null
		/// first.
		/// </summary>
		public Collection _collection;

		/// <summary>
		/// Each builder clears the fields it owns before creating anything, so after a failed build
		/// they hold null rather than controls from an earlier build.
		/// </summary>
		public Window _mainWinWindow;
		public Button _mainWinBgButton;
		public TabPanel _mainWinTasksTabPanel;

		/// <summary>
		/// Clears every cached reference before binding. With null screens, _program is set only if
		/// the base constructor already filled _mwin.
		/// </summary>
		public AwardsCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
		{
			_program = null;

			RemoveVars();

			if (screens != null)
			{
				SetScreensVar(screens);
			}

			if (_mwin != null)
			{
				_program = _mwin._program;
			}
		}

		/// <summary>
		/// Same clear-then-bind sequence as the MWin constructor; here _program can only come from
		/// screens or from an _mwin set by the base.
		/// </summary>
		public AwardsCollectionController(Screens screens) : base(screens)
		{
			_program = null;

			RemoveVars();

			if (screens != null)
			{
				SetScreensVar(screens);
			}

			if (_mwin != null)
			{
				_program = _mwin._program;
			}
		}

		/// <summary>
		/// Requires screens and its MWin to be non-null: the assert reports a violation, and
		/// reading _program afterwards dereferences the MWin. The base's screens are set first,
		/// then the MWin and its program are cached for the builders.
		/// </summary>
		public void SetScreensVar(Screens screens)
		{
			Log.Assert(screens != null && screens.GetMWin() != null, "");

			SetScreens(screens);

			_mwin = screens.GetMWin();
			_program = _mwin._program;
		}

		/// <summary>
		/// Binds to screens before registering, so _mwin and _program are in place when AddScreen
		/// stores this controller under screenId. Returns AddScreen's result unchanged.
		/// </summary>
		public bool AddToScreens(Screens screens, FourCharId screenId)
		{
			Log.Assert(screens != null, "");

			SetScreensVar(screens);

			return screens.AddScreen(screenId, this);
		}

		/// <summary>
		/// Starting, tick and render hooks are empty for this screen.
		/// </summary>
		public override void StartingCB(Object extraData)
		{
		}

		public override void TickCB()
		{
		}

		public override void RenderCB(RenderStage renderStage)
		{
		}

		/// <summary>
		/// Takes no action and returns false for every button.
		/// </summary>
		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			return false;
		}

		/// <summary>
		/// Builds on the MWin's own desktop and returns true only if a collection was created. A
		/// null mwinp is logged and returns false.
		/// </summary>
		public override bool CreateCollection(MWin mwinp)
		{
			if (mwinp == null)
			{
				Log.Error("No mwinp");
				return false;
			}

			if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// An explicit desktop takes priority; with null, the MWin's desktop is used, and a missing
		/// one is logged and returns null. _collection is reset first, so it is null unless this
		/// call succeeds.
		/// </summary>
		public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
		{
			_collection = null;

			if (mwinp == null)
			{
				Log.Error("No mwinp");
				return null;
			}

			Desktop d;
			if (desktop != null)
			{
				d = desktop;
			}
			else
			{
				d = mwinp.GetDesktop();
				if (d == null)
				{
					Log.Error("Could not get default desktop");
					return null;
				}
			}

			// Exactly one window builder runs for the MWin's layout. For example, PhoneLandscape
			// calls AddMainWinWindowToCollectionIPhoneLandscape and TabletPortrait calls
			// AddMainWinWindowToCollectionIPadPortrait.
			Collection c = d.AddCollection("Awards");
			if (c != null)
			{
				bool sl_found = false;

				// Each window builder calls SetScreenLayout again with its own value, so the
				// collection ends up with the builder's layout rather than this one.
				c.SetScreenLayout(mwinp.GetScreenLayout());

				if (mwinp.GetScreenLayout() == Program.Layout.Normal)
				{
					AddMainWinWindowToCollectionNormal(c);
					sl_found = true;
				}

				if (mwinp.GetScreenLayout() == Program.Layout.PhonePortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(c);
					sl_found = true;
				}
				if (mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(c);
					sl_found = true;
				}
				if (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPadPortrait(c);
					sl_found = true;
				}
				if (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPadLandscape(c);
					sl_found = true;
				}

				if (!sl_found && mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(c);
					sl_found = true;
				}
				if (!sl_found && mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(c);
					sl_found = true;
				}

				// A layout that matched none of the checks above gets the Normal window.
				if (!sl_found)
				{
					AddMainWinWindowToCollectionNormal(c);
					sl_found = true;
				}
			}
			else
			{
				Log.Error("Could not create collection 'Awards'");
				return null;
			}

			// Stored and returned whether or not the window builder managed to add its window.
			_collection = c;
			return c;
		}

		/// <summary>
		/// Adds only the controls to an existing window w, using the same layout-to-builder mapping
		/// as AddCollectionToDesktop. Returns false only when w is null.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
		{
			if (w == null)
			{
				Log.ErrorDoesNotExist(null);
				return false;
			}

			bool sl_found = false;

			if (layout == Program.Layout.Normal)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				sl_found = true;
			}

			if (layout == Program.Layout.PhonePortrait)
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);
				sl_found = true;
			}
			if (layout == Program.Layout.PhoneLandscape)
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
				sl_found = true;
			}
			if (layout == Program.Layout.TabletPortrait)
			{
				AddMainWinWindowButtonsToWindowIPadPortrait(w);
				sl_found = true;
			}
			if (layout == Program.Layout.TabletLandscape)
			{
				AddMainWinWindowButtonsToWindowIPadLandscape(w);
				sl_found = true;
			}

			if (!sl_found && layout == Program.Layout.TabletPortrait)
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);
				sl_found = true;
			}
			if (!sl_found && layout == Program.Layout.TabletLandscape)
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
				sl_found = true;
			}

			// Layouts not listed above get the Normal controls.
			if (!sl_found)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				sl_found = true;
			}

			return true;
		}

		/// <summary>
		/// Window for the Normal layout is 640x450 at y=30, so its bottom edge is at 30+450=480;
		/// every builder here ends at 480 and is 640 wide. Only this builder sets language tokens
		/// for the title and hide button, and like TabletPortrait it uses MWIN_TEXBUT_NONE for
		/// BackTexbutId.
		/// </summary>
		public Window AddMainWinWindowToCollectionNormal(Collection c)
		{
			// Cleared first so that a failed AddWindow leaves the field null.
			_mainWinWindow = null;

			Window.CreateInfo ci = new Window.CreateInfo();
			ci.Type = Window.WindowType.Normal;
			ci.X = 0;
			ci.Y = 30;
			ci.W = 640;
			ci.H = 450;
			ci.Moveable = Window.MoveableType.NotMoveable;
			ci.HasHideButton = true;
			ci.HasExtraButton = true;
			ci.HasTitleBar = true;
			ci.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.ExtraTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.BackTexbutId = "MWIN_TEXBUT_NONE";
			ci.TitleFontId = "Main";
			ci.TitleStr = "Awards";
			ci.HideButtonStr = "Back";
			ci.ExtraButtonStr = "Transfer";
			ci.TitleLangToken = "Awards_Title";
			ci.HideButtonLangToken = "Common_ButtonGoBack";
			ci.ExtraButtonLangToken = null;

			// Replaces the layout set by AddCollectionToDesktop with
			// Engine.Program.Layout.Desktop.
			c.SetScreenLayout(Engine.Program.Layout.Desktop);

			_mainWinWindow = c.AddWindow("MainWin", ci);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Center);
			_mainWinWindow.SetExtraSize(0, 0);

			// A failure here is only logged; the window is still bound to this controller and
			// returned.
			if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Adds the background button and then the Tasks tab panel to the window's first group.
		/// Both are attempted even if the first fails, and f records any failure, so the result is
		/// true only when both exist.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowNormal(Window w)
		{
			_mainWinBgButton = null;
			_mainWinTasksTabPanel = null;

			if (w == null)
			{
				Log.Error("No window");
				return false;
			}

			bool f = true;

			// Uses "Back1", as every layout does except PhoneLandscape; in this layout the button
			// is left visible.
			_mainWinBgButton = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.PushButton, "Back1", "", 20, 5, 600, 440);
			if (_mainWinBgButton != null)
			{
				_mainWinBgButton.SetFont("Main");
				_mainWinBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinBgButton.SetTextScale(1.0f, 1.0f);
				_mainWinBgButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				f = false;
			}

			// Only the Normal layout makes the tab panel the focus button of its parent window.
			_mainWinTasksTabPanel = w.GetFirstGroup().AddTabPanel("Tasks", "MWIN_TEXBUT_NONE", 25, 15, 590, 420);
			if (_mainWinTasksTabPanel != null)
			{
				_mainWinTasksTabPanel.SetFocusButtonForParentWindow();

				_mainWinTasksTabPanel.SetFont("Main");
				_mainWinTasksTabPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinTasksTabPanel.SetTextScale(1.0f, 1.0f);
				_mainWinTasksTabPanel.SetTextAlign(TextAlign.Center);
			}
			else
			{
				f = false;
			}

			if (!f)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Phone portrait window is 640x430 at y=50. The title and hide button get literal strings
		/// only, with no language tokens, and BackTexbutId is MWIN_TEXBUT_DEFAULT.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
		{
			_mainWinWindow = null;

			Window.CreateInfo ci = new Window.CreateInfo();
			ci.Type = Window.WindowType.Normal;
			ci.X = 0;
			ci.Y = 50;
			ci.W = 640;
			ci.H = 430;
			ci.Moveable = Window.MoveableType.NotMoveable;
			ci.HasHideButton = true;
			ci.HasExtraButton = true;
			ci.HasTitleBar = true;
			ci.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.ExtraTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.TitleFontId = "Main";
			ci.TitleStr = "Awards";
			ci.HideButtonStr = "Back";
			ci.ExtraButtonStr = "Transfer";
			ci.TitleLangToken = null;
			ci.HideButtonLangToken = null;
			ci.ExtraButtonLangToken = null;

			c.SetScreenLayout(Program.Layout.PhonePortrait);

			_mainWinWindow = c.AddWindow("MainWin", ci);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Center);
			_mainWinWindow.SetExtraSize(0, 0);

			if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Same two controls and failure handling as the Normal builder, with different numbers and
		/// a hidden background button.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
		{
			_mainWinBgButton = null;
			_mainWinTasksTabPanel = null;

			if (w == null)
			{
				Log.Error("No window");
				return false;
			}

			bool f = true;

			_mainWinBgButton = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.PushButton, "Back1", "", 20, 60, 600, 350);
			if (_mainWinBgButton != null)
			{
				_mainWinBgButton.SetFont("Main");
				_mainWinBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinBgButton.SetTextScale(1.0f, 1.0f);
				_mainWinBgButton.SetTextAlign(TextAlign.Center);

				// The button is styled and kept in _mainWinBgButton but hidden, as in every layout
				// except Normal.
				_mainWinBgButton.Hide();
			}
			else
			{
				f = false;
			}

			_mainWinTasksTabPanel = w.GetFirstGroup().AddTabPanel("Tasks", "MWIN_TEXBUT_NONE", 10, 5, 620, 420);
			if (_mainWinTasksTabPanel != null)
			{
				_mainWinTasksTabPanel.SetFont("Main");
				_mainWinTasksTabPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinTasksTabPanel.SetTextScale(1.0f, 1.0f);
				_mainWinTasksTabPanel.SetTextAlign(TextAlign.Center);
			}
			else
			{
				f = false;
			}

			if (!f)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Phone landscape window is 640x425 at y=55 (55+425=480), configured like phone portrait.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
		{
			_mainWinWindow = null;

			Window.CreateInfo ci = new Window.CreateInfo();
			ci.Type = Window.WindowType.Normal;
			ci.X = 0;
			ci.Y = 55;
			ci.W = 640;
			ci.H = 425;
			ci.Moveable = Window.MoveableType.NotMoveable;
			ci.HasHideButton = true;
			ci.HasExtraButton = true;
			ci.HasTitleBar = true;
			ci.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.ExtraTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.TitleFontId = "Main";
			ci.TitleStr = "Awards";
			ci.HideButtonStr = "Back";
			ci.ExtraButtonStr = "Transfer";
			ci.TitleLangToken = null;
			ci.HideButtonLangToken = null;
			ci.ExtraButtonLangToken = null;

			c.SetScreenLayout(Program.Layout.PhoneLandscape);

			_mainWinWindow = c.AddWindow("MainWin", ci);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Center);
			_mainWinWindow.SetExtraSize(0, 0);

			if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Same two controls as the other layouts; the background button here is the only one
		/// created with "Back2" instead of "Back1", and it is hidden.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
		{
			_mainWinBgButton = null;
			_mainWinTasksTabPanel = null;

			if (w == null)
			{
				Log.Error("No window");
				return false;
			}

			bool f = true;

			_mainWinBgButton = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.PushButton, "Back2", "", 0, 0, 90, 85);
			if (_mainWinBgButton != null)
			{
				_mainWinBgButton.SetFont("Main");
				_mainWinBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinBgButton.SetTextScale(1.0f, 1.0f);
				_mainWinBgButton.SetTextAlign(TextAlign.Center);

				_mainWinBgButton.Hide();
			}
			else
			{
				f = false;
			}

			_mainWinTasksTabPanel = w.GetFirstGroup().AddTabPanel("Tasks", "MWIN_TEXBUT_NONE", 10, 10, 620, 405);
			if (_mainWinTasksTabPanel != null)
			{
				_mainWinTasksTabPanel.SetFont("Main");
				_mainWinTasksTabPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinTasksTabPanel.SetTextScale(1.0f, 1.0f);
				_mainWinTasksTabPanel.SetTextAlign(TextAlign.Center);
			}
			else
			{
				f = false;
			}

			if (!f)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Tablet portrait window is 640x445 at y=35 (35+445=480). Like Normal, it uses
		/// MWIN_TEXBUT_NONE for BackTexbutId, but it sets no language tokens.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
		{
			_mainWinWindow = null;

			Window.CreateInfo ci = new Window.CreateInfo();
			ci.Type = Window.WindowType.Normal;
			ci.X = 0;
			ci.Y = 35;
			ci.W = 640;
			ci.H = 445;
			ci.Moveable = Window.MoveableType.NotMoveable;
			ci.HasHideButton = true;
			ci.HasExtraButton = true;
			ci.HasTitleBar = true;
			ci.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.ExtraTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.BackTexbutId = "MWIN_TEXBUT_NONE";
			ci.TitleFontId = "Main";
			ci.TitleStr = "Awards";
			ci.HideButtonStr = "Back";
			ci.ExtraButtonStr = "Transfer";
			ci.TitleLangToken = null;
			ci.HideButtonLangToken = null;
			ci.ExtraButtonLangToken = null;

			c.SetScreenLayout(Program.Layout.TabletPortrait);

			_mainWinWindow = c.AddWindow("MainWin", ci);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Center);
			_mainWinWindow.SetExtraSize(0, 0);

			if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Same pair of controls; the background button is created with its own numbers and hidden,
		/// and the tab panel gets no focus call.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
		{
			_mainWinBgButton = null;
			_mainWinTasksTabPanel = null;

			if (w == null)
			{
				Log.Error("No window");
				return false;
			}

			bool f = true;

			_mainWinBgButton = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.PushButton, "Back1", "", 425, 375, 175, 40);
			if (_mainWinBgButton != null)
			{
				_mainWinBgButton.SetFont("Main");
				_mainWinBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinBgButton.SetTextScale(1.0f, 1.0f);
				_mainWinBgButton.SetTextAlign(TextAlign.Center);

				_mainWinBgButton.Hide();
			}
			else
			{
				f = false;
			}

			_mainWinTasksTabPanel = w.GetFirstGroup().AddTabPanel("Tasks", "MWIN_TEXBUT_NONE", 10, 0, 620, 445);
			if (_mainWinTasksTabPanel != null)
			{
				_mainWinTasksTabPanel.SetFont("Main");
				_mainWinTasksTabPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinTasksTabPanel.SetTextScale(1.0f, 1.0f);
				_mainWinTasksTabPanel.SetTextAlign(TextAlign.Center);
			}
			else
			{
				f = false;
			}

			if (!f)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Tablet landscape window is 640x440 at y=40 (40+440=480), otherwise configured like the
		/// phone layouts.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
		{
			_mainWinWindow = null;

			Window.CreateInfo ci = new Window.CreateInfo();
			ci.Type = Window.WindowType.Normal;
			ci.X = 0;
			ci.Y = 40;
			ci.W = 640;
			ci.H = 440;
			ci.Moveable = Window.MoveableType.NotMoveable;
			ci.HasHideButton = true;
			ci.HasExtraButton = true;
			ci.HasTitleBar = true;
			ci.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.ExtraTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
			ci.TitleFontId = "Main";
			ci.TitleStr = "Awards";
			ci.HideButtonStr = "Back";
			ci.ExtraButtonStr = "Transfer";
			ci.TitleLangToken = null;
			ci.HideButtonLangToken = null;
			ci.ExtraButtonLangToken = null;

			c.SetScreenLayout(Program.Layout.TabletLandscape);

			_mainWinWindow = c.AddWindow("MainWin", ci);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Center);
			_mainWinWindow.SetExtraSize(0, 0);

			if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Same pair of controls with tablet landscape numbers; the background button is hidden and
		/// the tab panel gets no focus call.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
		{
			_mainWinBgButton = null;
			_mainWinTasksTabPanel = null;

			if (w == null)
			{
				Log.Error("No window");
				return false;
			}

			bool f = true;

			_mainWinBgButton = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.PushButton, "Back1", "", 20, 60, 75, 45);
			if (_mainWinBgButton != null)
			{
				_mainWinBgButton.SetFont("Main");
				_mainWinBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinBgButton.SetTextScale(1.0f, 1.0f);
				_mainWinBgButton.SetTextAlign(TextAlign.Center);

				_mainWinBgButton.Hide();
			}
			else
			{
				f = false;
			}

			_mainWinTasksTabPanel = w.GetFirstGroup().AddTabPanel("Tasks", "MWIN_TEXBUT_NONE", 10, 10, 620, 420);
			if (_mainWinTasksTabPanel != null)
			{
				_mainWinTasksTabPanel.SetFont("Main");
				_mainWinTasksTabPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinTasksTabPanel.SetTextScale(1.0f, 1.0f);
				_mainWinTasksTabPanel.SetTextAlign(TextAlign.Center);
			}
			else
			{
				f = false;
			}

			if (!f)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Clears the collection, window and control references, but not _program or _mwin. The
		/// constructors call it before binding.
		/// </summary>
		public override void RemoveVars()
		{
			_collection = null;

			_mainWinWindow = null;
			_mainWinBgButton = null;
			_mainWinTasksTabPanel = null;
		}
	}
}

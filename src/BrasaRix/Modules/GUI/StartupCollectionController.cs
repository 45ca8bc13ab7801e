/*
 * Builds a GUI collection named "Startup" that holds one window, "MainWin", with a label, a choice
 * button and a "?" push button about always starting with the current player, each placed
 * differently for each screen layout. A constructor or SetScreensVar ties the controller to a
 * Screens object and caches its MWin and Program. CreateCollection then calls
 * AddCollectionToDesktop, which picks one window builder from the MWin's layout, and each window
 * builder calls its matching button builder and attaches this controller to the window. The
 * created collection, window and buttons live in fields that every builder overwrites and
 * RemoveVars clears. The start, tick, render and button callbacks do no work.
 */
using System;
using Engine;
using Engine.GUI;

namespace BrasaRix.Modules.GUI
{
	/// <summary>
	/// Screen controller for the startup options; it creates its widgets on demand and keeps
	/// references to them rather than building them in the constructor.
	/// </summary>
	public class StartupCollectionController : CollectionController
	{
		/// <summary>
		/// Program taken from the cached MWin; it stays null until a Screens object or an MWin is
		/// available, and RemoveVars does not clear it.
		/// </summary>
		public Program _program;

		/// <summary>
		/// Collection returned by the last AddCollectionToDesktop call, or null if that call failed
		/// before the collection existed.
		/// </summary>
		public Collection _collection;

		/// <summary>
		/// Window added by whichever layout-specific window builder ran last; each builder nulls it
		/// before trying, so a failed AddWindow leaves it null.
		/// </summary>
		public Window _mainWinWindow;

		/// <summary>
		/// Background text button; only the Normal and tablet button builders create it, and the
		/// phone builders leave this field as it was.
		/// </summary>
		public Button _mainWinBgText;

		public Button _mainWinAlwaysStartTextText;

		public Button _mainWinAlwaysStartChoice;

		public Button _mainWinAlwaysStartInfoButton;

		/// <summary>
		/// Both constructors run the same steps after the base call: clear the widget fields, then
		/// take MWin and Program from the Screens object if one is given, otherwise take Program
		/// from whatever _mwin the base left.
		/// </summary>
		public StartupCollectionController(MWin mwin, Screens screens)
			: base(mwin, screens)
		{
			_program = null;
			// Starts with every widget reference null so the builders can report failure by
			// leaving a field null.
			RemoveVars();
			if (screens != null)
			{
				// SetScreensVar overwrites _mwin from the Screens object, so when screens is given
				// the MWin it holds wins over the mwin argument.
				SetScreensVar(screens);
			}
			// Reached with a non-null _mwin only if the base constructor set it; otherwise
			// _program stays null.
			if (_mwin != null)
			{
				_program = _mwin._program;
			}
		}

		/// <summary>
		/// Variant without an MWin argument; _program is filled only when screens is non-null or
		/// the base constructor set _mwin.
		/// </summary>
		public StartupCollectionController(Screens screens)
			: base(screens)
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
		/// Binds the controller to a Screens object and refreshes the cached MWin and Program from
		/// it; the assert expects both screens and its MWin to be non-null, because the next lines
		/// dereference them.
		/// </summary>
		public void SetScreensVar(Screens screens)
		{
			Log.Assert(screens != null && screens.GetMWin() != null, "");
			SetScreens(screens);
			_mwin = screens.GetMWin();
			_program = _mwin._program;
		}

		/// <summary>
		/// Binds to screens first, so _mwin and _program are set before the controller is
		/// registered under screenId; returns whatever AddScreen reports.
		/// </summary>
		public bool AddToScreens(Screens screens, FourCharId screenId)
		{
			Log.Assert(screens != null, "");
			SetScreensVar(screens);
			return screens.AddScreen(screenId, this);
		}

		/// <summary>
		/// The start, tick and render hooks are deliberately empty, so this screen only shows its
		/// static widgets.
		/// </summary>
		public override void StartingCB(object extraData)
		{
		}

		public override void TickCB()
		{
		}

		public override void RenderCB(RenderStage renderStage)
		{
		}

		/// <summary>
		/// Returns false for every button and callback info; no button on this screen is acted on
		/// here.
		/// </summary>
		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			return false;
		}

		/// <summary>
		/// Succeeds only when AddCollectionToDesktop returns a collection. mwinp.GetDesktop() may
		/// return null; AddCollectionToDesktop then asks mwinp again and logs if there is still no
		/// desktop.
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
		/// Adds the "Startup" collection to the given desktop, or to mwinp's default desktop when
		/// desktop is null, then builds the window for the MWin's current layout. The collection is
		/// returned even if its window or buttons could not be built, since those builders' results
		/// are not checked here.
		/// </summary>
		public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
		{
			// Nulled first so every early return leaves _collection null.
			_collection = null;
			if (mwinp == null)
			{
				Log.Error("No mwinp");
				return null;
			}
			Desktop desktop2;
			if (desktop != null)
			{
				desktop2 = desktop;
			}
			else
			{
				desktop2 = mwinp.GetDesktop();
				if (desktop2 == null)
				{
					Log.Error("Could not get default desktop");
					return null;
				}
			}
			Collection collection = desktop2.AddCollection("Startup");
			if (collection != null)
			{
				bool flag = false;
				// Copies the MWin's layout onto the collection; the chosen window builder then
				// sets the collection's layout again with its own value.
				collection.SetScreenLayout(mwinp.GetScreenLayout());
				// Exactly one of the next five branches can match. Any other layout value, for
				// example Program.Layout.Desktop, matches none and falls through to the Normal
				// builder at the end.
				if (mwinp.GetScreenLayout() == Program.Layout.Normal)
				{
					AddMainWinWindowToCollectionNormal(collection);
					flag = true;
				}
				if (mwinp.GetScreenLayout() == Program.Layout.PhonePortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(collection);
					flag = true;
				}
				if (mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(collection);
					flag = true;
				}
				if (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPadPortrait(collection);
					flag = true;
				}
				if (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPadLandscape(collection);
					flag = true;
				}
				if (!flag && mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(collection);
					flag = true;
				}
				if (!flag && mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(collection);
					flag = true;
				}
				// Fallback for layouts without a builder of their own: it uses the 640 by 480
				// Normal window.
				if (!flag)
				{
					AddMainWinWindowToCollectionNormal(collection);
					flag = true;
				}
			}
			else
			{
				Log.Error("Could not create collection 'Startup'");
				return null;
			}
			// Stored only on success; the earlier returns leave the null set at the start.
			_collection = collection;
			return _collection;
		}

		/// <summary>
		/// Adds the buttons for the given layout to an existing window, choosing builders in the
		/// same way as AddCollectionToDesktop, with unmatched layouts getting the Normal buttons.
		/// After the null check it returns true whether or not the chosen builder managed to add
		/// its buttons.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
		{
			if (w == null)
			{
				// A null window is the only case in which this method returns false.
				Log.ErrorDoesNotExist(null);
				return false;
			}
			bool flag = false;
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
			if (!flag)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				flag = true;
			}
			return flag;
		}

		/// <summary>
		/// Builds the full-size window with no title bar, hide button or extra button for the
		/// Normal layout (also the fallback), then adds its buttons and attaches this controller.
		/// It returns null only when AddWindow fails; a button failure is logged and the window is
		/// still returned.
		/// </summary>
		public Window AddMainWinWindowToCollectionNormal(Collection c)
		{
			_mainWinWindow = null;
			Window.CreateInfo info = new Window.CreateInfo();
			info.Type = Window.WindowType.Normal;
			info.X = 0f;
			info.Y = 0f;
			info.W = 640f;
			info.H = 480f;
			info.Moveable = Window.MoveableType.NotMoveable;
			info.HasHideButton = false;
			info.HasExtraButton = false;
			info.HasTitleBar = false;
			info.TitleTexbutId = "MWIN_TEXBUT_NONE";
			info.HideTexbutId = null;
			info.ExtraTexbutId = null;
			info.BackTexbutId = "MWIN_TEXBUT_NONE";
			info.TitleFontId = "MWIN_FONT_DEFAULT";
			info.TitleStr = null;
			info.HideButtonStr = null;
			info.ExtraButtonStr = null;
			info.TitleLangToken = null;
			info.HideButtonLangToken = null;
			info.ExtraButtonLangToken = null;
			// Sets the collection's layout to Desktop, replacing the Normal value
			// AddCollectionToDesktop copied in.
			c.SetScreenLayout(Program.Layout.Desktop);
			_mainWinWindow = c.AddWindow("MainWin", info);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}
			_mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 1f);
			_mainWinWindow.SetTitleTextScale(1f, 1f);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0f, 0f);
			// A button failure is only logged; the window is still kept, attached and returned.
			if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}
			// Attached after the buttons whether or not they were added.
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}

		/// <summary>
		/// Adds the four buttons to the first group of w. Each field is nulled first, and a failed
		/// AddButton clears flag but the remaining buttons are still attempted; the method logs and
		/// returns false if any failed. Layout: Bg spans x 101 to 539 (438 wide, centred in 640
		/// since (640 - 438) / 2 = 101) and y 200 to 255, and the row at y 215 to 237 sits inside
		/// it: text 108.6 to 381.6, choice 385 to 502, "?" 508 to 529.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowNormal(Window w)
		{
			_mainWinBgText = null;
			_mainWinAlwaysStartTextText = null;
			_mainWinAlwaysStartChoice = null;
			_mainWinAlwaysStartInfoButton = null;
			if (w == null)
			{
				Log.Error("No window");
				return false;
			}
			bool flag = true;
			_mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 101f, 200f, 438f, 55f);
			if (_mainWinBgText != null)
			{
				_mainWinBgText.SetFont("Main");
				_mainWinBgText.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinBgText.SetTextScale(1f, 1f);
				_mainWinBgText.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				flag = false;
			}
			// Right-aligned so the label ends next to the choice button that starts 3.4 units
			// later at x 385.
			_mainWinAlwaysStartTextText = w.GetFirstGroup().AddButton("AlwaysStartText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Always Start With Current Player", 108.6f, 215f, 273f, 22f);
			if (_mainWinAlwaysStartTextText != null)
			{
				_mainWinAlwaysStartTextText.SetFont("Main");
				_mainWinAlwaysStartTextText.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinAlwaysStartTextText.SetTextScale(1f, 1f);
				_mainWinAlwaysStartTextText.SetTextAlign(Font.TextAlign.Right);
				// The language token overrides the literal English text where a translation
				// exists.
				_mainWinAlwaysStartTextText.SetTextLanguageToken("Startup_AlwaysStartText");
			}
			else
			{
				flag = false;
			}
			_mainWinAlwaysStartChoice = w.GetFirstGroup().AddButton("AlwaysStart", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", " ", 385f, 215f, 117f, 22f);
			if (_mainWinAlwaysStartChoice != null)
			{
				_mainWinAlwaysStartChoice.SetFont("Main");
				_mainWinAlwaysStartChoice.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinAlwaysStartChoice.SetTextScale(1f, 1f);
				_mainWinAlwaysStartChoice.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				flag = false;
			}
			_mainWinAlwaysStartInfoButton = w.GetFirstGroup().AddButton("AlwaysStartInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 508f, 215f, 21f, 22f);
			if (_mainWinAlwaysStartInfoButton != null)
			{
				_mainWinAlwaysStartInfoButton.SetFont("Main");
				_mainWinAlwaysStartInfoButton.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinAlwaysStartInfoButton.SetTextScale(1f, 1f);
				_mainWinAlwaysStartInfoButton.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				flag = false;
			}
			if (!flag)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds the phone portrait window, 640 wide and 115 high starting at y 50, with a centred
		/// title bar and a "Back" hide button, both with language tokens, then adds its buttons and
		/// attaches this controller.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
		{
			_mainWinWindow = null;
			Window.CreateInfo info = new Window.CreateInfo();
			info.Type = Window.WindowType.Normal;
			info.X = 0f;
			info.Y = 50f;
			info.W = 640f;
			info.H = 115f;
			info.Moveable = Window.MoveableType.NotMoveable;
			info.HasHideButton = true;
			info.HasExtraButton = false;
			info.HasTitleBar = true;
			info.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
			info.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
			info.ExtraTexbutId = null;
			info.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
			info.TitleFontId = "Main";
			info.TitleStr = "Startup Options";
			info.HideButtonStr = "Back";
			info.ExtraButtonStr = null;
			info.TitleLangToken = "Options_StartupTitle";
			info.HideButtonLangToken = "Common_ButtonGoBack";
			info.ExtraButtonLangToken = null;
			c.SetScreenLayout(Program.Layout.PhonePortrait);
			_mainWinWindow = c.AddWindow("MainWin", info);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}
			_mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 0.7f);
			_mainWinWindow.SetTitleTextScale(1f, 1f);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
			_mainWinWindow.SetExtraSize(0f, 0f);
			if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}

		/// <summary>
		/// Phone portrait buttons, stacked in two rows: a full-width centred label (x 36.15 to
		/// 603.84, so about 36 units free on each side) above a choice button (x 180 to 460.78) and
		/// a "?" button (x 519.13 to 580.83), both 45 high at y 50, so they end at 95 inside the
		/// 115-high window. There is no background button in this layout.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
		{
			// _mainWinBgText is not touched here, so it keeps whatever an earlier builder stored.
			_mainWinAlwaysStartTextText = null;
			_mainWinAlwaysStartChoice = null;
			_mainWinAlwaysStartInfoButton = null;
			if (w == null)
			{
				Log.Error("No window");
				return false;
			}
			bool flag = true;
			_mainWinAlwaysStartTextText = w.GetFirstGroup().AddButton("AlwaysStartText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Always Start With Current Player", 36.15f, 20f, 567.69f, 20f);
			if (_mainWinAlwaysStartTextText != null)
			{
				_mainWinAlwaysStartTextText.SetFont("Main");
				_mainWinAlwaysStartTextText.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinAlwaysStartTextText.SetTextScale(1f, 1f);
				_mainWinAlwaysStartTextText.SetTextAlign(Font.TextAlign.Center);
				_mainWinAlwaysStartTextText.SetTextLanguageToken("Startup_AlwaysStartText");
			}
			else
			{
				flag = false;
			}
			_mainWinAlwaysStartChoice = w.GetFirstGroup().AddButton("AlwaysStart", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", " ", 180f, 50f, 280.78f, 45f);
			if (_mainWinAlwaysStartChoice != null)
			{
				_mainWinAlwaysStartChoice.UseStandardHeight(heightStandard: true);
				_mainWinAlwaysStartChoice.SetFont("Main");
				_mainWinAlwaysStartChoice.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinAlwaysStartChoice.SetTextScale(1f, 1f);
				_mainWinAlwaysStartChoice.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				flag = false;
			}
			_mainWinAlwaysStartInfoButton = w.GetFirstGroup().AddButton("AlwaysStartInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 519.13f, 50f, 61.7f, 45f);
			if (_mainWinAlwaysStartInfoButton != null)
			{
				_mainWinAlwaysStartInfoButton.UseStandardHeight(heightStandard: true);
				_mainWinAlwaysStartInfoButton.SetFont("Main");
				_mainWinAlwaysStartInfoButton.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinAlwaysStartInfoButton.SetTextScale(1f, 1f);
				_mainWinAlwaysStartInfoButton.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				flag = false;
			}
			if (!flag)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds the phone landscape window, which is the portrait one moved to y 55 and made 150
		/// high, with the same title, hide button and tokens.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
		{
			_mainWinWindow = null;
			Window.CreateInfo info = new Window.CreateInfo();
			info.Type = Window.WindowType.Normal;
			info.X = 0f;
			info.Y = 55f;
			info.W = 640f;
			info.H = 150f;
			info.Moveable = Window.MoveableType.NotMoveable;
			info.HasHideButton = true;
			info.HasExtraButton = false;
			info.HasTitleBar = true;
			info.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
			info.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
			info.ExtraTexbutId = null;
			info.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
			info.TitleFontId = "Main";
			info.TitleStr = "Startup Options";
			info.HideButtonStr = "Back";
			info.ExtraButtonStr = null;
			info.TitleLangToken = "Options_StartupTitle";
			info.HideButtonLangToken = "Common_ButtonGoBack";
			info.ExtraButtonLangToken = null;
			c.SetScreenLayout(Program.Layout.PhoneLandscape);
			_mainWinWindow = c.AddWindow("MainWin", info);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}
			_mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 0.7f);
			_mainWinWindow.SetTitleTextScale(1f, 1f);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
			_mainWinWindow.SetExtraSize(0f, 0f);
			if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}

		/// <summary>
		/// Phone landscape buttons: the portrait arrangement with taller rows. The label runs from
		/// y 25 to 60, and the choice and "?" buttons run from y 65 to 130, inside the 150-high
		/// window. As in portrait, there is no background button.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
		{
			_mainWinAlwaysStartTextText = null;
			_mainWinAlwaysStartChoice = null;
			_mainWinAlwaysStartInfoButton = null;
			if (w == null)
			{
				Log.Error("No window");
				return false;
			}
			bool flag = true;
			_mainWinAlwaysStartTextText = w.GetFirstGroup().AddButton("AlwaysStartText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Always Start With Current Player", 36.15f, 25f, 567.69f, 35f);
			if (_mainWinAlwaysStartTextText != null)
			{
				_mainWinAlwaysStartTextText.SetFont("Main");
				_mainWinAlwaysStartTextText.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinAlwaysStartTextText.SetTextScale(1f, 1f);
				_mainWinAlwaysStartTextText.SetTextAlign(Font.TextAlign.Center);
				_mainWinAlwaysStartTextText.SetTextLanguageToken("Startup_AlwaysStartText");
			}
			else
			{
				flag = false;
			}
			_mainWinAlwaysStartChoice = w.GetFirstGroup().AddButton("AlwaysStart", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", " ", 180f, 65f, 280.78f, 65f);
			if (_mainWinAlwaysStartChoice != null)
			{
				_mainWinAlwaysStartChoice.SetFont("Main");
				_mainWinAlwaysStartChoice.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinAlwaysStartChoice.SetTextScale(1f, 1f);
				_mainWinAlwaysStartChoice.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				flag = false;
			}
			_mainWinAlwaysStartInfoButton = w.GetFirstGroup().AddButton("AlwaysStartInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 519.13f, 65f, 61.7f, 65f);
			if (_mainWinAlwaysStartInfoButton != null)
			{
				_mainWinAlwaysStartInfoButton.SetFont("Main");
				_mainWinAlwaysStartInfoButton.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinAlwaysStartInfoButton.SetTextScale(1f, 1f);
				_mainWinAlwaysStartInfoButton.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				flag = false;
			}
			if (!flag)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds the tablet portrait window, which has the same 640 by 480 chrome-less settings as
		/// the Normal window, then sets the TabletPortrait layout and adds the tablet portrait
		/// buttons.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
		{
			_mainWinWindow = null;
			Window.CreateInfo info = new Window.CreateInfo();
			info.Type = Window.WindowType.Normal;
			info.X = 0f;
			info.Y = 0f;
			info.W = 640f;
			info.H = 480f;
			info.Moveable = Window.MoveableType.NotMoveable;
			info.HasHideButton = false;
			info.HasExtraButton = false;
			info.HasTitleBar = false;
			info.TitleTexbutId = "MWIN_TEXBUT_NONE";
			info.HideTexbutId = null;
			info.ExtraTexbutId = null;
			info.BackTexbutId = "MWIN_TEXBUT_NONE";
			info.TitleFontId = "MWIN_FONT_DEFAULT";
			info.TitleStr = null;
			info.HideButtonStr = null;
			info.ExtraButtonStr = null;
			info.TitleLangToken = null;
			info.HideButtonLangToken = null;
			info.ExtraButtonLangToken = null;
			c.SetScreenLayout(Program.Layout.TabletPortrait);
			_mainWinWindow = c.AddWindow("MainWin", info);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}
			_mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 1f);
			_mainWinWindow.SetTitleTextScale(1f, 1f);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0f, 0f);
			if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}

		/// <summary>
		/// Tablet portrait buttons: a background button from x 25 to 610 and y 30 to 85, with its
		/// text scaled 1.8 by 2.3 and full colour, behind one row at y 45 to 70 holding the label
		/// (30 to 365), the choice button (380 to 525.16) and the "?" button (555 to 594.56).
		/// Failure handling is the same as in the other builders.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
		{
			_mainWinBgText = null;
			_mainWinAlwaysStartTextText = null;
			_mainWinAlwaysStartChoice = null;
			_mainWinAlwaysStartInfoButton = null;
			if (w == null)
			{
				Log.Error("No window");
				return false;
			}
			bool flag = true;
			_mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 25f, 30f, 585f, 55f);
			if (_mainWinBgText != null)
			{
				_mainWinBgText.SetFont("Main");
				_mainWinBgText.SetTextColour(1f, 1f, 1f, 1f);
				_mainWinBgText.SetTextScale(1.8f, 2.3f);
				_mainWinBgText.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				flag = false;
			}
			_mainWinAlwaysStartTextText = w.GetFirstGroup().AddButton("AlwaysStartText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Always Start With Current Player", 30f, 45f, 335f, 25f);
			if (_mainWinAlwaysStartTextText != null)
			{
				_mainWinAlwaysStartTextText.SetFont("Main");
				_mainWinAlwaysStartTextText.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinAlwaysStartTextText.SetTextScale(1f, 1f);
				_mainWinAlwaysStartTextText.SetTextAlign(Font.TextAlign.Right);
				_mainWinAlwaysStartTextText.SetTextLanguageToken("Startup_AlwaysStartText");
			}
			else
			{
				flag = false;
			}
			_mainWinAlwaysStartChoice = w.GetFirstGroup().AddButton("AlwaysStart", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", " ", 380f, 45f, 145.16f, 25f);
			if (_mainWinAlwaysStartChoice != null)
			{
				_mainWinAlwaysStartChoice.SetFont("Main");
				_mainWinAlwaysStartChoice.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinAlwaysStartChoice.SetTextScale(1f, 1f);
				_mainWinAlwaysStartChoice.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				flag = false;
			}
			_mainWinAlwaysStartInfoButton = w.GetFirstGroup().AddButton("AlwaysStartInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 555f, 45f, 39.56f, 25f);
			if (_mainWinAlwaysStartInfoButton != null)
			{
				_mainWinAlwaysStartInfoButton.SetFont("Main");
				_mainWinAlwaysStartInfoButton.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinAlwaysStartInfoButton.SetTextScale(1f, 1f);
				_mainWinAlwaysStartInfoButton.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				flag = false;
			}
			if (!flag)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds the tablet landscape window with the same chrome-less 640 by 480 settings as the
		/// Normal window, then sets the TabletLandscape layout and adds the tablet landscape
		/// buttons.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
		{
			_mainWinWindow = null;
			Window.CreateInfo info = new Window.CreateInfo();
			info.Type = Window.WindowType.Normal;
			info.X = 0f;
			info.Y = 0f;
			info.W = 640f;
			info.H = 480f;
			info.Moveable = Window.MoveableType.NotMoveable;
			info.HasHideButton = false;
			info.HasExtraButton = false;
			info.HasTitleBar = false;
			info.TitleTexbutId = "MWIN_TEXBUT_NONE";
			info.HideTexbutId = null;
			info.ExtraTexbutId = null;
			info.BackTexbutId = "MWIN_TEXBUT_NONE";
			info.TitleFontId = "MWIN_FONT_DEFAULT";
			info.TitleStr = null;
			info.HideButtonStr = null;
			info.ExtraButtonStr = null;
			info.TitleLangToken = null;
			info.HideButtonLangToken = null;
			info.ExtraButtonLangToken = null;
			c.SetScreenLayout(Program.Layout.TabletLandscape);
			_mainWinWindow = c.AddWindow("MainWin", info);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}
			_mainWinWindow.SetTitleTextColour(-0.004222604f, -8.243001E+26f, -5.001349E-09f, -5580.292f);
			_mainWinWindow.SetTitleTextScale(7.5747E-26f, 3.245839E+13f);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
			_mainWinWindow.SetExtraSize(0f, 0f);
			if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}

		/// <summary>
		/// Tablet landscape buttons: a background button centred at x 55 to 585 ((640 - 530) / 2 =
		/// 55) and y 35 to 100, behind one row at y 50 to 85 holding the label (65 to 355), the
		/// choice button (365 to 510.16) and the "?" button (535 to 570). These three also request
		/// the standard height.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
		{
			_mainWinBgText = null;
			_mainWinAlwaysStartTextText = null;
			_mainWinAlwaysStartChoice = null;
			_mainWinAlwaysStartInfoButton = null;
			if (w == null)
			{
				Log.Error("No window");
				return false;
			}
			bool flag = true;
			_mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 55f, 35f, 530f, 65f);
			if (_mainWinBgText != null)
			{
				_mainWinBgText.SetFont("Main");
				_mainWinBgText.SetTextColour(1f, 1f, 1f, 1f);
				_mainWinBgText.SetTextScale(1.8f, 2.3f);
				_mainWinBgText.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				flag = false;
			}
			_mainWinAlwaysStartTextText = w.GetFirstGroup().AddButton("AlwaysStartText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Always Start With Current Player", 65f, 50f, 290f, 35f);
			if (_mainWinAlwaysStartTextText != null)
			{
				_mainWinAlwaysStartTextText.UseStandardHeight(heightStandard: true);
				_mainWinAlwaysStartTextText.SetFont("Main");
				_mainWinAlwaysStartTextText.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinAlwaysStartTextText.SetTextScale(1f, 1f);
				_mainWinAlwaysStartTextText.SetTextAlign(Font.TextAlign.Right);
				_mainWinAlwaysStartTextText.SetTextLanguageToken("Startup_AlwaysStartText");
			}
			else
			{
				flag = false;
			}
			_mainWinAlwaysStartChoice = w.GetFirstGroup().AddButton("AlwaysStart", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", " ", 365f, 50f, 145.16f, 35f);
			if (_mainWinAlwaysStartChoice != null)
			{
				_mainWinAlwaysStartChoice.UseStandardHeight(heightStandard: true);
				_mainWinAlwaysStartChoice.SetFont("Main");
				_mainWinAlwaysStartChoice.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinAlwaysStartChoice.SetTextScale(1f, 1f);
				_mainWinAlwaysStartChoice.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				flag = false;
			}
			_mainWinAlwaysStartInfoButton = w.GetFirstGroup().AddButton("AlwaysStartInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 535f, 50f, 35f, 35f);
			if (_mainWinAlwaysStartInfoButton != null)
			{
				_mainWinAlwaysStartInfoButton.UseStandardHeight(heightStandard: true);
				_mainWinAlwaysStartInfoButton.SetFont("Main");
				_mainWinAlwaysStartInfoButton.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinAlwaysStartInfoButton.SetTextScale(1f, 1f);
				_mainWinAlwaysStartInfoButton.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				flag = false;
			}
			if (!flag)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Drops every widget and collection reference so the builders start from null; _program
		/// and the inherited MWin and Screens bindings are left in place.
		/// </summary>
		public override void RemoveVars()
		{
			_collection = null;
			_mainWinWindow = null;
			_mainWinBgText = null;
			_mainWinAlwaysStartTextText = null;
			_mainWinAlwaysStartChoice = null;
			_mainWinAlwaysStartInfoButton = null;
		}
	}
}

/*
 * Builds the "DeckGenRanks" GUI collection: a fixed 640x480 main window holding a side panel, a
 * ranks label, two choice buttons, scrollbars for rank position, size and fade, and a transparency
 * choice. The constructors or AddToScreens bind the controller to a Screens object and its MWin.
 * CreateCollection then gets a collection from the desktop, AddMainWinWindowToCollectionNormal
 * adds the window, and AddMainWinWindowButtonsToWindowNormal fills it with widgets whose
 * references are kept in public fields. RemoveVars and the start of each builder reset those
 * fields to null, so a field left null means that widget was not created. The tick, render, start
 * and button callbacks do no work here.
 */
using System;
using Engine;
using Engine.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BrasaRix.Cards.GUI
{
	public class DeckGenRanksCollectionController : CollectionController
	{
		/// <summary>
		/// Taken from the bound MWin. It stays null when the controller is built without screens
		/// and the base class sets no MWin.
		/// </summary>
		public Program _program;
		/// <summary>
		/// Set only after AddCollectionToDesktop succeeds. It is reset to null at the start of each
		/// call, so a failed build leaves it null.
		/// </summary>
		public Collection _collection;
		public Window _mainWinWindow;
		/// <summary>
		/// The widget references from here down are filled by AddMainWinWindowButtonsToWindowNormal
		/// and are null whenever that widget could not be created.
		/// </summary>
		public Button _mainWinSysRanksPanel;
		public Button _mainWinRanksTextText;
		public Button _mainWinRanksChoice;
		public Button _mainWinRanksOnChoice;
		public HorzScrollbar _mainWinRankAlphaHScrollbar;
		public Button _mainWinRankTransChoice;
		public Button _mainWinRankTransTextText;
		public HorzScrollbar _mainWinRankXHScrollbar;
		public HorzScrollbar _mainWinRankYHScrollbar;
		public HorzScrollbar _mainWinRankWHScrollbar;
		public HorzScrollbar _mainWinRankHHScrollbar;

		/// <summary>
		/// Clears all widget fields before binding, then takes _program from whatever MWin the base
		/// constructor or SetScreensVar left in _mwin.
		/// </summary>
		public DeckGenRanksCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
		{
			_program = null;
			RemoveVars();
			if (screens != null)
			{
				// SetScreensVar overwrites _mwin with the screens' own MWin, so that MWin wins
				// over the mwin argument.
				SetScreensVar(screens);
			}
			if (_mwin != null)
			{
				_program = _mwin._program;
			}
		}

		/// <summary>
		/// Runs the same steps as the other constructor. Without an mwin argument, _program is set
		/// only if screens is given or the base constructor supplies an MWin.
		/// </summary>
		public DeckGenRanksCollectionController(Screens screens) : base(screens)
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
		/// Binds the controller to screens and to the screens' MWin. The assert checks both before
		/// _mwin._program is read, so callers must pass a screens object that already has an MWin.
		/// </summary>
		public void SetScreensVar(Screens screens)
		{
			Log.Assert(((screens != null) && (screens.GetMWin() != null)), "");
			SetScreens(screens);
			_mwin = screens.GetMWin();
			_program = _mwin._program;
		}

		/// <summary>
		/// Binding happens before registration, so the controller already knows its MWin and
		/// program when Screens stores it under screenId. The result is whatever AddScreen reports.
		/// </summary>
		public bool AddToScreens(Screens screens, FourCharId screenId)
		{
			Log.Assert((screens != null), "");
			SetScreensVar(screens);
			return screens.AddScreen(screenId, this);
		}

		public override void StartingCB(object extraData)
		{
		}

		public override void TickCB()
		{
		}

		public override void RenderCB(RenderStage renderStage)
		{
		}

		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			return false;
		}

		/// <summary>
		/// Builds into the MWin's default desktop and returns true only when AddCollectionToDesktop
		/// returns a collection.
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
		/// Returns null on failure and sets _collection only on success. The collection is still
		/// returned when the main window could not be added, because that failure is only logged
		/// inside AddMainWinWindowToCollectionNormal.
		/// </summary>
		public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
		{
			_collection = null;
			if (mwinp == null)
			{
				Log.Error("No mwinp");
				return null;
			}
			Desktop desk;
			// A passed desktop takes priority, and the MWin's default desktop is the fallback.
			if (desktop != null)
			{
				desk = desktop;
			}
			else
			{
				desk = mwinp.GetDesktop();
				if (desk == null)
				{
					Log.Error("Could not get default desktop");
					return null;
				}
			}
			Collection c = desk.AddCollection("DeckGenRanks");
			if (c != null)
			{
				bool found = false;
				c.SetScreenLayout(mwinp.GetScreenLayout());
				// The Desktop branch and the fallback add the same Normal window, so every layout
				// ends with one main window. The layout value only reaches the collection through
				// SetScreenLayout.
				if (mwinp.GetScreenLayout() == Program.Layout.Desktop)
				{
					AddMainWinWindowToCollectionNormal(c);
					found = true;
				}
				if (!found)
				{
					AddMainWinWindowToCollectionNormal(c);
					found = true;
				}
			}
			else
			{
				Log.Error("Could not create collection 'DeckGenRanks'");
				return null;
			}
			_collection = c;
			return c;
		}

		/// <summary>
		/// Returns false only for a null window. For any other window it returns true, even if the
		/// Normal builder reported that some buttons could not be added.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
		{
			if (w == null)
			{
				Log.ErrorDoesNotExist();
				return false;
			}
			bool found = false;
			if (layout == Program.Layout.Desktop)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				found = true;
			}
			if (!found)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				found = true;
			}
			return found;
		}

		/// <summary>
		/// The window is a fixed 640 by 480 at the origin, has no title bar, hide or extra button,
		/// and cannot be moved. The widget coordinates below are laid out to fit inside it.
		/// </summary>
		public Window AddMainWinWindowToCollectionNormal(Collection c)
		{
			_mainWinWindow = null;
			Window.CreateInfo crinfo = new Window.CreateInfo
			{
				Type = Window.WindowType.Normal,
				X = (0f),
				Y = (0f),
				W = (640f),
				H = (480f),
				Moveable = Window.MoveableType.NotMoveable,
				HasHideButton = false,
				HasExtraButton = false,
				HasTitleBar = false,
				TitleTexbutId = "MWIN_TEXBUT_NONE",
				HideTexbutId = null,
				ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_NONE",
				TitleFontId = "MWIN_FONT_DEFAULT",
				TitleStr = null,
				HideButtonStr = null,
				ExtraButtonStr = null,
				TitleLangToken = null,
				HideButtonLangToken = null,
				ExtraButtonLangToken = null
			};
			// Sets the collection's layout to Desktop here, replacing the layout
			// AddCollectionToDesktop copied from the MWin.
			c.SetScreenLayout(Program.Layout.Desktop);
			_mainWinWindow = c.AddWindow("MainWin", crinfo);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}
			_mainWinWindow.SetTitleTextColour((1f), (1f), (1f), (1f));
			_mainWinWindow.SetTitleTextScale((1f), (1f));
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize((0f), (0f));
			// A partial widget set is logged but does not stop the build: the window is still
			// bound to this controller and returned.
			if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}

		/// <summary>
		/// Nulls every widget field first, then adds each widget to the window's first group with a
		/// position and size in window units. For example, the side panel spans x 524 to 633 (524 +
		/// 109) and y 80 to 435 (80 + 355), inside the 640 by 480 window.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowNormal(Window w)
		{
			_mainWinSysRanksPanel = null;
			_mainWinRanksTextText = null;
			_mainWinRanksChoice = null;
			_mainWinRanksOnChoice = null;
			_mainWinRankAlphaHScrollbar = null;
			_mainWinRankTransChoice = null;
			_mainWinRankTransTextText = null;
			_mainWinRankXHScrollbar = null;
			_mainWinRankYHScrollbar = null;
			_mainWinRankWHScrollbar = null;
			_mainWinRankHHScrollbar = null;
			if (w == null)
			{
				Log.Error("No window");
				return false;
			}
			// Stays true only if every widget is created. A failure does not stop the remaining
			// widgets from being added.
			bool success = true;
			_mainWinSysRanksPanel = w.GetFirstGroup().AddButton("SysRanks", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", (524f), (80f), (109f), (355f));
			if (_mainWinSysRanksPanel != null)
			{
				_mainWinSysRanksPanel.SetFont("Main");
				_mainWinSysRanksPanel.SetTextColour((1f), (1f), (1f), (0.7f));
				_mainWinSysRanksPanel.SetTextScale((1f), (1f));
				_mainWinSysRanksPanel.SetTextAlign(Font.TextAlign.Left);
			}
			else
			{
				success = false;
			}

			_mainWinRanksTextText = w.GetFirstGroup().AddButton("RanksText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Ranks", (15.41f), (80.07f), (114f), (19f));
			if (_mainWinRanksTextText != null)
			{
				_mainWinRanksTextText.SetFont("Main");
				_mainWinRanksTextText.SetTextColour((1f), (1f), (1f), (0.7f));
				_mainWinRanksTextText.SetTextScale((1f), (1f));
				_mainWinRanksTextText.SetTextAlign(Font.TextAlign.Right);
				_mainWinRanksTextText.SetTextLanguageToken("DeckGen_RanksText");
			}
			else
			{
				success = false;
			}

			// The choice starts at 132.41, just right of the label that ends at 129.41 (15.41 +
			// 114). It ends at 516.41, left of the panel at 524.
			_mainWinRanksChoice = w.GetFirstGroup().AddButton("Ranks", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", (132.41f), (80.07f), (384f), (19f));
			if (_mainWinRanksChoice != null)
			{
				_mainWinRanksChoice.SetFont("Main");
				_mainWinRanksChoice.SetTextColour((1f), (1f), (1f), (0.7f));
				_mainWinRanksChoice.SetTextScale((1f), (1f));
				_mainWinRanksChoice.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				success = false;
			}

			_mainWinRanksOnChoice = w.GetFirstGroup().AddButton("RanksOn", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", (132f), (111f), (384f), (20f));
			if (_mainWinRanksOnChoice != null)
			{
				_mainWinRanksOnChoice.UseStandardHeight(true);
				_mainWinRanksOnChoice.SetFont("Main");
				_mainWinRanksOnChoice.SetTextColour((1f), (1f), (1f), (0.7f));
				_mainWinRanksOnChoice.SetTextScale((1f), (1f));
				_mainWinRanksOnChoice.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				success = false;
			}

			// The fade scrollbar, the transparency label and the transparency choice share row y
			// 232. The scrollbar spans 132 to 297, the label 302 to 416.51, and the choice 417.76
			// to 517.
			_mainWinRankAlphaHScrollbar = w.GetFirstGroup().AddHorzScrollbar("RankAlpha", "MWIN_TEXBUT_DEFAULT", "Extra Fade", (132f), (232f), (165f), (20f));
			if (_mainWinRankAlphaHScrollbar != null)
			{
				_mainWinRankAlphaHScrollbar.UseStandardHeight(true);
				_mainWinRankAlphaHScrollbar.SetFont("Main");
				_mainWinRankAlphaHScrollbar.SetTextColour((1f), (1f), (1f), (0.7f));
				_mainWinRankAlphaHScrollbar.SetTextScale((1f), (1f));
				_mainWinRankAlphaHScrollbar.SetTextAlign(Font.TextAlign.Center);
				_mainWinRankAlphaHScrollbar.SetTextLanguageToken("DeckGenCourts_CourtAlpha");
			}
			else
			{
				success = false;
			}

			_mainWinRankTransChoice = w.GetFirstGroup().AddButton("RankTrans", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", (417.76f), (232f), (99.24f), (20f));
			if (_mainWinRankTransChoice != null)
			{
				_mainWinRankTransChoice.UseStandardHeight(true);
				_mainWinRankTransChoice.SetFont("Main");
				_mainWinRankTransChoice.SetTextColour((1f), (1f), (1f), (0.7f));
				_mainWinRankTransChoice.SetTextScale((1f), (1f));
				_mainWinRankTransChoice.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				success = false;
			}

			_mainWinRankTransTextText = w.GetFirstGroup().AddButton("RankTransText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Transparent Part:", (302f), (232f), (114.51f), (20f));
			if (_mainWinRankTransTextText != null)
			{
				_mainWinRankTransTextText.UseStandardHeight(true);
				_mainWinRankTransTextText.SetFont("Main");
				_mainWinRankTransTextText.SetTextColour((1f), (1f), (1f), (0.7f));
				_mainWinRankTransTextText.SetTextScale((1f), (1f));
				_mainWinRankTransTextText.SetTextAlign(Font.TextAlign.Right);
				_mainWinRankTransTextText.SetTextLanguageToken("DeckGenRanks_RankTransText");
			}
			else
			{
				success = false;
			}

			// The X, Y, width and height scrollbars are stacked about 23.33 units apart, at y 139,
			// 162.33, 185.67 and 209.
			_mainWinRankXHScrollbar = w.GetFirstGroup().AddHorzScrollbar("RankX", "MWIN_TEXBUT_DEFAULT", "Rank X Pos", (132f), (139f), (384f), (20f));
			if (_mainWinRankXHScrollbar != null)
			{
				_mainWinRankXHScrollbar.UseStandardHeight(true);
				_mainWinRankXHScrollbar.SetFont("Main");
				_mainWinRankXHScrollbar.SetTextColour((1f), (1f), (1f), (0.7f));
				_mainWinRankXHScrollbar.SetTextScale((1f), (1f));
				_mainWinRankXHScrollbar.SetTextAlign(Font.TextAlign.Center);
				_mainWinRankXHScrollbar.SetTextLanguageToken("DeckGen_RankX");
			}
			else
			{
				success = false;
			}

			_mainWinRankYHScrollbar = w.GetFirstGroup().AddHorzScrollbar("RankY", "MWIN_TEXBUT_DEFAULT", "Rank Y Pos", (132f), (162.33f), (384f), (20f));
			if (_mainWinRankYHScrollbar != null)
			{
				_mainWinRankYHScrollbar.UseStandardHeight(true);
				_mainWinRankYHScrollbar.SetFont("Main");
				_mainWinRankYHScrollbar.SetTextColour((1f), (1f), (1f), (0.7f));
				_mainWinRankYHScrollbar.SetTextScale((1f), (1f));
				_mainWinRankYHScrollbar.SetTextAlign(Font.TextAlign.Center);
				_mainWinRankYHScrollbar.SetTextLanguageToken("DeckGen_RankY");
			}
			else
			{
				success = false;
			}

			_mainWinRankWHScrollbar = w.GetFirstGroup().AddHorzScrollbar("RankW", "MWIN_TEXBUT_DEFAULT", "Rank Width", (132f), (185.67f), (384f), (20f));
			if (_mainWinRankWHScrollbar != null)
			{
				_mainWinRankWHScrollbar.UseStandardHeight(true);
				_mainWinRankWHScrollbar.SetFont("Main");
				_mainWinRankWHScrollbar.SetTextColour((1f), (1f), (1f), (0.7f));
				_mainWinRankWHScrollbar.SetTextScale((1f), (1f));
				_mainWinRankWHScrollbar.SetTextAlign(Font.TextAlign.Center);
				_mainWinRankWHScrollbar.SetTextLanguageToken("DeckGen_RankW");
			}
			else
			{
				success = false;
			}

			_mainWinRankHHScrollbar = w.GetFirstGroup().AddHorzScrollbar("RankH", "MWIN_TEXBUT_DEFAULT", "Rank Height", (132f), (209f), (384f), (20f));
			if (_mainWinRankHHScrollbar != null)
			{
				_mainWinRankHHScrollbar.UseStandardHeight(true);
				_mainWinRankHHScrollbar.SetFont("Main");
				_mainWinRankHHScrollbar.SetTextColour((1f), (1f), (1f), (0.7f));
				_mainWinRankHHScrollbar.SetTextScale((1f), (1f));
				_mainWinRankHHScrollbar.SetTextAlign(Font.TextAlign.Center);
				_mainWinRankHHScrollbar.SetTextLanguageToken("DeckGen_RankH");
			}
			else
			{
				success = false;
			}

			// Failure is reported once, after every widget has been tried. The widgets that were
			// created stay in place with their fields set.
			if (!success)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Called by both constructors. Any widget field added to this class must also be cleared
		/// here and at the start of AddMainWinWindowButtonsToWindowNormal.
		/// </summary>
		public override void RemoveVars()
		{
			_collection = null;
			_mainWinWindow = null;
			_mainWinSysRanksPanel = null;
			_mainWinRanksTextText = null;
			_mainWinRanksChoice = null;
			_mainWinRanksOnChoice = null;
			_mainWinRankAlphaHScrollbar = null;
			_mainWinRankTransChoice = null;
			_mainWinRankTransTextText = null;
			_mainWinRankXHScrollbar = null;
			_mainWinRankYHScrollbar = null;
			_mainWinRankWHScrollbar = null;
			_mainWinRankHHScrollbar = null;
		}
	}
}

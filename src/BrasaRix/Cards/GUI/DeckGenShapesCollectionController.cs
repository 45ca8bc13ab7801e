/*
 * Builds the "DeckGenShapes" GUI collection: one fixed 640x480 main window with a shape label, a
 * shape choice button and a side panel. The constructors or AddToScreens bind the controller to a
 * Screens object and its MWin. CreateCollection then gets a collection from the desktop,
 * AddMainWinWindowToCollectionNormal adds the window, and AddMainWinWindowButtonsToWindowNormal
 * adds the three widgets and keeps their references in fields. RemoveVars and the button builder
 * clear those fields first, so a field left null means that widget was not created. The per-frame,
 * start and button callbacks do no work.
 */
using System;
using Engine;
using Engine.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BrasaRix.Cards.GUI
{
	public class DeckGenShapesCollectionController : CollectionController
	{
		public Program _program;
		/// <summary>
		/// Set only when AddCollectionToDesktop succeeds, and null after a failed build.
		/// </summary>
		public Collection _collection;
		public Window _mainWinWindow;
		public Button _mainWinShapeTextText;
		public Button _mainWinShapeChoice;
		public Button _mainWinSysShapePanel;

		/// <summary>
		/// Clears the fields, then binds to screens. SetScreensVar replaces _mwin with the screens'
		/// MWin, so when screens is given _program comes from that MWin.
		/// </summary>
		public DeckGenShapesCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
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

		public DeckGenShapesCollectionController(Screens screens) : base(screens)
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
		/// The assert requires a screens object with an MWin before _mwin._program is read.
		/// </summary>
		public void SetScreensVar(Screens screens)
		{
			Log.Assert(((screens != null) && (screens.GetMWin() != null)), "");
			SetScreens(screens);
			_mwin = screens.GetMWin();
			_program = _mwin._program;
		}

		/// <summary>
		/// Binds before registering under screenId and returns AddScreen's result.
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
		/// Returns true only when a collection was added to the MWin's default desktop.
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
		/// A given desktop is used over the MWin's default. The collection is returned even if its
		/// window failed, since that failure is only logged.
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
			Collection c = desk.AddCollection("DeckGenShapes");
			if (c != null)
			{
				bool found = false;
				c.SetScreenLayout(mwinp.GetScreenLayout());
				// Both branches add the same Normal window, so every layout gets the same content.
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
				Log.Error("Could not create collection 'DeckGenShapes'");
				return null;
			}
			_collection = c;
			return c;
		}

		/// <summary>
		/// Returns true for any non-null window, whether or not all the widgets were created.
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
			// Forces the Desktop layout, replacing the one copied from the MWin.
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
			// Missing widgets are logged, but the window is still bound to this controller and
			// returned.
			if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}

		/// <summary>
		/// The label spans x 15 to 129 and the choice x 132 to 516, both on row y 80. The panel
		/// spans x 524 to 633 and y 80 to 435, inside the 640 by 480 window. All three widgets are
		/// attempted even if an earlier one fails.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowNormal(Window w)
		{
			_mainWinShapeTextText = null;
			_mainWinShapeChoice = null;
			_mainWinSysShapePanel = null;
			if (w == null)
			{
				Log.Error("No window");
				return false;
			}
			bool success = true;
			_mainWinShapeTextText = w.GetFirstGroup().AddButton("ShapeText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Shape", (15f), (80f), (114f), (19f));
			if (_mainWinShapeTextText != null)
			{
				_mainWinShapeTextText.SetFont("Main");
				_mainWinShapeTextText.SetTextColour((1f), (1f), (1f), (0.7f));
				_mainWinShapeTextText.SetTextScale((1f), (1f));
				_mainWinShapeTextText.SetTextAlign(Font.TextAlign.Right);
				_mainWinShapeTextText.SetTextLanguageToken("DeckGen_ShapeText");
			}
			else
			{
				success = false;
			}

			_mainWinShapeChoice = w.GetFirstGroup().AddButton("Shape", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", (132f), (80f), (384f), (19f));
			if (_mainWinShapeChoice != null)
			{
				_mainWinShapeChoice.SetFont("Main");
				_mainWinShapeChoice.SetTextColour((1f), (1f), (1f), (0.7f));
				_mainWinShapeChoice.SetTextScale((1f), (1f));
				_mainWinShapeChoice.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				success = false;
			}

			_mainWinSysShapePanel = w.GetFirstGroup().AddButton("SysShape", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", (524f), (80f), (109f), (355f));
			if (_mainWinSysShapePanel != null)
			{
				_mainWinSysShapePanel.SetFont("Main");
				_mainWinSysShapePanel.SetTextColour((1f), (1f), (1f), (0.7f));
				_mainWinSysShapePanel.SetTextScale((1f), (1f));
				_mainWinSysShapePanel.SetTextAlign(Font.TextAlign.Left);
			}
			else
			{
				success = false;
			}

			if (!success)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Any new widget field must also be cleared here and at the start of
		/// AddMainWinWindowButtonsToWindowNormal.
		/// </summary>
		public override void RemoveVars()
		{
			_collection = null;
			_mainWinWindow = null;
			_mainWinShapeTextText = null;
			_mainWinShapeChoice = null;
			_mainWinSysShapePanel = null;
		}
	}
}

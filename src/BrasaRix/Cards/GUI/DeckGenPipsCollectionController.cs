/***************************************************************************/
/***************************************************************************/
using System;

using Engine;
using Engine.GUI;

namespace BrasaRix.Cards.GUI
{
	/***************************************************************************/
	/***************************************************************************/
	public class DeckGenPipsCollectionController : CollectionController
	{
		/***************************************************************************/
		// This is for convenience
		/***************************************************************************/
		public Program _program;

		/***************************************************************************/
		// Collection
		/***************************************************************************/
		public Collection _collection;

		/***************************************************************************/
		/***************************************************************************/
		public Window _mainWinWindow;

		/***************************************************************************/
		/***************************************************************************/
		public Button _mainWinMainPipsTypeChoice;

		/***************************************************************************/
		/***************************************************************************/
		public Button _mainWinMainPipsTextText;

		/***************************************************************************/
		/***************************************************************************/
		public HorzScrollbar _mainWinMainPipWHScrollbar;

		/***************************************************************************/
		/***************************************************************************/
		public HorzScrollbar _mainWinMainPipHHScrollbar;

		/***************************************************************************/
		/***************************************************************************/
		public HorzScrollbar _mainWinMainPipsWHScrollbar;

		/***************************************************************************/
		/***************************************************************************/
		public HorzScrollbar _mainWinMainPipsHHScrollbar;

		/***************************************************************************/
		/***************************************************************************/
		public HorzScrollbar _mainWinMainPipsXHScrollbar;

		/***************************************************************************/
		/***************************************************************************/
		public HorzScrollbar _mainWinMainPipsYHScrollbar;

		/***************************************************************************/
		/***************************************************************************/
		public Button _mainWinSidePipsTypeChoice;

		/***************************************************************************/
		/***************************************************************************/
		public HorzScrollbar _mainWinSidePipsXHScrollbar;

		/***************************************************************************/
		/***************************************************************************/
		public HorzScrollbar _mainWinSidePipsYHScrollbar;

		/***************************************************************************/
		/***************************************************************************/
		public HorzScrollbar _mainWinSidePipsWHScrollbar;

		/***************************************************************************/
		/***************************************************************************/
		public HorzScrollbar _mainWinSidePipsHHScrollbar;

		/***************************************************************************/
		/***************************************************************************/
		public DeckGenPipsCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
		{
			// The controller starts with no program and, through RemoveVars, with every
			// collection, window and widget reference cleared. The program reference is filled in
			// afterwards, so the clearing cannot wipe it.
			_program = null;
			RemoveVars();
			// With a Screens object, SetScreensVar binds the controller and takes both _mwin and
			// _program from that object's MWin.
			if (screens != null)
			{
				SetScreensVar(screens);
			}
			// This branch covers the case where no screens were given. _program is then read from
			// _mwin if _mwin is already set, and otherwise stays null. After SetScreensVar has
			// run, this assignment writes the same value again.
			if (_mwin != null)
			{
				_program = _mwin._program;
			}
		}

		/***************************************************************************/
		/***************************************************************************/
		public DeckGenPipsCollectionController(Screens screens) : base(screens)
		{
			// Same sequence as the other constructor: clear the program and all widget references,
			// bind to screens when given, then take the program from _mwin if it is set.
			_program = null;
			RemoveVars();
			// A null screens skips binding, so _mwin and _program depend only on what the base
			// constructor left in _mwin.
			if (screens != null)
			{
				SetScreensVar(screens);
			}
			if (_mwin != null)
			{
				_program = _mwin._program;
			}
		}

		/***************************************************************************/
		/***************************************************************************/
		public void SetScreensVar(Screens screens)
		{
			// Precondition: screens and the MWin it returns must both exist. The order matters:
			// SetScreens binds the controller first, then _mwin is taken from screens, and only
			// then can _program be read through it. Whatever _mwin held before is replaced.
			Log.Assert(((screens != null) && (screens.GetMWin() != null)), "");
			SetScreens(screens);
			_mwin = screens.GetMWin();
			_program = _mwin._program;
		}

		/***************************************************************************/
		/***************************************************************************/
		public bool AddToScreens(Screens screens, FourCharId screenId)
		{
			// The controller is bound to screens before it is registered, so it already has _mwin
			// and _program even when AddScreen fails. The result is whatever AddScreen returns for
			// screenId.
			Log.Assert((screens != null), "");
			SetScreensVar(screens);
			return screens.AddScreen(screenId, this);
		}

		/***************************************************************************/
		/***************************************************************************/
		public override void StartingCB(object extraData)
		{
		}

		/***************************************************************************/
		/***************************************************************************/
		public override void TickCB()
		{
		}

		/***************************************************************************/
		/***************************************************************************/
		public override void RenderCB(RenderStage renderStage)
		{
		}

		/***************************************************************************/
		/***************************************************************************/
		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			// Returns false for every button and callback info. Nothing in this controller reacts
			// to the widgets it builds.
			return false;
		}

		/***************************************************************************/
		/***************************************************************************/
		public override bool CreateCollection(MWin mwinp)
		{
			// Builds the collection on mwinp's own desktop. It succeeds only if a collection comes
			// back. If GetDesktop returns null, AddCollectionToDesktop tries the same desktop
			// lookup itself and fails with its own error.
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

		/***************************************************************************/
		/***************************************************************************/
		public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
		{
			// The field is cleared first, so every early return leaves _collection null instead of
			// pointing at an earlier collection.
			_collection = null;
			if (mwinp == null)
			{
				Log.Error("No mwinp");
				return null;
			}
			Desktop desktop2;
			// An explicit desktop wins. Otherwise the window's default desktop is used, and if
			// there is none the method returns null.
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

			// The collection is created under the fixed name "DeckGenPips" on the chosen desktop.
			Collection collection = desktop2.AddCollection("DeckGenPips");
			if (collection != null)
			{
				bool flag = false;
				// The collection first takes mwinp's layout. The window builder then sets the
				// collection's layout to Desktop, and that is the value it ends with.
				collection.SetScreenLayout(mwinp.GetScreenLayout());
				// Every layout gets the same Normal window. For example, a Desktop layout leaves
				// flag false at this test, so the next branch makes the Normal call instead.
				// Exactly one window is built either way.
				if (mwinp.GetScreenLayout() == Program.Layout.Normal)
				{
					// The window builder's result is not checked, so the collection is still
					// returned and stored even if the window or its widgets could not be added.
					AddMainWinWindowToCollectionNormal(collection);
					flag = true;
				}
				if (!flag)
				{
					AddMainWinWindowToCollectionNormal(collection);
					flag = true;
				}
			}
			else
			{
				Log.Error("Could not create collection 'DeckGenPips'");
				return null;
			}
			// _collection is set only on this success path.
			_collection = collection;
			return collection;
		}

		/***************************************************************************/
		/***************************************************************************/
		public bool AddMainWinWindowButtonsToWindowForLayout(Engine.Program.Layout layout, Window w)
		{
			// Returns false only when w is null. For any other window it returns true whatever the
			// button builder reports, and every layout value uses the Normal buttons.
			if (w == null)
			{
				Log.ErrorDoesNotExist();
				return false;
			}
			bool flag = false;
			if (layout == Program.Layout.Normal)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				flag = true;
			}
			if (!flag)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
			}
			return true;
		}


		/***************************************************************************/
		/***************************************************************************/
		public Window AddMainWinWindowToCollectionNormal(Collection c)
		{
			// Cleared first so a failed AddWindow leaves _mainWinWindow null.
			_mainWinWindow = null;
			// A fixed 640 by 480 window at the origin. It cannot be moved and has no title bar,
			// hide button or extra button. All widget coordinates below are placed inside this
			// area.
			Window.CreateInfo createInfo = new Window.CreateInfo
			{
				Type = Window.WindowType.Normal,
				X = 0.0f,
				Y = 0.0f,
				W = 640.0f,
				H = 480.0f,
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
				ExtraButtonLangToken = null,
			};
			// Sets the collection to the Desktop layout before the window is added, overriding the
			// layout copied from the MWin.
			c.SetScreenLayout(Program.Layout.Desktop);
			_mainWinWindow = c.AddWindow("MainWin", in createInfo);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}
			// Title text colour, scale and alignment are set even though the window was created
			// without a title bar.
			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0.0f, 0.0f);
			// A failure while adding widgets is only logged. The window is still returned, keeping
			// whichever widgets were added.
			if (AddMainWinWindowButtonsToWindowNormal(_mainWinWindow) == false)
			{
				Log.Error("Could not add buttons to window");
			}
#pragma warning disable CS0618
			_mainWinWindow.SetController(this);
#pragma warning restore CS0618
			return _mainWinWindow;
		}


		/***************************************************************************/
		/***************************************************************************/
		public bool AddMainWinWindowButtonsToWindowNormal(Window w)
		{
			// All thirteen widget fields are reset before anything else, so after a null window or
			// a failed add they hold only what this call created.
			_mainWinMainPipsTypeChoice = null;
			_mainWinMainPipsTextText = null;
			_mainWinMainPipWHScrollbar = null;
			_mainWinMainPipHHScrollbar = null;
			_mainWinMainPipsWHScrollbar = null;
			_mainWinMainPipsHHScrollbar = null;
			_mainWinMainPipsXHScrollbar = null;
			_mainWinMainPipsYHScrollbar = null;
			_mainWinSidePipsTypeChoice = null;
			_mainWinSidePipsXHScrollbar = null;
			_mainWinSidePipsYHScrollbar = null;
			_mainWinSidePipsWHScrollbar = null;
			_mainWinSidePipsHHScrollbar = null;
			if (w == null)
			{
				Log.Error("No window");
				return false;
			}
			// allOk collects failures. A missing widget does not stop the rest from being added;
			// it only turns the final result false.
			bool allOk = true;
			// The layout uses two columns, each 190 wide, at x 132 and x 326, with a 4-unit gap
			// between them (132 + 190 = 322). Choice buttons span both columns: 132 + 384 = 516,
			// which is also 326 + 190. This one sits on the first row, at y 80.
			_mainWinMainPipsTypeChoice = w.GetFirstGroup().AddButton("MainPipsType", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 132.0f, 80.0f, 384.0f, 20.0f);
			if (_mainWinMainPipsTypeChoice != null)
			{
				// Choice buttons show no initial text and, unlike the label and scrollbars, get no
				// language token.
				_mainWinMainPipsTypeChoice.UseStandardHeight(true);
				_mainWinMainPipsTypeChoice.SetFont("Main");
				_mainWinMainPipsTypeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinMainPipsTypeChoice.SetTextScale(1.0f, 1.0f);
				_mainWinMainPipsTypeChoice.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				allOk = false;
			}
			// The label runs from x 50.6 to 131.2 and is right-aligned, so its text ends just
			// before the choice button at x 132 on the same row. "Main Pips" is the given text,
			// and a language token is also set on it.
			_mainWinMainPipsTextText = w.GetFirstGroup().AddButton("MainPipsText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Main Pips", 50.6f, 80.0f, 80.6f, 20.0f);
			if (_mainWinMainPipsTextText != null)
			{
				_mainWinMainPipsTextText.SetFont("Main");
				_mainWinMainPipsTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinMainPipsTextText.SetTextScale(1.0f, 1.0f);
				_mainWinMainPipsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinMainPipsTextText.SetTextLanguageToken("DeckGenPips_MainPipsText");
			}
			else
			{
				allOk = false;
			}
			// Each scrollbar gets a plain caption string and a separate language token. Main pip
			// width goes in the left column on row y 103, 23 below the choice row.
			_mainWinMainPipWHScrollbar = w.GetFirstGroup().AddHorzScrollbar("MainPipW", "MWIN_TEXBUT_DEFAULT", "Main Pip Width", 132.0f, 103.0f, 190.0f, 20.0f);
			if (_mainWinMainPipWHScrollbar != null)
			{
				_mainWinMainPipWHScrollbar.UseStandardHeight(true);
				_mainWinMainPipWHScrollbar.SetFont("Main");
				_mainWinMainPipWHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinMainPipWHScrollbar.SetTextScale(1.0f, 1.0f);
				_mainWinMainPipWHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinMainPipWHScrollbar.SetTextLanguageToken("DeckGen_MainPipW");
			}
			else
			{
				allOk = false;
			}
			// Main pip height goes in the left column on row y 125, 22 below the width row.
			_mainWinMainPipHHScrollbar = w.GetFirstGroup().AddHorzScrollbar("MainPipH", "MWIN_TEXBUT_DEFAULT", "Main Pip Height", 132.0f, 125.0f, 190.0f, 20.0f);
			if (_mainWinMainPipHHScrollbar != null)
			{
				_mainWinMainPipHHScrollbar.UseStandardHeight(true);
				_mainWinMainPipHHScrollbar.SetFont("Main");
				_mainWinMainPipHHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinMainPipHHScrollbar.SetTextScale(1.0f, 1.0f);
				_mainWinMainPipHHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinMainPipHHScrollbar.SetTextLanguageToken("DeckGen_MainPipH");
			}
			else
			{
				allOk = false;
			}
			// Main pips width goes in the right column (x 326) on row y 103, beside the single-pip
			// width.
			_mainWinMainPipsWHScrollbar = w.GetFirstGroup().AddHorzScrollbar("MainPipsW", "MWIN_TEXBUT_DEFAULT", "Main Pips Width", 326.0f, 103.0f, 190.0f, 20.0f);
			if (_mainWinMainPipsWHScrollbar != null)
			{
				_mainWinMainPipsWHScrollbar.UseStandardHeight(true);
				_mainWinMainPipsWHScrollbar.SetFont("Main");
				_mainWinMainPipsWHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinMainPipsWHScrollbar.SetTextScale(1.0f, 1.0f);
				_mainWinMainPipsWHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinMainPipsWHScrollbar.SetTextLanguageToken("DeckGen_MainPipsW");
			}
			else
			{
				allOk = false;
			}
			// Main pips height goes in the right column on row y 125, beside the single-pip
			// height.
			_mainWinMainPipsHHScrollbar = w.GetFirstGroup().AddHorzScrollbar("MainPipsH", "MWIN_TEXBUT_DEFAULT", "Main Pips Height", 326.0f, 125.0f, 190.0f, 20.0f);
			if (_mainWinMainPipsHHScrollbar != null)
			{
				_mainWinMainPipsHHScrollbar.UseStandardHeight(true);
				_mainWinMainPipsHHScrollbar.SetFont("Main");
				_mainWinMainPipsHHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinMainPipsHHScrollbar.SetTextScale(1.0f, 1.0f);
				_mainWinMainPipsHHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinMainPipsHHScrollbar.SetTextLanguageToken("DeckGen_MainPipsH");
			}
			else
			{
				allOk = false;
			}
			// The main pips position row is at y 147: X on the left here, Y on the right next. Its
			// token uses the DeckGenPips_ prefix where the width and height tokens use DeckGen_.
			_mainWinMainPipsXHScrollbar = w.GetFirstGroup().AddHorzScrollbar("MainPipsX", "MWIN_TEXBUT_DEFAULT", "Main Pips X Pos", 132.0f, 147.0f, 190.0f, 20.0f);
			if (_mainWinMainPipsXHScrollbar != null)
			{
				_mainWinMainPipsXHScrollbar.UseStandardHeight(true);
				_mainWinMainPipsXHScrollbar.SetFont("Main");
				_mainWinMainPipsXHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinMainPipsXHScrollbar.SetTextScale(1.0f, 1.0f);
				_mainWinMainPipsXHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinMainPipsXHScrollbar.SetTextLanguageToken("DeckGenPips_MainPipsX");
			}
			else
			{
				allOk = false;
			}
			// Main pips Y position goes in the right column on row y 147.
			_mainWinMainPipsYHScrollbar = w.GetFirstGroup().AddHorzScrollbar("MainPipsY", "MWIN_TEXBUT_DEFAULT", "Main Pips Y Pos", 326.0f, 147.0f, 190.0f, 20.0f);
			if (_mainWinMainPipsYHScrollbar != null)
			{
				_mainWinMainPipsYHScrollbar.UseStandardHeight(true);
				_mainWinMainPipsYHScrollbar.SetFont("Main");
				_mainWinMainPipsYHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinMainPipsYHScrollbar.SetTextScale(1.0f, 1.0f);
				_mainWinMainPipsYHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinMainPipsYHScrollbar.SetTextLanguageToken("DeckGenPips_MainPipsY");
			}
			else
			{
				allOk = false;
			}
			// The side pips block starts at y 182, leaving a 15-unit gap below the main block (147
			// + 20 = 167). Its choice button spans both columns like the main one.
			_mainWinSidePipsTypeChoice = w.GetFirstGroup().AddButton("SidePipsType", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 132.0f, 182.0f, 384.0f, 20.0f);
			if (_mainWinSidePipsTypeChoice != null)
			{
				_mainWinSidePipsTypeChoice.UseStandardHeight(true);
				_mainWinSidePipsTypeChoice.SetFont("Main");
				_mainWinSidePipsTypeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinSidePipsTypeChoice.SetTextScale(1.0f, 1.0f);
				_mainWinSidePipsTypeChoice.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				allOk = false;
			}
			// For side pips, the left column holds position: X at y 205 and Y at y 227. The right
			// column holds the size sliders.
			_mainWinSidePipsXHScrollbar = w.GetFirstGroup().AddHorzScrollbar("SidePipsX", "MWIN_TEXBUT_DEFAULT", "Side Pips X", 132.0f, 205.0f, 190.0f, 20.0f);
			if (_mainWinSidePipsXHScrollbar != null)
			{
				_mainWinSidePipsXHScrollbar.UseStandardHeight(true);
				_mainWinSidePipsXHScrollbar.SetFont("Main");
				_mainWinSidePipsXHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinSidePipsXHScrollbar.SetTextScale(1.0f, 1.0f);
				_mainWinSidePipsXHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinSidePipsXHScrollbar.SetTextLanguageToken("DeckGen_SidePipsX");
			}
			else
			{
				allOk = false;
			}
			// Side pips Y goes in the left column, 22 below side X.
			_mainWinSidePipsYHScrollbar = w.GetFirstGroup().AddHorzScrollbar("SidePipsY", "MWIN_TEXBUT_DEFAULT", "Side Pips Y", 132.0f, 227.0f, 190.0f, 20.0f);
			if (_mainWinSidePipsYHScrollbar != null)
			{
				_mainWinSidePipsYHScrollbar.UseStandardHeight(true);
				_mainWinSidePipsYHScrollbar.SetFont("Main");
				_mainWinSidePipsYHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinSidePipsYHScrollbar.SetTextScale(1.0f, 1.0f);
				_mainWinSidePipsYHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinSidePipsYHScrollbar.SetTextLanguageToken("DeckGen_SidePipsY");
			}
			else
			{
				allOk = false;
			}
			// Side pips width goes in the right column on row y 205, beside side X.
			_mainWinSidePipsWHScrollbar = w.GetFirstGroup().AddHorzScrollbar("SidePipsW", "MWIN_TEXBUT_DEFAULT", "Side Pips Width", 326.0f, 205.0f, 190.0f, 20.0f);
			if (_mainWinSidePipsWHScrollbar != null)
			{
				_mainWinSidePipsWHScrollbar.UseStandardHeight(true);
				_mainWinSidePipsWHScrollbar.SetFont("Main");
				_mainWinSidePipsWHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinSidePipsWHScrollbar.SetTextScale(1.0f, 1.0f);
				_mainWinSidePipsWHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinSidePipsWHScrollbar.SetTextLanguageToken("DeckGen_SidePipsW");
			}
			else
			{
				allOk = false;
			}
			// Side pips height goes in the right column on row y 227, the last row. Its bottom
			// edge is at 247, well inside the 480-high window.
			_mainWinSidePipsHHScrollbar = w.GetFirstGroup().AddHorzScrollbar("SidePipsH", "MWIN_TEXBUT_DEFAULT", "Side Pips Height", 326.0f, 227.0f, 190.0f, 20.0f);
			if (_mainWinSidePipsHHScrollbar != null)
			{
				_mainWinSidePipsHHScrollbar.UseStandardHeight(true);
				_mainWinSidePipsHHScrollbar.SetFont("Main");
				_mainWinSidePipsHHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinSidePipsHHScrollbar.SetTextScale(1.0f, 1.0f);
				_mainWinSidePipsHHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinSidePipsHHScrollbar.SetTextLanguageToken("DeckGen_SidePipsH");
			}
			else
			{
				allOk = false;
			}
			// One summary error is logged for all failed widgets, and false is returned. Widgets
			// that were created stay in the window and their fields.
			if (allOk == false)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}
			return true;
		}

		/***************************************************************************/
		/***************************************************************************/
		public override void RemoveVars()
		{
			// Clears the collection, the window and all thirteen widget references. It leaves
			// _program and _mwin untouched, which is why the constructors can call it before
			// binding without losing the program reference.
			_collection = null;
			_mainWinWindow = null;
			_mainWinMainPipsTypeChoice = null;
			_mainWinMainPipsTextText = null;
			_mainWinMainPipWHScrollbar = null;
			_mainWinMainPipHHScrollbar = null;
			_mainWinMainPipsWHScrollbar = null;
			_mainWinMainPipsHHScrollbar = null;
			_mainWinMainPipsXHScrollbar = null;
			_mainWinMainPipsYHScrollbar = null;
			_mainWinSidePipsTypeChoice = null;
			_mainWinSidePipsXHScrollbar = null;
			_mainWinSidePipsYHScrollbar = null;
			_mainWinSidePipsWHScrollbar = null;
			_mainWinSidePipsHHScrollbar = null;
		}
	}
}

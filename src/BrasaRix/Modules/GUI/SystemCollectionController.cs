/*
 * Builds a display-settings panel inside a GUI collection named "System" and keeps references to
 * the window and its buttons in public fields. A caller hands over a Screens object, through a
 * constructor, SetScreensVar or AddToScreens, so the controller picks up the main window object
 * and its program. CreateCollection or AddCollectionToDesktop then adds the collection, which adds
 * the window, which in turn adds the buttons. Each build step first nulls the fields it is about
 * to fill, so the fields for parts that fail to build stay null. The per-frame callbacks do
 * nothing, and ButtonsCallback reports every press as unhandled.
 */
using System;

using Engine;
using Engine.GUI;

namespace BrasaRix.Modules.GUI
{
	public class SystemCollectionController : CollectionController
	{
		/// <summary>
		/// Copied from _mwin._program, and stays null until a main window object is known.
		/// </summary>
		public Program _program;

		public Engine.GUI.Collection _collection;

		/// <summary>
		/// Filled by AddMainWinWindowToCollectionNormal; the button fields below are filled by
		/// AddMainWinWindowButtonsToWindowNormal, and any button that failed to add stays null.
		/// </summary>
		public Window _mainWinWindow;
		public Button _mainWinBgText;
		public Button _mainWinModeTextText;
		public Button _mainWinModeChoice;
		public Button _mainWinResList;
		public Button _mainWinFreqTextText;
		public Button _mainWinFreqList;
		public Button _mainWinAaTextText;
		public Button _mainWinAaList;
		public Button _mainWinAaInfoButton;
		public Button _mainWinChangeButton;

		public SystemCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
		{
			_program = null;

			// Clears the collection, window and button references before anything is built.
			RemoveVars();

			if (screens != null)
			{
				//Use screens (passed from main constructor)
				SetScreensVar(screens);
			}
			// _mwin comes from the base constructor or from SetScreensVar above; when neither
			// provides one, _program stays null.
			if (_mwin != null)
			{
				_program = _mwin._program;
			}
		}
		/// <summary>
		/// Same steps as the two-argument constructor, with the main window object taken only from
		/// what the base class and screens provide.
		/// </summary>
		public SystemCollectionController(Screens screens) : base(screens)
		{
			_program = null;

			RemoveVars();

			if (screens != null)
			{
				//Use screens (passed from main constructor)
				SetScreensVar(screens);
			}
			if (_mwin != null)
			{
				_program = _mwin._program;
			}
		}
		public void SetScreensVar(Screens screens)
		{
			// Both screens and its main window are required, since the lines below dereference
			// them.
			Log.Assert(screens != null && screens.GetMWin() != null, "");

			SetScreens(screens);
			// _mwin has to be assigned before _program is read from it.
			_mwin		= screens.GetMWin();
			_program	= _mwin._program;
		}
		/// <summary>
		/// Binds the controller to screens and registers it under screenId; the result is whatever
		/// AddScreen reports.
		/// </summary>
		public bool AddToScreens(Screens screens, FourCharId screenId)
		{
			Log.Assert(screens != null, "");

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
			// Returning false means no press is handled here.
			return false;
		}

		public override bool CreateCollection(MWin mwinp)
		{
			if (mwinp == null)
			{
				Log.Error("No mwinp");
				return false;
			}
			// Passes the main window's own desktop, which AddCollectionToDesktop would also fall
			// back to when given null.
			if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
			{
				return false;
			}
			return true;
		}
		public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
		{
			// Cleared first so a failed call leaves no reference to an earlier collection.
			_collection = null;

			if (mwinp == null)
			{
				Log.Error("No mwinp");
				return null;
			}
			Desktop d;
			// An explicit desktop wins; otherwise the main window's default desktop is used, and a
			// missing default ends the call with null.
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

			var c = d.AddCollection("System");
			if (c != null)
			{
				bool b = false;
				// The collection takes the main window's layout here, and
				// AddMainWinWindowToCollectionNormal then sets it to Desktop.
				c.SetScreenLayout(mwinp.GetScreenLayout());
				// Both branches build the Normal window, so every layout gets the same 640 by 480
				// window.
				if (mwinp.GetScreenLayout() == Program.Layout.Normal)
				{
					AddMainWinWindowToCollectionNormal(c);
					b = true;
				}
				if (!b)
				{
					AddMainWinWindowToCollectionNormal(c);
				}
			}
			else
			{
				Log.Error("Could not create collection 'System'");
				return null;
			}

			// Reached only when AddCollection succeeded; a failure in adding the window still
			// returns the collection.
			_collection = c;
			return c;
		}
		/// <summary>
		/// Any layout other than Normal falls back to the Normal buttons; the method returns true
		/// whenever w is not null, whatever the button step reports.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
		{
			if (w == null)
			{
				Log.ErrorDoesNotExist(null);
				return false;
			}
			bool b = false;
			if (layout == Program.Layout.Normal)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				b = true;
			}
			if (!b)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
			}

			return true;
		}
		public Window AddMainWinWindowToCollectionNormal(Collection c)
		{
			_mainWinWindow = null;

			// A 640 by 480 frame at the origin with no title bar, hide or extra button, and no
			// move support.
			var c2 = new Window.CreateInfo {
					Type					= Window.WindowType.Normal,
					X						= 0f,
					Y						= 0f,
					W						= 640f,
					H						= 480f,
					Moveable				= Window.MoveableType.NotMoveable,
					HasHideButton			= false,
					HasExtraButton			= false,
					HasTitleBar				= false,
					TitleTexbutId			= "MWIN_TEXBUT_NONE",
					HideTexbutId			= null,
					ExtraTexbutId			= null,
					BackTexbutId			= "MWIN_TEXBUT_NONE",
					TitleFontId				= "MWIN_FONT_DEFAULT",
					TitleStr				= null,
					HideButtonStr			= null,
					ExtraButtonStr			= null,
					TitleLangToken			= null,
					HideButtonLangToken		= null,
					ExtraButtonLangToken	= null,
				};
			c.SetScreenLayout(Engine.Program.Layout.Desktop);
			_mainWinWindow = c.AddWindow("MainWin", c2);
			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}
			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0.0f, 0.0f);
			// A failed button step is only logged; the window is still given this controller and
			// returned.
			if (AddMainWinWindowButtonsToWindowNormal(_mainWinWindow) == false)
			{
				Log.Error("Could not add buttons to window");
			}
			// Makes this object the controller for the window's events.
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}
		public bool AddMainWinWindowButtonsToWindowNormal(Window w)
		{
			_mainWinBgText = null;
			_mainWinModeTextText = null;
			_mainWinModeChoice = null;
			_mainWinResList = null;
			_mainWinFreqTextText = null;
			_mainWinFreqList = null;
			_mainWinAaTextText = null;
			_mainWinAaList = null;
			_mainWinAaInfoButton = null;
			_mainWinChangeButton = null;

			if (w == null)
			{
				Log.Error("No window");
				return false;
			}
			// r records any failed button but does not stop the sequence, so later buttons are
			// still added.
			bool r = true;
			// ----

			var bg = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "",
						145.0f, 130.0f, 350.0f, 220.0f);
			// The background panel spans x 145 to 495 and y 130 to 350, enclosing every row and
			// the Change button, which reaches y 310.27 + 23.6 = 333.87.
			if (bg != null)
			{
				_mainWinBgText = bg;
				bg.SetFont("Main");
				bg.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				bg.SetTextScale(1.0f, 1.0f);
				bg.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				r = false;
			}

			// Labels sit at x 150 with width 135, ending at 285, and their controls start at x
			// 290; rows are at y 148, 184.33, 220.67 and 257, about 36.33 apart.
			var ti = w.GetFirstGroup().AddButton("ModeText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Display Mode",
						150.0f, 148.0f, 135.0f, 24.0f);
			if (ti != null)
			{
				_mainWinModeTextText = ti;
				ti.SetFont("Main");
				ti.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				ti.SetTextScale(1.0f, 1.0f);
				ti.SetTextAlign(Font.TextAlign.Right);
				// Labels and the Change button carry a language token besides their literal text;
				// the Mode, Res, Freq, Aa and AaInfo controls do not.
				ti.SetTextLanguageToken("Startup_DisplayMode");
			}
			else
			{
				r = false;
			}

			var fi = w.GetFirstGroup().AddButton("Mode", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", " ",
						290.0f, 148.0f, 198.57f, 24.0f);
			if (fi != null)
			{
				_mainWinModeChoice = fi;
				fi.SetFont("Main");
				fi.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				fi.SetTextScale(1.0f, 1.0f);
				fi.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				r = false;
			}

			// Res has no label of its own and sits in the row under Mode, at y 184.33.
			var yi = w.GetFirstGroup().AddButton("Res", Button.ButtonType.List, "MWIN_TEXBUT_DEFAULT", "Row 1",
						290.0f, 184.33f, 198.57f, 24.0f);
			if (yi != null)
			{
				_mainWinResList = yi;
				yi.SetFont("Main");
				yi.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				yi.SetTextScale(1.0f, 1.0f);
				yi.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				r = false;
			}

			var hi = w.GetFirstGroup().AddButton("FreqText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Frequency",
						150.0f, 220.67f, 135.0f, 24.0f);
			if (hi != null)
			{
				_mainWinFreqTextText = hi;
				hi.SetFont("Main");
				hi.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				hi.SetTextScale(1.0f, 1.0f);
				hi.SetTextAlign(Font.TextAlign.Right);
				hi.SetTextLanguageToken("Startup_Frequency");
			}
			else
			{
				r = false;
			}

			var di = w.GetFirstGroup().AddButton("Freq", Button.ButtonType.List, "MWIN_TEXBUT_DEFAULT", "Row 1",
						290.0f, 220.67f, 85.07f, 24.0f);
			if (di != null)
			{
				_mainWinFreqList = di;
				di.SetFont("Main");
				di.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				di.SetTextScale(1.0f, 1.0f);
				di.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				r = false;
			}

			var ni = w.GetFirstGroup().AddButton("AaText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Anti-Aliasing",
						150.0f, 257.0f, 135.0f, 24.0f);
			if (ni != null)
			{
				_mainWinAaTextText = ni;
				ni.SetFont("Main");
				ni.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				ni.SetTextScale(1.0f, 1.0f);
				ni.SetTextAlign(Font.TextAlign.Right);
				ni.SetTextLanguageToken("Startup_Antialiasing");
			}
			else
			{
				r = false;
			}

			// Aa is 160 wide, ending at x 450, which leaves a 5-unit gap before the 29.46-wide
			// AaInfo button at 455.
			var mi = w.GetFirstGroup().AddButton("Aa", Button.ButtonType.List, "MWIN_TEXBUT_DEFAULT", "Row 1",
						290.0f, 257.0f, 160.0f, 24.0f);
			if (mi != null)
			{
				_mainWinAaList = mi;
				mi.SetFont("Main");
				mi.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				mi.SetTextScale(1.0f, 1.0f);
				mi.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				r = false;
			}

			var qi = w.GetFirstGroup().AddButton("AaInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?",
						455.0f, 257.0f, 29.46f, 24.0f);
			if (qi != null)
			{
				_mainWinAaInfoButton = qi;
				qi.SetFont("Main");
				qi.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				qi.SetTextScale(1.0f, 1.0f);
				qi.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				r = false;
			}

			// Change is centred horizontally: 268.9 + 102.19 / 2 ≈ 320, half of the 640 window
			// width.
			var wi = w.GetFirstGroup().AddButton("Change", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Change",
						268.9f, 310.27f, 102.19f, 23.6f);
			if (wi != null)
			{
				_mainWinChangeButton = wi;
				wi.SetFont("Main");
				wi.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				wi.SetTextScale(1.0f, 1.0f);
				wi.SetTextAlign(Font.TextAlign.Center);
				wi.SetTextLanguageToken("System_Change");
			}
			else
			{
				r = false;
			}

			// ----
			if (r == false)
			{
				// One error covers all failed buttons; the ones that were added stay in the window
				// and in their fields.
				Log.Error("Could not add button(s) to window");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Only nulls the references this class holds to built GUI parts, without touching the
		/// desktop itself; _program is left unchanged.
		/// </summary>
		public override void RemoveVars()
		{
			_collection						= null;
			_mainWinWindow					= null;
			_mainWinBgText					= null;
			_mainWinModeTextText			= null;
			_mainWinModeChoice				= null;
			_mainWinResList					= null;
			_mainWinFreqTextText			= null;
			_mainWinFreqList				= null;
			_mainWinAaTextText				= null;
			_mainWinAaList					= null;
			_mainWinAaInfoButton			= null;
			_mainWinChangeButton			= null;
		}
	}
}

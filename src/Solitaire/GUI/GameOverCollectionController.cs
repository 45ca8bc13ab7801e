/*
 * Builds the "GameOver" screen: one fixed 640x480 window whose bottom strip holds a background
 * bar, Music, Text, a score label, Submit, New, Scores and Main buttons. The constructors clear
 * the cached references, then bind to the given Screens and take _program from _mwin.
 * CreateCollection, or AddCollectionToDesktop directly, adds the collection, which adds the
 * window, which adds the buttons; each result is kept in a field. The start, tick and render
 * callbacks do nothing, and ButtonsCallback returns false for every button.
 */
#define DEBUG
using Engine;
using Engine.GUI;

namespace Solitaire.GUI{
	public class GameOverCollectionController : Engine.GUI.CollectionController{
		public Engine.Program _program = null;
		public Collection _collection = null;
		public Window _mainWinWindow = null;
		public Button _mainWinBgButton = null;
		public Button _mainWinMusicButton = null;
		public Button _mainWinTextButton = null;
		public Button _mainWinScoreTextButton = null;
		public Button _mainWinSubmitButton = null;
		public Button _mainWinNewButton = null;
		public Button _mainWinScoresButton = null;
		public Button _mainWinMainButton = null;

		/// <summary>
		/// With screens given, SetScreensVar sets _mwin and _program, and the later check reads
		/// them again. With screens null, _program comes from whatever _mwin the base constructor
		/// left, and stays null if that is null.
		/// </summary>
		public GameOverCollectionController(MWin mwin, Screens screens) : base(mwin, screens){
			_program = null;

			// Runs before binding, so every cached window, button and collection reference starts
			// at null.
			RemoveVars();

			if (screens != null){
				SetScreensVar(screens);
			}

			if (_mwin != null){
				_program = _mwin._program;
			}
		}

		public GameOverCollectionController(Screens screens) : base(screens){
			_program = null;

			RemoveVars();

			if (screens != null){
				SetScreensVar(screens);
			}

			if (_mwin != null){
				_program = _mwin._program;
			}
		}

		/// <summary>
		/// Both screens and its MWin must be non-null, because _mwin and _program are overwritten
		/// from them right after the assert.
		/// </summary>
		public void SetScreensVar(Screens screens){
			Log.Assert(screens != null && screens.GetMWin() != null, "");

			SetScreens(screens);
			_mwin = screens.GetMWin();
			_program = _mwin._program;
		}

		/// <summary>
		/// Binds to screens before registering, so the controller is already tied to them when
		/// AddScreen receives it; the result is whatever AddScreen returns.
		/// </summary>
		public bool AddToScreens(Screens screens, FourCharId screenId){
			Log.Assert(screens != null, "");

			SetScreensVar(screens);
			return screens.AddScreen(screenId, this);
		}

		public override void StartingCB(object extraData){
		}

		public override void TickCB(){
		}

		public override void RenderCB(RenderStage renderStage){
		}

		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci){
			return false;
		}

		/// <summary>
		/// Builds on the MWin's own desktop. Only a null mwinp or a failed collection gives false;
		/// a failed window or button still returns true.
		/// </summary>
		public override bool CreateCollection(MWin mwinp){
			if (mwinp == null){
				Log.Error("No mwinp");
				return false;
			}

			if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null){
				return false;
			}

			return true;
		}

		/// <summary>
		/// _collection is cleared first, so any early return leaves it null. A null desktop falls
		/// back to the MWin's default desktop.
		/// </summary>
		public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop){
			_collection = null;

			if (mwinp == null){
				Log.Error("No mwinp");
				return null;
			}

			Desktop d = null;
			if (desktop == null){
				d = mwinp.GetDesktop();

				if (d == null){
					Log.Error("Could not get default desktop");
					return null;
				}
			} else{
				d = desktop;
			}

			Collection c = d.AddCollection("GameOver");
			if (c != null){
				bool layoutSet = false;
				// This sets the MWin's layout, but AddMainWinWindowToCollectionNormal later forces
				// the collection to Desktop.
				c.SetScreenLayout(mwinp.GetScreenLayout());

				// Desktop and every other layout build the same window; layoutSet ensures exactly
				// one call. For example, with Desktop the first branch runs and the second is
				// skipped.
				if (mwinp.GetScreenLayout() == Engine.Program.Layout.Desktop){
					AddMainWinWindowToCollectionNormal(c);
					layoutSet = true;
				}

				if (!layoutSet){
					AddMainWinWindowToCollectionNormal(c);
					layoutSet = true;
				}
			} else{
				Log.Error("Could not create collection 'GameOver'");
				return null;
			}

			_collection = c;
			return c;
		}

		/// <summary>
		/// Returns true for any layout when w exists, because the result of adding the buttons is
		/// not checked.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowForLayout(Engine.Program.Layout layout, Window w){
			if (w == null){
				Log.ErrorDoesNotExist(null);
				return false;
			}

			bool layoutSet = false;
			if (layout == Engine.Program.Layout.Desktop){
				AddMainWinWindowButtonsToWindowNormal(w);
				layoutSet = true;
			}

			if (!layoutSet){
				AddMainWinWindowButtonsToWindowNormal(w);
				layoutSet = true;
			}

			return layoutSet;
		}

		public Window AddMainWinWindowToCollectionNormal(Collection c){
			_mainWinWindow = null;

			Window.CreateInfo ci = new Window.CreateInfo();
			ci.Type = Window.WindowType.Normal;
			// The window covers the whole 640x480 area from the origin, and all buttons sit inside
			// its bottom 35 units.
			ci.X = 0.0f; ci.Y = 0.0f; ci.W = 640.0f; ci.H = 480.0f;
			ci.Moveable = Window.MoveableType.NotMoveable;
			ci.HasHideButton = false;
			ci.HasExtraButton = false;
			ci.HasTitleBar = false;
			ci.TitleTexbutId = "MWIN_TEXBUT_NONE";
			ci.HideTexbutId = null;
			ci.ExtraTexbutId = null;
			ci.BackTexbutId = "MWIN_TEXBUT_NONE";
			ci.TitleFontId = "MWIN_FONT_DEFAULT";
			ci.TitleStr = null;
			ci.HideButtonStr = null;
			ci.ExtraButtonStr = null;
			ci.TitleLangToken = null;
			ci.HideButtonLangToken = null;
			ci.ExtraButtonLangToken = null;

			// Overrides the layout set by AddCollectionToDesktop, whatever the MWin reported.
			c.SetScreenLayout(Engine.Program.Layout.Desktop);
			_mainWinWindow = c.AddWindow("MainWin", ci);

			if (_mainWinWindow == null){
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0.0f, 0.0f);

			// The window still gets its controller and is returned when some buttons are missing,
			// so callers must allow null button fields.
			if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow)){
				Log.Error("Could not add buttons to window");
				// Don't exit early.
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		public bool AddMainWinWindowButtonsToWindowNormal(Window w){
			// Clearing first means a button that fails to be added stays null instead of keeping
			// one from an earlier window.
			_mainWinBgButton = null;
			_mainWinMusicButton = null;
			_mainWinTextButton = null;
			_mainWinScoreTextButton = null;
			_mainWinSubmitButton = null;
			_mainWinNewButton = null;
			_mainWinScoresButton = null;
			_mainWinMainButton = null;

			if (w == null){
				Log.Error("No window");
				return false;
			}

			// Every button is attempted even after a failure; this flag only records whether any
			// failed.
			bool allButtonsAdded = true;

			// The bar spans the full width from y 445 to 480. Buttons at y 450 with height 25 lie
			// inside it, 5 units from its top and bottom.
			_mainWinBgButton = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "", 0.0f, 445.0f, 640.0f, 35.0f);
			if (_mainWinBgButton != null){
				_mainWinBgButton.SetFont("Main");
				_mainWinBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinBgButton.SetTextScale(1.0f, 1.0f);
				_mainWinBgButton.SetTextAlign(Font.TextAlign.Center);
			} else{
				allButtonsAdded = false;
			}

			// From left to right, the x ranges are Music 6-84, Text 91-169, score 205-365, Submit
			// 370-423, New 460-513, Scores 520-573 and Main 580-633.
			_mainWinMusicButton = w.GetFirstGroup().AddButton("Music", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Music", 6.0f, 450.0f, 78.0f, 25.0f);
			if (_mainWinMusicButton != null){
				_mainWinMusicButton.SetFont("Main");
				_mainWinMusicButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinMusicButton.SetTextScale(0.9f, 0.9f);
				_mainWinMusicButton.SetTextAlign(Font.TextAlign.Center);
				_mainWinMusicButton.SetTextLanguageToken("GameOver_Music");
			} else{
				allButtonsAdded = false;
			}

			_mainWinTextButton = w.GetFirstGroup().AddButton("Text", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Text", 91.0f, 450.0f, 78.0f, 25.0f);
			if (_mainWinTextButton != null){
				_mainWinTextButton.SetFont("Main");
				_mainWinTextButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinTextButton.SetTextScale(0.9f, 0.9f);
				_mainWinTextButton.SetTextAlign(Font.TextAlign.Center);
				_mainWinTextButton.SetTextLanguageToken("GameOver_Text");
			} else{
				allButtonsAdded = false;
			}

			// Starts with placeholder text and, unlike the other labelled buttons, gets no
			// language token, so its text stays as set here until changed elsewhere.
			_mainWinScoreTextButton = w.GetFirstGroup().AddButton("ScoreText", Button.ButtonType.PushButton, "Box", "Score: UNSET", 205.0f, 450.0f, 160.0f, 25.0f);
			if (_mainWinScoreTextButton != null){
				_mainWinScoreTextButton.SetFont("Main");
				_mainWinScoreTextButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinScoreTextButton.SetTextScale(0.9f, 0.9f);
				_mainWinScoreTextButton.SetTextAlign(Font.TextAlign.Center);
			} else{
				allButtonsAdded = false;
			}

			_mainWinSubmitButton = w.GetFirstGroup().AddButton("Submit", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Submit", 370.0f, 450.0f, 53.0f, 25.0f);
			if (_mainWinSubmitButton != null){
				// Submit is made the focus button of its parent window, and it is the only button
				// here that is.
				_mainWinSubmitButton.SetFocusButtonForParentWindow();
				_mainWinSubmitButton.SetFont("Main");
				_mainWinSubmitButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinSubmitButton.SetTextScale(0.9f, 0.9f);
				_mainWinSubmitButton.SetTextAlign(Font.TextAlign.Center);
				_mainWinSubmitButton.SetTextLanguageToken("Scores_Submit");
			} else{
				allButtonsAdded = false;
			}

			_mainWinNewButton = w.GetFirstGroup().AddButton("New", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New", 460.0f, 450.0f, 53.0f, 25.0f);
			if (_mainWinNewButton != null){
				_mainWinNewButton.SetFont("Main");
				_mainWinNewButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinNewButton.SetTextScale(0.9f, 0.9f);
				_mainWinNewButton.SetTextAlign(Font.TextAlign.Center);
				_mainWinNewButton.SetTextLanguageToken("InGame_New");
			} else{
				allButtonsAdded = false;
			}

			_mainWinScoresButton = w.GetFirstGroup().AddButton("Scores", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Scores", 520.0f, 450.0f, 53.0f, 25.0f);
			if (_mainWinScoresButton != null){
				_mainWinScoresButton.SetFont("Main");
				_mainWinScoresButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinScoresButton.SetTextScale(0.9f, 0.9f);
				_mainWinScoresButton.SetTextAlign(Font.TextAlign.Center);
				_mainWinScoresButton.SetTextLanguageToken("Scores_GameText");
			} else{
				allButtonsAdded = false;
			}


			_mainWinMainButton = w.GetFirstGroup().AddButton("Main", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Main", 580.0f, 450.0f, 53.0f, 25.0f);
			if (_mainWinMainButton != null){
				_mainWinMainButton.SetFont("Main");
				_mainWinMainButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinMainButton.SetTextScale(0.9f, 0.9f);
				_mainWinMainButton.SetTextAlign(Font.TextAlign.Center);
				_mainWinMainButton.SetTextLanguageToken("InGame_Main");
			} else{
				allButtonsAdded = false;
			}

			if (!allButtonsAdded){
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Clears the collection, window and button references, but not _program or _mwin, which
		/// the constructors and SetScreensVar manage.
		/// </summary>
		public override void RemoveVars(){
			_collection = null;
			_mainWinWindow = null;
			_mainWinBgButton = null;
			_mainWinMusicButton = null;
			_mainWinTextButton = null;
			_mainWinScoreTextButton = null;
			_mainWinSubmitButton = null;
		    _mainWinNewButton = null;
			_mainWinScoresButton = null;
			_mainWinMainButton = null;
		}
	}
}

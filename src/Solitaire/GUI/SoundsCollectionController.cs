/*
 * Builds the sound-volume settings screen. It creates a collection named "Sounds" that holds one
 * "MainWin" window, and that window holds five rows, each a right-aligned label beside a
 * horizontal scrollbar, over a background text button. The constructors or AddToScreens bind the
 * controller to a Screens object and its MWin, which also supplies _program. CreateCollection then
 * calls AddCollectionToDesktop, which picks one window builder for the MWin's screen layout, and
 * that builder calls the matching button builder. Every builder clears the public control fields
 * before refilling them, so the fields always hold the controls from the most recent build. The
 * frame, render and button callbacks are empty, and ButtonsCallback returns false.
 */
using System;

namespace Solitaire.GUI
{
	/// <summary>
	/// Holds one window of volume rows for each of five screen layouts: Normal, phone portrait,
	/// phone landscape, tablet portrait and tablet landscape. Each layout has its own window
	/// builder and button builder, and they differ only in the CreateInfo values, coordinates, text
	/// scales and which controls are hidden.
	/// </summary>
	public class SoundsCollectionController : Engine.GUI.CollectionController
	{

		/// <summary>
		/// Program taken from the bound MWin. It stays null until a Screens object with an MWin, or
		/// a base-provided _mwin, is available. RemoveVars does not clear it.
		/// </summary>
		public Engine.Program       _program       = null;
		/// <summary>
		/// Cleared at the start of AddCollectionToDesktop and set only at its successful end, so it
		/// is null after any failure to create the "Sounds" collection.
		/// </summary>
		public Engine.GUI.Collection _collection = null;
		/// <summary>
		/// The "MainWin" window from the last window builder that ran. Each builder nulls it first,
		/// so a failed AddWindow leaves it null rather than pointing at an older window.
		/// </summary>
		public Engine.GUI.Window       _mainWinWindow       = null;
		/// <summary>
		/// Background text button with texbut "Back1" and empty text. In the Normal and tablet
		/// layouts it encloses the rows. In both phone layouts it is created small and then hidden.
		/// </summary>
		public Engine.GUI.Button         _mainWinBgText     = null;
		/// <summary>
		/// Each of the five rows pairs a label button (the TextText fields) with the scrollbar (the
		/// VolHScrollbar fields) placed just to its right. Every button builder nulls all of these
		/// before adding new ones.
		/// </summary>
		public Engine.GUI.Button         _mainWinCardSoundsTextText = null;
		public Engine.GUI.HorzScrollbar  _mainWinCardSoundsVolHScrollbar = null;
		public Engine.GUI.Button         _mainWinEndGameMusicTextText = null;
		public Engine.GUI.HorzScrollbar  _mainWinEndGameMusicVolHScrollbar = null;
		public Engine.GUI.Button         _mainWinAwardsSoundsTextText = null;
		public Engine.GUI.HorzScrollbar  _mainWinAwardsSoundsVolHScrollbar = null;
		public Engine.GUI.Button         _mainWinMenuSoundsTextText = null;
		public Engine.GUI.HorzScrollbar  _mainWinMenuSoundsVolHScrollbar = null;
		/// <summary>
		/// In the Normal layout the controller row is visible and its label gets a language token.
		/// In the other four layouts this pair is created near the top of the window, hidden, and
		/// given no token.
		/// </summary>
		public Engine.GUI.Button         _mainWinControllerSoundsTextText = null;
		public Engine.GUI.HorzScrollbar  _mainWinControllerSoundsVolHScrollbar = null;

		/// <summary>
		/// Uses the given MWin through the base constructor, but when a Screens object is also
		/// given, SetScreensVar replaces _mwin with that Screens' own MWin.
		/// </summary>
		public SoundsCollectionController(Engine.GUI.MWin mwin, Engine.GUI.Screens screens) : base(mwin, screens)
		{
			_program = null;
			// Drops any control references before binding, so a new controller starts with every
			// control field null.
			RemoveVars();
			// SetScreensVar asserts that the Screens object has an MWin, so passing one without an
			// MWin trips that assertion instead of being skipped.
			if (screens != null) SetScreensVar(screens);
			// When screens was non-null this repeats the assignment SetScreensVar just made. When
			// screens was null it is the only source of _program, read from whatever _mwin the
			// base constructor left.
			if (_mwin != null) _program = _mwin._program;
		}

		/// <summary>
		/// Same sequence as the other constructor, without an explicit MWin. With a null screens,
		/// _program is set only if _mwin is already non-null after the base constructor.
		/// </summary>
		public SoundsCollectionController(Engine.GUI.Screens screens) : base(screens)
		{
			_program = null;
			RemoveVars();
			if (screens != null) SetScreensVar(screens);
			if (_mwin != null) _program = _mwin._program;
		}

		/// <summary>
		/// Rebinds the controller to a Screens object. _mwin is assigned from screens.GetMWin()
		/// before _program is read from it, so switching Screens also switches the Program this
		/// controller refers to.
		/// </summary>
		public void SetScreensVar(Engine.GUI.Screens screens)
		{
			Engine.Log.Assert(screens != null && screens.GetMWin() != null, "");
			SetScreens(screens);
			_mwin = screens.GetMWin();
			_program = _mwin._program;
		}
		
		/// <summary>
		/// Binds to the Screens object first, so _mwin and _program are current, then registers
		/// this controller under screenId. The returned bool is whatever AddScreen reports.
		/// </summary>
		public bool AddToScreens(Engine.GUI.Screens screens, Engine.FourCharId screenId)
		{
			Engine.Log.Assert(screens != null, "");
			SetScreensVar(screens);
			return screens.AddScreen(screenId, this);
		}

		/// <summary>
		/// Does nothing when the screen starts, and ignores extraData.
		/// </summary>
		public override void StartingCB(object extraData)
		{
		}

		/// <summary>
		/// Does no per-tick work. No scrollbar position is read or written here.
		/// </summary>
		public override void TickCB()
		{
		}
		
		/// <summary>
		/// Adds no drawing for any render stage.
		/// </summary>
		public override void RenderCB(Engine.GUI.RenderStage renderStage)
		{
		}
	
		/// <summary>
		/// Returns false for every button and callback info, and takes no action on the labels or
		/// scrollbars.
		/// </summary>
		public override bool ButtonsCallback(Engine.GUI.Button b, Engine.GUI.Button.CallbackInfo ci)
		{
			return false;
		}

		/// <summary>
		/// Builds on the MWin's own desktop. Returns true only when AddCollectionToDesktop returns
		/// a collection. That method still returns the collection when window or button creation
		/// fails inside it, so true here only proves the collection exists.
		/// </summary>
		public override bool CreateCollection(Engine.GUI.MWin mwinp)
		{
			// A null MWin is logged and rejected before any desktop lookup.
			if (mwinp == null) { Engine.Log.Error("No mwinp"); return false; }
			if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null) return false;
			return true;
		}

		/// <summary>
		/// Resolves a desktop, adds the "Sounds" collection to it, and dispatches to one window
		/// builder by the MWin's screen layout. Returns the collection, or null if the MWin, the
		/// desktop or the collection is missing.
		/// </summary>
		public Engine.GUI.Collection AddCollectionToDesktop(Engine.GUI.MWin mwinp, Engine.GUI.Desktop desktop)
		{
			// Cleared first so every early return leaves _collection null.
			_collection = null;
			if (mwinp == null) { Engine.Log.Error("No mwinp"); return null; }
			Engine.GUI.Desktop d;
			// An explicit desktop wins. A null one falls back to the MWin's default desktop.
			// CreateCollection already passes that default, so the fallback only matters for
			// direct callers that pass null.
			if (desktop != null) d = desktop;
			else
			{
				d = mwinp.GetDesktop();
				if (d == null) { Engine.Log.Error("Could not get default desktop"); return null; }
			}

			// A null result here is logged in the else branch and returns null, with _collection
			// still cleared.
			Engine.GUI.Collection c = d.AddCollection("Sounds");
			if (c != null)
			{
				bool addedMainWinWin = false;
				// The collection is first tagged with the MWin's layout. Each window builder then
				// sets the collection layout again with its own value, and the Normal builder sets
				// it to Desktop, so the builder's value is the one left on the collection.
				c.SetScreenLayout(mwinp.GetScreenLayout());
				// Each test reads the layout again. Every one of the five named layouts selects
				// its own builder, and the flag records that one ran. For example, PhoneLandscape
				// leads to AddMainWinWindowToCollectionIPhoneLandscape.
				if (mwinp.GetScreenLayout() == Engine.Program.Layout.Normal)
				{
					AddMainWinWindowToCollectionNormal(c);
					addedMainWinWin = true;
				}
				if (mwinp.GetScreenLayout() == Engine.Program.Layout.PhonePortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(c);
					addedMainWinWin = true;
				}
				if (mwinp.GetScreenLayout() == Engine.Program.Layout.PhoneLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(c);
					addedMainWinWin = true;
				}
				if (mwinp.GetScreenLayout() == Engine.Program.Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPadPortrait(c);
					addedMainWinWin = true;
				}
				if (mwinp.GetScreenLayout() == Engine.Program.Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPadLandscape(c);
					addedMainWinWin = true;
				}
				if (!addedMainWinWin && mwinp.GetScreenLayout() == Engine.Program.Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(c);
					addedMainWinWin = true;
				}
				if (!addedMainWinWin && mwinp.GetScreenLayout() == Engine.Program.Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(c);
					addedMainWinWin = true;
				}
				// Any layout not named above, for example Desktop, gets the Normal window and
				// buttons.
				if (!addedMainWinWin)
				{
					AddMainWinWindowToCollectionNormal(c);
					addedMainWinWin = true;
				}
			}
			else
			{
				Engine.Log.Error("Could not create collection 'Sounds'");
				return null;
			}

			// The window builders' return values are not checked, so reaching here means only that
			// the collection was created. It is stored and returned even if its window could not
			// be added.
			_collection = c;
			return c;
		}

		/// <summary>
		/// Refills an existing window with the controls for a given layout, using the same
		/// layout-to-builder mapping as AddCollectionToDesktop. It creates no collection or window,
		/// sets no controller and changes no layout tag. It returns false only for a null window;
		/// otherwise it returns true, because the final branch always runs a builder and the
		/// builders' own results are not consulted.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowForLayout(Engine.Program.Layout layout, Engine.GUI.Window w)
		{
			// The null check comes before any builder runs, so the control fields keep their
			// previous values in this case.
			if (w == null) { Engine.Log.ErrorDoesNotExist(null); return false; }

			bool added = false;

			if (layout == Engine.Program.Layout.Normal)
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
			// Any layout not named above, such as Desktop, falls back to the Normal button set,
			// the same choice AddCollectionToDesktop makes.
			if (!added)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				added = true;
			}

			return added;
		}
		/// <summary>
		/// Full 640 by 480 window at the origin with no title bar, hide button or extra button, not
		/// movable, and "MWIN_TEXBUT_NONE" for the title and back texbuts. Its buttons are added
		/// before the controller is attached.
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionNormal(Engine.GUI.Collection c)
		{
			// Nulled first so that a failed AddWindow leaves no reference to an earlier window.
			_mainWinWindow = null;

			Engine.GUI.Window.CreateInfo ci = new Engine.GUI.Window.CreateInfo
			{
				Type = Engine.GUI.Window.WindowType.Normal,
				X = 0.0F,
				Y = 0.0F,
				W = 640.0F,
				H = 480.0F,
				Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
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
			// Set before AddWindow, so the window is added while the collection is tagged Desktop
			// rather than Normal, the layout that selected this builder.
			c.SetScreenLayout(Engine.Program.Layout.Desktop);
			_mainWinWindow = c.AddWindow("MainWin", ci);
			// Returning here leaves _mainWinWindow null, adds no buttons and attaches no
			// controller.
			if (_mainWinWindow == null) { Engine.Log.Error("Could not add window"); return null; }
			// The title is styled white, fully opaque and left-aligned even though HasTitleBar is
			// false for this window.
			_mainWinWindow.SetTitleTextColour(1.0F, 1.0F, 1.0F, 1.0F);
			_mainWinWindow.SetTitleTextScale(1.0F, 1.0F);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0.0F, 0.0F);
			// A button failure is only logged. The window keeps whatever controls were added,
			// still gets this controller, and is still returned.
			if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow)) Engine.Log.Error("Could not add buttons to window");
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}

		/// <summary>
		/// Adds the eleven Normal-layout controls to the window's first group. Rows are 20 high and
		/// 30 apart: Card at y 170, Controller at 200, Menu at 230, Awards at 260 and End Game
		/// Music at 290. Creation order differs from this top-to-bottom order.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowNormal(Engine.GUI.Window w)
		{
			// All eleven fields are nulled before the window check, so a null window or a failed
			// add never leaves a reference from an earlier build.
			_mainWinBgText = null;
			_mainWinCardSoundsTextText = null;
			_mainWinCardSoundsVolHScrollbar = null;
			_mainWinEndGameMusicTextText = null;
			_mainWinEndGameMusicVolHScrollbar = null;
			_mainWinAwardsSoundsTextText = null;
			_mainWinAwardsSoundsVolHScrollbar = null;
			_mainWinMenuSoundsTextText = null;
			_mainWinMenuSoundsVolHScrollbar = null;
			_mainWinControllerSoundsTextText = null;
			_mainWinControllerSoundsVolHScrollbar = null;

			// The fields are already cleared, so they stay null when the window is missing.
			if (w == null) { Engine.Log.Error("No window"); return false; }
			// A single flag covers all eleven adds. A failed add does not stop later ones, and any
			// failure makes the method return false.
			bool allItemsAdded = true;

			// Background spans x 120 to 520 (120 + 400) and y 155 to 325 (155 + 170). That
			// encloses the row block from y 170 down to 310, the bottom of the End Game Music row
			// at 290 + 20.
			_mainWinBgText = w.GetFirstGroup().AddButton("Bg", Engine.GUI.Button.ButtonType.Text, "Back1", "", 120.0F, 155.0F, 400.0F, 170.0F);
			if (_mainWinBgText != null)
			{
				_mainWinBgText.SetFont("Main");
				_mainWinBgText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinBgText.SetTextScale(1.0F, 1.0F);
				_mainWinBgText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Label spans x 125 to 270 (125 + 145) and is right-aligned, so its text ends at x
			// 270, where the Card scrollbar begins.
			_mainWinCardSoundsTextText = w.GetFirstGroup().AddButton("CardSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Card Sounds", 125.0F, 170.0F, 145.0F, 20.0F);
			if (_mainWinCardSoundsTextText != null)
			{
				_mainWinCardSoundsTextText.UseStandardHeight(true);
				_mainWinCardSoundsTextText.SetFont("Main");
				_mainWinCardSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinCardSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinCardSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinCardSoundsTextText.SetTextLanguageToken("General_CardSoundsText");
			}
			else allItemsAdded = false;
			
			// Scrollbar spans x 270 to 495 (270 + 225), which stays 25 units inside the
			// background's right edge at 520.
			_mainWinCardSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("CardSoundsVol", "MWIN_TEXBUT_DEFAULT", "", 270.0F, 170.0F, 225.0F, 20.0F);
			if (_mainWinCardSoundsVolHScrollbar != null)
			{
				_mainWinCardSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinCardSoundsVolHScrollbar.SetFont("Main");
				_mainWinCardSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinCardSoundsVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinCardSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Lowest row at y 290. The label and scrollbar keep the same x spans as the Card row.
			_mainWinEndGameMusicTextText = w.GetFirstGroup().AddButton("EndGameMusicText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "End Game Music", 125.0F, 290.0F, 145.0F, 20.0F);
			if (_mainWinEndGameMusicTextText != null)
			{
				_mainWinEndGameMusicTextText.UseStandardHeight(true);
				_mainWinEndGameMusicTextText.SetFont("Main");
				_mainWinEndGameMusicTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinEndGameMusicTextText.SetTextScale(1.0F, 1.0F);
				_mainWinEndGameMusicTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinEndGameMusicTextText.SetTextLanguageToken("General_EndGameMusic");
			}
			else allItemsAdded = false;
			
			// The End Game Music, Awards and Card scrollbars here differ from the Menu and
			// Controller ones only in the text argument, " " versus "".
			_mainWinEndGameMusicVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("EndGameMusicVol", "MWIN_TEXBUT_DEFAULT", " ", 270.0F, 290.0F, 225.0F, 20.0F);
			if (_mainWinEndGameMusicVolHScrollbar != null)
			{
				_mainWinEndGameMusicVolHScrollbar.UseStandardHeight(true);
				_mainWinEndGameMusicVolHScrollbar.SetFont("Main");
				_mainWinEndGameMusicVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinEndGameMusicVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinEndGameMusicVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Awards row at y 260, one 30-unit step above End Game Music.
			_mainWinAwardsSoundsTextText = w.GetFirstGroup().AddButton("AwardsSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Awards Sounds", 125.0F, 260.0F, 145.0F, 20.0F);
			if (_mainWinAwardsSoundsTextText != null)
			{
				_mainWinAwardsSoundsTextText.UseStandardHeight(true);
				_mainWinAwardsSoundsTextText.SetFont("Main");
				_mainWinAwardsSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinAwardsSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinAwardsSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinAwardsSoundsTextText.SetTextLanguageToken("Sounds_AwardsSounds");
			}
			else allItemsAdded = false;
			
			_mainWinAwardsSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("AwardsSoundsVol", "MWIN_TEXBUT_DEFAULT", " ", 270.0F, 260.0F, 225.0F, 20.0F);
			if (_mainWinAwardsSoundsVolHScrollbar != null)
			{
				_mainWinAwardsSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinAwardsSoundsVolHScrollbar.SetFont("Main");
				_mainWinAwardsSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinAwardsSoundsVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinAwardsSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Menu row at y 230, between the Controller and Awards rows.
			_mainWinMenuSoundsTextText = w.GetFirstGroup().AddButton("MenuSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Menu Sounds", 125.0F, 230.0F, 145.0F, 20.0F);
			if (_mainWinMenuSoundsTextText != null)
			{
				_mainWinMenuSoundsTextText.UseStandardHeight(true);
				_mainWinMenuSoundsTextText.SetFont("Main");
				_mainWinMenuSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinMenuSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinMenuSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinMenuSoundsTextText.SetTextLanguageToken("Sounds_MenuSounds");
			}
			else allItemsAdded = false;
			
			_mainWinMenuSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("MenuSoundsVol", "MWIN_TEXBUT_DEFAULT", "", 270.0F, 230.0F, 225.0F, 20.0F);
			if (_mainWinMenuSoundsVolHScrollbar != null)
			{
				_mainWinMenuSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinMenuSoundsVolHScrollbar.SetFont("Main");
				_mainWinMenuSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinMenuSoundsVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinMenuSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Controller row at y 200. This is the only layout where the controller pair is shown
			// and where its label gets the "Sounds_ControllerSounds" token.
			_mainWinControllerSoundsTextText = w.GetFirstGroup().AddButton("ControllerSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Controller Sounds", 125.0F, 200.0F, 145.0F, 20.0F);
			if (_mainWinControllerSoundsTextText != null)
			{
				_mainWinControllerSoundsTextText.UseStandardHeight(true);
				_mainWinControllerSoundsTextText.SetFont("Main");
				_mainWinControllerSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinControllerSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinControllerSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinControllerSoundsTextText.SetTextLanguageToken("Sounds_ControllerSounds");
			}
			else allItemsAdded = false;
			
			// Same x span as the other scrollbars (270 to 495), so all five scrollbars line up in
			// one column.
			_mainWinControllerSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("ControllerSoundsVol", "MWIN_TEXBUT_DEFAULT", "", 270.0F, 200.0F, 225.0F, 20.0F);
			if (_mainWinControllerSoundsVolHScrollbar != null)
			{
				_mainWinControllerSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinControllerSoundsVolHScrollbar.SetFont("Main");
				_mainWinControllerSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinControllerSoundsVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinControllerSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// One log line covers every failure. Fields for controls that failed stay null, while
			// those that succeeded stay set.
			if (!allItemsAdded) { Engine.Log.Error("Could not add button(s) to window"); return false; }

			return true;
		}

		/// <summary>
		/// Phone-portrait window from y 50 to 415 (50 + 365), 640 wide. It has a title bar titled
		/// "Sounds" with token "Options_SoundsTitle", and a hide button labelled "Back" with token
		/// "Common_ButtonGoBack". It is not movable.
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionIPhonePortrait(Engine.GUI.Collection c)
		{
			_mainWinWindow = null;

			Engine.GUI.Window.CreateInfo ci = new Engine.GUI.Window.CreateInfo
			{
				Type = Engine.GUI.Window.WindowType.Normal,
				X = 0.0F,
				Y = 50.0F,
				W = 640.0F,
				H = 365.0F,
				Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
				HasHideButton = true,
				HasExtraButton = false,
				HasTitleBar = true,
				TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
				HideTexbutId = "MWIN_TEXBUT_DEFAULT",
				ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_DEFAULT",
				TitleFontId = "Main",
				TitleStr = "Sounds",
				HideButtonStr = "Back",
				ExtraButtonStr = null,
				TitleLangToken = "Options_SoundsTitle",
				HideButtonLangToken = "Common_ButtonGoBack",
				ExtraButtonLangToken = null,
			};
			// The collection is tagged PhonePortrait before the window is added.
			c.SetScreenLayout(Engine.Program.Layout.PhonePortrait);
			_mainWinWindow = c.AddWindow("MainWin", ci);
			// Returning here leaves _mainWinWindow null, with no buttons and no controller.
			if (_mainWinWindow == null) { Engine.Log.Error("Could not add window"); return null; }
			// The title is centred and drawn at 0.7 alpha, the same colour the row controls use.
			_mainWinWindow.SetTitleTextColour(1.0F, 1.0F, 1.0F, 0.7F);
			_mainWinWindow.SetTitleTextScale(1.0F, 1.0F);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
			_mainWinWindow.SetExtraSize(0.0F, 0.0F);
			// As in the Normal builder, a button failure is logged but the window is still
			// returned with this controller attached.
			if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow)) Engine.Log.Error("Could not add buttons to window");
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}

		/// <summary>
		/// Phone-portrait controls. Rows are 45 high and 60 apart: Card at y 70, Menu at 130,
		/// Awards at 190 and End Game Music at 250, ending at 295. The Bg and the controller pair
		/// are created and then hidden.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Engine.GUI.Window w)
		{
			_mainWinBgText = null;
			_mainWinCardSoundsTextText = null;
			_mainWinCardSoundsVolHScrollbar = null;
			_mainWinEndGameMusicTextText = null;
			_mainWinEndGameMusicVolHScrollbar = null;
			_mainWinAwardsSoundsTextText = null;
			_mainWinAwardsSoundsVolHScrollbar = null;
			_mainWinMenuSoundsTextText = null;
			_mainWinMenuSoundsVolHScrollbar = null;
			_mainWinControllerSoundsTextText = null;
			_mainWinControllerSoundsVolHScrollbar = null;

			// The fields were cleared just above, so they remain null for a missing window.
			if (w == null) { Engine.Log.Error("No window"); return false; }
			bool allItemsAdded = true;

			// Bg is created as a small 90 by 25 button at (15, 10) and then hidden, so the field
			// and the success flag behave as in the other layouts while nothing is drawn behind
			// the rows.
			_mainWinBgText = w.GetFirstGroup().AddButton("Bg", Engine.GUI.Button.ButtonType.Text, "Back1", "", 15.0F, 10.0F, 90.0F, 25.0F);
			if (_mainWinBgText != null)
			{
				_mainWinBgText.SetFont("Main");
				_mainWinBgText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinBgText.SetTextScale(1.0F, 1.0F);
				_mainWinBgText.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinBgText.Hide();
			}
			else allItemsAdded = false;
			
			// Label spans x 15 to 270 (15 + 255), right-aligned. Its text scale is 0.9, and so is
			// the End Game Music label's; the Awards and Menu labels keep 1.0.
			_mainWinCardSoundsTextText = w.GetFirstGroup().AddButton("CardSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Card Sounds", 15.0F, 70.0F, 255.0F, 45.0F);
			if (_mainWinCardSoundsTextText != null)
			{
				_mainWinCardSoundsTextText.UseStandardHeight(true);
				_mainWinCardSoundsTextText.SetFont("Main");
				_mainWinCardSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinCardSoundsTextText.SetTextScale(0.9F, 0.9F);
				_mainWinCardSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinCardSoundsTextText.SetTextLanguageToken("General_CardSoundsText");
			}
			else allItemsAdded = false;
			
			// Scrollbar spans x 275 to 620 (275 + 345), a 5-unit gap after the label and 20 short
			// of the 640-wide window's edge. Its scale is 0.9, as for the End Game Music and
			// Awards scrollbars; the Menu scrollbar keeps 1.0.
			_mainWinCardSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("CardSoundsVol", "MWIN_TEXBUT_DEFAULT", " ", 275.0F, 70.0F, 345.0F, 45.0F);
			if (_mainWinCardSoundsVolHScrollbar != null)
			{
				_mainWinCardSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinCardSoundsVolHScrollbar.SetFont("Main");
				_mainWinCardSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinCardSoundsVolHScrollbar.SetTextScale(0.9F, 0.9F);
				_mainWinCardSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Bottom row at y 250, ending at 295, inside the 365-high window.
			_mainWinEndGameMusicTextText = w.GetFirstGroup().AddButton("EndGameMusicText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "End Game Music", 15.0F, 250.0F, 255.0F, 45.0F);
			if (_mainWinEndGameMusicTextText != null)
			{
				_mainWinEndGameMusicTextText.UseStandardHeight(true);
				_mainWinEndGameMusicTextText.SetFont("Main");
				_mainWinEndGameMusicTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinEndGameMusicTextText.SetTextScale(0.9F, 0.9F);
				_mainWinEndGameMusicTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinEndGameMusicTextText.SetTextLanguageToken("General_EndGameMusic");
			}
			else allItemsAdded = false;
			
			_mainWinEndGameMusicVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("EndGameMusicVol", "MWIN_TEXBUT_DEFAULT", " ", 275.0F, 250.0F, 345.0F, 45.0F);
			if (_mainWinEndGameMusicVolHScrollbar != null)
			{
				_mainWinEndGameMusicVolHScrollbar.UseStandardHeight(true);
				_mainWinEndGameMusicVolHScrollbar.SetFont("Main");
				_mainWinEndGameMusicVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinEndGameMusicVolHScrollbar.SetTextScale(0.9F, 0.9F);
				_mainWinEndGameMusicVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Awards row at y 190. Its label stays at scale 1.0 while its scrollbar uses 0.9.
			_mainWinAwardsSoundsTextText = w.GetFirstGroup().AddButton("AwardsSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Awards Sounds", 15.0F, 190.0F, 255.0F, 45.0F);
			if (_mainWinAwardsSoundsTextText != null)
			{
				_mainWinAwardsSoundsTextText.UseStandardHeight(true);
				_mainWinAwardsSoundsTextText.SetFont("Main");
				_mainWinAwardsSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinAwardsSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinAwardsSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinAwardsSoundsTextText.SetTextLanguageToken("Sounds_AwardsSounds");
			}
			else allItemsAdded = false;
			
			_mainWinAwardsSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("AwardsSoundsVol", "MWIN_TEXBUT_DEFAULT", " ", 275.0F, 190.0F, 345.0F, 45.0F);
			if (_mainWinAwardsSoundsVolHScrollbar != null)
			{
				_mainWinAwardsSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinAwardsSoundsVolHScrollbar.SetFont("Main");
				_mainWinAwardsSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinAwardsSoundsVolHScrollbar.SetTextScale(0.9F, 0.9F);
				_mainWinAwardsSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Menu row at y 130. Both its label and its scrollbar stay at scale 1.0.
			_mainWinMenuSoundsTextText = w.GetFirstGroup().AddButton("MenuSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Menu Sounds", 15.0F, 130.0F, 255.0F, 45.0F);
			if (_mainWinMenuSoundsTextText != null)
			{
				_mainWinMenuSoundsTextText.UseStandardHeight(true);
				_mainWinMenuSoundsTextText.SetFont("Main");
				_mainWinMenuSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinMenuSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinMenuSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinMenuSoundsTextText.SetTextLanguageToken("Sounds_MenuSounds");
			}
			else allItemsAdded = false;
			
			_mainWinMenuSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("MenuSoundsVol", "MWIN_TEXBUT_DEFAULT", "", 275.0F, 130.0F, 345.0F, 45.0F);
			if (_mainWinMenuSoundsVolHScrollbar != null)
			{
				_mainWinMenuSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinMenuSoundsVolHScrollbar.SetFont("Main");
				_mainWinMenuSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinMenuSoundsVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinMenuSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Controller label at (55, 5.02), 145 wide, hidden and with no language token. It is
			// the only label in this layout whose width differs from the 255 used by the others.
			_mainWinControllerSoundsTextText = w.GetFirstGroup().AddButton("ControllerSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Controller Sounds", 55.0F, 5.02F, 145.0F, 45.0F);
			if (_mainWinControllerSoundsTextText != null)
			{
				_mainWinControllerSoundsTextText.UseStandardHeight(true);
				_mainWinControllerSoundsTextText.SetFont("Main");
				_mainWinControllerSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinControllerSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinControllerSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinControllerSoundsTextText.Hide();
			}
			else allItemsAdded = false;
			
			// Controller scrollbar spans x 200 to 425 at the same y as its label, and is hidden as
			// well.
			_mainWinControllerSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("ControllerSoundsVol", "MWIN_TEXBUT_DEFAULT", "", 200.0F, 5.02F, 225.0F, 45.0F);
			if (_mainWinControllerSoundsVolHScrollbar != null)
			{
				_mainWinControllerSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinControllerSoundsVolHScrollbar.SetFont("Main");
				_mainWinControllerSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinControllerSoundsVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinControllerSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinControllerSoundsVolHScrollbar.Hide();
			}
			else allItemsAdded = false;
			
			// Hidden controls still count as added, so hiding never causes a false result.
			if (!allItemsAdded) { Engine.Log.Error("Could not add button(s) to window"); return false; }

			return true;
		}

		/// <summary>
		/// Phone-landscape window from y 55 down to 480 (55 + 425), 640 wide. It has the same title
		/// and hide-button settings as phone portrait and is tagged PhoneLandscape.
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionIPhoneLandscape(Engine.GUI.Collection c)
		{
			_mainWinWindow = null;

			Engine.GUI.Window.CreateInfo ci = new Engine.GUI.Window.CreateInfo
			{
				Type = Engine.GUI.Window.WindowType.Normal,
				X = 0.0F,
				Y = 55.0F,
				W = 640.0F,
				H = 425.0F,
				Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
				HasHideButton = true,
				HasExtraButton = false,
				HasTitleBar = true,
				TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
				HideTexbutId = "MWIN_TEXBUT_DEFAULT",
				ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_DEFAULT",
				TitleFontId = "Main",
				TitleStr = "Sounds",
				HideButtonStr = "Back",
				ExtraButtonStr = null,
				TitleLangToken = "Options_SoundsTitle",
				HideButtonLangToken = "Common_ButtonGoBack",
				ExtraButtonLangToken = null,
			};
			// The collection is tagged PhoneLandscape before the window is added.
			c.SetScreenLayout(Engine.Program.Layout.PhoneLandscape);
			_mainWinWindow = c.AddWindow("MainWin", ci);
			// Returning here leaves _mainWinWindow null, with no buttons and no controller.
			if (_mainWinWindow == null) { Engine.Log.Error("Could not add window"); return null; }
			// The title is centred at 0.7 alpha, as in phone portrait.
			_mainWinWindow.SetTitleTextColour(1.0F, 1.0F, 1.0F, 0.7F);
			_mainWinWindow.SetTitleTextScale(1.0F, 1.0F);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
			_mainWinWindow.SetExtraSize(0.0F, 0.0F);
			// A button failure is logged only; the window is still returned with this controller
			// attached.
			if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow)) Engine.Log.Error("Could not add buttons to window");
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}

		/// <summary>
		/// Phone-landscape controls. Rows are 50 high and 65 apart: Card at y 90, Menu at 155,
		/// Awards at 220 and End Game Music at 285, ending at 335. The Bg and the controller pair
		/// are hidden.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Engine.GUI.Window w)
		{
			_mainWinBgText = null;
			_mainWinCardSoundsTextText = null;
			_mainWinCardSoundsVolHScrollbar = null;
			_mainWinEndGameMusicTextText = null;
			_mainWinEndGameMusicVolHScrollbar = null;
			_mainWinAwardsSoundsTextText = null;
			_mainWinAwardsSoundsVolHScrollbar = null;
			_mainWinMenuSoundsTextText = null;
			_mainWinMenuSoundsVolHScrollbar = null;
			_mainWinControllerSoundsTextText = null;
			_mainWinControllerSoundsVolHScrollbar = null;

			// A null window leaves all fields null, because they were cleared first.
			if (w == null) { Engine.Log.Error("No window"); return false; }
			bool allItemsAdded = true;

			// Bg is a 55 by 45 button at (10, 10), hidden at once.
			_mainWinBgText = w.GetFirstGroup().AddButton("Bg", Engine.GUI.Button.ButtonType.Text, "Back1", "", 10.0F, 10.0F, 55.0F, 45.0F);
			if (_mainWinBgText != null)
			{
				_mainWinBgText.SetFont("Main");
				_mainWinBgText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinBgText.SetTextScale(1.0F, 1.0F);
				_mainWinBgText.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinBgText.Hide();
			}
			else allItemsAdded = false;
			
			// Label spans x 10 to 215 (10 + 205). The Card and End Game Music labels and their
			// scrollbars use scale 0.9; the Awards and Menu pairs keep 1.0.
			_mainWinCardSoundsTextText = w.GetFirstGroup().AddButton("CardSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Card Sounds", 10.0F, 90.0F, 205.0F, 50.0F);
			if (_mainWinCardSoundsTextText != null)
			{
				_mainWinCardSoundsTextText.UseStandardHeight(true);
				_mainWinCardSoundsTextText.SetFont("Main");
				_mainWinCardSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinCardSoundsTextText.SetTextScale(0.9F, 0.9F);
				_mainWinCardSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinCardSoundsTextText.SetTextLanguageToken("General_CardSoundsText");
			}
			else allItemsAdded = false;
			
			// Scrollbar spans x 225 to 610 (225 + 385), leaving a 10-unit gap after the label.
			_mainWinCardSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("CardSoundsVol", "MWIN_TEXBUT_DEFAULT", " ", 225.0F, 90.0F, 385.0F, 50.0F);
			if (_mainWinCardSoundsVolHScrollbar != null)
			{
				_mainWinCardSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinCardSoundsVolHScrollbar.SetFont("Main");
				_mainWinCardSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinCardSoundsVolHScrollbar.SetTextScale(0.9F, 0.9F);
				_mainWinCardSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Lowest row at y 285, ending at 335.
			_mainWinEndGameMusicTextText = w.GetFirstGroup().AddButton("EndGameMusicText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "End Game Music", 10.0F, 285.0F, 205.0F, 50.0F);
			if (_mainWinEndGameMusicTextText != null)
			{
				_mainWinEndGameMusicTextText.UseStandardHeight(true);
				_mainWinEndGameMusicTextText.SetFont("Main");
				_mainWinEndGameMusicTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinEndGameMusicTextText.SetTextScale(0.9F, 0.9F);
				_mainWinEndGameMusicTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinEndGameMusicTextText.SetTextLanguageToken("General_EndGameMusic");
			}
			else allItemsAdded = false;
			
			_mainWinEndGameMusicVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("EndGameMusicVol", "MWIN_TEXBUT_DEFAULT", " ", 225.0F, 285.0F, 385.0F, 50.0F);
			if (_mainWinEndGameMusicVolHScrollbar != null)
			{
				_mainWinEndGameMusicVolHScrollbar.UseStandardHeight(true);
				_mainWinEndGameMusicVolHScrollbar.SetFont("Main");
				_mainWinEndGameMusicVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinEndGameMusicVolHScrollbar.SetTextScale(0.9F, 0.9F);
				_mainWinEndGameMusicVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Awards row at y 220, one 65-unit step above End Game Music.
			_mainWinAwardsSoundsTextText = w.GetFirstGroup().AddButton("AwardsSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Awards Sounds", 10.0F, 220.0F, 205.0F, 50.0F);
			if (_mainWinAwardsSoundsTextText != null)
			{
				_mainWinAwardsSoundsTextText.UseStandardHeight(true);
				_mainWinAwardsSoundsTextText.SetFont("Main");
				_mainWinAwardsSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinAwardsSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinAwardsSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinAwardsSoundsTextText.SetTextLanguageToken("Sounds_AwardsSounds");
			}
			else allItemsAdded = false;
			
			_mainWinAwardsSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("AwardsSoundsVol", "MWIN_TEXBUT_DEFAULT", " ", 225.0F, 220.0F, 385.0F, 50.0F);
			if (_mainWinAwardsSoundsVolHScrollbar != null)
			{
				_mainWinAwardsSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinAwardsSoundsVolHScrollbar.SetFont("Main");
				_mainWinAwardsSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinAwardsSoundsVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinAwardsSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Menu row at y 155, directly below the Card row at 90.
			_mainWinMenuSoundsTextText = w.GetFirstGroup().AddButton("MenuSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Menu Sounds", 10.0F, 155.0F, 205.0F, 50.0F);
			if (_mainWinMenuSoundsTextText != null)
			{
				_mainWinMenuSoundsTextText.UseStandardHeight(true);
				_mainWinMenuSoundsTextText.SetFont("Main");
				_mainWinMenuSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinMenuSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinMenuSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinMenuSoundsTextText.SetTextLanguageToken("Sounds_MenuSounds");
			}
			else allItemsAdded = false;
			
			_mainWinMenuSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("MenuSoundsVol", "MWIN_TEXBUT_DEFAULT", "", 225.0F, 155.0F, 385.0F, 50.0F);
			if (_mainWinMenuSoundsVolHScrollbar != null)
			{
				_mainWinMenuSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinMenuSoundsVolHScrollbar.SetFont("Main");
				_mainWinMenuSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinMenuSoundsVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinMenuSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Controller label spans x 255 to 400 at y 0 and is hidden, with no token. Its
			// scrollbar starts at x 400, right where this label ends.
			_mainWinControllerSoundsTextText = w.GetFirstGroup().AddButton("ControllerSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Controller Sounds", 255.0F, 0.0F, 145.0F, 50.0F);
			if (_mainWinControllerSoundsTextText != null)
			{
				_mainWinControllerSoundsTextText.UseStandardHeight(true);
				_mainWinControllerSoundsTextText.SetFont("Main");
				_mainWinControllerSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinControllerSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinControllerSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinControllerSoundsTextText.Hide();
			}
			else allItemsAdded = false;
			
			// Hidden controller scrollbar spans x 400 to 625 (400 + 225).
			_mainWinControllerSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("ControllerSoundsVol", "MWIN_TEXBUT_DEFAULT", "", 400.0F, 0.0F, 225.0F, 50.0F);
			if (_mainWinControllerSoundsVolHScrollbar != null)
			{
				_mainWinControllerSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinControllerSoundsVolHScrollbar.SetFont("Main");
				_mainWinControllerSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinControllerSoundsVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinControllerSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinControllerSoundsVolHScrollbar.Hide();
			}
			else allItemsAdded = false;

			// The result reflects only whether each add returned a control, not which controls are
			// visible.
			if (!allItemsAdded) { Engine.Log.Error("Could not add button(s) to window"); return false; }

			return true;
		}

		/// <summary>
		/// Tablet-portrait window with the same CreateInfo values as the Normal one: 640 by 480 at
		/// the origin, no title bar or hide button. It tags the collection TabletPortrait instead
		/// of Desktop.
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionIPadPortrait(Engine.GUI.Collection c)
		{
			_mainWinWindow = null;

			Engine.GUI.Window.CreateInfo ci = new Engine.GUI.Window.CreateInfo
			{
				Type = Engine.GUI.Window.WindowType.Normal,
				X = 0.0F,
				Y = 0.0F,
				W = 640.0F,
				H = 480.0F,
				Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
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
			// The collection is tagged TabletPortrait before the window is added.
			c.SetScreenLayout(Engine.Program.Layout.TabletPortrait);
			_mainWinWindow = c.AddWindow("MainWin", ci);
			// Returning here leaves _mainWinWindow null, with no buttons and no controller.
			if (_mainWinWindow == null) { Engine.Log.Error("Could not add window"); return null; }
			// White, opaque, left-aligned title styling, matching the Normal window.
			_mainWinWindow.SetTitleTextColour(1.0F, 1.0F, 1.0F, 1.0F);
			_mainWinWindow.SetTitleTextScale(1.0F, 1.0F);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0.0F, 0.0F);
			// A button failure is logged only; the window is still returned with this controller
			// attached.
			if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow)) Engine.Log.Error("Could not add buttons to window");
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}

		/// <summary>
		/// Tablet-portrait controls. Rows are 30 high and 40 apart: Card at y 165, Menu at 205,
		/// Awards at 245 and End Game Music at 285, ending at 315. All text uses scale 1.0.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadPortrait(Engine.GUI.Window w)
		{
			_mainWinBgText = null;
			_mainWinCardSoundsTextText = null;
			_mainWinCardSoundsVolHScrollbar = null;
			_mainWinEndGameMusicTextText = null;
			_mainWinEndGameMusicVolHScrollbar = null;
			_mainWinAwardsSoundsTextText = null;
			_mainWinAwardsSoundsVolHScrollbar = null;
			_mainWinMenuSoundsTextText = null;
			_mainWinMenuSoundsVolHScrollbar = null;
			_mainWinControllerSoundsTextText = null;
			_mainWinControllerSoundsVolHScrollbar = null;

			// A null window leaves every field null, because they were cleared first.
			if (w == null) { Engine.Log.Error("No window"); return false; }
			bool allItemsAdded = true;

			// Background spans x 25 to 615 (25 + 590) and y 150 to 330 (150 + 180), enclosing the
			// row block from 165 to 315.
			_mainWinBgText = w.GetFirstGroup().AddButton("Bg", Engine.GUI.Button.ButtonType.Text, "Back1", "", 25.0F, 150.0F, 590.0F, 180.0F);
			if (_mainWinBgText != null)
			{
				_mainWinBgText.SetFont("Main");
				_mainWinBgText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinBgText.SetTextScale(1.0F, 1.0F);
				_mainWinBgText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Label spans x 30 to 240 (30 + 210) and is right-aligned toward the scrollbar.
			_mainWinCardSoundsTextText = w.GetFirstGroup().AddButton("CardSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Card Sounds", 30.0F, 165.0F, 210.0F, 30.0F);
			if (_mainWinCardSoundsTextText != null)
			{
				_mainWinCardSoundsTextText.UseStandardHeight(true);
				_mainWinCardSoundsTextText.SetFont("Main");
				_mainWinCardSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinCardSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinCardSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinCardSoundsTextText.SetTextLanguageToken("General_CardSoundsText");
			}
			else allItemsAdded = false;
			
			// Scrollbar spans x 245 to 595 (245 + 350), 20 units inside the background's right
			// edge.
			_mainWinCardSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("CardSoundsVol", "MWIN_TEXBUT_DEFAULT", " ", 245.0F, 165.0F, 350.0F, 30.0F);
			if (_mainWinCardSoundsVolHScrollbar != null)
			{
				_mainWinCardSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinCardSoundsVolHScrollbar.SetFont("Main");
				_mainWinCardSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinCardSoundsVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinCardSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Lowest row at y 285, ending 15 units above the background's bottom at 330.
			_mainWinEndGameMusicTextText = w.GetFirstGroup().AddButton("EndGameMusicText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "End Game Music", 30.0F, 285.0F, 210.0F, 30.0F);
			if (_mainWinEndGameMusicTextText != null)
			{
				_mainWinEndGameMusicTextText.UseStandardHeight(true);
				_mainWinEndGameMusicTextText.SetFont("Main");
				_mainWinEndGameMusicTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinEndGameMusicTextText.SetTextScale(1.0F, 1.0F);
				_mainWinEndGameMusicTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinEndGameMusicTextText.SetTextLanguageToken("General_EndGameMusic");
			}
			else allItemsAdded = false;
			
			_mainWinEndGameMusicVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("EndGameMusicVol", "MWIN_TEXBUT_DEFAULT", " ", 245.0F, 285.0F, 350.0F, 30.0F);
			if (_mainWinEndGameMusicVolHScrollbar != null)
			{
				_mainWinEndGameMusicVolHScrollbar.UseStandardHeight(true);
				_mainWinEndGameMusicVolHScrollbar.SetFont("Main");
				_mainWinEndGameMusicVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinEndGameMusicVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinEndGameMusicVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Awards row at y 245, one 40-unit step above End Game Music.
			_mainWinAwardsSoundsTextText = w.GetFirstGroup().AddButton("AwardsSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Awards Sounds", 30.0F, 245.0F, 210.0F, 30.0F);
			if (_mainWinAwardsSoundsTextText != null)
			{
				_mainWinAwardsSoundsTextText.UseStandardHeight(true);
				_mainWinAwardsSoundsTextText.SetFont("Main");
				_mainWinAwardsSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinAwardsSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinAwardsSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinAwardsSoundsTextText.SetTextLanguageToken("Sounds_AwardsSounds");
			}
			else allItemsAdded = false;
			
			_mainWinAwardsSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("AwardsSoundsVol", "MWIN_TEXBUT_DEFAULT", " ", 245.0F, 245.0F, 350.0F, 30.0F);
			if (_mainWinAwardsSoundsVolHScrollbar != null)
			{
				_mainWinAwardsSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinAwardsSoundsVolHScrollbar.SetFont("Main");
				_mainWinAwardsSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinAwardsSoundsVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinAwardsSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Menu row at y 205, between the Card and Awards rows.
			_mainWinMenuSoundsTextText = w.GetFirstGroup().AddButton("MenuSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Menu Sounds", 30.0F, 205.0F, 210.0F, 30.0F);
			if (_mainWinMenuSoundsTextText != null)
			{
				_mainWinMenuSoundsTextText.UseStandardHeight(true);
				_mainWinMenuSoundsTextText.SetFont("Main");
				_mainWinMenuSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinMenuSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinMenuSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinMenuSoundsTextText.SetTextLanguageToken("Sounds_MenuSounds");
			}
			else allItemsAdded = false;
			
			_mainWinMenuSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("MenuSoundsVol", "MWIN_TEXBUT_DEFAULT", "", 245.0F, 205.0F, 350.0F, 30.0F);
			if (_mainWinMenuSoundsVolHScrollbar != null)
			{
				_mainWinMenuSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinMenuSoundsVolHScrollbar.SetFont("Main");
				_mainWinMenuSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinMenuSoundsVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinMenuSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Controller label spans x 260 to 405 at y 10, hidden and with no token. The scrollbar
			// below starts at 405.
			_mainWinControllerSoundsTextText = w.GetFirstGroup().AddButton("ControllerSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Controller Sounds", 260.0F, 10.0F, 145.0F, 30.0F);
			if (_mainWinControllerSoundsTextText != null)
			{
				_mainWinControllerSoundsTextText.UseStandardHeight(true);
				_mainWinControllerSoundsTextText.SetFont("Main");
				_mainWinControllerSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinControllerSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinControllerSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinControllerSoundsTextText.Hide();
			}
			else allItemsAdded = false;
			
			// Hidden controller scrollbar spans x 405 to 630 (405 + 225).
			_mainWinControllerSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("ControllerSoundsVol", "MWIN_TEXBUT_DEFAULT", "", 405.0F, 10.0F, 225.0F, 30.0F);
			if (_mainWinControllerSoundsVolHScrollbar != null)
			{
				_mainWinControllerSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinControllerSoundsVolHScrollbar.SetFont("Main");
				_mainWinControllerSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinControllerSoundsVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinControllerSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinControllerSoundsVolHScrollbar.Hide();
			}
			else allItemsAdded = false;

			// Hidden controls count as added, so only a null result from AddButton or
			// AddHorzScrollbar makes this false.
			if (!allItemsAdded) { Engine.Log.Error("Could not add button(s) to window"); return false; }

			return true;
		}

		/// <summary>
		/// Tablet-landscape window with the same 640 by 480, title-less CreateInfo as the Normal
		/// and tablet-portrait windows. It tags the collection TabletLandscape.
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionIPadLandscape(Engine.GUI.Collection c)
		{
			_mainWinWindow = null;

			Engine.GUI.Window.CreateInfo ci = new Engine.GUI.Window.CreateInfo
			{
				Type = Engine.GUI.Window.WindowType.Normal,
				X = 0.0F,
				Y = 0.0F,
				W = 640.0F,
				H = 480.0F,
				Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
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
			// The collection is tagged TabletLandscape before the window is added.
			c.SetScreenLayout(Engine.Program.Layout.TabletLandscape);
			_mainWinWindow = c.AddWindow("MainWin", ci);
			// Returning here leaves _mainWinWindow null, with no buttons and no controller.
			if (_mainWinWindow == null) { Engine.Log.Error("Could not add window"); return null; }
			// Unlike the other builders, the title colour here is fully transparent and its scale
			// is zero on both axes.
			_mainWinWindow.SetTitleTextColour(0.0F, 0.0F, 0.0F, 0.0F);
			_mainWinWindow.SetTitleTextScale(0.0F, 0.0F);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0.0F, 0.0F);
			// A button failure is logged only; the window is still returned with this controller
			// attached.
			if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow)) Engine.Log.Error("Could not add buttons to window");
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}

		/// <summary>
		/// Tablet-landscape controls. Rows are 35 high: Card at y 150, Menu at 195, Awards at 245
		/// and End Game Music at 295. The gaps are 45, then 50, then 50. The controller pair is
		/// hidden.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadLandscape(Engine.GUI.Window w)
		{
			_mainWinBgText = null;
			_mainWinCardSoundsTextText = null;
			_mainWinCardSoundsVolHScrollbar = null;
			_mainWinEndGameMusicTextText = null;
			_mainWinEndGameMusicVolHScrollbar = null;
			_mainWinAwardsSoundsTextText = null;
			_mainWinAwardsSoundsVolHScrollbar = null;
			_mainWinMenuSoundsTextText = null;
			_mainWinMenuSoundsVolHScrollbar = null;
			_mainWinControllerSoundsTextText = null;
			_mainWinControllerSoundsVolHScrollbar = null;

			// The fields were cleared above, so a missing window leaves them all null.
			if (w == null) { Engine.Log.Error("No window"); return false; }
			bool allItemsAdded = true;

			// Background spans x 90 to 550 (90 + 460) and y 135 to 345 (135 + 210). The End Game
			// Music row ends at 330 (295 + 35), inside it.
			_mainWinBgText = w.GetFirstGroup().AddButton("Bg", Engine.GUI.Button.ButtonType.Text, "Back1", "", 90.0F, 135.0F, 460.0F, 210.0F);
			if (_mainWinBgText != null)
			{
				_mainWinBgText.SetFont("Main");
				_mainWinBgText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinBgText.SetTextScale(1.0F, 1.0F);
				_mainWinBgText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Label spans x 100 to 275 (100 + 175) and is right-aligned toward the scrollbar.
			_mainWinCardSoundsTextText = w.GetFirstGroup().AddButton("CardSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Card Sounds", 100.0F, 150.0F, 175.0F, 35.0F);
			if (_mainWinCardSoundsTextText != null)
			{
				_mainWinCardSoundsTextText.UseStandardHeight(true);
				_mainWinCardSoundsTextText.SetFont("Main");
				_mainWinCardSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinCardSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinCardSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinCardSoundsTextText.SetTextLanguageToken("General_CardSoundsText");
			}
			else allItemsAdded = false;
			
			// Scrollbar spans x 280 to 525 (280 + 245), 25 units inside the background's right
			// edge at 550.
			_mainWinCardSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("CardSoundsVol", "MWIN_TEXBUT_DEFAULT", " ", 280.0F, 150.0F, 245.0F, 35.0F);
			if (_mainWinCardSoundsVolHScrollbar != null)
			{
				_mainWinCardSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinCardSoundsVolHScrollbar.SetFont("Main");
				_mainWinCardSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinCardSoundsVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinCardSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Lowest row at y 295, ending at 330.
			_mainWinEndGameMusicTextText = w.GetFirstGroup().AddButton("EndGameMusicText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "End Game Music", 100.0F, 295.0F, 175.0F, 35.0F);
			if (_mainWinEndGameMusicTextText != null)
			{
				_mainWinEndGameMusicTextText.UseStandardHeight(true);
				_mainWinEndGameMusicTextText.SetFont("Main");
				_mainWinEndGameMusicTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinEndGameMusicTextText.SetTextScale(1.0F, 1.0F);
				_mainWinEndGameMusicTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinEndGameMusicTextText.SetTextLanguageToken("General_EndGameMusic");
			}
			else allItemsAdded = false;
			
			_mainWinEndGameMusicVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("EndGameMusicVol", "MWIN_TEXBUT_DEFAULT", " ", 280.0F, 295.0F, 245.0F, 35.0F);
			if (_mainWinEndGameMusicVolHScrollbar != null)
			{
				_mainWinEndGameMusicVolHScrollbar.UseStandardHeight(true);
				_mainWinEndGameMusicVolHScrollbar.SetFont("Main");
				_mainWinEndGameMusicVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinEndGameMusicVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinEndGameMusicVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Awards row at y 245, 50 below Menu and 50 above End Game Music.
			_mainWinAwardsSoundsTextText = w.GetFirstGroup().AddButton("AwardsSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Awards Sounds", 100.0F, 245.0F, 175.0F, 35.0F);
			if (_mainWinAwardsSoundsTextText != null)
			{
				_mainWinAwardsSoundsTextText.UseStandardHeight(true);
				_mainWinAwardsSoundsTextText.SetFont("Main");
				_mainWinAwardsSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinAwardsSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinAwardsSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinAwardsSoundsTextText.SetTextLanguageToken("Sounds_AwardsSounds");
			}
			else allItemsAdded = false;
			
			_mainWinAwardsSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("AwardsSoundsVol", "MWIN_TEXBUT_DEFAULT", " ", 280.0F, 245.0F, 245.0F, 35.0F);
			if (_mainWinAwardsSoundsVolHScrollbar != null)
			{
				_mainWinAwardsSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinAwardsSoundsVolHScrollbar.SetFont("Main");
				_mainWinAwardsSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinAwardsSoundsVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinAwardsSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Menu row at y 195, 45 below the Card row.
			_mainWinMenuSoundsTextText = w.GetFirstGroup().AddButton("MenuSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Menu Sounds", 100.0F, 195.0F, 175.0F, 35.0F);
			if (_mainWinMenuSoundsTextText != null)
			{
				_mainWinMenuSoundsTextText.UseStandardHeight(true);
				_mainWinMenuSoundsTextText.SetFont("Main");
				_mainWinMenuSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinMenuSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinMenuSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinMenuSoundsTextText.SetTextLanguageToken("Sounds_MenuSounds");
			}
			else allItemsAdded = false;
			
			_mainWinMenuSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("MenuSoundsVol", "MWIN_TEXBUT_DEFAULT", "", 280.0F, 195.0F, 245.0F, 35.0F);
			if (_mainWinMenuSoundsVolHScrollbar != null)
			{
				_mainWinMenuSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinMenuSoundsVolHScrollbar.SetFont("Main");
				_mainWinMenuSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinMenuSoundsVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinMenuSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else allItemsAdded = false;
			
			// Hidden controller label spans x 260 to 405 at y 10, the same position as in tablet
			// portrait, with a height of 35.
			_mainWinControllerSoundsTextText = w.GetFirstGroup().AddButton("ControllerSoundsText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Controller Sounds", 260.0F, 10.0F, 145.0F, 35.0F);
			if (_mainWinControllerSoundsTextText != null)
			{
				_mainWinControllerSoundsTextText.UseStandardHeight(true);
				_mainWinControllerSoundsTextText.SetFont("Main");
				_mainWinControllerSoundsTextText.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinControllerSoundsTextText.SetTextScale(1.0F, 1.0F);
				_mainWinControllerSoundsTextText.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinControllerSoundsTextText.Hide();
			}
			else allItemsAdded = false;
			
			// Hidden controller scrollbar spans x 405 to 630, again matching tablet portrait apart
			// from its height.
			_mainWinControllerSoundsVolHScrollbar = w.GetFirstGroup().AddHorzScrollbar("ControllerSoundsVol", "MWIN_TEXBUT_DEFAULT", "", 405.0F, 10.0F, 225.0F, 35.0F);
			if (_mainWinControllerSoundsVolHScrollbar != null)
			{
				_mainWinControllerSoundsVolHScrollbar.UseStandardHeight(true);
				_mainWinControllerSoundsVolHScrollbar.SetFont("Main");
				_mainWinControllerSoundsVolHScrollbar.SetTextColour(1.0F, 1.0F, 1.0F, 0.7F);
				_mainWinControllerSoundsVolHScrollbar.SetTextScale(1.0F, 1.0F);
				_mainWinControllerSoundsVolHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinControllerSoundsVolHScrollbar.Hide();
			}
			else allItemsAdded = false;

			// As in every button builder, one error line covers any number of failed adds.
			if (!allItemsAdded) { Engine.Log.Error("Could not add button(s) to window"); return false; }

			return true;
		}

		/// <summary>
		/// Nulls the collection, the window and all eleven control fields, and leaves _program and
		/// the screen binding alone. It only drops these references and makes no call on the
		/// collection, window or controls. The constructors call it before binding to a Screens
		/// object.
		/// </summary>
		public override void RemoveVars()
		{
			_collection = null;
			_mainWinWindow = null;
			_mainWinBgText = null;
			_mainWinCardSoundsTextText = null;
			_mainWinCardSoundsVolHScrollbar = null;
			_mainWinEndGameMusicTextText = null;
			_mainWinEndGameMusicVolHScrollbar = null;
			_mainWinAwardsSoundsTextText = null;
			_mainWinAwardsSoundsVolHScrollbar = null;
			_mainWinMenuSoundsTextText = null;
			_mainWinMenuSoundsVolHScrollbar = null;
			_mainWinControllerSoundsTextText = null;
			_mainWinControllerSoundsVolHScrollbar = null;
		}
	}
}

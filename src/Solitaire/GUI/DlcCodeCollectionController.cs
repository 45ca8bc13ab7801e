/*
 * Builds a code-entry screen: a collection named "DlcCode" holding one window with labels, three
 * text-edit fields and two push buttons, and keeps a reference to each widget. Construction clears
 * every reference and then, when Screens is given, takes the MWin and its program from it.
 * CreateCollection calls AddCollectionToDesktop, which calls AddMainWinWindowToCollectionNormal,
 * which calls AddMainWinWindowButtonsToWindowNormal; each step records what it built in the
 * fields. The overridden tick, render and starting callbacks have empty bodies, and
 * ButtonsCallback returns false for every button.
 */
using System;
using Engine;
using Engine.GUI;

namespace Solitaire.GUI
{
	public class DlcCodeCollectionController : Engine.GUI.CollectionController
	{
		/// <summary>
		/// Copied from _mwin._program whenever an MWin is known; stays null if neither constructor
		/// path nor SetScreensVar supplies one.
		/// </summary>
		public Program _program;
		/// <summary>
		/// Assigned only at the end of a successful AddCollectionToDesktop, so it is null after any
		/// failure there.
		/// </summary>
		public Collection _collection;
		public Window _mainWinWindow;
		/// <summary>
		/// All widget fields are null until AddMainWinWindowButtonsToWindowNormal runs; a widget
		/// whose AddButton call fails stays null, so check before use.
		/// </summary>
		public Button _mainWinBgText;
		public Button _mainWinHeadingText;
		public Button _mainWinBg2Text;
		public Button _mainWinFirstNameTextText;
		public Button _mainWinLastNameTextText;
		public Button _mainWinCodeTextText;
		public Button _mainWinFullVersionNameText;
		public Button _mainWinFirstNameTextEdit;
		public Button _mainWinLastNameTextEdit;
		public Button _mainWinCodeTextEdit;
		public Button _mainWinRedeemButton;
		public Button _mainWinPasteButton;



		public DlcCodeCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
		{
			_program = null;

			// RemoveVars runs before any wiring so every widget reference starts out null.
			RemoveVars();

			if(screens != null) {
				SetScreensVar(screens);
			}

			// If no Screens was passed, _program can still be filled from the _mwin left by the
			// base constructor.
			if(_mwin != null) {
				_program = _mwin._program;
			}
		}


		public DlcCodeCollectionController(Screens screens) : base(screens)
		{
			_program = null;

			// Same sequence as the other constructor; without Screens, _program stays null unless
			// the base constructor set _mwin.
			RemoveVars();

			if(screens != null) {
				SetScreensVar(screens);
			}

			if(_mwin != null) {
				_program = _mwin._program;
			}
		}


		public void SetScreensVar(Screens screens)
		{
			Log.Assert(screens != null && screens.GetMWin() != null, "");

			// The Screens is stored first, then its MWin is cached in _mwin and the MWin's program
			// in _program.
			SetScreens(screens);

			_mwin = screens.GetMWin();
			_program = _mwin._program;
		}


		public bool AddToScreens(Screens screens, FourCharId screenId)
		{
			Log.Assert(screens != null, "");
			// Screens references are refreshed on every call, so registering on a second Screens
			// rebinds _mwin and _program to it.
			SetScreensVar(screens);

			// The result is whatever AddScreen reports for this id and controller.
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


		public override bool CreateCollection(MWin mwinp)
		{
			if(mwinp == null) {
				Log.Error("No mwinp");
				return false;
			}

			// The MWin's own desktop is passed in, so the fallback lookup in
			// AddCollectionToDesktop is not used on this path.
			if(AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null) {
				return false;
			}

			return true;
		}


		public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
		{
			// Cleared first so every early return leaves _collection null rather than pointing at
			// an older collection.
			_collection = null;

			if(mwinp == null) {
				Log.Error("No mwinp");
				return null;
			}

			Desktop desktop1;

			// A null desktop argument falls back to the MWin's default desktop; failure happens
			// only if that is also null.
			if(desktop != null) {
				desktop1 = desktop;
			}
			else {
				desktop1 = mwinp.GetDesktop();

				if(desktop1 == null) {
					Log.Error("Could not get default desktop");
					return null;
				}
			}

			Collection c = desktop1.AddCollection("DlcCode");
			if(c != null) {
				bool added = false;

				// The collection first takes the MWin's layout; AddMainWinWindowToCollectionNormal
				// later sets it to Desktop.
				c.SetScreenLayout(mwinp.GetScreenLayout());

				// Both branches call the same builder, so every layout gets the Desktop window;
				// the added flag keeps it to one call.
				if(!added && mwinp.GetScreenLayout() == Program.Layout.Desktop) {
					// The returned window is not checked, so the collection is still returned and
					// stored even if the window could not be added.
					AddMainWinWindowToCollectionNormal(c);
					added = true;
				}

				if(!added) {
					AddMainWinWindowToCollectionNormal(c);
					added = true;
				}
			}
			else {
				Log.Error("Could not create collection 'DlcCode'");
				return null;
			}

			_collection = c;

			return c;
		}


		/// <summary>
		/// Returns true for any non-null window, because the builder's own success result is not
		/// consulted; only a null window gives false.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
		{
			if(w == null) {
				Log.ErrorDoesNotExist(null);
				return false;
			}

			bool added = false;

			if(layout == Program.Layout.Desktop) {
				AddMainWinWindowButtonsToWindowNormal(w);
				added = true;
			}

			if(!added) {
				AddMainWinWindowButtonsToWindowNormal(w);
				added = true;
			}

			return added;
		}
		/// <summary>
		/// Creates a fixed 640x450 window at (0,30) with a title bar and a "Back" hide button, then
		/// fills it with widgets.
		/// </summary>
		public Window AddMainWinWindowToCollectionNormal(Collection c)
		{
			_mainWinWindow = null;

			Window.CreateInfo ci = new Window.CreateInfo() { Type = Window.WindowType.Normal, 
X = 0, Y = 30, W = 640, H = 450, 
Moveable = Window.MoveableType.NotMoveable, 
HasHideButton = true, HasExtraButton = false, HasTitleBar = true, 
TitleTexbutId = "MWIN_TEXBUT_DEFAULT", HideTexbutId = "MWIN_TEXBUT_DEFAULT", ExtraTexbutId = null, BackTexbutId = "MWIN_TEXBUT_NONE", 
TitleFontId = "Main", TitleStr = "DLC Code", HideButtonStr = "Back", ExtraButtonStr = null, 
TitleLangToken = "DlcCode_Title", HideButtonLangToken = "Common_ButtonGoBack", ExtraButtonLangToken = null };

			// This overwrites the layout copied from the MWin in AddCollectionToDesktop.
			c.SetScreenLayout(Program.Layout.Desktop);
			
			_mainWinWindow = c.AddWindow("MainWin", ci);
			if(_mainWinWindow == null) {
				Log.Error("Could not add window");
				return null;
			}

			// Title text is white at 0.7 alpha, the same colour used for every widget's text
			// below.
			_mainWinWindow.SetTitleTextColour(1, 1, 1, 0.7F);
			_mainWinWindow.SetTitleTextScale(1, 1);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);

			_mainWinWindow.SetExtraSize(0, 0);

			// A partial widget failure is only logged; the window is still attached to this
			// controller and returned.
			if(!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow)) Log.Error("Could not add buttons to window");

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}
		public bool AddMainWinWindowButtonsToWindowNormal(Window w)
		{
			// Every reference is reset first so a rebuild or a failed add leaves no stale widget
			// from an earlier window.
			_mainWinBgText = null;
			_mainWinHeadingText = null;
			_mainWinBg2Text = null;
			_mainWinFirstNameTextText = null;
			_mainWinLastNameTextText = null;
			_mainWinCodeTextText = null;
			_mainWinFullVersionNameText = null;
			_mainWinFirstNameTextEdit = null;
			_mainWinLastNameTextEdit = null;
			_mainWinCodeTextEdit = null;
			_mainWinRedeemButton = null;
			_mainWinPasteButton = null;

			if(w == null) {
				Log.Error("No window");
				return false;
			}

			// Each widget is added independently; a failed add clears this flag but does not stop
			// the remaining adds.
			bool addedAll = true;

			//Bg
			_mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 80, 10, 480, 295);
			// Arguments after the text are x, y, w, h in window units: 80 + 480 = 560, leaving an
			// 80-unit margin on each side of the 640-wide window.
			if(_mainWinBgText != null) {
				_mainWinBgText.SetFont("Main");
				_mainWinBgText.SetTextColour(1, 1, 1, 0.7F);
				_mainWinBgText.SetTextScale(1, 1);
				_mainWinBgText.SetTextAlign(Font.TextAlign.Center);
			}
			else {
				addedAll = false;
			}

			//Heading
			_mainWinHeadingText = w.GetFirstGroup().AddButton("Heading", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Enter the code you received when you purchased:", 115, 15, 410, 35);
			if(_mainWinHeadingText != null) {
				_mainWinHeadingText.SetFont("Main");
				_mainWinHeadingText.SetTextColour(1, 1, 1, 0.7F);
				_mainWinHeadingText.SetTextScale(1, 1);
				_mainWinHeadingText.SetTextAlign(Font.TextAlign.Center);

				_mainWinHeadingText.SetTextLanguageToken("Upgrades_EnterCodeDetails");
			}
			else {
				addedAll = false;
			}

			//Bg2
			_mainWinBg2Text = w.GetFirstGroup().AddButton("Bg2", Button.ButtonType.Text, "Back3", "", 95, 60, 460, 160);
			// The inner panel spans x 95–555 and y 60–220, behind the three label and field rows
			// at y 80, 125 and 170.
			if(_mainWinBg2Text != null) {
				_mainWinBg2Text.SetFont("Main");
				_mainWinBg2Text.SetTextColour(1, 1, 1, 0.7F);
				_mainWinBg2Text.SetTextScale(1, 1);
				_mainWinBg2Text.SetTextAlign(Font.TextAlign.Center);
			}
			else {
				addedAll = false;
			}

			//FirstNameText
			_mainWinFirstNameTextText = w.GetFirstGroup().AddButton("FirstNameText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "First Name:", 105, 80, 80, 30);
			// Labels span x 105–185 and are right-aligned, so their text ends 5 units before the
			// edit fields that start at x 190.
			if(_mainWinFirstNameTextText != null) {
				_mainWinFirstNameTextText.SetFont("Main");
				_mainWinFirstNameTextText.SetTextColour(1, 1, 1, 0.7F);
				_mainWinFirstNameTextText.SetTextScale(1, 1);
				_mainWinFirstNameTextText.SetTextAlign(Font.TextAlign.Right);

				_mainWinFirstNameTextText.SetTextLanguageToken("Reg_EnterKeyFirstName");
				// The button colour is set apart from the text colour set above.
				_mainWinFirstNameTextText.SetColour(1, 1, 1, 0.7846167F);
			}
			else {
				addedAll = false;
			}

			//LastNameText
			_mainWinLastNameTextText = w.GetFirstGroup().AddButton("LastNameText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Last Name:", 105, 125, 80, 30);
			if(_mainWinLastNameTextText != null) {
				_mainWinLastNameTextText.SetFont("Main");
				_mainWinLastNameTextText.SetTextColour(1, 1, 1, 0.7F);
				_mainWinLastNameTextText.SetTextScale(1, 1);
				_mainWinLastNameTextText.SetTextAlign(Font.TextAlign.Right);

				_mainWinLastNameTextText.SetTextLanguageToken("Reg_EnterKeyLastName");
				_mainWinLastNameTextText.SetColour(1, 1, 1, 0.7846167F);
			}
			else {
				addedAll = false;
			}

			//CodeText
			_mainWinCodeTextText = w.GetFirstGroup().AddButton("CodeText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Code:", 105, 170, 80, 30);
			if(_mainWinCodeTextText != null) {
				_mainWinCodeTextText.SetFont("Main");
				_mainWinCodeTextText.SetTextColour(1, 1, 1, 0.7F);
				_mainWinCodeTextText.SetTextScale(1, 1);
				_mainWinCodeTextText.SetTextAlign(Font.TextAlign.Right);

				_mainWinCodeTextText.SetTextLanguageToken("DlcCode_Code");
				_mainWinCodeTextText.SetColour(1, 1, 1, 0.7846167F);
			}
			else {
				addedAll = false;
			}

			//FullVersionName
			_mainWinFullVersionNameText = w.GetFirstGroup().AddButton("FullVersionName", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Note: If you copy the code in your email you can paste it here using the paste button.", 87.5F, 225, 465, 20);
			if(_mainWinFullVersionNameText != null) {
				// Standard height is switched on here, so the 20 given at creation may not be the
				// final height.
				_mainWinFullVersionNameText.UseStandardHeight(true);

				_mainWinFullVersionNameText.SetFont("Main");
				_mainWinFullVersionNameText.SetTextColour(1, 1, 1, 0.7F);
				_mainWinFullVersionNameText.SetTextScale(0.75F, 0.9F);
				_mainWinFullVersionNameText.SetTextAlign(Font.TextAlign.Center);

				_mainWinFullVersionNameText.SetTextLanguageToken("DlcCode_FullVersionName");
				_mainWinFullVersionNameText.SetColour(1, 1, 1, 0.6307715F);
			}
			else {
				addedAll = false;
			}

			//FirstName
			_mainWinFirstNameTextEdit = w.GetFirstGroup().AddButton("FirstName", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 190, 80, 160, 30);
			if(_mainWinFirstNameTextEdit != null) {
				// FirstName is set as the focus button of its parent window; no other field is.
				_mainWinFirstNameTextEdit.SetFocusButtonForParentWindow();

				_mainWinFirstNameTextEdit.SetFont("Main");
				_mainWinFirstNameTextEdit.SetTextColour(1, 1, 1, 0.7F);
				_mainWinFirstNameTextEdit.SetTextScale(0.9F, 0.9F);
				_mainWinFirstNameTextEdit.SetTextAlign(Font.TextAlign.Left);
			}
			else {
				addedAll = false;
			}

			//LastName
			_mainWinLastNameTextEdit = w.GetFirstGroup().AddButton("LastName", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 190, 125, 160, 30);
			if(_mainWinLastNameTextEdit != null) {
				_mainWinLastNameTextEdit.SetFont("Main");
				_mainWinLastNameTextEdit.SetTextColour(1, 1, 1, 0.7F);
				_mainWinLastNameTextEdit.SetTextScale(0.9F, 0.9F);
				_mainWinLastNameTextEdit.SetTextAlign(Font.TextAlign.Left);
			}
			else {
				addedAll = false;
			}

			//Code
			_mainWinCodeTextEdit = w.GetFirstGroup().AddButton("Code", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 190, 170, 355, 30);
			if(_mainWinCodeTextEdit != null) {
				_mainWinCodeTextEdit.SetFont("Main");
				_mainWinCodeTextEdit.SetTextColour(1, 1, 1, 0.7F);
				_mainWinCodeTextEdit.SetTextScale(0.9F, 0.9F);
				_mainWinCodeTextEdit.SetTextAlign(Font.TextAlign.Left);
			}
			else {
				addedAll = false;
			}

			//Redeem
			_mainWinRedeemButton = w.GetFirstGroup().AddButton("Redeem", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Activate", 260, 260, 120, 30);
			if(_mainWinRedeemButton != null) {
				_mainWinRedeemButton.SetFont("Main");
				_mainWinRedeemButton.SetTextColour(1, 1, 1, 0.7F);
				_mainWinRedeemButton.SetTextScale(1, 1);
				_mainWinRedeemButton.SetTextAlign(Font.TextAlign.Center);

				_mainWinRedeemButton.SetTextLanguageToken("DlcCode_Redeem");
			}
			else {
				addedAll = false;
			}

			//Paste
			_mainWinPasteButton = w.GetFirstGroup().AddButton("Paste", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Paste", 495, 145, 45, 20);
			if(_mainWinPasteButton != null) {
				_mainWinPasteButton.UseStandardHeight(true);

				_mainWinPasteButton.SetFont("Main");
				_mainWinPasteButton.SetTextColour(1, 1, 1, 0.7F);
				_mainWinPasteButton.SetTextScale(0.9F, 0.9F);
				_mainWinPasteButton.SetTextAlign(Font.TextAlign.Center);

				_mainWinPasteButton.SetTextLanguageToken("DlcCode_Paste");
			}
			else {
				addedAll = false;
			}

			// One failure makes the call return false, but the widgets that were added stay in the
			// window and in their fields.
			if(!addedAll) {
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}


		/// <summary>
		/// Only drops this controller's references; nothing is removed from the collection or
		/// window here.
		/// </summary>
		public override void RemoveVars()
		{
			_collection = null;
			_mainWinWindow = null;
			_mainWinBgText = null;
			_mainWinHeadingText = null;
			_mainWinBg2Text = null;
			_mainWinFirstNameTextText = null;
			_mainWinLastNameTextText = null;
			_mainWinCodeTextText = null;
			_mainWinFullVersionNameText = null;
			_mainWinFirstNameTextEdit = null;
			_mainWinLastNameTextEdit = null;
			_mainWinCodeTextEdit = null;
			_mainWinRedeemButton = null;
			_mainWinPasteButton = null;
		}
	}
}

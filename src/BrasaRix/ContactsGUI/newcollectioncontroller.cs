/*
 * Builds the "Create New Contact" screen. A controller creates a collection named "New" on a
 * desktop and fills it with one window holding three labelled text fields (first name, last name,
 * e-mail), an OK button, a Paste button and a "Required" note. AddCollectionToDesktop reads the
 * screen layout from the MWin and picks one of five window builders. Each builder creates the
 * window with fixed coordinates for that layout, then calls its matching control builder, which
 * stores every control in this object's public fields. The constructors and SetScreensVar link the
 * controller to a Screens object and take _program from its MWin, while the start, tick, render
 * and button callbacks are empty, so the controller only builds the view.
 */
using System;

using Engine;
using Engine.GUI;
using static Engine.Font;

namespace BrasaRix.ContactsGUI
{
	/// <summary>
	/// Subclass of CollectionController whose state is the collection, the window and the nine
	/// controls it creates. Every field is public and is overwritten each time a builder runs, so
	/// it refers only to the most recently built window.
	/// </summary>
	public class NewCollectionController : CollectionController
	{
		/// <summary>
		/// Program instance taken from the MWin; stays null when no MWin is available during
		/// construction.
		/// </summary>
		public Program						_program;
		/// <summary>
		/// Collection made by the last AddCollectionToDesktop call, or null if that call failed or
		/// RemoveVars ran since.
		/// </summary>
		public Collection					_collection;
		/// <summary>
		/// The "MainWin" window from the last window builder that ran; null when its AddWindow call
		/// failed.
		/// </summary>
		public Window						_mainWinWindow;
		/// <summary>
		/// The controls below are all Button objects. Whether one acts as a push button, static
		/// text or editable text is chosen by the ButtonType passed to AddButton when it is
		/// created.
		/// </summary>
		public Button						_mainWinOKButton;
		public Button						_mainWinFirstNameLabelText;
		public Button						_mainWinFirstNameTextEdit;
		public Button						_mainWinLastNameLabelText;
		public Button						_mainWinLastNameTextEdit;
		public Button						_mainWinEMailLabelText;
		public Button						_mainWinEMailTextEdit;
		public Button						_mainWinRequiredLabelText;
		public Button						_mainWinPasteEmailButton;
		
		/// <summary>
		/// Builds the controller from an MWin and an optional Screens; the base constructor
		/// receives both before any field here is set.
		/// </summary>
		public NewCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
		{
			// _program is reset here and RemoveVars clears the rest, so every reference field
			// starts out null.
			_program = null;
			// RemoveVars clears the collection, the window and all nine control fields, so a fresh
			// controller holds no references until a builder runs.
			RemoveVars();
			// With a Screens object, SetScreensVar asserts that it has an MWin and overwrites
			// _mwin and _program from it, so _mwin then comes from screens whatever the base
			// constructor stored.
			if (screens != null) SetScreensVar(screens);
			// Covers the case where screens is null: _program is read from whatever _mwin the base
			// constructor left, and stays null if there is none.
			if (_mwin != null) _program = _mwin._program;
		}
		/// <summary>
		/// Same setup as the two-argument constructor but without an MWin argument, so _mwin can
		/// only come from the base constructor or from screens.
		/// </summary>
		public NewCollectionController(Screens screens) : base(screens)
		{
			_program = null;
			RemoveVars();
			if (screens != null) 
			{ 
				SetScreensVar(screens);
			}
			// When screens was given, this repeats the assignment SetScreensVar already made; when
			// it was null, this is the only way _program gets set.
			if (_mwin != null) _program = _mwin._program;
		}
		/// <summary>
		/// Links the controller to a Screens object: hands it to the base class, then copies its
		/// MWin into _mwin and that MWin's program into _program. Both screens and its MWin must be
		/// non-null; the assert checks both before _mwin._program is read.
		/// </summary>
		public void SetScreensVar(Screens screens)
		{
			Log.Assert(screens != null && screens.GetMWin() != null, "");
			SetScreens(screens);
			_mwin = screens.GetMWin();
			_program = _mwin._program;
		}
		/// <summary>
		/// Registers this controller with screens under screenId and returns whatever AddScreen
		/// returns.
		/// </summary>
		public bool AddToScreens(Screens screens, FourCharId screenId)
		{
			Log.Assert(screens != null, "");
			SetScreensVar(screens);
			// SetScreensVar has already run, so _mwin and _program are set by the time AddScreen
			// receives the controller.
			return screens.AddScreen(screenId, this);
		}
		/// <summary>
		/// Empty: nothing is prepared when the screen starts, and extraData is ignored.
		/// </summary>
		public override void StartingCB(System.Object extraData)
		{
		}
		/// <summary>
		/// No per-frame work is done here.
		/// </summary>
		public override void TickCB()
		{
		}
		/// <summary>
		/// Nothing is drawn here for any render stage.
		/// </summary>
		public override void RenderCB(RenderStage renderStage)
		{
		}
		/// <summary>
		/// Returns false for every button and callback info, whether the OK button, the Paste
		/// button or any other control raised it.
		/// </summary>
		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			return false;
		}
		/// <summary>
		/// Builds the collection on the MWin's default desktop and reduces the result to a bool. It
		/// returns false when mwinp is null or when AddCollectionToDesktop returns null.
		/// </summary>
		public override bool CreateCollection(MWin mwinp)
		{
			if (mwinp == null)
			{ Log.Error("No mwinp"); return false; }
			// GetDesktop may return null here; AddCollectionToDesktop then asks mwinp again and
			// logs that failure itself.
			if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null) return false;
			return true;
		}
		/// <summary>
		/// Creates collection "New" on desktop, or on mwinp's default desktop when desktop is null,
		/// then adds the window for the MWin's current layout. It returns the collection and stores
		/// it in _collection. It returns null, with _collection null, when mwinp is null, no
		/// desktop is found, or AddCollection fails. A failure inside the window builder is only
		/// logged and does not make this method return null.
		/// </summary>
		public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
		{
			// Cleared first so that every early return leaves _collection null rather than
			// pointing at a collection from an earlier call.
			_collection = null;
			if (mwinp == null)
			{ Log.Error("No mwinp"); return null; }
			Desktop d;
			// An explicit desktop takes priority; the default one is fetched only when none was
			// given.
			if (desktop != null) d = desktop;
			else
			{
				d = mwinp.GetDesktop();
				if (d == null)
				{ Log.Error("Could not get default desktop"); return null; }
			}
			// The collection name is the same fixed "New" on every call.
			Collection c = d.AddCollection("New");
			if (c != null)
			{
				bool added = false;
				// The collection gets the MWin's layout first; each window builder below then sets
				// its own layout again before adding the window.
				c.SetScreenLayout(mwinp.GetScreenLayout());
				// Each test calls GetScreenLayout again and compares it with one layout, then runs
				// that layout's builder. Example: PhoneLandscape runs the landscape phone builder,
				// which gives a 640 by 425 window at y 55.
				if (mwinp.GetScreenLayout() == Program.Layout.Desktop)
				{ AddMainWinWindowToCollectionNormal(c); added = true; }
				if (mwinp.GetScreenLayout() == Program.Layout.PhonePortrait)
				{ AddMainWinWindowToCollectionIPhonePortrait(c); added = true; }
				if (mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape)
				{ AddMainWinWindowToCollectionIPhoneLandscape(c); added = true; }
				if (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
				{ AddMainWinWindowToCollectionIPadPortrait(c); added = true; }
				if (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
				{ AddMainWinWindowToCollectionIPadLandscape(c); added = true; }
				if (!added && mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
				{ AddMainWinWindowToCollectionIPhonePortrait(c); added = true; }
				if (!added && mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
				{ AddMainWinWindowToCollectionIPhoneLandscape(c); added = true; }
				// A layout that none of the tests took falls back to the desktop builder. That
				// builder then sets the collection's layout to Desktop, replacing the value copied
				// from mwinp.
				if (!added)
				{ AddMainWinWindowToCollectionNormal(c); added = true; }
			}
			else
			{ Log.Error("Could not create collection 'New'"); return null; }
			// Set only on the success path; the window and controls were already stored by the
			// builder.
			_collection = c;
			return c;
		}
		/// <summary>
		/// Adds the nine controls to an existing window using the builder for layout, with the same
		/// choice and fallback as AddCollectionToDesktop, but without creating a window or changing
		/// any collection's layout. It returns false only when w is null. Past that check every
		/// path sets added, and the chosen builder's own bool is not passed on, so a builder that
		/// fails to add a control still yields true here.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
		{
			if (w == null)
			{ Log.ErrorDoesNotExist(null); return false; }
			// Not reset by any branch below; each matching branch sets it to true.
			bool added = false;
			if (layout == Program.Layout.Desktop)
			{ AddMainWinWindowButtonsToWindowNormal(w); added = true; }
			if (layout == Program.Layout.PhonePortrait)
			{ AddMainWinWindowButtonsToWindowIPhonePortrait(w); added = true; }
			if (layout == Program.Layout.PhoneLandscape)
			{ AddMainWinWindowButtonsToWindowIPhoneLandscape(w); added = true; }
			if (layout == Program.Layout.TabletPortrait)
			{ AddMainWinWindowButtonsToWindowIPadPortrait(w); added = true; }
			if (layout == Program.Layout.TabletLandscape)
			{ AddMainWinWindowButtonsToWindowIPadLandscape(w); added = true; }
			if (!added && layout == Program.Layout.TabletPortrait)
			{ AddMainWinWindowButtonsToWindowIPhonePortrait(w); added = true; }
			if (!added && layout == Program.Layout.TabletLandscape)
			{ AddMainWinWindowButtonsToWindowIPhoneLandscape(w); added = true; }
			if (!added)
			{ AddMainWinWindowButtonsToWindowNormal(w); added = true; }
			return added;
		}

		/// <summary>
		/// Desktop builder: adds a movable 315 by 275 window titled "Create New Contact" with a
		/// "Back" hide button and no extra button. It fills the window through
		/// AddMainWinWindowButtonsToWindowNormal and registers this controller on it. It returns
		/// the window, or null when AddWindow fails.
		/// </summary>
		public Window AddMainWinWindowToCollectionNormal(Collection c)
		{
			// Cleared first so a failed AddWindow leaves _mainWinWindow null instead of pointing
			// at an older window.
			_mainWinWindow = null;
			Window.CreateInfo mainWinCI = new Window.CreateInfo();
			mainWinCI.Type = Window.WindowType.Normal;
			// Placed so the window's centre is at (162.5 + 315 / 2, 102.5 + 275 / 2) = (320, 240).
			// The other layouts' windows, all 640 wide at x 0, share the same horizontal centre of
			// 320.
			mainWinCI.X = 162.5f; mainWinCI.Y = 102.5f;
			mainWinCI.W = 315; mainWinCI.H = 275;
			mainWinCI.Moveable = Window.MoveableType.MoveableFromTitleBar;
			mainWinCI.HasHideButton = true;
			mainWinCI.HasExtraButton = false;
			mainWinCI.HasTitleBar = true;
			// The title, hide and back areas all use the default texbut id; ExtraTexbutId is null
			// because HasExtraButton is false.
			mainWinCI.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
			mainWinCI.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
			mainWinCI.ExtraTexbutId = null;
			mainWinCI.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
			mainWinCI.TitleFontId = "Main";
			mainWinCI.TitleStr = "Create New Contact";
			mainWinCI.HideButtonStr = "Back";
			mainWinCI.ExtraButtonStr = null;
			mainWinCI.TitleLangToken = "ContactsNew_Title";
			mainWinCI.HideButtonLangToken = "Common_ButtonGoBack";
			mainWinCI.ExtraButtonLangToken = null;
			// Sets the collection's layout to Desktop even when this builder was reached as the
			// fallback for another layout.
			c.SetScreenLayout(Program.Layout.Desktop);
			// Every builder names its window "MainWin", so the per-layout windows differ only in
			// geometry and control positions.
			_mainWinWindow = c.AddWindow("MainWin", in mainWinCI);
			if (_mainWinWindow == null)
			{ Log.Error("Could not add window"); return null; }
			// Title text is drawn white at 0.7 alpha, unscaled and centred; every label and
			// control text in this file uses the same colour and scale.
			_mainWinWindow.SetTitleTextColour(1, 1, 1, 0.7f);
			_mainWinWindow.SetTitleTextScale(1f, 1f);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Center);
			_mainWinWindow.SetExtraSize(0, 0);
			// A failure here is only logged: the window is still given its controller and
			// returned, and any control that could not be added is left null in its field.
			if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow)) 
			{ Log.Error("Could not add buttons to window"); }
			// Registered after the controls exist, and on every path that created the window,
			// including the one where a control failed.
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}
		/// <summary>
		/// Adds the desktop controls to w's first group and stores them in the nine fields. It
		/// returns false when w is null or when at least one AddButton call returned null. In the
		/// second case the controls that were added stay in the window and in their fields, and
		/// only the failed ones are null.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowNormal(Window w)
		{
			// All nine fields are cleared before the null check, so neither a null window nor a
			// failed AddButton leaves a reference to a control from an earlier build.
			_mainWinOKButton = null;
			_mainWinFirstNameLabelText = null;
			_mainWinFirstNameTextEdit = null;
			_mainWinLastNameLabelText = null;
			_mainWinLastNameTextEdit = null;
			_mainWinEMailLabelText = null;
			_mainWinEMailTextEdit = null;
			_mainWinRequiredLabelText = null;
			_mainWinPasteEmailButton = null;
			// A null window logs and returns false, with all nine fields already null.
			if (w == null)
			{ Log.Error("No window"); return false; }
			// Set to false by any failed AddButton below; the remaining controls are still
			// attempted, so one failure does not stop the rest.
			bool addSuccess = true;
			// The OK button is 65 wide at x 125, so its centre is 125 + 32.5 = 157.5, half of the
			// 315-wide window. Unlike every control in the other four layouts, the OK and Paste
			// buttons here skip UseStandardHeight and go straight to font setup.
			_mainWinOKButton = w.GetFirstGroup().AddButton("OK", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "OK", 125f, 235, 65, 30);
			if (_mainWinOKButton != null)
			{
				_mainWinOKButton.SetFont("Main");
				_mainWinOKButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinOKButton.SetTextScale(1f, 1f);
				_mainWinOKButton.SetTextAlign(TextAlign.Center);
				_mainWinOKButton.SetTextLanguageToken("Common_ButtonOk");
			}
			else { addSuccess = false; }
			// Labels use the MWIN_TEXBUT_NONE texbut id, right-aligned text and a language token.
			// The matching edit starts at x 105, ten units past the label's right edge at 10 + 85
			// = 95. Rows step down by 35: first name at y 10, last name at 45, e-mail at 80.
			_mainWinFirstNameLabelText = w.GetFirstGroup().AddButton("FirstNameLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "First Name", 10f, 10f, 85f, 20f);
			if (_mainWinFirstNameLabelText != null)
			{ 
				_mainWinFirstNameLabelText.UseStandardHeight(true);
				_mainWinFirstNameLabelText.SetFont("Main");
				_mainWinFirstNameLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinFirstNameLabelText.SetTextScale(1f, 1f);
				_mainWinFirstNameLabelText.SetTextAlign(TextAlign.Right);
				_mainWinFirstNameLabelText.SetTextLanguageToken("ContactsNew_FirstName");
			}
			else { addSuccess = false; }
			// Text edits start with empty text and no language token, with left-aligned text and
			// the default texbut id. The 200 width ends at 305, ten short of the window's 315.
			_mainWinFirstNameTextEdit = w.GetFirstGroup().AddButton("FirstName", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 105f, 10f, 200f, 20f);
			if (_mainWinFirstNameTextEdit != null)
			{ 
				_mainWinFirstNameTextEdit.UseStandardHeight(true);
				_mainWinFirstNameTextEdit.SetFont("Main");
				_mainWinFirstNameTextEdit.SetTextColour(1, 1, 1, 0.7f);
				_mainWinFirstNameTextEdit.SetTextScale(1f, 1f);
				_mainWinFirstNameTextEdit.SetTextAlign(TextAlign.Left);
			}
			else { addSuccess = false; }
			_mainWinLastNameLabelText = w.GetFirstGroup().AddButton("LastNameLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Last Name", 10f, 45f, 85f, 20f);
			if (_mainWinLastNameLabelText != null)
			{ 
				_mainWinLastNameLabelText.UseStandardHeight(true);
				_mainWinLastNameLabelText.SetFont("Main");
				_mainWinLastNameLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinLastNameLabelText.SetTextScale(1f, 1f);
				_mainWinLastNameLabelText.SetTextAlign(TextAlign.Right);
				_mainWinLastNameLabelText.SetTextLanguageToken("ContactsNew_LastName");
			}
			else { addSuccess = false; }
			_mainWinLastNameTextEdit = w.GetFirstGroup().AddButton("LastName", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 105f, 45f, 200f, 20f);
			if (_mainWinLastNameTextEdit != null)
			{ 
				_mainWinLastNameTextEdit.UseStandardHeight(true);
				_mainWinLastNameTextEdit.SetFont("Main");
				_mainWinLastNameTextEdit.SetTextColour(1, 1, 1, 0.7f);
				_mainWinLastNameTextEdit.SetTextScale(1f, 1f);
				_mainWinLastNameTextEdit.SetTextAlign(TextAlign.Left);
			}
			else { addSuccess = false; }
			_mainWinEMailLabelText = w.GetFirstGroup().AddButton("EMailLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "E-mail", 10f, 80f, 85f, 20f);
			if (_mainWinEMailLabelText != null)
			{ 
				_mainWinEMailLabelText.UseStandardHeight(true);
				_mainWinEMailLabelText.SetFont("Main");
				_mainWinEMailLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinEMailLabelText.SetTextScale(1f, 1f);
				_mainWinEMailLabelText.SetTextAlign(TextAlign.Right);
				_mainWinEMailLabelText.SetTextLanguageToken("ContactsNew_EMail");
			}
			else { addSuccess = false; }
			_mainWinEMailTextEdit = w.GetFirstGroup().AddButton("EMail", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 105f, 80f, 200f, 20f);
			if (_mainWinEMailTextEdit != null)
			{ 
				_mainWinEMailTextEdit.UseStandardHeight(true);
				_mainWinEMailTextEdit.SetFont("Main");
				_mainWinEMailTextEdit.SetTextColour(1, 1, 1, 0.7f);
				_mainWinEMailTextEdit.SetTextScale(1f, 1f);
				_mainWinEMailTextEdit.SetTextAlign(TextAlign.Left);
			}
			else { addSuccess = false; }
			// The Required note sits at the bottom left; it spans y 245 to 265, so its bottom edge
			// matches that of the OK button (235 + 30).
			_mainWinRequiredLabelText = w.GetFirstGroup().AddButton("RequiredLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Required", 5f, 245, 75, 20);
			if (_mainWinRequiredLabelText != null)
			{ 
				_mainWinRequiredLabelText.UseStandardHeight(true);
				_mainWinRequiredLabelText.SetFont("Main");
				_mainWinRequiredLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinRequiredLabelText.SetTextScale(1f, 1f);
				_mainWinRequiredLabelText.SetTextAlign(TextAlign.Left);
				_mainWinRequiredLabelText.SetTextLanguageToken("ContactsNew_Required");
				// Besides its text colour, the note's own colour is set to white at 0.63 alpha,
				// which no other control in the window receives.
				_mainWinRequiredLabelText.SetColour(1, 1, 1, 0.63f);
			}
			else { addSuccess = false; }
			// Paste is 45 by 15 at (260, 105), just below the e-mail edit, which ends at y 80 + 20
			// = 100. Its right edge at 305 lines up with the edit's, and its text comes from the
			// DlcCode_Paste token.
			_mainWinPasteEmailButton = w.GetFirstGroup().AddButton("PasteEmail", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Paste", 260, 105, 45, 15);
			if (_mainWinPasteEmailButton != null)
			{
				_mainWinPasteEmailButton.SetFont("Main");
				_mainWinPasteEmailButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinPasteEmailButton.SetTextScale(1f, 1f);
				_mainWinPasteEmailButton.SetTextAlign(TextAlign.Center);
				_mainWinPasteEmailButton.SetTextLanguageToken("DlcCode_Paste");
			}
			else { addSuccess = false; }
			// One log line covers any number of failed controls; the caller still gets the partial
			// set through the fields.
			if (!addSuccess)
			{ Log.Error("Could not add button(s) to window"); return false; }
			return true;
		}

		/// <summary>
		/// Phone portrait builder: the same window settings as the desktop one, but 640 by 430 at
		/// (0, 50), so the window spans the full width and its bottom edge is at 50 + 430 = 480.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
		{
			_mainWinWindow = null;
			Window.CreateInfo mainWinCI = new Window.CreateInfo();
			mainWinCI.Type = Window.WindowType.Normal;
			mainWinCI.X = 0; mainWinCI.Y = 50;
			mainWinCI.W = 640; mainWinCI.H = 430;
			mainWinCI.Moveable = Window.MoveableType.MoveableFromTitleBar;
			mainWinCI.HasHideButton = true;
			mainWinCI.HasExtraButton = false;
			mainWinCI.HasTitleBar = true;
			mainWinCI.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
			mainWinCI.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
			mainWinCI.ExtraTexbutId = null;
			mainWinCI.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
			mainWinCI.TitleFontId = "Main";
			mainWinCI.TitleStr = "Create New Contact";
			mainWinCI.HideButtonStr = "Back";
			mainWinCI.ExtraButtonStr = null;
			mainWinCI.TitleLangToken = "ContactsNew_Title";
			mainWinCI.HideButtonLangToken = "Common_ButtonGoBack";
			mainWinCI.ExtraButtonLangToken = null;
			// Forces the collection's layout to PhonePortrait before the window is added.
			c.SetScreenLayout(Program.Layout.PhonePortrait);
			_mainWinWindow = c.AddWindow("MainWin", in mainWinCI);
			if (_mainWinWindow == null)
			{ Log.Error("Could not add window"); return null; }
			_mainWinWindow.SetTitleTextColour(1, 1, 1, 0.7f);
			_mainWinWindow.SetTitleTextScale(1f, 1f);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Center);
			_mainWinWindow.SetExtraSize(0, 0);
			// As in the desktop builder, a failed control is only logged and the window is still
			// returned.
			if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow)) 
			{ Log.Error("Could not add buttons to window"); }
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}
		/// <summary>
		/// Phone portrait controls use 45-high rows stepping by 50 (y 10, 60, 110), and every
		/// control, including OK and Paste, calls UseStandardHeight. It returns false on a null
		/// window or any failed AddButton, leaving the failed fields null.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
		{
			_mainWinOKButton = null;
			_mainWinFirstNameLabelText = null;
			_mainWinFirstNameTextEdit = null;
			_mainWinLastNameLabelText = null;
			_mainWinLastNameTextEdit = null;
			_mainWinEMailLabelText = null;
			_mainWinEMailTextEdit = null;
			_mainWinRequiredLabelText = null;
			_mainWinPasteEmailButton = null;
			if (w == null)
			{ Log.Error("No window"); return false; }
			bool addSuccess = true;
			// OK is 165 wide at x 237.5, which centres it on 320 in the 640 window (237.5 + 82.5).
			// It shares the bottom row at y 375 with the Required note.
			_mainWinOKButton = w.GetFirstGroup().AddButton("OK", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "OK", 237.5f, 375, 165, 45);
			if (_mainWinOKButton != null)
			{
				_mainWinOKButton.UseStandardHeight(true);
				_mainWinOKButton.SetFont("Main");
				_mainWinOKButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinOKButton.SetTextScale(1f, 1f);
				_mainWinOKButton.SetTextAlign(TextAlign.Center);
				_mainWinOKButton.SetTextLanguageToken("Common_ButtonOk");
			}
			else { addSuccess = false; }
			// Labels span x 10 to 230 and edits 245 to 620, leaving twenty units to the window's
			// right edge.
			_mainWinFirstNameLabelText = w.GetFirstGroup().AddButton("FirstNameLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "First Name", 10f, 10f, 220f, 45f);
			if (_mainWinFirstNameLabelText != null)
			{ 
				_mainWinFirstNameLabelText.UseStandardHeight(true);
				_mainWinFirstNameLabelText.SetFont("Main");
				_mainWinFirstNameLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinFirstNameLabelText.SetTextScale(1f, 1f);
				_mainWinFirstNameLabelText.SetTextAlign(TextAlign.Right);
				_mainWinFirstNameLabelText.SetTextLanguageToken("ContactsNew_FirstName");
			}
			else { addSuccess = false; }
			_mainWinFirstNameTextEdit = w.GetFirstGroup().AddButton("FirstName", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 245, 10, 375, 45);
			if (_mainWinFirstNameTextEdit != null)
			{ 
				_mainWinFirstNameTextEdit.UseStandardHeight(true);
				_mainWinFirstNameTextEdit.SetFont("Main");
				_mainWinFirstNameTextEdit.SetTextColour(1, 1, 1, 0.7f);
				_mainWinFirstNameTextEdit.SetTextScale(1f, 1f);
				_mainWinFirstNameTextEdit.SetTextAlign(TextAlign.Left);
			}
			else { addSuccess = false; }
			_mainWinLastNameLabelText = w.GetFirstGroup().AddButton("LastNameLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Last Name", 10f, 60f, 220f, 45f);
			if (_mainWinLastNameLabelText != null)
			{ 
				_mainWinLastNameLabelText.UseStandardHeight(true);
				_mainWinLastNameLabelText.SetFont("Main");
				_mainWinLastNameLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinLastNameLabelText.SetTextScale(1f, 1f);
				_mainWinLastNameLabelText.SetTextAlign(TextAlign.Right);
				_mainWinLastNameLabelText.SetTextLanguageToken("ContactsNew_LastName");
			}
			else { addSuccess = false; }
			_mainWinLastNameTextEdit = w.GetFirstGroup().AddButton("LastName", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 245, 60, 375, 45);
			if (_mainWinLastNameTextEdit != null)
			{ 
				_mainWinLastNameTextEdit.UseStandardHeight(true);
				_mainWinLastNameTextEdit.SetFont("Main");
				_mainWinLastNameTextEdit.SetTextColour(1, 1, 1, 0.7f);
				_mainWinLastNameTextEdit.SetTextScale(1f, 1f);
				_mainWinLastNameTextEdit.SetTextAlign(TextAlign.Left);
			}
			else { addSuccess = false; }
			_mainWinEMailLabelText = w.GetFirstGroup().AddButton("EMailLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "E-mail", 10f, 110f, 220f, 45f);
			if (_mainWinEMailLabelText != null)
			{ 
				_mainWinEMailLabelText.UseStandardHeight(true);
				_mainWinEMailLabelText.SetFont("Main");
				_mainWinEMailLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinEMailLabelText.SetTextScale(1f, 1f);
				_mainWinEMailLabelText.SetTextAlign(TextAlign.Right);
				_mainWinEMailLabelText.SetTextLanguageToken("ContactsNew_EMail");
			}
			else { addSuccess = false; }
			_mainWinEMailTextEdit = w.GetFirstGroup().AddButton("EMail", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 245, 110, 375, 45);
			if (_mainWinEMailTextEdit != null)
			{ 
				_mainWinEMailTextEdit.UseStandardHeight(true);
				_mainWinEMailTextEdit.SetFont("Main");
				_mainWinEMailTextEdit.SetTextColour(1, 1, 1, 0.7f);
				_mainWinEMailTextEdit.SetTextScale(1f, 1f);
				_mainWinEMailTextEdit.SetTextAlign(TextAlign.Left);
			}
			else { addSuccess = false; }
			// The Required note is 215 wide at x 10 on the OK row, ending at 225, just before OK
			// begins at 237.5.
			_mainWinRequiredLabelText = w.GetFirstGroup().AddButton("RequiredLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Required", 10f, 375, 215, 45);
			if (_mainWinRequiredLabelText != null)
			{ 
				_mainWinRequiredLabelText.UseStandardHeight(true);
				_mainWinRequiredLabelText.SetFont("Main");
				_mainWinRequiredLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinRequiredLabelText.SetTextScale(1f, 1f);
				_mainWinRequiredLabelText.SetTextAlign(TextAlign.Left);
				_mainWinRequiredLabelText.SetTextLanguageToken("ContactsNew_Required");
				_mainWinRequiredLabelText.SetColour(1, 1, 1, 0.63f);
			}
			else { addSuccess = false; }
			// Paste is 120 by 45 at (495, 165), under the e-mail edit that ends at y 110 + 45 =
			// 155. Its right edge at 615 stops five short of the edit's.
			_mainWinPasteEmailButton = w.GetFirstGroup().AddButton("PasteEmail", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Paste", 495, 165, 120, 45);
			if (_mainWinPasteEmailButton != null)
			{
				_mainWinPasteEmailButton.UseStandardHeight(true);
				_mainWinPasteEmailButton.SetFont("Main");
				_mainWinPasteEmailButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinPasteEmailButton.SetTextScale(1f, 1f);
				_mainWinPasteEmailButton.SetTextAlign(TextAlign.Center);
				_mainWinPasteEmailButton.SetTextLanguageToken("DlcCode_Paste");
			}
			else { addSuccess = false; }
			if (!addSuccess)
			{ Log.Error("Could not add button(s) to window"); return false; }
			return true;
		}

		/// <summary>
		/// Phone landscape builder: 640 by 425 at (0, 55), again ending at y 480, with the
		/// collection's layout set to PhoneLandscape.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
		{
			_mainWinWindow = null;
			Window.CreateInfo mainWinCI = new Window.CreateInfo();
			mainWinCI.Type = Window.WindowType.Normal;
			mainWinCI.X = 0; mainWinCI.Y = 55;
			mainWinCI.W = 640; mainWinCI.H = 425;
			mainWinCI.Moveable = Window.MoveableType.MoveableFromTitleBar;
			mainWinCI.HasHideButton = true;
			mainWinCI.HasExtraButton = false;
			mainWinCI.HasTitleBar = true;
			mainWinCI.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
			mainWinCI.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
			mainWinCI.ExtraTexbutId = null;
			mainWinCI.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
			mainWinCI.TitleFontId = "Main";
			mainWinCI.TitleStr = "Create New Contact";
			mainWinCI.HideButtonStr = "Back";
			mainWinCI.ExtraButtonStr = null;
			mainWinCI.TitleLangToken = "ContactsNew_Title";
			mainWinCI.HideButtonLangToken = "Common_ButtonGoBack";
			mainWinCI.ExtraButtonLangToken = null;
			c.SetScreenLayout(Program.Layout.PhoneLandscape);
			_mainWinWindow = c.AddWindow("MainWin", in mainWinCI);
			if (_mainWinWindow == null)
			{ Log.Error("Could not add window"); return null; }
			_mainWinWindow.SetTitleTextColour(1, 1, 1, 0.7f);
			_mainWinWindow.SetTitleTextScale(1f, 1f);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Center);
			_mainWinWindow.SetExtraSize(0, 0);
			if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow)) 
			{ Log.Error("Could not add buttons to window"); }
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}
		/// <summary>
		/// Phone landscape controls use 50-high rows stepping by 60 (y 20, 80, 140), with narrower
		/// labels and wider edits than in portrait. The failure rules are the same as in the other
		/// control builders.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
		{
			_mainWinOKButton = null;
			_mainWinFirstNameLabelText = null;
			_mainWinFirstNameTextEdit = null;
			_mainWinLastNameLabelText = null;
			_mainWinLastNameTextEdit = null;
			_mainWinEMailLabelText = null;
			_mainWinEMailTextEdit = null;
			_mainWinRequiredLabelText = null;
			_mainWinPasteEmailButton = null;
			if (w == null)
			{ Log.Error("No window"); return false; }
			bool addSuccess = true;
			// OK spans 240 to 400, centred on 320; the Required note shares its row at y 355, from
			// x 5 to 165.
			_mainWinOKButton = w.GetFirstGroup().AddButton("OK", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "OK", 240, 355, 160, 50);
			if (_mainWinOKButton != null)
			{
				_mainWinOKButton.UseStandardHeight(true);
				_mainWinOKButton.SetFont("Main");
				_mainWinOKButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinOKButton.SetTextScale(1f, 1f);
				_mainWinOKButton.SetTextAlign(TextAlign.Center);
				_mainWinOKButton.SetTextLanguageToken("Common_ButtonOk");
			}
			else { addSuccess = false; }
			// Labels end at 15 + 170 = 185, leaving twenty units before the edits.
			_mainWinFirstNameLabelText = w.GetFirstGroup().AddButton("FirstNameLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "First Name", 15f, 20, 170, 50);
			if (_mainWinFirstNameLabelText != null)
			{ 
				_mainWinFirstNameLabelText.UseStandardHeight(true);
				_mainWinFirstNameLabelText.SetFont("Main");
				_mainWinFirstNameLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinFirstNameLabelText.SetTextScale(1f, 1f);
				_mainWinFirstNameLabelText.SetTextAlign(TextAlign.Right);
				_mainWinFirstNameLabelText.SetTextLanguageToken("ContactsNew_FirstName");
			}
			else { addSuccess = false; }
			// Edits run from 205 to 205 + 405 = 610.
			_mainWinFirstNameTextEdit = w.GetFirstGroup().AddButton("FirstName", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 205, 20, 405, 50);
			if (_mainWinFirstNameTextEdit != null)
			{ 
				_mainWinFirstNameTextEdit.UseStandardHeight(true);
				_mainWinFirstNameTextEdit.SetFont("Main");
				_mainWinFirstNameTextEdit.SetTextColour(1, 1, 1, 0.7f);
				_mainWinFirstNameTextEdit.SetTextScale(1f, 1f);
				_mainWinFirstNameTextEdit.SetTextAlign(TextAlign.Left);
			}
			else { addSuccess = false; }
			_mainWinLastNameLabelText = w.GetFirstGroup().AddButton("LastNameLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Last Name", 15f, 80, 170, 50);
			if (_mainWinLastNameLabelText != null)
			{ 
				_mainWinLastNameLabelText.UseStandardHeight(true);
				_mainWinLastNameLabelText.SetFont("Main");
				_mainWinLastNameLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinLastNameLabelText.SetTextScale(1f, 1f);
				_mainWinLastNameLabelText.SetTextAlign(TextAlign.Right);
				_mainWinLastNameLabelText.SetTextLanguageToken("ContactsNew_LastName");
			}
			else { addSuccess = false; }
			_mainWinLastNameTextEdit = w.GetFirstGroup().AddButton("LastName", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 205, 80, 405, 50);
			if (_mainWinLastNameTextEdit != null)
			{ 
				_mainWinLastNameTextEdit.UseStandardHeight(true);
				_mainWinLastNameTextEdit.SetFont("Main");
				_mainWinLastNameTextEdit.SetTextColour(1, 1, 1, 0.7f);
				_mainWinLastNameTextEdit.SetTextScale(1f, 1f);
				_mainWinLastNameTextEdit.SetTextAlign(TextAlign.Left);
			}
			else { addSuccess = false; }
			_mainWinEMailLabelText = w.GetFirstGroup().AddButton("EMailLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "E-mail", 15f, 140, 170, 50);
			if (_mainWinEMailLabelText != null)
			{ 
				_mainWinEMailLabelText.UseStandardHeight(true);
				_mainWinEMailLabelText.SetFont("Main");
				_mainWinEMailLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinEMailLabelText.SetTextScale(1f, 1f);
				_mainWinEMailLabelText.SetTextAlign(TextAlign.Right);
				_mainWinEMailLabelText.SetTextLanguageToken("ContactsNew_EMail");
			}
			else { addSuccess = false; }
			_mainWinEMailTextEdit = w.GetFirstGroup().AddButton("EMail", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 205, 140, 405, 50);
			if (_mainWinEMailTextEdit != null)
			{ 
				_mainWinEMailTextEdit.UseStandardHeight(true);
				_mainWinEMailTextEdit.SetFont("Main");
				_mainWinEMailTextEdit.SetTextColour(1, 1, 1, 0.7f);
				_mainWinEMailTextEdit.SetTextScale(1f, 1f);
				_mainWinEMailTextEdit.SetTextAlign(TextAlign.Left);
			}
			else { addSuccess = false; }
			_mainWinRequiredLabelText = w.GetFirstGroup().AddButton("RequiredLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Required", 5f, 355, 160, 50);
			if (_mainWinRequiredLabelText != null)
			{ 
				_mainWinRequiredLabelText.UseStandardHeight(true);
				_mainWinRequiredLabelText.SetFont("Main");
				_mainWinRequiredLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinRequiredLabelText.SetTextScale(1f, 1f);
				_mainWinRequiredLabelText.SetTextAlign(TextAlign.Left);
				_mainWinRequiredLabelText.SetTextLanguageToken("ContactsNew_Required");
				_mainWinRequiredLabelText.SetColour(1, 1, 1, 0.63f);
			}
			else { addSuccess = false; }
			// Paste is 85 wide, from 525 to 610, aligned with the edit's right edge. It starts at
			// y 200, ten below the e-mail edit's bottom at 140 + 50 = 190.
			_mainWinPasteEmailButton = w.GetFirstGroup().AddButton("PasteEmail", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Paste", 525, 200, 85, 50);
			if (_mainWinPasteEmailButton != null)
			{
				_mainWinPasteEmailButton.UseStandardHeight(true);
				_mainWinPasteEmailButton.SetFont("Main");
				_mainWinPasteEmailButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinPasteEmailButton.SetTextScale(1f, 1f);
				_mainWinPasteEmailButton.SetTextAlign(TextAlign.Center);
				_mainWinPasteEmailButton.SetTextLanguageToken("DlcCode_Paste");
			}
			else { addSuccess = false; }
			if (!addSuccess)
			{ Log.Error("Could not add button(s) to window"); return false; }
			return true;
		}

		/// <summary>
		/// Tablet portrait builder: 640 by 445 at (0, 35), bottom at 480, with the collection's
		/// layout set to TabletPortrait.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
		{
			_mainWinWindow = null;
			Window.CreateInfo mainWinCI = new Window.CreateInfo();
			mainWinCI.Type = Window.WindowType.Normal;
			mainWinCI.X = 0; mainWinCI.Y = 35;
			mainWinCI.W = 640; mainWinCI.H = 445;
			mainWinCI.Moveable = Window.MoveableType.MoveableFromTitleBar;
			mainWinCI.HasHideButton = true;
			mainWinCI.HasExtraButton = false;
			mainWinCI.HasTitleBar = true;
			mainWinCI.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
			mainWinCI.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
			mainWinCI.ExtraTexbutId = null;
			mainWinCI.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
			mainWinCI.TitleFontId = "Main";
			mainWinCI.TitleStr = "Create New Contact";
			mainWinCI.HideButtonStr = "Back";
			mainWinCI.ExtraButtonStr = null;
			mainWinCI.TitleLangToken = "ContactsNew_Title";
			mainWinCI.HideButtonLangToken = "Common_ButtonGoBack";
			mainWinCI.ExtraButtonLangToken = null;
			c.SetScreenLayout(Program.Layout.TabletPortrait);
			_mainWinWindow = c.AddWindow("MainWin", in mainWinCI);
			if (_mainWinWindow == null)
			{ Log.Error("Could not add window"); return null; }
			_mainWinWindow.SetTitleTextColour(1, 1, 1, 0.7f);
			_mainWinWindow.SetTitleTextScale(1f, 1f);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Center);
			_mainWinWindow.SetExtraSize(0, 0);
			if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow)) 
			{ Log.Error("Could not add buttons to window"); }
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}
		/// <summary>
		/// Tablet portrait controls use 30-high rows stepping by 35 (y 10, 45, 80), the same
		/// spacing as the desktop but wider. The failure rules are the same as in the other control
		/// builders.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
		{
			_mainWinOKButton = null;
			_mainWinFirstNameLabelText = null;
			_mainWinFirstNameTextEdit = null;
			_mainWinLastNameLabelText = null;
			_mainWinLastNameTextEdit = null;
			_mainWinEMailLabelText = null;
			_mainWinEMailTextEdit = null;
			_mainWinRequiredLabelText = null;
			_mainWinPasteEmailButton = null;
			if (w == null)
			{ Log.Error("No window"); return false; }
			bool addSuccess = true;
			// OK is 165 wide at 237.5, centred on 320, on the bottom row at y 395, which it shares
			// with the Required note at x 15.
			_mainWinOKButton = w.GetFirstGroup().AddButton("OK", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "OK", 237.5f, 395, 165, 30);
			if (_mainWinOKButton != null)
			{ 
				_mainWinOKButton.UseStandardHeight(true);
				_mainWinOKButton.SetFont("Main");
				_mainWinOKButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinOKButton.SetTextScale(1f, 1f);
				_mainWinOKButton.SetTextAlign(TextAlign.Center);
				_mainWinOKButton.SetTextLanguageToken("Common_ButtonOk");
			}
			else { addSuccess = false; }
			// Labels run from 45 to 205.
			_mainWinFirstNameLabelText = w.GetFirstGroup().AddButton("FirstNameLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "First Name", 45f, 10f, 160f, 30f);
			if (_mainWinFirstNameLabelText != null)
			{
				_mainWinFirstNameLabelText.UseStandardHeight(true);
				_mainWinFirstNameLabelText.SetFont("Main");
				_mainWinFirstNameLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinFirstNameLabelText.SetTextScale(1f, 1f);
				_mainWinFirstNameLabelText.SetTextAlign(TextAlign.Right);
				_mainWinFirstNameLabelText.SetTextLanguageToken("ContactsNew_FirstName");
			}
			else { addSuccess = false; }
			// Edits run from 230 to 535, which leaves space on the e-mail row for Paste.
			_mainWinFirstNameTextEdit = w.GetFirstGroup().AddButton("FirstName", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 230, 10, 305, 30);
			if (_mainWinFirstNameTextEdit != null)
			{ 
				_mainWinFirstNameTextEdit.UseStandardHeight(true);
				_mainWinFirstNameTextEdit.SetFont("Main");
				_mainWinFirstNameTextEdit.SetTextColour(1, 1, 1, 0.7f);
				_mainWinFirstNameTextEdit.SetTextScale(1f, 1f);
				_mainWinFirstNameTextEdit.SetTextAlign(TextAlign.Left);
			}
			else { addSuccess = false; }
			_mainWinLastNameLabelText = w.GetFirstGroup().AddButton("LastNameLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Last Name", 45f, 45, 160, 30);
			if (_mainWinLastNameLabelText != null)
			{ 
				_mainWinLastNameLabelText.UseStandardHeight(true);
				_mainWinLastNameLabelText.SetFont("Main");
				_mainWinLastNameLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinLastNameLabelText.SetTextScale(1f, 1f);
				_mainWinLastNameLabelText.SetTextAlign(TextAlign.Right);
				_mainWinLastNameLabelText.SetTextLanguageToken("ContactsNew_LastName");
			}
			else { addSuccess = false; }
			_mainWinLastNameTextEdit = w.GetFirstGroup().AddButton("LastName", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 230, 45, 305, 30);
			if (_mainWinLastNameTextEdit != null)
			{ 
				_mainWinLastNameTextEdit.UseStandardHeight(true);
				_mainWinLastNameTextEdit.SetFont("Main");
				_mainWinLastNameTextEdit.SetTextColour(1, 1, 1, 0.7f);
				_mainWinLastNameTextEdit.SetTextScale(1f, 1f);
				_mainWinLastNameTextEdit.SetTextAlign(TextAlign.Left);
			}
			else { addSuccess = false; }
			_mainWinEMailLabelText = w.GetFirstGroup().AddButton("EMailLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "E-mail", 45f, 80, 160, 30);
			if (_mainWinEMailLabelText != null)
			{ 
				_mainWinEMailLabelText.UseStandardHeight(true);
				_mainWinEMailLabelText.SetFont("Main");
				_mainWinEMailLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinEMailLabelText.SetTextScale(1f, 1f);
				_mainWinEMailLabelText.SetTextAlign(TextAlign.Right);
				_mainWinEMailLabelText.SetTextLanguageToken("ContactsNew_EMail");
			}
			else { addSuccess = false; }
			_mainWinEMailTextEdit = w.GetFirstGroup().AddButton("EMail", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 230, 80, 305, 30);
			if (_mainWinEMailTextEdit != null)
			{ 
				_mainWinEMailTextEdit.UseStandardHeight(true);
				_mainWinEMailTextEdit.SetFont("Main");
				_mainWinEMailTextEdit.SetTextColour(1, 1, 1, 0.7f);
				_mainWinEMailTextEdit.SetTextScale(1f, 1f);
				_mainWinEMailTextEdit.SetTextAlign(TextAlign.Left);
			}
			else { addSuccess = false; }
			_mainWinRequiredLabelText = w.GetFirstGroup().AddButton("RequiredLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Required", 15f, 395, 150, 30);
			if (_mainWinRequiredLabelText != null)
			{ 
				_mainWinRequiredLabelText.UseStandardHeight(true);
				_mainWinRequiredLabelText.SetFont("Main");
				_mainWinRequiredLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinRequiredLabelText.SetTextScale(1f, 1f);
				_mainWinRequiredLabelText.SetTextAlign(TextAlign.Left);
				_mainWinRequiredLabelText.SetTextLanguageToken("ContactsNew_Required");
				_mainWinRequiredLabelText.SetColour(1, 1, 1, 0.63f);
			}
			else { addSuccess = false; }
			// Paste sits on the e-mail row itself (y 80), from 545 to 620, ten units right of the
			// edit's end, and not below it as in the desktop and phone layouts.
			_mainWinPasteEmailButton = w.GetFirstGroup().AddButton("PasteEmail", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Paste", 545, 80, 75, 30);
			if (_mainWinPasteEmailButton != null)
			{
				_mainWinPasteEmailButton.UseStandardHeight(true);
				_mainWinPasteEmailButton.SetFont("Main");
				_mainWinPasteEmailButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinPasteEmailButton.SetTextScale(1f, 1f);
				_mainWinPasteEmailButton.SetTextAlign(TextAlign.Center);
				_mainWinPasteEmailButton.SetTextLanguageToken("DlcCode_Paste");
			}
			else { addSuccess = false; }
			if (!addSuccess)
			{ Log.Error("Could not add button(s) to window"); return false; }
			return true;
		}

		/// <summary>
		/// Tablet landscape builder: 640 by 440 at (0, 40), bottom at 480, with the collection's
		/// layout set to TabletLandscape.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
		{
			_mainWinWindow = null;
			Window.CreateInfo mainWinCI = new Window.CreateInfo();
			mainWinCI.Type = Window.WindowType.Normal;
			mainWinCI.X = 0; mainWinCI.Y = 40;
			mainWinCI.W = 640; mainWinCI.H = 440;
			mainWinCI.Moveable = Window.MoveableType.MoveableFromTitleBar;
			mainWinCI.HasHideButton = true;
			mainWinCI.HasExtraButton = false;
			mainWinCI.HasTitleBar = true;
			mainWinCI.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
			mainWinCI.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
			mainWinCI.ExtraTexbutId = null;
			mainWinCI.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
			mainWinCI.TitleFontId = "Main";
			mainWinCI.TitleStr = "Create New Contact";
			mainWinCI.HideButtonStr = "Back";
			mainWinCI.ExtraButtonStr = null;
			mainWinCI.TitleLangToken = "ContactsNew_Title";
			mainWinCI.HideButtonLangToken = "Common_ButtonGoBack";
			mainWinCI.ExtraButtonLangToken = null;
			c.SetScreenLayout(Program.Layout.TabletLandscape);
			_mainWinWindow = c.AddWindow("MainWin", in mainWinCI);
			if (_mainWinWindow == null)
			{ Log.Error("Could not add window"); return null; }
			_mainWinWindow.SetTitleTextColour(1, 1, 1, 0.7f);
			_mainWinWindow.SetTitleTextScale(1f, 1f);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Center);
			_mainWinWindow.SetExtraSize(0, 0);
			if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow)) 
			{ Log.Error("Could not add buttons to window"); }
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}
		/// <summary>
		/// Tablet landscape controls use 35-high rows stepping by 45 (y 30, 75, 120). The failure
		/// rules are the same as in the other control builders.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
		{
			_mainWinOKButton = null;
			_mainWinFirstNameLabelText = null;
			_mainWinFirstNameTextEdit = null;
			_mainWinLastNameLabelText = null;
			_mainWinLastNameTextEdit = null;
			_mainWinEMailLabelText = null;
			_mainWinEMailTextEdit = null;
			_mainWinRequiredLabelText = null;
			_mainWinPasteEmailButton = null;
			if (w == null)
			{ Log.Error("No window"); return false; }
			bool addSuccess = true;
			// OK is 110 wide at 265, centred on 320 at y 395.
			_mainWinOKButton = w.GetFirstGroup().AddButton("OK", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "OK", 265, 395, 110, 35);
			if (_mainWinOKButton != null)
			{
				_mainWinOKButton.UseStandardHeight(true);
				_mainWinOKButton.SetFont("Main");
				_mainWinOKButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinOKButton.SetTextScale(1f, 1f);
				_mainWinOKButton.SetTextAlign(TextAlign.Center);
				_mainWinOKButton.SetTextLanguageToken("Common_ButtonOk");
			}
			else { addSuccess = false; }
			_mainWinFirstNameLabelText = w.GetFirstGroup().AddButton("FirstNameLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "First Name", 50f, 30, 130, 35);
			if (_mainWinFirstNameLabelText != null)
			{
				_mainWinFirstNameLabelText.UseStandardHeight(true);
				_mainWinFirstNameLabelText.SetFont("Main");
				_mainWinFirstNameLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinFirstNameLabelText.SetTextScale(1f, 1f);
				_mainWinFirstNameLabelText.SetTextAlign(TextAlign.Right);
				_mainWinFirstNameLabelText.SetTextLanguageToken("ContactsNew_FirstName");
			}
			else { addSuccess = false; }
			// Labels end at 50 + 130 = 180, and the edits start only five units later, at 185,
			// running to 540.
			_mainWinFirstNameTextEdit = w.GetFirstGroup().AddButton("FirstName", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 185, 30, 355, 35);
			if (_mainWinFirstNameTextEdit != null)
			{ 
				_mainWinFirstNameTextEdit.UseStandardHeight(true);
				_mainWinFirstNameTextEdit.SetFont("Main");
				_mainWinFirstNameTextEdit.SetTextColour(1, 1, 1, 0.7f);
				_mainWinFirstNameTextEdit.SetTextScale(1f, 1f);
				_mainWinFirstNameTextEdit.SetTextAlign(TextAlign.Left);
			}
			else { addSuccess = false; }
			_mainWinLastNameLabelText = w.GetFirstGroup().AddButton("LastNameLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Last Name", 50f, 75, 130, 35);
			if (_mainWinLastNameLabelText != null)
			{ 
				_mainWinLastNameLabelText.UseStandardHeight(true);
				_mainWinLastNameLabelText.SetFont("Main");
				_mainWinLastNameLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinLastNameLabelText.SetTextScale(1f, 1f);
				_mainWinLastNameLabelText.SetTextAlign(TextAlign.Right);
				_mainWinLastNameLabelText.SetTextLanguageToken("ContactsNew_LastName");
			}
			else { addSuccess = false; }
			_mainWinLastNameTextEdit = w.GetFirstGroup().AddButton("LastName", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 185, 75, 355, 35);
			if (_mainWinLastNameTextEdit != null)
			{ 
				_mainWinLastNameTextEdit.UseStandardHeight(true);
				_mainWinLastNameTextEdit.SetFont("Main");
				_mainWinLastNameTextEdit.SetTextColour(1, 1, 1, 0.7f);
				_mainWinLastNameTextEdit.SetTextScale(1f, 1f);
				_mainWinLastNameTextEdit.SetTextAlign(TextAlign.Left);
			}
			else { addSuccess = false; }
			_mainWinEMailLabelText = w.GetFirstGroup().AddButton("EMailLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "E-mail", 50f, 120, 130, 35);
			if (_mainWinEMailLabelText != null)
			{ 
				_mainWinEMailLabelText.UseStandardHeight(true);
				_mainWinEMailLabelText.SetFont("Main");
				_mainWinEMailLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinEMailLabelText.SetTextScale(1f, 1f);
				_mainWinEMailLabelText.SetTextAlign(TextAlign.Right);
				_mainWinEMailLabelText.SetTextLanguageToken("ContactsNew_EMail");
			}
			else { addSuccess = false; }
			_mainWinEMailTextEdit = w.GetFirstGroup().AddButton("EMail", Button.ButtonType.TextEdit, "MWIN_TEXBUT_DEFAULT", "", 185, 120, 355, 35);
			if (_mainWinEMailTextEdit != null)
			{ 
				_mainWinEMailTextEdit.UseStandardHeight(true);
				_mainWinEMailTextEdit.SetFont("Main");
				_mainWinEMailTextEdit.SetTextColour(1, 1, 1, 0.7f);
				_mainWinEMailTextEdit.SetTextScale(1f, 1f);
				_mainWinEMailTextEdit.SetTextAlign(TextAlign.Left);
			}
			else { addSuccess = false; }
			// The Required note is placed at y 390, five above the OK button's 395. In the phone
			// and tablet portrait layouts the note and OK share the same y.
			_mainWinRequiredLabelText = w.GetFirstGroup().AddButton("RequiredLabel", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Required", 10f, 390, 125, 35);
			if (_mainWinRequiredLabelText != null)
			{ 
				_mainWinRequiredLabelText.UseStandardHeight(true);
				_mainWinRequiredLabelText.SetFont("Main");
				_mainWinRequiredLabelText.SetTextColour(1, 1, 1, 0.7f);
				_mainWinRequiredLabelText.SetTextScale(1f, 1f);
				_mainWinRequiredLabelText.SetTextAlign(TextAlign.Left);
				_mainWinRequiredLabelText.SetTextLanguageToken("ContactsNew_Required");
				_mainWinRequiredLabelText.SetColour(1, 1, 1, 0.63f);
			}
			else { addSuccess = false; }
			// Paste sits on the e-mail row at y 120, from 550 to 615, ten units past the edit's
			// end at 540.
			_mainWinPasteEmailButton = w.GetFirstGroup().AddButton("PasteEmail", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Paste", 550, 120, 65, 35);
			if (_mainWinPasteEmailButton != null)
			{
				_mainWinPasteEmailButton.UseStandardHeight(true);
				_mainWinPasteEmailButton.SetFont("Main");
				_mainWinPasteEmailButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinPasteEmailButton.SetTextScale(1f, 1f);
				_mainWinPasteEmailButton.SetTextAlign(TextAlign.Center);
				_mainWinPasteEmailButton.SetTextLanguageToken("DlcCode_Paste");
			}
			else { addSuccess = false; }
			if (!addSuccess)
			{ Log.Error("Could not add button(s) to window"); return false; }
			return true;
		}
		/// <summary>
		/// Drops every reference this controller holds to the collection, the window and the
		/// controls; the objects themselves are not removed from their desktop or window here, and
		/// _program keeps its value.
		/// </summary>
		public override void RemoveVars()
		{
			_collection = null;
			_mainWinWindow = null;
			_mainWinOKButton = null;
			_mainWinFirstNameLabelText = null;
			_mainWinFirstNameTextEdit = null;
			_mainWinLastNameLabelText = null;
			_mainWinLastNameTextEdit = null;
			_mainWinEMailLabelText = null;
			_mainWinEMailTextEdit = null;
			_mainWinRequiredLabelText = null;
			_mainWinPasteEmailButton = null;
		}
	}
}

/*
 * Builds the "General" options screen and keeps references to its widgets. It is one collection
 * holding a single "MainWin" window, whose rows of text labels, choice and list buttons and "?"
 * push buttons are laid out for the MWin's current screen layout. AddCollectionToDesktop, usually
 * reached through CreateCollection, creates the collection, reads the layout and calls one window
 * builder. That builder creates the window, styles its title, sets its extra size, calls the
 * matching button builder and attaches this controller. Each widget lands in a public field,
 * cleared by its builder before creation and by RemoveVars. The controller must be bound to a
 * Screens that has an MWin before _program is filled.
 */
using Engine;
using Engine.GUI;
using System;
using static Engine.Program;

namespace Solitaire.GUI
{
/// <summary>
/// Overrides the start, tick, render and button callbacks of CollectionController with bodies that
/// do nothing, so the work here is limited to creating widgets, storing them in fields, and
/// clearing those fields in RemoveVars.
/// </summary>
public class GeneralCollectionController : CollectionController
{
/// <summary>
/// Copied from the MWin's _program whenever an MWin becomes known, in either constructor or in
/// SetScreensVar. It stays null when neither constructor argument leads to an MWin, and RemoveVars
/// leaves it alone.
/// </summary>
public Program _program;
/// <summary>
/// Set only at the very end of a successful AddCollectionToDesktop. Because that method nulls it
/// first, any failed call leaves it null rather than pointing at a collection from an earlier
/// build.
/// </summary>
public Collection _collection;
/// <summary>
/// The one window named "MainWin", replaced by whichever layout's window builder ran last. Each
/// builder nulls it before AddWindow, so a failed AddWindow leaves null here.
/// </summary>
public Window _mainWinWindow;
/// <summary>
/// Background text button using the "Back1" texture id and empty text. Only the Normal builder and
/// the two tablet builders create it; both phone builders neither create nor clear it.
/// </summary>
public Button _mainWinBgText;
/// <summary>
/// Label and choice for the interface setting exist only in the Normal layout; the phone and tablet
/// builders neither create nor clear these two fields.
/// </summary>
public Button _mainWinInterfaceTextText;
public Button _mainWinInterfaceChoice;
/// <summary>
/// The game names row, made of label, choice and "?" button, is created by all five layout
/// builders, so these three fields are set whichever builder ran.
/// </summary>
public Button _mainWinGameNamesTextText;
public Button _mainWinGameNamesChoice;
public Button _mainWinGameNamesInfoButton;
/// <summary>
/// The game speed row, with label, choice and "?" button, is created in all five layouts.
/// </summary>
public Button _mainWinGameSpeedTextText;
public Button _mainWinGameSpeedChoice;
public Button _mainWinGameSpeedInfoButton;
/// <summary>
/// The undo row, with label, choice and "?" button, is created in all five layouts.
/// </summary>
public Button _mainWinUndoTextText;
public Button _mainWinUndoChoice;
public Button _mainWinUndoInfoButton;
/// <summary>
/// The scores reduction row has a label and a choice but no "?" button, and is created in all five
/// layouts.
/// </summary>
public Button _mainWinScoresReductionTextText;
public Button _mainWinScoresReductionChoice;
/// <summary>
/// The foundation effects label exists in every layout, but its control differs by layout. Normal
/// and both tablet layouts store a List-type button in _mainWinFndEffectsList. Both phone layouts
/// store a Choice-type button in _mainWinFndEffectsChoice instead. Code reading this setting
/// therefore has to check which of the two fields is non-null.
/// </summary>
public Button _mainWinFndEffectsTextText;
public Button _mainWinFndEffectsList;
/// <summary>
/// The show-play-moves, swap-buttons and cursor-speed rows below are created only by the Normal
/// builder.
/// </summary>
public Button _mainWinShowPlayMovesTextText;
public Button _mainWinShowPlayMovesChoice;
public Button _mainWinSwapButtonsTextText;
public Button _mainWinSwapButtonsChoice;
public Button _mainWinCursorSpeedTextText;
public Button _mainWinCursorSpeedChoice;
public Button _mainWinCursorSpeedInfoButton;
/// <summary>
/// The date format, update scores and awards popups rows, each a label and a choice, are created in
/// all five layouts.
/// </summary>
public Button _mainWinDateFormatTextText;
public Button _mainWinDateFormatChoice;
public Button _mainWinUpdateScoresTextText;
public Button _mainWinUpdateScoresChoice;
public Button _mainWinAwardsPopupsTextText;
public Button _mainWinAwardsPopupsChoice;
/// <summary>
/// Push button with the "Users_Device" token; created by the Normal and both tablet builders, never
/// by the phone builders.
/// </summary>
public Button _mainWinDeviceButton;
/// <summary>
/// These five end-game fields hold a centred header plus the cards choice and the after-game list.
/// Only the Normal builder fills them.
/// </summary>
public Button _mainWinEndGameTextText;
public Button _mainWinEndGameCardsTextText;
public Button _mainWinEndGameCardsChoice;
public Button _mainWinEndGameAfterTextText;
public Button _mainWinEndGameAfterList;
/// <summary>
/// The rotation label and choice are created by both phone and both tablet builders, never by the
/// Normal builder.
/// </summary>
public Button _mainWinRotationTextText;
public Button _mainWinRotationChoice;
/// <summary>
/// Phone layouts only: a Choice-type control for the foundation effects setting, the counterpart of
/// _mainWinFndEffectsList.
/// </summary>
public Button _mainWinFndEffectsChoice;
/// <summary>
/// The hybrid mode label, choice and "?" button appear only in the two tablet layouts.
/// </summary>
public Button _mainWinHybridModeTextText;
public Button _mainWinHybridModeChoice;
public Button _mainWinHybridModeInfoButton;

	/// <summary>
	/// The base constructor receives both arguments first. This body then clears every field and,
	/// when screens is given, re-derives _mwin from screens. That replaces whatever _mwin held
	/// before, including any value the base class took from mwin.
	/// </summary>
	public GeneralCollectionController(MWin mwin
				,Screens screens
				) : base(mwin, screens)
	{
		// _program is nulled separately because RemoveVars does not touch it. RemoveVars is
		// virtual, so this call runs the most-derived override even from inside the constructor.
		_program = null;
		RemoveVars();

		// Add the screens var if passed.
		//
		if (screens!=null)
		{
			// SetScreensVar also fills _mwin and _program from screens, and asserts that screens
			// carries an MWin.
			SetScreensVar(screens);
		}

		// Add the program var if there is already a mwin
		//
		if (_mwin!=null)
		{
			// With screens null, this is the only place _program can be set in this constructor.
			// If _mwin is also null after the base constructor, _program stays null until
			// SetScreensVar or AddToScreens is called.
			_program = _mwin._program;
		}

	}

	/// <summary>
	/// Takes the same steps as the two-argument constructor but has no mwin argument. _mwin can
	/// therefore come only from the base constructor or from screens.
	/// </summary>
	public GeneralCollectionController(Screens screens) : base(screens)
	{
		_program = null;
		// Clears _program and then every widget field, in the same order as the other constructor.
		RemoveVars();

		// Add the screens var if passed.
		//
		if (screens!=null)
		{
			// When screens is supplied, binds to it at once, which also sets _mwin and _program.
			SetScreensVar(screens);
		}

		// Add the program var if there is already a mwin
		//
		if (_mwin!=null)
		{
			// Repeats the program lookup for the case where screens was null but the base
			// constructor left an MWin in _mwin.
			_program = _mwin._program;
		}
	}

	/// <summary>
	/// Binds this controller to screens and takes both the MWin and its program from it. Calling it
	/// again with another Screens overwrites all three bindings.
	/// </summary>
	public void SetScreensVar(Screens screens)
	{
		// Precondition: screens and screens.GetMWin() must be non-null, because the following
		// lines dereference both.
		Log.Assert(screens!=null && screens.GetMWin()!=null, "");

		// The base class receives screens before _mwin and _program are read, so all three refer
		// to the same Screens afterwards.
		SetScreens(screens);
		_mwin = screens.GetMWin();
		_program = _mwin._program;
	}

	/// <summary>
	/// Binds to screens, then registers this controller under screenId. The bool returned is
	/// exactly what screens.AddScreen reports.
	/// </summary>
	public bool AddToScreens(Screens screens, FourCharId screenId)
	{
		Log.Assert(screens!=null, "");

		// Binding happens first, so _mwin and _program are already set by the time the screens
		// object holds a reference to this controller.
		SetScreensVar(screens);
		return screens.AddScreen(screenId, this);
	}

	/// <summary>
	/// Empty override: the extra data passed at start is ignored.
	/// </summary>
	public override void StartingCB(object extraData)
	{
	}

	/// <summary>
	/// Empty override: nothing is updated per tick here.
	/// </summary>
	public override void TickCB()
	{
	}

	/// <summary>
	/// Empty override: nothing is drawn by this controller for any render stage.
	/// </summary>
	public override void RenderCB(Engine.GUI.RenderStage renderStage)
	{
	}

	/// <summary>
	/// Neither argument is read; false is returned for every button, so no click is acted on in
	/// this class.
	/// </summary>
	public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
	{
		return false;
	}

	/// <summary>
	/// Turns AddCollectionToDesktop's collection-or-null result into a bool, passing the MWin's own
	/// desktop. A null mwinp is logged and returns false without touching any field.
	/// </summary>
	public override bool CreateCollection(MWin mwinp)
	{
		// Checked here too, because the next line calls mwinp.GetDesktop() before
		// AddCollectionToDesktop could check it.
		if (mwinp==null)
		{
			Log.Error("No mwinp");
			return false;
		}

		// If GetDesktop returns null here, AddCollectionToDesktop asks for it once more and logs
		// "Could not get default desktop" if it is still null.
		if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop())==null)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Creates the "General" collection on desktop, or on the MWin's desktop when desktop is null,
	/// then builds the window for the MWin's current layout. It returns the collection, also kept
	/// in _collection, or null when the MWin, desktop or collection is missing.
	/// </summary>
	public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
	{
		// Cleared first so that every early return below leaves _collection null.
		_collection = null;

		if (mwinp==null)
		{
			Log.Error("No mwinp");
			return null;
		}

		// An explicit desktop argument wins; only a null argument falls back to
		// mwinp.GetDesktop(), which must then be non-null.
		Desktop usedDesktop;

		if (desktop!=null)
		{
			usedDesktop =desktop;
		}
		else {
			usedDesktop = mwinp.GetDesktop();
			if (usedDesktop==null)
			{
				Log.Error("Could not get default desktop");
				return null;
			}
		}

		// The collection is always named "General"; a null result is logged in the else branch and
		// returns null.
		Collection c = usedDesktop.AddCollection("General");

		if (c!=null)
		{
			// Records whether a layout branch has already built the window; the final test uses it
			// to decide whether the Normal window is needed.
			bool success = false;

			// The collection first takes the MWin's layout, but each window builder sets it again
			// to its own value. After the Normal builder it therefore ends as Layout.Desktop, not
			// Layout.Normal.
			c.SetScreenLayout( mwinp.GetScreenLayout() );

			// The five tests compare one value against five different layouts, so at most one of
			// them matches and builds a window. For example, PhoneLandscape fails the first two
			// tests, builds at the third, and passes the last two with success already true.
			if (mwinp.GetScreenLayout()==Layout.Normal)
			{
				AddMainWinWindowToCollectionNormal(c);
				success = true;
			}

			if (mwinp.GetScreenLayout()==Layout.PhonePortrait)
			{
				AddMainWinWindowToCollectionIPhonePortrait(c);
				success = true;
			}

			if (mwinp.GetScreenLayout()==Layout.PhoneLandscape)
			{
				AddMainWinWindowToCollectionIPhoneLandscape(c);
				success = true;
			}

			if (mwinp.GetScreenLayout()==Layout.TabletPortrait)
			{
				AddMainWinWindowToCollectionIPadPortrait(c);
				success = true;
			}

			if (mwinp.GetScreenLayout()==Layout.TabletLandscape)
			{
				AddMainWinWindowToCollectionIPadLandscape(c);
				success = true;
			}

			// If not found, either add mobile windows for tablets or a normal one.
			// 
			if (!success && mwinp.GetScreenLayout()==Layout.TabletPortrait)
			{
				AddMainWinWindowToCollectionIPhonePortrait(c);
				success = true;
			}

			if (!success && mwinp.GetScreenLayout()==Layout.TabletLandscape)
			{
				AddMainWinWindowToCollectionIPhoneLandscape(c);
				success = true;
			}

			// A layout outside the five tested values, for example Layout.Desktop, arrives here
			// with success false and gets the Normal window.
			if (!success)
			{
				AddMainWinWindowToCollectionNormal(c);
				success = true;
			}
		}
		else
		{
			Log.Error("Could not create collection 'General'");
			return null;
		}

		// The window builders' return values are not read, so the collection is stored and
		// returned even when its window could not be added. Code that needs the window should test
		// _mainWinWindow.
		_collection = c;

		return c;
	}

	/// <summary>
	/// Adds the button set for layout to an existing window, choosing the builder by the same rules
	/// as AddCollectionToDesktop. It takes the layout as a parameter and creates no window or
	/// collection.
	/// </summary>
	public bool AddMainWinWindowButtonsToWindowForLayout( Layout layout, Window w)
	{
		// A null window is logged and returns false before any builder runs, so no button fields
		// are cleared in that case.
		if (w==null)
		{
			Log.ErrorDoesNotExist(null);
			return false;
		}

		// Here success only records that a builder was chosen; the builders' own bool results are
		// not read.
		bool success = false;

		// Each layout value matches at most one of these five tests; Normal uses the desktop-sized
		// button set.
		if (layout==Layout.Normal) 
		{
			AddMainWinWindowButtonsToWindowNormal(w);
			success = true;
		}

		if (layout==Layout.PhonePortrait) 
		{
			AddMainWinWindowButtonsToWindowIPhonePortrait(w);
			success = true;
		}

		if (layout==Layout.PhoneLandscape) 
		{
			AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
			success = true;
		}

		if (layout==Layout.TabletPortrait) 
		{
			AddMainWinWindowButtonsToWindowIPadPortrait(w);
			success = true;
		}

		if (layout==Layout.TabletLandscape) 
		{
			AddMainWinWindowButtonsToWindowIPadLandscape(w);
			success = true;
		}

		if (!success && layout==Layout.TabletPortrait) 
		{
			AddMainWinWindowButtonsToWindowIPhonePortrait(w);
			success = true;
		}

		if (!success && layout==Layout.TabletLandscape) 
		{
			AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
			success = true;
		}

		// Layouts outside the five tested values get the Normal button set.
		if (!success)
		{
			AddMainWinWindowButtonsToWindowNormal(w);
			success = true;
		}

		// Because success is set as soon as a builder is chosen, a non-null w yields true here. A
		// builder that fails to add a button logs its own error.
		return success;
	}

	/// <summary>
	/// Builds the desktop-style window: 640×480 at the origin, not moveable, with no title bar,
	/// hide button or extra button, and "MWIN_TEXBUT_NONE" for the title and back textures. It
	/// returns the window, or null if AddWindow fails.
	/// </summary>
	public Window AddMainWinWindowToCollectionNormal(Collection c)
	{
		// Cleared first so a failed AddWindow leaves the field null instead of holding a window
		// from an earlier build.
		_mainWinWindow = null;

		// Create the window
		//
		Window.CreateInfo windowCreateInfo = new Window.CreateInfo
			{
			 Type = Window.WindowType.Normal
			,X = 0
			,Y = 0
			,W = 640
			,H = 480
			,Moveable = Window.MoveableType.NotMoveable
			,HasHideButton = false
			,HasExtraButton = false
			,HasTitleBar = false
			,TitleTexbutId = "MWIN_TEXBUT_NONE"
			,HideTexbutId = null
			,ExtraTexbutId = null
			,BackTexbutId = "MWIN_TEXBUT_NONE"
			,TitleFontId = "MWIN_FONT_DEFAULT"
			,TitleStr = null
			,HideButtonStr = null
			,ExtraButtonStr = null
			,TitleLangToken = null
			,HideButtonLangToken = null
			,ExtraButtonLangToken = null
			};

		// Sets the collection's layout to Layout.Desktop, a different value from the Layout.Normal
		// that selected this builder.
		c.SetScreenLayout(Layout.Desktop);
		// Every layout builder uses the same window name, "MainWin", so they differ only in the
		// CreateInfo values and the buttons added.
		_mainWinWindow = c.AddWindow("MainWin", windowCreateInfo);
		if (_mainWinWindow==null)
		{
			Log.Error("Could not add window");
			return null;
		}

		// The title text style is still set here, even though HasTitleBar is false for this
		// window.
		_mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
		_mainWinWindow.SetTitleTextScale(1, 1);
		_mainWinWindow.SetTitleTextAlign( Font.TextAlign.Left );

		// No extra size for this layout; the phone builders pass 240 and 260 as the second value.
		_mainWinWindow.SetExtraSize(0,0);

		// A false result is only logged. The window is still attached and returned, possibly with
		// some buttons missing and their fields null.
		if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
		{
			Log.Error("Could not add buttons to window");
		}

		// The controller is attached after the buttons exist, and also when some of them could not
		// be added.
		_mainWinWindow.SetController(this);

		return _mainWinWindow;
	}

	/// <summary>
	/// Adds the Normal layout's 35 buttons to the window's first group. Rows are 25 units apart
	/// from y 55 to y 330, with the end-game block below them. Returns false if any AddButton
	/// returned null, after trying all of them.
	/// </summary>
	public bool AddMainWinWindowButtonsToWindowNormal(Window w)
	{
		// Only the 35 fields this layout fills are nulled. The rotation and hybrid-mode fields and
		// _mainWinFndEffectsChoice keep whatever an earlier build left.
		_mainWinBgText = null;
		_mainWinInterfaceTextText = null;
		_mainWinInterfaceChoice = null;
		_mainWinGameNamesTextText = null;
		_mainWinGameNamesChoice = null;
		_mainWinGameNamesInfoButton = null;
		_mainWinGameSpeedTextText = null;
		_mainWinGameSpeedChoice = null;
		_mainWinGameSpeedInfoButton = null;
		_mainWinUndoTextText = null;
		_mainWinUndoChoice = null;
		_mainWinUndoInfoButton = null;
		_mainWinScoresReductionTextText = null;
		_mainWinScoresReductionChoice = null;
		_mainWinFndEffectsTextText = null;
		_mainWinFndEffectsList = null;
		_mainWinShowPlayMovesTextText = null;
		_mainWinShowPlayMovesChoice = null;
		_mainWinSwapButtonsTextText = null;
		_mainWinSwapButtonsChoice = null;
		_mainWinCursorSpeedTextText = null;
		_mainWinCursorSpeedChoice = null;
		_mainWinCursorSpeedInfoButton = null;
		_mainWinDateFormatTextText = null;
		_mainWinDateFormatChoice = null;
		_mainWinUpdateScoresTextText = null;
		_mainWinUpdateScoresChoice = null;
		_mainWinAwardsPopupsTextText = null;
		_mainWinAwardsPopupsChoice = null;
		_mainWinDeviceButton = null;
		_mainWinEndGameTextText = null;
		_mainWinEndGameCardsTextText = null;
		_mainWinEndGameCardsChoice = null;
		_mainWinEndGameAfterTextText = null;
		_mainWinEndGameAfterList = null;

		if (w==null)
		{
			Log.Error("No window");
			return false;
		}

		// Starts true and is only ever set false. One failed button fails the whole call, but
		// creation continues, so the remaining buttons still exist and their fields are set.
		bool success = true;

		// _mainWinBgText
		//
		_mainWinBgText = w.GetFirstGroup().AddButton( "Bg",
			 Button.ButtonType.Text
			,"Back1"
			,""
			,50f,47.5f,540,380);

		// The background spans x 50 to 590 and y 47.5 to 427.5. (640 − 540) / 2 = 50, which
		// centres it horizontally in the 640-wide window. It gets no language token and no
		// standard-height call.
		if (_mainWinBgText!=null)
		{
			_mainWinBgText.SetFont( "Main" );
			_mainWinBgText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinBgText.SetTextScale( 1, 1);
			_mainWinBgText.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }
		
		// _mainWinInterfaceTextText
		//
		_mainWinInterfaceTextText = w.GetFirstGroup().AddButton(  "InterfaceText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Interface"
			,105f,   55f,   180f, 20f);

		// The label ends at x 285 (105 + 180) and the choice starts at 290, leaving 5 units
		// between them. Labels are right-aligned, so their text sits against that gap.
		if (_mainWinInterfaceTextText!=null)
		{
			_mainWinInterfaceTextText.UseStandardHeight(true);
			_mainWinInterfaceTextText.SetFont( "Main" );
			_mainWinInterfaceTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinInterfaceTextText.SetTextScale( 1, 1);
			_mainWinInterfaceTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinInterfaceTextText.SetTextLanguageToken("General_Interface");
		}
		else { success = false; }

		// _mainWinInterfaceChoice
		//
		_mainWinInterfaceChoice = w.GetFirstGroup().AddButton( "Interface" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			,""
			,290f,    55f,   260f, 20f);

		// The interface choice is 260 wide, ending at 550. Rows with a "?" button use 230 instead,
		// and the other rows without one use 259.
		if (_mainWinInterfaceChoice!=null)
		{
			_mainWinInterfaceChoice.UseStandardHeight(true);
			_mainWinInterfaceChoice.SetFont( "Main" );
			_mainWinInterfaceChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinInterfaceChoice.SetTextScale( 1, 1);
			_mainWinInterfaceChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinGameNamesTextText
		//
		_mainWinGameNamesTextText = w.GetFirstGroup().AddButton(  "GameNamesText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Game Names"
			,105f,   80f,   180f, 20f);

		// Row two sits at y 80, 25 below the interface row at 55. Each row is 20 tall, leaving 5
		// units between rows.
		if (_mainWinGameNamesTextText!=null)
		{
			_mainWinGameNamesTextText.UseStandardHeight(true);
			_mainWinGameNamesTextText.SetFont( "Main" );
			_mainWinGameNamesTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameNamesTextText.SetTextScale( 1, 1);
			_mainWinGameNamesTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinGameNamesTextText.SetTextLanguageToken("General_GameNames");
		}
		else { success = false; }

		// _mainWinGameNamesChoice
		//
		_mainWinGameNamesChoice = w.GetFirstGroup().AddButton( "GameNames" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			,"Game Speed"
			,290f,    80f,   230f, 20f);

		// The choice ends at 520 (290 + 230), so the "?" button at 530 sits 10 units to its right.
		if (_mainWinGameNamesChoice!=null)
		{
			_mainWinGameNamesChoice.UseStandardHeight(true);
			_mainWinGameNamesChoice.SetFont( "Main" );
			_mainWinGameNamesChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameNamesChoice.SetTextScale( 1, 1);
			_mainWinGameNamesChoice.SetTextAlign( Font.TextAlign.Center);
			_mainWinGameNamesChoice.SetTextLanguageToken("General_GameSpeed");
		}
		else { success = false; }

		// _mainWinGameNamesInfoButton
		//
		_mainWinGameNamesInfoButton = w.GetFirstGroup().AddButton( "GameNamesInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			,  530,  80, 21, 20);

		// The 21-wide "?" button ends at 551, lining up with the 549 right edge of the 259-wide
		// choices (290 + 259).
		if (_mainWinGameNamesInfoButton!=null)
		{
			_mainWinGameNamesInfoButton.UseStandardHeight(true);
			_mainWinGameNamesInfoButton.SetFont( "Main" );
			_mainWinGameNamesInfoButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameNamesInfoButton.SetTextScale( 1, 1);
			_mainWinGameNamesInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinGameSpeedTextText
		//
		_mainWinGameSpeedTextText = w.GetFirstGroup().AddButton(  "GameSpeedText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Game Speed"
			,105f,   105f,   180f, 20f);

		// Third row at y 105, following the same label-choice-"?" pattern as game names.
		if (_mainWinGameSpeedTextText!=null)
		{
			_mainWinGameSpeedTextText.UseStandardHeight(true);
			_mainWinGameSpeedTextText.SetFont( "Main" );
			_mainWinGameSpeedTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameSpeedTextText.SetTextScale( 1, 1);
			_mainWinGameSpeedTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinGameSpeedTextText.SetTextLanguageToken("General_GameSpeed");
		}
		else { success = false; }

		// _mainWinGameSpeedChoice
		//
		_mainWinGameSpeedChoice = w.GetFirstGroup().AddButton( "GameSpeed" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			,"Game Speed"
			,290f,    105f,   230f, 20f);

		// Like the game names choice, 230 wide so the "?" button fits at 530.
		if (_mainWinGameSpeedChoice!=null)
		{
			_mainWinGameSpeedChoice.UseStandardHeight(true);
			_mainWinGameSpeedChoice.SetFont( "Main" );
			_mainWinGameSpeedChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameSpeedChoice.SetTextScale( 1, 1);
			_mainWinGameSpeedChoice.SetTextAlign( Font.TextAlign.Center);
			_mainWinGameSpeedChoice.SetTextLanguageToken("General_GameSpeed");
		}
		else { success = false; }

		// _mainWinGameSpeedInfoButton
		//
		_mainWinGameSpeedInfoButton = w.GetFirstGroup().AddButton( "GameSpeedInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			,  530,  105, 21, 20);

		// "?" button for game speed, at the same x 530 and width 21 as the other info buttons in
		// this layout.
		if (_mainWinGameSpeedInfoButton!=null)
		{
			_mainWinGameSpeedInfoButton.UseStandardHeight(true);
			_mainWinGameSpeedInfoButton.SetFont( "Main" );
			_mainWinGameSpeedInfoButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameSpeedInfoButton.SetTextScale( 1, 1);
			_mainWinGameSpeedInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinUndoTextText
		//
		_mainWinUndoTextText = w.GetFirstGroup().AddButton(  "UndoText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Undo Level"
			, 60f,  130f,   225f, 20f);

		// From the undo row on, labels start at x 60 with width 225, still ending at 285. Longer
		// label texts get more room while the right edge stays aligned with the rows above.
		if (_mainWinUndoTextText!=null)
		{
			_mainWinUndoTextText.UseStandardHeight(true);
			_mainWinUndoTextText.SetFont( "Main" );
			_mainWinUndoTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinUndoTextText.SetTextScale( 1, 1);
			_mainWinUndoTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinUndoTextText.SetTextLanguageToken("General_UndoText");
		}
		else { success = false; }

		// _mainWinUndoChoice
		//
		_mainWinUndoChoice = w.GetFirstGroup().AddButton( "Undo" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,290f,   130f,   230f, 20f);

		// Created with a single-space text; this file sets no values or token for the choice.
		if (_mainWinUndoChoice!=null)
		{
			_mainWinUndoChoice.UseStandardHeight(true);
			_mainWinUndoChoice.SetFont( "Main" );
			_mainWinUndoChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinUndoChoice.SetTextScale( 1, 1);
			_mainWinUndoChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinUndoInfoButton
		//
		_mainWinUndoInfoButton = w.GetFirstGroup().AddButton( "UndoInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			,  530,   130, 21, 20);

		// "?" for the undo row at y 130, placed like the two info buttons above.
		if (_mainWinUndoInfoButton!=null)
		{
			_mainWinUndoInfoButton.UseStandardHeight(true);
			_mainWinUndoInfoButton.SetFont( "Main" );
			_mainWinUndoInfoButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinUndoInfoButton.SetTextScale( 1, 1);
			_mainWinUndoInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinScoresReductionTextText
		//
		_mainWinScoresReductionTextText = w.GetFirstGroup().AddButton(  "ScoresReductionText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Scores Reduction Warning"
			, 60f,  155f,   225f, 20f);

		// Scores reduction row at y 155; the label uses the wider 60–285 span.
		if (_mainWinScoresReductionTextText!=null)
		{
			_mainWinScoresReductionTextText.UseStandardHeight(true);
			_mainWinScoresReductionTextText.SetFont( "Main" );
			_mainWinScoresReductionTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinScoresReductionTextText.SetTextScale( 1, 1);
			_mainWinScoresReductionTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinScoresReductionTextText.SetTextLanguageToken("General_ScoresReduction");
		}
		else { success = false; }

		// _mainWinScoresReductionChoice
		//
		_mainWinScoresReductionChoice = w.GetFirstGroup().AddButton( "ScoresReduction" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,290f,   155f,   259f, 20f);

		// No "?" button on this row, so the choice takes the 259 width, ending at 549.
		if (_mainWinScoresReductionChoice!=null)
		{
			_mainWinScoresReductionChoice.UseStandardHeight(true);
			_mainWinScoresReductionChoice.SetFont( "Main" );
			_mainWinScoresReductionChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinScoresReductionChoice.SetTextScale( 1, 1);
			_mainWinScoresReductionChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinFndEffectsTextText
		//
		_mainWinFndEffectsTextText = w.GetFirstGroup().AddButton(  "FndEffectsText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Foundation Effects"
			, 60f,  180f,   225f, 20f);

		// Foundation effects label at y 180.
		if (_mainWinFndEffectsTextText!=null)
		{
			_mainWinFndEffectsTextText.UseStandardHeight(true);
			_mainWinFndEffectsTextText.SetFont( "Main" );
			_mainWinFndEffectsTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinFndEffectsTextText.SetTextScale( 1, 1);
			_mainWinFndEffectsTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinFndEffectsTextText.SetTextLanguageToken("General_FndEffectsText");
		}
		else { success = false; }

		// _mainWinFndEffectsList
		//
		_mainWinFndEffectsList = w.GetFirstGroup().AddButton( "FndEffects" 
			,Button.ButtonType.List 
			,"MWIN_TEXBUT_DEFAULT"
			,"Row 1"
			,290f,    180f,   259f, 20f);

		// In this layout the control is ButtonType.List, with text "Row 1", and goes into
		// _mainWinFndEffectsList. The phone layouts add a Choice under the same button name
		// "FndEffects" into a different field.
		if (_mainWinFndEffectsList!=null)
		{
			_mainWinFndEffectsList.UseStandardHeight(true);
			_mainWinFndEffectsList.SetFont( "Main" );
			_mainWinFndEffectsList.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinFndEffectsList.SetTextScale( 1, 1);
			_mainWinFndEffectsList.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinShowPlayMovesTextText
		//
		_mainWinShowPlayMovesTextText = w.GetFirstGroup().AddButton(  "ShowPlayMovesText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Highlight Playable Moves"
			, 60f,  205f,   225f, 20f);

		// Show-play-moves row at y 205; this row and the next two exist only in this layout.
		if (_mainWinShowPlayMovesTextText!=null)
		{
			_mainWinShowPlayMovesTextText.UseStandardHeight(true);
			_mainWinShowPlayMovesTextText.SetFont( "Main" );
			_mainWinShowPlayMovesTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinShowPlayMovesTextText.SetTextScale( 1, 1);
			_mainWinShowPlayMovesTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinShowPlayMovesTextText.SetTextLanguageToken("General_ShowPlayMovesText");
		}
		else { success = false; }

		// _mainWinShowPlayMovesChoice
		//
		_mainWinShowPlayMovesChoice = w.GetFirstGroup().AddButton( "ShowPlayMoves" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,290f,   205f,   259f, 20f);

		// A 259-wide choice, since this row has no "?" button.
		if (_mainWinShowPlayMovesChoice!=null)
		{
			_mainWinShowPlayMovesChoice.UseStandardHeight(true);
			_mainWinShowPlayMovesChoice.SetFont( "Main" );
			_mainWinShowPlayMovesChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinShowPlayMovesChoice.SetTextScale( 1, 1);
			_mainWinShowPlayMovesChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinSwapButtonsTextText
		//
		_mainWinSwapButtonsTextText = w.GetFirstGroup().AddButton(  "SwapButtonsText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Swap mouse buttons"
			, 60f,  230f,   225f, 20f);

		// Swap-buttons row at y 230.
		if (_mainWinSwapButtonsTextText!=null)
		{
			_mainWinSwapButtonsTextText.UseStandardHeight(true);
			_mainWinSwapButtonsTextText.SetFont( "Main" );
			_mainWinSwapButtonsTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinSwapButtonsTextText.SetTextScale( 1, 1);
			_mainWinSwapButtonsTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinSwapButtonsTextText.SetTextLanguageToken("General_SwapButtonsText");
		}
		else { success = false; }

		// _mainWinSwapButtonsChoice
		//
		_mainWinSwapButtonsChoice = w.GetFirstGroup().AddButton( "SwapButtons" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,290f,   230f,   259f, 20f);

		// Also 259 wide, ending at 549.
		if (_mainWinSwapButtonsChoice!=null)
		{
			_mainWinSwapButtonsChoice.UseStandardHeight(true);
			_mainWinSwapButtonsChoice.SetFont( "Main" );
			_mainWinSwapButtonsChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinSwapButtonsChoice.SetTextScale( 1, 1);
			_mainWinSwapButtonsChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinCursorSpeedTextText
		//
		_mainWinCursorSpeedTextText = w.GetFirstGroup().AddButton(  "CursorSpeedText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Cursor Speed"
			, 60f,  255f,   225f, 20f);

		// Cursor speed row at y 255, the last row that has a "?" button.
		if (_mainWinCursorSpeedTextText!=null)
		{
			_mainWinCursorSpeedTextText.UseStandardHeight(true);
			_mainWinCursorSpeedTextText.SetFont( "Main" );
			_mainWinCursorSpeedTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinCursorSpeedTextText.SetTextScale( 1, 1);
			_mainWinCursorSpeedTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinCursorSpeedTextText.SetTextLanguageToken("General_CursorSpeedText");
		}
		else { success = false; }

		// _mainWinCursorSpeedChoice
		//
		_mainWinCursorSpeedChoice = w.GetFirstGroup().AddButton( "CursorSpeed" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,290f,   255f,   230f, 20f);

		// Narrowed to 230 so that the "?" button at 530 fits, like the other rows with an info
		// button.
		if (_mainWinCursorSpeedChoice!=null)
		{
			_mainWinCursorSpeedChoice.UseStandardHeight(true);
			_mainWinCursorSpeedChoice.SetFont( "Main" );
			_mainWinCursorSpeedChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinCursorSpeedChoice.SetTextScale( 1, 1);
			_mainWinCursorSpeedChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinCursorSpeedInfoButton
		//
		_mainWinCursorSpeedInfoButton = w.GetFirstGroup().AddButton( "CursorSpeedInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			,  530,  255, 21, 20);

		// "?" for cursor speed, placed at x 530 like the other info buttons.
		if (_mainWinCursorSpeedInfoButton!=null)
		{
			_mainWinCursorSpeedInfoButton.UseStandardHeight(true);
			_mainWinCursorSpeedInfoButton.SetFont( "Main" );
			_mainWinCursorSpeedInfoButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinCursorSpeedInfoButton.SetTextScale( 1, 1);
			_mainWinCursorSpeedInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinDateFormatTextText
		//
		_mainWinDateFormatTextText = w.GetFirstGroup().AddButton(  "DateFormatText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Date Format"
			, 60f,  280f,   225f, 20f);

		// Date format row at y 280.
		if (_mainWinDateFormatTextText!=null)
		{
			_mainWinDateFormatTextText.UseStandardHeight(true);
			_mainWinDateFormatTextText.SetFont( "Main" );
			_mainWinDateFormatTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinDateFormatTextText.SetTextScale( 1, 1);
			_mainWinDateFormatTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinDateFormatTextText.SetTextLanguageToken("General_DateFormatText");
		}
		else { success = false; }

		// _mainWinDateFormatChoice
		//
		_mainWinDateFormatChoice = w.GetFirstGroup().AddButton( "DateFormat" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,290f,   280f,   259f, 20f);

		// A 259-wide choice with no info button.
		if (_mainWinDateFormatChoice!=null)
		{
			_mainWinDateFormatChoice.UseStandardHeight(true);
			_mainWinDateFormatChoice.SetFont( "Main" );
			_mainWinDateFormatChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinDateFormatChoice.SetTextScale( 1, 1);
			_mainWinDateFormatChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinUpdateScoresTextText
		//
		_mainWinUpdateScoresTextText = w.GetFirstGroup().AddButton(  "UpdateScoresText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Update World Scores"
			, 60f,  305f,   225f, 20f);

		// Update-scores row at y 305.
		if (_mainWinUpdateScoresTextText!=null)
		{
			_mainWinUpdateScoresTextText.UseStandardHeight(true);
			_mainWinUpdateScoresTextText.SetFont( "Main" );
			_mainWinUpdateScoresTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinUpdateScoresTextText.SetTextScale( 1, 1);
			_mainWinUpdateScoresTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinUpdateScoresTextText.SetTextLanguageToken("General_UpdateScores");
		}
		else { success = false; }

		// _mainWinUpdateScoresChoice
		//
		_mainWinUpdateScoresChoice = w.GetFirstGroup().AddButton( "UpdateScores" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,290f,   305f,   259f, 20f);

		// A 259-wide choice ending at 549.
		if (_mainWinUpdateScoresChoice!=null)
		{
			_mainWinUpdateScoresChoice.UseStandardHeight(true);
			_mainWinUpdateScoresChoice.SetFont( "Main" );
			_mainWinUpdateScoresChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinUpdateScoresChoice.SetTextScale( 1, 1);
			_mainWinUpdateScoresChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinAwardsPopupsTextText
		//
		_mainWinAwardsPopupsTextText = w.GetFirstGroup().AddButton(  "AwardsPopupsText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Awards Popups"
			, 60f,  330f,   225f, 20f);

		// Awards row at y 330, the last of twelve rows spaced 25 apart from y 55; its token uses
		// the "Awards_" prefix instead of "General_".
		if (_mainWinAwardsPopupsTextText!=null)
		{
			_mainWinAwardsPopupsTextText.UseStandardHeight(true);
			_mainWinAwardsPopupsTextText.SetFont( "Main" );
			_mainWinAwardsPopupsTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinAwardsPopupsTextText.SetTextScale( 1, 1);
			_mainWinAwardsPopupsTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinAwardsPopupsTextText.SetTextLanguageToken("Awards_Popups");
		}
		else { success = false; }

		// _mainWinAwardsPopupsChoice
		//
		_mainWinAwardsPopupsChoice = w.GetFirstGroup().AddButton( "AwardsPopups" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,290f,   330f,   259f, 20f);

		// A 259-wide choice; below it the end-game block starts at y 355.
		if (_mainWinAwardsPopupsChoice!=null)
		{
			_mainWinAwardsPopupsChoice.UseStandardHeight(true);
			_mainWinAwardsPopupsChoice.SetFont( "Main" );
			_mainWinAwardsPopupsChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinAwardsPopupsChoice.SetTextScale( 1, 1);
			_mainWinAwardsPopupsChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinDeviceButton
		//
		_mainWinDeviceButton = w.GetFirstGroup().AddButton( "Device" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"Device"
			, 58f,  390f,   60f, 30f);

		// Placed at x 58–118, y 390, left of the end-game block that starts at x 125. It calls
		// UseStandardWidth instead of the UseStandardHeight used by the row buttons.
		if (_mainWinDeviceButton!=null)
		{
			_mainWinDeviceButton.UseStandardWidth(true);
			_mainWinDeviceButton.SetFont( "Main" );
			_mainWinDeviceButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinDeviceButton.SetTextScale( 1, 1);
			_mainWinDeviceButton.SetTextAlign( Font.TextAlign.Center);
			_mainWinDeviceButton.SetTextLanguageToken("Users_Device");
		}
		else { success = false; }

		// _mainWinEndGameTextText
		//
		_mainWinEndGameTextText = w.GetFirstGroup().AddButton(  "EndGameText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"END GAME OPTIONS"
			,125f, 355f, 414f, 19f);

		// Centred header spanning x 125 to 539 at y 355, 19 tall. Unlike the rows, it calls no
		// standard-size method.
		if (_mainWinEndGameTextText!=null)
		{
			_mainWinEndGameTextText.SetFont( "Main" );
			_mainWinEndGameTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinEndGameTextText.SetTextScale( 1, 1);
			_mainWinEndGameTextText.SetTextAlign( Font.TextAlign.Center);
			_mainWinEndGameTextText.SetTextLanguageToken("General_EndGameText");
		}
		else { success = false; }

		// _mainWinEndGameCardsTextText
		//
		_mainWinEndGameCardsTextText = w.GetFirstGroup().AddButton(  "EndGameCardsText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Move Cards Sequence"
			,125f, 375f, 185f, 20f);

		// The end-game label ends at 310 (125 + 185) and its choice starts at 315, keeping the
		// same 5-unit gap as the rows above.
		if (_mainWinEndGameCardsTextText!=null)
		{
			_mainWinEndGameCardsTextText.UseStandardHeight(true);
			_mainWinEndGameCardsTextText.SetFont( "Main" );
			_mainWinEndGameCardsTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinEndGameCardsTextText.SetTextScale( 1, 1);
			_mainWinEndGameCardsTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinEndGameCardsTextText.SetTextLanguageToken("General_EndGameCardsText");
		}
		else { success = false; }

		// _mainWinEndGameCardsChoice
		//
		_mainWinEndGameCardsChoice = w.GetFirstGroup().AddButton( "EndGameCards" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,315f,   375f,   233f, 20f);

		// A 233-wide choice ending at 548, just inside the 549 edge of the rows above.
		if (_mainWinEndGameCardsChoice!=null)
		{
			_mainWinEndGameCardsChoice.UseStandardHeight(true);
			_mainWinEndGameCardsChoice.SetFont( "Main" );
			_mainWinEndGameCardsChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinEndGameCardsChoice.SetTextScale( 1, 1);
			_mainWinEndGameCardsChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinEndGameAfterTextText
		//
		_mainWinEndGameAfterTextText = w.GetFirstGroup().AddButton(  "EndGameAfterText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"After End Game"
			,125f, 400f, 185f, 20f);

		// Second end-game row at y 400, 25 below the first.
		if (_mainWinEndGameAfterTextText!=null)
		{
			_mainWinEndGameAfterTextText.UseStandardHeight(true);
			_mainWinEndGameAfterTextText.SetFont( "Main" );
			_mainWinEndGameAfterTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinEndGameAfterTextText.SetTextScale( 1, 1);
			_mainWinEndGameAfterTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinEndGameAfterTextText.SetTextLanguageToken("General_EndGameAfterText");
		}
		else { success = false; }

		// _mainWinEndGameAfterList
		//
		_mainWinEndGameAfterList = w.GetFirstGroup().AddButton( "EndGameAfter" 
			,Button.ButtonType.List 
			,"MWIN_TEXBUT_DEFAULT"
			,"Row 1"
			,315f,    400f,   233f, 20f);

		// A List-type button with text "Row 1", like the foundation effects control in this
		// layout.
		if (_mainWinEndGameAfterList!=null)
		{
			_mainWinEndGameAfterList.UseStandardHeight(true);
			_mainWinEndGameAfterList.SetFont( "Main" );
			_mainWinEndGameAfterList.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinEndGameAfterList.SetTextScale( 1, 1);
			_mainWinEndGameAfterList.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// The error is logged once, after every AddButton has been tried, not at the first
		// failure.
		if (!success)
		{
			Log.Error("Could not add button(s) to window");
			return false;
		}

		return true;
	}

	/// <summary>
	/// Window for phones held upright. It sits at y 50 with a title bar titled "General Options"
	/// (token Options_MainTitle) and a hide button labelled "Back" (token Common_ButtonGoBack).
	/// Title, hide button and back all use "MWIN_TEXBUT_DEFAULT", and the title uses the "Main"
	/// font.
	/// </summary>
	public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
	{
		_mainWinWindow = null;

		// Create the window
		//
		Window.CreateInfo windowCreateInfo = new Window.CreateInfo
			{
			 Type = Window.WindowType.Normal
			,X = 0
			,Y = 50
			,W = 640
			,H = 480
			,Moveable = Window.MoveableType.NotMoveable
			,HasHideButton = true
			,HasExtraButton = false
			,HasTitleBar = true
			,TitleTexbutId = "MWIN_TEXBUT_DEFAULT"
			,HideTexbutId = "MWIN_TEXBUT_DEFAULT"
			,ExtraTexbutId = null
			,BackTexbutId = "MWIN_TEXBUT_DEFAULT"
			,TitleFontId = "Main"
			,TitleStr = "General Options"
			,HideButtonStr = "Back"
			,ExtraButtonStr = null
			,TitleLangToken = "Options_MainTitle"
			,HideButtonLangToken = "Common_ButtonGoBack"
			,ExtraButtonLangToken = null
            };

		// The collection's layout is set to PhonePortrait before the window is added.
		c.SetScreenLayout(Layout.PhonePortrait);
		_mainWinWindow = c.AddWindow("MainWin", windowCreateInfo);
		if (_mainWinWindow==null)
		{
			Log.Error("Could not add window");
			return null;
		}

		// The title is centred, unlike the left-aligned title settings of the Normal and tablet
		// windows.
		_mainWinWindow.SetTitleTextColour(1, 1, 1, 0.8f);
		_mainWinWindow.SetTitleTextScale(1, 1);
		_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center );

		// Extra size is (0, 240). The buttons added below reach y 610 (565 + 45), beyond the 480
		// height given in CreateInfo.
		_mainWinWindow.SetExtraSize(0,240);

		// A failure is only logged; the window is attached and returned anyway.
		if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
		{
			Log.Error("Could not add buttons to window");
		}

		// The controller is attached after the buttons, as in every window builder.
		_mainWinWindow.SetController(this);

		return _mainWinWindow;
	}

	/// <summary>
	/// Adds the phone-portrait buttons. The top four rows put label and control side by side at 45
	/// tall. The remaining five settings stack a 19-tall left-aligned label above a 595-wide
	/// choice. Returns false if any of the 21 AddButton calls returned null.
	/// </summary>
	public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
	{
		// Only the 21 fields built here are nulled. _mainWinBgText, _mainWinFndEffectsList and the
		// interface, show-play-moves, swap-buttons, cursor-speed, device, end-game and hybrid-mode
		// fields are left unchanged.
		_mainWinRotationTextText = null;
		_mainWinRotationChoice = null;
		_mainWinGameNamesTextText = null;
		_mainWinGameNamesChoice = null;
		_mainWinGameNamesInfoButton = null;
		_mainWinGameSpeedTextText = null;
		_mainWinGameSpeedChoice = null;
		_mainWinGameSpeedInfoButton = null;
		_mainWinUndoTextText = null;
		_mainWinUndoChoice = null;
		_mainWinUndoInfoButton = null;
		_mainWinFndEffectsTextText = null;
		_mainWinFndEffectsChoice = null;
		_mainWinDateFormatTextText = null;
		_mainWinDateFormatChoice = null;
		_mainWinAwardsPopupsTextText = null;
		_mainWinAwardsPopupsChoice = null;
		_mainWinUpdateScoresTextText = null;
		_mainWinUpdateScoresChoice = null;
		_mainWinScoresReductionTextText = null;
		_mainWinScoresReductionChoice = null;

		if (w==null)
		{
			Log.Error("No window");
			return false;
		}

		bool success = true;

		// _mainWinRotationTextText
		//
		_mainWinRotationTextText = w.GetFirstGroup().AddButton(  "RotationText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Rotation"
			, 105f,   15f,   125f, 45f);

		// The rotation label spans x 105 to 230 (105 + 125), and the choice starts at 240, leaving
		// a 10-unit gap.
		if (_mainWinRotationTextText!=null)
		{
			_mainWinRotationTextText.UseStandardHeight(true);
			_mainWinRotationTextText.SetFont( "Main" );
			_mainWinRotationTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinRotationTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinRotationTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinRotationTextText.SetTextLanguageToken("Tips_Title_Rotation_Mobile");
		}
		else { success = false; }

		// _mainWinRotationChoice
		//
		_mainWinRotationChoice = w.GetFirstGroup().AddButton( "Rotation" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,240f,   15f,  375f, 45f);

		// The choice spans x 240 to 615; 615 is the right edge shared by every full-width control
		// in this layout.
		if (_mainWinRotationChoice!=null)
		{
			_mainWinRotationChoice.UseStandardHeight(true);
			_mainWinRotationChoice.SetFont( "Main" );
			_mainWinRotationChoice.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinRotationChoice.SetTextScale( 0.9f, 0.9f);
			_mainWinRotationChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinGameNamesTextText
		//
		_mainWinGameNamesTextText = w.GetFirstGroup().AddButton(  "GameNamesText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Game Names"
			,  15f,   70f, 215f, 45f);

		// This label starts at x 15 and is 215 wide, so it also ends at 230. Side-by-side rows sit
		// at y 15, 70, 125 and 185.
		if (_mainWinGameNamesTextText!=null)
		{
			_mainWinGameNamesTextText.UseStandardHeight(true);
			_mainWinGameNamesTextText.SetFont( "Main" );
			_mainWinGameNamesTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinGameNamesTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinGameNamesTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinGameNamesTextText.SetTextLanguageToken("General_GameNames");
		}
		else { success = false; }

		// _mainWinGameNamesChoice
		//
		_mainWinGameNamesChoice = w.GetFirstGroup().AddButton( "GameNames" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			,"Game Speed"
			,  240f,   70f,  300f, 45f);

		// The choice ends at 540 (240 + 300), and the "?" button at 550 with width 65 ends at 615.
		if (_mainWinGameNamesChoice!=null)
		{
			_mainWinGameNamesChoice.UseStandardHeight(true);
			_mainWinGameNamesChoice.SetFont( "Main" );
			_mainWinGameNamesChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameNamesChoice.SetTextScale( 1, 1);
			_mainWinGameNamesChoice.SetTextAlign( Font.TextAlign.Center);
			_mainWinGameNamesChoice.SetTextLanguageToken("General_GameSpeed");
		}
		else { success = false; }

		// _mainWinGameNamesInfoButton
		//
		_mainWinGameNamesInfoButton = w.GetFirstGroup().AddButton( "GameNamesInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			,  550,  70,  65, 45);

		// "?" for game names, 65 wide, ending on the shared 615 edge.
		if (_mainWinGameNamesInfoButton!=null)
		{
			_mainWinGameNamesInfoButton.UseStandardHeight(true);
			_mainWinGameNamesInfoButton.SetFont( "Main" );
			_mainWinGameNamesInfoButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameNamesInfoButton.SetTextScale( 1, 1);
			_mainWinGameNamesInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinGameSpeedTextText
		//
		_mainWinGameSpeedTextText = w.GetFirstGroup().AddButton(  "GameSpeedText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Game Speed"
			,  15f,  125f,  215f, 45f);

		// Game speed row at y 125, 55 below the game names row.
		if (_mainWinGameSpeedTextText!=null)
		{
			_mainWinGameSpeedTextText.UseStandardHeight(true);
			_mainWinGameSpeedTextText.SetFont( "Main" );
			_mainWinGameSpeedTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinGameSpeedTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinGameSpeedTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinGameSpeedTextText.SetTextLanguageToken("General_GameSpeed");
		}
		else { success = false; }

		// _mainWinGameSpeedChoice
		//
		_mainWinGameSpeedChoice = w.GetFirstGroup().AddButton( "GameSpeed" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,  240f,  125f,  300f, 45f);

		// 300 wide so the "?" button fits between 550 and 615.
		if (_mainWinGameSpeedChoice!=null)
		{
			_mainWinGameSpeedChoice.UseStandardHeight(true);
			_mainWinGameSpeedChoice.SetFont( "Main" );
			_mainWinGameSpeedChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameSpeedChoice.SetTextScale( 1, 1);
			_mainWinGameSpeedChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinGameSpeedInfoButton
		//
		_mainWinGameSpeedInfoButton = w.GetFirstGroup().AddButton( "GameSpeedInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			,  550,  125,  65, 45);

		// "?" for game speed, same size as the one above.
		if (_mainWinGameSpeedInfoButton!=null)
		{
			_mainWinGameSpeedInfoButton.UseStandardHeight(true);
			_mainWinGameSpeedInfoButton.SetFont( "Main" );
			_mainWinGameSpeedInfoButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameSpeedInfoButton.SetTextScale( 1, 1);
			_mainWinGameSpeedInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinUndoTextText
		//
		_mainWinUndoTextText = w.GetFirstGroup().AddButton(  "UndoText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Undo Level"
			,  15f,  185f,  215f, 45f);

		// Undo row at y 185, 60 below game speed; it ends at 230, leaving room for the stacked
		// pairs below.
		if (_mainWinUndoTextText!=null)
		{
			_mainWinUndoTextText.UseStandardHeight(true);
			_mainWinUndoTextText.SetFont( "Main" );
			_mainWinUndoTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinUndoTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinUndoTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinUndoTextText.SetTextLanguageToken("General_UndoText");
		}
		else { success = false; }

		// _mainWinUndoChoice
		//
		_mainWinUndoChoice = w.GetFirstGroup().AddButton( "Undo" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,  240f,  185f,  300f, 45f);

		// Undo choice, 300 wide, ending at 540.
		if (_mainWinUndoChoice!=null)
		{
			_mainWinUndoChoice.UseStandardHeight(true);
			_mainWinUndoChoice.SetFont( "Main" );
			_mainWinUndoChoice.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinUndoChoice.SetTextScale( 0.9f, 0.9f);
			_mainWinUndoChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinUndoInfoButton
		//
		_mainWinUndoInfoButton = w.GetFirstGroup().AddButton( "UndoInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			,  550,  185,  65, 45);

		// "?" for undo, 550 to 615.
		if (_mainWinUndoInfoButton!=null)
		{
			_mainWinUndoInfoButton.UseStandardHeight(true);
			_mainWinUndoInfoButton.SetFont( "Main" );
			_mainWinUndoInfoButton.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinUndoInfoButton.SetTextScale( 0.9f, 0.9f);
			_mainWinUndoInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinFndEffectsTextText
		//
		_mainWinFndEffectsTextText = w.GetFirstGroup().AddButton(  "FndEffectsText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Foundation Effects"
			, 20f,  320,  395f, 19f);

		// The stacked label is 19 tall at y 320 and its choice starts at 340, 20 below the label's
		// top. Consecutive pairs are 75 apart: 320, 395, 470 and 545. Stacked labels call no
		// standard-height method.
		if (_mainWinFndEffectsTextText!=null)
		{
			_mainWinFndEffectsTextText.SetFont( "Main" );
			_mainWinFndEffectsTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinFndEffectsTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinFndEffectsTextText.SetTextAlign( Font.TextAlign.Left);
			_mainWinFndEffectsTextText.SetTextLanguageToken("General_FndEffectsText");
		}
		else { success = false; }

		// _mainWinFndEffectsChoice
		//
		_mainWinFndEffectsChoice = w.GetFirstGroup().AddButton( "FndEffects" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			,"First Panel Entry 1"
			,  20f,  340f,  595f, 45f);

		// In this layout foundation effects is a Choice with text "First Panel Entry 1", spanning
		// x 20 to 615, and is stored in _mainWinFndEffectsChoice.
		if (_mainWinFndEffectsChoice!=null)
		{
			_mainWinFndEffectsChoice.UseStandardHeight(true);
			_mainWinFndEffectsChoice.SetFont( "Main" );
			_mainWinFndEffectsChoice.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinFndEffectsChoice.SetTextScale( 0.9f, 0.9f);
			_mainWinFndEffectsChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinDateFormatTextText
		//
		_mainWinDateFormatTextText = w.GetFirstGroup().AddButton(  "DateFormatText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Date Format"
			, 20f,  395,  395f, 19f);

		// Date format pair: label at 395, choice at 415.
		if (_mainWinDateFormatTextText!=null)
		{
			_mainWinDateFormatTextText.SetFont( "Main" );
			_mainWinDateFormatTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinDateFormatTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinDateFormatTextText.SetTextAlign( Font.TextAlign.Left);
			_mainWinDateFormatTextText.SetTextLanguageToken("General_DateFormatText");
		}
		else { success = false; }

		// _mainWinDateFormatChoice
		//
		_mainWinDateFormatChoice = w.GetFirstGroup().AddButton( "DateFormat" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,  20f,  415f,  595f, 45f);

		// A full-width choice from x 20 to 615.
		if (_mainWinDateFormatChoice!=null)
		{
			_mainWinDateFormatChoice.UseStandardHeight(true);
			_mainWinDateFormatChoice.SetFont( "Main" );
			_mainWinDateFormatChoice.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinDateFormatChoice.SetTextScale( 0.9f, 0.9f);
			_mainWinDateFormatChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinAwardsPopupsTextText
		//
		_mainWinAwardsPopupsTextText = w.GetFirstGroup().AddButton(  "AwardsPopupsText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Awards Popups"
			, 20f,  470f,  395f, 19f);

		// Awards pair at 470 and 490. Its label uses the 0.8 and scale-1 text settings, where the
		// other stacked labels here use 0.7 and 0.9.
		if (_mainWinAwardsPopupsTextText!=null)
		{
			_mainWinAwardsPopupsTextText.SetFont( "Main" );
			_mainWinAwardsPopupsTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinAwardsPopupsTextText.SetTextScale( 1, 1);
			_mainWinAwardsPopupsTextText.SetTextAlign( Font.TextAlign.Left);
			_mainWinAwardsPopupsTextText.SetTextLanguageToken("Awards_Popups");
		}
		else { success = false; }

		// _mainWinAwardsPopupsChoice
		//
		_mainWinAwardsPopupsChoice = w.GetFirstGroup().AddButton( "AwardsPopups" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,  20f,  490f,  595f, 45f);

		// A full-width choice at y 490.
		if (_mainWinAwardsPopupsChoice!=null)
		{
			_mainWinAwardsPopupsChoice.UseStandardHeight(true);
			_mainWinAwardsPopupsChoice.SetFont( "Main" );
			_mainWinAwardsPopupsChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinAwardsPopupsChoice.SetTextScale( 1, 1);
			_mainWinAwardsPopupsChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinUpdateScoresTextText
		//
		_mainWinUpdateScoresTextText = w.GetFirstGroup().AddButton(  "UpdateScoresText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Update World Scores"
			, 20f,  545,  395f, 19f);

		// Update-scores pair at 545 and 565, the lowest in this layout.
		if (_mainWinUpdateScoresTextText!=null)
		{
			_mainWinUpdateScoresTextText.SetFont( "Main" );
			_mainWinUpdateScoresTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinUpdateScoresTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinUpdateScoresTextText.SetTextAlign( Font.TextAlign.Left);
			_mainWinUpdateScoresTextText.SetTextLanguageToken("General_UpdateScores");
		}
		else { success = false; }

		// _mainWinUpdateScoresChoice
		//
		_mainWinUpdateScoresChoice = w.GetFirstGroup().AddButton( "UpdateScores" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,  20f,  565f,  595f, 45f);

		// Its bottom edge at 610 is the furthest extent of this window's content.
		if (_mainWinUpdateScoresChoice!=null)
		{
			_mainWinUpdateScoresChoice.UseStandardHeight(true);
			_mainWinUpdateScoresChoice.SetFont( "Main" );
			_mainWinUpdateScoresChoice.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinUpdateScoresChoice.SetTextScale( 0.9f, 0.9f);
			_mainWinUpdateScoresChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinScoresReductionTextText
		//
		_mainWinScoresReductionTextText = w.GetFirstGroup().AddButton(  "ScoresReductionText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Scores Reduction Warning"
			, 20f,  245.02f,  395f, 19f);

		// Created last but placed first among the stacked pairs, at y 245.02, below the undo row
		// that ends at 230. The order of AddButton calls here does not follow vertical order.
		if (_mainWinScoresReductionTextText!=null)
		{
			_mainWinScoresReductionTextText.SetFont( "Main" );
			_mainWinScoresReductionTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinScoresReductionTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinScoresReductionTextText.SetTextAlign( Font.TextAlign.Left);
			_mainWinScoresReductionTextText.SetTextLanguageToken("General_ScoresReduction");
		}
		else { success = false; }

		// _mainWinScoresReductionChoice
		//
		_mainWinScoresReductionChoice = w.GetFirstGroup().AddButton( "ScoresReduction" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,  20f,  265f,  595f, 45f);

		// The choice spans y 265 to 310, leaving 10 units before the foundation effects label at
		// 320.
		if (_mainWinScoresReductionChoice!=null)
		{
			_mainWinScoresReductionChoice.UseStandardHeight(true);
			_mainWinScoresReductionChoice.SetFont( "Main" );
			_mainWinScoresReductionChoice.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinScoresReductionChoice.SetTextScale( 0.9f, 0.9f);
			_mainWinScoresReductionChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// As in every builder, the error is logged after all buttons have been tried.
		if (!success)
		{
			Log.Error("Could not add button(s) to window");
			return false;
		}

		return true;
	}

	/// <summary>
	/// Window for phones held sideways. It uses the same title bar, hide button, textures and
	/// tokens as the portrait phone window, but sits at y 55 with height 435.
	/// </summary>
	public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
	{
		_mainWinWindow = null;

		// Create the window
		//
		Window.CreateInfo windowCreateInfo = new Window.CreateInfo
			{
			 Type = Window.WindowType.Normal
			,X = 0
			,Y = 55
			,W = 640
			,H = 435
			,Moveable = Window.MoveableType.NotMoveable
			,HasHideButton = true
			,HasExtraButton = false
			,HasTitleBar = true
			,TitleTexbutId = "MWIN_TEXBUT_DEFAULT"
			,HideTexbutId = "MWIN_TEXBUT_DEFAULT"
			,ExtraTexbutId = null
			,BackTexbutId = "MWIN_TEXBUT_DEFAULT"
			,TitleFontId = "Main"
			,TitleStr = "General Options"
			,HideButtonStr = "Back"
			,ExtraButtonStr = null
			,TitleLangToken = "Options_MainTitle"
			,HideButtonLangToken = "Common_ButtonGoBack"
			,ExtraButtonLangToken = null
            };

		// The collection's layout is set to PhoneLandscape before the window is added.
		c.SetScreenLayout(Layout.PhoneLandscape);
		_mainWinWindow = c.AddWindow("MainWin", windowCreateInfo);
		if (_mainWinWindow==null)
		{
			Log.Error("Could not add window");
			return null;
		}

		// Centred title with the same text style as the portrait phone window.
		_mainWinWindow.SetTitleTextColour(1, 1, 1, 0.8f);
		_mainWinWindow.SetTitleTextScale(1, 1);
		_mainWinWindow.SetTitleTextAlign( Font.TextAlign.Center);

		// Extra size is (0, 260). Rows below reach y 675 (610 + 65), beyond the 435 height in
		// CreateInfo.
		_mainWinWindow.SetExtraSize(0,260);

		// A failure is only logged; the window is still attached and returned.
		if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
		{
			Log.Error("Could not add buttons to window");
		}

		_mainWinWindow.SetController(this);

		return _mainWinWindow;
	}

	/// <summary>
	/// Adds the phone-landscape buttons: nine side-by-side rows 75 apart from y 10, each 65 tall
	/// with 10-unit gaps. Returns false if any of the 21 AddButton calls returned null.
	/// </summary>
	public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
	{
		// Nulls the same 21 fields as the portrait phone builder and leaves the others unchanged.
		_mainWinRotationTextText = null;
		_mainWinRotationChoice = null;
		_mainWinGameNamesTextText = null;
		_mainWinGameNamesChoice = null;
		_mainWinGameNamesInfoButton = null;
		_mainWinGameSpeedTextText = null;
		_mainWinGameSpeedChoice = null;
		_mainWinGameSpeedInfoButton = null;
		_mainWinUndoTextText = null;
		_mainWinUndoChoice = null;
		_mainWinUndoInfoButton = null;
		_mainWinScoresReductionTextText = null;
		_mainWinScoresReductionChoice = null;
		_mainWinFndEffectsTextText = null;
		_mainWinFndEffectsChoice = null;
		_mainWinDateFormatTextText = null;
		_mainWinDateFormatChoice = null;
		_mainWinAwardsPopupsTextText = null;
		_mainWinAwardsPopupsChoice = null;
		_mainWinUpdateScoresTextText = null;
		_mainWinUpdateScoresChoice = null;

		if (w==null)
		{
			Log.Error("No window");
			return false;
		}

		bool success = true;

		// _mainWinRotationTextText
		//
		_mainWinRotationTextText = w.GetFirstGroup().AddButton(  "RotationText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Rotation"
			, 5f,  10f, 255f, 65f);

		// No button in this layout calls UseStandardHeight. Labels span x 5 to 260 and controls
		// start at 265.
		if (_mainWinRotationTextText!=null)
		{
			_mainWinRotationTextText.SetFont( "Main" );
			_mainWinRotationTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinRotationTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinRotationTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinRotationTextText.SetTextLanguageToken("Tips_Title_Rotation_Mobile");
		}
		else { success = false; }

		// _mainWinRotationChoice
		//
		_mainWinRotationChoice = w.GetFirstGroup().AddButton( "Rotation" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,265f,   10f,  350f, 65f);

		// Rows without a "?" button use a 350-wide choice, ending at 615.
		if (_mainWinRotationChoice!=null)
		{
			_mainWinRotationChoice.SetFont( "Main" );
			_mainWinRotationChoice.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinRotationChoice.SetTextScale( 0.9f, 0.9f);
			_mainWinRotationChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinGameNamesTextText
		//
		_mainWinGameNamesTextText = w.GetFirstGroup().AddButton(  "GameNamesText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Game Names"
			,  5,   85,  255f, 65f);

		// Game names row at y 85, 75 below the rotation row.
		if (_mainWinGameNamesTextText!=null)
		{
			_mainWinGameNamesTextText.SetFont( "Main" );
			_mainWinGameNamesTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinGameNamesTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinGameNamesTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinGameNamesTextText.SetTextLanguageToken("General_GameNames");
		}
		else { success = false; }

		// _mainWinGameNamesChoice
		//
		_mainWinGameNamesChoice = w.GetFirstGroup().AddButton( "GameNames" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			,"Game Speed"
			,265f,    85,   275f, 65f);

		// The choice is 275 wide, ending at 540; the "?" button follows at 550.
		if (_mainWinGameNamesChoice!=null)
		{
			_mainWinGameNamesChoice.SetFont( "Main" );
			_mainWinGameNamesChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameNamesChoice.SetTextScale( 1, 1);
			_mainWinGameNamesChoice.SetTextAlign( Font.TextAlign.Center);
			_mainWinGameNamesChoice.SetTextLanguageToken("General_GameSpeed");
		}
		else { success = false; }

		// _mainWinGameNamesInfoButton
		//
		_mainWinGameNamesInfoButton = w.GetFirstGroup().AddButton( "GameNamesInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			, 550, 85,  60f, 65f);

		// Info buttons here call UseStandardWidth instead of UseStandardHeight; the 60 width puts
		// their right edge at 610.
		if (_mainWinGameNamesInfoButton!=null)
		{
			_mainWinGameNamesInfoButton.UseStandardWidth(true);
			_mainWinGameNamesInfoButton.SetFont( "Main" );
			_mainWinGameNamesInfoButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameNamesInfoButton.SetTextScale( 1, 1);
			_mainWinGameNamesInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinGameSpeedTextText
		//
		_mainWinGameSpeedTextText = w.GetFirstGroup().AddButton(  "GameSpeedText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Game Speed"
			,  5,  160,  255f, 65f);

		// Game speed row at y 160.
		if (_mainWinGameSpeedTextText!=null)
		{
			_mainWinGameSpeedTextText.SetFont( "Main" );
			_mainWinGameSpeedTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinGameSpeedTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinGameSpeedTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinGameSpeedTextText.SetTextLanguageToken("General_GameSpeed");
		}
		else { success = false; }

		// _mainWinGameSpeedChoice
		//
		_mainWinGameSpeedChoice = w.GetFirstGroup().AddButton( "GameSpeed" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,265f,   160,  275f, 65f);

		// A 275-wide choice, like game names.
		if (_mainWinGameSpeedChoice!=null)
		{
			_mainWinGameSpeedChoice.SetFont( "Main" );
			_mainWinGameSpeedChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameSpeedChoice.SetTextScale( 1, 1);
			_mainWinGameSpeedChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinGameSpeedInfoButton
		//
		_mainWinGameSpeedInfoButton = w.GetFirstGroup().AddButton( "GameSpeedInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			,  550,  160, 60, 65f);

		// "?" for game speed, 550 to 610.
		if (_mainWinGameSpeedInfoButton!=null)
		{
			_mainWinGameSpeedInfoButton.UseStandardWidth(true);
			_mainWinGameSpeedInfoButton.SetFont( "Main" );
			_mainWinGameSpeedInfoButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameSpeedInfoButton.SetTextScale( 1, 1);
			_mainWinGameSpeedInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinUndoTextText
		//
		_mainWinUndoTextText = w.GetFirstGroup().AddButton(  "UndoText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Undo Level"
			,5,  235,  255f, 65f);

		// Undo row at y 235.
		if (_mainWinUndoTextText!=null)
		{
			_mainWinUndoTextText.SetFont( "Main" );
			_mainWinUndoTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinUndoTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinUndoTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinUndoTextText.SetTextLanguageToken("General_UndoText");
		}
		else { success = false; }

		// _mainWinUndoChoice
		//
		_mainWinUndoChoice = w.GetFirstGroup().AddButton( "Undo" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,265f,   235,  275f, 65f);

		// A 275-wide choice, leaving room for the "?" button.
		if (_mainWinUndoChoice!=null)
		{
			_mainWinUndoChoice.SetFont( "Main" );
			_mainWinUndoChoice.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinUndoChoice.SetTextScale( 0.9f, 0.9f);
			_mainWinUndoChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinUndoInfoButton
		//
		_mainWinUndoInfoButton = w.GetFirstGroup().AddButton( "UndoInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			,  550,  235,  60, 65f);

		// "?" for undo, also calling UseStandardWidth.
		if (_mainWinUndoInfoButton!=null)
		{
			_mainWinUndoInfoButton.UseStandardWidth(true);
			_mainWinUndoInfoButton.SetFont( "Main" );
			_mainWinUndoInfoButton.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinUndoInfoButton.SetTextScale( 0.9f, 0.9f);
			_mainWinUndoInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinScoresReductionTextText
		//
		_mainWinScoresReductionTextText = w.GetFirstGroup().AddButton(  "ScoresReductionText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Scores Reduction Warning"
			,5,  310f, 255f, 65f);

		// Scores reduction row at y 310.
		if (_mainWinScoresReductionTextText!=null)
		{
			_mainWinScoresReductionTextText.SetFont( "Main" );
			_mainWinScoresReductionTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinScoresReductionTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinScoresReductionTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinScoresReductionTextText.SetTextLanguageToken("General_ScoresReduction");
		}
		else { success = false; }

		// _mainWinScoresReductionChoice
		//
		_mainWinScoresReductionChoice = w.GetFirstGroup().AddButton( "ScoresReduction" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,265f,   310f,  350f, 65f);

		// No info button, so it is 350 wide.
		if (_mainWinScoresReductionChoice!=null)
		{
			_mainWinScoresReductionChoice.SetFont( "Main" );
			_mainWinScoresReductionChoice.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinScoresReductionChoice.SetTextScale( 0.9f, 0.9f);
			_mainWinScoresReductionChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinFndEffectsTextText
		//
		_mainWinFndEffectsTextText = w.GetFirstGroup().AddButton(  "FndEffectsText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Foundation Effects"
			,5,  460, 255f, 65f);

		// Placed at y 460, below date format at 385, even though it is created before it.
		if (_mainWinFndEffectsTextText!=null)
		{
			_mainWinFndEffectsTextText.SetFont( "Main" );
			_mainWinFndEffectsTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinFndEffectsTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinFndEffectsTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinFndEffectsTextText.SetTextLanguageToken("General_FndEffectsText");
		}
		else { success = false; }

		// _mainWinFndEffectsChoice
		//
		_mainWinFndEffectsChoice = w.GetFirstGroup().AddButton( "FndEffects" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			,"First Panel Entry 1"
			,265f,   460, 350f, 65f);

		// A Choice with text "First Panel Entry 1", stored in _mainWinFndEffectsChoice as in the
		// portrait phone layout.
		if (_mainWinFndEffectsChoice!=null)
		{
			_mainWinFndEffectsChoice.SetFont( "Main" );
			_mainWinFndEffectsChoice.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinFndEffectsChoice.SetTextScale( 0.9f, 0.9f);
			_mainWinFndEffectsChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinDateFormatTextText
		//
		_mainWinDateFormatTextText = w.GetFirstGroup().AddButton(  "DateFormatText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Date Format"
			,5,  385, 255f, 65f);

		// Date format row at y 385, between scores reduction and foundation effects.
		if (_mainWinDateFormatTextText!=null)
		{
			_mainWinDateFormatTextText.SetFont( "Main" );
			_mainWinDateFormatTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinDateFormatTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinDateFormatTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinDateFormatTextText.SetTextLanguageToken("General_DateFormatText");
		}
		else { success = false; }

		// _mainWinDateFormatChoice
		//
		_mainWinDateFormatChoice = w.GetFirstGroup().AddButton( "DateFormat" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,265f,   385, 350f, 65f);

		// A 350-wide choice from 265 to 615.
		if (_mainWinDateFormatChoice!=null)
		{
			_mainWinDateFormatChoice.SetFont( "Main" );
			_mainWinDateFormatChoice.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinDateFormatChoice.SetTextScale( 0.9f, 0.9f);
			_mainWinDateFormatChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinAwardsPopupsTextText
		//
		_mainWinAwardsPopupsTextText = w.GetFirstGroup().AddButton(  "AwardsPopupsText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Awards Popups"
			,5,  535, 255f, 65f);

		// Awards row at y 535.
		if (_mainWinAwardsPopupsTextText!=null)
		{
			_mainWinAwardsPopupsTextText.SetFont( "Main" );
			_mainWinAwardsPopupsTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinAwardsPopupsTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinAwardsPopupsTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinAwardsPopupsTextText.SetTextLanguageToken("Awards_Popups");
		}
		else { success = false; }

		// _mainWinAwardsPopupsChoice
		//
		_mainWinAwardsPopupsChoice = w.GetFirstGroup().AddButton( "AwardsPopups" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,265f,   535, 350f, 65f);

		// A 350-wide choice.
		if (_mainWinAwardsPopupsChoice!=null)
		{
			_mainWinAwardsPopupsChoice.SetFont( "Main" );
			_mainWinAwardsPopupsChoice.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinAwardsPopupsChoice.SetTextScale( 0.9f, 0.9f);
			_mainWinAwardsPopupsChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinUpdateScoresTextText
		//
		_mainWinUpdateScoresTextText = w.GetFirstGroup().AddButton(  "UpdateScoresText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Update World Scores"
			,5,  610, 255f, 65f);

		// Update-scores row at y 610, the lowest; it ends at 675.
		if (_mainWinUpdateScoresTextText!=null)
		{
			_mainWinUpdateScoresTextText.SetFont( "Main" );
			_mainWinUpdateScoresTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinUpdateScoresTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinUpdateScoresTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinUpdateScoresTextText.SetTextLanguageToken("General_UpdateScores");
		}
		else { success = false; }

		// _mainWinUpdateScoresChoice
		//
		_mainWinUpdateScoresChoice = w.GetFirstGroup().AddButton( "UpdateScores" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,265f,   610, 350f, 65f);

		// The last button of this layout.
		if (_mainWinUpdateScoresChoice!=null)
		{
			_mainWinUpdateScoresChoice.SetFont( "Main" );
			_mainWinUpdateScoresChoice.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinUpdateScoresChoice.SetTextScale( 0.9f, 0.9f);
			_mainWinUpdateScoresChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// The error is logged after all 21 buttons have been tried.
		if (!success)
		{
			Log.Error("Could not add button(s) to window");
			return false;
		}

		return true;
	}


	/// <summary>
	/// Window for tablets held upright. Its CreateInfo matches the Normal window exactly: 640×480,
	/// no title bar and no hide button.
	/// </summary>
	public Window AddMainWinWindowToCollectionIPadPortrait( Collection c)
	{
		_mainWinWindow = null;

		// Create the window
		//
		Window.CreateInfo windowCreateInfo = new Window.CreateInfo
			{
			 Type = Window.WindowType.Normal
			,X = 0
			,Y = 0
			,W = 640
			,H = 480
			,Moveable = Window.MoveableType.NotMoveable
			,HasHideButton = false
			,HasExtraButton = false
			,HasTitleBar = false
			,TitleTexbutId = "MWIN_TEXBUT_NONE"
			,HideTexbutId = null
			,ExtraTexbutId = null
			,BackTexbutId = "MWIN_TEXBUT_NONE"
			,TitleFontId = "MWIN_FONT_DEFAULT"
			,TitleStr = null
			,HideButtonStr = null
			,ExtraButtonStr = null
			,TitleLangToken = null
			,HideButtonLangToken = null
			,ExtraButtonLangToken = null
			};

		// Unlike the Normal builder, which uses Layout.Desktop, this sets the collection to the
		// same layout that selected it.
		c.SetScreenLayout(Layout.TabletPortrait);
		_mainWinWindow = c.AddWindow("MainWin", windowCreateInfo);
		if (_mainWinWindow==null)
		{
			Log.Error("Could not add window");
			return null;
		}

		// Title settings match the Normal window's, although there is no title bar.
		_mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
		_mainWinWindow.SetTitleTextScale(1, 1);
		_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);

		// No extra size; the content fits inside the 480 height.
		_mainWinWindow.SetExtraSize(0,0);

		// A failure is only logged; the window is still attached and returned.
		if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
		{
			Log.Error("Could not add buttons to window");
		}

		_mainWinWindow.SetController(this);

		return _mainWinWindow;
	}

	/// <summary>
	/// Adds 26 buttons for portrait tablets: rows 40 apart from y 50 to 410, each 30 tall. Returns
	/// false if any AddButton returned null.
	/// </summary>
	public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
	{
		// Nulls the 26 fields built here. The interface, show-play-moves, swap-buttons,
		// cursor-speed and end-game fields and _mainWinFndEffectsChoice are not cleared.
		_mainWinBgText = null;
		_mainWinRotationTextText = null;
		_mainWinRotationChoice = null;
		_mainWinGameNamesTextText = null;
		_mainWinGameNamesChoice = null;
		_mainWinGameNamesInfoButton = null;
		_mainWinGameSpeedTextText = null;
		_mainWinGameSpeedChoice = null;
		_mainWinGameSpeedInfoButton = null;
		_mainWinUndoTextText = null;
		_mainWinUndoChoice = null;
		_mainWinUndoInfoButton = null;
		_mainWinScoresReductionTextText = null;
		_mainWinScoresReductionChoice = null;
		_mainWinFndEffectsTextText = null;
		_mainWinFndEffectsList = null;
		_mainWinDateFormatTextText = null;
		_mainWinDateFormatChoice = null;
		_mainWinUpdateScoresTextText = null;
		_mainWinUpdateScoresChoice = null;
		_mainWinAwardsPopupsTextText = null;
		_mainWinAwardsPopupsChoice = null;
		_mainWinHybridModeTextText = null;
		_mainWinHybridModeChoice = null;
		_mainWinHybridModeInfoButton = null;
		_mainWinDeviceButton = null;

		if (w==null)
		{
			Log.Error("No window");
			return false;
		}

		bool success = true;

		// _mainWinBgText
		//
		_mainWinBgText = w.GetFirstGroup().AddButton( "Bg",
			 Button.ButtonType.Text
			,"Back1"
			,""
			,35f,40f,570f,410);

		// The background spans x 35 to 605 and y 40 to 450; (640 − 570) / 2 = 35 centres it
		// horizontally.
		if (_mainWinBgText!=null)
		{
			_mainWinBgText.SetFont( "Main" );
			_mainWinBgText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinBgText.SetTextScale( 1, 1);
			_mainWinBgText.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinRotationTextText
		//
		_mainWinRotationTextText = w.GetFirstGroup().AddButton(  "RotationText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Rotation"
			, 120f,   50f,   85f, 30f);

		// The rotation label spans x 120 to 205 and its choice 215 to 595, a 10-unit gap.
		if (_mainWinRotationTextText!=null)
		{
			_mainWinRotationTextText.UseStandardHeight(true);
			_mainWinRotationTextText.SetFont( "Main" );
			_mainWinRotationTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinRotationTextText.SetTextScale( 1, 1);
			_mainWinRotationTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinRotationTextText.SetTextLanguageToken("Tips_Title_Rotation_Mobile");
		}
		else { success = false; }

		// _mainWinRotationChoice
		//
		_mainWinRotationChoice = w.GetFirstGroup().AddButton( "Rotation" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,215f,   50f,  380f, 30f);

		// A 380-wide choice ending at 595, the right edge shared by the rows below.
		if (_mainWinRotationChoice!=null)
		{
			_mainWinRotationChoice.UseStandardHeight(true);
			_mainWinRotationChoice.SetFont( "Main" );
			_mainWinRotationChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinRotationChoice.SetTextScale( 1, 1);
			_mainWinRotationChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinGameNamesTextText
		//
		_mainWinGameNamesTextText = w.GetFirstGroup().AddButton(  "GameNamesText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Game Names"
			, 50f,   90f,  155f, 30f);

		// Labels for the rows with a "?" button span x 50 to 205.
		if (_mainWinGameNamesTextText!=null)
		{
			_mainWinGameNamesTextText.UseStandardHeight(true);
			_mainWinGameNamesTextText.SetFont( "Main" );
			_mainWinGameNamesTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameNamesTextText.SetTextScale( 1, 1);
			_mainWinGameNamesTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinGameNamesTextText.SetTextLanguageToken("General_GameNames");
		}
		else { success = false; }

		// _mainWinGameNamesChoice
		//
		_mainWinGameNamesChoice = w.GetFirstGroup().AddButton( "GameNames" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			,"Game Speed"
			,215f,   90f,  320f, 30f);

		// The choice spans x 215 to 535, and the "?" button fills 545 to 595.
		if (_mainWinGameNamesChoice!=null)
		{
			_mainWinGameNamesChoice.UseStandardHeight(true);
			_mainWinGameNamesChoice.SetFont( "Main" );
			_mainWinGameNamesChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameNamesChoice.SetTextScale( 1, 1);
			_mainWinGameNamesChoice.SetTextAlign( Font.TextAlign.Center);
			_mainWinGameNamesChoice.SetTextLanguageToken("General_GameSpeed");
		}
		else { success = false; }

		// _mainWinGameNamesInfoButton
		//
		_mainWinGameNamesInfoButton = w.GetFirstGroup().AddButton( "GameNamesInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			,545,    90,  50, 30);

		// "?" for game names, 50 wide.
		if (_mainWinGameNamesInfoButton!=null)
		{
			_mainWinGameNamesInfoButton.UseStandardHeight(true);
			_mainWinGameNamesInfoButton.SetFont( "Main" );
			_mainWinGameNamesInfoButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameNamesInfoButton.SetTextScale( 1, 1);
			_mainWinGameNamesInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinGameSpeedTextText
		//
		_mainWinGameSpeedTextText = w.GetFirstGroup().AddButton(  "GameSpeedText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Game Speed"
			, 50f,  130f,  155f, 30f);

		// Game speed row at y 130.
		if (_mainWinGameSpeedTextText!=null)
		{
			_mainWinGameSpeedTextText.UseStandardHeight(true);
			_mainWinGameSpeedTextText.SetFont( "Main" );
			_mainWinGameSpeedTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameSpeedTextText.SetTextScale( 1, 1);
			_mainWinGameSpeedTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinGameSpeedTextText.SetTextLanguageToken("General_GameSpeed");
		}
		else { success = false; }

		// _mainWinGameSpeedChoice
		//
		_mainWinGameSpeedChoice = w.GetFirstGroup().AddButton( "GameSpeed" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,215f,  130f,  320f, 30f);

		// Same 320 width as the game names choice.
		if (_mainWinGameSpeedChoice!=null)
		{
			_mainWinGameSpeedChoice.UseStandardHeight(true);
			_mainWinGameSpeedChoice.SetFont( "Main" );
			_mainWinGameSpeedChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameSpeedChoice.SetTextScale( 1, 1);
			_mainWinGameSpeedChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinGameSpeedInfoButton
		//
		_mainWinGameSpeedInfoButton = w.GetFirstGroup().AddButton( "GameSpeedInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			,545,  130,  50, 30);

		// "?" for game speed at 545.
		if (_mainWinGameSpeedInfoButton!=null)
		{
			_mainWinGameSpeedInfoButton.UseStandardHeight(true);
			_mainWinGameSpeedInfoButton.SetFont( "Main" );
			_mainWinGameSpeedInfoButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameSpeedInfoButton.SetTextScale( 1, 1);
			_mainWinGameSpeedInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinUndoTextText
		//
		_mainWinUndoTextText = w.GetFirstGroup().AddButton(  "UndoText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Undo Level"
			, 50f,  170f,  155f, 30f);

		// Undo row at y 170.
		if (_mainWinUndoTextText!=null)
		{
			_mainWinUndoTextText.UseStandardHeight(true);
			_mainWinUndoTextText.SetFont( "Main" );
			_mainWinUndoTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinUndoTextText.SetTextScale( 1, 1);
			_mainWinUndoTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinUndoTextText.SetTextLanguageToken("General_UndoText");
		}
		else { success = false; }

		// _mainWinUndoChoice
		//
		_mainWinUndoChoice = w.GetFirstGroup().AddButton( "Undo" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,215f,  170f,  320f, 30f);

		// A 320-wide choice.
		if (_mainWinUndoChoice!=null)
		{
			_mainWinUndoChoice.UseStandardHeight(true);
			_mainWinUndoChoice.SetFont( "Main" );
			_mainWinUndoChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinUndoChoice.SetTextScale( 1, 1);
			_mainWinUndoChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinUndoInfoButton
		//
		_mainWinUndoInfoButton = w.GetFirstGroup().AddButton( "UndoInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			,545,  170,  50, 30);

		// "?" for undo at 545 to 595.
		if (_mainWinUndoInfoButton!=null)
		{
			_mainWinUndoInfoButton.UseStandardHeight(true);
			_mainWinUndoInfoButton.SetFont( "Main" );
			_mainWinUndoInfoButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinUndoInfoButton.SetTextScale( 1, 1);
			_mainWinUndoInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinScoresReductionTextText
		//
		_mainWinScoresReductionTextText = w.GetFirstGroup().AddButton(  "ScoresReductionText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Scores Reduction Warning"
			, 40f,  210f,  245f, 30f);

		// The label spans x 40 to 285, wider than the rows above. It and its choice call no
		// standard-height method and use the 0.7 and 0.9 text settings.
		if (_mainWinScoresReductionTextText!=null)
		{
			_mainWinScoresReductionTextText.SetFont( "Main" );
			_mainWinScoresReductionTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinScoresReductionTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinScoresReductionTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinScoresReductionTextText.SetTextLanguageToken("General_ScoresReduction");
		}
		else { success = false; }

		// _mainWinScoresReductionChoice
		//
		_mainWinScoresReductionChoice = w.GetFirstGroup().AddButton( "ScoresReduction" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,295f,   210f,  300f, 30f);

		// No "?" button, so the choice runs from 295 to 595.
		if (_mainWinScoresReductionChoice!=null)
		{
			_mainWinScoresReductionChoice.SetFont( "Main" );
			_mainWinScoresReductionChoice.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinScoresReductionChoice.SetTextScale( 0.9f, 0.9f);
			_mainWinScoresReductionChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinFndEffectsTextText
		//
		_mainWinFndEffectsTextText = w.GetFirstGroup().AddButton(  "FndEffectsText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Foundation Effects"
			, 50f,  250f,  235f, 30f);

		// Foundation effects row at y 250.
		if (_mainWinFndEffectsTextText!=null)
		{
			_mainWinFndEffectsTextText.UseStandardHeight(true);
			_mainWinFndEffectsTextText.SetFont( "Main" );
			_mainWinFndEffectsTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinFndEffectsTextText.SetTextScale( 1, 1);
			_mainWinFndEffectsTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinFndEffectsTextText.SetTextLanguageToken("General_FndEffectsText");
		}
		else { success = false; }

		// _mainWinFndEffectsList
		//
		_mainWinFndEffectsList = w.GetFirstGroup().AddButton( "FndEffects" 
			,Button.ButtonType.List 
			,"MWIN_TEXBUT_DEFAULT"
			,"Row 1"
			,295f,    250f,  300f, 30f);

		// A List-type button, stored in _mainWinFndEffectsList as in the Normal layout.
		if (_mainWinFndEffectsList!=null)
		{
			_mainWinFndEffectsList.UseStandardHeight(true);
			_mainWinFndEffectsList.SetFont( "Main" );
			_mainWinFndEffectsList.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinFndEffectsList.SetTextScale( 1, 1);
			_mainWinFndEffectsList.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinDateFormatTextText
		//
		_mainWinDateFormatTextText = w.GetFirstGroup().AddButton(  "DateFormatText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Date Format"
			, 50f,  370f,  235f, 30f);

		// Placed at y 370, below update scores (290) and awards (330), even though it is created
		// before both.
		if (_mainWinDateFormatTextText!=null)
		{
			_mainWinDateFormatTextText.UseStandardHeight(true);
			_mainWinDateFormatTextText.SetFont( "Main" );
			_mainWinDateFormatTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinDateFormatTextText.SetTextScale( 1, 1);
			_mainWinDateFormatTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinDateFormatTextText.SetTextLanguageToken("General_DateFormatText");
		}
		else { success = false; }

		// _mainWinDateFormatChoice
		//
		_mainWinDateFormatChoice = w.GetFirstGroup().AddButton( "DateFormat" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,295f,   370f,  300f, 30f);

		// A 300-wide choice from 295 to 595.
		if (_mainWinDateFormatChoice!=null)
		{
			_mainWinDateFormatChoice.UseStandardHeight(true);
			_mainWinDateFormatChoice.SetFont( "Main" );
			_mainWinDateFormatChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinDateFormatChoice.SetTextScale( 1, 1);
			_mainWinDateFormatChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinUpdateScoresTextText
		//
		_mainWinUpdateScoresTextText = w.GetFirstGroup().AddButton(  "UpdateScoresText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Update World Scores"
			, 50f,  290f,  235f, 30f);

		// Update-scores row at y 290.
		if (_mainWinUpdateScoresTextText!=null)
		{
			_mainWinUpdateScoresTextText.UseStandardHeight(true);
			_mainWinUpdateScoresTextText.SetFont( "Main" );
			_mainWinUpdateScoresTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinUpdateScoresTextText.SetTextScale( 1, 1);
			_mainWinUpdateScoresTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinUpdateScoresTextText.SetTextLanguageToken("General_UpdateScores");
		}
		else { success = false; }

		// _mainWinUpdateScoresChoice
		//
		_mainWinUpdateScoresChoice = w.GetFirstGroup().AddButton( "UpdateScores" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,295f,   290f,  300f, 30f);

		// A 300-wide choice.
		if (_mainWinUpdateScoresChoice!=null)
		{
			_mainWinUpdateScoresChoice.UseStandardHeight(true);
			_mainWinUpdateScoresChoice.SetFont( "Main" );
			_mainWinUpdateScoresChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinUpdateScoresChoice.SetTextScale( 1, 1);
			_mainWinUpdateScoresChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinAwardsPopupsTextText
		//
		_mainWinAwardsPopupsTextText = w.GetFirstGroup().AddButton(  "AwardsPopupsText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Awards Popups"
			, 50f,  330f,  235f, 30f);

		// Awards row at y 330.
		if (_mainWinAwardsPopupsTextText!=null)
		{
			_mainWinAwardsPopupsTextText.UseStandardHeight(true);
			_mainWinAwardsPopupsTextText.SetFont( "Main" );
			_mainWinAwardsPopupsTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinAwardsPopupsTextText.SetTextScale( 1, 1);
			_mainWinAwardsPopupsTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinAwardsPopupsTextText.SetTextLanguageToken("Awards_Popups");
		}
		else { success = false; }

		// _mainWinAwardsPopupsChoice
		//
		_mainWinAwardsPopupsChoice = w.GetFirstGroup().AddButton( "AwardsPopups" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,295f,   330f,  300f, 30f);

		// A 300-wide choice.
		if (_mainWinAwardsPopupsChoice!=null)
		{
			_mainWinAwardsPopupsChoice.UseStandardHeight(true);
			_mainWinAwardsPopupsChoice.SetFont( "Main" );
			_mainWinAwardsPopupsChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinAwardsPopupsChoice.SetTextScale( 1, 1);
			_mainWinAwardsPopupsChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinHybridModeTextText
		//
		_mainWinHybridModeTextText = w.GetFirstGroup().AddButton(  "HybridModeText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Mode"
			, 155f,  410f,  130f, 30f);

		// The bottom row at y 410 holds the device button (x 45–140) and the hybrid mode label (x
		// 155–285).
		if (_mainWinHybridModeTextText!=null)
		{
			_mainWinHybridModeTextText.UseStandardHeight(true);
			_mainWinHybridModeTextText.SetFont( "Main" );
			_mainWinHybridModeTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinHybridModeTextText.SetTextScale( 1, 1);
			_mainWinHybridModeTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinHybridModeTextText.SetTextLanguageToken("General_HybridMode");
		}
		else { success = false; }

		// _mainWinHybridModeChoice
		//
		_mainWinHybridModeChoice = w.GetFirstGroup().AddButton( "HybridMode" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,295f,   410f,  240f, 30f);

		// The choice spans x 295 to 535, leaving 545 to 595 for the "?" button.
		if (_mainWinHybridModeChoice!=null)
		{
			_mainWinHybridModeChoice.UseStandardHeight(true);
			_mainWinHybridModeChoice.SetFont( "Main" );
			_mainWinHybridModeChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinHybridModeChoice.SetTextScale( 1, 1);
			_mainWinHybridModeChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinHybridModeInfoButton
		//
		_mainWinHybridModeInfoButton = w.GetFirstGroup().AddButton( "HybridModeInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			,545,  410,  50, 30);

		// "?" for hybrid mode.
		if (_mainWinHybridModeInfoButton!=null)
		{
			_mainWinHybridModeInfoButton.UseStandardHeight(true);
			_mainWinHybridModeInfoButton.SetFont( "Main" );
			_mainWinHybridModeInfoButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinHybridModeInfoButton.SetTextScale( 1, 1);
			_mainWinHybridModeInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinDeviceButton
		//
		_mainWinDeviceButton = w.GetFirstGroup().AddButton( "Device" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"Device"
			, 45f,  410f,  95f, 30f);

		// Unlike in the Normal layout, the device button here calls UseStandardHeight and shares
		// the bottom row with hybrid mode.
		if (_mainWinDeviceButton!=null)
		{
			_mainWinDeviceButton.UseStandardHeight(true);
			_mainWinDeviceButton.SetFont( "Main" );
			_mainWinDeviceButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinDeviceButton.SetTextScale( 1, 1);
			_mainWinDeviceButton.SetTextAlign( Font.TextAlign.Center);
			_mainWinDeviceButton.SetTextLanguageToken("Users_Device");
		}
		else { success = false; }

		// The error is logged once, after all 26 buttons have been tried.
		if (!success)
		{
			Log.Error("Could not add button(s) to window");
			return false;
		}

		return true;
	}

	/// <summary>
	/// Window for tablets held sideways, with the same CreateInfo as the Normal and portrait tablet
	/// windows.
	/// </summary>
	public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
	{
		_mainWinWindow = null;

		// Create the window
		//
		Window.CreateInfo windowCreateInfo = new Window.CreateInfo
			{
			 Type = Window.WindowType.Normal
			,X = 0
			,Y = 0
			,W = 640
			,H = 480
			,Moveable = Window.MoveableType.NotMoveable
			,HasHideButton = false
			,HasExtraButton = false
			,HasTitleBar = false
			,TitleTexbutId = "MWIN_TEXBUT_NONE"
			,HideTexbutId = null
			,ExtraTexbutId = null
			,BackTexbutId = "MWIN_TEXBUT_NONE"
			,TitleFontId = "MWIN_FONT_DEFAULT"
			,TitleStr = null
			,HideButtonStr = null
			,ExtraButtonStr = null
			,TitleLangToken = null
			,HideButtonLangToken = null
			,ExtraButtonLangToken = null
			};

		// The collection's layout is set to TabletLandscape before the window is added.
		c.SetScreenLayout(Layout.TabletLandscape);
		_mainWinWindow = c.AddWindow("MainWin", windowCreateInfo);
		if (_mainWinWindow==null)
		{
			Log.Error("Could not add window");
			return null;
		}

		// Title colour and title scale are all zeros here, while the other windows without a title
		// bar use ones; this window has no title bar either.
		_mainWinWindow.SetTitleTextColour(0, 0, 0, 0);
		_mainWinWindow.SetTitleTextScale(0, 0);
		_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);

		// No extra size; the content ends at y 450.
		_mainWinWindow.SetExtraSize(0,0);

		// A failure is only logged; the window is still attached and returned.
		if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
		{
			Log.Error("Could not add buttons to window");
		}

		_mainWinWindow.SetController(this);

		return _mainWinWindow;
	}

	/// <summary>
	/// Adds the same 26 kinds of buttons as the portrait tablet layout, in rows 40 apart from y 45
	/// to 405, each 35 tall. Returns false if any AddButton returned null.
	/// </summary>
	public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
	{
		// Nulls the same 26 fields as the portrait tablet builder, in a different order.
		_mainWinBgText = null;
		_mainWinRotationTextText = null;
		_mainWinRotationChoice = null;
		_mainWinGameSpeedTextText = null;
		_mainWinGameSpeedChoice = null;
		_mainWinGameSpeedInfoButton = null;
		_mainWinGameNamesTextText = null;
		_mainWinGameNamesChoice = null;
		_mainWinGameNamesInfoButton = null;
		_mainWinUndoTextText = null;
		_mainWinUndoChoice = null;
		_mainWinUndoInfoButton = null;
		_mainWinScoresReductionTextText = null;
		_mainWinScoresReductionChoice = null;
		_mainWinFndEffectsTextText = null;
		_mainWinFndEffectsList = null;
		_mainWinDateFormatTextText = null;
		_mainWinDateFormatChoice = null;
		_mainWinUpdateScoresTextText = null;
		_mainWinUpdateScoresChoice = null;
		_mainWinAwardsPopupsTextText = null;
		_mainWinAwardsPopupsChoice = null;
		_mainWinHybridModeTextText = null;
		_mainWinHybridModeChoice = null;
		_mainWinHybridModeInfoButton = null;
		_mainWinDeviceButton = null;

		if (w==null)
		{
			Log.Error("No window");
			return false;
		}

		bool success = true;

		// _mainWinBgText
		//
		_mainWinBgText = w.GetFirstGroup().AddButton( "Bg",
			 Button.ButtonType.Text
			,"Back1"
			,""
			,40f,35f,560f,415);

		// The background spans x 40 to 600 and y 35 to 450; (640 − 560) / 2 = 40 centres it
		// horizontally.
		if (_mainWinBgText!=null)
		{
			_mainWinBgText.SetFont( "Main" );
			_mainWinBgText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinBgText.SetTextScale( 1, 1);
			_mainWinBgText.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinRotationTextText
		//
		_mainWinRotationTextText = w.GetFirstGroup().AddButton(  "RotationText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Rotation"
			,  95f,  45f,  105f, 35f);

		// The rotation label spans x 95 to 200 and its choice 205 to 585.
		if (_mainWinRotationTextText!=null)
		{
			_mainWinRotationTextText.UseStandardHeight(true);
			_mainWinRotationTextText.SetFont( "Main" );
			_mainWinRotationTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinRotationTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinRotationTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinRotationTextText.SetTextLanguageToken("Tips_Title_Rotation_Mobile");
		}
		else { success = false; }

		// _mainWinRotationChoice
		//
		_mainWinRotationChoice = w.GetFirstGroup().AddButton( "Rotation" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,205f,   45f,  380f, 35f);

		// A 380-wide choice ending at 585, the right edge shared by the rows below.
		if (_mainWinRotationChoice!=null)
		{
			_mainWinRotationChoice.UseStandardHeight(true);
			_mainWinRotationChoice.SetFont( "Main" );
			_mainWinRotationChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinRotationChoice.SetTextScale( 1, 1);
			_mainWinRotationChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinGameSpeedTextText
		//
		_mainWinGameSpeedTextText = w.GetFirstGroup().AddButton(  "GameSpeedText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Game Speed"
			,  45f,  125f,  155f, 35f);

		// Created before game names but placed at y 125, below game names at 85.
		if (_mainWinGameSpeedTextText!=null)
		{
			_mainWinGameSpeedTextText.UseStandardHeight(true);
			_mainWinGameSpeedTextText.SetFont( "Main" );
			_mainWinGameSpeedTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinGameSpeedTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinGameSpeedTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinGameSpeedTextText.SetTextLanguageToken("General_GameSpeed");
		}
		else { success = false; }

		// _mainWinGameSpeedChoice
		//
		_mainWinGameSpeedChoice = w.GetFirstGroup().AddButton( "GameSpeed" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,205f,   125f,  320f, 35f);

		// The choice spans x 205 to 525, leaving 535 to 585 for the "?" button.
		if (_mainWinGameSpeedChoice!=null)
		{
			_mainWinGameSpeedChoice.UseStandardHeight(true);
			_mainWinGameSpeedChoice.SetFont( "Main" );
			_mainWinGameSpeedChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameSpeedChoice.SetTextScale( 1, 1);
			_mainWinGameSpeedChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinGameSpeedInfoButton
		//
		_mainWinGameSpeedInfoButton = w.GetFirstGroup().AddButton( "GameSpeedInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			,535,   125,  50, 35);

		// "?" for game speed.
		if (_mainWinGameSpeedInfoButton!=null)
		{
			_mainWinGameSpeedInfoButton.UseStandardHeight(true);
			_mainWinGameSpeedInfoButton.SetFont( "Main" );
			_mainWinGameSpeedInfoButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameSpeedInfoButton.SetTextScale( 1, 1);
			_mainWinGameSpeedInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinGameNamesTextText
		//
		_mainWinGameNamesTextText = w.GetFirstGroup().AddButton(  "GameNamesText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Game Names"
			,  45f,   85f,  155f, 35f);

		// Game names row at y 85, the first row under rotation.
		if (_mainWinGameNamesTextText!=null)
		{
			_mainWinGameNamesTextText.UseStandardHeight(true);
			_mainWinGameNamesTextText.SetFont( "Main" );
			_mainWinGameNamesTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinGameNamesTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinGameNamesTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinGameNamesTextText.SetTextLanguageToken("General_GameNames");
		}
		else { success = false; }

		// _mainWinGameNamesChoice
		//
		_mainWinGameNamesChoice = w.GetFirstGroup().AddButton( "GameNames" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			,"Game Speed"
			,205f,   85f,  320f, 35f);

		// A 320-wide choice.
		if (_mainWinGameNamesChoice!=null)
		{
			_mainWinGameNamesChoice.UseStandardHeight(true);
			_mainWinGameNamesChoice.SetFont( "Main" );
			_mainWinGameNamesChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameNamesChoice.SetTextScale( 1, 1);
			_mainWinGameNamesChoice.SetTextAlign( Font.TextAlign.Center);
			_mainWinGameNamesChoice.SetTextLanguageToken("General_GameSpeed");
		}
		else { success = false; }

		// _mainWinGameNamesInfoButton
		//
		_mainWinGameNamesInfoButton = w.GetFirstGroup().AddButton( "GameNamesInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			,535,    85,  50, 35);

		// "?" for game names at 535.
		if (_mainWinGameNamesInfoButton!=null)
		{
			_mainWinGameNamesInfoButton.UseStandardHeight(true);
			_mainWinGameNamesInfoButton.SetFont( "Main" );
			_mainWinGameNamesInfoButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinGameNamesInfoButton.SetTextScale( 1, 1);
			_mainWinGameNamesInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinUndoTextText
		//
		_mainWinUndoTextText = w.GetFirstGroup().AddButton(  "UndoText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Undo Level"
			,  45f,  165f,  155f, 35f);

		// Undo row at y 165.
		if (_mainWinUndoTextText!=null)
		{
			_mainWinUndoTextText.UseStandardHeight(true);
			_mainWinUndoTextText.SetFont( "Main" );
			_mainWinUndoTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinUndoTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinUndoTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinUndoTextText.SetTextLanguageToken("General_UndoText");
		}
		else { success = false; }

		// _mainWinUndoChoice
		//
		_mainWinUndoChoice = w.GetFirstGroup().AddButton( "Undo" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,205f,   165f,  320f, 35f);

		// A 320-wide choice.
		if (_mainWinUndoChoice!=null)
		{
			_mainWinUndoChoice.UseStandardHeight(true);
			_mainWinUndoChoice.SetFont( "Main" );
			_mainWinUndoChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinUndoChoice.SetTextScale( 1, 1);
			_mainWinUndoChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinUndoInfoButton
		//
		_mainWinUndoInfoButton = w.GetFirstGroup().AddButton( "UndoInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			,535,   165,  50, 35);

		// "?" for undo.
		if (_mainWinUndoInfoButton!=null)
		{
			_mainWinUndoInfoButton.UseStandardHeight(true);
			_mainWinUndoInfoButton.SetFont( "Main" );
			_mainWinUndoInfoButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinUndoInfoButton.SetTextScale( 1, 1);
			_mainWinUndoInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinScoresReductionTextText
		//
		_mainWinScoresReductionTextText = w.GetFirstGroup().AddButton(  "ScoresReductionText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Scores Reduction Warning"
			,  45f,  205f,  235f, 35f);

		// The label spans x 45 to 280. It and its choice call no standard-height method, as in the
		// portrait tablet layout.
		if (_mainWinScoresReductionTextText!=null)
		{
			_mainWinScoresReductionTextText.SetFont( "Main" );
			_mainWinScoresReductionTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinScoresReductionTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinScoresReductionTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinScoresReductionTextText.SetTextLanguageToken("General_ScoresReduction");
		}
		else { success = false; }

		// _mainWinScoresReductionChoice
		//
		_mainWinScoresReductionChoice = w.GetFirstGroup().AddButton( "ScoresReduction" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,285f,   205f,  300f, 35f);

		// Runs from 285 to 585, since this row has no "?" button.
		if (_mainWinScoresReductionChoice!=null)
		{
			_mainWinScoresReductionChoice.SetFont( "Main" );
			_mainWinScoresReductionChoice.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinScoresReductionChoice.SetTextScale( 0.9f, 0.9f);
			_mainWinScoresReductionChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinFndEffectsTextText
		//
		_mainWinFndEffectsTextText = w.GetFirstGroup().AddButton(  "FndEffectsText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Foundation Effects"
			,  45f,  245f,  235f, 35f);

		// Foundation effects row at y 245.
		if (_mainWinFndEffectsTextText!=null)
		{
			_mainWinFndEffectsTextText.UseStandardHeight(true);
			_mainWinFndEffectsTextText.SetFont( "Main" );
			_mainWinFndEffectsTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinFndEffectsTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinFndEffectsTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinFndEffectsTextText.SetTextLanguageToken("General_FndEffectsText");
		}
		else { success = false; }

		// _mainWinFndEffectsList
		//
		_mainWinFndEffectsList = w.GetFirstGroup().AddButton( "FndEffects" 
			,Button.ButtonType.List 
			,"MWIN_TEXBUT_DEFAULT"
			,"Row 1"
			,285f,    245f,  300f, 35f);

		// A List-type button, stored in _mainWinFndEffectsList.
		if (_mainWinFndEffectsList!=null)
		{
			_mainWinFndEffectsList.UseStandardHeight(true);
			_mainWinFndEffectsList.SetFont( "Main" );
			_mainWinFndEffectsList.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinFndEffectsList.SetTextScale( 1, 1);
			_mainWinFndEffectsList.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinDateFormatTextText
		//
		_mainWinDateFormatTextText = w.GetFirstGroup().AddButton(  "DateFormatText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Date Format"
			,  45f,  365f,  235f, 35f);

		// Placed at y 365, below update scores (285) and awards (325), even though it is created
		// before them.
		if (_mainWinDateFormatTextText!=null)
		{
			_mainWinDateFormatTextText.UseStandardHeight(true);
			_mainWinDateFormatTextText.SetFont( "Main" );
			_mainWinDateFormatTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinDateFormatTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinDateFormatTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinDateFormatTextText.SetTextLanguageToken("General_DateFormatText");
		}
		else { success = false; }

		// _mainWinDateFormatChoice
		//
		_mainWinDateFormatChoice = w.GetFirstGroup().AddButton( "DateFormat" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,285f,   365f,  300f, 35f);

		// A 300-wide choice.
		if (_mainWinDateFormatChoice!=null)
		{
			_mainWinDateFormatChoice.UseStandardHeight(true);
			_mainWinDateFormatChoice.SetFont( "Main" );
			_mainWinDateFormatChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinDateFormatChoice.SetTextScale( 1, 1);
			_mainWinDateFormatChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinUpdateScoresTextText
		//
		_mainWinUpdateScoresTextText = w.GetFirstGroup().AddButton(  "UpdateScoresText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Update World Scores"
			,  45f,  285f,  235f, 35f);

		// Update-scores row at y 285.
		if (_mainWinUpdateScoresTextText!=null)
		{
			_mainWinUpdateScoresTextText.UseStandardHeight(true);
			_mainWinUpdateScoresTextText.SetFont( "Main" );
			_mainWinUpdateScoresTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinUpdateScoresTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinUpdateScoresTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinUpdateScoresTextText.SetTextLanguageToken("General_UpdateScores");
		}
		else { success = false; }

		// _mainWinUpdateScoresChoice
		//
		_mainWinUpdateScoresChoice = w.GetFirstGroup().AddButton( "UpdateScores" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,285f,   285f,  300f, 35f);

		// A 300-wide choice.
		if (_mainWinUpdateScoresChoice!=null)
		{
			_mainWinUpdateScoresChoice.UseStandardHeight(true);
			_mainWinUpdateScoresChoice.SetFont( "Main" );
			_mainWinUpdateScoresChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinUpdateScoresChoice.SetTextScale( 1, 1);
			_mainWinUpdateScoresChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinAwardsPopupsTextText
		//
		_mainWinAwardsPopupsTextText = w.GetFirstGroup().AddButton(  "AwardsPopupsText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Awards Popups"
			,  45f,  325f,  235f, 35f);

		// Awards row at y 325.
		if (_mainWinAwardsPopupsTextText!=null)
		{
			_mainWinAwardsPopupsTextText.UseStandardHeight(true);
			_mainWinAwardsPopupsTextText.SetFont( "Main" );
			_mainWinAwardsPopupsTextText.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinAwardsPopupsTextText.SetTextScale( 1, 1);
			_mainWinAwardsPopupsTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinAwardsPopupsTextText.SetTextLanguageToken("Awards_Popups");
		}
		else { success = false; }

		// _mainWinAwardsPopupsChoice
		//
		_mainWinAwardsPopupsChoice = w.GetFirstGroup().AddButton( "AwardsPopups" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,285f,   325f,  300f, 35f);

		// A 300-wide choice.
		if (_mainWinAwardsPopupsChoice!=null)
		{
			_mainWinAwardsPopupsChoice.UseStandardHeight(true);
			_mainWinAwardsPopupsChoice.SetFont( "Main" );
			_mainWinAwardsPopupsChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinAwardsPopupsChoice.SetTextScale( 1, 1);
			_mainWinAwardsPopupsChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinHybridModeTextText
		//
		_mainWinHybridModeTextText = w.GetFirstGroup().AddButton(  "HybridModeText"
			,Button.ButtonType.Text 
			,"MWIN_TEXBUT_NONE"
			,"Mode"
			, 140f,  405f,  140f, 35f);

		// The bottom row at y 405: hybrid mode label from x 140 to 280, with the device button to
		// its left.
		if (_mainWinHybridModeTextText!=null)
		{
			_mainWinHybridModeTextText.UseStandardHeight(true);
			_mainWinHybridModeTextText.SetFont( "Main" );
			_mainWinHybridModeTextText.SetTextColour( 1, 1, 1, 0.7f);
			_mainWinHybridModeTextText.SetTextScale( 0.9f, 0.9f);
			_mainWinHybridModeTextText.SetTextAlign( Font.TextAlign.Right);
			_mainWinHybridModeTextText.SetTextLanguageToken("General_HybridMode");
		}
		else { success = false; }

		// _mainWinHybridModeChoice
		//
		_mainWinHybridModeChoice = w.GetFirstGroup().AddButton( "HybridMode" 
			,Button.ButtonType.Choice 
			,"MWIN_TEXBUT_DEFAULT"
			," "
			,285f,   405f,  240f, 35f);

		// The choice spans x 285 to 525, and the "?" button fills 535 to 585.
		if (_mainWinHybridModeChoice!=null)
		{
			_mainWinHybridModeChoice.UseStandardHeight(true);
			_mainWinHybridModeChoice.SetFont( "Main" );
			_mainWinHybridModeChoice.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinHybridModeChoice.SetTextScale( 1, 1);
			_mainWinHybridModeChoice.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinHybridModeInfoButton
		//
		_mainWinHybridModeInfoButton = w.GetFirstGroup().AddButton( "HybridModeInfo" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"?"
			,535,  405,  50, 35);

		// "?" for hybrid mode.
		if (_mainWinHybridModeInfoButton!=null)
		{
			_mainWinHybridModeInfoButton.UseStandardHeight(true);
			_mainWinHybridModeInfoButton.SetFont( "Main" );
			_mainWinHybridModeInfoButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinHybridModeInfoButton.SetTextScale( 1, 1);
			_mainWinHybridModeInfoButton.SetTextAlign( Font.TextAlign.Center);
		}
		else { success = false; }

		// _mainWinDeviceButton
		//
		_mainWinDeviceButton = w.GetFirstGroup().AddButton( "Device" 
			,Button.ButtonType.PushButton 
			,"MWIN_TEXBUT_DEFAULT"
			,"Device"
			,  50f,  405,   80, 35f);

		// The device button spans x 50 to 130 on the bottom row.
		if (_mainWinDeviceButton!=null)
		{
			_mainWinDeviceButton.UseStandardHeight(true);
			_mainWinDeviceButton.SetFont( "Main" );
			_mainWinDeviceButton.SetTextColour( 1, 1, 1, 0.8f);
			_mainWinDeviceButton.SetTextScale( 1, 1);
			_mainWinDeviceButton.SetTextAlign( Font.TextAlign.Center);
			_mainWinDeviceButton.SetTextLanguageToken("Users_Device");
		}
		else { success = false; }

		// The error is logged after all 26 buttons have been tried.
		if (!success)
		{
			Log.Error("Could not add button(s) to window");
			return false;
		}

		return true;
	}

	/// <summary>
	/// Drops this controller's references to the collection, the window and every one of the 41
	/// Button fields, including those that only one layout fills. It calls nothing on the widgets
	/// themselves and leaves _program and base-class fields such as _mwin unchanged. Both
	/// constructors call it.
	/// </summary>
	public override void RemoveVars()
	{
		_collection = null;

		_mainWinWindow = null;
		_mainWinBgText = null;
		_mainWinInterfaceTextText = null;
		_mainWinInterfaceChoice = null;
		_mainWinGameNamesTextText = null;
		_mainWinGameNamesChoice = null;
		_mainWinGameNamesInfoButton = null;
		_mainWinGameSpeedTextText = null;
		_mainWinGameSpeedChoice = null;
		_mainWinGameSpeedInfoButton = null;
		_mainWinUndoTextText = null;
		_mainWinUndoChoice = null;
		_mainWinUndoInfoButton = null;
		_mainWinScoresReductionTextText = null;
		_mainWinScoresReductionChoice = null;
		_mainWinFndEffectsTextText = null;
		_mainWinFndEffectsList = null;
		_mainWinShowPlayMovesTextText = null;
		_mainWinShowPlayMovesChoice = null;
		_mainWinSwapButtonsTextText = null;
		_mainWinSwapButtonsChoice = null;
		_mainWinCursorSpeedTextText = null;
		_mainWinCursorSpeedChoice = null;
		_mainWinCursorSpeedInfoButton = null;
		_mainWinDateFormatTextText = null;
		_mainWinDateFormatChoice = null;
		_mainWinUpdateScoresTextText = null;
		_mainWinUpdateScoresChoice = null;
		_mainWinAwardsPopupsTextText = null;
		_mainWinAwardsPopupsChoice = null;
		_mainWinDeviceButton = null;
		_mainWinEndGameTextText = null;
		_mainWinEndGameCardsTextText = null;
		_mainWinEndGameCardsChoice = null;
		_mainWinEndGameAfterTextText = null;
		_mainWinEndGameAfterList = null;
		_mainWinRotationTextText = null;
		_mainWinRotationChoice = null;
		_mainWinFndEffectsChoice = null;
		_mainWinHybridModeTextText = null;
		_mainWinHybridModeChoice = null;
		_mainWinHybridModeInfoButton = null;
	}
}
}

/*
 * Builds and tracks a fixed 640 by 480 debug settings panel for the game. It has labelled choice
 * and list controls for layouts, downloadable content, awards, startup, playing and graphics
 * options, plus Export, Import, LogsUI and Done buttons. Construction clears every reference and,
 * when a Screens object is given, pulls the MWin and Program from it. CreateCollection or
 * AddCollectionToDesktop then adds a "Debug" collection to a desktop, a "MainWin" window to that
 * collection, and the buttons to the window's first group, keeping each object in a public field.
 * The callbacks are empty, so no button acts on its own here.
 */
using System;
using Engine;
using Engine.GUI;

// ------------------------------
//  namespace
// ------------------------------

namespace Solitaire.GUI
{

// ------------------------------
//  class methods
// ------------------------------

public class DebugCollectionController : CollectionController
{

    // used to access other vars
    public Program          _program = null;
    // collection that holds things we can do
    public Collection       _collection;
    // main window
    public Window           _mainWinWindow;
    // various sections and buttons on mainwin
    public Button           _mainWinTitleButton;
    /// <summary>
    /// Background panel drawn behind all the settings rows; it spans y 65 to 430 (65 + 365), so
    /// every row from y 70 to the Cards Face Up row ending at 415 sits on it.
    /// </summary>
    public Button           _mainWinTypeBgButton;
    /// <summary>
    /// Section headers and row labels are push buttons that only show text; each setting is a label
    /// button followed by its Choice or List control on the same row.
    /// </summary>
    public Button           _mainWinGeneralSettingsTextButton;
    public Button           _mainWinLayoutsTextButton;
    public Button           _mainWinLayoutsChoice;
    public Button           _mainWinExp1DlcTextButton;
    public Button           _mainWinExp1DLCChoice;
    public Button           _mainWinDecksDLCTextButton;
    public Button           _mainWinDecksDLCChoice;
    public Button           _mainWinAwardsTextButton;
    public Button           _mainWinAwardsChoice;
    public Button           _mainWinStartupSettingsTextButton;
    public Button           _mainWinStartupTextButton;
    /// <summary>
    /// The only control built as Button.ButtonType.List rather than Choice.
    /// </summary>
    public Button           _mainWinStartupList;
    public Button           _mainWinPlayingSettingsTextButton;
    public Button           _mainWinInstantAnimsTextButton;
    public Button           _mainWinInstantAnimsChoice;
    public Button           _mainWinCardsFaceUpTextButton;
    public Button           _mainWinCardsFaceUpChoice;
    public Button           _mainWinTestQuickMovesTextButton;
    public Button           _mainWinTestQuickMovesChoice;
    public Button           _mainWinTestGameOverTextButton;
    public Button           _mainWinTestGameOverChoice;
    public Button           _mainWinRunTestTextButton;
    public Button           _mainWinRunTestChoice;
    public Button           _mainWinGraphicsSettingsTextButton;
    public Button           _mainWinBackgroundsTextButton;
    public Button           _mainWinBackgroundsChoice;
    public Button           _mainWinFrameRateTextButton;
    public Button           _mainWinFrameRateChoice;
    public Button           _mainWinCursorTextButton;
    public Button           _mainWinCursorChoice;
    /// <summary>
    /// Bottom row of action buttons, placed at y 435 below the background panel.
    /// </summary>
    public Button           _mainWinExportButton;
    public Button           _mainWinImportButton;
    public Button           _mainWinLogsUIButton;
    public Button           _mainWinDoneButton;

    // ------------------------------
    //  create/delete
    // ------------------------------

    // constructors

public DebugCollectionController(MWin mwin, Screens screens)
        : base(mwin, screens)
    {
        // make sure vars are clear (since we can't automatically)
        _program           = null;

        // Clears the collection, window and every button field so nothing is set until a
        // collection is built.
        RemoveVars();

        // set vars we have
        if (screens != null)
        {
            // Only runs for a non-null screens; SetScreensVar asserts that the screens also has an
            // MWin, and then sets _mwin and _program.
            SetScreensVar(screens);
        }
        // else get them from other places

        if (_mwin != null)
        {
            // Runs after the screens step, so _mwin here is whatever SetScreensVar or the base
            // constructor left; if it is still null, _program stays null.
            _program = _mwin._program;
        }
    }

/// <summary>
/// Same steps as the two-argument constructor, but no MWin is passed to the base, so _program can
/// only come from the screens or from what the base constructor sets in _mwin.
/// </summary>
public DebugCollectionController(Screens screens)
        : base(screens)
    {
        // make sure vars are clear (since we can't automatically)
        _program           = null;

        // RemoveVars is the virtual override below, so the fields are cleared through this class's
        // version.
        RemoveVars();

        // set vars we have
        if (screens != null)
        {
            // Without a screens object, _program depends only on the _mwin check that follows.
            SetScreensVar(screens);
        }
        // else get them from other places

        if (_mwin != null)
        {
            // Guard needed when screens was null: reading _mwin._program on a null _mwin would
            // throw.
            _program = _mwin._program;
        }
    }

    // ------------------------------
    //  vars
    // ------------------------------

public void SetScreensVar(Screens screens)
    {
        // Precondition: both the screens and its MWin must exist, because the next lines read
        // _mwin._program straight away.
        Log.Assert(screens != null && screens.GetMWin() != null);

        // Order matters: the screens is stored first, then _mwin is taken from it, then _program
        // from that _mwin, so the three always come from the same Screens.
        SetScreens(screens);
        // Overwrites any MWin given to the constructor with the one owned by this screens.
        _mwin    = screens.GetMWin();
        _program = _mwin._program;
    }

    // ------------------------------
    //  is-a collection controller
    // ------------------------------

public bool AddToScreens(Screens screens, FourCharId screenId)
    {
        // Asserts that screens is non-null, although SetScreensVar asserts it again along with its
        // MWin.
        Log.Assert(screens != null);

        // Fills _mwin and _program before the controller is registered, so they are set when the
        // screens starts using it.
        SetScreensVar(screens);
        // Registers this controller under screenId and passes back the result of AddScreen
        // unchanged.
        return screens.AddScreen(screenId, this);
    }

    // -----
    // cbs
    // -----

public override void StartingCB(object extraData)
    {
    }

/// <summary>
/// Empty per-tick hook; the panel has nothing to update each frame.
/// </summary>
public override void TickCB()
    {
    }

/// <summary>
/// Empty for every render stage; drawing comes from the window and buttons built below.
/// </summary>
public override void RenderCB(RenderStage renderStage)
    {
    }

/// <summary>
/// Returns false for every button and every callback info; none of the settings controls change
/// anything in this class.
/// </summary>
public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
    {
        return false;
    }

    // ----------
    // window & collection management
    // ----------

public override bool CreateCollection(MWin mwinp)
    {
        // Without an MWin there is no desktop or layout to read, so it stops with an error before
        // anything is created.
        if (mwinp == null)
        {
            Log.Error("No mwinp");
            return false;
        }

        // Passes the MWin's own desktop; if that is null, AddCollectionToDesktop asks the MWin
        // again and logs "Could not get default desktop".
        if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
        {
            // A null result means the collection could not be made, so the error is reported to
            // the caller as false.
            return false;
        }

        // True only means the collection exists; the window and button results are logged but not
        // returned here.
        return true;
    }

/// <summary>
/// Adds the "Debug" collection with its main window to a desktop and stores it in _collection. It
/// returns the collection, or null on any failure.
/// </summary>
public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
    {
        // Cleared first so that every early return below leaves _collection null and not a stale
        // collection from an earlier call.
        _collection = null;

        if (mwinp == null)
        {
            Log.Error("No mwinp");
            return null;
        }

        // get desktop
        Desktop chosenDesktop;
        // A desktop given by the caller takes precedence; the MWin's default desktop is only a
        // fallback.
        if (desktop != null)
        {
            chosenDesktop = desktop;
        }
        else
        {
            chosenDesktop = mwinp.GetDesktop();
            if (chosenDesktop == null)
            {
                Log.Error("Could not get default desktop");
                return null;
            }
        }

        // create
        Collection c;
        // The collection name is fixed, so each call asks the desktop for a collection named
        // "Debug".
        c = chosenDesktop.AddCollection("Debug");
        if (c == null)
        {
            // On failure nothing has been stored, and _collection is still null from the reset
            // above.
            Log.Error("Could not create collection 'Debug'");
            return null;
        }
            // Tracks whether a known layout was handled, so the default branch below runs only for
            // other layouts.
            bool didAdd = false;
            // Gives the collection the MWin's layout at first; AddMainWinWindowToCollectionNormal
            // later sets it to Desktop.
            c.SetScreenLayout(mwinp.GetScreenLayout());
            // Desktop is the only layout with its own case. For example, with the Desktop layout
            // didAdd becomes true and the default branch is skipped.
            if (mwinp.GetScreenLayout() == Program.Layout.Desktop)
            {
                // Result not checked: a null window is only logged inside that method, and the
                // collection is still kept.
                AddMainWinWindowToCollectionNormal(c);
                didAdd = true;
            }
            // Any layout other than Desktop gets the same normal window, so every layout ends up
            // with identical content.
            if (didAdd == false)
            {
                // default when we don't know type
                AddMainWinWindowToCollectionNormal(c);
            }

        // Stored only after the window step, so while the window and buttons are being built the
        // field is still null.
        _collection = c;

        // Returned so CreateCollection can tell success from the null results above.
        return c;
    }


/// <summary>
/// Adds the debug buttons to an existing window by layout. Like AddCollectionToDesktop, it treats
/// Desktop as its only named case and uses the normal builder as the fallback.
/// </summary>
public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
    {
        // A null window is the only input that makes this return false.
        if (w == null)
        {
            Log.ErrorDoesNotExist();
            return false;
        }

        // Same didAdd pattern as in AddCollectionToDesktop: true only when the Desktop case ran.
        bool didAdd = false;
        if (layout == Program.Layout.Desktop)
        {
            // The bool from the normal builder is dropped here, so failures show up only in its
            // log message.
            AddMainWinWindowButtonsToWindowNormal(w);
            didAdd = true;
        }
        // Any non-Desktop layout falls through to the same normal buttons.
        if (didAdd == false)
        {
            // DEFAULT when we don't know type
            AddMainWinWindowButtonsToWindowNormal(w);
        }

        // Reached for every non-null window, whatever the builder reported.
        return true;
    }

/// <summary>
/// Creates the full-size "MainWin" window in c, fills it with the debug buttons and makes this
/// controller its controller. It returns the window, or null if the collection refused it.
/// </summary>
public Window AddMainWinWindowToCollectionNormal(Collection c)
    {
        // Cleared first so that if AddWindow fails, the field is null rather than pointing to an
        // earlier window.
        _mainWinWindow = null;

        // A 640 by 480 window at the origin with no title bar, hide or extra button, and it cannot
        // be moved. The title settings below still apply even though the title bar is off.
        Window.CreateInfo ci = new Window.CreateInfo
        {
            Type           = Window.WindowType.Normal,
            X              = 0,
            Y              = 0,
            W              = 640,
            H              = 480,
            Moveable       = Window.MoveableType.NotMoveable,
            HasHideButton  = false,
            HasExtraButton = false,
            HasTitleBar    = false,
            TitleTexbutId  = "MWIN_TEXBUT_NONE",
            HideTexbutId   = null,
            ExtraTexbutId  = null,
            BackTexbutId   = "MWIN_TEXBUT_NONE",
            TitleFontId    = "MWIN_FONT_DEFAULT",
            TitleStr       = null,
            HideButtonStr  = null,
            ExtraButtonStr = null,
            TitleLangToken = null,
            HideButtonLangToken = null,
            ExtraButtonLangToken = null,
        };

        // Forces the Desktop layout on the collection whichever layout the MWin reported in
        // AddCollectionToDesktop.
        c.SetScreenLayout(Program.Layout.Desktop);
        // The window name "MainWin" is fixed; a null result ends the method before any buttons are
        // added.
        _mainWinWindow = c.AddWindow("MainWin", ci);
        if (_mainWinWindow == null)
        {
            Log.Error("Could not add window");
            return null;
        }

        // Black, fully opaque title text, scale 1, left aligned.
        _mainWinWindow.SetTitleTextColour(0f, 0f, 0f, 1f);
        _mainWinWindow.SetTitleTextScale(1f, 1f);
        _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);

        // Zero extra size, so the window keeps exactly its 640 by 480 size.
        _mainWinWindow.SetExtraSize(0f, 0f);
            
            // A partial button failure is only logged; the window is still wired to the controller
            // and returned.
            if (AddMainWinWindowButtonsToWindowNormal(_mainWinWindow) == false)
            {
                Log.Error("Could not add buttons to window");
            }

        // Set last, after the buttons exist, so this controller's callbacks handle the window's
        // events.
        _mainWinWindow.SetController(this);

        return _mainWinWindow;
    }

/// <summary>
/// Adds all debug buttons to the window's first group at fixed pixel positions inside the 640 by
/// 480 window. It returns false if any single button could not be made, after trying every one.
/// </summary>
public bool AddMainWinWindowButtonsToWindowNormal(Window w)
    {
        // Every button field is cleared first, so after a partial failure each field holds either
        // a new button or null, never a button from an earlier window.
        _mainWinTitleButton = null;
        _mainWinTypeBgButton = null;
        _mainWinGeneralSettingsTextButton = null;
        _mainWinLayoutsTextButton = null;
        _mainWinLayoutsChoice = null;
        _mainWinExp1DlcTextButton = null;
        _mainWinExp1DLCChoice = null;
        _mainWinDecksDLCTextButton = null;
        _mainWinDecksDLCChoice = null;
        _mainWinAwardsTextButton = null;
        _mainWinAwardsChoice = null;
        _mainWinStartupSettingsTextButton = null;
        _mainWinStartupTextButton = null;
        _mainWinStartupList = null;
        _mainWinPlayingSettingsTextButton = null;
        _mainWinInstantAnimsTextButton = null;
        _mainWinInstantAnimsChoice = null;
        _mainWinCardsFaceUpTextButton = null;
        _mainWinCardsFaceUpChoice = null;
        _mainWinTestQuickMovesTextButton = null;
        _mainWinTestQuickMovesChoice = null;
        _mainWinTestGameOverTextButton = null;
        _mainWinTestGameOverChoice = null;
        _mainWinRunTestTextButton = null;
        _mainWinRunTestChoice = null;
        _mainWinGraphicsSettingsTextButton = null;
        _mainWinBackgroundsTextButton = null;
        _mainWinBackgroundsChoice = null;
        _mainWinFrameRateTextButton = null;
        _mainWinFrameRateChoice = null;
        _mainWinCursorTextButton = null;
        _mainWinCursorChoice = null;
        _mainWinExportButton = null;
        _mainWinImportButton = null;
        _mainWinLogsUIButton = null;
        _mainWinDoneButton = null;

        // Checked after the reset, so a null window also leaves every button field null.
        if (w == null)
        {
            Log.Error("No window");
            return false;
        }

        // Set false by any failed AddButton; the method keeps going so one failure does not stop
        // the remaining buttons from being built.
        bool allGood = true;

        // Title strip from x 25 to 615 (25 + 590), leaving a 25-pixel margin on each side of the
        // 640-wide window; its text is enlarged by 1.3 by 1.42.
        _mainWinTitleButton = w.GetFirstGroup().AddButton( "Title", Button.ButtonType.PushButton, "Back1", "DEBUG SETTINGS", 25f, 30f, 590f, 36f );
        if (_mainWinTitleButton != null)
        {
            _mainWinTitleButton.SetFont("Main");
            _mainWinTitleButton.SetTextColour(1f, 1f, 1f, 0.75f);
            _mainWinTitleButton.SetTextScale(1.3f, 1.42f);
            _mainWinTitleButton.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        // The background has empty text and exists only to draw the panel behind the rows.
        _mainWinTypeBgButton = w.GetFirstGroup().AddButton( "TypeBg", Button.ButtonType.PushButton, "Back1", "", 25f, 65f, 590f, 365f );
        if (_mainWinTypeBgButton != null)
        {
            _mainWinTypeBgButton.SetFont("Main");
            _mainWinTypeBgButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinTypeBgButton.SetTextScale(1f, 1f);
            _mainWinTypeBgButton.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        // Headers are 140 by 15 and left aligned; their fill alpha is lower than the row labels'
        // alpha, so headers draw fainter.
        _mainWinGeneralSettingsTextButton = w.GetFirstGroup().AddButton( "GeneralSettingsText", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "GENERAL SETTINGS", 25f, 70f, 140f, 15f );
        if (_mainWinGeneralSettingsTextButton != null)
        {
            _mainWinGeneralSettingsTextButton.SetFont("Main");
            _mainWinGeneralSettingsTextButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinGeneralSettingsTextButton.SetTextScale(1f, 1f);
            _mainWinGeneralSettingsTextButton.SetTextAlign(Font.TextAlign.Left);
            _mainWinGeneralSettingsTextButton.SetColour(1f, 1f, 1f, 0.2033862f);
        }
        else
        {
            allGood = false;
        }

        // Left column rows: label at x 30 to 110 (30 + 80), right aligned so the text sits next to
        // its control starting at x 120.
        _mainWinLayoutsTextButton = w.GetFirstGroup().AddButton( "LayoutsText", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "Layouts", 30f, 90f, 80f, 30f );
        if (_mainWinLayoutsTextButton != null)
        {
            _mainWinLayoutsTextButton.SetFont("Main");
            _mainWinLayoutsTextButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinLayoutsTextButton.SetTextScale(1f, 1f);
            _mainWinLayoutsTextButton.SetTextAlign(Font.TextAlign.Right);
            _mainWinLayoutsTextButton.SetColour(1f, 1f, 1f, 0.7045313f);
        }
        else
        {
            allGood = false;
        }

        // Left column control from x 120 to 315 (120 + 195); each row is 30 high and rows step by
        // 35 (90, 125, 160, 195), leaving a 5-pixel gap.
        _mainWinLayoutsChoice = w.GetFirstGroup().AddButton( "Layouts", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", " ", 120f, 90f, 195f, 30f );
        if (_mainWinLayoutsChoice != null)
        {
            _mainWinLayoutsChoice.SetFont("Main");
            _mainWinLayoutsChoice.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinLayoutsChoice.SetTextScale(1f, 1f);
            _mainWinLayoutsChoice.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        // Second row of the general settings, at y 125 = 90 + 35.
        _mainWinExp1DlcTextButton = w.GetFirstGroup().AddButton( "Exp1DlcText", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "Exp 1 DLC", 30f, 125f, 80f, 30f );
        if (_mainWinExp1DlcTextButton != null)
        {
            _mainWinExp1DlcTextButton.SetFont("Main");
            _mainWinExp1DlcTextButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinExp1DlcTextButton.SetTextScale(1f, 1f);
            _mainWinExp1DlcTextButton.SetTextAlign(Font.TextAlign.Right);
            _mainWinExp1DlcTextButton.SetColour(1f, 1f, 1f, 0.7045313f);
        }
        else
        {
            allGood = false;
        }

        _mainWinExp1DLCChoice = w.GetFirstGroup().AddButton( "Exp1DLC", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", " ", 120f, 125f, 195f, 30f );
        if (_mainWinExp1DLCChoice != null)
        {
            _mainWinExp1DLCChoice.SetFont("Main");
            _mainWinExp1DLCChoice.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinExp1DLCChoice.SetTextScale(1f, 1f);
            _mainWinExp1DLCChoice.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        _mainWinDecksDLCTextButton = w.GetFirstGroup().AddButton( "DecksDLCText", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "Decks DLC", 30f, 160f, 80f, 30f );
        if (_mainWinDecksDLCTextButton != null)
        {
            _mainWinDecksDLCTextButton.SetFont("Main");
            _mainWinDecksDLCTextButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinDecksDLCTextButton.SetTextScale(1f, 1f);
            _mainWinDecksDLCTextButton.SetTextAlign(Font.TextAlign.Right);
            _mainWinDecksDLCTextButton.SetColour(1f, 1f, 1f, 0.7045313f);
        }
        else
        {
            allGood = false;
        }

        // Third row at y 160; the same 35-pixel step continues for Awards at y 195.
        _mainWinDecksDLCChoice = w.GetFirstGroup().AddButton( "DecksDLC", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", " ", 120f, 160f, 195f, 30f );
        if (_mainWinDecksDLCChoice != null)
        {
            _mainWinDecksDLCChoice.SetFont("Main");
            _mainWinDecksDLCChoice.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinDecksDLCChoice.SetTextScale(1f, 1f);
            _mainWinDecksDLCChoice.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        _mainWinAwardsTextButton = w.GetFirstGroup().AddButton( "AwardsText", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "Awards", 30f, 195f, 80f, 30f );
        if (_mainWinAwardsTextButton != null)
        {
            _mainWinAwardsTextButton.SetFont("Main");
            _mainWinAwardsTextButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinAwardsTextButton.SetTextScale(1f, 1f);
            _mainWinAwardsTextButton.SetTextAlign(Font.TextAlign.Right);
            _mainWinAwardsTextButton.SetColour(1f, 1f, 1f, 0.7045313f);
        }
        else
        {
            allGood = false;
        }

        // Awards is the last row of the general block; its bottom edge is at 225 (195 + 30).
        _mainWinAwardsChoice = w.GetFirstGroup().AddButton( "Awards", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 120f, 195f, 195f, 30f );
        if (_mainWinAwardsChoice != null)
        {
            _mainWinAwardsChoice.SetFont("Main");
            _mainWinAwardsChoice.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinAwardsChoice.SetTextScale(1f, 1f);
            _mainWinAwardsChoice.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        // Right column header starts at x 320, while the right column's other headers and labels
        // start at 325.
        _mainWinStartupSettingsTextButton = w.GetFirstGroup().AddButton( "StartupSettingsText", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "STARTUP SETTINGS", 320f, 70f, 140f, 15f );
        if (_mainWinStartupSettingsTextButton != null)
        {
            _mainWinStartupSettingsTextButton.SetFont("Main");
            _mainWinStartupSettingsTextButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinStartupSettingsTextButton.SetTextScale(1f, 1f);
            _mainWinStartupSettingsTextButton.SetTextAlign(Font.TextAlign.Left);
            _mainWinStartupSettingsTextButton.SetColour(1f, 1f, 1f, 0.2033862f);
        }
        else
        {
            allGood = false;
        }

        // Right column label from x 325 to 405, with its control at x 415 to 610 (415 + 195),
        // mirroring the left column's 10-pixel gap between label and control.
        _mainWinStartupTextButton = w.GetFirstGroup().AddButton( "StartupText", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "Startup", 325f, 90f, 80f, 30f );
        if (_mainWinStartupTextButton != null)
        {
            _mainWinStartupTextButton.SetFont("Main");
            _mainWinStartupTextButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinStartupTextButton.SetTextScale(1f, 1f);
            _mainWinStartupTextButton.SetTextAlign(Font.TextAlign.Right);
            _mainWinStartupTextButton.SetColour(1f, 1f, 1f, 0.7045313f);
        }
        else
        {
            allGood = false;
        }

        // Startup is the List control and starts with the text "Row 1".
        _mainWinStartupList = w.GetFirstGroup().AddButton( "Startup", Button.ButtonType.List, "MWIN_TEXBUT_DEFAULT", "Row 1", 415f, 90f, 195f, 30f );
        if (_mainWinStartupList != null)
        {
            _mainWinStartupList.SetFont("Main");
            _mainWinStartupList.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinStartupList.SetTextScale(1f, 1f);
            _mainWinStartupList.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        // Header for the second right column block at y 170; its rows follow at 190, 225, 260 and
        // 295.
        _mainWinPlayingSettingsTextButton = w.GetFirstGroup().AddButton( "PlayingSettingsText", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "PLAYING SETTINGS", 325f, 170f, 140f, 15f );
        if (_mainWinPlayingSettingsTextButton != null)
        {
            _mainWinPlayingSettingsTextButton.SetFont("Main");
            _mainWinPlayingSettingsTextButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinPlayingSettingsTextButton.SetTextScale(1f, 1f);
            _mainWinPlayingSettingsTextButton.SetTextAlign(Font.TextAlign.Left);
            _mainWinPlayingSettingsTextButton.SetColour(1f, 1f, 1f, 0.2033862f);
        }
        else
        {
            allGood = false;
        }

        // The label reads "Anims" while its field and button name say InstantAnims.
        _mainWinInstantAnimsTextButton = w.GetFirstGroup().AddButton( "InstantAnimsText", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "Anims", 325f, 190f, 80f, 30f );
        if (_mainWinInstantAnimsTextButton != null)
        {
            _mainWinInstantAnimsTextButton.SetFont("Main");
            _mainWinInstantAnimsTextButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinInstantAnimsTextButton.SetTextScale(1f, 1f);
            _mainWinInstantAnimsTextButton.SetTextAlign(Font.TextAlign.Right);
            _mainWinInstantAnimsTextButton.SetColour(1f, 1f, 1f, 0.7045313f);
        }
        else
        {
            allGood = false;
        }

        _mainWinInstantAnimsChoice = w.GetFirstGroup().AddButton( "InstantAnims", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", " ", 415f, 190f, 195f, 30f );
        if (_mainWinInstantAnimsChoice != null)
        {
            _mainWinInstantAnimsChoice.SetFont("Main");
            _mainWinInstantAnimsChoice.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinInstantAnimsChoice.SetTextScale(1f, 1f);
            _mainWinInstantAnimsChoice.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        // Left column, at y 385 under the graphics rows, though its name points to playing
        // settings; its bottom edge is 415 (385 + 30), inside the panel that ends at 430.
        _mainWinCardsFaceUpTextButton = w.GetFirstGroup().AddButton( "CardsFaceUpText", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "Cards Face Up", 30f, 385f, 80f, 30f );
        if (_mainWinCardsFaceUpTextButton != null)
        {
            _mainWinCardsFaceUpTextButton.SetFont("Main");
            _mainWinCardsFaceUpTextButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinCardsFaceUpTextButton.SetTextScale(1f, 1f);
            _mainWinCardsFaceUpTextButton.SetTextAlign(Font.TextAlign.Right);
            _mainWinCardsFaceUpTextButton.SetColour(1f, 1f, 1f, 0.7045313f);
        }
        else
        {
            allGood = false;
        }

        // Control for the Cards Face Up row at x 120, matching the left column's other controls.
        _mainWinCardsFaceUpChoice = w.GetFirstGroup().AddButton( "CardsFaceUp", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 120f, 385f, 195f, 30f );
        if (_mainWinCardsFaceUpChoice != null)
        {
            _mainWinCardsFaceUpChoice.SetFont("Main");
            _mainWinCardsFaceUpChoice.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinCardsFaceUpChoice.SetTextScale(1f, 1f);
            _mainWinCardsFaceUpChoice.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        // Right column row at y 225 = 190 + 35.
        _mainWinTestQuickMovesTextButton = w.GetFirstGroup().AddButton( "TestQuickMovesText", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "Quick Moves", 325f, 225f, 80f, 30f );
        if (_mainWinTestQuickMovesTextButton != null)
        {
            _mainWinTestQuickMovesTextButton.SetFont("Main");
            _mainWinTestQuickMovesTextButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinTestQuickMovesTextButton.SetTextScale(1f, 1f);
            _mainWinTestQuickMovesTextButton.SetTextAlign(Font.TextAlign.Right);
            _mainWinTestQuickMovesTextButton.SetColour(1f, 1f, 1f, 0.7045313f);
        }
        else
        {
            allGood = false;
        }

        _mainWinTestQuickMovesChoice = w.GetFirstGroup().AddButton( "TestQuickMoves", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 415f, 225f, 195f, 30f );
        if (_mainWinTestQuickMovesChoice != null)
        {
            _mainWinTestQuickMovesChoice.SetFont("Main");
            _mainWinTestQuickMovesChoice.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinTestQuickMovesChoice.SetTextScale(1f, 1f);
            _mainWinTestQuickMovesChoice.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        // Right column row at y 260, the same height as the left column's graphics header.
        _mainWinTestGameOverTextButton = w.GetFirstGroup().AddButton( "TestGameOverText", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "Game Over", 325f, 260f, 80f, 30f );
        if (_mainWinTestGameOverTextButton != null)
        {
            _mainWinTestGameOverTextButton.SetFont("Main");
            _mainWinTestGameOverTextButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinTestGameOverTextButton.SetTextScale(1f, 1f);
            _mainWinTestGameOverTextButton.SetTextAlign(Font.TextAlign.Right);
            _mainWinTestGameOverTextButton.SetColour(1f, 1f, 1f, 0.7045313f);
        }
        else
        {
            allGood = false;
        }

        _mainWinTestGameOverChoice = w.GetFirstGroup().AddButton( "TestGameOver", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 415f, 260f, 195f, 30f );
        if (_mainWinTestGameOverChoice != null)
        {
            _mainWinTestGameOverChoice.SetFont("Main");
            _mainWinTestGameOverChoice.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinTestGameOverChoice.SetTextScale(1f, 1f);
            _mainWinTestGameOverChoice.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        // Last right column row: it ends at 325 (295 + 30).
        _mainWinRunTestTextButton = w.GetFirstGroup().AddButton( "RunTestText", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "Run Test", 325f, 295f, 80f, 30f );
        if (_mainWinRunTestTextButton != null)
        {
            _mainWinRunTestTextButton.SetFont("Main");
            _mainWinRunTestTextButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinRunTestTextButton.SetTextScale(1f, 1f);
            _mainWinRunTestTextButton.SetTextAlign(Font.TextAlign.Right);
            _mainWinRunTestTextButton.SetColour(1f, 1f, 1f, 0.7045313f);
        }
        else
        {
            allGood = false;
        }

        _mainWinRunTestChoice = w.GetFirstGroup().AddButton( "RunTest", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 415f, 295f, 195f, 30f );
        if (_mainWinRunTestChoice != null)
        {
            _mainWinRunTestChoice.SetFont("Main");
            _mainWinRunTestChoice.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinRunTestChoice.SetTextScale(1f, 1f);
            _mainWinRunTestChoice.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        // Left column header at y 260, below Awards, which ends at 225; its rows follow at 280,
        // 315 and 350 with the same 35 step.
        _mainWinGraphicsSettingsTextButton = w.GetFirstGroup().AddButton( "GraphicsSettingsText", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "GRAPHICS SETTINGS", 25f, 260f, 140f, 15f );
        if (_mainWinGraphicsSettingsTextButton != null)
        {
            _mainWinGraphicsSettingsTextButton.SetFont("Main");
            _mainWinGraphicsSettingsTextButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinGraphicsSettingsTextButton.SetTextScale(1f, 1f);
            _mainWinGraphicsSettingsTextButton.SetTextAlign(Font.TextAlign.Left);
            _mainWinGraphicsSettingsTextButton.SetColour(1f, 1f, 1f, 0.2033862f);
        }
        else
        {
            allGood = false;
        }

        // The label reads "Hide Bg" for the Backgrounds control.
        _mainWinBackgroundsTextButton = w.GetFirstGroup().AddButton( "BackgroundsText", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "Hide Bg", 30f, 280f, 80f, 30f );
        if (_mainWinBackgroundsTextButton != null)
        {
            _mainWinBackgroundsTextButton.SetFont("Main");
            _mainWinBackgroundsTextButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinBackgroundsTextButton.SetTextScale(1f, 1f);
            _mainWinBackgroundsTextButton.SetTextAlign(Font.TextAlign.Right);
            _mainWinBackgroundsTextButton.SetColour(1f, 1f, 1f, 0.7045313f);
        }
        else
        {
            allGood = false;
        }

        // Like the other graphics controls, Backgrounds is a Choice whose starting text is "Row
        // 1".
        _mainWinBackgroundsChoice = w.GetFirstGroup().AddButton( "Backgrounds", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "Row 1", 120f, 280f, 195f, 30f );
        if (_mainWinBackgroundsChoice != null)
        {
            _mainWinBackgroundsChoice.SetFont("Main");
            _mainWinBackgroundsChoice.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinBackgroundsChoice.SetTextScale(1f, 1f);
            _mainWinBackgroundsChoice.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        _mainWinFrameRateTextButton = w.GetFirstGroup().AddButton( "FrameRateText", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "Frame Rate", 30f, 315f, 80f, 30f );
        if (_mainWinFrameRateTextButton != null)
        {
            _mainWinFrameRateTextButton.SetFont("Main");
            _mainWinFrameRateTextButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinFrameRateTextButton.SetTextScale(1f, 1f);
            _mainWinFrameRateTextButton.SetTextAlign(Font.TextAlign.Right);
            _mainWinFrameRateTextButton.SetColour(1f, 1f, 1f, 0.7045313f);
        }
        else
        {
            allGood = false;
        }

        // Frame Rate control at y 315 = 280 + 35.
        _mainWinFrameRateChoice = w.GetFirstGroup().AddButton( "FrameRate", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "Row 1", 120f, 315f, 195f, 30f );
        if (_mainWinFrameRateChoice != null)
        {
            _mainWinFrameRateChoice.SetFont("Main");
            _mainWinFrameRateChoice.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinFrameRateChoice.SetTextScale(1f, 1f);
            _mainWinFrameRateChoice.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        // The label reads "Show Cursor" for the Cursor control.
        _mainWinCursorTextButton = w.GetFirstGroup().AddButton( "CursorText", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", "Show Cursor", 30f, 350f, 80f, 30f );
        if (_mainWinCursorTextButton != null)
        {
            _mainWinCursorTextButton.SetFont("Main");
            _mainWinCursorTextButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinCursorTextButton.SetTextScale(1f, 1f);
            _mainWinCursorTextButton.SetTextAlign(Font.TextAlign.Right);
            _mainWinCursorTextButton.SetColour(1f, 1f, 1f, 0.7045313f);
        }
        else
        {
            allGood = false;
        }

        // Cursor control at y 350; the Cards Face Up row follows at 385, one step further down.
        _mainWinCursorChoice = w.GetFirstGroup().AddButton( "Cursor", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "Row 1", 120f, 350f, 195f, 30f );
        if (_mainWinCursorChoice != null)
        {
            _mainWinCursorChoice.SetFont("Main");
            _mainWinCursorChoice.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinCursorChoice.SetTextScale(1f, 1f);
            _mainWinCursorChoice.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        // Export spans x 25 to 90 and Import x 100 to 165; the bottom row ends at y 470 (435 +
        // 35), inside the 480-high window.
        _mainWinExportButton = w.GetFirstGroup().AddButton( "Export", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Export", 25f, 435f, 65f, 35f );
        if (_mainWinExportButton != null)
        {
            _mainWinExportButton.SetFont("Main");
            _mainWinExportButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinExportButton.SetTextScale(1f, 1f);
            _mainWinExportButton.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        _mainWinImportButton = w.GetFirstGroup().AddButton( "Import", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Import", 100f, 435f, 65f, 35f );
        if (_mainWinImportButton != null)
        {
            _mainWinImportButton.SetFont("Main");
            _mainWinImportButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinImportButton.SetTextScale(1f, 1f);
            _mainWinImportButton.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        // LogsUI spans x 505 to 615, so its right edge lines up with the title and background
        // panel at 615.
        _mainWinLogsUIButton = w.GetFirstGroup().AddButton( "LogsUI", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "LogsUI", 505f, 435f, 110f, 35f );
        if (_mainWinLogsUIButton != null)
        {
            _mainWinLogsUIButton.SetFont("Main");
            _mainWinLogsUIButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinLogsUIButton.SetTextScale(1f, 1f);
            _mainWinLogsUIButton.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        // Done is centred: 265 + 110 / 2 = 320, half of the 640-pixel window width.
        _mainWinDoneButton = w.GetFirstGroup().AddButton( "Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Done", 265f, 435f, 110f, 35f );
        if (_mainWinDoneButton != null)
        {
            _mainWinDoneButton.SetFont("Main");
            _mainWinDoneButton.SetTextColour(1f, 1f, 1f, 0.7f);
            _mainWinDoneButton.SetTextScale(1f, 1f);
            _mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            allGood = false;
        }

        // One summary error for any number of failed buttons; the buttons that were made stay in
        // the window and in their fields.
        if (allGood == false)
        {
            Log.Error("Could not add button(s) to window");
            return false;
        }

        // True only when all buttons were created.
        return true;
    }





/// <summary>
/// Clears the collection, the window and every button field, unlike the button builder, which
/// clears only the buttons. The constructors call it, and it leaves _program, _mwin and the screens
/// untouched.
/// </summary>
public override void RemoveVars()
    {
        _collection = null;
        _mainWinWindow = null;
        _mainWinTitleButton = null;
        _mainWinTypeBgButton = null;
        _mainWinGeneralSettingsTextButton = null;
        _mainWinLayoutsTextButton = null;
        _mainWinLayoutsChoice = null;
        _mainWinExp1DlcTextButton = null;
        _mainWinExp1DLCChoice = null;
        _mainWinDecksDLCTextButton = null;
        _mainWinDecksDLCChoice = null;
        _mainWinAwardsTextButton = null;
        _mainWinAwardsChoice = null;
        _mainWinStartupSettingsTextButton = null;
        _mainWinStartupTextButton = null;
        _mainWinStartupList = null;
        _mainWinPlayingSettingsTextButton = null;
        _mainWinInstantAnimsTextButton = null;
        _mainWinInstantAnimsChoice = null;
        _mainWinCardsFaceUpTextButton = null;
        _mainWinCardsFaceUpChoice = null;
        _mainWinTestQuickMovesTextButton = null;
        _mainWinTestQuickMovesChoice = null;
        _mainWinTestGameOverTextButton = null;
        _mainWinTestGameOverChoice = null;
        _mainWinRunTestTextButton = null;
        _mainWinRunTestChoice = null;
        _mainWinGraphicsSettingsTextButton = null;
        _mainWinBackgroundsTextButton = null;
        _mainWinBackgroundsChoice = null;
        _mainWinFrameRateTextButton = null;
        _mainWinFrameRateChoice = null;
        _mainWinCursorTextButton = null;
        _mainWinCursorChoice = null;
        _mainWinExportButton = null;
        _mainWinImportButton = null;
        _mainWinLogsUIButton = null;
        _mainWinDoneButton = null;
    }
}

}	// namespace

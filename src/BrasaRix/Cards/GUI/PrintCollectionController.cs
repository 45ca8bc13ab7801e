using System;
using Engine;
using Engine.GUI;

namespace BrasaRix.Cards.GUI
{
// A collection controller allows all the GUI elements in a collection to be
// controlled. Each collection usually has a controller.
public class PrintCollectionController : CollectionController // #class_CollectionController inherits form the CollectionController class
{
// Vars -------------------------------------------------------------

public    Program                         _program ;                            // A pointer to the program object

// public vars for each of the elements in the Collection.

public    Collection    _collection;

/// <summary>
/// The window and every button below are null until AddMainWinWindowToCollectionNormal runs, and
/// again after RemoveVars, so any code that reads them must allow for null.
/// </summary>
public    Window        _mainWinWindow;
public    Button        _mainWinBgButton;
public    Button        _mainWinInfoText;
public    Button        _mainWinCardShapeTextText;
public    Button        _mainWinCardShapeList;
public    Button        _mainWinCardShapeInfoButton;
public    Button        _mainWinImagesSizeTextText;
public    Button        _mainWinImagesSizeChoice;
public    Button        _mainWinImagesSizeInfoButton;
public    Button        _mainWinBlurCardsTextText;
public    Button        _mainWinBlurCardsChoice;
public    Button        _mainWinBlurInfoButton;
public    Button        _mainWinCreateFilesButton;
public    Button        _mainWinNote1Text;


// Methods ----------------------------------------------------------

// public
// Constructors------------------------------------------------

public PrintCollectionController(MWin mwin, Screens screens) : base(mwin, screens) // #constructor_PrintCollectionController/MWin/Screens
{
    // _program is cleared before RemoveVars, so a controller built without screens keeps a null
    // program unless the base set _mwin.
    _program = null;
    // RemoveVars runs before any window exists, so all element fields start null and nothing is
    // left over from the base constructor.
    RemoveVars();

    // SetScreensVar asserts that screens has an MWin, so a Screens object without one fails here
    // rather than later.
    if (screens != null)  { SetScreensVar(screens); }  // mwin is set in call to base() from mwin or screens
    // This only runs when the base or SetScreensVar has set _mwin; otherwise _program stays null.
    if (_mwin != null)    { _program = _mwin._program; }
}

/// <summary>
/// This constructor takes no MWin, so _mwin comes only from the base or from SetScreensVar.
/// </summary>
public PrintCollectionController(Screens screens) : base(screens) // #constructor_PrintCollectionController/Screens
{
    _program = null;
    RemoveVars();

    if (screens != null)  { SetScreensVar(screens); }  // mwin is set in call to base() from mwin or screens
    if (_mwin != null)    { _program = _mwin._program; }
}


// Set the screens var.
public void SetScreensVar(Screens screens) // #method_PrintCollectionController.SetScreensVar
{
    // The check covers both screens and its MWin, because the next lines read _mwin._program
    // straight away.
    Log.Assert((screens != null) && (screens.GetMWin() != null),"");


    // Set var(s) in this object, base, and all of its children

    SetScreens(screens);
    // _mwin is replaced with the MWin held by screens, even when a different MWin was passed to
    // the constructor.
    _mwin     = screens.GetMWin();
    _program  = _mwin._program;
}


// Add this controller to the screens array with a matching screenId.
public bool AddToScreens(Screens screens, FourCharId screenId) // #method_PrintCollectionController.AddToScreens
{
    // AddToScreens always calls SetScreensVar first, so the controller's screens, mwin and program
    // match the Screens it is registered in.
    Log.Assert((screens != null),"");

    // Note: SetScreensVar sets all vars including _screens.
    SetScreensVar(screens);

    // The result of AddScreen is returned as it is, so a refused or duplicate screenId shows up
    // only as false.
    return screens.AddScreen(screenId,this);
}


// Callbacks (called by Screens object) ------------------------
public override void StartingCB(object extraData) // #method_PrintCollectionController.StartingCB
{
}


/// <summary>
/// Per-frame callbacks are empty, so this screen has no animation or state updates of its own.
/// </summary>
public override void TickCB() // #method_PrintCollectionController.TickCB
{
}


/// <summary>
/// Nothing is drawn here beyond what the collection's own elements render.
/// </summary>
public override void RenderCB(RenderStage renderStage) // #method_PrintCollectionController.RenderCB
{
}

// Called when a button in one of the collection's windows is pressed.
public override bool ButtonsCallback(Button b, Button.CallbackInfo ci) // #method_PrintCollectionController.ButtonsCallback
{
    // Returning false for every button means no press on this screen, including the "?" and create
    // buttons, leaves the collection here.
    return false;  // Stay in this collection
}


// Create this controller's collection of GUI elements
public override bool CreateCollection(MWin mwinp) // #method_PrintCollectionController.CreateCollection
{
    // CreateCollection fails with no MWin; a null desktop is left for AddCollectionToDesktop to
    // replace.
    if (mwinp == null)  { Log.Error("No mwinp"); return false; }

    // Only a null collection counts as failure; a window whose buttons failed still gives a
    // collection, so this returns true.
    if (AddCollectionToDesktop(mwinp,mwinp.GetDesktop()) == null)  { return false; }

    return true;
}


/// <summary>
/// Builds the "Print" collection on the given desktop, or on the MWin's default desktop when
/// desktop is null, and stores it in _collection only on success.
/// </summary>
public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop) // #method_PrintCollectionController.AddCollectionToDesktop
{
    // Cleared first so that any early return leaves _collection null instead of pointing at an
    // older collection.
    _collection = null;

    // Check params
    if (mwinp == null)  { Log.Error("No mwinp");  return null; }

    Desktop desktopp;
    if (desktop != null)
    {
        desktopp = desktop;
    }
    else
    {
        // Fallback for a null desktop; CreateCollection passes mwinp.GetDesktop() as well, so both
        // calls reach the same desktop.
        desktopp = mwinp.GetDesktop();
        if (desktopp == null)  { Log.Error("Could not get default desktop"); return null; }
    }

    // Create collection
    Collection collection;
    collection = desktopp.AddCollection("Print");
    if (collection != null)  // Added to default desktop?
    {
        bool done = false;

        // Set the screen layout to use for this collection.
        collection.SetScreenLayout(mwinp.GetScreenLayout());

        // Both branches add the same Normal window, so every layout currently gets the 640 by 450
        // design.
        if (mwinp.GetScreenLayout() == Program.Layout.Desktop)  // Current layout is desktop?
        {
            // The result is not checked, so a failed window still leaves a non-null collection
            // with no MainWin.
            AddMainWinWindowToCollectionNormal(collection);
            done = true;
        }

        // If not done yet then create a normal layout. (Note that when _collection.Add???() methods are called
        // that they may also try and adjust the layout of their new object to match the current screen layout.
        // So by setting the screen layout to normal then adding the objects it makes sure that the objects are
        // normal to start with in the smaller screen dimensions before being adjusted after that.)
        if (!done)
        {
            AddMainWinWindowToCollectionNormal(collection);
            done = true;
        }
    }
    else
    {
        Log.Error("Could not create collection 'Print'");
        return null;
    }

    // _collection is set only here, after the collection and its window have been created.
    _collection = collection;
    return collection;
}


// Add a new window button set to a window. Determines the buttons added based on the
// current screen layout.
// Note: This method doesn't move its buttons. (NormalAdjustLayout() can do that)
public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w) // #method_PrintCollectionController.AddMainWinWindowButtonsToWindowForLayout
{
    // A null window is logged and gives false before any button is added, so the button fields are
    // left as they were.
    if (w == null)  { Log.ErrorDoesNotExist(null); return false; }

    bool done = false;

    // Desktop and every other layout both call the Normal button set, so layout does not change
    // what is added.
    if (layout == Program.Layout.Desktop)
    {
        AddMainWinWindowButtonsToWindowNormal(w);
        done = true;
    }

    // If not done yet then create a normal layout
    if (!done)
    {
        AddMainWinWindowButtonsToWindowNormal(w);
        done = true;
    }

    // done is always true at this point, so this returns true for any non-null window even when
    // buttons failed to add.
    return done;
}


// Create a new window with all its buttons and objects for a "Normal" layout
// Normal width == 640 pixels.
// Normal height == 450 pixels.
public Window AddMainWinWindowToCollectionNormal(Collection c) // #method_PrintCollectionController.AddMainWinWindowToCollectionNormal
{
    // Cleared first so that a failed AddWindow leaves _mainWinWindow null.
    _mainWinWindow = null;


    // The window starts at Y 30 and fills the 640 by 450 normal size; it is fixed in place and its
    // hide button is labelled "Back".
    Window.CreateInfo ci1 = new Window.CreateInfo
    {
        Type                  = Window.WindowType.Normal,
        X                     = 0,
        Y                     = 30,
        W                     = 640,
        H                     = 450,
        Moveable              = Window.MoveableType.NotMoveable,
        HasHideButton         = true,
        HasExtraButton        = false,
        HasTitleBar           = true,

        TitleTexbutId         = "MWIN_TEXBUT_DEFAULT",
        HideTexbutId          = "MWIN_TEXBUT_DEFAULT",
        ExtraTexbutId         = null,
        BackTexbutId          = "MWIN_TEXBUT_NONE",

        TitleFontId           = "Main",

        TitleStr              = "Print Card Deck",
        HideButtonStr         = "Back",
        ExtraButtonStr        = null,
        TitleLangToken        = "Print_Title",
        HideButtonLangToken   = "Common_ButtonGoBack",
        ExtraButtonLangToken  = null
    };


    // The collection is switched to Desktop before AddWindow, so the window and buttons are
    // created at normal size before any later change to the real layout; this overwrites the
    // layout set in AddCollectionToDesktop.
    c.SetScreenLayout(Program.Layout.Desktop);

    // The "in" argument passes ci1 by read-only reference, so AddWindow cannot change this struct.
    _mainWinWindow = (Window)c.AddWindow("MainWin",in ci1);
    if (_mainWinWindow == null)  { Log.Error("Could not add window");  return null; }


    _mainWinWindow.SetTitleTextColour(1,1,1,0.7f);
    _mainWinWindow.SetTitleTextScale(1,1);
    _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
    _mainWinWindow.SetExtraSize(0,0);


    // A button failure is only logged; the window is still linked to this controller and returned.
    if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))  { Log.Error("Could not add buttons to window"); }

    // SetController links the window to this controller, which is what gets ButtonsCallback called
    // for its buttons.
    _mainWinWindow.SetController(this);

    return _mainWinWindow;
}


// Add a new window button set to a window for a "Normal" layout.
// Normal width == 640 pixels.
// Normal height == 450 pixels.
// Note: Doesn't adjust any of its GUI elements at the end. (AdjustLayoutObjects() method can do that.)
public bool AddMainWinWindowButtonsToWindowNormal(Window w) // #method_PrintCollectionController.AddMainWinWindowButtonsToWindowNormal
{
    // Every button field is cleared first so that an element which fails to add is null, not a
    // leftover from an earlier window.
    _mainWinBgButton              = null;
    _mainWinInfoText              = null;
    _mainWinCardShapeTextText     = null;
    _mainWinCardShapeList         = null;
    _mainWinCardShapeInfoButton   = null;
    _mainWinImagesSizeTextText    = null;
    _mainWinImagesSizeChoice      = null;
    _mainWinImagesSizeInfoButton  = null;
    _mainWinBlurCardsTextText     = null;
    _mainWinBlurCardsChoice       = null;
    _mainWinBlurInfoButton        = null;
    _mainWinCreateFilesButton     = null;
    _mainWinNote1Text             = null;


    if (w == null)  { Log.Error("No window"); return false; }

    // ok stays true only if all thirteen elements are added; one failure does not stop the rest
    // from being added.
    bool ok = true;

    {
        // The background is added first, covering x 86 to 551 and y 5 to 316, so it sits behind
        // the other elements.
        _mainWinBgButton = (Button) w.GetFirstGroup().AddButton("Bg",Button.ButtonType.PushButton,"Back1","",86,5,465,311);
        if (_mainWinBgButton != null)
        {
            _mainWinBgButton.SetFont("Main");
            _mainWinBgButton.SetTextColour(1,1,1,0.7f);
            _mainWinBgButton.SetTextScale(1,1);
            _mainWinBgButton.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            ok = false;
        }
    }


    {
        // The info text is a Text element with no language token, so this English text is never
        // replaced by a translation.
        _mainWinInfoText = (Button) w.GetFirstGroup().AddButton("Info",Button.ButtonType.Text,"Back4","Pressing the \"Print\" button below will create a number of picture files.",94,10,449,155);
        if (_mainWinInfoText != null)
        {
            _mainWinInfoText.SetFont("Main");
            _mainWinInfoText.SetTextColour(1,1,1,0.7f);
            _mainWinInfoText.SetTextScale(0.9f,0.9f);
            _mainWinInfoText.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            ok = false;
        }
    }


    {
        // Each row places a right-aligned label at x 101.22 with width 135, ending at 236.22, a
        // 215 wide control at 240, and a "?" button at 463; rows are 25 pixels apart at y 175, 200
        // and 225.
        _mainWinCardShapeTextText = (Button) w.GetFirstGroup().AddButton("CardShapeText",Button.ButtonType.Text,"MWIN_TEXBUT_NONE","Cards Background",101.220f,175,135,21);
        if (_mainWinCardShapeTextText != null)
        {
            _mainWinCardShapeTextText.SetFont("Main");
            _mainWinCardShapeTextText.SetTextColour(1,1,1,0.7f);
            _mainWinCardShapeTextText.SetTextScale(1,1);
            _mainWinCardShapeTextText.SetTextAlign(Font.TextAlign.Right);
            _mainWinCardShapeTextText.SetTextLanguageToken("Print_CardShapeText");
        }
        else
        {
            ok = false;
        }
    }


    {
        // "Row 1" is only the starting text; the list rows are not filled here.
        _mainWinCardShapeList = (Button) w.GetFirstGroup().AddButton("CardShape",Button.ButtonType.List,"MWIN_TEXBUT_DEFAULT","Row 1",240,175,215,21);
        if (_mainWinCardShapeList != null)
        {
            _mainWinCardShapeList.SetFont("Main");
            _mainWinCardShapeList.SetTextColour(1,1,1,0.7f);
            _mainWinCardShapeList.SetTextScale(1,1);
            _mainWinCardShapeList.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            ok = false;
        }
    }


    {
        _mainWinCardShapeInfoButton = (Button) w.GetFirstGroup().AddButton("CardShapeInfo",Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","?",463,175,23.02f,21);
        if (_mainWinCardShapeInfoButton != null)
        {
            _mainWinCardShapeInfoButton.SetFont("Main");
            _mainWinCardShapeInfoButton.SetTextColour(1,1,1,0.7f);
            _mainWinCardShapeInfoButton.SetTextScale(1,1);
            _mainWinCardShapeInfoButton.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            ok = false;
        }
    }


    {
        _mainWinImagesSizeTextText = (Button) w.GetFirstGroup().AddButton("ImagesSizeText",Button.ButtonType.Text,"MWIN_TEXBUT_NONE","Images Size",101.220f,200,135,21);
        if (_mainWinImagesSizeTextText != null)
        {
            _mainWinImagesSizeTextText.SetFont("Main");
            _mainWinImagesSizeTextText.SetTextColour(1,1,1,0.7f);
            _mainWinImagesSizeTextText.SetTextScale(1,1);
            _mainWinImagesSizeTextText.SetTextAlign(Font.TextAlign.Right);
            _mainWinImagesSizeTextText.SetTextLanguageToken("Print_ImagesSizeText");
        }
        else
        {
            ok = false;
        }
    }


    {
        // The Choice controls start with empty or placeholder text and get no language token here.
        _mainWinImagesSizeChoice = (Button) w.GetFirstGroup().AddButton("ImagesSize",Button.ButtonType.Choice,"MWIN_TEXBUT_DEFAULT","",240,200,215,21);
        if (_mainWinImagesSizeChoice != null)
        {
            _mainWinImagesSizeChoice.SetFont("Main");
            _mainWinImagesSizeChoice.SetTextColour(1,1,1,0.7f);
            _mainWinImagesSizeChoice.SetTextScale(1,1);
            _mainWinImagesSizeChoice.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            ok = false;
        }
    }


    {
        _mainWinImagesSizeInfoButton = (Button) w.GetFirstGroup().AddButton("ImagesSizeInfo",Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","?",463,200,23.02f,21);
        if (_mainWinImagesSizeInfoButton != null)
        {
            _mainWinImagesSizeInfoButton.SetFont("Main");
            _mainWinImagesSizeInfoButton.SetTextColour(1,1,1,0.7f);
            _mainWinImagesSizeInfoButton.SetTextScale(1,1);
            _mainWinImagesSizeInfoButton.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            ok = false;
        }
    }


    {
        _mainWinBlurCardsTextText = (Button) w.GetFirstGroup().AddButton("BlurCardsText",Button.ButtonType.Text,"MWIN_TEXBUT_NONE","Apply Blur to Cards",101.220f,225,135,21);
        if (_mainWinBlurCardsTextText != null)
        {
            _mainWinBlurCardsTextText.SetFont("Main");
            _mainWinBlurCardsTextText.SetTextColour(1,1,1,0.7f);
            _mainWinBlurCardsTextText.SetTextScale(1,1);
            _mainWinBlurCardsTextText.SetTextAlign(Font.TextAlign.Right);
            _mainWinBlurCardsTextText.SetTextLanguageToken("Print_BlurCardsText");
        }
        else
        {
            ok = false;
        }
    }


    {
        _mainWinBlurCardsChoice = (Button) w.GetFirstGroup().AddButton("BlurCards",Button.ButtonType.Choice,"MWIN_TEXBUT_DEFAULT","Prev",240,225,215,21);
        if (_mainWinBlurCardsChoice != null)
        {
            _mainWinBlurCardsChoice.SetFont("Main");
            _mainWinBlurCardsChoice.SetTextColour(1,1,1,0.7f);
            _mainWinBlurCardsChoice.SetTextScale(1,1);
            _mainWinBlurCardsChoice.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            ok = false;
        }
    }


    {
        _mainWinBlurInfoButton = (Button) w.GetFirstGroup().AddButton("BlurInfo",Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","?",463,225,23.02f,21);
        if (_mainWinBlurInfoButton != null)
        {
            _mainWinBlurInfoButton.SetFont("Main");
            _mainWinBlurInfoButton.SetTextColour(1,1,1,0.7f);
            _mainWinBlurInfoButton.SetTextScale(1,1);
            _mainWinBlurInfoButton.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            ok = false;
        }
    }


    {
        // X 226.5 with width 187 centres the button in the 640 wide window: (640 - 187) / 2 =
        // 226.5.
        _mainWinCreateFilesButton = (Button) w.GetFirstGroup().AddButton("CreateFiles",Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","Create Files for Printing",226.5f,255,187,28);
        if (_mainWinCreateFilesButton != null)
        {
            _mainWinCreateFilesButton.SetFont("Main");
            _mainWinCreateFilesButton.SetTextColour(1,1,1,0.7f);
            _mainWinCreateFilesButton.SetTextScale(1,1);
            _mainWinCreateFilesButton.SetTextAlign(Font.TextAlign.Center);
            _mainWinCreateFilesButton.SetTextLanguageToken("Print_CreateFiles");
        }
        else
        {
            ok = false;
        }
    }


    {
        // The note starts at x 89, three pixels right of the background's 86, with the same 465
        // width.
        _mainWinNote1Text = (Button) w.GetFirstGroup().AddButton("Note1",Button.ButtonType.Text,"MWIN_TEXBUT_NONE","Note: The file creation process can take some time.",89,290,465,18);
        if (_mainWinNote1Text != null)
        {
            _mainWinNote1Text.SetFont("Main");
            _mainWinNote1Text.SetTextColour(1,1,1,0.7f);
            _mainWinNote1Text.SetTextScale(1,1);
            _mainWinNote1Text.SetTextAlign(Font.TextAlign.Center);
            _mainWinNote1Text.SetTextLanguageToken("Print_Note1");
        }
        else
        {
            ok = false;
        }
    }


    // A failed element is logged only once here, and the elements that were added stay in the
    // window.
    if (!ok)  { Log.Error("Could not add button(s) to window"); return false; }

    return true;
}


// Remove references to vars (so the object can be later deleted properly. Should be
// called when deleting this object.)
public override void RemoveVars() // #method_PrintCollectionController.RemoveVars
{
    // Only the references are dropped; the collection and window stay on the desktop.
    _collection                 = null;
    _mainWinWindow              = null;
    _mainWinBgButton            = null;
    _mainWinInfoText            = null;
    _mainWinCardShapeTextText   = null;
    _mainWinCardShapeList       = null;
    _mainWinCardShapeInfoButton = null;
    _mainWinImagesSizeTextText  = null;
    _mainWinImagesSizeChoice    = null;
    _mainWinImagesSizeInfoButton = null;
    _mainWinBlurCardsTextText   = null;
    _mainWinBlurCardsChoice     = null;
    _mainWinBlurInfoButton      = null;
    _mainWinCreateFilesButton   = null;
    _mainWinNote1Text           = null;
}

}
}

using System;
using Engine;
using Engine.GUI;

namespace BrasaRix.Cards.GUI
{
// A collection controller allows all the GUI elements in a collection to be
// controlled. Each collection usually has a controller.
public class PublishCollectionController : CollectionController // #class_CollectionController inherits form the CollectionController class
{
// Vars -------------------------------------------------------------

public    Program                         _program;                             // A pointer to the program object

// public vars for each of the elements in the Collection.

public    Collection    _collection;

/// <summary>
/// The window and every button below are null until AddMainWinWindowToCollectionNormal runs, and
/// again after RemoveVars.
/// </summary>
public    Window        _mainWinWindow;
public    Button        _mainWinBgButton;
public    Button        _mainWinNameTextText;
public    Button        _mainWinNameTextEdit;
public    Button        _mainWinCountryTextText;
public    Button        _mainWinCountryList;
public    Button        _mainWinCopyTextText;
public    Button        _mainWinCopyChoice;
public    Button        _mainWinAllowTextText;
public    Button        _mainWinAllowChoice;
public    Button        _mainWinStatusText;
public    Button        _mainWinSendButton;


// Methods ----------------------------------------------------------

// public
// Constructors------------------------------------------------

public PublishCollectionController(MWin mwin, Screens screens) : base(mwin, screens) // #constructor_PublishCollectionController/MWin/Screens
{
    // _program is cleared before RemoveVars, so a controller built without screens keeps a null
    // program unless the base set _mwin.
    _program = null;
    RemoveVars();

    // SetScreensVar asserts that screens has an MWin, because it reads _mwin._program straight
    // after.
    if (screens != null)  { SetScreensVar(screens); }  // mwin is set in call to base() from mwin or screens
    if (_mwin != null)    { _program = _mwin._program; }
}

public PublishCollectionController(Screens screens) : base(screens) // #constructor_PublishCollectionController/Screens
{
    _program = null;
    RemoveVars();

    if (screens != null)  { SetScreensVar(screens); }  // mwin is set in call to base() from mwin or screens
    if (_mwin != null)    { _program = _mwin._program; }
}


// Set the screens var.
public void SetScreensVar(Screens screens) // #method_PublishCollectionController.SetScreensVar
{
    // Both screens and its MWin must be non-null, since the next lines dereference the MWin.
    Log.Assert((screens != null) && (screens.GetMWin() != null),"");


    // Set var(s) in this object, base, and all of its children

    SetScreens(screens);
    _mwin     = screens.GetMWin();
    _program  = _mwin._program;
}


// Add this controller to the screens array with a matching screenId.
public bool AddToScreens(Screens screens, FourCharId screenId) // #method_PublishCollectionController.AddToScreens
{
    // Registration first points the controller at this Screens object, then returns what AddScreen
    // returns.
    Log.Assert((screens != null),"");

    // Note: SetScreensVar sets all vars including _screens.
    SetScreensVar(screens);

    return screens.AddScreen(screenId,this);
}


// Callbacks (called by Screens object) ------------------------
public override void StartingCB(object extraData) // #method_PublishCollectionController.StartingCB
{
}


public override void TickCB() // #method_PublishCollectionController.TickCB
{
}


public override void RenderCB(RenderStage renderStage) // #method_PublishCollectionController.RenderCB
{
}

// Called when a button in one of the collection's windows is pressed.
public override bool ButtonsCallback(Button b, Button.CallbackInfo ci) // #method_PublishCollectionController.ButtonsCallback
{
    // Returning false for every press, Send included, means this screen never leaves the
    // collection or sends anything itself.
    return false;  // Stay in this collection
}


// Create this controller's collection of GUI elements
public override bool CreateCollection(MWin mwinp) // #method_PublishCollectionController.CreateCollection
{
    if (mwinp == null)  { Log.Error("No mwinp"); return false; }

    // Only a null collection is a failure; a window that failed inside AddCollectionToDesktop does
    // not change the result.
    if (AddCollectionToDesktop(mwinp,mwinp.GetDesktop()) == null)  { return false; }

    return true;
}


/// <summary>
/// Builds the "Publish" collection on the given desktop, or on the MWin's default desktop, and sets
/// _collection only on success.
/// </summary>
public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop) // #method_PublishCollectionController.AddCollectionToDesktop
{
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
        desktopp = mwinp.GetDesktop();
        if (desktopp == null)  { Log.Error("Could not get default desktop"); return null; }
    }

    // Create collection
    Collection collection;
    collection = desktopp.AddCollection("Publish");
    if (collection != null)  // Added to default desktop?
    {
        bool done = false;

        // Set the screen layout to use for this collection.
        collection.SetScreenLayout(mwinp.GetScreenLayout());

        // Both branches add the same Normal window, so the layout does not change the result.
        if (mwinp.GetScreenLayout() == Program.Layout.Desktop)  // Current layout is desktop?
        {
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
        Log.Error("Could not create collection 'Publish'");
        return null;
    }

    _collection = collection;
    return collection;
}


// Add a new window button set to a window. Determines the buttons added based on the
// current screen layout.
// Note: This method doesn't move its buttons. (NormalAdjustLayout() can do that)
public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w) // #method_PublishCollectionController.AddMainWinWindowButtonsToWindowForLayout
{
    // Both layout branches add the Normal set and done always ends true, so a button failure does
    // not change the return value.
    if (w == null)  { Log.ErrorDoesNotExist(null); return false; }

    bool done = false;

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

    return done;
}


// Create a new window with all its buttons and objects for a "Normal" layout
// Normal width == 640 pixels.
// Normal height == 450 pixels.
public Window AddMainWinWindowToCollectionNormal(Collection c) // #method_PublishCollectionController.AddMainWinWindowToCollectionNormal
{
    _mainWinWindow = null;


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

        TitleStr              = "Send your card deck to TelriLia",
        HideButtonStr         = "Back",
        ExtraButtonStr        = null,
        TitleLangToken        = "Publish_Title",
        HideButtonLangToken   = "Common_ButtonGoBack",
        ExtraButtonLangToken  = null
    };


    // Forcing Desktop before AddWindow creates the elements at the 640 by 450 size before any
    // later change to the real layout.
    c.SetScreenLayout(Program.Layout.Desktop);

    _mainWinWindow = (Window)c.AddWindow("MainWin",in ci1);
    if (_mainWinWindow == null)  { Log.Error("Could not add window");  return null; }


    _mainWinWindow.SetTitleTextColour(1,1,1,0.7f);
    _mainWinWindow.SetTitleTextScale(1,1);
    _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
    _mainWinWindow.SetExtraSize(0,0);


    // A failure is only logged; the window is still linked to this controller and returned.
    if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))  { Log.Error("Could not add buttons to window"); }

    _mainWinWindow.SetController(this);

    return _mainWinWindow;
}


// Add a new window button set to a window for a "Normal" layout.
// Normal width == 640 pixels.
// Normal height == 450 pixels.
// Note: Doesn't adjust any of its GUI elements at the end. (AdjustLayoutObjects() method can do that.)
public bool AddMainWinWindowButtonsToWindowNormal(Window w) // #method_PublishCollectionController.AddMainWinWindowButtonsToWindowNormal
{
    // Cleared first so that an element which fails to add stays null rather than keeping an old
    // reference.
    _mainWinBgButton          = null;
    _mainWinNameTextText      = null;
    _mainWinNameTextEdit      = null;
    _mainWinCountryTextText   = null;
    _mainWinCountryList       = null;
    _mainWinCopyTextText      = null;
    _mainWinCopyChoice        = null;
    _mainWinAllowTextText     = null;
    _mainWinAllowChoice       = null;
    _mainWinStatusText        = null;
    _mainWinSendButton        = null;


    if (w == null)  { Log.Error("No window"); return false; }

    bool ok = true;

    {
        // The background runs from x 134.45 to 505.55, centred in 640: 134.45 + 371.1 / 2 = 320.
        _mainWinBgButton = (Button) w.GetFirstGroup().AddButton("Bg",Button.ButtonType.PushButton,"Back1","",134.45f,5,371.100f,305);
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
        // Labels use a 0.9 text scale and UseStandardHeight, so the height of 20 may not be the
        // height actually used.
        _mainWinNameTextText = (Button) w.GetFirstGroup().AddButton("NameText",Button.ButtonType.Text,"MWIN_TEXBUT_NONE","Your Name",190.360f,25,99.9600f,20);
        if (_mainWinNameTextText != null)
        {
            _mainWinNameTextText.UseStandardHeight(true);
            _mainWinNameTextText.SetFont("Main");
            _mainWinNameTextText.SetTextColour(1,1,1,0.7f);
            _mainWinNameTextText.SetTextScale(0.9f,0.9f);
            _mainWinNameTextText.SetTextAlign(Font.TextAlign.Right);
            _mainWinNameTextText.SetTextLanguageToken("Publish_NameText");
        }
        else
        {
            ok = false;
        }
    }


    {
        // "Unset" is the starting text of the name edit box, and the status text also starts as
        // "Unset".
        _mainWinNameTextEdit = (Button) w.GetFirstGroup().AddButton("Name",Button.ButtonType.TextEdit,"MWIN_TEXBUT_DEFAULT","Unset",294.550f,25,155.090f,20);
        if (_mainWinNameTextEdit != null)
        {
            _mainWinNameTextEdit.UseStandardHeight(true);
            _mainWinNameTextEdit.SetFont("Main");
            _mainWinNameTextEdit.SetTextColour(1,1,1,0.7f);
            _mainWinNameTextEdit.SetTextScale(1,1);
            _mainWinNameTextEdit.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            ok = false;
        }
    }


    {
        _mainWinCountryTextText = (Button) w.GetFirstGroup().AddButton("CountryText",Button.ButtonType.Text,"MWIN_TEXBUT_NONE","Your Country",191.300f,55,99.9600f,20);
        if (_mainWinCountryTextText != null)
        {
            _mainWinCountryTextText.UseStandardHeight(true);
            _mainWinCountryTextText.SetFont("Main");
            _mainWinCountryTextText.SetTextColour(1,1,1,0.7f);
            _mainWinCountryTextText.SetTextScale(0.9f,0.9f);
            _mainWinCountryTextText.SetTextAlign(Font.TextAlign.Right);
            _mainWinCountryTextText.SetTextLanguageToken("Publish_CountryText");
        }
        else
        {
            ok = false;
        }
    }


    {
        _mainWinCountryList = (Button) w.GetFirstGroup().AddButton("Country",Button.ButtonType.List,"MWIN_TEXBUT_DEFAULT","Row 1",294.550f,55,155.090f,20);
        if (_mainWinCountryList != null)
        {
            _mainWinCountryList.UseStandardHeight(true);
            _mainWinCountryList.SetFont("Main");
            _mainWinCountryList.SetTextColour(1,1,1,0.7f);
            _mainWinCountryList.SetTextScale(1,1);
            _mainWinCountryList.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            ok = false;
        }
    }


    {
        // Both agreement lines start at x 141.46 with width 357.08, which centres them: 141.46 +
        // 178.54 = 320.
        _mainWinCopyTextText = (Button) w.GetFirstGroup().AddButton("CopyText",Button.ButtonType.Text,"MWIN_TEXBUT_NONE","I Agree that this deck does not contain any copyright images:",141.460f,100,357.080f,20);
        if (_mainWinCopyTextText != null)
        {
            _mainWinCopyTextText.UseStandardHeight(true);
            _mainWinCopyTextText.SetFont("Main");
            _mainWinCopyTextText.SetTextColour(1,1,1,0.7f);
            _mainWinCopyTextText.SetTextScale(0.9f,0.9f);
            _mainWinCopyTextText.SetTextAlign(Font.TextAlign.Center);
            _mainWinCopyTextText.SetTextLanguageToken("Publish_CopyText");
        }
        else
        {
            ok = false;
        }
    }


    {
        // Each agreement Choice sits 25 pixels below its text and starts with empty text; nothing
        // here sets its options.
        _mainWinCopyChoice = (Button) w.GetFirstGroup().AddButton("Copy",Button.ButtonType.Choice,"MWIN_TEXBUT_DEFAULT","",271.880f,125,96.2400f,20);
        if (_mainWinCopyChoice != null)
        {
            _mainWinCopyChoice.UseStandardHeight(true);
            _mainWinCopyChoice.SetFont("Main");
            _mainWinCopyChoice.SetTextColour(1,1,1,0.7f);
            _mainWinCopyChoice.SetTextScale(1,1);
            _mainWinCopyChoice.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            ok = false;
        }
    }


    {
        _mainWinAllowTextText = (Button) w.GetFirstGroup().AddButton("AllowText",Button.ButtonType.Text,"MWIN_TEXBUT_NONE","I allow TelriLia to modify and/or distribute my deck:",141.460f,160,357.080f,20);
        if (_mainWinAllowTextText != null)
        {
            _mainWinAllowTextText.UseStandardHeight(true);
            _mainWinAllowTextText.SetFont("Main");
            _mainWinAllowTextText.SetTextColour(1,1,1,0.7f);
            _mainWinAllowTextText.SetTextScale(0.9f,0.9f);
            _mainWinAllowTextText.SetTextAlign(Font.TextAlign.Center);
            _mainWinAllowTextText.SetTextLanguageToken("Publish_AllowText");
        }
        else
        {
            ok = false;
        }
    }


    {
        _mainWinAllowChoice = (Button) w.GetFirstGroup().AddButton("Allow",Button.ButtonType.Choice,"MWIN_TEXBUT_DEFAULT","",271.880f,185,96.2400f,20);
        if (_mainWinAllowChoice != null)
        {
            _mainWinAllowChoice.UseStandardHeight(true);
            _mainWinAllowChoice.SetFont("Main");
            _mainWinAllowChoice.SetTextColour(1,1,1,0.7f);
            _mainWinAllowChoice.SetTextScale(1,1);
            _mainWinAllowChoice.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            ok = false;
        }
    }


    {
        // The status line uses the "Black" background and has no language token, so its starting
        // text is not translated.
        _mainWinStatusText = (Button) w.GetFirstGroup().AddButton("Status",Button.ButtonType.Text,"Black","Unset",143.910f,225,352.170f,25);
        if (_mainWinStatusText != null)
        {
            _mainWinStatusText.SetFont("Main");
            _mainWinStatusText.SetTextColour(1,1,1,0.7f);
            _mainWinStatusText.SetTextScale(1,1);
            _mainWinStatusText.SetTextAlign(Font.TextAlign.Center);
        }
        else
        {
            ok = false;
        }
    }


    {
        // X 276 with width 88 centres Send in the window: 276 + 44 = 320.
        _mainWinSendButton = (Button) w.GetFirstGroup().AddButton("Send",Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","Send",276,265,88,30);
        if (_mainWinSendButton != null)
        {
            _mainWinSendButton.SetFont("Main");
            _mainWinSendButton.SetTextColour(1,1,1,0.7f);
            _mainWinSendButton.SetTextScale(1,1);
            _mainWinSendButton.SetTextAlign(Font.TextAlign.Center);
            _mainWinSendButton.SetTextLanguageToken("Publish_Send");
        }
        else
        {
            ok = false;
        }
    }


    // One failure flag covers all eleven elements, and the elements that were added are not
    // removed.
    if (!ok)  { Log.Error("Could not add button(s) to window"); return false; }

    return true;
}


// Remove references to vars (so the object can be later deleted properly. Should be
// called when deleting this object.)
public override void RemoveVars() // #method_PublishCollectionController.RemoveVars
{
    // Only references are cleared; the desktop still owns the collection and its window.
    _collection             = null;
    _mainWinWindow          = null;
    _mainWinBgButton        = null;
    _mainWinNameTextText    = null;
    _mainWinNameTextEdit    = null;
    _mainWinCountryTextText = null;
    _mainWinCountryList     = null;
    _mainWinCopyTextText    = null;
    _mainWinCopyChoice      = null;
    _mainWinAllowTextText   = null;
    _mainWinAllowChoice     = null;
    _mainWinStatusText      = null;
    _mainWinSendButton      = null;
}

}
}

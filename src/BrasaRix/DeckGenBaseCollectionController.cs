/*
 * Builds and holds a screen of base controls: a named collection on a desktop, one fixed 640 by
 * 480 main window, and inside it a side panel, a base choice with its label, a colour picker with
 * its label, and an enable choice with its label. The constructors clear the widget fields and
 * take the MWin and Program from Screens when one is given; AddToScreens registers the controller
 * under a screen id. CreateCollection calls AddCollectionToDesktop, which makes the collection;
 * AddMainWinWindowToCollectionNormal then makes the window, fills it through
 * AddMainWinWindowButtonsToWindowNormal and attaches this controller. The start, tick and render
 * callbacks do nothing.
 */
using System;
using Engine;
using Engine.GUI;

namespace BrasaRix
{
    namespace Cards
    {
        namespace GUI
        {
            /// <summary>
            /// A null widget field means that widget has not been built or its creation failed,
            /// because each field is reset before its build is attempted.
            /// </summary>
            public class DeckGenBaseCollectionController : CollectionController
            {
                // ----------------------------------------
                // ------------------ Constructors
                // ----------------------------------------

                public DeckGenBaseCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
                {
                    // Set apart from the rest because RemoveVars does not touch _program.
                    _program = (Program)null;

                    // Starts with the collection, window and every widget field null.
                    RemoveVars();

                    if (screens != null)
                    {
                        SetScreensVar(screens);
                    }

                    // _program is taken from _mwin if _mwin is set by now; if neither screens nor
                    // _mwin is available, _program stays null.
                    if (_mwin != null)
                    {
                        _program = _mwin._program;
                    }
                }

                /// <summary>
                /// Runs the same sequence for callers that have only a Screens object.
                /// </summary>
                public DeckGenBaseCollectionController(Screens screens) : base(screens)
                {
                    _program = (Program)null;

                    RemoveVars();

                    if (screens != null)
                    {
                        SetScreensVar(screens);
                    }

                    if (_mwin != null)
                    {
                        _program = _mwin._program;
                    }
                }

                // ----------------------------------------
                // ------------- GeneralController Methods
                // ----------------------------------------

                public void             SetScreensVar                           (Screens screens)
                {
                    // Requires screens and an MWin on it; the lines below dereference both without
                    // a check.
                    Log.Assert(screens != null && screens.GetMWin() != null, "");

                    SetScreens(screens);

                    // Overwrites _mwin with the MWin from screens and then reads _program from it,
                    // so the two refer to the same MWin.
                    _mwin       =               screens.GetMWin();
                    _program    =               _mwin._program;
                }
                /// <summary>
                /// Sets _mwin and _program through SetScreensVar before registering under screenId,
                /// and passes AddScreen's result straight back.
                /// </summary>
                public bool             AddToScreens                            (Screens screens, FourCharId screenId)
                {
                    Log.Assert(screens != null, "");

                    SetScreensVar(screens);

                    return screens.AddScreen(screenId, this);
                }
                /// <summary>
                /// Empty overrides: no work on start, per tick or per render stage.
                /// </summary>
                public override void    StartingCB                              (Object extraData)
                {
                }
                public override void    TickCB                                  ()
                {
                }
                public override void    RenderCB                                (RenderStage renderStage)
                {
                }
                /// <summary>
                /// Ignores the button and its callback info and always returns false.
                /// </summary>
                public override bool    ButtonsCallback                         (Button b, Button.CallbackInfo ci)
                {
                    return false;
                }
                /// <summary>
                /// Returns false for a null MWin or when no collection comes back; window or button
                /// failures further down still count as success.
                /// </summary>
                public override bool    CreateCollection                        (MWin mwinp)
                {
                    if (mwinp == null) { Log.Error("No mwinp"); return false; }

                    if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop())==null) { return false; }

                    return true;
                }
                public Collection       AddCollectionToDesktop                  (MWin mwinp, Desktop desktop)
                {
                    // Nulled first, so any failed path leaves _collection null.
                    _collection = (Collection)null;

                    if (mwinp == null) { Log.Error("No mwinp"); return null; }

                    Desktop desktopp;
                    // The MWin's default desktop is used only when no desktop is passed in, and a
                    // missing default ends the call with null.
                    if (desktop != null)
                    {
                        desktopp = desktop;
                    }
                    else
                    {
                        desktopp = mwinp.GetDesktop();

                        if (desktopp == null) { Log.Error("Could not get default desktop"); return null; }
                    }

                    // Created under the fixed name that the error message below repeats.
                    Collection c = desktopp.AddCollection("DeckGenBase");
                    if (c != null)
                    {
                        bool done = false;

                        // Whatever layout is copied here, the window builder later sets the
                        // collection to Desktop. Both branches below make the same single call,
                        // and done stops a second one.
                        c.SetScreenLayout(mwinp.GetScreenLayout());
                        
                        if (mwinp.GetScreenLayout()==Program.Layout.Desktop)
                        {
                            AddMainWinWindowToCollectionNormal(c);
                            done = true;
                        }

                        if (!done)
                        {
                            AddMainWinWindowToCollectionNormal(c);
                            done = true;
                        }
                    }
                    else
                    {
                        Log.Error("Could not create collection 'DeckGenBase'");
                        return null;
                    }

                    // Kept and returned even if the window could not be added.
                    _collection = c;
                    return c;
                }
                /// <summary>
                /// True for any non-null window, whether or not the buttons were all created;
                /// either layout runs the same builder once.
                /// </summary>
                public bool             AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
                {
                    if (w == null) { Log.ErrorDoesNotExist(); return false; }

                    bool done = false;

                    if (layout==Program.Layout.Desktop)
                    {
                        AddMainWinWindowButtonsToWindowNormal(w);
                         done = true;
                    }

                    if (!done)
                    {
                        AddMainWinWindowButtonsToWindowNormal(w);
                        done = true;
                    }

                    return true;
                }
                /// <summary>
                /// c must not be null, because it is used directly.
                /// </summary>
                public Window           AddMainWinWindowToCollectionNormal      (Collection c)
                {
                    _mainWinWindow = (Window)null;

                    // The window is fixed at 0,0 with size 640 by 480 and has no title bar, hide
                    // button or extra button.
                    Window.CreateInfo ci = new Window.CreateInfo
                    {
                        Type =                  Window.WindowType.Normal
                        ,
                        X =                     0.0f
                        ,
                        Y =                     0.0f
                        ,
                        W =                     640.0f
                        ,
                        H =                     480.0f
                        ,
                        Moveable =              Window.MoveableType.NotMoveable
                        ,
                        HasHideButton =         false
                        ,
                        HasExtraButton =        false
                        ,
                        HasTitleBar =           false
                        ,
                        TitleTexbutId =         "MWIN_TEXBUT_NONE"
                        ,
                        HideTexbutId =          null
                        ,
                        ExtraTexbutId =         null
                        ,
                        BackTexbutId =          "MWIN_TEXBUT_NONE"
                        ,
                        TitleFontId =           "MWIN_FONT_DEFAULT"
                        ,
                        TitleStr =              null
                        ,
                        HideButtonStr =         null
                        ,
                        ExtraButtonStr =        null
                        ,
                        TitleLangToken =        null
                        ,
                        HideButtonLangToken =   null
                        ,
                        ExtraButtonLangToken =  null
                    };

                    // Sets the collection to the Desktop layout before adding the window.
                    c.SetScreenLayout(Program.Layout.Desktop);
                    _mainWinWindow = c.AddWindow("MainWin", ci);
                    if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }

                    _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                    _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
                    _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
                    _mainWinWindow.SetExtraSize(0, 0);
                    
                    // Missing buttons are only logged, and the window is still attached and
                    // returned.
                    if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }

                    _mainWinWindow.SetController(this);
                    return _mainWinWindow;
                }
                public bool             AddMainWinWindowButtonsToWindowNormal   (Window w)
                {
                    // Every widget field is cleared up front, so leftovers from an earlier build
                    // cannot survive a failed creation.
                    _mainWinSysBasePanel = (Button)null;
                    _mainWinBaseTextText = null;
                    _mainWinBaseChoice = null;
                    _mainWinBaseColTextText = (Button)null;
                    _mainWinBaseColColour = (ColourPicker)null;
                    _mainWinUseBaseColTextText = (Button)null;
                    _mainWinUseBaseColChoice = (Button)null;

                    if (w == null) { Log.Error("No window"); return false; }

                    // Stays true only if every widget below is created; one failure marks it
                    // false, but the remaining widgets are still attempted.
                    bool created = true;

                    // Read as x, y, width and height, the panel runs from x 524 to 633 and from y
                    // 80 to 435, along the right edge of the 640 by 480 window.
                    _mainWinSysBasePanel = w.GetFirstGroup().AddButton("SysBase", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 524.0f, 80.0f, 109.0f, 355.0f);
                    if (_mainWinSysBasePanel != null)
                    {
                        _mainWinSysBasePanel.SetFont("Main");
                        _mainWinSysBasePanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinSysBasePanel.SetTextScale(1.0f, 1.0f);
                        _mainWinSysBasePanel.SetTextAlign(Font.TextAlign.Left);
                    }
                    else
                    {
                        created = false;
                    }
                    
                    // On the base row at y 79.8, the label spans x 14.87 to 128.87 and the choice
                    // spans 131.87 to 515.87.
                    _mainWinBaseTextText = w.GetFirstGroup().AddButton("BaseText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Base", 14.87f, 79.8f, 114.0f, 19.0f);
                    if (_mainWinBaseTextText != null)
                    {
                        _mainWinBaseTextText.SetFont("Main");
                        _mainWinBaseTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinBaseTextText.SetTextScale(1.0f, 1.0f);
                        _mainWinBaseTextText.SetTextAlign(Font.TextAlign.Right);
                        _mainWinBaseTextText.SetTextLanguageToken("DeckGen_BaseText");
                    }
                    else
                    {
                        created = false;
                    }

                    _mainWinBaseChoice = w.GetFirstGroup().AddButton("Base", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 131.87f, 79.8f, 384.0f, 19.0f);
                    if (_mainWinBaseChoice != null)
                    {
                        _mainWinBaseChoice.SetFont("Main");
                        _mainWinBaseChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinBaseChoice.SetTextScale(1.0f, 1.0f);
                        _mainWinBaseChoice.SetTextAlign(Font.TextAlign.Center);
                    }
                    else
                    {
                        created = false;
                    }

                    // The colour label and the picker share x 131.87 and width 262.19, ending at
                    // 394.06. The label covers y 113 to 127 and the picker covers y 130 to 175.64
                    // just below it.
                    _mainWinBaseColTextText = w.GetFirstGroup().AddButton("BaseColText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Base Colour", 131.87f, 113.0f, 262.19f, 14.0f);
                    if (_mainWinBaseColTextText != null)
                    {
                        _mainWinBaseColTextText.SetFont("Main");
                        _mainWinBaseColTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinBaseColTextText.SetTextScale(1.0f, 1.0f);
                        _mainWinBaseColTextText.SetTextAlign(Font.TextAlign.Center);
                        _mainWinBaseColTextText.SetTextLanguageToken("DeckGen_BaseColText");
                    }
                    else
                    {
                        created = false;
                    }

                    // The picker comes from AddColourPicker but gets the same font and white,
                    // 0.7-alpha centred text as the buttons.
                    _mainWinBaseColColour = w.GetFirstGroup().AddColourPicker("BaseCol", "MWIN_TEXBUT_DEFAULT", "", 131.87f, 130.0f, 262.19f, 45.64f);
                    if (_mainWinBaseColColour != null)
                    {
                        _mainWinBaseColColour.SetFont("Main");
                        _mainWinBaseColColour.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinBaseColColour.SetTextScale(1.0f, 1.0f);
                        _mainWinBaseColColour.SetTextAlign(Font.TextAlign.Center);
                    }
                    else
                    {
                        created = false;
                    }

                    // The enable label and its choice are stacked in one column from x 409.39 to
                    // 508.15, with the label at y 126.67 and the choice at y 151.33, each 19 high.
                    _mainWinUseBaseColTextText = w.GetFirstGroup().AddButton("UseBaseColText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Enable", 409.39f, 126.67f, 98.76f, 19.0f);
                    if (_mainWinUseBaseColTextText != null)
                    {
                        _mainWinUseBaseColTextText.SetFont("Main");
                        _mainWinUseBaseColTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinUseBaseColTextText.SetTextScale(1.0f, 1.0f);
                        _mainWinUseBaseColTextText.SetTextAlign(Font.TextAlign.Center);
                        _mainWinUseBaseColTextText.SetTextLanguageToken("DeckGen_UseBaseColText");
                    }
                    else
                    {
                        created = false;
                    }

                    // Unlike the base choice, this choice starts with the text "Unset", and it
                    // gets no language token.
                    _mainWinUseBaseColChoice = w.GetFirstGroup().AddButton("UseBaseCol", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "Unset", 409.39f, 151.33f, 98.76f, 19.0f);
                    if (_mainWinUseBaseColChoice != null)
                    {
                        _mainWinUseBaseColChoice.SetFont("Main");
                        _mainWinUseBaseColChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinUseBaseColChoice.SetTextScale(1.0f, 1.0f);
                        _mainWinUseBaseColChoice.SetTextAlign(Font.TextAlign.Center);
                    }
                    else
                    {
                        created = false;
                    }


                    // One error covers any number of failed widgets; the widgets that succeeded
                    // remain in their fields.
                    if (!created) { Log.Error("Could not add button(s) to window"); return false; }
                    return true;
                }
                /// <summary>
                /// Clears the collection, window and all widget fields but leaves _program and the
                /// inherited _mwin unchanged.
                /// </summary>
                public override void    RemoveVars                              ()
                {
                    _collection = (Collection)null;
                    _mainWinWindow = (Window)null;
                    _mainWinSysBasePanel = (Button)null;
                    _mainWinBaseTextText = (Button)null;
                    _mainWinBaseChoice = null;
                    _mainWinBaseColTextText = (Button)null;
                    _mainWinBaseColColour = (ColourPicker)null;
                    _mainWinUseBaseColTextText = (Button)null;
                    _mainWinUseBaseColChoice = (Button)null;
                }

                // ----------------------------------------
                // ------------------ Collection Variables
                // ----------------------------------------

                public Program              _program;
                /// <summary>
                /// Non-null only after AddCollectionToDesktop has succeeded.
                /// </summary>
                public Collection           _collection;
                public Window               _mainWinWindow;
                /// <summary>
                /// These widget references are filled by AddMainWinWindowButtonsToWindowNormal and
                /// nulled by RemoveVars.
                /// </summary>
                public Button               _mainWinSysBasePanel;
                public Button               _mainWinBaseTextText;
                public Button               _mainWinBaseChoice;
                public Button               _mainWinBaseColTextText;
                public ColourPicker         _mainWinBaseColColour;
                public Button               _mainWinUseBaseColTextText;
                public Button               _mainWinUseBaseColChoice;
            }
        }
    }
}

/*
 * Builds and holds a screen of aces controls: a named collection on a desktop, one fixed 640 by
 * 480 main window, and inside it text labels, two choice buttons, a side panel and four horizontal
 * scrollbars for the suit rows. Construction clears every widget field and, when a Screens object
 * is given, takes the MWin and Program from it; AddToScreens registers the controller under a
 * screen id. CreateCollection calls AddCollectionToDesktop, which creates the collection and then
 * calls AddMainWinWindowToCollectionNormal; that method creates the window, fills it through
 * AddMainWinWindowButtonsToWindowNormal and attaches this controller to it. The start, tick and
 * render callbacks are empty, so the controller only builds the widgets and keeps references to
 * them.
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
            /// Every public widget field is reset to null before it is built, so a null field means
            /// that widget was never created or its creation failed.
            /// </summary>
            public class DeckGenAcesCollectionController : CollectionController
            {
                // ----------------------------------------
                // ------------------ Constructors
                // ----------------------------------------

                public DeckGenAcesCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
                {
                    // _program is cleared here on its own because RemoveVars, called next, resets
                    // the collection, window and widget fields but leaves _program alone.
                    _program = (Program)null;

                    // RemoveVars is the override further down, so every widget reference starts
                    // out null before anything is built.
                    RemoveVars();

                    // SetScreensVar needs screens that report an MWin, so it is only called when
                    // screens was actually passed.
                    if (screens != null)
                    {
                        SetScreensVar(screens);
                    }

                    // _mwin is inherited; _program is copied from it whenever it is non-null by
                    // this point, which also covers a null screens argument when _mwin is already
                    // set. If screens is null and _mwin is null, _program stays null.
                    if (_mwin != null)
                    {
                        _program = _mwin._program;
                    }
                }

                /// <summary>
                /// Runs the same steps as the constructor above, for callers that pass only
                /// screens; the MWin can then come only from screens or from a value already in
                /// _mwin.
                /// </summary>
                public DeckGenAcesCollectionController(Screens screens) : base(screens)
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
                    // Both screens and its MWin are required: the lines below call GetMWin() and
                    // read _program from the result without checking either for null.
                    Log.Assert(screens != null && screens.GetMWin() != null, "");

                    // Screens goes to the inherited SetScreens before the MWin and Program are
                    // copied into this controller's own fields.
                    SetScreens(screens);

                    // Replaces whatever _mwin held with the MWin that screens reports, and
                    // _program is then taken from that same MWin, so the two stay consistent.
                    _mwin       =               screens.GetMWin();
                    _program    =               _mwin._program;
                }
                /// <summary>
                /// Binds the controller to screens first, so _mwin and _program are set before
                /// registration, then returns AddScreen's own result for the given screenId.
                /// </summary>
                public bool             AddToScreens                            (Screens screens, FourCharId screenId)
                {
                    Log.Assert(screens != null, "");

                    SetScreensVar(screens);

                    return screens.AddScreen(screenId, this);
                }
                /// <summary>
                /// The start, tick and render callbacks are empty overrides, so nothing happens on
                /// start or on any frame.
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
                /// Returns false for every button and callback info without inspecting either one.
                /// </summary>
                public override bool    ButtonsCallback                         (Button b, Button.CallbackInfo ci)
                {
                    return false;
                }
                /// <summary>
                /// Fails with false on a null MWin; otherwise builds on the MWin's own desktop and
                /// succeeds exactly when AddCollectionToDesktop returns a collection. A missing
                /// window or missing buttons do not make it fail, because that method returns the
                /// collection in those cases too.
                /// </summary>
                public override bool    CreateCollection                        (MWin mwinp)
                {
                    if (mwinp == null) { Log.Error("No mwinp"); return false; }

                    if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop())==null) { return false; }

                    return true;
                }
                public Collection       AddCollectionToDesktop                  (MWin mwinp, Desktop desktop)
                {
                    // Cleared first, so on every early return _collection reads null and not a
                    // collection left from an earlier call.
                    _collection = (Collection)null;

                    if (mwinp == null) { Log.Error("No mwinp"); return null; }

                    Desktop desktopp;
                    // A desktop passed in is used as given. With null, the MWin's default desktop
                    // is used, and if that is also missing the call ends with null.
                    if (desktop != null)
                    {
                        desktopp = desktop;
                    }
                    else
                    {
                        desktopp = mwinp.GetDesktop();

                        if (desktopp == null) { Log.Error("Could not get default desktop"); return null; }
                    }

                    // The collection is created under the fixed name that the error message below
                    // repeats.
                    Collection c = desktopp.AddCollection("DeckGenAces");
                    if (c != null)
                    {
                        bool done = false;

                        // Copies the MWin's layout onto the collection.
                        // AddMainWinWindowToCollectionNormal then sets the layout to Desktop, so
                        // the collection ends with Desktop whatever layout the MWin reports.
                        c.SetScreenLayout(mwinp.GetScreenLayout());
                        
                        // The Desktop layout and every other layout build the same window. The
                        // done flag stops the second block from running when the first one did, so
                        // the window is built exactly once.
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
                        Log.Error("Could not create collection 'DeckGenAces'");
                        return null;
                    }

                    // The collection is stored and returned even when the window builder returned
                    // null, because that result is not checked above.
                    _collection = c;
                    return c;
                }
                /// <summary>
                /// Returns false only for a null window. For any other window it returns true
                /// whether or not every button was created, because the builder's result is
                /// dropped. Both layout branches call the same builder exactly once.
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
                /// The caller must pass a non-null collection, because c is used with no check.
                /// </summary>
                public Window           AddMainWinWindowToCollectionNormal      (Collection c)
                {
                    // Cleared first, so a failed AddWindow leaves the field null instead of
                    // holding an older window.
                    _mainWinWindow = (Window)null;

                    // The window sits with its top-left corner at 0,0, measures 640 by 480, cannot
                    // be moved, and has no title bar and no hide or extra button.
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

                    // Forces the collection's layout to Desktop before the window is added,
                    // replacing the layout that AddCollectionToDesktop copied from the MWin.
                    c.SetScreenLayout(Program.Layout.Desktop);
                    _mainWinWindow = c.AddWindow("MainWin", ci);
                    if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }

                    // Title text colour, scale and alignment are set even though HasTitleBar is
                    // false above.
                    _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                    _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
                    _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
                    _mainWinWindow.SetExtraSize(0, 0);
                    
                    // A button failure is only logged. The window is still linked to this
                    // controller and returned, possibly with some widgets missing.
                    if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }

                    // The controller is attached last, after the window and its widgets exist.
                    _mainWinWindow.SetController(this);
                    return _mainWinWindow;
                }
                public bool             AddMainWinWindowButtonsToWindowNormal   (Window w)
                {
                    // All widget fields are nulled before building, so after a partial failure the
                    // fields of widgets that could not be made are null and not left over from a
                    // previous build.
                    _mainWinAcesTextText = (Button)null;
                    _mainWinAcesChoice = (Button)null;
                    _mainWinSysAcesPanel = (Button)null;
                    _mainWinAcesCenterPipTextText = (Button)null;
                    _mainWinAcesCenterPipChoice = (Button)null;
                    _mainWinAcesHeartsYTextText = (Button)null;
                    _mainWinAcesHeartsYHScrollbar = (HorzScrollbar)null;
                    _mainWinAcesSpadesYTextText = (Button)null;
                    _mainWinAcesSpadesYHScrollbar = (HorzScrollbar)null;
                    _mainWinAcesClubsTextText = (Button)null;
                    _mainWinAcesClubsYHScrollbar = (HorzScrollbar)null;
                    _mainWinAcesDiamondsYTextText = (Button)null;
                    _mainWinAcesDiamondsYHScrollbar = (HorzScrollbar)null;

                    // With no window, the method returns false with every widget field already
                    // null.
                    if (w == null) { Log.Error("No window"); return false; }

                    // created records any failure but does not stop the build, so each later
                    // widget is still attempted.
                    bool created = true;

                    // Each AddButton call takes a name, a type, a texture-button id, the initial
                    // text and four numbers. Read as x, y, width and height, this row fits inside
                    // the 640-wide window: the label runs from 15 to 129, the choice from 132 to
                    // 516 and the panel from 524 to 633.
                    _mainWinAcesTextText = w.GetFirstGroup().AddButton("AcesText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Aces", 15.0f, 80.0f, 114.0f, 19.0f);
                    if (_mainWinAcesTextText != null)
                    {
                        // Every widget gets the font "Main" and white text at 0.7 alpha. Labels
                        // are right-aligned toward their control, and the choice and scrollbar
                        // controls are centred.
                        _mainWinAcesTextText.SetFont("Main");
                        _mainWinAcesTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinAcesTextText.SetTextScale(1.0f, 1.0f);
                        _mainWinAcesTextText.SetTextAlign(Font.TextAlign.Right);
                        // Only the text labels get a language token; the choice, panel and
                        // scrollbar widgets keep the text given at creation, which is empty for
                        // them.
                        _mainWinAcesTextText.SetTextLanguageToken("DeckGen_AcesText");
                    }
                    else
                    {
                        created = false;
                    }

                    _mainWinAcesChoice = w.GetFirstGroup().AddButton("Aces", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 132.0f, 80.0f, 384.0f, 19.0f);
                    if (_mainWinAcesChoice != null)
                    {
                        _mainWinAcesChoice.SetFont("Main");
                        _mainWinAcesChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinAcesChoice.SetTextScale(1.0f, 1.0f);
                        _mainWinAcesChoice.SetTextAlign(Font.TextAlign.Center);
                    }
                    else
                    {
                        created = false;
                    }

                    // Under the same reading the panel is 355 high from y 80, so it reaches y 435
                    // and runs down beside every row to its left.
                    _mainWinSysAcesPanel = w.GetFirstGroup().AddButton("SysAces", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 524.0f, 80.0f, 109.0f, 355.0f);
                    if (_mainWinSysAcesPanel != null)
                    {
                        _mainWinSysAcesPanel.SetFont("Main");
                        _mainWinSysAcesPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinSysAcesPanel.SetTextScale(1.0f, 1.0f);
                        _mainWinSysAcesPanel.SetTextAlign(Font.TextAlign.Left);
                    }
                    else
                    {
                        created = false;
                    }

                    // The pip and suit rows use a second grid: labels from x 126 to 206.6,
                    // controls from 210.6 to 336.2, each 19 high, on rows at y 114, 140, 165, 190
                    // and 215.
                    _mainWinAcesCenterPipTextText = w.GetFirstGroup().AddButton("AcesCenterPipText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Center Pip", 126.0f, 114.0f, 80.6f, 19.0f);
                    if (_mainWinAcesCenterPipTextText != null)
                    {
                        _mainWinAcesCenterPipTextText.SetFont("Main");
                        _mainWinAcesCenterPipTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinAcesCenterPipTextText.SetTextScale(1.0f, 1.0f);
                        _mainWinAcesCenterPipTextText.SetTextAlign(Font.TextAlign.Right);
                        _mainWinAcesCenterPipTextText.SetTextLanguageToken("DeckGen_AcesCenterPipText");
                    }
                    else
                    {
                        created = false;
                    }

                    _mainWinAcesCenterPipChoice = w.GetFirstGroup().AddButton("AcesCenterPip", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 210.6f, 114.0f, 125.6f, 19.0f);
                    if (_mainWinAcesCenterPipChoice != null)
                    {
                        _mainWinAcesCenterPipChoice.SetFont("Main");
                        _mainWinAcesCenterPipChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinAcesCenterPipChoice.SetTextScale(1.0f, 1.0f);
                        _mainWinAcesCenterPipChoice.SetTextAlign(Font.TextAlign.Center);
                    }
                    else
                    {
                        created = false;
                    }

                    _mainWinAcesHeartsYTextText = w.GetFirstGroup().AddButton("AcesHeartsYText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Hearts Y", 126.0f, 140.0f, 80.6f, 19.0f);
                    if (_mainWinAcesHeartsYTextText != null)
                    {
                        _mainWinAcesHeartsYTextText.SetFont("Main");
                        _mainWinAcesHeartsYTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinAcesHeartsYTextText.SetTextScale(1.0f, 1.0f);
                        _mainWinAcesHeartsYTextText.SetTextAlign(Font.TextAlign.Right);
                        _mainWinAcesHeartsYTextText.SetTextLanguageToken("DeckGenAces_AcesHeartsYText");
                    }
                    else
                    {
                        created = false;
                    }

                    // Each suit row pairs its text label with a horizontal scrollbar instead of a
                    // choice button, and every scrollbar is created with empty text.
                    _mainWinAcesHeartsYHScrollbar = w.GetFirstGroup().AddHorzScrollbar("AcesHeartsY", "MWIN_TEXBUT_DEFAULT", "", 210.6f, 140.0f, 125.6f, 19.0f);
                    if (_mainWinAcesHeartsYHScrollbar != null)
                    {
                        _mainWinAcesHeartsYHScrollbar.SetFont("Main");
                        _mainWinAcesHeartsYHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinAcesHeartsYHScrollbar.SetTextScale(1.0f, 1.0f);
                        _mainWinAcesHeartsYHScrollbar.SetTextAlign(Font.TextAlign.Center);
                    }
                    else
                    {
                        created = false;
                    }

                    _mainWinAcesSpadesYTextText = w.GetFirstGroup().AddButton("AcesSpadesYText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Spades Y", 125.6f, 165.0f, 80.6f, 19.0f);
                    if (_mainWinAcesSpadesYTextText != null)
                    {
                        _mainWinAcesSpadesYTextText.SetFont("Main");
                        _mainWinAcesSpadesYTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinAcesSpadesYTextText.SetTextScale(1.0f, 1.0f);
                        _mainWinAcesSpadesYTextText.SetTextAlign(Font.TextAlign.Right);
                        _mainWinAcesSpadesYTextText.SetTextLanguageToken("DeckGenAces_AcesSpadesYText");
                    }
                    else
                    {
                        created = false;
                    }

                    _mainWinAcesSpadesYHScrollbar = w.GetFirstGroup().AddHorzScrollbar("AcesSpadesY", "MWIN_TEXBUT_DEFAULT", "", 210.6f, 165.0f, 125.6f, 19.0f);
                    if (_mainWinAcesSpadesYHScrollbar != null)
                    {
                        _mainWinAcesSpadesYHScrollbar.SetFont("Main");
                        _mainWinAcesSpadesYHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinAcesSpadesYHScrollbar.SetTextScale(1.0f, 1.0f);
                        _mainWinAcesSpadesYHScrollbar.SetTextAlign(Font.TextAlign.Center);
                    }
                    else
                    {
                        created = false;
                    }

                    _mainWinAcesClubsTextText = w.GetFirstGroup().AddButton("AcesClubsText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Clubs Y", 126.0f, 190.0f, 80.6f, 19.0f);
                    if (_mainWinAcesClubsTextText != null)
                    {
                        _mainWinAcesClubsTextText.SetFont("Main");
                        _mainWinAcesClubsTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinAcesClubsTextText.SetTextScale(1.0f, 1.0f);
                        _mainWinAcesClubsTextText.SetTextAlign(Font.TextAlign.Right);
                        _mainWinAcesClubsTextText.SetTextLanguageToken("DeckGenAces_AcesClubsText");
                    }
                    else
                    {
                        created = false;
                    }

                    _mainWinAcesClubsYHScrollbar = w.GetFirstGroup().AddHorzScrollbar("AcesClubsY", "MWIN_TEXBUT_DEFAULT", "", 210.6f, 190.0f, 125.6f, 19.0f);
                    if (_mainWinAcesClubsYHScrollbar != null)
                    {
                        _mainWinAcesClubsYHScrollbar.SetFont("Main");
                        _mainWinAcesClubsYHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinAcesClubsYHScrollbar.SetTextScale(1.0f, 1.0f);
                        _mainWinAcesClubsYHScrollbar.SetTextAlign(Font.TextAlign.Center);
                    }
                    else
                    {
                        created = false;
                    }

                    _mainWinAcesDiamondsYTextText = w.GetFirstGroup().AddButton("AcesDiamondsYText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Diamonds Y", 126.0f, 215.0f, 80.6f, 19.0f);
                    if (_mainWinAcesDiamondsYTextText != null)
                    {
                        _mainWinAcesDiamondsYTextText.SetFont("Main");
                        _mainWinAcesDiamondsYTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinAcesDiamondsYTextText.SetTextScale(1.0f, 1.0f);
                        _mainWinAcesDiamondsYTextText.SetTextAlign(Font.TextAlign.Right);
                        _mainWinAcesDiamondsYTextText.SetTextLanguageToken("DeckGenAces_AcesDiamondsYText");
                    }
                    else
                    {
                        created = false;
                    }

                    _mainWinAcesDiamondsYHScrollbar = w.GetFirstGroup().AddHorzScrollbar("AcesDiamondsY", "MWIN_TEXBUT_DEFAULT", "", 210.6f, 215.0f, 125.6f, 19.0f);
                    if (_mainWinAcesDiamondsYHScrollbar != null)
                    {
                        _mainWinAcesDiamondsYHScrollbar.SetFont("Main");
                        _mainWinAcesDiamondsYHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                        _mainWinAcesDiamondsYHScrollbar.SetTextScale(1.0f, 1.0f);
                        _mainWinAcesDiamondsYHScrollbar.SetTextAlign(Font.TextAlign.Center);
                    }
                    else
                    {
                        created = false;
                    }


                    // One error is logged however many widgets failed, and the widgets that were
                    // created stay in their fields.
                    if (!created) { Log.Error("Could not add button(s) to window"); return false; }
                    return true;
                }
                /// <summary>
                /// Resets the collection, window and every widget field to null. _program and the
                /// inherited _mwin are left as they are, and the constructors call this before
                /// building anything.
                /// </summary>
                public override void    RemoveVars                              ()
                {
                    _collection = (Collection)null;
                    _mainWinWindow = (Window)null;
                    _mainWinAcesTextText = (Button)null;
                    _mainWinAcesChoice = (Button)null;
                    _mainWinSysAcesPanel = (Button)null;
                    _mainWinAcesCenterPipTextText = (Button)null;
                    _mainWinAcesCenterPipChoice = (Button)null;
                    _mainWinAcesHeartsYTextText = (Button)null;
                    _mainWinAcesHeartsYHScrollbar = (HorzScrollbar)null;
                    _mainWinAcesSpadesYTextText = (Button)null;
                    _mainWinAcesSpadesYHScrollbar = (HorzScrollbar)null;
                    _mainWinAcesClubsTextText = (Button)null;
                    _mainWinAcesClubsYHScrollbar = (HorzScrollbar)null;
                    _mainWinAcesDiamondsYTextText = (Button)null;
                    _mainWinAcesDiamondsYHScrollbar = (HorzScrollbar)null;
                }

                // ----------------------------------------
                // ------------------ Collection Variables
                // ----------------------------------------

                public Program              _program;
                /// <summary>
                /// Set only when AddCollectionToDesktop succeeds; it is null before that and after
                /// any failure of that method.
                /// </summary>
                public Collection           _collection;
                /// <summary>
                /// Holds the window from AddMainWinWindowToCollectionNormal, or null if AddWindow
                /// failed.
                /// </summary>
                public Window               _mainWinWindow;
                /// <summary>
                /// The widget fields from here down stay null until
                /// AddMainWinWindowButtonsToWindowNormal creates them, and each one is null again
                /// if its own creation failed.
                /// </summary>
                public Button               _mainWinAcesTextText;
                public Button               _mainWinAcesChoice;
                public Button               _mainWinSysAcesPanel;
                public Button               _mainWinAcesCenterPipTextText;
                public Button               _mainWinAcesCenterPipChoice;
                public Button               _mainWinAcesHeartsYTextText;
                public HorzScrollbar        _mainWinAcesHeartsYHScrollbar;
                public Button               _mainWinAcesSpadesYTextText;
                public HorzScrollbar        _mainWinAcesSpadesYHScrollbar;
                public Button               _mainWinAcesClubsTextText;
                public HorzScrollbar        _mainWinAcesClubsYHScrollbar;
                public Button               _mainWinAcesDiamondsYTextText;
                public HorzScrollbar        _mainWinAcesDiamondsYHScrollbar;
            }
        }
    }
}

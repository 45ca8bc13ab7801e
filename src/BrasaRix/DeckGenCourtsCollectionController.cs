/*
 * Builds and wires one fixed GUI screen: a collection named "DeckGenCourts" holding one 640 by 480
 * window filled with panels, labels, choice buttons and horizontal scrollbars, with a reference to
 * each widget kept in a public field. A typical path runs through construction, which clears every
 * widget reference and, when screens are given, binds the screens, the main window object and the
 * program. CreateCollection or AddCollectionToDesktop then creates the collection, the window
 * inside it and the widgets inside the window, in that order. Every layout value is routed to the
 * same Normal builders. The StartingCB, TickCB and RenderCB overrides have empty bodies and
 * ButtonsCallback always returns false. Each builder nulls its own fields before creating
 * anything, so a failed step leaves nulls rather than stale references.
 */
using System;
using Engine;
using Engine.GUI;
using static Engine.GUI.Button;
using static Engine.Font;
using static Engine.Program;

namespace BrasaRix
    {
    namespace Cards
        {
        namespace GUI
            {
            /// <summary>
            /// Controller for the "DeckGenCourts" collection; it overrides the CollectionController
            /// callbacks and RemoveVars, and keeps all its state in public fields that the builders
            /// fill and RemoveVars clears.
            /// </summary>
            public class DeckGenCourtsCollectionController : CollectionController
                {
                /// <summary>
                /// Copied from the main window object's _program whenever _mwin is known; stays
                /// null if neither screens nor the base constructor provide a main window object.
                /// </summary>
                public Program _program;
                /// <summary>
                /// Set only at the end of a successful AddCollectionToDesktop; reset to null at the
                /// start of that method and by RemoveVars.
                /// </summary>
                public Collection _collection;
                /// <summary>
                /// The window named "MainWin" created by AddMainWinWindowToCollectionNormal, or
                /// null if AddWindow failed.
                /// </summary>
                public Window _mainWinWindow;
                /// <summary>
                /// Widget references: each is set by AddMainWinWindowButtonsToWindowNormal, is null
                /// when that widget could not be created, and is cleared by RemoveVars.
                /// </summary>
                public Engine.GUI.Button _mainWinSysJacksPanel;
                public Engine.GUI.Button _mainWinSysQueensPanel;
                public Engine.GUI.Button _mainWinSysKingsPanel;
                public Engine.GUI.Button _mainWinKingsTextText;
                public Engine.GUI.Button _mainWinQueensTextText;
                public Engine.GUI.Button _mainWinJacksTextText;
                public Engine.GUI.Button _mainWinKingsChoice;
                public Engine.GUI.Button _mainWinQueensChoice;
                public Engine.GUI.Button _mainWinJacksChoice;
                public HorzScrollbar _mainWinCourtWidthHScrollbar;
                public HorzScrollbar _mainWinCourtHeightHScrollbar;
                public HorzScrollbar _mainWinCourtXHScrollbar;
                public HorzScrollbar _mainWinCourtYHScrollbar;
                public HorzScrollbar _mainWinCourtAlphaHScrollbar;
                public Engine.GUI.Button _mainWinCourtMirrorChoice;
                public Engine.GUI.Button _mainWinCourtPipsChoice;
                public HorzScrollbar _mainWinCourtPipsXHScrollbar;
                public HorzScrollbar _mainWinCourtPipsYHScrollbar;
                public HorzScrollbar _mainWinCourtPipsWHScrollbar;


                public HorzScrollbar _mainWinCourtPipsHHScrollbar;

                /// <summary>
                /// Constructor taking a main window object and screens: clears _program and all GUI
                /// references before binding, so the object starts with no stale links. If screens
                /// is given, SetScreensVar replaces _mwin with screens.GetMWin(); otherwise
                /// _program comes from whatever _mwin the base constructor left.
                /// </summary>
                public DeckGenCourtsCollectionController(MWin mwin,
                                                        Screens screens) : base(mwin, screens)
                    {
                    _program = null;
                    RemoveVars();
                    if (screens != null)
                        {
                        SetScreensVar(screens);
                        }
                    // Also runs after SetScreensVar, which has already set _program from the same
                    // source; without screens this is the only place _program can be set.
                    if (_mwin != null)
                        {
                        _program = _mwin._program;
                        }
                    }
                /// <summary>
                /// Same steps as the other constructor, but the base receives only screens, so
                /// _mwin is whatever the base derives, possibly null, until SetScreensVar runs.
                /// </summary>
                public DeckGenCourtsCollectionController(
                                                        Screens screens) : base(screens)
                    {
                    _program = null;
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

                /// <summary>
                /// Binds this controller to a screens object: hands it to the base through
                /// SetScreens, then takes _mwin from screens.GetMWin() and _program from that.
                /// Precondition: screens and its main window object are non-null, checked only by
                /// Log.Assert; the following lines dereference both without another check.
                /// </summary>
                public void SetScreensVar(Screens screens)
                    {
                    Log.Assert(screens != null && screens.GetMWin() != null, "");
                    SetScreens(screens);
                    this._mwin = screens.GetMWin();
                    this._program = _mwin._program;
                    }

                /// <summary>
                /// Binds screens first, so _mwin and _program are set before the controller is
                /// registered under screenId; the result is whatever screens.AddScreen reports.
                /// </summary>
                public bool AddToScreens(Screens screens, FourCharId screenId)
                    {
                    Log.Assert(screens != null, "");
                    SetScreensVar(screens);
                    return screens.AddScreen(screenId, this);
                    }

                /// <summary>
                /// Empty body; extraData is ignored.
                /// </summary>
                public override void StartingCB(Object extraData)
                    {
                    }
                public override void TickCB()
                    {

                    }
                /// <summary>
                /// Empty body; renderStage is ignored.
                /// </summary>
                public override void RenderCB(RenderStage renderStage)
                    {

                    }
                /// <summary>
                /// Returns false for every button and callback info; no widget event is acted on
                /// here.
                /// </summary>
                public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
                    {
                    return false;
                    }

                /// <summary>
                /// Builds the collection on the main window object's desktop and reports true only
                /// if AddCollectionToDesktop returned a collection. A null mwinp is logged and
                /// returns false without touching _collection.
                /// </summary>
                public override bool CreateCollection(MWin mwinp)
                    {
                    if (mwinp == null)
                        {
                        Log.Error("No mwinp");
                        return false;
                        }

                    // Passes the current desktop explicitly; if it is null, AddCollectionToDesktop
                    // queries mwinp for it a second time and fails with its own log message.
                    if (AddCollectionToDesktop(
                            mwinp, mwinp.GetDesktop()) == null)
                        {
                        return false;
                        }

                    return true;
                    }

                /// <summary>
                /// Creates the "DeckGenCourts" collection on the given desktop, or on mwinp's
                /// desktop when desktop is null, then adds the main window to it. _collection is
                /// cleared first and assigned only on success, so after any failure it is null.
                /// Returns null when mwinp is null, when no desktop is found or when AddCollection
                /// fails.
                /// </summary>
                public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
                    {
                    _collection = null;
                    if (mwinp == null)
                        {
                        Log.Error("No mwinp");
                        return null;
                        }

                    Desktop d;
                    if (desktop != null)
                        {
                        d = desktop;
                        }
                    else
                        {
                        // Fallback used when the caller passes null; with CreateCollection this
                        // means GetDesktop is called twice and both calls returned null before the
                        // error is logged.
                        d = mwinp.GetDesktop();
                        if (d == null)
                            {
                            Log.Error("Could not get default desktop");
                            return null;
                            }
                        }

                    // Success hinges on AddCollection's result; a null logs the collection name
                    // and returns null with _collection still null.
                    Collection c = d.AddCollection("DeckGenCourts");
                    if (c != null)
                        {
                        bool haveAdded = false;
                        // Copies the main window object's layout onto the collection;
                        // AddMainWinWindowToCollectionNormal then calls SetScreenLayout on it
                        // again with Layout.Desktop.
                        c.SetScreenLayout(mwinp.GetScreenLayout());

                        // This branch and the fallback call the same builder, so every layout
                        // value ends with one Normal window; haveAdded keeps the builder from
                        // running twice.
                        if (mwinp.GetScreenLayout() == Engine.Program.Layout.Normal)
                            {
                            // The returned window is not inspected, so c is still stored and
                            // returned when AddWindow fails; that case is logged inside the
                            // builder.
                            AddMainWinWindowToCollectionNormal(c);
                            haveAdded = true;
                            }
                        // default is..
                        if (!haveAdded)
                            {
                            AddMainWinWindowToCollectionNormal(c);
                            haveAdded = true;
                            }
                        }
                    else
                        {
                        Log.Error("Could not create collection \'DeckGenCourts\'");
                        return null;
                        }

                    _collection = c;
                    return c;
                    }

                /// <summary>
                /// Adds the main-window widgets to an existing window for a given layout; Normal
                /// and every other layout use the Normal builder. Returns false only for a null
                /// window, and true otherwise even when the builder reported failed widgets,
                /// because its result is discarded.
                /// </summary>
                public bool AddMainWinWindowButtonsToWindowForLayout(
                                        Layout layout, Window w)
                    {
                    if (w == null)
                        {
                        Log.ErrorDoesNotExist(null);
                        return false;
                        }

                    bool added = false;
                    if(layout == Layout.Normal)
                        {
                        AddMainWinWindowButtonsToWindowNormal(w);
                        added = true;
                        }
                    if(!added)
                        {
                        AddMainWinWindowButtonsToWindowNormal(w);
                        added = true;
                        }

                    return added;
                    }

                /// <summary>
                /// Creates the fixed-size "MainWin" window in c, styles its title text, adds its
                /// widgets and attaches this controller. _mainWinWindow is cleared first, so it is
                /// null after a failed AddWindow. A widget failure is only logged: the window is
                /// still returned and still gets its controller.
                /// </summary>
                public Window AddMainWinWindowToCollectionNormal(Collection c)
                    {
                    _mainWinWindow = null;
                    // Geometry: X = 640/2 - 640/2 = 320 - 320 = 0 and Y = 480/2 - 480/2 = 240 -
                    // 240 = 0, so the window sits at the origin with size 640 by 480; it is not
                    // moveable and has no title bar, hide button or extra button.
                    Window.CreateInfo wci = new Window.CreateInfo
                        {
                        Type = Window.WindowType.Normal,
                        X = 640/2 - 640/2,
                        Y = 480/2 - 480/2,
                        W = 640,
                        H = 480,
                        Moveable = Window.MoveableType.NotMoveable,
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
                        ExtraButtonLangToken = null
                        };
                    // Sets the collection's layout to Layout.Desktop regardless of the layout
                    // AddCollectionToDesktop set just before this call.
                    c.SetScreenLayout(Layout.Desktop);
                    _mainWinWindow = c.AddWindow("MainWin", wci);
                    if (_mainWinWindow == null)
                        {
                        Log.Error("Could not add window");
                        return null;
                        }
                    // Title styling: colour components (1, 1, 1, 1), unit scale, left alignment
                    // and zero extra size; the CreateInfo leaves TitleStr null.
                    _mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
                    _mainWinWindow.SetTitleTextScale(1, 1);
                    _mainWinWindow.SetTitleTextAlign(TextAlign.Left);
                    _mainWinWindow.SetExtraSize(0, 0);
                    // Widgets are added after the window exists and before SetController, so they
                    // are already present when the controller is attached.
                    if(!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
                        {
                        Log.Error("Could not add buttons to window");
                        }
                    // Attaches this object as the window's controller, linking the window to the
                    // callback overrides of this class.
                    _mainWinWindow.SetController(this);
                    return _mainWinWindow;
                    }

                /// <summary>
                /// Creates all 20 widgets in the window's first group and stores each in its field.
                /// Every field is nulled first, so on return each holds a newly created widget or
                /// null. A failed widget sets added to false, yet the remaining widgets are still
                /// attempted; the method then logs once and returns false, and returns true only
                /// when all 20 were created.
                /// </summary>
                public bool AddMainWinWindowButtonsToWindowNormal(Window w)
                    {
                    _mainWinSysJacksPanel = null;
                    _mainWinSysQueensPanel = null;
                    _mainWinSysKingsPanel = null;
                    _mainWinKingsTextText = null;
                    _mainWinQueensTextText = null;
                    _mainWinJacksTextText = null;
                    _mainWinKingsChoice = null;
                    _mainWinQueensChoice = null;
                    _mainWinJacksChoice = null;
                    _mainWinCourtWidthHScrollbar = null;
                    _mainWinCourtHeightHScrollbar = null;
                    _mainWinCourtXHScrollbar = null;
                    _mainWinCourtYHScrollbar = null;
                    _mainWinCourtAlphaHScrollbar = null;
                    _mainWinCourtMirrorChoice = null;
                    _mainWinCourtPipsChoice = null;
                    _mainWinCourtPipsXHScrollbar = null;
                    _mainWinCourtPipsYHScrollbar = null;
                    _mainWinCourtPipsWHScrollbar = null;
                    _mainWinCourtPipsHHScrollbar = null;

                    // A null window returns false after the clearing above, leaving all 20 widget
                    // fields null.
                    if (w == null)
                        {
                        Log.Error("No window");
                        return false;
                        }
                    bool added = true; // start out true, then falsify on failure

                    // The three panels are created with identical arguments apart from their
                    // names, including the same four values 524, 80, 109 and 355; each uses font
                    // "Main" and text colour components (1, 1, 1, 0.7).
                    _mainWinSysJacksPanel = w.GetFirstGroup().AddButton("SysJacks", ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 524f,80f, 109f,355f);
                    if (_mainWinSysJacksPanel != null)
                        {
                        _mainWinSysJacksPanel.SetFont("Main");
                        _mainWinSysJacksPanel.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinSysJacksPanel.SetTextScale(1f, 1f);
                        _mainWinSysJacksPanel.SetTextAlign(TextAlign.Left);

                        }
                    else
                        {
                        added = false;
                        }
                    _mainWinSysQueensPanel = w.GetFirstGroup().AddButton("SysQueens", ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 524f,80f, 109f,355f);
                    if (_mainWinSysQueensPanel != null)
                        {
                        _mainWinSysQueensPanel.SetFont("Main");
                        _mainWinSysQueensPanel.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinSysQueensPanel.SetTextScale(1f, 1f);
                        _mainWinSysQueensPanel.SetTextAlign(TextAlign.Left);

                        }
                    else
                        {
                        added = false;
                        }
                    _mainWinSysKingsPanel = w.GetFirstGroup().AddButton("SysKings", ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 524f,80f, 109f,355f);
                    if (_mainWinSysKingsPanel != null)
                        {
                        _mainWinSysKingsPanel.SetFont("Main");
                        _mainWinSysKingsPanel.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinSysKingsPanel.SetTextScale(1f, 1f);
                        _mainWinSysKingsPanel.SetTextAlign(TextAlign.Left);

                        }
                    else
                        {
                        added = false;
                        }
                    // The three labels also share identical values (15.2, 76.87, 114, 19); unlike
                    // the panels they use the "MWIN_TEXBUT_NONE" texture id, carry literal text
                    // plus a language token, and are right-aligned.
                    _mainWinKingsTextText = w.GetFirstGroup().AddButton("KingsText", ButtonType.Text, "MWIN_TEXBUT_NONE", "Kings", 15.2f,76.87f, 114f,19f);
                    if (_mainWinKingsTextText != null)
                        {
                        _mainWinKingsTextText.SetFont("Main");
                        _mainWinKingsTextText.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinKingsTextText.SetTextScale(1f, 1f);
                        _mainWinKingsTextText.SetTextAlign(TextAlign.Right);
                        _mainWinKingsTextText.SetTextLanguageToken("DeckGen_KingsText");

                        }
                    else
                        {
                        added = false;
                        }
                    _mainWinQueensTextText = w.GetFirstGroup().AddButton("QueensText", ButtonType.Text, "MWIN_TEXBUT_NONE", "Queens", 15.2f,76.87f, 114f,19f);
                    if (_mainWinQueensTextText != null)
                        {
                        _mainWinQueensTextText.SetFont("Main");
                        _mainWinQueensTextText.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinQueensTextText.SetTextScale(1f, 1f);
                        _mainWinQueensTextText.SetTextAlign(TextAlign.Right);
                        _mainWinQueensTextText.SetTextLanguageToken("DeckGen_QueensText");

                        }
                    else
                        {
                        added = false;
                        }
                    _mainWinJacksTextText = w.GetFirstGroup().AddButton("JacksText", ButtonType.Text, "MWIN_TEXBUT_NONE", "Jacks", 15.2f,76.87f, 114f,19f);
                    if (_mainWinJacksTextText != null)
                        {
                        _mainWinJacksTextText.SetFont("Main");
                        _mainWinJacksTextText.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinJacksTextText.SetTextScale(1f, 1f);
                        _mainWinJacksTextText.SetTextAlign(TextAlign.Right);
                        _mainWinJacksTextText.SetTextLanguageToken("DeckGen_JacksText");

                        }
                    else
                        {
                        added = false;
                        }
                    // The three choice buttons share the values 132.2, 79.87, 384 and 19, start
                    // with empty text, get no language token and are centred; unlike the later
                    // choice buttons they do not call UseStandardHeight.
                    _mainWinKingsChoice = w.GetFirstGroup().AddButton("Kings", ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 132.2f,79.87f, 384f,19f);
                    if (_mainWinKingsChoice != null)
                        {
                        _mainWinKingsChoice.SetFont("Main");
                        _mainWinKingsChoice.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinKingsChoice.SetTextScale(1f, 1f);
                        _mainWinKingsChoice.SetTextAlign(TextAlign.Center);

                        }
                    else
                        {
                        added = false;
                        }
                    _mainWinQueensChoice = w.GetFirstGroup().AddButton("Queens", ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 132.2f,79.87f, 384f,19f);
                    if (_mainWinQueensChoice != null)
                        {
                        _mainWinQueensChoice.SetFont("Main");
                        _mainWinQueensChoice.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinQueensChoice.SetTextScale(1f, 1f);
                        _mainWinQueensChoice.SetTextAlign(TextAlign.Center);

                        }
                    else
                        {
                        added = false;
                        }
                    _mainWinJacksChoice = w.GetFirstGroup().AddButton("Jacks", ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 132.2f,79.87f, 384f,19f);
                    if (_mainWinJacksChoice != null)
                        {
                        _mainWinJacksChoice.SetFont("Main");
                        _mainWinJacksChoice.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinJacksChoice.SetTextScale(1f, 1f);
                        _mainWinJacksChoice.SetTextAlign(TextAlign.Center);

                        }
                    else
                        {
                        added = false;
                        }
                    // Scrollbars form two columns: the first value is 133 for the picture controls
                    // and 329 for the pip controls. The second value steps by 23 or about 23.33
                    // per row, for example 137 + 23.33 = 160.33 and 160.33 + 23.34 = 183.67,
                    // giving 114, 137, 160.33, 183.67, 207 and then 230 for CourtMirror. Every
                    // scrollbar uses the values 182 and 20.
                    _mainWinCourtWidthHScrollbar = w.GetFirstGroup().AddHorzScrollbar("CourtWidth", "MWIN_TEXBUT_DEFAULT", "Pictures Width", 133f,114f, 182f,20f);                   
                    if (_mainWinCourtWidthHScrollbar != null)
                        {
                        // UseStandardHeight(true) comes before the text styling here, as on every
                        // scrollbar and on the CourtMirror and CourtPips choices.
                        _mainWinCourtWidthHScrollbar.UseStandardHeight(true);                      
                        _mainWinCourtWidthHScrollbar.SetFont("Main");
                        _mainWinCourtWidthHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinCourtWidthHScrollbar.SetTextScale(1f, 1f);
                        _mainWinCourtWidthHScrollbar.SetTextAlign(TextAlign.Center);
                        _mainWinCourtWidthHScrollbar.SetTextLanguageToken("DeckGen_CourtWidth");

                        }
                    else
                        {
                        added = false;
                        }
                    _mainWinCourtHeightHScrollbar = w.GetFirstGroup().AddHorzScrollbar("CourtHeight", "MWIN_TEXBUT_DEFAULT", "Pictures Height", 133f,137f, 182f,20f);                   
                    if (_mainWinCourtHeightHScrollbar != null)
                        {
                        _mainWinCourtHeightHScrollbar.UseStandardHeight(true);                      
                        _mainWinCourtHeightHScrollbar.SetFont("Main");
                        _mainWinCourtHeightHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinCourtHeightHScrollbar.SetTextScale(1f, 1f);
                        _mainWinCourtHeightHScrollbar.SetTextAlign(TextAlign.Center);
                        _mainWinCourtHeightHScrollbar.SetTextLanguageToken("DeckGen_CourtHeight");

                        }
                    else
                        {
                        added = false;
                        }
                    _mainWinCourtXHScrollbar = w.GetFirstGroup().AddHorzScrollbar("CourtX", "MWIN_TEXBUT_DEFAULT", "Pictures X Pos", 133f,160.33f, 182f,20f);                      
                    if (_mainWinCourtXHScrollbar != null)
                        {
                        _mainWinCourtXHScrollbar.UseStandardHeight(true);                      
                        _mainWinCourtXHScrollbar.SetFont("Main");
                        _mainWinCourtXHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinCourtXHScrollbar.SetTextScale(1f, 1f);
                        _mainWinCourtXHScrollbar.SetTextAlign(TextAlign.Center);
                        _mainWinCourtXHScrollbar.SetTextLanguageToken("DeckGenCourts_CourtX");

                        }
                    else
                        {
                        added = false;
                        }
                    _mainWinCourtYHScrollbar = w.GetFirstGroup().AddHorzScrollbar("CourtY", "MWIN_TEXBUT_DEFAULT", "Pictures Y Pos", 133f,183.67f, 182f,20f);                     
                    if (_mainWinCourtYHScrollbar != null)
                        {
                        _mainWinCourtYHScrollbar.UseStandardHeight(true);                      
                        _mainWinCourtYHScrollbar.SetFont("Main");
                        _mainWinCourtYHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinCourtYHScrollbar.SetTextScale(1f, 1f);
                        _mainWinCourtYHScrollbar.SetTextAlign(TextAlign.Center);
                        _mainWinCourtYHScrollbar.SetTextLanguageToken("DeckGenCourts_CourtY");

                        }
                    else
                        {
                        added = false;
                        }
                    _mainWinCourtAlphaHScrollbar = w.GetFirstGroup().AddHorzScrollbar("CourtAlpha", "MWIN_TEXBUT_DEFAULT", "Extra Fade", 133f,207f, 182f,20f);                     
                    if (_mainWinCourtAlphaHScrollbar != null)
                        {
                        _mainWinCourtAlphaHScrollbar.UseStandardHeight(true);                     
                        _mainWinCourtAlphaHScrollbar.SetFont("Main");
                        _mainWinCourtAlphaHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinCourtAlphaHScrollbar.SetTextScale(1f, 1f);
                        _mainWinCourtAlphaHScrollbar.SetTextAlign(TextAlign.Center);
                        _mainWinCourtAlphaHScrollbar.SetTextLanguageToken("DeckGenCourts_CourtAlpha");

                        }
                    else
                        {
                        added = false;
                        }
                    // CourtMirror ends the first column at 230, directly below CourtAlpha at 207,
                    // and unlike the scrollbars around it has empty text and no language token.
                    _mainWinCourtMirrorChoice = w.GetFirstGroup().AddButton("CourtMirror", ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 133f,230f, 182f,20f);
                    if (_mainWinCourtMirrorChoice != null)
                        {
                        _mainWinCourtMirrorChoice.UseStandardHeight(true);                        
                        _mainWinCourtMirrorChoice.SetFont("Main");
                        _mainWinCourtMirrorChoice.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinCourtMirrorChoice.SetTextScale(1f, 1f);
                        _mainWinCourtMirrorChoice.SetTextAlign(TextAlign.Center);

                        }
                    else
                        {
                        added = false;
                        }
                    // CourtPips heads the second column at the same second value 114 as
                    // CourtWidth, so the pip scrollbars below it line up row by row with
                    // CourtHeight through CourtAlpha at 137, 160.33, 183.67 and 207.
                    _mainWinCourtPipsChoice = w.GetFirstGroup().AddButton("CourtPips", ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 329f,114f, 182f,20f);
                    if (_mainWinCourtPipsChoice != null)
                        {
                        _mainWinCourtPipsChoice.UseStandardHeight(true);                        
                        _mainWinCourtPipsChoice.SetFont("Main");
                        _mainWinCourtPipsChoice.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinCourtPipsChoice.SetTextScale(1f, 1f);
                        _mainWinCourtPipsChoice.SetTextAlign(TextAlign.Center);

                        }
                    else
                        {
                        added = false;
                        }
                    _mainWinCourtPipsXHScrollbar = w.GetFirstGroup().AddHorzScrollbar("CourtPipsX", "MWIN_TEXBUT_DEFAULT", "Pips X Pos", 329f,137f, 182f,20f);                    
                    if (_mainWinCourtPipsXHScrollbar != null)
                        {
                        _mainWinCourtPipsXHScrollbar.UseStandardHeight(true);                      
                        _mainWinCourtPipsXHScrollbar.SetFont("Main");
                        _mainWinCourtPipsXHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinCourtPipsXHScrollbar.SetTextScale(1f, 1f);
                        _mainWinCourtPipsXHScrollbar.SetTextAlign(TextAlign.Center);
                        _mainWinCourtPipsXHScrollbar.SetTextLanguageToken("DeckGen_CourtPipsX");

                        }
                    else
                        {
                        added = false;
                        }
                    _mainWinCourtPipsYHScrollbar = w.GetFirstGroup().AddHorzScrollbar("CourtPipsY", "MWIN_TEXBUT_DEFAULT", "Pips Y Pos", 329f,160.33f, 182f,20f);                    
                    if (_mainWinCourtPipsYHScrollbar != null)
                        {
                        _mainWinCourtPipsYHScrollbar.UseStandardHeight(true);                      
                        _mainWinCourtPipsYHScrollbar.SetFont("Main");
                        _mainWinCourtPipsYHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinCourtPipsYHScrollbar.SetTextScale(1f, 1f);
                        _mainWinCourtPipsYHScrollbar.SetTextAlign(TextAlign.Center);
                        _mainWinCourtPipsYHScrollbar.SetTextLanguageToken("DeckGen_CourtPipsY");

                        }
                    else
                        {
                        added = false;
                        }
                    _mainWinCourtPipsWHScrollbar = w.GetFirstGroup().AddHorzScrollbar("CourtPipsW", "MWIN_TEXBUT_DEFAULT", "Pips Width", 329f,183.67f, 182f,20f);                     
                    if (_mainWinCourtPipsWHScrollbar != null)
                        {
                        _mainWinCourtPipsWHScrollbar.UseStandardHeight(true);                      
                        _mainWinCourtPipsWHScrollbar.SetFont("Main");
                        _mainWinCourtPipsWHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinCourtPipsWHScrollbar.SetTextScale(1f, 1f);
                        _mainWinCourtPipsWHScrollbar.SetTextAlign(TextAlign.Center);
                        _mainWinCourtPipsWHScrollbar.SetTextLanguageToken("DeckGen_CourtPipsW");

                        }
                    else
                        {
                        added = false;
                        }
                    _mainWinCourtPipsHHScrollbar = w.GetFirstGroup().AddHorzScrollbar("CourtPipsH", "MWIN_TEXBUT_DEFAULT", "Pips Height", 329f,207f, 182f,20f);                      
                    if (_mainWinCourtPipsHHScrollbar != null)
                        {
                        _mainWinCourtPipsHHScrollbar.UseStandardHeight(true);                      
                        _mainWinCourtPipsHHScrollbar.SetFont("Main");
                        _mainWinCourtPipsHHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                        _mainWinCourtPipsHHScrollbar.SetTextScale(1f, 1f);
                        _mainWinCourtPipsHHScrollbar.SetTextAlign(TextAlign.Center);
                        _mainWinCourtPipsHHScrollbar.SetTextLanguageToken("DeckGen_CourtPipsH");

                        }
                    else
                        {
                        added = false;
                        }
                    // One error line covers any number of failed widgets; which ones failed shows
                    // only in which fields are null.
                    if (!added)
                        {
                        Log.Error("Could not add button(s) to window");
                        return false;
                        }

                    return true;
                    }

                /// <summary>
                /// Clears _collection, _mainWinWindow and all 20 widget fields, but neither
                /// _program nor the inherited _mwin; both constructors call it before binding
                /// screens. It only assigns null and does not remove anything from the desktop or
                /// the window.
                /// </summary>
                public override void RemoveVars()
                    {
                    _collection = null;
                    _mainWinWindow = null;
                    _mainWinSysJacksPanel = null;
                    _mainWinSysQueensPanel = null;
                    _mainWinSysKingsPanel = null;
                    _mainWinKingsTextText = null;
                    _mainWinQueensTextText = null;
                    _mainWinJacksTextText = null;
                    _mainWinKingsChoice = null;
                    _mainWinQueensChoice = null;
                    _mainWinJacksChoice = null;
                    _mainWinCourtWidthHScrollbar = null;
                    _mainWinCourtHeightHScrollbar = null;
                    _mainWinCourtXHScrollbar = null;
                    _mainWinCourtYHScrollbar = null;
                    _mainWinCourtAlphaHScrollbar = null;
                    _mainWinCourtMirrorChoice = null;
                    _mainWinCourtPipsChoice = null;
                    _mainWinCourtPipsXHScrollbar = null;
                    _mainWinCourtPipsYHScrollbar = null;
                    _mainWinCourtPipsWHScrollbar = null;
                    _mainWinCourtPipsHHScrollbar = null;
                    }


                }
            }
        }
    }

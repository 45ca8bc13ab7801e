/*
 * Builds the engine GUI collection named "Log": one fixed, non-moveable window titled "Log
 * Entries" that holds a panel named "Log" and four push buttons named CopySel, CopyAll, Help and
 * Clear. AddCollectionToDesktop, and CreateCollection through it, read the screen layout from the
 * MWin and call one of five layout-specific window builders. Each window builder calls its
 * matching button builder and then sets this controller on the window. The created collection,
 * window and buttons are kept in public fields. RemoveVars clears all of them, and each builder
 * clears its own fields before filling them, so a failed step leaves null rather than an old
 * widget. The lifecycle and button callbacks do nothing here.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace BrasaRix.Modules.GUI
{
    /// <summary>
    /// Controller for the log screen. It keeps the widgets it builds in fields and gets _mwin and
    /// _program from the Screens it is attached to.
    /// </summary>
    public class LogCollectionController : Engine.GUI.CollectionController
    {
        /// <summary>
        /// Copied from _mwin._program in the constructors and in SetScreensVar. It stays null when
        /// no MWin is available.
        /// </summary>
        public Engine.Program _program;
        /// <summary>
        /// Set only at the end of a successful AddCollectionToDesktop. That method clears it on
        /// entry, so after a failure it is null.
        /// </summary>
        public Engine.GUI.Collection _collection;
        /// <summary>
        /// The single "MainWin" window. It is set by whichever layout builder ran last and is null
        /// if AddWindow failed.
        /// </summary>
        public Engine.GUI.Window  _mainWinWindow;
        /// <summary>
        /// The button fields below are filled by the layout button builders. Each builder resets
        /// all five to null first, so any field left null means that widget could not be added.
        /// </summary>
        public Engine.GUI.Button  _mainWinCopySelButton;
        /// <summary>
        /// Declared as a Button but created with ButtonType.Panel. It is the large left-aligned
        /// area above the row of push buttons.
        /// </summary>
        public Engine.GUI.Button  _mainWinLogPanel;
        public Engine.GUI.Button  _mainWinCopyAllButton;
        public Engine.GUI.Button  _mainWinHelpButton;
        public Engine.GUI.Button  _mainWinClearButton;

        /// <summary>
        /// Constructor taking both an MWin and a Screens. Apart from the base call it does the same
        /// work as the Screens-only constructor.
        /// </summary>
        public LogCollectionController(Engine.GUI.MWin mwin, Engine.GUI.Screens screens) :
            base(mwin, screens)
        {
            // Cleared before anything else so that _program is null unless one of the steps below
            // finds an MWin.
            _program = null;
            // Resets the collection, window and button fields. Neither _program nor _mwin is
            // touched by RemoveVars.
            RemoveVars();
            // A null Screens is allowed here. It skips SetScreensVar, whose assertion requires a
            // non-null Screens that also has an MWin.
            if (screens != null)
            {
                SetScreensVar(screens);
            }

            // Fills _program from whatever _mwin now holds. This covers the case where screens was
            // null but _mwin was already set, and repeats harmlessly after SetScreensVar.
            if (_mwin != null)
            {
                _program = _mwin._program;
            }
        }


        /// <summary>
        /// Constructor taking only a Screens. Apart from the base call it does the same work as the
        /// other constructor.
        /// </summary>
        public LogCollectionController(Engine.GUI.Screens screens) :
            base(screens)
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
        /// Attaches this controller to a Screens. It hands the Screens to the base class, then
        /// takes _mwin from Screens.GetMWin() and _program from that MWin. The steps run in that
        /// order because _program is read through the new _mwin.
        /// </summary>
        public void SetScreensVar(Engine.GUI.Screens screens)
        {
            // Requires both a non-null Screens and a non-null MWin from it. The next lines read
            // through both.
            Engine.Log.Assert(screens != null &&  screens.GetMWin() != null, "");
            SetScreens(screens);
            // Replaces any _mwin from construction with the one this Screens reports.
            _mwin = screens.GetMWin();
            _program = _mwin._program;
        }


        /// <summary>
        /// Attaches this controller to the Screens with SetScreensVar and then registers it under
        /// screenId. The bool returned is whatever Screens.AddScreen reports.
        /// </summary>
        public bool AddToScreens(Engine.GUI.Screens screens,
                Engine.FourCharId screenId)
        {
            Engine.Log.Assert(screens != null, "");
            SetScreensVar(screens);
            // SetScreensVar runs first, so _mwin and _program are already set when the Screens
            // takes this controller.
            return screens.AddScreen(screenId, this);
        }


        /// <summary>
        /// Called with extra data when the screen starts. Nothing is done with it here.
        /// </summary>
        public override void StartingCB(object extraData)
        {
        }


        /// <summary>
        /// Per-tick hook. It is empty, so the log window changes only through the widgets
        /// themselves.
        /// </summary>
        public override void TickCB()
        {
        }


        /// <summary>
        /// Render hook for every render stage. No drawing is added here.
        /// </summary>
        public override void RenderCB(Engine.GUI.RenderStage renderStage)
        {
        }


        /// <summary>
        /// Returns false for every button and callback info. No action is taken here for CopySel,
        /// CopyAll, Help, Clear or the log panel.
        /// </summary>
        public override bool ButtonsCallback(Engine.GUI.Button b,
            Engine.GUI.Button.CallbackInfo ci)
        {
            return false;
        }


        /// <summary>
        /// Creates the collection on the MWin's own desktop. It reports true if
        /// AddCollectionToDesktop returned a collection, and false for a null MWin or any failure
        /// there.
        /// </summary>
        public override bool CreateCollection(Engine.GUI.MWin mwinp)
        {
            if (mwinp == null)
            {
                Engine.Log.Error("No mwinp");
                return false;
            }

            // Passes mwinp.GetDesktop() as the desktop. If that is null, AddCollectionToDesktop
            // asks for the desktop again and logs an error when it is still null.
            if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Adds the "Log" collection to a desktop and fills it with the window and buttons for the
        /// MWin's screen layout. It returns the collection, or null if mwinp is null, no desktop
        /// can be found, or AddCollection fails. The collection is returned even when the window
        /// builder returns null, so check _mainWinWindow to see whether the window exists.
        /// </summary>
        public Engine.GUI.Collection AddCollectionToDesktop(Engine.GUI.MWin mwinp,
                Engine.GUI.Desktop desktop)
        {
            // Cleared first so that every early return leaves _collection null.
            _collection = null; 
            if (mwinp == null)
            {
                Engine.Log.Error("No mwinp");
                return null;
            }
            Engine.GUI.Desktop dtop;
            // A caller-supplied desktop is used as it is. Otherwise the MWin's default desktop is
            // used, and without one nothing is created.
            if (desktop != null)
            {
                dtop = desktop;
            }
            else
            {
                // This is the fallback when the desktop argument is null. For example,
                // CreateCollection on an MWin with no desktop ends here and logs an error.
                dtop = mwinp.GetDesktop();
                if (dtop == null)
                {
                    Engine.Log.Error("Could not get default desktop");
                    return null;
                }
            }
            // The collection is always named "Log". What AddCollection does when a collection of
            // that name already exists is decided inside Desktop.
            Engine.GUI.Collection c = dtop.AddCollection("Log");
            if (c != null)
            {
                // Records whether a layout branch built the window, so the default branch further
                // down does not build a second one.
                bool addEmpty = false;
                // Gives the collection the MWin's layout first. Each window builder then sets its
                // own fixed layout on the collection again.
                c.SetScreenLayout(mwinp.GetScreenLayout());
                // Each exact layout match calls its own window builder. For example,
                // PhoneLandscape calls AddMainWinWindowToCollectionIPhoneLandscape, which places
                // the window at Y 55 with height 425.
                if (mwinp.GetScreenLayout() == Engine.Program.Layout.Desktop)
                {
                    AddMainWinWindowToCollectionNormal(c);
                    addEmpty = true;
                }
                if (mwinp.GetScreenLayout() == Engine.Program.Layout.PhonePortrait)
                {
                    AddMainWinWindowToCollectionIPhonePortrait(c);
                    addEmpty = true;
                }
                if (mwinp.GetScreenLayout() == Engine.Program.Layout.PhoneLandscape)
                {
                    AddMainWinWindowToCollectionIPhoneLandscape(c);
                    addEmpty = true;
                }
                if (mwinp.GetScreenLayout() == Engine.Program.Layout.TabletPortrait)
                {
                    AddMainWinWindowToCollectionIPadPortrait(c);
                    addEmpty = true;
                }
                if (mwinp.GetScreenLayout() == Engine.Program.Layout.TabletLandscape)
                {
                    AddMainWinWindowToCollectionIPadLandscape(c);
                    addEmpty = true;
                }
                if (!addEmpty &&
                        mwinp.GetScreenLayout() == Engine.Program.Layout.TabletPortrait)
                {
                    // Phone portrait better for iPad Portrait
                    AddMainWinWindowToCollectionIPhonePortrait(c);
                    addEmpty = true;
                }
                if (!addEmpty &&
                        mwinp.GetScreenLayout() == Engine.Program.Layout.TabletLandscape)
                {
                    // Phone landscape better for iPad landscape
                    AddMainWinWindowToCollectionIPhoneLandscape(c);
                    addEmpty = true;
                }
                // Any layout not matched above gets the desktop window and buttons.
                if (!addEmpty)
                {
                    AddMainWinWindowToCollectionNormal(c);
                    addEmpty = true;
                }
            }
            else
            {
                Engine.Log.Error("Could not create collection 'Log'");
                return null;
            }

            // Stored only after the window step, whatever that step returned.
            _collection = c;
            return c;
        }


        /// <summary>
        /// Adds the buttons for a given layout to an existing window, without creating a window or
        /// setting a controller. The layout comes from the argument, not from the MWin. It returns
        /// false only for a null window and otherwise true; a failed button is left to the
        /// builder's own error log, because the builder's result is not checked here.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(
            Engine.Program.Layout layout,
            Engine.GUI.Window w)
        {
            if (w == null)
            {
                Engine.Log.ErrorDoesNotExist(null);
                return false;
            }
            // Uses the same layout-to-builder matching as AddCollectionToDesktop. Desktop maps to
            // the Normal builder, and any other layout falls to the default at the end.
            bool added = false;
            if (layout == Engine.Program.Layout.Desktop)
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
            if (!added &&
                    layout == Engine.Program.Layout.TabletPortrait)
            {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                added = true;
            }
            if (!added &&
                    layout == Engine.Program.Layout.TabletLandscape)
            {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                added = true;
            }
            // Covers layouts with no builder of their own by using the desktop button set.
            if (!added) // Default
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                added = true;
            }
            // Reaching this point means a builder ran, so the value is true.
            return added;
        }


        /// <summary>
        /// Builds the desktop window: 640 wide, placed at Y 30 with height 450, so its bottom edge
        /// is at 30 + 450 = 480. It has a title bar and a hide button labelled "Back", but no extra
        /// button and no moving. It returns the window, or null if AddWindow fails. If buttons are
        /// missing, the error is logged and the window is still returned.
        /// </summary>
        public Engine.GUI.Window AddMainWinWindowToCollectionNormal(
            Engine.GUI.Collection c)
        {
            // Cleared first so that a failed AddWindow leaves the field null, not pointing at a
            // window from an earlier build.
            _mainWinWindow = null;
            // The literal title and "Back" strings come with language tokens, Logs_Title and
            // Common_ButtonGoBack. Each of the five window builders uses the same ids, strings and
            // tokens; only Y and H differ.
            Engine.GUI.Window.CreateInfo cInfo = new Engine.GUI.Window.CreateInfo {
                Type = Engine.GUI.Window.WindowType.Normal,
                X = 0.0f,
                Y = 30.0f,
                W = 640.0f,
                H = 450.0f,
                Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = false,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_NONE",
                TitleFontId = "Main",
                TitleStr = "Log Entries",
                HideButtonStr = "Back",
                ExtraButtonStr = null,
                TitleLangToken = "Logs_Title",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = null
            };
            // Fixes the collection's layout to Desktop even when this builder is called directly
            // or as a fallback for another layout.
            c.SetScreenLayout(Engine.Program.Layout.Desktop);
            // The window is always named "MainWin". Each builder uses this name, so whichever one
            // is called last decides what _mainWinWindow holds.
            _mainWinWindow = c.AddWindow("MainWin", cInfo);
            if (_mainWinWindow == null)
            {
                Engine.Log.Error("Could not add window");
                return null;
            }
            // Title text is white at 0.7 alpha. All four push buttons and the panel use the same
            // colour.
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            // No extra size is added. The buttons must fit inside the 640 by 450 area themselves.
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            // A failed button is only logged. The window still gets its controller and is
            // returned.
            if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
            {
                Engine.Log.Error("Could not add buttons to window");
            }
            // Makes this controller the handler for the window. In the button callback here, that
            // means every press returns false.
            _mainWinWindow.SetController(this);
            return _mainWinWindow;
        }


        /// <summary>
        /// Adds the desktop widgets to the window's first group: a log panel and four push buttons
        /// in one row. It returns false if the window is null or if any widget could not be added,
        /// but keeps every widget that was added.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Engine.GUI.Window w)
        {
            // All five fields are reset before the null check, so even a null window leaves them
            // null, not holding buttons from an earlier window.
            _mainWinCopySelButton = null;
            _mainWinLogPanel = null;
            _mainWinCopyAllButton = null;
            _mainWinHelpButton = null;
            _mainWinClearButton = null;
            if (w == null)
            {
                Engine.Log.Error("No window");
                return false;
            }
            // Becomes false if any of the five adds fails. Each add is still tried, so one failure
            // does not stop the others.
            bool addedAll = true;

            // This button row is at y 405 with height 35, so it ends at 440, inside the window
            // height of 450. CopySel spans x 20 to 210 (20 + 190).
            _mainWinCopySelButton = w.GetFirstGroup().AddButton(
                "CopySel",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "Copy selected line(s)",
                20.0f,
                405.0f,
                190.0f, 35.0f);
            if (_mainWinCopySelButton != null)
            {
                _mainWinCopySelButton.SetFont("Main");
                _mainWinCopySelButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCopySelButton.SetTextScale(1.0f, 1.0f);
                _mainWinCopySelButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinCopySelButton.SetTextLanguageToken("Logs_CopySel");
            }
            else
            {
                addedAll = false;
            }

            // The panel spans x 10 to 630 and y 5 to 395, leaving a 10 gap on each side and 10
            // above the button row at 405. Its text is a single space, and it uses left alignment
            // with a 0.9 text scale so it holds more text than the 1.0 buttons.
            _mainWinLogPanel = w.GetFirstGroup().AddButton(
                "Log",
                Engine.GUI.Button.ButtonType.Panel,
                "MWIN_TEXBUT_DEFAULT",
                " ",
                10.0f,
                5.0f,
                620.0f, 390.0f);
            if (_mainWinLogPanel != null)
            {
                _mainWinLogPanel.SetFont("Main");
                _mainWinLogPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLogPanel.SetTextScale(0.9f, 0.9f);
                _mainWinLogPanel.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
            {
                addedAll = false;
            }

            // CopyAll spans x 225 to 360, 15 to the right of CopySel's end at 210.
            _mainWinCopyAllButton = w.GetFirstGroup().AddButton(
                "CopyAll",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "Copy all lines",
                225.0f,
                405.0f,
                135.0f, 35.0f);
            if (_mainWinCopyAllButton != null)
            {
                _mainWinCopyAllButton.SetFont("Main");
                _mainWinCopyAllButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCopyAllButton.SetTextScale(1.0f, 1.0f);
                _mainWinCopyAllButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinCopyAllButton.SetTextLanguageToken("Logs_CopyAll");
            }
            else
            {
                addedAll = false;
            }

            // Help spans x 375 to 405. No language token is set for it in any layout, unlike the
            // other three push buttons.
            _mainWinHelpButton = w.GetFirstGroup().AddButton(
                "Help",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "?",
                375.0f,
                405.0f,
                30.0f, 35.0f);
            if (_mainWinHelpButton != null)
            {
                _mainWinHelpButton.SetFont("Main");
                _mainWinHelpButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinHelpButton.SetTextScale(1.0f, 1.0f);
                _mainWinHelpButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
            {
                addedAll = false;
            }

            // Clear spans x 560 to 620, which puts its right edge 10 inside the panel's right edge
            // at 630.
            _mainWinClearButton = w.GetFirstGroup().AddButton(
                "Clear",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "Clear",
                560.0f,
                405.0f,
                60.0f, 35.0f);
            if (_mainWinClearButton != null)
            {
                _mainWinClearButton.SetFont("Main");
                _mainWinClearButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinClearButton.SetTextScale(1.0f, 1.0f);
                _mainWinClearButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinClearButton.SetTextLanguageToken("Logs_Clear");
            }
            else
            {
                addedAll = false;
            }

            // One summary error is logged here, on top of whatever the engine logged for each
            // failed add.
            if (!addedAll)
            {
                Engine.Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }


        /// <summary>
        /// Builds the phone portrait window. It is placed lower than the desktop one, at Y 50, and
        /// is shorter, with height 430, so it still ends at 50 + 430 = 480. The result and failure
        /// handling are the same as in the desktop builder.
        /// </summary>
        public Engine.GUI.Window AddMainWinWindowToCollectionIPhonePortrait(
                Engine.GUI.Collection c)
        {
            _mainWinWindow = null;
            // Only Y and H differ from the desktop window settings.
            Engine.GUI.Window.CreateInfo cInfo = new Engine.GUI.Window.CreateInfo {
                Type = Engine.GUI.Window.WindowType.Normal,
                X = 0.0f,
                Y = 50.0f,
                W = 640.0f,
                H = 430.0f,
                Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = false,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_NONE",
                TitleFontId = "Main",
                TitleStr = "Log Entries",
                HideButtonStr = "Back",
                ExtraButtonStr = null,
                TitleLangToken = "Logs_Title",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = null
            };
            // Fixes the collection's layout to PhonePortrait.
            c.SetScreenLayout(Engine.Program.Layout.PhonePortrait);
            _mainWinWindow = c.AddWindow("MainWin", cInfo);
            if (_mainWinWindow == null)
            {
                Engine.Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
            {
                Engine.Log.Error("Could not add buttons to window");
            }
            _mainWinWindow.SetController(this);
            return _mainWinWindow;
        }


        /// <summary>
        /// Adds the phone portrait widgets. The buttons are taller (45) and wider, and the panel is
        /// shorter to make room for them. The reset, failure and return rules are the same as in
        /// the desktop builder.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Engine.GUI.Window w)
        {
            _mainWinCopySelButton = null;
            _mainWinLogPanel = null;
            _mainWinCopyAllButton = null;
            _mainWinHelpButton = null;
            _mainWinClearButton = null;
            if (w == null)
            {
                Engine.Log.Error("No window");
                return false;
            }
            bool addedAll = true;

            // The button row is at y 380 with height 45, ending at 425, inside the window height
            // of 430. CopySel spans x 5 to 250 and is labelled "Copy Selected".
            _mainWinCopySelButton = w.GetFirstGroup().AddButton(
                "CopySel",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "Copy Selected",
                5.0f,
                380.0f,
                245.0f, 45.0f);
            if (_mainWinCopySelButton != null)
            {
                // UseStandardHeight(true) is set on every push button in this layout and in both
                // tablet layouts. The desktop and phone landscape builders do not set it.
                _mainWinCopySelButton.UseStandardHeight(true);
                _mainWinCopySelButton.SetFont("Main");
                _mainWinCopySelButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCopySelButton.SetTextScale(1.0f, 1.0f);
                _mainWinCopySelButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinCopySelButton.SetTextLanguageToken("Log_CopySel");
            }
            else
            {
                addedAll = false;
            }

            // The panel ends at y 5 + 365 = 370, which leaves 10 above the button row at 380.
            _mainWinLogPanel = w.GetFirstGroup().AddButton(
                "Log",
                Engine.GUI.Button.ButtonType.Panel,
                "MWIN_TEXBUT_DEFAULT",
                " ",
                10.0f,
                5.0f,
                620.0f, 365.0f);
            if (_mainWinLogPanel != null)
            {
                _mainWinLogPanel.SetFont("Main");
                _mainWinLogPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                // The text is scaled 0.75 horizontally and 0.9 vertically. All four non-desktop
                // layouts use this scale; the desktop uses 0.9 for both.
                _mainWinLogPanel.SetTextScale(0.75f, 0.9f);
                _mainWinLogPanel.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
            {
                addedAll = false;
            }

            // CopyAll spans x 260 to 420.
            _mainWinCopyAllButton = w.GetFirstGroup().AddButton(
                "CopyAll",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "Copy All",
                260.0f,
                380.0f,
                160.0f, 45.0f);
            if (_mainWinCopyAllButton != null)
            {
                _mainWinCopyAllButton.UseStandardHeight(true);
                _mainWinCopyAllButton.SetFont("Main");
                _mainWinCopyAllButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCopyAllButton.SetTextScale(1.0f, 1.0f);
                _mainWinCopyAllButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinCopyAllButton.SetTextLanguageToken("Log_CopyAll");
            }
            else
            {
                addedAll = false;
            }

            // Help spans x 430 to 505, the widest help button of the five layouts.
            _mainWinHelpButton = w.GetFirstGroup().AddButton(
                "Help",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "?",
                430.0f,
                380.0f,
                75.0f, 45.0f);
            if (_mainWinHelpButton != null)
            {
                _mainWinHelpButton.UseStandardHeight(true);
                _mainWinHelpButton.SetFont("Main");
                _mainWinHelpButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinHelpButton.SetTextScale(1.0f, 1.0f);
                _mainWinHelpButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
            {
                addedAll = false;
            }

            // Clear spans x 520 to 635, which ends 5 short of the window's 640 width.
            _mainWinClearButton = w.GetFirstGroup().AddButton(
                "Clear",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "Clear",
                520.0f,
                380.0f,
                115.0f, 45.0f);
            if (_mainWinClearButton != null)
            {
                _mainWinClearButton.UseStandardHeight(true);
                _mainWinClearButton.SetFont("Main");
                _mainWinClearButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinClearButton.SetTextScale(1.0f, 1.0f);
                _mainWinClearButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinClearButton.SetTextLanguageToken("Logs_Clear");
            }
            else
            {
                addedAll = false;
            }

            if (!addedAll)
            {
                Engine.Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }


        /// <summary>
        /// Builds the phone landscape window at Y 55 with height 425, ending at 480 like the
        /// desktop and phone portrait windows. Otherwise it follows the desktop builder.
        /// </summary>
        public Engine.GUI.Window AddMainWinWindowToCollectionIPhoneLandscape(
                Engine.GUI.Collection c)
        {
            _mainWinWindow = null;
            // Only Y and H differ from the other window builders.
            Engine.GUI.Window.CreateInfo cInfo = new Engine.GUI.Window.CreateInfo {
                Type = Engine.GUI.Window.WindowType.Normal,
                X = 0.0f,
                Y = 55.0f,
                W = 640.0f,
                H = 425.0f,
                Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = false,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_NONE",
                TitleFontId = "Main",
                TitleStr = "Log Entries",
                HideButtonStr = "Back",
                ExtraButtonStr = null,
                TitleLangToken = "Logs_Title",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = null
            };
            // Fixes the collection's layout to PhoneLandscape.
            c.SetScreenLayout(Engine.Program.Layout.PhoneLandscape);
            _mainWinWindow = c.AddWindow("MainWin", cInfo);
            if (_mainWinWindow == null)
            {
                Engine.Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
            {
                Engine.Log.Error("Could not add buttons to window");
            }
            _mainWinWindow.SetController(this);
            return _mainWinWindow;
        }


        /// <summary>
        /// Adds the phone landscape widgets. The buttons are 45 tall but do not have
        /// UseStandardHeight set. The reset, failure and return rules are the same as in the
        /// desktop builder.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Engine.GUI.Window w)
        {
            _mainWinCopySelButton = null;
            _mainWinLogPanel = null;
            _mainWinCopyAllButton = null;
            _mainWinHelpButton = null;
            _mainWinClearButton = null;
            if (w == null)
            {
                Engine.Log.Error("No window");
                return false;
            }
            bool addedAll = true;

            // The button row is at y 370 with height 45, ending at 415, inside the window height
            // of 425. CopySel spans x 15 to 210.
            _mainWinCopySelButton = w.GetFirstGroup().AddButton(
                "CopySel",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "Copy Selected",
                15.0f,
                370.0f,
                195.0f, 45.0f);
            if (_mainWinCopySelButton != null)
            {
                _mainWinCopySelButton.SetFont("Main");
                _mainWinCopySelButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCopySelButton.SetTextScale(1.0f, 1.0f);
                _mainWinCopySelButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinCopySelButton.SetTextLanguageToken("Log_CopySel");
            }
            else
            {
                addedAll = false;
            }

            // The panel ends at y 5 + 355 = 360, which leaves 10 above the button row.
            _mainWinLogPanel = w.GetFirstGroup().AddButton(
                "Log",
                Engine.GUI.Button.ButtonType.Panel,
                "MWIN_TEXBUT_DEFAULT",
                " ",
                10.0f,
                5.0f,
                620.0f, 355.0f);
            if (_mainWinLogPanel != null)
            {
                _mainWinLogPanel.SetFont("Main");
                _mainWinLogPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLogPanel.SetTextScale(0.75f, 0.9f);
                _mainWinLogPanel.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
            {
                addedAll = false;
            }

            // CopyAll spans x 220 to 380.
            _mainWinCopyAllButton = w.GetFirstGroup().AddButton(
                "CopyAll",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "Copy All",
                220.0f,
                370.0f,
                160.0f, 45.0f);
            if (_mainWinCopyAllButton != null)
            {
                _mainWinCopyAllButton.SetFont("Main");
                _mainWinCopyAllButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCopyAllButton.SetTextScale(1.0f, 1.0f);
                _mainWinCopyAllButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinCopyAllButton.SetTextLanguageToken("Log_CopyAll");
            }
            else
            {
                addedAll = false;
            }

            // Help spans x 390 to 445.
            _mainWinHelpButton = w.GetFirstGroup().AddButton(
                "Help",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "?",
                390.0f,
                370.0f,
                55.0f, 45.0f);
            if (_mainWinHelpButton != null)
            {
                _mainWinHelpButton.SetFont("Main");
                _mainWinHelpButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinHelpButton.SetTextScale(1.0f, 1.0f);
                _mainWinHelpButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
            {
                addedAll = false;
            }

            // Clear spans x 520 to 625.
            _mainWinClearButton = w.GetFirstGroup().AddButton(
                "Clear",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "Clear",
                520.0f,
                370.0f,
                105.0f, 45.0f);
            if (_mainWinClearButton != null)
            {
                _mainWinClearButton.SetFont("Main");
                _mainWinClearButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinClearButton.SetTextScale(1.0f, 1.0f);
                _mainWinClearButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinClearButton.SetTextLanguageToken("Logs_Clear");
            }
            else
            {
                addedAll = false;
            }

            if (!addedAll)
            {
                Engine.Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }


        /// <summary>
        /// Builds the tablet portrait window at Y 35 with height 450, so it ends at 35 + 450 = 485,
        /// which is 5 lower than the desktop and phone windows. Otherwise it follows the desktop
        /// builder.
        /// </summary>
        public Engine.GUI.Window AddMainWinWindowToCollectionIPadPortrait(
            Engine.GUI.Collection c)
        {
            _mainWinWindow = null;
            // Only Y and H differ from the other window builders.
            Engine.GUI.Window.CreateInfo cInfo = new Engine.GUI.Window.CreateInfo {
                Type = Engine.GUI.Window.WindowType.Normal,
                X = 0.0f,
                Y = 35.0f,
                W = 640.0f,
                H = 450.0f,
                Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = false,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_NONE",
                TitleFontId = "Main",
                TitleStr = "Log Entries",
                HideButtonStr = "Back",
                ExtraButtonStr = null,
                TitleLangToken = "Logs_Title",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = null
            };
            // Fixes the collection's layout to TabletPortrait.
            c.SetScreenLayout(Engine.Program.Layout.TabletPortrait);
            _mainWinWindow = c.AddWindow("MainWin", cInfo);
            if (_mainWinWindow == null)
            {
                Engine.Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
            {
                Engine.Log.Error("Could not add buttons to window");
            }
            _mainWinWindow.SetController(this);
            return _mainWinWindow;
        }


        /// <summary>
        /// Adds the tablet portrait widgets. This layout has the tallest panel (400) and the
        /// shortest buttons (30), with UseStandardHeight set on each push button. The reset,
        /// failure and return rules are the same as in the desktop builder.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadPortrait(Engine.GUI.Window w)
        {
            _mainWinCopySelButton = null;
            _mainWinLogPanel = null;
            _mainWinCopyAllButton = null;
            _mainWinHelpButton = null;
            _mainWinClearButton = null;
            if (w == null)
            {
                Engine.Log.Error("No window");
                return false;
            }
            bool addedAll = true;

            // The button row is at y 410 with height 30, ending at 440, inside the window height
            // of 450. CopySel spans x 10 to 230.
            _mainWinCopySelButton = w.GetFirstGroup().AddButton(
                "CopySel",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "Copy Selected",
                10.0f,
                410.0f,
                220.0f, 30.0f);
            if (_mainWinCopySelButton != null)
            {
                _mainWinCopySelButton.UseStandardHeight(true);
                _mainWinCopySelButton.SetFont("Main");
                _mainWinCopySelButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCopySelButton.SetTextScale(1.0f, 1.0f);
                _mainWinCopySelButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinCopySelButton.SetTextLanguageToken("Log_CopySel");
            }
            else
            {
                addedAll = false;
            }

            // The panel ends at y 5 + 400 = 405, which leaves 5 above the button row at 410.
            _mainWinLogPanel = w.GetFirstGroup().AddButton(
                "Log",
                Engine.GUI.Button.ButtonType.Panel,
                "MWIN_TEXBUT_DEFAULT",
                " ",
                10.0f,
                5.0f,
                620.0f, 400.0f);
            if (_mainWinLogPanel != null)
            {
                _mainWinLogPanel.SetFont("Main");
                _mainWinLogPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLogPanel.SetTextScale(0.75f, 0.9f);
                _mainWinLogPanel.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
            {
                addedAll = false;
            }

            // CopyAll spans x 240 to 405.
            _mainWinCopyAllButton = w.GetFirstGroup().AddButton(
                "CopyAll",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "Copy All",
                240.0f,
                410.0f,
                165.0f, 30.0f);
            if (_mainWinCopyAllButton != null)
            {
                _mainWinCopyAllButton.UseStandardHeight(true);
                _mainWinCopyAllButton.SetFont("Main");
                _mainWinCopyAllButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCopyAllButton.SetTextScale(1.0f, 1.0f);
                _mainWinCopyAllButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinCopyAllButton.SetTextLanguageToken("Log_CopyAll");
            }
            else
            {
                addedAll = false;
            }

            // Help spans x 415 to 460.
            _mainWinHelpButton = w.GetFirstGroup().AddButton(
                "Help",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "?",
                415.0f,
                410.0f,
                45.0f, 30.0f);
            if (_mainWinHelpButton != null)
            {
                _mainWinHelpButton.UseStandardHeight(true);
                _mainWinHelpButton.SetFont("Main");
                _mainWinHelpButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinHelpButton.SetTextScale(1.0f, 1.0f);
                _mainWinHelpButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
            {
                addedAll = false;
            }

            // Clear spans x 520 to 630, so its right edge matches the panel's right edge at 630.
            _mainWinClearButton = w.GetFirstGroup().AddButton(
                "Clear",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "Clear",
                520.0f,
                410.0f,
                110.0f, 30.0f);
            if (_mainWinClearButton != null)
            {
                _mainWinClearButton.UseStandardHeight(true);
                _mainWinClearButton.SetFont("Main");
                _mainWinClearButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinClearButton.SetTextScale(1.0f, 1.0f);
                _mainWinClearButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinClearButton.SetTextLanguageToken("Logs_Clear");
            }
            else
            {
                addedAll = false;
            }

            if (!addedAll)
            {
                Engine.Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }


        /// <summary>
        /// Builds the tablet landscape window at Y 40 with height 445, ending at 485 like the
        /// tablet portrait window. Otherwise it follows the desktop builder.
        /// </summary>
        public Engine.GUI.Window AddMainWinWindowToCollectionIPadLandscape(
                Engine.GUI.Collection c)
        {
            _mainWinWindow = null;
            // Only Y and H differ from the other window builders.
            Engine.GUI.Window.CreateInfo cInfo = new Engine.GUI.Window.CreateInfo {
                Type = Engine.GUI.Window.WindowType.Normal,
                X = 0.0f,
                Y = 40.0f,
                W = 640.0f,
                H = 445.0f,
                Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = false,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_NONE",
                TitleFontId = "Main",
                TitleStr = "Log Entries",
                HideButtonStr = "Back",
                ExtraButtonStr = null,
                TitleLangToken = "Logs_Title",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = null
            };
            // Fixes the collection's layout to TabletLandscape.
            c.SetScreenLayout(Engine.Program.Layout.TabletLandscape);
            _mainWinWindow = c.AddWindow("MainWin", cInfo);
            if (_mainWinWindow == null)
            {
                Engine.Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
            {
                Engine.Log.Error("Could not add buttons to window");
            }
            _mainWinWindow.SetController(this);
            return _mainWinWindow;
        }


        /// <summary>
        /// Adds the tablet landscape widgets. The buttons are 35 tall with UseStandardHeight set.
        /// The reset, failure and return rules are the same as in the desktop builder.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadLandscape(Engine.GUI.Window w)
        {
            _mainWinCopySelButton = null;
            _mainWinLogPanel = null;
            _mainWinCopyAllButton = null;
            _mainWinHelpButton = null;
            _mainWinClearButton = null;
            if (w == null)
            {
                Engine.Log.Error("No window");
                return false;
            }
            bool addedAll = true;

            // The button row is at y 400 with height 35, ending at 435, inside the window height
            // of 445. CopySel spans x 15 to 205.
            _mainWinCopySelButton = w.GetFirstGroup().AddButton(
                "CopySel",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "Copy Selected",
                15.0f,
                400.0f,
                190.0f, 35.0f);
            if (_mainWinCopySelButton != null)
            {
                _mainWinCopySelButton.UseStandardHeight(true);
                _mainWinCopySelButton.SetFont("Main");
                _mainWinCopySelButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCopySelButton.SetTextScale(1.0f, 1.0f);
                _mainWinCopySelButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinCopySelButton.SetTextLanguageToken("Log_CopySel");
            }
            else
            {
                addedAll = false;
            }

            // The panel ends at y 5 + 390 = 395, which leaves 5 above the button row at 400.
            _mainWinLogPanel = w.GetFirstGroup().AddButton(
                "Log",
                Engine.GUI.Button.ButtonType.Panel,
                "MWIN_TEXBUT_DEFAULT",
                " ",
                10.0f,
                5.0f,
                620.0f, 390.0f);
            if (_mainWinLogPanel != null)
            {
                _mainWinLogPanel.SetFont("Main");
                _mainWinLogPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLogPanel.SetTextScale(0.75f, 0.9f);
                _mainWinLogPanel.SetTextAlign(Engine.Font.TextAlign.Left);
            }
            else
            {
                addedAll = false;
            }

            // CopyAll spans x 220 to 355.
            _mainWinCopyAllButton = w.GetFirstGroup().AddButton(
                "CopyAll",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "Copy All",
                220.0f,
                400.0f,
                135.0f, 35.0f);
            if (_mainWinCopyAllButton != null)
            {
                _mainWinCopyAllButton.UseStandardHeight(true);
                _mainWinCopyAllButton.SetFont("Main");
                _mainWinCopyAllButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCopyAllButton.SetTextScale(1.0f, 1.0f);
                _mainWinCopyAllButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinCopyAllButton.SetTextLanguageToken("Log_CopyAll");
            }
            else
            {
                addedAll = false;
            }

            // Help spans x 370 to 415.
            _mainWinHelpButton = w.GetFirstGroup().AddButton(
                "Help",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "?",
                370.0f,
                400.0f,
                45.0f, 35.0f);
            if (_mainWinHelpButton != null)
            {
                _mainWinHelpButton.UseStandardHeight(true);
                _mainWinHelpButton.SetFont("Main");
                _mainWinHelpButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinHelpButton.SetTextScale(1.0f, 1.0f);
                _mainWinHelpButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
            {
                addedAll = false;
            }

            // Clear spans x 540 to 625, the narrowest Clear button of the five layouts.
            _mainWinClearButton = w.GetFirstGroup().AddButton(
                "Clear",
                Engine.GUI.Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "Clear",
                540.0f,
                400.0f,
                85.0f, 35.0f);
            if (_mainWinClearButton != null)
            {
                _mainWinClearButton.UseStandardHeight(true);
                _mainWinClearButton.SetFont("Main");
                _mainWinClearButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinClearButton.SetTextScale(1.0f, 1.0f);
                _mainWinClearButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinClearButton.SetTextLanguageToken("Logs_Clear");
            }
            else
            {
                addedAll = false;
            }

            if (!addedAll)
            {
                Engine.Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }


        /// <summary>
        /// Forgets every widget this controller built: the collection, the window and all five
        /// buttons. It only clears the fields and does not remove anything from the desktop.
        /// _program and _mwin are left as they are, so the controller can build again without
        /// calling SetScreensVar.
        /// </summary>
        public override void RemoveVars()
        {
            // Clearing _collection too means a later read cannot reach a collection whose window
            // and buttons are no longer tracked.
            _collection = null;
            _mainWinWindow = null;
            _mainWinCopySelButton = null;
            _mainWinLogPanel = null;
            _mainWinCopyAllButton = null;
            _mainWinHelpButton = null;
            _mainWinClearButton = null;
        }


    }
}

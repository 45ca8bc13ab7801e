/*
 * Builds the screen for browsing and buying downloadable content. It creates a non-movable,
 * 640-wide window named "MainWin" inside a desktop collection named "Dlc", laid out for one of
 * five screen layouts. CreateCollection passes the MWin's desktop to AddCollectionToDesktop, which
 * creates the collection and picks one window builder by layout. Each window builder fills a
 * Window.CreateInfo, adds the window, calls its matching control builder and attaches this
 * controller. All builders share and overwrite the same eleven window and control fields, so only
 * the most recently built layout can be reached through them. RemoveVars clears those fields, and
 * both constructors call it before anything is built.
 */
using Engine;
using Engine.GUI;
using Microsoft.Xna.Framework;
using System;

namespace Solitaire.GUI
{
    /// <summary>
    /// Keeps references to every control it creates so later code can reach them by field. Apart
    /// from registering itself with Screens, it only builds windows and controls: its frame
    /// callbacks and button callback do nothing.
    /// </summary>
    public class DlcCollectionController : CollectionController
    {
        //DEFINE VARIABLES
        public Program _program;

        //SOLITAIRE VARIABLES
        public Collection _collection;
        /// <summary>
        /// Holds the window from whichever window builder ran last. Each builder sets it to null
        /// first, so it stays null if AddWindow fails.
        /// </summary>
        public Window _mainWinWindow;
        /// <summary>
        /// This and the nine control fields below are set to null at the start of every control
        /// builder and then reassigned as each control is created. A control that fails to be
        /// created leaves its field null while the others are still built.
        /// </summary>
        public Button _mainWinPicTitleText;
        /// <summary>
        /// A script button created with AddScriptButton rather than AddButton. It fills the wide
        /// text band under the heading row in four layouts; in tablet landscape it forms the whole
        /// left column instead.
        /// </summary>
        public ScriptButton _mainWinDetailsScript;
        /// <summary>
        /// Created with the literal caption "Purchase!" and also given the language token
        /// Upgrades_PurchaseButton. Its place varies most between layouts, from the top-right
        /// corner to a centred button along the bottom.
        /// </summary>
        public Button _mainWinBuyButton;
        /// <summary>
        /// Uses the Back3 texture with empty text. In every layout the Pic control lies on or just
        /// inside this rectangle.
        /// </summary>
        public Button _mainWinPicFrameText;
        /// <summary>
        /// The Dlc arrows sit at or just beyond the two ends of the PicTitle heading in every
        /// layout.
        /// </summary>
        public Button _mainWinPrevDlcButton;
        public Button _mainWinNextDlcButton;
        /// <summary>
        /// Uses the HorzLine texture with empty text and is created after PicFrame in every layout.
        /// </summary>
        public Button _mainWinPicText;
        /// <summary>
        /// The picture arrows sit to the left and right of the picture area, except in tablet
        /// landscape, where they sit below it.
        /// </summary>
        public Button _mainWinPrevPicButton;
        public Button _mainWinNextPicButton;
        /// <summary>
        /// Created with a literal "Enter Code" caption and also given the language token
        /// Upgrades_EnterCode.
        /// </summary>
        public Button _mainWinEnterCodeButton;

        //CONSTRUCTORS
        public DlcCollectionController(MWin mwin, Screens screens) : base(mwin, screens) { _program = null; RemoveVars(); if (screens != null) { SetScreensVar(screens); } if (_mwin != null) { _program = _mwin._program; } }
        /// <summary>
        /// Follows the same sequence as the other constructor, but takes no MWin argument. With
        /// null screens, nothing in this class sets _mwin, so _program stays null unless _mwin is
        /// already set.
        /// </summary>
        public DlcCollectionController(Screens screens) : base(screens) { _program = null; RemoveVars(); if (screens != null) { SetScreensVar(screens); } if (_mwin != null) { _program = _mwin._program; } }

        //METHODS
        public void SetScreensVar(Screens screens)
        {
            // Precondition: screens and its MWin must both be present, because the next line reads
            // _program through the MWin.
            Log.Assert(screens != null && screens.GetMWin() != null, "");
            // _mwin is read from screens before _program is read from _mwin, so after this call
            // both fields come from the Screens just given.
            SetScreens(screens); _mwin = screens.GetMWin(); _program = _mwin._program;
        }

        /// <summary>
        /// Binds this controller to screens first, so _mwin and _program are set before the
        /// controller is registered under screenId. The return value is whatever AddScreen reports.
        /// </summary>
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            Log.Assert(screens != null, ""); SetScreensVar(screens); return screens.AddScreen(screenId, this);
        }

        //CALLBACKS
        public override void StartingCB(Object extraData) { }
        /// <summary>
        /// The starting, tick and render callbacks are all empty, so nothing in this class runs per
        /// frame or at screen start.
        /// </summary>
        public override void TickCB() { }
        public override void RenderCB(RenderStage renderStage) { }
        /// <summary>
        /// Returns false for every button and never reads b or ci. Presses on Buy, EnterCode and
        /// the arrows are therefore not acted on in this method.
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci) { return false; }

        //CREATE COLLECTION
        public override bool CreateCollection(MWin mwinp)
        {
            // A null MWin is logged and reported as failure before any desktop or collection is
            // touched.
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return false;
            }

            // Passes the MWin's own desktop. If that is null, AddCollectionToDesktop asks the MWin
            // again and logs and returns null if it is still missing.
            if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
            {
                return false;
            }

            // True means the "Dlc" collection exists and _collection refers to it. It does not
            // show that the window or its controls were built, since those results are not passed
            // back here.
            return true;
        }

        //ADD COLLECTION
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            // Cleared first so every early return leaves _collection null; it is assigned only on
            // the success path at the end.
            _collection = null;
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return null;
            }

            Desktop d;
            // An explicit desktop is used when given; a null one falls back to the MWin's default
            // desktop.
            if (desktop != null)
            {
                d = desktop;
            }
            else
            {
                d = mwinp.GetDesktop();
                if (d == null)
                {
                    Log.Error("Could not get default desktop");
                    return null;
                }
            }


            //ADD COLLECTION TO DESKTOP
            Collection c = d.AddCollection("Dlc");
            if (c != null)
            {
                // done records that a layout builder has run, which keeps the final Normal
                // fallback from adding a second "MainWin" window.
                bool done = false;

                // The collection first takes the MWin's layout, then each window builder below
                // overwrites it with its own value. The Normal builder writes
                // Program.Layout.Desktop, so the value left on the collection always comes from
                // the builder.
                c.SetScreenLayout(mwinp.GetScreenLayout());

                // Each check compares the MWin's current layout with one value. For example, a
                // TabletPortrait layout skips the first two checks, reaches the iPad portrait
                // builder and sets done.
                if (mwinp.GetScreenLayout() == Program.Layout.Normal)
                {
                    //CALCULATE POSITION
                    AddMainWinWindowToCollectionNormal(c);
                    // The returned window is not checked. A failed AddWindow is logged inside the
                    // builder, and this method still returns the collection.
                    done = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.PhonePortrait)
                {
                    //CALCULATE POSITION
                    AddMainWinWindowToCollectionIPhonePortrait(c);
                    done = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape)
                {
                    //CALCULATE POSITION
                    AddMainWinWindowToCollectionIPhoneLandscape(c);
                    done = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
                {
                    //CALCULATE POSITION
                    AddMainWinWindowToCollectionIPadPortrait(c);
                    done = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
                {
                    //CALCULATE POSITION
                    AddMainWinWindowToCollectionIPadLandscape(c);
                    done = true;
                }

                //IF PORTRAIT BUT NOT HAS PORTRAIT LAYOUT USE THE STANDARD PHONE PORTRAIT
                if (!done && mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
                {
                    //CALCULATE POSITION
                    AddMainWinWindowToCollectionIPhonePortrait(c);
                    done = true;
                }
                //IF LANDSCAPE BUT NOT HAS LANDSCAPE LAYOUT USE THE STANDARD PHONE LANDSCAPE
                if (!done && mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
                {
                    //CALCULATE POSITION
                    AddMainWinWindowToCollectionIPhoneLandscape(c);
                    done = true;
                }
                // Any layout value that none of the checks above matched gets the Normal window.
                if (!done)
                {
                    //CALCULATE POSITION
                    AddMainWinWindowToCollectionNormal(c);
                    done = true;
                }
            }
            else
            {
                // Once a desktop is found, only a failed AddCollection makes this method return
                // null.
                Log.Error("Could not create collection 'Dlc'");
                return null;
            }

            // Reached only with a non-null collection, so _collection never points at a failed
            // attempt.
            _collection = c;
            return c;
        }

        /// <summary>
        /// Adds only the controls for the given layout to an existing window, using the same
        /// layout-to-builder mapping as AddCollectionToDesktop, with Normal as the fallback. The
        /// control builders' own results are not used, so any non-null window gives true even if
        /// some controls failed; each builder still logs its failure.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            // A null window is the only case that returns false.
            if (w == null)
            {
                Log.ErrorDoesNotExist();
                return false;
            }

            bool success = false;

            // Unlike the window builders, this method neither sets the collection's layout nor
            // attaches a controller; it only adds controls to w.
            if (layout == Program.Layout.Normal)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                success = true;
            }

            if (layout == Program.Layout.PhonePortrait)
            {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                success = true;
            }

            if (layout == Program.Layout.PhoneLandscape)
            {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                success = true;
            }

            if (layout == Program.Layout.TabletPortrait)
            {
                AddMainWinWindowButtonsToWindowIPadPortrait(w);
                success = true;
            }

            if (layout == Program.Layout.TabletLandscape)
            {
                AddMainWinWindowButtonsToWindowIPadLandscape(w);
                success = true;
            }

            //IF PORTRAIT BUT NOT HAS PORTRAIT LAYOUT USE THE STANDARD PHONE PORTRAIT
            if (!success && layout == Program.Layout.TabletPortrait)
            {
                //CALCULATE POSITION
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                success = true;
            }
            //IF LANDSCAPE BUT NOT HAS LANDSCAPE LAYOUT USE THE STANDARD PHONE LANDSCAPE
            if (!success && layout == Program.Layout.TabletLandscape)
            {
                //CALCULATE POSITION
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                success = true;
            }

            // Any layout not matched above gets the Normal controls.
            if (!success)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Builds the desktop-style window, 640 by 450 starting at Y 30, so it ends at Y 30 + 450 =
        /// 480. It has a Back hide button but no extra button, and uses the MWIN_TEXBUT_NONE
        /// background where the other four layouts use MWIN_TEXBUT_DEFAULT.
        /// </summary>
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            // Cleared first so a failed AddWindow leaves the field null rather than pointing at a
            // window from an earlier build.
            _mainWinWindow = null;

            // NotMoveable keeps the window fixed at its X and Y. The title and hide button get
            // literal English strings together with the language tokens Dlc_Title and
            // Common_ButtonGoBack.
            Window.CreateInfo ci = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0f,
                Y = 30f,
                W = 640f,
                H = 450f,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = false,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_NONE",
                TitleFontId = "Main",
                TitleStr = "Downloadable Content",
                HideButtonStr = "Back",
                ExtraButtonStr = null,
                TitleLangToken = "Dlc_Title",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = null
            };

            // Writes Program.Layout.Desktop, not Program.Layout.Normal, to the collection before
            // the window is added.
            c.SetScreenLayout(Program.Layout.Desktop);
            // Every window builder uses the same window name, "MainWin".
            _mainWinWindow = c.AddWindow("MainWin", ci);
            // When no window is returned, the failure is logged and null is returned, so no
            // controls are built and no controller is attached.
            if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }
            _mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0f, 0f);

            //ADD BUTTONS TO WINDOW 
            if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }


            //ADD CONTROLLER TO WINDOW 
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// Creates the ten controls in the window's first group at fixed coordinates sized for the
        /// 640 by 450 Normal window. All ten fields are cleared first, so a null window or a failed
        /// create leaves nulls instead of controls from another layout. A failed create only clears
        /// success, and the remaining controls are still attempted.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            _mainWinPicTitleText = null;
            _mainWinDetailsScript = null;
            _mainWinBuyButton = null;
            _mainWinPicFrameText = null;
            _mainWinPrevDlcButton = null;
            _mainWinNextDlcButton = null;
            _mainWinPicText = null;
            _mainWinPrevPicButton = null;
            _mainWinNextPicButton = null;
            _mainWinEnterCodeButton = null;

            //SET VARIABLE VALUES
            if (w == null)
            {
                // The fields have already been cleared at this point, so a null window leaves all
                // ten at null.
                Log.Error("No window");
                return false;
            }

            // Set to false by any control that comes back null and checked only once, after all
            // ten creates have been attempted.
            bool success = true;


            //CREATE BUTTONS
            //Pic Text
            _mainWinPicTitleText = w.GetFirstGroup().AddButton("PicTitle", Button.ButtonType.Text,
                "Back3", "Heading", 164.45f, 10f, 310.55f, 35f);
            // The heading spans X 164.45 to 475 (164.45 + 310.55). The Dlc arrows start and end on
            // that band: PrevDlc starts at 164.45 and NextDlc ends at 445 + 30 = 475.
            if (_mainWinPicTitleText != null)
            {
                _mainWinPicTitleText.SetFont("Main");
                _mainWinPicTitleText.SetTextColour(1f, 1f, 1f, 0.75f);
                // The heading is the only control in any layout whose text is scaled up, and it is
                // stretched more vertically (1.42) than horizontally (1.30).
                _mainWinPicTitleText.SetTextScale(1.30f, 1.42f);
                _mainWinPicTitleText.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Details
            _mainWinDetailsScript = w.GetFirstGroup().AddScriptButton("Details", "Black",
                80.25f, 61.12f, 479.38f, 108.74f);
            // Details spans X 80.25 to 559.63 and Y 61.12 to 169.86 (61.12 + 108.74). That places
            // it between the heading row, Y 10 to 45, and the picture frame, which starts at Y
            // 180.
            if (_mainWinDetailsScript != null)
            {
                _mainWinDetailsScript.SetFont("Main");
                _mainWinDetailsScript.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinDetailsScript.SetTextScale(1f, 1f);
                _mainWinDetailsScript.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Buy button
            _mainWinBuyButton = w.GetFirstGroup().AddButton("Buy", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "Purchase!", 485f, 10f, 70f, 35f);
            // Buy (X 485 to 555) and EnterCode (X 79.63 to 149.63) share the heading row's Y of 10
            // and height of 35, one on each side of the heading.
            if (_mainWinBuyButton != null)
            {
                _mainWinBuyButton.SetFont("Main");
                _mainWinBuyButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinBuyButton.SetTextScale(1f, 1f);
                _mainWinBuyButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinBuyButton.SetTextLanguageToken("Upgrades_PurchaseButton");
            }
            else { success = false; }

            //Pic Text
            _mainWinPicFrameText = w.GetFirstGroup().AddButton("PicFrame", Button.ButtonType.Text,
                "Back3", "", 104.75f, 180f, 430f, 265f);
            // The frame spans X 104.75 to 534.75 and Y 180 to 445, leaving 5 units below it inside
            // the 450-high window.
            if (_mainWinPicFrameText != null)
            {
                _mainWinPicFrameText.SetFont("Main");
                _mainWinPicFrameText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPicFrameText.SetTextScale(1f, 1f);
                _mainWinPicFrameText.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Previous Button
            _mainWinPrevDlcButton = w.GetFirstGroup().AddButton("PrevDlc", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "<", 164.45f, 10f, 35f, 35f);
            if (_mainWinPrevDlcButton != null)
            {
                _mainWinPrevDlcButton.SetFont("Main");
                _mainWinPrevDlcButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPrevDlcButton.SetTextScale(1f, 1f);
                _mainWinPrevDlcButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Next Button
            _mainWinNextDlcButton = w.GetFirstGroup().AddButton("NextDlc", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", ">", 445f, 10f, 30f, 35f);
            if (_mainWinNextDlcButton != null)
            {
                _mainWinNextDlcButton.SetFont("Main");
                _mainWinNextDlcButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinNextDlcButton.SetTextScale(1f, 1f);
                _mainWinNextDlcButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Pic Text
            _mainWinPicText = w.GetFirstGroup().AddButton("Pic", Button.ButtonType.Text,
                "HorzLine", "", 105.25f, 183f, 428f, 258f);
            // Pic spans X 105.25 to 533.25 and Y 183 to 441. It sits inside the frame: 0.5 units
            // in on the left, 1.5 on the right, 3 from the top and 4 from the bottom.
            if (_mainWinPicText != null)
            {
                _mainWinPicText.SetFont("Main");
                _mainWinPicText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPicText.SetTextScale(1f, 1f);
                _mainWinPicText.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Previous Button
            _mainWinPrevPicButton = w.GetFirstGroup().AddButton("PrevPic", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "<", 40f, 297f, 35f, 30f);
            // The picture arrows, at X 40 to 75 and 565 to 600 with Y 297, lie outside the frame
            // on its left and right.
            if (_mainWinPrevPicButton != null)
            {
                _mainWinPrevPicButton.SetFont("Main");
                _mainWinPrevPicButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPrevPicButton.SetTextScale(1f, 1f);
                _mainWinPrevPicButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Next Button
            _mainWinNextPicButton = w.GetFirstGroup().AddButton("NextPic", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", ">", 565f, 297f, 35f, 30f);
            if (_mainWinNextPicButton != null)
            {
                // Only the Normal layout calls SetFocusButtonForParentWindow, and only on NextPic;
                // no other layout builder marks a focus button.
                _mainWinNextPicButton.SetFocusButtonForParentWindow();
                _mainWinNextPicButton.SetFont("Main");
                _mainWinNextPicButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinNextPicButton.SetTextScale(1f, 1f);
                _mainWinNextPicButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Enter code Button
            _mainWinEnterCodeButton = w.GetFirstGroup().AddButton("EnterCode", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "Enter Code", 79.63f, 10f, 70f, 35f);
            if (_mainWinEnterCodeButton != null)
            {
                _mainWinEnterCodeButton.SetFont("Main");
                _mainWinEnterCodeButton.SetTextColour(1f, 1f, 1f, 0.7f);
                // EnterCode text is scaled to 0.9 only in this layout; every other layout uses 1.
                _mainWinEnterCodeButton.SetTextScale(0.9f, 0.9f);
                _mainWinEnterCodeButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinEnterCodeButton.SetTextLanguageToken("Upgrades_EnterCode");
            }
            else { success = false; }


            //RETURN
            if (!success)
            {
                // One log line covers every failed control; which ones failed can be seen from
                // which fields are still null.
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the phone portrait window, 640 by 430 from Y 50, again ending at Y 480. Unlike
        /// Normal, it has an extra button captioned "Restore" with token Upgrades_Restore, and it
        /// uses the default background texbut. The other three non-Normal window builders use the
        /// same CreateInfo, apart from Y and H.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo ci = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0f,
                Y = 50f,
                W = 640f,
                H = 430f,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = true,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = "MWIN_TEXBUT_DEFAULT",
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",
                TitleFontId = "Main",
                TitleStr = "Downloadable Content",
                HideButtonStr = "Back",
                ExtraButtonStr = "Restore",
                TitleLangToken = "Dlc_Title",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = "Upgrades_Restore"
            };

            // Each window builder writes its own layout value to the collection just before
            // AddWindow, so the last value written matches the window being added.
            c.SetScreenLayout(Program.Layout.PhonePortrait);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }
            _mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0f, 0f);

            //ADD BUTTONS TO WINDOW 
            if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }


            //ADD CONTROLLER TO WINDOW 
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// Phone portrait controls. The heading and every push button call UseStandardHeight(true);
        /// Details, PicFrame and Pic do not. As in the Normal builder, all ten fields are cleared
        /// first, and a failed create only clears success.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
        {
            _mainWinPicTitleText = null;
            _mainWinDetailsScript = null;
            _mainWinBuyButton = null;
            _mainWinPicFrameText = null;
            _mainWinPrevDlcButton = null;
            _mainWinNextDlcButton = null;
            _mainWinPicText = null;
            _mainWinPrevPicButton = null;
            _mainWinNextPicButton = null;
            _mainWinEnterCodeButton = null;

            //SET VARIABLE VALUES
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool success = true;


            //CREATE BUTTONS
            //Pic Text
            _mainWinPicTitleText = w.GetFirstGroup().AddButton("PicTitle", Button.ButtonType.Text,
                "Back3", "Heading", 100, 8f, 440f, 45f);
            // The heading spans X 100 to 540. The Dlc arrows, at X 10 to 90 and 550 to 630, sit
            // outside it with a 10-unit gap on each side.
            if (_mainWinPicTitleText != null)
            {
                _mainWinPicTitleText.UseStandardHeight(true);
                _mainWinPicTitleText.SetFont("Main");
                _mainWinPicTitleText.SetTextColour(1f, 1f, 1f, 0.75f);
                _mainWinPicTitleText.SetTextScale(1.30f, 1.42f);
                _mainWinPicTitleText.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Details
            _mainWinDetailsScript = w.GetFirstGroup().AddScriptButton("Details", "Black",
                10f, 65f, 620f, 135f);
            // Details fills X 10 to 630 and Y 65 to 200, just above the frame, which starts at Y
            // 205.
            if (_mainWinDetailsScript != null)
            {
                _mainWinDetailsScript.SetFont("Main");
                _mainWinDetailsScript.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinDetailsScript.SetTextScale(1f, 1f);
                _mainWinDetailsScript.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Buy button
            _mainWinBuyButton = w.GetFirstGroup().AddButton("Buy", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "Purchase!", 205, 375.00f, 230, 45f);
            // Buy is centred, since (640 - 230) / 2 = 205. It ends at Y 375 + 45 = 420, inside the
            // 430-high window.
            if (_mainWinBuyButton != null)
            {
                _mainWinBuyButton.UseStandardHeight(true);
                _mainWinBuyButton.SetFont("Main");
                _mainWinBuyButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinBuyButton.SetTextScale(1f, 1f);
                _mainWinBuyButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinBuyButton.SetTextLanguageToken("Upgrades_PurchaseButton");
            }
            else { success = false; }

            //Pic Text
            _mainWinPicFrameText = w.GetFirstGroup().AddButton("PicFrame", Button.ButtonType.Text,
                "Back3", "", 100f, 205f, 440f, 165f);
            // The frame spans X 100 to 540, the same width as the heading, and Y 205 to 370.
            if (_mainWinPicFrameText != null)
            {
                _mainWinPicFrameText.SetFont("Main");
                _mainWinPicFrameText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPicFrameText.SetTextScale(1f, 1f);
                _mainWinPicFrameText.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Previous Button
            _mainWinPrevDlcButton = w.GetFirstGroup().AddButton("PrevDlc", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "<", 10f, 8f, 80f, 45f);
            if (_mainWinPrevDlcButton != null)
            {
                _mainWinPrevDlcButton.UseStandardHeight(true);
                _mainWinPrevDlcButton.SetFont("Main");
                _mainWinPrevDlcButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPrevDlcButton.SetTextScale(1f, 1f);
                _mainWinPrevDlcButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Next Button
            _mainWinNextDlcButton = w.GetFirstGroup().AddButton("NextDlc", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", ">", 550f, 8f, 80f, 45f);
            if (_mainWinNextDlcButton != null)
            {
                _mainWinNextDlcButton.UseStandardHeight(true);
                _mainWinNextDlcButton.SetFont("Main");
                _mainWinNextDlcButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinNextDlcButton.SetTextScale(1f, 1f);
                _mainWinNextDlcButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Pic Text
            _mainWinPicText = w.GetFirstGroup().AddButton("Pic", Button.ButtonType.Text,
                "HorzLine", "", 105f, 208f, 430f, 160f);
            // Pic is inset 5 units left and right and 2 units top and bottom from the frame,
            // spanning X 105 to 535 and Y 208 to 368.
            if (_mainWinPicText != null)
            {
                _mainWinPicText.SetFont("Main");
                _mainWinPicText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPicText.SetTextScale(1f, 1f);
                _mainWinPicText.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Previous Button
            _mainWinPrevPicButton = w.GetFirstGroup().AddButton("PrevPic", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "<", 15f, 266f, 80f, 45f);
            // The picture arrows, at X 15 to 95 and 545 to 625 with Y 266, lie just outside the
            // frame's sides, which are at 100 and 540.
            if (_mainWinPrevPicButton != null)
            {
                _mainWinPrevPicButton.UseStandardHeight(true);
                _mainWinPrevPicButton.SetFont("Main");
                _mainWinPrevPicButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPrevPicButton.SetTextScale(1f, 1f);
                _mainWinPrevPicButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Next Button
            _mainWinNextPicButton = w.GetFirstGroup().AddButton("NextPic", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", ">", 545f, 266f, 80f, 45f);
            if (_mainWinNextPicButton != null)
            {
                _mainWinNextPicButton.UseStandardHeight(true);
                _mainWinNextPicButton.SetFont("Main");
                _mainWinNextPicButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinNextPicButton.SetTextScale(1f, 1f);
                _mainWinNextPicButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Enter code Button
            _mainWinEnterCodeButton = w.GetFirstGroup().AddButton("EnterCode", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "Enter Code", 15f, 375f, 70f, 45f);
            // EnterCode shares Buy's row at Y 375 and sits at the left edge, spanning X 15 to 85.
            if (_mainWinEnterCodeButton != null)
            {
                _mainWinEnterCodeButton.UseStandardHeight(true);
                _mainWinEnterCodeButton.SetFont("Main");
                _mainWinEnterCodeButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinEnterCodeButton.SetTextScale(1f, 1f);
                _mainWinEnterCodeButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinEnterCodeButton.SetTextLanguageToken("Upgrades_EnterCode");
            }
            else { success = false; }


            //RETURN
            if (!success)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the phone landscape window, 640 by 425 from Y 55, ending at Y 480. Its CreateInfo
        /// otherwise matches the phone portrait one.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo ci = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 00f,
                Y = 55f,
                W = 640f,
                H = 425f,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = true,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = "MWIN_TEXBUT_DEFAULT",
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",
                TitleFontId = "Main",
                TitleStr = "Downloadable Content",
                HideButtonStr = "Back",
                ExtraButtonStr = "Restore",
                TitleLangToken = "Dlc_Title",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = "Upgrades_Restore"
            };

            c.SetScreenLayout(Program.Layout.PhoneLandscape);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }
            _mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0f, 0f);

            //ADD BUTTONS TO WINDOW 
            if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }


            //ADD CONTROLLER TO WINDOW 
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// Phone landscape controls. The four arrow buttons call UseStandardWidth(true) instead of
        /// UseStandardHeight, and no other control in this layout calls either. The same
        /// clear-first and keep-going-on-failure rules apply.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
        {
            _mainWinPicTitleText = null;
            _mainWinDetailsScript = null;
            _mainWinBuyButton = null;
            _mainWinPicFrameText = null;
            _mainWinPrevDlcButton = null;
            _mainWinNextDlcButton = null;
            _mainWinPicText = null;
            _mainWinPrevPicButton = null;
            _mainWinNextPicButton = null;
            _mainWinEnterCodeButton = null;

            //SET VARIABLE VALUES
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool success = true;


            //CREATE BUTTONS
            //Pic Text
            _mainWinPicTitleText = w.GetFirstGroup().AddButton("PicTitle", Button.ButtonType.Text,
                "Back3", "Heading", 75f, 5f, 490f, 55f);
            // The heading spans X 75 to 565. The Dlc arrows, at X 10 to 70 and 570 to 630, leave a
            // 5-unit gap on each side of it.
            if (_mainWinPicTitleText != null)
            {
                _mainWinPicTitleText.SetFont("Main");
                _mainWinPicTitleText.SetTextColour(1f, 1f, 1f, 0.75f);
                _mainWinPicTitleText.SetTextScale(1.30f, 1.42f);
                _mainWinPicTitleText.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Details
            _mainWinDetailsScript = w.GetFirstGroup().AddScriptButton("Details", "Black",
                10f, 70f, 620f, 135f);
            // Details fills X 10 to 630 and Y 70 to 205, ending 10 units above the frame.
            if (_mainWinDetailsScript != null)
            {
                _mainWinDetailsScript.SetFont("Main");
                _mainWinDetailsScript.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinDetailsScript.SetTextScale(1f, 1f);
                _mainWinDetailsScript.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Buy button
            _mainWinBuyButton = w.GetFirstGroup().AddButton("Buy", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "Purchase!", 505f, 215f, 120f, 65f);
            // Buy (X 505 to 625) and EnterCode (X 15 to 135) start level with the frame's top at Y
            // 215 and are 65 high. They sit on either side of the frame, which spans X 165 to 475.
            if (_mainWinBuyButton != null)
            {
                _mainWinBuyButton.SetFont("Main");
                _mainWinBuyButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinBuyButton.SetTextScale(1f, 1f);
                _mainWinBuyButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinBuyButton.SetTextLanguageToken("Upgrades_PurchaseButton");
            }
            else { success = false; }

            //Pic Text
            _mainWinPicFrameText = w.GetFirstGroup().AddButton("PicFrame", Button.ButtonType.Text,
                "Back3", "", 165f, 215f, 310f, 200f);
            // The frame is centred, since (640 - 310) / 2 = 165, and spans Y 215 to 415.
            if (_mainWinPicFrameText != null)
            {
                _mainWinPicFrameText.SetFont("Main");
                _mainWinPicFrameText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPicFrameText.SetTextScale(1f, 1f);
                _mainWinPicFrameText.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Previous Button
            _mainWinPrevDlcButton = w.GetFirstGroup().AddButton("PrevDlc", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "<", 10f, 5f, 60f, 55f);
            if (_mainWinPrevDlcButton != null)
            {
                _mainWinPrevDlcButton.UseStandardWidth(true);
                _mainWinPrevDlcButton.SetFont("Main");
                _mainWinPrevDlcButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPrevDlcButton.SetTextScale(1f, 1f);
                _mainWinPrevDlcButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Next Button
            _mainWinNextDlcButton = w.GetFirstGroup().AddButton("NextDlc", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", ">", 570f, 5f, 60f, 55f);
            if (_mainWinNextDlcButton != null)
            {
                _mainWinNextDlcButton.UseStandardWidth(true);
                _mainWinNextDlcButton.SetFont("Main");
                _mainWinNextDlcButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinNextDlcButton.SetTextScale(1f, 1f);
                _mainWinNextDlcButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Pic Text
            _mainWinPicText = w.GetFirstGroup().AddButton("Pic", Button.ButtonType.Text,
                "HorzLine", "", 169f, 219f, 302f, 192f);
            // Pic is inset 4 units on every side of the frame, spanning X 169 to 471 (169 + 302)
            // and Y 219 to 411 (219 + 192).
            if (_mainWinPicText != null)
            {
                _mainWinPicText.SetFont("Main");
                _mainWinPicText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPicText.SetTextScale(1f, 1f);
                _mainWinPicText.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Previous Button
            _mainWinPrevPicButton = w.GetFirstGroup().AddButton("PrevPic", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "<", 95f, 360f, 60f, 55f);
            // The picture arrows span Y 360 to 415, ending level with the frame's bottom. At X 95
            // to 155 and 485 to 545, they sit just outside the frame's sides.
            if (_mainWinPrevPicButton != null)
            {
                _mainWinPrevPicButton.UseStandardWidth(true);
                _mainWinPrevPicButton.SetFont("Main");
                _mainWinPrevPicButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPrevPicButton.SetTextScale(1f, 1f);
                _mainWinPrevPicButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Next Button
            _mainWinNextPicButton = w.GetFirstGroup().AddButton("NextPic", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", ">", 485f, 360f, 60f, 55f);
            if (_mainWinNextPicButton != null)
            {
                _mainWinNextPicButton.UseStandardWidth(true);
                _mainWinNextPicButton.SetFont("Main");
                _mainWinNextPicButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinNextPicButton.SetTextScale(1f, 1f);
                _mainWinNextPicButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }


            //Enter code Button
            _mainWinEnterCodeButton = w.GetFirstGroup().AddButton("EnterCode", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "Enter Code", 15f, 215f, 120f, 65f);
            if (_mainWinEnterCodeButton != null)
            {
                _mainWinEnterCodeButton.SetFont("Main");
                _mainWinEnterCodeButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinEnterCodeButton.SetTextScale(1f, 1f);
                _mainWinEnterCodeButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinEnterCodeButton.SetTextLanguageToken("Upgrades_EnterCode");
            }
            else { success = false; }


            //RETURN
            if (!success)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the iPad portrait window, 640 by 445 from Y 35, ending at Y 480.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo ci = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0f,
                Y = 35f,
                W = 640f,
                H = 445f,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = true,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = "MWIN_TEXBUT_DEFAULT",
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",
                TitleFontId = "Main",
                TitleStr = "Downloadable Content",
                HideButtonStr = "Back",
                ExtraButtonStr = "Restore",
                TitleLangToken = "Dlc_Title",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = "Upgrades_Restore"
            };

            c.SetScreenLayout(Program.Layout.TabletPortrait);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }
            _mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0f, 0f);

            //ADD BUTTONS TO WINDOW 
            if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }


            //ADD CONTROLLER TO WINDOW 
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// iPad portrait controls. The heading and every push button call UseStandardHeight(true)
        /// and are given 30-high rectangles. The fields are cleared first as in the other control
        /// builders.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
        {
            _mainWinPicTitleText = null;
            _mainWinDetailsScript = null;
            _mainWinBuyButton = null;
            _mainWinPicFrameText = null;
            _mainWinPrevDlcButton = null;
            _mainWinNextDlcButton = null;
            _mainWinPicText = null;
            _mainWinPrevPicButton = null;
            _mainWinNextPicButton = null;
            _mainWinEnterCodeButton = null;

            //SET VARIABLE VALUES
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool success = true;


            //CREATE BUTTONS
            //Pic Text
            _mainWinPicTitleText = w.GetFirstGroup().AddButton("PicTitle", Button.ButtonType.Text,
                "Back3", "Heading", 115f, 10f, 410f, 30f);
            // The heading spans X 115 to 525. The Dlc arrows, at X 20 to 105 and 535 to 620, leave
            // a 10-unit gap on each side of it.
            if (_mainWinPicTitleText != null)
            {
                _mainWinPicTitleText.UseStandardHeight(true);
                _mainWinPicTitleText.SetFont("Main");
                _mainWinPicTitleText.SetTextColour(1f, 1f, 1f, 0.75f);
                _mainWinPicTitleText.SetTextScale(1.30f, 1.42f);
                _mainWinPicTitleText.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Details
            _mainWinDetailsScript = w.GetFirstGroup().AddScriptButton("Details", "Black",
                20f, 45f, 600f, 125f);
            // Details fills X 20 to 620 and Y 45 to 170, ending 10 units above the frame.
            if (_mainWinDetailsScript != null)
            {
                _mainWinDetailsScript.SetFont("Main");
                _mainWinDetailsScript.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinDetailsScript.SetTextScale(1f, 1f);
                _mainWinDetailsScript.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Buy button
            _mainWinBuyButton = w.GetFirstGroup().AddButton("Buy", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "Purchase!", 230, 400f, 180f, 30f);
            // Buy is centred, since (640 - 180) / 2 = 230. It spans Y 400 to 430, inside the
            // 445-high window.
            if (_mainWinBuyButton != null)
            {
                _mainWinBuyButton.UseStandardHeight(true);
                _mainWinBuyButton.SetFont("Main");
                _mainWinBuyButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinBuyButton.SetTextScale(1f, 1f);
                _mainWinBuyButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinBuyButton.SetTextLanguageToken("Upgrades_PurchaseButton");
            }
            else { success = false; }

            //Pic Text
            _mainWinPicFrameText = w.GetFirstGroup().AddButton("PicFrame", Button.ButtonType.Text,
                "Back3", "", 145f, 180f, 350f, 210f);
            // The frame is centred, since (640 - 350) / 2 = 145. It spans X 145 to 495 and Y 180
            // to 390.
            if (_mainWinPicFrameText != null)
            {
                _mainWinPicFrameText.SetFont("Main");
                _mainWinPicFrameText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPicFrameText.SetTextScale(1f, 1f);
                _mainWinPicFrameText.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Previous Button
            _mainWinPrevDlcButton = w.GetFirstGroup().AddButton("PrevDlc", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "<", 20f, 10f, 85f, 30f);
            if (_mainWinPrevDlcButton != null)
            {
                _mainWinPrevDlcButton.UseStandardHeight(true);
                _mainWinPrevDlcButton.SetFont("Main");
                _mainWinPrevDlcButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPrevDlcButton.SetTextScale(1f, 1f);
                _mainWinPrevDlcButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Next Button
            _mainWinNextDlcButton = w.GetFirstGroup().AddButton("NextDlc", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", ">", 535f, 10f, 85f, 30f);
            if (_mainWinNextDlcButton != null)
            {
                _mainWinNextDlcButton.UseStandardHeight(true);
                _mainWinNextDlcButton.SetFont("Main");
                _mainWinNextDlcButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinNextDlcButton.SetTextScale(1f, 1f);
                _mainWinNextDlcButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Pic Text
            _mainWinPicText = w.GetFirstGroup().AddButton("Pic", Button.ButtonType.Text,
                "HorzLine", "", 145f, 180f, 350f, 210f);
            // In this layout Pic uses exactly the frame's rectangle, with no inset.
            if (_mainWinPicText != null)
            {
                _mainWinPicText.SetFont("Main");
                _mainWinPicText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPicText.SetTextScale(1f, 1f);
                _mainWinPicText.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Previous Button
            _mainWinPrevPicButton = w.GetFirstGroup().AddButton("PrevPic", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "<", 25f, 270f, 85f, 30f);
            // The picture arrows, at X 25 to 110 and 530 to 615 with Y 270, lie outside the frame
            // on its left and right.
            if (_mainWinPrevPicButton != null)
            {
                _mainWinPrevPicButton.UseStandardHeight(true);
                _mainWinPrevPicButton.SetFont("Main");
                _mainWinPrevPicButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPrevPicButton.SetTextScale(1f, 1f);
                _mainWinPrevPicButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Next Button
            _mainWinNextPicButton = w.GetFirstGroup().AddButton("NextPic", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", ">", 530f, 270f, 85f, 30f);
            if (_mainWinNextPicButton != null)
            {
                _mainWinNextPicButton.UseStandardHeight(true);
                _mainWinNextPicButton.SetFont("Main");
                _mainWinNextPicButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinNextPicButton.SetTextScale(1f, 1f);
                _mainWinNextPicButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }


            //Enter code Button
            _mainWinEnterCodeButton = w.GetFirstGroup().AddButton("EnterCode", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "Enter Code", 10f, 195f, 120f, 30f);
            // EnterCode spans X 10 to 130 and Y 195 to 225, to the left of the frame's edge at
            // 145.
            if (_mainWinEnterCodeButton != null)
            {
                _mainWinEnterCodeButton.UseStandardHeight(true);
                _mainWinEnterCodeButton.SetFont("Main");
                _mainWinEnterCodeButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinEnterCodeButton.SetTextScale(1f, 1f);
                _mainWinEnterCodeButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinEnterCodeButton.SetTextLanguageToken("Upgrades_EnterCode");
            }
            else { success = false; }


            //RETURN
            if (!success)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the iPad landscape window, 640 by 440 from Y 40, ending at Y 480.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo ci = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0f,
                Y = 40f,
                W = 640f,
                H = 440f,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = true,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = "MWIN_TEXBUT_DEFAULT",
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",
                TitleFontId = "Main",
                TitleStr = "Downloadable Content",
                HideButtonStr = "Back",
                ExtraButtonStr = "Restore",
                TitleLangToken = "Dlc_Title",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = "Upgrades_Restore"
            };

            c.SetScreenLayout(Program.Layout.TabletLandscape);
            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null) { Log.Error("Could not add window"); return null; }
            _mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0f, 0f);

            //ADD BUTTONS TO WINDOW 
            if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }


            //ADD CONTROLLER TO WINDOW 
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// iPad landscape controls, arranged in two columns: Details on the left and the picture on
        /// the right, with the heading, Dlc arrows and Buy across the top. The heading and every
        /// push button call UseStandardHeight(true).
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
        {
            _mainWinPicTitleText = null;
            _mainWinDetailsScript = null;
            _mainWinBuyButton = null;
            _mainWinPicFrameText = null;
            _mainWinPrevDlcButton = null;
            _mainWinNextDlcButton = null;
            _mainWinPicText = null;
            _mainWinPrevPicButton = null;
            _mainWinNextPicButton = null;
            _mainWinEnterCodeButton = null;

            //SET VARIABLE VALUES
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool success = true;


            //CREATE BUTTONS
            //Pic Text
            _mainWinPicTitleText = w.GetFirstGroup().AddButton("PicTitle", Button.ButtonType.Text,
                "Back3", "Heading", 75f, 10f, 380f, 35.00f);
            // The heading spans X 75 to 455. The Dlc arrows, at X 20 to 70 and 460 to 510, leave a
            // 5-unit gap on each side of it.
            if (_mainWinPicTitleText != null)
            {
                _mainWinPicTitleText.UseStandardHeight(true);
                _mainWinPicTitleText.SetFont("Main");
                _mainWinPicTitleText.SetTextColour(1f, 1f, 1f, 0.75f);
                _mainWinPicTitleText.SetTextScale(1.30f, 1.42f);
                _mainWinPicTitleText.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Details
            _mainWinDetailsScript = w.GetFirstGroup().AddScriptButton("Details", "Black",
                15f, 60f, 250f, 370f);
            // Details fills the left column, X 15 to 265 and Y 60 to 430, running almost to the
            // bottom of the 440-high window.
            if (_mainWinDetailsScript != null)
            {
                _mainWinDetailsScript.SetFont("Main");
                _mainWinDetailsScript.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinDetailsScript.SetTextScale(1f, 1f);
                _mainWinDetailsScript.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Buy button
            _mainWinBuyButton = w.GetFirstGroup().AddButton("Buy", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "Purchase!", 530f, 10f, 95f, 35f);
            // Buy sits at the top right, X 530 to 625, ending at the same right edge as the
            // picture column.
            if (_mainWinBuyButton != null)
            {
                _mainWinBuyButton.UseStandardHeight(true);
                _mainWinBuyButton.SetFont("Main");
                _mainWinBuyButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinBuyButton.SetTextScale(1f, 1f);
                _mainWinBuyButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinBuyButton.SetTextLanguageToken("Upgrades_PurchaseButton");
            }
            else { success = false; }

            //Pic Text
            _mainWinPicFrameText = w.GetFirstGroup().AddButton("PicFrame", Button.ButtonType.Text,
                "Back3", "", 280f, 60f, 345f, 330f);
            // The frame forms the right column, X 280 to 625 and Y 60 to 390, leaving a 15-unit
            // gap after Details, which ends at 265.
            if (_mainWinPicFrameText != null)
            {
                _mainWinPicFrameText.SetFont("Main");
                _mainWinPicFrameText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPicFrameText.SetTextScale(1f, 1f);
                _mainWinPicFrameText.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Previous Button
            _mainWinPrevDlcButton = w.GetFirstGroup().AddButton("PrevDlc", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "<", 20f, 10f, 50f, 35.00f);
            if (_mainWinPrevDlcButton != null)
            {
                _mainWinPrevDlcButton.UseStandardHeight(true);
                _mainWinPrevDlcButton.SetFont("Main");
                _mainWinPrevDlcButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPrevDlcButton.SetTextScale(1f, 1f);
                _mainWinPrevDlcButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Next Button
            _mainWinNextDlcButton = w.GetFirstGroup().AddButton("NextDlc", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", ">", 460f, 10f, 50f, 35.00f);
            if (_mainWinNextDlcButton != null)
            {
                _mainWinNextDlcButton.UseStandardHeight(true);
                _mainWinNextDlcButton.SetFont("Main");
                _mainWinNextDlcButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinNextDlcButton.SetTextScale(1f, 1f);
                _mainWinNextDlcButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Pic Text
            _mainWinPicText = w.GetFirstGroup().AddButton("Pic", Button.ButtonType.Text,
                "HorzLine", "", 280f, 60f, 345f, 330f);
            // As in iPad portrait, Pic uses exactly the frame's rectangle.
            if (_mainWinPicText != null)
            {
                _mainWinPicText.SetFont("Main");
                _mainWinPicText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPicText.SetTextScale(1f, 1f);
                _mainWinPicText.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Previous Button
            _mainWinPrevPicButton = w.GetFirstGroup().AddButton("PrevPic", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "<", 280f, 395f, 50f, 35f);
            // The picture arrows sit below the frame at Y 395 to 430. They are aligned to its left
            // edge (X 280 to 330) and right edge (X 575 to 625).
            if (_mainWinPrevPicButton != null)
            {
                _mainWinPrevPicButton.UseStandardHeight(true);
                _mainWinPrevPicButton.SetFont("Main");
                _mainWinPrevPicButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinPrevPicButton.SetTextScale(1f, 1f);
                _mainWinPrevPicButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Next Button
            _mainWinNextPicButton = w.GetFirstGroup().AddButton("NextPic", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", ">", 575f, 395f, 50f, 35f);
            if (_mainWinNextPicButton != null)
            {
                _mainWinNextPicButton.UseStandardHeight(true);
                _mainWinNextPicButton.SetFont("Main");
                _mainWinNextPicButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinNextPicButton.SetTextScale(1f, 1f);
                _mainWinNextPicButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            //Enter code Button
            _mainWinEnterCodeButton = w.GetFirstGroup().AddButton("EnterCode", Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT", "Enter Code", 305f, 265f, 70f, 35f);
            if (_mainWinEnterCodeButton != null)
            {
                _mainWinEnterCodeButton.UseStandardHeight(true);
                _mainWinEnterCodeButton.SetFont("Main");
                _mainWinEnterCodeButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinEnterCodeButton.SetTextScale(1f, 1f);
                _mainWinEnterCodeButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinEnterCodeButton.SetTextLanguageToken("Upgrades_EnterCode");
            }
            else { success = false; }


            //RETURN
            if (!success)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }



        /// <summary>
        /// Drops the references to the collection, the window and all ten controls, but leaves
        /// _program and _mwin as they are. This override only sets fields to null and does not call
        /// the base RemoveVars. Both constructors call it first, so a new controller starts with
        /// every control field null.
        /// </summary>
        public override void RemoveVars()
        {
            _collection = null;

            _mainWinWindow = null;
            _mainWinPicTitleText = null;
            _mainWinDetailsScript = null;
            _mainWinBuyButton = null;
            _mainWinPicFrameText = null;
            _mainWinPrevDlcButton = null;
            _mainWinNextDlcButton = null;
            _mainWinPicText = null;
            _mainWinPrevPicButton = null;
            _mainWinNextPicButton = null;
            _mainWinEnterCodeButton = null;

        }
    }
}

/*
 * Builds the screen for a collection named "Designer": one fixed 640 by 480 window holding a large
 * text area on the right and a column of push buttons, lists, a choice control and horizontal
 * scrollbars on the left and along the bottom. A controller is first bound to a Screens object and
 * its MWin. CreateCollection or AddCollectionToDesktop then adds the collection to a desktop,
 * which adds the window, which fills in the controls and finally makes this object the window's
 * controller. Every control is kept in a public field so other code can reach it. RemoveVars and
 * each build step set their fields to null first, so a failed step leaves nulls instead of
 * references from an earlier build. The per-frame, render and button callbacks do nothing here.
 */
using System;
using Engine;
using Engine.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Plugin.InAppBilling;
using SpriteFontPlus;

namespace Solitaire.GUI
{
    /// <summary>
    /// Extends CollectionController, which supplies _mwin, SetScreens and the callbacks overridden
    /// below; this class adds only construction of the Designer window and bookkeeping of its
    /// controls.
    /// </summary>
    public class DesignerCollectionController : CollectionController
    {
        /// <summary>
        /// Copied from the bound MWin's _program field; it stays null when neither SetScreensVar
        /// nor the constructors find an MWin.
        /// </summary>
        public Program _program;

        /// <summary>
        /// Assigned only at the very end of a successful AddCollectionToDesktop, which clears it on
        /// entry, so after any failed call it is null.
        /// </summary>
        public Collection _collection;

        // Window
        public Window _mainWinWindow;

        /// <summary>
        /// A Text-type control at (195,10) sized 435 by 435, so it spans x 195 to 630 and y 10 to
        /// 445; that leaves a left column under x 190 and a bottom strip from y 450 for every other
        /// control.
        /// </summary>
        public Button _mainWinRenderBgText;

        /// <summary>
        /// This field and the ones through _mainWinRatioOneButton are filled by
        /// AddMainWinWindowButtonsToWindowNormal and cleared by RemoveVars; any of them is null
        /// when its AddButton or AddHorzScrollbar call returned null.
        /// </summary>
        public Button _mainWinNextGameButton;
        public Button _mainWinDoneButton;
        public Button _mainWinLayoutChoice;
        public Button _mainWinCurGameList;
        public Button _mainWinShowSpacesButton;
        public Button _mainWinPrevGameButton;
        public Button _mainWinShowSpaces2Button;
        public Button _mainWinSelPosList;
        public Button _mainWinSelMaxCardsList;
        public Button _mainWinPosRightButton;
        public Button _mainWinPosLeftButton;
        public Button _mainWinPosUpButton;
        public Button _mainWinPosDownButton;
        /// <summary>
        /// The three horizontal scrollbars (card scale, X, Y) sit in the left column, each with a
        /// row of small plus and minus buttons placed to its right.
        /// </summary>
        public HorzScrollbar _mainWinCardScaleHScrollbar;
        public HorzScrollbar _mainWinXVarHScrollbar;
        public Button _mainWinXNextButton;
        public Button _mainWinXPrevButton;
        public HorzScrollbar _mainWinYVarHScrollbar;
        public Button _mainWinYNextButton;
        public Button _mainWinYPrevButton;
        /// <summary>
        /// The numbered plus/minus pairs differ only in column: the unnumbered ones sit at x 175,
        /// the "2" ones at x 155 and the "3" ones at x 135.
        /// </summary>
        public Button _mainWinXMinusButton;
        public Button _mainWinXPlusButton;
        public Button _mainWinYMinusButton;
        public Button _mainWinYPlusButton;
        public Button _mainWinXMinus2Button;
        public Button _mainWinXPlus2Button;
        public Button _mainWinYMinus2Button;
        public Button _mainWinYPlus2Button;
        public Button _mainWinXMinus3Button;
        public Button _mainWinXPlus3Button;
        public Button _mainWinYMinus3Button;
        public Button _mainWinYPlus3Button;
        public Button _mainWinScaleMinusButton;
        public Button _mainWinScalePlusButton;
        public Button _mainWinScaleMinus2Button;
        public Button _mainWinScalePlus2Button;
        public Button _mainWinScaleMinus3Button;
        public Button _mainWinScalePlus3Button;
        public Button _mainWinAddCardScaleButton;
        public Button _mainWinCopyDesktopButton;
        public HorzScrollbar _mainWinRatioHScrollbar;
        public Button _mainWinRatioOneButton;

        // Constructors
        public DesignerCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
        {
            // Cleared first so that an instance built without screens and without an MWin ends up
            // with a null program rather than an unset one.
            _program = null;

            // Starts from null references for the collection, the window and every control, so
            // nothing is left over before any build runs.
            RemoveVars();

            // Screens is optional here; with null screens the controller is not bound and
            // SetScreensVar's assertion is not reached.
            if (screens != null)
            {
                SetScreensVar(screens);
            }

            // Covers the case where _mwin is already non-null at this point without SetScreensVar
            // having run, so _program still follows the current MWin.
            if (_mwin != null)
            {
                _program = _mwin._program;
            }
        }

        /// <summary>
        /// Same steps as the other constructor, but no MWin is passed to the base, so with null
        /// screens _program ends up null unless _mwin is already set.
        /// </summary>
        public DesignerCollectionController(Screens screens) : base(screens)
        {
            // Cleared before binding for the same reason as in the other constructor.
            _program = null;

            // Ensures no control or window reference exists before the controller is bound.
            RemoveVars();

            if (screens != null)
            {
                // Binding sets _mwin and _program together; the check below then re-reads _program
                // from the same MWin.
                SetScreensVar(screens);
            }

            if (_mwin != null)
            {
                _program = _mwin._program;
            }

        }

        /// <summary>
        /// Binds the controller to a Screens object and takes the MWin and program from it; both
        /// constructors and AddToScreens go through here.
        /// </summary>
        public void SetScreensVar(Screens screens)
        {
            // Precondition: screens and its MWin must both exist, because the two lines after
            // SetScreens dereference the MWin to read _program.
            Log.Assert(screens != null && screens.GetMWin() != null, "");
            // SetScreens runs before _mwin is assigned, and _program is read only after _mwin
            // holds the MWin taken from these screens.
            SetScreens(screens);
            this._mwin = screens.GetMWin();
            this._program = _mwin._program;
        }

        /// <summary>
        /// Rebinds the controller to the given screens and registers it under screenId; the result
        /// is exactly what Screens.AddScreen returns.
        /// </summary>
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            // Same non-null requirement as SetScreensVar, checked here before binding.
            Log.Assert(screens != null, "");

            SetScreensVar(screens);

            // Registration happens after binding, so the Screens object receives a controller
            // whose _mwin and _program already point at its own MWin.
            return screens.AddScreen(screenId, this);
        }

        /// <summary>
        /// Starting, tick and render callbacks have empty bodies; this controller keeps no
        /// per-frame state and draws nothing itself.
        /// </summary>
        public override void StartingCB(object extraData) { }

        public override void TickCB() { }

        public override void RenderCB(RenderStage renderStage) { }

        /// <summary>
        /// Returns false for every button and every callback info; no control field is read in
        /// response to input here.
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci) { return false; }

        // ****** Collections ******
        public override bool CreateCollection(MWin mwinp)
        {
            // A null window object is logged and reported as failure before any desktop is
            // touched.
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return false;
            }

            // Passes the MWin's own desktop explicitly; success means a collection came back, and
            // the collection reference itself is kept in _collection.
            if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the "Designer" collection to the given desktop (or the MWin's default one), adds
        /// the main window to it and returns the collection, or null on failure.
        /// </summary>
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            // Cleared at entry so that every early return below leaves _collection null rather
            // than pointing at an earlier collection.
            _collection = null;

            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return null;
            }

            Desktop desktop2;
            // A null desktop argument falls back to the MWin's desktop; if that is also null the
            // call fails with a logged error.
            if (desktop != null)
            {
                desktop2 = desktop;
            }
            else
            {
                desktop2 = mwinp.GetDesktop();
                if (desktop2 == null)
                {
                    Log.Error("Could not get default desktop");
                    return null;
                }
            }

            // The collection is always named "Designer"; a null result is the only failure checked
            // at this step.
            Collection c = desktop2.AddCollection("Designer");
            if (c != null)
            {
                // The collection first takes the MWin's layout, but
                // AddMainWinWindowToCollectionNormal then sets it to Desktop, so Desktop is what
                // remains after a successful window add.
                c.SetScreenLayout(mwinp.GetScreenLayout());

                bool added = false;

                // Both this branch and the fallback below call the Normal window builder, so every
                // layout value gets the same window; the flag only routes between the two.
                if (mwinp.GetScreenLayout() == Program.Layout.Normal)
                {
                    AddMainWinWindowToCollectionNormal(c);

                    added = true;
                }

                if (!added)
                {
                    // Reached for every layout other than Normal.
                    AddMainWinWindowToCollectionNormal(c);
                    added = true;
                }

            }
            else
            {
                Log.Error("Could not create collection 'Designer'");
                return null;
            }

            // Stored and returned even when the window or its controls could not be added, since
            // that method's return value is not checked here.
            _collection = c;

            return c;
        }

        /// <summary>
        /// Adds the main window's controls to an existing window; as with the collection, every
        /// layout value gets the Normal set of controls.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            // Logs through ErrorDoesNotExist with a null argument and returns false without
            // clearing any control fields.
            if (w == null)
            {
                Log.ErrorDoesNotExist(null);
                return false;
            }

            bool addedWindow = false;

            // Normal and every other layout reach AddMainWinWindowButtonsToWindowNormal exactly
            // once, through this branch or the one below.
            if (layout == Program.Layout.Normal)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                addedWindow = true;
            }

            if (!addedWindow)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                addedWindow = true;
            }

            // True for any non-null window: the builder's own success flag is not consulted, so
            // partial control creation still reports true here.
            return addedWindow;
        }

        /// <summary>
        /// Creates the full-size main window in collection c, fills it with controls and sets this
        /// object as its controller; returns the window, or null if the window itself could not be
        /// added.
        /// </summary>
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            // Cleared first so that a failed AddWindow leaves the field null.
            _mainWinWindow = null;

            // The window is at the origin with size 640 by 480, which the control coordinates
            // below are laid out against; it cannot be moved and has no title bar, hide or extra
            // button.
            Window.CreateInfo createInfo = new Window.CreateInfo()
            {
                Type = Window.WindowType.Normal,
                X = 0, Y = 0, W = 640, H = 480, Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = false, HasExtraButton = false, HasTitleBar = false,
                TitleTexbutId = "MWIN_TEXBUT_NONE", HideTexbutId = null, ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_NONE",
                TitleFontId = "MWIN_FONT_DEFAULT",
                TitleStr = null, HideButtonStr = null, ExtraButtonStr = null,
                TitleLangToken = null, HideButtonLangToken = null, ExtraButtonLangToken = null
            };

            // Sets the collection's layout to Desktop before the window is added, replacing
            // whatever layout AddCollectionToDesktop gave it just before.
            c.SetScreenLayout(Program.Layout.Desktop);
            // The window is registered in the collection under the name "MainWin".
            _mainWinWindow = c.AddWindow("MainWin", createInfo);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }

            // Title text is set to opaque black, left aligned, at scale 1, even though the window
            // is created without a title bar.
            _mainWinWindow.SetTitleTextColour(0.0f, 0.0f, 0.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);

            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            // A failure to add one or more controls is only logged; the window is still kept,
            // given its controller and returned.
            if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            // Done last, after every control exists, so the window and its controls are complete
            // by the time this controller is attached.
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// Adds every main-window control to the window's first group, stores each in its field and
        /// returns false if any single control could not be created.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            // All control fields are nulled before the window check, so a null window or a failed
            // AddButton leaves that field null instead of holding a control from an earlier
            // window.
            _mainWinRenderBgText = null;
            _mainWinNextGameButton = null;
            _mainWinDoneButton = null;
            _mainWinLayoutChoice = null;
            _mainWinCurGameList = null;
            _mainWinShowSpacesButton = null;
            _mainWinPrevGameButton = null;
            _mainWinShowSpaces2Button = null;
            _mainWinSelPosList = null;
            _mainWinSelMaxCardsList = null;
            _mainWinPosRightButton = null;
            _mainWinPosLeftButton = null;
            _mainWinPosUpButton = null;
            _mainWinPosDownButton = null;
            _mainWinCardScaleHScrollbar = null;
            _mainWinXVarHScrollbar = null;
            _mainWinXNextButton = null;
            _mainWinXPrevButton = null;
            _mainWinYVarHScrollbar = null;
            _mainWinYNextButton = null;
            _mainWinYPrevButton = null;
            _mainWinXMinusButton = null;
            _mainWinXPlusButton = null;
            _mainWinYMinusButton = null;
            _mainWinYPlusButton = null;
            _mainWinXMinus2Button = null;
            _mainWinXPlus2Button = null;
            _mainWinYMinus2Button = null;
            _mainWinYPlus2Button = null;
            _mainWinXMinus3Button = null;
            _mainWinXPlus3Button = null;
            _mainWinYMinus3Button = null;
            _mainWinYPlus3Button = null;
            _mainWinScaleMinusButton = null;
            _mainWinScalePlusButton = null;
            _mainWinScaleMinus2Button = null;
            _mainWinScalePlus2Button = null;
            _mainWinScaleMinus3Button = null;
            _mainWinScalePlus3Button = null;
            _mainWinAddCardScaleButton = null;
            _mainWinCopyDesktopButton = null;
            _mainWinRatioHScrollbar = null;
            _mainWinRatioOneButton = null;

            // Checked after the reset, so a null window returns false with all control fields
            // already null.
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            // Starts true and is only ever set to false; each control is attempted regardless of
            // earlier failures, so one failure does not stop the rest from being created.
            bool success = true;

            // Arguments after the label are x, y, width and height within the window; this control
            // uses the "Back1" texbut rather than the default one and is the only Text-type
            // control.
            _mainWinRenderBgText = w.GetFirstGroup().AddButton("RenderBg", Button.ButtonType.Text, "Back1", "", 195, 10, 435, 435);
            if (_mainWinRenderBgText != null)
            {
                _mainWinRenderBgText.SetFont("Main");
                _mainWinRenderBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinRenderBgText.SetTextScale(0.75f, 0.90f);
                _mainWinRenderBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // Top row at y 25: the CurGame list spans x 5 to 130, PrevGame 135 to 160 and NextGame
            // 165 to 190, ending at the left edge of the large text area.
            _mainWinNextGameButton = w.GetFirstGroup().AddButton("NextGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", ">", 165, 25, 25, 20);
            if (_mainWinNextGameButton != null)
            {
                // Only the three controls of the y 25 row (NextGame, CurGame, PrevGame) request
                // the standard height; every other control keeps the height passed to AddButton.
                _mainWinNextGameButton.UseStandardHeight(true);
                _mainWinNextGameButton.SetFont("Main");
                _mainWinNextGameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinNextGameButton.SetTextScale(0.75f, 0.90f);
                _mainWinNextGameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // Bottom strip at y 450, height 25, from left to right: Layout 5 to 315, Ratio 350 to
            // 435, RatioOne 440 to 460, ShowSpaces 490 to 565, Done 580 to 635.
            _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Done", 580, 450, 55, 25);
            if (_mainWinDoneButton != null)
            {
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDoneButton.SetTextScale(0.75f, 0.90f);
                _mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // A Choice-type control with an empty initial label, the widest control in the bottom
            // strip.
            _mainWinLayoutChoice = w.GetFirstGroup().AddButton("Layout", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 5, 450, 310, 25);
            if (_mainWinLayoutChoice != null)
            {
                _mainWinLayoutChoice.SetFont("Main");
                _mainWinLayoutChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLayoutChoice.SetTextScale(0.75f, 0.90f);
                _mainWinLayoutChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // A List-type control whose initial label is "Row 1", like the SelPos and SelMaxCards
            // lists.
            _mainWinCurGameList = w.GetFirstGroup().AddButton("CurGame", Button.ButtonType.List, "MWIN_TEXBUT_DEFAULT", "Row 1", 5, 25, 125, 20);
            if (_mainWinCurGameList != null)
            {
                _mainWinCurGameList.UseStandardHeight(true);
                _mainWinCurGameList.SetFont("Main");
                _mainWinCurGameList.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCurGameList.SetTextScale(0.75f, 0.90f);
                _mainWinCurGameList.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // Initial label "Spaces: Off".
            _mainWinShowSpacesButton = w.GetFirstGroup().AddButton("ShowSpaces", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Spaces: Off", 490, 450, 75, 25);
            if (_mainWinShowSpacesButton != null)
            {
                _mainWinShowSpacesButton.SetFont("Main");
                _mainWinShowSpacesButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinShowSpacesButton.SetTextScale(0.75f, 0.90f);
                _mainWinShowSpacesButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinPrevGameButton = w.GetFirstGroup().AddButton("PrevGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "<", 135, 25, 25, 20);
            if (_mainWinPrevGameButton != null)
            {
                _mainWinPrevGameButton.UseStandardHeight(true);
                _mainWinPrevGameButton.SetFont("Main");
                _mainWinPrevGameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPrevGameButton.SetTextScale(0.75f, 0.90f);
                _mainWinPrevGameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // Uses the "Back2" texbut and left-aligned text, with initial label "Selected:
            // Nothing", spanning the full left column from x 5 to 190 at y 320.
            _mainWinShowSpaces2Button = w.GetFirstGroup().AddButton("ShowSpaces2", Button.ButtonType.PushButton, "Back2", "Selected: Nothing", 5, 320, 185, 25);
            if (_mainWinShowSpaces2Button != null)
            {
                _mainWinShowSpaces2Button.SetFont("Main");
                _mainWinShowSpaces2Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinShowSpaces2Button.SetTextScale(0.75f, 0.90f);
                _mainWinShowSpaces2Button.SetTextAlign(Font.TextAlign.Left);
            }
            else
            {
                success = false;
            }

            // The SelPos list (y 350) and SelMaxCards list (y 380) share x 5 and width 125, and
            // both use left-aligned text.
            _mainWinSelPosList = w.GetFirstGroup().AddButton("SelPos", Button.ButtonType.List, "MWIN_TEXBUT_DEFAULT", "Row 1", 5, 350, 125, 25);
            if (_mainWinSelPosList != null)
            {
                _mainWinSelPosList.SetFont("Main");
                _mainWinSelPosList.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSelPosList.SetTextScale(0.75f, 0.90f);
                _mainWinSelPosList.SetTextAlign(Font.TextAlign.Left);
            }
            else
            {
                success = false;
            }

            _mainWinSelMaxCardsList = w.GetFirstGroup().AddButton("SelMaxCards", Button.ButtonType.List, "MWIN_TEXBUT_DEFAULT", "Row 1", 5, 380, 125, 25);
            if (_mainWinSelMaxCardsList != null)
            {
                _mainWinSelMaxCardsList.SetFont("Main");
                _mainWinSelMaxCardsList.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSelMaxCardsList.SetTextScale(0.75f, 0.90f);
                _mainWinSelMaxCardsList.SetTextAlign(Font.TextAlign.Left);
            }
            else
            {
                success = false;
            }

            // The four position buttons form a cross: Left at (135,375), Right at (165,375), Up at
            // (150,350) and Down at (150,400), all 25 by 25, so Up and Down sit centred between
            // Left and Right.
            _mainWinPosRightButton = w.GetFirstGroup().AddButton("PosRight", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", ">", 165, 375, 25, 25);
            if (_mainWinPosRightButton != null)
            {
                _mainWinPosRightButton.SetFont("Main");
                _mainWinPosRightButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPosRightButton.SetTextScale(0.75f, 0.90f);
                _mainWinPosRightButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinPosLeftButton = w.GetFirstGroup().AddButton("PosLeft", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "<", 135, 375, 25, 25);
            if (_mainWinPosLeftButton != null)
            {
                _mainWinPosLeftButton.SetFont("Main");
                _mainWinPosLeftButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPosLeftButton.SetTextScale(0.75f, 0.90f);
                _mainWinPosLeftButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinPosUpButton = w.GetFirstGroup().AddButton("PosUp", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "^", 150, 350, 25, 25);
            if (_mainWinPosUpButton != null)
            {
                _mainWinPosUpButton.SetFont("Main");
                _mainWinPosUpButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPosUpButton.SetTextScale(0.75f, 0.90f);
                _mainWinPosUpButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinPosDownButton = w.GetFirstGroup().AddButton("PosDown", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "v", 150, 400, 25, 25);
            if (_mainWinPosDownButton != null)
            {
                _mainWinPosDownButton.SetFont("Main");
                _mainWinPosDownButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPosDownButton.SetTextScale(0.75f, 0.90f);
                _mainWinPosDownButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // The card scale scrollbar is the only scrollbar starting at x 5 with width 125; the X
            // and Y scrollbars start at x 45 to leave room for their small "<" and ">" buttons.
            _mainWinCardScaleHScrollbar = w.GetFirstGroup().AddHorzScrollbar("CardScale", "MWIN_TEXBUT_DEFAULT", "Card Scale:", 5, 140, 125, 25);
            if (_mainWinCardScaleHScrollbar != null)
            {
                _mainWinCardScaleHScrollbar.SetFont("Main");
                _mainWinCardScaleHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardScaleHScrollbar.SetTextScale(0.75f, 0.90f);
                _mainWinCardScaleHScrollbar.SetTextAlign(Font.TextAlign.Left);
            }
            else
            {
                success = false;
            }

            // Row y 170: XPrev at x 5 and XNext at x 25, each 15 wide, then the X scrollbar from x
            // 45 to 130.
            _mainWinXVarHScrollbar = w.GetFirstGroup().AddHorzScrollbar("XVar", "MWIN_TEXBUT_DEFAULT", "X:", 45, 170, 85, 25);
            if (_mainWinXVarHScrollbar != null)
            {
                _mainWinXVarHScrollbar.SetFont("Main");
                _mainWinXVarHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinXVarHScrollbar.SetTextScale(0.75f, 0.90f);
                _mainWinXVarHScrollbar.SetTextAlign(Font.TextAlign.Left);
            }
            else
            {
                success = false;
            }

            // Row controls with "<" and ">" labels are 15 wide and 25 high, matching the scrollbar
            // height of the same row.
            _mainWinXNextButton = w.GetFirstGroup().AddButton("XNext", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", ">", 25, 170, 15, 25);
            if (_mainWinXNextButton != null)
            {
                _mainWinXNextButton.SetFont("Main");
                _mainWinXNextButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinXNextButton.SetTextScale(0.75f, 0.90f);
                _mainWinXNextButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinXPrevButton = w.GetFirstGroup().AddButton("XPrev", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "<", 5, 170, 15, 25);
            if (_mainWinXPrevButton != null)
            {
                _mainWinXPrevButton.SetFont("Main");
                _mainWinXPrevButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinXPrevButton.SetTextScale(0.75f, 0.90f);
                _mainWinXPrevButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinYVarHScrollbar = w.GetFirstGroup().AddHorzScrollbar("YVar", "MWIN_TEXBUT_DEFAULT", "Y:", 45, 200, 85, 25);
            if (_mainWinYVarHScrollbar != null)
            {
                _mainWinYVarHScrollbar.SetFont("Main");
                _mainWinYVarHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinYVarHScrollbar.SetTextScale(0.75f, 0.90f);
                _mainWinYVarHScrollbar.SetTextAlign(Font.TextAlign.Left);
            }
            else
            {
                success = false;
            }

            _mainWinYNextButton = w.GetFirstGroup().AddButton("YNext", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", ">", 25, 200, 15, 25);
            if (_mainWinYNextButton != null)
            {
                _mainWinYNextButton.SetFont("Main");
                _mainWinYNextButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinYNextButton.SetTextScale(0.75f, 0.90f);
                _mainWinYNextButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinYPrevButton = w.GetFirstGroup().AddButton("YPrev", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "<", 5, 200, 15, 25);
            if (_mainWinYPrevButton != null)
            {
                _mainWinYPrevButton.SetFont("Main");
                _mainWinYPrevButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinYPrevButton.SetTextScale(0.75f, 0.90f);
                _mainWinYPrevButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // Each plus/minus pair is stacked: the "+" button at the row's y and the "-" button 15
            // below, each 15 by 10; for X at x 175 that is plus at y 170 and minus at y 185.
            _mainWinXMinusButton = w.GetFirstGroup().AddButton("XMinus", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "-", 175, 185, 15, 10);
            if (_mainWinXMinusButton != null)
            {
                _mainWinXMinusButton.SetFont("Main");
                _mainWinXMinusButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinXMinusButton.SetTextScale(0.75f, 0.90f);
                _mainWinXMinusButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinXPlusButton = w.GetFirstGroup().AddButton("XPlus", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 175, 170, 15, 10);
            if (_mainWinXPlusButton != null)
            {
                _mainWinXPlusButton.SetFont("Main");
                _mainWinXPlusButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinXPlusButton.SetTextScale(0.75f, 0.90f);
                _mainWinXPlusButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinYMinusButton = w.GetFirstGroup().AddButton("YMinus", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "-", 175, 215, 15, 10);
            if (_mainWinYMinusButton != null)
            {
                _mainWinYMinusButton.SetFont("Main");
                _mainWinYMinusButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinYMinusButton.SetTextScale(0.75f, 0.90f);
                _mainWinYMinusButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinYPlusButton = w.GetFirstGroup().AddButton("YPlus", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 175, 200, 15, 10);
            if (_mainWinYPlusButton != null)
            {
                _mainWinYPlusButton.SetFont("Main");
                _mainWinYPlusButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinYPlusButton.SetTextScale(0.75f, 0.90f);
                _mainWinYPlusButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // Second X column at x 155, same stacking of plus at y 170 and minus at y 185.
            _mainWinXMinus2Button = w.GetFirstGroup().AddButton("XMinus2", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "-", 155, 185, 15, 10);
            if (_mainWinXMinus2Button != null)
            {
                _mainWinXMinus2Button.SetFont("Main");
                _mainWinXMinus2Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinXMinus2Button.SetTextScale(0.75f, 0.90f);
                _mainWinXMinus2Button.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinXPlus2Button = w.GetFirstGroup().AddButton("XPlus2", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 155, 170, 15, 10);
            if (_mainWinXPlus2Button != null)
            {
                _mainWinXPlus2Button.SetFont("Main");
                _mainWinXPlus2Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinXPlus2Button.SetTextScale(0.75f, 0.90f);
                _mainWinXPlus2Button.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinYMinus2Button = w.GetFirstGroup().AddButton("YMinus2", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "-", 155, 215, 15, 10);
            if (_mainWinYMinus2Button != null)
            {
                _mainWinYMinus2Button.SetFont("Main");
                _mainWinYMinus2Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinYMinus2Button.SetTextScale(0.75f, 0.90f);
                _mainWinYMinus2Button.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinYPlus2Button = w.GetFirstGroup().AddButton("YPlus2", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 155, 200, 15, 10);
            if (_mainWinYPlus2Button != null)
            {
                _mainWinYPlus2Button.SetFont("Main");
                _mainWinYPlus2Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinYPlus2Button.SetTextScale(0.75f, 0.90f);
                _mainWinYPlus2Button.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // Third X column at x 135; with the 15-wide buttons at x 135, 155 and 175, the three
            // columns end at 150, 170 and 190, inside the left column.
            _mainWinXMinus3Button = w.GetFirstGroup().AddButton("XMinus3", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "-", 135, 185, 15, 10);
            if (_mainWinXMinus3Button != null)
            {
                _mainWinXMinus3Button.SetFont("Main");
                _mainWinXMinus3Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinXMinus3Button.SetTextScale(0.75f, 0.90f);
                _mainWinXMinus3Button.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinXPlus3Button = w.GetFirstGroup().AddButton("XPlus3", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 135, 170, 15, 10);
            if (_mainWinXPlus3Button != null)
            {
                _mainWinXPlus3Button.SetFont("Main");
                _mainWinXPlus3Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinXPlus3Button.SetTextScale(0.75f, 0.90f);
                _mainWinXPlus3Button.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinYMinus3Button = w.GetFirstGroup().AddButton("YMinus3", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "-", 135, 215, 15, 10);
            if (_mainWinYMinus3Button != null)
            {
                _mainWinYMinus3Button.SetFont("Main");
                _mainWinYMinus3Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinYMinus3Button.SetTextScale(0.75f, 0.90f);
                _mainWinYMinus3Button.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinYPlus3Button = w.GetFirstGroup().AddButton("YPlus3", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 135, 200, 15, 10);
            if (_mainWinYPlus3Button != null)
            {
                _mainWinYPlus3Button.SetFont("Main");
                _mainWinYPlus3Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinYPlus3Button.SetTextScale(0.75f, 0.90f);
                _mainWinYPlus3Button.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // Scale pairs use the scrollbar's y 140 for plus and y 155 for minus, in the same
            // three columns as the X and Y pairs.
            _mainWinScaleMinusButton = w.GetFirstGroup().AddButton("ScaleMinus", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "-", 175, 155, 15, 10);
            if (_mainWinScaleMinusButton != null)
            {
                _mainWinScaleMinusButton.SetFont("Main");
                _mainWinScaleMinusButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinScaleMinusButton.SetTextScale(0.75f, 0.90f);
                _mainWinScaleMinusButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinScalePlusButton = w.GetFirstGroup().AddButton("ScalePlus", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 175, 140, 15, 10);
            if (_mainWinScalePlusButton != null)
            {
                _mainWinScalePlusButton.SetFont("Main");
                _mainWinScalePlusButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinScalePlusButton.SetTextScale(0.75f, 0.90f);
                _mainWinScalePlusButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinScaleMinus2Button = w.GetFirstGroup().AddButton("ScaleMinus2", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "-", 155, 155, 15, 10);
            if (_mainWinScaleMinus2Button != null)
            {
                _mainWinScaleMinus2Button.SetFont("Main");
                _mainWinScaleMinus2Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinScaleMinus2Button.SetTextScale(0.75f, 0.90f);
                _mainWinScaleMinus2Button.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinScalePlus2Button = w.GetFirstGroup().AddButton("ScalePlus2", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 155, 140, 15, 10);
            if (_mainWinScalePlus2Button != null)
            {
                _mainWinScalePlus2Button.SetFont("Main");
                _mainWinScalePlus2Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinScalePlus2Button.SetTextScale(0.75f, 0.90f);
                _mainWinScalePlus2Button.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinScaleMinus3Button = w.GetFirstGroup().AddButton("ScaleMinus3", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "-", 135, 155, 15, 10);
            if (_mainWinScaleMinus3Button != null)
            {
                _mainWinScaleMinus3Button.SetFont("Main");
                _mainWinScaleMinus3Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinScaleMinus3Button.SetTextScale(0.75f, 0.90f);
                _mainWinScaleMinus3Button.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            _mainWinScalePlus3Button = w.GetFirstGroup().AddButton("ScalePlus3", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 135, 140, 15, 10);
            if (_mainWinScalePlus3Button != null)
            {
                _mainWinScalePlus3Button.SetFont("Main");
                _mainWinScalePlus3Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinScalePlus3Button.SetTextScale(0.75f, 0.90f);
                _mainWinScalePlus3Button.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // Placed at (135,125), directly above the scale plus buttons at y 140, and 30 wide so
            // it spans the x 135 and x 155 columns.
            _mainWinAddCardScaleButton = w.GetFirstGroup().AddButton("AddCardScale", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Add", 135, 125, 30, 10);
            if (_mainWinAddCardScaleButton != null)
            {
                _mainWinAddCardScaleButton.SetFont("Main");
                _mainWinAddCardScaleButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                // Uses the smaller text scale 0.7 by 0.6, as does CopyDesktop; both are 10-high
                // buttons with word labels, while the 10-high plus/minus buttons keep 0.75 by
                // 0.90.
                _mainWinAddCardScaleButton.SetTextScale(0.7f, 0.6f);
                _mainWinAddCardScaleButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // Placed at (65,230), 45 by 10, below the Y row, with the longest label of the 10-high
            // buttons.
            _mainWinCopyDesktopButton = w.GetFirstGroup().AddButton("CopyDesktop", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Copy Desktop", 65, 230, 45, 10);
            if (_mainWinCopyDesktopButton != null)
            {
                _mainWinCopyDesktopButton.SetFont("Main");
                _mainWinCopyDesktopButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCopyDesktopButton.SetTextScale(0.7f, 0.6f);
                _mainWinCopyDesktopButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // Sits in the bottom strip between the Layout choice and the RatioOne button, with
            // left-aligned text like the other scrollbars.
            _mainWinRatioHScrollbar = w.GetFirstGroup().AddHorzScrollbar("Ratio", "MWIN_TEXBUT_DEFAULT", "Ratio:", 350, 450, 85, 25);
            if (_mainWinRatioHScrollbar != null)
            {
                _mainWinRatioHScrollbar.SetFont("Main");
                _mainWinRatioHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinRatioHScrollbar.SetTextScale(0.75f, 0.90f);
                _mainWinRatioHScrollbar.SetTextAlign(Font.TextAlign.Left);
            }
            else
            {
                success = false;
            }

            // Initial label "1:1", 20 wide, immediately to the right of the Ratio scrollbar.
            _mainWinRatioOneButton = w.GetFirstGroup().AddButton("RatioOne", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "1:1", 440, 450, 20, 25);
            if (_mainWinRatioOneButton != null)
            {
                _mainWinRatioOneButton.SetFont("Main");
                _mainWinRatioOneButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinRatioOneButton.SetTextScale(0.75f, 0.90f);
                _mainWinRatioOneButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // One summary error is logged for any number of failed controls; the controls that
            // were created stay in their fields and in the window.
            if (!success)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Nulls the collection, window and every control field but leaves _program and _mwin as
        /// they are, so the controller stays bound to its MWin after the call.
        /// </summary>
        public override void RemoveVars()
        {
            _collection = null;

            _mainWinWindow = null;

            _mainWinRenderBgText = null;
            _mainWinNextGameButton = null;
            _mainWinDoneButton = null;
            _mainWinLayoutChoice = null;
            _mainWinCurGameList = null;
            _mainWinShowSpacesButton = null;
            _mainWinPrevGameButton = null;
            _mainWinShowSpaces2Button = null;
            _mainWinSelPosList = null;
            _mainWinSelMaxCardsList = null;
            _mainWinPosRightButton = null;
            _mainWinPosLeftButton = null;
            _mainWinPosUpButton = null;
            _mainWinPosDownButton = null;
            _mainWinCardScaleHScrollbar = null;
            _mainWinXVarHScrollbar = null;
            _mainWinXNextButton = null;
            _mainWinXPrevButton = null;
            _mainWinYVarHScrollbar = null;
            _mainWinYNextButton = null;
            _mainWinYPrevButton = null;
            _mainWinXMinusButton = null;
            _mainWinXPlusButton = null;
            _mainWinYMinusButton = null;
            _mainWinYPlusButton = null;
            _mainWinXMinus2Button = null;
            _mainWinXPlus2Button = null;
            _mainWinYMinus2Button = null;
            _mainWinYPlus2Button = null;
            _mainWinXMinus3Button = null;
            _mainWinXPlus3Button = null;
            _mainWinYMinus3Button = null;
            _mainWinYPlus3Button = null;
            _mainWinScaleMinusButton = null;
            _mainWinScalePlusButton = null;
            _mainWinScaleMinus2Button = null;
            _mainWinScalePlus2Button = null;
            _mainWinScaleMinus3Button = null;
            _mainWinScalePlus3Button = null;
            _mainWinAddCardScaleButton = null;
            _mainWinCopyDesktopButton = null;
            _mainWinRatioHScrollbar = null;
            _mainWinRatioOneButton = null;
        }
    }
}

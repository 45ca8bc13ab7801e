/*
 * Builds the widgets of an upgrade-offer screen. It adds a collection named "Upgrades" to a
 * desktop, puts one fixed 640x480 window called "MainWin" in it, and fills that window with
 * sixteen text labels and push buttons. CreateCollection or AddCollectionToDesktop reads the
 * screen layout from the MWin and picks one of five builder pairs. Each pair adds the window, tags
 * the collection with its own layout, fills the shared button fields through the window's first
 * group, and sets this controller on the window. The tick, render and start callbacks do nothing,
 * and ButtonsCallback acts on no press, so the class itself only lays out the screen. Each builder
 * nulls the fields it fills before filling them, so after a rebuild the fields refer to the latest
 * layout's widgets or stay null where creation failed.
 */
using Engine;
using Engine.GUI;
using System;


namespace Solitaire.GUI
{
    // Upgrade collection controller
    //
    public class UpgradesCollectionController : CollectionController
    {
        // ----- public vars -----------------------------------------------------

        // program, collection etc. vars
        //
        public Program _program;
        /// <summary>
        /// Set only at the end of a successful AddCollectionToDesktop. That method clears it at its
        /// start, and RemoveVars clears it too, so it is null whenever the latest attempt returned
        /// early.
        /// </summary>
        public Collection _collection;
        /// <summary>
        /// Written by whichever AddMainWinWindowToCollection method ran last. Each of them resets
        /// it to null before calling AddWindow, so a failed AddWindow leaves it null rather than
        /// pointing at a window from an earlier build.
        /// </summary>
        public Window _mainWinWindow;
        /// <summary>
        /// The sixteen Button fields from here on are filled by the AddMainWinWindowButtonsToWindow
        /// method that ran last. That method nulls all of them first and then assigns each one from
        /// its own AddButton call. Any single field can therefore be null while its siblings are
        /// set, and code reading them cannot assume they were created together.
        /// </summary>
        public Button _mainWinBg2Text;
        public Button _mainWinBgText;
        /// <summary>
        /// The pack label is created with empty text in every layout, and it sits between the
        /// PrevPack and NextPack arrows in each rectangle set below.
        /// </summary>
        public Button _mainWinPacksText;
        /// <summary>
        /// Details, Purchase and Done are the three PushButton actions, with captions fixed per
        /// layout: "Games List" or "Games", "Instant Upgrade!" and "Later".
        /// </summary>
        public Button _mainWinDetailsButton;
        public Button _mainWinPurchaseButton;
        public Button _mainWinDoneButton;
        /// <summary>
        /// Desc and Price start with the texts "Description:" and "Price:". Their texbut, alignment
        /// and position change between the single-row layouts and the two-column landscape layouts.
        /// </summary>
        public Button _mainWinDescText;
        public Button _mainWinPriceText;
        public Button _mainWinPrevPackButton;
        public Button _mainWinNextPackButton;
        /// <summary>
        /// The game name label starts with the text "Unset" in every layout and uses the "Black"
        /// texbut, between the PrevGame and NextGame arrows.
        /// </summary>
        public Button _mainWinCurGameNameText;
        public Button _mainWinPrevGameButton;
        public Button _mainWinNextGameButton;
        /// <summary>
        /// The three upgrade-box widgets are a "Back3" background with empty text, a label reading
        /// "Upgrade Your App !", and a "Black" area with empty text. All three use text scale 1.3,
        /// 1.42 and alpha 0.75 in every layout.
        /// </summary>
        public Button _mainWinUpgradeBoxBgText;
        public Button _mainWinUpgradeBoxTextText;
        public Button _mainWinUpgradeBoxPicText;

        // -----------------------------------------------------------------------
        // -----------------------------------------------------------------------
        // -----------------------------------------------------------------------
        // -----------------------------------------------------------------------

        // constructors
        //
        public UpgradesCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
        {
            // RemoveVars leaves _program untouched, so it is cleared separately here. It then gets
            // a value from the screens or MWin lookups below.
            _program = null;
            // This calls the class's own override, which nulls the collection, the window and all
            // sixteen button fields before any layout is built.
            RemoveVars();

            // With a null screens, SetScreensVar is skipped, so its assertion is never reached.
            // _program then depends only on the _mwin check below.
            if (screens != null)
            {
                SetScreensVar(screens);
            }

            // When SetScreensVar ran, _mwin was already taken from screens.GetMWin(), and this
            // repeats the same _program assignment. Otherwise _mwin holds whatever the base
            // constructor stored, and a null _mwin leaves _program null.
            if (_mwin != null)
            {
                _program = _mwin._program;
            }
        }

        // constructors
        //
        public UpgradesCollectionController(Screens screens) : base(screens)
        {
            // The same sequence as the other constructor. Only the base call differs, and it
            // receives no MWin, so a non-null _program here relies on _mwin being set by the base
            // constructor or by SetScreensVar.
            _program = null;
            // This clears the collection, window and button references, as in the other
            // constructor.
            RemoveVars();

            if (screens != null)
            {
                SetScreensVar(screens);
            }

            // If neither the base constructor nor SetScreensVar set _mwin, _program stays null
            // from the assignment above.
            if (_mwin != null)
            {
                _program = _mwin._program;
            }
        }

        // ---------------------------------------------------------------------------
        // ----- functions ---------------------------------------------------------
        // ---------------------------------------------------------------------------

        // set screens var
        //
        public void SetScreensVar(Screens screens)
        {
            // Precondition: screens and its MWin must both be non-null. The steps must stay in
            // this order: _mwin is read from screens before _program is read from _mwin, and a
            // null MWin would make that read throw NullReferenceException.
            Log.Assert(screens != null && (screens.GetMWin() != null), "");

            // The base-class screens link, _mwin and _program are all refreshed from this one
            // screens object, so none of them points at an earlier screens or MWin.
            SetScreens(screens);
            _mwin = screens.GetMWin();
            _program = _mwin._program;
        }

        // add collection to screens
        //
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            // Rebinding happens before registering, so _mwin and _program match the screens this
            // controller joins.
            Log.Assert(screens != null, "");

            SetScreensVar(screens);

            // The result is AddScreen's own bool for screenId, passed through unchanged.
            // Registering builds no collection or window; those come from CreateCollection or
            // AddCollectionToDesktop.
            return screens.AddScreen(screenId, this);
        }

        // ---------------------------------------------------------------------------

        // CB function for when controller is added to screens
        //
        public override void StartingCB(object extraData)
        {
        }

        // ---------------------------------------------------------------------------

        // call back tick function
        //
        public override void TickCB()
        {
        }

        // ---------------------------------------------------------------------------

        // callback render function
        //
        public override void RenderCB(RenderStage renderStage)
        {
        }

        // ---------------------------------------------------------------------------

        // callback for when a button is pressed
        //
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            // Returns false for every button and callback info without reading either, so no press
            // is acted on in this class.
            return false;
        }

        // ---------------------------------------------------------------------------

        // create collection
        //
        public override bool CreateCollection(MWin mwinp)
        {
            // A null MWin is logged and reported as false before anything is created.
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return false;
            }

            // Passes the MWin's own desktop. If that is null, AddCollectionToDesktop asks
            // GetDesktop again, logs "Could not get default desktop" and returns null, so false
            // comes back here. True means only that a collection was created: a window or button
            // build that failed inside it still gives true.
            if (this.AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
            {
                return false;
            }

            return true;
        }

        // ---------------------------------------------------------------------------
        // Add collection to desktop, return newly created collection
        //
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            // Cleared first so that any early return below leaves _collection null instead of
            // holding a collection from an earlier call.
            _collection = null;

            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return null;
            }

            Desktop theDesktop;

            // An explicit desktop wins. Only a null one falls back to the MWin's default desktop.
            if (desktop != null)
            {
                theDesktop = desktop;
            }
            else
            {
                // GetDesktop is asked here only when no desktop was passed. A null result stops
                // the method before any collection is added.
                theDesktop = mwinp.GetDesktop();
                if (theDesktop == null)
                {
                    Log.Error("Could not get default desktop");
                    return null;
                }
            }

            // The collection name "Upgrades" also appears in the error logged when this call
            // returns null.
            Collection newCols = theDesktop.AddCollection("Upgrades");

            // Layout selection happens only when AddCollection produced a collection, so the
            // builders below always receive a non-null collection, which they rely on.
            if (newCols != null)
            {
                // Records whether a layout-specific builder ran, so the desktop builder can serve
                // as a last resort further down.
                bool setSomething = false;

                // set screen layout 'type'
                newCols.SetScreenLayout(mwinp.GetScreenLayout());

                // The five checks are separate ifs on the MWin's layout. Assuming GetScreenLayout
                // returns the same value each time, at most one of them matches. Each builder then
                // sets the collection's layout again to its own fixed value, replacing the one
                // copied from the MWin just above. Example: for TabletLandscape only the fifth if
                // matches, the tablet-landscape builder runs, and setSomething becomes true.
                if (mwinp.GetScreenLayout() == Program.Layout.Desktop)
                {
                    // windows and buttons
                    AddMainWinWindowToCollectionNormal(newCols);
                    // Set even if the builder returned null, because its result is not checked. A
                    // failed window still counts as handled here, and the collection is still
                    // stored and returned.
                    setSomething = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.PhonePortrait)
                {
                    // windows and buttons
                    AddMainWinWindowToCollectionIPhonePortrait(newCols);
                    setSomething = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape)
                {
                    // windows and buttons
                    AddMainWinWindowToCollectionIPhoneLandscape(newCols);
                    setSomething = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
                {
                    // windows and buttons
                    AddMainWinWindowToCollectionIPadPortrait(newCols);
                    setSomething = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
                {
                    // windows and buttons
                    AddMainWinWindowToCollectionIPadLandscape(newCols);
                    setSomething = true;
                }

                // Try ios ipad to ios iphone and android tablet to android phone if we didn't set something, in case we don't have first case, a bit hacky
                if (setSomething == false && mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
                {
                    // windows and buttons
                    AddMainWinWindowToCollectionIPhonePortrait(newCols);
                    setSomething = true;
                }
                if (setSomething == false && mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
                {
                    // windows and buttons
                    AddMainWinWindowToCollectionIPhoneLandscape(newCols);
                    setSomething = true;
                }

                // Do desktop by default
                if (setSomething == false)
                {
                    // Reached only when the layout matched none of the five cases above. The
                    // desktop builder then marks the collection Desktop, whatever layout the MWin
                    // reported.
                    AddMainWinWindowToCollectionNormal(newCols);
                    setSomething = true;
                }

            }
            else
            {
                // No collection could be added. _collection stays null from the reset at the
                // start, and CreateCollection turns this null into false.
                Log.Error("Could not create collection 'Upgrades'");
                return null;
            }

            // Stored only here, after a collection exists. A collection whose window or buttons
            // failed to build is still stored and returned.
            _collection = newCols;
            return newCols;
        }

        // ----------------------------
        // Add buttons to window
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            // Unlike AddCollectionToDesktop, this takes the layout as an argument and works on an
            // existing window. It creates no window, sets no collection layout and does not call
            // SetController.
            if (w == null)
            {
                Log.ErrorDoesNotExist();
                return false;
            }

            // Turns true as soon as any branch runs, whatever the button method returned, because
            // those bool results are dropped. The method therefore returns false only for a null
            // window. For example, a PhoneLandscape window whose AddButton calls all fail still
            // gets true.
            bool didSth = false;
            // Each branch replaces all sixteen button fields with widgets in w, so calling this on
            // a second window moves the fields away from the first.
            if (layout == Program.Layout.Desktop) { this.AddMainWinWindowButtonsToWindowNormal(w); didSth = true; }
            if (layout == Program.Layout.PhonePortrait) { this.AddMainWinWindowButtonsToWindowIPhonePortrait(w); didSth = true; }
            if (layout == Program.Layout.PhoneLandscape) { this.AddMainWinWindowButtonsToWindowIPhoneLandscape(w); didSth = true; }
            if (layout == Program.Layout.TabletPortrait) { this.AddMainWinWindowButtonsToWindowIPadPortrait(w); didSth = true; }
            if (layout == Program.Layout.TabletLandscape) { this.AddMainWinWindowButtonsToWindowIPadLandscape(w); didSth = true; }

            // Try ios ipad to ios iphone and android tablet to android phone if we didn't set something, in case we don't have first case, a bit hacky
            if (didSth == false && layout == Program.Layout.TabletPortrait) { this.AddMainWinWindowButtonsToWindowIPhonePortrait(w); didSth = true; }
            if (didSth == false && layout == Program.Layout.TabletLandscape) { this.AddMainWinWindowButtonsToWindowIPhoneLandscape(w); didSth = true; }

            // Do desktop by default
            if (didSth == false) { this.AddMainWinWindowButtonsToWindowNormal(w); didSth = true; }

            // end
            return didSth;
        }

        // ---------------------------------------------------------------------------
        // Add buttons to collection for each supported platform
        //

        // Add buttons
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            // Reset first so a failed AddWindow leaves the field null.
            _mainWinWindow = null;

            // The window covers the full 640x480 area from 0,0, cannot be moved, and has no title
            // bar, hide button or extra button. All five builders use these same CreateInfo
            // values. They differ only in layout tag, title styling and the buttons added, and
            // every button rectangle in this class fits inside 640x480.
            Window.CreateInfo createInfo = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0,
                Y = 0,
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

            // c is dereferenced without a null check. AddCollectionToDesktop only calls the
            // builders with a non-null collection. This call also replaces the layout that
            // AddCollectionToDesktop copied from the MWin with Desktop.
            c.SetScreenLayout(Program.Layout.Desktop);
            // Every layout uses the window name "MainWin".
            _mainWinWindow = c.AddWindow("MainWin", createInfo);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            // Title text gets colour 0,0,0,1 and scale 1. The PhonePortrait builder uses colour
            // 1,1,1,1, and both tablet builders use zero colour and zero scale.
            _mainWinWindow.SetTitleTextColour(0, 0, 0, 1);
            _mainWinWindow.SetTitleTextScale(1, 1);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0, 0);

            // A button failure is only logged. The window is still given this controller and
            // returned, and the buttons that failed are left as null fields.
            if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            // set controller
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// Creates the sixteen Desktop-layout widgets in the window's first group and stores them
        /// in the fields. Each AddButton call takes a name, a button type, a texbut id as in
        /// Window.CreateInfo, an initial text and a rectangle given as x, y, width, height.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            // All sixteen fields are nulled before the null-window check. With a null window, or
            // an AddButton that fails, no field keeps a widget from a previously built layout.
            _mainWinBg2Text = null;
            _mainWinBgText = null;
            _mainWinPacksText = null;
            _mainWinDetailsButton = null;
            _mainWinPurchaseButton = null;
            _mainWinDoneButton = null;
            _mainWinDescText = null;
            _mainWinPriceText = null;
            _mainWinPrevPackButton = null;
            _mainWinNextPackButton = null;
            _mainWinCurGameNameText = null;
            _mainWinPrevGameButton = null;
            _mainWinNextGameButton = null;
            _mainWinUpgradeBoxBgText = null;
            _mainWinUpgradeBoxTextText = null;
            _mainWinUpgradeBoxPicText = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            // Starts true and is switched off by any failed AddButton. Creation carries on through
            // the remaining widgets, so one failure does not stop the others from being made.
            bool setSomething = true;

            // The width is computed: 640 - 2 * 90 = 460, so this strip spans x 90 to 550. That
            // leaves 90 on each side of the 640-wide window, and the strip is 125 high from the
            // top edge.
            _mainWinBg2Text = w.GetFirstGroup().AddButton("Bg2", Button.ButtonType.Text, "Back1", "", 90, 0, 640 - (2 * 90), 125);
            if (_mainWinBg2Text != null)
            {
                _mainWinBg2Text.SetFont("Main");
                _mainWinBg2Text.SetTextColour(1, 1, 1, 1);
                _mainWinBg2Text.SetTextScale(1, 1);
                _mainWinBg2Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The main panel spans x 130 to 510 and y 140 to 435, starting 15 below the top strip,
            // which ends at y 125.
            _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 130, 140, 380, 295);
            if (_mainWinBgText != null)
            {
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1, 1, 1, 1);
                _mainWinBgText.SetTextScale(1, 1);
                _mainWinBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The pack label spans x 180 to 460 at y 10. The PrevPack and NextPack arrows further
            // down sit at 130..170 and 470..510, 10 pixels from either side of it.
            _mainWinPacksText = w.GetFirstGroup().AddButton("Packs", Button.ButtonType.Text, "Back3", "", 180, 10, 280, 30);
            if (_mainWinPacksText != null)
            {
                _mainWinPacksText.SetFont("Main");
                _mainWinPacksText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPacksText.SetTextScale(1, 1);
                _mainWinPacksText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The three action buttons share y 85 and height 30: Details at 95..175, Purchase at
            // 240..400 and Done at 460..540.
            _mainWinDetailsButton = w.GetFirstGroup().AddButton("Details", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Games List", 95, 85, 80, 30);
            if (_mainWinDetailsButton != null)
            {
                _mainWinDetailsButton.SetFont("Main");
                _mainWinDetailsButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDetailsButton.SetTextScale(1, 1);
                _mainWinDetailsButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinPurchaseButton = w.GetFirstGroup().AddButton("Purchase", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Instant Upgrade!", 240, 85, 160, 30);
            if (_mainWinPurchaseButton != null)
            {
                _mainWinPurchaseButton.SetFont("Main");
                _mainWinPurchaseButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPurchaseButton.SetTextScale(1, 1);
                _mainWinPurchaseButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Later", 460, 85, 80, 30);
            if (_mainWinDoneButton != null)
            {
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDoneButton.SetTextScale(1, 1);
                _mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // Desc starts at x 180 like the pack label, and Price (385..460) ends at 460 where the
            // pack label ends. Desc is left-aligned and Price right-aligned, so their text lines
            // up with the label's edges.
            _mainWinDescText = w.GetFirstGroup().AddButton("Desc", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Description:", 180, 50, 200, 30);
            if (_mainWinDescText != null)
            {
                _mainWinDescText.SetFont("Main");
                _mainWinDescText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDescText.SetTextScale(0.9f, 0.9f);
                _mainWinDescText.SetTextAlign(Font.TextAlign.Left);
            }
            else
            {
                setSomething = false;
            }

            // Uses the same text scale of 0.9 as Desc, smaller than the 1 used by the buttons.
            _mainWinPriceText = w.GetFirstGroup().AddButton("Price", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Price:", 385, 50, 75, 30);
            if (_mainWinPriceText != null)
            {
                _mainWinPriceText.SetFont("Main");
                _mainWinPriceText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPriceText.SetTextScale(0.9f, 0.9f);
                _mainWinPriceText.SetTextAlign(Font.TextAlign.Right);
            }
            else
            {
                setSomething = false;
            }

            // This arrow and the NextPack arrow use the same x positions as the PrevGame and
            // NextGame arrows at the bottom, so the two arrow pairs line up vertically.
            _mainWinPrevPackButton = w.GetFirstGroup().AddButton("PrevPack", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "<", 130, 10, 40, 30);
            if (_mainWinPrevPackButton != null)
            {
                _mainWinPrevPackButton.SetFont("Main");
                _mainWinPrevPackButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPrevPackButton.SetTextScale(1, 1);
                _mainWinPrevPackButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinNextPackButton = w.GetFirstGroup().AddButton("NextPack", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", ">", 470, 10, 40, 30);
            if (_mainWinNextPackButton != null)
            {
                _mainWinNextPackButton.SetFont("Main");
                _mainWinNextPackButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinNextPackButton.SetTextScale(1, 1);
                _mainWinNextPackButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The game name row sits at y 440..470, 10 above the bottom of the 480-high window. It
            // is flanked by PrevGame (130..170) and NextGame (470..510) with 5 pixels between
            // each.
            _mainWinCurGameNameText = w.GetFirstGroup().AddButton("CurGameName", Button.ButtonType.Text, "Black", "Unset", 175, 440, 290, 30);
            if (_mainWinCurGameNameText != null)
            {
                _mainWinCurGameNameText.SetFont("Main");
                _mainWinCurGameNameText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCurGameNameText.SetTextScale(0.9f, 0.9f);
                _mainWinCurGameNameText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinPrevGameButton = w.GetFirstGroup().AddButton("PrevGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "<", 130, 440, 40, 30);
            if (_mainWinPrevGameButton != null)
            {
                _mainWinPrevGameButton.SetFont("Main");
                _mainWinPrevGameButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPrevGameButton.SetTextScale(1, 1);
                _mainWinPrevGameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinNextGameButton = w.GetFirstGroup().AddButton("NextGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", ">", 470, 440, 40, 30);
            if (_mainWinNextGameButton != null)
            {
                _mainWinNextGameButton.SetFont("Main");
                _mainWinNextGameButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinNextGameButton.SetTextScale(1, 1);
                _mainWinNextGameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The upgrade box covers 320..615 by 135..215. Its text and picture rows below are
            // inset 10 from its left edge (330) and 10 from its right edge (615 - 10 = 605), at y
            // 140 and 175.
            _mainWinUpgradeBoxBgText = w.GetFirstGroup().AddButton("UpgradeBoxBg", Button.ButtonType.Text, "Back3", "", 320, 135, 295, 80);
            if (_mainWinUpgradeBoxBgText != null)
            {
                _mainWinUpgradeBoxBgText.SetFont("Main");
                _mainWinUpgradeBoxBgText.SetTextColour(1, 1, 1, 0.75f);
                _mainWinUpgradeBoxBgText.SetTextScale(1.3f, 1.42f);
                _mainWinUpgradeBoxBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinUpgradeBoxTextText = w.GetFirstGroup().AddButton("UpgradeBoxText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Upgrade Your App !", 330, 140, 275, 30);
            if (_mainWinUpgradeBoxTextText != null)
            {
                _mainWinUpgradeBoxTextText.SetFont("Main");
                _mainWinUpgradeBoxTextText.SetTextColour(1, 1, 1, 0.75f);
                _mainWinUpgradeBoxTextText.SetTextScale(1.3f, 1.42f);
                _mainWinUpgradeBoxTextText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinUpgradeBoxPicText = w.GetFirstGroup().AddButton("UpgradeBoxPic", Button.ButtonType.Text, "Black", "", 330, 175, 275, 30);
            if (_mainWinUpgradeBoxPicText != null)
            {
                _mainWinUpgradeBoxPicText.SetFont("Main");
                _mainWinUpgradeBoxPicText.SetTextColour(1, 1, 1, 0.75f);
                _mainWinUpgradeBoxPicText.SetTextScale(1.3f, 1.42f);
                _mainWinUpgradeBoxPicText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // Any failed widget makes the whole call return false, but only after every AddButton
            // has been tried.
            if (!setSomething)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        // -----------------------------------------------------------------------

        // Add buttons
        public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
        {
            // The same steps as the Desktop builder, with PhonePortrait as the collection layout.
            // It also resets the window field first, so a failure leaves it null.
            _mainWinWindow = null;

            Window.CreateInfo createInfo = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0,
                Y = 0,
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

            c.SetScreenLayout(Program.Layout.PhonePortrait);
            _mainWinWindow = c.AddWindow("MainWin", createInfo);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            // Title text colour here is 1,1,1,1, where the Desktop and PhoneLandscape builders use
            // 0,0,0,1.
            _mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
            _mainWinWindow.SetTitleTextScale(1, 1);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0, 0);

            // As in the Desktop builder, a button failure is only logged, and the window is still
            // returned with this controller set.
            if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            // set controller
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// Creates the PhonePortrait widgets. They have the same sixteen names, types and initial
        /// texts as the Desktop layout, except that Details reads "Games". The rectangles use the
        /// full 640 width, and most of the interactive controls are 45 high instead of 30.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
        {
            // Nulled first for the same reason as in the Desktop method: no field keeps a widget
            // from an earlier layout.
            _mainWinBg2Text = null;
            _mainWinBgText = null;
            _mainWinPacksText = null;
            _mainWinDetailsButton = null;
            _mainWinPurchaseButton = null;
            _mainWinDoneButton = null;
            _mainWinDescText = null;
            _mainWinPriceText = null;
            _mainWinPrevPackButton = null;
            _mainWinNextPackButton = null;
            _mainWinCurGameNameText = null;
            _mainWinPrevGameButton = null;
            _mainWinNextGameButton = null;
            _mainWinUpgradeBoxBgText = null;
            _mainWinUpgradeBoxTextText = null;
            _mainWinUpgradeBoxPicText = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            // The same rule as in the Desktop method: one failed widget makes the result false,
            // but the rest are still created.
            bool setSomething = true;

            // The top strip spans the whole 640 width and 150 height. Its text scale of 1.8, 2.3
            // differs from the Desktop layout's 1, 1, though its initial text is empty.
            _mainWinBg2Text = w.GetFirstGroup().AddButton("Bg2", Button.ButtonType.Text, "Back1", "", 0, 0, 640, 150);
            if (_mainWinBg2Text != null)
            {
                _mainWinBg2Text.SetFont("Main");
                _mainWinBg2Text.SetTextColour(1, 1, 1, 1);
                _mainWinBg2Text.SetTextScale(1.8f, 2.3f);
                _mainWinBg2Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The main panel spans 80..560 by 165..427 and starts 15 below the top strip.
            _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 80, 165, 480, 262);
            if (_mainWinBgText != null)
            {
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1, 1, 1, 1);
                _mainWinBgText.SetTextScale(1.8f, 2.3f);
                _mainWinBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // In this layout, UseStandardHeight(true) is called on the pack label and arrows, the
            // three action buttons, and the game row controls. It is not called on the
            // backgrounds, Desc, Price or the upgrade-box widgets.
            _mainWinPacksText = w.GetFirstGroup().AddButton("Packs", Button.ButtonType.Text, "Back3", "", 105, 10, 440, 45);
            if (_mainWinPacksText != null)
            {
                _mainWinPacksText.UseStandardHeight(true); 
                _mainWinPacksText.SetFont("Main");
                _mainWinPacksText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPacksText.SetTextScale(1, 1);
                _mainWinPacksText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The action row sits at y 97..142: Details at 15..150, Purchase at 180..460 and Done
            // at 490..625. The outer buttons therefore sit 15 from each window edge (640 - 625 =
            // 15).
            _mainWinDetailsButton = w.GetFirstGroup().AddButton("Details", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Games", 15, 97, 135, 45);
            if (_mainWinDetailsButton != null)
            {
                _mainWinDetailsButton.UseStandardHeight(true);
                _mainWinDetailsButton.SetFont("Main");
                _mainWinDetailsButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDetailsButton.SetTextScale(1, 1);
                _mainWinDetailsButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinPurchaseButton = w.GetFirstGroup().AddButton("Purchase", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Instant Upgrade!", 180, 97, 280, 45);
            if (_mainWinPurchaseButton != null)
            {
                _mainWinPurchaseButton.UseStandardHeight(true);
                _mainWinPurchaseButton.SetFont("Main");
                _mainWinPurchaseButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPurchaseButton.SetTextScale(1, 1);
                _mainWinPurchaseButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Later", 490, 97, 135, 45);
            if (_mainWinDoneButton != null)
            {
                _mainWinDoneButton.UseStandardHeight(true);
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDoneButton.SetTextScale(1, 1);
                _mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // Desc (15..485) and Price (490..625) share y 60. Price ends at 625 like Done and is
            // right-aligned.
            _mainWinDescText = w.GetFirstGroup().AddButton("Desc", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Description:", 15, 60, 470, 30);
            if (_mainWinDescText != null)
            {
                _mainWinDescText.SetFont("Main");
                _mainWinDescText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDescText.SetTextScale(0.9f, 0.9f);
                _mainWinDescText.SetTextAlign(Font.TextAlign.Left);
            }
            else
            {
                setSomething = false;
            }

            _mainWinPriceText = w.GetFirstGroup().AddButton("Price", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Price:", 490, 60, 135, 30);
            if (_mainWinPriceText != null)
            {
                _mainWinPriceText.SetFont("Main");
                _mainWinPriceText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPriceText.SetTextScale(0.9f, 0.9f);
                _mainWinPriceText.SetTextAlign(Font.TextAlign.Right);
            }
            else
            {
                setSomething = false;
            }

            // The pack arrows at 20..90 and 555..625 flank the pack label at 105..545, with gaps
            // of 15 and 10.
            _mainWinPrevPackButton = w.GetFirstGroup().AddButton("PrevPack", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "<", 20, 10, 70, 45);
            if (_mainWinPrevPackButton != null)
            {
                _mainWinPrevPackButton.UseStandardHeight(true);
                _mainWinPrevPackButton.SetFont("Main");
                _mainWinPrevPackButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPrevPackButton.SetTextScale(1, 1);
                _mainWinPrevPackButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinNextPackButton = w.GetFirstGroup().AddButton("NextPack", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", ">", 555, 10, 70, 45);
            if (_mainWinNextPackButton != null)
            {
                _mainWinNextPackButton.UseStandardHeight(true);
                _mainWinNextPackButton.SetFont("Main");
                _mainWinNextPackButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinNextPackButton.SetTextScale(1, 1);
                _mainWinNextPackButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The game name spans 150..490 at y 431..476. PrevGame (80..150) ends exactly where
            // the name starts and NextGame starts exactly where it ends, so this row has no gaps.
            _mainWinCurGameNameText = w.GetFirstGroup().AddButton("CurGameName", Button.ButtonType.Text, "Black", "Unset", 150, 431, 340, 45);
            if (_mainWinCurGameNameText != null)
            {
                _mainWinCurGameNameText.UseStandardHeight(true);
                _mainWinCurGameNameText.SetFont("Main");
                _mainWinCurGameNameText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCurGameNameText.SetTextScale(0.9f, 0.9f);
                _mainWinCurGameNameText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinPrevGameButton = w.GetFirstGroup().AddButton("PrevGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "<", 80, 431, 70, 45);
            if (_mainWinPrevGameButton != null)
            {
                _mainWinPrevGameButton.UseStandardHeight(true);
                _mainWinPrevGameButton.SetFont("Main");
                _mainWinPrevGameButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPrevGameButton.SetTextScale(1, 1);
                _mainWinPrevGameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinNextGameButton = w.GetFirstGroup().AddButton("NextGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", ">", 490, 431, 70, 45);
            if (_mainWinNextGameButton != null)
            {
                _mainWinNextGameButton.UseStandardHeight(true);
                _mainWinNextGameButton.SetFont("Main");
                _mainWinNextGameButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinNextGameButton.SetTextScale(1, 1);
                _mainWinNextGameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The upgrade box covers 280..625 by 195..280. Its text and picture rows use 295..610,
            // an inset of 15 on each side (280 + 15, 625 - 15), at y 200 and 240.
            _mainWinUpgradeBoxBgText = w.GetFirstGroup().AddButton("UpgradeBoxBg", Button.ButtonType.Text, "Back3", "", 280, 195, 345, 85);
            if (_mainWinUpgradeBoxBgText != null)
            {
                _mainWinUpgradeBoxBgText.SetFont("Main");
                _mainWinUpgradeBoxBgText.SetTextColour(1, 1, 1, 0.75f);
                _mainWinUpgradeBoxBgText.SetTextScale(1.3f, 1.42f);
                _mainWinUpgradeBoxBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinUpgradeBoxTextText = w.GetFirstGroup().AddButton("UpgradeBoxText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Upgrade Your App !", 295, 200, 315, 30);
            if (_mainWinUpgradeBoxTextText != null)
            {
                _mainWinUpgradeBoxTextText.SetFont("Main");
                _mainWinUpgradeBoxTextText.SetTextColour(1, 1, 1, 0.75f);
                _mainWinUpgradeBoxTextText.SetTextScale(1.3f, 1.42f);
                _mainWinUpgradeBoxTextText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinUpgradeBoxPicText = w.GetFirstGroup().AddButton("UpgradeBoxPic", Button.ButtonType.Text, "Black", "", 295, 240, 315, 30);
            if (_mainWinUpgradeBoxPicText != null)
            {
                _mainWinUpgradeBoxPicText.SetFont("Main");
                _mainWinUpgradeBoxPicText.SetTextColour(1, 1, 1, 0.75f);
                _mainWinUpgradeBoxPicText.SetTextScale(1.3f, 1.42f);
                _mainWinUpgradeBoxPicText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }


            // As in the Desktop method, false comes back only after every widget was attempted.
            if (!setSomething)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        // Add buttons
        public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
        {
            // The same steps with PhoneLandscape as the collection layout. The title colour is
            // 0,0,0,1, as in the Desktop builder.
            _mainWinWindow = null;

            Window.CreateInfo createInfo = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0,
                Y = 0,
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

            c.SetScreenLayout(Program.Layout.PhoneLandscape);
            _mainWinWindow = c.AddWindow("MainWin", createInfo);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(0, 0, 0, 1);
            _mainWinWindow.SetTitleTextScale(1, 1);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0, 0);

            // A button failure is only logged, and the window is still returned with this
            // controller set.
            if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            // set controller
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// Creates the PhoneLandscape widgets in two columns. The left column, under Bg2 (x
        /// 5..310), holds the pack chooser, Desc, Price and the three action buttons stacked
        /// vertically. The right column, from x 330, holds the upgrade box, the main panel and the
        /// game row.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
        {
            // Nulled first, so a null window or failed AddButton leaves no widget from another
            // layout in these fields.
            _mainWinBg2Text = null;
            _mainWinBgText = null;
            _mainWinPacksText = null;
            _mainWinDetailsButton = null;
            _mainWinPurchaseButton = null;
            _mainWinDoneButton = null;
            _mainWinDescText = null;
            _mainWinPriceText = null;
            _mainWinPrevPackButton = null;
            _mainWinNextPackButton = null;
            _mainWinCurGameNameText = null;
            _mainWinPrevGameButton = null;
            _mainWinNextGameButton = null;
            _mainWinUpgradeBoxBgText = null;
            _mainWinUpgradeBoxTextText = null;
            _mainWinUpgradeBoxPicText = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool setSomething = true;

            // The left column background spans 5..310 by 5..475, leaving a margin of 5 at the
            // left, top and bottom.
            _mainWinBg2Text = w.GetFirstGroup().AddButton("Bg2", Button.ButtonType.Text, "Back1", "", 5, 5, 305, 470);
            if (_mainWinBg2Text != null)
            {
                _mainWinBg2Text.SetFont("Main");
                _mainWinBg2Text.SetTextColour(1, 1, 1, 1);
                _mainWinBg2Text.SetTextScale(1.8f, 2.3f);
                _mainWinBg2Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The main panel spans 330..630 by 120..365, starting 10 below the upgrade box, which
            // ends at y 110.
            _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 330, 120, 300, 245);
            if (_mainWinBgText != null)
            {
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1, 1, 1, 1);
                _mainWinBgText.SetTextScale(1.8f, 2.3f);
                _mainWinBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The pack label spans the left column at 15..300, y 10..70, with the pack arrows
            // under it rather than beside it.
            _mainWinPacksText = w.GetFirstGroup().AddButton("Packs", Button.ButtonType.Text, "Back3", "", 15, 10, 285, 60);
            if (_mainWinPacksText != null)
            {
                _mainWinPacksText.SetFont("Main");
                _mainWinPacksText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPacksText.SetTextScale(1, 1);
                _mainWinPacksText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The action buttons stack at y 280, 345 and 410, each 55 high, leaving 10 between
            // them (280 + 55 + 10 = 345). The last one ends at 465, inside Bg2's bottom edge at
            // 475.
            _mainWinDetailsButton = w.GetFirstGroup().AddButton("Details", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Games List", 15, 280, 285, 55);
            if (_mainWinDetailsButton != null)
            {
                _mainWinDetailsButton.SetFont("Main");
                _mainWinDetailsButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDetailsButton.SetTextScale(1, 1);
                _mainWinDetailsButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinPurchaseButton = w.GetFirstGroup().AddButton("Purchase", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Instant Upgrade!", 15, 345, 285, 55);
            if (_mainWinPurchaseButton != null)
            {
                _mainWinPurchaseButton.SetFont("Main");
                _mainWinPurchaseButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPurchaseButton.SetTextScale(1, 1);
                _mainWinPurchaseButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Later", 15, 410, 285, 55);
            if (_mainWinDoneButton != null)
            {
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDoneButton.SetTextScale(1, 1);
                _mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // Desc and Price use the "Back2" texbut with centred text here. In the Desktop and
            // both portrait layouts they use MWIN_TEXBUT_NONE, left- and right-aligned.
            _mainWinDescText = w.GetFirstGroup().AddButton("Desc", Button.ButtonType.Text, "Back2", "Description:", 15, 145, 285, 55);
            if (_mainWinDescText != null)
            {
                _mainWinDescText.SetFont("Main");
                _mainWinDescText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDescText.SetTextScale(0.9f, 0.9f);
                _mainWinDescText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // Price sits 5 below Desc (145 + 55 + 5 = 205) with the same width and height.
            _mainWinPriceText = w.GetFirstGroup().AddButton("Price", Button.ButtonType.Text, "Back2", "Price:", 15, 205, 285, 55);
            if (_mainWinPriceText != null)
            {
                _mainWinPriceText.SetFont("Main");
                _mainWinPriceText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPriceText.SetTextScale(0.9f, 0.9f);
                _mainWinPriceText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // Only PrevPack calls UseStandardHeight in this layout. It is 50 high, while NextPack
            // is 55.
            _mainWinPrevPackButton = w.GetFirstGroup().AddButton("PrevPack", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "<", 15, 75, 50, 50);
            if (_mainWinPrevPackButton != null)
            {
                _mainWinPrevPackButton.UseStandardHeight(true);
                _mainWinPrevPackButton.SetFont("Main");
                _mainWinPrevPackButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPrevPackButton.SetTextScale(1, 1);
                _mainWinPrevPackButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // NextPack (250..300) ends at the pack label's right edge, just as PrevPack (15..65)
            // starts at its left edge.
            _mainWinNextPackButton = w.GetFirstGroup().AddButton("NextPack", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", ">", 250, 75, 50, 55);
            if (_mainWinNextPackButton != null)
            {
                _mainWinNextPackButton.SetFont("Main");
                _mainWinNextPackButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinNextPackButton.SetTextScale(1, 1);
                _mainWinNextPackButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The game row sits at y 375..430: PrevGame at 330..380, the name at 385..575 and
            // NextGame at 580..630, with 5 between each. It spans the main panel's width.
            _mainWinCurGameNameText = w.GetFirstGroup().AddButton("CurGameName", Button.ButtonType.Text, "Black", "Unset", 385, 375, 190, 55);
            if (_mainWinCurGameNameText != null)
            {
                _mainWinCurGameNameText.SetFont("Main");
                _mainWinCurGameNameText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCurGameNameText.SetTextScale(0.9f, 0.9f);
                _mainWinCurGameNameText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinPrevGameButton = w.GetFirstGroup().AddButton("PrevGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "<", 330, 375, 50, 55);
            if (_mainWinPrevGameButton != null)
            {
                _mainWinPrevGameButton.SetFont("Main");
                _mainWinPrevGameButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPrevGameButton.SetTextScale(1, 1);
                _mainWinPrevGameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinNextGameButton = w.GetFirstGroup().AddButton("NextGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", ">", 580, 375, 50, 55);
            if (_mainWinNextGameButton != null)
            {
                _mainWinNextGameButton.SetFont("Main");
                _mainWinNextGameButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinNextGameButton.SetTextScale(1, 1);
                _mainWinNextGameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The upgrade box covers 330..630 by 10..110. Its text and picture rows at 340..620
            // are inset 10 on each side, at y 20 and 65.
            _mainWinUpgradeBoxBgText = w.GetFirstGroup().AddButton("UpgradeBoxBg", Button.ButtonType.Text, "Back3", "", 330, 10, 300, 100);
            if (_mainWinUpgradeBoxBgText != null)
            {
                _mainWinUpgradeBoxBgText.SetFont("Main");
                _mainWinUpgradeBoxBgText.SetTextColour(1, 1, 1, 0.75f);
                _mainWinUpgradeBoxBgText.SetTextScale(1.3f, 1.42f);
                _mainWinUpgradeBoxBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinUpgradeBoxTextText = w.GetFirstGroup().AddButton("UpgradeBoxText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Upgrade Your App !", 340, 20, 280, 30);
            if (_mainWinUpgradeBoxTextText != null)
            {
                _mainWinUpgradeBoxTextText.SetFont("Main");
                _mainWinUpgradeBoxTextText.SetTextColour(1, 1, 1, 0.75f);
                _mainWinUpgradeBoxTextText.SetTextScale(1.3f, 1.42f);
                _mainWinUpgradeBoxTextText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinUpgradeBoxPicText = w.GetFirstGroup().AddButton("UpgradeBoxPic", Button.ButtonType.Text, "Black", "", 340, 65, 280, 30);
            if (_mainWinUpgradeBoxPicText != null)
            {
                _mainWinUpgradeBoxPicText.SetFont("Main");
                _mainWinUpgradeBoxPicText.SetTextColour(1, 1, 1, 0.75f);
                _mainWinUpgradeBoxPicText.SetTextScale(1.3f, 1.42f);
                _mainWinUpgradeBoxPicText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }


            // As in the other layouts, false comes back only after every widget was attempted.
            if (!setSomething)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        // Add buttons
        public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
        {
            // The same steps with TabletPortrait as the collection layout. The window field is
            // reset first.
            _mainWinWindow = null;

            Window.CreateInfo createInfo = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0,
                Y = 0,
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

            c.SetScreenLayout(Program.Layout.TabletPortrait);
            _mainWinWindow = c.AddWindow("MainWin", createInfo);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            // Title colour is all zeros and title scale is 0, 0, with centred alignment, unlike
            // the phone and Desktop builders.
            _mainWinWindow.SetTitleTextColour(0, 0, 0, 0);
            _mainWinWindow.SetTitleTextScale(0, 0);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0, 0);

            // A button failure is only logged, and the window is still returned with this
            // controller set.
            if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            // set controller
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// Creates the TabletPortrait widgets. They follow the PhonePortrait arrangement with
        /// 30-high controls and reuse the Desktop layout's upgrade-box rectangles.
        /// UseStandardHeight is called on every widget except Bg2, Bg and UpgradeBoxBg.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
        {
            // Nulled first, so no field keeps a widget from an earlier layout.
            _mainWinBg2Text = null;
            _mainWinBgText = null;
            _mainWinPacksText = null;
            _mainWinDetailsButton = null;
            _mainWinPurchaseButton = null;
            _mainWinDoneButton = null;
            _mainWinDescText = null;
            _mainWinPriceText = null;
            _mainWinPrevPackButton = null;
            _mainWinNextPackButton = null;
            _mainWinCurGameNameText = null;
            _mainWinPrevGameButton = null;
            _mainWinNextGameButton = null;
            _mainWinUpgradeBoxBgText = null;
            _mainWinUpgradeBoxTextText = null;
            _mainWinUpgradeBoxPicText = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool setSomething = true;

            // The top strip spans the full width, 0..640 by 0..125.
            _mainWinBg2Text = w.GetFirstGroup().AddButton("Bg2", Button.ButtonType.Text, "Back1", "", 0, 0, 640, 125);
            if (_mainWinBg2Text != null)
            {
                _mainWinBg2Text.SetFont("Main");
                _mainWinBg2Text.SetTextColour(1, 1, 1, 1);
                _mainWinBg2Text.SetTextScale(1.8f, 2.3f);
                _mainWinBg2Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The main panel spans 90..550 by 140..435.
            _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 90, 140, 460, 295);
            if (_mainWinBgText != null)
            {
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1, 1, 1, 1);
                _mainWinBgText.SetTextScale(1.8f, 2.3f);
                _mainWinBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The pack label spans 95..545. The arrows at 20..85 and 560..625 leave 10 and 15
            // pixels to it.
            _mainWinPacksText = w.GetFirstGroup().AddButton("Packs", Button.ButtonType.Text, "Back3", "", 95, 10, 450, 30);
            if (_mainWinPacksText != null)
            {
                _mainWinPacksText.UseStandardHeight(true);
                _mainWinPacksText.SetFont("Main");
                _mainWinPacksText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPacksText.SetTextScale(1, 1);
                _mainWinPacksText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // Details (15..165) and Done (530..625) share y 85 with Purchase between them.
            _mainWinDetailsButton = w.GetFirstGroup().AddButton("Details", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Games List", 15, 85, 150, 30);
            if (_mainWinDetailsButton != null)
            {
                _mainWinDetailsButton.UseStandardHeight(true);
                _mainWinDetailsButton.SetFont("Main");
                _mainWinDetailsButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDetailsButton.SetTextScale(1, 1);
                _mainWinDetailsButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The fractional x centres Purchase between Details and Done: the gap on the left is
            // 242.5 - 165 = 77.5, and the gap on the right is 530 - (242.5 + 210) = 77.5.
            _mainWinPurchaseButton = w.GetFirstGroup().AddButton("Purchase", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Instant Upgrade!", 242.5f, 85, 210, 30);
            if (_mainWinPurchaseButton != null)
            {
                _mainWinPurchaseButton.UseStandardHeight(true);
                _mainWinPurchaseButton.SetFont("Main");
                _mainWinPurchaseButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPurchaseButton.SetTextScale(1, 1);
                _mainWinPurchaseButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Later", 530, 85, 95, 30);
            if (_mainWinDoneButton != null)
            {
                _mainWinDoneButton.UseStandardHeight(true);
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDoneButton.SetTextScale(1, 1);
                _mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // Desc (95..455) runs straight into Price (455..545), and together they line up with
            // the pack label's 95..545 span.
            _mainWinDescText = w.GetFirstGroup().AddButton("Desc", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Description:", 95, 50, 360, 30);
            if (_mainWinDescText != null)
            {
                _mainWinDescText.UseStandardHeight(true);
                _mainWinDescText.SetFont("Main");
                _mainWinDescText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDescText.SetTextScale(0.9f, 0.9f);
                _mainWinDescText.SetTextAlign(Font.TextAlign.Left);
            }
            else
            {
                setSomething = false;
            }

            _mainWinPriceText = w.GetFirstGroup().AddButton("Price", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Price:", 455, 50, 90, 30);
            if (_mainWinPriceText != null)
            {
                _mainWinPriceText.UseStandardHeight(true);
                _mainWinPriceText.SetFont("Main");
                _mainWinPriceText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPriceText.SetTextScale(0.9f, 0.9f);
                _mainWinPriceText.SetTextAlign(Font.TextAlign.Right);
            }
            else
            {
                setSomething = false;
            }

            _mainWinPrevPackButton = w.GetFirstGroup().AddButton("PrevPack", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "<", 20, 10, 65, 30);
            if (_mainWinPrevPackButton != null)
            {
                _mainWinPrevPackButton.UseStandardHeight(true);
                _mainWinPrevPackButton.SetFont("Main");
                _mainWinPrevPackButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPrevPackButton.SetTextScale(1, 1);
                _mainWinPrevPackButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinNextPackButton = w.GetFirstGroup().AddButton("NextPack", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", ">", 560, 10, 65, 30);
            if (_mainWinNextPackButton != null)
            {
                _mainWinNextPackButton.UseStandardHeight(true);
                _mainWinNextPackButton.SetFont("Main");
                _mainWinNextPackButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinNextPackButton.SetTextScale(1, 1);
                _mainWinNextPackButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The game row sits at y 440: PrevGame at 90..155, the name at 160..480 and NextGame
            // at 485..550, 5 apart.
            _mainWinCurGameNameText = w.GetFirstGroup().AddButton("CurGameName", Button.ButtonType.Text, "Black", "Unset", 160, 440, 320, 30);
            if (_mainWinCurGameNameText != null)
            {
                _mainWinCurGameNameText.UseStandardHeight(true);
                _mainWinCurGameNameText.SetFont("Main");
                _mainWinCurGameNameText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCurGameNameText.SetTextScale(0.9f, 0.9f);
                _mainWinCurGameNameText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinPrevGameButton = w.GetFirstGroup().AddButton("PrevGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "<", 90, 440, 65, 30);
            if (_mainWinPrevGameButton != null)
            {
                _mainWinPrevGameButton.UseStandardHeight(true);
                _mainWinPrevGameButton.SetFont("Main");
                _mainWinPrevGameButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPrevGameButton.SetTextScale(1, 1);
                _mainWinPrevGameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinNextGameButton = w.GetFirstGroup().AddButton("NextGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", ">", 485, 440, 65, 30);
            if (_mainWinNextGameButton != null)
            {
                _mainWinNextGameButton.UseStandardHeight(true);
                _mainWinNextGameButton.SetFont("Main");
                _mainWinNextGameButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinNextGameButton.SetTextScale(1, 1);
                _mainWinNextGameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // These upgrade-box rectangles equal the Desktop layout's: the box covers 320..615 by
            // 135..215, and the rows cover 330..605 at y 140 and 175.
            _mainWinUpgradeBoxBgText = w.GetFirstGroup().AddButton("UpgradeBoxBg", Button.ButtonType.Text, "Back3", "", 320, 135, 295, 80);
            if (_mainWinUpgradeBoxBgText != null)
            {
                _mainWinUpgradeBoxBgText.SetFont("Main");
                _mainWinUpgradeBoxBgText.SetTextColour(1, 1, 1, 0.75f);
                _mainWinUpgradeBoxBgText.SetTextScale(1.3f, 1.42f);
                _mainWinUpgradeBoxBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinUpgradeBoxTextText = w.GetFirstGroup().AddButton("UpgradeBoxText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Upgrade Your App !", 330, 140, 275, 30);
            if (_mainWinUpgradeBoxTextText != null)
            {
                _mainWinUpgradeBoxTextText.UseStandardHeight(true);
                _mainWinUpgradeBoxTextText.SetFont("Main");
                _mainWinUpgradeBoxTextText.SetTextColour(1, 1, 1, 0.75f);
                _mainWinUpgradeBoxTextText.SetTextScale(1.3f, 1.42f);
                _mainWinUpgradeBoxTextText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinUpgradeBoxPicText = w.GetFirstGroup().AddButton("UpgradeBoxPic", Button.ButtonType.Text, "Black", "", 330, 175, 275, 30);
            if (_mainWinUpgradeBoxPicText != null)
            {
                _mainWinUpgradeBoxPicText.UseStandardHeight(true);
                _mainWinUpgradeBoxPicText.SetFont("Main");
                _mainWinUpgradeBoxPicText.SetTextColour(1, 1, 1, 0.75f);
                _mainWinUpgradeBoxPicText.SetTextScale(1.3f, 1.42f);
                _mainWinUpgradeBoxPicText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // As in the other layouts, false comes back only after every widget was attempted.
            if (!setSomething)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        // Add buttons
        public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
        {
            // The same steps with TabletLandscape as the collection layout. Title styling matches
            // the TabletPortrait builder.
            _mainWinWindow = null;

            Window.CreateInfo createInfo = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0,
                Y = 0,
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

            c.SetScreenLayout(Program.Layout.TabletLandscape);
            _mainWinWindow = c.AddWindow("MainWin", createInfo);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(0, 0, 0, 0);
            _mainWinWindow.SetTitleTextScale(0, 0);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0, 0);

            // A button failure is only logged, and the window is still returned with this
            // controller set.
            if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            // set controller
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// Creates the TabletLandscape widgets. They use the two-column arrangement of
        /// PhoneLandscape with a narrower left column (Bg2 at 5..255), and this layout makes no
        /// UseStandardHeight calls.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
        {
            // Nulled first, so a null window or failed AddButton leaves no widget from another
            // layout.
            _mainWinBg2Text = null;
            _mainWinBgText = null;
            _mainWinPacksText = null;
            _mainWinDetailsButton = null;
            _mainWinPurchaseButton = null;
            _mainWinDoneButton = null;
            _mainWinDescText = null;
            _mainWinPriceText = null;
            _mainWinPrevPackButton = null;
            _mainWinNextPackButton = null;
            _mainWinCurGameNameText = null;
            _mainWinPrevGameButton = null;
            _mainWinNextGameButton = null;
            _mainWinUpgradeBoxBgText = null;
            _mainWinUpgradeBoxTextText = null;
            _mainWinUpgradeBoxPicText = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool setSomething = true;

            // The left column background spans 5..255 by 5..475.
            _mainWinBg2Text = w.GetFirstGroup().AddButton("Bg2", Button.ButtonType.Text, "Back1", "", 5, 5, 250, 470);
            if (_mainWinBg2Text != null)
            {
                _mainWinBg2Text.SetFont("Main");
                _mainWinBg2Text.SetTextColour(1, 1, 1, 1);
                _mainWinBg2Text.SetTextScale(1.8f, 2.3f);
                _mainWinBg2Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The main panel spans 275..625 by 125..365, starting 30 below the upgrade box, which
            // ends at y 95.
            _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 275, 125, 350, 240);
            if (_mainWinBgText != null)
            {
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1, 1, 1, 1);
                _mainWinBgText.SetTextScale(1.8f, 2.3f);
                _mainWinBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The pack label spans 15..245 at y 10..60. PrevPack (15..65) and NextPack (195..245)
            // sit below it at y 65, each flush with one of its edges.
            _mainWinPacksText = w.GetFirstGroup().AddButton("Packs", Button.ButtonType.Text, "Back3", "", 15, 10, 230, 50);
            if (_mainWinPacksText != null)
            {
                _mainWinPacksText.SetFont("Main");
                _mainWinPacksText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPacksText.SetTextScale(1, 1);
                _mainWinPacksText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The action buttons are 170 wide at x 45, centred in the 15..245 column: (15 + 245) /
            // 2 = 130 = 45 + 170 / 2. They stack at y 300, 360 and 420 with 15 between them.
            _mainWinDetailsButton = w.GetFirstGroup().AddButton("Details", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Games List", 45, 300, 170, 45);
            if (_mainWinDetailsButton != null)
            {
                _mainWinDetailsButton.SetFont("Main");
                _mainWinDetailsButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDetailsButton.SetTextScale(1, 1);
                _mainWinDetailsButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinPurchaseButton = w.GetFirstGroup().AddButton("Purchase", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Instant Upgrade!", 45, 360, 170, 45);
            if (_mainWinPurchaseButton != null)
            {
                _mainWinPurchaseButton.SetFont("Main");
                _mainWinPurchaseButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPurchaseButton.SetTextScale(1, 1);
                _mainWinPurchaseButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Later", 45, 420, 170, 45);
            if (_mainWinDoneButton != null)
            {
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDoneButton.SetTextScale(1, 1);
                _mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // Desc and Price stack at y 145 and 195, 45 high, with "Back2" and centred text as in
            // PhoneLandscape.
            _mainWinDescText = w.GetFirstGroup().AddButton("Desc", Button.ButtonType.Text, "Back2", "Description:", 15, 145, 230, 45);
            if (_mainWinDescText != null)
            {
                _mainWinDescText.SetFont("Main");
                _mainWinDescText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDescText.SetTextScale(0.9f, 0.9f);
                _mainWinDescText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinPriceText = w.GetFirstGroup().AddButton("Price", Button.ButtonType.Text, "Back2", "Price:", 15, 195, 230, 45);
            if (_mainWinPriceText != null)
            {
                _mainWinPriceText.SetFont("Main");
                _mainWinPriceText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPriceText.SetTextScale(0.9f, 0.9f);
                _mainWinPriceText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinPrevPackButton = w.GetFirstGroup().AddButton("PrevPack", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "<", 15, 65, 50, 45);
            if (_mainWinPrevPackButton != null)
            {
                _mainWinPrevPackButton.SetFont("Main");
                _mainWinPrevPackButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPrevPackButton.SetTextScale(1, 1);
                _mainWinPrevPackButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinNextPackButton = w.GetFirstGroup().AddButton("NextPack", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", ">", 195, 65, 50, 45);
            if (_mainWinNextPackButton != null)
            {
                _mainWinNextPackButton.SetFont("Main");
                _mainWinNextPackButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinNextPackButton.SetTextScale(1, 1);
                _mainWinNextPackButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The game row sits at y 380: PrevGame at 275..325, the name at 330..570 and NextGame
            // at 575..625. They are 5 apart and span the main panel's width.
            _mainWinCurGameNameText = w.GetFirstGroup().AddButton("CurGameName", Button.ButtonType.Text, "Black", "Unset", 330, 380, 240, 45);
            if (_mainWinCurGameNameText != null)
            {
                _mainWinCurGameNameText.SetFont("Main");
                _mainWinCurGameNameText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCurGameNameText.SetTextScale(0.9f, 0.9f);
                _mainWinCurGameNameText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinPrevGameButton = w.GetFirstGroup().AddButton("PrevGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "<", 275, 380, 50, 45);
            if (_mainWinPrevGameButton != null)
            {
                _mainWinPrevGameButton.SetFont("Main");
                _mainWinPrevGameButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinPrevGameButton.SetTextScale(1, 1);
                _mainWinPrevGameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinNextGameButton = w.GetFirstGroup().AddButton("NextGame", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", ">", 575, 380, 50, 45);
            if (_mainWinNextGameButton != null)
            {
                _mainWinNextGameButton.SetFont("Main");
                _mainWinNextGameButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinNextGameButton.SetTextScale(1, 1);
                _mainWinNextGameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // The upgrade box covers 300..595 by 15..95. The rows at 310..585 are inset 10 on each
            // side, at y 20 and 55.
            _mainWinUpgradeBoxBgText = w.GetFirstGroup().AddButton("UpgradeBoxBg", Button.ButtonType.Text, "Back3", "", 300, 15, 295, 80);
            if (_mainWinUpgradeBoxBgText != null)
            {
                _mainWinUpgradeBoxBgText.SetFont("Main");
                _mainWinUpgradeBoxBgText.SetTextColour(1, 1, 1, 0.75f);
                _mainWinUpgradeBoxBgText.SetTextScale(1.3f, 1.42f);
                _mainWinUpgradeBoxBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinUpgradeBoxTextText = w.GetFirstGroup().AddButton("UpgradeBoxText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Upgrade Your App !", 310, 20, 275, 30);
            if (_mainWinUpgradeBoxTextText != null)
            {
                _mainWinUpgradeBoxTextText.SetFont("Main");
                _mainWinUpgradeBoxTextText.SetTextColour(1, 1, 1, 0.75f);
                _mainWinUpgradeBoxTextText.SetTextScale(1.3f, 1.42f);
                _mainWinUpgradeBoxTextText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            _mainWinUpgradeBoxPicText = w.GetFirstGroup().AddButton("UpgradeBoxPic", Button.ButtonType.Text, "Black", "", 310, 55, 275, 30);
            if (_mainWinUpgradeBoxPicText != null)
            {
                _mainWinUpgradeBoxPicText.SetFont("Main");
                _mainWinUpgradeBoxPicText.SetTextColour(1, 1, 1, 0.75f);
                _mainWinUpgradeBoxPicText.SetTextScale(1.3f, 1.42f);
                _mainWinUpgradeBoxPicText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                setSomething = false;
            }

            // As in the other layouts, false comes back only after every widget was attempted.
            if (!setSomething)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        // -----------------------------------------------------------------------

        // remove variables and their contents
        //
        public override void RemoveVars()
        {
            // Only drops references: it calls nothing on the collection, window or buttons, and it
            // leaves _program as it is. The constructors call it before _program is set.
            _collection = null;
            _mainWinWindow = null;
            _mainWinBg2Text = null;
            _mainWinBgText = null;
            _mainWinPacksText = null;
            _mainWinDetailsButton = null;
            _mainWinPurchaseButton = null;
            _mainWinDoneButton = null;
            _mainWinDescText = null;
            _mainWinPriceText = null;
            _mainWinPrevPackButton = null;
            _mainWinNextPackButton = null;
            _mainWinCurGameNameText = null;
            _mainWinPrevGameButton = null;
            _mainWinNextGameButton = null;
            _mainWinUpgradeBoxBgText = null;
            _mainWinUpgradeBoxTextText = null;
            _mainWinUpgradeBoxPicText = null;
        }

        // -----------------------------------------------------------------------

    }
}

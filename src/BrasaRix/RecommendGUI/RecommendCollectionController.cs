/*
 * Builds and holds the Recommend screen: a collection with one window, which holds a contacts tab
 * panel, an add-contact push button, a verified-contacts text and a "?" push button. A controller
 * can be created without Screens; SetScreensVar or AddToScreens attaches it later and caches the
 * Screens' MWin and that MWin's program. CreateCollection or AddCollectionToDesktop then makes the
 * collection on a desktop and picks one of five window builders from the MWin's screen layout.
 * Each window builder calls its matching button builder and stores what it makes in the public
 * fields. RemoveVars and the start of each builder reset those fields to null, and the per-frame
 * callbacks are empty.
 */
using Engine;
using Engine.GUI;

using System;

#region Class RecommendCollectionController

namespace BrasaRix.RecommendGUI
    {
    /// <summary>
    /// RecommendCollectionController
    /// </summary>
    public class RecommendCollectionController : CollectionController
    {
        ////////////////////////////////////////////////////////////
        // Variables

        // RecommendCollectionController
        public Program _program;

        // Collections
        public Collection _collection;

        // Windows
        public Window _mainWinWindow;

        // Buttons
        // MainWin
        public Button _mainWinAddContactButton;

        // TabPanels
        // MainWin
        public TabPanel _mainWinContactsTabPanel;
        
        // Texts
        // MainWin
        public Button _mainWinNumVerifiedTextText;
        /// <summary>
        /// These widget fields hold whatever the last button builder made. Each builder nulls all
        /// four before it adds anything, so a widget that fails to add is left null rather than
        /// pointing at a widget from an earlier window.
        /// </summary>
        public Button _mainWinVerifyInfoButton;

        ////////////////////////////////////////////////////////////
        // General functions

        /// <summary>
        /// Constructor For Desktop
        /// screens can be null - can set screens later with SetScreensVar()
        /// </summary>
        public RecommendCollectionController(MWin mwin, Screens screens): base(mwin, screens)
        {// Constructor For Desktop
            // Both constructors reset state the same way. _program is nulled, then RemoveVars
            // clears the collection, window and widget fields, so the controller holds nothing
            // until the builders run.
            _program = null;

            // Remove all:
            RemoveVars();

            // With null screens the controller stays detached. SetScreensVar or AddToScreens must
            // run before the controller can get its MWin and program from Screens.
            if (screens != null)
            {// screens != null
                // SetScreensVar also sets _mwin and _program from the Screens' MWin. The block
                // below then reads the same program a second time, which leaves the value
                // unchanged.
                SetScreensVar(screens);
            }// screens != null

            // mwin
            if (_mwin != null)
            {// mwin != null
                // This runs whenever _mwin is non-null at this point, whether it was already set
                // or SetScreensVar just set it. The program always comes from that MWin, not from
                // screens directly.
                _program = _mwin._program;
            }// mwin != null
        }// Constructor For Desktop

        /// <summary>
        /// Constructor
        /// screens can be null - can set screens later with SetScreensVar()
        /// </summary>
        public RecommendCollectionController(Screens screens): base(screens)
        {// Constructor
            // This follows the same sequence as the desktop constructor, but only the Screens goes
            // to the base. With null screens, _program stays null unless _mwin is already non-null
            // here.
            _program = null;

            // Remove all:
            RemoveVars();

            // A null screens skips the attach step. The controller gets its MWin and program only
            // when SetScreensVar or AddToScreens is called later.
            if (screens != null)
            {// screens != null
                SetScreensVar(screens);
            }// screens != null

            // mwin
            if (_mwin != null)
            {// mwin != null
                // _program is taken only from _mwin. With neither Screens nor MWin available, it
                // stays at the null set at the top of the constructor.
                _program = _mwin._program;
            }// mwin != null
        }// Constructor

        /// <summary>
        /// SetScreensVar
        /// </summary>
        public void SetScreensVar(Screens screens)
        {// SetScreensVar()
            // Error checks
            Log.Assert(screens != null && screens.GetMWin() != null, "RecommendCollectionController.SetScreensVar() the Screens or MWin is null");

            // The Screens goes to the base first, then the MWin is read from the same Screens.
            // After this call, the controller's _mwin and the Screens it was last given therefore
            // agree.
            SetScreens(screens);

            // This replaces any MWin passed to the constructor. The assert above states the
            // precondition that screens and its MWin are both non-null, since this line and the
            // next dereference them.
            _mwin = screens.GetMWin();
            // _program follows the new MWin. Calling SetScreensVar again with another Screens
            // moves all three references together.
            _program = _mwin._program;
        }// SetScreensVar()

        /// <summary>
        /// AddToScreens
        /// </summary>
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {// AddToScreens()
            // Error checks
            Log.Assert(screens != null, "RecommendCollectionController.AddToScreens() the Screens is null");

            // Attaching first means _mwin and _program are already set before AddScreen can
            // register this controller under screenId.
            SetScreensVar(screens);

            // The result of AddScreen is passed back unchanged. This method adds no check of its
            // own on screenId and does not build the collection.
            return screens.AddScreen(screenId, this);
        }// AddToScreens()

        /// <summary>
        /// StartingCB
        /// Called by Screens when it brings the Controller to the foreground
        /// or after creation
        /// </summary>
        public override void StartingCB(object extraData)
        {// StartingCB()
        }// StartingCB()

        /// <summary>
        /// TickCB
        /// </summary>
        public override void TickCB()
        {// TickCB()
        }// TickCB()

        /// <summary>
        /// RenderCB
        /// </summary>
        public override void RenderCB(RenderStage renderStage)
        {// RenderCB()
        }// RenderCB()

        /// <summary>
        /// ButtonsCallback
        /// Callback for buttons
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {// ButtonsCallback()
            // Every button and callback info gets false. No widget of this screen, including the
            // add-contact and "?" buttons, has any press handling in this method.
            return false;
        }// ButtonsCallback()

        /// <summary>
        /// CreateCollection
        /// Add Collections to Desktop
        /// </summary>
        public override bool CreateCollection(MWin mwinp)
        {// CreateCollection()
            // A null MWin is logged and reported as false before any desktop lookup takes place.
            if (mwinp == null)
            {// No mwin
                Log.Error("No mwinp");
                return false;
            }// No mwin

            // The MWin's desktop is passed as the explicit target. If it is null,
            // AddCollectionToDesktop asks the same MWin again, logs that there is no default
            // desktop and returns null, so this also ends in false.
            if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
            {// Error
                return false;
            }// Error

            // True means only that a collection was created. A window or widget failure inside the
            // builders is logged there but does not reach this result.
            return true;
        }// CreateCollection()

        ////////////////////////////////////////////////////////////
        // Game functions

        /// <summary>
        /// AddCollectionToDesktop()
        /// </summary>
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {// AddCollectionToDesktop()
            // This is cleared first so that every early return leaves _collection null instead of
            // a collection from an earlier call.
            _collection = null;

            if (mwinp == null)
            {// Error
                Log.Error("No mwinp");
                return null;
            }// Error

            Desktop desk;
            // An explicit desktop wins. A null desktop means the MWin's default desktop is used,
            // and that desktop must exist or the method returns null.
            if (desktop != null)
            {// desktop != null
                desk = desktop;
            }// desktop != null
            else
            {// desktop == null
                desk = mwinp.GetDesktop();
                if (desk == null)
                {// Error
                    Log.Error("Could not get default desktop");
                    return null;
                }// Error
            }// desktop == null

            // Collection
            Collection col = desk.AddCollection("Recommend");
            // The layout dispatch runs only on a created collection. A failed AddCollection is
            // logged in the else branch and returns null, with _collection left at the null set
            // above.
            if (col != null)
            {// col != null
                // This layout is provisional, because every window builder below calls
                // SetScreenLayout again with its own fixed value. For example, an MWin layout of
                // Normal leaves the collection set to Desktop by the Normal builder.
                col.SetScreenLayout(mwinp.GetScreenLayout());
                // addedLayout records whether any branch has run. The final branch uses it to
                // catch layouts that none of the comparisons match.
                bool addedLayout = false;

                // Which layout
                if (mwinp.GetScreenLayout() == Program.Layout.Normal)
                {// Normal
                    // The returned window is not checked here. If the builder returns null, the
                    // collection is still stored and returned, with _mainWinWindow left null.
                    AddMainWinWindowToCollectionNormal(col);
                    addedLayout = true;
                }// Normal

                // IPhonePortrait
                if (mwinp.GetScreenLayout() == Program.Layout.PhonePortrait)
                {// IPhonePortrait
                    // PhonePortrait gets the window with the short title and a tab panel 620 wide
                    // above a bottom row of three widgets.
                    AddMainWinWindowToCollectionIPhonePortrait(col);
                    addedLayout = true;
                }// IPhonePortrait

                // IPhoneLandscape
                if (mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape)
                {// IPhoneLandscape
                    // PhoneLandscape gets a window starting at y 55, the largest top offset of the
                    // five builders, and so the shortest window (425).
                    AddMainWinWindowToCollectionIPhoneLandscape(col);
                    addedLayout = true;
                }// IPhoneLandscape

                // IPadPortrait
                if (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
                {// IPadPortrait
                    // TabletPortrait gets the window whose tab panel is 630 wide, the widest of
                    // the five builders.
                    AddMainWinWindowToCollectionIPadPortrait(col);
                    addedLayout = true;
                }// IPadPortrait

                // IPadLandscape
                if (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
                {// IPadLandscape
                    // TabletLandscape gets a window starting at y 40, with a tab panel 375 high.
                    AddMainWinWindowToCollectionIPadLandscape(col);
                    addedLayout = true;
                }// IPadLandscape

                // Extra: tablet layouts fall back to the phone menus
                if (!addedLayout && mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
                {// iphoneportrait
                    AddMainWinWindowToCollectionIPhonePortrait(col);
                    addedLayout = true;
                }// iphoneportrait
                if (!addedLayout && mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
                {// iphonelandscape
                    AddMainWinWindowToCollectionIPhoneLandscape(col);
                    addedLayout = true;
                }// iphonelandscape

                // Unrecognised
                if (!addedLayout)
                {// Unrecognised
                    // Any layout that matches none of the five comparisons gets the Normal window.
                    // That builder then sets the collection's layout to Desktop.
                    AddMainWinWindowToCollectionNormal(col);
                    addedLayout = true;
                }// Unrecognised
            }// col != null
            else
            {// col == null
                Log.Error("Could not create collection 'Recommend'");
                return null;
            }// col == null
            // The collection is stored only after it exists. By now the window and widget fields
            // hold what the selected builder just made.
            _collection = col;

            return col;
        }// AddCollectionToDesktop()

        /// <summary>
        /// AddMainWinWindowButtonsToWindowForLayout()
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {// AddMainWinWindowButtonsToWindowForLayout()
            // Error check
            if (w == null)
            {// Error
                // A null window is the only case in which this method returns false.
                Log.ErrorDoesNotExist();
                return false;
            }// Error

            // addedLayout follows the same pattern as in AddCollectionToDesktop. Here it selects
            // only a button builder, not a window builder.
            bool addedLayout = false;

            // Which layout
            if (layout == Program.Layout.Normal)
            {// Normal
                // Unlike AddCollectionToDesktop, this dispatch adds widgets to an existing window.
                // It neither sets the collection layout nor attaches the controller to the window.
                AddMainWinWindowButtonsToWindowNormal(w);
                addedLayout = true;
            }// Normal

            // IPhonePortrait
            if (layout == Program.Layout.PhonePortrait)
            {// IPhonePortrait
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                addedLayout = true;
            }// IPhonePortrait

            // IPhoneLandscape
            if (layout == Program.Layout.PhoneLandscape)
            {// IPhoneLandscape
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                addedLayout = true;
            }// IPhoneLandscape

            // IPadPortrait
            if (layout == Program.Layout.TabletPortrait)
            {// IPadPortrait
                AddMainWinWindowButtonsToWindowIPadPortrait(w);
                addedLayout = true;
            }// IPadPortrait

            // IPadLandscape
            if (layout == Program.Layout.TabletLandscape)
            {// IPadLandscape
                AddMainWinWindowButtonsToWindowIPadLandscape(w);
                addedLayout = true;
            }// IPadLandscape

            // Extra: tablet layouts fall back to the phone menus
            if (!addedLayout && layout == Program.Layout.TabletPortrait)
            {// iphoneportrait
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                addedLayout = true;
            }// iphoneportrait
            if (!addedLayout && layout == Program.Layout.TabletLandscape)
            {// iphonelandscape
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                addedLayout = true;
            }// iphonelandscape

            // Unrecognised
            if (!addedLayout)
            {// Unrecognised
                AddMainWinWindowButtonsToWindowNormal(w);
                addedLayout = true;
            }// Unrecognised

            // Each builder's own bool is dropped, and the final branch always sets addedLayout.
            // For a non-null window this result is therefore true even if a widget failed to add;
            // the builders log such failures themselves.
            return addedLayout;
        }// AddMainWinWindowButtonsToWindowForLayout()

        /// <summary>
        /// AddMainWinWindowToCollectionNormal
        /// </summary>
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {// AddMainWinWindowToCollectionNormal()
            // The field is nulled first so that a failed AddWindow leaves no window from an
            // earlier build in it.
            _mainWinWindow = null;

            // Y + H is 480 in every window builder: 30 + 450 here, and 50 + 430, 55 + 425, 35 +
            // 445 and 40 + 440 in the others. X is always 0 and W is 640, so a larger top offset
            // gives a shorter window.
            Window.CreateInfo createMainWinWindow = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0.0f,
                Y = 30.0f,
                W = 640.0f,
                H = 450.0f,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = false,
                HasTitleBar = true,

                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",

                TitleFontId ="Main",

                TitleStr = "Recommend the Game",
                HideButtonStr = "Back",
                ExtraButtonStr = null,

                TitleLangToken = "Recommend_Title",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = null
            };
            
            // The collection layout is overwritten with Desktop here. This replaces the value
            // AddCollectionToDesktop copied from the MWin.
            c.SetScreenLayout(Engine.Program.Layout.Desktop);
            // Every window builder uses the window name "MainWin". The window is added to the
            // collection passed in, not to _collection.
            _mainWinWindow = c.AddWindow("MainWin", createMainWinWindow);
            if (_mainWinWindow == null)
            {// Error
                Log.Error("Could not add window");
                return null;
            }// Error
            // The title text is white at 0.7 alpha. Every text colour set in this file uses these
            // same four values.
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            // A widget failure is logged but not returned. The window still gets its controller
            // and is returned, so the caller may receive a window with only some of its widgets.
            if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
            {// !AddMainWinWindowButtonsToWindowNormal()
                Log.Error("Could not add buttons to window");
            }// !AddMainWinWindowButtonsToWindowNormal()
            // The controller is attached after the widgets exist. The same window is both returned
            // and held in _mainWinWindow.
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }// AddMainWinWindowToCollectionNormal()

        /// <summary>
        /// AddMainWinWindowButtonsToWindowNormal
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {// AddMainWinWindowButtonsToWindowNormal()
            // All four widget fields are nulled before the null-window check, so even a false
            // return leaves them null.
            _mainWinAddContactButton = null;

            _mainWinContactsTabPanel = null;

            _mainWinNumVerifiedTextText = null;
            _mainWinVerifyInfoButton = null;

            if (w == null)
            {// Error
                Log.Error("No window");
                return false;
            }// Error

            // addedAll starts true and can only turn false. Every widget is still tried after an
            // earlier one fails, and one error message covers them all.
            bool addedAll = true;
            
            // _mainWinAddContactButton
            _mainWinAddContactButton = w.GetFirstGroup().AddButton("AddContact", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 567.0f, 379.0f, 55.0f, 20.0f);
            // In Normal, the add-contact button spans x 567 to 622 (567 + 55). That places it
            // right of the tab panel's right edge at 560 (80 + 480), 20 high at y 379.
            if (_mainWinAddContactButton != null)
            {// _mainWinAddContactButton != null
                // Only the standard-height flag is set here. The landscape and tablet builders
                // also set the standard-width flag on their push buttons.
                _mainWinAddContactButton.UseStandardHeight(true);
                _mainWinAddContactButton.SetFont("Main");
                _mainWinAddContactButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinAddContactButton.SetTextScale(1.0f, 1.0f);
                _mainWinAddContactButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }// _mainWinAddContactButton != null
            else
            {// _mainWinAddContactButton == null
                addedAll = false;
            }// _mainWinAddContactButton == null

            // _mainWinContactsTabPanel
            _mainWinContactsTabPanel = w.GetFirstGroup().AddTabPanel("Contacts", "MWIN_TEXBUT_DEFAULT", 80.0f, 10.0f, 480.0f, 390.0f);
            // The tab panel spans x 80 to 560 and y 10 to 400 (10 + 390). This leaves the strip
            // from y 415 free for the verified text and the "?" button.
            if (_mainWinContactsTabPanel != null)
            {// _mainWinContactsTabPanel != null
                _mainWinContactsTabPanel.SetFont("Main");
                _mainWinContactsTabPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinContactsTabPanel.SetTextScale(1.0f, 1.0f);
                _mainWinContactsTabPanel.SetTextAlign(Engine.Font.TextAlign.Center);
            }// _mainWinContactsTabPanel != null
            else
            {// _mainWinContactsTabPanel == null
                addedAll = false;
            }// _mainWinContactsTabPanel == null

            // NumVerified
            _mainWinNumVerifiedTextText = w.GetFirstGroup().AddButton("NumVerifiedText", Button.ButtonType.Text, "Back4", "Verified contacts", 215.0f, 415.0f, 210.0f, 25.0f);
            // The text spans x 215 to 425 (215 + 210), and the "?" button starts at 430, leaving a
            // 5-unit gap. The text's centre, 215 + 105 = 320, is the middle of the 640-wide
            // window.
            if (_mainWinNumVerifiedTextText != null)
            {// _mainWinNumVerifiedTextText != null
                _mainWinNumVerifiedTextText.SetFont("Main");
                _mainWinNumVerifiedTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                // Normal is the only builder that draws this text at 0.9 scale and without the
                // standard-height flag. The other four use 1.0 and set that flag.
                _mainWinNumVerifiedTextText.SetTextScale(0.9f, 0.9f);
                _mainWinNumVerifiedTextText.SetTextAlign(Engine.Font.TextAlign.Center);
                // The literal string passed to AddButton and this language token are both set on
                // the same text widget. The same token name is used in all five builders.
                _mainWinNumVerifiedTextText.SetTextLanguageToken("Recommend_NumVerified");
            }// _mainWinNumVerifiedTextText != null
            else
            {// _mainWinNumVerifiedTextText == null
                addedAll = false;
            }// _mainWinNumVerifiedTextText == null
						       
            // _mainWinVerifyInfoButton
            _mainWinVerifyInfoButton = w.GetFirstGroup().AddButton("VerifyInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 430.0f, 417.0f, 25.0f, 20.0f);
            if (_mainWinVerifyInfoButton != null)
            {// _mainWinVerifyInfoButton != null
                _mainWinVerifyInfoButton.UseStandardHeight(true);
                _mainWinVerifyInfoButton.SetFont("Main");
                _mainWinVerifyInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinVerifyInfoButton.SetTextScale(1.0f, 1.0f);
                _mainWinVerifyInfoButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }// _mainWinVerifyInfoButton != null
            else
            {// _mainWinVerifyInfoButton == null
                addedAll = false;
            }// _mainWinVerifyInfoButton == null

            // The error is logged once here, after every widget has been tried. The caller only
            // logs a second message and carries on.
            if (!addedAll)
            {// !addedAll
                Log.Error("Could not add button(s) to window");
                return false;
            }// !addedAll

            return true;
        }// AddMainWinWindowButtonsToWindowNormal()

        /// <summary>
        /// AddMainWinWindowToCollectionIPhonePortrait
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
        {// AddMainWinWindowToCollectionIPhonePortrait()
            // This is nulled first, as in the Normal builder, so a failed AddWindow leaves the
            // field null.
            _mainWinWindow = null;

            // Y is 50 and H is 430. This is the only builder with the short title "Recommend" and
            // the token "Recommend_TitleShort"; the others use "Recommend_Title".
            Window.CreateInfo createMainWinWindow = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0.0f,
                Y = 50.0f,
                W = 640.0f,
                H = 430.0f,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = false,
                HasTitleBar = true,

                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",

                TitleFontId ="Main",

                TitleStr = "Recommend",
                HideButtonStr = "Back",
                ExtraButtonStr = "+",

                TitleLangToken = "Recommend_TitleShort",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = null
            };
            
            // The collection layout is fixed to PhonePortrait here, whatever value
            // AddCollectionToDesktop set before.
            c.SetScreenLayout(Engine.Program.Layout.PhonePortrait);
            _mainWinWindow = c.AddWindow("MainWin", createMainWinWindow);
            if (_mainWinWindow == null)
            {// Error
                Log.Error("Could not add window");
                return null;
            }// Error
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            // As in the Normal builder, a widget failure is only logged, and the window is still
            // finished and returned.
            if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
            {// !AddMainWinWindowButtonsToWindowIPhonePortrait()
                Log.Error("Could not add buttons to window");
            }// !AddMainWinWindowButtonsToWindowIPhonePortrait()
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }// AddMainWinWindowToCollectionIPhonePortrait()

        /// <summary>
        /// AddMainWinWindowButtonsToWindowIPhonePortrait
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
        {// AddMainWinWindowButtonsToWindowIPhonePortrait()
            // All four fields are reset before the window check, so a null window leaves no stale
            // widgets behind.
            _mainWinAddContactButton = null;

            _mainWinContactsTabPanel = null;

            _mainWinNumVerifiedTextText = null;
            _mainWinVerifyInfoButton = null;

            if (w == null)
            {// Error
                Log.Error("No window");
                return false;
            }// Error

            // All widgets are attempted; one failure only clears addedAll and does not stop the
            // remaining adds.
            bool addedAll = true;
            
            // _mainWinAddContactButton
            _mainWinAddContactButton = w.GetFirstGroup().AddButton("AddContact", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 530.0f, 380.0f, 95.0f, 45.0f);
            // The bottom row sits at y 380 and is 45 high. The text spans x 10 to 355, "?" spans
            // 365 to 460 and "+" spans 530 to 625, with a 10-unit gap between the text and "?".
            if (_mainWinAddContactButton != null)
            {// _mainWinAddContactButton != null
                _mainWinAddContactButton.UseStandardHeight(true);
                _mainWinAddContactButton.SetFont("Main");
                _mainWinAddContactButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinAddContactButton.SetTextScale(1.0f, 1.0f);
                _mainWinAddContactButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }// _mainWinAddContactButton != null
            else
            {// _mainWinAddContactButton == null
                addedAll = false;
            }// _mainWinAddContactButton == null

            // _mainWinContactsTabPanel
            _mainWinContactsTabPanel = w.GetFirstGroup().AddTabPanel("Contacts", "MWIN_TEXBUT_DEFAULT", 10.0f, 5.0f, 620.0f, 370.0f);
            // The tab panel spans x 10 to 630 and y 5 to 375 (5 + 370). The row at y 380 therefore
            // starts 5 units below it.
            if (_mainWinContactsTabPanel != null)
            {// _mainWinContactsTabPanel != null
                _mainWinContactsTabPanel.SetFont("Main");
                _mainWinContactsTabPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinContactsTabPanel.SetTextScale(1.0f, 1.0f);
                _mainWinContactsTabPanel.SetTextAlign(Engine.Font.TextAlign.Center);
            }// _mainWinContactsTabPanel != null
            else
            {// _mainWinContactsTabPanel == null
                addedAll = false;
            }// _mainWinContactsTabPanel == null

            // NumVerified
            _mainWinNumVerifiedTextText = w.GetFirstGroup().AddButton("NumVerifiedText", Button.ButtonType.Text, "Back4", "Verified contacts", 10.0f, 380.0f, 345.0f, 45.0f);
            if (_mainWinNumVerifiedTextText != null)
            {// _mainWinNumVerifiedTextText != null
                // Here the text gets the standard-height flag and 1.0 scale, unlike in the Normal
                // builder.
                _mainWinNumVerifiedTextText.UseStandardHeight(true);
                _mainWinNumVerifiedTextText.SetFont("Main");
                _mainWinNumVerifiedTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinNumVerifiedTextText.SetTextScale(1.0f, 1.0f);
                _mainWinNumVerifiedTextText.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinNumVerifiedTextText.SetTextLanguageToken("Recommend_NumVerified");
            }// _mainWinNumVerifiedTextText != null
            else
            {// _mainWinNumVerifiedTextText == null
                addedAll = false;
            }// _mainWinNumVerifiedTextText == null
						       
            // _mainWinVerifyInfoButton
            _mainWinVerifyInfoButton = w.GetFirstGroup().AddButton("VerifyInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 365.0f, 380.0f, 95.0f, 45.0f);
            if (_mainWinVerifyInfoButton != null)
            {// _mainWinVerifyInfoButton != null
                _mainWinVerifyInfoButton.UseStandardHeight(true);
                _mainWinVerifyInfoButton.SetFont("Main");
                _mainWinVerifyInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinVerifyInfoButton.SetTextScale(1.0f, 1.0f);
                _mainWinVerifyInfoButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }// _mainWinVerifyInfoButton != null
            else
            {// _mainWinVerifyInfoButton == null
                addedAll = false;
            }// _mainWinVerifyInfoButton == null

            // One error covers every failed widget, and false tells the window builder to log its
            // own message too.
            if (!addedAll)
            {// !addedAll
                Log.Error("Could not add button(s) to window");
                return false;
            }// !addedAll

            return true;
        }// AddMainWinWindowButtonsToWindowIPhonePortrait()

        /// <summary>
        /// AddMainWinWindowToCollectionIPhoneLandscape
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
        {// AddMainWinWindowToCollectionIPhoneLandscape()
            // This is nulled before the CreateInfo is built, so a failure leaves no earlier window
            // in the field.
            _mainWinWindow = null;

            // Y is 55 and H is 425, the shortest of the five windows. The title uses the long form
            // with the token "Recommend_Title".
            Window.CreateInfo createMainWinWindow = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0.0f,
                Y = 55.0f,
                W = 640.0f,
                H = 425.0f,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = false,
                HasTitleBar = true,

                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",

                TitleFontId ="Main",

                TitleStr = "Recommend the Game",
                HideButtonStr = "Back",
                ExtraButtonStr = "+",

                TitleLangToken = "Recommend_Title",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = null
            };
            
            // The collection layout is fixed to PhoneLandscape here, replacing the value copied
            // from the MWin.
            c.SetScreenLayout(Engine.Program.Layout.PhoneLandscape);
            _mainWinWindow = c.AddWindow("MainWin", createMainWinWindow);
            if (_mainWinWindow == null)
            {// Error
                Log.Error("Could not add window");
                return null;
            }// Error
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            // As in the other builders, a widget failure does not stop the controller being
            // attached or the window being returned.
            if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
            {// !AddMainWinWindowButtonsToWindowIPhoneLandscape()
                Log.Error("Could not add buttons to window");
            }// !AddMainWinWindowButtonsToWindowIPhoneLandscape()
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }// AddMainWinWindowToCollectionIPhoneLandscape()

        /// <summary>
        /// AddMainWinWindowButtonsToWindowIPhoneLandscape
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
        {// AddMainWinWindowButtonsToWindowIPhoneLandscape()
            _mainWinAddContactButton = null;

            _mainWinContactsTabPanel = null;

            _mainWinNumVerifiedTextText = null;
            _mainWinVerifyInfoButton = null;

            if (w == null)
            {// Error
                Log.Error("No window");
                return false;
            }// Error

            // addedAll collects failures from all four adds into the single bool returned at the
            // end.
            bool addedAll = true;
            
            // _mainWinAddContactButton
            _mainWinAddContactButton = w.GetFirstGroup().AddButton("AddContact", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 570.0f, 365.0f, 60.0f, 50.0f);
            // The row sits at y 365 and is 50 high. The text spans x 10 to 250, "?" spans 260 to
            // 320 and "+" spans 570 to 630, so "+" ends at the tab panel's right edge (10 + 620).
            if (_mainWinAddContactButton != null)
            {// _mainWinAddContactButton != null
                // Both the standard-width and standard-height flags are set here. Push buttons in
                // this builder and in both tablet builders get both flags, while Normal and phone
                // portrait set only height.
                _mainWinAddContactButton.UseStandardWidth(true);
                _mainWinAddContactButton.UseStandardHeight(true);
                _mainWinAddContactButton.SetFont("Main");
                _mainWinAddContactButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinAddContactButton.SetTextScale(1.0f, 1.0f);
                _mainWinAddContactButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }// _mainWinAddContactButton != null
            else
            {// _mainWinAddContactButton == null
                addedAll = false;
            }// _mainWinAddContactButton == null

            // _mainWinContactsTabPanel
            _mainWinContactsTabPanel = w.GetFirstGroup().AddTabPanel("Contacts", "MWIN_TEXBUT_DEFAULT", 10.0f, 10.0f, 620.0f, 345.0f);
            // The tab panel spans y 10 to 355 (10 + 345), leaving 10 units above the row at y 365.
            if (_mainWinContactsTabPanel != null)
            {// _mainWinContactsTabPanel != null
                _mainWinContactsTabPanel.SetFont("Main");
                _mainWinContactsTabPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinContactsTabPanel.SetTextScale(1.0f, 1.0f);
                _mainWinContactsTabPanel.SetTextAlign(Engine.Font.TextAlign.Center);
            }// _mainWinContactsTabPanel != null
            else
            {// _mainWinContactsTabPanel == null
                addedAll = false;
            }// _mainWinContactsTabPanel == null

            // NumVerified
            _mainWinNumVerifiedTextText = w.GetFirstGroup().AddButton("NumVerifiedText", Button.ButtonType.Text, "Back4", "Verified contacts", 10.0f, 365.0f, 240.0f, 50.0f);
            // The text is 240 wide here, compared with 345 in phone portrait, because the "?"
            // button moves left to x 260.
            if (_mainWinNumVerifiedTextText != null)
            {// _mainWinNumVerifiedTextText != null
                _mainWinNumVerifiedTextText.UseStandardHeight(true);
                _mainWinNumVerifiedTextText.SetFont("Main");
                _mainWinNumVerifiedTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinNumVerifiedTextText.SetTextScale(1.0f, 1.0f);
                _mainWinNumVerifiedTextText.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinNumVerifiedTextText.SetTextLanguageToken("Recommend_NumVerified");
            }// _mainWinNumVerifiedTextText != null
            else
            {// _mainWinNumVerifiedTextText == null
                addedAll = false;
            }// _mainWinNumVerifiedTextText == null
						       
            // _mainWinVerifyInfoButton
            _mainWinVerifyInfoButton = w.GetFirstGroup().AddButton("VerifyInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 260.0f, 365.0f, 60.0f, 50.0f);
            if (_mainWinVerifyInfoButton != null)
            {// _mainWinVerifyInfoButton != null
                _mainWinVerifyInfoButton.UseStandardWidth(true);
                _mainWinVerifyInfoButton.UseStandardHeight(true);
                _mainWinVerifyInfoButton.SetFont("Main");
                _mainWinVerifyInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinVerifyInfoButton.SetTextScale(1.0f, 1.0f);
                _mainWinVerifyInfoButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }// _mainWinVerifyInfoButton != null
            else
            {// _mainWinVerifyInfoButton == null
                addedAll = false;
            }// _mainWinVerifyInfoButton == null

            // A single error reports any failed widget, and false is returned to the caller.
            if (!addedAll)
            {// !addedAll
                Log.Error("Could not add button(s) to window");
                return false;
            }// !addedAll

            return true;
        }// AddMainWinWindowButtonsToWindowIPhoneLandscape()

        /// <summary>
        /// AddMainWinWindowToCollectionIPadPortrait
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
        {// AddMainWinWindowToCollectionIPadPortrait()
            // This is nulled before the window is created, as in the other window builders.
            _mainWinWindow = null;

            // Y is 35 and H is 445.
            Window.CreateInfo createMainWinWindow = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0.0f,
                Y = 35.0f,
                W = 640.0f,
                H = 445.0f,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = false,
                HasTitleBar = true,

                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",

                TitleFontId ="Main",

                TitleStr = "Recommend the Game",
                HideButtonStr = "Back",
                ExtraButtonStr = "+",

                TitleLangToken = "Recommend_Title",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = null
            };

            // The collection layout is fixed to TabletPortrait here.
            c.SetScreenLayout(Engine.Program.Layout.TabletPortrait);
            _mainWinWindow = c.AddWindow("MainWin", createMainWinWindow);
            if (_mainWinWindow == null)
            {// Error
                Log.Error("Could not add window");
                return null;
            }// Error
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            // A widget failure is logged here, but the window is still attached to this controller
            // and returned.
            if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
            {// !AddMainWinWindowButtonsToWindowIPadPortrait()
                Log.Error("Could not add buttons to window");
            }// !AddMainWinWindowButtonsToWindowIPadPortrait()
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }// AddMainWinWindowToCollectionIPadPortrait()

        /// <summary>
        /// AddMainWinWindowButtonsToWindowIPadPortrait
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
        {// AddMainWinWindowButtonsToWindowIPadPortrait()
            // The fields are reset first, so a null window or failed add leaves null rather than
            // an older widget.
            _mainWinAddContactButton = null;

            _mainWinContactsTabPanel = null;

            _mainWinNumVerifiedTextText = null;
            _mainWinVerifyInfoButton = null;

            if (w == null)
            {// Error
                Log.Error("No window");
                return false;
            }// Error

            bool addedAll = true;
            
            // _mainWinAddContactButton
            _mainWinAddContactButton = w.GetFirstGroup().AddButton("AddContact", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 570.0f, 405.0f, 60.0f, 30.0f);
            // The row sits at y 405 and is 30 high. The text spans x 5 to 220, "?" spans 225 to
            // 285 and "+" spans 570 to 630, with 5-unit gaps on the left side.
            if (_mainWinAddContactButton != null)
            {// _mainWinAddContactButton != null
                _mainWinAddContactButton.UseStandardWidth(true);
                _mainWinAddContactButton.UseStandardHeight(true);
                _mainWinAddContactButton.SetFont("Main");
                _mainWinAddContactButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinAddContactButton.SetTextScale(1.0f, 1.0f);
                _mainWinAddContactButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }// _mainWinAddContactButton != null
            else
            {// _mainWinAddContactButton == null
                addedAll = false;
            }// _mainWinAddContactButton == null

            // _mainWinContactsTabPanel
            _mainWinContactsTabPanel = w.GetFirstGroup().AddTabPanel("Contacts", "MWIN_TEXBUT_DEFAULT", 5.0f, 10.0f, 630.0f, 385.0f);
            // The tab panel spans x 5 to 635 (5 + 630) and y 10 to 395, leaving 10 units above the
            // row at y 405.
            if (_mainWinContactsTabPanel != null)
            {// _mainWinContactsTabPanel != null
                _mainWinContactsTabPanel.SetFont("Main");
                _mainWinContactsTabPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinContactsTabPanel.SetTextScale(1.0f, 1.0f);
                _mainWinContactsTabPanel.SetTextAlign(Engine.Font.TextAlign.Center);
            }// _mainWinContactsTabPanel != null
            else
            {// _mainWinContactsTabPanel == null
                addedAll = false;
            }// _mainWinContactsTabPanel == null

            // NumVerified
            _mainWinNumVerifiedTextText = w.GetFirstGroup().AddButton("NumVerifiedText", Button.ButtonType.Text, "Back4", "Verified contacts", 5.0f, 405.0f, 215.0f, 30.0f);
            // The text starts at x 5, in line with the tab panel's left edge, and is 215 wide.
            if (_mainWinNumVerifiedTextText != null)
            {// _mainWinNumVerifiedTextText != null
                _mainWinNumVerifiedTextText.UseStandardHeight(true);
                _mainWinNumVerifiedTextText.SetFont("Main");
                _mainWinNumVerifiedTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinNumVerifiedTextText.SetTextScale(1.0f, 1.0f);
                _mainWinNumVerifiedTextText.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinNumVerifiedTextText.SetTextLanguageToken("Recommend_NumVerified");
            }// _mainWinNumVerifiedTextText != null
            else
            {// _mainWinNumVerifiedTextText == null
                addedAll = false;
            }// _mainWinNumVerifiedTextText == null
						       
            // _mainWinVerifyInfoButton
            _mainWinVerifyInfoButton = w.GetFirstGroup().AddButton("VerifyInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 225.0f, 405.0f, 60.0f, 30.0f);
            if (_mainWinVerifyInfoButton != null)
            {// _mainWinVerifyInfoButton != null
                _mainWinVerifyInfoButton.UseStandardWidth(true);
                _mainWinVerifyInfoButton.UseStandardHeight(true);
                _mainWinVerifyInfoButton.SetFont("Main");
                _mainWinVerifyInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinVerifyInfoButton.SetTextScale(1.0f, 1.0f);
                _mainWinVerifyInfoButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }// _mainWinVerifyInfoButton != null
            else
            {// _mainWinVerifyInfoButton == null
                addedAll = false;
            }// _mainWinVerifyInfoButton == null

            // Failures are reported once after all four adds have been tried.
            if (!addedAll)
            {// !addedAll
                Log.Error("Could not add button(s) to window");
                return false;
            }// !addedAll

            return true;
        }// AddMainWinWindowButtonsToWindowIPadPortrait()

        /// <summary>
        /// AddMainWinWindowToCollectionIPadLandscape
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
        {// AddMainWinWindowToCollectionIPadLandscape()
            // This is nulled first so that only a successfully added window is ever held in the
            // field.
            _mainWinWindow = null;

            // Y is 40 and H is 440. Apart from the position and layout, this CreateInfo matches
            // the tablet-portrait one.
            Window.CreateInfo createMainWinWindow = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0.0f,
                Y = 40.0f,
                W = 640.0f,
                H = 440.0f,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = false,
                HasTitleBar = true,

                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",

                TitleFontId ="Main",

                TitleStr = "Recommend the Game",
                HideButtonStr = "Back",
                ExtraButtonStr = "+",

                TitleLangToken = "Recommend_Title",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = null
            };

            // The collection layout is fixed to TabletLandscape here.
            c.SetScreenLayout(Engine.Program.Layout.TabletLandscape);
            _mainWinWindow = c.AddWindow("MainWin", createMainWinWindow);
            if (_mainWinWindow == null)
            {// Error
                Log.Error("Could not add window");
                return null;
            }// Error
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            // As in every window builder, a widget failure is logged and the window is still
            // returned.
            if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
            {// !AddMainWinWindowButtonsToWindowIPadLandscape()
                Log.Error("Could not add buttons to window");
            }// !AddMainWinWindowButtonsToWindowIPadLandscape()
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }// AddMainWinWindowToCollectionIPadLandscape()

        /// <summary>
        /// AddMainWinWindowButtonsToWindowIPadLandscape
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
        {// AddMainWinWindowButtonsToWindowIPadLandscape()
            // All four widget fields are reset before the window check, as in the other button
            // builders.
            _mainWinAddContactButton = null;

            _mainWinContactsTabPanel = null;

            _mainWinNumVerifiedTextText = null;
            _mainWinVerifyInfoButton = null;

            if (w == null)
            {// Error
                Log.Error("No window");
                return false;
            }// Error

            bool addedAll = true;
            
            // _mainWinAddContactButton
            _mainWinAddContactButton = w.GetFirstGroup().AddButton("AddContact", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "+", 565.0f, 395.0f, 60.0f, 35.0f);
            // The row sits at y 395 and is 35 high. The text spans x 10 to 200, "?" spans 205 to
            // 265 and "+" spans 565 to 625, with 5-unit gaps between text and "?".
            if (_mainWinAddContactButton != null)
            {// _mainWinAddContactButton != null
                _mainWinAddContactButton.UseStandardWidth(true);
                _mainWinAddContactButton.UseStandardHeight(true);
                _mainWinAddContactButton.SetFont("Main");
                _mainWinAddContactButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinAddContactButton.SetTextScale(1.0f, 1.0f);
                _mainWinAddContactButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }// _mainWinAddContactButton != null
            else
            {// _mainWinAddContactButton == null
                addedAll = false;
            }// _mainWinAddContactButton == null

            // _mainWinContactsTabPanel
            _mainWinContactsTabPanel = w.GetFirstGroup().AddTabPanel("Contacts", "MWIN_TEXBUT_DEFAULT", 10.0f, 10.0f, 620.0f, 375.0f);
            // The tab panel spans x 10 to 630 and y 10 to 385 (10 + 375), leaving 10 units above
            // the row at y 395.
            if (_mainWinContactsTabPanel != null)
            {// _mainWinContactsTabPanel != null
                _mainWinContactsTabPanel.SetFont("Main");
                _mainWinContactsTabPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinContactsTabPanel.SetTextScale(1.0f, 1.0f);
                _mainWinContactsTabPanel.SetTextAlign(Engine.Font.TextAlign.Center);
            }// _mainWinContactsTabPanel != null
            else
            {// _mainWinContactsTabPanel == null
                addedAll = false;
            }// _mainWinContactsTabPanel == null

            // NumVerified
            _mainWinNumVerifiedTextText = w.GetFirstGroup().AddButton("NumVerifiedText", Engine.GUI.Button.ButtonType.Text, "Back4", "Verified contacts", 10.0f, 395.0f, 190.0f, 35.0f);
            // The text is 190 wide, the narrowest of the five builders, and gets the
            // standard-height flag at 1.0 scale.
            if (_mainWinNumVerifiedTextText != null)
            {// _mainWinNumVerifiedTextText != null
                _mainWinNumVerifiedTextText.UseStandardHeight(true);
                _mainWinNumVerifiedTextText.SetFont("Main");
                _mainWinNumVerifiedTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinNumVerifiedTextText.SetTextScale(1.0f, 1.0f);
                _mainWinNumVerifiedTextText.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinNumVerifiedTextText.SetTextLanguageToken("Recommend_NumVerified");
            }// _mainWinNumVerifiedTextText != null
            else
            {// _mainWinNumVerifiedTextText == null
                addedAll = false;
            }// _mainWinNumVerifiedTextText == null
						       
            // _mainWinVerifyInfoButton
            _mainWinVerifyInfoButton = w.GetFirstGroup().AddButton("VerifyInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 205.0f, 395.0f, 60.0f, 35.0f);
            if (_mainWinVerifyInfoButton != null)
            {// _mainWinVerifyInfoButton != null
                _mainWinVerifyInfoButton.UseStandardWidth(true);
                _mainWinVerifyInfoButton.UseStandardHeight(true);
                _mainWinVerifyInfoButton.SetFont("Main");
                _mainWinVerifyInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinVerifyInfoButton.SetTextScale(1.0f, 1.0f);
                _mainWinVerifyInfoButton.SetTextAlign(Engine.Font.TextAlign.Center);
            }// _mainWinVerifyInfoButton != null
            else
            {// _mainWinVerifyInfoButton == null
                addedAll = false;
            }// _mainWinVerifyInfoButton == null

            // This is the same single-error check as in the other builders; false reaches only the
            // window builder, which just logs it.
            if (!addedAll)
            {// !addedAll
                Log.Error("Could not add button(s) to window");
                return false;
            }// !addedAll

            return true;
        }// AddMainWinWindowButtonsToWindowIPadLandscape()

        ////////////////////////////////////////////////////////////
        // Remove/Clear
        
        /// <summary>
        /// RemoveVars()
        /// Remove base class vars (even if it has already been set)
        /// </summary>
        public override void RemoveVars()
        {// RemoveVars()
            // This clears everything the builders set but leaves _program and _mwin untouched.
            // After a reset, the controller still holds its MWin and program links.
            _collection = null;

            _mainWinWindow = null;
            _mainWinAddContactButton = null;

            _mainWinContactsTabPanel = null;

            _mainWinNumVerifiedTextText = null;
            // The widget fields are nulled here without removing the widgets from any window. Only
            // this controller's references are dropped.
            _mainWinVerifyInfoButton = null;
        }// RemoveVars()
        ////////////////////////////////////////////////////////////
    }// RecommendCollectionController
}// BrasaRix.RecommendGUI

#endregion

////////////////////////////////////////////////////////////////
////////////////////////////////////////////////////////////////
////////////////////////////////////////////////////////////////

/*
 * Builds and keeps track of the deck-editing screen: one fixed "MainWin" window inside a
 * collection named "DeckGen", filled with text labels, a name button, two choice buttons, a fade
 * scrollbar and several groups of card picture slots. The controller is tied to a Screens instance
 * either in its constructor or through AddToScreens, and both routes go through SetScreensVar to
 * find the MWin and its Program. Creation runs CreateCollection, then AddCollectionToDesktop, then
 * AddMainWinWindowToCollectionNormal, then AddMainWinWindowButtonsToWindowNormal, and each step
 * stores what it creates in public fields. RemoveVars and the button builder reset those fields to
 * null, so a field is non-null only after its widget was created. The start, tick and render
 * callbacks are empty, and ButtonsCallback reports no button as handled.
 */
using System;

using Engine;
using Engine.GUI;

namespace BrasaRix.Cards.GUI
{
    // Specialized Screens CollectionController class which creates and controls collections which are to do with the editing of a deck
    public class DeckGenCollectionController : Engine.GUI.CollectionController
    {
        /// <summary>
        /// Program taken from the MWin once a Screens instance is known; it stays null if the
        /// controller is built without screens and AddToScreens or SetScreensVar is never called.
        /// </summary>
        public Program _program;
        /// <summary>
        /// The "DeckGen" collection built by AddCollectionToDesktop; it is set only once that
        /// method has finished, so it is null after a failed build.
        /// </summary>
        public Collection _collection;

        /// <summary>
        /// Window returned by the collection's AddWindow for "MainWin"; every button field below is
        /// added to the first group of this window when it is built through
        /// AddMainWinWindowToCollectionNormal.
        /// </summary>
        public Window _mainWinWindow;
        /// <summary>
        /// Right-aligned label that sits to the left of the name button on the top row; the "Text"
        /// suffix marks buttons created with ButtonType.Text rather than as push buttons.
        /// </summary>
        public Button _mainWinNameTextText;
        public Button _mainWinNameButton;
        public Button _mainWinTexQualTextText;
        public Button _mainWinTexQualChoice;
        public Button _mainWinFadeTextButton;
        /// <summary>
        /// The only widget field that is not a Button, created with AddHorzScrollbar next to the
        /// "Fade" label on the texture quality row.
        /// </summary>
        public HorzScrollbar _mainWinFadeHScrollbar;
        public Button _mainWinEditTextText;
        public Button _mainWinEditSetChoice;
        public Button _mainWinCardsBgButton;
        public Button _mainWinElemNameText;
        public Button _mainWinEditElemButton;
        public Button _mainWinPicText;
        /// <summary>
        /// Fourteen small 52 by 80 slots, laid out as two rows of seven; slots 1 to 7 are on the
        /// upper row and 8 to 14 on the lower row.
        /// </summary>
        public Button _mainWinCardPic1Text;
        public Button _mainWinCardPic2Text;
        public Button _mainWinCardPic3Text;
        public Button _mainWinCardPic4Text;
        public Button _mainWinCardPic5Text;
        public Button _mainWinCardPic6Text;
        public Button _mainWinCardPic7Text;
        public Button _mainWinCardPic8Text;
        public Button _mainWinCardPic9Text;
        public Button _mainWinCardPic10Text;
        public Button _mainWinCardPic11Text;
        public Button _mainWinCardPic12Text;
        public Button _mainWinCardPic13Text;
        public Button _mainWinCardPic14Text;
        /// <summary>
        /// Four middle-sized 88 by 140 slots and, below, two large 129 by 165 slots; they cover
        /// roughly the same area as the small slot grid, and nothing in this class shows or hides
        /// any of these groups.
        /// </summary>
        public Button _mainWinCardBigPic1Text;
        public Button _mainWinCardBigPic2Text;
        public Button _mainWinCardBigPic3Text;
        public Button _mainWinCardBigPic4Text;
        public Button _mainWinCardBiggestPic1Text;
        public Button _mainWinCardBiggestPic2Text;
        /// <summary>
        /// Small right-aligned note at the top right of the window, drawn with reduced text scale
        /// and its own colour.
        /// </summary>
        public Button _mainWinNoteText;

        // CONSTRUCTOR AND SET SCREENS VAR

        // CONSTRUCTOR which takes a mwin for the program and passes a screens instance, it is expected that the mwin has a _screens variable initialised because that is the class os CollectionControllers which will created by its collections etc.
        public DeckGenCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
        {
            // Cleared before anything else so that it is null when neither the screens argument
            // nor the base class supplies an MWin.
            _program = null;

            // Resets the collection, window and every button field to null, so a new controller
            // never starts out holding widgets.
            RemoveVars();
            // A null screens argument is allowed here; SetScreensVar asserts on null, so it is
            // skipped in that case and the controller stays detached until AddToScreens is called.
            if(screens != null) { SetScreensVar(screens); };
            // Covers the case where screens is null but the base constructor has already stored an
            // MWin; when SetScreensVar ran, this assigns the same Program a second time.
            if(_mwin != null) { _program = _mwin._program; }
        }

        // CONSTRUCTOR which takes no holding screens meaning that the AddToScreens function must be called soon after instance creation to add this collection cpmtroller to a screens instance
        public DeckGenCollectionController(Screens screens) : base(screens)
        {
            // Same steps as the other constructor, except that no MWin is passed, so _program can
            // only come from the screens argument or from an MWin the base constructor set.
            _program = null;

            RemoveVars();
            // Screens may be null here; the controller then needs AddToScreens before it can build
            // anything that depends on _program.
            if(screens != null) { SetScreensVar(screens); };
            if(_mwin != null) { _program = _mwin._program; }
        }

        // Simple function to set the _screens variable (and _mwin)
        public void SetScreensVar(Screens screens)
        {
            // Both the screens instance and its MWin must be present, because the next lines
            // dereference the MWin to read _program.
            Log.Assert(screens != null && screens.GetMWin() != null, "");
            // Hands the screens instance to the base class first, then copies the MWin and Program
            // from it, so these three references always come from the same screens instance.
            SetScreens(screens);
            // _mwin has to be assigned before the following line, which reads _program from it.
            _mwin = screens.GetMWin();
            _program = _mwin._program;
        }

        // Add this specialized CollectionController class to the passed screens and give this controller the screenId passed by calling AddToScreens in Screens class
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            // Screens must not be null because SetScreensVar dereferences it and AddScreen is then
            // called on it.
            Log.Assert(screens != null, "");

            // Binds the controller's screens, MWin and Program before registering, so the screens
            // instance never holds a controller that still has a null _program.
            SetScreensVar(screens);
            // The result is exactly what Screens.AddScreen returns for this screenId and
            // controller; the binding done by SetScreensVar is not undone if registration fails.
            return screens.AddScreen(screenId, this);
        }

        // OVERRIDES (overriding CollectionController defines)

        // Called when first becomes the current when stack of screens is added art top
        public override void StartingCB(object extraData)
        {
            
        }

        /// <summary>
        /// Per-frame callback from the CollectionController base; empty, so this screen does no
        /// per-tick work.
        /// </summary>
        public override void TickCB()
        {
            
        }

        /// <summary>
        /// Render callback for each RenderStage; empty, so the screen draws only what its window
        /// and buttons draw.
        /// </summary>
        public override void RenderCB(RenderStage renderStage)
        {
            
        }

        // Called from collection button callbacks
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci) // Callback when buttons are pressed
        {
            // No Known button
            return false;
        }

        // FUNCTIONS (Intended for use in this classes override functions and external files)

        // Create the main collection 'DeckGen' which has the main window, returns success
        public override bool CreateCollection(MWin mwinp) // Note: this could be replaced with having SelectCollectionInfo here instead of different create collection files and call AddMainWinWindowToCollectionNormal
        {
            // Check passed in
            if(mwinp == null) { Log.Error("No mwinp"); return false; }

            // Call function which create collection on the passed in mwins desktop and returns if succeeded
            if(AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null) { return false; }
            // Success depends only on whether the collection object was created; a window or
            // button failure inside it is logged but does not turn this into false.
            return true;
        }

        // Add the 'DeckGen' collection to the passed in desktop (which should be one of the passed in mwin's desktops) and returns the collection (NULL if it fails)
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            // Default to no _collection
            _collection = null;

            // Check if mwinp has been passed
            if(mwinp == null) { Log.Error("No mwinp"); return null; }

            // Check if passed desktop, if not use default desktop
            Desktop d;
            // An explicit desktop is used as given; the MWin's default desktop is only a fallback.
            if(desktop != null) { d = desktop; }
            else
            {
                // With no desktop passed and no default desktop available, the method logs and
                // returns null while _collection is still null.
                d = mwinp.GetDesktop();
                if(d == null) { Log.Error("Could not get default desktop"); return null; }
            }

            // Add the collection to the desktop storing the returned collection
            Collection coll = d.AddCollection("DeckGen");

            // Check the returned collection
            if (coll != null)
            {
                // We havent added collection yet
                bool added = false;

                // Set its layout
                coll.SetScreenLayout(mwinp.GetScreenLayout());

                // Both layout branches call the same builder, and the added flag makes sure it
                // runs exactly once: for Desktop the first block runs and the second is skipped,
                // for any other layout only the second block runs.
                if (mwinp.GetScreenLayout() == Program.Layout.Desktop)
                {
                    // Add this collections normal layouts main window defines
                    AddMainWinWindowToCollectionNormal(coll);

                    // We have added selectWindow so makes added true
                    added = true;
                }

                // If we have not added the window yet (asuming default layout of Narrow) add the base defines (NOTE: This could possibly be removed)
                if (!added)
                {
                    // Reached for every layout other than Desktop. The builder then sets the
                    // collection's layout to Desktop, which replaces the layout copied from mwinp
                    // a few lines above.
                    AddMainWinWindowToCollectionNormal(coll);

                    // We have added selcWindow so makes added true
                    added = true;
                }
            }
            else { Log.Error("Could not create collection 'DeckGen'"); return null; }

            // Return out stored _collection
            _collection = coll;
            // _collection is assigned only here, after the window was attempted, so a caller sees
            // either a fully attempted collection or null; the window builder's return value is
            // not checked, so the collection can come back without a MainWin window.
            return coll;
        }

        // Add the specialisation MainDeckWin window to this collections main window for the passed in &layout (usually called when creating collection)
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w) // Note:(note needed, but function could be defined here generally)
        {
            // The only path that returns false; every non-null window leads to exactly one call to
            // the button builder.
            if(w == null) { Log.ErrorDoesNotExist(null); return false; }
            bool found = false;

            // Run defines for potential set layouts
            if(layout == Program.Layout.Desktop)
            {
                // The window's buttons are built the same way for Desktop as for every other
                // layout; the found flag only prevents a second call.
                AddMainWinWindowButtonsToWindowNormal(w);
                found = true;
            }

            // If no layout is found use default of Narrow
            if (!found)
            {
                // Fallback for layouts other than Desktop; it builds the same buttons.
                AddMainWinWindowButtonsToWindowNormal(w);
                found = true;
            }

            // found is true on every path that reaches this point, and the bool from
            // AddMainWinWindowButtonsToWindowNormal is not passed on, so true does not mean that
            // every button was created.
            return found;
        }

        // Add the 'MainDeckWin' ('DeckGen' Collection Main Window) to the passed collection for the '' narrow layout'' (NOTE: LOTS OF THIS COULD BE ACHIEVED THROUGH DEFAULT BUTTON LANGCODES)
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            // Default info
            _mainWinWindow = null;

            // Create window create info
            Window.CreateInfo winCI = new Window.CreateInfo
            {
                // Main Window info
                Type = Window.WindowType.Normal,
                X = 0.0f,
                Y = 30.0f,
                W = 640.0f,
                H = 450.0f,
                Moveable = Window.MoveableType.NotMoveable,

                // Window Options
                HasHideButton = true,
                HasExtraButton = false,
                HasTitleBar = true,

                // Window Assets
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",

                // Window text assets
                TitleFontId = "Main",
                TitleStr = "Edit Deck",
                HideButtonStr = "Back",
                ExtraButtonStr = "Config",

                // Window language tokens
                TitleLangToken = "Decks_Edit",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = null
            };

            // Set screen layout
            c.SetScreenLayout(Program.Layout.Desktop);

            // Add frame window and store returned window
            _mainWinWindow = c.AddWindow("MainWin", in winCI);
            // The window field is reset to null at the start of this method, so after a failed
            // AddWindow it stays null and the button fields keep whatever they held before.
            if(_mainWinWindow == null) { Log.Error("Could not add window"); return null; }

            // Set text data
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
            // Title text is white at 0.7 alpha, unscaled and centred, the same colour the buttons
            // below use for their text.
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);

            // Set Extra Texts asset
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            // Add Window Buttons
            if(!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow)) { Log.Error("Could not add buttons to window"); }

            // Reached even if some buttons failed, since that failure is only logged; the
            // controller is attached to the window whatever the button result.
            _mainWinWindow.SetController(this);
            // Returns the same object stored in _mainWinWindow, so callers and the field point to
            // one window.
            return _mainWinWindow;
        }

        // Add the specialisation 'MainDeckWin' Window buttons to the passed in &window for the '' narrow layout'' (NOTE: LOTS OF THIS COULD BE ACHIEVED THROUGH DEFAULT BUTTON LANGCODES)
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            // Default Button/Window pointers
            _mainWinNameTextText = null;
            // All button fields are cleared before the window is checked, so a call with a null
            // window, or a partly failed build, leaves no reference to a widget from an earlier
            // window.
            _mainWinNameButton = null;
            _mainWinTexQualTextText = null;
            _mainWinTexQualChoice = null;
            _mainWinFadeTextButton = null;
            _mainWinFadeHScrollbar = null;
            _mainWinEditTextText = null;
            _mainWinEditSetChoice = null;
            _mainWinCardsBgButton = null;
            _mainWinElemNameText = null;
            _mainWinEditElemButton = null;
            _mainWinPicText = null;
            _mainWinCardPic1Text = null;
            _mainWinCardPic2Text = null;
            _mainWinCardPic3Text = null;
            _mainWinCardPic4Text = null;
            _mainWinCardPic5Text = null;
            _mainWinCardPic6Text = null;
            _mainWinCardPic7Text = null;
            _mainWinCardPic8Text = null;
            _mainWinCardPic9Text = null;
            _mainWinCardPic10Text = null;
            _mainWinCardPic11Text = null;
            _mainWinCardPic12Text = null;
            _mainWinCardPic13Text = null;
            _mainWinCardPic14Text = null;
            _mainWinCardBigPic1Text = null;
            _mainWinCardBigPic2Text = null;
            _mainWinCardBigPic3Text = null;
            _mainWinCardBigPic4Text = null;
            _mainWinCardBiggestPic1Text = null;
            _mainWinCardBiggestPic2Text = null;
            _mainWinNoteText = null;

            // Check window
            if(w == null) { Log.Error("No window"); return false; }

            // Each failed AddButton clears this flag without stopping, so every other widget is
            // still attempted and one failure does not leave the rest of the window empty.
            bool success = true;

            // Add Buttons storing pointer to button
            _mainWinNameTextText = w.GetFirstGroup().AddButton(
                "NameText",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_NONE",
                "Name",
                15, 6, 114, 19);
            // Every widget is styled only if its creation succeeded; otherwise the flag is cleared
            // and the field stays null.
            if(_mainWinNameTextText != null)
            {
                _mainWinNameTextText.SetFont("Main");
                _mainWinNameTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinNameTextText.SetTextScale(1.0f, 1.0f);
                _mainWinNameTextText.SetTextAlign(Font.TextAlign.Right);

                _mainWinNameTextText.SetTextLanguageToken("DeckGen_NameText");
            }
            else { success = false; }

            // Top-row name button whose initial text is "Unset"; it has no language token, so it
            // keeps this text until other code changes it. It spans x 132 to 301, to the right of
            // the label that ends at 129.
            _mainWinNameButton = w.GetFirstGroup().AddButton(
                "Name",
                Button.ButtonType.PushButton,
                "Black",
                "Unset",
                132, 6, 169, 19);
            if(_mainWinNameButton != null)
            {
                _mainWinNameButton.SetFont("Main");
                _mainWinNameButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinNameButton.SetTextScale(1.0f, 1.0f);
                _mainWinNameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            // Second row at y 29; its label uses the same 114 to 115 pixel column that ends near x
            // 129 as the other right-aligned labels.
            _mainWinTexQualTextText = w.GetFirstGroup().AddButton(
                "TexQualText",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_NONE",
                "Texture Quality",
                14, 29, 115, 19);
            if(_mainWinTexQualTextText != null)
            {
                _mainWinTexQualTextText.SetFont("Main");
                _mainWinTexQualTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTexQualTextText.SetTextScale(1.0f, 1.0f);
                _mainWinTexQualTextText.SetTextAlign(Font.TextAlign.Right);

                _mainWinTexQualTextText.SetTextLanguageToken("DeckGen_TexQualText");
            }
            else { success = false; }

            // Choice button with empty initial text and no language token; it spans x 132 to 479
            // and leaves room on the right for the fade controls.
            _mainWinTexQualChoice = w.GetFirstGroup().AddButton(
                "TexQual",
                Button.ButtonType.Choice,
                "MWIN_TEXBUT_DEFAULT",
                "",
                132, 29, 347, 19);
            if(_mainWinTexQualChoice != null)
            {
                _mainWinTexQualChoice.SetFont("Main");
                _mainWinTexQualChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTexQualChoice.SetTextScale(1.0f, 1.0f);
                _mainWinTexQualChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            // Created as a push button with the texture-less "MWIN_TEXBUT_NONE" asset, so it shows
            // as a right-aligned label before the scrollbar; 501.02 plus 34.66 puts its right edge
            // near x 535.7.
            _mainWinFadeTextButton = w.GetFirstGroup().AddButton(
                "FadeText",
                Button.ButtonType.PushButton,
                "MWIN_TEXBUT_NONE",
                "Fade",
                501.02f, 29, 34.66f, 19);
            if(_mainWinFadeTextButton != null)
            {
                _mainWinFadeTextButton.SetFont("Main");
                _mainWinFadeTextButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFadeTextButton.SetTextScale(1.0f, 1.0f);
                _mainWinFadeTextButton.SetTextAlign(Font.TextAlign.Right);

                _mainWinFadeTextButton.SetTextLanguageToken("DeckGen_FadeText");
            }
            else { success = false; }

            // Scrollbar takes the rest of the row: 535.12 plus 97.88 ends at x 633, the same right
            // edge as the EditSet choice below.
            _mainWinFadeHScrollbar = w.GetFirstGroup().AddHorzScrollbar(
                "Fade",
                "MWIN_TEXBUT_DEFAULT",
                "",
                535.12f, 29, 97.88f, 19);
            if(_mainWinFadeHScrollbar != null)
            {
                _mainWinFadeHScrollbar.SetFont("Main");
                _mainWinFadeHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFadeHScrollbar.SetTextScale(1.0f, 1.0f);
                _mainWinFadeHScrollbar.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            // Third row at y 53, with the same label column and language-token handling as the
            // Name and Texture Quality labels.
            _mainWinEditTextText = w.GetFirstGroup().AddButton(
                "EditText",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_NONE",
                "Edit",
                15, 53, 114, 19);
            if(_mainWinEditTextText != null)
            {
                _mainWinEditTextText.SetFont("Main");
                _mainWinEditTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinEditTextText.SetTextScale(1.0f, 1.0f);
                _mainWinEditTextText.SetTextAlign(Font.TextAlign.Right);

                _mainWinEditTextText.SetTextLanguageToken("DeckGen_EditText");
            }
            else { success = false; }

            // Wide choice button spanning x 132 to 633 (132 plus 501), starting with the text
            // "Unset".
            _mainWinEditSetChoice = w.GetFirstGroup().AddButton(
                "EditSet",
                Button.ButtonType.Choice,
                "MWIN_TEXBUT_DEFAULT",
                "Unset",
                132, 53, 501, 19);
            if(_mainWinEditSetChoice != null)
            {
                _mainWinEditSetChoice.SetFont("Main");
                _mainWinEditSetChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinEditSetChoice.SetTextScale(1.0f, 1.0f);
                _mainWinEditSetChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            // Blank push button in the left margin at y 160, 65 by 23 pixels; it has no text and
            // no language token.
            _mainWinCardsBgButton = w.GetFirstGroup().AddButton(
                "CardsBg",
                Button.ButtonType.PushButton,
                "MWIN_TEXBUT_NONE",
                "",
                6, 160, 65, 23);
            if (_mainWinCardsBgButton != null)
            {
                _mainWinCardsBgButton.SetFont("Main");
                _mainWinCardsBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardsBgButton.SetTextScale(1.0f, 1.0f);
                _mainWinCardsBgButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            // Label at y 250 above the large picture box, using the "Back2" asset and starting as
            // "Unset"; it spans x 6 to 99.
            _mainWinElemNameText = w.GetFirstGroup().AddButton(
                "ElemName",
                Button.ButtonType.Text,
                "Back2",
                "Unset",
                6, 250, 93, 19);
            if(_mainWinElemNameText != null)
            {
                _mainWinElemNameText.SetFont("Main");
                _mainWinElemNameText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinElemNameText.SetTextScale(1.0f, 1.0f);
                _mainWinElemNameText.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            // Small "Edit" button next to the element name at x 105 to 135, which lines up with
            // the right edge of the picture box below it (6 plus 129).
            _mainWinEditElemButton = w.GetFirstGroup().AddButton(
                "EditElem",
                Button.ButtonType.PushButton,
                "MWIN_TEXBUT_DEFAULT",
                "Edit",
                105, 250, 30, 19);
            if(_mainWinEditElemButton != null)
            {
                _mainWinEditElemButton.SetFont("Main");
                _mainWinEditElemButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinEditElemButton.SetTextScale(1.0f, 1.0f);
                _mainWinEditElemButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinEditElemButton.SetTextLanguageToken("DeckGen_EditElem");
            }
            else { success = false; }

            // Large empty box, 129 by 170, from y 275 down to y 445, in the left column below the
            // element name row.
            _mainWinPicText = w.GetFirstGroup().AddButton(
                "Pic",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_NONE",
                "",
                6, 275, 129, 170);
            if(_mainWinPicText != null)
            {
                _mainWinPicText.SetFont("Main");
                _mainWinPicText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPicText.SetTextScale(1.0f, 1.0f);
                _mainWinPicText.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            // First of seven slots in the upper row; x moves in steps of 53 (141, 194, 247, 300,
            // 353, 406, 459), which leaves a 1 pixel gap between 52-pixel slots, and the last slot
            // ends at x 511.
            _mainWinCardPic1Text = w.GetFirstGroup().AddButton(
                "CardPic1",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                141, 275, 52, 80);
            if (_mainWinCardPic1Text != null)
            {
                _mainWinCardPic1Text.SetFont("Main");
                _mainWinCardPic1Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardPic1Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardPic1Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            _mainWinCardPic2Text = w.GetFirstGroup().AddButton(
                "CardPic2",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                194, 275, 52, 80);
            if (_mainWinCardPic2Text != null)
            {
                _mainWinCardPic2Text.SetFont("Main");
                _mainWinCardPic2Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardPic2Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardPic2Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            _mainWinCardPic3Text = w.GetFirstGroup().AddButton(
                "CardPic3",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                247, 275, 52, 80);
            if (_mainWinCardPic3Text != null)
            {
                _mainWinCardPic3Text.SetFont("Main");
                _mainWinCardPic3Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardPic3Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardPic3Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            _mainWinCardPic4Text = w.GetFirstGroup().AddButton(
                "CardPic4",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                300, 275, 52, 80);
            if (_mainWinCardPic4Text != null)
            {
                _mainWinCardPic4Text.SetFont("Main");
                _mainWinCardPic4Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardPic4Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardPic4Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            _mainWinCardPic5Text = w.GetFirstGroup().AddButton(
                "CardPic5",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                353, 275, 52, 80);
            if (_mainWinCardPic5Text != null)
            {
                _mainWinCardPic5Text.SetFont("Main");
                _mainWinCardPic5Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardPic5Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardPic5Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            _mainWinCardPic6Text = w.GetFirstGroup().AddButton(
                "CardPic6",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                406, 275, 52, 80);
            if (_mainWinCardPic6Text != null)
            {
                _mainWinCardPic6Text.SetFont("Main");
                _mainWinCardPic6Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardPic6Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardPic6Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            _mainWinCardPic7Text = w.GetFirstGroup().AddButton(
                "CardPic7",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                459, 275, 52, 80);
            if (_mainWinCardPic7Text != null)
            {
                _mainWinCardPic7Text.SetFont("Main");
                _mainWinCardPic7Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardPic7Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardPic7Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            // Lower row starts at y 365, 90 below the upper row; an 80-pixel slot leaves a
            // 10-pixel gap and ends at y 445, matching the bottom of the picture box on the left.
            _mainWinCardPic8Text = w.GetFirstGroup().AddButton(
                "CardPic8",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                141, 365, 52, 80);
            if (_mainWinCardPic8Text != null)
            {
                _mainWinCardPic8Text.SetFont("Main");
                _mainWinCardPic8Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardPic8Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardPic8Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            _mainWinCardPic9Text = w.GetFirstGroup().AddButton(
                "CardPic9",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                194, 365, 52, 80);
            if (_mainWinCardPic9Text != null)
            {
                _mainWinCardPic9Text.SetFont("Main");
                _mainWinCardPic9Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardPic9Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardPic9Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            _mainWinCardPic10Text = w.GetFirstGroup().AddButton(
                "CardPic10",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                247, 365, 52, 80);
            if (_mainWinCardPic10Text != null)
            {
                _mainWinCardPic10Text.SetFont("Main");
                _mainWinCardPic10Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardPic10Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardPic10Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            _mainWinCardPic11Text = w.GetFirstGroup().AddButton(
                "CardPic11",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                300, 365, 52, 80);
            if (_mainWinCardPic11Text != null)
            {
                _mainWinCardPic11Text.SetFont("Main");
                _mainWinCardPic11Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardPic11Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardPic11Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            _mainWinCardPic12Text = w.GetFirstGroup().AddButton(
                "CardPic12",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                353, 365, 52, 80);
            if (_mainWinCardPic12Text != null)
            {
                _mainWinCardPic12Text.SetFont("Main");
                _mainWinCardPic12Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardPic12Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardPic12Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            _mainWinCardPic13Text = w.GetFirstGroup().AddButton(
                "CardPic13",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                406, 365, 52, 80);
            if (_mainWinCardPic13Text != null)
            {
                _mainWinCardPic13Text.SetFont("Main");
                _mainWinCardPic13Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardPic13Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardPic13Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            // Last lower-row slot uses x 459.11 instead of the 459 used by slot 7 above it.
            _mainWinCardPic14Text = w.GetFirstGroup().AddButton(
                "CardPic14",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                459.11f, 365, 52, 80);
            if (_mainWinCardPic14Text != null)
            {
                _mainWinCardPic14Text.SetFont("Main");
                _mainWinCardPic14Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardPic14Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardPic14Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            // First of four middle-sized slots at y 305; x moves in steps of 91 (146, 237, 328,
            // 419) for 88-pixel slots, and with height 140 they also end at y 445.
            _mainWinCardBigPic1Text = w.GetFirstGroup().AddButton(
                "CardBigPic1",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                146, 305, 88, 140);
            if (_mainWinCardBigPic1Text != null)
            {
                _mainWinCardBigPic1Text.SetFont("Main");
                _mainWinCardBigPic1Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardBigPic1Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardBigPic1Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            _mainWinCardBigPic2Text = w.GetFirstGroup().AddButton(
                "CardBigPic2",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                237, 305, 88, 140);
            if (_mainWinCardBigPic2Text != null)
            {
                _mainWinCardBigPic2Text.SetFont("Main");
                _mainWinCardBigPic2Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardBigPic2Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardBigPic2Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            _mainWinCardBigPic3Text = w.GetFirstGroup().AddButton(
                "CardBigPic3",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                328, 305, 88, 140);
            if (_mainWinCardBigPic3Text != null)
            {
                _mainWinCardBigPic3Text.SetFont("Main");
                _mainWinCardBigPic3Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardBigPic3Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardBigPic3Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            _mainWinCardBigPic4Text = w.GetFirstGroup().AddButton(
                "CardBigPic4",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                419, 305, 88, 140);
            if (_mainWinCardBigPic4Text != null)
            {
                _mainWinCardBigPic4Text.SetFont("Main");
                _mainWinCardBigPic4Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardBigPic4Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardBigPic4Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            // Two large slots at y 280, x 187 and 333 (146 apart); with height 165 they end at y
            // 445 like the other picture groups, inside the same area as the small and middle
            // grids.
            _mainWinCardBiggestPic1Text = w.GetFirstGroup().AddButton(
                "CardBiggestPic1",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                187, 280, 129, 165);
            if (_mainWinCardBiggestPic1Text != null)
            {
                _mainWinCardBiggestPic1Text.SetFont("Main");
                _mainWinCardBiggestPic1Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardBiggestPic1Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardBiggestPic1Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            _mainWinCardBiggestPic2Text = w.GetFirstGroup().AddButton(
                "CardBiggestPic2",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_DEFAULT",
                "",
                333, 280, 129, 165);
            if (_mainWinCardBiggestPic2Text != null)
            {
                _mainWinCardBiggestPic2Text.SetFont("Main");
                _mainWinCardBiggestPic2Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardBiggestPic2Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardBiggestPic2Text.SetTextAlign(Font.TextAlign.Center);
            }
            else { success = false; }

            // Note at the top right, x 305 to 635, just to the right of the name button; its "<>"
            // text is shown as given, since no language token or replacement is applied here.
            _mainWinNoteText = w.GetFirstGroup().AddButton(
                "Note",
                Button.ButtonType.Text,
                "MWIN_TEXBUT_NONE",
                "This deck is located in <>",
                305, 5, 330, 15);
            if(_mainWinNoteText != null)
            {
                _mainWinNoteText.SetFont("Main");
                _mainWinNoteText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                // Horizontal scale 0.75 and vertical scale 0.9 make this the only widget whose
                // text is smaller than the default 1.0 used everywhere else.
                _mainWinNoteText.SetTextScale(0.75f, 0.9f);
                _mainWinNoteText.SetTextAlign(Font.TextAlign.Right);

                // Sets the colour of the button itself, separately from the text colour on the
                // lines above.
                _mainWinNoteText.SetColour(1.0f, 1.0f, 1.0f, 0.7511109f);
            }
            else { success = false; }

            // A single error is logged for any number of failed widgets; the widgets that were
            // created stay in the window and in their fields.
            if(!success)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }

        // Remove vars - quickly remove a collection controllers holding collection and window data
        public override void RemoveVars()
        {
            // Clears only references held by this controller; _program and _mwin are left as they
            // are, so the controller can rebuild its collection on the same screens afterwards.
            _collection = null;

            // Covers the window and the same list of button fields that the button builder resets,
            // so after this call none of them point to widgets from an earlier build.
            _mainWinWindow = null;
            _mainWinNameTextText = null;
            _mainWinNameButton = null;
            _mainWinTexQualTextText = null;
            _mainWinTexQualChoice = null;
            _mainWinFadeTextButton = null;
            _mainWinFadeHScrollbar = null;
            _mainWinEditTextText = null;
            _mainWinEditSetChoice = null;
            _mainWinCardsBgButton = null;
            _mainWinElemNameText = null;
            _mainWinEditElemButton = null;
            _mainWinPicText = null;
            _mainWinCardPic1Text = null;
            _mainWinCardPic2Text = null;
            _mainWinCardPic3Text = null;
            _mainWinCardPic4Text = null;
            _mainWinCardPic5Text = null;
            _mainWinCardPic6Text = null;
            _mainWinCardPic7Text = null;
            _mainWinCardPic8Text = null;
            _mainWinCardPic9Text = null;
            _mainWinCardPic10Text = null;
            _mainWinCardPic11Text = null;
            _mainWinCardPic12Text = null;
            _mainWinCardPic13Text = null;
            _mainWinCardPic14Text = null;
            _mainWinCardBigPic1Text = null;
            _mainWinCardBigPic2Text = null;
            _mainWinCardBigPic3Text = null;
            _mainWinCardBigPic4Text = null;
            _mainWinCardBiggestPic1Text = null;
            _mainWinCardBiggestPic2Text = null;
            _mainWinNoteText = null;
        }
    }
}

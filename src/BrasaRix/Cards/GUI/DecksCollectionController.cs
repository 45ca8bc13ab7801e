/*
 * Builds the "Decks" GUI collection. It holds one fixed window with the id "MainWin", and that
 * window's buttons, text areas and choices are placed by hand for one of five screen layouts.
 * AddCollectionToDesktop reads the MWin's layout and calls one AddMainWinWindowToCollection*
 * builder. That builder creates the window and then calls its matching
 * AddMainWinWindowButtonsToWindow* method to fill it. Every created element is kept in a public
 * field so other code can reach it after creation. The constructors clear those fields through
 * RemoveVars before linking to Screens. The callbacks do no work of their own.
 */
using System;
using Engine;
using Engine.GUI;

namespace BrasaRix.Cards.GUI
{
    /// <summary>
    /// Decks collection
    /// </summary>
    public class DecksCollectionController : Engine.GUI.CollectionController
    {
		// Variables
		public Program _program;
		
		/// <summary>
		/// Holds the "Decks" collection made by the most recent AddCollectionToDesktop call. That
		/// method nulls it on entry and assigns it only after a window builder has run. After any
		/// failed call it is therefore null, not a collection left over from an earlier call.
		/// </summary>
		public Collection _collection;
		
        /// <summary>
        /// The one window of the collection. Each AddMainWinWindowToCollection* builder nulls it
        /// first, so it stays null if AddWindow fails. If only some buttons fail, it still holds
        /// the window, because the builders return the window in that case.
        /// </summary>
        public Window _mainWinWindow;
        /// <summary>
        /// Background text element "Bg". The Normal layout and both tablet layouts build it, but
        /// neither phone layout does. The phone builders also do not clear this field, so after a
        /// phone build it still holds whatever an earlier build or RemoveVars left in it.
        /// </summary>
        public Button _mainWinBgText;
        /// <summary>
        /// Set, Load, New, Edit, Delete, Print, Upload, Unlock, the texture quality trio, BackBg,
        /// More and CardSel are created only by AddMainWinWindowButtonsToWindowNormal. The other
        /// layout builders neither create nor clear these fields.
        /// </summary>
        public Button _mainWinSetChoice;
        /// <summary>
        /// Panel "Deck", created with the text "Unset". Every layout builds it. Together with
        /// CardsBg, the three four-colour lock controls and Card1 to Card12, it is one of the
        /// elements that all five layouts share.
        /// </summary>
        public Button _mainWinDeckPanel;
        public Button _mainWinLoadButton;
        public Button _mainWinNewButton;
        public Button _mainWinEditButton;
        public Button _mainWinDeleteButton;
        /// <summary>
        /// Black area "CardsBg", built in every layout. In the phone and tablet layouts the
        /// DeckCard text grid sits inside it. In the Normal layout the Print and Upload buttons sit
        /// in its lower left part.
        /// </summary>
        public Button _mainWinCardsBgText;
        public Button _mainWinPrintButton;
        public Button _mainWinUploadButton;
        public Button _mainWinUnlockButton;
        /// <summary>
        /// The four-colour lock label, choice and "?" info button exist in all five layouts. Only
        /// the Normal label is right aligned and uses the token "Decks_Lock4ColsText". The other
        /// four layouts centre it and use "Decks_FourColsLockText".
        /// </summary>
        public Button _mainWinFourColsLockTextText;
        public Button _mainWinFourColsLockChoice;
        public Button _mainWinFourColsLockInfoButton;
        /// <summary>
        /// Texture quality label, choice and "?" button, built only in the Normal layout on one row
        /// with a shared height of 21.
        /// </summary>
        public Button _mainWinTexQualTextText;
        public Button _mainWinTexQualChoice;
        public Button _mainWinTexQualInfoButton;
        public Button _mainWinBackBgText;
        public Button _mainWinMoreButton;
        /// <summary>
        /// CardSel has no text and no language token. It is built only in the Normal layout, just
        /// left of the More button.
        /// </summary>
        public Button _mainWinCardSelButton;
        /// <summary>
        /// Card1 to Card12 are built in every layout, with a size and arrangement that differ per
        /// layout. Card13 to Card32 are built only in the Normal layout, where all 32 cards sit in
        /// a single row.
        /// </summary>
        public Button _mainWinCard1Button;
        public Button _mainWinCard2Button;
        public Button _mainWinCard3Button;
        public Button _mainWinCard4Button;
        public Button _mainWinCard5Button;
        public Button _mainWinCard6Button;
        public Button _mainWinCard7Button;
        public Button _mainWinCard8Button;
        public Button _mainWinCard9Button;
        public Button _mainWinCard10Button;
        public Button _mainWinCard11Button;
        public Button _mainWinCard12Button;
        public Button _mainWinCard13Button;
        public Button _mainWinCard14Button;
        public Button _mainWinCard15Button;
        public Button _mainWinCard16Button;
        public Button _mainWinCard17Button;
        public Button _mainWinCard18Button;
        public Button _mainWinCard19Button;
        public Button _mainWinCard20Button;
        public Button _mainWinCard21Button;
        public Button _mainWinCard22Button;
        public Button _mainWinCard23Button;
        public Button _mainWinCard24Button;
        public Button _mainWinCard25Button;
        public Button _mainWinCard26Button;
        public Button _mainWinCard27Button;
        public Button _mainWinCard28Button;
        public Button _mainWinCard29Button;
        public Button _mainWinCard30Button;
        public Button _mainWinCard31Button;
        public Button _mainWinCard32Button;
        /// <summary>
        /// Twelve "+" buttons built only in the Normal layout, on a row just below the cards. Their
        /// numbers match Card21 to Card32, but their x positions follow their own step of about
        /// 29.78, not the card step of about 18.62. So they do not sit under the cards whose
        /// numbers they carry.
        /// </summary>
        public Button _mainWinCard21EditButton;
        public Button _mainWinCard22EditButton;
        public Button _mainWinCard23EditButton;
        public Button _mainWinCard24EditButton;
        public Button _mainWinCard25EditButton;
        public Button _mainWinCard26EditButton;
        public Button _mainWinCard27EditButton;
        public Button _mainWinCard28EditButton;
        public Button _mainWinCard29EditButton;
        public Button _mainWinCard30EditButton;
        public Button _mainWinCard31EditButton;
        public Button _mainWinCard32EditButton;
        /// <summary>
        /// Second black background "CardsBg2", built only in the phone and tablet layouts. It sits
        /// behind the Card1 to Card12 buttons and the "Use Photo" button there.
        /// </summary>
        public Button _mainWinCardsBg2Text;
        /// <summary>
        /// Push button labelled "Use Photo" with the token "Decks_CardCustom". It is built only in
        /// the phone and tablet layouts, beside or above the card buttons.
        /// </summary>
        public Button _mainWinCardCustomButton;
        /// <summary>
        /// Twenty text elements laid out as a grid inside the CardsBg area in the four phone and
        /// tablet layouts. The Normal layout builds none of them, and its builder does not clear
        /// these fields.
        /// </summary>
        public Button _mainWinDeckCard1Text;
        public Button _mainWinDeckCard2Text;
        public Button _mainWinDeckCard3Text;
        public Button _mainWinDeckCard4Text;
        public Button _mainWinDeckCard5Text;
        public Button _mainWinDeckCard6Text;
        public Button _mainWinDeckCard7Text;
        public Button _mainWinDeckCard8Text;
        public Button _mainWinDeckCard9Text;
        public Button _mainWinDeckCard10Text;
        public Button _mainWinDeckCard11Text;
        public Button _mainWinDeckCard12Text;
        public Button _mainWinDeckCard13Text;
        public Button _mainWinDeckCard14Text;
        public Button _mainWinDeckCard15Text;
        public Button _mainWinDeckCard16Text;
        public Button _mainWinDeckCard17Text;
        public Button _mainWinDeckCard18Text;
        public Button _mainWinDeckCard19Text;
        public Button _mainWinDeckCard20Text;

        /// <summary>
        /// Setup constructor
        /// </summary>
        public DecksCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
        {
            // Cleared before anything else. If neither screens nor an already set _mwin supplies a
            // program, the controller starts with no program link.
            _program = null;
            // RemoveVars is this class's override and nulls the collection, the window and every
            // button field. A new controller therefore holds no element references until a builder
            // runs.
            RemoveVars();
            // With screens given, SetScreensVar registers it with the base class and takes _mwin
            // and _program from its MWin. Without screens, only the _mwin check below can set
            // _program.
            if(screens != null)
            {
                SetScreensVar(screens);
            }
            // _mwin is declared in the base class. When screens was given, this repeats what
            // SetScreensVar already assigned. When screens was null, this is the only place
            // _program can be set, using whatever _mwin holds once the base constructor has run.
            if(_mwin != null)
            {
                _program = _mwin._program;
            }
        }
        
        /// <summary>
        /// Setup constructor
        /// </summary>
        public DecksCollectionController(Screens screens) : base(screens)
        {
            // Same start as the other constructor. Only the base call differs: it takes no MWin
            // argument, so any _mwin here can only come from the base class's own handling of
            // screens.
            _program = null;
            RemoveVars();
            // A null screens leaves SetScreens uncalled. Unless _mwin is already set, call
            // SetScreensVar or AddToScreens later to give this controller a program link.
            if(screens != null)
            {
                SetScreensVar(screens);
            }
            // When screens was null this check reads whatever _mwin holds, and _program stays null
            // if that is null. When screens was given it repeats what SetScreensVar assigned.
            if(_mwin != null)
            {
                _program = _mwin._program;
            }
        }
        
        /// <summary>
        /// Used to set the screens variable
        /// </summary>
        public void SetScreensVar(Screens screens)
        {
            // States the precondition that screens and its MWin both exist. The three lines after
            // it dereference both, reading _program directly from the MWin returned here.
            Log.Assert((screens != null) && (screens.GetMWin() != null), "DecksCollectionController.SetScreensVar() requires screens to be set with a MWin");
            // Registers screens with the base class first, then reads the MWin from the same
            // object. Within this method, _mwin and the stored screens therefore come from one
            // source.
            SetScreens(screens);
            _mwin = screens.GetMWin();
            // Kept in step with _mwin. A later call with different screens replaces both the MWin
            // and the program link together.
            _program = _mwin._program;
        }
        
        /// <summary>
        /// Used to add the collection to the screens
        /// </summary>
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            // Only screens is checked. screenId is passed through unchanged to AddScreen, and no
            // check on it is made here.
            Log.Assert(screens != null, "DecksCollectionController.AddToScreens() requires a screens");
            
            // Links the controller to screens before registering it. By the time AddScreen stores
            // this controller, its _mwin and _program are already set.
            SetScreensVar(screens);
            // The result is AddScreen's own bool, passed straight back. This method adds no test
            // of its own for a screen id already in use.
            return screens.AddScreen(screenId, this);
        }
        
        #region Callbacks
        /// <summary>
        /// Starting callback
        /// </summary>
        public override void StartingCB(System.Object extraData)
        {
        }
        
        /// <summary>
        /// MWindow CB : Tick
        /// </summary>
        public override void TickCB()
        {
        }
        
        /// <summary>
        /// MWindow CB : Render
        /// </summary>
        public override void RenderCB(Engine.GUI.RenderStage renderStage)
        {
        }
        
        /// <summary>
        /// MWindow CB : Buttons
        /// </summary>
        public override bool ButtonsCallback(Engine.GUI.Button b, Button.CallbackInfo ci)
        {
            // No button is compared with the stored fields. False is returned for every button and
            // every callback info, so a press is never handled in this class.
            return false;
        }
        #endregion

        #region Creation
        /// <summary>
        /// Create the collection
        /// </summary>
        public override bool CreateCollection(MWin mwinp)
        {
            // Returns false when mwinp is missing, without calling GetDesktop on null.
            // AddCollectionToDesktop would log the same message for this case.
            if(mwinp == null)
            {
                Log.Error("No mwinp");
                return false;
            }
            
            // Passes the MWin's default desktop explicitly. AddCollectionToDesktop would fall back
            // to the same desktop if given null, and logs its own error when that desktop is
            // missing.
            if(AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
            {
                return false;
            }
            // True only means a collection named "Decks" was created and a window builder ran. A
            // window or button failure inside that builder is logged there and not reported
            // through this result.
            return true;
        }
        
        /// <summary>
        /// Add the collection to a specific desktop
        /// </summary>
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            // Nulled on entry, so every early return below leaves no collection from an earlier
            // call in the field.
            _collection = null;
            // Without an MWin there is no layout to choose a builder from and no default desktop,
            // so nothing is created and null is returned.
            if(mwinp == null)
            {
                Log.Error("No mwinp");
                return null;
            }
            
            Desktop dk = null;
            // An explicitly passed desktop takes priority. The MWin's desktop is only a fallback,
            // and a null from GetDesktop ends the call with an error and a null result.
            if(desktop != null)
            {
                dk = desktop;
            }
            else
            {
                dk = mwinp.GetDesktop();
                if(dk == null)
                {
                    Log.Error("Could not get default desktop");
                    return null;
                }
            }
            
            // The collection name "Decks" is fixed here. How dk treats a second request with that
            // name is up to AddCollection; a null result is treated as failure below.
            Collection collection = dk.AddCollection("Decks");
            if(collection != null)
            {
                // Main stuff
				// Add the windows and buttons
				bool made = false;
				
				// Tags the collection with the MWin's layout first. The chosen window builder then
				// calls SetScreenLayout again with its own layout value, so the builder sets the
				// final value. For a Normal MWin the collection is first tagged Normal, then
				// AddMainWinWindowToCollectionNormal replaces that with Desktop.
				collection.SetScreenLayout(mwinp.GetScreenLayout());
				
				// GetScreenLayout returns one value per call, so at most one of these five checks
				// matches. The matching check sets made, which keeps the later made-guarded
				// branches from running.
				if(mwinp.GetScreenLayout() == Program.Layout.Normal)
				{
					AddMainWinWindowToCollectionNormal(collection);
					made = true;
				}
				
				if(mwinp.GetScreenLayout() == Program.Layout.PhonePortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(collection);
					made = true;
				}
				if(mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(collection);
					made = true;
				}
				if(mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPadPortrait(collection);
					made = true;
				}
				if(mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPadLandscape(collection);
					made = true;
				}
				
				if((!made) && (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait))
				{
					AddMainWinWindowToCollectionIPhonePortrait(collection);
					made = true;
				}
				if((!made) && (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape))
				{
					AddMainWinWindowToCollectionIPhoneLandscape(collection);
					made = true;
				}
				
				// Default if not set
				if(!made)
				{
					// Any layout value not matched above, such as Program.Layout.Desktop, gets the
					// Normal window and buttons. That builder then stores Desktop as the
					// collection's layout.
					AddMainWinWindowToCollectionNormal(collection);
					made = true;
				}
            }
            else
            {
                // A null from AddCollection leaves _collection null, because it was cleared on
                // entry and is assigned only after a builder has run.
                Log.Error("Could not create collection 'Decks'");
                return null;
            }
            
			// Assigned only after a builder has run, so the window and button fields already refer
			// to this collection when _collection is set. The builder's return value is not
			// checked, so the collection is returned even if its window could not be added.
			_collection = collection;
			return collection;
        }
		
		/// <summary>
		/// Add the buttons to the window depending on the layout
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
		{
			// Adds buttons to an existing window only. Unlike the collection builders, it neither
			// creates a window nor attaches the controller nor changes the collection's layout
			// tag.
			if(w == null)
			{
				Log.ErrorDoesNotExist(null);
				return false;
			}
			
			// Unlike AddCollectionToDesktop, every check here is guarded by !made, so the first
			// matching layout wins and no later branch can run a second builder on the same
			// window.
			bool made = false;
			
			if(layout == Program.Layout.Normal)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				made = true;
			}
			
			if((!made) && (layout == Program.Layout.PhonePortrait))
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);
				made = true;
			}
			if((!made) && (layout == Program.Layout.PhoneLandscape))
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
				made = true;
			}
			if((!made) && (layout == Program.Layout.TabletPortrait))
			{
				AddMainWinWindowButtonsToWindowIPadPortrait(w);
				made = true;
			}
			if((!made) && (layout == Program.Layout.TabletLandscape))
			{
				AddMainWinWindowButtonsToWindowIPadLandscape(w);
				made = true;
			}
			
			if((!made) && (layout == Program.Layout.TabletPortrait))
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);
				made = true;
			}
			if((!made) && (layout == Program.Layout.TabletLandscape))
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
				made = true;
			}
			
			// Default if not set
			if(!made)
			{
				// Layout values not listed above, for example Desktop, get the Normal buttons.
				// This mirrors the default in AddCollectionToDesktop.
				AddMainWinWindowButtonsToWindowNormal(w);
				made = true;
			}
			
			// made is true on every path that reaches here, so false comes back only for a null
			// window. The bool returned by the chosen AddMainWinWindowButtonsToWindow* call is not
			// kept, so a failed button shows up only in that method's log line.
			return made;
		}
        
        /// <summary>
        /// Add the Main window to the collection
        /// </summary>
        /// <returns>Window if created</returns>
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            // Nulled first, so a failed AddWindow leaves no window from an earlier build in the
            // field.
            _mainWinWindow = null;
            // The window spans the full width of 640 and runs from Y 30 to 480 (30 + 450). Every
            // layout builder keeps Y + H at 480 while moving Y. For example, phone portrait uses
            // 50 + 430 and tablet landscape uses 40 + 440.
            Window.CreateInfo info = new Window.CreateInfo();
            info.Type = Window.WindowType.Normal;
            info.X = 0.0f;
            info.Y = 30.0f;
            info.W = 640.0f;
            info.H = 450.0f;
            // Not moveable, with a hide button labelled "Back" and no extra button. That is why
            // every Extra id, string and token is null.
            info.Moveable = Window.MoveableType.NotMoveable;
            info.HasHideButton = true;
            info.HasExtraButton = false;
            info.HasTitleBar = true;
            info.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
            info.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
            info.ExtraTexbutId = null;
            // This layout and both tablet layouts use "MWIN_TEXBUT_NONE" for the back style. The
            // two phone layouts use "MWIN_TEXBUT_DEFAULT" instead.
            info.BackTexbutId = "MWIN_TEXBUT_NONE";
            info.TitleFontId = "Main";
            info.TitleStr = "Card Decks";
            info.HideButtonStr = "Back";
            info.ExtraButtonStr = null;
            // Each window string is given both as plain text and as a language token. The buttons
            // below use the same pairing through their AddButton text and SetTextLanguageToken.
            info.TitleLangToken = "Options_DecksTitle";
            info.HideButtonLangToken = "Common_ButtonGoBack";
            info.ExtraButtonLangToken = null;
            
			// Stores Desktop, not Normal, as the collection's layout, replacing the value
			// AddCollectionToDesktop set just before. Each of the other builders stores the layout
			// it is named for.
			c.SetScreenLayout(Program.Layout.Desktop);
            // All five builders use the window id "MainWin". AddCollectionToDesktop calls exactly
            // one builder per new collection.
            _mainWinWindow = c.AddWindow(
                "MainWin", in info);
            if(_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            // Title text is white at alpha 0.8, unscaled and centred. All five builders use these
            // same title settings.
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.8f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            // The extra size is zero in all five builders.
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            
            // A button failure is logged here but not returned. The window is still attached to
            // this controller and returned, and any button that failed leaves its field null.
            if(!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }
            
			// Set after the buttons, so the controller is attached even when some buttons failed.
			// It is skipped only when AddWindow itself returned null.
			_mainWinWindow.SetController(this);
            return _mainWinWindow;
        }
        
        /// <summary>
        /// Add the Main window Buttons to the Window
        /// </summary>
        /// <returns>True if created successfully</returns>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            // Clears every field this layout builds, so a field whose AddButton fails is null
            // rather than left over from an earlier build. Fields used only by the other layouts
            // (CardsBg2, CardCustom and DeckCard1 to DeckCard20) are not cleared here and keep
            // their old values.
            _mainWinBgText = null;
            _mainWinSetChoice = null;
            _mainWinDeckPanel = null;
            _mainWinLoadButton = null;
            _mainWinNewButton = null;
            _mainWinEditButton = null;
            _mainWinDeleteButton = null;
            _mainWinCardsBgText = null;
            _mainWinPrintButton = null;
            _mainWinUploadButton = null;
            _mainWinUnlockButton = null;
            _mainWinFourColsLockTextText = null;
            _mainWinFourColsLockChoice = null;
            _mainWinFourColsLockInfoButton = null;
            _mainWinTexQualTextText = null;
            _mainWinTexQualChoice = null;
            _mainWinTexQualInfoButton = null;
            _mainWinBackBgText = null;
            _mainWinMoreButton = null;
            _mainWinCardSelButton = null;
            _mainWinCard1Button = null;
            _mainWinCard2Button = null;
            _mainWinCard3Button = null;
            _mainWinCard4Button = null;
            _mainWinCard5Button = null;
            _mainWinCard6Button = null;
            _mainWinCard7Button = null;
            _mainWinCard8Button = null;
            _mainWinCard9Button = null;
            _mainWinCard10Button = null;
            _mainWinCard11Button = null;
            _mainWinCard12Button = null;
            _mainWinCard13Button = null;
            _mainWinCard14Button = null;
            _mainWinCard15Button = null;
            _mainWinCard16Button = null;
            _mainWinCard17Button = null;
            _mainWinCard18Button = null;
            _mainWinCard19Button = null;
            _mainWinCard20Button = null;
            _mainWinCard21Button = null;
            _mainWinCard22Button = null;
            _mainWinCard23Button = null;
            _mainWinCard24Button = null;
            _mainWinCard25Button = null;
            _mainWinCard26Button = null;
            _mainWinCard27Button = null;
            _mainWinCard28Button = null;
            _mainWinCard29Button = null;
            _mainWinCard30Button = null;
            _mainWinCard31Button = null;
            _mainWinCard32Button = null;
            _mainWinCard21EditButton = null;
            _mainWinCard22EditButton = null;
            _mainWinCard23EditButton = null;
            _mainWinCard24EditButton = null;
            _mainWinCard25EditButton = null;
            _mainWinCard26EditButton = null;
            _mainWinCard27EditButton = null;
            _mainWinCard28EditButton = null;
            _mainWinCard29EditButton = null;
            _mainWinCard30EditButton = null;
            _mainWinCard31EditButton = null;
            _mainWinCard32EditButton = null;
            // The clearing above runs before this check. Even a null window therefore leaves every
            // Normal field null when false is returned.
            if(w == null)
            {
                Log.Error("No window");
                return false;
            }
            
            // Stays true unless some AddButton returns null. A failure does not stop the remaining
            // buttons from being added, so one missing button leaves the others in place.
            bool success = true;
            
                // Each AddButton call takes an id, a type, an appearance id such as "Back1",
                // "Black" or an MWIN_TEXBUT id, the initial text, then x, y, width and height. Bg
                // spans x 88 to 553 and y 10 to 360, and the deck controls are placed inside it
                // from x 99 on.
                _mainWinBgText =  w.GetFirstGroup().AddButton(
                    "Bg",
                    Button.ButtonType.Text,
                    "Back1",
                    "",
                    88.0f, 10.0f,
                    465.0f, 350.0f);
                // On success the font, colour, scale and alignment are applied. On null only
                // success is cleared, so no setter is called on a missing button.
                if(_mainWinBgText != null)
                {
                	
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBgText.SetTextScale(1.1f, 1.2f);
                _mainWinBgText.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // The Set choice runs along the top of the Bg area from x 99 to 542, with empty
                // text until other code fills it.
                _mainWinSetChoice =  w.GetFirstGroup().AddButton(
                    "Set",
                    Button.ButtonType.Choice,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    99.0f, 20.0f,
                    443.0f, 27.0f);
                if(_mainWinSetChoice != null)
                {
                	
                _mainWinSetChoice.SetFont("Main");
                _mainWinSetChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSetChoice.SetTextScale(1.1f, 1.2f);
                _mainWinSetChoice.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // The Deck panel covers x 99 to 280 and y 55 to 285. That leaves the right side
                // for the New, Edit and Delete row and the CardsBg area below it.
                _mainWinDeckPanel =  w.GetFirstGroup().AddButton(
                    "Deck",
                    Button.ButtonType.Panel,
                    "MWIN_TEXBUT_DEFAULT",
                    "Unset",
                    99.0f, 55.0f,
                    181.0f, 230.0f);
                if(_mainWinDeckPanel != null)
                {
                	
                _mainWinDeckPanel.SetFont("Main");
                _mainWinDeckPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeckPanel.SetTextScale(1.1f, 1.2f);
                _mainWinDeckPanel.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // Load sits directly under the panel at y 295, whose bottom is 55 + 230 = 285. It
                // uses alpha 0.8 and scale 1.0, while most Normal buttons use alpha 0.7 and scale
                // 1.1 by 1.2.
                _mainWinLoadButton =  w.GetFirstGroup().AddButton(
                    "Load",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "Load Deck",
                    100.0f, 295.0f,
                    80.0f, 22.0f);
                if(_mainWinLoadButton != null)
                {
                	
                _mainWinLoadButton.SetFont("Main");
                _mainWinLoadButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinLoadButton.SetTextScale(1.0f, 1.0f);
                _mainWinLoadButton.SetTextAlign(Engine.Font.TextAlign.Center);
                // AddButton was given the plain text "Load Deck"; the token set here is the
                // localised counterpart, the same pairing every labelled button in this file uses.
                _mainWinLoadButton.SetTextLanguageToken("Decks_Load");
                }
                else
                {
                    success = false;
                }
                // New, Edit and Delete share the row at y 55, left to right: New from 287 to 416,
                // Edit from 435 to 495, Delete from 504 to 541. That row ends one unit before the
                // Set choice's right edge at 542.
                _mainWinNewButton =  w.GetFirstGroup().AddButton(
                    "New",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "Create New Deck",
                    287.0f, 55.0f,
                    129.0f, 22.0f);
                if(_mainWinNewButton != null)
                {
                	
                _mainWinNewButton.SetFont("Main");
                _mainWinNewButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinNewButton.SetTextScale(1.1f, 1.2f);
                _mainWinNewButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinNewButton.SetTextLanguageToken("Decks_New");
                }
                else
                {
                    success = false;
                }
                _mainWinEditButton =  w.GetFirstGroup().AddButton(
                    "Edit",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "Edit",
                    435.0f, 55.0f,
                    60.0f, 22.0f);
                if(_mainWinEditButton != null)
                {
                	
                _mainWinEditButton.SetFont("Main");
                _mainWinEditButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinEditButton.SetTextScale(1.1f, 1.2f);
                _mainWinEditButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinEditButton.SetTextLanguageToken("Decks_Edit");
                }
                else
                {
                    success = false;
                }
                _mainWinDeleteButton =  w.GetFirstGroup().AddButton(
                    "Delete",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "Delete",
                    504.0f, 55.0f,
                    37.0f, 22.0f);
                if(_mainWinDeleteButton != null)
                {
                	
                _mainWinDeleteButton.SetFont("Main");
                _mainWinDeleteButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                // Delete is only 37 wide, so its text is shrunk to 0.9 by 0.9 instead of the 1.1
                // by 1.2 its neighbours use.
                _mainWinDeleteButton.SetTextScale(0.9f, 0.9f);
                _mainWinDeleteButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinDeleteButton.SetTextLanguageToken("Decks_Delete");
                }
                else
                {
                    success = false;
                }
                // CardsBg is a black area from x 285 to 542 and y 80 to 255, just under the New
                // row. Print and Upload sit inside its lower left part.
                _mainWinCardsBgText =  w.GetFirstGroup().AddButton(
                    "CardsBg",
                    Button.ButtonType.Text,
                    "Black",
                    "",
                    285.0f, 80.0f,
                    257.0f, 175.0f);
                if(_mainWinCardsBgText != null)
                {
                	
                _mainWinCardsBgText.SetFont("Main");
                _mainWinCardsBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardsBgText.SetTextScale(1.1f, 1.2f);
                _mainWinCardsBgText.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // Print and Upload share x 292.66 and width 63 and are stacked at y 199 and 227. A
                // 22-high Print ends at 221, leaving a 6-unit gap, and Upload ends at 249, inside
                // CardsBg's bottom at 255.
                _mainWinPrintButton =  w.GetFirstGroup().AddButton(
                    "Print",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "Print",
                    292.66f, 199.0f,
                    63.0f, 22.0f);
                if(_mainWinPrintButton != null)
                {
                	
                _mainWinPrintButton.SetFont("Main");
                _mainWinPrintButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPrintButton.SetTextScale(1.1f, 1.2f);
                _mainWinPrintButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinPrintButton.SetTextLanguageToken("Decks_Print");
                }
                else
                {
                    success = false;
                }
                _mainWinUploadButton =  w.GetFirstGroup().AddButton(
                    "Upload",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "Upload",
                    292.66f, 227.0f,
                    63.0f, 22.0f);
                if(_mainWinUploadButton != null)
                {
                	
                _mainWinUploadButton.SetFont("Main");
                _mainWinUploadButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinUploadButton.SetTextScale(1.1f, 1.2f);
                _mainWinUploadButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinUploadButton.SetTextLanguageToken("Decks_Upload");
                }
                else
                {
                    success = false;
                }
                // Unlock shares Load's row at y 295 and runs from x 225 to 280, ending on the
                // panel's right edge at 99 + 181 = 280.
                _mainWinUnlockButton =  w.GetFirstGroup().AddButton(
                    "Unlock",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "Unlock",
                    225.0f, 295.0f,
                    55.0f, 22.0f);
                if(_mainWinUnlockButton != null)
                {
                	
                _mainWinUnlockButton.SetFont("Main");
                _mainWinUnlockButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinUnlockButton.SetTextScale(1.0f, 1.0f);
                _mainWinUnlockButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinUnlockButton.SetTextLanguageToken("Decks_Unlock");
                }
                else
                {
                    success = false;
                }
                // The lock label is right aligned and ends at x 445, five units before the choice
                // at 450, so its text runs up to the control it names.
                _mainWinFourColsLockTextText =  w.GetFirstGroup().AddButton(
                    "FourColsLockText",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_NONE",
                    "4 Colour Decks",
                    290.0f, 264.0f,
                    155.0f, 21.0f);
                if(_mainWinFourColsLockTextText != null)
                {
                	
                _mainWinFourColsLockTextText.SetFont("Main");
                _mainWinFourColsLockTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinFourColsLockTextText.SetTextScale(1.0f, 1.0f);
                _mainWinFourColsLockTextText.SetTextAlign(Engine.Font.TextAlign.Right);
                _mainWinFourColsLockTextText.SetTextLanguageToken("Decks_Lock4ColsText");
                }
                else
                {
                    success = false;
                }
                // The choice starts with the text "Unset". Its options are not set anywhere in
                // this file.
                _mainWinFourColsLockChoice =  w.GetFirstGroup().AddButton(
                    "FourColsLock",
                    Button.ButtonType.Choice,
                    "MWIN_TEXBUT_DEFAULT",
                    "Unset",
                    450.0f, 264.0f,
                    70.0f, 21.0f);
                if(_mainWinFourColsLockChoice != null)
                {
                	
                _mainWinFourColsLockChoice.SetFont("Main");
                _mainWinFourColsLockChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinFourColsLockChoice.SetTextScale(1.0f, 1.0f);
                _mainWinFourColsLockChoice.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // The "?" button starts at x 527.06 and ends near 547, inside Bg's right edge at
                // 553, on the lock row at y 264.
                _mainWinFourColsLockInfoButton =  w.GetFirstGroup().AddButton(
                    "FourColsLockInfo",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "?",
                    527.06f, 264.0f,
                    20.0f, 21.0f);
                if(_mainWinFourColsLockInfoButton != null)
                {
                	
                _mainWinFourColsLockInfoButton.SetFont("Main");
                _mainWinFourColsLockInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinFourColsLockInfoButton.SetTextScale(1.0f, 1.0f);
                _mainWinFourColsLockInfoButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // Texture quality row at y 330, inside Bg whose bottom is at 360. It has a
                // right-aligned label ending at 265, a choice from 265 to 520 and a "?" at 527.35,
                // the same pattern as the lock row above.
                _mainWinTexQualTextText =  w.GetFirstGroup().AddButton(
                    "TexQualText",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_NONE",
                    "Deck Texture Quality",
                    90.0f, 330.0f,
                    175.0f, 21.0f);
                if(_mainWinTexQualTextText != null)
                {
                	
                _mainWinTexQualTextText.SetFont("Main");
                _mainWinTexQualTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTexQualTextText.SetTextScale(1.1f, 1.2f);
                _mainWinTexQualTextText.SetTextAlign(Engine.Font.TextAlign.Right);
                _mainWinTexQualTextText.SetTextLanguageToken("Decks_TexQualText");
                }
                else
                {
                    success = false;
                }
                _mainWinTexQualChoice =  w.GetFirstGroup().AddButton(
                    "TexQual",
                    Button.ButtonType.Choice,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    265.0f, 330.0f,
                    255.0f, 21.0f);
                if(_mainWinTexQualChoice != null)
                {
                	
                _mainWinTexQualChoice.SetFont("Main");
                _mainWinTexQualChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTexQualChoice.SetTextScale(1.1f, 1.2f);
                _mainWinTexQualChoice.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinTexQualInfoButton =  w.GetFirstGroup().AddButton(
                    "TexQualInfo",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "?",
                    527.35f, 330.0f,
                    20.0f, 21.0f);
                if(_mainWinTexQualInfoButton != null)
                {
                	
                _mainWinTexQualInfoButton.SetFont("Main");
                _mainWinTexQualInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTexQualInfoButton.SetTextScale(1.1f, 1.2f);
                _mainWinTexQualInfoButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // BackBg is a small "Back1" area at the lower left, from x 15.2 to about 55 and y
                // 355 to about 400. It lies outside the main Bg area, which starts at x 88.
                _mainWinBackBgText =  w.GetFirstGroup().AddButton(
                    "BackBg",
                    Button.ButtonType.Text,
                    "Back1",
                    "",
                    15.2f, 355.0f,
                    39.78f, 45.4f);
                if(_mainWinBackBgText != null)
                {
                	
                _mainWinBackBgText.SetFont("Main");
                _mainWinBackBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBackBgText.SetTextScale(1.1f, 1.2f);
                _mainWinBackBgText.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // More and CardSel are the only Normal-layout elements given
                // UseStandardHeight(true). Both are created with a height of 20 at y 375.
                _mainWinMoreButton =  w.GetFirstGroup().AddButton(
                    "More",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "More...",
                    95.0f, 375.0f,
                    75.0f, 20.0f);
                if(_mainWinMoreButton != null)
                {
                	_mainWinMoreButton.UseStandardHeight(true);
                _mainWinMoreButton.SetFont("Main");
                _mainWinMoreButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinMoreButton.SetTextScale(1.0f, 1.0f);
                _mainWinMoreButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinMoreButton.SetTextLanguageToken("Decks_More");
                }
                else
                {
                    success = false;
                }
                // CardSel has empty text and no token, and sits at x 62.92 to 83.42, just left of
                // More at 95.
                _mainWinCardSelButton =  w.GetFirstGroup().AddButton(
                    "CardSel",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    62.92f, 375.0f,
                    20.5f, 20.0f);
                if(_mainWinCardSelButton != null)
                {
                	_mainWinCardSelButton.UseStandardHeight(true);
                _mainWinCardSelButton.SetFont("Main");
                _mainWinCardSelButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardSelButton.SetTextScale(1.1f, 1.2f);
                _mainWinCardSelButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // The 32 Card buttons form one row at y 405, each 15 by 17, using "Main" as their
                // appearance id. x advances by (601.13 − 23.87) / 31 ≈ 18.621, so Card2 sits at
                // 23.87 + 18.62 ≈ 42.5, leaving about 3.6 between neighbours.
                _mainWinCard1Button =  w.GetFirstGroup().AddButton(
                    "Card1",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    23.87f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard1Button != null)
                {
                	
                _mainWinCard1Button.SetFont("Main");
                _mainWinCard1Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard1Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard1Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard2Button =  w.GetFirstGroup().AddButton(
                    "Card2",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    42.5f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard2Button != null)
                {
                	
                _mainWinCard2Button.SetFont("Main");
                _mainWinCard2Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard2Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard2Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard3Button =  w.GetFirstGroup().AddButton(
                    "Card3",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    61.12f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard3Button != null)
                {
                	
                _mainWinCard3Button.SetFont("Main");
                _mainWinCard3Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard3Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard3Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard4Button =  w.GetFirstGroup().AddButton(
                    "Card4",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    79.74f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard4Button != null)
                {
                	
                _mainWinCard4Button.SetFont("Main");
                _mainWinCard4Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard4Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard4Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // Card5 sits at 23.87 + 4 × 18.621 ≈ 98.35, written as 98.36. Every card position
                // matches this step to within about 0.01.
                _mainWinCard5Button =  w.GetFirstGroup().AddButton(
                    "Card5",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    98.36f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard5Button != null)
                {
                	
                _mainWinCard5Button.SetFont("Main");
                _mainWinCard5Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard5Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard5Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard6Button =  w.GetFirstGroup().AddButton(
                    "Card6",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    116.98f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard6Button != null)
                {
                	
                _mainWinCard6Button.SetFont("Main");
                _mainWinCard6Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard6Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard6Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard7Button =  w.GetFirstGroup().AddButton(
                    "Card7",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    135.6f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard7Button != null)
                {
                	
                _mainWinCard7Button.SetFont("Main");
                _mainWinCard7Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard7Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard7Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard8Button =  w.GetFirstGroup().AddButton(
                    "Card8",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    154.22f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard8Button != null)
                {
                	
                _mainWinCard8Button.SetFont("Main");
                _mainWinCard8Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard8Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard8Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard9Button =  w.GetFirstGroup().AddButton(
                    "Card9",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    172.84f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard9Button != null)
                {
                	
                _mainWinCard9Button.SetFont("Main");
                _mainWinCard9Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard9Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard9Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // Card10 sits at 23.87 + 9 × 18.621 ≈ 191.46, a third of the way along the row.
                _mainWinCard10Button =  w.GetFirstGroup().AddButton(
                    "Card10",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    191.46f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard10Button != null)
                {
                	
                _mainWinCard10Button.SetFont("Main");
                _mainWinCard10Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard10Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard10Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard11Button =  w.GetFirstGroup().AddButton(
                    "Card11",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    210.08f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard11Button != null)
                {
                	
                _mainWinCard11Button.SetFont("Main");
                _mainWinCard11Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard11Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard11Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard12Button =  w.GetFirstGroup().AddButton(
                    "Card12",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    228.71f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard12Button != null)
                {
                	
                _mainWinCard12Button.SetFont("Main");
                _mainWinCard12Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard12Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard12Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard13Button =  w.GetFirstGroup().AddButton(
                    "Card13",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    247.33f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard13Button != null)
                {
                	
                _mainWinCard13Button.SetFont("Main");
                _mainWinCard13Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard13Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard13Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard14Button =  w.GetFirstGroup().AddButton(
                    "Card14",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    265.95f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard14Button != null)
                {
                	
                _mainWinCard14Button.SetFont("Main");
                _mainWinCard14Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard14Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard14Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // Card15 sits at 23.87 + 14 × 18.621 ≈ 284.57, which is about where the CardsBg
                // area above begins at x 285.
                _mainWinCard15Button =  w.GetFirstGroup().AddButton(
                    "Card15",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    284.57f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard15Button != null)
                {
                	
                _mainWinCard15Button.SetFont("Main");
                _mainWinCard15Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard15Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard15Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard16Button =  w.GetFirstGroup().AddButton(
                    "Card16",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    303.19f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard16Button != null)
                {
                	
                _mainWinCard16Button.SetFont("Main");
                _mainWinCard16Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard16Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard16Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard17Button =  w.GetFirstGroup().AddButton(
                    "Card17",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    321.81f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard17Button != null)
                {
                	
                _mainWinCard17Button.SetFont("Main");
                _mainWinCard17Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard17Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard17Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard18Button =  w.GetFirstGroup().AddButton(
                    "Card18",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    340.43f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard18Button != null)
                {
                	
                _mainWinCard18Button.SetFont("Main");
                _mainWinCard18Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard18Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard18Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard19Button =  w.GetFirstGroup().AddButton(
                    "Card19",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    359.05f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard19Button != null)
                {
                	
                _mainWinCard19Button.SetFont("Main");
                _mainWinCard19Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard19Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard19Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // Card20 sits at 23.87 + 19 × 18.621 ≈ 377.67. Its text settings are the same as
                // for every other card in this row.
                _mainWinCard20Button =  w.GetFirstGroup().AddButton(
                    "Card20",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    377.67f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard20Button != null)
                {
                	
                _mainWinCard20Button.SetFont("Main");
                _mainWinCard20Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard20Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard20Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // Card21 sits at 23.87 + 20 × 18.621 ≈ 396.29. It is the first card whose number
                // matches a "+" button, although Card21Edit sits far to its left at 208.78.
                _mainWinCard21Button =  w.GetFirstGroup().AddButton(
                    "Card21",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    396.29f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard21Button != null)
                {
                	
                _mainWinCard21Button.SetFont("Main");
                _mainWinCard21Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard21Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard21Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard22Button =  w.GetFirstGroup().AddButton(
                    "Card22",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    414.92f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard22Button != null)
                {
                	
                _mainWinCard22Button.SetFont("Main");
                _mainWinCard22Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard22Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard22Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard23Button =  w.GetFirstGroup().AddButton(
                    "Card23",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    433.54f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard23Button != null)
                {
                	
                _mainWinCard23Button.SetFont("Main");
                _mainWinCard23Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard23Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard23Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard24Button =  w.GetFirstGroup().AddButton(
                    "Card24",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    452.16f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard24Button != null)
                {
                	
                _mainWinCard24Button.SetFont("Main");
                _mainWinCard24Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard24Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard24Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // Card25 sits at 23.87 + 24 × 18.621 ≈ 470.78.
                _mainWinCard25Button =  w.GetFirstGroup().AddButton(
                    "Card25",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    470.78f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard25Button != null)
                {
                	
                _mainWinCard25Button.SetFont("Main");
                _mainWinCard25Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard25Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard25Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard26Button =  w.GetFirstGroup().AddButton(
                    "Card26",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    489.4f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard26Button != null)
                {
                	
                _mainWinCard26Button.SetFont("Main");
                _mainWinCard26Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard26Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard26Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard27Button =  w.GetFirstGroup().AddButton(
                    "Card27",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    508.02f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard27Button != null)
                {
                	
                _mainWinCard27Button.SetFont("Main");
                _mainWinCard27Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard27Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard27Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard28Button =  w.GetFirstGroup().AddButton(
                    "Card28",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    526.64f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard28Button != null)
                {
                	
                _mainWinCard28Button.SetFont("Main");
                _mainWinCard28Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard28Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard28Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard29Button =  w.GetFirstGroup().AddButton(
                    "Card29",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    545.26f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard29Button != null)
                {
                	
                _mainWinCard29Button.SetFont("Main");
                _mainWinCard29Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard29Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard29Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // Card30 sits at 23.87 + 29 × 18.621 ≈ 563.88.
                _mainWinCard30Button =  w.GetFirstGroup().AddButton(
                    "Card30",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    563.88f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard30Button != null)
                {
                	
                _mainWinCard30Button.SetFont("Main");
                _mainWinCard30Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard30Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard30Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard31Button =  w.GetFirstGroup().AddButton(
                    "Card31",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    582.5f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard31Button != null)
                {
                	
                _mainWinCard31Button.SetFont("Main");
                _mainWinCard31Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard31Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard31Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // Card32 is the last card. It ends at 601.13 + 15 = 616.13, inside the 640-wide
                // window.
                _mainWinCard32Button =  w.GetFirstGroup().AddButton(
                    "Card32",
                    Button.ButtonType.PushButton,
                    "Main",
                    "",
                    601.13f, 405.0f,
                    15.0f, 17.0f);
                if(_mainWinCard32Button != null)
                {
                	
                _mainWinCard32Button.SetFont("Main");
                _mainWinCard32Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard32Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard32Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // The "+" buttons are 14 by 16 at y 420, with text at scale 1.3 and alpha 0.8. x
                // advances by (536.33 − 208.78) / 11 ≈ 29.777, so Card22Edit sits at 208.78 +
                // 29.78 ≈ 238.56. The row starts 2 units above the bottom of the card row (405 +
                // 17 = 422).
                _mainWinCard21EditButton =  w.GetFirstGroup().AddButton(
                    "Card21Edit",
                    Button.ButtonType.PushButton,
                    "Main",
                    "+",
                    208.78f, 420.0f,
                    14.0f, 16.0f);
                if(_mainWinCard21EditButton != null)
                {
                	
                _mainWinCard21EditButton.SetFont("Main");
                _mainWinCard21EditButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard21EditButton.SetTextScale(1.3f, 1.3f);
                _mainWinCard21EditButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard22EditButton =  w.GetFirstGroup().AddButton(
                    "Card22Edit",
                    Button.ButtonType.PushButton,
                    "Main",
                    "+",
                    238.56f, 420.0f,
                    14.0f, 16.0f);
                if(_mainWinCard22EditButton != null)
                {
                	
                _mainWinCard22EditButton.SetFont("Main");
                _mainWinCard22EditButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard22EditButton.SetTextScale(1.3f, 1.3f);
                _mainWinCard22EditButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard23EditButton =  w.GetFirstGroup().AddButton(
                    "Card23Edit",
                    Button.ButtonType.PushButton,
                    "Main",
                    "+",
                    268.33f, 420.0f,
                    14.0f, 16.0f);
                if(_mainWinCard23EditButton != null)
                {
                	
                _mainWinCard23EditButton.SetFont("Main");
                _mainWinCard23EditButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard23EditButton.SetTextScale(1.3f, 1.3f);
                _mainWinCard23EditButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard24EditButton =  w.GetFirstGroup().AddButton(
                    "Card24Edit",
                    Button.ButtonType.PushButton,
                    "Main",
                    "+",
                    298.11f, 420.0f,
                    14.0f, 16.0f);
                if(_mainWinCard24EditButton != null)
                {
                	
                _mainWinCard24EditButton.SetFont("Main");
                _mainWinCard24EditButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard24EditButton.SetTextScale(1.3f, 1.3f);
                _mainWinCard24EditButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard25EditButton =  w.GetFirstGroup().AddButton(
                    "Card25Edit",
                    Button.ButtonType.PushButton,
                    "Main",
                    "+",
                    327.89f, 420.0f,
                    14.0f, 16.0f);
                if(_mainWinCard25EditButton != null)
                {
                	
                _mainWinCard25EditButton.SetFont("Main");
                _mainWinCard25EditButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard25EditButton.SetTextScale(1.3f, 1.3f);
                _mainWinCard25EditButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // Card26Edit sits at 208.78 + 5 × 29.777 ≈ 357.67, halfway through the twelve "+"
                // buttons.
                _mainWinCard26EditButton =  w.GetFirstGroup().AddButton(
                    "Card26Edit",
                    Button.ButtonType.PushButton,
                    "Main",
                    "+",
                    357.67f, 420.0f,
                    14.0f, 16.0f);
                if(_mainWinCard26EditButton != null)
                {
                	
                _mainWinCard26EditButton.SetFont("Main");
                _mainWinCard26EditButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard26EditButton.SetTextScale(1.3f, 1.3f);
                _mainWinCard26EditButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard27EditButton =  w.GetFirstGroup().AddButton(
                    "Card27Edit",
                    Button.ButtonType.PushButton,
                    "Main",
                    "+",
                    387.44f, 420.0f,
                    14.0f, 16.0f);
                if(_mainWinCard27EditButton != null)
                {
                	
                _mainWinCard27EditButton.SetFont("Main");
                _mainWinCard27EditButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard27EditButton.SetTextScale(1.3f, 1.3f);
                _mainWinCard27EditButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard28EditButton =  w.GetFirstGroup().AddButton(
                    "Card28Edit",
                    Button.ButtonType.PushButton,
                    "Main",
                    "+",
                    417.22f, 420.0f,
                    14.0f, 16.0f);
                if(_mainWinCard28EditButton != null)
                {
                	
                _mainWinCard28EditButton.SetFont("Main");
                _mainWinCard28EditButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard28EditButton.SetTextScale(1.3f, 1.3f);
                _mainWinCard28EditButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard29EditButton =  w.GetFirstGroup().AddButton(
                    "Card29Edit",
                    Button.ButtonType.PushButton,
                    "Main",
                    "+",
                    447.0f, 420.0f,
                    14.0f, 16.0f);
                if(_mainWinCard29EditButton != null)
                {
                	
                _mainWinCard29EditButton.SetFont("Main");
                _mainWinCard29EditButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard29EditButton.SetTextScale(1.3f, 1.3f);
                _mainWinCard29EditButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard30EditButton =  w.GetFirstGroup().AddButton(
                    "Card30Edit",
                    Button.ButtonType.PushButton,
                    "Main",
                    "+",
                    476.77f, 420.0f,
                    14.0f, 16.0f);
                if(_mainWinCard30EditButton != null)
                {
                	
                _mainWinCard30EditButton.SetFont("Main");
                _mainWinCard30EditButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard30EditButton.SetTextScale(1.3f, 1.3f);
                _mainWinCard30EditButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard31EditButton =  w.GetFirstGroup().AddButton(
                    "Card31Edit",
                    Button.ButtonType.PushButton,
                    "Main",
                    "+",
                    506.55f, 420.0f,
                    14.0f, 16.0f);
                if(_mainWinCard31EditButton != null)
                {
                	
                _mainWinCard31EditButton.SetFont("Main");
                _mainWinCard31EditButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard31EditButton.SetTextScale(1.3f, 1.3f);
                _mainWinCard31EditButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // Card32Edit is the last "+" button, at 208.78 + 11 × 29.777 ≈ 536.33. It ends at
                // 550.33.
                _mainWinCard32EditButton =  w.GetFirstGroup().AddButton(
                    "Card32Edit",
                    Button.ButtonType.PushButton,
                    "Main",
                    "+",
                    536.33f, 420.0f,
                    14.0f, 16.0f);
                if(_mainWinCard32EditButton != null)
                {
                	
                _mainWinCard32EditButton.SetFont("Main");
                _mainWinCard32EditButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard32EditButton.SetTextScale(1.3f, 1.3f);
                _mainWinCard32EditButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
            
            // This single log line covers any number of failed buttons. The calling builder then
            // logs its own line as well, and still returns the window.
            if(!success)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Add the Main window to the collection
        /// </summary>
        /// <returns>Window if created</returns>
        public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
        {
            // The phone portrait window starts at Y 50 with H 430, so it ends at 480 like the
            // others and starts 20 units lower than the Normal window.
            _mainWinWindow = null;
            Window.CreateInfo info = new Window.CreateInfo();
            info.Type = Window.WindowType.Normal;
            info.X = 0.0f;
            info.Y = 50.0f;
            info.W = 640.0f;
            info.H = 430.0f;
            info.Moveable = Window.MoveableType.NotMoveable;
            info.HasHideButton = true;
            info.HasExtraButton = false;
            info.HasTitleBar = true;
            info.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
            info.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
            info.ExtraTexbutId = null;
            // Both phone layouts use "MWIN_TEXBUT_DEFAULT" for the back style, where the Normal
            // and tablet layouts use "MWIN_TEXBUT_NONE".
            info.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
            info.TitleFontId = "Main";
            info.TitleStr = "Card Decks";
            info.HideButtonStr = "Back";
            info.ExtraButtonStr = null;
            info.TitleLangToken = "Options_DecksTitle";
            info.HideButtonLangToken = "Common_ButtonGoBack";
            info.ExtraButtonLangToken = null;
            
			// Stores PhonePortrait on the collection. Only the Normal builder stores a layout name
			// other than its own.
			c.SetScreenLayout(Program.Layout.PhonePortrait);
            _mainWinWindow = c.AddWindow(
                "MainWin", in info);
            if(_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.8f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            
            // As in the Normal builder, a button failure is logged but the window is still
            // attached and returned.
            if(!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }
            
			_mainWinWindow.SetController(this);
            return _mainWinWindow;
        }
        
        /// <summary>
        /// Add the Main window Buttons to the Window
        /// </summary>
        /// <returns>True if created successfully</returns>
        public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
        {
            // Clears only the fields this layout builds. Normal-only fields and _mainWinBgText are
            // left untouched, so after a Normal build they keep referring to that build's buttons
            // until RemoveVars runs.
            _mainWinDeckPanel = null;
            _mainWinCardsBgText = null;
            _mainWinCardsBg2Text = null;
            _mainWinCard1Button = null;
            _mainWinCard2Button = null;
            _mainWinCard3Button = null;
            _mainWinCard4Button = null;
            _mainWinCard5Button = null;
            _mainWinCard6Button = null;
            _mainWinCard7Button = null;
            _mainWinCard8Button = null;
            _mainWinCard9Button = null;
            _mainWinCard10Button = null;
            _mainWinCard11Button = null;
            _mainWinCard12Button = null;
            _mainWinCardCustomButton = null;
            _mainWinFourColsLockChoice = null;
            _mainWinFourColsLockTextText = null;
            _mainWinFourColsLockInfoButton = null;
            _mainWinDeckCard1Text = null;
            _mainWinDeckCard2Text = null;
            _mainWinDeckCard3Text = null;
            _mainWinDeckCard4Text = null;
            _mainWinDeckCard5Text = null;
            _mainWinDeckCard6Text = null;
            _mainWinDeckCard7Text = null;
            _mainWinDeckCard8Text = null;
            _mainWinDeckCard9Text = null;
            _mainWinDeckCard10Text = null;
            _mainWinDeckCard11Text = null;
            _mainWinDeckCard12Text = null;
            _mainWinDeckCard13Text = null;
            _mainWinDeckCard14Text = null;
            _mainWinDeckCard15Text = null;
            _mainWinDeckCard16Text = null;
            _mainWinDeckCard17Text = null;
            _mainWinDeckCard18Text = null;
            _mainWinDeckCard19Text = null;
            _mainWinDeckCard20Text = null;
            if(w == null)
            {
                Log.Error("No window");
                return false;
            }
            
            bool success = true;
            
                // The Deck panel spans x 30 to 325 and y 19 to 224. CardsBg sits beside it from x
                // 345 to 630 and y 17 to 223, leaving a 20-unit gap between them.
                _mainWinDeckPanel =  w.GetFirstGroup().AddButton(
                    "Deck",
                    Button.ButtonType.Panel,
                    "MWIN_TEXBUT_DEFAULT",
                    "Unset",
                    30.0f, 19.0f,
                    295.0f, 205.0f);
                if(_mainWinDeckPanel != null)
                {
                	
                _mainWinDeckPanel.SetFont("Main");
                _mainWinDeckPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckPanel.SetTextScale(1.0f, 1.0f);
                _mainWinDeckPanel.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCardsBgText =  w.GetFirstGroup().AddButton(
                    "CardsBg",
                    Button.ButtonType.Text,
                    "Black",
                    "",
                    345.0f, 17.0f,
                    285.0f, 206.0f);
                if(_mainWinCardsBgText != null)
                {
                	
                _mainWinCardsBgText.SetFont("Main");
                _mainWinCardsBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCardsBgText.SetTextScale(1.0f, 1.0f);
                _mainWinCardsBgText.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // CardsBg2 is the bottom strip from x 15 to 625 and y 315 to 425. It sits behind
                // both card rows and the "Use Photo" button.
                _mainWinCardsBg2Text =  w.GetFirstGroup().AddButton(
                    "CardsBg2",
                    Button.ButtonType.Text,
                    "Black",
                    "",
                    15.0f, 315.0f,
                    610.0f, 110.0f);
                if(_mainWinCardsBg2Text != null)
                {
                	
                _mainWinCardsBg2Text.SetFont("Main");
                _mainWinCardsBg2Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCardsBg2Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardsBg2Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // Card1 to Card12 form two rows of six, each 50 by 40. Row one at y 325 has x 30,
                // 104, 178, 252, 326, 400, a steady step of 74.
                _mainWinCard1Button =  w.GetFirstGroup().AddButton(
                    "Card1",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    30.0f, 325.0f,
                    50.0f, 40.0f);
                if(_mainWinCard1Button != null)
                {
                	
                _mainWinCard1Button.SetFont("Main");
                _mainWinCard1Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard1Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard1Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard2Button =  w.GetFirstGroup().AddButton(
                    "Card2",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    104.0f, 325.0f,
                    50.0f, 40.0f);
                if(_mainWinCard2Button != null)
                {
                	
                _mainWinCard2Button.SetFont("Main");
                _mainWinCard2Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard2Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard2Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard3Button =  w.GetFirstGroup().AddButton(
                    "Card3",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    178.0f, 325.0f,
                    50.0f, 40.0f);
                if(_mainWinCard3Button != null)
                {
                	
                _mainWinCard3Button.SetFont("Main");
                _mainWinCard3Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard3Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard3Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard4Button =  w.GetFirstGroup().AddButton(
                    "Card4",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    252.0f, 325.0f,
                    50.0f, 40.0f);
                if(_mainWinCard4Button != null)
                {
                	
                _mainWinCard4Button.SetFont("Main");
                _mainWinCard4Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard4Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard4Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard5Button =  w.GetFirstGroup().AddButton(
                    "Card5",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    326.0f, 325.0f,
                    50.0f, 40.0f);
                if(_mainWinCard5Button != null)
                {
                	
                _mainWinCard5Button.SetFont("Main");
                _mainWinCard5Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard5Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard5Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard6Button =  w.GetFirstGroup().AddButton(
                    "Card6",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    400.0f, 325.0f,
                    50.0f, 40.0f);
                if(_mainWinCard6Button != null)
                {
                	
                _mainWinCard6Button.SetFont("Main");
                _mainWinCard6Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard6Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard6Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // Row two starts at y 375 (325 + 40 + a 10-unit gap). Its x values 30, 105, 180,
                // 250, 325, 400 use steps of 75, 75, 70, 75, 75. Both rows still end at 450.
                _mainWinCard7Button =  w.GetFirstGroup().AddButton(
                    "Card7",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    30.0f, 375.0f,
                    50.0f, 40.0f);
                if(_mainWinCard7Button != null)
                {
                	
                _mainWinCard7Button.SetFont("Main");
                _mainWinCard7Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard7Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard7Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard8Button =  w.GetFirstGroup().AddButton(
                    "Card8",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    105.0f, 375.0f,
                    50.0f, 40.0f);
                if(_mainWinCard8Button != null)
                {
                	
                _mainWinCard8Button.SetFont("Main");
                _mainWinCard8Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard8Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard8Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard9Button =  w.GetFirstGroup().AddButton(
                    "Card9",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    180.0f, 375.0f,
                    50.0f, 40.0f);
                if(_mainWinCard9Button != null)
                {
                	
                _mainWinCard9Button.SetFont("Main");
                _mainWinCard9Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard9Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard9Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard10Button =  w.GetFirstGroup().AddButton(
                    "Card10",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    250.0f, 375.0f,
                    50.0f, 40.0f);
                if(_mainWinCard10Button != null)
                {
                	
                _mainWinCard10Button.SetFont("Main");
                _mainWinCard10Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard10Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard10Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard11Button =  w.GetFirstGroup().AddButton(
                    "Card11",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    325.0f, 375.0f,
                    50.0f, 40.0f);
                if(_mainWinCard11Button != null)
                {
                	
                _mainWinCard11Button.SetFont("Main");
                _mainWinCard11Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard11Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard11Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard12Button =  w.GetFirstGroup().AddButton(
                    "Card12",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    400.0f, 375.0f,
                    50.0f, 40.0f);
                if(_mainWinCard12Button != null)
                {
                	
                _mainWinCard12Button.SetFont("Main");
                _mainWinCard12Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard12Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard12Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // "Use Photo" spans x 475 to 615 and y 348 to 393. Its centre at 370.5 lines up
                // with the middle of the two card rows: 325 to 415 has its middle at 370.
                _mainWinCardCustomButton =  w.GetFirstGroup().AddButton(
                    "CardCustom",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "Use Photo",
                    475.0f, 348.0f,
                    140.0f, 45.0f);
                if(_mainWinCardCustomButton != null)
                {
                	_mainWinCardCustomButton.UseStandardHeight(true);
                _mainWinCardCustomButton.SetFont("Main");
                _mainWinCardCustomButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardCustomButton.SetTextScale(0.75f, 0.9f);
                _mainWinCardCustomButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinCardCustomButton.SetTextLanguageToken("Decks_CardCustom");
                }
                else
                {
                    success = false;
                }
                // The lock choice spans x 170 to 470 at y 262. Its label is centred above it at y
                // 238 across x 80 to 560, and the "?" sits at 485. The choice and "?" get
                // UseStandardHeight, the label does not.
                _mainWinFourColsLockChoice =  w.GetFirstGroup().AddButton(
                    "FourColsLock",
                    Button.ButtonType.Choice,
                    "MWIN_TEXBUT_DEFAULT",
                    "Unset",
                    170.0f, 262.0f,
                    300.0f, 45.0f);
                if(_mainWinFourColsLockChoice != null)
                {
                	_mainWinFourColsLockChoice.UseStandardHeight(true);
                _mainWinFourColsLockChoice.SetFont("Main");
                _mainWinFourColsLockChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinFourColsLockChoice.SetTextScale(1.0f, 1.0f);
                _mainWinFourColsLockChoice.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinFourColsLockTextText =  w.GetFirstGroup().AddButton(
                    "FourColsLockText",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_NONE",
                    "Use 4 Colours when applicable",
                    80.0f, 238.0f,
                    480.0f, 20.0f);
                if(_mainWinFourColsLockTextText != null)
                {
                	
                _mainWinFourColsLockTextText.SetFont("Main");
                _mainWinFourColsLockTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinFourColsLockTextText.SetTextScale(1.0f, 1.0f);
                _mainWinFourColsLockTextText.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinFourColsLockTextText.SetTextLanguageToken("Decks_FourColsLockText");
                }
                else
                {
                    success = false;
                }
                _mainWinFourColsLockInfoButton =  w.GetFirstGroup().AddButton(
                    "FourColsLockInfo",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "?",
                    485.0f, 262.0f,
                    50.0f, 45.0f);
                if(_mainWinFourColsLockInfoButton != null)
                {
                	_mainWinFourColsLockInfoButton.UseStandardHeight(true);
                _mainWinFourColsLockInfoButton.SetFont("Main");
                _mainWinFourColsLockInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinFourColsLockInfoButton.SetTextScale(1.0f, 1.0f);
                _mainWinFourColsLockInfoButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // The twenty DeckCard texts form five columns and four rows, each 48 by 45, with
                // an x step of 55 and a y step of 50. DeckCard n is in column (n − 1) mod 5 and
                // row (n − 1) / 5. For example DeckCard7 is column 1, row 1, so it sits at x
                // 353.79 + 55 = 408.79 and y 23 + 50 = 73.
                _mainWinDeckCard1Text =  w.GetFirstGroup().AddButton(
                    "DeckCard1",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    353.79f, 23.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard1Text != null)
                {
                	_mainWinDeckCard1Text.UseStandardHeight(true);
                _mainWinDeckCard1Text.SetFont("Main");
                _mainWinDeckCard1Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard1Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard1Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard2Text =  w.GetFirstGroup().AddButton(
                    "DeckCard2",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    408.79f, 23.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard2Text != null)
                {
                	_mainWinDeckCard2Text.UseStandardHeight(true);
                _mainWinDeckCard2Text.SetFont("Main");
                _mainWinDeckCard2Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard2Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard2Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard3Text =  w.GetFirstGroup().AddButton(
                    "DeckCard3",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    463.79f, 23.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard3Text != null)
                {
                	_mainWinDeckCard3Text.UseStandardHeight(true);
                _mainWinDeckCard3Text.SetFont("Main");
                _mainWinDeckCard3Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard3Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard3Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard4Text =  w.GetFirstGroup().AddButton(
                    "DeckCard4",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    518.79f, 23.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard4Text != null)
                {
                	_mainWinDeckCard4Text.UseStandardHeight(true);
                _mainWinDeckCard4Text.SetFont("Main");
                _mainWinDeckCard4Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard4Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard4Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard5Text =  w.GetFirstGroup().AddButton(
                    "DeckCard5",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    573.79f, 23.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard5Text != null)
                {
                	_mainWinDeckCard5Text.UseStandardHeight(true);
                _mainWinDeckCard5Text.SetFont("Main");
                _mainWinDeckCard5Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard5Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard5Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // DeckCard6 starts the second row. It returns to the first column at x 353.79 and
                // moves down to y 73.
                _mainWinDeckCard6Text =  w.GetFirstGroup().AddButton(
                    "DeckCard6",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    353.79f, 73.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard6Text != null)
                {
                	_mainWinDeckCard6Text.UseStandardHeight(true);
                _mainWinDeckCard6Text.SetFont("Main");
                _mainWinDeckCard6Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard6Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard6Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard7Text =  w.GetFirstGroup().AddButton(
                    "DeckCard7",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    408.79f, 73.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard7Text != null)
                {
                	_mainWinDeckCard7Text.UseStandardHeight(true);
                _mainWinDeckCard7Text.SetFont("Main");
                _mainWinDeckCard7Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard7Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard7Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard8Text =  w.GetFirstGroup().AddButton(
                    "DeckCard8",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    463.79f, 73.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard8Text != null)
                {
                	_mainWinDeckCard8Text.UseStandardHeight(true);
                _mainWinDeckCard8Text.SetFont("Main");
                _mainWinDeckCard8Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard8Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard8Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard9Text =  w.GetFirstGroup().AddButton(
                    "DeckCard9",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    518.79f, 73.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard9Text != null)
                {
                	_mainWinDeckCard9Text.UseStandardHeight(true);
                _mainWinDeckCard9Text.SetFont("Main");
                _mainWinDeckCard9Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard9Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard9Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard10Text =  w.GetFirstGroup().AddButton(
                    "DeckCard10",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    573.79f, 73.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard10Text != null)
                {
                	_mainWinDeckCard10Text.UseStandardHeight(true);
                _mainWinDeckCard10Text.SetFont("Main");
                _mainWinDeckCard10Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard10Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard10Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard11Text =  w.GetFirstGroup().AddButton(
                    "DeckCard11",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    353.79f, 123.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard11Text != null)
                {
                	_mainWinDeckCard11Text.UseStandardHeight(true);
                _mainWinDeckCard11Text.SetFont("Main");
                _mainWinDeckCard11Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard11Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard11Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard12Text =  w.GetFirstGroup().AddButton(
                    "DeckCard12",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    408.79f, 123.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard12Text != null)
                {
                	_mainWinDeckCard12Text.UseStandardHeight(true);
                _mainWinDeckCard12Text.SetFont("Main");
                _mainWinDeckCard12Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard12Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard12Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard13Text =  w.GetFirstGroup().AddButton(
                    "DeckCard13",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    463.79f, 123.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard13Text != null)
                {
                	_mainWinDeckCard13Text.UseStandardHeight(true);
                _mainWinDeckCard13Text.SetFont("Main");
                _mainWinDeckCard13Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard13Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard13Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard14Text =  w.GetFirstGroup().AddButton(
                    "DeckCard14",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    518.79f, 123.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard14Text != null)
                {
                	_mainWinDeckCard14Text.UseStandardHeight(true);
                _mainWinDeckCard14Text.SetFont("Main");
                _mainWinDeckCard14Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard14Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard14Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard15Text =  w.GetFirstGroup().AddButton(
                    "DeckCard15",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    573.79f, 123.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard15Text != null)
                {
                	_mainWinDeckCard15Text.UseStandardHeight(true);
                _mainWinDeckCard15Text.SetFont("Main");
                _mainWinDeckCard15Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard15Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard15Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // The fourth row uses whole-number x values 354, 409, 464, 519, 574, each 0.21
                // right of the columns in the rows above.
                _mainWinDeckCard16Text =  w.GetFirstGroup().AddButton(
                    "DeckCard16",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    354.0f, 173.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard16Text != null)
                {
                	_mainWinDeckCard16Text.UseStandardHeight(true);
                _mainWinDeckCard16Text.SetFont("Main");
                _mainWinDeckCard16Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard16Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard16Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard17Text =  w.GetFirstGroup().AddButton(
                    "DeckCard17",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    409.0f, 173.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard17Text != null)
                {
                	_mainWinDeckCard17Text.UseStandardHeight(true);
                _mainWinDeckCard17Text.SetFont("Main");
                _mainWinDeckCard17Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard17Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard17Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard18Text =  w.GetFirstGroup().AddButton(
                    "DeckCard18",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    464.0f, 173.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard18Text != null)
                {
                	_mainWinDeckCard18Text.UseStandardHeight(true);
                _mainWinDeckCard18Text.SetFont("Main");
                _mainWinDeckCard18Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard18Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard18Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard19Text =  w.GetFirstGroup().AddButton(
                    "DeckCard19",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    519.0f, 173.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard19Text != null)
                {
                	_mainWinDeckCard19Text.UseStandardHeight(true);
                _mainWinDeckCard19Text.SetFont("Main");
                _mainWinDeckCard19Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard19Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard19Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // DeckCard20 ends at x 574 + 48 = 622 and y 173 + 45 = 218, inside CardsBg, whose
                // edges are at 630 and 223.
                _mainWinDeckCard20Text =  w.GetFirstGroup().AddButton(
                    "DeckCard20",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    574.0f, 173.0f,
                    48.0f, 45.0f);
                if(_mainWinDeckCard20Text != null)
                {
                	_mainWinDeckCard20Text.UseStandardHeight(true);
                _mainWinDeckCard20Text.SetFont("Main");
                _mainWinDeckCard20Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard20Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard20Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
            
            // One error line covers any failed elements. The caller still attaches and returns the
            // window.
            if(!success)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Add the Main window to the collection
        /// </summary>
        /// <returns>Window if created</returns>
        public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
        {
            // The phone landscape window starts at Y 55 with H 425, the lowest start of the five,
            // and still ends at 480.
            _mainWinWindow = null;
            Window.CreateInfo info = new Window.CreateInfo();
            info.Type = Window.WindowType.Normal;
            info.X = 0.0f;
            info.Y = 55.0f;
            info.W = 640.0f;
            info.H = 425.0f;
            info.Moveable = Window.MoveableType.NotMoveable;
            info.HasHideButton = true;
            info.HasExtraButton = false;
            info.HasTitleBar = true;
            info.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
            info.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
            info.ExtraTexbutId = null;
            info.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
            info.TitleFontId = "Main";
            info.TitleStr = "Card Decks";
            info.HideButtonStr = "Back";
            info.ExtraButtonStr = null;
            info.TitleLangToken = "Options_DecksTitle";
            info.HideButtonLangToken = "Common_ButtonGoBack";
            info.ExtraButtonLangToken = null;
            
			// Stores PhoneLandscape on the collection, replacing the value AddCollectionToDesktop
			// set from the MWin.
			c.SetScreenLayout(Program.Layout.PhoneLandscape);
            _mainWinWindow = c.AddWindow(
                "MainWin", in info);
            if(_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.8f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            
            if(!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }
            
			_mainWinWindow.SetController(this);
            return _mainWinWindow;
        }
        
        /// <summary>
        /// Add the Main window Buttons to the Window
        /// </summary>
        /// <returns>True if created successfully</returns>
        public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
        {
            // Same cleared set as phone portrait. Normal-only fields and _mainWinBgText keep their
            // earlier values.
            _mainWinDeckPanel = null;
            _mainWinCardsBgText = null;
            _mainWinCardsBg2Text = null;
            _mainWinCard1Button = null;
            _mainWinCard2Button = null;
            _mainWinCard3Button = null;
            _mainWinCard4Button = null;
            _mainWinCard5Button = null;
            _mainWinCard6Button = null;
            _mainWinCard7Button = null;
            _mainWinCard8Button = null;
            _mainWinCard9Button = null;
            _mainWinCard10Button = null;
            _mainWinCard11Button = null;
            _mainWinCard12Button = null;
            _mainWinCardCustomButton = null;
            _mainWinFourColsLockChoice = null;
            _mainWinFourColsLockTextText = null;
            _mainWinFourColsLockInfoButton = null;
            _mainWinDeckCard1Text = null;
            _mainWinDeckCard2Text = null;
            _mainWinDeckCard3Text = null;
            _mainWinDeckCard4Text = null;
            _mainWinDeckCard5Text = null;
            _mainWinDeckCard6Text = null;
            _mainWinDeckCard7Text = null;
            _mainWinDeckCard8Text = null;
            _mainWinDeckCard9Text = null;
            _mainWinDeckCard10Text = null;
            _mainWinDeckCard11Text = null;
            _mainWinDeckCard12Text = null;
            _mainWinDeckCard13Text = null;
            _mainWinDeckCard14Text = null;
            _mainWinDeckCard15Text = null;
            _mainWinDeckCard16Text = null;
            _mainWinDeckCard17Text = null;
            _mainWinDeckCard18Text = null;
            _mainWinDeckCard19Text = null;
            _mainWinDeckCard20Text = null;
            if(w == null)
            {
                Log.Error("No window");
                return false;
            }
            
            bool success = true;
            
                // The Deck panel spans x 24.65 to 254.65 and y 16.4 to 275. CardsBg sits right of
                // it from 264.95 to 615.35 and y 16.4 to 246.4. CardsBg2 sits below CardsBg from
                // 264.3 to 634.7 and y 275 to 420.
                _mainWinDeckPanel =  w.GetFirstGroup().AddButton(
                    "Deck",
                    Button.ButtonType.Panel,
                    "MWIN_TEXBUT_DEFAULT",
                    "Unset",
                    24.65f, 16.4f,
                    230.0f, 258.6f);
                if(_mainWinDeckPanel != null)
                {
                	
                _mainWinDeckPanel.SetFont("Main");
                _mainWinDeckPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckPanel.SetTextScale(1.0f, 1.0f);
                _mainWinDeckPanel.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCardsBgText =  w.GetFirstGroup().AddButton(
                    "CardsBg",
                    Button.ButtonType.Text,
                    "Black",
                    "",
                    264.95f, 16.4f,
                    350.4f, 230.0f);
                if(_mainWinCardsBgText != null)
                {
                	
                _mainWinCardsBgText.SetFont("Main");
                _mainWinCardsBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCardsBgText.SetTextScale(1.0f, 1.0f);
                _mainWinCardsBgText.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCardsBg2Text =  w.GetFirstGroup().AddButton(
                    "CardsBg2",
                    Button.ButtonType.Text,
                    "Black",
                    "",
                    264.3f, 275.0f,
                    370.4f, 145.0f);
                if(_mainWinCardsBg2Text != null)
                {
                	
                _mainWinCardsBg2Text.SetFont("Main");
                _mainWinCardsBg2Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCardsBg2Text.SetTextScale(1.0f, 1.0f);
                _mainWinCardsBg2Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // The cards are 42 by 60 and tall in this layout. Row one at y 283 holds Card1 to
                // Card7 with an x step of (585 − 272.43) / 6 ≈ 52.095. For example Card4 sits at
                // 272.43 + 3 × 52.095 ≈ 428.72.
                _mainWinCard1Button =  w.GetFirstGroup().AddButton(
                    "Card1",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    272.43f, 283.0f,
                    42.0f, 60.0f);
                if(_mainWinCard1Button != null)
                {
                	
                _mainWinCard1Button.SetFont("Main");
                _mainWinCard1Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard1Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard1Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard2Button =  w.GetFirstGroup().AddButton(
                    "Card2",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    324.53f, 283.0f,
                    42.0f, 60.0f);
                if(_mainWinCard2Button != null)
                {
                	
                _mainWinCard2Button.SetFont("Main");
                _mainWinCard2Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard2Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard2Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard3Button =  w.GetFirstGroup().AddButton(
                    "Card3",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    376.62f, 283.0f,
                    42.0f, 60.0f);
                if(_mainWinCard3Button != null)
                {
                	
                _mainWinCard3Button.SetFont("Main");
                _mainWinCard3Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard3Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard3Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard4Button =  w.GetFirstGroup().AddButton(
                    "Card4",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    428.72f, 283.0f,
                    42.0f, 60.0f);
                if(_mainWinCard4Button != null)
                {
                	
                _mainWinCard4Button.SetFont("Main");
                _mainWinCard4Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard4Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard4Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard5Button =  w.GetFirstGroup().AddButton(
                    "Card5",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    480.81f, 283.0f,
                    42.0f, 60.0f);
                if(_mainWinCard5Button != null)
                {
                	
                _mainWinCard5Button.SetFont("Main");
                _mainWinCard5Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard5Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard5Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard6Button =  w.GetFirstGroup().AddButton(
                    "Card6",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    532.91f, 283.0f,
                    42.0f, 60.0f);
                if(_mainWinCard6Button != null)
                {
                	
                _mainWinCard6Button.SetFont("Main");
                _mainWinCard6Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard6Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard6Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard7Button =  w.GetFirstGroup().AddButton(
                    "Card7",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    585.0f, 283.0f,
                    42.0f, 60.0f);
                if(_mainWinCard7Button != null)
                {
                	
                _mainWinCard7Button.SetFont("Main");
                _mainWinCard7Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard7Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard7Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // Row two at y 351 (283 + 60 + 8) holds only Card8 to Card12, reusing the first
                // five x positions of row one. The space of the last two slots is taken by "Use
                // Photo".
                _mainWinCard8Button =  w.GetFirstGroup().AddButton(
                    "Card8",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    272.43f, 351.0f,
                    42.0f, 60.0f);
                if(_mainWinCard8Button != null)
                {
                	
                _mainWinCard8Button.SetFont("Main");
                _mainWinCard8Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard8Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard8Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard9Button =  w.GetFirstGroup().AddButton(
                    "Card9",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    324.53f, 351.0f,
                    42.0f, 60.0f);
                if(_mainWinCard9Button != null)
                {
                	
                _mainWinCard9Button.SetFont("Main");
                _mainWinCard9Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard9Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard9Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard10Button =  w.GetFirstGroup().AddButton(
                    "Card10",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    376.62f, 351.0f,
                    42.0f, 60.0f);
                if(_mainWinCard10Button != null)
                {
                	
                _mainWinCard10Button.SetFont("Main");
                _mainWinCard10Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard10Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard10Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard11Button =  w.GetFirstGroup().AddButton(
                    "Card11",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    428.72f, 351.0f,
                    42.0f, 60.0f);
                if(_mainWinCard11Button != null)
                {
                	
                _mainWinCard11Button.SetFont("Main");
                _mainWinCard11Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard11Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard11Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard12Button =  w.GetFirstGroup().AddButton(
                    "Card12",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    480.81f, 351.0f,
                    42.0f, 60.0f);
                if(_mainWinCard12Button != null)
                {
                	
                _mainWinCard12Button.SetFont("Main");
                _mainWinCard12Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinCard12Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard12Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // "Use Photo" spans x 542 to 627 and y 356 to 406, inside the second card row's
                // band of 351 to 411.
                _mainWinCardCustomButton =  w.GetFirstGroup().AddButton(
                    "CardCustom",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "Use Photo",
                    542.0f, 356.0f,
                    85.0f, 50.0f);
                if(_mainWinCardCustomButton != null)
                {
                	_mainWinCardCustomButton.UseStandardHeight(true);
                _mainWinCardCustomButton.SetFont("Main");
                _mainWinCardCustomButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardCustomButton.SetTextScale(0.75f, 0.9f);
                _mainWinCardCustomButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinCardCustomButton.SetTextLanguageToken("Decks_CardCustom");
                }
                else
                {
                    success = false;
                }
                // The lock controls move to the lower left, under the panel. The label is at y
                // 323.05 and x 10, the choice below it at 360.28 spans x 10 to about 200, and the
                // "?" sits at 209.52.
                _mainWinFourColsLockChoice =  w.GetFirstGroup().AddButton(
                    "FourColsLock",
                    Button.ButtonType.Choice,
                    "MWIN_TEXBUT_DEFAULT",
                    "Unset",
                    10.0f, 360.28f,
                    189.87f, 50.0f);
                if(_mainWinFourColsLockChoice != null)
                {
                	_mainWinFourColsLockChoice.UseStandardHeight(true);
                _mainWinFourColsLockChoice.SetFont("Main");
                _mainWinFourColsLockChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinFourColsLockChoice.SetTextScale(1.0f, 1.0f);
                _mainWinFourColsLockChoice.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinFourColsLockTextText =  w.GetFirstGroup().AddButton(
                    "FourColsLockText",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_NONE",
                    "Use 4 Colours when applicable",
                    10.0f, 323.05f,
                    189.87f, 34.79f);
                if(_mainWinFourColsLockTextText != null)
                {
                	
                _mainWinFourColsLockTextText.SetFont("Main");
                _mainWinFourColsLockTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinFourColsLockTextText.SetTextScale(1.0f, 1.0f);
                _mainWinFourColsLockTextText.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinFourColsLockTextText.SetTextLanguageToken("Decks_FourColsLockText");
                }
                else
                {
                    success = false;
                }
                _mainWinFourColsLockInfoButton =  w.GetFirstGroup().AddButton(
                    "FourColsLockInfo",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "?",
                    209.52f, 360.28f,
                    41.97f, 50.0f);
                if(_mainWinFourColsLockInfoButton != null)
                {
                	_mainWinFourColsLockInfoButton.UseStandardHeight(true);
                _mainWinFourColsLockInfoButton.SetFont("Main");
                _mainWinFourColsLockInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinFourColsLockInfoButton.SetTextScale(1.0f, 1.0f);
                _mainWinFourColsLockInfoButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // The DeckCard texts form seven columns, each 40 by 63, with an x step of (565.65
                // − 273.08) / 6 ≈ 48.76 and rows at y 27.52, 100.52 and 174. DeckCard n is in
                // column (n − 1) mod 7 and row (n − 1) / 7. For example DeckCard10 is column 2,
                // row 1, at 273.08 + 2 × 48.76 ≈ 370.6 and y 100.52.
                _mainWinDeckCard1Text =  w.GetFirstGroup().AddButton(
                    "DeckCard1",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    273.08f, 27.52f,
                    40.0f, 63.0f);
                // Unlike phone portrait, no DeckCard text here gets UseStandardHeight, so each
                // keeps its given height of 63.
                if(_mainWinDeckCard1Text != null)
                {
                	
                _mainWinDeckCard1Text.SetFont("Main");
                _mainWinDeckCard1Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard1Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard1Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard2Text =  w.GetFirstGroup().AddButton(
                    "DeckCard2",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    321.84f, 27.52f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard2Text != null)
                {
                	
                _mainWinDeckCard2Text.SetFont("Main");
                _mainWinDeckCard2Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard2Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard2Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard3Text =  w.GetFirstGroup().AddButton(
                    "DeckCard3",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    370.6f, 27.52f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard3Text != null)
                {
                	
                _mainWinDeckCard3Text.SetFont("Main");
                _mainWinDeckCard3Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard3Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard3Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard4Text =  w.GetFirstGroup().AddButton(
                    "DeckCard4",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    419.37f, 27.52f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard4Text != null)
                {
                	
                _mainWinDeckCard4Text.SetFont("Main");
                _mainWinDeckCard4Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard4Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard4Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard5Text =  w.GetFirstGroup().AddButton(
                    "DeckCard5",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    468.13f, 27.52f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard5Text != null)
                {
                	
                _mainWinDeckCard5Text.SetFont("Main");
                _mainWinDeckCard5Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard5Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard5Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard6Text =  w.GetFirstGroup().AddButton(
                    "DeckCard6",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    516.89f, 27.52f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard6Text != null)
                {
                	
                _mainWinDeckCard6Text.SetFont("Main");
                _mainWinDeckCard6Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard6Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard6Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard7Text =  w.GetFirstGroup().AddButton(
                    "DeckCard7",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    565.65f, 27.52f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard7Text != null)
                {
                	
                _mainWinDeckCard7Text.SetFont("Main");
                _mainWinDeckCard7Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard7Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard7Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard8Text =  w.GetFirstGroup().AddButton(
                    "DeckCard8",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    273.08f, 100.52f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard8Text != null)
                {
                	
                _mainWinDeckCard8Text.SetFont("Main");
                _mainWinDeckCard8Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard8Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard8Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard9Text =  w.GetFirstGroup().AddButton(
                    "DeckCard9",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    321.84f, 100.52f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard9Text != null)
                {
                	
                _mainWinDeckCard9Text.SetFont("Main");
                _mainWinDeckCard9Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard9Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard9Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard10Text =  w.GetFirstGroup().AddButton(
                    "DeckCard10",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    370.6f, 100.52f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard10Text != null)
                {
                	
                _mainWinDeckCard10Text.SetFont("Main");
                _mainWinDeckCard10Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard10Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard10Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard11Text =  w.GetFirstGroup().AddButton(
                    "DeckCard11",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    419.37f, 100.52f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard11Text != null)
                {
                	
                _mainWinDeckCard11Text.SetFont("Main");
                _mainWinDeckCard11Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard11Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard11Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard12Text =  w.GetFirstGroup().AddButton(
                    "DeckCard12",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    468.13f, 100.52f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard12Text != null)
                {
                	
                _mainWinDeckCard12Text.SetFont("Main");
                _mainWinDeckCard12Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard12Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard12Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard13Text =  w.GetFirstGroup().AddButton(
                    "DeckCard13",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    516.89f, 100.52f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard13Text != null)
                {
                	
                _mainWinDeckCard13Text.SetFont("Main");
                _mainWinDeckCard13Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard13Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard13Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard14Text =  w.GetFirstGroup().AddButton(
                    "DeckCard14",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    565.65f, 100.52f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard14Text != null)
                {
                	
                _mainWinDeckCard14Text.SetFont("Main");
                _mainWinDeckCard14Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard14Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard14Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // DeckCard15 starts the third row at y 174, 73.48 below the second row. The rows
                // above are 73 apart.
                _mainWinDeckCard15Text =  w.GetFirstGroup().AddButton(
                    "DeckCard15",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    273.08f, 174.0f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard15Text != null)
                {
                	
                _mainWinDeckCard15Text.SetFont("Main");
                _mainWinDeckCard15Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard15Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard15Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard16Text =  w.GetFirstGroup().AddButton(
                    "DeckCard16",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    321.84f, 174.0f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard16Text != null)
                {
                	
                _mainWinDeckCard16Text.SetFont("Main");
                _mainWinDeckCard16Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard16Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard16Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard17Text =  w.GetFirstGroup().AddButton(
                    "DeckCard17",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    370.6f, 174.0f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard17Text != null)
                {
                	
                _mainWinDeckCard17Text.SetFont("Main");
                _mainWinDeckCard17Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard17Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard17Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard18Text =  w.GetFirstGroup().AddButton(
                    "DeckCard18",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    419.37f, 174.0f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard18Text != null)
                {
                	
                _mainWinDeckCard18Text.SetFont("Main");
                _mainWinDeckCard18Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard18Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard18Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard19Text =  w.GetFirstGroup().AddButton(
                    "DeckCard19",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    468.13f, 174.0f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard19Text != null)
                {
                	
                _mainWinDeckCard19Text.SetFont("Main");
                _mainWinDeckCard19Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard19Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard19Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // DeckCard20 is column 5 of the third row, at 516.89. That row has six entries, so
                // its seventh slot stays empty. The text ends at y 174 + 63 = 237, inside
                // CardsBg's bottom at 246.4.
                _mainWinDeckCard20Text =  w.GetFirstGroup().AddButton(
                    "DeckCard20",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    516.89f, 174.0f,
                    40.0f, 63.0f);
                if(_mainWinDeckCard20Text != null)
                {
                	
                _mainWinDeckCard20Text.SetFont("Main");
                _mainWinDeckCard20Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard20Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard20Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
            
            // The caller logs its own line after this one and still attaches and returns the
            // window.
            if(!success)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Add the Main window to the collection
        /// </summary>
        /// <returns>Window if created</returns>
        public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
        {
            // The tablet portrait window starts at Y 35 with H 445, ending at 480. Like the Normal
            // window it uses "MWIN_TEXBUT_NONE" for the back style.
            _mainWinWindow = null;
            Window.CreateInfo info = new Window.CreateInfo();
            info.Type = Window.WindowType.Normal;
            info.X = 0.0f;
            info.Y = 35.0f;
            info.W = 640.0f;
            info.H = 445.0f;
            info.Moveable = Window.MoveableType.NotMoveable;
            info.HasHideButton = true;
            info.HasExtraButton = false;
            info.HasTitleBar = true;
            info.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
            info.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
            info.ExtraTexbutId = null;
            info.BackTexbutId = "MWIN_TEXBUT_NONE";
            info.TitleFontId = "Main";
            info.TitleStr = "Card Decks";
            info.HideButtonStr = "Back";
            info.ExtraButtonStr = null;
            info.TitleLangToken = "Options_DecksTitle";
            info.HideButtonLangToken = "Common_ButtonGoBack";
            info.ExtraButtonLangToken = null;
            
			// Stores TabletPortrait on the collection.
			c.SetScreenLayout(Program.Layout.TabletPortrait);
            _mainWinWindow = c.AddWindow(
                "MainWin", in info);
            if(_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.8f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            
            if(!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }
            
			_mainWinWindow.SetController(this);
            return _mainWinWindow;
        }
        
        /// <summary>
        /// Add the Main window Buttons to the Window
        /// </summary>
        /// <returns>True if created successfully</returns>
        public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
        {
            // Unlike the phone builders, this clears _mainWinBgText too, because the tablet
            // layouts build a Bg area. Normal-only fields are still left untouched.
            _mainWinBgText = null;
            _mainWinDeckPanel = null;
            _mainWinCardsBgText = null;
            _mainWinCardsBg2Text = null;
            _mainWinCard1Button = null;
            _mainWinCard2Button = null;
            _mainWinCard3Button = null;
            _mainWinCard4Button = null;
            _mainWinCard5Button = null;
            _mainWinCard6Button = null;
            _mainWinCard7Button = null;
            _mainWinCard8Button = null;
            _mainWinCard9Button = null;
            _mainWinCard10Button = null;
            _mainWinCard11Button = null;
            _mainWinCard12Button = null;
            _mainWinCardCustomButton = null;
            _mainWinFourColsLockChoice = null;
            _mainWinFourColsLockTextText = null;
            _mainWinFourColsLockInfoButton = null;
            _mainWinDeckCard1Text = null;
            _mainWinDeckCard2Text = null;
            _mainWinDeckCard3Text = null;
            _mainWinDeckCard4Text = null;
            _mainWinDeckCard5Text = null;
            _mainWinDeckCard6Text = null;
            _mainWinDeckCard7Text = null;
            _mainWinDeckCard8Text = null;
            _mainWinDeckCard9Text = null;
            _mainWinDeckCard10Text = null;
            _mainWinDeckCard11Text = null;
            _mainWinDeckCard12Text = null;
            _mainWinDeckCard13Text = null;
            _mainWinDeckCard14Text = null;
            _mainWinDeckCard15Text = null;
            _mainWinDeckCard16Text = null;
            _mainWinDeckCard17Text = null;
            _mainWinDeckCard18Text = null;
            _mainWinDeckCard19Text = null;
            _mainWinDeckCard20Text = null;
            if(w == null)
            {
                Log.Error("No window");
                return false;
            }
            
            bool success = true;
            
                // Bg spans x 10 to 625 and y 5 to 390, covering most of the window behind all
                // other elements.
                _mainWinBgText =  w.GetFirstGroup().AddButton(
                    "Bg",
                    Button.ButtonType.Text,
                    "Back1",
                    "",
                    10.0f, 5.0f,
                    615.0f, 385.0f);
                if(_mainWinBgText != null)
                {
                	
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBgText.SetTextScale(1.1f, 1.2f);
                _mainWinBgText.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // The Deck panel spans x 25 to 295 and y 15 to 225, with text at scale 0.9.
                // CardsBg sits to its right from 315 to 610 and y 10 to 230.
                _mainWinDeckPanel =  w.GetFirstGroup().AddButton(
                    "Deck",
                    Button.ButtonType.Panel,
                    "MWIN_TEXBUT_DEFAULT",
                    "Unset",
                    25.0f, 15.0f,
                    270.0f, 210.0f);
                if(_mainWinDeckPanel != null)
                {
                	
                _mainWinDeckPanel.SetFont("Main");
                _mainWinDeckPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeckPanel.SetTextScale(0.9f, 0.9f);
                _mainWinDeckPanel.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCardsBgText =  w.GetFirstGroup().AddButton(
                    "CardsBg",
                    Button.ButtonType.Text,
                    "Black",
                    "",
                    315.0f, 10.0f,
                    295.0f, 220.0f);
                if(_mainWinCardsBgText != null)
                {
                	
                _mainWinCardsBgText.SetFont("Main");
                _mainWinCardsBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardsBgText.SetTextScale(1.1f, 1.2f);
                _mainWinCardsBgText.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // CardsBg2 spans x 47.5 to 592.5, leaving 47.5 on each side of the 640 width, and
                // y 295 to 385, behind both card rows.
                _mainWinCardsBg2Text =  w.GetFirstGroup().AddButton(
                    "CardsBg2",
                    Button.ButtonType.Text,
                    "Black",
                    "",
                    47.5f, 295.0f,
                    545.0f, 90.0f);
                if(_mainWinCardsBg2Text != null)
                {
                	
                _mainWinCardsBg2Text.SetFont("Main");
                _mainWinCardsBg2Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardsBg2Text.SetTextScale(1.1f, 1.2f);
                _mainWinCardsBg2Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // The cards are 53 by 37, in two rows at y 300 and 345. x advances by 69 from 65,
                // so Card6 sits at 65 + 5 × 69 = 410 and ends at 463.
                _mainWinCard1Button =  w.GetFirstGroup().AddButton(
                    "Card1",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    65.0f, 300.0f,
                    53.0f, 37.0f);
                if(_mainWinCard1Button != null)
                {
                	
                _mainWinCard1Button.SetFont("Main");
                _mainWinCard1Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard1Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard1Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard2Button =  w.GetFirstGroup().AddButton(
                    "Card2",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    134.0f, 300.0f,
                    53.0f, 37.0f);
                if(_mainWinCard2Button != null)
                {
                	
                _mainWinCard2Button.SetFont("Main");
                _mainWinCard2Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard2Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard2Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard3Button =  w.GetFirstGroup().AddButton(
                    "Card3",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    203.0f, 300.0f,
                    53.0f, 37.0f);
                if(_mainWinCard3Button != null)
                {
                	
                _mainWinCard3Button.SetFont("Main");
                _mainWinCard3Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard3Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard3Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard4Button =  w.GetFirstGroup().AddButton(
                    "Card4",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    272.0f, 300.0f,
                    53.0f, 37.0f);
                if(_mainWinCard4Button != null)
                {
                	
                _mainWinCard4Button.SetFont("Main");
                _mainWinCard4Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard4Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard4Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard5Button =  w.GetFirstGroup().AddButton(
                    "Card5",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    341.0f, 300.0f,
                    53.0f, 37.0f);
                if(_mainWinCard5Button != null)
                {
                	
                _mainWinCard5Button.SetFont("Main");
                _mainWinCard5Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard5Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard5Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard6Button =  w.GetFirstGroup().AddButton(
                    "Card6",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    410.0f, 300.0f,
                    53.0f, 37.0f);
                if(_mainWinCard6Button != null)
                {
                	
                _mainWinCard6Button.SetFont("Main");
                _mainWinCard6Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard6Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard6Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // The second row repeats row one's x positions. Its text uses alpha 1.0 and scale
                // 1.0, where row one uses 0.7 and 1.1 by 1.2.
                _mainWinCard7Button =  w.GetFirstGroup().AddButton(
                    "Card7",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    65.0f, 345.0f,
                    53.0f, 37.0f);
                if(_mainWinCard7Button != null)
                {
                	
                _mainWinCard7Button.SetFont("Main");
                _mainWinCard7Button.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                _mainWinCard7Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard7Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard8Button =  w.GetFirstGroup().AddButton(
                    "Card8",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    134.0f, 345.0f,
                    53.0f, 37.0f);
                if(_mainWinCard8Button != null)
                {
                	
                _mainWinCard8Button.SetFont("Main");
                _mainWinCard8Button.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                _mainWinCard8Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard8Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard9Button =  w.GetFirstGroup().AddButton(
                    "Card9",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    203.0f, 345.0f,
                    53.0f, 37.0f);
                if(_mainWinCard9Button != null)
                {
                	
                _mainWinCard9Button.SetFont("Main");
                _mainWinCard9Button.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                _mainWinCard9Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard9Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard10Button =  w.GetFirstGroup().AddButton(
                    "Card10",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    272.0f, 345.0f,
                    53.0f, 37.0f);
                if(_mainWinCard10Button != null)
                {
                	
                _mainWinCard10Button.SetFont("Main");
                _mainWinCard10Button.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                _mainWinCard10Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard10Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard11Button =  w.GetFirstGroup().AddButton(
                    "Card11",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    341.0f, 345.0f,
                    53.0f, 37.0f);
                if(_mainWinCard11Button != null)
                {
                	
                _mainWinCard11Button.SetFont("Main");
                _mainWinCard11Button.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                _mainWinCard11Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard11Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard12Button =  w.GetFirstGroup().AddButton(
                    "Card12",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    410.0f, 345.0f,
                    53.0f, 37.0f);
                if(_mainWinCard12Button != null)
                {
                	
                _mainWinCard12Button.SetFont("Main");
                _mainWinCard12Button.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                _mainWinCard12Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard12Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // "Use Photo" spans x 485 to 580 and y 326 to 356. Its centre at 341 lies midway
                // between the rows, in the gap between 337 and 345.
                _mainWinCardCustomButton =  w.GetFirstGroup().AddButton(
                    "CardCustom",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "Use Photo",
                    485.0f, 326.0f,
                    95.0f, 30.0f);
                if(_mainWinCardCustomButton != null)
                {
                	_mainWinCardCustomButton.UseStandardHeight(true);
                _mainWinCardCustomButton.SetFont("Main");
                _mainWinCardCustomButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardCustomButton.SetTextScale(0.75f, 0.9f);
                _mainWinCardCustomButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinCardCustomButton.SetTextLanguageToken("Decks_CardCustom");
                }
                else
                {
                    success = false;
                }
                // The lock choice spans x 170 to 470 and y 250 to 280. Its label is centred above
                // it at y 230 and the "?" sits at 485. All three use text scale 0.9.
                _mainWinFourColsLockChoice =  w.GetFirstGroup().AddButton(
                    "FourColsLock",
                    Button.ButtonType.Choice,
                    "MWIN_TEXBUT_DEFAULT",
                    "Unset",
                    170.0f, 250.0f,
                    300.0f, 30.0f);
                if(_mainWinFourColsLockChoice != null)
                {
                	_mainWinFourColsLockChoice.UseStandardHeight(true);
                _mainWinFourColsLockChoice.SetFont("Main");
                _mainWinFourColsLockChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFourColsLockChoice.SetTextScale(0.9f, 0.9f);
                _mainWinFourColsLockChoice.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinFourColsLockTextText =  w.GetFirstGroup().AddButton(
                    "FourColsLockText",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_NONE",
                    "Use 4 Colours when applicable",
                    80.0f, 230.0f,
                    480.0f, 20.0f);
                if(_mainWinFourColsLockTextText != null)
                {
                	
                _mainWinFourColsLockTextText.SetFont("Main");
                _mainWinFourColsLockTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFourColsLockTextText.SetTextScale(0.9f, 0.9f);
                _mainWinFourColsLockTextText.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinFourColsLockTextText.SetTextLanguageToken("Decks_FourColsLockText");
                }
                else
                {
                    success = false;
                }
                _mainWinFourColsLockInfoButton =  w.GetFirstGroup().AddButton(
                    "FourColsLockInfo",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "?",
                    485.0f, 250.0f,
                    50.0f, 30.0f);
                if(_mainWinFourColsLockInfoButton != null)
                {
                	_mainWinFourColsLockInfoButton.UseStandardHeight(true);
                _mainWinFourColsLockInfoButton.SetFont("Main");
                _mainWinFourColsLockInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFourColsLockInfoButton.SetTextScale(0.9f, 0.9f);
                _mainWinFourColsLockInfoButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // The DeckCard texts form five columns and four rows, each 50 by 46. x advances by
                // 55 from 328.79, and the rows are at y 17, 70, 124 and 178. For example
                // DeckCard13 is column 2, row 2, at 328.79 + 2 × 55 = 438.79 and y 124.
                _mainWinDeckCard1Text =  w.GetFirstGroup().AddButton(
                    "DeckCard1",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    328.79f, 17.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard1Text != null)
                {
                	
                _mainWinDeckCard1Text.SetFont("Main");
                _mainWinDeckCard1Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard1Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard1Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard2Text =  w.GetFirstGroup().AddButton(
                    "DeckCard2",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    383.79f, 17.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard2Text != null)
                {
                	
                _mainWinDeckCard2Text.SetFont("Main");
                _mainWinDeckCard2Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard2Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard2Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard3Text =  w.GetFirstGroup().AddButton(
                    "DeckCard3",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    438.79f, 17.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard3Text != null)
                {
                	
                _mainWinDeckCard3Text.SetFont("Main");
                _mainWinDeckCard3Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard3Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard3Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard4Text =  w.GetFirstGroup().AddButton(
                    "DeckCard4",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    493.79f, 17.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard4Text != null)
                {
                	
                _mainWinDeckCard4Text.SetFont("Main");
                _mainWinDeckCard4Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard4Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard4Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard5Text =  w.GetFirstGroup().AddButton(
                    "DeckCard5",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    548.79f, 17.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard5Text != null)
                {
                	
                _mainWinDeckCard5Text.SetFont("Main");
                _mainWinDeckCard5Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard5Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard5Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // DeckCard6 starts the second row at y 70, 53 below the first. The later rows are
                // 54 apart.
                _mainWinDeckCard6Text =  w.GetFirstGroup().AddButton(
                    "DeckCard6",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    328.79f, 70.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard6Text != null)
                {
                	
                _mainWinDeckCard6Text.SetFont("Main");
                _mainWinDeckCard6Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard6Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard6Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard7Text =  w.GetFirstGroup().AddButton(
                    "DeckCard7",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    383.79f, 70.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard7Text != null)
                {
                	
                _mainWinDeckCard7Text.SetFont("Main");
                _mainWinDeckCard7Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard7Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard7Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard8Text =  w.GetFirstGroup().AddButton(
                    "DeckCard8",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    438.79f, 70.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard8Text != null)
                {
                	
                _mainWinDeckCard8Text.SetFont("Main");
                _mainWinDeckCard8Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard8Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard8Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard9Text =  w.GetFirstGroup().AddButton(
                    "DeckCard9",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    493.79f, 70.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard9Text != null)
                {
                	
                _mainWinDeckCard9Text.SetFont("Main");
                _mainWinDeckCard9Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard9Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard9Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard10Text =  w.GetFirstGroup().AddButton(
                    "DeckCard10",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    548.79f, 70.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard10Text != null)
                {
                	
                _mainWinDeckCard10Text.SetFont("Main");
                _mainWinDeckCard10Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard10Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard10Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard11Text =  w.GetFirstGroup().AddButton(
                    "DeckCard11",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    328.79f, 124.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard11Text != null)
                {
                	
                _mainWinDeckCard11Text.SetFont("Main");
                _mainWinDeckCard11Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard11Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard11Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard12Text =  w.GetFirstGroup().AddButton(
                    "DeckCard12",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    383.79f, 124.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard12Text != null)
                {
                	
                _mainWinDeckCard12Text.SetFont("Main");
                _mainWinDeckCard12Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard12Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard12Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard13Text =  w.GetFirstGroup().AddButton(
                    "DeckCard13",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    438.79f, 124.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard13Text != null)
                {
                	
                _mainWinDeckCard13Text.SetFont("Main");
                _mainWinDeckCard13Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard13Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard13Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard14Text =  w.GetFirstGroup().AddButton(
                    "DeckCard14",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    493.79f, 124.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard14Text != null)
                {
                	
                _mainWinDeckCard14Text.SetFont("Main");
                _mainWinDeckCard14Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard14Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard14Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard15Text =  w.GetFirstGroup().AddButton(
                    "DeckCard15",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    548.79f, 124.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard15Text != null)
                {
                	
                _mainWinDeckCard15Text.SetFont("Main");
                _mainWinDeckCard15Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard15Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard15Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard16Text =  w.GetFirstGroup().AddButton(
                    "DeckCard16",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    328.79f, 178.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard16Text != null)
                {
                	
                _mainWinDeckCard16Text.SetFont("Main");
                _mainWinDeckCard16Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard16Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard16Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard17Text =  w.GetFirstGroup().AddButton(
                    "DeckCard17",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    383.79f, 178.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard17Text != null)
                {
                	
                _mainWinDeckCard17Text.SetFont("Main");
                _mainWinDeckCard17Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard17Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard17Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard18Text =  w.GetFirstGroup().AddButton(
                    "DeckCard18",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    438.79f, 178.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard18Text != null)
                {
                	
                _mainWinDeckCard18Text.SetFont("Main");
                _mainWinDeckCard18Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard18Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard18Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard19Text =  w.GetFirstGroup().AddButton(
                    "DeckCard19",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    493.79f, 178.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard19Text != null)
                {
                	
                _mainWinDeckCard19Text.SetFont("Main");
                _mainWinDeckCard19Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard19Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard19Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // DeckCard20 ends at x 548.79 + 50 = 598.79 and y 178 + 46 = 224, inside CardsBg's
                // right edge at 610 and bottom at 230.
                _mainWinDeckCard20Text =  w.GetFirstGroup().AddButton(
                    "DeckCard20",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    548.79f, 178.0f,
                    50.0f, 46.0f);
                if(_mainWinDeckCard20Text != null)
                {
                	
                _mainWinDeckCard20Text.SetFont("Main");
                _mainWinDeckCard20Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard20Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard20Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
            
            // The caller logs its own line after this one and still attaches and returns the
            // window.
            if(!success)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Add the Main window to the collection
        /// </summary>
        /// <returns>Window if created</returns>
        public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
        {
            // The tablet landscape window starts at Y 40 with H 440, ending at 480, and uses
            // "MWIN_TEXBUT_NONE" for the back style.
            _mainWinWindow = null;
            Window.CreateInfo info = new Window.CreateInfo();
            info.Type = Window.WindowType.Normal;
            info.X = 0.0f;
            info.Y = 40.0f;
            info.W = 640.0f;
            info.H = 440.0f;
            info.Moveable = Window.MoveableType.NotMoveable;
            info.HasHideButton = true;
            info.HasExtraButton = false;
            info.HasTitleBar = true;
            info.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
            info.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
            info.ExtraTexbutId = null;
            info.BackTexbutId = "MWIN_TEXBUT_NONE";
            info.TitleFontId = "Main";
            info.TitleStr = "Card Decks";
            info.HideButtonStr = "Back";
            info.ExtraButtonStr = null;
            info.TitleLangToken = "Options_DecksTitle";
            info.HideButtonLangToken = "Common_ButtonGoBack";
            info.ExtraButtonLangToken = null;
            
			// Stores TabletLandscape on the collection.
			c.SetScreenLayout(Program.Layout.TabletLandscape);
            _mainWinWindow = c.AddWindow(
                "MainWin", in info);
            if(_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.8f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0.0f, 0.0f);
            
            if(!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }
            
			_mainWinWindow.SetController(this);
            return _mainWinWindow;
        }
        
        /// <summary>
        /// Add the Main window Buttons to the Window
        /// </summary>
        /// <returns>True if created successfully</returns>
        public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
        {
            // Same cleared set as tablet portrait, including _mainWinBgText. Normal-only fields
            // keep their earlier values.
            _mainWinBgText = null;
            _mainWinDeckPanel = null;
            _mainWinCardsBgText = null;
            _mainWinCardsBg2Text = null;
            _mainWinCard1Button = null;
            _mainWinCard2Button = null;
            _mainWinCard3Button = null;
            _mainWinCard4Button = null;
            _mainWinCard5Button = null;
            _mainWinCard6Button = null;
            _mainWinCard7Button = null;
            _mainWinCard8Button = null;
            _mainWinCard9Button = null;
            _mainWinCard10Button = null;
            _mainWinCard11Button = null;
            _mainWinCard12Button = null;
            _mainWinCardCustomButton = null;
            _mainWinFourColsLockChoice = null;
            _mainWinFourColsLockTextText = null;
            _mainWinFourColsLockInfoButton = null;
            _mainWinDeckCard1Text = null;
            _mainWinDeckCard2Text = null;
            _mainWinDeckCard3Text = null;
            _mainWinDeckCard4Text = null;
            _mainWinDeckCard5Text = null;
            _mainWinDeckCard6Text = null;
            _mainWinDeckCard7Text = null;
            _mainWinDeckCard8Text = null;
            _mainWinDeckCard9Text = null;
            _mainWinDeckCard10Text = null;
            _mainWinDeckCard11Text = null;
            _mainWinDeckCard12Text = null;
            _mainWinDeckCard13Text = null;
            _mainWinDeckCard14Text = null;
            _mainWinDeckCard15Text = null;
            _mainWinDeckCard16Text = null;
            _mainWinDeckCard17Text = null;
            _mainWinDeckCard18Text = null;
            _mainWinDeckCard19Text = null;
            _mainWinDeckCard20Text = null;
            if(w == null)
            {
                Log.Error("No window");
                return false;
            }
            
            bool success = true;
            
                // Bg spans x 21.89 to about 618.12, an equal margin of about 21.9 on each side,
                // and y 5 to 375.
                _mainWinBgText =  w.GetFirstGroup().AddButton(
                    "Bg",
                    Button.ButtonType.Text,
                    "Back1",
                    "",
                    21.89f, 5.0f,
                    596.23f, 370.0f);
                if(_mainWinBgText != null)
                {
                	
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBgText.SetTextScale(1.1f, 1.2f);
                _mainWinBgText.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // The Deck panel spans x 53.38 to 306.21 and y 20 to 230. CardsBg sits right of it
                // from 332.79 to 594.62 and y 15 to 255, with text at scale 0.9.
                _mainWinDeckPanel =  w.GetFirstGroup().AddButton(
                    "Deck",
                    Button.ButtonType.Panel,
                    "MWIN_TEXBUT_DEFAULT",
                    "Unset",
                    53.38f, 20.0f,
                    252.83f, 210.0f);
                if(_mainWinDeckPanel != null)
                {
                	
                _mainWinDeckPanel.SetFont("Main");
                _mainWinDeckPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeckPanel.SetTextScale(0.9f, 0.9f);
                _mainWinDeckPanel.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCardsBgText =  w.GetFirstGroup().AddButton(
                    "CardsBg",
                    Button.ButtonType.Text,
                    "Black",
                    "",
                    332.79f, 15.0f,
                    261.83f, 240.0f);
                if(_mainWinCardsBgText != null)
                {
                	
                _mainWinCardsBgText.SetFont("Main");
                _mainWinCardsBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardsBgText.SetTextScale(0.9f, 0.9f);
                _mainWinCardsBgText.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // CardsBg2 is a low strip from x 23 to 617 and y 315 to 370, behind the single row
                // of cards.
                _mainWinCardsBg2Text =  w.GetFirstGroup().AddButton(
                    "CardsBg2",
                    Button.ButtonType.Text,
                    "Black",
                    "",
                    23.0f, 315.0f,
                    594.0f, 55.0f);
                if(_mainWinCardsBg2Text != null)
                {
                	
                _mainWinCardsBg2Text.SetFont("Main");
                _mainWinCardsBg2Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardsBg2Text.SetTextScale(1.1f, 1.2f);
                _mainWinCardsBg2Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // All twelve cards share one row at y 320, each 35 by 45, with an x step of (575 −
                // 30) / 11 ≈ 49.545. For example Card5 sits at 30 + 4 × 49.545 ≈ 228.18, and
                // Card12 ends at 610.
                _mainWinCard1Button =  w.GetFirstGroup().AddButton(
                    "Card1",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    30.0f, 320.0f,
                    35.0f, 45.0f);
                if(_mainWinCard1Button != null)
                {
                	
                _mainWinCard1Button.SetFont("Main");
                _mainWinCard1Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard1Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard1Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard2Button =  w.GetFirstGroup().AddButton(
                    "Card2",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    79.55f, 320.0f,
                    35.0f, 45.0f);
                if(_mainWinCard2Button != null)
                {
                	
                _mainWinCard2Button.SetFont("Main");
                _mainWinCard2Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard2Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard2Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard3Button =  w.GetFirstGroup().AddButton(
                    "Card3",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    129.09f, 320.0f,
                    35.0f, 45.0f);
                if(_mainWinCard3Button != null)
                {
                	
                _mainWinCard3Button.SetFont("Main");
                _mainWinCard3Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard3Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard3Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard4Button =  w.GetFirstGroup().AddButton(
                    "Card4",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    178.64f, 320.0f,
                    35.0f, 45.0f);
                if(_mainWinCard4Button != null)
                {
                	
                _mainWinCard4Button.SetFont("Main");
                _mainWinCard4Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard4Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard4Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard5Button =  w.GetFirstGroup().AddButton(
                    "Card5",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    228.18f, 320.0f,
                    35.0f, 45.0f);
                if(_mainWinCard5Button != null)
                {
                	
                _mainWinCard5Button.SetFont("Main");
                _mainWinCard5Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard5Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard5Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard6Button =  w.GetFirstGroup().AddButton(
                    "Card6",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    277.73f, 320.0f,
                    35.0f, 45.0f);
                if(_mainWinCard6Button != null)
                {
                	
                _mainWinCard6Button.SetFont("Main");
                _mainWinCard6Button.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCard6Button.SetTextScale(1.1f, 1.2f);
                _mainWinCard6Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // Card7 to Card12 use alpha 1.0 and scale 1.0, while Card1 to Card6 in the same
                // row use 0.7 and 1.1 by 1.2.
                _mainWinCard7Button =  w.GetFirstGroup().AddButton(
                    "Card7",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    327.27f, 320.0f,
                    35.0f, 45.0f);
                if(_mainWinCard7Button != null)
                {
                	
                _mainWinCard7Button.SetFont("Main");
                _mainWinCard7Button.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                _mainWinCard7Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard7Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard8Button =  w.GetFirstGroup().AddButton(
                    "Card8",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    376.82f, 320.0f,
                    35.0f, 45.0f);
                if(_mainWinCard8Button != null)
                {
                	
                _mainWinCard8Button.SetFont("Main");
                _mainWinCard8Button.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                _mainWinCard8Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard8Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard9Button =  w.GetFirstGroup().AddButton(
                    "Card9",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    426.36f, 320.0f,
                    35.0f, 45.0f);
                if(_mainWinCard9Button != null)
                {
                	
                _mainWinCard9Button.SetFont("Main");
                _mainWinCard9Button.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                _mainWinCard9Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard9Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard10Button =  w.GetFirstGroup().AddButton(
                    "Card10",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    475.91f, 320.0f,
                    35.0f, 45.0f);
                if(_mainWinCard10Button != null)
                {
                	
                _mainWinCard10Button.SetFont("Main");
                _mainWinCard10Button.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                _mainWinCard10Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard10Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard11Button =  w.GetFirstGroup().AddButton(
                    "Card11",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    525.45f, 320.0f,
                    35.0f, 45.0f);
                if(_mainWinCard11Button != null)
                {
                	
                _mainWinCard11Button.SetFont("Main");
                _mainWinCard11Button.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                _mainWinCard11Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard11Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinCard12Button =  w.GetFirstGroup().AddButton(
                    "Card12",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    575.0f, 320.0f,
                    35.0f, 45.0f);
                if(_mainWinCard12Button != null)
                {
                	
                _mainWinCard12Button.SetFont("Main");
                _mainWinCard12Button.SetTextColour(1.0f, 1.0f, 1.0f, 1.0f);
                _mainWinCard12Button.SetTextScale(1.0f, 1.0f);
                _mainWinCard12Button.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // "Use Photo" sits above the card row, from x 535 to 610 and y 285 to 310. No
                // element in this layout calls UseStandardHeight, so it keeps its height of 25.
                _mainWinCardCustomButton =  w.GetFirstGroup().AddButton(
                    "CardCustom",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "Use Photo",
                    535.0f, 285.0f,
                    75.0f, 25.0f);
                if(_mainWinCardCustomButton != null)
                {
                	
                _mainWinCardCustomButton.SetFont("Main");
                _mainWinCardCustomButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCardCustomButton.SetTextScale(0.75f, 0.9f);
                _mainWinCardCustomButton.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinCardCustomButton.SetTextLanguageToken("Decks_CardCustom");
                }
                else
                {
                    success = false;
                }
                // The lock controls sit under the panel. The label is at y 245 across x 48.38 to
                // 315.21, the choice at y 267 spans 52.48 to 257.35, and the "?" starts at 264.52
                // and y 272.
                _mainWinFourColsLockChoice =  w.GetFirstGroup().AddButton(
                    "FourColsLock",
                    Button.ButtonType.Choice,
                    "MWIN_TEXBUT_DEFAULT",
                    "Unset",
                    52.48f, 267.0f,
                    204.87f, 38.79f);
                if(_mainWinFourColsLockChoice != null)
                {
                	
                _mainWinFourColsLockChoice.SetFont("Main");
                _mainWinFourColsLockChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFourColsLockChoice.SetTextScale(0.9f, 0.9f);
                _mainWinFourColsLockChoice.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinFourColsLockTextText =  w.GetFirstGroup().AddButton(
                    "FourColsLockText",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_NONE",
                    "Use 4 Colours when applicable",
                    48.38f, 245.0f,
                    266.83f, 24.91f);
                if(_mainWinFourColsLockTextText != null)
                {
                	
                _mainWinFourColsLockTextText.SetFont("Main");
                _mainWinFourColsLockTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFourColsLockTextText.SetTextScale(0.9f, 0.9f);
                _mainWinFourColsLockTextText.SetTextAlign(Engine.Font.TextAlign.Center);
                _mainWinFourColsLockTextText.SetTextLanguageToken("Decks_FourColsLockText");
                }
                else
                {
                    success = false;
                }
                _mainWinFourColsLockInfoButton =  w.GetFirstGroup().AddButton(
                    "FourColsLockInfo",
                    Button.ButtonType.PushButton,
                    "MWIN_TEXBUT_DEFAULT",
                    "?",
                    264.52f, 272.0f,
                    41.97f, 30.0f);
                if(_mainWinFourColsLockInfoButton != null)
                {
                	
                _mainWinFourColsLockInfoButton.SetFont("Main");
                _mainWinFourColsLockInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFourColsLockInfoButton.SetTextScale(0.9f, 0.9f);
                _mainWinFourColsLockInfoButton.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // The DeckCard texts form five columns and four rows, each 44 by 55. x advances by
                // 50 from 341.79, and y advances by 57 from 24. For example DeckCard9 is column 3,
                // row 1, at 341.79 + 3 × 50 = 491.79 and y 81.
                _mainWinDeckCard1Text =  w.GetFirstGroup().AddButton(
                    "DeckCard1",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    341.79f, 24.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard1Text != null)
                {
                	
                _mainWinDeckCard1Text.SetFont("Main");
                _mainWinDeckCard1Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard1Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard1Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard2Text =  w.GetFirstGroup().AddButton(
                    "DeckCard2",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    391.79f, 24.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard2Text != null)
                {
                	
                _mainWinDeckCard2Text.SetFont("Main");
                _mainWinDeckCard2Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard2Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard2Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard3Text =  w.GetFirstGroup().AddButton(
                    "DeckCard3",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    441.79f, 24.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard3Text != null)
                {
                	
                _mainWinDeckCard3Text.SetFont("Main");
                _mainWinDeckCard3Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard3Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard3Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard4Text =  w.GetFirstGroup().AddButton(
                    "DeckCard4",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    491.79f, 24.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard4Text != null)
                {
                	
                _mainWinDeckCard4Text.SetFont("Main");
                _mainWinDeckCard4Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard4Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard4Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard5Text =  w.GetFirstGroup().AddButton(
                    "DeckCard5",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    541.79f, 24.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard5Text != null)
                {
                	
                _mainWinDeckCard5Text.SetFont("Main");
                _mainWinDeckCard5Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard5Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard5Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard6Text =  w.GetFirstGroup().AddButton(
                    "DeckCard6",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    341.79f, 81.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard6Text != null)
                {
                	
                _mainWinDeckCard6Text.SetFont("Main");
                _mainWinDeckCard6Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard6Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard6Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard7Text =  w.GetFirstGroup().AddButton(
                    "DeckCard7",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    391.79f, 81.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard7Text != null)
                {
                	
                _mainWinDeckCard7Text.SetFont("Main");
                _mainWinDeckCard7Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard7Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard7Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard8Text =  w.GetFirstGroup().AddButton(
                    "DeckCard8",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    441.79f, 81.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard8Text != null)
                {
                	
                _mainWinDeckCard8Text.SetFont("Main");
                _mainWinDeckCard8Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard8Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard8Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard9Text =  w.GetFirstGroup().AddButton(
                    "DeckCard9",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    491.79f, 81.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard9Text != null)
                {
                	
                _mainWinDeckCard9Text.SetFont("Main");
                _mainWinDeckCard9Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard9Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard9Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard10Text =  w.GetFirstGroup().AddButton(
                    "DeckCard10",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    541.79f, 81.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard10Text != null)
                {
                	
                _mainWinDeckCard10Text.SetFont("Main");
                _mainWinDeckCard10Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard10Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard10Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard11Text =  w.GetFirstGroup().AddButton(
                    "DeckCard11",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    341.79f, 138.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard11Text != null)
                {
                	
                _mainWinDeckCard11Text.SetFont("Main");
                _mainWinDeckCard11Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard11Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard11Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard12Text =  w.GetFirstGroup().AddButton(
                    "DeckCard12",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    391.79f, 138.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard12Text != null)
                {
                	
                _mainWinDeckCard12Text.SetFont("Main");
                _mainWinDeckCard12Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard12Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard12Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard13Text =  w.GetFirstGroup().AddButton(
                    "DeckCard13",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    441.79f, 138.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard13Text != null)
                {
                	
                _mainWinDeckCard13Text.SetFont("Main");
                _mainWinDeckCard13Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard13Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard13Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard14Text =  w.GetFirstGroup().AddButton(
                    "DeckCard14",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    491.79f, 138.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard14Text != null)
                {
                	
                _mainWinDeckCard14Text.SetFont("Main");
                _mainWinDeckCard14Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard14Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard14Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard15Text =  w.GetFirstGroup().AddButton(
                    "DeckCard15",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    541.79f, 138.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard15Text != null)
                {
                	
                _mainWinDeckCard15Text.SetFont("Main");
                _mainWinDeckCard15Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard15Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard15Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // The fourth row uses whole-number x values 342, 392, 442, 492, 542, each 0.21
                // right of the columns above, at y 195.
                _mainWinDeckCard16Text =  w.GetFirstGroup().AddButton(
                    "DeckCard16",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    342.0f, 195.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard16Text != null)
                {
                	
                _mainWinDeckCard16Text.SetFont("Main");
                _mainWinDeckCard16Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard16Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard16Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard17Text =  w.GetFirstGroup().AddButton(
                    "DeckCard17",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    392.0f, 195.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard17Text != null)
                {
                	
                _mainWinDeckCard17Text.SetFont("Main");
                _mainWinDeckCard17Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard17Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard17Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard18Text =  w.GetFirstGroup().AddButton(
                    "DeckCard18",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    442.0f, 195.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard18Text != null)
                {
                	
                _mainWinDeckCard18Text.SetFont("Main");
                _mainWinDeckCard18Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard18Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard18Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                _mainWinDeckCard19Text =  w.GetFirstGroup().AddButton(
                    "DeckCard19",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    492.0f, 195.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard19Text != null)
                {
                	
                _mainWinDeckCard19Text.SetFont("Main");
                _mainWinDeckCard19Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard19Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard19Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
                // DeckCard20 ends at x 542 + 44 = 586 and y 195 + 55 = 250, inside CardsBg's right
                // edge at about 594.62 and bottom at 255.
                _mainWinDeckCard20Text =  w.GetFirstGroup().AddButton(
                    "DeckCard20",
                    Button.ButtonType.Text,
                    "MWIN_TEXBUT_DEFAULT",
                    "",
                    542.0f, 195.0f,
                    44.0f, 55.0f);
                if(_mainWinDeckCard20Text != null)
                {
                	
                _mainWinDeckCard20Text.SetFont("Main");
                _mainWinDeckCard20Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDeckCard20Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeckCard20Text.SetTextAlign(Engine.Font.TextAlign.Center);
                }
                else
                {
                    success = false;
                }
            
            // The caller logs its own line after this one and still attaches and returns the
            // window.
            if(!success)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }
        #endregion
        
        #region Init stage clearing of variables
        /// <summary>
        /// Remove permanent variable links
        /// </summary>
        public override void RemoveVars()
        {
			// Clears the collection, the window and the button fields of all five layouts. The
			// per-layout builders clear only their own fields. _program is left as it is, and the
			// constructors clear it separately before calling this.
			_collection = null;
			
            // This method only assigns null. It calls nothing on the window, the collection or any
            // button, so those objects stay in whatever structure holds them.
            _mainWinWindow = null;
            _mainWinBgText = null;
            _mainWinSetChoice = null;
            _mainWinDeckPanel = null;
            _mainWinLoadButton = null;
            _mainWinNewButton = null;
            _mainWinEditButton = null;
            _mainWinDeleteButton = null;
            _mainWinCardsBgText = null;
            _mainWinPrintButton = null;
            _mainWinUploadButton = null;
            _mainWinUnlockButton = null;
            _mainWinFourColsLockTextText = null;
            _mainWinFourColsLockChoice = null;
            _mainWinFourColsLockInfoButton = null;
            _mainWinTexQualTextText = null;
            _mainWinTexQualChoice = null;
            _mainWinTexQualInfoButton = null;
            _mainWinBackBgText = null;
            _mainWinMoreButton = null;
            _mainWinCardSelButton = null;
            // Card1 to Card12 are cleared here together with the Normal-only Card13 to Card32.
            // Since any layout may have filled them, this is the one method that empties the whole
            // card set at once.
            _mainWinCard1Button = null;
            _mainWinCard2Button = null;
            _mainWinCard3Button = null;
            _mainWinCard4Button = null;
            _mainWinCard5Button = null;
            _mainWinCard6Button = null;
            _mainWinCard7Button = null;
            _mainWinCard8Button = null;
            _mainWinCard9Button = null;
            _mainWinCard10Button = null;
            _mainWinCard11Button = null;
            _mainWinCard12Button = null;
            _mainWinCard13Button = null;
            _mainWinCard14Button = null;
            _mainWinCard15Button = null;
            _mainWinCard16Button = null;
            _mainWinCard17Button = null;
            _mainWinCard18Button = null;
            _mainWinCard19Button = null;
            _mainWinCard20Button = null;
            _mainWinCard21Button = null;
            _mainWinCard22Button = null;
            _mainWinCard23Button = null;
            _mainWinCard24Button = null;
            _mainWinCard25Button = null;
            _mainWinCard26Button = null;
            _mainWinCard27Button = null;
            _mainWinCard28Button = null;
            _mainWinCard29Button = null;
            _mainWinCard30Button = null;
            _mainWinCard31Button = null;
            _mainWinCard32Button = null;
            _mainWinCard21EditButton = null;
            _mainWinCard22EditButton = null;
            _mainWinCard23EditButton = null;
            _mainWinCard24EditButton = null;
            _mainWinCard25EditButton = null;
            _mainWinCard26EditButton = null;
            _mainWinCard27EditButton = null;
            _mainWinCard28EditButton = null;
            _mainWinCard29EditButton = null;
            _mainWinCard30EditButton = null;
            _mainWinCard31EditButton = null;
            _mainWinCard32EditButton = null;
            // CardsBg2, CardCustom and the DeckCard texts are cleared here. The Normal builder
            // does not clear them, so this is what empties them before or after a Normal build.
            _mainWinCardsBg2Text = null;
            _mainWinCardCustomButton = null;
            _mainWinDeckCard1Text = null;
            _mainWinDeckCard2Text = null;
            _mainWinDeckCard3Text = null;
            _mainWinDeckCard4Text = null;
            _mainWinDeckCard5Text = null;
            _mainWinDeckCard6Text = null;
            _mainWinDeckCard7Text = null;
            _mainWinDeckCard8Text = null;
            _mainWinDeckCard9Text = null;
            _mainWinDeckCard10Text = null;
            _mainWinDeckCard11Text = null;
            _mainWinDeckCard12Text = null;
            _mainWinDeckCard13Text = null;
            _mainWinDeckCard14Text = null;
            _mainWinDeckCard15Text = null;
            _mainWinDeckCard16Text = null;
            _mainWinDeckCard17Text = null;
            _mainWinDeckCard18Text = null;
            _mainWinDeckCard19Text = null;
            _mainWinDeckCard20Text = null;
        }
        #endregion
    }
}

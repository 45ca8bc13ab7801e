/*
 * Runs the card-deck and card-back selection screen, reached either as its own decks screen or as
 * the decks sub-screen of the options screen. The cards, decks and loaded-card objects and the
 * resolution are fetched through callbacks each time they are needed, and each fetch logs an error
 * and returns null when missing. On mobile it loads one texture per built-in card back onto a
 * chain of buttons, and draws sample card faces over a chain of deck text buttons. It also fills a
 * deck list that marks locked decks with a lock picture and throbs an Unlock button while the
 * chosen deck is locked. Reloading deck graphics is spread over several ticks so a wait popup is
 * drawn before the slow load runs. DoneCB puts a locked choice back to the deck in use on entry,
 * or asks the user to unlock it, before leaving.
 */
using System.Diagnostics.Contracts;
using Microsoft.Xna.Framework;
using Engine;
using Engine.GUI;
using static Engine.Misc;
using static Engine.Log;
using CardsCore;
using BrasaRix.Modules;
using BrasaRix.Modules.GUI;

using static BrasaRix.Cards.GUI.CardsScreens;
using static CardsCore.Cards;

namespace BrasaRix.Cards.GUI
{
	public class DecksCC : DecksCollectionController
	{
		/// <summary>
		/// Number of sample cards RenderCB draws on mobile; it sizes the suit and rank arrays and
		/// bounds the walk along the deck text button chain.
		/// </summary>
		public const int C_NUM_DECK_CARDS_MOBILE = 20;
		/// <summary>
		/// Number of built-in mobile card backs; each index is both a CurBackMobile value and a
		/// slot in _backTexsMobile.
		/// </summary>
		public const int C_NUM_CARD_BACKS_MOBILE = 12;
		public const int C_NUM_DECK_CARDS_DESKTOP = 7;

		GetCardsDelegate _getCardsCB;
		GetDecksDelegate _getDecksCB;
		GetLoadCardsDelegate _getLoadCardsCB;
		UnlockCardDeckDelegate _unlockCardDeckCB;
		Modules.Modules _modules;
		Modules.ModulesScreens _modulesScreens;
		Controllers _controllers;
		bool _showControllerButtons;
		bool _useFourColourDecks;
		bool _canLockFourColourDecks;
		string _fourColoursInfoMessage;
		GetFileWin _getfileWin;
        /// <summary>
        /// Slot i holds the texture for card back i; a slot stays null when its file failed to
        /// load.
        /// </summary>
        Texture[] _backTexsMobile;
        /// <summary>
        /// Short name of the deck in use when the screen started, so DoneCB can go back to it if
        /// the user leaves on a locked deck.
        /// </summary>
        public string _saveCurDeckShortNameMobile;
        /// <summary>
        /// True from a successful photo request until the sets controller reports the photo step
        /// finished in TickCB.
        /// </summary>
        bool _gettingCardBackPhotoMobile;
        TexEffects _texEffects;
        AfterGraphicsLoadedDelegate _afterGraphicsLoadedCB;
        /// <summary>
        /// Stage of the graphics reload: 0 idle, 1 show popup, 2 wait for a render, 3 load, 4
        /// finish.
        /// </summary>
        sbyte _needToLoadGraphics;
        /// <summary>
        /// True only when this controller opened the wait popup, so it never closes a popup someone
        /// else opened.
        /// </summary>
        bool _needToLoadGraphicsTurnedOnPopup;
        /// <summary>
        /// Null when not waiting; false while waiting for a frame; RenderCB turns false into true
        /// once a frame has been drawn.
        /// </summary>
        bool? _needToLoadGraphicsGotRender;
        ThrobVar _extraButtonThrobVar;

		public DecksCC(Screens screens, Modules.Modules modules, ModulesScreens modulesScreens, Controllers controllers, bool showControllerButtons,
			GetCardsDelegate getCardsCB, GetDecksDelegate getDecksCB, GetLoadCardsDelegate getLoadCardsCB, bool useFourColourDecks, bool canLockFourColourDecks,
			string fourColoursInfoMessage, UnlockCardDeckDelegate unlockCardDeckCB) : base(screens)
		{
			_modules = modules;
            _modulesScreens = modulesScreens;
			_controllers = controllers;
			_showControllerButtons = showControllerButtons;
			_getCardsCB = getCardsCB;
			_getDecksCB = getDecksCB;
			_getLoadCardsCB = getLoadCardsCB;
			_useFourColourDecks = useFourColourDecks;
			_canLockFourColourDecks = canLockFourColourDecks;
			_fourColoursInfoMessage = fourColoursInfoMessage;
            _unlockCardDeckCB = unlockCardDeckCB;
			// With no message passed in, the standard lock message text is used, which
			// FourColsInfoCB requires to be non-empty.
			if (_fourColoursInfoMessage == null) _fourColoursInfoMessage = Languages.LS("Decks_Lock4ColsMessageStd")?.Text;
			_backTexsMobile = new Texture[C_NUM_CARD_BACKS_MOBILE];
            _texEffects = new TexEffects(_program);
		}

		/// <summary>
		/// True only when the main window's screens are on and the decks screen is current.
		/// </summary>
		bool InDecksScreen()
		{
			if (_mwin != null && _mwin.GetScreens().AreOn() && _mwin.GetCurrentScreen() == DecksScreenId) return true;
			return false;
		}

		bool InOptionsScreen()
		{
            // True only on the options screen with the decks sub-screen active; GetOptionsCC is
            // checked for null before use.
            if (_mwin != null && _mwin.GetScreens().AreOn() && _mwin.GetCurrentScreen() == ModulesScreens.OptionsScreenId && _modulesScreens != null
                && _modulesScreens.GetOptionsCC(false) != null && _modulesScreens.GetOptionsCC(false).GetCurrentSubScreenId() == DecksOptionsSubScreenId) return true;
			return false;
		}

        bool InDecksOrOptionsScreen()
        {
			if (InDecksScreen()) return true;
			if (InOptionsScreen()) return true;
            return false;
        }

		/// <summary>
		/// Logs a setup error when the callback was never given and a plain error when it returns
		/// null; every caller then stops early.
		/// </summary>
		CardsCore.Cards GetCards() {     // Always get as late as possible as may not yet exist at time of init.
			if (_getCardsCB == null) { ErrorNotSetup(); return null; }
			var cards = _getCardsCB();
			if (cards == null) { Error("No cards."); return null; }
			return cards;
		}

		Decks GetDecks() {     // Always get as late as possible as may not yet exist at time of init.
			if (_getDecksCB == null) { ErrorNotSetup(); return null; }
			var decks = _getDecksCB();
			if (decks == null) { Error("No decks."); return null; }
			return decks;
		}

		LoadCards GetLoadCards() {     // Always get as late as possible as may not yet exist at time of init.
			if (_getLoadCardsCB == null) { ErrorNotSetup(); return null; }
			var loadCards = _getLoadCardsCB();
			if (loadCards == null) { Error("No loadCards."); return null; }
			return loadCards;
		}

		Resolution GetResolution() {     // Always get as late as possible as may not yet exist at time of init.
			if (_modules == null) { ErrorNotSetup(); return null; }
			var resolution = _modules.Resolution;
			if (resolution == null) { Error("No Resolution."); return null; }
			return resolution;
		}

		/// <summary>
		/// Fails with an error outside both screens; on mobile it loads the back textures, and in
		/// either screen it loads the lock-picture resources.
		/// </summary>
		public bool CreateGraphics()
		{
			if (!InDecksOrOptionsScreen()) { Error("Not in decks."); return false; }
			if (Platform.IsMobile() && InDecksOrOptionsScreen()) LoadDeckGraphics();
			if (InDecksOrOptionsScreen()) _texEffects.LoadResourcesIfNeeded();
			return true;
		}

		/// <summary>
		/// Arms the multi-tick reload in TickCB; a second call before it finishes replaces the
		/// pending callback.
		/// </summary>
		void NeedToLoadDeckGraphics(AfterGraphicsLoadedDelegate afterDeckLoadGraphicsDoneCB)
		{
			_afterGraphicsLoadedCB = afterDeckLoadGraphicsDoneCB;
            _needToLoadGraphics = 1;
            _needToLoadGraphicsGotRender = false;
		}

		/// <summary>
		/// The loop sets CurBackMobile to each index because GetCardBackFilenameMobile reads the
		/// current option. It then puts back the user's choice; for example, with back 5 chosen,
		/// the loop visits 0 to 11 and 5 is restored afterwards.
		/// </summary>
		public bool LoadDeckGraphics()
		{
			var cards = GetCards(); if (cards == null) return false;
			var decks = GetDecks(); if (decks == null) return false;
			var loadCards = GetLoadCards(); if (loadCards == null) return false;

			if (Platform.IsMobile())
			{
				var userCardBack = decks.Options.CurBackMobile;

				for (short i = 0; i < C_NUM_CARD_BACKS_MOBILE; i++)
				{
					decks.Options.CurBackMobile = i;
					_backTexsMobile[i] = new Texture(_program);
					if (!_backTexsMobile[i].Load(decks.GetCardBackFilenameMobile(), true)) _backTexsMobile[i] = null;
				}

				decks.Options.CurBackMobile = userCardBack;
			}
			return true;
		}

        /// <summary>
        /// Called with the photo the user took. The current built-in back is loaded and its alpha
        /// is copied onto the photo, giving the photo that back's outline. The result is saved as
        /// SelectedCardBack.tga in the app data folder. Only after a successful save is the custom
        /// flag set and the back reloaded; any failed step returns without changing options.
        /// </summary>
        public void CustomCardBackDataLoadedMobile(Tga tga)
        {
            var cards = GetCards(); if (cards == null) return;
            var decks = GetDecks(); if (decks == null) return;
            if (tga == null) { ErrorBadParameters(); return; }

            Tga defTga = new Tga();
            Texture cardBackTex = new Texture(_program);
            if (!cardBackTex.Load(decks.GetCardBackFilenameMobile(), true)) return;
            if (!defTga.CreateFromTexture(cardBackTex)) return;
            tga.CopyAlphaFromOtherTga(defTga);

            if (!tga.SaveToFile(_program.GetAppDataFolderWithFileAppended("SelectedCardBack.tga", false))) return;
            decks.Options.UsingCustomCardBackMobile = true;
            cards.LoadCardBack();
        }

		/// <summary>
		/// Drops every back texture reference and unloads the lock-picture resources.
		/// </summary>
		public void DestroyGraphics()
        {
			for (int i = 0; i < C_NUM_CARD_BACKS_MOBILE; i++)
            {
				_backTexsMobile[i] = null;
            }
            _texEffects.UnloadResources();
		}

		public override void StartingCB(object extraData)
		{
			var cards = GetCards(); if (cards == null) return;
			var decks = GetDecks(); if (decks == null) return;
			if (GetResolution() == null) return;

			// The screen window is taken from the four-colour choice button, so that button must
			// exist here.
			_mainWinWindow = _mainWinFourColsLockChoice.GetWindow();
			_mainWinFourColsLockChoice.ChoiceSetStringsLanguageToken(2, "Common_OffOnList");
			// The choice writes straight into the deck options when the selection changes; it
			// starts from the stored LockFourCols value.
			_mainWinFourColsLockChoice.ChoiceSetSelAndUpdateCallback(decks.Options.LockFourCols, (Button x) => { decks.Options.LockFourCols = x.ChoiceGetSelBool(); });
			if (!_useFourColourDecks) { _mainWinFourColsLockChoice.Hide(); _mainWinFourColsLockInfoButton.Hide(); _mainWinFourColsLockTextText.Hide(); }

			if (_mainWinFourColsLockTextText != null)
			{
				if (_canLockFourColourDecks) _mainWinFourColsLockTextText.SetText(Languages.LS("Decks_Lock4ColsText"));
				else _mainWinFourColsLockTextText.SetText(Languages.LS("Decks_Use4ColsText"));
			}

			// Set only while null, so a later StartingCB keeps the deck name captured first.
			if (Platform.IsMobile() && _saveCurDeckShortNameMobile == null) _saveCurDeckShortNameMobile = decks.Options.CurDeckShortNameMobile;
			if (_mainWinWindow != null)
			{
				// The window's extra button is reused as the Unlock button; ShowOrHideUnlockButton
				// decides its visibility.
				_mainWinWindow.SetExtraTexButToDefault();
				_mainWinWindow.SetExtraButtonText("Unlock");
			}

			if (Platform.IsMobile())
			{
				CreateGraphics();
				SetupPanel();

				// Back buttons form a chain from _mainWinCard1Button; the i-th button in the chain
				// gets texture i, which may be null.
				var backButton = _mainWinCard1Button;
                for (int i = 0; i < C_NUM_CARD_BACKS_MOBILE; i++)
                {
                    if (backButton != null)
                    {
                        backButton.SetBackTexButToNone();
                        backButton.PictureAttachTextureToButton(_backTexsMobile[i], 0);
                        backButton = backButton.GetNextButton();
                    }
                }

                // Background textures are removed from the deck text buttons because RenderCB
                // draws cards inside their areas.
                var deckButton = _mainWinDeckCard1Text;
                for (int i = 0; i < C_NUM_DECK_CARDS_MOBILE; i++)
                {
                    if (deckButton != null)
                    {
                        deckButton.SetBackTexButToNone();
                        deckButton = deckButton.GetNextButton();
                    }
                }

				UpdateCB();
                ShowOrHideUnlockButton();
			}

            if (Platform.IsMobile())
            {
                ArrangeButtons();
            }

			_mainWinDeckPanel?.PanelAutoCaptureActiveFrame(true, true);
		}

		/// <summary>
		/// Only on phones in portrait: the window goes full screen and buttons Card1 through Card12
		/// get a height of 50 scaled by the narrow-screen ratio. Their vertical centres stay the
		/// same.
		/// </summary>
		void ArrangeButtons()
		{
			if (!Platform.IsMobile()) return;
			if (!Platform.IsPhone()) return;
            if (!_program.IsOrientationPortraitOrPortraitUpsideDown()) return;

			var win = _mainWinCard1Button._window;
            if (win == null) { ErrorInternalError(); return; }

			win.MakeFullScreen();
			_mainWinFourColsLockChoice?.SetDefaultHeight();
			_mainWinFourColsLockInfoButton?.SetDefaultHeight();
			_mainWinCardCustomButton?.SetDefaultHeightPreseveY2();

			// The loop stops at the button after Card12, so Card12 itself is included.
			for (var b = _mainWinCard1Button; b != _mainWinCard12Button.GetNextButton(); b = b.GetNextButton())
				b.SetHeightPreseveYCenter(50f * _program._window._yNarrowscreenRatioForGUI);
		}

		/// <summary>
		/// Desktop-only; on mobile it logs an error and returns false.
		/// </summary>
		public bool RestoreGameState()
		{
			if (Platform.IsMobile()) { Error("Should not be called."); return false; }
			return true;
		}

		/// <summary>
		/// Each tick polls the photo request, throbs the Unlock button, ticks any get-file window
		/// and advances the reload stages.
		/// </summary>
		public override void TickCB()
        {
            if (_gettingCardBackPhotoMobile)
            {
                if(_modulesScreens != null && _modulesScreens.GetSetsCC(false) != null && _modulesScreens.GetSetsCC(false).TickGettingPhoto_Mobile()) _gettingCardBackPhotoMobile = false;
            }

			TickUnlockButton();

            if(_getfileWin != null) _getfileWin.Tick();

			// Trace from stage 1: tick one shows the popup and moves to 2. RenderCB draws the
			// popup and sets the flag to true, so tick two moves to 3. Tick three loads and moves
			// to 4, and tick four finishes. The load therefore always follows at least one frame
			// showing the popup.
			if (_needToLoadGraphics > 0)
			{
				if (_needToLoadGraphics == 1)
				{
					// The popup is opened only if none is on; either way the stage advances.
					if (!_mwin.PopupIsOn()) { _needToLoadGraphicsTurnedOnPopup = true; _mwin.PopupNotice(null, "Please wait..."); }
					_needToLoadGraphics++;
                    // Reset here so a render seen before this tick cannot count.
                    _needToLoadGraphicsGotRender = false;
				}
				else if (_needToLoadGraphics == 2)
				{
					if (_needToLoadGraphicsGotRender != null && _needToLoadGraphicsGotRender.HasValue && _needToLoadGraphicsGotRender.Value == true) _needToLoadGraphics++;
				}
				else if (_needToLoadGraphics == 3)
				{
					LoadDeckGraphics();
					_needToLoadGraphics++;
                    _needToLoadGraphicsGotRender = null;
				}
				else
				{
					// Resets all state before running the callback, so the callback can start a
					// new reload.
					_needToLoadGraphics = 0;
                    _needToLoadGraphicsGotRender = null;
					if (_needToLoadGraphicsTurnedOnPopup) { _mwin.PopupTurnOff(); _needToLoadGraphicsTurnedOnPopup = false; }
					if (_afterGraphicsLoadedCB != null) { _afterGraphicsLoadedCB(); _afterGraphicsLoadedCB = null; }
				}
			}
		}

		/// <summary>
		/// Matches the pressed button by identity against each known control; returns true when
		/// handled, and false when it matches nothing or the cards or decks are unavailable.
		/// </summary>
		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			var cards = GetCards(); if (cards == null) return false;
			var decks = GetDecks(); if (decks == null) return false;
			if (b == _mainWinFourColsLockChoice) { FourColorsCB(); return true; }
			if (b == _mainWinFourColsLockInfoButton) { FourColsInfoCB(); return true; }
			if (b == _mainWinSetChoice) { SetCB(); return true; }
			if (b == _mainWinDeckPanel) { DeckCB(); return true; }
			if (b == _mainWinNewButton) { NewCB(); return true; }
			if (b == _mainWinEditButton) { EditCB(); return true; }
			if (b == _mainWinPrintButton) { PrintCB(); return true; }
			if (b == _mainWinUploadButton) { UploadCB(); return true; }
			if (b == _mainWinTexQualChoice) { TexQualCB(); return true; }
			if (b == _mainWinTexQualInfoButton) { TexQualInfoCB(); return true; }
			// Deck set 0 asks for the extra-decks feature; any other set asks for the extra-backs
			// feature.
			if (b == _mainWinMoreButton) { if (decks.Options.DeckControlMenuCurrentSet == 0) cards.CallGetFullVersionCB((uint)cards.EXTRA_DECKS_FEATURE_ID); else cards.CallGetFullVersionCB((uint)cards.EXTRA_BACKS_FEATURE_ID); return true; }

			var cardButton = _mainWinCard1Button;
			if (Platform.IsMobile())
			{
				// The position in the back button chain becomes the back number passed to CardCB.
				for (int i = 0; i < C_NUM_CARD_BACKS_MOBILE; i++) { if (cardButton != null) { if (b == cardButton) { CardCB(ci, i); return true; } cardButton = cardButton.GetNextButton(); } }
				if (b == _mainWinCardCustomButton) { CardCustomBackCB(); return true; }
			}
			else
			{
				// On desktop up to 32 chained buttons are matched, but CardCB changes nothing off
				// mobile.
				for (int i = 0; i < 32; i++) { if (cardButton != null) { if (b == cardButton) { CardCB(ci, i); return true; } cardButton = cardButton.GetNextButton(); } }
			}

			if (_mainWinWindow != null && b == _mainWinWindow.GetHideButton()) { DoneCB(true, true, out _); return true; }
			// When UnlockDeck returns false after a setup failure, the press is reported as
			// unhandled.
			if (_mainWinWindow != null && b == GetUnlockButton()) { if (UnlockDeck()) return true; }

			return false;
		}

		/// <summary>
		/// Fills the deck list from the tablet or phone deck names. Choosing an item stores its
		/// position as the current deck number; the item renderer overlays locks.
		/// </summary>
		public void SetupPanel()
		{
			var cards = GetCards(); if (cards == null) return;
			var decks = GetDecks(); if (decks == null) return;

            if (Platform.IsMobile())
			{
				if (Platform.IsTablet())
				{
					string[] itemStrings = new string[cards.NumTabletDecks];
					for (int i = 0; i < cards.NumTabletDecks; i++) itemStrings[i] = cards.DecksGetDeckNameTablet(i);
					_mainWinDeckPanel.PanelSetStrings(cards.NumTabletDecks, -1, itemStrings);
				}
				else
				{
					string[] itemStrings = new string[cards.NumPhoneDecks];
					for (int i = 0; i < cards.NumPhoneDecks; i++) itemStrings[i] = cards.DecksGetDeckNameHandheld(i);
					_mainWinDeckPanel.PanelSetStrings(cards.NumPhoneDecks, -1, itemStrings);
				}
				_mainWinDeckPanel.PanelSetPosAndUpdateCallback(decks.GetCurrentOptionsDeckNumMobile(), (Button x) => { decks.SetCurrentOptionsDeckNumMobile((short)x.PanelGetPos()); });
			}

			_mainWinDeckPanel.SetTextAlign(Font.TextAlign.Left);
			_mainWinDeckPanel.PanelSetPanelItemRenderCB(DeckPanelItemRenderCB);
			_mainWinDeckPanel.PanelCenterToPosIfPossible();
		}

		public void UpdateCB()
		{
			if (Platform.IsMobile()) return;
			var cards = GetCards(); if (cards == null) return;
			var decks = GetDecks(); if (decks == null) return;
		}

		/// <summary>
		/// Only the PostMWin stage is handled. The reload render flag is set first, before any
		/// early return, so the reload can move on even while a get-file window is on.
		/// </summary>
		public override void RenderCB(RenderStage renderStage)
        {
			if (renderStage != RenderStage.PostMWin) return;
			if (_needToLoadGraphicsGotRender != null && _needToLoadGraphicsGotRender.HasValue && _needToLoadGraphicsGotRender.Value == false) _needToLoadGraphicsGotRender = true;
			if (_getfileWin != null && _getfileWin.IsOn()) return;
			if (_modulesScreens != null && _modulesScreens.GetSetsCC(false).IsGetFileOn()) return;
            var cards = GetCards(); if (cards == null) return;
			var decks = GetDecks(); if (decks == null) return;
			var loadCards = GetLoadCards(); if (loadCards == null) return;
 
			if (Platform.IsMobile())
			{
				if (_mainWinDeckCard1Text == null) return;

				cards.PrepareToRender();
				// The face-up setting is saved and every card is forced face up; both are restored
				// after the loop.
				sbyte faceSetting = cards.RenderGetAllCardsFaceUpOrDownSetting();
                cards.RenderAllCardsFaceUp();
				bool did2D = _program._graphics.PrepareFor2DWithOrientationIfNeeded();

				// Index i pairs with the i-th deck text button: five cards per suit in the order
				// Clubs, Diamonds, Hearts, Spades, each as Ace, Five, Jack, Queen, King.
				int[] suit = new int[C_NUM_DECK_CARDS_MOBILE] { (int)Suit.Clubs, (int)Suit.Clubs, (int)Suit.Clubs, (int)Suit.Clubs, (int)Suit.Clubs, (int)Suit.Diamonds, (int)Suit.Diamonds, (int)Suit.Diamonds, (int)Suit.Diamonds, (int)Suit.Diamonds, (int)Suit.Hearts, (int)Suit.Hearts,
						(int)Suit.Hearts, (int)Suit.Hearts, (int)Suit.Hearts, (int)Suit.Spades, (int)Suit.Spades, (int)Suit.Spades, (int)Suit.Spades, (int)Suit.Spades };
				int[] rank = new int[C_NUM_DECK_CARDS_MOBILE] { (int)Rank.AceLow, (int)Rank.Five, (int)Rank.Jack, (int)Rank.Queen, (int)Rank.King, (int)Rank.AceLow, (int)Rank.Five, (int)Rank.Jack, (int)Rank.Queen, (int)Rank.King, (int)Rank.AceLow, (int)Rank.Five, (int)Rank.Jack, (int)Rank.Queen, (int)Rank.King, (int)Rank.AceLow, (int)Rank.Five, (int)Rank.Jack, (int)Rank.Queen, (int)Rank.King };

				var deckButton = _mainWinDeckCard1Text;
                for (int i = 0; i < C_NUM_DECK_CARDS_MOBILE; i++)
                {
                    if (deckButton != null)
                    {
                        Card card = new Card();
						bool isFaceUp = true;
						// Only index 19, the King of Spades, is drawn face down so the chosen back
						// shows.
						if (i >= 19) isFaceUp = false;
                        card.Init(cards, isFaceUp, (Suit)suit[i], (Rank)rank[i],
							0, 0, 0, 0);
						
						Vector3 pos = new Vector3(0, 0, 0);
						Vector3 scale = new Vector3(1, 1, 1);
						var area = deckButton.GetActualAreaReference();
						// Maps the button centre from virtual pixels to -1..1, with Y flipped; for
						// example, an XCenter of 250 with a width of 1000 gives 250/1000*2-1 =
						// -0.5, and a YCenter of 250 with a height of 1000 gives 0.5.
						pos.X = area.XCenter / _mwin._window.VirtualSize.W * 2 - 1;
						pos.Y = -(area.YCenter / _mwin._window.VirtualSize.H * 2 - 1);
						// Example: with an area width of 100, a CardWidth of 0.5 and a virtual
						// width of 1000, the scale is 100/0.5/1000 = 0.2.
						scale.X = area.W / loadCards.CardWidth / _mwin._window.VirtualSize.W;
						scale.Y = area.H / loadCards.CardHeight / _mwin._window.VirtualSize.H;

						card.SetPosRotAndScale(pos, null, scale);

                        cards.RenderCard(null, -1, card);

						deckButton = deckButton.GetNextButton();
                    }
                }

				cards.RenderSetAllCardsFaceUpOrDownSetting(faceSetting);
				cards.RestoreAfterRendering();
				if (did2D) _program._graphics.RestoreAfter2D();
			}
		}

		/// <summary>
		/// Draws nothing for available decks; for a locked deck it draws the lock picture at the
		/// item's right edge, centred vertically and sized from a layout ratio of 30 with a height
		/// of area.H - 5.
		/// </summary>
		void DeckPanelItemRenderCB(Button button, in Dimension area, Textures.State state, int itemNum)
		{
            if (GetCards() == null) return;

            if (IsDeckAvailable((short)itemNum)) return;
			var sz = _program.GetSizeForLayoutRatio(30, null, null, area.H - 5);
			var destA = new Dimension(area.X + area.W - sz.W, area.YCenter - sz.H / 2, sz.W, sz.H);
 			_texEffects.RenderLockedPicture(destA, 0.4f);
		}

		/// <summary>
		/// Defaults to the current deck. It treats a missing cards or decks object, or missing deck
		/// info, as available; only an info entry with Available false gives false.
		/// </summary>
		bool IsDeckAvailable(short? deckNum = null)
        {
			var cards = GetCards(); if (cards == null) return true;
			var decks = GetDecks(); if (decks == null) return true;
			short useDeckNum;
			if(deckNum != null && deckNum.HasValue) useDeckNum = deckNum.Value;
			else useDeckNum = GetCurrentDeckOptionsNum();
			MobileDeckInfo? deckInfo = cards.CardsDecksGetMobileDeckInfo(useDeckNum);
			if (deckInfo != null && !deckInfo.Value.Available) return false;
			return true;
		}

		short GetCurrentDeckOptionsNum()
		{
            var decks = GetDecks();
			if (decks == null) return 0;
			return decks.GetCurrentOptionsDeckNumMobile();
		}

		public void SetCB() { UpdateCB(); }

        /// <summary>
        /// A texture quality change reloads through the tick stages with no follow-up callback.
        /// </summary>
        public void TexQualCB() { if (GetCards() == null) return; NeedToLoadDeckGraphics(null); }
        public void TexQualInfoCB() { _mwin.PopupMessage(Languages.LS("Decks_TexQualText"), Languages.LS("Decks_TexQualMessage")); }

		/// <summary>
		/// Runs after a deck choice. On mobile it reloads all faces and updates the Unlock button
		/// at once, then schedules a graphics reload that updates again when done.
		/// </summary>
		public void DeckCB()
		{
			var cards = GetCards(); if (cards == null) return;
            var decks = GetDecks(); if (decks == null) return;
			var loadCards = GetLoadCards(); if (loadCards == null) return;
			_mwin.PopupNoticeShowItAndRemoveIt(null, Languages.LS("Decks_PleaseWait")?.Text);
			if (Platform.IsMobile())
			{
				loadCards.LoadAllCardFacesMobile(decks);		// We won't confirm that it does load. If not then will show as empty spaces.
				ShowOrHideUnlockButton();
			}
            NeedToLoadDeckGraphics(delegate() { UpdateCB();  ShowOrHideUnlockButton(); });
		}

		void ShowOrHideUnlockButton()
		{
			// Shows the extra button exactly when the current deck is locked.
			_mainWinWindow?.ShowExtraButton(!IsDeckAvailable());		// In case not using really the extra button for this (as we are on mobile, never mind).
		}

		Button GetUnlockButton()
		{
			return _mainWinWindow?.GetExtraButton();		// In case not using really the extra button for this (as we are on mobile, never mind).
		}

		void TickUnlockButton()
		{
			var button = GetUnlockButton(); if (button == null) return;
			if (!button.IsShown()) return;
			// Created on the first tick where the button is shown, then reused.
			if (_extraButtonThrobVar == null) _extraButtonThrobVar = new ThrobVar(_program, true);
			button.SetTransparency(_extraButtonThrobVar.Tick());
		}

		/// <summary>
		/// Reply to the locked-deck popup from DoneCB; any result other than Cancel tries the
		/// unlock.
		/// </summary>
		void AfterDeckLockedPopupCB(MWin.PopupResult result)
		{
            if (result == MWin.PopupResult.Cancel) return;
			UnlockDeck();
		}

		/// <summary>
		/// For a locked current deck, passes its short name and set to the unlock callback and then
		/// refreshes the button; an already available deck logs an internal error. It returns false
		/// only on setup failures.
		/// </summary>
		bool UnlockDeck()
		{
			var cards = GetCards(); if (cards == null) return false;
			var decks = GetDecks(); if (decks == null) return false;
			if (_unlockCardDeckCB == null) { ErrorNotSetup(); return false; }
			var deckInfo = cards.CardsDecksGetMobileDeckInfo(decks.GetCurrentOptionsDeckNumMobile());
			if (!deckInfo.Available)
			{
				_unlockCardDeckCB(deckInfo.ShortName, deckInfo.Set);
                ShowOrHideUnlockButton();
			}
			else ErrorInternalError();
            return true;
		}

		public void DeleteUserDeckCB(MWin.PopupResult popupResult)
		{
		}

		/// <summary>
		/// On mobile a four-colour change is handled like a deck change, reloading faces and
		/// graphics.
		/// </summary>
		public void FourColorsCB()
		{
			if (Platform.IsMobile()) DeckCB();
		}

		public void FourColsInfoCB()
		{
			// Phones get text at 0.8 scale for this popup only.
			if (_fourColoursInfoMessage.IsEmpty()) { ErrorNotSetup(); return; }
			if (Platform.IsPhone()) _mwin.PopupSetTextScaleMultiplierForNextPopup(0.8f);
			_mwin.PopupMessage(Languages.LS("Decks_Lock4ColsText")?.Text, _fourColoursInfoMessage);
		}

		public void NewCB()
		{
            if (Platform.IsMobile() || !Platform.CanOpenFoldersInSystem()) { Error("Should not be called."); return; }
        }

		public void EditCB()
		{
            if (Platform.IsMobile()) { Error("Should not be called."); return; }
        }

		/// <summary>
		/// On mobile it selects built-in back num, clears the custom-back flag and reloads the back
		/// and its shadow.
		/// </summary>
		public void CardCB(Button.CallbackInfo ci, int num)
		{
			var cards = GetCards(); if (cards == null) return;
			var decks = GetDecks(); if (decks == null) return;
			if (GetResolution() == null) return;
			if (Platform.IsMobile())
			{
				decks.Options.CurBackMobile = (short)num;
				decks.Options.UsingCustomCardBackMobile = false;
				cards.LoadCardBack();
                cards.LoadCardShadow();
            }
        }

        public void CardCustomBackCB()
        {
			if (!Platform.IsMobile()) { Error("Should not be called."); return; }
            var decks = GetDecks(); if (decks == null) return;
            // When a custom back is in use, the built-in back at the current index is selected
            // again first.
            if (decks.Options.UsingCustomCardBackMobile) CardCB(null, decks.Options.CurBackMobile);
            if (_modulesScreens == null) { ErrorInternalError(); return; }
			// The flag is set only when the photo request actually started.
			if (_modulesScreens.GetSetsCC(false).StartGettingPhoto(CustomCardBackDataLoadedMobile) == false) return;
			_gettingCardBackPhotoMobile = true;
        }

		public void CardEditCB(Button.CallbackInfo ci, int num)
		{
			if (Platform.IsMobile()) { Error("Should not be called."); return; }
			var decks = GetDecks(); if (decks == null) return;
		}

		public void PrintCB()
		{
            if (Platform.IsMobile()) { Error("Should not be called."); return; }
        }

		public void UploadCB()
        {
            if (Platform.IsMobile()) { Error("Should not be called."); return; }
        }

		/// <summary>
		/// A non-full finish; the out value tells the options menu whether the back press may
		/// leave.
		/// </summary>
		public void OptionsMenuClosingCB(bool fromBackButtonPress, out bool canLeaveScreenFromBackButtonPress)
        {
            DoneCB(false, fromBackButtonPress, out canLeaveScreenFromBackButtonPress);
        }

		/// <summary>
		/// The out value starts true. A locked current deck reached by the back button asks to
		/// unlock and blocks leaving. A locked deck reached any other way is put back to the deck
		/// captured at start, or to deck 0 when that deck is locked or gone. The deck is then
		/// checked and the graphics are freed.
		/// </summary>
		public void DoneCB(bool full, bool fromBackButtonPress, out bool canLeaveScreenFromBackButtonPress)
		{
			canLeaveScreenFromBackButtonPress = true;
			var decks = GetDecks(); if (decks == null) return;
			Resolution resolution = GetResolution(); if (resolution == null) return;
			var cards = GetCards();
			if (!IsDeckAvailable())
			{
				if (fromBackButtonPress)			// If a full exit then skip as already confirmed in popup. Not if back button as will be unloading stuff already and doing stuff like using locked card back etc.
				{
					_mwin.PopupChangeButtonTextsForNextPopup(Languages.LS("Decks_Unlock")?.Text, Languages.LS("Popup_Cancel")?.Text);
					_mwin.PopupOkCancel(null, Languages.LS("Decks_DeckLocked")?.Text, AfterDeckLockedPopupCB);
                    canLeaveScreenFromBackButtonPress = false;
					return;
				}
				if(_saveCurDeckShortNameMobile != null && !_saveCurDeckShortNameMobile.Is(decks.Options.CurDeckShortNameMobile))
				{
					var oldPos = decks.GetCurrentDeckNumFromShortNameMobile(_saveCurDeckShortNameMobile);
					if (oldPos != null)
					{
						short? newPos = null;
						// Example: if the saved deck is at position 3 and still available,
						// position 3 is restored; otherwise position 0.
						if (cards != null && cards.CardsDecksGetMobileDeckInfo(oldPos.Value).Available) newPos = oldPos;
						if (newPos == null) newPos = 0;
						decks.SetCurrentOptionsDeckNumMobile(newPos.Value);
						GetLoadCards()?.LoadAllCardFacesMobile(decks);		// We won't confirm that it does load. If not then will show as empty spaces, but should be fine.
					}
				}
			}
			decks.EnsureUsingCorrectDeck();
			decks.CheckIfDeckChanged(0, true, resolution.Settings.CardTexQuality, _mwin);
			DestroyGraphics();
			_getfileWin = null;
			// A full finish is only expected from the options screen, where it hands over to the
			// options controller; elsewhere it logs an internal error.
			if (full && InOptionsScreen()) { _modulesScreens.GetOptionsCC(false).CallDoneCB(); return; }
			if (full) ErrorInternalError();
        }

		/// <summary>
		/// Not from the back button, so a locked choice is put back silently instead of prompting.
		/// </summary>
		public void Exit() { DoneCB(false, false, out _); }

        /// <summary>
        /// Run once by TickCB after a reload finishes, then cleared.
        /// </summary>
        delegate void AfterGraphicsLoadedDelegate();
		public delegate void UnlockCardDeckDelegate(string deckName, DeckSet deckSet);
    }
}

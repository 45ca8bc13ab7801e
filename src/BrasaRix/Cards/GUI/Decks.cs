/*
 * Tracks the card deck and card back chosen on mobile and turns that choice into texture
 * filenames. The choice lives in DecksOptions as a deck short name rather than an index, so each
 * lookup maps it back to the deck list held by Cards. When the name no longer matches, the lookup
 * falls back to the default deck. GetCardDecksFilenameMobile also records which deck variant it
 * picked. EnsureUsingCorrectDeck compares that record before and after the call to decide whether
 * LoadCards must reload the card faces. The constructor registers this instance with LoadCards so
 * its texture callbacks can reach these options.
 */
using Engine;
using Engine.GUI;
using BrasaRix;
using BrasaRix.Cards.GUI;
using BrasaRix.Modules;
using BrasaRix.Modules.GUI;
using CardsCore;
namespace BrasaRix.Cards.GUI
{
	public class Decks
	{
		[System.Reflection.ObfuscationAttribute(ApplyToMembers = false)]
		public class DecksOptions {
			private CardsCore.Cards _cards;

			[System.Reflection.ObfuscationAttribute]
			public string CurDeckShortNameMobile;

			[System.Reflection.ObfuscationAttribute]
			public short CurBackMobile;

			//v2.30
			[System.Reflection.ObfuscationAttribute]
			public bool UsingCustomCardBackMobile;


			//v4.12
			[System.Reflection.ObfuscationAttribute]
			public string LastLoadedDeckNameMobile; //Has the four colours setting baked into the filename.

			//v4.12
			[System.Reflection.ObfuscationAttribute]
			public bool LockFourCols;

			//v1.10(ASE)
			[System.Reflection.ObfuscationAttribute]
			public sbyte DeckControlMenuCurrentSet;

			//v4.13
			[System.Reflection.ObfuscationAttribute]
			public string DeckControImageSearchPath;

			public DecksOptions() {
				OnConstruction(null, false);
			}

			public DecksOptions(CardsCore.Cards cards, bool updateCardsExtraLocations) {
				OnConstruction(cards, updateCardsExtraLocations);
			}

			/// <summary>
			/// Both normal constructors come here, so a fresh options object starts on the default
			/// deck with no record of a loaded deck.
			/// </summary>
			private void OnConstruction(CardsCore.Cards cards, bool updateCardsExtraLocations) {
				_cards = cards;

				CurDeckShortNameMobile = DEFAULT_DECK_SHORT_NAME_MOBILE;
				LastLoadedDeckNameMobile = null;
			}

			/// <summary>
			/// With a null source the constructor returns early, leaving every field at its type
			/// default, so CurDeckShortNameMobile is null rather than the default deck name.
			/// </summary>
			public DecksOptions(in DecksOptions o, bool updateCardsExtraLocations)
			{
				if (o == null) {
					return;
				}
				CopyFrom(o, updateCardsExtraLocations);
			}

			public void CopyFrom(in DecksOptions o, bool updateCardsExtraLocations) {
				Utilities.DuckCopyShallowSlow<DecksOptions>(this, o);
			}
		} //class DecksOptions

		public delegate bool UseFourColoursDelegate();

		public const int NUM_CARD_BACKS_DESKTOP = 32;
		public const int NUM_STANDARD_CARD_BACKS_DESKTOP_FULL = 22;
		public const int NUM_STANDARD_CARD_BACKS_DESKTOP_FREE = 3;
        public const int NUM_USER_CARD_BACKS_DESKTOP = 10;

		/// <summary>
		/// Fallback deck used whenever the stored name cannot be resolved; both the lookup here and
		/// the face loading in LoadCards retry with it.
		/// </summary>
		public const string DEFAULT_DECK_SHORT_NAME_MOBILE = "Belgian";

		private Engine.Program _program;
		private BrasaRix.Modules.Modules _modules;
		private CardsCore.Cards _cards;
		private LoadCards _loadCards;

		public DecksOptions Options;
		private UseFourColoursDelegate _useFourColoursCB;

		public Decks(Engine.Program program, BrasaRix.Modules.Modules modules, CardsCore.Cards cards, LoadCards loadCards,
		             UseFourColoursDelegate useFourColoursCB) {
			_program = program; Log.Assert(_program != null);
			_modules = modules; Log.Assert(_modules != null);
			_cards = cards; Log.Assert(_cards != null);
			_loadCards = loadCards; Log.Assert(_loadCards != null);

			_useFourColoursCB = useFourColoursCB;

			Options = new DecksOptions(cards, true);

			_loadCards.SetDecksClass(this);
		}

		public static DecksOptions GetDefaultOptions(CardsCore.Cards cards) {
			return new DecksOptions(cards, true);
		}

        //Mobile
        public short? GetCurrentDeckNumFromShortNameMobile(string shortName) {
			// An empty name is rejected before searching, logged as a bad parameter and reported
			// as null.
			if (shortName.IsEmpty()) {
				Log.ErrorBadParameters();
				return null;
			}

			// Linear search that returns the first deck whose short name matches; no match logs an
			// error and yields null.
			for (short deckNum=0; deckNum<_cards.GetNumberOfDecksMobile(); deckNum++) {
                ref CardsCore.Cards.MobileDeckInfo deckInfo = ref _cards.CardsDecksGetMobileDeckInfo(deckNum);
				if (shortName.Is(deckInfo.ShortName)) {
					return deckNum;
				}
			}

			Log.Error("Mobile deck '" + shortName + "' not found.");
			return null;
		}

		//Mobile
		public short GetCurrentOptionsDeckNumMobile() {
			// If the stored name is unknown, the option is rewritten to the default deck so later
			// calls resolve directly; if even that fails, index 0 is returned, so callers always
			// receive a number.
			short? deckNum = GetCurrentDeckNumFromShortNameMobile(Options.CurDeckShortNameMobile);

			if (!deckNum.HasValue) {
				Options.CurDeckShortNameMobile = DEFAULT_DECK_SHORT_NAME_MOBILE;

				deckNum=GetCurrentDeckNumFromShortNameMobile(Options.CurDeckShortNameMobile);
				if (!deckNum.HasValue) {
					Log.Error("Could not get default mobile deck 'Belgian'.");
					return 0;
				}
			}

			return deckNum.Value;
		}

		//Mobile
		public void SetCurrentOptionsDeckNumMobile(int deckNum) {
			// Out-of-range indices are logged and leave the option unchanged; a valid index is
			// stored as that deck's short name.
			if (deckNum < 0 || deckNum >= _cards.GetNumberOfDecksMobile()) {
				Log.ErrorBadParameters();
				return;
			}

			ref CardsCore.Cards.MobileDeckInfo deckInfo = ref _cards.CardsDecksGetMobileDeckInfo(deckNum);
			Options.CurDeckShortNameMobile = deckInfo.ShortName;
		}

		public string GetCardDecksFilenameMobile() {
			if (!Engine.Platform.IsMobile()) {
				Log.Error("Should not be called.");
				return null;
			}

			bool forFourColours;

			// Four colours are used only when LockFourCols is set; then the callback decides, and
			// with no callback four colours are assumed.
			if( (Options.LockFourCols == false) ) {
                forFourColours = false;
            } else {
				if (_useFourColoursCB != null) {
					forFourColours = _useFourColoursCB();
				} else {
					forFourColours = true;
				}
			}

			int deckNum = GetCurrentOptionsDeckNumMobile();

			// Example: on a phone with LockFourCols false and deck "Belgian", this returns
			// "Content/Cards/Phone/Decks/Belgian_2Cols.png" and records "Belgian_2" as the last
			// loaded deck.
			if (deckNum >= 0 && deckNum < _cards.GetNumberOfDecksMobile()) {
                ref CardsCore.Cards.MobileDeckInfo deckInfoMobile = ref _cards.CardsDecksGetMobileDeckInfo(deckNum);
				if (deckInfoMobile.ShortName.HasContent()) {
					if (forFourColours) {
						Options.LastLoadedDeckNameMobile = CalcLastLoadedDeckNameMobile(true);
						return LoadCards.GetTexturesPathMobile(LoadCards.TexturesPathType.Decks) +
							deckInfoMobile.ShortName + "_4Cols.png";
					} else {
						Options.LastLoadedDeckNameMobile = CalcLastLoadedDeckNameMobile(false);
						return LoadCards.GetTexturesPathMobile(LoadCards.TexturesPathType.Decks) +
							deckInfoMobile.ShortName + "_2Cols.png";
					}
				} else {
					Log.Error("Decks not setup. ( " + deckNum + ")");
				}
			}

			// On failure with a non-zero deck the option is reset to the default deck and the
			// method calls itself again. That retry resolves to the default deck, whose name
			// matched and so has content, or to deck 0. Deck 0 returns the default deck's
			// two-colour file directly, so the chain ends.
			if (deckNum != 0) {
				Log.Error("Could not load deck "+deckNum);
				Options.LastLoadedDeckNameMobile = null;
				Options.CurDeckShortNameMobile = DEFAULT_DECK_SHORT_NAME_MOBILE;
				return GetCardDecksFilenameMobile();
			} else {
				Log.Error("Could not load default deck.");
				Options.LastLoadedDeckNameMobile = null;
				return LoadCards.GetTexturesPathMobile(LoadCards.TexturesPathType.Decks) +
					"Belgian_2Cols.png";
			}
		}

		/// <summary>
		/// A null argument is resolved as in GetCardDecksFilenameMobile. The "_4" suffix needs both
		/// four colours and LockFourCols, so with LockFourCols false the result is always the name
		/// plus "_2", e.g. "Belgian_2".
		/// </summary>
		public string CalcLastLoadedDeckNameMobile(bool? forFourColours) {
			if (forFourColours == null) {
				if (_useFourColoursCB != null) {
					forFourColours = _useFourColoursCB();
				} else {
					forFourColours = true;
				}
			}

			if (forFourColours.Value && Options.LockFourCols) {
				return Options.CurDeckShortNameMobile + "_4";
			} else {
				return Options.CurDeckShortNameMobile + "_2";
			}
		}

		public string GetCardBackFilenameMobile(bool allowCustomCardBacks = false) {
			if (!Engine.Platform.IsMobile()) {
				Log.Error("Should not be called.");
				return null;
			}

			// A custom back is used only when the caller allows it and the option selects it.
			// Otherwise CurBackMobile is passed by ref, so LoadCards can reset an out-of-range
			// number to 0 inside the options.
			if (allowCustomCardBacks && Options.UsingCustomCardBackMobile) {
			    return _program.GetAppDataFolderWithFileAppended("SelectedCardBack.tga", false);
			} else {
				return LoadCards.GetCardBackPathMobile(ref Options.CurBackMobile);
			}
		}

		public string GetCardShadowFilename() {
			return LoadCards.CARD_SHADOW_TEX;
		}

		public bool IsCurrentCardBackDarkMobile() {
			if (!Engine.Platform.IsMobile()) {
				Log.Error("Should not be called.");
				return false;
			}

			// Back numbers 0, 3 and 5 report dark; every other number, including out-of-range
			// ones, reports light.
			switch (Options.CurBackMobile) {
			case 0:
				return true;
			case 1:
				return false;
			case 2:
				return false;
			case 3:
				return true;
			case 4:
				return false;
			case 5:
				return true;
			default:
				return false;
			}
		}

		public bool EnsureUsingCorrectDeck() {
			bool reloadNeeded = false;

			if (Engine.Platform.IsMobile()) {
                // The snapshot is taken before GetCardDecksFilenameMobile, which is called here
                // only to rewrite LastLoadedDeckNameMobile. A changed name means the deck or its
                // colour variant differs from what was last loaded.
                string lastLoadedDeckName = Options.LastLoadedDeckNameMobile;
				GetCardDecksFilenameMobile();
				if (Options.LastLoadedDeckNameMobile != lastLoadedDeckName) {
					reloadNeeded = true;
				}

                int deckNum = GetCurrentOptionsDeckNumMobile();
                ref CardsCore.Cards.MobileDeckInfo deckInfo = ref _cards.CardsDecksGetMobileDeckInfo(deckNum);
				// An unavailable deck is replaced by the first available one in list order; if
				// none is available, the choice stays as it is and this step forces no reload.
				if (!deckInfo.Available) {
					//Pick another deck
					Log.Debug("Deck " + deckInfo.LongName + " is not available.");
					for (int d = 0; d < _cards.GetNumberOfDecksMobile(); d++) {
                        ref CardsCore.Cards.MobileDeckInfo otherDeckInfo = ref _cards.CardsDecksGetMobileDeckInfo(d);
						if (otherDeckInfo.Available) {
							Options.CurDeckShortNameMobile = otherDeckInfo.ShortName;
							reloadNeeded = true;
							break;
						}
					}
				}
			}

			// Returns true once a reload was started, whether or not LoadAllCardFacesMobile
			// succeeded; on desktop nothing is checked and false is returned.
			if (reloadNeeded) {
				_loadCards.LoadAllCardFacesMobile(this);
				return true;
			} else {
				return false;
			}
		}

		public void CheckIfDeckChanged(sbyte force, bool showPopup,
		                               sbyte currentCardTexQuality /*CardPickSet*/,
		                               MWin mwin /*CardPickDeck*/) {
			if (Engine.Platform.IsMobile()) {
				return;
			}
		}

		public void SetupElementPathsForCardBackAndDeckSide(bool forPrinting) {
			if (Engine.Platform.IsMobile()) {
				Log.Error("Should not be called.");
				return;
			}
		}

		public short GetNumStandardCardBacksDesktop() {
			// Free builds offer 3 standard backs, full builds 22.
			if (_cards.OnlyFreeDecksAndCardBacksIncluded()) {
				return NUM_STANDARD_CARD_BACKS_DESKTOP_FREE;
			}

			return NUM_STANDARD_CARD_BACKS_DESKTOP_FULL;
		}

		public short GetCurDeckNum() {
			if (!Engine.Platform.IsMobile()) {
				Log.Error("Not mobile.");
			}

			return GetCurrentOptionsDeckNumMobile();
		}
	} //class Decks
}

/*
 * Sets up card dimensions, supplies texture and model filenames to the Cards renderer, and loads
 * card faces, back, shadow and deck side. Setup must run first: it fixes dimensions, loads the
 * mobile deck list and registers three filename callbacks that Cards calls while loading. On
 * mobile, card faces come from one deck texture whose filename Decks builds, with a retry on the
 * default deck if loading fails. Card back paths reach Decks through GetMcTextureFilenameCB, which
 * needs the instance Decks hands in via SetDecksClass. Mobile texture folders are chosen by device
 * class: HD tablet, LQ tablet or phone.
 */
using Engine;
using BrasaRix;
using BrasaRix.Cards.GUI;
using BrasaRix.Modules;
using CardsCore;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace BrasaRix.Cards.GUI
{
	public class LoadCards
	{
		public const int DECK_GEN_VERSION = 2;
		/// <summary>
		/// Divisor used by GetModelSizes to convert the original card thickness into model units.
		/// </summary>
		private static readonly float CARD_MODEL_THICKNESS = 0.01309f;

		public static readonly string DECK_PATH = null;
    	public static readonly string DECK_SIDE_PATH = null;
		public static readonly string LETTERS_PATH = Platform.AssetsFolderName + "/Cards/Letters";
		public static readonly string CARD_SPACE_PATH = Platform.AssetsFolderName + "/Cards/Deck";
		public static readonly string CUSTOM_LETTERS_PATH = Platform.AssetsFolderName + "/Cards/Custom";
		public static readonly string DECK_SIDE_X = Platform.AssetsFolderName + "/Cards/Deck/DeckSide.x";
		public static readonly string CARD_SHADOW_TEX = Platform.AssetsFolderName + "/Cards/Card Shadow/CardShadow.tga";
		public static readonly string TEXTURES_PATH_PHONE = "Content/Cards/Phone/";
		public static readonly string TEXTURES_PATH_TABLET_HD = "Content/Cards/Tablet/HD/";
		public static readonly string TEXTURES_PATH_TABLET_LQ = "Content/Cards/Tablet/LQ/";
		
		//phone
		public static readonly int NUM_CARD_BACKS_PHONE = 12;
		/// <summary>
		/// Phone back files are named by this prefix, a 1-based number and the extension, e.g.
		/// Back1.png for back 0.
		/// </summary>
		public static readonly string CARD_BACKS_FILENAME_START_PHONE = "Back";
		public static readonly string CARD_BACKS_EXTENSION_PHONE = ".png";
		public static readonly string CARD_SPACES_FILENAME_PHONE = "CardSpaces.tga";

		//tablet
		public static readonly int NUM_CARD_BACKS_TABLET = 12;
		public static readonly string CARD_BACKS_FILENAME_START_TABLET = "Back";
		public static readonly string CARD_BACKS_EXTENSION_TABLET = ".png";
		public static readonly string CARD_BACKS_FILENAME_POST_TABLET_HD = "";
		public static readonly string CARD_BACKS_FILENAME_POST_TABLET_LQ = "";
		public static readonly string CARD_SPACES_FILENAME_TABLET = "CardSpaces.png";

		//Mobile (Phone and Tablet)
		public static readonly string DECK_SIDE_TEXTURE_PATH_MOBILE = Platform.AssetsFolderName + "/Cards/";
		public static readonly string DECK_SIDE_1_TEX_MOBILE = DECK_SIDE_TEXTURE_PATH_MOBILE + "Side1.jpg";

		public static readonly string CARD_SEL_EXTRA_TEX_DESKTOP = Platform.AssetsFolderName + "/Cards/Misc/CardSelected.jpg";
		public static readonly string CARD_SEL_EXTRA_TEX_MOBILE = Platform.AssetsFolderName + "/Cards/CardSelected_Mobile.tga";
		
		public delegate bool LOAD_CARDS_CB();

		/// <summary>
		/// Base card size before scaling; SetupDimensions multiplies these by CardScale and by the
		/// table multipliers.
		/// </summary>
		public static readonly float CARD_ORIG_WIDTH = 5.8f;
		public static readonly float CARD_ORIG_HEIGHT = 8.12f;
		public static readonly float CARD_ORIG_THICKNESS = 0.05f;
		
		private Program _program;
		private BrasaRix.Modules.Modules _modules;
		private CardsCore.Cards _cards;
		private Decks _decks;
		private LOAD_CARDS_CB _isFourColourDeckNeededCb;
		private bool _includeLetters;

		public float CardWidth;
		public float CardHeight;
		public float CardThickness;
		public Vector3 CardScale;
		/// <summary>
		/// Half-width and half-height, kept in step with CardWidth and CardHeight by
		/// SetupDimensions.
		/// </summary>
		public float CardWidth2;
		public float CardHeight2;


		public LoadCards(Program program, BrasaRix.Modules.Modules modules, CardsCore.Cards Cards, bool includeLetters) {
			_program = program;
			Log.Assert(_program != null, "No program");
			_modules = modules;
			Log.Assert(_modules != null, "No modules");
			_cards = Cards; //doesn't change
			Log.Assert(_cards != null, "No Cards");
			// Stays null until Setup supplies a callback, so IsFourColorDeckNeeded returns false
			// before then.
			_isFourColourDeckNeededCb = null;
			_includeLetters = includeLetters;

			CardWidth = 0;
			CardHeight = 0;
			CardThickness = 0;
			// Unit scale, so a first SetupDimensions(0, 0) yields the unscaled base size.
			CardScale = new Vector3(1, 1, 1);
			CardWidth2 = 0;
			CardHeight2 = 0;
		}

		/// <summary>
		/// Decks calls this from its own constructor; until then, card back lookups from Cards log
		/// an error and get null.
		/// </summary>
		public void SetDecksClass(Decks decks) {
			_decks = decks;
		}

		private Decks GetDecks() {
			if (_decks == null) {
				Log.Error("No decks.");
				return null;
			}
			return _decks;
		}

		/// <summary>
		/// Returns null with a logged error when either the Decks instance or its options are
		/// missing; CreateGraphics treats that as failure.
		/// </summary>
		private Decks.DecksOptions GetDecksOptions() {
			if (_decks == null) {
				Log.Error("No decks");
				return null;
			}
			if (_decks.Options == null) {
				Log.Error("No decks options");
				return null;
			}
			return _decks.Options;
		}

		private void RemoveDeckGenFiles(string deckGenFolder) {
			Log.Debug("Removing old DeckGen files...");
			for (int colCount=0; colCount<2; colCount++) {
				string folder = deckGenFolder + "/" + ((colCount*2)+2) + "Cols";
				if (File.DirectoryExists(folder, false)) {
					string error;
					List<string> dirs = DirList.GetListOfSubDirectoriesInDirectory(folder, out error);
					if (dirs != null) {
						foreach (string subFolder in dirs) {
							Log.Debug("Deleting old folder: " + subFolder);
							string fullPath = folder + "/" + subFolder;
							List<string>files = DirList.GetListOfFilesInDirectory(fullPath, new string[] {"tga"}, out error);
							if (files != null) {
								foreach (string filename in files) {
									File.Delete(fullPath + "/" + filename, true);
								}
							}
							File.DeleteDirectory(fullPath);
						}
					}
					File.DeleteDirectory(folder);
					if (error.HasContent()) {
						Log.Error(error);
					}
				}
			}
			Log.Debug("Removed old DeckGen files.");
		}

		public void Setup(LOAD_CARDS_CB isFourColourDeckNeededCb = null, Program.Layout layoutOverwrite = Program.Layout.Unset)
		{
			// The callback may be null; IsFourColorDeckNeeded then reports false.
			_isFourColourDeckNeededCb = isFourColourDeckNeededCb;

			SetupDimensions(0, 0, layoutOverwrite); //Just be safe

			_cards.DecksGetMobileDecks();

            // These callbacks let Cards ask this class for file paths; each returns null for types
            // it does not handle.
            _cards.SetPathFilenameCB(GetMcPathFilenameCB);
            _cards.SetXfileFilenameCB(GetMcXfileFilenameCB);
            _cards.SetTextureFilenameCB(GetMcTextureFilenameCB);
            _cards.SetFileTypesToTgas();
		}

		public void SetupDimensions(float scalex, float scaley, Program.Layout layoutOverwrite = Program.Layout.Unset) {
			// Only positive arguments change the scale, so 0 keeps the current value, and Z is the
			// mean of X and Y. Example: from (1,1,1), scalex 2 and scaley 0 give X 2, Y 1 and Z
			// 1.5. That makes width 5.8*2 = 11.6 and thickness 0.05*1.5 = 0.075 before the table
			// multipliers.
			if (scalex > 0 || scaley > 0) {
				if (scalex> 0) {
					CardScale.X = scalex;
				}
				if (scaley > 0) {
					CardScale.Y = scaley;
				}
				CardScale.Z = (CardScale.X + CardScale.Y) / 2;
			}

			CardWidth = CARD_ORIG_WIDTH * CardScale.X;
			CardHeight = CARD_ORIG_HEIGHT * CardScale.Y;
			CardThickness = CARD_ORIG_THICKNESS * CardScale.Z;

			// The table multipliers scale width and height but not thickness. Example: a width
			// multiplier of 0.5 turns 11.6 into 5.8, and CardWidth2 into 2.9.
			_modules.GetTableWidthAndHeightMults(out float width, out float height, layoutOverwrite);

			CardWidth *= width;
			CardHeight *= height;

			CardWidth2 = CardWidth * 0.5f;
			CardHeight2 = CardHeight * 0.5f;

			// Cards receives both the final sizes and the combined scale factors for the game
			// view.
			_cards.SetCardModelDimensionsForGame(CardWidth, CardHeight, CardThickness,
					CardScale.X * width, CardScale.Y * height, CardScale.Z);
		}

		/* Returns 0 on 'finished', 1 if needs work, -1 if error */
		public sbyte GenerateDeckIfNeeded(bool checkOnly, sbyte forPrinting, bool canModifyFourColoursSetting = true) {
			return 0;
		}
		/* Returns true if a Four Colour deck is needed. Uses the call from the calling module
		 * if one has been set. If no call back is set then false will be returned. */
		public bool IsFourColorDeckNeeded() {
			if (_isFourColourDeckNeededCb == null) {
				return false;
			} else {
				return _isFourColourDeckNeededCb();
			}
		}

		public bool CreateGraphics(Decks decks) {
			if (_program == null) {
				Log.Error("No _program.");
				return false;
			}

			SetupDimensions(0,0,Program.Layout.Unset); //redundant call, just
								 //in case.

			float w, h, t;
			// Loading uses fixed model sizes from GetModelSizes, independent of CardScale and the
			// table multipliers.
			GetModelSizes(out w, out h, out t);
			_cards.SetCardModelDimensionsForLoading(w, h, t, 1);

			// Checked after sizes are pushed to Cards, so a missing Decks still leaves valid
			// dimensions but loads no textures.
			if (GetDecksOptions() == null) {
				return false;
			}

			if (Engine.Platform.IsMobile()) {
				// Face loading is the only step that makes this fail; back, shadow and deck side
				// failures are logged and the method still returns true.
				if (!LoadAllCardFacesMobile(decks)) {
					Log.Error("LoadAllCardFacesMobile() failed");
					return false;
				}
			}

			if (!LoadCardBack()) {
				Log.Error("LoadCardBack() failed");
			}

			LoadCardShadow();

			float modSizeW, modSizeH;
			// The deck side model is scaled to 98% of the card model on phones, and to 98.5% wide
			// by 97.5% high on tablets; e.g. w 0.029 becomes 0.02842 on a phone.
			if (Platform.IsTablet()) {
				modSizeW = w * 0.985f;
				modSizeH = h * 0.975f;
			} else {
				modSizeW = w * 0.98f;
				modSizeH = h * 0.98f;
			}

			if (!_cards.LoadDeckSide(modSizeW, modSizeH, 0.01f)) {
				Log.Error("CardsLoadDeckSide() failed");
			}

			return true;
		}

		/// <summary>
		/// Example: on an HD tablet, Decks gives "Content/Cards/Tablet/HD/Decks/". An unknown type
		/// logs an internal error and yields just the device folder.
		/// </summary>
		public static string GetTexturesPathMobile(TexturesPathType texturesPathType) {
			string post;
			switch (texturesPathType) {
			case TexturesPathType.CardBacks:
				post = "CardBacks/";
				break;
			case TexturesPathType.Decks:
				post = "Decks/";
				break;
			case TexturesPathType.Misc:
				post = "Misc/";
				break;
			default:
				post = "";
				Log.ErrorInternalError();
				break;
			}

			if (Platform.IsHDTablet()) {
				return TEXTURES_PATH_TABLET_HD + post;
			} else if (Platform.IsLQTablet()) {
				return TEXTURES_PATH_TABLET_LQ + post;
			} else {
				return TEXTURES_PATH_PHONE + post;
			}
		}

		/// <summary>
		/// Numbers are 0-based here but 1-based in filenames. An out-of-range number is logged and
		/// written back as 0 through the ref parameter. Example on a phone: 4 gives
		/// "Content/Cards/Phone/CardBacks/Back5.png", while 15 is reset to 0 and gives "Back1.png".
		/// </summary>
		public static string GetCardBackPathMobile(ref short cardBackNum) {
			if (!Engine.Platform.IsMobile()) {
				Log.ErrorInternalError();
				return null;
			}

			if (Engine.Platform.IsTablet()) {
				if (cardBackNum < 0 || cardBackNum >= NUM_CARD_BACKS_TABLET) {
					Log.Error("Bad card back number (tablet): " +cardBackNum);
					cardBackNum = 0;
				}
				string post;
				if (Engine.Platform.IsHDTablet()) {
					post = CARD_BACKS_FILENAME_POST_TABLET_HD;
				} else {
					post = CARD_BACKS_FILENAME_POST_TABLET_LQ;
				}
				return
					GetTexturesPathMobile(TexturesPathType.CardBacks) + CARD_BACKS_FILENAME_START_TABLET
					+ (cardBackNum + 1) + post + CARD_BACKS_EXTENSION_TABLET;
			}

			if (cardBackNum < 0 || cardBackNum >= NUM_CARD_BACKS_PHONE) {
				Log.Error("Bad card back number (phone): " + cardBackNum);
				cardBackNum = 0;
			}
			return
				GetTexturesPathMobile(TexturesPathType.CardBacks) + CARD_BACKS_FILENAME_START_PHONE + (cardBackNum + 1) +
				CARD_BACKS_EXTENSION_PHONE;
		}

		public bool LoadAllCardFacesMobile(Decks decks) {
			if (!Engine.Platform.IsMobile()) {
				Log.Error("Should not be called.");
				return false;
			}

			bool result;
			// HD tablets pass 256, 256 to LoadCardFacesFromTexture and other devices pass 128,
			// 128; the filename call also updates LastLoadedDeckNameMobile.
			if (Engine.Platform.IsHDTablet()) {
				result = _cards.LoadCardFacesFromTexture(256, 256,
					decks.GetCardDecksFilenameMobile());
			} else if (Engine.Platform.IsLQTablet()) {
				result = _cards.LoadCardFacesFromTexture(128, 128,
					decks.GetCardDecksFilenameMobile());
			} else {
				result = _cards.LoadCardFacesFromTexture(128, 128,
                    decks.GetCardDecksFilenameMobile());
			}
			if (result == false) {
				int deckCount = _cards.GetNumberOfDecksMobile();

				Log.Error("Could not load deck: " + decks.Options.CurDeckShortNameMobile +
				    " (" + deckCount + ")");
				// With a non-default deck, the option switches to the default deck and the method
				// calls itself once more. If the default deck fails too, false is returned, so
				// there is at most one retry.
				if (Decks.DEFAULT_DECK_SHORT_NAME_MOBILE.Is(decks.Options.CurDeckShortNameMobile) == false) {
					Log.Info("Trying default deck Belgian.");
					decks.Options.CurDeckShortNameMobile = Decks.DEFAULT_DECK_SHORT_NAME_MOBILE;
					return LoadAllCardFacesMobile(decks);
				} else {
					return false;
				}
			}

			return true;
		}

        /// <summary>
        /// Path lookup callback for Cards; types without a case yield null.
        /// </summary>
        private string GetMcPathFilenameCB(CardsCore.Cards.PathType pathType)
        {
            switch (pathType)
            {
                case CardsCore.Cards.PathType.DeckSideXfile:
                    return DECK_SIDE_PATH;
                case CardsCore.Cards.PathType.CardSpacePic:
                    return CARD_SPACE_PATH;

            }
            return null;
        }

        private string GetMcXfileFilenameCB(CardsCore.Cards.XFileType xFileType)
        {
            switch (xFileType)
            {
                case CardsCore.Cards.XFileType.DeckSide:
                    return DECK_SIDE_X;
            }
            return null;
        }

        /// <summary>
        /// On mobile, card backs come from the Decks options, so this needs SetDecksClass to have
        /// run; on desktop it returns null for every type except CardShadow.
        /// </summary>
        public string GetMcTextureFilenameCB(Program program, CardsCore.Cards CardsP, CardsCore.Cards.TextureFilenameType type,
                                            bool allowCustomCardBacks)
        {
            switch (type)
            {
                case CardsCore.Cards.TextureFilenameType.CardBack:
                    if (Platform.IsMobile())
                    {
                        if (GetDecks() == null)
                        {
                            return null;
                        }
                        return GetDecks().GetCardBackFilenameMobile(allowCustomCardBacks);
                    }
                    else
                    {
                        return null;
                    }
                // The fallback always names back number 1 for the device class, e.g.
                // "Content/Cards/Phone/CardBacks/Back1.png" on a phone.
                case CardsCore.Cards.TextureFilenameType.FallbackCardBack:
                    if (Platform.IsMobile())
                    {
                        //Don't mind if this won't work as it's only used if the user selects an unknown card back.
                        if (Platform.IsHDTablet())
                        {
                            return GetTexturesPathMobile(TexturesPathType.CardBacks) + CARD_BACKS_FILENAME_START_TABLET +
                           "1" + CARD_BACKS_FILENAME_POST_TABLET_HD + CARD_BACKS_EXTENSION_TABLET;
                        }
                        else if (Platform.IsLQTablet())
                        {
                            return GetTexturesPathMobile(TexturesPathType.CardBacks) + CARD_BACKS_FILENAME_START_TABLET +
                               "1" + CARD_BACKS_FILENAME_POST_TABLET_LQ + CARD_BACKS_EXTENSION_TABLET;
                        }
                        else
                        {
                            return GetTexturesPathMobile(TexturesPathType.CardBacks) + CARD_BACKS_FILENAME_START_PHONE + "1" +
                                CARD_BACKS_EXTENSION_PHONE;
                        }
                    }
                    else
                    {
                        return null;
                    }
                case CardsCore.Cards.TextureFilenameType.CardShadow:
                    if (Platform.IsMobile())
                    {
                        return CARD_SHADOW_TEX;
                    }
                    else
                    {
                        return CARD_SHADOW_TEX;
                    }
                case CardsCore.Cards.TextureFilenameType.DeckSide:
                    if (Platform.IsMobile())
                    {
                        return DECK_SIDE_1_TEX_MOBILE;
                    }
                    return null;
                case CardsCore.Cards.TextureFilenameType.CardSpaces:
                    //No letters?
                    if (Platform.IsMobile())
                    {
                        // Tablets and phones use different card-space files, both under the Misc
                        // folder.
                        if (Platform.IsTablet())
                        {
                            return GetTexturesPathMobile(TexturesPathType.Misc) + CARD_SPACES_FILENAME_TABLET;
                        }
                        else
                        {
                            return GetTexturesPathMobile(TexturesPathType.Misc) + CARD_SPACES_FILENAME_PHONE;
                        }
                    }
                    return null;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Fixed model sizes: 5.8*0.005 = 0.029 wide, 8.12*0.005 = 0.0406 high, and
        /// 0.05*0.01/0.01309 ≈ 0.0382 thick.
        /// </summary>
        public void GetModelSizes(out float cw, out float ch, out float ct) {
			cw = CARD_ORIG_WIDTH * 0.005f;
			ch = CARD_ORIG_HEIGHT * 0.005f;
			ct = CARD_ORIG_THICKNESS * 0.01f / CARD_MODEL_THICKNESS;
		}
		/// <summary>
		/// Unscaled base size, ignoring CardScale and the table multipliers.
		/// </summary>
		public void GetDefaultCardSizes(out float cw, out float ch, out float ct) {
			cw = CARD_ORIG_WIDTH;
			ch = CARD_ORIG_HEIGHT;
			ct = CARD_ORIG_THICKNESS;
		}
		
		public bool LoadCardBack() {
			return _cards.LoadCardBack();
		}
		
		public bool LoadCardShadow() {
			return _cards.LoadCardShadow();
		}
		
		public bool LoadCardFace(sbyte shape, CardsCore.Cards.Suit suit, CardsCore.Cards.Rank rank) {
			if (Platform.IsMobile()) {
				Log.Error("Should not be called.");
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Releases everything Cards holds; a later CreateGraphics loads it again.
		/// </summary>
		public void DestroyGraphics() {
			if (_cards != null) {
                _cards.ReleaseAll();
			}
		}

		/// <summary>
		/// Maps AceHigh to AceLow and passes every other rank through unchanged.
		/// </summary>
		public static CardsCore.Cards.Rank ConvertRankToCardsRank(CardsCore.Cards.Rank rank) {
			if (rank == CardsCore.Cards.Rank.AceHigh) {
				return CardsCore.Cards.Rank.AceLow;
			}
			return rank;
		}

		/// <summary>
		/// Selects the subfolder that GetTexturesPathMobile appends to the device folder.
		/// </summary>
		public enum TexturesPathType {
			CardBacks,
			Decks,
			Misc,
		}
	}
}

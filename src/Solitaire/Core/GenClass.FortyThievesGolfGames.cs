
/*
 * Configures several solitaire variants: the Forty Thieves family, Waning Moon, Aces Up, Golf,
 * Kings, and Queen of Italy with Blondes and Brunettes. Each setup method clears the game, sets
 * card counts and pickup/drop rules, places tableaus, foundations, deck and waste, and registers
 * the deal, selection and autoplay callbacks these games use before calling FinishedInit. Later
 * piles are positioned from earlier ones, so tableaus must be laid out before the piles measured
 * from them. After an animation, play continues through the callback given to SetFinishCB, so some
 * methods rerun themselves one card at a time. GenCurrent.Vars.CVar1 holds per-game state: it
 * counts remaining redeals in Forty and Eight and tracks the opening phase in Queen of Italy.
 */
namespace Solitaire.Core
{
	public partial class GenClass
	{
		/*
		*	Forty Thieves
		*/

		public void FortyThievesSetup()
		{
			// These are ref aliases, so each assignment below writes straight into
			// GenCurrent.Vars.
			ref SelectionRule selPickup = ref GenCurrent.Vars.SelPickupRule;
			ref SelectionRule selDrop = ref GenCurrent.Vars.SelDropRule;

			SetCardScale(GGLSX(), GGLSY());

			Clear();
			SetAttrs(104, 40, DealType.AllCardsFaceUp, 1.0f);
			selPickup.FoundationRule = GS_NO_RULE;
			// The tableau pickup rule is chosen per game: Number Ten lets alternating-down runs be
			// lifted, the four named games allow one card, and any other game that reaches this
			// setup gets GS_NO_RULE.
			if (CurrentGame == GG_NUMBER_TEN) {
				selPickup.TableauRule = GS_ALTERNATE_DOWN;
			} else if (CurrentGame == GG_FORTY_THIEVES) {
				selPickup.TableauRule = GS_ONE_ONLY;
			} else if (CurrentGame == GG_WANING_MOON) {
				selPickup.TableauRule = GS_ONE_ONLY;
			} else if (CurrentGame == GG_STREETS) {
				selPickup.TableauRule = GS_ONE_ONLY;
			} else if (CurrentGame == GG_FORTY_AND_EIGHT) {
				selPickup.TableauRule = GS_ONE_ONLY;
			} else {
				selPickup.TableauRule = GS_NO_RULE;
			}
			selPickup.WasteRule = GS_NO_RULE;
			selDrop.FoundationRule = GS_FOUNDATION_UP;
			// Only Streets and Number Ten build alternating colours down and set TableauSpaceRule;
			// the other games build down in suit and leave TableauSpaceRule as it is.
			if (CurrentGame == GG_STREETS || CurrentGame == GG_NUMBER_TEN) {
				selDrop.TableauRule = GS_ALTERNATE_DOWN;
				selDrop.TableauSpaceRule = GS_NO_RULE;
			} else {
				selDrop.TableauRule = GS_SAME_SUIT_DOWN;
			}
			GenCurrent.Vars.TableauShowSpaces = true;
			// Number Ten needs its own deal so that some cards start face down; the rest use the
			// standard tableau deal.
			if (CurrentGame == GG_NUMBER_TEN) {
				SetDealSetupFunc(NumberTenDeal);
			} else {
				SetDealSetupFunc(StdDealToTableaus);
			}
			SetSelectionFunc(FortyThievesSelection);
			SetAutoplayFunc(StdAutoplay);

			// cardsPerTableau stays null for any game not listed here, so StdSetNTableausPosition gets
			// no value for it.
			short? cardsPerTableau = null;
			if (CurrentGame == GG_NUMBER_TEN) {
				cardsPerTableau = 17;
			} else if (CurrentGame == GG_FORTY_THIEVES) {
				cardsPerTableau = 17;
			} else if (CurrentGame == GG_FORTY_THIEVES_EASIER) {
				cardsPerTableau = 17;
			} else if (CurrentGame == GG_STREETS) {
				cardsPerTableau = 17;
			} else if (CurrentGame == GG_FORTY_AND_EIGHT) {
				cardsPerTableau = 18;
			} 
			// Forty and Eight has eight tableaus, and its row is offset by GGLY_CH(2) from the
			// usual tableau Y.
			short numTableaus = 10;
			if (CurrentGame == GG_FORTY_AND_EIGHT) {
				numTableaus = 8;
			}
			float posY;
			if (CurrentGame == GG_FORTY_AND_EIGHT) {
				posY = GTL.TabY - GGLY_CH(2);
			} else {
				posY = GTL.TabY;
			}
			StdSetNTableausPosition(numTableaus, 0f, posY, _loadCards.CardWidth * 0.04f, true, cardsPerTableau);
			float foundationX;
			if (CurrentGame == GG_FORTY_AND_EIGHT) {
				foundationX = GenCurrent.Tableaus[0]._vars.Pos.X - GGLX_CW(0);
			} else {
				foundationX = GenCurrent.Tableaus[0]._vars.Pos.X;
			}
			// Eight foundations of 13 cards, placed from tableau 0's X, which is why the tableaus
			// are positioned first.
			StdSetNFoundationsPosition(8, 13, foundationX, GTL.FndY + GGLY_CH(0), _loadCards.CardWidth * 0.01f, 0, 0, 1, CardsCore.Cards.Rank.AceLow);
			float posX;
			// The deck sits over the last tableau, so the index must match numTableaus: 7 for
			// eight tableaus, 9 for ten. posY is reused here and again for the waste.
			if (CurrentGame == GG_FORTY_AND_EIGHT) {
				posX = GenCurrent.Tableaus[7]._vars.Pos.X + GGLX_CW(0);
				posY = GenCurrent.Foundations[0]._vars.Pos.Y - GGLY_CH(1);
			} else {
				posX = GenCurrent.Tableaus[9]._vars.Pos.X;
				posY = GenCurrent.Foundations[0]._vars.Pos.Y;
			}
			StdSetDeckPos(posX, posY, 1, false);
			GenCurrent.Deck._vars.RotateReverse = true;
			if (CurrentGame == GG_FORTY_AND_EIGHT) {
				// CVar1 is the number of waste-to-deck redeals left; FortyThievesSelection spends
				// it when the deck is empty.
				GenCurrent.Vars.CVar1 = 1;
				GenCurrent.Vars.QuickCheckFoundationsFirst = true;
			}
			if (CurrentGame == GG_NUMBER_TEN || CurrentGame == GG_FORTY_AND_EIGHT) {
				GamesUpdateDeckCardSpaceForGame(true);
			}
			// The waste goes 1.05 card widths left of the deck, on the same row as the deck.
			StdSetWastePos(GenCurrent.Deck._vars.Pos.X - _loadCards.CardWidth * 1.05f, posY, 1, true, null, true);

			FinishedInit();
		}

		/* this function only in Solitaire.Core */
		public bool FortyThievesSelection(sbyte button, bool down, sbyte checkOnly)
		{
			// Handlers are tried in order and the first to return true takes the click: tableau,
			// foundation, waste pickup, then the deck.
			if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU) == true) {
				return true;
			} else if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_FOUNDATION) == true) {
				return true;
			} else if (StdSelectionPickup(button, down, checkOnly, GP_WASTE) == true) {
				return true;
			} else if (GamesClickedOnDeck(button, down, checkOnly) == true) {
				// An empty deck turns the click into a redeal only for Forty and Eight. Starting
				// from CVar1 = 1, the first empty-deck click moves the waste back and sets CVar1
				// to 0; later clicks are consumed and do nothing.
				if (GenCurrent.Deck._vars.NumCards <= 0) {
					if (CurrentGame == GG_FORTY_AND_EIGHT) {
						if (GenCurrent.Vars.CVar1 <= 0) {
							return true;
						}
						GenCurrent.Vars.CVar1--;
						GamesUpdateDeckCardSpaceForGame(true);
						GamesMoveWasteToDeck();

						return true;
					} else {
						return true;
					}
				}
				// A non-empty deck turns one card onto the waste, with StdAutoplay passed as the
				// callback.
				GamesMoveNCardsFromDeckToWaste(1, StdAutoplay, 0.7f);

				return true;
			}
			return false;
		}

		/* this function only in Solitaire.Core */
		public bool NumberTenDeal(int v1, int v2, sbyte checkOnly)
		{
			int a;
			int cardPlace = 0;
			Deal deal = GenCurrent.Deal;

			// The deal is refused if setup has not finished, if there is nothing to deal, or if
			// the deck holds fewer cards than the deal needs.
			if (GenCurrent.InitOk == false || deal.Cards.Length <= 0) {
				return false;
			}

			if (GenCurrent.Deck._vars.NumCards < deal.Cards.Length) {
				return false;
			}

			for (a=0; a < deal.Cards.Length; a++) {
				// Places go round-robin across the tableaus. With ten tableaus, card 0 goes to
				// tableau 0, card 9 to tableau 9, and card 10 back to tableau 0. The first 20
				// cards therefore fill two full rounds, giving each tableau two face-down cards.
				deal.Place[a] = GP_TABLEAU + cardPlace;
				// The first 20 cards dealt are face down and every later card is face up.
				if (a < 20) {
					deal.Cards[a].FaceUp = false;
				} else {
					deal.Cards[a].FaceUp = true;
				}
				cardPlace++;
				if (cardPlace >= GenCurrent.Tableaus.NumGroups) {
					cardPlace = 0;
				}
			}

			return true;
		}

		/*
		*	Forty And Eight
		*/

		public void FortyAndEightSetup()
		{
			/* same setup as FortyThievesSetup(), which handles the
				differences when (CurrentGame == GG_FORTY_AND_EIGHT) */
			FortyThievesSetup();
		}

		/*
		*	Waning Moon
		*/

		public void WaningMoonSetup()
		{
			/* similar to FortyThievesSetup, but some tableaus are overlapped with extra cards,
				so the first set of tableaus is saved, the second set is positioned and copied
				to the extra tableaus, then the first set is restored */

			FortyThievesSetup();
			// FortyThievesSetup ran first with ten tableaus; this overrides the deal size and
			// rebuilds the tableaus as a row of seven plus a row of six.
			SetAttrs(104, 39, DealType.AllCardsFaceUp, 1.0f);

			// The seven-tableau row is laid out first, then copied into saveCardGroups, because
			// the next StdSetNTableausPosition call overwrites tableaus 0-5.
			StdSetNTableausPosition(7, 0f, GTL.TabY + GGLY_CH(1), _loadCards.CardWidth * 0.1f, true, 16);

			int a;
			CardsCore.CardGroup[] saveCardGroups = new CardsCore.CardGroup[7];
			for (a=0; a<7; a++) {
				saveCardGroups[a] = new CardsCore.CardGroup(_cardsClass, null);
			}

			for (a=0; a<7; a++) {
				saveCardGroups[a].CopyFromOtherCardGroup(GenCurrent.Tableaus[a]);
			}
			// The six-tableau row is positioned in slots 0-5. The group count is raised to 13,
			// that row is copied into slots 7-12, and the saved seven are restored to slots 0-6.
			StdSetNTableausPosition(6, 0f, GTL.TabY - GGLY_CH(2), _loadCards.CardWidth * 0.1f, true, 16);
			GenCurrent.Tableaus.SetNumGroups(13);
			for (a=0; a<6; a++) {
				GenCurrent.Tableaus[a + 7].CopyFromOtherCardGroup(GenCurrent.Tableaus[a]);
			}
			for (a=0; a<7; a++) {
				GenCurrent.Tableaus[a].CopyFromOtherCardGroup(saveCardGroups[a]);
			}
			for (a=0; a<13; a++) {
				CardsCore.CardGroup cardGroup = GenCurrent.Tableaus[a];
				if (a < 7) {
					// Tableaus 0-6 have their drawing capped at tableau 8's Y plus a tenth of a
					// card height so they stop short of the second row; tableaus 7-12 get no cap.
					cardGroup.SetMaxRenderY(true, GenCurrent.Tableaus[8]._vars.Pos.Y + _loadCards.CardHeight * 0.1f);
				} else {
					cardGroup.SetMaxRenderY(false, 0);
				}
			}

			// re-position foundations, deck and waste for mobile layout
			if (IsMobileLayout() && IsPortraitLayout()) {
				for (a=0; a<GenCurrent.Foundations.NumGroups; a++) {
					GenCurrent.Foundations[a]._vars.Pos.X = GenCurrent.Foundations[a]._vars.Pos.X + GGLX_CW(0);
					GenCurrent.Foundations[a].UpdateVars(false);
				}

				GenCurrent.Deck._vars.Pos.X = GenCurrent.Deck._vars.Pos.X + GGLX_CW(1);
				GenCurrent.Deck._vars.Pos.Y = GenCurrent.Deck._vars.Pos.Y + GGLY_CH(3);
				GenCurrent.Deck.UpdateVars(false);

				GenCurrent.Waste._vars.Pos.X = GenCurrent.Waste._vars.Pos.X + GGLX_CW(1);
				GenCurrent.Waste._vars.Pos.Y = GenCurrent.Waste._vars.Pos.Y + GGLY_CH(3);
				GenCurrent.Waste.UpdateVars(false);
			}

			GamesUpdateDeckCardSpaceForGame(true);

			FinishedInit(); /* in Solitaire.Core */
		}

		/*
		*	Aces Up
		*/

		public void AcesUpSetup()
		{
			ref SelectionRule selPickup = ref GenCurrent.Vars.SelPickupRule;
			ref SelectionRule selDrop = ref GenCurrent.Vars.SelDropRule;

			SetCardScale(GGLSX(), GGLSY());

			Clear();
			// 52 cards with 4 dealt. Foundation pickup and drop are both disabled, so cards reach
			// the foundation only through the moves that AcesUpSelection queues. A tableau drop is
			// allowed only onto an empty tableau.
			SetAttrs(52, 4, DealType.AllCardsFaceUp, 1.0f);
			selPickup.TableauRule = GS_ONE_ONLY;
			selPickup.FoundationRule = GS_DISABLE;
			selDrop.TableauRule = GS_MUST_BE_EMPTY;
			selDrop.FoundationRule = GS_DISABLE;
			GenCurrent.Vars.TableauShowSpaces = true;
			GenCurrent.Vars.AcesHigh = true;
			SetDealSetupFunc(StdDealToTableaus);
			SetSelectionFunc(AcesUpSelection);
			SetAutoplayFunc(null);

			StdSetNTableausPosition(4, 0f, GTL.NearTopY, GGLX_CW(0), true, 13);
			// A single 52-card foundation sits one column left of tableau 0, and the deck sits one
			// column right of tableau 3.
			StdSetNFoundationsPosition(1, 52, GenCurrent.Tableaus[0]._vars.Pos.X - GGLX_CW(1), GTL.FndY, 0, 0, 0, 1, CardsCore.Cards.Rank.Zero);
			StdSetDeckPos(GenCurrent.Tableaus[3]._vars.Pos.X + GGLX_CW(1), GTL.FndY, 2, false);

			FinishedInit(); /* in Solitaire.Core */
		}

		/* this function only in Solitaire.Core */
		public bool AcesUpSelection(sbyte button, bool down, sbyte checkOnly)
		{
			int a;
			Selection selection = GenCurrent.Selection;

			if (StdSelectionPickup(button, down, checkOnly, GP_TABLEAU) == true) {
				return true;
			} else if (GamesClickedOnDeck(button, down, checkOnly) == true) {
				// A deck click requests a four-card deck-to-tableau move with no finish callback;
				// on an empty deck the click is consumed and nothing happens.
				if (GenCurrent.Deck._vars.NumCards > 0) {
					_game.GetAnim().SetupMoveNCardsFromDeckToTableau(4, 0, 1, 0.5f);
					_game.GetAnim().SetFinishCB(null);
				}
				return true;
			}

			// The rest only handles a release with exactly one card selected.
			if (GetSelNumCards(checkOnly) != 1 || down == true) {
				return false;
			}

			// A release somewhere other than where the card was lifted is treated as a drag and
			// goes to the tableau drop rules.
			if (SelectedPlace != selection.FromWhere) {
				if (StdSelectionDrop(button, down, checkOnly, GP_TABLEAU) > 0) {
					return true;
				}
				return false;
			}

			// Releasing on the source means a click; a holds the tableau index, and a place
			// outside the tableaus is rejected.
			a = SelectedPlace - GP_TABLEAU;
			if (a < 0 || a >= GenCurrent.Tableaus.NumGroups) {
				return false;
			}

			GetSelCard(0, out CardsCore.Cards.Suit suit, out CardsCore.Cards.Rank rank, true, checkOnly);
			bool gotHigherCard = false;
			// The card can be discarded only if another tableau's top card has the same suit and a
			// higher rank, with aces high. Example: a selected 5 of hearts beside a 9 of hearts on
			// another tableau can go to the foundation.
			for (int b=0; b < GenCurrent.Tableaus.NumGroups; b++) {
				if (b != a) {
					CardsCore.CardGroup cg = GenCurrent.Tableaus[b];
					if (cg._vars.NumCards > 0) {
						GetCardSuitAndRank(cg.GetCard(cg._vars.NumCards - 1), true, out CardsCore.Cards.Suit checkSuit, out CardsCore.Cards.Rank checkRank);
						if (checkSuit == suit && checkRank > rank) {
							gotHigherCard = true;
						}
					}
				}
			}
			if (gotHigherCard == false) {
				/* can't move this to foundation, try and find an empty space instead */
				for (int b=0; b < GenCurrent.Tableaus.NumGroups; b++) {
					if (b != a && GenCurrent.Tableaus[b].GetNumCards() == 0) {
						// DoingQuickMove > 0 only asks whether a move exists, so it returns true
						// without moving anything.
						if (DoingQuickMove > 0) {
							return true;
						}
						UndoSelection();
						_game.GetAnim().SetupMoveNCardsFromTableauToTableau(1, a, b, 0.5f);
						_game.GetAnim().DontPlayNextAnimSound(2);
						_game.GetAnim().SetFinishCB(AcesUpCheckGameOver);
						return true;
					}
				}
				/* no empty spaces */
				return false;
			}

			if (DoingQuickMove > 0) {
				return true;
			}

			// The selection is undone before the animated move is queued, and AcesUpCheckGameOver
			// runs when the move finishes.
			UndoSelection();
			_game.GetAnim().SetupMoveNCardsFromTableauToFoundation(1, a, 0, 0.5f, false);
			_game.GetAnim().DontPlayNextAnimSound(2);
			_game.GetAnim().SetFinishCB(AcesUpCheckGameOver);

			return true;
		}

		/* this function only in Solitaire.Core */
		public bool AcesUpCheckGameOver(int v1, int v2, sbyte checkOnly)
		{
			if (GenCurrent.Foundations.NumGroups <= 0) {
				Engine.Log.Error("No foundations.");
				return false;
			}
			// Exactly 52 foundation cards ends the game.
			if (GenCurrent.Foundations[0]._vars.NumCards == 52) {
				GameOver();
				return true;
			}
			// At 48 or more on the foundation, the top card of the first non-empty tableau is
			// moved and this method is set as the finish callback again. The sweep continues one
			// card at a time until the count reaches 52 or no tableau has cards.
			if (GenCurrent.Foundations[0]._vars.NumCards >= 52-4) {
				for (int a=0; a < GenCurrent.Tableaus.NumGroups; a++) {
					if (GenCurrent.Tableaus[a]._vars.NumCards > 0) {
						_game.GetAnim().SetupMoveNCardsFromTableauToFoundation(1, a, 0, 0.1f, true);
						_game.GetAnim().SetFinishCB(AcesUpCheckGameOver);
						return true;
					}
				}
			}

			return false;
		}


		/* 
		*	Golf
		*/


		public void GolfSetup()
		{
			ref SelectionRule selPickup = ref GenCurrent.Vars.SelPickupRule;
			ref SelectionRule selDrop = ref GenCurrent.Vars.SelDropRule;

			SetCardScale(GGLSX(), GGLSY());

			Clear();
			// 52 cards with 36 dealt. GolfPreDealFunc sends the last dealt card to the foundation,
			// and StdGameOverCheckCB serves as the autoplay step.
			SetAttrs(52, 36, DealType.AllCardsFaceUp, 1.0f);
			SetDealSetupFunc(StdDealToTableaus);
			SetPreDoDealFunc(GolfPreDealFunc);
			SetSelectionFunc(GolfSelection);
			SetAutoplayFunc(StdGameOverCheckCB);

			selPickup.TableauRule = GS_ONE_ONLY;
			selDrop.FoundationRule = GS_ANY_SUIT_UP_OR_DOWN;
			StdSetNTableausPosition(7, 0f, GTL.FndY + GGLY_CH(0), _loadCards.CardWidth * 0.2f, true, 5);

			// The single 52-card foundation is aligned with tableau 2 and offset by three card
			// heights from the tableau row; the deck shares its row, aligned with tableau 4.
			StdSetNFoundationsPosition(1, 52, GenCurrent.Tableaus[2]._vars.Pos.X, GenCurrent.Tableaus[0]._vars.Pos.Y - _loadCards.CardHeight * 3, 0, 0, 0, 0, CardsCore.Cards.Rank.Zero);
			GenCurrent.Vars.RankWrapped = true;
			StdSetDeckPos(GenCurrent.Tableaus[4]._vars.Pos.X, GenCurrent.Foundations[0]._vars.Pos.Y, 2, false);
			GenCurrent.Deck._vars.RotateReverse = true;
			GenCurrent.Vars.QuickMoveCheckType = 1;

			FinishedInit(); /* in Solitaire.Core */
		}

		/* this function only in Solitaire.Core */
		public bool GolfPreDealFunc(int v1, int v2, sbyte checkOnly)
		{
			// Only the last card of the deal is redirected to the foundation; every other place
			// stays as the deal setup left it.
			GenCurrent.Deal.Place[GenCurrent.Deal.Cards.Length - 1] = GP_FOUNDATION;
			return true;
		}

		/* this function only in Solitaire.Core */
		public bool GolfSelection(sbyte button, bool down, sbyte checkOnly)
		{
			if (StdSelectionPickup(button, down, checkOnly, GP_TABLEAU) == true) {
				return true;
			}
			// Tableau cards are lifted one at a time and can only be dropped on the foundation,
			// under the any-suit up-or-down rule.
			if (StdSelectionDrop(button, down, checkOnly, GP_FOUNDATION) > 0) {
				return true;
			}

			if (GamesClickedOnDeck(button, down, checkOnly) == false) {
				return false;
			}

			// A deck click turns one card onto the foundation and then checks for game over; on an
			// empty deck the click is consumed.
			if (GenCurrent.Deck._vars.NumCards > 0) {
				_game.GetAnim().SetupMoveNCardsFromDeckToFoundation(1, 0, 0.5f);
				_game.GetAnim().SetFinishCB(StdGameOverCheckCB);
			}

			return true;
		}

		/* 
		*	Kings
		*/


		public void KingsSetup()
		{
			ref SelectionRule selPickup = ref GenCurrent.Vars.SelPickupRule;
			ref SelectionRule selDrop = ref GenCurrent.Vars.SelDropRule;

			SetCardScale(GGLSX(), GGLSY());

			Clear();
			// All 104 cards are dealt, and the deck is removed after the deal.
			SetAttrs(104, 104, DealType.AllCardsFaceUp, 1.0f);
			selPickup.TableauRule = GS_ONE_ONLY;
			selDrop.FoundationRule = GS_FOUNDATION_ANY_UP;
			selDrop.TableauRule = GS_ANY_SUIT_UP_OR_DOWN;
			selDrop.TableauSpaceRule = GS_NO_RULE;
			SetDealSetupFunc(KingsSetupDeal);
			SetSelectionFunc(KingsSelection);
			SetAutoplayFunc(StdAutoplay);

			StdSetNFoundationsPosition(8, 13, 0, GTL.FndY, _loadCards.CardWidth * 0.1f, 0, 1, 1, CardsCore.Cards.Rank.AceLow);
			GenCurrent.Vars.TableauShowSpaces = true;
			StdSetNTableausPosition(8, 0f, GTL.TabY, _loadCards.CardWidth * 0.1f, true, null);
			StdSetDeckPos(GenCurrent.Foundations[0]._vars.Pos.X, GTL.NearBottomY, 2, false);
			GenCurrent.Vars.RemoveDeckAfterDeal = true;

			FinishedInit(); /* in Solitaire.Core */
		}

		/* this function only in Solitaire.Core */
		public bool KingsSetupDeal(int v1, int v2, sbyte checkOnly)
		{
			Deal deal = GenCurrent.Deal;
			int a,b,c;
			// lastCardAdded[b] holds the highest rank dealt onto foundation b, with 0 meaning
			// empty.
			CardsCore.Cards.Rank[] lastCardAdded = new CardsCore.Cards.Rank[8];

			if (GenCurrent.InitOk == false || deal.Cards.Length <= 0) {
				return false;
			}

			if (GenCurrent.Deck._vars.NumCards < deal.Cards.Length) {
				return false;
			}

			for (a=0; a<8; a++) {
				lastCardAdded[a] = 0;
			}

			a = 0;
			// Deck cards are read from index 103 down to 0, while column a cycles 0-7 with each
			// card.
			for (c=0; c < 104; c++) {
				deal.Cards[c].FaceUp = true;
				GetCardSuitAndRank(GenCurrent.Deck.GetCard(103-c), GenCurrent.Vars.AcesHigh, out CardsCore.Cards.Suit thisSuit, out CardsCore.Cards.Rank thisRank);
				// An ace goes to the first empty foundation, whatever the column; setting b to 8
				// ends the search.
				if (thisRank == CardsCore.Cards.Rank.AceLow) {
					for (b=0; b < 8; b++) {
						if (lastCardAdded[b] == 0) {
							deal.Place[c] = GP_FOUNDATION + b;
							lastCardAdded[b] = CardsCore.Cards.Rank.AceLow;
							b = 8;
						}
					}
				} else if (thisRank == lastCardAdded[a] + 1) {
					deal.Place[c] = GP_FOUNDATION + a;
					lastCardAdded[a] = thisRank;
				} else {
					deal.Place[c] = GP_TABLEAU + a;
				}
				a++;
				if (a >= 8) {
					a = 0;
				}
			}

			return true;
		}

		/* this function only in Solitaire.Core */
		public bool KingsSelection(sbyte button, bool down, sbyte checkOnly)
		{
			// Tableau cards can be lifted or dropped, but the foundation only accepts drops.
			if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU) == true) {
				return true;
			} else if (StdSelectionDrop(button, down, checkOnly, GP_FOUNDATION) > 0) {
				return true;
			}

			return false;
		}

		/* 
		*	Queen Of Italy
		*/


		public void QueenOfItalySetup()
		{
			ref SelectionRule selPickup = ref GenCurrent.Vars.SelPickupRule;
			ref SelectionRule selDrop = ref GenCurrent.Vars.SelDropRule;
			float[] spaceMult = new float[1];

			SetCardScale(GGLSX(), GGLSY());

			Clear();
			// Queen of Italy deals 15 cards and Blondes and Brunettes deals 20; both share the
			// rest of this setup.
			if (CurrentGame == GG_QUEEN_OF_ITALY) {
				SetAttrs(104, 15, DealType.AllCardsFaceUp, 1.0f);
			} else if (CurrentGame == GG_BLONDES_AND_BRUNETTES) {
				SetAttrs(104, 20, DealType.AllCardsFaceUp, 1.0f);
			}
			selPickup.TableauRule = GS_ONE_ONLY;
			selPickup.WasteRule = GS_NO_RULE;
			selPickup.ReserveRule = GS_ONE_ONLY;
			// Reserve and waste can be lifted from but not dropped on. TableauSpaceRule is
			// GS_SPACE_NOT_FILLED because QueenOfItalyAutoPlay fills empty tableaus itself.
			selDrop.FoundationRule = GS_FOUNDATION_ALTERNATE_UP;
			selDrop.TableauRule = GS_ALTERNATE_DOWN;
			selDrop.TableauSpaceRule = GS_SPACE_NOT_FILLED;
			selDrop.WasteRule = GS_DISABLE;
			selDrop.ReserveRule = GS_DISABLE;
			SetDealSetupFunc(QueenOfItalySetupDeal);
			SetSelectionFunc(QueenOfItalySelection);
			SetAutoplayFunc(QueenOfItalyAutoPlay);
			if (CurrentGame == GG_BLONDES_AND_BRUNETTES) {
				SetPostDealFunc(QueenOfItalyFinishDeal);
			}

			StdSetNFoundationsPosition(8, 13, 0, GTL.TabY, GGLX_CW(0), 0, 1, 1, CardsCore.Cards.Rank.Zero);
			// The tableau row sits 1.2 card heights from the foundations on mobile and 1.5 card
			// heights otherwise.
			if (IsMobileLayout() == true) {
				spaceMult[0] = 1.2f;
			} else {
				spaceMult[0] = 1.5f;
			}
			GenCurrent.Vars.TableauShowSpaces = true;
			StdSetNTableausPosition(9, 0, GTL.TabY - _loadCards.CardHeight * spaceMult[0], GGLX_CW(1), true, null);
			StdSetDeckPos(GenCurrent.Foundations[7]._vars.Pos.X, GTL.FndY, 2, false);
			GenCurrent.Deck._vars.RotateReverse = true;
			StdSetWastePos(GenCurrent.Foundations[6]._vars.Pos.X - GGLX_CW(2), GTL.FndY, 1, true, null, true);
			StdSetupReserve(1, false, true, false, false);
			StdSetSingleReservePos(GenCurrent.Foundations[0]._vars.Pos.X, GTL.FndY, 12);
			// The foundation rank stays 0 until a card is chosen or dealt to set it.
			SetFoundationRank(0);

			GenCurrent.Vars.QuickCheckFoundationsFirst = true;
			// CVar1 is the phase: 0 waits for the starting card, 1 is that card moving, and 2 is
			// normal play with autoplay on.
			GenCurrent.Vars.CVar1 = 0;

			FinishedInit(); /* in Solitaire.Core */
		}

		/* this function only in Solitaire.Core */
		public bool QueenOfItalySetupDeal(int v1, int v2, sbyte checkOnly)
		{
			Deal deal = GenCurrent.Deal;
			int startReserveCard = 0, a;

			if (GenCurrent.InitOk == false || deal.Cards.Length <= 0) {
				return false;
			}

			if (GenCurrent.Deck._vars.NumCards < deal.Cards.Length) {
				return false;
			}

			if (CurrentGame == GG_QUEEN_OF_ITALY) {
				// The first startReserveCard cards go to the reserve and the rest go to tableaus
				// from 0 up. For Queen of Italy's 15 cards, cards 0-10 go to the reserve and 11-14
				// go to tableaus 0-3.
				startReserveCard = 11;
			} else if (CurrentGame == GG_BLONDES_AND_BRUNETTES) {
				startReserveCard = 10;
			}

			for (a=0; a < deal.Cards.Length; a++) {
				if (a < startReserveCard) {
					deal.Place[a] = GP_RESERVE;
				} else {
					deal.Place[a] = GP_TABLEAU + a - startReserveCard;
				}
				deal.Cards[a].FaceUp = true;
			}

			/* put one card on the waste to start off with if we're playing blondes and brunettes */
			if (CurrentGame == GG_BLONDES_AND_BRUNETTES) {
				deal.Place[deal.Cards.Length - 1] = GP_FOUNDATION;
			}

			return false;
		}

		/* this function only in Solitaire.Core */
		public bool QueenOfItalySelection(sbyte button, bool down, sbyte checkOnly)
		{
			// Phase 0 applies only to Queen of Italy, because Blondes and Brunettes reaches phase
			// 2 in QueenOfItalyFinishDeal. Only tableaus 0-3, the four dealt to, can supply the
			// starting card.
			if (GenCurrent.Vars.CVar1 == 0) {
				/* at the start, the selected tableau card sets the foundation rank
					and is moved to the foundation */
				int tab = SelectedPlace - GP_TABLEAU;
				if (tab < 0 || tab >= 4) {
					return false;
				}
				if (GenCurrent.Tableaus[tab]._vars.NumCards != 1) {
					Engine.Log.Error("Should only be one card in tableau");
					return false;
				}

				SetFoundationRank(GetCardRank(GenCurrent.Tableaus[tab].GetCard(0), GenCurrent.Vars.AcesHigh));
				_game.GetAnim().SetupMoveNCardsFromTableauToFoundation(1, tab, 0, 0.5f, true);
				_game.GetAnim().SetFinishCB(QueenOfItalyFinishDeal);
				// Moving to phase 1 here means clicks made during the animation take the normal
				// path.
				GenCurrent.Vars.CVar1 = 1; // just to move out of this block
				return true;
			}

			/* normal operation for queen of italy */
			if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU) == true) {
				return true;
			} else if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_FOUNDATION) == true) {
				return true;
			} else if (StdSelectionPickup(button, down, checkOnly, GP_WASTE) == true) {
				return true;
			} else if (StdSelectionPickup(button, down, checkOnly, GP_RESERVE) == true) {
				return true;
			} else if (GamesClickedOnDeck(button, down, checkOnly) == false) {
				return false;
			}
			
			// A deck click turns one card onto the waste with QueenOfItalyAutoPlay as the
			// callback; on an empty deck it does nothing.
			if (GenCurrent.Deck._vars.NumCards <= 0) {
				return true;
			}
			GamesMoveNCardsFromDeckToWaste(1, QueenOfItalyAutoPlay, 0.6f);
			return true;
		}

		/* this function only in Solitaire.Core */
		public bool QueenOfItalyFinishDeal(int v1, int v2, sbyte checkOnly)
		{
			short num = 0;
			Deal deal = GenCurrent.Deal;

			// For Blondes and Brunettes, the card dealt to the foundation sets the rank, then
			// autoplay starts at phase 2.
			if (CurrentGame == GG_BLONDES_AND_BRUNETTES) {
				SetFoundationRank(GetCardRank(GenCurrent.Foundations[0].GetCard(0), GenCurrent.Vars.AcesHigh));
				GenCurrent.Vars.CVar1 = 2;
				QueenOfItalyAutoPlay(v1, v2, checkOnly);
				return false;
			}
			
			// For Queen of Italy, a new deal is built with one face-up card for each empty
			// tableau, in index order. Example: if tableaus 0-3 held cards and tableau 1's card
			// was chosen, the six cards go to tableaus 1, 4, 5, 6, 7 and 8.
			for (short a=0; a<GenCurrent.Tableaus.NumGroups; a++) {
				if (GenCurrent.Tableaus[a]._vars.NumCards == 0) {
					num = (short)(num + 1);
				}
			}
			ReSetupDeal(num);
			num = 0;
			for (int a=0; a<GenCurrent.Tableaus.NumGroups; a++) {
				if (GenCurrent.Tableaus[a]._vars.NumCards == 0) {
					deal.Cards[num].FaceUp = true;
					deal.Place[num] = (short)(GP_TABLEAU + a);
					num = (short)(num + 1);
				}
			}

			_game.GetAnim().SetupFromDeal(false);
			_game.GetAnim().SetFinishCB(null);
			GenCurrent.Vars.CVar1 = 2; // so we only call this function once

			return false;
		}

		/* this function only in Solitaire.Core */
		public bool QueenOfItalyAutoPlay(int v1, int v2, sbyte checkOnly)
		{
			Options.GameOptions gameOptions = _game.GetOptions(false).GetGameOptionsForCurrentGame().GameOptions;
			// Autoplay stays off until phase 2.
			if (GenCurrent.Vars.CVar1 < 2) {
				return false;
			}

			// Each empty tableau is refilled one card at a time, and each move reruns this method.
			// Queen of Italy takes from the waste before the deck, while Blondes and Brunettes
			// takes from the deck first.
			for (short a=0; a<GenCurrent.Tableaus.NumGroups; a++) {
				if (GenCurrent.Tableaus[a]._vars.NumCards == 0) {
					if (CurrentGame == GG_QUEEN_OF_ITALY) {
						if (GenCurrent.Waste._vars.NumCards > 0) {
							_game.GetAnim().SetupMoveNCardsFromWasteToTableau(1, a, 0.3f);
							_game.GetAnim().SetFinishCB(QueenOfItalyAutoPlay);
							return false;
						} else if (GenCurrent.Deck._vars.NumCards > 0) {
							_game.GetAnim().SetupMoveNCardsFromDeckToTableau(1, a, 0, 0.3f);
							_game.GetAnim().SetFinishCB(QueenOfItalyAutoPlay);
							return false;
						}
					} else if (CurrentGame == GG_BLONDES_AND_BRUNETTES) {
						if (GenCurrent.Deck._vars.NumCards > 0) {
							_game.GetAnim().SetupMoveNCardsFromDeckToTableau(1, a, 0, 0.3f);
							_game.GetAnim().SetFinishCB(QueenOfItalyAutoPlay);
							return false;
						} else if (GenCurrent.Waste._vars.NumCards > 0) {
							_game.GetAnim().SetupMoveNCardsFromWasteToTableau(1, a, 0.3f);
							_game.GetAnim().SetFinishCB(QueenOfItalyAutoPlay);
							return false;
						}
					}
				}
			}

			// Once no tableau needs filling, the game-over check runs. If the game is not over and
			// autoplay is allowed, reserve moves are tried before tableau moves.
			if (CheckGameOver() == true) {
				GameOver();
				return true;
			} else if (gameOptions.AutoplayLevel == 0) {
				return false;
			}
			if (StdCheckAutoplayFromReserve(-1, 1, QueenOfItalyAutoPlay) == true) {
				return false;
			}
			StdCheckAutoplayFromTableaus(-1, 0, QueenOfItalyAutoPlay);
			return false;
		}

	}
}

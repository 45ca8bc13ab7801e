/*
 * Sets up and runs the Crescent layout, and provides shared helpers for reading the current
 * selection and for moving cards between deck and waste. CresentSetup registers the deal,
 * selection and autoplay callbacks and places eight foundations and sixteen tableaus on an arc.
 * CresentSetupDeal then assigns every card a place. A deck click in CresentSelection lifts the
 * bottom card of each pile of two or more into the deck and tags it with its source pile;
 * CresentFinishRotation then returns those cards to the tops of the same piles and hands over to
 * autoplay. GenCurrent.Vars.CVar1 counts the deck clicks left and also decides the deck card space
 * chosen by GamesUpdateDeckCardSpaceForGame.
 */
namespace Solitaire.Core
{
	public partial class GenClass
	{
		public void CresentSetup()
		{
			// Both rules are taken by reference, so the assignments below write straight into
			// GenCurrent.Vars.
			ref SelectionRule SelPickupRule = ref GenCurrent.Vars.SelPickupRule;
			ref SelectionRule SelDropRule = ref GenCurrent.Vars.SelDropRule;

			SetCardScale(GGLSX(), GGLSY());
			Clear();
			GenCurrent.Vars.RankWrapped = true;
			SetAttrs(104, 104, GenClass.DealType.AllCardsFaceUp, 1.0f);
			SetDealSetupFunc(new GEN_PROC_CB(this.CresentSetupDeal));
			SetSelectionFunc(new GEN_SELECTION_CB(this.CresentSelection));
			SetAutoplayFunc(new GEN_PROC_CB(this.CresentAutoplay));

			// Only single tableau cards can be picked up and foundation cards never can; drops
			// follow the same-suit up-or-down tableau rule, any card may go on an empty tableau,
			// and the foundations use the four-up, four-down rule.
			SelPickupRule.TableauRule = GS_ONE_ONLY;
			SelPickupRule.FoundationRule = GS_DISABLE;
			SelDropRule.TableauRule = GS_SAME_SUIT_UP_DOWN;
			SelDropRule.TableauSpaceRule = GS_NO_RULE;
			SelDropRule.FoundationRule = GS_FOUNDATION_FIRST_4_UP_LAST_4_DOWN;

			StdSetNFoundationsPosition(8, 13, GGLX_CW(0), -GGLY_CH(0), GGLX_CW(1), 0, 0, 2, CardsCore.Cards.Rank.AceLow);
			// Foundations 4–7 take the X of foundations 0–3 and are offset in Y by one card height
			// plus a GGLY(1) gap, so each pair shares a column; RefreshAlignmentNow reapplies the
			// layout at the new position.
			for (int i = 4; i < 8; i++)
			{
				GenCurrent.Foundations[i]._vars.Pos.X = GenCurrent.Foundations[i - 4]._vars.Pos.X;
				GenCurrent.Foundations[i]._vars.Pos.Y = GenCurrent.Foundations[i - 4]._vars.Pos.Y - _loadCards.CardHeight * (1 + GGLY(1));
				GenCurrent.Foundations[i].RefreshAlignmentNow();
			}
			_game.GetSolCards().DoSetSpaceRank(CardsCore.Cards.Rank.AceLow, GP_FOUNDATION);
			_game.GetSolCards().DoSetSpaceRank(CardsCore.Cards.Rank.King, 11);

			StdSetNTableausPosition(16, 0, 0, 0.1f, true, null);
			for (int i = 0; i < 16; i++)
			{
				CardsCore.CardGroup tableau = GenCurrent.Tableaus[i];
				// Spreads the 16 piles over a 240 degree arc in 16 degree steps, converted to
				// radians: pile 0 sits at -120 degrees, pile 7 at -8, pile 15 at +120. Sin drives
				// X and cos drives Y.
				float angle = (((float)i) * 240.0f / 15 - 120) * 0.017453293f;
				tableau._vars.Pos.X = (float)(System.Math.Sin(angle) * _loadCards.CardWidth * GGLX(2) + _loadCards.CardWidth * GGLX(3));
				tableau._vars.Pos.Y = (float)(System.Math.Cos(angle) * GGLY_CH(2) + _loadCards.CardHeight * 0.5f - GGLY_CH(3));
				tableau.SetAlignment(CardsCore.CardGroup.AlignType.Stacked, 0, 0, 0, 0, 0);
			}
			StdSetDeckPos(GGLX_CW(4), -GGLY_CH(4), 1, false);
			GenCurrent.Vars.QuickCheckFoundationsFirst = true;
			// CVar1 is the number of deck clicks left and must be set before
			// GamesUpdateDeckCardSpaceForGame, which reads it to pick the deck card space.
			GenCurrent.Vars.CVar1 = 3;
			this.GamesUpdateDeckCardSpaceForGame(true);
			this.FinishedInit();
		}

		public bool CresentSetupDeal(int v1, int v2, sbyte checkOnly)
		{
			GenClass.Deal Deal = GenCurrent.Deal;
			int pile = 0;
			// Fails if setup has not finished, the deal is empty, or the deck holds fewer cards
			// than the deal needs.
			if (!GenCurrent.InitOk || Deal.Cards.Length <= 0 || GenCurrent.Deck._vars.NumCards < Deal.Cards.Length)
			{
				Engine.Log.ErrorInternalError(null);
				return false;
			}
			// Per-suit flags: only the first ace and the first king of each suit leave the tableau
			// deal, and any repeat of the same suit falls through to the piles.
			bool[] ss = new bool[4];
			bool[] ff = new bool[4];
			for (int i = 0; i < Deal.Cards.Length; i++)
			{
				CardsCore.Cards.Suit suit;
				CardsCore.Cards.Rank rank;
				// Deal slot i takes the deck card at index Length-1-i, so the deck is read from
				// its last card backward.
				GetCardSuitAndRank(GenCurrent.Deck.GetCard(Deal.Cards.Length - i - 1), GenCurrent.Vars.AcesHigh, out suit, out rank);

				if (rank == CardsCore.Cards.Rank.AceLow && ss[(int)suit] == false)
				{
					Deal.Place[i] = (short)(GP_FOUNDATION + (sbyte)suit);
					Deal.Cards[i].FaceUp = true;
					ss[(int)suit] = true;
				}
				else if (rank == CardsCore.Cards.Rank.King && ff[(int)suit] == false)
				{
					// Kings go to places 14 to 17, one for each suit value.
					Deal.Place[i] = (short)(14 + (sbyte)suit);
					Deal.Cards[i].FaceUp = true;
					ff[(int)suit] = true;
				}
				else
				{
					Deal.Place[i] = (short)(GP_TABLEAU + pile);
					Deal.Cards[i].FaceUp = true;
					// Round-robin over the tableaus: with 16 piles, the 17th ordinary card wraps
					// back to pile 0.
					pile++;
					if (pile >= GenCurrent.Tableaus.NumGroups)
						pile = 0;
				}
			}
			return true;
		}

		public bool CresentSelection(sbyte button, bool down, sbyte checkOnly)
		{
			if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
				return true;
			if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_FOUNDATION))
				return true;

			if (this.GamesClickedOnDeck(button, down, checkOnly))
			{
				// With no clicks left the click is reported as handled but nothing moves.
				if (GenCurrent.Vars.CVar1 <= 0)
					return true;
				// Decrementing before the update lets the deck space change as soon as the last
				// click is spent. From 3 the count goes 2, 1, 0, and at 0 the space switches from
				// 1 to 2.
				GenCurrent.Vars.CVar1--;
				this.GamesUpdateDeckCardSpaceForGame(true);

				if (checkOnly > 0)
					Engine.Log.ErrorInternalError(null);
				int count = 0;
				// Pass 0 counts the piles with at least two cards so the animation batch opens at
				// the right size. Pass 1 adds each such pile's bottom card (index 0) to that
				// batch, bound for the deck. Piles with a single card are left alone.
				for (int pass = 0; pass < 2; pass++)
				{
					if (pass == 1 && count > 0)
					{
						_game.GetCards().AnimMoveCardsBetweenGroupsBegin(count, 1, 0.5f, null);
					}
					for (int incoming = 0; incoming < GenCurrent.Tableaus.NumGroups; incoming++)
					{
						CardsCore.CardGroup pile = GenCurrent.Tableaus[incoming];
						if (pile.GetNumCards() >= 2)
						{
							if (pass == 0)
							{
								count++;
							}
							else
							{
								CardsCore.Card card = pile.GetCard(0);
								if (card.GetUserData2() != 0)
									Engine.Log.NoteBad("UD1 = " + card.GetUserData2().ToString());

								// The tag 100 + pile index records where the card came from. The
								// 100 offset keeps 0 free to mean untagged, which both the check
								// above and CresentFinishRotation rely on.
								card.SetUserData2(100 + incoming);

								_game.GetCards().AnimMoveCardsBetweenGroupsAddCard(pile, 0, GenCurrent.Deck, -1, false, false);
							}
						}
					}
					if (pass == 1 && count > 0)
					{
						_game.GetCards().AnimMoveCardsBetweenGroupsEnd(true);
						// When the lift animation ends, CresentFinishRotation puts the cards back.
						_game.GetAnim().SetFinishCB(new GEN_PROC_CB(this.CresentFinishRotation));
					}
				}
			}
			// A deck click that started a rotation also ends here with false.
			return false;
		}

		public bool CresentFinishRotation(int v1, int v2, sbyte checkOnly)
		{
			if (GenCurrent.Deck.GetNumCards() <= 0)
			{
				Engine.Log.ErrorInternalError(null);
				return false;
			}
			
			// Every deck card is checked before any animation starts, so one bad tag aborts with
			// nothing moved. Example: tag 105 maps to pile 5, while tag 0 maps to -100 and fails.
			for (int i = 0; i < GenCurrent.Deck.GetNumCards(); i++)
			{
				CardsCore.Card card = GenCurrent.Deck.GetCard(i);
				int incoming = -1;
				if (card != null)
					incoming = card.GetUserData2() - 100;
				if (incoming < 0 || incoming >= GenCurrent.Tableaus.NumGroups)
				{
					Engine.Log.Error("Bad UD2 in card " + i.ToString() + ": " + card.GetUserData2().ToString());
					return false;
				}
			}
			_game.GetCards().AnimMoveCardsBetweenGroupsBegin(GenCurrent.Deck.GetNumCards(), 1, 0.5f, null);
			// Walks from the last deck card to the first and adds each one to the top (-1) of its
			// recorded pile with its tag cleared, so a pile's former bottom card becomes its top
			// card.
			for (int i = GenCurrent.Deck.GetNumCards() - 1; i >= 0; i--)
			{
				CardsCore.Card card = GenCurrent.Deck.GetCard(i);
				int incoming = -1;
				if (card != null)
					incoming = card.GetUserData2() - 100;
				if (incoming >= 0 && incoming < GenCurrent.Tableaus.NumGroups)
				{
					card.SetUserData2(0);
					_game.GetCards().AnimMoveCardsBetweenGroupsAddCard(GenCurrent.Deck, i, GenCurrent.Tableaus[incoming], -1, true, false);
				}
				else
				{
					Engine.Log.ErrorInternalError(null);
					return false;
				}
				
			}
			_game.GetCards().AnimMoveCardsBetweenGroupsEnd(true);
			// Autoplay runs only after the cards are back on the piles.
			_game.GetAnim().SetFinishCB(new GEN_PROC_CB(this.CresentAutoplay));

			return true;
		}

		public bool CresentAutoplay(int v1, int v2, sbyte checkOnly)
		{
			return StdAutoplay(v1, v2, checkOnly);
		}

		public short GetSelPlace(sbyte checkOnly)
		{
			// A positive checkOnly reads the PickedUp snapshot, otherwise the live selection; the
			// other GetSel helpers below split the same way.
			if (checkOnly > 0)
				return this.GenCurrent.Selection.PickedUp.FromPlace;
			return this.GenCurrent.Selection.FromWhere;
		}

		public short GetSelNumCards(sbyte checkOnly)
		{
			if (checkOnly > 0)
				return (short)(this.GenCurrent.Selection.PickedUp.NumCards);
			return (short)(this.GenCurrent.Selection.CardGroup._vars.NumCards);
		}

		public bool GetSelCard(int cardNum, out CardsCore.Cards.Suit suit, out CardsCore.Cards.Rank rank, bool? acesHigh, sbyte checkOnly)
		{
			// A null acesHigh falls back to the game's own AcesHigh setting.
			if (!acesHigh.HasValue)
				acesHigh = this.GenCurrent.Vars.AcesHigh;
			if (checkOnly > 0)
			{
				if (cardNum < 0 || cardNum >= this.GenCurrent.Selection.PickedUp.NumCards)
				{
					Engine.Log.Error("No picked up card " + cardNum.ToString() + " (num: " + this.GenCurrent.Selection.PickedUp.NumCards.ToString() + ").");
					suit = CardsCore.Cards.Suit.Unset;
					rank = CardsCore.Cards.Rank.Unset;
					return false;
				}
				suit = (CardsCore.Cards.Suit)this.GenCurrent.Selection.PickedUp.TinyCards[cardNum].Suit;
				rank = (CardsCore.Cards.Rank)this.GenCurrent.Selection.PickedUp.TinyCards[cardNum].Rank;
				// AceLow is reported as AceHigh when aces are high, so callers compare against the
				// promoted rank.
				if (rank == CardsCore.Cards.Rank.AceLow && acesHigh.Value)
					rank = CardsCore.Cards.Rank.AceHigh;
				return true;
			}
			CardsCore.Card card = this.GenCurrent.Selection.CardGroup.GetCard(cardNum);
			if (card == null)
			{
				Engine.Log.Error("No card " + cardNum.ToString() + " (num: " + this.GenCurrent.Selection.CardGroup.GetNumCards().ToString() + ").");
				suit = CardsCore.Cards.Suit.Unset;
				rank = CardsCore.Cards.Rank.Unset;
				return false;
			}
			suit = card._suit;
			rank = card._rank;
			if (rank == CardsCore.Cards.Rank.AceLow && acesHigh.Value)
				rank = CardsCore.Cards.Rank.AceHigh;
			return true;
		}

		public bool GetSelCard(int cardNum, out sbyte suit, out sbyte rank, bool? acesHigh, sbyte checkOnly)
		{
			CardsCore.Cards.Suit ssuit;
			CardsCore.Cards.Rank rrank;
			if (!this.GetSelCard(cardNum, out ssuit, out rrank, acesHigh, checkOnly))
			{
				// Failure yields -1 for both outputs; on success the enum values are cast straight
				// to sbyte.
				suit = -1;
				rank = -1;
				return false;
			}
			suit = (sbyte)ssuit;
			rank = (sbyte)rrank;
			return true;
		}

		/// <summary>
		/// Unlike GetSelCard this returns the raw stored value with no ace promotion, and -1 when
		/// the index is out of range; GetSelCardRank works the same way for rank.
		/// </summary>
		public sbyte GetSelCardSuit(int cardNum, sbyte checkOnly)
		{
			if (checkOnly > 0)
			{
				if (cardNum < 0 || cardNum >= this.GenCurrent.Selection.PickedUp.NumCards)
				{
					Engine.Log.Error("No picked up card " + cardNum.ToString() + " (num: " + this.GenCurrent.Selection.PickedUp.NumCards.ToString() + ").");
					return -1;
				}
				return this.GenCurrent.Selection.PickedUp.TinyCards[cardNum].Suit;
			}
			CardsCore.Card card = this.GenCurrent.Selection.CardGroup.GetCard(cardNum);
			if (card == null)
			{
				Engine.Log.Error("No card " + cardNum.ToString() + " (num: " + this.GenCurrent.Selection.CardGroup.GetNumCards().ToString() + ").");
				return -1;
			}
			return (sbyte)(card._suit);
		}

		public sbyte GetSelCardRank(int cardNum, sbyte checkOnly)
		{
			if (checkOnly > 0)
			{
				if (cardNum < 0 || cardNum >= this.GenCurrent.Selection.PickedUp.NumCards)
				{
					Engine.Log.Error("No picked up card " + cardNum.ToString() + " (num: " + this.GenCurrent.Selection.PickedUp.NumCards.ToString() + ").");
					return -1;
				}
				return this.GenCurrent.Selection.PickedUp.TinyCards[cardNum].Rank;
			}
			CardsCore.Card card = this.GenCurrent.Selection.CardGroup.GetCard(cardNum);
			if (card == null)
			{
				Engine.Log.Error("No card " + cardNum.ToString() + " (num: " + this.GenCurrent.Selection.CardGroup.GetNumCards().ToString() + ").");
				return -1;
			}
			return (sbyte)(card._rank);
		}

		public bool GamesClickedOnDeck(sbyte button, bool down, sbyte checkOnly)
		{
			// True only on a button release with no cards selected and SelectedPlace equal to
			// GP_DECK; GamesClickedOnWaste applies the same test to GP_WASTE.
			if (this.GetSelNumCards(checkOnly) > 0 | down)
			{
				return false;
			}
			else if (this.SelectedPlace != GP_DECK)
			{
				return false;
			}
			return true;
		}

		public bool GamesClickedOnWaste(sbyte button, bool down, sbyte checkOnly)
		{
			if (this.GetSelNumCards(checkOnly) > 0 | down)
			{
				return false;
			}
			else if (this.SelectedPlace != GP_WASTE)
			{
				return false;
			}
			return true;
		}

		public void GamesMoveWasteToDeck()
		{
			this._game.GetAnim().SetupMoveNCardsFromWasteToDeck(this.GenCurrent.Waste._vars.NumCards, true, 0.3f);
		}

		public void GamesMoveNCardsFromDeckToWaste(int num, GEN_PROC_CB finishedFunc, float speed)
		{
			GenClass.Deck deck = this.GenCurrent.Deck;
			// With an empty deck the finish callback is called at once with zeros, so a chain
			// waiting on it still continues.
			if (deck._vars.NumCards <= 0)
			{
				if (finishedFunc != null)
					finishedFunc(0, 0, 0);
				return;
			}
			// Clamps the request to what the deck holds: asking for 3 with 2 cards moves 2.
			if (deck._vars.NumCards < num)
				num = deck._vars.NumCards;

			this._game.GetAnim().SetupMoveNCardsFromDeckToWaste(num, speed);
			this._game.GetAnim().SetFinishCB(finishedFunc);
		}

		public bool GamesSetFoundationRankToFirstCardInDeck_PreDoDealFunc(int v1, int v2, sbyte checkOnly)
		{
			// Reads the deck's last card, so the deck must hold at least one card when this runs.
			this.SetFoundationRank(this.GenCurrent.Deck.GetCard(this.GenCurrent.Deck._vars.NumCards - 1)._rank);
			return true;
		}

		public void GamesUpdateDeckCardSpaceForGame(bool force = false)
		{
			// A CVar1 of -1 turns updates off unless force is set.
			if ((-1) == this.GenCurrent.Vars.CVar1 && force == false)
				return;
			// Games in the first group always get space 1 and those in the second group always get
			// space 2. The third group depends on CVar1. Any other game is left unchanged.
			if (this.CurrentGame == GG_AUSTRALIAN_PATIENCE_EASIER ||
				this.CurrentGame == GG_CANFIELD ||
				this.CurrentGame == GG_CHINESE_SOLITAIRE ||
				this.CurrentGame == GG_CRUEL ||
				this.CurrentGame == GG_DOUBLE_KLONDIKE ||
				this.CurrentGame == GG_TRIPLE_KLONDIKE ||
				this.CurrentGame == GG_KLONDIKE ||
				this.CurrentGame == GG_KLONDIKE_EASIER ||
				this.CurrentGame == GG_LAS_VEGAS_EASIER ||
				this.CurrentGame == GG_OSMOSIS ||
				this.CurrentGame == GG_PEEK ||
				this.CurrentGame == GG_TUTS_TOMB ||
				this.CurrentGame == GG_UNLIMITED
				)
			{
				_game.GetSolCards().SetDeckCardSpace(1);
			}
			else if (
				this.CurrentGame == GG_ALTERNATIONS ||
				this.CurrentGame == GG_AUSTRALIAN_PATIENCE ||
				this.CurrentGame == GG_BREAKWATER ||
				this.CurrentGame == GG_BRISTOL ||
				this.CurrentGame == GG_COLEOPTER ||
				this.CurrentGame == GG_INTERCHANGE ||
				this.CurrentGame == GG_LAS_VEGAS ||
				this.CurrentGame == GG_NEW_YORK ||
				this.CurrentGame == GG_NUMBER_TEN ||
				this.CurrentGame == GG_THUMB_AND_POUCH ||
				this.CurrentGame == GG_TRI_PEAKS ||
				this.CurrentGame == GG_WANING_MOON ||
				this.CurrentGame == GG_WESTCLIFF
			)
			{
				_game.GetSolCards().SetDeckCardSpace(2);
			}
			else if (
				this.CurrentGame == GG_BLIND_ALLEYS ||
				this.IsGameACrazyQuiltGame() ||
				this.CurrentGame == GG_CRESENT ||
				this.CurrentGame == GG_FORTY_AND_EIGHT ||
				this.CurrentGame == GG_GAPS ||
				this.CurrentGame == GG_GARGANTUA ||
				this.CurrentGame == GG_HARP ||
				this.CurrentGame == GG_INTELLIGENCE ||
				this.CurrentGame == GG_LA_BELLE_LUCIE ||
				this.CurrentGame == GG_LA_NIVERNAISE ||
				this.CurrentGame == GG_THREE_SHUFFLES_AND_A_DRAW ||
				this.CurrentGame == GG_MONTE_CARLO ||
				this.CurrentGame == GG_PERSEVERANCE ||
				this.CurrentGameIsPyramidAOrB() ||
				this.CurrentGame == GG_STEPS ||
				this.CurrentGame == GG_TOURNAMENT
			)
			{
				// For Crescent, CVar1 starts at 3 and gives space 1; once the last deck click
				// brings it to 0, the space becomes 2.
				if (this.GenCurrent.Vars.CVar1 > 0)
					_game.GetSolCards().SetDeckCardSpace(1);
				else
					_game.GetSolCards().SetDeckCardSpace(2);
			}
		}

		public void ReSetupDeal(short numCards)
		{
			this.GenCurrent.Deal.Cards.Recreate(numCards);
		}

		public bool SetupSpreadedFan(CardsCore.CardGroup cg)
		{
			float v0;
			float v1;
			bool v2;
			CardsCore.CardGroup.AlignType t;
			if (cg == null)
			{
				Engine.Log.ErrorBadParameters(null);
				return false;
			}
			v0 = 2f;
			v1 = 0.5f;
			v2 = true;
			// Applies the spread-fan settings (2, 0.5, true), then confirms the group's alignment
			// really became HorzSpreadFan1 and reports a not-setup error otherwise.
			cg.SetSpreadFan1Vars(v0, v1, v2);
			if (cg.GetAlignType() != CardsCore.CardGroup.AlignType.HorzSpreadFan1)
			{
				Engine.Log.ErrorNotSetup(null);
				return false;
			}
			return true;
		}
	}
}

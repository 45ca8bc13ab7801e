/*
 * Game rules for several solitaire variants, written as members of GenClass. Each setup method
 * clears the layout, places its card groups, sets pickup and drop rules and registers deal,
 * selection and autoplay delegates; those delegates then read and change the shared GenCurrent
 * state (deck, deal, tableaus, fans, foundations, reserves, Vars.CVar1). Multi-step moves are
 * chained: a method starts one animation and registers a ...CB wrapper as the finish callback, and
 * the wrapper calls the method again, so the step repeats until it finds nothing left to do. The
 * Memory code builds a paired layout and flips, hides or removes face-up pairs. The Monte Carlo
 * code removes same-rank neighbours on a 5x5 grid and closes the gaps.
 */
using CardsCore;
using System.Collections.Generic;

namespace Solitaire.Core
{
    public partial class GenClass
    {
		/// <summary>
		/// Rebuilds the top deal.Cards.Length slots of the deck (index 103 downward) so that every
		/// card value there appears exactly twice. It then shuffles those slots and checks the
		/// result. It returns false if init failed, the deal is empty, the deck is shorter than the
		/// deal, the deck does not hold 52 distinct values, or the pairing check fails; v1 and v2
		/// are ignored.
		/// </summary>
		public bool MemoryDealFunc (int v1, int v2, sbyte checkOnly)
		{
            GenClass.Deal deal = GenCurrent.Deal;
            GenClass.Deck deck = GenCurrent.Deck;

            if (!GenCurrent.InitOk)
                return false;
            if (deal.Cards.Length <= 0)
                return false;

            if (deck._vars.NumCards < deal.Cards.Length)
                return false;

            // u collects, in deck order, the index of the first card of each distinct suit and
            // rank; num is how many distinct values have been found so far.
            int[] u = new int[104];
            int num = 0;
            int i = 0;
            for (i = 0; i < deck._vars.NumCards; i++)
            {
                Card c = deck.GetCard(i);
                bool clash = false;
				for (int j = 0; j < num; j++)
				{
					Card d = deck.GetCard(u[j]);
					if (c._suit == d._suit && c._rank == d._rank)
					{
						clash = true;
						// Setting j to num makes the loop condition fail, ending the scan after
						// the first duplicate.
						j = num; // break out of loop
					}
				}
				if (!clash)
				{
					u[num] = i;
					num++;
				}
            }

            // Exactly 52 distinct values must exist, otherwise the pairing below would draw from
            // an incomplete set.
            if (num != 52)
            {
                Engine.Log.ErrorInternalError();
                return false;
            }

            // Final pass
            int half = deal.Cards.Length / 2;
            // Slot 103 - i gets u[i] for the first half and u[i - half] for the second half, so
            // values are written twice. Example: 20 deal cards, half 10: slots 103..94 get u[0..9]
            // and slots 93..84 get u[0..9] again. With an odd length such as 21, u[10] is written
            // only once and the check below returns false, so the deal length must be even.
            for (i = 0; i < deal.Cards.Length; i++)
            {
                // Each dealt card goes to its own tableau (GP_TABLEAU + i), face down.
                deal.Place[i] = GP_TABLEAU + i;
				deal.Cards[i].FaceUp = false;
				Card c;
				if (i < half)
					c = deck.GetCard(u[i]);
				else
					c = deck.GetCard(u[i - half]);

				deck.GetCard(103 - i)
					.SetSuitAndRank(c._suit, c._rank);
            }

            // Shuffle some more
            int mem1, mem2;
			// Makes 104 random swaps between two different slots in the paired range. The redraw
			// of mem2 needs at least two deal cards, because with one it can never differ from
			// mem1.
			for (i = 0; i < 104; i++)
			{
				mem1 = (int)(Engine.RandomMain.Unsigned() % deal.Cards.Length);
				do { mem2 = (int)(Engine.RandomMain.Unsigned() % deal.Cards.Length);
				} while (mem2 == mem1);
				// Both values are copied to locals before either SetSuitAndRank call, so the
				// second write does not read an already overwritten card.
				Cards.Suit mem1Suit = deck.GetCard(103 - mem1)._suit;
				Cards.Rank mem1Rank = deck.GetCard(103 - mem1)._rank;
				Cards.Suit mem2Suit = deck.GetCard(103 - mem2)._suit;
				Cards.Rank mem2Rank = deck.GetCard(103 - mem2)._rank;
				deck.GetCard(103 - mem1).SetSuitAndRank(mem2Suit, mem2Rank);
				deck.GetCard(103 - mem2).SetSuitAndRank(mem1Suit, mem1Rank);
			}

			// Finally - do checks
			for (i = 0; i < deal.Cards.Length; i++)
			{
				// n counts the other slots holding the same card, capped at 2; every slot must
				// have exactly one twin (n == 1) or the deal is rejected.
				sbyte n = 0;
				int j = 0;
				for (j = 0; j < deal.Cards.Length; j++)
				{
					if (j == i)
						continue;

					if (n < 1 && CardsCore.Cards.AreCardsTheSame(deck.GetCard(103 - i), deck.GetCard(103 - j)))
						n = 1;
					else if (n == 1 && CardsCore.Cards.AreCardsTheSame(deck.GetCard(103 - i), deck.GetCard(103 - j)))
						n = 2;
				}
				if (n != 1)
				{
					Engine.Log.Error("Internal Error 2");
					return false;
				}
			}

			return true;
		}

        /// <summary>
        /// Click handler that turns one face-down single-card tableau face up. It allows at most
        /// two exposed cards at a time and does nothing while cards are held or on button release.
        /// </summary>
        public bool MemorySelection(sbyte button, bool down, sbyte checkOnly)
        {
			int n;
			int i;
         
			// Check number of singles already exposed
			n = 0;
			// An exposed card is a tableau holding exactly one card that is face up; n is the
			// number currently showing.
			for (i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
			{
				if (GenCurrent.Tableaus[i]._vars.NumCards == 1 && GenCurrent.Tableaus[i].GetCard(0)._faceUp)
					n++;
			}

			// No more than 2
			if (n > 1)
				return false;

			// Don't start off push on a button
			if (GetSelNumCards(checkOnly) > 0)
				return false;
			// Only a press acts. The held-card check above ensures nothing is being dragged.
			if (!down)
				return false;

			// Check it's a single card in tableau with card face down
			int n2 = SelectedPlace - GP_TABLEAU;
			// SelectedPlace must fall inside the tableau range, and the clicked tableau must hold
			// a single card.
			if (n2 < 0 || n2 >= GenCurrent.Tableaus.NumGroups)
				return false;
			if (SelectedCardNum < 0)
				return false;
			if (GenCurrent.Tableaus[n2]._vars.NumCards != 1)
				return false;
			// With none exposed, any single card in a tableau is face down and can be turned. With
			// one exposed, the click must be on a different, face-down card.
			if (n == 0)
			{
				_game.GetAnim().SetupTurnOverCardInTableau(n2, 0.3f, false);
			}
			else
			{
				// Didn't select card that's already exposed
				if (GenCurrent.Tableaus[n2].GetCard(0)._faceUp)
					return false; 

				_game.GetAnim().SetupTurnOverCardInTableau(n2, 0.3f, false);
			}

			return true;
        }

        /// <summary>
        /// Autoplay step. It empties the deck once; then, when exactly two cards are exposed, it
        /// starts removing them if they match or turning them back if they don't. With zero or one
        /// exposed it returns false and waits for the next click.
        /// </summary>
        public bool MemoryAutoplay(sbyte button, bool down, sbyte checkOnly)
        {
			// Get rid of initially exposed cards
			if (GenCurrent.Deck._vars.NumCards > 0)
			{
				// Zeroes both the count and the capacity, so the deck holds nothing after the
				// first autoplay.
				GenCurrent.Deck._vars.NumCards = 0;
				GenCurrent.Deck.SetMaxCardsToZero();
			}

			// Count tableaus with expose cards
			int n = 0;
			for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
			{
				if (GenCurrent.Tableaus[i]._vars.NumCards == 1 && GenCurrent.Tableaus[i].GetCard(0)._faceUp)
					n++;
			}

			// More than two exposed can't arise through MemorySelection, so it is treated as a
			// state with nothing to do.
			if (n > 2)
				return false;
			
			// Turn over any face up they they don't match
			if (n == 2)
			{
				Card c1 = null;
				Card c2 = null;
				for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
				{
					if (GenCurrent.Tableaus[i]._vars.NumCards == 1 && GenCurrent.Tableaus[i].GetCard(0)._faceUp)
					{
						// The first exposed tableau found fills c1 and the next fills c2; the
						// check below rejects a missing or identical reference.
						if (c1 == null)
							c1 = GenCurrent.Tableaus[i].GetCard(0);
						else
							c2 = GenCurrent.Tableaus[i].GetCard(0);
					}
				}

				if (c1 == null || c2 == null || ReferenceEquals(c1, c2))
				{
					Engine.Log.ErrorInternalError();
					return false;
				}

				// Each branch handles one card now and re-enters through its finish callback for
				// the other.
				if (CardsCore.Cards.AreCardsTheSame(c1, c2))
					return MemoryRemoveFaceUpCards(button, down, checkOnly);
				else
					return MemoryTurnCardsFaceDown(button, down, checkOnly);
			}

			return false;
        }

		/// <summary>
		/// The callback wrappers adapt the GEN_PROC_CB signature: v1 becomes the button and any v2
		/// greater than 0 means down.
		/// </summary>
		public bool MemoryAutoplayCB(int v1, int v2, sbyte checkOnly)
		{
			return MemoryAutoplay((sbyte)v1, v2 > 0, checkOnly);
		}
		public bool MemoryTurnCardsFaceDownCB(int v1, int v2, sbyte checkOnly)
		{
			return MemoryTurnCardsFaceDown((sbyte)v1, v2 > 0, checkOnly);
		}

		/// <summary>
		/// Turns the first exposed single face down and registers itself as the finish callback.
		/// The next call turns the other one, and the call after that finds n == 0 and returns
		/// false, ending the chain.
		/// </summary>
		public bool MemoryTurnCardsFaceDown (sbyte button, bool down, sbyte checkOnly)
		{
			// Check number of face up singles in tableau - could be one, or both
			int n = 0;
			int first = -1;
			for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
			{
				if (GenCurrent.Tableaus[i]._vars.NumCards == 1 && GenCurrent.Tableaus[i].GetCard(0)._faceUp)
				{
					if (first < 0)
						first = i;
					n++;
				}
			}
			if (n == 0)
				return false;

			// Only the first call of a chain sees two exposed cards. It presents the current frame
			// and pauses for 1.0 via SleepWithHang so the player can see the mismatched pair
			// before it flips.
			if (n == 2)
			{
				_program.PresentDisplay();
				Engine.Misc.SleepWithHang(1.0);
			}

			_game.GetAnim().SetupTurnOverCardInTableau(first, 0.3f, true);
			_game.GetAnim().SetFinishCB(new GEN_PROC_CB(MemoryTurnCardsFaceDownCB));

			return true;
		}

		/// <summary>
		/// Moves the first exposed single to reserve 0 and re-enters through
		/// MemoryRemoveFaceUpCardsCB until no exposed single remains. When every tableau is empty
		/// it ends the game instead.
		/// </summary>
		public bool MemoryRemoveFaceUpCards (sbyte button, bool down, sbyte checkOnly)
		{
			bool someStillExposed = false;

			// Check number of face up singles in tableau - could be one, or both
			int n = 0;
			int first = -1;
			for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
			{
				if (GenCurrent.Tableaus[i]._vars.NumCards == 1 && GenCurrent.Tableaus[i].GetCard(0)._faceUp)
				{
					if (first < 0)
						first = i;
					n++;
				}
				// Despite its name, someStillExposed is set by any non-empty tableau, face up or
				// down. This test comes before the n == 0 return so that the callback after the
				// last removal reaches GameOver.
				if (GenCurrent.Tableaus[i]._vars.NumCards > 0)
					someStillExposed = true;
			}

			if (!someStillExposed)
			{
				GameOver();
				return true;
			}

			if (n == 0)
				return false;

			// Wait a little bit to view cards before animation happens
			if (n == 2)
			{
				_program.PresentDisplay();
				Engine.Misc.SleepWithHang(1.0);
			}

			// Now have found the pair (or single) so send it to reserve
			_game.GetAnim().SetupMoveNCardsFromTableauToReserve(1, first, 0, 0.3f, true);
			_game.GetAnim().SetFinishCB(new GEN_PROC_CB(MemoryRemoveFaceUpCardsCB));		

			return true;
		}

		public bool MemoryRemoveFaceUpCardsCB(int v1, int v2, sbyte checkOnly)
		{
			return MemoryRemoveFaceUpCards((sbyte)v1, v2 > 0, checkOnly);
		}

		public int MemoryCalcScores ()
		{
			// 50 points per card in reserve 0, so each removed pair scores 100. Example: 8 pairs
			// gives 16 cards and 800 points.
			return GenCurrent.Reserves[0]._vars.NumCards * 50;
		}

		// ---------------------------------------------------------------------------------------------
		//
		// Monte Carlo
		//
		// ---------------------------------------------------------------------------------------------

		public void MonteCarloSetup()
		{
			// The ref locals point into GenCurrent.Vars, so the rule assignments below change the
			// live selection rules.
			ref SelectionRule pRule = ref GenCurrent.Vars.SelPickupRule;
			ref SelectionRule dRule = ref GenCurrent.Vars.SelDropRule;

			SetCardScale(GGLSX(), GGLSY());

			Clear();
			SetAttrs(52, 25, DealType.AllCardsFaceUp, 1.0f);

			SetDealSetupFunc(new GEN_PROC_CB(StdDealToTableaus));
			SetSelectionFunc(new GEN_SELECTION_CB(MonteCarloSelection));
			SetAutoplayFunc(new GEN_PROC_CB(MonteCarloAutoplayCB));

			// Only one card can be picked up. Drops have no built-in rule, because rank and
			// adjacency are checked in MonteCarloSelection.
			pRule.TableauRule = GS_ONE_ONLY; 
			dRule.TableauRule = GS_NO_RULE; 

			float posX = -_loadCards.CardWidth * 4.0f;
			float posY = GTL.FndY;

			// 5x5 - 25 tableaus
			float cardGapX = GGLX_CW(0);
			float cardGapY = GGLY_CH(0);
			GenCurrent.Vars.TableauShowSpaces = true;
			StdSetNTableausPosition(25, posX, posY, cardGapX, false, (short)2);

			// Set tableaus to correct positions
			float tempX = posX;
			float tempY = posY;
			// Places tableaus row by row. x advances by cardGapX, and after every fifth tableau (i
			// % 5 == 4) x resets and y steps down by cardGapY. Example: tableau 7 ends up in
			// column 2, row 1. This row-major order is the same one that xArr and yArr assume.
			for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
			{
				CardGroup t = GenCurrent.Tableaus[i];
				t._vars.Pos.X = tempX;
				t._vars.Pos.Y = tempY;
				tempX += cardGapX;
				if (i % 5 == 4) 
				{
					tempX = posX;
					tempY -= cardGapY;
				}
				t._vars.Align = CardGroup.AlignType.Stacked;
				t.RefreshAlignment(0, false, 0, 0, 0, 0, false);
			}

			// Now set deck and reserves
			StdSetDeckPos(GenCurrent.Tableaus[4]._vars.Pos.X + GGLX_CW(1),
				GenCurrent.Tableaus[0]._vars.Pos.Y, 1, false);
			// The deck goes one column right of tableau 4 at the height of the top row. The single
			// reserve goes one column left of tableau 0 at the height of tableau 24, the bottom
			// row.
			StdSetupReserve(1, false, false, true, false);
			StdSetSingleReservePos(GenCurrent.Tableaus[0]._vars.Pos.X - GGLX_CW(1),
				GenCurrent.Tableaus[24]._vars.Pos.Y);

			// Center cards
			List<CardGroup> allCards = new List<CardGroup>();
			for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
				allCards.Add(GenCurrent.Tableaus[i]);
			allCards.Add(GenCurrent.Deck);
			allCards.Add(GenCurrent.Reserves[0]);
			// All tableaus, the deck and the reserve are centred as one group, so the grid keeps
			// its shape.
			StdCenterCardGroups(allCards, true, true, true);

			// CVar1 is passed on through GamesUpdateDeckCardSpaceForGame. Monte Carlo keeps it at
			// 1 while the deck has cards and sets it to 0 once the deck is empty.
			GenCurrent.Vars.CVar1 = 1;
			GamesUpdateDeckCardSpaceForGame(true);

			FinishedInit();
		}

		/// <summary>
		/// Tries a pickup first. With one card held over a different, non-empty tableau of the same
		/// rank that is one of its eight neighbours, it drops the card and animates both cards to
		/// the reserve. Any other input is treated as a deck click, which compacts and refills the
		/// grid.
		/// </summary>
		public bool MonteCarloSelection(sbyte button, bool down, sbyte checkOnly)
		{
			if (StdSelectionPickup(button, down, checkOnly, GP_TABLEAU))
				return true;
			
			int to = SelectedPlace - GP_TABLEAU;
			Selection sel = GenCurrent.Selection;
			if (GetSelNumCards(checkOnly) == 1 && to >= 0 && to < GenCurrent.Tableaus.NumGroups)
			{
				CardGroup g = GenCurrent.Tableaus[to];
				if (g._vars.NumCards < 1)
					return false;

				if (SelectedPlace == sel.FromWhere)
					return false;

				CardsCore.Cards.Suit s;
				CardsCore.Cards.Rank r;
				GetCardSuitAndRank(g.GetCard(g._vars.NumCards - 1), false, out s, out r);
				// already know is face up, because DropCard will have checked that
				CardsCore.Cards.Suit selS;
				CardsCore.Cards.Rank selR;
				GetSelCard(0, out selS, out selR, false, checkOnly);

				// Check ranks are the same
				if (r != selR)
					return false;

				// Maps a tableau index to column (xArr) and row (yArr), the same as i % 5 and i /
				// 5. Example: index 12 gives column 2, row 2.
				int[] xArr = { 0, 1, 2, 3, 4,   0, 1, 2, 3, 4,  0, 1, 2, 3, 4,  0, 1, 2, 3, 4,  0, 1, 2, 3, 4 };
				int[] yArr = { 0, 0, 0, 0, 0,   1, 1, 1, 1, 1,  2, 2, 2, 2, 2,  3, 3, 3, 3, 3,  4, 4, 4, 4, 4 };
				int x1 = xArr[to];
				int y1 = yArr[to];

				int x2 = xArr[sel.FromWhere - GP_TABLEAU];
				int y2 = yArr[sel.FromWhere - GP_TABLEAU];

				// Check the cards are neighbours, diagonals included
				bool ok = false;
				// Same row - but one apart
				if (y2 == y1)
					if (x1 == x2 - 1 || x1 == x2 + 1)
						ok = true;

				// Same col - but one apart
				if (x2 == x1)
					if (y1 == y2 - 1 || y1 == y2 + 1)
						ok = true;

				// The diagonal case. Example: 6 (1,1) and 12 (2,2) differ by one in both axes, so
				// they pass. 4 (4,0) and 5 (0,1) are consecutive indices but not neighbours, so
				// they fail.
				if (x1 == x2 - 1 || x1 == x2 + 1)
					if (y1 == y2 - 1 || y1 == y2 + 1)
						ok = true;

				if (!ok)
					return false;

				// After a real drop the target tableau holds both cards, so two cards move from it
				// to reserve 0. The finish callback then checks for game over.
				if (StdSelectionDrop(button, down, checkOnly, GP_TABLEAU, false) > 0 && checkOnly == 0)
				{
					GenCurrent.Vars.CVar1 = 1;
					GamesUpdateDeckCardSpaceForGame(false);

					// Move two cards to reserve
					_game.GetAnim().SetupMoveNCardsFromTableauToReserve(2, to, 0, 0.5f, false);
					_game.GetAnim().SetFinishCB(new GEN_PROC_CB(MonteCarloAutoplayCB));
				}

				return true;
			}
			else // button to deal
			{
				// Only a deck click continues into the reorder.
				if (!GamesClickedOnDeck(button, down, checkOnly))
					return false;
				return MonteCarloReorderCards(button, down, checkOnly);
			}
		}

		// Shuffle cards about to get any spare spaces first
		public bool MonteCarloReorderCards(sbyte button, bool down, sbyte checkOnly)
		{
			// Check for rows of space in tableaux
			sbyte result = 0;
			int from = -1;
			int to = -1;
			// Compaction runs only for GG_MONTE_CARLO; any other caller goes straight to filling
			// from the deck.
			if (CurrentGame == GG_MONTE_CARLO)
			{
				for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
				{
					// Finds the first tableau holding one card whose left neighbour is empty, then
					// targets the leftmost empty tableau before it. Example: tableaus 1 and 2
					// empty and tableau 3 full moves the card from 3 to 1. Setting i to NumGroups
					// stops the search after one move.
					if (GenCurrent.Tableaus[i]._vars.NumCards == 1 && i > 0 &&
						GenCurrent.Tableaus[i - 1]._vars.NumCards == 0)
					{
						result = 1;
						from = i;
						to = i - 1;
						// Move from a as far left as possible
						for (int j = 0; j < i; j++)
						{
							if (GenCurrent.Tableaus[j]._vars.NumCards == 0)
							{
								to = j;
								j = i; // break
							}
						}
						// break
						i = GenCurrent.Tableaus.NumGroups;
					}
				}
			}

			// In check mode this only reports that a move exists. Otherwise it moves one card and
			// re-enters through MonteCarloReorderCardsCB, so gaps close one card at a time before
			// the deck fill starts.
			if (result > 0)
			{
				if (checkOnly == 0)
				{
					_game.GetAnim().SetupMoveNCardsFromTableauToTableau(1, from, to, 1.5f);
					_game.GetAnim().SetFinishCB(new GEN_PROC_CB(MonteCarloReorderCardsCB));
				}
				return true;
			}

			// Didn't find a gap, so draw cards from decl if have one
			if (GenCurrent.Deck._vars.NumCards > 0)
			{
				// With no gap left to close, the first empty tableau takes one deck card, again
				// re-entering afterwards until no empty tableau remains or the deck is empty.
				for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
				{
					if (GenCurrent.Tableaus[i]._vars.NumCards == 0)
					{
						if (checkOnly == 0)
						{
							_game.GetAnim().SetupMoveNCardsFromDeckToTableau(1, i, 0, 0.5f);
							_game.GetAnim().SetFinishCB(new GEN_PROC_CB(MonteCarloReorderCardsCB));
						}
						return true;
					}
				}
			}

			// Didn't find a gap, or a spare card in the deck
			// Just re-layout cards - do quick if no cards left in deck
			if (checkOnly != 0)
				return false;

			// Once nothing can move, CVar1 records whether deck cards remain, and the game-over
			// check runs.
			if (GenCurrent.Deck._vars.NumCards > 0)
				GenCurrent.Vars.CVar1 = 1;
			else
				GenCurrent.Vars.CVar1 = 0;
			GamesUpdateDeckCardSpaceForGame(false);

			return MonteCarloAutoplay(button, down, checkOnly);
		}

		public bool MonteCarloReorderCardsCB(int v1, int v2, sbyte checkOnly)
		{
			return MonteCarloReorderCards((sbyte)v1, v2 > 0, checkOnly);
		}

		public bool MonteCarloAutoplay(sbyte button, bool down, sbyte checkOnly)
		{
			// The game is over only when all 52 cards have been paired off into reserve 0.
			if (GenCurrent.Reserves[0]._vars.NumCards == 52)
			{
				GameOver();
				return true;
			}
			return false;
		}

		public bool MonteCarloAutoplayCB(int v1, int v2, sbyte checkOnly)
		{
			return MonteCarloAutoplay((sbyte)v1, v2 > 0, checkOnly);
		}

		public int MonteCarloCalcScores()
		{
			// 10 points per removed card, so a full clear scores 520.
			return GenCurrent.Reserves[0]._vars.NumCards * 10;
		}


		// ------------------------------------------------------------
		//	End of MonteCarlo functions
		//
		// ------------------------------------------------------------

		// ---------------------------------------------------------------------------------------------
		//
		// Crazy Quilt
		//
		// ---------------------------------------------------------------------------------------------

		public void CrazyQuiltSetup()
		{
			// As in Monte Carlo, these refs change GenCurrent's pickup and drop rules in place.
			ref SelectionRule pRule = ref GenCurrent.Vars.SelPickupRule;
			ref SelectionRule dRule = ref GenCurrent.Vars.SelDropRule;

			// Configure the card scale *before* doing any math regarding the cards
			SetCardScale(GGLSX(), GGLSY());

			Clear();
			// A two-deck game. The 72 dealt cards match the deal places set in
			// CrazyQuiltPreDealFunc: 8 foundations plus 64 fans.
			SetAttrs(104, 72, DealType.AllCardsFaceUp, 1.0f);
			SetDealSetupFunc(new GEN_PROC_CB(StdDealToTableaus));
			SetPreDoDealFunc(new GEN_PROC_CB(CrazyQuiltPreDealFunc));
			SetSelectionFunc(new GEN_SELECTION_CB(CrazyQuiltSelection));
			SetPickupAndDropCustomRuleFunc(new CUSTOM_RULE_2_PROC(CrazyQuiltSelectionPickupAndDrop));
			SetAutoplayFunc(new GEN_PROC_CB(StdGameOverCheckCB));

			// Fan pickups go through CrazyQuiltSelectionPickupAndDrop. Fan and deck drops are
			// disabled, so cards leave the quilt only by moving to foundations or the waste.
			pRule.FanRule = GS_RULE_CUSTOM; // specail check done in CustomCheck
			pRule.DeckRule = GS_DISABLE;
			pRule.WasteRule = GS_ONE_ONLY;
			pRule.FoundationRule = GS_ONE_ONLY;

			dRule.FoundationRule = GS_FOUNDATION_FIRST_4_UP_LAST_4_DOWN;
			dRule.WasteRule = GS_SAME_SUIT_UP_DOWN;
			dRule.WasteSpaceRule = GS_SPACE_NOT_FILLED;
			dRule.FanRule = GS_DISABLE;
			dRule.DeckRule = GS_DISABLE;

			// Set foundation first, because fans and tableaus depend on gap and placement
			// Two rows of 2x2
			if (IsMobileLayout() && IsLandscapeLayout())
			{
				// In mobile landscape, the second four foundations sit 1.2 card widths right of
				// the first four at the same height. Otherwise they are shifted right by 0.2 card
				// widths.
				StdSetNFoundationsPosition(8, 13,
					GGLX_CW(0), GGLY_CH(0), 0, _loadCards.CardHeight * GGLX(1), 1, 1, CardsCore.Cards.Rank.Unset);

				// Move fest to right
				for (int i = 4; i < 8; i++)
				{
					GenCurrent.Foundations[i]._vars.Pos.X = GenCurrent.Foundations[i - 4]._vars.Pos.X + _loadCards.CardWidth * 1.2f;
					GenCurrent.Foundations[i]._vars.Pos.Y = GenCurrent.Foundations[i - 4]._vars.Pos.Y;
				}
			} else
			{
				StdSetNFoundationsPosition(8, 13,
					GGLX_CW(0), GGLY_CH(0), GGLX_CW(1), 0, 1, 1, CardsCore.Cards.Rank.Unset);

				for (int i = 4; i < 8; i++)
				{
					GenCurrent.Foundations[i]._vars.Pos.X += _loadCards.CardWidth * 0.2f;
				}
			}

			// Set that selecting blank spaces in middle of fans is not allowed because main check 
			// goes through diamond top-left, top-right, bottom-left, bottom-right, top-right, top-left
			// for tableau, so situation would arise where it was allowed to select into a fan that
			// you can't select because fans performs the checks top-left, top-right, bottom-left etc..

			// 2x2 grouping for fans
			StdSetNFansPosition(64, 0, 0, _loadCards.CardWidth * 0.2f, 0, true, (short)1);
			GenCurrent.Vars.DontSelectFanAreas = true;

			// Diamond shape
			for (int j = 0; j < 8; j++)
			{
				for (int i = 0; i < 8; i++)
				{
					// Fans form an 8x8 grid indexed j * 8 + i, with x growing with column i and y
					// falling with row j. Cells where row and column have the same parity are
					// rotated 90 degrees and the rest 0. These are the same cells for which
					// CrazyQuiltSelectionPickupAndDrop sets needsAce.
					CardGroup t = GenCurrent.Fans[j * 8 + i];
					t._vars.Pos.X = _loadCards.CardWidth * GGLX(2) + i * GGLX_CW(3);
					t._vars.Pos.Y = GGLY_CH(1) - j * GGLY_CH(2);

					if (j % 2 == 0)
					{
						if (i % 2 == 0)
							t.SetAngleDeg(90.0f);
						else
							t.SetAngleDeg(0.0f);
					} else
					{
						if (i % 2 == 0)
							t.SetAngleDeg(0.0f);
						else
							t.SetAngleDeg(90.0f);
					}
				}
			}

			StdSetWastePos(GGLX_CW(4), -GGLY_CH(3), 1, true, null);
			StdSetDeckPos(GGLX_CW(5), -GGLY_CH(4), 1, false);

			// CVar1 is the number of redeals left: 1 for GG_CRAZY_QUILT and 2 for
			// GG_CRAZY_QUILT_EASIER. CrazyQuiltSelection uses one each time the empty deck is
			// clicked.
			if (CurrentGame == GG_CRAZY_QUILT)
				GenCurrent.Vars.CVar1 = 1;
			else if (CurrentGame == GG_CRAZY_QUILT_EASIER)
				GenCurrent.Vars.CVar1 = 2;
			else
				Engine.Log.ErrorInternalError();

			GamesUpdateDeckCardSpaceForGame(true);

			GenCurrent.Vars.QuickMoveCheckType = 3;

			FinishedInit();
		}


		public bool CrazyQuiltPreDealFunc(int v1, int v2, sbyte checkOnly)
		{
			// The slot arithmetic below (103 - f) needs exactly 104 cards.
			if (GenCurrent.Deck.GetNumCards() != 104)
			{
				Engine.Log.Error("Invalid num cards");
				return false;
			}

			bool bad = true;
			int n = 0;

			// For each ace and king of each suit (key f = suit for aces, suit + 4 for kings), r[f]
			// randomly picks the first or second copy by deck order. That copy is swapped into
			// slot 103 - f. Example: the ace with suit value 2 goes to slot 101 and the king to
			// slot 97. Any swap sets bad and the pass repeats with fresh choices, so it ends only
			// after a pass in which every chosen copy already sits in its slot.
			while (bad)
			{
				uint[] r = new uint[8];

				for (int i = 0; i < 8; i++)
					r[i] = Engine.RandomMain.Unsigned() % 2;

				uint[] seen = new uint[8];

				for (int i = 0; i < 8; i++)
					seen[i] = 0;

				bad = false;

				for (int i = 0; i < 104; i++)
				{
					Card c = GenCurrent.Deck.GetCard(i);
					short f = -1;
					switch (c._rank)
					{
						case CardsCore.Cards.Rank.AceLow:
							f = (short)c._suit;
							break;
						case CardsCore.Cards.Rank.King:
							f = (short)(c._suit + 4);
							break;
					}
					if (f >= 0)
					{
						if (r[f] == seen[f])
						{
							Card d = GenCurrent.Deck.GetCard(103 - f);
							CardsCore.Cards.Suit cS = c._suit;
							CardsCore.Cards.Rank cR = c._rank;
							if (cS != d._suit || cR != d._rank)
							{
								c.SetSuitAndRank(d._suit, d._rank);
								d.SetSuitAndRank(cS, cR);
								bad = true;
							}
						}
						// seen[f] counts copies met so far, so the test above picks copy 0 or copy
						// 1 of each key.
						seen[f]++;
					}
				}

				n++;
			}

			// Set deal params
			for (int i = 0; i < 8; i++)
			{
				// Deal places 0 to 7 go to the eight foundations and places 8 to 71 to the 64 fans
				// in index order.
				GenCurrent.Deal.Place[i] = GP_FOUNDATION + i;
			}
			for (int i = 8; i < 72; i++)
			{
				GenCurrent.Deal.Place[i] = GP_FAN + i - 8;
			}

			return true;
		}


		// Do pickup and drop separately
		public bool CrazyQuiltSelectionPickupAndDrop(short toWhere, bool drop, 
			CardsCore.Cards.Suit s1, CardsCore.Cards.Rank r1, CardsCore.Cards.Suit? s2, CardsCore.Cards.Rank? r2, sbyte checkOnly)
		{
			// Drop is always classed as OK
			if (toWhere < GP_FAN || toWhere >= GP_FAN + GenCurrent.Fans.NumGroups)
				return false;

			// Only a single card can be picked up.
			if (s2 != null || r2 != null)
				return false;

			// Drops always pass here. Whether a fan accepts a drop is controlled by the fan drop
			// rule.
			if (drop)
				return true;

			// Pickup is allowed only from an exposed edge of the quilt. Rotated cells (needsAce)
			// are exposed at columns 0 and 7 or next to an empty horizontal neighbour. The other
			// cells are exposed at rows 0 and 7 or next to an empty vertical neighbour. Example:
			// fan 18 (row 2, col 2) needs fan 17 or 19 empty; fan 10 (row 1, col 2) needs fan 2 or
			// 18 empty.
			int n = toWhere - GP_FAN;
			if (n < 0 || n >= 64)
				return false;

			int col = n % 8, row = n / 8;

			bool needsAce = false;
			if (row % 2 == 0)
			{
				if (col % 2 == 0)
					needsAce = true;
			}
			else
			{
				if (col % 2 != 0)
					needsAce = true;
			}

			bool ok = false;
			if (needsAce)
			{
				if (col <= 0 || col >= 7)
					ok = true;
				if (n > 0 && GenCurrent.Fans[n - 1].GetNumCards() == 0)
					ok = true;
				if (n < 63 && GenCurrent.Fans[n + 1].GetNumCards() == 0)
					ok = true;

			}
			else
			{
				if (row == 0 || row == 7)
					ok = true;
				if (n >= 8 && GenCurrent.Fans[n - 8].GetNumCards() == 0)
					ok = true;
				if (n <= 55 && GenCurrent.Fans[n + 8].GetNumCards() == 0)
					ok = true;
			}

			if (!ok)
				return false;


			return true;
		}
		

		public bool CrazyQuiltSelection(sbyte button, bool down, sbyte checkOnly)
		{
			// Pickups are tried from fans, then waste, then foundations. Drops go only to
			// foundations and the waste. Anything left is treated as a deck click.
			if (StdSelectionPickup(button, down, checkOnly, GP_FAN))
				return true;

			if (StdSelectionPickup(button, down, checkOnly, GP_WASTE))
				return true;

			if (StdSelectionPickup(button, down, checkOnly, GP_FOUNDATION))
				return true;

			if (StdSelectionDrop(button, down, checkOnly, GP_FOUNDATION, false) > 0)
				return true;

			if (StdSelectionDrop(button, down, checkOnly, GP_WASTE, false) > 0)
				return true;

			// check for button press
			if (!GamesClickedOnDeck(button, down, checkOnly))
				return false;

			// On an empty deck, a redeal moves the waste back while CVar1 is above 0. Once redeals
			// run out the click is still consumed and does nothing.
			if (GenCurrent.Deck._vars.NumCards <= 0)
			{
				if (GenCurrent.Vars.CVar1 > 0)
				{
					// got to reset everything
					GenCurrent.Vars.CVar1--;
					GamesUpdateDeckCardSpaceForGame(true);
					GamesMoveWasteToDeck();
				}
				return true;
			}

			// Otherwise one card is dealt to the waste, and the game-over check runs when the
			// animation finishes.
			_game.GetAnim().SetupMoveNCardsFromDeckToWaste(1, 0.5f);
			_game.GetAnim().SetFinishCB(new GEN_PROC_CB(StdGameOverCheckCB));

			return true;
		}

		public bool IsGameACrazyQuiltGame()
		{
			if (CurrentGame == GG_CRAZY_QUILT)
				return true;
			if (CurrentGame == GG_CRAZY_QUILT_EASIER)
				return true;

			return false;
		}

		// ------------------------------------------------------------
		//	End of CrazyQuilt functions
		//
		// ------------------------------------------------------------


		// ---------------------------------------------------------------------------------------------
		//
		// Chinese Solitaire
		//
		// ---------------------------------------------------------------------------------------------

		public void ChineseSolitaireSetup()
		{
			ref SelectionRule pRule = ref GenCurrent.Vars.SelPickupRule;
			ref SelectionRule dRule = ref GenCurrent.Vars.SelDropRule;

			Clear();

			// Configure the card scale *before* doing any math regarding the cards
			SetCardScale(GGLSX(), GGLSY());

			Clear();
			// 49 dealt cards match the 7 x 7 places filled in ChineseSolitaireSetupDeal.
			SetAttrs(52, 49, DealType.None, 1.0f);

			pRule.FoundationRule = GS_ONE_ONLY;
			pRule.TableauRule = GS_NO_RULE;
			pRule.WasteRule = GS_NO_RULE;

			dRule.FoundationRule = GS_FOUNDATION_UP;
			dRule.TableauRule = GS_ALTERNATE_DOWN;
			// In GG_CHINESE_SOLITAIRE an empty tableau takes only a King; the other variant
			// accepts any card.
			if (CurrentGame == GG_CHINESE_SOLITAIRE)
			{
				dRule.TableauSpaceRule = GS_SPACE_KING_ONLY;
				GenCurrent.Vars.TableauSpaceRank = (sbyte)CardsCore.Cards.Rank.King;
			} else
			{
				dRule.TableauSpaceRule = GS_NO_RULE;
			}
			dRule.WasteRule = GS_DISABLE;

			SetDealSetupFunc(new GEN_PROC_CB(ChineseSolitaireSetupDeal));
			SetSelectionFunc(new GEN_SELECTION_CB(ChineseSolitaireSelection));
			SetAutoplayFunc(new GEN_PROC_CB(StdAutoplay));

			GenCurrent.Vars.TableauShowSpaces = true;

			StdSetNFoundationsPosition(4,
				13, GTL.NearLeftX, GTL.FndY, GTL.CardMedGapX, 0, 0, 1,
				CardsCore.Cards.Rank.AceLow);

			StdSetNTableausPosition(7, 0, GTL.TabY, GTL.CardMedGapX * 2, true);

			// The deck mirrors foundation 0 across x = 0, and the waste sits one card width plus a
			// small gap to its left.
			StdSetDeckPos(-GenCurrent.Foundations[0]._vars.Pos.X, GenCurrent.Foundations[0]._vars.Pos.Y, 1, false);
			StdSetWastePos(GenCurrent.Deck._vars.Pos.X - _loadCards.CardWidth - GTL.CardSmallGapX,
				GenCurrent.Foundations[0]._vars.Pos.Y, 1, true, null, true);

			GenCurrent.Deck._vars.RotateReverse = true;
			for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
				GenCurrent.Tableaus[i]._vars.RotateReverse = true;

			GamesUpdateDeckCardSpaceForGame(true);
			FinishedInit();
		}

		/// <summary>
		/// Deals seven rounds of seven cards: place n = i * 7 + j gets 200 + j, so round i puts one
		/// card on each of seven columns. Columns 0 to 2 are all face up. Column j &gt;= 3 is face
		/// down for rounds before j. Example: column 5 gets 5 face-down cards then 2 face-up ones.
		/// </summary>
		public bool ChineseSolitaireSetupDeal(int v1, int v2, sbyte checkOnly)
		{
			Deal d = GenCurrent.Deal;
			for (int i = 0; i < 7; i++)
			{
				for (int j = 0; j < 7; j++)
				{
					int n = i * 7 + j;
					d.Place[n] = 200 + j;
					if (j <= 2)
						d.Cards[n].FaceUp = true;
					else if (i >= j)
						d.Cards[n].FaceUp = true;
					else
						d.Cards[n].FaceUp = false;
				}
			}
			return true;
		}

		// Backwards Klondike selection rules
		public bool ChineseSolitaireSelection(sbyte button, bool down, sbyte checkOnly)
		{
			// Tableau and foundation clicks can both pick up and drop; the waste only gives cards.
			// The deck is recycled from the waste without limit, and each click deals one card and
			// then runs StdAutoplay.
			if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
				return true;

			if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_FOUNDATION))
				return true;

			if (StdSelectionPickup(button, down, checkOnly, GP_WASTE))
				return true;

			// check for button press
			if (!GamesClickedOnDeck(button, down, checkOnly))
				return false;
			// reset the deck
			if (GenCurrent.Deck._vars.NumCards <= 0)
			{
				GamesMoveWasteToDeck();
				return true;
			}
			GamesMoveNCardsFromDeckToWaste(1, StdAutoplay, 0.6f);
			return true;
		}

		// ------------------------------------------------------------
		//	End of ChineseSolitaire functions
		//
		// ------------------------------------------------------------

		// ---------------------------------------------------------------------------------------------
		//
		// Osmosis
		//
		// ---------------------------------------------------------------------------------------------

		public void OsmosisSetup()
		{
			ref SelectionRule pRule = ref GenCurrent.Vars.SelPickupRule;
			ref SelectionRule dRule = ref GenCurrent.Vars.SelDropRule;

			SetCardScale(GGLSX(), GGLSY());

			Clear();
			SetAttrs(52, 17, DealType.AllCardsFaceUp, 1.0f);

			pRule.FoundationRule = GS_DISABLE;
			pRule.FanRule = GS_ONE_ONLY;
			pRule.WasteRule = GS_NO_RULE;

			// Foundation drops are decided by OsmosisFoundationDropCustomCB rather than a built-in
			// rule.
			dRule.FoundationRule = GS_FOUNDATION_CUSTOM;
			SetFoundationCustomRuleFunc(new CUSTOM_RULE_PROC(OsmosisFoundationDropCustomCB));
			dRule.FanRule = GS_DISABLE;
			dRule.WasteRule = GS_DISABLE;

			SetDealSetupFunc(new GEN_PROC_CB(OsmosisSetupDeal));
			SetPreDoDealFunc(new GEN_PROC_CB(OsmosisPreDoDealFunc));
			SetSelectionFunc(new GEN_SELECTION_CB(OsmosisSelection));
			SetAutoplayFunc(new GEN_PROC_CB(StdAutoplay));

			StdSetNFoundationsPosition(4, 13, GGLX_CW(0), GGLY_CH(2), 0, GGLY_CH(0), 1, 1, CardsCore.Cards.Rank.Zero);
			// Each foundation lays its up to 13 cards out horizontally from the left, spaced by
			// CardsXGap.
			for (int i = 0; i < 4; i++)
			{
				GenCurrent.Foundations[i]._vars.Align = CardGroup.AlignType.HorzFromLeft;
				GenCurrent.Foundations[i].UpdateAlignment(13, 0, CardsXGap, 0, CardsXGap, false);
			}
			StdSetNFansPosition(4, GGLX_CW(1), GGLY_CH(2), GGLY_CH(0), 2, false, (short)4);
			GenCurrent.Vars.DontSelectFanAreas = true;
			// In mobile portrait the waste sits 1.2 card widths right of the deck. Otherwise it
			// sits at the deck's x, mirrored below the centre line.
			if (IsMobileLayout() && IsPortraitLayout())
			{
				StdSetDeckPos(GGLX_CW(2), _loadCards.CardHeight * (0.5f + GGLY(1)), 1, false);
				StdSetWastePos(GenCurrent.Deck._vars.Pos.X + _loadCards.CardWidth * 1.2f, GenCurrent.Deck._vars.Pos.Y, 1, true, null, true);
			} else
			{
				StdSetDeckPos(GGLX_CW(2), _loadCards.CardHeight * (0.5f + GGLY(1)), 1, false);
				StdSetWastePos(GenCurrent.Deck._vars.Pos.X, -_loadCards.CardHeight * (0.5f + GGLY(1)), 1, true, null, true);
			}

			GamesUpdateDeckCardSpaceForGame(true);

			FinishedInit();
		}


		public bool OsmosisPreDoDealFunc(int v1, int v2, sbyte checkOnly)
		{
			// The foundation rank is taken from the rank of the card at deck index 35.
			SetFoundationRank(GenCurrent.Deck.GetCard(35)._rank);
			return true;
		}
	}
}

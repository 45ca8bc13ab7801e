/*
 * Runs two solitaire families on the shared GenCurrent state. In the poker game, cards go from the
 * deck into a 5 by 5 grid of single-card reserve cells, and each row and column is scored as a
 * poker hand. The game ends when the deck count reaches 27. In the pyramid games, PyramidSetup
 * builds a layout for the chosen variant and registers the deal, selection and autoplay callbacks.
 * Selection then clears single Kings, or pairs of cards whose rank values sum to 13, onto the
 * foundation, with PyramidAutoplay as the animation finish callback. PokerCalcScores fills the
 * score strings that PokerRenderPostCards draws.
 */
using System;
using CardsCore;
using BrasaRix.Cards.GUI;
using Engine;

namespace Solitaire.Core
{
	public partial class GenClass
	{
		/// <summary>
		/// A pickup is tried before any drop, so a click on the deck takes its top card. A held
		/// card then goes to a reserve cell or the foundation, and a drop only counts when
		/// StdSelectionDrop returns a positive result. A finished game ignores all input.
		/// </summary>
		public bool PokerSelection(sbyte button,bool down,sbyte checkOnly)
		{
			if(GenCurrent.GameOver)
				return false;

			// Selection functions
			if(StdSelectionPickup(button,down,checkOnly,GP_DECK))
				return true;

			// Only the shuffle variant lets a card already placed in the grid be picked up again.
			if(CurrentGame == GG_POKER_SHUFFLE &&
				StdSelectionPickup(button,down,checkOnly,GP_RESERVE))
				return true;

			if(StdSelectionDrop(button,down,checkOnly,GP_RESERVE,false)
				> 0)
				return true;

			if(StdSelectionDrop(button,down,checkOnly,GP_FOUNDATION,false)
				> 0)
				return true;

			// No selection
			return false;
		}

		public bool PokerConfirmDropSelection(short dropWhere,sbyte checkOnly)
		{
			// Within the reserve range, a drop is accepted only on an empty cell, so each cell
			// holds at most one card. Drops anywhere else are not vetoed here.
			if(dropWhere >= GP_RESERVE &&
				dropWhere < GP_RESERVE + GenCurrent.Reserves.NumGroups)
			{
				// Only allow card drops to empty spaces
				if(GenCurrent.Reserves[dropWhere-GP_RESERVE]._vars.NumCards == 0)
					return true;
				else
					return false;
			}

			// Nothing to confirm, so return a success of ok
			return true;
		}

		public bool PokerAutoplay(int v1,int v2,sbyte checkOnly)
		{
			// Scores are recomputed on every call, which keeps the row and column strings drawn by
			// PokerRenderPostCards current.
			PokerCalcScores();

			// The game ends only at exactly 27 deck cards. Any other count leaves the game
			// running, and both paths return false.
			if(GenCurrent.Deck._vars.NumCards == 27)
			{
				// While an animation plays, ending is deferred. A later autoplay call ends the
				// game once the animation has stopped.
				if(!_game.GetAnimPlayer().IsPlaying())
				{
					_game.GetScores().CalcCurGameScore();
					GameOver();
				}
				
				return false;
			}
			
			return false;
		}

		/**
		 * Scores every row and column hand and returns the total
		 */
		public int PokerCalcScores()
		{
			int totalScore = 0;
			int curScore = 0;

			// Reserves 0 to 24 form a grid in row-major order: rows use five consecutive indices
			// and columns step by 5. Each cell therefore counts in one row hand and one column
			// hand.
			curScore=PokerCalcHand(0,1,2,3,4);
			pokerYScoreStrs[0] = new TextContainer(curScore.ToString());
			totalScore += curScore;

			curScore = PokerCalcHand(5,6,7,8,9);
			pokerYScoreStrs[1] = new TextContainer(curScore.ToString());
			totalScore += curScore;

			curScore = PokerCalcHand(10,11,12,
							13,14);
			pokerYScoreStrs[2] = new TextContainer(curScore.ToString());
			totalScore += curScore;
			
			curScore = PokerCalcHand(15,16,17,
							18,19);
			pokerYScoreStrs[3] = new TextContainer(curScore.ToString());
			totalScore += curScore;
			
			curScore = PokerCalcHand(20,21,22,23,24);
			pokerYScoreStrs[4] = new TextContainer(curScore.ToString());
			totalScore += curScore;

			// Columns
			curScore=PokerCalcHand(0,5,10,15,
								20);
			// Column results go to pokerXScoreStrs and row results to pokerYScoreStrs, matching
			// the axes they are drawn along.
			pokerXScoreStrs[0] = new TextContainer(curScore.ToString());
			totalScore += curScore;

			curScore = PokerCalcHand(1,6,11,16,21);
			pokerXScoreStrs[1] = new TextContainer(curScore.ToString());
			totalScore += curScore;

			curScore = PokerCalcHand(2,7,12,17,22);
			pokerXScoreStrs[2] = new TextContainer(curScore.ToString());
			totalScore += curScore;

			curScore = PokerCalcHand(3,8,13,18,23);
			pokerXScoreStrs[3] = new TextContainer(curScore.ToString());
			totalScore += curScore;

			curScore = PokerCalcHand(4,9,14,19,24);
			pokerXScoreStrs[4] = new TextContainer(curScore.ToString());
			totalScore += curScore;

			// The total is the sum of ten hands. For example, rows scoring 2,0,5,0,0 and columns
			// scoring 10,0,0,2,0 give 19.
			return totalScore;
		}

		// Sort by rank, then by suit
		private int PokerSortCallback(PokerCard c1,PokerCard c2)
		{
			// Ordering by rank first puts the highest rank in the last slot, so a promoted ace
			// always sorts last. Suit only breaks ties.
			if(c1.Rank != c2.Rank)
				return (int)c1.Rank-(int)c2.Rank;

			// If rank match, sort by suit
			return (int)c1.Suit-(int)c2.Suit;
		}

		/// <summary>
		/// Uses the ph field as scratch, overwriting it on every call. Checks run from the highest
		/// score down and return on the first match, so a royal flush is never also counted as a
		/// plain straight flush.
		/// </summary>
		public int PokerCalcHand(int r1,int r2,int r3,int r4,int r5)
		{
			int[] rs = new int[]{r1,r2,r3,r4,r5};

			for(int i=0;i<5;i++)
			{
				// Only a cell holding exactly one card contributes. Any other cell becomes an
				// Unset slot, which the flush and pair checks refuse to match.
				if(GenCurrent.Reserves[rs[i]]._vars.NumCards == 1)
				{
					ph[i].Suit = GenCurrent.Reserves[rs[i]].GetCard(0)._suit;
					ph[i].Rank = GenCurrent.Reserves[rs[i]].GetCard(0)._rank;

					// Set low aces to high for poker
					if (ph[i].Rank == Cards.Rank.AceLow)
						ph[i].Rank = Cards.Rank.AceHigh;
				}
				else
				{
					ph[i].Suit = Cards.Suit.Unset;
					ph[i].Rank = Cards.Rank.Unset;
				}
			}

			// Sort the ranks from lowest to highest
			Array.Sort(ph,PokerSortCallback);

			// Check for Royal flush
			if(ph[0].Rank == Cards.Rank.Ten &&
				ph[1].Rank == Cards.Rank.Jack &&
				ph[2].Rank == Cards.Rank.Queen &&
				ph[3].Rank == Cards.Rank.King &&
				ph[4].Rank == Cards.Rank.AceHigh &&
				ph[0].Suit != Cards.Suit.Unset &&
				ph[1].Suit == ph[0].Suit &&
				ph[2].Suit == ph[0].Suit &&
				ph[3].Suit == ph[0].Suit &&
				ph[4].Suit == ph[0].Suit)
			{
				return 100;
			}

			// Check for straight flush
			if(AreRanksSequentialUp(ph[0].Rank,ph[1].Rank) &&
				AreRanksSequentialUp(ph[1].Rank,ph[2].Rank) &&
				AreRanksSequentialUp(ph[2].Rank,ph[3].Rank) &&
				AreRanksSequentialUp(ph[3].Rank,ph[4].Rank) &&
				ph[0].Suit != Cards.Suit.Unset &&
				ph[1].Suit == ph[0].Suit &&
				ph[2].Suit == ph[0].Suit &&
				ph[3].Suit == ph[0].Suit &&
				ph[4].Suit == ph[0].Suit)
			{
				return 75;
			}

			// Check for low ace straight flush
			if(ph[4].Rank == Cards.Rank.AceHigh &&
				ph[0].Rank == Cards.Rank.Two &&
				ph[1].Rank == Cards.Rank.Three &&
				ph[2].Rank == Cards.Rank.Four &&
				ph[3].Rank == Cards.Rank.Five &&
				ph[0].Suit != Cards.Suit.Unset &&
				ph[1].Suit == ph[0].Suit &&
				ph[2].Suit == ph[0].Suit &&
				ph[3].Suit == ph[0].Suit &&
				ph[4].Suit == ph[0].Suit)
			{
				// Aces are promoted to high, so A-2-3-4-5 sorts with the ace last and needs this
				// explicit match instead of the sequential test.
				return 75;
			}

			// Counts every equal-rank pair among the ten slot pairs, skipping Unset. Four of a
			// kind gives 6 (4·3/2), and a full house gives 4 (3 for the triple plus 1). Three of a
			// kind gives 3, two pairs give 2 and one pair gives 1. For example, 7,7,7,K,K counts 4
			// and scores 25.
			int foundDuplicateRanks = 0;

			// Count the pairs of matching ranks
			if(ph[4].Rank != Cards.Rank.Unset &&
				ph[4].Rank==ph[3].Rank)
				foundDuplicateRanks++;
			if(ph[4].Rank != Cards.Rank.Unset &&
				ph[4].Rank==ph[2].Rank)
				foundDuplicateRanks++;
			if(ph[4].Rank != Cards.Rank.Unset &&
				ph[4].Rank==ph[1].Rank)
				foundDuplicateRanks++;
			if(ph[4].Rank != Cards.Rank.Unset &&
				ph[4].Rank==ph[0].Rank)
				foundDuplicateRanks++;
			
			if(ph[3].Rank != Cards.Rank.Unset &&
				ph[3].Rank==ph[2].Rank)
				foundDuplicateRanks++;
			if(ph[3].Rank != Cards.Rank.Unset &&
				ph[3].Rank==ph[1].Rank)
				foundDuplicateRanks++;
			if(ph[3].Rank != Cards.Rank.Unset &&
				ph[3].Rank==ph[0].Rank)
				foundDuplicateRanks++;

			if(ph[2].Rank != Cards.Rank.Unset &&
				ph[2].Rank==ph[1].Rank)
				foundDuplicateRanks++;
			if(ph[2].Rank != Cards.Rank.Unset &&
				ph[2].Rank==ph[0].Rank)
				foundDuplicateRanks++;

			if(ph[1].Rank != Cards.Rank.Unset &&
				ph[1].Rank==ph[0].Rank)
				foundDuplicateRanks++;

			// Check for 4 of a kind
			if(foundDuplicateRanks == 6)
				return 50;

			// Check for full house
			if(foundDuplicateRanks == 4)
				return 25;

			// Check for flush
			if(ph[0].Suit != Cards.Suit.Unset &&
				ph[1].Suit == ph[0].Suit &&
				ph[2].Suit == ph[0].Suit &&
				ph[3].Suit == ph[0].Suit &&
				ph[4].Suit == ph[0].Suit)
			{
				// Any empty cell leaves an Unset suit, which blocks a flush.
				return 20;
			}

			// Check for straight
			if(AreRanksSequentialUp(ph[0].Rank,ph[1].Rank) &&
				AreRanksSequentialUp(ph[1].Rank,ph[2].Rank) &&
				AreRanksSequentialUp(ph[2].Rank,ph[3].Rank) &&
				AreRanksSequentialUp(ph[3].Rank,ph[4].Rank))
			{
				return 15;
			}


			// Check for low ace straight
			if(ph[4].Rank == Cards.Rank.AceHigh &&
				ph[0].Rank == Cards.Rank.Two &&
				ph[1].Rank == Cards.Rank.Three &&
				ph[2].Rank == Cards.Rank.Four &&
				ph[3].Rank == Cards.Rank.Five)
			{
				// The ace-low straight scores the same 15 as an ordinary straight.
				return 15;
			}

			// 3 of a kind
			if(foundDuplicateRanks == 3)
				return 10;

			// 2 pairs
			if(foundDuplicateRanks == 2)
				return 5;
			
			// 1 pair
			if(foundDuplicateRanks == 1)
				return 2;
			
			// A hand with no pattern and no pair scores zero.
			return 0;
		}

		/// <summary>
		/// Draws each hand score twice: a dark shadow offset by GGLX(2) and GGLY(5), then the main
		/// text. After game over, the total score is also drawn with a slowly shifting colour.
		/// </summary>
		public void PokerRenderPostCards()
		{
			_game.GetFont().SetScale(GGLX(0),GGLY(2));

			if(Platform.IsDesktop())
				_program._graphics.TurnOffLighting();

			float at2 = _game.GetScreens(false).GetDisplayCC().GetCardsBrightnessVarMobile();
			// Score text uses 80% of the display's card brightness. The game-over colour uses the
			// full value.
			float at = 0.8f*at2;
			
			// Resetting to identity keeps any earlier transform from shifting the text positions
			// below.
			_program._graphics.SetTransformMatrixIdentity();
			_game.GetFont().PrepareForDrawingPure2();
			for(int i=0;i<5;i++)
			{
				// On a mobile layout the shadows are skipped while an animation plays, and only
				// the main text is drawn.
				if(!(IsMobileLayout() && _game.GetAnimPlayer().IsPlaying()))
				{

					_game.GetFont().SetColour(0.0f,0,0,0.9f);
					_game.GetFont().DrawStringAlign(pokerXVals[i]+GGLX(2),pokerYMain+GGLY(5),pokerXScoreStrs[i]);
				}

				_game.GetFont().SetColour(new ColourRGBA(at,at,at,0.9f));
				_game.GetFont().DrawStringAlign(pokerXVals[i],pokerYMain,pokerXScoreStrs[i]);
			}
			for(int i=0;i<5;i++)
			{
				if(!(IsMobileLayout() &&  _game.GetAnimPlayer().IsPlaying()))
				{
					_game.GetFont().SetColour(0.0f,0,0,0.9f);
					// Row scores sit at the fixed pokerXMain, with their Y taken from pokerYVals
					// negated.
					_game.GetFont().DrawStringAlign(pokerXMain+GGLX(2),-pokerYVals[i]+GGLY(5),pokerYScoreStrs[i]);
				}

				_game.GetFont().SetColour(at,at,at,0.9f);
				_game.GetFont().DrawStringAlign(pokerXMain,-pokerYVals[i],pokerYScoreStrs[i]);
			}
			if(GenCurrent.GameOver)
			{
				_game.GetFont().SetScale(GGLX(4),GGLY(7));
				bool wantReset1=false,wantReset2=false,wantReset3=false;

				// Each channel advances its own angle by speed times the frame time, so the throb
				// rate does not depend on frame rate. Scaling by 0.5 and adding 0.5 maps a -1..1
				// result onto 0..1.
				float t1  = Misc.ThrobEffect(ref _pokerAngs[0],_pokerSpeeds[0]*_program._fpsInverse,out wantReset1)*0.5f+0.5f;
				float t2  = Misc.ThrobEffect(ref _pokerAngs[1],_pokerSpeeds[1]*_program._fpsInverse,out wantReset2)*0.5f+0.5f;
				float t3  = Misc.ThrobEffect(ref _pokerAngs[2],_pokerSpeeds[2]*_program._fpsInverse,out wantReset3)*0.5f+0.5f;

				float x = pokerXMain-GGLX_CW(3);
				float y = -pokerYVals[2]+GGLY_CH(6);

				_game.GetFont().SetColour(0,0,0,0.5f);
				_game.GetFont().DrawStringAlign(x+GGLX(2),y+GGLY(5),_game.GetScores().GetGameScoreStr());

				// Three independently throbbing channels give a colour cycle, with each channel
				// capped at the display brightness.
				_game.GetFont().SetColour(t1*at2,t2*at2,t3*at2,0.5f);
				_game.GetFont().DrawStringAlign(x,y,_game.GetScores().GetGameScoreStr());
			}

			// This restore pairs with PrepareForDrawingPure2. Lighting is turned back on under the
			// same desktop test that turned it off.
			_game.GetFont().RestoreAfterDrawing();

			if(Platform.IsDesktop())
				_program._graphics.TurnOnLighting();
		}

		/// <summary>
		/// Configures the Giza, Tut's Tomb, Tri Peaks and pyramid A/B variants by branching on
		/// CurrentGame at each step. The 28 fans are the playing cells in every variant.
		/// </summary>
		public void PyramidSetup()
		{
			short i,j;
			ref SelectionRule pickup = ref GenCurrent.Vars.SelPickupRule;
			ref SelectionRule drop = ref GenCurrent.Vars.SelDropRule;

			SetCardScale(GGLSX(),GGLSY());

			float gapX = 0.0f,cardGap=0.0f;

			float cy = GGLY_CH(0);
			float cardH = GGLY_CH(1);
			float cardY = cy+cardH*6.0f;

			gapX = _loadCards.CardWidth*GGLX(0);
			cardGap = _loadCards.CardWidth*GGLX(1);
			
			Clear();

			if(CurrentGame == GG_GIZA)
				SetAttrs(52,52,DealType.None,1.0f);
			else if(CurrentGame == GG_TUTS_TOMB)
				SetAttrs(52,28,DealType.None,1.0f);
			else if(CurrentGame == GG_TRI_PEAKS)
				SetAttrs(52,29,DealType.None,1.0f);
			else
				SetAttrs(52,29,DealType.None,1.0f);

			// These callbacks drive dealing, input and autoplay after setup, so the later methods
			// here run through them.
			SetDealSetupFunc(PyramidSetupDeal);
			SetSelectionFunc(PyramidSelection);
			SetAutoplayFunc(PyramidAutoplay);
		
			// Only single cards are picked up. Fans are never picked up directly, and the deck
			// (pyramid A) and tableaus (Giza, Tri Peaks) are enabled per variant.
			pickup.ReserveRule = GS_ONE_ONLY;
			pickup.WasteRule = GS_ONE_ONLY;
			pickup.FanRule = GS_DISABLE;

			if(CurrentGame == GG_PYRAMID_A)
				pickup.DeckRule = GS_ONE_ONLY;

			if(CurrentGame == GG_GIZA)
				pickup.TableauRule = GS_ONE_ONLY;

			if(CurrentGame == GG_TRI_PEAKS)
			{
				pickup.WasteRule = GS_DISABLE;
				pickup.TableauRule = GS_ONE_ONLY;
			}

			// Custom drop rules route to PyramidPickupAndDropCustomRuleCB. Tri Peaks instead
			// disables every drop except the waste and never registers that callback.
			drop.ReserveRule = GS_RULE_CUSTOM;
			drop.FoundationRule = GS_DISABLE;
			drop.FanRule = GS_DISABLE;
			
			if(CurrentGame != GG_PYRAMID_B)
				drop.DeckRule = GS_RULE_CUSTOM;

			if(CurrentGame == GG_TRI_PEAKS)
			{
				drop.ReserveRule = GS_DISABLE;
				drop.WasteRule = 7; // Custom handled
				drop.DeckRule = GS_DISABLE;
				drop.TableauRule = GS_DISABLE;
			}
			else
			{
				if(CurrentGame != GG_GIZA)
					drop.WasteRule = GS_RULE_CUSTOM;

				if(CurrentGame == GG_GIZA)
					drop.TableauRule = GS_RULE_CUSTOM;

				SetPickupAndDropCustomRuleFunc(PyramidPickupAndDropCustomRuleCB);
			}

			// Deck can be either side
			if(CurrentGame == GG_PYRAMID_A)
				StdSetDeckPos(gapX,cardY,1,true);
			else if(CurrentGame == GG_PYRAMID_B)
				StdSetDeckPos(gapX,cardY,1,false);
			else if(CurrentGame == GG_TUTS_TOMB)
				StdSetDeckPos(gapX,cardY,1,false);
			else if(CurrentGame == GG_GIZA)
				StdSetDeckPos(gapX,cardY,1,false);

			if(CurrentGame != GG_GIZA)
			{
				// The waste sits 1.2 card widths left of the deck. Giza has no waste at all.
				StdSetWastePos(gapX-_loadCards.CardWidth*1.2f,cardY,1,
				true,null,null);
			}

			if(CurrentGame != GG_PYRAMID_B)
				GenCurrent.Deck._vars.RotateReverse = true;


			/* Pyramid storage */
			short numFans = 28;

			// All 28 reserve groups are built, then the live count is zeroed while
			// ReservesNumGroupsForSave keeps 28.
			GenCurrent.Reserves.SetNumGroups(numFans);
			for(i=0;i<numFans;i++)
			{
				GenCurrent.Reserves[i].Setup(_game.GetCards(),"Res",3,0,
				1,1,
				0,0,0,1,CardsCore.CardGroup.AlignType.Stacked,0,
				0,0,0,0,0,GP_RESERVE+i,0);
			}

			GenCurrent.Reserves.SetNumGroups(0); // Doesn't save anything
			GenCurrent.Vars.ReservesNumGroupsForSave = numFans;

			GenCurrent.Fans.SetNumGroups(numFans);
			GenCurrent.Vars.DontSelectFans = true;

			GenCurrent.Vars.ReservePileOnly = true;
			GenCurrent.Vars.ShowReserve = 1;

			if(CurrentGame == GG_TRI_PEAKS)
			{
				// quick move don't try foundations, only singles and pairs
				GenCurrent.Vars.QuickMoveCheckType = 2;
			}
			else
			{
				// Setup 1 foundation and place at top
				GenCurrent.Foundations.SetNumGroups(1);
				GenCurrent.Vars.FoundationShowSpaces = 1;
				// The foundation sits at -gapX, mirroring the deck at gapX on the same row.
				GenCurrent.Foundations[0].Setup(_game.GetCards(),"Fnd",52,0,
					1,1,
					-gapX,cardY,OnTableZ,1,CardsCore.CardGroup.AlignType.Stacked,0,
					0,0,0f,0f,0,GP_FOUNDATION,0);
				GenCurrent.Foundations[0]._vars.RenderSpaceIfEmpty = true;
				SetFoundationRank(Cards.Rank.Zero);
				StdSetFoundationFaceUp(-1,false);
				GenCurrent.Vars.QuickMoveCheckType = 3;  // Only bother to check foundations
				GenCurrent.Vars.DontSelectFoundations = true;
			}

			if(CurrentGame == GG_TRI_PEAKS)
			{
				// Three peaks: columns in half card gaps, rows counted down from the top
				float[] fanCols = new float[]{3f,9f,15f,2f,4f,8f,10f,14f,16f,1f,3f,5f,7f,9f,11f,13f,15f,17f,0f,2f,4f,6f,8f,10f,12f,14f,16f,18f};
				float[] fanRows = new float[]{0f,0f,0f,1f,1f,1f,1f,1f,1f,2f,2f,2f,2f,2f,2f,2f,2f,2f,3f,3f,3f,3f,3f,3f,3f,3f,3f,3f};

				for(i=0;i<28;i++)
				{
					CardsCore.CardGroup fn = GenCurrent.Fans[i];
					// Column 9 is centred on x = 0, and each row drops one card height. For
					// example, fan 0 (column 3, row 0) lands at -6·cardGap and cardY. Fans 18 to
					// 27 form the bottom row.
					fn._vars.Pos.X = cardGap*(fanCols[i]-9.0f);
					fn._vars.Pos.Y = cardY-fanRows[i]*cardH;
					fn._vars.Pos.Z = OnTableZ;

					fn.Setup(_game.GetCards(),"Fan "+i,
						2,0,
						1,1,
						fn._vars.Pos.X,fn._vars.Pos.Y,fn._vars.Pos.Z,1,CardsCore.CardGroup.AlignType.Stacked,0,
						0f,CardsYGap,0f,CardsBackYGap,0,GP_FAN+i,0);
					fn._vars.RenderSpaceIfEmpty = false;
				}

				StdSetDeckPos(cardGap*-GGLX(2),GGLY_CH(2),1,false);

				// Waste
				StdSetWastePos(cardGap*GGLX(2),GGLY_CH(2),1,
					true,null,null);

				// Rank wrapping is turned on only for Tri Peaks.
				GenCurrent.Vars.RankWrapped = true;
			}
			else
			{
				// Pyramid rows, each row one card wider than the one above
				float rowY = cardY;
				// i is the first fan index of a row and j its length, for rows of 1 to 7 cards.
				// They total 1+2+…+7 = 28, and each row sits one card height below the last.
				for(i=0,j=1;i<28;i+=j,j++,rowY-=cardH)
				{
					for(short k=0;k<j;k++)
					{
						CardsCore.CardGroup fn = GenCurrent.Fans[i+k];
						// This equals cardGap·(k − (j−1)/2), which centres each row. For example,
						// a 3-card row gets x of −cardGap, 0 and +cardGap.
						fn._vars.Pos.X = cardGap*k-j/2.0f*cardGap+cardGap/2.0f;
						fn._vars.Pos.Y = rowY;
						fn._vars.Pos.Z = OnTableZ;

						fn.Setup(_game.GetCards(),"Fan "+(i+k),
							2,0,
							1,1,
							fn._vars.Pos.X,fn._vars.Pos.Y,fn._vars.Pos.Z,1,CardsCore.CardGroup.AlignType.Stacked,0,
							0f,CardsYGap,0f,CardsBackYGap,0,GP_FAN+i+k,0);
						fn._vars.RenderSpaceIfEmpty = false;
					}
				}
			}


			if(CurrentGame == GG_GIZA)
			{
				GenCurrent.Deck._vars.RenderSpaceIfEmpty = false;
			
				GenCurrent.Vars.RemoveDeckAfterDeal = true;
				
				// Giza's eight tableaus sit 1.2 card heights below fan 27, the last pyramid row.
				StdSetNTableausPosition(8,0,GenCurrent.Fans[27]._vars.Pos.Y-_loadCards.CardHeight*1.2f,
				GTL.CardMedGapX,true,4);
			}


			// PyramidSelection spends one redeal on each tap of an empty deck. It stops offering
			// redeals once CVar1 reaches 0.
			if(CurrentGameIsPyramidAOrB())
			{
				// Number of redeals for pyramid A and B
				GenCurrent.Vars.CVar1 = 2;
			}
			
			GamesUpdateDeckCardSpaceForGame(true);
			
			PyramidAutoplay(0,0,0);

			// Finished
			FinishedInit();
			
		}

		/// <summary>
		/// Assigns a destination and facing to every card in the deal. It fails without changes if
		/// setup is incomplete, the deal is empty, or the deck holds fewer cards than the deal.
		/// </summary>
		public bool PyramidSetupDeal(int v1,int v2,sbyte checkOnly)
		{
			Deal d = GenCurrent.Deal;

			if(!GenCurrent.InitOk || d.Cards.Length <= 0)
				return false;

			// Make sure we have a deck
			if(GenCurrent.Deck._vars.NumCards < d.Cards.Length)
				return false;

			int i,countTableaus=0;
			// Cards 0 to 27 fill fans 0 to 27 in order. Any later cards go to the tableaus in Giza
			// and to the waste otherwise.
			for(i=0;i<d.Cards.Length;i++)
			{
				// All fan slots will have a card to start with, so deal started fans first
				if(i<28)
					d.Place[i] = (short)(GP_FAN+i);
				else if(CurrentGame == GG_GIZA)
				{
					// Tableaus next, dealt round robin
					d.Place[i] = (short)(GP_TABLEAU+countTableaus);
					// With 8 tableaus, cards 28 to 35 go to tableaus 0 to 7, and card 36 wraps
					// back to tableau 0.
					countTableaus++;
					if(countTableaus>=GenCurrent.Tableaus.NumGroups)
						countTableaus=0;
				}
					else
					d.Place[i] = GP_WASTE; // Waste

				// Indices 18 to 27 are the bottom row of the peak layout, so only that row starts
				// face up. Cards dealt beyond 27 are also face up.
				if(CurrentGame == GG_TRI_PEAKS)
				{
					// Only the bottom row starts face up
					if(i<18)
						d.Cards[i].FaceUp = false;
					else
						d.Cards[i].FaceUp = true;
				}
				else
					d.Cards[i].FaceUp = true;
			}

			return true;
		}

		/// <summary>
		/// Clears a single selected King to the foundation on its own. Every path returns true, so
		/// a pickup routed here always reports the click as handled.
		/// </summary>
		public bool PyramidCheckPickedUpKing(sbyte checkOnly)
		{
			if(CurrentGame == GG_TRI_PEAKS)
				return true;

			if(GetSelNumCards(checkOnly) != 1)
				return true;

			Cards.Suit t;
			Cards.Rank v;
			GetSelCard(0,out t,out v,false,checkOnly);
			if(v != Cards.Rank.King)
				return true;

			// Move the King to the foundation
			int selReserve = -1;
			int tableau = -1;
			bool reserveSel = false;
			bool deckSel=false,wasteSel=false;
			bool tableauSel = false;

			// The source is the waste, the deck, a Giza tableau or a reserve. A place outside
			// those ranges abandons the move.
			if(GetSelPlace(checkOnly) == GP_WASTE)
				wasteSel = true;
			else if(GetSelPlace(checkOnly) == GP_DECK)
				deckSel = true;
			else
			{
				if(CurrentGame == GG_GIZA)
				{
					tableau = GetSelPlace(checkOnly)-GP_TABLEAU;
					if(tableau >= 0 && tableau < GenCurrent.Tableaus.NumGroups)
						tableauSel = true;
				}

				if(!tableauSel)
				{
					selReserve = GetSelPlace(checkOnly)-GP_RESERVE;
					if(selReserve >= 0 && selReserve < GenCurrent.Reserves.NumGroups)
						reserveSel = true;
					else
					{
						// Abort
						return true;
					}
				}
			}


			// Don't allow single King selection from the deck
			if(CurrentGame == GG_TUTS_TOMB && deckSel)
				return true;

			// A check-only call stops here, before the selection or animation state is touched.
			if(checkOnly > 0)
				return true;

			// The selection is undone before the animation, so the King moves through the
			// animation path and not as a held card.
			UndoSelection();

			// Setup animation
			if(reserveSel)
				_game.GetAnim().SetupMoveNCardsFromReserveToFoundation(1,selReserve,0,0.5f);
			else if(tableauSel)
				_game.GetAnim().SetupMoveNCardsFromTableauToFoundation(1,tableau,0,0.5f,true);
			else if(wasteSel)
				_game.GetAnim().SetupMoveNCardsFromWasteToFoundation(1,0,0.5f);
			else if(deckSel)
				_game.GetAnim().SetupMoveNCardsFromDeckToFoundation(1,0,0.5f);

			// PyramidAutoplay runs when the move finishes.
			_game.GetAnim().SetFinishCB(PyramidAutoplay);

			return true;
		}

		/// <summary>
		/// Pickups from each allowed pile are tried first, and every pickup goes through the King
		/// check. After that, a held card is matched against the clicked group (SelectedPlace) for
		/// a pair summing to 13.
		/// </summary>
		public bool PyramidSelection(sbyte button,bool down,sbyte checkOnly)
		{
			// Deck
			if(CurrentGame == GG_PYRAMID_A &&
				StdSelectionPickup(button,down,checkOnly,GP_DECK))
				return PyramidCheckPickedUpKing(checkOnly);

			// Exclude the waste in Giza
			if(CurrentGame != GG_GIZA && CurrentGame != GG_TRI_PEAKS &&
				StdSelectionPickup(button,down,checkOnly,GP_WASTE))
				return PyramidCheckPickedUpKing(checkOnly); 

			// Reserves
			if(StdSelectionPickup(button,down,checkOnly,GP_RESERVE))
				return PyramidCheckPickedUpKing(checkOnly);

			// Tableaus
			if(CurrentGame == GG_GIZA && StdSelectionPickup(button,down,checkOnly,GP_TABLEAU))
				return PyramidCheckPickedUpKing(checkOnly);

			int selReserve = 0,tableau=0;

			// 1 card selected, see if it can be moved to the foundation
			if(CurrentGame == GG_PYRAMID_A && GetSelNumCards(checkOnly) == 1 && SelectedPlace == GP_DECK)
			{
				// Check for tap selection
				if(GetSelPlace(checkOnly) == GP_DECK)
				{
					// Abandon the selection, remove a card from the deck and place in the waste
					UndoSelection();

					// The click landed on the card's own pile, the deck, so it is a tap that deals
					// one card to the waste, not a pairing.
					GamesMoveNCardsFromDeckToWaste(1,null,1.2f);
					_game.GetAnim().SetAnimationSounds(false,true);
				}
				else if(GenCurrent.Deck._vars.NumCards > 0)
				{
					Cards.Suit deckSuit;
					Cards.Rank deckRank;
					Cards.Suit selSuit;
					Cards.Rank selRank;
					
					GetCardSuitAndRank(GenCurrent.Deck.GetCard(
						GenCurrent.Deck._vars.NumCards-1),false,out deckSuit,out deckRank);
					GetSelCard(0,out selSuit,out selRank,false,checkOnly);

					// Pairs use the raw rank values. Values 5 and 8 sum to 13 and pass, while 5
					// and 7 sum to 12 and are rejected.
					if(!(((int)deckRank+(int)selRank)==13))
						return false;

					// After a successful drop, both cards animate from the deck to the foundation.
					if(StdSelectionDrop(button,down,checkOnly,GP_DECK,false) > 0)
					{
						_game.GetAnim().SetupMoveNCardsFromDeckToFoundation(2,0,0.5f);
						_game.GetAnim().SetFinishCB(PyramidAutoplay);
					}
				}

				return true;
			}

			// Check for tapped cards to reveal
			if(CurrentGame == GG_PYRAMID_B && GamesClickedOnDeck(button,down,checkOnly)
				&& GenCurrent.Deck.GetNumCards() > 0)
			{
				// In pyramid B, clicking a non-empty deck deals one card to the waste.
				GamesMoveNCardsFromDeckToWaste(1,null,1.2f);
				return true;
			}

			// Check for card taps to the foundation on reserves
			if(CurrentGame != GG_TRI_PEAKS)
			{
				// The clicked reserve must hold exactly one card to pair with the selected card.
				selReserve = SelectedPlace-GP_RESERVE;
				if(GetSelNumCards(checkOnly) == 1 && selReserve >= 0 && selReserve < GenCurrent.Reserves.NumGroups)
				{
					Cards.Suit deckSuit;
					Cards.Rank deckRank;
					Cards.Suit selSuit;
					Cards.Rank selRank;
					CardsCore.CardGroup fromGroup = GenCurrent.Reserves[selReserve];

					if(fromGroup._vars.NumCards != 1)
						return false;
					
					GetCardSuitAndRank(fromGroup.GetCard(0),false,out deckSuit,out deckRank);
					GetSelCard(0,out selSuit,out selRank,false,checkOnly);

					if(!((int)deckRank+(int)selRank==13))
						return false;

					if(checkOnly != 0)
						return true;

					// No return follows the drop, so control continues into the checks below.
					// Those compare SelectedPlace against other groups.
					if(StdSelectionDrop(button,down,checkOnly,GP_RESERVE,false) > 0)
					{
						_game.GetAnim().SetupMoveNCardsFromReserveToFoundation(2,selReserve,0,0.5f);
						_game.GetAnim().SetFinishCB(PyramidAutoplay);
					}
				}
			}

			// Check for pairs with the top waste card
			if(CurrentGame != GG_GIZA && SelectedPlace == GP_WASTE &&
				GetSelNumCards(checkOnly) == 1)
			{
				Waste fromGroup = GenCurrent.Waste;
				if(fromGroup._vars.NumCards < 1)
				{
					// Abort selection
					return false;
				}

				Cards.Suit deckSuit;
				Cards.Rank deckRank;
				Cards.Suit selSuit;
				Cards.Rank selRank;

				// A click back on the waste, the held card's own pile, is rejected and is not a
				// drop.
				if(GetSelPlace(checkOnly) == GP_WASTE)
				{
					// don't allow quick drops
					return false;
				}

				// Tri Peaks skips the sum test here and leaves acceptance to its custom waste drop
				// rule. It also never animates cards to the foundation.
				if(CurrentGame != GG_TRI_PEAKS)
				{
					GetCardSuitAndRank(fromGroup.GetCard(fromGroup._vars.NumCards-1),false,out deckSuit,out deckRank);
					GetSelCard(0,out selSuit,out selRank,false,checkOnly);

					if(!((int)deckRank+(int)selRank==13))
						return false;
				}

				if(checkOnly != 0)
					return true;

				if(StdSelectionDrop(button,down,checkOnly,GP_WASTE,false) > 0 && CurrentGame != GG_TRI_PEAKS)
				{
					_game.GetAnim().SetupMoveNCardsFromWasteToFoundation(2,0,0.5f);
					_game.GetAnim().SetFinishCB(PyramidAutoplay);
				}
			}

			// Check for card taps to the foundation on tableaus
			tableau = SelectedPlace-GP_TABLEAU;
			// In Giza, the selected card can pair with the top card of the clicked tableau.
			if(CurrentGame == GG_GIZA && GetSelNumCards(checkOnly) == 1
				&& tableau >= 0 && tableau < GenCurrent.Tableaus.NumGroups)
			{
				Cards.Suit deckSuit;
				Cards.Rank deckRank;
				Cards.Suit selSuit;
				Cards.Rank selRank;
				CardsCore.CardGroup fromGroup = GenCurrent.Tableaus[tableau];

				if(fromGroup._vars.NumCards < 1)
					return false;
				
				GetCardSuitAndRank(fromGroup.GetCard(fromGroup._vars.NumCards-1),false,out deckSuit,out deckRank);
				GetSelCard(0,out selSuit,out selRank,false,checkOnly);

				if(!((int)deckRank+(int)selRank==13))
					return false;

				if(checkOnly != 0)
					return true;

				if(StdSelectionDrop(button,down,checkOnly,GP_TABLEAU,false) > 0)
				{
					_game.GetAnim().SetupMoveNCardsFromTableauToFoundation(2,tableau,0,0.5f,true);
					_game.GetAnim().SetFinishCB(PyramidAutoplay);
				}
			}


			
			// Deck taps deal to the waste, or redeal when the deck is empty
			if(CurrentGame == GG_TUTS_TOMB ||
				(CurrentGameIsPyramidAOrB() && 
					(GenCurrent.Vars.CVar1 > 0)
				)
			||
				CurrentGame == GG_TRI_PEAKS
			)
			{
				// Tut's Tomb, Tri Peaks and pyramid A/B with redeals left handle deck clicks here.
				// Any click that is not on the deck is refused.
				if(!GamesClickedOnDeck(button,down,checkOnly))
					return false;

				// Tapped the deck, flip cards back from the waste if empty
				if(GenCurrent.Deck._vars.NumCards <= 0)
				{
					// An empty deck turns the waste back into the deck, except in Tri Peaks.
					// Pyramid A/B spends one redeal when this happens.
					if(CurrentGame != GG_TRI_PEAKS && checkOnly==0)
					{
						if(CurrentGameIsPyramidAOrB())
							GenCurrent.Vars.CVar1--;

						GamesUpdateDeckCardSpaceForGame(true);


						GamesMoveWasteToDeck();
					}

					return true;
				}

				if(CurrentGame == GG_TUTS_TOMB)
				{
					if(checkOnly != 0)
						return true;

					// Tut's Tomb deals three cards at a time, while Tri Peaks deals one.
					GamesMoveNCardsFromDeckToWaste(3,null,0.9f);
				}
				else if(CurrentGame == GG_TRI_PEAKS)
				{
					if(checkOnly != 0)
						return true;

					GamesMoveNCardsFromDeckToWaste(1,null,0.9f);
				}
			}

			return false;
		}

	}
}

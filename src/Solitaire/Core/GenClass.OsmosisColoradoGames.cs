using System;
using Math = System.Math;
using System.Reflection;

using Engine;

using CardsCore;
using BrasaRix.Cards.GUI;


namespace Solitaire.Core
{
    public partial class GenClass
    {
		#region Osmosis
		public bool OsmosisSetupDeal(int v1,int v2,sbyte checkOnly)
		{
			int i;
			Deal pDeal=GenCurrent.Deal;
			int j=0;
			if (!GenCurrent.InitOk || pDeal.Cards.Length<=0)
			{
				return false;
			}
			if (GenCurrent.Deck._vars.NumCards<pDeal.Cards.Length)
			{
				return false;
			}
			for (i=0; i<pDeal.Cards.Length; i++)
			{
				// Every card but the last is dealt round the fans, at place 300+j. The final card
				// goes face up to the first foundation and starts it.
				if (i<pDeal.Cards.Length-1)
				{
					pDeal.Place[i]=(int)(GP_FAN+j);
					if (CurrentGame==GG_OSMOSIS)
					{
						// In Osmosis only the cards at index 12 and beyond are face
						// up. Earlier cards are dealt face down.
						if (i>=12)
						{
							pDeal.Cards[i].FaceUp=true;
						}
						else
						{
							pDeal.Cards[i].FaceUp=false;
						}
					}
					else
					{
						pDeal.Cards[i].FaceUp=true;
					}
					j++;
					if (j>=GenCurrent.Fans.NumGroups)
					{
						j=0;
					}
				}
				else
				{
					pDeal.Place[i]=(int)(GP_FOUNDATION);
					pDeal.Cards[i].FaceUp=true;
				}
			}
			return true;
		}
		public bool OsmosisSelection(sbyte button,bool down,sbyte checkOnly)
		{
			if (StdSelectionDrop(button,down,checkOnly,GP_FOUNDATION,false)>0)
			{
				return true;
			}
			if (StdSelectionPickup(button,down,checkOnly,GP_FAN)==true)
			{
				return true;
			}
			if (StdSelectionPickup(button,down,checkOnly,GP_WASTE)==true)
			{
				return true;
			}
			// The deck is clicked only after drops and pickups fail. With cards left it deals one
			// to the waste and then autoplays. When the deck is empty it turns the waste back
			// over.
			if (GamesClickedOnDeck(button,down,checkOnly)==true)
			{
				if (GenCurrent.Deck._vars.NumCards>0)
				{
					GamesMoveNCardsFromDeckToWaste(1,new GEN_PROC_CB(StdAutoplay),0.6f);
					return true;
				}
				else
				{
					GamesMoveWasteToDeck();
					return true;
				}
			}
			return false;
		}
		public bool OsmosisFoundationDropCustomCB(short toWhere,short fromWhere,bool drop,Cards.Suit s,Cards.Rank r,sbyte checkOnly)
		{
			// Foundation drop places are numbered from GP_FOUNDATION, so f is the pile
			// index. Any pile outside the range counts as an internal error.
			int f=toWhere-GP_FOUNDATION;
			if (f<0 || f>=GenCurrent.Foundations.NumGroups)
			{
				Log.ErrorInternalError();
				return false;
			}
			if (drop==false)
			{
				Log.ErrorInternalError();
				return false;
			}
			CardGroup cg=GenCurrent.Foundations[f];
			// An empty foundation takes only the game's FoundationRank card, whatever its suit.
			if (cg.GetNumCards()==0)
			{
				//Card was expected to vfit on empty pile.
				if (r!=GenCurrent.Vars.FoundationRank)
				{
					return false;
				}
				return true;
			}
			//Suit has to match base of pile.
			if (s!=cg.GetCard(0).GetSuit())
			{
				return false;
			}
			//First column accepts any card of the suit.
			if (f==0)
			{
				return true;
			}
			//For second column rank has to match a card in the first.
			CardGroup cgFirst=GenCurrent.Foundations[f-1];
			// A card can go on pile f only if a card of the same rank is already on pile f-1.
			// Cards therefore filter down the columns in order.
			for (int q=0; q<cgFirst.GetNumCards(); q++)
			{
				if (cgFirst.GetCard(q).GetRank()==r)
				{
					return true;
				}
			}
			return false;
		}
		#endregion Osmosis
		#region FourteenOut
		public void FourteenOutSetup()
		{
			SelectionRule pickupRule=GenCurrent.Vars.SelPickupRule;
			SelectionRule dropRule=GenCurrent.Vars.SelDropRule;
			float wid;
			int lines;
			SetCardScale(GGLSX(),GGLSY());
			Clear();
			SetAttrs(52,52,DealType.AllCardsFaceUp,1.0f);
			GenCurrent.Vars.QuickMoveCheckType=QUICK_MOVE_DONT_CHECK_TO_FANS;
			pickupRule.FoundationRule=GS_DISABLE;//No cards.
			pickupRule.FanRule=GS_ONE_ONLY;//Lowest card only pick up.
			dropRule.FoundationRule=GS_DISABLE;//Any cards OK.
			dropRule.FanRule=GS_RULE_CUSTOM;//Drop on any empty or on card of correct rank.
			dropRule.FanSpaceRule=GS_SPACE_NOT_FILLED;//Drop empty have different rank.
			SetPickupAndDropCustomRuleFunc(FourteenOutPickupAndDropCustomRuleCB);
			SetDealSetupFunc(FourteenOutSetupDeal);
			SetSelectionFunc(FourteenOutSelection);
			SetAutoplayFunc(FourteenOutAutoplay);
			//Foundation.
			StdSetNFoundationsPosition(1,52,GGLX_CW(0),GGLY_CH(0),0,0,1,0,Cards.Rank.Zero);
			StdSetFoundationFaceUp(0,false);//Face down.
			GenCurrent.Foundations[0].SetAlignment(CardGroup.AlignType.HorzFromLeft,52,0,0,0,CardsXGap*0.3f);
			GenCurrent.Vars.RemoveDeckAfterDeal=true;
			GenCurrent.Vars.DontSelectFanAreas=true;
			GenCurrent.Fans.SetNumGroups(12);
			lines=4;
			if (IsMobileLayout() && IsPortraitLayout())
			{
				lines=2;
			}
			for (int q=0; q<GenCurrent.Fans.NumGroups; q++)
			{
				CardGroup cg=GenCurrent.Fans[q];
				// Fans fill rows of `lines` columns. Each next row sits lower, since Y is reduced
				// by oy rows.
				int ox=q%lines;
				int oy=q/lines;
				cg._vars.Pos.X=GGLX_CW(1)+ox*GGLX_CW(2);
				cg._vars.Pos.Y=GGLY_CH(1)-oy*GGLY_CH(2);
				cg._vars.Pos.Z=OnTableZ;
				cg.Setup(_game.GetCards(),"Fan "+q.ToString(),6,0,1,1,cg._vars.Pos.X,cg._vars.Pos.Y,cg._vars.Pos.Z,
						1,CardGroup.AlignType.HorzFromLeft,0,0,CardsLargeXGap,0,CardsLargeXGap,0,GP_FAN+q,0);
				cg._vars.RenderSpaceIfEmpty=false;
			}
			// The render width is the gap between the first two fans, less an eighth of a card.
			// This stops a long fan drawing over its neighbour. It relies on there being at least
			// two fans.
			wid=GenCurrent.Fans[1].GetXPos()-GenCurrent.Fans[0].GetXPos()-_loadCards.CardWidth/8;
			for (int q=0; q<GenCurrent.Fans.NumGroups; q++)
			{
				GenCurrent.Fans[q].SetMaxRenderWidth(wid);
			}
			FinishedInit();
		}
		public bool FourteenOutSetupDeal(int v1,int v2,sbyte checkOnly)
		{
			int i;
			Deal pDeal=GenCurrent.Deal;
			int j=0;
			if (!GenCurrent.InitOk || pDeal.Cards.Length<=0)
			{
				return false;
			}
			if (GenCurrent.Deck._vars.NumCards<pDeal.Cards.Length)
			{
				return false;
			}
			for (i=0; i<pDeal.Cards.Length; i++)
			{
				pDeal.Place[i]=(int)(GP_FAN+j);
				pDeal.Cards[i].FaceUp=true;
				j++;
				if (j>=GenCurrent.Fans.NumGroups)
				{
					j=0;
				}
			}
			return true;
		}
		public bool FourteenOutSelection(sbyte button,bool down,sbyte checkOnly)
		{
			if (StdSelectionPickup(button,down,checkOnly,GP_FAN)==true)
			{
				return true;
			}
			sbyte ret=StdSelectionDrop(button,down,checkOnly,GP_FAN,false);
			if (ret>0)
			{
				// A return of 2 means a valid pair was dropped. Both cards, the dropped one and
				// the one below it, then go from the target fan to the face-down foundation, and
				// autoplay checks for the win.
				if (ret==2 && checkOnly==0)
				{
					short toWhere=(short)(SelectedPlace-GP_FAN);
					if (toWhere<0 || toWhere>=GenCurrent.Fans.NumGroups)
					{
						Log.Error("Selection not a fan ("+SelectedPlace+").");
						return false;
					}
					_game.GetAnim().SetupMoveNCardsFromFanToFoundation(2,toWhere,0,0.5f,false);
					_game.GetAnim().SetFinishCB(FourteenOutAutoplay);
				}
				return true;
			}
			return false;
		}
		public bool FourteenOutPickupAndDropCustomRuleCB(short toWhere,bool drop,Cards.Suit s1,Cards.Rank r1,Cards.Suit? s2,Cards.Rank? r2,sbyte checkOnly)
		{
			int selPlace;

			if (drop==false)
			{
				return false;
			}
			selPlace=GetSelPlace(checkOnly);
			if (selPlace<GP_FAN || selPlace>=GP_FAN+GenCurrent.Fans.NumGroups)
			{
				Log.Error("Bad fromWhere "+selPlace+".");
				return false;
			}
			if (toWhere<GP_FAN || toWhere>=GP_FAN+GenCurrent.Fans.NumGroups)
			{
				Log.Error("Bad toWhere "+toWhere+".");
				return false;
			}
			if (s2==null || r2==null)
			{
				Log.ErrorBadParameters();
				return false;
			}
			//Can't drop on an empty slot.
			if (GenCurrent.Fans[toWhere-GP_FAN].GetNumCards()==0)
			{
				return false;
			}
			// A pair can be removed only if the two ranks add up to 14.
			if ((int)r1+(int)r2.Value!=14)
			{
				return false;
			}
			// A card can't pair with a card on its own fan.
			if (toWhere==selPlace)
			{
				return false;
			}
			return true;
		}
		public bool FourteenOutAutoplay(int v1,int v2,sbyte checkOnly)
		{
			// The game is won only when all 52 cards are on the single foundation.
			if (GenCurrent.Foundations[0].GetNumCards()==52)
			{
				GameOver();
				return true;
			}
			return false;
		}
		#endregion FourteenOut
		#region Colorado
		public void ColoradoSetup()
		{
			SelectionRule pickupRule=GenCurrent.Vars.SelPickupRule;
			SelectionRule dropRule=GenCurrent.Vars.SelDropRule;
			SetCardScale(GGLSX(),GGLSY());
			Clear();
			SetAttrs(104,20,DealType.AllCardsFaceUp,1.0f);
			SetDealSetupFunc(ColoradoSetupDeal);
			SetSelectionFunc(ColoradoSelection);
			SetAutoplayFunc(ColoradoAutoplay);
			SetPickupAndDropCustomRuleFunc(ColoradoPickupAndDropCustomRuleCB);
			pickupRule.TableauRule=GS_ONE_ONLY;//Lowest card only.
			pickupRule.WasteRule=GS_ONE_ONLY;//Lowest cards only.
			dropRule.TableauRule=GS_RULE_CUSTOM;//Drop on any empty or on card of correct rank.
			dropRule.TableauSpaceRule=GS_SPACE_NOT_FILLED;//Drop empty have different rank.
			dropRule.WasteRule=GS_DISABLE;//Any cards OK.
			dropRule.FoundationRule=GS_FOUNDATION_FIRST_4_UP_LAST_4_DOWN;//Any card with correct suit.
			//Foundations.
			StdSetNFoundationsPosition(8,13,
				GGLX_CW(0),GTL.FndY-GGLY_CH(0),
				0,GGLY_CH(1),0,2,Cards.Rank.AceLow);
			//Move the last four to the right of the first 4.
			for (int q=4; q<8; q++)
			{
				// Foundations 4 to 7 sit one card width plus a gap to the right of foundations 0
				// to 3, at the same height.
				GenCurrent.Foundations[q]._vars.Pos.X=GenCurrent.Foundations[q-4]._vars.Pos.X+_loadCards.CardWidth*(1+GGLX(1));
				GenCurrent.Foundations[q]._vars.Pos.Y=GenCurrent.Foundations[q-4]._vars.Pos.Y;
				GenCurrent.Foundations[q].RefreshAlignmentNow();
			}
			//Space rank can be Ace or King. 2 of each.
			_game.GetSolCards().DoSetSpaceRank(Cards.Rank.AceLow,GP_FOUNDATION);
			_game.GetSolCards().DoSetSpaceRank(Cards.Rank.King,11);
			//Tableau.
			StdSetNTableausPosition(20,GGLX_CW(2),GTL.FndY-GGLY_CH(2),GGLX_CW(3),true);
			// Tableaus from index 10 on form a second row under the first.
			// Each upper pile is clipped to stop 0.6 of a card height above the pile beneath it.
			for (int q=10; q<20; q++)
			{		
				GenCurrent.Tableaus[q]._vars.Pos.X=GenCurrent.Tableaus[q-10]._vars.Pos.X;
				GenCurrent.Tableaus[q]._vars.Pos.Y=GenCurrent.Tableaus[q-10]._vars.Pos.Y-_loadCards.CardHeight*(1+GGLY(3));
				GenCurrent.Tableaus[q].RefreshAlignmentNow();
				GenCurrent.Tableaus[q-10].SetMaxRenderY(GenCurrent.Tableaus[q]._vars.Pos.Y+_loadCards.CardHeight*0.6f);
				GenCurrent.Tableaus[q-10].RefreshAlignmentNow();
			}
			//Deck & Waste.
			StdSetDeckPos(GGLX_CW(4),-GGLY_CH(4),2,false);
			StdSetWastePos(GGLX_CW(5),-GGLY_CH(5),2,false);
			GenCurrent.Vars.QuickMoveCheckType=QUICK_MOVE_CHECK_TO_FOUNDATIONS_ONLY;//Allow middles to be moved as a whole.
			FinishedInit();
		}
		public bool ColoradoSetupDeal(int v1,int v2,sbyte checkOnly)
		{
			Deal pDeal=GenCurrent.Deal;
			if (GenCurrent.Tableaus.NumGroups<=0)
			{
				Log.ErrorInternalError();
				return false;
			}
			for (int q=0; q<pDeal.Cards.Length; q++)
			{
				pDeal.Place[q]=(int)(GP_TABLEAU+q%GenCurrent.Tableaus.NumGroups);
				pDeal.Cards[q].FaceUp=true;
			}
			return true;
		}
		public bool ColoradoSelection(sbyte button,bool down,sbyte checkOnly)
		{
			if (StdSelectionPickupOrDrop(button,down,checkOnly,GP_TABLEAU)==true)
			{
				return true;
			}
			if (StdSelectionPickup(button,down,checkOnly,GP_WASTE)==true)
			{
				return true;
			}
			if (StdSelectionDrop(button,down,checkOnly,GP_FOUNDATION,false)>0)
			{
				return true;
			}
			//Click on waste card to place on foundation or the other way.
			if (down==false && checkOnly==0 && GenCurrent.Selection.PickedUp.NumCards==0)
			{
				int idx;
				// A negative SelectedCardNum means the click landed on an empty spot. Only then is
				// the waste card sent to that tableau.
				if (SelectedCardNum<0)
				{
					//Waste - tableau.
					idx=SelectedPlace-GP_TABLEAU;
					if (idx>=0 && idx<GenCurrent.Tableaus.NumGroups)
					{
						UndoSelection();
						_game.GetAnim().SetupMoveNCardsFromWasteToTableau(1,idx,0.4f);
						_game.GetAnim().SetFinishCB(ColoradoAutoplay);
						return true;
					}
				}
				//Waste - foundations.
				idx=SelectedPlace-GP_FOUNDATION;
				if (idx>=0 && idx<GenCurrent.Foundations.NumGroups)
				{
					bool allowed=false;
					Card c=GenCurrent.Waste.GetTopCard(true);
					if (c!=null)
					{
						Card d=GenCurrent.Foundations[idx].GetTopCard(true);
						if (d!=null)
						{
							if (c.GetSuit()==d.GetSuit())
							{
								// Foundations 0 to 3 build up from Ace and 4 to 7 build down from
								// King, always in suit.
								if (idx<4 && (uint)c.GetRank()==(uint)d.GetRank()+1)
								{
									allowed=true;
								}
								else if (idx>=4 && (uint)c.GetRank()==(uint)d.GetRank()-1)
								{
									allowed=true;
								}
							}
						}
						else
						{
							if (idx<4 && c.GetRank()==Cards.Rank.AceLow)
							{
								allowed=true;
							}
							else if (idx>=4 && c.GetRank()==Cards.Rank.King)
							{
								allowed=true;
							}
							if (allowed==true)
							{
								//No other pile with same suit should have a card.
								int lo=0;
								if (idx>=4)
								{
									lo=4;
								}
								for (int q=lo; q<(lo+4); q++)
								{
									if (q==idx)
									{
										continue;
									}
									if (GenCurrent.Foundations[q]._vars.NumCards>0 && GenCurrent.Foundations[q].GetCard(0)._suit==c.GetSuit())
									{
										allowed=false;
									}
								}
							}
						}
						if (allowed==true)
						{
							UndoSelection();
							_game.GetAnim().SetupMoveNCardsFromWasteToFoundation(1,idx,0.4f);
							_game.GetAnim().SetFinishCB(ColoradoAutoplay);
							return true;
						}
					}
				}
			}
			return false;
		}
		public bool ColoradoPickupAndDropCustomRuleCB(short toWhere,bool drop,Cards.Suit s1,Cards.Rank r1,Cards.Suit? s2,Cards.Rank? r2,sbyte checkOnly)
		{
			if (drop==false)
			{
				return false;
			}
			if (toWhere<GP_TABLEAU || toWhere>=GP_TABLEAU+GenCurrent.Tableaus.NumGroups)
			{
				Log.Error("Bad toWhere "+toWhere+".");
				return false;
			}
			// The tableaus accept drops only from the waste (place 500), never from another
			// tableau.
			if (GetSelPlace(checkOnly)!=GP_WASTE)
			{
				return false;
			}
			return true;
		}
		public bool ColoradoAutoplay(int v1,int v2,sbyte checkOnly)
		{
			// The waste is kept supplied from the deck, and empty tableaus are filled from the
			// waste before the standard autoplay runs. Each move sets ColoradoAutoplay to run
			// again when it finishes.
			if (GenCurrent.Deck._vars.NumCards>0 && GenCurrent.Waste._vars.NumCards==0)
			{
				_game.GetAnim().SetupMoveNCardsFromDeckToWaste(1,0.4f);
				_game.GetAnim().SetFinishCB(ColoradoAutoplay);
				return false;
			}
			if (GenCurrent.Waste._vars.NumCards>0)
			{
				for (int q=0; q<GenCurrent.Tableaus.NumGroups; q++)
				{
					if (GenCurrent.Tableaus[q]._vars.NumCards==0)
					{
						_game.GetAnim().SetupMoveNCardsFromWasteToTableau(1,q,0.4f);
						_game.GetAnim().SetFinishCB(ColoradoAutoplay);
						return false;
					}
				}
			}
			return StdAutoplay(v1,v2,checkOnly);
		}
		#endregion Colorado
		#region AlgerianPatience
		public void AlgerianPatienceSetup()
		{
			SelectionRule pickupRule=GenCurrent.Vars.SelPickupRule;
			SelectionRule dropRule=GenCurrent.Vars.SelDropRule;
			SetCardScale(GGLSX(),GGLSY());
			Clear();
			SetAttrs(104,48,GenClass.DealType.AllCardsFaceUp,0.6f);
			SetDealSetupFunc(AlgerianPatienceSetupDeal);
			SetSelectionFunc(AlgerianPatienceSelection);
			SetAutoplayFunc(StdAutoplay);
			pickupRule.FoundationRule=GS_ONE_ONLY;//Lowest cards only.
			pickupRule.TableauRule=GS_ONE_ONLY;//Lowest card only.
			pickupRule.ReserveRule=GS_ONE_ONLY;//Lowest cards only.
			dropRule.FoundationRule=GS_FOUNDATION_FIRST_4_UP_LAST_4_DOWN;//Any card with correct suit.
			dropRule.TableauRule=GS_SAME_SUIT_UP_DOWN;//Drop on and in empty only.
			dropRule.ReserveRule=GS_DISABLE;//No cards.
			StdSetupReserve(1,false,true,true,false);
			if (IsDesktopLayout() || (IsMobileLayout() && IsPortraitLayout()))
			{
				StdSetNReservesPosition(6,GGLX_CW(3),GTL.TabY,GGLX_CW(4),0,true,15);
			}
			else
			{
				StdSetNReservesPosition(6,GGLX_CW(3),GTL.FndY,GGLX_CW(4),0,true,15);
			}
			if (IsDesktopLayout() || (IsMobileLayout() && IsPortraitLayout()))
			{
				StdSetNTableausPosition(8,0,GTL.TabY-GGLY_CH(1,1),GGLX_CW(4),true,55);
			}
			else
			{
				StdSetNTableausPosition(8,0,GTL.TabY,GGLX_CW(4),true,55);
			}
			GenCurrent.Vars.TableauShowSpaces=true;
			//Foundations.
			if (IsDesktopLayout() || (IsMobileLayout() && IsPortraitLayout()))
			{
				StdSetNFoundationsPosition(8,13,
					GGLX_CW(0),GTL.FndY,
					GGLX_CW(1),0,1,2,Cards.Rank.AceLow);
				for (int q=0; q<8; q++)
				{
					if (q<4)
					{
						// In the desktop and portrait layout, the up piles move left and the down
						// piles move right to leave a gap in the middle.
						GenCurrent.Foundations[q]._vars.Pos.X-=GGLX_CW(2);
					}
					else
					{
						GenCurrent.Foundations[q]._vars.Pos.X+=GGLX_CW(2);
					}
					GenCurrent.Foundations[q].RefreshAlignmentNow();
				}
			}
			else
			{
				StdSetNFoundationsPosition(8,13,
					GenCurrent.Tableaus[7]._vars.Pos.X+GGLX_CW(0,1),GTL.FndY+GGLY_CH(0),
					0,_loadCards.CardHeight*0.2f,0,2,Cards.Rank.AceLow);
				StdSetFoundationFaceUp(-1,true);
				//Move the last four to the right of the first 4.
				for (int q=4; q<8; q++)
				{
					GenCurrent.Foundations[q]._vars.Pos.X=GenCurrent.Foundations[q-4]._vars.Pos.X+GGLX_CW(1,1);
					GenCurrent.Foundations[q]._vars.Pos.Y=GenCurrent.Foundations[q-4]._vars.Pos.Y;
					GenCurrent.Foundations[q].RefreshAlignmentNow();
				}
			}
			//Space rank can be Ace or King. 4 of each.
			_game.GetSolCards().DoSetSpaceRank(Cards.Rank.AceLow,GP_FOUNDATION);
			_game.GetSolCards().DoSetSpaceRank(Cards.Rank.King,11);
			StdSetFoundationFaceUp(-1,true);//Face up.
			GenCurrent.Vars.QuickCheckFoundationsFirst=true;
			if (IsDesktopLayout() || (IsMobileLayout() && IsPortraitLayout()))
			{
				StdSetDeckPos(GenCurrent.Tableaus[0]._vars.Pos.X-GGLX_CW(5),GenCurrent.Reserves[0]._vars.Pos.Y,2,false);
			}
			else
			{
				StdSetDeckPos(GenCurrent.Tableaus[0]._vars.Pos.X-GGLX_CW(5,1),GenCurrent.Reserves[0]._vars.Pos.Y,2,false);
			}
			FinishedInit();
		}
		public bool AlgerianPatienceSetupDeal(int v1,int v2,sbyte checkOnly)
		{
			int q;
			Deal pDeal=GenCurrent.Deal;
			int j=0;
			int r=0;
			if (!GenCurrent.InitOk || pDeal.Cards.Length<=0)
			{
				return false;
			}
			if (GenCurrent.Deck._vars.NumCards<pDeal.Cards.Length)
			{
				return false;
			}
			for (q=(int)(0); q<(int)(12); q++)
			{
				pDeal.Place[q]=(int)(GP_TABLEAU+j);
				pDeal.Cards[q].FaceUp=true;
				j++;
				if (j>=GenCurrent.Tableaus.NumGroups)
				{
					// After the first pass over the tableaus, j restarts at 2 rather than 0, so
					// tableaus 0 and 1 receive only the first pass. All later 12
					// cards cycle from tableau 2 upward.
					j=2;
				}
			}
			// All cards after the first 12 go round the reserves in turn, at places
			// 600 and up.
			for (q=(int)(12); q<(int)(pDeal.Cards.Length); q++)
			{
				pDeal.Place[q]=(int)(GP_RESERVE+r);
				pDeal.Cards[q].FaceUp=true;
				r++;
				if (r>=GenCurrent.Reserves.NumGroups)
				{
					r=(int)(0);
				}
			}
			return true;
		}
		public bool AlgerianPatienceSelection(sbyte button,bool down,sbyte checkOnly)
		{
			if (StdSelectionPickup(button,down,checkOnly,GP_RESERVE)==true)
			{
				return true;
			}
			if (StdSelectionPickupOrDrop(button,down,checkOnly,GP_TABLEAU)==true)
			{
				return true;
			}
			if (StdSelectionPickupOrDrop(button,down,checkOnly,GP_FOUNDATION)==true)
			{
				return true;
			}
			if (GamesClickedOnDeck(button,down,checkOnly)==true)
			{
				// A deck click refills the reserves with a full batch of 12 cards
				// while that many remain. Once 8 or fewer are left, they all go to the tableaus.
				if (GenCurrent.Deck._vars.NumCards>=12)
				{
					_game.GetAnim().SetupMoveNCardsFromDeckToReserve(12,0,1,0.3f);
					_game.GetAnim().SetFinishCB(null);
					return false;
				}
				if (GenCurrent.Deck._vars.NumCards<=8)
				{
					_game.GetAnim().SetupMoveNCardsFromDeckToTableau(GenCurrent.Deck._vars.NumCards,0,1,0.1f);
					_game.GetAnim().SetFinishCB(null);
					return false;
				}
			}
			return false;
		}
		#endregion AlgerianPatience
		#region GrandfathersClock
		public void GrandfathersClockSetup()
		{
			SelectionRule pickupRule=GenCurrent.Vars.SelPickupRule;
			SelectionRule dropRule=GenCurrent.Vars.SelDropRule;
			float f1,g1;
			SetCardScale(GGLSX(),GGLSY());
			Clear();
			SetAttrs(52,52,DealType.AllCardsFaceUp,1.2f);
			SetDealSetupFunc(GrandfathersClockSetupDeal);
			SetSelectionFunc(GrandfathersClockSelection);
			SetAutoplayFunc(StdAutoplay);
			pickupRule.TableauRule=GS_ONE_ONLY;//Lowest card only.
			dropRule.FoundationRule=GS_FOUNDATION_UP;//Any cards OK.
			dropRule.TableauRule=GS_ANY_SUIT_DOWN;//Drop on any empty or on card of correct rank.
			dropRule.TableauSpaceRule=GS_NO_RULE;//Empty space accepts drops.
			if (IsMobileLayout() && IsPortraitLayout())
			{
				_game.GetModules().GetTableHeightMult(GetLayout());
			}
			GenCurrent.Foundations.SetNumGroups(12);
			GenCurrent.Vars.FoundationShowSpaces=1;
			for (int q=0; q<12; q++)
			{
				CardGroup cg=GenCurrent.Foundations[(int)(q)];
				float th=GamesClock_GetAngleForHourHand(q);
				// Each foundation sits on a circle at its clock-hour angle. The half-card offsets
				// place the card's centre, not its corner, on the circle.
				cg._vars.Pos.X=(float)(Math.Sin(th)*_loadCards.CardWidth*GGLX(0)-(_loadCards.CardWidth*0.5)+GGLX_CW(1));
				cg._vars.Pos.Y=(float)(Math.Cos(th)*GGLY_CH(0)+(_loadCards.CardHeight*0.5)+GGLY_CH(1));
				cg._vars.Pos.Z=OnTableZ;
				// Piles 1 to 4 are set up with 5 cards and the rest with 4.
				int num=q>=1 && q<=4 ? 5:4;
				cg.Setup(_game.GetCards(),"Fnd "+q.ToString(),(short)num,0,1,1,cg._vars.Pos.X,cg._vars.Pos.Y,cg._vars.Pos.Z,
						1,CardGroup.AlignType.Stacked,0,0,0,0,0,0,
						(sbyte)(GP_FOUNDATION+q),0);
			}
			if (IsMobileLayout() && IsPortraitLayout())
			{
				//Positioning of fnd piles doesn't work like in other games.
				g1=0;
				for (int q=0; q<12; q++)
				{
					if (GenCurrent.Foundations[q]._vars.Pos.Y>g1)
					{
						g1=GenCurrent.Foundations[q]._vars.Pos.Y;
					}
				}
				// f1 is the shift that brings the highest pile to the top of the table. Every pile
				// is moved by it and gets its matrix rebuilt.
				f1=GTL.AtTopY-g1;
				for (int q=0; q<12; q++)
				{
					if (f1!=0)
					{
						GenCurrent.Foundations[q]._vars.Pos.Y+=f1;
						GenCurrent.Foundations[q].UpdateMatrix();
					}
				}
			}
			StdSetFoundationFaceUp(-1,true);//Face up.
			SetFoundationRank(Cards.Rank.Zero);
			GenCurrent.Vars.TableauShowSpaces=true;
			if (IsMobileLayout() && IsPortraitLayout())
			{
				StdSetNTableausPosition(8,0,GGLY_CH(2),_loadCards.CardWidth*0.1f,true);
			}
			else
			{
				StdSetNTableausPosition(8,-GGLX_CW(2),GTL.FndY,_loadCards.CardWidth*0.1f,false);
				for (int q=4; q<8; q++)
				{
					CardGroup cgq=GenCurrent.Tableaus[(int)(q)];
					CardGroup cg4=GenCurrent.Tableaus[(int)(q-4)];
					cgq._vars.Pos.X=cg4._vars.Pos.X;
					cgq._vars.Pos.Y=-GGLY_CH(2);
				}
				SetTableausMaxHeight(GenCurrent.Tableaus[0]._vars.Pos.Y-GenCurrent.Tableaus[4]._vars.Pos.Y);
			}
			// The deck goes at pile 0's X and pile 3's Y on the clock. RemoveDeckAfterDeal then
			// clears it once the deal is done.
			StdSetDeckPos(GenCurrent.Foundations[0]._vars.Pos.X,GenCurrent.Foundations[3]._vars.Pos.Y,2,false);
			GenCurrent.Vars.RemoveDeckAfterDeal=true;
			FinishedInit();
		}
		public bool GrandfathersClockSetupDeal(int v1,int v2,sbyte checkOnly)
		{
			int q;
			int idx=0;
			Deal pDeal=GenCurrent.Deal;
			Deck pGen=GenCurrent.Deck;
			if (!GenCurrent.InitOk || pDeal.Cards.Length<=0)
			{
				return false;
			}
			if (GenCurrent.Deck.GetNumCards()<pDeal.Cards.Length)
			{
				return false;
			}
			// Set before the cards are placed so that building upward can wrap from the top rank
			// back round to the bottom on the clock piles.
			GenCurrent.Vars.RankWrapped=true;//For ace low needed to get 9-10-J-Q onto fnd piles before Ace arrived.
			GenCurrent.Vars.QuickCheckFoundationsFirst=true;//Check for selected card on foundations first.
			for (q=(int)(0); q<(int)(pDeal.Cards.Length); q++)
			{
				int f2=-1;
				Cards.Suit s2;
				Cards.Rank r2;
				// Walks the deck from its last card backwards, so deal slot q takes deck card
				// NumCards-1-q. For 52 cards, slot 0 is deck card 51.
				GetCardSuitAndRank(pGen.GetCard((int)(pGen.GetNumCards()-q-1)),GenCurrent.Vars.AcesHigh,out s2,out r2);
				//If deal are to these cards then they are placed on the fnd piles.
				if (s2==Cards.Suit.Hearts && r2==Cards.Rank.Nine)
				{
					f2=0;
				}
				else if (s2==Cards.Suit.Spades && r2==Cards.Rank.Ten)
				{
					f2=1;
				}
				else if (s2==Cards.Suit.Diamonds && r2==Cards.Rank.Jack)
				{
					f2=2;
				}
				else if (s2==Cards.Suit.Clubs && r2==Cards.Rank.Queen)
				{
					f2=3;
				}
				// This chain starts a new if, not an else-if, so a match here replaces any f2 from
				// the chain above. The target cards are all distinct, so at most one chain
				// matches.
				if (s2==Cards.Suit.Hearts && r2==Cards.Rank.King)
				{
					f2=4;
				}
				else if (s2==Cards.Suit.Spades && r2==Cards.Rank.Two)
				{
					f2=5;
				}
				else if (s2==Cards.Suit.Diamonds && r2==Cards.Rank.Three)
				{
					f2=6;
				}
				else if (s2==Cards.Suit.Clubs && r2==Cards.Rank.Four)
				{
					f2=7;
				}
				if (s2==Cards.Suit.Hearts && r2==Cards.Rank.Five)
				{
					f2=8;
				}
				else if (s2==Cards.Suit.Spades && r2==Cards.Rank.Six)
				{
					f2=9;
				}
				else if (s2==Cards.Suit.Diamonds && r2==Cards.Rank.Seven)
				{
					f2=10;
				}
				else if (s2==Cards.Suit.Clubs && r2==Cards.Rank.Eight)
				{
					f2=11;
				}
				if (f2>=0)
				{
					//Foundation.
					pDeal.Place[q]=(int)(GP_FOUNDATION+f2);
					pDeal.Cards[q].FaceUp=true;
				}
				else
				{
					//Tableau.
					pDeal.Place[q]=(int)(GP_TABLEAU+idx);
					pDeal.Cards[q].FaceUp=true;
					idx++;
					// The tableau index moves only for cards that go to a tableau, so cards sent
					// to foundations leave no gaps in the round-robin.
					if (idx>=GenCurrent.Tableaus.NumGroups)
					{
						idx=(int)(0);
					}
				}
			}
			return true;
		}
		#endregion GrandfathersClock
    }
}

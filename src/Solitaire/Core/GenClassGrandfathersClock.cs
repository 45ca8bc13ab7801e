/*
 * Runs a clock-style game on thirteen fans: fan i collects the four cards of rank value i+1, and
 * fan 12 collects the kings. ClockSetup lays fans 0–11 around a circle using
 * GamesClock_GetAngleForHourHand, and ClockSetupDeal deals four cards to each fan. A card dropped
 * or moved onto its rank's fan is recorded in clockCurFan as fan, suit and rank. ClockAutoplay
 * then calls ClockMoveTopCardToBottom, which swaps that card down to the bottom of its fan and
 * turns the new top card face up. ClockAutoplay also ends the game: a win when fans 0–11 are
 * complete, a loss when all four kings lie face up on fan 12.
 */
using System.Collections.Generic;

namespace Solitaire.Core
{
	public partial class GenClass
	{
		public bool GrandfathersClockSelection(sbyte button, bool down, sbyte checkOnly)
		{
			// Tries a tableau pickup or drop first, then a drop-only attempt on the foundations,
			// so foundation cards are never picked up here.
			if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU))
				return true;
			if (StdSelectionDrop(button, down, checkOnly, GP_FOUNDATION, false) > 0)
				return true;

			return false;
		}

		public void ClockSetup()
		{
			SetCardScale(GGLSX(), GGLSY());
			Clear();
			SetAttrs(52, 52, GenClass.DealType.None, 1.0f);
			SetDealSetupFunc(new GEN_PROC_CB(this.ClockSetupDeal));
			SetSelectionFunc(new GEN_SELECTION_CB(this.ClockSelection));
			SetPostDealFunc(new GEN_PROC_CB(this.ClockPostDeal));
			SetAutoplayFunc(new GEN_PROC_CB(this.ClockAutoplay));
			GenCurrent.Vars.SelPickupRule.FanRule = GS_ONE_ONLY;
			SetConfirmDropSelectionFunc(new CONFIRM_DROP_SEL_PROC(this.ClockConfirmSelectionDropCB));

			GenCurrent.Fans.SetNumGroups(13);
			GenCurrent.Vars.FanMaxWidth = _loadCards.CardWidth;

			// Fan i stands for hour i+1, so fan 0 sits at one o'clock and fan 11 at twelve.
			for (int i = 0; i < 13; i++)
			{
				CardsCore.CardGroup fan = GenCurrent.Fans[i];
				if (i < 12)
				{
					float angle = (float)(this.GamesClock_GetAngleForHourHand(i + 1));
					fan._vars.Pos.X = (float)(System.Math.Sin(angle) * _loadCards.CardWidth * GGLX(0) - _loadCards.CardWidth * 0.5f);
					fan._vars.Pos.Y = (float)(System.Math.Cos(angle) * GGLY_CH(0) + _loadCards.CardHeight * 0.5f);
				}
				else
				{
					// Fan 12 takes fan 2's Y here; its final X is set after centring.
					fan._vars.Pos.X = GenCurrent.Fans[12]._vars.Pos.X;
					fan._vars.Pos.Y = GenCurrent.Fans[2]._vars.Pos.Y;
				}
				fan._vars.Pos.Z = OnTableZ;
				fan.Setup(_game.GetCards(), "Fan " + i.ToString(), (short)13,
					/*CardIDs*/		0, 1, 1, fan._vars.Pos.X, fan._vars.Pos.Y, fan._vars.Pos.Z, 1, CardsCore.CardGroup.AlignType.HorzFromLeft,
					/*Alignment*/	0, 0.0f, CardsXGap, 0.0f, CardsXGap, 0, (int)(GP_FAN + i), 0);
				fan.SetMaxRenderWidth(_loadCards.CardWidth * 1.4f);
			}

// Four placeholder cards go into each fan so that StdCenterCardGroups centres the layout on filled
// fans; they are removed right after.
List<CardsCore.CardGroup> array = new List<CardsCore.CardGroup>();
			for (int hn = 0; hn < 13; hn++)
			{
				for (int j = 0; j < 4; j++)
					GenCurrent.Fans[hn].AddCard(false, CardsCore.Cards.Suit.Hearts, CardsCore.Cards.Rank.Two, 0, true);
				array.Add(GenCurrent.Fans[hn]);
			}
			StdCenterCardGroups(array, true, true, true);
			for (int ho = 0; ho < 13; ho++)
				GenCurrent.Fans[ho].RemoveAllCards();

			// After centring, fan 12 shares fan 11's column, and the deck is placed at that X on
			// fan 2's row.
			GenCurrent.Fans[12]._vars.Pos.X = GenCurrent.Fans[11]._vars.Pos.X;
			GenCurrent.Fans[12].RefreshAlignment(0, false, 0, 0, 0, 0, false);
StdSetDeckPos(GenCurrent.Fans[12]._vars.Pos.X, GenCurrent.Fans[2]._vars.Pos.Y, 2, false);
			GenCurrent.Vars.RemoveDeckAfterDeal = true;

			this.FinishedInit();

			// A value of -1 in clockCurFan[0] means no card is waiting to be moved to the bottom.
			clockCurFan[0] = -1;
		}

		public bool ClockSetupDeal(int v1, int v2, sbyte checkOnly)
		{
			GenClass.Deal Deal = GenCurrent.Deal;
			if (!GenCurrent.InitOk || Deal.Cards.Length <= 0)
				return false;
			if (GenCurrent.Deck.GetNumCards() < Deal.Cards.Length)
				return false;
			int pilenum = 0;
			// 52 cards over 13 fans give each fan 4 cards. Only the last card (i = 51) is face up,
			// and it lands on fan 51 % 13 = 12.
			for (int i = 0; i < Deal.Cards.Length; i++)
			{
				Deal.Place[i] = (short)(GP_FAN + pilenum);
				if (i < Deal.Cards.Length - 1)
					Deal.Cards[i].FaceUp = false;
				else
					Deal.Cards[i].FaceUp = true;
				pilenum++;
				if (pilenum >= GenCurrent.Fans.NumGroups)
					pilenum = 0;
			}

			clockCurFan[0] = -1;
			return true;
		}

		public bool ClockMoveTopCardToBottom(int v1, int v2, sbyte checkOnly)
		{
			if (clockCurFan[0] < 0 || clockCurFan[0] >= GenCurrent.Fans.NumGroups)
			{
				Engine.Log.Error("Interal Error 1");
				return false;
			}
			CardsCore.CardGroup cg = GenCurrent.Fans[clockCurFan[0]];
			short cardnum = -1;
			// Finds the last index holding the recorded suit and rank; if no card matches, the
			// method logs an error and stops.
			for (short i = 0; i < cg.GetNumCards(); i++)
				if (cg.GetCard(i).Is((CardsCore.Cards.Suit)clockCurFan[1], (CardsCore.Cards.Rank)clockCurFan[2]))
					cardnum = i;
			if (cardnum < 0)
			{
				Engine.Log.Error("Interal Error 1");
				return false;
			}
			if (cardnum > 0)
			{
				// Swaps the card one place down, ticks the animation to completion with autoplay
				// unset and sounds off, then recurses. A card at index 3 takes three swaps to
				// reach index 0.
				_game.GetAnim().TurnOffSounds();
				_game.GetAnim().SetupSwapCardsInAGroup(cg, (short)(cardnum), (short)(cardnum - 1), 10.0f);
				this.SetAutoplayFunc(null);
				while (_game.GetAnim().IsOn())
					_game.GetAnim().Tick();
				this.SetAutoplayFunc(new GEN_PROC_CB(this.ClockAutoplay));
				this.ClockMoveTopCardToBottom(v1, v2, checkOnly);
				_game.GetAnim().TurnOnSounds();
				return true;
			}
			// Once the card is at the bottom, a face-down top card is turned over to reveal the
			// next card to play.
			if (cg.GetTopCard(true).IsFaceDown())
			{
				_game.GetAnim().SetupTurnOverCardInFan(clockCurFan[0], 1.0f, false);
			}
			clockCurFan[0] = -1;
			return true;
		}

		public void ClockMoveTopCardToPlace(int fanNum)
		{
			if (fanNum < 0 || fanNum >= GenCurrent.Fans.NumGroups)
			{
				Engine.Log.Error("Interal Error 1");
				return;
			}
			CardsCore.CardGroup cg = GenCurrent.Fans[fanNum];
			if (cg.GetNumCards() < 1)
			{
				Engine.Log.Error("Interal Error 2");
				return;
			}
			CardsCore.Card c = cg.GetTopCard(true);
			// Aces map to fan 0 and other ranks to rank value minus one, so a card of rank value 5
			// goes to fan 4.
			int place = (((c._rank == CardsCore.Cards.Rank.AceLow || c._rank == CardsCore.Cards.Rank.AceHigh)) ? 0 : ((int)c._rank - 1));

			clockCurFan[0] = place;
			clockCurFan[1] = (int)c._suit;
			clockCurFan[2] = (int)c._rank;
			_game.GetAnim().SetupMoveNCardsFromFanToFan(1, fanNum, place, 1.0f);
			// After the move animation, ClockMoveTopCardToBottom sinks the card to the bottom of
			// its fan.
			_game.GetAnim().SetFinishCB(new GEN_PROC_CB(this.ClockMoveTopCardToBottom));
		}

		public bool ClockPostDeal(int v1, int v2, sbyte checkOnly)
		{
			clockCurFan[0] = -1;
			return true;
		}

		public bool ClockConfirmSelectionDropCB(short toWhere, sbyte checkOnly)
		{
			// Accepts exactly one card whose raw rank value equals the target fan index plus one;
			// for example, fan 4 accepts rank value 5.
			int to = toWhere - GP_FAN;
			if (to < 0 || to >= 13)
				return false;
			if (GetSelNumCards(checkOnly) != 1)
				return false;
			if (1 + to != GetSelCardRank(GetSelNumCards(checkOnly) - 1, checkOnly))
				return false;
			return true;
		}

		public bool ClockSelection(sbyte button, bool down, sbyte checkOnly)
		{
			// Clears any pending move on every selection event.
			clockCurFan[0] = -1;
			if (button != 0)
			{
				return false;
			}
			int from = SelectedPlace - GP_FAN;
			if (from < 0 || from >= 13)
				return false;
			CardsCore.CardGroup cg = GenCurrent.Fans[from];
			if (down)
			{
				if (cg.GetNumCards() < 1)
					return false;
				// A fan holding exactly four face-up cards of its own rank is complete and cannot
				// be picked up from.
				if (cg.GetNumCards() == 4)
				{
					bool safe = true;
					for (int i = 0; i < cg.GetNumCards(); i++)
						if (cg.GetCard(i).IsFaceDown() || (int)(cg.GetCard(i).GetRank()) != from + 1)
							safe = false;
					if (safe)
						return false;
				}
				return StdSelectionPickup(button, down, checkOnly, GP_FAN);
			}
			else
			{
				if (GetSelNumCards(checkOnly) < 1)
					return false;
				int rank = 0;
				CardsCore.Cards.Suit suit;
				CardsCore.Cards.Rank r1;
				// The last selected card decides the target fan, with both ace forms mapped to fan
				// 0.
				GetSelCard(GetSelNumCards(checkOnly) - 1, out suit, out r1, null, checkOnly);
				switch (r1)
				{
					case CardsCore.Cards.Rank.AceHigh:
					case CardsCore.Cards.Rank.AceLow:
						{
							rank = 0;
							break;
						}
					default:
						{
							rank = (int)r1 - 1;
							break;
						}
				}
				// On release, from is the drop target, which must be the fan of that card's rank.
				if (from != rank)
					return false;
				if (StdSelectionDrop(button, down, checkOnly, GP_FAN, false) <= 0)
					return false;
				// Records the dropped card so the next ClockAutoplay moves it to the bottom.
				clockCurFan[0] = rank;
				clockCurFan[1] = (int)suit;
				clockCurFan[2] = (int)r1;
				return true;
			}
		}

		public bool ClockAutoplay(int v1, int v2, sbyte checkOnly)
		{
			// A pending card is sunk first, and nothing else is checked on this call.
			if (clockCurFan[0] >= 0)
			{
				ClockMoveTopCardToBottom(v1, v2, checkOnly);
				return true;
			}
			// Win when each of fans 0–11 has at least four cards, all face up and of rank value
			// i+1.
			bool safe = true;
			for (int i = 0; i < 12; i++)
			{
				CardsCore.CardGroup cg = GenCurrent.Fans[i];
				if (cg.GetNumCards() >= 4)
				{
					for (int j = 0; j < cg.GetNumCards(); j++)
						if (cg.GetCard(j).IsFaceDown() || (int)(cg.GetCard(j).GetRank()) != i + 1)
							safe = false;
				}
				else
					safe = false;
			}
			if (safe)
			{
				this.GameOver();
				return false;
			}
			int count = 0;
			int lastFan = -1;
			// Counts face-up kings across all 13 fans.
			for (int i = 0; i < 13; i++)
			{
				CardsCore.CardGroup cg = GenCurrent.Fans[i];
				for (int j = 0; j < cg.GetNumCards(); j++)
					if (cg.GetCard(j).GetRank() == CardsCore.Cards.Rank.King && cg.GetCard(j).IsFaceUp())
					{
						// Kings already on fan 12 are counted but not chosen to
						// move, so lastFan is a king still lying elsewhere.
						if (i != 12)
							lastFan = i;
						count++;
					}
			}
			// With all four kings face up, one not yet on fan 12 is moved there. Only when all
			// four already lie on fan 12 is the game lost.
			if (count == 4)
			{
				if (lastFan != -1)
				{
				    _game.GetAnim().SetupMoveNCardsFromFanToFan(1, lastFan, 12, 0.2f);
					return false;
				}
				this.GameLost(true);
				return false;
			}
			return false;
		}

		/// <summary>
		/// Scores 100 for each of fans 0–11 whose first four cards are face up and of rank value
		/// i+1, for a maximum of 1200.
		/// </summary>
		public int ClockCalcScores()
		{
			int score = 0;
			for (int i = 0; i < 12; i++)
			{
				CardsCore.CardGroup cg = GenCurrent.Fans[i];
				if (cg.GetNumCards() >= 4)
				{
					bool safe = true;
					for (int j = 0; j < 4; j++)
						if (cg.GetCard(j).IsFaceDown() || (int)(cg.GetCard(j).GetRank()) != i + 1)
							safe = false;
					if (safe)
						score += 100;
				}
			}
			return score;
		}

		private float GamesClock_GetAngleForHourHand(int hour)
		{
			// Wraps hour into 1..12, so 13 becomes 1 and 0 becomes 12. Each hour is 2π/12 apart,
			// and hour 3 gives π/2.
			if (hour > 12)
				hour -= 12;
			if (hour < 1)
				hour += 12;
			float angle = hour * 6.2831855f / 12f;
			// Hours 1, 7, 2 and 8 are reduced and hours 5, 11, 4 and 10 increased by the matching
			// constant, mirroring each shift across the clock, while hours 3, 6, 9 and 12 keep
			// their exact angle.
			if (hour == 1 || hour == 7)
				angle -= GC_CLOCK_CARDS_TIGHTEN_AMT_1;
			else if (hour == 5 || hour == 11)
				angle += GC_CLOCK_CARDS_TIGHTEN_AMT_1;
			else if (hour == 2 || hour == 8)
				angle -= GC_CLOCK_CARDS_TIGHTEN_AMT_2;
			else if (hour == 4 || hour == 10)
				angle += GC_CLOCK_CARDS_TIGHTEN_AMT_2;
			return angle;
		}
	}
}

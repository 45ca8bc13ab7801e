/*
 * Moves cards to the foundations automatically, one card per step, with each step chained through
 * the animation's finish callback. StdAutoplay first turns up any face-down top card in a tableau
 * or fan, checks for game over and validates the game's autoplay level. It then scans the cell,
 * tableau, fan, waste, deck and reserve cards, as far as that level allows.
 * StdGetFoundationMinLevel supplies a rank bound, and StdAutoplayCheckMove uses it to pick the
 * first foundation that accepts the card under the game's foundation rule. StdAutoplayCheckMove
 * animates the move with the autoplay function as its callback, so autoplay runs again when the
 * card lands.
 */
using System;
using System.Reflection;
using Engine;

namespace Solitaire.Core
{
	[Obfuscation(ApplyToMembers = false)]
	public partial class GenClass
	{
		/// <summary>
		/// Has the callback signature and always returns false; progress comes only from the
		/// callbacks it registers. A game may supply GenProc.AutoplayFunc, which is then the
		/// callback re-run after each step.
		/// </summary>
		public bool StdAutoplay(int v1, int v2, SByte checkOnly)
		{
			var gameOptionsForCurrentGame = _game.GetOptions(false).GetGameOptionsForCurrentGame();
			var gameOptions = gameOptionsForCurrentGame.GameOptions;

			short flevel;
			var suit = CardsCore.Cards.Suit.Unset;
			var rank = CardsCore.Cards.Rank.Unset;
			GEN_PROC_CB autoplayFunc = StdAutoplay;

			if (GenCurrent.GameOver)
			{
				return false;
			}

			if (GenProc.AutoplayFunc != null)
			{
				autoplayFunc = GenProc.AutoplayFunc;
			}

			// Flipping a card registers the callback and returns false, so the scan resumes only
			// after that animation ends.
			if (!StdEnsureLastCardInTableTurnedUp(autoplayFunc))
			{
				return false;
			}

			if (!StdEnsureLastCardInFanTurnedUp(autoplayFunc))
			{
				return false;
			}

			if (CheckGameOver())
			{
				GameOver();
				return false;
			}

			var gameInfo = Games[CurrentGame];
			var changedAutoplayLevel = false;

			// An out-of-range level, or one the game does not allow, is replaced in the stored
			// options by the first allowed of from-tableau-fan, from-anywhere and maximum, or by
			// off if none is allowed.
			if (gameOptions.AutoplayLevel < 0 || gameOptions.AutoplayLevel >= NUM_AUTOPLAY_TYPES)
			{
				Log.Error("Bad autoplay level " + gameOptions.AutoplayLevel + ".");
				changedAutoplayLevel = true;
				gameOptions.AutoplayLevel = AUTOPLAY_OFF;
			}

			if (gameOptions.AutoplayLevel != AUTOPLAY_OFF && !gameInfo.AutoplayLevels[gameOptions.AutoplayLevel])
			{
				Log.Error("Bad autoplay setting " + gameOptions.AutoplayLevel + ".");
				changedAutoplayLevel = true;
			}

			if (changedAutoplayLevel)
			{
				gameOptions.AutoplayLevel = AUTOPLAY_OFF;

				if (gameInfo.AutoplayLevels[AUTOPLAY_FROM_TABLEAU_FAN])
				{
					gameOptions.AutoplayLevel = AUTOPLAY_FROM_TABLEAU_FAN;
				}
				else
				{
					if (gameInfo.AutoplayLevels[AUTOPLAY_FROM_ANYWHERE])
					{
						gameOptions.AutoplayLevel = AUTOPLAY_FROM_ANYWHERE;
					}
					else
					{
						if (gameInfo.AutoplayLevels[AUTOPLAY_MAXIMUM])
						{
							gameOptions.AutoplayLevel = AUTOPLAY_MAXIMUM;
						}
					}
				}
			}

			if (gameOptions.AutoplayLevel == AUTOPLAY_OFF)
			{
				return false;
			}

			// At maximum level flevel is negative, so StdAutoplayCheckMove applies no rank window
			// and moves any card a foundation accepts.
			if (gameOptions.AutoplayLevel == AUTOPLAY_MAXIMUM)
			{
				flevel = -2;
			}
			else
			{
				flevel = StdGetFoundationMinLevel();
			}

			// Each level includes the sources of the lower levels through the >= comparisons.
			// Cells are scanned only from AUTOPLAY_FROM_ANYWHERE up, using the card at index 0.
			if (gameOptions.AutoplayLevel >= AUTOPLAY_FROM_ANYWHERE)
			{
				var numCells = GenCurrent.Cells.NumGroups;

				for (var i = 0; i < numCells; i++)
				{
					if (GenCurrent.Cells[i]._vars.NumCards > 0)
					{
						GetCardSuitAndRank(GenCurrent.Cells[i].GetCard(0), GenCurrent.Vars.AcesHigh, out suit, out rank);

						// True means a move or a retry callback has been scheduled; stopping here
						// keeps one move in flight at a time.
						if (StdAutoplayCheckMove(GP_CELL, suit, rank, flevel, i, 0, autoplayFunc))
						{
							return false;
						}
					}
				}
			}

			if (gameOptions.AutoplayLevel >= AUTOPLAY_FROM_TABLEAU_FAN)
			{
				if (StdCheckAutoplayFromTableaus(flevel, 0, autoplayFunc))
				{
					return false;
				}

				var numFans = GenCurrent.Fans.NumGroups;

				for (var i = 0; i < numFans; i++)
				{
					var cardGroup = GenCurrent.Fans[i];

					if (cardGroup._vars.NumCards > 0)
					{
						// Fans offer their last card, as tableaus do.
						GetCardSuitAndRank(cardGroup.GetCard(cardGroup._vars.NumCards - 1), GenCurrent.Vars.AcesHigh, out suit, out rank);

						if (StdAutoplayCheckMove(GP_FAN, suit, rank, flevel, i, 0, autoplayFunc))
						{
							return false;
						}
					}
				}
			}

			if (gameOptions.AutoplayLevel >= AUTOPLAY_FROM_ANYWHERE)
			{
				if (GenCurrent.Vars.ShowWaste)
				{
					if (StdCheckAutoplayFromWaste(flevel, 0, autoplayFunc))
					{
						return false;
					}
				}

				// The deck takes part only when it is shown and its last card is face up.
				if (GenCurrent.Vars.ShowDeck && (GenCurrent.Vars.ShowDeck && (GenCurrent.Deck._vars.NumCards > 0 && GenCurrent.Deck.GetCard(GenCurrent.Deck._vars.NumCards - 1)._faceUp)))
				{
					var deck = GenCurrent.Deck;

					GetCardSuitAndRank(deck.GetCard(deck._vars.NumCards - 1), GenCurrent.Vars.AcesHigh, out suit, out rank);

					if (StdAutoplayCheckMove(GP_DECK, suit, rank, flevel, 0, 0, autoplayFunc))
					{
						return false;
					}
				}

				// Reserves are scanned last, so their result does not change the return value.
				if (GenCurrent.Vars.ShowReserve > 0)
				{
					StdCheckAutoplayFromReserve(flevel, 0, autoplayFunc);
					return false;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the lowest top rank across the foundations. Ranks below the base rank are raised
		/// by 13, so wrapped runs compare above it. The start value is base + 12. Example: base 1
		/// with tops 5 and 7 gives 5. Base 11 with tops 12 and 2 gives 12, since 2 becomes 15.
		/// </summary>
		public short StdGetFoundationMinLevel()
		{
			short flevel;
			short flevelCheck;
			short denominationMin;

			if (GenCurrent.Vars.AcesHigh)
			{
				flevelCheck = 0xE;
				denominationMin = 2;
			}
			else
			{
				flevelCheck = 0xD;
				denominationMin = 1;
			}

			flevel = (short)((short)GenCurrent.Vars.FoundationRank + 0xC);

			for (short i = 0; i < GenCurrent.Foundations.NumGroups; i++)
			{
				var cardGroup = GenCurrent.Foundations[i];

				if (cardGroup._vars.NumCards > 0)
				{
					CardsCore.Cards.Suit suit;
					CardsCore.Cards.Rank rank;

					GetCardSuitAndRank(cardGroup.GetCard(cardGroup._vars.NumCards - 1), GenCurrent.Vars.AcesHigh, out suit, out rank);

					if (rank < GenCurrent.Vars.FoundationRank)
					{
						rank = (CardsCore.Cards.Rank)((int)rank + 0xD);
					}

					if ((short)rank < flevel)
					{
						flevel = (short)rank;
					}
				}
				else
				{
					// An empty foundation resets the level to one below the base rank, overriding
					// all other foundations. If that falls below the lowest rank, it wraps to the
					// highest rank: King (13), or Ace (14) when aces are high.
					flevel = (short)((short)GenCurrent.Vars.FoundationRank - 1);

					if (flevel < denominationMin)
					{
						flevel = flevelCheck;
					}

					return flevel;
				}
			}

			return flevel;
		}

		/// <summary>
		/// Offers the last card of each non-empty tableau in order and stops at the first one that
		/// scheduled something. checkOnly is passed through so callers can test without moving.
		/// </summary>
		public bool StdCheckAutoplayFromTableaus(short flevel, SByte checkOnly, GEN_PROC_CB finishedCb)
		{
			var numTableaus = GenCurrent.Tableaus.NumGroups;

			for (var i = 0; i < numTableaus; i++)
			{
				var cardGroup = GenCurrent.Tableaus[i];

				if (cardGroup._vars.NumCards > 0)
				{
					CardsCore.Cards.Suit suit;
					CardsCore.Cards.Rank rank;

					GetCardSuitAndRank(cardGroup.GetCard(cardGroup._vars.NumCards - 1), GenCurrent.Vars.AcesHigh, out suit, out rank);

					if (StdAutoplayCheckMove(GP_TABLEAU, suit, rank, flevel, i, checkOnly, finishedCb))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Only reserves whose last card is face up take part.
		/// </summary>
		public bool StdCheckAutoplayFromReserve(short flevel, SByte checkOnly, GEN_PROC_CB finishedCb)
		{
			var numReserves = GenCurrent.Reserves.NumGroups;

			for (var i = 0; i < numReserves; i++)
			{
				var cardGroup = GenCurrent.Reserves[i];

				if (cardGroup._vars.NumCards > 0 && cardGroup.GetCard(cardGroup._vars.NumCards - 1)._faceUp)
				{
					CardsCore.Cards.Suit suit;
					CardsCore.Cards.Rank rank;

					GetCardSuitAndRank(cardGroup.GetCard(cardGroup._vars.NumCards - 1), GenCurrent.Vars.AcesHigh, out suit, out rank);

					if (StdAutoplayCheckMove(GP_RESERVE, suit, rank, flevel, i, checkOnly, finishedCb))
					{
						return true;
					}
				}
			}

			return false;
		}

		public bool StdCheckAutoplayFromWaste(short flevel, SByte checkOnly, GEN_PROC_CB finishedCb)
		{
			if (!GenCurrent.Vars.ShowWaste || GenCurrent.Waste._vars.NumCards <= 0 || !GenCurrent.Waste.GetCard(GenCurrent.Waste._vars.NumCards - 1)._faceUp)
			{
				return false;
			}

			var waste = GenCurrent.Waste;

			CardsCore.Cards.Suit suit;
			CardsCore.Cards.Rank rank;

			GetCardSuitAndRank(
				waste.GetCard(waste._vars.NumCards - 1), 
				GenCurrent.Vars.AcesHigh, out suit, out rank);

			// A true result means a waste move or callback was set up, so the caller stops
			// before the deck and reserves.
			return StdAutoplayCheckMove(GP_WASTE, suit, rank, flevel, 0, 0, finishedCb);
		}

		/// <summary>
		/// Returns true when a move or a retry was scheduled, or, with checkOnly above 0, when some
		/// foundation would accept the card.
		/// </summary>
		public bool StdAutoplayCheckMove(
			int fromWhere, 
			CardsCore.Cards.Suit s, 
			CardsCore.Cards.Rank r, 
			short flevel, 
			int slotNum, 
			SByte checkOnly, 
			GEN_PROC_CB finishedCb)
		{
			var gameOptionsForCurrentGame = _game.GetOptions(false).GetGameOptionsForCurrentGame();
			var gameOptions = gameOptionsForCurrentGame.GameOptions;

			const float animationDelay = 0.3f;

			// While an animation runs, this call is queued in the finish slot, or else the
			// post-finish slot. It returns true so the caller stops and retries later, and returns
			// false only when both slots are taken.
			if (_cardsClass.AnimIsOn())
			{
				if (!_cardsClass.AnimIsFinishedCBSetup())
				{
					_game.GetAnim().SetFinishCB(finishedCb);
				}
				else if (!_cardsClass.AnimIsPostFinishedCBSetup())
				{
					_game.GetAnim().SetPostFinishCB(finishedCb);
				}
				else
				{
					Log.Error("Could not set autoplay callback");
					return false;
				}

				return true;
			}

			// fromWhere must be a positive group code, and suit and rank must be set.
			if (fromWhere <= 0 || (int)s < 0 || (int)r < 0)
			{
				return false;
			}

			if (gameOptions.AutoplayLevel < AUTOPLAY_MAXIMUM && flevel >= 0)
			{
				// Below maximum level, the card must be one or two ranks above flevel, wrapping
				// past the top rank by 13. Example: flevel 5 allows ranks 6 and 7; flevel 13
				// without aces high gives 14 and 15, which wrap to 1 and 2.
				var prevRank = (CardsCore.Cards.Rank)(flevel + 1);
				var nextRank = (CardsCore.Cards.Rank)(flevel + 2);

				if (GenCurrent.Vars.AcesHigh)
				{
					if ((int)prevRank > 0xE)
					{
						prevRank = (CardsCore.Cards.Rank)((int)prevRank - 0xD);
					}

					if ((int)nextRank > 0xE)
					{
						nextRank = (CardsCore.Cards.Rank)((int)nextRank - 0xD);
					}
				}
				else
				{
					if ((int)prevRank > 0xD)
					{
						prevRank = (CardsCore.Cards.Rank)((int)prevRank - 0xD);
					}

					if ((int)nextRank > 0xD)
					{
						nextRank = (CardsCore.Cards.Rank)((int)nextRank - 0xD);
					}
				}

				if (r != prevRank && r != nextRank)
				{
					return false;
				}
			}

			for (var i = 0; i < GenCurrent.Foundations.NumGroups; i++)
			{
				var cardGroup = GenCurrent.Foundations[i];

				var usingFoundationMinSet = false;

				// A foundation holding 1 to 12 cards accepts by comparing its top card with r - 1,
				// which wraps to AceHigh or King at the bottom. Down-building foundations compare
				// with r + 1 instead. Full foundations take nothing.
				if (cardGroup._vars.NumCards > 0 && cardGroup._vars.NumCards < 0xD)
				{
					CardsCore.Cards.Rank rank1;
					CardsCore.Cards.Rank rank2;
					CardsCore.Cards.Suit cardSuit;
					CardsCore.Cards.Rank cardRank;

					GetCardSuitAndRank(cardGroup.GetCard(cardGroup._vars.NumCards - 1), GenCurrent.Vars.AcesHigh, out cardSuit, out cardRank);

					rank1 = (CardsCore.Cards.Rank)((int)r - 1);

					if (GenCurrent.Vars.AcesHigh && (int)rank1 < 2)
					{
						rank1 = CardsCore.Cards.Rank.AceHigh;
					}

					if (!GenCurrent.Vars.AcesHigh && (int)rank1 < 1)
					{
						rank1 = CardsCore.Cards.Rank.King;
					}

					rank2 = (CardsCore.Cards.Rank)((int)r + 1);

					if (GenCurrent.Vars.AcesHigh && (int)rank2 > 0xE)
					{
						rank2 = CardsCore.Cards.Rank.Two;
					}

					if (!GenCurrent.Vars.AcesHigh && (int)rank1 > 0xD)
					{
						rank2 = CardsCore.Cards.Rank.AceLow;
					}

					if (GenCurrent.Vars.SelDropRule.FoundationRule == GS_FOUNDATION_ANY_UP)
					{
						if (cardRank == rank1)
						{
							usingFoundationMinSet = true;
						}
					}
					else
					{
						if (GenCurrent.Vars.SelDropRule.FoundationRule == GS_FOUNDATION_UP)
						{
							if (cardRank == rank1 && cardSuit == s)
							{
								usingFoundationMinSet = true;
							}
						}
						else
						{
							if (GenCurrent.Vars.SelDropRule.FoundationRule == GS_FOUNDATION_ALTERNATE_UP)
							{
								if (cardRank == rank1 && !AreSuitsSameColour(cardSuit, s))
								{
									usingFoundationMinSet = true;
								}
							}
							else
							{
								if (GenCurrent.Vars.SelDropRule.FoundationRule == GS_FOUNDATION_FIRST_4_UP_LAST_4_DOWN)
								{
									// Under this rule, foundations 0 to 3 build up and the rest
									// build down, each within one suit.
									if (i < 4)
									{
										if (cardRank == rank1 && cardSuit == s)
										{
											usingFoundationMinSet = true;
										}
									}
									else
									{
										if (cardRank == rank2 && cardSuit == s)
										{
											usingFoundationMinSet = true;
										}
									}
								}
								else
								{
									if (GenCurrent.Vars.SelDropRule.FoundationRule == GS_FOUNDATION_CUSTOM && GenProc.FoundationCustomRuleFunc != null)
									{
										// The game's custom rule decides, given the foundation
										// code, the source code plus slot, and the card.
										usingFoundationMinSet = GenProc.FoundationCustomRuleFunc((short)(GP_FOUNDATION + i), (short)(fromWhere + slotNum), true, s, r, checkOnly);
									}
								}
							}
						}
					}
				}
				else if (cardGroup._vars.NumCards < 0xD && GenCurrent.Vars.SelDropRule.FoundationRule == GS_FOUNDATION_FIRST_4_UP_LAST_4_DOWN)
				{
					// An empty foundation under this rule takes an Ace in the first four or a King
					// in the rest, but not when another foundation in the same block of four
					// already started with this suit.
					var num = 0;

					if (i < 4 && r == CardsCore.Cards.Rank.AceLow)
					{
						usingFoundationMinSet = true;
						num = 0;
					}

					if (i >= 4 && r == CardsCore.Cards.Rank.King)
					{
						usingFoundationMinSet = true;
						num = 4;
					}

					if (usingFoundationMinSet)
					{
						for (var j = num; j < num + 4; j++)
						{
							if (j == i)
							{
								continue;
							}

							if (GenCurrent.Foundations[j].GetNumCards() <= 0)
							{
								continue;
							}

							if (GenCurrent.Foundations[j].GetCard(0)._suit == s)
							{
								usingFoundationMinSet = false;
							}
						}
					}


				}
				else if (cardGroup._vars.NumCards < 0xD && r == GenCurrent.Vars.FoundationRank)
				{
					// Under the other rules, an empty foundation takes only a card of the base
					// rank.
					usingFoundationMinSet = true;
				}

				// checkOnly above 0 only reports that a foundation would accept the card; nothing
				// moves.
				if (usingFoundationMinSet && checkOnly > 0)
				{
					return true;
				}

				if (!usingFoundationMinSet)
				{
					continue;
				}

				// One card moves with a 0.3 second delay, and the callback is set to run when it
				// lands.
				switch (fromWhere)
				{
					case GP_CELL:
						_game.GetAnim().SetupMoveNCardsFromCellToFoundation(1, slotNum, i, animationDelay);
						_game.GetAnim().SetFinishCB(finishedCb);
						break;
					case GP_TABLEAU:
						_game.GetAnim().SetupMoveNCardsFromTableauToFoundation(1, slotNum, i, animationDelay, true);
						_game.GetAnim().SetFinishCB(finishedCb);
						break;
					case GP_FAN:
						_game.GetAnim().SetupMoveNCardsFromFanToFoundation(1, slotNum, i, animationDelay);
						_game.GetAnim().SetFinishCB(finishedCb);
						break;
					case GP_DECK:
						_game.GetAnim().SetupMoveNCardsFromDeckToFoundation(1, i, animationDelay);
						_game.GetAnim().SetFinishCB(finishedCb);
						break;
					case GP_WASTE:
						_game.GetAnim().SetupMoveNCardsFromWasteToFoundation(1, i, animationDelay);
						_game.GetAnim().SetFinishCB(finishedCb);
						break;
					case GP_RESERVE:
						_game.GetAnim().SetupMoveNCardsFromReserveToFoundation(1, slotNum, i, animationDelay);
						_game.GetAnim().SetFinishCB(finishedCb);
						break;
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Turns over the first tableau whose top card is face down, with a 0.5 second animation,
		/// and registers the callback. False tells the caller to stop and wait; true means every
		/// tableau top is already face up.
		/// </summary>
		public bool StdEnsureLastCardInTableTurnedUp(GEN_PROC_CB autoplayFunc)
		{
			for (var i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
			{
				var cardGroup = GenCurrent.Tableaus[i];

				if (cardGroup._vars.NumCards > 0 && !cardGroup.GetTopCard()._faceUp)
				{
					_game.GetAnim().SetupTurnOverCardInTableau(i, 0.5f);
					_game.GetAnim().SetFinishCB(autoplayFunc);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Same as the tableau version, applied to fans.
		/// </summary>
		public bool StdEnsureLastCardInFanTurnedUp(GEN_PROC_CB autoplayFunc)
		{
			for (var i = 0; i < GenCurrent.Fans.NumGroups; i++)
			{
				var cardGroup = GenCurrent.Fans[i];

				if (cardGroup._vars.NumCards > 0 && !cardGroup.GetTopCard()._faceUp)
				{
					_game.GetAnim().SetupTurnOverCardInFan(i, 0.5f);
					_game.GetAnim().SetFinishCB(autoplayFunc);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Same as the tableau version, applied to reserves, reading their last card directly.
		/// </summary>
		public bool StdEnsureLastCardInReservesTurnedUp(GEN_PROC_CB autoplayFunc)
		{
			for (var i = 0; i < GenCurrent.Reserves.NumGroups; i++)
			{
				var cardGroup = GenCurrent.Reserves[i];

				if (cardGroup._vars.NumCards > 0 && !cardGroup.GetCard(cardGroup._vars.NumCards - 1)._faceUp)
				{
					_game.GetAnim().SetupTurnOverCardInReserve(i, 0.5f);
					_game.GetAnim().SetFinishCB(autoplayFunc);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// The game is over once the foundations together hold at least TotalCards. This calls
		/// GameOver and returns true.
		/// </summary>
		public bool StdGameOverCheck(SByte button, bool down, SByte checkOnly)
		{
			var totalFoundationCards = 0;

			for (var i = 0; i < GenCurrent.Foundations.NumGroups; i++)
			{
				totalFoundationCards += GenCurrent.Foundations[i]._vars.NumCards;
			}

			if (totalFoundationCards >= GenCurrent.Vars.TotalCards)
			{
				GameOver();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Adapts the callback signature: v1 becomes the button, and v2 above 0 becomes down.
		/// </summary>
		public bool StdGameOverCheckCB(int v1, int v2, SByte checkOnly)
		{
			return StdGameOverCheck((SByte)v1, v2 > 0, checkOnly);
		}
	}
}

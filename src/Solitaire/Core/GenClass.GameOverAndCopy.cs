/*
 * Keeps the current solitaire layout in GenCurrent navigable, checked and copyable. It sets the
 * order in which piles are stepped through for plain, pickup and drop navigation, and checks pile
 * and card counts against their limits. It also runs the end-of-game sequence and compares suits
 * and ranks under the game's ace and wrap rules. TraverseGroups alone decides pile order:
 * UpdateTraverseGroupsIfNeeded calls it over and over to fill three cached arrays, which
 * GetGroupsToTraverse hands out after refreshing them. GameOver only scores and flags the end;
 * DoGameOver then stops the clock, records the game and may animate cards home, with GameOver2 as
 * the finish callback that starts the game-over animation. GenCopy frees a destination Gen and
 * copies every pile, the selection and the deal into it.
 */
using Engine;
using CardsCore;
using Engine.GUI;

namespace Solitaire.Core
{
    public partial class GenClass
    {
		/// <summary>
		/// Rebuilds the three cached traversal arrays (normal, pickup, drop) when the layout has
		/// changed since the last build, and returns true only when it rebuilt them. The _tgi
		/// snapshot records the group counts, deck capacity and vars the arrays were built from.
		/// Any difference in reserves, reserve save count, foundations, tableaus, fans, cells, deck
		/// capacity, ShowDeck or the pickup and drop rules forces a rebuild.
		/// </summary>
		public bool UpdateTraverseGroupsIfNeeded() // doesn't set sel dest
		{
			// Each else-if stops at the first mismatch found, since one is enough to rebuild.
			bool needsReset = false;
            // A null normal array means nothing has been built yet, so the first call always
            // rebuilds.
            if (_traverseGroupsNormal != null)
            {
                if (GenCurrent.Reserves.NumGroups != _tgi.NumReserves) needsReset = true;
                else
                  if (GenCurrent.Vars.ReservesNumGroupsForSave != _tgi.Vars.ReservesNumGroupsForSave) needsReset = true;
                else
                 if (GenCurrent.Foundations.NumGroups != _tgi.NumFoundations) needsReset = true;
                else
                    if (GenCurrent.Tableaus.NumGroups != _tgi.NumTableaus) needsReset = true;
                else
                if (GenCurrent.Fans.NumGroups != _tgi.NumFans) needsReset = true;
                else
                    if (GenCurrent.Cells.NumGroups != _tgi.NumCells) needsReset = true;
                else
                     if (GenCurrent.Deck._vars.MaxCards != _tgi.DeckMaxCards) needsReset = true;
                else
				if (GenCurrent.Vars.ShowDeck != _tgi.Vars.ShowDeck) needsReset = true;
				else
		 		if (!GenCurrent.Vars.SelPickupRule.Is(_tgi.Vars.SelPickupRule)) needsReset = true;
				else
				if (!GenCurrent.Vars.SelDropRule.Is(_tgi.Vars.SelDropRule)) needsReset = true;
            }
            else needsReset = true;
			// Nothing differs, so the cached arrays stay as they are and false is returned.
			if (!needsReset) return false;
			_tgi.NumReserves = GenCurrent.Reserves.NumGroups;
			_tgi.NumFoundations = GenCurrent.Foundations.NumGroups;
			_tgi.NumTableaus = GenCurrent.Tableaus.NumGroups;
			_tgi.NumFans = GenCurrent.Fans.NumGroups;
			_tgi.NumCells = GenCurrent.Cells.NumGroups;
			_tgi.DeckMaxCards = GenCurrent.Deck._vars.MaxCards;
			// The snapshot is taken before the rebuild, so the next call compares against the
			// layout these arrays are built from.
			_tgi.Vars = GenCurrent.Vars;
			// Counters for the three lists: in the first pass they only count, and in the second
			// they are the write index into each array.
			int num = 0, numPickup = 0, numDrop = 0;
			// Two passes: pass 0 walks every list only to count its groups, and pass 1 allocates
			// exactly sized arrays and fills them by walking the same lists again.
			for (int lp22 = 0; lp22 < 2; lp22++)
			{
				// The counters are reset after sizing so that pass 1 uses them as indices from
				// zero.
				if (lp22 == 1)
				{
					_traverseGroupsNormal = new TraverseGroupData[num];
					_traverseGroupsPickup = new TraverseGroupData[numPickup];
					_traverseGroupsDrop = new TraverseGroupData[numDrop];
					num = 0; numPickup = 0; numDrop = 0;
				}
				// lp3 picks the list: 0 is the unfiltered walk, 1 applies the pickup rules and 2
				// applies the drop rules.
				for (int lp3 = 0; lp3 < 3; lp3++)
				{
					CardGroup group = null;
					bool includeSelection = false, forPickup = false, forDrop = false;
					if (lp3 == 1) forPickup = true;
					else
						if (lp3 == 2) forDrop = true;
					// Walks the pile order by feeding back the group just returned until
					// TraverseGroups gives null. includeSelection stays false, so the selection is
					// never cached.
					while (true)
					{
                        group = TraverseGroups(group, includeSelection, forPickup, forDrop, out short gt2, out short gn2, out CardGroupFixedCollection coll2);
                        if (group == null) break;
						// Stores the group only in the filling pass. The counting pass runs the
						// same loop, so both passes see the same number of groups as long as the
						// layout does not change in between.
						if (lp22 == 1)
						{
							if (lp3 == 0)
							{
								_traverseGroupsNormal[num] = new TraverseGroupData() { Coll = coll2, Group = group, GroupType = gt2, GroupNum = gn2 };
							}
							else
								if (lp3 == 1)
							{
								_traverseGroupsPickup[numPickup] = new TraverseGroupData() { Coll = coll2, Group = group, GroupType = gt2, GroupNum = gn2 };
							}
							else
							{
								if (lp3 == 2)
								{
									_traverseGroupsDrop[numDrop] = new TraverseGroupData() { Coll = coll2, Group = group, GroupType = gt2, GroupNum = gn2 };
								}
							}
						}
						// Counting happens in both passes: in pass 0 it gives the array sizes, and
						// in pass 1 it moves the write index forward.
						if (lp3 == 0)
							num++;
						else
							if (lp3 == 1)
							numPickup++;
						else
							numDrop++;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Returns the cached list for the requested traversal kind, refreshing it first so that
		/// callers never see arrays from an older layout. An unknown type is logged and yields
		/// null.
		/// </summary>
		private TraverseGroupData[] GetGroupsToTraverse(TraverseGroupType type)
		{
			UpdateTraverseGroupsIfNeeded();
			if (type == TraverseGroupType.Normal) return _traverseGroupsNormal;
			else
				if (type == TraverseGroupType.Pickup) return _traverseGroupsPickup;
			else
				if (type == TraverseGroupType.Drop) return _traverseGroupsDrop;
			Log.ErrorInternalError();
			return null;
		}
		#region CardGroup
		/// <summary>
		/// Returns the pile that comes after group in a fixed order, or the first pile when group
		/// is null. The order is: deck, waste, cells, foundations, fans, tableaus, reserves, then
		/// optionally the selection. Piles that are hidden, empty in count or disabled by the
		/// pickup or drop rules are skipped. For example, with no deck or waste shown, 4 cells and
		/// 4 foundations, passing null returns Cells[0] (type Cell, num 0), and passing Cells[3]
		/// returns Foundations[0]. The group passed in must be one this same filter yields, or
		/// nothing after it is found and null comes back.
		/// </summary>
		public CardGroup TraverseGroups(CardGroup group, bool includeSelection, bool forPickup, bool forDrop, out short groupType, out short groupNum, out CardGroupFixedCollection coll)
        {
            // These defaults are what the caller gets when null is returned. coll also stays null
            // for the deck, the waste and the selection, which are not members of a collection.
            groupType = -1;
            groupNum = -1;
            coll = null;
            bool again=false;
			// again means "return the next eligible pile". It starts true for a null group, and it
			// turns true once the loop passes the group given.
			if (group == null) again = true;
			bool needTest = false;
			// Pickup and drop walks both test the deck's capacity; the plain walk does not.
			if (forPickup || forDrop) needTest = true;
			if (GenCurrent.Vars.ShowDeck)
			{
				// The deck counts only when it is shown, and in a pickup or drop walk only when it
				// can hold at least one card.
				if (!needTest || GenCurrent.Deck.GetMaxNumCards() > 0)
				{
					// In a drop walk the deck stays in even with its drop rule disabled if the
					// current selection was taken from the deck. This lets the cards go back where
					// they came from.
					if (!forDrop || GenCurrent.Vars.SelDropRule.DeckRule != GS_DISABLE || GenCurrent.Selection.FromWhere == (short)GenPlace.Deck)
					{
						if (again)
						{
                            groupType = (short)GenPlace.Deck;
                            groupNum = 0;
							return GenCurrent.Deck;
						}
						if (group == GenCurrent.Deck) again = true;
					}
				}
			}
			if (GenCurrent.Vars.ShowWaste)
			{
                // The waste obeys both the pickup and the drop rule. As with the deck, a drop back
                // onto the waste stays allowed when the selection came from there.
                if (!forPickup || GenCurrent.Vars.SelPickupRule.WasteRule != GS_DISABLE)
				{
					if (!forDrop || GenCurrent.Vars.SelDropRule.WasteRule != GS_DISABLE || GenCurrent.Selection.FromWhere == (short)GenPlace.Waste)
					{
						if (again)
						{
                            groupType = (short)GenPlace.Waste;
                            groupNum = 0;
							return GenCurrent.Waste;
						}
						if (group == GenCurrent.Waste) again = true;
					}
				}
            }
			// Cells, foundations, fans, tableaus and reserves are walked by index, so groupNum is
			// the pile's index in its collection and coll is that collection.
			if (GenCurrent.Cells.NumGroups > 0)
			{
				if (!forPickup || GenCurrent.Vars.SelPickupRule.CellRule != GS_DISABLE)
				{
					if (!forDrop || GenCurrent.Vars.SelDropRule.CellRule != GS_DISABLE)
					{
						for (short lp = 0; lp < GenCurrent.Cells.NumGroups; lp++)
						{
							if (again)
							{
								groupType = (short)GenPlace.Cell;
								groupNum = lp;
								coll = GenCurrent.Cells;
								return GenCurrent.Cells[lp];
							}
							if (group == GenCurrent.Cells[lp]) again = true;
						}
					}
				}
			}
			// Foundations can be left out of every walk by DontSelectFoundations, whatever the
			// pickup and drop rules say.
			if (GenCurrent.Foundations.NumGroups > 0 && !GenCurrent.Vars.DontSelectFoundations)
			{
				if (!forPickup || GenCurrent.Vars.SelPickupRule.FoundationRule != GS_DISABLE)
				{
					if (!forDrop || GenCurrent.Vars.SelDropRule.FoundationRule != GS_DISABLE)
					{
						for (short lp = 0; lp < GenCurrent.Foundations.NumGroups; lp++)
						{
							if (again)
							{
								// Foundations report GenPlace.Foundation as their group type,
								// as the other piles report their own GenPlace value.
								groupType = (short)GenPlace.Foundation;
								groupNum = lp;
								coll = GenCurrent.Foundations;
								return GenCurrent.Foundations[lp];
							}
							if (group == GenCurrent.Foundations[lp]) again = true;
						}
					}
				}
			}
			if (GenCurrent.Fans.NumGroups > 0)
			{
				if (!forPickup || GenCurrent.Vars.SelPickupRule.FanRule != GS_DISABLE)
				{
					if (!forDrop || GenCurrent.Vars.SelDropRule.FanRule != GS_DISABLE)
					{
						for (short lp = 0; lp < GenCurrent.Fans.NumGroups; lp++)
						{
							if (again)
							{
								groupType = (short)GenPlace.Fan;
								groupNum = lp;
								coll = GenCurrent.Fans;
								return GenCurrent.Fans[lp];
							}
							if (group == GenCurrent.Fans[lp]) again = true;
						}
					}
				}
			}
			if (GenCurrent.Tableaus.NumGroups > 0)
			{
				if (!forPickup || GenCurrent.Vars.SelPickupRule.TableauRule != GS_DISABLE)
				{
					if (!forDrop || GenCurrent.Vars.SelDropRule.TableauRule != GS_DISABLE)
					{
						for (short lp = 0; lp < GenCurrent.Tableaus.NumGroups; lp++)
						{
							if (again)
							{
								groupType = (short)GenPlace.Tableau;
								groupNum = lp;
								coll = GenCurrent.Tableaus;
								return GenCurrent.Tableaus[lp];
							}
							if (group == GenCurrent.Tableaus[lp]) again = true;
						}
					}
				}
			}
			// Reserves are walked only when ShowReserve is exactly 1 and at least one reserve
			// group exists.
			if (GenCurrent.Vars.ShowReserve == 1 && GenCurrent.Reserves.NumGroups > 0)
			{
				if (!forPickup || GenCurrent.Vars.SelPickupRule.ReserveRule != GS_DISABLE)
				{
					if (!forDrop || GenCurrent.Vars.SelDropRule.ReserveRule != GS_DISABLE)
					{
						for (short lp = 0; lp < GenCurrent.Reserves.NumGroups; lp++)
						{
							if (again)
							{
								groupType = (short)GenPlace.Reserve;
								groupNum = lp;
								coll = GenCurrent.Reserves;
								return GenCurrent.Reserves[lp];
							}
							if (group == GenCurrent.Reserves[lp]) again = true;
						}
					}
				}
			}
			// The selection has no "passed" test of its own. It is returned only when the previous
			// pile was the last eligible one, or when group was null and no other pile qualified,
			// and only while it holds cards.
			if (includeSelection)
			{
				if (GenCurrent.Selection.HasCards())
				{
					if (again)
					{
                        groupType = (short)GenPlace.Selection;
                        groupNum = 0;
						return GenCurrent.Selection.CardGroup;
					}
				}
			}
            // Reached when group was the last eligible pile, or when group was not found in this
            // walk.
            return null;
		}
		/// <summary>
		/// Plain walk with no pickup or drop filtering, for callers that need neither the type, the
		/// index nor the collection.
		/// </summary>
		public CardGroup TraverseGroups(CardGroup group, bool includeSelection)
		{
			return TraverseGroups(group, includeSelection, false, false, out _, out _, out _);
		}
		#endregion
		/// <summary>
		/// Checks that every pile count and card count lies within its limit, and logs the number
		/// of the failed check. test keeps only the last failure found, because later checks
		/// overwrite it.
		/// </summary>
		public bool CheckOk()
        {
            int l;
            int test = 0;
            // Allowed group counts: foundations 0 to 12, cells 0 to 11, tableaus 0 to 52, fans 0
            // to 64 and reserves 0 to 28.
            if (GenCurrent.Foundations.NumGroups > 12 || GenCurrent.Foundations.NumGroups < 0) { test = 1; }

            if (GenCurrent.Cells.NumGroups > 11 || GenCurrent.Cells.NumGroups < 0) { test = 2; }

            if (GenCurrent.Tableaus.NumGroups > 52 || GenCurrent.Tableaus.NumGroups < 0) { test = 3; }

            if (GenCurrent.Fans.NumGroups > 64 || GenCurrent.Fans.NumGroups < 0) { test = 4; }

            if (GenCurrent.Reserves.NumGroups > 28 || GenCurrent.Reserves.NumGroups < 0) { test = 5; }

            // The per-group card checks run only when all counts are in range, so that the loops
            // never index past a collection's groups.
            if (test == 0)
            {
                for (l = 0; l < GenCurrent.Foundations.NumGroups; l++)
                {
                    if (GenCurrent.Foundations[l]._vars.NumCards > GenCurrent.Foundations[l].GetMaxNumCards() || GenCurrent.Foundations[l]._vars.NumCards < 0) { test = 6; }
                }

                for (l = 0; l < GenCurrent.Cells.NumGroups; l++)
                {
                    if (GenCurrent.Cells[l]._vars.NumCards > GenCurrent.Cells[l].GetMaxNumCards() || GenCurrent.Cells[l]._vars.NumCards < 0) { test = 7; }
                }

                for (l = 0; l < GenCurrent.Tableaus.NumGroups; l++)
                {
                    if (GenCurrent.Tableaus[l]._vars.NumCards > GenCurrent.Tableaus[l].GetMaxNumCards() || GenCurrent.Tableaus[l]._vars.NumCards < 0) { test = 8; }
                }

                for (l = 0; l < GenCurrent.Fans.NumGroups; l++)
                {
                    if (GenCurrent.Fans[l]._vars.NumCards > GenCurrent.Fans[l].GetMaxNumCards() || GenCurrent.Fans[l]._vars.NumCards < 0) { test = 9; }
                }

                for (l = 0; l < GenCurrent.Reserves.NumGroups; l++)
                {
                    if (GenCurrent.Reserves[l]._vars.NumCards > GenCurrent.Reserves[l].GetMaxNumCards() || GenCurrent.Reserves[l]._vars.NumCards < 0) { test = 10; }
                }
            }

            // The deck, the waste and the selection are always checked. For example, with 13
            // foundations and an overfull deck, test becomes 1, the group loops are skipped, and
            // then 11 is logged.
            if (GenCurrent.Deck._vars.NumCards > GenCurrent.Deck.GetMaxNumCards() || GenCurrent.Deck._vars.NumCards < 0) { test = 11; }

            if (GenCurrent.Waste._vars.NumCards > GenCurrent.Waste.GetMaxNumCards() || GenCurrent.Waste._vars.NumCards < 0) { test = 12; }

            if (GenCurrent.Selection.CardGroup._vars.NumCards > GenCurrent.Selection.CardGroup.GetMaxNumCards() || GenCurrent.Selection.CardGroup._vars.NumCards < 0) { test = 14; }

            if (test != 0)
            {
                Log.Error("Error " + test);
                return false;
            }

            return true;
        }
        public void GameOver()
        {
            // sets a flag so the game over will happen the next tick
            if (_game.GetAnimPlayer().IsPlaying()) return;
            // Repeated calls before the next tick are ignored, so the score is calculated only
            // once per game end.
            if (genDoGameOverOnNextTick) return;
            // The last move is scored here, since CalcCurGameScore does nothing once the game is over.
            _game.GetScores().CalcCurGameScore();
            GenCurrent.GameOver = true;
            genDoGameOverOnNextTick = true;
        }
        /// <summary>
        /// Runs the end of the game, once the ending has been flagged. It marks the game over,
        /// removes any quick-move popup and stops the game clock. For normal games it also records
        /// the game in the stats, deletes its saved game and starts the music and the card
        /// animation.
        /// </summary>
        public void DoGameOver()
        {
            // Returns without doing anything while an animation is playing.
            if (_game.GetAnimPlayer().IsPlaying()) return;
            GenCurrent.GameOver = true;
            RemoveAnyUnusedQuickMovePopup();
            _game.GetGameTime().GameOver();
            // Games that are not normal stop here, after the timer: no stats, no saved-game
            // removal, no music or animation.
            if (IsNormalGame())
            {
                _game.GetStats().AddCurrentGame(true, false, 0);
                RemoveSavedGameForCurrentGame();
            }
            else return;

            // A tutorial that handles the game end takes over, and the music and animation are
            // skipped.
            if (_game.GetTutorials().ProcessGameOver()) return;
            _game.GetSound().PlayGameOverMusic();
            // With the option on, the cards fly to the deck first, and GameOver2 runs as the
            // finish callback of that move. The post-finish callback is cleared so that nothing
            // else runs after it.
            if (_game.GetUserOptions().Misc.GameOverMoveCards)
            {
                if (_game.GetAnim().WantToMoveCardsToDeck())
                {
                    _game.GetAnim().SetupMoveAllCardsToDeck(1, 1.0f);
                    _game.GetAnim().SetFinishCB(GameOver2);
                    _game.GetAnim().SetPostFinishCB(null);
                }
            }
            else
            {
                // With the option off, the move to the deck is skipped, and the game-over
                // animation starts at once through GameOver2, but only when the animation system
                // reports it would move cards. Otherwise, in either branch, no game-over animation
                // is started here.
                if (_game.GetAnim().WantToMoveCardsToDeck())
                {
                    GameOver2(0, 0, 0);
                }
            }
        }
        /// <summary>
        /// Animation finish callback that starts the game-over animation. Its arguments are not
        /// used, and it returns false without acting while StoppingAnim is set.
        /// </summary>
        public bool GameOver2(int v1, int v2, sbyte checkOnly)
        {
            if (StoppingAnim) return false;
            _game.GetEffects().StopFoundations();
            _game.GetAnimGameOver().Setup(1.0f);
            // Both callbacks are cleared, so the game-over animation's own end does not call back
            // into this method.
            _game.GetAnim().SetFinishCB(null);
            _game.GetAnim().SetPostFinishCB(null);
            return true;
        }
        public void GameLost(bool forSure)
        {

        }
        /// <summary>
        /// Reports whether the current game has ended.
        /// </summary>
        public bool IsGameOver()
        {
            // An uninitialised game is logged and reported as over, so callers do not go on
            // playing on bad state.
            if (!GenCurrent.InitOk)
            {
                Log.ErrorInternalError();
                return true;
            }
            return GenCurrent.GameOver;
        }
        /// <summary>
        /// Sets the ambient and directional lighting for the current layout.
        /// </summary>
        public void UpdateLights()
        {
            // Only mobile platforms change the lighting here; other platforms keep what they had.
            // The light direction depends on whether the layout has more fans than tableaus.
            if (Platform.IsMobile())
            {
                _program._graphics.SetOverallAmbientLightLevel(0.3f);
                _program._graphics.SetDirectionalLightSystem();
                _program._graphics.SetDirectionalLightColour(Colour.White);
                if (GenCurrent.Fans.NumGroups > GenCurrent.Tableaus.NumGroups)
                {
                    // Updated light positions to not shine directly down on cards after kings are flipped
                    _program._graphics.SetDirectionalLightDirection(new Microsoft.Xna.Framework.Vector3(100.0f, -100.0f, 150.0f));
                }
                else
                {
                    _program._graphics.SetDirectionalLightDirection(new Microsoft.Xna.Framework.Vector3(50.0f, 50.0f, 100.0f));
                }
            }
        }
        /// <summary>
        /// Gives the suit and the rank of a card, with aces promoted to AceHigh when the current
        /// game plays aces high. A null card is logged and yields Unset for both.
        /// </summary>
        public void GetCardSuitAndRank(Card card, out Cards.Suit suit, out Cards.Rank rank)
        {
            if (card == null)
            {
                Log.Error("No card.");
                suit = Cards.Suit.Unset;
                rank = Cards.Rank.Unset;
                return;
            }
            suit = GetCardSuit(card);
            rank = GetCardRank(card, GenCurrent.Vars.AcesHigh);
        }
        /// <summary>
        /// Same as the previous overload, except that the caller chooses whether aces count high
        /// instead of the game's setting.
        /// </summary>
        public void GetCardSuitAndRank(Card card, bool acesHigh, out Cards.Suit suit, out Cards.Rank rank)
        {
            if (card == null)
            {
                Log.Error("No card.");
                suit = Cards.Suit.Unset;
                rank = Cards.Rank.Unset;
                return;
            }
            suit = GetCardSuit(card);
            rank = GetCardRank(card, acesHigh);
        }
        /// <summary>
        /// Short form of the previous overload: the enum values are cast to short, so a null card
        /// gives the Unset values as numbers.
        /// </summary>
        public void GetCardSuitAndRank(Card card, bool acesHigh, out short suit, out short rank)
        {
            GetCardSuitAndRank(card, acesHigh, out Cards.Suit s, out Cards.Rank r);
            suit = (short)s; rank = (short)r;
        }
        public Cards.Suit GetCardSuit(Card card)
        {
            return card._suit;
        }
        /// <summary>
        /// Returns the card's rank, turning AceLow into AceHigh when acesHigh is set. Every other
        /// rank is returned as stored.
        /// </summary>
        public Cards.Rank GetCardRank(Card card, bool acesHigh)
        {
            // A null card gives Zero here, while GetCardSuitAndRank gives Unset for a null card.
            if (card == null) return Cards.Rank.Zero;
            if ((card._rank == Cards.Rank.AceLow) && acesHigh) return Cards.Rank.AceHigh;
            return card._rank;
        }
        /// <summary>
        /// Clubs and spades form one colour group, and hearts and diamonds the other. Any other
        /// suit value, Unset included, matches nothing, not even itself.
        /// </summary>
        public bool AreSuitsSameColour(Cards.Suit s1, Cards.Suit s2)
        {
            if ((s1 == Cards.Suit.Clubs || s1 == Cards.Suit.Spades) && (s2 == Cards.Suit.Clubs || s2 == Cards.Suit.Spades)) return true;
            if ((s1 == Cards.Suit.Hearts || s1 == Cards.Suit.Diamonds) && (s2 == Cards.Suit.Hearts || s2 == Cards.Suit.Diamonds)) return true;
            return false;
        }
        /// <summary>
        /// True when r2 is exactly one rank below r1 under the game's rules. The lowest rank is the
        /// foundation base rank when one is set, and AceLow otherwise.
        /// </summary>
        public bool AreRanksSequentialDown(Cards.Rank r1, Cards.Rank r2)
        {
            Cards.Rank lowestRank;
            if (GenCurrent.Vars.FoundationRank > 0)
			{
				lowestRank = GenCurrent.Vars.FoundationRank;
			}
			else
			{
				lowestRank = Cards.Rank.AceLow;
			}
			// Without wrapping, nothing can go below the lowest rank. For example, with a
			// foundation base of Five and no wrap, (Five, Four) is false.
			if (!GenCurrent.Vars.RankWrapped && r1 == lowestRank) return false;
            Cards.Rank lower = (Cards.Rank)(r1 - 1);
            // With aces high, a Two steps down to AceHigh instead of AceLow.
            if (GenCurrent.Vars.AcesHigh)
            {
                if (lower == Cards.Rank.AceLow) lower = Cards.Rank.AceHigh;
            }
            else
            {
                // With aces low, going below the rank just above zero wraps to King, so (AceLow,
                // King) is true when wrapping is on.
                if (lower == 0) lower = Cards.Rank.King;
            }
            if (r2 == lower) return true;
            return false;
        }
        /// <summary>
        /// True when r2 is exactly one rank above r1. Without wrapping, r2 may never be the lowest
        /// rank. So with aces low and no foundation base, (King, AceLow) is false unless
        /// RankWrapped is set.
        /// </summary>
        public bool AreRanksSequentialUp(Cards.Rank r1, Cards.Rank r2)
        {
            Cards.Rank lowestRank;
			if (GenCurrent.Vars.FoundationRank > 0)
			{
				lowestRank = GenCurrent.Vars.FoundationRank;
			}
			else
			{
				lowestRank = Cards.Rank.AceLow;
			}
			if (!GenCurrent.Vars.RankWrapped && r2 == lowestRank) return false;
            Cards.Rank higher = (Cards.Rank)(r1 + 1);
            // With aces high, AceHigh steps up to Two. With aces low, King steps up to the value
            // AceHigh, which is then turned into AceLow.
            if (GenCurrent.Vars.AcesHigh)
            {
                if (higher == Cards.Rank.AceHigh + 1) higher = Cards.Rank.Two;
            }
            else
            {
                if (higher == Cards.Rank.AceHigh) higher = Cards.Rank.AceLow;
            }
            if (r2 == higher) return true;
            return false;
        }
        /// <summary>
        /// True when r2 is one rank above or one rank below r1, each under the wrap and ace rules
        /// above.
        /// </summary>
        public bool AreRanksSequentialUpOrDown(Cards.Rank r1, Cards.Rank r2)
        {
            if (AreRanksSequentialUp(r1, r2)) return true;
            if (AreRanksSequentialDown(r1, r2)) return true;
            return false;
        }
        /// <summary>
        /// Tableau-style build check: both cards face up, of opposite colours, with c2 one rank
        /// below c1. The ranks used are the stored _rank, not mapped through GetCardRank, so an ace
        /// is compared as stored.
        /// </summary>
        public bool AreSuitsAlternateColourAndRanksSequentialDown(Card c1, Card c2)
        {
            if (c1 == null || c2 == null) { Log.ErrorBadParameters(); return false; }
            if (!c1._faceUp || !c2._faceUp) return false;
            if (AreSuitsSameColour(c1._suit, c2._suit)) return false;
            if (!AreRanksSequentialDown(c1._rank, c2._rank)) return false;
            return true;
        }
        /// <summary>
        /// Same as the check above, except that the two cards must have the same suit instead of
        /// opposite colours.
        /// </summary>
        public bool AreSuitsTheSameAndRanksSequentialDown(Card c1, Card c2)
        {
            if (c1 == null || c2 == null) { Log.ErrorBadParameters(); return false; }
            if (!c1._faceUp || !c2._faceUp) return false;
            if (c1._suit != c2._suit) return false;
            if (!AreRanksSequentialDown(c1._rank, c2._rank)) return false;
            return true;
        }
        /// <summary>
        /// Reports whether the current game's definition uses four suit colours. Any bad index,
        /// unset game table or missing file name is logged and reported as false.
        /// </summary>
        public bool DoesCurrentGameUseFourColours()
        {
            if (CurrentGame < 0 || CurrentGame > GG_NUM_GAMES)
            {
                Log.Error("Invalid game num " + CurrentGame + " (" + GG_NUM_GAMES + ")");
                return false;
            }
            if (Games[CurrentGame] == null)
            {
                Log.Error("Games are not setup.");
                return false;
            }
            if (Games[CurrentGame].Filename.IsEmpty())
            {
                Log.Error("Filename not setup for game num " + CurrentGame + " (" + GG_NUM_GAMES + ")");
                return false;
            }
            return Games[CurrentGame].Uses4Cols;
        }
        /// <summary>
        /// Gives the number of reserve groups to save, for the Gen given or for GenCurrent when
        /// none is given. A positive ReservesNumGroupsForSave is used, clamped to lie between
        /// NumGroups and MaxGroups. Otherwise the live NumGroups is used. For example, with
        /// NumGroups 4, a save count of 6 and MaxGroups 8, the result is 6; with a save count of 2,
        /// it is 4 and an error is logged.
        /// </summary>
        public int GetNumReservesForSave(Gen gen = null)
        {
            if (gen != null)
            {
                if (gen.Vars.ReservesNumGroupsForSave > 0)
                {
                    // The lower bound is tested first, so a save count below NumGroups returns
                    // NumGroups without checking MaxGroups.
                    if (gen.Vars.ReservesNumGroupsForSave < gen.Reserves.NumGroups) // should never happen
                    {
                        Log.ErrorInternalError();
                        return gen.Reserves.NumGroups;
                    }
                    else
                    {
                        if (gen.Vars.ReservesNumGroupsForSave > gen.Reserves.MaxGroups) // should never happen
                        {
                            Log.ErrorInternalError();
                            return gen.Reserves.MaxGroups;
                        }
                        else return gen.Vars.ReservesNumGroupsForSave;
                    }
                }
                else return gen.Reserves.NumGroups;
            }
            if (GenCurrent.Vars.ReservesNumGroupsForSave > 0)
            {
                if (GenCurrent.Vars.ReservesNumGroupsForSave < GenCurrent.Reserves.NumGroups) // should never happen
                {
                    Log.ErrorInternalError();
                    return GenCurrent.Reserves.NumGroups;
                }
                else
                {
                    if (GenCurrent.Vars.ReservesNumGroupsForSave > GenCurrent.Reserves.MaxGroups) // should never happen
                    {
                        Log.ErrorInternalError();
                        return GenCurrent.Reserves.MaxGroups;
                    }
                    else return GenCurrent.Vars.ReservesNumGroupsForSave;
                }
            }
            else return GenCurrent.Reserves.NumGroups;
        }
        /// <summary>
        /// Shuts down every part of a Gen and resets its header fields and vars to defaults,
        /// leaving it uninitialised.
        /// </summary>
        public void GenFreeGenInternals(Gen gen)
        {
            if (gen == null)
            {
                Log.Error("Invalid parameter.");
                return;
            }
            gen.Deck.Exit();
            gen.Waste.Exit();
            gen.Reserves.Exit();
            gen.Foundations.Exit();
            gen.Tableaus.Exit();
            gen.Fans.Exit();
            gen.Cells.Exit();
            gen.Deal.Exit();
            gen.Selection.Exit();
            gen.FileVersion = 0;
            gen.InitOk = false;
            gen.GameOver = false;
            gen.Vars = new GenVars();
        }
		/// <summary>
		/// Frees the cards of every pile, the deal and the selection, without calling Exit on them,
		/// unlike GenFreeGenInternals.
		/// </summary>
		public void GenFreeAllCards(Gen gen)
		{
			if (gen == null)
			{
				Log.Error("Invalid parameter.");
				return;
			}
			gen.Deck.FreeAllCards();
			gen.Waste.FreeAllCards();
			gen.Reserves.FreeAllCards();
			gen.Foundations.FreeAllCards();
			gen.Tableaus.FreeAllCards();
			gen.Fans.FreeAllCards();
			gen.Cells.FreeAllCards();
			gen.Deal.Cards.Empty();
			gen.Selection.CardGroup.FreeAllCards();
		}
		/// <summary>
		/// Makes dest a copy of src: the header fields and vars first, then each pile, the
		/// selection and the deal. Freeing first is done before the vars are set, because
		/// GenFreeGenInternals replaces dest.Vars with new defaults.
		/// </summary>
		public bool GenCopy(Gen dest, in Gen src, bool updateDestPointers = true, bool freeBeforeCopy = true)
        {
            if(src == null || dest == null)
            {
                Log.ErrorBadParameters();
                return false;
            }
            if (freeBeforeCopy) GenFreeGenInternals(dest);
            dest.FileVersion = src.FileVersion;
            dest.InitOk = src.InitOk;
            dest.GameOver = src.GameOver;
            dest.Vars = src.Vars;
            // GetNumReservesForSave is called with no Gen here, so this flag follows GenCurrent,
            // not src or dest. Whenever GenCurrent has any reserve groups or a positive save
            // count, the reserves are copied with onlyExistingGroups false. The other collections
            // always copy only existing groups.
            bool onlyCopyExistingReserves = true;   // trust me on this!
            if (GetNumReservesForSave() > 0) onlyCopyExistingReserves = false;  // trust me on this!
            CardGroupCopy(dest.Deck, src.Deck, updateDestPointers);
            CardGroupCopy(dest.Waste, src.Waste, updateDestPointers);
            CardGroupCollectionCopy(dest.Reserves, src.Reserves, onlyCopyExistingReserves, updateDestPointers);
            CardGroupCollectionCopy(dest.Foundations, src.Foundations, true, updateDestPointers);
            CardGroupCollectionCopy(dest.Tableaus, src.Tableaus, true, updateDestPointers);
            CardGroupCollectionCopy(dest.Fans, src.Fans, true, updateDestPointers);
            CardGroupCollectionCopy(dest.Cells, src.Cells, true, updateDestPointers);
            SelectionCopy(dest.Selection, src.Selection, updateDestPointers);
            DealCopy(dest.Deal, src.Deal);
            // Copying into the live Gen also refreshes whatever UpdateGenCurrentPointers keeps
            // pointing at it.
            if (dest == GenCurrent) UpdateGenCurrentPointers();
            return true;
        }
        /// <summary>
        /// Copies only the header fields and vars; dest's piles, selection and deal are left as
        /// they are.
        /// </summary>
        public bool GenCopyAllExceptCards(Gen dest, Gen src)
        {
            if (src == null || dest == null)
            {
                Log.ErrorBadParameters();
                return false;
            }
            dest.FileVersion = src.FileVersion;
            dest.InitOk = src.InitOk;
            dest.GameOver = src.GameOver;
            dest.Vars = src.Vars;
            return true;
        }
        /// <summary>
        /// Copies a whole pile collection, then, if asked, sets up models and textures again for
        /// each group now in dest, so they are drawn from the copied cards.
        /// </summary>
        public void CardGroupCollectionCopy(CardGroupFixedCollection dest, in CardGroupFixedCollection src, bool onlyExistingGroups, bool updateDestPointers)
        {
            if (dest == null || src == null)
            {
                Log.ErrorBadParameters();
                return;
            }
            dest.CopyFromOtherCollection(src, onlyExistingGroups);
            if (updateDestPointers)
            {
                foreach (CardGroup group in dest._cardsGroups) _game.GetSolCards().SetupCardGroupModelsAndTextures(group, false);
            }
        }
        /// <summary>
        /// Copies one pile and, if asked, sets up its models and textures again.
        /// </summary>
        public void CardGroupCopy(CardGroup dest, in CardGroup src, bool updateDestPointers)
        {
            if (dest == null || src == null)
            {
                Log.ErrorBadParameters();
                return;
            }
            dest.CopyFromOtherCardGroup(src);
            if (updateDestPointers) _game.GetSolCards().SetupCardGroupModelsAndTextures(dest);
        }
        /// <summary>
        /// Copies where the selection came from, the picked-up state and the selected cards. Models
        /// are set up again only for the selection's card group.
        /// </summary>
        public void SelectionCopy(Selection dest, in Selection src, bool updateDestPointers)
        {
            if (dest == null || src == null)
            {
                Log.ErrorBadParameters();
                return;
            }
            dest.FromWhere = src.FromWhere;
            dest.PickedUp.CopyFrom(src.PickedUp);
            dest.CardGroup.CopyFromOtherCardGroup(src.CardGroup);
            if (updateDestPointers) _game.GetSolCards().SetupCardGroupModelsAndTextures(dest.CardGroup);
        }
        public void DealCopy(Deal dest, in Deal src)
        {
            if (dest == null || src == null)
            {
                Log.ErrorBadParameters();
                return;
            }
            dest.CopyFromOtherDeal(src);
        }
        /// <summary>
        /// Runs the card integrity check under the label str. A pass, or a failure without
        /// stopCurrentGame, just returns the result.
        /// </summary>
        public bool CardsIntegrityCheck(string str, bool stopCurrentGame = false)
        {
            bool ret = CardsDoIntegrityCheck(str);
            if (ret || !stopCurrentGame)
            {
                return ret;
            }
            // On failure, the game is abandoned: the menu returns to the main screen with the
            // cards-problem reason, the game is quit, and then the player is told why.
            _game.GetGameMenu().ReturnToMainMenu(SolGameMenu.GameMenuRmmType.CardsProblem);
            _game.GetScreens().GetMainCC().QuitGameCB();
            _mwin.PopupMessage("SORRY!", "Due to an internal problem (cards missing) your game had to be quit.\n\nPlease start a new game.");
            return false;
        }
    }
}

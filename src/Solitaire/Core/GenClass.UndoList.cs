/*
 * Keeps a linear undo history of the card layout. Each snapshot stores, for every card, its suit,
 * rank, face state, position, group code and index within the group, plus each group's card counts
 * and position. genUndos holds the snapshots and genCurUndo indexes the one that matches the
 * table. Adding a snapshot discards any entries after that index. Undo and redo move the index and
 * rebuild the table from the chosen snapshot. Snapshots wait through the animation's finish
 * callbacks while an animation runs, and are skipped while cards are held or when no group's card
 * count has changed.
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
		/// Empties the history; -1 means no snapshot exists yet, so the next recorded layout lands
		/// at index 0.
		/// </summary>
		public void UndoInitVars()
		{
			genUndos.Clear();
			genCurUndo = -1;
		}

		/// <summary>
		/// Does the same reset as UndoInitVars, leaving the history empty with genCurUndo at -1.
		/// </summary>
		public void ResetUndoList()
		{
			genUndos.Clear();
			genCurUndo = -1;
		}

		/// <summary>
		/// Records with checkOnly 0, so awards may be updated. The undo buttons are refreshed even
		/// when nothing was recorded.
		/// </summary>
		public void AddCurrentLayoutToUndoList()
		{
			DoAddCurrentLayoutToUndoList(0, 0, 0);
			_game.GetScreens().GetInGameCC().ActivateUndoButtons();
		}

		/// <summary>
		/// Has the animation callback signature so it can register itself and run again once the
		/// animation ends. A snapshot is made only when no cards are held, no animation is running
		/// and some group's card count differs from the current snapshot. Every path returns false.
		/// </summary>
		public bool DoAddCurrentLayoutToUndoList(int v1, int v2, SByte checkOnly)
		{
			// Held cards sit in the selection group rather than in any group that is stored, so a
			// snapshot taken now would not include them.
			if (GenCurrent.Selection.CardGroup._vars.NumCards > 0)
			{
				return false;
			}

			if (_game.GetAnim().IsOn())
			{
				// The animation offers one finish slot and one post-finish slot; this retries
				// through whichever is free, and records nothing if both are taken.
				if (_game.GetAnim().IsFinishCBSetup())
				{
					if (!_game.GetAnim().IsPostFinishCBSetup())
					{
						_game.GetAnim().SetPostFinishCB(DoAddCurrentLayoutToUndoList);
					}

					return false;
				}

				_game.GetAnim().SetFinishCB(DoAddCurrentLayoutToUndoList);
				return false;
			}

			// Any index below -1 is brought back to the empty-history value, so the range checks
			// below behave.
			if (genCurUndo < -1)
			{
				genCurUndo = -1;
			}

			UndoHasThereBeenStructureChanges();

			GenUndoDetails newUndo = null;

			// The comparison looks only at group counts and per-group card counts, not at which
			// cards or their face state. For example, a card flipped in place leaves every count
			// the same, so no new entry is added for it.
			if (genCurUndo >= 0 && genCurUndo < genUndos.Count)
			{
				var gen = GenCurrent;
				var d = genUndos[genCurUndo];

				var same = true;

				if (gen.Deck._vars.NumCards != d.Deck.NumCards)
				{
					same = false;
				}

				if (same && gen.Waste._vars.NumCards != d.Waste.NumCards)
				{
					same = false;
				}

				if (same && d.Cells.Length != gen.Cells.NumGroups)
				{
					same = false;
				}

				if (same && d.Fans.Length != gen.Fans.NumGroups)
				{
					same = false;
				}

				if (same && d.Tableaus.Length != gen.Tableaus.NumGroups)
				{
					same = false;
				}

				if (same && d.Foundations.Length != gen.Foundations.NumGroups)
				{
					same = false;
				}

				if (same && d.Reserves.Length != gen.Reserves.NumGroups)
				{
					same = false;
				}

				if (same)
				{
					// Setting i to 10000 ends the loop at the first group whose count differs.
					for (var i = 0; i < gen.Cells.NumGroups; i++)
					{
						if (gen.Cells[i]._vars.NumCards != d.Cells[i].NumCards)
						{
							same = false;
							i = 10000;
						}
					}
				}

				if (same)
				{
					for (var i = 0; i < gen.Fans.NumGroups; i++)
					{
						if (gen.Fans[i]._vars.NumCards != d.Fans[i].NumCards)
						{
							same = false;
							i = 10000;
						}
					}
				}

				if (same)
				{
					for (var i = 0; i < gen.Tableaus.NumGroups; i++)
					{
						if (gen.Tableaus[i]._vars.NumCards != d.Tableaus[i].NumCards)
						{
							same = false;
							i = 10000;
						}
					}
				}

				if (same)
				{
					for (var i = 0; i < gen.Foundations.NumGroups; i++)
					{
						if (gen.Foundations[i]._vars.NumCards != d.Foundations[i].NumCards)
						{
							same = false;
							i = 10000;
						}
					}
				}

				if (same)
				{
					for (var i = 0; i < gen.Reserves.NumGroups; i++)
					{
						if (gen.Reserves[i]._vars.NumCards != d.Reserves[i].NumCards)
						{
							same = false;
							i = 10000;
						}
					}
				}

				if (same)
				{
					return false;
				}
			}

			// Null means some group failed to copy, and nothing is recorded.
			newUndo = UndoCreateUndoDetailsFromGen();

			if (newUndo == null)
			{
				return false;
			}

			// Counts face-up cards in the previous and the new snapshot. More face-up cards marks
			// the new entry, which CanUndo uses to refuse an undo of that step or report it as a
			// cheat.
			if (genCurUndo >= 0)
			{
				var numFaceUp = 0;

				for (var i = 0; i < genUndos[genCurUndo].Cards.Length; i++)
				{
					var c = genUndos[genCurUndo].Cards[i];

					if (c.FaceUp)
					{
						numFaceUp++;
					}
				}

				var numFaceUpNew = 0;

				for (var i = 0; i < newUndo.Cards.Length; i++)
				{
					var c = newUndo.Cards[i];

					if (c.FaceUp)
					{
						numFaceUpNew++;
					}
				}

				if (numFaceUpNew > numFaceUp)
				{
					newUndo.ThisUndoHasNewFaceUp = true;

					// Reveals are credited only on a real play (checkOnly 0) appended at the end
					// of history, not after the player has undone moves.
					if (checkOnly == 0 && genCurUndo == genUndos.Count - 1)
					{
						var faceDownBefore = 0;
						var faceUpBefore = 0;
						var faceDownAfter = 0;
						var faceUpAfter = 0;

						foreach (var t in genUndos[genCurUndo].Cards)
						{
							// Counts face-down and face-up cards whose group code runs from
							// GP_TABLEAU up to 251, in both snapshots.
							if (t.GroupWhere >= GP_TABLEAU && t.GroupWhere < 252)
							{
								if (!t.FaceUp)
								{
									faceDownBefore++;
								}
								else
								{
									faceUpBefore++;
								}
							}
						}

						foreach (var t in newUndo.Cards)
						{
							if (t.GroupWhere >= GP_TABLEAU && t.GroupWhere < 252)
							{
								if (!t.FaceUp)
								{
									faceDownAfter++;
								}
								else
								{
									faceUpAfter++;
								}
							}
						}

						int newFaceUp = 0;

						// Credits only when the total number of cards in those groups is
						// unchanged. Example: 10 down and 5 up before, then 9 down and 6 up after,
						// gives 1. If a card also left or entered those groups, the totals differ
						// and nothing is credited.
						if (faceUpAfter > faceUpBefore && faceDownBefore + faceUpBefore == faceDownAfter + faceUpAfter)
						{
							newFaceUp = faceUpAfter - faceUpBefore;
						}

						if (newFaceUp > 0)
						{
							_game.GetAwards().NewTableauCardsRevealed(newFaceUp);
						}
					}
				}
			}


		    // Uses the same end-of-history condition and fires when NumPlays is exactly 10 before
		    // the increment below, that is, on the eleventh recorded layout.
		    if (checkOnly == 0 && genCurUndo == genUndos.Count - 1 && GenCurrent.Vars.NumPlays == 10)
		    {
				_game.GetAwards().PlayedGame(GetCurrentGameCodeAsCode());
			}

			// Drops redo entries past the current index. Example: with 5 entries at index 2,
			// entries 3 and 4 are removed, and the new snapshot lands at index 3.
			while (genUndos.Count > genCurUndo + 1)
			{
				genUndos.RemoveAt(genUndos.Count - 1);
			}

			genUndos.Add(newUndo);
			genCurUndo = genUndos.Count - 1;

			// NumPlays counts recorded layouts; undo and redo do not change it here.
			GenCurrent.Vars.NumPlays++;

			return false;
		}

		public void Undo()
		{
			UndoRedo(true);
		}

		public void Redo()
		{
			UndoRedo(false);
		}

		/// <summary>
		/// Saves three values before loading a snapshot into GenCurrent. AddedToStats is put back
		/// afterwards, so moving through history does not alter it. Foundation rank and deck space
		/// type are compared so that a change is pushed to card rendering.
		/// </summary>
		public void UndoRedo(bool undo)
		{
			var foundationRank = GenCurrent.Vars.FoundationRank;
			var deckSpaceType = GenCurrent.Vars.DeckSpaceType;
			var addedToStats = GenCurrent.Vars.AddedToStats;

			ClearAllHighlightedCards();

			if (undo)
			{
				bool wasCheat;

				if (!CanUndo(out wasCheat))
				{
					return;
				}

				// The index moves first. The snapshot at the new index is then rebuilt into a
				// temporary state, copied into GenCurrent, and the temporary state is freed.
				--genCurUndo;
				var newGen = UndoCreateGenFromUndoDetails(genCurUndo);
				GenCopy(GenCurrent, in newGen, true, true);
				UpdateAllTextures(GenCurrent);
				GenFreeGenInternals(newGen);
				newGen = null;

				// Each undo is tallied as a cheat or a normal undo, as reported by CanUndo.
				if (wasCheat)
				{
					GenCurrent.Vars.UndoNumCheats++;
				}
				else
				{
					GenCurrent.Vars.UndoNumNormals++;
				}
			}
			else
			{
				if (!CanRedo())
				{
					return;
				}

				++genCurUndo;
				var newGen = UndoCreateGenFromUndoDetails(genCurUndo);
				GenCopy(GenCurrent, in newGen, true, true);
				UpdateAllTextures(GenCurrent);
				GenFreeGenInternals(newGen);
				newGen = null;
			}

			if (Engine.Platform.IsMobile())
			{
				UpdateAfterOrientationChangeMobile(false);
			}

			// Pushes rank and deck space to card rendering only when the restored state changed
			// them.
			if (GenCurrent.Vars.FoundationRank != foundationRank)
			{
				_game.GetSolCards().SetFoundationRank((short)GenCurrent.Vars.FoundationRank);
			}

			if (GenCurrent.Vars.DeckSpaceType != deckSpaceType)
			{
				_game.GetSolCards().SetDeckCardSpace(GenCurrent.Vars.DeckSpaceType);
			}

			// After the swap, spacing, deck space, score, undo buttons, outlines and pickable
			// cards are recomputed from the restored layout.
			UpdateAllZRots();
			UpdateAllSpacings(true);
			GamesUpdateDeckCardSpaceForGame(false);
			GenCurrent.Vars.AddedToStats = addedToStats;
			_game.GetScores().CalcCurGameScore();
			_game.GetScreens().GetInGameCC().ActivateUndoButtons();
			RefreshCardOutlineIfOn();
			CalcPickupableCards();
		}

		/// <summary>
		/// Index 0 holds the starting layout, so undo needs genCurUndo above 0. Undo is blocked
		/// during an animation, at game over and in the GG_CLOCK game. UndoLevel 0 disables it, and
		/// UndoLevel 2 allows it but flags stepping back over a reveal as a cheat.
		/// </summary>
		public bool CanUndo(out bool wasCheat)
		{
			wasCheat = false;

			if (_game.GetAnim().IsOn())
			{
				return false;
			}

			if (_game.GetAnimGameOver().IsOn() || GenCurrent.GameOver)
			{
				return false;
			}

			if (CurrentGame == GG_CLOCK)
			{
				return false;
			}

			if (genCurUndo > 0 && genUndos.Count > 0)
			{
				if (genCurUndo >= genUndos.Count)
				{
					Log.Error("Bad cur undo value: " + genCurUndo);
					return false;
				}

				if (_game.GetUserOptions().Misc.UndoLevel == 0)
				{
					return false;
				}

				if (_game.GetUserOptions().Misc.UndoLevel == 2)
				{
					if (genUndos[genCurUndo].ThisUndoHasNewFaceUp)
					{
						wasCheat = true;
					}

					return true;
				}

				// Under any other undo level, a step that revealed a card cannot be undone.
				if (genUndos[genCurUndo].ThisUndoHasNewFaceUp)
				{
					if (genUndos[genCurUndo].ThisUndoHasNewFaceUp)
					{
						wasCheat = true;
					}

					return false;
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Redo is allowed while entries exist after the current index; unlike undo, it does not
		/// check UndoLevel or the clock game.
		/// </summary>
		public bool CanRedo()
		{
			if (_game.GetAnim().IsOn())
			{
				return false;
			}

			if (_game.GetAnimGameOver().IsOn() || GenCurrent.GameOver)
			{
				return false;
			}

			if (genCurUndo < genUndos.Count - 1)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Works in two passes. The first counts stored slots per group to size one flat card
		/// array. The second copies groups in a fixed order (deck, waste, reserves, foundations,
		/// tableaus, fans, cells), tagging each card with the group code passed for it. Returns
		/// null if any group fails.
		/// </summary>
		public GenUndoDetails UndoCreateUndoDetailsFromGen()
		{
			var totalCards = 0;

			totalCards += GetNumCardsToStoreForCardGroup(GenCurrent.Deck);
			totalCards += GetNumCardsToStoreForCardGroup(GenCurrent.Waste);

			for (var i = 0; i < GenCurrent.Reserves.NumGroups; i++)
			{
				totalCards += GetNumCardsToStoreForCardGroup(GenCurrent.Reserves[i]);
			}

			for (var i = 0; i < GenCurrent.Foundations.NumGroups; i++)
			{
				totalCards += GetNumCardsToStoreForCardGroup(GenCurrent.Foundations[i]);
			}

			for (var i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
			{
				totalCards += GetNumCardsToStoreForCardGroup(GenCurrent.Tableaus[i]);
			}

			for (var i = 0; i < GenCurrent.Fans.NumGroups; i++)
			{
				totalCards += GetNumCardsToStoreForCardGroup(GenCurrent.Fans[i]);
			}

			for (var i = 0; i < GenCurrent.Cells.NumGroups; i++)
			{
				totalCards += GetNumCardsToStoreForCardGroup(GenCurrent.Cells[i]);
			}

			var ud = new GenUndoDetails
			{
				NumFoundations = (short)GenCurrent.Foundations.NumGroups,
				NumTableaus = (short)GenCurrent.Tableaus.NumGroups,
				NumFans = (short)GenCurrent.Fans.NumGroups,
				NumReserves = (short)GenCurrent.Reserves.NumGroups,
				NumCells = (short)GenCurrent.Cells.NumGroups,
				Cards = new GenUndoCard[totalCards]
			};

			var cardsIndex = 0;

			if (!UndoCopyGenGroupToUndoGroup(ud, GenCurrent.Deck, 400, ref cardsIndex, out ud.Deck))
			{
				return null;
			}

			if (!UndoCopyGenGroupToUndoGroup(ud, GenCurrent.Waste, 500, ref cardsIndex, out ud.Waste))
			{
				return null;
			}

			ud.Reserves = new GenUndoCardGroup[GenCurrent.Reserves.NumGroups];
			ud.Foundations = new GenUndoCardGroup[GenCurrent.Foundations.NumGroups];
			ud.Tableaus = new GenUndoCardGroup[GenCurrent.Tableaus.NumGroups];
			ud.Fans = new GenUndoCardGroup[GenCurrent.Fans.NumGroups];
			ud.Cells = new GenUndoCardGroup[GenCurrent.Cells.NumGroups];

			for (short i = 0; i < GenCurrent.Reserves.NumGroups; i++)
			{
				if (!UndoCopyGenGroupToUndoGroup(ud, GenCurrent.Reserves[i], (short)(GP_RESERVE + i), ref cardsIndex, out ud.Reserves[i]))
				{
					return null;
				}
			}

			for (var i = 0; i < GenCurrent.Foundations.NumGroups; i++)
			{
				if (!UndoCopyGenGroupToUndoGroup(ud, GenCurrent.Foundations[i], (short)(10 + i), ref cardsIndex, out ud.Foundations[i]))
				{
					return null;
				}
			}

			for (var i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
			{
				if (!UndoCopyGenGroupToUndoGroup(ud, GenCurrent.Tableaus[i], (short)(GP_TABLEAU + i), ref cardsIndex, out ud.Tableaus[i]))
				{
					return null;
				}
			}

			for (var i = 0; i < GenCurrent.Fans.NumGroups; i++)
			{
				if (!UndoCopyGenGroupToUndoGroup(ud, GenCurrent.Fans[i], (short)(GP_FAN + i), ref cardsIndex, out ud.Fans[i]))
				{
					return null;
				}
			}

			for (var i = 0; i < GenCurrent.Cells.NumGroups; i++)
			{
				if (!UndoCopyGenGroupToUndoGroup(ud, GenCurrent.Cells[i], (short)(GP_CELL + i), ref cardsIndex, out ud.Cells[i]))
				{
					return null;
				}
			}

			// A mismatch between counted and written cards is logged, and the snapshot is still
			// returned.
			if (cardsIndex != totalCards)
			{
				Log.ErrorInternalError(null);
			}

			// CVar1 is the only game variable stored in the snapshot itself.
			ud.CVar1 = GenCurrent.Vars.CVar1;

			return ud;
		}

		/// <summary>
		/// An empty group that can hold cards still counts one slot. For example, an empty cell
		/// with MaxCards 1 gives 1, while an empty group with MaxCards 0 gives 0. A null group
		/// gives 0.
		/// </summary>
		private short GetNumCardsToStoreForCardGroup(CardsCore.CardGroup c)
		{
			if (c == null)
			{
				return 0;
			}

			if (c._vars.NumCards == 0 && c._vars.MaxCards > 0)
			{
				return 1;
			}

			return c._vars.NumCards;
		}

		/// <summary>
		/// Fills u with the group's counts and position, then appends its cards to ud.Cards from
		/// cardsIndex on, advancing it once per card. u is created before any check, so the out
		/// value is set even on failure.
		/// </summary>
		public bool UndoCopyGenGroupToUndoGroup(GenUndoDetails ud, CardsCore.CardGroup c, short groupWhere, ref int cardsIndex, out GenUndoCardGroup u)
		{
			u = new GenUndoCardGroup();

			if (c == null)
			{
				Log.ErrorBadParameters();
				return false;
			}

			// Card counts outside 0..TotalCards fail the copy, and with it the whole snapshot.
			if (c._vars.NumCards < 0 || c._vars.NumCards > GenCurrent.Vars.TotalCards)
			{
				Log.Error("Bad num cards num " + c._vars.NumCards);
				return false;
			}

			u.MaxCards = c._vars.MaxCards;
			u.NumCards = c._vars.NumCards;
			u.Pos = (SerializableVector3)c._vars.Pos;
			var numCardsToCopy = GetNumCardsToStoreForCardGroup(c);

			if (numCardsToCopy == 0 && c._vars.MaxCards > 0)
			{
				numCardsToCopy++;
			}

			for (short i = 0; i < numCardsToCopy; i++)
			{
				// Cards are read from index 0 upward, and GroupPos records that index. A null card
				// at any index fails the snapshot.
				var card = c.GetCard(i, true);

				if (card == null)
				{
					Log.Error("No card " + i);
					return false;
				}

				// Writing past the end of ud.Cards throws; the exception is caught here, logged,
				// and fails the snapshot.
				try
				{
					ud.Cards[cardsIndex] = new GenUndoCard
					{
						Suit = (SByte)card._suit,
						Rank = (SByte)card._rank,
						FaceUp = card._faceUp,
						Pos = (SerializableVector3)card._fixedPos,
						GroupWhere = groupWhere,
						GroupPos = i
					};
				}
				catch (Exception ex)
				{
					Log.Exception(ex);
					return false;
				}

				cardsIndex++;
			}

			return true;
		}
	}
}

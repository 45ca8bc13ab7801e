/*
 * Finds where the selected card or cards can go with one click, animates that move, and saves,
 * checks and loads the current game's save file. DoQuickMoveCheck picks up a selection and then
 * tries destination groups in a fixed priority order, calling DoQuickMoveCheckPart for each
 * candidate. In fast mode that trial is a simulated drop on the live groups. In slow mode it is a
 * real mouse press at the target, made after the whole game state is copied aside and undone
 * afterwards. A place code is a group-set base plus a group index, and AnimateQuickMove turns the
 * code that was found into an animation for that pair of sets. Saving first settles any running
 * animation, then packs the Gen into a GenCompact inside a versioned GenSaveFileData. Reading
 * reverses this and rejects any version mismatch.
 */
using System;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;
using Engine;

namespace Solitaire.Core
{
    public partial class GenClass
	{
		/// <summary>
		/// Version of the outer save record. Reading compares it with != against the stored value,
		/// so a file written with any other version is refused rather than converted.
		/// </summary>
		private const float FILE_VERSION = 7.2f;

		/// <summary>
		/// Version stamped into each GenCompact. FillGenFromCompactedCardDetails and
		/// IsCompactedCardDetailsFileOK accept only this exact value.
		/// </summary>
		private const float COMPACT_FILE_VERSION = 7;

        //Returns 0 for no moves, 
        //        10..n for foundation 
        //        200..n for tableaus, 
        //        300..n for fans, 
        //        500 for waste, 
        //        600..n for reserve or 
        //        100..n for cells
        public short DoQuickMoveCheck(bool fast, short gotPlace, short gotNum, bool debugCheck = false /* Used to check auto plays, etc. */)
        {
            // Both variable sets are created, but for each candidate only the one matching the
            // mode is filled, through ref. The other is passed along untouched, and each new
            // candidate overwrites the previous one.
            QMC_FastVars fvars = new QMC_FastVars();
            QMC_SlowVars svars = new QMC_SlowVars();

            // True when exactly one card is selected. Foundations, fans, cells and the last waste
            // check are tried only in that case, while tableaus and reserves also accept
            // multi-card selections.
            bool onlyCardOrFanNoDW;
            if (fast) /* Fast mode. */
            {
                // In fast mode nothing else is changed when there is no selectable place, and
                // DoingQuickMove is never set.
                if (!GetSelectedPlace(false)) /* Sets fn private vars _SelectedPlace and _SelectedCardNum. */
                {
                    return 0;
                }
                // The pickup is recorded in GenCurrent.Selection.PickedUp, which
                // DoQuickMoveCheckPart reads for the source place, group and card count.
                if (!StdSelectionPickup(0, true, 1, GetGroupSetFromPlace(SelectedPlace))) /* Pick up 1 card. */
                {
                    return 0;
                }
                if (GetSelNumCards(1) == 1)
                {
                    onlyCardOrFanNoDW = true;
                }
                else
                {
                    onlyCardOrFanNoDW = false;
                }
            }
            else
            {
                // DoingQuickMove is 1 while the press under the mouse is made and 2 once a
                // non-empty selection exists. Every slow-mode return below puts it back to 0.
                DoingQuickMove = 1;

                MouseButtonPressed(0, true, true, false, false, null, false); /* Select the event under the mouse. */

                // An empty selection after the press means there is nothing to move, so the flag
                // is cleared and no candidates are tried.
                if (GenCurrent.Selection.CardGroup._vars.NumCards == 0)
                {
                    DoingQuickMove = 0;

                    return 0;
                }

                DoingQuickMove = 2;

                if (GenCurrent.Selection.CardGroup._vars.NumCards == 1)
                {
                    onlyCardOrFanNoDW = true;
                }
                else
                {
                    onlyCardOrFanNoDW = false;
                }
            }

            bool tryFou = true;
            bool tryTab = true;
            bool tryFan = true;
            bool tryCel = true;
            bool tryRes = true;
            bool tryResReveal = true;
            bool tryResRevealZeroFirst = true;
            bool tryWaste = true;

            // Each case switches off some destination sets; any value without a case leaves all of
            // them on. Case 1 leaves only foundations, case 2 only the waste, and cases 4 and 5
            // each turn off one of the two reserve passes further down.
            switch (GenCurrent.Vars.QuickMoveCheckType)
            {
                case 1: /* Foundations only. */
                    tryTab = false;
                    tryFan = false;
                    tryCel = false;
                    tryRes = false;
                    tryWaste = false;
                    break;
                case 2: /* Waste only. */
                    tryFou = false;
                    tryTab = false;
                    tryFan = false;
                    tryCel = false;
                    tryRes = false;
                    break;
                case 3: /* No Fans. */
                    tryFan = false;
                    break;
                case 4: /* No Reserve Reveal. */
                    tryResRevealZeroFirst = false;
                    break;
                case 5: /* No Reserve Reveal 0. */
                    tryResReveal = false;
                    break;
            }

            // A negative gotPlace means no preferred place. Otherwise that place is tried first,
            // and only tableau and waste are handled. When it fails, the search below still runs
            // and may find another destination.
            if (gotPlace >= 0)
            {
                if (gotPlace == GP_TABLEAU)             //Pressed Tableau.
                {
                    if (tryTab)
                    {
                        if (gotNum >= 0)
                        {
                            CardsCore.CardGroup ctemp = GenCurrent.Tableaus[gotNum];

                            if (fast)
                            {
                                Gen_SetFastVars(ref fvars, ctemp, GP_TABLEAU, gotNum);
                            }
                            else
                            {
                                Gen_SetSlowVars(ref svars, ctemp, GP_TABLEAU, gotNum);
                            }

                            // Passing true means an empty tableau is refused here, so a preferred
                            // tableau only succeeds by building on existing cards.
                            if (DoQuickMoveCheckPart(fast, fvars, svars, true /* Ignore if empty. */))
                            {
                                if (!fast)
                                {
                                    DoingQuickMove = 0;
                                }

                                // The result is the set base plus the index. For example, tableau
                                // 3 gives GP_TABLEAU + 3, which AnimateQuickMove splits back with
                                // GetGroupSetFromPlace.
                                return (short)(GP_TABLEAU + gotNum);
                            }
                            else if (_game.GetAnimPlayer().IsPlaying())
                            {
                                Engine.Log.NoteBad("GenClass::DoQuickMove: Quick move [" + fast + "] check not ok for tableau " + gotNum);
                            }
                            else if (this.GenProc.ConfirmDropSelFunc == null)
                            {
                                Engine.Log.Error("Quick move [" + fast + "] check not ok for tableau " + gotNum);
                            }
                        }
                        else
                        {
                            Engine.Log.Error("Place tableau but num " + gotNum);
                        }
                    }
                    else
                    {
                        Engine.Log.Error("Place tableau but cannot check tableaus");
                    }
                }
                else if (gotPlace == GP_WASTE)        //Pressed waste pile.
                {
                    if (tryWaste)
                    {
                        Waste wtemp = GenCurrent.Waste;

                        if (fast)
                        {
                            Gen_SetFastVars(ref fvars, wtemp, GP_WASTE, 0);
                        }
                        else
                        {
                            Gen_SetSlowVars(ref svars, wtemp, GP_WASTE, 0);
                        }

                        // The waste has no index, so its code is GP_WASTE alone, and an empty
                        // waste is still tried.
                        if (DoQuickMoveCheckPart(fast, fvars, svars, false /* Ignore if empty. */))
                        {
                            if (!fast)
                            {
                                DoingQuickMove = 0;
                            }

                            return GP_WASTE;
                        }
                    }
                    else
                    {
                        Engine.Log.Error("Place waste but cannot check waste");
                    }
                }
                else
                {
                    Engine.Log.Error("Unexpected place " + gotPlace);
                }
            }

            // Foundations.
            if (tryFou)
            {
                // Foundations are tried here only when QuickCheckFoundationsFirst is set.
                // Otherwise the identical loop after the fans runs instead, so exactly one of the
                // two foundation passes runs.
                if (onlyCardOrFanNoDW)
                {
                    if (GenCurrent.Vars.QuickCheckFoundationsFirst)
                    {
                        for (short newGotNum = 0; newGotNum < GenCurrent.Foundations.NumGroups; newGotNum++)
                        {
                            CardsCore.CardGroup ctemp = GenCurrent.Foundations[newGotNum];

                            if (fast)
                            {
                                Gen_SetFastVars(ref fvars, ctemp, GP_FOUNDATION, newGotNum);
                            }
                            else
                            {
                                Gen_SetSlowVars(ref svars, ctemp, GP_FOUNDATION, newGotNum);
                            }

                            if (DoQuickMoveCheckPart(fast, fvars, svars, false /* Ignore if empty. */))
                            {
                                if (!fast)
                                {
                                    DoingQuickMove = 0;
                                }

                                return (short)(GP_FOUNDATION + newGotNum);
                            }
                        }
                    }
                }
            }

            // Tableaus.
            if (tryTab)
            {
                // Origin other than empty tableaus.
                for (short newGotNum = 0; newGotNum < GenCurrent.Tableaus.NumGroups; newGotNum++)
                {
                    // First pass: only tableaus that already hold cards. Building on a pile wins
                    // over an empty column, so with tableau 0 empty and tableau 2 accepting, the
                    // result is GP_TABLEAU + 2.
                    CardsCore.CardGroup ctemp = GenCurrent.Tableaus[newGotNum];

                    if (ctemp.GetNumCards() > 0)
                    {
                        if (fast)
                        {
                            Gen_SetFastVars(ref fvars, ctemp, GP_TABLEAU, newGotNum);
                        }
                        else
                        {
                            Gen_SetSlowVars(ref svars, ctemp, GP_TABLEAU, newGotNum);
                        }

                        if (DoQuickMoveCheckPart(fast, fvars, svars, true /* Ignore if empty. */))
                        {
                            if (!fast)
                            {
                                DoingQuickMove = 0;
                            }

                            return (short)(GP_TABLEAU + newGotNum);
                        }
                    }
                }

                // Origin is empty tableaus.
                for (short newGotNum = 0; newGotNum < GenCurrent.Tableaus.NumGroups; newGotNum++)
                {
                    // Second pass: empty tableaus, reached only when no non-empty tableau accepted
                    // the selection.
                    CardsCore.CardGroup ctemp = GenCurrent.Tableaus[newGotNum];

                    if (ctemp.GetNumCards() == 0)
                    {
                        if (fast)
                        {
                            Gen_SetFastVars(ref fvars, ctemp, GP_TABLEAU, newGotNum);
                        }
                        else
                        {
                            Gen_SetSlowVars(ref svars, ctemp, GP_TABLEAU, newGotNum);
                        }

                        if (DoQuickMoveCheckPart(fast, fvars, svars, false /* Ignore if empty. */))
                        {
                            if (!fast)
                            {
                                DoingQuickMove = 0;
                            }

                            return (short)(GP_TABLEAU + newGotNum);
                        }
                    }
                }
            }

            // Fans.
            if (tryFan)
            {
                // Fans use the same two passes as tableaus, non-empty first and then empty, but
                // only for a single card.
                if (onlyCardOrFanNoDW)
                {
                    // Origin other than empty fans.
                    for (short newGotNum = 0; newGotNum < GenCurrent.Fans.NumGroups; newGotNum++)
                    {
                        CardsCore.CardGroup ctemp = GenCurrent.Fans[newGotNum];

                        if (ctemp.GetNumCards() > 0)
                        {
                            if (fast)
                            {
                                Gen_SetFastVars(ref fvars, ctemp, GP_FAN, newGotNum);
                            }
                            else
                            {
                                Gen_SetSlowVars(ref svars, ctemp, GP_FAN, newGotNum);
                            }

                            if (DoQuickMoveCheckPart(fast, fvars, svars, true /* Ignore if empty. */))
                            {
                                if (!fast)
                                {
                                    DoingQuickMove = 0;
                                }

                                return (short)(GP_FAN + newGotNum);
                            }
                        }
                    }
                }

                if (onlyCardOrFanNoDW)
                {
                    // Origin is empty fans.
                    for (short newGotNum = 0; newGotNum < GenCurrent.Fans.NumGroups; newGotNum++)
                    {
                        CardsCore.CardGroup ctemp = GenCurrent.Fans[newGotNum];

                        if (ctemp.GetNumCards() == 0)
                        {
                            if (fast)
                            {
                                Gen_SetFastVars(ref fvars, ctemp, GP_FAN, newGotNum);
                            }
                            else
                            {
                                Gen_SetSlowVars(ref svars, ctemp, GP_FAN, newGotNum);
                            }

                            if (DoQuickMoveCheckPart(fast, fvars, svars, false /* Ignore if empty. */))
                            {
                                if (!fast)
                                {
                                    DoingQuickMove = 0;
                                }

                                return (short)(GP_FAN + newGotNum);
                            }
                        }
                    }
                }
            }

            // Foundations.
            if (tryFou)
            {
                if (onlyCardOrFanNoDW)
                {
                    // This is the late foundation pass, used when foundations are not checked
                    // first. Tableaus and fans then take priority over foundations.
                    if (!GenCurrent.Vars.QuickCheckFoundationsFirst)
                    {
                        for (short newGotNum = 0; newGotNum < GenCurrent.Foundations.NumGroups; newGotNum++)
                        {
                            CardsCore.CardGroup ctemp = GenCurrent.Foundations[newGotNum];

                            if (fast)
                            {
                                Gen_SetFastVars(ref fvars, ctemp, GP_FOUNDATION, newGotNum);
                            }
                            else
                            {
                                Gen_SetSlowVars(ref svars, ctemp, GP_FOUNDATION, newGotNum);
                            }

                            if (DoQuickMoveCheckPart(fast, fvars, svars, false /* Ignore if empty. */))
                            {
                                if (!fast)
                                {
                                    DoingQuickMove = 0;
                                }

                                return (short)(GP_FOUNDATION + newGotNum);
                            }
                        }
                    }
                }
            }

            // Cells.
            if (tryCel)
            {
                if (onlyCardOrFanNoDW)
                {
                    // Cells are tried in index order with no emptiness filter. A full cell is
                    // refused inside DoQuickMoveCheckPart in fast mode, and by the unchanged card
                    // count in slow mode.
                    for (short newGotNum = 0; newGotNum < GenCurrent.Cells.NumGroups; newGotNum++)
                    {
                        CardsCore.CardGroup ctemp = GenCurrent.Cells[newGotNum];

                        if (fast)
                        {
                            Gen_SetFastVars(ref fvars, ctemp, GP_CELL, newGotNum);
                        }
                        else
                        {
                            Gen_SetSlowVars(ref svars, ctemp, GP_CELL, newGotNum);
                        }

                        if (DoQuickMoveCheckPart(fast, fvars, svars, false /* Ignore if empty. */))
                        {
                            if (!fast)
                            {
                                DoingQuickMove = 0;
                            }

                            return (short)(GP_CELL + newGotNum);
                        }
                    }
                }
            }

            // Reserve.
            if (tryRes)
            {
                // Reserves are tried only when ShowReserve is positive: first the empty reserve
                // groups, then the ones holding cards.
                if (GenCurrent.Vars.ShowReserve > 0)
                {
                    if (tryResRevealZeroFirst)
                    {
                        //For now _ShowReserve is always 0 or 1 (Golf) for reserve, so can put this first, but don't need to loop thru all groups here.
                        for (short newGotNum = 0; newGotNum < GenCurrent.Reserves.NumGroups; newGotNum++)
                        {
                            CardsCore.CardGroup ctemp = GenCurrent.Reserves[newGotNum];

                            if (ctemp.GetNumCards() == 0)
                            {
                                if (fast)
                                {
                                    Gen_SetFastVars(ref fvars, ctemp, GP_RESERVE, newGotNum);
                                }
                                else
                                {
                                    Gen_SetSlowVars(ref svars, ctemp, GP_RESERVE, newGotNum);
                                }

                                if (ctemp._vars.NumCards == 0 && DoQuickMoveCheckPart(fast, fvars, svars, false /* Ignore if empty. */))
                                {
                                    if (!fast)
                                    {
                                        DoingQuickMove = 0;
                                    }

                                    return (short)(GP_RESERVE + newGotNum);
                                }
                            }
                        }
                    }

                    if (tryResReveal)
                    {
                        //For now _ShowReserve is always 0 or 1, so can put this first, but don't need to loop thru all groups here.
                        for (short newGotNum = 0; newGotNum < GenCurrent.Reserves.NumGroups; newGotNum++)
                        {
                            CardsCore.CardGroup ctemp = GenCurrent.Reserves[newGotNum];

                            if (fast)
                            {
                                Gen_SetFastVars(ref fvars, ctemp, GP_RESERVE, newGotNum);
                            }
                            else
                            {
                                Gen_SetSlowVars(ref svars, ctemp, GP_RESERVE, newGotNum);
                            }

                            if (ctemp._vars.NumCards > 0 && DoQuickMoveCheckPart(fast, fvars, svars, false /* Ignore if empty. */))
                            {
                                if (!fast)
                                {
                                    DoingQuickMove = 0;
                                }

                                return (short)(GP_RESERVE + newGotNum);
                            }
                        }
                    }
                }
            }

            // Waste.
            if (tryWaste)
            {
                if (onlyCardOrFanNoDW)
                {
                    // The waste is a destination only in Tri Peaks or a crazy quilt game, and only
                    // for a single card.
                    if (this.CurrentGame == GG_TRI_PEAKS || IsGameACrazyQuiltGame())
                    {
                        Waste wtemp = GenCurrent.Waste;

                        if (fast)
                        {
                            Gen_SetFastVars(ref fvars, wtemp, GP_WASTE, 0);
                        }
                        else
                        {
                            Gen_SetSlowVars(ref svars, wtemp, GP_WASTE, 0);
                        }

                        if (DoQuickMoveCheckPart(fast, fvars, svars, false /* Ignore if empty. */))
                        {
                            if (!fast)
                            {
                                DoingQuickMove = 0;
                            }

                            return GP_WASTE;
                        }
                    }
                }
            }

            // Nothing accepted the selection. Only slow mode clears its flag and undoes the
            // selection made by its own mouse press here.
            if (!fast)
            {
                DoingQuickMove = 0;

                UndoSelection();
            }

            return 0;    //Nothing found.
        }

        /// <summary>
        /// Tests one candidate, described by fastVars or slowVars depending on fast, and returns
        /// true if the selection could be dropped there. Both structs are passed by read-only
        /// reference.
        /// </summary>
        public bool DoQuickMoveCheckPart(bool fast, in QMC_FastVars fastVars, in QMC_SlowVars slowVars, bool notIfEmpty)
        {
            if (fast)
            {
                // notIfEmpty refuses an empty target before any other work is done.
                if (notIfEmpty && fastVars.ToGroup._vars.NumCards == 0)
                {
                    return false;
                }
                
                SelectionPickedUpDetails spud = GenCurrent.Selection.PickedUp;

                if (spud.FromPlace <= 0)
                {
                    Engine.Log.Error("Picked up from place = " + spud.FromPlace + ".");
                    return false;
                }

                if (spud.FromGroupSet <= 0 || spud.NumCards < 1)
                {
                    Engine.Log.Error("Pickup was not done");
                    return false;
                }

                // Dropping back where the cards came from does not count as a move. For example, a
                // pickup from GP_TABLEAU + 1 is refused for tableau 1.
                if ((fastVars.ToWhere + fastVars.ToGroupNum) == spud.FromPlace)
                {
                    return false;
                }

                // A target already at its maximum card count cannot take more cards.
                if (fastVars.ToGroup.GetNumCards() >= fastVars.ToGroup.GetMaxNumCards())
                {
                    return false;
                }

                CardsCore.CardGroup cp = this.GetCardGroupFromSetAndNum(spud.FromGroupSet, spud.FromGroupNum);

                if (cp == null)
                {
                    return false;
                }

                // For the trial drop the source group is shortened by the picked-up count, so
                // StdSelectionDrop sees it as it would be after the move. The same amount is added
                // back right after the drop, whatever the result.
                cp._vars.NumCards -= spud.NumCards;

                short savedS = this.SelectedPlace;
                // StdSelectionDrop works on SelectedPlace, so the place is pointed at the
                // candidate for this call only and then restored.
                this.SelectedPlace = (short)(fastVars.ToWhere + fastVars.ToGroupNum);
                sbyte res = this.StdSelectionDrop(0, false, 2, fastVars.ToWhere, false);
                this.SelectedPlace = savedS;

                cp._vars.NumCards += spud.NumCards;

                // A result of 0 means the drop was refused; any other value counts as acceptance.
                if (res == 0)
                {
                    return false;
                }
            }
            else
            {
                // Slow mode uses the top card's position of the candidate group as the simulated
                // cursor point, and that same group is used to detect the change in card count.
                return this.QuickMoveCheckPart_Slow(slowVars.AtCg, slowVars.AtGroup, slowVars.AtNum, slowVars.AtCg.GetTopCardXPos(), slowVars.AtCg.GetTopCardYPos(), slowVars.AtCg, notIfEmpty);
            }

            return true;
        }

		/// <summary>
		/// Decides legality by doing the move for real: it snapshots the game, presses the mouse at
		/// (x, y), reads groupForNumCards' card count, and then restores the snapshot. A changed
		/// count means the press dropped cards there. On success it also clears DoingQuickMove and
		/// undoes the selection.
		/// </summary>
		public bool QuickMoveCheckPart_Slow(CardsCore.CardGroup atCg, int atGroup, int atNum, float x, float y, CardsCore.CardGroup groupForNumCards, bool notIfEmpty)
		{
			if (this.GenCurrent.Selection.CardGroup._vars.NumCards == 0)
			{
				Engine.Log.Error("No selection present.");
				return false;
			}
			// Same-source rule as in fast mode: the place code atGroup + atNum must differ from
			// where the selection came from.
			if (atGroup + atNum == this.GenCurrent.Selection.FromWhere)
			{
				return false;
			}
			int numCardsBefore = groupForNumCards.GetNumCards();
			if (notIfEmpty && numCardsBefore == 0)
			{
				return false;
			}

            // The whole Gen goes into GenTemp first. The selection fields and cursor position
            // below are kept separately because the press and DoMoveMouse change them too.
            this.GenCopy(this.GenTemp, this.GenCurrent, true, true); //Save all.
            short undoSelectedPlace = this.SelectedPlace;
            short undoSelectedCardNum = this.SelectedCardNum;
            float undoSelectionOffX = this.SelectionOffX;
            float undoSelectionOffY = this.SelectionOffY;
            float undoSelZPos = this.SelZPos;
            Vector3 undoCursorPos = this.CursorPos;

            // QuickMoveSel and QuickMoveSelPlace keep the selection for the move that follows.
            // AnimateQuickMove reads them when it is called for a slow quick move.
            this.SelectionCopy(this.QuickMoveSel, this.GenCurrent.Selection, true); //Remember selection for the final quick mode move.

            this.QuickMoveSelPlace = this.SelectedPlace;

            this.CursorPos.X = x;
            this.CursorPos.Y = y;
            this.DoMoveMouse(true);
			// This flag is set only around the simulated press and cleared again once the state is
			// restored.
			this.genDontUseHeightsForCursorCalcs = true;
            this.MouseButtonPressed(0, false, true, false, false, null, false);
			// The count must be read before the restore below, which puts back the pre-press
			// cards.
			short numCardsAfter = groupForNumCards.GetNumCards();

			// Restores the game and the saved selection and cursor values in this order, then
			// moves the mouse again so any cursor-dependent state matches the restored position.
			this.GenCopy(this.GenCurrent, this.GenTemp, true, true);
            this.SelectedPlace = undoSelectedPlace;
            this.SelectedCardNum = undoSelectedCardNum;
            this.SelectionOffX = undoSelectionOffX;
            this.SelectionOffY = undoSelectionOffY;
            this.SelZPos = undoSelZPos;
            this.CursorPos = undoCursorPos;
			this.genDontUseHeightsForCursorCalcs = false;
			this.DoMoveMouse(true);

			// An unchanged count means the press did not place cards on this group, so the
			// candidate is rejected.
			if (numCardsAfter == numCardsBefore)
			{
				return false;
			}

			this.DoingQuickMove = 0;

			this.UndoSelection();

			return true;
		}

		/// <summary>
		/// Sets up the animation for a move to place code qmWhere. The source comes from the
		/// picked-up selection after a fast check, or from QuickMoveSel and QuickMoveSelPlace after
		/// a slow one. Autoplay runs when the animation finishes.
		/// </summary>
		public void AnimateQuickMove(short qmWhere, bool fromFastQuickMove)
		{
			bool success = true;
			short fromWhere;

			if (fromFastQuickMove)
			{
				fromWhere = this.GetSelPlace(1);
			}
			else
			{
				fromWhere = this.QuickMoveSelPlace;
			}

			short fromGroupSet = this.GetGroupSetFromPlace(fromWhere);
			// The index is the place code minus its set base. For example, GP_FAN + 5 gives set
			// GP_FAN and group number 5.
			short fromGroupNum = (short)(fromWhere - fromGroupSet);
			short numCards;

			if (fromFastQuickMove)
			{
				numCards = this.GetSelNumCards(1);
			}
			else
			{
				numCards = this.QuickMoveSel.CardGroup._vars.NumCards;
			}

			// Every quick-move animation uses the same half-second period.
			float animationPeriod = 0.5f;

			// If an animation is already running, the method returns without starting one and
			// without setting the autoplay callback.
			if (this._game.GetAnim().IsOn())
			{
				return;
			}

			if (numCards <= 0)
			{
				Engine.Log.Error("Invalid num cards " + numCards + ".");
				return;
			}

			if (qmWhere == fromWhere)
			{
				return;
			}

			short qmGroupSet = this.GetGroupSetFromPlace(qmWhere);
			short qmGroupNum = (short)(qmWhere - qmGroupSet);

			// Chooses the animation by source set and then by destination set. Pairs without a
			// case mark failure, which is logged once at the end. Moves from a tableau or fan to a
			// cell or the waste are allowed only for a single card.
			switch (fromGroupSet)
			{
				case GP_TABLEAU: /* Tableau */
					switch (qmGroupSet)
					{
						case GP_TABLEAU: /* Tableau */
							this._game.GetAnim().SetupMoveNCardsFromTableauToTableau(numCards, fromGroupNum, qmGroupNum, animationPeriod);
							break;
						case GP_FOUNDATION: /* Foundation */
							this._game.GetAnim().SetupMoveNCardsFromTableauToFoundation(numCards, fromGroupNum, qmGroupNum, animationPeriod, true);
							break;
						case GP_CELL: /* Cell */
							if (numCards == 1)
							{
								this._game.GetAnim().SetupMoveCardFromTableauToCell(fromGroupNum, qmGroupNum, animationPeriod);
							}
							else
							{
								success = false;
							}
							break;
						case GP_WASTE: /* Waste */
							if (numCards == 1)
							{
								this._game.GetAnim().SetupMoveCardFromTableauToWaste(fromGroupNum, animationPeriod);
							}
							else
							{
								success = false;
							}
							break;
						case GP_RESERVE: /* Reserve */
							this._game.GetAnim().SetupMoveNCardsFromTableauToReserve(numCards, fromGroupNum, qmGroupNum, animationPeriod, true);
							break;
						default:
							success = false;
							break;
					}
					break;

				case GP_FAN: /* Fan */
					switch (qmGroupSet)
					{
						case GP_FAN: /* Fan */
							this._game.GetAnim().SetupMoveNCardsFromFanToFan(numCards, fromGroupNum, qmGroupNum, animationPeriod);
							break;
						case GP_FOUNDATION: /* Foundation */
							this._game.GetAnim().SetupMoveNCardsFromFanToFoundation(numCards, fromGroupNum, qmGroupNum, animationPeriod, null);
							break;
						case GP_CELL: /* Cell */
							if (numCards == 1)
							{
								this._game.GetAnim().SetupMoveACardFromFanToCell(fromGroupNum, qmGroupNum, animationPeriod);
							}
							else
							{
								success = false;
							}
							break;
						case GP_WASTE: /* Waste */
							if (numCards == 1)
							{
								this._game.GetAnim().SetupMoveACardFromFanToWaste(fromGroupNum, animationPeriod);
							}
							else
							{
								success = false;
							}
							break;
						default:
							success = false;
							break;
					}
					break;

				case GP_FOUNDATION: /* Foundation */
					switch (qmGroupSet)
					{
						case GP_TABLEAU: /* Tableau */
							this._game.GetAnim().SetupMoveNCardsFromFoundationToTableau(numCards, fromGroupNum, qmGroupNum, animationPeriod);
							break;
						case GP_FAN: /* Fan */
							this._game.GetAnim().SetupMoveNCardsFromFoundationToFan(numCards, fromGroupNum, qmGroupNum, animationPeriod);
							break;
						case GP_RESERVE: /* Reserve */
							this._game.GetAnim().SetupMoveNCardsFromFoundationToReserve(numCards, fromGroupNum, qmGroupNum, animationPeriod);
							break;
						case GP_FOUNDATION: /* Foundation */
							this._game.GetAnim().SetupMoveNCardsFromFoundationToFoundation(numCards, fromGroupNum, qmGroupNum, animationPeriod);
							break;
						default:
							success = false;
							break;
					}
					break;

				case GP_CELL: /* Cell */
					switch (qmGroupSet)
					{
						case GP_TABLEAU: /* Tableau */
							this._game.GetAnim().SetupMoveNCardsFromCellToTableau(numCards, fromGroupNum, qmGroupNum, animationPeriod);
							break;
						case GP_FOUNDATION: /* Foundation */
							this._game.GetAnim().SetupMoveNCardsFromCellToFoundation(numCards, fromGroupNum, qmGroupNum, animationPeriod);
							break;
						case GP_CELL: /* Cell */
							// A cell-to-cell move returns here with no animation, no error log and
							// no finish callback.
							return;
						case GP_RESERVE: /* Reserve */
							this._game.GetAnim().SetupMoveNCardsFromCellToReserve(numCards, fromGroupNum, qmGroupNum, animationPeriod);
							break;
						default:
							success = false;
							break;
					}
					break;

				case GP_DECK: /* Deck */
					switch (qmGroupSet)
					{
						case GP_TABLEAU: /* Tableau */
							this._game.GetAnim().SetupMoveNCardsFromDeckToTableau(numCards, qmGroupNum, 0 /* toTableauWhichTableauDrawDir */, animationPeriod);
							break;
						case GP_FOUNDATION: /* Foundation */
							this._game.GetAnim().SetupMoveNCardsFromDeckToFoundation(numCards, qmGroupNum, animationPeriod);
							break;
						case GP_RESERVE: /* Reserve */
							// With ShowReserve at 0 nothing is set up, but success stays true, so
							// the finish callback is still set on the animation player.
							if (this.GenCurrent.Vars.ShowReserve > 0)
							{
								this._game.GetAnim().SetupMoveNCardsFromDeckToReserve(numCards, qmGroupNum, 0 /* toReserveBegEnd */, animationPeriod);
							}
							break;
						default:
							success = false;
							break;
					}
					break;

				case GP_WASTE: /* Waste */
					switch (qmGroupSet)
					{
						case GP_TABLEAU: /* Tableau */
							this._game.GetAnim().SetupMoveNCardsFromWasteToTableau(numCards, qmGroupNum, animationPeriod);
							break;
						case GP_FAN: /* Fan */
							this._game.GetAnim().SetupMoveNCardsFromWasteToFan(numCards, qmGroupNum, animationPeriod);
							break;
						case GP_FOUNDATION: /* Foundation */
							this._game.GetAnim().SetupMoveNCardsFromWasteToFoundation(numCards, qmGroupNum, animationPeriod);
							break;
						case GP_RESERVE: /* Reserve */
							if (this.GenCurrent.Vars.ShowReserve > 0)
							{
								this._game.GetAnim().SetupMoveNCardsFromWasteToReserve(numCards, qmGroupNum, animationPeriod);
							}
							break;
						default:
							success = false;
							break;
					}
					break;

				case GP_RESERVE: /* Reserve */
					switch (qmGroupSet)
					{
						case GP_TABLEAU: /* Tableau */
							this._game.GetAnim().SetupMoveNCardsFromReserveToTableau(numCards, fromGroupNum, qmGroupNum, animationPeriod, true);
							break;
						case GP_FAN: /* Fan */
							this._game.GetAnim().SetupMoveNCardsFromReserveToFan(numCards, fromGroupNum, qmGroupNum, animationPeriod);
							break;
						case GP_FOUNDATION: /* Foundation */
							this._game.GetAnim().SetupMoveNCardsFromReserveToFoundation(numCards, fromGroupNum, qmGroupNum, animationPeriod);
							break;
						case GP_CELL: /* Cell */
							this._game.GetAnim().SetupMoveNCardsFromReserveToCell(numCards, fromGroupNum, qmGroupNum, animationPeriod);
							break;
						case GP_RESERVE: /* Reserve */
							this._game.GetAnim().SetupMoveNCardsFromReserveToReserve(numCards, fromGroupNum, qmGroupNum, animationPeriod);
							break;
						case GP_WASTE: /* Waste */
							this._game.GetAnim().SetupMoveNCardsFromReserveToWaste(numCards, fromGroupNum, animationPeriod);
							break;
						default:
							success = false;
							break;
					}
					break;

				default:
					success = false;
					break;
			}

			if (!success)
			{
				Engine.Log.Error("animation not supported");
				return;
			}

			// After the move animation ends, AutoplayFunc runs, so automatic plays follow a quick
			// move.
			this._game.GetAnim().SetFinishCB(this.GenProc.AutoplayFunc);
		}

		public void SaveInitVars()
		{
		}

		/// <summary>
		/// Saves the current game, or deletes its save when there is nothing worth resuming.
		/// Returns false only for a bad game index or a failed write.
		/// </summary>
		public bool SaveCurrentGame()
		{
			if (this.CurrentGame < 0 || this.CurrentGame >= this.GG_NUM_GAMES)
			{
				Engine.Log.Error("Invalid cur game num " + this.CurrentGame);
				return false;
			}
			// The selection is undone first so the saved state does not hold cards in the middle
			// of a move.
			this.UndoSelection();

			this.StoppingAnim = true;
			// Running animations are ticked for up to six seconds so the board settles before it
			// is captured. The loop also stops early once a game-over animation is on.
			DateTime dtEnd = DateTime.Now.AddSeconds(6.0);
            // The time-start value from UpdateCurrentTimeStart is passed to every
            // UpdateCurrentTime call and then to UpdateCurrentTimeEnd, pairing the calls around
            // the loop.
            int timeStart = this._program.UpdateCurrentTimeStart();
            while (this._game.GetAnim().IsOn() && !this._game.GetAnimGameOver().IsOn() && DateTime.Now < dtEnd)
			{
				this._game.GetAnim().Tick();
                this._program.UpdateCurrentTime(timeStart);
            }
            this._program.UpdateCurrentTimeEnd(timeStart);
            if (this._game.GetAnimGameOver().IsOn())
			{
				this._game.GetAnimGameOver().Stop(0);
			}
			// Whatever is still running after the time limit is ended by force, with an error
			// logged.
			if (this._game.GetAnim().IsOn())
			{
				Engine.Log.Error("Anim was not stopped");
				this._game.GetAnim().End(true);
			}
			this.StoppingAnim = false;
			// A new deal in progress, a finished game, an active game-over animation, a tutorial
			// that blocks the game menu, or fewer than one play all count as nothing to resume.
			// The save files are removed, and this still returns true.
			if (this._game.GetAnim().IsNewDealOn() || this.GenCurrent.GameOver || this._game.GetAnimGameOver().IsOn() || !this._game.GetTutorials().AllowGameMenuToOperate() || this.GenCurrent.Vars.NumPlays < 1)
			{
				this.RemoveSavedGameForCurrentGame();
				return true;
			}

            CombinedFileName cfn = this.GetCurrentSavedGameFilename(SaveGameFilenameType.Normal, createIfDoesNotExist: true);

            // The write always includes undo data.
            if (!this.WriteGenToSavedGameFile(cfn, this.GenCurrent, true))
			{
				Engine.Log.Error("Could not save game");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Packs a Gen into a GenCompact for saving. Null is returned for a null Gen, for any
		/// MaxGroups value other than the fixed capacities checked below, or for a negative reserve
		/// save count.
		/// </summary>
		public GenCompact FillCompactedCardDetailsFromGen(Gen g)
		{
			if (g == null)
			{
				Engine.Log.Error("Parameters error.");
				return null;
			}

			if (g.Reserves.MaxGroups != 28 ||
				g.Foundations.MaxGroups != 12 ||
				g.Tableaus.MaxGroups != 52 ||
				g.Fans.MaxGroups != 64 ||
				g.Cells.MaxGroups != 11)
			{
				Engine.Log.Error("Problem with max groups values.");
				return null;
			}

			// The number of reserve groups written comes from GetNumReservesForSave and may differ
			// from Reserves.NumGroups. Both values are kept.
			int reservesNumGroups = this.GetNumReservesForSave(g);
			if (reservesNumGroups < 0 || g.Foundations == null || g.Tableaus == null || g.Fans == null || g.Cells == null)
			{
				Engine.Log.Error("Empty groups found.");
				return null;
			}

			GenCompact gcp = new GenCompact()
			{
				FileVersion = COMPACT_FILE_VERSION,
				InitOk = g.InitOk,
				GameOver = g.GameOver,
				Vars = g.Vars,
				Deck = g.Deck.FillCompactCardGroup(true),
				Waste = g.Waste.FillCompactCardGroup(true),
				Reserves = new CardsCore.CardGroup.Compact[reservesNumGroups],
				Foundations = new CardsCore.CardGroup.Compact[g.Foundations.NumGroups],
				Tableaus = new CardsCore.CardGroup.Compact[g.Tableaus.NumGroups],
				Fans = new CardsCore.CardGroup.Compact[g.Fans.NumGroups],
				Cells = new CardsCore.CardGroup.Compact[g.Cells.NumGroups],
				Deal = new Deal(g.Deal),
				Selection = g.Selection.FillCompactSelection()
			};
			// The capacities are recorded in Vars next to the packed groups.
			gcp.Vars.ReservesMaxGroups = g.Reserves.MaxGroups;
			gcp.Vars.FoundationsMaxGroups = g.Foundations.MaxGroups;
			gcp.Vars.TableausMaxGroups = g.Tableaus.MaxGroups;
			gcp.Vars.FansMaxGroups = g.Fans.MaxGroups;
			gcp.Vars.CellsMaxGroups = g.Cells.MaxGroups;
            // ReservesNumGroups holds the live group count, while the Reserves array length holds
            // how many groups were packed. On load the first sets the count and the second decides
            // how many groups are restored.
            gcp.ReservesNumGroups = g.Reserves.NumGroups;

            for (int i = 0; i < reservesNumGroups; i++)
			{
				gcp.Reserves[i] = g.Reserves[i].FillCompactCardGroup(true);
			}
			for (int i = 0; i < gcp.Foundations.Length; i++)
			{
				gcp.Foundations[i] = g.Foundations[i].FillCompactCardGroup(true);
			}
			for (int i = 0; i < gcp.Tableaus.Length; i++)
			{
				gcp.Tableaus[i] = g.Tableaus[i].FillCompactCardGroup(true);
			}
			for (int i = 0; i < gcp.Fans.Length; i++)
			{
				gcp.Fans[i] = g.Fans[i].FillCompactCardGroup(true);
			}
			for (int i = 0; i < gcp.Cells.Length; i++)
			{
				gcp.Cells[i] = g.Cells[i].FillCompactCardGroup(true);
			}

			return gcp;
		}

		/// <summary>
		/// The reverse of FillCompactedCardDetailsFromGen. fileOk is true only when every group
		/// was rebuilt from the saved data.
		/// </summary>
		public Gen FillGenFromCompactedCardDetails(GenCompact gcp, bool checkOnly, out bool fileOk)
		{
			// fileOk stays false on every early return and is set only after all five collections
			// are rebuilt.
			fileOk = false;
			if (gcp == null || gcp.FileVersion != COMPACT_FILE_VERSION || gcp.Deal == null || gcp.Selection == null)
			{
				Engine.Log.Error("Invalid compacted game data.");
				return null;
			}

			Gen g = new Gen(this._cardsClass)
			{
				FileVersion = gcp.FileVersion,
				InitOk = gcp.InitOk,
				GameOver = gcp.GameOver,
				Vars = gcp.Vars,
				Deck = new Deck(this._cardsClass, gcp.Deck),
				Waste = new Waste(this._cardsClass, gcp.Waste),
				Deal = new Deal(gcp.Deal),
				Selection = new Selection(this._cardsClass, gcp.Selection)
			};

			// The && chain stops at the first collection that fails. A null foundation, tableau,
			// fan or cell array counts as zero groups rather than as an error.
			bool ok = FillCollectionFromCompact(g.Reserves, gcp.Reserves, gcp.ReservesNumGroups) &&
					  FillCollectionFromCompact(g.Foundations, gcp.Foundations, gcp.Foundations?.Length ?? 0) &&
					  FillCollectionFromCompact(g.Tableaus, gcp.Tableaus, gcp.Tableaus?.Length ?? 0) &&
					  FillCollectionFromCompact(g.Fans, gcp.Fans, gcp.Fans?.Length ?? 0) &&
					  FillCollectionFromCompact(g.Cells, gcp.Cells, gcp.Cells?.Length ?? 0);
			if (!ok)
			{
				Engine.Log.Error("Invalid card groups in compacted game data.");
				return null;
			}

			fileOk = true;
			return g;
		}

		/// <summary>
		/// Sets the collection's group count to numGroups and then restores each saved group in
		/// turn. Either count above the capacity, or a group that fails SetupFromCompactCardGroup,
		/// returns false. A null array restores no groups but still sets the count.
		/// </summary>
		private static bool FillCollectionFromCompact(CardsCore.CardGroupFixedCollection coll, CardsCore.CardGroup.Compact[] compacts, int numGroups)
		{
			// Reserves may be saved beyond their group count (ReservesNumGroupsForSave).
			int numSaved = compacts?.Length ?? 0;
			if (numSaved > coll.MaxGroups || numGroups > coll.MaxGroups)
			{
				return false;
			}
			coll.SetNumGroups(numGroups);
			for (int i = 0; i < numSaved; i++)
			{
				if (!coll[i].SetupFromCompactCardGroup(compacts[i]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Checks a save file by path without building a Gen: it must exist, decrypt into
		/// GenSaveFileData, and carry the exact outer and compact versions. The group data itself
		/// is not validated here.
		/// </summary>
		public bool IsCompactedCardDetailsFileOK(string fileName)
		{
			if (fileName == null || fileName.IsEmpty())
			{
				return false;
			}
			if (!File.Exists(fileName, false))
			{
				return false;
			}

			GenSaveFileData gsfd = this._program._encryption.ReadBinary<GenSaveFileData>(fileName);
			if (gsfd == null)
			{
				return false;
			}
			if (gsfd.FileVersion != FILE_VERSION)
			{
				return false;
			}
			if (gsfd.GenCompact == null)
			{
				return false;
			}
			if (gsfd.GenCompact.FileVersion != COMPACT_FILE_VERSION)
			{
				return false;
			}
			return true;
		}

		//==============================================
		//===================Writing====================
		//==============================================

		public bool ResumeSavedGame(bool quittingGame)
		{
			// Only existence is checked here, not contents. The ongoing-game check is skipped when
			// quitting the game.
			if (!this.IsSavedGameOk(false, !quittingGame))
			{
				return false;
			}
			if (!this.DoResumeGame(quittingGame, true))
			{
				return false;
			}
			return true;
		}

        /// <summary>
        /// Removes both the normal save and the moves-only save for the current game.
        /// createIfDoesNotExist is false, so looking up a name creates nothing.
        /// </summary>
        public void RemoveSavedGameForCurrentGame()
        {
            CombinedFileName cfn = GetCurrentSavedGameFilename(SaveGameFilenameType.Normal, createIfDoesNotExist: false);

            if (File.Exists(cfn.CloudContainerName, cfn.FileName, false))
            {
                File.Delete(cfn.CloudContainerName, cfn.FileName, true);
            }

            cfn = GetCurrentSavedGameFilename(SaveGameFilenameType.MovesOnly, createIfDoesNotExist: false);

            if (File.Exists(cfn.CloudContainerName, cfn.FileName, false))
            {
                File.Delete(cfn.CloudContainerName, cfn.FileName, true);
            }
        }

		/// <summary>
		/// The save name depends on CurrentGame, so each game index is selected in turn to delete
		/// its files, and the original index is restored at the end.
		/// </summary>
		public void RemoveAllSavedGamesForCurrentUser()
		{
			int savedCurrentGame = this.CurrentGame;
			for (int i = 0; i < this.GG_NUM_GAMES; i++)
			{
				this.CurrentGame = i;
				this.RemoveSavedGameForCurrentGame();
			}
			this.CurrentGame = savedCurrentGame;
		}

		/// <summary>
		/// Reports whether a resumable save exists. If the current game is already ongoing
		/// elsewhere, the save is deleted and false is returned. With checkFileContents, the file
		/// is fully read once, and a bad file is deleted.
		/// </summary>
		public bool IsSavedGameOk(bool checkFileContents, bool checkOngoing = true)
		{
            CombinedFileName cfn = this.GetCurrentSavedGameFilename(SaveGameFilenameType.Normal, createIfDoesNotExist: false);

            if (cfn.FileName.IsEmpty())
            {
                return false;
            }
            if (!File.Exists(cfn.CloudContainerName, cfn.FileName, false))
            {
                return false;
            }

			if (checkOngoing && OngoingGamesIsCurrentGameAlreadyOngoing())
			{
				this.RemoveSavedGameForCurrentGame();
                return false;
            }

			if (!checkFileContents)
			{
				return true;
			}
			// A filename that already passed a full read is not read again.
			// WriteGenToSavedGameFile clears this cache, so a rewritten file is checked afresh.
			if (this._lastCheckedSavedGameFilename.Is(cfn.FileName))
			{
				return true;
			}

			// The cache is cleared before reading, so a read that fails leaves no filename cached.
			this._lastCheckedSavedGameFilename = null;

			bool flag2;
            this.ReadGenFromSavedGameFile(cfn, true, null, false, out flag2);
			if (!flag2)
			{
				this.RemoveSavedGameForCurrentGame();
				return false;
			}
			this._lastCheckedSavedGameFilename = cfn.FileName;

			return true;
		}

		/// <summary>
		/// Writes genp to the save file as GenSaveFileData, optionally with undo data. genp's own
		/// FileVersion is set to FILE_VERSION as a side effect.
		/// </summary>
		public bool WriteGenToSavedGameFile(CombinedFileName cfn, Gen genp, bool undosAlso)
		{
			if (genp == null)
			{
				Engine.Log.Error("No genp");
				return false;
			}

            if (cfn == null || cfn.FileName.IsEmpty())
            {
                Engine.Log.Error("No fileName.");
                return false;
            }

            this._lastCheckedSavedGameFilename = null;

			genp.FileVersion = FILE_VERSION;
			GenSaveFileData gsfd = new GenSaveFileData()
			{
				FileVersion = FILE_VERSION,
				GenCompact = this.FillCompactedCardDetailsFromGen(genp)
			};

			// A Gen that cannot be packed stops the write before any file is touched.
			if (gsfd.GenCompact == null)
			{
				Engine.Log.Error("Invalid data to write.");
				return false;
			}

			if (undosAlso)
			{
				gsfd.UndoData = new GenSaveFileUndoData();
				this.UndoFillSaveFileData(gsfd.UndoData);
			}
			else
			{
				gsfd.UndoData = null;
			}

            if (!this._program._encryption.WriteBinary<GenSaveFileData>(cfn.CloudContainerName, cfn.FileName, gsfd))
            {
                return false;
            }

            return true;
		}

		/// <summary>
		/// Reads a save file and rebuilds its Gen, returning null with fileOk false on any failure.
		/// When undoData is supplied it receives the saved undo list, before the card groups are
		/// validated.
		/// </summary>
		public Gen ReadGenFromSavedGameFile(CombinedFileName cfn, bool checkOnly, GenSaveFileUndoData undoData, bool showErrorIfDoesNotExist, out bool fileOk)
		{
			fileOk = false;

            if (cfn == null || cfn.FileName.IsEmpty())
            {
                Engine.Log.Error("No fileName.");
                return null;
            }
            if (!File.Exists(cfn.CloudContainerName, cfn.FileName, false))
			{
				if (showErrorIfDoesNotExist)
				{
                    Engine.Log.Error("File does not exist [" + cfn + "].");
                }
				return null;
			}

            GenSaveFileData gsfd = this._program._encryption.ReadBinary<GenSaveFileData>(cfn.CloudContainerName, cfn.FileName);

            if (gsfd == null)
			{
                Engine.Log.Error("Could not read data from file: " + cfn);
                return null;
			}
			// The outer version must match exactly. The error log tells apart a missing version
			// (0), an older one and an unexpected one.
			if (gsfd.FileVersion != FILE_VERSION)
			{
				if (gsfd.FileVersion == 0f)
				{
					Engine.Log.Error("No version in file [" + cfn + "]");
				}
				else if (gsfd.FileVersion < FILE_VERSION)
				{
					Engine.Log.Error(string.Concat(new object[]
					{
						"Old version ",
						gsfd.FileVersion,
						" in file [",
						cfn,
						"]"
					}));
				}
				else
				{
					Engine.Log.Error(string.Concat(new object[]
					{
						"Invalid version ", 
						gsfd.FileVersion,
						" in file [", 
						cfn, 
						"]"
					}));
				}
				return null;
			}
			if (gsfd.GenCompact == null)
			{
                Engine.Log.Error("Invalid data in file: " + cfn);
                return null;
            }
			// Only a positive compact version is required here; the exact match is enforced in
			// FillGenFromCompactedCardDetails.
			if (gsfd.GenCompact.FileVersion <= 0f)
			{
                Engine.Log.Error("Invalid compact file version (" + gsfd.GenCompact.FileVersion + ") in file: " + cfn);
                return null;
            }

			if (undoData != null)
			{
				// A saved undo list is copied only when it is present and non-empty. Otherwise the
				// caller's UndoList is set to null, so no earlier undos remain.
				if (gsfd.UndoData != null && gsfd.UndoData.UndoList != null && gsfd.UndoData.UndoList.Length != 0)
				{
					undoData.CopyFrom(gsfd.UndoData);
				}
				else
				{
					undoData.UndoList = null;
				}
			}
			return this.FillGenFromCompactedCardDetails(gsfd.GenCompact, checkOnly, out fileOk);
		}

		/// <summary>
		/// Returns the saved game's shuffle seed. Null is returned when no readable save exists, or
		/// when onlyIfStartedWithSeed is set and the game did not start from a seed.
		/// </summary>
		public uint? ReadGameNumberFromSavedGame(bool onlyIfStartedWithSeed)
		{
            CombinedFileName cfn = this.GetCurrentSavedGameFilename(SaveGameFilenameType.Normal, createIfDoesNotExist: false);

            Gen gen = this.ReadGenFromSavedGameFile(cfn, false, null, false, out bool fileOk);

			if (gen == null)
			{
				return null;
			}
			if (onlyIfStartedWithSeed && !gen.Vars.GameStartedWithSeed)
			{
				return null;
			}

			return gen.Vars.ShuffleSeed;
		}
    }
}

/*
 * Rebuilds a full game state (Gen) from one entry of the undo history, moves that history to and
 * from save-file data, and validates card groups after a rebuild. UndoCreateGenFromUndoDetails
 * starts from a copy of the current state with its cards freed. It sizes every group from the
 * record with UndoSetupGenGroupFromUndoGroup and writes each recorded card into place with
 * UndoCopyUndoCardToGenGroupCard. It then runs UndoCheckGenGroup on every group. The undo list
 * genUndos and the index genCurUndo are the state shared by these methods.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using CardsCore;
using Engine;


namespace Solitaire.Core
{
public partial class GenClass
{
	/// <summary>
	/// Returns null for an index outside genUndos or when any step fails. Groups must be sized
	/// before cards are written into their positions, and the checks run only after every card is
	/// placed.
	/// </summary>
	public GenClass.Gen UndoCreateGenFromUndoDetails(int undoNum)
	{
		if(undoNum < 0 || undoNum >= genUndos.Count)
		{
			Log.Info("Bad undo num: " + undoNum.ToString());
			return null;
		}

		GenClass.GenUndoDetails ud = genUndos[undoNum];

		GenClass.Gen retGen = new GenClass.Gen(_cardsClass);
		// Fields the undo record does not carry, such as the deal, come from the current state.
		// Freeing the cards afterwards makes sure only recorded cards end up in the result.
		GenCopy(retGen, in this.GenCurrent, false, true);
		GenFreeAllCards(retGen);
		
		// Group counts come from the record, so the loops below walk the saved layout rather than
		// the current one.
		retGen.Reserves.SetNumGroups(ud.NumReserves);
		retGen.Foundations.SetNumGroups(ud.NumFoundations);
		retGen.Tableaus.SetNumGroups(ud.NumTableaus);
		retGen.Fans.SetNumGroups(ud.NumFans);

		retGen.Cells.SetNumGroups(ud.NumCells);



		if(!this.UndoSetupGenGroupFromUndoGroup(ud, retGen.Deck, in ud.Deck, GP_DECK))
			return null;
		if(!this.UndoSetupGenGroupFromUndoGroup(ud, retGen.Waste, in ud.Waste, GP_WASTE))
			return null;

		// A group's location code is its kind's base constant plus its index; for example, the
		// third tableau is GP_TABLEAU + 2. Cards name their group with the same code in
		// GroupWhere.
		for(int i = 0; i < retGen.Reserves.NumGroups; ++i)
		{
			if(!this.UndoSetupGenGroupFromUndoGroup(ud, retGen.Reserves[i], in ud.Reserves[i], GP_RESERVE + i))
				return null;
		}
		for(int i = 0; i < retGen.Foundations.NumGroups; ++i)
		{
			if(!this.UndoSetupGenGroupFromUndoGroup(ud, retGen.Foundations[i], in ud.Foundations[i], GP_FOUNDATION + i))
				return null;
		}
		for(int i = 0; i < retGen.Tableaus.NumGroups; ++i)
		{
			if(!this.UndoSetupGenGroupFromUndoGroup(ud, retGen.Tableaus[i], in ud.Tableaus[i], GP_TABLEAU + i))
				return null;
		}
		for(int i = 0; i < retGen.Fans.NumGroups; ++i)
		{
			if(!this.UndoSetupGenGroupFromUndoGroup(ud, retGen.Fans[i], in ud.Fans[i], GP_FAN + i))
				return null;
		}

		for(int i = 0; i < retGen.Cells.NumGroups; ++i)
		{
			if(!this.UndoSetupGenGroupFromUndoGroup(ud, retGen.Cells[i], in ud.Cells[i], GP_CELL + i))
				return null;
		}


		// The branch is chosen by the range GroupWhere falls in, and subtracting the base gives
		// the index. For example, GP_TABLEAU + 2 writes into Tableaus[2]. A code matching no range
		// logs an error and aborts.
		for(int i = 0; i != ud.Cards.Length; ++i)
		{
			GenClass.GenUndoCard c = ud.Cards[i];

			if(c.GroupWhere == GP_DECK)
			{
				if(!this.UndoCopyUndoCardToGenGroupCard(retGen.Deck, in c))
					return null;
			}
			else if(c.GroupWhere == GP_WASTE)
			{
				if(!this.UndoCopyUndoCardToGenGroupCard(retGen.Waste, in c))
					return null;
			}
			else if(c.GroupWhere >= GP_RESERVE && 
					c.GroupWhere < 628)
			{
				if(!this.UndoCopyUndoCardToGenGroupCard(retGen.Reserves[c.GroupWhere - GP_RESERVE], in c))
					return null;
			}
			else if(c.GroupWhere >= GP_FOUNDATION && 
					c.GroupWhere < 22)
			{
				if(!this.UndoCopyUndoCardToGenGroupCard(retGen.Foundations[c.GroupWhere - GP_FOUNDATION], in c))
					return null;
			}
			else if(c.GroupWhere >= GP_TABLEAU && 
					c.GroupWhere < 252)
			{
				if(!this.UndoCopyUndoCardToGenGroupCard(retGen.Tableaus[c.GroupWhere - GP_TABLEAU], in c))
					return null;
			}
			else if(c.GroupWhere >= GP_FAN && 
					c.GroupWhere < 364)
			{
				if(!this.UndoCopyUndoCardToGenGroupCard(retGen.Fans[c.GroupWhere - GP_FAN], in c))
					return null;
			}
			else if(c.GroupWhere >= GP_CELL && 
					c.GroupWhere < 111)
			{
				if(!this.UndoCopyUndoCardToGenGroupCard(retGen.Cells[c.GroupWhere - GP_CELL], in c))
					return null;
			}
			else
			{
				Log.Error("Invalid groupWhere " + c.GroupWhere.ToString());
				return null;
			}
		}




		// These loops run to MaxGroups rather than NumGroups, so group slots beyond the restored
		// count are checked and refreshed too. The deal's cards are checked last, with per-card
		// checks turned off.
		if(!this.UndoCheckGenGroup((CardGroup)retGen.Deck, true))
			return null;
		if(!this.UndoCheckGenGroup((CardGroup)retGen.Waste, true))
			return null;
		for(int i = 0; i < retGen.Reserves.MaxGroups; ++i)
		{
			if(!this.UndoCheckGenGroup(retGen.Reserves[i], true))
				return null;
		}
		for(int i = 0; i < retGen.Foundations.MaxGroups; ++i)
		{
			if(!this.UndoCheckGenGroup(retGen.Foundations[i], true))
				return null;
		}
		for(int i = 0; i < retGen.Tableaus.MaxGroups; ++i)
		{
			if(!this.UndoCheckGenGroup(retGen.Tableaus[i], true))
				return null;
		}
		for(int i = 0; i < retGen.Fans.MaxGroups; ++i)
		{
			if(!this.UndoCheckGenGroup(retGen.Fans[i], true))
				return null;
		}
		for(int i = 0; i < retGen.Cells.MaxGroups; ++i)
		{
			if(!this.UndoCheckGenGroup(retGen.Cells[i], true))
				return null;
		}
		if(!this.UndoCheckGenGroup(retGen.Deal.Cards, false))
			return null;

		
		// CVar1 is the only game variable restored from the record; the others stay as copied from
		// the current state.
		retGen.Vars.CVar1 = ud.CVar1;

		return retGen;
	}

	/// <summary>
	/// The position must already exist, since setup has set NumCards. The one exception is position
	/// 0 in an empty group.
	/// </summary>
	public bool UndoCopyUndoCardToGenGroupCard(CardGroup cg, in GenClass.GenUndoCard uc)
	{
		if(cg == null)
		{
			Log.ErrorBadParameters(null);
			return false;
		}

		if(uc.GroupPos <0 || uc.GroupPos >= cg._vars.NumCards)
		{
			if(!(uc.GroupPos == 0 && cg._vars.NumCards == 0))
			{
				Log.Error("Invalid group _pos [" + uc.GroupPos.ToString() + ", " + cg._vars.NumCards.ToString() + "]");
				return false;
			}
		}

		Card c = cg.GetCard(uc.GroupPos, true);

		c._suit	 = (Cards.Suit)uc.Suit;
		c._rank	 = (Cards.Rank)uc.Rank;
		c._faceUp = uc.FaceUp;
		c._fixedPos = (Vector3)uc.Pos;

		// Called after the raw fields are written, so they work from the restored suit, rank, face
		// and position.
		c.UpdateMatrix();
		c.InitTextureNumber();

		return true;
	}

	void UndoFillSaveFileData(GenClass.GenSaveFileUndoData saveFileUndoData)
	{
		if(saveFileUndoData == null)
		{
			Log.ErrorBadParameters(null);
			return;
		}

		// Each entry is stored as a new GenUndoDetails built from the list entry, alongside the
		// current undo index.
		saveFileUndoData.UndoList = new GenClass.GenUndoDetails[genUndos.Count];
		for(int i = 0; i < genUndos.Count; ++i)
		{
			saveFileUndoData.UndoList[i] = new GenClass.GenUndoDetails(genUndos[i]);
		}

		saveFileUndoData.CurrentUndo = genCurUndo;
	}

	void UndoUpdateFromSaveFileData(GenClass.GenSaveFileUndoData saveFileUndoData)
	{
		if(saveFileUndoData == null)
		{
			Log.ErrorBadParameters(null);
			return;
		}

		if(saveFileUndoData.UndoList == null)
		{
			Log.Error("No undo list.");
			return;
		}
		if(saveFileUndoData.UndoList.Length == 0)
		{
			Log.Error("Empty undo list.");
			return;
		}
		// A list with a single entry leaves genUndos and genCurUndo unchanged; only two or more
		// entries replace them.
		if(saveFileUndoData.UndoList.Length == 1)
		{
			return;
		}

		genUndos = new List<GenClass.GenUndoDetails>();
		foreach(GenClass.GenUndoDetails ud in saveFileUndoData.UndoList)
		{
			genUndos.Add(ud);
		}

		genCurUndo = saveFileUndoData.CurrentUndo;
	}

	public bool UndoCheckGenGroup(CardGroup cg, bool checkCards)
	{
		if(cg == null)
		{
			Log.Error("No group");
			return false;
		}
	
		// NumCards must lie between 0 and GetMaxNumCards() inclusive.
		if(cg._vars.NumCards < 0 || cg._vars.NumCards > cg.GetMaxNumCards())
		{
			Log.Error("Invalid num cards " + cg._vars.NumCards.ToString());
			return false;
		}

		if(checkCards)
		{
			// A card fails if its suit or rank is negative or its fixed Z is at or below -100. Any
			// failure sets the group to zero cards, so a bad group ends up empty rather than
			// partly filled.
			for(int i = 0; i < cg._vars.NumCards; ++i)
			{
				if((int)cg.GetCard(i)._suit < 0 ||
					(int)cg.GetCard(i)._rank < 0 || cg.GetCard(i)._fixedPos.Z <= -100)
				{
					Log.Error("Invalid card " + i.ToString());
					cg._vars.NumCards = 0;
					cg.UpdateVars(true);
					return false;
				}
			}
		}

		// Only groups that pass get their vars updated and their alignment refreshed here.
		cg.UpdateVars(true);
		cg.RefreshAlignmentNow();

		return true;
	}

	/// <summary>
	/// This overload does no count check, only per-card suit and rank checks. One bad card empties
	/// the whole list.
	/// </summary>
	public bool UndoCheckGenGroup(CardFacedBasicGroup cg, bool checkCards)
	{
		if(cg == null)
		{
			Log.Error("No group");
			return false;
		}

		if(checkCards)
		{
			for(int i = 0; i != cg.Length; ++i)
			{
				if(cg[i].Suit < 0 || cg[i].Rank < 0)
				{
					Log.Error("Invalid card " + i.ToString());
					cg.Empty();
					return false;
				}
			}
		}

		return true;
	}

	public bool UndoSetupGenGroupFromUndoGroup(GenClass.GenUndoDetails ud, CardGroup cg, in GenClass.GenUndoCardGroup u, int groupWhere)
	{
		if(cg == null)
		{
			Log.ErrorBadParameters(null);
			return false;
		}

		// Count, capacity and position come straight from the record. A positive capacity goes to
		// SetMaxCards, and zero or less frees all cards.
		cg._vars.MaxCards = u.MaxCards;
		cg._vars.NumCards = u.NumCards;
		cg._vars.Pos = (Vector3)u.Pos;
		
		
		if(u.MaxCards > 0)
			cg.SetMaxCards(u.MaxCards);
		else
			cg.FreeAllCards();

		return  true;
	}

	/// <summary>
	/// Always returns false.
	/// </summary>
	public bool UndoHasThereBeenStructureChanges()
	{
		return false;
	}
}
}

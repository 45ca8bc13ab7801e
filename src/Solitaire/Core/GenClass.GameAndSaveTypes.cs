/*
 * Checks that the live game state holds the right cards and turns group codes and place values
 * into readable text for logs. It also tears down game state on exit and declares the data types
 * for game definitions, ongoing-game lists, undo history, deals, selection rules and picked-up
 * selections. CardsDoIntegrityCheck reads GenCurrent, the shared live state, and counts cards
 * across every group set, logging and returning false at the first stage that fails. Many nested
 * types are protobuf contracts whose ProtoMember numbers fix the stored field layout. Their copy
 * constructors and CopyFrom methods allocate new arrays, so a copy does not share array fields
 * with its source.
 */
using System.Collections.Generic;
using System.Reflection;
using CardsCore;
using ProtoBuf;
using Engine;
using Log = Engine.Log;

namespace Solitaire.Core
{
	public partial class GenClass
	{
		/// <summary>
		/// Three slots, each starting at -1.
		/// </summary>
		private static int[] clockCurFan = new int[] { -1, -1, -1 };

		/// <summary>
		/// str is only a tag added to each log message to show which caller ran the check. The
		/// check fails when init has not run, when CheckOk fails, when TotalCards is not a
		/// supported deck size, when the card total is wrong, or when any card's count is wrong.
		/// </summary>
		public bool CardsDoIntegrityCheck(string str)
		{
			if (!GenCurrent.InitOk)
			{
				Log.Error("No init.");

				return false;
			}

			if (!CheckOk())
			{
				Log.Error($"[{str}] Not Ok");

				return false;
			}

			int numDecks;

			// Only one, two or three full 52-card decks are accepted; any other TotalCards fails
			// at once.
			switch (GenCurrent.Vars.TotalCards)
			{
				case 52:
					numDecks = 1;
					break;

				case 104:
					numDecks = 2;
					break;

				case 156:
					numDecks = 3;
					break;

				default:
					Log.Error($"[{str}] Total Cards: {GenCurrent.Vars.TotalCards}");

					return false;
			}

			// The selection's group is counted because cards that are picked up are still in play;
			// leaving it out would make the total fall short during a drag.
			int totalPresent = GenCurrent.Deck._vars.NumCards + GenCurrent.Waste._vars.NumCards + GenCurrent.Selection.CardGroup._vars.NumCards;

			for (int i = 0; i < GenCurrent.Cells.NumGroups; i++)
			{
				totalPresent += GenCurrent.Cells[i]._vars.NumCards;
			}

			for (int i = 0; i < GenCurrent.Fans.NumGroups; i++)
			{
				totalPresent += GenCurrent.Fans[i]._vars.NumCards;
			}

			for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
			{
				totalPresent += GenCurrent.Tableaus[i]._vars.NumCards;
			}

			for (int i = 0; i < GenCurrent.Foundations.NumGroups; i++)
			{
				totalPresent += GenCurrent.Foundations[i]._vars.NumCards;
			}

			for (int i = 0; i < GenCurrent.Reserves.NumGroups; i++)
			{
				totalPresent += GenCurrent.Reserves[i]._vars.NumCards;
			}

			int expectedCards = GenCurrent.Vars.TotalCards;

			// Memory games lay out fewer cards than a full deck, so they get their own expected
			// total.
			if (CurrentGame == GG_MEMORY)
			{
				expectedCards = 26;
			}

			if (CurrentGame == GG_MEMORY_2)
			{
				expectedCards = 52;
			}

			// The total passes if it equals either TotalCards or the game-specific figure. For
			// example, in GG_MEMORY with TotalCards 52, both 26 and 52 cards present pass, but 40
			// fails.
			if (totalPresent != GenCurrent.Vars.TotalCards && totalPresent != expectedCards)
			{
				Log.Error($"[{str}] Total Cards Present {totalPresent} != {expectedCards}.");

				return false;
			}

			// When the deal holds any cards, the per-card count below is skipped, and the total
			// alone decides the result.
			if (GenCurrent.Deal.Cards.Length != 0)
			{
				return true;
			}

			// One byte-sized counter per suit-and-rank pair, covering a single 52-card deck
			// layout.
			byte[] counts = new byte[52];

			void CountCards(CardGroup group)
			{
				for (int c = 0; c < group._vars.NumCards; c++)
				{
					Card card = group.GetCard(c);

					// The slot index is suit * 13 + rank - 1, so ranks run 1 to 13. For example,
					// suit 2 with rank 1 gives slot 26. The index stays within 0..51 only for
					// suits 0 to 3.
					counts[card.GetSuitAsInt() * 13 + card.GetRankAsInt() - 1]++;
				}
			}

			CountCards(GenCurrent.Deck);
			CountCards(GenCurrent.Waste);
			CountCards(GenCurrent.Selection.CardGroup);

			for (int i = 0; i < GenCurrent.Cells.NumGroups; i++)
			{
				CountCards(GenCurrent.Cells[i]);
			}

			for (int i = 0; i < GenCurrent.Fans.NumGroups; i++)
			{
				CountCards(GenCurrent.Fans[i]);
			}

			for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
			{
				CountCards(GenCurrent.Tableaus[i]);
			}

			for (int i = 0; i < GenCurrent.Foundations.NumGroups; i++)
			{
				CountCards(GenCurrent.Foundations[i]);
			}

			for (int i = 0; i < GenCurrent.Reserves.NumGroups; i++)
			{
				CountCards(GenCurrent.Reserves[i]);
			}

			// Memory games may leave some cards out entirely, and Spider variants skip the
			// per-card rule altogether.
			bool isMemory = CurrentGame == GG_MEMORY || CurrentGame == GG_MEMORY_2;

			bool isSpider = CurrentGame == GG_SPIDER_3_SUITS || CurrentGame == GG_SPIDER_2_SUITS || CurrentGame == GG_SPIDER_1_SUIT ||
							CurrentGame == GG_SPIDERETTE_3_SUITS || CurrentGame == GG_SPIDERETTE_2_SUITS || CurrentGame == GG_SPIDERETTE_1_SUIT;

			bool failed = false;

			// Each slot must hold exactly numDecks copies. Every failing slot is logged before
			// returning, not just the first one.
			for (int i = 0; i < 52; i++)
			{
				if (counts[i] == numDecks)
				{
					continue;
				}

				if (isMemory && counts[i] == 0)
				{
					continue;
				}

				if (isSpider)
				{
					continue;
				}

				Log.Error($"[{str}] Card {i}: {counts[i]}");

				failed = true;
			}

			return !failed;
		}

		/// <summary>
		/// Each GP_ constant is a base code. A value equal to the base names the whole set, and a
		/// value from base+1 up to base+NumGroups-1 names one group by its offset. For example,
		/// GP_TABLEAU+3 with at least four tableaus gives "Tableau 3". Checks run in the order
		/// written and the first match wins. Deck and Waste have no numbered form.
		/// </summary>
		public string GetGroupTypeString(int groupType, int groupNum = -1)
		{
			string typeString = null;

			if (groupType == GP_FOUNDATION)
			{
				typeString = "Foundation";
			}
			else if (groupType > GP_FOUNDATION && groupType < GP_FOUNDATION + GenCurrent.Foundations.NumGroups)
			{
				typeString = $"Foundation {groupType - GP_FOUNDATION}";
			}
			else if (groupType == GP_CELL)
			{
				typeString = "Cell";
			}
			else if (groupType > GP_CELL && groupType < GP_CELL + GenCurrent.Cells.NumGroups)
			{
				typeString = $"Cell {groupType - GP_CELL}";
			}
			else if (groupType == GP_TABLEAU)
			{
				typeString = "Tableau";
			}
			else if (groupType > GP_TABLEAU && groupType < GP_TABLEAU + GenCurrent.Tableaus.NumGroups)
			{
				typeString = $"Tableau {groupType - GP_TABLEAU}";
			}
			else if (groupType == GP_FAN)
			{
				typeString = "Fan";
			}
			else if (groupType > GP_FAN && groupType < GP_FAN + GenCurrent.Fans.NumGroups)
			{
				typeString = $"Fan {groupType - GP_FAN}";
			}
			else if (groupType == GP_DECK)
			{
				typeString = "Deck";
			}
			else if (groupType == GP_WASTE)
			{
				typeString = "Waste";
			}
			else if (groupType == GP_RESERVE)
			{
				typeString = "Reserve";
			}
			else if (groupType > GP_RESERVE && groupType < GP_RESERVE + GenCurrent.Reserves.NumGroups)
			{
				typeString = $"Reserve {groupType - GP_RESERVE}";
			}

			// Any code that matched no branch is shown with its raw value.
			if (StringExtensions.IsEmpty(typeString))
			{
				typeString = $"Unknown ({groupType})";
			}

			// A non-negative groupNum is added after a colon, e.g. "Cell 1:2". The default of -1
			// adds nothing.
			if (groupNum >= 0)
			{
				typeString += $":{groupNum}";
			}

			return typeString;
		}

		/// <summary>
		/// Same text scheme as GetGroupTypeString, but driven by the GenPlace enum. A null place
		/// gives "Unset", and any value not listed gives "Unknown (value)".
		/// </summary>
		public string GetGroupPlaceString(GenPlace? groupPlace, int groupNum = -1)
		{
			string placeString;

			if (!groupPlace.HasValue)
			{
				placeString = "Unset";
			}
			else
			{
				switch (groupPlace.Value)
				{
					case GenPlace.Foundation:
						placeString = "Foundation";
						break;

					case GenPlace.Cell:
						placeString = "Cell";
						break;

					case GenPlace.Tableau:
						placeString = "Tableau";
						break;

					case GenPlace.Fan:
						placeString = "Fan";
						break;

					case GenPlace.Deck:
						placeString = "Deck";
						break;

					case GenPlace.Waste:
						placeString = "Waste";
						break;

					case GenPlace.Reserve:
						placeString = "Reserve";
						break;

					default:
						placeString = $"Unknown ({groupPlace})";
						break;
				}
			}

			if (groupNum >= 0)
			{
				placeString += $":{groupNum}";
			}

			return placeString;
		}

		/// <summary>
		/// Frees the current, saved and temporary game states and empties the quick-move selection
		/// group. It then sets CurrentGame to -1 so no game counts as current, before save and
		/// games-list teardown.
		/// </summary>
		public void Exit()
		{
			GenFreeGenInternals(GenCurrent);
			GenFreeGenInternals(GenSave);
			GenFreeGenInternals(GenTemp);

			QuickMoveSel.CardGroup.Exit(true);

			CurrentGame = -1;

			SaveExit();

			GenGamesListExit();
		}

		#region Ongoing Games
		/// <summary>
		/// One row of byte values; a YukonLayout is an array of these rows.
		/// </summary>
		class YukonLayoutRow
		{
			internal byte[] Values;
		}

		class YukonLayout
		{
			internal YukonLayoutRow[] Rows;
		}

		/// <summary>
		/// A versioned list of games, each paired with the seed it was dealt from.
		/// </summary>
		[Obfuscation]
		public class OngoingGames
		{
			public float Version;

			public List<OngoingGame> Games;
		}

		[Obfuscation]
		public class OngoingGame
		{
			public GameCode GameCode;

			public uint GameSeed;
		}
		#endregion

		/// <summary>
		/// Tokens starts as an empty array, so readers can take its Length without a null check.
		/// </summary>
		public class GenGameRule2
		{
			public string Title;

			public int TitleNum;

			public string Place;

			public string[] Tokens;

			public GenGameRule2(string title, int titleNum, string place)
			{
				Title = title;
				TitleNum = titleNum;
				Place = place;
				Tokens = new string[0];
			}
		}

		public class GenGameString2
		{
			public string Name;

			public string Object;

			/// <summary>
			/// Starts as an empty list so rules can be added straight away.
			/// </summary>
			public List<GenGameRule2> Rules = new List<GenGameRule2>();
		}

		public class GenGame
		{
			/// <summary>
			/// Four autoplay flags, filled from a0..a3 by the full constructor.
			/// </summary>
			public bool[] AutoplayLevels = new bool[4];

			public string Filename;

			public GameCode GameCode;

			public GEN_CB_PROC InitFunc;

			public short Skill;

			public short Difficulty;

			public short Time;

			public short NumDecks;

			/// <summary>
			/// Sixteen slots, filled from g0..g15 by the full constructor.
			/// </summary>
			public short[] Glos = new short[16];

			public bool CanClick;

			public bool Uses4Cols;

			public GenGame()
			{
			}

			/// <summary>
			/// The sbyte flags count as true only when greater than zero, so both 0 and negative
			/// values give false. g0..g9 go to fixed slots 0..9, while g10..g15 are written through
			/// the GLOS_ constants, so their slots follow those constants' values.
			/// </summary>
			public GenGame(string filename, GameCode gameCode, GEN_CB_PROC initFunc,
						   short skill, short difficulty, short time, short numDecks,
						   sbyte a0, sbyte a1, sbyte a2, sbyte a3, sbyte canClick, sbyte uses4Cols,
						   short g0 = 0, short g1 = 0, short g2 = 0, short g3 = 0, short g4 = 0, short g5 = 0, short g6 = 0, short g7 = 0, short g8 = 0, short g9 = 0, 
						   short g10 = 0, short g11 = 0, short g12 = 0, short g13 = 0, short g14 = 0, short g15 = 0)
			{
				Filename = filename;
				GameCode = gameCode;
				InitFunc = initFunc;

				Skill = skill;
				Difficulty = difficulty;
				Time = time;
				NumDecks = numDecks;

				AutoplayLevels[0] = (a0 > 0);
				AutoplayLevels[1] = (a1 > 0);
				AutoplayLevels[2] = (a2 > 0);
				AutoplayLevels[3] = (a3 > 0);

				CanClick = (canClick > 0);

				Uses4Cols = (uses4Cols > 0);

				Glos[0] = g0;
				Glos[1] = g1;
				Glos[2] = g2;
				Glos[3] = g3;
				Glos[4] = g4;
				Glos[5] = g5;
				Glos[6] = g6;
				Glos[7] = g7;
				Glos[8] = g8;
				Glos[9] = g9;
				Glos[GLOS_UP_ALTERNATE_COLOUR] = g10;
				Glos[GLOS_DOWN_ALTERNATE_COLOUR] = g11;
				Glos[GLOS_DOWN_IN_SUIT] = g12;
				Glos[GLOS_DOWN_SAME_COLOUR] = g13;
				Glos[GLOS_DOWN_DIFFERENT_SUIT] = g14;
				Glos[GLOS_UP_ANY_SUIT] = g15;
			}

			/// <summary>
			/// After the general member copy, both arrays are rebuilt element by element so this
			/// object does not share them with gg. A null source array is replaced by a
			/// default-sized one (4 autoplay flags, 16 Glos slots).
			/// </summary>
			internal void CopyFrom(in GenGame gg)
			{
				Engine.Utilities.DuckCopyShallowSlow(this, gg);

				if (gg.AutoplayLevels != null)
				{
					AutoplayLevels = new bool[gg.AutoplayLevels.Length];

					for (int i = 0; i < gg.AutoplayLevels.Length; i++)
					{
						AutoplayLevels[i] = gg.AutoplayLevels[i];
					}
				}
				else
				{
					AutoplayLevels = new bool[4];
				}

				if (gg.Glos != null)
				{
					Glos = new short[gg.Glos.Length];

					for (int i = 0; i < gg.Glos.Length; i++)
					{
						Glos[i] = gg.Glos[i];
					}
				}
				else
				{
					Glos = new short[16];
				}
			}
		}

		/// <summary>
		/// The constructor checks its inputs and downgrades bad ones to "unset" values with a log
		/// message instead of throwing. Each check relies on the ones before it having cleared bad
		/// state.
		/// </summary>
		private class ClosestPlaceInfo
		{
			// Inputs
			public short GroupType;

			public CardGroupFixedCollection Coll;

			public CardGroup Group;

			public short GroupNum;

			public short CardNum;

			public Card Card;

			public ClosestPlaceInfo(short groupType, CardGroupFixedCollection coll, CardGroup group, short groupNum, short cardNum)
			{
				GroupType = groupType;

				Coll = coll;

				Group = group;

				GroupNum = groupNum;

				CardNum = cardNum;

				// Validate
				if (Coll != null)
				{
					// An out-of-range group number clears the collection and group, so the index
					// lookup below never runs with a bad index.
					if (GroupNum < 0 || GroupNum >= Coll.NumGroups)
					{
						Log.Error($"Bad group num {GroupNum}.");

						Coll = null;
						Group = null;
						GroupNum = -1;
					}
				}

				// The group passed in must be the collection's entry at GroupNum; a mismatch is
				// treated like a bad number.
				if (Coll != null && Group != Coll[GroupNum])
				{
					Log.Error("Bad group.");

					Coll = null;
					Group = null;
					GroupNum = -1;
				}

				if (Group == null && CardNum >= 0)
				{
					Log.Error($"No group.");

					CardNum = -1;
				}

				// A card number past the end is dropped. For example, with 5 cards in the group,
				// CardNum 5 becomes -1 and Card stays null.
				if (Group != null && CardNum >= 0 && CardNum >= Group.GetNumCards())
				{
					Log.Error($"Bad card num {CardNum}.");

					CardNum = -1;
				}

				// Card is set only when a valid group and card number remain after all the checks
				// above.
				if (CardNum >= 0)
				{
					Card = Group.GetCard(CardNum);
				}
			}

			/// <summary>
			/// The card part is added only when a card was resolved.
			/// </summary>
			public override string ToString()
			{
				if (Card != null)
				{
					return $"{GroupType}:{GroupNum}:{CardNum} {Group}:{Card}";
				}

				return $"{GroupType}:{GroupNum}:{CardNum} {Group}";
			}
		}

		public class QMC_FastVars
		{
			public CardGroup ToGroup;

			public short ToWhere;

			public short ToGroupNum;
		}

		public class QMC_SlowVars
		{
			public CardGroup AtCg;

			public short AtGroup;

			public short AtNum;
		}

		public class CombinedFileName
		{
			public string CloudContainerName;

			public string FileName;

			/// <summary>
			/// A non-empty container name is shown in brackets before the file name, e.g.
			/// "[box]save.dat"; otherwise only the file name is returned.
			/// </summary>
			public override string ToString()
			{
				if (StringExtensions.HasContent(CloudContainerName))
				{
					return $"[{CloudContainerName}]{FileName}";
				}

				return FileName;
			}
		}

		#region Save/restore game functions

		/// <summary>
		/// The root record of a saved game: a format version, the compact game state and the undo
		/// history. The ProtoMember numbers define the stored layout, so changing them stops
		/// existing saves from reading correctly.
		/// </summary>
		[Obfuscation]
		[ProtoContract]
		private class GenSaveFileData
		{
			[ProtoMember(1)]
			public float FileVersion;
			[ProtoMember(2)]
			public GenCompact GenCompact;
			[ProtoMember(3)]
			public GenSaveFileUndoData UndoData;
		}

		/// <summary>
		/// The size, card count and position of one card group inside an undo step.
		/// </summary>
		[Obfuscation(ApplyToMembers = false)]
		[ProtoContract]
		public struct GenUndoCardGroup
		{
			[Obfuscation]
			[ProtoMember(1)]
			public short MaxCards;
			[Obfuscation]
			[ProtoMember(2)]
			public short NumCards;
			[Obfuscation]
			[ProtoMember(3)]
			public Engine.SerializableVector3 Pos;

			public GenUndoCardGroup(GenUndoCardGroup src)
			{
				MaxCards = src.MaxCards;
				NumCards = src.NumCards;
				Pos = src.Pos;
			}
		}

		/// <summary>
		/// One card inside an undo step: its suit, rank, face state and position, plus which group
		/// it sits in and where within that group.
		/// </summary>
		[Obfuscation(ApplyToMembers = false)]
		[ProtoContract]
		public struct GenUndoCard
		{
			[Obfuscation]
			[ProtoMember(1)]
			public sbyte Suit;

			[Obfuscation]
			[ProtoMember(2)]
			public sbyte Rank;

			[Obfuscation]
			[ProtoMember(3)]
			public bool FaceUp;

			[Obfuscation]
			[ProtoMember(4)]
			public Engine.SerializableVector3 Pos;

			[Obfuscation]
			[ProtoMember(5)]
			public short GroupWhere;

			[Obfuscation]
			[ProtoMember(6)]
			public short GroupPos;

			public GenUndoCard(GenUndoCard src)
			{
				Suit = src.Suit;
				Rank = src.Rank;
				FaceUp = src.FaceUp;
				Pos = src.Pos;
				GroupWhere = src.GroupWhere;
				GroupPos = src.GroupPos;
			}
		}

		/// <summary>
		/// A snapshot of one undo step: group counts, per-group data, per-card data and a few
		/// flags. The array fields default to empty arrays rather than null.
		/// </summary>
		[Obfuscation(ApplyToMembers = false)]
		[ProtoContract]
		public class GenUndoDetails
		{
			[Obfuscation]
			[ProtoMember(1)]
			public short NumFoundations;

			[Obfuscation]
			[ProtoMember(2)]
			public short NumTableaus;

			[Obfuscation]
			[ProtoMember(3)]
			public short NumFans;

			[Obfuscation]
			[ProtoMember(4)]
			public short NumReserves;

			[Obfuscation]
			[ProtoMember(5)]
			public short NumCells;

			[Obfuscation]
			[ProtoMember(6)]
			public GenUndoCardGroup Deck;

			[Obfuscation]
			[ProtoMember(7)]
			public GenUndoCardGroup Waste;

			[Obfuscation]
			[ProtoMember(8)]
			public GenUndoCardGroup[] Reserves = new GenUndoCardGroup[0];

			[Obfuscation]
			[ProtoMember(9)]
			public GenUndoCardGroup[] Foundations = new GenUndoCardGroup[0];

			[Obfuscation]
			[ProtoMember(10)]
			public GenUndoCardGroup[] Tableaus = new GenUndoCardGroup[0];

			[Obfuscation]
			[ProtoMember(11)]
			public GenUndoCardGroup[] Fans = new GenUndoCardGroup[0];

			[Obfuscation]
			[ProtoMember(12)]
			public GenUndoCardGroup[] Cells = new GenUndoCardGroup[0];

			[Obfuscation]
			[ProtoMember(13)]
			public int NumPlays;

			[Obfuscation]
			[ProtoMember(14)]
			public bool ThisUndoHasNewFaceUp;

			[Obfuscation]
			[ProtoMember(15)]
			public GenUndoCard[] Cards = new GenUndoCard[0];

			[Obfuscation]
			[ProtoMember(16)]
			public sbyte CVar1;
			public GenUndoDetails()
			{

			} // for protobuf
			/// <summary>
			/// Every array is rebuilt element by element through the element copy constructors.
			/// When a source array is null, the field keeps its empty default instead of becoming
			/// null.
			/// </summary>
			public GenUndoDetails(GenUndoDetails src)
			{
				NumFoundations = src.NumFoundations;
				NumTableaus = src.NumTableaus;
				NumFans = src.NumFans;
				NumReserves = src.NumReserves;
				NumCells = src.NumCells;
				Deck = new GenUndoCardGroup(src.Deck);
				Waste = new GenUndoCardGroup(src.Waste);

				if (src.Reserves != null)
				{
					Reserves = new GenUndoCardGroup[src.Reserves.Length];

					for (int i = 0; i < Reserves.Length; i++)
					{
						Reserves[i] = new GenUndoCardGroup(src.Reserves[i]);
					}
				}

				if (src.Foundations != null)
				{
					Foundations = new GenUndoCardGroup[src.Foundations.Length];

					for (int i = 0; i < Foundations.Length; i++)
					{
						Foundations[i] = new GenUndoCardGroup(src.Foundations[i]);
					}
				}

				if (src.Tableaus != null)
				{
					Tableaus = new GenUndoCardGroup[src.Tableaus.Length];

					for (int i = 0; i < Tableaus.Length; i++)
					{
						Tableaus[i] = new GenUndoCardGroup(src.Tableaus[i]);
					}
				}

				if (src.Fans != null)
				{
					Fans = new GenUndoCardGroup[src.Fans.Length];

					for (int i = 0; i < Fans.Length; i++)
					{
						Fans[i] = new GenUndoCardGroup(src.Fans[i]);
					}
				}

				if (src.Cells != null)
				{
					Cells = new GenUndoCardGroup[src.Cells.Length];

					for (int i = 0; i < Cells.Length; i++)
					{
						Cells[i] = new GenUndoCardGroup(src.Cells[i]);
					}
				}

				NumPlays = src.NumPlays;
				ThisUndoHasNewFaceUp = src.ThisUndoHasNewFaceUp;

				if (src.Cards != null)
				{
					Cards = new GenUndoCard[src.Cards.Length];

					for (int i = 0; i < Cards.Length; i++)
					{
						Cards[i] = new GenUndoCard(src.Cards[i]);
					}
				}

				CVar1 = src.CVar1;
			}
		}

		[Obfuscation(ApplyToMembers = false)]
		[ProtoContract]
		public class GenSaveFileUndoData
		{
			[Obfuscation]
			[ProtoMember(1)]
			public GenUndoDetails[] UndoList;

			[Obfuscation]
			[ProtoMember(2)]
			public int CurrentUndo;

			/// <summary>
			/// Each undo step is deep-copied through the GenUndoDetails copy constructor. Unlike
			/// those inner arrays, a null source list makes UndoList null.
			/// </summary>
			public void CopyFrom(GenSaveFileUndoData src)
			{
				if (src.UndoList != null)
				{
					UndoList = new GenUndoDetails[src.UndoList.Length];

					for (int i = 0; i < UndoList.Length; i++)
					{
						UndoList[i] = new GenUndoDetails(src.UndoList[i]);
					}
				}
				else
				{
					UndoList = null;
				}

				CurrentUndo = src.CurrentUndo;
			}
		}
		#endregion

		#region Game Specific - Deal
		/// <summary>
		/// Place is sized to 156 entries, matching three 52-card decks, the largest total
		/// CardsDoIntegrityCheck accepts.
		/// </summary>
		[Obfuscation(ApplyToMembers = false)]
		[ProtoContract]
		public class Deal
		{
			[Obfuscation]
			[ProtoMember(1)]
			public int[] Place;

			[Obfuscation]
			[ProtoMember(2)]
			public CardFacedBasicGroup Cards;

			[Obfuscation]
			[ProtoMember(3)]
			public DealType Type;

			[Obfuscation]
			[ProtoMember(4)]
			public bool FirstCardToFoundation;

			[Obfuscation]
			[ProtoMember(5)]
			public float Speed;

			/// <summary>
			/// Both constructors start with an empty card group and a zeroed 156-entry Place array.
			/// </summary>
			public Deal(Cards cards)
			{
				Cards = new CardFacedBasicGroup(0);
				Place = new int[156];
			}

			public Deal()
			{
				Cards = new CardFacedBasicGroup(0);
				Place = new int[156];
			}

			/// <summary>
			/// A null source, or one with an empty Place or no Cards, is logged and the constructor
			/// returns before any field is set.
			/// </summary>
			public Deal(Deal d)
			{
				if (d == null)
				{
					Log.ErrorBadParameters(null);

					return;
				}

				if (d.Place.Length == 0 || d.Cards == null)
				{
					Log.ErrorNotSetup(null);

					return;
				}

				Place = new int[d.Place.Length];

				for (int i = 0; i < d.Place.Length; i++)
				{
					Place[i] = d.Place[i];
				}

				Cards = new CardFacedBasicGroup(d.Cards);

				Type = d.Type;
				FirstCardToFoundation = d.FirstCardToFoundation;
				Speed = d.Speed;
			}

			/// <summary>
			/// Uses the same source checks as the copy constructor. Place is reallocated only when
			/// the lengths differ, and the cards are copied into the existing Cards group rather
			/// than a new one.
			/// </summary>
			public void CopyFromOtherDeal(Deal d)
			{
				if (d == null)
				{
					Log.ErrorBadParameters(null);

					return;
				}

				if (d.Place.Length == 0 || d.Cards == null)
				{
					Log.ErrorNotSetup(null);

					return;
				}

				if (d.Place.Length != Place.Length)
				{
					Place = new int[d.Place.Length];
				}

				for (int i = 0; i < d.Place.Length; i++)
				{
					Place[i] = d.Place[i];
				}

				Cards.CopyFromOtherGroup(d.Cards);

				Type = d.Type;
				FirstCardToFoundation = d.FirstCardToFoundation;
				Speed = d.Speed;
			}

			/// <summary>
			/// Empties the cards and resets Place to a fresh zeroed 156-entry array.
			/// </summary>
			public void Exit()
			{
				Cards.Empty();
				Place = new int[156];
			}
		}
		#endregion

		#region Deck and Waste

		/// <summary>
		/// Deck and Waste only pass their constructor arguments through to CardGroup, with null for
		/// the last argument.
		/// </summary>
		public class Deck : CardsCore.CardGroup
		{
			public Deck() : base(null, null)
			{
			}

			public Deck(Cards cards) : base(cards, null)
			{
			}

			public Deck(Cards cards, CardGroup.Compact compact) : base(cards, compact, null)
			{
			}
		}

		public class Waste : CardsCore.CardGroup
		{
			public Waste() : base(null, null)
			{
			}

			public Waste(Cards cards) : base(cards, null)
			{
			}

			public Waste(Cards cards, CardGroup.Compact compact) : base(cards, compact, null)
			{
			}
		}
		#endregion

		#region Game Specific - Select Rule Struct
		/// <summary>
		/// One short rule code for each kind of place.
		/// </summary>
		[Obfuscation]
		[ProtoContract]
		public struct SelectionRule
		{
			[ProtoMember(1)]
			public short CellRule;

			[ProtoMember(2)]
			public short FoundationRule;

			[ProtoMember(3)]
			public short TableauRule;

			[ProtoMember(4)]
			public short TableauSpaceRule;

			[ProtoMember(5)]
			public short FanRule;

			[ProtoMember(6)]
			public short FanSpaceRule;

			[ProtoMember(7)]
			public short DeckRule;

			[ProtoMember(8)]
			public short WasteRule;

			[ProtoMember(9)]
			public short WasteSpaceRule;

			[ProtoMember(10)]
			public short ReserveRule;

			/// <summary>
			/// True only when all ten rule codes match; the first difference returns false.
			/// </summary>
			public bool Is(in SelectionRule sr)
			{
				if (CellRule != sr.CellRule)
				{
					return false;
				}

				if (FoundationRule != sr.FoundationRule)
				{
					return false;
				}

				if (TableauRule != sr.TableauRule)
				{
					return false;
				}

				if (TableauSpaceRule != sr.TableauSpaceRule)
				{
					return false;
				}

				if (FanRule != sr.FanRule)
				{
					return false;
				}

				if (FanSpaceRule != sr.FanSpaceRule)
				{
					return false;
				}

				if (DeckRule != sr.DeckRule)
				{
					return false;
				}

				if (WasteRule != sr.WasteRule)
				{
					return false;
				}

				if (WasteSpaceRule != sr.WasteSpaceRule)
				{
					return false;
				}

				if (ReserveRule != sr.ReserveRule)
				{
					return false;
				}

				return true;
			}
		}
		#endregion

		#region Selection
		[Obfuscation(ApplyToMembers = false)]
		[ProtoContract]
		public partial class SelectionPickedUpDetails
		{
			// For ProtoBuf
			public SelectionPickedUpDetails()
			{

			}

			/// <summary>
			/// A null source is logged and leaves every field at its default. On a new object
			/// TinyCards starts null, so the array is always allocated when the source has one, and
			/// each entry is copied through the Card.Tiny constructor. A null source array leaves
			/// TinyCards null.
			/// </summary>
			public SelectionPickedUpDetails(SelectionPickedUpDetails source)
			{
				if (source == null)
				{
					Log.ErrorBadParameters(null);

					return;
				}

				FromPlace = source.FromPlace;
				FromGroupSet = source.FromGroupSet;
				FromGroupNum = source.FromGroupNum;
				StartIndex = source.StartIndex;
				EndIndex = source.EndIndex;
				NumCards = source.NumCards;

				if (source.TinyCards != null)
				{
					if (TinyCards == null || TinyCards.Length != source.TinyCards.Length)
					{
						TinyCards = new Card.Tiny[source.TinyCards.Length];
					}

					for (int i = 0; i < source.TinyCards.Length; i++)
					{
						TinyCards[i] = new Card.Tiny(source.TinyCards[i]);
					}
				}
			}

			[Obfuscation]
			[ProtoMember(1)]
			public short FromPlace;

			[Obfuscation]
			[ProtoMember(2)]
			public short FromGroupSet;

			[Obfuscation]
			[ProtoMember(3)]
			public short FromGroupNum;

			/// <summary>
			/// StartIndex, EndIndex and NumCards describe the picked-up range within the source
			/// group.
			/// </summary>
			[Obfuscation]
			[ProtoMember(4)]
			public short StartIndex;

			[Obfuscation]
			[ProtoMember(5)]
			public short EndIndex;

			[Obfuscation]
			[ProtoMember(6)]
			public short NumCards;

			[Obfuscation]
			[ProtoMember(7)]
			public Card.Tiny[] TinyCards;
		}
		#endregion
	}
}

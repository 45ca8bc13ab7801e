#nullable enable annotations
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using ProtoBuf;
using CardsCore;
using Engine;

namespace Solitaire.Core
{
    public partial class GenClass
    {
        public partial class SelectionPickedUpDetails
        {
            /// <summary>
            /// Copies every field of source into this instance, giving it its own Card.Tiny objects
            /// so later edits to either side don't show in the other. Returns false and changes
            /// nothing when source is null.
            /// </summary>
            public bool CopyFrom(SelectionPickedUpDetails source)
            {
                if (source == null)
                {
                    Log.ErrorBadParameters();
                    return false;
                }

                FromPlace = source.FromPlace;
                FromGroupSet = source.FromGroupSet;
                FromGroupNum = source.FromGroupNum;
                StartIndex = source.StartIndex;
                EndIndex = source.EndIndex;
                NumCards = source.NumCards;

                // A null card array in the source is kept as null here, not as an empty array, so
                // both sides agree on whether any cards were picked up.
                if (source.TinyCards != null)
                {
                    // The existing array is reused only when its length matches exactly; any other
                    // length gets a new array, so no stale cards from a larger pick-up are left
                    // over.
                    if (TinyCards == null || TinyCards.Length != source.TinyCards.Length)
                        TinyCards = new Card.Tiny[source.TinyCards.Length];

                    for (var i = 0; i < source.TinyCards.Length; i++)
                    {
                        // Each entry is rebuilt through the Card.Tiny copy constructor rather than
                        // assigned, so the two selections never share the same entry.
                        TinyCards[i] = new Card.Tiny(source.TinyCards[i]);
                    }
                }
                else
                    TinyCards = null;

                return true;
            }
        }

        // Selection structure
        public class Selection
        {
            public CardGroup CardGroup;
            public short FromWhere;
            public SelectionPickedUpDetails PickedUp;

            /// <summary>
            /// Builds the saveable form of this selection. The card group is compacted with the
            /// flag set to true, and the picked-up details are copied so the saved state doesn't
            /// change when this selection does.
            /// </summary>
            public SelectionCompact FillCompactSelection()
            {
                return new SelectionCompact
                {
                    CardGroupCompact = CardGroup.FillCompactCardGroup(true),
                    FromWhere = FromWhere,
                    PickedUp = new SelectionPickedUpDetails(PickedUp)
                };
            }

            /// <summary>
            /// A new selection starts with an empty card group and empty picked-up details;
            /// FromWhere keeps its default of zero.
            /// </summary>
            public Selection(Cards cards)
            {
                CardGroup = new CardGroup(cards);
                PickedUp = new SelectionPickedUpDetails();
            }

            /// <summary>
            /// Rebuilds a selection from saved data. sc and its CardGroupCompact must not be null,
            /// and the picked-up details are copied, not shared with sc.
            /// </summary>
            public Selection(Cards cards, SelectionCompact sc)
            {
                CardGroup = new CardGroup(cards, sc.CardGroupCompact);
                FromWhere = sc.FromWhere;
                PickedUp = new SelectionPickedUpDetails(sc.PickedUp);
            }

            public bool HasCards()
            {
                return CardGroup.HasCards();
            }

            public bool IsEmpty()
            {
                return CardGroup.IsEmpty();
            }

            /// <summary>
            /// Clears the group and replaces the picked-up details with a fresh instance, so
            /// nothing that still holds the old details sees them change.
            /// </summary>
            public void Exit()
            {
                CardGroup.Exit();
                PickedUp = new SelectionPickedUpDetails();
            }
        }
        /// <summary>
        /// The ProtoMember numbers are the field tags in saved data. Changing or reusing them
        /// breaks loading of games that were already saved.
        /// </summary>
        [ProtoContract]
        [Obfuscation]
        public class SelectionCompact
        {
            [ProtoMember(1)]
            public CardGroup.Compact CardGroupCompact;
            [ProtoMember(2)]
            public short FromWhere;
            [ProtoMember(3)]
            public SelectionPickedUpDetails PickedUp;
        }

        /******************************************************************
         * This class defines the actual state of a game.						*
         * Note that it gets serialised so be careful that only 			*
         * serialisable objects are added. The preferences below are for	*
         * each save/resume game.											*
         ******************************************************************/

        // GenObject / gen structure - all objects during a game
        public class Gen
        {
            /// <summary>
            /// The load code reads this to pick how the rest of the save is read, so each rule's
            /// load function can differ.
            /// </summary>
            public float FileVersion;             // used in the load game function (eg a Solitaire load game function could be different from a Freecell one)
            public bool InitOk;
            public bool GameOver;

            public GenVars Vars;

            // These vars mainly come from the wrapper file, and describe
            // the type of groups for this rule, and how many we need.
            public Deck Deck;
            public Waste Waste;

            public CardGroupFixedCollection Reserves;
            public CardGroupFixedCollection Foundations;
            public CardGroupFixedCollection Tableaus;
            public CardGroupFixedCollection Fans;
            public CardGroupFixedCollection Cells;

            public Deal Deal;

            public Selection Selection;

            public Gen(Cards cardsClass)
            {
                // Each collection is created with a fixed capacity. Reserves get 28, Tableaus 52
                // and Fans 64, Foundations 12 and Cells 11, the MAX_ constants for
                // each.
                Reserves = new CardGroupFixedCollection(28, cardsClass);
                Tableaus = new CardGroupFixedCollection(52, cardsClass);
                Foundations = new CardGroupFixedCollection(MAX_FOUNDATIONS, cardsClass);
                Fans = new CardGroupFixedCollection(64, cardsClass);
                Cells = new CardGroupFixedCollection(MAX_CELLS, cardsClass);

                Deck = new Deck(cardsClass);
                Waste = new Waste(cardsClass);

                Deal = new Deal(cardsClass);

                Selection = new Selection(cardsClass);
            }
        }
        /// <summary>
        /// This is the saved form of Gen. Every group is stored as CardGroup.Compact, and the tags
        /// 1 to 14 must stay stable across versions.
        /// </summary>
        [ProtoContract]
        [Obfuscation]
        public class GenCompact
        {
            [ProtoMember(1)]
            public float FileVersion;
            [ProtoMember(2)]
            public bool InitOk;
            [ProtoMember(3)]
            public bool GameOver;
            [ProtoMember(4)]
            public GenVars Vars;

            /// <summary>
            /// The number of reserve groups is saved separately because it can change during a
            /// game, unlike the max counts in Vars.
            /// </summary>
            [ProtoMember(5)]
            public int ReservesNumGroups;
            [ProtoMember(6)]
            public CardGroup.Compact Deck;
            [ProtoMember(7)]
            public CardGroup.Compact Waste;
            [ProtoMember(8)]
            public CardGroup.Compact[] Reserves;
            [ProtoMember(9)]
            public CardGroup.Compact[] Foundations;
            [ProtoMember(10)]
            public CardGroup.Compact[] Tableaus;
            [ProtoMember(11)]
            public CardGroup.Compact[] Fans;
            [ProtoMember(12)]
            public CardGroup.Compact[] Cells;

            [ProtoMember(13)]
            public Deal Deal;

            [ProtoMember(14)]
            public SelectionCompact Selection;
        }

        // If callback functions are NULL then GEN will use it's own default callback
        // for those events.
        public delegate bool GEN_PROC_CB(int v1, int v2, sbyte checkOnly);
        // sbyte button, = GEN_MBUTTON etc;  bool down = button being pressed or released
        public delegate bool GEN_SELECTION_CB(sbyte button, bool down, sbyte checkOnly);

        /// <summary>
        /// Each callback can be left null, in which case the default handling is used for that
        /// event.
        /// </summary>
        public class GenCallbacks
        {
            public GEN_PROC_CB? DealSetupFunc;
            public GEN_PROC_CB? PreDoDealFunc;
            public GEN_PROC_CB? PostDealFunc;
            public GEN_SELECTION_CB? SelectionFunc;
            public GEN_PROC_CB? AutoplayFunc;

            public CUSTOM_RULE_PROC? FoundationCustomRuleFunc;
            public CUSTOM_RULE_PROC? TableauSpaceCustomRuleFunc;

            public CUSTOM_RULE_2_PROC? PickupAndDropCustomRuleFunc;
            public CONFIRM_DROP_SEL_PROC? ConfirmDropSelFunc;
        };

        public struct InputQueueEntry
        {
            public double Time;
            public Vector2 MousePos;
            public sbyte Button;
            public bool Down;
            public bool FromTapEnd;
        }

        public class GenPlayableCard
        {
            public short GroupType;
            public short GroupNum;
            public bool IsSpace; // only used for foundations atm, but could be extended...
            public bool DropIsSameAsPickup; // 11Aug16 added used in DoubleTap playable check
            public short CardNum;
            /// <summary>
            /// GroupP and CardP can be null; ToString leaves the card text out when CardP is null.
            /// </summary>
            public CardGroup? GroupP;
            public Card? CardP;

            public GenPlayableCard()
            {
            }

            public override string ToString()
            {
                string cardText = CardP != null ? string.Format(" ({0})", CardP) : "";
                string spaceText = IsSpace ? " (space)" : "";
                // For example, group type 200, group 3, card 5 shown as a space gives "200:3 C5
                // (space)".
                return string.Format("{0}:{1} C{2}{3}{4}", GroupType, GroupNum, CardNum, cardText, spaceText);
            }
        }

        private struct PokerCard
        {
            public Cards.Rank Rank;
            public Cards.Suit Suit;
        }

        // used in PROC functions
        [Obfuscation]
        public enum DealType
        {
            /// <summary>
            /// Zero means dealing is complete, so a zeroed value reads as nothing left to deal.
            /// </summary>
            None = 0, // dealing is complete

            AllCardsFaceUp,     // our standard "all cards face up" deal
            LastCardsFaceUp,    // all-but-last cards face up plus last card face down deal
            Klondike,           // all cards in stack down except last one
        }

        // These delegates are of the type:
        // bool proc(int toWhere, int fromWhere, bool drop, char suit, char rank)
        // (hacked to be bool regardless - check function itself)
        public delegate bool CUSTOM_RULE_PROC(short toWhere, short fromWhere, bool drop, Cards.Suit s, Cards.Rank r, sbyte checkOnly);
        public delegate bool CUSTOM_RULE_2_PROC(short toWhere, bool drop, Cards.Suit s1, Cards.Rank r1, Cards.Suit? s2, Cards.Rank? r2, sbyte checkOnly);
        public delegate bool CONFIRM_DROP_SEL_PROC(short toWhere, sbyte checkOnly);

        public delegate void GEN_CB_PROC();

        /*****************************************************************
         * This class defines the global variables for the current game, *
         * ie. the startup options (seed, save game filename etc)		 *
         *****************************************************************/
        [ProtoContract]
        [Obfuscation]
        public struct GenVars
        {
            [ProtoMember(1)]
            public uint ShuffleSeed;

            [ProtoMember(2)]
            public bool AcesHigh;
            [ProtoMember(3)]
            public int ReservesMaxGroups;   // max number of groups for this group type
            [ProtoMember(4)]
            public int FoundationsMaxGroups;
            [ProtoMember(5)]
            public int TableausMaxGroups;
            [ProtoMember(6)]
            public int FansMaxGroups;
            [ProtoMember(7)]
            public int CellsMaxGroups;
            [ProtoMember(8)]
            public short TotalCards;
            [ProtoMember(9)]
            public short NumDealtOrig;      // how many cards are dealt by the GEN deal function, as opposed to by a deal callback function

            [ProtoMember(10)]
            public SelectionRule SelPickupRule;
            [ProtoMember(11)]
            public SelectionRule SelDropRule;
            [ProtoMember(12)]
            public bool RankWrapped;
            [ProtoMember(13)]
            public bool ShowDeck;
            [ProtoMember(14)]
            public bool ShowWaste;
            [ProtoMember(15)]
            public sbyte ShowReserve;                // True, False or AlwaysFanned
            [ProtoMember(16)]
            public bool TableauShowSpaces;
            [ProtoMember(17)]
            public bool TableauShrinkVertically;
            [ProtoMember(18)]
            public float TableauMaxHeight;
            [ProtoMember(19)]
            public float FanMaxWidth;
            [ProtoMember(20)]
            public sbyte FoundationShowSpaces;       // True, False or AlwaysFanned
            [ProtoMember(21)]
            public Cards.Rank FoundationRank;        // Safe - doesn't change during a game
            [ProtoMember(22)]
            public sbyte TableauSpaceRank;           // SpaceRank (True/False/ANY)
            [ProtoMember(23)]
            public Cards.Rank FanSpaceRank;          // Safe - doesn't change during a game
            [ProtoMember(24)]
            public sbyte DeckSpaceType;              // SpaceRank True/False etc

            [ProtoMember(25)]
            public bool ReserveMustBeEmpty;
            [ProtoMember(26)]
            public bool ReserveVertical;
            [ProtoMember(27)]
            public bool ReserveShowSpaces;           // Safe - doesn't change during a game
            [ProtoMember(28)]
            public bool ReservePileOnly;

            /// <summary>
            /// This must match the Reserves count that is actually in use when saving, since the
            /// reserve group count can change mid-game.
            /// </summary>
            [ProtoMember(29)]
            public int ReservesNumGroupsForSave;     // Reserves is different because it may have a variable number of groups during a game

            [ProtoMember(30)]
            public bool DontSelectFans;
            [ProtoMember(31)]
            public bool DontSelectFanAreas;

            [ProtoMember(32)]
            public bool QuickCheckFoundationsFirst;
            [ProtoMember(33)]
            public bool SelectionSelectsEntireTableauStack;

            [ProtoMember(34)]
            public bool RemoveDeckAfterDeal;

            // These next vars are for end-game states
            [ProtoMember(35)]
            public int NumPlays;
            [ProtoMember(36)]
            public sbyte AddedToStats;
            [ProtoMember(37)]
            public int UndoNumCheats;
            [ProtoMember(38)]
            public int UndoNumNormals;
            [ProtoMember(39)]
            public int NumUnusedMoves;       // The number of valid and usable moves available (minus illegal moves and dealing the deck); 0 = stuck, see GEN_CheckIfStuck
            // Below is the spare var for everyone to use
            [ProtoMember(40)]
            public sbyte CVar1;

            [ProtoMember(41)]
            public bool GameStartedWithSeed;

            // The quick moves check value is 0, 1 or QM_NEVER
            [ProtoMember(42)]
            public sbyte QuickMoveCheckType;

            [ProtoMember(43)]
            public bool TutorialGame;
            [ProtoMember(44)]
            public bool ScoreProblem;

            [ProtoMember(45)]
            public bool DontSelectFoundations;
        }

        public enum SaveGameFilenameType
        {
            Normal,
            MovesOnly,
            GeneratedLayout,	// This means making a file contains the game deal and setup, for future reconstruction
            ContentLayout
        }

        // These constants MUST remain the same between versions, ie don't
        // insert an "xyz" after unset, they'll mess up the save file example...
        [Obfuscation]
        public enum GameCode
        {
            UNSET,
            ACCO,
            ACUP,
            AGBE,
            AGSO,
            ALGP,
            ALTE,
            AUSP,
            AUS2,
            BADO,
            BAGA,
            BARO,
            BECA,
            BLHO,
            BLAL,
            BLBR,
            BRKW,
            BRIG,
            BRIS,
            BUBI,
            CALC,
            CANF,
            CAIS,
            CHSO,
            CHS2,
            CICY,
            CLOC,
            COLE,
            COLR,
            CRQU,
            CRQ3,
            CRES,
            CRUL,
            CUWH,
            CUW2,
            DEHN,
            DOKL,
            DSCR,
            DSC2,
            DOYU,
            EHVN,
            EIOF,
            FANN,
            FLGA,
            FOR8,
            FOTH,
            FOTE,
            FRTO,
            FRCE,
            GAPS,
            GARG,
            GIAN,
            GIZA,
            GOLF,
            GDMS,
            GRCL,
            HARP,
            INTE,
            INCH,
            KING,
            KDN8,
            KLON,
            KLO2,
            LBLU,
            LNIV,
            LAVE,
            LAV2,
            MART,
            MEMO,
            MEM2,
            MIMI,
            MOCA,
            NEYO,
            NUTE,
            OSMO,
            PEEK,
            PENG,
            PERS,
            POSH,
            POSQ,
            PYRA,
            PYRB,
            QOIT,
            RENO,
            RUSO,
            SCOR,
            SCR2,
            SCII,
            SCI2,
            SEAT,
            SHAM,
            SIMJ,
            SIMO,
            SIRT,
            SPID,
            SP3S,
            SP2S,
            SP1S,
            SPTR,
            SPTD,
            SPTT,
            SPT3,
            SPT2,
            SPT1,
            SPCO,
            SCTD,
            SPIR,
            STEP,
            STON,
            STRA,
            STRE,
            TBMI,
            THCE,
            TSAD,
            TAPO,
            TOUR,
            TRPE,
            TEHN,
            TRKL,
            TUTO,
            TWEN,
            UNLI,
            WAMO,
            WASP,
            WCLF,
            YUKO
        }

        public enum GStr
        {
            Unset,
            Name,
            Object,
            RuleTitle,
            RuleText,
            GlosTitle,
            GlosText
        }

        [Obfuscation]
        public enum GenPlace
        {
            None = 0,
            Foundation = 10,
            Cell = 100,
            Tableau = 200,
            Fan = 300,
            Deck = 400,
            Waste = 500,
            Reserve = 600,
            Selection = 801,
        }

        private enum TraverseGroupType
        {
            Normal,
            Pickup,
            Drop
        }
        private class TraverseGroupData
        {
            public CardGroupFixedCollection Coll;
            public CardGroup Group;
            public short GroupType;
            public short GroupNum;

            public override string ToString()
            {
                return string.Format("{0} {1} {2}:{3}", Coll, Group, GroupType, GroupNum);
            }
        }

        private struct TraverseGroupsInfo
        {
            public int NumReserves;
            public int NumFoundations;
            public int NumTableaus;
            public int NumFans;
            public int NumCells;
            public short DeckMaxCards;
            public GenVars Vars;
        }

        public class GenTableLayoutInfo
        {
            public float AtLeftX;
            public float NearerLeftX;
            public float NearLeftX;

            public float AtRightX;
            public float NearerRightX;
            public float NearRightX;

            public float AtTopY;
            public float NearerTopY;
            public float NearTopY;

            public float AtBottomY;
            public float NearerBottomY;
            public float NearBottomY;

            public float FndY;
            public float TabY;
            public float FndNearerTopY;
            public float TabNearerTopY;

            public float CenY;
            public float NearCenY;

            public float CardVsmallGapX;
            public float CardSmallGapX;
            public float CardMedGapX;

            public float VertCardGapY;
            public float VertCardGapMedY;
            public float VertCardGapSmallY;
        }
    }
}

/*
 * Holds the shared constants, table and selection state, and the per-game setup, deal and
 * selection routines for the Agnes, Harp, Yukon and related games. Each setup method follows the
 * same order: set the card scale, Clear, call SetAttrs, write pickup and drop rules into
 * GenCurrent.Vars, register deal, selection and autoplay callbacks, place the groups, then call
 * FinishedInit. A deal callback fills GenCurrent.Deal by giving each slot a place code and a
 * face-up flag, and returns false while the game is not yet initialised or the deck holds fewer
 * cards than the deal. A selection callback tries pickup or drop on one group type after another
 * and stops at the first handler that reports success. CurrentGame is compared against the GG_ id
 * fields to pick variant branches inside a shared setup.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CardsCore;
using Engine;
using Engine.GUI;
using Microsoft.Xna.Framework;
using BrasaRix;
using BrasaRix.Cards.GUI;
using SpriteFontPlus;
using static Solitaire.Core.GenClass;

namespace Solitaire.Core
{
    [Obfuscation(ApplyToMembers=false)]
public partial class GenClass {
    // Cards Suits - which ones do what, doesn't matter
    public const Cards.Suit S_HEARTS = Cards.Suit.Hearts;
    public const Cards.Suit S_SPADES = Cards.Suit.Spades;
    public const Cards.Suit S_DIAMONDS = Cards.Suit.Diamonds;
    public const Cards.Suit S_CLUBS = Cards.Suit.Clubs;
    /// <summary>
    /// A fixed total of games, kept apart from the GG_NUM_GAMES field further down, which is set at
    /// run time.
    /// </summary>
    public const int GG_TOTAL_NUM_GAMES = 125;
    
    /// <summary>
    /// 52 * 3 = 156 cards, three full packs; most per-pile caps below reuse this total so that one
    /// pile can hold every card in play, while fans are capped lower at 32.
    /// </summary>
    public const short TOTAL_CARDS = 52 * 3;
    /// <summary>
    /// Upper bounds on how many groups of each kind a layout may create; for example, the Harp
    /// family sets up 8 foundations and Double Yukon 10 tableaus, both within these limits.
    /// </summary>
    public const short MAX_FOUNDATIONS = 12;
    public const short MAX_CELLS = 11;
    public const short MAX_TABLEAUS = 52;
    public const short MAX_FANS = 64;
    public const short MAX_RESERVES = 28;
    public const short MAX_CARDS_IN_TABLEAU = TOTAL_CARDS;
    public const short MAX_CARDS_IN_FAN = 32;
    public const short MAX_CARDS_IN_RESERVE = TOTAL_CARDS;
    public const short MAX_CARDS_IN_DECK = TOTAL_CARDS;
    public const short MAX_CARDS_IN_WASTE = TOTAL_CARDS;
    public const short MAX_CARDS_IN_DEAL = TOTAL_CARDS;
    
    // Game Place - where a card can be
    public const short GP_NONE = 0;
    /// <summary>
    /// Place codes are bases to which a group index is added, as the deal routines do with
    /// GP_TABLEAU+j, so 203 means the fourth tableau. The gaps fit the limits above: foundations
    /// 10..21, cells 100..110, tableaus 200..251, fans 300..363 and reserves 600..627, so no index
    /// can run into the next base.
    /// </summary>
    public const short GP_FOUNDATION = 10;
    public const short GP_CELL = 100;
    public const short GP_TABLEAU = 200;
    public const short GP_FAN = 300;
    public const short GP_DECK = 400;
    public const short GP_WASTE = 500;
    public const short GP_RESERVE = 600;
    
    // these aren't actually cards and don't have a place, but need to be added to the card array
    public const short GP_ANIM_GAME_OVER1 = 700;
    public const short GP_ANIM_GAME_OVER2 = 701;
    public const short GP_ANIM_GAME_OVER3 = 702;
    
    public const short GP_SELECTION = 801;
    
    // Mouse buttons as passed to MouseButtonPressed: left picks up and drops, right quick moves
    public const sbyte GEN_MOUSE_LEFT = 0;
    public const sbyte GEN_MOUSE_RIGHT = 1;
    
    // Quick Move - hot button game play elements
    public const int QUICK_MOVE_CHECK_ALL                    = 0;    // check in order of foundations, then fans, then tableaus
                                                        // if fan is trapped in tableaus then can be cleared up until fan, moved, and replaced
    public const int QUICK_MOVE_CHECK_TO_FOUNDATIONS_ONLY    = 1;    // like above but only foundations
    public const int QUICK_MOVE_CHECK_TO_WASTE_ONLY          = 2;
    public const int QUICK_MOVE_DONT_CHECK_TO_FANS           = 3;
    public const int QUICK_MOVE_DONT_CHECK_TO_EMPTY_RESERVES = 4;
    public const int QUICK_MOVE_DONT_CHECK_TO_FILLED_RESERVES= 5;
    
    /// <summary>
    /// Rule codes stored in the SelectionRule fields (FoundationRule, TableauRule,
    /// TableauSpaceRule, ReserveRule, WasteRule) of the pickup and drop rules. Codes 0..9 are pile
    /// sequence rules, 10..14 are foundation rules, 15..20 apply to empty piles, and 21 is a custom
    /// rule.
    /// </summary>
    public const short GS_NO_RULE = 0;
    public const short GS_ALTERNATE_DOWN = 1;
    public const short GS_SAME_SUIT_DOWN = 2;
    public const short GS_SAME_COLOUR_DOWN = 3;
    public const short GS_SAME_SUIT_UP_DOWN = 4;
    public const short GS_DIFFERENT_SUIT_DOWN = 5;
    public const short GS_ANY_SUIT_DOWN = 6;
    public const short GS_ANY_SUIT_UP_OR_DOWN = 7;
    public const short GS_ONE_ONLY = 8;
    public const short GS_SAME_SUIT_DOWN_XOR_SAME_RANK = 9;
    
    /// <summary>
    /// The setups in this file use GS_FOUNDATION_UP for foundation drops and GS_NO_RULE for
    /// foundation pickups.
    /// </summary>
    public const short GS_FOUNDATION_UP = 10;
    public const short GS_FOUNDATION_ANY_UP = 11;
    public const short GS_FOUNDATION_ALTERNATE_UP = 12;
    public const short GS_FOUNDATION_FIRST_4_UP_LAST_4_DOWN = 13;
    public const short GS_FOUNDATION_CUSTOM = 14;
    
    /// <summary>
    /// Empty-pile rules are set through TableauSpaceRule. GS_SPACE_KING_ONLY is paired with
    /// TableauSpaceRank = King in Harp and Yukon, and GS_SPACE_TOP_RANK_ONLY is paired with the
    /// sentinel below in Agnes Bernauer.
    /// </summary>
    public const short GS_MUST_BE_EMPTY = 15;
    public const short GS_DISABLE = 16;
    public const short GS_SPACE_KING_ONLY = 17;
    public const short GS_SPACE_TOP_RANK_ONLY = 18;
    public const short GS_SPACE_NOT_FILLED = 19;
    public const short GS_SPACE_CUSTOM_FUNC = 20;
    
    public const short GS_RULE_CUSTOM = 21;
    
    // these are special values, not to be added with other rule values
    public const sbyte SR_ONE_BELOW_FOUNDATION_RANK = -1;
    
    public const int GG_MAX_RULES = 8;
    public const int GG_NAME_CODE_LEN = 5;
    
    /// <summary>
    /// Codes 0..18; NUM_GLOS is one past the last code.
    /// </summary>
    public const int GLOS_NONE = 0;
    public const int GLOS_FOUNDATION = 1;
    public const int GLOS_CELL = 2;
    public const int GLOS_TABLEAU = 3;
    public const int GLOS_FAN = 4;
    public const int GLOS_STOCK = 5;
    public const int GLOS_WASTE = 6;
    public const int GLOS_RESERVE = 7;
    public const int GLOS_UP_IN_SUIT = 8;
    public const int GLOS_UP_SAME_COLOUR = 9;
    public const int GLOS_UP_ALTERNATE_COLOUR = 10;
    public const int GLOS_DOWN_ALTERNATE_COLOUR = 11;
    public const int GLOS_DOWN_IN_SUIT = 12;
    public const int GLOS_DOWN_SAME_COLOUR = 13;
    public const int GLOS_DOWN_DIFFERENT_SUIT = 14;
    public const int GLOS_UP_ANY_SUIT = 15;
    public const int GLOS_DOWN_ANY_SUIT = 16;
    public const int GLOS_UP_DOWN_ANY_SUIT = 17;
    public const int GLOS_UP_DOWN_SAME_SUIT = 18;
    public const int NUM_GLOS = 19;
    public const int MAX_GLOS = 16;
    
    // autoplay settings
    public const int AUTOPLAY_OFF = 0;
    public const int AUTOPLAY_FROM_TABLEAU_FAN = 1;
    public const int AUTOPLAY_FROM_ANYWHERE = 2;
    public const int AUTOPLAY_MAXIMUM = 3;
    /// <summary>
    /// Equals the number of autoplay values above, so a valid setting lies in 0..3.
    /// </summary>
    public const int NUM_AUTOPLAY_TYPES = 4;
    
    // Variations
    public const int GGL_MAX_XVARS = 8;
    public const int GGL_MAX_YVARS = 8;
    public const int GV_STANDARD = 0;
    
    public const double GEN_INPUT_QUEUE_TIMEOUT_TIME = 5.0;
	public const int    GEN_INPUT_QUEUE_MAX_ENTRIES  = 20;
    
    private float pokerXMain;
    private float pokerYMain;
    private float gglCardScale;
    private bool gglCardScaleSet;
    private int gglNumXVars;
    private int gglNumYVars;
    private int gglNumIpadXVars;
    private int gglNumIpadYVars;
    
    private int ggSetup;
    private int ggSaveGenCurGame;
    private bool? ggSaveUserOption;
    private bool? ggSaveUserOption2;
    
    private int _getGameNameErrorCount;
    private Dictionary<string, string> _gameNamesInEnglish;
    
    private int giQueueSize;
    
    /// <summary>
    /// Game ids are instance fields, not constants, so their values are assigned at run time, and
    /// code compares CurrentGame against them with == rather than using them as switch case labels.
    /// </summary>
    public int
        GG_ACCORDION,
        GG_ACES_UP,
        GG_AGNES_BERNAUER,
        GG_AGNES_SOREL,
        GG_ALGERIAN_PATIENCE,
        GG_ALTERNATIONS,
        GG_AUSTRALIAN_PATIENCE,
        GG_AUSTRALIAN_PATIENCE_EASIER,
        GG_BAKERS_DOZEN,
        GG_BAKERS_GAME,
        GG_BARONESS,
        GG_BELEAGUERED_CASTLE,
        GG_BLACK_HOLE,
        GG_BLIND_ALLEYS,
        GG_BLONDES_AND_BRUNETTES,
        GG_BREAKWATER,
        GG_BRIGADE,
        GG_BRISTOL,
        GG_BUFFALO_BILL,
        GG_CALCULATION,
        GG_CANFIELD,
        GG_CASTLES_IN_SPAIN,
        GG_CHINESE_SOLITAIRE,
        GG_CHINESE_SOLITAIRE_EASIER,
        GG_CICELY,
        GG_CLOCK,
        GG_COLEOPTER,
        GG_COLORADO,
        GG_CRAZY_QUILT,
        GG_CRAZY_QUILT_EASIER,
        GG_CRESENT,
        GG_CRUEL,
        GG_CURDS_AND_WHEY,
        GG_CURDS_AND_WHEY_EASIER,
        GG_DOUBLE_EASTHAVEN,
        GG_DOUBLE_KLONDIKE,
        GG_DOUBLE_SCORPION,
        GG_DOUBLE_SCORPION_EASIER,
        GG_DOUBLE_YUKON,
        GG_EASTHAVEN,
        GG_EIGHT_OFF,
        GG_FAN,
        GG_FLOWER_GARDEN,
        GG_FOURTEEN_OUT,
        GG_FORTY_AND_EIGHT,
        GG_FORTY_THIEVES,
        GG_FORTY_THIEVES_EASIER,
        GG_FREECELL,
        GG_GAPS,
        GG_GARGANTUA,
        GG_GIANT,
        GG_GIZA,
        GG_GOLF,
        GG_GOOD_MEASURE,
        GG_GRANDFATHERS_CLOCK,
        GG_HARP,
        GG_INTELLIGENCE,
        GG_INTERCHANGE,
        GG_KINGS,
        GG_KINGSDOWN_EIGHTS,
        GG_KLONDIKE,
        GG_KLONDIKE_EASIER,
        GG_LA_BELLE_LUCIE,
        GG_LA_NIVERNAISE,
        GG_LAS_VEGAS,
        GG_LAS_VEGAS_EASIER,
        GG_MARTHA,
        GG_MEMORY,
        GG_MEMORY_2,
        GG_MISS_MILLIGAN,
        GG_MONTE_CARLO,
        GG_NEW_YORK,
        GG_NUMBER_TEN,
        GG_OSMOSIS,
        GG_PEEK,
        GG_PENGUIN,
        GG_PERSEVERANCE,
        GG_POKER_SHUFFLE,
        GG_POKER_SQUARE,
        GG_PYRAMID_A,
        GG_PYRAMID_B,
        GG_QUEEN_OF_ITALY,
        GG_ROUGE_ET_NOIR,
        GG_RUSSIAN_SOLITAIRE,
        GG_SCORPION,
        GG_SCORPION_EASIER,
        GG_SCORPION_II,
        GG_SCORPION_II_EASIER,
        GG_SEA_TOWERS,
        GG_SHAMROCKS,
        GG_SIMON_JESTER,
        GG_SIMPLE_SIMON,
        GG_SIR_TOMMY,
        GG_SPIDER,
        GG_SPIDER_3_SUITS,
        GG_SPIDER_2_SUITS,
        GG_SPIDER_1_SUIT,
        GG_SPIDER_TRAP,
        GG_SPIDER_TRIPLE_DECK,
        GG_SPIDERETTE,
        GG_SPIDERETTE_3_SUITS,
        GG_SPIDERETTE_2_SUITS,
        GG_SPIDERETTE_1_SUIT,
        GG_SPIDERS_CROSSING,
        GG_SPIDERS_CROSSING_TD,
        GG_SPIRAL,
        GG_STEPS,
        GG_STONEWALL,
        GG_STRATEGY,
        GG_STREETS,
        GG_THREE_BLIND_MICE,
        GG_THREECELL,
        GG_THREE_SHUFFLES_AND_A_DRAW,
        GG_THUMB_AND_POUCH,
        GG_TOURNAMENT,
        GG_TRI_PEAKS,
        GG_TRIPLE_EASTHAVEN,
        GG_TRIPLE_KLONDIKE,
        GG_TUTS_TOMB,
        GG_TWENTY,
        GG_UNLIMITED,
        GG_WANING_MOON,
        GG_WASP,
        GG_WESTCLIFF,
        GG_YUKON;
    
    public CardGroup giPreSelGroup; // preselected group
    public CardGroup.Compact giPreSelGroupCompact;
    public int[] giPreSelTableausNumCards;

    // GameGui variables - setup initial bindings
    private float GenStdCenterGap;
    private float GenStdFoundationsXgap;
    private float GenStdCellsXgap;
    public bool IgnoreSelectionPickup;
    
    private int genCurUndo;

    private Program _program;
    
    // gets information of the game
    private SolGame _game;
    private Cards _cardsClass;
    private LoadCards _loadCards;
    private MWin _mwin;
    
    private const float GEN_MIN_SELECTION_HEIGHT = 3.0f;

    private double? _animOnExtraTime;
    private bool _gciUseSameLevelCalcs;
    private bool _gciTraverseAllCardsInFans;
    private bool _gciSelectFanCorner;
    private DateTime? _lastUQMTime;
    private int _numRecentUQMs;

    // used internally
    private bool genCanAutoplay;
    private bool genDontUseHeightsForCursorCalcs;
    private bool genStartTutFlag;
    private bool genDidQuickMove;
    private sbyte genLeftButtonDown;
    private bool genDoGameOverOnNextTick;
    
    private float genAdjustSelY;
    private float genStartAdjustSelY;
    private float genAdjustSelYAdded;
    
    private int genRenderLastNum;
    
    #region Game Variables
    /// <summary>
    /// Id of the game being set up or played; setups and selection handlers compare it with the GG_
    /// fields to choose variant branches.
    /// </summary>
    public int CurrentGame;
    /// <summary>
    /// Live game state: setups write rules into GenCurrent.Vars through ref locals, and deal
    /// callbacks fill GenCurrent.Deal and read GenCurrent.Deck.
    /// </summary>
    public Gen GenCurrent;
    public Gen GenSave;
    public Gen GenTemp;
    
    public Selection QuickMoveSel;
    public short QuickMoveSelPlace;
    
    public float CardsXGap;
    public float CardsLargeXGap;
    public float CardsLargerXgap;
    public float CardsYGap;
    public float CardsBackYGap;
    public float SmallYGap;
    
    public short SelectedPlace;
    public short SelectedCardNum;
    public float SelectionOffX, SelectionOffY;
    public float SelZPos; // to raise selections when moving
    public Vector3 CursorPos;
    public float OnTableZ;
    public sbyte DoingQuickMove;
    public int ClosestPickupableCard, ClosestDroppableCard;
    public bool ClosestDroppableCardIsGroup;
    public bool DoOverwriteCursorPos;
    public bool StoppingAnim;
    
    public float TableWidth, TableHeight, TableYEnd;
    public float TableWidth2, TableHeight2;
    public int GG_NUM_GAMES;
    public int ggNumPacksPurchased;
    
    private Engine.Popup _scoreWarningPopup;
    private DateTime? _scoreWarningPopupTime;
    
    private TraverseGroupsInfo _tgi;
    
    private TraverseGroupData[] _traverseGroupsNormal = {null, null, null, null, null, null};
    private TraverseGroupData[] _traverseGroupsPickup = {null, null, null, null, null, null};
    private TraverseGroupData[] _traverseGroupsDrop   = {null, null, null, null, null, null};
    
    private string _lastCheckedSavedGameFilename;
    #endregion

    #region Core Functions

    /// <summary>
    /// Shared by Agnes Bernauer and the other game that reaches this method; every branch that
    /// differs tests CurrentGame == GG_AGNES_BERNAUER. FinishedInit runs last, after all rules,
    /// callbacks and positions are in place.
    /// </summary>
    public void AgnesSetup() {
        // base setup is common to all games
        
        ref SelectionRule sr2 = ref GenCurrent.Vars.SelPickupRule;
        // sr2 (pickup) and sr4 (drop) are ref locals, so the assignments below write straight into
        // GenCurrent.Vars and no copy back is needed.
        ref SelectionRule sr4 = ref GenCurrent.Vars.SelDropRule;
        SetCardScale(GGLSX(), GGLSY());
        Clear();
        GenCurrent.Vars.RankWrapped = true; // allow to drop a King onto an Ace
        
        // structure initialisation
        
        SetAttrs(52, 36, DealType.None,0.6f);
        
        // The tableau pickup rule mirrors the drop rule, so a sequence that can be built can also
        // be lifted as a unit.
        sr2.FoundationRule = GS_NO_RULE;
        if (CurrentGame == GG_AGNES_BERNAUER) {
            sr2.TableauRule = GS_ALTERNATE_DOWN;
        } else {
            sr2.TableauRule = GS_SAME_COLOUR_DOWN;
        }
        // A card can be taken from a reserve one at a time but cannot be dropped onto one, because
        // reserve drops are disabled below; reserves only receive cards from the deal and from
        // deck clicks.
        sr2.ReserveRule = GS_ONE_ONLY;
        
        sr4.FoundationRule = GS_FOUNDATION_UP;
        if (CurrentGame == GG_AGNES_BERNAUER) {
            sr4.TableauRule = GS_ALTERNATE_DOWN;
        } else {
            sr4.TableauRule = GS_SAME_COLOUR_DOWN;
        }
        // Agnes Bernauer allows an empty tableau to be refilled under a rank rule. The other
        // variant uses GS_SPACE_NOT_FILLED, so an emptied tableau accepts nothing.
        if (CurrentGame == GG_AGNES_BERNAUER) {
            sr4.TableauSpaceRule = GS_SPACE_TOP_RANK_ONLY;
        } else {
            sr4.TableauSpaceRule = GS_SPACE_NOT_FILLED; // empty doesn't match, can't add another card
        }
        sr4.ReserveRule = GS_DISABLE;
        // The space rank is given relative to the foundation rank instead of as a fixed rank,
        // which matters here because the foundation starting rank depends on the deal.
        if (CurrentGame == GG_AGNES_BERNAUER) {
            GenCurrent.Vars.TableauSpaceRank = SR_ONE_BELOW_FOUNDATION_RANK;
        }
        
        // function pointer initialisation

        SetDealSetupFunc(AgnesDeal);
        // The pre-deal hook is registered next to AgnesDeal, and AgnesDeal sends deal slot 0 to
        // the first foundation.
        SetPreDoDealFunc(GamesSetFoundationRankToFirstCardInDeck_PreDoDealFunc);
        SetSelectionFunc(AgnesSelection);
        SetAutoplayFunc(StdAutoplay);
        
        // positional setup
        
        if ((IsMobileLayout() && IsLandscapeLayout())) {
            // Mobile landscape uses the general N-foundation helper. Other layouts use the
            // four-foundation helper with -1, which the existing comment marks as a special case.
            StdSetNFoundationsPosition(4, 13, GGLX(1)*_loadCards.CardWidth, 0, 0, 1, 1, 1, Cards.Rank.AceLow);
        } else {
            StdSet4FoundationsPosition(Cards.Rank.AceLow, -1, false); // need -1 for subtle empty card. This is a special case
            // that's why it's not fully integrated into this param, with temporary -1 setting then setting back to default
        }
        
        // Only Agnes Bernauer shows empty tableau spaces, which matches it being the only variant
        // that lets a space be refilled.
        if (CurrentGame != GG_AGNES_BERNAUER) {
            GenCurrent.Vars.TableauShowSpaces = false;
        } else {
            GenCurrent.Vars.TableauShowSpaces = true;
        }
        
        // Seven reserves match what AgnesDeal fills: the 36 given to SetAttrs equals 1 foundation
        // card + 28 tableau cards + 7 reserve cards.
        if ((IsMobileLayout() && IsLandscapeLayout())) {
            StdSetNTableausPosition(7, 0, GTL.TabY, GGLX_CW(0));
        
            StdSetupReserve(1, false, true, true, false);
            StdSetNReservesPosition(7, 0, GTL.FndY, GGLX_CW(0), 0, true, 4);
        } else {
            StdSetNTableausPosition(7, 0, GenCurrent.Foundations[0]._vars.Pos.Y-GGLY_CH(0), GGLX_CW(0));
        
            StdSetupReserve(1, false, true, true, false);
            StdSetNReservesPosition(7, 0, GenCurrent.Foundations[0]._vars.Pos.Y-GGLY_CH(1), GGLX_CW(0), 0, true, 4);
        }
        
        // The deck x mirrors the fourth foundation's x by negating it, so the deck sits on the
        // opposite side of the table.
        if ((IsMobileLayout() && IsLandscapeLayout())) {
            StdSetDeckPos(-GenCurrent.Foundations[3]._vars.Pos.X, GenCurrent.Tableaus[0]._vars.Pos.Y, 2, false);
        } else {
            StdSetDeckPos(-GenCurrent.Foundations[3]._vars.Pos.X, GenCurrent.Foundations[0]._vars.Pos.Y, 2, false);
        }

        FinishedInit();
    }

    /// <summary>
    /// Fills the deal slots in order: slot 0 goes to the first foundation, slots 1..28 form a
    /// staircase across the tableaus, and the rest go one per reserve, all face up. The two early
    /// returns stop a deal while setup is still running or when the deck is too small.
    /// </summary>
    public bool AgnesDeal(int v1, int v2, sbyte checkOnly) {
        // rCnt is the tableau that the next card goes to; tCnt is the tableau that the next pass
        // starts from, and it moves one to the right after each pass.
        int rCnt = 0, tCnt = 1, i;
        const int firstReserveCard = 29; // one foundation card, then 28 cards dealt to the tableaus
        Deal deal = GenCurrent.Deal;

        if (!GenCurrent.InitOk || deal.Cards.Length <= 0) {
            return false; // catch whilst initialising
        }

        if (GenCurrent.Deck._vars.NumCards < deal.Cards.Length) {
            return false; // fail safe
        }

        // Slot 0 goes to the first foundation, so this first card is routed apart from the tableau
        // and reserve cards.
        deal.Place[0] = GP_FOUNDATION; // is filled empty card, but for nextCard
        deal.Cards[0].FaceUp = true;

        // With 7 tableaus, slots 1..7 go to tableaus 0..6, slots 8..13 to tableaus 1..6, slots
        // 14..18 to tableaus 2..6, and so on down to slot 28 on tableau 6. Tableau k ends with k+1
        // cards, 28 in all.
        for (i=1; i<firstReserveCard; i++) {
            deal.Place[i] = GP_TABLEAU + rCnt;
            deal.Cards[i].FaceUp = true;
            // When a pass reaches the last tableau, the next pass restarts one column further
            // right; this is what shortens each pass by one card.
            if (++rCnt >= GenCurrent.Tableaus.NumGroups) {
                rCnt = tCnt;
                tCnt++;
            }
        }

        // Each remaining slot gets its own reserve: with a 36-slot deal, slot 29 goes to 600
        // (reserve 0) and slot 35 to 606 (reserve 6).
        for (i=firstReserveCard; i<deal.Cards.Length; i++) {
            deal.Place[i] = GP_RESERVE+i-firstReserveCard;
            deal.Cards[i].FaceUp = true;
        }

        return true;
    }
    
    /// <summary>
    /// Handlers are tried in order: tableau pickup or drop, foundation pickup or drop, reserve
    /// pickup only, then a deck click. The first one that returns true ends the call.
    /// </summary>
    public bool AgnesSelection(sbyte button, bool down, sbyte checkOnly) {
        if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU)) {
            return true;
        } 
        if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_FOUNDATION)) {
            return true;
        } 
        if (StdSelectionPickup(button, down, checkOnly, GP_RESERVE)) {
            return true;
        }
        if (GamesClickedOnDeck(button, down, checkOnly)) {
            // The 7 matches the number of reserves placed in AgnesSetup, so a deck click passes
            // that count to the animation that moves cards from the deck to the reserves.
            _game.GetAnim().SetupMoveNCardsFromDeckToReserve(7, 0, 1, 0.5f);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shared by Harp, Gargantua and Steps, since StepsSetup and GargantuaSetup only call this
    /// method. Harp and Gargantua use nine tableaus and a 45-card deal (1+2+...+9); Steps uses
    /// seven tableaus and a 28-card deal (1+...+7), with two packs of 104 cards in every case.
    /// </summary>
    public void HarpSetup() {
        ref SelectionRule sr2 = ref GenCurrent.Vars.SelPickupRule;
        ref SelectionRule sr4 = ref GenCurrent.Vars.SelDropRule;
        SetCardScale(GGLSX(), GGLSY());
        Clear();
    
        if (CurrentGame == GG_HARP || CurrentGame == GG_GARGANTUA) {
            SetAttrs(104, 45, DealType.Klondike,1f);
        } else {
            SetAttrs(104, 28, DealType.Klondike,1f);
        }

        // Foundation and waste pickups have no sequence rule, while tableau pickups must already
        // form an alternating-colour descending run.
        sr2.FoundationRule = GS_NO_RULE;
        sr2.TableauRule = GS_ALTERNATE_DOWN;
        sr2.WasteRule = GS_NO_RULE;

        sr4.FoundationRule = GS_FOUNDATION_UP;
        sr4.TableauRule = GS_ALTERNATE_DOWN;
        // Only Harp and Gargantua restrict empty tableaus to Kings; Steps leaves TableauSpaceRule
        // at GS_NO_RULE.
        if (CurrentGame == GG_HARP || CurrentGame == GG_GARGANTUA) {
            sr4.TableauSpaceRule = GS_SPACE_KING_ONLY;
            GenCurrent.Vars.TableauSpaceRank = (sbyte)Cards.Rank.King;
        } else {
            sr4.TableauSpaceRule = GS_NO_RULE;
        }

        SetDealSetupFunc(StdDealToTableaus);
        SetSelectionFunc(HarpSelection);
        SetAutoplayFunc(StdAutoplay);
        
        // Eight foundations of 13 cards each hold both packs: 8 * 13 = 104.
        StdSetNFoundationsPosition(8, 13, -GGLX_CW(0), GTL.FndY, 0, 0, 1, 1, Cards.Rank.AceLow);

        // Per-game tableau card limit passed to tableau positioning: 22 for Harp and Gargantua, 20
        // for Steps, and null keeps the helper's default.
        short? maxCards = null; // null means use default
        if (CurrentGame == GG_HARP) {
            maxCards = 22;
        } else if (CurrentGame == GG_GARGANTUA) {
            maxCards = 22;
        } else if (CurrentGame == GG_STEPS) {
            maxCards = 20;
        }                 
        
        GenCurrent.Vars.TableauShowSpaces = true;
        // In mobile portrait, Steps moves the deck and waste onto the tableau row and raises the
        // tableaus by 1.4 card heights.
        if (CurrentGame == GG_STEPS && IsMobileLayout() && IsPortraitLayout()) {
            // short version for steps in mobile. The other available mobile rotation doesn't like fitting otherwise.
            StdSetDeckPos(GGLX(2), GTL.TabY, 1, false);
            StdSetWastePos(GGLX(2)-_loadCards.CardWidth*1.2f, GTL.TabY, 1);
            StdSetNTableausPosition(7, 0, GTL.TabY-_loadCards.CardHeight*1.4f, GGLX_CW(1), true, maxCards);
        } else {
            if (CurrentGame == GG_HARP || CurrentGame == GG_GARGANTUA) {
                StdSetNTableausPosition(9, 0, GTL.TabY, GGLX_CW(1), true, maxCards);
            } else {
                StdSetNTableausPosition(7, 0, GTL.TabY, GGLX_CW(1), true, maxCards);
            }
            // Deck and waste take the negated x of foundations 0 and 1, which mirrors them across
            // the table at the same height.
            StdSetDeckPos(-GenCurrent.Foundations[0]._vars.Pos.X, GenCurrent.Foundations[0]._vars.Pos.Y, 1, false); // renabled as needing deck not waste
            StdSetWastePos(-GenCurrent.Foundations[1]._vars.Pos.X, GenCurrent.Foundations[0]._vars.Pos.Y, 1, true, maxCardsAreThoseAfterDeal:true);
        }
        GenCurrent.Deck._vars.RotateReverse = true;
        
        // CVar1 counts the redeals left: 3 for Harp and 1 for the others. HarpSelection lowers it
        // each time the waste is turned back into the deck.
        if (CurrentGame == GG_HARP) {
            GenCurrent.Vars.CVar1 = 3; // goes to 3 redeals
        } else {
            GenCurrent.Vars.CVar1 = 1; // goes to 1 redeal
        }
        
        GamesUpdateDeckCardSpaceForGame(true);
        
        FinishedInit();
    }

    /// <summary>
    /// Handler order: tableau pickup, tableau drop, foundation pickup or drop, waste pickup, then a
    /// deck click. The first success returns true.
    /// </summary>
    public bool HarpSelection(sbyte button, bool down, sbyte checkOnly) {
        if (StdSelectionPickup(button, down, checkOnly, GP_TABLEAU)) {
            // In Harp, a tableau pickup of more than one card must start with a King (rank 13);
            // otherwise the method returns false at once and the later handlers are not tried.
            if (CurrentGame == GG_HARP && GetSelNumCards(checkOnly) > 1 && GenCurrent.Selection.PickedUp.TinyCards[0].Rank != 13) { // King
                return false;
            }
            return true;
        }
        
        // StdSelectionDrop returns a count rather than a bool, and any positive value counts as
        // handled.
        if (StdSelectionDrop(button, down, checkOnly, GP_TABLEAU) > 0) {
            return true;
        }   
        
        if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_FOUNDATION)) {
            return true;
        }
        
        if (StdSelectionPickup(button, down, checkOnly, GP_WASTE)) {
            return true;
        }
        
        // When the deck is empty and redeals remain, one redeal is used and the waste goes back to
        // the deck. When the deck is empty and none remain, nothing moves but the click still
        // counts as handled. Otherwise one card moves to the waste, with StdAutoplay passed as the
        // follow-up.
        if (GamesClickedOnDeck(button, down, checkOnly)) {
            if (GenCurrent.Deck._vars.NumCards <= 0) {
                if (GenCurrent.Vars.CVar1 > 0) {                        
                    GenCurrent.Vars.CVar1--;
                    GamesUpdateDeckCardSpaceForGame(true);
                    GamesMoveWasteToDeck();
                }
            } else {
                GamesMoveNCardsFromDeckToWaste(1, StdAutoplay, 0.6f);
            }
            return true;
        }
        return false;
    }

    public void StepsSetup() { // almost same as Harp
        HarpSetup();
    }
    
    public void GargantuaSetup() { // almost same as Harp
        HarpSetup();
    }

    /// <summary>
    /// Shared by Yukon, Russian Solitaire and Double Yukon. The deal size equals the pack size (52
    /// or 104), so every card is dealt to the tableaus and the deck is removed afterwards.
    /// </summary>
    public void YukonSetup() {
        ref SelectionRule sr1 = ref GenCurrent.Vars.SelPickupRule;
        ref SelectionRule sr2 = ref GenCurrent.Vars.SelDropRule;
        SetCardScale(GGLSX(), GGLSY());
        Clear();

        if (CurrentGame == GG_DOUBLE_YUKON) {
            SetAttrs(104, 104, DealType.Klondike,2f);
        } else {
            SetAttrs(52, 52, DealType.Klondike,1f);
        }

        // Pickups carry GS_NO_RULE, while drops below enforce a descending sequence rule.
        sr1.FoundationRule = GS_NO_RULE;
        sr1.TableauRule = GS_NO_RULE;

        sr2.FoundationRule = GS_FOUNDATION_UP;
        // Russian Solitaire builds down in suit; Yukon and Double Yukon build down in alternating
        // colours.
        if (CurrentGame == GG_RUSSIAN_SOLITAIRE) {
            sr2.TableauRule = GS_SAME_SUIT_DOWN;
        } else {
            sr2.TableauRule = GS_ALTERNATE_DOWN;
        }
        // Empty tableaus accept only Kings, and the space rank is set to match.
        sr2.TableauSpaceRule = GS_SPACE_KING_ONLY;
        GenCurrent.Vars.TableauSpaceRank = (sbyte)Cards.Rank.King;

        SetSelectionFunc(YukonSelection);
        SetAutoplayFunc(StdAutoplay);
        
        GenCurrent.Vars.RemoveDeckAfterDeal = true; // it's only use is to deal the cards, shuffled at round of 7
        GenCurrent.Vars.TableauShowSpaces = true;
        
        // Double Yukon uses its own layout-driven deal, a deck at the near left, eight foundations
        // for two packs and ten tableaus.
        if (CurrentGame == GG_DOUBLE_YUKON) {
            SetDealSetupFunc(DoubleYukonSetupDeal);
            
            StdSetDeckPos(GTL.NearLeftX, GTL.FndNearerTopY, 2);
            StdSetNFoundationsPosition(8, 13, GTL.NearRightX, GTL.FndNearerTopY, _loadCards.CardWidth*0.03f, 0, 2, 1, Cards.Rank.AceLow);
            StdSetNTableausPosition(10, 0, GTL.TabNearerTopY, _loadCards.CardWidth*0.02f);
        } else {
            SetDealSetupFunc(YukonSetupDeal);
            // Mobile landscape puts the foundations at the right and uses the foundation row
            // height for the tableaus; other layouts, tablet included, stack foundations above the
            // tableaus.
            if (IsMobileLayout() && IsLandscapeLayout() ) {
                StdSetNFoundationsPosition(4, 13, GTL.AtRightX, 0, 0, _loadCards.CardHeight*0.03f, 1, 1, Cards.Rank.AceLow);
                StdSetNTableausPosition(7, 0, GTL.FndY, GGLX_CW(0));
                StdSetDeckPos(-GenCurrent.Foundations[3]._vars.Pos.X, GTL.FndY, 2);
            } else { // also tablet
                StdSetNFoundationsPosition(4, 13, 0, GTL.FndY, _loadCards.CardWidth*0.03f, 0, 1, 1, Cards.Rank.AceLow);
                StdSetNTableausPosition(7, 0, GTL.TabY, GGLX_CW(0));
                StdSetDeckPos(GTL.NearLeftX, GTL.FndY, 2);
            }
        }
        FinishedInit();
    }

    /// <summary>
    /// Gives each deal slot its tableau and face-up state from _yukonLayout. Slots are numbered in
    /// the order that non-zero cells are met, so the layout controls both pile sizes and how the
    /// cards are interleaved.
    /// </summary>
    public bool YukonSetupDeal(int v1, int v2, sbyte checkOnly) {
        Deal deal = GenCurrent.Deal;

        if (!GenCurrent.InitOk || deal.Cards.Length <= 0) {
            return false; // catch whilst initialising
        }
        if (GenCurrent.Deck._vars.NumCards < deal.Cards.Length) {
            return false; // fail safe
        }
        int i, j;
        int dealed = 0;

        // The loop walks 11 rows by 7 columns of _yukonLayout. A 0 cell is
        // skipped, 2 deals face up and any other non-zero value face down. The count of non-zero
        // cells must equal the deal size.
        for (i=0; i<11; i++) {
            for (j=0; j<7; j++) {
                // Walking row by row means that consecutive slots go across the columns; if a row
                // has all seven cells non-zero, it takes seven consecutive slots on tableaus 0..6.
                if (_yukonLayout.Rows[i].Values[j] != 0) {
                    deal.Place[dealed] = GP_TABLEAU+j;
                    if (_yukonLayout.Rows[i].Values[j] == 2) {
                        deal.Cards[dealed].FaceUp = true;
                    } else {
                        deal.Cards[dealed].FaceUp = false;
                    }
                    dealed++;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Tries tableau pickup or drop first, then foundation pickup or drop. It returns true whether
    /// or not the foundation handler acted.
    /// </summary>
    public bool YukonSelection(sbyte button, bool down, sbyte checkOnly) {
        if (StdSelectionPickupOrDrop(button, down, checkOnly, GP_TABLEAU)) {
            return true;
        }
        StdSelectionPickupOrDrop(button, down, checkOnly, GP_FOUNDATION);
        return true;
    }

    public void DoubleYukonSetup() {
        YukonSetup(); // same as yukon but with a parameter, see deal
    }
    
    /// <summary>
    /// Same scheme as YukonSetupDeal but read from _doubleYukonLayout: a 0 cell is skipped, 2 deals
    /// face up and any other non-zero value deals face down.
    /// </summary>
    public bool DoubleYukonSetupDeal(int v1, int v2, sbyte checkOnly) {
        Deal deal = GenCurrent.Deal;

        if (!GenCurrent.InitOk || deal.Cards.Length <= 0) {
            return false; // catch whilst initialising
        }
        if (GenCurrent.Deck._vars.NumCards < deal.Cards.Length) {
            return false; // fail safe
        }
        int i, j;
        int dealed = 0;

        // The bounds are 15 rows by 10 columns,
        // matching the 10 tableaus of Double Yukon.
        for (i=0; i<15; i++) {
            for (j=0; j<10; j++) {
                if (_doubleYukonLayout.Rows[i].Values[j] != 0) {
                    deal.Place[dealed] = GP_TABLEAU+j;
                    if (_doubleYukonLayout.Rows[i].Values[j] == 2) {
                        deal.Cards[dealed].FaceUp = true;
                    } else {
                        deal.Cards[dealed].FaceUp = false;
                    }
                    dealed++;
                }
            }
        }
        return true;
    }

    public void RussianSolitaireSetup() { // almost same as Yukon
        YukonSetup();
    }
	
	#endregion
}
}

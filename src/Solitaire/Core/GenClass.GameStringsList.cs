/*
 * Builds a catalogue of rule descriptions for the solitaire games listed here and stores it in the
 * shared genGameStrings field of the partial class. Each game is a GenGameString2 holding a
 * display name, an objective key and a list of GenGameRule2 rows. Each row carries a title key, an
 * integer count, a placement key and an array of rule-token keys such as Rule_BuildDownAltCol,
 * which are identifiers rather than prose. CreateGenGameStringsList needs an empty list: it
 * refuses to run twice, appends the games in the order written, then checks the total against
 * GG_TOTAL_NUM_GAMES. Its bool result reports whether both checks passed, and each failure is also
 * reported through Engine.Log.
 */
using System;
using System.Collections.Generic;

namespace Solitaire.Core
{
    public partial class GenClass
    {
        /// <summary>
        /// Fills genGameStrings once and reports success. It returns false without adding anything
        /// when the list already holds entries. It also returns false, after adding everything,
        /// when the final count differs from GG_TOTAL_NUM_GAMES; in that case the added entries
        /// stay in the list, so a later call stops at the first guard instead of retrying. It
        /// returns true only when all 125 entries below went into an empty list and that total
        /// equals the constant. Nothing is sorted or removed, so the list order is exactly the
        /// order of the Add calls.
        /// </summary>
        private bool CreateGenGameStringsList()
        {
            // Any existing entry counts as proof that setup already ran. The contents are not
            // compared, so a single entry already in the list blocks the whole catalogue from
            // being added.
            if (genGameStrings.Count > 0)
            {
                // The error is logged with a null argument and the method stops at once. This
                // keeps a second call from appending a second copy of every game, which would
                // double the list and make the final count check fail.
                Engine.Log.ErrorAlreadySetup(null);
                // Returning false tells the caller that nothing was built on this call; the list
                // keeps exactly what it held before.
                return false;
            }

            // Every entry follows the same shape. Name is the display name, Object is the
            // objective key, and Rules holds one GenGameRule2 per area of the layout or per note.
            // The three constructor arguments are a title key, a count and a placement key. Tokens
            // is assigned by the object initializer after the constructor has run. Accordion has a
            // single row and shares both its Object key and its tableau token with Spiral further
            // down.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Accordion",
                Object = "Obj_FormOnePileFromAllCardsInTableau",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_Tableau", 0, "RulePlace_Center") 
                    { 
                        // The count is 0 here, as on every row whose title has no count in it.
                        // Count-style titles such as NTableauCols, NFoundationPiles, NCells, NFans
                        // and NReservePiles always get a positive number in this file. Tableau,
                        // 1FoundationPile, Stock, Waste, Reserve, ReserveCol, Redeal, Note and
                        // Author titles always get 0.
                        Tokens = new string[] {"Rule_AccordianTableau"}},
                },
            }
            );

            // Aces Up is one of three entries with a RuleTitle_1FoundationPile row; the other two
            // are Golf and Tri-Peaks. The single pile is named in the title key itself, so the
            // integer stays 0. Its objective key, Obj_AcesUp, is used by no other entry.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Aces Up",
                Object = "Obj_AcesUp",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_1FoundationPile", 0, "RulePlace_TopLeft") 
                    { 
                        // Rule_AcesUpFoundation appears only here. The four tableau columns come
                        // next, then a stock row whose token, Rule_ClickDeal1CardEachTab, is also
                        // Giant's stock token. Twenty uses the separate key
                        // Rule_ClickDeal1CardEachTabPile, and changing one of these strings does
                        // not affect the other.
                        Tokens = new string[] {"Rule_AcesUpFoundation"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 4, "RulePlace_TopCenter") 
                    { 
                        Tokens = new string[] {"Rule_AcesUpTableaus"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardEachTab"}},
                },
            }
            );

            // Agnes Bernauer and Agnes Sorel share the same four row titles, counts and
            // placements. They also share the same foundation, stock and reserve tokens, and
            // differ only in the tableau row's token list. A renamed shared key therefore has to
            // be changed in both entries.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Agnes Bernauer",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        // Rule_DealSetFndRank comes first and
                        // Rule_BuildUpInSuitFromRankWrapUntil13 second. The same pair appears in
                        // this order for Agnes Sorel, Canfield and New York. Blondes And Brunettes
                        // instead puts Rule_DealSetFndRank second, after Rule_BuildUpAltCol.
                        Tokens = new string[] {"Rule_DealSetFndRank", "Rule_BuildUpInSuitFromRankWrapUntil13"} },
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol", "Rule_MoveOneCardOrGroupTab", "Rule_SpacesFilledWithRankLowerFndBase"} },
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickToDeal1CardEachReservePile"} },
                    new GenGameRule2("RuleTitle_NReservePiles", 7, "RulePlace_AboveTableau") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"} },
                },
            }
            );

            // The tableau here swaps Rule_BuildDownAltCol for Rule_BuildDownSameCol and
            // Rule_SpacesFilledWithRankLowerFndBase for Rule_SpacesNotFilled.
            // Rule_MoveOneCardOrGroupTab stays in the middle, and every other row matches Agnes
            // Bernauer key for key.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Agnes Sorel",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        // The foundation row has the count 4, RulePlace_TopRight and the same two
                        // tokens as Agnes Bernauer. Neither Agnes entry uses the plain ace-to-king
                        // foundation token.
                        Tokens = new string[] {"Rule_DealSetFndRank", "Rule_BuildUpInSuitFromRankWrapUntil13"} },
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownSameCol", "Rule_MoveOneCardOrGroupTab", "Rule_SpacesNotFilled"} },
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickToDeal1CardEachReservePile"} },
                    new GenGameRule2("RuleTitle_NReservePiles", 7, "RulePlace_AboveTableau") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"} },
                },
            }
            );

            // The four rows are listed in the same top-to-bottom order as their placements:
            // foundations at RulePlace_Top, reserve piles at RulePlace_Center and the tableau at
            // RulePlace_Bottom. The stock, at RulePlace_Left, comes last. Its only token,
            // Rule_ClickDealAlgerianPatience, belongs to this entry alone.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Algerian Patience",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        // Rule_TwentyFnd is the sole foundation token here. It is also the
                        // foundation token of Colorado, Crazy Quilt, Crazy Quilt (Easier), Cresent
                        // and Twenty, and every one of those rows has a count of 8.
                        Tokens = new string[] {"Rule_TwentyFnd"}},
                    new GenGameRule2("RuleTitle_NReservePiles", 6, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 8, "RulePlace_Bottom") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpOrDownInSuit", "Rule_OneCardOnlyMoved", "Rule_SpacesFilledWithAnyCard"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_Left") 
                    { 
                        Tokens = new string[] {"Rule_ClickDealAlgerianPatience"}},
                },
            }
            );

            // Alternations and Breakwater have the same four rows, counts and placements, and the
            // same foundation, stock and waste tokens. Their tableau lists differ only in the
            // first token: Rule_BuildDownAltCol here and Rule_BuildDownAnySuit there.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Alternations",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        // This row, eight foundations at RulePlace_Top with
                        // Rule_BuildUpInSuitFromAceToKing, is repeated exactly in Breakwater,
                        // Double Klondike, Double Yukon, Gargantua, Harp, Interchange, Steps and
                        // Unlimited.
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol", "Rule_MoveOneCardOrGroupTab", "Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_Right") 
                    { 
                        Tokens = new string[] {"Rule_ClickToDeal1CardToWaste"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BelowStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Australian Patience and its easier variant share every row except the stock. The
            // easier entry appends Rule_ClickEmptyMoveWasteToStock and Rule_CanBeDoneUnlimtedTimes
            // after the single Rule_ClickToDeal1CardToWaste token used here.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Australian Patience",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        // The tableau row that follows uses Rule_BuildDownInSuit,
                        // Rule_MoveAnyGroupToOtherTab and Rule_SpacesFilledWithKingOrKingGroup,
                        // the same three tokens as Russian Solitaire. This entry also has stock
                        // and waste rows, which Russian Solitaire lacks.
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit", "Rule_MoveAnyGroupToOtherTab", "Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens=new string[] {"Rule_ClickToDeal1CardToWaste"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // The (Easier) suffix makes this a separate catalogue item with its own list and
            // arrays. Nothing links it to the base game, so a change to the base entry's rows must
            // be copied here by hand.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Australian Patience (Easier)",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        // Only the stock row's token list differs from the entry above. Its two
                        // extra tokens come after Rule_ClickToDeal1CardToWaste, which stays first.
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit", "Rule_MoveAnyGroupToOtherTab", "Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens=new string[] {"Rule_ClickToDeal1CardToWaste", "Rule_ClickEmptyMoveWasteToStock", "Rule_CanBeDoneUnlimtedTimes"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Baker's Dozen has just two rows, four foundations at RulePlace_Right and thirteen
            // tableau columns, with no stock or waste. Good Measure further down has the same
            // titles, placements and tokens but ten columns.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Baker's Dozen",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Right") 
                    { 
                        // In the tableau list that follows, Rule_AfterDealKingsBottomTab is last.
                        // The same token is also last in the tableau lists of Cruel, Good Measure
                        // and Perseverance.
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 13, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit", "Rule_TopAvailPlay", "Rule_SpacesNotFilled", "Rule_AfterDealKingsBottomTab"}},
                },
            }
            );

            // Baker's Game has FreeCell's counts and placements: four foundations at
            // RulePlace_TopRight, four cells at RulePlace_TopLeft and eight columns at
            // RulePlace_Center. Its tableau starts with Rule_BuildDownInSuit instead of
            // Rule_BuildDownAltCol. It also carries a second note row holding Rule_BakersGameNote.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Baker's Game",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        // The notes here use the numbered titles RuleTitle_Note1 and
                        // RuleTitle_Note2, while entries with one note, such as FreeCell, use the
                        // plain RuleTitle_Note. Both note rows pass a count of 0 and an empty
                        // placement.
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NCells", 4, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_EachCellCanHoldOneCard"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 8, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit", "Rule_GroupsInSeqCanMoveIfFreeCells", "Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Note1", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteMoveGroupIsShortcutSeeTabRule"}},
                    new GenGameRule2("RuleTitle_Note2", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_BakersGameNote"}},
                },
            }
            );

            // Baroness is the only entry with a RuleTitle_NPiles row, and the only one with a
            // RuleTitle_Note3 row. Its stock token, Rule_ClickDealOneCardFaceUpEachPile, is a
            // different key from the tableau deal tokens such as Rule_ClickDeal1CardFaceUpEachTab.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Baroness",
                Object = "Obj_PairAllCardsRankAddsTo13",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NPiles", 5, "RulePlace_Top") 
                    { 
                        // Baroness shares the objective key Obj_PairAllCardsRankAddsTo13 and the
                        // note token Rule_PairIsRanksAddTo13AndKing with Giza, Pyramid A, Pyramid
                        // B and Tut's Tomb. Fourteen Out uses its own pair of keys ending in 14.
                        Tokens = new string[] {"Rule_TopEachPileAvail"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_ClickDealOneCardFaceUpEachPile"}},
                    new GenGameRule2("RuleTitle_Note1", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_PairIsRanksAddTo13AndKing"}},
                    new GenGameRule2("RuleTitle_Note2", 0, "") 
                    { 
                        Tokens = new string[] {"Rule_BaronessNote2"}},
                    new GenGameRule2("RuleTitle_Note3", 0, "") 
                    { 
                        Tokens = new string[] {"Rule_BaronessNote3"}},
                },
            }
            );

            // Beleaguered Castle is the only entry titled RuleTitle_NFanRows, with eight fan rows
            // at RulePlace_Sides and the foundations at RulePlace_Center. It has no stock, waste
            // or cell row.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Beleaguered Castle",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Center") 
                    { 
                        // The fan row that follows ends with the same two tokens as Castles in
                        // Spain's tableau, Rule_TopAvailPlay and Rule_SpacesFilledWithAnyCard.
                        // Only the first token differs: Rule_BuildDownAnySuit here and
                        // Rule_BuildDownAltCol there.
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NFanRows", 8, "RulePlace_Sides") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit", "Rule_TopAvailPlay", "Rule_SpacesFilledWithAnyCard"}},
                },
            }
            );

            // Black Hole has its own objective key, Obj_BlackHole, and its own titles,
            // RuleTitle_BlackHole and a fans row at RulePlace_AroundBlackHole with a count of 17.
            // Unlike most entries it opens with a note row. Blondes And Brunettes, Grandfather's
            // Clock, Queen of Italy and Fourteen Out also open with one.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Black Hole",
                Object = "Obj_BlackHole",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        // Rule_CardsAreWrapped is the only token in this opening row. Golf puts
                        // the same token inside its foundation row, while Cresent and Tri-Peaks
                        // put it in a note row at the end.
                        Tokens = new string[] {"Rule_CardsAreWrapped"}},
                    new GenGameRule2("RuleTitle_BlackHole", 0, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_AlwaysStartWithAceSpades", "Rule_BuildUpOrDownAnySuit"}},
                    new GenGameRule2("RuleTitle_NFans", 17, "RulePlace_AroundBlackHole") 
                    { 
                        Tokens = new string[] {"Rule_BlackHoleFan"}},
                    new GenGameRule2("RuleTitle_Author", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_InventedByAlanGrey"}},
                },
            }
            );

            // BlindAlleys has six tableau columns. Its stock list, Rule_ClickTurn1ToWaste,
            // Rule_ClickEmptyMoveWasteToStock and Rule_CanBeDoneOnlyOneTime in that order, is
            // repeated in Crazy Quilt, Forty and Eight, Gargantua and Steps.
            genGameStrings.Add(new GenGameString2
            {
                Name = "BlindAlleys",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        // Four foundations at RulePlace_TopRight with
                        // Rule_BuildUpInSuitFromAceToKing is a foundation row repeated in
                        // Klondike, FreeCell, Easthaven, Yukon, Westcliff and others.
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 6, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol", "Rule_MoveOneOrGroupToTabOrSpace", "Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste", "Rule_ClickEmptyMoveWasteToStock", "Rule_CanBeDoneOnlyOneTime"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Blondes And Brunettes and Queen of Italy share the same six row titles in the same
            // order, with eight foundations at RulePlace_Center and nine columns at
            // RulePlace_Bottom. Their reserve and stock placements are swapped: reserve at
            // RulePlace_TopLeft and stock at RulePlace_TopRight here, the reverse there. Their
            // foundation and tableau tokens also differ.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Blondes And Brunettes",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        // This note row passes an empty placement. So does every Note, Note1,
                        // Note2, Note3 and Author row in the file.
                        Tokens = new string[] {"Rule_CardsAreWrapped"}},
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpAltCol", "Rule_DealSetFndRank"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 9, "RulePlace_Bottom") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol", "Rule_TopAvailPlayTabOrFnd", "Rule_SpacesFilledFromStockOrWasteIfStockEmpty"}},
                    new GenGameRule2("RuleTitle_Reserve", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayFnd"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Breakwater's stock is at RulePlace_Right with the waste at RulePlace_BelowStock, the
            // same arrangement as Alternations and Unlimited. Interchange puts its stock at
            // RulePlace_Left instead.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Breakwater",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        // The foundation row matches Alternations exactly. Each entry builds its
                        // own arrays, so editing the tokens here leaves Alternations unchanged.
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit", "Rule_MoveOneCardOrGroupTab", "Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_Right") 
                    { 
                        Tokens = new string[] {"Rule_ClickToDeal1CardToWaste"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BelowStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Brigade has a single reserve column titled RuleTitle_ReserveCol at RulePlace_Left
            // with Rule_EachCardIncBotAvailPlayFndTab. Stonewall has the same reserve row, and
            // Flower Garden uses the same token at the placement RulePlace_TheBouquet.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Brigade",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        // The tableau row that follows, Rule_BuildDownAnySuit,
                        // Rule_OneCardOnlyMoved and Rule_SpacesFilledWithAnyCard, matches Flower
                        // Garden's tokens. The count and placement differ: 7 at RulePlace_Center
                        // here, 6 at RulePlace_TheGarden there.
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit", "Rule_OneCardOnlyMoved", "Rule_SpacesFilledWithAnyCard"}},
                    new GenGameRule2("RuleTitle_ReserveCol", 0, "RulePlace_Left") 
                    { 
                        Tokens = new string[] {"Rule_EachCardIncBotAvailPlayFndTab"}},
                },
            }
            );

            // Bristol has eight fans, a stock at RulePlace_BottomLeft and three reserve piles at
            // RulePlace_Bottom. The digit 3 inside Rule_ClickTurn1CardTo3ResPiles matches the
            // count of 3 on the NReservePiles row. The key is fixed text, so changing that count
            // leaves the key as it is.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Bristol",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Top") 
                    { 
                        // Rule_BuildUpAnySuitFromAceToKing, with AnySuit rather than InSuit, is
                        // also the foundation token of Kings and Sir Tommy.
                        Tokens = new string[] {"Rule_BuildUpAnySuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NFans", 8, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit", "Rule_OneCardAvailPlayFanFnd", "Rule_SpacesNotFilled"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_BottomLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1CardTo3ResPiles"}},
                    new GenGameRule2("RuleTitle_NReservePiles", 3, "RulePlace_Bottom") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayFndFan"}},
                },
            }
            );

            // Buffalo Bill has 26 fans, the largest fan count in the file, and eight cells at
            // RulePlace_Bottom. Its cell token, Rule_EachCellCanHoldOneCardAvailPlayFnd, is a
            // different key from the Rule_EachCellCanHoldOneCard used by FreeCell and similar
            // entries.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Buffalo Bill",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        // Rule_BuildLeftFourAKRightFourKA appears only on rows with a count of 8:
                        // here, and in Cicely, La Nivernaise and Tournament. The other three
                        // follow it with Rule_TopAvailPlay; Buffalo Bill uses it alone.
                        Tokens = new string[] {"Rule_BuildLeftFourAKRightFourKA"}},
                    new GenGameRule2("RuleTitle_NFans", 26, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_NoBuilding", "Rule_OneCardAvailPlayCellFnd"}},
                    new GenGameRule2("RuleTitle_NCells", 8, "RulePlace_Bottom") 
                    { 
                        Tokens = new string[] {"Rule_EachCellCanHoldOneCardAvailPlayFnd"}},
                },
            }
            );

            // Calculation's stock row at RulePlace_Right holds only Rule_TopAvailPlayTabOrFnd and
            // no deal token, the same stock row as Sir Tommy. Both entries have four foundations
            // at RulePlace_Top and four columns at RulePlace_Center.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Calculation",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Top") 
                    { 
                        // Rule_BuildUpAnySuit and Rule_Calculation occur only in this entry. The
                        // other any-suit foundation rows use the longer
                        // Rule_BuildUpAnySuitFromAceToKing.
                        Tokens = new string[] {"Rule_BuildUpAnySuit", "Rule_Calculation"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 4, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildAnyOrderOrSuit", "Rule_TopAvailPlayFnd"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_Right") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Canfield has six rows: foundations at RulePlace_TopLeft, then stock, waste, reserve
            // and tableau, and finally a note holding Rule_CanfieldNote. Its three stock tokens
            // are the same keys, in the same order, as Klondike's. The waste and the reserve both
            // hold Rule_TopAvailPlayTabOrFnd.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Canfield",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopLeft") 
                    { 
                        // The deal-set token comes before the wrap token, the same order as in
                        // both Agnes entries and New York.
                        Tokens = new string[] {"Rule_DealSetFndRank", "Rule_BuildUpInSuitFromRankWrapUntil13"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn3ToWaste", "Rule_ClickEmptyMoveWasteToStock", "Rule_CanBeDoneUnlimtedTimes"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                    new GenGameRule2("RuleTitle_Reserve", 0, "RulePlace_BottomRight") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 4, "RulePlace_BottomLeft") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol", "Rule_MoveOneCardOrGroupTab"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_CanfieldNote"}},
                },
            }
            );

            // Castles in Spain has Baker's Dozen's titles, counts and placements: four foundations
            // at RulePlace_Right and thirteen columns at RulePlace_Center. The tableau tokens
            // differ: Rule_BuildDownAltCol and Rule_SpacesFilledWithAnyCard here, against
            // Rule_BuildDownAnySuit, Rule_SpacesNotFilled and Rule_AfterDealKingsBottomTab there.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Castles in Spain",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Right") 
                    { 
                        // The same foundation row, four piles at RulePlace_Right with the
                        // ace-to-king token, appears in Baker's Dozen, Cruel, Eight Off, Good
                        // Measure, Martha and Perseverance.
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 13, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol", "Rule_TopAvailPlay", "Rule_SpacesFilledWithAnyCard"}},
                },
            }
            );

            // Chinese Solitaire and its easier variant differ only in the last tableau token:
            // Rule_SpacesFilledWithKingOrKingGroup here, Rule_SpacesFilledWithAnyCardOrGroup
            // there. The same single swap separates Klondike, Scorpion, Scorpion II and Double
            // Scorpion from their easier variants.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Chinese Solitaire",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopLeft") 
                    { 
                        // The foundations are at RulePlace_TopLeft and the stock at
                        // RulePlace_TopRight, the reverse of Klondike, which has its foundations
                        // at TopRight and its stock at TopLeft.
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol", "Rule_MoveGroupAnySeq", "Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste","Rule_ClickEmptyMoveWasteToStock","Rule_CanBeDoneUnlimtedTimes"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Apart from the space token, every key, count and placement here is the same as in
            // the entry above.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Chinese Solitaire (Easier)",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol", "Rule_MoveGroupAnySeq", "Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste","Rule_ClickEmptyMoveWasteToStock","Rule_CanBeDoneUnlimtedTimes"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Cicely shares its foundation row, its eight cells at RulePlace_Sides and
            // Rule_TournamentNote with Tournament and La Nivernaise. Its tableau has eight columns
            // with Rule_BuildUpOrDownInSuit, where those two have six with Rule_NoBuilding. Its
            // stock row has only Rule_ClickToDeal4CardsEachTab, without the redeal and two-times
            // tokens the other two add.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Cicely",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        // The cell row that follows ends with Rule_OneCardAvailPlayTabFnd.
                        // Tournament and La Nivernaise end their cell rows with
                        // Rule_OneCardAvailPlayFnd instead.
                        Tokens = new string[] {"Rule_BuildLeftFourAKRightFourKA", "Rule_TopAvailPlay"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 8, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpOrDownInSuit", "Rule_OneCardAvailPlayCellFnd", "Rule_SpacesTournament"}},
                    new GenGameRule2("RuleTitle_NCells", 8, "RulePlace_Sides") 
                    { 
                        Tokens = new string[] {"Rule_EachCellCanHoldOneCard", "Rule_OneCardAvailPlayTabFnd"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_ClickToDeal4CardsEachTab"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_TournamentNote"}},
                },
            }
            );

            // Clock has a single row that passes RulePlace_TheClock as its first argument, with an
            // empty third argument. Grandfather's Clock passes the same key as the placement of
            // its foundation row. Obj_Clock and Rule_Clock are used by this entry alone.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Clock",
                Object = "Obj_Clock",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RulePlace_TheClock", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_Clock"}},
                },
            }
            );

            // Coleopter's waste row is the only one with Rule_TopAvailPlayTab, and its foundation
            // row alone adds Rule_FndFilledOnlyFromTabUnderFnd. Its stock has just
            // Rule_ClickTurn1ToWaste, with no recycle or limit tokens.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Coleopter",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        // The tableau row that follows opens with Rule_BuildDownAnySuit and
                        // Rule_HoweverOnlyGroupInSuitMovedTogether. Spider, Spider Trap and the
                        // Spiderette entries open with the same pair.
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing", "Rule_FndFilledOnlyFromTabUnderFnd"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 8, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit", "Rule_HoweverOnlyGroupInSuitMovedTogether", "Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BelowStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTab"}},
                },
            }
            );

            // Colorado's twenty tableau columns have an empty placement. The stock at
            // RulePlace_BottomRight has only Rule_TopAvailPlayTabOrFnd, and the foundation row
            // carries Rule_TapToMoveCardFromTheStock after Rule_TwentyFnd.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Colorado",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Right") 
                    { 
                        // The tableau row that follows ends with Rule_SpacesFilledAutoFromStock,
                        // the same space token Twenty uses. Colorado and Twenty also share
                        // Rule_TwentyFnd with a count of 8.
                        Tokens = new string[] {"Rule_TwentyFnd","Rule_TapToMoveCardFromTheStock"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 20, "" ) 
                    { 
                        Tokens = new string[] {"Rule_ColoradoTableau","Rule_SpacesFilledAutoFromStock"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_BottomRight") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Crazy Quilt and its easier variant differ only in the last stock token:
            // Rule_CanBeDoneOnlyOneTime here, Rule_CanBeDoneOnlyTwoTimes there. RuleTitle_Quilt
            // and Rule_Quilt appear in these two entries only.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Crazy Quilt",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        // The waste row at RulePlace_TopRight holds only Rule_TopAvailPlayFnd, as
                        // do the waste rows of Osmosis and Peek. Most other waste rows hold
                        // Rule_TopAvailPlayTabOrFnd.
                        Tokens = new string[] {"Rule_TwentyFnd"}},
                    new GenGameRule2("RuleTitle_Quilt", 0, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_Quilt"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_Right") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste","Rule_ClickEmptyMoveWasteToStock","Rule_CanBeDoneOnlyOneTime"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayFnd"}},
                },
            }
            );

            // Only the third stock token differs from the entry above; placements, counts and all
            // other tokens are the same.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Crazy Quilt (Easier)",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_TwentyFnd"}},
                    new GenGameRule2("RuleTitle_Quilt", 0, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_Quilt"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_Right") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste","Rule_ClickEmptyMoveWasteToStock","Rule_CanBeDoneOnlyTwoTimes"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayFnd"}},
                },
            }
            );

            // Cresent places eight foundations at RulePlace_Center and twenty tableau piles at
            // RulePlace_Sides. Its stock at RulePlace_Bottom holds Rule_CresentStock and a
            // three-times limit, and the wrap note comes last.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Cresent",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Center") 
                    { 
                        // Rule_CanBeDoneThreeTimes also ends Harp's stock row and Gaps' redeal
                        // row. The other limit tokens in the file are Rule_CanBeDoneOnlyOneTime,
                        // Rule_CanBeDoneOnlyTwoTimes and Rule_CanBeDoneUnlimtedTimes.
                        Tokens = new string[] {"Rule_TwentyFnd"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 20, "RulePlace_Sides") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpOrDownInSuit","Rule_TopAvailPlayTabOrFnd","Rule_SpacesNotFilled"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_Bottom") 
                    { 
                        Tokens = new string[] {"Rule_CresentStock","Rule_CanBeDoneThreeTimes"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_CardsAreWrapped"}},
                },
            }
            );

            // Cruel has no stock. Its RuleTitle_Redeal row at RulePlace_TopRight holds
            // Rule_PerseveranceRedeal with no limit token, while Perseverance pairs the same token
            // with Rule_CanBeDoneOnlyTwoTimes. Both entries have twelve columns.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Cruel",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Right") 
                    { 
                        // In the tableau list that follows, Rule_SpacesNotFilled comes before
                        // Rule_TopAvailPlayTab. Baker's Dozen lists its play token before its
                        // space token.
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 12, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_SpacesNotFilled","Rule_TopAvailPlayTab","Rule_AfterDealKingsBottomTab"}},
                    new GenGameRule2("RuleTitle_Redeal", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_PerseveranceRedeal"}},
                },
            }
            );

            // Curds and Whey shares Obj_8SetsOf13DownInSuitWithinTableau with its easier variant
            // only. Its thirteen-column tableau row has an empty placement, and it closes with an
            // author row.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Curds and Whey",
                Object = "Obj_8SetsOf13DownInSuitWithinTableau",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 13, "" ) 
                    { 
                        // Rule_BuitDownInSuitOrOfSameRank and Rule_MoveGroupDownInSuitOrSameRank
                        // appear only in the two Curds and Whey entries.
                        Tokens = new string[] {"Rule_BuitDownInSuitOrOfSameRank","Rule_MoveGroupDownInSuitOrSameRank","Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Author", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_InventedByAlanGrey"}},
                },
            }
            );

            // This is the easier variant. It differs in the tableau count, in allowing any card
            // or group into spaces, and in having no author note.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Curds and Whey (Easier)",
                Object = "Obj_8SetsOf13DownInSuitWithinTableau",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 10, "" ) 
                    { 
                        // The first two tokens are the same keys as in the entry above, so both
                        // entries must change together if either key is renamed.
                        Tokens = new string[] {"Rule_BuitDownInSuitOrOfSameRank","Rule_MoveGroupDownInSuitOrSameRank","Rule_SpacesFilledWithAnyCardOrGroup"}},
                },
            }
            );

            // Double Easthaven has nine tableau columns and eight foundations.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Double Easthaven",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        // Triple Easthaven has the same three row titles, placements and tokens,
                        // with 12 foundations and 12 columns. Easthaven has four foundations at
                        // RulePlace_TopRight and uses Rule_MoveOneOrGroupToTabOrSpace as its
                        // middle tableau token.
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 9, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol", "Rule_MoveOneCardOrGroupTab", "Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardFaceUpEachTab"}},
                },
            }
            );

            // Double Klondike keeps Klondike's row titles and its stock and waste tokens. It has
            // eight foundations at RulePlace_Top and nine columns, and uses
            // Rule_MoveOneCardOrGroupTab where Klondike has Rule_MoveOneOrGroupToTabOrSpace.
            // Triple Klondike repeats this entry with 12 foundations and 13 columns.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Double Klondike",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        // Gargantua has the same foundation and tableau rows as this entry. Its
                        // stock is at RulePlace_TopRight with a one-time limit, instead of
                        // RulePlace_TopLeft with the unlimited token.
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 9, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_MoveOneCardOrGroupTab","Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn3ToWaste","Rule_ClickEmptyMoveWasteToStock","Rule_CanBeDoneUnlimtedTimes"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Double Scorpion has ten columns and no stock or reserve row, while Scorpion has
            // seven columns and a reserve. Both use Rule_NoteFullSuitNoCoverAutoRemove; the Spider
            // entries use Rule_NoteFullSuitAutoRemove.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Double Scorpion",
                Object = "Obj_8SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 10, "RulePlace_Center") 
                    { 
                        // The tableau tokens are the same three as in Scorpion, Scorpion II and
                        // Three Blind Mice.
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_MoveGroupAnySeq","Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitNoCoverAutoRemove"}},
                },
            }
            );

            // Only the space token differs from Double Scorpion: any card or group instead of a
            // king or king group.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Double Scorpion (Easier)",
                Object = "Obj_8SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 10, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_MoveGroupAnySeq","Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitNoCoverAutoRemove"}},
                },
            }
            );

            // Double Yukon has Yukon's three tableau tokens, with eight foundations at
            // RulePlace_Top and ten columns. Yukon has four foundations at RulePlace_TopRight and
            // seven columns.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Double Yukon",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 10, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_MoveAnyGroupToOtherTab","Rule_SpacesFilledWithKingOrKingGroup"}},
                },
            }
            );

            // Rule_ClickDeal1CardFaceUpEachTab is also the stock token of Double and Triple
            // Easthaven, Miss Milligan, Rouge et Noir, Spider, the three Spider suit entries,
            // Spider Trap, Spider Triple Deck and the Spiderette entries. None of them has a waste
            // row.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Easthaven",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_MoveOneOrGroupToTabOrSpace","Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardFaceUpEachTab"}},
                },
            }
            );

            // Eight Off has eight cells at RulePlace_Bottom and its foundations at
            // RulePlace_Right. Its tableau uses Rule_BuildDownInSuit and
            // Rule_SpacesFilledWithKingOrKingGroup, and it keeps FreeCell's single note token.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Eight Off",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Right") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NCells", 8, "RulePlace_Bottom") 
                    { 
                        Tokens = new string[] {"Rule_EachCellCanHoldOneCard"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 8, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_GroupsInSeqCanMoveIfFreeCells","Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteMoveGroupIsShortcutSeeTabRule"}},
                },
            }
            );

            // Fan, La Belle Lucie and Three Shuffles and a Draw all have 18 fans with an empty
            // placement and the same first three fan tokens. Fan ends with
            // Rule_SpacesFilledByKings and has no redeal row. The other two end with
            // Rule_SpacesNotFilled and add a redeal row.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Fan",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NFans", 18, "" ) 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_TopAvailPlay","Rule_OneCardAvailPlayFanFnd","Rule_SpacesFilledByKings"}},
                },
            }
            );

            // Flower Garden uses the placement keys RulePlace_TheGarden and RulePlace_TheBouquet
            // for its tableau and its reserve column. Brigade has the same tokens at
            // RulePlace_Center and RulePlace_Left.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Flower Garden",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 6, "RulePlace_TheGarden") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit","Rule_OneCardOnlyMoved","Rule_SpacesFilledWithAnyCard"}},
                    new GenGameRule2("RuleTitle_ReserveCol", 0, "RulePlace_TheBouquet") 
                    { 
                        Tokens = new string[] {"Rule_EachCardIncBotAvailPlayFndTab"}},
                },
            }
            );

            // Forty and Eight has eight columns and the three-token stock list ending in
            // Rule_CanBeDoneOnlyOneTime. Forty Thieves has ten columns and Rule_ClickTurn1ToWaste
            // alone.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Forty and Eight",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 8, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_OneCardOnlyMoved","Rule_SpacesFilledWithAnyCard"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste","Rule_ClickEmptyMoveWasteToStock","Rule_CanBeDoneOnlyOneTime"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Streets and Waning Moon share this entry's titles and placements. Streets opens its
            // tableau with Rule_BuildDownAltCol, and Waning Moon has 13 columns. Number Ten also
            // matches, except that its tableau keeps only a build token and a space token.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Forty Thieves",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 10, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_OneCardOnlyMoved","Rule_SpacesFilledWithAnyCard"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // The easier variant drops Rule_OneCardOnlyMoved from the tableau list, leaving two
            // tokens; nothing else changes.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Forty Thieves (Easier)",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 10, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_SpacesFilledWithAnyCard"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Fourteen Out has no layout rows at all, only two numbered notes. It is the only user
            // of the objective key and pairing token that end in 14. It shares
            // Rule_NoteCardsPairedByCombining with Giza, both Pyramid entries and Tut's Tomb.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Fourteen Out",
                Object = "Obj_PairAllCardsRankAddsTo14",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_Note1", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_PairIsRanksAddTo14"}},
                    new GenGameRule2("RuleTitle_Note2", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteCardsPairedByCombining"}},
                },
            }
            );

            // ThreeCell matches this entry except for three cells, an empty tableau placement and
            // Rule_ThreecellNote added to its note row. SeaTowers and Baker's Game also carry the
            // same shortcut note token.
            genGameStrings.Add(new GenGameString2
            {
                Name = "FreeCell",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NCells", 4, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_EachCellCanHoldOneCard"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 8, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_GroupsInSeqCanMoveIfFreeCells","Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteMoveGroupIsShortcutSeeTabRule"}},
                },
            }
            );

            // Gaps has its own objective key, Obj_Gaps, and two rows: a tableau with
            // Rule_GapsTableau and a redeal row at RulePlace_TopLeft with a three-times limit.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Gaps",
                Object = "Obj_Gaps",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_Tableau", 0, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_GapsTableau"}},
                    new GenGameRule2("RuleTitle_Redeal", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_GapsRedeal","Rule_CanBeDoneThreeTimes"}},
                },
            }
            );

            // Gargantua's stock sits at RulePlace_TopRight, while Double Klondike's is at
            // RulePlace_TopLeft, and their stock token lists differ as well.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Gargantua",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 9, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_MoveOneCardOrGroupTab","Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste","Rule_ClickEmptyMoveWasteToStock","Rule_CanBeDoneOnlyOneTime"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Giant's foundation row adds Rule_GiantFnd after the ace-to-king token. Its stock row
            // at RulePlace_TopLeft uses Rule_ClickDeal1CardEachTab, the same key as Aces Up.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Giant",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing","Rule_GiantFnd"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 8, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_MoveOneCardOrGroupTab","Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardEachTab"}},
                },
            }
            );

            // Giza's tableau row, at RulePlace_Bottom, uses Rule_PyramidTopCardPlayable, the token
            // the pyramid entries put on their waste rows. Giza has no stock or waste row, and it
            // closes with an author row holding Rule_GizaAuthor.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Giza",
                Object = "Obj_PairAllCardsRankAddsTo13",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_Pyramid", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_Pyramid"}},
                    new GenGameRule2("RuleTitle_Tableau", 0, "RulePlace_Bottom") 
                    { 
                        Tokens = new string[] {"Rule_PyramidTopCardPlayable"}},
                    new GenGameRule2("RuleTitle_Note1", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_PairIsRanksAddTo13AndKing"}},
                    new GenGameRule2("RuleTitle_Note2", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteCardsPairedByCombining"}},
                    new GenGameRule2("RuleTitle_Author", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_GizaAuthor"}},
                },
            }
            );

            // Golf and Tri-Peaks are the two entries with the singular key
            // Obj_MoveAllCardsToFoundation, and each has a single 1FoundationPile row. Both have a
            // stock at RulePlace_BottomLeft holding Rule_ClickTurn1CardToFndPile.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Golf",
                Object = "Obj_MoveAllCardsToFoundation",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_1FoundationPile", 0, "RulePlace_Bottom") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpOrDownAnySuit","Rule_CardsAreWrapped"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_GolfTab"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_BottomLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1CardToFndPile"}},
                },
            }
            );

            // Kings go to the bottom after the
            // deal.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Good Measure",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Right") 
                    { 
                        // Apart from the ten-column count, both rows are the same keys and
                        // placements as Baker's Dozen.
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 10, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit","Rule_TopAvailPlay","Rule_SpacesNotFilled","Rule_AfterDealKingsBottomTab"}},
                },
            }
            );

            // Grandfather's Clock has twelve foundations at RulePlace_TheClock with the single
            // token Rule_GClock, and eight columns at RulePlace_Left. It opens with the wrap note,
            // like Black Hole.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Grandfather's Clock",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_CardsAreWrapped"}},
                    new GenGameRule2("RuleTitle_NFoundationPiles", 12, "RulePlace_TheClock") 
                    { 
                        Tokens = new string[] {"Rule_GClock"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 8, "RulePlace_Left") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit","Rule_MoveOneWithinTabOrToFnd","Rule_SpacesFilledWithAnyCard"}},
                },
            }
            );

            // Harp's tableau puts Rule_SpacesFilledWithKingOrKingGroup before its move token,
            // Rule_MoveOneOrKingGroupToSpace, which no other entry uses. In entries such as
            // Klondike the space token comes last. The stock list ends in
            // Rule_CanBeDoneThreeTimes.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Harp",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 9, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_SpacesFilledWithKingOrKingGroup","Rule_MoveOneOrKingGroupToSpace"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste","Rule_ClickEmptyMoveWasteToStock","Rule_CanBeDoneThreeTimes"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Intelligence has 18 fans with an empty placement, like Fan, but its fan row uses
            // Rule_BuildUpOrDownInSuit and Rule_SpacesFilledAutoWith3StockCards. Its stock row at
            // RulePlace_BottomRight pairs Rule_IntelligenceStock with a two-times limit.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Intelligence",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NFans", 18, "" ) 
                    { 
                        Tokens = new string[] {"Rule_BuildUpOrDownInSuit","Rule_TopAvailPlay","Rule_OneCardAvailPlayFanFnd","Rule_SpacesFilledAutoWith3StockCards"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_BottomRight") 
                    { 
                        Tokens = new string[] {"Rule_IntelligenceStock","Rule_CanBeDoneOnlyTwoTimes"}},
                },
            }
            );

            // Interchange has Unlimited's rows except for two things: its stock is at
            // RulePlace_Left, and the stock holds only Rule_ClickToDeal1CardToWaste, without the
            // recycle and unlimited tokens.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Interchange",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_MoveOneCardOrGroupTab","Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_Left") 
                    { 
                        Tokens = new string[] {"Rule_ClickToDeal1CardToWaste"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BelowStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Kings has eight columns whose tableau row uses Rule_BuildUpOrDownAnySuit, plus a
            // closing note holding Rule_KingsNote. Its foundation token is the any-suit
            // ace-to-king key shared with Bristol and Sir Tommy.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Kings",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpAnySuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 8, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpOrDownAnySuit","Rule_TopAvailPlayTabOrFnd","Rule_SpacesFilledWithAnyCard"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_KingsNote"}},
                },
            }
            );

            // Kingsdown Eights is the only entry with a RuleTitle_NReserveCols row, with eight
            // columns at RulePlace_BottomLeft. Its stock token is
            // Rule_ClickToDeal4CardsEachReserve, and its tableau sits at RulePlace_TopLeft rather
            // than at the center.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Kingsdown Eights",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 8, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_TopAvailPlayTabOrFnd","Rule_SpacesFilledWithAnyCard"}},
                    new GenGameRule2("RuleTitle_NReserveCols", 8, "RulePlace_BottomLeft") 
                    { 
                        Tokens = new string[] {"Rule_OneCardAvailPlayTabFnd"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_BottomRight") 
                    { 
                        Tokens = new string[] {"Rule_ClickToDeal4CardsEachReserve"}},
                },
            }
            );

            // Several entries differ from Klondike in one or two rows. Klondike (Easier) changes
            // only the space token. Las Vegas Solitaire uses Rule_MoveOneCardOrGroupTab and a
            // stock holding Rule_ClickTurn1ToWaste alone. Westcliff and Thumb and Pouch also use
            // that single-token stock.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Klondike",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_MoveOneOrGroupToTabOrSpace","Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn3ToWaste","Rule_ClickEmptyMoveWasteToStock","Rule_CanBeDoneUnlimtedTimes"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Identical to Klondike except for Rule_SpacesFilledWithAnyCardOrGroup. Westcliff has
            // the same tableau row but a single-token stock.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Klondike (Easier)",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_MoveOneOrGroupToTabOrSpace","Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn3ToWaste","Rule_ClickEmptyMoveWasteToStock","Rule_CanBeDoneUnlimtedTimes"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // La Belle Lucie and Three Shuffles and a Draw differ only in the redeal row, where
            // the latter adds Rule_ShufflesRedealExtra after the same two tokens.
            genGameStrings.Add(new GenGameString2
            {
                Name = "La Belle Lucie",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NFans", 18, "" ) 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_TopAvailPlay","Rule_OneCardAvailPlayFanFnd","Rule_SpacesNotFilled"}},
                    new GenGameRule2("RuleTitle_Redeal", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_LucieRedeal", "Rule_CanBeDoneOnlyTwoTimes"}},
                },
            }
            );

            // La Nivernaise matches Tournament row for row with two exceptions. Its tableau title
            // is RuleTitle_NTableauPiles instead of RuleTitle_NTableauCols, and its stock is
            // placed at RulePlace_TopCenter instead of an empty placement.
            genGameStrings.Add(new GenGameString2
            {
                Name = "La Nivernaise",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildLeftFourAKRightFourKA","Rule_TopAvailPlay"}},
                    new GenGameRule2("RuleTitle_NTableauPiles", 6, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_NoBuilding","Rule_OneCardAvailPlayCellFnd","Rule_SpacesTournament"}},
                    new GenGameRule2("RuleTitle_NCells", 8, "RulePlace_Sides") 
                    { 
                        Tokens = new string[] {"Rule_EachCellCanHoldOneCard","Rule_OneCardAvailPlayFnd"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopCenter") 
                    { 
                        Tokens = new string[] {"Rule_ClickToDeal4CardsEachTab","Rule_PerseveranceRedeal","Rule_CanBeDoneOnlyTwoTimes"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_TournamentNote"}},
                },
            }
            );

            // The easier variant below adds Rule_ClickEmptyMoveWasteToStock and
            // Rule_CanBeDoneUnlimtedTimes to the stock; every other row is the same.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Las Vegas Solitaire",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_MoveOneCardOrGroupTab","Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // This entry differs from Klondike in the middle tableau token and in the first stock
            // token, Rule_ClickTurn1ToWaste instead of Rule_ClickTurn3ToWaste.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Las Vegas Solitaire (Easier)",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_MoveOneCardOrGroupTab","Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste","Rule_ClickEmptyMoveWasteToStock","Rule_CanBeDoneUnlimtedTimes"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Martha has twelve columns and a two-token tableau list ending in
            // Rule_SpacesFilledWithAnyOneCard, a space key no other entry uses.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Martha",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Right") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 12, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_SpacesFilledWithAnyOneCard"}},
                },
            }
            );

            // Memory and Memory 2 use the title RuleTitle_NCards with counts 26 and 52, and are
            // the only users of Obj_Memory and Rule_Memory. They differ in that count and in their
            // note token.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Memory",
                Object = "Obj_Memory",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NCards", 26, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_Memory"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_MemoryNote"}},
                },
            }
            );

            // The card count here is 52, twice Memory's 26; the note token is Rule_Memory2Note.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Memory 2",
                Object = "Obj_Memory",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NCards", 52, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_Memory"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_Memory2Note"}},
                },
            }
            );

            // Miss Milligan has a stock row holding Rule_ClickDeal1CardFaceUpEachTab and a reserve
            // row at RulePlace_BelowStock holding Rule_MissMReserve. Its tableau has only a build
            // token and a space token, with no move token.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Miss Milligan",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 8, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardFaceUpEachTab"}},
                    new GenGameRule2("RuleTitle_Reserve", 0, "RulePlace_BelowStock") 
                    { 
                        Tokens = new string[] {"Rule_MissMReserve"}},
                },
            }
            );

            // Monte Carlo has its own objective key, Obj_MonteCarlo, and two rows, each holding a
            // token that only this entry uses.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Monte Carlo",
                Object = "Obj_MonteCarlo",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_Tableau", 0, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_MonteCarloTab"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_MonteCarloStock"}},
                },
            }
            );

            // New York's tableau row has an empty placement and ends with
            // Rule_SpacesFilledFromStockOrReservePile. The stock row holds
            // Rule_TopAvailPlayTabResFnd, and three reserve piles sit at RulePlace_Left.
            genGameStrings.Add(new GenGameString2
            {
                Name = "New York",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_DealSetFndRank","Rule_BuildUpInSuitFromRankWrapUntil13"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 8, "" ) 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_OneCardAvailPlayTabFnd","Rule_SpacesFilledFromStockOrReservePile"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabResFnd"}},
                    new GenGameRule2("RuleTitle_NReservePiles", 3, "RulePlace_Left") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Number Ten has Streets' titles, placements, counts and stock, but its tableau keeps
            // only Rule_BuildDownAltCol and Rule_SpacesFilledWithAnyCard.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Number Ten",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 10, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_SpacesFilledWithAnyCard"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Osmosis and Peek are built from the same keys, counts and placements in every row.
            // Each entry creates its own lists and arrays, so editing one leaves the other
            // unchanged. Rule_OsmosisFnd is used by these two entries only.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Osmosis",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_OsmosisFnd"}},
                    new GenGameRule2("RuleTitle_NFans", 4, "RulePlace_Left") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayFnd"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_Right") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste","Rule_ClickEmptyMoveWasteToStock","Rule_CanBeDoneUnlimtedTimes"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BelowStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayFnd"}},
                },
            }
            );

            genGameStrings.Add(new GenGameString2
            {
                Name = "Peek",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_OsmosisFnd"}},
                    new GenGameRule2("RuleTitle_NFans", 4, "RulePlace_Left") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayFnd"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_Right") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste","Rule_ClickEmptyMoveWasteToStock","Rule_CanBeDoneUnlimtedTimes"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BelowStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayFnd"}},
                },
            }
            );

            // Penguin's seven cells sit at RulePlace_TheFlipper and its seven columns at
            // RulePlace_BelowCells. Its tableau shares Rule_SpacesFilledWithRankLowerFndBase with
            // Agnes Bernauer, and its author row uses the same token as Black Hole and Curds and
            // Whey.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Penguin",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Right") 
                    { 
                        Tokens = new string[] {"Rule_PenguinFnd"}},
                    new GenGameRule2("RuleTitle_NCells", 7, "RulePlace_TheFlipper") 
                    { 
                        Tokens = new string[] {"Rule_EachCellCanHoldOneCard"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_BelowCells") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_SpacesFilledWithRankLowerFndBase"}},
                    new GenGameRule2("RuleTitle_Author", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_InventedByAlanGrey"}},
                },
            }
            );

            // Perseverance's tableau uses Rule_MoveGroupDownInSuit, which Spider 1 Suit also uses.
            // Its redeal row holds Cruel's redeal token plus a two-times limit.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Perseverance",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Right") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 12, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_MoveGroupDownInSuit","Rule_SpacesNotFilled","Rule_AfterDealKingsBottomTab"}},
                    new GenGameRule2("RuleTitle_Redeal", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_PerseveranceRedeal","Rule_CanBeDoneOnlyTwoTimes"}},
                },
            }
            );

            // Poker Shuffle and Poker Square share Obj_HighScore, a 25-pile tableau at
            // RulePlace_Center, the stock token Rule_PokerStock and the scoring row. They differ
            // only in their tableau token.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Poker Shuffle",
                Object = "Obj_HighScore",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauPiles", 25, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_PokerShuffleTab"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_Right") 
                    { 
                        Tokens = new string[] {"Rule_PokerStock"}},
                    new GenGameRule2("RuleTitle_PokerHandsScoring", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_PokerHands"}},
                },
            }
            );

            genGameStrings.Add(new GenGameString2
            {
                Name = "Poker Square",
                Object = "Obj_HighScore",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauPiles", 25, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_PokerSquareTab"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_Right") 
                    { 
                        Tokens = new string[] {"Rule_PokerStock"}},
                    new GenGameRule2("RuleTitle_PokerHandsScoring", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_PokerHands"}},
                },
            }
            );

            // Pyramid A and Pyramid B differ only in the stock row. Pyramid A lists
            // Rule_PyramidTopCardPlayable before the turn and limit tokens; Pyramid B leaves it
            // out.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Pyramid A",
                Object = "Obj_PairAllCardsRankAddsTo13",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_Pyramid", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_Pyramid"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_PyramidTopCardPlayable","Rule_PyramidStockTurn","Rule_CanBeDoneOnlyTwoTimes"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_PyramidTopCardPlayable"}},
                    new GenGameRule2("RuleTitle_Note1", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_PairIsRanksAddTo13AndKing"}},
                    new GenGameRule2("RuleTitle_Note2", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteCardsPairedByCombining"}},
                },
            }
            );

            // Tut's Tomb has the same rows as this entry except for its stock tokens.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Pyramid B",
                Object = "Obj_PairAllCardsRankAddsTo13",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_Pyramid", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_Pyramid"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_PyramidStockTurn","Rule_CanBeDoneOnlyTwoTimes"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_PyramidTopCardPlayable"}},
                    new GenGameRule2("RuleTitle_Note1", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_PairIsRanksAddTo13AndKing"}},
                    new GenGameRule2("RuleTitle_Note2", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteCardsPairedByCombining"}},
                },
            }
            );

            // Queen of Italy's tableau row has four tokens, with Rule_QueenItalyTab between the
            // build token and the play token. Its foundation row pairs Rule_BuildUpAltCol with
            // Rule_QueenItalyFnd.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Queen of Italy",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_CardsAreWrapped"}},
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpAltCol","Rule_QueenItalyFnd"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 9, "RulePlace_Bottom") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol", "Rule_QueenItalyTab","Rule_TopAvailPlayTabOrFnd","Rule_SpacesFilledAutoFromWasteOrStockIfNoWaste"}},
                    new GenGameRule2("RuleTitle_Reserve", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayFnd"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Rouge et Noir has ten columns with the same tableau tokens as Double Klondike and
            // the stock token used by Easthaven. Its foundation token and note are used by no
            // other entry.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Rouge et Noir",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_RougeNoirFnd"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 10, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_MoveOneCardOrGroupTab","Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardFaceUpEachTab"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_RougeNoirNote"}},
                },
            }
            );

            // Russian Solitaire has only foundations and a tableau. Its three tableau tokens match
            // Australian Patience, which adds stock and waste rows.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Russian Solitaire",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_MoveAnyGroupToOtherTab","Rule_SpacesFilledWithKingOrKingGroup"}},
                },
            }
            );

            // Scorpion, Scorpion II, their easier variants and Wasp share the reserve row:
            // Rule_ScorpionRes with a one-time limit at RulePlace_TopLeft. Scorpion and Scorpion
            // II use identical keys, and Wasp matches Scorpion (Easier).
            genGameStrings.Add(new GenGameString2
            {
                Name = "Scorpion",
                Object = "Obj_4SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_MoveGroupAnySeq","Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Reserve", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ScorpionRes","Rule_CanBeDoneOnlyOneTime"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitNoCoverAutoRemove"}},
                },
            }
            );

            // Only the space token differs from Scorpion.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Scorpion (Easier)",
                Object = "Obj_4SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_MoveGroupAnySeq","Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Reserve", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ScorpionRes","Rule_CanBeDoneOnlyOneTime"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitNoCoverAutoRemove"}},
                },
            }
            );

            // Every key, count and placement matches Scorpion; the two entries differ only in
            // Name.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Scorpion II",
                Object = "Obj_4SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_MoveGroupAnySeq","Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Reserve", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ScorpionRes","Rule_CanBeDoneOnlyOneTime"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitNoCoverAutoRemove"}},
                },
            }
            );

            // Every key, count and placement matches Scorpion (Easier).
            genGameStrings.Add(new GenGameString2
            {
                Name = "Scorpion II (Easier)",
                Object = "Obj_4SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_MoveGroupAnySeq","Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Reserve", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ScorpionRes","Rule_CanBeDoneOnlyOneTime"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitNoCoverAutoRemove"}},
                },
            }
            );

            // SeaTowers has four cells at RulePlace_2TopLeft2TopRight, four foundations at
            // RulePlace_TopCenter and ten columns with an empty placement. Its tableau tokens
            // match Eight Off's.
            genGameStrings.Add(new GenGameString2
            {
                Name = "SeaTowers",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopCenter") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NCells", 4, "RulePlace_2TopLeft2TopRight") 
                    { 
                        Tokens = new string[] {"Rule_EachCellCanHoldOneCard"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 10, "" ) 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_GroupsInSeqCanMoveIfFreeCells","Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteMoveGroupIsShortcutSeeTabRule"}},
                },
            }
            );

            // Shamrocks is the only entry with Rule_NoMoreThan3CardsPerFan; its 18 fans sit at
            // RulePlace_BelowFoundation.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Shamrocks",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NFans", 18, "RulePlace_BelowFoundation") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpOrDownAnySuit","Rule_NoMoreThan3CardsPerFan","Rule_OneCardAvailPlayFanFnd","Rule_SpacesNotFilled"}},
                },
            }
            );

            // Simon Jester and Simple Simon share all four tableau tokens. Simon Jester has
            // fourteen columns, the eight-set objective and an author row. Simple Simon has ten
            // columns and the four-set objective.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Simon Jester",
                Object = "Obj_8SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 14, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit","Rule_GroupInSuitMovedTogether","Rule_GroupsDownNotInSuitCanMoveIfSinglyPossible","Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Author", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_SimonJesterAuthor"}},
                },
            }
            );

            // Simple Simon has a single tableau row and no stock, reserve or note row.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Simple Simon",
                Object = "Obj_4SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 10, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit","Rule_GroupInSuitMovedTogether","Rule_GroupsDownNotInSuitCanMoveIfSinglyPossible","Rule_SpacesFilledWithAnyCardOrGroup"}},
                },
            }
            );

            // Sir Tommy has four foundations at RulePlace_Top and four columns at
            // RulePlace_Center. Its stock row at RulePlace_Right holds Rule_TopAvailPlayTabOrFnd,
            // the same stock row as Calculation.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Sir Tommy",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpAnySuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 4, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"RuleSirTommyFnd"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_Right") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Spider, Spider 3 Suits and Spider 2 Suits have identical tableau and stock rows. The
            // suit entries replace the single note with two numbered notes, a suit-specific note
            // first and Rule_NoteFullSuitAutoRemove second.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Spider",
                Object = "Obj_8SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 10, "RulePlace_Center") 
                    { 
                        // Rule_EachTabMustHaveOneCard, on the stock row below, appears only in
                        // Spider and its three suit entries. Spider Triple Deck and the Spiderette
                        // entries have the deal token alone.
                        Tokens = new string[] {"Rule_BuildDownAnySuit","Rule_HoweverOnlyGroupInSuitMovedTogether","Rule_SpacesFilledWithAnyCardOrGroup","Rule_TopCardInEachTabIsFaceUp"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardFaceUpEachTab","Rule_EachTabMustHaveOneCard"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitAutoRemove"}},
                },
            }
            );

            // The first note holds Rule_Spider3SuitsNote; all other rows match Spider.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Spider 3 Suits",
                Object = "Obj_8SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 10, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit","Rule_HoweverOnlyGroupInSuitMovedTogether","Rule_SpacesFilledWithAnyCardOrGroup","Rule_TopCardInEachTabIsFaceUp"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardFaceUpEachTab","Rule_EachTabMustHaveOneCard"}},
                    new GenGameRule2("RuleTitle_Note1", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_Spider3SuitsNote"}},
                    new GenGameRule2("RuleTitle_Note2", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitAutoRemove"}},
                },
            }
            );

            // The first note holds Rule_Spider2SuitsNote; all other rows match Spider.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Spider 2 Suits",
                Object = "Obj_8SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 10, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit","Rule_HoweverOnlyGroupInSuitMovedTogether","Rule_SpacesFilledWithAnyCardOrGroup","Rule_TopCardInEachTabIsFaceUp"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardFaceUpEachTab","Rule_EachTabMustHaveOneCard"}},
                    new GenGameRule2("RuleTitle_Note1", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_Spider2SuitsNote"}},
                    new GenGameRule2("RuleTitle_Note2", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitAutoRemove"}},
                },
            }
            );

            // Spider 1 Suit replaces the first two tableau tokens with Rule_BuildDownInSuit and
            // Rule_MoveGroupDownInSuit. Spiderette 1 Suit keeps the any-suit tokens instead.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Spider 1 Suit",
                Object = "Obj_8SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 10, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_MoveGroupDownInSuit","Rule_SpacesFilledWithAnyCardOrGroup","Rule_TopCardInEachTabIsFaceUp"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardFaceUpEachTab","Rule_EachTabMustHaveOneCard"}},
                    new GenGameRule2("RuleTitle_Note1", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_Spider1SuitNote"}},
                    new GenGameRule2("RuleTitle_Note2", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitAutoRemove"}},
                },
            }
            );

            // Spider Trap has Spider's first three tableau tokens on five columns, but with the
            // Obj_MoveAllCardsToFoundations objective and four foundations. It is the only entry
            // with a single cell titled RuleTitle_Cell. It also has a reserve at RulePlace_Right
            // and an author row.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Spider Trap",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 5, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit","Rule_HoweverOnlyGroupInSuitMovedTogether","Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardFaceUpEachTab"}},
                    new GenGameRule2("RuleTitle_Cell", 0, "RulePlace_Left") 
                    { 
                        Tokens = new string[] {"Rule_ThisCellCanHoldOneCard"}},
                    new GenGameRule2("RuleTitle_Reserve", 0, "RulePlace_Right") 
                    { 
                        Tokens = new string[] {"Rule_SpiderTrapRes"}},
                    new GenGameRule2("RuleTitle_Author", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_InventedByMayaLund"}},
                },
            }
            );

            // Spider Triple Deck shares Obj_12SetsOf13DownInSuit only with Spider's Crossing
            // Triple Deck. It has twelve columns, and its stock sits at RulePlace_BottomLeft.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Spider Triple Deck",
                Object = "Obj_12SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 12, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit","Rule_HoweverOnlyGroupInSuitMovedTogether","Rule_SpacesFilledWithAnyCardOrGroup","Rule_TopCardInEachTabIsFaceUp"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_BottomLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardFaceUpEachTab"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitAutoRemove"}},
                },
            }
            );

            // The Spiderette entries have seven columns at RulePlace_Top. The suit entries list
            // Rule_NoteFullSuitAutoRemove first and the suit note second, the opposite order from
            // the Spider suit entries.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Spiderette",
                Object = "Obj_4SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit","Rule_HoweverOnlyGroupInSuitMovedTogether","Rule_SpacesFilledWithAnyCardOrGroup","Rule_TopCardInEachTabIsFaceUp"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardFaceUpEachTab"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitAutoRemove"}},
                },
            }
            );

            // The second note holds Rule_Spiderette3SuitsNote; all other rows match Spiderette.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Spiderette 3 Suits",
                Object = "Obj_4SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit","Rule_HoweverOnlyGroupInSuitMovedTogether","Rule_SpacesFilledWithAnyCardOrGroup","Rule_TopCardInEachTabIsFaceUp"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardFaceUpEachTab"}},
                    new GenGameRule2("RuleTitle_Note1", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitAutoRemove"}},
                    new GenGameRule2("RuleTitle_Note2", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_Spiderette3SuitsNote"}},
                },
            }
            );

            // The second note holds Rule_Spiderette2SuitsNote; all other rows match Spiderette.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Spiderette 2 Suits",
                Object = "Obj_4SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit","Rule_HoweverOnlyGroupInSuitMovedTogether","Rule_SpacesFilledWithAnyCardOrGroup","Rule_TopCardInEachTabIsFaceUp"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardFaceUpEachTab"}},
                    new GenGameRule2("RuleTitle_Note1", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitAutoRemove"}},
                    new GenGameRule2("RuleTitle_Note2", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_Spiderette2SuitsNote"}},
                },
            }
            );

            // The second note holds Rule_Spiderette1SuitNote. Unlike Spider 1 Suit, the tableau
            // keeps the any-suit tokens.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Spiderette 1 Suit",
                Object = "Obj_4SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit","Rule_HoweverOnlyGroupInSuitMovedTogether","Rule_SpacesFilledWithAnyCardOrGroup","Rule_TopCardInEachTabIsFaceUp"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardFaceUpEachTab"}},
                    new GenGameRule2("RuleTitle_Note1", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitAutoRemove"}},
                    new GenGameRule2("RuleTitle_Note2", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_Spiderette1SuitNote"}},
                },
            }
            );

            // This entry and the Triple Deck one below share their stock, cell and author tokens.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Spider's Crossing",
                Object = "Obj_8SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 9, "RulePlace_Center") 
                    { 
                        // The cell count equals the column count: 9 here and 11 in the Triple Deck
                        // entry below. The two numbers sit in separate rows, so changing one needs
                        // the matching change to the other.
                        Tokens = new string[] {"Rule_BuildDownAnySuit","Rule_HoweverOnlyGroupInSuitMovedTogether","Rule_SpacesFilledWithAnyCardOrGroup","Rule_TopCardInEachTabIsFaceUp"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_SpidersCrossingStock"}},
                    new GenGameRule2("RuleTitle_NCells", 9, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_SpidersCrossingCells"}},
                    new GenGameRule2("RuleTitle_Note1", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitAutoRemove"}},
                    new GenGameRule2("RuleTitle_Note2", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_SpidersCrossingAuthor"}},
                },
            }
            );

            // Besides the counts, this entry differs from Spider's Crossing only in its objective
            // key, which ends in 12SetsOf13DownInSuit.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Spider's Crossing Triple Deck",
                Object = "Obj_12SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 11, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAnySuit","Rule_HoweverOnlyGroupInSuitMovedTogether","Rule_SpacesFilledWithAnyCardOrGroup","Rule_TopCardInEachTabIsFaceUp"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_SpidersCrossingStock"}},
                    new GenGameRule2("RuleTitle_NCells", 11, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_SpidersCrossingCells"}},
                    new GenGameRule2("RuleTitle_Note1", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitAutoRemove"}},
                    new GenGameRule2("RuleTitle_Note2", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_SpidersCrossingAuthor"}},
                },
            }
            );

            // Spiral has Accordion's objective and tableau row and adds a note row holding
            // Rule_SpiralAuthor.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Spiral",
                Object = "Obj_FormOnePileFromAllCardsInTableau",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_Tableau", 0, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_AccordianTableau"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_SpiralAuthor"}},
                },
            }
            );

            // Steps has eight foundations and a two-token tableau row with no space token. Its
            // stock list, ending in the one-time limit, is the same as BlindAlleys.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Steps",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol", "Rule_MoveOneOrGroupToTabOrSpace"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste","Rule_ClickEmptyMoveWasteToStock","Rule_CanBeDoneOnlyOneTime"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Stonewall's tableau tokens are the same two as Steps. Its only other rows are the
            // foundations and the reserve column also used by Brigade.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Stonewall",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol", "Rule_MoveOneOrGroupToTabOrSpace"}},
                    new GenGameRule2("RuleTitle_ReserveCol", 0, "RulePlace_Left") 
                    { 
                        Tokens = new string[] {"Rule_EachCardIncBotAvailPlayFndTab"}},
                },
            }
            );

            // Strategy's stock at RulePlace_Left holds Rule_TopAvailPlayTab. Its foundation and
            // tableau rows carry Rule_StrategyFnd and Rule_StrategyTab, which only this entry
            // uses, and a note follows.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Strategy",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing", "Rule_StrategyFnd"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 8, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_StrategyTab"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_Left") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTab"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_StrategyNote"}},
                },
            }
            );

            // Streets has Forty Thieves' rows with Rule_BuildDownAltCol as the first tableau
            // token.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Streets",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 10, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol", "Rule_OneCardOnlyMoved", "Rule_SpacesFilledWithAnyCard"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Three Blind Mice has Scorpion's tableau tokens and note but its own reserve token,
            // Rule_ThreeBlindMiceRes, with the same one-time limit.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Three Blind Mice",
                Object = "Obj_4SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_MoveGroupAnySeq","Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Reserve", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ThreeBlindMiceRes","Rule_CanBeDoneOnlyOneTime"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitNoCoverAutoRemove"}},
                },
            }
            );

            // Its note row is the only one in the file with two tokens: the shared shortcut note
            // and Rule_ThreecellNote.
            genGameStrings.Add(new GenGameString2
            {
                Name = "ThreeCell",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NCells", 3, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_EachCellCanHoldOneCard"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 8, "" ) 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_GroupsInSeqCanMoveIfFreeCells","Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] { "Rule_NoteMoveGroupIsShortcutSeeTabRule", "Rule_ThreecellNote" }},
                },
            }
            );

            // The redeal row's third token, Rule_ShufflesRedealExtra, is the only difference from
            // La Belle Lucie.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Three Shuffles and a Draw",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NFans", 18, "" ) 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_TopAvailPlay","Rule_OneCardAvailPlayFanFnd","Rule_SpacesNotFilled"}},
                    new GenGameRule2("RuleTitle_Redeal", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_LucieRedeal", "Rule_CanBeDoneOnlyTwoTimes","Rule_ShufflesRedealExtra"}},
                },
            }
            );

            // Thumb and Pouch is the only entry with Rule_BuildDownDiffSuit. Its other rows match
            // Westcliff, except that its tableau has no space token.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Thumb and Pouch",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownDiffSuit", "Rule_MoveOneOrGroupToTabOrSpace"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Tournament's stock row has an empty placement and three tokens: the four-card deal,
            // the redeal token and a two-times limit.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Tournament",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildLeftFourAKRightFourKA","Rule_TopAvailPlay"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 6, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_NoBuilding","Rule_OneCardAvailPlayCellFnd","Rule_SpacesTournament"}},
                    new GenGameRule2("RuleTitle_NCells", 8, "RulePlace_Sides") 
                    { 
                        Tokens = new string[] {"Rule_EachCellCanHoldOneCard","Rule_OneCardAvailPlayFnd"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_ClickToDeal4CardsEachTab","Rule_PerseveranceRedeal","Rule_CanBeDoneOnlyTwoTimes"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_TournamentNote"}},
                },
            }
            );

            // Tri-Peaks places its single foundation at RulePlace_BottomRight and its peaks at
            // RulePlace_Top under RuleTitle_TriPeaks, with the wrap note last.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Tri-Peaks Solitaire",
                Object = "Obj_MoveAllCardsToFoundation",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_1FoundationPile", 0, "RulePlace_BottomRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpOrDownAnySuit"}},
                    new GenGameRule2("RuleTitle_TriPeaks", 0, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_TriPeaks"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_BottomLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1CardToFndPile"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_CardsAreWrapped"}},
                },
            }
            );

            // The counts, 12 foundations and 12 columns, are the only difference from Double
            // Easthaven.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Triple Easthaven",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 12, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 12, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol", "Rule_MoveOneCardOrGroupTab", "Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardFaceUpEachTab"}},
                },
            }
            );

            // The counts, 12 foundations and 13 columns, are the only difference from Double
            // Klondike.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Triple Klondike",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 12, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 13, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol", "Rule_MoveOneCardOrGroupTab", "Rule_SpacesFilledWithKingOrKingGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn3ToWaste","Rule_ClickEmptyMoveWasteToStock","Rule_CanBeDoneUnlimtedTimes"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Tut's Tomb has the same rows as Pyramid B except for its stock tokens:
            // Rule_TutsTombStock with the unlimited token instead of the pyramid turn token with a
            // two-times limit.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Tut's Tomb",
                Object = "Obj_PairAllCardsRankAddsTo13",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_Pyramid", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_Pyramid"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_TutsTombStock","Rule_CanBeDoneUnlimtedTimes"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_PyramidTopCardPlayable"}},
                    new GenGameRule2("RuleTitle_Note1", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_PairIsRanksAddTo13AndKing"}},
                    new GenGameRule2("RuleTitle_Note2", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteCardsPairedByCombining"}},
                },
            }
            );

            // Twenty uses RuleTitle_NTableauPiles with 20 piles. Its stock at RulePlace_Left holds
            // Rule_ClickDeal1CardEachTabPile.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Twenty",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Right") 
                    { 
                        Tokens = new string[] {"Rule_TwentyFnd"}},
                    new GenGameRule2("RuleTitle_NTableauPiles", 20, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayFnd","Rule_SpacesFilledAutoFromStock","Rule_TwentyTab"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_Left") 
                    { 
                        Tokens = new string[] {"Rule_ClickDeal1CardEachTabPile"}},
                },
            }
            );

            // Unlimited has Interchange's tableau tokens, with its stock at RulePlace_Right
            // holding the deal, recycle and unlimited tokens.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Unlimited",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_Top") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_MoveOneCardOrGroupTab","Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_Right") 
                    { 
                        Tokens = new string[] {"Rule_ClickToDeal1CardToWaste","Rule_ClickEmptyMoveWasteToStock","Rule_CanBeDoneUnlimtedTimes"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BelowStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Waning Moon has Forty Thieves' rows with 13 columns instead of 10.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Waning Moon",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 8, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 13, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_OneCardOnlyMoved","Rule_SpacesFilledWithAnyCard"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Every key, count and placement here matches Scorpion (Easier).
            genGameStrings.Add(new GenGameString2
            {
                Name = "Wasp",
                Object = "Obj_4SetsOf13DownInSuit",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownInSuit","Rule_MoveGroupAnySeq","Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Reserve", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ScorpionRes","Rule_CanBeDoneOnlyOneTime"}},
                    new GenGameRule2("RuleTitle_Note", 0, "" ) 
                    { 
                        Tokens = new string[] {"Rule_NoteFullSuitNoCoverAutoRemove"}},
                },
            }
            );

            // Westcliff differs from Klondike (Easier) only in its stock, which holds
            // Rule_ClickTurn1ToWaste alone.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Westcliff",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_MoveOneOrGroupToTabOrSpace","Rule_SpacesFilledWithAnyCardOrGroup"}},
                    new GenGameRule2("RuleTitle_Stock", 0, "RulePlace_TopLeft") 
                    { 
                        Tokens = new string[] {"Rule_ClickTurn1ToWaste"}},
                    new GenGameRule2("RuleTitle_Waste", 0, "RulePlace_BesideStock") 
                    { 
                        Tokens = new string[] {"Rule_TopAvailPlayTabOrFnd"}},
                },
            }
            );

            // Yukon has no stock or waste. Its tableau tokens match Double Yukon, which has more
            // foundations and columns.
            genGameStrings.Add(new GenGameString2
            {
                Name = "Yukon",
                Object = "Obj_MoveAllCardsToFoundations",
                Rules = new List<GenGameRule2>
                {
                    new GenGameRule2("RuleTitle_NFoundationPiles", 4, "RulePlace_TopRight") 
                    { 
                        Tokens = new string[] {"Rule_BuildUpInSuitFromAceToKing"}},
                    new GenGameRule2("RuleTitle_NTableauCols", 7, "RulePlace_Center") 
                    { 
                        Tokens = new string[] {"Rule_BuildDownAltCol","Rule_MoveAnyGroupToOtherTab","Rule_SpacesFilledWithKingOrKingGroup"}},
                },
            }
            );

            // The check runs once, after every Add, so it compares the full total. The Add calls
            // above create 125 entries, so the method can return true only when GG_TOTAL_NUM_GAMES
            // equals 125. Adding or removing a game here needs the constant changed to match.
            if (genGameStrings.Count != GG_TOTAL_NUM_GAMES)
            {
                // The message is built by concatenation. With the 125 entries above and a constant
                // of 126, it would read "Count is 125 not 126.".
                Engine.Log.Error("Count is " + genGameStrings.Count + " not " + GG_TOTAL_NUM_GAMES + ".");
                // Returning false here does not undo the additions. genGameStrings keeps every
                // entry, so a later call stops at the already-setup guard at the top.
                return false;
            }

            // Reached only when the list was empty on entry and the final count matched the
            // constant.
            return true;
        }
    }
}

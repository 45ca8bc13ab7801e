/*
 * Maps solitaire games between two index spaces. FullGames is the complete catalogue, indexed 0 to
 * GG_TOTAL_NUM_GAMES - 1. Games is the current list, indexed 0 to GG_NUM_GAMES - 1, and
 * GamesSetupGameFromList fills it from FullGames by game code, writing only the slot at
 * GG_NUM_GAMES - 1. After Games changes, GamesUpdateGameVariables refreshes the GG_ variables so
 * each holds its game's index in Games, or -1 when absent; the rule-place logic below compares
 * CurrentGame against them. The other methods convert between index, game code, filename and
 * localized name, with names built from "GN_" plus the filename and rule strings read from
 * genGameStrings by full-list index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine;

namespace Solitaire.Core;

public partial class GenClass
{
    /// <summary>
    /// Update the GG_ game number variables from the current games list.
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    public void GamesUpdateGameVariables()
    {
        // count goes up once per assignment whether or not the game was found, so it ends equal to
        // the number of GG_ variables assigned in this method; the check at the end therefore
        // compares that number with the full-list size.
        int count = 0;

        // Passing false suppresses the not-found log, so a game missing from the current Games
        // list quietly sets its variable to -1, which matches no valid Games index.
        GG_ACCORDION = GamesGetGameNumFromNameCode(GameCode.ACCO, false);
        count++;
        GG_ACES_UP = GamesGetGameNumFromNameCode(GameCode.ACUP, false);
        count++;
        GG_AGNES_BERNAUER = GamesGetGameNumFromNameCode(GameCode.AGBE, false);
        count++;
        GG_AGNES_SOREL = GamesGetGameNumFromNameCode(GameCode.AGSO, false);
        count++;
        GG_ALGERIAN_PATIENCE = GamesGetGameNumFromNameCode(GameCode.ALGP, false);
        count++;
        GG_ALTERNATIONS = GamesGetGameNumFromNameCode(GameCode.ALTE, false);
        count++;
        GG_AUSTRALIAN_PATIENCE = GamesGetGameNumFromNameCode(GameCode.AUSP, false);
        count++;
        GG_AUSTRALIAN_PATIENCE_EASIER = GamesGetGameNumFromNameCode(GameCode.AUS2, false);
        count++;
        GG_BAKERS_DOZEN = GamesGetGameNumFromNameCode(GameCode.BADO, false);
        count++;
        GG_BAKERS_GAME = GamesGetGameNumFromNameCode(GameCode.BAGA, false);
        count++;
        GG_BARONESS = GamesGetGameNumFromNameCode(GameCode.BARO, false);
        count++;
        GG_BELEAGUERED_CASTLE = GamesGetGameNumFromNameCode(GameCode.BECA, false);
        count++;
        GG_BLACK_HOLE = GamesGetGameNumFromNameCode(GameCode.BLHO, false);
        count++;
        GG_BLIND_ALLEYS = GamesGetGameNumFromNameCode(GameCode.BLAL, false);
        count++;
        GG_BLONDES_AND_BRUNETTES = GamesGetGameNumFromNameCode(GameCode.BLBR, false);
        count++;
        GG_BREAKWATER = GamesGetGameNumFromNameCode(GameCode.BRKW, false);
        count++;
        GG_BRIGADE = GamesGetGameNumFromNameCode(GameCode.BRIG, false);
        count++;
        GG_BRISTOL = GamesGetGameNumFromNameCode(GameCode.BRIS, false);
        count++;
        GG_BUFFALO_BILL = GamesGetGameNumFromNameCode(GameCode.BUBI, false);
        count++;
        GG_CALCULATION = GamesGetGameNumFromNameCode(GameCode.CALC, false);
        count++;
        GG_CANFIELD = GamesGetGameNumFromNameCode(GameCode.CANF, false);
        count++;
        GG_CASTLES_IN_SPAIN = GamesGetGameNumFromNameCode(GameCode.CAIS, false);
        count++;
        GG_CHINESE_SOLITAIRE = GamesGetGameNumFromNameCode(GameCode.CHSO, false);
        count++;
        GG_CHINESE_SOLITAIRE_EASIER = GamesGetGameNumFromNameCode(GameCode.CHS2, false);
        count++;
        GG_CICELY = GamesGetGameNumFromNameCode(GameCode.CICY, false);
        count++;
        GG_CLOCK = GamesGetGameNumFromNameCode(GameCode.CLOC, false);
        count++;
        GG_COLEOPTER = GamesGetGameNumFromNameCode(GameCode.COLE, false);
        count++;
        GG_COLORADO = GamesGetGameNumFromNameCode(GameCode.COLR, false);
        count++;
        GG_CRAZY_QUILT = GamesGetGameNumFromNameCode(GameCode.CRQU, false);
        count++;
        GG_CRAZY_QUILT_EASIER = GamesGetGameNumFromNameCode(GameCode.CRQ3, false);
        count++;
        GG_CRESENT = GamesGetGameNumFromNameCode(GameCode.CRES, false);
        count++;
        GG_CRUEL = GamesGetGameNumFromNameCode(GameCode.CRUL, false);
        count++;
        GG_CURDS_AND_WHEY = GamesGetGameNumFromNameCode(GameCode.CUWH, false);
        count++;
        GG_CURDS_AND_WHEY_EASIER = GamesGetGameNumFromNameCode(GameCode.CUW2, false);
        count++;
        GG_DOUBLE_EASTHAVEN = GamesGetGameNumFromNameCode(GameCode.DEHN, false);
        count++;
        GG_DOUBLE_KLONDIKE = GamesGetGameNumFromNameCode(GameCode.DOKL, false);
        count++;
        GG_DOUBLE_SCORPION = GamesGetGameNumFromNameCode(GameCode.DSCR, false);
        count++;
        GG_DOUBLE_SCORPION_EASIER = GamesGetGameNumFromNameCode(GameCode.DSC2, false);
        count++;
        GG_DOUBLE_YUKON = GamesGetGameNumFromNameCode(GameCode.DOYU, false);
        count++;
        GG_EASTHAVEN = GamesGetGameNumFromNameCode(GameCode.EHVN, false);
        count++;
        GG_EIGHT_OFF = GamesGetGameNumFromNameCode(GameCode.EIOF, false);
        count++;
        GG_FAN = GamesGetGameNumFromNameCode(GameCode.FANN, false);
        count++;
        GG_FLOWER_GARDEN = GamesGetGameNumFromNameCode(GameCode.FLGA, false);
        count++;
        GG_FORTY_AND_EIGHT = GamesGetGameNumFromNameCode(GameCode.FOR8, false);
        count++;
        GG_FORTY_THIEVES = GamesGetGameNumFromNameCode(GameCode.FOTH, false);
        count++;
        GG_FORTY_THIEVES_EASIER = GamesGetGameNumFromNameCode(GameCode.FOTE, false);
        count++;
        GG_FOURTEEN_OUT = GamesGetGameNumFromNameCode(GameCode.FRTO, false);
        count++;
        GG_FREECELL = GamesGetGameNumFromNameCode(GameCode.FRCE, false);
        count++;
        GG_GAPS = GamesGetGameNumFromNameCode(GameCode.GAPS, false);
        count++;
        GG_GARGANTUA = GamesGetGameNumFromNameCode(GameCode.GARG, false);
        count++;
        GG_GIANT = GamesGetGameNumFromNameCode(GameCode.GIAN, false);
        count++;
        GG_GIZA = GamesGetGameNumFromNameCode(GameCode.GIZA, false);
        count++;
        GG_GOLF = GamesGetGameNumFromNameCode(GameCode.GOLF, false);
        count++;
        GG_GOOD_MEASURE = GamesGetGameNumFromNameCode(GameCode.GDMS, false);
        count++;
        GG_GRANDFATHERS_CLOCK = GamesGetGameNumFromNameCode(GameCode.GRCL, false);
        count++;
        GG_HARP = GamesGetGameNumFromNameCode(GameCode.HARP, false);
        count++;
        GG_INTELLIGENCE = GamesGetGameNumFromNameCode(GameCode.INTE, false);
        count++;
        GG_INTERCHANGE = GamesGetGameNumFromNameCode(GameCode.INCH, false);
        count++;
        GG_KINGS = GamesGetGameNumFromNameCode(GameCode.KING, false);
        count++;
        GG_KINGSDOWN_EIGHTS = GamesGetGameNumFromNameCode(GameCode.KDN8, false);
        count++;
        GG_KLONDIKE = GamesGetGameNumFromNameCode(GameCode.KLON, false);
        count++;
        GG_KLONDIKE_EASIER = GamesGetGameNumFromNameCode(GameCode.KLO2, false);
        count++;
        GG_LA_BELLE_LUCIE = GamesGetGameNumFromNameCode(GameCode.LBLU, false);
        count++;
        GG_LA_NIVERNAISE = GamesGetGameNumFromNameCode(GameCode.LNIV, false);
        count++;
        GG_LAS_VEGAS = GamesGetGameNumFromNameCode(GameCode.LAVE, false);
        count++;
        GG_LAS_VEGAS_EASIER = GamesGetGameNumFromNameCode(GameCode.LAV2, false);
        count++;
        GG_MARTHA = GamesGetGameNumFromNameCode(GameCode.MART, false);
        count++;
        GG_MEMORY = GamesGetGameNumFromNameCode(GameCode.MEMO, false);
        count++;
        GG_MEMORY_2 = GamesGetGameNumFromNameCode(GameCode.MEM2, false);
        count++;
        GG_MISS_MILLIGAN = GamesGetGameNumFromNameCode(GameCode.MIMI, false);
        count++;
        GG_MONTE_CARLO = GamesGetGameNumFromNameCode(GameCode.MOCA, false);
        count++;
        GG_NEW_YORK = GamesGetGameNumFromNameCode(GameCode.NEYO, false);
        count++;
        GG_NUMBER_TEN = GamesGetGameNumFromNameCode(GameCode.NUTE, false);
        count++;
        GG_OSMOSIS = GamesGetGameNumFromNameCode(GameCode.OSMO, false);
        count++;
        GG_PEEK = GamesGetGameNumFromNameCode(GameCode.PEEK, false);
        count++;
        GG_PENGUIN = GamesGetGameNumFromNameCode(GameCode.PENG, false);
        count++;
        GG_PERSEVERANCE = GamesGetGameNumFromNameCode(GameCode.PERS, false);
        count++;
        GG_POKER_SHUFFLE = GamesGetGameNumFromNameCode(GameCode.POSH, false);
        count++;
        GG_POKER_SQUARE = GamesGetGameNumFromNameCode(GameCode.POSQ, false);
        count++;
        GG_PYRAMID_A = GamesGetGameNumFromNameCode(GameCode.PYRA, false);
        count++;
        GG_PYRAMID_B = GamesGetGameNumFromNameCode(GameCode.PYRB, false);
        count++;
        GG_QUEEN_OF_ITALY = GamesGetGameNumFromNameCode(GameCode.QOIT, false);
        count++;
        GG_ROUGE_ET_NOIR = GamesGetGameNumFromNameCode(GameCode.RENO, false);
        count++;
        GG_RUSSIAN_SOLITAIRE = GamesGetGameNumFromNameCode(GameCode.RUSO, false);
        count++;
        GG_SCORPION = GamesGetGameNumFromNameCode(GameCode.SCOR, false);
        count++;
        GG_SCORPION_EASIER = GamesGetGameNumFromNameCode(GameCode.SCR2, false);
        count++;
        GG_SCORPION_II = GamesGetGameNumFromNameCode(GameCode.SCII, false);
        count++;
        GG_SCORPION_II_EASIER = GamesGetGameNumFromNameCode(GameCode.SCI2, false);
        count++;
        GG_SEA_TOWERS = GamesGetGameNumFromNameCode(GameCode.SEAT, false);
        count++;
        GG_SHAMROCKS = GamesGetGameNumFromNameCode(GameCode.SHAM, false);
        count++;
        GG_SIMON_JESTER = GamesGetGameNumFromNameCode(GameCode.SIMJ, false);
        count++;
        GG_SIMPLE_SIMON = GamesGetGameNumFromNameCode(GameCode.SIMO, false);
        count++;
        GG_SIR_TOMMY = GamesGetGameNumFromNameCode(GameCode.SIRT, false);
        count++;
        GG_SPIDER = GamesGetGameNumFromNameCode(GameCode.SPID, false);
        count++;
        GG_SPIDER_3_SUITS = GamesGetGameNumFromNameCode(GameCode.SP3S, false);
        count++;
        GG_SPIDER_2_SUITS = GamesGetGameNumFromNameCode(GameCode.SP2S, false);
        count++;
        GG_SPIDER_1_SUIT = GamesGetGameNumFromNameCode(GameCode.SP1S, false);
        count++;
        GG_SPIDER_TRAP = GamesGetGameNumFromNameCode(GameCode.SPTR, false);
        count++;
        GG_SPIDER_TRIPLE_DECK = GamesGetGameNumFromNameCode(GameCode.SPTD, false);
        count++;
        GG_SPIDERETTE = GamesGetGameNumFromNameCode(GameCode.SPTT, false);
        count++;
        GG_SPIDERETTE_3_SUITS = GamesGetGameNumFromNameCode(GameCode.SPT3, false);
        count++;
        GG_SPIDERETTE_2_SUITS = GamesGetGameNumFromNameCode(GameCode.SPT2, false);
        count++;
        GG_SPIDERETTE_1_SUIT = GamesGetGameNumFromNameCode(GameCode.SPT1, false);
        count++;
        GG_SPIDERS_CROSSING = GamesGetGameNumFromNameCode(GameCode.SPCO, false);
        count++;
        GG_SPIDERS_CROSSING_TD = GamesGetGameNumFromNameCode(GameCode.SCTD, false);
        count++;
        GG_SPIRAL = GamesGetGameNumFromNameCode(GameCode.SPIR, false);
        count++;
        GG_STEPS = GamesGetGameNumFromNameCode(GameCode.STEP, false);
        count++;
        GG_STONEWALL = GamesGetGameNumFromNameCode(GameCode.STON, false);
        count++;
        GG_STRATEGY = GamesGetGameNumFromNameCode(GameCode.STRA, false);
        count++;
        GG_STREETS = GamesGetGameNumFromNameCode(GameCode.STRE, false);
        count++;
        GG_THREE_BLIND_MICE = GamesGetGameNumFromNameCode(GameCode.TBMI, false);
        count++;
        GG_THREECELL = GamesGetGameNumFromNameCode(GameCode.THCE, false);
        count++;
        GG_THREE_SHUFFLES_AND_A_DRAW = GamesGetGameNumFromNameCode(GameCode.TSAD, false);
        count++;
        GG_THUMB_AND_POUCH = GamesGetGameNumFromNameCode(GameCode.TAPO, false);
        count++;
        GG_TOURNAMENT = GamesGetGameNumFromNameCode(GameCode.TOUR, false);
        count++;
        GG_TRI_PEAKS = GamesGetGameNumFromNameCode(GameCode.TRPE, false);
        count++;
        GG_TRIPLE_EASTHAVEN = GamesGetGameNumFromNameCode(GameCode.TEHN, false);
        count++;
        GG_TRIPLE_KLONDIKE = GamesGetGameNumFromNameCode(GameCode.TRKL, false);
        count++;
        GG_TUTS_TOMB = GamesGetGameNumFromNameCode(GameCode.TUTO, false);
        count++;
        GG_TWENTY = GamesGetGameNumFromNameCode(GameCode.TWEN, false);
        count++;
        GG_UNLIMITED = GamesGetGameNumFromNameCode(GameCode.UNLI, false);
        count++;
        GG_WANING_MOON = GamesGetGameNumFromNameCode(GameCode.WAMO, false);
        count++;
        GG_WASP = GamesGetGameNumFromNameCode(GameCode.WASP, false);
        count++;
        GG_WESTCLIFF = GamesGetGameNumFromNameCode(GameCode.WCLF, false);
        count++;
        GG_YUKON = GamesGetGameNumFromNameCode(GameCode.YUKO, false);
        count++;

        // A mismatch is only logged; every variable has already been assigned by this point, so
        // the refresh itself is not undone.
        if (count != GG_TOTAL_NUM_GAMES)
        {
            Log.Error($"{count} != {GG_TOTAL_NUM_GAMES}.");
        }
    }

    /// <summary>
    /// Copies the full-list game with the given code into Games[gameNum] and returns true, or logs
    /// and returns false when the slot number or the code is rejected.
    /// </summary>
    public bool GamesSetupGameFromList(int gameNum, GameCode gameCode)
    {
        // Only the last slot can be written: with GG_NUM_GAMES 5, only gameNum 4 is accepted, and
        // any other value logs and returns false before Games is touched.
        if (gameNum != GG_NUM_GAMES - 1)
        {
            Log.Error("Invalid game number " + gameNum + " [" + GG_NUM_GAMES + "]");
            return false;
        }

        for (int fullListNum = 0; fullListNum < GG_TOTAL_NUM_GAMES; ++fullListNum)
        {
            // Linear search of the full list; the first entry with a matching code is used.
            if (FullGames[fullListNum].GameCode == gameCode)
            {
                // A new GenGame is created for the slot and filled by CopyFrom, rather than
                // placing the FullGames entry itself into Games.
                Games[gameNum] = new GenGame();
                Games[gameNum].CopyFrom(FullGames[fullListNum]);
                return true;
            }
        }

        // No full-list entry has this code, so the slot is left as it was.
        Log.Error("Could not find game code <" + gameCode + ">");

        return false;
    }

    /// <summary>
    /// Get a string describing a game. Rules are numbered 0 to n.
    /// which:
    /// Name, Object, RuleTitle, RuleText
    /// If game is negative, get string for the current game.
    /// </summary>
    /// <param name="which"></param>
    /// <param name="gameNum">CurrentGame or GameFromList num</param>
    /// <param name="ruleNum"></param>
    public string GetGameString(GStr which, int gameNum, int ruleNum)
    {
        // forCurGame ends up true both for a negative gameNum, which is replaced by CurrentGame,
        // and for an explicit gameNum equal to CurrentGame; it enables the layout-based place
        // swaps in GetFullListGameString.
        bool forCurGame = false;
        if (gameNum < 0)
        {
            gameNum = CurrentGame;
        }

        if (gameNum == CurrentGame)
        {
            forCurGame = true;
        }

        // Game strings are keyed by full-list index, so the Games index is translated before the
        // lookup.
        int fullListNum = GetFullListGameNumForCurrentGamesGameNum(gameNum);
        return GetFullListGameString(which, fullListNum, ruleNum, forCurGame);
    }

    public string GetFullListGameString(GStr which, int fullListNum, int ruleNum, bool forCurGame)
    {
        // A negative full-list index, for example from a failed translation, yields an empty
        // string.
        if (fullListNum < 0)
        {
            Log.Error("Invalid parameters");
            return "";
        }

        // Name and Object ignore ruleNum, so only rule title and rule text requests need a
        // non-negative rule number.
        if (which != GStr.Name && which != GStr.Object)
        {
            if (ruleNum < 0)
            {
                Log.Error("Invalid parameters");
                return "";
            }
        }

        // Both the string table and this game's entry must exist; otherwise the error is logged
        // and an empty string is returned for every kind of request.
        if (genGameStrings == null || genGameStrings[fullListNum] == null)
        {
            Log.Error("No game strings set (" + fullListNum + ").");
            return "";
        }

        if (which == GStr.RuleTitle || which == GStr.RuleText)
        {
            // A rule number past the end of Rules returns an empty string without logging. With
            // three rules, ruleNum 3 or above gives "".
            if (genGameStrings[fullListNum].Rules == null || genGameStrings[fullListNum].Rules.Count <= ruleNum)
            {
                return "";
            }
        }

        switch (which)
        {
            // The name lookup depends only on the full-list index; forCurGame and ruleNum do not
            // affect it.
            case GStr.Name: return GetFullListGameName(fullListNum);
            case GStr.Object:
            {
                // Returns the translated text of the Object token, or null if the language lookup
                // gives nothing.
                var result = Engine.Languages.LS(genGameStrings[fullListNum]?.Object);
                return result?.Text;
            }
            case GStr.RuleTitle:
            {
                // Rules with a place produce "title (place)", and rules without one produce only
                // the title.
                if (genGameStrings[fullListNum].Rules[ruleNum].Place.HasContent())
                {
                    string result = null;

                    // Show the title and the place
                    if (genGameStrings[fullListNum].Rules[ruleNum].TitleNum > 1)
                    {
                        // A TitleNum above 1 is inserted into the title token as an argument; for
                        // example, TitleNum 3 passes "3". A TitleNum of 0 or 1 gives the plain
                        // title.
                        string arg = genGameStrings[fullListNum].Rules[ruleNum].TitleNum.ToString();
                        
                        result = Engine.Languages.GetStringFromTokenWithArg(
                            genGameStrings[fullListNum].Rules[ruleNum].Title,
                            arg);
                    }
                    else
                    {
                        result = Engine.Languages.LS(genGameStrings[fullListNum].Rules[ruleNum].Title)?.Text;
                    }
                    
                    // which2 starts as the translated stored place; the layout blocks below may
                    // overwrite it with a different place token.
                    string which2 = Engine.Languages.LS(genGameStrings[fullListNum].Rules[ruleNum].Place)?.Text;
                        
                    // Slightly simplified for Landscape Mode and mirrored portrait mode
                    if (Engine.Platform.IsMobile())
                    {
                        // Swaps apply only when the strings are for the game now in play, since
                        // they match that game's on-screen layout on mobile.
                        if (forCurGame)
                        {
                            if (CurrentGame == GG_COLEOPTER
                                || CurrentGame == GG_DOUBLE_EASTHAVEN
                                || CurrentGame == GG_TRIPLE_EASTHAVEN
                                || CurrentGame == GG_DOUBLE_KLONDIKE
                                || CurrentGame == GG_FORTY_THIEVES
                                || CurrentGame == GG_FORTY_THIEVES_EASIER
                                || CurrentGame == GG_GIZA
                                || CurrentGame == GG_GRANDFATHERS_CLOCK
                                || CurrentGame == GG_INTERCHANGE
                                || CurrentGame == GG_KLONDIKE
                                || CurrentGame == GG_KLONDIKE_EASIER
                                || CurrentGame == GG_LAS_VEGAS
                                || CurrentGame == GG_LAS_VEGAS_EASIER
                                || CurrentGame == GG_MISS_MILLIGAN
                                || CurrentGame == GG_MONTE_CARLO
                                || CurrentGame == GG_NEW_YORK
                                || CurrentGame == GG_NUMBER_TEN
                                || CurrentGameIsPyramidAOrB()
                                || CurrentGame == GG_QUEEN_OF_ITALY
                                || CurrentGame == GG_STREETS
                                || CurrentGame == GG_THUMB_AND_POUCH
                                || CurrentGame == GG_TRIPLE_KLONDIKE
                                || CurrentGame == GG_TUTS_TOMB
                                || CurrentGame == GG_WANING_MOON)
                            {
                                // Each test checks the stored Place, not which2, so swaps never
                                // chain: a Place of RulePlace_Left becomes Right here, and the
                                // later RulePlace_Right test still sees Left and does not flip it
                                // back.
                                if (genGameStrings[fullListNum].Rules[ruleNum].Place.Is("RulePlace_Left"))
                                {
                                    which2 = Engine.Languages.LS("RulePlace_Right")?.Text;
                                }

                                if (genGameStrings[fullListNum].Rules[ruleNum].Place.Is("RulePlace_TopLeft"))
                                {
                                    which2 = Engine.Languages.LS("RulePlace_TopRight").Text;
                                }

                                if (genGameStrings[fullListNum].Rules[ruleNum].Place.Is("RulePlace_Right"))
                                {
                                    which2 = Engine.Languages.LS("RulePlace_Left").Text;
                                }

                                if (genGameStrings[fullListNum].Rules[ruleNum].Place.Is("RulePlace_TopRight"))
                                {
                                    which2 = Engine.Languages.LS("RulePlace_TopLeft").Text;
                                }
                            }
                        }
                    }

                    // Slightly simplfied for Mirrored Portrait Mode
                    if (Engine.Platform.IsMobile() && IsPortraitLayout())
                    {
                        // This portrait block runs after the mirroring block, so when both change
                        // which2, the portrait value is the one used.
                        if (forCurGame && IsGameASpiderNSuitsGame(CurrentGame)
                                       && genGameStrings[fullListNum].Rules[ruleNum].Place.Is("RulePlace_TopRight"))
                        {
                            which2 = Engine.Languages.LS("RulePlace_BottomLeft")?.Text;
                        }

                        // Algerian Patience rotates three places: Top becomes Right, Bottom
                        // becomes Center and Center becomes Top. Because the tests read the stored
                        // Place, Bottom turns into Center and is not then turned into Top.
                        if (forCurGame && CurrentGame == GG_ALGERIAN_PATIENCE)
                        {
                            if (genGameStrings[fullListNum].Rules[ruleNum].Place.Is("RulePlace_Top"))
                            {
                                which2 = Engine.Languages.LS("RulePlace_Right")?.Text;
                            }

                            if (genGameStrings[fullListNum].Rules[ruleNum].Place.Is("RulePlace_Bottom"))
                            {
                                which2 = Engine.Languages.LS("RulePlace_Center")?.Text;
                            }

                            if (genGameStrings[fullListNum].Rules[ruleNum].Place.Is("RulePlace_Center"))
                            {
                                which2 = Engine.Languages.LS("RulePlace_Top")?.Text;
                            }
                        }
                    }

                    if (Engine.Platform.IsMobile() && IsLandscapeLayout())
                    {
                        // In landscape on mobile, a BottomLeft rule in Spider Triple Deck is shown
                        // as TopRight.
                        if (forCurGame && CurrentGame == GG_SPIDER_TRIPLE_DECK
                                       && genGameStrings[fullListNum].Rules[ruleNum].Place.Is("RulePlace_BottomLeft"))
                        {
                            which2 = Engine.Languages.LS("RulePlace_TopRight")?.Text;
                        }
                    }

                    // With title text "Foundation" and place text "Left", this returns "Foundation
                    // (Left)"; a null part becomes empty in the concatenation.
                    return result + " (" + which2 + ")";
                }
                else
                {
                    string id;
                    // Same numbering rule as above, but with no place appended.
                    if (genGameStrings[fullListNum].Rules[ruleNum].TitleNum > 1)
                    {
                        string arg = genGameStrings[fullListNum].Rules[ruleNum].TitleNum.ToString();
                        
                        return Engine.Languages.GetStringFromTokenWithArg(
                            genGameStrings[fullListNum].Rules[ruleNum].Title,
                            arg);
                    }
                    else
                    {
                        id = genGameStrings[fullListNum].Rules[ruleNum].Title;
                        // An empty title token gives "" instead of a language lookup.
                        if (id.HasContent())
                        {
                            return Engine.Languages.LS(id)?.Text;
                        }

                        return "";
                    }
                }
            }
            case GStr.RuleText:
            {
                string result = "";
                // Token texts are joined with single spaces: tokens translating to "Build down"
                // and "by suit" give "Build down by suit". A space is added only once result has
                // content, so an empty or null first text adds no leading space.
                foreach (string id in genGameStrings[fullListNum].Rules[ruleNum].Tokens)
                {
                    if (result.HasContent())
                    {
                        result += " ";
                    }

                    result += Engine.Languages.LS(id)?.Text;
                }

                return result;
            }
        }

        // Reached only for a GStr value that none of the switch cases handles.
        return "XXX";
    }

    /// <summary>
    /// Get the specific game filename given a game number.
    /// </summary>
    /// <param name="gameNum"></param>
    public string GamesGetGameFilename(int gameNum)
    {
        // ggSetup at zero or below means the games list is not ready, so a placeholder filename is
        // returned instead of indexing Games.
        if (ggSetup <= 0)
        {
            Log.Error("Games list not setup");
            return "(No filename)";
        }

        // The range check uses GG_NUM_GAMES, because gameNum is an index into Games and not into
        // the full list.
        if (gameNum < 0 || gameNum >= GG_NUM_GAMES)
        {
            Log.Error("Invalid game num passed in");
            return "InvalidFilename";
        }

        return Games[gameNum].Filename;
    }
    
    /// <summary>
    /// Get the game code as a value of the enum type GameCode
    /// </summary>
    /// <param name="gameNum"></param>
    /// <returns></returns>
    public GameCode GamesGetGameCodeAsCode(int gameNum)
    {
        // Same setup and range checks as GamesGetGameFilename, but failures return GameCode.UNSET.
        if (ggSetup <= 0)
        {
            Log.Error("Games list not setup");
            return GameCode.UNSET;
        }

        if (gameNum < 0 || gameNum >= GG_NUM_GAMES)
        {
            Log.Error("Invalid game num passed in");
            return GameCode.UNSET;
        }

        return Games[gameNum].GameCode;
    }

    /// <summary>
    /// Get the game code as a string e.g. "SCOR" for Scorpion.
    /// </summary>
    /// <param name="gameNum"></param>
    public string GamesGetGameCodeAsString(int gameNum)
    {
        GameCode gc = GamesGetGameCodeAsCode(gameNum);
        // UNSET is turned into null, so callers never receive the text of the unset value as if it
        // were a game code.
        if (gc == GameCode.UNSET)
        {
            return null;
        }

        // The enum member name is the code string; for example, GameCode.SCOR gives "SCOR".
        return gc.ToString();
    }
    
    /// <summary>
    /// Get the game code as a value of the enum type GameCode
    /// </summary>
    /// <returns></returns>
    public GameCode GetCurrentGameCodeAsCode()
    {
        // CurrentGame is a Games index, so this goes through the same setup and range checks.
        return GamesGetGameCodeAsCode(CurrentGame);
    }

    /// <summary>
    /// Get the game code as a string e.g. "SCOR" for Scorpion.
    /// </summary>
    public string GetCurrentGameCodeAsString()
    {
        return GamesGetGameCodeAsString(CurrentGame);
    }

    /// <summary>
    /// Get the game number given the game code e.g. SCOR returns GG_SCORPION.
    /// </summary>
    public int GamesGetGameNumFromNameCode(GameCode gameCode, bool showErrorIfNotFound = true)
    {
        // Linear scan of Games only; the first match is returned, and games that exist only in
        // FullGames are not found.
        for (int gameNum = 0; gameNum < GG_NUM_GAMES; gameNum++)
        {
            if (Games[gameNum].GameCode == gameCode)
            {
                return gameNum;
            }
        }

        // Callers such as GamesUpdateGameVariables pass false, so a missing game returns -1
        // without logging.
        if (showErrorIfNotFound)
        {
            Log.Error("Could not find code <" + gameCode + ">");
        }

        return -1;
    }
    
    /// <summary>
    /// Get the game number given the game code e.g. SCOR returns GG_SCORPION.
    /// </summary>
    public int GamesGetGameNumFromNameCode(string gameCodeStr, bool showErrorIfNotFound = true)
    {
        // A string that GetGameCodeFromString cannot convert returns -1 without logging, whatever
        // showErrorIfNotFound says.
        GameCode? result = GetGameCodeFromString(gameCodeStr);
        if (!result.HasValue)
        {
            return -1;
        }

        return GamesGetGameNumFromNameCode(result.Value, showErrorIfNotFound);
    }

    /// <summary>
    /// Return the game filename for this gameNum.
    /// </summary>
    public string GamesGetGameFilenameSameForAll(int gameNum)
    {
        // Same result as GamesGetGameFilename, including its placeholder strings on failure.
        return GamesGetGameFilename(gameNum);
    }

    /// <summary>
    /// Given a filename, return the full games num or -1 if not found (case-insensitive).
    /// </summary>
    public int GamesGetFullListGameNumFromFilenameCaseInsensitive(string filename)
    {
        int i;

        // A null or empty filename logs and returns -1 before any search.
        if (filename == null || filename.IsEmpty())
        {
            Log.Error("No filename");
            return -1;
        }

        for (i = 0; i < GG_TOTAL_NUM_GAMES; i++)
        {
            // Searches FullGames, so the result is a full-list index, not a Games index.
            if (FullGames[i].Filename.IsCaseInsensitive(filename))
            {
                return i;
            }
        }

        Log.Error("Could not find file <" + filename + ">");
        return -1;
    }

    public string GetGameName(int gameNum)
    {
        // gameNum must be a valid Games index; otherwise a placeholder name is returned.
        if (gameNum < 0 || gameNum >= GG_NUM_GAMES)
        {
            Log.Error("Invalid game num: " + gameNum + " [" + GG_NUM_GAMES + "]");
            return "(Invalid Game Name)";
        }
        
        // The name token is "GN_" plus the game's filename; a hypothetical filename "Spider" gives
        // "GN_Spider".
        string token = "GN_" + GamesGetGameFilenameSameForAll(gameNum);

        // Option to show english game names
        if (Engine.Languages.IsCurrentLanguageEnglish() ||
            _game.GetUserOptions(false).Misc.ShowGameNamesInEnglish)
        {
            // The cached English name is used when the interface language is English or when the
            // user asked for English names. A null or empty result falls through to the normal
            // token lookup.
            string str1 = GetGameNameInEnglish(token);
            if (str1.HasContent())
            {
                return str1;
            }
        }

        int tokenNum = Engine.Languages.GetTokenNumForToken(token);
        if (tokenNum < 0)
        {
            // The warning is capped at 25 per instance by a counter that is never reset here, so a
            // missing translation does not flood the log on every redraw.
            if (_getGameNameErrorCount < 25)
            {
                Log.Warning("[" + token + "] No translation.");
                _getGameNameErrorCount++;
            }

            // Without a translation, the name stored in genGameStrings is used, reached by mapping
            // the game code to its full-list index.
            int fullListNum = GetFullListGameNumFromGameCode(Games[gameNum].GameCode);
            return genGameStrings[fullListNum].Name;
        }

        // tokenNum is known to be valid here, so the text is read straight from its position.
        return Engine.Languages.GetTextAtPos(tokenNum);
    }

    /// <summary>
    /// Returns the English name for a "GN_" token from a dictionary built on first use, or logs and
    /// returns null when the token has no English name.
    /// </summary>
    private string GetGameNameInEnglish(string token)
    {
        // The dictionary is built once and reused, so later calls do not switch languages again.
        if (_gameNamesInEnglish == null)
        {
            // Create the dictionary
            // Get the current language
            string oldLang = null;
            // The current language is switched to English so that LS returns English text, and the
            // old name is kept so it can be restored once the loop ends; skipping the restore
            // would leave the whole interface in English.
            if (!Engine.Languages.IsCurrentLanguageEnglish())
            {
                oldLang = Engine.Languages.GetCurrentLanguageNameInEnglish();
                Engine.Languages.SetCurrentLanguage("English");
            }

            _gameNamesInEnglish = new Dictionary<string, string>();

            for (int num = 0; num < GG_TOTAL_NUM_GAMES; num++)
            {                
                // Every full-list game is cached, not only those in Games, so full-list name
                // lookups can use the same dictionary.
                string t = "GN_" + FullGames[num].Filename;
                string na = Engine.Languages.LS(t)?.Text;
                // Only tokens with non-empty English text are stored. Dictionary.Add throws if two
                // full-list entries share a filename, since they would produce the same key.
                if (na.HasContent())
                {
                    _gameNamesInEnglish.Add(t, na);
                }
            }


            // Set back language (if it was changed)
            if (oldLang != null)
            {
                Engine.Languages.SetCurrentLanguage(oldLang);
            }
        }

        // A token absent from the cache logs an error and returns null; both callers then fall
        // back to the normal token lookup.
        if (!_gameNamesInEnglish.ContainsKey(token))
        {
            Log.Error("Entry not found for: " + token);
            return null;
        }

        return _gameNamesInEnglish[token];
    }

    public string GetCurrentGameName()
    {
        return GetGameName(CurrentGame);
    }

    /// <summary>
    /// Returns a shortened English name for a few games on mobile when useShortNames is set and
    /// English names are shown; in every other case it returns GetGameName.
    /// </summary>
    public string GetGameDisplayName(int gameNum, bool forList, bool useShortNames)
    {
        if (gameNum < 0 || gameNum >= GG_NUM_GAMES)
        {
            Log.Error("Invalid game num: " + gameNum + " [" + GG_NUM_GAMES + "]");
            return "(Invalid Game Name)";
        }

        // Short names
        if (useShortNames && Engine.Platform.IsMobile() &&
            (Engine.Languages.IsCurrentLanguageEnglish() || _game.GetUserOptions(false).Misc.ShowGameNamesInEnglish))
        {
            // Simplified mobile game names
            if (gameNum == GG_SPIDERS_CROSSING_TD)
            {
                return "Spider's Crossing TD";
            }

            if (gameNum == GG_THREE_SHUFFLES_AND_A_DRAW)
            {
                return "Three Shuffles";
            }

            // Extra-short mobile game names in portrait
            if (_program.IsOrientationPortraitOrPortraitUpsideDown())
            {
                if (gameNum == GG_AUSTRALIAN_PATIENCE_EASIER)
                {
                    return "Australian Patience (E)";
                }

                if (gameNum == GG_CURDS_AND_WHEY_EASIER)
                {
                    return "Curds and Whey (E)";
                }

                if (gameNum == GG_FORTY_THIEVES_EASIER)
                {
                    return "Forty Thieves (E)";
                }

                if (gameNum == GG_CHINESE_SOLITAIRE_EASIER)
                {
                    return "Chinese Solitaire (E)";
                }

                if (gameNum == GG_DOUBLE_SCORPION_EASIER)
                {
                    return "Double Scorpion (E)";
                }
            }
        }

        // Any game without a short form, and any call that does not meet the conditions above,
        // uses the regular localized name.
        return GetGameName(gameNum);
    }

    public string GetFullListGameName(int fullListNum)
    {
        // The range check here uses GG_TOTAL_NUM_GAMES, because fullListNum indexes FullGames.
        if (fullListNum < 0 || fullListNum >= GG_TOTAL_NUM_GAMES)
        {
            Log.Error("Invalid full game num " + fullListNum);
            return "(Invalid Game Name)";
        }

        string token = "GN_" + GetFullListGameFilenameFromNum(fullListNum);

        // Option to show english game names
        if (!Engine.Languages.IsCurrentLanguageEnglish() &&
            _game.GetUserOptions(false).Misc.ShowGameNamesInEnglish)
        {
            string str1 = GetGameNameInEnglish(token);
            if (str1.HasContent())
            {
                return str1;
            }
        }

        int tokenNum = Engine.Languages.GetTokenNumForToken(token);
        if (tokenNum < 0)
        {
            // This warning is logged on every miss, with no cap, before falling back to the stored
            // name.
            Log.Warning("No translation for <" + token + ">");
            return genGameStrings[fullListNum].Name;
        }

        return Engine.Languages.GetTextAtPos(tokenNum);
    }

    public string GetFullListGameFilenameFromNum(int fullListNum)
    {
        // An out-of-range index returns "?", which then forms a "GN_?" token for
        // GetFullListGameName.
        if (fullListNum < 0 || fullListNum >= GG_TOTAL_NUM_GAMES)
        {
            Log.Error("Invalid full game num " + fullListNum);
            return "?";
        }

        return FullGames[fullListNum].Filename;
    }
}

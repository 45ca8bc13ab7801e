/*
 * Builds the master table of solitaire variants once and derives the player's current game list
 * from it. SetupFullGamesList fills FullGames, after making sure genGameStrings exists.
 * GamesSetupAllGamesAsCurrentGames then walks FullGames in order, drops locked variants unless
 * told to keep them, and registers each kept game at the next compacted slot. GamesInitVars resets
 * the setup flag and clears the current games; ggSetup moves to 1 only once the current list has
 * been built.
 */
using Engine;

namespace Solitaire.Core
{
    public partial class GenClass
    {
        /// <summary>
        /// Fills FullGames with every variant, in the same order as genGameStrings. Each entry is
        /// filename, code, setup, skill, chance of winning (shown inverted as difficulty), minutes,
        /// decks, autoplay levels (off, on, greedy, grand), can click and uses four colours.
        /// </summary>
        public void SetupFullGamesList()
        {
            // When FullGames is already filled, running on would add every row a second time, so
            // the method returns. The list is rebuilt only after FullGames has been emptied.
            if (FullGames.Count > 0)
            {
                return;
            }

            // FullGames is cleared at each player change, the strings list is built once
            if (genGameStrings.Count == 0)
            {
                // The strings list is built before any rows are added, so both lists exist
                // whenever FullGames is read. Later calls skip this step because the list stays
                // filled.
                CreateGenGameStringsList();
            }

            // Reading this row: skill 50, a chance of winning of 5 (so it ranks as very hard), 10
            // minutes, one deck, autoplay off at all four levels, no click play, and the
            // four-colour option on.
            FullGames.Add(new GenGame("Accordion", GameCode.ACCO, AccordionSetup, 50, 5, 10, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("AcesUp", GameCode.ACUP, AcesUpSetup, 30, 25, 5, 1, 0, 0, 0, 0, 1, 1));
            // AgnesBernauer and AgnesSorel share AgnesSetup and differ only in their skill, chance
            // and minutes values.
            FullGames.Add(new GenGame("AgnesBernauer", GameCode.AGBE, AgnesSetup, 60, 20, 15, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("AgnesSorel", GameCode.AGSO, AgnesSetup, 50, 15, 10, 1, 1, 1, 1, 1, 0, 0));
            // Algerian Patience sits at index 4 here. GamesSetupAllGamesAsCurrentGames leaves it
            // out until the player's unlock flag is set, which moves every later game down one
            // slot in Games.
            FullGames.Add(new GenGame("AlgerianPatience", GameCode.ALGP, AlgerianPatienceSetup, 70, 60, 20, 2, 1, 1, 1, 1, 0, 1));
            // AlternationsSetup serves four rows: Alternations, Breakwater, Interchange and
            // Unlimited. Editing that method changes all four, since those rows differ only in
            // name, code and numbers.
            FullGames.Add(new GenGame("Alternations", GameCode.ALTE, AlternationsSetup, 60, 40, 20, 2, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("AustralianPatience", GameCode.AUSP, AustralianPatienceSetup, 60, 35, 10, 1, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("AustralianPatience2", GameCode.AUS2, AustralianPatienceSetup, 50, 55, 10, 1, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("BakersDozen", GameCode.BADO, BakersDozenSetup, 60, 70, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("BakersGame", GameCode.BAGA, BakersGameSetup, 80, 75, 10, 1, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("Baroness", GameCode.BARO, BaronessSetup, 20, 30, 5, 1, 0, 0, 0, 0, 1, 0));
            FullGames.Add(new GenGame("BeleagueredCastle", GameCode.BECA, BCastleSetup, 70, 40, 10, 1, 1, 1, 1, 1, 0, 0));
            // Black Hole is the only row with both autoplay and click play on. Every other
            // click-play row in the table has autoplay off.
            FullGames.Add(new GenGame("BlackHole", GameCode.BLHO, BlackHoleSetup, 70, 85, 10, 1, 1, 1, 1, 1, 1, 0));
            FullGames.Add(new GenGame("BlindAlleys", GameCode.BLAL, BlindAlleysSetup, 50, 20, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("BlondesAndBrunettes", GameCode.BLBR, QueenOfItalySetup, 50, 30, 15, 2, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Breakwater", GameCode.BRKW, AlternationsSetup, 50, 30, 20, 2, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Brigade", GameCode.BRIG, BrigadeSetup, 60, 50, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Bristol", GameCode.BRIS, BristolSetup, 60, 30, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("BuffaloBill", GameCode.BUBI, BuffaloBillSetup, 60, 60, 20, 2, 1, 1, 1, 1, 0, 0));
            // Calculation, SirTommy and Strategy all use SirTommySetup. Of the three, only
            // Strategy has autoplay off.
            FullGames.Add(new GenGame("Calculation", GameCode.CALC, SirTommySetup, 80, 70, 15, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Canfield", GameCode.CANF, CanfieldSetup, 50, 30, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("CastlesInSpain", GameCode.CAIS, CastlesInSpainSetup, 70, 60, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("ChineseSolitaire", GameCode.CHSO, ChineseSolitaireSetup, 60, 40, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("ChineseSolitaire2", GameCode.CHS2, ChineseSolitaireSetup, 50, 60, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Cicely", GameCode.CICY, CicelySetup, 50, 50, 15, 2, 1, 1, 1, 1, 0, 0));
            // Clock has a skill of 0, the lowest in the table, with a chance of 8. Skill and
            // chance are set independently per row, so a low skill does not come with a high
            // chance.
            FullGames.Add(new GenGame("Clock", GameCode.CLOC, ClockSetup, 0, 8, 5, 1, 0, 0, 0, 0, 1, 0));
            FullGames.Add(new GenGame("Coleopter", GameCode.COLE, ColeopterSetup, 60, 40, 15, 2, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("Colorado", GameCode.COLR, ColoradoSetup, 50, 60, 15, 2, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("CrazyQuilt", GameCode.CRQU, CrazyQuiltSetup, 60, 40, 20, 2, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("CrazyQuilt2", GameCode.CRQ3, CrazyQuiltSetup, 50, 60, 20, 2, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("Cresent", GameCode.CRES, CresentSetup, 60, 60, 15, 2, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("Cruel", GameCode.CRUL, CruelSetup, 60, 60, 10, 1, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("CurdsAndWhey", GameCode.CUWH, CurdsAndWheySetup, 70, 30, 10, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("CurdsAndWhey2", GameCode.CUW2, CurdsAndWheySetup, 60, 50, 10, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("DoubleEasthaven", GameCode.DEHN, DoubleEasthavenSetup, 60, 60, 20, 2, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("DoubleKlondike", GameCode.DOKL, DoubleKlondikeSetup, 50, 60, 20, 2, 1, 1, 1, 1, 0, 0));
            // ScorpionSetup is the most shared setup in the table, named by eight rows from
            // DoubleScorpion through Wasp.
            FullGames.Add(new GenGame("DoubleScorpion", GameCode.DSCR, ScorpionSetup, 70, 40, 20, 2, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("DoubleScorpion2", GameCode.DSC2, ScorpionSetup, 60, 60, 20, 2, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("DoubleYukon", GameCode.DOYU, DoubleYukonSetup, 70, 40, 20, 2, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Easthaven", GameCode.EHVN, EasthavenSetup, 60, 50, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("EightOff", GameCode.EIOF, EightOffSetup, 80, 85, 10, 1, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("Fan", GameCode.FANN, FanSetup, 60, 30, 10, 1, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("FlowerGarden", GameCode.FLGA, FlowerGardenSetup, 70, 60, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("FortyAndEight", GameCode.FOR8, FortyAndEightSetup, 60, 40, 20, 2, 1, 1, 1, 1, 0, 1));
            // FortyThievesSetup covers four rows: FortyThieves, FortyThieves2, NumberTen and
            // Streets.
            FullGames.Add(new GenGame("FortyThieves", GameCode.FOTH, FortyThievesSetup, 70, 15, 20, 2, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("FortyThieves2", GameCode.FOTE, FortyThievesSetup, 60, 35, 20, 2, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("FourteenOut", GameCode.FRTO, FourteenOutSetup, 20, 70, 5, 1, 0, 0, 0, 0, 1, 0));
            // FreeCell's chance of 99 ranks it among the easiest variants. Only Memory and
            // Memory2, at 100, are higher.
            FullGames.Add(new GenGame("FreeCell", GameCode.FRCE, FreeCellSetup, 80, 99, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Gaps", GameCode.GAPS, GapsSetup, 60, 30, 15, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("Gargantua", GameCode.GARG, GargantuaSetup, 60, 50, 25, 2, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Giant", GameCode.GIAN, GiantSetup, 60, 50, 20, 2, 1, 1, 1, 1, 0, 0));
            // Giza, PyramidA and PyramidB share PyramidSetup. All three are single-deck click-play
            // rows with autoplay off.
            FullGames.Add(new GenGame("Giza", GameCode.GIZA, PyramidSetup, 50, 40, 10, 1, 0, 0, 0, 0, 1, 0));
            FullGames.Add(new GenGame("Golf", GameCode.GOLF, GolfSetup, 40, 15, 5, 1, 0, 0, 0, 0, 1, 0));
            FullGames.Add(new GenGame("GoodMeasure", GameCode.GDMS, GoodMeasureSetup, 70, 80, 10, 1, 1, 1, 1, 1, 0, 0));
            // GrandfathersClock pairs a fairly low skill of 40 with a high chance of 95.
            FullGames.Add(new GenGame("GrandfathersClock", GameCode.GRCL, GrandfathersClockSetup, 40, 95, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Harp", GameCode.HARP, HarpSetup, 60, 50, 25, 2, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Intelligence", GameCode.INTE, IntelligenceSetup, 60, 40, 15, 2, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("Interchange", GameCode.INCH, AlternationsSetup, 60, 30, 20, 2, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("Kings", GameCode.KING, KingsSetup, 60, 50, 20, 2, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("KingsdownEights", GameCode.KDN8, KingsdownEightsSetup, 60, 50, 15, 2, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Klondike", GameCode.KLON, KlondikeSetup, 50, 30, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Klondike2", GameCode.KLO2, KlondikeSetup, 40, 50, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("LaBelleLucie", GameCode.LBLU, LaBelleLucieSetup, 60, 40, 10, 1, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("LaNivernaise", GameCode.LNIV, LaNivernaiseSetup, 50, 50, 15, 2, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("LasVegas", GameCode.LAVE, LasVegasSetup, 50, 20, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("LasVegas2", GameCode.LAV2, LasVegasSetup, 40, 35, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Martha", GameCode.MART, MarthaSetup, 70, 60, 10, 1, 1, 1, 1, 1, 0, 0));
            // Memory and Memory2 differ only in name, code and minutes (15 against 10).
            FullGames.Add(new GenGame("Memory", GameCode.MEMO, MemorySetup, 70, 100, 15, 2, 0, 0, 0, 0, 1, 0));
            FullGames.Add(new GenGame("Memory2", GameCode.MEM2, MemorySetup, 70, 100, 10, 2, 0, 0, 0, 0, 1, 0));
            FullGames.Add(new GenGame("MissMilligan", GameCode.MIMI, MissMilliganSetup, 60, 25, 20, 2, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("MonteCarlo", GameCode.MOCA, MonteCarloSetup, 30, 15, 5, 1, 0, 0, 0, 0, 1, 0));
            FullGames.Add(new GenGame("NewYork", GameCode.NEYO, NewYorkSetup, 60, 40, 20, 2, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("NumberTen", GameCode.NUTE, FortyThievesSetup, 60, 40, 20, 2, 1, 1, 1, 1, 0, 0));
            // Osmosis and Peek share OsmosisSetup, with autoplay on and the four-colour option
            // set.
            FullGames.Add(new GenGame("Osmosis", GameCode.OSMO, OsmosisSetup, 30, 15, 5, 1, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("Peek", GameCode.PEEK, OsmosisSetup, 40, 20, 5, 1, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("Penguin", GameCode.PENG, PenguinSetup, 80, 90, 10, 1, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("Perseverance", GameCode.PERS, PerseveranceSetup, 60, 50, 10, 1, 1, 1, 1, 1, 0, 1));
            // PokerShuffle and PokerSquare share PokerSetup; both take 5 minutes and have autoplay
            // off.
            FullGames.Add(new GenGame("PokerShuffle", GameCode.POSH, PokerSetup, 70, 60, 5, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("PokerSquare", GameCode.POSQ, PokerSetup, 50, 40, 5, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("PyramidA", GameCode.PYRA, PyramidSetup, 40, 20, 5, 1, 0, 0, 0, 0, 1, 0));
            FullGames.Add(new GenGame("PyramidB", GameCode.PYRB, PyramidSetup, 40, 30, 5, 1, 0, 0, 0, 0, 1, 0));
            FullGames.Add(new GenGame("QueenOfItaly", GameCode.QOIT, QueenOfItalySetup, 50, 30, 15, 2, 1, 1, 1, 1, 0, 0));
            // RougeEtNoir and Strategy are the only rows with autoplay, click play and the
            // four-colour option all off.
            FullGames.Add(new GenGame("RougeEtNoir", GameCode.RENO, RougeEtNoirSetup, 50, 25, 15, 2, 0, 0, 0, 0, 0, 0));
            FullGames.Add(new GenGame("RussianSolitaire", GameCode.RUSO, RussianSolitaireSetup, 70, 20, 15, 1, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("Scorpion", GameCode.SCOR, ScorpionSetup, 70, 30, 15, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("Scorpion2", GameCode.SCR2, ScorpionSetup, 60, 50, 15, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("ScorpionII", GameCode.SCII, ScorpionSetup, 70, 30, 15, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("ScorpionII2", GameCode.SCI2, ScorpionSetup, 60, 50, 15, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("SeaTowers", GameCode.SEAT, SeaTowersSetup, 80, 90, 10, 1, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("Shamrocks", GameCode.SHAM, ShamrocksSetup, 60, 55, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("SimonJester", GameCode.SIMJ, SimonJesterSetup, 70, 40, 20, 2, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("SimpleSimon", GameCode.SIMO, SimpleSimonSetup, 60, 50, 10, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("SirTommy", GameCode.SIRT, SirTommySetup, 50, 25, 10, 1, 1, 1, 1, 1, 0, 0));
            // The four Spider rows split by suit count share SpiderSetup, two decks and 20
            // minutes. Skill falls and chance rises across them, from Spider's 80/30 to
            // Spider1Suit's 50/90.
            FullGames.Add(new GenGame("Spider", GameCode.SPID, SpiderSetup, 80, 30, 20, 2, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("Spider3Suits", GameCode.SP3S, SpiderSetup, 70, 40, 20, 2, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("Spider2Suits", GameCode.SP2S, SpiderSetup, 60, 55, 20, 2, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("Spider1Suit", GameCode.SP1S, SpiderSetup, 50, 90, 20, 2, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("SpiderTrap", GameCode.SPTR, SpiderTrapSetup, 60, 30, 15, 1, 1, 1, 1, 1, 0, 1));
            // SpiderTripleDeck, SpidersCrossingTD, TripleEasthaven and TripleKlondike are the only
            // three-deck rows, and each allows 25 or 30 minutes.
            FullGames.Add(new GenGame("SpiderTripleDeck", GameCode.SPTD, SpiderSetup, 70, 40, 30, 3, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("Spiderette", GameCode.SPTT, SpideretteSetup, 70, 30, 15, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("Spiderette3Suits", GameCode.SPT3, SpideretteSetup, 60, 40, 15, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("Spiderette2Suits", GameCode.SPT2, SpideretteSetup, 55, 55, 15, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("Spiderette1Suit", GameCode.SPT1, SpideretteSetup, 50, 80, 15, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("SpidersCrossing", GameCode.SPCO, SpidersCrossingSetup, 70, 40, 25, 2, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("SpidersCrossingTD", GameCode.SCTD, SpidersCrossingSetup, 70, 40, 30, 3, 0, 0, 0, 0, 0, 1));
            // Spiral's chance of 5 ties with Accordion for the lowest in the table. It is also the
            // only variant hidden on phones.
            FullGames.Add(new GenGame("Spiral", GameCode.SPIR, SpiralSetup, 50, 5, 15, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("Steps", GameCode.STEP, StepsSetup, 60, 50, 20, 2, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Stonewall", GameCode.STON, StonewallSetup, 60, 20, 15, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Strategy", GameCode.STRA, SirTommySetup, 80, 60, 15, 1, 0, 0, 0, 0, 0, 0));
            FullGames.Add(new GenGame("Streets", GameCode.STRE, FortyThievesSetup, 60, 30, 20, 2, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("ThreeBlindMice", GameCode.TBMI, ScorpionSetup, 70, 30, 15, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("ThreeCell", GameCode.THCE, ThreeCellSetup, 80, 90, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("ThreeShufflesAndADraw", GameCode.TSAD, LaBelleLucieSetup, 60, 50, 10, 1, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("ThumbAndPouch", GameCode.TAPO, ThumbAndPouchSetup, 50, 40, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Tournament", GameCode.TOUR, TournamentSetup, 50, 50, 15, 2, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("TriPeaks", GameCode.TRPE, TriPeaksSetup, 40, 30, 5, 1, 0, 0, 0, 0, 1, 0));
            FullGames.Add(new GenGame("TripleEasthaven", GameCode.TEHN, TripleEasthavenSetup, 60, 70, 25, 3, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("TripleKlondike", GameCode.TRKL, TripleKlondikeSetup, 50, 70, 25, 3, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("TutsTomb", GameCode.TUTO, TutsTombSetup, 40, 40, 5, 1, 0, 0, 0, 0, 1, 0));
            FullGames.Add(new GenGame("Twenty", GameCode.TWEN, TwentySetup, 50, 40, 15, 2, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Unlimited", GameCode.UNLI, AlternationsSetup, 50, 60, 20, 2, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("WaningMoon", GameCode.WAMO, WaningMoonSetup, 60, 30, 20, 2, 1, 1, 1, 1, 0, 1));
            FullGames.Add(new GenGame("Wasp", GameCode.WASP, ScorpionSetup, 60, 50, 15, 1, 0, 0, 0, 0, 0, 1));
            FullGames.Add(new GenGame("Westcliff", GameCode.WCLF, WestcliffSetup, 50, 40, 10, 1, 1, 1, 1, 1, 0, 0));
            FullGames.Add(new GenGame("Yukon", GameCode.YUKO, YukonSetup, 70, 30, 10, 1, 1, 1, 1, 1, 0, 0));

            // The table has 125 rows. If GG_TOTAL_NUM_GAMES disagrees, only an error is logged and
            // the list is kept as built, so adding a row means changing that constant as well.
            if (FullGames.Count != GG_TOTAL_NUM_GAMES)
            {
                Log.Error("Count is " + FullGames.Count + " not " + GG_TOTAL_NUM_GAMES + ".");
            }
        }

        /// <summary>
        /// Puts the game list back to not set up: ggSetup is 0 here and becomes 1 only after
        /// GamesSetupAllGamesAsCurrentGames finishes.
        /// </summary>
        public void GamesInitVars()
        {
            ggSetup = 0;
            GamesClearAllCurrentGames();
        }

        /// <summary>
        /// The player's games: the full list less Algerian Patience until it is unlocked by
        /// sharing, and less Spiral on phones.
        /// </summary>
        public void GamesSetupCurrentGames()
        {
            // Passes false, so the unlock flag and the platform decide which variants are hidden.
            GamesSetupAllGamesAsCurrentGames(false);
        }

        /// <summary>
        /// Fills Games from FullGames in full-list order. With includeLockedGames every variant is
        /// taken, as a replay of any recording needs.
        /// </summary>
        public void GamesSetupAllGamesAsCurrentGames(bool includeLockedGames)
        {
            // The count restarts from zero on each call, so a change in unlock state takes effect
            // the next time this runs.
            GG_NUM_GAMES = 0;
            for (int i = 0; i < FullGames.Count; i++)
            {
                GameCode code = FullGames[i].GameCode;
                // Spiral is hidden by device type through Platform.IsPhone, not by the current
                // layout, so a phone shows no Spiral in either orientation. The Algerian Patience
                // test reads the player's extra data at the time of the call.
                if (!includeLockedGames && ((code == GameCode.ALGP && !_game.GetUserExtraData().AlgerianPatienceUnlocked) ||
                                            (code == GameCode.SPIR && Platform.IsPhone())))
                {
                    continue;
                }

                // Counting first and then passing GG_NUM_GAMES - 1 places each kept game at the
                // next free index. For example, with Algerian Patience hidden, Alternations
                // (FullGames index 5) lands in slot 4, and every later index in Games is one less
                // than in FullGames.
                GG_NUM_GAMES++;
                GamesSetupGameFromList(GG_NUM_GAMES - 1, code);
            }

            // The flag is set before GamesUpdateGameVariables runs, so code reached from that call
            // finds ggSetup at 1 and the final count in GG_NUM_GAMES.
            ggSetup = 1;
            GamesUpdateGameVariables();
        }
    }
}

/*
 * Sets up the shared solitaire engine: it builds its working state, resets variables, selects and
 * initialises a game, and computes table layout positions from the card size and screen layout.
 * The constructor collects its dependencies, creates three Gen state objects plus a quick-move
 * selection, then runs InitVars. Init checks the game table, resets the card system, recomputes
 * positions through SetCardScale and SetPos, selects the current game and calls its InitFunc. That
 * InitFunc registers hooks through the Set...Func methods, and FinishedInit then sets InitOk,
 * which SetupAndShuffleCards needs. On mobile, UpdateAfterOrientationChangeMobile rebuilds the
 * layout and moves the cards in play into the newly placed groups.
 */
namespace Solitaire.Core
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using CardsCore;
    using BrasaRix.Cards.GUI;
    using Engine;
    using Engine.GUI;

    public partial class GenClass
    {
        /// <summary>
        /// Byte table of eleven rows with seven values each, held as a read-only layout.
        /// </summary>
        private readonly YukonLayout _yukonLayout = new YukonLayout
        {
            Rows = new[]
            {
                new YukonLayoutRow {Values = new byte[] {2, 1, 1, 1, 1, 1, 1}},
                new YukonLayoutRow {Values = new byte[] {0, 2, 1, 1, 1, 1, 1}},
                new YukonLayoutRow {Values = new byte[] {0, 2, 2, 1, 1, 1, 1}},
                new YukonLayoutRow {Values = new byte[] {0, 2, 2, 2, 1, 1, 1}},
                new YukonLayoutRow {Values = new byte[] {0, 2, 2, 2, 2, 1, 1}},
                new YukonLayoutRow {Values = new byte[] {0, 2, 2, 2, 2, 2, 1}},
                new YukonLayoutRow {Values = new byte[] {0, 0, 2, 2, 2, 2, 2}},
                new YukonLayoutRow {Values = new byte[] {0, 0, 0, 2, 2, 2, 2}},
                new YukonLayoutRow {Values = new byte[] {0, 0, 0, 0, 2, 2, 2}},
                new YukonLayoutRow {Values = new byte[] {0, 0, 0, 0, 0, 2, 2}},
                new YukonLayoutRow {Values = new byte[] {0, 0, 0, 0, 0, 0, 2}}
            }
        };

        /// <summary>
        /// Byte table of fifteen rows with ten values each, held in the same form as the
        /// seven-column table above.
        /// </summary>
        private readonly YukonLayout _doubleYukonLayout = new YukonLayout
        {
            Rows = new[]
            {
                new YukonLayoutRow {Values = new byte[] { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1 }},
                new YukonLayoutRow {Values = new byte[] { 2, 2, 1, 1, 1, 1, 1, 1, 1, 1 }},
                new YukonLayoutRow {Values = new byte[] { 2, 2, 2, 1, 1, 1, 1, 1, 1, 1 }},
                new YukonLayoutRow {Values = new byte[] { 2, 2, 2, 2, 1, 1, 1, 1, 1, 1 }},
                new YukonLayoutRow {Values = new byte[] { 2, 2, 2, 2, 2, 1, 1, 1, 1, 1 }},
                new YukonLayoutRow {Values = new byte[] { 0, 2, 2, 2, 2, 2, 1, 1, 1, 1 }},
                new YukonLayoutRow {Values = new byte[] { 0, 2, 2, 2, 2, 2, 2, 1, 1, 1 }},
                new YukonLayoutRow {Values = new byte[] { 0, 0, 2, 2, 2, 2, 2, 2, 1, 1 }},
                new YukonLayoutRow {Values = new byte[] { 0, 0, 0, 2, 2, 2, 2, 2, 2, 1 }},
                new YukonLayoutRow {Values = new byte[] { 0, 0, 0, 0, 2, 2, 2, 2, 2, 2 }},
                new YukonLayoutRow {Values = new byte[] { 0, 0, 0, 0, 0, 2, 2, 2, 2, 2 }},
                new YukonLayoutRow {Values = new byte[] { 0, 0, 0, 0, 0, 0, 2, 2, 2, 2 }},
                new YukonLayoutRow {Values = new byte[] { 0, 0, 0, 0, 0, 0, 0, 2, 2, 2 }},
                new YukonLayoutRow {Values = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 2, 2 }},
                new YukonLayoutRow {Values = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 0, 2 }}
            }
        };

        private readonly float GC_CLOCK_CARDS_TIGHTEN_AMT_1 = 0.061086524f;
        private readonly float GC_CLOCK_CARDS_TIGHTEN_AMT_2 = 0.02617994f;

        /// <summary>
        /// The five X values, five Y values, five score texts per axis and five cards in ph give
        /// five slots for each of these parallel arrays.
        /// </summary>
        private float[] pokerXVals = new float[5];
        private float[] pokerYVals = new float[5];
        private TextContainer[] pokerXScoreStrs = { new TextContainer("X1"), new TextContainer("X2"), new TextContainer("X3"), new TextContainer("X4"), new TextContainer("X5") };
        private TextContainer[] pokerYScoreStrs = { new TextContainer("Y1"), new TextContainer("Y2"), new TextContainer("Y3"), new TextContainer("Y4"), new TextContainer("Y5") };
        private PokerCard[] ph = new PokerCard[5];
        /// <summary>
        /// The three angles are paired by index with the three speeds in _pokerSpeeds below.
        /// </summary>
        private float[] _pokerAngs = new float[3];
        private float[] _pokerSpeeds = { 1f, 1.75f, 2.5f };
        private List<GenGameString2> genGameStrings = new List<GenGameString2>();
        /// <summary>
        /// Eight X and Y values, each with a flag in the matching gglHasIpad arrays at the same
        /// index.
        /// </summary>
        private float[] gglXVars = new float[8];
        private float[] gglYVars = new float[8];
        private bool[] gglHasIpadXVar = new bool[8];
        private bool[] gglHasIpadYVar = new bool[8];
        /// <summary>
        /// Fixed capacity of twenty input queue entries, allocated once.
        /// </summary>
        private InputQueueEntry[] giQueue = new InputQueueEntry[20];
        private List<GenUndoDetails> genUndos = new List<GenUndoDetails>();

        /// <summary>
        /// Emptied by GenGamesListExit.
        /// </summary>
        public List<GenGame> FullGames = new List<GenGame>();

        private Vector2 genAdjustSelRenderAmt = Vector2.Zero;
        private Vector2 genLastMousePos = Vector2.Zero;
        private TextContainer genRenderNumTC = new TextContainer("");

        public GenCallbacks GenProc = new GenCallbacks();
        public GenTableLayoutInfo GTL = new GenTableLayoutInfo();

        public List<GenPlayableCard> PickupableCards = new List<GenPlayableCard>();
        public List<GenPlayableCard> DroppableCards = new List<GenPlayableCard>();

        public Vector2 MousePos = Vector2.Zero;
        public Vector3 OverwriteCursorPos = Vector3.Zero;

        /// <summary>
        /// Holds 125 slots, but only indices below GG_NUM_GAMES are treated as valid by the lookups
        /// in this class.
        /// </summary>
        public GenGame[] Games = new GenGame[125];

        /// <summary>
        /// Every dependency is checked with Log.Assert before use, and GenCurrent, GenSave and
        /// GenTemp are created before InitVars runs. UpdateAfterOrientationChangeMobile later uses
        /// GenTemp and GenSave as scratch copies of GenCurrent.
        /// </summary>
        public GenClass(SolGame game)
        {
            _game = game;
            Log.Assert(_game != null, "No game.");
            _program = _game.GetProgram();
            Log.Assert(_program != null, "No program.");
            _cardsClass = _game.GetCards();
            Log.Assert(_cardsClass != null, "No cardsClass.");
            _loadCards = _game.GetLoadCards();
            Log.Assert(_loadCards != null, "No loadCards.");
            _mwin = _game.GetMWin(false);
            Log.Assert(_mwin != null, "No mwin.");

            GenCurrent = new GenClass.Gen(_cardsClass);
            GenSave = new GenClass.Gen(_cardsClass);
            GenTemp = new GenClass.Gen(_cardsClass);
            QuickMoveSel = new GenClass.Selection(_cardsClass);

            InitVars();
        }

        ~GenClass()
        {
            // Runs Exit when the object is finalized.
            Exit();
        }

        public void GenGamesListExit()
        {
            FullGames.Clear();
        }

        public bool AreGamesSetup()
        {
            // ggSetup counts as set up once it is above zero; the orientation update also checks
            // it and returns early at zero.
            return ggSetup > 0;
        }

        /// <summary>
        /// Resets shared state to defaults with Klondike as the current game. Gaps are zeroed here
        /// and filled in later by SetPos. A value of -1 in SelectedPlace, SelectedCardNum and the
        /// Closest... fields means nothing is chosen.
        /// </summary>
        public void InitVars()
        {
            CurrentGame = GG_KLONDIKE;

            CardsXGap = 0;
            CardsLargeXGap = 0;
            CardsLargeXGap = 0;
            CardsYGap = 0;
            CardsBackYGap = 0;
            SmallYGap = 0;

            SelectedPlace = -1;
            SelectedCardNum = -1;
            SelZPos = 0;

            CursorPos = new Vector3(0, 0, 0);
            OnTableZ = 0;

            DoingQuickMove = 0;
            ClosestPickupableCard = -1;
            ClosestDroppableCard = -1;
            ClosestDroppableCardIsGroup = false;

            DoOverwriteCursorPos = false;
            OverwriteCursorPos = new Vector3(0, 0, 0);
            StoppingAnim = false;

            PickupableCards.Clear();
            DroppableCards.Clear();

            genCanAutoplay = true;
            genDontUseHeightsForCursorCalcs = false;
            genStartTutFlag = false;
            genDidQuickMove = false;
            genLeftButtonDown = 0;
            genDoGameOverOnNextTick = false;

            // These selection-adjust values are reset only on mobile platforms.
            if (Platform.IsMobile())
            {
                genAdjustSelY = 0;
                genStartAdjustSelY = 0;
                genAdjustSelYAdded = 0;
                genAdjustSelRenderAmt = Vector2.Zero;
            }

            genLastMousePos = new Vector2(-1000, -1000);
            // The render-number text and genRenderLastNum are both reset to -1, so the text
            // matches the cached number.
            genRenderNumTC.SetText("-1");
            genRenderLastNum = -1;

            // The subsystem resets run last, after the shared fields they may read have been
            // reset.
            GamesInitVars();
            GameLayoutsInitVars();
            InputInitVars();
            SaveInitVars();
            UndoInitVars();
        }

        /// <summary>
        /// A negative gameNum stands for the current game, so GetGameFilename(-1) with CurrentGame
        /// 3 returns Games[3].Filename. An index at or above GG_NUM_GAMES is logged and returns the
        /// marker "XXX" instead of throwing.
        /// </summary>
        public string GetGameFilename(int gameNum)
        {
            if (gameNum < 0)
            {
                gameNum = CurrentGame;
            }

            if (gameNum < 0 || gameNum >= GG_NUM_GAMES)
            {
                Log.Error("Invalid game number " + gameNum);
                return "XXX";
            }

            return Games[gameNum].Filename;
        }

        /// <summary>
        /// Does a linear search of the valid games and returns the first index whose Filename
        /// matches. An empty name or a name with no match is logged and returns -1.
        /// </summary>
        public int GetGameNumFromFilename(string fileName)
        {
            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return -1;
            }

            for (int a = 0; a < GG_NUM_GAMES; a++)
            {
                if (fileName.Is(Games[a].Filename))
                {
                    return a;
                }
            }

            Log.Error("Filename not found: " + fileName);
            return -1;
        }

        /// <summary>
        /// Call order matters here: Clear, reset the card system and scale, ResetPreNewGame, Clear
        /// again, SetGame, then the game's InitFunc. With doGameSetup false the game is selected
        /// but not built, which leaves its hooks and groups for the caller to set.
        /// </summary>
        public void Init(bool doGameSetup = true)
        {
            // With no games registered, Init clears state, sets game 0 and stops before any table
            // lookup.
            if (GG_NUM_GAMES < 1)
            {
                Log.Error("Games not setup");
                CurrentGame = 0;
                Clear();
                return;
            }

            // Integrity check: each game's name code must map back to its own index. A mismatch is
            // logged but does not stop initialisation.
            for (var a = 0; a < GG_NUM_GAMES; a++)
            {
                int codeGameNum = GamesGetGameNumFromNameCode(Games[a].GameCode, true);
                if (codeGameNum != a)
                {
                    Log.Error("Integrity check failed: <" + GetGameFilename(a) + ", " + Games[a].GameCode + ", " + a + ", " + codeGameNum);
                }
            }

            // A stored game number that is out of range falls back to game 0 rather than aborting.
            if (CurrentGame < 0 || CurrentGame >= GG_NUM_GAMES)
            {
                Log.Error("Invalid cur game num " + CurrentGame + " [" + GG_NUM_GAMES + "]");
                CurrentGame = 0;
            }

            Clear();
            _game.GetSolCards().SetFoundationRank(0);
            _game.GetSolCards().SetDeckCardSpace(0);
            // SetCardScale also runs SetPos, so layout positions are recomputed for the default
            // scale before the game sets itself up.
            SetCardScale(1, 1);
            ResetPreNewGame();

            // Clear runs again after the reset so that the callbacks and flags are fresh when
            // SetGame and the InitFunc run.
            Clear();
            SetGame(CurrentGame);

            if (doGameSetup)
            {
                var initFunc = Games[CurrentGame].InitFunc;
                if (initFunc == null)
                {
                    Log.Error("No init func for game " + CurrentGame);
                    return;
                }

                initFunc();
            }
        }

        /// <summary>
        /// Frees the current game's internals and replaces GenProc with a new GenCallbacks. This
        /// drops every hook set through the Set...Func methods, so they must be registered again
        /// after each Clear, for example by the game's InitFunc.
        /// </summary>
        public void Clear()
        {
            GenFreeGenInternals(GenCurrent);
            GenProc = new GenCallbacks();
            genStartTutFlag = false;
            genDoGameOverOnNextTick = false;
            // After a clear the deck is disabled as a pickup source until a game sets its own
            // rule.
            GenCurrent.Vars.SelPickupRule.DeckRule = GS_DISABLE;
        }

        /// <summary>
        /// Clears the selection and the pickupable and droppable candidate lists, then resets the
        /// animation, input and standard state before a new deal.
        /// </summary>
        public void ResetPreNewGame()
        {
            OnTableZ = 0;

            SelectedPlace = -1;
            SelectedCardNum = -1;
            PickupableCards.Clear();
            DroppableCards.Clear();

            _game.GetAnim().Init();

            InputInitVars();
            StdInit();
        }

        /// <summary>
        /// Each of these setters stores one per-game hook in GenProc. Because Clear replaces
        /// GenProc, a hook set before Clear is lost.
        /// </summary>
        public void SetDealSetupFunc(GEN_PROC_CB proc)
        {
            GenProc.DealSetupFunc = proc;
        }

        public void SetPreDoDealFunc(GEN_PROC_CB proc)
        {
            GenProc.PreDoDealFunc = proc;
        }

        public void SetPostDealFunc(GEN_PROC_CB proc)
        {
            GenProc.PostDealFunc = proc;
        }

        public void SetSelectionFunc(GEN_SELECTION_CB proc)
        {
            GenProc.SelectionFunc = proc;
        }

        public void SetAutoplayFunc(GEN_PROC_CB proc)
        {
            GenProc.AutoplayFunc = proc;
        }

        public void SetFoundationCustomRuleFunc(CUSTOM_RULE_PROC proc)
        {
            GenProc.FoundationCustomRuleFunc = proc;
        }

        public void SetTableauSpaceCustomRuleFunc(CUSTOM_RULE_PROC proc)
        {
            GenProc.TableauSpaceCustomRuleFunc = proc;
        }

        public void SetConfirmDropSelectionFunc(CONFIRM_DROP_SEL_PROC proc)
        {
            GenProc.ConfirmDropSelFunc = proc;
        }

        public void SetPickupAndDropCustomRuleFunc(CUSTOM_RULE_2_PROC proc)
        {
            GenProc.PickupAndDropCustomRuleFunc = proc;
        }

        public void SetCardScale(float scalex, float scaley)
        {
            scaley = scalex;

            _game.GetSolCards().SetupDimensions(scalex, scaley, Engine.Program.Layout.Unset);
            SetPos();
        }

        /// <summary>
        /// Computes card gaps and the named table anchor positions in GTL from the half table size
        /// and card size. Coordinates are centred on zero, so right edges mirror left ones. Mobile
        /// layouts use separate margins for portrait and landscape and for tablet and phone; every
        /// other layout uses the desktop values. All derived values are filled in at the end.
        /// </summary>
        public void SetPos()
        {
            StdSetPos();

            float tw2 = TableWidth2;
            float th2 = TableHeight2;

            if (IsMobileLayout())
            {
                float sgx, sgy;
                float twMult, thMult;

                if (IsTabletLayout())
                {
                    _loadCards.GetDefaultCardSizes(out _, out _, out _);
                }

                // On mobile the gaps come from the card size projected onto each axis: a third of
                // the card width across, and the height divided by 2.3, or by 2.9 on tablets.
                sgx = (Vector3.Right * _game.GetCards().GetCardSize()).X / 3f;
                sgy = (Vector3.Up * _game.GetCards().GetCardSize()).Y / 2.3f;

                if (IsTabletLayout())
                {
                    sgy = (Vector3.Up * _game.GetCards().GetCardSize()).Y / 2.9f;
                }

                CardsXGap = sgx;
                CardsLargeXGap = CardsXGap * 1.2f;
                CardsLargeXGap = CardsXGap * 1.4f;
                CardsYGap = sgy;
                CardsBackYGap = (Vector3.Up * _game.GetCards().GetCardSize()).Y / 12f;
                SmallYGap = (Vector3.Up * _game.GetCards().GetCardSize()).Y / 20f;
                SelZPos = -_loadCards.CardThickness * 6;
                // Only the half height is divided by the module's height multiplier; tw2 keeps its
                // full value.
                _game.GetModules().GetTableWidthAndHeightMults(out twMult, out thMult, GetLayout());
                th2 /= thMult;

                if (IsPortraitLayout())
                {
                    if (IsTabletLayout())
                    {
                        GTL.AtTopY = th2 - 1.5f - _loadCards.CardHeight2;
                        GTL.AtBottomY = -th2 + 1.8f + _loadCards.CardHeight2;
                        GTL.NearTopY = th2 - 2.5f - _loadCards.CardHeight2;
                        GTL.NearBottomY = -th2 + 2.8f + _loadCards.CardHeight2;
                    }
                    else
                    {
                        GTL.AtTopY = th2 - 1.3f - _loadCards.CardHeight2;
                        GTL.AtBottomY = -th2 + 1.3f + _loadCards.CardHeight2;
                        GTL.NearTopY = th2 - 2.3f - _loadCards.CardHeight2;
                        GTL.NearBottomY = -th2 + 2.3f + _loadCards.CardHeight2;
                    }

                    GTL.AtLeftX = -tw2 + 0.7f + _loadCards.CardWidth2;
                    GTL.NearLeftX = -tw2 + 1.5f + _loadCards.CardWidth2;

                    // Foundations sit on the near-top line and tableaus one card height plus 30%
                    // below it. For example, with CardHeight 2, TabY is FndY minus 2.6.
                    GTL.FndY = GTL.NearTopY;
                    GTL.TabY = GTL.FndY - (_loadCards.CardHeight * 1.3f);
                    GTL.FndNearerTopY = GTL.AtTopY;
                    GTL.TabNearerTopY = GTL.AtTopY - (_loadCards.CardHeight * 1.3f);
                    GTL.VertCardGapY = _loadCards.CardHeight * 0.2f;
                }
                else
                {
                    if (IsTabletLayout())
                    {
                        GTL.AtTopY = th2 - 2f - _loadCards.CardHeight2;
                        GTL.AtBottomY = -th2 + 2f + _loadCards.CardHeight2;
                        GTL.NearTopY = th2 - 3f - _loadCards.CardHeight2;
                        GTL.NearBottomY = -th2 + 3f + _loadCards.CardHeight2;
                    }
                    else
                    {
                        GTL.AtTopY = th2 - 2f - _loadCards.CardHeight2;
                        GTL.AtBottomY = -th2 + 2f + _loadCards.CardHeight2;
                        GTL.NearTopY = th2 - 3f - _loadCards.CardHeight2;
                        GTL.NearBottomY = -th2 + 3f + _loadCards.CardHeight2;
                    }

                    GTL.AtLeftX = -tw2 + 1.5f + _loadCards.CardWidth2;
                    GTL.NearLeftX = -tw2 + 3.5f + _loadCards.CardWidth2;

                    GTL.FndY = GTL.NearTopY;
                    // Landscape mobile places the tableau 1.2 card heights below the foundations,
                    // a little closer than portrait.
                    GTL.TabY = GTL.FndY - (_loadCards.CardHeight * 1.2f);
                    GTL.FndNearerTopY = GTL.AtTopY;
                    GTL.TabNearerTopY = GTL.AtTopY - (_loadCards.CardHeight * 1.2f);
                    GTL.VertCardGapY = _loadCards.CardHeight * 0.15f;
                }

                GTL.CardVsmallGapX = _loadCards.CardWidth * 0.015f;
                GTL.CardSmallGapX = _loadCards.CardWidth * 0.03f;
                GTL.CardMedGapX = _loadCards.CardWidth * 0.06f;
            }
            else
            {
                // Desktop gaps: with CardWidth 2 and CardHeight 2.9, CardsXGap is 0.4 and
                // CardsYGap is 1.0.
                CardsXGap = _loadCards.CardWidth / 5f;
                CardsLargeXGap = CardsXGap * 1.3f;
                CardsLargeXGap = CardsXGap * 1.6f;
                CardsYGap = _loadCards.CardHeight / 2.9f;
                CardsBackYGap = _loadCards.CardHeight / 12f;
                SmallYGap = _loadCards.CardHeight / 20f;
                SelZPos = -_loadCards.CardThickness * 6;

                // Desktop margins: with th2 10 and CardHeight2 1.45, AtTopY is 6.55, NearTopY is
                // 5.55 and AtBottomY is -6.55.
                GTL.AtTopY = th2 - 2f - _loadCards.CardHeight2;
                GTL.AtBottomY = -th2 + 2f + _loadCards.CardHeight2;
                GTL.NearTopY = th2 - 3f - _loadCards.CardHeight2;
                GTL.NearBottomY = -th2 + 3f + _loadCards.CardHeight2;

                GTL.AtLeftX = -tw2 + 2.5f + _loadCards.CardWidth2;
                GTL.NearLeftX = -tw2 + 3.5f + _loadCards.CardWidth2;

                GTL.FndY = GTL.NearTopY;
                GTL.TabY = GTL.FndY - (_loadCards.CardHeight * 1.25f);
                GTL.FndNearerTopY = GTL.AtTopY;
                GTL.TabNearerTopY = GTL.AtTopY - (_loadCards.CardHeight * 1.25f);
                GTL.VertCardGapY = _loadCards.CardHeight * 0.15f;
                GTL.CardVsmallGapX = _loadCards.CardWidth * 0.015f;
                GTL.CardSmallGapX = _loadCards.CardWidth * 0.03f;
                GTL.CardMedGapX = _loadCards.CardWidth * 0.06f;
            }

            // The medium and small vertical gaps are about two thirds and one third of
            // VertCardGapY.
            GTL.VertCardGapMedY = GTL.VertCardGapY * 0.66f;
            GTL.VertCardGapSmallY = GTL.VertCardGapY * 0.33f;

            // Right edges are the negated left edges, which relies on the table being centred at x
            // = 0.
            GTL.AtRightX = -GTL.AtLeftX;
            GTL.NearRightX = -GTL.NearLeftX;

            // Each "Nearer" value is the midpoint of the "At" and "Near" lines, so AtTopY 6.55 and
            // NearTopY 5.55 give NearerTopY 6.05.
            GTL.NearerTopY = ((GTL.AtTopY - GTL.NearTopY) / 2f) + GTL.NearTopY;
            GTL.NearerBottomY = ((GTL.AtBottomY - GTL.NearBottomY) / 2f) + GTL.NearBottomY;
            GTL.NearerLeftX = ((GTL.AtLeftX - GTL.NearLeftX) / 2f) + GTL.NearLeftX;
            GTL.NearerRightX = ((GTL.AtRightX - GTL.NearRightX) / 2f) + GTL.NearRightX;

            // CenY is the midpoint of the top and bottom lines. NearCenY moves it down by the top
            // margin th2 - NearTopY, so CenY 0, th2 10 and NearTopY 5.55 give -4.45.
            GTL.CenY = GTL.AtBottomY + ((GTL.AtTopY - GTL.AtBottomY) / 2f);
            GTL.NearCenY = GTL.CenY - (th2 - GTL.NearTopY);
        }

        /// <summary>
        /// Records the total card count and the number of cards to deal, sets the deal type and
        /// speed, and turns off sending the first card to a foundation. It also builds the deck
        /// group with room for numCards, allocates a deal group sized numToDeal, and disables the
        /// deck as a drop target.
        /// </summary>
        public void SetAttrs(short numCards, short numToDeal, DealType dealType, float dealSpeed = 1.0f)
        {
            GenCurrent.Vars.TotalCards = numCards;
            GenCurrent.Vars.NumDealtOrig = numToDeal;
            GenCurrent.Deal.Type = dealType;
            GenCurrent.Deal.FirstCardToFoundation = false;
            GenCurrent.Deal.Speed = dealSpeed;
            GenCurrent.Deck.Setup(_cardsClass, "Deck", numCards, numCards, false, false, 0, 0, 0, false, CardGroup.AlignType.Stacked);
            GenCurrent.Deal.Cards = new CardFacedBasicGroup(numToDeal);
            GenCurrent.Vars.SelDropRule.DeckRule = GS_DISABLE;
        }

        /// <summary>
        /// Merges one group after a layout rebuild. cur takes its layout from init, the freshly
        /// placed group, and its card contents from pre, the group as it was before the change. If
        /// pre is missing or has no capacity, cur is emptied. Otherwise cur takes pre's capacity
        /// and card count, and each slot where both groups hold a card copies suit, rank and
        /// facing.
        /// </summary>
        private void UpdateGroupFromSaveMobile(CardGroup cur, CardGroup pre, CardGroup init)
        {
            cur.CopyFromOtherCardGroup(init);

            if (pre == null || pre.GetMaxNumCards() < 1)
            {
                cur.FreeAllCards();
                // Alignment and pointers are refreshed on both paths, so positions and links match
                // the new contents.
                cur.RefreshAlignment();
                cur.UpdatePointers(_cardsClass);
                return;
            }

            cur.SetMaxCards(pre.GetMaxNumCards());
            cur._vars.NumCards = pre._vars.NumCards;

            for (int cardNum = 0; cardNum < cur.GetMaxNumCards(); cardNum++)
            {
                Card curCard = cur.GetCard(cardNum);
                Card preCard = pre.GetCard(cardNum);

                if (curCard == null || preCard == null)
                {
                    continue;
                }

                curCard.SetSuitAndRank(preCard._suit, preCard._rank);
                curCard.SetFaceUp(preCard.GetFaceUp());
            }

            cur.RefreshAlignment();
            cur.UpdatePointers(_cardsClass);
        }

        /// <summary>
        /// A deal group carries no layout of its own, so it is either emptied or copied whole from
        /// pre.
        /// </summary>
        private void UpdateGroupFromSaveMobile(CardFacedBasicGroup cur, CardFacedBasicGroup pre)
        {
            if (pre == null || pre.Length < 1)
            {
                cur.Empty();
                return;
            }

            cur.CopyFromOtherGroup(pre);
        }

        /// <summary>
        /// Rebuilds the table for a new orientation and keeps the cards in play. GenTemp keeps the
        /// state before the change, the game's InitFunc builds groups in the new layout, and
        /// GenSave keeps that layout. GenCurrent then gets its non-card state back from GenTemp and
        /// each group's cards through UpdateGroupFromSaveMobile. With full set, the selection is
        /// undone first and the layout file is reloaded.
        /// </summary>
        public void UpdateAfterOrientationChangeMobile(bool full)
        {
            // Does nothing until a game is selected and the games have been set up.
            if (CurrentGame < 0 || ggSetup == 0)
            {
                return;
            }

            if (full)
            {
                UndoSelection();
            }

            // GenTemp must be filled before GenCurrent is freed, because it is the only copy of
            // the cards in play.
            GenCopy(GenTemp, GenCurrent, true, true);
            GenFreeGenInternals(GenCurrent);

            if (full)
            {
                GameLayoutsLoadFromFile(GamesGetGameCodeAsCode(CurrentGame));
            }

            SetPos();

            var initFunc = Games[CurrentGame].InitFunc;
            initFunc?.Invoke();

            // If the rebuilt game has fewer reserve groups than before, the count is raised so
            // that the earlier reserves still have groups to receive their cards.
            if (GenCurrent.Reserves.NumGroups < GenTemp.Reserves.NumGroups)
            {
                GenCurrent.Reserves.SetNumGroups(GenTemp.Reserves.NumGroups);
            }

            GenCopy(GenSave, GenCurrent, true, true);
            GenCopyAllExceptCards(GenCurrent, GenTemp);
            // SetPos runs again because copying the old non-card state back may have replaced
            // values that the positions depend on.
            SetPos();

            for (int a = 0; a < GenCurrent.Foundations.MaxGroups; a++)
            {
                UpdateGroupFromSaveMobile(GenCurrent.Foundations[a], GenTemp.Foundations[a], GenSave.Foundations[a]);
            }

            for (int a = 0; a < GenCurrent.Cells.MaxGroups; a++)
            {
                UpdateGroupFromSaveMobile(GenCurrent.Cells[a], GenTemp.Cells[a], GenSave.Cells[a]);
            }

            for (int a = 0; a < GenCurrent.Tableaus.MaxGroups; a++)
            {
                UpdateGroupFromSaveMobile(GenCurrent.Tableaus[a], GenTemp.Tableaus[a], GenSave.Tableaus[a]);
            }

            for (int a = 0; a < GenCurrent.Fans.MaxGroups; a++)
            {
                UpdateGroupFromSaveMobile(GenCurrent.Fans[a], GenTemp.Fans[a], GenSave.Fans[a]);
            }

            for (int a = 0; a < GenCurrent.Reserves.MaxGroups; a++)
            {
                UpdateGroupFromSaveMobile(GenCurrent.Reserves[a], GenTemp.Reserves[a], GenSave.Reserves[a]);
            }

            UpdateGroupFromSaveMobile(GenCurrent.Deck, GenTemp.Deck, GenSave.Deck);
            UpdateGroupFromSaveMobile(GenCurrent.Waste, GenTemp.Waste, GenSave.Waste);
            UpdateGroupFromSaveMobile(GenCurrent.Deal.Cards, GenTemp.Deal.Cards);
            UpdateGroupFromSaveMobile(GenCurrent.Selection.CardGroup, GenTemp.Selection.CardGroup, GenSave.Selection.CardGroup);

            // Games where reserves and fans sit on top of each other
            if (CurrentGameIsPyramidAOrB() || CurrentGame == GG_GIZA || CurrentGame == GG_TUTS_TOMB || CurrentGame == GG_TRI_PEAKS)
            {
                // A reserve that sat exactly on a fan's position before the change is moved to
                // that fan's new position, and its matrix is updated.
                for (int a = 0; a < GenCurrent.Reserves.NumGroups; a++)
                {
                    for (int b = 0; b < GenCurrent.Fans.NumGroups; b++)
                    {
                        if (GenTemp.Reserves[a]._vars.Pos.X == GenTemp.Fans[b]._vars.Pos.X &&
                            GenTemp.Reserves[a]._vars.Pos.Y == GenTemp.Fans[b]._vars.Pos.Y)
                        {
                            GenCurrent.Reserves[a]._vars.Pos.X = GenCurrent.Fans[b]._vars.Pos.X;
                            GenCurrent.Reserves[a]._vars.Pos.Y = GenCurrent.Fans[b]._vars.Pos.Y;
                            GenCurrent.Reserves[a].UpdateMatrix();
                        }
                    }
                }
            }

            // After a full update, textures, pickupable cards and highlights are refreshed to suit
            // the rebuilt groups, and the closest-drop choice is cleared.
            if (full)
            {
                UpdateAllTextures();
                CalcPickupableCards();
                ClearAllHighlightedCards();
                ClosestDroppableCard = -1;
            }
        }

        /// <summary>
        /// Keeps the foundation rank in GenCurrent and in the card system in step; the card system
        /// takes it as a short.
        /// </summary>
        public void SetFoundationRank(CardsCore.Cards.Rank rank)
        {
            GenCurrent.Vars.FoundationRank = rank;
            _game.GetSolCards().SetFoundationRank((short)rank);
        }

        /// <summary>
        /// Marks the game as fully set up, which SetupAndShuffleCards requires. It then turns on
        /// empty-space rendering for each foundation, tableau or reserve group whose show-spaces
        /// setting is on. FoundationShowSpaces is numeric and counts as on above zero; the other
        /// two are booleans.
        /// </summary>
        public void FinishedInit()
        {
            GenCurrent.InitOk = true;

            if (GenCurrent.Vars.FoundationShowSpaces > 0)
            {
                for (int a = 0; a < GenCurrent.Foundations.NumGroups; a++)
                {
                    GenCurrent.Foundations[a]._vars.RenderSpaceIfEmpty = true;
                }
            }

            if (GenCurrent.Vars.TableauShowSpaces)
            {
                for (int a = 0; a < GenCurrent.Tableaus.NumGroups; a++)
                {
                    GenCurrent.Tableaus[a]._vars.RenderSpaceIfEmpty = true;
                }
            }

            if (GenCurrent.Vars.ReserveShowSpaces)
            {
                for (int a = 0; a < GenCurrent.Reserves.NumGroups; a++)
                {
                    GenCurrent.Reserves[a]._vars.RenderSpaceIfEmpty = true;
                }
            }

            UpdateLights();
            _game.GetSolCards().UpdateTalbeauAndFanSpaces(-1);
        }

        /// <summary>
        /// Does nothing until FinishedInit has set InitOk. The deck is set up before it is
        /// shuffled, so the shuffle works on the game's full card set.
        /// </summary>
        public void SetupAndShuffleCards()
        {
            if (!GenCurrent.InitOk)
            {
                return;
            }

            SetupDeck();
            ShuffleDeck(true);
        }
    }
}

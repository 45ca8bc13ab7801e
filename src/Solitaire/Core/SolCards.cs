/*
 * Connects the solitaire game to the card library's layout and rendering. It sizes the table,
 * loads card graphics in stages, and on mobile decides which placeholder image each empty pile
 * shows. The fields hold one space type per pile kind. DoSetSpaceRank and SetDeckCardSpace write
 * those fields, and SetupCardGroupModelsAndTextures copies them onto each group; the card library
 * also triggers that copy through the callback registered in Init. SetFoundationRank sets the
 * foundation, tableau and fan types together and remembers the last rank. Init needs a loaded
 * user, and CreateGraphics handles one loading stage per tickVar value from 0 to 3.
 */
using CardsCore;
using Engine;
using Engine.GUI;
using BrasaRix.Cards.GUI;
namespace Solitaire.Core
{
    public class SolCards
    {
        //VARS
        private Program _program;
        private SolGame _game;
        private GenClass _gen;
        private Cards _cards;
        private LoadCards _loadCards;
        /// <summary>
        /// Placeholder type per pile kind. Each starts as None and is set to Blank on mobile in
        /// CreateGraphics stage 3; DoSetSpaceRank and SetDeckCardSpace then change it, and
        /// SetupCardGroupModelsAndTextures copies it to the matching groups.
        /// </summary>
        private Cards.CardSpaceType cCellSpaceType;
        private Cards.CardSpaceType cFoundationSpaceType;
        /// <summary>
        /// Used instead of cFoundationSpaceType for part of the foundation groups when
        /// FoundationShowSpaces is 2; DoSetSpaceRank writes it when toWhere is 11.
        /// </summary>
        private Cards.CardSpaceType cFoundationSpace2Type;
        private Cards.CardSpaceType cTableauSpaceType;
        private Cards.CardSpaceType cFanSpaceType;
        private Cards.CardSpaceType cDeckSpaceType;
        private Cards.CardSpaceType cWasteSpaceType;
        private Cards.CardSpaceType cReserveSpaceType;
        /// <summary>
        /// Last rank given to SetFoundationRank, reused when a negative rank is passed; it stays -1
        /// until a rank of zero or more arrives.
        /// </summary>
        private short scLastFndRank = -1;
        /// <summary>
        /// Overlay texture drawn over a selected card by RenderSelectedCardExtraCB. It is created
        /// empty here, loaded on mobile in CreateGraphics stage 2, and destroyed in
        /// DestroyGraphics.
        /// </summary>
        public Texture cSelectedExtraTex;

        //CONSTRUCTOR
        internal SolCards(SolGame game)
        {
            _game = game;
            Log.Assert(_game != null, "No game.");
            _program = game.GetProgram();
            Log.Assert(_program != null, "No program.");
            _gen = game.GetGen();
            Log.Assert(_gen != null, "No gen.");
            _cards = game.GetCards();
            Log.Assert(_cards != null, "No cards.");
            _loadCards = game.GetLoadCards();
            Log.Assert(_loadCards != null, "No loadCards.");
            // Provisional 60 by 60 table, kept until SetupDimensions writes the size reported by
            // the modules.
            _gen.TableWidth = 60.0f;// start with 60 min
            _gen.TableHeight = 60.0f;
            scLastFndRank = -1;
            cCellSpaceType = Cards.CardSpaceType.None;
            cFoundationSpaceType = Cards.CardSpaceType.None;
            cFoundationSpace2Type = Cards.CardSpaceType.None;
            cTableauSpaceType = Cards.CardSpaceType.None;
            cFanSpaceType = Cards.CardSpaceType.None;
            cDeckSpaceType = Cards.CardSpaceType.None;
            cWasteSpaceType = Cards.CardSpaceType.None;
            cReserveSpaceType = Cards.CardSpaceType.None;
            cSelectedExtraTex = new Texture(_program);
        }
        public void Init(Program.Layout layoutOverwrite = Program.Layout.Unset)
        {
            // Card setup depends on the loaded user; without one, only an error is logged and
            // nothing is set up.
            if (_game == null || _game.GetUser() == null || !_game.GetUser().IsLoaded)
            {
                Log.ErrorNotSetup();
                return;
            }
            // IsFourColorDeckNeeded is passed as a callback, so the card loader can ask whether to
            // use four-colour suits.
            _loadCards.Setup(IsFourColorDeckNeeded, layoutOverwrite);
            // Whenever the card library finishes setting up a group,
            // SetupCardGroupModelsAndTexturesCB gives that group the current placeholder space
            // type.
            _cards.SetAfterCardGroupSetupCB(SetupCardGroupModelsAndTexturesCB);
            // Move-one-by-one animation speed multiplier: 2.0 on mobile, 2.5 on other platforms.
            if (Platform.IsMobile())
            {
                _cards.AnimSetMoveOneByOneTimeSpeedMult(2.0f);
            }
            else
            {
                _cards.AnimSetMoveOneByOneTimeSpeedMult(2.5f);
            }
            SetupDimensions(0, 0, layoutOverwrite);
            _game.GetSets()?.BoardSetupTableAndBackgroundTexturesQuality(_game.GetModules().Resolution.Settings.BoardTexQuality);
        }
        /// <summary>
        /// Recomputes card and table sizes. Card dimensions come first because the end-of-table Y
        /// subtracts the card height: a table end of 50 with cards 8 high gives 42.
        /// </summary>
        public void SetupDimensions(float scalex, float scaley, Program.Layout layoutOverwrite = Program.Layout.Unset)
        { 
            _loadCards.SetupDimensions(scalex, scaley, layoutOverwrite);
            _cards.SetupCardTexture(cSelectedExtraTex, false, false);
            // The board size is computed with Program.Layout.Unset whatever layoutOverwrite is;
            // only the card loader receives the override. Width, height and Y end are written
            // straight into _gen.
            _game.GetModules().SetStandardBoardDimensions(_game.GetSets(), _game.GetCameras(), out _gen.TableWidth, out _gen.TableHeight, out _gen.TableYEnd, Program.Layout.Unset);
            // Half sizes are kept next to the full ones; for example, a width of 60 gives
            // TableWidth2 of 30.
            _gen.TableWidth2 = _gen.TableWidth / 2.0f;
            _gen.TableHeight2 = _gen.TableHeight / 2.0f;
            _cards.SetEndOfTableY(true, (float)(_gen.TableYEnd - _loadCards.CardHeight));
            _cards.SetRenderSelectedCardExtraCB(RenderSelectedCardExtraCB);
        }
        /// <summary>
        /// True only when deck options exist, four colours are locked on, and the current game uses
        /// four colours. A missing deck set gives false.
        /// </summary>
        public bool IsFourColorDeckNeeded()
        {
            if (_game.GetDecks() != null && _game.GetDecks().Options.LockFourCols && _gen.DoesCurrentGameUseFourColours())
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Runs one loading stage per tickVar value and returns false only when a stage fails.
        /// Other values only resize and return true. Each call first refreshes the dimensions, so
        /// every stage sees the current size.
        /// </summary>
        public bool CreateGraphics(int tickVar)
        {
            SetupDimensions(0, 0);
            if (tickVar == 0)
            {
                _game.GetSets()?.BoardLoadTable();
            }
            else if (tickVar == 1)
            {
                if (!_loadCards.CreateGraphics(_game.GetDecks()))
                {
                    return false;
                }
            }
            else if (tickVar == 2)
            {
                // The previous overlay image is released before reloading. On desktop nothing is
                // loaded afterwards, yet the texture is still handed to the card library.
                cSelectedExtraTex.Destroy();
                if (Platform.IsMobile() && !cSelectedExtraTex.Load(LoadCards.CARD_SEL_EXTRA_TEX_MOBILE))
                {
                    return false;
                }
                _cards.SetupCardTexture(cSelectedExtraTex, false, false);
            }
            else if (tickVar == 3)
            {
                if (Platform.IsMobile())//won't be used on desktop
                {
                    // After the space images load, every pile kind starts as Blank.
                    // SetFoundationRank(-1) then reapplies the last foundation rank, which also
                    // refreshes the tableau and fan spaces.
                    if (!_cards.LoadCardSpaces())
                    {
                        Log.Error("Could not load card spaces");
                        return false;
                    }
                    cCellSpaceType = Cards.CardSpaceType.Blank;
                    cFoundationSpaceType = Cards.CardSpaceType.Blank;
                    cFoundationSpace2Type = Cards.CardSpaceType.Blank;
                    cTableauSpaceType = Cards.CardSpaceType.Blank;
                    cFanSpaceType = Cards.CardSpaceType.Blank;
                    cDeckSpaceType = Cards.CardSpaceType.Blank;
                    cWasteSpaceType = Cards.CardSpaceType.Blank;
                    cReserveSpaceType = Cards.CardSpaceType.Blank;
                    SetFoundationRank(-1);
                }
            }
            return true;
        }
        /// <summary>
        /// Adapter matching the one-argument callback shape; it never asks for the group's pointers
        /// to be refreshed.
        /// </summary>
        public void SetupCardGroupModelsAndTexturesCB(CardGroup group)
        {
            SetupCardGroupModelsAndTextures(group);
        }
        /// <summary>
        /// On mobile, chooses the group's placeholder type from the id range its UserData1 falls
        /// in. For example, GP_TABLEAU + 2 gets the tableau type when there are at least three
        /// tableaus. A null group is ignored, and on other platforms only the optional pointer
        /// refresh happens.
        /// </summary>
        public void SetupCardGroupModelsAndTextures(CardGroup group, bool updateCardGroupPointersAlso = false)
        {
            if (group == null)
            {
                return;
            }
            if (updateCardGroupPointersAlso)
            {
                group.UpdatePointers(_cards);
            }
            if (Platform.IsMobile())//won't be used on desktop
            {
                if (group._vars.UserData1 >= GenClass.GP_TABLEAU && group._vars.UserData1 < (GenClass.GP_TABLEAU + _gen.GenCurrent.Tableaus.NumGroups))
                {
                    group._vars.CardSpaceType = cTableauSpaceType;
                }
                else if (group._vars.UserData1 >= GenClass.GP_FAN && group._vars.UserData1 < (GenClass.GP_FAN + _gen.GenCurrent.Fans.NumGroups))
                {
                    group._vars.CardSpaceType = cFanSpaceType;
                }
                else if (group._vars.UserData1 >= GenClass.GP_FOUNDATION && group._vars.UserData1 < (GenClass.GP_FOUNDATION + _gen.GenCurrent.Foundations.NumGroups))
                {
                    // When FoundationShowSpaces is 2, the foundations are split between the two
                    // foundation types by id; otherwise they all use the first type.
                    if (_gen.GenCurrent.Vars.FoundationShowSpaces == 2)
                    {
                        if (group._vars.UserData1 < 14)
                        {
                            group._vars.CardSpaceType = cFoundationSpaceType;
                        }
                        else
                        {
                            group._vars.CardSpaceType = cFoundationSpace2Type;
                        }
                    }
                    else
                    {
                        group._vars.CardSpaceType = cFoundationSpaceType;
                    }
                }
                else if (group._vars.UserData1 >= GenClass.GP_CELL && group._vars.UserData1 < (GenClass.GP_CELL + _gen.GenCurrent.Cells.NumGroups))
                {
                    group._vars.CardSpaceType = cCellSpaceType;
                }
                else if (group._vars.UserData1 == GenClass.GP_DECK)
                {
                    group._vars.CardSpaceType = cDeckSpaceType;
                }
                else if (group._vars.UserData1 == GenClass.GP_WASTE)
                {
                    group._vars.CardSpaceType = cWasteSpaceType;
                }
                else if (group._vars.UserData1 >= GenClass.GP_RESERVE && group._vars.UserData1 < (GenClass.GP_RESERVE + _gen.GetNumReservesForSave()))
                {
                    group._vars.CardSpaceType = cReserveSpaceType;
                }
                else if (group._vars.UserData1 == 801)
                {
                    //universal group
                }
                else
                {
                    // Any other group that can hold cards is reported, except the menu card group:
                    // an error if it holds cards, a warning if it is empty. Groups with no
                    // capacity are ignored.
                    if (group.GetMaxNumCards() > 0 && !group.GetName().Is("CardGroupForMenus"))
                    {
                        if (group.GetNumCards() > 0)
                        {
                            Log.Error("Unexpected group " + group._vars.UserData1 + " (" + group.GetName() + ")");
                        }
                        else
                        {
                            Log.Warning("Unexpected (empty) group " + group._vars.UserData1 + " (" + group.GetName() + ")");
                        }                        
                    }
                }
            }
        }
        /// <summary>
        /// A negative rank means reuse the last one, so callers can refresh the spaces without
        /// knowing the rank. Foundation spaces are set first, then the tableau and fan spaces
        /// derived from the same rank, and the rank is stored last.
        /// </summary>
        public void SetFoundationRank(short rank)
        {
            if (rank < 0)
            {
                rank = scLastFndRank;
            }
            DoSetSpaceRank(rank, GenClass.GP_FOUNDATION);
            UpdateTalbeauAndFanSpaces(rank);
            scLastFndRank = rank;
        }
        /// <summary>
        /// Tableau and fan are handled alike. An Unset setting clears the space, and a setting of
        /// -1 means one below the foundation rank. A result of 0 becomes King: foundation rank 5
        /// gives 4, while foundation rank 1 gives 0, shown as King.
        /// </summary>
        public void UpdateTalbeauAndFanSpaces(short rank)
        {
            if (_gen.GenCurrent.Vars.TableauSpaceRank != (sbyte)Cards.Rank.Unset)
            {
                short talSpaceRank = _gen.GenCurrent.Vars.TableauSpaceRank;
                if (talSpaceRank == (-1))
                {
                    talSpaceRank = (short)((int)rank - 1);
                }
                if (talSpaceRank == 0)
                {
                    talSpaceRank = (short)Cards.Rank.King;
                }
                DoSetSpaceRank(talSpaceRank, GenClass.GP_TABLEAU);
            }
            else
            {
                DoSetSpaceRank((short)Cards.Rank.Unset, GenClass.GP_TABLEAU);
            }
            if (_gen.GenCurrent.Vars.FanSpaceRank != Cards.Rank.Unset)
            {
                short fanSpaceRank = (short)_gen.GenCurrent.Vars.FanSpaceRank;
                if (fanSpaceRank == (-1))
                {
                    fanSpaceRank = (short)((int)rank - 1);
                }
                if (fanSpaceRank == 0)
                {
                    fanSpaceRank = (short)Cards.Rank.King;
                }
                DoSetSpaceRank(fanSpaceRank, GenClass.GP_FAN);
            }
            else
            {
                DoSetSpaceRank((short)Cards.Rank.Unset, GenClass.GP_FAN);
            }
        }
        /// <summary>
        /// On mobile, turns a rank into a space type and stores it in the field for the pile kind
        /// toWhere. It then reapplies that field to every group of that kind, so the change shows
        /// at once. Ranks below AceLow become Blank; others go through
        /// LoadCards.ConvertRankToCardsRank and are cast to the space type. A toWhere matching no
        /// kind changes nothing.
        /// </summary>
        public void DoSetSpaceRank(short rank, short toWhere)
        {
            if (Platform.IsMobile())//won't be used on desktop
            {
                Cards.CardSpaceType cardSpaceType = Cards.CardSpaceType.Blank;
                if (rank >= (short)Cards.Rank.AceLow)
                {
                    cardSpaceType = (Cards.CardSpaceType)LoadCards.ConvertRankToCardsRank((Cards.Rank)rank);
                }
                if (toWhere == GenClass.GP_FOUNDATION)
                {
                    cFoundationSpaceType = cardSpaceType;
                }
                else if (toWhere == 11)
                {
                    cFoundationSpace2Type = cardSpaceType;
                }
                else if (toWhere == GenClass.GP_CELL)
                {
                    cCellSpaceType = cardSpaceType;
                }
                else if (toWhere == GenClass.GP_TABLEAU)
                {
                    cTableauSpaceType = cardSpaceType;
                }
                else if (toWhere == GenClass.GP_FAN)
                {
                    cFanSpaceType = cardSpaceType;
                }
                else if (toWhere == GenClass.GP_RESERVE)
                {
                    cReserveSpaceType = cardSpaceType;
                }
                else if (toWhere == GenClass.GP_DECK)
                {
                    cDeckSpaceType = cardSpaceType;
                }
                else if (toWhere == GenClass.GP_WASTE)
                {
                    cWasteSpaceType = cardSpaceType;
                }
                // Both foundation fields feed the same foundation groups, so a change to either
                // one reapplies all of them.
                if (toWhere == GenClass.GP_FOUNDATION || toWhere == 11)
                {
                    for (int i = 0; i < _gen.GenCurrent.Foundations.NumGroups; ++i)
                    {
                        SetupCardGroupModelsAndTextures(_gen.GenCurrent.Foundations[i]);
                    }
                }
                else if (toWhere == GenClass.GP_CELL)
                {
                    for (int i = 0; i < _gen.GenCurrent.Cells.NumGroups; ++i)
                    {
                        SetupCardGroupModelsAndTextures(_gen.GenCurrent.Cells[i]);
                    }
                }
                else if (toWhere == GenClass.GP_TABLEAU)
                {
                    for (int i = 0; i < _gen.GenCurrent.Tableaus.NumGroups; ++i)
                    {
                        SetupCardGroupModelsAndTextures(_gen.GenCurrent.Tableaus[i]);
                    }
                }
                else if (toWhere == GenClass.GP_FAN)
                {
                    for (int i = 0; i < _gen.GenCurrent.Fans.NumGroups; ++i)
                    {
                        SetupCardGroupModelsAndTextures(_gen.GenCurrent.Fans[i]);
                    }
                }
                else if (toWhere == GenClass.GP_RESERVE)
                {
                    for (int i = 0; i < _gen.GetNumReservesForSave(); ++i)
                    {
                        SetupCardGroupModelsAndTextures(_gen.GenCurrent.Reserves[i]);
                    }
                }
                else if (toWhere == GenClass.GP_DECK)
                {
                    SetupCardGroupModelsAndTextures(_gen.GenCurrent.Deck);
                }
                else if (toWhere == GenClass.GP_WASTE)
                {
                    SetupCardGroupModelsAndTextures(_gen.GenCurrent.Waste);
                }
            }
        }
        /// <summary>
        /// Enum overload that forwards the rank's numeric value.
        /// </summary>
        public void DoSetSpaceRank(Cards.Rank rank, short toWhere)
        {
            DoSetSpaceRank((short)rank, toWhere);
        }
        /// <summary>
        /// On mobile, special 1 shows Custom2 on the empty deck, 2 shows Custom1, and anything else
        /// shows Blank. The value is stored in the game vars on every platform.
        /// </summary>
        public void SetDeckCardSpace(sbyte special)
        {
            if (Platform.IsMobile())//won't be used on desktop
            {
                if (special == 1)
                {
                    cDeckSpaceType = Cards.CardSpaceType.Custom2;
                }
                else if (special == 2)
                {
                    cDeckSpaceType = Cards.CardSpaceType.Custom1;
                }
                else
                {
                    cDeckSpaceType = Cards.CardSpaceType.Blank;
                }
                SetupCardGroupModelsAndTextures(_gen.GenCurrent.Deck);
            }
            _gen.GenCurrent.Vars.DeckSpaceType = special;
        }
        /// <summary>
        /// Runs between card renders. Card state is restored first and PrepareToRender is called
        /// last, so later cards render as before. Desktop turns lighting off and back on around the
        /// draw and uses an inverse-colour blend; mobile uses the default blend. The card argument
        /// is not read.
        /// </summary>
        public void RenderSelectedCardExtraCB(Card card)
        {
            _cards.RestoreAfterRendering();
            if (Platform.IsDesktop())
            {
                _program._graphics.TurnOffLighting();
            }
            if (Platform.IsMobile())
            {
                _program._graphics.EnableDefaultBlendingType();
            }
            else
            {
                _program._graphics.EnableBlendingType(Graphics.BlendStateType.InverseDestinationColour_InverseSourceColor);
            }
            _program._graphics.BeginRendering(false, false);
            cSelectedExtraTex.DrawPure();
            _program._graphics.EndRendering();
            if (Platform.IsDesktop())
            {
                _program._graphics.TurnOnLighting();
            }
            _cards.PrepareToRender();
        }
        /// <summary>
        /// Releases the loader's card graphics and the overlay texture; CreateGraphics stage 2
        /// destroys and reloads the overlay in the same way.
        /// </summary>
        public void DestroyGraphics()
        {
            _loadCards.DestroyGraphics();
            cSelectedExtraTex.Destroy();
        }
    }
}

/*
 * Restores a saved game into the live game state, rebinds card textures, builds save and layout
 * file paths, and supplies "Std" helpers that lay out the standard piles and fill the deal table.
 * DoResumeGame reads the saved Gen and copies it into GenCurrent. It then calls UpdateAllTextures
 * and rebuilds the undo list from the ids read with the save. The layout helpers share the GenStd*
 * gaps set by StdInit or StdSetPos, and the reserve helpers read flags stored by StdSetupReserve,
 * so those must run first. The deal helpers only record a target pile and face state per card in
 * GenCurrent.Deal; they move no cards.
 */
using System;
using System.Collections.Generic;
using CardsCore;
using Engine;
using BrasaRix.Cards.GUI;

namespace Solitaire.Core
{
    public partial class GenClass
    {
        // returns true if all ok.
        public bool DoResumeGame(bool quittingGame, bool showErrorIfFileProblem)
        {
            // CurrentGame must lie in 0..GG_NUM_GAMES-1; outside that range the method fails
            // before reading any file or touching the current game.
            if (CurrentGame < 0 || CurrentGame >= GG_NUM_GAMES) { Log.Error("Invalid cur game num " + CurrentGame); return false; }
            // The Normal type resolves to the ".s3d" file in the saved-games folder, named from
            // the user's file name and the game's file name.
            GenClass.CombinedFileName saveGameFileName = GetCurrentSavedGameFilename(GenClass.SaveGameFilenameType.Normal, false);
            // The read below fills undoData, and UndoUpdateFromSaveFileData consumes it once the
            // live state has been replaced.
            GenClass.GenSaveFileUndoData undoData = new GenClass.GenSaveFileUndoData();
            bool correctToExternalChanges;
            GenClass.Gen genSaved = ReadGenFromSavedGameFile(saveGameFileName, false, undoData, showErrorIfFileProblem, out correctToExternalChanges);
            // A null read returns false before ResetPreNewGame, so a missing or unreadable save
            // leaves the current game as it was.
            if (genSaved == null) { return false; }
            ResetPreNewGame();
            GenCopy(GenCurrent, genSaved, true, true);
            // The copied groups must be rebound to _cardsClass and have their models rebuilt
            // before anything draws or inspects them.
            UpdateAllTextures();

            // do undo stuff in another way because texture pointers cannot be stored.
            // so do extra work here to update current undo list from save game ids.
            ResetUndoList();
            // Order matters: the list is cleared, the restored layout becomes its first entry, and
            // only then are the saved undo ids applied on top of it.
            AddCurrentLayoutToUndoList();
            UndoUpdateFromSaveFileData(undoData);

            // Pickup state and highlights belong to the replaced game, so they are recomputed or
            // cleared; -1 is the cleared value for ClosestDroppableCard.
            CalcPickupableCards();
            ClearAllHighlightedCards();
            ClosestDroppableCard = -1;
            if (Platform.IsMobile())
            {
                // Mobile builds re-run the orientation layout so the restored piles fit the
                // current screen orientation.
                UpdateAfterOrientationChangeMobile(true);
            }
            _game.ResetMouseMoveTime();
            return true;
        }

        public void UpdateAllTextures()
        {
            UpdateAllTextures(GenCurrent);
        }

        /// <summary>
        /// Works in two phases. Phase one rebinds card pointers for every allocated group of genp,
        /// looping to MaxGroups so unused groups are included. Phase two rebuilds models and
        /// textures, but only for GenCurrent and only for active groups: NumGroups for foundations,
        /// tableaus, fans and cells, and GetNumReservesForSave for reserves.
        /// </summary>
        public void UpdateAllTextures(GenClass.Gen genp)
        {
            // A null Gen logs an error and changes nothing.
            if (genp == null) { Log.Error("No genp"); return; }

            genp.Deck.UpdatePointers(_cardsClass);
            genp.Waste.UpdatePointers(_cardsClass);

            for (int i = 0; i < genp.Reserves.MaxGroups; i++)
            {
                genp.Reserves[i].UpdatePointers(_cardsClass);
            }

            for (int i = 0; i < genp.Foundations.MaxGroups; i++)
            {
                genp.Foundations[i].UpdatePointers(_cardsClass);
            }

            for (int i = 0; i < genp.Tableaus.MaxGroups; i++)
            {
                genp.Tableaus[i].UpdatePointers(_cardsClass);
            }

            for (int i = 0; i < genp.Fans.MaxGroups; i++)
            {
                genp.Fans[i].UpdatePointers(_cardsClass);
            }

            for (int i = 0; i < genp.Cells.MaxGroups; i++)
            {
                genp.Cells[i].UpdatePointers(_cardsClass);
            }

            // The selection's own card group is rebound too, so cards held in the selection stay
            // valid.
            genp.Selection.CardGroup.UpdatePointers(_cardsClass);

            // Casting both sides to object forces a reference comparison, so any == overload on
            // Gen is bypassed. A Gen other than GenCurrent keeps its rebound pointers, but the
            // method logs an error and stops before phase two.
            if ((object)genp != (object)GenCurrent)
            {
                Log.Error("Should only be called for GenCurrent.");
                return;
            }

            // Foundation rank and deck space type are pushed to the card renderer before the
            // per-group setup calls below.
            _game.GetSolCards().SetFoundationRank((short)genp.Vars.FoundationRank);
            _game.GetSolCards().SetDeckCardSpace(genp.Vars.DeckSpaceType);

            for (int i = 0; i < genp.Foundations.NumGroups; i++) { _game.GetSolCards().SetupCardGroupModelsAndTextures(genp.Foundations[i], false); }
            for (int i = 0; i < genp.Tableaus.NumGroups; i++) { _game.GetSolCards().SetupCardGroupModelsAndTextures(genp.Tableaus[i], false); }
            for (int i = 0; i < genp.Fans.NumGroups; i++) { _game.GetSolCards().SetupCardGroupModelsAndTextures(genp.Fans[i], false); }
            for (int i = 0; i < genp.Cells.NumGroups; i++) { _game.GetSolCards().SetupCardGroupModelsAndTextures(genp.Cells[i], false); }
            // Reserves are counted by GetNumReservesForSave rather than NumGroups, unlike the
            // other pile kinds.
            int num = GetNumReservesForSave(genp);
            for (int i = 0; i < num; i++) { _game.GetSolCards().SetupCardGroupModelsAndTextures(genp.Reserves[i], false); }

            _game.GetSolCards().SetupCardGroupModelsAndTextures(genp.Deck, false);
            _game.GetSolCards().SetupCardGroupModelsAndTextures(genp.Waste, false);
            _game.GetSolCards().SetupCardGroupModelsAndTextures(genp.Selection.CardGroup, false);

        }

        // updates game over, addedToStats and numPlays
        // from saved game on disk.
        // returns true if all ok.
        public bool UpdatePlayVarsFromSavedGame()
        {
            // Same range guard as DoResumeGame. On failure nothing in GenCurrent is changed.
            if (CurrentGame < 0 || CurrentGame >= GG_NUM_GAMES) { Log.Error("Invalid cur game num " + CurrentGame); return false; }
            GenClass.CombinedFileName saveGameFileName = GetCurrentSavedGameFilename(GenClass.SaveGameFilenameType.Normal, false);
            bool correctToExternalChanges;
            // No undo data is collected and error display is off, so a missing save only makes
            // this return false.
            GenClass.Gen genSaved = ReadGenFromSavedGameFile(saveGameFileName, false, null, false, out correctToExternalChanges);
            if (genSaved == null) { return false; }
            // Only these three play-tracking values are taken from disk; the layout and cards of
            // GenCurrent are left untouched.
            GenCurrent.GameOver = genSaved.GameOver;
            GenCurrent.Vars.AddedToStats = genSaved.Vars.AddedToStats;
            GenCurrent.Vars.NumPlays = genSaved.Vars.NumPlays;
            return true;
        }

        /// <summary>
        /// Maps the four filename types to paths. Both layout types end in ".s3m" and are named
        /// only by game. MovesOnly and Normal live in the saved-games folder, are prefixed by the
        /// user's file name, and end in ".s3m" and ".s3d" respectively. createIfDoesNotExist is
        /// passed on to the app-data folder helpers.
        /// </summary>
        public GenClass.CombinedFileName GetCurrentSavedGameFilename(GenClass.SaveGameFilenameType saveGameType, bool createIfDoesNotExist)
        {
            GenClass.CombinedFileName combinedFileName = new GenClass.CombinedFileName();

            if (saveGameType == GenClass.SaveGameFilenameType.GeneratedLayout)
            {
                // Generated layouts go into the app-data "Layouts" subfolder; the folder can be
                // created on demand through createIfDoesNotExist.
                combinedFileName.FileName = _program.GetAppDataSubFolderWithFileAppended("Layouts", GetGameFilename(CurrentGame) + ".s3m", createIfDoesNotExist);
                return combinedFileName;
            }
            else if (saveGameType == GenClass.SaveGameFilenameType.ContentLayout)
            {
                // Only desktop assigns a folder here, giving
                // "<AssetsFolderName>/Solitaire/Layouts/Desktop/<game file>.s3m"; no other
                // platform gets a content layout path.
                string baseFolder = null;

                if (Platform.IsDesktop())
                {
                    baseFolder = Platform.AssetsFolderName + "/Solitaire/Layouts/Desktop";
                }

                if (baseFolder.IsEmpty())
                {
                    Log.Error("No content file for layouts.");
                    // The result is returned with FileName left unset, and callers receive that
                    // object rather than a null.
                    return combinedFileName;
                }

                combinedFileName.FileName = baseFolder + "/" + GetGameFilename(CurrentGame) + ".s3m";
                return combinedFileName;
            }

            // MovesOnly and Normal share the base "<SavedGames>/<user file name>_<game file name>"
            // and differ only in their extension.
            string path = GetNormalSavedGamesFolder(createIfDoesNotExist);
            string path2 = path + "/" + _game.GetUser(false).GetNameForFiles() + "_" + GetGameFilename(CurrentGame);

            if (saveGameType == GenClass.SaveGameFilenameType.MovesOnly)
            {
                combinedFileName.FileName = path2 + ".s3m";
                return combinedFileName;
            }
            if (saveGameType == SaveGameFilenameType.Normal)
            {
                combinedFileName.FileName = path2 + ".s3d";
                return combinedFileName;
            }
            // Any other enum value is logged, and the result comes back with FileName unset.
            Log.Error("Unsupported type: " + saveGameType);
            return combinedFileName;
        }

        public string GetNormalSavedGamesFolder(bool createIfDoesNotExist)
        {
            return _program.GetAppDataSubFolder("SavedGames", createIfDoesNotExist);
        }

        public void SaveExit()
        {
        }

        public void StdInit()
        {
            // These zeros do not last, because StdSetPos below assigns all three gaps from the
            // card width.
            this.GenStdCenterGap = 0f;
            this.GenStdFoundationsXgap = 0f;
            this.GenStdCellsXgap = 0f;
            this.StdSetPos();
        }

        /// <summary>
        /// Returns numOverride when one is given, otherwise num, capped at TotalCards. For example,
        /// with TotalCards 52: num 156 gives 52, and num 156 with override 20 gives 20.
        /// </summary>
        private short StdMinTotalCards(short num, short? numOverride = null)
        {
            if (numOverride != null)
            {
                num = (short)numOverride;
            }
            if (num <= this.GenCurrent.Vars.TotalCards)
            {
                return num;
            }
            return this.GenCurrent.Vars.TotalCards;
        }

        /// <summary>
        /// Derives the standard gaps from card width. With CardWidth 100: on desktop the center gap
        /// is 50 and the foundation gap 10; on mobile portrait they are 20 and 2; on mobile
        /// landscape 50 and 2. The cells gap always copies the foundation gap.
        /// </summary>
        public void StdSetPos()
        {
            if (Platform.IsMobile())
            {
                if (_program.IsOrientationPortraitOrPortraitUpsideDown())
                {
                    this.GenStdCenterGap = (float)this._loadCards.CardWidth * 0.2f;
                    this.GenStdFoundationsXgap = (float)this._loadCards.CardWidth * 0.02f;
                }
                else
                {
                    this.GenStdCenterGap = (float)this._loadCards.CardWidth * 0.5f;
                    this.GenStdFoundationsXgap = (float)this._loadCards.CardWidth * 0.02f;
                }
            }
            else
            {
                this.GenStdCenterGap = (float)this._loadCards.CardWidth * 0.5f;
                this.GenStdFoundationsXgap = (float)this._loadCards.CardWidth * 0.1f;
            }
            this.GenStdCellsXgap = this.GenStdFoundationsXgap;
        }

        /// <summary>
        /// Places four one-card cells in a row at the foundation row's Y, starting from the table's
        /// left X. A negative xgap means use GenStdCellsXgap. With CardWidth 100, xgap 10 and start
        /// X 0, the cells land at 0, 110, 220 and 330.
        /// </summary>
        public void StdSet4CellsPosition(float xgap = -1f, bool useAtLeftNotNearLeftXPos = false)
        {
            if (xgap < 0.0f) { xgap = GenStdCellsXgap; }
            float num;
            if (useAtLeftNotNearLeftXPos)
            {
                num = GTL.AtLeftX;
            }
            else
            {
                num = GTL.NearLeftX;
            }
            this.GenCurrent.Cells.SetNumGroups(4);
            for (int i = 0; i < 4; i++)
            {
                CardsCore.CardGroup cardGroup = this.GenCurrent.Cells[i];
                cardGroup._vars.Pos.X = num;
                cardGroup._vars.Pos.Y = this.GTL.FndY;
                cardGroup._vars.Pos.Z = this.OnTableZ;
                // Each cell holds at most one card, is stacked, and gets place id GP_CELL + i,
                // which deal and move code use to identify the pile.
                cardGroup.Setup(this._cardsClass, "Cell", 1, 0, true, true, cardGroup._vars.Pos.X, cardGroup._vars.Pos.Y, cardGroup._vars.Pos.Z, true, CardsCore.CardGroup.AlignType.Stacked, 0, 0f, 0f, 0f, 0f, false, (short)(GP_CELL + i), 0);
                cardGroup._vars.RenderSpaceIfEmpty = true;
                num += (float)this._loadCards.CardWidth + xgap;
            }
        }

        /// <summary>
        /// Lays out num cells either in a row (ygap &lt;= 0) or in a column (ygap &gt; 0), each
        /// centered on x/y or running on from it. num2 and num3 are the total row width and column
        /// height including gaps; the centered formulas use them to spread the cells about the
        /// given point.
        /// </summary>
        public void StdSetNCellsPosition(short num, float x, float y, float xgap, float ygap, bool center)
        {
            float num2 = (float)this._loadCards.CardWidth * (float)num + xgap * (float)(num - 1);
            float num3 = (float)this._loadCards.CardHeight * (float)num + ygap * (float)(num - 1);
            bool flag = true;
            if (ygap > 0f)
            {
                flag = false;
            }
            this.GenCurrent.Cells.SetNumGroups((int)num);
            for (short num4 = 0; num4 < num; num4 += 1)
            {
                CardsCore.CardGroup cardGroup = this.GenCurrent.Cells[(int)num4];
                cardGroup._vars.Pos.X = x;
                cardGroup._vars.Pos.Y = y;
                cardGroup._vars.Pos.Z = this.OnTableZ;
                if (flag)
                {
                    if (center)
                    {
                        if (num > 1)
                        {
                            // Centered row: the step between cells is num2/num. For example num 4,
                            // CardWidth 100, xgap 10 gives num2 430, so cell i sits at x - 215 +
                            // 107.5*i + CardWidth2, plus the xgap/2 added below. A single cell
                            // skips this and only gets xgap/2.
                            cardGroup._vars.Pos.X += num2 * (float)num4 / (float)num - num2 * 0.5f + (float)this._loadCards.CardWidth2;
                        }
                        cardGroup._vars.Pos.X += xgap * 0.5f;
                    }
                    else
                    {
                        cardGroup._vars.Pos.X += ((float)this._loadCards.CardWidth + xgap) * (float)num4;
                    }
                }
                else if (center)
                {
                    if (num > 1)
                    {
                        // Columns run toward lower Y as the index grows, so the centered offset is
                        // subtracted using the column height num3 and CardHeight2.
                        cardGroup._vars.Pos.Y -= num3 * (float)num4 / (float)num - num3 * 0.5f + (float)this._loadCards.CardHeight2;
                    }
                    cardGroup._vars.Pos.Y -= ygap * 0.5f;
                }
                else
                {
                    cardGroup._vars.Pos.Y -= ((float)this._loadCards.CardHeight + ygap) * (float)num4;
                }
                cardGroup.Setup(this._cardsClass, "Cell", 1, 0, true, true, cardGroup._vars.Pos.X, cardGroup._vars.Pos.Y, cardGroup._vars.Pos.Z, true, CardsCore.CardGroup.AlignType.Stacked, 0, 0f, 0f, 0f, 0f, false, (short)(GP_CELL + (int)num4), 0);
                cardGroup._vars.RenderSpaceIfEmpty = true;
            }
        }

        /// <summary>
        /// Sets up num foundations. A nonzero ygap makes them a column; otherwise they form a row.
        /// center 1 centers the pile set on x/y. center 2 runs them the other way: leftwards in a
        /// row, toward higher Y in a column. Any other center value runs rightwards, or toward
        /// lower Y. Each foundation's capacity is maxCards capped at TotalCards. Afterwards the
        /// foundation rank is set and all foundations are turned face up.
        /// </summary>
        public void StdSetNFoundationsPosition(short num, short maxCards, float x, float y, float xgap, float ygap, sbyte center, sbyte showSpaces = 1, CardsCore.Cards.Rank rank = CardsCore.Cards.Rank.AceLow)
        {
            this.GenCurrent.Foundations.SetNumGroups((int)num);
            this.GenCurrent.Vars.FoundationShowSpaces = showSpaces;
            bool horizontal = true;
            if (ygap != 0f)
            {
                horizontal = false;
            }
            bool flag = false;
            // With center 0, a negative ygap flips the column to grow toward higher Y; ygap is
            // made positive first, so the spacing itself stays CardHeight + |ygap|.
            if (ygap < 0f && center == 0)
            {
                flag = true;
                ygap = -ygap;
            }
            float num2 = (float)this._loadCards.CardWidth * (float)num + xgap * (float)(num - 1);
            float num3 = (float)this._loadCards.CardHeight * (float)num + ygap * (float)(num - 1);
            for (int i = 0; i < (int)num; i++)
            {
                CardsCore.CardGroup cardGroup = this.GenCurrent.Foundations[i];
                cardGroup._vars.Pos.X = x;
                cardGroup._vars.Pos.Y = y;
                cardGroup._vars.Pos.Z = this.OnTableZ;
                if (horizontal)
                {
                    if (center == 1)
                    {
                        if (num > 1)
                        {
                            cardGroup._vars.Pos.X += num2 * (float)i / (float)num - num2 * 0.5f + (float)this._loadCards.CardWidth2;
                        }
                        cardGroup._vars.Pos.X += xgap * 0.5f;
                    }
                    else if (center == 2)
                    {
                        // center 2 in a row subtracts each step, so foundation 0 is rightmost at x
                        // and the rest extend leftwards.
                        cardGroup._vars.Pos.X -= ((float)this._loadCards.CardWidth + xgap) * (float)i;
                    }
                    else
                    {
                        cardGroup._vars.Pos.X += ((float)this._loadCards.CardWidth + xgap) * (float)i;
                    }
                }
                else if (center == 1)
                {
                    if (num > 1)
                    {
                        cardGroup._vars.Pos.Y -= num3 * (float)i / (float)num - num3 * 0.5f + (float)this._loadCards.CardHeight2;
                    }
                    cardGroup._vars.Pos.Y -= ygap * 0.5f;
                }
                else if (center == 2)
                {
                    if (!flag)
                    {
                        // center 2 in a column adds the signed ygap, so foundation 0 sits at y and
                        // later ones rise.
                        cardGroup._vars.Pos.Y += ((float)this._loadCards.CardHeight + ygap) * (float)i;
                    }
                    else
                    {
                        cardGroup._vars.Pos.Y -= ((float)this._loadCards.CardHeight + ygap) * (float)i;
                    }
                }
                else if (!flag)
                {
                    cardGroup._vars.Pos.Y -= ((float)this._loadCards.CardHeight + ygap) * (float)i;
                }
                else
                {
                    cardGroup._vars.Pos.Y += ((float)this._loadCards.CardHeight + ygap) * (float)i;
                }
                cardGroup.Setup(this._cardsClass, "Fnd", this.StdMinTotalCards(maxCards, null), 0, true, true, cardGroup._vars.Pos.X, cardGroup._vars.Pos.Y, cardGroup._vars.Pos.Z, true, CardsCore.CardGroup.AlignType.Stacked, 0, 0f, 0f, 0f, 0f, false, (short)(GP_FOUNDATION + i), 0);
                // Any showSpaces above zero draws an outline while the foundation is empty.
                if (this.GenCurrent.Vars.FoundationShowSpaces > 0)
                {
                    cardGroup._vars.RenderSpaceIfEmpty = true;
                }
                else
                {
                    cardGroup._vars.RenderSpaceIfEmpty = false;
                }
            }
            this.SetFoundationRank(rank);
            // -1 means every allocated foundation (up to MaxGroups) is turned face up, including
            // groups beyond num.
            this.StdSetFoundationFaceUp(-1, true);
        }

        /// <summary>
        /// Spreads num foundations evenly from (x1,y1) to (x2,y2) along one axis only; the other
        /// axis stays at x1 or y1. For example x1 0, x2 300, num 4 and horz give a step of 100 and
        /// X values 0, 100, 200, 300. With num 1 the step stays 0 and the single foundation sits at
        /// (x1,y1).
        /// </summary>
        public void StdSetNFoundationsPositionOverSpace(short num, short maxCards, float x1, float y1, float x2, float y2, bool horz, sbyte showSpaces = 1, CardsCore.Cards.Rank rank = CardsCore.Cards.Rank.AceLow)
        {
            this.GenCurrent.Foundations.SetNumGroups((int)num);
            this.GenCurrent.Vars.FoundationShowSpaces = showSpaces;
            float num2 = x2 - x1;
            float num3 = y2 - y1;
            float num4 = 0f;
            if (horz && num > 1)
            {
                num4 = num2 / (float)(num - 1);
            }
            float num5 = 0f;
            if (!horz && num > 1)
            {
                num5 = num3 / (float)(num - 1);
            }
            for (int i = 0; i < (int)num; i++)
            {
                CardsCore.CardGroup cardGroup = this.GenCurrent.Foundations[i];
                cardGroup._vars.Pos.X = x1 + (float)i * num4;
                cardGroup._vars.Pos.Y = y1 + (float)i * num5;
                cardGroup._vars.Pos.Z = this.OnTableZ;
                cardGroup.Setup(this._cardsClass, "Fnd", this.StdMinTotalCards(maxCards, null), 0, true, true, cardGroup._vars.Pos.X, cardGroup._vars.Pos.Y, cardGroup._vars.Pos.Z, true, CardsCore.CardGroup.AlignType.Stacked, 0, 0f, 0f, 0f, 0f, false, (short)(GP_FOUNDATION + i), 0);
                cardGroup._vars.RenderSpaceIfEmpty = (this.GenCurrent.Vars.FoundationShowSpaces > 0);
            }
            this.SetFoundationRank(rank);
            this.StdSetFoundationFaceUp(-1, true);
        }

        /// <summary>
        /// Right-aligns four foundations on the foundation row so the last one's X equals the
        /// chosen right edge. The total width is 4*CardWidth + 3*xgap. With CardWidth 100, xgap 10
        /// and a right X of 1000, the start is 1000 - 430 + 100 = 670, giving 670, 780, 890, 1000.
        /// </summary>
        public void StdSet4FoundationsPosition(CardsCore.Cards.Rank rank = CardsCore.Cards.Rank.AceLow, float xgap = -1f, bool useAtRightNotNearRightXPos = false)
        {
            // A negative xgap defaults to GenStdCellsXgap, which StdSetPos makes equal to the
            // foundation gap.
            if (xgap < 0.0f) { xgap = GenStdCellsXgap; }
            this.GenCurrent.Foundations.SetNumGroups(4);
            this.GenCurrent.Vars.FoundationShowSpaces = 1;
            float num = (float)this._loadCards.CardWidth * 4f + xgap * 3f;
            float x;
            if (useAtRightNotNearRightXPos)
            {
                x = GTL.AtRightX - num + this._loadCards.CardWidth;
            }
            else
            {
                x = GTL.NearRightX - num + this._loadCards.CardWidth;
            }
            for (int i = 0; i < 4; i++)
            {
                CardsCore.CardGroup cardGroup = this.GenCurrent.Foundations[i];
                // The capacity here is a fixed 13 and is not capped through StdMinTotalCards,
                // unlike the N-foundation helpers.
                cardGroup.Setup(this._cardsClass, "Fnd", 13, 0, true, true, x, this.GTL.FndY, this.OnTableZ, true, CardsCore.CardGroup.AlignType.Stacked, 0, 0f, 0f, 0f, 0f, false, (short)(GP_FOUNDATION + i), 0);
                cardGroup._vars.RenderSpaceIfEmpty = (this.GenCurrent.Vars.FoundationShowSpaces > 0 ? true : false);
                x += (float)this._loadCards.CardWidth + xgap;
            }
            this.SetFoundationRank(rank);
            this.StdSetFoundationFaceUp(-1, true);
        }

        /// <summary>
        /// A negative fnum applies faceUp to all MaxGroups foundations. Otherwise only that index
        /// is changed, and the index is passed straight to the indexer.
        /// </summary>
        public void StdSetFoundationFaceUp(int fnum, bool faceUp = true)
        {
            if (fnum < 0)
            {
                for (int i = 0; i < this.GenCurrent.Foundations.MaxGroups; i++)
                {
                    this.GenCurrent.Foundations[i].SetFaceUp(faceUp);
                }
                return;
            }
            this.GenCurrent.Foundations[fnum].SetFaceUp(faceUp);
        }

        /// <summary>
        /// Accepts 0..52 tableaus. Zero still sets the group count to zero and then returns. Each
        /// tableau fans downward (VertFromTop), using CardsYGap for face-up cards and CardsBackYGap
        /// for face-down ones. Both gaps are halved when TableauShrinkVertically is set. Capacity
        /// is 156, or the override, capped at TotalCards.
        /// </summary>
        public void StdSetNTableausPosition(short num, float xpos, float ypos, float xgap, bool center = true, short? totalCardsPerGroup = null)
        {
            if (num < 0 || num > 52)
            {
                Log.Error("Invalid num tableaus <" + num.ToString() + ">");
                return;
            }
            this.GenCurrent.Tableaus.SetNumGroups((int)num);
            if (num <= 0)
            {
                return;
            }
            // num2 is the full row width, including gaps, used by the centered formula; it is the
            // same row scheme as the cells and foundations.
            float num2 = (float)this._loadCards.CardWidth * (float)num + xgap * (float)(num - 1);
            for (int i = 0; i < (int)num; i++)
            {
                CardsCore.CardGroup cardGroup = this.GenCurrent.Tableaus[i];
                cardGroup._vars.Pos.X = xpos;
                if (center)
                {
                    if (num > 1)
                    {
                        cardGroup._vars.Pos.X += num2 * (float)i / (float)num - num2 * 0.5f + (float)this._loadCards.CardWidth2;
                    }
                    cardGroup._vars.Pos.X += xgap * 0.5f;
                }
                else if (!center)
                {
                    cardGroup._vars.Pos.X += ((float)this._loadCards.CardWidth + xgap) * (float)i;
                }
                cardGroup._vars.Pos.Y = ypos;
                cardGroup._vars.Pos.Z = this.OnTableZ;
                float ygap = this.CardsYGap;
                float ybackgap = this.CardsBackYGap;
                if (this.GenCurrent.Vars.TableauShrinkVertically)
                {
                    ygap *= 0.5f;
                    ybackgap *= 0.5f;
                }
                // Groups are named "Tab0", "Tab1", … and get place ids GP_TABLEAU + i, the ids
                // StdDoDealToTableaus writes into the deal table.
                cardGroup.Setup(this._cardsClass, "Tab" + i.ToString(), this.StdMinTotalCards(156, totalCardsPerGroup), 0, true, true, cardGroup._vars.Pos.X, cardGroup._vars.Pos.Y, cardGroup._vars.Pos.Z, true, CardsCore.CardGroup.AlignType.VertFromTop, 0, 0f, ygap, 0f, ybackgap, false, (short)(GP_TABLEAU + i), 0);
                cardGroup._vars.RenderSpaceIfEmpty = this.GenCurrent.Vars.TableauShowSpaces;
            }
        }

        /// <summary>
        /// Accepts 0..64 fans stacked in a column at xpos. Each fan spreads its cards horizontally
        /// from the left by CardsXGap, with capacity 32 (or the override) capped at TotalCards.
        /// Fans only grow the group count, so a larger existing NumGroups is kept and the extra
        /// fans keep their old setup.
        /// </summary>
        public void StdSetNFansPosition(short num, float xpos, float ypos, float ygap, sbyte center, bool showSpaces, short? totalCardsInTableaus = null)
        {
            if (num < 0 || num > 64)
            {
                Log.Error("Invalid num fans <" + num.ToString() + ">");
                return;
            }
            if (this.GenCurrent.Fans.NumGroups < num)
            {
                this.GenCurrent.Fans.SetNumGroups((int)num);
            }
            if (num <= 0)
            {
                return;
            }
            float num2 = (float)this._loadCards.CardHeight * (float)num + ygap * (float)(num - 1);
            for (int i = 0; i < (int)num; i++)
            {
                CardsCore.CardGroup cardGroup = this.GenCurrent.Fans[i];
                cardGroup._vars.Pos.X = xpos;
                cardGroup._vars.Pos.Y = ypos;
                // center 1 and 2 differ only in adding CardWidth2 versus CardHeight2 in the
                // centered offset. center 0 steps toward lower Y by CardHeight + ygap. Any other
                // value leaves every fan at ypos.
                if (center == 1)
                {
                    if (num > 1)
                    {
                        cardGroup._vars.Pos.Y -= num2 * (float)i / (float)num - num2 * 0.5f + (float)this._loadCards.CardWidth2;
                    }
                    cardGroup._vars.Pos.Y -= ygap * 0.5f;
                }
                else if (center == 2)
                {
                    if (num > 1)
                    {
                        cardGroup._vars.Pos.Y -= num2 * (float)i / (float)num - num2 * 0.5f + (float)this._loadCards.CardHeight2;
                    }
                    cardGroup._vars.Pos.Y -= ygap * 0.5f;
                }
                else if (center == 0)
                {
                    cardGroup._vars.Pos.Y -= ((float)this._loadCards.CardHeight + ygap) * (float)i;
                }
                cardGroup._vars.Pos.Z = this.OnTableZ;
                float offsetX = this.CardsXGap;
                float align_offset = this.CardsXGap;
                CardsCore.CardGroup.AlignType align_type = CardsCore.CardGroup.AlignType.HorzFromLeft;
                cardGroup.Setup(this._cardsClass, "Fan", this.StdMinTotalCards(32, totalCardsInTableaus), 0, true, true, cardGroup._vars.Pos.X, cardGroup._vars.Pos.Y, cardGroup._vars.Pos.Z, true, align_type, 0, 0f, offsetX, 0f, align_offset, false, (short)(GP_FAN + i), 0);
                cardGroup._vars.RenderSpaceIfEmpty = showSpaces;
            }
        }

        /// <summary>
        /// show &gt;= 1 marks the deck as shown. Its capacity comes from the deck's own
        /// GetMaxNumCards. An empty outline is drawn when show is exactly 1; for other values it
        /// follows faceUp, so a face-down deck with show 2 draws no outline.
        /// </summary>
        public void StdSetDeckPos(float x, float y, sbyte show, bool faceUp = false)
        {
            this.GenCurrent.Vars.ShowDeck = (show >= 1);
            CardsCore.CardGroup deck = this.GenCurrent.Deck;
            deck.Setup(this._cardsClass, "Deck", (short)this.GenCurrent.Deck.GetMaxNumCards(), -1, faceUp, true, x, y, this.OnTableZ, true, CardsCore.CardGroup.AlignType.Stacked, 0, 0f, 0f, 0f, 0f, false, GP_DECK, 0);
            if (show == 1)
            {
                this.GenCurrent.Deck._vars.RenderSpaceIfEmpty = true;
                return;
            }
            this.GenCurrent.Deck._vars.RenderSpaceIfEmpty = faceUp;
        }

        /// <summary>
        /// show &gt; 0 marks the waste as shown, and only show 1 draws an outline when it is empty.
        /// Capacity defaults to 156 capped at TotalCards. A non-null maxCardsAreThoseAfterDeal,
        /// whether true or false, sets it to the cards left after dealing: for example TotalCards
        /// 52 minus NumDealtOrig 28 gives 24.
        /// </summary>
        public void StdSetWastePos(float x, float y, sbyte show, bool faceUp = true, short? totalCardsInGroup = null, bool? maxCardsAreThoseAfterDeal = null)
        {
            this.GenCurrent.Vars.ShowWaste = (show > 0);
            short num = 156;

            if (maxCardsAreThoseAfterDeal != null)
            {
                if (totalCardsInGroup != null)
                {
                    // Passing both limits is logged as an internal error. The call still
                    // continues, and totalCardsInGroup wins inside StdMinTotalCards.
                    Log.ErrorInternalError();
                }

                num = ((short)((int)this.GenCurrent.Vars.TotalCards - this.GenCurrent.Vars.NumDealtOrig));
            }
            this.GenCurrent.Waste.Setup(this._cardsClass, "Waste", this.StdMinTotalCards(num, totalCardsInGroup), 0, faceUp, true, x, y, this.OnTableZ, true, CardsCore.CardGroup.AlignType.Stacked, 0, 0f, 0f, 0f, 0f, false, GP_WASTE, 0);
            if (show == 1)
            {
                this.GenCurrent.Waste._vars.RenderSpaceIfEmpty = true;
                return;
            }
            this.GenCurrent.Waste._vars.RenderSpaceIfEmpty = false;
        }

        /// <summary>
        /// Only stores reserve flags. StdSetSingleReservePos and StdSetNReservesPosition read them
        /// to choose alignment and outlines, so this must run before either.
        /// </summary>
        public void StdSetupReserve(sbyte show, bool vertical, bool showSpaces, bool pileOnly, bool mustBeEmpty = false)
        {
            this.GenCurrent.Vars.ShowReserve = show;
            this.GenCurrent.Vars.ReserveVertical = vertical;
            this.GenCurrent.Vars.ReserveShowSpaces = showSpaces;
            this.GenCurrent.Vars.ReservePileOnly = pileOnly;
            this.GenCurrent.Vars.ReserveMustBeEmpty = mustBeEmpty;
        }

        /// <summary>
        /// Sets up one reserve at (x,y) with place id GP_RESERVE. ReservePileOnly takes priority
        /// and stacks the cards. Otherwise ReserveVertical fans them downward, and failing both
        /// they fan horizontally.
        /// </summary>
        public void StdSetSingleReservePos(float x, float y, short? totalCardsInGroup = null)
        {
            this.GenCurrent.Reserves.SetNumGroups(1);
            CardsCore.CardGroup cardGroup = this.GenCurrent.Reserves[0];
            CardsCore.CardGroup.AlignType align_type;
            float offsetX;
            float align_offset;
            if (this.GenCurrent.Vars.ReservePileOnly)
            {
                align_type = CardsCore.CardGroup.AlignType.Stacked;
                offsetX = 0f;
                align_offset = 0f;
            }
            else if (this.GenCurrent.Vars.ReserveVertical)
            {
                align_type = CardsCore.CardGroup.AlignType.VertFromTop;
                offsetX = this.CardsYGap;
                align_offset = this.CardsBackYGap;
                // Canfield uses SmallYGap for both face-up and face-down spacing in a vertical
                // reserve, instead of the standard tableau gaps.
                if (this.CurrentGame == this.GG_CANFIELD)
                {
                    offsetX = this.SmallYGap;
                    align_offset = this.SmallYGap;
                }
            }
            else
            {
                align_type = CardsCore.CardGroup.AlignType.HorzFromLeft;
                offsetX = this.CardsXGap;
                align_offset = this.CardsXGap;
            }
            this.GenCurrent.Reserves[0].Setup(this._cardsClass, "Res", this.StdMinTotalCards(156, totalCardsInGroup), 0, true, true, x, y, this.OnTableZ, true, align_type, 0, 0f, offsetX, 0f, align_offset, false, GP_RESERVE, 0);
            // The outline is only switched on here; when ReserveShowSpaces is false,
            // RenderSpaceIfEmpty keeps whatever value it already had.
            if (this.GenCurrent.Vars.ReserveShowSpaces)
            {
                cardGroup._vars.RenderSpaceIfEmpty = true;
            }
        }

        /// <summary>
        /// Lays out 0..28 reserves, either in a row (nonzero xgap) or a column (nonzero ygap), and
        /// rejects the case where both are nonzero. With both gaps zero, neither position branch
        /// runs and the positions are left as they were. Each reserve is emptied (NumCards = 0)
        /// before setup, and alignment follows the same flag priority as the single reserve,
        /// without the Canfield case.
        /// </summary>
        public void StdSetNReservesPosition(short num, float xpos, float ypos, float xgap, float ygap, bool center, short? totalCardsPerGroup = null)
        {
            if (num < 0 || num > 28)
            {
                Log.Error("Invalid num reserves <" + num.ToString() + ">");
                return;
            }
            if (xgap != 0f && ygap != 0f)
            {
                Log.Error("Only one of xgap and ygap supported");
                return;
            }
            this.GenCurrent.Reserves.SetNumGroups((int)num);
            if (num <= 0)
            {
                return;
            }
            float num2 = (float)this._loadCards.CardWidth * (float)num + xgap * (float)(num - 1);
            float num3 = (float)this._loadCards.CardHeight * (float)num + ygap * (float)(num - 1);
            for (int i = 0; i < (int)num; i++)
            {
                CardsCore.CardGroup cardGroup = this.GenCurrent.Reserves[i];
                cardGroup._vars.NumCards = 0;
                if (xgap != 0f)
                {
                    cardGroup._vars.Pos.X = xpos;
                    if (center)
                    {
                        if (num > 1)
                        {
                            cardGroup._vars.Pos.X += num2 * (float)i / (float)num - num2 * 0.5f + (float)this._loadCards.CardWidth2;
                        }
                        cardGroup._vars.Pos.X += xgap * 0.5f;
                    }
                    else
                    {
                        cardGroup._vars.Pos.X += ((float)this._loadCards.CardWidth + xgap) * (float)i;
                    }
                    cardGroup._vars.Pos.Y = ypos;
                }
                if (ygap != 0f)
                {
                    cardGroup._vars.Pos.Y = ypos;
                    if (center)
                    {
                        if (num > 1)
                        {
                            cardGroup._vars.Pos.Y -= num3 * (float)i / (float)num - num3 * 0.5f + (float)this._loadCards.CardHeight2;
                        }
                        cardGroup._vars.Pos.Y -= ygap * 0.5f;
                    }
                    else
                    {
                        // Uncentered columns step toward lower Y by CardHeight + ygap per reserve.
                        cardGroup._vars.Pos.Y -= ((float)this._loadCards.CardHeight + ygap) * (float)i;
                    }
                    cardGroup._vars.Pos.X = xpos;
                }
                CardsCore.CardGroup.AlignType align_type;
                float offsetX;
                float align_offset;
                if (this.GenCurrent.Vars.ReservePileOnly)
                {
                    align_type = CardsCore.CardGroup.AlignType.Stacked;
                    offsetX = 0f;
                    align_offset = 0f;
                }
                else if (this.GenCurrent.Vars.ReserveVertical)
                {
                    align_type = CardsCore.CardGroup.AlignType.VertFromTop;
                    offsetX = this.CardsYGap;
                    align_offset = this.CardsBackYGap;
                }
                else
                {
                    align_type = CardsCore.CardGroup.AlignType.HorzFromLeft;
                    offsetX = this.CardsXGap;
                    align_offset = this.CardsXGap;
                }
                cardGroup.Setup(this._cardsClass, "Res", this.StdMinTotalCards(156, totalCardsPerGroup), 0, true, true, cardGroup._vars.Pos.X, cardGroup._vars.Pos.Y, cardGroup._vars.Pos.Z, true, align_type, 0, 0f, offsetX, 0f, align_offset, false, (short)(GP_RESERVE + i), 0);
                if (this.GenCurrent.Vars.ReserveShowSpaces)
                {
                    cardGroup._vars.RenderSpaceIfEmpty = true;
                }
            }
        }

        /// <summary>
        /// Computes one bounding box over the given groups and subtracts its midpoint, so the set
        /// is centered on the origin along the chosen axes. For example, a min X of -100 and a max
        /// X of 300 give a midpoint of 100, so each group moves by -100 and the box becomes
        /// -200..200. A null list, an empty list or any null entry logs and returns before any
        /// group moves.
        /// </summary>
        public void StdCenterCardGroups(List<CardsCore.CardGroup> groups, bool horz, bool vert, bool refreshAlignments)
        {
            float minX = 0f, maxX = 0f, minY = 0f, maxY = 0f;
            if (groups == null || groups.Count <= 0)
            {
                Log.Error("No groups.");
                return;
            }
            for (int i = 0; i < groups.Count; i++)
            {
                if (groups[i] == null)
                {
                    Log.Error("No group " + i + " (" + groups.Count + ").");
                    return;
                }
                // The ref local aliases the group's own _vars, so the position edits in the second
                // loop write into the group rather than into a copy.
                ref CardGroup.Vars g = ref groups[i]._vars;
                if (i == 0)
                {
                    minX = g.Pos.X;
                    maxX = minX;
                    minY = g.Pos.Y;
                    maxY = minY;
                }
                else
                {
                    if (g.Pos.X < minX) { minX = g.Pos.X; }
                    if (g.Pos.X > maxX) { maxX = g.Pos.X; }
                    if (g.Pos.Y < minY) { minY = g.Pos.Y; }
                    if (g.Pos.Y > maxY) { maxY = g.Pos.Y; }
                }


                // Stacked groups count only their origin. Other alignments also add each card's
                // fixed offset, so fanned cards widen the box.
                if (g.Align != CardGroup.AlignType.Stacked)
                {
                    for (int j = 0; j < g.NumCards; j++)
                    {
                        CardsCore.Card card = groups[i].GetCard(j);
                        if (card != null)
                        {

                            float num3 = g.Pos.X + card._fixedPos.X;
                            float num4 = g.Pos.Y + card._fixedPos.Y;

                            if (num3 < minX) { minX = num3; }
                            if (num3 > maxX) { maxX = num3; }
                            if (num4 < minY) { minY = num4; }
                            if (num4 > maxY) { maxY = num4; }
                        }
                    }
                }
            }
            float num5 = minX + (maxX - minX) / 2f;
            float num6 = minY + (maxY - minY) / 2f;

            for (int i = 0; i < groups.Count; i++)
            {
                ref CardGroup.Vars g = ref groups[i]._vars;
                if (horz)
                {
                    g.Pos.X -= num5;
                }
                if (vert)
                {
                    g.Pos.Y -= num6;
                }
                if (refreshAlignments)
                {
                    // Refreshing re-lays the cards from the new group origins; without it, cards
                    // keep positions computed from the old ones.
                    groups[i].RefreshAlignment(0, false, 0f, 0f, 0f, 0f, false);
                }
            }
        }

        public bool StdDealToTableaus(int v1, int v2 ,sbyte checkOnly)
        {
            // The three parameters are not read; the wrappers only choose the direction and
            // whether every card is forced face up.
            return this.StdDoDealToTableaus(false /*reverse*/, false /*forceFaceUp*/);
        }

        public bool StdDealToTableausReverse(int v1, int v2, sbyte checkOnly)
        {
            return this.StdDoDealToTableaus(true /*reverse*/, false /*forceFaceUp*/);
        }

        public bool StdDealToTableausReverseFaceUp(int v1, int v2, sbyte checkOnly)
        {
            return this.StdDoDealToTableaus(true /*reverse*/, true /*forceFaceUp*/);
        }

        /// <summary>
        /// Fills Place and FaceUp for each deal card and moves nothing. Piles are visited
        /// round-robin from tableau 0, or from the last tableau when reversed. It fails when init
        /// is not ok, the deal is empty, or the deck holds fewer cards than the deal.
        /// </summary>
        public bool StdDoDealToTableaus(bool reverse, bool forceFaceUp)
        {
            int i = 0;

            int num = 0;
            int num2 = 0;
            int num3 = 1;
            GenClass.Deal deal = this.GenCurrent.Deal;
            GenClass.Deck deck = this.GenCurrent.Deck;
            if (!this.GenCurrent.InitOk || deal.Cards.Length <= 0)
            {
                return false;
            }
            if (deck._vars.NumCards < deal.Cards.Length)
            {
                return false;
            }
            if (deal.FirstCardToFoundation)
            {
                // Card 0 is given place value 10 and turned face up, and the tableau round-robin
                // then starts at card 1.
                deal.Place[0] = 10;
                deal.Cards[0].FaceUp = true;
                num = 1;
            }
            if (reverse)
            {
                num2 = this.GenCurrent.Tableaus.NumGroups - 1;
                num3 = this.GenCurrent.Tableaus.NumGroups - 2;
            }
            for (i = num; i < deal.Cards.Length; i++)
            {
                deal.Place[i] = GP_TABLEAU + num2;
                // Cards are face up only for an AllCardsFaceUp deal or when forced; otherwise each
                // card is set face down here.
                if (deal.Type == GenClass.DealType.AllCardsFaceUp || forceFaceUp)
                {
                    deal.Cards[i].FaceUp = true;
                }
                else
                {
                    deal.Cards[i].FaceUp = false;
                }
                if (reverse)
                {
                    num2--;
                    if (num2 < 0)
                    {
                        // Klondike wrap in reverse: each new pass starts one tableau further left.
                        // With 7 tableaus and 28 cards, tableau 6 gets 1 card and tableau 0 gets
                        // 7.
                        if (deal.Type != GenClass.DealType.Klondike)
                        {
                            num2 = GenCurrent.Tableaus.NumGroups - 1;
                        }
                        else
                        {
                            num2 = num3;
                            num3--;
                        }
                    }
                }
                else
                {
                    num2++;
                    if (num2 >= GenCurrent.Tableaus.NumGroups)
                    {
                        // Klondike wrap: num3 starts at 1 and rises, so each pass begins one
                        // tableau further right. With 7 tableaus and 28 cards the passes cover
                        // 0..6, 1..6, … 6..6 (7+6+…+1 = 28), giving tableau k exactly k+1 cards.
                        // Other deal types simply wrap to tableau 0.
                        if (deal.Type != GenClass.DealType.Klondike)
                        {
                            num2 = 0;
                        }
                        else
                        {
                            num2 = num3;
                            num3++;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Deals round-robin across Fans.NumGroups starting at fan 0, with the same failure checks
        /// as the tableau deal. With 3 fans and 52 cards, fan 0 gets 18 cards and fans 1 and 2 get
        /// 17 each. Cards are face up only for an AllCardsFaceUp deal.
        /// </summary>
        public bool StdDealToFans(int v1, int v2, sbyte checkOnly)
        {
            int i = 0;
            int num = 0;
            GenClass.Deal deal = this.GenCurrent.Deal;
            if (!this.GenCurrent.InitOk || deal.Cards.Length <= 0)
            {
                return false;
            }
            if (GenCurrent.Deck._vars.NumCards < deal.Cards.Length)
            {
                return false;
            }
            for (i = 0; i < deal.Cards.Length; i++)
            {
                deal.Place[i] = GP_FAN + num;
                if (deal.Type == GenClass.DealType.AllCardsFaceUp)
                {
                    deal.Cards[i].FaceUp = true;
                }
                else
                {
                    deal.Cards[i].FaceUp = false;
                }
                num++;
                if (num >= this.GenCurrent.Fans.NumGroups)
                {
                    num = 0;
                }
            }
            return true;
        }

        /// <summary>
        /// A pickup is tried first. Only if it fails is a drop tried, and a drop counts as handled
        /// when its result is greater than zero.
        /// </summary>
        public bool StdSelectionPickupOrDrop(sbyte button, bool down, sbyte checkOnly, short toFromWhere)
        {
            if (this.StdSelectionPickup(button, down, checkOnly, toFromWhere))
            {
                return true;
            }
            if (this.StdSelectionDrop(button, down, checkOnly, toFromWhere, false) > 0)
            {
                return true;
            }
            return false;
        }

    }
}

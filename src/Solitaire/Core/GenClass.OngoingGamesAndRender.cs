/*
 * Keeps a saved list of ongoing games, each keyed by game code plus shuffle seed, and draws the
 * current table. The add, remove and lookup methods each load the list through
 * OngoingGamesLoadFromFile, and add and remove write it back with WriteJson; all three do nothing
 * and return false for games started from an explicit seed. Render draws the deck (optionally with
 * its card count), waste, cells, foundations, fans, tableaus and reserves, then the selection with
 * a shadow, then a poker-specific pass. RenderTextOnCardGroup places text at a group's top card
 * and relies on Render switching card-rendering state around it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine;
using Microsoft.Xna.Framework;

namespace Solitaire.Core
{
    public partial class GenClass
    {
        internal bool OngoingGamesAddCurrentGame()
        {
            // Seeded games are never recorded, so the caller gets false and nothing is written.
            if (GenCurrent.Vars.GameStartedWithSeed == true)
            {
                return false;
            }
            // A null result (for example no saved file yet) starts a fresh list tagged version
            // 7.2.
            OngoingGames loadedOngoing = OngoingGamesLoadFromFile();
            if (loadedOngoing == null)
            {
                loadedOngoing = new OngoingGames
                {
                    Version = 7.2f,
                    Games = new List<OngoingGame>()
                };
            }
            OngoingGame insertOngoing = new OngoingGame
            {
                GameCode = GetCurrentGameCodeAsCode(),
                GameSeed = GenCurrent.Vars.ShuffleSeed
            };
            // Appended without checking for an existing entry, so the same code and seed pair can
            // appear more than once; the remove method clears every copy.
            loadedOngoing.Games.Add(insertOngoing);
            // The whole list is rewritten each time; a failed write is reported as false even
            // though the entry was added in memory.
            if (_program._encryption.WriteJson(OngoingGamesGetFileName(true), loadedOngoing) == false)
            {
                return false;
            }
            return true;
        }

        internal bool OngoingGamesRemoveCurrentGame()
        {
            if (GenCurrent.Vars.GameStartedWithSeed == true)
            {
                return false;
            }
            OngoingGames loadedOngoing = OngoingGamesLoadFromFile();
            // Unlike adding, removing from a list that cannot be loaded is logged as an error.
            if (loadedOngoing == null)
            {
                Engine.Log.Error("No data.");
                return false;
            }
            GameCode gameCode = GetCurrentGameCodeAsCode();
            bool found;
            int keyFoundCount = 0;
            // Each match breaks out of the for loop and rescans from the start, so RemoveAt never
            // shifts an unchecked entry past the index. With [A, B, A] where A matches, pass one
            // leaves [B, A], pass two leaves [B], pass three finds nothing, and keyFoundCount ends
            // at 2.
            do
            {
                found = false;
                for (int i = 0; i < loadedOngoing.Games.Count; i++)
                {
                    if (loadedOngoing.Games[i].GameCode == gameCode && loadedOngoing.Games[i].GameSeed == GenCurrent.Vars.ShuffleSeed)
                    {
                        loadedOngoing.Games.RemoveAt(i);
                        keyFoundCount++;
                        found = true;
                        break;
                    }
                }
            } while (found == true);
            // Nothing matched, so the file is left untouched and false is returned.
            if (keyFoundCount == 0)
            {
                Engine.Log.WarningShort("OG> None: " + gameCode.ToString());
                return false;
            }
            if (_program._encryption.WriteJson(OngoingGamesGetFileName(true), loadedOngoing) == false)
            {
                return false;
            }
            return true;
        }

        private bool OngoingGamesIsCurrentGameAlreadyOngoing()
        {
            if (GenCurrent.Vars.GameStartedWithSeed == true)
            {
                return false;
            }
            OngoingGames loadedOngoing = OngoingGamesLoadFromFile();
            if (loadedOngoing == null)
            {
                return false;
            }
            // A loaded list may have no Games collection; that counts as not ongoing.
            if (loadedOngoing.Games == null)
            {
                return false;
            }

            // The current game code is recomputed for each entry the filter tests.
            OngoingGame foundOngoing = loadedOngoing.Games
                .Where(x => x.GameCode == GetCurrentGameCodeAsCode() && x.GameSeed == GenCurrent.Vars.ShuffleSeed)
                .FirstOrDefault();
            if (foundOngoing == null)
            {
                return false;
            }
            return true;
        }

        public void Render()
        {
            // Nothing is drawn until the current game has initialised.
            if (GenCurrent.InitOk == false)
            {
                return;
            }

            if (GenCurrent.Vars.ShowDeck == true)
            {
                _cardsClass.RenderCardGroup(GenCurrent.Deck);
                if (_game.GetUserOptions(false).Misc.ShowDeckNumCards == true)
                {
                    // The count is shown only for a non-empty deck whose card at index 0 is face
                    // down.
                    if (GenCurrent.Deck._vars.NumCards > 0 && GenCurrent.Deck.GetCard(0)._faceUp == false)
                    {
                        // genRenderLastNum caches the last shown count, so the text container is
                        // rebuilt only when the number changes.
                        if (GenCurrent.Deck._vars.NumCards != genRenderLastNum)
                        {
                            genRenderNumTC.SetText(GenCurrent.Deck._vars.NumCards.ToString());
                            genRenderLastNum = GenCurrent.Deck._vars.NumCards;
                        }
                        // Card rendering state is ended before drawing text and resumed
                        // afterwards, so the groups drawn next still render as cards.
                        _cardsClass.RestoreAfterRendering();
                        RenderTextOnCardGroup(GenCurrent.Deck, genRenderNumTC);
                        _cardsClass.PrepareToRender();
                    }
                }
            }
            if (GenCurrent.Vars.ShowWaste == true)
            {
                _cardsClass.RenderCardGroup(GenCurrent.Waste);
            }
            for (int i = 0; i < GenCurrent.Cells.NumGroups; i++)
            {
                _cardsClass.RenderCardGroup(GenCurrent.Cells[i]);
            }
            for (int i = 0; i < GenCurrent.Foundations.NumGroups; i++)
            {
                _cardsClass.RenderCardGroup(GenCurrent.Foundations[i]);
            }
            for (int i = 0; i < GenCurrent.Fans.NumGroups; i++)
            {
                _cardsClass.RenderCardGroup(GenCurrent.Fans[i]);
            }
            for (int i = 0; i < GenCurrent.Tableaus.NumGroups; i++)
            {
                _cardsClass.RenderCardGroup(GenCurrent.Tableaus[i]);
            }
            // Reserves are drawn only when ShowReserve is positive.
            if (GenCurrent.Vars.ShowReserve > 0)
            {
                for (int i = 0; i < GenCurrent.Reserves.NumGroups; i++)
                {
                    _cardsClass.RenderCardGroup(GenCurrent.Reserves[i]);
                }
            }
            // On mobile with a selection Y adjustment, the group is moved by genAdjustSelRenderAmt
            // (X added, Y subtracted), its shadow drawn, then moved back, so the shadow sits
            // offset while the cards themselves are drawn at their real position.
            if (Engine.Platform.IsMobile() == true && genAdjustSelYAdded > 0)
            {
                GenCurrent.Selection.CardGroup._vars.Pos.X += genAdjustSelRenderAmt.X;
                GenCurrent.Selection.CardGroup._vars.Pos.Y -= genAdjustSelRenderAmt.Y;
                // The matrix must be rebuilt after every position change, or the shadow and cards
                // would use the stale position.
                GenCurrent.Selection.CardGroup.UpdateMatrix();
                _cardsClass.RenderCardGroupShadow(GenCurrent.Selection.CardGroup);
                GenCurrent.Selection.CardGroup._vars.Pos.X -= genAdjustSelRenderAmt.X;
                GenCurrent.Selection.CardGroup._vars.Pos.Y += genAdjustSelRenderAmt.Y;
                GenCurrent.Selection.CardGroup.UpdateMatrix();
                _cardsClass.RenderCardGroup(GenCurrent.Selection.CardGroup);
            }
            else
            {
                // On desktop the shadow uses a fixed offset of +1 X and -1.5 Y; on mobile without
                // an adjustment no shadow is drawn.
                if (Engine.Platform.IsMobile() == false)
                {
                    GenCurrent.Selection.CardGroup._vars.Pos.X += 1;
                    GenCurrent.Selection.CardGroup._vars.Pos.Y -= 1.5f;
                    GenCurrent.Selection.CardGroup.UpdateMatrix();
                    _cardsClass.RenderCardGroupShadow(GenCurrent.Selection.CardGroup);
                    GenCurrent.Selection.CardGroup._vars.Pos.X -= 1;
                    GenCurrent.Selection.CardGroup._vars.Pos.Y += 1.5f;
                    GenCurrent.Selection.CardGroup.UpdateMatrix();
                }
                _cardsClass.RenderCardGroup(GenCurrent.Selection.CardGroup);
            }
            // Only the two poker games get an extra pass after the cards.
            if (CurrentGame == GG_POKER_SQUARE || CurrentGame == GG_POKER_SHUFFLE)
            {
                PokerRenderPostCards();
            }
        }

        private void RenderTextOnCardGroup(CardsCore.CardGroup cg, TextContainer tc)
        {
            // With cards present, the text origin is the group position plus the top card's fixed
            // offset; an empty group uses the group position alone.
            if (cg._vars.NumCards > 0)
            {
                _program._graphics.SetTransformMatrixPos(
                    cg._vars.Pos.X + cg.GetCard(cg._vars.NumCards - 1)._fixedPos.X,
                    cg._vars.Pos.Y + cg.GetCard(cg._vars.NumCards - 1)._fixedPos.Y,
                    cg._vars.Pos.Z + cg.GetCard(cg._vars.NumCards - 1)._fixedPos.Z);
            }
            else
            {
                _program._graphics.SetTransformMatrixPos(
                    cg._vars.Pos.X,
                    cg._vars.Pos.Y,
                    cg._vars.Pos.Z);
            }
            if (IsMobileLayout() == true)
            {
                _game.GetFont().PrepareForDrawingPure2();
                // Mobile text takes its grey level from the cards' brightness value, drawn at 0.7
                // alpha, with the scale picked by tablet versus phone and portrait versus
                // landscape.
                float bgra = _game.GetScreens(false).GetDisplayCC().GetCardsBrightnessVarMobile();
                _game.GetFont().SetColour(bgra, bgra, bgra, 0.7f);
                if (IsTabletLayout() == true)
                {
                    if (IsPortraitLayout() == true)
                    {
                        _game.GetFont().SetScale(0.12f, 0.12f);
                    }
                    else
                    {
                        _game.GetFont().SetScale(0.2f, 0.2f);
                    }
                }
                else
                {
                    if (IsPortraitLayout() == true)
                    {
                        _game.GetFont().SetScale(0.11f, 0.12f);
                    }
                    else
                    {
                        _game.GetFont().SetScale(0.24f, 0.26f);
                    }
                }
                _game.GetFont().DrawStringAlign(0, 0, tc, false);
                _game.GetFont().RestoreAfterDrawing();
            }
            else
            {
                // On desktop, lighting is turned off while the text is drawn twice: black at 0.9
                // alpha offset by (0.14, 0.16) as a shadow, then white at 0.7 alpha on top.
                // Lighting is turned back on afterwards.
                _program._graphics.TurnOffLighting();

                _game.GetFont().PrepareForDrawingPure2();
                _game.GetFont().SetScale(0.12f, 0.14f);
                _game.GetFont().SetColour(0, 0, 0, 0.9f);
                _game.GetFont().DrawStringAlign(0.14f, 0.16f, tc, false);
                _game.GetFont().SetColour(1, 1, 1, 0.7f);
                _game.GetFont().DrawStringAlign(0, 0, tc, false);
                _game.GetFont().RestoreAfterDrawing();

                _program._graphics.TurnOnLighting();
            }
        }
    }
}

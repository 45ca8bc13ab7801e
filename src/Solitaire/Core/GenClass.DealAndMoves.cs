/*
 * Builds and shuffles the deck for a deal, runs the deal and its game hooks, runs the per-frame
 * tick, maps place numbers to card groups, and carries out one-click deck turns and moves to the
 * foundations. The methods share the GenCurrent state and the Random generator. SetupDeck and
 * ShuffleDeck both reseed from GenCurrent.Vars.ShuffleSeed, so the deck's suits and order are tied
 * to that seed. DoDeal picks or keeps the seed, calls SetupAndShuffleCards and runs the GenProc
 * hooks; while the deal animation is on, it leaves PostDealCB to finish the deal. The alignment
 * and spacing methods read user options and give card slots new random alignment.
 */
using System;
using Microsoft.Xna.Framework;
using Random=Engine.RandomMain;

namespace Solitaire.Core
{
  public partial class GenClass
  {
    public const short GLOS_WASTE_AND_DECK = 400;

    /// <summary>
    /// Fills the deck's card slots in order, 13 ranks (1 to 13) per run and four runs per 52-card
    /// block, without shuffling. Spider and Spiderette variants with fewer suits draw their suits
    /// from the generator seeded with ShuffleSeed, so the chosen suits follow the seed.
    /// </summary>
    public void SetupDeck()
    {
      short i1;short i2;short i3;short deckcnum;

      if (CurrentGame == GG_SPIDER_3_SUITS || CurrentGame == GG_SPIDERETTE_3_SUITS)
      {
        Random.InitWithSeed(GenCurrent.Vars.ShuffleSeed);

        // A mismatch is only logged; the fill below still runs with whatever NumCards holds.
        if (CurrentGame == GG_SPIDER_3_SUITS && GenCurrent.Deck._vars.NumCards != 104)
        {
          Engine.Log.Error("Spider3 but num cards " + GenCurrent.Deck._vars.NumCards.ToString());
        }

        if (CurrentGame == GG_SPIDERETTE_3_SUITS && GenCurrent.Deck._vars.NumCards != 52)
        {
          Engine.Log.Error("Spiderette3 but num cards " + GenCurrent.Deck._vars.NumCards.ToString());
        }

        deckcnum = 0;
        // miss is the one suit left out of a three-suit deck. first starts at suit 0, or at 1 when
        // suit 0 is the missing one.
        short miss = (short)(Random.Unsigned() % 4);
        short first = 0;
        if (first == miss)
        {
          first++;
        }

        // After every run, first steps to the next suit and skips miss. With miss = 1, the eight
        // runs of a 104-card deck get suits 0, 2, 3, 0, 2, 3, 0, 2, so two suits have three runs
        // and one has two.
        for (i1 = 0; i1 < GenCurrent.Deck._vars.NumCards/52; i1++)
        {
          for (i2 = 0; i2 < 4; i2++)
          {
            for (i3 = 1; i3 <= 13; i3++)
            {
              GenCurrent.Deck.GetCard(deckcnum++).SetSuitAndRank(first, i3);
            }
            first++;
            if (first >= 4)
            {
              first = 0;
            }
            if (first == miss)
            {
              first++;
            }
            // This second wrap is needed when miss is 3: first goes from 2 to 3, is bumped to 4
            // because 3 is missing, and must return to 0.
            if (first >= 4)
            {
              first = 0;
            }
          }
        }

        // NumCards becomes the count actually filled, which is whole 52-card blocks only. For
        // example, 104 gives two blocks and stays 104.
        GenCurrent.Deck._vars.NumCards = deckcnum;
      }
      else if (CurrentGame == GG_SPIDER_2_SUITS || CurrentGame == GG_SPIDERETTE_2_SUITS)
      {
        Random.InitWithSeed(GenCurrent.Vars.ShuffleSeed);

        if (CurrentGame == GG_SPIDER_2_SUITS && GenCurrent.Deck._vars.NumCards != 104)
        {
          Engine.Log.Error("Spider2 but num cards " + GenCurrent.Deck._vars.NumCards.ToString());
        }

        if (CurrentGame == GG_SPIDERETTE_2_SUITS && GenCurrent.Deck._vars.NumCards != 52)
        {
          Engine.Log.Error("Spiderette2 but num cards " + GenCurrent.Deck._vars.NumCards.ToString());
        }

        deckcnum = 0;
        // first is drawn from suits 0 or 2 and second from suits 1 or 3, so the two always differ.
        // Runs 0 and 2 of each block take first and runs 1 and 3 take second, giving each suit
        // half the deck.
        short first = (short)((Random.Unsigned()%2)*2);
        short second = (short)((Random.Unsigned()%2)*2+1);

        for (i1 = 0; i1 < GenCurrent.Deck._vars.NumCards/52; i1++)
        {
          for (i2 = 0; i2 < 4; i2++)
          {
            for (i3 = 1; i3 <= 13; i3++)
            {
              if (i2 == 0 || i2 == 2)
              {
                GenCurrent.Deck.GetCard(deckcnum++).SetSuitAndRank(first, i3);
              }
              else
              {
                GenCurrent.Deck.GetCard(deckcnum++).SetSuitAndRank(second, i3);
              }
            }
          }
        }

        GenCurrent.Deck._vars.NumCards = deckcnum;
      }
      else if (CurrentGame == GG_SPIDER_1_SUIT || CurrentGame == GG_SPIDERETTE_1_SUIT)
      {
        Random.InitWithSeed(GenCurrent.Vars.ShuffleSeed);

        if (CurrentGame == GG_SPIDER_1_SUIT && GenCurrent.Deck._vars.NumCards != 104)
        {
          Engine.Log.Error("Spider1 but num cards " + GenCurrent.Deck._vars.NumCards.ToString());
        }

        if (CurrentGame == GG_SPIDERETTE_1_SUIT && GenCurrent.Deck._vars.NumCards != 52)
        {
          Engine.Log.Error("Spiderette1 but num cards " + GenCurrent.Deck._vars.NumCards.ToString());
        }

        deckcnum = 0;
        // One suit drawn from 0 to 3 is used for every card.
        short first = (short)(Random.Unsigned()%4);

        for (i1 = 0; i1 < GenCurrent.Deck._vars.NumCards/52; i1++)
        {
          for (i2 = 0; i2 < 4; i2++)
          {
            for (i3 = 1; i3 <= 13; i3++)
            {
              GenCurrent.Deck.GetCard(deckcnum++).SetSuitAndRank(first, i3);
            }
          }
        }

        GenCurrent.Deck._vars.NumCards = deckcnum;
      }
      else
      {
        // Other games get one, two or three full sets of the four suits. A count other than 52,
        // 104 or 156 leaves the deck contents and NumCards untouched.
        if (GenCurrent.Deck._vars.NumCards == 52)
        {
          deckcnum = 0;
          for (i2 = 0; i2 < 4; i2++)
          {
            for (i3 = 1; i3 <= 13; i3++)
            {
              GenCurrent.Deck.GetCard(deckcnum++).SetSuitAndRank(i2, i3);
            }
          }

          GenCurrent.Deck._vars.NumCards = deckcnum;
        }
        else if (GenCurrent.Deck._vars.NumCards == 104)
        {
          deckcnum = 0;
          for (i1 = 0; i1 < 2; i1++)
          {
            for (i2 = 0; i2 < 4; i2++)
            {
              for (i3 = 1; i3 <= 13; i3++)
              {
                GenCurrent.Deck.GetCard(deckcnum++).SetSuitAndRank(i2, i3);
              }
            }
          }

          GenCurrent.Deck._vars.NumCards = deckcnum;
        }
        else if (GenCurrent.Deck._vars.NumCards == 156)
        {
          deckcnum = 0;
          for (i1 = 0; i1 < 3; i1++)
          {
            for (i2 = 0; i2 < 4; i2++)
            {
              for (i3 = 1; i3 <= 13; i3++)
              {
                GenCurrent.Deck.GetCard(deckcnum++).SetSuitAndRank(i2, i3);
              }
            }
          }

          GenCurrent.Deck._vars.NumCards = deckcnum;
        }
      }
    }

    /// <summary>
    /// Shuffles by 70000 swaps of suit and rank between two slots, with the generator reseeded from
    /// ShuffleSeed so the order follows the seed. The guard against one or zero cards also keeps
    /// the modulo by NumCards - 1 from dividing by zero.
    /// </summary>
    public void ShuffleDeck(bool newGame)
    {
      if (GenCurrent.Deck._vars.NumCards > 1)
      {
        Random.InitWithSeed(GenCurrent.Vars.ShuffleSeed);

        for (int count = 0; count < 70000; count++)
        {
          //We pick 2 random cards from the deck and swap their rank and suit. 
          short c2;
          short c1;

          // c2 falls in 1 to N-1, and c1 is redrawn from 0 to N-2 until it is below c2, so the two
          // slots always differ. For N = 52 and c2 = 10, c1 ends in 0 to 9.
          c2 = (short) ((Random.Unsigned()%(GenCurrent.Deck._vars.NumCards - 1)) + 1);
          do
          {
            c1 = (short)((Random.Unsigned() % (GenCurrent.Deck._vars.NumCards - 1)));
          } while (c1 >= c2);

          CardsCore.Cards.Suit tempSuit;
          CardsCore.Cards.Rank tempRank;

          // Only the _suit and _rank fields are swapped; the card objects stay in their slots.
          tempSuit = GenCurrent.Deck._cards[c2]._suit;
          tempRank = GenCurrent.Deck._cards[c2]._rank;

          GenCurrent.Deck._cards[c2]._suit = GenCurrent.Deck._cards[c1]._suit;
          GenCurrent.Deck._cards[c2]._rank = GenCurrent.Deck._cards[c1]._rank;

          GenCurrent.Deck._cards[c1]._suit = tempSuit;
          GenCurrent.Deck._cards[c1]._rank = tempRank;
        }

        // Each card's own suit and rank are passed back through SetSuitAndRank. Whatever that
        // setter does beyond storing the two fields therefore runs once per card after the raw
        // field swaps.
        for (int count = 0; count < GenCurrent.Deck._vars.NumCards; count++)
        {
          GenCurrent.Deck._cards[count].SetSuitAndRank(GenCurrent.Deck._cards[count]._suit,
                                                       GenCurrent.Deck._cards[count]._rank);
        }
      }
    }

    /// <summary>
    /// Draws the next value from the shared generator; DoDeal calls it after Random.Init().
    /// </summary>
    public uint GetNewDealSeed()
    {
      return Random.Unsigned();
    }

    /// <summary>
    /// Starts a deal. With newGame true, the seed argument, or a fresh draw when it is null,
    /// becomes ShuffleSeed. Otherwise ShuffleSeed is kept, and a given seed only reseeds the
    /// generator. Games with a DealSetupFunc deal through the animation; without one, PostDealFunc
    /// is called directly.
    /// </summary>
    public void DoDeal(bool newGame, uint? seed)
    {
      Random.Init();
      // Without InitOk the deal stops after logging, and ShuffleSeed is left unchanged.
      if (!GenCurrent.InitOk)
      {
        Engine.Log.ErrorNotSetup();
        return;
      }

      if (newGame)
      {
        if (seed != null)
        {
          GenCurrent.Vars.ShuffleSeed = (uint) seed;
        }
        else
        {
          GenCurrent.Vars.ShuffleSeed = GetNewDealSeed();
        }
      }
      else
      {
        if (seed != null)
        {
          Random.InitWithSeed((uint)seed);
        }
      }

      SetupAndShuffleCards();
      CardsIntegrityCheck("After shuffle");
      
      // UpdateAllZRots ends by calling UpdateAllSpacings(false), which re-randomizes every card
      // slot. The call with true that follows only sets the gap multipliers again.
      UpdateAllZRots();
      UpdateAllSpacings(true);

      if (GenProc.DealSetupFunc != null)
      {
        GenProc.DealSetupFunc(0, 0, 0);
        // Each hook is followed by CardsIntegrityCheck with a label naming that step, so a
        // reported problem names the step after which it was found.
        CardsIntegrityCheck("After deal setup cb");

        if (GenProc.PreDoDealFunc != null)
        {
          GenProc.PreDoDealFunc(0, 0, 0);
          CardsIntegrityCheck("After pre do deal func");
        }

        _game.GetAnim().SetupFromDeal(newGame);
        CardsIntegrityCheck("After setup from deal");

        // SetFinishCB is reached only when the animation is on, and then PostDealCB runs when that
        // animation finishes.
        if (_game.GetAnim().IsOn())
        {
          _game.GetAnim().SetFinishCB(this.PostDealCB);
        }
      }
      else
      {
        if (GenProc.PostDealFunc != null)
        {
          GenProc.PostDealFunc(0, 0, 0);
          CardsIntegrityCheck("After post deal cb");
        }
      }
    }

    /// <summary>
    /// Finishes a deal: marks the deal time as done, clears the deal group and sets the tutorial
    /// flag that Tick reads. Its (int, int, sbyte) arguments go straight to PostDealFunc, or to
    /// AutoplayFunc when there is no PostDealFunc. Only one of the two runs, and its result is
    /// returned, or false if neither exists.
    /// </summary>
    public bool PostDealCB(int v1, int v2, sbyte checkOnly)
    {
      _game.GetGameTime().DealFinished();
      CardsIntegrityCheck("After deal");
      ClearAfterDeal();

      // IsNormalGame returns true, so the flag is set after every deal that reaches this callback.
      if (IsNormalGame())
      {
        genStartTutFlag = true;
      }

      bool ret = false;
      if (GenProc.PostDealFunc != null)
      {
        ret = GenProc.PostDealFunc(v1, v2, checkOnly);
        CardsIntegrityCheck("After post deal cb");
      }
      else if (GenProc.AutoplayFunc != null)
      {
        ret = GenProc.AutoplayFunc(v1, v2, checkOnly);
        CardsIntegrityCheck("After post deal autoplay");
      }
      
      return ret;
    }

    /// <summary>
    /// Empties the deal group. When RemoveDeckAfterDeal is set, the deck's capacity is zeroed only
    /// if no cards remain in it; otherwise an error is logged and the deck is kept.
    /// </summary>
    private void ClearAfterDeal()
    {
      GenCurrent.Deal.Cards.Empty();

      if (GenCurrent.Vars.RemoveDeckAfterDeal)
      {
        if (GenCurrent.Deck.GetNumCards() == 0)
        {
          GenCurrent.Deck.SetMaxCardsToZero();
        }
        else
        {
          Engine.Log.Error("Still cards in deck.");
        }
      }
    }

    public bool IsNormalGame()
    {
      return true;
    }

    /// <summary>
    /// Per-frame update. A pending game over is handled first and ends the tick, so the animation,
    /// alignment, tutorial and input steps skip that frame.
    /// </summary>
    public void Tick()
    {
      UnusedQuickMoveTick();

      if (genDoGameOverOnNextTick)
      {
        genDoGameOverOnNextTick = false;
        DoGameOver();
        return;
      }

      _game.GetAnim().Tick();
      GenCurrent.Selection.CardGroup.TickAlignment();

      for (int a = 0; a < GenCurrent.Fans.NumGroups; a++)
      {
        GenCurrent.Fans[a].TickAlignment();
      }

      // The tutorial prompt waits until no animation is on, so after a deal it appears once the
      // deal animation ends. Clearing the flag makes the prompt appear once per deal.
      if (genStartTutFlag)
      {
        if (!_game.GetAnim().IsOn())
        {
          if (IsNormalGame())
          {
            _game.GetTutorials().AskIfWishToStart();
          }
          genStartTutFlag = false;
        }
      }

      _cardsClass.Tick();

      // Input is handled last, after animation and alignment have advanced for this frame.
      InputTick();
    }

    /// <summary>
    /// Places are encoded as a set base plus an index, such as GP_TABLEAU + 3 for the fourth
    /// tableau. Deck and waste match only their exact values; the other sets match when the index
    /// is below the set's NumGroups. An unmatched place is logged and yields 0.
    /// </summary>
    public short GetGroupSetFromPlace(short place)
    {
      if (place == GP_DECK)
      {
        return GP_DECK;
      }
      if (place == GP_WASTE)
      {
        return GP_WASTE;
      }
      // Foundations are checked first. If the foundation range overlaps a range below,
      // foundations win.
      if (place >= GP_FOUNDATION && place < GP_FOUNDATION + GenCurrent.Foundations.NumGroups)
      {
        return GP_FOUNDATION;
      }
      if (place >= GP_TABLEAU && place < GP_TABLEAU + GenCurrent.Tableaus.NumGroups)
      {
        return GP_TABLEAU;
      }
      if (place >= GP_FAN && place < GP_FAN + GenCurrent.Fans.NumGroups)
      {
        return GP_FAN;
      }
      if (place >= GP_RESERVE && place < GP_RESERVE + GenCurrent.Reserves.NumGroups)
      {
        return GP_RESERVE;
      }
      if (place >= GP_CELL && place < GP_CELL + GenCurrent.Cells.NumGroups)
      {
        return GP_CELL;
      }
      Engine.Log.Error("Unknown place: " + place.ToString());
      return 0;
    }

    /// <summary>
    /// Returns the index within the set: GP_TABLEAU + 3 gives 3 and GP_DECK gives 0. For an unknown
    /// place the set is 0, so the place itself comes back.
    /// </summary>
    public short GetGroupNumFromPlace(short place)
    {
      return (short)(place - GetGroupSetFromPlace(place));
    }

    /// <summary>
    /// Resolves a set and index to its group. It logs and returns null for a negative index, an
    /// index at or beyond NumGroups, a nonzero index for deck or waste, or an unknown set.
    /// </summary>
    public CardsCore.CardGroup GetCardGroupFromSetAndNum(short groupSet, short groupNum)
    {
      if (groupNum < 0)
      {
        Engine.Log.Error("Invalid group num: " + groupNum.ToString());
        return null;
      }

      switch (groupSet)
      {
        case GP_FOUNDATION:
          if (groupNum >= GenCurrent.Foundations.NumGroups)
          {
            Engine.Log.Error("Bad foundation num " + groupNum.ToString() + ".");
            return null;
          }
          return GenCurrent.Foundations[groupNum];

        case GP_CELL:
          if (groupNum >= GenCurrent.Cells.NumGroups)
          {
            Engine.Log.Error("Bad cell num " + groupNum.ToString() + ".");
            return null;
          }
          return GenCurrent.Cells[groupNum];

        case GP_TABLEAU:
          if (groupNum >= GenCurrent.Tableaus.NumGroups)
          {
            Engine.Log.Error("Bad tableau num " + groupNum.ToString() + ".");
            return null;
          }
          return GenCurrent.Tableaus[groupNum];

        case GP_FAN:
          if (groupNum >= GenCurrent.Fans.NumGroups)
          {
            Engine.Log.Error("Bad fan num " + groupNum.ToString() + ".");
            return null;
          }
          return GenCurrent.Fans[groupNum];

        case GP_DECK:
          if (groupNum > 0)
          {
            Engine.Log.Error("Bad deck group num " + groupNum.ToString() + ".");
            return null;
          }
          return GenCurrent.Deck;

        case GP_WASTE:
          if (groupNum > 0)
          {
            Engine.Log.Error("Bad waste group num " + groupNum.ToString() + ".");
            return null;
          }
          return GenCurrent.Waste;

        case GP_RESERVE:
          if (groupNum >= GenCurrent.Reserves.NumGroups)
          {
            Engine.Log.Error("Bad reserve num " + groupNum.ToString() + ".");
            return null;
          }
          return GenCurrent.Reserves[groupNum];
      }

      Engine.Log.Error("Unknown group set: " + groupSet.ToString());
      return null;
    }

    /// <summary>
    /// Called after a move. With autoplay off, only the outline is refreshed. Otherwise, once the
    /// selection is empty, autoplay runs before the layout is added to the undo list, so the stored
    /// layout includes the autoplayed cards; pickupable cards are then recalculated and highlights
    /// cleared.
    /// </summary>
    public void MoveDone(bool fromSelectionUpdate = false)
    {
      if (GenCurrent.GameOver)
      {
        return;
      }

      if (!genCanAutoplay)
      {
        RefreshCardOutlineIfOn(fromSelectionUpdate);
        return;
      }

      if (GenCurrent.Selection.CardGroup._vars.NumCards == 0)
      {
        if (GenProc.AutoplayFunc != null)
        {
          GenProc.AutoplayFunc(0, 0, 0);
        }

        AddCurrentLayoutToUndoList();

        CalcPickupableCards();

        ClearAllHighlightedCards();
        ClosestDroppableCard = -1;
      }

      RefreshCardOutlineIfOn(fromSelectionUpdate);
    }

    /// <summary>
    /// Re-resolves each non-null CardP in PickupableCards and DroppableCards from its GroupP and
    /// CardNum, so the entries point at the card objects their groups return now. The index is
    /// checked against the group's capacity, not its card count. A null group or an index out of
    /// range logs an error and nulls CardP.
    /// </summary>
    public void UpdateGenCurrentPointers()
    {
      GenPlayableCard pc;
      int pcnum;

      for (pcnum = 0; pcnum < PickupableCards.Count; pcnum++)
      {
        pc = PickupableCards[pcnum];
        if (pc.CardP != null)
        {
          if (pc.GroupP != null && pc.CardNum >= 0 && pc.CardNum < pc.GroupP.GetMaxNumCards())
          {
            pc.CardP = pc.GroupP.GetCard((int)pc.CardNum);
          }
          else
          {
            Engine.Log.Error("PC error [" + pcnum.ToString() + "]");
            pc.CardP = null;
          }
        }
      }

      GenPlayableCard dc;
      int dcnum;

      for (dcnum = 0; dcnum < DroppableCards.Count; dcnum++)
      {
        dc = DroppableCards[dcnum];
        if (dc.CardP != null)
        {
          if (dc.GroupP != null && dc.CardNum >= 0 && dc.CardNum < dc.GroupP.GetMaxNumCards())
          {
            dc.CardP = dc.GroupP.GetCard((int)dc.CardNum);
          }
          else
          {
            Engine.Log.Error("DC error [" + dcnum.ToString() + "]");
            dc.CardP = null;
          }
        }
      }
      
      _game.GetTutPlay().UpdatePointersOnGenCurrentChange();
    }

    /// <summary>
    /// Sets the current game and loads its layouts through GameLayoutsLoadFromFile with the game's
    /// code.
    /// </summary>
    public void SetGame(int num)
    {
      CurrentGame = num;
      GameLayoutsLoadFromFile(GamesGetGameCodeAsCode(CurrentGame));
    }

    /// <summary>
    /// Reinitializes and, if asked, deals with newGame true. It then resets the undo list so that
    /// the list begins with the layout just dealt.
    /// </summary>
    public void NewGame(bool doDeal, uint? seed)
    {
      Init(true);

      if (doDeal)
      {
        DoDeal(true, seed);
      }

      ResetUndoList();
      AddCurrentLayoutToUndoList();

      CalcPickupableCards();

      ClearAllHighlightedCards();
      ClearCardsOutline();
      ClosestDroppableCard = -1;
    }

    /// <summary>
    /// Turns the deck by faking a button-1 press and release at the deck's position. The guards
    /// return false while _mwin is on, an animation, playback or quick move is active, the
    /// selection holds cards, or the game is over or not in play. Returns true when the deck's card
    /// count changed, in either direction.
    /// </summary>
    public bool TurnOverNextCardInDeckIfPossible()
    {
      if (_mwin.IsOn())
      {
        return false;
      }

      if (_game.GetGameState() != SolGame.GameState.Playing)
      {
        return false;
      }

      if (_game.GetAnim().IsOn())
      {
        return false;
      }

      if (GenCurrent.GameOver)
      {
        return false;
      }

      if (GenCurrent.Selection.HasCards())
      {
        return false;
      }

      if (DoingQuickMove != 0)
      {
        return false;
      }

      if (_game.GetAnimPlayer().IsPlaying())
      {
        return false;
      }

      // The cursor override makes MouseButtonPressed act as if the pointer were on the deck. It is
      // switched off again right after the release.
      DoOverwriteCursorPos = true;
      OverwriteCursorPos = GenCurrent.Deck._vars.Pos;

      // The count before the click is kept so the method can tell whether the click did anything.
      short numCards = GenCurrent.Deck._vars.NumCards;

      MouseButtonPressed(1, true, false, false, false, null);
      MouseButtonPressed(1, false, false, false, false, null);

      DoOverwriteCursorPos = false;

      if (numCards != GenCurrent.Deck._vars.NumCards)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Sends the top card under the cursor to the first foundation that accepts it, trying each
    /// foundation in turn with a trial pickup and drop on the live state. That state is then
    /// restored from GenTemp, and the move itself is left to the animation set up for the accepting
    /// foundation. Returns false if a guard fails, the card is not the face-up top card, a pickup
    /// fails, or no foundation takes it.
    /// </summary>
    public bool MoveCardUnderCursorToFoundationsIfPossible()
    {
      // Unlike the deck turn, an open _mwin blocks this move only when its screen is not the
      // in-game screen.
      if (_mwin.IsOn() && _mwin.GetCurrentScreen() != SolScreens.InGameScreenId)
      {
        return false;
      }

      if (_game.GetGameState() != SolGame.GameState.Playing)
      {
        return false;
      }

      if (_game.GetAnim().IsOn())
      {
        return false;
      }

      if (GenCurrent.GameOver)
      {
        return false;
      }

      if (GenCurrent.Selection.HasCards())
      {
        return false;
      }

      if (DoingQuickMove != 0)
      {
        return false;
      }

      if (_game.GetAnimPlayer().IsPlaying())
      {
        return false;
      }

      if (GenCurrent.Foundations.NumGroups <= 0)
      {
        return false;
      }

      // Aces Up is excluded from this move.
      if (CurrentGame == GG_ACES_UP)
      {
        return false;
      }

      short place;
      short cardnum;

      if (!GetUnderCursor(out place, out cardnum))
      {
        return false;
      }

      int tabFrom = -1;
      int fanFrom = -1;
      int resFrom = -1;
      int celFrom = -1;
      int fouFrom = -1;

      // The if-else chains below use the first non-negative index, in the order tableau, fan,
      // reserve, cell, foundation.
      if (place >= GP_TABLEAU && place < GP_TABLEAU + GenCurrent.Tableaus.NumGroups)
      {
        tabFrom = place - GP_TABLEAU;
      }

      if (place >= GP_FAN && place < GP_FAN + GenCurrent.Fans.NumGroups)
      {
        fanFrom = place - GP_FAN;
      }

      if (place >= GP_RESERVE && place < GP_RESERVE + GenCurrent.Reserves.NumGroups)
      {
        resFrom = place - GP_RESERVE;
      }

      if (place >= GP_CELL && place < GP_CELL + GenCurrent.Cells.NumGroups)
      {
        celFrom = place - GP_CELL;
      }

      if (place >= GP_FOUNDATION && place < GP_FOUNDATION + GenCurrent.Foundations.NumGroups)
      {
        fouFrom = place - GP_FOUNDATION;
      }

      // A place outside every indexed set is accepted only if it is the deck or the waste.
      if (tabFrom < 0 && fanFrom < 0 && resFrom < 0 && celFrom < 0 && fouFrom < 0)
      {
        if (place != GP_DECK && place != GP_WASTE)
        {
          return false;
        }
      }

      if (cardnum < 0)
      {
        return false;
      }

      Waste wGroup = GenCurrent.Waste;
      Deck dGroup = GenCurrent.Deck;
      int numfrom = -1;

      if (tabFrom >= 0)
      {
        var from = GenCurrent.Tableaus[tabFrom];
        numfrom = from._vars.NumCards;
        if (!from.GetCard(cardnum)._faceUp)
        {
          return false;
        }
      }
      else if (fanFrom >= 0)
      {
        var from = GenCurrent.Fans[fanFrom];
        numfrom = from._vars.NumCards;
        if (!from.GetCard(cardnum)._faceUp)
        {
          return false;
        }
      }
      else if (resFrom >= 0)
      {
        var from = GenCurrent.Reserves[resFrom];
        numfrom = from._vars.NumCards;
        if (!from.GetCard(cardnum)._faceUp)
        {
          return false;
        }
      }
      else if (celFrom >= 0)
      {
        // For cells the card index is forced to 0, so the top-card check below passes only when
        // the cell holds exactly one card.
        cardnum = 0;
        var from = GenCurrent.Cells[celFrom];
        numfrom = from._vars.NumCards;
        if (!from.GetCard(cardnum)._faceUp)
        {
          return false;
        }
      }
      else if (fouFrom >= 0)
      {
        // As with cells, a foundation source passes the top-card check only when it holds a single
        // card.
        cardnum = 0;
        var from = GenCurrent.Foundations[fouFrom];
        numfrom = from._vars.NumCards;
        if (!from.GetCard(cardnum)._faceUp)
        {
          return false;
        }
      }
      else if (place == GP_DECK)
      {
        // Deck and waste always use their top card, whatever index the cursor reported.
        cardnum = (short)(dGroup._vars.NumCards - 1);
        numfrom = dGroup._vars.NumCards;
        if (!dGroup.GetCard(cardnum)._faceUp)
        {
          return false;
        }
      }
      else if (place == GP_WASTE)
      {
        cardnum = (short)(wGroup._vars.NumCards - 1);
        numfrom = wGroup._vars.NumCards;
        if (!wGroup.GetCard(cardnum)._faceUp)
        {
          return false;
        }
      }

      if (numfrom < 1)
      {
        return false;
      }

      // Only the top card may move: cardnum must be the last index of its group.
      if (cardnum != numfrom - 1)
      {
        return false;
      }

      // GenCopy(GenTemp, GenCurrent) here and GenCopy(GenCurrent, GenTemp) below bracket each
      // trial. A drop that changes the state is therefore rolled back before the animation is set
      // up.
      GenCopy(GenTemp, GenCurrent);

      for (short i = 0; i < GenCurrent.Foundations.NumGroups; i++)
      {
        var group = GenCurrent.Foundations[i];
        // A failed GetSelectedPlace or pickup ends the whole search with false instead of moving
        // on to the next foundation.
        if (!GetSelectedPlace())
        {
          return false;
        }

        // Pickup is called with 1 and then with 0 in its third argument for the same source set,
        // and both calls must succeed.
        if (tabFrom >= 0)
        {
          if (!StdSelectionPickup(0, true, 1, GP_TABLEAU))
          {
            return false;
          }
        }
        else if (fanFrom >= 0)
        {
          if (!StdSelectionPickup(0, true, 1, GP_FAN))
          {
            return false;
          }
        }
        else if (resFrom >= 0)
        {
          if (!StdSelectionPickup(0, true, 1, GP_RESERVE))
          {
            return false;
          }
        }
        else if (celFrom >= 0)
        {
          if (!StdSelectionPickup(0, true, 1, GP_CELL))
          {
            return false;
          }
        }
        else if (fouFrom >= 0)
        {
          if (!StdSelectionPickup(0, true, 1, GP_FOUNDATION))
          {
            return false;
          }
        }
        else if (place == GP_DECK)
        {
          if (!StdSelectionPickup(0, true, 1, GP_DECK))
          {
            return false;
          }
        }
        else if (place == GP_WASTE)
        {
          if (!StdSelectionPickup(0, true, 1, GP_WASTE))
          {
            return false;
          }
        }
        else
        {
          return false;
        }


        if (tabFrom >= 0)
        {
          if (!StdSelectionPickup(0, true, 0, GP_TABLEAU))
          {
            return false;
          }
        }
        else if (fanFrom >= 0)
        {
          if (!StdSelectionPickup(0, true, 0, GP_FAN))
          {
            return false;
          }
        }
        else if (resFrom >= 0)
        {
          if (!StdSelectionPickup(0, true, 0, GP_RESERVE))
          {
            return false;
          }
        }
        else if (celFrom >= 0)
        {
          if (!StdSelectionPickup(0, true, 0, GP_CELL))
          {
            return false;
          }
        }
        else if (fouFrom >= 0)
        {
          if (!StdSelectionPickup(0, true, 0, GP_FOUNDATION))
          {
            return false;
          }
        }
        else if (place == GP_DECK)
        {
          if (!StdSelectionPickup(0, true, 0, GP_DECK))
          {
            return false;
          }
        }
        else if (place == GP_WASTE)
        {
          if (!StdSelectionPickup(0, true, 0, GP_WASTE))
          {
            return false;
          }
        }
        else
        {
          return false;
        }

        // Targets foundation i with no particular card. Its card count is recorded so that a drop
        // that added a card can be told from one that reported success without adding one.
        SelectedPlace = (short)(GP_FOUNDATION + i);
        SelectedCardNum = -1;
        int count = group._vars.NumCards;

        if (StdSelectionDrop(0, false, 1, GP_FOUNDATION, true) != 0)
        {
          if (StdSelectionDrop(0, false, 0, GP_FOUNDATION, true) != 0)
          {
            // Only a drop that grew the foundation counts. The state is restored, and the
            // animation set up for the source kind performs the move; deck and waste sources pass
            // no group index.
            if (group._vars.NumCards > count)
            {
              GenCopy(GenCurrent, GenTemp);

              if (tabFrom >= 0)
              {
                _game.GetAnim().SetupMoveNCardsFromTableauToFoundation(1, tabFrom, i, 1.0f, true);
              }
              else if (fanFrom >= 0)
              {
                _game.GetAnim().SetupMoveNCardsFromFanToFoundation(1, fanFrom, i, 1.0f);
              }
              else if (resFrom >= 0)
              {
                _game.GetAnim().SetupMoveNCardsFromReserveToFoundation(1, resFrom, i, 1.0f);
              }
              else if (celFrom >= 0)
              {
                _game.GetAnim().SetupMoveNCardsFromCellToFoundation(1, celFrom, i, 1.0f);
              }
              else if (fouFrom >= 0)
              {
                _game.GetAnim().SetupMoveNCardsFromFoundationToFoundation(1, fouFrom, i, 1.0f);
              }
              else if (place == GP_DECK)
              {
                _game.GetAnim().SetupMoveNCardsFromDeckToFoundation(1, i, 1.0f);
              }
              else if (place == GP_WASTE)
              {
                _game.GetAnim().SetupMoveNCardsFromWasteToFoundation(1, i, 1.0f);
              }
              return true;
            }
            // The drop succeeded without adding a card, so the state is restored and the next
            // foundation is tried.
            GenCopy(GenCurrent, GenTemp);
          }
          else
          {
            // A refused drop returns the picked card through UndoSelection before the next
            // foundation is tried.
            this.UndoSelection();
          }
        }
        else
        {
          UndoSelection();
        }
      }
      return false;
    }

    /// <summary>
    /// Starts TraverseGroups from null to get the first group and follows it until it returns null,
    /// calling UpdateVars(true) on each group.
    /// </summary>
    public void UpdateAllGroupAlignments()
    {
      CardsCore.CardGroup group = TraverseGroups((CardsCore.CardGroup)null, true);
      while (group != null)
      {
        group.UpdateVars(true);
        group = TraverseGroups(group, true);
      }
    }

    /// <summary>
    /// The height is stored on every tableau up to MaxGroups, so tableaus not yet in use already
    /// hold it. Only the NumGroups tableaus in play recompute their layout now.
    /// </summary>
    public void SetTableausMaxHeight(float h)
    {
      for (int c = 0; c < GenCurrent.Tableaus.MaxGroups; c++)
      {
        GenCurrent.Tableaus[c].SetMaxRenderHeight(h);
      }

      for (int c = 0; c < GenCurrent.Tableaus.NumGroups; c++)
      {
        GenCurrent.Tableaus[c].UpdateVars();
      }
    }

    /// <summary>
    /// Returns one coordinate of a reserve card: Y when the reserve is vertical, X otherwise. A
    /// pile-only reserve, card index 0 or an empty reserve gives the group's own position;
    /// otherwise the card's fixed offset is added. For example, Pos.Y = 100 and card 2 at
    /// _fixedPos.Y = 30 give 130.
    /// </summary>
    public float GetReserveCardPos(int rnum, int cnum)
    {
      var group = GenCurrent.Reserves[rnum];
      if (GenCurrent.Vars.ReservePileOnly)
      {
        if (GenCurrent.Vars.ReserveVertical)
        {
          return group._vars.Pos.Y;
        }

        return group._vars.Pos.X;
      }

      if (GenCurrent.Vars.ReserveVertical)
      {
        if (cnum <= 0)
        {
          return group._vars.Pos.Y;
        }

        if (group._vars.NumCards < 1)
        {
          return group._vars.Pos.Y;
        }

        return group._vars.Pos.Y + group.GetCard(cnum)._fixedPos.Y;
      }

      if (cnum <= 0)
      {
        return group._vars.Pos.X;
      }

      if (group._vars.NumCards < 1)
      {
        return group._vars.Pos.X;
      }

      return group._vars.Pos.X + group.GetCard(cnum)._fixedPos.X;
    }

    /// <summary>
    /// Maps the CardAlign option to random angle multipliers in degrees. 0 gives none, 1 gives 1.8,
    /// 1.4 and 3, 2 doubles them to 3.6, 2.8 and 6, and any other value triples them to 5.4, 4.2
    /// and 9. UpdateAllSpacings(false) then gives the cards new random alignment.
    /// </summary>
    public void UpdateAllZRots()
    {
      if (!GenCurrent.InitOk)
      {
        return;
      }

      float anglemult = 1.8f;
      float anglemult2 = 1.4f;
      float anglemult4 = 3;

      if (_game.GetUserOptions(false).Misc.CardAlign == 0)
      {
        _cardsClass.SetCardAlignRandomAngleMultsDeg(0.0f, 0.0f, 0.0f);
      }
      else if (_game.GetUserOptions(false).Misc.CardAlign == 1)
      {
        _cardsClass.SetCardAlignRandomAngleMultsDeg(anglemult, anglemult2, anglemult4);
      }
      else if (_game.GetUserOptions(false).Misc.CardAlign == 2)
      {
        _cardsClass.SetCardAlignRandomAngleMultsDeg(anglemult * 2, anglemult2 * 2, anglemult4 * 2);
      }
      else
      {
        _cardsClass.SetCardAlignRandomAngleMultsDeg(anglemult * 3, anglemult2 * 3, anglemult4 * 3);
      }
      UpdateAllSpacings(false);
    }

    /// <summary>
    /// Sets gap multipliers from CardSpacing: 0, 0.1, 0.2, or 0.3 for any other value. With
    /// calcOnly true the method stops there.
    /// </summary>
    public void UpdateAllSpacings(bool calcOnly)
    {
      if (_game.GetUserOptions(false).Misc.CardSpacing == 0)
      {
        _cardsClass.SetCardAlignRandomGapMults(0, 0);
      }
      else if (_game.GetUserOptions(false).Misc.CardSpacing == 1)
      {
        _cardsClass.SetCardAlignRandomGapMults(0.1f, 0.1f);
      }
      else if (_game.GetUserOptions(false).Misc.CardSpacing == 2)
      {
        _cardsClass.SetCardAlignRandomGapMults(0.2f, 0.2f);
      }
      else
      {
        _cardsClass.SetCardAlignRandomGapMults(0.3f, 0.3f);
      }

      if (calcOnly)
      {
        return;
      }

      if (!GenCurrent.InitOk)
      {
        return;
      }

      int g;
      int c;


      // Once InitOk holds, every card slot of every group, up to MaxGroups and GetMaxNumCards(),
      // gets new random alignment. Only after that is each group refreshed, so each refresh sees
      // the new values.
      for (c = 0; c < GenCurrent.Deck.GetMaxNumCards(); c++)
      {
        GenCurrent.Deck.GetCard(c).InitRandomAligments();
      }

      for (c = 0; c < GenCurrent.Waste.GetMaxNumCards(); c++)
      {
        GenCurrent.Waste.GetCard(c).InitRandomAligments();
      }

      for (int d = 0; d < GenCurrent.Foundations.MaxGroups; d++)
      {
        var group = GenCurrent.Foundations[d];

        for (c = 0; c < group.GetMaxNumCards(); c++)
        {
          group.GetCard(c).InitRandomAligments();
        }
      }

      for (int d = 0; d < GenCurrent.Cells.MaxGroups; d++)
      {
        var group = GenCurrent.Cells[d];

        for (c = 0; c < group.GetMaxNumCards(); c++)
        {
          group.GetCard(c).InitRandomAligments();
        }
      }

      for (int d = 0; d < GenCurrent.Tableaus.MaxGroups; d++)
      {
        var group = GenCurrent.Tableaus[d];

        for (c = 0; c < group.GetMaxNumCards(); c++)
        {
          group.GetCard(c).InitRandomAligments();
        }
      }

      for (int d = 0; d < GenCurrent.Fans.MaxGroups; d++)
      {
        var group = GenCurrent.Fans[d];

        for (c = 0; c < group.GetMaxNumCards(); c++)
        {
          group.GetCard(c).InitRandomAligments();
        }
      }

      for (int d = 0; d < GenCurrent.Reserves.MaxGroups; d++)
      {
        var group = GenCurrent.Reserves[d];

        for (c = 0; c < group.GetMaxNumCards(); c++)
        {
          group.GetCard(c).InitRandomAligments();
        }
      }

      GenCurrent.Deck.RefreshAlignmentNow();
      GenCurrent.Waste.RefreshAlignmentNow();
      for (g = 0; g < GenCurrent.Foundations.MaxGroups; g++)
      {
        GenCurrent.Foundations[g].RefreshAlignmentNow();
      }

      for (g = 0; g < GenCurrent.Cells.MaxGroups; g++)
      {
        GenCurrent.Cells[g].RefreshAlignmentNow();
      }

      for (g = 0; g < GenCurrent.Tableaus.MaxGroups; g++)
      {
        GenCurrent.Tableaus[g].RefreshAlignmentNow();
      }

      for (g = 0; g < GenCurrent.Fans.MaxGroups; g++)
      {
        GenCurrent.Fans[g].RefreshAlignmentNow();
      }

      for (g = 0; g < GenCurrent.Reserves.MaxGroups; g++)
      {
        GenCurrent.Reserves[g].RefreshAlignmentNow();
      }
    }
  }
}

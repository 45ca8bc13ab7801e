using Engine;
using Engine.GUI;
using BrasaRix.Cards.GUI;
using BrasaRix.Modules;
using System;
using System.Runtime.CompilerServices;

namespace Solitaire.Core
{
    /// <summary>
    /// Menu and key actions for the game; each action checks game and window state before changing
    /// screens, timers or options.
    /// </summary>
    public class SolGameMenu
    {
        private SolGame _game = null;
        private MWin _mwin = null;

        public SolGameMenu(SolGame game)
        {
            _game = game;
            // The menu relies on both the game and its MWin for the rest of its life, so a missing
            // one is logged through Log.Assert.
            Log.Assert(_game != null, "No game.");
            _mwin = _game.GetMWin();
            Log.Assert(_mwin != null, "No mwin.");
        }

        //Start a specific screen.
        public void StartScreen(FourCharId screenId)
        {
            // Shuts down a running window before starting the screen sequence at screenId.
            if (_mwin.IsOn()) _mwin.Shutdown();
            _mwin.StartScreensAtScreen(screenId);
        }

        /// <summary>
        /// Only Escape during anim playback is handled here; it returns to the main menu. Every
        /// other key gets false, so the caller still handles it.
        /// </summary>
        public bool HandleKeyDown(Key key)
        {
            if (_game.GetAnimPlayer().IsPlaying())
            {
                if (key == Key.Escape)
                {
                    ReturnToMainMenu(GameMenuRmmType.AnimPlayerExit);
                    return true;
                }
                return false;
            }
            return false;
        }

        public void NewCB(uint? seed = null)
        {
            // Only a random new game records its seed number; a game started with a given seed
            // skips this.
            if(seed == null)
            {
                _game.GetOptions().RecordGameSeedNumber();
            }

            // The current game is added to the stats before a new one is generated, so the stats
            // see the old game first.
            _game.GetStats().AddCurrentGame(false, true);

            _game.GetAnimGameOver().Stop(0);
            
            _game.GetScreens().GetGameOverCC().End(true);

            _game.GetTutorials().TurnOff();

            // The old game over, game-over screen and tutorials are shut down first, and after
            // this the time and scores are reset for the new game.
            _game.GetGen().NewGame(true, seed);
            _game.SetGameState(SolGame.GameState.Playing);

            _game.GetGameTime().ResetForNewGame();

            _game.GetScores().ResetForNewGame();
            _game.GetTutorials().NewGame();

            if (seed != null)
            {
                // Set after NewGame, since it marks the vars of the game that was just generated.
                _game.GetGen().GenCurrent.Vars.GameStartedWithSeed = true;
            }

            _game.GetAnim().WaitABitBeforeStarting();
        }

        public void UndoCB()
        {
            if (_game.GetGen().GenCurrent.GameOver)
            {   // Don't undo if the game is over.
                return;
            }
            if (_game.GetGen().AreCardsSelected())
            {   // Don't undo if we have cards selected.
                return;
            }

            bool hasLimit = false;
            // If undo is allowed, hasLimit is not read and Undo runs at once.
            if (!_game.GetGen().CanUndo(out hasLimit))
            {   //Only enable this for level 1 undo.
                // With undo level 1, the popup option on, no window open and the game playing, a
                // blocked undo shows the popup and does not call Undo. In every other case Undo is
                // still called.
                if (hasLimit && _game.GetUserOptions().Misc.UndoLevel == 1 &&
                    _game.GetUserOptions().Misc.ShowUndoPopup && 
                    !_mwin.IsOn() && _game.GetGameState() == SolGame.GameState.Playing)
                {   //Can't undo - show the popup box.
                    _game.GetScreens().GetPopupCC().ShowUndoMsg = true;
                    _mwin.StartScreensAtScreen(SolScreens.PopupScreenId);
                    return;
                }
            }
            _game.GetGen().Undo();
        }

        public void RedoCB()
        {
            if (_game.GetGen().GenCurrent.GameOver)
            {   // Don't redo if the game is over.
                return;
            }
            if (_game.GetGen().AreCardsSelected())
            {   // Don't redo if we have cards selected.
                return;
            }
            _game.GetGen().Redo();
        }

        public void QuitCB()
        {
            Misc.CloseProgram(_game.GetProgram());
        }

        public enum GameMenuRmmType
        {
            Unset, 
            FromInGameMenu, 
            FromGameOver,
            UpdatingLayout,
            ShowTutorial,
            TutorialsEnding, 
            AnimPlayerExit, 
            FromEscapePress, 
            GoingToFriendsScreen, 
            LoggedOutFromLobby, 
            ChallengeGameStopped,
            ChallengesDone,
            CardsProblem,
        };

        /// <summary>
        /// Returns false only when a tutorial or lobby logout is asked for outside a normal game;
        /// in every other case it returns to the main screen and returns true.
        /// </summary>
        public bool ReturnToMainMenu(GameMenuRmmType rmmType)
        {
            if (rmmType == GameMenuRmmType.LoggedOutFromLobby || rmmType == GameMenuRmmType.ShowTutorial)
            {   //Only allow these if the user is in a normal game.
                if (!_game.GetGen().IsNormalGame())
                {   //Not allowed.
                    Log.NoteBad("Not returning to menu as not a normal game.");
                    return false;
                }
            }

            //Should the current game be saved?
            bool isSpot;
            // isSpot is true for the reasons that leave a game unfinished, and only then is the
            // game saved.
            switch (rmmType)
            {
                case GameMenuRmmType.FromInGameMenu:
                case GameMenuRmmType.UpdatingLayout:
                case GameMenuRmmType.ShowTutorial:
                case GameMenuRmmType.FromEscapePress:
                case GameMenuRmmType.GoingToFriendsScreen:
                case GameMenuRmmType.LoggedOutFromLobby:
                    isSpot = true;
                    break;
                case GameMenuRmmType.FromGameOver:
                case GameMenuRmmType.TutorialsEnding:
                case GameMenuRmmType.AnimPlayerExit:
                case GameMenuRmmType.ChallengeGameStopped:
                case GameMenuRmmType.ChallengesDone:
                case GameMenuRmmType.CardsProblem:
                    isSpot = false;
                    break;
                default:
                    Log.Error("Unknown return type " + rmmType.ToString() + ".");
                    isSpot = false;
                    break;
            }
            // Games that are not normal are never saved, whatever the reason.
            if (isSpot && !_game.GetGen().IsNormalGame()) isSpot = false;

            //Make sure the mouse was shown again:
            if (!_game.GetProgram().IsMouseCursorShown())
            {
                _game.GetProgram().ShowMouseCursor();
            }

            //Undo the cursor change if we did that.
            if (Engine.Platform.CanChangeCursorSpeed())
            {
                _game.RestoreCursorSpeedIfNeeded();
            }

            if (_mwin.IsOn())
            {   //Mwin is on - check if we were on the full info screen - in that case, do the done 
                //CB on that screen rather than ending all screens.
                if (_mwin.GetCurrentScreen() == SolScreens.FullInfoScreenId)
                {   //On the full info screen - do the done CB on that screen.
                    // On the full-info screen its own done callback does the whole exit, so the
                    // steps below are skipped.
                    _game.GetScreens().GetFullInfoCC().DoneCB();
                    return true; //Nothing more to do - the current screen does it all.
                }

                // With a screen set, the screen sequence is ended; with no screen, the window is
                // shut down.
                if (_mwin.GetCurrentScreen().IsSet()) _mwin.EndScreens();
                else _mwin.Shutdown();
            }

            //See exactly where we are playing back from:
            AnimPlayer.FromWhere fw = _game.GetAnimPlayer().PlayingBackFromWhere(false);
            // Playback from anywhere but the game was not a live game, so it is not saved.
            if (fw != AnimPlayer.FromWhere.Unset) isSpot = false;

            //Exit the anim player...
            _game.GetAnimPlayer().Exit(false);
            
            if (Engine.Platform.IsMobile())
            {
                //Need to do the in game done CB:
                _game.GetScreens().GetInGameCC().DoDoneCB(true, null, false);
            }

            //Exit the tutorials.
            _game.GetTutorials().TurnOff();

            //Update the time string to the correct value:
            _game.GetGameTime().UpdateTimeStr(true);

            //Save the current game:
            if (isSpot) _game.GetGen().SaveCurrentGame();

            //Remove any old quick move popup:
            _game.GetGen().RemoveAnyUnusedQuickMovePopup();
            
            //Remove the current game from the ongoing games list:
            _game.GetGen().OngoingGamesRemoveCurrentGame();

            //Stop the game over animation:
            _game.GetAnimGameOver().Stop(0);

            // Runs after the ongoing game is removed and the game-over animation is stopped, and
            // before the state becomes MainMenu.
            _game.GetGameTime().ReturningToMenus();
            
            //Reset the game state:
            _game.SetGameState(SolGame.GameState.MainMenu);

            //If we were playing back an animation, need to do extra stuff here:
            if (fw != AnimPlayer.FromWhere.Unset) _game.GetAnimPlayer().EndVideoPlayback();

            //Then restart at the main screen:
            _mwin.StartScreensAtScreen(SolScreens.MainScreenId);
            
            //Return the clear colour to normal - but don't
            //change it on a screen shot.
            _game.SetClearColour(false);

            //See if we were on the videos screen previously - and if so, re-enter it:
            if (fw == AnimPlayer.FromWhere.VideosScreen)
            {
                // After the main screen starts, playback begun from the videos screen goes back to
                // that screen.
                _mwin.GotoScreen(SolScreens.VideosScreenId);
            }

            return true;
        }

        public void ShowInGameMenu()
        {
            // On mobile this only turns on the menu button and opens no window.
            if (Engine.Platform.IsMobile())
            {
                _game.GetMisc().TurnOnMenuButton(true);
                return;
            }

            if (_mwin.IsOn())
            {
                Log.Error("Mwin already on");
                return;
            }

            StartScreen(SolScreens.InGameScreenId);
        }

        public void BoardsCB(short num)
        {
            //End the game over:
            _game.GetScreens().GetGameOverCC().End(false);

            // Board number 99 opens the sets screen and does not choose a board.
            if(num == 99)
            {
                _game.GetGameTime().PauseGame(true);
                SetsCB();
                return;
            }

            if (_game.GetSets() == null) return;

            _game.GetProgram().ShowPopupPresentItAndDismissIt(
                "Please wait...", Popup.Placement.Center);

            // A mobile board is only picked for a num inside SetsListMobile. Out-of-range numbers
            // still show the wait popup but change nothing.
            if (Engine.Platform.IsMobile() &&
                _game.GetSets().SetsListMobile != null && 
                num >= 0 && num < _game.GetSets().SetsListMobile.Count)
            {
                _game.GetSets().SetCurSetVarMobile(num);
                _game.GetScreens().GetModulesScreens().GetSetsCC(false).UpdateBoard();
            }
        }

        public void HelpCB()
        {
            // On desktop, help and scores are ignored while the game-over animation runs.
            if (Engine.Platform.IsDesktop() && _game.GetAnimGameOver().IsOn()) return;

            //End the game over:
            _game.GetScreens().GetGameOverCC().End(false);

            _game.GetGameTime().PauseGame(true);

            // With no window open a new screen sequence is started; otherwise the open window goes
            // to the screen.
            if (!_mwin.IsOn()) StartScreen(SolScreens.HelpScreenId);
            else _mwin.GotoScreen(SolScreens.HelpScreenId);
        }

        public void ScoresCB()
        {
            if (Engine.Platform.IsDesktop() && _game.GetAnimGameOver().IsOn()) return;

            //End the game over:
            _game.GetScreens().GetGameOverCC().End(false);

            _game.GetGameTime().PauseGame(true);

            if (!_mwin.IsOn()) StartScreen(SolScreens.ScoresScreenId);
            else _mwin.GotoScreen(SolScreens.ScoresScreenId);
        }

        public void KeysCB()
        {
            //End the game over:
            _game.GetScreens().GetGameOverCC().End(false);

            _game.GetGameTime().PauseGame(true);

            if (!_mwin.IsOn()) StartScreen(BrasaRix.Modules.ModulesScreens.KeysScreenId);
            else _mwin.GotoScreen(BrasaRix.Modules.ModulesScreens.KeysScreenId);
        }

        public void PauseCB()
        {
            //End the game over:
            _game.GetScreens().GetGameOverCC().End(false);

            _game.GetGameTime().PauseGame(true);

            if (!_mwin.IsOn()) StartScreen(SolScreens.PauseScreenId);
            else if(Engine.Platform.IsMobile())
            {
                _game.GetScreens().GetInGameCC().PauseCB();
            }
        }

        public void EditSetCB()
        {
            //End the game over:
            _game.GetScreens().GetGameOverCC().End(false);

            //Update the game time:
            _game.GetGameTime().PauseGame(true);
        }

        public void ChangeAutoplayCB()
        {
            if (_game.GetAnimGameOver().IsOn()) return;

            if (_mwin.PopupIsOn() || _game.GetGameState() != SolGame.GameState.Playing) return;

            string which;
            // Moves to the next autoplay option, and which gets the text to show for it.
            _game.GetScreens().GetGameCC().SetNextAutoplayOption(out which);

            bool wasOn = false;
            // A window opened here just for the notice is shut again afterwards; a window that was
            // already open stays open.
            if (_mwin.IsOn()) wasOn = true;
            else _mwin.Startup();

            _mwin.PopupNoticeForTime((string)null, which, 1.0);
            which = null;

            if (!wasOn) _mwin.Shutdown();
        }

        public void SwapMouseButtonsCB()
        {
            if (_game.GetAnimGameOver().IsOn()) return;

            // Swapping is refused while any window or popup is open, so the window started below
            // is always shut again.
            if (_mwin.IsOn() || 
                _mwin.PopupIsOn() || 
                _game.GetGameState() != SolGame.GameState.Playing) return;

            _game.GetUserOptions().Misc.SwapMouseButtons = !_game.GetUserOptions().Misc.SwapMouseButtons;

            _mwin.Startup();

            if(_game.GetUserOptions().Misc.SwapMouseButtons)
                _mwin.PopupNoticeForTime((TextContainer)null, Languages.LS("Game_MouseButtonsSwapped"), 1);
            else
                _mwin.PopupNoticeForTime((TextContainer)null, Languages.LS("Game_MouseButtonsNormal"), 1);

            _mwin.Shutdown();
        }

        public void DeckCB()
        {
            //End the game over:
            _game.GetScreens().GetGameOverCC().End(false);

            _game.GetGameTime().PauseGame(true);

            if (!_mwin.IsOn()) StartScreen(CardsScreens.DecksScreenId);
            else _mwin.GotoScreen(CardsScreens.DecksScreenId);
        }

        public void OptionsCB()
        {
            if(Engine.Platform.IsMobile())
            {   //Can't do this during the game over, as there
                //will be no back button:
                if (_game.GetAnimGameOver().IsOn()) return;
            }

            //End the game over:
            _game.GetScreens().GetGameOverCC().End(false);

            _game.GetGameTime().PauseGame(true);

            if (!_mwin.IsOn()) StartScreen(ModulesScreens.OptionsScreenId);
            else _mwin.GotoScreen(ModulesScreens.OptionsScreenId);
        }

        public void SetsCB()
        {
            //End the game over:
            _game.GetScreens().GetGameOverCC().End(false);

            _game.GetGameTime().PauseGame(true);

            if (!_mwin.IsOn()) StartScreen(ModulesScreens.SetsScreenId);
        }

        public void StartupCB()
        {
            //End the game over:
            _game.GetScreens().GetGameOverCC().End(false);

            _game.GetGameTime().PauseGame(true);

            if (!_mwin.IsOn()) StartScreen(ModulesScreens.StartupScreenId);
        }
    }
}

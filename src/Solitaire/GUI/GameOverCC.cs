/*
 * Runs the game-over screen: it shows the final score and time, fades the screen's buttons in when
 * the mouse moves and out again after a delay, and offers a one-time popup to submit a new best
 * score. StartingCB sets the starting state and checks for a best score, and TickCB then advances
 * the button fade and the popup fade every frame. MouseMoved, MousePressed and the button
 * callbacks feed both. ButtonsCB handles real clicks and label refreshes alike. _showedPopup is a
 * stage counter: 0 means no popup yet, 1 to 4 are fade stages, and 10 means finished.
 */
using Engine;
using Engine.GUI;
using Solitaire.Core;
using System;
using static Engine.GUI.Button;
using static Engine.Languages;

namespace Solitaire.GUI
{
    public class GameOverCC : GameOverCollectionController
    {

        #region Constants

        /// <summary>
        /// Delay, in the same time units as _program._currentTime, from the last mouse move until
        /// the buttons start hiding.
        /// </summary>
        private const double TIME_BEFORE_FADING = 5;
        /// <summary>
        /// Used for both the fade in and the fade out of the buttons, so each full fade takes 1/2.0
        /// = 0.5 time units.
        /// </summary>
        private const float FADE_IN_SPEED = 2.0f;
        /// <summary>
        /// Rate at which the popup blend value rises in stages 1 and 2 of TickCB.
        /// </summary>
        private const float FADE_OUT_SPEED = 0.25f;

        #endregion

        #region Private vars

        private SolGame _game;

        private bool _buttonsShown;
        private double _buttonsShownTime;
        private float _buttonsBlend;

        private bool _gotBestScore;
        /// <summary>
        /// Index into BrasaRix.Scores.RangesAdjStrs, used to name the range in the popup text.
        /// </summary>
        private BrasaRix.Scores.Range _bestScoreRange;
        private int _showedPopup;
        private float _popupBlend;

        #endregion

        #region Public vars

        /// <summary>
        /// Holds _currentTime from when a new game was started from this screen, either by the New
        /// button or by End(true), and stays null until then.
        /// </summary>
        public Nullable<double> NewGameStartedTime;

        #endregion

        #region Rendering lists callback

        public override void RenderCB(RenderStage renderStage) { }

        #endregion

        public GameOverCC(SolGame game, Screens screens) : base(screens)
        {
            _game = game;
            _bestScoreRange = BrasaRix.Scores.Range.All;
        }

        #region CC Callbacks

        public override void StartingCB(object extraData)
        {
            if (!_game.GetResolutionSettings().SoundOn)
                _mainWinMusicButton.Disable();

            _mainWinScoreTextButton.Text =
                Engine.Languages.LS("Scores_ScoreTitle")?.Text + ": " +
                _game.GetOptions(false).GetGameOptionsForCurrentGame().GameScore + "   " +
                Engine.Languages.LS("Scores_TimeTitle")?.Text + ": " +
                _game.GetGameTime().GetTimeString(_game.GetOptions(false).GetGameOptionsForCurrentGame().GameTimeDeciSecs, true);

            _mainWinMainButton.SetEscapeButtonForParentWindow();

            // Passing -1 only rewrites the button labels from the current options, without
            // toggling them.
            ButtonsCB(new CallbackInfo() { Button = _mainWinMusicButton }, -1, -1);
            ButtonsCB(new CallbackInfo() { Button = _mainWinTextButton }, -1, -1);

            // Fade out buttons

            _buttonsShown = false;
            // Buttons start fully transparent and hidden. The first mouse move makes them visible.
            _buttonsShownTime = _program._currentTime;
            _buttonsBlend = 0;
            _program.HideMouseCursor();
            // The screen's buttons form a chain that starts at _mainWinBgButton and is walked with
            // GetNextButton.
            for (Button b = _mainWinBgButton; b != null; b = b.GetNextButton())
                b.SetTransparency(_buttonsBlend);

            // A score of zero or less is never checked for a new best.
            if (_game.GetOptions(false).GetGameOptionsForCurrentGame().GameScore > 0)
            {

                BrasaRix.Scores.Score lastAddedScore = _game.GetScores().GetLastAddedScore(true);
                // Checks that the last stored score belongs to this game before comparing it with
                // earlier bests.
                if (lastAddedScore != null && lastAddedScore.Score() == _game.GetOptions(false).GetGameOptionsForCurrentGame().GameScore)
                {

                    // Best score
                    _gotBestScore = false;
                    _bestScoreRange = BrasaRix.Scores.Range.All;
                    // Keeps the lowest-index range where this score beats the previous best, or
                    // where there was no previous best. For example, with a score of 600, a range
                    // 0 best of 800 and a range 1 best of 500, range 1 is chosen.
                    for (int i = 0; i < _game.GetScores().GetScores().NUM_RANGES; i++)
                    {

                        BrasaRix.Scores.Score scoreR = _game.GetScores().GetUsersBestScoreForCurrentGameNotLastScore((BrasaRix.Scores.Range)i);
                        if (scoreR == null || !_game.GetScores().AreScoresTheSame(scoreR, lastAddedScore, true))
                        {
                            if (!_gotBestScore && (scoreR == null || lastAddedScore.Score() > scoreR.Score()))
                            {
                                _gotBestScore = true;
                                _bestScoreRange = (BrasaRix.Scores.Range)i;
                            }
                        }
                        else
                            Log.Error("Last game score returned.");

                    }

                }
                else
                    Log.ErrorInternalError();

            }

        }

        public override void TickCB()
        {

            // Returns early while the screen's controls aren't built yet.
            if (_mainWinMusicButton == null)
                return;

            // The popup waits until the game-over animation has finished fading and no other popup
            // is open. _showedPopup == 0 means it is offered only once per visit.
            if (_gotBestScore && _showedPopup == 0 && _game.GetAnimGameOver().IsOnAfterFade() && !_mwin.PopupIsOn())
            {

                BrasaRix.Scores.Score lastAddedScore = _game.GetScores().GetLastAddedScore(true);
                if (lastAddedScore != null && lastAddedScore.Score() == _game.GetOptions(false).GetGameOptionsForCurrentGame().GameScore)
                {
                    string s = GetStringFromTokenWith3Args(
                        "GameOver_NewHighScoreSubmit",
                        BrasaRix.Scores.RangesAdjStrs[(int)_bestScoreRange],
                        lastAddedScore.Score().ToString(),
                        _game.GetGen().GetCurrentGameName()
                    );

                    // If the text comes back empty, no popup opens. _showedPopup still moves to 1,
                    // so no retry is made.
                    if (s.HasContent())
                    {

                        _program.ShowMouseCursor();

                        // Popup
                        _mwin.PopupDontLetNextPopupDarkenScreen();
                        _mwin.PopupOkCancel(
                            null,
                            s,
                            AfterSubmitPopupCB
                        );
                        // This screen darkens itself through the popup's own blend, so the
                        // desktop's automatic darkening is turned off.
                        _mwin.GetDesktop().TurnOffDarkenScreenBeforeRenderingActiveCollection();

                        _popupBlend = 0;

                    }

                    _showedPopup = 1;

                }
                else
                    Log.ErrorInternalError();

            }

            // Darken popup

            if (_mwin.PopupIsOn())
            {

                // Stage 10 skips the blending. Even so, the return below freezes the button fade
                // while any popup is on.
                if (_showedPopup >= 1 && _showedPopup < 10)
                {

                    float maxBlend = 0.75f;

                    if (_showedPopup == 1 || _showedPopup == 2)
                    {

                        // The blend keeps rising past 0.75, although the transparency set below is
                        // capped at 0.75. At 0.25 per unit, reaching 2 takes 8 time units, and
                        // this acts as a hold before stage 3.
                        _popupBlend += FADE_OUT_SPEED * _program._fpsInverse;
                        if (_popupBlend >= maxBlend)
                            _showedPopup = 2;
                        if (_popupBlend >= 2)
                            _showedPopup = 3;

                    }
                    else if (_showedPopup == 3)
                    {

                        _popupBlend = maxBlend;
                        _showedPopup = 4;

                    }
                    else if (_showedPopup == 4)
                    {

                        // Fades out at 1 per unit, so going from 0.75 to 0 takes 0.75 units. The
                        // popup then closes by itself.
                        _popupBlend -= 1 * _program._fpsInverse;

                        if (_popupBlend <= 0)
                        {

                            _showedPopup = 10;

                            _mwin.PopupTurnOff();

                            // Hide mouse and buttons again if they weren't being shown
                            if (!_buttonsShown)
                            {
                                _program.HideMouseCursor();
                                _mainWinWindow?.DisableActiveFrame();
                            }

                            return;

                        }

                    }

                    if (_popupBlend >= maxBlend)
                        _mwin.PopupSetTransparency(maxBlend);
                    else
                        _mwin.PopupSetTransparency(_popupBlend);

                }

                return;

            }

            // Auto-hide: once TIME_BEFORE_FADING has passed without mouse movement, hiding begins.
            // The frame is disabled at once rather than waiting for the fade.
            if (_buttonsShown && _program._currentTime >= _buttonsShownTime + TIME_BEFORE_FADING)
            {
                _buttonsShown = false;
                _program.HideMouseCursor();
                _mainWinWindow?.DisableActiveFrame();
            }

            // Fade buttons
            bool buttonsTransparencyChanged = false;
            if (_buttonsShown && _buttonsBlend < 1)
            {

                _buttonsBlend += _program._fpsInverse * FADE_IN_SPEED;
                if (_buttonsBlend > 1)
                    _buttonsBlend = 1;
                // The active frame is enabled only once the buttons are at least half visible.
                if (_buttonsBlend >= 0.5f)
                    _mainWinWindow?.EnableActiveFrame();
                buttonsTransparencyChanged = true;

            }
            if (!_buttonsShown && _buttonsBlend > 0)
            {

                _buttonsBlend -= _program._fpsInverse * FADE_IN_SPEED;
                if (_buttonsBlend < 0)
                    _buttonsBlend = 0;
                buttonsTransparencyChanged = true;

            }
            if (buttonsTransparencyChanged)
                for (Button b = _mainWinBgButton; b != null; b = b.GetNextButton())
                    b.SetTransparency(_buttonsBlend);

        }

        public override bool ButtonsCallback(Button b, CallbackInfo ci)
        {
            // Real clicks pass 0, so the music and text buttons toggle instead of only refreshing.
            return ButtonsCB(ci, 0, 0);
        }

        #endregion

        #region Popup callback

        public void AfterSubmitPopupCB(MWin.PopupResult popupResult)
        {
            // Stage 10 ends the popup darkening in TickCB whichever way the popup was closed.
            _showedPopup = 10;
            if (popupResult != MWin.PopupResult.Ok)
                return;
            // Confirming behaves exactly like clicking the submit button.
            ButtonsCB(
                new CallbackInfo() { Button = _mainWinSubmitButton },
                -1, -1
            );
        }

        #endregion

        #region Screen mouse change
        public void MouseMoved()
        {

            // Mouse activity is ignored while a popup is up, so the buttons stay in their current
            // state.
            if (_mwin.PopupIsOn())
                return;

            // Each move restarts the auto-hide timer.
            _buttonsShown = true;
            _buttonsShownTime = _program._currentTime;
            _program.ShowMouseCursor();

        }

        public void MousePressed()
        {

            if (_mwin.PopupIsOn())
                return;

            if (_mainWinBgButton == null)
                return;

            Dimension textAreaCopy = _mainWinBgButton.GetActualAreaCopy();
            // Only presses more than 5 units above the top of _mainWinBgButton's area count.
            // Presses lower down hit the buttons area and are left to the buttons.
            if (_game.GetMousePos().Y < (textAreaCopy.Y - 5))
            {

                // Click on the actual window
                if (_game.GetUserOptions(false).Misc.GameOverWhatToDo == 0)
                    ButtonsCB(new CallbackInfo() { Button = _mainWinMainButton }, -1, -1);
                else if (_game.GetUserOptions(false).Misc.GameOverWhatToDo == 1)
                    ButtonsCB(new CallbackInfo() { Button = _mainWinNewButton }, -1, -1);
                else if (_game.GetUserOptions(false).Misc.GameOverWhatToDo == 2)
                    ButtonsCB(new CallbackInfo() { Button = _mainWinScoresButton }, -1, -1);

            }

        }
        #endregion

        #region Button clicked & release handlers

        public bool ButtonsCB(CallbackInfo ci, int userData1, int userData_2)
        {

            // Runs on every call, including the label refreshes from StartingCB.
            _program.ShowMouseCursor();

            if (ci.Button == _mainWinMusicButton)
            {

                // Negative user data means refresh the label only.
                if (userData1 >= 0)
                {
                    _game.GetUserOptions(false).Sounds.GameMusicOn = !_game.GetUserOptions(false).Sounds.GameMusicOn;
                    if (!_game.GetUserOptions(false).Sounds.GameMusicOn)
                        _game.GetSound().StopGameOverMusic(false);
                    else
                        _game.GetSound().PlayGameOverMusic();
                }

                _mainWinMusicButton.Text =
                    Engine.Languages.LS("GameOver_Music")?.Text + ": " +
                    GetString("Common_OffOnList", _game.GetUserOptions(false).Sounds.GameMusicOn ? 1 : 0)?.Text;

            }
            else if (ci.Button == _mainWinTextButton)
            {

                if (userData1 >= 0)
                {
                    // Cycles through 0, 1, 2, then back to 0.
                    _game.GetUserOptions(false).Misc.GameOverShowText++;
                    if (_game.GetUserOptions(false).Misc.GameOverShowText >= 3)
                        _game.GetUserOptions(false).Misc.GameOverShowText = 0;
                }

                _mainWinTextButton.Text =
                    Engine.Languages.LS("GameOver_Text")?.Text + ": " +
                    GetString("GameOver_TextList", (int)_game.GetUserOptions(false).Misc.GameOverShowText)?.Text;

            }
            else if (ci.Button == _mainWinSubmitButton)
            {

                // StartingCB doesn't reset _showedPopup, so each way out resets it to allow a
                // popup on the next game over.
                _showedPopup = 0;

                _game.GetGameMenu().ReturnToMainMenu(SolGameMenu.GameMenuRmmType.FromGameOver);
                // Tab 3 is opened for both submit and scores.
                _game.GetScreens(false).GetMainCC().SelectTab(3);
                _game.SaveAllForExiting(false, false);

                // Add score online after there's no popups
                _game.GetScreens(false).GetScoresCC().AddMostRecentScoreOnline();

            }
            else if (ci.Button == _mainWinNewButton)
            {

                NewGameStartedTime = _program._currentTime;
                _showedPopup = 0;

                _game.GetGameMenu().NewCB();

            }
            else if (ci.Button == _mainWinScoresButton)
            {

                _showedPopup = 0;

                _game.GetGameMenu().ReturnToMainMenu(SolGameMenu.GameMenuRmmType.FromGameOver);
                _game.GetScreens(false).GetMainCC().SelectTab(3);

            }
            else if (ci.Button == _mainWinMainButton)
            {

                _showedPopup = 0;

                _game.GetGameMenu().ReturnToMainMenu(SolGameMenu.GameMenuRmmType.FromGameOver);

            }
            else
                return false;

            return true;

        }

        #endregion

        #region End

        public void End(bool startingNewGame)
        {
            // Lets a caller record a new-game start even when it wasn't triggered from this
            // screen's buttons.
            if (startingNewGame)
                NewGameStartedTime = _program._currentTime;
            _showedPopup = 0;
            // The cursor is shown again only when a window exists.
            if (_program._window != null)
                _program.ShowMouseCursor();
        }

        #endregion

    }
}

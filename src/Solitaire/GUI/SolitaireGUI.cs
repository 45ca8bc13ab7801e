/*
 * Controllers for three screens: pause, animation playback and popup messages. Each overrides the
 * base-class callbacks StartingCB, TickCB, ButtonsCallback and RenderCB, and sends button presses
 * to handler methods that act on the SolGame given to its constructor. The pause controller stops
 * game time and closes through the help controller. The player controller drives the animation
 * player and fades its on-screen controls after a period without mouse movement. The popup
 * controller picks its layout from public flags that must be set before it starts, and clears
 * those flags when it closes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine;
using Engine.GUI;
using Solitaire.Core;

namespace Solitaire.GUI
{
    public class PauseCC : PauseCollectionController
    {
        private SolGame _game;

        public override void RenderCB(RenderStage renderStage)
        {
        }

        public PauseCC(SolGame game, Screens screens)
            : base(screens)
        {
            _game = game;
        }

        public override void StartingCB(object extraData)
        {
          // Game time is paused while this screen is up; closing goes through the help
          // controller's DoneCB.
          _game.GetGameTime().PauseGame(true);
	  // On Android the text box, when present, becomes the escape target; otherwise the Done
	  // button does, if it exists.
	  if (Platform.IsAndroid() && _mainWinBoxText != null) {
            _mainWinBoxText.SetEscapeButtonForParentWindow();
          }
          else if (_mainWinDoneButton != null) {
            _mainWinDoneButton.SetEscapeButtonForParentWindow();
          }
          // P closes the pause screen only while that screen is current; in any other case it
          // returns false, so the key is reported as not handled here.
          _collection.SetKeyDownCB((Key key) => { if (key == Key.P && _mwin.IsAtScreen(SolScreens.PauseScreenId)) { DoneCB(); return true; } return false; }, true);
        }

        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            // Both the Done button and a press on the text box close the screen; any other button
            // returns false to report it was not handled.
            if (b == _mainWinDoneButton)
            {
                DoneCB();
            }
            else if (b == _mainWinBoxText)
            {
                DoneCB();
            }
            else
            {
                return false;
            }
            return true;
        }

        public override void TickCB()
        {
        }

        public void DoneCB()
        {
            // On mobile, after closing, the menu and stats bar are hidden with argument 2.
            _game.GetScreens(false).GetHelpCC().DoneCB();
            if (Platform.IsMobile())
	    {
              _game.GetViewport().HideMenuAndStatsbar(2);
            }
        }
  }

  public class PlayerCC : PlayerCollectionController
  {
      /// <summary>
      /// _blend holds the current control alpha, from 0 up to PC_MAX_ALPHA. A null _hideTime means
      /// the mouse has moved and the controls should fade back in.
      /// </summary>
      public const float PC_MAX_ALPHA = 0.75f;
      private const double PC_HIDE_CONTROLS_TIME = 6;
      /// <summary>
      /// Both speeds are alpha per second, scaled each tick by _fpsInverse. Fading out from 0.75 at
      /// 0.333 takes about 2.25 s; fading in from 0 at 2.0 takes 0.375 s.
      /// </summary>
      private const float PC_FADE_OUT_SPEED = 0.333f;
      private const float PC_FADE_IN_SPEED = 2.0f;
      private SolGame _game;
      private float _blend;
      private DateTime? _hideTime;

      public PlayerCC(SolGame game, Screens screens)
          : base(screens)
      {
          _game = game;
          _blend = PC_MAX_ALPHA;
      }

      public override void StartingCB(object extraData)
      {
          _mainWinLoopCheckbox.CheckboxSet(_game.GetAnimPlayer().DoesPlaybackLoop(), false);
          _mainWinSpeedText.SetBackTexButToNone();
          // A null CallbackInfo only refreshes button labels and enabled states; it does not
          // change the player.
          PlayCB(null, 0, 0);
          SpeedCB(null, 0, 0);
          if (_mainWinControls2BgText != null) {
            // Every button in the chain starting at _mainWinControls2BgText is hidden.
            for (Button b = _mainWinControls2BgText; b != null; b = b.GetNextButton()) {
              b.Hide();
            }
          }
          // Each start rearms the idle timer and shows the controls at full alpha.
          _hideTime = DateTime.Now.AddSeconds(PC_HIDE_CONTROLS_TIME);
          _blend = PC_MAX_ALPHA;
          UpdateTransparency();
          // In mobile portrait with a narrow-screen ratio other than 1, the Done button is fitted
          // inside the title area. With ratio 0.5 it sits 3 units below the title top and is 5
          // units shorter than the title.
          if (Platform.IsMobile() && _program.IsOrientationPortraitOrPortraitUpsideDown() && _program._window._yNarrowscreenRatioForGUI != 1.0f) {
            Dimension titleTextArea = _mainWinTitleText.GetActualAreaCopy();
            _mainWinDoneButton.SetOrigYPos(titleTextArea.Y + 6 * _program._window._yNarrowscreenRatioForGUI);
            _mainWinDoneButton.SetOrigHeight(titleTextArea.H - 10 * _program._window._yNarrowscreenRatioForGUI);
          }
          // The view area comes from the title text and the view-area button; that button is then
          // hidden.
          _game.GetAnimPlayer().SetViewArea(_mainWinTitleText, _mainWinViewAreaButton, 0, 0);
          _mainWinViewAreaButton.Hide();
          _mainWinDoneButton.SetEscapeButtonForParentWindow();
      }

      public override void TickCB()
      {
          // Fading out needs visible controls, an expired timer and no popup. On desktop it also
          // pauses while the mouse is over the controls background.
          if (_blend > 0 && _hideTime != null && DateTime.Now >= (DateTime)_hideTime && !_mwin.PopupIsOn())
          {
              if (_mainWinControlsBgText != null)
              {
                  if (Platform.IsMobile() || !_mwin.IsMouseScreenCursorInArea(_mainWinControlsBgText._actualArea))
                  {
                      _blend -= PC_FADE_OUT_SPEED * _game.GetProgram()._fpsInverse;
                      if (_blend < 0) {
                        _blend = 0;
                      }
                      UpdateTransparency();
                      if (Platform.IsDesktop()) {
                        if (_game.GetProgram().IsMouseCursorShown()) {
                          _game.GetProgram().HideMouseCursor();
                        }
                      }
                  }
              }
          }
          else if (_hideTime == null || _mwin.PopupIsOn())
          {
            // This branch runs after a mouse move or while a popup is open. It fades the controls
            // in; once they reach full alpha it rearms the timer, so fading starts about 6 s after
            // the last movement.
            if (_blend < PC_MAX_ALPHA)
            {
              _blend += PC_FADE_IN_SPEED * _game.GetProgram()._fpsInverse;
              if (_blend > PC_MAX_ALPHA) {
                _blend = PC_MAX_ALPHA;
              }
              UpdateTransparency();
            }
            else
            {
              _hideTime = DateTime.Now.AddSeconds(PC_HIDE_CONTROLS_TIME);
            }
            // The desktop cursor, hidden during fade-out, is shown again here.
            if (Platform.IsDesktop() && !_game.GetProgram().IsMouseCursorShown()) {
              _game.GetProgram().ShowMouseCursor();
            }
          }
      }

      public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
      {
          if (b == _mainWinPlayButton)
          {
              PlayCB(ci, 0, 0);
          }
          else if (b == _mainWinRestartButton)
          {
              RestartCB();
          }
          else if (b == _mainWinSlowerButton)
          {
              SpeedCB(ci, -1, 0);
          }
          else if (b == _mainWinFasterButton)
          {
              SpeedCB(ci, 1, 0);
          }
          else if (b == _mainWinLoopCheckbox)
          {
              LoopCB();
          }
          else if (b == _mainWinDoneButton)
          {
              DoneCB();
          }
          else
          {
              return false;
          }
          return true;
      }

      /// <summary>
      /// Only shown buttons get the new alpha, so buttons hidden in StartingCB stay hidden.
      /// </summary>
      public void UpdateTransparency()
      {
          if (_mainWinControlsBgText == null) {
            return;
          }
          for (Button b = _mainWinControlsBgText; b != null; b = b.GetNextButton()) {
            if (b.IsShown()) {
              b.SetTransparency(_blend);
            }
          }
      }

      public override void RenderCB(RenderStage renderStage)
      {
      }

      /// <summary>
      /// Clearing the timer sends TickCB into its fade-in branch on the next tick.
      /// </summary>
      public void MouseMoved()
      {
          _hideTime = null;
      }

      /// <summary>
      /// A non-null ci means a real click, so playback is toggled. The label then names the action
      /// the next press will take: "Play" while paused.
      /// </summary>
      public void PlayCB(Button.CallbackInfo ci, int unusedParameter1, int unusedParameter2)
      {
          if (ci != null) {
            _game.GetAnimPlayer().PlaybackPlayOrPause();
          }
          if (_mainWinPlayButton != null) {
            if (_game.GetAnimPlayer().IsPlaybackPaused()) {
              _mainWinPlayButton.SetTextLanguageToken("Misc_MediaPlay");
            }
            else {
              _mainWinPlayButton.SetTextLanguageToken("Misc_MediaPause");
            }
          }
      }

      public void RestartCB()
      {
          _game.GetAnimPlayer().RestartPlayback();
          // After a restart, the labels and speed buttons are refreshed to match the player's new
          // state.
          PlayCB(null, 0, 0);
          SpeedCB(null, 0, 0);
      }

      /// <summary>
      /// dir is -1 or 1. Slower is enabled only above speed 1 and Faster only below the maximum, so
      /// at speed 1 Slower is greyed out.
      /// </summary>
      public void SpeedCB(Button.CallbackInfo ci, int dir, int unusedParameter1)
      {
          if (ci != null) {
            _game.GetAnimPlayer().ChangePlaybackSpeed((sbyte)dir);
          }
          if (_mainWinSlowerButton != null) _mainWinSlowerButton.Enable(_game.GetAnimPlayer().GetPlaybackSpeed() > 1);
          if (_mainWinFasterButton != null) _mainWinFasterButton.Enable(_game.GetAnimPlayer().GetPlaybackSpeed() < _game.GetAnimPlayer().GetMaxPlaybackSpeedSetting());
      }

      public void LoopCB()
      {
          if (_mainWinLoopCheckbox == null) {
            return;
          }
          // The player's loop flag is set from the checkbox's current state.
          _game.GetAnimPlayer().LoopPlayback(_mainWinLoopCheckbox.CheckboxGet());
      }

      public void HideButtons()
      {
          // The controls are hidden at once without touching the timer. With _blend at 0, TickCB
          // leaves them hidden until the mouse moves or a popup opens.
          _blend = 0;
          UpdateTransparency();
      }

      public void DoneCB()
      {
          _game.GetGameMenu().ReturnToMainMenu(SolGameMenu.GameMenuRmmType.AnimPlayerExit);
      }
      public void Exit()
      {
      }
  }

  public class PopupCC : PopupCollectionController
  {
      private SolGame _game;
      public bool ShowUndoMsg;
      public bool ShowRestartMsg;

      public override void TickCB()
      {
      }

      public override void RenderCB(RenderStage renderStage)
      {
      }

      public PopupCC(SolGame game, Screens screens) : base(screens)
      {
          _game = game;
      }

      public override void StartingCB(object extraData = null)
      {
          // The three restart buttons start hidden in every layout; only the restart layout shows
          // them.
          _mainWinRestartCurrentButton?.Hide();
          _mainWinRestartPreviousButton?.Hide();
          _mainWinCancelButton?.Hide();
          // ShowUndoMsg takes priority over ShowRestartMsg. If neither is set, starting just
          // closes the popup again.
          if (ShowUndoMsg)
          {
              _mainWinTitleText.SetTextLanguageToken("Popup_UndoCheatLevel");
              _mainWinTextButton.SetText(Languages.LS("Popup_UndoCheatLevelMessage"));
              _mainWinTextButton.SetTextToMultiline(true);
              // The checkbox starts from the ShowUndoPopup option, and its callback writes each
              // toggle back to that option.
              _mainWinShowAgainCheckbox.CheckboxSetSelAndUpdateCallback(_game.GetUserOptions().Misc.ShowUndoPopup,
                  (Button x) => { _game.GetUserOptions().Misc.ShowUndoPopup = x.CheckboxGet(); });
          }
          else if (ShowRestartMsg)
          {
            // The restart layout needs all three buttons. Without them an internal error is logged
            // and the popup is left unconfigured.
            if ((_mainWinRestartCurrentButton is null) || (_mainWinRestartPreviousButton is null) || (_mainWinCancelButton is null)) {
              Log.ErrorInternalError();
              return;
            }
            // The restart and cancel buttons take the OK button's row, and OK is hidden.
            _mainWinRestartCurrentButton.SetOrigYPos(_mainWinOkButton.GetOrigAreaYPos());
            _mainWinRestartPreviousButton.SetOrigYPos(_mainWinOkButton.GetOrigAreaYPos());
            _mainWinCancelButton.SetOrigYPos(_mainWinOkButton.GetOrigAreaYPos());
            _mainWinRestartCurrentButton.Show();
            _mainWinRestartPreviousButton.Show();
            _mainWinCancelButton.Show();
            _mainWinOkButton.Hide();
            _mainWinShowAgainCheckbox.Hide();
            Dimension textButtonArea = _mainWinTextButton.GetOrigAreaCopy();
            // The text is centred vertically between the title bottom and the OK row. With title
            // Y2 100, text spanning 120–180 and OK at 240, totalSpace is 80, so the text moves to
            // 140–200, leaving 40 above and below.
            float totalSpace = textButtonArea.Y1 - _mainWinTitleText.GetOrigAreaY2() + (_mainWinOkButton.GetOrigAreaYPos() - textButtonArea.Y2);
            textButtonArea.Y = _mainWinTitleText.GetOrigAreaY2() + totalSpace / 2f;
            _mainWinTextButton.SetOrigArea(textButtonArea);
            _mainWinTitleText.SetText(Languages.LS("RestartGame_Title"));
            // The two messages are separated by a blank line, and the game-number note is appended
            // after a space.
            _mainWinTextButton.SetText(Languages.LS("RestartGame_Msg1")?.ToString() + "\n\n" + Languages.LS("RestartGame_Msg2")?.ToString() + " " + Languages.LS("Game_GameNumberNote")?.ToString());
            _mainWinTextButton.SetTextToMultiline(true);
            // Cancel gets focus, so the default action leaves the game as it is.
            _mainWinCancelButton.SetFocusButtonForParentWindow();
          }
          else {
            if (Platform.IsMobile()) {
              _mwin.GotoScreen(SolScreens.InGameScreenId);
            }
            else {
              _mwin.EndScreens();
            }
            _game.GetMisc().TurnOnMenuButton(true);
          }
      }

      public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
      {
          if (b == _mainWinOkButton)
          {
              OkCB();
              return true;
          }
          else if (b == _mainWinRestartCurrentButton)
          {
              RestartCB(true);
              return true;
          }
          else if (b == _mainWinRestartPreviousButton)
          {
              RestartCB(false);
              return true;
          }
          else if (b == _mainWinCancelButton)
          {
              // Cancel closes the popup exactly as OK does.
              OkCB();
              return true;
          }
          return false;
      }

      public void OkCB()
      {
          // Both flags are cleared so the next start does not reuse this layout. Mobile returns to
          // the in-game screen and desktop ends the screens; the menu button is turned back on in
          // both cases.
          ShowRestartMsg = false;
          ShowUndoMsg = false;
          if (Platform.IsMobile()) {
            _mwin.GotoScreen(SolScreens.InGameScreenId);
          }
          else {
            _mwin.EndScreens();
          }
          _game.GetMisc().TurnOnMenuButton(true);
      }

      private void RestartCB(bool currentNotPrevious)
      {
          // The popup closes first, then the in-game controller is told which game to restart:
          // true for the current game, false for the previous one.
          OkCB();
          _game.GetScreens(false).GetInGameCC().AfterRestartPopup(currentNotPrevious);
      }
  }
}

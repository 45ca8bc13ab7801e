/*
 * Shows the rules of a game in a script window and can start its tutorial. SetGameNum picks a game
 * from the full list; without it (-1) the current game is shown. StartingCB builds the text with
 * SetTexts, sets the title and enables the tutorial control. ButtonsCallback routes done and
 * tutorial clicks. DoneCB closes the screen and, unless it only steps back a screen, resumes play;
 * GeneralCC also calls DoneCB when it closes fully.
 */
using Engine;
using Engine.GUI;
using System;
using BrasaRix;
using Solitaire.Core;

namespace Solitaire.GUI
{
   // Uses MainCC.
   public class HelpCC : HelpCollectionController
   {
      private SolGame _game;
      private Core.GenClass _gen;

      /// <summary>
      /// -1 means the current game, and 0 or more is an index into the full game list. SetGameNum
      /// sets it and DoneCB resets it to -1. Tutorials are offered only for -1.
      /// </summary>
      private int _gameNum = -1;
      /// <summary>
      /// Default content, replaced by SetTexts on every StartingCB.
      /// </summary>
      private string _text = "\n<1<GAME OBJECTIVE\nThe object of the game is to do some things.\n\n<2<RULES1\nThis is a rule.";



      public HelpCC(SolGame game, MWin mwin, Screens screens) : base(mwin, screens)
      {
         _game = game;
         Log.Assert(_game != null, "No game.");
         _gen = _game.GetGen();
         Log.Assert(_gen != null, "No gen.");
      }

      public void SetGameNum(int gameNum)
      {
         _gameNum = gameNum;
      }

      public override void StartingCB(object extraData = null)
      {
         // Styles 1 and 2 are set before the content, and SetTexts marks each heading with <1<.
         _mainWinScriptScript.SetTextColours(Colour.White1, 1);
         _mainWinScriptScript.SetStyle(1, Colour.YellowA1, 1, 0);
         _mainWinScriptScript.SetStyle(2, Colour.CobaltB1, 1, 0);
         SetTexts();
         _mainWinScriptScript.SetContent(_text);
         if (_mainWinTutorialButton != null)
         {
            bool hasTutorial = _game.GetTutorials().DoesCurrentGameHaveATutorial(true);
            // The tutorial control is enabled only for the current game when that game has a
            // tutorial. When the window has an extra button, that button takes the state instead
            // of the tutorial button itself.
            if (_mainWinTutorialButton.GetWindow().GetExtraButton() != null) _mainWinTutorialButton.GetWindow().GetExtraButton().Enable((_gameNum < 0) && hasTutorial);
            else _mainWinTutorialButton.Enable((_gameNum < 0) && hasTutorial);
         }
         _mainWinDoneButton.GetWindow().SetEscapeButton(_mainWinDoneButton);
         string gname;
         if (_gameNum < 0) gname = _gen.GetCurrentGameName();
         else gname = _gen.GetFullListGameName(_gameNum);
         string s;
         // On a phone in portrait the title is just the game name; elsewhere the name goes into
         // the Help_RulesForGame text.
         if (Platform.IsPhone() && _program.IsOrientationPortraitOrPortraitUpsideDown()) s = gname;
         else s = Languages.GetStringFromTokenWithArg("Help_RulesForGame", gname);
         _mainWinTitleText.SetText(s);
         if (_mainWinTitleText.GetWindow() != null) _mainWinTitleText.GetWindow().SetTitleText(s);
         _mainWinTitleText.GetWindow()?.CenterAllShownButtons(true, true);
         _game.GetScreens().GetMainCC().SetupButtonsForConsoleLayout();
      }

      internal void UpdateForConsoleLayout(Button bgButton, float yMargin)
      {
         // The script background and the script start yMargin below the top of bgButton, and the
         // script is inset a further 4 units.
         Dimension dim = bgButton.GetOrigAreaCopy();
         _mainWinScriptBgText.StretchButtonY1(dim.Y + yMargin);
         _mainWinScriptScript.StretchButtonY1(dim.Y+ yMargin + 4f);

         int num = -1;
         Button ogButton = null;
         // Walks the button chain from Glos1 through Glos16 and stops at the first hidden one, so
         // ogButton ends as the last shown glossary button. When none is shown, the tutorial
         // button is used instead.
         for (Button x = _mainWinGlos1Button; x != _mainWinGlos16Button.GetNextButton(); x = x.GetNextButton())
         {
            if (!x.IsShown()) break;
            ogButton = x;
            ++num;
         }
         if (ogButton == null && _mainWinTutorialButton != null) ogButton = _mainWinTutorialButton;
         if (ogButton != null)
         {
            // Shifts every glossary button and the tutorial button by botPart so the chosen
            // button's bottom lands at dim.Y2 - yMargin. Example: Y2 700, margin 10 and a button
            // bottom of 600 give a botPart of 90.
            float botPart = dim.Y2 - yMargin - ogButton.GetOrigAreaY2();
            for (Button x = _mainWinGlos1Button; x != _mainWinGlos16Button.GetNextButton(); x = x.GetNextButton()) x.SetOrigYPos(x.GetOrigAreaYPos() + botPart);
            _mainWinTutorialButton?.SetOrigYPos(_mainWinTutorialButton.GetOrigAreaYPos() + botPart);
         }

         Button firstButton = _mainWinGlos1Button;
         // The script then ends yMargin above the first shown of Glos1 or the tutorial button.
         // When neither is shown, it ends yMargin above the bottom of bgButton.
         if (firstButton?.IsShown() != true) firstButton = _mainWinTutorialButton;
         if (firstButton?.IsShown() == true)
         {
            _mainWinScriptBgText.StretchButtonY2(firstButton.GetOrigAreaYPos() - yMargin);
            _mainWinScriptScript.StretchButtonY2(firstButton.GetOrigAreaYPos() - yMargin - 4f);
         }
         else
         {
            _mainWinScriptBgText.StretchButtonY2(dim.Y2 - yMargin);
            _mainWinScriptScript.StretchButtonY2(dim.Y2 - yMargin - 4f);
         }
      }

      public override void TickCB()
      {
      }

      public override void RenderCB(RenderStage renderStage)
      {
      }

      public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
      {
         // Done and the window's hide button both close. The tutorial button and the window's
         // extra button, which StartingCB may enable in its place, both start the tutorial.
         if (b == _mainWinDoneButton) DoneCB();
         else if (b != null && b.IsHideButtonOfParentWindow()) DoneCB();
         else if (b == _mainWinTutorialButton) TutorialsCB();
         else if (b != null && b.IsExtraButtonOfParentWindow()) TutorialsCB();
         else return false;
         return (true);
      }

      public void SetTexts()
      {
         // Rebuilds the text from scratch on each call, with the objective heading first.
         this._text = "";
         _text += "<1<";
         _text += Languages.LS("Help_Objective");
         _text += "\n";
         if (_gameNum < 0) _text += _gen.GetGameString(Core.GenClass.GStr.Object, _gen.CurrentGame, 0);
         else _text += _gen.GetFullListGameString(Core.GenClass.GStr.Object, _gameNum, -1, false);
         // Rule titles are read for slots 0 to 7, and empty or null slots are skipped. The
         // objective and rules come from the list entry when _gameNum is set, otherwise from
         // the current game (-1).
         for (int i = 0; i < 8; ++i)
         {
            string strT = (_gameNum < 0) ? _gen.GetGameString(Core.GenClass.GStr.RuleTitle, -1, i) : _gen.GetFullListGameString(Core.GenClass.GStr.RuleTitle, _gameNum, i, false);
            if (strT != null && strT.Length > 0)
            {
               _text += "\n\n";
               _text += "<1<";
               _text += strT;
               _text += "\n";
               _text += (_gameNum < 0) ? _gen.GetGameString(Core.GenClass.GStr.RuleText, -1, i) : _gen.GetFullListGameString(Core.GenClass.GStr.RuleText, _gameNum, i, false);
            }
         }
      }

      public void TutorialsCB()
      {
         // Tutorials are not offered from a list entry. Outside the main menu only a normal game
         // may be left for one; any other state logs an error and does nothing.
         if (_gameNum >= 0) return;
         if (_game.GetGameState() != SolGame.GameState.MainMenu && !_game.GetGen().IsNormalGame())
         {
            Log.Error("Not going to tutorials as not normal game (state: " + _game.GetGameState() + ").");
            return;
         }
         // When the game has no played tutorial but does have a video one, help closes and the
         // game returns to the main menu, stopping if that is refused. The video is then shown.
         if (!_game.GetTutPlay().DoesCurrentGameHaveTutorial() && _game.GetTutorials().VideoDoesCurrentGameHaveTutorial() != 0)
         {
            DoneCB();
            if (_game.GetGameState() != SolGame.GameState.MainMenu && !_game.GetGameMenu().ReturnToMainMenu(SolGameMenu.GameMenuRmmType.ShowTutorial)) return;
            _game.GetTutorials().VideoShowVideo();
            return;
         }
         // From the main menu a game must be running first. The saved game is continued if
         // IsSavedGameOk accepts it, otherwise a new one starts; either way the game is then
         // flagged as a tutorial game and the tutorial is requested.
         if (_game.GetGameState() == SolGame.GameState.MainMenu)
         {
            if (_gen.IsSavedGameOk(true, true))
            {
               _game.GetScreens().GetMainCC().ContinueGameCB();
            }
            else _game.GetScreens().GetMainCC().NewGameCB(true);
            _gen.GenCurrent.Vars.TutorialGame = true;
            _game.GetTutorials().Requested(Core.Tutorials.TutorialType.FromHelpWindow);
         }
         else
         {
            DoneCB();
            _gen.GenCurrent.Vars.TutorialGame = true;
            _game.GetTutorials().Requested(Core.Tutorials.TutorialType.FromHelpWindow);
         }
      }

      public void DoneCB()
      {
         Log.Assert(_game != null, "No game");
         if (_gameNum >= 0) _gameNum = -1;

         // The screen to return to is checked in order. On mobile at the main menu, help goes back
         // a screen; at the main menu with screens on, any listed screen goes back; on phones, the
         // startup, sets and decks screens go back. Each of these returns without resuming play.
         if (Platform.IsMobile() && _game.GetMWin().GetCurrentScreen() == SolScreens.HelpScreenId && _game.GetGameState() == SolGame.GameState.MainMenu)
         {
            _game.GetMWin().GoBackToPreviousScreen();
            return;
         }

         if (_game.GetGameState() == SolGame.GameState.MainMenu && _game.GetScreens().AreOn())
         {
            FourCharId currentScreen = _game.GetScreens().GetCurrentScreen();
            if (currentScreen == SolScreens.AboutScreenId ||
                currentScreen == BrasaRix.Modules.ModulesScreens.OptionsScreenId ||
                currentScreen == SolScreens.PauseScreenId ||
                currentScreen == SolScreens.HelpScreenId ||
                currentScreen == BrasaRix.Modules.ModulesScreens.StartupScreenId ||
                currentScreen == BrasaRix.Modules.ModulesScreens.KeysScreenId ||
                currentScreen == SolScreens.FullInfoScreenId ||
                currentScreen == SolScreens.VideosScreenId ||
                currentScreen == BrasaRix.Cards.GUI.CardsScreens.DecksScreenId ||
                currentScreen == BrasaRix.Modules.ModulesScreens.SetsScreenId)
            {
               _game.GetMWin().GoBackToPreviousScreen();
               return;
            }
         }
         if (Platform.IsPhone())
         {
            FourCharId currentScreen = _game.GetScreens().GetCurrentScreen();
            if (currentScreen == BrasaRix.Modules.ModulesScreens.StartupScreenId || currentScreen == BrasaRix.Modules.ModulesScreens.SetsScreenId || currentScreen == BrasaRix.Cards.GUI.CardsScreens.DecksScreenId)
            {
               _game.GetMWin().GoBackToPreviousScreen();
               return;
            }
         }

         // Otherwise the screens close toward play. On mobile they end if already on the in-game
         // screen, or switch to it; elsewhere Screens.End(1) is called. Then the clock, the menu
         // and stats bar, and the Playing state are restored.
         if (Platform.IsMobile())
         {
            if (_game.GetMWin().IsOn())
            {
               if (_game.GetMWin().GetCurrentScreen() == SolScreens.InGameScreenId) _game.GetMWin().EndScreens();
               else _game.GetMWin().GotoScreen(SolScreens.InGameScreenId);
            }
         }
         else _game.GetScreens().End(1);
         if (Platform.IsMobile())
         {
            _game.GetScreens().GetDisplayCC()?.UpdateBrightnessMobileCB();
         }

         // Reset it so the displaycursor is turned off immediately.
         _game.ResetMouseMoveTime();

         _game.GetGameTime().ResumeGame();
         _game.GetViewport().ShowMenuAndStatsbar(0);
         _game.SetGameState(SolGame.GameState.Playing);
      }
   }
}

/*
 * Drives the general options screen. StartingCB loads each option from the game's user and module
 * options into its choice or list button. Most of those buttons get an update delegate that writes
 * the new selection straight back into the same option. ButtonsCallback sends clicks that need
 * more than a stored value to the handlers below: interface mode, game-name language, game speed,
 * rotation, the device button, the hide button and the hybrid-mode controls. Game speed can end
 * the game in progress after an OK/Cancel popup. Closing goes through DoneCB, which applies a
 * changed language and, on a full close, hands over to HelpCC.DoneCB.
 */
using Engine;
using Engine.GUI;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BrasaRix;
using Solitaire.Core;

namespace Solitaire.GUI
{
   public class GeneralCC : GeneralCollectionController
   {
      /// <summary>
      /// Set once in the constructor and asserted non-null. Every handler reads options and game
      /// state through it.
      /// </summary>
      private SolGame _game;
      /// <summary>
      /// Makes the game-speed info popup appear once per controller instance. GameSpeedInfoCB sets
      /// it, and AfterGameSpeedPopupCB shows the popup only while it is still false.
      /// </summary>
      private bool _showedGameSpeedInfo = false;


      // _   _ ____  ____    ____      _ _ _             _             
      //| | | / ___||  _ \  / ___|__ _| | | |__   __ _  ___| | _____   _ 
      //| | | \___ \| | | || |   / _` | | | '_ \ / _` |/ __| |/ / __|_| |_
      //| |_| |___) | |_| || |__| (_| | | | |_) | (_| | (__|   <\__ \_   _|
      // \___/|____/|____/  \____\__,_|_|_|_.__/ \__,_|\___|_|\_\___/ |_|  
      public override void TickCB()
      {
      }
      public override void RenderCB(RenderStage renderStage)
      {
      }




      //   ____                _                   ____      _ _ _             _             
      //  / ___|___  _ __  ___| |_ _ __ _   _  ___/ ___|__ _| | | |__   __ _  ___| | _____   _ 
      // | |   / _ \| '_ \/ __| __| '__| | | |/ __| |   / _` | | | '_ \ / _` |/ __| |/ / __|_| |_
      // | |__| (_) | | | \__ \ |_| |  | |_| | (__| |__| (_| | | | |_) | (_| | (__|   <\__ \_   _|
      //  \____\___/|_| |_|___/\__|_|   \__,_|\___|\____\__,_|_|_|_.__/ \__,_|\___|_|\_\___/ |_|  
      public GeneralCC(SolGame game, MWin mwin, Screens screens) : base(mwin, screens)
      {
         _game = game;
         Log.Assert(_game != null, "No game.");
      }
      //    ____            _   _               ____      _ _ _             _             
      //   / ___|___  _ __ | |_(_)_ __  _   _  / ___|__ _| | | |__   __ _  ___| | _____   _ 
      //  | |   / _ \| '_ \| __| | '_ \| | | || |   / _` | | | '_ \ / _` |/ __| |/ / __|_| |_
      //  | |__| (_) | | | | |_| | | | | |_| || |__| (_| | | | |_) | (_| | (__|   <\__ \_   _|
      //   \____\___/|_| |_|\__|_|_| |_|\__,_| \____\__,_|_|_|_.__/ \__,_|\___|_|\_\___/ |_|  
      public override void StartingCB(object extraData)
      {
         // Choice indices map to interface modes: 0 is legacy, 1 is neither legacy nor hidden
         // icons, and 2 hides the icons. UseLegacyInterface is tested first, so legacy wins even
         // when HideInterfaceIcons is also set. InterfaceCB writes these flags back.
         if (_mainWinInterfaceChoice != null)
         {
            _mainWinInterfaceChoice.ChoiceSetStringsLanguageToken(3, "General_InterfaceList");
            _mainWinInterfaceChoice.ChoiceAdjustWidthsUsingTextsWidths();
            if (_game.GetUserOptions().Misc.UseLegacyInterface) _mainWinInterfaceChoice.ChoiceSetSel(0);
            else if (_game.GetUserOptions().Misc.HideInterfaceIcons) _mainWinInterfaceChoice.ChoiceSetSel(2);
            else _mainWinInterfaceChoice.ChoiceSetSel(1);
         }

         if (_mainWinGameNamesChoice != null)
         {
            // With English active there is nothing to choose, so a single English entry is shown
            // and the label, choice and info button are disabled. Otherwise entry 0 is the native
            // language name and entry 1 is English. The stored bool ShowGameNamesInEnglish selects
            // between them, false giving 0 and true giving 1.
            if (Languages.IsCurrentLanguageEnglish())
            {
               _mainWinGameNamesChoice.ChoiceSetStrings(1, new string[] { "English" });
               _mainWinGameNamesChoice.ChoiceSetSel(0);
               _mainWinGameNamesTextText?.Disable();
               _mainWinGameNamesChoice.Disable();
               _mainWinGameNamesInfoButton?.Disable();
            }
            else
            {
               _mainWinGameNamesChoice.ChoiceSetStrings(2, new string[] { Languages.GetCurrentLanguageNameNative(), Languages.LSE("General_EnglishLanguage", "English", false)?.Text });
               _mainWinGameNamesChoice.ChoiceSetSel(_game.GetUserOptions().Misc.ShowGameNamesInEnglish);
            }
         }

         if (_mainWinGameSpeedChoice != null)
         {
            _mainWinGameSpeedChoice.ChoiceSetStringsLanguageToken(2, "General_GameSpeedList");
            // There is no update delegate here. The value is committed only by
            // AfterGameSpeedPopupCB, because a change may first need confirmation and may end the
            // current game.
            _mainWinGameSpeedChoice.ChoiceSetSel(_game.GetUserOptions().GameSpeed);
            // Speed can be changed only in a normal game. Otherwise the choice shows the stored
            // value but stays disabled.
            if (!_game.GetGen().IsNormalGame()) _mainWinGameSpeedChoice.Disable();
         }

         if (_mainWinUndoChoice != null)
         {
            _mainWinUndoChoice.ChoiceSetStringsLanguageToken(3, "General_UndoLevelList");
            // From here on most controls use ChoiceSetSelAndUpdateCallback or
            // ListSetPosAndUpdateCallback. The stored value sets the initial selection, and the
            // delegate copies the button's selection back into the same option, so most of these
            // need no case in ButtonsCallback.
            _mainWinUndoChoice.ChoiceSetSelAndUpdateCallback<sbyte>(_game.GetUserOptions().Misc.UndoLevel, delegate (Button x) { _game.GetUserOptions().Misc.UndoLevel = x.ChoiceGetSelSByte(); });
         }

         if (_mainWinScoresReductionChoice != null)
         {
            _mainWinScoresReductionChoice.ChoiceSetStringsLanguageToken(2, "Common_OffOnList");
            _mainWinScoresReductionChoice.ChoiceSetSelAndUpdateCallback<bool>(_game.GetUserOptions().Misc.ShowScoreReductionWarning, delegate (Button x) { _game.GetUserOptions().Misc.ShowScoreReductionWarning = x.ChoiceGetSelBool(); });
         }

         // Rotation is offered only on mobile. The delegate stores the selection cast from sbyte
         // to RotationSetting, and RotationCB turns the stored setting into a device rotation
         // mode.
         if (Platform.IsMobile() && _mainWinRotationChoice != null)
         {
            _mainWinRotationChoice.ChoiceSetStringsLanguageToken(3, "General_RotationList");
            _mainWinRotationChoice.ChoiceSetSelAndUpdateCallback<BrasaRix.Modules.Resolution.RotationSetting>(_game.GetUserOptions().Misc.RotationSettingMobile, delegate (Button x) { _game.GetUserOptions().Misc.RotationSettingMobile = (BrasaRix.Modules.Resolution.RotationSetting)x.ChoiceGetSelSByte(); });
         }

         // Two controls can write the same FoundationEffects option: this list, set up whenever it
         // exists, and on mobile the choice button below.
         if (_mainWinFndEffectsList != null)
         {
            _mainWinFndEffectsList.ListSetStringsLanguageToken(4, "General_FndEffectsList");
            _mainWinFndEffectsList.ListSetPosAndUpdateCallback<sbyte>(_game.GetUserOptions().Misc.FoundationEffects, delegate (Button x) { _game.GetUserOptions().Misc.FoundationEffects = x.ListGetPosSByte(); });
         }

         // Mobile and desktop get different extras. Mobile gets the foundation-effects choice.
         // Desktop gets the mouse-button swap and cursor speed, and cursor speed is disabled with
         // its info button when the platform cannot change it.
         if (Platform.IsMobile())
         {
            if (_mainWinFndEffectsChoice != null)
            {
               _mainWinFndEffectsChoice.ChoiceSetStringsLanguageToken(4, "General_FndEffectsList");
               _mainWinFndEffectsChoice.ChoiceAdjustWidthsUsingTextsWidths();
               _mainWinFndEffectsChoice.ChoiceSetSelAndUpdateCallback<sbyte>(_game.GetUserOptions().Misc.FoundationEffects, delegate (Button x) { _game.GetUserOptions().Misc.FoundationEffects = x.ChoiceGetSelSByte(); });
            }
         }
         else
         {
            if (_mainWinSwapButtonsChoice != null)
            {
               _mainWinSwapButtonsChoice.ChoiceSetStringsLanguageToken(2, "Common_OffOnList");
               _mainWinSwapButtonsChoice.ChoiceSetSelAndUpdateCallback<bool>(_game.GetUserOptions().Misc.SwapMouseButtons, delegate (Button x) { _game.GetUserOptions().Misc.SwapMouseButtons = x.ChoiceGetSelBool(); });
            }
            if (_mainWinCursorSpeedChoice != null)
            {
               _mainWinCursorSpeedChoice.ChoiceAdjustWidthsUsingTextsWidths();
               _mainWinCursorSpeedChoice.ChoiceSetStringsLanguageToken(6, "General_CursorSpeedList");
               _mainWinCursorSpeedChoice.ChoiceSetSelAndUpdateCallback<sbyte>(_game.GetUserOptions().Misc.CursorSpeed, delegate (Button x) { _game.GetUserOptions().Misc.CursorSpeed = x.ChoiceGetSelSByte(); });
               if (!Platform.CanChangeCursorSpeed())
               {
                  _mainWinCursorSpeedChoice.Disable();
                  _mainWinCursorSpeedInfoButton?.Disable();
               }
            }
         }

         if (_mainWinDateFormatChoice != null)
         {
            _mainWinDateFormatChoice.ChoiceSetStringsLanguageToken(2, "General_DateFormatList");
            // DateFormat lives in the module options as an enum. It is cast to sbyte for the
            // choice and cast back in the delegate, so choice index i stores enum value i.
            _mainWinDateFormatChoice.ChoiceSetSelAndUpdateCallback<sbyte>((sbyte)_game.GetModulesOptions().DateFormat, delegate (Button x) { _game.GetModulesOptions().DateFormat = (BrasaRix.Modules.Modules.DateFormat)x.ChoiceGetSelSByte(); });
         }

         if (_mainWinUpdateScoresChoice != null)
         {
            _mainWinUpdateScoresChoice.ChoiceSetStringsLanguageToken(2, "General_UpdateScoresList");
            _mainWinUpdateScoresChoice.ChoiceSetSelAndUpdateCallback<bool>(_game.GetUserOptions().Scores.UpdateAutomatically, delegate (Button x) { _game.GetUserOptions().Scores.UpdateAutomatically = x.ChoiceGetSelBool(); });
         }

         if (_mainWinAwardsPopupsChoice != null)
         {
            _mainWinAwardsPopupsChoice.ChoiceSetStringsLanguageToken(2, "Common_OffOnList");
            _mainWinAwardsPopupsChoice.ChoiceSetSelAndUpdateCallback<bool>(_game.GetUserOptions().Misc.ShowAwardsPopups, delegate (Button x) { _game.GetUserOptions().Misc.ShowAwardsPopups = x.ChoiceGetSelBool(); });
         }

         CreateGraphics();

         if (_mainWinEndGameCardsChoice != null)
         {
            _mainWinEndGameCardsChoice.ChoiceSetStringsLanguageToken(2, "Common_OffOnList");
            _mainWinEndGameCardsChoice.ChoiceSetSelAndUpdateCallback<bool>(_game.GetUserOptions().Misc.GameOverMoveCards, delegate (Button x) { _game.GetUserOptions().Misc.GameOverMoveCards = x.ChoiceGetSelBool(); });
         }

         if (_mainWinEndGameAfterList != null)
         {
            _mainWinEndGameAfterList.ListSetStringsLanguageToken(3, "GameOver_AfterEngGameList");
            // The list position is cast to sbyte, so the three entries store 0 to 2.
            _mainWinEndGameAfterList.ListSetPosAndUpdateCallback<sbyte>(_game.GetUserOptions().Misc.GameOverWhatToDo, delegate (Button x) { _game.GetUserOptions().Misc.GameOverWhatToDo = (sbyte)x.ListGetPos(); });
         }

         if (_mainWinHybridModeChoice != null)
         {
            // Hybrid-mode setup is delegated to the modules OptionsCC with no fourth button and a
            // predicate that always returns true. Clicks on these buttons are forwarded to the
            // same OptionsCC in ButtonsCallback.
            BrasaRix.Modules.GUI.OptionsCC.SetupHybridButtons(_mainWinHybridModeTextText, _mainWinHybridModeChoice, _mainWinHybridModeInfoButton, null, _game.GetModulesOptions(), delegate () { return true; });
         }

         byte pt = _game.GetUserOptions().Misc.PowerType;
         if (_mainWinDeviceButton != null)
         {
            // The device button is shown only on desktop hardware. ButtonsCallback repeats that
            // check before calling ChangeDeviceTypeCB.
            _mainWinDeviceButton.Show(Platform.IsDesktopHardware());
         }
         if (Platform.IsMobile())
         {
            // The phone layout is rebuilt last, after every control has its strings, selection and
            // width set.
            ArrangeButtons();
         }
      }




      //      _                                _     ____        _   _                  
      //     / \   _ __ _ __ __ _ _ __   __ _| |   | __ ) _   _| |_| |_ ___  _ __  ___  
      //    / _ \ | '__| '__/ _` | '_ \ / _` | |   |  _ \| | | | __| __/ _ \| '_ \/ __| 
      //   / ___ \| |  | | | (_| | | | | (_| | |   | |_) | |_| | |_| || (_) | | | \__ \ 
      //  /_/__ \_\_|  |_|  \__,_|_| |_|\__, |_|___|____/ \__,_|\__|\__\___/|_| |_|___/ 
      //                 / ___| ___  _ |___/_ _ _ __ ___ / ___|                           
      //                | |  _ / _ \|_  _/ _` | '_ ` _ \\___ \                           
      //                | |_| | (_) |/ | (_| | | | | | |___) |                          
      //                 \____|\___/ \_\__,_|_| |_| |_|____/                              
      private void ArrangeButtons()
      {
         // Applies only on a phone held in portrait. Non-mobile platforms, landscape orientation
         // and tablets keep the window's own layout.
         if (!Platform.IsMobile()) return;
         if (!_program.IsOrientationPortraitOrPortraitUpsideDown()) return;
         if (Platform.IsTablet()) return;

         // The line layout below covers only nine rows. Each check logs an error if a control left
         // out of it is shown, so a control newly shown on this screen also needs a line here.
         if (_mainWinShowPlayMovesChoice != null && _mainWinShowPlayMovesChoice.IsShown()) Log.Error("This function needs to be updated for ShowPlayMovesChoice.");
         if (_mainWinSwapButtonsChoice != null && _mainWinSwapButtonsChoice.IsShown()) Log.Error("This function needs to be updated for SwapButtonsChoice.");
         if (_mainWinCursorSpeedChoice != null && _mainWinCursorSpeedChoice.IsShown()) Log.Error("This function needs to be updated for CursorSpeedChoice.");
         if (_mainWinDeviceButton != null && _mainWinDeviceButton.IsShown()) Log.Error("This function needs to be updated for DeviceButton.");
         if (_mainWinEndGameCardsChoice != null && _mainWinEndGameCardsChoice.IsShown()) Log.Error("This function needs to be updated for EndGameCardsChoice.");
         if (_mainWinEndGameAfterList != null && _mainWinEndGameAfterList.IsShown()) Log.Error("This function needs to be updated for EndGameAfterList.");
         if (_mainWinHybridModeChoice != null && _mainWinHybridModeChoice.IsShown()) Log.Error("This function needs to be updated for HybridModeChoice.");

         // Lines go to ArrangeButtonsInLines in this order. Each groups a label with its control,
         // and three rows also include an info button.
         List<Window.ArrangeLine> lines = new List<Window.ArrangeLine>();
         lines.Add(new Window.ArrangeLine(_mainWinRotationTextText, _mainWinRotationChoice));
         lines.Add(new Window.ArrangeLine(_mainWinGameNamesTextText, _mainWinGameNamesChoice, _mainWinGameNamesInfoButton));
         lines.Add(new Window.ArrangeLine(_mainWinGameSpeedTextText, _mainWinGameSpeedChoice, _mainWinGameSpeedInfoButton));
         lines.Add(new Window.ArrangeLine(_mainWinUndoTextText, _mainWinUndoChoice, _mainWinUndoInfoButton));
         lines.Add(new Window.ArrangeLine(_mainWinScoresReductionTextText, _mainWinScoresReductionChoice));
         lines.Add(new Window.ArrangeLine(_mainWinFndEffectsTextText, _mainWinFndEffectsChoice));
         lines.Add(new Window.ArrangeLine(_mainWinDateFormatTextText, _mainWinDateFormatChoice));
         lines.Add(new Window.ArrangeLine(_mainWinAwardsPopupsTextText, _mainWinAwardsPopupsChoice));
         lines.Add(new Window.ArrangeLine(_mainWinUpdateScoresTextText, _mainWinUpdateScoresChoice));

         // The window is found through the rotation label. If it is missing, an internal error is
         // logged and nothing is arranged; otherwise the window is made full screen before the
         // lines are placed in it.
         Window w = _mainWinRotationTextText._window;
         if (w == null)
         {
            Log.ErrorInternalError(null);
            return;
         }
         w.MakeFullScreen();
         w.ArrangeButtonsInLines(lines);
      }




      //   ____                _         ____                 _     _           
      //  / ___|_ __ ___  __ _| |_ ___  / ___|_ __ __ _ _ __ | |__ (_)_   _ ___ 
      // | |   | '__/ _ \/ _` | __/ _ \ | |  _| '__/ _` | '_ \| '_ \| \ \ / / __|
      // | |___| | |  __/ (_| | ||  __/ | |_| | | | (_| | |_) | | | | |\ V / (__ 
      //  \____|_|  \___|\__,_|\__\___|  \____|_|  \__,_| .__/|_| |_|_| \_/ \___|
      //                                               |_|                       
      public bool CreateGraphics()
      {
         return (true);
      }
      //   ____            _               ____                 _     _           
      //  |  _ \  ___  ___| |_ _ __ ___  / ___|_ __ __ _ _ __ | |__ (_)_   _ ___ 
      //  | | | |/ _ \/ __| __| '__/ _ \| |  _| '__/ _` | '_ \| '_ \| \ \ / / __|
      //  | |_| |  __/\__ \ |_| | | (_) | |_| | | | (_| | |_) | | | | |\ V / (__ 
      //  |____/ \___||___/\__|_|  \___/ \____|_|  \__,_| .__/|_| |_|_| \_/ \___|
      //                                                |_|                       
      public void DestroyGraphics()
      {
      }




      //   ____      _ _ _                _    
      //  / ___|__ _| | | |__   __ _  ___| | __
      // | |   / _` | | | '_ \ / _` |/ __| |/ /
      // | |__| (_| | | | |_) | (_| | (__|   < 
      //  \____\__,_|_|_|_.__/ \__,_|\___|_|\_\
      //                                       
      //  _   _              _   _                 
      // | | | | _____      _| |_(_)_ __   __ _ ___ 
      // | | | |/ _ \ \ /\ / / __| | '_ \ / _` / __|
      // | |_| | (_) \ V  V /| |_| | | | | (_| \__ \
      //  \___/ \___/ \_/\_/  \__|_|_| |_|\__, |___/
      //                                  |___/     
      public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
      {
         // The first matching branch wins and the method returns true; a button that matches no
         // branch returns false. The window's hide button does a full close with DoneCB(true),
         // which applies any language change and then returns through HelpCC.DoneCB.
         if (b == _mainWinInterfaceChoice) InterfaceCB();
         else if (b == _mainWinGameNamesChoice) GameNamesCB();
         else if (b == _mainWinGameNamesInfoButton) GameNamesInfoCB();
         else if (b == _mainWinGameSpeedChoice) GameSpeedCB();
         else if (b == _mainWinGameSpeedInfoButton) GameSpeedInfoCB();
         else if (b == _mainWinUndoChoice) UndoCB();
         else if (b == _mainWinUndoInfoButton) UndoInfoCB();
         else if (b == _mainWinRotationChoice) RotationCB();
         else if (b == _mainWinUpdateScoresChoice) ScoresUpdateCB();
         else if (_mainWinDeviceButton != null && b == _mainWinDeviceButton && Platform.IsDesktopHardware()) ChangeDeviceTypeCB();
         else if (_mainWinWindow != null && _mainWinWindow.IsButtonHideButton(b)) DoneCB(true);
         else if (b == _mainWinHybridModeChoice) _game.GetScreens().GetModulesScreens().GetOptionsCC().HandleHybridModeChoiceCallback(_mainWinHybridModeChoice);
         else if (b == _mainWinHybridModeInfoButton) _game.GetScreens().GetModulesScreens().GetOptionsCC().HybridInfoCB();
         else return false;
         return true;
      }
      //   ____      _ _ _                _     ____      _ _ _                _     
      //  / ___|__ _| | | |__   __ _  ___| | __/ ___|__ _| | | |__   __ _  ___| | __ 
      // | |   / _` | | | '_ \ / _` |/ __| |/ / |   / _` | | | '_ \ / _` |/ __| |/ / 
      // | |__| (_| | | | |_) | (_| | (__|   <| |__| (_| | | | |_) | (_| | (__|   <  
      //  \____\__,_|_|_|_.__/ \__,_|\___|_|\_\\____\__,_|_|_|_.__/ \__,_|\___|_|\_\ 
      //                                                                             
      //  ____       _   _   _                 
      // |  _ \ ___ | |_| |_(_) ___  _ __  ___ 
      // | |_) / _ \| __| __| |/ _ \| '_ \/ __|
      // |  __/ (_) | |_| |_| | (_) | | | \__ \
      // |_|   \___/ \__|\__|_|\___/|_| |_|___/
      //                                       
      public void RotationCB()
      {
         // Maps the stored option to an Android rotation mode. ForcePortrait and ForceLandscape
         // map to their forced modes, and any other value maps to Normal.
         if (_game.GetUserOptions().Misc.RotationSettingMobile == BrasaRix.Modules.Resolution.RotationSetting.ForcePortrait) Engine.Android.Utils.SetRotationMode(Engine.Android.BaseActivity.RotationMode.ForcePortrait);
         else if (_game.GetUserOptions().Misc.RotationSettingMobile == BrasaRix.Modules.Resolution.RotationSetting.ForceLandscape) Engine.Android.Utils.SetRotationMode(Engine.Android.BaseActivity.RotationMode.ForceLandscape);
         else Engine.Android.Utils.SetRotationMode(Engine.Android.BaseActivity.RotationMode.Normal);
      }

      public void InterfaceCB()
      {
         // Example: selection 2 sets UseLegacyInterface false and HideInterfaceIcons true.
         // Selection 0 sets only UseLegacyInterface and leaves HideInterfaceIcons as it was, which
         // StartingCB ignores while legacy is on.
         int n = _mainWinInterfaceChoice.ChoiceGetSel();
         if (n == 0)
         {
            _game.GetUserOptions().Misc.UseLegacyInterface = true;
         }
         else
         {
            _game.GetUserOptions().Misc.UseLegacyInterface = false;
            _game.GetUserOptions().Misc.HideInterfaceIcons = (n == 2);
         }
      }

      public void GameNamesCB()
      {
         // After the bool is stored (index 1 means English), the current games are set up again so
         // names shown elsewhere follow the new setting. If GetGen returns null, only the option
         // changes.
         _game.GetUserOptions().Misc.ShowGameNamesInEnglish = _mainWinGameNamesChoice.ChoiceGetSelBool();
         _game.GetGen()?.GamesSetupCurrentGames();
      }

      public void GameNamesInfoCB()
      {
         // The message takes the native name of the current language as its argument.
         _mwin.PopupMessage(Languages.GetStringFromTokenWithArg("General_GameNamesMsg", Languages.GetCurrentLanguageNameNative()));
      }

      // This does not need to be a callback because setting the choice with code (i.e. if/when ending a game) doesn't trigger it.
      public void GameSpeedCB()
      {
         // Confirmation is asked only when the change would end a game that counts toward
         // statistics: no tutorial is running, the current game should be added to stats, and it
         // is not over. In every other case the OK path runs at once.
         if (!_game.GetTutorials().AreOn() && _game.GetStats().ShouldCurrentGameBeAdded() && !_game.GetGen().GenCurrent.GameOver)
         {
            _mwin.PopupOkCancel(null, Languages.LS("General_EndGameMsg")?.Text, AfterGameSpeedPopupCB);
         }
         else AfterGameSpeedPopupCB(MWin.PopupResult.Ok);
      }

      public void AfterGameSpeedPopupCB(MWin.PopupResult popupResult)
      {
         // Any result other than Ok puts the choice back to the stored speed, so the button and
         // GameSpeed stay in step.
         if (popupResult != MWin.PopupResult.Ok)
         {
            _mainWinGameSpeedChoice.ChoiceSetSel(_game.GetUserOptions().GameSpeed);
         }
         else
         {
            sbyte n = _mainWinGameSpeedChoice.ChoiceGetSelSByte();
            // The test from GameSpeedCB is repeated here. When it holds, the game in progress is
            // ended before the speed is stored. When it does not, the speed is stored and the
            // running animation speed is updated in place.
            if (!_game.GetTutorials().AreOn() && _game.GetStats().ShouldCurrentGameBeAdded() && !_game.GetGen().GenCurrent.GameOver)
            {
               // Outside the main menu the game must first return to it. If ReturnToMainMenu
               // returns false, the handler stops without quitting the game or storing the speed.
               if (_game.GetGameState() != SolGame.GameState.MainMenu && !_game.GetGameMenu().ReturnToMainMenu(SolGameMenu.GameMenuRmmType.FromEscapePress)) return;
               _game.GetScreens().GetMainCC().QuitGame(-1);
               _game.GetUserOptions().GameSpeed = n;
               if (!_showedGameSpeedInfo) GameSpeedInfoCB();
            }
            else
            {
               _game.GetUserOptions().GameSpeed = n;
               _game.GetAnim().UpdateSpeed();
               if (!_showedGameSpeedInfo) GameSpeedInfoCB();
            }
         }
      }

      public void GameSpeedInfoCB()
      {
         _mwin.PopupMessage(Languages.LS("General_GameSpeedMsg"));
         _showedGameSpeedInfo = true;
      }

      public void UndoCB()
      {
      }


      public void UndoInfoCB()
      {
         _mwin.PopupMessage(Languages.LS("General_UndoMessageHeading"), Languages.LS("General_UndoMessage"));
      }

      /// <summary>
      /// Ignores its arguments and forwards to PowerCB.
      /// </summary>
      public void PowerTypeCB(MWin unusedParameter1, Button.CallbackInfo ci, int data1, int data2)
      {
         PowerCB();
      }

      public void PowerTypeInfoCB()
      {
         _mwin.PopupMessage(Languages.LS("General_PowerTypeMessageHeading"), Languages.LS("General_PowerTypeMessage"));
      }

      public void PowerCB()
      {
      }

      public void PowerInfoCB()
      {
         _mwin.PopupMessage(Languages.LS("General_PowerMessageHeading"), Languages.LS("General_PowerTypeMessage"));
      }

      public void ScoresUpdateCB()
      {
         if (!Platform.IsMobile()) return;
         _ = _game.GetUserOptions().Scores.UpdateAutomatically;
      }

      public void ChangeDeviceTypeCB()
      {
         // When IsSavedGameOk(true, true) accepts the saved game, the end-game warning is shown
         // first; otherwise the OK path runs straight away.
         if (_game.GetGen().IsSavedGameOk(true, true))
         {
            _mwin.PopupOkCancel(null, Languages.LS("General_EndGameMsg")?.Text, AfterChangeDeviceTypePopupCB);
         }
         else AfterChangeDeviceTypePopupCB(MWin.PopupResult.Ok);
      }

      public void AfterChangeDeviceTypePopupCB(MWin.PopupResult popupResult)
      {
      }


      //   __  __       _  ____           __  __                   __ _             ____ ____ 
      //  |  \/  | __ _(_)/ ___|__ _ _ __|  \/  | ___ _ __  _   _ / _(_)_ __   __ _ / ___/ ___|
      //  | |\/| |/ _` | | |   / _` | '__| |\/| |/ _ \ '_ \| | | | |_| | '_ \ / _` | |  | |    
      //  | |  | | (_| | | |__| (_| | |  | |  | |  __/ | | | |_| |  _| | | | | (_| | |__| |___ 
      //  |_|  |_|\__,_|_|\____\__,_|_|  |_|  |_|\___|_| |_|\__,_|_| |_|_| |_|\__, |\____\____|
      //                                                                       |___/           
      //    ____ _ _ _       _             ____ ____  
      //   / ___| (_) | __ _(_)_ __   __ _/ ___/ ___| 
      //  | |   | | | |/ _` | | '_ \ / _` | |   \___ \ 
      //  | |___| | | | (_| | | | | | (_| | |___ ___) |
      //   \____|_|_|_|\__,_|_|_| |_|\__, |\____|____/ 
      //                             |___/             
      public void OptionsMenuClosingCB(bool fromBackButtonPress, out bool canLeaveScreenFromBackButtonPress)
      {
         // Leaving by the back button is always allowed. DoneCB(false) only applies a language
         // change and does not destroy graphics or leave through HelpCC.
         canLeaveScreenFromBackButtonPress = true;
         DoneCB(false);
      }

      public void DoneCB(bool full)
      {
         // The language is saved only when several languages exist and the stored name differs
         // from the current language's English name. NewLanguageSet therefore runs once per actual
         // change, not on every close.
         if (Languages.GetNumberOfLanguages() > 1 && !_game.GetUserOptions().Misc.Language.Is(Languages.GetCurrentLanguageNameInEnglish())) {
            _game.GetUserOptions().Misc.Language = Languages.GetCurrentLanguageNameInEnglish();
            _game.GetMisc().NewLanguageSet();
         }
         // A partial close stops here. A full close destroys graphics and hands over to
         // HelpCC.DoneCB, which picks the screen to return to and, unless it just goes back a
         // screen, resumes play.
         if (!full) return;
         DestroyGraphics();
         _game.GetScreens().GetHelpCC().DoneCB();
      }

   }
}

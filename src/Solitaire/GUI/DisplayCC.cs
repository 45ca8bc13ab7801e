using System;
using System.Collections.Generic;
using Engine;
using Engine.GUI;

#if _ANDROID
using GOA = Android.App.ActionBar.TabNavigationMode;
using Android.Content;
using Java.Interop;

#elif (WINDOWS_UAP || XBOX || _IOS)
using GOA = System.Int32;
#endif
using Solitaire.Core;

namespace Solitaire.GUI
{
  public class DisplayCC : DisplayCollectionController
  {
    private SolGame _game;

    private float _overallBrightnessVarMobile;
    private float _cardsBrightnessVarMobile;
    private float _bgBrightnessVarMobile;

    private DateTime _nextHideSystemBarPopupTime = DateTime.MinValue;

    private bool _showedHideMenuMessage;

    public override void TickCB()
    {
    }

    public override void RenderCB(RenderStage renderStage)
    {
    }

    public float GetOverallBrightnessVarMobile()
    {
      return _overallBrightnessVarMobile;
    }

    public float GetCardsBrightnessVarMobile()
    {
      return _overallBrightnessVarMobile * _cardsBrightnessVarMobile;
    }

    public float GetBgBrightnessVarMobile()
    {
      return _overallBrightnessVarMobile * _bgBrightnessVarMobile;
    }

    public DisplayCC(SolGame game, MWin mwin, Screens screens)
      : base(mwin, screens)
    {
      _game = game;

      Log.Assert(_game != null, "No game.");

      _overallBrightnessVarMobile = 1.0f;
      _cardsBrightnessVarMobile = 1.0f;
      _bgBrightnessVarMobile = 1.0f;
    }

    public override void StartingCB(object extraData)
    {
      if (Platform.IsMobile())
      {
        if (_mainWinHideSystemBarChoice != null)
        {
          _mainWinHideSystemBarChoice.ChoiceSetStringsLanguageToken(2, "Common_NoYesList");
          _mainWinHideSystemBarChoice.ChoiceSetSel(_game.GetResolutionSettings().HideTitleBarMobile);
        }

        if (_mainWinHideMenuChoice != null)
        {
          _mainWinHideMenuChoice.ChoiceAdjustWidthsUsingTextsWidths(true);
          _mainWinHideMenuChoice.ChoiceSetStringsLanguageToken(3, "Display_HideMenu");
          
          _mainWinHideMenuChoice.ChoiceSetSelAndUpdateCallback(
            _game.GetUserOptions(false).Misc.HideMenuMobile,
            (Button x) =>
            {
              _game.GetUserOptions(false).Misc.HideMenuMobile = x.ChoiceGetSelSByte();
            }, false);
        }
        if (_mainWinMenuSizeChoice != null)
        {
          _mainWinMenuSizeChoice.ChoiceAdjustWidthsUsingTextsWidths(true);
          if (Platform.IsTablet())
          {
            if (_mainWinMenuSizeTextText != null)
            {
              _mainWinMenuSizeTextText.Hide();
            }
            if (_mainWinMenuSizeChoice != null)
            {
              _mainWinMenuSizeChoice.Hide();
            }
            _game.GetUserOptions(false).Misc.MenuSizeMobile = 0;
          }
          else
          {
            _mainWinMenuSizeChoice.ChoiceSetStringsLanguageToken(2, "Display_MenuSizeList");
            
            _mainWinMenuSizeChoice.ChoiceSetSelAndUpdateCallback(
              _game.GetUserOptions(false).Misc.MenuSizeMobile,
              (Button x) =>
              {
                _game.GetUserOptions(false).Misc.MenuSizeMobile = x.ChoiceGetSelSByte();
              }, false);
          }
        }

        if (_mainWinHideStatsbarChoice != null)
        {
          _mainWinHideStatsbarChoice.ChoiceSetStringsLanguageToken(2, "Common_NoYesList");
          
          _mainWinHideStatsbarChoice.ChoiceSetSelAndUpdateCallback(
            _game.GetUserOptions(false).Misc.HideStatsbarMobile,
            (Button x) =>
            {
              _game.GetUserOptions(false).Misc.HideStatsbarMobile = x.ChoiceGetSelBool();
            }, false);
        }

        if (_mainWinHideTypeChoice != null)
        {
          _mainWinHideTypeChoice.ChoiceAdjustWidthsUsingTextsWidths(true);
          _mainWinHideTypeChoice.ChoiceSetStringsLanguageToken(2, "Display_HideTypeList");
          
          _mainWinHideTypeChoice.ChoiceSetSelAndUpdateCallback(
            _game.GetUserOptions(false).Misc.HideTypeMobile,
            (Button x) =>
            {
              _game.GetUserOptions(false).Misc.HideTypeMobile = x.ChoiceGetSelSByte();
            }, false);
        }
        if (_mainWinMenuPosChoice != null)
        {
          _mainWinMenuPosChoice.ChoiceAdjustWidthsUsingTextsWidths(true);
          _mainWinMenuPosChoice.ChoiceSetStrings(2, new string[] { Languages.LSE("Display_BatteryPosList", 1, "Top", false)?.Text, Languages.LSE("Display_BatteryPosList", 0, "Bottom", false)?.Text });
          
          _mainWinMenuPosChoice.ChoiceSetSelAndUpdateCallback(
            _game.GetUserOptions(false).Misc.MenuPosMobile,
            (Button x) =>
            {
              _game.GetUserOptions(false).Misc.MenuPosMobile = x.ChoiceGetSelSByte();
            }, false);
        }

        if (_mainWinBrightnessHScrollbar != null)
        {
          _mainWinBrightnessHScrollbar.SetValues(10, 100, 0, 0);

          if (Platform.IsPhone())
          {
            _mainWinBrightnessHScrollbar.SetAutoText(true, false, false);
          }

          _mainWinBrightnessHScrollbar.SetPosAndUpdateCallback(
            _game.GetUserOptions(false).Misc.OverallBrightnessMobile,
            (HorzScrollbar x) =>
            {
              _game.GetUserOptions(false).Misc.OverallBrightnessMobile = x.GetPosInt();
            }, false);
        }

        if (_mainWinCardsBrightnessHScrollbar != null)
        {
          _mainWinCardsBrightnessHScrollbar.SetValues(10, 100, 0, 0);
          _mainWinCardsBrightnessHScrollbar.SetPosAndUpdateCallback(
            _game.GetUserOptions(false).Misc.CardsBrightnessMobile,
            (HorzScrollbar x) =>
            {
              _game.GetUserOptions(false).Misc.CardsBrightnessMobile = x.GetPosInt();
            }, false);
        }

        if (_mainWinBgBrightnessHScrollbar != null)
        {
          _mainWinBgBrightnessHScrollbar.SetValues(10, 100, 0, 0);
          _mainWinBgBrightnessHScrollbar.SetPosAndUpdateCallback(
            _game.GetUserOptions(false).Misc.BgBrightnessMobile,
            (HorzScrollbar x) =>
            {
              _game.GetUserOptions(false).Misc.BgBrightnessMobile = x.GetPosInt();
            }, false);
        }

        if (_mainWinShowBatteryChoice != null)
        {
          if (_game.GetBattery() != null && _game.GetBattery().GetDetails().BatteryPresent)
          {
            _mainWinShowBatteryChoice.Enable();
            if (_mainWinShowBatteryTextText != null)
              _mainWinShowBatteryTextText.Enable();
          }
          else
          {
            _game.GetUserOptions(false).Misc.ShowBatteryMobile = false;
            _mainWinShowBatteryChoice.Disable();
            if (_mainWinShowBatteryTextText != null)
              _mainWinShowBatteryTextText.Disable();
          }

          _mainWinShowBatteryChoice.ChoiceSetStringsLanguageToken(2, "Common_NoYesList");
          
          _mainWinShowBatteryChoice.ChoiceSetSelAndUpdateCallback(
            _game.GetUserOptions(false).Misc.ShowBatteryMobile,
            (Button x) =>
            {
              _game.GetUserOptions(false).Misc.ShowBatteryMobile = x.ChoiceGetSelBool();
            }, false);
        }
      }

      if (_mainWinAlignChoice != null)
      {
        _mainWinAlignChoice.ChoiceAdjustWidthsUsingTextsWidths(true);
      }
      if (_mainWinAlignChoice != null)
      {
        _mainWinAlignChoice.ChoiceSetStringsLanguageToken(4, "Display_CardAlignList");
      }
      if (_mainWinAlignChoice != null)
      {
        _mainWinAlignChoice.ChoiceSetSelAndUpdateCallback(
          _game.GetUserOptions(false).Misc.CardAlign,
          (Button x) =>
          {
            _game.GetUserOptions(false).Misc.CardAlign = x.ChoiceGetSelSByte();
          }, false);
      }

      if (_mainWinSpacingChoice != null)
      {
        _mainWinSpacingChoice.ChoiceAdjustWidthsUsingTextsWidths(true);
      }
      if (_mainWinSpacingChoice != null)
      {
        _mainWinSpacingChoice.ChoiceSetStringsLanguageToken(4, "Display_CardSpacingList");
      }
      if (_mainWinSpacingChoice != null)
      {
        _mainWinSpacingChoice.ChoiceSetSelAndUpdateCallback(
          _game.GetUserOptions(false).Misc.CardSpacing,
          (Button x) =>
          {
            _game.GetUserOptions(false).Misc.CardSpacing = x.ChoiceGetSelSByte();
          }, false);
      }

      if (_mainWinDeckNumChoice != null)
      {
        _mainWinDeckNumChoice.ChoiceSetStringsLanguageToken(2, "Common_OffOnList");
      }
      if (_mainWinDeckNumChoice != null)
      {
        _mainWinDeckNumChoice.ChoiceSetSelAndUpdateCallback(
          _game.GetUserOptions(false).Misc.ShowDeckNumCards,
          (Button x) =>
          {
            _game.GetUserOptions(false).Misc.ShowDeckNumCards = x.ChoiceGetSelBool();
          }, false);
      }

      if (_mainWinShowTimeChoice != null)
      {
        _mainWinShowTimeChoice.ChoiceSetStringsLanguageToken(2, "Common_NoYesList");
      }
      if (_mainWinShowTimeChoice != null)
      {
        _mainWinShowTimeChoice.ChoiceSetSelAndUpdateCallback(
          _game.GetUserOptions(false).Misc.ShowTime,
          (Button x) =>
          {
            _game.GetUserOptions(false).Misc.ShowTime = x.ChoiceGetSelBool();
          }, false);
      }

      if (_mainWinTimeFormatChoice != null)
      {
        _mainWinTimeFormatChoice.ChoiceSetStringsLanguageToken(2, "Display_TimeFormatList");
      }
      if (_mainWinTimeFormatChoice != null)
      {
        _mainWinTimeFormatChoice.ChoiceSetSelAndUpdateCallback(
          _game.GetUserOptions(false).Misc.ShowTimeFormat,
          (Button x) =>
          {
            _game.GetUserOptions(false).Misc.ShowTimeFormat = x.ChoiceGetSelSByte();
          }, false);
      }

      if (_mainWinShowScoresChoice != null)
      {
        _mainWinShowScoresChoice.ChoiceSetStringsLanguageToken(2, "Common_NoYesList");
      }
      if (_mainWinShowScoresChoice != null)
      {
        _mainWinShowScoresChoice.ChoiceSetSelAndUpdateCallback(
          _game.GetUserOptions(false).Misc.ShowScore,
          (Button x) =>
          {
            _game.GetUserOptions(false).Misc.ShowScore = x.ChoiceGetSelBool();
          }, false);
      }

      if (_mainWinShowClockChoice != null)
      {
        _mainWinShowClockChoice.ChoiceSetStringsLanguageToken(2, "Common_NoYesList");
      }
      if (_mainWinShowClockChoice != null)
      {
        _mainWinShowClockChoice.ChoiceSetSelAndUpdateCallback(
          _game.GetUserOptions(false).Misc.ShowClock,
          (Button x) =>
          {
            _game.GetUserOptions(false).Misc.ShowClock = x.ChoiceGetSelBool();
          }, false);
      }

      if (!Platform.IsMobile())
      {
        if (_mainWinScoresTimeBlendHScrollbar != null)
        {
          _mainWinScoresTimeBlendHScrollbar.SetValues(0.1f, 1.0f, 0.0f, 0.0f);
          _mainWinScoresTimeBlendHScrollbar.SetPosAndUpdateCallback(
            _game.GetUserOptions(false).Misc.ScoreTimeBlend,
            (HorzScrollbar x) =>
            {
              _game.GetUserOptions(false).Misc.ScoreTimeBlend = x.GetPosFloat();
            }, false);
        }

        _mainWinShowBatteryList.ListSetStringsLanguageToken(6, "Display_ShowBatteryList");
        _mainWinShowBatteryList.ListSetPosAndUpdateCallback(
          _game.GetUserOptions(false).Misc.BatteryShowType,
          (Button x) =>
          {
            _game.GetUserOptions(false).Misc.BatteryShowType = x.ListGetPosSByte();
          }, false);

        _mainWinBatteryPosChoice.ChoiceSetStringsLanguageToken(4, "Display_BatteryPosList");
        _mainWinBatteryPosChoice.ChoiceSetSelAndUpdateCallback(
          _game.GetUserOptions(false).Misc.BatteryPos, 
          (Button x) =>
          {
            _game.GetUserOptions(false).Misc.BatteryPos = x.ChoiceGetSelSByte();
          }, false);

        _mainWinFlashBatteryHScrollbar.SetValues(1, 95, 0, 0);
        _mainWinFlashBatteryHScrollbar.SetPosAndUpdateCallback(
          _game.GetUserOptions(false).Misc.BatteryThrobPerc, 
          (HorzScrollbar x) =>
          {
            _game.GetUserOptions(false).Misc.BatteryThrobPerc = x.GetPosInt();
          }, false);

        FlashBatteryCB();

        _mainWinBatteryTransHScrollbar.SetValues(0, 100, 0, 0);
        _mainWinBatteryTransHScrollbar.SetPosAndUpdateCallback(
          _game.GetUserOptions(false).Misc.BatteryTrans, 
          (HorzScrollbar x) =>
          {
            _game.GetUserOptions(false).Misc.BatteryTrans = x.GetPosInt();
          }, false);
        
        // Disable on starup.
        _mainWinShowBatteryList.Disable();
        _mainWinBatteryPosChoice.Disable();
        _mainWinFlashBatteryHScrollbar.Disable();
        FlashBatteryCB();
        _mainWinBatteryTransHScrollbar.Disable();
      }

      ShowTimeCB();
      UpdateButtons();
      if (Platform.IsMobile())
      {
        ArrangeButtons();
      }
    }

    private void ArrangeButtons()
    {
      if (!Platform.IsMobile()) return;

      if (!_program.IsOrientationPortraitOrPortraitUpsideDown()) return;

      if (Platform.IsTablet()) return;

      if (_mainWinScoresTimeBlendHScrollbar?.IsShown() ?? false) Log.Error("This function needs to be updated for ScoresTimeBlendHScrollbar.");

      if (_mainWinShowBatteryList?.IsShown() ?? false) Log.Error("This function needs to be updated for ShowBatteryList.");

      if (_mainWinBatteryPosChoice?.IsShown() ?? false) Log.Error("This function needs to be updated for BatteryPosChoice.");

      if (_mainWinFlashBatteryHScrollbar?.IsShown() ?? false) Log.Error("This function needs to be updated for FlashBatteryHScrollbar.");

      if (_mainWinBatteryTransHScrollbar?.IsShown() ?? false) Log.Error("This function needs to be updated for BatteryTransHScrollbar.");

      if (_mainWinCardsBrightnessHScrollbar?.IsShown() ?? false) Log.Error("This function needs to be updated for CardsBrightnessHScrollbar.");

      if (_mainWinBgBrightnessHScrollbar?.IsShown() ?? false) Log.Error("This function needs to be updated for BgBrightnessHScrollbar.");

      List<Window.ArrangeLine> arrangeLines = new List<Window.ArrangeLine>();
      arrangeLines.Add(new Window.ArrangeLine(_mainWinBrightTextText, _mainWinBrightnessHScrollbar, _mainWinBrightnessInfoButton));
      arrangeLines.Add(new Window.ArrangeLine());
      if (_mainWinHideSystemBarChoice?.IsShown() ?? false) arrangeLines.Add(new Window.ArrangeLine(_mainWinHideSystemBarTextText, _mainWinHideSystemBarChoice));
      arrangeLines.Add(new Window.ArrangeLine(_mainWinHideMenuBarTextText, _mainWinHideMenuChoice));
      arrangeLines.Add(new Window.ArrangeLine(_mainWinHideStatsbarTextText, _mainWinHideStatsbarChoice));
      arrangeLines.Add(new Window.ArrangeLine(_mainWinHideTypeTextText, _mainWinHideTypeChoice));
      arrangeLines.Add(new Window.ArrangeLine(_mainWinMenuSizeTextText, _mainWinMenuSizeChoice));
      arrangeLines.Add(new Window.ArrangeLine(_mainWinMenuPosTextText, _mainWinMenuPosChoice));
      arrangeLines.Add(new Window.ArrangeLine());
      arrangeLines.Add(new Window.ArrangeLine(_mainWinShowTimeTextText, _mainWinShowTimeChoice));
      arrangeLines.Add(new Window.ArrangeLine(_mainWinTimeFormatTextText, _mainWinTimeFormatChoice));
      arrangeLines.Add(new Window.ArrangeLine(_mainWinShowScoresTextText, _mainWinShowScoresChoice));
      arrangeLines.Add(new Window.ArrangeLine(_mainWinShowClockTextText, _mainWinShowClockChoice));
      arrangeLines.Add(new Window.ArrangeLine(_mainWinShowBatteryTextText, _mainWinShowBatteryChoice));
      arrangeLines.Add(new Window.ArrangeLine());
      arrangeLines.Add(new Window.ArrangeLine(_mainWinAlignTextText, _mainWinAlignChoice));
      arrangeLines.Add(new Window.ArrangeLine(_mainWinSpacingTextText, _mainWinSpacingChoice));
      arrangeLines.Add(new Window.ArrangeLine(_mainWinDeckNumTextText, _mainWinDeckNumChoice));

      Window w = _mainWinBrightTextText._window;
      if (w == null)
      {
        Log.ErrorInternalError();
        return;
      }

      w.MakeFullScreen();
      w.ArrangeButtonsInLines(arrangeLines);
    }

    public void UpdateBrightnessMobileCB()
    {
      UpdateBrightnessMobile(null);
    }

    private void UpdateBrightnessMobile(Button.CallbackInfo ci)
    {
      if (!Platform.IsMobile()) return;

      if (_game.GetUser(false).IsLoaded)
      {
        _overallBrightnessVarMobile = _game.GetUserOptions(false).Misc.OverallBrightnessMobile / 100.0f;
        _cardsBrightnessVarMobile = _game.GetUserOptions(false).Misc.CardsBrightnessMobile / 100.0f;
        _bgBrightnessVarMobile = _game.GetUserOptions(false).Misc.BgBrightnessMobile / 100.0f;
      }
      else
      {
        _overallBrightnessVarMobile = 1.0f;
        _cardsBrightnessVarMobile = 1.0f;
        _bgBrightnessVarMobile = 1.0f;
      }

      // This below "if" was added because the brightness values got stuck at super dark for some players. It might need more fixing than this.
      if (_overallBrightnessVarMobile < 0.1f ||
          _cardsBrightnessVarMobile < 0.1f ||
          _bgBrightnessVarMobile < 0.1f)
      {
        Log.Error("Brightnesses: " + 
          _overallBrightnessVarMobile.ToString() + " " +
          _cardsBrightnessVarMobile.ToString() + " " +
          _bgBrightnessVarMobile.ToString());

        _game.GetUserOptions(false).Misc.OverallBrightnessMobile = 100;
        _game.GetUserOptions(false).Misc.CardsBrightnessMobile = 100;
        _game.GetUserOptions(false).Misc.BgBrightnessMobile = 100;

        UpdateBrightnessMobile(ci);

        return;
      }

      float overall = _overallBrightnessVarMobile;

      float bg = _overallBrightnessVarMobile * _bgBrightnessVarMobile;
      float cards = _overallBrightnessVarMobile * _cardsBrightnessVarMobile;

      if (_game.GetSets() != null && _game.GetSets().BoardMainTexMobile != null)
      {
        _game.GetSets().BoardMainTexMobile.SetColour(bg, bg, bg, 1.0f);
      }

      _game.GetSolCards().cSelectedExtraTex.SetColour(cards, cards, cards, 1.0f);

      if (_game.GetEffects().NormalEffectTex != null)
        _game.GetEffects().NormalEffectTex.SetColour(overall, overall, overall, 1.0f);

      _game.GetCards()._cardBackTexture.SetColour(cards, cards, cards, 1.0f);
      _game.GetCards()._cardShadowTexture.SetColour(overall, overall, overall, 1.0f);
      _game.GetCards()._cardsAllTex.SetColour(cards, cards, cards, 1.0f);
      _game.GetCards()._cardSpacesTexture.SetColour(overall, overall, overall, 1.0f);
    }

    public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
    {
      if (b == _mainWinHideMenuChoice)
      {
        HideMenuCB();
      }
      else if (b == _mainWinBrightnessInfoButton)
      {
        BrightnessInfoCB();
      }
      else if (b == _mainWinHideSystemBarChoice)
      {
        HideSystemBarCB(_mainWinHideSystemBarChoice.ChoiceGetSelBool());
      }
      else if (b == _mainWinHideStatsbarChoice)
      {
        HideStatsbarCB();
      }
      else if (b == _mainWinAlignChoice)
      {
        AlignCB();
      }
      else if (b == _mainWinSpacingChoice)
      {
        SpacingCB();
      }
      else if (b == _mainWinShowTimeChoice)
      {
        ShowTimeCB();
      }
      else if (b == _mainWinTimeFormatChoice)
      {
        TimeFormatCB();
      }
      else if (b == _mainWinShowScoresChoice)
      {
        ShowScoresCB();
      }
      else if (b == _mainWinShowClockChoice)
      {
        ShowClockCB();
      }
      else if (b.GetWindow() != null && b == b.GetWindow().GetHideButton())
      {
        DoneCB();
      }
      else if (b == _mainWinHideTypeChoice)
      {
        _game.GetViewport().Update();
      }
      else if (b == _mainWinBrightnessHScrollbar)
      {
        UpdateBrightnessMobile(ci);
      }
      else if (b == _mainWinCardsBrightnessHScrollbar)
      {
        UpdateBrightnessMobile(ci);
      }
      else if (b == _mainWinBgBrightnessHScrollbar)
      {
        UpdateBrightnessMobile(ci);
      }
      else if (Platform.IsPhone() && b == _mainWinMenuSizeChoice)
      {
        _game.GetViewport().MenuBarSizeChanged();
      }
      else if (Platform.IsMobile() && b == _mainWinMenuPosChoice)
      {
        _game.GetViewport().MenuBarSizeChanged();
      }
      else if (b == _mainWinShowBatteryChoice)
      {
        ShowBatteryCB(null, false);
      }
      else
      {
        return false;
      }

      return true;
    }

    public void UpdateButtons()
    {
    }

    public void BrightnessInfoCB()
    {
      _mwin.PopupMessage(Languages.LS("Display_BrightnessMsgMobile"));
    }

    public void HideSystemBarCB(bool hide)
    {
      if (_game.GetModules() == null || _game.GetModules().Resolution == null)
      {
        Log.ErrorNotSetup();
        return;
      }

      _game.GetModules().Resolution.Settings.HideTitleBarMobile = hide;

      if (DateTime.Now < _nextHideSystemBarPopupTime)
      {
        return;
      }

      _nextHideSystemBarPopupTime = DateTime.Now.AddSeconds(10);
      _mwin.PopupMessage(Languages.LS("Display_SettingsAfterRestartMsgMobile"));
    }

    public void HideMenuCB()
    {
      _game.GetViewport().Update();

      if (Platform.IsMobile() && _game.GetUserOptions(false).Misc.HideMenuMobile > 0 && !_showedHideMenuMessage)
      {
        _mwin.PopupMessage("During play if the menu is hidden, double tap an empty area to show it.");
        _showedHideMenuMessage = true;
      }

      UpdateButtons();
    }

    public void HideStatsbarCB()
    {
    }

    public void AlignCB()
    {
      _game.GetGen().UpdateAllZRots();
    }

    public void SpacingCB()
    {
      _game.GetGen().UpdateAllSpacings(false);
    }

    public void ShowTimeCB()
    {
      ShowScoresCB();

      if (_mainWinTimeFormatTextText != null)
      {
        _mainWinTimeFormatTextText.Enable(_game.GetUserOptions(false).Misc.ShowTime);
      }
      if (_mainWinTimeFormatChoice != null)
      {
        _mainWinTimeFormatChoice.Enable(_game.GetUserOptions(false).Misc.ShowTime);
      }
    }

    public void TimeFormatCB()
    {
      _game.GetGameTime().ResumeGame();
      _game.GetGameTime().UpdateTimeStr(true);
      _game.GetGameTime().PauseGame(true);
    }

    public void ShowScoresCB()
    {
      bool shown = false;
      if (_game.GetUserOptions(false).Misc.ShowTime || _game.GetUserOptions(false).Misc.ShowScore || _game.GetUserOptions(false).Misc.ShowClock)
      {
        shown = true;
      }

      if (_mainWinScoresTimeBlendTextText != null)
      {
        _mainWinScoresTimeBlendTextText.Enable(shown);
      }
      if (_mainWinScoresTimeBlendHScrollbar != null)
      {
        _mainWinScoresTimeBlendHScrollbar.Enable(shown);
      }
    }

    public void ShowClockCB()
    {
      ShowScoresCB();
    }

    public void ShowBatteryCB(Button.CallbackInfo ci, bool data1)
    {
      _game.GetMisc().CheckBatteryTimeNow();
    }

    public void BatteryPosCB()
    {
      ShowBatteryCB(null, false);
    }

    public void FlashBatteryCB()
    {
      if (_mainWinFlashBatteryHScrollbar != null)
      {
        _mainWinFlashBatteryHScrollbar.SetText(_game.GetUserOptions(false).Misc.BatteryThrobPerc.ToString() + " %");
      }
    }

    public void BatteryTransCB()
    {
      ShowBatteryCB(null, false);
    }

    public void OptionsMenuClosingCB(bool fromBackButtonPress, out bool canLeaveScreenFromBackButtonPress)
    {
      canLeaveScreenFromBackButtonPress = true;
    }

    public void DoneCB()
    {
      _game.GetScreens(false).GetHelpCC().DoneCB();
    }

  }
}

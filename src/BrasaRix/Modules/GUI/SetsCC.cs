/*
 * Drives two option screens, both collection controllers over a Screens object: the board set
 * chooser (SetsCC) and the startup options (StartupCC). SetsCC fetches its Sets through a callback
 * on every use. It binds a set list panel and a texture quality choice to stored settings, routes
 * button presses to handlers that rebuild the board through UpdateBoard, and draws a game preview
 * from its render callback. On mobile it also runs a photo picker as a small stage machine:
 * StartGettingPhoto opens the picker, TickCB polls it, and GotPhotoCB scales the image and either
 * hands it to a card back callback or saves it as the board background. StartupCC binds one yes/no
 * option to the resolution settings and goes back a screen when done.
 */
using System.Collections.Generic;
using Engine;
using Engine.GUI;
using static Engine.GUI.Window;

namespace BrasaRix.Modules.GUI
{
  public class SetsCC : SetsCollectionController
  {
    private Modules             _modules;
    private ModulesScreens      _moduleScreens;
    private Engine.Controllers  _controllers;
    private bool                _showControllerButtons;
    public delegate void UpdateBrightnessDelegate();
    private UpdateBrightnessDelegate?  _updateBrightnessCB = null;
    public delegate void BoardUpdatedDelegate(bool draggingScrollbarWhileEditingBoard);
    private BoardUpdatedDelegate?      _boardUpdatedCB = null;
    /// <summary>
    /// Mirrors whether the view button is held; while true, RenderCB draws the game over the full
    /// 640x480 area instead of the preview area.
    /// </summary>
    private bool                _viewButtonPressed = false;
    public delegate void DoneGettingCardBackPhoto(Tga tga);
    /// <summary>
    /// Chooses the mode of the photo flow: non-null means the picked image is a card back passed to
    /// this callback, null means it becomes the board background.
    /// </summary>
    private DoneGettingCardBackPhoto? _doneGettingCardBackPhotoCB = null;
    /// <summary>
    /// Photo picker stage: 0 idle, 1 waiting for the picker's answer (TickCB polls only then), 2
    /// answer received.
    /// </summary>
    private sbyte               _gettingPhotoStage_Mobile = 0;
    public delegate Sets GetSetsDelegate();
    private GetSetsDelegate?           _getSetsCB = null;
    public delegate void SetScreenClearColourDelegate(bool forceMenuCol);
    private SetScreenClearColourDelegate?  _setScreenClearColourCB = null;
    private ModulesScreens.RenderGameDelegate?  _renderGameCB = null;
    private OptionsCC.IsInMainMenuDelegate?     _isInMainMenuCB = null;
    private OptionsCC.OptionsScreenDoneDelegate?      _optionsDoneCB = null;
    /// <summary>
    /// Duration passed to PopupNoticeForTime when the photo picker cannot be opened.
    /// </summary>
    private const double        SC_POPUP_NOTICE_TIME = 4d;

    public bool IsGetFileOn()
    {
      return false;
    }

    public void SetUpdateBrightnessCB(UpdateBrightnessDelegate cb)
    {
      _updateBrightnessCB = cb;
    }

    /// <summary>
    /// Modules and module screens are asserted non-null. The callbacks are stored as given, and
    /// every method that calls one checks it for null first.
    /// </summary>
    public SetsCC(Screens screens, Modules modules, ModulesScreens moduleScreens, Engine.Controllers controllers, bool showControllerButtons,
                  GetSetsDelegate getSetsCB, SetScreenClearColourDelegate setScreenClearColourCB, BoardUpdatedDelegate boardUpdatedCB, ModulesScreens.RenderGameDelegate renderGameCB,
                  OptionsCC.IsInMainMenuDelegate isInMainMenuCB, OptionsCC.OptionsScreenDoneDelegate optionsDoneCB) : base(screens)
    {
      _modules      = modules;      Log.Assert(_modules        != null, "No modules");

      _moduleScreens = moduleScreens; Log.Assert(_moduleScreens != null, "No module screens");
      _controllers      = controllers;
      _showControllerButtons = showControllerButtons;
      _getSetsCB        = getSetsCB;
      _boardUpdatedCB        = boardUpdatedCB;
      _renderGameCB        = renderGameCB;
      _setScreenClearColourCB = setScreenClearColourCB;
      _isInMainMenuCB        = isInMainMenuCB;
      _optionsDoneCB        = optionsDoneCB;
    }

    public void       SetGetSetsCB(GetSetsDelegate getSetsCB)
    {
      _getSetsCB = getSetsCB;    
    }

    /// <summary>
    /// Leaves the screen untouched when no Sets can be fetched. Otherwise it resolves the main
    /// window, binds the controls and chooses between the board preview and the hidden preview
    /// area.
    /// </summary>
    public override void StartingCB(object? extraData)
    {
      if (GetSets() == null) return;

      //Need this in case all buttons are hidden
      if (_mainWinBgText != null)
      {
        _mainWinWindow = _mainWinBgText.GetWindow();
      }
      else if (_mainWinSetPanel != null)
      {
        _mainWinWindow = _mainWinSetPanel.GetWindow();
      }
      else
      {
        Log.Error("Buttons do not exist.");
      }
      if (_mainWinWindow == null)
      {
        Log.Error("No main window");
        return;
      }

      if (Platform.IsMobile())
      {
        _mainWinWindow.SetBackTexButToNone();
      }

      SetupButtons();
      SetupPanel();

      //texqual
      if (_mainWinTexQualChoice != null)
      {
        if (_modules.Resolution != null)
        {
          _mainWinTexQualChoice.ChoiceSetStringsLanguageToken(3, "Boards_TexQualList");
          // Three quality entries. The choice starts at the stored BoardTexQuality, and each
          // change writes the selection straight back into the resolution settings, so TexQualCB
          // later reads the new value from there.
          _mainWinTexQualChoice.ChoiceSetSelAndUpdateCallback<sbyte>(_modules.Resolution.Settings.BoardTexQuality,
            (x)=>{ _modules.Resolution.Settings.BoardTexQuality = (sbyte)x.ChoiceGetSel(); }); 
        }
        else
        {
          _mainWinTexQualTextText.Hide();
          _mainWinTexQualChoice.Hide();
        }
      }

      //board
      if (IsInMainMenu())
      {
        // A tablet in the options menu shows the sets screen as an options sub-screen, so the
        // options screen's own board type selector is hidden to make room.
        if (Platform.IsTablet() && InOptionsMenu() && _moduleScreens.GetOptionsCC(false)._mainWinTypeBgText != null)
        {
          _moduleScreens.GetOptionsCC(false)._mainWinTypeBgText.Hide(); //type of title board selection is hidden when setting the board
        }
        CreateGraphics();
        UpdateMenuBgTex();
      }
      else
      {
        if (_mainWinRenderBgText != null && _mainWinBgText != null) //had to keep space for _mainWinRenderBgText, so move it again
        {
          Dimension area = _mainWinBgText.GetOrigAreaCopy();
          _mainWinRenderBgText.SetOrigArea(area);
          _mainWinRenderBgText.Hide();
        }
      }

      if (_mainWinViewButton != null)
      {
        // Asks for a callback on push-down as well, so ViewCB sees the press and the release and
        // _viewButtonPressed follows the button while it is held.
        _mainWinViewButton.WantPushButtonDownCallback(true);
      }
      // Starts each visit not pressed, so a held state from an earlier visit cannot leave the full
      // screen game view on.
      _viewButtonPressed = false;

      if (Platform.IsMobile())
      {
        ArrangeButtons();
      }

      if (_mainWinBgText != null)
      {
        _moduleScreens.GetOptionsCC(false).MoveButtons(_mainWinBgText);
      }

      _mainWinSetPanel?.PanelAutoCaptureActiveFrame(true, true);
    }

    /// <summary>
    /// Only a phone in portrait gets the custom layout. The panel's window fills the screen, both
    /// buttons sit at the bottom, and the panel is stretched down to just above the photo button.
    /// </summary>
    private void   ArrangeButtons()
    {
      if (!Platform.IsMobile()) return;

      if (!_program.IsOrientationPortraitOrPortraitUpsideDown()) return;

      if (!Platform.IsPhone()) return;

      Window? win = _mainWinSetPanel?._window;
      if (win == null)
      {
        Log.ErrorInternalError();
        return;
      }

      win.MakeFullScreen();

      _mainWinGetPhotoButton?.SetDefaultHeight();
      _mainWinViewButton?.SetDefaultHeight();
      _mainWinGetPhotoButton?.AlignToWindowBottom();
      _mainWinViewButton?.AlignToWindowBottom();

      if (_mainWinGetPhotoButton != null) // manage spacing
      {
        // Keeps a 20 unit gap: if the photo button's original Y were 400, the panel's Y2 edge
        // would be stretched to 380.
        _mainWinSetPanel?.StretchButtonY2(_mainWinGetPhotoButton.GetOrigAreaYPos() - 20);
      }
    }

    /// <summary>
    /// Single point of access to Sets. It logs and returns null when the callback is missing or
    /// yields nothing, and every caller returns early on null.
    /// </summary>
    private Sets? GetSets()
    {
      if (_getSetsCB == null)
      {
        Log.ErrorNotSetup();
        return null;
      }
      Sets? sets = _getSetsCB.Invoke();
      if (sets == null)
      {
        Log.Error("No sets");
        return null;
      }
      return sets;
    }

    private bool IsInMainMenu()
    {
      // A missing callback counts as being in the main menu.
      if (_isInMainMenuCB == null || _isInMainMenuCB()) return true;
      return false;
    }

    private bool InOptionsMenu()
    {
      // True only when screens are on, the current screen is the options screen and its active
      // sub-screen is the sets sub-screen.
      if (_mwin != null && _mwin.GetScreens().AreOn() && _mwin.GetCurrentScreen() == ModulesScreens.OptionsScreenId && _moduleScreens != null && _moduleScreens.GetOptionsCC(false) != null && _moduleScreens.GetOptionsCC(false).GetCurrentSubScreenId() == ModulesScreens.SetsOptionsSubScreenId) return true;
      return false;
    }

    /// <summary>
    /// On mobile the panel gets one entry per mobile set, filled by SetsControlFillPanelCB, and its
    /// position is tied both ways to the current set index. Centring and visibility run on every
    /// platform.
    /// </summary>
    public void SetupPanel()
    {
      Sets? sets = GetSets();
      if (sets == null) return;

      if (Platform.IsMobile())
      {
        _mainWinSetPanel!.PanelSetStringsCallback(sets.SetsListMobile.Count, -1, SetsControlFillPanelCB);
        _mainWinSetPanel.PanelSetPosAndUpdateCallback<short>(sets.GetCurSetVarMobile(), (x)=>{ sets.SetCurSetVarMobile((short)x.PanelGetPos()); });
      }
      _mainWinSetPanel!.PanelCenterToPosIfPossible();
      _mainWinSetPanel!.PanelEnsurePosIsVisible();
    }

    /// <summary>
    /// Gives the text for panel entry num. It returns an empty string without Sets, "???" for an
    /// index outside the mobile list, and null off mobile.
    /// </summary>
    private string? SetsControlFillPanelCB(int num, Button? buttonp = null)
    {
      Sets? sets = GetSets();
      if (sets == null) return "";

      if (Platform.IsMobile())
      {
        if (num < 0 || num >= sets.SetsListMobile.Count) return "???";
        return sets.GetNameMobile(num);
      }

      return null;
    }

    public bool CreateGraphics(bool getSets = true)
    {
      if (GetSets() == null) return true;

      if (Platform.IsMobile())
      {
      }

      return true;
    }

    public void DestroyGraphics()
    {
    }

    public void SetupButtons()
    {
      Sets? sets = GetSets();
      if (sets == null) return;

      if (Platform.IsMobile())
      {
        short curSetMobile = sets.GetCurSetVarMobile();
        if (curSetMobile < 0 || curSetMobile >= sets.SetsListMobile.Count) curSetMobile = 0;
      }
    }

    public void UpdateViewport()
    {
    }

    /// <summary>
    /// Polls the photo picker only while a selection is pending (stage 1).
    /// </summary>
    public override void TickCB()
    {
      if (_gettingPhotoStage_Mobile == 1) TickGettingPhoto_Mobile();
    }

    /// <summary>
    /// Returns true when the button belongs to this screen and was handled, false to let other
    /// handlers deal with it. The window's hide button ends the screen fully.
    /// </summary>
    public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
    {
      if (b == _mainWinSetPanel)
      {
        SetCB();
      }
      else if (b == _mainWinTexQualChoice)
      {
        TexQualCB();
      }
      else if (b == _mainWinTexQualInfoButton)
      {
        TexQualInfoCB();
      }
      else if (b == _mainWinEditButton)
      {
        EditCB();
      }
      else if (b == _mainWinDeleteButton)
      {
        DeleteCB();
      }
      else if (b == _mainWinGetPhotoButton)
      {
        GetPhotoCB();
      }
      else if (b == _mainWinViewButton)
      {
        ViewCB(b);
      }
      else if (_mainWinWindow != null && b == _mainWinWindow.GetHideButton())
      {
        DoneCB(true);
      }
      else
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Draws the game preview at different stages: on mobile before or after the menu window
    /// depending on the view button, on other platforms after the menu window inside the preview
    /// area.
    /// </summary>
    public override void RenderCB(RenderStage renderStage)
    {
      if (!_program._graphics.IsGraphicsDeviceReady())  return;

      if (Platform.IsMobile())
      {
        if (_viewButtonPressed)
        {
          // While the view button is held, the game is drawn at the full 640x480 area over the
          // menu window. This happens only in the PostMWin stage. Otherwise it is drawn into the
          // main window area in the PreMWin stage, drawn right after the board.
          if (renderStage != RenderStage.PostMWin) return;
          _renderGameCB?.Invoke(new Dimension(0f, 0f, 640f, 480f), true); //no clear - not sure why
          if (_mainWinViewButton == null || !_mainWinViewButton.IsPressed())
          {
            _viewButtonPressed = false; //safeguard against lost up callback
          }
        }
        else
        {
          if (renderStage != RenderStage.PreMWin) return;
          if (_mainWinWindow == null) return;
          _renderGameCB?.Invoke(_mainWinWindow._actualArea, true); //no clear - not sure why
        }
      }
      else
      {
        if (renderStage != RenderStage.PostMWin) return;
        // The preview is drawn only while its area is visible and the menu is the main menu.
        if (_mainWinRenderBgText == null || _mainWinRenderBgText.IsHidden()) return;
        if (_isInMainMenuCB != null && !_isInMainMenuCB()) return;
        // The game is drawn inside the preview area after a 10 unit inner margin is applied to it.
        _renderGameCB?.Invoke(_mainWinRenderBgText.GetActualAreaCopy().AddInnerMargin(10f), true); //no clear - not sure why

        if (_viewButtonPressed)
        {
          if (Platform.IsMobile())
          {
            _program._graphics.DisableBlending();
            _program._graphics.RestoreAfter2D();
            _renderGameCB?.Invoke(new Dimension(0f, 0f, 640f, 480f), true);
            _program._graphics.PrepareFor2DWithOrientation();
            _program._graphics.EnableDefaultBlendingType();
          }
          else
          {
            Log.ErrorNotVerified();
            _renderGameCB?.Invoke(new Dimension(0f, 0f, 640f, 480f), true);
          }
          if (_mainWinViewButton == null || !_mainWinViewButton.IsPressed())
          {
            _viewButtonPressed = false; //safeguard against lost up callback
          }
        }
      }
    }

    /// <summary>
    /// With checkOnly true it only reports whether the board would be drawn as the menu background.
    /// A phone needs the sets screen; tablets and other devices need the options screen showing the
    /// sets sub-screen.
    /// </summary>
    public bool DrawBackgroundForMenusMobile(bool checkOnly = false)
    {
      if (!Platform.IsMobile())
      {
        Log.Error("Should not be called.");
        return false;
      }
      if (_getSetsCB == null)
      {
        Log.ErrorNotSetup();
        return false;
      }
      if (_screens == null || !_screens.AreOn()) return false;
      if (Platform.IsPhone())
      {
        if (_mwin.GetCurrentScreen() != ModulesScreens.SetsScreenId) return false;
      }
      else if (Platform.IsTablet())
      {
        if (_mwin.GetCurrentScreen() != ModulesScreens.OptionsScreenId || _moduleScreens.GetOptionsCC(false) == null || _moduleScreens.GetOptionsCC(false).GetCurrentSubScreenId() != ModulesScreens.SetsOptionsSubScreenId) return false;
      }
      else
      {
        if (_mwin.GetCurrentScreen() != ModulesScreens.OptionsScreenId || _moduleScreens.GetOptionsCC(false) == null || _moduleScreens.GetOptionsCC(false).GetCurrentSubScreenId() != ModulesScreens.SetsOptionsSubScreenId) return false;
      }

      if (!checkOnly)
      {
        if (_program._graphics != null)
        {
          // Clears the screen and resets the transform before the board renders, so the background
          // is drawn from a blank screen with no leftover transform.
          _program._graphics.ClearScreen();
          _program._graphics.SetTransformMatrixIdentity();
          _getSetsCB().BoardRender();
        }
      }
      return true;
    }

    /// <summary>
    /// Handles a pick in the set panel. On mobile choosing a set drops any custom photo, so the
    /// chosen set's board is the one that gets loaded.
    /// </summary>
    public void   SetCB()
    {
      if (Platform.IsMobile())
      {
        Sets? sets = GetSets();
        if (sets != null) sets.Options.UsingCustomPhoto = false;
      }
      SetupButtons();
      UpdateBoard();
    }

    /// <summary>
    /// Applies the quality already stored in BoardTexQuality by the choice callback to the table
    /// and background textures, then rebuilds the board.
    /// </summary>
    public void   TexQualCB()
    {
      Sets? sets = GetSets();
      if (sets == null) return;

      if (_modules.Resolution == null) return;
      sets.BoardSetupTableAndBackgroundTexturesQuality(_modules.Resolution.Settings.BoardTexQuality);

      UpdateBoard();
    }

    public void   TexQualInfoCB()
    {
    }

    public void   EditCB()
    {
      if (Platform.IsMobile())
      {
        Log.Error("Should not be called.");
        return;
      }
    }

    public void   DeleteCB()
    {
      if (Platform.IsMobile())
      {
        Log.Error("Should not be called.");
        return;
      }
    }

    /// <summary>
    /// Tracks press and release; b.IsPressed is read on each call so the flag follows the button
    /// state.
    /// </summary>
    public void ViewCB(Button? b)
    {
      if (b == null) return;

      _viewButtonPressed = b.IsPressed();
    }

    /// <summary>
    /// A custom photo already in use is removed and the board rebuilt before the picker opens. No
    /// callback is passed, so the result becomes the board background.
    /// </summary>
    public void GetPhotoCB()
    {
      Sets? sets = GetSets();
      if (sets == null) return;

      if (sets.Options.UsingCustomPhoto)
      {
        // remove current
        sets.Options.UsingCustomPhoto = false;
        UpdateBoard();
      }

      // get photo
      StartGettingPhoto();
    }

    /// <summary>
    /// Returns false while the picker has not answered, so TickCB keeps polling. Once answered the
    /// stage moves to 2, and unless cancelled the file goes to GotPhotoCB with no preloaded image.
    /// </summary>
    public bool TickGettingPhoto_Mobile()
    {
      if (_gettingPhotoStage_Mobile != 1)
      {
        Log.Error("Not getting any photo [" + _gettingPhotoStage_Mobile + "].");
        return true;
      }

      string?   photoFilename   = null;
      Tga?      tga = null;
      bool      gotAnswer, gotCanceled, gotError;

      photoFilename = Engine.Android.Photos.GetSelectedFileName(out gotAnswer, out gotCanceled, out gotError);
      if (!gotAnswer) return false;

      _gettingPhotoStage_Mobile = 2;

      if (!gotCanceled) // gotError should still call GotPhotoCB
      {
        GotPhotoCB(photoFilename, tga);
      }

      return true;
    }

    //Launches a file browser. 
    public bool StartGettingPhoto(DoneGettingCardBackPhoto? doneGettingCardBackPhotoCB = null)
    {
      if (GetSets() == null) return false;

      _doneGettingCardBackPhotoCB = doneGettingCardBackPhotoCB;

      string captionText;
      if (doneGettingCardBackPhotoCB != null)
      {
        captionText = "Select a card back image";
      }
      else
      {
        captionText = "Select a background image";
      }

      if (_gettingPhotoStage_Mobile != 0 && _gettingPhotoStage_Mobile != 2)
      {
        Log.Error("_gettingPhotoStage_Mobile was " + _gettingPhotoStage_Mobile);
        _gettingPhotoStage_Mobile = 0;
      }

      if (!Engine.Android.Photos.Select(captionText, _program.GetAppDataSubFolder("Downloaded Photos")))
      {
        _mwin.PopupNoticeForTime("Sorry", 
                                 "A problem occurred - possibly photos are not supported on this device.", 
                                 SC_POPUP_NOTICE_TIME);   
        return false;
      }

      _gettingPhotoStage_Mobile = 1;
      return true;
    }

    /// <summary>
    /// The image comes from photoFilename when it has content, otherwise from the tga argument;
    /// with neither it fails. It is then reduced under a size limit and routed by
    /// _doneGettingCardBackPhotoCB.
    /// </summary>
    public bool GotPhotoCB(string photoFilename, Tga? tga = null)
    {
      Sets? sets = GetSets();
      if (sets == null) return false;

      if (!Platform.IsMobile())
      {
        Log.ErrorInternalError();
        return false;
      }

      _mwin.PopupNoticeShowItAndRemoveIt(null, "Working...");

      // Limits depend on purpose and device. For example a board on an HD tablet gets 2048, raised
      // below to 2048 + 1024 = 3072 off Mac and iOS; a card back on a plain tablet gets 256,
      // raised to 384.
      int maxSizeAllowed;
      if (_doneGettingCardBackPhotoCB != null) // card background
      {
        if (Platform.IsHDTablet())
        {
          maxSizeAllowed = 512;
        }
        else if (Platform.IsTablet())
        {
          maxSizeAllowed = 256;
        }
        else
        {
          maxSizeAllowed = 512;
        }
      }
      else // board background
      {
        if (Platform.IsHDTablet())
        {
          maxSizeAllowed = 2048;
        }
        else if (Platform.IsTablet())
        {
          maxSizeAllowed = 1024;
        }
        else
        {
          maxSizeAllowed = 2048;
        }
      }
      if (!Platform.IsMac() && !Platform.IsIOS())
      {
        maxSizeAllowed = maxSizeAllowed + (maxSizeAllowed / 2);
      }

      if (StringExtensions.HasContent(photoFilename)) //sometimes no photo file processed, so photoFilename==""
      {
        Texture? newTex = new Texture(_program, null, false);
        if (!newTex.Load(photoFilename, true, Texture.AlphaType.AllFull))
        {
          return false;
        }
        tga = new Tga();
        if (!tga.CreateFromTexture(newTex))
        {
          return false;
        }
        newTex = null;
      }
      else
      {
        if (tga == null)
        {
          Log.ErrorBadParameters();
          return false;
        }
      }
      // Rebuilds the image from newTga each pass until both width and height are within
      // maxSizeAllowed, destroying the temporary image and returning false if a step fails.
      while (tga.Width > maxSizeAllowed || tga.Height > maxSizeAllowed)
      {
        Tga? newTga = new Tga();
        if (!newTga.CreateFromTwiceSizeData(tga))
        {
          tga.Destroy();
          return false;
        }
        tga.Destroy();
        if (!tga.CreateFromOtherTga(newTga))
        {
          newTga.Destroy();
          return false;
        }
        newTga.Destroy();
      }
      // The card back callback receives tga, which is destroyed right after the call returns, so
      // the callback must take what it needs before returning.
      if (_doneGettingCardBackPhotoCB != null) // card background
      {
        _doneGettingCardBackPhotoCB(tga);
        tga.Destroy();
        return true;
      }
      // board background
      if (!tga.SaveToFile(_program.GetAppDataFolder() + "/SelectedBoard.tga"))
      {
        tga.Destroy();
        return false;
      }
      tga.Destroy();
      File.Delete(photoFilename, true);

      sets.Options.UsingCustomPhoto = true;
      UpdateBoard();

      return true;
    }

    public void     OptionsMenuClosingCB(bool fromBackButtonPress, out bool canLeaveScreenFromBackButtonPress)
    {
      // Leaving by back press is allowed; closing only restores the board textures without
      // navigating.
      canLeaveScreenFromBackButtonPress = true; //no reason not to - user is allowed to exit once photo is always selected

      DoneCB(false);
    }

    /// <summary>
    /// Always restores the board textures. With full set, the options done callback gets the first
    /// chance, and the screen goes back itself only when that callback is missing or returns false.
    /// </summary>
    public void     DoneCB(bool full)
    {
      RestoreBgTex();
      if (full)
      {
        if (_optionsDoneCB == null || !_optionsDoneCB())
        {
          _mwin.GoBackToPreviousScreen();
        }
      }
    }

    public void     RestoreBgTex()
    {
      Sets? sets = GetSets();
      if (sets == null) return;

      // Returns the background texture to the full 640x480 area and puts the table back in its
      // normal position, so the menu preview layout is undone.
      if (sets.BoardBgTexMobile != null && sets.BoardBgTexMobile.IsOk()) sets.BoardBgTexMobile.SetPosition(0, 0, 640, 480);
      if (sets.BoardMainTexMobile != null && sets.BoardMainTexMobile.IsOk()) sets.BoardUpdateTablePosition();
      return;
    }

    /// <summary>
    /// Rebuild order: wait popup, clear colour, menu preview texture, table load, then brightness
    /// and board updated callbacks, so those callbacks run after the new table is loaded.
    /// </summary>
    public void UpdateBoard()
    {
      Sets? sets = GetSets();
      if (sets == null) return;

      _program.ShowPopupPresentItAndDismissIt("Please wait...", Popup.Placement.BottomCenter, 1);

      _setScreenClearColourCB?.Invoke(false);

      UpdateBgTex();

      sets.BoardLoadTable();

      _updateBrightnessCB?.Invoke();

      _boardUpdatedCB?.Invoke(false);
    }

    public void UpdateMenuBgTex()
    {
      // Acts only while the sets screen is visible: on a phone the sets screen itself, elsewhere
      // the sets sub-screen of the options screen.
      if (_mwin == null || !_mwin.IsOn() || !_mwin.GetScreens().AreOn()) return;
        if (Platform.IsPhone())
        {
          if (_mwin.GetCurrentScreen() != ModulesScreens.SetsScreenId) return;
        }
        else
        {
          if (_mwin.GetCurrentScreen() != ModulesScreens.OptionsScreenId || _moduleScreens.GetOptionsCC(false).GetCurrentSubScreenId() != ModulesScreens.SetsOptionsSubScreenId) return;
        }

      Sets? sets = GetSets();
      if (sets == null) return;

      Button? b = _mainWinRenderBgText;
      if (Platform.IsMobile())
      {
        // The board texture is attached to the preview button only while that button is shown.
        if (b == null || !b.IsShown()) return;
        b.PictureAttachTextureToButton(sets.BoardMainTexMobile);
      }
    }

    public void UpdateBgTex()
    {
      UpdateMenuBgTex();
    }
  }

  /// <summary>
  /// Startup options screen with a single always-start choice and its info button.
  /// </summary>
  public class StartupCC : StartupCollectionController
  {
    private Modules             _modules;
    private OptionsCC.OptionsScreenDoneDelegate?      _optionsDoneCB = null;

    public override void TickCB()
    {
    }

    public override void RenderCB(Engine.GUI.RenderStage renderStage)
    {
    }

    public StartupCC(Screens screens,
        Modules modules, OptionsCC.OptionsScreenDoneDelegate? optionsDoneCB) : base(screens)
    {
      _modules              = modules;
      _optionsDoneCB        = optionsDoneCB;
    }

    public override void StartingCB(object? extraData)
    {
      // A two-entry no/yes list. With resolution settings present it is bound to
      // AlwaysLoadLastUser; without them the whole row is disabled.
      _mainWinAlwaysStartChoice?.ChoiceSetStringsLanguageToken(2, "Common_NoYesList");
      if (_modules.Resolution != null)
      {
        _mainWinAlwaysStartChoice?.ChoiceSetSelAndUpdateCallback<bool>(_modules.Resolution.Settings.AlwaysLoadLastUser,
            (x)=>{ _modules.Resolution.SetAlwaysLoadLastUserFlag(x.ChoiceGetSelBool()); }); 
      
      }
      else
      {
        _mainWinAlwaysStartTextText?.Disable();
        _mainWinAlwaysStartChoice?.Disable();
        _mainWinAlwaysStartInfoButton?.Disable();
      }

      if (Platform.IsMobile())
      {
        ArrangeButtons();
      }
    }

    /// <summary>
    /// Only a phone in portrait gets the custom layout: the choice's window fills the screen and
    /// the text, choice and info button are laid out as one line.
    /// </summary>
    private void   ArrangeButtons()
    {
      if (!Platform.IsMobile()) return;

      if (!_program.IsOrientationPortraitOrPortraitUpsideDown()) return;

      if (Platform.IsTablet()) return;

      List<ArrangeLine> lines = new List<ArrangeLine>();

      lines.Add(new ArrangeLine(_mainWinAlwaysStartTextText, _mainWinAlwaysStartChoice, _mainWinAlwaysStartInfoButton));

      Window? win = _mainWinAlwaysStartChoice._window;
      if (win == null)
      {
        Log.ErrorInternalError();
        return;
      }
      win.MakeFullScreen();

      win.ArrangeButtonsInLines(lines);
    }

    /// <summary>
    /// Returns true for the info button and the window's hide button, false for anything else.
    /// </summary>
    public override bool    ButtonsCallback(Button b, Button.CallbackInfo ci)
    {
      if (b == _mainWinAlwaysStartInfoButton)
      {
        AlwaysStartInfoCB();
      }
      else if (_mainWinWindow != null && _mainWinWindow.IsButtonHideButton(b))
      {
        DoneCB();
      }
      else
      {
        return false;
      }
      return true;
    }

    public void     AlwaysStartInfoCB()
    {
      _mwin.PopupMessage(Languages.LS("Startup_AlwaysStartWithCurrentPlayer").Text, Languages.LS("Startup_AlwaysStartWithCurrentPlayerMessage").Text);
    }

    public void     OptionsMenuClosingCB(bool fromBackButtonPress, out bool canLeaveScreenFromBackButtonPress)
    {
      canLeaveScreenFromBackButtonPress = true;
    }

    /// <summary>
    /// Same exit rule as SetsCC.DoneCB: the options done callback is tried first, and the screen
    /// goes back only when that callback is missing or returns false.
    /// </summary>
    public void     DoneCB()
    {
      if (_optionsDoneCB == null || !_optionsDoneCB())
      {
        _mwin.GoBackToPreviousScreen();
      }
    }
  }

}

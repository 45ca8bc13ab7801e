using Engine;
using Engine.GUI;

namespace BrasaRix.Modules.GUI
{
  /*!
  * User New Screen Collection Controller
  */
  public class UserNewCC : UserNewCollectionController
  {
    #region Variables

    private Modules _modules;
    private UserScreens _userScreens;

    private string _countryCodeSelected;
    private string _name;

    private bool _showedGetNamePopup;
    private int _countryNum;

    private sbyte _popupDone;   // TickCB helper

    private bool _startingCBFirstCall = true;

    private StringHolder _nameStringHolder = new StringHolder(null); // For name text editing.

    public bool? _continueCBValue = null;   // Helper to queue this call

    #endregion Variables

    #region Public Functions

    public UserNewCC(MWin mwin, Screens screens, UserScreens userScreens) : base(mwin, screens)
    {
      Log.Assert(userScreens != null, "No user screens");
      _userScreens = userScreens;
      _modules = _userScreens.GetModules();
      
      _name = null;
      _showedGetNamePopup = false;
      _countryNum = -1;

      _popupDone = 0;
    }

    // MWin Callback Functions 

    public override void StartingCB(object extraData)
    {
      // sets escape for window
      _mainWinBackButton.SetEscapeButtonForParentWindow();

      _countryCodeSelected = _userScreens.GetCountryCC().CountryCodeSelected;
      _mainWinNameButton.SetText(_name);

      // With nothing chosen on the country screen, the local country is the default.
      if (_countryCodeSelected.IsEmpty())
      { _countryCodeSelected = _modules.Countries.GetLocalCountryCode(); }

      _mainWinCountryButton.SetText(_modules.Countries.GetCountryNameFromCode(_countryCodeSelected));
      _countryNum = _modules.Countries.GetCountryNumFromCode(_countryCodeSelected, true);
      _mainWinCountryButton.SetExtraRenderCB(CountryButtonExtraRenderCB, 0);

      _userScreens.GetUsersCC().CreateGraphics(); // Re-create. Re-fills _graphics. This will also create the graphics related to the users title.
      _userScreens.GetUsersCC().SetupTitleButton(_mainWinGameTitlePicText, false);
      // if we have country support then we want to setup the graphics for it
      if (_modules.UserModule.CountryScreensEnabled)
      { _modules.Countries.CreateGraphics(); }

      if (_modules.UserModule.CountryScreensEnabled == false)
      {
        if (_mainWinCountryButton != null) { _mainWinCountryButton.Hide(); }
        if (_mainWinCountryTextText != null) { _mainWinCountryTextText.Hide(); }
      }

      // The name prompt opens automatically at most once per controller. Returning from the
      // country screen must not reopen it.
      if (_showedGetNamePopup == false)
      {
        if (_startingCBFirstCall)
        {
          // Only on the first entry is the device user's name offered as a default, and only if no
          // profile with that name already exists.
          string pcName = Misc.GetCurrentUsersName();
          if (pcName.HasContent() && !_modules.UserManager.DoesUserFileExist(pcName))
          {
            _name = pcName;
            _mainWinNameButton.SetText(_name);
          }
          _startingCBFirstCall = false;
        }

        if (_name.IsEmpty()) { NameCB(); }
        _showedGetNamePopup = true;
      }
    }
    public override void TickCB()
    {
      // Continue is deferred to the next tick so it runs outside button and popup callbacks. Only
      // the most recent request is kept.
      if (_continueCBValue != null)
      {
        DoContinueCB(_continueCBValue.Value);
        _continueCBValue = null;
        return;
      }
      if (_popupDone == 0) { return; }
      // _popupDone counts down one tick at a time, so name validation runs a few frames after the
      // text popup closes rather than inside its callback. AfterNamePopupCB sets it to 5.
      if (_popupDone > 1) { _popupDone--; return; }
      _popupDone = 0; // Popup is done.

      float popupTime = 2.0f;
      // Remove excess spaces.
      if (_name.HasContent())
      {
        if (_name.EndsWith(" "))
        { _name = _name.TrimEnd(' '); }
      }

      bool tooLong;
      // 20 is the maximum name length passed for validation. The same limit appears in
      // VerifyNameTextEntryOkCB and DoContinueCB and should be kept in step.
      if (!UserManager.IsUserNameOk(_name, 20, _program._mainFont, out tooLong))
      {
        if (tooLong)
        { _mwin.PopupNoticeForTime(null, Languages.LSE("UserNew_NameTooLong", "Invalid user name"), popupTime); }
        else
        { _mwin.PopupNoticeForTime(null, Languages.LSE("UserNew_InvalidPlayerName", "Invalid user name"), popupTime); }
        // An invalid name is cleared, so _name.IsEmpty() stays true and the name can be asked for
        // again.
        _name = "";
        _mainWinNameButton.SetText(_name);
        return;
      }

      // We have to check again in case another app started up and created a user with the same name while we were waiting for the popup.
      if (_modules.UserManager.DoesUserFileExist(_name))
      {
        _mwin.PopupNoticeForTime(null, Languages.LSE("UserNew_ThatPlayerAlreadyExists", "That user already exists"), popupTime);
        _name = "";
        _mainWinNameButton.SetText(_name);
        return;
      }
      _mainWinNameButton.SetText(_name);
    }
    public override void RenderCB(RenderStage renderStage) { }

    // Buttons Callbacks
    public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
    {
      if (ci.Button == _mainWinNameButton) { NameCB(); }
      else if (ci.Button == _mainWinCountryButton) { CountryCB(); }
      else if (ci.Button == _mainWinContinueButton) { ContinueCB(false); }
      else if (ci.Button == _mainWinBackButton) { BackCB(); }
      else { return false; }
      return true;
    }
    public void CountryButtonExtraRenderCB(Button button, in Dimension area, Textures.State state, int userDataNum)
    {
      // On mobile the flag is drawn outside the button, so the render area crop is restored first.
      if (Platform.IsMobile())
      {
        // The crop is undone first because the mobile flag is drawn outside the button's area.
        button.RestoreAfterRenderAreaCrop();
        _modules.Countries.DrawFlagOnOutsideRightOfButton(_countryNum, area, false);
        return;
      }
      _modules.Countries.DrawFlagOnRightSideOfButton(_countryNum, area, false, 0f);
    }
    public void NameCB()
    {
      _nameStringHolder.Value = _name;
      _mwin.PopupGetTextSetTypeKI(Button.TextEditType.String, false, true);
      _mwin.PopupGetText(null, Languages.LSE("UserNew_EnterAPlayerName", "Enter name:").ToString(), _nameStringHolder, AfterNamePopupCB, null,
        VerifyNameTextEntryOkCB);
    }
    private bool VerifyNameTextEntryOkCB(string text)
    {
      return UserManager.IsUserNameOk(text, 20, _program._mainFont, out _, true);
    }
    public void AfterNamePopupCB(MWin.PopupResult result)
    {
      if (result != MWin.PopupResult.Ok)
      { 
        if (_mainWinNameButton != null)
        { _mainWinNameButton.SetText(_name); }
        return;
      }
      _name = _nameStringHolder.Value;
      _popupDone = 5; // Do next popup in a moment.
    }
    public bool ResetAndLoadUser(string name)
    {
      if (name == null)
      {
        Log.ErrorBadParameters(null);
        return false;
      }
      _name = name;
      if (_mainWinNameButton != null)
      { _mainWinNameButton.SetText(_name); }
      if (_mwin.PopupIsOn()) { _mwin.PopupTurnOff(); }

      ContinueCB(true);

      return true;
    }
    public void CountryCB()
    {
      // The continue callback is cleared so the country screen returns here by going back, instead
      // of running a stale handler.
      if (_userScreens != null) { _userScreens.GetCountryCC().SetOnContinueCB(null); }
      _mwin.GotoScreen(Countries.CountryScreenId);
    }
    public void ContinueCB(bool forReset)
    {
      // A later call before the next tick overwrites an earlier one, so a reset request can be
      // replaced by a normal continue.
      _continueCBValue = forReset;
    }
    private void DoContinueCB(bool forReset)
    {
      bool tooLong;
      if (!UserManager.IsUserNameOk(_name, 20, _program._mainFont, out tooLong))
      {
        if (tooLong)
        { _mwin.PopupMessage(null, Languages.LSE("UserNew_NameTooLong", "Invalid Player Name").ToString()); }
        else
        { _mwin.PopupMessage(null, Languages.LSE("UserNew_InvalidPlayerName", "Invalid Player Name").ToString()); }
        return;
      }

      SetButtonTextForLoadingPresentItAndRestoreIt(_program, _mainWinContinueButton, _mainWinBackButton, null, _name);

      User user = _modules.UserManager.CreateNewUser(_name, null, _countryCodeSelected);
      // If creation fails, the screen is left as it is and the last-loaded user is not changed.
      if (user == null) { return; } // Must be duplicate - details already logged.

      // The saved last user is the file-safe name from the created user, not the raw typed text.
      _modules.Resolution.SetLastUserLoaded(user.GetNameForFiles(), false, false);
      
      if (!_userScreens.AfterUserCreatedOrLoaded(user, true, forReset))
      { return; }

      // The program will continue on on other code...
      _userScreens.Splash?.End();
    }

    // Set button text then present to the user and then restore old contents...
    // 'name' can be null if we're resetting a user

    public static void SetButtonTextForLoadingPresentItAndRestoreIt(Program program, Button b, Button hideButton1, Button hideButton2, string name)
    {
      // The old text and background are saved so they can be restored after the single
      // PresentDisplay. The loading look is visible only for the one frame presented before the
      // blocking load.
      string present = b.GetText();
      string presentTexButId = b.GetBackTexButId();

      if (name != null)
      { UsersCC.SetButtonTextToLoadingUser(b, name); }
      b.SetBackTexButToTexBut("Back2");

      // Hide the given buttons while the display is presented.
      bool hidden1 = false, hidden2 = false;
      // Only buttons that were shown are hidden, so exactly those are shown again afterwards.
      if ((hideButton1 != null) && hideButton1.IsShown()) { hideButton1.Hide(); hidden1 = true; }
      if ((hideButton2 != null) && hideButton2.IsShown()) { hideButton2.Hide(); hidden2 = true; }

      program.PresentDisplay();

      // restore the button back to what it was
      if (name != null)
      { b.SetText(present); }
      b.SetBackTexButToTexBut(presentTexButId);

      if (hidden1) { hideButton1.Show(); }
      if (hidden2) { hideButton2.Show(); }
    }

    public void BackCB()
    {
      _mwin.GoBackToPreviousScreen();
    }

    #endregion Public Functions
  }
} // End of namespace BrasaRix.Modules.GUI

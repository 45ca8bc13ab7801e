using System.Collections.Generic;
using Engine;
using Engine.GUI;

namespace BrasaRix.Modules.GUI
{
  /*!
  * User Load Collection Controller
  */
  public class UserLoadCC : UserLoadCollectionController
  {
    private Modules _modules;
    private UserManager _userManager;
    private UserScreens _userScreens;

    // This list is to store the list of user names BEFORE we know their display names.
    private List<UserListEntry> _userList;

    public UserLoadCC(MWin mwin, Screens screens, UserScreens userScreens) : base(mwin, screens)
    {
      Log.Assert(userScreens != null, "No user screens");
      _userScreens = userScreens;
      _modules = userScreens.GetModules();
      _userManager = _modules.UserManager;

      _userList = new List<UserListEntry>();
    }
    ~UserLoadCC() { Cleanup(); }

    // MWin Callback functions.

    public override void StartingCB(object extraData)
    {
      // sets escape for window
      _mainWinBackButton.SetEscapeButtonForParentWindow();

      SetupUserNameList();

      // The panel is built from the freshly scanned list, so SetupUserNameList must run before
      // this. With zero users the panel and action buttons are disabled below.
      _mainWinPanelPanel.PanelSetStringsCallback(GetNumUsers(), 7, FillPanelCB);
      _mainWinPanelPanel.PanelSetPanelItemRenderCB(PanelExtraRenderCB);
      _mainWinPanelPanel.Enable(GetNumUsers() >= 1);
      _mainWinLoadButton.Enable(GetNumUsers() >= 1);
      _mainWinSettingsButton.Enable(GetNumUsers() >= 1);
      _mainWinDeleteButton.Enable(GetNumUsers() >= 1);

      _mainWinSettingsButton.Hide();  // Settings not currently available on user load page.

      _userScreens.GetUsersCC().CreateGraphics();
      _userScreens.GetUsersCC().SetupTitleButton(_mainWinGameTitlePicText, false);

      // if we have country support then we want to setup the graphics for it
      if (_modules.UserModule.CountryScreensEnabled)
      { _modules.Countries.CreateGraphics(); }

      _mainWinLoadProgressText.Hide();
    }
    public override void TickCB()
    {
    }
    public override void RenderCB(RenderStage renderStage)
    {
    }

    // Button Callbacks

    public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
    {
      if (ci.Button == _mainWinPanelPanel) { PanelCB(); }
      else if (ci.Button == _mainWinSettingsButton) { SettingsCB(); }
      else if (ci.Button == _mainWinDeleteButton) { DeleteCB(); }
      else if (ci.Button == _mainWinLoadButton) { LoadCB(); }
      else if (ci.Button == _mainWinBackButton) { BackCB(); }
      else { return false; }
      return true;
    }

    // user name list functions

    // This function sets up the list of users, this should be called when going to this screen, or after any changes to the users file folder.
    public void SetupUserNameList()
    {
      _userList.Clear();

      string folderName;

      folderName = _program.GetAppDataSubFolder("Users", false);
      if (!File.DirectoryExists(folderName, false)) { return; }

      DirList dirList = new DirList();
      if (dirList.OpenDir(folderName, FilenameMatchCB, true))
      {
        if (dirList.PrepareToGetFilenamesInDir())
        {
          string name = null;
          do
          {
            name = dirList.GetNextFilenameInDir(); if (name == null) { name = ""; }
            if (name.HasContent())
            {
              // NOTE: We use Filenames with ".usn" extensions now.

              // ignore any "temp" or "Save" files.
              if (name.Length > 4 && !name.StartsWith("_ST_"))
              {
                if (name.EndsWith(".usr"))
                {
                  // This is the old pre MultiScreens "ending" - try to convert the old file.
                  string newFilename = folderName + "/" + name.Substring(0, name.Length - ".usr".Length) + ".usn";
                  // Conversion is only tried when no ".usn" of the same base name exists, so an
                  // already converted file is never overwritten and a failed conversion does not
                  // loop forever.
                  if (!File.Exists(newFilename, false))
                  {
                    if (_userManager.ConvertOldUserFileCB != null && _userManager.ConvertOldUserFileCB(_program, _modules, _userManager, _userManager._encryption,
                        folderName + "/" + name, newFilename))
                    {
                      dirList.CleanupAfterGettingFilenamesInDir();
                      dirList.CloseDir();
                      // After a successful conversion the directory now holds a new ".usn" file,
                      // so the scan restarts from scratch instead of continuing on a listing that
                      // no longer matches the folder. The handle is closed first so the recursive
                      // call can reopen the same folder.
                      SetupUserNameList();  // NOTE: Recalling ourselves.
                      return;
                    }
                  }
                }
                else
                {
                  UserListEntry entry = new UserListEntry();
                  // This relies on FilenameMatchCB letting through only names ending in a
                  // four-character extension.
                  entry.LocalName = name.Substring(0, name.Length - 4);  // Remove extension
                  bool cannotYetRead;
                  // A header-only load is used just to read the country code. Files that fail
                  // because they cannot yet be read are still listed, so the user can pick them
                  // and be offered reset or delete.
                  if (_userManager.LoadUser(entry.LocalName, null, true, out entry.LocalCountryCode, out cannotYetRead, out _, out _) || cannotYetRead)
                  { _userList.Add(entry); }
                }
              }
            }
          } while (name != null && name.HasContent());
          dirList.CleanupAfterGettingFilenamesInDir();
        }
        dirList.CloseDir();
      }
    }
    private bool FilenameMatchCB(int fileNum, string filename, string path) // NOTE: For dirList.
    {
      // Names under five characters are rejected so the four-character suffix check below never
      // runs on too short a string.
      if (filename.Length < 5)
      {
        return false;
      }

      if (filename.Substring(filename.Length - 4).Equals(".usn"))
      {
        return true;
      }

      if (filename.Substring(filename.Length - 4).Equals(".usr"))
      {
        return true;
      }

      return false;
    }

    public int GetNumUsers() { return _userList.Count; }  // May be 0.
    public string GetUsersLocalName(int listNum)
    {
      if (listNum < 0 || listNum >= _userList.Count)
      {
        Log.ErrorBadParameters(null);
        return null;
      }
      return _userList[listNum].LocalName;
    }
    public string GetUsersDisplayName(int listNum)  // NOTE: For now, Display names are the local names, but they could (later) be different.
    {
      if (listNum < 0 || listNum >= _userList.Count)
      {
        Log.ErrorBadParameters(null);
        return null;
      }
      return _userList[listNum].LocalName;
    }
    public string GetUsersCountryCode(int listNum)
    {
      if (listNum < 0 || listNum >= _userList.Count)
      {
        Log.ErrorBadParameters(null);
        return null;
      }
      return _userList[listNum].LocalCountryCode;
    }

    // Panel Functions.

    private string FillPanelCB(int num, Button button)
    {
      // Out-of-range rows show "??" instead of throwing.
      if (num < 0 || num >= _userList.Count) { return "??"; }
      return _userList[num].LocalName;
    }
    public void PanelCB()
    { }
    public void SettingsCB()
    { }
    public void DeleteCB()
    {
      int currentpos = _mainWinPanelPanel.PanelGetPos();
      if (currentpos < 0 || currentpos >= GetNumUsers()) { return; }

      string name = GetCurrentSelectedUserName();
      if (name.IsEmpty()) { return; }

      _mwin.PopupYesNo(Languages.LSE("UserLoad_Delete", "Delete Player").ToString() + " '" + name + "'",
        Languages.LSE("UserLoad_Confirm", "Are you sure you want to delete this player?").ToString(), AfterDeletePopupCB);
    }
    public void AfterDeletePopupCB(MWin.PopupResult result)
    {
      if (result != MWin.PopupResult.Ok) { return; }
      DoUserDeleteOrReset(false);
    }
    public void DoUserDeleteOrReset(bool forReset)
    {
      // The notification is sent before the delete so listeners can still see the user's files.
      // The name is read from the current panel position, which must still point at the same
      // entry.
      _userManager.UserAboutToBeDeletedCB?.Invoke(GetCurrentSelectedUserName(), forReset);

      _userManager.DeleteUser(GetCurrentSelectedUserName(), forReset);
      // Rerunning StartingCB rescans the folder and rebuilds the panel, so the deleted user
      // disappears and the buttons are disabled if none are left.
      StartingCB(null);
    }
    public string GetCurrentSelectedUserName()
    {
      return GetUsersLocalName(_mainWinPanelPanel.PanelGetPos());
    }
    public void LoadCB()
    {
      if (_mainWinPanelPanel == null) { return; }

      if (Platform.IsMobile())  // Mobile Note: For some strange reason we need to hide the Action Panel for keyboard input to work correctly.
      {
        if (_mainWinLoadProgressText != null)
        { _mainWinLoadProgressText.Hide(); }
      }

      UserNewCC.SetButtonTextForLoadingPresentItAndRestoreIt(_program, _mainWinLoadButton, _mainWinBackButton, _mainWinDeleteButton, null);

      string countryCode;
      if (_userManager.LoadUser(GetCurrentSelectedUserName(), null, false, out countryCode, out bool cannotBeRead, out _, out User user) == false)
      {
        if (cannotBeRead)
        {
          // The relabelling applies only to the next popup, so it must come right before
          // PopupYesNoCancel.
          _mwin.PopupChangeButtonTextsForNextPopup("Reset", "Delete", "Cancel");
          _mwin.PopupYesNoCancel("Unable to load player.",
            "It is possible that this player file is not compatible with the version of the program.\n\nDo you want to reset this player (all settings will be reset, but statistics etc. may be recoverable), or completely delete this player?",
            AfterLoadFailedPopupCB);
        }
        return;
      }

      _modules.Resolution.SetLastUserLoaded(GetCurrentSelectedUserName(), false, false);

      _userScreens.AfterUserCreatedOrLoaded(user, false, false);
    }
    public void AfterLoadFailedPopupCB(MWin.PopupResult result)
    {
      if (result == MWin.PopupResult.Ok) // Reset
      {
        if (GetCurrentSelectedUserName().IsEmpty())
        {
          Log.ErrorInternalError(null);
          return;
        }
        // The name is captured before the reset, because DoUserDeleteOrReset rebuilds the list and
        // the panel position may then refer to a different entry.
        string userName = GetCurrentSelectedUserName();

        DoUserDeleteOrReset(true);

        // Go to the User New Screen and do a quick-load of user the user.
        _mwin.GotoScreen(UserScreens.UserNewScreenId);
        // The quick-load queues a continue on the new-user screen, which recreates the user under
        // the same name.
        _userScreens.GetUserNewCC().ResetAndLoadUser(userName);
        userName = null;
        return;
      }
      // PopupResult.No is the middle "Delete" button, relabelled by
      // PopupChangeButtonTextsForNextPopup.
      if (result == MWin.PopupResult.No)  // Delete
      {
        DoUserDeleteOrReset(false);
      }
    }
    internal void PanelExtraRenderCB(Button button, in Dimension area, Textures.State state, int itemNum)
    {
      string CC = GetUsersCountryCode(itemNum);
      // Users without a stored country code get no flag.
      if (CC.IsEmpty()) { return; }
      _modules.Countries.DrawFlagOnRightSideOfButton(_modules.Countries.GetCountryNumFromCode(CC, true), area, false, 0f);
    }
    public void BackCB()
    {
      _mwin.GoBackToPreviousScreen();
    }

    // Public helper function for callers to check if the last user was loaded ok.
    //
    // If the user "wants" to load always, then 'wantsToLoadUserAlways' will be set to true on return.
    // This is used to "know" that we want to auto-load the user now.
    // This function will refresh the list of users on returning.

    public bool IsLastUserLoadedOk(out bool wantsToLoadUserAlways, out string userCountryCode)
    {
      wantsToLoadUserAlways = false;
      userCountryCode = null;

      SetupUserNameList();  // Refresh list.
      GetNumUsers();

      if (_modules.Resolution.Settings.LastUserLoaded.IsEmpty())
      { return false; }
      // This is a header-only load, used only to confirm the last user's file is still readable
      // and to get its country code.
      if (_userManager.LoadUser(_modules.Resolution.Settings.LastUserLoaded, null, true, out userCountryCode, out _, out _, out _) == false)
      { return false; }

      wantsToLoadUserAlways = _modules.Resolution.Settings.AlwaysLoadLastUser;
      return true;
    }

    // Public helper function to callers to see if users are available to load so can control the visiblity of that option in the menu (for example).
    // Returns true if at least one user is available.
    // This function will refresh the list of users on returning.
    public bool AreUsersAvailableToLoad()
    {
      if (UpdateListAndGetNumUsers() > 0) { return true; }
      return false;
    }
    // Updates the internal list of users and returns how many users found.
    public int UpdateListAndGetNumUsers()
    {
      SetupUserNameList();
      return GetNumUsers();
    }

    /// <summary>
    /// Also called from the finalizer, so it touches only the managed list.
    /// </summary>
    public void Cleanup()
    {
      _userList.Clear();
    }

    private class UserListEntry
    {
      public string LocalName, LocalCountryCode;
    }
  }
} // End of namespace BrasaRix.Modules.GUI

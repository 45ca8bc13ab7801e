/*
 * Drives the player-selection screen. It lists saved users, lets the player pick, create or delete
 * one, and can load the last user automatically. _autoLoadUser is a small state machine: 0 is off,
 * 1 is waiting, 2 is loading and 3 is failed. StartingCB arms it, AutoLoadUser switches it and the
 * controls, and TickCB moves it forward over time. Both auto and manual loads only put a name into
 * _loadUserName, and the next TickCB does the actual load. Deleting goes through a panel popup,
 * then a yes/no popup, then StartingCB to rebuild the list.
 */
using System;
using Microsoft.Xna.Framework;
using Engine;
using Engine.GUI;
namespace BrasaRix.Modules.GUI
{
public class UserSelectCC: UserSelectCollectionController
{
/// <summary>
/// The assert comes before userScreens is dereferenced. Auto-load starts off with no time
/// scheduled.
/// </summary>
public UserSelectCC(MWin mwin,Screens screens,UserScreens userScreens): base(mwin,screens)
{ Log.Assert(userScreens!=null,"No user screens");
  _userScreens=userScreens; _modules=userScreens.GetModules(); _userManager=_modules.UserManager;
  _autoLoadUser=0; _autoLoadUserTime=null; _lastUserCountryCode=null;}
public UserScreens GetUserScreens(){return _userScreens;}
public Program GetProgram(){return _program;}
/// <summary>
/// Rebuilds the whole screen. It runs on entry and again after a failed load, a deletion or a
/// closed delete panel, so it must be safe to call repeatedly.
/// </summary>
public override void StartingCB(object userData)
{
 UserLoadCC uload=_userScreens.GetUserLoadCC();
 // Turning auto-load off first re-enables the controls. The lines below then disable them again
 // when there are no users.
 AutoLoadUser(false); //turn off
 uload.SetupUserNameList();
 _mainWinPanelPanel.PanelSetStringsCallback(uload.GetNumUsers(),-1,
                                            new MWin.StringsCB(FillPanelCB));
 _mainWinPanelPanel.PanelSetPanelItemRenderCB(new Button.PANEL_ITEM_RENDER_CB(
                                                 PanelExtraRenderCB));
 // With zero users the list and Delete are disabled and the always-load checkbox is hidden, while
 // New stays available.
 _mainWinPanelPanel.Enable(uload.GetNumUsers()>=1);
 _mainWinNewButton.Enable();
 _mainWinDeleteButton.Enable(uload.GetNumUsers()>=1);
 if (_mainWinAlwaysLoadCheckbox!=null) _mainWinAlwaysLoadCheckbox.Show(uload.GetNumUsers()>=1);
 // Back on this screen closes the whole program.
 _mainWinWindow.SetBackButtonCB((bool backPressed)=>{Misc.CloseProgram(_program); return(true);});
 _userScreens.GetUsersCC().CreateGraphics();
 _userScreens.GetUsersCC().SetupTitleButton(_mainWinTitlePicText,false);
 _userScreens.GetUsersCC().UsersUpdateFlag(_mwin,_mainWinLangFlagButton);
 string lastUserLoaded=null;
 Modules modules=_userScreens.GetModules();
 if (modules!=null)
   { if (modules.UserModule!=null)
       { if (modules.UserModule.CountryScreensEnabled ||
             (_modules.UserModule.IsMultiLingual && Languages.GetNumberOfLanguages()>1))
           {if (modules.Countries!=null) modules.Countries.CreateGraphics();}}
     if (modules.Resolution!=null)
       lastUserLoaded=modules.Resolution.Settings.LastUserLoaded;}
 bool lastUserLoadSuccess=false;
 bool lastUserLoadUsedCorrectLang=false;
 // Scans every user. If a name appears more than once, the last match wins, so names "a","b","a"
 // select index 2.
 if (uload.IsLastUserLoadedOk(out lastUserLoadUsedCorrectLang,out _lastUserCountryCode))
   { lastUserLoadSuccess=true;
     if (StringExtensions.HasContent(lastUserLoaded))
       {
         int posLastUserLoaded=-1;
         for (int i=0;i<uload.GetNumUsers();i++)
           { if (StringExtensions.Is(uload.GetUsersLocalName(i),lastUserLoaded))
               posLastUserLoaded=i;}
         if (posLastUserLoaded>=0)
           { _mainWinPanelPanel.PanelSetPos(posLastUserLoaded);
             _mainWinPanelPanel.PanelCenterToPosIfPossible();}}}
 //this catches if settings were wiped out, language name is not set and user requires language to be set
 if (_modules.UserModule.IsMultiLingual && StringExtensions.IsEmpty(_modules.Resolution.Settings.LanguageName))
   { lastUserLoadUsedCorrectLang=false; _needToSelectLang=true;}
 if (_mainWinDeviceButton!=null) _mainWinDeviceButton.Hide();
 if (_userManager.ConvertOldUserFileCB!=null) Log.ErrorNotSupported();
 _mainWinImportButton.Hide();
 // Auto-load is armed 0.25 s ahead only if the last load succeeded and used the correct language.
 // State 3 blocks it, so after a failure the rebuild done by StartingCB does not retry forever.
 if (lastUserLoadSuccess && lastUserLoadUsedCorrectLang && _autoLoadUser!=3)
   { _autoLoadUserTime=DateTime.Now.AddSeconds(0.25); AutoLoadUser(true);}
 if (_mainWinNewButton!=null) _mainWinNewButton.SetText(Languages.LSE("Users_New","New Player"));
}
/// <summary>
/// A pending language choice comes first. It waits until no popup is open, then opens the language
/// screen once. In state 1, once the delay passes and a last-user name exists, the state becomes 2
/// and the name is queued. The load itself happens on the following tick.
/// </summary>
public override void TickCB()
{ if (_needToSelectLang!=null && _needToSelectLang.Value==true)
    { if (!_mwin.PopupIsOn())
        { _userScreens.GetUsersCC().LangCB(false,true); _needToSelectLang=false;}
      return;}
  if (_autoLoadUser>0)
    { if (_autoLoadUser==1)
        { if (_autoLoadUserTime!=null && DateTime.Now>=_autoLoadUserTime.Value &&
              _modules!=null && _modules.Resolution!=null &&
              StringExtensions.HasContent(_modules.Resolution.Settings.LastUserLoaded))
            { _autoLoadUser=2; _loadUserName=_modules.Resolution.Settings.LastUserLoaded; return;}
        }
    }
  // The name is cleared before loading, so a failure does not retry on every tick. A failure moves
  // state 2 to 3 and rebuilds the screen. The error popup is skipped if DoLoadUser already showed
  // one.
  if (_loadUserName!=null)
    { string userName=_loadUserName; _loadUserName=null;
      if (!DoLoadUser(userName))
        { Log.Error("Could not load user.");
          if (_autoLoadUser==2) _autoLoadUser=3; //failed
          StartingCB(null);
          if (!_mwin.PopupIsOn()) _mwin.PopupErrorMessage("Could not load user.");
}}}
/// <summary>
/// Returns false after showing its own error popup. On success it hands the user to UserScreens. It
/// saves the last-user setting only when the name differs from the stored one or always-load is
/// checked.
/// </summary>
bool DoLoadUser(string userName)
{ bool alwaysLoad=false;
  if (_mainWinAlwaysLoadCheckbox!=null && _mainWinAlwaysLoadCheckbox.CheckboxGet()) alwaysLoad=true;
  _mwin.PopupNoticeShowItAndRemoveIt(null,Languages.LS("Common_Loading")?.Text);
  string errStr; bool isBackupUserFile; bool projectOk=false; User outputUser;
  if (!_userManager.LoadUser(userName,null,false,out errStr,out isBackupUserFile,out projectOk,out outputUser))
    { _mwin.PopupMessage("Error","Unable to load user."); return(false);}
  _userScreens.AfterUserCreatedOrLoaded(outputUser,projectOk,false);
  if (_modules!=null && _modules.Resolution!=null)
    { if (_modules.Resolution.Settings.LastUserLoaded!=userName ||  alwaysLoad==true)
        _modules.Resolution.SetLastUserLoaded(outputUser.GetNameForFiles(),alwaysLoad);}
  return(true);
}
public override void RenderCB(RenderStage renderStage)
{
}
/// <summary>
/// Disables New, Delete and the list while auto-loading and hides the checkbox. The language flag
/// shows only when not auto-loading and more than one language exists.
/// </summary>
void AutoLoadUser(bool autoLoad)
{ if (_mainWinNewButton!=null) _mainWinNewButton.Enable(!autoLoad);
  if (_mainWinDeleteButton!=null) _mainWinDeleteButton.Enable(!autoLoad);
  if (_mainWinPanelPanel!=null) _mainWinPanelPanel.Enable(!autoLoad);
  if (_mainWinAlwaysLoadCheckbox!=null) _mainWinAlwaysLoadCheckbox.Show(!autoLoad);
  if (_mainWinLangFlagButton!=null)
    _mainWinLangFlagButton.Show(!autoLoad && _modules.UserModule.IsMultiLingual && Languages.GetNumberOfLanguages()>1);
  if (_mainWinSelTextText!=null)
    _mainWinSelTextText.SetText(Languages.LSE("Users_SelectPlayer","Select Player"));
  // The status text is first reset to the select prompt. When auto-loading it is replaced with a
  // message naming the last user, with a fallback if no name is stored.
  if (autoLoad)
    { Modules modules=_userScreens.GetModules();
      string lastUserLoaded=null;
      if (modules!=null && modules.Resolution!=null) lastUserLoaded=modules.Resolution.Settings.LastUserLoaded;
      if (StringExtensions.HasContent(lastUserLoaded))
        { string text;
          if (Languages.TokenExists("Users_LoadingPlayer"))
            text=Languages.GetStringFromTokenWithArg("Users_LoadingPlayer",lastUserLoaded);
          else text="Loading player "+lastUserLoaded+"...";
          if (_mainWinSelTextText!=null) _mainWinSelTextText.SetText(text);}
      else
        {if (_mainWinSelTextText!=null) _mainWinSelTextText.SetText("Loading...");}}
  // State 3 sticks here. Only NewCB, ExitCB and PanelCB clear it by setting 0.
  if (_autoLoadUser!=3) { if (autoLoad) _autoLoadUser=1; else _autoLoadUser=0;}
  if (_mainWinAlwaysLoadCheckbox!=null) _mainWinAlwaysLoadCheckbox.CheckboxSet(autoLoad,false);
}
void PanelExtraRenderCB(Button button,in Dimension area,Textures.State state,int itemNum)
{ _userScreens.GetUserLoadCC().PanelExtraRenderCB(button,in area,state,itemNum);}
/// <summary>
/// Returns false for any button it does not handle.
/// </summary>
public override bool ButtonsCallback(Button b,Button.CallbackInfo ci)
{ if (b==_mainWinPanelPanel) PanelCB();
  else if (b==_mainWinDeleteButton) DeleteCB();
  else if (b==_mainWinNewButton) NewCB();
  else if (b==_mainWinExitButton) ExitCB();
  else if (b==_mainWinLangFlagButton) _userScreens.GetUsersCC().LangCB(true,false);
  else return(false);
  return(true);
}
void NewCB() {_autoLoadUser=0; _mwin.GotoScreen(UserScreens.UserNewScreenId);}
void ExitCB() {_autoLoadUser=0;}
string FillPanelCB(int num,Button panelButton) {return(_userScreens.GetUserLoadCC().GetUsersDisplayName(num));}
/// <summary>
/// An index outside 0..user count-1 is ignored. A valid pick is only queued, and TickCB does the
/// load.
/// </summary>
void PanelCB()
{ if (_mainWinPanelPanel==null) return;
  UserLoadCC uload=GetUserScreens().GetUserLoadCC();
  _autoLoadUser=0;
  int pos=_mainWinPanelPanel.PanelGetPos();
  if (pos<0 || pos>=uload.GetNumUsers()) return;
  _loadUserName=uload.GetUsersLocalName(pos);
}
/// <summary>
/// The popup is 560x300 in portrait and 400x300 otherwise. The chosen row index is written into
/// _panelDelPosHolder, which starts at 0.
/// </summary>
void DeleteCB()
{ AutoLoadUser(false); //turn off
  _panelDelPosHolder=new IntHolder(0); float w,h;
  if (_program.IsOrientationPortraitOrPortraitUpsideDown()) {w=560; h=300;}
  else {w=400; h=300;}
  UserLoadCC uload=GetUserScreens().GetUserLoadCC();
  _mwin.PopupPanel(Languages.LSE("Users_DeleteSelect","Select User to Delete")?.Text,
                   null,uload.GetNumUsers(),-1,w,h,new MWin.StringsCB(FillPanelCB),false,true,
                   _panelDelPosHolder,new MWin.PopupPanelSelectionCallback(AfterDeletePanelCB),null,
                   new MWin.PopupCallback(PanelDoneCB));
}
/// <summary>
/// Closes the panel popup and checks the chosen index before asking for confirmation.
/// </summary>
void AfterDeletePanelCB(int pos)
{ if (_mwin==null || !_mwin.IsOn())
    { Log.ErrorInternalError(); return;} //should not happen
  AutoLoadUser(false); //turn off
  _mwin.PopupTurnOff();
  UserLoadCC uload=GetUserScreens().GetUserLoadCC();
  if (_panelDelPosHolder==null || _panelDelPosHolder.Value<0 || _panelDelPosHolder.Value>=uload.GetNumUsers()) return;
  _mwin.PopupYesNo(Languages.LSE("UserLoad_Delete","Delete User")?.Text,
                   Languages.LSE("UserLoad_Confirm","Are you sure you want to delete this user?")?.Text,
                   new MWin.PopupCallback(AfterDeletePopupCB));
}
/// <summary>
/// Only an Ok result deletes. The index is checked again before use, and StartingCB then rebuilds
/// the list without the deleted user.
/// </summary>
void AfterDeletePopupCB(MWin.PopupResult popupResult) //result from popupYesNo
{ if (_mwin==null || !_mwin.IsOn())
    { Log.ErrorInternalError(); return;} //should not happen
  AutoLoadUser(false); //turn off
  if (popupResult!=MWin.PopupResult.Ok) return;
  UserLoadCC uload=GetUserScreens().GetUserLoadCC();
  if (_panelDelPosHolder==null || _panelDelPosHolder.Value<0 || _panelDelPosHolder.Value>=uload.GetNumUsers()) return;
  string localName=uload.GetUsersLocalName(_panelDelPosHolder.Value);
  _userManager.DeleteUser(localName,false);
  StartingCB(null);
}
void PanelDoneCB(MWin.PopupResult result) {StartingCB(null);} //When returning from the panel popup
Modules _modules;
UserManager _userManager;
UserScreens _userScreens;
IntHolder _panelDelPosHolder;
/// <summary>
/// Public state shared by the callbacks. Values are 0 off, 1 waiting for _autoLoadUserTime, 2 name
/// queued, 3 failed.
/// </summary>
public sbyte _autoLoadUser; //0:off, 1:try autoload, 2:trying to load, 3:cannot autoload
public DateTime? _autoLoadUserTime;
/// <summary>
/// Holds the name that TickCB will load next. It is null when no load is pending.
/// </summary>
public string _loadUserName;
public string _lastUserCountryCode;
/// <summary>
/// Null and false both mean no language choice is needed. Only true makes TickCB open the language
/// screen.
/// </summary>
bool? _needToSelectLang;
}}

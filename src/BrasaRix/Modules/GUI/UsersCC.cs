/*
 * Runs the main users screen: it shows a continue button for the last player, new, manage,
 * language and exit buttons, and it loads title and splash graphics. StartingCB lays out the
 * screen and may queue an automatic load. A load goes through LoadUserSoon, which hides the
 * buttons and arms a frame countdown. RenderCB counts that down, and TickCB calls LoadUserNow once
 * it reaches zero, so the loading text and splash get drawn before the load runs. Language choice
 * goes through a popup panel. Its done callback applies the language, rebuilds the graphics, saves
 * the setting and refreshes the screen.
 */
using System;
using Engine;
using Engine.GUI;

namespace BrasaRix.Modules.GUI
{
    public class UsersCC : UsersCollectionController
    {
        const string GG_SHARED_APP_GROUP_NAME = "XXXXXXXXXX.CommonFiles";

        Modules _modules;
        UserManager _userManager;

        UserScreens _userScreens;

        /// <summary>
        /// Filled by IsLastUserLoadedOk in StartingCB. When it is empty,
        /// ContinueButtonExtraRenderCB draws no flag.
        /// </summary>
        string _lastUserCountryCode;    //Contry for last loaded player.

        /// <summary>
        /// Null means no load is pending. LoadUserSoon sets it to 4, RenderCB lowers it once per
        /// PostMWin pass, and TickCB starts the load when it reaches 0. It goes 4, 3, 2, 1, 0 over
        /// four rendered frames.
        /// </summary>
        int? _continueUserTicks = null;

        /// <summary>
        /// Set to true by StartingCB when the game is multilingual and no language is saved yet.
        /// TickCB then opens the language picker once no popup is showing, and sets this back to
        /// false so the picker opens only once.
        /// </summary>
        bool? _needToSelectLang = null;
        /// <summary>
        /// Set one second ahead by LangPanelDoneCB on the desktop users screen. Until then TickCB
        /// returns early, which holds back any pending load.
        /// </summary>
        DateTime? _langPanelDoneTime = null;   //When user selects a language, we countdown a timer.  This lets us know for how long we're supposed to continue counting down the timer.
        Texture _titleTextTex;   //Texture, not button.
        Picture _titleTextEpic;   //Picture, not button.
        Texture _ggTextTex;   //Texture, not button.
        Picture _ggTextEpic;   //Picture, not button.

        //LoadUserNow() needs this.
        string _userBeingLoaded;

        /// <summary>
        /// Selection holder passed to the language popup panel. LangCB creates a new one each time,
        /// LangPanelSelCB writes to it, and LangPanelDoneCB reads the final choice from it.
        /// </summary>
        IntHolder _langPanelSelNum;

        public UsersCC(MWin mwin, Screens screens, UserScreens userScreens) : base(mwin, screens)
        {
            // The assert does not stop the constructor, so a null userScreens fails on the next
            // line.
            Engine.Log.Assert(userScreens != null, "No user screens");
            _userScreens = userScreens;
            _modules = userScreens.GetModules();
            _userManager = _modules.UserManager;

            // The pictures and textures start empty. CreateGraphics loads them later, and only
            // when they are not already loaded.
            _titleTextEpic = new Picture(_program);
            _titleTextTex = new Texture(_program, null, false);
            _ggTextTex = new Texture(_program, null, false);
            _ggTextEpic = new Picture(_program);
        }

        //*** General.

        public bool UsersInUsersOrCountryScreens(MWin mwin)
        {
            if (mwin == null)
            {
                Engine.Log.ErrorBadParameters();
                return false;
            }

            // True for five screens: the user select list, the main users screen, the load list,
            // the new user name entry and the country screen.
            if (mwin.GetCurrentScreen() == UserScreens.UserSelectScreenId)
                return true;    //Android only: User names list.
            else if (mwin.GetCurrentScreen() == UserScreens.UsersScreenId)
                return true;    //Desktop main screen.
            else if (mwin.GetCurrentScreen() == UserScreens.UserLoadScreenId)
                return true;    //Desktop only: User names lists.
            else if (mwin.GetCurrentScreen() == UserScreens.UserNewScreenId)
                return true;    //User name edit area.
            else if (mwin.GetCurrentScreen() == Countries.CountryScreenId)
                return true;    //Country screen.
            else
                return false;
        }

        public override void StartingCB(object extraData)
        {
            // Mobile skips this screen's setup and goes straight to the user select list.
            if (Platform.IsMobile())
            {
                _mwin.GotoScreen(UserScreens.UserSelectScreenId);
                return;
            }

            _continueUserTicks = null;

            // Unchecked at the start. It is checked again only for an automatic load, because
            // LoadUserSoon sets it to true.
            _mainWinAlwaysLoadCheckbox?.CheckboxSet(false);

            if (_mainWinContinueButton != null)
            {
                _mainWinContinueButton.SetExtraRenderCB(ContinueButtonExtraRenderCB);

                Dimension area = _mainWinContinueButton.GetOrigAreaCopy();
                if (_mainWinLoadProgressText != null)
                {
                    float marginSize = 1;
                    // Makes the progress text one unit larger than the continue button on every
                    // side, so it covers the button. A button at (100,200,300,40) gives
                    // (99,199,302,42).
                    _mainWinLoadProgressText.SetOrigPos(area.X - marginSize, area.Y - marginSize, area.W + marginSize + marginSize, area.H + marginSize + marginSize);
                }
                else
                    Engine.Log.Error("No load progress button.");
            }
            else
                Engine.Log.Error("No continue button.");

            string userToLoad = null;
            bool loadLockerToo = false;

            UserLoadCC ulCC = _userScreens.GetUserLoadCC();
            if (ulCC != null)
            {
                //Next line is to guarantee that user list is properly initialized.
                ulCC.SetupUserNameList();
            }
            else
            {
                Engine.Log.Error("No ulCC.");
            }

            if (_mainWinManageButton != null)
            {
                _mainWinManageButton.Show(!Platform.IsUWP());
                // Manage is hidden on UWP. It is enabled only when at least one user exists.
                _mainWinManageButton.Enable((ulCC != null && ulCC.GetNumUsers() > 0));
            }
            else
                Engine.Log.Error("No manage button");

            if (ulCC != null)
            {
                // The first out value doubles as the auto-load flag. The later checks for a
                // license popup and a missing language can still clear it.
                if (ulCC.IsLastUserLoadedOk(out loadLockerToo, out _lastUserCountryCode))
                {
                    userToLoad = _modules.Resolution.Settings.LastUserLoaded;
                    if (_mainWinContinueButton != null)
                    {
                        _mainWinContinueButton.SetText(Languages.LSE("Users_ContinuePlayer", "Continue Player", false) + ": " + userToLoad);
                        _mainWinContinueButton.Show();
                    }

                    if (_mainWinAlwaysLoadCheckbox != null)
                        _mainWinAlwaysLoadCheckbox.Show();
                    else
                        Engine.Log.Error("No always load button");
                }
                else
                {
                    if (_mainWinContinueButton != null)
                    {
                        _mainWinContinueButton.SetText(Languages.LSE("Users_ContinuePlayer", "Continue User", false));
                        _mainWinContinueButton.Hide();

                        // Focus moves to the new button so that focus does not stay on a hidden
                        // button.
                        if (_mainWinContinueButton.IsFocusButtonOfParentWindow())
                            _mainWinNewButton?.SetFocusButtonForParentWindow();
                    }

                    if (_mainWinAlwaysLoadCheckbox != null)
                        _mainWinAlwaysLoadCheckbox.Hide();
                    else
                        Engine.Log.Error("No always load button");
                }

                if (Platform.IsMobile() && ulCC.GetNumUsers() == 0)
                    _mainWinNewButton.SetOrigPos(120f, 400f, 400f, 40f);
            }

            if (_mainWinNewButton != null)
                _mainWinNewButton.SetText(Languages.LSE("Users_New", "New Player", false));

            // Country graphics are needed only for country screens or for drawing language flags.
            if (_modules.UserModule.CountryScreensEnabled || (_modules.UserModule.IsMultiLingual && Languages.GetNumberOfLanguages() > 1))
                _modules.Countries?.CreateGraphics();

            CreateGraphics();

            SetupTitleButton(_mainWinTitlePicText, false);
            UsersUpdateFlag(_mwin, _mainWinLangFlagButton);

            if (_mainWinLoadProgressText != null)
            {
                _mainWinLoadProgressText.Hide();
            }

            if (_mainWinDeviceButton != null)
                _mainWinDeviceButton.Hide();

            _mainWinImportButton?.Hide();

            //Restore user state.

            //Special: We don't need to load the user if it's going to pop up the license.
            if (_modules.Resolution.NeedToShowStandardLicense())
                loadLockerToo = false;

            // With no saved language, automatic loading is cancelled, and TickCB opens the
            // language picker instead.
            if (_modules.UserModule.IsMultiLingual && Engine.StringExtensions.IsEmpty(_modules.Resolution.Settings.LanguageName))
            {
                loadLockerToo = false;
                _needToSelectLang = true;
            }

            // An automatic load needs both a last user name and the auto-load flag. Otherwise the
            // always-load box is left unchecked.
            if (Engine.StringExtensions.HasContent(userToLoad) && loadLockerToo)
            {
                LoadUserSoon(userToLoad);
            }
            else
                _mainWinAlwaysLoadCheckbox?.CheckboxSet(false);

            if (_modules.Resolution.NeedToShowStandardLicense())
            {
                _modules.Resolution.ShowStandardLicensePopup(_mwin);
            }
        }

        public void LoadUserSoon(string userName)
        {
            if (Engine.StringExtensions.IsEmpty(userName))
            {
                Engine.Log.ErrorBadParameters();
                return;
            }

            // Only the name is stored here. The load runs a few frames later from TickCB, through
            // LoadUserNow.
            _userBeingLoaded = userName;

            _mainWinManageButton?.Hide();
            _mainWinExitButton?.Hide();
            _mainWinDeviceButton?.Hide();
            _mainWinNewButton?.Hide();
            _mainWinContinueButton?.Hide();
            // The checkbox is set to true before it is hidden, so the user is saved as always
            // loaded.
            _mainWinAlwaysLoadCheckbox?.CheckboxSet(true);  //So that user is always remembered as being loaded.
            _mainWinAlwaysLoadCheckbox?.Hide();
            _mainWinLangFlagButton?.Hide();
            _mainWinImportButton?.Hide();

            if (!Platform.IsMobile())
                _userScreens.Splash.ShowNow();

            // Gives about four render passes for the splash and the loading text to appear before
            // LoadUserNow blocks.
            _continueUserTicks = 4;
            if (_mainWinLoadProgressText != null)
            {
                _mainWinLoadProgressText.Show();

                UsersCC.SetButtonTextToLoadingUser(_mainWinLoadProgressText, _userBeingLoaded);
            }
        }

        void LoadUserNow()
        {
            // Guards against TickCB firing without a name set by LoadUserSoon.
            if (Engine.StringExtensions.IsEmpty(_userBeingLoaded))
            {
                Engine.Log.ErrorInternalError();
                return;
            }

            string errorMsg;
            bool success;
            bool needToLoadParticipationLocker;
            User user;
            if (!_userManager.LoadUser(_userBeingLoaded, null, false, out errorMsg, out success, out needToLoadParticipationLocker, out user))
            {
                // On failure the saved last user is cleared, and the main buttons come back. The
                // continue button stays hidden because there is no valid user to continue.
                _modules.Resolution.SetLastUserLoaded(null, false, false);

                _mainWinLoadProgressText?.Hide();
                //Show main screen buttons again.
                _mainWinExitButton?.Show();
                _mainWinNewButton?.Show();
                _mainWinContinueButton?.Hide();
                _mainWinManageButton?.Show(!Platform.IsUWP());
                // The lifted comparison gives false when there is no user-load controller, so
                // manage is then disabled.
                _mainWinManageButton?.Enable((_userScreens.GetUserLoadCC()?.GetNumUsers() > 0));
                bool showFlag = (_modules.UserModule.IsMultiLingual && Languages.GetNumberOfLanguages() > 1);
                _mainWinLangFlagButton?.Show(showFlag);

                return;
            }

            // On success control passes to UserScreens, and the splash is ended at once rather
            // than left showing.
            _userScreens.AfterUserCreatedOrLoaded(user, needToLoadParticipationLocker, false);

            //Special: Don't sit around showing spash screen.
            _userScreens.Splash.End();
        }

        public static void SetButtonTextToLoadingUser(Button b, string userName)
        {
            if (b == null)
            {
                Engine.Log.ErrorBadParameters();
                return;
            }

            if (Engine.StringExtensions.HasContent(userName))
            {
                string tl;
                // Uses the translated token with the name as its argument when it exists, and
                // falls back to English text otherwise. An empty name gives the plain loading text
                // and logs a warning.
                if (Languages.TokenExists("Users_LoadingPlayer"))
                    tl = Languages.GetStringFromTokenWithArg("Users_LoadingPlayer", userName);
                else
                    tl = "Loading player " + userName + "...";

                b.SetText(tl);
            }
            else
            {
                Engine.Log.Warning("No user name.");
                b.SetText("Loading...");
            }
        }

        public void UsersUpdateFlag(MWin mwin, Button b)
        {
            if (mwin == null || b == null)
                return;

            // The flag button is shown only when more than one language is available. Otherwise it
            // is hidden.
            if (_modules.UserModule.IsMultiLingual && Engine.Languages.GetNumberOfLanguages() > 1)
            {
                b.Show();

                //Draw flag over button.
                int countryNum = _modules.Countries.GetCountryNumFromCode(Engine.Languages.GetCurrentLanguageFlagCode(), false);
                // A negative number means no country matches the current language's flag code, so
                // any old flag texture is removed.
                if (countryNum >= 0)
                {
                    _modules.Countries.GetFlagTextureCoordinates(countryNum, out TexCoords tCoords);
                    _modules.Countries.GetFlagSizesForDrawingOnButtons(b.GetOrigAreaCopy().Size, true, out Size fSize, out float flagScale);
                    b.PictureAttachTextureToButton(_modules.Countries.GetFlagsTexture());
                    b.PictureSetTextureCoordinates(tCoords);

                    // Centres the flag with equal borders. A 100x40 button with a 60x30 flag gives
                    // borders of 20 left and right, and 5 top and bottom.
                    float borderX = (b.GetOrigAreaCopy().W - fSize.W) / 2f;
                    float borderY = (b.GetOrigAreaCopy().H - fSize.H) / 2f;
                    b.PictureSetBorders(borderX, borderY, borderX, borderY);
                }
                else
                    b.PictureRemoveTextureFromButton();
            }
            else
                b.Hide();
        }

        void ContinueButtonExtraRenderCB(Button buttonp, in Dimension area, Engine.GUI.Textures.State state, int userDataNum)
        {
            if (Engine.StringExtensions.IsEmpty(_lastUserCountryCode))
                return;

            if (Platform.IsMobile())
            {
                // The crop is lifted because the flag is drawn outside the right edge of the
                // button. On desktop the crop is put back afterwards, so later drawing for this
                // button stays clipped.
                buttonp?.RestoreAfterRenderAreaCrop();
                _modules.Countries.DrawFlagOnOutsideRightOfButton(_modules.Countries.GetCountryNumFromCode(_lastUserCountryCode, true), area, false);
            }
            else
            {
                buttonp.RestoreAfterRenderAreaCrop();
                _modules.Countries.DrawFlagOnOutsideRightOfButton(_modules.Countries.GetCountryNumFromCode(_lastUserCountryCode, true), area, false);
                buttonp.CropRenderAreaToButton();
            }
        }

        //*** Users pictures / textures.

        public bool CreateGraphics()
        {
            // Clears any overwrite callback before loading, so the file names come straight from
            // GetUserItemFilename.
            _modules.SetPictureTextureFileOverwriteCB(null);

            // The !IsOk check makes a repeat call skip a title texture that is already loaded.
            // DestroyGraphics must run first to force a reload.
            if (_modules.UserModule.TitlePicType == Modules.PictureType.Texture && _modules.GetUserItemFilename(Modules.UserItem.TitlePic) != null && !_titleTextTex.IsOk())
            {
                if (_modules.UserModule.TitlePicHasAlpha)
                {
                    string fileName = _modules.GetUserItemFilename(Modules.UserItem.TitlePic);
                    if (fileName != null)
                    {
                        // For multilingual games, a language-specific file is tried first. It is
                        // built as the path without extension, an underscore, the language flag
                        // code, a dot and the extension. It is used only if that file exists.
                        if (_modules.UserModule.IsMultiLingual)
                        {
                            string langCode = Languages.GetCurrentLanguageFlagCode();
                            if (Engine.StringExtensions.HasContent(langCode))
                            {
                                string fn1 = Engine.PathUtilities.GetExtensionFromFilename(fileName, true);
                                string fn2 = Engine.PathUtilities.GetFilenameWithoutExtensionWithPath(fileName);
                                string testFile = fn2 + "_" + langCode + "." + fn1;
                                if (Engine.File.Exists(testFile))
                                    fileName = testFile;
                            }
                        }
                        // JPG and BMP files take their alpha from black. Other formats use the
                        // alpha stored in the file.
                        Texture.AlphaType alphaType = Texture.AlphaType.FromFile;
                        if (Texture.GetFileExt(fileName) == Texture.FileExt.Jpg || Texture.GetFileExt(fileName) == Texture.FileExt.Bmp)
                        {
                            alphaType = Texture.AlphaType.FromBlack;
                        }
                        _titleTextTex.Load(fileName, true, alphaType);
                    }
                }
                else
                    _titleTextTex.Load(_modules.GetUserItemFilename(Modules.UserItem.TitlePic), false, Texture.AlphaType.AllFull);
            }

            // The picture branch loads only when the picture has no sets yet. LoadFromFile runs
            // only after the earlier checks pass, and CreateGraphics runs only if LoadFromFile
            // succeeds.
            if (_modules.UserModule.TitlePicType == Modules.PictureType.Picture && _modules.GetUserItemFilename(Modules.UserItem.TitleEpic) != null && _titleTextEpic.GetNumSets() <= 0 && _titleTextEpic.LoadFromFile(null, _modules.GetUserItemFilename(Modules.UserItem.TitleEpic)))
            {
                _titleTextEpic.CreateGraphics();
            }

            if (_modules.UserModule.GgTextPicType == Modules.PictureType.Texture && _modules.GetUserItemFilename(Modules.UserItem.SplashGgTextPic) != null && !_ggTextTex.IsOk())
            {
                _ggTextTex.Load(_modules.GetUserItemFilename(Modules.UserItem.SplashGgTextPic), false, Texture.AlphaType.AllFull);
            }

            if (_modules.UserModule.GgTextPicType == Modules.PictureType.Picture && _modules.GetUserItemFilename(Modules.UserItem.SplashGgTextEpic) != null && _ggTextEpic.GetNumSets() <= 0 && _ggTextEpic.LoadFromFile(null, _modules.GetUserItemFilename(Modules.UserItem.SplashGgTextEpic)))
            {
                _ggTextEpic.CreateGraphics();
            }

            // The splash is used only on desktop, matching the splash calls elsewhere in this
            // class.
            if (_modules.UserModule.ShowSplash && !Platform.IsMobile())
            {
                _userScreens.Splash.CreateGraphics();
            }

            return true;
        }

        public Texture GetTitleTexture()
        {
            return _titleTextTex;
        }

        public Picture GetGgTextPicture()
        {
            return _ggTextEpic;
        }

        public void SetupTitleButton(Button b, bool type)
        {
            if (b == null)
                return;

            b.SetBackTexButToNone();

            // A loaded texture wins over the picture. If neither is loaded, the button keeps no
            // image.
            if (_titleTextTex.IsOk())
                b.PictureAttachTextureToButton(_titleTextTex);
            else if (_titleTextEpic.GetNumSets() > 0)
                b.PictureAttachPictureToButton(_titleTextEpic, true, 1f);

            // A configured title size is used as given. Otherwise the size comes from per-layout
            // defaults indexed by the current layout, so layout 1 gives 620x65.
            if (_modules.UserModule.TitleDim.W > 0 && _modules.UserModule.TitleDim.H > 0)
                b.SetOrigArea(_modules.UserModule.TitleDim);
            else
            {
                float[] defaultSetSizesW = { 400, 620, 400, 460, 360 };
                float[] defaultSetSizesH = { 90, 65, 90, 60, 75 };

                Dimension area = b.GetOrigAreaCopy();
                area.W = defaultSetSizesW[(int)_program.GetCurrentLayout(Program.Layout.Unset)];
                area.H = defaultSetSizesH[(int)_program.GetCurrentLayout(Program.Layout.Unset)];
                if (_modules.UserModule.TitlePicWidthMult > 0)
                    area.W *= (float)_modules.UserModule.TitlePicWidthMult;
                if (_modules.UserModule.TitlePicHeightMult > 0)
                {
                    // Height scaling keeps the vertical centre. With Y 10, H 90 and a multiplier
                    // of 2, the centre stays at 55, H becomes 180 and Y becomes -35.
                    float oldCenterY = area.Y + (area.H / 2);
                    area.H *= (float)_modules.UserModule.TitlePicHeightMult;
                    area.Y = oldCenterY - (area.H / 2);
                }
                // Centres the title horizontally around x = 320.
                area.X = 320f - (area.W / 2);
                b.SetOrigArea(area);
            }

            if (_modules.UserModule.HasTitleText)
            {
                if (Engine.StringExtensions.HasContent(_modules.UserModule.TitleBackTexbutId))
                    b.SetBackTexButToTexBut(_modules.UserModule.TitleBackTexbutId);

                // The item filename value is used as the button's text here, not as a file to
                // load.
                if (_modules.GetUserItemFilename(Modules.UserItem.TitleText) != null)
                    b.SetText(_modules.GetUserItemFilename(Modules.UserItem.TitleText));

                if (_modules.UserModule.TitleTextScale.X != 0)
                    b.SetTextScale(_modules.UserModule.TitleTextScale.X, _modules.UserModule.TitleTextScale.Y);

                if (_modules.UserModule.TitleTextColour.A > 0)
                    b.SetTextColour(_modules.UserModule.TitleTextColour);
            }
        }

        /// <summary>
        /// LangPanelDoneCB calls this right before CreateGraphics, so the title and splash graphics
        /// are rebuilt for the new language.
        /// </summary>
        public void DestroyGraphics()
        {
            _titleTextTex.Destroy();
            _titleTextEpic.DestroyGraphics();
            _titleTextEpic.Destroy();

            _ggTextTex.Destroy();
            _ggTextEpic.Destroy();

            if (!Platform.IsMobile())
                _userScreens.Splash.DestroyGraphics();
        }

        //*** Cbs.

        public override void TickCB()
        {
            //Need to do this here as we monitor keyboard for Return/Escape before MWin get's chance to process it.
            if (Platform.IsDesktop() && _mwin.GetCurrentScreen() == UserScreens.UsersScreenId)
                _userScreens.Splash.Tick();

            // While the language picker is pending, nothing else in this tick runs. The picker
            // opens without a cancel button and with language detection, on the first tick with no
            // popup showing.
            if (_needToSelectLang.HasValue && _needToSelectLang.Value)
            {
                //Only do this if user has no popup on.
                if (!_mwin.PopupIsOn())
                {
                    LangCB(false, true);
                    _needToSelectLang = false;
                }

                return;
            }

            if (_mwin.PopupIsOn())
                return;

            // Holds off the pending load until the one-second delay set after a language change
            // has passed.
            if (_langPanelDoneTime.HasValue)
            {
                if (DateTime.Now < _langPanelDoneTime.Value)
                    return;

                _langPanelDoneTime = null;
            }

            // The load only fires off mobile and on the users screen. On mobile the counter is set
            // but never consumed here, so a load started on another screen waits until that screen
            // is current again.
            if (!Platform.IsMobile() && _mwin.GetCurrentScreen() == UserScreens.UsersScreenId && _continueUserTicks.HasValue && _continueUserTicks.Value == 0)
            {
                _continueUserTicks = null;
                LoadUserNow();
            }
        }

        /// <summary>
        /// Returns false for buttons it does not own, so the caller can treat them as unhandled.
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            if (b == _mainWinContinueButton)
                ContinueCB();
            else if (b == _mainWinNewButton)
                NewCB();
            else if (b == _mainWinManageButton)
                LoadCB();
            else if (b == _mainWinLangFlagButton)
                LangCB();
            else if (b == _mainWinExitButton)
                ExitCB();
            else
                return false;

            return true;
        }

        public override void RenderCB(RenderStage renderStage)
        {
            // Mobile clears the screen before MWin draws. On desktop the splash is drawn after
            // MWin, on the users screen only.
            if (renderStage == RenderStage.PreMWin)
            {
                if (Platform.IsMobile())
                {
                    _program._graphics.ClearScreenBuffer();     //Clears GPU buffers.
                }
            }
            else if (renderStage == RenderStage.PostMWin)
            {
                if (!Platform.IsMobile() && _mwin.GetCurrentScreen() == UserScreens.UsersScreenId)
                    _userScreens.Splash.Render(0);

                //Count down the ticks to wait before loading the user.
                if (_continueUserTicks.HasValue && _continueUserTicks > 0)
                    _continueUserTicks--;
            }
        }

        //*** Callbacks.

        public void NewCB()
        {
            if (!Platform.IsMobile())
                _userScreens.Splash.End();

            _mwin.GotoScreen(UserScreens.UserNewScreenId);
        }

        public void ContinueCB()
        {
            string userName = _modules.Resolution.Settings.LastUserLoaded;
            // Saves right away only when always-load is checked. In either case LoadUserSoon then
            // starts loading the stored name.
            if (_mainWinAlwaysLoadCheckbox != null && _mainWinAlwaysLoadCheckbox.CheckboxGet())
            {
                _modules.Resolution.SetLastUserLoaded(userName, true, false);    //Need to save so immediate close and re-run will load this user.
            }

            LoadUserSoon(userName);
        }

        public void LoadCB()
        {
            // Manage and exit do nothing on mobile.
            if (!Platform.IsMobile())
            {
                _userScreens.Splash.End();
                _mwin.GotoScreen(UserScreens.UserLoadScreenId);
            }
        }

        public delegate void AfterLangChangedDelegate();
        AfterLangChangedDelegate _afterLangChangedCB = null;

        public void LangCB(bool showCancelButton = true, bool detectLanguage = false, AfterLangChangedDelegate afterLangChangedCB = null)
        {
            _afterLangChangedCB = afterLangChangedCB;

            // The selection starts at the current language. Detection can replace it with the
            // language for the local country code, and if several languages match, the last one
            // wins.
            _langPanelSelNum = new IntHolder(Languages.GetCurrentLanguageNumber());

            //First figure out languages.

            if (detectLanguage && _modules?.Countries != null && Engine.StringExtensions.HasContent(_modules.Countries.GetLocalCountryCode()))
            {
                string language = Engine.Languages.GetLanguageNameInEnglishBasedOnCountryCode(_modules?.Countries?.GetLocalCountryCode());
                if (Engine.StringExtensions.HasContent(language))
                {
                    for (int i = 0; i < Engine.Languages.GetNumberOfLanguages(); i++)
                    {
                        if (Engine.StringExtensions.Is(Engine.Languages.GetLanguageNameInEnglish(i), language))
                            _langPanelSelNum.Value = i;
                    }
                }
            }

            float listHeight = 100;
            MWin.LayoutSettings layoutSettings = _mwin.GetLayoutSettings();
            if (layoutSettings != null)
                listHeight = (layoutSettings.DefaultButtonH * Languages.GetNumberOfLanguages()) + 10;
            // Panel widths are indexed by the current layout, in the same way as the title
            // defaults.
            int[] listWidths = { 200, 350, 250, 250, 200 };
            _mwin.PopupPanel(Languages.LSE("Users_SelectALanguage", "Select a language", false)?.Text, null, Languages.GetNumberOfLanguages(), -1, listWidths[(int)_program.GetCurrentLayout(Program.Layout.Unset)], listHeight, LangPanelGetStringCB, true, showCancelButton, _langPanelSelNum, LangPanelSelCB, null, LangPanelDoneCB);
            Button b = _mwin.PopupGetPanelButton();
            if (b != null)
            {
                b.SetTextAlign(Engine.Font.TextAlign.Left);
                b.PanelSetPanelItemRenderCB(LangPanelExtraRenderCB);
                // On the desktop users screen the panel is made semi-transparent and placed at the
                // bottom of the collection, and focus is moved if needed.
                if (Platform.IsDesktop() && _mwin.GetScreens()?.GetCurrentScreen() == UserScreens.UsersScreenId)
                {
                    b.GetWindow()?.SetTransparency(0.7f);
                    b.GetWindow()?.AlignToCollectionBottom();
                    _mwin.MoveFocusIfNeeded();
                }

                // With a console or D-pad, the panel captures the active frame so navigation stays
                // inside the list.
                if (Platform.IsConsole() || _mwin.UsingControllersDPadForNavigating())
                {
                    b.PanelAutoCaptureActiveFrame(true, true);
                    b._window.MoveCursorToButtonCenter(b); //There's no good reason to do this yet other than to make it explicit that controller buttons need a cursor.  Gamepads will accept a temporary cursor if one isn't already there.
                }
            }
        }

        string LangPanelGetStringCB(int num, Button button)
        {
            // Languages that do not use the Latin code set are listed by their English names, so
            // every entry is drawn with Latin characters.
            if (!Languages.DoesLanguageUseLatinCodeSet(num))
                return Languages.GetLanguageNameInEnglish(num);

            return Languages.GetLanguageNameNative(num);
        }

        void LangPanelSelCB(int panelCurPos)
        {
            _langPanelSelNum.Value = panelCurPos;

            // With a controller, a D-pad, or on mobile, a single selection closes the popup as if
            // OK was pressed. With a mouse on desktop, it only records the choice.
            if (Engine.Platform.IsConsole() || _mwin.UsingControllersDPadForNavigating() || Engine.Platform.IsMobile())
                _mwin.PopupTurnOffAndCallOkCB();
        }

        void LangPanelExtraRenderCB(Button button, in Dimension area, Engine.GUI.Textures.State state, int itemNum)
        {
            if (button == null)
                return;

            if (_modules == null || _modules.Countries == null)
                return;

            if (itemNum >= 0)
            {
                Dimension? itemArea = button.PanelGetNthItemsDimension(itemNum);
                if (itemArea != null)
                {
                    // Draws each language's flag on the right side of its own row, found through
                    // the item's flag code.
                    _modules.Countries.DrawFlagOnRightSideOfButton(_modules.Countries.GetCountryNumFromCode(Languages.GetLanguageCountryFlagCode(itemNum), false), itemArea.Value, false);
                }
            }
        }

        void LangPanelDoneCB(MWin.PopupResult result)
        {
            // Cancel and other non-OK results leave the language unchanged and keep the callback.
            if (result != MWin.PopupResult.Ok)
                return;

            if (_mwin == null || !_mwin.IsOn())
            {
                Engine.Log.ErrorInternalError();
                return;
            }
            _mwin.PopupTurnOff();

            // The Latin setting is read before the switch, so the font is reloaded only when the
            // new language moves into or out of the Latin code set. A custom font callback is used
            // when one is set, and the main font parameters otherwise.
            bool oldLatin = Languages.DoesCurrentLangaugeUseLatinCodeSet();
            Languages.SetCurrentLanguage(_langPanelSelNum.Value);
            DestroyGraphics();
            CreateGraphics();
            if (Languages.DoesCurrentLangaugeUseLatinCodeSet() != oldLatin)
            {
                if (_userManager?._reloadFontCB != null)
                    _userManager._reloadFontCB();
                else
                {
                    _program.SetDefaultMainFontParameters(Languages.GetCurrentLanguageFlagCode());
                    _program?.ReloadMainFont();
                }
            }
            _mwin.NewLanguageSet();

            // The chosen language and the fact that it was set are saved, so StartingCB will not
            // ask again on the next run.
            if (_modules?.Resolution != null)
            {
                _modules.Resolution.Settings.LanguageName = Languages.GetCurrentLanguageNameInEnglish();
                _modules.Resolution.Settings.LanguageWasSet = true;
                _modules.Resolution.SaveSettings();
            }

            if (Platform.IsDesktop())
            {
                if (_mwin.GetScreens()?.AreOn() == true && _mwin.GetScreens()?.GetCurrentScreen() == UserScreens.UsersScreenId)
                {
                    // On the desktop users screen, StartingCB is run again to refresh the texts,
                    // and a one-second hold blocks any load it queues. Other screens are reloaded
                    // instead.
                    _langPanelDoneTime = DateTime.Now.AddSeconds(1);
                    StartingCB(null);
                }
                else
                    _mwin.GetScreens().ReloadCurrentScreen();
            }
            else
                _mwin.GetScreens().ReloadCurrentScreen();

            // The callback is cleared before it is invoked, so a callback that calls LangCB again
            // can set a new one without it being wiped afterwards.
            AfterLangChangedDelegate temp = _afterLangChangedCB;
            _afterLangChangedCB = null;
            temp?.Invoke();
        }

        public void ExitCB()
        {
            // Ends the splash and closes the program with code 0. On mobile it does nothing.
            if (!Platform.IsMobile())
            {
                _userScreens.Splash.End();
                Engine.Misc.CloseProgram(_program, 0);
            }
        }

    }
}

/*
 * Holds the per-game module setup. The constructor stores the program, an account name and a game
 * version. The separate Setup calls then build the Resolution, UserManager and Countries objects.
 * It resolves asset filenames, giving a game-supplied callback priority over built-in defaults,
 * and registers that resolution with Picture so that known texture filenames are redirected. It
 * also creates, ticks, renders and destroys a menu background: a plain Texture on mobile and a
 * Picture elsewhere. The rest works out table sizes for each layout from base sizes, camera
 * aspects and the window's width-over-height ratio, and can push the result into Sets.
 */
using System;
using Microsoft.Xna.Framework;
using Engine;
using Engine.GUI;

namespace BrasaRix.Modules
{
    public class Modules
    {
        public const string EK2 = "<ENCRYPTION_KEY>";

        private Program _program = null;
        /// <summary>
        /// Game-supplied lookup that GetUserItemFilename tries first. It may be null, and then only
        /// the built-in defaults in that method's switch are available.
        /// </summary>
        private GetItemFilenameDelegate _getUserItemFilenameCB = null;

        /// <summary>
        /// Mobile menu background. CreateMenuGraphics creates it lazily, and it stays null when
        /// loading failed or after DestroyMenuGraphics; MenuBackgroundRender clears the screen in
        /// that case.
        /// </summary>
        private Texture _menuBgTex = null;
        /// <summary>
        /// Non-mobile counterpart of _menuBgTex, with the same lazy creation and null-means-absent
        /// rule.
        /// </summary>
        private Picture _menuBgEpic = null;

        //All of these values can be set after creation as normal class data members.
        public string ProgramNameForAccounts = null;
        public float GameVersion;

        /// <summary>
        /// Resolution, UserManager and Countries stay null until SetupResolution, SetupUserManager
        /// and SetupCountries run, so code touching them must run after the matching Setup call.
        /// </summary>
        public Resolution Resolution = null;
        /// <summary>
        /// Created here, so it is never null. SetupUserManager copies its argument into this object
        /// rather than replacing the reference.
        /// </summary>
        public UserModuleDetails UserModule = new UserModuleDetails();  //For the user module's specific accessors.
        public UserManager UserManager = null;
        public Countries Countries = null;

        public Modules(Program program, string programNameForAccounts, float gameVersion, GetItemFilenameDelegate getItemFilenameCB)
        {
            this._program = program;

            // A null name is allowed and stored as null. A non-null name must pass the
            // alphanumeric check or the assert reports it; the name is stored either way.
            if (programNameForAccounts != null)
            {
                Log.Assert(StringUtilities.IsStringAlphaNumeric(programNameForAccounts) == true, "Program name is not alpha-numeric.");
                this.ProgramNameForAccounts = programNameForAccounts;
            }
            else
                this.ProgramNameForAccounts = null;
            this.GameVersion = gameVersion;
            this._getUserItemFilenameCB = getItemFilenameCB;
        }

        public void SetupResolution(in Resolution.ModuleInfo moduleInfo, Encryption encryption, Controllers controllers)
        {
            // The Resolution must be constructed before SetupModule is called on it.
            this.Resolution = new Resolution(this._program, encryption, controllers);
            this.Resolution.SetupModule(in moduleInfo);
        }

        public void SetupUserManager(float userFileVersion, sbyte userFilesUseEncrpytion, Encryption encryption, UserManager.ReloadFontCB reloadFontCB,
                                     Type userExtraDataType, UserManager.DeleteExtraUserFilesDelegate deleteExtraUserFilesCB,
                                     UserManager.ConvertOldUserFileDelegate convertOldUserFileCB, string importOldUserFilesFolderName, string importOldUserWarningMessage,
                                     UserManager.AfterUserCreatedOrLoadedDelegate afterUserCreatedOrLoadedCB, UserManager.UserAboutToBeDeletedDelegate userAboutToBeDeletedCB,
                                     in UserModuleDetails userModule)
        {
            // The details are copied into the existing UserModule before the UserManager is built
            // with a reference to this object, so they are already in place at that point. A null
            // userModule leaves the current values untouched.
            if (userModule != null)
                Utilities.DuckCopyShallowSlow(this.UserModule, userModule);
            this.UserManager = new UserManager(this._program, this, userFileVersion, userFilesUseEncrpytion, encryption, reloadFontCB, userExtraDataType, deleteExtraUserFilesCB, convertOldUserFileCB,
                                               importOldUserFilesFolderName, importOldUserWarningMessage, afterUserCreatedOrLoadedCB, userAboutToBeDeletedCB);
        }

        public void SetupCountries(bool destroyTexWhenLeavingCountryScreen = true)
        {
            // The flag is passed straight to Countries.Setup, which runs right after construction.
            this.Countries = new Countries(this._program, this);
            this.Countries.Setup(destroyTexWhenLeavingCountryScreen);
        }

        //Text sizes per layout.
        private static readonly Vector2[] modulesLayoutsTextSizes = new Vector2[]
        {
            new Vector2(1.0f, 1.1f), //Desktop
            new Vector2(1.0f, 0.55f), //PhonePortrait
            new Vector2(1.0f, 1.0f), //PhoneLandscape
            new Vector2(1.0f, 0.55f), //TabletPortrait
            new Vector2(1.0f, 1.0f), //TabletLandscape
        };

        [System.Reflection.ObfuscationAttribute]
        public enum DateFormat : int
        {
            US,
            RestOfWorld
        };

        [System.Reflection.ObfuscationAttribute(ApplyToMembers = false)]
        public class Options //For use by modules that create screens that modify options. This is the combined options shared between the user module and this module.
        {
            [System.Reflection.ObfuscationAttribute] public DateFormat DateFormat;
            [System.Reflection.ObfuscationAttribute] public FourCharId OptionsSubScreenId;
            [System.Reflection.ObfuscationAttribute] public Platform.HybridMode HybridMode;

            public Options()
            {
                this.SetDefault(null);
            }
            public Options(string userCountryCode)
            {
                this.SetDefault(userCountryCode);
            }
            public void SetDefault(string userCountryCode)
            {
                // Only an exact "US" code picks US dates. For example, "GB", an empty string or a
                // null code all give RestOfWorld.
                if (userCountryCode != null && userCountryCode.Is("US") == true)
                    this.DateFormat = Modules.DateFormat.US;
                else
                    this.DateFormat = Modules.DateFormat.RestOfWorld;
                this.OptionsSubScreenId = FourCharId.NotSet;
                this.HybridMode = Platform.HybridMode.Detect;
            }

            public void CopyFrom(Options options, string userCountryCode)
            {
                // The defaults are reset first, so that when options is null the result is plain
                // defaults for the country. Otherwise the shallow copy then overwrites fields from
                // options.
                this.SetDefault(userCountryCode);
                if (options != null)
                {
                    Utilities.DuckCopyShallowSlow(this, options);
                }
            }
        }

        public enum PictureType : int
        {
            None,   //Never change this order, the value is stored on disk
            Texture,
            Picture
        }

        public enum UserModeOptions : int
        {
            Unset,
            Off,
            All,
            Mobile,
            DesktopTablet,
            DesktopUserCounting,
            SingleUserModeOnly
        }

        public class UserModuleDetails
        {
            public PictureType TitlePicType; //Never change this order, the value is stored on disk.
            public bool TitlePicHasAlpha = false;
            public Dimension TitlePicDimUnused;
            public bool HasTitleText;
            public string TitleBackTexbutId;
            public Vector2 TitleTextScale;
            public ColourRGBA TitleTextColour;

            public PictureType GgTextPicType; //Never change this order, the value is stored on disk.

            public bool CountryScreensEnabled;

            public bool ShowSplash;
            public Dimension SplashDim;
            public bool SplashTexsHaveAlphas;

            public bool IsMultiLingual;

            public UserModeOptions ModeOptions;
            public bool ShowNoUsersMessage;

            public string GameForumsLink;

            //*** Not saved ***//
            public float TitlePicWidthMult; //Can be used for adjusting width based on screen modes
            public float TitlePicHeightMult; //Can be used for adjusting height based on screen modes
            public Dimension TitleDim;
        }

        public class DataFiles
        {
            //These names are required, to make it easier to access by other modules, since most
            //of them will use these names.
            public const string COMMON_MISC_PIC = "Content/Common/Misc/Misc.png";
            public const string MENU_BG_EPIC = "Content/Common/MenuBg/MenuBg.ttx";
            public const string MENU_BG_EPIC_PIC = "Content/Common/MenuBg/MenuBg.xnb";
            public static readonly string SPLASH_EPIC = Platform.AssetsFolderName + "/Common/Splash/Splash.ttx";
            public static readonly string SPLASH_GG_TEXT_EPIC = Platform.AssetsFolderName + "/Common/Splash/GgText.ttx";
            public static readonly string SPLASH_GRASS_RING_PIC = Platform.AssetsFolderName + "/Common/Splash/GrassRing.png";
            public static readonly string SPLASH_GG_TEXT_PIC = Platform.AssetsFolderName + "/Common/Splash/GgText.png";
        };


        /// <summary>
        /// Returning null for an item makes GetUserItemFilename fall back to its built-in default.
        /// </summary>
        public delegate string GetItemFilenameDelegate(UserItem item);

        //Items whose filenames can be overridden per game through GetUserItemFilename.
        public enum UserItem : int
        {
            //Service and splash pics
            TitlePic, TitleEpic, TitleText,
            SplashPic1, SplashPic2, SplashPic3, SplashPic4, SplashEffectPic, SplashSoundFile, SplashGgTextEpic, SplashGrassRingPic, SplashGgTextPic,

            TexEffects1Pic,

            CommonMiscPic,

            MenuBgEpic, MenuBgPic, Icon
        }

        /// <summary>
        /// Registers PictureTextureFileOverwriteCB with Picture for all picture loads. The optional
        /// extra callback handles filenames that the built-in list does not know.
        /// </summary>
        public void SetPictureTextureFileOverwriteCB(Picture.TEXTURE_FILE_OVERWRITE_CB extraCb = null)
        {
            // Passing null keeps any extra callback set by an earlier call instead of clearing it.
            if (extraCb != null)
                this._extraEngPicFileOverwriteCb = extraCb;
            Picture.SetTextureFileOverwriteCB(this.PictureTextureFileOverwriteCB);
        }
        public string GetUserItemFilename(UserItem userItem)
        {
            // The game callback wins whenever it returns a non-null name. For example, if it
            // returns a custom menu background for MenuBgPic, the default path below is never
            // used.
            if (this._getUserItemFilenameCB != null)
            {
                string filename = this._getUserItemFilenameCB(userItem);

                if (filename != null)
                    return filename;
            }

            // Only six items have defaults here. Any other item, such as TitlePic or
            // TexEffects1Pic, resolves only through the game callback, and otherwise this logs an
            // error and returns null.
            switch (userItem)
            {
                case UserItem.SplashGrassRingPic:       return DataFiles.SPLASH_GRASS_RING_PIC;
                case UserItem.SplashGgTextPic:          return DataFiles.SPLASH_GG_TEXT_PIC;

                case UserItem.SplashGgTextEpic:         return DataFiles.SPLASH_GG_TEXT_EPIC;
                case UserItem.CommonMiscPic:            return DataFiles.COMMON_MISC_PIC; //For any games that don't overwrite it (for a default)
                case UserItem.MenuBgEpic:               return DataFiles.MENU_BG_EPIC;
                case UserItem.MenuBgPic:                return DataFiles.MENU_BG_EPIC_PIC;

                default:                        Log.Error("Unexpected item :" + userItem.ToString()); return null;
            }
        }

        private Picture.TEXTURE_FILE_OVERWRITE_CB _extraEngPicFileOverwriteCb = null;
        /// <summary>
        /// Maps five fixed texture filenames to user items, so each can be swapped per game through
        /// GetUserItemFilename. The path argument only matters when the extra callback is reached.
        /// </summary>
        public string PictureTextureFileOverwriteCB(string path, string filename)
        {
            if (filename.Is("GrassRing.png") == true)
                return this.GetUserItemFilename(UserItem.SplashGrassRingPic);
            else if (filename.Is("GgText.png") == true)
                return this.GetUserItemFilename(UserItem.SplashGgTextPic);
            else if (filename.Is("TexEffects1.png") == true)
                return this.GetUserItemFilename(UserItem.TexEffects1Pic);
            else if (filename.Is("Misc.png") == true)
                return this.GetUserItemFilename(UserItem.CommonMiscPic);
            else if (filename.Is("MenuBg.jpg") == true)
                return this.GetUserItemFilename(UserItem.MenuBgPic);
            
            // A filename outside the five handled ones goes to the extra callback when one is set;
            // otherwise an error is logged and null is returned.
            if (this._extraEngPicFileOverwriteCb != null)
                return this._extraEngPicFileOverwriteCb(path, filename);
            else
                Log.Error("Unexpected file <" + filename + ">");
            return null;

        }

        /// <summary>
        /// Builds the menu background only if it does not already exist, so repeated calls do not
        /// reload it. A load failure leaves the field null rather than throwing, and the method
        /// returns true in every case.
        /// </summary>
        public bool CreateMenuGraphics()
        {
            if (Platform.IsMobile() == true)
            {
                if (this._menuBgTex == null)
                {
                    this._menuBgTex = new Texture(this._program, null);
                    // On success the texture is stretched to fill the screen. On failure the field
                    // is reset to null, so the next call tries the load again.
                    if (this._menuBgTex.Load(this.GetUserItemFilename(UserItem.MenuBgPic), false, Texture.AlphaType.FromFileOrFull) == true)
                        this._menuBgTex.SetPositionToFillScreen();
                    else
                        this._menuBgTex = null;
                }
            }
            else if (this._menuBgEpic == null)
            {
                this._menuBgEpic = new Picture(this._program);
                bool loadedOK = false;
                // A Picture that already reports sets is not reloaded from file.
                if (this._menuBgEpic.GetNumSets() <= 0)
                    this._menuBgEpic.LoadFromFile(null, this.GetUserItemFilename(UserItem.MenuBgEpic));
                // Counts as loaded only if graphics were created and at least one set and one
                // texture exist. The draw area is then fixed at 640 by 480.
                if (this._menuBgEpic.CreateGraphics() == true && this._menuBgEpic.GetNumSets() > 0 && this._menuBgEpic.GetNumTextures() > 0)
                {
                    this._menuBgEpic.SetDrawArea(0, 0, 640, 480);
                    loadedOK = true;
                }
                // On any failure the partly built graphics are destroyed before the field is
                // cleared, so nothing is left allocated.
                if (loadedOK == false)
                {
                    this._menuBgEpic.DestroyGraphics();
                    this._menuBgEpic = null;
                }
            }

            return true;
        }

        /// <summary>
        /// Each field is nulled after it is destroyed, so a second call does nothing and
        /// CreateMenuGraphics will rebuild the background.
        /// </summary>
        public void DestroyMenuGraphics()
        {
            if (this._menuBgTex != null)
            {
                this._menuBgTex.Destroy();
                this._menuBgTex = null;
            }
            if (this._menuBgEpic != null)
            {
                this._menuBgEpic.DestroyGraphics();
                this._menuBgEpic = null;
            }
        }

        public void MenuBackgroundTick()
        {
            // Advances the desktop Picture by a fixed 1.0 per call. The mobile texture is not
            // ticked.
            if (this._menuBgEpic != null)
                this._menuBgEpic.Tick(1.0f);
        }
        /// <summary>
        /// Chooses the mobile or desktop background using the same Platform.IsMobile test as
        /// CreateMenuGraphics. A missing background means the screen buffer is only cleared.
        /// </summary>
        public void MenuBackgroundRender(MWin mwin)
        {
            if (Platform.IsMobile() == true)
            {
                if (this._menuBgTex == null)
                {
                    this._program._graphics.ClearScreenBuffer();
                    return;
                }

                // The previous graphics state is restored only when PrepareFor2DIfNeeded returned
                // true. On mobile the texture draw is also wrapped in BeginRendering and
                // EndRendering, while the desktop Picture draw below is not.
                bool startedCleanly = this._program._graphics.PrepareFor2DIfNeeded(true);
                this._program._graphics.BeginRendering();
                this._menuBgTex.Draw();
                this._program._graphics.EndRendering();
                if (startedCleanly == true)
                    this._program._graphics.RestoreAfter2D();
            }
            else
            {
                if (this._menuBgEpic == null)
                {
                    this._program._graphics.ClearScreenBuffer();
                    return;
                }
                
                bool startedCleanly = this._program._graphics.PrepareFor2DIfNeeded(true);
                this._menuBgEpic.Draw();
                if (startedCleanly == true)
                    this._program._graphics.RestoreAfter2D();
            }
        }

        /// <summary>
        /// Base table width, height and Y end come from the current layout, then optional
        /// multipliers and tablet camera-aspect correction are applied. The board size in Sets is
        /// set before the final aspect multipliers from GetTableWidthAndHeightMults are applied to
        /// the outputs. As a result, the board dimensions do not include those last factors.
        /// </summary>
        public void SetStandardBoardDimensions(Sets sets, Cameras cameras, out float tableWidth, out float tableHeight, out float tableYEnd,
                                               Program.Layout layoutOverwrite = Program.Layout.Unset,
                                               float? tableWidthMult = null, float? tableHeightMult = null)
        {
            // layoutOverwrite is passed to GetCurrentLayout, so the Unset default uses the
            // program's current layout.
            switch (this._program.GetCurrentLayout(layoutOverwrite))
            {
                case Program.Layout.Desktop:
                    tableWidth = 75.0f; tableHeight = 60.0f; tableYEnd = -23.5f;
                    break;
                case Program.Layout.PhonePortrait:
                case Program.Layout.TabletPortrait:
                    tableWidth = 45.0f; tableHeight = 62.0f; tableYEnd = -27.0f;
                    break;
                case Program.Layout.PhoneLandscape:
                    tableWidth = 114.0f; tableHeight = 71.5f; tableYEnd = -28.0f;
                    break;
                case Program.Layout.TabletLandscape:
                    tableWidth = 102.0f; tableHeight = 80.0f; tableYEnd = -28.0f;
                    break;
                // An unknown layout logs an error and returns 1, 1 and 0 at once, skipping every
                // later adjustment and the board update.
                default:
                    Log.Error("Bad layout.");
                    tableWidth = 1; tableHeight = 1; tableYEnd = 0;
                    return;
            }

            // The optional multipliers scale only width and height; tableYEnd is left unchanged.
            if (tableWidthMult != null)
                tableWidth *= tableWidthMult.Value;
            if (tableHeightMult != null)
            {
                tableHeight *= tableHeightMult.Value;
                Log.Error("Not tested (tableYEnd)");
            }

            // With null cameras, or no camera setting for the layout, the tablet aspect correction
            // is skipped.
            Cameras.CameraSetting camera = cameras?.GetCameraSettingForMobileLayout(layoutOverwrite);
            if (camera != null)
            {
                switch (this._program.GetCurrentLayout(layoutOverwrite))
                {
                    case Program.Layout.PhoneLandscape:
                        //Nothing needed.
                        break;
                    case Program.Layout.TabletPortrait:
                        // A tablet portrait table is widened by the ratio of the tablet camera
                        // aspect to the phone portrait camera aspect. For example, aspects of 0.75
                        // and 0.5625 give a factor of about 1.333, which turns a width of 45 into
                        // 60.
                        tableWidth *= camera.Aspect / cameras.GetCameraSettingForMobileLayout(Program.Layout.PhonePortrait).Aspect;
                        break;
                    case Program.Layout.TabletLandscape:
                        // Tablet landscape scales the height instead, using the phone landscape
                        // camera aspect as the reference.
                        tableHeight *= camera.Aspect / cameras.GetCameraSettingForMobileLayout(Program.Layout.PhoneLandscape).Aspect;
                        break;
                }
            }
            
            if (sets != null)
            {
                if (this._program.IsLayoutMobile(layoutOverwrite) == true)
                {
                    // On mobile the board width is scaled by the raw aspect adjust amount, whether
                    // or not the window is under the threshold. On other layouts both sides get a
                    // fixed 3 percent margin.
                    float extraHor = this.GetTableAspectRatioAdjustAmount(layoutOverwrite);
                    sets.BoardSetTableDimensions(layoutOverwrite, 0, 0, tableWidth * extraHor, tableHeight, true, true);
                }
                else
                    sets.BoardSetTableDimensions(layoutOverwrite, 0, 0, tableWidth * 1.03f, tableHeight * 1.03f, true, true);
            }

            this.GetTableWidthAndHeightMults(out float w, out float h, layoutOverwrite);
            tableWidth *= w;
            tableHeight *= h;
        }

        /// <summary>
        /// Both multipliers stay 1 unless the layout is mobile and the window's width over height
        /// is below the threshold for its kind and orientation. In that case both are set to ratio
        /// divided by threshold, which is below 1. For example, a phone portrait window at 0.5625
        /// is below 0.73, so both become 0.5625 / 0.73, about 0.77.
        /// </summary>
        public void GetTableWidthAndHeightMults(out float w, out float h, Program.Layout layoutOverwrite = Program.Layout.Unset)
        {
            float tableWidthMult = 1.0f, tableHeightMult = 1.0f;

            if (this._program.IsLayoutMobile(layoutOverwrite) == true)
            {
                if (this._program.IsLayoutPortrait(layoutOverwrite) == true)
                {
                    float extraHor = this.GetTableAspectRatioAdjustAmount(layoutOverwrite);
                    // Portrait layouts compare against the thin limits: 0.73 for phones and 0.8
                    // for tablets.
                    if ((this._program.IsLayoutPhone(layoutOverwrite) == true  && this._program._window._widthOverHeight < MM_ASPECT_RATIO_MIN_THIN_RATIO_HANDHELD) ||
                        (this._program.IsLayoutTablet(layoutOverwrite) == true && this._program._window._widthOverHeight < MM_ASPECT_RATIO_MIN_THIN_RATIO_TABLET))
                        { tableWidthMult *= extraHor; tableHeightMult *= extraHor; }
                }
                else
                {
                    float extraHor = this.GetTableAspectRatioAdjustAmount(layoutOverwrite);
                    // Landscape layouts compare against the wide limits: 1.61 for phones and 1.44
                    // for tablets. For example, a tablet at 1.333 gives 1.333 / 1.44, about 0.926.
                    if ((this._program.IsLayoutPhone(layoutOverwrite) == true  && this._program._window._widthOverHeight < MM_ASPECT_RATIO_MAX_WIDE_RATIO_HANDHELD) ||
                        (this._program.IsLayoutTablet(layoutOverwrite) == true && this._program._window._widthOverHeight < MM_ASPECT_RATIO_MAX_WIDE_RATIO_TABLET))
                        { tableWidthMult *= extraHor; tableHeightMult *= extraHor; }
                }
            }

            w = tableWidthMult;
            h = tableHeightMult;
        }
        /// <summary>
        /// Same multipliers as GetTableWidthAndHeightMults, except that when the window's
        /// narrowscreen Y ratio is below 1 the height multiplier is raised back to 1. The width
        /// multiplier is never changed here.
        /// </summary>
        public void GetTableWidthAndHeightMultsAlt(out float w, out float h, Program.Layout layoutOverwrite = Program.Layout.Unset)
        {
            this.GetTableWidthAndHeightMults(out w, out h, layoutOverwrite);

            if (this._program._window._yNarrowscreenRatio < 1 && h < 1)
                h = 1;
        }

        /// <summary>
        /// Thresholds on the window's width over height used by both the adjust amount and the
        /// multiplier checks. The thin limits apply to portrait layouts and the wide limits to
        /// landscape ones.
        /// </summary>
        private const float MM_ASPECT_RATIO_MIN_THIN_RATIO_HANDHELD = 0.73f;
        private const float MM_ASPECT_RATIO_MAX_WIDE_RATIO_HANDHELD = 1.61f;
        private const float MM_ASPECT_RATIO_MIN_THIN_RATIO_TABLET = 0.8f;
        private const float MM_ASPECT_RATIO_MAX_WIDE_RATIO_TABLET = 1.44f;
        /// <summary>
        /// Returns the window's width over height divided by the threshold for the layout's device
        /// and orientation. The value is not clamped, so a window wider than the threshold gives a
        /// result above 1.
        /// </summary>
        public float GetTableAspectRatioAdjustAmount(Program.Layout layoutOverwrite)
        {
            // Only meaningful for mobile layouts. Any other layout logs an internal error and
            // returns a neutral 1.
            if (this._program.IsLayoutMobile(layoutOverwrite) == false)
                { Log.ErrorInternalError(null); return 1.0f; }
            
            if (this._program.IsLayoutPhone(layoutOverwrite) == true)
            {
                if (this._program.IsLayoutPortrait(layoutOverwrite) == true)
                    return this._program._window._widthOverHeight / MM_ASPECT_RATIO_MIN_THIN_RATIO_HANDHELD;
                else
                    return this._program._window._widthOverHeight / MM_ASPECT_RATIO_MAX_WIDE_RATIO_HANDHELD;
            }
            else
            {
                if (this._program.IsLayoutPortrait(layoutOverwrite) == true)
                    return this._program._window._widthOverHeight / MM_ASPECT_RATIO_MIN_THIN_RATIO_TABLET;
                else
                    return this._program._window._widthOverHeight / MM_ASPECT_RATIO_MAX_WIDE_RATIO_TABLET;
            }
        }
        /// <summary>
        /// Returns only the width part of GetTableWidthAndHeightMults; the starting values are
        /// overwritten by that call.
        /// </summary>
        public float GetTableWidthMult(Program.Layout layoutOverwrite = Program.Layout.Unset)
        {
            float w = 1.0f, h = 1.0f;

            this.GetTableWidthAndHeightMults(out w, out h, layoutOverwrite);
            
            return w;
        }
        /// <summary>
        /// Returns only the height part of GetTableWidthAndHeightMults.
        /// </summary>
        public float GetTableHeightMult(Program.Layout layoutOverwrite = Program.Layout.Unset)
        {
            float w = 1.0f, h = 1.0f;

            this.GetTableWidthAndHeightMults(out w, out h, layoutOverwrite);
            
            return h;
        }

        /// <summary>
        /// Uses the same base sizes and camera correction as SetStandardBoardDimensions but
        /// produces no Y end, applies no optional multipliers, and always returns true. An unknown
        /// layout logs an internal error and continues with 100 by 100 through all later steps.
        /// </summary>
        public bool GetTableWidthAndHeight(Cameras cameras, Sets sets, float scalex, float scaley, Program.Layout layoutOverwrite, out float tableWidth, out float tableHeight,
                                           bool updateBoardSize)
        {
            switch (this._program.GetCurrentLayout(layoutOverwrite))
            {
                case Program.Layout.Desktop:
                    tableWidth = 75.0f; tableHeight = 60.0f;
                    break;
                case Program.Layout.PhonePortrait:
                case Program.Layout.TabletPortrait:
                    tableWidth = 45.0f; tableHeight = 62.0f;
                    break;
                case Program.Layout.PhoneLandscape:
                    tableWidth = 114.0f; tableHeight = 71.5f;
                    break;
                case Program.Layout.TabletLandscape:
                    tableWidth = 102.0f; tableHeight = 80.0f;
                    break;
                default:
                    Log.ErrorInternalError(null);
                    tableWidth = 100; tableHeight = 100;
                    break;
            }
            
            Cameras.CameraSetting camera = cameras?.GetCameraSettingForMobileLayout(layoutOverwrite);
            if (camera != null)
            {
                switch (this._program.GetCurrentLayout(layoutOverwrite))
                {
                    case Program.Layout.PhoneLandscape:
                        //Nothing needed.
                        break;
                    case Program.Layout.TabletPortrait:
                        tableWidth *= camera.Aspect / cameras.GetCameraSettingForMobileLayout(Program.Layout.PhonePortrait).Aspect;
                        break;
                    case Program.Layout.TabletLandscape:
                        tableHeight *= camera.Aspect / cameras.GetCameraSettingForMobileLayout(Program.Layout.PhoneLandscape).Aspect;
                        break;
                }
            }

            // Sets is updated only when updateBoardSize is true and sets is non-null, using the
            // same mobile and desktop rules as SetStandardBoardDimensions.
            if (updateBoardSize == true && sets != null)
            {
                if (this._program.IsLayoutMobile(layoutOverwrite) == true)
                {
                    float extraHor = this.GetTableAspectRatioAdjustAmount(layoutOverwrite);
                    sets.BoardSetTableDimensions(layoutOverwrite, 0, 0, tableWidth * extraHor, tableHeight, true, true);
                }
                else
                    sets.BoardSetTableDimensions(layoutOverwrite, 0, 0, tableWidth * 1.03f, tableHeight * 1.03f, true, true);
            }

            // As in SetStandardBoardDimensions, the final aspect multipliers affect only the
            // returned sizes and not the board dimensions already sent to Sets.
            this.GetTableWidthAndHeightMults(out float w, out float h, layoutOverwrite);
            tableWidth *= w;
            tableHeight *= h;
            return true;
        }
    }
}

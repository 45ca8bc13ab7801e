/*
 * Answers platform questions for the running build and maps between device letters, device records
 * and display names. The platform checks return fixed values: IsAndroid and IsMobile return true
 * and the other device checks return false, so GetDeviceInfo resolves to the Android record.
 * Device letters are stored as DeviceChar values whose numbers are char codes, and DeviceTypes is
 * indexed by DeviceId, so the two enums and the table must stay in step. Hybrid mode is a static
 * override: once it is set to anything but Detect, the phone and tablet queries answer from it
 * instead of from the flags given to AndroidInit.
 */
using System;
using System.Reflection;
using Engine.Android;
using Plugin.DeviceInfo;

namespace Engine
{
  public static class Platform
  {
    #region VARIABLES

    //NOTE: 'Devices' are actual different physical devices.
    // 'Platforms' are different OSes even if they are on the same device.
    // For example, 'XboxUWP' and 'Xbox' are the same device, but different platforms.
    public static readonly string AssetsFolderName = "Content";
    /// <summary>
    /// Each member's value is the char code of its letter, so casting a member to char yields the
    /// letter and casting a letter back yields the member; case matters, as 'M' and 'm' or 'R' and
    /// 'r' are different members.
    /// </summary>
    public enum DeviceChar
    {
      Unknown = (int)'?',
      WindowsDesktop = (int)'W', //For PC/PC32/PC64 or WindowsDesktop/WPFDesktop/WPFDesktop32/WPFDesktop64/Microsoft.Windows.Desktop/DesktopOSX.
      WindowsStore = (int)'R', //We're introducing 'R' because store PC, Xbox UWP, and Phone UWP are all different and may have different UI.
      Xbox = (int)'X', //Could be WindowsGD (Windows Game Dev - free) or WindowsGDK (Windows Game Dev Kit - paid), but both are UWP (Universal Windows Platform)
      Mac = (int)'M',
      MacAppStore = (int)'m', //We're introducing 'm' to distinguish between Mac and Mac App Store (App Store version is basically a sandbox).
      Linux = (int)'L',
      iPad = (int)'P',
      iPhone = (int)'I',
      Android = (int)'A',
      Surface_Old = (int)'S', //This is obsolete - we're counting it as WindowsDesktop now
      Kindle_Old = (int)'F', //This is obsolete - we're now counting it as Android (different sections will still need to check)
      WindowsPhone_Old = (int)'r', //This is obsolete - different version of WindowsStore (UWP).
      BlackBerryPhone_Old = (int)'B', //This is obsolete.
      BlackBerryPlaybook_Old = (int)'b', //This is obsolete.
      //Sizes (not tied to devices)
      Phone = (int)'&',
      Tablet = (int)'#',
      Desktop = (int)'*',
      Console = (int)'%',
    }
    /// <summary>
    /// Member order must match the order of DeviceTypes, because GetDeviceInfo uses (int)DeviceId
    /// as the array index; for example Android is 8 and picks the ninth entry.
    /// </summary>
    private enum DeviceId
    {
      PC, WinStore, Xbox, Mac, MacAppStore, Linux, iPad, iPhone, Android, Kindle, //Basic
    }
    /// <summary>
    /// Must equal the length of DeviceTypes, since IsPlatformCharValid indexes that array this many
    /// times.
    /// </summary>
    public const int NUM_DEVICE_TYPES = 10;
    /// <summary>
    /// Name is the system name, DisplayName is what GetDeviceDisplayName returns, and DeviceChar is
    /// the letter reported by GetCurrentDeviceChar.
    /// </summary>
    private class DeviceInfo
    {
      public DeviceId Id;
      public string Name; //System version.
      public string DisplayName; //Display friendly name.
      public DeviceChar DeviceChar;
      public DeviceInfo(DeviceId id, string name, string displayName, DeviceChar dc)
      {
        Id = id;
        Name = name;
        DisplayName = displayName;
        DeviceChar = dc;
      }
    }
    /// <summary>
    /// Kindle maps to Kindle_Old ('F'), so 'F' still counts as a valid platform char, while other
    /// obsolete letters such as 'S' do not.
    /// </summary>
    private static readonly DeviceInfo[] DeviceTypes = new DeviceInfo[]
    {// ID, Name, DisplayName, Letter.
      new DeviceInfo(DeviceId.PC, "PC", "Windows Desktop", DeviceChar.WindowsDesktop),
      new DeviceInfo(DeviceId.WinStore, "Windows Store", "Windows (Store Version)", DeviceChar.WindowsStore),
      new DeviceInfo(DeviceId.Xbox, "Xbox", "Xbox", DeviceChar.Xbox),
      new DeviceInfo(DeviceId.Mac, "Mac", "Mac", DeviceChar.Mac),
      new DeviceInfo(DeviceId.MacAppStore, "Mac App Store", "Mac (App Store Version)", DeviceChar.MacAppStore),
      new DeviceInfo(DeviceId.Linux, "Linux", "Linux", DeviceChar.Linux),
      new DeviceInfo(DeviceId.iPad, "iPad", "iPad", DeviceChar.iPad),
      new DeviceInfo(DeviceId.iPhone, "iPhone", "iPhone", DeviceChar.iPhone),
      new DeviceInfo(DeviceId.Android, "Android", "Android", DeviceChar.Android),
      //Obsolete
      new DeviceInfo(DeviceId.Kindle, "Kindle", "Kindle", DeviceChar.Kindle_Old),
    };
    [Obfuscation]
    public enum HybridMode
    {//These are kept for legacy.
      Detect,
      Desktop,
      Phone,
      TabletLQ,
      TabletHD
    }
    /// <summary>
    /// Process-wide setting read by the phone and tablet queries; Detect means no override.
    /// </summary>
    private static HybridMode _hybridMode = HybridMode.Detect;

    #endregion

    #region CHECK PLATFORMS

    /// <summary>
    /// These checks do not inspect the device at run time; of all the device checks that follow,
    /// only IsAndroid and IsMobile return true.
    /// </summary>
    public static bool IsMac()
    {
      return false;
    }
    public static bool IsPC()
    {
      return false;
    }
    public static bool IsLinux()
    {
      return false;
    }
    public static bool IsIPhone()
    {
      return false;
    }
    public static bool IsIPad()
    {
      return false;
    }
    public static bool IsAndroid()
    {
      return true;
    }
    public static bool IsKindle()
    {
      return false;
    }
    public static bool IsUWP()
    {
      return false;
    }
    public static bool IsWinStore()
    {
      return false;
    }
    public static bool IsXbox()
    {
      return false;
    }

    /// <summary>
    /// With the fixed checks above, this returns false.
    /// </summary>
    public static bool IsConsole()
    {
      if (IsXbox() || IsXbox()) { return true; }
      return false;
    }

    public static bool IsCloudSavingSupported()
    {
      return false;
    }

    public static bool IsMacAppStore()
    {
      return false;
    }

    public static bool IsPCOrWindowsRT()
    {
      return IsWinStore() || IsXbox();
    }

    public static bool IsPCMacOrLinuxWeb()
    {
      return IsPC() || IsMac() || IsMacAppStore() || IsLinux();
    }

    public static bool IsIOS()
    {
      return false;
    }

    public static bool IsIOSSimulator()
    {
      return false;
    }

    public static bool IsDesktop()
    { //Note: PC and UWP are really two different platforms.
      return false;
    }
    public static bool IsDesktopHardware()
    { //Note: PC and UWP are really two different platforms.
      return false;
    }
    public static bool IsMobile()
    { //IOS is here too, because we want to do 'if (!Platform.IsMobile)' for desktop or browser only features.
      return true;
    }
    public static bool IsSteam()
    {
      return false;
    }
      #endregion

      #region CHECK DESKTOP APIS

      public static bool CanAccessDesktopFolder()
    {
      return false;
    }

    public static bool CanAccessDocumentsFolder()
    {
      return false;
    }

    public static bool CanOpenFoldersInSystem()
    {
      return false;
    }

    public static bool CanAccessDownloadsFolder()
    {
      return true;
    }

    public static bool CanAccessPicturesFolder()
    {
      return false;
    }

    public static bool CanChangeCursorSpeed()
    {
      return false;
    }

    #endregion

    #region CHECK UWP APIS

    /// <summary>
    /// True for UWP or Steam builds; both checks are false here, so the result is false.
    /// </summary>
    public static bool HasSingleUserOnly()
    {
      return IsUWP() || IsSteam();
    }

    #endregion

    #region PATHS

    /// <summary>
    /// Joins with a forward slash on every OS, for example "a.png" becomes "Content/a.png".
    /// </summary>
    public static string GetAssetsFolderWithFileAppended(string fileName)
    {
      return AssetsFolderName + "/" + fileName;
    }
    public static string GetAssetsSubFolderWithFileAppended(string subFolder, string fileName)
    {
      // Only the sub folder is normalized by PathUtilities before joining; fileName is appended
      // unchanged, so any divider inside it is kept as given.
      subFolder = PathUtilities.MakeFolderDividersStandardAndRemoveTrailing(subFolder);
      return AssetsFolderName + "/" + subFolder + "/" + fileName;
    }

    #endregion

    #region DEVICE CHARS

    /// <summary>
    /// Maps a stored letter back to its member. '?' returns Unknown silently; any other unlisted
    /// char, including the size letters '&amp;', '#', '*' and '%', logs an error unless
    /// showErrorIfUnknown is false and also returns Unknown, so the result alone cannot tell the
    /// two cases apart.
    /// </summary>
    public static DeviceChar GetDeviceCharForChar(char c, bool showErrorIfUnknown = true)
    {
      switch (c)
      {
        case '?': return DeviceChar.Unknown;
        case 'W': return DeviceChar.WindowsDesktop;
        case 'R': return DeviceChar.WindowsStore;
        case 'X': return DeviceChar.Xbox;
        case 'M': return DeviceChar.Mac;
        case 'm': return DeviceChar.MacAppStore;
        case 'L': return DeviceChar.Linux;
        case 'P': return DeviceChar.iPad;
        case 'I': return DeviceChar.iPhone;
        case 'A': return DeviceChar.Android;
        //Obsolete
        case 'S': return DeviceChar.Surface_Old;
        case 'F': return DeviceChar.Kindle_Old;
        case 'r': return DeviceChar.WindowsPhone_Old;
        case 'B': return DeviceChar.BlackBerryPhone_Old;
        case 'b': return DeviceChar.BlackBerryPlaybook_Old;
        default: if (showErrorIfUnknown) { Log.Error("Unknown char: " + c); } return DeviceChar.Unknown;
      }
    }

    /// <summary>
    /// Only the five desktop members count; Xbox, the mobile letters, the obsolete letters and the
    /// size letter Desktop ('*') all return false.
    /// </summary>
    public static bool IsDeviceCharDesktop(DeviceChar dc)
    {
      switch (dc)
      {
        case DeviceChar.WindowsDesktop: return true;
        case DeviceChar.WindowsStore: return true;
        case DeviceChar.Mac: return true;
        case DeviceChar.MacAppStore: return true;
        case DeviceChar.Linux: return true;
      }
      return false;
    }

    public static bool IsDeviceCharConsole(DeviceChar dc)
    {
      if (dc == DeviceChar.Xbox) { return true; }
      return false;
    }

    public static bool IsDeviceCharWindows(DeviceChar dc)
    {
      if (dc == DeviceChar.WindowsStore) { return true; }
      if (dc == DeviceChar.WindowsDesktop) { return true; }
      return false;
    }

    public static bool IsDeviceCharMac(DeviceChar dc)
    {
      if (dc == DeviceChar.Mac) { return true; }
      if (dc == DeviceChar.MacAppStore) { return true; }
      return false;
    }

    #endregion

    #region HYBRID MODE

    public static bool IsHybridModeAvailable()
    {
      return true; //We do this to reduce varients
    }
    /// <summary>
    /// IsHybridModeAvailable returns true, so each call stores the mode and returns true; passing
    /// Detect clears any override.
    /// </summary>
    public static bool SetHybridMode(HybridMode mode)
    {
      if (IsHybridModeAvailable())
      {
        _hybridMode = mode;
        return true;
      }
      if (mode == HybridMode.Detect) { return true; } //Not needed.
      Log.Error("Hybrid mode is not available.");
      return false;
    }
    /// <summary>
    /// An explicit setting wins: it is logged as an error and returned unchanged. Under Detect, the
    /// Android utilities decide, with the HD test before the general tablet test so that an HD
    /// tablet reports TabletHD; anything else falls back to Phone.
    /// </summary>
    public static HybridMode GetDetectedHybridMode()
    {
      if (!IsHybridModeSetToDetect())
      {
        Log.Error("Hybrid mode is set to: " + _hybridMode);
        return _hybridMode;
      }
      if (Engine.Android.Utils.IsTabletHD()) { return HybridMode.TabletHD; }
      if (Engine.Android.Utils.IsTablet()) { return HybridMode.TabletLQ; }
      return HybridMode.Phone;
    }
    /// <summary>
    /// Any mode other than Detect counts as on, including Desktop; under Desktop, IsPhone,
    /// IsTablet, IsHDTablet and IsLQTablet all return false.
    /// </summary>
    public static bool IsHybridModeOn()
    {
      return (_hybridMode != HybridMode.Detect);
    }
    public static HybridMode GetHybridMode()
    {
      return _hybridMode;
    }
    public static void SetHybridModeToDetect()
    {
      SetHybridMode(HybridMode.Detect);
    }
    public static void SetHybridModeToDesktop() 
    {
      SetHybridMode(HybridMode.Desktop);
    }
    public static void SetHybridModeToPhone() 
    {
      SetHybridMode(HybridMode.Phone);
    }
    public static void SetHybridModeToLQTablet() 
    {
      SetHybridMode(HybridMode.TabletLQ);
    }
    public static void SetHybridModeToHDTablet()
    {
      SetHybridMode(HybridMode.TabletHD);
    }

    public static bool IsHybridModeSetToDetect()
    {
      return (_hybridMode == HybridMode.Detect);
    }

    public static bool IsHybridModeSetToDesktop()
    {
      return (_hybridMode == HybridMode.Desktop);
    }

    public static bool IsHybridModeSetToPhone()
    {
      return (_hybridMode == HybridMode.Phone);
    }

    /// <summary>
    /// Both tablet qualities count, so an HD override also answers true here.
    /// </summary>
    public static bool IsHybridModeSetToTablet()
    {
      return (_hybridMode == HybridMode.TabletLQ || _hybridMode == HybridMode.TabletHD);
    }

    public static bool IsHybridModeSetToLQTablet()
    {
      return (_hybridMode == HybridMode.TabletLQ);
    }

    public static bool IsHybridModeSetToHDTablet()
    {
      return (_hybridMode == HybridMode.TabletHD);
    }

    #endregion

    #region SUBTYPES

    //This is an easy way to make game and level files run well on multiple platforms.
    public static void AndroidInit(bool isTablet, bool isHdTablet)
    {
      // Both flags stay false until this runs, so before it, with no hybrid override, IsPhone
      // returns true and the tablet queries return false.
      _androidIsTablet = isTablet;
      _androidIsHdTablet = isHdTablet;
    }
    private static bool _androidIsTablet;
    private static bool _androidIsHdTablet;
    /// <summary>
    /// The hybrid override is checked first; otherwise anything not reported as a tablet is a
    /// phone.
    /// </summary>
    public static bool IsPhone()
    {
      if (IsHybridModeOn()) { return IsHybridModeSetToPhone(); }
      return !_androidIsTablet;
    }
    public static bool IsTablet()
    {
      if (IsHybridModeOn()) { return IsHybridModeSetToTablet(); }
      return _androidIsTablet;
    }
    public static bool IsHDTablet()
    {
      if (IsHybridModeOn()) { return IsHybridModeSetToHDTablet(); }
      return _androidIsHdTablet;
    }
    /// <summary>
    /// Without an override, a tablet that is not HD is LQ: AndroidInit(true, false) makes this true
    /// and AndroidInit(true, true) makes it false. With an override, both TabletLQ and TabletHD
    /// return true.
    /// </summary>
    public static bool IsLQTablet()
    {
      if (IsHybridModeOn()) { return IsHybridModeSetToTablet(); } //Android tablets don't have the LowQuality feature.
      if (!IsTablet()) { return false; }
      return !IsHDTablet();
    }

    #endregion

    #region DEVICE_INFO

    /// <summary>
    /// Checks devices in a fixed order and returns the first match, so earlier tests win; the flags
    /// let store and Kindle variants fall through to their base entry. With the fixed checks,
    /// iPhone, iPad and Kindle are false and IsAndroid is true, so the Android entry is returned.
    /// Logs and returns null when nothing matches.
    /// </summary>
    private static DeviceInfo GetDeviceInfo(bool returnPCForWindowsStore = false, 
                                            bool returnPCForXbox = false, 
                                            bool returnMacForMacAppStore = false,
                                            bool returnAndroidForKindle = false)
    {
      if (IsIPhone()) { return DeviceTypes[(int)DeviceId.iPhone]; }
      if (IsIPad()) { return DeviceTypes[(int)DeviceId.iPad]; }
      if (IsKindle() && !returnAndroidForKindle) { return DeviceTypes[(int)DeviceId.Kindle]; }
      if (IsAndroid()) { return DeviceTypes[(int)DeviceId.Android]; }
      if (IsWinStore() && !returnPCForWindowsStore) { return DeviceTypes[(int)DeviceId.WinStore]; }
      if (IsXbox() && !returnPCForXbox) { return DeviceTypes[(int)DeviceId.Xbox]; }
      if (IsPC()) { return DeviceTypes[(int)DeviceId.PC]; }
      // Mac App Store is tested before plain Mac, so when both checks are true the App Store entry
      // wins unless returnMacForMacAppStore is set.
      if (IsMacAppStore() && !returnMacForMacAppStore) { return DeviceTypes[(int)DeviceId.MacAppStore]; }
      if (IsMac()) { return DeviceTypes[(int)DeviceId.Mac]; }
      if (IsLinux()) { return DeviceTypes[(int)DeviceId.Linux]; }
      Log.Error("Unknown device.");
      return null;
    }
    public static DeviceChar GetCurrentDeviceChar(bool returnPCForWindowsStore = false,
                                                  bool returnPCForXbox = false,
                                                  bool returnMacForMacAppStore = false,
                                                  bool returnAndroidForKindle = false)
    {
      var inf = GetDeviceInfo(returnPCForWindowsStore, returnPCForXbox, returnMacForMacAppStore, returnAndroidForKindle);
      // A null record becomes Unknown ('?') instead of passing null on to the caller.
      if (inf == null) { return DeviceChar.Unknown; }
      return inf.DeviceChar;
    }
    public static string GetCurrentDeviceCharAsString(bool returnPCForWindowsStore = false,
                                                      bool returnPCForXbox = false,
                                                      bool returnMacForMacAppStore = false,
                                                      bool returnAndroidForKindle = false)
    {
      // The enum value is a char code, so the cast gives the letter; with the Android record this
      // returns "A".
      return ((char)GetCurrentDeviceChar(returnPCForWindowsStore, returnPCForXbox, returnMacForMacAppStore, returnAndroidForKindle)).ToString();
    }
    
    public static string GetDeviceDisplayName(bool returnPCForWindowsStore = false,
                                              bool returnPCForXbox = false,
                                              bool returnMacForMacAppStore = false,
                                              bool returnAndroidForKindle = false)
    {
      var inf = GetDeviceInfo(returnPCForWindowsStore, returnPCForXbox, returnMacForMacAppStore, returnAndroidForKindle);
      if (inf == null) { return "Unknown"; }
      return inf.DisplayName;
    }

    /// <summary>
    /// Validates a raw byte against the letters in DeviceTypes only, not against the whole
    /// DeviceChar enum: 'A' (65) matches Android, while 'S' or '?' return false. It logs only when
    /// showErrorIfNotValid is set.
    /// </summary>
    public static bool IsPlatformCharValid(byte c, bool showErrorIfNotValid = false)
    {
      for(var i = 0; i < NUM_DEVICE_TYPES; ++i)
      {
        if (c == (byte)DeviceTypes[i].DeviceChar) { return true; }
      }
      if (showErrorIfNotValid) { Log.Error("Invalid platform: " + (char)c); }
      return false;
    }

    #endregion

    #region VERSION

    /// <summary>
    /// Formats the plugin's version as Major_Minor_Build, so version 10.2.1 gives "10_2_1". Returns
    /// null when the plugin reports no device info or throws; an exception is logged, not rethrown.
    /// </summary>
    public static string GetOperatingSystemVersion()
    {
      try
      {
        if (CrossDeviceInfo.Current == null)
        {
          Log.Error("No device info.");
          return null;
        }
        var v = CrossDeviceInfo.Current.VersionNumber;
        return v.Major + "_" + v.Minor + "_" + v.Build;
      }
      catch (Exception ex)
      {
        Log.Exception(ex);
      }
      return null;
    }

    #endregion
  }
}

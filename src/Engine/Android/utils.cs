/*
 * Holds the single Activity the engine runs in and wraps Android services around it.
 * InitWithActivity stores the activity, classifies the screen as tablet or HD tablet from its
 * diagonal size and passes both flags to Platform.AndroidInit. Most helpers fetch the activity
 * through GetActivity, which logs when none is set, and return false or null on any exception
 * instead of throwing. Runtime permissions are requested one at a time: GetPermission stores the
 * pending type and callback, and BaseActivity later routes the answer to GotPermissionResultCB.
 * Other helpers copy content URIs to files, open browser and store pages, read battery and audio
 * state, and kill the process.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Database;
using Android.Provider;
using Android.Views;
using Android.Webkit;
using Enum = Java.Lang.Enum;
using Android.Net;

namespace Engine.Android
    {
    public static class Utils
        {
        /// <summary>
        /// Set only by InitWithActivity; KeepScreenOn and SetTitle refuse to run until it is true,
        /// even if SetActivity was already called.
        /// </summary>
        static bool _created = false;
        /// <summary>
        /// Gates the extra screen-size and rotation logging; it starts out true.
        /// </summary>
        static bool _debugOn = true;
        static Activity _activity = null;

        #region Activity
        public static void TurnOnDebug()
            {
            _debugOn = true;
            }

        /// <summary>
        /// Must run before the other helpers. The tablet flags are computed before
        /// Platform.AndroidInit so that it receives real values.
        /// </summary>
        public static void InitWithActivity(BaseActivity activity)
            {
            SetActivity(activity);
            _created = true;
            CheckIfTabletDevice();

            Engine.Platform.AndroidInit(_isTablet, _isHdTablet);
            }

        internal static void SetActivity(Activity activity)
            {
            _activity = activity;
            }

        /// <summary>
        /// Logs when no activity has been set but still returns the null, so every caller checks
        /// for null itself.
        /// </summary>
        public static Activity GetActivity()
            {
            if (_activity == null)
                Log.ErrorNotSetup();
            return _activity;
            }
        #endregion

        static bool _isTablet;
        static bool _isHdTablet;

        /// <summary>
        /// The diagonal is worked out in inches from pixels divided by DensityDpi on both axes. For
        /// example, 1080x1920 at 480 dpi gives 2.25 by 4.0 inches and a diagonal of about 4.59, so
        /// it is not a tablet. 1600x2560 at 320 dpi gives 5 by 8 inches and a diagonal of about
        /// 9.43, so it is both a tablet and an HD tablet.
        /// </summary>
        static void CheckIfTabletDevice()
            {
            // Both flags are reset first, so a missing activity or a metrics failure leaves the
            // device classed as a phone.
            _isTablet = false;
            _isHdTablet = false;
            if (GetActivity() == null)
                return;

            try
                {
                DisplayMetrics metrics = new DisplayMetrics();
                GetActivity().WindowManager.DefaultDisplay.GetMetrics(metrics);
                int dens = (int)metrics.DensityDpi;
                float wi = (float)metrics.WidthPixels / (float)dens;
                float hi = (float)metrics.HeightPixels / (float)dens;
                double ix = System.Math.Sqrt(wi * wi + hi * hi);

                if (ix >= 6.5)
                    {
                    _isTablet = true;
                    if (ix >= 9.0)
                        _isHdTablet = true;
                    }

                if (_debugOn == true)
                    {
                    // The four layout size flags only feed the debug log below and do not affect
                    // the tablet decision.
                    bool xlarge = (((int)GetActivity().Resources.Configuration.ScreenLayout & (int)ScreenLayout.SizeMask) == (int)ScreenLayout.SizeXlarge);
                    bool large = (((int)GetActivity().Resources.Configuration.ScreenLayout & (int)ScreenLayout.SizeMask) == (int)ScreenLayout.SizeLarge);
                    bool normal = (((int)GetActivity().Resources.Configuration.ScreenLayout & (int)ScreenLayout.SizeMask) == (int)ScreenLayout.SizeNormal);
                    bool small = (((int)GetActivity().Resources.Configuration.ScreenLayout & (int)ScreenLayout.SizeMask) == (int)ScreenLayout.SizeSmall);

                    Log.Info("SS: " + wi + "\" x " + hi + "\" (" + ix + "\")");
                    Log.Info("XL:" + xlarge + " L:" + large + " N:" + normal + " S:" + small + "  DPI:" + metrics.DensityDpi);
                    }
                }
            catch (System.Exception ex)
                {
                Log.Exception(ex);
                }
            }

        public static bool IsTablet()
            {
            return _isTablet;
            }

        public static bool IsTabletHD()
            {
            return _isHdTablet;
            }

        /// <summary>
        /// Adds or clears the window's keep-screen-on flag; returns false before InitWithActivity,
        /// without an activity, or when the window call throws.
        /// </summary>
        public static bool KeepScreenOn(bool keepScreenOn = true)
            {
            if (_created == false)
                {
                Log.Error("Must be called after creating program.");
                return false;
                }

            if (GetActivity() == null)
                return false;

            if (_debugOn == true)
                Log.Debug("Screen on: " + keepScreenOn);
            try
                {
                if (keepScreenOn)
                    _activity.Window.AddFlags(global::Android.Views.WindowManagerFlags.KeepScreenOn);
                else
                    _activity.Window.ClearFlags(global::Android.Views.WindowManagerFlags.KeepScreenOn);
                return true;
                }
            catch (Exception ex)
                {
                Log.Exception(ex);
                return false;
                }
            }

        public static bool SetTitle(string title)
            {
            if (_created == false)
                {
                Log.Error("Must be called after creating program.");
                return false;
                }

            if (GetActivity() == null)
                return false;

            try
                {
                _activity.Window.SetTitle(title);
                return true;
                }
            catch (Exception ex)
                {
                Log.Exception(ex);
                return false;
                }
            }

        /// <summary>
        /// Maps the current display rotation to the engine's orientation: 0 gives Portrait, 180
        /// PortraitUpsideDown, 90 LandscapeLeft and 270 LandscapeRight. Null means there is no
        /// activity, an unknown value or an error.
        /// </summary>
        public static Program.Orientation? GetDefaultDisplayOrientation()
            {
            if (GetActivity() == null)
                return null;

            try
                {
                SurfaceOrientation rotation = GetActivity().WindowManager.DefaultDisplay.Rotation;
                if (_debugOn == true)
                    Log.Debug("Rotation: " + rotation);
                switch (rotation)
                    {
                    case SurfaceOrientation.Rotation0: return Program.Orientation.Portrait;
                    case SurfaceOrientation.Rotation180: return Program.Orientation.PortraitUpsideDown;
                    case SurfaceOrientation.Rotation90: return Program.Orientation.LandscapeLeft;
                    case SurfaceOrientation.Rotation270: return Program.Orientation.LandscapeRight;
                    default:
                        Log.Error("Unexpected rotation: " + rotation);
                        return null;
                    }
                }
            catch (Exception ex)
                {
                Log.Exception(ex);
                return null;
                }
            }

        /// <summary>
        /// Any mode other than ForcePortrait or ForceLandscape sets Unspecified, which leaves the
        /// orientation to the system.
        /// </summary>
        public static void SetRotationMode(BaseActivity.RotationMode rotationMode)
            {
            if (GetActivity() == null)
                return;

            try
                {
                if (rotationMode == BaseActivity.RotationMode.ForcePortrait)
                    GetActivity().RequestedOrientation = global::Android.Content.PM.ScreenOrientation.Portrait;
                else if (rotationMode == BaseActivity.RotationMode.ForceLandscape)
                    GetActivity().RequestedOrientation = global::Android.Content.PM.ScreenOrientation.Landscape;
                else
                    GetActivity().RequestedOrientation = global::Android.Content.PM.ScreenOrientation.Unspecified;

                Log.Debug("Rotation: " + rotationMode);
                }
            catch (Exception ex)
                {
                Log.Exception(ex);
                }
            }

        /// <summary>
        /// Returns the numeric API level of the device and puts the user-visible release string in
        /// versionDescription; null and a null description on failure.
        /// </summary>
        public static int? GetBuildSdkVersion(out string versionDescription)
            {
            versionDescription = null;
            try
                {
                global::Android.OS.BuildVersionCodes sdk = global::Android.OS.Build.VERSION.SdkInt;
                versionDescription = global::Android.OS.Build.VERSION.Release;
                return (int)sdk;
                }
            catch (Exception ex)
                {
                Log.Exception(ex);
                return null;
                }
            }

        /// <summary>
        /// Receives the final grant result of an asynchronous permission request.
        /// </summary>
        public delegate void PermissionResultCB(bool granted);
        /// <summary>
        /// Values after Unset double as the request codes passed to RequestPermissions, so
        /// reordering them changes the codes GotPermissionResultCB expects.
        /// </summary>
        public enum PermissionType
            {
            Unset,
            ReadContacts,
            ReadExternalStorage,
            WriteExternalStorage,
            }
        /// <summary>
        /// The permission request currently awaiting an answer; Unset when none is pending.
        /// </summary>
        static PermissionType _currentPermssionType = PermissionType.Unset;
        static PermissionResultCB _permissionResultCB = null;

        public static bool? GetReadContactsPermission(PermissionResultCB permissionResultCB)
            {
            return GetPermission(PermissionType.ReadContacts, permissionResultCB);
            }

        public static bool? GetReadExternalStoragePermission(PermissionResultCB permissionResultCB)
            {
            return GetPermission(PermissionType.ReadExternalStorage, permissionResultCB);
            }

        // In AndroidManifest.xml: <uses-permission android:name="android.permission.WRITE_EXTERNAL_STORAGE" />
        public static bool? GetWriteExternalStoragePermission(PermissionResultCB permissionResultCB)
            {
            return GetPermission(PermissionType.WriteExternalStorage, permissionResultCB);
            }

        /// <summary>
        /// Returns true when the permission is already held, false on error or with no activity,
        /// and null when a dialog was shown and permissionResultCB will be called later. Only one
        /// request is tracked at a time.
        /// </summary>
        static bool? GetPermission(PermissionType permissionType, PermissionResultCB permissionResultCB)
            {
            // A leftover pending request is logged and dropped; its callback is replaced by the
            // new one below.
            if (_currentPermssionType != PermissionType.Unset)
                {
                Log.Error("_currentPermssionType = " + _currentPermssionType);
                _currentPermssionType = PermissionType.Unset;
                }

            Activity activity = GetActivity();
            if (activity == null)
                return false;

            try
                {
                if (activity.CheckSelfPermission(GetAndroidPermissionString(permissionType)) == Permission.Granted)
                    return true;

                _currentPermssionType = permissionType;
                _permissionResultCB = permissionResultCB;
                ((BaseActivity)_activity).SetPermissionResultCB(GotPermissionResultCB);
                // The request code is the enum value, for example 2 for ReadExternalStorage, which
                // GotPermissionResultCB compares against.
                activity.RequestPermissions(new string[] { GetAndroidPermissionString(permissionType) }, (int)permissionType);

                //  Call the CB later...
                return null;
                }
            catch (Exception ex)
                {
                Log.Exception(ex);
                _currentPermssionType = PermissionType.Unset;
                return false;
                }
            }

        /// <summary>
        /// Called by BaseActivity with the answer. It returns false only for an unexpected request
        /// code, so that result is not treated as handled. The grant is re-read with
        /// CheckSelfPermission rather than taken from the granted argument.
        /// </summary>
        static bool GotPermissionResultCB(int requestCode, bool granted)
            {
            if (requestCode != (int)_currentPermssionType)
                {
                Log.Error("Got request code: " + requestCode + ", but expecting " + _currentPermssionType + " (" + (int)_currentPermssionType + ").");
                return false;
                }
            if (_permissionResultCB == null)
                {
                Log.Error("No callback setup.");
                return true;
                }
            Activity activity = GetActivity();
            if (activity == null)
                {
                return true;
                }

            ((BaseActivity)activity).SetPermissionResultCB(null);
            if (activity.CheckSelfPermission(GetAndroidPermissionString(_currentPermssionType)) != Permission.Granted)
                {
                // The pending type is reset before the callback is invoked, so a new GetPermission
                // from inside the callback does not hit the leftover-request error.
                _currentPermssionType = PermissionType.Unset;
                if (_permissionResultCB != null)
                    _permissionResultCB(false);
                return true;
                }

            _currentPermssionType = PermissionType.Unset;
            if (_permissionResultCB != null)
                _permissionResultCB(true);
            return true;
            }

        /// <summary>
        /// Returns null for Unset and for any enum value without a case here.
        /// </summary>
        static string GetAndroidPermissionString(PermissionType permissionType)
            {
            switch (permissionType)
                {
                case PermissionType.Unset:
                    Log.ErrorNotValid();
                    return null;

                case PermissionType.ReadContacts:
                    return global::Android.Manifest.Permission.ReadContacts;
                case PermissionType.ReadExternalStorage:
                    return global::Android.Manifest.Permission.ReadExternalStorage;
                case PermissionType.WriteExternalStorage:
                    return global::Android.Manifest.Permission.WriteExternalStorage;
                }
            Log.Error("Update: " + permissionType);
            return null;
            }

        /// <summary>
        /// Opens the URL with an ACTION_VIEW intent; NewTask is required because the activity is
        /// started from the application context rather than from an Activity.
        /// </summary>
        public static bool OpenWebPageInExternalBrowser(string url)
            {
            try
                {
                Intent intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url));
                intent.AddFlags(ActivityFlags.NewTask);
                global::Android.App.Application.Context.StartActivity(intent);
                return true;
                }
            catch (Exception ex)
                {
                Log.Exception(ex);
                return false;
                }
            }

        public static bool OpenMarketPageForCurrentApp()
            {
            string appPackageName = global::Android.App.Application.Context.PackageName;
            return OpenMarketPageForApp(appPackageName);
            }

        /// <summary>
        /// Builds a market-scheme intent for the package and falls back to a web store link only
        /// when building that intent throws. A missing store app shows up as an exception from
        /// StartActivity and a false return.
        /// </summary>
        public static bool OpenMarketPageForApp(string appPackageName)
            {
            try
                {
                Intent intent;
                try
                    {
                    string marketLink = ("market://details?id=" + appPackageName);
                    intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(marketLink));
                    }
                catch (Exception ex)
                    {
                    Log.Exception(ex, "Market store link.");
                    Log.Warning("Trying play store link...");

                    string marketLink = ("http://play.google.com/store/apps/details?id=" + appPackageName);
                    intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(marketLink));
                    }

                intent.AddFlags(ActivityFlags.NewTask);
                global::Android.App.Application.Context.StartActivity(intent);
                return true;
                }
            catch (Exception ex)
                {
                Log.Exception(ex);
                return false;
                }
            }

        /// <summary>
        /// Hands off to BatteryUtils; the percentage is nullable, so null presumably signals that
        /// no value was available.
        /// </summary>
        public static int? GetBatteryPercentage(out bool charging)
            {
            return BatteryUtils.GetPercentage(out charging);
            }

        /// <summary>
        /// Copies the content behind uri into folder and returns the new file's path, or null on
        /// any failure. The name is taken from the last path segment, and an existing file with the
        /// same name is overwritten by File.Create.
        /// </summary>
        public static string SaveAndroidUriToFolder(global::Android.Net.Uri uri, string folder)
            {
            Stream inStream;
            string fileName;
            string fileExtension;
            string fileToSaveAs;
            FileStream outStream;

            try
                {
                inStream = GetActivity().ContentResolver.OpenInputStream(uri);
                if (inStream == null)
                    {
                    Log.Error("Cannot open uri.");
                    return null;
                    }

                // The extension is read without lower-casing so the EndsWith check matches the
                // original spelling. For example, IMG_1.JPG becomes the name IMG_1 with the
                // extension JPG.
                fileName = uri.Path.GetFilenameWithoutPath();
                fileExtension = fileName.GetExtensionFromFilename(lowerCase: false);
                if (!fileExtension.IsEmpty() && fileName.EndsWith("." + fileExtension))
                    fileName = fileName.Substring(0, fileName.Length - fileExtension.Length - 1);
                if (fileExtension.IsEmpty())
                    {
                    //Apparently this is the best way to find the extension from answers at:
                    //http://stackoverflow.com/questions/8558732/listing-all-mime-types-supported-by-androids-mimetypemap
                    try
                        {
                        string extensionRetrieved;
                        // With content URIs the path often carries no extension, so the MIME type
                        // from the content resolver is mapped to one; other schemes are treated as
                        // file paths.
                        if (uri.Scheme.Is("content"))
                            {
                            extensionRetrieved = MimeTypeMap.Singleton.GetExtensionFromMimeType(GetActivity().ContentResolver.GetType(uri));
                            }
                        else
                            {
                            extensionRetrieved = MimeTypeMap.GetFileExtensionFromUrl(global::Android.Net.Uri.FromFile(new Java.IO.File(uri.Path)).ToString());
                            }
                        fileExtension = extensionRetrieved;
                        }
                    catch (Exception ex)
                        {
                        Log.Exception(ex, "Getting Extension");
                        fileExtension = null;
                        }

                    // When no extension can be found the file is still saved, with dat as its
                    // extension.
                    if (fileExtension.IsEmpty())
                        {
                        Log.Error("Could not get a filename extension.");
                        fileExtension = "dat";
                        }
                    }

                fileToSaveAs = folder + "/" + fileName + "." + fileExtension;

                outStream = System.IO.File.Create(fileToSaveAs);
                if (outStream == null)
                    {
                    inStream.Close();
                    Log.Error("Cannot save to file: " + fileToSaveAs);
                    return null;
                    }

                // Copies in 1024-byte chunks until Read returns 0, which marks the end of the
                // stream.
                byte[] buf = new byte[1024];
                int len;
                do
                    {
                    len = inStream.Read(buf, 0, 1024); // Read stream data into the buf array
                    if (len > 0)
                        outStream.Write(buf, 0, len); // Copy data
                    }
                while (len > 0);

                outStream.Close();
                inStream.Close();
                }
            catch (Exception ex)
                {
                Log.Exception(ex);
                return null;
                }
            return fileToSaveAs;
            }

        // http://stackoverflow.com/questions/24718415/how-can-i-get-a-list-of-google-audio-players-in-android
        public static bool HasAMusicPlayerBeenActiveOnDevice()
            {
            try
                {
                AudioManager am = (AudioManager)global::Android.App.Application.Context.GetSystemService(Context.AudioService);
                bool isStreamMusicPlaying = am.IsMusicActive;
                return isStreamMusicPlaying;
                }
            catch (Exception ex)
                {
                Log.Exception(ex);
                return false;
                }
            }

        /// <summary>
        /// KillProcess ends the current process, so the second log line and the true result are
        /// normally not reached; false only if the call throws.
        /// </summary>
        public static bool ExitApp()
            {
            try
                {
                Log.Info("Exiting...");
                global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
                Log.Info("Exited.");
                return true;
                }
            catch (Exception ex)
                {
                Log.Exception(ex);
                return false;
                }
            }
        }
    }

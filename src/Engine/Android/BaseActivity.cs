/*
 * Abstract game activity that builds the program at startup and routes Android events to it.
 * OnCreate gets the immersive and rotation settings from the subclass, measures the display, has
 * the subclass create the Program and shows the View that the program publishes through its
 * services, then runs it. Back presses, configuration changes, activity results and permission
 * results are offered to the program or to registered callbacks before the base Android handling;
 * unclaimed activity results also reach the in-app billing plugin.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Net;
using Android.Runtime;
using Android.Views;
using Engine;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;
using Plugin.InAppBilling;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Engine.Android
{
    public abstract class BaseActivity : AndroidGameActivity
    {
        public enum RotationMode
        {
            Normal = 0,
            ForcePortrait = 1,
            ForceLandscape = 2
        }

        /// <summary>
        /// Set once in OnCreate from the subclass settings; it picks the display size source and
        /// decides whether focus changes reapply the immersive flags.
        /// </summary>
        private bool _useImmersiveMode;
        private Program _mainProgram;

        private View _view;

        public delegate void ActivityResultCB(Int32 requestCode, global::Android.Net.Uri uri, Boolean wasCancelled);
        /// <summary>
        /// Created on first registration; maps a request code to the callback that OnActivityResult
        /// invokes for it.
        /// </summary>
        private Dictionary<int, ActivityResultCB> _requestIdsCallbacks;

        public delegate Boolean GotPermissionResultCB(Int32 requestCode, Boolean granted);
        private GotPermissionResultCB _gotPermissionResultCB;

        protected override void OnCreate(Bundle bundle)
        {
            DoDummyDeserializeToFixSlowFirstCallProblem();

            base.OnCreate(bundle);

            Utils.InitWithActivity(this);

            RotationMode startupRotationMode;
            // Must run before GetDisplaySize, which reads _useImmersiveMode to choose between the
            // full and the usable display size.
            GetAndroidStartupSettings(out _useImmersiveMode, out startupRotationMode);

            int width;
            int height;
            GetDisplaySize(out width, out height);

            // Sets this.RequestOrientation
            Utils.SetRotationMode(startupRotationMode);

            _mainProgram = CreateProgram(new IVector2d(width, height), this.Assets);

            // The program is expected to register its View as a service; whatever this cast yields
            // becomes the content view.
            _view = (View)_mainProgram.Services.GetService(typeof(View));
            SetContentView(_view);

            _mainProgram.Run();
        }

        public class DummyJsonObject
        {
            public Dictionary<String, DummyJsonObjectDetails> DummyDetails;

            public DummyJsonObject()
            {
            }
        }
        public class DummyJsonObjectDetails
        {
            public String DummyString;
            public Int32[] DummyIntArray;
            public float[] DummyFloatArray;
            public Dictionary<String, DummyJsonObjectSubDetails> DummySubDetails;
        }

        public class DummyJsonObjectSubDetails
        {
            public float[] DummyFloatArray1;
            public float[] DummyFloatArray2;
        }

        /// <summary>
        /// Deserializes one nested sample of the Dummy types with Json.NET on a thread-pool task;
        /// the result is discarded and OnCreate does not wait for it, so it runs alongside startup.
        /// </summary>
        private void DoDummyDeserializeToFixSlowFirstCallProblem()
        {
            var test = Task.Factory.StartNew(() =>
            {
                var jsonObject = JsonConvert.DeserializeObject<DummyJsonObject>("{ \"DummyDetails\": { \"Main\": { \"DummyString\": \"Some String\", \"DummyIntArray\": [ 3, 4 ], \"DummyFloatArray\": [ 0.1, 0.2 ],  \"DummySubDetails\": { \"Sub Details 1\": { \"DummyFloatArray1\": [ 1.0, 1.0 ], \"DummyFloatArray2\": [ 1.0, 1.0, 1.0, 0.7 ] }, \"Sub Details 2\": { \"DummyFloatArray1\": [ 1.0, 1.3 ], \"DummyFloatArray2\": [ 1.0, 1.0, 1.0, 0.7 ] } } } } }");
            });
        }

        protected abstract void GetAndroidStartupSettings( out Boolean wantImmersiveMode, out RotationMode startupRotationMode );
        protected abstract Program CreateProgram(IVector2d screenSize, AssetManager assetManager);

        /// <summary>
        /// In immersive mode the size includes the area behind the system bars (GetRealSize);
        /// otherwise it is the rectangle left to the app (GetRectSize).
        /// </summary>
        private void GetDisplaySize(out int width, out int height)
        {
            var realSize = new global::Android.Graphics.Point();
            WindowManager.DefaultDisplay.GetRealSize(realSize);

            var editedSize = new Rect();
            WindowManager.DefaultDisplay.GetRectSize(editedSize);

            if (_useImmersiveMode)
            {
                width = realSize.X;
                height = realSize.Y;
            }
            else
            {
                width = editedSize.Width();
                height = editedSize.Height();
            }
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            int width;
            int height;
            GetDisplaySize(out width, out height);

            // Remeasured because a configuration change can alter the size; the program hears of
            // it before the base handler runs.
            _mainProgram.AndroidConfigurationChanged(width, height);

            base.OnConfigurationChanged(newConfig);
        }

        public void RestoreAfterActivityFinishes()
        {
            _view = (View)_mainProgram.Services.GetService(typeof(View));
            SetContentView(_view);
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);

            if (_useImmersiveMode)
            {
                // Only focus gains reapply the flags, and only when immersive mode was chosen at
                // startup.
                if (hasFocus)
                {
                    SetImmersive();
                }
            }
        }

        private void SetImmersive()
        {
            // The view may still be null before OnCreate sets it; the version check guards flags
            // such as ImmersiveSticky that need KitKat or later.
            if (_view != null && Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
            {
                _view.SystemUiVisibility = (StatusBarVisibility)(
                                                  SystemUiFlags.LayoutStable
                                                | SystemUiFlags.LayoutHideNavigation
                                                | SystemUiFlags.LayoutFullscreen
                                                | SystemUiFlags.HideNavigation
                                                | SystemUiFlags.Fullscreen
                                                | SystemUiFlags.ImmersiveSticky);
            }
        }

        public override void OnBackPressed()
        {
            Log.Debug("Back button pressed.");
            // The program gets first refusal: returning true consumes the press, otherwise the
            // default back behaviour runs.
            if (!_mainProgram.HandleBackButtonPressedEvent())
            {
                base.OnBackPressed();
            }
        }

        public override bool OnOptionsItemSelected(global::Android.Views.IMenuItem item)
        {
            // An item with this id is handled as back and offered to the program the same way as
            // OnBackPressed; any other id goes straight to the base.
            if (item.ItemId == 16908332)
            {
                Log.Debug("OptionsItem: Back.");
                if (_mainProgram.HandleBackButtonPressedEvent())
                {
                    return true;
                }
                return base.OnOptionsItemSelected(item);
            }

            Log.Debug("OptionsItem: Other (" + item.ItemId + ")");
            return base.OnOptionsItemSelected(item);
        }

        public override bool OnNavigateUp()
        {
            Log.Debug("Navigate up.");

            return base.OnNavigateUp();
        }

        public void SetOnActivityResultCB(int requestCode, ActivityResultCB activityResultCB)
        {
            if (_requestIdsCallbacks == null)
            {
                _requestIdsCallbacks = new Dictionary<int, ActivityResultCB>();
            }

            try
            {
                // Indexer assignment replaces any callback already stored for the same code; a
                // null callback can be stored and is then treated as unregistered.
                _requestIdsCallbacks[requestCode] = activityResultCB;
            }
            catch (System.Exception e)
            {
                Log.Exception(e);
            }
        }

        protected override void OnActivityResult(Int32 requestCode, Result resultCode, Intent data)
        {
            try
            {
                // A registered callback claims the result: Ok passes the Intent's Uri with
                // wasCancelled false, any other code passes null with true, and neither base nor
                // billing sees it. The entry stays registered afterwards.
                if (_requestIdsCallbacks != null && _requestIdsCallbacks.ContainsKey(requestCode) && _requestIdsCallbacks[requestCode] != null)
                {
                    if (resultCode == Result.Ok)
                    {
                        _requestIdsCallbacks[requestCode](requestCode, data.Data, false);
                    }
                    else
                    {
                        _requestIdsCallbacks[requestCode](requestCode, null, true);
                    }
                    return;
                }
            }
            catch (System.Exception e)
            {
                // A throwing callback falls through, so the result then also reaches the base
                // handler and the billing plugin.
                Log.Exception(e);
            }

            base.OnActivityResult(requestCode, resultCode, data);

            // Results with no callback are passed to the in-app billing plugin after the base
            // handler.
            InAppBillingImplementation.HandleActivityResult(requestCode, resultCode, data);
        }

        public void SetPermissionResultCB(GotPermissionResultCB gotPermissionResultCB)
        {
            _gotPermissionResultCB = gotPermissionResultCB;
        }

        public override void OnRequestPermissionsResult(Int32 requestCode, String[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            Boolean permissionGranted = false;
            // Granted only when exactly one result came back and it is Granted; a request for two
            // permissions reports false even if both were granted.
            if (grantResults.Length == 1 && grantResults[0] == global::Android.Content.PM.Permission.Granted)
            {
                permissionGranted = true;
            }

            // The callback returns true to claim the result; without a callback, or when it
            // returns false, an error is logged and the base handler runs.
            if (_gotPermissionResultCB != null && _gotPermissionResultCB(requestCode, permissionGranted))
            {
                return;
            }

            Log.Error("Got unhandled permission request result for code: " + requestCode);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnDestroy()
        {
            // Required to fix occasional bug where rotation is locked after exiting app.
            this.RequestedOrientation = ScreenOrientation.Unspecified;

            base.OnDestroy();
        }
    }
}

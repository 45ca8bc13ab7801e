/*
 * Reads battery level and plug state from the last BATTERY_CHANGED broadcast, through the activity
 * stored in Utils.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System;

namespace Engine.Android
{
    [Activity(Label = "Battery Percentage", MainLauncher = true, Icon = "@mipmap/Icon")]
    public static class BatteryUtils
    {
        public static Int32? GetPercentage(out bool charging)
        {
            charging = false;

            if (Utils.GetActivity() == null)
            {
                return null;
            }

            try
            {
                var batteryFilter = new IntentFilter("android.intent.action.BATTERY_CHANGED");
                // A null receiver registers nothing and returns the sticky broadcast Intent, so
                // this reads the current state without listening for updates.
                var batteryStatus = Utils.GetActivity().RegisterReceiver(null, batteryFilter);

                var level = batteryStatus.GetIntExtra("level", -1);
                var scale = batteryStatus.GetIntExtra("scale", -1);

                int chargeStatus = batteryStatus.GetIntExtra("plugged", -1);
                // Any positive plug value counts as charging, and it is set before the level
                // check, so charging can be true while null is returned.
                if (chargeStatus > 0)
                {
                    charging = true;
                }

                if (level < 0 || scale <= 0)
                {
                    return null;
                }
                else
                {
                    // Rounded down: level 7 of scale 8 gives floor(87.5) = 87.
                    return (Int32)(System.Math.Floor(((double)level) * 100.0 / ((double)scale)));
                }
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }
    }
}

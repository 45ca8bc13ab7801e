/*
 * Application subclass that registers itself for activity lifecycle callbacks and, whenever an
 * activity is created, started or resumed, records it both in the CurrentActivity plugin and
 * through Utils.SetActivity. The other callbacks only call LogCaller, which has an empty body.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Engine.Android
{
	[global::Android.App.ApplicationAttribute(Debuggable=false)]
	public class MainApplication : Application, Application.IActivityLifecycleCallbacks
	{
		/// <summary>
		/// This handle and ownership constructor lets the Xamarin runtime wrap an instance created
		/// from Java.
		/// </summary>
		public MainApplication (IntPtr handle, JniHandleOwnership transer)
			: base (handle, transer)
		{
		}

		public override void OnCreate ()
		{
            LogCaller();
            base.OnCreate ();
            // Registered after base.OnCreate so every later activity event reaches this object.
            RegisterActivityLifecycleCallbacks (this);
        }

        public override void OnTerminate()
        {
            LogCaller();
            base.OnTerminate();
            UnregisterActivityLifecycleCallbacks(this);
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            LogCaller();

            // Updated on create, start and resume so the stored activity follows the one most
            // recently brought forward.
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
            Utils.SetActivity(activity);
        }

        public void OnActivityDestroyed(Activity activity)
        {
            LogCaller();
        }

        public void OnActivityPaused(Activity activity)
        {
            LogCaller();
        }

        public void OnActivityResumed(Activity activity)
        {
            LogCaller();

            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
            Utils.SetActivity(activity);

        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
            LogCaller();
        }

        public void OnActivityStarted(Activity activity)
        {
            LogCaller();

            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
            Utils.SetActivity(activity);

        }

        public void OnActivityStopped(Activity activity)
        {
            LogCaller();
        }

        private void LogCaller()
        {
        }
    }
}

// Stands in for the Android API's Android.App, Android.Manifest, Android.OS and Android.Runtime,
// and for MonoGame's Android-only AndroidGameActivity (and Game.Activity). The host (the start
// program) creates the activity and calls OnCreate, as Android would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string ReadContacts = "android.permission.READ_CONTACTS";
			public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
		}
	}
}

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool AlwaysRetainTaskState { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
	public sealed class ApplicationAttribute : Attribute
	{
		public bool Debuggable { get; set; }
	}

	public enum Result
	{
		Canceled = 0,
		Ok = -1,
	}

	/// <summary>
	/// What the host calls to drive an activity's life, as Android's own does.
	/// </summary>
	public class Instrumentation
	{
		/// <summary>
		/// The activity's OnCreate runs the game loop here; a process that killed itself meanwhile
		/// ends once it has returned.
		/// </summary>
		public void CallActivityOnCreate(Activity activity, Bundle icicle)
		{
			activity.PerformCreate(icicle);
			if (Android.OS.Process.Killed)
				System.Environment.Exit(0);
		}
	}

	public class Activity : Context
	{
		/// <summary>
		/// The file a content pick (Intent.ActionGetContent, alone or in a chooser) answers with.
		/// There is no picker on this machine: with no file set here (by the host or a test) the
		/// pick comes back cancelled.
		/// </summary>
		public static string FileToPick;

		public ScreenOrientation RequestedOrientation { get; set; }
		public IWindowManager WindowManager { get; } = new DisplayWindowManager();
		public Window Window { get; } = new Window();
		public View ContentView { get; private set; }

		internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
			Application.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
		}

		protected virtual void OnDestroy()
		{
			Application.Dispatch(c => c.OnActivityDestroyed(this));
		}

		public virtual void OnConfigurationChanged(Configuration newConfig)
		{
		}

		public virtual void OnWindowFocusChanged(bool hasFocus)
		{
		}

		/// <summary>
		/// The window belongs to the game here, so there is no activity to close.
		/// </summary>
		public virtual void OnBackPressed()
		{
		}

		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

		/// <summary>
		/// There is no parent activity to go up to.
		/// </summary>
		public virtual bool OnNavigateUp() => false;

		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
		}

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
		}

		public void SetContentView(View view)
		{
			ContentView = view;
		}

		public void RequestPermissions(string[] permissions, int requestCode)
		{
			OnRequestPermissionsResult(requestCode, permissions, permissions.Select(CheckSelfPermission).ToArray());
		}

		/// <summary>
		/// Records the intent; a content pick answers at once through OnActivityResult with
		/// FileToPick, or cancelled when none is set. Nothing else answers.
		/// </summary>
		public void StartActivityForResult(Intent intent, int requestCode)
		{
			StartActivity(intent);
			if ((intent.Target ?? intent).Action != Intent.ActionGetContent)
				return;
			if (FileToPick == null)
				OnActivityResult(requestCode, Result.Canceled, null);
			else
				OnActivityResult(requestCode, Result.Ok, new Intent { Data = Android.Net.Uri.FromFile(new Java.IO.File(FileToPick)) });
		}
	}

	public class Application : Context
	{
		private static readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();
		private static Context _context;

		protected Application(IntPtr javaReference, JniHandleOwnership transfer)
		{
			_context = this;
		}

		/// <summary>
		/// The application object when the host made one, else a plain context.
		/// </summary>
		public static Context Context => _context ??= new Context();

		public virtual void OnCreate()
		{
		}

		public virtual void OnTerminate()
		{
		}

		public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
		{
			lock (_callbacks)
				_callbacks.Add(callback);
		}

		public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
		{
			lock (_callbacks)
				_callbacks.Remove(callback);
		}

		internal static void Dispatch(Action<IActivityLifecycleCallbacks> call)
		{
			IActivityLifecycleCallbacks[] callbacks;
			lock (_callbacks)
				callbacks = _callbacks.ToArray();
			foreach (IActivityLifecycleCallbacks callback in callbacks)
				call(callback);
		}

		public interface IActivityLifecycleCallbacks
		{
			void OnActivityCreated(Activity activity, Bundle savedInstanceState);
			void OnActivityDestroyed(Activity activity);
			void OnActivityPaused(Activity activity);
			void OnActivityResumed(Activity activity);
			void OnActivitySaveInstanceState(Activity activity, Bundle outState);
			void OnActivityStarted(Activity activity);
			void OnActivityStopped(Activity activity);
		}
	}
}

namespace Android.OS
{
	public class Bundle
	{
	}

	public enum BuildVersionCodes
	{
		Kitkat = 19,
		Tiramisu = 33,
	}

	/// <summary>
	/// The stand-in reports Android 13 (API level 33).
	/// </summary>
	public static class Build
	{
		public static class VERSION
		{
			public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
			public static string Sdk => ((int)SdkInt).ToString();
			public static string Release => "13";
			public static string Codename => "REL";
		}
	}

	public static class Environment
	{
		public const string DirectoryDocuments = "Documents";

		/// <summary>
		/// The public folders are those of the same name in the user's home folder.
		/// </summary>
		public static Java.IO.File GetExternalStoragePublicDirectory(string type)
		{
			return new Java.IO.File(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), type));
		}
	}

	public static class Process
	{
		public static int MyPid() => System.Environment.ProcessId;

		/// <summary>
		/// Set when the app kills its own process. MonoGame's Game.Exit, called just before, stops
		/// the game loop at the end of the frame and then runs the game's exit (which saves); the
		/// process ends after that, when the host's OnCreate call returns.
		/// </summary>
		internal static bool Killed;

		public static void KillProcess(int pid)
		{
			if (pid == MyPid())
				Killed = true;
			else
				System.Diagnostics.Process.GetProcessById(pid).Kill();
		}
	}
}

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2,
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}

	public static class ResourceIdManager
	{
		/// <summary>
		/// Android renumbers resource ids from the libraries here; this program has no such
		/// libraries, so there is nothing to renumber.
		/// </summary>
		public static void UpdateIdValues()
		{
		}
	}
}

namespace Microsoft.Xna.Framework
{
	public class AndroidGameActivity : Activity
	{
		internal static AndroidGameActivity Current;

		/// <summary>
		/// Makes this the activity Game.Activity answers, and starts keeping the console output
		/// for logcat.
		/// </summary>
		protected override void OnCreate(Bundle savedInstanceState)
		{
			Current = this;
			Java.Lang.Logcat.Start();
			base.OnCreate(savedInstanceState);
		}
	}

	public static class GameAndroidExtensions
	{
		extension(Game)
		{
			public static AndroidGameActivity Activity => AndroidGameActivity.Current;
		}
	}
}

// Stands in for the Android API's Android.Content, Android.Content.PM and Android.Content.Res:
// the context the game asks for assets, package details, services and other activities.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.Media;

namespace Android.Content
{
	public class Context
	{
		public const string AudioService = "audio";

		/// <summary>
		/// Every intent handed to StartActivity, oldest first. There is no browser or store here,
		/// so a web or store link is recorded (and written to the console) instead of opened.
		/// </summary>
		public static readonly List<Intent> StartedActivities = new List<Intent>();

		public AssetManager Assets => AssetManager.Shared;
		public PackageManager PackageManager { get; } = new PackageManager();
		public ContentResolver ContentResolver { get; } = new ContentResolver();
		public Resources Resources { get; } = new Resources();

		/// <summary>
		/// The program's own name stands for the Android package name.
		/// </summary>
		public string PackageName => Assembly.GetEntryAssembly()?.GetName().Name;

		public virtual void StartActivity(Intent intent)
		{
			lock (StartedActivities)
				StartedActivities.Add(intent);
			Console.WriteLine("StartActivity: " + intent.Action + " " + intent.Data);
		}

		public object GetSystemService(string name) => name == AudioService ? new AudioManager() : null;

		/// <summary>
		/// Only the battery broadcast is sticky here: it reports a full battery on mains power.
		/// </summary>
		public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
		{
			if (filter.Action != Intent.ActionBatteryChanged)
				return null;
			return new Intent(Intent.ActionBatteryChanged).PutExtra("level", 100).PutExtra("scale", 100).PutExtra("plugged", 1);
		}

		/// <summary>
		/// A desktop program has no permission prompts: every permission counts as granted.
		/// </summary>
		public Permission CheckSelfPermission(string permission) => Permission.Granted;
	}

	public abstract class BroadcastReceiver
	{
	}

	[Flags]
	public enum ActivityFlags
	{
		NewTask = 0x10000000,
	}

	public class Intent
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";

		private readonly Dictionary<string, int> _intExtras = new Dictionary<string, int>();

		public Intent()
		{
		}

		public Intent(string action)
		{
			Action = action;
		}

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string Type { get; set; }
		public ActivityFlags Flags { get; set; }

		/// <summary>
		/// The intent a chooser offers the choice for.
		/// </summary>
		internal Intent Target { get; private set; }

		public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser) { Target = target };

		public Intent AddFlags(ActivityFlags flags)
		{
			Flags |= flags;
			return this;
		}

		public Intent SetType(string type)
		{
			Type = type;
			return this;
		}

		public Intent SetAction(string action)
		{
			Action = action;
			return this;
		}

		public Intent PutExtra(string name, int value)
		{
			_intExtras[name] = value;
			return this;
		}

		public int GetIntExtra(string name, int defaultValue) => _intExtras.TryGetValue(name, out int value) ? value : defaultValue;
	}

	public class IntentFilter
	{
		public IntentFilter(string action)
		{
			Action = action;
		}

		internal string Action { get; }
	}

	public class ContentResolver
	{
		/// <summary>
		/// No content provider (contacts and the like) exists on this machine: every query answers
		/// an empty cursor.
		/// </summary>
		public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => new EmptyCursor();

		/// <summary>
		/// Opens a file uri (or a plain path); other schemes have no provider here.
		/// </summary>
		public Stream OpenInputStream(Android.Net.Uri uri)
		{
			if (uri.Scheme != null && uri.Scheme != "file")
				throw new Java.IO.FileNotFoundException("No content provider for: " + uri);
			return System.IO.File.OpenRead(uri.Path);
		}

		/// <summary>
		/// Only a content provider knows a MIME type, and there are none here.
		/// </summary>
		public string GetType(Android.Net.Uri uri) => null;

		private sealed class EmptyCursor : ICursor
		{
			public bool MoveToNext() => false;
			public int GetColumnIndex(string columnName) => -1;
			public string GetString(int columnIndex) => throw new IndexOutOfRangeException("The cursor has no rows.");
			public void Close()
			{
			}
			public void Dispose()
			{
			}
		}
	}
}

namespace Android.Content.PM
{
	public enum Permission
	{
		Denied = -1,
		Granted = 0,
	}

	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1,
		FullUser = 13,
	}

	public enum LaunchMode
	{
		SingleInstance = 3,
	}

	[Flags]
	public enum ConfigChanges
	{
		Keyboard = 16,
		KeyboardHidden = 32,
		Orientation = 128,
		ScreenLayout = 256,
		ScreenSize = 1024,
	}

	public class PackageInfo
	{
		public string VersionName;
		public int VersionCode;
	}

	public class PackageManager
	{
		/// <summary>
		/// Answers with this program's own name and version (major.minor as the name, the build
		/// number as the code).
		/// </summary>
		public PackageInfo GetPackageInfo(string packageName, int flags)
		{
			Version version = Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(1, 0, 0);
			return new PackageInfo { VersionName = version.ToString(2), VersionCode = Math.Max(version.Build, 0) };
		}
	}
}

namespace Android.Content.Res
{
	/// <summary>
	/// Reads the packaged assets from the program's folder: an asset name such as
	/// "Content/Fonts/Main.ttf" is the file of that name under AppContext.BaseDirectory.
	/// </summary>
	public class AssetManager
	{
		internal static readonly AssetManager Shared = new AssetManager();

		private static string FullPath(string fileName) => Path.Combine(AppContext.BaseDirectory, fileName);

		public Stream Open(string fileName)
		{
			string path = FullPath(fileName);
			if (!System.IO.File.Exists(path))
				throw new Java.IO.FileNotFoundException(fileName);
			return System.IO.File.OpenRead(path);
		}

		/// <summary>
		/// The names (not paths) of the files and folders in an asset folder; none when it is not
		/// a folder.
		/// </summary>
		public string[] List(string path)
		{
			string folder = FullPath(path);
			if (!Directory.Exists(folder))
				return new string[0];
			return Directory.GetFileSystemEntries(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
		}
	}

	[Flags]
	public enum ScreenLayout
	{
		SizeSmall = 1,
		SizeNormal = 2,
		SizeLarge = 3,
		SizeXlarge = 4,
		SizeMask = 15,
	}

	public class Configuration
	{
		/// <summary>
		/// Matches the display the stand-in reports (1280x720 at 160 dpi is an extra large screen).
		/// </summary>
		public ScreenLayout ScreenLayout { get; set; } = ScreenLayout.SizeXlarge;
	}

	public class Resources
	{
		public Configuration Configuration { get; } = new Configuration();
	}
}

// Stands in for the Xamarin plug-ins Plugin.DeviceInfo, Plugin.CurrentActivity and
// Plugin.Clipboard.
using System;
using System.Threading.Tasks;
using Android.App;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
	public enum Platform
	{
		Android,
	}

	public enum Idiom
	{
		Tablet,
	}

	public interface IDeviceInfo
	{
		string AppVersion { get; }
		string AppBuild { get; }
		Platform Platform { get; }
		Idiom Idiom { get; }
		string Version { get; }
		Version VersionNumber { get; }
		bool IsDevice { get; }
	}
}

namespace Plugin.DeviceInfo
{
	public static class CrossDeviceInfo
	{
		public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
	}

	/// <summary>
	/// Describes the device the Android stand-in reports: a tablet on Android 13, not a real
	/// device, running this program's version.
	/// </summary>
	public class DeviceInfoImplementation : IDeviceInfo
	{
		private static Android.Content.PM.PackageInfo Package => Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0);

		public string AppVersion => Package.VersionName;
		public string AppBuild => Package.VersionCode.ToString();
		public Platform Platform => Platform.Android;
		public Idiom Idiom => Idiom.Tablet;
		public string Version => Android.OS.Build.VERSION.Release;
		public Version VersionNumber => new System.Version(Version + ".0.0");
		public bool IsDevice => false;
	}
}

namespace Plugin.CurrentActivity
{
	public static class CrossCurrentActivity
	{
		public static CurrentActivityImplementation Current { get; } = new CurrentActivityImplementation();
	}

	public class CurrentActivityImplementation
	{
		public Activity Activity { get; set; }
	}
}

namespace Plugin.Clipboard
{
	public static class CrossClipboard
	{
		public static ClipboardImplementation Current { get; } = new ClipboardImplementation();
	}

	/// <summary>
	/// Holds the text within this program: there is no system clipboard to reach from here.
	/// </summary>
	public class ClipboardImplementation
	{
		private volatile string _text;

		public void SetText(string text)
		{
			_text = text;
		}

		public Task<string> GetTextAsync() => Task.FromResult(_text);
	}
}

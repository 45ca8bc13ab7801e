/*
 * Starts Solitaire on Android: before startup it reads saved resolution settings from the
 * application data folder to choose the rotation mode and whether to use immersive mode, then
 * creates the core program for the given screen size and asset manager.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

using Solitaire.Core;

using Engine;
using Engine.Android;

using static BrasaRix.Modules.Resolution;

namespace Solitaire.Android
{
	/// <summary>
	/// ConfigurationChanges lists orientation, screen size, keyboard and layout changes so Android
	/// hands them to the running activity instead of recreating it; SingleInstance keeps one
	/// instance in its own task.
	/// </summary>
	[Activity(
		Label = "Solitaire",
		MainLauncher = true,
		Icon = "@mipmap/icon",
		Theme = "@style/Theme.Splash",
		AlwaysRetainTaskState = true,
		LaunchMode = LaunchMode.SingleInstance,
		ScreenOrientation = ScreenOrientation.FullUser,
		ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Keyboard | global::Android.Content.PM.ConfigChanges.KeyboardHidden | global::Android.Content.PM.ConfigChanges.ScreenLayout)]

	public class SolActivity : BaseActivity
	{
		protected override void GetAndroidStartupSettings(out bool wantImmersiveMode, out RotationMode startupRotationMode)
		{
			// Defaults used when no settings are loaded: normal rotation, immersive mode off.
			startupRotationMode = RotationMode.Normal;
			wantImmersiveMode = false;

			string applicationDataFolder = Engine.Program.GetFolderLocationPath(Engine.Program.FolderLocation.ApplicationData);

			Encryption encryption = new Encryption("PLACEHOLDER_KEY!", true);

			// A null result leaves both defaults in place.
			ResolutionSettings? settings = LoadSettingsFromFile(applicationDataFolder, encryption, null);

			if (settings != null)
			{
				// Only the two forced settings map to a rotation mode; any other setting stays
				// Normal.
				if (settings.Value.StartupRotationSettingMobile == RotationSetting.ForcePortrait)
				{
					startupRotationMode = RotationMode.ForcePortrait;
				}
				else if (settings.Value.StartupRotationSettingMobile == RotationSetting.ForceLandscape)
				{
					startupRotationMode = RotationMode.ForceLandscape;
				}

				// Hiding the title bar on mobile is what turns immersive mode on.
				wantImmersiveMode = settings.Value.HideTitleBarMobile;
			}
		}

		protected override Engine.Program CreateProgram(IVector2d screenSize, global::Android.Content.Res.AssetManager assetManager)
		{
			return new Core.Program(true, null, null, screenSize, assetManager);
		}
	}
}

/*
 * Saves and restores one settings record covering display, window, audio, language, license
 * acceptance and controller options, stored as JSON in Settings.dat under the program's app data
 * folder and read and written through Encryption when one is supplied. SetupModule must run first
 * with a ModuleInfo whose ProgName is set, because LoadSettings refuses to run otherwise. A
 * missing, unreadable, wrong-version or bad-size file makes LoadSettings fall back to
 * SetDefaultResolution. The public Settings struct is shared state: callers edit it,
 * UpdateSettingsFromCurrent copies the live window size into it, and SaveSettings writes it after
 * pulling in the current controller settings. License handling uses the program type in ModuleInfo
 * to decide whether the popup is needed and to build its text, then on acceptance sets the
 * matching flag and saves, or closes the program on refusal.
 */
using System;
using Engine;
using Engine.GUI;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using static BrasaRix.Updater;

namespace BrasaRix.Modules
{
	/// <summary>
	/// The encryption and controllers objects may be null, and every use of them checks for that;
	/// the program object is used without a check.
	/// </summary>
	public class Resolution
	{
		/// <summary>
		/// These values are stored in Settings.CursorTypePC; the defaults use CT_WINDOWS_CURSOR.
		/// </summary>
		public const int CT_TEXTURE_CURSOR = 0;
		public const int CT_WINDOWS_CURSOR = 1;

		private Program _program;
		private Encryption _encryption;
		private Controllers _controllers;
		/// <summary>
		/// SetupModule replaces this whole value, and LoadSettings refuses to run while its
		/// ProgName is ProgramName.Unset.
		/// </summary>
		private ModuleInfo _moduleInfo;
		/// <summary>
		/// Callers read and change fields here directly; changes only reach disk when SaveSettings
		/// runs.
		/// </summary>
		public ResolutionSettings Settings;
		public NewVersionDetails NewVersionInfo;

		public delegate string ResolutionLinkCB(ResolutionLinkType linkType);
		public enum ResolutionLinkType
		{
			Unset,
			HomePage,
			Forums,
			Buy,
			Link01,
			Link02,
			Link03,
			Link04
		}
		/// <summary>
		/// ProgResFileVersion must equal the file's Version exactly for a load to succeed, and it
		/// is written into Settings.Version on defaults. ProgMainVersion is stamped into
		/// LastLoadedGameVersion on every save and on defaults. ShowStandardLicense switches all
		/// license logic on or off.
		/// </summary>
		public struct ModuleInfo
		{
			public ProgramName ProgName;
			public ProgramType ProgType;
			public float ProgMainVersion;
			public float ProgResFileVersion;
			public string ProgFullName;
			public ResolutionLinkCB LinkCB;
			public bool IncLanguages;
			public bool IncMusic;
			public bool IncSound;
			public bool IncBoardTexQuality;
			public bool IncCardTexQuality;
			public bool PreferWindowedMode;
			public bool ShowStandardLicense;
		}
		
		[System.Reflection.Obfuscation]
		public struct ResolutionSettings
		{
			public float Version; // really update this when the format changes
			public float LastLoadedGameVersion;
			public bool ShowSplash;
			public Date LastVersionCheckDate;
			public bool Windowed;
			/// <summary>
			/// WW, WH, FSW and FSH must all be positive or LoadSettingsFromFile rejects the whole
			/// file; WX and WY are not checked and default to -1.
			/// </summary>
			public int WX;
			public int WY;
			public int WW;
			public int WH;
			public int FSW;
			public int FSH;
			public SurfaceFormat? FSFormat;
			public int AA;
			public int WMsTypeDX;
			public int WMsQualityDX;
			public int FSMsTypeDX;
			public int FSMsQualityDX;
			public sbyte BoardTexQuality;
			public sbyte CardTexQuality;
			public string LanguageName;
			public bool LanguageWasSet;
			public sbyte SyncMousePC;
			public sbyte CursorTypePC;
			public bool FullLicenseWasAccepted;
			public bool TrialLicenseWasAccepted;
			public bool Extra1LicenseWasAccepted;
			public bool Extra2LicenseWasAccepted;
			public bool SoundOn;
			public bool MenuSoundsOn;
			/// <summary>
			/// Null on defaults, which is distinct from a volume of zero.
			/// </summary>
			public float? MenuSoundsVolume;
			public bool MusicOn;
			public byte PowerTypeMac;
			/// <summary>
			/// Nullable, so null (the default) is distinct from an explicit false.
			/// </summary>
			public bool? InternetCheckedFreePC;
			public bool? InternetCheckedFullPC;
			public bool InternetFtpCheckedFreePC;
			public bool InternetFtpCheckedFullPC;

			public RotationSetting StartupRotationSettingMobile;

			public string LastUserLoaded;
			public bool AlwaysLoadLastUser;

			public int ProgramProblemDetected;

			public sbyte JustRegistered;

			public bool HideTitleBarMobile;
			public Platform.HybridMode HybridMode;

			/// <summary>
			/// SaveSettings writes its argument here, and LoadSettings clears it in memory right
			/// after reading.
			/// </summary>
			public bool ProgramExitedOk;
			public string Extra1;
			public string Extra2;
			public string Extra3;
			public Controllers.Settings ControllerSettings;
		}

		public enum RotationSetting
		{
			Normal,
			ForcePortrait,
			ForceLandscape
		}

		/// <summary>
		/// Only stores the collaborators; SetupModule must still be called before LoadSettings will
		/// do anything.
		/// </summary>
		public Resolution(Program program, Encryption encryption, Controllers controllers)
		{
			this._program = program;
			this._encryption = encryption;
			this._controllers = controllers;
			this._moduleInfo = new ModuleInfo();
		}
		/// <summary>
		/// The in parameter avoids a copy on the call, but the assignment still copies the struct
		/// into the field.
		/// </summary>
		public void SetupModule(in ModuleInfo moduleInfo)
		{
			_moduleInfo = moduleInfo;
		}
		/// <summary>
		/// Returns a copy because ModuleInfo is a struct, so changes to the result do not affect
		/// this module.
		/// </summary>
		public ModuleInfo GetModuleInfoCopy()
		{
			return _moduleInfo;
		}

		// -----------------------------------------------------------------------------------------
		// file management (save, load, etc)
		// -----------------------------------------------------------------------------------------

		private string GetFileName()
		{
			// Uses the same path helper as the static loader, so saving and loading always target
			// the same file.
			return GetFileNameFromAppDataFolder(_program.GetAppDataFolder(false));
		}

		/// <summary>
		/// For example, a folder "X" gives "X/Settings.dat"; the separator is appended as-is.
		/// </summary>
		private static string GetFileNameFromAppDataFolder(string appDataFolder)
		{
			return appDataFolder + "/Settings.dat";
		}

		public void CheckForNewVersionIfNeeded()
		{
		}

		public bool DoWeeklyVersionCheck(bool forceCheck = false)
		{
			return false;
		}

		/// <summary>
		/// Returns true only when a file was loaded. On false, Settings holds fresh defaults,
		/// except when the module is not set up, in which case Settings is left untouched.
		/// </summary>
		public bool LoadSettings()
		{
			if (_moduleInfo.ProgName == ProgramName.Unset)
			{
				Log.Error("Module not setup");
				return false;
			}

			// Passing the module's ProgResFileVersion means any version mismatch is treated the
			// same as having no file.
			ResolutionSettings? loadedSettings = LoadSettingsFromFile(_program.GetAppDataFolder(false), _encryption, _moduleInfo.ProgResFileVersion);
			if (loadedSettings == null)
			{
				SetDefaultResolution();
				return false;
			}

			Settings = loadedSettings.Value;
			Settings.ControllerSettings.SetDefaultSettingsIfNotOk();
			
			// Pushes the loaded controller settings into the controllers so they match what was
			// read from the file.
			UpdateControllerWithSettings();

			// we are assuming the program has crashed at this point as if it had exited ok then the flag won't have been set
			Settings.ProgramExitedOk = false;
			
			return true;
		}

		/// <summary>
		/// Static so it can run without an instance. It returns null for a missing file, a read
		/// failure, a version mismatch, or any non-positive size; passing null as the version skips
		/// the version check.
		/// </summary>
		public static ResolutionSettings? LoadSettingsFromFile(string appDataFolder, Encryption encryption, float? resolutionFileVersion)
		{
			string filename = GetFileNameFromAppDataFolder(appDataFolder);

            if (!File.Exists(filename, false))
			{
				return null;
			}
            
            ResolutionSettings settings;
			// The file must be read in the same form SaveSettings wrote it, encrypted or plain,
			// based on whether an Encryption object is present.
			if (encryption != null)
			{
				settings = encryption.ReadJson<ResolutionSettings>(filename, out bool ok);
                if (!ok)
				{
					Log.Error("Could not read file: " + filename);
                    return null;
				}
            }
            else
			{
				settings = File.ReadJsonFromFile<ResolutionSettings>(filename, out bool ok);
                if (!ok)
				{
					Log.Error("Could not read file: " + filename);
					return null;
				}
			}

			if (resolutionFileVersion != null)
			{
				// This is an exact float comparison: a file holding 1.2 against an expected 1.3
				// returns null, and LoadSettings then resets to defaults.
				if (settings.Version != resolutionFileVersion.Value)
				{
					Log.Warning("Version in file " + settings.Version.ToString() + " != " + resolutionFileVersion.Value.ToString() + ".");
					return null;
				}
			}

			// For example, a stored WW of 0 rejects the whole file, even if every other field is
			// valid.
			if (settings.WW <= 0 || settings.WH <= 0 || settings.FSW <= 0 || settings.FSH <= 0)
			{
				Log.Error("Bad resolution values");
				return null;
			}	

			settings.ControllerSettings.SetDefaultSettingsIfNotOk();

			return settings;
        }

		public void UpdateControllerWithSettings()
		{
			if (_controllers != null)
			{
				_controllers.SetSettings(Settings.ControllerSettings);
			}
		}

		/// <summary>
		/// Fields not assigned here, such as AlwaysLoadLastUser, ProgramExitedOk, PowerTypeMac and
		/// the Extra strings, keep whatever they already held.
		/// </summary>
		public void SetDefaultResolution()
		{
			Settings.Version					= _moduleInfo.ProgResFileVersion;

			Settings.LastLoadedGameVersion		= _moduleInfo.ProgMainVersion;
			
			Settings.ShowSplash					= true;
			Settings.LastVersionCheckDate		= new Date();

			Settings.Windowed					= _moduleInfo.PreferWindowedMode;
			Settings.FSW						= 1024;
			Settings.FSH						= 768;
			Settings.FSFormat					= SurfaceFormat.Color;

			// Window position starts at -1 while the window and full-screen sizes both start at
			// 1024 by 768.
			Settings.WX							= -1;
			Settings.WY							= -1;
			Settings.WW							= 1024;
			Settings.WH							= 768;
			
			Settings.AA							= 0;

			Settings.WMsTypeDX					= 0;
			Settings.WMsQualityDX				= 0;
			Settings.FSMsTypeDX					= 0;                
			Settings.FSMsQualityDX				= 0;
			
			Settings.SyncMousePC				= 2;
			Settings.CursorTypePC				= CT_WINDOWS_CURSOR;

			Settings.CardTexQuality				= 2; // high
			Settings.BoardTexQuality			= 2; // high

			// The current LanguageName is fed into the lookup, so whatever value was held before
			// influences the default.
			Settings.LanguageName				= Languages.GetLangNameStringInEnglish(Settings.LanguageName, false, false);
			Settings.LanguageWasSet				= true;

			Settings.MusicOn					= true;
			Settings.SoundOn					= true;

			Settings.MenuSoundsOn				= true;
			Settings.MenuSoundsVolume			= null;

			Settings.FullLicenseWasAccepted		= false;
			Settings.TrialLicenseWasAccepted	= false;
			Settings.Extra1LicenseWasAccepted	= false;
			Settings.Extra2LicenseWasAccepted	= false;

			Settings.InternetCheckedFreePC		= null;
			Settings.InternetCheckedFullPC		= null;
			Settings.InternetFtpCheckedFreePC	= false;
			Settings.InternetFtpCheckedFullPC	= false;

			Settings.StartupRotationSettingMobile				= RotationSetting.Normal;

			Settings.LastUserLoaded								= "";
			Settings.JustRegistered								= 0;
			Settings.ProgramProblemDetected						= 0;
			
			Settings.HideTitleBarMobile							= false;
			Settings.HybridMode									= Platform.HybridMode.Detect;

			// Resets the controller settings and then pushes them to the controllers, so both stay
			// in step.
			Settings.ControllerSettings.SetDefaultSettings();

			UpdateControllerWithSettings();
		}

		/// <summary>
		/// The license checks only log errors and the save still goes ahead. Because the old file
		/// is deleted before writing, a failed write leaves no settings file, and the next
		/// LoadSettings then falls back to defaults.
		/// </summary>
		public bool SaveSettings(bool programExitedOk = false)
		{
			if (programExitedOk == true && _moduleInfo.ShowStandardLicense == true)
			{
				if (_moduleInfo.ProgType == ProgramType.TrialVersion && Settings.TrialLicenseWasAccepted == false)
				{
					Log.Error("Free license was not accepted.");
				}

				if (_moduleInfo.ProgType == ProgramType.FullVersion && Settings.FullLicenseWasAccepted == false)
				{
					Log.Error("Full license was not accepted.");
				}

				if (_moduleInfo.ProgType == ProgramType.ExtraVersion1 && Settings.Extra1LicenseWasAccepted == false)
				{
					Log.Error("Extra 1 license was not accepted.");
				}

				if (_moduleInfo.ProgType == ProgramType.ExtraVersion2 && Settings.Extra2LicenseWasAccepted == false)
				{
					Log.Error("Extra 2 license was not accepted.");
				}
			}

			Settings.LastLoadedGameVersion = _moduleInfo.ProgMainVersion;

			Settings.ProgramExitedOk = programExitedOk;

			if (_controllers != null)
			{
				// At save time the controllers are the source of truth, which is the reverse of
				// the direction used by UpdateControllerWithSettings.
				Settings.ControllerSettings = _controllers.GetSettingsCopy();
			}

			string cfileName = GetFileName();
			if (File.Exists(cfileName, false) == true)
			{
                File.Delete(cfileName, true);				
			}

			if (_encryption != null)
			{
                if (!_encryption.WriteJson(cfileName, Settings))
				{
					Log.Error("Could not write to file: " + cfileName);
                    return false;
				}
            }
            else
			{
                if (!File.WriteJsonToFile(cfileName, Settings))
				{
					Log.Error("Could not write to file: " + cfileName);
					return false;
				}
            }

			return true;
		}

		/// <summary>
		/// Saves immediately after setting the fields; the result of the save is ignored.
		/// </summary>
		public void SetLastUserLoaded(string lastUserLoaded, bool alwaysLoadLastUser, bool programExitedOk = false)
		{
			Settings.LastUserLoaded = lastUserLoaded;
			Settings.AlwaysLoadLastUser = alwaysLoadLastUser;

			SaveSettings(programExitedOk);
		}

		/// <summary>
		/// Like SetLastUserLoaded, this saves straight away and ignores the result.
		/// </summary>
		public void SetAlwaysLoadLastUserFlag(bool alwaysLoadLastUser, bool programExitedOk = false)
		{
			Settings.AlwaysLoadLastUser = alwaysLoadLastUser;

			SaveSettings(programExitedOk);
		}

		/// <summary>
		/// Returns true when the license is enabled and the flag for the current program type is
		/// not set; an unhandled type logs an error and also returns true.
		/// </summary>
		public bool NeedToShowStandardLicense()
		{
			if (_moduleInfo.ShowStandardLicense == false)
			{
				return false;
			}

			else if (_moduleInfo.ProgType == ProgramType.TrialVersion)
			{
				if (Settings.TrialLicenseWasAccepted == true)
				{
					return false;
				}
			}
			else if (_moduleInfo.ProgType == ProgramType.FullVersion)
			{
				if (Settings.FullLicenseWasAccepted == true)
				{
					return false;
				}
			}
			else if (_moduleInfo.ProgType == ProgramType.ExtraVersion1)
			{
				if (Settings.Extra1LicenseWasAccepted == true)
				{
					return false;
				}
			}
			else if (_moduleInfo.ProgType == ProgramType.ExtraVersion2)
			{
				if (Settings.Extra2LicenseWasAccepted == true)
				{
					return false;
				}
			}
			else
			{
				Log.Error("Not implemented for type: " + _moduleInfo.ProgType.ToString());
			}

			return true;
		}

		/// <summary>
		/// For example, a ProgFullName of "Rix" gives "Rix License", and an empty name gives
		/// "License"; returns null when the license is disabled.
		/// </summary>
		private string GetStandardLicenseTextTitle()
		{
			if (_moduleInfo.ShowStandardLicense == false)
			{
				Log.ErrorNotValid();
				return null;
			}

			if (_moduleInfo.ProgFullName.IsEmpty() == true)
			{
				return "License";
			}

			return _moduleInfo.ProgFullName + " License";
		}

		/// <summary>
		/// Builds a shared disclaimer followed by a type-specific distribution section. The trial
		/// type and both extra types share the free-distribution terms, the full version adds the
		/// refund limit and a no-copy clause, and any other type returns null.
		/// </summary>
		private string GetStandardLicenseText()
		{
			if (_moduleInfo.ShowStandardLicense == false)
			{
				Log.ErrorNotValid();
				return null;
			}

			string cstr = "";

			cstr += "Disclaimer of Warranty\n";
			cstr += "\n";
			cstr += "This software is provided \"as-is\", and no warranties of any kind (including implied warranties of merchantability or ";
			cstr += "fitness for a particular purpose), express or implied, are made as to it or any medium it may be on. Under no circumstances ";
			cstr += "will any remedy be provided for direct, indirect, special,  consequential, punitive, incidental or other damages arising from ";
			cstr += "use of this software, including such from negligence, strict liability, or breach of warranty or contract, even after notice of ";
			cstr += "the possibility of such damages.\n";
			cstr += "\n";

			if (_moduleInfo.ProgType == ProgramType.TrialVersion || _moduleInfo.ProgType == ProgramType.ExtraVersion1 || _moduleInfo.ProgType == ProgramType.ExtraVersion2)
			{
				cstr += "Distribution\n";
				cstr += "\n";			
				cstr += "Provided that you verify that you are distributing the original unmodified version of this software you are hereby licensed to make ";
				cstr += "as many copies of this software as you wish; give exact copies of the software anyone; and distribute the software in its unmodified ";
				cstr += "form via electronic means.\n";
				cstr += "\n";
				cstr += "You are specifically prohibited from charging, or requesting donations, for any such copies, however made; and from distributing this ";
				cstr += "program with other products (commercial or otherwise) without prior written permission.";
			}
			else if (_moduleInfo.ProgType == ProgramType.FullVersion)
			{
				cstr += "The user must assume the entire risk of using the program.  Any liability of the seller will be limited exclusively to product ";
				cstr += "replacement or refund of purchase price.\n";
				cstr += "\n";
				cstr += "\n";
				cstr += "Distribution\n";
				cstr += "\n";			
				cstr += "You are prohibited from making any copies of this program whatsoever or distributing this program by any means, electronically or otherwise.";
			}
			else
			{
				Log.Error("Not implemented for type: " + _moduleInfo.ProgType.ToString());
				return null;
			}

			return cstr;
		}

		/// <summary>
		/// Any popup already open is closed first. The text scale and button labels apply to the
		/// next popup, so they must be set before PopupOkCancel. Left alignment is set afterwards
		/// because it targets the message button of the popup just created.
		/// </summary>
		public void ShowStandardLicensePopup(MWin mwin)
		{
			if (mwin == null || mwin.IsOn() == false)
			{
                Log.Error("MWin not on");
				return;
			}

			if (mwin.PopupIsOn() == true)
			{
				Log.Error("Have to turn off popup.");
				mwin.PopupTurnOff();
			}
			
			mwin.PopupSetTextScaleMultiplierForNextPopup(0.8f);
			mwin.PopupChangeButtonTextsForNextPopup("I Accept", "I Do Not Accept");
			mwin.PopupOkCancel(GetStandardLicenseTextTitle(), GetStandardLicenseText(), LicensePopupCB);
			mwin.PopupGetMessageButton()?.SetTextAlign(Font.TextAlign.Left);
		}

		/// <summary>
		/// Ok records acceptance; any other result closes the program with code 0.
		/// </summary>
		private void LicensePopupCB(MWin.PopupResult result)
		{
			if (result == MWin.PopupResult.Ok)
			{
				StandardLicenseWasAccepted();
				return;
			}

			Misc.CloseProgram(_program, 0);
		}

		/// <summary>
		/// Sets the flag for the current type and saves at once with programExitedOk false, so
		/// acceptance is kept even if the program later crashes; an unhandled type only logs and
		/// saves nothing.
		/// </summary>
		private void StandardLicenseWasAccepted()
		{
			if (_moduleInfo.ProgType == ProgramType.TrialVersion)
			{
				Settings.TrialLicenseWasAccepted = true;
				SaveSettings(false);
				return;
			}

			if (_moduleInfo.ProgType == ProgramType.FullVersion)
			{
				Settings.FullLicenseWasAccepted = true;
				SaveSettings(false);
				return;
			}

			if (_moduleInfo.ProgType == ProgramType.ExtraVersion1)
			{
				Settings.Extra1LicenseWasAccepted = true;
				SaveSettings(false);
				return;
			}

			if (_moduleInfo.ProgType == ProgramType.ExtraVersion2)
			{
				Settings.Extra2LicenseWasAccepted = true;
				SaveSettings(false);
				return;
			}

			Log.Error("Not implemented for type: " + _moduleInfo.ProgType.ToString());
		}

		/// <summary>
		/// Updates only the size pair for the current mode and does not save. For example, a
		/// windowed 1280 by 720 window updates WW and WH only, while FSW and FSH keep their old
		/// values.
		/// </summary>
		public void UpdateSettingsFromCurrent()
		{
			if (_program._window == null)
			{
				Log.Error("No window.");
				return;
			}

			Settings.Windowed = _program._window._windowed;

			if (_program._window._windowed == true)
			{
				Settings.WW = _program._window.Size.W;
				Settings.WH = _program._window.Size.H;
			}
			else
			{
				Settings.FSW = _program._window.Size.W;
				Settings.FSH = _program._window.Size.H;
			}
		}
	}
}

/*
 * Runs the controller options screen, keeping its widgets and a Controllers settings object in
 * step. StartingCB loads the current settings into the widgets, and ButtonsCallback sends each
 * widget change to a handler. Each handler writes the new value back, either through SetSettings
 * or a dedicated cursor setter, then calls UpdateButtons to enable or disable the widgets that
 * depend on it. Turning controllers on starts a two-second watch in TickCB: if the setting is
 * found switched off in that time, the choice is reset to No and an error popup is shown. Closing
 * goes through DoneCB and the optional done delegate.
 */
using Engine;
using Engine.GUI;
using System;

namespace BrasaRix.Modules.GUI
{
	public class ControllersCC : ControllersCollectionController
	{
		/// <summary>
		/// The optionsDoneCB delegate may be null; DoneCB then always goes back to the previous
		/// screen.
		/// </summary>
		public ControllersCC(Screens screens, Controllers controllers, OptionsCC.OptionsScreenDoneDelegate optionsDoneCB) : base(screens)
		{
			_controllers = controllers;
			_optionsDoneCB = optionsDoneCB;
		}

		public override void StartingCB(object extraData)
		{
			if (_controllers == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			// Widgets are filled from this one snapshot, so values changed later by handlers are
			// not re-read until the next start.
			Controllers.Settings controllersSettings = _controllers.GetSettingsCopy();

			_mainWinUseControllersChoice.ChoiceSetStringsLanguageToken(2, "Common_NoYesList");
			_mainWinUseControllersChoice.ChoiceSetSel(controllersSettings.ControllersEnabled, 0);

			// On Xbox, controllers are forced on and saved if needed, and the choice is then
			// locked, so the user cannot turn them off here.
			if (Platform.IsXbox())
			{
				if (!controllersSettings.ControllersEnabled)
				{
					controllersSettings.ControllersEnabled = true;
					_controllers.SetSettings(controllersSettings);
				}

				_mainWinUseControllersChoice.ChoiceSetSel(1, 1);
				_mainWinUseControllersChoice.Disable();
			}

			_mainWinSticksEnabledChoice.ChoiceSetStringsLanguageToken(2, "Common_NoYesList");
			_mainWinSticksEnabledChoice.ChoiceSetSel(controllersSettings.SticksEnabled, 0);

			_mainWinStickSensitivityHScrollbar.SetValues(1.0f, 25.0f, 1.0f, 0.1f);
			_mainWinStickSensitivityHScrollbar.SetPos(controllersSettings.StickSensitivity);
			// N2 formatting shows two decimals, so a sensitivity of 12.5 appears as "12.50".
			_mainWinStickSensitivityHScrollbar.SetText(controllersSettings.StickSensitivity.ToString("N2"));

			_mainWinRepeatSpeedHScrollbar.SetValues(0.5f, 1.5f, 0.1f, 0.01f);
			_mainWinRepeatSpeedHScrollbar.SetPos(controllersSettings.ButtonRepeatSpeed);
			_mainWinRepeatSpeedHScrollbar.SetText(controllersSettings.ButtonRepeatSpeed.ToString("N2"));

			_mainWinCursorSizeChoice.ChoiceSetStrings(new string[] { "1", "2", "3", "4", "5", "6", "7", "8" });
			_mainWinCursorAlphaHScrollbar.SetValues(0.1f, 1.0f, 0.1f, 0.025f);
			_mainWinCursorAlphaHScrollbar.SetPos(controllersSettings.CursorAlpha);
			_mainWinCursorShowChoice.ChoiceAdjustWidthsUsingTextsWidths(true);
			_mainWinCursorShowChoice.ChoiceSetStringsLanguageToken(2, "Controllers_CursorShowList");
			_mainWinCursorDirChoice.ChoiceSetStringsLanguageToken(2, "Controllers_CursorDirList");

			// Without cursors, only the type list gets text ("System"), and the size, direction
			// and show choices get no selection from settings; UpdateButtons then disables them.
			if (_controllers.AreCursorsSetup())
			{
				_mainWinCursorTypeList.ListSetStrings(_controllers.GetCursorNames());
				_mainWinCursorTypeList.ListSetPos(controllersSettings.CursorType);
				_mainWinCursorSizeChoice.ChoiceSetSel(controllersSettings.CursorSize);
				_mainWinCursorDirChoice.ChoiceSetSel(controllersSettings.CursorDir);
				_mainWinCursorShowChoice.ChoiceSetSel(controllersSettings.CursorShowType);
			}
			else
			{
				_mainWinCursorTypeList.SetText("System");
			}

			UpdateButtons();
		}

		/// <summary>
		/// Works out which widgets are usable from fresh settings. The cursor size, alpha, show and
		/// direction widgets need cursors set up and a cursor type above 0, so type 0 disables all
		/// four. The sticks choice and repeat speed need controllers enabled, and sensitivity also
		/// needs sticks enabled.
		/// </summary>
		private void UpdateButtons()
		{
			if (_controllers == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			Controllers.Settings controllersSettings = _controllers.GetSettingsCopy();

			_mainWinCursorSizeChoice.Enable(_controllers.AreCursorsSetup() && controllersSettings.CursorType > 0);
			_mainWinCursorAlphaHScrollbar.Enable(_controllers.AreCursorsSetup() && controllersSettings.CursorType > 0);
			_mainWinCursorShowChoice.Enable(_controllers.AreCursorsSetup() && controllersSettings.CursorType > 0);
			_mainWinCursorDirChoice.Enable(_controllers.AreCursorsSetup() && controllersSettings.CursorType > 0);

			_mainWinSticksEnabledChoice.Enable(controllersSettings.ControllersEnabled);
			_mainWinStickSensitivityHScrollbar.Enable(controllersSettings.ControllersEnabled && controllersSettings.SticksEnabled);
			_mainWinRepeatSpeedHScrollbar.Enable(controllersSettings.ControllersEnabled);
		}

		/// <summary>
		/// Does nothing unless a watch deadline is set. While it runs, each tick checks whether
		/// ControllersEnabled has become false. If so, the watch ends, the choice shows No and the
		/// dependent widgets are disabled. Otherwise the watch is cleared once the deadline passes.
		/// For example, enabling at t=0 sets the deadline to t=2s, and a switch-off seen at t=1s
		/// triggers the popup.
		/// </summary>
		public override void TickCB()
		{
			if (_checkGamePadEnabledEndTime != null)
			{
				if (_controllers == null)
				{
					Log.ErrorNotSetup();
					_checkGamePadEnabledEndTime = null;
					return;
				}

				if (!_controllers.GetSettingsCopy().ControllersEnabled)
				{
					_checkGamePadEnabledEndTime = null;
					_mainWinUseControllersChoice.ChoiceSetSel(0, 0);
					UpdateButtons();

					// Shows the popup only when the window is on and no other popup is open, so
					// popups never stack.
					if (_mwin.IsOn() && !_mwin.PopupIsOn())
					{
						_mwin.PopupErrorMessage("Controller Problem", "Sorry, your controller cannot be used by the game." + "\n\n" + "[Reason: The thumbsticks are not centered]");
					}
				}
				else if (DateTime.Now > _checkGamePadEnabledEndTime)
				{
					_checkGamePadEnabledEndTime = null;
				}
			}
		}

		public override void RenderCB(RenderStage renderStage)
		{
		}

		/// <summary>
		/// Returns true for every widget this screen handles and false otherwise. The window's hide
		/// button is treated as Done.
		/// </summary>
		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			if (b == _mainWinUseControllersChoice)
			{
				UseControllersCB();
				return true;
			}
			else if (b == _mainWinSticksEnabledChoice)
			{
				SticksEnabledCB();
				return true;
			}
			else if (b == _mainWinStickSensitivityHScrollbar)
			{
				StickSensitivityCB();
				return true;
			}
			else if (b == _mainWinRepeatSpeedHScrollbar)
			{
				RepeatSpeedCB();
				return true;
			}
			else if (b == _mainWinCursorTypeList)
			{
				CursorTypeCB();
				return true;
			}
			else if (b == _mainWinCursorSizeChoice)
			{
				CursorSizeCB();
				return true;
			}
			else if (b == _mainWinCursorAlphaHScrollbar)
			{
				CursorAlphaCB();
				return true;
			}
			else if (b == _mainWinCursorDirChoice)
			{
				CursorDirCB();
				return true;
			}
			else if (b == _mainWinCursorShowChoice)
			{
				CursorShowTypeCB();
				return true;
			}
			else if (_mainWinWindow != null && _mainWinWindow.IsButtonHideButton(b))
			{
				DoneCB();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Saves the new on/off value. Turning controllers on starts the two-second watch; turning
		/// them off cancels any watch, so TickCB does not report a switch-off the user made
		/// themselves.
		/// </summary>
		private void UseControllersCB()
		{
			if (_controllers == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			Controllers.Settings controllersSettings = _controllers.GetSettingsCopy();
			controllersSettings.ControllersEnabled = _mainWinUseControllersChoice.ChoiceGetSelBool();
			_controllers.SetSettings(controllersSettings);

			if (controllersSettings.ControllersEnabled)
			{
				_checkGamePadEnabledEndTime = DateTime.Now.AddSeconds(2);
			}
			else
			{
				_checkGamePadEnabledEndTime = null;
			}

			UpdateButtons();
		}

		private void SticksEnabledCB()
		{
			if (_controllers == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			// Each handler re-reads the settings before changing its one field, so other fields
			// keep their last saved values when written back.
			Controllers.Settings controllersSettings = _controllers.GetSettingsCopy();
			controllersSettings.SticksEnabled = _mainWinSticksEnabledChoice.ChoiceGetSelBool();
			_controllers.SetSettings(controllersSettings);
			UpdateButtons();
		}

		private void StickSensitivityCB()
		{
			if (_controllers == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			Controllers.Settings controllersSettings = _controllers.GetSettingsCopy();
			controllersSettings.StickSensitivity = _mainWinStickSensitivityHScrollbar.GetPosFloat();
			_controllers.SetSettings(controllersSettings);
			// The label is refreshed from the stored value so it matches what was saved.
			_mainWinStickSensitivityHScrollbar.SetText(controllersSettings.StickSensitivity.ToString("N2"));
		}

		private void RepeatSpeedCB()
		{
			if (_controllers == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			Controllers.Settings controllersSettings = _controllers.GetSettingsCopy();
			controllersSettings.ButtonRepeatSpeed = _mainWinRepeatSpeedHScrollbar.GetPosFloat();
			_controllers.SetSettings(controllersSettings);
			_mainWinRepeatSpeedHScrollbar.SetText(controllersSettings.ButtonRepeatSpeed.ToString("N2"));
		}

		private void CursorTypeCB()
		{
			if (_controllers == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			// The list position is cast to sbyte and used as the cursor type. Position 0 therefore
			// sets type 0, which UpdateButtons treats as disabling the cursor options.
			_controllers.SetCursorType((sbyte)_mainWinCursorTypeList.ListGetPos());
			UpdateButtons();
		}

		private void CursorSizeCB()
		{
			if (_controllers == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			_controllers.SetCursorSize(_mainWinCursorSizeChoice.ChoiceGetSelSByte());
			UpdateButtons();
		}

		private void CursorAlphaCB()
		{
			if (_controllers == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			_controllers.SetCursorAlpha(_mainWinCursorAlphaHScrollbar.GetPosFloat());
			UpdateButtons();
		}

		private void CursorDirCB()
		{
			if (_controllers == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			_controllers.SetCursorDir(_mainWinCursorDirChoice.ChoiceGetSelSByte());
			UpdateButtons();
		}

		private void CursorShowTypeCB()
		{
			if (_controllers == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			_controllers.SetCursorShowType(_mainWinCursorShowChoice.ChoiceGetSelSByte());
			UpdateButtons();
		}

		/// <summary>
		/// Never blocks leaving the screen, including from a back-button press.
		/// </summary>
		public void OptionsMenuClosingCB(bool fromBackButtonPress, out bool canLeaveScreenFromBackButtonPress)
		{
			canLeaveScreenFromBackButtonPress = true;
		}

		/// <summary>
		/// A done delegate that returns true handles navigation itself; when it is null or returns
		/// false, this screen goes back on its own.
		/// </summary>
		public void DoneCB()
		{
			if (_optionsDoneCB == null || !_optionsDoneCB())
			{
				_mwin.GoBackToPreviousScreen();
			}
		}

		private Controllers _controllers;
		private OptionsCC.OptionsScreenDoneDelegate _optionsDoneCB;
		/// <summary>
		/// Deadline of the post-enable watch; null means no watch is running.
		/// </summary>
		private DateTime? _checkGamePadEnabledEndTime;
	}
}

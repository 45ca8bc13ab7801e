/*
 * Lets the player adjust the current camera setting with four scrollbars (X position, Y position,
 * zoom and angle) and draws a live game preview behind them. StartingCB finds the window and calls
 * SetupButtons. SetupButtons fetches the Cameras object through a callback, resizes the preview
 * panel and loads the scrollbars from the current setting. ButtonsCallback writes each scrollbar
 * change back into that setting and calls UpdateCamera, which clamps the setting and notifies the
 * owner. RenderCB draws the preview only in the main menu.
 */
using System;

using Engine;
using Engine.GUI;

namespace BrasaRix.Modules.GUI
{
	public class CamerasAltCC : CamerasAltCollectionController  // control collection
	{
		private CamerasCC.GetCamerasDelegate _getCamerasCB;
		private CamerasCC.UpdateCameraDelegate _updateCameraCB;
		private ModulesScreens.RenderGameDelegate _renderGameCB;

		private OptionsCC.IsInMainMenuDelegate _isInMainMenuCB;
		private OptionsCC.OptionsScreenDoneDelegate _optionsDoneCB;

		private Cameras _cameras;
		/// <summary>
		/// Upper end of the zoom scrollbar, recomputed in UpdateScrollbars. ButtonsCallback needs
		/// the same value to turn a scrollbar position back into a length.
		/// </summary>
		private float _maxLength;

		public CamerasAltCC(MWin mwin, Engine.GUI.Screens screens,
			CamerasCC.GetCamerasDelegate getCamerasCB, CamerasCC.UpdateCameraDelegate updateCamerasCB,
			ModulesScreens.RenderGameDelegate renderGameCB,
			OptionsCC.IsInMainMenuDelegate isInMainMenuCB, OptionsCC.OptionsScreenDoneDelegate optionsDoneCB) : base(mwin, screens)
		{
			_getCamerasCB = getCamerasCB;
			_updateCameraCB = updateCamerasCB;

			_renderGameCB = renderGameCB;

			_isInMainMenuCB = isInMainMenuCB;
			_optionsDoneCB = optionsDoneCB;
		}

		public override void StartingCB(Object extraData)
		{
			// The X-position scrollbar is used only to find the window that owns these controls.
			_mainWinWindow = _mainWinXPosHScrollbar.GetWindow();

			SetupButtons();
		}

		private bool GetCameras()
		{
			// Cleared first so that a failed lookup leaves _cameras null. ButtonsCallback then
			// ignores all input.
			_cameras = null;

			if (_getCamerasCB == null)
			{
				Engine.Log.ErrorNotSetup();
				return false;
			}

			_cameras = _getCamerasCB();
			if (_cameras == null)
			{
				Engine.Log.Error("No cameras.");
				return false;
			}

			return true;
		}

		public void SetupButtons()
		{
			if (!GetCameras())
			{
				return;
			}

			// Render BkGround
			if (_mainWinRenderBgText != null)
			{
				if (_mainWinRenderBgText.IsShown())
				{
					// Keeps the panel centred horizontally while matching the window's aspect
					// ratio. With XCenter 300 and an adjusted width of 200, X becomes 200.
					Dimension origArea = _mainWinRenderBgText.GetOrigAreaCopy();
					Size size = _program.AdjustSizeToKeepSameRatioAsWindow(origArea.W, origArea.H, null, null, true);
					origArea.X = origArea.XCenter - size.W / 2;
					origArea.W = size.W;
					origArea.H = size.H;
					_mainWinRenderBgText.SetOrigArea(in origArea);
				}
			}

			Cameras.CameraSetting cs = _cameras.GetCurrentCameraSettings();
			// Rebuilds the stored setting from the live LookFrom/LookAt vectors so the scrollbars
			// show the current view.
			cs.UpdateFromLookFromAndLookAtVectors(_cameras.LookFrom, _cameras.LookAt);

			// Aspect and FOV cannot be edited on this screen, so their controls and default
			// buttons are hidden.
			_mainWinAspectHScrollbar?.Hide();
			_mainWinFovHScrollbar?.Hide();

			_mainWinAspectDefaultButton?.Hide();
			_mainWinFovDefaultButton?.Hide();

			UpdateScrollbars(cs);

			// Render BgText
			if (_isInMainMenuCB == null || !_isInMainMenuCB())
			{
				// Outside the main menu, or with no menu callback, the preview panel takes the
				// background text's area and is hidden, so RenderCB returns early.
				Dimension origArea = _mainWinBgText.GetOrigAreaCopy();
				_mainWinRenderBgText.SetOrigArea(in origArea);
				_mainWinRenderBgText.Hide();
			}
		}

		public void UpdateScrollbars(Cameras.CameraSetting cs)
		{
			_mainWinXPosHScrollbar.SetValues(-100, 100, 1, 0.1f);
			_mainWinXPosHScrollbar.SetPos(cs.From.X);

			_mainWinYPosHScrollbar.SetValues(-100, 100, 1, 0.1f);
			_mainWinYPosHScrollbar.SetPos(cs.From.Y);

			// Asks the callback for Cameras again. With no callback the zoom range ends at 1000.
			float? maxLength = _getCamerasCB?.Invoke().CalcMaxLength();
			_maxLength = maxLength ?? 1000;

			_mainWinZoomHScrollbar.SetValues(_MinLength, _maxLength, 0, 0);
			// The zoom scrollbar is inverted, so the right end means the shortest length. With
			// _MinLength 20, _maxLength 1000 and length 100, the position is 920; ButtonsCallback
			// maps 920 back to 1000 - 920 + 20 = 100.
			_mainWinZoomHScrollbar.SetPos(_maxLength - cs.GetLength() + _MinLength);

			_mainWinAngleHScrollbar.SetValues(0, 89, 0, 0);
			// The angle is stored in radians and shown in degrees from 0 to 89.
			_mainWinAngleHScrollbar.SetPos(cs.GetAngle() * 180 / MathF.PI);
		}

		// button handler
		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			// Returns false (unhandled) until SetupButtons has found the cameras.
			if (_cameras == null)
			{
				return false;
			}

			if (b == _mainWinXPosHScrollbar)
			{
				_cameras.GetCurrentCameraSettings().From.X = _mainWinXPosHScrollbar.GetPosFloat();

				UpdateCamera();
			}
			else if (b == _mainWinYPosHScrollbar)
			{
				_cameras.GetCurrentCameraSettings().From.Y = _mainWinYPosHScrollbar.GetPosFloat();

				UpdateCamera();
			}
			else if (b == _mainWinZoomHScrollbar)
			{
				// Inverse of the zoom mapping in UpdateScrollbars.
				_cameras.GetCurrentCameraSettings().SetLength(_maxLength - _mainWinZoomHScrollbar.GetPosFloat() + _MinLength);

				UpdateCamera();
			}
			else if (b == _mainWinAngleHScrollbar)
			{
				// Converts the scrollbar's degrees back to radians.
				_cameras.GetCurrentCameraSettings().SetAngle(_mainWinAngleHScrollbar.GetPosFloat() * MathF.PI / 180.0f);

				UpdateCamera();
			}
			else if (b == _mainWinCenterXPosButton)
			{
				_cameras.GetCurrentCameraSettings().From.X = 0;
				_mainWinXPosHScrollbar?.SetPos(0, true);
			}
			else if (b == _mainWinCenterYPosButton)
			{
				_cameras.GetCurrentCameraSettings().From.Y = 0;
				_mainWinYPosHScrollbar?.SetPos(0, true);
			}
			else if (b == _mainWinControlsButton)
			{
				_mwin.PopupMessage("Controls During Play",
					"Drag Left Mouse Button: Pan" +
					"\nDrag Right Mouse Button: Zoom & Angle" +
					"\nMouse Wheel: Zoom");
			}
			else if (b != null && b.GetWindow() != null && b.GetWindow().IsButtonHideButton(b))
			{
				// Leaves the screen unless the options-done callback exists and returns true.
				if (_optionsDoneCB == null || !_optionsDoneCB())
				{
					_mwin.GoBackToPreviousScreen();
				}
			}
			else
			{
				// False tells the caller this control was not handled here.
				return false;
			}

			return true;
		}

		/// <summary>
		/// Lower end of the zoom range and the offset in the inverted mapping.
		/// </summary>
		const float _MinLength = 20.0f;

		private void UpdateCamera()
		{
			// Keeps Distance strictly positive, at least 0.00001.
			if (_cameras.GetCurrentCameraSettings().Distance < 0.00001f)
			{
				_cameras.GetCurrentCameraSettings().Distance = 0.00001f;
			}

			// Every change made on this screen resets Side and From.Z to zero before the owner is
			// notified.
			_cameras.GetCurrentCameraSettings().Side = 0;
			_cameras.GetCurrentCameraSettings().From.Z = 0;

			_updateCameraCB?.Invoke();
		}

		// tick
		public override void TickCB()
		{
		}

		// render
		public override void RenderCB(RenderStage renderStage)
		{
			// Drawing only at PostMWin puts the preview on top of the window background.
			if (renderStage != RenderStage.PostMWin)
			{
				return;
			}

			// render bg (render after Mwin renders bg)
			if (_mainWinRenderBgText == null || _mainWinRenderBgText.IsHidden())
			{
				return;
			}

			if (_isInMainMenuCB != null && !_isInMainMenuCB())
			{
				return;
			}

			// Local copy of the delegate so the null check and the call use the same value.
			ModulesScreens.RenderGameDelegate rCB = _renderGameCB;
			if (rCB == null)
			{
				return;
			}

			Dimension renderBgTextRealArea = _mainWinRenderBgText.GetActualAreaCopy();
			// Shrinks the panel's on-screen area by a 10-unit inner margin before passing it to
			// the game renderer.
			Dimension renderBgTextCenteredRealArea = renderBgTextRealArea.AddInnerMargin(10.0f);
			rCB(in renderBgTextCenteredRealArea, true);
		}

		public void OptionsMenuClosingCB(bool fromBackButtonPress, out bool canLeaveScreenFromBackButtonPress)
		{
			// Always lets the menu close.
			canLeaveScreenFromBackButtonPress = true;
		}

		public void OutputCameraSetting()
		{
			if (_cameras == null)
			{
				return;
			}

			// Logs the first 12 entries of Options.Cams, each formatted as a block of C#
			// assignment statements with five decimals (one for FOV).
			for (int num = 0; num < 12; ++num)
			{
				Cameras.CameraSetting cs;

				Cameras.CameraOptions co = _cameras.Options;
				{
					cs = co.Cams[num];

					Log.DebugShort("\tif (num < 0 || num == " + num + ")");
					Log.DebugShort("\t{");

					Log.DebugShort("\t\tcs = co.Cams[" + num + "];");

					Log.DebugShort("\t\tcs.From = new Vector3(" + cs.From.X.ToString("F5") + "f, " + cs.From.Y.ToString("F5") + "f, " + cs.From.Z.ToString("F5") + "f);");
					Log.DebugShort("\t\tcs.Side = " + cs.Side.ToString("F5") + "f; cs.Distance = " + cs.Distance.ToString("F5") + "f; cs.Height = " + cs.Height.ToString("F5") + "f;");
					Log.DebugShort("\t\tcs.FOV = " + cs.FOV.ToString("F1") + "f; cs.Aspect = " + cs.Aspect.ToString("F5") + "f;");

					Log.DebugShort("\t}");
				}
			}
		}
	}
}

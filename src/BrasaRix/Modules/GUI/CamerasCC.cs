/*
 * Full camera editor: choose one of 10 presets, then edit the preset's From X/Y/Z, Side, Distance,
 * Height, FOV and Aspect with scrollbars. UpdateScrollbars gives each scrollbar an update callback
 * that writes straight into the current CameraSetting. ButtonsCallback then only has to tell the
 * owner through the update callback, apart from the default, reset and centre buttons.
 * SetupButtons runs again after a preset change or reset so the callbacks point at the new
 * setting. When WantXButtons(true) is set before SetupButtons, a tighter layout that also shows
 * Side is used. Number keys pick presets on non-mobile platforms, and RenderCB draws a game
 * preview in the main menu.
 */
using System;

using Engine;
using Engine.GUI;

namespace BrasaRix.Modules.GUI
{
	public class CamerasCC : CamerasCollectionController  // control collection
	{
		public delegate Cameras GetCamerasDelegate();
		public delegate void UpdateCameraDelegate();

		private GetCamerasDelegate _getCamerasCB;
		private UpdateCameraDelegate _updateCameraCB;
		private ModulesScreens.RenderGameDelegate _renderGameCB;

		private OptionsCC.IsInMainMenuDelegate _isInMainMenuCB;
		private OptionsCC.OptionsScreenDoneDelegate _optionsDoneCB;

		private Cameras _cameras;

		/// <summary>
		/// Off by default. SetupButtons and UpdateScrollbars read it, so a change takes effect on
		/// the next SetupButtons call.
		/// </summary>
		private bool _wantXButtons;

		/// <summary>
		/// Original areas, recorded in StartingCB before SetupButtons moves the controls. The width
		/// of _centerFromXArea is reused for every right-hand button in the tight layout.
		/// </summary>
		private Dimension _fromXArea;
		private Dimension _centerFromXArea;

		public CamerasCC(MWin mwin, Engine.GUI.Screens screens,
			GetCamerasDelegate getCamerasCB, UpdateCameraDelegate updateCamerasCB,
			ModulesScreens.RenderGameDelegate renderGameCB,
			OptionsCC.IsInMainMenuDelegate isInMainMenuCB, OptionsCC.OptionsScreenDoneDelegate optionsDoneCB) : base(mwin, screens)
		{
			_getCamerasCB = getCamerasCB;
			_updateCameraCB = updateCamerasCB;

			_renderGameCB = renderGameCB;

			_isInMainMenuCB = isInMainMenuCB;
			_optionsDoneCB = optionsDoneCB;

			_wantXButtons = false;
		}

		public void WantXButtons(bool wantXButtons)
		{
			_wantXButtons = wantXButtons;
		}

		public override void StartingCB(Object extraData)
		{
			_fromXArea = _mainWinFromXHScrollbar.GetOrigAreaCopy();
			_centerFromXArea = _mainWinCenterFromXButton.GetOrigAreaCopy();

			_mainWinWindow = _mainWinFromXHScrollbar.GetWindow();

			SetupButtons();
		}

		private bool GetCameras()
		{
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

			Cameras.CameraSetting cs = _cameras.GetCurrentCameraSettings();
			if (cs == null)
			{
				return;
			}

			// Ten entries, labelled by CamerasControlListFiller.
			_mainWinCurrentChoice.ChoiceSetStringsCallback(10, CamerasControlListFiller);
			_mainWinCurrentChoice.ChoiceSetSel(_cameras.Options.Current, 0);

			// Stacks the controls in rows below the preset choice: three From rows, a gap,
			// Distance/Height/Side, another gap, then FOV and Aspect.
			if (_wantXButtons && _mainWinSideHScrollbar != null)
			{
				_mainWinSideHScrollbar.Show();
				_mainWinCenterSideButton.Show();

				// h is the row height, margin the space between rows, gap the extra space between
				// groups. innerAdjustMargin shrinks each side button by 1 at top and bottom.
				float h = 22;
				float margin = 3;
				float gap = 9;

				float y;
				float innerAdjustMargin = 1;

				Dimension area;
				Dimension origOtherButtonArea = _mainWinFromYHScrollbar.GetOrigAreaCopy();
				// Side buttons sit 5 units to the right of the From Y scrollbar.
				float x2 = origOtherButtonArea.X + origOtherButtonArea.W + 5;  // center button

				Dimension fromPrevArea = _mainWinCurrentChoice.GetOrigAreaCopy();
				// Example with the choice at Y 40 and H 30: From X goes at 80, From Y at 105, From
				// Z at 130, Distance at 164, Height at 189, Side at 214, FOV at 248 and Aspect at
				// 273.
				y = fromPrevArea.Y + fromPrevArea.H + 10;

				area = _mainWinFromXHScrollbar.GetOrigAreaCopy();
				area.Y = y;
				area.H = h;
				_mainWinFromXHScrollbar.SetOrigArea(area);

				area.X = x2;
				area.W = _centerFromXArea.W;
				// The button is inset to y + 1 with height 20 when h is 22.
				area.Y = y + innerAdjustMargin;
				area.H = h - innerAdjustMargin - innerAdjustMargin;
				_mainWinCenterFromXButton.SetOrigArea(area);

				y += h + margin;

				area = _mainWinFromYHScrollbar.GetOrigAreaCopy();
				area.Y = y;
				area.H = h;
				_mainWinFromYHScrollbar.SetOrigArea(area);

				y += h + margin;

				area = _mainWinFromZHScrollbar.GetOrigAreaCopy();
				area.Y = y;
				area.H = h;
				_mainWinFromZHScrollbar.SetOrigArea(area);

				y += h + margin;

				y += gap;

				area = _mainWinDistanceHScrollbar.GetOrigAreaCopy();
				area.Y = y;
				area.H = h;
				_mainWinDistanceHScrollbar.SetOrigArea(area);

				y += h + margin;

				area = _mainWinHeightHScrollbar.GetOrigAreaCopy();
				area.Y = y;
				area.H = h;
				_mainWinHeightHScrollbar.SetOrigArea(area);

				y += h + margin;

				area = _mainWinSideHScrollbar.GetOrigAreaCopy();
				area.Y = y;
				area.H = h;
				// Side, FOV and Aspect take the From Y scrollbar's horizontal position and width.
				area.X = origOtherButtonArea.X;
				area.W = origOtherButtonArea.W;
				_mainWinSideHScrollbar.SetOrigArea(area);

				area.X = x2;
				area.W = _centerFromXArea.W;
				area.Y = y + innerAdjustMargin;
				area.H = h - innerAdjustMargin - innerAdjustMargin;
				_mainWinCenterSideButton.SetOrigArea(area);

				y += h + margin;

				y += gap;

				area = _mainWinFovHScrollbar.GetOrigAreaCopy();
				area.Y = y;
				area.H = h;
				area.X = origOtherButtonArea.X;
				area.W = origOtherButtonArea.W;
				_mainWinFovHScrollbar.SetOrigArea(area);

				area.X = x2;
				area.W = _centerFromXArea.W;
				area.Y = y + innerAdjustMargin;
				area.H = h - innerAdjustMargin - innerAdjustMargin;
				_mainWinFovDefaultButton.SetOrigArea(area);

				y += h + margin;

				area = _mainWinAspectHScrollbar.GetOrigAreaCopy();
				area.Y = y;
				area.H = h;
				area.X = origOtherButtonArea.X;
				area.W = origOtherButtonArea.W;
				_mainWinAspectHScrollbar.SetOrigArea(area);

				area.X = x2;
				area.W = _centerFromXArea.W;
				area.Y = y + innerAdjustMargin;
				area.H = h - innerAdjustMargin - innerAdjustMargin;
				_mainWinAspectDefaultButton.SetOrigArea(area);
			}
			else
			{
				if (_mainWinSideHScrollbar != null)
				{
					_mainWinSideHScrollbar.Hide();
				}

				if (_mainWinCenterSideButton != null)
				{
					_mainWinCenterSideButton.Hide();
				}
			}

			// The FOV and Aspect default buttons are hidden in both layouts.
			if (_mainWinAspectDefaultButton != null)
			{
				_mainWinAspectDefaultButton.Hide();
			}
			if (_mainWinFovDefaultButton != null)
			{
				_mainWinFovDefaultButton.Hide();
			}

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
			_mainWinFromXHScrollbar.SetValues(-100, 100, 1, 0.1f);
			// Each closure captures cs, so moving the scrollbar edits that CameraSetting object
			// directly. After a preset change SetupButtons rebinds the callbacks to the new
			// setting.
			_mainWinFromXHScrollbar.SetPosAndUpdateCallback(cs.From.X, delegate (HorzScrollbar x)
			{
				cs.From.X = x.GetPosFloat();
			});

			_mainWinFromYHScrollbar.SetValues(-20, 70, 1, 0.1f);
			_mainWinFromYHScrollbar.SetPosAndUpdateCallback(cs.From.Y, delegate (HorzScrollbar x)
			{
				cs.From.Y = x.GetPosFloat();
			});

			_mainWinFromZHScrollbar.SetValues(-100, 200, 1, 0.1f);
			_mainWinFromZHScrollbar.SetPosAndUpdateCallback(cs.From.Z, delegate (HorzScrollbar x)
			{
				cs.From.Z = x.GetPosFloat();
			});

			// Side is bound only in the layout that shows it.
			if (_wantXButtons && _mainWinFromXHScrollbar != null && _mainWinSideHScrollbar != null)
			{
				_mainWinSideHScrollbar.SetValues(-100, 100, 10, 0.1f);
				_mainWinSideHScrollbar.SetPosAndUpdateCallback(cs.Side, delegate (HorzScrollbar x)
				{
					cs.Side = x.GetPosFloat();
				});
			}

			// The lower bound 0.0001 keeps Distance above zero.
			_mainWinDistanceHScrollbar.SetValues(0.0001f, 100, 1, 0.1f);
			_mainWinDistanceHScrollbar.SetPosAndUpdateCallback(cs.Distance, delegate (HorzScrollbar x)
			{
				cs.Distance = x.GetPosFloat();
			});

			_mainWinHeightHScrollbar.SetValues(10, 300, 1, 0.1f);
			_mainWinHeightHScrollbar.SetPosAndUpdateCallback(cs.Height, delegate (HorzScrollbar x)
			{
				cs.Height = x.GetPosFloat();
			});

			_mainWinFovHScrollbar.SetValues(30, 120, 1, 0.1f);
			_mainWinFovHScrollbar.SetPosAndUpdateCallback(cs.FOV, delegate (HorzScrollbar x)
			{
				cs.FOV = x.GetPosFloat();
			});

			// Aspect ranges from about 1/3 to 3 with a 0.1 step.
			_mainWinAspectHScrollbar.SetValues(0.3333f, 3, 0.1f, 0.01f);
			_mainWinAspectHScrollbar.SetPosAndUpdateCallback(cs.Aspect, delegate (HorzScrollbar x)
			{
				cs.Aspect = x.GetPosFloat();
			});
		}

		public void UpdateViewport()
		{
		}

		// button handler
		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			if (b == _mainWinCurrentChoice)
			{
				// SetupButtons must run after Current changes so the scrollbars show and edit the
				// new preset.
				_cameras.Options.Current = (short)_mainWinCurrentChoice.ChoiceGetSel();

				SetupButtons();

				_updateCameraCB?.Invoke();
			}
			else if (b == _mainWinFromYHScrollbar)
			{
				// The scrollbar's own callback has already stored the value, so only the owner
				// needs to be told.
				_updateCameraCB?.Invoke();
			}
			else if (b == _mainWinFromZHScrollbar)
			{
				_updateCameraCB?.Invoke();
			}
			else if (b == _mainWinDistanceHScrollbar)
			{
				_updateCameraCB?.Invoke();
			}
			else if (b == _mainWinHeightHScrollbar)
			{
				_updateCameraCB?.Invoke();
			}
			else if (b == _mainWinFovHScrollbar)
			{
				_updateCameraCB?.Invoke();
			}
			else if (b == _mainWinFovDefaultButton)
			{
				// Resets FOV to 45 and moves the scrollbar to match before notifying.
				_cameras.GetCurrentCameraSettings().FOV = 45;
				_mainWinFovHScrollbar.SetPos(_cameras.GetCurrentCameraSettings().FOV, true);

				_updateCameraCB?.Invoke();
			}
			else if (b == _mainWinAspectHScrollbar)
			{
				_updateCameraCB?.Invoke();
			}
			else if (b == _mainWinAspectDefaultButton)
			{
				// Resets Aspect to 1.4 and moves the scrollbar to match before notifying.
				_cameras.GetCurrentCameraSettings().Aspect = 1.4f;
				_mainWinAspectHScrollbar.SetPos(_cameras.GetCurrentCameraSettings().Aspect, true);

				_updateCameraCB?.Invoke();
			}
			else if (b == _mainWinRestoreButton)
			{
				// Restores the current preset's defaults, then rebuilds the controls so they show
				// the restored values.
				Cameras.SetDefaultOptions(_cameras.Options, _cameras.Options.Current);

				_updateCameraCB?.Invoke();
				SetupButtons();
			}
			else if (b == _mainWinFromXHScrollbar)
			{
				_updateCameraCB?.Invoke();
			}
			else if (b == _mainWinSideHScrollbar)
			{
				_updateCameraCB?.Invoke();
			}
			else if (b == _mainWinCenterFromXButton)
			{
				_cameras.GetCurrentCameraSettings().From.X = 0;
				if (_mainWinFromXHScrollbar != null)
				{
					_mainWinFromXHScrollbar.SetPos(0, true);
				}
			}
			else if (b == _mainWinCenterSideButton)
			{
				_cameras.GetCurrentCameraSettings().Side = 0;
				if (_mainWinSideHScrollbar != null)
				{
					_mainWinSideHScrollbar.SetPos(0, true);
				}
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

		// tick
		public override void TickCB()
		{
			// Number-key preset shortcuts are skipped on mobile.
			if (Engine.Platform.IsMobile())
			{
				return;
			}

			// Keys are checked in order, so when several are pressed the last match wins. D1 picks
			// preset 0 and D0 picks preset 9.
			int sel = -1;
			if (_program.IsKeyPressed(Key.D1))
			{
				sel = 0;
			}
			if (_program.IsKeyPressed(Key.D2))
			{
				sel = 1;
			}
			if (_program.IsKeyPressed(Key.D3))
			{
				sel = 2;
			}
			if (_program.IsKeyPressed(Key.D4))
			{
				sel = 3;
			}
			if (_program.IsKeyPressed(Key.D5))
			{
				sel = 4;
			}
			if (_program.IsKeyPressed(Key.D6))
			{
				sel = 5;
			}
			if (_program.IsKeyPressed(Key.D7))
			{
				sel = 6;
			}
			if (_program.IsKeyPressed(Key.D8))
			{
				sel = 7;
			}
			if (_program.IsKeyPressed(Key.D9))
			{
				sel = 8;
			}
			if (_program.IsKeyPressed(Key.D0))
			{
				sel = 9;
			}

			if (sel >= 0 && _mainWinCurrentChoice != null)
			{
				_mainWinCurrentChoice.ChoiceSetSel(sel, 1);
			}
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

		private String CamerasControlListFiller(int num, Button buttonp = null)
		{
			// Indices outside 0..9 show "-"; the others show one-based labels, so 0 becomes "1".
			if (num < 0 || num >= 10)
			{
				return "-";
			}

			return (num + 1).ToString();
		}

		public void CamerasOutput()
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

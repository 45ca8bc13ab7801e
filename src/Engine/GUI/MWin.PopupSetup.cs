/*
 * Builds modal popup windows for MWin. Setter methods store settings in fields, and each
 * PopupMessage or PopupErrorMessage call runs PopupCreateCollection, PopupSetupDefaultButtons and
 * PopupCompleteSetup in that order. PopupCreateCollection records which collections and windows
 * were active, deactivates them and adds a dedicated collection. PopupSetupDefaultButtons measures
 * title and message with a throwaway window in that collection, sizes the box and places up to
 * four buttons, and PopupCompleteSetup stores the callback, suppresses mouse-over activation and
 * the menu, and marks the popup on. Size arrays use index 0 for portrait and 1 for landscape, and
 * one-shot settings such as box size, colour type, Ok/Cancel/No texts and text scale multiplier
 * are cleared once a popup is built.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Xna.Framework;

namespace Engine.GUI {
	public partial class MWin {
		#region Settings -----------------------------------------

		// Values to use in popups
		// For desktop min box is the min width of the box(es) in popups
		public void PopupSetupButtonSizesDesktop(
			float minBoxW,                                                           // Set to -2 to reset to default.
			float maxBoxW,                                                           // Set to 0 to keep the current value. Set to -2 to reset to default.
			float buttonW,                                                           // Set to 0 to keep the current value. Set to -2 to reset to default.
			float buttonH                                                            // Height of the buttons
		) {
			// Button widths follow the same sentinel rules and go through the desktop helper,
			// which fills both layout entries.
			PopupSetupButtonWidthsDesktop(buttonW);

			// Desktop writes the same values into both entries, portrait (0) and landscape (1).
			// For each parameter a positive value is stored, -2 restores the desktop default, and
			// 0 or any other negative value leaves the current entry as it is.
			for (int i = 0; i < 2; i++) {
				if (minBoxW > 0) {
					_popupMinBoxWs[i] = minBoxW;
				}

				if (maxBoxW > 0) {
					_popupMaxBoxWs[i] = maxBoxW;
				}

				if (buttonH > 0) {
					_popupButtonHs[i] = buttonH;
				}

				if (minBoxW == -2) {
					_popupMinBoxWs[i] = _popupDefaultMinBoxWD;
				}
				if (maxBoxW == -2) {
					_popupMaxBoxWs[i] = _popupDefaultMaxBoxWD;
				}
				if (buttonH == -2) {
					_popupButtonHs[i] = _popupDefaultButtonHD;
				}
			}
		}

		public void PopupSetupButtonWidths(
				float desktopW,                                            // Set to 0 to keep the current value. Set to -2 to reset to default.
				float mobilePortraitW,                                     // Set to 0 to keep the current value. Set to -2 to reset to default.
				float mobileLandscapeW                                     // Set to 0 to keep the current value. Set to -2 to reset to default.
		) {
			// Only the widths for the running platform are applied and the other arguments are
			// ignored, so on desktop the two mobile widths have no effect.
			if (Platform.IsDesktop()) {
				PopupSetupButtonWidthsDesktop(desktopW);
			} else {
				PopupSetupButtonWidthsMobile(mobilePortraitW, mobileLandscapeW);
			}
		}

		private void PopupSetupButtonWidthsMobile(
				float buttonWP,                                            // Set to 0 to keep the current value. Set to -2 to reset to default.
				float buttonWL                                             // Set to 0 to keep the current value. Set to -2 to reset to default.
		) {
			// Index 0 is the portrait width and index 1 the landscape width, matching the
			// screenLayoutIndex chosen in PopupSetupDefaultButtons; -2 restores each orientation's
			// own mobile default.
			if (buttonWP > 0f) {
				_popupButtonWs[0] = buttonWP;
			}

			if (buttonWL > 0f) {
				_popupButtonWs[1] = buttonWL;
			}


			if (buttonWP == -2) {
				_popupButtonWs[0] = _popupDefaultButtonWsMobile[0];
			}
			if (buttonWL == -2) {
				_popupButtonWs[1] = _popupDefaultButtonWsMobile[1];
			}
		}

		private void PopupSetupButtonWidthsDesktop(
				float buttonW                                              // Set to 0 to keep the current value. Set to -2 to reset to default.
		) {
			// The one width goes into both entries, but with -2 each entry gets its own default
			// from _popupDefaultButtonWsDesktop.
			for (int i = 0; i < 2; i++) {
				if (buttonW > 0f) {
					_popupButtonWs[i] = buttonW;
				}

				if (buttonW == -2) {
					_popupButtonWs[i] = _popupDefaultButtonWsDesktop[i];
				}
			}
		}

		public void PopupMakeButtonsWide() {
			if (Platform.IsDesktop()) {
				// Wide means 1.5 times the desktop portrait default, written to both entries, so a
				// default of 120 gives 180; mobile scales each orientation from its own default.
				PopupSetupButtonWidthsDesktop(_popupDefaultButtonWsDesktop[0] * 3f / 2f);
			} else {                                                           // Mobile
				PopupSetupButtonWidthsMobile(_popupDefaultButtonWsMobile[0] * 3f / 2f, _popupDefaultButtonWsMobile[1] * 3f / 2f);
			}
		}

		public void PopupMakeButtonsExtraWide() {
			if (Platform.IsDesktop()) {
				// Extra wide doubles the defaults in the same way, so a default of 120 becomes
				// 240.
				PopupSetupButtonWidthsDesktop(_popupDefaultButtonWsDesktop[0] * 2f);
			} else {                                                           // Mobile
				PopupSetupButtonWidthsMobile(_popupDefaultButtonWsMobile[0] * 2f, _popupDefaultButtonWsMobile[1] * 2f);
			}
		}

		public void PopupRestoreButtonWidths() {
			// Resets both entries straight to the current platform's defaults, with no sentinel
			// handling.
			for (int i = 0; i < 2; i++) {
				if (Platform.IsDesktop()) {
					_popupButtonWs[i] = _popupDefaultButtonWsDesktop[i];
				} else {                                                       // Mobile
					_popupButtonWs[i] = _popupDefaultButtonWsMobile[i];
				}
			}
		}

		/// Set to zero to ignore.
		public void PopupSetSizeOfBoxForNextPopup(
			float boxWidth,
			float boxHeight
		) {
			// Both values are one-shot. PopupSetupDefaultButtons uses a positive X to cap the
			// maximum box width and to replace the width, and a positive Y to replace the height,
			// then sets both back to zero.
			_popupBoxSize.X = boxWidth;
			_popupBoxSize.Y = boxHeight;
		}

		/// <summary>Sets popup text to to blue for the next popup.</summary>
		public void PopupSetGoodColoursForNextPopup() {
			// 1 picks Constants.GoodColour and -1 picks Constants.BadColour.
			// PopupSetupDefaultButtons applies it to the title, or to the message when there is no
			// title, then resets it to 0.
			_popupTextColourType = 1;
		}

		/// <summary>Sets popup text to to red for the next popup.</summary>
		public void PopupSetErrorColoursForNextPopup() {
			_popupTextColourType = -1;
		}

		public void PopupSetupTexturesAndFonts(
			string winBackTexbutId,                                   // Set to TexbutNoneId to keep the current value
			string titleTexbutId,                                     // Set to TexbutNoneId to keep the current value
			string titleFontId,                                       // Set to FontDefaultId to use the default font.
			string buttonsTexbutId,                                   // Set to TexbutNoneId to keep the current value
			string buttonsFontId                                      // Set to FontDefaultId to use the default font.
		) {
			// Forwards to a longer overload, passing null for the remaining five arguments; that
			// overload does the actual assignment.
			PopupSetupTexturesAndFonts(winBackTexbutId, titleTexbutId, titleFontId, buttonsTexbutId, buttonsFontId, null, null, null, null, null);
		}

		/// <param name="fontId">Set to FontDefaultId to use the default font.</param>
		public void PopupSetupTexturesAndFonts(
			string winBackTexbutId,                                   // Set to TexbutNoneId to keep the current value
			string texbutId,                                          // Set to TexbutNoneId to keep the current value
			string fontId                                             // Set to FontDefaultId to use the default font.
		) {
			// Title and buttons share the same texbut id and the same font id.
			PopupSetupTexturesAndFonts(winBackTexbutId, texbutId, fontId, texbutId, fontId);
		}

		public void PopupChangeButtonTextsForNextPopup(
			string okStr,
			string cancelStr = null
		) {
			// The overrides are read when the buttons are built and then cleared, and a null or
			// empty string keeps the built-in or localized label. This overload leaves the No and
			// Extra texts unchanged.
			_popupOkStr = okStr;
			_popupCancelStr = cancelStr;
		}

		public void PopupChangeButtonTextsForNextPopup(
			string yesStr,
			string noStr,
			string cancelStr
		) {
			// The first string labels the Ok button, which also carries the Yes role, so yes and
			// ok share one field.
			_popupOkStr = yesStr;
			_popupNoStr = noStr;
			_popupCancelStr = cancelStr;
		}

		public void PopupChangeButtonTextsForNextPopup(
			string yesStr,
			string noStr,
			string cancelStr,
			string extraStr
		) {
			_popupOkStr = yesStr;
			_popupNoStr = noStr;
			_popupCancelStr = cancelStr;
			_popupExtraStr = extraStr;
		}

		public void PopupSetTextScaleMultiplierForNextPopup(float? textScaleMultiplier) {
			// Null resets the multiplier to 1. The value multiplies the title, message and button
			// text scales and goes back to 1 after the next popup is built.
			if (textScaleMultiplier.HasValue) {
				_popupTextScaleMultiplier = textScaleMultiplier.Value;
			} else {
				_popupTextScaleMultiplier = 1f;
			}
		}

		/// Sets a flag to let the next call to PopupCollection not turn on the dark screen function.
		public void PopupDontLetNextPopupDarkenScreen() {
			// PopupCreateCollection reads and clears this flag, so it covers one popup only.
			_popupDontDarkenScreen = true;
		}

		#endregion
		// ----------------------------------------------------------

		/// Turns off all other collections and turns on "MWIN_POPUP" with a darkened screen.
		private bool PopupCreateCollection() {
			// MWin must be on, and only one popup can be open at a time.
			if (!IsOn()) {
				Log.Error("MWin is not on");
				return false;
			}
			if (PopupIsOn()) {
				Log.Error("Popup already on");
				return false;
			}


			if (!Log.CheckOk(_desktop != null, "No desktop")) {
				return false;                                                  // Should never happen
			}
			// Each collection's active state, and that of its windows in its current layout, is
			// stored in _tempData as 1 or 0 before deactivation, so every object keeps a record of
			// its prior state while the popup is up.
			foreach (var coll in _desktop._collections) {
				coll._tempData = 0;
				if (coll.IsActive()) {
					coll._tempData = 1;
				}
				foreach (Window win in coll._windows[(int)coll.GetScreenLayout()]) {
					win._tempData = 0;
					if (win.IsActive()) {
						win._tempData = 1;
					}
				}
				coll.Deactivate();
			}
			// The screen is darkened at 0.5 by default. The one-shot skip flag is consumed here,
			// so the next popup darkens again.
			if (!_popupDontDarkenScreen) {
				_desktop.TurnOnDarkenScreenBeforeRenderingActiveCollection(0.5f);
			} else {
				_desktop.TurnOffDarkenScreenBeforeRenderingActiveCollection();
				_popupDontDarkenScreen = false;
			}

			// The collection must exist before PopupSetupDefaultButtons runs, because both the
			// measuring window and the real popup window are created in it.
			_popupColl = _desktop.AddCollection("MWIN_POPUP");
			if (!Log.CheckOk(_popupColl != null, "Could not create new collection")) {
				return false;                                                  // Should never happen
			}
			// Taking the current layout keeps the popup in step with the layout index used for
			// sizing, and activating it makes it the only active collection.
			_popupColl.SetScreenLayoutToCurrentLayout();

			_popupColl.Activate();

			return true;
		}

		private bool PopupSetupDefaultButtons(
				string title,                                              // Set to null if the window should not have a title
				string message,                                            // Set to null if the window should not have a message
				sbyte hasOkButton,                                         // Set to the value 0 for no button, 1 for an Ok button and 2 for a Yes local name in the window.
				sbyte hasCancelButton,                                     // Set to the value 0 for no button, 1 for a Cancel button and 2 for a No local name in the window.
				bool hasNoButton,                                          // Set to true to add a No button
				bool hasExtraButton,                                       // Set to true to add an Extra button
				float extraW,                                              // Set to 0 for no special effect. Adds to the width of the box.
				float extraH,                                              // Set to 0 for no special effect. Adds to the heigjt of the box.
				out float buttonYPos,                                      // The vertical position for the occupied buttons
				int? minBoxW = null
		) {
			// buttonYPos is assigned first because an out parameter must be set on every return,
			// including the early false returns.
			buttonYPos = 0;

			// This needs PopupCreateCollection to have succeeded first.
			if (_popupColl == null) {
				return false;
			}

			int screenLayoutIndex;
			// Portrait and upside-down portrait use entry 0, and every other orientation uses
			// entry 1.
			if (_program.IsOrientationPortraitOrPortraitUpsideDown()) {
				screenLayoutIndex = 0;
			} else {
				screenLayoutIndex = 1;
			}

			float buttonW = _popupButtonWs[screenLayoutIndex];
			// The stored height is scaled by MWP_BUTTON_HEIGHT_MULT and by the main auto-resize Y
			// scale.
			float buttonH = _popupButtonHs[screenLayoutIndex] * MWP_BUTTON_HEIGHT_MULT * GetMainAutoResizeTextScaleY();

			// The starting width is the layout minimum plus extraW, clamped to the virtual screen
			// width and then raised to the optional minBoxW. For example, a minimum of 300, extraW
			// 0 and a screen of 1024 give 300.
			float boxW = _popupMinBoxWs[screenLayoutIndex] + extraW;
			if (boxW > _program._window.VirtualSize.W) {
				boxW = _program._window.VirtualSize.W;
			}
			if (minBoxW.HasValue && boxW < minBoxW.Value) {
				boxW = minBoxW.Value;
			}
			// The maximum never drops below the starting width, but a one-shot box width lowers
			// it, so a maximum of 500 with box X 350 gives 350.
			float maxBoxW = _popupMaxBoxWs[screenLayoutIndex];
			if (maxBoxW < boxW) {
				maxBoxW = boxW;
			}
			if (_popupBoxSize.X > 0 && maxBoxW > _popupBoxSize.X) {
				maxBoxW = _popupBoxSize.X;
			}

			bool hasTitleBar = title.HasContent();
			Window.CreateInfo createInfo = GetPopupWindowInfo(title);
			float titleW = 0f;
			if (hasTitleBar) {
				// The title is measured at title scale within maxBoxW - 60, padded by 40 plus
				// extraW and clamped to maxBoxW. For example, a measured 180 under a 500 maximum
				// gives 220, which leaves a 300 box unchanged. A zero width counts as failure and
				// tears the popup down.
				titleW = CalcButtonTextWidth(title, title, _popupTitleTextScale * _popupTextScaleMultiplier, maxBoxW - 60);
				if (titleW == 0) {
					Log.Error("No title width.");
					PopupTurnOff();
					return false;                                                // Should never happen
				}
				titleW += 40 + extraW;
				if (titleW > maxBoxW) {
					titleW = maxBoxW;
				}
				if (titleW > boxW) {
					boxW = titleW;
				}
			}

			// The measuring window uses the default title font, while the real popup uses the
			// configured one.
			createInfo.TitleFontId = _popupTitleFontId;
			if (minBoxW.HasValue && boxW < minBoxW.Value) {
				boxW = minBoxW.Value;
			}

			float textButtonH = 0f, textW = 0f;
			if (message.HasContent()) {
				// The message is measured as multiline text wrapped to maxBoxW - 60 - extraW, at
				// the normal popup scale because no explicit scale is passed. CalcButtonTextSize
				// already adds 3 to the height, and the next step adds 3 more.
				if (!CalcButtonTextSize(title, message, true, null, maxBoxW - 60 - extraW, out textW, out textButtonH)) {
					Log.Error("No message width.");
					PopupTurnOff();
					return false;                                                // Should never happen
				}
				textButtonH += 3;

				if (textW > maxBoxW) {
					Log.Error("msgW > maxBoxW: " + textW + ", " + maxBoxW);
					textW = maxBoxW;
				}

				if (textW > boxW) {
					boxW = textW;
				}
			}


			// minBoxW is applied again after each step that can widen the box, so it acts as a
			// floor at every stage.
			if (minBoxW.HasValue && boxW < minBoxW.Value) {
				boxW = minBoxW.Value;
			}

			// Horizontal padding is 40, or 5 when there is neither title nor message, so a 300 box
			// becomes 340.
			float xOffset = 40;
			if (title.IsEmpty() && message.IsEmpty()) {
				xOffset = 5;
			}
			boxW += xOffset;

			// If the padding pushes the box past the maximum, the excess is also taken off the
			// message width, so text and box shrink together.
			if (boxW > maxBoxW) {
				Log.Note(Log.NoteType.Bad, "boxW > maxBoxW : " + boxW + ", " + maxBoxW);
				textW -= boxW - maxBoxW;
				boxW = maxBoxW;
			}

			float buttonDist = 6;
			float textY = 10;

			// Both 1 and 2 count for Ok and Cancel, since only zero means the button is absent.
			int aButtons = 0;
			if (hasOkButton != 0) {
				aButtons++;
			}

			if (hasCancelButton != 0) {
				aButtons++;
			}

			if (hasNoButton) {
				aButtons++;
			}

			if (hasExtraButton) {
				aButtons++;
			}

			// allButtonsW is the total of the gaps: one at each edge and one between neighbours.
			// For example, two buttons 100 wide with a gap of 6 give 18 of gaps and a need of 218,
			// below a 340 box, so the box stays.
			float need = 0;
			float allButtonsW = buttonDist + buttonDist;
			if (aButtons > 0) {
				allButtonsW += (aButtons - 1) * buttonDist;

				need = aButtons * buttonW + allButtonsW;
				if (need > boxW) {
					boxW = need;
				}
			}

			// extraH becomes the content height: the caller's extra height, plus the message
			// height, plus the 10 top margin.
			if (textButtonH != 0) {
				extraH += textButtonH + textY;
			}

			createInfo.X = -9999;
			createInfo.Y = -9999;
			createInfo.W = boxW;
			createInfo.H = extraH;
			float bottomIndentation = 0;

			// Room for the button row, with a margin above and below, is added only when Ok,
			// Cancel or No is present; the Extra flag is not part of this condition.
			if ((hasOkButton != 0 || hasCancelButton != 0) || hasNoButton) {
				createInfo.H += textY + buttonH + textY;
			} else {
				bottomIndentation = -4;                                        // Hack Hack Hack. Unknown why this works.
			}

			// A one-shot size overrides the computed width and height. With a fixed height, the
			// message area is clipped to fit below the top margin.
			if (_popupBoxSize.X > 0) {
				boxW = _popupBoxSize.X;
				createInfo.W = _popupBoxSize.X;
			}
			if (_popupBoxSize.Y > 0) {
				createInfo.H = _popupBoxSize.Y;
				if (textButtonH > _popupBoxSize.Y - textY) {
					textButtonH = _popupBoxSize.Y - textY;
				}
			}

			float extraWidthPercent = 1f;
			float extraHeightPercent = 1f;
			// With main auto-resize on, widths are divided by the widescreen ratio and heights by
			// the narrow-screen ratio; a ratio of 0 or less keeps the factor at 1.
			if (IsMainAutoResizeOn()) {
				if (_window._xWidescreenRatio > 0) {
					extraWidthPercent = 1f / _window._xWidescreenRatio;
				}
				if (_window._yNarrowscreenRatio > 0) {
					extraHeightPercent = 1f / _window._yNarrowscreenRatio;
				}
			}

			createInfo.W *= extraWidthPercent;
			boxW *= extraWidthPercent;
			buttonDist *= extraWidthPercent;
			// Only half of the height is scaled, so a height of 200 with factor 1.2 gives 100 +
			// 120 = 220.
			createInfo.H = createInfo.H * 0.5f + createInfo.H * 0.5f * extraHeightPercent;

			// The message button is 20 wider than the measured text, in scaled units.
			float textW2 = (textW + 20f) * extraWidthPercent;

			// The box size is consumed here, so it applies to this popup only.
			_popupBoxSize.X = 0;
			_popupBoxSize.Y = 0;

			// largestW undoes the width scaling of boxW, then takes the widest of the message, the
			// title and the button need. The final window width is that plus 20, replacing the
			// scaled createInfo.W.
			float largestW = boxW / extraWidthPercent;
			if (message.HasContent() && textW2 > largestW) {
				largestW = textW2;
			}
			if (titleW > 0 && titleW > largestW) {
				largestW = titleW;
			}
			if (need > largestW) {
				largestW = need;
			}

			createInfo.W = largestW + 20;
			// The real popup goes into the same collection as the measuring window, which
			// CalcButtonTextSize has already removed.
			_popupWin = _popupColl.AddWindow("MWinPopupWindow", createInfo);
			if (!Log.CheckOk(_popupWin != null, "Could not create popup window")) {
				PopupTurnOff();
				return false;                                                  // Should never happen
			}

			if (title.HasContent()) {
				_popupWin.SetTitleTextColour(_popupTitleTextCol);
				_popupWin.SetTitleTextScale(_popupTitleTextScale * _popupTextScaleMultiplier);
				_popupWin.SetTitleTextAlign(_popupTitleTextAlign);
			}

			_popupMessageButton = null;
			if (message.HasContent()) {
				// The message sits at the top margin shifted by bottomIndentation, with the
				// widened text width and scaled height. It is styled like the other popup buttons
				// before being made multiline.
				_popupMessageButton = _popupWin.GetFirstGroup().AddButton("MSG", Button.ButtonType.PushButton, TexbutNoneId, message, -1, (textY + bottomIndentation) * extraHeightPercent, textW2, textButtonH * extraHeightPercent);
				if (!PopupSetupButton(_popupMessageButton)) {
					PopupTurnOff();
					return false;                                                // Should never happen
				}
				_popupMessageButton.SetTextToMultiline(true);
			}

			// The colour chosen by the colour setters goes to the title when there is one,
			// otherwise to the message. It is then reset so later popups use normal colours.
			if (_popupTextColourType != 0) {
				ColourRGBA textCol;
				if (_popupTextColourType > 0) {
					textCol = Constants.GoodColour;
				} else {
					textCol = Constants.BadColour;
				}
				if (title.HasContent()) {
					_popupWin.SetTitleTextColour(textCol);
				} else if (_popupMessageButton != null) {
					_popupMessageButton.SetTextColour(textCol);
				}
				_popupTextColourType = 0;
			}

			// Buttons sit one margin above the bottom edge of the final height.
			buttonYPos = createInfo.H - textY - buttonH;
			// Four buttons are packed around the centre line, left to right Ok, No, Cancel, Extra,
			// and focus starts on Cancel. These x positions are provisional, because the sizing
			// pass below places every button again.
			if (hasExtraButton && hasNoButton && hasCancelButton != 0 && hasOkButton != 0) {
				float button1X = boxW / 2f - buttonDist / 2f - buttonW;
				float button3X = boxW / 2f + buttonDist / 2f;

				float button1XEB = boxW / 2f - buttonDist / 2f - buttonW - buttonDist - buttonW;
				float button3XEB = boxW / 2f + buttonDist / 2f + buttonDist + buttonW;

				_popupOkButton = _popupWin.GetFirstGroup().AddButton("OK", Button.ButtonType.PushButton, _popupButtonsTexbutId, "Ok", button1XEB, buttonYPos, buttonW, buttonH);
				if (!PopupSetupButton(_popupOkButton)) {
					PopupTurnOff();
					return false;                                                // Should never happen
				}
				if (hasOkButton == 2) {
					_popupOkButton.SetText("Yes");
				}
				_popupOkButton.SetCallback(OkCallback, 0, 0, false);

				_popupNoButton = _popupWin.GetFirstGroup().AddButton("NO", Button.ButtonType.PushButton, _popupButtonsTexbutId, "No", button1X, buttonYPos, buttonW, buttonH);
				if (!PopupSetupButton(_popupNoButton)) {
					PopupTurnOff();
					return false;                                                // Should never happen
				}
				_popupNoButton.SetCallback(NoCallback, 0, 0, false);

				_popupCancelButton = _popupWin.GetFirstGroup().AddButton("CANCEL", Button.ButtonType.PushButton, _popupButtonsTexbutId, "Cancel", button3X, buttonYPos, buttonW, buttonH);
				if (!PopupSetupButton(_popupCancelButton)) {
					PopupTurnOff();
					return false;                                                // Should never happen
				}
				_popupCancelButton.SetCallback(CancelCallback, 0, 0, false);

				_popupExtraButton = _popupWin.GetFirstGroup().AddButton("EXTRA", Button.ButtonType.PushButton, _popupButtonsTexbutId, "Extra", button3XEB, buttonYPos, buttonW, buttonH);
				if (!PopupSetupButton(_popupExtraButton)) {
					PopupTurnOff();
					return false;                                                // Should never happen
				}
				_popupExtraButton.SetCallback(ExtraCallback, 0, 0, false);

				_popupCancelButton.SetFocusButtonForParentWindow();
			} else if (hasNoButton && hasCancelButton != 0 && hasOkButton != 0) {
				// Three buttons put No at the centre, Ok to the left and Cancel to the right. The
				// quarter positions are pushed out to at least one button width plus a gap from
				// the centre: with box 400, width 100 and gap 6, No is at 150, Ok at 44 and Cancel
				// at 256.
				float button1X = boxW / 2f - buttonW / 2f;
				float button2X = boxW * 2f / 4f - buttonW / 2f;
				if (button2X > button1X - buttonW - buttonDist) {
					button2X = button1X - buttonW - buttonDist;
				}
				float button3X = boxW / 2f - buttonW / 2f;
				float button4X = boxW * 3f / 4f - buttonW / 2f;
				if (button4X < button3X + buttonW + buttonDist) {
					button4X = button3X + buttonW + buttonDist;
				}

				_popupOkButton = _popupWin.GetFirstGroup().AddButton("OK", Button.ButtonType.PushButton, _popupButtonsTexbutId, "Ok", button2X, buttonYPos, buttonW, buttonH);
				if (!PopupSetupButton(_popupOkButton)) {
					PopupTurnOff();
					return false;                                                // Should never happen
				}
				if (hasOkButton == 2) {
					_popupOkButton.SetText("Yes");
				}
				_popupOkButton.SetCallback(OkCallback, 0, 0, false);

				_popupNoButton = _popupWin.GetFirstGroup().AddButton("NO", Button.ButtonType.PushButton, _popupButtonsTexbutId, "No", button1X, buttonYPos, buttonW, buttonH);
				if (!PopupSetupButton(_popupNoButton)) {
					PopupTurnOff();
					return false;                                                // Should never happen
				}
				_popupNoButton.SetCallback(NoCallback, 0, 0, false);

				_popupCancelButton = _popupWin.GetFirstGroup().AddButton("CANCEL", Button.ButtonType.PushButton, _popupButtonsTexbutId, "Cancel", button4X, buttonYPos, buttonW, buttonH);
				if (!PopupSetupButton(_popupCancelButton)) {
					PopupTurnOff();
					return false;                                                // Should never happen
				}
				_popupCancelButton.SetCallback(CancelCallback, 0, 0, false);
				// Escape is mapped to Cancel only when it is a plain Cancel (value 1), and focus
				// starts on Cancel.
				if (hasCancelButton == 1) {
					_popupCancelButton.SetEscapeButtonForParentWindow();
				}

				_popupCancelButton.SetFocusButtonForParentWindow();
			} else if (hasCancelButton != 0 && hasOkButton != 0) {
				// Two buttons sit either side of the centre, half a gap apart. A plain Ok becomes
				// the default button and a plain Cancel the escape button, with focus on Cancel.
				float button1X = boxW / 2f - buttonDist / 2f - buttonW;
				float button2X = boxW / 2f + buttonDist / 2f;

				_popupOkButton = _popupWin.GetFirstGroup().AddButton("OK", Button.ButtonType.PushButton, _popupButtonsTexbutId, "Ok", button1X, buttonYPos, buttonW, buttonH);
				if (!PopupSetupButton(_popupOkButton)) {
					PopupTurnOff();
					return false;                                                // Should never happen
				}
				if (hasOkButton == 2) {
					_popupOkButton.SetText("Yes");
				}
				_popupOkButton.SetCallback(OkCallback, 0, 0, false);
				if (hasOkButton == 1) {
					_popupOkButton.SetDefaultButtonForParentWindow();
				}

				_popupCancelButton = _popupWin.GetFirstGroup().AddButton("CANCEL", Button.ButtonType.PushButton, _popupButtonsTexbutId, "Cancel", button2X, buttonYPos, buttonW, buttonH);
				if (!PopupSetupButton(_popupCancelButton)) {
					PopupTurnOff();
					return false;                                                // Should never happen
				}
				if (hasCancelButton == 2) {
					_popupCancelButton.SetText("No");
				}
				_popupCancelButton.SetCallback(CancelCallback, 0, 0, false);
				if (hasCancelButton == 1) {
					_popupCancelButton.SetEscapeButtonForParentWindow();
				}

				_popupCancelButton.SetFocusButtonForParentWindow();
			} else if (hasOkButton != 0) {
				_popupOkButton = _popupWin.GetFirstGroup().AddButton("OK", Button.ButtonType.PushButton, _popupButtonsTexbutId, "Ok", -1, buttonYPos, buttonW, buttonH);
				if (!PopupSetupButton(_popupOkButton)) {
					PopupTurnOff();
					return false;                                                // Should never happen
				}
				if (hasOkButton == 2) {
					_popupOkButton.SetText("Yes");
				}
				_popupOkButton.SetCallback(OkCallback, 0, 0, false);
				if (hasOkButton == 1) {
					_popupOkButton.SetDefaultButtonForParentWindow();
					_popupOkButton.SetEscapeButtonForParentWindow();
				}

				_popupOkButton.SetFocusButtonForParentWindow();
			} else if (hasCancelButton != 0) {
				_popupCancelButton = _popupWin.GetFirstGroup().AddButton("CANCEL", Button.ButtonType.PushButton, _popupButtonsTexbutId, "Cancel", -1, buttonYPos, buttonW, buttonH);
				if (!PopupSetupButton(_popupCancelButton)) {
					PopupTurnOff();
					return false;                                                // Should never happen
				}
				if (hasCancelButton == 2) {
					_popupCancelButton.SetText("No");
				}
				_popupCancelButton.SetCallback(CancelCallback, 0, 0, false);
				if (hasCancelButton == 1) {
					_popupCancelButton.SetEscapeButtonForParentWindow();
					_popupCancelButton.SetDefaultButtonForParentWindow();
				}

				_popupCancelButton.SetFocusButtonForParentWindow();
			}

			// If a special string was given then set it
			if (_popupOkButton != null && _popupOkStr.HasContent()) {
				_popupOkButton.SetText(_popupOkStr);
			}
			if (_popupCancelButton != null && _popupCancelStr.HasContent()) {
				_popupCancelButton.SetText(_popupCancelStr);
			}
			if (_popupNoButton != null && _popupNoStr.HasContent()) {
				_popupNoButton.SetText(_popupNoStr);
			}
			if (_popupExtraButton != null && _popupExtraStr.HasContent()) {
				_popupExtraButton.SetText(_popupExtraStr);
			}

			// If languages are used
			if (Languages.GetNumberOfLanguages() >= 1) {
				if (hasOkButton == 1 && _popupOkButton != null && _popupOkStr.IsEmpty() && Languages.TokenExists("Popup_OK")) {
					_popupOkButton.SetTextLanguageToken("Popup_OK");
				}
				if (hasOkButton == 2 && _popupOkButton != null && _popupOkStr.IsEmpty() && Languages.TokenExists("Popup_Yes")) {
					_popupOkButton.SetTextLanguageToken("Popup_Yes");
				}
				if (hasCancelButton == 1 && _popupCancelButton != null && _popupCancelStr.IsEmpty() && Languages.TokenExists("Popup_Cancel")) {
					_popupCancelButton.SetTextLanguageToken("Popup_Cancel");
				}
				if (hasCancelButton == 2 && _popupCancelButton != null && _popupCancelStr.IsEmpty() && Languages.TokenExists("Popup_No")) {
					_popupCancelButton.SetTextLanguageToken("Popup_No");
				}
				if (_popupNoButton != null && _popupNoStr.IsEmpty() && Languages.TokenExists("Popup_No")) {
					_popupNoButton.SetTextLanguageToken("Popup_No");
				}
			}
			// If Languages are not used
			else {
				// Without languages, plain English labels are set; a plain Ok button's "Ok"
				// becomes "OK".
				if (hasOkButton == 1 && _popupOkButton != null && _popupOkStr.IsEmpty()) {
					_popupOkButton.SetText("OK");
				}
				if (hasOkButton == 2 && _popupOkButton != null && _popupOkStr.IsEmpty()) {
					_popupOkButton.SetText("Yes");
				}
				if (hasCancelButton == 1 && _popupCancelButton != null && _popupCancelStr.IsEmpty()) {
					_popupCancelButton.SetText("Cancel");
				}
				if (hasCancelButton == 2 && _popupCancelButton != null && _popupCancelStr.IsEmpty()) {
					_popupCancelButton.SetText("No");
				}
				if (_popupNoButton != null && _popupNoStr.IsEmpty()) {
					_popupNoButton.SetText("No");
				}
			}


			// Calculate the longest button we have and align all buttons to that size. Since we want them to be the same
			// position and size respectively.

			if (_popupOkButton != null || _popupCancelButton != null || _popupNoButton != null || _popupExtraButton != null) {
				// The slots are Ok, Cancel, No and Extra, with null for absent buttons.
				var buttons = new List<Button> {
					_popupOkButton,
					_popupCancelButton,
					_popupNoButton,
					_popupExtraButton
				};

				// When Ok, No and Cancel all exist, the list is reordered to Ok, No, Cancel, Extra
				// to match their left-to-right placement.
				if (_popupOkButton != null && _popupNoButton != null && _popupCancelButton != null) {
					buttons[1] = _popupNoButton;
					buttons[2] = _popupCancelButton;
				}
				float stdButtonXSpace = 15;
				Vector2 buttonTextScale = new Vector2(_popupTextScale.X * _popupTextScaleMultiplier * MWP_BUTTON_SIZES_MULT, _popupTextScale.Y * _popupTextScaleMultiplier * MWP_BUTTON_SIZES_MULT);
				float stdMinButtonW2 = buttonW * MWP_BUTTON_HEIGHT_MULT;

				float[] buttonXSpace = new float[4];
				// Each button's width is its text width divided by the widescreen ratio plus 15 of
				// padding, but never below buttonW times MWP_BUTTON_HEIGHT_MULT.
				for (int i = 0; i < 4; i++) {
					if (buttons[i] != null) {
						buttons[i].SetTextScale(buttonTextScale);
						buttonXSpace[i] = buttons[i].GetTextWidth() / _window._xWidescreenRatio + stdButtonXSpace;
						if (buttonXSpace[i] < stdMinButtonW2) {
							buttonXSpace[i] = stdMinButtonW2;
						}
					}
				}

				float buttonsW = buttonXSpace[0] + buttonXSpace[1] + buttonXSpace[2] + buttonXSpace[3] + allButtonsW;
				// If the row is wider than the box, widths are scaled by the share of the box left
				// after the gaps. For example, box 340, gaps 18 and two buttons of 200 give a
				// factor of 322/400 = 0.805, so 161 each. The minimum is applied again afterwards
				// and wins over the fit.
				if (buttonsW > boxW) {
					float extra = (boxW - allButtonsW) / (buttonsW - allButtonsW);
					for (int i = 0; i < 4; i++) {
						buttonXSpace[i] *= extra;
						if (buttonXSpace[i] < stdMinButtonW2) {
							buttonXSpace[i] = stdMinButtonW2;
						}
					}
				}

				// Buttons are laid out left to right starting one gap in, keeping their original Y
				// and height, and the window then centres the group.
				float buttonX = buttonDist;
				for (int i = 0; i < 4; i++) {
					if (buttons[i] != null) {
						buttons[i].SetOrigPos(buttonX, buttons[i].GetOrigAreaCopy().Y, buttonXSpace[i], buttons[i].GetOrigAreaCopy().H);
						buttonX = buttonX + buttonXSpace[i] + buttonDist;
					}
				}

				// Centring goes through whichever of Ok or Cancel has a window.
				if (_popupOkButton != null && _popupOkButton.GetWindow() != null) {
					_popupOkButton.GetWindow().CenterGroupOfButtons(buttons, true, false);
				} else if (_popupCancelButton != null && _popupCancelButton.GetWindow() != null) {
					_popupCancelButton.GetWindow().CenterGroupOfButtons(buttons, true, false);
				}
			}

			// The one-shot Ok, Cancel and No texts and the text scale multiplier are cleared for
			// the next popup.
			_popupOkStr = null;
			_popupCancelStr = null;
			_popupNoStr = null;

			_popupTextScaleMultiplier = 1f;

			return true;
		}

		private Window.CreateInfo GetPopupWindowInfo(
				[CanBeNull] string title                                           // Set to null if the window should not have a title.
		) {
			// These are the base settings for both the measuring window and the real popup. The
			// full virtual screen size is only a starting size, which callers replace.
			Window.CreateInfo createInfo = new Window.CreateInfo();
			createInfo.Type = Window.WindowType.Popup;
			createInfo.X = -9999;
			createInfo.Y = -9999;
			createInfo.W = _program._window.VirtualSize.W;
			createInfo.H = _program._window.VirtualSize.H;
			createInfo.Moveable = Window.MoveableType.MoveableFromTitleBar;
			createInfo.HasTitleBar = title.HasContent();
			createInfo.TitleStr = title;
			createInfo.HasHideButton = false;                                  // Must be false because of close callback
			createInfo.HasExtraButton = false;                                 // Must be false because of close callback.
			createInfo.TitleTexbutId = _popupTitleTexbutId;
			createInfo.BackTexbutId = _popupWinBackTexbutId;
			createInfo.TitleFontId = FontDefaultId;
			createInfo.TitleTextAlign = Font.TextAlign.Center;

			createInfo.TitleTextColour = new ColourRGBA(Colour.Black);
			createInfo.HideButtonStr = null;
			createInfo.HideTexbutId = TexbutNoneId;
			createInfo.ExtraButtonStr = null;
			createInfo.ExtraTexbutId = TexbutNoneId;

			createInfo.TitleLangToken = null;
			createInfo.HideButtonLangToken = null;
			createInfo.ExtraButtonLangToken = null;

			return createInfo;
		}

		private bool CalcButtonTextSize(
				string titleText,
				string buttonText,
				bool useMultiLine,
				Vector2? textScale,
				float maxButtonW,
				out float textW,
				out float textH
		) {
			// Text is measured with a throwaway window in the popup collection. Its button is
			// maxButtonW wide and screen-high and styled like a popup button; the text size is
			// read and the window removed, so _popupColl must already exist.
			textW = 0f;
			textH = 0f;

			Window win;
			Group g;
			Button b;

			Window.CreateInfo createInfo = GetPopupWindowInfo(titleText);
			win = _popupColl.AddWindow("PopupWinTemp", createInfo);
			if (!Log.CheckOk(win != null, "Could not create temp popup window")) {
				return false;                                                  // Should never happen
			}

			g = win.GetFirstGroup();
			if (g == null) {
				return false;                                                  // Should never happen
			}
			b = g.AddButton("Temp", Button.ButtonType.PushButton, _popupButtonsTexbutId, "Temp", 0, 0, maxButtonW, _program._window.VirtualSize.H);
			if (!Log.CheckOk(b != null, "Could not create temp button")) {
				return false;                                                  // Should never happen
			}
			PopupSetupButton(b);
			if (textScale != null) {
				b.SetTextScale(textScale.Value);
			}
			b.SetText(buttonText);
			// Multiline mode measures the wrapped box and pads its height by 3. Single-line mode
			// returns only the width and leaves the height at 0.
			if (useMultiLine) {
				b.SetTextToMultiline(true);
				b.CalcMultilineTextBoxSize(out textW, out textH);
				textH += 3;
			} else {
				textW = b.GetTextWidth();
			}
			_popupColl.RemoveWindow(win);

			return true;
		}

		private float CalcButtonTextWidth(
				string titleText,
				string buttonText,
				Vector2? textScale,
				float maxButtonW
		) {
			// A failed measurement returns 0, which PopupSetupDefaultButtons treats as an error.
			if (!CalcButtonTextSize(titleText, buttonText, false, textScale, maxButtonW, out float textW, out _)) {
				return 0;
			}
			return textW;
		}

		private bool PopupSetupButton(Button b) {
			if (b == null) {
				return false;                                                  // Should never happen
			}
			// Every popup button, including the measuring button, gets the popup font, the colour,
			// and the scale times the multiplier, so measured and displayed text match.
			b.SetFont(_popupButtonsFontId);
			b.SetTextColour(_popupTextCol);
			b.SetTextScale(_popupTextScale * _popupTextScaleMultiplier);
			return true;
		}

		private bool PopupCompleteSetup(
				PopupCallback cb
		) {
			// -1 means no mouse-over setting is saved. Any other value is logged as an internal
			// error and then overwritten.
			if (_popupSaveMouseOverCollections != -1) {
				Log.Error("Internal Error (_popupSaveMouseOverCollections)");
			}
			// Mouse-over activation is saved and turned off so hovering cannot activate other
			// collections while the popup is up, and the cursor position is saved alongside it.
			_popupSaveMouseOverCollections = _settings.ActivateCollectionsOnMouseOver;
			_settings.ActivateCollectionsOnMouseOver = 0;

			_popupSaveCursorPos = _program._window.GetCursorPosRatioed();

			_popupCallback = cb;
			_popupOn = true;

			// The menu is disabled only if it was enabled, and _popupDisabledComMenu records that
			// it was.
			if (_window._menu != null && _window._menu.IsEnabled()) {
				_window._menu.Disable();
				_popupDisabledComMenu = 1;
			}

			// These run after _popupOn is set, so button and focus updates see the popup as on.
			ButtonsChanged();
			MoveFocusIfNeeded();

			return true;
		}


		public bool PopupMessage(
			string title,
			string message,                                                        // Set to ZeroString for no message
			PopupCallback cb
		) {
			// The order is fixed: collection, then window and buttons, then completion, because
			// each step depends on state set by the one before.
			if (!PopupCreateCollection()) {
				return false;                                                  // Should never happen
			}
			// A message popup has one plain Ok button, no extra width or height, and no minimum
			// box width.
			if (!PopupSetupDefaultButtons(title, message, 1, 0, false, false, 0, 0, out _, null)) {
				return false;  // Should never happen
			}
			if (!PopupCompleteSetup(cb)) {
				return false;  // Should never happen
			}
			return true;
		}

		public bool PopupMessage(
				string title,
				string message
		) {
			return PopupMessage(title, message, null);
		}

		public bool PopupMessage(
				TextContainer title,
				TextContainer message
		) {
			// A null container passes a null string, which gives no title or no message.
			return PopupMessage(title?.Text, message?.Text, null);
		}

		public bool PopupMessage(
				string message                                          // Set to ZeroString for no message
		) {
			return PopupMessage(null, message, null);
		}

		public bool PopupMessage(
				TextContainer message                                          // Set to ZeroString for no message
		) {
			return PopupMessage(null, message?.Text, null);
		}

		public bool PopupErrorMessage(
				string title,
				string message,                                                        // Set to ZeroString for no message
				PopupCallback cb
		) {
			// An empty title falls back to the localized Common_Error text when languages are
			// loaded and the token exists, otherwise to the plain string.
			string titleUsed = title;
			const string standardTitle = "Error";
			if (title.IsEmpty()) {
				if (Languages.GetNumberOfLanguages() >= 1 && Languages.TokenExists("Common_Error")) {
					titleUsed = Languages.LS("Common_Error").GetTextOrNull();
				} else {
					titleUsed = standardTitle;
				}
			}

			// Set before the popup is built, so the title, or the message when no title results,
			// is drawn in Constants.BadColour.
			PopupSetErrorColoursForNextPopup();
			if (!PopupCreateCollection()) {
				return false;                                                  // Should never happen
			}
			if (!PopupSetupDefaultButtons(titleUsed, message, 1, 0, false, false, 0, 0, out _, null)) {
				return false;  // Should never happen
			}
			if (!PopupCompleteSetup(cb)) {
				return false;  // Should never happen
			}
			return true;
		}

		public bool PopupErrorMessage(
				string title,
				string message
		) {
			return PopupErrorMessage(title, message, null);
		}

		public bool PopupErrorMessage(
				string message                                          // Set to ZeroString for no message
		) {
			return PopupErrorMessage(null, message, null);
		}

		public bool PopupErrorMessage(
				TextContainer message                                          // Set to ZeroString for no message
		) {
			return PopupErrorMessage(null, message?.Text, null);
		}
	}
}

/*
 * Shows a read-only list of key bindings in a three-column tab panel: action, a blank spacer, then
 * the key. The mappings come from an optional delegate, have key words swapped for localized text
 * in UpdateKeyMappings, and become rows only if both parts have content. Without a mouse-controls
 * delegate, the mouse button is hidden and the panel is stretched down to where the button ended.
 * Static helpers build common localized entries, and the hide button closes the screen through
 * DoneCB and the optional done delegate.
 */
using Engine;
using Engine.GUI;
using System;
using System.Collections.Generic;

namespace BrasaRix.Modules.GUI
{
	public class KeysCC : KeysCollectionController
	{
		/// <summary>
		/// One row of the bindings list. The constructors accept a TextContainer or a string for
		/// each part, and a null TextContainer leaves that part null.
		/// </summary>
		public class KeyMappingEntry
		{
			public string? Action;
			public string? KeyCommand;
			public KeyMappingEntry(TextContainer? action, TextContainer? keyCommand) { Action = action?.Text; KeyCommand = keyCommand?.Text; }
			public KeyMappingEntry(TextContainer? action, string? keyCommand) { Action = action?.Text; KeyCommand = keyCommand; }
			public KeyMappingEntry(string? action, TextContainer? keyCommand) { Action = action; KeyCommand = keyCommand?.Text; }
			public KeyMappingEntry(string? action, string? keyCommand) { Action = action; KeyCommand = keyCommand; }
		}

		/// <summary>
		/// Called at each start to supply the mappings; a null result is treated as an empty list.
		/// </summary>
		public delegate List<KeyMappingEntry> UpdateKeyMappingsDelegate();
		public delegate void MouseControlPressedDelegate();

		public KeysCC(Screens screens, Controllers? controllers, bool showControllerButtons, UpdateKeyMappingsDelegate? updateKeyMappingsCB, MouseControlPressedDelegate? mouseControlPressedCB, OptionsCC.OptionsScreenDoneDelegate? optionsDoneCB) : base(screens)
		{
			_controllers = controllers;
			_showControllerButtons = showControllerButtons;
			_updateKeyMappingsCB = updateKeyMappingsCB;
			_mouseControlPressedCB = mouseControlPressedCB;
			_optionsDoneCB = optionsDoneCB;
		}

		public override void RenderCB(RenderStage renderStage)
		{
		}

		private List<KeyMappingEntry> _keyMappings = new List<KeyMappingEntry>();

		public override void StartingCB(object extraData)
		{
			// Mappings must be ready before the row count below decides the panel's row setting.
			UpdateKeyMappings();

			Dimension r1, r2, r3;

			if (_mouseControlPressedCB == null && _mainWinMouseControlsButton != null)
			{
				// No mouse controls - Move key mapping panel to where the mouse controls button was

				r1 = _mainWinMouseControlsButton.GetOrigAreaCopy();

				_mainWinMouseControlsButton.Hide();

				r2 = _mainWinMappingsTabPanel!.GetOrigAreaCopy();

				// Keeps the panel's X, Y and width and extends its height to the button's bottom
				// edge; a panel starting at 100 with the button ending at 400 becomes 300 high.
				r3 = new Dimension(r2.X, r2.Y, r2.W, r1.Y2 - r2.Y1);
				_mainWinMappingsTabPanel.SetOrigArea(r3);
			}

			if (_mouseControlPressedCB == null)
			{
				_mainWinMouseControlsButton?.Hide();
			}

			_mainWinMappingsTabPanel!.SetNumberOfColumns(3);

			_mainWinMappingsTabPanel.SetPreferences(allowSelection: false, canSelectMultipleRows: 0);
			_mainWinMappingsTabPanel.SetRenderPreferences(false, null, null, null, false, null, null, false);
			// The widths add up to 100%. The 2% middle column stays blank, since each row passes
			// null for it.
			_mainWinMappingsTabPanel.SetColumnWidthsPercentages(new int[] { 65, 2, 33 });
			_mainWinMappingsTabPanel.SetColumnTextAlign(0, Font.TextAlign.Right);
			// Action labels are right-aligned against the key column and drawn at 70% opacity.
			_mainWinMappingsTabPanel.SetColumnTextStyle(0, null, new ColourRGBA(1.0f, 1.0f, 1.0f, 0.7f));

			// Counts every mapping, including those skipped later for empty parts, so 12 entries
			// choose More even if fewer rows appear.
			if (_keyMappings.Count >= 12)
			{
				_mainWinMappingsTabPanel.SetNumberOfRowsToShow(TabPanel.RowsShownType.More);
			}
			else
			{
				_mainWinMappingsTabPanel.SetNumberOfRowsToShow(TabPanel.RowsShownType.Normal);
			}

			_mainWinMappingsTabPanel.RemoveAllRows();

			foreach (var keyMapping in _keyMappings)
			{
				if (keyMapping.Action.HasContent() && keyMapping.KeyCommand.HasContent())
				{
					// Appends a colon to the action, so "Main Menu" becomes "Main Menu:".
					_mainWinMappingsTabPanel.AddRow(new string?[] { keyMapping.Action + ":", null, keyMapping.KeyCommand });
				}
			}

			if (_controllers != null && _showControllerButtons)
			{
				// Only changes in the active frame that move onto or off the mappings panel attach
				// or detach the controller icon.
				_mwin.SetActiveFrameChangedCB((activeFrameButton, previousActiveFrameButton, captureStateChangeOnly) =>
				{
					if (activeFrameButton == _mainWinMappingsTabPanel || previousActiveFrameButton == _mainWinMappingsTabPanel)
					{
						_controllers.AttachOrDetachButtonIconToOrFromActiveFrameButton(activeFrameButton, previousActiveFrameButton, ButtonIcons.Placement.OuterRight);
					}
				});
			}
		}

		private bool _showControllerButtons;

		/// <summary>
		/// Without a delegate, the list from the previous start is kept and processed again.
		/// </summary>
		private void UpdateKeyMappings()
		{
			if (_updateKeyMappingsCB != null)
			{
				_keyMappings = _updateKeyMappingsCB();
			}

			if (_keyMappings == null)
			{
				_keyMappings = new List<KeyMappingEntry>();
			}

			string cs = Languages.LS("Misc_ControlKey")!.Text;
			string ss = Languages.LS("Misc_ShiftKey")!.Text;
			string ts = Languages.LS("Misc_TabKey")!.Text;
			string es = Languages.LS("Misc_EscapeKey")!.Text;
			string ns = Languages.LS("Misc_NumberKeys")!.Text;

			// Each key word is handled once, in this order: control, shift, number keys, tab,
			// escape. A result replaces KeyCommand only if it has content, so an empty result
			// keeps the text from the step before.
			foreach (var keyMapping in _keyMappings)
			{
				if (keyMapping.KeyCommand.HasContent())
				{
					string? kc2;

					kc2 = StringUtilities.GetStringAfterReplacingStringInStringOnce(keyMapping.KeyCommand!, "control", cs, false, true);
					if (kc2.HasContent())
					{
						keyMapping.KeyCommand = kc2;
					}

					kc2 = StringUtilities.GetStringAfterReplacingStringInStringOnce(keyMapping.KeyCommand!, "shift", ss, false, true);
					if (kc2.HasContent())
					{
						keyMapping.KeyCommand = kc2;
					}

					kc2 = StringUtilities.GetStringAfterReplacingStringInStringOnce(keyMapping.KeyCommand!, "number keys", ns, false, true);
					if (kc2.HasContent())
					{
						keyMapping.KeyCommand = kc2;
					}

					kc2 = StringUtilities.GetStringAfterReplacingStringInStringOnce(keyMapping.KeyCommand!, "tab", ts, false, true);
					if (kc2.HasContent())
					{
						keyMapping.KeyCommand = kc2;
					}

					kc2 = StringUtilities.GetStringAfterReplacingStringInStringOnce(keyMapping.KeyCommand!, "escape", es, false, true);
					if (kc2.HasContent())
					{
						keyMapping.KeyCommand = kc2;
					}
				}
			}
		}

		public static KeyMappingEntry GetToggleFullScreenMapping()
		{
			return new KeyMappingEntry(Languages.LSE("Keys_ToggleMode", "Toggle Fullscreen Mode").Text, Languages.LSE("Misc_AltAndEnter", "Alt + Enter").Text);
		}

		public static KeyMappingEntry GetMainMenuMapping()
		{
			return new KeyMappingEntry(Languages.LSE("Keys_MainMenu", "Main Menu").Text, Languages.LSE("Misc_EscapeKey", "Escape").Text);
		}

		public static KeyMappingEntry GetCamerasMapping()
		{
			return new KeyMappingEntry(Languages.LSE("Keys_Cameras", "Select Camera").Text, Languages.LSE("Misc_NumberKeys", "Number Keys").Text);
		}

		/// <summary>
		/// The key text is used as given, defaulting to "O", and is not localized.
		/// </summary>
		public static KeyMappingEntry GetOptionsMapping(string command = "O")
		{
			return new KeyMappingEntry(Languages.LSE("Keys_MainOptions", "Show Options").Text, command);
		}

		public static KeyMappingEntry GetBoardsMapping()
		{
			return new KeyMappingEntry(Languages.LSE("Keys_Boards", "Select Board").Text, Languages.LSE("Misc_ControlAndNumberKeys", "Control + Number Keys").Text);
		}

		public static KeyMappingEntry GetEditBoardMapping()
		{
			// Combines the localized Shift text with " + B", for example "Shift + B".
			return new KeyMappingEntry(Languages.LSE("Keys_EditBoard", "Edit Created Board").Text, Languages.LSE("Misc_ShiftKey", "Shift").Text + " + B");
		}

		public static KeyMappingEntry GetEditDeckMapping()
		{
			return new KeyMappingEntry(Languages.LSE("Keys_EditDeck", "Edit Created Card Deck").Text, Languages.LSE("Misc_ShiftKey", "Shift").Text + " + D");
		}

		public override void TickCB()
		{
		}

		/// <summary>
		/// The hide button is checked first and leads to DoneCB; the mouse-controls button only
		/// invokes its delegate when one exists. Any other button returns false.
		/// </summary>
		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			if (_mainWinWindow != null && _mainWinWindow.IsButtonHideButton(b))
			{
				DoneCB();
			}
			else if (b == _mainWinMouseControlsButton)
			{
				_mouseControlPressedCB?.Invoke();
			}
			else
			{
				return false;
			}

			return true;
		}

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

		private OptionsCC.OptionsScreenDoneDelegate? _optionsDoneCB;
		private UpdateKeyMappingsDelegate? _updateKeyMappingsCB;
		private MouseControlPressedDelegate? _mouseControlPressedCB;
		private Controllers? _controllers;
	}
}

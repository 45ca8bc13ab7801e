using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Engine;
using Engine.GamerServices;

// For Button class
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using GUI;

namespace Engine.GUI
{
    public partial class MWin	// Main class for GUI
    {
	// Popup functions
	private bool PopupGetTextKI(string title, string message, StringHolder textVar, PopupCallback cb, int? maxLength = null, VerifyTextOkDelegate verifyTextEntryOkCB = null)
	{
		// Setup variables
		_popupGettextType = _popupNextTextEditTypeKI;
		// The "next" settings are read once here and reset below, so each request has to set them
		// again before calling or it gets a plain, visible, lower-case string box.
		_popupHideText = _popupNextHideTextKI;
		_popupFirstLetterCaps = _popupNextFirstLetterCapsKI;
		_popupVerifyTextEntryOkCB = verifyTextEntryOkCB;

		// Zero "next" variables, so it will close or get a text box with the default values
		_popupNextTextEditTypeKI = Button.TextEditType.String;
		_popupNextHideTextKI = false;
		_popupNextFirstLetterCapsKI = false;
		_popupTextCharPressed = null;
		_popupTextCharPressedTime = 0.0;
		_popupTextCharPressedPos = new Vector2();
		_popupTextCharPressedDim = new Dimension();

		// Save the data to restore it later in the callback function if the Keyboard has cancelled
		_saveGTM = new SaveGTM();
		_saveGTM.Title = title;
		_saveGTM.Message = message;
		_saveGTM.TextVar = textVar;
		_saveGTM.MaxLength = maxLength;
		_saveGTM.CB = cb;

		// The system keyboard is tried first. If it is missing or Show returns false, the built-in
		// key popup is used instead.
		if (Keyboard.IsAvailable())
		{
			// Save variables
			_popupTextHolder = textVar;
			_popupTextMaxLen = maxLength;
			_popupCallback = cb;

			// The system keyboard gets a single prompt, and the message wins over the title when
			// both have content.
			string text = title;
			if (StringExtensions.HasContent(message))
			{
				text = message;
			}

			// On success the result arrives later through PopupGetTextDoneCB_GS, so true here only
			// means the keyboard was shown.
			if (Keyboard.Show(text, null, textVar.Value, _popupHideText, PopupGetTextDoneCB_GS))
			{
				// Done
				return true;
			}
		}

		// If not, use the KeyInput screen
		return PopupDoGetTextKI();
	}

	// Function to create the Key Input popup with its key buttons, using the settings saved in PopupGetTextKI()
	private bool PopupDoGetTextKI()
	{
		// This must run after PopupGetTextKI has filled _saveGTM, because every setting below
		// comes from it.
		if (_saveGTM == null)
		{
			Log.ErrorInternalError();
			return false;
		}

		// Get the saved settings
		string title = _saveGTM.Title;
		string message = _saveGTM.Message;
		StringHolder textVar = _saveGTM.TextVar;
		int? maxLength = _saveGTM.MaxLength;
		PopupCallback cb = _saveGTM.CB;

		// Create the popup collection
		if (!PopupCreateCollection())
		{
			return false;
		}

		// A controller left over from an earlier popup is dropped and replaced, so only one key
		// popup is ever wired up.
		if (_popupKeyInputCC != null)
		{
			Log.Error("Controller already created");
			_popupKeyInputCC = null;
		}
		_popupKeyInputCC = new KeyInputCC(_screens);

		// Add the main window for this platform and orientation
		if (Platform.IsDesktop())
		{
			if (_popupKeyInputCC.AddMainWinWindowToCollectionNormal(_popupColl) == null)
			{
				return false;
			}
		}
		else if (_program.IsOrientationPortraitOrPortraitUpsideDown())
		{
			if (Platform.IsTablet())
			{
				if (_popupKeyInputCC.AddMainWinWindowToCollectionIPadPortrait(_popupColl) == null)
				{
					return false;
				}
			}
			else if (_popupKeyInputCC.AddMainWinWindowToCollectionIPhonePortrait(_popupColl) == null)
			{
				return false;
			}
		}
		else if (Platform.IsTablet())
		{
			if (_popupKeyInputCC.AddMainWinWindowToCollectionIPadLandscape(_popupColl) == null)
			{
				return false;
			}
		}
		else if (_popupKeyInputCC.AddMainWinWindowToCollectionIPhoneLandscape(_popupColl) == null)
		{
			return false;
		}

		// The key handler is set on the collection so hardware key presses reach
		// CollectionKeyDownCB while the popup is up.
		_popupKeyInputCC._mainWinTextText.GetWindow().UseCallbacks();
		_popupColl.SetKeyDownCB(new Collection.KEY_DOWN_CB(CollectionKeyDownCB), true);

		// Title and message, moving the other parts up if one is missing
		if (StringExtensions.HasContent(title) && StringExtensions.HasContent(message))
		{
			_popupKeyInputCC._mainWinTitleText.SetText(title);
			_popupKeyInputCC._mainWinMessageText.SetText(message);
		}
		else if (StringExtensions.HasContent(title))
		{
			_popupKeyInputCC._mainWinTitleText.SetText(title);
			_popupKeyInputCC._mainWinMessageText.Hide();
			if (!Platform.IsDesktop())
			{
				// With no message line, the text box moves up by half the message height to stay
				// balanced. Desktop layouts are left as they are.
				_popupKeyInputCC._mainWinTextText._origArea.Y -= _popupKeyInputCC._mainWinMessageText._origArea.H / 2.0f;
				_popupKeyInputCC._mainWinTextText.UpdateActualArea();
			}
		}
		else if (StringExtensions.HasContent(message))
		{
			_popupKeyInputCC._mainWinTitleText.Hide();
			_popupKeyInputCC._mainWinMessageText.SetText(message);
			if (!Platform.IsDesktop())
			{
				// The message takes the title's place, and the text box moves up by half the title
				// height.
				_popupKeyInputCC._mainWinMessageText._origArea.Y -= _popupKeyInputCC._mainWinTitleText._origArea.H;
				_popupKeyInputCC._mainWinMessageText.UpdateActualArea();
				_popupKeyInputCC._mainWinTextText._origArea.Y -= _popupKeyInputCC._mainWinTitleText._origArea.H / 2.0f;
				_popupKeyInputCC._mainWinTextText.UpdateActualArea();
			}
		}
		else
		{
			_popupKeyInputCC._mainWinTitleText.Hide();
			_popupKeyInputCC._mainWinMessageText.Hide();
			if (!Platform.IsDesktop())
			{
				// The text box moves up to where the title was, and the key area grows upward by
				// the same amount. For example, title Y 20 and text Y 80 give moveUp 60, so the
				// key area gains 60 in height.
				float moveUp = _popupKeyInputCC._mainWinTextText._origArea.Y - _popupKeyInputCC._mainWinTitleText._origArea.Y;
				_popupKeyInputCC._mainWinTextText._origArea.Y -= moveUp;
				_popupKeyInputCC._mainWinTextText.UpdateActualArea();
				_popupKeyInputCC._mainWinKeysBackText._origArea.Y -= moveUp;
				_popupKeyInputCC._mainWinKeysBackText._origArea.H += moveUp;
				_popupKeyInputCC._mainWinKeysBackText.UpdateActualArea();
			}
		}

		// Text box
		PopupGetTextSetButtonText_Mobile(_popupKeyInputCC._mainWinTextText, (string) textVar);
		// Disabled so taps on the box do nothing, while it keeps its normal colour.
		_popupKeyInputCC._mainWinTextText.DontDarkenColourIfDisabled();
		_popupKeyInputCC._mainWinTextText.Disable();

		// Done, Shift and Delete buttons
		_popupKeyInputCC._mainWinDoneButton.SetCallback(new Button.Callback(PopupGetTextDoneCB_Mobile), 0, 0, false);
		// Shift and Delete share the key callback and are told apart by the codes 254 and 255,
		// which sit outside the characters on the key rows.
		_popupKeyInputCC._mainWinShiftButton.SetCallback(new Button.Callback(PopupGetTextKeyKICB), -1, 254, false);
		_popupKeyInputCC._mainWinDelButton.SetCallback(new Button.Callback(PopupGetTextKeyKICB), -1, 255, false);
		_popupKeyInputCC._mainWinDoneButton.SetDefaultButtonForParentWindow();

		// Area for the keys
		Window keysWindow = _popupKeyInputCC._mainWinKeysBackText.GetWindow();
		if (keysWindow == null)
		{
			return false;
		}

		// A copy, so the margins below don't change the key background's own area.
		Dimension keysArea = _popupKeyInputCC._mainWinKeysBackText.GetOrigAreaCopy();
		float areaMarginX = 5.0f;
		float areaMarginY = 5.0f;
		if (Platform.IsPhone() && _program.IsOrientationPortraitOrPortraitUpsideDown())
		{
			areaMarginX = 0.0f;
		}
		if (Platform.IsTablet())
		{
			if (_program.IsOrientationPortraitOrPortraitUpsideDown())
			{
				areaMarginX = 5.0f;
			}
			else
			{
				areaMarginX = 10.0f;
			}
		}
		if (Platform.IsDesktop())
		{
			areaMarginX = 10.0f;
		}
		// Margins are taken off both sides. For example, W 600 with a 10 margin leaves 580.
		keysArea.X += areaMarginX;
		keysArea.W -= areaMarginX * 2.0f;
		keysArea.Y += areaMarginY;
		keysArea.H -= areaMarginY * 2.0f;

		float textScaleMult = 1.1f;
		if (Platform.IsTablet())
		{
			textScaleMult = 1.0f;
		}
		if (Platform.IsDesktop())
		{
			textScaleMult = 1.0f;
		}

		// Only String and Email get the letter layout. The rows are fixed to one English layout,
		// so other languages only log a warning.
		if (_popupGettextType == Button.TextEditType.String || _popupGettextType == Button.TextEditType.Email)
		{
			if (!Languages.IsCurrentLanguageEnglish())
			{
				Log.Warning("Not supported for language: " + Languages.GetCurrentLanguageNameInEnglish());
			}

			// Every row has 10 characters. The four spaces in the last text row become one wide
			// Space key.
			string[] textRows = new[] { "1234567890", "QWERTYUIOP", "ASDFGHJKL!", ",ZXCVBNM.?", "-+'    &$%" };
			string[] emailRows = new[] { "1234567890", "QWERTYUIOP", "ASDFGHJKL@", "_ZXCVBNM,.", "!#$%&'+-=^" };
			int numRows = 5;
			int numCols = 10;

			// Key sizes and gaps
			float keyGapX = 6.0f;
			if (Platform.IsTablet())
			{
				if (_program.IsOrientationPortraitOrPortraitUpsideDown())
				{
					keyGapX = 6.0f;
				}
				else
				{
					keyGapX = 12.0f;
				}
			}
			if (Platform.IsDesktop())
			{
				keyGapX = 12.0f;
			}
			// Key width comes from the column count, less one gap. For example, 580 / 10 = 58,
			// minus 6 gives 52.
			float keyW = keysArea.W / numCols;
			keyW -= keyGapX;
			if (Platform.IsPhone() && _program.IsOrientationPortraitOrPortraitUpsideDown())
			{
				// This is added after keyW is fixed, so on portrait phones it only spreads the
				// keys out and doesn't narrow them.
				keyGapX += 3.0f;
			}

			float keyGapY = 6.0f;
			if (Platform.IsTablet())
			{
				keyGapY = 8.0f;
			}
			if (Platform.IsDesktop())
			{
				keyGapY = 8.0f;
			}
			float keyH = keysArea.H / numRows;
			keyH -= keyGapY;
			// This centres the block vertically. Since keyH is H/5 minus a gap, the block is H
			// minus one gap tall, so keyY starts half a gap below keysArea.Y.
			float keyY = (keysArea.H - (keyH * numRows + keyGapY * (numRows - 1))) / 2.0f + keysArea.Y;
			// Applied after keyY is set, so the start row doesn't move. Only the keys shrink and
			// the gaps grow, by 10 each.
			if (Platform.IsPhone() && _program.IsOrientationPortraitOrPortraitUpsideDown() && StringExtensions.IsEmpty(title) && keyH > 20.0f)
			{
				keyH -= 10.0f;
				keyGapY += 10.0f;
			}
			if (Platform.IsTablet())
			{
				// Tablet keys are shortened after keyY is set, so the rows no longer fill the area
				// evenly.
				keyH /= 1.5f;
			}

			// Keys copy the look of the Done button
			Button styleButton = _popupKeyInputCC._mainWinDoneButton;
			for (int row = 0; row < numRows; row++)
			{
				string rowKeys;
				if (_popupGettextType == Button.TextEditType.String)
				{
					rowKeys = textRows[row];
				}
				else if (_popupGettextType == Button.TextEditType.Email)
				{
					rowKeys = emailRows[row];
				}
				else
				{
					Log.Error("Bad row type");
					return false;
				}

				int numKeys = rowKeys.Length;
				// Each row is centred horizontally, which lets rows of other lengths line up.
				float keyX = (keysArea.W - (keyW * numKeys + keyGapX * (numKeys - 1))) / 2.0f + keysArea.X;
				for (int col = 0; col < numKeys; col++)
				{
					char keyChar = rowKeys[col];
					// The id holds the character code, such as "KEY_65" for 'A'.
					// CollectionKeyDownCB finds keys by building this same form, so ids only exist
					// for upper-case letters.
					string keyId = "KEY_" + ((int) keyChar).ToString();
					string keyLabel = keyChar.ToString();
					Button keyButton = keysWindow.GetFirstGroup().AddButton(keyId, Button.ButtonType.PushButton, styleButton._backTexButId, keyLabel, keyX, keyY, keyW, keyH, new Button.Callback(PopupGetTextKeyKICB), col, (int) keyChar);

					float textScaleX, textScaleY;
					styleButton.GetTextScaleNoOrientation(out textScaleX, out textScaleY);
					keyButton.SetTextScale(textScaleX * textScaleMult, textScaleY * textScaleMult);
					ColourRGBA? textColour = styleButton._textColour;
					keyButton.SetTextColour(in textColour);
					keyButton.SetTextAlign(Font.TextAlign.Center);
					keyButton.SetFont(styleButton._fontId);

					if (keyChar == ' ')
					{
						if (_popupGettextType == Button.TextEditType.String)
						{
							// One wide space key in place of the 4 spaces
							float spaceExtraW = keyGapX + keyW + keyGapX + keyW + keyGapX + keyW;
							keyButton._origArea.W += spaceExtraW;
							keyButton.UpdateActualArea();
							keyButton.SetText("Space");
							keyButton.SetTextScale(textScaleX * 0.75f, textScaleY * 0.75f);
							keyX += spaceExtraW;
							col += 3;
						}
						else
						{
							keyButton.Hide();
						}
					}

					keyX += keyW + keyGapX;
				}

				keyY += keyH + keyGapY;
			}
		}
		else if (_popupGettextType == Button.TextEditType.Number || _popupGettextType == Button.TextEditType.IpAddress)
		{
			// Number and IP entry have no case, so Shift is hidden.
			_popupKeyInputCC._mainWinShiftButton.Hide();

			string[] numberRows = new[] { "123", "456", "789", ".0-" };

			// Key sizes and gaps
			float keyGapX = 6.0f;
			float keyW = keysArea.W / 3.0f;
			keyW -= keyGapX;
			float keyGapY = 6.0f;
			float keyH = keysArea.H / 4.0f;
			keyH -= keyGapY;
			float keyY = (keysArea.H - (keyH * 4.0f + keyGapY * 3.0f)) / 2.0f + keysArea.Y;

			// Keys copy the look of the Done button
			Button styleButton = _popupKeyInputCC._mainWinDoneButton;
			for (int row = 0; row < 4; row++)
			{
				int numKeys = numberRows[row].Length;
				float keyX = (keysArea.W - (keyW * numKeys + keyGapX * (numKeys - 1))) / 2.0f + keysArea.X;
				for (int col = 0; col < numKeys; col++)
				{
					char keyChar = numberRows[row][col];
					// A skipped key still advances keyX, so every row keeps a fixed 3-slot grid.
					if (keyChar != ' ')
					{
						// No minus key for IP addresses
						if (keyChar != '-' || _popupGettextType == Button.TextEditType.Number)
						{
							string keyId = "KEY_" + ((int) keyChar).ToString();
							string keyLabel = keyChar.ToString();
							Button keyButton = keysWindow.GetFirstGroup().AddButton(keyId, Button.ButtonType.PushButton, styleButton._backTexButId, keyLabel, keyX, keyY, keyW, keyH, new Button.Callback(PopupGetTextKeyKICB), col, (int) keyChar);

							float textScaleX, textScaleY;
							styleButton.GetTextScaleNoOrientation(out textScaleX, out textScaleY);
							keyButton.SetTextScale(textScaleX * textScaleMult, textScaleY * textScaleMult);
							ColourRGBA? textColour = styleButton._textColour;
							keyButton.SetTextColour(in textColour);
							keyButton.SetTextAlign(Font.TextAlign.Center);
							keyButton.SetFont(styleButton._fontId);
						}
					}

					keyX += keyW + keyGapX;
				}

				keyY += keyH + keyGapY;
			}
		}

		// The key background is hidden but kept as the marker that
		// PopupRenderFullScreenTextEntryKI checks against the controller.
		_popupKeyInputCC._mainWinKeysBackText.Hide();
		_popupGettextButton = _popupKeyInputCC._mainWinKeysBackText;
		_popupGettextWindow = _popupKeyInputCC._mainWinKeysBackText.GetWindow();

		PopupCompleteSetup(cb);

		// Save variables
		_popupTextHolder = textVar;
		_popupTextMaxLen = maxLength;

		// Shift starts on only when the first letter should be a capital.
		if (_popupFirstLetterCaps)
		{
			_popupTextShiftOn = true;
		}
		else
		{
			_popupTextShiftOn = false;
		}
		PopupGetTextUpdateShiftKeyKI();

		// Done
		return true;
	}

	// Function to modify the Text object for the button, so that when using password (hide text) the button text will show as **** rather than the text.
	void PopupGetTextSetButtonText_Mobile(Button b, string text)
	{
		if (b == null)
		{
			Log.ErrorBadParameters();
			return;
		}	
		
		if (StringExtensions.IsEmpty(text))
		{
			b.SetText(text);
			return;
		}
		
		if (_popupHideText)
		{
			// Create asterisk string
			string t = "";
			foreach (char c in text)
			{
				// One asterisk per character, so the length stays visible but the content does
				// not.
				t += "*";
			}
			
			// Set the text
			b.SetText(t); // Button.SetText() makes a copy of the string
		}
		else
		{
			// Set the text
			b.SetText(text); // Button.SetText() makes a copy of the string
		}
	}

	// Function to call the callback function after the text has been entered (KI).
	// The "ok" button has been pressed, so now clear the popup variables and call the callback.
	void PopupGetTextDoneCB_Mobile(MWin mwinp, Button.CallbackInfo ci, int a1, int a2)
	{
		// Buttons
		_popupGettextButton = null;
		// State is cleared before OkCallback, so a popup opened from the callback starts clean.
		_popupGettextWindow = null;

		_popupTextHolder = null;
		
		_popupKeyInputCC = null;
		
		OkCallback(mwinp, null, 0, 0);
	}

	// Function to call the callback function after the Guide has shown the con form to enter text
	void PopupGetTextDoneCB_GS(string text, bool cancelled, bool notAvailable)
	{
		// Callback
		if (notAvailable)
		{
			Log.Warning("Not available.");
			// Falls back to the built-in key popup, using the settings saved in _saveGTM.
			PopupDoGetTextKI();
			return;
		}
		
		if (cancelled)
		{
			// On cancel, _popupTextHolder is left unchanged.
			_popupCallback?.Invoke(PopupResult.Cancel);
		}
		else
		{
			if (_popupTextHolder == null)
			{
				Log.ErrorInternalError();
				_popupCallback?.Invoke(PopupResult.Cancel);
				return;
			}		
			
			// Setup the return variables
			if (_popupTextMaxLen != null
			    && text != null
			    && text.Length > _popupTextMaxLen)
	        {
				// Shorten the string
				_popupTextHolder.Value = text.Substring(0, (int) _popupTextMaxLen);
	        }
	        else
	        {
				_popupTextHolder.Value = text;
	        }
			
			_popupGettextButton = null;
			_popupGettextWindow = null;

			// Call the callback
			_popupCallback?.Invoke(PopupResult.Ok);
		}
	}

	/// <summary>
	/// Returns true when the key popup is showing and is drawn (or would be drawn when checkOnly is
	/// true). Any mismatch with the controller turns the popup off.
	/// </summary>
	private bool PopupRenderFullScreenTextEntryKI(bool checkOnly)
	{
		// Not valid if there's not something to show
		if (_popupGettextButton == null)
		{
			return false;
		}
		
		if (!IsOn())
		{
			return false;
		}

		// Showing?
		if (!PopupIsOn() || _popupColl == null)
		{
			// No need to hide, we don't control mouse/key input when we're not showing - see MouseInput() and KeyInput()
			return false;
		}
		
		if (_popupGettextButton != _popupKeyInputCC._mainWinKeysBackText)
		{
			Log.Error("Internal Error (2)");
			PopupTurnOff();
			return false;
		}
		
		if (_popupGettextWindow == null || _popupGettextWindow != _popupKeyInputCC._mainWinKeysBackText.GetWindow())
		{
			Log.Error("Internal Error (3)");
			PopupTurnOff();
			return false;
		}

		if (checkOnly)
		{
			return true;
		}

		// Prepare
		bool setOrtho = _program._graphics.PrepareFor2DWithOrientationIfNeeded(true);
		bool changedDepthBuffer = _program._graphics.TurnOffDepthBufferIfNeeded();

		bool changedBlend;
		Graphics.BlendStateType origBlendState;
		_program._graphics.GetBlendingState(out changedBlend, out origBlendState);
		_program._graphics.EnableDefaultBlendingType();
		
		bool beginEndRendering = _program._graphics.BeginRenderingIfNeeded();

		// Render
		_popupColl.Render();

		// Render the text char if needed
		if (StringExtensions.HasContent(_popupTextCharPressed) && _fonts != null && _textures != null)
		{
			// Calc alpha (fade in 0.1s, stay 0.3s, fade out 0.1s)
			float alpha;
			// The alpha ramps over 0.1s. For example, 0.05s after a press alpha is 0.5, from 0.1s
			// to 0.4s it is 1, and at 0.45s it is 0.5 again.
			if (_program._currentTime < _popupTextCharPressedTime + 0.1)
			{
				alpha = (float) ((_program._currentTime - _popupTextCharPressedTime) / 0.1);
			}
			else if (_program._currentTime > _popupTextCharPressedTime + 0.1 + 0.3 + 0.1)
			{
				alpha = 0.0f;
			}
			else if (_program._currentTime > _popupTextCharPressedTime + 0.1 + 0.3)
			{
				alpha = 1.0f - (float) ((_program._currentTime - (_popupTextCharPressedTime + 0.1 + 0.3)) / 0.1);
			}
			else
			{
				alpha = 1.0f;
			}

			// Render the background
			Font popupGettextFont = _fonts.GetUserFont(_popupGettextButton._fontNum);
			int blackTexButNum = _textures.GetStandardTexButNum(Textures.StdTex.Black);
			if (popupGettextFont != null && blackTexButNum >= 0)
			{
				// Background
				ColourRGBA waw = new ColourRGBA(1.0f, 1.0f, 1.0f, alpha);
				_textures.DrawTextureButton(blackTexButNum, Textures.State.Normal, _popupTextCharPressedDim, waw);

				// Text
				popupGettextFont.SetColour(waw);
				float popupGettextFontScalex, popupGettextFontScaley;
				popupGettextFont.GetScale(out popupGettextFontScalex, out popupGettextFontScaley);
				float origFontScalex = popupGettextFontScalex, origFontScaley = popupGettextFontScaley;
				// The font scale is raised by 1.2 for the pressed-character preview.
				popupGettextFontScalex *= 1.2f;
				popupGettextFontScaley *= 1.2f;
				popupGettextFont.SetScale(popupGettextFontScalex, popupGettextFontScaley);
				popupGettextFont.DrawStringAlign(_popupTextCharPressedPos.X, _popupTextCharPressedPos.Y, new TextContainer(_popupTextCharPressed), true);
				popupGettextFont.SetScale(origFontScalex, origFontScaley);
				popupGettextFont.SetColour(new ColourRGBA(1.0f, 1.0f, 1.0f, 1.0f));
			}

			// Clear
			if (_program._currentTime > _popupTextCharPressedTime + 3.0)
			{
				_popupTextCharPressed = null;
				_popupTextCharPressedTime = 0.0;
				_popupTextCharPressedPos = new Vector2();
				_popupTextCharPressedDim = new Dimension();
			}
		}
		
		// Restore
		if (beginEndRendering)
		{
			_program._graphics.EndRendering();
		}

		if (!changedBlend)
		{
			_program._graphics.DisableBlending();
		}
		else
		{
			_program._graphics.EnableBlendingType(origBlendState);
		}

		if (changedDepthBuffer)
		{
			_program._graphics.TurnOnDepthBuffer();
		}

		if (setOrtho)
		{
			_program._graphics.RestoreAfter2D();
		}

		// Done
		return true;
	}

	// Key down callback for the popup collection, presses the matching key button
	private bool CollectionKeyDownCB(Key key)
	{
		if (_popupKeyInputCC == null || _popupColl == null)
		{
			return false;
		}
		
		// Ctrl or Cmd combinations are left for other handlers.
		if (_program.IsPcControlOrMacCommandPressed() || _program.IsControlPressed())
		{
			return false; // Ctrl + ? or Cmd + ?
		}
		
		// Backspace goes through the same path as the on-screen Delete key (code 255).
		if (key == Key.Back)
		{
			// Delete
			PopupGetTextKeyKICB(_popupColl._mwin, null, -1, 255);
			return true;
		}
		
		System.Nullable<char> ch = _program.GetCharacterForKey(key, false /* Default to false */);
		if (!ch.HasValue)
		{
			return false;
		}
		int ch2 = ch.Value;
		
		// Check if this is a lower case character
		bool lowerCL = false;
		// Lower-case letters are mapped to upper case, because key ids only exist for capitals.
		if (ch2 >= (int) 'a' && ch2 <= (int) 'z')
		{
			lowerCL = true;
			
			// Convert to upper case
			ch2 = ch2 - ((int) 'a' - (int) 'A');
		}
		
		Button.CallbackInfo ci = new Button.CallbackInfo();
		ci.Button = null;

		// Get all the buttons, see if they match with the id
		string wantId = "KEY_" + ch2.ToString();
		
		// Only the first group of the first window is searched, and that is where the key buttons
		// were added.
		foreach (Button b in _popupColl.GetFirstWindow().GetFirstGroup()._buttons)
		{
			if (StringExtensions.Is(b._id, wantId))
			{
				ci.Button = b;
				break;
			}
		}
		
		// Found the button successfully?
		if (ci.Button == null)
		{
			Log.Warning($"Ignoring key: {key.ToString()} ({ch2.ToString()}) ({wantId})");
			return false;
		}
		
		// Set the shift state to match the case of the character for this callback
		if (!lowerCL && !_popupTextShiftOn)
		{
			_popupTextShiftOn = true;
			PopupGetTextKeyKICB(_popupColl._mwin, ci, 0, ch2);
			_popupTextShiftOn = false;
		}
		else if (lowerCL && _popupTextShiftOn)
		{
			_popupTextShiftOn = false;
			PopupGetTextKeyKICB(_popupColl._mwin, ci, 0, ch2);
			_popupTextShiftOn = true;
		}
		else
		{
			PopupGetTextKeyKICB(_popupColl._mwin, ci, 0, ch2);
		}

		// Returns false even when a key was handled.
		return false;
	}
	
	// Function used to make the character lower-cased for popup text entry (A-Z only)
	char LowerChar(in char c)
	{
		if (c >= 'A' && c <= 'Z')
		{
			// Only 'A' to 'Z' are changed.
			return c.ToString().ToLower()[0];
		}

		// Other characters stay the same
		return c;
	}

	// Currently used for textures (Names of arrays are important as they are used for drawing)
	public static string[] StandardTexNames = new[]
	{
		"StdWinBack",
		"StdWinTitle",
		"StdButtonHide",
		"StdButtonBack",
		"StdButtonBack2",
		"StdLeftArrow",
		"StdRightArrow",
		"StdUpArrow",
		"StdDownArrow",
		"StdScrollButton",
		"StdScrollBack",
		"StdVScrollButton",
		"StdVScrollBack",
		"StdListOpenMain",
		"StdListOpenTop",
		"StdListOpenBot",
		"StdListOpenSel",
		"StdCheckButton",
		"StdUnCheckButton",
		"StdTabPanelHeading",
		"StdTabPanelVertDiv",
		"StdTabPanelRowBack1",
		"StdTabPanelRowBack2",
		"StdTabPanelRowSel",
		"StdTabPanelRowEmpty",
		"StdBackHeading",
		"StdBackMain",
		"StdPushButton",
		"StdTextEdit",
		"StdChoice",
		"StdPanel",
		"StdBlack",
		"StdWhite",
		"StdProgress",
		"StdOutline",
	};

	// Usually used for overlay buttons
	public static string[] StandardOverlayNames = new[]
	{
		"StdOverlayMenu",
		"StdOverlaySettings",
		"StdOverlayClose",
		"StdOverlayPrev",
		"StdOverlayNext",
	};

	// Input structs
	public class ControllerInputData
	{
		public ControllerAction Action;
		public bool ButtonDown;   // Mandatory, for button actions and also used for Dir/Axis actions
		public bool Repeating;    // Only used for button actions
		public float AxisAmount;
	} // class ControllerInputData

	// Loading and saving the .mwp settings files settings
	public class MwpFile
	{
		public JObject Textures;
		
		/// <summary>
		/// These JSON names contain spaces, so they need explicit property names.
		/// </summary>
		[JsonProperty("Button Styles")]
		public JObject ButtonStyles;
		
		public MwpFileSettings Settings;
		public StdTexButsInfo StdTexButs;
		public StdOverlaysInfo StdOverlays;
		public UserTexButsInfo UserTexButs;
		public ExtraTexButsInfo ExtraTexButs;
		public MwpFileSettingsSettings MWinSettings;
		public MwpFileSettingsSettingsContainer FileSettings;
		public MwpFileFontsContainer Fonts;
	}
	public class MwpFileSettings
	{
		public string LangFile;              // [optional] Currently this is the filename of the language file needed, saves having to put too much detail inside the .mwp file
		public string FontSettingsFile;
		public string ButtonStyleSettingsFile;
		public string StdTexbutsFile;
		public string StdOverlaysFile;
		public string UserTexbutsFile;
		public string ExtraTexbutsFile;
		public string MWinSettingsFiles;
	}
	public class StdTexButsInfo
	{
		public Dictionary<string, StdOrUserTexBut> StdTexButs;
	}
	public class StdOverlaysInfo
	{
		public Dictionary<string, StdOrUserTexBut> StdOverlays;
	}
	public class UserTexButsInfo
	{
		public Dictionary<string, StdOrUserTexBut> UserTexButs;
	}
	public class ExtraTexButsInfo
	{
		public Dictionary<string, StdOrUserTexBut> ExtraTexButs;
	}
	public class StdOrUserTexBut
	{
		public float[] NumDraw;   // [optional] Number of draws for each part
		public float[] Draw; // [optional]
		public float[] ExtraSizes; // [optional] Additional part sizes for the button (overrides settings from the file) {TL x, TL y, BR x, BR y}

		public Dictionary<string, StdOrUserTexButTexState> TexStates; // Keys are 'Normal', 'Highlight', 'Pushed', 'Disabled' and at least has a Normal type
	}
	public class StdOrUserTexButTexState
	{
		public string ID; // 'Normal', 'Hover', 'Pushed', 'Disabled'
		public int[] Vars; // [optional] Things that define the look of the button (can be used for shaders)
		public float[] Col;
		public float[] Offset;
		public float[] Scale;
		public float[] TCs; // X0, Y0, X1, Y1
	}

	// Container Classes
	public class MwpFileSettingsSettingsContainer
	{
		public MwpFileSettingsSettings MWinSettings;
	}
	public class MwpFileSettingsSettings
	{
		public bool ShrinkTexts;
		public byte ChoiceHT; // 0: BL, 1: TR
		[JsonProperty("Normal Layout")]
		public MwpFileSettingsSettingsLayout NormalLayout;
		[JsonProperty("IPhonePortrait Layout")]
		public MwpFileSettingsSettingsLayout IPhonePortraitLayout;
		[JsonProperty("IPhoneLandscape Layout")]
		public MwpFileSettingsSettingsLayout IPhoneLandscapeLayout;
		[JsonProperty("IPadPortrait Layout")]
		public MwpFileSettingsSettingsLayout IPadPortraitLayout;
		[JsonProperty("IPadLandscape Layout")]
		public MwpFileSettingsSettingsLayout IPadLandscapeLayout;
	}
	public class MwpFileSettingsSettingsLayout
	{
		public float[] TitleSizes;
		public float[] FontScale;
		public float[] DefButtonSize;
		public float[] TextXMargins;
		public float[] TextDLM;
		public float[] TextArrowSizes;
		public float[] HorzHL;
		public float[] VertWL, VertExtra;
		public float[] SbButMargings;
		public float[] ListSizes;
		public float[] CheckSizes;
		public float[] WinCropMargins;
		public float[] FrameSettings;
	}
	public class MwpFileFontsContainer
	{
		public Dictionary<string, MwpFileFontDetails> Fonts;
	}
	public class MwpFileFontDetails
	{
		public string Filename;
		public byte TwoCh;
		public int Height; // Line height
		public int MaxBitSize;
		public int[] Letters;
		public float[] Scale;
		public float BaseL;
		public float HAdj, HAdjExp;
		public float[] Crop;
		public byte RPO;
		public int Border;
		public int[] ShadowSize;
		public float[] ShadowLevels;
		public int[] BlurLevels;
		public int OutSize;
		public float[] OutLev, OutEdgeColourLevs, OutEdgeAlphaLevs;
		public Dictionary<string, MwpFileFontStyle> Styles;
	} // class MwpFileFontDetails
		public class MwpFileFontStyle
		{
			// "Normal", "Heading", "Heading1", ...
			public float[] Scale;
			public float[] Col;   // [r, g, b, a]
		}

	public class ButtonTextAndCallback
	{
		public string Text;
		public Button.CallbackPlain Callback;
		public bool IsFocusButton;

		public ButtonTextAndCallback(string text, Button.CallbackPlain callback, bool isFocusButton = false)
		{
			Text = text;
			Callback = callback;
			IsFocusButton = isFocusButton;
		}
	}

	// Internal classes
	
	private class KeyInputCC : global::GUI.GUI.KeyInputCollectionController // (KI)
	{
		#region Constructor/Destructor
		public KeyInputCC(Screens screens) : base(screens)
		{
		}
		#endregion
	}
	

	private class SaveGTM
	{
		public string Title;
		public string Message;
		public StringHolder TextVar; // For text entry option
		public int? MaxLength;
		public PopupCallback CB;
	}

	// Settings, loaded from file to override defaults in class code

	// Per-layout
	public class LayoutSettings
	{
		public float TitleBarHeight;				// (1) [optional] The height of the title bar
		public float TitleTextSideMargin;			// (2) [optional] The title text margin (title text is centered in the y-direction)
		public Vector2 TitleHideButtonSize;			// (3/4) [optional] The size of the hide button in the x- and y-directions
		public Vector2 TitleHideButtonMargins;		// (5/6) [optional] The hide button's x/y-margins
		public bool TitleHideButtonOnRight;			// (7) [optional] True if the hide button is on the right from the last values
		public float DefaultButtonW, DefaultButtonH;// (8) [optional] The size of a full size default button as a value between 0.0 and 1.0 (rename BtnDefaultSzMult?)
		public float WindowCropXMargin, WindowCropYMargin; // (9) [optional] The size of the crop margins, measured from the top left and bottom right borders (ie the crop region is inside the borders). Specified as 0.0 to 1.0 of the window.
		public float WindowScrollVertBackW, WindowScrollVertButtonW;		// (10) [optional] The size of the vert scroll button (origWSVBW) and back (origWSVBBW) values (relative size from 0.0 to 1.0).
		public float WindowScrollHorzBackH, WindowScrollHorzButtonH;        // (11) [optional] The size of the horiz scroll button (origWSVBH) and back (origWSVBBH) values (relative size from 0.0 to 1.0).
		public Vector2 FontScale;
		public float TextXMargin;                 // (13) [optional] The text's x-margin for the button's text.
		public float TextXMarginPerc;             // The text size is the whole button size decreased by TextXMarginPerc * 2
		public float TextDoubleLineYMult;				// (14) [optional] A line spacing value for the text when there are 2 lines of text used in a text object (scalar).
		public float PanelTextXMargin;            // (15) [optional] The text's x-margin for the button's text.
		public float ArrowW;	                  // (16) [optional] The arrow's width vector
		public float ArrowH;	                  // (16) [optional] The arrow's height vector
		public float ArrowXMargin;                // (16) [optional] The scroll bar's margin around the button.
		public float SbButtonHorzH;                  // (17) [optional] The handle length (of scroll buttons)
		public float SbButtonHorzLength;                  // (17) [optional] The handle length (of scroll buttons)
		public float SbButtonVertW;                  // (19) [optional] The main length value of vertical scroll bars
		public float SbButtonVertLength;                  // (19) [optional] The main length value of vertical scroll bars
		public float SbButtonVertBackW;                  // (19) [optional] The main length value of vertical scroll bars
		public float SbButtonVertMinH;                  // (19) [optional] The height of the vert scroll button at minimum zoom
		public float SbButtonHorzMargin;                // (20) [optional] Scroll back margins (handle indentation)
		public float SbButtonVertMargin;                // (20) [optional] Scroll back margins (handle indentation)
		public float ProgressBarXMargin;               // (20) [optional] Progress bar size
		public float ProgressBarYMargin;               // (20) [optional] Progress bar size
		public float ListButtonW;                // (21) [optional] Width and height of list buttons
		public float ListButtonH;                // (21) [optional] Width and height of list buttons
		public float ListXMargin;                         // (21) [optional] The x-margin to be left around the items inside the list button.
		public float CheckW; // (22) [optional] Widths and heights of check/choice buttons
		public float CheckH; // (22) [optional] Widths and heights of check/choice buttons
		public float CheckTextXGap; // (23) [optional] The text spacing value used for the check (size of the Gap)
		public float CheckXMargin; // (24) [optional] Indicates the size of the x-margins for any other components (such as the up/down part of the vert scroll button).
		public float ChoiceTextXMargin;	// (24) [optional] The size of the margin used around the texts when shown in choices.
		public float ScriptTextXMargin; // (25) [optional] The size of the x-margin to be left around texts show above others.
		public float ScriptTextYMargin; // [optional] The size of the y-margin to be left around texts show above others.

		// Tabpanel layout settings
		public float TabpanelHeadingH;     // HeadingH
		public float TabpanelVerticalDividerW;       // HWidth (always vertical even when this is a horizontal tabpanel)
		public float TabpanelVerticalDividerTopMargin;       // HWidth (always vertical even when this is a horizontal tabpanel)
		public float TabpanelVerticalDividerBottomMargin;       // HWidth (always vertical even when this is a horizontal tabpanel)

		// Pie chart settings
		public float PieBorderPerc;
		public float PieRimPerc;

		// Graph chart settings
		public float GraphOuterSpacing;
		public float GraphBorderLineThickness;
		public float GraphLineThickness;
		public float GraphAxisThickness;
		public float GraphMarkThickness;
		public float GraphMarkLength;
		
		// Range settings
		public float RangeButtonMainW;
		public float RangeButtonSideW;
		public float RangeButtonTotalW;

		// Colour settings
		public float ColourXGap;
		public float ColourYGap;
		public float ColourXCenGap;
		public int ColourBorderW;
		public int ColourBorderH;
		public float ColourSideW; 
		public float ColourSideButtonH;       // [optional]
		
		// Frame settings
		public float FrameHeadingH;
		public float FrameCloseButtonW;
		public float FrameCloseButtonMarginX;
		public float FrameCloseButtonMarginY;
	} // class LayoutSettings

	// Settings
	public class Settings
	{
		// Screen settings
		public bool RenderControlledFromMain;
		public bool TickControlledFromMain;
		public bool MouseInputControlledFromMain;
		public bool KeyInputControlledFromMain;
		public sbyte ActivateCollectionsOnMouseOver; // 0: Nothing, 1: Up->Down, 2: Down->Up, 3: Both (one has focus for rendering only)
		public bool ActivateWindowsOnMouseOver;		// Need to call SelectWindowWithMouse() with coordinates

		public ClearMethod ClearMethod;       // [optional] Indicates the method to clear the screen to.

		// Background settings
		public string BgTexFilename;                  // [optional] Sets the background image to this texture. If you don't set anything, it will just clear the screen.
		public Texture BgTex;

		// Other settings
		public bool PanelsDifferentIfHighlighted;  // [optional] Indicates whether to render panel boxes as 'highlighted' if they are. This may be used to show which panel is inactive at the moment (so a user can click it to enable it).
		public bool PanelsDisplayFullBox;          // [optional] Indicates whether to display the full outline of the box if panels are highlighted, or if only the box corners are displayed.
		public bool PanelsShowSelectedBackOnly;    // [optional] Indicates whether to show the full back colour for the panels if they are highlighted, or if only the bottom part is displayed (ie the back is shown).
		public float DisabledButtonFontTransparencyMult; // [optional] The transparency multiplyer for disabled buttons. Applies to the font colour.
		public bool ShrinkTexts;
		public byte ChoiceHighlightType;                 // [optional] Highlight types for choices
		public static class ChoiceHighlight { public const byte FilterRed = 1; }	// A ChoiceHighlightType: neither 0 (colour behind the text) nor 2 (line under it)

		// Begin (tabpanel)
		public bool TabpanelAllowSelection;              // [optional] Indicates whether the user is allowed to make selections in this screen.
		public bool TabpanelAutoCalcColumnWidths;        // [optional] Indicates whether column widths are recalculated rather than just using the column widths given.
		public bool TabpanelOneButtonBackPerLine;        // [optional] Indicates whether one button back is used per line.
		public bool TabpanelAlternateRowBacks;           // [optional] Indicates whether to use the texture TabPanelRow1 and TabPanelRow2 for back textures on rows in the tab panel (if set) (al beit changeable later on).
		// End (tabpanel)

		// Begin (pie)
		// Other settings
		public bool PieShowPart;
		public bool PieShowFull;
		public bool PieShowRim;
		
		public sbyte PieBlendType;
		
		// The colours are setup in MWin
		public ColourRGBA PiePartCol;
		public ColourRGBA PieFullCol;
		public ColourRGBA PieRimCol;
		// End (pie)

		// Begin (graph)
		// Other settings
		public ColourRGB GraphAxesCol;
		public ColourRGB GraphMarksCol;
		public ColourRGB GraphLine1Col;
		public ColourRGB GraphBorderCol;
		public GraphButton.Style GraphStyle;
		public bool GraphShowBorders;
		public bool GraphDrawAxes;
		public GraphButton.DrawMarksType GraphDrawMarks;
		// End (graph)

		// Range settings
		public float RangeButtonMainW;
		public float RangeButtonSideW;
		public float RangeButtonTotalW;
		
		// Colour settings
		public ColourRGB ColourBorderCol;

		// Per-layout settings
		public LayoutSettings[] Layouts;
		public enum DisplayLayout { Phone, TabletA, TabletB, PhoneLand, Note, NumLayouts }	// Layouts index, in the order of MWin's default layout values

		public Settings()
		{
			// One layout entry per DisplayLayout, so any layout index below NumLayouts is never null.
			Layouts = new LayoutSettings[(int) DisplayLayout.NumLayouts];
			for (int i = 0; i < (int) DisplayLayout.NumLayouts; i++)
			{
				Layouts[i] = new LayoutSettings();
			}
		}
	 }

	// Custom texbut settings
	public class CustomTexButState
	{
		public bool hasAlpha;
		public Texture.AlphaType alphaLoadType;
		public byte blendType;
		public string assetName;
		public float TU1, TV1, TU2, TV2;
		public bool fullTcs;
		public float rm, gm, bm, am;
		public Texture tex; // Texture file
	} // class CustomTexButState

	public class CustomTexBut
	{
		public CustomTexButState[] states;

		public CustomTexBut()
		{
			// One state per Textures.State, all created up front so no entry is null.
			states = new CustomTexButState[(int) Textures.State.NumStates];
			for (int i = 0; i < (int) Textures.State.NumStates; i++)
			{
				states[i] = new CustomTexButState();
			}
		}
	} // class CustomTexBut
    }
}

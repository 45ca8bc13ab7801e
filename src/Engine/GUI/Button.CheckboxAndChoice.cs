using System;
using System.Collections.Generic;

namespace Engine.GUI
{
	///<summary>
	///Button.
	/// <para>To handle custom stuff, you should use callback (or override functions if you subclass the button - not recommended).</para>
	/// <para>Controller related flags (for example, for checkbox, choice, or for script buttons):</para>
	/// <para>-- ButtonOkOnController will make this button be activated/handled by OK controller button in addition to A.</para>
	/// <para>-- ButtonCancelOnController will make this button be activated/handled by Cancel controller button in addition to B.</para>
	/// <para>-- ButtonMenuOnController will make this button be activated/handled by Start controller button in addition to Menu.</para>
	/// <para>-- ButtonEscOnController will make this button be activated/handled by Back controller button in addition to Esc.</para>
	/// <para>-- ButtonKeyOnController will make this button be activated/handled by keyboard keys.</para>
	/// <para>-- ButtonControllerToKey will allow controller input to be turned into a key press of Enter (which is then treated as keyboard input)</para>
	/// <para>Note some buttons may not handle key down/keyboard events because they just don't need those (they don't have to handle additional input). This
	/// is true of most types of buttons (push button, choice, etc. keyboard and controller events are the sames). Script buttons may not by default.</para>
    /// <para>All buttons can use set/clear texts, even though some don't use those for rendering. However, this is useful to control the behaviour
    /// (for example, tab stop or not).</para>
    /// <para>Any button can be disabled. If the button is disabled it cannot be activated (pointer passed over it, or used with tab key) and in most
    /// cases this individual button will not handle user input. However, window is still the handler of input for disabled buttons too, so you can
    /// still receive input events for a disabled button if you get proper input callback from the window using CallbackInfo structure data. Render
    /// function for the specific button type should render that button differently, usually using brigher textures than in regular state. Some
    /// buttons could never be disbled because they don't know what disabled state even means.</para>
    /// <para>Callbacks can be attached to texts and textures of buttons (see TextsDrawn and Button* callbacks).</para>
    ///</summary>
    public partial class Button
    {

        protected bool CropRenderAreaToArea(float x, float y, float w, float h)
        {
            if (_mwin._graphics == null)
            {
                return false;
            }

			if (_window == null)
			{
				return false;
            }

            // Returning true with no crop lets rendering go on unclipped. False is returned only
            // when there is no graphics or window to clip against.
            if (!_mwin.ShouldCropButtonsWhenRendering())
            {
                return true;
            }

            //
            // Crop to our window area, because our render area can be bigger than that, if the window is scrolled clips it's contents to be x,y,w,h
            //

            if (_window != null)
            {
                // The area is trimmed on all edges to the window. When moving the origin in, the
                // lost part is taken off the size, so the far edge stays where it was.
                if (y < _window._actualArea.Y)
                {
                    h -= (_window._actualArea.Y - y);
                    y = _window._actualArea.Y;
                }

                if (x < _window._actualArea.X)
                {
                    w -= (_window._actualArea.X - x);
                    x = _window._actualArea.X;
                }

                if (y + h > _window._actualArea.Y + _window._actualArea.H)
                {
                    h = _window._actualArea.Y + _window._actualArea.H - y;
                }

                if (x + w > _window._actualArea.X + _window._actualArea.W)
                {
                    w = _window._actualArea.X + _window._actualArea.W - x;
                }
            }

            // A full-screen viewport crops through the menu when one exists, otherwise through
            // graphics. A smaller viewport crops in viewport coordinates.
            if (_mwin._graphics.IsViewportFullScreen())
            {
				if (_mwin._window._menu != null)
				{
					_mwin._window._menu.CropToAreaRatioed(new Dimension(x, y, w, h));
				}
				else
				{
					_mwin._graphics.CropToAreaRatioed(new Dimension(x, y, w, h));
				}
			}
            else
            {
                _mwin._graphics.CropToAreaInViewportRatioed(x, y, w, h);
            }

            return true;
        }

        public void RestoreAfterRenderAreaCrop()
        {
            if (_mwin._graphics == null)
            {
                return;
            }

            // These early returns skip turning the crop off in cases where no crop was set for
            // this button.
            if (_type == ButtonType.Text && !HasBackTex() && !PictureExists())
            {
				return;
			}

			if (!_mwin.ShouldCropButtonsWhenRendering())
			{
                return;
			}

            // With no crop area height, nothing was cropped, so there is nothing to undo.
            if (_cropArea.H <= 0)
            {
                return;
            }

            if (_mwin._graphics.IsCropOn())
            {
                _mwin._graphics.TurnOffCrop();
            }
        }

		internal virtual void Activate()
		{
            // Activating twice does nothing, so ActivatedEvents(true) fires once per activation.
            if (_active)
            {
				return;
            }

			_active = true;

			if (_type == ButtonType.Panel)
			{
				PanelActivate();
            }

			_mwin.RenderNeeded();

			if (ActivatedEvents != null)
			{
				ActivatedEvents(true);
			}
        }

		internal virtual void Deactivate()
		{
			// The type-specific teardown and InputDeactivate always run, even if the button was
			// not active. Only the event and the redraw depend on _active.
			switch (_type)
			{
				case ButtonType.TextEdit:
					TextEditDeactivate();
					break;
				case ButtonType.List:
					ListClose(false, true);
					break;
				case ButtonType.Panel:
					PanelDeactivate();
					break;
				default:
					break;
			}

			InputDeactivate();

			if (_active)
			{
				_active = false;
				_mwin.RenderNeeded();

				if (ActivatedEvents != null)
				{
					ActivatedEvents(false);
				}
			}

        }

		internal void Enable()
		{
			if (_enabled)
			{
				return;
			}

			// Guards against re-entry. HandleMouseMove below may call Enable again before this
			// call finishes.
			if (_inEnableFunc)
			{
				return;
			}

			_inEnableFunc = true;

			_enabled = true;

			if (IsShown())
			{
				if (_mwin != null && _window != null)
				{
                    // If the cursor is already over a button that was just enabled, a mouse move
                    // is replayed so it can become active without the pointer moving.
                    if (_mwin.IsMouseViewportCursorInArea(_actualArea))
                    {
                        _window.HandleMouseMove();
                    }
				}
			}

            if (_mwin != null)
            {
				_mwin.RenderNeeded();
			}

			_inEnableFunc = false;
		}

		internal void Disable()
		{
			if (!_enabled)
			{
				return;
			}

			// A button is deactivated before it is disabled, so a disabled button is never left
			// active.
			if (_active)
			{
				Deactivate();
			}

			_enabled = false;
            _mwin.RenderNeeded();
        }

        //
        // Navigate between buttons in a window (use keyboard)
        //

        internal bool IsATabStop()
		{
			if (!IsEnabled())
			{
				return false;
			}

            if (!IsShown())
            {
                return false;
            }

			if (!IsNavigatable())
			{
				return false;
			}

            // Without a controller, a push button with no callback is skipped by tab, because
            // activating it would do nothing.
            if (_type == ButtonType.PushButton)
			{
				if (_window != null)
				{
					if (_window.GetController(false) == null)
					{
						if (!HasCallback(true))
						{
							return false;
						}
					}
				}
			}

			if (_type == ButtonType.Text)
			{
				return false;
			}

			if (_type == ButtonType.Frame)
			{
				return false;
			}
            
            if (_type == ButtonType.Script)
            {
				ScriptButton regular = this as ScriptButton;
                if (regular != null)
				{
					if (regular.CanHandleInput() == false)
					{
						return false;
					}
				}
            }

			if (_type == ButtonType.Graph)
			{
				return false;
			}

			if (_type == ButtonType.Pie)
			{
				return false;
			}

			return true;
		}

		public Button GetPrevButton()
		{
			int num = GetButtonNumberInGroup();
			if (num < 0)
			{
				return null;
			}

			if (num == 0)
			{
                return null;
            }

			return _group._buttons[num - 1];
        }

		public Button GetNextButton()
		{
			int num = GetButtonNumberInGroup();
			if (num < 0)
			{
				return null;
			}

			// The last button in the group, or one not found in it, has no next button.
			if (num >= _group._buttons.Count - 1)
			{
				return null;
			}

			return _group._buttons[num + 1];
        }

        public int GetButtonNumberInGroup()
		{
			if (_group == null)
			{
				Log.Error("No group.");
				return -1;
			}

			int num;
			int count = _group._buttons.Count;

			for (num = 0; num < count; num++)
			{
				if (_group._buttons[num] == this)
				{
					return num;
				}
			}

			Log.Error("Could not find ourself in group.");
			return -1;
        }

		//
		// Checkboxes
		//

		//
		// Button related functions
		//

		void CheckboxReset()
		{
			_checked = false;
            _checkboxTextXpos = 0;
			_setup = true;
        }

		public void CheckboxSet(bool check, bool callCallback = false)
		{
			if (_type != ButtonType.Checkbox)
			{
				Log.Error("Button " + _id + " is not a checkbox.");
				return;
			}

			// This condition can never be true, so any bool passes.
			if (check == true && check != true)
			{
				Log.Error("Invalid check parameter:  [" + check + " ]");
				return;
			}

			if (_leftArrow || _rightArrow)
			{
				Log.Error("Arrows must be false");
			}

			_checked = check;

			// The stored setting is written as 1 or 0 for numeric types, matching the > 0 test
			// used when reading it back.
			if (_regVar.VarType == RegVarType.Bool)
			{
				if (_regVar.BoolVar != null)
				{
					_regVar.BoolVar.Value = check;
				}
			}
			else if (_regVar.VarType == RegVarType.SByte)
			{
				if (_regVar.SByteVar != null)
				{
					_regVar.SByteVar.Value = (sbyte)(check ? 1 : 0);
				}
			}
			else if (_regVar.VarType == RegVarType.Byte)
			{
				if (_regVar.ByteVar != null)
				{
					_regVar.ByteVar.Value = (byte)(check ? 1 : 0);
				}
			}
			else if (_regVar.VarType == RegVarType.Int)
			{
				if (_regVar.IntVar != null)
				{
					_regVar.IntVar.Value = check ? 1 : 0;
				}
			}

            // When no callback is called, the update-var callback runs instead, so the stored
            // setting's listener still hears about the change.
            if (callCallback && HasCallback(false))
            {
                CallbackInfo info = FillCallbackInfo();
                info.CheckboxChecked = check;
                CallCallback(info);
            }
            else
			{
				CallUpdateVarCallbackWithChecks();
			}
        }

        //
        // Use to avoid calling UpdateVarCallback
        //

		public void CheckboxSetSelAndUpdateCallback<T>(T sel, UpdateVarCallback cb)
		{
			// The update-var callback is cleared for this one set and then restored. This keeps
			// the initial value from being reported as a user change.
			SetUpdateVarCallback(null);
			CheckboxSetGeneric(sel, false);
			SetUpdateVarCallback(cb);
		}

		//
		// t should be a supported variable (not a pointer to it)
		//

		private void CheckboxSetGeneric<T>(T sel, bool callCallback)
		{
			// A null sel throws here, because GetType is called on it.
			Type t = sel.GetType();
			TypeCode type = Type.GetTypeCode(t);

			switch (type)
			{
				case TypeCode.Boolean:
					// Numeric values count as checked only when above zero, so negative values
					// read as unchecked.
					CheckboxSet((bool)(object)sel, callCallback);
					break;
				case TypeCode.Byte:
					CheckboxSet((byte)(object)sel > 0, callCallback);
					break;
				case TypeCode.SByte:
					CheckboxSet((sbyte)(object)sel > 0, callCallback);
					break;
				case TypeCode.Int32:
					CheckboxSet((int)(object)sel > 0, callCallback);
					break;
				default:
					Log.Error("Unsupported type:" + sel.GetType());
					break;
			}
		}

		private void CheckboxRegisterBoolVariable(BoolHolder regVar, bool callCallback)
		{
			if (_type != ButtonType.Checkbox)
			{
				return;
			}

			if (RegisterBoolVariable(regVar) == false)
			{
				return;
			}

			CheckboxSet(regVar.Value, callCallback);
		}

		private void CheckboxRegisterIntVariable(IntHolder regVar, bool callCallback)
		{
			if (_type != ButtonType.Checkbox)
			{
				return;
			}

			if (RegisterIntVariable(regVar, 1) == false)
			{
				return;
			}

			CheckboxSet(regVar.Value > 0, callCallback);
		}

		private void CheckboxRegisterSByteVariable(SByteHolder regVar, bool callCallback)
		{
			if (_type != ButtonType.Checkbox)
			{
				return;
			}

			if (RegisterSByteVariable(regVar) == false)
			{
				return;
			}

			CheckboxSet(regVar.Value > 0, callCallback);
		}

		private void CheckboxRegisterSByteVariable(ByteHolder regVar, bool callCallback)
		{
			if (_type != ButtonType.Checkbox)
			{
				return;
			}

			if (RegisterByteVariable(regVar) == false)
			{
				return;
			}

			CheckboxSet(regVar.Value > 0, callCallback);
		}


		public bool CheckboxGet()
		{
			return _checked;
		}

		///<summary>
		///Render text, calculate where the checkbox would go (this gets called BEFORE we render the checkbox button - to save space for the text) in
		///checkbox text x pos
		///</summary>
		private void CheckboxRenderText(Textures.State state)
		{
			Font font;

			if (!HasText(0))
			{
				// No text, don't need to render this, we are just going to render the checkbox button
				return;
			}

			font = GetTextFont();
			if (font == null)
			{
				return;
			}

			MWin.LayoutSettings setting = GetLayoutSettings();
			float checkW = setting.CheckW;
            float checkXMargin = setting.CheckXMargin;
            float textXGap = setting.CheckTextXGap;
			float margin = _textXMargin;

			// All layout sizes are scaled by the same widescreen ratio used in
			// CheckboxRenderButton, so the space kept for the text matches where the checkbox is
			// drawn.
			if (_window != null && _window._autoResizeOn && _mwin._window._xWidescreenRatio != 1.0f)
            {
				checkW *= _mwin._window._xWidescreenRatio;
				checkXMargin *= _mwin._window._xWidescreenRatio;
                textXGap *= _mwin._window._xWidescreenRatio;
				margin *= _mwin._window._xWidescreenRatio;
			}

			float xCheckboxWithGapWidth = checkW + checkXMargin + textXGap;

			switch (_textAlign)
			{
				case Font.TextAlign.Left:
					_actualArea.W -= xCheckboxWithGapWidth;
					// For left-aligned text, the text is shifted right past the checkbox.
					// Subtracting the margin here offsets the text margin so the gap stays as set
					// in the layout.
					_actualArea.X += xCheckboxWithGapWidth - margin;
					RenderNormalOrMultilineText();
					_actualArea.X -= xCheckboxWithGapWidth - margin;
					_actualArea.W += xCheckboxWithGapWidth;
					break;
				case Font.TextAlign.Center:
                    // For centred text, room for the checkbox is taken from both sides so the text
                    // stays centred. The area is put back exactly afterwards, so the subtractions
                    // and additions must stay paired.
                    _actualArea.W -= xCheckboxWithGapWidth + xCheckboxWithGapWidth;
                    _actualArea.X += xCheckboxWithGapWidth;

					// Record next text position

					if (_texts[1].GetTextLengthOrZero() > _texts[0].GetTextLengthOrZero())
					{
						font.RecordNextTextXPos(_texts[1].GetTextLengthOrZero());
					}
					else
					{
						font.RecordNextTextXPos(_texts[0].GetTextLengthOrZero());
                    }

                    RenderNormalOrMultilineText();
					// Passing -1 reads back the recorded x position after rendering. That value
					// becomes where the checkbox is drawn.
					_checkboxTextXpos = font.RecordNextTextXPos(-1);

					_actualArea.X -= xCheckboxWithGapWidth;
					_actualArea.W += xCheckboxWithGapWidth + xCheckboxWithGapWidth;
					break;
				case Font.TextAlign.Right:
					_actualArea.W -= xCheckboxWithGapWidth;
					_actualArea.X += margin;
					RenderNormalOrMultilineText();
                    _actualArea.X -= margin;
					_actualArea.W += xCheckboxWithGapWidth;
					break;
				default:
					break;
			}
		}

		void CheckboxRenderButton(Textures.State state)
		{
			Textures.StdTex tex;
			if (_checked)
			{
				tex = Textures.StdTex.CheckButton;
			}
			else
			{
				tex = Textures.StdTex.UncheckButton;
			}

            MWin.LayoutSettings setting = GetLayoutSettings();

			ColourRGBA? colour = null;
			if (_hasColour)
			{
				colour = _colour;
			}

            float checkW = setting.CheckW;
            float checkH = setting.CheckH;
            float checkXMargin = setting.CheckXMargin;
            float checkTextXGap = setting.CheckTextXGap;

            if (_window != null && _window._autoResizeOn)
            {
                if (_mwin._window._xWidescreenRatio != 1.0f)
                {
                    checkW *= _mwin._window._xWidescreenRatio;
                    checkXMargin *= _mwin._window._xWidescreenRatio;
                    checkTextXGap *= _mwin._window._xWidescreenRatio;
                }

                // Only the height is scaled by the narrow-screen ratio. The widths and margins use
                // the widescreen ratio.
                if (_mwin._window._yNarrowscreenRatioForGUI != 1.0f)
                {
                    checkH *= _mwin._window._yNarrowscreenRatioForGUI;
				}
            }

            if (HasText(0))
			{
				float xMin = _actualArea.X + checkXMargin;
				float xMax = _actualArea.X + _actualArea.W - checkW - checkXMargin;
				float xPos;

				// Where to put the checkbox button

				switch (_textAlign)
				{
					case Font.TextAlign.Left:
						xPos = xMin;
						break;
					case Font.TextAlign.Center:
						// _checkboxTextXpos is only filled in when centred text is rendered
						// (CheckboxRenderText). While it is still 0 the checkbox is not drawn this
						// frame, and it appears on a later frame.
						if (_checkboxTextXpos == 0)
						{
							// We need to wait for another frame
							return;
						}

                        // The checkbox goes just right of the centred text. It is then clamped so
                        // it stays inside the area with its margin on both sides.
                        xPos = _checkboxTextXpos + checkTextXGap;
                        if (xPos > xMax)
						{
                            xPos = xMax;
                        }

                        if (xPos < xMin)
                        {
                            xPos = xMin;
                        }
                        break;
					case Font.TextAlign.Right:
						xPos = xMax;
						break;
					default:
						xPos = xMin;
						break;
				}

                _mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(tex), state, xPos, _actualArea.Y + (_actualArea.H / 2) - (checkH / 2), checkW, checkH, colour);
                return;
            }
            else
			{
				_mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(tex), state, _actualArea.X + (_actualArea.W / 2) - (checkW / 2), _actualArea.Y + (_actualArea.H / 2) - (checkH / 2), checkW, checkH, colour);
			}
		}

		void CheckboxHandleMouseButtonPressed(sbyte button, bool down)
		{
			// Only the primary button (0) toggles, and only on press. Release is ignored, so one
			// click gives one toggle.
			if (button != 0)
			{
				return;
			}

			if (!down)
			{
				return;
			}

			CheckboxSet(!_checked, true);
		}

		bool CheckboxHandleMouseButtonDoubleClicked(sbyte button)
		{
            if (button != 0)
			{
				return false;
			}

            CheckboxSet(!_checked, true);
			return true;
        }

		bool CheckboxHandleKeyDown(Key keyIn)
		{
			if (keyIn == Key.Enter || keyIn == Key.Space)
			{
				CheckboxSet(!_checked, true);
				return true;
            }

			return false;
		}

		bool CheckboxProcessControllerInput(MWin.ControllerInputData data)
		{
			switch (data.Action)
            {
				case MWin.ControllerAction.Primary:
				case MWin.ControllerAction.Up:
				case MWin.ControllerAction.Down:
					// A, Up and Down all toggle on press only. The release still returns true, so
					// the input counts as handled.
					if (data.ButtonDown)
					{
						CheckboxHandleKeyDown(Key.Enter);
					}
					return true;
                default:
					return false;
            }
        }

		//
		// Choice button
		//

		void ChoiceReset()
		{
            // HighlightedItem starts at -1, meaning no item is highlighted.
            _choiceInfo = new ChoiceInfo
            {
				HighlightedItem = -1
            };

            _setup = true;
		}

		//
		// Use this before choices
		//

		public void ChoiceUseArrows(bool useArrows, bool textNumToUse)
		{
			if (_choiceInfo == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			if (_choiceInfo.UseArrows == useArrows)
			{
				return;
			}

			_choiceInfo.UseArrows = useArrows;

			ChoiceUpdateArrows();
		}

		public bool ChoiceIsUsingArrows()
		{
            if (_type != ButtonType.Choice)
			{
				return false;
			}

			return _choiceInfo.UseArrows;
		}

		private void ChoiceUpdateArrows()       // Check what we should show, if arrows are turned on
		{
			if (_choiceInfo == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			if (_choiceInfo.UseArrows)
			{
				if (_enabled && _shown)
				{
					// An arrow is shown only when there is a neighbouring entry in that direction.
					// Example: Num = 3, Sel = 2 shows the left arrow only.
					if (_choiceInfo.Sel > 0)
					{
						_leftArrow = true;
					}
					else
					{
						_leftArrow = false;
					}

					if (_choiceInfo.Sel < _choiceInfo.Num - 1)
					{
						_rightArrow = true;
					}
					else
					{
						_rightArrow = false;
					}
				}
				else
				{
					_leftArrow = false;
					_rightArrow = false;
				}
			}
			else
			{
				_leftArrow = false;
				_rightArrow = false;
			}
		}

		public void ChoiceRenderUsingButtons(bool renderUsingButtons = true, Margin? buttonsMargin = null)
		{
			if (_choiceInfo == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			_choiceInfo.RenderUsingButtons = renderUsingButtons;
			_choiceInfo.RenderUsingButtonsMargin = buttonsMargin;
		}

		//
		// Before we render - take all texts, go thru them, find all widths and center positions of each of those
		// We don't need to do it during render, save some time (redo this if user changed values). We do not recalculate during render, because it is done in Setup.
		//

		public void ChoiceSetTexts(int numEntries, TextContainer[] texts)
		{
			if (_choiceInfo == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			if (texts == null)
			{
				Log.Error("Null texts: " + _id);
				return;
			}

			if (texts.Length == 0)
			{
				Log.Error("invalid num in list: " + texts.Length + " (ID: " + _id + ")");
				return;
			}

			// numEntries may be lower than the array length, so only the first numEntries texts
			// are used.
			if (texts.Length < numEntries)
			{
				Log.Error("Not enought texts: " + texts.Length + " (ID: " + _id + ")");
				return;
			}

			// Setup first item

			_choiceInfo.Sel = 0;
			_choiceInfo.Num = numEntries;
			_choiceInfo.TextsCb = null;
			_choiceInfo.Texts = texts;
			_choiceInfo.StringsCb = null;
			_choiceInfo.Strings = null;
            _choiceInfo.LangSet = false;
			SetTextLanguageToken(null);  // See code where this is tested for expiln

			_setup = true;

			ChoiceTextsWereUpdated();
			ChoiceUpdateArrows();
		}

		public void ChoiceSetStrings(int numEntries, string[] strs)
		{
			if (_choiceInfo == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			if (strs == null)
			{
				Log.Error("Null strings: " + _id);
				return;
			}

			if (strs.Length == 0)
			{
				Log.Error("invalid num in list: " + strs.Length + " (ID: " + _id + ")");
				return;
			}

			if (strs.Length < numEntries)
			{
				Log.Error("Not enought strings: " + strs.Length + " (ID: " + _id + ")");
				return;
			}

			// Setup first item

			_choiceInfo.Sel = 0;
			_choiceInfo.Num = numEntries;
			_choiceInfo.TextsCb = null;
			_choiceInfo.Texts = null;
			_choiceInfo.StringsCb = null;
			_choiceInfo.Strings = strs;
            _choiceInfo.LangSet = false;
			SetTextLanguageToken(null); // See code where this is tested for expiln

			_setup = true;
			
			ChoiceTextsWereUpdated();
			ChoiceUpdateArrows();
		}

		public void ChoiceSetTexts(TextContainer[] texts)
		{
			if (_choiceInfo == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			if (texts == null)
			{
				Log.Error("Null texts: " + _id);
				return;
			}

			ChoiceSetTexts(texts.Length, texts);
		}

		public void ChoiceSetStrings(string[] strs)
		{
			if (_choiceInfo == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			if (strs == null)
			{
				Log.Error("Null strings: " + _id);
				return;
			}

			ChoiceSetStrings(strs.Length, strs);
		}

		public void ChoiceSetTextsCallback(int num, MWin.TextsCB callback)
		{
			if (_choiceInfo == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			if (num <= 0)
			{
				Log.Error("invalid num entries: " + num);
				return;
			}

			if (callback == null)
			{
				Log.Error("Null callback: " + _id);
				return;
			}

			// Setup first item

			_choiceInfo.Sel = 0;
			_choiceInfo.Num = num;
			_choiceInfo.Strings = null;
			_choiceInfo.StringsCb = null;
			_choiceInfo.Texts = null;
			_choiceInfo.TextsCb = callback;
            _choiceInfo.LangSet = false;
			SetTextLanguageToken(null); // See code where this is tested for expiln

			_setup = true;

			ChoiceTextsWereUpdated();
			ChoiceUpdateArrows();
		}

		public void ChoiceSetStringsCallback(int num, MWin.StringsCB callback)
		{
			// Unlike the other setters, this one and ChoiceSetStringsLanguageToken do not check
			// _choiceInfo for null.
			if (num <= 0)
			{
				Log.Error("invalid num entries: " + num);
				return;
			}

			if (callback == null)
			{
				Log.Error("Null callback: " + _id);
				return;
			}

			// Setup first item

			_choiceInfo.Sel = 0;
			_choiceInfo.Num = num;
			_choiceInfo.Strings = null;
			_choiceInfo.StringsCb = callback;
			_choiceInfo.Texts = null;
			_choiceInfo.TextsCb = null;
            _choiceInfo.LangSet = false;
			SetTextLanguageToken(null); // See code where this is tested for expiln

			_setup = true;

			ChoiceTextsWereUpdated();
			ChoiceUpdateArrows();
		}

		public void ChoiceSetStringsLanguageToken(int num, string token)
		{
			if (num <= 0)
			{
				Log.Error("invalid num: " + num + " (ID: " + _id + ")");
				return;
			}

			if (StringExtensions.HasContent(token) == false)
			{
				Log.Error("Null token (" + _id + ")");
				return;
			}

			// Setup first item

			_choiceInfo.Sel = 0;
			_choiceInfo.Num = num;
			_choiceInfo.TextsCb = null;
			_choiceInfo.Texts = null;
			_choiceInfo.StringsCb = null;
			_choiceInfo.Strings = null;
			_choiceInfo.LangSet = true;
			SetTextLanguageToken(token); // See code where this is tested for expiln

			_setup = true;

			ChoiceTextsWereUpdated();
			ChoiceUpdateArrows();
		}

		internal void ChoicePositionUpdated()      // Button's x, w, y y were updated
		{
			ChoiceTextsWereUpdated();
        }

        public void ChoiceAdjustWidthsUsingTextsWidths(bool adjust = true)  // Instead of dividing it up into normal widths, give each button width depending on it's text width
        {
			if (_choiceInfo == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			_choiceInfo.AdjustWidthsUsingTextsWidths = adjust;
			ChoiceTextsWereUpdated();
        }

		// Internal
		private void ChoiceTextsWereUpdated()     // Called when texts are modified (strings, font or scale), recalculates original width of every button (based on text width) - runs when button setup is done or updated
		{
			if (_choiceInfo == null)
			{
				return;
			}

			if (_choiceInfo.AdjustWidthsUsingTextsWidths == false)
			{
				_choiceInfo.Widths = null;
				return;
			}

			if (_choiceInfo.Num <= 0)
			{
				_choiceInfo.Widths = null;
				return;
			}

			// Get font and color

			UpdateTextFontColourAndScale();

			Font f = GetTextFont();
			if (f == null)
			{
				_choiceInfo.Widths = null;
				return;
			}

			//
			// Resize choice buttons to be proportional to their width
			//

			_choiceInfo.Widths = new float[_choiceInfo.Num];

			// Sum of the raw text widths, used as the divisor when scaling each width to the
			// button area. It must be above zero to be divided by.
			float widthsTenAdded = 0;

			for (int i=0; i<_choiceInfo.Num; i++)
			{
				string str = ChoiceGetTextForEntry(i);
				// A missing text for any entry drops all proportional widths, so
				// ChoiceGetItemWidth falls back to even division for every item.
				if (str.IsEmpty())
				{
                    Log.Error("No text for entry: " + i);
					_choiceInfo.Widths = null;
					return;
				}

				_choiceInfo.Widths[i] = f.GetStringWidth(str);

				widthsTenAdded += _choiceInfo.Widths[i];
			}

			if (widthsTenAdded <= 0)
			{
				Log.ErrorInternalError();
				_choiceInfo.Widths = null;
				return;
			}

			// With SelHasExtraWidth, a quarter of an even share (W / Num * 0.25) is given to the
			// selected item on top of its proportional width, and the other items share W minus
			// that quarter. Example: W = 400, Num = 4, text widths 50, 50, 100, 100 (sum 300), Sel
			// = 0: onePart = 25, item 0 = 25 + 50*400/300 = 91.7, item 2 = 100*375/300 = 125. The
			// total is not exactly W, because the selected item's own share still uses the full W.
			for (int i = 0; i < _choiceInfo.Num; i++)
			{
                if (_choiceInfo.SelHasExtraWidth)
				{
					float onePart = _actualArea.W / _choiceInfo.Num * 0.25f;

					if (i == _choiceInfo.Sel)
					{
						_choiceInfo.Widths[i] = onePart + (_choiceInfo.Widths[i] * _actualArea.W / widthsTenAdded);
					}
					else
					{
						_choiceInfo.Widths[i] = (_choiceInfo.Widths[i] * (_actualArea.W - onePart) / widthsTenAdded);
                    }
				}
				else
				{
					// Each item gets its text width scaled so all items fill the button width.
					// Example: widths 50, 50, 100 and W = 400 give 100, 100, 200.
					_choiceInfo.Widths[i] = (_choiceInfo.Widths[i] * _actualArea.W / widthsTenAdded);
                }
			}
		}

		string ChoiceGetTextForEntry(int item)
		{
			if (_choiceInfo.TextsCb != null)
			{
				TextContainer cont = _choiceInfo.TextsCb(item, this);
				return cont != null ? cont.Text : null;
			}

			if (_choiceInfo.Texts != null)
			{
				return _choiceInfo.Texts[item] != null ? _choiceInfo.Texts[item].Text : null;
            }

			if (_choiceInfo.StringsCb != null)
			{
				return _choiceInfo.StringsCb(item, this);
			}

			if (_choiceInfo.Strings != null)
			{
				return _choiceInfo.Strings[item];
			}

			// Language-token entries are looked up by the token number set through
			// SetTextLanguageToken, using the item index.
			if (_choiceInfo.LangSet)
			{
                return Languages.LS(_langTokenNum, item)?.Text;
			}

			return null;
		}

		public int ChoiceGetNumItems()
		{
			return _choiceInfo.Num;
		}

        ///<summary>
        ///Sel - selection
        ///</summary>
        public void ChoiceSetSel(int sel)
		{
			ChoiceSetSel(sel, 0);
		}

        ///<summary>
        ///Sel - selection
        ///</summary>
        public void ChoiceSetSel(bool sel)
		{
			ChoiceSetSel(sel ? 1 : 0, 0);
		}

        //
        // callCallback
        // 0 - do not call callback
        // 1 - call callback whenever we are called (even if nothing changed)
        // 2 - call callback only if sel changed
        //

        ///<summary>
        ///Use to avoid calling UpdateVarCallback
        ///</summary>
        public void ChoiceSetSelAndUpdateCallback<T>(T sel, UpdateVarCallback cb, bool callCallback = false)
		{
			SetUpdateVarCallback(null);
			ChoiceSetSelGeneric(sel, callCallback ? (sbyte)1 : (sbyte)0);
			SetUpdateVarCallback(cb);
		}

		///<summary>
		///T should be a supported variable (not a pointer to it)
		///</summary>
        private void ChoiceSetSelGeneric<T>(T sel, sbyte callCallback)
		{
			Type t = sel.GetType();
			TypeCode type = Type.GetTypeCode(t);


			switch (type)
			{
                case TypeCode.Boolean:
					ChoiceSetSel((bool)(object)sel, callCallback);
					break;
				case TypeCode.Byte:
					ChoiceSetSel(((byte)(object)sel), callCallback);
					break;
				case TypeCode.SByte:
					ChoiceSetSel(((sbyte)(object)sel), callCallback);
					break;
				case TypeCode.Int16:
					ChoiceSetSel(((short)(object)sel), callCallback);
					break;
				case TypeCode.UInt16:
					ChoiceSetSel(((ushort)(object)sel), callCallback);
					break;
				case TypeCode.Int32:
					ChoiceSetSel(((int)(object)sel), callCallback);
					break;
				default:
					Log.Error("Unsupported type:" + sel.GetType());
					break;
			}
		}

		///<summary>
		///Sel - selection
		///</summary>
		public void ChoiceSetSel(int sel, sbyte callCallback)
		{
			// -1 is allowed for no selection. With arrows on, it takes no entry from the texts or
			// strings arrays.
			if (sel < -1 || sel >= _choiceInfo.Num)
			{
				Log.Error("invalid sel : " + sel);
				return;
			}

			int oldSel = _choiceInfo.Sel;

			_choiceInfo.Sel = sel;

			if (_choiceInfo.UseArrows)
			{
				if (_choiceInfo.TextsCb != null)
				{
					SetText(_choiceInfo.TextsCb(_choiceInfo.Sel, this));
				}
				else if (_choiceInfo.Texts != null && _choiceInfo.Sel >= 0)
				{
					SetText(_choiceInfo.Texts[_choiceInfo.Sel]);
				}
				else if (_choiceInfo.StringsCb != null)
				{
					SetText(_choiceInfo.StringsCb(_choiceInfo.Sel, this));
				}
				else if (_choiceInfo.Strings != null && _choiceInfo.Sel >= 0)
				{
					SetText(_choiceInfo.Strings[_choiceInfo.Sel]);
				}
				else if (_choiceInfo.LangSet)
				{
					SetText(Languages.LS(_langTokenNum, _choiceInfo.Sel));
				}
				else
				{
					SetText("");
				}

				ChoiceUpdateArrows();
			}

			// With the extra selection width, widths depend on Sel, so they are rebuilt after each
			// change.
			if (_choiceInfo.SelHasExtraWidth)
			{
				ChoiceTextsWereUpdated();
            }

			if (_regVar.VarType == RegVarType.Bool)
			{
				if (_regVar.BoolVar != null)
				{
					_regVar.BoolVar.Value = sel > 0;
				}
			}
			else if (_regVar.VarType == RegVarType.SByte)
			{
				if (_regVar.SByteVar != null)
				{
					// Narrow stored types take a plain cast of sel, so a value beyond their range
					// wraps.
					_regVar.SByteVar.Value = (sbyte)sel;
				}
			}
			else if (_regVar.VarType == RegVarType.Byte)
			{
				if (_regVar.ByteVar != null)
				{
					_regVar.ByteVar.Value = (byte)sel;
				}
			}
			else if (_regVar.VarType == RegVarType.Int)
			{
				if (_regVar.IntVar != null)
				{
					_regVar.IntVar.Value = sel;
				}
			}
			else if (_regVar.VarType == RegVarType.Short)
			{
				if (_regVar.ShortVar != null)
				{
					_regVar.ShortVar.Value = (short)sel;
				}
			}

			// Mode 2 turns into mode 0 when the selection did not change, so the callback runs
			// only on real changes.
			if (callCallback == 2)
			{
				if (sel == oldSel)
				{
					callCallback = 0;
				}
			}

            if (callCallback > 0 && HasCallback(false))
            {
                CallbackInfo info = FillCallbackInfo();
                info.ChoiceSel = sel;
				info.ChoiceHighlighting = false;
                CallCallback(info);
            }
            else
			{
				CallUpdateVarCallbackWithChecks();
			}
        }

        ///<summary>
        ///Sel - selection
        ///</summary>
        public void ChoiceSetSel(bool sel, sbyte callCallback)
		{
			ChoiceSetSel(sel ? 1 : 0, callCallback);
		}

		///<summary>
		///Sel - selection
		///</summary>
		public int ChoiceGetSel()
		{
			if (_type != ButtonType.Choice)
			{
				Log.Error("Not a choice button.");
				return 0;
			}

			return _choiceInfo.Sel;
		}

		///<summary>
		///Sel - selection
		///</summary>
		public bool ChoiceGetSelBool()
		{
			if (_type != ButtonType.Choice)
			{
				Log.Error("Not a choice button.");
				return false;
			}

			// Values other than 0 and 1 are logged, but any positive value still returns true.
			if (_choiceInfo.Sel != 0 && _choiceInfo.Sel != 1)
			{
				Log.Error("Not a bool value: " + _choiceInfo.Sel);
			}

			return _choiceInfo.Sel > 0;
        }

		///<summary>
		///Sel - selection
		///</summary>
		public sbyte ChoiceGetSelSByte()
		{
			if (_type != ButtonType.Choice)
			{
				Log.Error("Not a choice button.");
				return 0;
			}

			// Out-of-range values are logged and then truncated by the cast anyway.
			if (_choiceInfo.Sel < sbyte.MinValue || _choiceInfo.Sel > sbyte.MaxValue)
			{
				Log.Error("Not a sbyte value: " + _choiceInfo.Sel);
			}

			return (sbyte)_choiceInfo.Sel;
        }

		///<summary>
		///Sel - selection
		///</summary>
		public short ChoiceGetSelShort()
		{
			if (_type != ButtonType.Choice)
			{
				Log.Error("Not a choice button.");
				return 0;
			}

			if (_choiceInfo.Sel < short.MinValue || _choiceInfo.Sel > short.MaxValue)
			{
				Log.Error("Not a short value: " + _choiceInfo.Sel);
			}

			return (short)_choiceInfo.Sel;
        }

		///<summary>
		///Register bool variable that determines the float val for this settings button (choice has to be true/false to handle this)
		///</summary>
		public void ChoiceRegisterBoolVariable(BoolHolder regVar, bool callCallback = false)
		{
			if (_type != ButtonType.Choice)
			{
				Log.Error("Not a choice button.");
				return;
			}

			if (RegisterBoolVariable(regVar) == false)
			{
				return;
			}

			if (regVar != null)
			{
				// The choice is set from the registered value after registering, so the on-screen
				// selection matches the stored setting.
				ChoiceSetSel(regVar.Value ? 1 : 0, callCallback ? (sbyte)1 : (sbyte)0);
			}
		}

		public void ChoiceRegisterSByteVariable(SByteHolder regVar, bool callCallback = false)
		{
			if (_type != ButtonType.Choice)
			{
				return;
			}

			if (RegisterSByteVariable(regVar) == false)
			{
				return;
			}

			if (regVar != null)
			{
				ChoiceSetSel(regVar.Value, callCallback ? (sbyte)1 : (sbyte)0);
			}
		}

		public void ChoiceRegisterByteVariable(ByteHolder regVar, bool callCallback = false)
		{
			if (_type != ButtonType.Choice)
			{
				return;
			}

			if (RegisterByteVariable(regVar) == false)
			{
				return;
			}

			if (regVar != null)
			{
				ChoiceSetSel(regVar.Value, callCallback ? (sbyte)1 : (sbyte)0);
			}
		}

		public void ChoiceRegisterIntVariable(IntHolder regVar, bool callCallback = false)
		{
			// Unlike the other register methods, this one and the short one do not check that the
			// button is a choice.
			if (RegisterIntVariable(regVar, 1) == false)
			{
				return;
			}

			if (regVar != null)
			{
				ChoiceSetSel(regVar.Value, callCallback ? (sbyte)1 : (sbyte)0);
			}
		}

		public void ChoiceRegisterShortVariable(ShortHolder regVar, bool callCallback = false)
		{
			if (RegisterShortVariable(regVar, 1) == false)
			{
				return;
			}

			if (regVar != null)
			{
				ChoiceSetSel(regVar.Value, callCallback ? (sbyte)1 : (sbyte)0);
			}
		}

		/// <summary>
		/// Include callbacks from possibly highlighting choice items to the Callback
		/// </summary>
		/// <param name="wantHighlightCallbacks"></param>
		public void ChoiceWantHighlightCallbacks(bool wantHighlightCallbacks)
		{
            _choiceInfo.WantHighlightCallbacks = wantHighlightCallbacks;
		}

        public void ChoiceGiveSelectedItemExtraWidth(bool selHasExtraWidth = true)
        {
            // True turns the extra width on with a multiplier of 2. False turns it off.
            ChoiceSetSelectionExtraWidthMultiplier(selHasExtraWidth ? 2.0f : 1.0f);
        }

		public void ChoiceSetSelectionExtraWidthMultiplier(float selExtraWidthMult = 2.0f)
		{
			// A multiplier of 1 or less turns the extra width off. Any multiplier above 1 gets the
			// doubled layout, since only 2 is handled.
			if (selExtraWidthMult > 1.0)
			{
				if (selExtraWidthMult != 2.0f)
				{
					Log.Error("Not supported yet for other sizes (can be).");
				}

				_choiceInfo.SelHasExtraWidth = true;
				_choiceInfo.SelExtraWidthMult = selExtraWidthMult;
			}
			else
			{
				_choiceInfo.SelHasExtraWidth = false;
                _choiceInfo.SelExtraWidthMult = 0;
            }

			ChoiceTextsWereUpdated();
        }

		///<summary>
		///Get screen coordinates for onscreen button of a specific value in this group
		///</summary>
		public void ChoiceGetPartArea(int part, out float x, out float w)
		{
			// An out-of-range part is clamped rather than rejected, so x and w are always
			// assigned.
			if (part >= ChoiceGetNumItems())
			{
				Log.Error("Bad part:" + part);
				part = ChoiceGetNumItems() - 1;
			}

			if (part < 0)
			{
				Log.Error("Bad part:" + part);
				part = 0;
			}

			x = _actualArea.X;
            w = 0;

			// The loop walks items left to right. It adds each width before the wanted part to x,
			// and leaves w as the part's own width.
			for (int i=0; i <= part; i++)
			{
				w = ChoiceGetItemWidth(i);

				if (i < part)
				{
					x = x + w;
				}
			}
        }

        ///<summary>
        ///Get screen coordinates for onscreen button of active selection in this group
        ///</summary>
        public void ChoiceGetSelectedPartArea(out float x, out float w)
		{
			ChoiceGetPartArea(ChoiceGetSel(), out x, out w);
        }

        ///<summary>
        ///Render click areas for border boxes (if invisible), or arrows (if active). This is a CT_Choice only function.
        ///</summary>
        void ChoiceRenderBacks(Textures.State state)
        {
			if (_choiceInfo.UseArrows)
			{
                ChoiceArrowsDraw(state);
            }
            else
			{
                ChoiceBoxesDraw(state);
            }
        }

		private float ChoiceGetItemWidth(int item)
		{
			// With zero or one entry the single item covers the whole area. This also avoids
			// dividing by a zero Num.
			if (_choiceInfo.Num <= 1)       // This is actually an error
			{
				return _actualArea.W;
			}

			// Proportional widths, when present, win over the even split. They are rebuilt by
			// ChoiceTextsWereUpdated whenever texts, position, selection width or the adjust flag
			// change.
			if (_choiceInfo.Widths != null)
			{
				return _choiceInfo.Widths[item];
			}

            if (_choiceInfo.SelHasExtraWidth)
            {
                if (item == _choiceInfo.Sel)
                {
                    // Without proportional widths, the selected item takes two shares of Num + 1.
                    // Example: W = 300, Num = 2: the selected item is 200 and the other is 100.
                    return _actualArea.W / (_choiceInfo.Num + 1) * 2.0f;
                }
                else
                {
                    return _actualArea.W / (_choiceInfo.Num + 1);
                }
            }
            else
            {
                return _actualArea.W / _choiceInfo.Num;
            }
		}


	}
}

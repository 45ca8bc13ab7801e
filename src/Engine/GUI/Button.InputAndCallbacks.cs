/*
 * Draws a choice control either as a row of adjacent boxes or as one value between left and right
 * arrows. It also routes mouse, keyboard, wheel and controller events to per-type handlers and
 * registers and invokes button callbacks. Each public Handle/Process entry point first runs a
 * Should* guard on the _setup, _active, _shown and _enabled flags, then switches on _type. Choice
 * selection changes from mouse, keys and controller all go through ChoiceSetSel(item, 2). In
 * CallCallback a window controller takes precedence over the direct callback slots. Calls into
 * user code are bracketed by FillStillExistsCheckInfo and DoWeStillExist, because a callback may
 * tear down the button or menu.
 */
using System;
using System.Collections.Generic;

using FontNum = System.Int32;
using ImageNum = System.Int32;

namespace Engine.GUI {
	public partial class Button {

		/// <summary>
		/// Lays items out left to right from _actualArea.X, each as wide as ChoiceGetItemWidth
		/// returns. Each item's state is worked out here, so the passed state is only used for the
		/// single background drawn when the list is empty.
		/// </summary>
		private void ChoiceBoxesDraw(Textures.State state) {
			if (_choiceInfo.Num <= 0) {
				RenderNormalBack(state, _actualArea.X, _actualArea.Y, _actualArea.W, _actualArea.H);
				return;
			}

			// With RenderUsingButtons, _backTexButNum is swapped for the standard push-button
			// texture so RenderNormalBack draws each item as a button. The old value is restored
			// after the loop, and nothing in between returns early.
			int oldBackTexButNum = -1;
			if (_choiceInfo.RenderUsingButtons) {
				oldBackTexButNum = _backTexButNum;
				_backTexButNum = _mwin._textures.GetStandardTexButNum(Textures.StdTex.PushButton);
			}

			float itemX = _actualArea.X;
			for (int i = 0; i < _choiceInfo.Num; ++i) {
				Textures.State itemState;
				Single itemW = ChoiceGetItemWidth(i);

				// Highlight type 2 keys only on enabled and selection, ignoring _active. Type 0
				// leaves unselected items Normal unless hovered on mobile. Any other value makes
				// every unselected item High while active. Example: type 0, desktop, active,
				// enabled, Sel=1 gives item 1 Pressed and the others Normal.
				if (_mwin._settings.ChoiceHighlightType == 2) {
					if (!_enabled) {
						itemState = Textures.State.Disabled;
					} else if (_choiceInfo.Sel == i) {
						itemState = Textures.State.Pressed;
					} else {
						itemState = Textures.State.Normal;
					}
				} else if (_active && _enabled) {
					if (_choiceInfo.Sel == i) {
						itemState = Textures.State.Pressed;
					} else if (_mwin._settings.ChoiceHighlightType == 0) {
						// The hover test compares only the mouse X against the item's span; Y is
						// not checked.
						if (Platform.IsMobile() && _mwin._viewportMousePos.X >= itemX && _mwin._viewportMousePos.X < itemX + itemW) {
							itemState = Textures.State.High;
						} else {
							itemState = Textures.State.Normal;
						}
					} else {
						itemState = Textures.State.High;
					}
				} else if (!_active && _enabled) {
					if (_choiceInfo.Sel == i) {
						itemState = Textures.State.Pressed;
					} else {
						itemState = Textures.State.Normal;
					}
				} else {
					itemState = Textures.State.Disabled;
				}

				// In button mode, Pressed maps to High so the selected item uses the push-button
				// texture's highlight frame.
				if (_choiceInfo.RenderUsingButtons) {
					if (itemState == Textures.State.Pressed) {
						itemState = Textures.State.High;
					}

					// The margin insets the box: X1 and Y1 shift the origin, while X1+X2 and Y1+Y2
					// shrink the size. Example: itemX=100, itemW=80, X1=4, X2=6 draws at 104 with
					// width 70.
					if (_choiceInfo.RenderUsingButtonsMargin != null) {
						RenderNormalBack(itemState,
								itemX + _choiceInfo.RenderUsingButtonsMargin.Value.X1, 
								_actualArea.Y + _choiceInfo.RenderUsingButtonsMargin.Value.Y1,
								itemW - _choiceInfo.RenderUsingButtonsMargin.Value.X1 - _choiceInfo.RenderUsingButtonsMargin.Value.X2,
								_actualArea.H - _choiceInfo.RenderUsingButtonsMargin.Value.Y1 - _choiceInfo.RenderUsingButtonsMargin.Value.Y2);
					} else {
						RenderNormalBack(itemState, itemX, _actualArea.Y, itemW, _actualArea.H);
					}
				} else {
					RenderNormalBack(itemState, itemX, _actualArea.Y, itemW, _actualArea.H);
				}

				// Advancing by the full itemW, not the inset width, keeps later items aligned with
				// the hit testing in ChoiceGetItemFromMousePos.
				itemX += itemW;
			}

			if (_choiceInfo.RenderUsingButtons) {
				_backTexButNum = oldBackTexButNum;
			}

			// The picture is drawn after all item backgrounds so it sits on top of them.
			PictureDraw();
		}

		/// <summary>
		/// The background fills the whole area and each arrow is centred vertically. The left arrow
		/// sits ArrowXMargin in from the left edge, and the right arrow ArrowW+ArrowXMargin in from
		/// the right edge. Example: X=0, W=200, ArrowW=20, margin 5 puts the right arrow at 175.
		/// </summary>
		private void ChoiceArrowsDraw(Textures.State state) {
			MWin.LayoutSettings settings = this.GetLayoutSettings();

			RenderNormalBack(state, _actualArea.X, _actualArea.Y, _actualArea.W, _actualArea.H);

			// A disabled arrow-style choice shows only its background, with no arrows.
			if (!_enabled) {
				return;
			}

			if (_leftArrow) {
				_mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.LeftArrow), state,
						_actualArea.X + settings.ArrowXMargin,
						_actualArea.Y + _actualArea.H / 2.0f - settings.ArrowH / 2.0f,
						settings.ArrowW, settings.ArrowH);
			}

			if (_rightArrow) {
				_mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.RightArrow), state,
						_actualArea.X + _actualArea.W - settings.ArrowW - settings.ArrowXMargin,
						_actualArea.Y + _actualArea.H / 2.0f - settings.ArrowH / 2.0f,
						settings.ArrowW, settings.ArrowH);
			}
		}

		private void ChoiceRenderText() {
			if (_choiceInfo.UseArrows) {
				ChoiceArrowsDrawTexts();
			} else {
				ChoiceBoxesDrawTexts();
			}
		}

		/// <summary>
		/// Text colour is the text colour, tinted by _colour when _hasColour is set. When disabled,
		/// only the selected item keeps full alpha and the others are drawn at half alpha.
		/// </summary>
		private void ChoiceBoxesDrawTexts() {
			if (_choiceInfo.Num <= 0) {
				return;
			}

			Font font = _mwin._fonts.GetFont(_fontNum);
			if (font == null) {
				return;
			}

			float itemX = _actualArea.X;
			for (int i = 0; i < _choiceInfo.Num; ++i) {
				float itemW = ChoiceGetItemWidth(i);

				if (_enabled) {
					if (_hasColour) {
						font.SetColour(_textColour.R * _colour.R, _textColour.G * _colour.G, _textColour.B * _colour.B, _textColour.A * _colour.A);
					} else {
						font.SetColour(_textColour);
					}
				} else {
					if (_choiceInfo.Sel == i) {
						if (_hasColour) {
							font.SetColour(_textColour.R * _colour.R, _textColour.G * _colour.G, _textColour.B * _colour.B, _textColour.A * _colour.A);
						} else {
							font.SetColour(_textColour);
						}
					} else {
						if (_hasColour) {
							font.SetColour(_textColour.R * _colour.R, _textColour.G * _colour.G, _textColour.B * _colour.B, _textColour.A * _colour.A * 0.5f);
						} else {
							font.SetColour(_textColour.R, _textColour.G, _textColour.B, _textColour.A * 0.5f);
						}
					}
				}

				// Text source priority is TextsCb, Texts, StringsCb, Strings, then the language
				// token. Texts and Strings are indexed by i, so they need at least Num entries. An
				// item with no text is skipped, but itemX still advances.
				MWin.LayoutSettings settings = this.GetLayoutSettings();
				TextContainer tc = null;
				if (_choiceInfo.TextsCb != null) {
					tc = _choiceInfo.TextsCb(i, this);
				} else if (_choiceInfo.Texts != null) {
					tc = _choiceInfo.Texts[i];
				} else if (_choiceInfo.StringsCb != null) {
					tc = new TextContainer(_choiceInfo.StringsCb(i, this));
				} else if (_choiceInfo.Strings != null) {
					tc = new TextContainer(_choiceInfo.Strings[i]);
				} else if (_choiceInfo.LangSet && _langTokenNum >= 0) {
					tc = Languages.LS(_langTokenNum, i);
				}
				if (tc != null) {
					// The text uses the same inset as the box backgrounds only when both button
					// rendering and a margin are set, so the text stays centred in the visible
					// box.
					if (_choiceInfo.RenderUsingButtons && _choiceInfo.RenderUsingButtonsMargin != null) {
						_mwin.RenderText(_fontNum, Font.TextAlign.Center, settings.ChoiceTextXMargin,
								itemX + _choiceInfo.RenderUsingButtonsMargin.Value.X1,
								_actualArea.Y + _choiceInfo.RenderUsingButtonsMargin.Value.Y1,
								itemW - _choiceInfo.RenderUsingButtonsMargin.Value.X1 - _choiceInfo.RenderUsingButtonsMargin.Value.X2,
								_actualArea.H - _choiceInfo.RenderUsingButtonsMargin.Value.Y1 - _choiceInfo.RenderUsingButtonsMargin.Value.Y2,
								null, tc, _window.IsActive(), true, _shrinkStrsIfTooLong);
					} else {
						_mwin.RenderText(_fontNum, Font.TextAlign.Center, settings.ChoiceTextXMargin,
								itemX, _actualArea.Y, itemW, _actualArea.H,
								null, tc, _window.IsActive(), true, _shrinkStrsIfTooLong);
					}
				}

				itemX += itemW;
			}
		}

		private void ChoiceArrowsDrawTexts() {
			//save current vars, change them, restore them

			float actualAreaOldX = _actualArea.X;
			// RenderNormalText reads _actualArea, so the area is narrowed to the space between the
			// arrows, drawn, and then restored. Room is reserved for both arrows even when one is
			// hidden. Example: X=0, W=200, ArrowW=20, margin 5 gives X=25, W=150.
			float oldX = _actualArea.X;
			float actualAreaOldW = _actualArea.W;
			float oldW = _actualArea.W;

			MWin.LayoutSettings settings = this.GetLayoutSettings();
			//adjust x and w vars
			oldX += settings.ArrowXMargin + settings.ArrowW;
			oldW -= settings.ArrowXMargin + settings.ArrowW; //remove left
			oldW -= settings.ArrowXMargin + settings.ArrowW; //remove right
			// Returning here is safe for restoration because _actualArea has not been modified
			// yet.
			if (oldW <= 0f) {
				return;
			}

			// No exit may be added between here and the restore, or the area would stay shifted
			// for later drawing and hit tests.
			_actualArea.X = oldX;
			_actualArea.W = oldW;

			RenderNormalText();

			//restore vars
			_actualArea.X = actualAreaOldX;
			_actualArea.W = actualAreaOldW;
		}

		/// <summary>
		/// The callback fires only when the hovered item changes. It carries
		/// ChoiceHighlighting=true, and ChoiceSel holds the hovered item, not the selection.
		/// </summary>
		private bool ChoiceHandleMouseMove() {  //returns true if mouse within min list area
			if (!_choiceInfo.WantHighlightCallbacks) {
				return false;
			}
			int newHighlightedItem = ChoiceGetItemFromMousePos(false);
			if (newHighlightedItem < 0) {
				//mouse not in list
				_choiceInfo.HighlightedItem = -1;
				return false;
			}
			if (newHighlightedItem != _choiceInfo.HighlightedItem) {
				//set new highlight item and call callback
				_choiceInfo.HighlightedItem = newHighlightedItem;
				if (this.HasCallback()) {
					CallbackInfo ci = FillCallbackInfo();
					ci.ChoiceSel = newHighlightedItem;
					ci.ChoiceHighlighting = true;
					this.CallCallback(ci);
				}
			}

			return true;
		}

		/// <summary>
		/// With trim, positions left of the area clamp to item 0 and positions to the right clamp
		/// to the last item; without trim both give -1. Example: widths 50,50,100 from X=10 put
		/// mouse X=75 in item 1, whose span is 60 to 110.
		/// </summary>
		private int ChoiceGetItemFromMousePos(bool trim) {
			if (_choiceInfo.Num <= 0) {
				if (trim) {
					Log.Error("Empty Choice List (ID =  :" + _id + ")");
				}
				return -1;
			}
			// Only X is tested; the caller decides whether Y is inside the control.
			if (_mwin._viewportMousePos.X < _actualArea.X) {
				return trim ? 0 : -1;
			}
			if (_mwin._viewportMousePos.X >= _actualArea.X + _actualArea.W) {
				return trim ? _choiceInfo.Num - 1 : -1;
			}

			float oldItemX = _actualArea.X;
			for (int i = 0; i < _choiceInfo.Num; ++i) {
				Single itemW = ChoiceGetItemWidth(i);
				Single newItemX = oldItemX + itemW;
				if (_mwin._viewportMousePos.X >= oldItemX && _mwin._viewportMousePos.X < newItemX) {
					return i;
				}
				oldItemX = newItemX;
			}

			// This is reached when the item widths sum to less than _actualArea.W and the mouse is
			// in the leftover strip.
			return trim ? _choiceInfo.Num - 1 : -1;
		}

		/// <summary>
		/// Only a press of button 0 changes the selection; releases and other buttons are not
		/// consumed.
		/// </summary>
		private bool ChoiceHandleMouseButtonPressed(SByte button, bool down) {
			if (button != 0) {
				return false;
			}

			if (!down) {
				return false;
			}

			if (_choiceInfo.UseArrows) {
				return ChoiceArrowsHandleMousePress();
			}

			return ChoiceBoxesHandleMousePress();
		}

		private bool ChoiceBoxesHandleMousePress() {
			// Trim is on, so a click inside the area but past the last item still selects the last
			// item.
			int item = ChoiceGetItemFromMousePos(true);
			if (item < 0) {
				return false;
			}

			bool soundRequired;
			if (item != _choiceInfo.Sel) {
				soundRequired = true;
			} else {
				soundRequired = false;
			}

			MWin oldMwin = _mwin; //ChoiceSetSel could potentially close the current menu thereby setting object to null
			this.ChoiceSetSel(item, 2);
			// The sound plays only if the selection actually changed and the same menu is still on
			// after ChoiceSetSel ran.
			if (soundRequired && _mwin != null && _mwin == oldMwin && _mwin.IsOn()) {
				_mwin.PlaySound(MWin.SoundEvent.OptionPress);
			}

			return true;
		}

		/// <summary>
		/// Each arrow's hit box runs ArrowW+ArrowXMargin in from its edge and is ArrowH tall,
		/// centred vertically. Example: Y=0, H=40, ArrowH=20 accepts y from 10 up to but not
		/// including 30.
		/// </summary>
		private bool ChoiceArrowsHandleMousePress() {
			float x = _mwin._viewportMousePos.X;
			float y = _mwin._viewportMousePos.Y;

			MWin.LayoutSettings settings = this.GetLayoutSettings();
			float arrowW = settings.ArrowW + settings.ArrowXMargin;
			float arrowH = settings.ArrowH / 2f;

			int dir;
			if (_choiceInfo.Num <= 0) {
				return false;
			}

			if (_leftArrow && x >= _actualArea.X && x < (_actualArea.X + arrowW) &&
					y >= (_actualArea.Y + _actualArea.H / 2f - arrowH) && y < (_actualArea.Y + _actualArea.H / 2f + arrowH)) {
				dir = -1;
			} else if (_rightArrow && x >= _actualArea.X + _actualArea.W - arrowW && x < (_actualArea.X + _actualArea.W) &&
					y >= (_actualArea.Y + _actualArea.H / 2f - arrowH) && y < (_actualArea.Y + _actualArea.H / 2f + arrowH)) {
				dir = 1;
			} else {
				return false;
			}

			int item = _choiceInfo.Sel + dir;
			// Arrows do not wrap: a click past either end is ignored and returns false.
			if (item < 0 || item >= _choiceInfo.Num) {
				return false;
			}

			this.ChoiceSetSel(item, 2);
			if (_mwin != null) {
				_mwin.PlaySound(MWin.SoundEvent.OptionPress);
			}

			return true;
		}

		/// <summary>
		/// Enter steps forward and wraps to 0. Right/Down step forward and Left/Up step back, both
		/// clamped at the ends. Any of these keys is consumed even when nothing changes. Example:
		/// Num=3, Sel=2 gives Enter → 0, while Right keeps 2 and plays no sound.
		/// </summary>
		private bool ChoiceHandleKeyDown(Key keyIn) {
			sbyte dir;
			if (keyIn == Key.Enter) {
				dir = 2;
			} else if (keyIn == Key.Right || keyIn == Key.Down) {
				dir = 1;
			} else if (keyIn == Key.Left || keyIn == Key.Up) {
				dir = -1;
			} else {
				return false;
			}

			if (dir == 0) {
				return false;
			}

			int oldSel = _choiceInfo.Sel;
			if (dir == 2) {
				if (_choiceInfo.Sel < _choiceInfo.Num - 1) {
					ChoiceSetSel(_choiceInfo.Sel + 1, 2);
				} else {
					ChoiceSetSel(0, 2); //wrap
				}
			} else if (dir == 1) {
				if (_choiceInfo.Sel < _choiceInfo.Num - 1) {
					ChoiceSetSel(_choiceInfo.Sel + 1, 2);
				}
			} else {
				if (_choiceInfo.Sel > 0) {
					ChoiceSetSel(_choiceInfo.Sel - 1, 2);
				}
			}
			if (_mwin.IsOn() && _choiceInfo.Sel != oldSel) { //might have closed to options if we've just incremented slider on hidden build page
				_mwin.PlaySound(MWin.SoundEvent.OptionPress);
			}

			return true;
		}

		/// <summary>
		/// When this button is the active frame button, a Primary release selects the focused part
		/// and other actions pass through. Otherwise actions map to keys on release: Primary to
		/// Enter, Secondary/Tertiary to Left, ChangeLeft(Alt) to Left and ChangeRight(Alt) to
		/// Right. Both press and release are reported as consumed.
		/// </summary>
		private bool ChoiceProcessControllerInput(MWin.ControllerInputData data) {
			if (_mwin.GetActiveFrameButton() == this) {
				if (data.Action == MWin.ControllerAction.Primary) {
					if (!data.ButtonDown) {
						int? item = _mwin.GetActiveFrameButtonPart();
						// The part index must lie in 0..Num-1 and differ from Sel, so re-selecting
						// the current item plays no sound.
						if (item != null && item.Value != _choiceInfo.Sel && item.Value >= 0 && item.Value <= _choiceInfo.Num - 1) {
							this.ChoiceSetSel(item.Value, 2);
							_mwin.PlaySound(MWin.SoundEvent.OptionPress);
						}
					}
					return true;
				}
				return false;
			} else {
				switch (data.Action) {
					case MWin.ControllerAction.Primary:
						if (!data.ButtonDown) {
							ChoiceHandleKeyDown(Key.Enter);
						}
						return true;
					case MWin.ControllerAction.Secondary:
					case MWin.ControllerAction.Tertiary:
						if (!data.ButtonDown) {
							ChoiceHandleKeyDown(Key.Left);
						}
						return true;
					case MWin.ControllerAction.ChangeLeft:
					case MWin.ControllerAction.ChangeRight:
					case MWin.ControllerAction.ChangeLeftAlt:
					case MWin.ControllerAction.ChangeRightAlt:
						if (!data.ButtonDown) {
							if (data.Action == MWin.ControllerAction.ChangeLeft) {
								ChoiceHandleKeyDown(Key.Left);
							}
							if (data.Action == MWin.ControllerAction.ChangeRight) {
								ChoiceHandleKeyDown(Key.Right);
							}
							if (data.Action == MWin.ControllerAction.ChangeLeftAlt) {
								ChoiceHandleKeyDown(Key.Left);
							}
							if (data.Action == MWin.ControllerAction.ChangeRightAlt) {
								ChoiceHandleKeyDown(Key.Right);
							}
						}
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// A 0.5 dead zone filters stick noise. While the stick is past it, the input counts as
		/// consumed even when the repeat timer blocks the step.
		/// </summary>
		private bool ChoiceHandleControllerRightStickInput(float xDir) {
			if (xDir < -0.5f) { //left
				if (RightStickInputRepeat(false)) {
					ChoiceHandleKeyDown(Key.Left);
				}
				return true;
			}
			if (xDir > 0.5f) { //right
				if (RightStickInputRepeat(false)) {
					ChoiceHandleKeyDown(Key.Right);
				}
				return true;
			}
			return false;
		}

		internal bool IsDragging() {
			return _dragging != 0;
		}

		internal void WantPushButtonDownCallback(bool want = true) {
			_wantPushButtonDownCallback = want;
		}

		/// <summary>
		/// Clears the drag state and every callback slot, including the wheel, key-down and
		/// control-input callbacks, and marks no callback function as set.
		/// </summary>
		private void ResetInputVars() {
			_dragging = 0;
			_draggingExtraX = 0f;
			_draggingExtraY = 0f;

			_normCallback = null;
			_plainCallback = null;
			_windowCallback = null;
			_buttonCallback = null;
			_updateVarCallback = null;
			_mouseWheelCB = null;
			_callbackUserData[0] = 0; //this reset is not needed
			_callbackUserData[1] = 0; //this reset is not needed
			_callbackFuncSet = false;
			_wantPushButtonDownCallback = false;
			_keyDownCB = null;
			_handleControlInputCallback = null;
		}

		private void InputDeactivate() {
			HandleMouseButtonPressCanceled();
			_dragging = 0;
		}

		/// <summary>
		/// Besides answering, this clears _pressed and _dragging while the button is inactive,
		/// disabled or hidden, so a stale press cannot fire a callback later.
		/// </summary>
		protected bool ShouldHandleMouseButtonPressed(SByte button, bool down, byte fromMove) {
			if (!_setup) {
				return false;
			}
			if (!_active || !_enabled || !_shown) {
				if (_pressed) {
					_pressed = false;
				}
				_dragging = 0;
				return false;
			}
			if (button != 0) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Type-specific handlers take List, Checkbox, Choice and Panel. Every other type behaves
		/// as a push button.
		/// </summary>
		internal virtual bool HandleMouseButtonPressed(SByte button, bool down, byte fromMove, bool fromTapEnd) {
			if (!this.ShouldHandleMouseButtonPressed(button, down, fromMove)) {
				return false;
			}

			_mwin.RenderNeeded();
			switch (_type) {
				case ButtonType.List:
					ListHandleMouseButtonPressed(button, down);
					return true;
				case ButtonType.Checkbox:
					CheckboxHandleMouseButtonPressed(button, down);
					return true;
				case ButtonType.Choice:
					return ChoiceHandleMouseButtonPressed(button, down);
				case ButtonType.Panel:
					PanelHandleMouseButtonPressed(button, down);
					return true;

				default:
					// Releasing at the end of a drag only ends the drag; it is not treated as a
					// click.
					if (_dragging != 0 && !down) {
						_dragging = 0;
						return false;
					}
					if (down) {
						_pressed = true;
						if (_wantPushButtonDownCallback) {
							CallCallback();
						}
					} else {
						// The callback fires on release only if this button saw the press, so a
						// press begun elsewhere and released here does nothing. TextEdit takes the
						// release as an edit request instead of a callback.
						if (_pressed) {
							_pressed = false;

							if (_type == ButtonType.TextEdit) {
								TextEditHandleMousePress();
							} else {
								CallCallback();
							}
						}
					}
					return true;
			}
		}

		internal virtual void HandleMouseButtonPressCanceled() {
			if (!_setup) {
				return;
			}
			if (_type == ButtonType.List) {
				ListClose(false, false);
			}
			if (_pressed) {
				_pressed = false;
			}
			_dragging = 0;
		}

		protected bool ShouldHandleMouseMove() {
			if (!_setup) {
				return false;
			}
			if (!_shown) {
				return false; //ignore mouse move if not shown
			}
			return true;
		}

		/// <summary>
		/// Unlike the other handlers, a mouse move needs the button set up and shown but not active
		/// or enabled.
		/// </summary>
		internal virtual bool HandleMouseMove() {
			if (!ShouldHandleMouseMove()) {
				return false;
			}

			// Only panels continue a drag on move; any other type drops a leftover drag flag and
			// reports the move as handled.
			if (_dragging != 0) {
				if (_type == ButtonType.Panel) {
					return PanelHandleDragging();
				} else {
					_dragging = 0;
					return true;
				}
			}

			switch (_type) {
				case ButtonType.List:
					return ListHandleMouseMove();
				case ButtonType.Choice:
					return ChoiceHandleMouseMove();
			}
			return false;
		}

		internal bool ShouldKeepFocusOnMouseMove() {
			if (!_setup) {
				return false;
			}
			if (!_active) {
				//if not active button doesnt have focus or reason to be called
				return false;
			}
			return true;
		}

		/// <summary>
		/// Focus is kept while a TextEdit is editing, while a List is open, and while a Panel,
		/// Script or Range is being dragged.
		/// </summary>
		internal virtual bool KeepFocusOnMouseMove() {  //sometimes you dont want focus/active given to window when mouse rolls over
			if (!this.ShouldKeepFocusOnMouseMove()) {
				return false;
			}

			switch (_type) {
				case ButtonType.TextEdit:
					return this.IsTextBeingEditing();
				case ButtonType.List:
					return this.ListIsOpen();
				case ButtonType.Panel:
					if (_dragging != 0) {
						return true;
					}
					return false;
				case ButtonType.Script:
					if (_dragging != 0) {
						return true;
					}
					return false;
				case ButtonType.Range:
					if (_dragging != 0) {
						return true;
					}
					return false;
				default:
					return false;
			}
		}

		internal bool ShouldHandleMouseWheel() {
			if (!_setup) {
				return false;
			}
			if (!_active) {
				return false;
			}
			if (!_shown) {
				return false;
			}
			if (!_enabled) {
				return false;
			}
			return true;
		}

		internal virtual bool HandleMouseWheel(Single linesToScroll) {
			if (!ShouldHandleMouseWheel()) {
				return false;
			}

			// A custom wheel callback fully replaces the type's default handling, and its return
			// value is reported as-is.
			if (_mouseWheelCB != null) {
				return _mouseWheelCB(linesToScroll);
			}

			switch (_type) {
				case ButtonType.List:
					return ListHandleMouseWheel(linesToScroll);
				case ButtonType.Panel:
					return PanelHandleMouseWheel(linesToScroll);
			}
			return false;
		}

		internal bool ShouldHandleKeyDown() {
			if (!_setup) {
				return false;
			}
			if (!_active) {
				return false;
			}
			if (!_shown) {
				return false;
			}
			if (!_enabled) {
				return false;
			}
			return true;
		}

		internal virtual bool HandleKeyDown(Key key) {
			if (!ShouldHandleKeyDown()) {
				return false;
			}

			// The existence snapshot is taken before dispatch because a handler may run callbacks
			// that destroy this button. If it is gone, only the processed flag is returned and no
			// fields are touched.
			FillStillExistsCheckInfo(0);

			bool processed = false;
			switch (_type) {
				case ButtonType.PushButton:
					processed = this.PushButtonHandleKeyDown(key);
					break;
				case ButtonType.Checkbox:
					processed = this.CheckboxHandleKeyDown(key);
					break;
				case ButtonType.Choice:
					processed = ChoiceHandleKeyDown(key);
					break;
				case ButtonType.TextEdit:
					processed = this.TextEditHandleKeyDown(key);
					break;
				case ButtonType.Panel:
					processed = this.PanelHandleKeyDown(key);
					break;
				case ButtonType.List:
					processed = this.ListHandleKeyDown(key);
					break;
			}

			if (!DoWeStillExist(0)) {
				return processed;
			}

			return PostHandleKeyDown(key, processed);
		}

		/// <summary>
		/// The custom key-down callback sees only keys that the type's handler did not consume.
		/// </summary>
		protected bool PostHandleKeyDown(Key key, bool keyDownProcessed) {
			if (keyDownProcessed) {
				return true;
			}
			if (_keyDownCB != null) {
				return _keyDownCB(key, this);
			}
			return keyDownProcessed;
		}

		/// <summary>
		/// Enter and Space are claimed on key down but do nothing here; the click fires on key up
		/// in PushButtonHandleKeyUp.
		/// </summary>
		private bool PushButtonHandleKeyDown(Key key) {
			switch (key) {
				case Key.Enter:
				case Key.Space:
					return true;
			}
			return false;
		}

		private bool ShouldHandleKeyUp() {
			if (!_setup) {
				return false;
			}
			if (!_active) {
				return false;
			}
			if (!_shown) {
				return false;
			}
			if (!_enabled) {
				return false;
			}
			return true;
		}

		private bool PushButtonHandleKeyUp(Key key) {
			switch (key) {
				case Key.Enter:
				case Key.Space:
					CallCallback(FillCallbackInfo());
					return true;
			}
			return false;
		}

		internal virtual bool HandleKeyUp(Key key) {
			ShouldHandleKeyUp();
			return false;
		}

		private bool ShouldHandleControllerInput() {
			if (!_setup) {
				return false;
			}
			if (!_active) {
				return false;
			}
			if (!_shown) {
				return false;
			}
			if (!_enabled) {
				return false;
			}
			return true;
		}

		internal virtual bool ProcessControllerInput(MWin.ControllerInputData data) {
			if (!ShouldHandleControllerInput()) {
				return false;
			}

			// A custom control-input callback goes first. If it returns false, the input falls
			// through to the type's own handler.
			if (_handleControlInputCallback != null && _handleControlInputCallback(this, data)) {
				return true;
			}

			switch (_type) {
				case ButtonType.PushButton:
					return PushButtonProcessControllerInput(data);
				case ButtonType.List:
					return this.ListProcessControllerInput(data);
				case ButtonType.Checkbox:
					return this.CheckboxProcessControllerInput(data);
				case ButtonType.Choice:
					return this.ChoiceProcessControllerInput(data);
				case ButtonType.Panel:
					return this.PanelProcessControllerInput(data);
				case ButtonType.TextEdit:
					return this.TextEditProcessControllerInput(data);
				// These types have no controller handling of their own; reaching here logs an
				// internal error and returns false.
				case ButtonType.HorzScrollbar:
				case ButtonType.VertScrollbar:
				case ButtonType.Script:
				case ButtonType.TabPanel:
				case ButtonType.Editor:
					Log.ErrorInternalError();
					break;
			}
			return false;
		}

		internal virtual bool HandleControllerRightStickInput(float xDir, float yDir) {
			if (!ShouldHandleControllerInput()) {
				return false;
			}

			// Lists and panels scroll with the stick's vertical axis, while choices and text edits
			// use the horizontal axis.
			switch (_type) {
				case ButtonType.List:
					return ListHandleControllerRightStickInput(yDir);
				case ButtonType.Choice:
					return ChoiceHandleControllerRightStickInput(xDir);
				case ButtonType.Panel:
					return PanelHandleControllerRightStickInput(yDir);
				case ButtonType.TextEdit:
					return TextEditHandleControllerRightStickInput(xDir);
				case ButtonType.HorzScrollbar:
				case ButtonType.VertScrollbar:
				case ButtonType.Script:
				case ButtonType.TabPanel:
				case ButtonType.Editor:
					Log.ErrorInternalError();
					break;
			}
			return false;
		}

		/// <summary>
		/// _lastTimeRS holds the earliest time the next repeat is allowed, so the first call always
		/// passes. Example on the slow path: true at t=0, false at t=0.3, true again at t=0.4. It
		/// uses wall-clock DateTime.Now.
		/// </summary>
		internal bool RightStickInputRepeat(bool fast) {
			if (_lastTimeRS != null) {
				if (DateTime.Now < _lastTimeRS.Value) {
					return false;
				}
			}
			_lastTimeRS = DateTime.Now.AddSeconds(fast ? 0.2f : 0.4f);
			return true;
		}

		/// <summary>
		/// Primary fires the push callback on release through PushButtonHandleKeyUp. Escape is not
		/// a push-button key, so Back returns false on a first press and on release; only a
		/// repeated press returns true.
		/// </summary>
		internal bool PushButtonProcessControllerInput(MWin.ControllerInputData data) {
			switch (data.Action) {
				case MWin.ControllerAction.Primary:
					if (data.ButtonDown) {
						if (!data.Repeating) {
							PushButtonHandleKeyDown(Key.Enter);
						}
					} else {
						PushButtonHandleKeyUp(Key.Enter);
					}
					return true;
				case MWin.ControllerAction.Back:
					if (data.ButtonDown) {
						if (!data.Repeating) {
							return PushButtonHandleKeyDown(Key.Escape);
						}
					} else {
						return PushButtonHandleKeyUp(Key.Escape);
					}
					return true;
			}
			return false;
		}

		/// <summary>
		/// Passing checkForController with a non-null callback refuses the call when the window has
		/// a controller. Each setter clears the other direct slots, so at most one direct callback
		/// is active. Setting null still marks a callback function as set.
		/// </summary>
		public bool SetCallback(Button.Callback cb, int UserData1, int userData_2, bool checkForController = false) {
			if (checkForController && cb != null) {
				if (_window?.GetController(false) != null) {
					Log.Error("Use controller");
					return false;
				}
			}
			_normCallback = cb;
			_plainCallback = null;
			_windowCallback = null;
			_buttonCallback = null;
			// Only the normal callback receives these two user-data values.
			_callbackUserData[0] = UserData1;
			_callbackUserData[1] = userData_2;
			_callbackFuncSet = true;
			return true;
		}

		public bool SetCallback(Button.CallbackButton cb, bool checkForController = false) {
			if (checkForController && cb != null) {
				if (_window?.GetController(false) != null) {
					Log.Error("Use controller");
					return false;
				}
			}
			_normCallback = null;
			_plainCallback = null;
			_windowCallback = null;
			_buttonCallback = cb;
			_callbackUserData[0] = 0; //this reset is not needed
			_callbackUserData[1] = 0; //this reset is not needed
			_callbackFuncSet = true;
			return true;
		}

		/// <summary>
		/// Unlike SetCallback, the controller check here always applies to a non-null callback.
		/// </summary>
		public bool SetPlainCallback(Button.CallbackPlain cb) {
			if (cb != null) {
				if (_window?.GetController(false) != null) {
					Log.Error("Use controller");
					return false;
				}
			}
			_plainCallback = cb;
			_windowCallback = null;
			_normCallback = null;
			_buttonCallback = null;
			_callbackUserData[0] = 0; //this reset is not needed
			_callbackUserData[1] = 0; //this reset is not needed
			_callbackFuncSet = true;
			return true;
		}

		public bool SetWindowCallback(Button.CallbackWindow cb) {
			if (cb != null) {
				if (_window?.GetController(false) != null) {
					Log.Error("Use controller");
					return false;
				}
			}
			_plainCallback = null;
			_windowCallback = cb;
			_normCallback = null;
			_buttonCallback = null;
			_callbackUserData[0] = 0; //this reset is not needed
			_callbackUserData[1] = 0; //this reset is not needed
			_callbackFuncSet = true;
			return true;
		}

		/// <summary>
		/// The wheel, key-down, control-input and update-var callbacks are left in place.
		/// </summary>
		public void RemoveAllCallbacks() {
			_normCallback = null;
			_plainCallback = null;
			_windowCallback = null;
			_buttonCallback = null;
			_callbackUserData[0] = 0; //this reset is not needed
			_callbackUserData[1] = 0; //this reset is not needed
			_callbackFuncSet = false;
		}

		public void SetMouseWheelCallback(Button.CallbackMouseWheel cb) {
			_mouseWheelCB = cb;
		}
		public void SetHandleControlInputCallback(Button.HandleControlInputDelegate cb) {
			_handleControlInputCallback = cb;
		}

		public void SetUpdateVarCallback(Button.UpdateVarCallback cb) {
			_updateVarCallback = cb;
		}

		internal virtual void CallUpdateVarCallback() {
			if (_updateVarCallback != null) {
				_updateVarCallback(this);
			}
		}

		/// <summary>
		/// Returns true when there is nothing to call or the button survived the call, and false
		/// only when the callback destroyed the button.
		/// </summary>
		internal bool CallUpdateVarCallbackWithChecks() {
			if (_updateVarCallback == null) {
				return true;
			}

			FillStillExistsCheckInfo(3);

			_updateVarCallback(this);

			if (!DoWeStillExist(3)) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// A window controller counts as a callback unless checkNormalCallbacksOnly asks about the
		/// direct slots alone.
		/// </summary>
		public bool HasCallback(bool checkNormalCallbacksOnly = false) {
			if (!checkNormalCallbacksOnly) {
				if (_window?.GetController(false) != null) {
					return true;
				}
			}
			if (_normCallback != null || _plainCallback != null || _windowCallback != null || _buttonCallback != null) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// With no window, ParentId keeps its default value.
		/// </summary>
		internal Button.CallbackInfo FillCallbackInfo() {
			CallbackInfo ci = new CallbackInfo();
			ci.Id = _id;
			if (_window != null) {
				ci.ParentId = _window._id;
			}
			ci.Button = this;
			return ci;
		}

		internal bool CallCallback(Button.CallbackInfo ci = null) {
			bool sliderCallback = false; //backwards compat
			// A horizontal scrollbar owned by a colour picker gets special handling in both the
			// controller and direct paths.
			if (_type == ButtonType.HorzScrollbar && _owner != null && _owner._type == ButtonType.ColourPicker) {
				sliderCallback = true;
			}

			if (_window?.GetController(false) != null) {
				bool res = false;
				// For the colour-picker slider there is no return after the controller call, so
				// execution continues into the update-var and direct-callback path below.
				if (sliderCallback) {
					if (ci != null) {
						res = _window.GetController(true).ButtonsCallback(this, ci);
					} else {
						CallbackInfo ci2 = FillCallbackInfo();
						res = _window.GetController(true).ButtonsCallback(this, ci2);
					}
					if (!this.AreWeStillCreatedOk()) {
						return false;
					}
				} else {
					// When a controller exists, the direct callbacks are ignored, which is logged
					// if any are set.
					if (HasCallback(true)) {
						Log.Error("Callback will not be called as controller is set.");
					}

					this.FillStillExistsCheckInfo(2);

					this.CallUpdateVarCallback();

					if (!DoWeStillExist(2)) {
						// If the update-var callback removed the button, the controller is not
						// called and the call is reported as handled.
						return true;
					}
					// The snapshot is taken again so the next check covers only the controller
					// call.
					this.FillStillExistsCheckInfo(2);

					if (ci != null) {
						res = _window.GetController(true).ButtonsCallback(this, ci);
					} else {
						CallbackInfo ci2 = FillCallbackInfo();
						res = _window.GetController(true).ButtonsCallback(this, ci2);
					}

					// The press sound plays only when the controller reports that it handled a
					// push-button callback.
					if (res && _type == ButtonType.PushButton) {
						if (_mwin != null && _mwin.IsOn()) {
							_mwin.PlaySound(MWin.SoundEvent.ButtonPress);
						}
					}

					if (!DoWeStillExist(2)) {
						return false;
					}
					_mwin.RenderNeeded();
					return true;
				}
			}

			this.FillStillExistsCheckInfo(2);

			this.CallUpdateVarCallback();

			// The slider path checks creation state instead of the existence snapshot.
			if (sliderCallback) {
				if (!this.AreWeStillCreatedOk()) {
					return false;
				}
			} else {
				if (!DoWeStillExist(2)) {
					return false;
				}
			}

			// Priority is normal, then plain, window and button callback. With none set, false is
			// returned after the update-var callback has already run, with no sound and no redraw
			// request.
			if (_normCallback != null) {
				if (ci != null) {
					_normCallback(_mwin, ci, _callbackUserData[0], _callbackUserData[1]);
				} else {
					CallbackInfo ci2 = FillCallbackInfo();
					_normCallback(_mwin, ci2, _callbackUserData[0], _callbackUserData[1]);
				}
			} else if (_plainCallback != null) {
				_plainCallback();
			} else if (_windowCallback != null) {
				_windowCallback(_window);
			} else if (_buttonCallback != null) {
				_buttonCallback(this);
			} else {
				return false;
			}

			if (_mwin != null && _mwin.IsOn()) {
				if (_type == ButtonType.PushButton) {
					_mwin.PlaySound(MWin.SoundEvent.ButtonPress);
				}
			}

			// If the callback destroyed the button, the call still counts as made, but
			// RenderNeeded is skipped because _mwin may no longer be valid.
			if (!DoWeStillExist(2)) {
				return true;
			}
			_mwin.RenderNeeded();
			return true;
		}

		internal void SetKeyDownCB(Button.CallbackKeyDown keyDownCb) {
			_keyDownCB = keyDownCb;
		}

		/// <summary>
		/// Zero is rejected because the stored value is used as a divisor. A successful call
		/// replaces any variable registered before, whatever its type.
		/// </summary>
		public bool RegisterIntVariable(IntHolder intRegVar, int intDiv = 1) {
			if (intDiv == 0) {
				Log.Error("Zero val passed as mult");
				return false;
			}
			_regVar.VarType = Button.RegVarType.Int;
			_regVar.IntVar = intRegVar;
			_regVar.IntDiv = intDiv;
			return true;
		}

		/// <summary>
		/// Works like RegisterIntVariable but stores an unsigned holder and divisor, switching the
		/// registered variable type to UInt.
		/// </summary>
		public bool RegisterUIntVariable(UIntHolder regVar, uint uintDiv = 1) {
			if (uintDiv == 0) {
				Log.Error("Zero val passed as mult");
				return false;
			}
			_regVar.VarType = Button.RegVarType.UInt;
			_regVar.UIntVar = regVar;
			_regVar.UIntDiv = uintDiv;
			return true;
		}
	}
}

/*
 * Handles input for a Button acting as a drop-down list, and manages the items, selection and
 * scrolling of a Button acting as a panel. List input comes in as mouse presses, mouse moves,
 * wheel steps, keys and controller actions. Controller and wheel input are turned into key
 * handling, and most paths end in ListTraverse, ListSelectNewOpenPos, ListOpen or ListClose, which
 * all share the _listInfo state. While the list is closed, a key or wheel step opens it, replays
 * the same input once under a reentrancy flag, then closes it with a commit. On the panel side,
 * each Set* call picks one item source and resets position and scroll, and PanelSetPos keeps the
 * position, the multi-selection, the scroll window, any registered variable and the callbacks in
 * step.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.GUI
{
	#region LIST
	public partial class Button
	{
		#region LIST _INPUT
		/// <summary>
		/// Clamps pos into 0..numEntries-1 and makes it the highlighted row of the open list. For
		/// example, with 5 entries a pos of 9 becomes 4; with no entries it becomes -1 and then 0.
		/// It returns false when the clamped row is already highlighted, so callers can skip their
		/// sound and their second layout pass. With centerOnPos the row also becomes
		/// openOrigSelPos, the anchor that ListHandleMouseMove measures from.
		/// </summary>
		private bool ListSelectNewOpenPos(
			int pos, bool centerOnPos
		)
		{
			if (pos >= this._listInfo.numEntries)
			{
				pos = this._listInfo.numEntries - 1;
			}
			if (pos < 0)
			{
				pos = 0;
			}
			if (pos == this._listInfo.openSelPos)
			{
				return false;
			}
			this._listInfo.openSelPos = pos;
			if (centerOnPos)
			{
				this._listInfo.openOrigSelPos = pos;
			}
			// The open-list layout is recomputed before the callback info is filled, so the
			// callback sees the new row's geometry.
			this.ListCalcOpenListVariables();
			if (this.HasCallback(false))
			{
				Button.CallbackInfo cbInfo = this.FillCallbackInfo();
				// Reports the new position while the list is still open, with ListClosed set to 0.
				cbInfo.ListClosed = 0;
				cbInfo.ListSel = this.ListGetPos();
				this.CallCallback(cbInfo);
			}
			return true;
		}

		/// <summary>
		/// Only button 0 is handled. On desktop the list reacts to the press. On mobile a press
		/// only opens the list, and any selection or close waits for the release.
		/// </summary>
		private void ListHandleMouseButtonPressed(
			sbyte button, bool down
		)
		{
			if (button != 0)
			{
				return;
			}

			bool isMobile = Platform.IsMobile();

			if (isMobile)
			{
				// The previous state is kept so that a release following a state of 2 can be
				// ignored below.
				sbyte lastButtonState = this._listInfo.buttonHeldDownMobile;
				this._listInfo.buttonHeldDownMobile =
					down ? (sbyte)1 : (sbyte)0;

				if (down)
				{
					if (!this._listInfo.isOpen)
					{
						this.ListOpen();
					}
					return;
				}

				// A release within half a second of openTime is ignored, so the release that
				// follows the opening press does not also pick a row.
				if (this._mwin._program._currentTime <
					this._listInfo.openTime + 0.5)
				{
					return;
				}

				if (lastButtonState == 2)
				{
					return;
				}
			}
			else
			{
				if (!down)
				{
					return;
				}
			}

			if (this._listInfo.isOpen)
			{
				float mx = this._mwin._viewportMousePos.X;
				float my = this._mwin._viewportMousePos.Y;

				// Refreshes openButtonPos, openMainY and openMainH from the current layout. If
				// that reports failure, the press is dropped.
				if (!this.ListCalcOpenListVariables())
				{
					return;
				}

				// A press inside the button's width and the open list's main area commits through
				// ListClose(true, true). A press outside closes without committing on desktop, and
				// leaves the list open on mobile.
				if (mx >= this._listInfo.openButtonPos.X &&
					mx <= (this._listInfo.openButtonPos.X + this._actualArea.W))
				{
					if (my >= this._listInfo.openMainY &&
						my <= (this._listInfo.openMainY + this._listInfo.openMainH))
					{
						this.ListClose(true, true);
						return;
					}
				}

				if (!isMobile)
				{
					this.ListClose(false, true);
				}
			}
			else
			{
				this.ListOpen();
			}
		}

		/// <summary>
		/// Returns true when the move was consumed by an open list. Leaving the button's horizontal
		/// span closes the list without committing.
		/// </summary>
		private bool ListHandleMouseMove()
		{
			float mx = this._mwin._viewportMousePos.X;
			float my = this._mwin._viewportMousePos.Y;

			if (!this._listInfo.isOpen)
			{
				return false;
			}

			if (mx < this._listInfo.openButtonPos.X ||
				mx > this._listInfo.openButtonPos.X + this._actualArea.W)
			{
				this.ListClose(false, true);
				return true;
			}

			// Maps mouse Y to a row: the offset from the centre of the button row, measured in
			// button heights, plus the anchor row and the scroll amount. For example, with H 20,
			// openButtonPos.Y 100, anchor 3 and scroll 0, my 135 gives 1.25 + 3 = 4.25, which
			// becomes row 4, while my 142 gives 4.6, which becomes row 5.
			float val = ((my - (this._listInfo.openButtonPos.Y + (float)this._actualArea.H / 2f)) / (float)this._actualArea.H) +
				(float)this._listInfo.openOrigSelPos + this._listInfo.openScrollAmount;
			// Bumping by one when the fraction is at least .5, then truncating, rounds
			// non-negative values to the nearest row.
			if (val - ((int)val) >= .5f)
			{
				val++;
			}

			// An unchanged row plays no sound but still counts as handled.
			if (!this.ListSelectNewOpenPos((int)val, false))
			{
				return true;
			}

			this.ListCalcOpenListVariables();

			if (this._mwin != null)
			{
				this._mwin.PlaySound(MWin.SoundEvent.OptionMove);
			}

			return true;
		}

		/// <summary>
		/// A positive linesToMove moves toward lower indices. On a closed list, a zero step or a
		/// step past either end is consumed without doing anything.
		/// </summary>
		private bool ListHandleMouseWheel(float linesToMove)
		{
			if (!this.ListIsOpen())
			{
				if (linesToMove == 0)
				{
					return true;
				}
				if (linesToMove < 0 &&
					this._listInfo.pos >= this._listInfo.numEntries - 1)
				{
					return true;
				}
				if (linesToMove > 0 &&
					this._listInfo.pos <= 0)
				{
					return true;
				}

				// The flag lets the nested call run once: the list is open by then, so that call
				// reaches ListTraverse, and ListClose(true, true) then commits the moved position.
				// If the list did not open, the nested call sees the flag set and returns false
				// instead of recursing.
				if (!this._inListHandleMouseWheelCall)
				{
					this.ListOpen();

					this._inListHandleMouseWheelCall = true;
					this.ListHandleMouseWheel(linesToMove);
					this._inListHandleMouseWheelCall = false;

					this.ListClose(true, true);
					return true;
				}
				return false;
			}
			// Negated because the wheel's positive direction means moving toward the first entry.
			this.ListTraverse(-linesToMove);
			return true;
		}

		private bool ListHandleKeyDown(Key keyIn)
		{
			if (!this.ListIsOpen())
			{
				switch (keyIn)
				{
					case Key.Enter:
					{
						this.ListOpen();
						return true;
					}

					case Key.Up:
					case Key.Down:
					case Key.PageUp:
					case Key.PageDown:
					{
						// Same open, replay and commit pattern as the wheel. Enter, by contrast,
						// only opens the list and leaves it open.
						if (!this._listInKeyDownFunc)
						{
							this.ListOpen();

							this._listInKeyDownFunc = true;
							this.ListHandleKeyDown(keyIn);
							this._listInKeyDownFunc = false;

							this.ListClose(true, true);
							return true;
						}
						return false;
					}

					default:
					{
						return false;
					}
				}
			}
			else
			{
                switch (keyIn)
                {
                    case Key.Up:
                    {
                        this.ListTraverse(-1);
                        return true;
                    }

                    case Key.Down:
                    {
                        this.ListTraverse(1);
                        return true;
                    }

                    case Key.PageUp:
                    {
                        this.ListTraverse(-10);
                        return true;
                    }

                    case Key.PageDown:
                    {
                        this.ListTraverse(10);
                        return true;
                    }

                    case Key.Home:
                    {
                        this.ListTraverse(-99999);
                        return true;
                    }
                        
                    case Key.End:
                    {
                        this.ListTraverse(99999);
                        return true;
                    }

                    case Key.Enter:
                    {
                        // Enter commits the highlighted row, while Escape goes through
                        // ListHandleEscape and closes without committing.
                        this.ListClose(true, true);
                        return true;
                    }

                    case Key.Escape:
                    {
                        this.ListHandleEscape();
                        return true;
                    }

                    default:
                    {
                        // Type-ahead: compares the key's value, cast to char, with the first
                        // character of each entry. It searches after the current row first, then
                        // wraps from the top up to that row, and setting i to the loop bound stops
                        // at the first match. For example, with entries Apple, Banana, Cherry,
                        // Blue, the selection on Banana and a key whose value is 'B', the match is
                        // Blue; pressing again wraps back to Banana.
                        int curPos = this._listInfo.openSelPos;
                        int foundPos = -1;

                        for (int i = curPos + 1; i < this._listInfo.numEntries; i++)
                        {
                            string str = this.ListGetStringAtPos(i);
                            if (StringExtensions.HasContent(str))
                            {
                                if (str[0] == (char)keyIn)
                                {
                                    foundPos = i;
                                    i = this._listInfo.numEntries;
                                }
                            }
                        }
                        if (foundPos < 0)
                        {
                            for (int i = 0; i < curPos; i++)
                            {
                                string str = this.ListGetStringAtPos(i);
                                if (StringExtensions.HasContent(str))
                                {
                                    if (str[0] == (char)keyIn)
                                    {
                                        foundPos = i;
                                        i = curPos;
                                    }
                                }
                            }
                        }

                        if (foundPos >= 0)
                        {
                            // Passing true re-anchors the mouse mapping on the found row.
                            this.ListSelectNewOpenPos(foundPos, true);
                            return true;
                        }
                        return false;
                    }
                }
			}
		}

		/// <summary>
		/// Primary, Secondary and Tertiary act on release as Enter, Down and Up, and are always
		/// consumed. Back is consumed only when Escape closes an open list.
		/// </summary>
		private bool ListProcessControllerInput(MWin.ControllerInputData data)
		{
			switch (data.Action)
			{
				case MWin.ControllerAction.Primary:
				{
					if (!data.ButtonDown)
					{
						this.ListHandleKeyDown(Key.Enter);
					}
					return true;
				}

				case MWin.ControllerAction.Secondary:
				{
					if (!data.ButtonDown)
					{
						this.ListHandleKeyDown(Key.Down);
					}
					return true;
				}

				case MWin.ControllerAction.Tertiary:
				{
					if (!data.ButtonDown)
					{
						this.ListHandleKeyDown(Key.Up);
					}
					return true;
				}

				case MWin.ControllerAction.Back:
				{
					return this.ListHandleEscape();
				}

				case MWin.ControllerAction.Left:
				case MWin.ControllerAction.Right:
				case MWin.ControllerAction.Up:
				case MWin.ControllerAction.Down:
				{
					// While the list is open, all four directions are consumed, but only Up and
					// Down act, on press. While it is closed, they fall through to return false.
					if (this.ListIsOpen())
					{
						if (data.ButtonDown)
						{
							if (data.Action == MWin.ControllerAction.Up)
							{
								this.ListHandleKeyDown(Key.Up);
							}
							if (data.Action == MWin.ControllerAction.Down)
							{
								this.ListHandleKeyDown(Key.Down);
							}
						}
						return true;
					}
					break;
				}

				case MWin.ControllerAction.ChangeLeft:
				case MWin.ControllerAction.ChangeRight:
				case MWin.ControllerAction.ChangeLeftAlt:
				case MWin.ControllerAction.ChangeRightAlt:
				{
					// The Change actions act on press: left-type actions step up and right-type
					// actions step down, and they are consumed whether the list is open or not.
					if (data.ButtonDown)
					{
						if (data.Action == MWin.ControllerAction.ChangeLeft)
						{
							this.ListHandleKeyDown(Key.Up);
						}
						if (data.Action == MWin.ControllerAction.ChangeRight)
						{
							this.ListHandleKeyDown(Key.Down);
						}
						if (data.Action == MWin.ControllerAction.ChangeLeftAlt)
						{
							this.ListHandleKeyDown(Key.Up);
						}
						if (data.Action == MWin.ControllerAction.ChangeRightAlt)
						{
							this.ListHandleKeyDown(Key.Down);
						}
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only an open list reacts. A stick value beyond ±0.5 is consumed, and it steps one row
		/// only when RightStickInputRepeat(true) returns true; negative y steps up. Smaller
		/// non-zero values are not consumed.
		/// </summary>
		private bool ListHandleControllerRightStickInput(float yDir)
		{
			if (this.ListIsOpen())
			{
				if (yDir == 0)
				{
					return false;
				}
				if (yDir < -.5f)
				{
					if (this.RightStickInputRepeat(true))
					{
						this.ListHandleKeyDown(Key.Up);
					}
					return true;
				}
				if (yDir > .5f)
				{
					if (this.RightStickInputRepeat(true))
					{
						this.ListHandleKeyDown(Key.Down);
					}
					return true;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// Closes without committing; returns false when there was nothing to close.
		/// </summary>
		private bool ListHandleEscape()
		{
			if (!this._listInfo.isOpen)
			{
				return false;
			}
			this.ListClose(false, true);
			return true;
		}
		#endregion

		#region LIST _OTHER
		private void ListRefresh()
		{
		}
		#endregion
	}
	#endregion

	#region PANEL
	public partial class Button
	{
		#region PANEL _INIT
		/// <summary>
		/// Starts from a fresh PanelInfo, so allowNoPos, multi-selection and item sources all go
		/// back to their defaults.
		/// </summary>
		private void PanelReset()
		{
			this.PanelFree();
			this._panelInfo = new Button.PanelInfo();

			this.PanelUpdateNumPerPageVar(-1);
			this._type = Button.ButtonType.Panel;

			this.PanelGetSidebarDimensions();
		}

		/// <summary>
		/// Makes -1 a valid position, meaning that no item is selected. The Set* methods then start
		/// at -1 instead of 0.
		/// </summary>
		public void PanelAllowNoPos()
		{
			this._panelInfo.allowNoPos = true;
		}

        /// <summary>
        /// Reallocates selList right away. When called before any entries exist, selList stays null
        /// until a Set* call allocates it again.
        /// </summary>
        public void PanelAllowMultisel(bool allowMultisel, bool pressTogglesSel = false)
        {
            this._panelInfo.allowMultisel = allowMultisel;
            this._panelInfo.pressTogglesSel = pressTogglesSel;
            this.PanelAllocateMultiPos();
        }
        #endregion

        #region PANEL _DATA
        /// <summary>
        /// Each Set* method installs exactly one of five item sources and nulls the others, so
        /// lookups find the new one. After PanelFree, a negative count or a null array logs and
        /// returns, leaving the other fields as they were. numEntries is not compared with
        /// texts.Length; lookups beyond the array log an error and return the no-text string.
        /// </summary>
        public void PanelSetTexts(int numEntries, int numPerPage, TextContainer[] texts)
		{
			this.PanelFree();

			if (numEntries < 0)
			{
				Log.Error("invalid num entries:" + numEntries);
				return;
			}

			if (texts == null)
			{
				Log.Error("Null texts");
				return;
			}

			if (this._panelInfo.allowNoPos)
			{
				this._panelInfo.pos = -1;
			}
			else
			{
				this._panelInfo.pos = 0;
			}
			this._panelInfo.numEntries = numEntries;
			this.PanelUpdateNumPerPageVar(numPerPage);
			this._panelInfo.texts = texts;
			this._panelInfo.strings = null;
			this._panelInfo.textsCb = null;
			this._panelInfo.stringsCb = null;
			this._panelInfo.langSet = false;

			// Null entries are skipped; every other entry is made drawable with the button's font.
			foreach (TextContainer text in this._panelInfo.texts)
			{
				if (text != null)
				{
					text.EnsureDrawableByFont(this.GetTextFont(), true);
				}
			}

			this.PanelAllocateMultiPos();
			this.SetTextLanguageToken(null);
			this._panelInfo.panelDisplayPos = 0;
			this.PanelGetSidebarDimensions();
			this._setup = true;
		}

		/// <summary>
		/// Same reset sequence as PanelSetTexts, with a plain string array as the source.
		/// </summary>
		public void PanelSetStrings(int numEntries, int numPerPage, string[] strs)
		{
			this.PanelFree();

			if (numEntries < 0)
			{
				Log.Error("invalid num entries:" + numEntries);
				return;
			}

			if (strs == null)
			{
				Log.Error("Null strings");
				return;
			}

			if (this._panelInfo.allowNoPos)
			{
				this._panelInfo.pos = -1;
			}
			else
			{
				this._panelInfo.pos = 0;
			}
			this._panelInfo.numEntries = numEntries;
			this.PanelUpdateNumPerPageVar(numPerPage);
			this._panelInfo.texts = null;
			this._panelInfo.strings = strs;
			this._panelInfo.textsCb = null;
			this._panelInfo.stringsCb = null;
			this._panelInfo.langSet = false;

			this.PanelAllocateMultiPos();
			this.SetTextLanguageToken(null);
			this._panelInfo.panelDisplayPos = 0;
			this.PanelGetSidebarDimensions();
			this._setup = true;
		}

		/// <summary>
		/// Items are produced on demand by textsCb(index, button) rather than stored. No null check
		/// is made on the callback.
		/// </summary>
		public void PanelSetTextsCallback(int numEntries, int numPerPage, MWin.TextsCB textsCb)
		{
			this.PanelFree();

			if (numEntries < 0)
			{
				Log.Error("invalid num entries: " + numEntries);
				return;
			}

			if (this._panelInfo.allowNoPos)
			{
				this._panelInfo.pos = -1;
			}
			else
			{
				this._panelInfo.pos = 0;
			}
			this._panelInfo.numEntries = numEntries;
			this.PanelUpdateNumPerPageVar(numPerPage);
			this._panelInfo.texts = null;
			this._panelInfo.strings = null;
			this._panelInfo.textsCb = textsCb;
			this._panelInfo.stringsCb = null;
			this._panelInfo.langSet = false;

			this.PanelAllocateMultiPos();
			this.SetTextLanguageToken(null);
			this._panelInfo.panelDisplayPos = 0;
			this.PanelGetSidebarDimensions();
			this._setup = true;
		}

		/// <summary>
		/// Same as PanelSetTextsCallback, but the callback returns plain strings.
		/// </summary>
		public void PanelSetStringsCallback(int numEntries, int numPerPage, MWin.StringsCB strCb)
		{
			this.PanelFree();

			if (numEntries < 0)
			{
				Log.Error("invalid num entries: " + numEntries);
				return;
			}

			if (this._panelInfo.allowNoPos)
			{
				this._panelInfo.pos = -1;
			}
			else
			{
				this._panelInfo.pos = 0;
			}
			this._panelInfo.numEntries = numEntries;
			this.PanelUpdateNumPerPageVar(numPerPage);
			this._panelInfo.texts = null;
			this._panelInfo.strings = null;
			this._panelInfo.textsCb = null;
			this._panelInfo.stringsCb = strCb;
			this._panelInfo.langSet = false;

			this.PanelAllocateMultiPos();
			this.SetTextLanguageToken(null);
			this._panelInfo.panelDisplayPos = 0;
			this.PanelGetSidebarDimensions();
			this._setup = true;
		}

		/// <summary>
		/// Unlike the other Set* methods, this one rejects a count of zero and requires a token.
		/// langSet tells lookups to read entry i of that language token through Languages.LS.
		/// </summary>
		private void PanelSetStringsLanguageToken(int numEntries, int numPerPage, string token)
		{
			this.PanelFree();

			if (numEntries <= 0)
			{
				Log.Error("invalid num entries: " + numEntries);
				return;
			}

			if (StringExtensions.IsEmpty(token))
			{
				Log.Error("Null token");
				return;
			}

			if (this._panelInfo.allowNoPos)
			{
				this._panelInfo.pos = -1;
			}
			else
			{
				this._panelInfo.pos = 0;
			}
			this._panelInfo.numEntries = numEntries;
			this.PanelUpdateNumPerPageVar(numPerPage);
			this._panelInfo.texts = null;
			this._panelInfo.strings = null;
			this._panelInfo.textsCb = null;
			this._panelInfo.stringsCb = null;
			this._panelInfo.langSet = true;

			this.PanelAllocateMultiPos();
			this.SetTextLanguageToken(token);
			this._panelInfo.panelDisplayPos = 0;
			this.PanelGetSidebarDimensions();
			this._setup = true;
		}

		public void PanelSetPanelItemRenderCB(PANEL_ITEM_RENDER_CB renderCb)
		{
			this._panelInfo.panelItemRenderCb = renderCb;
		}

		public int PanelGetNumEntries()
		{
			return this._panelInfo.numEntries;
		}
		#endregion

		#region PANEL _POSITION
		/// <summary>
		/// selList gets one more slot than numEntries. It stays null for single selection or an
		/// empty panel, and the selection queries then report nothing selected.
		/// </summary>
		private void PanelAllocateMultiPos()
		{
			this.PanelFree();
			if (!this._panelInfo.allowMultisel)
			{
				return;
			}
			if (this._panelInfo.numEntries <= 0)
			{
				return;
			}
			this._panelInfo.selList = new bool[this._panelInfo.numEntries + 1];
			this.PanelClearAllSelectedItems();
		}

		/// <summary>
		/// callCallback 0 sends no button callback; any other value sends one with PanelVal set to
		/// callCallback - 1. A fromMousePress value of 2 switches to the mouse handling of
		/// modifiers below.
		/// </summary>
		public void PanelSetPos(int pos, sbyte callCallback = 0, sbyte fromMousePress = 0)
		{
			if (this._type != ButtonType.Panel)
			{
				Log.Error("Button is not a panel");
				return;
			}

			if (this._panelInfo.numEntries <= 0)
			{
				return;
			}

			// Clamping example with 5 entries: 7 becomes 4, and -3 becomes -1 when allowNoPos is
			// set or 0 otherwise. A position of -1 skips the multi-selection update.
			if (this._panelInfo.allowNoPos)
			{
				if (pos <= -1)
				{
					pos = -1;
				}
				else if (pos >= this._panelInfo.numEntries)
				{
					pos = this._panelInfo.numEntries - 1;
				}
			}
			else
			{
				if (pos >= this._panelInfo.numEntries)
				{
					pos = this._panelInfo.numEntries - 1;
				}
				if (pos < 0)
				{
					pos = 0;
				}
			}

			this._panelInfo.pos = pos;

			if (this._panelInfo.allowMultisel && this._panelInfo.selList != null)
			{
				if (pos >= 0 && pos <= this._panelInfo.numEntries)
				{
					bool isCtrl;
					bool isShift;

					if (Platform.IsMobile())
					{
						/*This code assumes that on mobile the mouse will never
						 * be available, and therefore fromMousePress is impossible*/
						isCtrl = true;
						isShift = false;
					}
					else
					{
						// For a mouse press the Shift keys are read straight from the keyboard
						// state and Ctrl is ignored. For other sources pressTogglesSel makes a
						// plain press act like Ctrl, and the program's modifier queries override
						// it.
						if (fromMousePress == (sbyte)2)
						{
							isCtrl = false;
							isShift = false;
							if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Microsoft.Xna.Framework.Input.Keys.LeftShift) ||
								Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Microsoft.Xna.Framework.Input.Keys.RightShift))
							{
								isShift = true;
							}
						}
						else
						{
							isCtrl = this._panelInfo.pressTogglesSel;
							isShift = false;

							if (this._program.IsPcControlOrMacCommandPressed())
							{
								isCtrl = true;
							}
							if (this._program.IsShiftPressed())
							{
								isShift = true;
							}
						}
					}

					// Ctrl toggles only this item and keeps the rest of the selection.
					if (isCtrl)
					{
						if (this._panelInfo.selList[pos])
						{
							this._panelInfo.selList[pos] = false;
						}
						else
						{
							this._panelInfo.selList[pos] = true;
						}
					}
					else if (isShift)
					{
						// Shift selects the inclusive range between lastPosPressed and pos; for
						// example, last 2 and pos 5 sets items 2 to 5. Non-mouse input clears
						// everything first, while a mouse press adds to the existing selection.
						if (pos != this._panelInfo.lastPosPressed)
						{
							if (fromMousePress != (sbyte)2)
							{
								for (int i = 0; i < this._panelInfo.numEntries; i++)
								{
									this._panelInfo.selList[i] = false;
								}
							}
							if (this._panelInfo.lastPosPressed >= 0 &&
								this._panelInfo.lastPosPressed <= this._panelInfo.numEntries)
							{
								if (this._panelInfo.lastPosPressed > pos)
								{
									for (int i = pos; i <= this._panelInfo.lastPosPressed; i++)
									{
										this._panelInfo.selList[i] = true;
									}
								}
								else
								{
									for (int i = this._panelInfo.lastPosPressed; i <= pos; i++)
									{
										this._panelInfo.selList[i] = true;
									}
								}
							}
						}
					}
					else
					{
						// A plain selection replaces the whole set with this one item.
						for (int i = 0; i < this._panelInfo.numEntries; i++)
						{
							this._panelInfo.selList[i] = false;
						}
						this._panelInfo.selList[pos] = true;
					}
				}
			}

			// Updated on every call, so it is the anchor for the next Shift range.
			this._panelInfo.lastPosPressed = pos;

			// Scrolls just far enough to show pos. For example, with numPerPage 4, display
			// position 0 and pos 6, the display position becomes 3, showing rows 3 to 6. A pos
			// above the window becomes the top row.
			if (pos >= this._panelInfo.panelDisplayPos + this._panelInfo.numPerPage)
			{
				this._panelInfo.panelDisplayPos =
					pos - this._panelInfo.numPerPage + 1;
			}
			if (pos < this._panelInfo.panelDisplayPos)
			{
				this._panelInfo.panelDisplayPos = pos;
				if (this._panelInfo.panelDisplayPos < 0)
				{
					this._panelInfo.panelDisplayPos = 0;
				}
			}
			this.EnsureDisplayPosOk();

			this.PanelGetSidebarDimensions();

			// Mirrors the position into a registered variable, cast to that variable's type.
			if (this._regVar.VarType == RegVarType.Int)
			{
				if (this._regVar.IntVar != null)
				{
					this._regVar.IntVar.Value = pos;
				}
			}
			else if (this._regVar.VarType == RegVarType.Short)
			{
				if (this._regVar.ShortVar != null)
				{
					this._regVar.ShortVar.Value = (short)pos;
				}
			}
			else if (this._regVar.VarType == RegVarType.Ushort)
			{
				if (this._regVar.UShortVar != null)
				{
					this._regVar.UShortVar.Value = (ushort)pos;
				}
			}
			else if (this._regVar.VarType == RegVarType.SByte)
			{
				if (this._regVar.SByteVar != null)
				{
					this._regVar.SByteVar.Value = (sbyte)pos;
				}
			}
			else if (this._regVar.VarType == RegVarType.Byte)
			{
				if (this._regVar.ByteVar != null)
				{
					this._regVar.ByteVar.Value = (byte)pos;
				}
			}

			// When a button callback is sent, the method returns early and
			// CallUpdateVarCallbackWithChecks is not run. The update-var callback runs only when
			// no button callback went out.
			if (callCallback != 0)
			{
				if (this.HasCallback(false))
				{
					Button.CallbackInfo cbInfo = this.FillCallbackInfo();
					cbInfo.PanelVal = (sbyte)(callCallback - 1);
					cbInfo.PanelPos = this._panelInfo.pos;
					cbInfo.PanelFromMousePress = fromMousePress;
					this.CallCallback(cbInfo);
					return;
				}
			}

			this.CallUpdateVarCallbackWithChecks();
		}

		internal int PanelGetPos()
		{
			return this._panelInfo.pos;
		}

		public void PanelClearAllSelectedItems()
		{
			if (this._panelInfo.allowMultisel == false ||
				this._panelInfo.selList == null)
			{
				return;
			}
			for (int i = 0; i < this._panelInfo.numEntries; i++)
			{
				this._panelInfo.selList[i] = false;
			}
		}

		public void PanelSelectItem(int itemNum, bool sel)
		{
			if (this._panelInfo.allowMultisel == false ||
				this._panelInfo.selList == null)
			{
				return;
			}
			if (itemNum < 0 || itemNum >= this._panelInfo.numEntries)
			{
				return;
			}
			this._panelInfo.selList[itemNum] = sel;
		}

		public bool PanelIsItemSelected(int itemNum)
		{
			if (this._panelInfo.allowMultisel == false ||
				this._panelInfo.selList == null)
			{
				return false;
			}
			if (itemNum < 0 || itemNum >= this._panelInfo.numEntries)
			{
				return false;
			}
			return this._panelInfo.selList[itemNum];
		}

		public int PanelGetNumSelectedItems()
		{
			if (this._panelInfo.allowMultisel == false ||
				this._panelInfo.selList == null)
			{
				return 0;
			}

			int numSel = 0;
			for (int i = 0; i < this._panelInfo.numEntries; i++)
			{
				if (this._panelInfo.selList[i])
				{
					numSel++;
				}
			}
			return numSel;
		}

		/// <summary>
		/// index is zero-based among the selected items. Returns -1 when fewer than index + 1 items
		/// are selected.
		/// </summary>
		public int PanelGetNthSelectedItemNum(int index)
		{
			if (this._panelInfo.allowMultisel == false ||
				this._panelInfo.selList == null)
			{
				return -1;
			}

			int numSel = 0;
			for (int i = 0; i < this._panelInfo.numEntries; i++)
			{
				if (this._panelInfo.selList[i])
				{
					if (numSel == index)
					{
						return i;
					}
					numSel++;
				}
			}
			return -1;
		}

		/// <summary>
		/// Single selection returns a one-element array, or null when pos is -1 or out of range.
		/// Multi-selection returns indices in ascending order, or an empty array when none are
		/// selected.
		/// </summary>
		public int[] PanelGetSelectedItems()
		{
			if (!this._panelInfo.allowMultisel)
			{
				if (this._panelInfo.pos >= 0 &&
					this._panelInfo.pos < this._panelInfo.numEntries)
				{
					return new int[] { this._panelInfo.pos };
				}
				return null;
			}

			int numSel = this.PanelGetNumSelectedItems();
			int[] retVal = new int[numSel];
			for (int i = 0; i < numSel; i++)
			{
				retVal[i] = this.PanelGetNthSelectedItemNum(i);
			}
			return retVal;
		}

		/// <summary>
		/// Clamps to 0..numEntries-numPerPage and may be fractional for smooth scrolling. For
		/// example, with 20 entries and 5 per page the maximum is 15.
		/// </summary>
		public void PanelSetDisplayPos(float displayPos)
		{
			if (this._panelInfo.numEntries <= 0)
			{
				return;
			}

			if (displayPos >
				(float)(this._panelInfo.numEntries -
					this._panelInfo.numPerPage))
			{
				displayPos =
					(float)(this._panelInfo.numEntries -
						this._panelInfo.numPerPage);
			}
			if (displayPos < 0)
			{
				displayPos = 0;
			}

			this._panelInfo.panelDisplayPos = displayPos;
			this.EnsureDisplayPosOk();
			this.PanelGetSidebarDimensions();
		}

		/// <summary>
		/// Same clamp as PanelSetDisplayPos. When there are fewer entries than fit on a page the
		/// upper bound is negative and is lifted to 0, so the display position becomes 0.
		/// </summary>
		private void EnsureDisplayPosOk()
		{
			int here = this._panelInfo.numEntries - this._panelInfo.numPerPage;
			if (here < 0)
			{
				here = 0;
			}
			if (this._panelInfo.panelDisplayPos > here)
			{
				this._panelInfo.panelDisplayPos = here;
			}
			if (this._panelInfo.panelDisplayPos < 0)
			{
				this._panelInfo.panelDisplayPos = 0;
			}
		}

		public float PanelGetDisplayPos()
		{
			return this._panelInfo.panelDisplayPos;
		}

		/// <summary>
		/// Returns the inclusive start and exclusive end of the shown rows, truncating a fractional
		/// display position. For example, display position 3.7, numPerPage 5 and 6 entries give 3
		/// and 6. Returns false with both set to -1 when numPerPage is not positive.
		/// </summary>
		public bool PanelGetStartAndEndDisplayPos(out int startPos, out int endPos)
		{
			startPos = -1;
			endPos = -1;

			if (this._panelInfo.numPerPage <= 0)
			{
				return false;
			}

			int sp = (int)this._panelInfo.panelDisplayPos;
			int ep = (int)this._panelInfo.panelDisplayPos + this._panelInfo.numPerPage;
			if (ep < 0)
			{
				ep = 0;
			}
			if (ep > this._panelInfo.numEntries)
			{
				ep = this._panelInfo.numEntries;
			}
			if (sp < 0)
			{
				sp = 0;
			}
			if (sp > this._panelInfo.numEntries)
			{
				sp = this._panelInfo.numEntries;
			}
			startPos = sp;
			endPos = ep;
			return true;
		}

		public int PanelGetNumDisplayedItems()
		{
			int sp;
			int ep;
			if (!this.PanelGetStartAndEndDisplayPos(out sp, out ep))
			{
				return 0;
			}
			return (ep - sp);
		}

		public int PanelGetCenteredDisplayedItemNumber()
		{
			int sp;
			int ep;
			if (!this.PanelGetStartAndEndDisplayPos(out sp, out ep))
			{
				return 0;
			}
			// Example: start 3 and end 8 give 3 + 2 = 5.
			int dpos = sp + ((ep - sp) / 2);
			if (dpos < 0)
			{
				dpos = 0;
			}
			return dpos;
		}

		public int PanelGetNthDisplayedItemsItemNumber(int displayItemNum)
		{
			int sp;
			int ep;
			if (!this.PanelGetStartAndEndDisplayPos(out sp, out ep))
			{
				return -1;
			}
			// displayItemNum is not range-checked; the result is simply start plus that offset.
			return (sp + displayItemNum);
		}

		public Dimension? PanelGetNthItemsDimension(int itemNum)
		{
			int sp;
			int ep;
			if (!this.PanelGetStartAndEndDisplayPos(out sp, out ep))
			{
				return null;
			}
			// Accepts items from start through end inclusive, then converts the item to its offset
			// in the shown window.
			if (itemNum < sp || itemNum > ep)
			{
				return null;
			}
			return this.PanelGetNthDisplayedItemsDimension(itemNum - sp);
		}

		public Dimension? PanelGetNthDisplayedItemsDimension(
			int displayItemNum
		)
		{
			int sp;
			int ep;
			if (!this.PanelGetStartAndEndDisplayPos(out sp, out ep))
			{
				return null;
			}
			float rectw = this._panelInfo.sideBar.BoxW;
			// The fractional part of the display position shifts every row up. For example, with
			// itemHeight 20, area Y 100, display position 3.5 and start 3, offset 2 lies at (2 -
			// 0.5) * 20 + 100 = 130. Width comes from the sidebar's box width.
			float panelDisplayPosDelta = this._panelInfo.panelDisplayPos - sp;

			// The loop runs up to end inclusive, so an offset equal to end - start still yields a
			// dimension.
			for (int i = sp; i <= ep; i++)
			{
				float theY = ((float)(i - sp) - panelDisplayPosDelta) *
					this._panelInfo.itemHeight + this._actualArea.Y;

				if (i == sp + displayItemNum)
				{
					return new Dimension(
						this._actualArea.X,
						theY,
						rectw,
						this._panelInfo.itemHeight
					);
				}
			}
			return null;
		}

		/// <summary>
		/// With the sidebar shown, the full area bottom is returned. Otherwise the bottom of the
		/// last shown row is used, falling back to the area bottom when no row is available.
		/// </summary>
		public float PanelGetDisplayAreaY2()
		{
			if (this._panelInfo.showSideBar)
			{
				return this._actualArea.Y2;
			}

			int c = this.PanelGetNumDisplayedItems();
			if (c <= 0)
			{
				return this._actualArea.Y2;
			}
			Dimension? dim = this.PanelGetNthDisplayedItemsDimension(c - 1);
			if (dim == null)
			{
				return this._actualArea.Y2;
			}
			return ((Dimension)dim).Y2;
		}

		private int PanelGetNumEntriesPerPage()
		{
			return this._panelInfo.numPerPage;
		}
		#endregion

		#region PANEL _STRINGS
		/// <summary>
		/// Lookup order is textsCb, stringsCb, texts, strings, then the language token. A position
		/// of -1 or one past the end yields the no-text string.
		/// </summary>
		private string PanelGetSelString()
		{
			if (this._panelInfo.pos < 0 ||
				this._panelInfo.pos >= this._panelInfo.numEntries)
			{
				return MonoGameGlobal.SHOW_NO_TEXT_STRING;
			}

			if (this._panelInfo.textsCb != null)
			{
				return this._panelInfo.textsCb(this._panelInfo.pos, this).GetTextOrNull();
			}
			else if (this._panelInfo.stringsCb != null)
			{
				return this._panelInfo.stringsCb(this._panelInfo.pos, this);
			}
			else if (this._panelInfo.texts != null)
			{
				if (this._panelInfo.pos >= this._panelInfo.texts.Length)
				{
					Log.Error("Not enough texts.");
					return MonoGameGlobal.SHOW_NO_TEXT_STRING;
				}
				return this._panelInfo.texts[this._panelInfo.pos].GetTextOrNull();
			}
			else if (this._panelInfo.strings != null)
			{
				if (this._panelInfo.pos >= this._panelInfo.strings.Length)
				{
					Log.Error("Not enough texts.");
					return MonoGameGlobal.SHOW_NO_TEXT_STRING;
				}
				return this._panelInfo.strings[this._panelInfo.pos];
			}
			else if (this._panelInfo.langSet)
			{
				return Languages.LS(this._langTokenNum, this._panelInfo.pos).GetTextOrNull();
			}
			else
			{
				return MonoGameGlobal.SHOW_NO_TEXT_STRING;
			}
		}

		/// <summary>
		/// Same lookup order as PanelGetSelString, for any index.
		/// </summary>
		public string PanelGetStringAtPos(int pos)
		{
			if (pos < 0 || pos >= this._panelInfo.numEntries)
			{
				return MonoGameGlobal.SHOW_NO_TEXT_STRING;
			}

			if (this._panelInfo.textsCb != null)
			{
				return this._panelInfo
					.textsCb(pos, this)
					.GetTextOrNull();
			}
			else if (this._panelInfo.stringsCb != null)
			{
				return this._panelInfo.stringsCb(pos, this);
			}
			else if (this._panelInfo.texts != null)
			{
				if (pos >= this._panelInfo.texts.Length)
				{
					Log.Error("Not enough texts.");
					return MonoGameGlobal.SHOW_NO_TEXT_STRING;
				}
				return this._panelInfo.texts[pos].GetTextOrNull();
			}
			else if (this._panelInfo.strings != null)
			{
				if (pos >= this._panelInfo.strings.Length)
				{
					Log.Error("Not enough strings.");
					return MonoGameGlobal.SHOW_NO_TEXT_STRING;
				}
				return this._panelInfo.strings[pos];
			}
			else if (this._panelInfo.langSet)
			{
				return Languages.LS(
					this._langTokenNum,
					pos
				).GetTextOrNull();
			}
			else
			{
				return MonoGameGlobal.SHOW_NO_TEXT_STRING;
			}
		}

		/// <summary>
		/// Selects the first entry that StringExtensions.Is matches, sending the callback with
		/// PanelVal 0. Returns false when nothing matches.
		/// </summary>
		public bool PanelSetPosToString(string str)
		{
			if (!StringExtensions.HasContent(str))
			{
				Log.Error("No string.");
				return false;
			}
			for (int i = 0; i < this._panelInfo.numEntries; i++)
			{
				if (StringExtensions.Is(this.PanelGetStringAtPos(i), str))
				{
					this.PanelSetPos(i, 1, 0);
					return true;
				}
			}
			return false;
		}

		public void PanelShowSel(bool show)
		{
			this._panelInfo.showSel = show;
		}
		#endregion

		#region PANEL _UTIL
		/// <summary>
		/// Puts pos mid-page, then clamps. For example, pos 10 with numPerPage 5 gives 10 - 2 = 8;
		/// a pos of -1 is treated as 0.
		/// </summary>
		public void PanelCenterToPosIfPossible()
		{
			int thePos = this._panelInfo.pos;
			if (this._panelInfo.pos < 0)
			{
				thePos = 0;
			}
			this._panelInfo.panelDisplayPos =
				thePos - (this._panelInfo.numPerPage / 2);
			this.EnsureDisplayPosOk();
			this.PanelGetSidebarDimensions();
		}

		/// <summary>
		/// Moves the display position by the distance p lies outside the window; PanelSetDisplayPos
		/// then clamps it. A negative p does nothing.
		/// </summary>
		public void PanelEnsurePosIsVisible(int? posToUse = null)
		{
			int sp;
			int ep;
			if (!this.PanelGetStartAndEndDisplayPos(out sp, out ep))
			{
				return;
			}
			int p;
			if (posToUse != null)
			{
				p = (int)posToUse;
			}
			else
			{
				p = this.PanelGetPos();
			}
			if (p < 0)
			{
				return;
			}
			if (p < sp)
			{
				this.PanelSetDisplayPos(this._panelInfo.panelDisplayPos -
					(sp - p));
			}
			if (p > ep)
			{
				this.PanelSetDisplayPos(this._panelInfo.panelDisplayPos +
					(p - ep));
			}
		}

		/// <summary>
		/// Clears entries and sources but keeps allowNoPos, langSet and numPerPage. The position is
		/// set to 0 whatever allowNoPos says.
		/// </summary>
		public void PanelEmpty()
		{
			this.PanelFree();

			this._panelInfo.pos = 0;
			this._panelInfo.lastPosPressed = 0;
			this._panelInfo.numEntries = 0;
			this._panelInfo.textsCb = null;
			this._panelInfo.stringsCb = null;
			this._panelInfo.texts = null;
			this._panelInfo.strings = null;
			this._panelInfo.panelDisplayPos = 0;
			this._panelInfo.afterDragSpeed = 0;
			this.PanelGetSidebarDimensions();
		}

		public void PanelSetEntryColour(int entry, ColourRGBA? col)
		{
			if (entry < 0 || entry >= this._panelInfo.numEntries)
			{
				Log.Error("Invalid entry num: " + entry);
				return;
			}

			// Builds the colour list lazily, filling every entry with _textColour, whenever it is
			// missing or its length no longer matches numEntries. A null col only triggers that
			// build.
			if (this._panelInfo.cols == null ||
				this._panelInfo.numEntries != this._panelInfo.cols.Count)
			{
				this._panelInfo.cols = new List<ColourRGBA>();
				for (int i = 0; i < this._panelInfo.numEntries; i++)
				{
					this._panelInfo.cols.Add(this._textColour);
				}
			}

			if (col != null)
			{
				this._panelInfo.cols[entry] = new ColourRGBA((ColourRGBA)col);
			}
		}

		public void PanelSetMaxStringLength(int maxStrLen)
		{
			this._panelInfo.maxStrLen = maxStrLen;
		}

		public void PanelSetPosAndUpdateCallback<T>(T pos, UpdateVarCallback cb)
		{
			/*
			 * This just ensures that when you call this while the update var
			 * callback is not null then it will operate like a normal set pos
			 * call.  without this, if you forget to unset the Update
			 * callback this set pos call will explode stuff.
			 * 
			 * mod:function(self, ref value):
			 * 
			 * self:SetUpdateVarCallback(nil)
			 * self:SetPos(value)
			 * self:SetUpdateVarCallback(mod)
			 * 
			 * end function
			 * 
			 * */

			this.SetUpdateVarCallback(null);
			this.PanelSetPosGeneric(pos, (sbyte)0);
			this.SetUpdateVarCallback(cb);
		}

		/// <summary>
		/// Chooses the PanelSetPos overload from the runtime type code, unboxing through object
		/// before widening to int. Any other type is logged and ignored. No callback is sent from
		/// PanelSetPosAndUpdateCallback because it passes 0.
		/// </summary>
		private void PanelSetPosGeneric<T>(T pos, sbyte callCallback)
		{
			switch (Type.GetTypeCode(pos.GetType()))
			{
				case TypeCode.Byte:
				{
					this.PanelSetPos((byte)(object)pos, callCallback, (sbyte)0);
					return;
				}

				case TypeCode.SByte:
				{
					this.PanelSetPos((sbyte)(object)pos, callCallback, (sbyte)0);
					return;
				}

				case TypeCode.Int16:
				{
					this.PanelSetPos((short)(object)pos, callCallback, (sbyte)0);
					return;
				}

				case TypeCode.UInt16:
				{
					this.PanelSetPos((ushort)(object)pos, callCallback, (sbyte)0);
					return;
				}

				case TypeCode.Int32:
				{
					this.PanelSetPos((int)(object)pos, callCallback, (sbyte)0);
					return;
				}

				default:
				{
					Log.Error("Unsupported type:" + pos.GetType());
					return;
				}
			}
		}

		/// <summary>
		/// Ignored unless the button is a panel and registration succeeds. The position is then set
		/// from the variable's current value, so the display matches the variable.
		/// </summary>
		public void PanelRegisterIntVariable(IntHolder regVar, sbyte callCallback)
		{
			if (this._type != ButtonType.Panel)
			{ return; }

			if (!this.RegisterIntVariable(
				regVar,
				1)
			)
			{ return; }

			this.PanelSetPos(regVar.Value, (sbyte)callCallback, (sbyte)0);
		}
		/// <summary>
		/// Same as the int version, for a short holder read through its Holder&lt;short&gt;
		/// conversion.
		/// </summary>
		private void PanelRegisterShortVariable(ShortHolder regVar, sbyte callCallback)
		{
			if (this._type != ButtonType.Panel)
			{ return; }

			if (!this.RegisterShortVariable(
				regVar,
				1))
			{ return; }

			this.PanelSetPos((short)(Holder<short>)regVar, (sbyte)callCallback, (sbyte)0);
		}
		/// <summary>
		/// Same pattern for an sbyte holder, which is registered without the extra argument.
		/// </summary>
		private void PanelRegisterSByteVariable(SByteHolder regVar, sbyte callCallback)
		{
			if (this._type != ButtonType.Panel)
			{ return; }

			if (!this.RegisterSByteVariable(regVar))
			{ return; }

			this.PanelSetPos((sbyte)(Holder<sbyte>)regVar, (sbyte)callCallback, (sbyte)0);
		}
		#endregion
	}
	#endregion
}

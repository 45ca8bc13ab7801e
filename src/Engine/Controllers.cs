/*
 * Polls gamepad 0 once per Tick and turns each change in its state into an Action passed to a
 * single callback. It adds timed auto-repeat for twelve buttons, and it refuses input from a pad
 * whose sticks do not read centered, disabling controllers until they recover. It also decides
 * whether the system mouse cursor or the custom cursor is shown, switching between mouse use and
 * stick, D-pad or keyboard use. It owns optional helpers for cursors, controller visuals and
 * button icons, which are built in the constructor from flags and need LoadResources before
 * drawing. The static PassActionToMWin maps Actions onto menu-window controller actions.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Engine.GUI;


namespace Engine {
	public class Controllers {
		// Delegate function syntax:
		// <access_modifier> <delegate> <return_type> <delegate_name>([parameters, if any]);
		// ---
		// access modifier: public private etc
		// delegate: self explanatory
		// return_type: void, int, whatever
		// delegate_name: GiveMeFiveDelegate, MoveWhateverDelegate, etc
		// [parameters]: optional parentheses containing the parameters when calling
		// ---
		// example: public delegate void GiveMeFiveDelegate(int myNumber = 5);
		//
		// To attach to the delegate, do it the same way as other callbacks,
		// but where the parameters need to match whatever was in the [parameters],
		// if anything.
		// Must ensure that we call the attached callback function with correct syntax too,
		// i.e. use brackets and semi-colon and parameters.

		public enum ControlItem {
			/// <summary>
			/// Connected and Disconnected carry neither a button state nor an axis value; the four
			/// thumb-stick axis items carry AxisAmount; every other item carries a ButtonState.
			/// </summary>
			Connected,
			Disconnected,
			AButton,
			BButton,
			XButton,
			YButton,
			LeftShoulderButton,
			LeftTriggerButton,
			RightShoulderButton,
			RightTriggerButton,
			DPadLeft,
			DPadRight,
			DPadUp,
			DPadDown,
			LeftThumbStickXAxis,
			LeftThumbStickYAxis,
			RightThumbStickXAxis,
			RightThumbStickYAxis,
			LeftStickButton,
			RightStickButton,
			SelectButton,
			StartButton
		};

		public enum ControlButtonState {
			Pressed,
			Repeating,
			Released
		}

		/// <summary>
		/// An event passed to the callback. ButtonState is an enum whose default is its first
		/// member, Pressed, so Actions built with only a control, or with an axis amount, report
		/// ButtonPressed() as true.
		/// </summary>
		public class Action {
			public ControlItem Control;
			public ControlButtonState ButtonState;
			public float AxisAmount;

			public Action(ControlItem control) {
				Control = control;
			}

			public Action(ControlItem control, ControlButtonState buttonState) {
				Control = control;
				ButtonState = buttonState;
			}

			/// <summary>
			/// Converts the XNA button state, which yields only Pressed or Released; Repeating is
			/// produced only by the auto-repeat code.
			/// </summary>
			public Action(ControlItem control, ButtonState buttonState) {
				Control = control;
				if(buttonState == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
					ButtonState = ControlButtonState.Pressed;
				else
					ButtonState = ControlButtonState.Released;
			}

			public Action(ControlItem control, float axisAmount) {
				Control = control;
				AxisAmount = axisAmount;
			}

			public bool ButtonPressed() {
				return ButtonState == ControlButtonState.Pressed;
				}

			public bool ButtonRepeating() {
				return ButtonState == ControlButtonState.Repeating;
				}

			/// <summary>
			/// Listeners that treat held buttons like fresh presses, such as menu navigation, use
			/// this to react to both the first press and its repeats.
			/// </summary>
			public bool ButtonPressedOrRepeating() {
				return (ButtonState == ControlButtonState.Pressed ||
					ButtonState == ControlButtonState.Repeating);
				}

			public bool ButtonReleased() {
				return ButtonState == ControlButtonState.Released;
				}
			}

		/// <summary>
		/// The only channel through which events leave this class; each invocation site uses
		/// ?.Invoke, so a null callback drops events silently.
		/// </summary>
		public delegate void ControllerInputOccurredDelegate(Action action);

		private Program _program;
		private ControllerInputOccurredDelegate _controllerInputOccurredCB;
		/// <summary>
		/// Holds the last polled state that produced a change. Tick compares each new poll against
		/// it, and MoveCursorWithLeftStickInput reads the stick values from it.
		/// </summary>
		public GamePadState CurrentGamePadState;

		/// <summary>
		/// Must equal the member count of RepeatableButton, because Tick and the repeat code cast
		/// loop indices 0 to 11 to that enum and use them to index _repeatableButtons.
		/// </summary>
		private const int NumRepeatableButtons = 12;
		private enum RepeatableButton {
			A,
			B,
			X,
			Y,
			LeftShoulder,
			LeftTrigger,
			RightShoulder,
			RightTrigger,
			DPadLeft,
			DPadRight,
			DPadUp,
			DPadDown
			}

		/// <summary>
		/// A non-null NextRepeatTime means the button is held; it is the time of the next Repeating
		/// event. NumRepeats drives the speed-up of repeats.
		/// </summary>
		private class RepeatableButtonInfo {
			public DateTime? NextRepeatTime;
			public bool Repeating;
			public int NumRepeats;
			public ControlItem Control;
			public override string ToString() {
				return $"{Control} + (R:{Repeating.ToYN()})";
				}
			}
		private RepeatableButtonInfo[] _repeatableButtons;
		/// <summary>
		/// Cached result of whether any button has a non-null NextRepeatTime, so Tick can skip the
		/// twelve-button repeat scan when nothing is held.
		/// </summary>
		private bool _isARepeatableButtonBeingPressed;

		/// <summary>
		/// In seconds. It is both the grace period for sticks to settle before a pad counts as
		/// faulty and the interval between rechecks while disabled.
		/// </summary>
		private const double CHECK_STICKS_OK_TIME = 1.0;

		private Settings _settings;
		private Cursors _cursors;
		private GamePadVisuals _gamePadVisuals;
		private ButtonIcons _buttonIcons;
		private bool _usingMouseForMoving;
		/// <summary>
		/// Hysteresis counter between mouse mode and non-mouse mode. Mouse moves count up toward
		/// 100; stick changes subtract 5 and D-pad or keyboard input drops it to 0.
		/// </summary>
		private int _mouseMoveCount;
		private bool _mainProgramCursorOn;
		private bool _needToCheckSticks;
		/// <summary>
		/// Wall-clock deadline for the stick check, whereas the two recheck fields below are in
		/// _program._currentTime units.
		/// </summary>
		private DateTime? _checkSticksEndTime;
		private bool _sticksProblemOccurred;
		private double? _sticksRecheckTime;
		private double? _sticksRecheckTimeout;

		private bool _dontAttachAnyButtonIconsToButtons;

		//========
		//OTHER
		//========

		public static void PassActionToMWin(Action action, MWin mwin) {
			if(action == null || mwin == null) {
				Log.ErrorBadParameters(); return; }
			if(!mwin.IsOn()) {
				Log.Error("MWin is not on."); return; }

			switch(action.Control) {
			case ControlItem.AButton:
				mwin.ProcessControllerInput(new MWin.ControllerInputData {
					Action = MWin.ControllerAction.Primary,
					ButtonDown = action.ButtonPressedOrRepeating(),
					Repeating = action.ButtonRepeating()
					});
				break;
			case ControlItem.BButton:
				mwin.ProcessControllerInput(new MWin.ControllerInputData {
					Action = MWin.ControllerAction.Back,
					ButtonDown = action.ButtonPressedOrRepeating(),
					Repeating = action.ButtonRepeating()
					});
				break;
			case ControlItem.XButton:
				mwin.ProcessControllerInput(new MWin.ControllerInputData {
					Action = MWin.ControllerAction.Secondary,
					ButtonDown = action.ButtonPressedOrRepeating(),
					Repeating = action.ButtonRepeating()
					});
				break;
			case ControlItem.YButton:
				mwin.ProcessControllerInput(new MWin.ControllerInputData {
					Action = MWin.ControllerAction.Tertiary,
					ButtonDown = action.ButtonPressedOrRepeating(),
					Repeating = action.ButtonRepeating()
					});
				break;
			case ControlItem.LeftShoulderButton:
				mwin.ProcessControllerInput(new MWin.ControllerInputData {
					Action = MWin.ControllerAction.ChangeLeft,
					ButtonDown = action.ButtonPressedOrRepeating(),
					Repeating = action.ButtonRepeating()
					});
				break;
			case ControlItem.LeftTriggerButton:
				mwin.ProcessControllerInput(new MWin.ControllerInputData {
					Action = MWin.ControllerAction.ChangeLeftAlt,
					ButtonDown = action.ButtonPressedOrRepeating(),
					Repeating = action.ButtonRepeating()
					});
				break;
			case ControlItem.RightShoulderButton:
				mwin.ProcessControllerInput(new MWin.ControllerInputData {
					Action = MWin.ControllerAction.ChangeRight,
					ButtonDown = action.ButtonPressedOrRepeating(),
					Repeating = action.ButtonRepeating()
					});
				break;
			case ControlItem.RightTriggerButton:
				mwin.ProcessControllerInput(new MWin.ControllerInputData {
					Action = MWin.ControllerAction.ChangeRightAlt,
					ButtonDown = action.ButtonPressedOrRepeating(),
					Repeating = action.ButtonRepeating()
					});
				break;
			case ControlItem.DPadLeft:
				mwin.ProcessControllerInput(new MWin.ControllerInputData {
					Action = MWin.ControllerAction.Left,
					ButtonDown = action.ButtonPressedOrRepeating(),
					Repeating = action.ButtonRepeating()
					});
				break;
			case ControlItem.DPadRight:
				mwin.ProcessControllerInput(new MWin.ControllerInputData {
					Action = MWin.ControllerAction.Right,
					ButtonDown = action.ButtonPressedOrRepeating(),
					Repeating = action.ButtonRepeating()
					});
				break;
			case ControlItem.DPadUp:
				mwin.ProcessControllerInput(new MWin.ControllerInputData {
					Action = MWin.ControllerAction.Up,
					ButtonDown = action.ButtonPressedOrRepeating(),
					Repeating = action.ButtonRepeating()
					});
				break;
			case ControlItem.DPadDown:
				mwin.ProcessControllerInput(new MWin.ControllerInputData {
					Action = MWin.ControllerAction.Down,
					ButtonDown = action.ButtonPressedOrRepeating(),
					Repeating = action.ButtonRepeating()
					});
				break;
			case ControlItem.SelectButton:
				// Repeats are dropped so Menu fires once per physical press, and only a Pressed
				// state counts as down.
				if(!action.ButtonRepeating()) {
					mwin.ProcessControllerInput(new MWin.ControllerInputData {
						Action = MWin.ControllerAction.Menu,
						ButtonDown = action.ButtonPressed()
						});
					}
				break;
			case ControlItem.StartButton:
				if(!action.ButtonRepeating()) {
					mwin.ProcessControllerInput(new MWin.ControllerInputData {
						Action = MWin.ControllerAction.Start,
						ButtonDown = action.ButtonPressed()
						});
					}
				break;
			default:
				//Don't care about all other inputs to our main menu windows.
				break;
				}
			}

		/// <summary>
		/// With no initial settings, defaults are used. The mouse starts as the active pointer,
		/// with the counter at 20, so a few stick moves or one D-pad press are needed to switch to
		/// the custom cursor.
		/// </summary>
		public Controllers(Program program, ControllerInputOccurredDelegate controllerInputOccurredCB,
				Settings? initialSettings = null, bool useCursors = false,
				bool useGamePadVisuals = false, bool useButtons = false) {
			_program = program;
			_controllerInputOccurredCB = controllerInputOccurredCB;

			if(initialSettings != null) {
				_settings = initialSettings.Value;
				}
			else {
				_settings = new Settings(true);
				}

			_usingMouseForMoving = true;
			_mouseMoveCount = 20;
			_mainProgramCursorOn = true;

			if(useCursors) {
				_cursors = new Cursors(_program) {
					CursorType = _settings.CursorType,
					Size = _settings.CursorSize,
					Alpha = _settings.CursorAlpha,
					Dir = _settings.CursorDir
					};

				// Lets the program query or toggle the main cursor through this instance; only
				// installed when cursors exist.
				_program.ShowHideOrGetMouseCursorCB = ShowHideOrGetMouseCursorCB;

				ShowOrHideSystemCursorIfNeeded();
				}

			if(useGamePadVisuals) {
				_gamePadVisuals = new GamePadVisuals(_program, this);
				}

			if(useButtons) {
				_buttonIcons = new ButtonIcons(_program);
				}

			// The entry order must match the RepeatableButton enum, since an entry's index is the
			// enum value cast to int.
			_repeatableButtons = new RepeatableButtonInfo[NumRepeatableButtons];
			_repeatableButtons[0] = new RepeatableButtonInfo() { Control = ControlItem.AButton };
			_repeatableButtons[1] = new RepeatableButtonInfo() { Control = ControlItem.BButton };
			_repeatableButtons[2] = new RepeatableButtonInfo() { Control = ControlItem.XButton };
			_repeatableButtons[3] = new RepeatableButtonInfo() { Control = ControlItem.YButton };
			_repeatableButtons[4] = new RepeatableButtonInfo() { Control = ControlItem.LeftShoulderButton };
			_repeatableButtons[5] = new RepeatableButtonInfo() { Control = ControlItem.LeftTriggerButton };
			_repeatableButtons[6] = new RepeatableButtonInfo() { Control = ControlItem.RightShoulderButton };
			_repeatableButtons[7] = new RepeatableButtonInfo() { Control = ControlItem.RightTriggerButton };
			_repeatableButtons[8] = new RepeatableButtonInfo() { Control = ControlItem.DPadLeft };
			_repeatableButtons[9] = new RepeatableButtonInfo() { Control = ControlItem.DPadRight };
			_repeatableButtons[10] = new RepeatableButtonInfo() { Control = ControlItem.DPadUp };
			_repeatableButtons[11] = new RepeatableButtonInfo() { Control = ControlItem.DPadDown };

			// Forces the first connected Tick to see centered sticks before any events are
			// reported.
			_needToCheckSticks = true;
			}

		/// <summary>
		/// Settings is a struct, so the caller receives a copy, and editing it has no effect until
		/// it is passed back through SetSettings.
		/// </summary>
		public Settings GetSettingsCopy() {
			return _settings;
			}

		public float GetStickSensitivity() {
			return _settings.StickSensitivity;
			}

		/// <summary>
		/// Only cursor fields that differ are pushed to the cursor helper. System cursor visibility
		/// is re-evaluated here only when the cursor type changes.
		/// </summary>
		public void SetSettings(in Controllers.Settings settings) {
			_settings = settings;

			if(_cursors != null) {
				if(_cursors.CursorType != _settings.CursorType) {
					_cursors.CursorType = _settings.CursorType;
					ShowOrHideSystemCursorIfNeeded();
					}

				if(_cursors.Size != _settings.CursorSize) {
					_cursors.Size = _settings.CursorSize;
					}

				if(_cursors.Alpha != _settings.CursorAlpha) {
					_cursors.Alpha = _settings.CursorAlpha;
					}

				if(_cursors.Dir != _settings.CursorDir) {
					_cursors.Dir = _settings.CursorDir;
					}
				}
			}

		public bool AreCursorsSetup() {
			return _cursors != null;
			}

		public string[] GetCursorNames() {
			return _cursors?.CursorNames;
			}

		/// <summary>
		/// The setting is stored even without cursors, so it still appears in GetSettingsCopy.
		/// Changing the type can flip system cursor visibility, hence the refresh.
		/// </summary>
		public void SetCursorType(sbyte type) {
			_settings.CursorType = type;
			if(AreCursorsSetup())
				_cursors.CursorType = type;
			ShowOrHideSystemCursorIfNeeded();
			}

		public void SetCursorSize(sbyte size) {
			_settings.CursorSize = size;
			if(AreCursorsSetup())
				_cursors.Size = size;
			}

		public void SetCursorAlpha(float alpha) {
			_settings.CursorAlpha = alpha;
			if(AreCursorsSetup())
				_cursors.Alpha = alpha;
			}

		public void SetCursorDir(sbyte dir) {
			_settings.CursorDir = dir;
			if(AreCursorsSetup())
				_cursors.Dir = dir;
			}

		public void SetCursorShowType(sbyte showType) {
			_settings.CursorShowType = showType;
			ShowOrHideSystemCursorIfNeeded();
			}

		/// <summary>
		/// Tries every helper that exists instead of stopping at the first failure; the result is
		/// false if any of them failed.
		/// </summary>
		public bool LoadResources() {
			bool res = true;

			if(_cursors != null) {
				if(!_cursors.LoadResources())
					res = false;
				}

			if(_gamePadVisuals != null) {
				if(!_gamePadVisuals.LoadResources())
					res = false;
				}

			if(_buttonIcons != null) {
				if(!_buttonIcons.LoadResources())
					res = false;
				}

			return res;
			}

		public void UnloadResources() {
			_cursors?.UnloadResources();
			_gamePadVisuals?.UnloadResources();
			_buttonIcons?.UnloadResources();
			}

		//	*returns true if needs repaint.
		public bool Tick() {
			if(!_settings.ControllersEnabled) {
				// Only a detected stick fault starts rechecking; if controllers were turned off in
				// the settings, this just returns false. Example: a fault noticed at time 10 sets
				// a timeout of 70 and a first recheck at 11, then rechecks every second until 70
				// or until the sticks read centered.
				if(_sticksProblemOccurred) {
					if(_sticksRecheckTimeout == null)
						_sticksRecheckTimeout = _program._currentTime + 60.0;
					if(_program._currentTime < _sticksRecheckTimeout) {
						if(_sticksRecheckTime == null)
							_sticksRecheckTime = _program._currentTime + CHECK_STICKS_OK_TIME;
						if(_program._currentTime >= _sticksRecheckTime) {
							GamePadState state = GamePad.GetState(0);
							if(state.IsConnected && AreSticksCentered(state.ThumbSticks)) {
								//We're good again.
								Log.DebugShort("GamePad seems to be ok now.");

								// Re-enabling still goes through the normal stick gate on the next
								// tick, because _needToCheckSticks is set again.
								_needToCheckSticks = true;
								_checkSticksEndTime = null;
								_sticksProblemOccurred = false;
								_sticksRecheckTime = null;
								_sticksRecheckTimeout = null;
								_settings.ControllersEnabled = true;
								}
							else {
								_sticksRecheckTime = _program._currentTime + CHECK_STICKS_OK_TIME;
								}
							}
						}
					else {
						Log.DebugShort("Not checking for GamePad re-connection anymore.");
						_sticksProblemOccurred = false;
						}
					}
				return false;
				}

			GamePadState currentState = GamePad.GetState(0);

			// While the gate is active no events are sent and CurrentGamePadState is not replaced.
			// A disconnected pad also returns here, so its Connected event waits until the gate
			// passes.
			if(_needToCheckSticks) {
				if(currentState.IsConnected) {
					if(_checkSticksEndTime == null)
						_checkSticksEndTime = DateTime.Now.AddSeconds(CHECK_STICKS_OK_TIME);

					if(AreSticksCentered(currentState.ThumbSticks)) {
						//ok
						_checkSticksEndTime = null;
						_needToCheckSticks = false;
						}
					else {
						// Sticks still off-center after the one-second grace period count as a
						// fault; controllers are disabled, which hands control to the recheck loop
						// above.
						if(DateTime.Now > _checkSticksEndTime.Value) {
							//There's a problem with the sticks; maybe just plugged-in, but badly working.
							Log.Error($"Sticks not zero [L: {currentState.ThumbSticks.Left}] [R: {currentState.ThumbSticks.Right}].");

							_checkSticksEndTime = null;
							_needToCheckSticks = true; //keep on checking
							_sticksProblemOccurred = true;
							_sticksRecheckTime = null;
							_sticksRecheckTimeout = null;
							_settings.ControllersEnabled = false;
							}
						return false;
						}
					}
				else {
					return false;
					}
				}

			bool updated = false;

			// A change in connection is reported on its own. Buttons and sticks are not compared
			// on that tick, and the stored state is replaced wholesale, so a button already held
			// at connect produces no Pressed event.
			if(currentState.IsConnected != CurrentGamePadState.IsConnected) {
				//Connected/Disconnected
				if(currentState.IsConnected)
					_controllerInputOccurredCB?.Invoke(new Action(ControlItem.Connected));
				else
					_controllerInputOccurredCB?.Invoke(new Action(ControlItem.Disconnected));

				// Releases every held repeatable button so listeners get a matching Released for
				// each Pressed, and re-arms the stick gate for the next connection.
				if(!currentState.IsConnected) {
					//force re-check
					_checkSticksEndTime = null;
					_needToCheckSticks = true;
					for(int i = 0; i < NumRepeatableButtons; ++i) {
						if(_repeatableButtons[i].NextRepeatTime != null)
							RepeatableButtonStateChanged((RepeatableButton)i, false);
						}
					}
				updated = true;
				}
			else if(currentState.IsConnected) {
				//Sticks
				if(_settings.SticksEnabled) {
					// Only axes whose values changed are sent, as separate X and Y Actions. Each
					// changed stick also counts as stick movement for cursor-mode switching.
					if(currentState.ThumbSticks.Left != CurrentGamePadState.ThumbSticks.Left) {
						if(currentState.ThumbSticks.Left.X != CurrentGamePadState.ThumbSticks.Left.X) {
							_controllerInputOccurredCB?.Invoke(new Action(ControlItem.LeftThumbStickXAxis, currentState.ThumbSticks.Left.X));
							}
						if(currentState.ThumbSticks.Left.Y != CurrentGamePadState.ThumbSticks.Left.Y) {
							_controllerInputOccurredCB?.Invoke(new Action(ControlItem.LeftThumbStickYAxis, currentState.ThumbSticks.Left.Y));
							}
						updated = true;
						GotNonMouseCursorMovement();
						}

					if(currentState.ThumbSticks.Right != CurrentGamePadState.ThumbSticks.Right) {
						if(currentState.ThumbSticks.Right.X != CurrentGamePadState.ThumbSticks.Right.X) {
							_controllerInputOccurredCB?.Invoke(new Action(ControlItem.RightThumbStickXAxis, currentState.ThumbSticks.Right.X));
							}
						if(currentState.ThumbSticks.Right.Y != CurrentGamePadState.ThumbSticks.Right.Y) {
							_controllerInputOccurredCB?.Invoke(new Action(ControlItem.RightThumbStickYAxis, currentState.ThumbSticks.Right.Y));
							}
						updated = true;
						GotNonMouseCursorMovement();
						}
					}

				//Buttons
				if(currentState.Buttons != CurrentGamePadState.Buttons) {
					if(currentState.Buttons.A != CurrentGamePadState.Buttons.A) {
						RepeatableButtonStateChanged(RepeatableButton.A, currentState.Buttons.A);
						}
					if(currentState.Buttons.B != CurrentGamePadState.Buttons.B) {
						RepeatableButtonStateChanged(RepeatableButton.B, currentState.Buttons.B);
						}
					if(currentState.Buttons.X != CurrentGamePadState.Buttons.X) {
						RepeatableButtonStateChanged(RepeatableButton.X, currentState.Buttons.X);
						}
					if(currentState.Buttons.Y != CurrentGamePadState.Buttons.Y) {
						RepeatableButtonStateChanged(RepeatableButton.Y, currentState.Buttons.Y);
						}
					if(currentState.Buttons.LeftShoulder != CurrentGamePadState.Buttons.LeftShoulder) {
						RepeatableButtonStateChanged(RepeatableButton.LeftShoulder, currentState.Buttons.LeftShoulder);
						}
					if(currentState.Buttons.RightShoulder != CurrentGamePadState.Buttons.RightShoulder) {
						RepeatableButtonStateChanged(RepeatableButton.RightShoulder, currentState.Buttons.RightShoulder);
						}
					// Triggers are analog, so the library's IsButtonDown decides when one counts
					// as a pressed button.
					if(currentState.IsButtonDown(Buttons.LeftTrigger) != CurrentGamePadState.IsButtonDown(Buttons.LeftTrigger)) {
						RepeatableButtonStateChanged(RepeatableButton.LeftTrigger, currentState.IsButtonDown(Buttons.LeftTrigger));
						}
					if(currentState.IsButtonDown(Buttons.RightTrigger) != CurrentGamePadState.IsButtonDown(Buttons.RightTrigger)) {
						RepeatableButtonStateChanged(RepeatableButton.RightTrigger, currentState.IsButtonDown(Buttons.RightTrigger));
						}
					if(_settings.SticksEnabled) {
						if(currentState.Buttons.LeftStick != CurrentGamePadState.Buttons.LeftStick) {
							_controllerInputOccurredCB?.Invoke(new Action(ControlItem.LeftStickButton, currentState.Buttons.LeftStick));
							}
						if(currentState.Buttons.RightStick != CurrentGamePadState.Buttons.RightStick) {
							_controllerInputOccurredCB?.Invoke(new Action(ControlItem.RightStickButton, currentState.Buttons.RightStick));
							}
						}
					// The pad's Back button is reported as SelectButton, and it does not
					// auto-repeat.
					if(currentState.Buttons.Back != CurrentGamePadState.Buttons.Back) {
						_controllerInputOccurredCB?.Invoke(new Action(ControlItem.SelectButton, currentState.Buttons.Back));
						}
					if(currentState.Buttons.Start != CurrentGamePadState.Buttons.Start) {
						_controllerInputOccurredCB?.Invoke(new Action(ControlItem.StartButton, currentState.Buttons.Start));
						}

					updated = true;
					}
				if(currentState.DPad != CurrentGamePadState.DPad) {
					if(currentState.DPad.Left != CurrentGamePadState.DPad.Left) {
						RepeatableButtonStateChanged(RepeatableButton.DPadLeft, currentState.DPad.Left);
						}
					if(currentState.DPad.Right != CurrentGamePadState.DPad.Right) {
						RepeatableButtonStateChanged(RepeatableButton.DPadRight, currentState.DPad.Right);
						}
					if(currentState.DPad.Up != CurrentGamePadState.DPad.Up) {
						RepeatableButtonStateChanged(RepeatableButton.DPadUp, currentState.DPad.Up);
						}
					if(currentState.DPad.Down != CurrentGamePadState.DPad.Down) {
						RepeatableButtonStateChanged(RepeatableButton.DPadDown, currentState.DPad.Down);
						}
					// D-pad changes switch straight away to the custom cursor, unlike stick
					// changes, which wear the counter down gradually.
					GotNonMouseCursorMovement(fromDPadOrKeyboard: true);
					updated = true;
					}
				}

			// Changes that were not reported, such as stick motion with sticks disabled, leave the
			// stored state as it was, so they are compared again on later ticks.
			if(updated) {
				CurrentGamePadState = currentState;
				}

			if(_isARepeatableButtonBeingPressed) {
				for(int i = 0; i < NumRepeatableButtons; ++i) {
					CheckForRepeatableButtonRepeat((RepeatableButton)i);
					}
				}

			return updated;
			}

		/// <summary>
		/// All four axes must be within 0.01 of zero. A single axis at 0.02 fails the test.
		/// </summary>
		private bool AreSticksCentered(in GamePadThumbSticks thumbSticks) {
			//http://steamcommunity.com/app/223530/discussions/0/613954081353234783/
			//	"I have found that the thumbsticks on my wireless DS4 burn out fast, and
			//		continuously drift up to ~0.5 value after that."
			if(System.Math.Abs(thumbSticks.Left.X) < 0.01) {
				if(System.Math.Abs(thumbSticks.Left.Y) < 0.01) {
					if(System.Math.Abs(thumbSticks.Right.X) < 0.01) {
						if(System.Math.Abs(thumbSticks.Right.Y) < 0.01) {
							return true;
							}
						}
					}
				}
			return false;
			}

		//	*"ok" in this method means "connected" without any problem.
		public bool AreSticksOk() {
			if(!_settings.ControllersEnabled)
				return false;

			if(!_settings.SticksEnabled)
				return false;

			if(_sticksProblemOccurred)
				return false;

			if(_needToCheckSticks)
				return false;

			return true;
			}

		/// <summary>
		/// Ignored when there is no cursor helper or the cursor type is 0. Otherwise the custom
		/// cursor follows the mouse, and the move counts toward switching back to mouse mode.
		/// </summary>
		public void MouseMoveEventOccurred(in Vector2 pos) {
			if(_cursors == null)
				return;

			if(_settings.CursorType == 0)
				return;

			_cursors.SetCursorPos(pos);

			GetMouseCursorMovement();
			}

		public void KeyboardControllerEventOccurred() {
			GotNonMouseCursorMovement(fromDPadOrKeyboard: true);
			}

		/// <summary>
		/// Once in non-mouse mode the counter is 0, so 100 mouse-move events are needed to switch
		/// back. On switching, the counter resets to 20.
		/// </summary>
		private void GetMouseCursorMovement() {
			if(_usingMouseForMoving)
				return;

			//Only use mouse to auto-switch if we're not going to explicitly hide it when not used.
			if(_settings.CursorShowType != 0)
				return;

			_mouseMoveCount++;
			if(_mouseMoveCount >= 100) {
				_usingMouseForMoving = true;
				_mouseMoveCount = 20;
				ShowOrHideSystemCursorIfNeeded();
				}
			}

		/// <summary>
		/// Each stick change subtracts 5, so from 20 it takes four changes to reach mouse-free
		/// mode, while D-pad or keyboard input switches at once. Nothing changes when the show type
		/// is not 0 or the counter is already 0.
		/// </summary>
		private void GotNonMouseCursorMovement(bool fromDPadOrKeyboard = false) {
			if(_cursors == null)
				return;

			if(_settings.CursorType == 0)
				return;

			if(_mouseMoveCount > 0 && _settings.CursorShowType == 0) {
				_mouseMoveCount -= 5;
				if(fromDPadOrKeyboard || _mouseMoveCount <= 0) {
					_mouseMoveCount = 0;
					if(_usingMouseForMoving) {
						_usingMouseForMoving = false;
						ShowOrHideSystemCursorIfNeeded();
						}
					}
				}
			}

		/// <summary>
		/// The checks run in priority order: main cursor off hides everything; type 0 always shows
		/// the system cursor; show type 1 always hides it; otherwise visibility follows whether the
		/// mouse is the active pointer.
		/// </summary>
		private void ShowOrHideSystemCursorIfNeeded() {
			if(_cursors == null)
				return;

			if(!_mainProgramCursorOn) {
				//Nuclear option.
				_program.IsMouseVisible = false;
				return;
				}

			if(_settings.CursorType == 0) {
				_program.IsMouseVisible = true;
				return;
				}

			if(_settings.CursorShowType == 1) {
				_program.IsMouseVisible = false;
				return;
				}

			if(_usingMouseForMoving) {
				//Mouse cursor is being actively used.
				_program.IsMouseVisible = true;
				return;
				}

			//Mouse cursor NOT being actively used, so keep our cursor visible, and hide system cursor.
			_program.IsMouseVisible = false;
			}

		/// <summary>
		/// A null argument queries the current state; any other value sets it and returns true.
		/// Returns null when cursors are not in use.
		/// </summary>
		private bool? ShowHideOrGetMouseCursorCB(bool? show) {
			if(_cursors == null)
				return null;

			if(show == null) {
				return _mainProgramCursorOn;
				}

			_mainProgramCursorOn = show.Value;

			ShowOrHideSystemCursorIfNeeded();
			return true;
			}

		/// <summary>
		/// The custom cursor is skipped only in auto mode, where CursorShowType is 0, while the
		/// mouse is active. With show type 1 it is always drawn, because the system cursor is then
		/// hidden.
		/// </summary>
		public void RenderCursor() {
			if(_cursors == null)
				return;

			if(!_mainProgramCursorOn)
				return;

			if(_settings.CursorType == 0)
				return;

			if(_usingMouseForMoving && _settings.CursorShowType == 0) {
				return;
				}

			_cursors.DrawCursor();
			}

		public void RenderController(in Dimension area) {
			if(_gamePadVisuals == null)
				return;

			_gamePadVisuals.RenderController(area);
			}

		/// <summary>
		/// A press fires Pressed and arms the first repeat 0.5 s later. A release fires Released
		/// and rescans all buttons, because another button may still be held.
		/// </summary>
		private void RepeatableButtonStateChanged(RepeatableButton rb, bool buttonDown) {
			RepeatableButtonInfo rbi = _repeatableButtons[(int)rb];

			if(rbi == null) {
				Log.Error($"Not setup for {rb}.");
				return;
				}

			if(buttonDown) {
				rbi.Repeating = false;
				rbi.NextRepeatTime = DateTime.Now.AddSeconds(BUTTON_REPEAT_FIRST_TIME);
				rbi.NumRepeats = 0;

				_controllerInputOccurredCB?.Invoke(new Action(rbi.Control, ControlButtonState.Pressed));
				_isARepeatableButtonBeingPressed = true;
				}
			else {
				rbi.Repeating = false;
				rbi.NextRepeatTime = null;
				rbi.NumRepeats = 0;

				_controllerInputOccurredCB?.Invoke(new Action(rbi.Control, ControlButtonState.Released));

				_isARepeatableButtonBeingPressed = false;
				for(int i = 0; i < NumRepeatableButtons; ++i) {
					if(_repeatableButtons[i].NextRepeatTime != null) {
						_isARepeatableButtonBeingPressed = true;
						break;
						}
					}
				}
			}

		private void RepeatableButtonStateChanged(RepeatableButton rb, ButtonState state) {
			RepeatableButtonStateChanged(rb, state == ButtonState.Pressed);
			}

		/// <summary>
		/// Fires at most one Repeating event per call, and schedules the next one from now. Example
		/// with speed 1.0: the base gap is 0.1 s; after the second repeat it is 0.1 × 0.9² = 0.081
		/// s; from the eleventh repeat on it stays at 0.1 × 0.9¹¹, about 0.031 s.
		/// </summary>
		private void CheckForRepeatableButtonRepeat(RepeatableButton rb) {
			RepeatableButtonInfo rbi = _repeatableButtons[(int)rb];

			if(rbi.NextRepeatTime == null)
				return;

			DateTime now = DateTime.Now;
			if(now < rbi.NextRepeatTime)
				return;

			rbi.Repeating = true;
			rbi.NumRepeats++;

			_controllerInputOccurredCB?.Invoke(new Action(rbi.Control, ControlButtonState.Repeating));

			// Guards the division below. A non-positive speed is replaced with 1.0 in this
			// instance's settings.
			if(_settings.ButtonRepeatSpeed <= 0.0f) {
				Log.ErrorInternalError();
				_settings.ButtonRepeatSpeed = 1.0f;
				}

			double nextRepeatTime = BUTTON_REPEAT_AFTER_TIME / _settings.ButtonRepeatSpeed;

			//for long hold-timeout, eventually speed up with less time between repeat
			if(rbi.NumRepeats > 1) {
				int numDecays = System.Math.Min(rbi.NumRepeats, 11); //don't need any past 10 or so
				for(int i = 0; i < numDecays; ++i) {
					nextRepeatTime *= 0.9f;
					}
				}

			rbi.NextRepeatTime = now.AddSeconds(nextRepeatTime);
			}

		//is used, so we don't also process A on our press of the A button, when the cursor is over a button
		public bool MoveCursorWithLeftStickInput() {
			if(!_settings.ControllersEnabled || !_settings.SticksEnabled)
				return false;

			if(_program == null || _program._window == null)
				return false;

			if(CurrentGamePadState.ThumbSticks.Left.X == 0.0f) {
				if(CurrentGamePadState.ThumbSticks.Left.Y == 0.0f) {
					return false;
					}
				}

			Vector2 cursorPos = _program._window.GetCursorPosRatioed();

			cursorPos.X += CurrentGamePadState.ThumbSticks.Left.X * _settings.StickSensitivity;
			cursorPos.Y += -CurrentGamePadState.ThumbSticks.Left.Y * _settings.StickSensitivity;
			_program._window.SetCursorPosRatioed(cursorPos);

			return true;
			}

		/// <summary>
		/// Returns null, after logging, when the button-icon helper was not created.
		/// </summary>
		public Texture GetButtonIconsTexture() {
			if(_buttonIcons == null) {
				Log.ErrorNotSetup();
				return null;
				}
			return _buttonIcons.GetTexture();
			}

		/// <summary>
		/// Returns an empty TexCoords, after logging, when icons are not set up.
		/// </summary>
		public TexCoords GetButtonIconTexCoords(ControlItem item) {
			if(_buttonIcons == null) {
				Log.ErrorNotSetup();
				return new TexCoords();
				}
			return _buttonIcons.GetTexCoords(item);
			}

		//	*only used if button icon textures exist.
		public void RenderButtonIcon(ControlItem item, in Dimension area) {
			if(_buttonIcons == null) {
				Log.ErrorNotSetup();
				return;
				}

			_buttonIcons.DrawButton(item, area);
			}

		//called each MWin frame setup.
		public void DontAttachAnyButtonIconsToButtons(bool dontAttach = true) {
			_dontAttachAnyButtonIconsToButtons = dontAttach;
			}

		public void AttachButtonIconToButton(Button button, ControlItem item, ButtonIcons.Placement placement = ButtonIcons.Placement.TopLeft, float alpha = 0.9f) {
			if(_dontAttachAnyButtonIconsToButtons)
				return;

			if(_buttonIcons == null) {
				Log.ErrorNotSetup();
				return;
				}
			_buttonIcons.AttachToButton(button, item, placement, alpha);
			}

		public void DetachButtonIconFromButton(Button button) {
			if(_buttonIcons == null) {
				Log.ErrorNotSetup();
				return;
				}
			_buttonIcons.DetachFromButton(button);
			}

		/// <summary>
		/// The previous button is detached only if it is one of the three types this method
		/// attaches icons to. That cleanup runs even when attaching is suppressed. Panels show B
		/// when the active frame is captured and A otherwise, and get no icon with auto-capture.
		/// Tab panels show B when captured, or the right stick when rows overflow the display.
		/// Script buttons show the right stick when they accept input. Other types are left as they
		/// are.
		/// </summary>
		public void AttachOrDetachButtonIconToOrFromActiveFrameButton(Button activeFrameButton, Button previousActiveFrameButton,
				ButtonIcons.Placement placement = ButtonIcons.Placement.OuterRight) {
			//Cleanup
			if(previousActiveFrameButton != null &&
					(previousActiveFrameButton._type == Button.ButtonType.Panel ||
					previousActiveFrameButton._type == Button.ButtonType.TabPanel ||
					previousActiveFrameButton._type == Button.ButtonType.Script)) {
				DetachButtonIconFromButton(previousActiveFrameButton);
				}

			if(_dontAttachAnyButtonIconsToButtons)
				return;

			if(activeFrameButton == null)
				return;

			if(!activeFrameButton.IsShown() || !activeFrameButton.IsEnabled())
				return;

			if(activeFrameButton._type == Button.ButtonType.Panel) {
				if(!activeFrameButton._panelInfo.AutoCaptureOn) {
					if(activeFrameButton._mwin.IsActiveFrameCaptured()) {
						AttachButtonIconToButton(activeFrameButton, ControlItem.BButton, placement);
						}
					else {
						AttachButtonIconToButton(activeFrameButton, ControlItem.AButton, placement);
						}
					}
				else {
					DetachButtonIconFromButton(activeFrameButton);
					}
				}
			else if(activeFrameButton._type == Button.ButtonType.TabPanel) {
				TabPanel tabPanel = (TabPanel)activeFrameButton;
				if(tabPanel._mwin.IsActiveFrameCaptured()) {
					AttachButtonIconToButton(tabPanel, ControlItem.BButton, placement);
					}
				else {
					if(tabPanel.GetNumDisplayedRows() < tabPanel.GetNumRows()) {
						AttachButtonIconToButton(tabPanel, ControlItem.RightThumbStickYAxis, placement);
						}
					else {
						DetachButtonIconFromButton(tabPanel);
						}
					}
				}
			else if(activeFrameButton._type == Button.ButtonType.Script) {
				ScriptButton scriptButton = (ScriptButton)activeFrameButton;
				if(scriptButton.CanHandleInput()) {
					AttachButtonIconToButton(scriptButton, ControlItem.RightThumbStickYAxis, placement);
					}
				else {
					DetachButtonIconFromButton(scriptButton);
					}
				}
			}

		[System.Reflection.Obfuscation]
		public struct Settings {
			public float Version; //no point in explicit versions, since the whole Settings *should* be discarded if the format ever changes.
			public bool ControllersEnabled;
			public bool SticksEnabled; //left and right sticks movements (they are different from dpad and buttons, which might have a need to turn off too)
			public float StickSensitivity;
			public float ButtonRepeatSpeed;
			public sbyte CursorType;
			public sbyte CursorShowType;
			public sbyte CursorSize;
			public float CursorAlpha;
			public sbyte CursorDir;

			/// <summary>
			/// Zeroes every field first, as a struct constructor must, then applies defaults.
			/// Settings(false) stays all zero, and its Version of 0 fails validation.
			/// </summary>
			public Settings(bool setDefault = true) {
				Version = 0.0f;
				ControllersEnabled = false;
				SticksEnabled = false;
				StickSensitivity = 0.0f;
				ButtonRepeatSpeed = 0.0f;
				CursorType = 0;
				CursorSize = 0;
				CursorAlpha = 0;
				CursorShowType = 0;
				CursorDir = 0;
				if(setDefault)
					SetDefaultSettings();
				}

			public void SetDefaultSettings() {
				Version = SETTINGS_VERSION;
				ControllersEnabled = true;
				SticksEnabled = true;
				StickSensitivity = STICKS_SENSITIVITY_DEFAULT;
				ButtonRepeatSpeed = BUTTON_REPEAT_SPEED_DEFAULT;
				CursorType = 1; //no need to go to TYPE_3, since we setup to let the system handle hiding/showing mouse cursor depending on input, i.e. keyboard/mouse versus gamepad.
				CursorSize = 1;
				// Console platforms get cursor size 2 and all others get 1.
				if(Platform.IsConsole())
					CursorSize = 2;
				else
					CursorSize = 1;
				CursorAlpha = 0.7f;
				CursorShowType = 0;
				CursorDir = 0;
				}

			/// <summary>
			/// Returns true only when it had to reset to defaults. Any single bad field resets them
			/// all. Example: a StickSensitivity of 0.5, below the minimum of 1.0, triggers a full
			/// reset. The two enable flags are not checked.
			/// </summary>
			public bool SetDefaultSettingsIfNotOk() {
				bool ok = true;

				if(Version != SETTINGS_VERSION)
					ok = false;
				else if(StickSensitivity < STICKS_SENSITIVITY_MIN || StickSensitivity > STICKS_SENSITIVITY_MAX)
					ok = false;
				else if(ButtonRepeatSpeed < BUTTON_REPEAT_SPEED_MIN || ButtonRepeatSpeed > BUTTON_REPEAT_SPEED_MAX)
					ok = false;
				else if((CursorType < 0 || CursorType > 5)
						|| (CursorSize < 0 || CursorSize > 8)
						|| (CursorShowType < 0 || CursorShowType > 1)
						|| (CursorDir < 0 || CursorDir > 1)
						|| (CursorAlpha < 0.1f || CursorAlpha > 1.0f))
					ok = false;

				if(ok)
					return false; //no change

				Log.Error("Settings were not ok.");
				SetDefaultSettings();
				return true;
				}
			}

		private const float SETTINGS_VERSION = 1.0f;

		/// <summary>
		/// Used by the range check in SetDefaultSettingsIfNotOk, along with the default value and
		/// the step sizes for this setting.
		/// </summary>
		public const float STICKS_SENSITIVITY_MIN = 1.0f;
		public const float STICKS_SENSITIVITY_MAX = 25.0f;
		public const float STICKS_SENSITIVITY_DEFAULT = 4.0f;
		public const float STICKS_SENSITIVITY_STEP = 0.1f;
		public const float STICKS_SENSITIVITY_JUMP = 1.0f;

		/// <summary>
		/// Delay in seconds from a press to its first Repeating event, before any speed factor.
		/// </summary>
		private const double BUTTON_REPEAT_FIRST_TIME = 0.5; //sec
		/// <summary>
		/// Base gap between repeats, divided by ButtonRepeatSpeed, so a speed of 0.5 gives 0.2 s
		/// and 1.5 gives about 0.067 s.
		/// </summary>
		private const double BUTTON_REPEAT_AFTER_TIME = 0.1; //sec
		public const float BUTTON_REPEAT_SPEED_MIN = 0.5f;
		public const float BUTTON_REPEAT_SPEED_MAX = 1.5f;
		public const float BUTTON_REPEAT_SPEED_DEFAULT = 1.0f;
		public const float BUTTON_REPEAT_SPEED_STEP = 0.01f;
		public const float BUTTON_REPEAT_SPEED_JUMP = 0.1f;
		}
	}

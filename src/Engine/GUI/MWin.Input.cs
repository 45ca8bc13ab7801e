/*
 * Routes touch, mouse, keyboard, back-button and game-controller input into the GUI desktop, and
 * lets the window's menu see mouse moves and presses before the desktop does. ProcessInput filters
 * on the on and allow flags, then dispatches by event type. Controller input switches between a
 * mouse style, where the main stick moves the cursor, and a D-pad style handed to the desktop. The
 * _controllerNavigatingUsingDPad flag is shared by the controller paths and by the mouse-move
 * handler that can leave D-pad mode. Positions are kept in _mousePos after orientation adjustment
 * and mapped into _viewportMousePos, which hit tests use. A one-entry queue lets a button callback
 * run on a later Tick.
 */
using System;
using Microsoft.Xna.Framework;
using Engine;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.GUI;

public partial class MWin
{
    /// <summary>
    /// Re-syncs mouse and hover state after the button layout changes; it returns early without
    /// rendering when there is no desktop or, on mobile, no valid touch position.
    /// </summary>
    public void ButtonsChanged()
    {
        if (!Log.CheckOk(_desktop != null, "No desktop"))
        {
            return;
        }

        // We need to undo all the buttons and reset mouse pos
        UpdateLayoutSettings();
        // mousePos stays null on mobile, so MoveMouse keeps the stored touch position instead of
        // replacing it.
        Vector2? mousePos = null;
        if (Platform.IsMobile())
        {
            // A negative coordinate is treated as no recorded touch, so nothing is re-evaluated.
            if ((_mousePos.X < 0) || (_mousePos.Y < 0))
            {
                // Invalid mouse
                return;
            }
        }
        else
        {
            // On desktop platforms the real cursor is read and converted for the current
            // orientation before hover is recomputed.
            mousePos = _window.GetCursorPos();
            _mousePos = _program.ChangeMousePosRatioedForOrientation(mousePos.Value);
        }
        UpdateViewportMousePos();
        // Mouse-move runs before and after activating the collection under the mouse, so the
        // collection that becomes active also gets a hover update.
        MoveMouse(mousePos);
        if (_desktop != null)
        {
            _desktop.ActivateCollectionUnderMouse();
        }
        MoveMouse(mousePos);

        // Undo mobile action status
        if (Platform.IsMobile())
        {
            // On mobile, every button in every group of the active window is deactivated, so no
            // button keeps an active state from before the layout change.
            var coll = GetDesktop().GetActiveCollection();
            if (coll != null)
            {
                var win = coll.GetActiveWindow();
                if (win != null)
                {
                    foreach (var group in win._groups)
                    {
                        foreach (var button in group._buttons)
                        {
                            button.Deactivate();
                        }
                    }
                }
            }
        }

        RenderNeeded();

        // In D-pad mode an auto-capturing panel is re-captured by deactivating and reactivating
        // it; because && binds tighter than ||, the test is (TabPanel with auto capture) or (Panel
        // with auto capture).
        if (_controllerNavigatingUsingDPad)
        {
            // Auto capture
            var button = _desktop.GetActiveButton();
            if (button != null)
            {
                if ((button._type == Button.ButtonType.TabPanel) && (((TabPanel)button).IsAutoCaptureOn()) ||
                    (button._type == Button.ButtonType.Panel) && button.PanelIsAutoCaptureOn())
                {
                    button.Deactivate();
                    button.Activate();
                }
            }
        }
    }

    /// <summary>
    /// Only in D-pad mode, puts the cursor on a sensible button of the active or single window.
    /// Order of choice: the focus button, else the default button if it is a tab stop, else the
    /// escape button if it is a tab stop, else the hide button if it is active and shown.
    /// </summary>
    public void MoveFocusIfNeeded()
    {
        if (!_controllerNavigatingUsingDPad)
        {
            return;
        }
        var win = _desktop?.GetActiveOrSingleWindow();
        if (win == null)
        {
            return;
        }
        var button = win.GetFocusButton();
        if (button == null)
        {
            button = win.GetDefaultButton();
            // A null button makes the ?. expression null, which is not true, so null and
            // non-tab-stop buttons are both rejected here.
            if (button?.IsATabStop() != true)
            {
                button = null;
            }
        }
        if (button == null)
        {
            button = win.GetEscapeButton();
            if (button?.IsATabStop() != true)
            {
                button = null;
            }
        }
        if (button == null)
        {
            button = win.GetHideButton();
            if (button?.IsActive() != true || button?.IsShown() != true)
            {
                button = null;
            }
        }
        if (button == null)
        {
            return;
        }
        win.MoveCursorToButtonCenter(button, null);
    }

    /// <summary>
    /// Returns Vector2.Zero and logs an error when the GUI is off, rather than a stale position.
    /// </summary>
    Vector2 GetMousePos()
    {
        if (!IsOn())
        {
            Log.Error("Not On");
            return Vector2.Zero;
        }

        return _mousePos;
    }

    /// <summary>
    /// Returns whether a render is needed. If a queued button message was handled, the desktop tick
    /// is skipped for this frame and true is returned.
    /// </summary>
    public bool Tick()
    {
        ActiveFrameTick();

        PopupTick();

        // Process queue now after button press
        if (ProcessQueueMessages())
        {
            return true;
        }

        // Now check desktop
        if (_desktop == null)
        {
            return false;
        }
        bool renderNeeded = _desktop.Tick();

        return renderNeeded;
    }

    /// <summary>
    /// Returns false without consulting InputCallbackEvents when the GUI is off or input is
    /// disallowed; the callback only sees events the GUI itself did not consume.
    /// </summary>
    public bool ProcessInput(in Input.InputEvent e)
    {
        if (!_isOn)
        {
            return false;
        }

        if (!_allowInput)
        {
            return false;
        }

        var didSomething = DoProcessInput(in e);
        if (didSomething)
        {
            return true;
        }

        return (InputCallbackEvents != null) && (InputCallbackEvents(in e));
    }

    /// <summary>
    /// Maps touch events onto mouse button 0: a press is button-down with fromMove 2, a tap end is
    /// button-up with fromTapEnd set, and a drag end is button-up with fromMove 1. Mouse presses
    /// use fromMove 0. A touch move only updates the position and reports false.
    /// </summary>
    bool DoProcessInput(in Input.InputEvent e)
    {
        switch (e.Type)
        {
            case Input.InputEventType.TouchPressed:
                MoveMouse(e.Pos);
                return ButtonPressed(0, true, 2, false);

            case Input.InputEventType.TouchMoved:
                MoveMouse(e.Pos);
                // Not handled
                break;

            case Input.InputEventType.TouchTapEnded:
                MoveMouse(e.Pos);
                return ButtonPressed(0, false, 0, true);

            case Input.InputEventType.TouchMoveEnded:
                MoveMouse(e.Pos);
                return ButtonPressed(0, false, 1, false);

            case Input.InputEventType.BackButton:
                return ProcessBackButton(e.PressedOrRepeat);

            case Input.InputEventType.MouseMove:
                if (_controllerNavigatingUsingDPad)
                {
                    // Vector2.Zero acts as the "no baseline yet" value; the first mouse move after
                    // entering D-pad mode records where the cursor started.
                    if (_lastMousePosForControllerDPadNavigation == Vector2.Zero)
                    {
                        _lastMousePosForControllerDPadNavigation = e.Pos;
                    }
                    else
                    {
                        var v = e.Pos - _lastMousePosForControllerDPadNavigation;
                        float distSquared = v.LengthSquared();
                        // 400 is 20 squared, so the mouse must move more than 20 units from the
                        // baseline to leave D-pad mode. A move of (15,15) gives 450 and exits;
                        // (12,16) gives exactly 400 and stays.
                        if (distSquared > 400f)
                        {
                            _controllerNavigatingUsingDPad = false;
                            _controllerIsActive = false;
                        }
                    }
                }
                return MoveMouse(e.Pos);

            case Input.InputEventType.MouseButtonPressed:
                MoveMouse(e.Pos);
                return ButtonPressed(e.ButtonOrFingerNumber, e.PressedOrRepeat, 0, false);

            case Input.InputEventType.MouseWheel:
                return MouseWheelMoved(e.WheelAmount);

            case Input.InputEventType.KeyDown:
                return KeyDown(e.Key);

            case Input.InputEventType.KeyUp:
                return KeyUp(e.Key);
        }
        return false;
    }

    /// <summary>
    /// _inputIsFromController is true only while this call runs and is cleared on both return
    /// paths.
    /// </summary>
    public void ProcessControllerInput(ControllerInputData data)
    {
        _inputIsFromController = true;

        // Decide which style to use
        if (!_controllerNavigatingUsingDPad)
        {
            // Check for a dPad start
            switch (data.Action)
            {
                // Any direction action while in mouse style switches to D-pad navigation and
                // clears the mouse baseline so the next mouse move records a fresh one.
                case ControllerAction.Up:
                case ControllerAction.Down:
                case ControllerAction.Left:
                case ControllerAction.Right:
                    _controllerNavigatingUsingDPad = true;
                    _controllerIsActive = true;
                    _lastMousePosForControllerDPadNavigation = Vector2.Zero;
                    break;

                default:
                    break;
            }
        }

        if (!_controllerNavigatingUsingDPad)
        {
            // Mouse style
            if ((data.Action == ControllerAction.Primary) || (data.Action == ControllerAction.Secondary))
            {
                // In mouse style, Primary and Secondary become mouse buttons 0 and 1, but only
                // once the stick has moved the cursor and set _controllerIsActive; otherwise the
                // press is swallowed.
                if (_controllerIsActive)
                {
                    ButtonPressed((data.Action == ControllerAction.Primary) ? (sbyte)0 : (sbyte)1, data.ButtonDown, 0, false);
                }
                _inputIsFromController = false;
                return;
            }
        }

        // Everything not handled as a mouse-style click, including all actions in D-pad mode, goes
        // to the desktop.
        _desktop?.ProcessControllerInput(data);

        _inputIsFromController = false;
    }

    /// <summary>
    /// Main stick input moves the cursor in ratioed coordinates, with Y negated because stick-up is
    /// positive and screen-down is positive. Example: dirMain (0.5, 1) with sensitivity 0.02 adds
    /// 0.01 to X and subtracts 0.02 from Y. Any main-stick movement leaves D-pad mode.
    /// </summary>
    public void ControllerInputTick(Vector2 dirMain, Vector2 dirAlt, float sensitivity)
    {
        // Process for main D-Pad
        if ((dirMain.X != 0) || (dirMain.Y != 0))
        {
            // Manipulate the mouse
            var pos = _program._window.GetCursorPosRatioed();
            pos.X += dirMain.X * sensitivity;
            pos.Y += -dirMain.Y * sensitivity;
            _program._window.SetCursorPosRatioed(pos);
            _controllerNavigatingUsingDPad = false;
            _controllerIsActive = true;
        }

        // Process for Alt D-Pad
        if ((dirAlt.X != 0) || (dirAlt.Y != 0))
        {
            // Process
            _desktop?.HandleControllerRightStickInput(dirAlt.X, -dirAlt.Y);
        }
    }

    /// <summary>
    /// When the cursor position is set, the D-pad baseline is cleared, so the next MouseMove
    /// records a new baseline instead of measuring the jump against the old one.
    /// </summary>
    void CursorPosWasSetCB(int xPos, int yPos)
    {
        // Reset for mouse messing
        if (_controllerNavigatingUsingDPad)
        {
            _lastMousePosForControllerDPadNavigation = Vector2.Zero;
        }
    }

    public bool UsingControllersDPadForNavigating()
    {
        return _controllerNavigatingUsingDPad;
    }

    /// <summary>
    /// Returns true only for the Up action and false for every other action.
    /// </summary>
    public static bool RestrictUpControllerInputCB(Button button, ControllerInputData data)
    {
        if (data.Action == ControllerAction.Up)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true only for the Down action and false for every other action.
    /// </summary>
    public static bool RestrictDownControllerInputCB(Button button, ControllerInputData data)
    {
        if (data.Action == ControllerAction.Down)
        {
            return true;
        }
        return false;
    }

    // ********************

    internal bool MoveMouse(in Vector2? pos)
    {
        // The menu gets first refusal; if it consumes the move, _mousePos and the desktop hover
        // state are left unchanged.
        if (_window._menu != null)
        {
            if (_window._menu.MouseMove(pos))
            {
                return true;
            }
        }

        if (!Log.CheckOk(_desktop != null, "No desktop"))
            return false;

        // A null position keeps the previous _mousePos but still recomputes the viewport position
        // and lets the desktop re-run hover checks.
        if (pos.HasValue)
        {
            _mousePos = _program.ChangeMousePosRatioedForOrientation(pos.Value);    // Sometimes we pass this in to do a mouse position update after orientation changes
        }

        UpdateViewportMousePos();
        return _desktop.HandleMouseMove();
    }

    bool ButtonPressed(sbyte button, bool down, byte fromMove, bool fromTapEnd)
    {
        // Same menu-first rule as MoveMouse; the desktop only sees presses the menu did not
        // consume.
        if (_window._menu != null)
        {
            if (_window._menu.MousePress(button, down))
            {
                return true;
            }
        }

        if (!Log.CheckOk(_desktop != null, "No desktop"))
            return false;

        return _desktop.HandleButtonPressed(button, down, fromMove, fromTapEnd);
    }

    bool MouseWheelMoved(float linesToScroll)
    {
        if (!Log.CheckOk(_desktop != null, "No desktop"))
            return false;

        return _desktop.HandleMouseWheel(linesToScroll);
    }

    /// <summary>
    /// finger carries the pressed-or-repeat flag. A window back-button callback takes precedence
    /// and receives that flag. Otherwise the escape button, or failing that the hide button,
    /// handles it: the press is consumed with no action and the callback fires on release. Returns
    /// false with no active window or neither button.
    /// </summary>
    bool ProcessBackButton(bool finger)
    {
        if (_desktop == null)
        {
            return false;
        }

        bool pressed = finger;

        var win = _desktop.GetActiveWindow();
        if (win != null)
        {
            if (win.DoesBackButtonCBExist())
            {
                return win.CallBackButtonCB(finger);
            }

            var button = win.GetEscapeButton();
            if (button == null)
            {
                button = win.GetHideButton();
            }
            if (button != null)
            {
                if (pressed)
                {
                    return true;
                }

                button.CallCallback(button.FillCallbackInfo());
                return true;
            }
        }

        return false;
    }

    internal void WindowDeactivated()
    {
        CancelMouseButtonDown();
    }

    void CancelMouseButtonDown()
    {
        // Tells the active window of the active collection that a mouse press was cancelled, so a
        // button held down when the window lost focus is not left pressed.
        if ((GetDesktop().GetActiveCollection() != null) && (GetDesktop().GetActiveCollection().GetActiveWindow() != null))
        {
            GetDesktop().GetActiveCollection().GetActiveWindow().HandleMouseButtonPressCanceled();
        }
    }

    bool KeyDown(Key key)
    {
        // With keyboard input disabled this returns false, so ProcessInput passes the key on to
        // InputCallbackEvents.
        if (!_allowKeyboardInput)
        {
            return false;
        }

        if (!Log.CheckOk(_desktop != null, "No desktop"))
            return false;

        return _desktop.HandleKeyDown(key);
    }

    bool KeyUp(Key key)
    {
        if (!_allowKeyboardInput)
        {
            return false;
        }

        if (!Log.CheckOk(_desktop != null, "No desktop"))
            return false;

        return _desktop.HandleKeyUp(key);
    }

    /// <summary>
    /// Only windows in each collection's current screen layout are told about the language change.
    /// </summary>
    public void NewLanguageSet()
    {
        if (_desktop == null)
            return;

        foreach (var collection in _desktop._collections)
        {
            foreach (var window in collection._windows[(int)collection.GetScreenLayout()])
            {
                window.NewLanguageSet();
            }
        }
    }

    /// <summary>
    /// Looks only at the first group of each active window, in active collections under their
    /// current layout, for an active button that is editing text.
    /// </summary>
    internal bool IsTextBeingEdited()
    {
        if (_desktop == null)
        {
            return false;
        }

        if (!IsOn())
        {
            return false;
        }

        foreach (var collection in _desktop._collections)
        {
            if (collection.IsActive())
            {
                foreach (var window in collection._windows[(int)collection.GetScreenLayout()])
                {
                    if (window.IsActive() && (window.GetFirstGroup() != null))
                    {
                        foreach (var button in window.GetFirstGroup()._buttons)
                        {
                            if (button.IsActive() && button.IsTextBeingEditing())
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Each lookup level logs only when showErrorIfDoesNotExist is set, and returns null on a
    /// missing desktop or unknown ID.
    /// </summary>
    internal Collection GetCollectionFromID(string collectionId, bool showErrorIfDoesNotExist)
    {
        if (_desktop == null)
        {
            if (showErrorIfDoesNotExist)
            {
                Log.Error("No desktop");
            }
            return null;
        }

        return _desktop.GetCollectionFromID(collectionId, showErrorIfDoesNotExist);
    }

    internal Window GetWindowFromIDs(string collectionId, string windowId, bool showErrorIfDoesNotExist = true)
    {
        var coll = GetCollectionFromID(collectionId, showErrorIfDoesNotExist);
        if (coll == null)
        {
            return null;
        }

        // An empty window ID returns null before the collection is searched.
        if (windowId.IsEmpty())
        {
            if (showErrorIfDoesNotExist)
            {
                Log.Error("No Window ID");
            }
            return null;
        }

        return coll.GetWindowFromID(windowId, showErrorIfDoesNotExist);
    }

    internal Button GetButtonFromIDs(string collectionId, string windowId, string buttonId, bool showErrorIfDoesNotExist = true)
    {
        var win = GetWindowFromIDs(collectionId, windowId, showErrorIfDoesNotExist);
        if (win == null)
        {
            return null;
        }

        // An empty button ID returns null before the window is searched.
        if (buttonId.IsEmpty())
        {
            if (showErrorIfDoesNotExist)
            {
                Log.Error("No Button ID");
            }
            return null;
        }

        return win.GetButtonFromID(buttonId, showErrorIfDoesNotExist);
    }

    /// <summary>
    /// The viewport mapping is turned on only for a viewport with positive width and height; null
    /// or zero-sized turns it off. The mouse position is then re-mapped either way.
    /// </summary>
    public void SetCurrentActiveViewport(Viewport? vp)
    {
        if (vp.HasValue)
        {
            if ((vp.Value.Width > 0) && (vp.Value.Height > 0))
            {
                _viewport = vp.Value;
                _viewportActive = true;
            }
            else
            {
                _viewportActive = false;
            }
        }
        else
        {
            _viewportActive = false;
        }

        UpdateViewportMousePos();
    }

    void UpdateViewportMousePos()
    {
        if (_viewportActive)
        {
            // Rescales from the viewport rectangle to the virtual size. Example: viewport X 100,
            // Width 400, virtual width 800, mouse X 300 gives (200*800)/400 = 400.
            _viewportMousePos.X = ((_mousePos.X - _viewport.X) * _window.VirtualSize.W) / _viewport.Width;
            if (_window._menu != null && _window._menu.IsOn())
            {
                // Menu is really part of the top gui
                _viewportMousePos.Y = ((_mousePos.Y - _viewport.Y) * (_window.VirtualSize.H)) / _viewport.Height;
            }
            else
            {
                _viewportMousePos.Y = ((_mousePos.Y - _viewport.Y) * (_window.VirtualSize.H)) / _viewport.Height;
            }
        }
        else
        {
            // Without a viewport, an open menu bar of height h takes the top of the screen, so Y
            // is stretched from h..H to 0..H while X is unchanged. Example: H 600, h 40, mouse Y
            // 320 gives (280*600)/560 = 300.
            if (_window._menu != null && _window._menu.IsOn())
            {
                _viewportMousePos.X = _mousePos.X;
                int h = _window._menu.GetMenuBarHeight();
                if (h > 0)
                {
                    _viewportMousePos.Y = ((_mousePos.Y - h) * _window.VirtualSize.H) / ((float)_window.VirtualSize.H - h);
                }
                else
                {
                    _viewportMousePos.Y = _mousePos.Y;
                }
            }
            else
            {
                _viewportMousePos = _mousePos;
            }
        }
    }

    /// <summary>
    /// Hit test in viewport-mapped coordinates with the area offset by its parent. The range is
    /// half-open: an area at X 10 with W 20 covers X from 10 up to, but not including, 30.
    /// </summary>
    internal bool IsMouseViewportCursorInArea(in Dimension area, Dimension? parentArea = null)
    {
        float areaX = area.X;
        float areaY = area.Y;
        if (parentArea.HasValue)
        {
            areaX += parentArea.Value.X;
            areaY += parentArea.Value.Y;
        }

        if (_viewportMousePos.X >= areaX)
        {
            if (_viewportMousePos.X < areaX + area.W)
            {
                if (_viewportMousePos.Y >= areaY)
                {
                    if (_viewportMousePos.Y < areaY + area.H)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same half-open hit test as the viewport version, but against the raw orientation-adjusted
    /// _mousePos.
    /// </summary>
    internal bool IsMouseScreenCursorInArea(in Dimension area, Dimension? parentArea = null)
    {
        float areaX;
        if (parentArea.HasValue)
        {
            areaX = area.X + parentArea.Value.X;
        }
        else
        {
            areaX = area.X;
        }

        float areaY;
        if (parentArea.HasValue)
        {
            areaY = area.Y + parentArea.Value.Y;
        }
        else
        {
            areaY = area.Y;
        }

        if (_mousePos.X >= areaX)
        {
            if (_mousePos.X < areaX + area.W)
            {
                if (_mousePos.Y >= areaY)
                {
                    if (_mousePos.Y < areaY + area.H)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// A null viewport never contains the cursor; the bounds test is half-open like the area tests.
    /// </summary>
    internal bool IsMouseCursorInViewport(Viewport? vp)
    {
        if (!vp.HasValue)
        {
            return false;
        }

        if (_mousePos.X >= vp.Value.X)
        {
            if (_mousePos.X < vp.Value.X + vp.Value.Width)
            {
                if (_mousePos.Y >= vp.Value.Y)
                {
                    if (_mousePos.Y < vp.Value.Y + vp.Value.Height)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    // Tiny helpers

    internal bool AddMessageToQueue(string collId, string winId, string buttonId, MessageNum msgNum)
    {
        // Rejects any empty ID, since ProcessQueueMessages resolves the button from all three.
        if (collId.IsEmpty() || winId.IsEmpty() || buttonId.IsEmpty())
        {
            Log.Error("ID(s) invalid");
            return false;
        }
        // The queue holds at most one entry; a second add fails instead of overwriting the pending
        // one.
        if (_numQueueEntries != 0)
        {
            Log.Error("Queue not empty");
            return false;
        }

        _queueEntry = new QueueEntry
        {
            collId = collId,
            winId = winId,
            buttonId = buttonId,
            msgNum = msgNum,
        };
        _numQueueEntries++;
        return true;
    }

    bool ProcessQueueMessages()
    {
        if (_numQueueEntries <= 0)
        {
            return false;
        }
        // A count above one is logged and clamped, since only the single stored entry exists.
        if (_numQueueEntries != 1)
        {
            Log.Error("Num messages != 1");
            _numQueueEntries = 1;
        }

        var button = GetButtonFromIDs(_queueEntry.collId, _queueEntry.winId, _queueEntry.buttonId);
        // An entry whose button no longer resolves is dropped and reported as not handled, so Tick
        // goes on to the desktop.
        if (button == null)
        {
            Log.Error("mwinp.GetButtonFromIDs() failed: " + _queueEntry.collId + ", " + _queueEntry.winId + ", " + _queueEntry.buttonId);
            _numQueueEntries = 0;
            return false;
        }

        // Only ButtonCallCallback is acted on, with null callback info. Any other number is
        // logged, but the entry is still cleared and true returned.
        if (_queueEntry.msgNum == MessageNum.ButtonCallCallback)
        {
            button.CallCallback(null);
        }
        else
        {
            Log.Error("Unexpected msg num:" + _queueEntry.msgNum.ToString());
        }

        _numQueueEntries = 0;
        return true;
    }

    void RemoveAnyQueuedMessagesForButton(Button b, Window w, Collection c)
    {
        if ((b == null) || (w == null) || (c == null))
        {
            Log.Error(Log.StandardError.BadParameters);
            return;
        }
        // Checks that the IDs really resolve to b, returning quietly when nothing is found. The
        // queue is then cleared only if its entry resolves to this same button instance.
        var button = GetButtonFromIDs(c._id, w._id, b._id, false);
        if (button == null)
        {
            return;     // Assume it's OK
        }
        if (button != b)
        {
            Log.Error(Log.StandardError.InternalError);
            return;
        }

        if (_numQueueEntries <= 0)
        {
            return;
        }
        var butt = GetButtonFromIDs(_queueEntry.collId, _queueEntry.winId, _queueEntry.buttonId);
        if (butt == null)
        {
            return;
        }

        if (butt != b)
        {
            return;
        }

        _numQueueEntries = 0;
    }

    internal void PlaySound(SoundEvent sndEvent)
    {
        // No sound engine means sound is off and nothing happens; an engine without a sound set is
        // logged as an internal error.
        if (_soundEngine == null)
        {
            return;
        }

        if (_soundSet == null)
        {
            Log.ErrorInternalError();
            return;
        }

        // The event enum value is used directly as the sound index.
        _soundSet.PlaySound((int)sndEvent);
    }

    // ********************

    void Destroy()
    {
        // Shuts down first if still on, before dropping the desktop, texture and font references.
        if (_isOn)
        {
            Shutdown();
        }

        _desktop = null;
        _textures = null;
        _fonts = null;
    }

    public bool SetupDefaultFont(Font.Details fontDetails)
    {
        if (!_fonts.AddStandardFont(fontDetails))
        {
            Log.Error("Could not add font");
            return false;
        }

        // The newly added standard font is reset to unit scale and opaque white.
        var stdFildeFont = _fonts.GetStandardFont();
        if (stdFildeFont != null)
        {
            stdFildeFont.SetScale(1, 1);
            stdFildeFont.SetColour(1, 1, 1, 1);
        }
        return true;
    }

    /// <summary>
    /// Centres content squeezed by the widescreen ratio by shifting it half the lost width.
    /// Example: w 1000, ratio 0.8 gives extra 200, so x moves right by 100. A ratio of exactly 1
    /// returns x unchanged.
    /// </summary>
    public float ApplyWidescreenRatioToXPos(float x, float w)
    {
        if (_window._xWidescreenRatio == 1)
        {
            return x;
        }
        float extra = w - (w * _window._xWidescreenRatio);
        return x + extra / 2;
    }

    /// <summary>
    /// Same centring for height: h 500 with ratio 0.9 gives extra 50, so y moves down by 25.
    /// </summary>
    public float ApplyNarrowscreenRatioToYPos(float y, float h)
    {
        if (_window._yNarrowscreenRatio == 1)
        {
            return y;
        }
        float extra = h - (h * _window._yNarrowscreenRatio);
        return y + extra / 2;
    }

    /// <summary>
    /// Subtracts the same offset ApplyWidescreenRatioToXPos adds, so applying then unapplying with
    /// the same w returns the original x.
    /// </summary>
    public float UnapplyWidescreenRatioToXPos(float x, float w)
    {
        if (_window._xWidescreenRatio == 1)
        {
            return x;
        }
        float extra = w - (w * _window._xWidescreenRatio);
        return x - extra / 2;
    }
}

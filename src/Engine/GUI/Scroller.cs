using Microsoft.Xna.Framework;

namespace Engine.GUI
{
    /// <summary>
    /// Touch scrolling over an area: a finger dragged across it moves the position of each axis that
    /// is on, and the position keeps coasting after release. Positions are in the caller's units; a
    /// drag across the whole area moves an axis by its numUnits (pixels, rows, ...).
    /// </summary>
    public class Scroller
    {
        const float DRAG_START_DIST = 8.0f;     // Virtual pixels moved before a press becomes a drag
        const float FRICTION = 4.0f;            // Coasting speed lost per second, as a fraction
        const float MIN_SPEED = 0.01f;          // Coasting stops below this fraction of numUnits per second

        class Axis
        {
            public bool On;
            public float Pos, Min, Max, NumUnits, Velocity, StartPos;
            public bool Clamp;
        }

        Program _program;
        bool _on;
        bool _allowDragging;
        Dimension _area;
        float _dragFraction;
        Axis[] _axes = { new Axis(), new Axis() };
        bool _pressed;
        bool _dragging;
        sbyte _button;
        Vector2 _startMousePos;
        Vector2 _lastMousePos;
        double _lastMoveTime;
        double _lastTickTime;

        public Scroller(Program program)
        {
            _program = program;
        }

        public void TurnOn(in Dimension area, bool allowDragging, bool xOn, float xPos, float xMin, float xMax, float xNumUnits, float xVelocity, bool xClamp,
            bool yOn = false, float yPos = 0f, float yMin = 0f, float yMax = 0f, float yNumUnits = 0f, float yVelocity = 0f, bool yClamp = false, float dragFraction = 1f)
        {
            _on = true;
            _area = area;
            _allowDragging = allowDragging;
            _dragFraction = dragFraction;
            SetAxis(_axes[0], xOn, xPos, xMin, xMax, xNumUnits, xVelocity, xClamp);
            SetAxis(_axes[1], yOn, yPos, yMin, yMax, yNumUnits, yVelocity, yClamp);
            _lastTickTime = _program._currentTime;
        }

        void SetAxis(Axis a, bool on, float pos, float min, float max, float numUnits, float velocity, bool clamp)
        {
            a.On = on;
            a.Min = min;
            a.Max = max;
            a.NumUnits = numUnits;
            a.Velocity = velocity;
            a.Clamp = clamp;
            a.Pos = a.StartPos = Limit(a, pos);
        }

        public void TurnOff()
        {
            _on = false;
            Reset();
        }

        /// <summary>
        /// Drops the press, the drag and any coasting; the positions stay where they are.
        /// </summary>
        public void Reset()
        {
            _pressed = false;
            _dragging = false;
            _axes[0].Velocity = 0f;
            _axes[1].Velocity = 0f;
        }

        public bool IsOn() { return _on; }
        public bool IsAxisOn(int axis) { return _on && _axes[axis].On; }
        public bool IsDragging() { return _dragging; }
        public float GetCurrentXPos() { return _axes[0].Pos; }
        public float GetCurrentYPos() { return _axes[1].Pos; }
        public void SetXPos(float pos) { SetPos(_axes[0], pos); }
        public void SetYPos(float pos) { SetPos(_axes[1], pos); }

        void SetPos(Axis a, float pos)
        {
            a.Pos = a.StartPos = Limit(a, pos);
            a.Velocity = 0f;
            _startMousePos = _lastMousePos;
        }

        static float Limit(Axis a, float pos)
        {
            if (!a.Clamp)
                return pos;
            if (pos > a.Max)
                pos = a.Max;
            if (pos < a.Min)
                pos = a.Min;
            return pos;
        }

        /// <summary>
        /// A press inside the area is taken (returns true) and stops any coasting. A release returns
        /// true only when it ends a drag, so a plain tap still reaches the buttons; a canceled press,
        /// a tap end or stopMomentum leave no coasting.
        /// </summary>
        public bool MouseButtonPressed(sbyte button, bool down, in Vector2 mousePos, bool canceled = false, bool stopMomentum = false, bool fromTapEnd = false)
        {
            if (down)
            {
                if (!_on || !_allowDragging || canceled || !IsInArea(mousePos))
                    return false;
                Reset();
                _pressed = true;
                _button = button;
                _startMousePos = _lastMousePos = mousePos;
                _lastMoveTime = _program._currentTime;
                for (int i = 0; i < 2; i++)
                    _axes[i].StartPos = _axes[i].Pos;
                return true;
            }

            if (!_pressed)
                return false;
            bool wasDragging = _dragging;
            _pressed = false;
            _dragging = false;
            // A finger that rested before lifting leaves no speed behind.
            if (canceled || stopMomentum || fromTapEnd || !wasDragging || _program._currentTime - _lastMoveTime > 0.1)
            {
                _axes[0].Velocity = 0f;
                _axes[1].Velocity = 0f;
            }
            _lastTickTime = _program._currentTime;
            return wasDragging;
        }

        /// <summary>
        /// Returns true when the drag moved a position.
        /// </summary>
        public bool MouseMoved(in Vector2 mousePos, sbyte button)
        {
            if (!_on || !_pressed || button != _button)
                return false;
            if (!_dragging)
            {
                if (Vector2.Distance(mousePos, _startMousePos) < DRAG_START_DIST)
                    return false;
                _dragging = true;
            }

            double now = _program._currentTime;
            double dt = now - _lastMoveTime;
            bool moved = false;
            for (int i = 0; i < 2; i++)
            {
                Axis a = _axes[i];
                float areaSize = (i == 0) ? _area.W : _area.H;
                if (!a.On || areaSize <= 0f)
                    continue;
                float drag = (i == 0) ? mousePos.X - _startMousePos.X : mousePos.Y - _startMousePos.Y;
                float pos = Limit(a, a.StartPos - drag / areaSize * a.NumUnits * _dragFraction);
                if (dt > 0.0)
                    a.Velocity = (float)((pos - a.Pos) / dt);
                if (pos != a.Pos)
                {
                    a.Pos = pos;
                    moved = true;
                }
            }
            _lastMousePos = mousePos;
            _lastMoveTime = now;
            return moved;
        }

        /// <summary>
        /// Moves the positions on by their coasting speed, which friction slows down. Returns true
        /// when a position changed.
        /// </summary>
        public bool Tick()
        {
            double now = _program._currentTime;
            float dt = (float)(now - _lastTickTime);
            _lastTickTime = now;
            if (!_on || _pressed || dt <= 0f)
                return false;
            bool moved = false;
            foreach (Axis a in _axes)
            {
                if (!a.On || a.Velocity == 0f)
                    continue;
                float pos = Limit(a, a.Pos + a.Velocity * dt);
                a.Velocity *= MathHelper.Max(0f, 1f - FRICTION * dt);
                if (pos == a.Pos || System.Math.Abs(a.Velocity) < MIN_SPEED * System.Math.Abs(a.NumUnits))
                    a.Velocity = 0f;
                if (pos != a.Pos)
                {
                    a.Pos = pos;
                    moved = true;
                }
            }
            return moved;
        }

        /// <summary>
        /// Feeds a raw input event through the press and move handlers.
        /// </summary>
        public bool Input(Input.InputEvent e)
        {
            Vector2 pos = _program.ChangeMousePosRatioedForOrientation(e.Pos);
            switch (e.Type)
            {
                case Engine.Input.InputEventType.MouseButtonPressed:
                case Engine.Input.InputEventType.TouchPressed:
                    return MouseButtonPressed(e.ButtonOrFingerNumber, e.PressedOrRepeat, pos);
                case Engine.Input.InputEventType.MouseMove:
                case Engine.Input.InputEventType.TouchMoved:
                    return MouseMoved(pos, _button);
                case Engine.Input.InputEventType.TouchMoveEnded:
                case Engine.Input.InputEventType.TouchTapEnded:
                    return MouseButtonPressed(_button, false, pos, false, false, e.Type == Engine.Input.InputEventType.TouchTapEnded);
                case Engine.Input.InputEventType.TouchCancelled:
                    return MouseButtonPressed(_button, false, pos, true);
            }
            return false;
        }

        bool IsInArea(in Vector2 pos)
        {
            return pos.X >= _area.X && pos.X < _area.X + _area.W && pos.Y >= _area.Y && pos.Y < _area.Y + _area.H;
        }
    }
}

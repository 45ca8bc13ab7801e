using Microsoft.Xna.Framework;
using System;

namespace Engine
{
    /// <summary>
    /// Handles all input events for the app
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Collates all the input information in one place
        /// </summary>
        public struct InputEvent
        {
            /// <summary>
            /// The type of event represented
            /// </summary>
            public InputEventType Type;

            /// <summary>
            /// Location [absolute] of the mouse (if either it is a mouse wheel or mouse pressed event type)
            /// </summary>
            public Vector2 Pos;

            /// <summary>
            /// Button number [-1 .. 2 or Finger Number (0..9)], or -1 if something else;  or if a keyboard key has been pressed[-1 .. 2, 0..9]
            /// </summary>
            public sbyte ButtonOrFingerNumber;

            /// <summary>
            /// Button [true = pressed, false = unpressed / released], or is it a keyboard key repeat
            /// </summary>
            public bool PressedOrRepeat;

            /// <summary>
            /// The key that's pressed
            /// </summary>
            public Key Key;

            /// <summary>
            /// MouseWheel change amount
            /// </summary>
            public float WheelAmount;

            /// <summary>
            /// Converts the result to a string
            /// </summary>
            /// <returns>The formatted input result as a string</returns>
            public override string ToString()
            {
                // Type name first, then type-specific details, e.g. "MouseWheel: 1.50".
                string ret = Type.ToString() + ": ";

                switch (Type)
                {
                    case InputEventType.MouseWheel:
                        // "N2" uses the current culture, with two decimals and group separators,
                        // e.g. 1234.5 becomes "1,234.50" under en-US.
                        ret += WheelAmount.ToString("N2");
                        break;

                    case InputEventType.MouseMove:
                        ret += "Pos: " + Pos.ToString();
                        break;

                    case InputEventType.MouseButtonPressed:
                        // For mouse buttons the shared flag is read as the pressed state, not as a
                        // key repeat.
                        ret += "B: " + ButtonOrFingerNumber.ToString() + ", D:" + PressedOrRepeat.ToDownUp() + ", P:" + Pos.ToString();
                        break;

                    case InputEventType.TouchPressed:
                    case InputEventType.TouchMoved:
                    case InputEventType.TouchTapEnded:
                    case InputEventType.TouchMoveEnded:
                    case InputEventType.TouchCancelled:     // android system has interrupted the touch input
                        // All touch phases share one format of finger number and position. The
                        // flag is not printed for them.
                        ret += "F: " + ButtonOrFingerNumber.ToString() + ", P: " + Pos.ToString();
                        break;

                    case InputEventType.KeyUp:
                    case InputEventType.KeyDown:
                        // For keys the same flag is read as a repeat, so KeyUp and KeyDown both
                        // show it.
                        ret += "K:" + Key.ToString() + ", R: " + PressedOrRepeat.ToYesNo();
                        break;

                    default:
                        // This replaces rather than appends, so BackButton and MenuButton print
                        // only their name, with no trailing ": ".
                        ret = Type.ToString();
                        break;
                }

                return ret;
            }
        }

        /// <summary>
        /// The various input types that we'll drain
        /// </summary>
        public enum InputEventType
        {
            /// <summary>
            /// Zero makes MouseMove the type of a default InputEvent. Later members are numbered in
            /// order, so inserting one shifts the values of every member after it.
            /// </summary>
            MouseMove = 0,
            MouseButtonPressed,
            MouseWheel,
            KeyUp,
            KeyDown,
            TouchPressed,
            TouchMoved,
            TouchTapEnded,          // a tap / held action as ended on the screen (not quite ended)
            TouchMoveEnded,         // a move action / drag has ended on the screen
            TouchCancelled,         // the OS has interrupted a touch gesture because it needs to do something more important and we've been notified
            BackButton,
            MenuButton
        }

    }
}

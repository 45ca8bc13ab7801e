/*
 * Tracks press state for three mouse buttons and decides whether the active press has turned into
 * a drag. ButtonPressed records where and when a press started and makes that button active.
 * MouseMoved compares later positions against that start, using time and distance limits that
 * differ on mobile. ButtonReleased resets the flags, but the active button stays set until
 * ClearActiveButton is called.
 */
using Microsoft.Xna.Framework;
using Engine;

namespace BrasaRix.Modules
{
    public class MouseInput
    {
        private const double MIN_DRAG_TIME_DESKTOP = 0; //We want to let the player drag immediately.
        private const float MIN_DRAG_DISTANCE_DESKTOP = 20;
        private const double MIN_DRAG_TIME_MOBILE = 0.15;
        private const float MIN_DRAG_DISTANCE_MOBILE = 4;

        private Program _program;

        /// <summary>
        /// Press state for one button. PressedPos and PressedTime are kept after release; only the
        /// flags are reset.
        /// </summary>
        public class ButtonDetails
        {
            public bool Pressed;
            public Vector2 PressedPos; //Position where the button was pressed.
            public double PressedTime;
            public bool PressUsedByGame; //Press used by game control, e.g. - clicking on a card.
            public bool MovedDuringPress;
        }

        /// <summary>
        /// Index of the last pressed button, or null. It is not cleared on release, so MouseMoved
        /// and GetActiveButton keep using it until ClearActiveButton runs.
        /// </summary>
        public sbyte? ActiveButton;
        public ButtonDetails[] Buttons;

        public MouseInput(Program program)
        {
            this._program = program;
            this.Buttons = new ButtonDetails[3];
            for (int i = 0; i < this.Buttons.Length; i++)
                this.Buttons[i] = new ButtonDetails();
        }

        public void ButtonPressed(sbyte buttonNum, Vector2 mousePos, bool pressUsedByGame)
        {
            // Only button numbers 0 to 2 are accepted, matching the three entries created in the
            // constructor.
            if (buttonNum < 0 || buttonNum > 2) { Log.ErrorBadParameters(null); return; }

            this.ActiveButton = buttonNum;
            ButtonDetails button = this.Buttons[buttonNum];

            button.Pressed = true;
            button.PressedPos = mousePos;
            button.PressedTime = this._program._currentTime;
            button.PressUsedByGame = pressUsedByGame;
            button.MovedDuringPress = false;
        }
        public void MouseMoved(Vector2 mousePos)
        {
            if (this.ActiveButton == null) return;
            ButtonDetails button = this.Buttons[this.ActiveButton.Value];

            if (button.Pressed == false) return;
            if (button.PressUsedByGame == true) return;
            // Once a press counts as a drag it stays one until release. Presses claimed by the
            // game never become drags.
            if (button.MovedDuringPress == true) return;

            if (Platform.IsMobile() == true)
            {
                // Each axis is tested on its own, not as a straight-line distance. On desktop, a
                // press at (100,100) moved to (115,118) is not a drag, while a move to (121,100)
                // is. Mobile also requires more than 0.15 seconds since the press.
                if (this._program._currentTime > button.PressedTime + MIN_DRAG_TIME_MOBILE &&
                    (Math.Fabs(button.PressedPos.X - mousePos.X) > MIN_DRAG_DISTANCE_MOBILE || Math.Fabs(button.PressedPos.Y - mousePos.Y) > MIN_DRAG_DISTANCE_MOBILE))
                    button.MovedDuringPress = true;
            }
            else
            {
                if (this._program._currentTime > button.PressedTime + MIN_DRAG_TIME_DESKTOP &&
                    (Math.Fabs(button.PressedPos.X - mousePos.X) > MIN_DRAG_DISTANCE_DESKTOP || Math.Fabs(button.PressedPos.Y - mousePos.Y) > MIN_DRAG_DISTANCE_DESKTOP))
                    button.MovedDuringPress = true;
            }
        }
        public void ButtonReleased(sbyte buttonNum, Vector2 mousePos)
        {
            if (buttonNum < 0 || buttonNum > 2) { Log.ErrorBadParameters(null); return; }
            ButtonDetails button = this.Buttons[buttonNum];

            // PressedPos and PressedTime are left unchanged, and ActiveButton still points at this
            // button.
            button.Pressed = false;
            button.PressUsedByGame = false;
            button.MovedDuringPress = false;
        }

        public ButtonDetails GetActiveButton()
        {
            if (this.ActiveButton == null) return null;
            return this.Buttons[this.ActiveButton.Value];
        }
        public void ClearActiveButton()
        {
            this.ActiveButton = null;
        }
    }
}

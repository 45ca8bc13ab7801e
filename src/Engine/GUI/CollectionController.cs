/*
 * Abstract base that pairs a GUI window with an optional Screens manager, which Screens.AddScreen
 * stores per screen id. Subclasses supply the collection setup and teardown, the start, tick and
 * render callbacks and the button handler. When it is built from a Screens object, the window is
 * taken from that object; otherwise it is passed in directly.
 */
using Microsoft.Xna.Framework.Input;

namespace Engine.GUI
{
    public abstract class CollectionController
    {
        public MWin _mwin;
        public Screens _screens;

        public abstract bool CreateCollection(MWin mwinp);
        public abstract void RemoveVars();
        public abstract void StartingCB(object extraData);
        public abstract void TickCB();
        public abstract void RenderCB(RenderStage renderStage);
        public abstract bool ButtonsCallback(Button b, Button.CallbackInfo ci);

        public CollectionController(Screens screens = null)
        {
            _screens = screens;
            if (_screens != null)
            {
                _mwin = _screens.GetMWin();
            }
        }

        public CollectionController(MWin mwin)
        {
            _mwin = mwin;
            _screens = null;
        }
        public CollectionController(MWin mwin, Screens screens)
        {
            _mwin = mwin;
            _screens = screens;
        }

        /// <summary>
        /// Asserts that Screens is set unless canBeNull is true; either way it returns the field as
        /// it is, so a caller passing true must handle null.
        /// </summary>
        public Screens GetScreens(bool canBeNull = false)
        {
            if (!canBeNull)
            {
                Log.Assert(_screens != null, "");
            }

            return _screens;
        }

        public void SetScreens(Screens screensP)
        {
            Log.Assert(screensP != null, "");

            _screens = screensP;
        }
    }
}

/*
 * Declares the support types nested in MWin (a texture-coordinate holder, enums, callback
 * delegates and a queued button message) and a Desktop that owns an ordered list of Collections.
 * Desktop passes size changes and graphics creation or destruction to every collection, and
 * reports failure if any collection fails. Input goes first to the active button when its list is
 * open. Otherwise mouse clicks go to the last collection under the cursor, while wheel, key and
 * controller events go to each active collection in list order, stopping if a handler tears the
 * desktop down. Rendering draws inactive collections first and then active ones; the popup
 * collection is drawn by a separate call.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using static Engine.Input;

namespace Engine.GUI
{
    public partial class MWin
    {
        /// <summary>
        /// Groups a texture with one rectangle of texture coordinates (TU1,TV1 to TU2,TV2); both
        /// flags start false.
        /// </summary>
        public class TextureItem {
            public bool setup = false;
            public Texture tex;
            public bool texCoordsSet = false;
            public float TU1;
            public float TV1;
            public float TU2;
            public float TV2;
            public float _tuu;
            public float _tvv;
        }

        public enum ClearMethod { DontClearScreen, ClearScreenBuffer, ClearScreenAndDepthBuffers, ClearUsingBackgroundImage };
        public enum SoundEvent { ButtonPress, OptionPress, OptionMove, Highlight };
        /// <summary>
        /// Ok and Yes share the value 1, so the implicit values run Cancel = 0, No = 2, Extra = 3,
        /// and a caller cannot tell Ok from Yes by value.
        /// </summary>
        public enum PopupResult { Unset = -1, Cancel, Ok = 1, Yes = 1, No, Extra }
        /// <summary>
        /// The event is passed by read-only reference, so a callback cannot replace the caller's
        /// InputEvent.
        /// </summary>
        public delegate bool InputCallbackEvent(in InputEvent e);
        public delegate void VoidVoidCB();
        public delegate void PopupCallback(PopupResult result);
        public delegate void PopupBeforeCloseCallback(PopupResult result);
        public delegate void PopupPanelSelectionCallback(int panelCurPos);
        public delegate void ActiveFrameChangedDelegate(Button activeFrameButton, Button previousActiveFrameButton, bool captureStateChangeOnly);
        public delegate string StringsCB(int num, Button button);
        public delegate TextContainer TextsCB(int num, Button button);
        public delegate bool VerifyTextOkDelegate(string text);
        public enum ControllerAction { Primary, Secondary, Tertiary, Back, Left, Right, Up, Down, ChangeLeft, ChangeRight, ChangeLeftAlt, ChangeRightAlt, Start, Menu };
        public enum MessageNum { ButtonCallCallback }
        public enum MouseButtonSpecial { MWIN_MB_LEFT }
        /// <summary>
        /// Names its target by collection, window and button id strings plus a message number, not
        /// by object references.
        /// </summary>
        struct QueueEntry
        {
            public string collId;
            public string winId;
            public string buttonId;
            public MessageNum msgNum;
        }
    };

    public class Desktop
    {
        /// <summary>
        /// Set by the constructor and cleared by the finalizer; the wheel, key and controller
        /// handlers read it after each dispatch to tell whether the desktop went away during the
        /// call.
        /// </summary>
        private bool _created;

        public MWin _mwin;
        public List<Collection> _collections;
        public bool _darkenBeforeRenderingActive;
        /// <summary>
        /// Fraction passed to the screen fade when darkening behind the active collection; 0.5
        /// matches the default of the turn-on method.
        /// </summary>
        public float _darkenAmount;

        public Desktop(MWin mwin)
        {
            // A null MWin is reported through Log.ExitPopup; the assignments below still run if
            // that call returns.
            if (mwin == null) Log.ExitPopup("Internal Error (Desktop)");
            
            _mwin = mwin;
            _collections = new List<Collection>();

            _darkenBeforeRenderingActive = false;
            _darkenAmount = 0.5f;

            _created = true;
        }

        ~Desktop()
        {
            _created = false;

            RemoveAllCollections();
            DestroyBgTextures();
            DestroyGraphics();
        }

        /// <summary>
        /// Forwards a change of virtual screen size to every collection in list order.
        /// </summary>
        internal void VirtualSizeChanged()
        {
            foreach (Collection coll in _collections)
            {
                coll.VirtualSizeChanged();
            }
        }

        /// <summary>
        /// Keeps looping after a failure so that every collection gets a try; with three
        /// collections where only the second fails, all three are called and false is returned.
        /// </summary>
        private bool CreateBgTextures()
        {
            bool res = true;
            foreach (Collection coll in _collections)
            {
                if (coll.CreateBgTexture()) continue;
                res = false;
            }
            return res;
        }

        private void DestroyBgTextures()
        {
            foreach (Collection coll in _collections)
            {
                coll.DestroyBgTexture();
            }
        }

        /// <summary>
        /// Same pattern as CreateBgTextures: each collection is attempted, and the result is false
        /// if any one fails.
        /// </summary>
        public bool CreateGraphics()
        {
            bool res = true;
            foreach (Collection coll in _collections)
            {
                if (coll.CreateGraphicsObjects()) continue;
                res = false;
            }
            return res;
        }

        /// <summary>
        /// Background textures are released before the other graphics objects of each collection.
        /// </summary>
        public void DestroyGraphics()
        {
            DestroyBgTextures();
            foreach (Collection coll in _collections)
            {
                coll.DestroyGraphicsObjects();
            }
        }

        /// <summary>
        /// Ids must be unique; a duplicate logs an error and returns null without creating
        /// anything.
        /// </summary>
        public Collection AddCollection(string id)
        {
            if (DoesCollectionExist(id))
            {
                Log.Error("Collection already exists: " + id);
                return null;
            }
            Collection coll = new Collection(_mwin, id, this);

            // Every existing collection is deactivated and the new one is appended and activated,
            // so it ends up last in the list. Because the mouse hit-test picks the last match, the
            // newest collection wins where areas overlap.
            foreach (Collection c in _collections)
            {
                c.Deactivate();
            }

            _collections.Add(coll);

            coll.Activate();
            return coll;
        }

        /// <summary>
        /// Matches the id exactly and case-sensitively. The collection's graphics and windows are
        /// torn down before it leaves the list; the active state of the remaining collections is
        /// left as it is.
        /// </summary>
        public bool RemoveCollection(string id)
        {
            Collection coll = _collections.Where(x => x._id.Equals(id)).FirstOrDefault();
            if (coll == null)
            {
                Log.Error("Could not find collection");
                return false;
            }
            coll.DestroyGraphicsObjects();
            coll.RemoveAllWindows();
            _collections.Remove(coll);
            return true;
        }

        private bool SetActiveCollection(string id)
        {
            // An unknown id is logged twice: once inside GetCollectionFromID and once here.
            Collection coll = GetCollectionFromID(id);
            if (coll == null)
            {
                Log.Error("No collection: " + id);
                return false;
            }

            // Only the matching collection is touched, and Activate is skipped when it is already
            // active.
            foreach (Collection c in _collections)
            {
                if (c == coll)
                {
                    if (!c.IsActive()) c.Activate();
                }
            }
            return true;
        }

        internal void RemoveAllCollections()
        {
            // The active frame and any open popup are turned off before the list is cleared, and a
            // render is requested so the screen reflects the empty desktop.
            _mwin?.TurnOffActiveFrame();
            if (_mwin != null && _mwin.PopupIsOn())
            {
                Log.Error("Popup was on - turning it off");
                _mwin.PopupTurnOff();
            }
            _collections.Clear();
            _mwin?.RenderNeeded();
        }

        /// <summary>
        /// All collections are deactivated first, so the one found under the mouse is always
        /// freshly activated and has its window under the mouse activated as well.
        /// </summary>
        internal void ActivateCollectionUnderMouse()
        {
            foreach (Collection c in _collections)
            {
                if (c.IsActive()) c.Deactivate();
            }

            DoActivateCollectionUnderMouse();
        }

        /// <summary>
        /// Every collection is ticked: active ones through Tick, inactive ones through
        /// InactiveTick. The result is true if any active collection's Tick returned true, and it
        /// never stops early.
        /// </summary>
        internal bool Tick()
        {
            bool res = false;
            foreach (Collection c in _collections)
            {
                if (c.IsActive())
                {
                    if (c.Tick())
                    {
                        if (!res) res = true;
                    }
                }
                else c.InactiveTick();
            }
            return res;
        }

        public void TurnOnDarkenScreenBeforeRenderingActiveCollection(float amount = 0.5f)
        {
            _darkenBeforeRenderingActive = true;
            _darkenAmount = amount;
        }

        public void TurnOffDarkenScreenBeforeRenderingActiveCollection()
        {
            _darkenBeforeRenderingActive = false;
        }
        /// <summary>
        /// The first pass draws inactive collections and the second draws active ones on top. An
        /// inactive popup collection is drawn in the first pass; an active one is left to
        /// RenderPopupCollection.
        /// </summary>
        internal void RenderAllExceptPopupCollection()
        {
            for (int i = 0; i < _collections.Count; i++)
            {
                if (!_collections[i].IsActive()) _collections[i].Render();
            }
            for (int i = 0; i < _collections.Count; i++)
            {
                if (_collections[i] == _mwin._popupColl) continue;
                if (_collections[i].IsActive())
                {
                    // The darkening runs once for each active non-popup collection, so two active
                    // collections darken the screen twice.
                    if (_darkenBeforeRenderingActive) _mwin._screenFade.DarkenScreen(_darkenAmount);
                    _collections[i].Render();
                }
            }
        }

        /// <summary>
        /// Returns false when there is no popup or its id does not start with 'M'; otherwise it
        /// darkens, if enabled and the popup is active, then draws the popup.
        /// </summary>
        internal bool RenderPopupCollection()
        {
            if (_mwin._popupColl == null) return false;
            if (_mwin._popupColl._id[0] != 'M')
            {
                Log.Error("Invalid popup collection");
                return false;
            }

            if (_darkenBeforeRenderingActive && _mwin._popupColl.IsActive())
            {
                _mwin._screenFade.DarkenScreen(_darkenAmount);
            }
            _mwin._popupColl.Render();

            return true;
        }

        internal bool HandleMouseMove()
        {
            bool res = false;

            Button b = GetActiveButton();
            if (b != null)
            {
                // An open list captures mouse movement and reports it as handled, so collection
                // activation is not re-evaluated while the list is open.
                if (b.ListIsOpen())
                {
                    b.HandleMouseMove();
                    return true;
                }
            }

            // When mouse-over activation is enabled and no collection lies under the cursor, every
            // collection has been deactivated and the move is reported as unhandled.
            if (_mwin._settings.ActivateCollectionsOnMouseOver != 0)
            {
                if (!DoActivateCollectionUnderMouse()) return false;
            }

            Collection coll = GetActiveCollection();
            if (coll == null) res = false;
            else res = coll.HandleMouseMove();

            return res;
        }

        /// <summary>
        /// Picks the last collection in list order whose overall area holds the cursor; a
        /// collection with no area set matches everywhere. With A (no area) and B (area missing the
        /// cursor), A is chosen; if both match, B is chosen.
        /// </summary>
        private bool DoActivateCollectionUnderMouse()
        {
            Collection foundcoll = null;
            foreach (Collection c in _collections)
            {
                if (c._overallAreaSet)
                {
                    if (!_mwin.IsMouseScreenCursorInArea(c._overallArea)) continue;
                }
                foundcoll = c;
            }

            if (foundcoll == null)
            {
                foreach (Collection c in _collections)
                {
                    if (c.IsActive()) c.Deactivate();
                }
                return false;
            }
            else
            {
                // An already-active match is left alone, and other active collections are not
                // deactivated here.
                if (!foundcoll.IsActive())
                {
                    foundcoll.Activate();
                    foundcoll.ActivateWindowUnderMouse();
                }
            }
            return true;
        }

        /// <summary>
        /// Uses the same last-match hit-test as DoActivateCollectionUnderMouse. The found
        /// collection is activated without deactivating the others, and only that collection
        /// receives the press.
        /// </summary>
        internal bool HandleButtonPressed(sbyte button, bool down, byte fromMove, bool fromTapEnd)
        {
            Button b = GetActiveButton();
            if (b != null)
            {
                if (b.ListIsOpen()) return (b.HandleMouseButtonPressed(button, down, fromMove, fromTapEnd));
            }

            Collection foundcoll = null;
            for (int i = 0; i < _collections.Count; i++)
            {
                Collection c = _collections[i];
                // A null entry stops the search and reports the event as handled.
                if (c == null) return true;

                if (c._overallAreaSet)
                {
                    if (!_mwin.IsMouseScreenCursorInArea(c._overallArea)) continue;
                }
                foundcoll = c;
            }
            if (foundcoll == null) return false;
            if (!foundcoll.IsActive())
            {
                foundcoll.Activate();
            }

            return (foundcoll.HandleButtonPressed(button, down, fromMove, fromTapEnd));
        }

        internal bool HandleMouseWheel(float linesToScroll)
        {
            Button b = GetActiveButton();
            if (b != null)
            {
                if (b.ListIsOpen()) return (b.HandleMouseWheel(linesToScroll));
            }

            bool ret = false;
            // Unlike clicks, the wheel is offered to every active collection, and ret is true if
            // any of them handled it.
            for (int i = 0; i < _collections.Count; i++)
            {
                Collection c = _collections[i];

                if (c == null) return true;
                if (!c.IsActive()) continue;

                // The id is saved before the call because the handler may remove this collection;
                // it is then looked up again by id.
                string id = c._id;
                if (c.HandleMouseWheel(linesToScroll)) ret = true;

                //If desktop was destroyed by pressing button, return
                if (!_created || !_mwin.IsOn() || !DoesCollectionExist(id)) return true;
            }
            return ret;
        }

        /// <summary>
        /// Follows the same pattern as HandleMouseWheel: an open list takes the key; otherwise each
        /// active collection is offered it in order, stopping as soon as the desktop, the MWin or
        /// this collection is gone.
        /// </summary>
        internal bool HandleKeyDown(Key key)
        {
            bool ret = false;
            Button b = GetActiveButton();
            if (b != null)
            {
                if (b.ListIsOpen()) return (b.HandleKeyDown(key));
            }

            for (int i = 0; i < _collections.Count; i++)
            {
                Collection c = _collections[i];

                if (c == null) return true;
                if (!c.IsActive()) continue;

                string id = c._id;
                Collection saveColl = c;

                if (c.HandleKeyDown(key)) ret = true;

                //If desktop or original collection were destroyed by pressing 
                //button, return
                if (!_created || !_mwin.IsOn() || !DoesCollectionExist(id) ||
                    c != saveColl)
                    return true;
            }
            return ret;
        }

        /// <summary>
        /// Mirrors HandleKeyDown for key release, including the early return after a teardown.
        /// </summary>
        internal bool HandleKeyUp(Key key)
        {
            bool ret = false;
            Button b = GetActiveButton();
            if (b != null)
            {
                if (b.ListIsOpen()) return (b.HandleKeyUp(key));
            }

            for (int i = 0; i < _collections.Count; i++)
            {
                Collection c = _collections[i];

                if (c == null) return true;
                if (!c.IsActive()) continue;

                string id = c._id;
                Collection saveColl = c;

                if (c.HandleKeyUp(key)) ret = true;

                //If desktop or original collection were destroyed by pressing button,
                //return
                if (!_created || !_mwin.IsOn() || !DoesCollectionExist(id) ||
                    c != saveColl)
                    return true;
            }
            return ret;
        }

        /// <summary>
        /// Controller input follows the same open-list-first, active-collections-in-order dispatch
        /// as the key handlers.
        /// </summary>
        public bool ProcessControllerInput(MWin.ControllerInputData data)
        {
            bool ret = false;
            Button b = GetActiveButton();
            if (b != null)
            {
                if (b.ListIsOpen()) return (b.ProcessControllerInput(data));
            }

            for (int i = 0; i < _collections.Count; i++)
            {
                Collection c = _collections[i];

                if (c == null) return true;
                if (!c.IsActive()) continue;

                string id = c._id;
                Collection saveColl = c;

                if (c.ProcessControllerInput(data)) ret = true;

                //If desktop or original collection were destroyed by pressing button,
                //return
                if (!_created || !_mwin.IsOn() || !DoesCollectionExist(id) ||
                    c != saveColl)
                    return true;
            }
            return ret;
        }

        /// <summary>
        /// Right-stick input goes only to the active button, whether or not its list is open; with
        /// no active button it is unhandled.
        /// </summary>
        public bool HandleControllerRightStickInput(float xDir, float yDir)
        {
            Button b = GetActiveButton();
            if (b == null) return false;
            return (b.HandleControllerRightStickInput(xDir, yDir));
        }
        internal Collection GetFirstCollection()
        {
            if (_collections.Count <= 0) return null;
            return _collections[0];
        }

        internal Collection GetActiveCollection()
        {
            // When more than one collection is active, the earliest in list order is returned.
            Collection coll = _collections.Where(x => x.IsActive()).FirstOrDefault();
            return coll;
        }

        internal Window GetActiveWindow()
        {
            Collection coll = GetActiveCollection();
            if (coll == null) return null;
            return coll.GetActiveWindow();
        }

        internal Window GetActiveOrSingleWindow()
        {
            Collection coll = GetActiveCollection();
            if (coll == null) return null;
            return coll.GetActiveOrSingleWindow();
        }

        /// <summary>
        /// Walks active collection, then its active window, then that window's active button; null
        /// at any step yields null.
        /// </summary>
        internal Button GetActiveButton()
        {
            Window win = GetActiveWindow();
            if (win == null) return null;
            return win.GetActiveButton(false);
        }

        /// <summary>
        /// A null or empty id and an unknown id both return null; the flag only controls whether an
        /// error is logged.
        /// </summary>
        internal Collection GetCollectionFromID(string collectionId, bool showErrorIfDoesNotExist = true)
        {
            if (string.IsNullOrEmpty(collectionId))
            {
                if (showErrorIfDoesNotExist) Log.Error("No Collection ID");
                return null;
            }
            Collection coll = _collections.Where(x => x._id.Equals(collectionId)).FirstOrDefault();
            if (coll == null)
            {
                if (showErrorIfDoesNotExist) Log.Error("ID: '" + collectionId + "' not found");
                return null;
            }
            return coll;
        }

        /// <summary>
        /// Unlike GetCollectionFromID, an empty id is always logged here. The match is exact and
        /// case-sensitive.
        /// </summary>
        internal bool DoesCollectionExist(string collectionId)
        {
            if (string.IsNullOrEmpty(collectionId))
            {
                Log.Error("No Collection ID");
                return false;
            }
            Collection coll = _collections.Where(x => x._id.Equals(collectionId)).FirstOrDefault();
            if (coll == null) return false;
            return true;
        }
    };
}

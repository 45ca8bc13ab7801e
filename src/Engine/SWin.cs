/*
 * Keeps an in-memory description of a single window and its controls. Menu columns and rows are
 * collected in _menu before CreateMainWindow. CreateMainWindow rejects a second window, stores the
 * requested area in _size, empties the button list and marks the window created. After that,
 * AddButtonToWindow and its typed wrappers fit each control's area inside the window and append an
 * SButton record. Its index in _buttons is the button number that the per-button calls take and
 * check. DestroyMainWindow only clears the created flag, so the records stay until the next
 * CreateMainWindow clears them.
 */
using System;
using System.Collections.Generic;

namespace Engine
{
    public class SWin
    {
        /// <summary>
        /// Settings passed to CreateMainWindow. The defaults are a 400 by 300 area at position -1,
        /// -1 and a light grey background of 0.94 on each channel.
        /// </summary>
        public class CreateInfo
        {
            public bool HasCloseButton;
            public string Title;
            public IDimension Area;
            public ColourRGB BgCol;

            public CreateInfo()
            {
                Area = new IDimension(-1, -1, 400, 300);
                BgCol = new ColourRGB(0.94f, 0.94f, 0.94f);
            }
        }

        // Button types.
        public enum ButtonType
        {
            Frame,      // Group frame; text will be displayed in topleft corner; will not recieve mouse events.
            Text,       // Text; use SetButtonTextAlign to set left/centre/right alignment.
            PushButton, // A push button; will call SButton.PushCb when mouse is clicked on button.
            EditText,   // Single line edit text (multiline is not supported).
            Choice,     // A dropdown choice; use ChoiceSetStrs to set up the list of strings, and ChoiceSetCallback to set callback.
            Check,      // NOT IMPLEMENTED
            List,       // A scrolling list with selectable items.
            Picture     // Displays a single image - normally a logo.
        }

        public const int MAX_CHOICES = 10;
        /// <summary>
        /// Matches the eight members of ButtonType.
        /// </summary>
        public const int NUM_BUTTON_TYPES = 8;

        // Button record.
        public class SButton
        {
            public ButtonType Type;
            public IDimension Area;

            /// <summary>
            /// Set by PushButtonSetCallback, which refuses any button whose Type is not PushButton;
            /// null is accepted.
            /// </summary>
            public PUSH_BUTTON_CB PushCb;

            public int NumChoiceEntries;
            public CHOICE_BUTTON_CB ChoiceCb;
            public bool ChoiceSel;
            public SByteHolder ChoiceRegVar;

            public int NumListEntries;
            public LIST_BUTTON_CB ListCb;
            public int ListSel;
            public IntHolder ListRegIntVar;
            public SByteHolder ListRegCharVar;

            public SButton()
            {
                Area = new IDimension();
                // The holders are created up front, each starting at zero, so these fields are not
                // null on a new record.
                ChoiceRegVar = new SByteHolder(0);
                ListRegIntVar = new IntHolder(0);
                ListRegCharVar = new SByteHolder(0);
            }
        }

        /// <summary>
        /// True from a successful CreateMainWindow until DestroyMainWindow. AddMenuColumn and
        /// AddMenuRow need it false, and the window and button calls that check it need it true.
        /// </summary>
        private bool _created = false;
        private IDimension _size;
        /// <summary>
        /// Starts at 1.0 and is set to 1.0 again in CreateMainWindow; AdjustSizeForFontScale does
        /// nothing at 1.0 or below.
        /// </summary>
        private float _fontScale = 1.0f;
        private List<SButton> _buttons;

        private SMenu _menu;
        private MENU_CB _menuCb;

        /// <summary>
        /// Counts the buttons added since the last CreateMainWindow.
        /// </summary>
        public int GetNumButtons() => _buttons.Count;

        /// <summary>
        /// Out-of-range numbers give null rather than an exception.
        /// </summary>
        public SButton GetButton(int num)
        {
            if (num < 0 || num >= _buttons.Count)
            {
                return null;
            }
            else
            {
                return _buttons[num];
            }
        }

        /// <summary>
        /// The menu and the button list are created here, so menu calls work before any window
        /// exists.
        /// </summary>
        public SWin()
        {
            _fontScale = 1.0f;
            _size = new IDimension();
            _buttons = new List<SButton>();
            _menu = new SMenu();
        }

        ~SWin() // Destructor.
        {
            if (_created) // Destroy window in case it hasn't been already.
            {
                DestroyMainWindow();
            }
            _created = false;
        }

        // Must be used before creating window.
        public int AddMenuColumn(string text)
        {
            // Returns the new column's index, which AddMenuRow takes as col; columns are kept in
            // the order added.
            if (_created)
            {
                Log.Error("Call before creating window.");
                return -1;
            }
            if (text == null || text.IsEmpty())
            {
                Log.ErrorBadParameters();
                return -1;
            }
            SMenuCol m = new SMenuCol { Text = text };
            _menu.Cols.Add(m);
            return _menu.Cols.Count - 1;
        }

        // Must be used before creating window.
        public int AddMenuRow(int col, string text, int id)
        {
            if (_created)
            {
                Log.Error("Call before creating window.");
                return -1;
            }
            // Rows can only be added to an existing column. Their text is not checked here, and
            // the index returned counts within that column.
            if (col < 0 || col >= _menu.Cols.Count)
            {
                Log.ErrorBadParameters();
                return -1;
            }
            SMenuRow m = new SMenuRow { Text = text, Id = id };
            _menu.Cols[col].Rows.Add(m);
            return _menu.Cols[col].Rows.Count - 1;
        }

        // Must be used before creating window.
        public void SetMenuCommandCallback(MENU_CB cb)
        {
            // A later call replaces the earlier callback; null clears it.
            _menuCb = cb;
        }

        // Only supports creating one window for now.
        public bool CreateMainWindow(CreateInfo info)
        {
            // Both checks log and return false: one for a null info, one for a window that already
            // exists.
            if (!Log.CheckOk(info != null, "No info specified"))
            {
                return false;
            }
            if (!Log.CheckOk(!_created, "Window already created"))
            {
                return false;
            }

            _fontScale = 1.0f;

            Dimension? maxScreenSize = null;

            var area = info.Area;
            if (maxScreenSize != null)
            {
                if (area.W > maxScreenSize.Value.W) area.W = (int)maxScreenSize.Value.W;
                if (area.H > maxScreenSize.Value.H) area.H = (int)maxScreenSize.Value.H;

                if (area.X < 0) area.X = (int)((maxScreenSize.Value.W - area.W) / 2.0f);
                if (area.Y < 0) area.Y = (int)((maxScreenSize.Value.H - area.H) / 2.0f);

                if (area.X + area.W > maxScreenSize.Value.W) area.X = (int)maxScreenSize.Value.W - area.W;
                if (area.Y + area.H > maxScreenSize.Value.H) area.Y = (int)maxScreenSize.Value.H - area.H;

                AdjustSizeForFontScale("Win", ref area, (int)maxScreenSize.Value.W, (int)maxScreenSize.Value.H, false);
            }

            // _size takes info's area, whose width and height then limit every button added.
            _size = area;

            // Records from any earlier window are dropped here, so button numbers restart at zero.
            _buttons.Clear();
            _created = true;

            return true;
        }

        /// <summary>
        /// Both sizes come back as zero, with false, when no window exists.
        /// </summary>
        public bool GetSize(out int w, out int h)
        {
            if (!Log.CheckOk(_created, "No window"))
            {
                w = h = 0;
                return false;
            }
            w = _size.W;
            h = _size.H;
            return true;
        }

        /// <summary>
        /// Does nothing at a scale of 1.0 or below. Above it, W and H are multiplied: at 1.5, W 200
        /// becomes 300. When type is false, X and Y keep their side of the middle of maxW by maxH
        /// at a scaled distance: for maxW 800 and X 300, dx = 400 - 300 = 100, scaled to 150, so X
        /// = 400 - 150 = 250. When type is true, X and Y are scaled directly, 100 giving 150. A
        /// negative X or Y is left as is.
        /// </summary>
        private void AdjustSizeForFontScale(string id, ref IDimension d, float maxW, float maxH, bool type)
        {
            if (_fontScale <= 1.0f)
            {
                return;
            }

            d.W = (int)(d.W * _fontScale);
            d.H = (int)(d.H * _fontScale);

            if (!type)
            {
                float dx = maxW / 2.0f - d.X;
                float dy = maxH / 2.0f - d.Y;

                dx = dx * _fontScale;
                dy = dy * _fontScale;

                if (d.X >= 0) d.X = (int)(maxW / 2.0f - dx);
                if (d.Y >= 0) d.Y = (int)(maxH / 2.0f - dy);
            }
            else
            {
                if (d.X >= 0) d.X = (int)(d.X * _fontScale);
                if (d.Y >= 0) d.Y = (int)(d.Y * _fontScale);
            }
        }

        public delegate bool TICK_CB();

        public bool RunWindowLoop(double tickIntervalInSeconds = 0.0, TICK_CB tickCB = null)
        {
            if (!_created)
            {
                Log.ErrorDoesNotExist();
                return false;
            }
            Log.Error("Could not run window loop.");
            return false;
        }

        public bool StopWindowLoop()
        {
            if (!_created)
            {
                Log.ErrorDoesNotExist();
                return false;
            }
            Log.Error("Could not stop window loop.");
            return false;
        }

        public bool IsOk()
        {
            if (!_created)
            {
                return false;
            }
            Log.ErrorNotImplemented();
            return false;
        }

        public void DestroyMainWindow()
        {
            if (!Log.CheckOk(_created, "No window"))
            {
                return;
            }
            // Only the flag is cleared; the buttons stay in _buttons, but the calls that check
            // _created now fail.
            _created = false;
        }

        public enum TextAlign
        {
            Left,
            Center,
            Right
        }

        /// <summary>
        /// Fits d inside the window before storing it. With a 400 by 300 window and d at -1, -1 of
        /// 100 by 50, X = 200 - 50 = 150 and Y = 150 - 25 = 125. A width over 400 is cut to 400. X
        /// 350 with W 100 would run past 400, so X becomes 300. Returns the new index, or -1 with
        /// no window.
        /// </summary>
        public int AddButtonToWindow(ButtonType type, IDimension d, string txt)
        {
            if (!Log.CheckOk(_created, "No window"))
            {
                return -1;
            }

            // Size is clamped first, so the centring and edge fixes below work with a width and
            // height that fit.
            if (d.W > _size.W) d.W = _size.W;
            if (d.H > _size.H) d.H = _size.H;

            if (d.X < 0) d.X = (int)(_size.W / 2.0f - d.W / 2.0f);
            if (d.Y < 0) d.Y = (int)(_size.H / 2.0f - d.H / 2.0f);

            if (d.X + d.W > _size.W) d.X = _size.W - d.W;
            if (d.Y + d.H > _size.H) d.Y = _size.H - d.H;

            AdjustSizeForFontScale(txt, ref d, _size.W, _size.H, true);

            // The record keeps the type and the fitted area.
            SButton b = new SButton { Type = type, Area = d };
            _buttons.Add(b);

            return _buttons.Count - 1;
        }

        /// <summary>
        /// A frame is added like any other button; only its ButtonType differs.
        /// </summary>
        public int AddGroupFrameToWindow(in IDimension d, string txt)
        {
            return AddButtonToWindow(ButtonType.Frame, d, txt);
        }

        /// <summary>
        /// Adds the button, then sets its alignment; -1 comes back if the window is missing.
        /// </summary>
        public int AddTextButtonToWindow(in IDimension d, string txt, TextAlign align)
        {
            int id = AddButtonToWindow(ButtonType.Text, d, txt);
            if (id < 0)
            {
                return -1;
            }
            SetButtonTextAlign(id, align);

            return id;
        }

        /// <summary>
        /// The callback is attached through PushButtonSetCallback, whose type check passes since
        /// the button was just added as a PushButton.
        /// </summary>
        public int AddPushButtonToWindow(in IDimension d, string txt, PUSH_BUTTON_CB cb)
        {
            int id = AddButtonToWindow(ButtonType.PushButton, d, txt);
            if (id < 0)
            {
                return -1;
            }
            PushButtonSetCallback(id, cb);
            return id;
        }

        /// <summary>
        /// Adds the edit field with no further setup.
        /// </summary>
        public int AddEditTextButtonToWindow(in IDimension d, string txt)
        {
            int id = AddButtonToWindow(ButtonType.EditText, d, txt);
            if (id < 0)
            {
                return -1;
            }
            return id;
        }

        /// <summary>
        /// The button is added first. Its index is returned only when ChoiceSetStrs succeeds, and
        /// the callback is set after that.
        /// </summary>
        public int AddChoiceButtonToWindow(in IDimension d, int numChoiceEntries, string strs, CHOICE_BUTTON_CB cb)
        {
            int id = AddButtonToWindow(ButtonType.Choice, d, "");
            if (id < 0)
            {
                return -1;
            }
            if (!ChoiceSetStrs(id, numChoiceEntries, strs))
            {
                return -1;
            }
            ChoiceSetCallback(id, cb);
            return id;
        }

        /// <summary>
        /// Follows the same order as the choice button: add, set the strings, then attach the
        /// callback.
        /// </summary>
        public int AddListButtonToWindow(in IDimension d, int numEntries, string strs, LIST_BUTTON_CB cb)
        {
            int id = AddButtonToWindow(ButtonType.List, d, "");
            if (id < 0)
            {
                return -1;
            }
            if (!ListSetStrs(id, numEntries, strs))
            {
                return -1;
            }
            ListSetCallback(id, cb);
            return id;
        }

        /// <summary>
        /// Returns the index only when PictureSetFromFile succeeds with picFilename.
        /// </summary>
        public int AddPictureButtonToWindow(in IDimension d, string picFilename)
        {
            int id = AddButtonToWindow(ButtonType.Picture, d, "");
            if (id < 0)
            {
                return -1;
            }
            if (!PictureSetFromFile(id, picFilename))
            {
                return -1;
            }
            return id;
        }

        public bool EnableButton(int bnum, bool enable)
        {
            if (!_created || bnum < 0 || bnum >= _buttons.Count)
            {
                Log.ErrorDoesNotExist();
                return false;
            }
            var b = _buttons[bnum];
            Log.ErrorNotImplemented();
            return false;
        }

        public bool EnableButton(int bnum)
        {
            return EnableButton(bnum, true);
        }

        public bool DisableButton(int bnum)
        {
            return EnableButton(bnum, false);
        }

        public bool SetButtonText(int bnum, string text)
        {
            if (!_created || bnum < 0 || bnum >= _buttons.Count)
            {
                Log.ErrorDoesNotExist();
                return false;
            }
            var b = _buttons[bnum];
            Log.ErrorNotImplemented();
            return false;
        }

        public bool SetButtonTextAlign(int bnum, TextAlign align)
        {
            if (!_created || bnum < 0 || bnum >= _buttons.Count)
            {
                Log.ErrorDoesNotExist();
                return false;
            }
            var b = _buttons[bnum];
            return true;
        }

        public delegate void PUSH_BUTTON_CB();

        /// <summary>
        /// Checks the window and index, then the type; on success, cb replaces any earlier
        /// callback.
        /// </summary>
        public bool PushButtonSetCallback(int bnum, PUSH_BUTTON_CB cb)
        {
            if (!_created || bnum < 0 || bnum >= _buttons.Count)
            {
                Log.ErrorDoesNotExist();
                return false;
            }
            var b = _buttons[bnum];
            if (!Log.CheckOk(b.Type == ButtonType.PushButton, "Not a push button"))
            {
                return false;
            }
            b.PushCb = cb;
            return true;
        }

        public bool SetDefaultPushButton(int bnum)
        {
            Log.ErrorNotImplemented();
            return false;
        }

        public bool ChoiceSetStrs(int bnum, int numEntries, string strs)
        {
            Log.ErrorNotImplemented();
            return false;
        }

        public delegate void CHOICE_BUTTON_CB(bool choiceSel);

        public bool ChoiceSetCallback(int bnum, CHOICE_BUTTON_CB cb)
        {
            Log.ErrorNotImplemented();
            return false;
        }

        public bool ChoiceSetSel(int bnum, bool sel, bool callCb)
        {
            Log.ErrorNotImplemented();
            return false;
        }

        public bool ChoiceGetSel(int bnum)
        {
            Log.ErrorNotImplemented();
            return false;
        }

        public bool ChoiceRegisterSByteVariable(int bnum, string regVar, bool callCb)
        {
            Log.ErrorNotImplemented();
            return false;
        }

        public bool ChoiceCleanup(int bnum)
        {
            Log.ErrorNotImplemented();
            return false;
        }

        public bool ListSetStrs(int bnum, int numEntries, string strs)
        {
            Log.ErrorNotImplemented();
            return false;
        }

        public delegate string LIST_STRS_CB(int num);

        public bool ListSetStrsCallback(int bnum, int numEntries, LIST_STRS_CB strCb)
        {
            Log.ErrorNotImplemented();
            return false;
        }

        public delegate void LIST_BUTTON_CB(int listSel);

        public bool ListSetCallback(int bnum, LIST_BUTTON_CB cb)
        {
            Log.ErrorNotImplemented();
            return false;
        }

        public bool ListSetSel(int bnum, int sel)
        {
            Log.ErrorNotImplemented();
            return false;
        }

        public bool ListRegisterIntVariable(int bnum, ref int regVar)
        {
            Log.ErrorNotImplemented();
            return false;
        }

        public bool ListRegisterSByteVariable(int bnum, string regVar)
        {
            Log.ErrorNotImplemented();
            return false;
        }

        public int ListGetSel(int bnum)
        {
            Log.ErrorNotImplemented();
            return 0;
        }

        public bool PictureSetFromFile(int bnum, string picFilename)
        {
            Log.ErrorNotImplemented();
            return false;
        }


        // Menu.

        private class SMenuRow
        {
            /// <summary>
            /// Id is the value passed to AddMenuRow; Text may be null, since row text is not
            /// checked.
            /// </summary>
            public string Text;
            public int Id;
        }

        private class SMenuCol
        {
            /// <summary>
            /// Always non-empty, since SMenuCol is only created in AddMenuColumn, which refuses
            /// null or empty text.
            /// </summary>
            public string Text;
            public List<SMenuRow> Rows;

            public SMenuCol()
            {
                Rows = new List<SMenuRow>();
            }
        }

        private class SMenu
        {
            /// <summary>
            /// Columns in the order AddMenuColumn added them; their indexes are the col values
            /// AddMenuRow accepts.
            /// </summary>
            public List<SMenuCol> Cols;

            public SMenu()
            {
                Cols = new List<SMenuCol>();
            }
        }

        /// <summary>
        /// Takes a command id; this is the type that SetMenuCommandCallback stores.
        /// </summary>
        public delegate void MENU_CB(int commandId);
    }
}

/*
 * Holds a window's buttons as one list and passes per-frame work, graphics setup and teardown, and
 * language or style changes to each of them. The Add methods build a button or specialised control
 * tied to this group and its MWin, append it, and tell the parent window through ButtonsChanged.
 * Removal methods do the same in reverse. Tick, InactiveTick and Render do nothing while the group
 * is hidden, has no parent or is not created. Private helpers centre or evenly space shown
 * buttons, using their _origArea values as offsets from the parent window's _origArea.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Engine.GUI.Button;

namespace Engine.GUI
{
    public class Group
	{
		/// <summary>
		/// Passed into every button this group builds, and used to look up layout settings.
		/// </summary>
		MWin _mwin;
		/// <summary>
		/// Read by Tick, InactiveTick and Render, which skip all buttons while it is false; starts
		/// true.
		/// </summary>
		bool _shown;
		bool _created;
		public Window _parent;
		/// <summary>
		/// List order is creation order. Render draws in this order, and
		/// RemoveAllButtonsAfterButton and the GetFirst/Last/Nth lookups rely on it.
		/// </summary>
		public List<Button> _buttons;


        public bool IsShown() { return _shown; }

        public bool IsCreated() { return _created; }

        public Window GetParent() { return _parent; }

        public Group(MWin mwin, Window parent)
		{
			this._mwin = mwin;
			this._parent = parent;
			_shown = true;
			_created = true;
			_buttons = new List<Button>();
        }

		~Group()
		{
			_buttons.Clear();
			DestroyGraphicsObjects();
		}

		/// <summary>
		/// Asks every button to create its graphics even after one fails, and returns false if any
		/// of them failed.
		/// </summary>
		internal bool CreateGraphicsObjects()
		{
            bool result = true;

            foreach (Button b in _buttons)
			{
				if (!b.CreateGraphicsObjects())//no abort
                {
                    result = false;
                }
            }

			return result;
		}

		internal void DestroyGraphicsObjects()
		{
			foreach (Button b in _buttons)
			{
				b.DestroyGraphicsObjects();
			}
		}

		/// <summary>
		/// Without a parent this logs a setup error and falls back to the Desktop layout.
		/// </summary>
		Program.Layout GetScreenLayout()
		{
			if (_parent == null)
			{ Log.ErrorNotSetup(); return Program.Layout.Desktop; }

			return (_parent.GetScreenLayout());
		}

		/// <summary>
		/// Passing false is the same as calling Hide; passing true only sets the flag and changes
		/// no button.
		/// </summary>
		internal void Show(bool show)
		{
			if (!show)
			{
				Hide();
				return;
			}

			_shown = true;
        }

		internal void Hide()
		{
			_shown = false;
		}

		internal void UpdateButtonsActualAreas()
		{
			foreach (Button b in _buttons)
			{
				b.UpdateActualArea();
			}
		}

        internal void NewLanguageSet()
        {
            foreach (Button b in _buttons)
            {
                b.NewLanguageSet();
            }
        }

        //returns true if caller should exit!
        internal bool Tick()
		{
			if (!_created || _parent == null) return false;

			if (!_shown) return false;

            bool ret = false;

            foreach (Button b in _buttons)
			{
				if (b._enabled)
                {
                    if (b.Tick() && !ret)
                    {
                        ret = true;
                    }
                }
            }

			return ret;
		}

		internal void InactiveTick()
		{
			if (!_created || _parent == null) return;

			if (!_shown) return;

			foreach (Button b in _buttons)
			{
				if (b._enabled)
				{
					b.InactiveTick();
				}
			}
		}

		/// <summary>
		/// Two passes: every button draws its base first, then every button draws its on-top part.
		/// Each overlay therefore covers all base drawing, not only that of buttons earlier in the
		/// list. Returns true in every path, including hidden or unparented groups.
		/// </summary>
		internal bool Render()
		{
			if (!_created || _parent == null) return true;

			if (!_shown) return true;//hidden

			foreach (Button b in _buttons)
			{
				b.Render();
			}

			foreach (Button b in _buttons)
			{
				b.RenderOnTopOfOtherButtons();
			}

			return true;
		}


		/// <summary>
		/// Returns false only when there is no parent, after logging. The Add methods call it
		/// before building a button but do not check its result.
		/// </summary>
		internal bool PreAddButton(string id, ButtonType type, ref float y)
		{
			if (_parent == null)
			{ Log.ErrorNotSetup(); return false; }

			Button already = _parent.GetButtonFromID(id, false);
            return true;
        }

		/// <summary>
		/// For scrollbar, progress bar, tab panel, editor and graph types this logs an error but
		/// still goes on and builds a plain Button of that type. The dedicated Add methods below
		/// construct the specialised classes.
		/// </summary>
		public Button AddButton(string id, ButtonType type, string texbutId, string text, float x, float y, float w, float h)
        {
			if (type == ButtonType.HorzScrollbar || type == ButtonType.VertScrollbar ||
				type == ButtonType.ProgressBar || type == ButtonType.TabPanel ||
				type == ButtonType.Editor ||
				type == ButtonType.Graph)
            {
				Log.Error("Use individual class buttons instead");
            }

			PreAddButton(id, type, ref y);

			Button b = new Button(_mwin, id, this, type, texbutId, text, x, y, w, h);
			CompleteAddButton(b);

			return b;
		}

		/// <summary>
		/// The dimension is passed with in, as a read-only reference, and unpacked into the float
		/// overload.
		/// </summary>
		public Button AddButton(string id, ButtonType type, string texbutId, string text, in Dimension d)
		{
			return AddButton(id, type, texbutId, text, d.X, d.Y, d.W, d.H);
		}

		/// <summary>
		/// Creates the button through the plain overload, then attaches a callback together with
		/// two integers that are stored with it.
		/// </summary>
		public Button AddButton(string id, ButtonType type, string texbutId, string text, float x, float y, float w, float h, Callback callback, int cbUserData_1, int cbUserData_2)
		{
			Button b = AddButton(id, type, texbutId, text, x, y, w, h);
			if (b == null) { return null; }

			b.SetCallback(callback, cbUserData_1, cbUserData_2);
			return b;
		}

        /// <summary>
        /// Same as the overload above, but attaches a callback that takes no user data.
        /// </summary>
        public Button AddButton(string id, ButtonType type, string texbutId, string text, float x, float y, float w, float h, CallbackPlain callback)
        {
            Button b = AddButton(id, type, texbutId, text, x, y, w, h);
            if (b == null) { return null; }

            b.SetPlainCallback(callback);
			return b;
        }


		public HorzScrollbar AddHorzScrollbar(string id, string texbutId, string text, float x, float y, float w, float h)
		{
			PreAddButton(id, ButtonType.HorzScrollbar, ref y);

			HorzScrollbar b = new HorzScrollbar(_mwin, id, this, texbutId, text, x, y, w, h);
			CompleteAddButton(b);

			return b;
		}

		public VertScrollbar AddVertScrollbar(string id, string texbutId, string text, float x, float y, float w, float h)
		{
			PreAddButton(id, ButtonType.VertScrollbar, ref y);

			VertScrollbar b = new VertScrollbar(_mwin, id, this, texbutId, text, x, y, w, h);
			CompleteAddButton(b);

			return b;
		}

		public ProgressBar AddProgressBar(string id, string texbutId, string text, float x, float y, float w, float h)
		{
			PreAddButton(id, ButtonType.ProgressBar, ref y);

			ProgressBar b = new ProgressBar(_mwin, id, this, texbutId, text, x, y, w, h);
			CompleteAddButton(b);

			return b;
		}

        public ColourPicker AddColourPicker(string id, string texbutId, string text, float x, float y, float w, float h)
        {
            PreAddButton(id, ButtonType.ColourPicker, ref y);

            ColourPicker b = new ColourPicker(_mwin, id, this, texbutId, text, x, y, w, h);
            CompleteAddButton(b);

            return b;
        }

        public TabPanel AddTabPanel(string id, string texbutId, float x, float y, float w, float h)
        {
            PreAddButton(id, ButtonType.TabPanel, ref y);

            TabPanel b = new TabPanel(_mwin, id, this, texbutId, x, y, w, h);
            CompleteAddButton(b);

            return b;
        }

        public GraphButton AddGraph(string id, string texbutId, float x, float y, float w, float h)
        {
            PreAddButton(id, ButtonType.Graph, ref y);

            GraphButton b = new GraphButton(_mwin, id, this, texbutId, x, y, w, h);
            CompleteAddButton(b);

            return b;
        }

        public ScriptButton AddScriptButton(string id, string texbutId, float x, float y, float w, float h)
		{
			PreAddButton(id, ButtonType.Script, ref y);

			ScriptButton b = new ScriptButton(_mwin, id, this, texbutId, x, y, w, h);
			CompleteAddButton(b);

			return b;
		}

		public FrameButton AddFrameButton(string id, string texbutId, string text, float x, float y, float w, float h)
		{
			PreAddButton(id, ButtonType.Frame, ref y);

			FrameButton b = new FrameButton(_mwin, id, this, texbutId, text, x, y, w, h);
			CompleteAddButton(b);

			return b;
		}


		public Editor AddEditor(string id, string texbutId, float x, float y, float w, float h)
		{
			PreAddButton(id, ButtonType.Editor, ref y);

			Editor b = new Editor(_mwin, id, this, texbutId, x, y, w, h);
			CompleteAddButton(b);

			return b;
		}

		/// <summary>
		/// Appends the button last, so it renders after the existing ones. The parent is then told
		/// its set of buttons changed. A null button is only logged and is neither added nor
		/// announced.
		/// </summary>
		void CompleteAddButton(Button b)
		{
			if (b == null)
			{
				Log.Error("No button (no memory)");
				return;
			}

			_buttons.Add(b);
			_parent.ButtonsChanged();
		}

        internal void UpdateButtonsTextStylesFromFontStyleID(string styleId)
        {
            // An empty style id is rejected with a bad-parameters log before any button is
            // touched.
            if (styleId.IsEmpty())
            {
                Log.Error(Log.StandardError.BadParameters); return;
            }

            foreach (Button b in _buttons)
            {
                b.UpdateButtonsTextStylesFromFontStyleID(styleId);
            }
        }

        /// <summary>
        /// Settings are picked by the screen layout of the parent window's own parent when that
        /// exists, otherwise by MWin's layout; the enum value is cast to an index into
        /// _layoutSettings. With no MWin a fresh default LayoutSettings is returned.
        /// </summary>
        internal MWin.LayoutSettings GetLayoutSettings()
        {
            if (_mwin == null) return new MWin.LayoutSettings();
            if (_parent != null && _parent._parent != null)
                return (_mwin._layoutSettings[(int)_parent._parent.GetScreenLayout()]);

            return (_mwin._layoutSettings[(int)_mwin.GetScreenLayout()]);
        }

        internal bool RemoveButton(Button b)
        {
            // Returns false for a null button, an empty list or a missing parent. A button that is
            // not in the list is not found by Remove, yet this still notifies the parent and
            // returns true.
            if (b == null || _buttons.Count == 0 || _parent == null) return false;

            try
            {
                _buttons.Remove(b);
                _parent.ButtonsChanged();
                return true;
            }
            catch (Exception e) { Log.Exception(e); return false; }
        }

        /// <summary>
        /// Keeps the given button and removes everything after it. Example: with 5 buttons and b at
        /// index 1, RemoveRange(2, 3) removes indices 2 to 4.
        /// </summary>
        internal bool RemoveAllButtonsAfterButton(Button b)
        {
            if (b == null || _buttons.Count == 0 || _parent == null) return false;

            int num = -1;
            for (int i = 0; i < _buttons.Count; ++i)
            {
                if (b == _buttons[i])
                { num = i; break; }
            }

            if (num < 0) { Log.Error("Could not find button."); return false; }

            try
            {
                // If b is already last there is nothing to remove, so the parent is not notified.
                if (num == _buttons.Count - 1) return true;

                _buttons.RemoveRange(num + 1, _buttons.Count - num - 1);
                _parent.ButtonsChanged();
                return true;
            }
            catch (Exception e) { Log.Exception(e); return false; }
        }

        internal void RemoveAllButtons()
        {
			_buttons.Clear();
            _parent.ButtonsChanged();
		}

        internal int GetNumButtons()
        {
            return _buttons.Count;
        }

		internal Button GetFirstButton()
        {
            if (_buttons.Count < 1)
            { Log.Error("No buttons."); return null; }

            return _buttons[0];
        }

        internal Button GetLastButton()
        {
            if (_buttons.Count < 1)
            { Log.Error("No buttons."); return null; }

            return _buttons[_buttons.Count - 1];
        }

        /// <summary>
        /// Valid indices are 0 to Count-1; anything else logs and returns null.
        /// </summary>
        internal Button GetNthButton(int num)
        {
            if (num < 0 || num >= _buttons.Count)
            { Log.Error("Button does not exist: " + num); return null; }

            return _buttons[num];
        }

        /// <summary>
        /// Works from this group's position in the parent's _groups list. It returns null when the
        /// group is first, has no parent, or is not found.
        /// </summary>
        public Group GetPrevGroup()
        {
            int myNum = GetGroupNumberInWindow();
            if (myNum < 0)
                return null;

            if (myNum == 0) return null;//no prev

            return (_parent._groups[myNum - 1]);
        }

        public Group GetNextGroup()
        {
            int myNum = GetGroupNumberInWindow();
            if (myNum < 0)
                return null;

            // When this is the last group, or the only one, there is no next group.
            if (myNum >= (_parent._groups.Count - 1))
            {
                return null;//no next
            }

            return (_parent._groups[myNum + 1]);
        }

        /// <summary>
        /// Finds the group by reference in the parent's _groups. Returns -1, after logging, when
        /// there is no parent or the group is not in that list.
        /// </summary>
        public int GetGroupNumberInWindow()
        {
            if (_parent == null) { Log.Error("No parent."); return -1; }

            for (int i = 0; i < _parent._groups.Count; ++i)
            {
                if (_parent._groups[i] == this)
                {
                    return i;
                }
            }

            Log.Error("Could not find ourself in window.");
            return -1;
        }

        /// <summary>
        /// Moves the shown buttons as a block, keeping their relative positions, so that their
        /// combined bounding box is centred on the parent window's centre along the chosen axes.
        /// Hidden buttons are neither measured nor moved.
        /// </summary>
        void CenterAllShownButtons(bool horz, bool vert)
        {
            if (_parent == null)
            {
                Log.Error(Log.StandardError.NotSetup); return;
            }

            float minX = 0f;
            float minY = 0f;
            float maxX = 0f;
            float maxY = 0f;

            bool started = false;
            foreach (Button b in _buttons)
            {
                if (b.IsShown())
                {
                    // The first shown button seeds the bounding box, so the 0f starting values
                    // never count.
                    if (started == false)
                    {
                        minX = b._origArea.X;
                        maxX = b._origArea.X + b._origArea.W;
                        minY = b._origArea.Y;
                        maxY = b._origArea.Y + b._origArea.H;
                    }
                    else
                    {
                        if (b._origArea.X < minX)
                        {
                            minX = b._origArea.X;
                        }
                        if ((b._origArea.X + b._origArea.W) > maxX)
                        {
                            maxX = b._origArea.X + b._origArea.W;
                        }

                        if (b._origArea.Y < minY)
                        {
                            minY = b._origArea.Y;
                        }
                        if ((b._origArea.Y + b._origArea.H) > maxY)
                        {
                            maxY = b._origArea.Y + b._origArea.H;
                        }
                    }

                    started = true;
                }
            }

            if (started == false) return;//nothing

            float diffX = 0;
            float diffY = 0;
            // The bounds are converted from offsets inside the parent to absolute positions, so
            // they can be compared with the parent's absolute centre.
            minX += _parent._origArea.X;
            minY += _parent._origArea.Y;
            maxX += _parent._origArea.X;
            maxY += _parent._origArea.Y;

            float x = _parent._origArea.X + _parent._origArea.W / 2;
            float y = _parent._origArea.Y + _parent._origArea.H / 2;

            // Example: parent X 100, W 400 gives centre 300. Buttons spanning 10 to 110 become
            // absolute 110 to 210, which is 100 wide. Then diffX = 300 - 50 = 250, and diffX = 110
            // - 250 = -140. Each X increases by 140, so the box spans absolute 250 to 350, centred
            // on 300.
            if (horz)
            {
                float wide = maxX - minX;
                diffX = x - wide / 2f;
                diffX = minX - diffX;
            }
            if (vert)
            {
                float high = maxY - minY;
                diffY = y - high / 2f;
                diffY = minY - diffY;
            }

            foreach (Button b in _buttons)
            {
                if (b.IsShown())
                {
                    if (horz)
                    {
                        b._origArea.X -= diffX;
                    }
                    if (vert)
                    {
                        b._origArea.Y -= diffY;
                    }

                    // Writes the changed area back through SetOrigArea, so the button's own
                    // handling runs instead of the field change alone.
                    b.SetOrigArea(b._origArea);
                }
            }
        }

        /// <summary>
        /// Same bounding-box centring as CenterAllShownButtons, but only for the given array, which
        /// need not be this group's list. Null or empty input is logged and ignored.
        /// </summary>
        void CenterGroupOfButtons(Button[] buttons, bool horz, bool vert)
        {
            if (_parent == null)
            {
                Log.Error(Log.StandardError.NotSetup); return;
            }

            if (buttons == null || buttons.Length == 0)
            { Log.Error("No buttons"); return; }

            float minX = 0f;
            float minY = 0f;
            float maxX = 0f;
            float maxY = 0f;

            bool started = false;
            foreach (Button b in buttons)
            {
                if (b.IsShown())
                {
                    if (started == false)
                    {
                        minX = b._origArea.X;
                        maxX = b._origArea.X + b._origArea.W;
                        minY = b._origArea.Y;
                        maxY = b._origArea.Y + b._origArea.H;
                    }
                    else
                    {
                        if (b._origArea.X < minX)
                        {
                            minX = b._origArea.X;
                        }
                        if ((b._origArea.X + b._origArea.W) > maxX)
                        {
                            maxX = b._origArea.X + b._origArea.W;
                        }

                        if (b._origArea.Y < minY)
                        {
                            minY = b._origArea.Y;
                        }
                        if ((b._origArea.Y + b._origArea.H) > maxY)
                        {
                            maxY = b._origArea.Y + b._origArea.H;
                        }
                    }

                    started = true;
                }
            }

            if (started == false) return;//nothing

            float diffX = 0;
            float diffY = 0;
            minX += _parent._origArea.X;
            minY += _parent._origArea.Y;
            maxX += _parent._origArea.X;
            maxY += _parent._origArea.Y;

            float x = _parent._origArea.X + _parent._origArea.W / 2;
            float y = _parent._origArea.Y + _parent._origArea.H / 2;

            var layout = GetLayoutSettings();
			// With a title bar, the vertical target moves up by half the title bar's height.
			if (_parent._info.HasTitleBar)
				y -= _parent.GetTitleBarHeight() / 2f;
                
            if (horz)
            {
                float wide = maxX - minX;
                diffX = x - wide / 2f;
                diffX = minX - diffX;
            }
            if (vert)
            {
                float high = maxY - minY;
                diffY = y - high / 2f;
                diffY = minY - diffY;
            }

            foreach (Button b in buttons)
            {
                if (b.IsShown())
                {
                    if (horz)
                    {
                        b._origArea.X -= diffX;
                    }
                    if (vert)
                    {
                        b._origArea.Y -= diffY;
                    }

                    b.SetOrigArea(b._origArea);
                }
            }
        }

        /// <summary>
        /// Keeps the first shown button in place and sets the same gap between each pair of
        /// neighbours: the average of the current gaps between one button's far edge and the next
        /// button's near edge. Gaps are measured on both axes; horz and vert only choose which axes
        /// are rewritten.
        /// </summary>
        void SpaceAllShownButtons(bool horz, bool vert)
        {
            if (_parent == null)
            {
                Log.Error(Log.StandardError.NotSetup); return;
            }

            float spacingX = 0f;
            float spacingY = 0f;
            // A negative prevX marks that no shown button has been seen yet.
            float prevX = -1f;
            float prevY = -1f;

            int num = 0;
            foreach (Button b in _buttons)
            {
                if (b.IsShown())
                {
                    if (prevX >= 0)
                    {
                        spacingX += (b._origArea.X + _parent._origArea.X) - prevX;
                        spacingY += (b._origArea.Y + _parent._origArea.Y) - prevY;
                    }

                    prevX = b._origArea.X + _parent._origArea.X + b._origArea.W;
                    prevY = b._origArea.Y + _parent._origArea.Y + b._origArea.H;
                    ++num;
                }
            }

            // With two or fewer shown buttons there is at most one gap, so there is nothing to
            // even out.
            if (num <= 2) return;//no need

            // Example, parent X 0: buttons at X 0, 20 and 50, each 10 wide, have gaps 10 and 20,
            // so spacingX = 30 / 2 = 15. The second button moves to 10 + 15 = 25 and the third to
            // 35 + 15 = 50.
            spacingX /= (float)(num - 1);
            spacingY /= (float)(num - 1);
            prevX = -1f;

            foreach (Button b in _buttons)
            {
                if (b.IsShown())
                {
                    // Each position is built from the previous button's new far edge, so changes
                    // carry down the list in order.
                    if (prevX >= 0)
                    {
                        if (horz)
                            b._origArea.X = prevX + spacingX - _parent._origArea.X;
                        if (vert)
                            b._origArea.Y = prevY + spacingY - _parent._origArea.Y;

                        // Called only for buttons whose area was rewritten; the first shown button
                        // is left untouched.
                        b.SetOrigPos();
                    }

                    prevX = b._origArea.X + _parent._origArea.X + b._origArea.W;
                    prevY = b._origArea.Y + _parent._origArea.Y + b._origArea.H;
                }
            }
        }

        /// <summary>
        /// Same averaging and respacing as SpaceAllShownButtons, applied to the given array in its
        /// own order. Null or empty input is logged and ignored.
        /// </summary>
        void SpaceGroupOfButtons(Button[] buttons, bool horz, bool vert)
        {
            if (_parent == null)
            {
                Log.Error(Log.StandardError.NotSetup); return;
            }

            if (buttons == null || buttons.Length == 0)
            { Log.Error("No buttons"); return; }

            float spacingX = 0f;
            float spacingY = 0f;
            float prevX = -1f;
            float prevY = -1f;

            int num = 0;
            foreach (Button b in buttons)
            {
                if (b.IsShown())
                {
                    if (prevX >= 0)
                    {
                        spacingX += (b._origArea.X + _parent._origArea.X) - prevX;
                        spacingY += (b._origArea.Y + _parent._origArea.Y) - prevY;
                    }

                    prevX = b._origArea.X + _parent._origArea.X + b._origArea.W;
                    prevY = b._origArea.Y + _parent._origArea.Y + b._origArea.H;
                    ++num;
                }
            }

            // As above, three or more shown buttons are needed before respacing changes anything.
            if (num <= 2) return;//no need

            spacingX /= (float)(num - 1);
            spacingY /= (float)(num - 1);
            prevX = -1f;

            foreach (Button b in buttons)
            {
                if (b.IsShown())
                {
                    if (prevX >= 0)
                    {
                        if (horz)
                            b._origArea.X = prevX + spacingX - _parent._origArea.X;
                        if (vert)
                            b._origArea.Y = prevY + spacingY - _parent._origArea.Y;

                        b.SetOrigPos();
                    }

                    prevX = b._origArea.X + _parent._origArea.X + b._origArea.W;
                    prevY = b._origArea.Y + _parent._origArea.Y + b._origArea.H;
                }
            }
        }
    }
}

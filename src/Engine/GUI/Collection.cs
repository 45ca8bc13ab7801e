using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.GUI {
//! A collection of Windows (GUI elements)
/*! Collections can be used to combine multiple windows in a single screen area. */
public class Collection {
	//! Callback function for handling key down messages
	/** \param key The key 
		\return \b true to indicate handled message. */
	public delegate bool KEY_DOWN_CB(Key key);
	
	//! Callback function for handling tapping outside the area of any window.
	public delegate void TapOutsideWindowsCB();
	

	
	bool				_active;
	
	string				_bgTexFilename;
	bool				_bgTexHasAlpha;
	Texture.AlphaType	_bgTexAlphaLoadType;
	sbyte				_bgTexBlendType;
	Texture				_collBgTex;				// # Default background
	
	bool				_inputEnabled;			// # Input processing
	
	Program.Layout		_collScreenLayout;		// # When to use this collection
	bool				_collScreenLayoutSet;	// # Default screen layout, or custom one
	
	bool				_hasPopupWindows;		// # True if there are any popup windows
	bool				_darkenScreenForPopups;	// # Darken screen
	
	// # Options
	KEY_DOWN_CB			_keyDownCB;				// # Callback for container (or subclass) key down message handling
	
	TapOutsideWindowsCB	_tapOutsideWindowsCB;	// # Callback for container (or subclass) tap outside windows
	
	// # Bouncing buttons
	float				_bounceTrav;
	Window				_bouncingWindow;
	
	
	public MWin			_mwin;					// # Parent
	public Desktop		_parent;				// # Parent
	
	public string		_id;
	
	public List< Window >[]	_windows;			// # Windows
	
	public bool			_viewportSet;
	public Viewport 	_viewport;
	public Viewport		_viewportRatioed;
	
	public bool			_overallAreaSet;
	public Dimension	_overallArea;
	
	public bool			_collAutoResizeOn;
	
	
	// generic data stored in collection. Used by Container.
	public uint			_tempData;
	
	
	// # Options
	public Window		_escapeWindow;
	public bool			_useOo;					// # Use out of ops for windows
	public bool			_hasSubClass;			// # True if Collection instance is subclass instance (else generic container instance)
	
	public bool			_hasGame;

	////////
	
	//! Clears the collection's custom screen layout.
	/*! Screen layout will be the Program.Layout.Desktop value again. */
	void ClearScreenLayout() {
		_collScreenLayout = Program.Layout.Desktop;
		_collScreenLayoutSet = false;
	}
	
	//! Returns true if the collection is active.
	/*! \returns True if active */
	internal bool IsActive() {
		return _active;
	}

	//! Returns the ID of the collection.
	/*! \returns ID */
	internal string GetID() {
		return _id;
	}
	
	//! Returns the pointer to the desktop parent.
	/*! \returns Desktop pointer */
	internal Desktop GetDesktop() {
		return _parent;
	}
	

	
	//! Sets if the screen should be darkened when popup windows are handled.
	/*! This is to focus the user more on the popup windows.
		\param popupsDarkenScreen True if you want the screen to be darkened when popup windows are handled. */
	internal void PopupsDarkenScreen(bool popupsDarkenScreen = true) {
		_darkenScreenForPopups = popupsDarkenScreen;
	}
	
	//! Sets the callback function to handle key down messages.
	/*! \param cb The callback function */
	internal void SetKeyDownCB(KEY_DOWN_CB cb, bool showErrorIfExists = true) {
		if (showErrorIfExists && _keyDownCB != null) {
			Log.ErrorAlreadyExists();
		}
		_keyDownCB = cb;
	}
	

	//! Set a 'escape' window in the collection.
	/*! The escape window has a special close/escape button which will get 'pressed' when escape is pressed on the keyboard or some controllers.  This is automatically set up when in a MWin container, working with the collection.
		\param w A pointer to a window object. */
	internal void SetEscapeWindow(Window w) {
		_escapeWindow = w;
	}
	
	//! Registers a callback function to be called when the user taps outside of all windows in the collection.
	public void SetTapOutsideWindowsCallback(TapOutsideWindowsCB cb) {
		_tapOutsideWindowsCB = cb;
	}
	
	////////

	public override string ToString() {
		return _id;
	}

	//! Constructor.
	/*!	\param mwin Parent MWin class
	 	\param id An ID of the collection.
		\param parent The parent Desktop. */
	internal Collection(MWin mwin, string id, Desktop parent) {
		if (mwin == null) {
			Log.ExitPopup("Internal Error (Collection)");
		}
		_mwin = mwin;
		
		// Five lists, one per screen layout, indexed by (int)Program.Layout. Every other method
		// reads only the list for _collScreenLayout, so windows added under one layout are
		// invisible while another is set.
		_windows = new List<Window>[5];
		for (int i = 0; i < 5; i++) {
			_windows[i] = new List<Window>();
		}
		
		_collScreenLayout = Program.Layout.Desktop;
		_collScreenLayoutSet = false;

		// Viewport, clipped viewport and overall area all start at the full virtual size; only
		// SetViewportRatioed narrows them.
		_viewport = new Viewport(0, 0, (int)_mwin._program._window.VirtualSize.W, (int)_mwin._program._window.VirtualSize.H, 0.0f, 1.0f);
		_viewportRatioed = new Viewport(0, 0, (int)_mwin._program._window.VirtualSize.W, (int)_mwin._program._window.VirtualSize.H, 0.0f, 1.0f);
		_overallArea.SetFrom(0.0f, 0.0f, (float)_mwin._program._window.VirtualSize.W, (float)_mwin._program._window.VirtualSize.H);

		_collAutoResizeOn = true;

		_id = id;
		
		_parent = parent;
		
		// Deactivate runs before _inputEnabled is set, so a new collection always starts inactive,
		// with input on.
		Deactivate();
		_inputEnabled = true;
	}

	//! Destructor. Runs on the finalizer thread, so it touches no windows, graphics or MWin
	//! settings; Desktop.RemoveCollection removes the windows and graphics on the main thread.
	~Collection() {
	}

	//! Activates a collection.
	internal void Activate() {
		// # Deactivate others
		foreach (Collection curCollection in _parent._collections) {
			if (curCollection != this) {
				curCollection.Deactivate();
			}
		}
		
		_active = true;
	}
	
	//! Deactivates a collection.
	internal void Deactivate() {
		// Only the windows of the current layout are deactivated; windows filed under other
		// layouts keep their state.
		foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
			curWindow.Deactivate();
		}
		
		_active = false;
	}
	
	//! Set the overall area to the size of the first window.
	/*! 	\returns True if succeeded. */
	public bool SetOverallAreaToSizeOfFirstWindow() {
		// Cleared first so that a failed call leaves the overall area unset, and
		// HandleButtonPressed then does no outside-area check.
		_overallAreaSet = false;
		
		if (_windows[(int)_collScreenLayout].Count == 0) {
			return false;
		}
		
		Window w = _windows[(int)_collScreenLayout][0];

		_overallArea.CopyFrom(w._actualArea);
		_overallAreaSet = true;
		
		return true;
	}
	
	//! Set the overall area to the size of the nth window.
	/*	\param windowNum The window number. Starts at 0.
		\returns True if succeeded. */
	bool SetOverallAreaToSizeOfNthWindow(int windowNum) {
		// Cleared first; on failure the area stays unset rather than keeping an older size.
		_overallAreaSet = false;
		
		Window w = GetNthWindow(windowNum);
		if (w == null) {
			Log.Error("No window.");
			return false;
		}
		
		_overallArea.CopyFrom(w._actualArea);
		_overallAreaSet = true;
		
		return true;
	}
	
	//! Sets the virtual area that gets drawn.
	/*! Everything outside this area is clipped when being drawn.
		\note This is relative to the GUI's virtual sizes; everything gets scaled/stretched to fit the screen.
		\note If the menu is turned on, the viewport will be shifted lower (its height will be compensated).
		\param x X position.
		\param y Y position.
		\param w Width.  Nothing is set if 0 or less.
		\param h Height.  Nothing is set if 0 or less. */
	public void SetViewportRatioed(int x, int y, int w, int h, bool adjustForMenu) {
		if (_mwin._graphics == null) {
			// # Graphics not ready
			 return;
		}
		
		// The menu bar height is taken off before the size check, so a height not above the menu
		// bar ends up 0 or less and nothing is set. For example, h = 40 with a 48 high bar gives
		// -8 and the call returns.
		if (adjustForMenu) {
			if (_mwin._window._menu != null && _mwin._window._menu.IsOn()) {
				int menuBarHeight = _mwin._window._menu.GetMenuBarHeight();
				y += menuBarHeight;
				h -= menuBarHeight;
			}
		}
		
		if (w <= 0 || h <= 0) {
			return;
		}

		_viewportSet = true;
		// The clipped viewport, the plain viewport and the overall area are always set together,
		// so clicks are tested against the same area that is drawn.
		_viewportRatioed = _mwin._graphics.ViewportFromSizeRatioed(x, y, w, h);
		
		_viewport = Graphics.ViewportFromSize(x, y, w, h);
		
		_overallArea = new Dimension(x, y, w, h);
		_overallAreaSet = true;
	}
	
	//! Sets the virtual area that gets drawn.
	/*! Could be more efficient to call the x,y function if the dimension variable is already being used. */
	public void SetViewportRatioed(Dimension? d, bool adjustForMenu) {
		if (!d.HasValue) {
			// A null dimension means the full virtual screen, before any menu adjustment.
			SetViewportRatioed(0, 0, _mwin._program._window.VirtualSize.W, _mwin._program._window.VirtualSize.H, adjustForMenu);
			return;
		}
		SetViewportRatioed((int)d.Value.X, (int)d.Value.Y, (int)d.Value.W, (int)d.Value.H, adjustForMenu);
	}
	
	//! Tell the collection to resize its windows after certain actions, so that they fit on the screen.
	/*! By default, this is on.  Sometimes you don't want a window to resize, then you could turn this off.  Or turn it off and resize each window manually depending how you are acting with them.
		\param autoResizeOn True or false.  Default is true. */
	internal void CollectionSetAutoResizeFlag(bool autoResizeOn) {
		_collAutoResizeOn = autoResizeOn;
		
		// # Update isResized flag for each window
		for (int i = 0; i < 5; i++) {
			foreach (Window curWindow in _windows[i]) {
				curWindow.UpdateAutoResizeFlag();
				
				if (i == (int)_collScreenLayout) {
					curWindow.UpdateTitleBar(false);
				}
			}
		}
	}
	
	//! Return true if the auto resize flag is on.
	/*! \returns auto resize flag. */
	internal bool IsCollectionAutoResizeOn() {
		return _collAutoResizeOn;
	}
	
	//! Called when the virtual size changes.
	internal void VirtualSizeChanged() {
		for (int i = 0; i < 5; i++) {
			foreach (Window curWindow in _windows[i]) {
				curWindow.VirtualSizeChanged();
			}
		}
	}

	//! Sets the background texture filename for the collection.
	/*! The texture will be stretched/scaled to be the size of the display.  Set to an empty file to clear.
		\param filename The name of the texture file.  See Engine::Texture for the supported formats.
		\param hasAlpha True if it has a alpha layer.  See Engine::Texture for more on this.
		\param alphaType What type of alpha values the image has.  See Engine::Texture for more on this.
		\param blendType See Engine::Texture (or file node blendType).
		\returns True if succeeded.  Does not check if file has alpha. */
	internal bool SetBackgroundTextureFilename(string filename, bool hasAlpha, Texture.AlphaType alphaType = Texture.AlphaType.AllFull, sbyte blendType = 0) {
		// # Check if same file, then don't redo it.
		string oldFilename = _bgTexFilename;
		bool oldHasAlpha = _bgTexHasAlpha;
		Texture.AlphaType oldAlphaType = _bgTexAlphaLoadType;
		
		// Cleared before the checks, so an empty name or a missing file leaves no filename behind.
		// The early return below puts the old name back.
		_bgTexFilename = null;
	
		if (String.IsNullOrEmpty(filename)) {
			// # Empty filename, so clear stuff
			DestroyBgTexture();
			return true;
		}
		
		if (!File.Exists(filename)) {
			Log.Error("File does not exist: " + filename);
			DestroyBgTexture();
			return false;
		}
		
		// Same file, alpha flag and alpha type means the loaded texture is kept. A change in
		// blendType alone does not count and is not stored.
		if (!String.IsNullOrEmpty(oldFilename)) {
			if (oldFilename.Equals(filename)) {
				if (oldHasAlpha == hasAlpha) {
					if (oldAlphaType == alphaType) {
						// # Everything the same, no need to redo any of this.
						_bgTexFilename = oldFilename;
						return true;
					}
				}
			}
		}
		
		_bgTexFilename = filename;
		_bgTexHasAlpha = hasAlpha;
		_bgTexAlphaLoadType = alphaType;
		_bgTexBlendType = blendType;
		
		// With MWin off, only the settings are stored; CreateGraphicsObjects loads the texture
		// later.
		if (_mwin.IsOn()) {
			CreateBgTexture();
		}

		return true;
	}

	//! (Re)Create the background texture.
	internal bool CreateBgTexture() {
		if (_collBgTex != null) {
			_collBgTex.Destroy();
			_collBgTex = null;
		}

		if (!_bgTexFilename.HasContent()) {
			// # No filename, so no bg tex
			return true;
		}
		
		_collBgTex = new Texture(_mwin._program);
		if (!_collBgTex.Load(_bgTexFilename, _bgTexHasAlpha, _bgTexAlphaLoadType)) {
			Log.Error("Could not load bg texture file: " + _bgTexFilename);
			// On a failed load the filename is dropped, so later CreateGraphicsObjects calls do
			// not try the file again.
			_bgTexFilename = null;
			_collBgTex = null;
			return false;
		}
		
		_collBgTex.SetPositionToFillScreen();
		
		return true;
	}
	
	//! Destroy the background texture.
	internal void DestroyBgTexture() {
		if (_collBgTex != null) {
			_collBgTex.Destroy();
			_collBgTex = null;
		}
	}
	
	//! Creates the graphics objects.
	internal bool CreateGraphicsObjects() {
		bool ok = true;
		
		if (!CreateBgTexture()) {
			ok = false;
		}
		
		// # Create each window
		foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
			if (!curWindow.CreateGraphicsObjects()) {
				ok = false;
			}
		}
		
		return ok;
	}
	
	//! Destroys the graphics objects.
	internal void DestroyGraphicsObjects() {
		DestroyBgTexture();
		
		// # Destroy each window
		foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
			curWindow.DestroyGraphicsObjects();
		}
	}

	//! Creates and adds a new window to the collection.
	/*! Info object has default settings for setting up a window, which you can edit, such as size, title bar, and background.
		This passes it to the Window constructor for initalization.  The new window is
		activated after being added; all other windows are deactivated. */
	/*! \param id The ID of the window.
		\param info CreateInfo object with settings.
		\returns Returns the new window. */
	public Window AddWindow(string id, in Window.CreateInfo info) {
		// A duplicate ID is logged, but the window is still added, so GetWindowFromID then returns
		// whichever comes first.
		if (GetWindowFromID(id, false) != null) {
			Log.Error("Window with id [" + id + " already exists.");
		}
		
		// WindowsChanged is called before the add as well as after, so popup state and the active
		// window are recomputed both without and with the new window.
		Window w = new Window(_mwin, id, this, _collScreenLayout, info);
		WindowsChanged();
		
		foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
			curWindow.Deactivate();
		}
		
		_windows[(int)_collScreenLayout].Add(w);
		
		// Must follow the Add: WindowsChanged below may activate a popup or the window under the
		// mouse, and the new window has to start inactive before it is activated explicitly.
		w.Deactivate();		// # Must be after add
		WindowsChanged();
		
		// The new window ends up active even if it is not a popup while popups exist;
		// WindowsChanged is not run again after this.
		w.Activate();

		return w;
	}
	
	//! Removes a window from the collection.
	/*! \param w The window to remove. 
		\returns True if succeeded. */
	public bool RemoveWindow(Window w) {
		if (w == null || _windows[(int)_collScreenLayout] == null) {
			Log.Error("No window or windows.");
			return false;
		}
		
		try {
			// List.Remove on a window that is not in the list returns false and does not throw, so
			// this still returns true.
			_windows[(int)_collScreenLayout].Remove(w);
		} catch (Exception e) {
			Log.Exception(e);
			return false;
		}
		
		WindowsChanged();
		
		return true;
	}

	//! Deletes any windows after (meaning, above in stacking order) the windows.
	/*! This is useful for removing 'see answers' popups for example.
		\param w The window after which all other windows will be removed.
		\returns True if succeeded. */
	internal bool RemoveAllWindowsAfterWindow(Window w) {
		if (w == null || _windows[(int)_collScreenLayout] == null) {
			Log.Error("No window or windows.");
			return false;
		}
		
		int wnum = -1;
		// The loop does not stop on a match, so a window listed twice resolves to its last
		// position.
		for (int i = 0; i < _windows[(int)_collScreenLayout].Count; i++) {
			if (w == _windows[(int)_collScreenLayout][i]) {
				wnum = i;
			}
		}
		if (wnum < 0) {
			Log.Error("Could not find window.");
			return false;
		}
		
		// Count of windows stacked above w. For example, 5 windows with w at index 1 gives 5 - 1 -
		// 1 = 3 to remove.
		int num = _windows[(int)_collScreenLayout].Count() - 1 - wnum;
		if (num == 0) {
			// # There are none to delete
			return true;
		}
		
		if (num < 0) {
			Log.ErrorInternalError();
			return false;
		}
		
		// Removed from the top down, so each RemoveAt takes the current last index.
		// RemoveAllGroups runs before the window leaves the list.
		for (; num > 0; num--) {
			int last = _windows[(int)_collScreenLayout].Count() - 1;
			_windows[(int)_collScreenLayout][last].RemoveAllGroups();
			_windows[(int)_collScreenLayout].RemoveAt(last);
		}
		
		WindowsChanged();
		
		return true;
	}

	//! Completely empties the collection of windows.
	internal void RemoveAllWindows() {
		foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
			curWindow.RemoveAllGroups();
		}
		_windows[(int)_collScreenLayout].Clear();
		WindowsChanged();
	}

	//! Recalculates all windows if any were added or removed (or changed ?).
	/*! This allows for popup windows to be handled on top of everything else. */
	internal void WindowsChanged() {
		// Any change to the window list restarts the button-bounce cycle, because the stored
		// bouncing window may be gone.
		_bounceTrav = 0.0f;
		_bouncingWindow = null;
		
		// Recorded before recomputing, so closing a popup can be noticed below and focus handed
		// back to the window under the mouse.
		Window wasActiveWindow = GetActiveWindow();
		
		// # Does the collection contain popup windows?
		// # This is so the popup windows get handled before any other windows even if the user clicks elsewhere
		_hasPopupWindows = false;
		// _hasPopupWindows only counts popups that are shown; a hidden popup does not block input
		// to other windows.
		foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
			// # Update the buttons and title bars
			curWindow.UpdateTitleBar(false);
			curWindow.UpdateHideAndExtraButtons(true, true, false);
			
			if (curWindow.GetWindowType() == Window.WindowType.Popup && curWindow.IsShown()) {
				_hasPopupWindows = true;
			}
			
			curWindow.ButtonsChanged();
		}
		
		// # Make sure a popup window is active
		if (_hasPopupWindows) {
			// override1 is true when a non-popup was deactivated or nothing is active; then the
			// first inactive, shown popup in list order is activated, and at most one.
			bool override1 = false;
			foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
				// # If it's not a popup, but it is active, deactivate it
				if (curWindow.GetWindowType() != Window.WindowType.Popup && curWindow.IsActive() && curWindow.IsShown()) {
					curWindow.Deactivate();
					override1 = true;
				}
			}
			
			if (GetActiveWindow() == null) {
				override1 = true;	// # No active window
			}
			
			foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
				if (override1 && curWindow.GetWindowType() == Window.WindowType.Popup && !curWindow.IsActive() && curWindow.IsShown()) {
					curWindow.Activate();
					override1 = false;
				}
			}
		} else if (GetActiveWindow() == null || (wasActiveWindow != null && wasActiveWindow.GetWindowType() == Window.WindowType.Popup && _mwin != null)) {
			// # No windows active, so make one active

			ActivateWindowUnderMouse();
		}

	}
	
	//! Update each window's actual area.
	internal void UpdateActualArea() {
		foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
			curWindow.UpdateActualArea();
		}
	}
	
	//! Activate the window under the mouse, whether ActivateWindowsOnMouseOver is set or not.
	internal void ActivateWindowUnderMouse() {
		if (_mwin == null) {
			return;
		}
		
		// # Need to simulate moving the mouse
		bool was1 = _mwin._settings.ActivateWindowsOnMouseOver;
		_mwin._settings.ActivateWindowsOnMouseOver = true;
		HandleMouseMove();
		_mwin._settings.ActivateWindowsOnMouseOver = was1;

		// If the mouse pass activated nothing and the setting is off, a collection with exactly
		// one window activates that window.
		if (GetActiveWindow() == null && _active && !_mwin._settings.ActivateWindowsOnMouseOver && GetNumWindows() == 1) {
			if (GetFirstWindow() != null) {
				GetFirstWindow().Activate();
			}
		}
	}

	// # Screen layout

	//! Sets what screen layout the collection should be displayed in to the current screen layout.
	/*! By default, it's in does in all screen layouts.  If you call this function (and it was different from the
		current layout), the entire Interface will be deactivated and activated again. */
	public void SetScreenLayoutToCurrentLayout() {
		SetScreenLayout(_mwin.GetScreenLayout());
	}
	
	//! Sets what screen layout the collection should be displayed in.
	/*! By default, it's in does in all screen layouts.  If you call this function (and it was different from the
		current layout), the entire Interface will be deactivated and activated again.
		\param layout What layout to display this collection in. */
	public void SetScreenLayout(Program.Layout layout) {
		// The collection is deactivated with its old layout's windows and then reactivated, so
		// windows of the old layout do not stay active under the new one.
		bool was1 = _active;
		if (_active) {
			Deactivate();
		}
		
		// # Set screen layout
		_collScreenLayout = layout;
		// From here on GetScreenLayout returns this value and no longer follows MWin.
		_collScreenLayoutSet = true;
		
		if (was1) {
			Activate();
		}
	}
	
	//! Gets the current screen layout.
	/*! \return The screen layout. */
	public Program.Layout GetScreenLayout() {
		if (_collScreenLayoutSet) {
			return _collScreenLayout;
		}
		
		if (_mwin != null) {
			return _mwin.GetScreenLayout();
		} else {
			return Program.Layout.Desktop;
		}
	}

	
	//! Handles ticking the state and animation of the collection.
	/*! \returns True if the mouse cursor is on the area of a button and it should be visible (instead of the OO). */
	internal bool Tick() {
		bool mouseCursorOnButton = false;
		
		if (_mwin.ShouldBounceButtons()) {
			// # Bounce the buttons in the active window
			if (_bouncingWindow == null) {
				// The bounce cycle starts at the first window in the list.
				_bouncingWindow = GetFirstWindow();
			}
			// _bounceTrav counts up by one per second (fpsInverse per tick). A negative value
			// delays the next bounce; -2 gives about two seconds.
			_bounceTrav += 1.0f * _mwin._program._fpsInverse;
		}
		
		foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
			if (curWindow.IsActive()) {
				// # Active window
				if (curWindow.Tick()) {
					if (!mouseCursorOnButton) {
						mouseCursorOnButton = true;
					}
				}
			} else {
				// # Inactive window
				curWindow.InactiveTick();
			}
			
			// # Bounce the buttons in this window
			if (_mwin.ShouldBounceButtons()) {
				if (curWindow == _bouncingWindow && _bounceTrav >= 0) {
					// A hidden window is skipped at once. A shown window moves on only when
					// BounceButtons returns true.
					if (!curWindow.IsShown() || curWindow.BounceButtons()) {
						// # Bounce it
						_bounceTrav = 0;
						_bouncingWindow = curWindow.GetNextWindow();
						if (_bouncingWindow == null) {
							// # No more windows have this, so wait a while to start over
							_bouncingWindow = GetFirstWindow();
							_bounceTrav = -2.0f;	// # Wait 2 seconds before restarting
						}
					}
				}
			}
		}
		
		return mouseCursorOnButton;
	}
	
	//! Handles inactive ticks the state and animation of the collection.
	internal void InactiveTick() {
		foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
			// # Inactive window
			curWindow.InactiveTick();
		}
	}
	
	//! Handles rendering the collection.
	internal void Render() {
		// # If there are no windows, no need to do any of this below (such as setting up viewport, bg, etc)
		if (_windows[(int)_collScreenLayout].Count() == 0) {
			return;
		}
		
		Viewport? oldViewport = null;
		bool restoreOldViewport = false;
		if (_viewportSet) {
			// # Save old viewport
			if (_mwin._graphics.IsViewportFullScreen()) {
				oldViewport = null;
				restoreOldViewport = false;
			} else {
				oldViewport = _mwin._graphics.GetCurrentViewportCopy();
				restoreOldViewport = true;
			}
			_mwin._graphics.SetViewportToViewportStruct(_viewportRatioed);
		}
		
		if (_collBgTex != null) {
			if (_collBgTex.IsOk()) {
				_collBgTex.Draw();
			}
		}
		
		// Draw order sets stacking: inactive non-popups, then active non-popups, then the
		// darkening, then inactive popups, then active popups, so the active popup always ends up
		// on top.
		foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
			if (curWindow.GetWindowType() == Window.WindowType.Popup) {
				continue;
			}
			
			if (!curWindow.IsActive() && curWindow.IsShown()) {
				curWindow.Render();
			}
		}
		
		foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
			if (curWindow.GetWindowType() == Window.WindowType.Popup) {
				continue;
			}
			
			if (curWindow.IsActive() && curWindow.IsShown()) {
				curWindow.Render();
			}
		}
		
		if (_hasPopupWindows) {
			if (_darkenScreenForPopups) {
				_mwin._screenFade.DarkenScreen(_mwin.GetDesktop()._darkenAmount);
			}
			
			foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
				if (curWindow.GetWindowType() != Window.WindowType.Popup) {
					continue;
				}
				
				if (!curWindow.IsActive() && curWindow.IsShown()) {
					curWindow.Render();
				}
			}
			
			foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
				if (curWindow.GetWindowType() != Window.WindowType.Popup) {
					continue;
				}
				
				// Unlike the other passes, an active popup is drawn even when not shown.
				if (curWindow.IsActive()) {
					curWindow.Render();
				}
			}
		}
		
		if (_viewportSet) {
			// # Restore viewport
			if (_mwin != null && _mwin.IsOn()) {
				if (restoreOldViewport) {
					_mwin._graphics.SetViewportToViewportStruct(oldViewport.Value);
				} else {
					_mwin._graphics.SetViewportFullScreen();
				}
			}
		}
	}

	// # Input handling

	//! Disables input handling.
	internal void DisableInput() {
		_inputEnabled = false;
	}
	
	//! Enables input handling.
	internal void EnableInput() {
		_inputEnabled = true;
	}
	
	//! Handles when the mouse gets moved.
	/*! \returns True if the message got handled. */
	internal bool HandleMouseMove() {
		if (!_inputEnabled) {
			return false;
		}
		
		bool handled = false;
		
		Window activeWindowAtBeginning = GetActiveWindow();
		Window oldActiveWindow = activeWindowAtBeginning;
		
		if (activeWindowAtBeginning != null) {
			// Scrollbar dragging in the active window takes the move before any change of focus.
			if (activeWindowAtBeginning.ExtraSizeScrollbarsHandleMouseMove()) {
				return true;
			}
		}
		
		if (_mwin._settings.ActivateWindowsOnMouseOver) {
			if (activeWindowAtBeginning == null || !activeWindowAtBeginning.KeepFocusOnMouseMove()) {
				// While the active window is being dragged, focus never changes.
				if (activeWindowAtBeginning == null || !activeWindowAtBeginning._movingWindow) {
					Window setActiveWindow = null;
					// # Set the active window to the last one with the cursor over it
					foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
						if (curWindow.IsShown()) {
							if (!_hasPopupWindows || curWindow.GetWindowType() == Window.WindowType.Popup) {
								if (curWindow.IsMouseCursorInWindow()) {
									setActiveWindow = curWindow;
								}
							}
						}
					}
					
					if (setActiveWindow == null) {
						// # Set the active window to the last one, which will be the default one, since no other one has focus
						// # Skip windows that are not showing
						if (_collScreenLayout != Program.Layout.Desktop) {
							foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
								if (curWindow.IsShown()) {
									if (!_hasPopupWindows || curWindow.GetWindowType() == Window.WindowType.Popup) {
										setActiveWindow = curWindow;
									}
								}
							}
						}
					}
					
					// # Activate and/or deactivate the window
					foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
						if (curWindow == setActiveWindow) {
							if (!curWindow.IsActive()) {
								curWindow.Activate();
							}
						} else {
							if (curWindow.IsActive()) {
								curWindow.Deactivate();
							}
						}
					}
				}
			}
		}
		
		activeWindowAtBeginning = GetActiveWindow();
		// When focus moved, buttons of the window that lost it are released and deactivated, so
		// none stay pressed or highlighted.
		if (oldActiveWindow != null && activeWindowAtBeginning != oldActiveWindow) {
			// # Deactivate all buttons of old window
			foreach (Group curGroup in oldActiveWindow._groups) {
				foreach (Button curButton in curGroup._buttons) {
					if (curButton._pressed) {
						curButton._pressed = false;
					}
					if (curButton.IsActive()) {
						curButton.Deactivate();
					}
				}
			}
		}
		
		// # Popup windows handled before anything else -- check if any popup windows exist and activate them
		if (_hasPopupWindows) {
			if (activeWindowAtBeginning != null) {
				if (activeWindowAtBeginning.GetWindowType() != Window.WindowType.Popup) {
					// # Deactivate old window
					activeWindowAtBeginning.Deactivate();
					activeWindowAtBeginning = null;
				}
			}
			
			// # Find first new popup window and activate it
			if (activeWindowAtBeginning == null) {
				foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
					// The while runs at most once per window; it only skips windows once a popup
					// has been found, so the first popup in the list is activated.
					while (activeWindowAtBeginning == null) {		// # Use while to cut off quickly with "break;"
						if (curWindow.GetWindowType() == Window.WindowType.Popup) {
							curWindow.Activate();
							activeWindowAtBeginning = curWindow;
						}
						
						break;
					}
				}
			}
		}
		
		if (activeWindowAtBeginning == null) {
			handled = false;
		} else {
			handled = activeWindowAtBeginning.HandleMouseMove();
		}
		return handled;
	}
	
	//! Handles when the user presses or releases a mouse button.
	/*! \param button The mouse button number that went down or up.
		\param down True if the button went down, false if it went up.
		\param fromMove True if the button went down or up because the user moved their finger while keeping it pressed or released on touchscreen.  Value is how many times the event was called in a row.
		\param fromTapEnd True if the button went up because the user tapped with their finger and lifted it.
		\returns True if the message was handled. */
	internal bool HandleButtonPressed(sbyte button, bool down, byte fromMove, bool fromTapEnd) {
		if (!_inputEnabled) {
			return false;
		}
		
		if (_windows[(int)_collScreenLayout].Count == 0) {
			return false;
		}
		
		// # If outside area, return false
		if (_overallAreaSet) {
			// A tap outside the overall area goes to the tap-outside callback if one is set;
			// otherwise the input is left unhandled for other collections.
			if (!_mwin.IsMouseViewportCursorInArea(_overallArea)) {
				if (_tapOutsideWindowsCB != null) {
					_tapOutsideWindowsCB();
					return true;
				}
				return false;
			}
		}
		
		Window activeWindow = GetActiveWindow();
		if (activeWindow != null) {
			if (activeWindow.IsMouseCursorInWindow()) {
				// # Mouse is in the active window
				if (!_hasPopupWindows || activeWindow.GetWindowType() == Window.WindowType.Popup) {
					return activeWindow.HandleButtonPressed(button, down, fromMove, fromTapEnd);
				}
			}
			
			// # If was moving a window, complete it
			if (activeWindow._movingWindow) {
				activeWindow._movingWindow = false;
				return true;
			}
			
			// # Deactivate all buttons of this window
			foreach (Group curGroup in activeWindow._groups) {
				foreach (Button curButton in curGroup._buttons) {
					if (curButton._pressed) {
						curButton._pressed = false;
					}
					if (curButton.IsActive()) {
						curButton.Deactivate();
					}
				}
			}
		}

		// # Allow MWin to TouchBack on tap release elsewhere (not from movement though)
		if (button != 0 || !down) {
			if (_tapOutsideWindowsCB != null) {
				if (button == 0) {
					_tapOutsideWindowsCB();
				}
				return true;
			}
			return false;
		}
		
		// # Mouse button and down (could be other conditions)
		
		// # Deactivate old one
		if (activeWindow != null) {
			if (activeWindow.GetWindowType() != Window.WindowType.Popup) {
				activeWindow.Deactivate();
			}
		}
		
		// # Activate new one
		foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
			// The first window in the list that the cursor is over is chosen, the bottom one of a
			// stack, unlike mouse-move focus, which picks the top one.
			if ((_mwin != null && _mwin.IsOn()) && curWindow.IsMouseCursorInWindow()) {
				if (!_hasPopupWindows || curWindow.GetWindowType() == Window.WindowType.Popup) {
					// # Curr active window needs to always go on top
					if (curWindow != activeWindow && activeWindow != null && activeWindow.IsActive()) {
						activeWindow.Deactivate();
					}
					
					curWindow.Activate();
					return true;
				}
			}
		}
		
		// # No windows are active.  Return true if should count as handled.  This is so a touch released in an area that is not good still counts for popup windows (will be handled in MWin.TouchReleaseMessage).
		if (_tapOutsideWindowsCB != null) {
			return true;
		}
		
		return false;
	}
	
	//! Handles when the user moves the mouse wheel (or rotates the mouse wheel).
	/*! \param linesToScroll Positive when rolling up, negative when rolling down.
		\returns True if the message was handled. */
	internal bool HandleMouseWheel(float linesToScroll) {
		if (!_inputEnabled) {
			return false;
		}
		
		if (GetActiveWindow() == null) {
			return false;
		}
		
		// # Let the active window handle scroll
		if (GetActiveWindow().HandleMouseWheel(linesToScroll)) {
			return true;
		}
		
		return false;
	}
	
	//! Handles key down messages.
	/*! \param key The key that was pressed.
		\return True if the key message was handled.
	*/
	internal bool HandleKeyDown(Key key) {
		if (_mwin == null) {
			Log.Error(Log.StandardError.NotSetup);
			return false;
		}
		
		if (!_inputEnabled) {
			return false;
		}
		
		// # Handle collection callback
		if (_keyDownCB != null) {
			if (_keyDownCB(key)) {
				return true;
			}
		}
		
		// # Check if this is the escape window, if so handle it
		if (_escapeWindow != null && key == Key.Escape) {
			if (_escapeWindow._escapeButton != null && _escapeWindow._escapeButton.IsShown()) {
				if (!_mwin.IsTextBeingEdited()) {
					// Escape does not fire the escape button while text is being edited or while
					// the active button's list is open, so Escape can close those first.
					if (GetActiveWindow() == null || GetActiveWindow().GetActiveButton(false) == null || !GetActiveWindow().GetActiveButton(false).ListIsOpen()) {
						_escapeWindow.SendButtonCallCallbackMessage(_escapeWindow._escapeButton, true);
						return true;
					}
				}
			}
		}
		
		// # Check if it's active window, and let it handle it
		foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
			// Windows owned by a different MWin are skipped. Only the first active window gets the
			// key; if it declines, no other window is tried.
			if (curWindow._mwin != _mwin) {
				continue;
			}
			
			if (_mwin != null && _mwin.IsOn()) {
				if (curWindow.IsActive()) {
					// # Active window
					if (curWindow.HandleKeyDown(key)) {
						return true;
					}

					// # Allow MWin to TouchBack on Esc press elsewhere
					if (_tapOutsideWindowsCB != null && key == Key.Escape) {
						return true;
					}

					return false;
				}
			}
		}
		
		return false;
	}

	//! Handles key up messages.
	/*! \param key The key that was released.
		\return True if the key message was handled.
	*/
	internal bool HandleKeyUp(Key key) {
		if (!_inputEnabled) {
			return false;
		}

		// # Check if it's active window, and let it handle it
		foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
			if (curWindow._mwin != _mwin) {
				continue;
			}
			
			if (_mwin != null && _mwin.IsOn()) {
				if (curWindow.IsActive()) {
					// # Active window
					if (curWindow.HandleKeyUp(key)) {
						return true;
					}
				
					// # Allow MWin to TouchBack on Esc press elsewhere
					if (_tapOutsideWindowsCB != null && key == Key.Escape) {
						_tapOutsideWindowsCB();
						return true;
					}

					return false;
				}
			}
		}
		
		return false;
	}
	
	//! Handles various (non-key) controller actions,
	/*! \param data The controller input (action and whether the button went down or up).
		\return True if the message got handled by a window. */
	internal bool ProcessControllerInput(MWin.ControllerInputData data) {
		if (!_inputEnabled) {
			return false;
		}
		
		// # Check if it's active window, and let it handle it
		foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
			if (curWindow._mwin != _mwin) {
				continue;
			}
			
			if (_mwin != null && _mwin.IsOn()) {
				if (curWindow.IsActive()) {
					// # Active window
					return curWindow.ProcessControllerInput(data);
				}
			}
		}
		
		// Directional controller input with no active window moves the cursor toward a window;
		// other actions are left unhandled.
		if (_windows[(int)_collScreenLayout].Count() == 0) {
			return false;
		}
		
		// # No active window to handle it send message to window that is nearest the cursor
		switch (data.Action) {
			case MWin.ControllerAction.Left:
				if (data.ButtonDown) {
					MoveToWindowNearCursor(-1, 0);
				}
				return true;
			case MWin.ControllerAction.Right:
				if (data.ButtonDown) {
					MoveToWindowNearCursor(1, 0);
				}
				return true;
			case MWin.ControllerAction.Up:
				if (data.ButtonDown) {
					MoveToWindowNearCursor(0, -1);
				}
				return true;
			case MWin.ControllerAction.Down:
				if (data.ButtonDown) {
					MoveToWindowNearCursor(0, 1);
				}
				return true;
			default:
				return false;
		}
	}
	
	//! Moves to another window that is closest to the cursor.
	/*! \param xDir Direction to seek, or 0 for none.
		\param yDir Direction to seek, or 0 for none.
		\return True if succeeded */
	bool MoveToWindowNearCursor(sbyte xDir, sbyte yDir) {
		if (xDir == 0 && yDir == 0) {
			Log.ErrorBadParameters();
			return false;
		}
		
		float mousePosX = _mwin._mousePos.X;
		float mousePosY = _mwin._mousePos.Y;
		
		// The probe point is moved 1 unit in the seek direction, so a window whose edge is exactly
		// at the cursor is not picked again.
		if (xDir < 0) {
			mousePosX -= 1.0f;
		} else if (xDir > 0) {
			mousePosX += 1.0f;
		}
		
		if (yDir < 0) {
			mousePosY -= 1.0f;
		} else if (yDir > 0) {
			mousePosY += 1.0f;
		}
		
		// # Find windows in the seek direction first
		List<Window> goodWindows = new List<Window>();
		foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
			Dimension actualArea = curWindow.GetActualAreaCopy();
			
			bool fit = true;
			// A window fits only if it lies fully past the probe point in the seek direction. If
			// none fit, every window is used.
			if (xDir < 0 && actualArea.X2 > mousePosX) {
				fit = false;
			} else if (xDir > 0 && actualArea.X1 < mousePosX) {
				fit = false;
			} else if (yDir < 0 && actualArea.Y2 > mousePosY) {
				fit = false;
			} else if (yDir > 0 && actualArea.Y1 < mousePosY) {
				fit = false;
			}
			
			if (fit) {
				goodWindows.Add(curWindow);
			}
		}
		
		if (goodWindows.Count() == 0) {
			// # Use all windows as well
			foreach (Window curWindow in _windows[(int)_collScreenLayout]) {
				goodWindows.Add(curWindow);
			}
		}
		
		if (goodWindows.Count() == 0) {
			return false;
		}
		
		// # Find min distance
		float? minDist = null;
		Window minDistWindow = null;
		foreach (Window curWindow in goodWindows) {
			Dimension actualArea = curWindow.GetActualAreaCopy();
			
			float xDist = Math.Fabs(actualArea.XCenter - mousePosX);
			if (xDir != 0) {
				// The distance along the seek axis is weighted by 1.2, so windows off to the side
				// are preferred a little. For example, a window 10 to the right with xDir = 1
				// scores 12² = 144.
				xDist *= 1.2f;
			}
			
			float yDist = Math.Fabs(actualArea.YCenter - mousePosY);
			if (yDir != 0) {
				yDist *= 1.2f;
			}
			
			// Squared distance is enough to compare, so no square root is taken. Ties keep the
			// earlier window.
			float totalDist = xDist * xDist + yDist * yDist;
			
			if (minDist.HasValue) {
				if (totalDist >= minDist.Value) {
					 continue;
				}
			}
			
			minDist = totalDist;
			minDistWindow = curWindow;
		}
		
		if (minDistWindow == null) {
			return false;
		}
		
		MoveCursorToWindowCenter(minDistWindow);
		return true;
	}
	
	//! Moves the cursor to the center of area of the window.
	/*! Handled via keyboard controls or controller input, not mouse.
		\param window The window to move the cursor to. */
	void MoveCursorToWindowCenter(Window window) {
		if (_mwin == null || !_mwin.IsOn() || _mwin._window == null) {
			return;
		}
		_mwin._window.SetCursorPosRatioed(window._actualArea.Center);
	}
	
	// # Other stuff

	//! Gets the currently active window.
	/*! \return The active window, or null for none active. */
	internal Window GetActiveWindow() {
		// Only the first active window is returned if more than one is active.
		return _windows[(int)_collScreenLayout].Where(x => x.IsActive()).FirstOrDefault();
	}
	
	//! Gets the currently active window, or the only window if there is just one.
	/*! \return The active or single window, or null. */
	internal Window GetActiveOrSingleWindow() {
		Window win = GetActiveWindow();
		if (win != null) {
			return win;
		}
		if (_windows[(int)_collScreenLayout].Count == 1) {
			return _windows[(int)_collScreenLayout][0];
		}
		return null;
	}
	
	//! Gets window from the id.
	/*! Does a case sensitive comparison.
		\param windowId If null or empty, returns null.
		\param showErrorIfDoesNotExist True to show an error if didn't exist.*/
	internal Window GetWindowFromID(string windowId, bool showErrorIfDoesNotExist = true) {
		if (String.IsNullOrEmpty(windowId)) {
			if (showErrorIfDoesNotExist) {
				Log.Error("No Window ID");
			}
			return null;
		}
		
		// The match is case sensitive and only looks in the current layout.
		Window win = _windows[(int)_collScreenLayout].Where(x => x._id.Equals(windowId)).FirstOrDefault();
		if (win == null) {
			if (showErrorIfDoesNotExist) {
				Log.Error("Window " + windowId + " not found in collection " + _id);
			}
			return null;
		}
		return win;
	}
	
	//! Gets a button from an ID combo.
	/*! Does a case sensitive comparison.
		\param windowId If null or empty, returns null.
		\param buttonId If null or empty, returns null.
		\param showErrorIfDoesNotExist True to show an error if didn't exist.
		\returns Null if not found. */
	public Button GetButtonFromIDs(string windowId, string buttonId, bool showErrorIfDoesNotExist = true) {
		Window win = GetWindowFromID(windowId, showErrorIfDoesNotExist);
		if (win == null) {
			return null;
		}
		
		return win.GetButtonFromID(buttonId, showErrorIfDoesNotExist);
	}

	//! Gets the number of windows in the collection.
	/*! \returns The number of windows. */
	public int GetNumWindows() {
		return _windows[(int)_collScreenLayout].Count();
	}
	
	//! Gets the first window.
	/*! \returns First window, or null if no windows. */
	public Window GetFirstWindow() {
		if (_windows[(int)_collScreenLayout].Count() < 1) {
			return null;
		}
		return _windows[(int)_collScreenLayout][0];
	}
	
	//! Gets the first window.
	/*! \returns First window, or null if no windows. */
	public Window GetFirstWindow(Program.Layout layout) {
		if (_windows[(int)layout].Count() < 1) {
			return null;
		}
		return _windows[(int)layout][0];
	}
	
	//! Gets the first window.
	/*! \returns First window, or null if no windows. */
	public Window GetFirstWindow(int layout) {
		if (layout < 0 || layout >= 5) {
			Log.Error("Bad layout.");
			return null;
		}
		if (_windows[(int)layout].Count() < 1) {
			return null;
		}
		return _windows[(int)layout][0];
	}
	
	//! Gets the nth window.
	/*! \param wnum The window number starting at 0.
		\returns Nth window, or null if not found. */
	public Window GetNthWindow(int wnum) {
		if (wnum < 0 || wnum >= _windows[(int)_collScreenLayout].Count()) {
			Log.Error("No " + wnum.ToString() + "\'th window found.");
			return null;
		}
		return _windows[(int)_collScreenLayout][wnum];
	}
	

	//! Returns the next collection after this one in the parent Desktop's list.
	/*! \returns a pointer to a Collection, or NULL if there is no next one. */
	public Collection GetNextCollection() {
		int collectionNumber = GetCollectionNumberInDesktop();
		if (collectionNumber < 0) {
			return null;
		}
		// The last collection in the list has no next one, and one not found gives null.
		if (collectionNumber >= _parent._collections.Count - 1) {
			return null;
		}
		
		return _parent._collections[collectionNumber + 1];
	}
	
	//! Returns the previous collection before this one in the parent Desktop's list.
	/*! \returns a pointer to a Collection, or NULL if there is no previous one. */
	public Collection GetPrevCollection() {
		int collectionNumber = GetCollectionNumberInDesktop();
		if (collectionNumber < 0) {
			return null;
		}
		if (collectionNumber == 0) {
			return null;
		}
		
		return _parent._collections[collectionNumber - 1];
	}
	

	//! Returns the number of this collection in its parent (creation order number).
	/*! \returns A number from 0 to the max number of collections - 1, or -1 if not found. */
	public int GetCollectionNumberInDesktop() {
		if (_parent == null) {
			Log.Error("No parent.");
			return -1;
		}
		for (int i = 0; i < _parent._collections.Count(); i++) {
			if (_parent._collections[i] == this) {
				return i;
			}
		}
		Log.Error("Could not find ourself in desktop.");
		return -1;
	}
	
	////////

	//! Render a texture.
	void RenderTexture(Texture tex, float x, float y, float w, float h) {
		if (tex == null) {
			return;
		}
		tex.SetPosition(x, y, w, h);
		tex.Draw();
	}

} // # Collection

} // # Engine

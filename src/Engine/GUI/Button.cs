using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.GUI {
    public partial class Button {
        public const int NumButtonTypes = 19;
        internal bool _setup;
        bool        _active;
        internal bool _pressed;
        internal bool _enabled;
        bool        _dontDarkenColourIfDisabled;        /* When rendering the disabled state, the colour given by the user should always be used. */
        internal bool _shown;
        bool        _navigatable;                       /* When the player uses the keys to navigate around the menu, they should not be able to go to this. This can be useful if you want a big textarea to be scrollable, but you don't want the user to be able to go in there. */
        bool        _permanentlyHighlighted;            /* This button is always considered "highlighted", so when the user uses the keys to navigate around the window, they will not be able to select anything else. */
        bool        _useStandardWidth;                  /* When using setOrigPos, the width of to use should be the standard one */
        bool        _useStandardHeight;                 /* When using setOrigPos, the height of to use should be the standard one */
        internal bool _shouldBounce;                    /* If true, this button can be affected by the cool elastic bouncing movements */
        internal float _bounceVar;                      /* This var will cause the button to move up or down a bit so that it bounces with friction */
        internal float _bouncePerc;                     /* 1.0f = always bounce 100%. 0.0f = never bounce */
        internal bool _onScreen;                        /* Is this button visible at all on screen with respect to the BG Texture being on screen. */
        internal bool _checked;                         /* Is checkbox checked? */
        internal float _checkboxTextXpos;
        internal PieInfo _pieInfo;

        internal RangeInfo _rangeInfo;

        /* Rendering */
        internal Textures.State? _overrideRenderState;  /* If set, the given button state will be rendered instead of what state the button is currently in, for the given render cycle */
        internal bool _leftArrow;                       /* Is the left arrow currently shown? */
        internal bool _rightArrow;                      /* Is the right arrow currently shown? */
        internal EXTRA_RENDER_CB _extraRenderCB;        /* Called after the button has been rendered */
        internal int _extraRenderCBUserDataNum;         /* A number to pass to the callback function after the button has been rendered */
        internal bool _textUseRelativeSize;

        /**
         * Created Ok. This is used to check that an MWinButton was created and not just copied from another
         */
        bool _createdOk;
        short _createdCheckA;
        short _createdCheckB;

        /* NOTE: All these MUST be public. I know, but I can guarantee there WILL be a bug if you turn them into private/protected ones :( :( */
        public string _id;                              /* Unique Id of the button */
        public Program _program;
        public MWin _mwin;                              /* Owning Main Window Manager */
        public Window _window;                          /* If not NULL this is the "owning" Window of the GUI button. */

        /* These two variables are mainly only for the window title bar and hide buttons. Where they are allowed to be on their own without a parent. */
        public Group _group;                            /* If not NULL this is the "owning" Group of the GUI button. */
        public bool _isIsolated;                        /* Not part of a group, and so IS NOT rendered by master render */

        /**
          * The positions of the button. Values stored here are not relative to any windows or anything. Use convenient SetOrigPos functions to set these values, or in a pinch you can just look at their values, and manually alter them. Doesn't matter, as long as you call UpdateActualArea responsibly and the values are sensical.
          */
        public Dimension _origArea;
        public Dimension _actualArea;                   /* Auto updated. This is the actual area relative to the window. Useful for collision checks.*/
        public Dimension _cropArea;                     /* Auto updated. This is the area that is to be used when rendering the background or outline. Can be different from _actualArea e.g. window borders, if _useWindowMargins is true.*/

        public ButtonType _type;
        /**
         * TextScale is determined upon button creation, based on input height, width, and selected font etc.
         * This allows us to draw text larger in larger buttons rather than just grow their background and not change text size.
         */
        public float _textScaleX;                       /* NOT relative to Window size. Fixed screen coordinates i.e. (0,0) is top left of screen */
        public float _textScaleY;                       /* NOT relative to Window size. Fixed screen coordinates i.e. (0,0) is top left of screen */

        public ColourRGBA _textColour;
        public bool _hasColour;
        public bool _hasTextColour;
        public ColourRGBA _colour;
        public bool _hasButtonColour;
        public ColourRGBA _buttonColour;
        public ColourRGBA _buttonCol;

        public string _fontId;                          /* Unique user-given id for the font, e.g. "Hello" )*/
        public int _fontNum;                            /* If user-given or "NULL" it is handled here. Specifying nothing "NONE" means default. Otherwise we store an index of the font here */
        public Font.TextAlign _textAlign;
        public bool _textIsMultiline; /* Text supports multiple lines, if true, but not \n */
        /**
         * If true, and _textIsMultiline == FALSE, then strings will not fit in button, THEN the strings will be shrun till they DO fit in the button.
         * NOTE: Only works for the first string, i.e. the string at _texts[0]
         */
        public bool _shrinkStrsIfTooLong;
        public float _textXMargin;        /* The text is only allowed to use this amount from either side */

        /**
         * Language feature
         * 
         * If the text is a language token instead of an actual string
         */
        /* Is this string a language index? */
        public bool _hasLang;
        public string _langToken;
        public int _langTokenNum;
        public int _langNumTexts;

        Dimension _saveActualArea, _saveCropArea;
        Vector2 _saveTextScale;
        bool _inEnableFunc;

        internal ChoiceInfo _choiceInfo;
        /**
             * The following all store a user-set callback given to the button, so that
             * when the button is activated. One of these callbacks is called.
             *
             * Also for extra safety, it is possible to set all function pointers to NULL,
             * whenever the window is reset or destructed. This ensures that the callbacks given
             * to a button from another window, are never called by buttons of another window.
             *
             * NOTE: These functions pointed to will extend from void* (void pointer), so that it is 
             * possible for the user to use their own struct inside this GUI framework.
             */
        internal Callback _normCallback;                /* (MWin* win, MWinButton* button, void* userData) */
        internal CallbackPlain _plainCallback;          /* ( MWin* win, int buttNum, void* userData ) */
        internal CallbackWindow _windowCallback;        /* (MWin* win, Window* window, void* userData) */
        internal CallbackButton _buttonCallback;        /* (MWin* win, Button* button, void* userData) */
        internal CallbackMouseWheel _mouseWheelCB;      /* (MWin* win, Button* button, void *userData, int wheelclicked ) */
        internal bool _callbackFuncSet;

        internal UpdateVarCallback _updateVarCallback;  /* Max val, min val, current val <-> address of variable to update */
        internal CallbackKeyDown _keyDownCB;
        internal bool _wantPushButtonDownCallback;      /* Callback function setting to call downCallback or mouse point and mouse move callbacks when button is pushed down/mouse moved */
        internal HandleControlInputDelegate _handleControlInputCallback;

        internal int[] _callbackUserData = new int[2];  /* Limited to Two callbacks per button as per 17/04/2016 */
        internal int _userData1;
        internal int _userData2;

        /* Is used both when the user scrolls through a list in one big jump, and when the user is auto scrolling through a list */
        public void SetBounceVar(float amount) { this._bounceVar = amount; }
        /* If the owner is a textbox or multibox and it is scrollable, these are set to the text and box start index */

        internal Button _owner;                         /* Only used if type = MWINBUTTYPE_SCROLLBAR, the owner is a TEXTBOX or MULTIBOX, and autoScroll == true */
        internal sbyte _dragging;
        internal float _draggingExtraX, _draggingExtraY;

        DateTime? _lastTimeRS;
        const int L_START_SCROLL_SPEED = 400;
        const int L_MAX_SCROLL_SPEED = 5;
        const int L_SCROLL_SPEED_ACC = 70;
        const double L_TIME_TO_WAIT_BEFORE_SCROLLING = 0.1;
        ListInfo _listInfo;
        double _lastScrollTime;
        bool _inListHandleMouseWheelCall;
        bool _listInKeyDownFunc;

        const float MWBP_SCROLL_SPEED_MULT = 1.0f;
        const double MWBP_SPEED_TIME_INTERVAL = 0.005;
        const int MWBP_EMPTY_SIZE = 100;
        const float MWBP_REDUCE_SPEED_AMT = 2.0f;
        const float MWBP_REPOSTION_SPEED = 12.0f;
        internal PanelInfo _panelInfo;
        internal PictureInfo _pictureInfo;

        const int MWB_PIE_NUM_SEGMENTS = 64;

        internal bool _hasCustomBackTexbut;
        internal bool _hasDefaultBackTexbut;
        internal MWin.CustomTexBut _customBackTexbut;
        internal bool _hasCustomOverlay;
        internal MWin.CustomTexBut _customOverlay;
        public string _backTexButId;
        public int _backTexButNum;
        public string _overlayId;
        public int _overlayNum;

        const double CURSOR_BLINK_TIME = 0.3;
        internal bool _textIsBeingEdited;
        internal TextEditInfo _textEditInfo;
        double _TextEditTickLastTime;
        StringHolder _textEditMobileTextHolder;

        /**
         * Get the MWin that owns this button.
         */
        internal MWin GetMWin() {
            Log.Assert(_mwin != null, "");
            return this._mwin;
        }

        /**
         * Get the TYPE of the specified button. This is set on button
         * creation, and won't change.
         */
        public ButtonType GetButtonType() { return this._type; }

        internal bool IsSetup() {
            if (_setup)
                return true;
            return false;
        }
        internal bool IsOk() {
            if (_setup)
                return true;
            return false;
        }
        public bool IsPressed() { return this._pressed; }
        public bool IsActive() { return this._active; }
        public void Enable(bool enable) {
            if (enable)
                Enable();
            else
                Disable();
        }
        public void Disable(bool disable) {
            if (disable)
                Disable();
            else
                Enable();
        }
        public void DontDarkenColourIfDisabled() { this._dontDarkenColourIfDisabled = true; }
        public bool IsEnabled() { return this._enabled; }
        public void Show() { this._shown = true; }
        public void Show(bool show) {
            if (show)
                Show();
            else
                Hide();
        }
        public bool IsShown() { return this._shown; }
        public bool IsHidden() { return this._shown == false; }
        public void AllowNavigation(bool allow) { this._navigatable = allow; }
        public bool IsNavigatable() { return this._navigatable; }
        public void PermanentlyHighlight(bool highlight) { this._permanentlyHighlighted = highlight; }
        public bool IsPermanentlyHighlighted() { return this._permanentlyHighlighted; }
        public void SetIsolated() { this._isIsolated = true; }
        public bool IsIsolated() { return this._isIsolated; }
        public void SetBounceable(bool bounceable = true) { this._shouldBounce = bounceable; }
        public void DontBounce() { this._shouldBounce = false; }
        internal bool ShouldBounce() { return this._shouldBounce; }
        internal void SetBouncePercentage(float perc) { this._bouncePerc = perc; }

        /**
         * Get the parent window that owns this button.
         */
        internal Window GetWindow() { return _window; }
        internal Group GetGroup() { return _group; }

        public void ShrinkStringsIfTooLong(bool shrink) { this._shrinkStrsIfTooLong = shrink; }

        public string Text { get { return _texts[0].GetTextOrNull(); } set { SetText(value); } }
        public CallbackButton MainCallback { set { SetCallback(value, false); } }
        public override string ToString() { return _id; }

        public event ActivatedDelegate ActivatedEvents;

        public TextContainer[] _texts = new TextContainer[2];
        internal RegVar _regVar = new RegVar() { VarType = RegVarType.Unset };
        CheckOkInfo[] _checkOkInfos = new CheckOkInfo[4];

        /**
         * Constructor - Create a new button with the given values.
         * The Button's origin position is relative to its owning window.
         * PARAM #1: The owning MWin
         * PARAM #2: Local id
         * PARAM #3: The owning Group (can be NULL, for exterior window title bar buttons)
         * PARAM #4: The button type
         * PARAM #5: Button Texture Group Name e.g. MAIN
         * PARAM #6: Button Text (Optional)
         * PARAM #7: Button coordinates
         * PARAM #8: Button width (negative for the standard width)
         * PARAM #9: Button height (negative for the standard height)
         */
        public Button(MWin mwin, string id, Group group, ButtonType type, string texbutId, string text, float x, float y, float w, float h) {
            // ResetVars clears _mwin and every other reference field, so it has to run before the
            // fields are assigned. Calling it later would wipe them.
            ResetVars();
            _mwin = mwin;
            _program = mwin._program;
            _id = id;
            _group = group;
            // A button with no group has no window. It is made isolated and is positioned in
            // absolute coordinates by UpdateActualArea.
            _window = group != null ? group._parent : null;

            if (_group == null) {
                _isIsolated = true;   /* Title bar window buttons */
            }
            _type = type;
            _enabled = true;
            _shown = true;
            _navigatable = true;
            _permanentlyHighlighted = false;
            _shouldBounce = true;
            _bounceVar = 0.0f;
            _bouncePerc = 1.0f;
            _shrinkStrsIfTooLong = mwin._settings.ShrinkTexts;
            SetBackTexButToTexBut(texbutId);


            // Window-type buttons keep negative sizes here. SetOrigPos then marks them as standard
            // width or height and the floor turns them into 2.
            if (_type != ButtonType.TitleBarButton && _mwin != null) {
                MWin.LayoutSettings layout = GetLayoutSettings();
                if (w < 0.0F) w = layout.DefaultButtonW;
                if (h < 0.0F) h = layout.DefaultButtonH;
            }

            // A negative x or y centres the button in its window using the already-resolved size.
            // E.g. window 300 wide and w 100 gives x 100.
            if (_window != null) {
                if (x < 0.0f)
                    x = ((_window._origArea.W / 2.0f) - (w / 2.0f));
                if (y < 0.0f)
                    y = ((_window._origArea.H / 2.0f) - (h / 2.0f));
            }

            _textUseRelativeSize = false;
            SetTextScale(1, 1);
            SetTextAlign(Font.TextAlign.Center);

            /* Setting Global/User Colours */
            _hasColour = false;
            _colour.SetWhite();
            _hasButtonColour = false;
            _buttonColour.SetWhite();
            _buttonCol.SetWhite();
            _hasTextColour = false;
            _textColour.SetWhite();

            // Position is set before the font and text, and Reset runs after it, so type-specific
            // reset code sees a real area.
            SetOrigPos(x, y, w, h);
            SetFont("MWIN_FONT_DEFAULT");
            SetTextScale(1.0f, 1.0f);
            SetTextAlign(Font.TextAlign.Center);
            Reset();
            SetText(text);
            SetText2("");
            SetTextLanguageToken("");
            _createdOk = true;
            // The two check values are a random value in 1..32765 and that value plus one, so the
            // pair always differ by one while the object is live. The finalizer zeroes the first
            // one.
            _createdCheckA = (short)(Utilities.RandomNumber(32765) + 1);
            _createdCheckB = (short)(_createdCheckA + 1);
        }

        /**
         * Destructor - Fairly obvious what this does... :D
         */
        ~Button() {
            // The finalizer runs on the finalizer thread, so graphics teardown happens there too.
            DestroyGraphicsObjects();
            this._createdOk = false;
            this._createdCheckA = 0;
            ResetVars();
        }

        void ResetVars() {
            this._mwin = null;
            this._window = null;
            this._group = null;
            this._id = null;
            this._type = ButtonType.Unset;
            this._pressed = false;
            this._active = false;
            this._enabled = false;
            this._shown = false;
            // _onScreen starts as true, so a button that is never positioned still counts as
            // visible.
            this._onScreen = true;
            this._shouldBounce = true; this._bounceVar = 0.0f; this._bouncePerc = 1.0f;

            ResetInputVars();
            ResetTexButVars();

            this._textIsBeingEdited = false;
            this._overrideRenderState = null;
            this._leftArrow = false; this._rightArrow = false;
            this._userData1 = 0;
            this._userData2 = 0;
            /* Any possible texts this texture button might have. */
            _texts[0] = null;
            _texts[1] = null;
            this._textIsMultiline = false;
            this._shrinkStrsIfTooLong = false;
            this._textXMargin = 0;
            this._useStandardWidth = false;
            this._useStandardHeight = false;
            this._extraRenderCB = null;
            this._extraRenderCBUserDataNum = 0;

            this._textEditInfo = new TextEditInfo();

            this._listInfo = null;
            /* Basic input checkbox with X */
            this._checked = false;
            this._checkboxTextXpos = 0;
            /* Basic Radio Button with a title for each option */
            this._choiceInfo = null;
            this._panelInfo = new PanelInfo();
            this._pictureInfo = new PictureInfo();
            this._pieInfo = new PieInfo();
            this._rangeInfo = new RangeInfo();
            // Only the type-specific Reset marks a button as set up. Until then IsSetup and IsOk
            // return false.
            this._setup = false;
        }

        /**
         * Reset - Resets the text box's reset vars
         * to an initial state.
         */
        public virtual void Reset() {
            /* General */
            _bounceVar = 0.0f;

            switch (_type) {
                case ButtonType.TextEdit:
                    TextEditReset();
                    break;
                case ButtonType.List:
                    ListReset();
                    break;
                case ButtonType.Checkbox:
                    CheckboxReset();
                    break;
                case ButtonType.Choice:
                    ChoiceReset();
                    break;
                case ButtonType.Panel:
                    PanelReset();
                    break;
                case ButtonType.Pie:
                    PieReset();
                    break;
                // Title bar, push and text buttons need no per-type state, so Reset alone marks
                // them set up. Scrollbars, progress bars and colour pickers are left as not set up
                // here.
                case ButtonType.TitleBarButton:
                    _setup = true;
                    break;
                case ButtonType.PushButton:
                    _setup = true;
                    break;
                case ButtonType.Text:
                    _setup = true;
                    break;
                case ButtonType.HorzScrollbar:
                    break;
                case ButtonType.VertScrollbar:
                    break;
                case ButtonType.ProgressBar:
                    break;
                case ButtonType.ColourPicker:
                    break;
                default:
                    break;
            }
        }

        //. During some actions we need to restore the graphics objects, e.g. a HorzBox will
        //. destroy graphics objects when scrolling to "unload" them, and then recreate them
        //. on scroll end/scroll back.

        internal virtual bool CreateGraphicsObjects() {
            bool ok = true;

            if (CreateCustomBackTexBut() == false) {
                ok = false;
            }
            if (CreateCustomOverlay() == false) {
                ok = false;
            }

            if (_type == ButtonType.Pie) {
                if (PieCreateGraphicsObjects() == false) {
                    ok = false;
                }
            }
            // The area is recalculated because texture extras change the crop size once the back
            // texture exists.
            UpdateActualArea();
            return ok;
        }

        internal virtual void DestroyGraphicsObjects() {
            DestroyCustomBackTexBut();
            DestroyCustomOverlay();
            if (_type == ButtonType.Pie) {
                PieDestroyGraphicsObjects();
            }
        }

        /**
         * Set x, y, and width and height
         */
        public void SetOrigPos(float x, float y, float w, float h) {
            // Without an MWin no layout settings exist, so the call does nothing, including the
            // size.
            if (_mwin == null) return;
            // A negative size switches the button to standard size for good. A later positive size
            // does not clear the flag, because only UseStandardWidth or UseStandardHeight can turn
            // it off.
            if (w < 0)
                _useStandardWidth = true;

            if (h < 0)
                _useStandardHeight = true;
            SetOrigAreaWidthOrHeight(w, h);
            SetOrigPos(x, y);
        }
        void SetOrigAreaWidthOrHeight(float? w, float? h) {
            if (this._useStandardWidth && this._mwin != null) {
                _origArea.W = this.GetLayoutSettings().DefaultButtonW;
            } else if (w != null) {
                _origArea.W = (float)w;
            }
            if (this._useStandardHeight && this._mwin != null) {
                _origArea.H = GetLayoutSettings().DefaultButtonH;
            } else if (h != null) {
                _origArea.H = (float)h;
            }
            // Sizes are floored at 2 so later percentage and crop maths never work on a zero or
            // negative size.
            if (_origArea.W < 2.0f) _origArea.W = 2.0f;
            if (_origArea.H < 2.0f) _origArea.H = 2.0f;
        }

        /**
         * Set x, y. Note: This will NOT set the width or height! (unless standard width/heihgt is set)
         */
        public void SetOrigPos(in Vector2 pos) {
            _origArea.X = pos.X; _origArea.Y = pos.Y;
            UpdateActualArea();
        }
        public void SetOrigPos(float x, float y) {
            SetOrigPos(new Vector2(x, y));
        }
        public void SetOrigPosNoBoundsCheck(float x, float y, float w, float h) {
            _origArea.X = x; _origArea.Y = y;
            SetOrigAreaWidthOrHeight(w, h);
            UpdateActualArea();
        }
        public void SetOrigPosNoBoundsCheck(in Dimension area) {
            _origArea.X = area.X; _origArea.Y = area.Y;
            SetOrigAreaWidthOrHeight(area.W, area.H);
            UpdateActualArea();
        }
        /* Call this after having set the button's width and height to "standard" */
        public void SetOrigPos() {
            SetOrigPos(_origArea.X, _origArea.Y);
        }
        public void SetOrigArea(in Dimension area) {
            SetOrigPos(area.X, area.Y, area.W, area.H);
        }
        public void SetOrigSize(in Size size) {
            SetOrigPos(_origArea.X, _origArea.Y, size.W, size.H);
        }
        /**
         * OPTIONALLY just use the standard width/height settings
         */
        public void UseStandardWidth(bool useStandardWidth = true) {
            // Passing null keeps the current size when the flag is turned off. It only reapplies
            // the standard size when the flag is on.
            _useStandardWidth = useStandardWidth;
            SetOrigAreaWidthOrHeight(null, null);
            SetOrigPos();
        }
        public void UseStandardHeight(bool heightStandard = true) {
            _useStandardHeight = heightStandard;
            SetOrigAreaWidthOrHeight(null, null);
            SetOrigPos();
        }

        public bool IsUsingStandardWidth() { return _useStandardWidth; }
        public bool IsUsingStandardHeight() { return _useStandardHeight; }

        /**
         * Set only one parameter of x, y, width, or height.
         */
        public void SetOrigXPos(float xpos) { SetOrigPos(xpos, this._origArea.Y, this._origArea.W, this._origArea.H); }
        public void SetOrigYPos(float ypos) { SetOrigPos(this._origArea.X, ypos, this._origArea.W, this._origArea.H); }
        public void SetOrigWidth(float width) { SetOrigPos(this._origArea.X, this._origArea.Y, width, this._origArea.H); }
        public void SetOrigHeight(float height) { SetOrigPos(this._origArea.X, this._origArea.Y, this._origArea.W, height); }
        public void SetOrigYPos(float? ypos) { if (ypos == null) return; SetOrigPos(this._origArea.X, (float)ypos, this._origArea.W, this._origArea.H); }
        public void SetOrigXPosAndWidth(in Dimension area) { SetOrigXPos(area.X); SetOrigWidth(area.W); }
        public void SetOrigYPosAndHeight(in Dimension area) { SetOrigYPos(area.Y); SetOrigHeight(area.H); }
        /* Be careful with these. You can lose par function call so everything doesn't always get
         * updated. If you use reference, you should call UpdateActualArea */
        public ref Dimension GetOrigAreaReference() { return ref _origArea; }
        public Dimension GetOrigAreaCopy() { return new Dimension(in _origArea); }
        /**
         * Get parts of the area
         */
        public Vector2 GetOrigAreaPos() { return new Vector2(_origArea.X, _origArea.Y); }
        public float GetOrigAreaXPos() { return _origArea.X; }
        public float GetOrigAreaYPos() { return _origArea.Y; }
        public float GetOrigAreaWidth() { return _origArea.W; }
        public float GetOrigAreaHeight() { return _origArea.H; }
        public float GetOrigAreaX2() { return _origArea.X + _origArea.W; }
        public float GetOrigAreaY2() { return _origArea.Y + _origArea.H; }
        public float GetOrigAreaXCen() { return _origArea.X + (_origArea.W / 2.0F); }
        public float GetOrigAreaYCen() { return _origArea.Y + (_origArea.H / 2.0F); }

        /* Get */
        public float X { get { return GetOrigAreaXPos(); } set { SetOrigXPos(value); } }
        public float Y { get { return GetOrigAreaYPos(); } set { SetOrigYPos(value); } }
        public float W { get { return GetOrigAreaWidth(); } set { SetOrigWidth(value); } }
        public float H { get { return GetOrigAreaHeight(); } set { SetOrigHeight(value); } }
        public float X1 { get { return GetOrigAreaXPos(); } set { SetOrigXPos(value); } }
        public float Y1 { get { return GetOrigAreaYPos(); } set { SetOrigYPos(value); } }
        public float X2 { get { return GetOrigAreaX2(); } set { MoveButtonX2(value); } }
        public float Y2 { get { return GetOrigAreaY2(); } set { MoveButtonY2(value); } }
        public float XCenter { get { return GetOrigAreaXCen(); } set { MoveButtonXCenter(value); } }
        public float YCenter { get { return GetOrigAreaYCen(); } set { MoveButtonYCenter(value); } }
        public float AX { get { return GetActualAreaXPos(); } }
        public float AY { get { return GetActualAreaYPos(); } }
        public float AW { get { return GetActualAreaWidth(); } }
        public float AH { get { return GetActualAreaHeight(); } }
        public float AX1 { get { return GetActualAreaXPos(); } }
        public float AY1 { get { return GetActualAreaYPos(); } }
        public float AX2 { get { return GetActualAreaX2(); } }
        public float AY2 { get { return GetActualAreaY2(); } }
        public float AXCenter { get { return GetActualAreaXCen(); } }
        public float AYCenter { get { return GetActualAreaYCen(); } }
        public Dimension GetActualAreaCopy() { return new Dimension(in _actualArea); }
        public ref Dimension GetActualAreaReference() { return ref _actualArea; }
        /**
         * Get a parts area. You can use this in your callback funcs to highlight which option is currently being
         * hovered over. Voting window showing different chioces you can hover the mouse over.
         */
        public Dimension GetActualAreaForPart(int? part) {
            // A null part or a disabled button returns the whole area.
            if (part == null || !IsEnabled()) return _actualArea;
            if (_type == ButtonType.Choice) {
                var ret = _actualArea;
                // Only X and W are replaced for a choice part. Y and H stay as the whole button's.
                ChoiceGetPartArea((int)part, out ret.X, out ret.W);
                return ret;
            }
            Log.ErrorNeedsUpdating(null);
            return new Dimension(in this._actualArea);
        }
        public Vector2 GetActualAreaPos() { return new Vector2(_actualArea.X, _actualArea.Y); }
        /**
        * Get the actual width/height of the button in pixels
        */
        public float GetActualAreaXPos() { return _actualArea.X; }
        public float GetActualAreaYPos() { return _actualArea.Y; }
        public float GetActualAreaWidth() { return _actualArea.W; }
        public float GetActualAreaHeight() { return _actualArea.H; }
        public float GetActualAreaX2() { return _actualArea.X + _actualArea.W; }
        public float GetActualAreaY2() { return _actualArea.Y + _actualArea.H; }
        public float GetActualAreaXCen() { return _actualArea.X + (_actualArea.W / 2.0F); }
        public float GetActualAreaYCen() { return _actualArea.Y + (_actualArea.H / 2.0F); }

        /* These return numbers in terms of 0 = Top left of window */
        public void GetOrigBoundingBox(out int x1, out int y1, out int x2, out int y2) {
            x1 = (int)_origArea.X; y1 = (int)_origArea.Y;
            x2 = (int)(_origArea.X + _origArea.W); y2 = (int)(_origArea.Y + _origArea.H);
        }

        void SetOrigBoundingBox(int x1, int y1, int x2, int y2) {
            var origArea = new Dimension(in _origArea);
            // -9999 means leave that edge unchanged. The width and height are measured from the
            // possibly-updated X and Y.
            if (x1 != -9999)
                origArea.X = x1;
            if (y1 != -9999)
                origArea.Y = y1;
            if (x2 != -9999)
                origArea.W = x2 - origArea.X;
            if (y2 != -9999)
                origArea.H = y2 - origArea.Y;
            SetOrigArea(in origArea);
        }

         /* Calculate the width of the button based on the size of the original button widht.
         * The idea is that if you make the window 200px wide, and the original width of
         * the button (eg close button) was at the right side of the window full width
         * then the button will be repositioned to the right, on the new window size.
         * PARAM #1: Original X pos of the button - not relative to Window either
         * PARAM #2: Original Width of button
         * PARAM #3: Original Width of parent
         * PARAM #4: New X Pos of the parent
         * PARAM #5: New Width of the parent  [ Whatever the value, we can calculate the scaling proportional to the parent's
         * original width and see how big it will be on screen now]
         * PARAM #6: Other values that we add to (e.g. the content pos of the window that moves) NB: This is POSITION ONLY
         * PARAM #7: Actual X position we calculated
         * PARAM #8: Actual width we calculated
         */
        void MWinButton_CalcActualXPosAndWidth(
            float origX,
            float origW,
            float parentOrigW,
            float parentActualX,
            float parentActualW,
            float parentExtraX,
            out float actualXOut, out float actualWOut) {
            /* General idea: Floats are percentage positions in the global tiermap 0.0f = window left, 0.5f = window centre, 1.0f = window right */
            float origXPerc = ((origX) / parentOrigW);
            // Despite its name this is the button's right edge as a fraction of the parent's
            // original width, not its width. E.g. origX 200, origW 50, parentOrigW 256 gives 0.781
            // and 0.977.
            float origWPerc = ((origX + origW) / parentOrigW);

            /* Once we've calculated these percentages we know where the centre of the button should be on screen
             * based on the current size of the window, so we reposition it (keep it the same top left second point though)
             * We get the new screen coords of the bottom right of the window, we subtract new top right of window
             * and we have scaled width hooray
             */
            float actualX = parentActualX + parentExtraX;
            float actualX2 = actualX;
            actualX += origXPerc * parentActualW;
            actualX2 += origWPerc * parentActualW;

            actualXOut = actualX;
            // The width is the difference of the two scaled edges, so a button flush with the
            // parent's right edge stays flush at any parent width.
            actualWOut = actualX2 - actualX;
        }

        /**
         * Don't call this! Only for the win to call, which calls this when x,y,w or h are changed.
         * Any changes will be immediately renedered to screen yo.
         */
        public void UpdateActualArea() {
            // Nothing is computed before textures exist, so _actualArea keeps its previous values
            // until then.
            if (_mwin == null || _mwin._textures == null) return;

            var commonValues = this.GetLayoutSettings();

            /* Buttons don't have "their own" actual positions, they just point to them, saves calculating
             * because they should be exactly the same.
             */

            if (_window != null) {
                // This is the plain offset within the window. The auto-resize branch below
                // overwrites it.
                _actualArea.X = _origArea.X + _window._actualArea.X + _window._extraPos.X;
            } else {
                _actualArea.X = _origArea.X;
            }
            if (_window != null) {
                _actualArea.Y = _origArea.Y + _window._actualArea.Y + _window._extraPos.Y;
            } else {
                _actualArea.Y = _origArea.Y;
            }

            /* Buttons don't have "their own" actual positions, they just point to them, saves calculating
             * because they should be exactly the same.
             *
             * Calculate the true area of the button on screen based on that parent's -> parent's (until null hit) original/new coords
             * adjust accordingly.
             * e.g. Original Window width is 256, original title bar button was near the right in its own position, now the window has
             * been expadned to 512 width, so the buttons need to move accordingly to be displayed near the edge again.
             */
            if (_window != null && _window._autoResizeOn && _window._origArea.W > 0) {
                MWinButton_CalcActualXPosAndWidth(
                    _origArea.X,
                    _origArea.W,
                    _window._origArea.W,
                    _window._actualArea.X,
                    _window._actualArea.W,
                    _window._extraPos.X,
                    out _actualArea.X, out _actualArea.W);
                // The hide and extra buttons keep their original height and only move
                // horizontally. A zero original window height would divide by zero, so it also
                // falls back to the original height.
                if (_window._origArea.H > 0 && this != _window.GetHideButton() && this != _window.GetExtraButton()) {
                    float origYPerc = ((_origArea.Y) / _window._origArea.H);
                    float origHPerc = ((_origArea.Y + _origArea.H) / _window._origArea.H);

                    _actualArea.Y = _window._actualArea.Y + _window._extraPos.Y;
                    _actualArea.Y += origYPerc * _window._actualArea.H;

                    float actualY2 = _window._actualArea.Y + _window._extraPos.Y;
                    actualY2 += origHPerc * _window._actualArea.H;
                    _actualArea.H = actualY2 - _actualArea.Y;
                } else {
                    _actualArea.H = _origArea.H;
                }

            } else /* Actual pos already calculated, the button isnt shifting about */ {
                _actualArea.W = _origArea.W;
                _actualArea.H = _origArea.H;
            }

            // A standard-height button is re-sized around its current vertical centre, so
            // stretching the window moves it but never changes its height beyond the GUI
            // narrow-screen ratio.
            if (_useStandardHeight) {
                float stdHeight = commonValues.DefaultButtonH * _mwin._window._yNarrowscreenRatioForGUI;
                if (_actualArea.H != stdHeight) {
                    float centreY = _actualArea.YCenter;
                    _actualArea.H = stdHeight;
                    _actualArea.Y = centreY - (_actualArea.H / 2.0f);
                }
            }

            // Buttons inside a window are never smaller than 2x2, which matches the floor in
            // SetOrigAreaWidthOrHeight. Isolated buttons skip this floor.
            if (_window != null) {
                if (_actualArea.W < 2) _actualArea.W = 2;
                if (_actualArea.H < 2) _actualArea.H = 2;
            }

            /* Update the crop area based on the actual area calculate above. It differs
           * in that it can also calculate the requirements for having window margins.
           * e.g. If you resize a window to be the size of the screen, with Window margins on
           * we don't want the window to be seen to be the size of the screen with its border just
           * outside the screen, so we want to crop this. Well crop isn't quite the right term, we
           * don't modify any textures, we just use a smaller area when rendering those textures.
           */
            _cropArea.CopyFrom(in _actualArea);

            /* If the button has enlarged features e.g. the scrollbar in the test app, then we want
             * the crop area to reflect these as well, otherwise the feature is just cropped in half */
            if (_backTexButNum >= 0 && _type != ButtonType.Panel && _type != ButtonType.Script) {
                if (_mwin._textures.GetTextureButtonExtraRenderSize(
                    _backTexButNum,
                    out float extraW, out float extraX, out float extraY)) {
                    // The first out value pads both left and right. The second pads the top, and
                    // the third only adds height below.
                    _cropArea.X -= extraW;
                    _cropArea.W += extraW * 2;

                    _cropArea.Y -= extraX;
                    _cropArea.H += (extraX) + (extraY); /* only extraY for the Y */
                }
            }

            if (_window != null) {
                float x1 = _window._actualArea.X;
                float y1 = _window._actualArea.Y;
                float x2 = _window._actualArea.X + _window._actualArea.W;
                float y2 = _window._actualArea.Y + _window._actualArea.H;
                // The margins apply only when the window draws a background texture button and is
                // smaller than the virtual screen on that axis. A full-screen window's border then
                // falls outside the crop.
                if (_window._useWindowMargins
                    && (_window._info.BackTexbutId ?? "").HasContent()) {
                    if (_window._origArea.W < _program._window.VirtualSize.W) {
                        x1 += commonValues.WindowCropXMargin;
                        x2 -= commonValues.WindowCropXMargin;
                    }
                    if (_window._origArea.H < _program._window.VirtualSize.H) {
                        y1 += commonValues.WindowCropYMargin;
                        y2 -= commonValues.WindowCropYMargin;
                    }
                }

                // The top is clipped before the bottom, so the bottom test uses the
                // already-shifted Y. The order matters.
                if (_cropArea.Y < y1) {
                    _cropArea.H -= (y1 - _cropArea.Y);
                    _cropArea.Y = y1;
                }
                if ((_cropArea.Y + _cropArea.H) > y2) {
                    _cropArea.H -= ((_cropArea.Y + _cropArea.H) - y2);
                }
                if (_cropArea.X < x1) {
                    // Width is reduced only while positive. A width already at or below zero is
                    // reset to zero below.
                    if (_cropArea.W > 0) _cropArea.W -= (x1 - _cropArea.X);
                    _cropArea.X = x1;
                }
                if ((_cropArea.X + _cropArea.W) > x2) {
                    if (_cropArea.W > 0) _cropArea.W -= ((_cropArea.X + _cropArea.W) - x2);
                }
            }
            // An area clipped to nothing is stored as exactly 0x0 so that later checks have a
            // single empty case.
            if (_cropArea.W <= 0 || _cropArea.H <= 0) {
                _cropArea.W = 0;
                _cropArea.H = 0;
            }

            /* Assignment of relative coordiantes to place text */
            if (_type == ButtonType.PushButton || _type == ButtonType.Text || _type == ButtonType.HorzScrollbar) {
                // Buttons with a background texture get a margin that grows with the original
                // width, not the actual width. E.g. a fixed 4 plus 0.05 of 200 gives 14.
                if (_backTexButNum >= 0 || _hasCustomBackTexbut) {
                    this._textXMargin = commonValues.TextXMargin + (commonValues.TextXMarginPerc * _origArea.W);
                } else {
                    this._textXMargin = commonValues.TextXMargin;
                }
            } else {
                this._textXMargin = commonValues.TextXMargin;
            }
            // Off-screen means fully outside the virtual screen on any side. A button only partly
            // outside still counts as on screen.
            this._onScreen = true;

            if ((_actualArea.Y + _actualArea.H) < 0) {
                this._onScreen = false;
            } else if (_actualArea.Y > _program._window.VirtualSize.H) {
                this._onScreen = false;
            } else if ((_actualArea.X + _actualArea.W) < 0) {
                this._onScreen = false;
            } else if (_actualArea.X > _program._window.VirtualSize.W) {
                this._onScreen = false;
            }

            // This must run last, because the type-specific handlers read the actual and crop
            // areas computed above.
            PositionUpdated();
        }

        internal virtual void PositionUpdated() {
            switch (this._type) {
                case ButtonType.Choice:
                    ChoicePositionUpdated();
                    break;
                case ButtonType.Panel:
                    PanelPositionUpdated();
                    break;
                case ButtonType.Pie:
                    PieUpdatePositions();
                    break;
            }

            PicturePositionUpdated();

            // Every position change asks for a redraw, so a caller never has to request one after
            // moving a button.
            this._mwin.RenderNeeded();
        }

        protected float GetAutoResizeScaleX() {
            if (_window != null) {
                return _window.GetAutoResizeScaleX();
            }
            return 1.0f;
        }
        protected float GetAutoResizeScaleY() {
            if (_window != null) {
                return _window.GetAutoResizeScaleY();
            }
            return 1.0f;
        }

        /**
         * Don't call this! Use thw window's SetShow method instead.
         * Sets whether or not the button should be shown, and should be
         * rendered by Master Render.
         */
        internal void Hide() {
            /* If the button was active change it and make it not */
            if (_active)
                Deactivate();
            if (_shown) {
                _shown = false;
                _mwin.RenderNeeded();
            }
        }

        /**
         * Set this button as the "Escape" button for the parent window.
         * I.e. whenever the escape key is pressed on the window, this button
         * will be called.
         */
        internal bool SetEscapeButtonForParentWindow() {
            if (this._window == null) { Log.Error("No parent"); return false; }

            this._window.SetEscapeButton(this);
            return true;
        }
        /**
         * Set this button as the "Default" button for the parent window.
         *
         * I.e. Upon the user pressing ENTER with the parent window focused
         * the button's callback will be called.
         */
        internal bool SetDefaultButtonForParentWindow() {
            if (this._window == null) { Log.Error("No parent"); return false; }
            this._window.SetDefaultButton(this);
            return true;
        }

        /**
         * Windows have a special button that gets focus upon initial creation.
         */
        internal bool SetFocusButtonForParentWindow() {
            if (this._window == null) { Log.Error("No parent"); return false; }
            this._window.SetFocusButton(this);
            return true;
        }

        /**
         * Is this button the escape button of its parent window?
         */
        internal bool IsEscapeButtonOfParentWindow() {
            if (_window == null) {
                Log.Error("No parent"); return false;
            }
            if (_window.GetEscapeButton() == this)
                return true;
            else
                return false;
        }
        internal bool IsDefaultButtonOfParentWindow() {
            if (this._window == null) { Log.Error("No parent"); return false; }
            if (this._window.GetDefaultButton() == this)
                return true;
            else
                return false;
        }
        internal bool IsFocusButtonOfParentWindow() {
            if (this._window == null) { Log.Error("No parent"); return false; }
            if (this._window.GetFocusButton() == this)
                return true;
            else
                return false;
        }

        internal bool IsHideButtonOfParentWindow() {
            if (this._window == null) { Log.Error("No parent"); return false; }
            if (GetWindow().GetHideButton() == this)
                return true;
            else
                return false;
        }
        internal bool IsExtraButtonOfParentWindow() {
            if (this._window == null) { Log.Error("No parent"); return false; }
            if (this._window.GetExtraButton() == this)
                return true;
            else
                return false;
        }

        //. Get the maximum x1 and x2 that the text can use as boundaries for the text (taking margin into account).
        public void GetTextXLimits(out float x1/* OUT */, out float x2/* OUT */, float marginToUse) {
            // A negative margin means use the button's own computed _textXMargin.
            if (marginToUse >= 0) {
                x1 = _actualArea.X + marginToUse;
                x2 = _actualArea.X + _actualArea.W - marginToUse;
            } else {
                x1 = _actualArea.X + _textXMargin;
                x2 = _actualArea.X + _actualArea.W - _textXMargin;
            }
            var commonValues = GetLayoutSettings();
            if (_type == ButtonType.Checkbox) {
                /* Shrink the boundaries so the text is not drawn on top of this window feature */
                x2 -= (commonValues.CheckTextXGap + commonValues.CheckW);
                x2 -= (commonValues.CheckTextXGap + commonValues.CheckW);
            }
            /* Force the text to be the same distance from each side, is beneficial for bitmap fonts with lots of blank
             * space around the outisde for some reason.
             */
            float left_diff = x1 - _actualArea.X;
            float right_diff = (_actualArea.X + _actualArea.W) - x2;
            if (left_diff > right_diff) {
                x2 = (_actualArea.X + _actualArea.W) - left_diff;
            } else if (right_diff > left_diff) {
                x1 = _actualArea.X + right_diff;
            }
        }

        /**
         * Set the type of this button.
         * PARAM #1: The type of button to set it to
         */
        internal bool SetType(ButtonType type) {
            // Types outside 0..NumButtonTypes-1 are rejected and the type is left Unset rather
            // than keeping its old value.
            if (type < 0 || type >= (ButtonType)NumButtonTypes) {
                Log.Error("Invalid Type: " + type.ToString());
                this._type = ButtonType.Unset;
                return false;
            }
            this._type = type;

            return true;
        }

        /* Set fonts */
        internal bool SetFont(string fontId) {
            // An empty id falls back to the default font but still returns false, so callers can
            // see it failed.
            if (string.IsNullOrEmpty(fontId)) {
                Log.Error("Font id is empty");
                SetFont("MWIN_FONT_DEFAULT");
                return false;
            }
            this._fontId = fontId;
            if (fontId.Equals("MWIN_FONT_DEFAULT")) {
                // -1 stands for the default font and -2 for no font. Lookups that fail never leave
                // a negative number from the lookup, because they recurse to the default.
                _fontNum = -1;
            } else if (fontId.Equals("MWIN_FONT_NONE")) {
                this._fontNum = -2;
            } else {
                this._fontNum = _mwin._fonts.GetFontNumFromID(fontId, false);
                if (_fontNum < 0) {
                    // A missing font named "main" in any case is only a warning, and the call
                    // reports success through the default font.
                    if (fontId.IsCaseInsensitive("Main")) {
                        Log.Warning("User font " + fontId + " not found. Using default.");
                        return SetFont("MWIN_FONT_DEFAULT");
                    }
                    Log.Error("User font " + fontId + " not found. Using default.");
                    SetFont("MWIN_FONT_DEFAULT");
                    return false;
                }
            }
            return true;
        }

        public bool CopyTextStylesFromOtherButton(Button b) {
            if (b == null) {
                Log.ErrorDoesNotExist(null);
                return false;
            }

            // Only style fields are copied, not the text, colour or size. The font is resolved
            // again through SetFont, so a missing font falls back to the default.
            _textColour = b._textColour;
            _hasTextColour = b._hasTextColour;
            this._textAlign = b._textAlign;

            this._textXMargin = b._textXMargin;

            this._textScaleX = b._textScaleX;
            this._textScaleY = b._textScaleY;
            this.SetFont(b._fontId);

            return true;
        }

        public void SetText(string text) {
            // Plain text clears the language-token flag, so a later language refresh will not
            // overwrite it.
            this._hasLang = false;
            DoSetText(0, text);
        }
    }
}

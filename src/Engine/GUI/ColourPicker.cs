/*
 * Implements an HSV colour picker as a button with three stacked horizontal scrollbars for hue
 * (0–359), saturation (0–1) and value (0–1), each drawn over a 360x32 texture that shows the
 * colours that slider can reach. Data flows two ways and meets in UpdateFromCurrentValues.
 * Scrollbar changes go through ScrollbarsCallback and UpdateFromScrollbars into _hsv. External RGB
 * input goes through Set and UpdatePartsFromValue, which moves the scrollbars.
 * UpdateFromCurrentValues repaints the textures, writes the RGB result to any registered variable
 * and fires a callback. The hue table and pixel buffers are only filled by CreateGraphicsObjects,
 * so painting is skipped until the window is on.
 */
#nullable enable annotations
using Microsoft.Xna.Framework;
using System;

namespace Engine.GUI {
    /// <summary>
    /// A colour picker consisting with three horizontal scrollbars for H, S, and V.
    /// A current colour preview as button background.
    /// </summary>
    public class ColourPicker : Button {

        // HSV.
        // https://en.wikipedia.org/wiki/HSL_and_HSV
        ColourHSV _hsv = new ColourHSV(180f, 1f, 1f);

        // Textures each containing a full row scrollbar background.
        MWinColourPixelRGB[] _texDatas = new MWinColourPixelRGB[3];
        /// <summary>
        /// One GPU texture per slider row. An entry is null if its creation failed or after
        /// DestroyGraphicsObjects, and Render then skips drawing that row's background.
        /// </summary>
        Texture?[] _colourSbTexs = new Texture?[3];
        /// <summary>
        /// The width of 360 gives one pixel column per whole hue degree, so column w of the hue row
        /// uses _colourHues[w].
        /// </summary>
        const int COLOUR_TEX_W = 360;
        const int COLOUR_TEX_H = 32;

        // Horizontal scrollbars.
        HorzScrollbar?[] _scrollbars = new HorzScrollbar?[3];

        /// <summary>
        /// Lookup table where entry i is hue i at full saturation and value. It is filled in
        /// CreateGraphicsObjects and indexed by the truncated hue when the rows are repainted.
        /// </summary>
        ColourRGB[] _colourHues = new ColourRGB[COLOUR_TEX_W];

        /// <summary>
        /// Delegate run by the CallUpdateVarCallback override in place of the registered-variable
        /// path. It is set through SetColourAndUpdateCallback.
        /// </summary>
        ColourPickerUpdateVarCallback _colourPickerUpdateVarCallback;

        /// <summary>
        /// Builds the button, then sets up empty pixel buffers, so the Length &gt; 0 check in
        /// UpdateFromCurrentValues skips painting until real buffers exist.
        /// </summary>
        public ColourPicker(MWin mw, string id, Group? parent, string? texbutId, string text, float x, float y, float w, float h) : 
                            base(mw, id, parent, ButtonType.ColourPicker, texbutId, text, x, y, w, h) {
            for (int i = 0; i < 3; i++) {
                _scrollbars[i] = null;
                _texDatas[i] = new MWinColourPixelRGB();
            }
            // Reset creates scrollbars and graphics only when the window is on. The next call
            // covers scrollbar creation either way, and it also reads the scrollbar positions back
            // into _hsv.
            Reset();
            CreateScrollbarsIfNeeded();
        }

        public override void Reset() {
            _setup = true;
            // With the window off, nothing is created here and only the HSV fields below change.
            if (_mwin.IsOn()) {
                CreateScrollbarsIfNeeded();
                CreateGraphicsObjects();
            }

            // Set after CreateScrollbarsIfNeeded, which reads the old scrollbar positions back.
            _hsv.H = 180f;
            _hsv.S = 0.5f;
            _hsv.V = 0.5f;

            // Without scrollbars there is nothing to move or repaint, so the new HSV value just
            // waits in _hsv.
            if (_scrollbars[0] != null) {
                // Moves the scrollbars to the values set just above and refreshes the colour rows.
                UpdatePartsFromValue();
            }
        }

        /// <summary>
        /// Runs the base setup first. A failed texture stops the loop and returns false, and
        /// textures made before it stay assigned.
        /// </summary>
        internal override bool CreateGraphicsObjects() {
            if (!base.CreateGraphicsObjects())
                return false;

            for (int i = 0; i < 3; i++) {
                int w = COLOUR_TEX_W;
                int h = COLOUR_TEX_H;
                // The width and height are passed by ref, but the pixel buffers below are still
                // sized from the constants.
                _colourSbTexs[i]            = new Texture(_program, null);
                bool ok                     = _colourSbTexs[i].CreateEmptyTexture(ref w, ref h, true);
                if (!ok) {
                    _colourSbTexs[i] = null;
                    return false;
                }
            }

            // Fills the hue table once. Under standard HSV, entry 0 is red, 120 is green and 240
            // is blue.
            for (int i = 0; i < COLOUR_TEX_W; i++) {
                ColourHSV h = new ColourHSV(i, 1f, 1f);
                _colourHues[i] = h.ToColourRGB();
            }
            // Allocates 360*32 = 11520 pixels per row, replacing the empty constructor buffers so
            // that painting can now happen.
            for (int j = 0; j < 3; j++) {
                _texDatas[j] = new MWinColourPixelRGB();
                _texDatas[j].ColorData = new Color[COLOUR_TEX_W*COLOUR_TEX_H];
            }

            // Paints the initial rows from the current _hsv without firing the user callback.
            UpdateFromCurrentValues(false);
            return true;
        }

        /// <summary>
        /// Releases the textures and drops the pixel buffers. Until CreateGraphicsObjects runs
        /// again, UpdateFromCurrentValues finds null entries and skips painting.
        /// </summary>
        internal override void DestroyGraphicsObjects() {
            for (int i= 0; i<3;i++) {
                if (_colourSbTexs[i] != null) {
                    _colourSbTexs[i]?.Destroy();
                    _colourSbTexs[i] = null;
                }
            }
            for (int i = 0; i < 3; i++) {
                if (_texDatas[i] != null) {
                    _texDatas[i].ColorData = null;
                    _texDatas[i] = null;                    
                }
            }

            base.DestroyGraphicsObjects();
        }
        
        /// <summary>
        ///  Create scrollbars for H,S and V.
        /// </summary>
        public bool CreateScrollbarsIfNeeded() {
            // Scrollbars are only built when the window has its texture set. Otherwise all three
            // are cleared, and UpdateFromScrollbars below logs an error and leaves _hsv unchanged.
            if (_mwin != null && _mwin._textures != null) {
                for (int i = 0; i < 3; i++) {
                    if (_scrollbars[i] == null) {
                        // The ids are Colour_HS_0, Colour_HS_1 and Colour_HS_2, one per HSV
                        // component.
                        string id = "Colour_HS_" + i.ToString();
                        // Each scrollbar starts with the picker's whole area. PositionUpdated then
                        // splits that area into three rows.
                        _scrollbars[i] = new HorzScrollbar(
                                        _mwin, id, _group, "MWIN_TEXBUT_NONE", null,
                                        _origArea.X, _origArea.Y, _origArea.W, _origArea.H);
                        if (i == 0) {
                            // The hue range stops at 359 so that the position, once truncated,
                            // always indexes the 360-entry hue table. Saturation and value use 0
                            // to 1.
                            _scrollbars[i]?.SetValues(0f, 359f, -1f, -1f);
                        } else {
                            _scrollbars[i]?.SetValues(0f, 1f, -1f, -1f);
                        }
                        _scrollbars[i]._owner = this;
                        // The row index i is passed as the first user value, and
                        // ScrollbarsCallback uses it to look up the scrollbar.
                        _scrollbars[i]?.SetCallback(ScrollbarsCallback, i, 0, false);
                        _scrollbars[i]?.SetTransparency(0.6f);
                    }
                }
                // Lays out scrollbars that already existed as well as new ones.
                PositionUpdated();
            } else {
                for (int i = 0; i < 3; i++) {
                    _scrollbars[i] = null;
                }
            }

            // Pulls the scrollbar positions into _hsv without a callback. Existing scrollbars
            // therefore win over whatever _hsv held before.
            UpdateFromScrollbars(false);
            return true;
        }

        //--//#region InputRGBOutputHS
        /// <summary>
        /// Set to new value.
        /// </summary>
        /// <param name="col"> RGB input value to be converted and set to internal HSV value.</param>
        public void Set(in ColourRGB col, bool callCb = false) {
            // Converts to HSV and only moves the scrollbars and repaints when the value differs.
            // The registered variable is written either way.
            ColourHSV h = col.ToColourHSV();
            if (!h.Is(_hsv)) {
                _hsv.CopyFrom(h);
                UpdatePartsFromValue();
            }
            UpdateVar();
            // With callCb and a registered callback, the change is reported as a finished (not
            // dragging) edit. Otherwise only the update-variable path runs.
            if (callCb && HasCallback()) {
                CallbackInfo cbInfo = FillCallbackInfo();
                cbInfo.ColourDragging = false;
                CallCallback(cbInfo);
            } else {
                CallUpdateVarCallbackWithChecks();
            }
        }
        /// <summary>
        /// Alpha is dropped, since the picker holds only RGB.
        /// </summary>
        public void Set(in ColourRGBA col, bool callCb = false) {
            ColourRGB c = new ColourRGB(col.R, col.G, col.B);
            Set(c, callCb);            
        }

        /// <summary>
        /// The callback is stored only after the colour is set, so it is reached by later updates,
        /// not by this one.
        /// </summary>
        public void SetColourAndUpdateCallback<T>(T sel, ColourPickerUpdateVarCallback cb) {
            SetColourGeneric(sel, false);
            _colourPickerUpdateVarCallback = cb;
        }
        internal override void CallUpdateVarCallback() {
            // This skips the registered var when calling, and just uses the designated callback.
            _colourPickerUpdateVarCallback?.Invoke(this);
        }
        /// <summary>
        /// Chooses an overload by runtime type, boxing through object so the generic value can be
        /// cast. Types other than ColourRGB and ColourRGBA are only logged.
        /// </summary>
        private void SetColourGeneric<T>(T sel, bool callCallback) {
            if (sel.GetType() == typeof(ColourRGB)) {
                ColourRGB colRGB = (ColourRGB)(object)sel;
                this.Set(colRGB, callCallback);
            } else if (sel.GetType() == typeof(ColourRGBA)) {
                ColourRGBA colRGBA = (ColourRGBA)(object)sel;
                this.Set(colRGBA, callCallback);
            } else {
                Log.Error($"Unsupported type:{sel.GetType()}");
            }
        }

        /// <summary>
        /// Pass null to clear link.
        /// </summary>
        public void RegisterVariable(ColourRGBHolder? regVar) {
            // Passing null unlinks the variable and leaves the colour alone. A non-null variable
            // is linked and its current value is pulled in straight away.
            if (regVar == null) {
                RegisterColourRGBVariable(null);
            } else {
                RegisterColourRGBVariable(regVar);
                Set(regVar.Value);
            }
        }

        /// <summary>
        /// Pushes the picker's colour out to the linked variable, and only when that variable is of
        /// RGB type and present.
        /// </summary>
        public void UpdateVar() {
            if (_regVar.VarType != RegVarType.ColourRGB)
                return;

            if (_regVar.ColourRgbVar == null)
                return;

            _regVar.ColourRgbVar.Value = _hsv.ToColourRGB();
         }

        /// <summary>
        /// Pulls the linked variable's colour in through Set, which also moves the scrollbars when
        /// the value differs.
        /// </summary>
        public void UpdateFromRegisteredVariable(bool callCallback = false) {
            if (_regVar.VarType != RegVarType.ColourRGB)
                return;

            if (_regVar.ColourRgbVar == null)
                return;

            Set(_regVar.ColourRgbVar.Value, callCallback);
        }

        /// <summary>
        /// Each getter converts the stored HSV to RGB on every call. Nothing is cached.
        /// </summary>
        public ColourRGB GetCopy() {
            return _hsv.ToColourRGB();
        }
        public void Get(out ColourRGB col) {
            col = _hsv.ToColourRGB();
        }
        /// <summary>
        /// Only R, G and B are written, so the caller's alpha is kept.
        /// </summary>
        public void Get(ref ColourRGBA col) {
            ColourRGB c = _hsv.ToColourRGB();
            col.R = c.R;
            col.G = c.G;
            col.B = c.B;
        }
        //--//#endregion InputRGBOutputHS

        internal override void Activate() {
            base.Activate();
        }

        /// <summary>
        /// The child scrollbars are deactivated before the picker itself, so none keeps a
        /// highlight.
        /// </summary>
        internal override void Deactivate() {
            for (int i = 0; i < 3; i++) {
                if (_scrollbars[i] != null) {
                    _scrollbars[i]?.Deactivate();
                }
            }
            base.Deactivate();
        }
        
        /// <summary>
        /// Stacks the rows with 2 units between them. Example: with height 100, each row is
        /// (100-4)/3 = 32 high, at offsets 0, 34 and 68.
        /// </summary>
        internal override void PositionUpdated() {
            float spacing   = 2;
            float y_add     = (_origArea.H-spacing*2)/3;
            float y         = _origArea.Y;
            for (int i = 0; i < 3; i++) {
                if (_scrollbars[i] != null) {
                    _scrollbars[i]?.SetOrigArea(new Dimension(
                                    _origArea.X, y,
                                    _origArea.W, y_add));
                    y += spacing + y_add;
                }
            }
        }

        /// <summary>
        /// Draws the picker background, then for each row its colour texture fitted to the
        /// scrollbar's actual area, then the scrollbar on top. RenderNoPrepare is used because this
        /// method already prepared the render state.
        /// </summary>
        internal override void Render() {
            if (_mwin == null || _mwin._textures == null)
                return;

            if (!PrepareForRender())
                return;

            RenderNormalBack(GetRenderState());

            for (int i = 0; i < 3; i++) {
                if (_scrollbars[i] != null) {
                    if (_colourSbTexs[i] != null) {
                        _colourSbTexs[i]?.SetPosition(_scrollbars[i].GetActualAreaReference());
                        _colourSbTexs[i]?.Draw();
                    }
                    _scrollbars[i]?.RenderNoPrepare();
                }
            }

            RestoreAfterRender();
        }

        /// <summary>
        /// Any one scrollbar changing re-reads all three and forces the repaint and callback path.
        /// </summary>
        public void ScrollbarsCallback(MWin mwinp, CallbackInfo ci, 
                                         int UserData1, int userData_2) {
            if (_scrollbars[UserData1] == null) {
                return;
            }
            UpdateFromScrollbars(true);
        }

        //--//#region InputHandling
        internal override bool HandleMouseButtonPressed(sbyte button, bool down, byte fromMove, bool fromTapEnd) {
            // Every scrollbar gets the press, with no early exit, and the event counts as used if
            // any of them consumed it.
            if (!ShouldHandleMouseButtonPressed(button, down, fromMove)) {
                return false;
            }
            // On mobile, we don't get a mouse move call to set up the button status per scrollbar.
            // In the buttons own HandleMousePress etc. it gets called by HandleMouseHover.
            if (Platform.IsMobile()) {
                // Sets each scrollbar's hover and active state before the press is forwarded.
                HandleMouseMove();
            }
            bool consumedEvent = false;
            for(int i=0; i<3;i++) {
                if (_scrollbars[i] != null) {
                    if (_scrollbars[i]?.HandleMouseButtonPressed(button, down, fromMove, fromTapEnd)??false) {
                        consumedEvent= true;
                    }
                }
            }
            
            return consumedEvent;
        }
        /// <summary>
        /// Passes the cancel to every existing scrollbar.
        /// </summary>
        internal override void HandleMouseButtonPressCanceled() {
            for (int i = 0; i < 3; i++) {
                if (_scrollbars[i] != null) {
                    _scrollbars[i]?.HandleMouseButtonPressCanceled();
                }
            }
        }

        /// <summary>
        /// As with presses, every scrollbar sees the wheel event and the result is true if any used
        /// it.
        /// </summary>
        internal override bool HandleMouseWheel(float linesToScroll) {
            if (!ShouldHandleMouseWheel()) {
                return false;
            }
            bool consumedEvent = false;
            for (int i = 0; i < 3; i++) {
                if (_scrollbars[i] != null) {
                    if (_scrollbars[i]?.HandleMouseWheel(linesToScroll)??false) {
                        consumedEvent = true;
                    }
                }
            }
            return consumedEvent;
        }


        /// <summary>
        /// Finds the hovered scrollbar (the last match wins) and the dragging one, and mirrors
        /// whether any drag is running into _dragging.
        /// </summary>
        internal override bool HandleMouseMove() {
            if (_window == null) {
                return false;
            }

            int hoveringScrollbar = -1;
            for (int i = 0; i < 3; i++) {
                if (_scrollbars[i] != null && _mwin != null) {
                    if (_mwin.IsMouseViewportCursorInArea(_scrollbars[i]._actualArea)) {
                        hoveringScrollbar = i;
                    }
                }
            }
            _dragging = 0;
            int draggingScrollbar = -1;
            for (int i = 0; i < 3; i++) {
                if (_scrollbars[i] != null && _scrollbars[i].IsDragging()) {
                    _dragging = 1;
                    draggingScrollbar = i;
                }
            }
            // Deactivate scrollbars which are active but no longer hovering.
            // We currently don't reset the active status on mouse up. Should otherwise see
            // a partial button highlight on scrollbars.
            if (draggingScrollbar < 0) {
                for (int i = 0; i < 3; i++) {
                    if (_scrollbars[i] != null) {
                        if (i != hoveringScrollbar) {
                            if (_scrollbars[i].IsActive()) {
                                if (!IsDragging()) {
                                    _scrollbars[i].Deactivate();
                                }
                            }
                        }
                    }
                }
            }
            // A dragging scrollbar takes priority over hover, so a drag keeps following the mouse
            // after the cursor leaves its row.
            if (draggingScrollbar >= 0) {
                _scrollbars[draggingScrollbar].HandleMouseMove();
                return true;
            } else if (hoveringScrollbar >= 0) {
                if (!_scrollbars[hoveringScrollbar].IsActive()) {
                    _scrollbars[hoveringScrollbar].Activate();
                }
                _scrollbars[hoveringScrollbar].HandleMouseMove();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Focus is kept if any scrollbar asks for it.
        /// </summary>
        internal override bool KeepFocusOnMouseMove() {
            for (int i = 0; i < 3; i++) {
                if (_scrollbars[i] != null) {
                    if (_scrollbars[i]?.KeepFocusOnMouseMove()??false)
                        return true;
                }
            }
            return false;
        }

        
        /// <summary>
        /// Key presses are never handled here.
        /// </summary>
        internal override bool HandleKeyDown(Key key) {
            return false;
        }
        //--//#endregion InputHandling

        public void UpdateFromScrollbars(bool callCallback) {
            if (_mwin == null) {
                return;
            }
            if (_scrollbars[0] == null || _scrollbars[1] == null || _scrollbars[2] == null) {
                Log.Error("No scrollbars");
                return;
            }
            float prevH = _hsv.H;
            float prevS = _hsv.S;
            float prevV = _hsv.V;
            _hsv.H = _scrollbars[0].GetPosFloat();
            _hsv.S = _scrollbars[1].GetPosFloat();
            _hsv.V = _scrollbars[2].GetPosFloat();

            // Hue is clamped to 0–359 so the index into the 360-entry table stays in range.
            // Saturation and value are used as read.
            if (_hsv.H < 0f)
                _hsv.H = 0f;
            if (_hsv.H > 359f)
                _hsv.H = 359f;

            if ((_hsv.H != prevH || _hsv.S != prevS || _hsv.V != prevV) || callCallback) {
                UpdateFromCurrentValues(callCallback);
            }
        }

        /// <summary>
        /// Primary function to update colour textures and current value according to internal hsv value.
        /// Call when values changed or set otherwise from outside.
        /// Normally a slider is clicked but only "drag end" calls the cb.
        /// </summary>
        public void UpdateFromCurrentValues(bool callCallback) {
            // Repaints all three slider textures from _hsv, writes the linked variable, then fires
            // either the user callback or the update-variable path.
            if (_mwin == null) {
                return;
            }
            MWin.LayoutSettings lay = GetLayoutSettings();
            MWin.Settings setting   = _mwin._settings;
            int h_border            = lay.ColourBorderW;
            int v_border            = lay.ColourBorderH;

            // The saturation row runs from a grey at the current value on the left to the pure hue
            // on the right.
            ColourRGB middleGrey    = new ColourRGB(_hsv.V, _hsv.V, _hsv.V);
            // The hue is truncated, so 200.7 uses table entry 200.
            int currentColourHIndex = (int)_hsv.H;
            ColourRGB colourRgb_h   = _colourHues[currentColourHIndex];
            // This is the current hue at the current saturation with full value. Example: hue red
            // (1,0,0) with S = 0.5 gives (1, 0.5, 0.5).
            float s_r               = 1f - _hsv.S + _hsv.S * _colourHues[currentColourHIndex].R;
            float s_g               = 1f - _hsv.S + _hsv.S * _colourHues[currentColourHIndex].G;
            float s_b               = 1f - _hsv.S + _hsv.S * _colourHues[currentColourHIndex].B;

            ColourRGB colourBgSByv2 = new ColourRGB(0, 0, 0);
            ColourRGB colourRgb_v2  = new ColourRGB(s_r, s_g, s_b);

            for (int i = 0; i < 3; i++) {
                if (_texDatas[i] != null && _texDatas[i].ColorData != null && _texDatas[i].ColorData.Length > 0) {
                    for (int w = 0; w < COLOUR_TEX_W; w++) {
                        // The blend factor runs from 0 at column 0 to 1 at column 359. The byte
                        // casts below truncate, so full intensity gives 255.
                        float h_mul = 1f*w/359;
                        float h_mul_inv = 1f-h_mul;
                        for (int h = 0; h < COLOUR_TEX_H; h++) {
                            // Row-major index: pixel (w, h) sits at h*360 + w.
                            int idx = h * COLOUR_TEX_W + w;
                            // Alpha
                            _texDatas[i].ColorData[idx].A = 255;
                            // Borders
                            if ((h_border > 0 && (w < h_border || w >= (COLOUR_TEX_W - h_border))) ||
                                (v_border > 0 && (h < v_border || h >= (COLOUR_TEX_H - v_border)))) {
                                    // Border pixels use the configured border colour in every row.
                                    // Example: a border width of 2 covers columns 0, 1, 358 and
                                    // 359.
                                    _texDatas[i].ColorData[idx].R = (byte)(setting.ColourBorderCol.R * 255);
                                    _texDatas[i].ColorData[idx].G = (byte)(setting.ColourBorderCol.G * 255);
                                    _texDatas[i].ColorData[idx].B = (byte)(setting.ColourBorderCol.B * 255);
                            } else if (i == 0) {
                                // 1/3 Plain Hues
                                _texDatas[i].ColorData[idx].R = (byte)(_colourHues[w].R * 255);
                                _texDatas[i].ColorData[idx].G = (byte)(_colourHues[w].G * 255);
                                _texDatas[i].ColorData[idx].B = (byte)(_colourHues[w].B * 255);
                            } else if (i == 1) {
                                // 2/3 Gradient left grey right Hue.
                                _texDatas[i].ColorData[idx].R = (byte)(((middleGrey.R*h_mul_inv + colourRgb_h.R*h_mul)*255));
                                _texDatas[i].ColorData[idx].G = (byte)(((middleGrey.G*h_mul_inv + colourRgb_h.G*h_mul)*255));
                                _texDatas[i].ColorData[idx].B = (byte)(((middleGrey.B*h_mul_inv + colourRgb_h.B*h_mul)*255));
                            } else {
                                // 3/3 Gradient left black right saturated hue.
                                _texDatas[i].ColorData[idx].R = (byte)(((colourBgSByv2.R*h_mul_inv + colourRgb_v2.R*h_mul)*255));
                                _texDatas[i].ColorData[idx].G = (byte)(((colourBgSByv2.G*h_mul_inv + colourRgb_v2.G*h_mul)*255));
                                _texDatas[i].ColorData[idx].B = (byte)(((colourBgSByv2.B*h_mul_inv + colourRgb_v2.B*h_mul)*255));
                            }
                        }
                    }
                    // The upload is guarded per row, so one failing texture is logged and the
                    // other rows still update.
                    try {
                        if (_colourSbTexs[i] != null && _colourSbTexs[i].IsOk()) {
                            _colourSbTexs[i].Texture2D.SetData(_texDatas[i].ColorData);
                        }
                    } catch (Exception e) {
                        Log.Exception(e, $"Col {i}");
                    }
                }
            }
            // The variable is written after painting, so it always matches the value the textures
            // show.
            UpdateVar();
            if (callCallback && HasCallback()) {
                CallbackInfo ci = FillCallbackInfo();
                ci.ColourDragging = false;  // Instantaneous
                // ColourDragging is true while any scrollbar is mid-drag, which tells receivers a
                // live change from a finished one.
                for (int i=0;i<3;i++) {
                    if (_scrollbars[i].IsDragging()) {
                        ci.ColourDragging = true;
                    }
                }
                CallCallback(ci);
                return;
            } else {
                // Upon changing a value without making a CbInfo, call this.
                CallUpdateVarCallbackWithChecks();
            }
        }

        /// <summary>
        /// Moves all three scrollbars to the stored HSV components and then repaints once.
        /// </summary>
        public void UpdatePartsFromValue() {
            if (_scrollbars[0] != null) {
                _scrollbars[0]?.SetPos(_hsv.H, false);
            }
            if (_scrollbars[1] != null) {
                _scrollbars[1]?.SetPos(_hsv.S, false);
            }
            if (_scrollbars[2] != null) {
                _scrollbars[2]?.SetPos(_hsv.V, false);
            }
            UpdateFromCurrentValues(false);
        }
        /// <summary>
        /// Overload that takes the target picker as the third user value and forwards to it. A null
        /// target is ignored.
        /// </summary>
        public void ScrollbarsCallback(MWin mwinp, CallbackInfo ci, int UserData1, int userData_2, object? userData_3) {
            if (userData_3 == null)
                return;
            ((ColourPicker)userData_3).ScrollbarsCallback(mwinp, ci, UserData1, userData_2);
        }

        /// <summary>
        /// Signature for the replacement update callback, which receives the picker so it can read
        /// the colour.
        /// </summary>
        public delegate void ColourPickerUpdateVarCallback(ColourPicker picker);

        /// <summary>
        /// Holds one row's pixel buffer as an XNA Color array. It is empty until
        /// CreateGraphicsObjects sizes it to 360x32.
        /// </summary>
        public class MWinColourPixelRGB { // Uses xna color for speed.
            public Color[] ColorData = new Color[0];
            public MWinColourPixelRGB() {
            
            }
        }
    }
}

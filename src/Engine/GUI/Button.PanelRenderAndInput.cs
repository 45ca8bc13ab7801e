/*===================================================================
  Part of module: GUI - On screen buttons that may be clicked on. 

GUI or HUD. The windows and buttons that the user clicks on to select an option or make a decision.

This part holds the panel button: a box which displays a number of lines of text, with an optional sidebar
for scrolling.

===================================================================*/
using System;


namespace Engine.GUI
{
    public partial class Button
    {
        void PanelUpdateFromRegisteredVariable(sbyte callCallback)
        {
            if (_type != Button.ButtonType.Panel)
            {
                return;
            }
            switch (_regVar.VarType)
            {
                case Button.RegVarType.Int:
                    this.PanelSetPos((int)_regVar.IntVar, callCallback, 0);
                    break;

                case Button.RegVarType.Short:
                    this.PanelSetPos(_regVar.ShortVar, callCallback, 0);
                    break;

                case Button.RegVarType.Ushort:
                    this.PanelSetPos(_regVar.UShortVar, callCallback, 0);
                    break;

                case Button.RegVarType.SByte:
                    this.PanelSetPos(_regVar.SByteVar, callCallback, 0);
                    break;

                case Button.RegVarType.Byte:
                    this.PanelSetPos((byte)_regVar.ByteVar, callCallback, 0);
                    break;
            default:
                break;
            }
        }
        void PanelPositionUpdated()
        {
            //Called after the current position has been changed.
            PanelUpdateNumPerPageVar(-99);
            EnsureDisplayPosOk();
        }
        void PanelUpdateNumPerPageVar(int numPerPage)
        {
            MWin.LayoutSettings ls = GetLayoutSettings();

            //If the number of item displayed per page has not been set but the variable has been then use the register variable.
            if (numPerPage == -99 && _panelInfo.numPerPageStd == 0 && _panelInfo.numPerPage > 0)
            {
                PanelGetSidebarDimensions();
                return;
            }

            //Determine the number of displayed lines in the panel.
            if (numPerPage > 0)
            {
                // Setting numPerPageStd to 0 marks the count as explicit, so later -99 calls keep
                // it instead of deriving it from the height.
                _panelInfo.numPerPageStd = 0;
                _panelInfo.numPerPage = numPerPage;
                PanelGetSidebarDimensions();
                return;
            }

            //Working off a standard.
            if (ls.DefaultButtonH <= 0)
            {
                Log.Error("No default button height");
                return;
            }
            if (numPerPage != -99)
            {
                // A negative or zero argument selects a standard by its magnitude, so -2 stores
                // standard 2. With -99 the stored standard is reused.
                _panelInfo.numPerPageStd = -numPerPage;
            }

            if (_window != null && _window._autoResizeOn)
            {
                if (_panelInfo.numPerPageStd == 2)
                {
                    // Standard 2 packs rows at two thirds of the default button height, so more
                    // fit. With H 600, DefaultButtonH 60 and a ratio of 1 that gives 600 / 39.6 =
                    // 15 rows, where standard 1 gives 10.
                    _panelInfo.numPerPage = (int)(_actualArea.H / _program._window._yNarrowscreenRatioForGUI
                            / (ls.DefaultButtonH * 0.66f));
                }
                else if (_panelInfo.numPerPageStd == 3)
                {
                    // Standard 3 makes rows taller by dividing the height by 0.66. With H 600 and
                    // DefaultButtonH 60 that gives 600 / 90.9 = 6 rows.
                    _panelInfo.numPerPage = (int)(_actualArea.H / _program._window._yNarrowscreenRatioForGUI
                            / (ls.DefaultButtonH / 0.66f));
                }
                else
                {
                    // Any other standard uses one default button height per row. The narrow screen
                    // ratio is divided out first so the row count matches the unscaled layout.
                    _panelInfo.numPerPage = (int)(_actualArea.H / _program._window._yNarrowscreenRatioForGUI
                            / ls.DefaultButtonH);
                }
            }
            else
            {
                if (_panelInfo.numPerPageStd == 2)
                {
                    _panelInfo.numPerPage = (int)(_actualArea.H / (ls.DefaultButtonH * 0.66f));
                }
                else if (_panelInfo.numPerPageStd == 3)
                {
                    _panelInfo.numPerPage = (int)(_actualArea.H / (ls.DefaultButtonH / 0.66f));
                }
                else
                {
                    _panelInfo.numPerPage = (int)(_actualArea.H / ls.DefaultButtonH);
                }
            }
            PanelGetSidebarDimensions();
        }
        bool PanelGetSidebarDimensions()
        {
            //Work out sidebar dimensions. Returns true if needed.
            MWin.LayoutSettings ls = GetLayoutSettings();

            //Work out the box height...
            if (_panelInfo.numPerPage <= 0)
            {
                _panelInfo.itemHeight = _actualArea.H;
            }
            else
            {
                _panelInfo.itemHeight = _actualArea.H / _panelInfo.numPerPage;
            }
            // With every entry fitting on one page, or no entries, the rows take the full width
            // and no sidebar is drawn.
            if (_panelInfo.numPerPage >= _panelInfo.numEntries || _panelInfo.numEntries <= 0)
            {
                _panelInfo.sideBar.BoxW = _actualArea.W;
                _panelInfo.showSideBar = false;
                return false;
            }

            //Sidebar as a whole.
            _panelInfo.sideBar.BoxW = _actualArea.W - ls.SbButtonVertBackW;
            _panelInfo.sideBar.X1 = _actualArea.X + _actualArea.W - ls.SbButtonVertBackW;
            _panelInfo.sideBar.X2 = _actualArea.X + _actualArea.W;
            _panelInfo.sideBar.W = ls.SbButtonVertBackW;
            _panelInfo.sideBar.Y1 = _actualArea.Y;
            _panelInfo.sideBar.H = _actualArea.H;
            _panelInfo.sideBar.Y2 = _actualArea.Y + _actualArea.H;
            //Button...
            //Horizontal.
            float midX = _panelInfo.sideBar.X1 + _panelInfo.sideBar.W / 2;
            _panelInfo.sideBar.ButX1 = midX - ls.SbButtonVertW / 2;
            _panelInfo.sideBar.ButW = ls.SbButtonVertW;
            //Vertical
            _panelInfo.sideBar.ButTopY = _panelInfo.sideBar.Y1 + ls.SbButtonVertMargin;
            _panelInfo.sideBar.ButBotY = _panelInfo.sideBar.Y2 - ls.SbButtonVertMargin;
            _panelInfo.sideBar.ButTotalH = _panelInfo.sideBar.ButBotY - _panelInfo.sideBar.ButTopY;
            // The thumb height is proportional to the visible fraction. A track of 400 with 10 of
            // 40 entries shown gives a thumb of 100.
            _panelInfo.sideBar.ButCalcH = _panelInfo.sideBar.ButTotalH * _panelInfo.numPerPage / _panelInfo.numEntries;
            _panelInfo.sideBar.ButH = _panelInfo.sideBar.ButCalcH;
            //Force a min height.
            float extraButH = 0; //Distance in total to move it if we make it too small and so need to centre it.
            if (_panelInfo.sideBar.ButH < ls.SbButtonVertMinH)
            {
                // When the thumb is grown to the minimum height, the extra is remembered. It is
                // taken off the travel at the next step so the enlarged thumb still ends inside
                // the track.
                extraButH = ls.SbButtonVertMinH - _panelInfo.sideBar.ButH;
                _panelInfo.sideBar.ButH = ls.SbButtonVertMinH;
            }
            //Keep in range
            float displayPos = _panelInfo.panelDisplayPos;
            if (displayPos < 0.0f)
            {
                displayPos = 0.0f;
            }
            // Clamping to numEntries - numPerPage keeps an overscrolled position from pushing the
            // thumb past the track. A momentum drag can leave the position negative or beyond the
            // end.
            if (displayPos > _panelInfo.numEntries - _panelInfo.numPerPage)
            {
                displayPos = _panelInfo.numEntries - _panelInfo.numPerPage;
            }
            // Thumb top is the track top plus the position's share of the reduced travel. With a
            // track of 400, no extra, and position 15 of 40, that is 150 below the top.
            _panelInfo.sideBar.ButY1 = _panelInfo.sideBar.ButTopY + (_panelInfo.sideBar.ButTotalH - extraButH) * displayPos
                    / _panelInfo.numEntries;
            _panelInfo.sideBar.ButY2 = _panelInfo.sideBar.ButY1 + _panelInfo.sideBar.ButH;
            _panelInfo.showSideBar = true;
            return true;
        }
        float PanelGetScreenYPos()
        {
            //Get the current screen y coord of the slider button based on _panelInfo.panelDisplayPos.
            double cpos, maxpos;

            float displayPos = _panelInfo.panelDisplayPos;
            //Keep in range
            if (displayPos < 0.0f)
            {
                displayPos = 0.0f;
            }
            if (displayPos > _panelInfo.numEntries - _panelInfo.numPerPage)
            {
                displayPos = _panelInfo.numEntries - _panelInfo.numPerPage;
            }

            cpos = displayPos;
            cpos *= _panelInfo.sideBar.ButTotalH - _panelInfo.sideBar.ButH;
            // The divisor is the number of reachable top positions plus one. With 40 entries and
            // 10 per page, position 15 puts the thumb 15/31 of the free travel down.
            maxpos = _panelInfo.numEntries - _panelInfo.numPerPage + 1;
            // Returns 0 when there are fewer entries than rows, which avoids dividing by zero or a
            // negative.
            if (maxpos <= 0)
            {
                return 0;
            }

            cpos /= maxpos;
            cpos += _panelInfo.sideBar.ButTopY;
            return (float)cpos;
        }
        float PanelGetYPosFromScreen(float pos)
        {
            //Get the new value of _panelInfo.panelDisplayPos from the side bar location.
            double ftemp;

            int temp = _panelInfo.numEntries - _panelInfo.numPerPage + 1;
            // Converts the thumb centre back to a position: the offset from the track top is
            // scaled by (entries - perPage + 1) over the free travel. This is the inverse of
            // PanelGetScreenYPos.
            ftemp = pos - _panelInfo.sideBar.ButH / 2 - _panelInfo.sideBar.ButTopY;

            ftemp *= temp;

            double temp2 = _panelInfo.sideBar.ButTotalH - _panelInfo.sideBar.ButH;
            // A thumb that fills the whole track leaves no travel, so the position stays at the
            // top.
            if (temp2 == 0)
            {
                return 0;
            }
            ftemp /= temp2;

            float newpos = (float)ftemp;
            // The result is clamped to 0 .. numEntries - numPerPage, so a thumb drag cannot
            // overscroll the way a touch drag can.
            if (newpos > temp - 1)
            {
                newpos = temp - 1;
            }
            if (newpos < 0)
            {
                newpos = 0;
            }
            return newpos;
        }
        void PanelRenderBack(Textures.State state)
        {
            int i, p1, p2, pLast;
            float yPos, boxWidth;

            //Render back.
            if (_mwin._settings.PanelsDisplayFullBox)
            {
                //Normal buttons are handled elsewhere and hovering needs forcing.
                //Or - back may have been curtained off - if so we need to show that.
                if (_mwin._settings.PanelsDifferentIfHighlighted)
                {
                    RenderNormalBack(state);
                }
                else
                {
                    if (_mwin._settings.PanelsShowSelectedBackOnly)
                    {
                        RenderNormalBack(Textures.State.High);
                    }
                    else
                    {
                        if (_enabled)
                        {
                            RenderNormalBack(Textures.State.Normal);
                        }
                        else
                        {
                            RenderNormalBack(Textures.State.Disabled);
                        }
                    }
                }
            }
            if (_panelInfo.numPerPage <= 0)
            {
                Log.Error("NUM PER PAGE <= 0 :" + _id);
                return;
            }

            //Optional colour override.
            ColourRGBA? coloured;
            if (_hasColour)
            {
                coloured = _colour;
            }
            else
            {
                coloured = null;
            }

            boxWidth = _panelInfo.sideBar.BoxW; //With scroll widget hidden.

            //The current top of the view is probably between items. We should display sufficient to avoid gaps.
            p1 = (int)_panelInfo.panelDisplayPos;
            // One row beyond a full page is included because a fractional top position leaves part
            // of an extra row visible at the bottom.
            p2 = (int)_panelInfo.panelDisplayPos + _panelInfo.numPerPage;
            p2++;
            // pLast keeps the unclamped end. The loop still stops at numEntries through the break
            // below.
            pLast = p2;

            if (p2 > _panelInfo.numEntries)
            {
                p2 = _panelInfo.numEntries;
            }
            if (p1 < 0)
            {
                p1 = 0;
            }
            // This is the fractional part of the top position. At 3.25 the first drawn row starts
            // a quarter of a row above the panel top.
            float extraY = _panelInfo.panelDisplayPos - (int)p1; //How much of the top is chopped off.
            //Draw the backs of the items in the panel.
            for (i = p1; i < pLast; i++)
            {
                Textures.State texState;
                Dimension box;

                if (i >= _panelInfo.numEntries)
                {
                    break;
                }

                //Work out the screen position of the box for this item.
                yPos = (i - p1 - extraY) * _panelInfo.itemHeight + _actualArea.Y;

                //Depending on type chosen...
                if (_active && _mwin._settings.PanelsDifferentIfHighlighted)
                {
                    if (_panelInfo.showSel)
                    {
                        if (_panelInfo.allowMultisel && _panelInfo.selList != null && i >= 0 && i <= _panelInfo.numEntries)
                        {
                            if (_panelInfo.selList[i])
                            {
                                texState = Textures.State.Pressed;
                            }
                            else
                            {
                                texState = Textures.State.High;
                            }
                        }
                        else
                        {
                            if (_panelInfo.pos == i)
                            {
                                texState = Textures.State.Pressed;
                            }
                            else
                            {
                                texState = Textures.State.High;
                            }
                        }
                        if (i >= p2)
                        {
                            texState = Textures.State.Normal;
                        }
                        if (!_enabled && _panelInfo.pos != i)
                        {
                            texState = Textures.State.Disabled;
                        }
                    }
                    else
                    {
                        texState = Textures.State.High;
                    }
                }
                else
                {
                    if (_panelInfo.showSel)
                    {
                        if (_panelInfo.allowMultisel && _panelInfo.selList != null && i >= 0 && i <= _panelInfo.numEntries)
                        {
                            if (_panelInfo.selList[i])
                            {
                                texState = Textures.State.High;
                            }
                            else
                            {
                                texState = Textures.State.Normal;
                            }
                        }
                        else
                        {
                            if (_panelInfo.pos == i)
                            {
                                texState = Textures.State.High;
                            }
                            else
                            {
                                texState = Textures.State.Normal;
                            }
                        }
                        if (i >= p2)
                        {
                            if (_mwin._settings.PanelsDisplayFullBox)
                            {
                                texState = Textures.State.None;
                            }
                            else
                            {
                                texState = Textures.State.Disabled;
                            }
                        }
                        if (!_enabled && _panelInfo.pos != i)
                        {
                            texState = Textures.State.Disabled;
                        }
                    }
                    else
                    {
                        texState = Textures.State.Normal;
                    }
                }
                if (i >= p2 && !_mwin._settings.PanelsDisplayFullBox)
                {
                    texState = Textures.State.None;
                }
                if (texState != Textures.State.None)
                {
                    // With the full box shown, a disabled panel draws no rows over it. The box
                    // alone shows the disabled state.
                    if (_enabled || !_mwin._settings.PanelsDisplayFullBox)
                    {
                        box = new Dimension(_actualArea.X, yPos, boxWidth, _panelInfo.itemHeight);
                        _mwin._textures.DrawTextureButton(_backTexButNum, texState, box, coloured);

                        //Callback to let the code render something within the item's box.
                        if (_panelInfo.panelItemRenderCb != null)
                        {
                            // The item callback runs after the row back, so anything it draws sits
                            // on top of that back.
                            _panelInfo.panelItemRenderCb(this, box, texState, i);
                        }
                    }
                }
            }

            //Used with MWBP_SQUARE_ITEMS. Text will go over the back so we need the pictures as well.
            PictureDraw();

            if (!_panelInfo.showSideBar)
            {
                return;
            }

            //Render Sidebar.
            _mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.VScrollBack), state,
                    _panelInfo.sideBar.X1, _panelInfo.sideBar.Y1, _panelInfo.sideBar.W, _panelInfo.sideBar.H, coloured);
            _mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.VScrollButton), Textures.State.Normal,
                    _panelInfo.sideBar.ButX1, _panelInfo.sideBar.ButY1, _panelInfo.sideBar.ButW, _panelInfo.sideBar.ButH, coloured);
        }
        void PanelRenderText()
        {
            int i, p1, p2;
            float yPos;
            float boxWidth, boxHeight, textLeftStart, textRightEnd;
            MWin.LayoutSettings ls = GetLayoutSettings();

            if (_panelInfo.numPerPage <= 0)
            {
                Log.Error(_id + ": NUM PER PAGE <= 0");
                return;
            }
            // Text width is the row width without the sidebar, less the margin on both sides.
            boxWidth = _panelInfo.sideBar.BoxW - ls.PanelTextXMargin * 2;
            boxHeight = _actualArea.H / _panelInfo.numPerPage;

            if (boxHeight <= 0)
            {
                return;
            }

            //It is possible to describe panels with few or no entries.
            p1 = (int)_panelInfo.panelDisplayPos;
            p2 = (int)_panelInfo.panelDisplayPos + _panelInfo.numPerPage;
            p2++;
            if (p2 > _panelInfo.numEntries)
            {
                p2 = _panelInfo.numEntries;
            }
            if (p1 < 0)
            {
                p1 = 0;
            }
            // This comes after the range setup, so an empty panel still has valid bounds but draws
            // no text.
            if (_panelInfo.numEntries <= 0)
            {
                return;
            }
            float extraY = _panelInfo.panelDisplayPos - (int)p1; //How much of the top is chopped off.

            GetTextXLimits(out textLeftStart, out textRightEnd, ls.PanelTextXMargin);
            if (_panelInfo.showSideBar)
            {
                textRightEnd -= ls.SbButtonVertBackW;
            }

            bool cropping = _mwin._graphics.IsCropOn();
            Dimension save;
            save = new Dimension();
            // The crop rectangle is narrowed to the text column so long strings do not spill onto
            // the sidebar. It is restored afterwards.
            if (cropping)
            {
                save.CopyFrom(_cropArea);
                _cropArea.X = _actualArea.X + ls.PanelTextXMargin;
                _cropArea.W = _panelInfo.sideBar.BoxW - ls.PanelTextXMargin - ls.PanelTextXMargin;
                CropRenderAreaToButton();
            }

            Font font = null;
            if (_panelInfo.cols != null)
            {
                font = GetTextFont();
            }
            for (i = p1; i < p2; i++)
            {
                yPos = (i - p1 - extraY) * boxHeight + _actualArea.Y;

                if (_panelInfo.cols != null)
                {
                    UpdateTextFontColour(font, _panelInfo.cols[i]);
                }

                TextContainer tCont = null;
                //External callbacks take priority. Followed by Text then String.
                if (_panelInfo.textsCb != null)
                {
                    tCont = _panelInfo.textsCb(i, this);
                }
                else if (_panelInfo.stringsCb != null)
                {
                    tCont = new TextContainer(_panelInfo.stringsCb(i, this));
                }
                //Strings provided by the user take priority over using the language system.
                else if (_panelInfo.texts != null && i < _panelInfo.texts.Length)
                {
                    tCont = _panelInfo.texts[i];
                }
                else if (_panelInfo.strings != null && i < _panelInfo.strings.Length)
                {
                    tCont = new TextContainer(_panelInfo.strings[i]);
                }
                else if (_panelInfo.langSet && _langTokenNum >= 0)
                {
                    tCont = Languages.LS(_langTokenNum, i);
                }

                if (tCont != null)
                {
                    // Text longer than maxStrLen is cut to that many characters. A maxStrLen of 0
                    // or less means no limit.
                    if (_panelInfo.maxStrLen > 0 && tCont.GetTextLengthOrZero() > _panelInfo.maxStrLen)
                    {
                        tCont = new TextContainer(tCont.Text.Substring(0, _panelInfo.maxStrLen));
                    }

                    _mwin.RenderTextPart(_fontNum, _textAlign, ls.PanelTextXMargin,
                        textLeftStart, yPos, boxWidth, boxHeight, null, tCont, _window._active, true, _shrinkStrsIfTooLong);
                }
            }

            // The per-row colour is reset so later text in other buttons does not inherit the last
            // row's colour.
            if (_panelInfo.cols != null)
            {
                UpdateTextFontColour(font, null);
            }

            // Restores the crop area saved above and reapplies it.
            if (cropping)
            {
                _cropArea.CopyFrom(save);
                CropRenderAreaToButton();
            }
        }
        void PanelHandleMouseButtonPressed(sbyte button, bool down)
        {
            //A mouse button has been pressed. This panel is active, if not down then it is a release.
            int res;
            float boxHeight = 0;

            if (_mwin == null)
            {
                Log.ErrorNotSetup(null);
                return;
            }

            //Check within panel.
            bool withinPanel = true;
            if (_mwin._viewportMousePos.X < _actualArea.X
                    || _mwin._viewportMousePos.X > _actualArea.X + _actualArea.W
                    || _mwin._viewportMousePos.Y < _actualArea.Y
                    || _mwin._viewportMousePos.Y > _actualArea.Y + _actualArea.H)
            {
                withinPanel = false;
            }
            
            // A panel with no rows per page cannot map a click to a row, so the click is treated
            // as outside.
            if (_panelInfo.numPerPage <= 0)
            {
                withinPanel = false;
            }
            if (withinPanel)
            {
                //Is it within the list area?
                boxHeight = _actualArea.H / _panelInfo.numPerPage;
                if (boxHeight <= 0)
                {
                    withinPanel = false;
                }
            }

            //Check on side bar first.
            if (withinPanel && _panelInfo.showSideBar && _mwin._viewportMousePos.X >= _panelInfo.sideBar.X1)
            {
                //On sidebar...if not down then just stop tracking mouse.
                if (button != 0 || down == false)
                {
                    _dragging = 0; //Just in case.
                    if (_mwin != null && down)
                    {
                        _mwin.PlaySound(MWin.SoundEvent.OptionMove);
                    }
                    return;
                }
                //Should be a left-button down if we get this far.
                if (_mwin._viewportMousePos.Y >= _panelInfo.sideBar.ButY1
                        && _mwin._viewportMousePos.Y <= _panelInfo.sideBar.ButY2) //On slider?
                {
                    //User is dragging the slider so we record the distance from the middle of the button to the click
                    //point as this probably has to be kept constant until they either stop dragging or let go.
                    float temp = PanelGetScreenYPos();
                    // The offset from the thumb centre to the touch point is kept, so the thumb
                    // does not jump to centre on the finger while dragging.
                    _draggingExtraY = _mwin._viewportMousePos.Y - temp - _panelInfo.sideBar.ButH / 2; //Dist from mouse to button centre.
                    // State 9 is a thumb drag on mobile and 1 is the same on desktop. Mobile
                    // release checks 9 so a thumb drag never becomes a click.
                    if (Platform.IsMobile())
                    {
                        _dragging = 9;
                    }
                    else
                    {
                        _dragging = 1;
                    }
                    if (_mwin != null && down)
                    {
                        _mwin.PlaySound(MWin.SoundEvent.OptionMove);
                    }
                    return;
                }
                //Move up or down. There's no need to set a DragStage at this point.
                if (_mwin._viewportMousePos.Y < _panelInfo.sideBar.ButY1)
                {
                    // Tapping the track above or below the thumb moves one page, then the position
                    // is clamped.
                    _panelInfo.panelDisplayPos -= _panelInfo.numPerPage;
                    this.EnsureDisplayPosOk();
                }
                else
                {
                    _panelInfo.panelDisplayPos += _panelInfo.numPerPage;
                    this.EnsureDisplayPosOk();
                }
                if (_mwin != null && down)
                {
                    _mwin.PlaySound(MWin.SoundEvent.OptionMove);
                }
                PanelGetSidebarDimensions();
                return;
            }

            //Not on sidebar - no longer dragging the little panel button.
            if (!withinPanel)
            {
                //...but may have started to do other dragging.
                if (button != 0 || down == false)
                {
                    if (Platform.IsMobile())
                    {
                        PanelCheckAcceleration();
                    }
                    _dragging = 0;
                    return;
                }
            }

            //On mobiles (such as devices running Android) the mouse down may be followed by a drag. Don't stop the list from
            //scrolling until after the mouse button has been released in this case.
            if (Platform.IsMobile())
            {
                // On touch a down only arms state 2. Whether it is a tap or a drag is decided by
                // movement before release.
                if (down)
                {
                    //Mouse as gone down.
                    if (_dragging == 0)
                    {
                        _dragging = 2;
                    }
                    //Anyway, keep looking for dragging and so keep this menu as the _touchingMWPanel.
                    return;
                }
                //Mouse come up. Stop dragging.
                if (_dragging == 9)
                {
                    _dragging = 0;
                    return;
                }
                // States 4 and above mean the list was dragged. The release starts momentum and is
                // never taken as a tap.
                if (_dragging >= 4)
                {
                    PanelCheckAcceleration();
                    _dragging = 0;
                    return;
                }
            }

            //Mouse has come back up. And there was no dragging in the list - so processs a 'click' event.
            if (!down) //Actually never true if we got down by the (Mobiles only) code above.
            {
                // On mobile, states up to 3 mean the finger never passed the drag threshold, so it
                // counts as a tap. On desktop only the idle state counts as a click.
                if (((Platform.IsMobile() && _dragging <= 3) || (!Platform.IsMobile() && _dragging == 0))
                        && boxHeight > 0) //Just to check that we did successfully setup.
                {
                    _dragging = 0;
                    //Work out the position.
                    res = (int)(_panelInfo.panelDisplayPos + ((_mwin._viewportMousePos.Y - _actualArea.Y) / boxHeight));
                    if (res >= _panelInfo.numEntries)
                    {
                        return;
                    }
                    if (res < 0)
                    {
                        return;
                    }

                    // The press sound plays only when the selection actually changed.
                    int old = PanelGetPos();
                    this.PanelSetPos(res, 1, 1);
                    if (_mwin != null && _panelInfo.pos != old)
                    {
                        _mwin.PlaySound(MWin.SoundEvent.OptionPress);
                    }
                    return;
                }
            }
            _dragging = 0;
        }
        bool PanelHandleMouseButtonDoubleClicked(sbyte button)
        {
            // The sidebar is recomputed first because the window may have been resized while the
            // event was being handled.
            this.PanelGetSidebarDimensions(); //Required for resize during event.
            this.FillStillExistsCheckInfo(1);
            int originalPos = _panelInfo.pos;
            this.PanelSetPos(_panelInfo.pos, 2, 2);
            // Setting the position can run callbacks that close the menu. The check stops any
            // further use of this button once it is gone.
            if (!this.DoWeStillExist(1))
            {
                return true;
            }
            if (_mwin != null && _panelInfo.pos != originalPos)
            {
                _mwin.PlaySound(MWin.SoundEvent.OptionPress);
            }
            return true;
        }
        bool PanelHandleDragging()
        {
            float mdY = _mwin._viewportMousePos.Y;
            if (_type != Button.ButtonType.Panel)
            {
                return false;
            }

            //On mobiles there is both a drag threshold and an acceleration. On computers we just handle dragging.
            if (_dragging == 1 && !_panelInfo.showSideBar)
            {
                //The system might try to do sidebar dragging if the mouse press was in the right area.
                _dragging = 0;
                return true;
            }
            if (Platform.IsMobile())
            {
                //On mobile we need to handle dragging stage setup.
                if (_dragging == 2)
                {
                    //Started dragging a bit ago, but the first movement can't be used to work out acceleration until second move.
                    _panelInfo.startDragY = mdY;
                    _panelInfo.lastDragY = mdY;
                    _panelInfo.lastDragY2 = mdY;
                    _panelInfo.lastDragTime = _mwin._program._currentTime;
                    _panelInfo.lastDragTime2 = _mwin._program._currentTime;
                    _panelInfo.startDisplayPos = _panelInfo.panelDisplayPos;
                    _panelInfo.afterDragSpeed = 0;
                    this.PanelGetSidebarDimensions();
                    _dragging = 3;
                    return true;
                }
                //Check for dragging - did we move sufficiently far to count as dragging?
                if (_dragging == 3)
                {
                    // Movement over 3 pixels from the start turns a press into a drag. Smaller
                    // jitter still allows a tap.
                    if (Math.Fabs(mdY - _panelInfo.startDragY) > 3)
                    {
                        _dragging = 4;
                    }
                    return true;
                }
                if (_dragging == 4)
                {
                    if (_actualArea.H <= 0)
                    {
                        return true;
                    }
                    // Finger travel is mapped to rows so a drag of one full panel height scrolls
                    // one page. With H 600 and 10 per page, moving up 120 scrolls 2 rows.
                    float ftemp = -(mdY - _panelInfo.startDragY) / _actualArea.H;
                    ftemp *= _panelInfo.numPerPage;
                    _panelInfo.panelDisplayPos = _panelInfo.startDisplayPos + ftemp;
                    // A drag may overscroll by up to MWBP_EMPTY_SIZE rows at either end. PanelTick
                    // springs it back after release.
                    int empty = _panelInfo.numEntries - _panelInfo.numPerPage + MWBP_EMPTY_SIZE;
                    if (_panelInfo.panelDisplayPos >= empty)
                    {
                        _panelInfo.panelDisplayPos = (empty - 1);
                    }
                    if (_panelInfo.panelDisplayPos < (0 - MWBP_EMPTY_SIZE))
                    {
                        _panelInfo.panelDisplayPos = (0 - MWBP_EMPTY_SIZE);
                    }
                    this.PanelGetSidebarDimensions();
                    // Samples are taken at most once per MWBP_SPEED_TIME_INTERVAL and only on
                    // movement. This keeps the two newest points for measuring release speed.
                    if (_mwin._program._currentTime - _panelInfo.lastDragTime > MWBP_SPEED_TIME_INTERVAL
                            && mdY != _panelInfo.lastDragY)
                    {
                        _panelInfo.lastDragY2 = _panelInfo.lastDragY;
                        _panelInfo.lastDragY = mdY;
                        _panelInfo.lastDragTime2 = _panelInfo.lastDragTime;
                        _panelInfo.lastDragTime = _mwin._program._currentTime;
                    }
                    return true;
                }
            }

            //If we get this far the user must be trying to drag with the mouse or in some future iteration a touch
            //screen while not on a Mobile device.
            if (_dragging == 0)
            {
                return false;
            }

            // Desktop thumb drag: the stored offset is removed and the pointer height is converted
            // directly to a position.
            float y = _mwin._viewportMousePos.Y;
            y -= _draggingExtraY; //Maintain the distance between the mouse and start of button as when we clicked it first.
            _panelInfo.panelDisplayPos = this.PanelGetYPosFromScreen(y);
            PanelGetSidebarDimensions();
            return true;
        }
        void PanelCheckAcceleration()
        {
            if (!Platform.IsMobile())
            {
                return;
            }

            //Get ready for the next time a click comes in.
            if (_dragging != 4)
            {
                return;
            }

            // Takes a final sample at release so the speed reflects the last movement and not an
            // older one.
            if (_mwin._program._currentTime - _panelInfo.lastDragTime > MWBP_SPEED_TIME_INTERVAL
                    && _mwin._viewportMousePos.Y != _panelInfo.lastDragY)
            {
                _panelInfo.lastDragY2 = _panelInfo.lastDragY;
                _panelInfo.lastDragY = _mwin._viewportMousePos.Y;
                _panelInfo.lastDragTime2 = _panelInfo.lastDragTime;
                _panelInfo.lastDragTime = _mwin._program._currentTime;
            }

            // Speed is pixels per time unit between the two newest samples. Moving 30 pixels in
            // 0.1 gives 300.
            float dist = _panelInfo.lastDragY - _panelInfo.lastDragY2;
            float time = (float)(_panelInfo.lastDragTime - _panelInfo.lastDragTime2);
            if (time > 0 && dist != 0)
            {
                //Normally the long acceleration comes from the end point of a single drag movement, but we make it reasonably
                //flexible by adding in all instances. Probably won't be more than one, but just in case.
                _panelInfo.afterDragSpeed += dist / time;
            }
        }
        //Tick mobile animations etc.
        bool PanelTick()
        {
            if (!Platform.IsMobile())
            {
                return false;
            }

            if (_actualArea.H <= 0)
            {
                return false;
            }

            //Check for no-movement check of last speed. Otherwise accelerates when held still.
            //Sadly this should really run periodically instead of being tied into the frame rate.
            if (_dragging == 4 &&
                    (_mwin._program._currentTime - _panelInfo.lastDragTime) > MWBP_SPEED_TIME_INTERVAL)
            {
                _panelInfo.lastDragY2 = _panelInfo.lastDragY;
                _panelInfo.lastDragY = _mwin._viewportMousePos.Y;
                _panelInfo.lastDragTime2 = _panelInfo.lastDragTime;
                _panelInfo.lastDragTime = _mwin._program._currentTime;
            }

            //Animation after drag.
            if (_panelInfo.afterDragSpeed != 0)
            {
                // Pixel speed is turned into rows for this frame. At 300 px per unit, 60 fps, 10
                // rows in 600 pixels, that is 0.083 rows.
                float temp = _panelInfo.afterDragSpeed * _mwin._program._fpsInverse;
                temp *= _panelInfo.numPerPage;
                temp /= _actualArea.H;
                temp *= 1; //Slow it down.
                // Position moves against finger direction, matching the drag mapping where moving
                // up scrolls down.
                _panelInfo.panelDisplayPos -= temp;
                // Momentum stops as soon as it reaches the overscroll limit at either end.
                if (_panelInfo.panelDisplayPos > _panelInfo.numEntries - _panelInfo.numPerPage + MWBP_EMPTY_SIZE)
                {
                    _panelInfo.panelDisplayPos = _panelInfo.numEntries - _panelInfo.numPerPage + MWBP_EMPTY_SIZE;
                    _panelInfo.afterDragSpeed = 0;
                }
                if (_panelInfo.panelDisplayPos < (0 - MWBP_EMPTY_SIZE))
                {
                    _panelInfo.panelDisplayPos = 0 - MWBP_EMPTY_SIZE;
                    _panelInfo.afterDragSpeed = 0;
                }
                PanelGetSidebarDimensions();
                //Slow it down.
                if (_panelInfo.afterDragSpeed > 0)
                {
                    // Speed decays by 2 * fpsInverse of itself each frame, about 3.3 percent at 60
                    // fps. It is snapped to zero once it crosses zero.
                    _panelInfo.afterDragSpeed -= _panelInfo.afterDragSpeed * 2 * _mwin._program._fpsInverse;
                    if (_panelInfo.afterDragSpeed <= 0)
                    {
                        _panelInfo.afterDragSpeed = 0;
                    }
                }
                else
                {
                    _panelInfo.afterDragSpeed -= _panelInfo.afterDragSpeed * 2 * _mwin._program._fpsInverse;
                    if (_panelInfo.afterDragSpeed >= 0)
                    {
                        _panelInfo.afterDragSpeed = 0;
                    }
                }
            }

            //Once they let go, repostion back into extremes if needed.
            if (_dragging == 0)
            {
                if (_panelInfo.panelDisplayPos < 0) //Way beyond top.
                {
                    // The step grows with the overshoot plus one. Even a tiny overshoot returns at
                    // a useful speed, and the clamp stops at 0 exactly.
                    _panelInfo.panelDisplayPos += (0 - _panelInfo.panelDisplayPos + 1) * MWBP_REPOSTION_SPEED * _mwin._program._fpsInverse;
                    if (_panelInfo.panelDisplayPos > 0)
                    {
                        _panelInfo.panelDisplayPos = 0;
                    }
                }
                  int ftemp = _panelInfo.numEntries - _panelInfo.numPerPage;
                // When the list is shorter than a page, the bottom limit is 0, so it settles at
                // the top.
                if (ftemp < 0)
                {
                    ftemp = 0;
                }
                if (_panelInfo.panelDisplayPos > ftemp) //Way beyond bottom.
                {
                    _panelInfo.panelDisplayPos -= (_panelInfo.panelDisplayPos - (float)ftemp + 1) * MWBP_REPOSTION_SPEED * _mwin._program._fpsInverse;
                    if (_panelInfo.panelDisplayPos < ftemp)
                    {
                        _panelInfo.panelDisplayPos = ftemp;
                    }
                }
            }
            return false;
        }
        bool PanelHandleKeyDown(Key keyIn)
        {
            //Input from keyboard. Any keypress sets the current selection and then returns. Various keys with special meanings.

            FillStillExistsCheckInfo(1); //In case a menu is closed during keypress processing.
            int originalPos = _panelInfo.pos;
            switch (keyIn)
            {
                case Key.Up: //Move up.
                    if (_panelInfo.pos > 0)
                    {
                        this.PanelSetPos((int)_panelInfo.pos - 1, 1, 2);
                    }
                    break;
                case Key.Down: //Move down.
                    if (_panelInfo.pos < _panelInfo.numEntries - 1)
                    {
                        this.PanelSetPos(_panelInfo.pos + 1, 1, 2);
                    }
                    break;
                case Key.PageUp: //PgUp.
                    if (_panelInfo.pos > 0)
                    {
                        // Page moves pass positions that may be out of range. This relies on
                        // PanelSetPos to limit them.
                        this.PanelSetPos((int)_panelInfo.pos - _panelInfo.numPerPage, 1, 2);
                    }
                    break;
                case Key.PageDown: //PgDown.
                    if (_panelInfo.pos < _panelInfo.numEntries - 1) //PgDown.
                    {
                        this.PanelSetPos(_panelInfo.pos + _panelInfo.numPerPage, 1, 2);
                    }
                    break;
                case Key.Enter: //Select the currently highlighted entry.
                    this.PanelSetPos((int)_panelInfo.pos, 2, 0);
                    break;
                default:
                    if (!_panelInfo.allowMultisel)
                    {
                        //Look for a string starting with the given letter.
                        int cur = this.PanelGetPos();
                        int itemFound = -1;
                        // The search starts after the current entry so repeated presses of one
                        // letter cycle through matches.
                        for (int i = cur + 1; i < _panelInfo.numEntries; i++)
                        {
                            String str = this.PanelGetStringAtPos(i);
                            // Only the first character, upper-cased, is compared to the key's
                            // code. Entries with no text are skipped.
                            if (StringExtensions.HasContent(str) && str.ToUpper()[0] == (ushort)keyIn)
                            {
                                itemFound = i;
                                i = _panelInfo.numEntries;
                            }
                        }
                        // If nothing is found after the current entry, the search wraps to the
                        // start and stops before the current entry.
                        if (itemFound < 1)
                        {
                            for (int i = 0; i < cur; i++)
                            {
                                String str = this.PanelGetStringAtPos(i);
                                if (StringExtensions.HasContent(str) && str.ToUpper()[0] == (ushort)keyIn)
                                {
                                    itemFound = i;
                                    i = cur;
                                }
                            }
                        }

                        if (itemFound >= 0)
                        {
                            this.PanelSetPos(itemFound, 1, 0);
                            if (!this.DoWeStillExist(1))
                            {
                                return true;
                            }
                            // After a letter jump the match is centred if possible, so it is not
                            // left at the page edge.
                            this.PanelCenterToPosIfPossible();
                            break;
                        }
                    }
                    // Unmatched keys, and any letter key on a multi-select panel, are not
                    // consumed.
                    return false;
            }
            if (!this.DoWeStillExist(1))
            {
                return false;
            }
            if (_mwin != null && _panelInfo.pos != originalPos)
            {
                _mwin.PlaySound(MWin.SoundEvent.OptionPress);
            }
            return true;
        }
        bool PanelHandleMouseWheel(float linesToScroll) //linesToScroll may not be an integer.
        {
            //Handle a mouse wheel scroll on the panel.
            int oldY = (int)_panelInfo.panelDisplayPos;
            _panelInfo.panelDisplayPos -= linesToScroll;
            this.EnsureDisplayPosOk();
            if ((int)_panelInfo.panelDisplayPos != oldY)
            {
                _mwin.PlaySound(MWin.SoundEvent.OptionMove);
            }
            PanelGetSidebarDimensions();
            return true;
        }
        bool PanelProcessControllerInput(MWin.ControllerInputData data)
        {
            if (_mwin.GetActiveFrameButton() == this)
            {
                if (!_mwin.IsActiveFrameCaptured())
                {
                    // Releasing the first button on the active panel captures it, so controller
                    // input then moves through entries. An empty panel is not captured.
                    if (data.Action == 0)
                    {
                        if (!data.ButtonDown)
                        {
                            //It's frustrating if this doesn't do anything - better to nudge by at least one.
                            if (_panelInfo.numEntries > 0)
                            {
                                //Default behaviour...capture and take control (and move by one entry).
                                this.PanelCaptureActiveFrame(true);
                            }
                        }
                        return true;
                    }
                }
                else
                {
                    switch(data.Action)
                    {
                        case MWin.ControllerAction.Up:
                            if (data.ButtonDown)
                            {
                                //Default behaviour...up key moves to previous entry.
                                this.UpdateCapturedActiveFrame(-1);
                            }
                            return true;

                        case MWin.ControllerAction.Down:
                            if (data.ButtonDown)
                            {
                                //Default behaviour...down key moves to next entry.
                                this.UpdateCapturedActiveFrame(+1);
                            }
                            return true;

                        // Left and right move a page at a time while captured.
                        case MWin.ControllerAction.Left:
                            if (data.ButtonDown)
                            {
                                //Default behaviour...left key moves back a page.
                                this.UpdateCapturedActiveFrame(-this._panelInfo.numPerPage);
                            }
                            return true;

                        case MWin.ControllerAction.Right:
                            if (data.ButtonDown)
                            {
                                //Default behaviour...right key moves forward a page.
                                this.UpdateCapturedActiveFrame(+this._panelInfo.numPerPage);
                            }
                            return true;

                        case MWin.ControllerAction.Primary:
                            // On release, the primary action commits the captured item only if it
                            // differs from the current position. This avoids firing the selection
                            // again.
                            if (!data.ButtonDown)
                            {
                                if (this.PanelGetPos() != _mwin._activeFrameCaptureItem)
                                {
                                    this.PanelSetPos(_mwin._activeFrameCaptureItem, 1, 0);
                                }
                            }
                            return true;

                        case MWin.ControllerAction.Back:
                            if (!data.ButtonDown)
                            {
                                //Default behaviour...button remains active and goes back to allowing controller input for the menu.
                                _mwin.UncaptureActiveFrame(true);
                                
                                //If true and _autoCaptureOn, then the window will still be the active frame - we may need to call it again
                                //to get it to perform the Back.
                                if (_panelInfo.AutoCaptureOn)
                                {
                                    _window.ProcessControllerInput(data);
                                }
                            }
                            return true;
                    }
                }
                return false;
            }

            //If not captured, behaves like a scrollable box/listbox. Can show (normal) scrollbar.
            switch (data.Action)
            {
                //Next entry.
                case MWin.ControllerAction.Primary:
                    if (data.ButtonDown)
                    {
                        this.PanelHandleKeyDown(Key.Down);
                    }
                    return true;

                //Prev entry.
                case MWin.ControllerAction.Secondary:
                case MWin.ControllerAction.Tertiary:
                    if (data.ButtonDown)
                    {
                        this.PanelHandleKeyDown(Key.Up);
                    }
                    return true;

                case MWin.ControllerAction.ChangeLeft:
                case MWin.ControllerAction.ChangeRight:
                case MWin.ControllerAction.ChangeLeftAlt:
                case MWin.ControllerAction.ChangeRightAlt:
                    if (data.ButtonDown)
                    {
                        if (data.Action == MWin.ControllerAction.ChangeLeft)
                        {
                            this.PanelHandleKeyDown(Key.Up);
                        }
                        if (data.Action == MWin.ControllerAction.ChangeRight)
                        {
                            this.PanelHandleKeyDown(Key.Down);
                        }
                        if (data.Action == MWin.ControllerAction.ChangeLeftAlt)
                        {
                            this.PanelHandleKeyDown(Key.PageUp);
                        }
                        if (data.Action == MWin.ControllerAction.ChangeRightAlt)
                        {
                            this.PanelHandleKeyDown(Key.PageDown);
                        }
                    }
                    return true;

                //Nothing else currently handled.
                default:
                    return false;
            }
        }
        public void PanelAutoCaptureActiveFrame(bool autoCaptureOn = true, bool allowMoveOffEnds = true)
        {
            //Put this button into a mode where if it's active once it then captures activeness until some decison is 
            //made. 
            //The default values represent a good, sensible set of defaults.

            _panelInfo.AutoCaptureOn = autoCaptureOn;
            _panelInfo.AutoCaptureAllowMoveOffEnds = allowMoveOffEnds;
        }
        public bool PanelIsAutoCaptureOn()
        {
            return _panelInfo.AutoCaptureOn;
        }
        public void PanelCaptureActiveFrame(bool playSound)
        {
            //This makes the panel capture input from the controller.
            _mwin.CaptureActiveFrame(playSound);

            // The start item is picked only on first capture: the selected entry, else the centred
            // visible one, else 0.
            if (!_panelInfo.CaptureItemSet)
            {
                //Captured for the first time...so set up the capture item number.
                if (this.PanelGetPos() >= 0)//Specific active item already set.
                {
                    // The selection is scrolled into view before it becomes the capture item, so
                    // the highlight is on screen.
                    this.PanelEnsurePosIsVisible(null);
                    _mwin._activeFrameCaptureItem = this.PanelGetPos();
                }
                else if (this.PanelGetCenteredDisplayedItemNumber() > 0) //Nothing selected but scrolled instead.
                {
                    _mwin._activeFrameCaptureItem = this.PanelGetCenteredDisplayedItemNumber();
                }
                else //Probably an empty list.
                {
                    _mwin._activeFrameCaptureItem = 0;
                }
                _panelInfo.CaptureItemSet = true;
            }

            // Called with 0 to move nothing but resync the view, since the list may have scrolled
            // since the last capture.
            this.UpdateCapturedActiveFrame(0); //Because we may come here after jumping out of position.
        }
    }
}

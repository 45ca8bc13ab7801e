/*
 * Handles four jobs for a GUI button: capturing a panel item, showing a picture, drawing a pie
 * chart and laying the button out. All of them work from the button's `_actualArea`, its
 * original-area accessors and the shared `_mwin` manager. The panel methods keep one captured item
 * index on `_mwin`, clamp it to the panel's entries, scroll the panel so it shows, and copy that
 * item's rectangle into the active frame. The picture methods store either a texture or a Picture
 * in `_pictureInfo`, work out its screen rectangle in PicturePositionUpdated, and draw it in
 * PictureDraw, where crop, blending, alpha and the render batch are saved before the draw and
 * restored after it. The pie methods build three triangle lists in PieUpdatePositions, which
 * PieRenderButton then draws, while the layout methods edit a copy of the original area and write
 * it back through SetOrigArea, with two static helpers that resize and respace a left-to-right row
 * of buttons.
 */
using System;
using System.Collections.Generic;

namespace Engine.GUI
{
    public partial class Button
    {
        /// <summary>
        /// Moves the captured index by changeAmount, clamps it into 0..numEntries-1, scrolls the
        /// panel so the item shows, then copies that item's rectangle into the active frame area.
        /// For example, with 5 entries, item 4 and changeAmount +1, the index becomes 5 and is
        /// clamped back to 4.
        /// </summary>
        private void UpdateCapturedActiveFrame(int changeAmount = 0)
        {
            // An empty panel has no valid index, so the shared capture state on _mwin is left
            // unchanged rather than being clamped to -1.
            if (_panelInfo.numEntries <= 0) 
            {
                return;
            }
            
            // Update _activeFrameCaptureItem in MWin.
            if (changeAmount != 0)
            {
                _mwin._activeFrameCaptureItem += changeAmount;
            }

            // The clamp runs even when changeAmount is 0, so an index that was stale from an
            // earlier, longer list is pulled back into range here.
            if (_mwin._activeFrameCaptureItem < 0)
            {
                _mwin._activeFrameCaptureItem = 0;
            }
            else if (_mwin._activeFrameCaptureItem >= _panelInfo.numEntries)
            {
                _mwin._activeFrameCaptureItem = _panelInfo.numEntries - 1;
            }

            // If this item is not currently visible, move the panel so that it is.
            if (PanelGetStartAndEndDisplayPos(out int startPos, out int endPos))
            {
                // endPos acts as exclusive: an item equal to endPos is already past the visible
                // page, so it takes the second branch.
                if (startPos > _mwin._activeFrameCaptureItem)
                {
                    PanelSetDisplayPos(_mwin._activeFrameCaptureItem);
                }
                else if (_mwin._activeFrameCaptureItem >= endPos)
                {
                    // Scrolls so the item becomes the last row of the page. With numPerPage 4 and
                    // item 7, the display position becomes 7 - 4 + 1 = 4, showing items 4 to 7.
                    PanelSetDisplayPos(
                        _mwin._activeFrameCaptureItem - _panelInfo.numPerPage + 1);
                }
            }

            Dimension? itemDim = PanelGetNthItemsDimension(_mwin._activeFrameCaptureItem);
            // If the panel gives no dimension for the item, the previous capture area stays on
            // _mwin unchanged.
            if (itemDim == null)
            {
                return;
            }

            // The item's rectangle is copied into the shared field, which the next line then
            // shrinks in place through a ref argument.
            _mwin._activeFrameCaptureArea = itemDim.Value;

            // Make the frame on this panel's item slightly smaller.
            _mwin.ReduceActiveFrameSizeForPart(ref _mwin._activeFrameCaptureArea, 3f, 1f);
        }
        
        // Returns the item frame is captured on.
        public int? PanelGetCapturedFrameCurrentItem()
        {
            // Returns null in three cases: no frame is captured, the frame is captured by another
            // button (logged), or the stored index lies outside 0..numEntries-1 (logged).
            // Otherwise it returns the index.
            if (!_mwin.IsActiveFrameCaptured())
            {
                return null;
            }
            
            // The capture index on _mwin is shared by all buttons, so it only means something here
            // when this button is the one holding the frame.
            if (_mwin.GetActiveFrameButton() != this)
            {
                Log.Error("We are not captured.");
                return null;
            }

            if (_mwin._activeFrameCaptureItem < 0 ||
                _mwin._activeFrameCaptureItem >= _panelInfo.numEntries)
            {
                Log.Error("Bad item: " + _mwin._activeFrameCaptureItem);
                return null;
            }
            
            return _mwin._activeFrameCaptureItem;
        }

        /// <summary>
        /// Falls back to the panel's display position when no valid captured item exists, so
        /// callers always get an int. For example, with no capture and pos 3, it returns 3.
        /// </summary>
        public int PanelGetCapturedFrameCurrentItemOrPos()
        {
            int? item = PanelGetCapturedFrameCurrentItem();
            if (item != null)
            {
                return item.Value;
            }

            return _panelInfo.pos;
        }

        /// <summary>
        /// Releases the active frame only when this button holds it, so another button's capture is
        /// left alone. resetActiveItem clears CaptureItemSet whether or not a release happened.
        /// </summary>
        public void PanelUncaptureActiveFrameIfNeeded(bool resetActiveItem)
        {
            if (_mwin.GetActiveFrameButton() == this)
            {
                _mwin.UncaptureActiveFrame(false);
            }

            if (resetActiveItem)
            {
                _panelInfo.CaptureItemSet = false;
            }
        }
        
        private bool PanelHandleControllerRightStickInput(float yDir)
        {
            // Removed. No longer used or maintained.
            
            return false;
        }

        /// <summary>
        /// Captures automatically only when auto-capture is on, the controller D-pad is navigating
        /// and the panel has entries. The button is registered with _mwin before the capture call,
        /// which matches the ownership test that PanelGetCapturedFrameCurrentItem makes through
        /// GetActiveFrameButton.
        /// </summary>
        private void PanelActivate()
        {
            if (_panelInfo.AutoCaptureOn && 
                _mwin.UsingControllersDPadForNavigating() && _panelInfo.numEntries > 0)
            {
                _mwin.SetActiveFrameButton(this);
                PanelCaptureActiveFrame(false);
            }
        }

        private void PanelDeactivate()
        {
            // Clears any drag in progress, so a panel that becomes active again does not resume an
            // old drag.
            _dragging = 0;
        }

        /// <summary>
        /// The column list is emptied before it is released, and the null check lets this run more
        /// than once without failing.
        /// </summary>
        private void PanelFree()
        {
            _panelInfo.selList = null;
            
            if (_panelInfo.cols != null) 
            {
                _panelInfo.cols.Clear();
                _panelInfo.cols = null;
            }
        }
        
        private void PictureReset()
        {
            // Replacing the whole PictureInfo drops everything set on the previous picture:
            // texture or Picture, borders, area, alpha and texture coordinates.
            _pictureInfo = new PictureInfo();
        }

        /// <summary>
        /// PicAttached encodes the kind of picture. A Picture is stored as 2 and a texture as 4 +
        /// blendType, and PictureDraw reverses this. blendType 0 gives 4 and blend state 0, while
        /// blendType -1 gives 3 and disables blending. A null texture resets the picture. A texture
        /// that is not loaded is only logged and is still attached.
        /// </summary>
        public void PictureAttachTextureToButton(Texture tex, sbyte blendType = 0)
        {
            if (tex == null)
            {
                Log.Error("No texture");
                PictureReset();
                return;
            }
            if (tex.IsOk() == false)
            {
                Log.Error("Warning: texture is not loaded");
            }

            _pictureInfo.PicAttached = (sbyte) (4 + blendType);
            _pictureInfo.Tex = tex;
            // Clearing Epic matters because PictureDraw checks Epic first and would otherwise keep
            // drawing an earlier Picture instead of this texture.
            _pictureInfo.Epic = null;
            _pictureInfo.HasTCs = false;
            _pictureInfo.TurnOffCrop = false;
            
            // The picture rectangle is recomputed right away from the current borders or area
            // settings, which are kept across attachments.
            PicturePositionUpdated();
        }

        private void PictureSetBlendType(sbyte blendType)
        {
            // Codes of 3 and above are texture attachments. A Picture (2) or no picture (0) is
            // rejected, so a texture must be attached before its blend type can change.
            const sbyte first = 3;
            
            if (_pictureInfo.PicAttached < first)
            {
                Log.Error("No picture attached.");
                return;
            }

            _pictureInfo.PicAttached = (sbyte) (4 + blendType);
        }

        public void PictureSetAlpha(float alpha)
        {
            // Alpha is multiplied by the button colour's alpha at draw time. Exactly 1 means it
            // takes no part in the colour choice in PictureDraw.
            _pictureInfo.Alpha = alpha;
        }

        public void PictureSetTextureCoordinates(in TexCoords tcs)
        {
            // Coordinates need a loaded texture. They are copied into the existing TCs and used by
            // DrawPart until the next attach clears HasTCs.
            if (_pictureInfo.Tex == null || _pictureInfo.Tex.IsOk() == false)
            {
                Log.Error("Texture Not Ok");
                return;
            }
            
            _pictureInfo.HasTCs = true;
            _pictureInfo.TCs.CopyFrom(tcs);
        }

        /// <summary>
        /// Attaching a Picture sets code 2 and clears Tex, so PictureDraw takes the Picture path.
        /// doTick and tickSpeedMult are read by PictureTick. It returns false only for a null
        /// Picture, after resetting everything.
        /// </summary>
        public bool PictureAttachPictureToButton(Picture ep, bool doTick, float tickSpeedMult = 1f)
        {
            if (ep == null)
            {
                Log.Error("No picture");
                PictureReset();
                return false;
            }

            _pictureInfo.PicAttached = 2;
            _pictureInfo.Epic = ep;
            _pictureInfo.EpicDoTick = doTick;
            _pictureInfo.EpicTickSpeedMult = tickSpeedMult;
            _pictureInfo.Tex = null;
            _pictureInfo.HasTCs = false;
            _pictureInfo.TurnOffCrop = false;
            
            PicturePositionUpdated();
            
            return true;
        }
        
        /// <summary>
        /// Borders are percentages of the button's width (x1, x2) and height (y1, y2), inset from
        /// the left, top, right and bottom. They take priority over any area set with
        /// PictureSetArea.
        /// </summary>
        public void PictureSetBorders(float x1, float y1, float x2, float y2)
        {
            _pictureInfo.HasBorders = true;
            _pictureInfo.Borders[0] = x1;
            _pictureInfo.Borders[1] = y1;
            _pictureInfo.Borders[2] = x2;
            _pictureInfo.Borders[3] = y2;
            PicturePositionUpdated();
        }

        public void PictureSetBorders(float borderX, float borderY)
        {
            PictureSetBorders(borderX, borderY, borderX, borderY);
        }

        public void PictureSetBorders(float border)
        {
            PictureSetBorders(border, border, border, border);
        }

        /// <summary>
        /// xPerc and yPerc place the picture's centre as percentages of the button size, while w
        /// and h are absolute sizes. The area is ignored while borders are set, because
        /// PicturePositionUpdated tests borders first.
        /// </summary>
        public void PictureSetArea(float xPerc, float yPerc, float w, float h)
        {
            _pictureInfo.HasArea = true;
            _pictureInfo.Area = new Dimension(xPerc, yPerc, w, h);
            PicturePositionUpdated();
        }
        
        /// <summary>
        /// Derives the picture's drawn rectangle from the button's _actualArea, so it has to run
        /// again whenever that area changes, or the picture keeps its old place. The order of
        /// priority is borders, then area, then the whole button.
        /// </summary>
        internal void PicturePositionUpdated()
        {
            if (_pictureInfo.PicAttached == 0)
            {
                return;
            }
            
            if (_pictureInfo.HasBorders)
            {
                // Example: a button at (10, 20) of size 200x100 with all borders 5 gives insets of
                // 10 horizontally and 5 vertically, so the picture is (20, 25) with size 180x90.
                float xBorderAmount = _pictureInfo.Borders[0] * _actualArea.W / 100f;
                float yBorderAmount = _pictureInfo.Borders[1] * _actualArea.H / 100f;
                float x2BorderAmount = _pictureInfo.Borders[2] * _actualArea.W / 100f;
                float y2BorderAmount = _pictureInfo.Borders[3] * _actualArea.H / 100f;

                _pictureInfo.ActualArea = new Dimension(
                    _actualArea.X + xBorderAmount, _actualArea.Y + yBorderAmount,
                    _actualArea.W - xBorderAmount - x2BorderAmount,
                    _actualArea.H - yBorderAmount - y2BorderAmount);
            }
            else if (_pictureInfo.HasArea)
            {
                // Example: the same button with Area (50, 50, 40, 20) gives a centre offset of
                // (100, 50), a top-left offset of (80, 40), and so a picture at (90, 60) with size
                // 40x20.
                float picXPerc = _pictureInfo.Area.X;
                float picYPerc = _pictureInfo.Area.Y;
                
                // Picture's central point.
                float newPicX = picXPerc * _actualArea.W / 100f;
                float newPicY = picYPerc * _actualArea.H / 100f;
                
                // Get position of top left corner.
                newPicX -= _pictureInfo.Area.W / 2f;
                newPicY -= _pictureInfo.Area.H / 2f;
                
                _pictureInfo.ActualArea = new Dimension(
                    _actualArea.X + newPicX, _actualArea.Y + newPicY,
                    _pictureInfo.Area.W, _pictureInfo.Area.H);
            }
            else
            {
                _pictureInfo.ActualArea = _actualArea;
            }

            // If any edge of the picture lies outside the button, for instance with negative
            // borders or an area that overhangs, crop is switched off during the draw so the
            // overhang is not clipped.
            if (_pictureInfo.ActualArea.X < _actualArea.X || 
                _pictureInfo.ActualArea.X2 > _actualArea.X2 || 
                _pictureInfo.ActualArea.Y < _actualArea.Y || 
                _pictureInfo.ActualArea.Y2 > _actualArea.Y2)
            {
                _pictureInfo.TurnOffCrop = true;
            }
            else
            {
                _pictureInfo.TurnOffCrop = false;
            }
        }

        public void PictureRemoveTextureFromButton()
        {
            PictureReset();
        }

        private bool PictureExists()
        {
            return _pictureInfo.PicAttached > 0;
        }

        /// <summary>
        /// Only an attached Picture with ticking turned on is advanced. Textures have nothing to
        /// tick, and the return value reports whether a tick took place.
        /// </summary>
        private bool PictureTick()
        {
            if (_pictureInfo.PicAttached == 0)
            {
                return false;
            }

            if (_pictureInfo.Epic == null || _pictureInfo.EpicDoTick == false)
            {
                return false;
            }

            _pictureInfo.Epic.Tick(_pictureInfo.EpicTickSpeedMult);

            return true;
        }

        /// <summary>
        /// Draws the Picture if one is set, otherwise the texture. It returns false when nothing is
        /// attached or neither object is present. Both paths switch crop off if needed, end any
        /// open render batch, save the blending state and draw. They then restore the blending,
        /// resume the batch and turn the last crop back on, undoing the setup in reverse order.
        /// </summary>
        internal bool PictureDraw()
        {
            if (_pictureInfo.PicAttached == 0)
            {
                return false;
            }
            
            bool turnedOffAndNeedReplacing = false;
            
            if (_pictureInfo.Epic != null)
            {
                if (_pictureInfo.TurnOffCrop)
                {
                    // Crop is put back at the end only when this call was the one that switched it
                    // off, which the returned flag records.
                    turnedOffAndNeedReplacing = _program._graphics.TurnOffCropInNeeded();
                }
                
                bool needToResume = _mwin._graphics.EndRenderingIfNeeded();
                
                _mwin._graphics.SaveOrRestoreBlendingState(true);

                // The Picture is given the drawn rectangle on each draw, so a change made by
                // PicturePositionUpdated takes effect on the next frame. For example, a button
                // colour alpha of 0.8 and a picture alpha of 0.5 draw the Picture at 0.4. With
                // neither set, it is drawn with plain Draw.
                _pictureInfo.Epic.SetDrawArea(_pictureInfo.ActualArea);
                
                /* Colour */
                if (_hasColour && _pictureInfo.Alpha != 1f)
                {
                    _pictureInfo.Epic.DrawWithAlpha(_colour.A * _pictureInfo.Alpha);
                }
                else if (_hasColour)
                {
                    _pictureInfo.Epic.DrawWithAlpha(_colour.A);
                }
                else if (_pictureInfo.Alpha != 1f)
                {
                    _pictureInfo.Epic.DrawWithAlpha(_pictureInfo.Alpha);
                }
                else
                {
                    _pictureInfo.Epic.Draw();
                }
                
                _mwin._graphics.SaveOrRestoreBlendingState(false);
                
                if (needToResume)
                {
                    _mwin._graphics.BeginRendering(false, false);
                }

                if (turnedOffAndNeedReplacing)
                {
                    _program._graphics.TurnOnLastCrop();
                }

                return true;
            }

            if (_pictureInfo.Tex == null)
            {
                return false;
            }
            
            if (_pictureInfo.TurnOffCrop)
            {
                turnedOffAndNeedReplacing = _program._graphics.TurnOffCropInNeeded();
            }
            
            bool needToResumeRendering = _mwin._graphics.EndRenderingIfNeeded();
            
            _mwin._graphics.SaveOrRestoreBlendingState(true);
            
            /* Blending */
            if (_pictureInfo.PicAttached >= 3)
            {
                // Codes above 3 map back to blend state PicAttached - 4. Code 3, and any code
                // below it, disable blending.
                if (_pictureInfo.PicAttached > 3)
                {
                    _mwin._graphics.EnableBlendingType(
                        (Graphics.BlendStateType) (_pictureInfo.PicAttached - 4));
                }
                else
                {
                    _mwin._graphics.DisableBlending();
                }
            }
            else
            {
                _mwin._graphics.DisableBlending();
            }
                
            /* Colour */
            if (_hasColour && _pictureInfo.Alpha != 1f)
            {
                // Every branch sets a colour, so a tint left on the texture by an earlier draw
                // does not carry over. With no button colour and alpha 1, the texture is drawn
                // opaque white (1, 1, 1, 1).
                _pictureInfo.Tex.SetColour(_colour.R, _colour.G, _colour.B, _colour.A * _pictureInfo.Alpha);
            }
            else if (_hasColour)
            {
                _pictureInfo.Tex.SetColour(_colour);
            }
            else if (_pictureInfo.Alpha != 1f)
            {
                _pictureInfo.Tex.SetColour(1f, 1f, 1f, _pictureInfo.Alpha);
            }
            else
            {
                _pictureInfo.Tex.SetColour(1f, 1f, 1f, 1f);
            }

            _pictureInfo.Tex.SetPosition(_pictureInfo.ActualArea);
            
            // The single texture draw is wrapped in its own Begin and EndRendering pair, after
            // blending, colour and position are set. A batch that was open before is resumed
            // afterwards.
            _mwin._graphics.BeginRendering(false, false);

            if (_pictureInfo.HasTCs)
            {
                _pictureInfo.Tex.DrawPart(_pictureInfo.TCs);
            }
            else
            {
                _pictureInfo.Tex.Draw();
            }

            _mwin._graphics.EndRendering();
            
            
            _mwin._graphics.SaveOrRestoreBlendingState(false);

            if (needToResumeRendering)
            {
                _mwin._graphics.BeginRendering(false, false);
            }

            if (turnedOffAndNeedReplacing)
            {
                _program._graphics.TurnOnLastCrop();
            }

            return true;
        }

        /// <summary>
        /// Builds nothing and reports success. The triangle lists are created on the first call to
        /// PieUpdatePositions.
        /// </summary>
        public bool PieCreateGraphicsObjects()
        {
            // Defer this until rendering later since this should be as a dynamic buffer.
            return true;
        }

        /// <summary>
        /// Nulling the lists makes the next PieUpdatePositions rebuild them. PieRenderButton does
        /// not check for null, so positions must be updated before the next render.
        /// </summary>
        public void PieDestroyGraphicsObjects()
        {
            _pieInfo.PartTriList = null;
            _pieInfo.FullTriList = null;
            _pieInfo.RimTriList = null;
        }

        /// <summary>
        /// Restores a full size of 1, a part size of 0.5 (half the pie) and the colours from the
        /// _mwin settings. The triangles are not rebuilt here, so new values appear only after
        /// PieUpdatePositions runs.
        /// </summary>
        public void PieReset()
        {
            _pieInfo.FullSize = 1;
            _pieInfo.PartSize = 0.5f;
            _pieInfo.PartCol = _mwin._settings.PiePartCol;
            _pieInfo.FullCol = _mwin._settings.PieFullCol;
            _pieInfo.RimCol = _mwin._settings.PieRimCol;
        }

        /// <summary>
        /// A null argument keeps that colour as it was. Positions are rebuilt because colours are
        /// written into each triangle there.
        /// </summary>
        public void PieSetColours(ColourRGBA? part, ColourRGBA? full, ColourRGBA? rim)
        {
            if (part.HasValue)
            {
                _pieInfo.PartCol = part.Value;
            }
            if (full.HasValue)
            {
                _pieInfo.FullCol = full.Value;
            }
            if (rim.HasValue)
            {
                _pieInfo.RimCol = rim.Value;
            }
            
            PieUpdatePositions();
        }

        /// <summary>
        /// Invalid pairs are ignored without logging. fullSize must be positive and partSize must
        /// be non-negative and no larger than fullSize, so (0.3, 1) is accepted, while (2, 1) and
        /// (0, 0) are rejected.
        /// </summary>
        public void PieSetValuesFloat(float partSize, float fullSize)
        {
            if (fullSize < partSize)
            {
                return;
            }
            if (fullSize <= 0)
            {
                return;
            }
            if (partSize < 0)
            {
                return;
            }

            _pieInfo.PartSize = partSize;
            _pieInfo.FullSize = fullSize;
            PieUpdatePositions();
        }

        /// <summary>
        /// Builds three layers as fans of MWB_PIE_NUM_SEGMENTS triangles that all meet at the
        /// button centre. j 0 is the rim, a whole ellipse. j 1 is the part, a sector covering
        /// PartSize/FullSize of a turn. j 2 is the full, another whole ellipse.
        /// </summary>
        public void PieUpdatePositions()
        {
            if (_pieInfo.PartTriList == null)
            {
                _pieInfo.PartTriList = new TriangleList(_program, TriangleList.Type.PosCol, MWB_PIE_NUM_SEGMENTS);
            }
            if (_pieInfo.FullTriList == null)
            {
                _pieInfo.FullTriList = new TriangleList(_program, TriangleList.Type.PosCol, MWB_PIE_NUM_SEGMENTS);
            }
            if (_pieInfo.RimTriList == null)
            {
                _pieInfo.RimTriList = new TriangleList(_program, TriangleList.Type.PosCol, MWB_PIE_NUM_SEGMENTS);
            }

            // With no layout settings, the lists exist but keep whatever positions and colours
            // they held before.
            var layoutSettings = GetLayoutSettings();
            if (layoutSettings == null)
            {
                return;
            }

            for (int j = 0; j < 3; j++)
            {
                float partX = 1.0f;
                float partY = 1.0f;

                // The radii start at half the button width and height, giving an ellipse that
                // fills the button.
                partX = 0.5f * _actualArea.W;
                partY = 0.5f * _actualArea.H;
                
                if (layoutSettings.PieBorderPerc > 0.0f)
                {
                    partX -= _actualArea.W * layoutSettings.PieBorderPerc;
                    partY -= _actualArea.H * layoutSettings.PieBorderPerc;
                }
                // The part and full layers also shrink by the rim percentage, so the rim shows as
                // a ring around them. With W 100, a border of 0.05 and a rim of 0.05, the rim's x
                // radius is 45 and the inner radius is 40.
                if (layoutSettings.PieRimPerc > 0.0f && j > 0)
                {
                    partX -= _actualArea.W * layoutSettings.PieRimPerc;
                    partY -= _actualArea.H * layoutSettings.PieRimPerc;
                }

                // Radii are floored at 1, so tiny buttons or large percentages never give zero or
                // negative radii.
                if (partX < 1.0f)
                {
                    partX = 1.0f;
                }
                if (partY < 1.0f)
                {
                    partY = 1.0f;
                }

                for (int i = 0; i < MWB_PIE_NUM_SEGMENTS; i++)
                {
                    float sliceAdd = 0.0f;

                    if (j == 0)
                    {
                        sliceAdd = 1.0f;
                    }
                    else if (j == 1)
                    {
                        // A zero FullSize gives an empty sector instead of a division by zero.
                        if (_pieInfo.FullSize > 0.0f)
                        {
                            sliceAdd = _pieInfo.PartSize / _pieInfo.FullSize;
                        }
                        else
                        {
                            sliceAdd = 0.0f;
                        }
                    }
                    else
                    {
                        sliceAdd = 1.0f;
                    }

                    // startAngle is a quarter turn (π/2) added to every angle, so all layers start
                    // from the same edge. sliceAdd scales the segment angles: at 0.5, segment i
                    // spans from π·i/N to π·(i+1)/N, so the N segments cover half a turn.
                    float startAngle = 0.25f;
                    
                    float endAngle = (float) (System.Math.PI * 2.0f * sliceAdd * (double) i / 
                                              MWB_PIE_NUM_SEGMENTS);
                    float endAngle2 = (float) (System.Math.PI * 2.0f * sliceAdd * (double) (i + 1) / 
                                               MWB_PIE_NUM_SEGMENTS);

                    float otherStartAngle = (float) (System.Math.PI * 2.0f * startAngle);
                    
                    endAngle += otherStartAngle;
                    endAngle2 += otherStartAngle;

                    // Angles are negated before sin and cos. For i 0, the angle is π/2, sin(-π/2)
                    // is -1 and cos(-π/2) is 0, so the first edge point sits at the centre minus
                    // partX horizontally and at the centre vertically.
                    float cX2 = (float) System.Math.Sin(-endAngle2) * partX;
                    float cY2 = (float) System.Math.Cos(-endAngle2) * partY;
                    float cX1 = (float) System.Math.Sin(-endAngle) * partX;
                    float cY1 = (float) System.Math.Cos(-endAngle) * partY;
                    
                    float x1;
                    float y1;
                    float x2;
                    float y2;
                    float x3;
                    float y3;

                    float centreX = (_actualArea.X + _actualArea.W / 2);
                    float centreY = (_actualArea.Y + _actualArea.H / 2);

                    x1 = (float) centreX + cX1;
                    y1 = (float) centreY + cY1;
                    x2 = (float) centreX + cX2;
                    y2 = (float) centreY + cY2;
                    
                    x3 = (float) centreX;
                    y3 = (float) centreY;
                    
                    // Each layer's alpha is multiplied by the button colour's alpha when a colour
                    // is set. For example, a rim alpha of 1 on a button with alpha 0.5 draws at
                    // 0.5.
                    float ttAlpha = 1.0f;
                    if (_hasColour)
                    {
                        ttAlpha = _colour.A;
                    }
                    // Layers turned off in the settings are not written, so their triangles keep
                    // their earlier values.
                    if (j == 0)
                    {
                        if (_mwin._settings.PieShowRim)
                        {
                            _pieInfo.RimTriList.SetTrianglePositionRatioed(i, x1, y1, 0, x2, y2, 0, x3, y3, 0);
                            _pieInfo.RimTriList.SetTriangleColour(i, new ColourRGBA(
                                _pieInfo.RimCol.R, _pieInfo.RimCol.G, _pieInfo.RimCol.B, 
                                _pieInfo.RimCol.A * ttAlpha));
                        }
                    }
                    else if (j == 1)
                    {
                        if (_mwin._settings.PieShowPart)
                        {
                            _pieInfo.PartTriList.SetTrianglePositionRatioed(i, x1, y1, 0, x2, y2, 0, x3, y3, 0);
                            _pieInfo.PartTriList.SetTriangleColour(i, new ColourRGBA(
                                _pieInfo.PartCol.R, _pieInfo.PartCol.G, _pieInfo.PartCol.B,
                                _pieInfo.PartCol.A * ttAlpha));
                        }
                    }
                    else
                    {
                        if (_mwin._settings.PieShowFull)
                        {
                            _pieInfo.FullTriList.SetTrianglePositionRatioed(i, x1, y1, 0, x2, y2, 0, x3, y3, 0);
                            _pieInfo.FullTriList.SetTriangleColour(i,
                                new ColourRGBA(_pieInfo.FullCol.R, _pieInfo.FullCol.G, _pieInfo.FullCol.B, 
                                    _pieInfo.FullCol.A * ttAlpha));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the enabled layers in the order rim, full, part, so the part sector sits on top of
        /// the full ellipse. PieBlendType is only logged here and does not change the drawing.
        /// </summary>
        public void PieRenderButton(Textures.State state)
        {
            // No blending applied currently. Might be needed to draw semi-transparent pies on top of transparent
            // buttons in the future.
            if (_mwin._settings.PieBlendType >= 0)
            {
                Log.ErrorNeedsUpdating();
            }
            
            if (_mwin._settings.PieShowRim)
            {
                _pieInfo.RimTriList.Render();
            }
            
            if (_mwin._settings.PieShowFull)
            {
                _pieInfo.FullTriList.Render();
            }
            
            if (_mwin._settings.PieShowPart)
            {
                _pieInfo.PartTriList.Render();
            }
        }

        /// <summary>
        /// Sets the original height to the layout's default button height times the window's
        /// vertical auto-resize scale. It needs both _mwin and _window.
        /// </summary>
        public void SetDefaultHeight()
        {
            if (_mwin == null || _window == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            
            MWin.LayoutSettings layoutSettings = _mwin.GetLayoutSettings();
            if (layoutSettings == null)
            {
                Log.ErrorInternalError();
                return;
            }
            
            SetOrigHeight(layoutSettings.DefaultButtonH * _window.GetAutoResizeScaleY());
        }

        /// <summary>
        /// Example: with Y 10 and H 20, the bottom is at 30. A default height of 40 then moves Y to
        /// 30 - 40 = -10, so the bottom edge stays put.
        /// </summary>
        public void SetDefaultHeightPreseveY2()
        {
            if (_mwin == null || _window == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            
            // The checks repeat those in SetDefaultHeight, so a failure returns before
            // MoveButtonY2 can shift the button.
            if (_mwin.GetLayoutSettings() == null)
            {
                Log.ErrorInternalError();
                return;
            }

            float origY2 = GetOrigAreaY2();
            SetDefaultHeight();
            MoveButtonY2(origY2);
        }

        /// <summary>
        /// Example: a centre of 50 and a new height of 30 give Y = 35. The height is read back
        /// after setting, so any adjustment SetOrigHeight makes is kept centred too.
        /// </summary>
        public void SetHeightPreseveYCenter(float height)
        {
            float origYCenter = GetOrigAreaYCen();
            SetOrigHeight(height);
            float newYPos = origYCenter - GetOrigAreaHeight() / 2;
            SetOrigYPos(newYPos);
        }
        
        public void CenterHorizontallyInWindow()
        {
            if (_window == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            // The window's X is subtracted to turn its centre into window-relative coordinates,
            // which the button's original area uses. A window at X 100 with W 400 gives 300 - 100
            // = 200.
            MoveButtonXCenter(_window._origArea.XCenter - _window._origArea.X);
        }
        
        public void CenterHorizontallyInLeftHalfOfWindow()
        {
            if (_window == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            // With X1 equal to X, the example window gives 100 + 100 - 100 = 100, the centre of
            // its left half.
            MoveButtonXCenter(_window._origArea.X1 + _window._origArea.W / 4 - _window._origArea.X);
        }

        public void CenterHorizontallyInRightHalfOfWindow()
        {
            if (_window == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            // The same window gives 100 + 300 - 100 = 300, the centre of its right half.
            MoveButtonXCenter(_window._origArea.X1 + _window._origArea.W * 3 / 4 - _window._origArea.X);
        }

        public void AlignToWindowLeftEdge(float distanceToLeftEdge = 0f)
        {
            if (_window == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            
            // Window-relative coordinates put the left edge at 0, so the distance becomes the
            // button's X directly.
            MoveButtonX1(distanceToLeftEdge);
        }
        
        public void AlignToWindowRightEdge(float distanceToRightEdge = 0f)
        {
            if (_window == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            
            // The window width serves as the right edge in window-relative coordinates. The button
            // keeps its width and moves so its X2 lands at W minus the distance.
            MoveButtonX2(_window._origArea.W - distanceToRightEdge);
        }
        
        public void AlignToWindowBottom(float distanceToBottom = 0f)
        {
            if (_window == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            
            // The title bar height is subtracted from the window height to get the bottom edge.
            // With H 300, a title bar of 20 and a distance of 10, Y2 becomes 270.
            MoveButtonY2(_window._origArea.H - _window.GetTitleBarHeightIfPresent() - distanceToBottom);
        }

        public void StretchToWindowRightEdge(float distanceToRightEdge)
        {
            if (_window == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            
            // Unlike AlignToWindowRightEdge, this keeps X and changes the width to reach the edge.
            StretchButtonX2(_window._origArea.W - distanceToRightEdge);
        }
        
        public void StretchToWindowBottom(float distanceToBottom)
        {
            if (_window == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            
            StretchButtonY2(_window._origArea.H - _window.GetTitleBarHeightIfPresent() - distanceToBottom);
        }

        /// <summary>
        /// Keeps the bottom edge and moves the top. With Y 10 and H 20, StretchButtonY1(5) gives Y
        /// 5 and H 25.
        /// </summary>
        public void StretchButtonY1(float y1)
        {
            Dimension d = GetOrigAreaCopy();
            float y2 = d.Y2;
            d.Y = y1;
            d.H = y2 - d.Y;
            SetOrigArea(d);
        }

        public void StretchButtonY2(float y2)
        {
            Dimension d = GetOrigAreaCopy();
            d.H = y2 - d.Y;
            SetOrigArea(d);
        }

        public void StretchButtonX2(float x2)
        { 
            Dimension d = GetOrigAreaCopy();
            d.W = x2 - d.X;
            SetOrigArea(d);
        }
        
        /// <summary>
        /// The Move methods keep the size and change only the position. Each edits a copy of the
        /// area and writes it back through SetOrigArea, so changes pass through that setter.
        /// </summary>
        public void MoveButtonX1(float x)
        {
            Dimension d = GetOrigAreaCopy();
            d.X = x;
            SetOrigArea(d);
        }

        /// <summary>
        /// Example: with W 50, MoveButtonX2(200) puts X at 150.
        /// </summary>
        public void MoveButtonX2(float x2)
        {
            Dimension d = GetOrigAreaCopy();
            d.X = x2 - d.W;
            SetOrigArea(d);
        }
        
        public void MoveButtonXCenter(float xCenter)
        {
            Dimension d = GetOrigAreaCopy();
            d.X = xCenter - d.W / 2;
            SetOrigArea(d);
        }
        
        public void MoveButtonY1(float y)
        {
            Dimension d = GetOrigAreaCopy();
            d.Y = y;
            SetOrigArea(d);
        }
        
        public void MoveButtonY2(float y2)
        {
            Dimension d = GetOrigAreaCopy();
            d.Y = y2 - d.H;
            SetOrigArea(d);
        }

        public void MoveButtonYCenter(float yCenter)
        {
            Dimension d = GetOrigAreaCopy();
            d.Y = yCenter - d.H / 2;
            SetOrigArea(d);
        }

        public void MoveLeftOfButton(Button b, float xGap)
        {
            if (b == null)
            {
                Log.ErrorBadParameters();
                return;
            }
            
            // Places this button's right edge xGap to the left of b's left edge. With b at X 300
            // and a gap of 10, X2 becomes 290.
            MoveButtonX2(b.GetOrigAreaXPos() - xGap);
        }
        
        public void MoveRightOfButton(Button b, float xGap)
        {
            if (b == null)
            {
                Log.ErrorBadParameters();
                return;
            }
            
            MoveButtonX1(b.GetOrigAreaX2() + xGap);
        }
        
        public void MoveBelowButton(Button b, float yGap)
        {
            if (b == null)
            {
                Log.ErrorBadParameters();
                return;
            }
            
            MoveButtonY1(b.GetOrigAreaY2() + yGap);
        }

        /// <summary>
        /// Uses the window's original width as the right edge, as AlignToWindowRightEdge does.
        /// </summary>
        public void MoveLeftOfWindowRightEdge(float distance)
        {
            MoveButtonX2(_window.GetOrigAreaCopy().W - distance);
        }
        
        public void AlignToButtonLeftSide(Button b, float xAdd = 0f)
        {
            if (b == null)
            {
                Log.ErrorBadParameters();
                return;
            }
            
            MoveButtonX1(b.GetOrigAreaCopy().X1 + xAdd);
        }
        
        public void AlignToButtonRightSide(Button b, float xAdd = 0f)
        {
            if (b == null)
            {
                Log.ErrorBadParameters();
                return;
            }
            
            MoveButtonX2(b.GetOrigAreaCopy().X2 + xAdd);
        }
        
        public void AlignToButtonTop(Button b, float yAdd = 0f)
        {
            if (b == null)
            {
                Log.ErrorBadParameters();
                return;
            }
            
            MoveButtonY1(b.GetOrigAreaCopy().Y + yAdd);
        }
        
        public void AlignToButtonBottom(Button b, float yAdd = 0f)
        {
            if (b == null)
            {
                Log.ErrorBadParameters();
                return;
            }
            
            MoveButtonY2(b.GetOrigAreaCopy().Y2 + yAdd);
        }
        
        public void AlignToButtonVerticalCenter(Button b, float yAdd = 0f)
        {
            if (b == null)
            {
                Log.ErrorBadParameters();
                return;
            }
            
            MoveButtonYCenter(b.GetOrigAreaCopy().YCenter + yAdd);
        }
        
        public void KeepSameWidthAsButton(Button b, float wAdd = 0)
        {
            if (b == null)
            {
                Log.ErrorBadParameters();
                return;
            }
            
            SetOrigWidth(b.GetOrigAreaWidth() + wAdd);
        }
        
        public void KeepSameXPosAndWidthAsButton(Button b, float xAdd = 0, float wAdd = 0)
        {
            if (b == null)
            {
                Log.ErrorBadParameters();
                return;
            }
            
            // X is set before the width, so each value is copied from b independently.
            SetOrigXPos(b.GetOrigAreaXPos() + xAdd);
            SetOrigWidth(b.GetOrigAreaWidth() + wAdd);
        }
        
        public void KeepSameYPosAndHeightAsButton(Button b, float yAdd = 0f, float hAdd = 0f)
        {
            if (b == null)
            {
                Log.ErrorBadParameters();
                return;
            }
            
            SetOrigYPos(b.GetOrigAreaYPos() + yAdd);
            SetOrigHeight(b.GetOrigAreaHeight() + hAdd);
        }

        public void StretchToButtonRightEdge(Button b, float distanceToRightEdge)
        {
            if (b == null)
            {
                Log.ErrorBadParameters();
                return;
            }
            
            StretchButtonX2(b.GetOrigAreaCopy().X2 - distanceToRightEdge);
        }
        
        public void StretchRightEdgeToButtonLeftEdge(Button b, float distanceToLeftEdge)
        {
            if (b == null)
            {
                Log.ErrorBadParameters();
                return;
            }
            
            StretchButtonX2(b.GetOrigAreaCopy().X - distanceToLeftEdge);
        }
        
        /// <summary>
        /// Returns the vertical gap whichever button is above. Buttons that touch give 0 without an
        /// error, and overlapping buttons are logged and also give 0.
        /// </summary>
        public float YDistanceToButton(Button b)
        {
            if (b == null)
            {
                Log.ErrorBadParameters();
                return 0f;
            }

            if (b.GetOrigAreaY2() <= GetOrigAreaYPos())
            {
                return GetOrigAreaYPos() - b.GetOrigAreaY2();
            }

            if (GetOrigAreaY2() <= b.GetOrigAreaYPos())
            {
                return b.GetOrigAreaYPos() - GetOrigAreaY2();
            }

            Log.Error("Buttons overlap (" + _id + ", " + b._id + ").");

            return 0f;
        }
        
        /// <summary>
        /// Redistributes the row's total width in proportion to each button's text width, keeping
        /// the gaps and the first button's X. Example: widths of 100 and 100 (total 200) with text
        /// widths of 30 and 10 (total 40) become 150 and 50.
        /// </summary>
        public static void DistributeWidthsUsingTextWidths(List<Button> buttons)
        {
            if (buttons == null || buttons.Count == 0)
            {
                return;
            }

            float totalGivenWidth = 0.0f;
            float totalTextWidth = 0.0f;

            float? leftButtonXPos = null;
            Button leftButton = null;
            
            float? rightButtonX2 = null;
            Button rightButton = null;

            // There is one gap between each pair of neighbours. A single-button list gets an empty
            // array and only resizes itself.
            float[] origSpacing = new float[buttons.Count - 1];
            
            for (int i = 0; i < buttons.Count; i++)
            {
                Button b = buttons[i];
                if (b == null)
                {
                    Log.Error("No button (" + i + ").");
                    return;
                }

                if (b.IsShown() == false)
                {
                    Log.Error("Button " + b + " is not shown.");
                    return;
                }

                // Standard width is switched off, with a warning, before this button's width is
                // read.
                if (b._useStandardWidth)
                {
                    Log.Warning("Button " + b + " was using standard width.");
                    b.UseStandardWidth(false);
                }

                float givenWidth = b.GetOrigAreaWidth();
                float textWidth = b.GetTextWidth();

                if (givenWidth <= 0.0f)
                {
                    Log.Error("Button " + b + " has no width.");
                    return;
                }
                if (textWidth <= 0.0f)
                {
                    Log.Error("Button " + b + " has no text width.");
                    return;
                }

                totalGivenWidth += givenWidth;
                totalTextWidth += textWidth;

                // The leftmost and rightmost buttons are tracked so the checks below can confirm
                // the list runs from left to right at both ends.
                if (leftButtonXPos == null || b.GetOrigAreaXPos() < leftButtonXPos)
                {
                    leftButtonXPos = b.GetOrigAreaXPos();
                    leftButton = b;
                }

                if (rightButtonX2 == null || b.GetOrigAreaX2() > rightButtonX2)
                {
                    rightButtonX2 = b.GetOrigAreaX2();
                    rightButton = b;
                }

                if (i < buttons.Count - 1)
                {
                    // Each gap is measured from this button's right edge to the next button's left
                    // edge before any button is resized.
                    origSpacing[i] = buttons[i + 1].GetOrigAreaXPos() - b.GetOrigAreaX2();
                }
            }
            
            if (totalGivenWidth <= 0.0f || totalTextWidth <= 0.0f)
            {
                Log.ErrorInternalError();
                return;
            }

            // The ordering checks run before the second loop, so a list in the wrong order returns
            // without any widths or positions being changed.
            if (leftButton != buttons[0])
            {
                Log.Error("Left-most button is not the first button.");
                return;
            }
            
            if (rightButton != buttons[buttons.Count - 1])
            {
                Log.Error("Right-most button is not the last button.");
                return;
            }
            

            for (int i = 0; i < buttons.Count; i++)
            {
                Button b = buttons[i];

                // The proportional share keeps the sum of the new widths equal to totalGivenWidth.
                float newWidth = b.GetTextWidth() * totalGivenWidth / totalTextWidth;
                
                if (newWidth <= 0)
                {
                    Log.Error("No new width for button " + b + ".");
                    return;
                }
                
                b.SetOrigWidth(newWidth);
                
                if (i > 0)
                {
                    // Each button after the first is placed after its already resized left
                    // neighbour plus the gap measured earlier. Button 0 keeps its X.
                    b.SetOrigXPos(buttons[i - 1].GetOrigAreaX2() + origSpacing[i - 1]);
                }
            }
        }
        
        /// <summary>
        /// Caps every gap at maxSpacing and shares the reclaimed space equally among the button
        /// widths. Example: three buttons with gaps of 30 and 10 and a max of 20 give gaps of 20
        /// and 10, reclaim 10, and add 3.33 to each width.
        /// </summary>
        public static void ReduceSpacingBetweenButtonsIfNeeded(List<Button> buttons, float maxSpacing)
        {
            if (buttons == null)
            {
                return;
            }
            if (buttons.Count < 2)
            {
                return;
            }
            
            if (maxSpacing <= 0.0f)
            {
                Log.ErrorBadParameters();
                return;
            }

            // The gaps are measured first, because the resize loop below changes the positions
            // they depend on.
            float[] origSpacing = new float[buttons.Count - 1];
            float[] newSpacing = new float[buttons.Count - 1];

            for (int i = 0; i < buttons.Count; i++)
            {
                Button b = buttons[i];
                if (b.IsShown() == false)
                {
                    Log.Error("Button " + b + " is not shown.");
                    return;
                }

                if (i < buttons.Count - 1)
                {
                    origSpacing[i] = buttons[i + 1].GetOrigAreaXPos() - b.GetOrigAreaX2();
                }
            }
            
            float origTotalSpacing = 0.0f;
            float newTotalSpacing = 0.0f;

            for (int i = 0; i < buttons.Count - 1; i++)
            {
                if (origSpacing[i] > maxSpacing)
                {
                    newSpacing[i] = maxSpacing;
                }
                else
                {
                    newSpacing[i] = origSpacing[i];
                }

                origTotalSpacing += origSpacing[i];
                newTotalSpacing += newSpacing[i];
            }

            float oldSpacingReclaimed = origTotalSpacing - newTotalSpacing;
            
            // When no gap exceeds maxSpacing, nothing is reclaimed and the buttons are left as
            // they are.
            if (origTotalSpacing == newTotalSpacing)
            {
                return;
            }

            // Widths grow by the same total that the gaps shrink by, so the first button keeps its
            // X and the last button's right edge ends where it was.
            float amountAdd = oldSpacingReclaimed / buttons.Count;

            for (int i = 0; i < buttons.Count; i++)
            {
                Button b = buttons[i];
                
                b.SetOrigWidth(b.GetOrigAreaWidth() + amountAdd);
                
                if (i > 0)
                {
                    b.SetOrigXPos(buttons[i - 1].GetOrigAreaX2() + newSpacing[i - 1]);
                }
            }
        }

        /// <summary>
        /// Clears all background and overlay texbut state. A null id and a number of -1 mark "no
        /// texbut chosen".
        /// </summary>
        private void ResetTexButVars()
        {
            _hasCustomBackTexbut = false;
            _hasDefaultBackTexbut = false;
            _hasCustomOverlay = false;
            _customBackTexbut = new MWin.CustomTexBut();
            _customOverlay = new MWin.CustomTexBut();
            _backTexButId = null;
            _backTexButNum = -1;
            _overlayId = null;
            _overlayNum = -1;
        }

        /// <summary>
        /// Any custom background is destroyed first, then the default id is recorded. The standard
        /// texbut number for this button's type is looked up only when _mwin and its textures
        /// exist. Otherwise it keeps its previous value.
        /// </summary>
        internal void SetBackTexButToDefault()
        {
            DestroyCustomBackTexBut();
            _hasCustomBackTexbut = false;
            _backTexButId = "MWIN_TEXBUT_DEFAULT";
            _hasDefaultBackTexbut = true;
            
            if (_mwin == null || _mwin._textures == null)
            {
                return;
            }
            
            _backTexButNum = _mwin._textures.GetStandardTexButNum(GetDefaultBackTexForType(_type));
        }
    }
}

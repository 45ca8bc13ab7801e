/*
 * Draws the GUI each frame, runs the outline that marks the button focused by controller
 * navigation, and holds the popup sizing settings for MWin. Render runs RenderMain, which clears
 * or draws a background and then every desktop element except popups, then RenderPopups over it,
 * then RenderComplete for the focus outline. Both drawing passes record the depth-buffer, blending
 * and 2D states before drawing and undo only their own changes afterwards. The outline stays only
 * while SetActiveFrameButton keeps setting the claim flag that ActiveFrameTick clears;
 * RenderComplete hides it once the flag is found unset. Popup box and button sizes come from
 * per-device defaults that PopupInitButtonSizes copies into working arrays, and two loaders fill
 * layout and font settings from parsed files.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Newtonsoft.Json;
using Plugin.Clipboard;
using Plugin.CurrentActivity;
using Plugin.DeviceInfo;

namespace Engine.GUI
{
    public partial class MWin
    {
        /// <summary>
        /// Copies a parsed settings block into _settings: the two global flags, then one layout
        /// slot per iteration. Slot 0 takes NormalLayout and slots 1 to 4 take the four portrait
        /// and landscape layouts, in the order of the if chain. A null layout leaves its slot
        /// untouched.
        /// </summary>
        private void LoadSettingsFromFileSettings(MwpFileSettingsSettings ss)
        {
            _settings.ShrinkTexts = ss.ShrinkTexts;
            _settings.ChoiceHighlightType = ss.ChoiceHT;
            for (int np = 0; np < 5; np++)
            {
                MwpFileSettingsSettingsLayout ls = null;
                if (np == 0)
                {
                    ls = ss.NormalLayout;
                }
                else if (np == 1)
                {
                    ls = ss.IPhonePortraitLayout;
                }
                else if (np == 2)
                {
                    ls = ss.IPhoneLandscapeLayout;
                }
                else if (np == 3)
                {
                    ls = ss.IPadPortraitLayout;
                }
                else if (np == 4)
                {
                    ls = ss.IPadLandscapeLayout;
                }
                if (ls != null)
                {
                    // Each array is read by fixed index, so a short or null array throws here. The
                    // catch logs it, and fields assigned before the throw keep their new values.
                    // The rest of that slot keeps its old values, and the loop goes on to the next
                    // slot. Example: a TextArrowSizes with two entries sets ArrowW and ArrowH,
                    // then fails on ArrowXMargin, leaving everything after it unchanged.
                    try
                    {
                        _settings.Layouts[np].FontScale = new Vector2(ls.FontScale[0], ls.FontScale[1]);
                        _settings.Layouts[np].DefaultButtonW = ls.DefButtonSize[0];
                        _settings.Layouts[np].DefaultButtonH = ls.DefButtonSize[1];
                        _settings.Layouts[np].TextXMargin = ls.TextXMargins[0];
                        _settings.Layouts[np].TextXMarginPerc = ls.TextXMargins[1];
                        _settings.Layouts[np].TextDoubleLineYMult = ls.TextDLM[0];
                        _settings.Layouts[np].ArrowW = ls.TextArrowSizes[0];
                        _settings.Layouts[np].ArrowH = ls.TextArrowSizes[1];
                        _settings.Layouts[np].ArrowXMargin = ls.TextArrowSizes[2];
                        _settings.Layouts[np].SbButtonHorzH = ls.HorzHL[0];
                        _settings.Layouts[np].SbButtonHorzLength = ls.HorzHL[1];
                        _settings.Layouts[np].SbButtonVertW = ls.VertWL[0];
                        _settings.Layouts[np].SbButtonVertLength = ls.VertWL[1];
                        _settings.Layouts[np].SbButtonVertBackW = ls.VertExtra[0];
                        _settings.Layouts[np].SbButtonVertMinH = ls.VertExtra[1];
                        _settings.Layouts[np].SbButtonHorzMargin = ls.SbButMargings[0];
                        _settings.Layouts[np].SbButtonVertMargin = ls.SbButMargings[1];
                        _settings.Layouts[np].ListButtonW = ls.ListSizes[0];
                        _settings.Layouts[np].ListButtonH = ls.ListSizes[1];
                        _settings.Layouts[np].ListXMargin = ls.ListSizes[2];
                        _settings.Layouts[np].CheckW = ls.CheckSizes[0];
                        _settings.Layouts[np].CheckH = ls.CheckSizes[1];
                        _settings.Layouts[np].CheckTextXGap = ls.CheckSizes[2];
                        _settings.Layouts[np].CheckXMargin = ls.CheckSizes[3];
                        // Frame values are optional. Only an array of exactly four entries is
                        // applied; any other length, or null, keeps the slot's current frame
                        // settings without throwing.
                        if (ls.FrameSettings != null && ls.FrameSettings.Length == 4)
                        {
                            _settings.Layouts[np].FrameHeadingH = ls.FrameSettings[0];
                            _settings.Layouts[np].FrameCloseButtonW = ls.FrameSettings[1];
                            _settings.Layouts[np].FrameCloseButtonMarginX = ls.FrameSettings[2];
                            _settings.Layouts[np].FrameCloseButtonMarginY = ls.FrameSettings[3];
                        }
                        _settings.Layouts[np].WindowCropXMargin = ls.WinCropMargins[0];
                        _settings.Layouts[np].WindowCropYMargin = ls.WinCropMargins[1];
                    }
                    catch (Exception e)
                    {
                        Log.Exception(e);
                    }
                }
            }
        }
        /// <summary>
        /// Resolves the font settings file named in mwpFile.Settings, parses it as JSON into
        /// mwpFile.Fonts and then refreshes the layout settings. Returns false, after logging, when
        /// no file is named, the text is empty or parsing fails.
        /// </summary>
        private bool LoadFontSettingsFromFile(MwpFile mwpFile, string path, bool loadFromContentOnly)
        {
            string fontSettingsFile = mwpFile.Settings.FontSettingsFile;
            if (!fontSettingsFile.HasContent())
            {
                Log.Error("No file set.");
                return false;
            }
            // path is joined by plain string concatenation, so when it is not empty it must
            // already end with a separator. With loadFromContentOnly the directory part is
            // dropped: path "Content/" and file "fonts/a.json" give "Content/a.json".
            if (loadFromContentOnly)
            {
                fontSettingsFile = path + System.IO.Path.GetFileName(fontSettingsFile);
            }
            else if (System.IO.Path.GetDirectoryName(fontSettingsFile).IsEmpty())
            {
                if (path.HasContent() || File.IsContent(fontSettingsFile))
                {
                    fontSettingsFile = path + System.IO.Path.GetFileName(fontSettingsFile);
                }
                else
                {
                    fontSettingsFile = path + fontSettingsFile;
                }
            }
            // Empty text is rejected before parsing, so an empty file logs an error and returns
            // false without touching mwpFile.Fonts.
            string str = File.ReadAllText(fontSettingsFile);
            if (str.IsEmpty())
            {
                Log.Error("Could not read file.");
                return false;
            }
            try
            {
                // mwpFile.Fonts is replaced only when the whole text parses. On a JSON error the
                // previous value stays and UpdateLayoutSettings is not called.
                mwpFile.Fonts = JsonConvert.DeserializeObject<MwpFileFontsContainer>(str);
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return false;
            }
            UpdateLayoutSettings();
            return true;
        }
        /// <summary>
        /// Maps a name to the standard texture enum by its position in StandardTexNames, so that
        /// array's order must match the enum's values. The comparison is exact and case-sensitive.
        /// A null or empty name always logs, while an unknown name logs only when
        /// showErrorIfNotFound is set; both return null.
        /// </summary>
        public static Textures.StdTex? GetStandardTexButNumFromName(string name, bool showErrorIfNotFound = true)
        {
            if (string.IsNullOrEmpty(name))
            {
                Log.Error("No name.");
                return null;
            }
            for (int i = 0; i < StandardTexNames.Length; i++)
            {
                if (name.Equals(StandardTexNames[i]))
                {
                    return (Textures.StdTex)i;
                }
            }
            if (showErrorIfNotFound)
            {
                Log.Error("Uknown name: " + name);
            }
            return null;
        }
        /// <summary>
        /// Same lookup for overlays against StandardOverlayNames, but only the first five entries
        /// are searched. A name found at index 2 returns overlay value 2.
        /// </summary>
        public static Textures.StdOverlay? GetStandardOverlayFromName(string name, bool showErrorIfNotFound = true)
        {
            if (string.IsNullOrEmpty(name))
            {
                Log.Error("No name.");
                return null;
            }
            for (int i = 0; i < 5; i++)
            {
                if (name.Equals(StandardOverlayNames[i]))
                {
                    return (Textures.StdOverlay)i;
                }
            }
            if (showErrorIfNotFound)
            {
                Log.Error("Uknown name: " + name);
            }
            return null;
        }
        /// <summary>
        /// Asks the program for a redraw through NeedToRender; nothing is drawn in this call.
        /// </summary>
        internal void RenderNeeded()
        {
            _program.NeedToRender();
        }
        /// <summary>
        /// Order matters: popups are drawn after the main desktop so they cover it. The focus
        /// outline comes last so it sits on top of both.
        /// </summary>
        public void Render()
        {
            RenderMain();
            RenderPopups();
            RenderComplete();
        }
        /// <summary>
        /// Draws everything on the desktop except popups. Does nothing while MWin is off or hidden,
        /// or when the full-screen text entry call reports that it has taken the frame.
        /// </summary>
        public void RenderMain()
        {
            if (!_isOn) return;
            if (!_isShown) return;
            if (PopupRenderFullScreenTextEntryKI(true)) return;
            bool isPopuppedUpOr2D = false;
            if (!Log.CheckOk(_desktop != null, "No desktop")) return;

            // The clear step follows the configured ClearMethod. DontClearScreen keeps whatever
            // the game has already drawn underneath.
            switch (_settings.ClearMethod)
            {
                case ClearMethod.ClearScreenBuffer:
                {
                    _graphics.ClearScreenBuffer();
                    break;
                }
                case ClearMethod.ClearScreenAndDepthBuffers:
                {
                    _graphics.ClearScreenAndDepthBuffers();
                    break;
                }
                case ClearMethod.ClearUsingBackgroundImage:
                {
                    // The background image is a 2D draw, so 2D mode is set up before it. The other
                    // methods switch to 2D just after this switch, so exactly one Prepare result
                    // is kept for the restore at the end.
                    isPopuppedUpOr2D = _graphics.PrepareFor2DWithOrientationIfNeeded(true);
                    // A background texture from the settings takes priority over the built-in
                    // _bgTex.
                    if (_settings.BgTex != null)
                    {
                        _settings.BgTex.Draw();
                    }
                    else
                    {
                        _bgTex.Draw();
                    }
                    break;
                }
                case ClearMethod.DontClearScreen:
                {
                    break;
                }
            }

            if (_settings.ClearMethod != ClearMethod.ClearUsingBackgroundImage)
            {
                isPopuppedUpOr2D = _graphics.PrepareFor2DWithOrientationIfNeeded(true);
            }

            // The depth-buffer and blending states are read before anything changes, so the block
            // after drawing can restore exactly the state the caller had.
            bool turnedOnDB = _graphics.TurnOffDepthBufferIfNeeded();
            _graphics.GetBlendingState(out bool turnedOnBl, out Graphics.BlendStateType bType);
            _graphics.EnableDefaultBlendingType();
            // All desktop elements except popups are drawn inside this one Begin/End pair.
            _graphics.BeginRendering(false, false);

            _desktop.RenderAllExceptPopupCollection();

            _graphics.EndRendering();
            // Blending goes back to the state read before drawing: off if it was off, otherwise
            // the same blend type it had.
            if (!turnedOnBl)
            {
                _graphics.DisableBlending();
            }
            else
            {
                _graphics.EnableBlendingType(bType);
            }
            if (turnedOnDB)
            {
                _graphics.TurnOnDepthBuffer();
            }
            // RestoreAfter2D runs only when the Prepare call reported a change, which keeps
            // Prepare and Restore paired.
            if (isPopuppedUpOr2D)
            {
                _graphics.RestoreAfter2D();
            }
        }
        /// <summary>
        /// Draws the popup collection over the main pass, with the same save and restore of depth,
        /// blending and 2D state. Returns false when there is no graphics object, MWin is off or
        /// hidden, there is no popup collection or the desktop is missing. Returns true after
        /// drawing, or when the full-screen text entry call handled the frame instead.
        /// </summary>
        public bool RenderPopups()
        {
            if (_graphics == null) return false;
            if (!_isOn) return false;
            if (!_isShown) return false;
            if (_popupColl == null) return false;
            if (PopupRenderFullScreenTextEntryKI(false)) return true;
            if (!Log.CheckOk(_desktop != null, "No desktop")) return false;
            bool turnedOn2D = _graphics.PrepareFor2DWithOrientationIfNeeded(true);
            bool turnedOnDB = _graphics.TurnOffDepthBufferIfNeeded();
            _graphics.GetBlendingState(out bool turnedOnBl, out Graphics.BlendStateType bType);
            _graphics.EnableDefaultBlendingType();
            _graphics.BeginRendering(false, false);

            _desktop.RenderPopupCollection();

            _graphics.EndRendering();
            if (!turnedOnBl)
            {
                _graphics.DisableBlending();
            }
            else
            {
                _graphics.EnableBlendingType(bType);
            }
            if (turnedOnDB)
            {
                _graphics.TurnOnDepthBuffer();
            }
            if (turnedOn2D)
            {
                _graphics.RestoreAfter2D();
            }
            return true;
        }
        /// <summary>
        /// Draws the outline only if some button has claimed it since the last ActiveFrameTick.
        /// Otherwise the outline is switched off, so it disappears as soon as focus stops being set
        /// again.
        /// </summary>
        public void RenderComplete()
        {
            if (_activeFrameShown)
            {
                if (_activeFrameGotActiveButton)
                {
                    RenderActiveFrame();
                }
                else
                {
                    _activeFrameShown = false;
                }
            }
        }
        /// <summary>
        /// Unpacks the area and forwards it to RenderTextPart; the in modifiers pass the Dimension
        /// structs by reference instead of by value.
        /// </summary>
        internal void RenderText(int fontNum, Font.TextAlign xAlign, float xMargin, in Dimension area,
            in Dimension? parentArea, TextContainer text, bool active, bool doPrepareForDrawing,
            bool shrinkStrs)
        {
            RenderTextPart(fontNum, xAlign, xMargin, area.X, area.Y, area.W, area.H, parentArea, text, active,
                doPrepareForDrawing, shrinkStrs);
        }
        /// <summary>
        /// Same as the Dimension overload, for callers that already hold loose coordinates.
        /// </summary>
        internal void RenderText(int fontNum, Font.TextAlign xAlign, float xMargin, float x, float y, float w, float h,
            Dimension? parentArea, TextContainer text, bool active, bool doPrepareForDrawing, bool shrinkStrs)
        {
            RenderTextPart(fontNum, xAlign, xMargin, x, y, w, h, parentArea, text, active, doPrepareForDrawing,
                shrinkStrs);
        }
        /// <summary>
        /// Draws one line of text in the box x, y, w, h, offset by the parent's origin when one is
        /// given. The text is centred vertically and placed horizontally by xAlign. When shrinkStrs
        /// is set, text that would not fit is squeezed sideways. Does nothing for a missing font or
        /// empty text.
        /// </summary>
        internal void RenderTextPart(int fontNum, Font.TextAlign xAlign, float xMargin, float x, float y,
            float w, float h, Dimension? parentArea, TextContainer text, bool active, bool doPrepareForDrawing,
            bool shrinkStrs)
        {
            var font = _fonts.GetFont(fontNum);
            if (font == null) return;
            if (text.IsEmpty()) return;
            // The margin is multiplied by the window's widescreen ratio before any width or
            // position is worked out. A margin of 10 with a ratio of 1.2 becomes 12.
            xMargin *= _window._xWidescreenRatio;
            if (parentArea != null)
            {
                x += parentArea.Value.X;
                y += parentArea.Value.Y;
            }
            var scale = new Vector2(1.0f);
            bool setScale = false;
            if (shrinkStrs)
            {
                float maxw;
                if (xAlign == Font.TextAlign.Center)
                {
                    // Centred text loses the margin on both sides, other alignments on one side
                    // only. With w 200 and margin 10, Center gives 180 and Left or Right give 190.
                    maxw = w - xMargin - xMargin;
                }
                else
                {
                    maxw = w - xMargin;
                }
                // The font's current scale is copied before any change, so the font can be left as
                // found for the next text drawn with it.
                scale = font.GetScaleCopy();
                // The unscaled width is measured only when none is stored on the TextContainer
                // yet; later calls reuse the stored value.
                if (text.DrawWidthUnscaled == null)
                {
                    text.UpdateDrawWidth(font);
                }
                float drawWidth = text.DrawWidthUnscaled.Value * scale.X;
                // Only X is scaled, so the text gets narrower but keeps its height. Example: scale
                // 1.0, unscaled width 240 and maxw 180 give newscale 1.0 * 180 / 240 = 0.75,
                // making the drawn width exactly 180. The drawWidth > 0 test keeps zero out of the
                // divisor.
                if (drawWidth >= maxw && drawWidth > 0)
                {
                    float newscale = (scale.X * maxw) / drawWidth;
                    font.SetScale(newscale, scale.Y);
                    setScale = true;
                }
            }
            // Left and Right anchor at the margin edge, Center at the middle of the box, and the
            // draw call aligns the string to that anchor. ypos is the box's vertical middle, which
            // matches VertTextAlign.Center.
            float xTextPos, ypos;
            if (xAlign == Font.TextAlign.Left)
            {
                xTextPos = x + xMargin;
            }
            else if (xAlign == Font.TextAlign.Center)
            {
                xTextPos = x + w / 2.0f;
            }
            else
            {
                xTextPos = x + w - xMargin;
            }
            ypos = (y + h / 2.0f);
            // When doPrepareForDrawing is false the caller must already have prepared the font.
            // Otherwise the font is prepared and restored around this single draw.
            if (doPrepareForDrawing)
            {
                font.PrepareForDrawingWithOrientation(1, true);
                if (shrinkStrs)
                {
                    font.DrawStringPartAlign(xTextPos, ypos, xAlign, Font.VertTextAlign.Center, text, 0.0f, false);
                }
                else
                {
                    font.DrawStringPartAlign(xTextPos, ypos, xAlign, Font.VertTextAlign.Center, text, 0.0f, false);
                }
                font.RestoreAfterDrawing();
            }
            else
            {
                if (shrinkStrs)
                {
                    font.DrawStringPartAlign(xTextPos, ypos, xAlign, Font.VertTextAlign.Center, text, 0.0f, false);
                }
                else
                {
                    font.DrawStringPartAlign(xTextPos, ypos, xAlign, Font.VertTextAlign.Center, text, 0.0f, false);
                }
            }
            // The original scale is put back only when it was changed, using the copy taken before
            // shrinking.
            if (setScale)
            {
                font.SetScale(scale.X, scale.Y);
            }
        }
        /// <summary>
        /// Draws wrapped text in area, offset by the parent's origin, through DrawMultilineText,
        /// which receives the box width and height. There is no shrinking here, and the margin is
        /// used as passed.
        /// </summary>
        internal void RenderMultilineText(int fontNum, Font.TextAlign xAlign, float xMargin, Dimension area,
            Dimension? parentArea, TextContainer str, bool active, bool doPrepareForDrawing, bool shrinkStrs)
        {
            if (str.IsEmpty()) return;
            var font = _fonts.GetFont(fontNum);
            if (font == null) return;
            float x = area.X;
            float y = area.Y;
            if (parentArea != null)
            {
                x += parentArea.Value.X;
                y += parentArea.Value.Y;
            }
            float xpos;
            if (xAlign == Font.TextAlign.Left)
            {
                xpos = x + xMargin;
            }
            else if (xAlign == Font.TextAlign.Center)
            {
                xpos = x + area.W / 2.0f;
            }
            else
            {
                xpos = x + area.W - xMargin;
            }
            // ypos is the top of the box. area.H and VertTextAlign.Center are passed so the draw
            // call can place the block within that height.
            float ypos = y;
            if (doPrepareForDrawing)
            {
                font.PrepareForDrawingWithOrientation(1, true);
                font.DrawMultilineText(xpos, ypos, area.W, area.H, xAlign, Font.VertTextAlign.Center, str, true, 0);
                font.RestoreAfterDrawing();
            }
            else
            {
                font.DrawMultilineText(xpos, ypos, area.W, area.H, xAlign, Font.VertTextAlign.Center, str, true, 0);
            }
        }
        /// <summary>
        /// Advances the throb and maps its value to the outline alpha as value * 0.1 + 0.4, so a
        /// tick value of 0.5 gives alpha 0.45. It then clears the claim flag, which
        /// SetActiveFrameButton must set again before RenderComplete or the outline is hidden.
        /// </summary>
        private void ActiveFrameTick()
        {
            if (_activeFrameShown)
            {
                _activeFrameCol.SetAlpha(_activeFrameThrobVar.Tick() * 0.1f + 0.4f);
            }
            if (_activeFrameGotActiveButton)
            {
                _activeFrameGotActiveButton = false;
            }
        }
        /// <summary>
        /// Moves the focus outline to button b and, for Choice buttons, to one of its parts. Works
        /// only while navigating with the D-pad, and only for a button whose window exists, is
        /// active and allows the outline. Otherwise the call is ignored and the claim flag is not
        /// set.
        /// </summary>
        internal void SetActiveFrameButton(Button b, int? part = null)
        {
            if (!_controllerNavigatingUsingDPad) return;
            if (b == null || b._window == null || !b._window.IsActive()) return;
            if (b._window._activeFrameDisabled) return;
            // The first use creates the throb and a white colour. The immediate tick gives the
            // outline its first alpha, and because that tick clears the claim flag, the flag is
            // set only after it.
            if (!_activeFrameShown)
            {
                if (_activeFrameThrobVar == null)
                {
                    _activeFrameThrobVar = new Misc.ThrobVar(_program, 3.0f, 0.0f, 1.0f, 180.0f);
                    _activeFrameCol = (ColourRGBA)Colour.White;
                }
                _activeFrameShown = true;
                ActiveFrameTick();
            }
            Button oldButton = _activeFrameButton;
            int? oldPart = _activeFrameButtonPart;
            _activeFrameButton = b;
            _activeFrameGotActiveButton = true;
            // The part is worked out again only for a new button or an explicit part. Repeated
            // calls for the same button with no part keep the current part.
            if (_activeFrameButton != oldButton || part != null)
            {
                if (_activeFrameButton._type == Button.ButtonType.Choice)
                {
                    if (_activeFrameButton.IsEnabled())
                    {
                        if (part != null)
                        {
                            _activeFrameButtonPart = part;
                        }
                        else
                        {
                            // With no part given, the part under the mouse cursor wins, then the
                            // choice's current selection. Example: a three-item choice with the
                            // cursor over item 1 picks 1 even when item 2 is selected.
                            for (int i = 0; i < _activeFrameButton.ChoiceGetNumItems(); i++)
                            {
                                Dimension a = _activeFrameButton.GetActualAreaForPart(i);
                                if (IsMouseScreenCursorInArea(in a))
                                {
                                    part = i;
                                    break;
                                }
                            }
                            if (part != null)
                            {
                                _activeFrameButtonPart = part;
                            }
                            else
                            {
                                _activeFrameButtonPart = _activeFrameButton.ChoiceGetSel();
                            }
                        }
                    }
                    else
                    {
                        // A disabled choice, like any non-choice button, has no part, and asking
                        // for one is logged.
                        if (part != null)
                        {
                            Log.Error("Choice button is not enabled.");
                        }
                        _activeFrameButtonPart = null;
                    }
                }
                else
                {
                    if (part != null)
                    {
                        Log.ErrorNeedsUpdating();
                    }
                    _activeFrameButtonPart = null;
                }
            }
            // The outline area is rebuilt only when the button changes, or when a part given or
            // found under the cursor differs from the previous part. Steady focus keeps the stored
            // area.
            if (_activeFrameButton != oldButton
                || part != null && !(_activeFrameButtonPart.Equals(oldPart)))
            {
                // For a Choice part, only X and W are replaced with the part's span; the button's
                // Y and H stay. The box is then shrunk by ReduceActiveFrameSizeForPart's defaults.
                _activeFrameArea = b.GetActualAreaCopy();
                if (_activeFrameButton._type == Button.ButtonType.Choice
                    && _activeFrameButtonPart != null)
                {
                    _activeFrameButton.ChoiceGetPartArea(_activeFrameButtonPart.Value, out float cpos, out float cw);
                    _activeFrameArea.X = cpos;
                    _activeFrameArea.W = cw;
                    ReduceActiveFrameSizeForPart(ref _activeFrameArea);
                }
            }
            // Focus moving to another button always ends a capture and notifies the callback with
            // the new button, the old button and false.
            if (_activeFrameButton != oldButton)
            {
                _activeFrameCaptured = false;
                _activeFrameChangedCB?.Invoke(_activeFrameButton, oldButton, false);
            }
        }
        /// <summary>
        /// Clears focus, part and capture. The callback fires only when a button was focused, since
        /// the new value is null. _activeFrameShown is left as is, and RenderActiveFrame draws
        /// nothing without a button.
        /// </summary>
        public void TurnOffActiveFrame()
        {
            var oldButton = _activeFrameButton;
            _activeFrameButton = null;
            _activeFrameButtonPart = null;
            _activeFrameCaptured = false;
            if (_activeFrameButton != oldButton)
            {
                _activeFrameChangedCB?.Invoke(_activeFrameButton, oldButton, false);
            }
        }
        public Button GetActiveFrameButton()
        {
            return _activeFrameButton;
        }
        /// <summary>
        /// Passing null clears only the part and keeps the outline area. Any other value goes
        /// through SetActiveFrameButton, so it needs a focused Choice button and, like that method,
        /// has no effect unless D-pad navigation is on.
        /// </summary>
        public void SetActiveFrameButtonPart(int? part)
        {
            if (part == null)
            {
                _activeFrameButtonPart = null;
                return;
            }
            if (_activeFrameButton == null)
            {
                Log.Error("No active frame button set");
                return;
            }
            if (_activeFrameButton._type != Button.ButtonType.Choice)
            {
                Log.ErrorNotImplemented();
                return;
            }
            SetActiveFrameButton(_activeFrameButton, part);
        }
        public int? GetActiveFrameButtonPart()
        {
            return _activeFrameButtonPart;
        }
        public void SetActiveFrameChangedCB(ActiveFrameChangedDelegate cb)
        {
            _activeFrameChangedCB = cb;
        }
        internal bool IsActiveFrameCaptured()
        {
            return _activeFrameCaptured;
        }
        /// <summary>
        /// Capturing and uncapturing report the same button as both new and old, with true, so the
        /// callback can tell a capture change from a focus move. The capture state decides which
        /// area RenderActiveFrame outlines.
        /// </summary>
        internal void CaptureActiveFrame(bool playSound)
        {
            _activeFrameCaptured = true;
            if (playSound) PlaySound(SoundEvent.OptionPress);
            _activeFrameChangedCB?.Invoke(_activeFrameButton, _activeFrameButton, true);
        }
        internal void UncaptureActiveFrame(bool playSound)
        {
            _activeFrameCaptured = false;
            if (playSound) PlaySound(SoundEvent.OptionPress);
            _activeFrameChangedCB?.Invoke(_activeFrameButton, _activeFrameButton, true);
        }
        /// <summary>
        /// Shrinks d by reduceX on the left and right and by reduceY on the top and bottom. With
        /// the defaults, X 10, W 50, Y 5, H 20 become X 13, W 44, Y 6, H 18. A width under 6 would
        /// go negative.
        /// </summary>
        internal void ReduceActiveFrameSizeForPart(ref Dimension d, float reduceX = 3, float reduceY = 1)
        {
            d.X += reduceX;
            d.W -= reduceX + reduceX;
            d.Y += reduceY;
            d.H -= reduceY + reduceY;
        }
        /// <summary>
        /// Draws the Outline texture tinted by the throbbing colour: around _activeFrameArea when
        /// not captured, and around _activeFrameCaptureArea when captured. The using block sets up
        /// 2D drawing and ends it when the scope exits, the early return included.
        /// </summary>
        private void RenderActiveFrame()
        {
            if (_activeFrameButton == null || !_activeFrameButton.IsShown()) return;
            using (new Graphics.SetupFor2DRender(_graphics))
            {
                if (!_activeFrameCaptured)
                {
                    _textures.DrawTextureButton(_textures.GetStandardTexButNum(Textures.StdTex.Outline),
                        Textures.State.Normal, _activeFrameArea, _activeFrameCol);
                    return;
                }
                else
                {
                    _textures.DrawTextureButton(_textures.GetStandardTexButNum(Textures.StdTex.Outline),
                        Textures.State.Normal, _activeFrameCaptureArea, _activeFrameCol);
                }
            }
        }
        public Button PopupGetMessageButton()
        {
            return _popupMessageButton;
        }
        public Button PopupGetOkButton()
        {
            return _popupOkButton;
        }
        public Button PopupGetCancelButton()
        {
            return _popupCancelButton;
        }
        public Button PopupGetNoButton()
        {
            return _popupNoButton;
        }
        public Button PopupGetExtraButton()
        {
            return _popupExtraButton;
        }
        public Button PopupGetTextEditButton()
        {
            return _popupTextEditButton;
        }
        public Button PopupGetPanelButton()
        {
            return _popupPanelButton;
        }
        public ScriptButton PopupGetScriptButton()
        {
            return _popupScriptButton;
        }
        public Button PopupGetChoiceButton()
        {
            return _popupChoiceButton;
        }
        /// <summary>
        /// Resets popup state and style, then stores the per-device default box and button sizes.
        /// The defaults must be set before PopupInitButtonSizes, which copies them into the working
        /// arrays.
        /// </summary>
        private void PopupInit()
        {
            _popupOn = false;
            _popupSaveMouseOverCollections = -1;
            _popupSaveCursorPos = null;
            _popupDisabledComMenu = -1;
            _popupWinBackTexbutId = TexbutDefaultId;
            _popupTitleTexbutId = TexbutDefaultId;
            _popupTitleFontId = FontDefaultId;
            _popupButtonsTexbutId = TexbutDefaultId;
            _popupButtonsFontId = FontDefaultId;
            _popupTextCol.SetBlack();
            _popupTextScale = new Vector2(1.0f);
            _popupTitleTextCol.SetBlack();
            _popupTitleTextScale = new Vector2(1.0f);
            _popupTextScaleMultiplier = 1.0f;
            _popupDefaultMinBoxWD = 50.0f;
            _popupDefaultMaxBoxWD = 600.0f;
            _popupDefaultButtonWD = 60.0f;
            _popupDefaultButtonHD = 30.0f;
            _popupDefaultMinBoxWHp = 500.0f;
            _popupDefaultMaxBoxWHp = 630.0f;
            _popupDefaultButtonWHp = 160.0f;
            _popupDefaultButtonHHp = 40.0f;
            _popupDefaultMinBoxWHl = 400.0f;
            _popupDefaultMaxBoxWHl = 630.0f;
            _popupDefaultButtonWHl = 120.0f;
            _popupDefaultButtonHHl = 50.0f;
            _popupDefaultMinBoxWTp = 300.0f;
            _popupDefaultMaxBoxWTp = 600.0f;
            _popupDefaultButtonWTp = 110.0f;
            _popupDefaultButtonHTp = 30.0f;
            _popupDefaultMinBoxWTl = 200.0f;
            _popupDefaultMaxBoxWTl = 600.0f;
            _popupDefaultButtonWTl = 90.0f;
            _popupDefaultButtonHTl = 35.0f;
            PopupInitButtonSizes();
            _popupBoxSize = new Vector2(0.0f);
            _popupTextColourType = 0;
            _popupDontDarkenScreen = false;
            _popupRemovePopupTime = null;
            _popupTitleTextAlign = Font.TextAlign.Left;
            _popupNextFirstLetterCapsKI = false;
            _popupNextTextEditTypeKI = Button.TextEditType.String;
            _popupNextHideTextKI = false;
        }
        /// <summary>
        /// Fills index 0 and index 1 of the working arrays from the defaults. On mobile, tablets
        /// put the Tp values in index 0 and the Tl values in index 1, and other mobiles the Hp and
        /// Hl values. On desktop both indexes get the same values. Button widths pass through a
        /// separate default array per platform before reaching _popupButtonWs.
        /// </summary>
        private void PopupInitButtonSizes()
        {
            if (Platform.IsMobile())
            {
                if (Platform.IsTablet())
                {
                    _popupMinBoxWs[0] = _popupDefaultMinBoxWTp;
                    _popupMaxBoxWs[0] = _popupDefaultMaxBoxWTp;
                    _popupDefaultButtonWsMobile[0] = _popupDefaultButtonWTp;
                    _popupButtonHs[0] = _popupDefaultButtonHTp;
                    _popupMinBoxWs[1] = _popupDefaultMinBoxWTl;
                    _popupMaxBoxWs[1] = _popupDefaultMaxBoxWTl;
                    _popupDefaultButtonWsMobile[1] = _popupDefaultButtonWTl;
                    _popupButtonHs[1] = _popupDefaultButtonHTl;
                }
                else
                {
                    _popupMinBoxWs[0] = _popupDefaultMinBoxWHp;
                    _popupMaxBoxWs[0] = _popupDefaultMaxBoxWHp;
                    _popupDefaultButtonWsMobile[0] = _popupDefaultButtonWHp;
                    _popupButtonHs[0] = _popupDefaultButtonHHp;
                    _popupMinBoxWs[1] = _popupDefaultMinBoxWHl;
                    _popupMaxBoxWs[1] = _popupDefaultMaxBoxWHl;
                    _popupDefaultButtonWsMobile[1] = _popupDefaultButtonWHl;
                    _popupButtonHs[1] = _popupDefaultButtonHHl;
                }
                for (int i = 0; i < 2; i++)
                {
                    _popupButtonWs[i] = _popupDefaultButtonWsMobile[i];
                }

                return;
            }
            for (int i = 0; i < 2; i++)
            {
                _popupMinBoxWs[i] = _popupDefaultMinBoxWD;
                _popupMaxBoxWs[i] = _popupDefaultMaxBoxWD;
                _popupDefaultButtonWsDesktop[i] = _popupDefaultButtonWD;
                _popupButtonHs[i] = _popupDefaultButtonHD;
            }
            for (int i = 0; i < 2; i++)
            {
                _popupButtonWs[i] = _popupDefaultButtonWsDesktop[i];
            }
        }
        /// <summary>
        /// Only one popup may be shown at a time, and none while MWin is off. Errors are logged
        /// only when showErrorIfCannot is set.
        /// </summary>
        public bool CanShowPopup(bool showErrorIfCannot = false)
        {
            if (!_isOn)
            {
                if (showErrorIfCannot)
                {
                    Log.Error("MWin is not on.");
                }
                return false;
            }
            if (_popupOn)
            {
                if (showErrorIfCannot)
                {
                    Log.Error("A popup is already on.");
                }
                return false;
            }
            return true;
        }
        public bool PopupIsOn()
        {
            return _popupOn;
        }
        /// <summary>
        /// Each argument is optional: an empty or null string, or a null value, leaves the current
        /// setting, so a caller can change only the title font, for example.
        /// </summary>
        public void PopupSetupTexturesAndFonts(string winBackTexbutId, string titleTexbutId, string titleFontId,
            string buttonsTexbutId, string buttonsFontId, ColourRGBA? textCol, Vector2? textScale, ColourRGBA? titleTextCol, Vector2? titleTextScale, Font.TextAlign? titleTextAlign)
        {
            if (winBackTexbutId.HasContent())
            {
                _popupWinBackTexbutId = winBackTexbutId;
            }
            if (titleTexbutId.HasContent())
            {
                _popupTitleTexbutId = titleTexbutId;
            }
            if (titleFontId.HasContent())
            {
                _popupTitleFontId = titleFontId;
            }
            if (buttonsTexbutId.HasContent())
            {
                _popupButtonsTexbutId = buttonsTexbutId;
            }
            if (buttonsFontId.HasContent())
            {
                _popupButtonsFontId = buttonsFontId;
            }
            if (textCol != null)
            {
                _popupTextCol = textCol.Value;
            }
            if (textScale != null)
            {
                _popupTextScale = textScale.Value;
            }
            if (titleTextCol != null)
            {
                _popupTitleTextCol = titleTextCol.Value;
            }
            if (titleTextScale != null)
            {
                _popupTitleTextScale = titleTextScale.Value;
            }
            if (titleTextAlign != null)
            {
                _popupTitleTextAlign = titleTextAlign.Value;
            }
        }
        /// <summary>
        /// A positive value replaces the matching desktop default, and zero or below keeps it. The
        /// working arrays pick up these defaults when PopupInitButtonSizes next runs.
        /// </summary>
        private void PopupSetDefaultBoxAndButtonSizesDesktop(float minBoxW, float maxBoxW, float buttonW, float buttonH)
        {
            if (minBoxW > 0) _popupDefaultMinBoxWD = minBoxW;
            if (maxBoxW > 0) _popupDefaultMaxBoxWD = maxBoxW;
            if (buttonW > 0) _popupDefaultButtonWD = buttonW;
            if (buttonH > 0) _popupDefaultButtonHD = buttonH;
        }
        /// <summary>
        /// Same rule for all sixteen mobile defaults: a positive value replaces the default, and
        /// zero or below keeps it.
        /// </summary>
        private void PopupSetDefaultBoxAndButtonSizesMobile(float minBoxWHp, float maxBoxWHp, 
            float buttonWHp, float buttonHHp, float minBoxWHl, float maxBoxWHl, float buttonWHl, float buttonHHl,
            float minBoxWTp, float maxBoxWTp, float buttonWTp, float buttonHTp, float minBoxWTl, float maxBoxWTl, 
            float buttonWTl, float buttonHTl)
        {
            Log.Error("NOT TESTED");
            if (minBoxWHp > 0) _popupDefaultMinBoxWHp = minBoxWHp;
            if (maxBoxWHp > 0) _popupDefaultMaxBoxWHp = maxBoxWHp;
            if (buttonWHp > 0) _popupDefaultButtonWHp = buttonWHp;
            if (buttonHHp > 0) _popupDefaultButtonHHp = buttonHHp;
            if (minBoxWHl > 0) _popupDefaultMinBoxWHl = minBoxWHl;
            if (maxBoxWHl > 0) _popupDefaultMaxBoxWHl = maxBoxWHl;
            if (buttonWHl > 0) _popupDefaultButtonWHl = buttonWHl;
            if (buttonHHl > 0) _popupDefaultButtonHHl = buttonHHl;
            if (minBoxWTp > 0) _popupDefaultMinBoxWTp = minBoxWTp;
            if (maxBoxWTp > 0) _popupDefaultMaxBoxWTp = maxBoxWTp;
            if (buttonWTp > 0) _popupDefaultButtonWTp = buttonWTp;
            if (buttonHTp > 0) _popupDefaultButtonHTp = buttonHTp;
            if (minBoxWTl > 0) _popupDefaultMinBoxWTl = minBoxWTl;
            if (maxBoxWTl > 0) _popupDefaultMaxBoxWTl = maxBoxWTl;
            if (buttonWTl > 0) _popupDefaultButtonWTl = buttonWTl;
            if (buttonHTl > 0) _popupDefaultButtonHTl = buttonHTl;
        }
        /// <summary>
        /// Overrides the working sizes at index 0 and index 1. Each value has three cases: a
        /// positive value sets it, -2 puts back the device default (Tp or Tl values on tablets, Hp
        /// or Hl otherwise), and any other value, such as 0 or -1, keeps the current size. Example:
        /// on a tablet, minBoxWP of -2 resets _popupMinBoxWs[0] to _popupDefaultMinBoxWTp.
        /// </summary>
        private void PopupSetupButtonSizesMobile(float minBoxWP, float maxBoxWP, float minBoxWL,
            float maxBoxWL, float buttonWP, float buttonHP, float buttonWL, float buttonHL)
        {
            PopupSetupButtonWidthsMobile(buttonWP, buttonWL);
            if (minBoxWP > 0) _popupMinBoxWs[0] = minBoxWP;
            if (maxBoxWP > 0) _popupMaxBoxWs[0] = maxBoxWP;
            if (buttonHP > 0) _popupButtonHs[0] = buttonHP;
            if (minBoxWL > 0) _popupMinBoxWs[1] = minBoxWL;
            if (maxBoxWL > 0) _popupMaxBoxWs[1] = maxBoxWL;
            if (buttonHL > 0) _popupButtonHs[1] = buttonHL;
            if (Platform.IsTablet())
            {
                if (minBoxWP == -2) _popupMinBoxWs[0] = _popupDefaultMinBoxWTp;
                if (maxBoxWP == -2) _popupMaxBoxWs[0] = _popupDefaultMaxBoxWTp;
                if (buttonHP == -2) _popupButtonHs[0] = _popupDefaultButtonHTp;
                if (minBoxWL == -2) _popupMinBoxWs[1] = _popupDefaultMinBoxWTl;
                if (maxBoxWL == -2) _popupMaxBoxWs[1] = _popupDefaultMaxBoxWTl;
                if (buttonHL == -2) _popupButtonHs[1] = _popupDefaultButtonHTl;
            }
            else
            {
                if (minBoxWP == -2) _popupMinBoxWs[0] = _popupDefaultMinBoxWHp;
                if (maxBoxWP == -2) _popupMaxBoxWs[0] = _popupDefaultMaxBoxWHp;
                if (buttonHP == -2) _popupButtonHs[0] = _popupDefaultButtonHHp;
                if (minBoxWL == -2) _popupMinBoxWs[1] = _popupDefaultMinBoxWHl;
                if (maxBoxWL == -2) _popupMaxBoxWs[1] = _popupDefaultMaxBoxWHl;
                if (buttonHL == -2) _popupButtonHs[1] = _popupDefaultButtonHHl;
            }
        }
    }
}

/*
 * Shows scrollable, multi-paragraph text inside a button, with per-paragraph colour, size and
 * alignment taken from three-character markers such as "<1>" embedded in the text. ParseText
 * splits the text into paragraphs, and CalcLinesInPars wraps each paragraph into laid-out lines
 * with y offsets and works out the total and visible heights. GetSideBarDimensions then decides
 * from those heights whether a vertical scrollbar and, on mobile, a touch scroller are needed.
 * Rendering draws the visible lines offset by CurYPos. CurYPos is shared with the scrollbar, the
 * scroller and auto-scroll, so any of them can move the text.
 */
using System;
using System.Collections.Generic;

namespace Engine
{
	namespace GUI
	{
		public class ScriptButton : Button
		{
			/// <summary>
			/// Geometry of the right-hand scroll strip: X1..Y2 is the whole strip, and the
			/// B-prefixed values are the inset thumb area and its position.
			/// </summary>
			public class ScriptSideBarInfo
			{
				public float MainButtonWidth;
				public float X1, Y1;
				public float X2, Y2;
				public float W, H;
				public float Bx1, By1;
				public float Bx2, By2;
				public float Bw, Bh;
			}

			/// <summary>
			/// One paragraph of the source text: StartPos is inclusive and EndPos exclusive, both
			/// in _info.Text, and Style is -1 when the paragraph has no leading marker.
			/// </summary>
			public class ScriptParInfo
			{
				public sbyte Style;
				public Font.TextAlign Align;
				public int StartPos, EndPos;
				public bool HasNewLine;
			}

			/// <summary>
			/// A laid-out line; LineInfo is null for placeholder entries from empty or unmeasurable
			/// paragraphs, which rendering skips.
			/// </summary>
			public class ScriptLineInfo
			{
				public sbyte Style;
				public Font.MultilineTextLineInfo LineInfo;
			}

			public class ScriptStyle
			{
				public ColourRGBA Col;
				public float TextSizeMult;
			}

			/// <summary>
			/// CurYPos is a holder rather than a float because the scrollbar registers it and
			/// writes to it directly.
			/// </summary>
			public class ScriptInfo
			{
				public string Text;
				public List<ScriptParInfo> ParInfos = new List<ScriptParInfo>();
				public List<ScriptLineInfo> LineInfos = new List<ScriptLineInfo>();
				public FloatHolder CurYPos = new FloatHolder(0);
				public float TotalHeight;
				public float AreaHeight;
				public bool NeedSideBar;
				public float StartDragY;
				/// <summary>
				/// Index s holds style s+1, so styles 1..4 are stored and style 0 means the
				/// button's own colour and scale.
				/// </summary>
				public ScriptStyle[] Styles = new ScriptStyle[MAX_STYLES - 1];
				public ScriptSideBarInfo SideBarInfo = new ScriptSideBarInfo();
				public bool AutoScroll;
				public float AutoScrollSpeed;
				public bool CenterContentVertically;
				public float? CenterContentYPosAdjust;
				public float? LineSpacingAdjustment;
			}

			public const int MAX_STYLES = 5;

			private ScriptInfo _info = new ScriptInfo();
			private Scroller _scroller;
			private VertScrollbar _vertScrollbar;

			/// <summary>
			/// Reset replaces the ScriptInfo made just above and fills in the default styles. The
			/// scrollbar is only built when the window has textures, so every later use checks it
			/// for null.
			/// </summary>
			public ScriptButton(MWin mw, string id, Group parent, string texbutId,
				float x, float y, float w, float h)
				: base(mw, id, parent, ButtonType.Script, texbutId, "", x, y, w, h)
			{
				_info = new ScriptInfo();
				_vertScrollbar = null;

				_scroller = new Scroller(_program);

				Reset();

				if (mw != null && mw._textures != null)
				{
					MWin.LayoutSettings settings = mw._layoutSettings[(int)mw.GetScreenLayout()];
					_vertScrollbar = new VertScrollbar(mw, "Script_VS", parent, "MWIN_TEXBUT_DEFAULT", null, x + w - settings.SbButtonVertW, y, settings.SbButtonVertW, h);
					_vertScrollbar.SetValues(0, 1, 0, 0);
					_vertScrollbar.SetPos(0, false);
				}
				else
				{
					_vertScrollbar = null;
				}
			}

			~ScriptButton()
			{
				if (_vertScrollbar != null)
				{
					_vertScrollbar = null;
				}
				Free();
				Reset();
			}

			/// <summary>
			/// Style multiplier 0 means "keep the button's scale", because size is only applied
			/// when TextSizeMult is greater than zero.
			/// </summary>
			public override void Reset()
			{
				_info = new ScriptInfo();
				_type = ButtonType.Script;

				for (int s = 0; s < MAX_STYLES - 1; s++)
				{
					_info.Styles[s] = new ScriptStyle();
				}

				for (int i = 1; i < MAX_STYLES; i++)
				{
					SetStyle(i, Colour.White, 1.0f, 0.0f);
				}
			}

			/// <summary>
			/// Keeps the current text and re-parses it from the top, so it can rebuild lines after
			/// ClearText or after style sizes or line spacing change.
			/// </summary>
			public void Reload()
			{
				_info.CurYPos.Value = 0;

				if (_info.Text.HasContent())
				{
					ParseText();
				}
				else
				{
					_info.ParInfos.Clear();
					_info.LineInfos.Clear();
				}

				GetSideBarDimensions();
			}

			/// <summary>
			/// Setting _setup here is what lets TickAutoScroll start moving the text.
			/// </summary>
			public void SetContent(string text)
			{
				_info.Text = text;
				_info.CurYPos.Value = 0;
				ParseText();
				_leftArrow = false;
				_rightArrow = false;
				_setup = true;

				GetSideBarDimensions();
			}

			public void SetContentToButtonText()
			{
				if (GetText() == null)
				{
					Log.Error("No text");
					return;
				}
				_info.Text = GetText();
				_info.CurYPos.Value = 0;
				ParseText();
				_leftArrow = false;
				_rightArrow = false;
				_setup = true;

				GetSideBarDimensions();
			}

			/// <summary>
			/// Only the parsed lists are dropped; _info.Text stays, so a later Reload shows the
			/// same text again.
			/// </summary>
			public void ClearText()
			{
				Free();
				_info.CurYPos.Value = 0;

				GetSideBarDimensions();
			}

			/// <summary>
			/// This is the colour used for lines with no stored style, that is style -1, 0 or 5.
			/// </summary>
			public void SetTextColours(float r, float g, float b, float a)
			{
				SetTextColour(r, g, b, a);
			}

			public void SetTextColours(ColourRGB col, float a)
			{
				SetTextColour(col.R, col.G, col.B, a);
			}

			public void SetTextColours(ColourRGBA col)
			{
				SetTextColour(col.R, col.G, col.B, col.A);
			}

			/// <summary>
			/// Colour is read at render time and shows at once, but a size multiplier only affects
			/// layout at the next CalcLinesInPars, for example through Reload.
			/// </summary>
			public void SetStyle(int styleNum, ColourRGB colour, float a = 1.0f, float textSizeMult = 0.0f)
			{
				if (styleNum < 1 || styleNum >= MAX_STYLES)
				{
					if (styleNum == 0)
					{
						Log.Error("Style 0 is the button style and cannot be changed");
					}
					else
					{
						Log.Error("Invalid style num " + styleNum);
					}
					return;
				}
				_info.Styles[styleNum - 1].Col = new ColourRGBA(colour, a);
				_info.Styles[styleNum - 1].TextSizeMult = textSizeMult;
			}

			public void SetStyle(int styleNum, float r, float g, float b, float a = 1.0f, float textSizeMult = 0.0f)
			{
				SetStyle(styleNum, new ColourRGB(r, g, b), a, textSizeMult);
			}

			/// <summary>
			/// Only stored; it takes effect at the next CalcLinesInPars.
			/// </summary>
			public void SetLineSpacingAdjustment(float? lineSpacingAdjustment = null)
			{
				_info.LineSpacingAdjustment = lineSpacingAdjustment;
			}

			/// <summary>
			/// GetSideBarDimensions takes its no-sidebar path while AutoScroll is set, hiding the
			/// scrollbar and placing CurYPos at -AreaHeight so the text starts just below the
			/// visible area.
			/// </summary>
			public void AutoScroll(float autoScrollSpeed)
			{
				_info.AutoScroll = true;
				_info.AutoScrollSpeed = autoScrollSpeed;

				GetSideBarDimensions();
			}

			/// <summary>
			/// A marker is '&lt;' or '&gt;', a digit 0-5, then '&lt;' or '&gt;'. The outer
			/// characters pick the alignment: "&lt;n&lt;" is left, "&gt;n&gt;" is right,
			/// "&lt;n&gt;" is centre, and "&gt;n&lt;" is unset. Worked example:
			/// "&lt;1&gt;Title\nBody" gives paragraph 3..8 ("Title", style 1, centred, newline) and
			/// paragraph 9..13 ("Body", style -1, unset).
			/// </summary>
			public void ParseText()
			{
				Free();

				if (!_info.Text.HasContent())
				{
					return;
				}

				_info.ParInfos.Clear();
				_info.LineInfos.Clear();

				int textLen = _info.Text.Length;
				int startPos = 0;
				ScriptParInfo parInfo = new ScriptParInfo();

				for (int i = 0; i < textLen; i++)
				{
					// curStyle detects a marker starting at i, and nextStyle detects one starting
					// at i+1, so the current paragraph can be closed just before the marker.
					int curStyle = -1;
					int nextStyle = -1;
					if (i < textLen - 2)
					{
						if (_info.Text[i] == '<' || _info.Text[i] == '>')
						{
							if (_info.Text[i + 1] >= '0' && _info.Text[i + 1] <= '5')
							{
								if (_info.Text[i + 2] == '<' || _info.Text[i + 2] == '>')
								{
									// Subtracting 48 turns the ASCII digit '0'..'5' into 0..5. A
									// marker "<5<" passes this check, but only styles up to 4 are
									// stored, so style 5 falls back to the button colour and
									// scale.
									curStyle = ((int)_info.Text[i + 1]) - 48;
								}
							}
						}
					}
					if (i < textLen - 3)
					{
						if (_info.Text[i + 1] == '<' || _info.Text[i + 1] == '>')
						{
							if (_info.Text[i + 2] >= '0' && _info.Text[i + 2] <= '5')
							{
								if (_info.Text[i + 3] == '<' || _info.Text[i + 3] == '>')
								{
									nextStyle = ((int)_info.Text[i + 2]) - 48;
								}
							}
						}
					}
					// A paragraph's style, alignment and start are fixed at its first character. A
					// leading marker is skipped by starting three characters later.
					if (i == startPos || curStyle >= 0)
					{
						parInfo.Style = (sbyte)curStyle;

						if (curStyle >= 0)
						{
							if (_info.Text[i] == '<' && _info.Text[i + 2] == '<')
							{
								parInfo.Align = Font.TextAlign.Left;
							}
							else if (_info.Text[i] == '>' && _info.Text[i + 2] == '>')
							{
								parInfo.Align = Font.TextAlign.Right;
							}
							else if (_info.Text[i] == '<' && _info.Text[i + 2] == '>')
							{
								parInfo.Align = Font.TextAlign.Center;
							}
							else
							{
								parInfo.Align = Font.TextAlign.Unset;
							}
						}
						else
						{
							parInfo.Align = Font.TextAlign.Unset;
						}

						if (curStyle >= 0)
						{
							parInfo.StartPos = startPos + 3;
						}
						else
						{
							parInfo.StartPos = startPos;
						}
					}
					// A paragraph ends at a real newline, at a literal backslash-n, at the last
					// character, or just before a following marker.
					if (_info.Text[i] == '\n' || (i < textLen - 1 && _info.Text[i] == '\\' && _info.Text[i + 1] == 'n') || i == textLen - 1 || nextStyle >= 0)
					{
						if (_info.Text[i] == '\n')
						{
							parInfo.EndPos = i;
							parInfo.HasNewLine = true;
						}
						else if (_info.Text[i] == '\\')
						{
							// For a literal "\n", EndPos excludes the backslash, and the following
							// 'n' is skipped. That means startPos points past the 'n'.
							parInfo.EndPos = i;
							parInfo.HasNewLine = true;
							i++;
						}
						else
						{
							parInfo.EndPos = i + 1;
							if (parInfo.EndPos >= textLen)
							{
								parInfo.EndPos = textLen;
							}
							// Only the end of the text and explicit newlines count as a newline.
							// A paragraph cut short by a marker still ends its row, as each laid
							// out line takes a row of its own.
							if (i == textLen - 1)
							{
								parInfo.HasNewLine = true;
							}
							else
							{
								parInfo.HasNewLine = false;
							}
						}
						// A copy is stored because parInfo is reused and overwritten for the next
						// paragraph.
						_info.ParInfos.Add(new ScriptParInfo()
						{
							Align = parInfo.Align,
							Style = parInfo.Style,
							StartPos = parInfo.StartPos,
							EndPos = parInfo.EndPos,
							HasNewLine = parInfo.HasNewLine
						});
						// After a marker-terminated paragraph, startPos lands on the marker
						// itself, so the next iteration sees i == startPos with curStyle set.
						startPos = i + 1;
					}
				}
				CalcLinesInPars();
			}

			/// <summary>
			/// The first measuring pass only asks whether the marker-stripped text draws anything,
			/// which decides NeedSideBar and whether the wrap width is narrowed by the scrollbar
			/// width. Each paragraph is then wrapped separately at that width, and its lines are
			/// stacked downward from y 0.
			/// </summary>
			public void CalcLinesInPars()
			{
				if (!_info.Text.HasContent())
				{
					return;
				}

				if (_fontNum < 0)
				{
					return;
				}
				Font font = _mwin._fonts.GetUserFont(_fontNum);
				if (font == null)
				{
					return;
				}

				MWin.LayoutSettings settings = GetLayoutSettings();
				Microsoft.Xna.Framework.Vector2 origScale = font.GetScaleCopy();
				// Line height below is measured at this base scale, before any per-style
				// multiplier is applied.
				SetFontScale(font, settings.FontScale, _textScaleX, _textScaleY);
				float areaMinX = _actualArea.X + settings.ScriptTextXMargin;
				float areaMaxX = _actualArea.X + _actualArea.W - settings.ScriptTextXMargin;
				float areaMinY = _actualArea.Y + settings.ScriptTextYMargin;
				float areaMaxY = _actualArea.Y + _actualArea.H - settings.ScriptTextYMargin;
				bool textIsEmpty = false;

				if (_info.Text.IsEmpty())
				{
					textIsEmpty = true;
				}
				else
				{
					int textLen = _info.Text.Length;
					string strippedText = "";
					if (strippedText != null)
					{
						for (int i = 0; i < textLen; i++)
						{
							if (i < textLen - 2 && (_info.Text[i] == '<' || _info.Text[i] == '>'))
							{
								if (_info.Text[i + 1] >= '0' && _info.Text[i + 1] <= '5')
								{
									if (_info.Text[i + 2] == '<' || _info.Text[i + 2] == '>')
									{
										i += 2;
										continue;
									}
								}
							}
							strippedText += _info.Text[i];
						}

						font.DrawMultilineText(areaMinX, areaMinY, areaMaxX - areaMinX, areaMaxY - areaMinY, Font.TextAlign.Left, Font.VertTextAlign.Top, new TextContainer(strippedText), false, 0, null, out _, out _, out int numLinesOut, out textIsEmpty);
						strippedText = null;
					}
					else
					{
						textIsEmpty = true;
					}
				}

				if (textIsEmpty)
				{
					// There is no text, so no sidebar is needed
					_info.NeedSideBar = false;
				}
				else
				{
					// There is text, so leave room for the sidebar
					_info.NeedSideBar = true;
					areaMaxX = _actualArea.X + _actualArea.W - settings.SbButtonVertW - settings.ScriptTextXMargin;
				}

				// Work out the starting y offset for each paragraph
				float lineHeight = font.GetFontHeight(true);
				if (lineHeight <= 0)
				{
					_info.TotalHeight = 0;
					_info.AreaHeight = 0;
					_info.LineInfos.Clear();
					_info.ParInfos.Clear();
					return;
				}

				_info.LineInfos.Clear();

				if (_info.Text.HasContent())
				{
					float curY = 0;

					for (int i = 0; i < _info.ParInfos.Count; i++)
					{
						ScriptParInfo parInfo = _info.ParInfos[i];
						if (parInfo.StartPos >= 0 && parInfo.EndPos <= _info.Text.Length && parInfo.StartPos < parInfo.EndPos)
						{
							string parStr = _info.Text.Substring(parInfo.StartPos, parInfo.EndPos - parInfo.StartPos);

							// The same factor scales both the font and the line advance. Example:
							// lineHeight 20, no spacing adjustment, style multiplier 1.5, so lines
							// draw at 1.5 times the scale and each advances curY by 30.
							float lineSpacingAdjustment = _info.LineSpacingAdjustment.HasValue ? _info.LineSpacingAdjustment.Value : 1.0f;
							if (parInfo.Style > 0 && parInfo.Style < MAX_STYLES && _info.Styles[parInfo.Style - 1].TextSizeMult > 0.0f)
							{
								lineSpacingAdjustment *= _info.Styles[parInfo.Style - 1].TextSizeMult;
								SetFontScale(font, settings.FontScale, _textScaleX * lineSpacingAdjustment, _textScaleY * lineSpacingAdjustment);
							}
							else
							{
								SetFontScale(font, settings.FontScale, _textScaleX, _textScaleY);
							}

							List<Font.MultilineTextLineInfo> parLineInfos = new List<Font.MultilineTextLineInfo> { };

							font.DrawMultilineText(areaMinX, areaMinY, areaMaxX - areaMinX, areaMaxY - areaMinY, Font.TextAlign.Left, Font.VertTextAlign.Top, new TextContainer(parStr), false, 0, parLineInfos, out _, out _, out int numLinesOut, out _);
							if (numLinesOut >= 1)
							{
								foreach (Font.MultilineTextLineInfo lineInfo in parLineInfos)
								{
									lineInfo.XAlign = parInfo.Align;
									lineInfo.Pos.Y = curY;
									_info.LineInfos.Add(new ScriptLineInfo()
									{
										Style = parInfo.Style,
										LineInfo = new Font.MultilineTextLineInfo(lineInfo)
									});
									// Every line advances curY, as lines are drawn from the
									// area's edge and cannot share a row.
									curY += lineHeight * lineSpacingAdjustment;
								}
							}
							else
							{
								Log.Error("Bad num lines (" + numLinesOut + ") for string <" + parStr + ">");
								// A placeholder keeps the paragraph visible in LineInfos, but it
								// has a null LineInfo and is not drawn.
								_info.LineInfos.Add(new ScriptLineInfo() { Style = -1 });
								if (parInfo.HasNewLine)
								{
									curY += lineHeight;
								}
							}
						}
						else
						{
							_info.LineInfos.Add(new ScriptLineInfo() { Style = -1 });
							// Empty paragraphs, such as the gap in "a\n\nb", still add one line of
							// height when they ended with a newline.
							if (parInfo.HasNewLine)
							{
								curY += lineHeight;
							}
						}
					}

					// TotalHeight is the sum of line advances.
					_info.TotalHeight = curY;
				}
				else
				{
					_info.ParInfos.Clear();
					_info.TotalHeight = 0;
				}

				// AreaHeight is the visible text height between the top and bottom margins, and it
				// is the page size used for scrolling.
				_info.AreaHeight = _actualArea.H - settings.ScriptTextYMargin - settings.ScriptTextYMargin;

				// Restores the scale captured before layout, since the loop leaves the scale of
				// the last paragraph set.
				font.SetScale(origScale);

				UpdateVerticalCenteringAdjustValue();

				// Any paragraph with a start or end beyond the text makes the whole layout get
				// dropped through ClearText.
				if (_info.Text.HasContent())
				{
					bool ok = true;
					int textLen = _info.Text.Length;
					for (int i = 0; i < _info.ParInfos.Count; i++)
					{
						ScriptParInfo parInfo = _info.ParInfos[i];
						if (parInfo.StartPos >= textLen)
						{
							Log.Error(i + ": Bad start pos " + parInfo.StartPos + " (" + textLen + ").");
							ok = false;
						}
						if (parInfo.EndPos > textLen)
						{
							Log.Error(i + ": Bad end pos " + parInfo.EndPos + " (" + textLen + ").");
							ok = false;
						}
					}
					if (!ok)
					{
						ClearText();
					}
				}
			}

			/// <summary>
			/// Example: height 200, margin 10, TotalHeight 100 gives an offset of 45. When content
			/// fills or overflows the area, the offset is null and no shift is applied.
			/// </summary>
			private void UpdateVerticalCenteringAdjustValue()
			{
				if (_info.CenterContentVertically)
				{
					MWin.LayoutSettings settings = GetLayoutSettings();
					_info.CenterContentYPosAdjust = (_actualArea.H - settings.ScriptTextYMargin - _info.TotalHeight) / 2f;
					if (_info.CenterContentYPosAdjust <= 0)
					{
						_info.CenterContentYPosAdjust = null;
					}
				}
				else
				{
					_info.CenterContentYPosAdjust = null;
				}
			}

			public void CenterContentVertically(bool centerVertically = true)
			{
				_info.CenterContentVertically = centerVertically;
				UpdateVerticalCenteringAdjustValue();
			}

			/// <summary>
			/// Layout must run before the sidebar geometry because GetSideBarDimensions reads
			/// TotalHeight, AreaHeight, LineInfos and NeedSideBar.
			/// </summary>
			override internal void PositionUpdated()
			{
				CalcLinesInPars();
				GetSideBarDimensions();
			}

			/// <summary>
			/// Auto-scroll runs before ShouldTick, so it advances regardless of that check. On
			/// mobile the scroller drives CurYPos unless the scrollbar is being dragged, and the
			/// scrollbar is then synced from the shared value.
			/// </summary>
			override internal bool Tick()
			{
				SetActiveFrameIfNeeded();

				if (_info.AutoScroll)
				{
					return TickAutoScroll();
				}

				if (!ShouldTick())
				{
					return false;
				}

				if (!Platform.IsMobile())
				{
					// Early exit
					return false;
				}

				if (_scroller.IsOn())
				{
					if (_vertScrollbar == null || !_vertScrollbar.IsDragging())
					{
						_scroller.Tick();
						_info.CurYPos.Value = _scroller.GetCurrentYPos();
						if (_vertScrollbar != null)
						{
							_vertScrollbar.UpdateFromRegisteredVariable(false);
						}
					}
				}

				return true;
			}

			override internal void InactiveTick()
			{
				if (_info.AutoScroll)
				{
					TickAutoScroll();
				}
			}

			/// <summary>
			/// Speed is scaled by the visible height relative to the virtual window height and by
			/// the frame time. Example: AreaHeight 400, virtual height 800, speed 1, so each second
			/// moves 25 units. Past the end, CurYPos wraps to -AreaHeight so the text re-enters
			/// from the bottom edge.
			/// </summary>
			private bool TickAutoScroll()
			{
				if (!_info.AutoScroll)
				{
					return false;
				}

				if (!_setup || !_shown)
				{
					return false;
				}

				_info.CurYPos.Value += _info.AutoScrollSpeed * (_info.AreaHeight * 50 / _program._window.VirtualSize.H) * _program._fpsInverse;
				if (_info.CurYPos.Value > _info.TotalHeight)
				{
					_info.CurYPos.Value = -_info.AreaHeight;
				}

				return true;
			}

			/// <summary>
			/// Texts are drawn under their own crop, which is restored before the picture and the
			/// scrollbar are drawn over the button.
			/// </summary>
			override internal void Render()
			{
				if (!PrepareForRender())
				{
					return;
				}

				Textures.State rendState = GetRenderState();

				RenderBack(rendState);

				RenderTexts();

				RestoreAfterRenderAreaCrop();

				PictureDraw();

				if (_vertScrollbar != null)
				{
					_vertScrollbar.Render();
				}
			}

			/// <summary>
			/// The width is shrunk and then restored so the background leaves out the scroll strip.
			/// Both steps must stay paired, since _actualArea is used by the other methods.
			/// </summary>
			override internal void RenderBack(Textures.State state)
			{
				if (!_info.NeedSideBar)
				{
					RenderNormalBack(state);
					return;
				}

				_actualArea.W -= _info.SideBarInfo.W;
				RenderNormalBack(state);
				_actualArea.W += _info.SideBarInfo.W;
			}

			/// <summary>
			/// The right text limit comes from MainButtonWidth, so GetSideBarDimensions must have
			/// run before rendering. Lines above the top by less than one font height are still
			/// drawn, so partly visible lines appear.
			/// </summary>
			public void RenderTexts()
			{
			if (_info.LineInfos == null || _info.LineInfos.Count <= 0)
			{
					return;
				}

				if (_fontNum < 0)
				{
					return;
				}
				Font font = _mwin._fonts.GetUserFont(_fontNum);
				if (font == null)
				{
					return;
				}

				MWin.LayoutSettings settings = GetLayoutSettings();
				float textMinX = _actualArea.X + settings.ScriptTextXMargin;
				float textMaxX = textMinX + _info.SideBarInfo.MainButtonWidth - settings.ScriptTextXMargin - settings.ScriptTextXMargin;
				float textMinY = _actualArea.Y + settings.ScriptTextYMargin;
				float textMaxY = textMinY + _actualArea.H - settings.ScriptTextYMargin - settings.ScriptTextYMargin;

				bool origCropIsOn = false;
				if (_mwin.ShouldCropButtonsWhenRendering())
				{
					origCropIsOn = _program._graphics.IsCropOn();
					CropRenderAreaToArea(textMinX - settings.ScriptTextXMargin, textMinY, textMaxX - textMinX + settings.ScriptTextXMargin + settings.ScriptTextXMargin, textMaxY - textMinY);
				}

				font.PrepareForDrawingWithOrientationIfNeeded(1, out bool screenState);

				float fontHeight = font.GetFontHeight(true);
				for (int i = 0; i < _info.LineInfos.Count; i++)
				{
					ScriptLineInfo lineInfo = _info.LineInfos[i];

					if (lineInfo.LineInfo != null)
					{
						float curY = textMinY + lineInfo.LineInfo.Pos.Y - _info.CurYPos.Value;
						// The vertical-centring offset only exists when content is shorter than
						// the area; see UpdateVerticalCenteringAdjustValue.
						if (_info.CenterContentYPosAdjust is float yPosAdjust)
						{
							curY += yPosAdjust;
						}
						if (curY >= textMinY - fontHeight && curY <= textMaxY)
						{
							ColourRGBA col;
							if (lineInfo.Style > 0 && lineInfo.Style < MAX_STYLES)
							{
								col = _info.Styles[lineInfo.Style - 1].Col;
							}
							else
							{
								col = _textColour;
							}

							// A paragraph's own marker alignment wins. Otherwise the button's
							// alignment is used, and left is the final default.
							Font.TextAlign textAlign;
							if (lineInfo.LineInfo.XAlign == Font.TextAlign.Center)
							{
								textAlign = Font.TextAlign.Center;
							}
							else if (lineInfo.LineInfo.XAlign == Font.TextAlign.Left)
							{
								textAlign = Font.TextAlign.Left;
							}
							else if (lineInfo.LineInfo.XAlign == Font.TextAlign.Right)
							{
								textAlign = Font.TextAlign.Right;
							}
							else if (_textAlign == Font.TextAlign.Center)
							{
								textAlign = Font.TextAlign.Center;
							}
							else if (_textAlign == Font.TextAlign.Left)
							{
								textAlign = Font.TextAlign.Left;
							}
							else if (_textAlign == Font.TextAlign.Right)
							{
								textAlign = Font.TextAlign.Right;
							}
							else
							{
								textAlign = Font.TextAlign.Left;
							}

							// textX is the anchor passed to DrawStringAlign: the left edge, the
							// midpoint, or the right edge of the text column.
							float textX;
							if (textAlign == Font.TextAlign.Left)
							{
								textX = textMinX;
							}
							else if (textAlign == Font.TextAlign.Center)
							{
								textX = (textMaxX - textMinX) / 2 + textMinX;
							}
							else
							{
								textX = textMaxX;
							}

							font.SetColour(col);

							if (lineInfo.Style > 0 && lineInfo.Style < MAX_STYLES && _info.Styles[lineInfo.Style - 1].TextSizeMult > 0.0f)
							{
								float multiply = _info.Styles[lineInfo.Style - 1].TextSizeMult;
								SetFontScale(font, settings.FontScale, _textScaleX * multiply, _textScaleY * multiply);
							}
							else
							{
								SetFontScale(font, settings.FontScale, _textScaleX, _textScaleY);
							}

							if (lineInfo.LineInfo.Text.HasContent())
							{
								font.DrawStringAlign(textX, curY, textAlign, lineInfo.LineInfo.YAlign, lineInfo.LineInfo.Text);
							}
						}
						else if (curY > textMaxY)
						{
							// Lines are stored in increasing y, so once one is below the area,
							// none of the rest can be visible.
							break;
						}
					}
				}

				// If cropping was already on before this method, it is put back to the button's
				// crop; otherwise it is turned off.
				if (_mwin.ShouldCropButtonsWhenRendering())
				{
					if (origCropIsOn)
					{
						CropRenderAreaToButton();
					}
					else
					{
						RestoreAfterRenderAreaCrop();
					}
				}

				if (screenState)
				{
					font.RestoreAfterDrawing();
				}
			}

			/// <summary>
			/// The strip is SbButtonVertBackW wide at the right edge, and the thumb is inset by
			/// half the difference from SbButtonVertW. Example: widths 30 and 20 give an inset of
			/// 5, so the thumb is 20 wide.
			/// </summary>
			public void GetSideBarDimensions()
			{
				MWin.LayoutSettings settings = GetLayoutSettings();
				float sideBarXClipMargin = (settings.SbButtonVertBackW - settings.SbButtonVertW) / 2f;
				_info.SideBarInfo.X1 = _actualArea.X + _actualArea.W - settings.SbButtonVertBackW;
				_info.SideBarInfo.Y1 = _actualArea.Y;
				_info.SideBarInfo.X2 = _actualArea.X + _actualArea.W;
				_info.SideBarInfo.Y2 = _actualArea.Y + _actualArea.H;
				_info.SideBarInfo.W = _info.SideBarInfo.X2 - _info.SideBarInfo.X1;
				_info.SideBarInfo.H = _info.SideBarInfo.Y2 - _info.SideBarInfo.Y1;
				_info.SideBarInfo.Bx1 = _info.SideBarInfo.X1 + sideBarXClipMargin;
				_info.SideBarInfo.Bx2 = _info.SideBarInfo.X2 - sideBarXClipMargin;
				_info.SideBarInfo.Bw = _info.SideBarInfo.Bx2 - _info.SideBarInfo.Bx1;

				// NeedSideBar is only set true again by CalcLinesInPars. After this branch clears
				// it, later calls keep taking this branch until the layout is recalculated. Each
				// pass through this branch also resets CurYPos.
				if (!_info.NeedSideBar || _info.TotalHeight <= _info.AreaHeight || _info.LineInfos.Count == 0 || _info.AutoScroll)
				{
					// No sidebar needed
					_info.NeedSideBar = false;
					_info.SideBarInfo.MainButtonWidth = _actualArea.W;
					_info.SideBarInfo.By1 = 0;
					_info.SideBarInfo.By2 = 0;
					_info.SideBarInfo.Bh = 0;
					if (_vertScrollbar != null)
					{
						_vertScrollbar.Hide();
					}
					if (_info.AutoScroll)
					{
						_info.CurYPos.Value = -_info.AreaHeight;
					}
					else
					{
						_info.CurYPos.Value = 0;
					}
					return;
				}

				// Sidebar needed
				_info.SideBarInfo.Bh = _info.AreaHeight / _info.TotalHeight;
				if (_info.SideBarInfo.Bh < 3)
				{
					_info.SideBarInfo.Bh = 3;
				}
				// The thumb top is proportional to the scroll offset. Example: AreaHeight 400,
				// TotalHeight 1000, CurYPos 300 gives By1 = Y + 120.
				_info.SideBarInfo.By1 = _actualArea.Y + _info.AreaHeight * ((int)_info.CurYPos.Value) / _info.TotalHeight;
				_info.SideBarInfo.By2 = _info.SideBarInfo.By1 + _info.SideBarInfo.Bh;
				if (_info.SideBarInfo.By2 > _info.SideBarInfo.Y2)
				{
					_info.SideBarInfo.By2 = _info.SideBarInfo.Y2;
					_info.SideBarInfo.By1 = _info.SideBarInfo.By2 - _info.SideBarInfo.Bh;
				}

				_info.NeedSideBar = true;
				_info.SideBarInfo.MainButtonWidth = _actualArea.W - _info.SideBarInfo.W;

				if (Platform.IsMobile())
				{
					Dimension scrollerArea;
					scrollerArea.X = _actualArea.X;
					scrollerArea.Y = _actualArea.Y;
					scrollerArea.W = _actualArea.W;
					scrollerArea.H = _actualArea.H;

					if (_info.AreaHeight >= _info.TotalHeight)
					{
						scrollerArea.W -= settings.SbButtonVertW;
					}

					if (_info.TotalHeight > 0 && _info.AreaHeight > 0)
					{
						float maxYPos;
						if (_info.AreaHeight >= _info.TotalHeight)
						{
							maxYPos = 0;
						}
						else
						{
							maxYPos = _info.TotalHeight - _info.AreaHeight;
						}
						_scroller.TurnOn(scrollerArea, true, false, 0, 0, 0, 0, 0, false, true, _info.CurYPos.Value, 0, maxYPos, _info.AreaHeight, 0, true, 1.0f);
					}
					else
					{
						_scroller.TurnOff();
					}
				}

				if (_vertScrollbar != null)
				{
					Dimension vertScrollbarArea = new Dimension(_origArea.X + _origArea.W - settings.SbButtonVertW, _origArea.Y, settings.SbButtonVertW, _origArea.H);
					_vertScrollbar.SetOrigArea(vertScrollbarArea);
					_vertScrollbar.Show();
					// Registering CurYPos lets the scrollbar write the shared scroll offset
					// directly, which Render then reads. Its range runs up to TotalHeight minus
					// AreaHeight.
					_vertScrollbar.SetValues(-0.1f, _info.TotalHeight - _info.AreaHeight, _info.AreaHeight, 1);
					_vertScrollbar.RegisterFloatVariable(_info.CurYPos, 1);
				}
			}

			public bool CanHandleInput()
			{
				return _info.NeedSideBar;
			}

			/// <summary>
			/// The scrollbar takes the press first if it is mid-drag or under the cursor. The
			/// mobile scroller is then moved to the new CurYPos so the two do not disagree on the
			/// position.
			/// </summary>
			override internal bool HandleMouseButtonPressed(sbyte button, bool down, byte fromMove, bool fromTapEnd)
			{
				if (_vertScrollbar != null)
				{
					if (_vertScrollbar._dragging != 0 || _mwin.IsMouseViewportCursorInArea(_vertScrollbar._actualArea))
					{
						bool ret = _vertScrollbar.HandleMouseButtonPressed(button, down, fromMove, fromTapEnd);
						// Update scroller's Y pos in case the scrollbar has moved it
						if (Platform.IsMobile() && _scroller.IsOn())
						{
							_scroller.SetYPos(_info.CurYPos.Value);
						}
						return ret;
					}
				}

				if (!ShouldHandleMouseButtonPressed(button, down, fromMove))
				{
					return false;
				}

				if (Platform.IsMobile())
				{
					if (_scroller.IsOn())
					{
						if (_scroller.MouseButtonPressed(button, down, _mwin._mousePos, false, false, fromTapEnd))
						{
							return true;
						}
					}
				}

				return false;
			}

			override internal void HandleMouseButtonPressCanceled()
			{
				if (_vertScrollbar != null)
				{
					_vertScrollbar.HandleMouseButtonPressCanceled();
				}

				if (Platform.IsMobile())
				{
					if (_scroller.IsOn())
					{
						_scroller.MouseButtonPressed(0, false, _mwin._mousePos, true, false, false);
					}
				}
			}

			override internal bool HandleMouseMove()
			{
				if (!ShouldHandleMouseMove())
				{
					return false;
				}

				// The scrollbar updates CurYPos during the drag, and the sidebar geometry is
				// recomputed so the thumb follows.
				if (_vertScrollbar != null && _vertScrollbar._dragging != 0)
				{
					_vertScrollbar.HandleMouseMove();
					GetSideBarDimensions();
					return true;
				}

				if (Platform.IsMobile())
				{
					if (_scroller.IsOn())
					{
						if (_scroller.MouseMoved(_mwin._mousePos, 0))
						{
							_mwin.RenderNeeded();
							return true;
						}
					}
				}

				return false;
			}

			override internal bool HandleMouseWheel(float linesToScroll)
			{
				if (!ShouldHandleMouseWheel())
				{
					return false;
				}

				if (_vertScrollbar != null)
				{
					float posBefore = _vertScrollbar.GetPosFloat();
					// Wheel lines are scaled by 25 before being passed to the scrollbar.
					if (_vertScrollbar.HandleMouseWheel(linesToScroll * 25))
					{
						if (_vertScrollbar.GetPosFloat() == posBefore && posBefore > 0 && linesToScroll > 0)
						{
							// Scrollbar did not move, so go back to the top
							_info.CurYPos.Value = 0;
							_vertScrollbar.UpdateFromRegisteredVariable(false);
						}
						return true;
					}
				}

				return false;
			}

			override internal bool KeepFocusOnMouseMove()
			{
				return _vertScrollbar != null && _vertScrollbar.KeepFocusOnMouseMove();
			}

			override internal bool HandleKeyDown(Key key)
			{
				if (!ShouldHandleKeyDown())
				{
					return false;
				}

				if (_vertScrollbar != null && _vertScrollbar.HandleKeyDown(key))
				{
					return true;
				}

				return false;
			}

			/// <summary>
			/// Controller actions are turned into scroll keys and routed through HandleKeyDown to
			/// the scrollbar. Primary, Secondary and Tertiary act on release, the Change actions
			/// act on press, and all of them are reported as consumed.
			/// </summary>
			override internal bool ProcessControllerInput(MWin.ControllerInputData data)
			{
				switch (data.Action)
				{
					case MWin.ControllerAction.Primary:
						if (!data.ButtonDown)
						{
							HandleKeyDown(Key.PageDown);
						}
						return true;
					case MWin.ControllerAction.Secondary:
					case MWin.ControllerAction.Tertiary:
						if (!data.ButtonDown)
						{
							HandleKeyDown(Key.PageUp);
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
								HandleKeyDown(Key.Up);
							}
							if (data.Action == MWin.ControllerAction.ChangeRight)
							{
								HandleKeyDown(Key.Down);
							}
							if (data.Action == MWin.ControllerAction.ChangeLeftAlt)
							{
								HandleKeyDown(Key.PageUp);
							}
							if (data.Action == MWin.ControllerAction.ChangeRightAlt)
							{
								HandleKeyDown(Key.PageDown);
							}
						}
						return true;
					default:
						return false;
				}
			}

			override internal bool HandleControllerRightStickInput(float xDir, float yDir)
			{
				if (_vertScrollbar != null)
				{
					if (yDir == 0)
					{
						return false;
					}
					// Multiplying by the frame time makes stick scrolling speed independent of
					// frame rate.
					_vertScrollbar.Move(yDir * 1 * _program._fpsInverse, true);
					return true;
				}
				else
				{
					return false;
				}
			}

			/// <summary>
			/// The scrollbar is activated after the base button and deactivated before it, in
			/// mirror order.
			/// </summary>
			override internal void Activate()
			{
				base.Activate();

				if (_vertScrollbar != null)
				{
					_vertScrollbar.Activate();
				}
			}

			override internal void Deactivate()
			{
				if (_vertScrollbar != null)
				{
					_vertScrollbar.Deactivate();
				}

				base.Deactivate();
			}

			public void Free()
			{
				_info.ParInfos?.Clear();
				_info.LineInfos?.Clear();
			}
		}
	}
}

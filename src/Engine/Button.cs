/*
 * Part of the GUI Button class. It keeps the button's two text slots and its optional language
 * token, its text, tint and back colours, and its text scale, and it runs the per-frame tick and
 * draw for the button. Most setters store into fields and then call _mwin.RenderNeeded() so that
 * the change gets drawn. Render briefly squashes the areas and text scale for a bounce, crops
 * through PrepareForRender, and draws the back, then the text, then an optional callback.
 * Afterwards it restores the crop and the saved areas. The overall tint _colour is multiplied into
 * the back colour by UpdateButtonColour and into the text colour by UpdateTextFontColour.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace Engine
{
	namespace GUI
	{
		public partial class Button
		{
			/// <summary>
			/// Clears _hasLang so RenderNormalText draws _texts instead of the language strings;
			/// only slot 0 is replaced.
			/// </summary>
			public void SetText(TextContainer text)
			{
				_hasLang = false;
				DoSetText(0, text);
			}

			/// <summary>
			/// Unlike SetText and SetTexts, this leaves _hasLang alone, so while a language token
			/// is active RenderNormalText keeps drawing the language strings rather than this text.
			/// </summary>
			public void SetText2(string text)
			{
				DoSetText(1, text);
			}
			public void SetText2(TextContainer text)
			{
				DoSetText(1, text);
			}

			public void SetTexts(string text1, string text2)
			{
				_hasLang = false;
				DoSetText(0, text1);
				DoSetText(1, text2);
			}
			public void SetTexts(TextContainer text1, TextContainer text2)
			{
				_hasLang = false;
				DoSetText(0, text1);
				DoSetText(1, text2);
			}

			/// <summary>
			/// The string overload always builds a new container, even for a null string, and
			/// checks it against the current font before asking for a redraw.
			/// </summary>
			private void DoSetText(int textNum, string text)
			{
				_texts[textNum] = new TextContainer(text);
				_texts[textNum].EnsureDrawableByFont(GetTextFont(), true);
				_mwin.RenderNeeded();
			}
			/// <summary>
			/// Stores the passed container as given, and null is allowed; the font check runs only
			/// for a non-null container.
			/// </summary>
			private void DoSetText(int textNum, TextContainer text)
			{
				_texts[textNum] = text;
				if (_texts[textNum] != null)
				{
					_texts[textNum].EnsureDrawableByFont(GetTextFont(), true);
				}
				_mwin.RenderNeeded();
			}

			public void ClearText()
			{
				// The cast picks the string overload of SetText rather than the TextContainer one.
				SetText((string)null);
			}

			public bool HasText(int textNum)
			{
				// Only 0 (primary) and 1 (secondary) are valid; any other number logs an error and
				// reports no text.
				if (textNum == 0)
				{
					return HasText();
				}
				if (textNum == 1)
				{
					return HasText2();
				}
				Log.Error("Invalid text number: " + textNum.ToString());
				return false;
			}

			public bool HasText()
			{
				return _texts[0].HasContent();
			}
			public bool HasText2()
			{
				return _texts[1].HasContent();
			}

			public string GetText(int textNum)
			{
				// An invalid slot number logs an error and yields null, the same as an empty slot.
				if (textNum == 0)
				{
					return GetText();
				}
				if (textNum == 1)
				{
					return GetText2();
				}
				Log.Error("Invalid text number: " + textNum.ToString());
				return null;
			}
			public string GetText()
			{
				return _texts[0].GetTextOrNull();
			}
			/// <summary>
			/// Returns the stored container rather than just its text, so callers can reach values
			/// such as DrawWidthUnscaled.
			/// </summary>
			public TextContainer GetTextExtra()
			{
				return _texts[0];
			}

			public string GetText2()
			{
				return _texts[1].GetTextOrNull();
			}
			public TextContainer GetText2Extra()
			{
				return _texts[1];
			}

			public void SetTextToMultiline(bool textIsMultiline)
			{
				// Only the default render path, GetTextWidth and CalcMultilineTextBoxSize read
				// this flag, and multiline mode draws slot 0 alone.
				_textIsMultiline = textIsMultiline;
				_mwin.RenderNeeded();
			}

			public bool SetTextLanguageToken(string token)
			{
				// When languages aren't set up or the token is empty, every language field is
				// reset and the call reports failure, leaving _texts as they were.
				if (!Languages.IsSetup() || token.IsEmpty())
				{
					_hasLang = false;
					_langToken = null;
					_langTokenNum = -1;
					_langNumTexts = 0;
					return false;
				}

				_langToken = token;
				// The first lookup only tests that the token exists, and a negative number means
				// it is unknown; the second call fetches the number again along with how many
				// sub-texts the token has.
				_langTokenNum = Languages.GetTokenNumForToken(_langToken);
				if (_langTokenNum >= 0)
				{
					_langTokenNum = Languages.GetTokenNumAndNumSubTextsForToken(_langToken, out _langNumTexts);
				}
				else
				{
					// Calls itself with null to clear the language fields, then reports failure.
					SetTextLanguageToken(null);
					return false;
				}

				_hasLang = true;

				// The language strings are also copied into _texts so GetText and HasText report
				// them; for example, a token with one sub-text fills slot 0 and nulls slot 1.
				if (_langNumTexts >= 1)
				{
					_texts[0] = Languages.LS(_langToken, 0);
				}
				else
				{
					_texts[0] = null;
				}
				if (_langNumTexts >= 2)
				{
					_texts[1] = Languages.LS(_langToken, 1);
				}
				else
				{
					_texts[1] = null;
				}

				_mwin.RenderNeeded();
				return true;
			}
			public void NewLanguageSet()
			{
				// Re-resolves the stored token so that _texts and _langNumTexts follow the newly
				// selected language.
				SetTextLanguageToken(_langToken);
				_mwin.RenderNeeded();
			}


			// Note: a negative value (ie -1.0) will leave the respective value unchanged from its previous state.
			public void SetTextColour(in ColourRGBA? col)
			{
				// Clearing keeps the old _textColour values. In this file _hasTextColour is read
				// only by HasTextColour, and UpdateTextFontColour uses _textColour either way.
				if (!col.HasValue)
				{
					_hasTextColour = false;
				}
				else
				{
					_textColour.CopyFrom(col.Value);
					_hasTextColour = true;
				}
				_mwin.RenderNeeded();
			}
			public void SetTextColour(in ColourRGB? col)
			{
				if (!col.HasValue)
				{
					_hasTextColour = false;
				}
				else
				{
					_textColour.CopyFrom(col.Value);
					_hasTextColour = true;
				}
				_mwin.RenderNeeded();
			}
			public void SetTextColour(in ColourRGB col, float alpha)
			{
				// Wraps the values in a nullable so the nullable overload does the copy and the
				// redraw request.
				ColourRGBA? c = new ColourRGBA(in col, alpha);
				SetTextColour(in c);
			}
			public void SetTextColour(float r, float g, float b, float a)
			{
				// A negative component is skipped. For example, (-1, 0.5, -1, -1) changes only G,
				// yet _hasTextColour still becomes true.
				if (r >= 0)
				{
					_textColour.R = r;
				}
				if (g >= 0)
				{
					_textColour.G = g;
				}
				if (b >= 0)
				{
					_textColour.B = b;
				}
				if (a >= 0)
				{
					_textColour.A = a;
				}
				_hasTextColour = true;
				_mwin.RenderNeeded();
			}

			public void SetTextColour(float r, float g, float b)
			{
				// Alpha is never touched here, and negative components are skipped as in the
				// four-value overload.
				if(r >= 0)
				{
					_textColour.R = r;
				}
				if (g >= 0)
				{
					_textColour.G = g;
				}
				if (b >= 0)
				{
					_textColour.B = b;
				}
				_hasTextColour = true;
				_mwin.RenderNeeded();
			}

			public void SetTextTransparency(float a)
			{
				// No range check is made; the value goes straight into the alpha used by
				// UpdateTextFontColour.
				_textColour.A = a;
				_hasTextColour = true;
				_mwin.RenderNeeded();
			}

			public void GetTextColour(ref ColourRGBA col)
			{
				// Copies into the caller's instance, whether or not a text colour was ever set.
				col.CopyFrom(in _textColour);
			}

			public bool HasTextColour()
			{
				return _hasTextColour;
			}

			public void SetTextScale(float w, float h)
			{
				_textScaleX = w;
				_textScaleY = h;
				_mwin.RenderNeeded();
			}
			/// <summary>
			/// A null scale resets to (1, 1). The two-value overload already requests a redraw, so
			/// the call below repeats it.
			/// </summary>
			public void SetTextScale(in Vector2? scale)
			{
				if (scale.HasValue)
				{
					SetTextScale(scale.Value.X, scale.Value.Y);
				}
				else
				{
					SetTextScale(1, 1);
				}
				_mwin.RenderNeeded();
			}
			public void SetTextScale(float scale)
			{
				// Uses the same value for both axes, through the nullable overload.
				Vector2? v = new Vector2(scale);
				SetTextScale(in v);
			}

			public void SetTextScaleRelative(bool useRelativeSize = true, bool checkCall = false)
			{
				// checkCall only logs, to flag the caller; this setter doesn't request a redraw.
				if (checkCall) { Log.Error("Check call."); }
				// When true, UpdateTextFontColourAndScale also multiplies the scale by the
				// window's _ratioInv.
				_textUseRelativeSize = useRelativeSize;
			}

			public void GetTextScaleNoOrientation(out float w, out float h)
			{
				w = _textScaleX;
				h = _textScaleY;
			}
			public Vector2 GetTextScaleNoOrientation()
			{
				return new Vector2(_textScaleX, _textScaleY);
			}

			public void GetTextScaleIncludingOrientation(out float w, out float h)
			{
				// Multiplies by the layout FontScale without checking it, whereas the SetFontScale
				// overloads ignore a non-positive multiplier.
				MWin.LayoutSettings settings = GetLayoutSettings();
				w = _textScaleX * settings.FontScale.X;
				h = _textScaleY * settings.FontScale.Y;
			}
			public Vector2 GetTextScaleIncludingOrientation()
			{
				MWin.LayoutSettings settings = GetLayoutSettings();
				return new Vector2(_textScaleX * settings.FontScale.X, _textScaleY * settings.FontScale.Y);
			}

			public void SetTextAlign(Font.TextAlign align)
			{
				// Takes effect at the next draw, since no redraw is requested here.
				_textAlign = align;
			}

			/// <summary>
			/// _colour is the overall tint. It multiplies the back colour in UpdateButtonColour and
			/// the text colour in UpdateTextFontColour, and when its alpha is 0 PrepareForRender
			/// skips drawing.
			/// </summary>
			public void SetColour(in ColourRGBA? col)
			{
				if (!col.HasValue)
				{
					// Clearing the colour recomputes _buttonCol so the old colour no longer tints
					// the back.
					_hasColour = false;
					UpdateButtonColour();
				}
				else
				{
					_hasColour = true;
					_colour.CopyFrom(col.Value);
					UpdateButtonColour();
				}
				_mwin.RenderNeeded();
			}
			public void SetColour(float r, float g, float b, float a)
			{
				_hasColour = true;
				_colour.SetFrom(r, g, b, a);
				UpdateButtonColour();
				_mwin.RenderNeeded();
			}
			public void SetColour(in ColourRGB? col)
			{
				// Clearing resets R, G and B to white but leaves alpha, so a transparency set
				// earlier stays in _colour.
				if (!col.HasValue)
				{
					_colour.R = 1;
					_colour.G = 1;
					_colour.B = 1;
					_hasColour = false;
					UpdateButtonColour();
				}
				else
				{
					_hasColour = true;
					_colour.CopyFrom(col.Value);
					UpdateButtonColour();
				}
				_mwin.RenderNeeded();
			}

			public void SetTransparency(float trans)
			{
				// A fully opaque value on an untinted button only makes sure A is 1 and doesn't
				// turn the tint on. Any other value turns the tint on, so SetTransparency(0.5)
				// makes _hasColour true and keeps _colour's R, G and B.
				if (trans == 1 && !_hasColour)
				{
					if(_colour.A != 1)
					{
						_colour.A = 1;
						UpdateButtonColour();
						_mwin.RenderNeeded();
					}
					return;
				}
				_hasColour = true;
				// Work and the redraw request are skipped when alpha doesn't change.
				if(_colour.A != trans)
				{
					_colour.A = trans;
					UpdateButtonColour();
					_mwin.RenderNeeded();
				}
			}

			public void GetColour(out ColourRGBA col)
			{
				// With no tint the caller gets opaque white, the neutral value for multiplication.
				if(_hasColour)
				{
					col = new ColourRGBA(in _colour);
				}
				else
				{
					col = new ColourRGBA(1, 1, 1, 1);
				}
			}
			public ColourRGBA GetColour()
			{
				if(!_hasColour)
				{
					return new ColourRGBA(1, 1, 1, 1);
				}
				return new ColourRGBA(in _colour);
			}

			public float GetTransparency()
			{
				if(!_hasColour)
				{
					return 1;
				}
				return _colour.A;
			}

			public void SetButtonColour(in ColourRGBA? col)
			{
				// Clearing resets the stored colour and skips UpdateButtonColour; the stale
				// _buttonCol isn't read while _hasButtonColour is false.
				if (!col.HasValue)
				{
					_buttonColour.SetWhite();
					_hasButtonColour = false;
					_mwin.RenderNeeded();
					return;
				}
				_hasButtonColour = true;
				_buttonColour.CopyFrom(col.Value);
				UpdateButtonColour();
				_mwin.RenderNeeded();
			}
			public void SetButtonColour(float r, float g, float b, float a)
			{
				_hasButtonColour = true;
				_buttonColour.SetFrom(r, g, b, a);
				UpdateButtonColour();
				_mwin.RenderNeeded();
			}

			/// <summary>
			/// _buttonCol is the product of the tint and the button colour, component by component.
			/// For example, tint (1, 0.5, 1, 0.8) times button colour (0.5, 1, 1, 1) gives (0.5,
			/// 0.5, 1, 0.8). With no tint it is a plain copy, and with no button colour nothing
			/// changes.
			/// </summary>
			private void UpdateButtonColour()
			{
				if (!_hasButtonColour)
				{
					return;
				}
				if (_hasColour)
				{
					_buttonCol.SetFrom(_colour.R * _buttonColour.R, _colour.G * _buttonColour.G, _colour.B * _buttonColour.B, _colour.A * _buttonColour.A);
				}
				else
				{
					_buttonCol.CopyFrom(in _buttonColour);
				}
			}

			internal void UpdateButtonsTextStylesFromFontStyleID(string styleId)
			{
				// An empty style id logs an error. A style the fonts don't know leaves scale and
				// colour unchanged.
				if (styleId.IsEmpty())
				{
					Log.Error(Log.StandardError.BadParameters);
					return;
				}
				Fonts.MWinFontStyle? style = _mwin.GetFonts().GetFontsFontStyle(_fontNum, styleId);
				if (!style.HasValue)
				{
					return;
				}

				// A style with no size resets the scale to (1, 1), and one with no colour clears
				// _hasTextColour.
				Vector2? scale = style.Value.size;
				SetTextScale(in scale);

				ColourRGBA? col = style.Value.colour;
				SetTextColour(in col);
			}

			internal void SetOverrideRenderState(Textures.State? state)
			{
				// GetRenderState uses this state only when its integer value is non-negative.
				_overrideRenderState = state;
			}

			public void SetExtraRenderCB(Button.EXTRA_RENDER_CB cb, int userDataNum = 0)
			{
				// The callback runs after the back and the text in Render and RenderNoPrepare, and
				// never for Panel buttons.
				_extraRenderCB = cb;
				_extraRenderCBUserDataNum = userDataNum;
			}

			// Internal usage ================================

			internal bool ShouldTick()
			{
				// Setup, enabled and shown must all be true before Tick does anything.
				if (!_setup)
				{
					return false;
				}
				if (!_enabled)
				{
					return false;
				}
				if (!_shown)
				{
					return false;
				}
				return true;
			}

			// Returns true if button is inside window area.
			internal virtual bool Tick()
			{
				if (!ShouldTick())
				{
					return false;
				}
				// Runs before the type dispatch, so an active tab-stop button is registered as the
				// active frame button on every tick.
				SetActiveFrameIfNeeded();

				switch (_type)
				{
					case ButtonType.TextEdit:
						{
							return TextEditTick();
						}
					case ButtonType.List:
						{
							return ListTick();
						}
					case ButtonType.Panel:
						{
							return PanelTick();
						}
					default:
						{
							// Every type not listed above, such as plain text, checkbox or picture
							// buttons, ticks through the picture logic.
							if (PictureTick())
							{
								return true;
							}
							return false;
						}
				}
			}

			internal virtual void InactiveTick()
			{
				// Ignore.
			}

			internal void SetActiveFrameIfNeeded()
			{
				if (_active && IsATabStop())
				{
					_mwin.SetActiveFrameButton(this, null);
				}
			}

			protected bool PrepareForRender()
			{
				if (!_shown)
				{
					return false;
				}
				if (_hasColour)
				{
					if (_colour.A == 0)
					{
						return false;
					}
				}
				if (!CropRenderAreaToButton())
				{
					return false;
				}
				return true;
			}

			protected void RestoreAfterRender()
			{
				RestoreAfterRenderAreaCrop();
			}

			/// <summary>
			/// Off-screen buttons are skipped before any bounce or crop work, so nothing needs
			/// restoring.
			/// </summary>
			internal virtual void Render()
			{
				if (!_onScreen)
				{
					return;
				}

				// The bounce is the product of two sines. For _bounceVar 0.1, the first is
				// sin(0.15π) ≈ 0.454 and the second is sin(0.9π) ≈ 0.309 at strength 1, so the
				// product is about 0.140, scaled by _bouncePerc. The first factor is clamped, so
				// it rises and falls back to 0 over _bounceVar 0 to 2/3.
				if (_mwin.ShouldBounceButtons() && _bounceVar > 0)
				{
					// First sin = first third of line (i.e. normal bounce), second sin = bounce around
					float perc = _bounceVar * 1.5f;
					if (perc > 1)
					{
						perc = 1;
					}
					perc = (float)System.Math.Sin(perc * 3.1415927f);

					float perc2 = _bounceVar * 9;
					float strength = 1;
					if (perc2 > 6)
					{
						strength = 0.5f;
					}
					else if (perc2 > 3)
					{
						strength = 0.2f;
					}
					perc2 = ((float)System.Math.Sin(perc2 * 3.1415927f)) * strength;

					perc *= perc2;
					perc *= _bouncePerc;

					// The real areas and text scale are saved so that every exit path below can
					// put them back.
					_saveActualArea.CopyFrom(in _actualArea);
					_saveCropArea.CopyFrom(in _cropArea);
					_saveTextScale = new Vector2(_textScaleX, _textScaleY);

					// Widens the button about its centre. X moves left by xOff and W grows by
					// twice that, so with perc 0.140 the width grows by about 1.1%.
					float xOff = perc * _actualArea.W * 0.04f;
					float wOff = xOff + xOff;
					_actualArea.X -= xOff;
					_actualArea.W += wOff;
					_cropArea.X -= xOff;
					_cropArea.W += wOff;

					// yOff has the opposite sign, so a positive bounce makes the button shorter
					// about its centre while it gets wider, a squash.
					float yOff = -perc * _actualArea.H * 0.04f;
					float hOff = yOff + yOff;
					_actualArea.Y -= yOff;
					_actualArea.H += hOff;
					_cropArea.Y -= yOff;
					_cropArea.H += hOff;

					// The text follows the same squash, wider by 5% and shorter by 6% of perc.
					float mult1 = 1 + (perc * 0.05f);
					_textScaleX *= mult1;
					float mult2 = 1 - (perc * 0.06f);
					_textScaleY *= mult2;
				}
				// This needs to go after the bounce stuff.
				if (!PrepareForRender())
				{
					// Undo the bounce stuff then exit.
					if (_mwin.ShouldBounceButtons() && _bounceVar > 0)
					{
						// PrepareForRender failed, so there is no crop to undo, only the bounce.
						_actualArea.CopyFrom(in _saveActualArea);
						_cropArea.CopyFrom(in _saveCropArea);
						_textScaleX = _saveTextScale.X;
						_textScaleY = _saveTextScale.Y;
					}
					return;
				}

				// The state is worked out once and shared by the back, the text and the callback,
				// so they agree.
				Textures.State renderState = GetRenderState();

				RenderBack(renderState);
				RenderText(renderState);
				if (_extraRenderCB != null && _type != ButtonType.Panel)
				{
					_extraRenderCB.Invoke(this, in _actualArea, renderState, _extraRenderCBUserDataNum);
				}

				// Undoes the crop set in PrepareForRender before the areas are restored.
				RestoreAfterRender();

				// Undo the bounce stuff.
				if (_mwin.ShouldBounceButtons() && _bounceVar > 0)
				{
					_actualArea.CopyFrom(in _saveActualArea);
					_cropArea.CopyFrom(in _saveCropArea);
					_textScaleX = _saveTextScale.X;
					_textScaleY = _saveTextScale.Y;
				}
			}

			/// <summary>
			/// Skips the bounce, PrepareForRender and the crop restore, so the caller must have
			/// done any cropping itself.
			/// </summary>
			internal virtual void RenderNoPrepare()
			{
				if (!_onScreen)
				{
					return;
				}

				Textures.State renderState = GetRenderState();

				RenderBack(renderState);
				RenderText(renderState);
				if (_extraRenderCB != null && _type != ButtonType.Panel)
				{
					_extraRenderCB.Invoke(this, in _actualArea, renderState, _extraRenderCBUserDataNum);
				}
			}

			internal virtual void RenderBack(Textures.State state)
			{
				// Only Normal is raised to High; Pressed and Disabled keep their look.
				if (_permanentlyHighlighted && state == Textures.State.Normal)
				{
					state = Textures.State.High;
				}

				switch (_type)
				{
					case ButtonType.List:
						{
							ListRenderBack(state);
							break;
						}
					case ButtonType.Choice:
						{
							ChoiceRenderBacks(state);
							break;
						}
					case ButtonType.Panel:
						{
							PanelRenderBack(state);
							break;
						}
					default:
						{
							// The other types draw the normal back first, then the checkbox or pie
							// part, then the picture on top.
							RenderNormalBack(state);
							switch (_type)
							{
								case ButtonType.Checkbox:
									{
										CheckboxRenderButton(state);
										break;
									}
								case ButtonType.Pie:
									{
										PieRenderButton(state);
										break;
									}
							}
							PictureDraw();
							break;
						}
				}
			}

			protected Textures.State GetRenderState()
			{
				// The order of precedence is a non-negative override, then disabled, pressed,
				// active and normal. For example, a disabled button that is pressed draws as
				// Disabled.
				if (_overrideRenderState.HasValue)
				{
					if((int)_overrideRenderState.Value >= 0)
					{
						return _overrideRenderState.Value;
					}
				}
				if (!_enabled)
				{
					return Textures.State.Disabled;
				}
				if (_pressed)
				{
					return Textures.State.Pressed;
				}
				if (_active)
				{
					return Textures.State.High;
				}
				return Textures.State.Normal;
			}

			protected void RenderNormalBack(Textures.State state, Dimension area)
			{
				if(_mwin == null || _mwin._textures == null)
				{
					return;
				}

				if (_hasCustomBackTexbut)
				{
					// The custom state slot is indexed by the state value. A slot with neither an
					// asset name nor a texture falls back to slot 0.
					MWin.CustomTexButState c = _customBackTexbut.states[(int)state];
					if(c.assetName.IsEmpty() && c.tex == null)
					{
						c = _customBackTexbut.states[0];
					}
					if (c.assetName.HasContent())
					{
						if (c.tex != null)
						{
							c.tex.SetPosition(in area);
							// Colour choice comes first from _buttonCol, which already includes
							// the tint, then from the tint alone, then from the state's own
							// multipliers.
							if (_hasButtonColour)
							{
								c.tex.DrawPartWithColour(c.TU1, c.TV1, c.TU2, c.TV2, c.rm * _buttonCol.R, c.gm * _buttonCol.G, c.bm * _buttonCol.B, c.am * _buttonCol.A);
							}
							else if (_hasColour)
							{
								c.tex.DrawPartWithColour(c.TU1, c.TV1, c.TU2, c.TV2, c.rm * _colour.R, c.gm * _colour.G, c.bm * _colour.B, c.am * _colour.A);
							}
							else
							{
								c.tex.DrawPartWithColour(c.TU1, c.TV1, c.TU2, c.TV2, c.rm, c.gm, c.bm, c.am);
							}
						}
					}
					else
					{
						// In either branch the back is drawn only when the slot has a texture.
						if (c.tex != null)
						{
							c.tex.SetPosition(in area);

							if (_hasButtonColour)
							{
								c.tex.DrawPartWithColour(c.TU1, c.TV1, c.TU2, c.TV2, c.rm * _buttonCol.R, c.gm * _buttonCol.G, c.bm * _buttonCol.B, c.am * _buttonCol.A);
							}
							else if (_hasColour)
							{
								c.tex.DrawPartWithColour(c.TU1, c.TV1, c.TU2, c.TV2, c.rm * _colour.R, c.gm * _colour.G, c.bm * _colour.B, c.am * _colour.A);
							}
							else
							{
								c.tex.DrawPartWithColour(c.TU1, c.TV1, c.TU2, c.TV2, c.rm, c.gm, c.bm, c.am);
							}
						}
					}
				}
				else
				{
					if (_hasButtonColour)
					{
						// The texture set draws the standard back, with null meaning no colour is
						// passed.
						_mwin._textures.DrawTextureButton(_backTexButNum, state, area, _buttonCol);
					}
					else if (_hasColour)
					{
						_mwin._textures.DrawTextureButton(_backTexButNum, state, area, _colour);
					}
					else
					{
						_mwin._textures.DrawTextureButton(_backTexButNum, state, area, null);
					}
				}

				// The overlay is drawn over the back with the same colour choice, but only when
				// _overlayNum is non-negative.
				if (_overlayNum >= 0)
				{
					if (_hasButtonColour)
					{
						_mwin._textures.DrawTextureButton(_overlayNum, state, area, _buttonCol);
					}
					else if (_hasColour)
					{
						_mwin._textures.DrawTextureButton(_overlayNum, state, area, _colour);
					}
					else
					{
						_mwin._textures.DrawTextureButton(_overlayNum, state, area, null);
					}
				}
			}
			protected void RenderNormalBack(Textures.State state, float x, float y, float w, float h)
			{
				RenderNormalBack(state, new Dimension(x, y, w, h));
			}
			protected void RenderNormalBack(Textures.State state)
			{
				// On mobile platforms the highlighted state is drawn with the normal back.
				if (Platform.IsMobile() && state == Textures.State.High)
				{
					RenderNormalBack(Textures.State.Normal, _actualArea);
				}
				else
				{
					RenderNormalBack(state, _actualArea);
				}
			}

			internal virtual void RenderText(Textures.State state)
			{
				// Colour and scale are applied to the font before any type-specific text drawing,
				// so the font carries this button's settings.
				UpdateTextFontColourAndScale();
				switch (_type)
				{
					case ButtonType.List:
						{
							ListRenderText();
							break;
						}
					case ButtonType.Checkbox:
						{
							CheckboxRenderText(state);
							break;
						}
					case ButtonType.Choice:
						{
							ChoiceRenderText();
							break;
						}
					case ButtonType.Panel:
						{
							PanelRenderText();
							break;
						}
					case ButtonType.TextEdit:
						{
							TextEditRenderText();
							break;
						}
					default:
						{
							RenderNormalOrMultilineText();
							break;
						}
				}
			}

			protected void RenderNormalOrMultilineText()
			{
				if (_textIsMultiline)
				{
					RenderMultilineText();
				}
				else
				{
					RenderNormalText();
				}
			}
			protected void RenderNormalText()
			{
				MWin.LayoutSettings settings = GetLayoutSettings();
				// Language mode draws the strings fetched by token number, not _texts. A token
				// with zero or more than two sub-texts draws nothing here.
				if (_hasLang)
				{
					// Note: the deferral of these language editted strings will not work here.
					if (_langNumTexts == 1)
					{
						_mwin.RenderText(_fontNum, _textAlign, _textXMargin, in _actualArea, null, Languages.LS(_langTokenNum), _window != null ? _window.IsActive() : true, true, _shrinkStrsIfTooLong);
					}
					else if (_langNumTexts == 2)
					{
						float yOff;
						// Two lines are pushed apart by TextDoubleLineYMult × text scale ×
						// FontScale.Y. For example, 10 × 1 × 2 puts the first line at Y-20 and the
						// second at Y+20. A non-positive FontScale.Y is left out of the product.
						if (settings.FontScale.Y > 0)
						{
							yOff = -settings.TextDoubleLineYMult * _textScaleY * settings.FontScale.Y;
						}
						else
						{
							yOff = -settings.TextDoubleLineYMult * _textScaleY;
						}

						_mwin.RenderText(_fontNum, _textAlign, _textXMargin, _actualArea.X, _actualArea.Y + yOff, _actualArea.W, _actualArea.H, null, Languages.LS(_langTokenNum, 0), _window != null ? _window.IsActive() : true, true, _shrinkStrsIfTooLong);

						yOff = -yOff;
						_mwin.RenderText(_fontNum, _textAlign, _textXMargin, _actualArea.X, _actualArea.Y + yOff, _actualArea.W, _actualArea.H, null, Languages.LS(_langTokenNum, 1), _window != null ? _window.IsActive() : true, true, _shrinkStrsIfTooLong);
					}
				}
				else
				{
					// Without primary text nothing is drawn, even if slot 1 has text; with only
					// slot 0 the text is drawn in the full area.
					if (!HasText(0))
					{
						return;
					}
					if (!HasText(1))
					{
						_mwin.RenderText(_fontNum, _textAlign, _textXMargin, in _actualArea, null, _texts[0], _window != null ? _window.IsActive() : true, true, _shrinkStrsIfTooLong);
					}
					else
					{
						float yOff;
						if (settings.FontScale.Y > 0)
						{
							yOff = -settings.TextDoubleLineYMult * _textScaleY * settings.FontScale.Y;
						}
						else
						{
							yOff = -settings.TextDoubleLineYMult * _textScaleY;
						}

						_mwin.RenderText(_fontNum, _textAlign, _textXMargin, _actualArea.X, _actualArea.Y + yOff, _actualArea.W, _actualArea.H, null, _texts[0], _window != null ? _window.IsActive() : true, true, _shrinkStrsIfTooLong);

						yOff = -yOff;
						_mwin.RenderText(_fontNum, _textAlign, _textXMargin, _actualArea.X, _actualArea.Y + yOff, _actualArea.W, _actualArea.H, null, _texts[1], _window != null ? _window.IsActive() : true, true, _shrinkStrsIfTooLong);
					}
				}
			}
			protected void RenderMultilineText()
			{
				// Multiline mode draws slot 0 only; the secondary text is ignored.
				if (!HasText(0))
				{
					return;
				}
				_mwin.RenderMultilineText(_fontNum, _textAlign, _textXMargin, _actualArea, null, _texts[0], _window != null ? _window.IsActive() : true, true, _shrinkStrsIfTooLong);
			}

			// Can return null.
			public Font GetTextFont()
			{
				if(_mwin == null)
				{
					return null;
				}
				// Negative font numbers pick a built-in font through GetFont, and non-negative
				// numbers pick a user font.
				if(_fontNum < 0)
				{
					if (_mwin._fonts == null)
					{
						return null;
					}
					return _mwin._fonts.GetFont(_fontNum);
				}
				return _mwin._fonts.GetUserFont(_fontNum);
			}

			protected void UpdateTextFontColourAndScale()
			{
				Font fd = GetTextFont();
				if (fd == null)
				{
					return;
				}
				UpdateTextFontColour(fd, null);
				MWin.LayoutSettings settings = GetLayoutSettings();

				// The final scale is the text scale × FontScale, when both FontScale parts are
				// positive, × the window's _ratioInv in relative mode. For example, 1 × (2, 2) ×
				// (0.5, 0.5) gives 1.
				if (_textUseRelativeSize)
				{
					SetFontScale(fd, in settings.FontScale, _textScaleX * _mwin._window._ratioInv.X, _textScaleY * _mwin._window._ratioInv.Y);
				}
				else
				{
					SetFontScale(fd, in settings.FontScale, _textScaleX, _textScaleY);
				}
			}

			public void SetFontScale(Font fd, float sx, float sy)
			{
				if (fd == null)
				{
					fd = GetTextFont();
					if (fd == null)
					{
						return;
					}
				}
				// Windows with auto-resize on use the widescreen-aware scale setter.
				if (_window != null && _window._autoResizeOn)
				{
					fd.SetScaleIncWidescreen(sx, sy);
				}
				else
				{
					fd.SetScale(sx, sy);
				}
			}
			public void SetFontScale(Font fd, in Vector2 v)
			{
				if (fd == null)
				{
					fd = GetTextFont();
					if (fd == null)
					{
						return;
					}
				}
				if (_window != null && _window._autoResizeOn)
				{
					fd.SetScaleIncWidescreen(in v);
				}
				else
				{
					fd.SetScale(in v);
				}
			}

			public void SetFontScale(Font fd, in Vector2 scaleMult, float sx, float sy)
			{
				if (fd == null)
				{
					fd = GetTextFont();
					if (fd == null)
					{
						return;
					}
				}
				// If either multiplier part isn't positive, the whole multiplier is dropped. For
				// example, (0, 2) leaves sx and sy unscaled.
				if (scaleMult.X > 0 && scaleMult.Y > 0)
				{
					SetFontScale(fd, sx * scaleMult.X, sy * scaleMult.Y);
				}
				else
				{
					SetFontScale(fd, sx, sy);
				}
			}
			public void SetFontScale(Font fd, in Vector2 scaleMult, in Vector2 v)
			{
				if (fd == null)
				{
					fd = GetTextFont();
					if (fd == null)
					{
						return;
					}
				}
				if (scaleMult.X > 0 && scaleMult.Y > 0)
				{
					SetFontScale(fd, v.X * scaleMult.X, v.Y * scaleMult.Y);
				}
				else
				{
					SetFontScale(fd, in v);
				}
			}

			internal void UpdateTextFontColour(Font fd, ColourRGBA? col)
			{
				if (fd == null)
				{
					return;
				}
				MWin.Settings settings = _mwin._settings;

				// An explicit colour replaces the text colour and the tint. In both paths a
				// disabled button, unless _dontDarkenColourIfDisabled is set, has its alpha
				// multiplied by DisabledButtonFontTransparencyMult.
				if (col.HasValue)
				{
					if (_enabled || _dontDarkenColourIfDisabled)
					{
						fd.SetColour(col.Value);
					}
					else
					{
						fd.SetColour(col.Value.R, col.Value.G, col.Value.B, col.Value.A * settings.DisabledButtonFontTransparencyMult);
					}
				}
				else
				{

					if (_enabled || _dontDarkenColourIfDisabled)
					{
						if (_hasColour)
						{
							fd.SetColour(_textColour.R * _colour.R, _textColour.G * _colour.G, _textColour.B * _colour.B, _textColour.A * _colour.A);
						}
						else
						{
							fd.SetColour(in _textColour);
						}
					}
					else
					{
						if (_hasColour)
						{
							// For example, text alpha 1 × tint alpha 0.5 × a multiplier of 0.5
							// gives 0.25.
							fd.SetColour(_textColour.R * _colour.R, _textColour.G * _colour.G, _textColour.B * _colour.B, _textColour.A * _colour.A * settings.DisabledButtonFontTransparencyMult);
						}
						else
						{
							fd.SetColour(_textColour.R, _textColour.G, _textColour.B, _textColour.A * settings.DisabledButtonFontTransparencyMult);
						}
					}
				}
			}

			protected MWin.LayoutSettings GetLayoutSettings()
			{
				// Group layout settings take precedence over the window's, and with no window a
				// default instance is returned.
				if (_group == null)
				{
					if (_mwin == null)
					{
						return new MWin.LayoutSettings();
					}
					return _mwin.GetLayoutSettings();
				}
				return _group.GetLayoutSettings();
			}

			internal float GetTextWidth()
			{
				if (_textIsMultiline)
				{
					return 0;
				}

				if (!HasText(0))
				{
					return 0;
				}

				Font fd;
				// Negative font numbers measure with the standard font here, not through GetFont
				// as GetTextFont does.
				if (_fontNum >= 0)
				{
					fd = _mwin._fonts.GetUserFont(_fontNum);
				}
				else
				{
					fd = _mwin._fonts.GetStandardFont(true);
				}
				if (fd == null)
				{
					return 0;
				}

				UpdateTextFontColourAndScale();

				// A cached unscaled width is multiplied by the font's X scale, which was just set
				// by UpdateTextFontColourAndScale; otherwise the string is measured.
				if (_texts[0] != null && _texts[0].DrawWidthUnscaled.HasValue)
				{
					return _texts[0].DrawWidthUnscaled.Value * fd.GetScaleCopy().X;
				}
				return fd.GetStringWidth(_texts[0].Text);
			}

			internal bool CalcMultilineTextBoxSize(out float w, out float h)
			{
				w = 0;
				h = 0;
				if (!_textIsMultiline)
				{
					return false;
				}
				if (!HasText(0))
				{
					return false;
				}
				// Font numbers below -1 are rejected outright.
				if (_fontNum < -1)
				{
					return false;
				}

				Font fd;
				if (_fontNum >= 0)
				{
					fd = _mwin._fonts.GetUserFont(_fontNum);
				}
				else
				{
					fd = _mwin._fonts.GetStandardFont(true);
				}
				if (fd == null)
				{
					return false;
				}

				UpdateTextFontColourAndScale();

				// Takes the box size w and h from DrawMultilineText laid out at the button's area
				// with top vertical alignment.
				fd.DrawMultilineText(_actualArea.X, _actualArea.Y, _actualArea.W, _actualArea.H, _textAlign, Font.VertTextAlign.Top, _texts[0], false, 0, null, out w, out h, out _, out _);

				return true;
			}

			internal bool RenderOnTopOfOtherButtons()
			{
				if (!_shown)
				{
					return false;
				}

				// Only list buttons draw anything over the other buttons; the return value says
				// whether that happened.
				if (_type == ButtonType.List)
				{
					ListRenderOnTopOfOtherButtons(GetRenderState());
					return true;
				}

				return false;
			}

			// Returns true if the button is not empty and is thus cropped.
			// Should be called before rendering the button.
			public bool CropRenderAreaToButton()
			{
				// Without graphics, or with a crop height of zero or less, the button counts as
				// empty and nothing is cropped.
				if (_mwin._graphics == null)
				{
					return false;
				}
				if(_cropArea.H <= 0)
				{
					return false;
				}

				// A plain text button with no back texture and no picture reports success without
				// setting a crop.
				if (_type == ButtonType.Text && !HasBackTex() && !PictureExists())
				{
					return true;
				}

				// Cropping happens only when the window asks for it; a menu, if present, does the
				// crop, with the full-screen or in-viewport variant as needed.
				if (_mwin.ShouldCropButtonsWhenRendering())
				{
					if (_mwin._graphics.IsViewportFullScreen())
					{
						if (_mwin._window._menu != null)
						{
							_mwin._window._menu.CropToAreaRatioed(_cropArea);
						}
						else
						{
							_mwin._graphics.CropToAreaRatioed(_cropArea);
						}
					}
					else
					{
						if (_mwin._window._menu != null)
						{
							_mwin._window._menu.CropToAreaInViewportRatioed(_cropArea);
						}
						else
						{
							_mwin._graphics.CropToAreaInViewportRatioed(_cropArea);
						}
					}
				}
				return true;
			}
			// Returns true if the window is not empty and is thus cropped.
			// Should be called before rendering the window area.
			protected bool CropRenderAreaToWindow()
			{
				// Fails without graphics or without a parent window, since the crop uses the
				// window's area.
				if (_mwin._graphics == null)
				{
					return false;
				}
				if (_window == null)
				{
					return false;
				}

				if (_mwin.ShouldCropButtonsWhenRendering())
				{
					if (_mwin._graphics.IsViewportFullScreen())
					{
						if (_mwin._window._menu != null)
						{
							_mwin._window._menu.CropToAreaRatioed(_window._actualArea);
						}
						else
						{
							_mwin._graphics.CropToAreaRatioed(_window._actualArea);
						}
					}
					else
					{
						// In the viewport case the graphics object crops, even when a menu exists.
						_mwin._graphics.CropToAreaInViewportRatioed(_window._actualArea);
					}
				}

				return true;
			}
			// Pass null to call CropRenderAreaToWindow, or a valid string to use that, otherwise use the button actual area.
			// Returns true if the button is not empty and is thus cropped.
			// Should be called before rendering the button.
			protected bool CropRenderAreaToArea(Dimension? d)
			{
				// A null area falls back to cropping to the parent window; otherwise the float
				// overload crops to the given area.
				if (!d.HasValue)
				{
					return CropRenderAreaToWindow();
				}
				return CropRenderAreaToArea(d.Value.X, d.Value.Y, d.Value.W, d.Value.H);
			}
		}
	}
}

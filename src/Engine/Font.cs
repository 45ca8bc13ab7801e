/*
 * Wraps a MonoGame font for measuring and drawing text. The font can be a SpriteFont loaded
 * through the content manager, a SpriteFont built from a TTF file or a custom loader, or a
 * SpriteFontPlus DynamicSpriteFont. Details holds the load settings: CreateGraphics builds the
 * font and a BasicEffect, then CalcCharWidths fills a per-code-point width table and the line
 * height that GetStringWidth and DrawMultilineText rely on. Drawing must sit between a
 * PrepareForDrawing variant and RestoreAfterDrawing, which share flags recording what to undo; the
 * align methods do this bracketing themselves when doSetupForDrawing is true. Scale and colour are
 * kept both as caller values and as precomputed XNA values, which ScaleChanged refreshes after
 * scale, details or window-size changes. Characters a bitmap font lacks are mapped through a swap
 * table or become '?', while dynamic fonts skip mapping.
 */
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MonoGame.Framework.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SpriteFontPlus;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Engine
{
    /// <summary>
    /// The constructors subscribe to the program's window-size event and the finalizer
    /// unsubscribes, so the XNA scale values follow window resizes for as long as the instance
    /// exists.
    /// </summary>
    public class Font
    {
        /// <summary>
        /// Static, so ShowDotsInClippedStrings called on any one font changes it for every font.
        /// </summary>
        private static bool sShowDotsInClippedStrings = false;

        public enum TextAlign
        {
            /// <summary>
            /// Unset sits at -1 so that Left is 0; DoDrawStringPartAlign shifts x only for Center
            /// and Right, so Left and Unset both draw from x.
            /// </summary>
            Unset = -1,
            Left,
            Center,
            Right,
        };

        public enum VertTextAlign
        {
            /// <summary>
            /// Top leaves y alone, Center subtracts half of GetFontHeight(true, false) and Bottom
            /// subtracts all of it.
            /// </summary>
            Top,
            Center,
            Bottom,
        };

        /// <summary>
        /// The useRatio values of PrepareForDrawing: ScaleX draws in ratioed window units.
        /// </summary>
        public enum ScaleDir : sbyte
        {
            /// <summary>
            /// Other raw sbyte values are also used: 2 selects PrepareForDrawingPure2 and the
            /// transform-based path in DrawStringPart, and the IfNeeded preparers treat 0 versus
            /// nonzero as incompatible modes.
            /// </summary>
            ScaleX = 1,
        };

        /// <summary>
        /// Chooses the branch in CreateGraphics: Bitmap goes through the content manager, FontFile
        /// and Custom build a SpriteFont from a TTF file (Custom through TtfFontLoaderCB), and
        /// Dynamic builds a DynamicSpriteFont.
        /// </summary>
        public enum LoadType
        {
            Bitmap,
            FontFile,
            Dynamic,
            Custom,
        };

        /// <summary>
        /// Load and layout settings; Font always builds its own Details instance from the one
        /// passed in, through the copy constructor.
        /// </summary>
        public class Details
        {
            public LoadType         LoadType;
            public string           AssetName;
            public string           AssetNameExtra;
            /// <summary>
            /// Offset added to the draw position, multiplied by the current scale;
            /// DoDrawStringPartAlign adds it in mode 2 and DrawStringPart adds it in every other
            /// mode.
            /// </summary>
            public Vector2          PosAdjust;
            /// <summary>
            /// Multiplies measured widths, line height and both XNA scale vectors.
            /// </summary>
            public Vector2          SizeMultiplier;
            /// <summary>
            /// Assigned to the font's Spacing after creation, before any width is measured.
            /// </summary>
            public float            LetterSpacing;
            /// <summary>
            /// Multiplies the line height; GetFontHeight and GetFontHeightPure divide it back out
            /// when includeLineSpacing is true.
            /// </summary>
            public float            LineSpacingMultiplier;
            /// <summary>
            /// Passed to the TTF loaders for the FontFile and Custom load types.
            /// </summary>
            public bool             WantJapaneseCharacters;
            /// <summary>
            /// Used only by the Dynamic load type; for that type the height also becomes the line
            /// height, because dynamic fonts are not measured glyph by glyph.
            /// </summary>
            public int              TtfFontHeight;
            public int              TtfFontBlur;
            public int              TtfFontStroke;
            public IVector2d        TtfShadowSize;
            public float            TtfShadowLevel;

            /// <summary>
            /// Defaults to the Bitmap type with unit size and line-spacing multipliers; every other
            /// field keeps its type's default.
            /// </summary>
            public Details(string assetName)
            {
                LoadType        = LoadType.Bitmap;
                AssetName       = assetName;
                SizeMultiplier  = new Vector2(1.0f, 1.0f);
                LineSpacingMultiplier = 1.0f;
            }

            /// <summary>
            /// Fills the new instance from d through DuckCopyShallowSlow.
            /// </summary>
            public Details(Details d)
            {
                this.DuckCopyShallowSlow(d);
            }

            /// <summary>
            /// Overwrites this instance in place from d through DuckCopyShallowSlow, instead of
            /// creating a new one.
            /// </summary>
            public void SetFrom(Details d)
            {
                this.DuckCopyShallowSlow(d);
            }
        };

        /// <summary>
        /// One laid-out line produced by DrawMultilineText; Text is null for blank lines, and the
        /// DrawStringAlign overload that takes this type draws it relative to a given origin.
        /// </summary>
        public class MultilineTextLineInfo
        {
            public Vector2  Pos;
            public TextAlign XAlign;
            public VertTextAlign YAlign;
            public TextContainer Text;

            public MultilineTextLineInfo()
            {
            }

            /// <summary>
            /// A null source leaves every field at its default; Text is rebuilt as a new
            /// TextContainer from the source's text instead of sharing the source's container.
            /// </summary>
            public MultilineTextLineInfo(MultilineTextLineInfo src)
            {
                if (src == null)
                {
                    return;
                }

                Pos     = src.Pos;
                XAlign  = src.XAlign;
                YAlign  = src.YAlign;

                if (src.Text != null)
                {
                    Text = new TextContainer(src.Text.Text);
                }
            }
        };

        /// <summary>
        /// Loader used only by LoadType.Custom, called with the asset name, the graphics device and
        /// the Japanese-characters flag.
        /// </summary>
        public delegate SpriteFont TtfFontLoaderDelegate(string ttfFileName, GraphicsDevice graphicsDevice, bool wantJapaneseCharacters);
        /// <summary>
        /// Static and shared by all fonts; CreateGraphics logs an error and returns false for the
        /// Custom type while it is null.
        /// </summary>
        public static TtfFontLoaderDelegate TtfFontLoaderCB;

        Program                     _program;
        /// <summary>
        /// Zero origin passed to SpriteBatch.DrawString and added when recording text end
        /// positions.
        /// </summary>
        private readonly Microsoft.Xna.Framework.Vector2 _xnaOrigin = Vector2.Zero;
        Window                      _window;
        Graphics                    _graphics;

        /// <summary>
        /// Public and replaced as a whole by SetDetails; the default comes from a blank asset name,
        /// for which CreateGraphics loads nothing and returns true.
        /// </summary>
        public Details              _details = new Details("");

        /// <summary>
        /// Static count shared by all fonts; DrawString logs only the first five exceptions, then
        /// one notice, and after that stays silent.
        /// </summary>
        public static int           _numDrawStringErrors = 0;

        /// <summary>
        /// Created with the SpriteFont's texture and identity matrices; PrepareForDrawingPure2
        /// copies the graphics matrices into it, and DrawStringPart needs it for SpriteFont
        /// drawing.
        /// </summary>
        BasicEffect                 _fontBasicEffect;

        /// <summary>
        /// Caller scale; while _scaleSet is false the getters report 1, ScaleChanged ignores it,
        /// and the setters keep it at (1, 1).
        /// </summary>
        Vector2                     _scale;
        bool                        _scaleSet;

        /// <summary>
        /// Caller colour; _xnaColor holds the same value converted for SpriteBatch, and _colourSet
        /// false means the white default is in use.
        /// </summary>
        ColourRGBA                  _colour = new ColourRGBA();
        bool                        _colourSet;

        /// <summary>
        /// When nonzero, DrawMultilineText advances by this amount per line instead of the font
        /// height; only the private SetMultilineYGap sets it.
        /// </summary>
        float                       _multilineYGap;

        /// <summary>
        /// Tallest measured glyph in raw font units; _lineHeight is that height times
        /// SizeMultiplier.Y times LineSpacingMultiplier, and UpdateLineHeight only ever raises
        /// both.
        /// </summary>
        float                       _maxLetterHeight;
        float                       _lineHeight;

        /// <summary>
        /// Character index: when it is 0 or more, each DrawStringPart measures that prefix of the
        /// drawn string and stores where it ends in _lastTextXpos. -1 turns this off, and only
        /// ResetVars sets it back to -1.
        /// </summary>
        int                         _recordNextTextXpos;
        /// <summary>
        /// End position of the recorded prefix, divided back by the viewport ratio into the units
        /// callers pass in.
        /// </summary>
        float                       _lastTextXpos;

        /// <summary>
        /// Set together by DrawStringPartSetXStartPos.
        /// </summary>
        bool                        _drawStringStartXposSet;
        float                       _drawStringStartXpos;

        /// <summary>
        /// Characters that IsCharWhitespaceOrBreakable refuses as wrap points, even inside the
        /// 0x3000 to 0x31FF range where it otherwise allows wrapping.
        /// </summary>
        private static readonly string _unsplittableJapaneseChars = "ヽヾーァィゥェォッャュョヮヵヶぁぃぅぇぉっゃゅょゎゕゖㇰㇱㇲㇳㇴㇵㇶㇷㇸㇹㇺㇻㇼㇽㇾㇿ々〻";

        /// <summary>
        /// Widths indexed directly by code point, sized _lastChar + 1; entries below _firstChar
        /// stay 0, and the table is null for dynamic fonts.
        /// </summary>
        float[]                     _charWidths;
        /// <summary>
        /// Lowest and highest code points in the SpriteFont, or -1 before CalcCharWidths has run or
        /// after it fails.
        /// </summary>
        int                         _firstChar;
        int                         _lastChar;

        /// <summary>
        /// After a successful CreateGraphics at most one of these is set; measuring and drawing
        /// check the dynamic font first.
        /// </summary>
        public SpriteFont _spriteFont;
        public DynamicSpriteFont _dynamicSpriteFont;

        Color                       _xnaColor;
        /// <summary>
        /// Scale passed to SpriteBatch in the viewport-scaled modes: scale times SizeMultiplier
        /// times the viewport ratio.
        /// </summary>
        Vector2                     _xnaScale;
        /// <summary>
        /// Scale used in mode 2, without the viewport ratio; when no caller scale is set it uses
        /// the window ratio instead.
        /// </summary>
        Vector2                     _xnaScale2;
        

        /// <summary>
        /// Set by the prepare methods and cleared by RestoreAfterDrawing; the IfNeeded variants use
        /// it so that nested callers do not prepare twice.
        /// </summary>
        bool                        _readyForDrawing;
        /// <summary>
        /// Mode recorded by the last prepare call: 2 is the pure 2D path, and any other value is
        /// the viewport-scaled path.
        /// </summary>
        sbyte                       _usingRatio;
        /// <summary>
        /// Remember whether prepare ended an active rendering pass, switched to 2D, saved the blend
        /// state or turned lighting off, so that RestoreAfterDrawing undoes exactly those steps.
        /// </summary>
        bool                        _prepared2D;
        bool                        _endedRendering;
        bool                        _setBlendState;
        bool                        _turnedOffLighting;

        /// <summary>
        /// Earliest time DrawStringPart may log another exception; each log pushes it two seconds
        /// ahead.
        /// </summary>
        DateTime?                   _drawStringPartMessageTime;

        /// <summary>
        /// Replacement characters for code points the bitmap font lacks; used for layout, for
        /// rewriting strings before drawing and for building the width table.
        /// </summary>
        Dictionary<char, char>      _swappedChars = new Dictionary<char, char>();

        /// <summary>
        /// Writes the static flag, so the setting applies to all fonts and not just this one.
        /// </summary>
        public void ShowDotsInClippedStrings(bool show)
        {
            sShowDotsInClippedStrings = show;
        }

        /// <summary>
        /// Leaves the font unloaded; CreateGraphics or CreateGraphicsIfNeeded must run before
        /// anything can be measured or drawn.
        /// </summary>
        public Font(Program program)
        {
            _program    = program;
            _window     = program.GetWindow();
            _graphics   = program.GetGraphics();
            ResetVars();
            _program.WindowSizeChangedEvents += OnWindowSizeChanged;
        }

        /// <summary>
        /// ResetVars runs ScaleChanged with blank details, so ScaleChanged must run again once the
        /// copied details are in place for their SizeMultiplier to reach the XNA scales.
        /// </summary>
        public Font(Program program, Details details)
        {
            _program    = program;
            _window     = program.GetWindow();
            _graphics   = program.GetGraphics();
            ResetVars();
            _details    = new Details(details);
            ScaleChanged();
            _program.WindowSizeChangedEvents += OnWindowSizeChanged;
        }

        /// <summary>
        /// Releases the font objects and resets the state, then detaches from the window-size
        /// event.
        /// </summary>
        ~Font()
        {
            Destroy();
            _program.WindowSizeChangedEvents -= OnWindowSizeChanged;
        }

        /// <summary>
        /// Applies the new SizeMultiplier to the XNA scales right away, but the font, width table
        /// and line height still reflect the old details until CreateGraphics runs again.
        /// </summary>
        public void SetDetails(Details details)
        {
            _details = new Details(details);
            ScaleChanged();
        }

        /// <summary>
        /// Returns the instance to its unloaded, unscaled, white state; _details and the swap table
        /// are left as they are.
        /// </summary>
        void ResetVars()
        {
            _spriteFont = null;
            _dynamicSpriteFont = null;

            _scale = new Vector2(1.0f, 1.0f);
            _scaleSet = false;
            ScaleChanged();

            _colour.SetWhite();
            _xnaColor           = Color.White;
            _colourSet          = false;

            _multilineYGap = 0;

            _lineHeight         = 0;
            _maxLetterHeight    = 0;

            _recordNextTextXpos = -1;
            _lastTextXpos       = 0;

            _drawStringStartXposSet = false;
            _drawStringStartXpos    = 0;

            _charWidths = null;

            _fontBasicEffect    = null;
        }

        /// <summary>
        /// Empties the whole swap table.
        /// </summary>
        public void ClearSwappedCharacters(char src, char dest)
        {
            _swappedChars.Clear();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if src already has a replacement.
        /// </summary>
        public void AddSwappedCharacter(char src, char dest)
        {
            _swappedChars.Add(src, dest);
        }

        /// <summary>
        /// Drops any existing font, then loads according to LoadType, builds the BasicEffect,
        /// applies letter spacing and measures widths and line height. Any failure or exception
        /// logs an error, leaves both fonts null and returns false, so CreateGraphicsIfNeeded will
        /// try again on its next call.
        /// </summary>
        public bool CreateGraphics()
        {
            _spriteFont = null;
            _dynamicSpriteFont = null;
            _fontBasicEffect = null;

            // Nothing to load counts as success; every draw and measure call then returns early
            // because both fonts are null.
            if (_details.AssetName.IsEmpty())
            {
                return true;
            }

            try
            {
                switch (_details.LoadType)
                {
                    case LoadType.Bitmap:
                        {
                            // Content-manager asset names carry no extension, so it is stripped
                            // while the directory part is kept.
                            string assetName = PathUtilities.GetFilenameWithoutExtensionWithPath(_details.AssetName);
                            _spriteFont = _program.GetContentManager().Load<SpriteFont>(assetName);
                        }
                        break;
                    case LoadType.Dynamic:
                        {
                            _dynamicSpriteFont = ThirdParty.SpriteFontPlusInterface.CreateDynamicFont(_details.TtfFontHeight, _details.AssetName, _details.AssetNameExtra, null, _details.TtfFontBlur, _details.TtfFontStroke, _details.TtfShadowSize.X, _details.TtfShadowSize.Y, _details.TtfShadowLevel);
                        }
                        break;
                    case LoadType.FontFile:
                        _spriteFont = ThirdParty.SpriteFontPlusInterface.LoadSpriteFontFromTtfFile(_details.AssetName, _program.GraphicsDevice, _details.WantJapaneseCharacters);
                        break;
                    case LoadType.Custom:
                        {
                            // The Custom type depends on the static callback being registered
                            // beforehand.
                            if (TtfFontLoaderCB == null)
                            {
                                Log.Error("TtfFontLoaderCB not set.");
                                return false;
                            }

                            _spriteFont = TtfFontLoaderCB(_details.AssetName, _program.GraphicsDevice, _details.WantJapaneseCharacters);
                        }
                        break;
                    default:
                        Log.Error("Unsupported load type: " + _details.LoadType);
                        return false;
                }

                // A loader that returns null instead of throwing is treated as a failure too.
                if ((_spriteFont == null) && (_dynamicSpriteFont == null))
                {
                    Log.Error("Font was not created.");
                    return false;
                }
                
                // A dynamic font has no single texture here, so the effect gets none;
                // PrepareForDrawingPure2 binds the dynamic font's first texture to the graphics'
                // shared effect instead.
                Texture2D texture = null;
                if (_spriteFont != null)
                {
                    texture = _spriteFont.Texture;
                }

                // The identity matrices are placeholders; PrepareForDrawingPure2 and
                // UpdateTransformMatrixPure2 overwrite them before pure-2D drawing.
                _fontBasicEffect = new BasicEffect(_program.GraphicsDevice)
                {
                    Texture             = texture,
                    TextureEnabled      = true,
                    VertexColorEnabled  = true,
                    LightingEnabled     = false,
                    Projection          = Matrix.Identity,
                    View                = Matrix.Identity,
                    World               = Matrix.Identity,
                };
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                _spriteFont         = null;
                _dynamicSpriteFont  = null;
                _fontBasicEffect    = null;
                return false;
            }

            // Spacing is set before CalcCharWidths because MeasureString includes it, and the
            // width table must match what will be drawn.
            if (_spriteFont != null)
            {
                _spriteFont.Spacing = _details.LetterSpacing;
            }
            if (_dynamicSpriteFont != null)
            {
                _dynamicSpriteFont.Spacing = _details.LetterSpacing;
            }

            CalcCharWidths();

            // Dynamic fonts skip per-glyph measuring, so the configured pixel height seeds the
            // line height instead.
            if (_dynamicSpriteFont != null)
            {
                UpdateLineHeight(_details.TtfFontHeight);
            }

            return true;
        }

        /// <summary>
        /// Returns true without reloading when either kind of font already exists.
        /// </summary>
        public bool CreateGraphicsIfNeeded()
        {
            if ((_spriteFont != null) || (_dynamicSpriteFont != null))
            {
                return true;
            }

            return CreateGraphics();
        }

        /// <summary>
        /// Drops the references only; the width table, line height and scale stay as they are until
        /// the next CreateGraphics or ResetVars.
        /// </summary>
        public void DestroyGraphics()
        {
            _spriteFont = null;
            _dynamicSpriteFont = null;

            _fontBasicEffect    = null;
        }

        /// <summary>
        /// Checks only the SpriteFont, so a font loaded with the Dynamic type reports false here.
        /// </summary>
        public bool AreGraphicsCreated()
        {
            return _spriteFont != null;
        }
        /// <summary>
        /// Returns null in both cases; canBeNull only suppresses the logged error.
        /// </summary>
        public SpriteFont GetSpriteFont(bool canBeNull = false)
        {
            if ((_spriteFont == null) && (!canBeNull))
            {
                Log.ErrorNotSetup();
            }
            return _spriteFont;
        }

        
        /// <summary>
        /// Both XNA scales depend on the viewport or window ratio, so they are recomputed on every
        /// resize.
        /// </summary>
        void OnWindowSizeChanged()
        {
            ScaleChanged();
        }

        /// <summary>
        /// Finds the lowest and highest code points in the SpriteFont, then measures each code
        /// point in that range after passing it through ReplaceUnsupporterCharacter. Gaps in the
        /// range therefore get the width of their swap target or of '?'. For example, a font
        /// covering 32 to 126 gets a 127-entry table with 0 in entries 0 to 31. The tallest glyph
        /// then sets the line height from scratch.
        /// </summary>
        bool CalcCharWidths()
        {
            _charWidths = null;
            _firstChar = -1;
            _lastChar = -1;

            // Dynamic fonts keep a null table; GetCharWidth and GetStringWidth measure them on
            // demand.
            if (_dynamicSpriteFont != null)
            {
                return true;
            }

            // figure out range of chars
            if (_spriteFont == null)
            {
                Log.ErrorNotSetup();
                return false;
            }
            if (_spriteFont != null)
            {
                foreach (char c in _spriteFont.Characters)
                {
                    int ch = c;
                    if ((_firstChar == -1) || (ch < (int)_firstChar))
                    {
                        _firstChar = ch;
                    }
                    if ((_lastChar == -1) || (ch > (int)_lastChar))
                    {
                        _lastChar = ch;
                    }
                }
            }

            // An empty character list leaves the table null and makes the call fail.
            if (_lastChar < 0)
            {
                Log.Error("No characters.");
                return false;
            }

            // create char widths array
            _charWidths = new float[(int)_lastChar + 1];

            // Resetting to 0 lets UpdateLineHeight, which only raises, take this font's own
            // tallest glyph even if it is shorter than the previous font's.
            _maxLetterHeight = 0;
            float maxCharHeight = 0;
            for (int i = (int)_firstChar; i <= (int)_lastChar; i++)
            {
                char ch = ReplaceUnsupporterCharacter((char)i);
                float cw = CalcCharWidth(ch, out float cheight);
                if (cw != null)
                {
                    _charWidths[(int)i] = cw;
                    if (cheight > maxCharHeight)
                    {
                        maxCharHeight = cheight;
                    }
                }
            }

            UpdateLineHeight(maxCharHeight);

            return true;
        }

        /// <summary>
        /// Returns the width the character adds when repeated: extra is half the pair width minus
        /// the single width, so single + 2 × extra equals pair − single. For example, a single
        /// width of 10 and a pair width of 22 give extra 1 and a width of 12, which is then times
        /// SizeMultiplier.X. The height is the single glyph's measured height, and both outputs are
        /// 0 if either measurement fails.
        /// </summary>
        float CalcCharWidth(char c, out float cHeight)
        {
            string s = c.ToString() ?? "";
            Vector2? sz = MeasureStringRenderSize(s);
            if (!sz.HasValue)
            {
                cHeight = 0;
                return 0;
            }

            cHeight = sz.Value.Y;

            string s2 = c.ToString() + c.ToString();
            Vector2? sz2 = MeasureStringRenderSize(s2);
            if (!sz2.HasValue)
            {
                cHeight = 0;
                return 0;
            }

            float extra = sz2.Value.X/2 - sz.Value.X;

            return (sz.Value.X + extra * 2) * _details.SizeMultiplier.X;
        }

        /// <summary>
        /// Measured width times SizeMultiplier.X, without the caller scale; it is 0 for no font, an
        /// empty string or a failed measurement.
        /// </summary>
        float CalcStringWidth(string s)
        {
            if (((_spriteFont == null) && (_dynamicSpriteFont == null)) || s.IsEmpty())
            {
                return 0;
            }
            
            Vector2? size = MeasureStringRenderSize(s);
            if (!size.HasValue)
            {
                return 0;
            }

            return size.Value.X * _details.SizeMultiplier.X;
        }

        /// <summary>
        /// Raw font units with no size multiplier or scale; the dynamic font wins if both are set,
        /// and null means no font or an exception from the font's MeasureString.
        /// </summary>
        public Vector2? MeasureStringRenderSize(string s)
        {
            try
            {
                if (_dynamicSpriteFont != null)
                {
                    return _dynamicSpriteFont.MeasureString(s);
                }
                else if (_spriteFont != null)
                {
                    return _spriteFont.MeasureString(s);
                }
                else
                {
                    Log.ErrorNotSetup();
                    return null;
                }
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }

        /// <summary>
        /// Draws straight into the given batch with the caller's position and scale; it applies no
        /// PosAdjust, swap table or prepare step.
        /// </summary>
        public bool DrawString(SpriteBatch spriteBatch, string s, Vector2 pos, Color color, Vector2 scale)
        {
            try
            {
                if (_dynamicSpriteFont != null)
                {
                    _dynamicSpriteFont.DrawString(spriteBatch, s, pos, color, scale);
                    return true;
                }
                else if (_spriteFont != null)
                {
                    spriteBatch.DrawString(_spriteFont, s, pos, color, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
                    return true;
                }
                else
                {
                    Log.ErrorNotSetup();
                    return false;
                }
            }
            catch (Exception ex)
            {
                if (_numDrawStringErrors < 5)
                {
                    Log.ExceptionNoteBad(ex);
                    _numDrawStringErrors += 1;
                    if (_numDrawStringErrors >= 5)
                    {
                        Log.Error("Not showing more DrawString exception errors.");
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Only ever raises the stored height. For example, a letter height of 20 with
        /// SizeMultiplier.Y 1.5 and LineSpacingMultiplier 1.2 gives a line height of 36.
        /// </summary>
        void UpdateLineHeight(float letterHeight)
        {
            if (letterHeight <= _maxLetterHeight)
            {
                return;
            }
            _maxLetterHeight    = letterHeight;
            _lineHeight         = _maxLetterHeight * _details.SizeMultiplier.Y * _details.LineSpacingMultiplier;
        }

        /// <summary>
        /// Includes the size and line-spacing multipliers but not the caller scale.
        /// </summary>
        public float GetLineHeight()
        {
            return _lineHeight;
        }

        /// <summary>
        /// Dynamic fonts measure on every call. Bitmap code points past the table use their
        /// replacement's entry, or 0 if that is past the table too. In-range entries of 0, such as
        /// those below _firstChar, fall back to the width of their replacement character.
        /// </summary>
        public float GetCharWidth(char c)
        {
            if (_dynamicSpriteFont != null)
            {
                return CalcCharWidth(c, out _);
            }

            if (_charWidths == null)
            {
                Log.ErrorNotSetup();
                return 0;
            }

            if (c >= _charWidths.Length)
            {
                char ch = ReplaceUnsupporterCharacter(c);
                if (ch >= _charWidths.Length)
                {
                    return 0;
                }
                return _charWidths[(int)ch];
            }

            if (_charWidths[(int)c] > 0)
            {
                return _charWidths[(int)c];
            }

            return _charWidths[(int)ReplaceUnsupporterCharacter((char)c)];
        }

        /// <summary>
        /// Back to unit scale; ScaleChanged then uses the window ratio for mode 2 again.
        /// </summary>
        public void ClearScale()
        {
            _scaleSet   = false;
            _scale      = new Vector2(1.0f, 1.0f);
            ScaleChanged();
        }
        /// <summary>
        /// A scale of exactly (1, 1) counts as unset, and a zero on either axis resets to unset (1,
        /// 1). For example, SetScale(2, 0) ends up unscaled.
        /// </summary>
        public void SetScale(float sx, float sy)
        {
            _scale.X = sx;
            _scale.Y = sy;

            if ((sx != 1.0f) || (sy != 1.0f))
            {
                _scaleSet = true;
            }
            else
            {
                _scaleSet = false;
            }

            if ((sx == 0) || (sy == 0))
            {
                _scaleSet   = false;
                _scale      = new Vector2(1.0f);
                ScaleChanged();
                return;
            }

            ScaleChanged();
        }
        public void SetScale(in Vector2 scale)
        {
            SetScale(scale.X, scale.Y);
        }
        /// <summary>
        /// Multiplies by the window's text and GUI ratios before storing, so a product of exactly
        /// (1, 1) also counts as unset.
        /// </summary>
        public void SetScaleIncWidescreen(float sx, float sy)
        {
            SetScale(sx*_window._xWidescreenRatioForTexts, sy*_window._yNarrowscreenRatioForGUI);
        }
        public void SetScaleIncWidescreen(in Vector2 scale)
        {
            SetScaleIncWidescreen(scale.X, scale.Y);
        }
        /// <summary>
        /// Null resets to the unscaled state, the same as ClearScale.
        /// </summary>
        public void SetScaleIncWidescreen(Vector2? scale)
        {
            if (!scale.HasValue)
            {
                _scaleSet = false;
                _scale = new Vector2(1, 1);
                ScaleChanged();
                return;
            }
            SetScaleIncWidescreen(scale.Value.X, scale.Value.Y);
        }
        /// <summary>
        /// With a caller scale of (2, 2), SizeMultiplier (1, 1) and a viewport ratio of (0.5, 0.5),
        /// _xnaScale becomes (1, 1) and _xnaScale2 becomes (2, 2). Without a caller scale,
        /// _xnaScale2 takes the window ratio in place of the scale.
        /// </summary>
        void ScaleChanged()
        {
            if (_scaleSet)
            {
                _xnaScale   = _scale * _details.SizeMultiplier * _graphics._viewportRatio;
                _xnaScale2  = _scale * _details.SizeMultiplier;
            }
            else
            {
                _xnaScale   = _details.SizeMultiplier                   * _graphics._viewportRatio;
                _xnaScale2  = _details.SizeMultiplier                   * _program._window._ratio;
            }
        }

        /// <summary>
        /// Returns a new vector, (1, 1) while unset, so callers cannot change the stored scale
        /// through it.
        /// </summary>
        public Vector2 GetScaleCopy()
        {
            if (!_scaleSet)
            {
                return new Vector2(1.0f, 1.0f);
            }
            return new Vector2(_scale.X, _scale.Y);
        }

        public void GetScale(out float sx, out float sy)
        {
            if (!_scaleSet)
            {
                sx = 1.0f;
                sy = 1.0f;
                return;
            }

            sx = _scale.X;
            sy = _scale.Y;
        }
        public float GetScaleX()
        {
            if (!_scaleSet)
            {
                return 1.0f;
            }
            return _scale.X;
        }
        public float GetScaleY()
        {
            if (!_scaleSet)
            {
                return 1.0f;
            }
            return _scale.Y;
        }

        /// <summary>
        /// Null restores the white default and marks the colour unset, the same as never having set
        /// one.
        /// </summary>
        public void SetColour(ColourRGBA? col)
        {
            if (!col.HasValue)
            {
                _colour.SetWhite();
                _xnaColor = Color.White;
                _colourSet = false;
                return;
            }
            _colour.CopyFrom(col.Value);
            // The XNA colour is cached so that each draw call can pass it without converting.
            _xnaColor = new Color(_colour.R, _colour.G, _colour.B, _colour.A);
            _colourSet = true;
        }
        /// <summary>
        /// Marks the colour as set even when the value is white.
        /// </summary>
        public void SetColour(in ColourRGBA col)
        {
            _colour.CopyFrom(col);
            _xnaColor = new Color(_colour.R, _colour.G, _colour.B, _colour.A);
            _colourSet = true;
        }
        public void SetColour(ColourRGB? col)
        {
            if (!col.HasValue)
            {
                _colour.SetWhite();
                _xnaColor = Color.White;
                _colourSet = false;
                return;
            }
            _colour.CopyFrom(col.Value);
            _xnaColor = new Color(_colour.R, _colour.G, _colour.B, _colour.A);
            _colourSet = true;
        }
        public void SetColour(float r, float g, float b, float a = 1.0f)
        {
            _colour.SetFrom(r, g, b, a);
            _xnaColor = new Color(_colour.R, _colour.G, _colour.B, _colour.A);
            _colourSet = true;
        }
        public void SetColour(ColourRGB col, float a = 1.0f)
        {
            _colour.SetFrom(col, a);
            _xnaColor = new Color(_colour.R, _colour.G, _colour.B, _colour.A);
            _colourSet = true;
        }

        /// <summary>
        /// Returns a new instance, white while unset, so changes to it do not reach the font.
        /// </summary>
        public ColourRGBA GetColourCopy()
        {
            if (!_colourSet)
            {
                return new ColourRGBA(1.0f, 1.0f, 1.0f, 1.0f);
            }
            return new ColourRGBA(_colour);
        }

        /// <summary>
        /// Dynamic fonts measure the whole string. Bitmap fonts add up table widths after swapping
        /// each character, and characters past the table add 0. For example, widths of 10 and 12
        /// for "ab" with caller scale 1.5 give 33. Pass applyScale false for the unscaled width
        /// that the align code caches.
        /// </summary>
        public float GetStringWidth(string str, bool applyScale = true)
        {
            if (string.IsNullOrEmpty(str))
            {
                return 0.0f;
            }

            if (_dynamicSpriteFont != null)
            {
                float w = CalcStringWidth(str);
                if (applyScale && _scaleSet)
                {
                    w *= _scale.X;
                }
                return w;
            }

            if (_charWidths == null || _charWidths.Length == 0)
            {
                return 0.0f;
            }

            float sw = 0.0f;
            int l = str.Length;
            for (int i = 0; i < l; i++)
            {
                char c = ReplaceUnsupporterCharacter(str[i]);
                if (c < _charWidths.Length)
                {
                    sw += _charWidths[(int)c];
                }
            }
            if (applyScale && _scaleSet)
            {
                sw *= _scale.X;
            }

            return sw;
        }

        /// <summary>
        /// includeLineSpacing divides LineSpacingMultiplier back out: a line height of 36 with
        /// multiplier 1.2 gives 30, or 60 with a caller scale Y of 2.
        /// </summary>
        public float GetFontHeight(bool applyScale, bool includeLineSpacing = false)
        {
            if (includeLineSpacing)
            {
                if (applyScale && _scaleSet)
                {
                    return _lineHeight * _scale.Y / _details.LineSpacingMultiplier;
                }
                return _lineHeight / _details.LineSpacingMultiplier;
            }
            if (applyScale && _scaleSet)
            {
                return _lineHeight * _scale.Y;
            }
            return _lineHeight;
        }

        /// <summary>
        /// Based on the raw tallest glyph, without SizeMultiplier; includeLineSpacing still divides
        /// by LineSpacingMultiplier.
        /// </summary>
        public float GetFontHeightPure(bool applyScale = false, bool includeLineSpacing = false)
        {
            if (applyScale && _scaleSet)
            {
                if (includeLineSpacing)
                {
                    return _maxLetterHeight * _scale.Y / _details.LineSpacingMultiplier;
                }
                return _maxLetterHeight * _scale.Y;
            }
            if (includeLineSpacing)
            {
                return _maxLetterHeight / _details.LineSpacingMultiplier;
            }
            return _maxLetterHeight;
        }

        /// <summary>
        /// The integer position is used as float, with no partial end position.
        /// </summary>
        public void DrawStringAlignInt(int x, int y, TextAlign xalign, VertTextAlign yalign, TextContainer text, bool doSetupForDrawing = true)
        {
            DoDrawStringPartAlign(x, y, xalign, yalign, text, 0.0f, doSetupForDrawing);
        }

        public void DrawStringAlign(float x, float y, TextAlign xalign, VertTextAlign yalign, TextContainer text, bool doSetupForDrawing = true)
        {
            DoDrawStringPartAlign(x, y, xalign, yalign, text, 0.0f, doSetupForDrawing);
        }

        /// <summary>
        /// Centres the text on the point on both axes.
        /// </summary>
        public void DrawStringAlign(float x, float y, TextContainer text, bool doSetupForDrawing = true)
        {
            DoDrawStringPartAlign(x, y, TextAlign.Center, VertTextAlign.Center, text, 0.0f, doSetupForDrawing);
        }

        /// <summary>
        /// The line's stored position is an offset from x and y; a null lineInfo draws nothing.
        /// </summary>
        public void DrawStringAlign(float x, float y, MultilineTextLineInfo lineInfo, bool doSetupForDrawing = true)
        {
            if (lineInfo == null)
            {
                return;
            }

            DoDrawStringPartAlign(x + lineInfo.Pos.X, y + lineInfo.Pos.Y, lineInfo.XAlign, lineInfo.YAlign, lineInfo.Text, 0.0f, doSetupForDrawing);
        }

        public void DrawStringPartAlign(float x, float y, TextAlign xalign, VertTextAlign yalign, TextContainer text, float xEndPos, bool doSetupForDrawing = true)
        {
            DoDrawStringPartAlign(x, y, xalign, yalign, text, xEndPos, doSetupForDrawing);
        }

        /// <summary>
        /// Cheap scan used by DrawStringPart to decide whether to rebuild the string; only
        /// swap-table keys trigger the rebuild, so other missing characters reach the font
        /// unchanged.
        /// </summary>
        public bool StringContainsCharactersToBeSwapped(string s)
        {
            if (_dynamicSpriteFont != null)
            {
                // we dont swap characters for dynamic fonts
                return false;
            }
            if (s == null)
            {
                return false;
            }
            int l = s.Length;
            if (l == 0)
            {
                return false;
            }
            for (int i = 0; i < l; i++)
            {
                if (_swappedChars.ContainsKey(s[i]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True at the first character that is neither whitespace, in the SpriteFont, nor a
        /// swap-table key; with no SpriteFont it is always false.
        /// </summary>
        public bool DoesStringContainUnsupporterCharacters(string s)
        {
            if (_dynamicSpriteFont != null)
            {
                // we dont for dynamic fonts
                return false;
            }
            if (_spriteFont == null)
            {
                return false;
            }
            if (s == null)
            {
                return false;
            }
            foreach (char c in s)
            {
                if (IsCharacterNewLineOrWhiteSpace(c))
                {
                    continue;
                }
                if ((_spriteFont != null) && (_spriteFont.Characters.Contains(c)))
                {
                    continue;
                }
                if (_swappedChars.ContainsKey(c))
                {
                    continue;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps whitespace and characters the font has, swaps characters it lacks that have a
        /// table entry, and turns the rest into '?'. For example, if the font lacks 'é', "café"
        /// becomes "cafe" with a swap of 'é' to 'e', and "caf?" without one. A swap entry is
        /// ignored for any character the font already contains.
        /// </summary>
        public string ReplaceUnsupporterCharactersInString(string s)
        {
            if (_dynamicSpriteFont != null)
            {
                // we dont swap characters for dynamic fonts
                return s;
            }
            if (_spriteFont == null)
            {
                return s;
            }

            string s2 = "";
            foreach (char c in s)
            {
                if ((IsCharacterNewLineOrWhiteSpace(c)) || ((_spriteFont != null) && (_spriteFont.Characters.Contains(c))))
                {
                    s2 += c.ToString();
                    continue;
                }
                if (_swappedChars.ContainsKey(c))
                {
                    s2 += _swappedChars[c].ToString();
                    continue;
                }
                // do question mark
                s2 += "?";
                continue;
            }

            return s2;
        }

        /// <summary>
        /// Same rules as the string version, for one character.
        /// </summary>
        public char ReplaceUnsupporterCharacter(char c)
        {
            if (_dynamicSpriteFont != null)
            {
                // we dont swap characters for dynamic fonts
                return c;
            }
            if (_spriteFont == null)
            {
                return c;
            }

            if ((IsCharacterNewLineOrWhiteSpace(c)) || ((_spriteFont != null) && (_spriteFont.Characters.Contains(c))))
            {
                return c;
            }
            if (_swappedChars.ContainsKey(c))
            {
                return _swappedChars[c];
            }

            return '?';
        }

        /// <summary>
        /// Only these four count; any other Unicode whitespace goes through the normal font and
        /// swap checks.
        /// </summary>
        static bool IsCharacterNewLineOrWhiteSpace(char c)
        {
            switch (c)
            {
                case '\n':
                case '\r':
                case '\t':
                case ' ':
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The unscaled width is measured once and cached on the container, then scaled here for
        /// Center or Right alignment. For example, a width of 100 with scale 1.5 centred at x = 400
        /// starts at 325. The vertical offset uses the scaled line height.
        /// </summary>
        void DoDrawStringPartAlign(float x, float y, TextAlign xalign, VertTextAlign yalign, TextContainer text, float xEndPos, bool doSetupForDrawing)
        {
            if ((_spriteFont == null) && (_dynamicSpriteFont == null))
            {
                return;
            }

            // must have string

            if (text.IsEmpty())
            {
                return;
            }

            if (text.DrawWidthUnscaled == null)
            {
                text.DrawWidthUnscaled = GetStringWidth(text.GetTextForDrawing(), false);
            }

            // adjust x
            switch (xalign)
            {
            case TextAlign.Center:
                {
                    float w = text.DrawWidthUnscaled.Value;
                    if (_scaleSet)
                    {
                        w *= _scale.X;
                    }

                    x -= w / 2.0f;
                }
                break;
            case TextAlign.Right:
                {
                    float w = text.DrawWidthUnscaled.Value;
                    if (_scaleSet)
                    {
                        w *= _scale.X;
                    }

                    x -= w;
                }
                break;
            }

            // adjust y
            switch (yalign)
            {
            case VertTextAlign.Center:
                y -= GetFontHeight(true, false) / 2.0f;
                break;
            case VertTextAlign.Bottom:
                y -= GetFontHeight(true, false);
                break;
            }

            // adjust using pos adjust
            if (_usingRatio == 2)
            {
                if ((_details.PosAdjust.X != 0) || (_details.PosAdjust.Y != 0))
                {
                    if (_scaleSet)
                    {
                        x += _details.PosAdjust.X * _scale.X;
                        y += _details.PosAdjust.Y * _scale.Y;
                    }
                    else
                    {
                        x += _details.PosAdjust.X;
                        y += _details.PosAdjust.Y;
                    }
                }
            }

            // Prepares in mode 1 only if nothing is prepared yet, and restores only if it did the
            // preparing, so calls nested inside an outer prepare keep its state.
            if (doSetupForDrawing)
            {
                PrepareForDrawingWithOrientationIfNeeded(1, out bool preparedForDrawing);

                DrawStringPart(x, y, text.GetTextForDrawing());

                if (preparedForDrawing)
                {
                    RestoreAfterDrawing();
                }
            }
            else
            {
                DrawStringPart(x, y, text.GetTextForDrawing());
            }
        }

        /// <summary>
        /// Forwards a fixed portrait orientation to the main preparer.
        /// </summary>
        public void PrepareForDrawing(sbyte useRatio, bool setBlendState = true)
        {
            PrepareForDrawingWithOrientation(Program.Orientation.Portrait, useRatio, setBlendState);
        }

        /// <summary>
        /// Forwards the program's alternate orientation to the main preparer.
        /// </summary>
        public void PrepareForDrawingWithOrientation(sbyte useRatio = 1, bool setBlendState = true)
        {
            PrepareForDrawingWithOrientation(_program.GetOrientationAlt(), useRatio, setBlendState);
        }


        /// <summary>
        /// Ends any active rendering pass and switches to 2D, recording whether each step happened.
        /// It then optionally saves the blend state and sets the default one, and begins rendering.
        /// RestoreAfterDrawing reverses these steps from the recorded flags. Mode 2 is redirected
        /// to PrepareForDrawingPure2 with a logged error.
        /// </summary>
        public void PrepareForDrawingWithOrientation(Program.Orientation orientation, sbyte useRatio, bool setBlendState = true)
        {
            if (useRatio == 2)
            {
                Log.Error("Call PrepareForDrawingPure2() instead");
                PrepareForDrawingPure2();
                return;
            }

            _endedRendering = _graphics.EndRenderingIfNeeded();
            _prepared2D = _graphics.PrepareFor2DIfNeeded();

            if (setBlendState)
            {
                _graphics.SaveOrRestoreBlendingState(true);
                _graphics.EnableDefaultBlendingType();
                _setBlendState = true;
            }
            else
            {
                _setBlendState = false;
            }

            _graphics.BeginRendering();

            _readyForDrawing    = true;
            _usingRatio         = useRatio;
        }

        /// <summary>
        /// Draws in the current 3D projection and view instead of switching to 2D, so _prepared2D
        /// is forced false and the blend state is left alone. The world matrix rotates by π about
        /// X, which negates Y and Z, ahead of the current transform. Dynamic fonts also bind their
        /// first texture to the shared effect and turn lighting off if needed.
        /// </summary>
        public void PrepareForDrawingPure2()
        {
            _endedRendering = _graphics.EndRenderingIfNeeded();

            if (_fontBasicEffect != null)
            {
                _fontBasicEffect.Projection = _graphics.GetProjectionMatrixCopy();
                _fontBasicEffect.View = _graphics.GetViewMatrixCopy();
                _fontBasicEffect.World = Matrix.Multiply(Matrix.CreateRotationX(MathF.PI), _graphics.GetTransformMatrixRef());
            }

            if (_dynamicSpriteFont != null)
            {
                if (_dynamicSpriteFont.Textures != null)
                {
                    _graphics.SetBasicEffectTexture(_dynamicSpriteFont.Textures.FirstOrDefault());
                }
                _turnedOffLighting = _graphics.TurnOffLightingIfNeeded();
            }

            _graphics.BeginRendering();

            _prepared2D = false;

            _readyForDrawing    = true;
            _usingRatio         = 2;
        }

        /// <summary>
        /// Call after changing the graphics transform between draws in mode 2, so the bitmap-font
        /// effect picks up the new transform.
        /// </summary>
        public void UpdateTransformMatrixPure2()
        {
            if ((!_readyForDrawing) || (_usingRatio != 2))
            {
                Log.ErrorNotSetup();
                return;
            }

            if (_fontBasicEffect == null)
            {
                Log.ErrorNotValid();
                return;
            }
            _fontBasicEffect.World = Matrix.Multiply(Matrix.CreateRotationX(MathF.PI), _graphics.GetTransformMatrixRef());
        }

        /// <summary>
        /// Undoes the prepare steps in reverse: it ends rendering, restores the blend state or
        /// lighting and texture depending on the mode, leaves 2D, and restarts rendering if prepare
        /// had ended it. Without a prior prepare it only logs.
        /// </summary>
        public void RestoreAfterDrawing()
        {
            if (!_readyForDrawing)
            {
                Log.ErrorNotSetup();
                return;
            }

            _graphics.EndRendering();
            if (_usingRatio != 2)
            {
                if (_setBlendState)
                {
                    _graphics.SaveOrRestoreBlendingState(false);
                    _setBlendState = false;
                }
            }
            else
            {
                if (_dynamicSpriteFont != null)
                {
                    if (_turnedOffLighting)
                    {
                        _graphics.TurnOnLighting();
                    }
                    _graphics.ClearBasicEffectTexture();
                }
            }
            if (_prepared2D)
            {
                _graphics.RestoreAfter2D();
            }
            if (_endedRendering)
            {
                _endedRendering = false;
                _graphics.BeginRendering(false);
            }

            _readyForDrawing = false;
        }

        bool IsReadyForDrawing()
        {
            return _readyForDrawing;
        }

        /// <summary>
        /// Returns true when already prepared in a compatible mode, and then the caller must not
        /// restore. preparedForDrawing reports whether this call did the preparing. Switching
        /// between mode 0 and a nonzero mode restores first, and the recursive call then prepares
        /// afresh.
        /// </summary>
        public bool PrepareForDrawingIfNeeded(sbyte useRatio, out bool preparedForDrawing, bool setBlendState = true)
        {
            if (IsReadyForDrawing())
            {
                if (((_usingRatio != 0) && (useRatio == 0)) || ((_usingRatio == 0) && (useRatio != 0)))
                {
                    Log.Error("Ratio mix problem");
                    RestoreAfterDrawing();
                    return PrepareForDrawingIfNeeded(useRatio, out preparedForDrawing, setBlendState);
                }
                preparedForDrawing = false;
                return true;
            }
            PrepareForDrawing(useRatio);
            preparedForDrawing = true;
            return false;
        }

        /// <summary>
        /// Same contract as PrepareForDrawingIfNeeded, but prepares with the program's alternate
        /// orientation.
        /// </summary>
        public bool PrepareForDrawingWithOrientationIfNeeded(sbyte useRatio, out bool preparedForDrawing, bool setBlendState = true)
        {
            if (IsReadyForDrawing())
            {
                if (((_usingRatio != 0) && (useRatio == 0)) || ((_usingRatio == 0) && (useRatio != 0)))
                {
                    Log.Error("Ratio mix problem");
                    RestoreAfterDrawing();
                    return PrepareForDrawingWithOrientationIfNeeded(useRatio, out preparedForDrawing, setBlendState);
                }
                preparedForDrawing = false;
                return true;
            }
            PrepareForDrawingWithOrientation(useRatio);
            preparedForDrawing = true;
            return false;
        }

        public bool RestoreAfterDrawingIfNeeded()
        {
            if (IsReadyForDrawing())
            {
                RestoreAfterDrawing();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the end position recorded by earlier draws, then sets the prefix length for
        /// later draws. For example, setting 5 and then drawing "Hello world" records where "Hello"
        /// ends.
        /// </summary>
        public float RecordNextTextXPos(int textXpos)
        {
            _recordNextTextXpos = textXpos;
            return _lastTextXpos;
        }

        void DrawStringPartSetXStartPos(bool set, float xStartPos)
        {
            _drawStringStartXposSet = set;
            _drawStringStartXpos = xStartPos;
        }

        /// <summary>
        /// Draws one line at a position in caller units; a prepare call must have run first.
        /// Swap-table characters are rewritten before drawing. Outside mode 2 the position gets the
        /// scaled PosAdjust and is multiplied by the viewport ratio: x 100, PosAdjust.X 4, scale 2
        /// and ratio 0.5 give (100 + 8) × 0.5 = 54.
        /// </summary>
        void DrawStringPart(float x, float y, string str)
        {
            if (((_spriteFont == null) || (_fontBasicEffect == null)) && (_dynamicSpriteFont == null))
            {
                return;
            }

            if (string.IsNullOrEmpty(str))
            {
                return;
            }

            if (StringContainsCharactersToBeSwapped(str))
            {
                str = ReplaceUnsupporterCharactersInString(str);
            }

            float drawX;
            float drawY;

            if (_usingRatio == 2)
            {
                drawX = x;
                drawY = y;
            }
            else
            {
                drawX = (x + _details.PosAdjust.X * _scale.X) * _graphics._viewportRatio.X;
                drawY = (y + _details.PosAdjust.Y * _scale.Y) * _graphics._viewportRatio.Y;
            }

            try
            {
                if (_usingRatio == 2)
                {
                    // pure2d mode

                    if (_dynamicSpriteFont != null)
                    {
                        // The dynamic font draws at the origin, so placement goes into a temporary
                        // transform: scaling with Y negated, then the saved transform, then the
                        // translation to the draw position. The saved transform is put back after
                        // the passes.
                        Matrix mat2   = _graphics.GetTransformMatrixCopy();
                        Matrix mat1a   = Matrix.CreateScale(_xnaScale2.X, -_xnaScale2.Y, 1.0f);
                        Matrix mat1b   = Matrix.CreateTranslation(drawX, -drawY, 0.0f);
                        Matrix mat1    = Matrix.Multiply(mat1a, mat2);
                        mat1 = Matrix.Multiply(mat1, mat1b);
                        _graphics.SetTransformMatrix(ref mat1);

                        _graphics.ApplyBasicEffect();
                        foreach (EffectPass pass in _graphics._basicEffect.CurrentTechnique.Passes)
                        {
                            pass.Apply();

                            _dynamicSpriteFont.DrawString(_program._graphics.GetSpriteBatch(), str, Vector2.Zero, _xnaColor, Microsoft.Xna.Framework.Vector2.One);
                        }

                        _graphics.SetTransformMatrix(mat2);
                    }
                    else if (_spriteFont != null && _fontBasicEffect != null)
                    {
                        // Bitmap fonts in mode 2 draw inside the font effect's passes, using the
                        // scale without the viewport ratio.
                        foreach (EffectPass pass in _fontBasicEffect.CurrentTechnique.Passes)
                        {
                            pass.Apply();

                            _program._graphics.GetSpriteBatch().DrawString(_spriteFont, str, new Vector2(drawX, drawY), _xnaColor, 0.0f, _xnaOrigin, _xnaScale2, SpriteEffects.None, 0);
                        }
                    }
                }
                else
                {
                    // not pure 2d mode
                    if (_spriteFont != null)
                    {
                        // _xnaScale includes the viewport ratio, matching the ratio already
                        // applied to the position.
                        _program._graphics.GetSpriteBatch().DrawString(_spriteFont, str, new Vector2(drawX, drawY), _xnaColor, 0.0f, _xnaOrigin, _xnaScale, SpriteEffects.None, 0);
                    }
                    else if (_dynamicSpriteFont != null)
                    {
                        _dynamicSpriteFont.DrawString(_program._graphics.GetSpriteBatch(), str, new Vector2(drawX, drawY), _xnaColor, _xnaScale);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs at most one exception every two seconds for this font, and skips position
                // recording for the failed draw.
                if ((_drawStringPartMessageTime == null) || (_drawStringPartMessageTime.Value < DateTime.Now))
                {
                    Log.Exception(ex);
                    _drawStringPartMessageTime = DateTime.Now.AddSeconds(2);
                }
                return;
            }

            // A prefix length past the end measures the whole string. The end x is converted back
            // to caller units: drawX 54, a prefix width of 40, _xnaScale.X 1 and ratio 0.5 give
            // (54 + 40) / 0.5 = 188.
            if (_recordNextTextXpos >= 0)
            {
                Vector2? size;
                if (_recordNextTextXpos >= str.Length)
                {
                    size = MeasureStringRenderSize(str);
                }
                else
                {
                    size = MeasureStringRenderSize(str.Substring(0, _recordNextTextXpos));
                }

                Vector2 size2;
                if (size != null)
                {
                    size2 = size.Value;
                }
                else
                {
                    size2 = new Vector2(drawX, 0);
                }

                _lastTextXpos = drawX + _xnaOrigin.X + size2.X * _xnaScale.X;
                _lastTextXpos /= _graphics._viewportRatio.X;
            }
        }

        void SetMultilineYGap(float ygap)
        {
            _multilineYGap = ygap;
        }

        /// <summary>
        /// Discards the layout outputs and collects no line list.
        /// </summary>
        public void DrawMultilineText(float x, float y, float w, float h, TextAlign xalign, VertTextAlign yalign, TextContainer str, bool drawString, int linesToSkip)
        {
            DrawMultilineText(x, y, w, h, xalign, yalign, str, drawString, linesToSkip, null, out _, out _, out _, out _);
        }

        /// <summary>
        /// Word-wraps text into lines no wider than w and draws each one (when drawString is set)
        /// and/or lists them (when lineInfos is given). Lines before linesToSkip are laid out but
        /// neither drawn nor counted. Each line is drawn at its vertical centre, ypos, with
        /// doSetupForDrawing false, so the caller must prepare beforehand. Output stops when the
        /// text ends or the next line's centre would pass the box bottom.
        /// </summary>
        public void DrawMultilineText(float x, float y, float w, float h, TextAlign xalign, VertTextAlign yalign, TextContainer text, bool drawString, int linesToSkip,
            List<MultilineTextLineInfo> lineInfos, out float actualWidth, out float actualHeight, out int linesDrawn, out bool drewAll)
        {
            // Outputs start at zero so that every early return reports nothing drawn.
            actualWidth     = 0;
            actualHeight    = 0;
            linesDrawn      = 0;
            drewAll         = false;

            // No font or empty text counts as fully drawn with nothing to show.
            if (((_spriteFont == null) && (_dynamicSpriteFont == null)) || text.IsEmpty())
            {
                drewAll = true;
                return;
            }

            // Builds the width table lazily for bitmap fonts, and gives up if it cannot be built.
            if (_spriteFont != null)
            {
                if (_charWidths == null)
                {
                    if (!CalcCharWidths())
                    {
                        return;
                    }
                }
            }

            int i;
            int xxi;
            int lineNum;
            int xxstart;
            int strLen;

            float xx        = 0;
            float maxWidth  = 0;

            xxi             = -1;
            xxstart         = 0;

            float xpos;
            float ypos;
            // Advance per line, unless _multilineYGap overrides it: the scaled line height with
            // LineSpacingMultiplier divided out.
            float fheight   = GetFontHeight(true, true);

            ypos            = y + fheight/2;

            lineNum         = 0;
            linesDrawn      = 0;

            string s        = text.GetTextForDrawing();
            strLen          = s.Length;
            
            // A lone space or tab is reported as one blank line, fully drawn.
            if ((strLen == 0) || ((strLen == 1) && IsCharWhitespace(s[0])))
            {
                linesDrawn = 1;
                actualWidth = 0;
                actualHeight = fheight;
                drewAll = true;
                if (lineInfos != null)
                {
                    lineInfos.Add(new MultilineTextLineInfo()
                    {
                        Pos = new Vector2(x, ypos),
                        XAlign = xalign,
                        YAlign = yalign,
                        Text = null,
                    });
                }
                return;
            }

            // Runs one past the end; that extra iteration is treated as a space and always flushes
            // the final line.
            for (i = 0; i < (strLen + 1); i++)
            {
                char c = ' ';
                if (i < strLen)
                {
                    c = s[i];
                    // Swaps apply only to width lookup; the drawn substrings come from the
                    // unswapped text, and DrawStringPart swaps them again.
                    if (_swappedChars.ContainsKey(c))
                    {
                        c = _swappedChars[c];
                    }
                }

                // For bitmap fonts, characters outside the font's range skip this block, so they
                // add no width but stay in the line's substring.
                if ((i == strLen) || (c == '\n') || ((_dynamicSpriteFont != null) || ((c >= _firstChar) && (c <= _lastChar))))
                {
                    char nextc = ' ';
                    if (i < (strLen - 1))
                    {
                        nextc = s[i + 1];
                        if (_swappedChars.ContainsKey(nextc))
                        {
                            nextc = _swappedChars[nextc];
                        }
                    }
                    float wc    = 0;
                    float wp    = 0;
                    float wn    = 0;

                    float cheight;

                    if ((_spriteFont != null) && (c < _charWidths.Length))
                    {
                        wc = _charWidths[c];
                    }
                    else if (_dynamicSpriteFont != null)
                    {
                        wc = CalcCharWidth(c, out cheight);
                    }

                    // wp is the scaled width of the current character and wn that of the next,
                    // each 0 for whitespace, newlines or the end. The break test looks one
                    // character ahead: w 100, xx 80, wp 10 and wn 12 give 102, which ends the line
                    // before this character.
                    if ((i < strLen) && (c != '\n') && (!IsCharWhitespace(c)))
                    {
                        wp = wc * _scale.X;
                    }

                    if ((i < (strLen - 1)) && (nextc != '\n') && (!IsCharWhitespace(nextc)))
                    {
                        float wnn = 0;
                        if ((_spriteFont != null) && (nextc < _charWidths.Length))
                        {
                            wnn = _charWidths[nextc];
                        }
                        else if (_dynamicSpriteFont != null)
                        {
                            wnn = CalcCharWidth(nextc, out cheight);
                        }

                        wn = wnn * _scale.X;
                    }

                    // A line ends at the end of text, at a newline, or when the look-ahead width
                    // reaches w.
                    if ((i == strLen) || ((i < strLen) && (c == '\n')) || ((xx + wp + wn) >= w))
                    {
                        int j;

                        byte droppedSpace = 0;
                        bool doneDrawing = false;

                        if (i == strLen)
                        {
                            doneDrawing = true;
                        }

                        // Width overflow not directly after a newline: try to wrap at the last
                        // space or tab instead of splitting the word.
                        if ((!doneDrawing) && (c != '\n'))
                        {
                            // If the line doesn't end here with a \n line break then check if we need to do a word-wrap (only if the next character is not already a \n line-break)
                            if ((i <= 0) || (s[i - 1] != '\n'))
                            {
                                // Scans back for a space or tab; it counts only if it lies after
                                // the previous break and before i, otherwise the word is split at
                                // i.
                                j = i;
                                while (j > 0 && !IsCharWhitespace(s[j]))
                                {
                                    j--;
                                }
                                if ((j > 0) && (j < i) && (j > xxi))
                                {
                                    // Restarts scanning just after the space. droppedSpace = 1 drops that
                                    // space from the line being emitted, and it also makes the i--
                                    // below step back so the next line begins at the space.
                                    i = j + 1;
                                    if (i >= strLen)
                                    {
                                        doneDrawing = true;
                                    }
                                    xxi = j;
                                    droppedSpace = 1;
                                    goto cs10;
                                }
                                // No usable space: hard break at i, so the overflowing character
                                // starts the next line.
                                xxi = i;
                                goto cs10;
                            }
                        }
                        // End of text or an explicit newline: the line ends exactly at i.
                        xxi = i;

                        // Both wrap outcomes jump here, past the assignment above.
                        cs10:

                        if ((lineNum >= linesToSkip) && (xxstart < i))
                        {
                            // Rest of the text from the line start; the length computed below cuts
                            // it to this line.
                            string s2 = s.Substring(xxstart);
                            string s3;
                            int sl;

                            // Line length is the span from the line start to the break, less the
                            // dropped space. Example: xxstart 0, break space at index 6, i = 7,
                            // droppedSpace 1 gives 6 characters. Any value outside 1 to strLen-1 falls
                            // back to the rest of the text.
                            int l = i - droppedSpace - xxstart;
                            if ((l > 0) && (l < strLen))
                            {
                                sl = l;
                            }
                            else
                            {
                                sl = s2.Length;
                            }

                            // Lines are capped at 255 characters, with an error logged.
                            if (sl >= 256)
                            {
                                Log.Error("Line part too long");
                                sl = 255;
                            }

                            if (s2[0] == '\n')
                            {
                                // This should not happen because we are skipping these \n. But just to be extra sure to avoid this bug in the future I will check for this scenario,
                                //      just in case. I don't want to see multiple line breaks when I output one \n.
                                sl--;
                                s3 = s2.Substring(1, sl);
                            }
                            else
                            {
                                s3 = s2.Substring(0, sl);
                            }

                            // Drawing and listing are independent, so a null-free list with
                            // drawString false gives layout only.
                            if (drawString || (lineInfos != null))
                            {
                                if (s3.Length > 0 && (!s3.Equals("\n")))
                                {
                                    // Lines after a space wrap start at that space; left-aligned
                                    // output drops it, while centred and right-aligned lines keep
                                    // it in their width.
                                    if ((xalign == TextAlign.Left) && (s3[0] == ' '))
                                    {
                                        // skip first character if is a space
                                        if (drawString)
                                        {
                                            DrawStringAlign(x, ypos, xalign, yalign, new TextContainer(s3.Substring(1)), false);
                                        }
                                        if (lineInfos != null)
                                        {
                                            lineInfos.Add(new MultilineTextLineInfo()
                                            {
                                                Pos     = new Vector2(x, ypos),
                                                XAlign  = xalign,
                                                YAlign  = yalign,
                                                Text    = new TextContainer(s3.Substring(1)),
                                            });
                                        }
                                    }
                                    else
                                    {
                                        if (drawString)
                                        {
                                            DrawStringAlign(x, ypos, xalign, yalign, new TextContainer(s3), false);
                                        }
                                        if (lineInfos != null)
                                        {
                                            lineInfos.Add(new MultilineTextLineInfo()
                                            {
                                                Pos     = new Vector2(x, ypos),
                                                XAlign  = xalign,
                                                YAlign  = yalign,
                                                Text    = new TextContainer(s3),
                                            });
                                        }
                                    }
                                }
                            }

                            // Counts emitted lines whether or not they are drawn.
                            linesDrawn++;
                            if (_multilineYGap != 0)
                            {
                                ypos += _multilineYGap;
                            }
                            else
                            {
                                ypos += fheight;
                            }
                        }
                        else if ((lineNum >= linesToSkip) && (i == 0))
                        {
                            // we might just have a \n due to no wordwrap at end of line provided by Tiled and we still want to keep it
                            linesDrawn++;
                            if (_multilineYGap != 0)
                            {
                                ypos += _multilineYGap;
                            }
                            else
                            {
                                ypos += fheight;
                            }
                            if (lineInfos != null)
                            {
                                lineInfos.Add(new MultilineTextLineInfo()
                                {
                                    Pos    = new Vector2(x, ypos),
                                    XAlign = xalign,
                                    YAlign = yalign,
                                    Text = null,
                                });
                            }
                        }
                        // Stops once a line centre passes ye: with y 0, h 100 and fheight 20, ye
                        // is 90 and ypos runs 10, 30, 50, 70, 90, so five lines are drawn before
                        // 110 ends the loop with drewAll false.
                        float ye = (y + h) - fheight / 2;
                        if ((ypos > ye) || doneDrawing)
                        {
                            if (!doneDrawing)
                            {
                                drewAll = false;
                            }
                            else
                            {
                                drewAll = true;
                            }

                            actualWidth     = maxWidth;
                            // The height equals lines emitted times the advance; 5 × 20 = 100 in
                            // the example above.
                            actualHeight    = ypos - (y + fheight / 2);
                            return;
                        }

                        // lineNum also counts skipped lines, which is what linesToSkip is compared
                        // against.
                        lineNum++;
                        if (droppedSpace != 0)
                        {
                            i--;
                        }

                        // The next line's substring starts at i: the break character, a newline,
                        // or the dropped space after a wrap.
                        xxstart     = i;
                        xx          = 0;

                    } 
                    else 
                    {
                        // Only characters that do not end a line accumulate width, and the widest
                        // running total becomes actualWidth.
                        xx += wc * _scale.X;
                        if (xx > maxWidth)
                        {
                            maxWidth = xx;
                        }
                    }

                }
                else
                {
                    // Carriage returns are skipped silently; any other character outside the font
                    // range is logged every time it is scanned.
                    if ((i != strLen) && (c != '\r'))
                    {
                        Log.Error("Character is not in font: 0x" + ((int)c).ToString("X") + "(" + c + ").");
                    }
                }
            }

            // The extra end iteration always sets doneDrawing and returns, so the loop cannot end
            // normally.
            Log.ErrorShouldNotGetHere();
        }

        /// <summary>
        /// Only space and tab; this is the set that word wrapping searches back for.
        /// </summary>
        bool IsCharWhitespace(char c)
        {
            if ((c == ' ') || (c == '\t'))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// For code points up to 256 only space, tab, '|' and '[' are break points. Above that,
        /// every character is breakable except those listed in _unsplittableJapaneseChars within
        /// 0x3000 to 0x31FF. For example, 'A' gives false and '|' gives true.
        /// </summary>
        bool IsCharWhitespaceOrBreakable(char c)
        {
            if (c <= 256)
            {
                switch (c)
                {
                case ' ':
                case '\t':
                case '|':
                case '[':
                    return true;
                }
                return false;
            }

            // Japanese characters can also be line-wrapable (some Japanese letters are not supposed to be on their own on a line, so they can't be wrapable)
            if ((c >= 0x3000) && (c <= 0x31FF))
            {
                // is Japanese
                foreach (char uc in _unsplittableJapaneseChars)
                {
                    // Search if this is one of the "unwrapable" Japanese characters
                    if (c == uc)
                    {
                        // We don't want this character to be used for line wrapping
                        return false;
                    }
                }
            }

            // We found no rule saying we can't wrap on this character so we can
            return true;
        }

        bool GetCharDrawingDimensions(int letterNum, out float x, out float y, out float w)
        {
            x = 0;
            y = 0;
            w = 0;

            return true;
        }

        /// <summary>
        /// Used by the finalizer: it releases the font objects and resets every value except the
        /// details and the swap table.
        /// </summary>
        void Destroy()
        {
            DestroyGraphics();
            ResetVars();
        }
    };
};

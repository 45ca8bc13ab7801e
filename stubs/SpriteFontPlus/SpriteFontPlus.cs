// Stands in for SpriteFontPlus (TrueType fonts for MonoGame): TtfFontBaker bakes a SpriteFont
// for a set of character ranges, DynamicSpriteFont renders each glyph the first time it is drawn.
// StbTrueTypeSharp renders the glyphs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using StbTrueTypeSharp;

namespace SpriteFontPlus
{
	public struct CharacterRange
	{
		public static readonly CharacterRange BasicLatin = new CharacterRange('\u0020', '\u007F');
		public static readonly CharacterRange Latin1Supplement = new CharacterRange('\u00A0', '\u00FF');
		public static readonly CharacterRange LatinExtendedA = new CharacterRange('\u0100', '\u017F');
		public static readonly CharacterRange Cyrillic = new CharacterRange('\u0400', '\u04FF');
		public static readonly CharacterRange Hiragana = new CharacterRange('\u3040', '\u309F');
		public static readonly CharacterRange Katakana = new CharacterRange('\u30A0', '\u30FF');

		public CharacterRange(char start, char end)
		{
			Start = start;
			End = end;
		}

		public CharacterRange(char single) : this(single, single)
		{
		}

		public char Start { get; }
		public char End { get; }
	}

	public static class TtfFontBaker
	{
		/// <summary>
		/// Renders every character of the ranges that the font has into one bitmap; characters
		/// that no longer fit are left out, as are those the font lacks.
		/// </summary>
		public static TtfFontBakerResult Bake(Stream ttf, float fontPixelHeight, int bitmapWidth, int bitmapHeight, IEnumerable<CharacterRange> characterRanges)
		{
			TtfFont font = new TtfFont(ReadAll(ttf), fontPixelHeight);
			TtfFontBakerResult result = new TtfFontBakerResult(bitmapWidth, bitmapHeight, font.LineHeight);
			ShelfPacker packer = new ShelfPacker(bitmapWidth, bitmapHeight);
			foreach (CharacterRange range in characterRanges)
			{
				for (int c = range.Start; c <= range.End; c++)
				{
					if (result.Glyphs.ContainsKey((char)c) || !font.HasGlyph(c))
						continue;
					byte[] alpha = font.Render(c, out int width, out int height, out int x, out int y);
					if (!packer.TryAdd(width, height, out Point at))
						continue;
					for (int row = 0; row < height; row++)
						Array.Copy(alpha, row * width, result.Pixels, (at.Y + row) * bitmapWidth + at.X, width);
					result.Glyphs[(char)c] = new Glyph { Source = new Rectangle(at.X, at.Y, width, height), X = x, Y = font.Ascent + y, Advance = font.Advance(c) };
				}
			}
			return result;
		}

		internal static byte[] ReadAll(Stream stream)
		{
			using (MemoryStream memory = new MemoryStream())
			{
				stream.CopyTo(memory);
				return memory.ToArray();
			}
		}
	}

	public class TtfFontBakerResult
	{
		internal readonly byte[] Pixels;
		internal readonly SortedDictionary<char, Glyph> Glyphs = new SortedDictionary<char, Glyph>();
		private readonly int _width;
		private readonly int _height;
		private readonly int _lineHeight;

		internal TtfFontBakerResult(int width, int height, int lineHeight)
		{
			Pixels = new byte[width * height];
			_width = width;
			_height = height;
			_lineHeight = lineHeight;
		}

		/// <summary>
		/// A character the font lacks is drawn as '?' when that was baked.
		/// </summary>
		public SpriteFont CreateSpriteFont(GraphicsDevice graphicsDevice)
		{
			Texture2D texture = new Texture2D(graphicsDevice, _width, _height);
			texture.SetData(Pixels.Select(a => new Color(a, a, a, a)).ToArray());
			List<Glyph> glyphs = Glyphs.Values.ToList();
			return new SpriteFont(texture, glyphs.Select(g => g.Source).ToList(),
				glyphs.Select(g => new Rectangle(0, g.Y, g.Source.Width, _lineHeight)).ToList(), Glyphs.Keys.ToList(), _lineHeight, 0,
				glyphs.Select(g => new Vector3(g.X, g.Source.Width, g.Advance - g.X - g.Source.Width)).ToList(), Glyphs.ContainsKey('?') ? '?' : (char?)null);
		}
	}

	/// <summary>
	/// A font whose glyphs are rendered into texture pages as they are first drawn; further fonts
	/// (AddTtf) supply the glyphs the first one lacks. Blur softens every glyph, and a shadow of
	/// the given offset and strength is drawn beneath the text. Stroke (no caller sets one) is not
	/// drawn.
	/// </summary>
	public class DynamicSpriteFont
	{
		private readonly List<TtfFont> _fonts = new List<TtfFont>();
		private readonly Dictionary<char, Glyph> _glyphs = new Dictionary<char, Glyph>();
		private readonly List<Texture2D> _textures = new List<Texture2D>();
		private readonly int _height;
		private readonly int _textureWidth;
		private readonly int _textureHeight;
		private readonly int _blur;
		private readonly Vector2 _shadowOffset;
		private readonly float _shadowAlpha;
		private ShelfPacker _packer;

		private DynamicSpriteFont(int height, int textureWidth, int textureHeight, int blur, Vector2 shadowOffset, float shadowAlpha)
		{
			_height = height;
			_textureWidth = textureWidth;
			_textureHeight = textureHeight;
			_blur = blur;
			_shadowOffset = shadowOffset;
			_shadowAlpha = shadowAlpha;
		}

		public float Spacing { get; set; }

		public IEnumerable<Texture2D> Textures => _textures;

		public static DynamicSpriteFont FromTtf(Stream ttf, int height, int textureWidth, int textureHeight, int blur, int stroke, int shadowX, int shadowY, float shadowAlpha)
		{
			DynamicSpriteFont font = new DynamicSpriteFont(height, textureWidth, textureHeight, blur, new Vector2(shadowX, shadowY), shadowAlpha);
			font.AddTtf(TtfFontBaker.ReadAll(ttf));
			return font;
		}

		public void AddTtf(byte[] ttf)
		{
			_fonts.Add(new TtfFont(ttf, _height));
		}

		public Vector2 MeasureString(string text)
		{
			float width = 0;
			float x = 0;
			int lines = 1;
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '\n')
				{
					lines++;
					x = 0;
					continue;
				}
				x += (x > 0 ? Spacing : 0) + FontFor(text[i]).Advance(text[i]);
				width = Math.Max(width, x);
			}
			return new Vector2(width, lines * _fonts[0].LineHeight);
		}

		/// <summary>
		/// Position is the top left of the first line.
		/// </summary>
		public void DrawString(SpriteBatch batch, string text, Vector2 position, Color color, Vector2 scale)
		{
			if (_shadowAlpha > 0 && _shadowOffset != Vector2.Zero)
				DrawLayer(batch, text, position + _shadowOffset * scale, Color.Black * (_shadowAlpha * color.A / 255f), scale);
			DrawLayer(batch, text, position, color, scale);
		}

		private void DrawLayer(SpriteBatch batch, string text, Vector2 position, Color color, Vector2 scale)
		{
			float x = 0;
			float y = _fonts[0].Ascent;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\n')
				{
					x = 0;
					y += _fonts[0].LineHeight;
					continue;
				}
				if (x > 0)
					x += Spacing;
				Glyph glyph = GetGlyph(batch.GraphicsDevice, c);
				if (glyph.Source.Width > 0)
					batch.Draw(glyph.Texture, position + new Vector2(x + glyph.X, y + glyph.Y) * scale, glyph.Source, color, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
				x += glyph.Advance;
			}
		}

		private TtfFont FontFor(char c) => _fonts.FirstOrDefault(f => f.HasGlyph(c)) ?? _fonts[0];

		private Glyph GetGlyph(GraphicsDevice device, char c)
		{
			if (_glyphs.TryGetValue(c, out Glyph glyph))
				return glyph;
			TtfFont font = FontFor(c);
			byte[] alpha = font.Render(c, out int width, out int height, out int x, out int y);
			if (_blur > 0 && width > 0)
				alpha = Blur(alpha, ref width, ref height, _blur);
			glyph = new Glyph { X = x - _blur, Y = y - _blur, Advance = font.Advance(c) };
			Point at = Point.Zero;
			if (width > 0 && (_packer == null || !_packer.TryAdd(width, height, out at)))
			{
				Texture2D page = new Texture2D(device, _textureWidth, _textureHeight);
				page.SetData(new Color[_textureWidth * _textureHeight]);
				_textures.Add(page);
				_packer = new ShelfPacker(_textureWidth, _textureHeight);
				if (!_packer.TryAdd(width, height, out at))
					throw new InvalidOperationException("Glyph '" + c + "' is larger than a font texture.");
			}
			if (width > 0)
			{
				glyph.Texture = _textures[_textures.Count - 1];
				glyph.Source = new Rectangle(at.X, at.Y, width, height);
				glyph.Texture.SetData(0, glyph.Source, alpha.Select(a => new Color(a, a, a, a)).ToArray(), 0, alpha.Length);
			}
			_glyphs[c] = glyph;
			return glyph;
		}

		/// <summary>
		/// A box blur of the given radius, the bitmap grown by the radius on every side.
		/// </summary>
		private static byte[] Blur(byte[] alpha, ref int width, ref int height, int radius)
		{
			// SpriteFontPlus blurs glyphs with fontstash's approximate Gaussian, which makes
			// repeated exponential passes along rows and columns. This stub uses a flat box
			// average instead, so a blurred glyph fades out differently at its edges than in the
			// library.
			int w = width + radius * 2;
			int h = height + radius * 2;
			float[] grown = new float[w * h];
			for (int row = 0; row < height; row++)
				for (int col = 0; col < width; col++)
					grown[(row + radius) * w + col + radius] = alpha[row * width + col];
			float[] across = new float[w * h];
			float[] down = new float[w * h];
			for (int i = 0; i < w * h; i++)
				for (int d = -radius; d <= radius; d++)
					across[i] += (i % w + d >= 0 && i % w + d < w) ? grown[i + d] : 0;
			for (int i = 0; i < w * h; i++)
				for (int d = -radius; d <= radius; d++)
					down[i] += (i / w + d >= 0 && i / w + d < h) ? across[i + d * w] : 0;
			width = w;
			height = h;
			float area = (radius * 2 + 1) * (radius * 2 + 1);
			return down.Select(v => (byte)Math.Min(255, v / area)).ToArray();
		}
	}

	internal sealed class Glyph
	{
		public Texture2D Texture;
		public Rectangle Source;
		public int X;
		public int Y;
		public float Advance;
	}

	/// <summary>
	/// Places rectangles left to right in rows, one pixel apart.
	/// </summary>
	internal sealed class ShelfPacker
	{
		private readonly int _width;
		private readonly int _height;
		private int _x;
		private int _y;
		private int _rowHeight;

		public ShelfPacker(int width, int height)
		{
			_width = width;
			_height = height;
		}

		public bool TryAdd(int width, int height, out Point at)
		{
			if (_x + width > _width)
			{
				_x = 0;
				_y += _rowHeight;
				_rowHeight = 0;
			}
			at = new Point(_x, _y);
			if (width > _width || _y + height > _height)
				return false;
			_x += width + 1;
			_rowHeight = Math.Max(_rowHeight, height + 1);
			return true;
		}
	}

	/// <summary>
	/// One TrueType font at one pixel height.
	/// </summary>
	internal sealed unsafe class TtfFont
	{
		private readonly StbTrueType.stbtt_fontinfo _info;
		private readonly float _scale;

		public TtfFont(byte[] ttf, float pixelHeight)
		{
			_info = StbTrueType.CreateFont(ttf, 0) ?? throw new InvalidDataException("Not a TrueType font.");
			_scale = StbTrueType.stbtt_ScaleForPixelHeight(_info, pixelHeight);
			int ascent, descent, lineGap;
			StbTrueType.stbtt_GetFontVMetrics(_info, &ascent, &descent, &lineGap);
			Ascent = (int)Math.Round(ascent * _scale);
			LineHeight = (int)Math.Round((ascent - descent + lineGap) * _scale);
		}

		public int Ascent { get; }
		public int LineHeight { get; }

		public bool HasGlyph(int codepoint) => StbTrueType.stbtt_FindGlyphIndex(_info, codepoint) != 0;

		public float Advance(int codepoint)
		{
			int advance, leftSideBearing;
			StbTrueType.stbtt_GetCodepointHMetrics(_info, codepoint, &advance, &leftSideBearing);
			return advance * _scale;
		}

		/// <summary>
		/// The glyph's coverage, one byte a pixel; (x, y) is its top left from the pen position on
		/// the baseline.
		/// </summary>
		public byte[] Render(int codepoint, out int width, out int height, out int x, out int y)
		{
			int x0, y0, x1, y1;
			StbTrueType.stbtt_GetCodepointBitmapBox(_info, codepoint, _scale, _scale, &x0, &y0, &x1, &y1);
			width = x1 - x0;
			height = y1 - y0;
			x = x0;
			y = y0;
			byte[] alpha = new byte[width * height];
			if (alpha.Length > 0)
				fixed (byte* pixels = alpha)
					StbTrueType.stbtt_MakeCodepointBitmap(_info, pixels, width, height, width, _scale, _scale, codepoint);
			return alpha;
		}
	}
}

/*
 * Loads TrueType fonts for MonoGame drawing through SpriteFontPlus. A font is either baked once
 * into a fixed SpriteFont or created as a DynamicSpriteFont that can take extra fonts. Both
 * loaders first pass each file name through AdjustContentFileNameIfNeeded, whose flag makes them
 * open names under Content/ from the Android asset manager rather than from disk.
 */
using System;
using System.IO;
using File = System.IO.File;

using Engine;

using SpriteFontPlus;

using Microsoft.Xna.Framework.Graphics;

namespace ThirdParty
{
	public class SpriteFontPlusInterface
	{
		public struct TTFBakingParameters
		{
			public float FontPixelHeight;
			public int FontBitmapWidth;
			public int FontBitmapHeight;
		}

		public static SpriteFont LoadSpriteFontFromTtfFile(string ttfFileName, GraphicsDevice graphicsDevice, bool wantJapaneseCharacters)
		{
			// These values are the same for every call; the struct only bundles them locally.
			TTFBakingParameters parameters = new TTFBakingParameters()
			{
				FontPixelHeight = 100f,
				FontBitmapWidth = 1024,
				FontBitmapHeight = 1024,
			};

			Stream fileStream;
			bool isContent;
			ttfFileName = AdjustContentFileNameIfNeeded(ttfFileName, out isContent);

			if (isContent)
				fileStream = Engine.Android.Assets.GetAssetManager().Open(ttfFileName);
			else
				fileStream = File.OpenRead(ttfFileName);

			using (fileStream)
			{
				CharacterRange[] ranges;
				// The Japanese set adds the Hiragana and Katakana blocks. Both sets end with a
				// one-character range for the full-width exclamation mark.
				if (wantJapaneseCharacters)
					ranges = new[] { CharacterRange.BasicLatin, CharacterRange.Latin1Supplement, CharacterRange.LatinExtendedA, CharacterRange.Cyrillic, CharacterRange.Hiragana, CharacterRange.Katakana, new CharacterRange('！') };
				else
					ranges = new[] { CharacterRange.BasicLatin, CharacterRange.Latin1Supplement, CharacterRange.LatinExtendedA, CharacterRange.Cyrillic, new CharacterRange('！') };

				// Baking reads the whole stream, so the using block can dispose it once the
				// SpriteFont exists.
				return TtfFontBaker.Bake(fileStream, parameters.FontPixelHeight, parameters.FontBitmapWidth, parameters.FontBitmapHeight, ranges).CreateSpriteFont(graphicsDevice);
			}
		}

		public static DynamicSpriteFont CreateDynamicFont(int height, string mainFontTTf, string extraFontTtf1 = null, string extraFontTtf2 = null, int blur = 0, int stroke = 0, int shadowXAmount = 0, int shadowYAmount = 0, float shadowAlpha = 0)
		{
			DynamicSpriteFont ret;

			Stream fileStream;
			bool isContent;
			mainFontTTf = AdjustContentFileNameIfNeeded(mainFontTTf, out isContent);
			bool isContent1;
			extraFontTtf1 = AdjustContentFileNameIfNeeded(extraFontTtf1, out isContent1);
			bool isContent2;
			extraFontTtf2 = AdjustContentFileNameIfNeeded(extraFontTtf2, out isContent2);

			// Extra fonts are read below with File.ReadAllBytes, which cannot reach assets, so a
			// Content/ path for either one throws before anything is opened.
			if (isContent1 || isContent2)
				throw new InvalidOperationException("CreateDynamicFont() needs to be updated.");

			if (isContent)
				fileStream = Engine.Android.Assets.GetAssetManager().Open(mainFontTTf);
			else
				fileStream = File.OpenRead(mainFontTTf);

			using (fileStream)
			{
				ret = DynamicSpriteFont.FromTtf(fileStream, height, 1024, 1024, blur, stroke, shadowXAmount, shadowYAmount, shadowAlpha);
			}
			// A null extra font name is skipped. Extra fonts are read whole from disk after the
			// main stream is closed.
			if (extraFontTtf1 != null)
				ret.AddTtf(File.ReadAllBytes(extraFontTtf1));
			if (extraFontTtf2 != null)
				ret.AddTtf(File.ReadAllBytes(extraFontTtf2));

			return ret;
		}

		#region private
		/// <summary>
		/// Returns the name unchanged in every case and reports through fileIsContent only whether
		/// it starts with Content/; a null name gives false.
		/// </summary>
		private static string AdjustContentFileNameIfNeeded(string assetFileName, out bool fileIsContent)
		{
			fileIsContent = false;

			if (assetFileName == null)
				return assetFileName;

			// Files under "Content/" are opened from the app's assets, all others from disk.
			if (!assetFileName.StartsWith("Content/"))
				return assetFileName;

			fileIsContent = true;
			return assetFileName;
		}

		#endregion
	}
}

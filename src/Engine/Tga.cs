using System;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
	/// <summary>
	/// An image as raw pixels, read from and saved to uncompressed true-colour TGA files. Data
	/// holds the rows top first, each pixel R, G, B (and A when BPP is 32).
	/// </summary>
	public class Tga
	{
		private const int HEADER_LEN = 18;

		public int Width;
		public int Height;
		public int BPP;
		public byte[] Data;

		public void Destroy()
		{
			Width = 0;
			Height = 0;
			BPP = 0;
			Data = null;
		}

		public bool LoadFromFile(string fileName, bool showErrorIfDoesNotExist)
		{
			Destroy();
			File file = new File();
			if (!file.OpenFile(fileName, showErrorIfDoesNotExist)) return false;
			try
			{
				byte[] h = file.ReadBytes(HEADER_LEN);
				if (h == null) return false;
				int bpp = h[16];
				if (h[2] != 2 || (bpp != 24 && bpp != 32))
				{
					Log.Error("Only uncompressed 24 or 32-bit TGAs are supported: " + fileName);
					return false;
				}
				if (h[0] > 0 && file.ReadBytes(h[0]) == null) return false;
				int w = h[12] | (h[13] << 8);
				int ht = h[14] | (h[15] << 8);
				byte[] pixels = file.ReadBytes(w * ht * bpp / 8);
				if (pixels == null) return false;
				// Bit 5 of the descriptor says the rows are stored top first.
				Create(w, ht, bpp, pixels, (h[17] & 0x20) == 0);
				return true;
			}
			finally
			{
				file.Close();
			}
		}

		public bool SaveToFile(string fileName)
		{
			if (Data == null)
			{
				Log.ErrorNotSetup();
				return false;
			}
			byte[] bytes = new byte[HEADER_LEN + Data.Length];
			bytes[2] = 2;
			bytes[12] = (byte)Width;
			bytes[13] = (byte)(Width >> 8);
			bytes[14] = (byte)Height;
			bytes[15] = (byte)(Height >> 8);
			bytes[16] = (byte)BPP;
			bytes[17] = (byte)(BPP == 32 ? 0x28 : 0x20);
			Array.Copy(Data, 0, bytes, HEADER_LEN, Data.Length);
			SwapRedBlue(bytes, HEADER_LEN, BPP / 8);
			return File.WriteBytesToFile(fileName, bytes);
		}

		public bool CreateFromTexture(Texture texture)
		{
			Destroy();
			Texture2D t = texture == null ? null : texture.Texture2D;
			if (t == null)
			{
				Log.ErrorBadParameters();
				return false;
			}
			try
			{
				byte[] pixels = new byte[t.Width * t.Height * 4];
				t.GetData(pixels);
				Width = t.Width;
				Height = t.Height;
				BPP = 32;
				Data = pixels;
				return true;
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
				return false;
			}
		}

		/// <summary>
		/// Makes this image half the size of the given one, each pixel the average of a 2x2 block.
		/// </summary>
		public bool CreateFromTwiceSizeData(Tga other)
		{
			Destroy();
			if (other == null || other.Data == null || other.Width < 2 || other.Height < 2)
			{
				Log.ErrorBadParameters();
				return false;
			}
			int bp = other.BPP / 8;
			int w = other.Width / 2, h = other.Height / 2, ow = other.Width;
			byte[] d = new byte[w * h * bp];
			for (int y = 0; y < h; y++)
			for (int x = 0; x < w; x++)
			for (int c = 0; c < bp; c++)
			{
				int o = ((2 * y) * ow + 2 * x) * bp + c;
				d[(y * w + x) * bp + c] = (byte)((other.Data[o] + other.Data[o + bp] + other.Data[o + ow * bp] + other.Data[o + ow * bp + bp] + 2) / 4);
			}
			Width = w;
			Height = h;
			BPP = other.BPP;
			Data = d;
			return true;
		}

		public bool CreateFromOtherTga(Tga other)
		{
			Destroy();
			if (other == null || other.Data == null)
			{
				Log.ErrorBadParameters();
				return false;
			}
			Width = other.Width;
			Height = other.Height;
			BPP = other.BPP;
			Data = (byte[])other.Data.Clone();
			return true;
		}

		/// <summary>
		/// Takes the alpha of the other 32-bit image, stretched to this image's size.
		/// </summary>
		public bool CopyAlphaFromOtherTga(Tga other)
		{
			if (Data == null || BPP != 32 || other == null || other.Data == null || other.BPP != 32)
			{
				Log.ErrorBadParameters();
				return false;
			}
			for (int y = 0; y < Height; y++)
			for (int x = 0; x < Width; x++)
			{
				int ox = x * other.Width / Width, oy = y * other.Height / Height;
				Data[(y * Width + x) * 4 + 3] = other.Data[(oy * other.Width + ox) * 4 + 3];
			}
			return true;
		}

		/// <summary>
		/// Takes pixels in file order (B, G, R, A), turning them to R, G, B, A with the top row first.
		/// </summary>
		private void Create(int w, int h, int bpp, byte[] pixels, bool bottomFirst)
		{
			int bp = bpp / 8;
			SwapRedBlue(pixels, 0, bp);
			if (bottomFirst)
			{
				byte[] row = new byte[w * bp];
				for (int y = 0; y < h / 2; y++)
				{
					Array.Copy(pixels, y * row.Length, row, 0, row.Length);
					Array.Copy(pixels, (h - 1 - y) * row.Length, pixels, y * row.Length, row.Length);
					Array.Copy(row, 0, pixels, (h - 1 - y) * row.Length, row.Length);
				}
			}
			Width = w;
			Height = h;
			BPP = bpp;
			Data = pixels;
		}

		private static void SwapRedBlue(byte[] bytes, int start, int bytesPerPixel)
		{
			for (int i = start; i + 2 < bytes.Length; i += bytesPerPixel)
			{
				(bytes[i], bytes[i + 2]) = (bytes[i + 2], bytes[i]);
			}
		}
	}
}

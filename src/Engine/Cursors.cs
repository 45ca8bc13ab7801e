/*
 * Draws a software mouse cursor from one sprite sheet with its own SpriteBatch. Setting the type,
 * size, alpha or direction property recomputes the source rectangle, the destination size, the hot
 * point and the tint through UpdateCursor. SetCursorPos then places the destination rectangle so
 * that the hot point sits on the given position. DrawCursor does nothing until LoadResources has
 * succeeded. The cursor names shown in menus are rebuilt from the language tables whenever the
 * language changes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine.GUI;

namespace Engine
{
	public class Cursors
	{
		public const sbyte NUM_CURSOR_TYPES = 5;
		public const sbyte NUM_CURSOR_SIZES = 8;
		public const float MIN_ALPHA = 0.1f;
		public const float MAX_ALPHA = 1.0f;

		private static readonly string CURSORS_PIC = Platform.AssetsFolderName + "/Common/Misc/Cursors.png";

		private Program _program;
		private Texture _tex;
		private Color _texColor;

		public string[] CursorNames;
		private sbyte _cursorType;
		private sbyte _size;
		private float _alpha;
		private sbyte _dir;
		private Size _cursorSize;
		private SpriteBatch _spriteBatch;
		private BlendState _blendState;
		private Vector2 _texHotPoint;
		private Rectangle _texSourceRect;
		private Rectangle _texDestRect;
		private string _lastLanguageFlagCode;

		/// <summary>
		/// Each setter recomputes the cursor immediately, but the position only follows a changed
		/// hot point on the next SetCursorPos call.
		/// </summary>
		public sbyte CursorType { get { return _cursorType; } set { _cursorType = value; UpdateCursor(); } }
		public sbyte Size { get { return _size; } set { _size = value; UpdateCursor(); } }
		public float Alpha { get { return _alpha; } set { _alpha = value; UpdateCursor(); } }
		public sbyte Dir { get { return _dir; } set { _dir = value; UpdateCursor(); } }

		public Cursors(Program program)
		{
			_program = program;

			UpdateCursorNames();
			Languages.LanguageChangedEvents += new Languages.LanguageChangedDelegate(Languages_LanguageChangedEventsCB);

			_cursorType = 0;  // default cursor
			_size = 0;
			_alpha = 1.0f;
			_texDestRect = new Rectangle(0, 0, 10, 10);
			UpdateCursor();
		}

		private void Languages_LanguageChangedEventsCB(string currentLanguageCountryCode)
		{
			UpdateCursorNames();
		}
		private void UpdateCursorNames()
		{
			// Returns early while the language flag code is unchanged, so the event only rebuilds
			// the names after a real change.
			if (_lastLanguageFlagCode.Is(Languages.GetCurrentLanguageFlagCode())) { return; }

			CursorNames = new string[] { "System", "Arrow 1", "Arrow 2", "Hand 1", "Hand 2" };

			// Localized names replace the English defaults only when the token exists. If a lookup
			// returns null, that entry becomes null.
			if (Languages.TokenExists("Controllers_CursorTypes"))
			{
				for (int i = 0; i < CursorNames.Length; ++i)
				{
					CursorNames[i] = Languages.LS("Controllers_CursorTypes", i)?.Text;
				}
			}
			_lastLanguageFlagCode = Languages.GetCurrentLanguageFlagCode();
		}
		
		public bool LoadResources()
		{
			if (_tex == null)
			{
				_tex = new Texture(_program);
			}
			if (_tex.Load(CURSORS_PIC, true) == false)
			{
				_tex = null;
				_spriteBatch = null;
				return false;
			}
			
			try
			{
				_spriteBatch = new SpriteBatch(_program.GraphicsDevice);
			}
			catch (Exception e)
			{
				Log.Exception(e);
				_spriteBatch = null;
				// Also destroys the texture that has just loaded, leaving the object fully
				// unloaded.
				UnloadResources();
				return false;
			}
			
			_blendState = _program._graphics.GetBlendState(Graphics.BlendStateType.SourceAlpha_InverseSourceAlpha);

			UpdateCursor();

			return true;
		}

		public void UnloadResources()
		{
			if (_tex != null)
			{
				_tex.Destroy();
				_tex = null;
			}
			_spriteBatch = null;
		}

		private void UpdateCursor()
		{
			// Types 0, 1 and any other value outside 2 to 4 all use the cell at (0, 0, 95, 127).
			if (_cursorType == 2)
			{
				_texSourceRect = new Rectangle(0, 128, 95, 127);
			}
			else if (_cursorType == 3)
			{
				_texSourceRect = new Rectangle(128, 0, 127, 127);
			}
			else if (_cursorType == 4)
			{
				_texSourceRect = new Rectangle(128, 128, 127, 127);
			}
			else
			{
				_texSourceRect = new Rectangle(0, 0, 95, 127);
			}

			// Each size step adds 12 pixels to both sides; size 0 gives 17 by 23, and size 2 gives
			// 41 by 47.
			_cursorSize = new Size(17 + ((float)_size * 12), 23 + ((float)_size * 12));
			
			// The hot point is (12, 8) in sheet pixels, scaled down to the drawn size. For size 0
			// with a 95 by 127 source, X rounds 12*17/95 (2.15) to 2 and Y rounds 8*23/127 (1.45)
			// to 1.
			_texHotPoint = new Vector2(12f, 8f);
			_texHotPoint.X = Math.Round((_texHotPoint.X * _cursorSize.W) / _texSourceRect.Width);
			_texHotPoint.Y = Math.Round((_texHotPoint.Y * _cursorSize.H) / _texSourceRect.Height);

			_texColor = new Color(1f, 1f, 1f, _alpha);

			// Only the width and height are reset here, so the position from the last SetCursorPos
			// call is kept.
			_texDestRect.Width = (int)_cursorSize.W;
			_texDestRect.Height = (int)_cursorSize.H;

			if (_dir == 1) // right to left
			{
				// For right-to-left, both the width and the hot point X are negated. SetCursorPos
				// then places the rectangle at pos.X plus the hot point offset, for example pos.X
				// + 2 at size 0.
				_texDestRect.Width = -_texDestRect.Width;
				_texHotPoint.X = -_texHotPoint.X;
			}
		}

		internal void SetCursorPos(in Vector2 pos)
		{
			_texDestRect.X = Math.Round(pos.X - _texHotPoint.X);
			_texDestRect.Y = Math.Round(pos.Y - _texHotPoint.Y);
		}
		
		public void DrawCursor()
		{
			bool state;

			if (_spriteBatch == null || _spriteBatch.IsDisposed) { return; }
			if (_program._graphics == null) { return; }
			if (_tex == null) { return; }

			// Switches to a full-screen viewport when needed and restores the old one afterwards
			// only if a switch actually happened.
			state = _program._graphics.SetViewportToFullScreenIfNeeded();

			_spriteBatch.Begin(SpriteSortMode.Immediate, _blendState,
				SamplerState.LinearWrap, DepthStencilState.None, RasterizerState.CullNone, null, transformMatrix: null);

			_spriteBatch.Draw(_tex.Texture2D, _texDestRect, _texSourceRect, _texColor);
				
			_spriteBatch.End();

			if (state)
			{
				_program._graphics.RestoreAfterSettingViewportToFullScreen();
			}
		}
	}
}

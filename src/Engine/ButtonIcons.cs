/*
 * Supplies controller-button pictures cut from one sprite-sheet texture, either drawn straight
 * into an area or attached to a GUI button. The constructor builds the cell table, which maps each
 * ControlItem value to a cell by using the value as an array index. LoadResources must succeed
 * before anything is drawn or attached with a texture; UnloadResources releases the texture again.
 */
using Microsoft.Xna.Framework;
using Engine.GUI;

namespace Engine
{
	public class ButtonIcons
	{
		private static readonly string BUTTONS_PIC = Platform.AssetsFolderName + "/Common/Controllers/XboxButtons.png";

		private Program _program;
		private Texture _tex;
		/// <summary>
		/// Indexed by the integer value of Controllers.ControlItem, so its 22 slots cover values 0
		/// to 21.
		/// </summary>
		private TexCoords[] _tcs;

		public enum Placement : int
		{
			Left,
			Right,
			CenterLeft,
			TopLeft,
			TopRight,
			TopCenterLeft,
			OuterLeft,
			OuterRight
		};

		public ButtonIcons(Program program)
		{
			_program = program;
				
			SetupTCs();
		}

		private void SetupTCs()
		{
			// The sheet is a 4 by 4 grid, so each cell spans 0.25 in both directions.
			_tcs = new TexCoords[22];

			_tcs[2] = new TexCoords(0f, 0f, 0.25f, 0.25f);
			_tcs[3] = new TexCoords(0.25f, 0f, 0.50f, 0.25f);
			_tcs[4] = new TexCoords(0.50f, 0f, 0.75f, 0.25f);
			_tcs[5] = new TexCoords(0.75f, 0f, 1.00f, 0.25f);

			_tcs[6] = new TexCoords(0f, 0.25f, 0.25f, 0.50f);
			_tcs[8] = new TexCoords(0.25f, 0.25f, 0.50f, 0.50f);
			_tcs[7] = new TexCoords(0.50f, 0.25f, 0.75f, 0.50f);
			_tcs[9] = new TexCoords(0.75f, 0.25f, 1.00f, 0.50f);

			_tcs[20] = new TexCoords(0f, 0.50f, 0.25f, 0.75f);
			_tcs[21] = new TexCoords(0.25f, 0.50f, 0.50f, 0.75f);
			
			_tcs[18] = new TexCoords(0.50f, 0.50f, 0.75f, 0.75f);
			_tcs[19] = new TexCoords(0.75f, 0.50f, 1.00f, 0.75f);

			_tcs[10] = new TexCoords(0f, 0.75f, 0.25f, 1f);
			_tcs[11] = new TexCoords(0.25f, 0.75f, 0.50f, 1f);
			_tcs[12] = new TexCoords(0.50f, 0.75f, 0.75f, 1f);
			_tcs[13] = new TexCoords(0.75f, 0.75f, 1.00f, 1f);

			// Items 14 and 15 share the cell of item 18, and items 16 and 17 share the cell of
			// item 19.
			_tcs[14] = new TexCoords(_tcs[18]);
			_tcs[15] = new TexCoords(_tcs[18]);
			_tcs[16] = new TexCoords(_tcs[19]);
			_tcs[17] = new TexCoords(_tcs[19]);
			
			// Shrinks every cell by 0.03 on each side, keeping the sampled area off the cell
			// edges; for example, (0, 0, 0.25, 0.25) becomes (0.03, 0.03, 0.22, 0.22).
			for (int i = 0; i < _tcs.Length; ++i)
			{
				_tcs[i].TU1 += 0.03f;
				_tcs[i].TV1 += 0.03f;

				_tcs[i].TU2 -= 0.03f;
				_tcs[i].TV2 -= 0.03f;
			}
		}

		/// <summary>
		/// Reuses an existing Texture object and reloads the file into it. On failure the texture
		/// is dropped, so GetTexture returns null and DrawButton draws nothing.
		/// </summary>
		public bool LoadResources()
		{
			if (_tex == null)
			{
				_tex = new Texture(_program);
			}
			if (_tex.Load(BUTTONS_PIC, true) == false)
			{
				_tex = null;
				return false;
			}
			return true;
		}

		public void UnloadResources()
		{
			if (_tex != null)
			{
				_tex.Destroy();
				_tex = null;
			}
		}

		public Texture GetTexture()
		{
			return _tex;
		}

		public TexCoords GetTexCoords(Controllers.ControlItem item)
		{
			if (_tcs == null)
			{
				Log.ErrorNotSetup();
				return new TexCoords();
			}

			// An item value above 21 throws an index-out-of-range exception.
			return _tcs[(int)item];
		}

		public void DrawButton(Controllers.ControlItem item, in Dimension area)
		{
			if (_tcs == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			// Drawing is silently skipped until graphics exist and the texture has loaded.
			if (_program._graphics == null) { return; }
			if (_tex == null) { return; }

			_tex.SetTexCoords(_tcs[(int)item]);
			_tex.SetPosition(area);
			_tex.Draw();
		}

		public void AttachToButton(Engine.GUI.Button button, Controllers.ControlItem item, ButtonIcons.Placement placement,
			float alpha)
		{
			float height;

			if (button == null)
			{
				Log.ErrorBadParameters();
				return;
			}

			button.PictureAttachTextureToButton(_tex, 0);
			button.PictureSetTextureCoordinates(GetTexCoords(item)); 

			// Scales the first size value by the window's widescreen ratio, while the last one
			// stays at 17. A ratio of 0.75 gives 12.75.
			height = 17f * _program._window._xWidescreenRatio;
				
			switch (placement)
			{
				case Placement.Left: button.PictureSetArea(6f, 50f, height, 17f); break;
				case Placement.Right: button.PictureSetArea(94f, 50f, height, 17f); break;
				case Placement.CenterLeft: button.PictureSetArea(56f, 50f, height, 17f); break;
				case Placement.TopLeft: button.PictureSetArea(6f, 24f, height, 17f); break;
				case Placement.TopRight: button.PictureSetArea(94f, 24f, height, 17f); break;
				case Placement.TopCenterLeft: button.PictureSetArea(56f, 24f, height, 17f); break;
				// The Outer placements use -6 and 106, past the 6 to 94 span that the other
				// placements keep within.
				case Placement.OuterLeft: button.PictureSetArea(-6f, 50f, height, 17f); break;
				case Placement.OuterRight: button.PictureSetArea(106f, 50f, height, 17f); break;
				// An unknown placement only logs an error; the texture and alpha set around this
				// switch still apply.
				default: Log.Error("Not supported: " + placement); break;
			}
			button.PictureSetAlpha(alpha);
		}

		public void DetachFromButton(Engine.GUI.Button button)
		{
			if (button == null)
			{
				Log.ErrorBadParameters();
				return;
			}
			button.PictureRemoveTextureFromButton();
		}
	}
}

using Engine;

namespace BrasaRix
{
	/// <summary>
	/// Effect pictures drawn over GUI items, from TexEffects1.png; the whole picture is the padlock
	/// shown on locked items. Loaded only while a screen that draws it is showing.
	/// </summary>
	public class TexEffects
	{
		public static readonly string TEX_EFFECTS_1_PIC = Platform.AssetsFolderName + "/Common/Misc/TexEffects1.png";

		private Program _program;
		private Texture _tex;

		public TexEffects(Program program)
		{
			_program = program;
		}

		public bool LoadResourcesIfNeeded()
		{
			if (_tex != null) return true;
			_tex = new Texture(_program);
			if (!_tex.Load(TEX_EFFECTS_1_PIC, true, Texture.AlphaType.FromFile)) { _tex = null; return false; }
			return true;
		}

		public void UnloadResources()
		{
			_tex?.Destroy();
			_tex = null;
		}

		public void RenderLockedPicture(in Dimension dest, float alpha)
		{
			if (_tex == null) return;
			_tex.SetColour(1f, 1f, 1f, alpha);
			_tex.SetPositionAndDraw(in dest);
		}
	}
}

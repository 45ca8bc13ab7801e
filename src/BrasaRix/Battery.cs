/*
 * Reads the battery level and charging state on Android and draws a battery gauge from regions of
 * one texture. UpdateDetails fills the shared Details object, and IsPresent calls it once if
 * nothing has been read yet. CreateGraphics loads the texture. Render then draws using the details
 * and the RenderSettings, and DestroyGraphics releases the texture. Render draws with _tex without
 * checking it, so CreateGraphics must have succeeded first.
 */
using Android.OS;
using Engine;
using Engine.Android;

namespace BrasaRix
{
public class Battery
{
	public class Details
	{
		public bool BatteryPresent;
		public bool Charging;
		public bool Discharging;
		public int? PercentageCharged;
	}

	public class RenderSettings
	{
		public bool Horizontal;
		public Engine.Dimension Area;
		public Engine.ColourRGBA Colour;

		public RenderSettings()
		{
			Horizontal = true;
			Area = new Engine.Dimension(1, 200, 210, 200);
			// The default colour is opaque white. SetColour and SetTransparency change the
			// channels of this one instance in place.
			Colour = new Engine.ColourRGBA(1, 1, 1, 1);
		}
	}

	private Engine.Program _program;
	private Details _details;
	private bool _gotDetails;
	private RenderSettings _renderSettings;
	private Engine.Texture _tex;
	private string _texFilename;

	public Battery(Engine.Program program)
	{
		_program = program;
		_details = new Details();
		_renderSettings = new RenderSettings();
		_texFilename = Engine.Platform.AssetsFolderName + "/Common/Misc/Battery.tga";
	}

	public bool UpdateDetails()
	{
		// This flag is set before the query, so IsPresent queries only once even if that query
		// fails. Call UpdateDetails directly to refresh.
		_gotDetails = true;
		bool isCharging;
		int? level = Engine.Android.Utils.GetBatteryPercentage(out isCharging);
		if (level != null)
		{
			_details.BatteryPresent = true;
			_details.PercentageCharged = level.Value;
			_details.Charging = isCharging;
			return true;
		}
		else
		{
			// On failure only BatteryPresent changes, so PercentageCharged and Charging keep
			// whatever an earlier successful read stored.
			_details.BatteryPresent = false;
			return false;
		}
	}

	// See if battery info exists
	public bool IsPresent()
	{
		if (!_gotDetails)
		{
			UpdateDetails();
		}
		return _details.BatteryPresent;
	}

	public Details GetDetails()
	{
		return _details;
	}

	// If not set, uses default texture
	public bool SetTextureFilename(string filename)
	{
		// The old filename stays in place on any rejection, so the default asset path remains
		// usable.
		if (filename == null || filename.IsEmpty())
		{
			Engine.Log.Error("No filename.");
			return false;
		}
		if (!Engine.File.Exists(filename))
		{
			Engine.Log.Error("File <" + filename + "> does not exist");
			return false;
		}
		_texFilename = filename;
		return true;
	}

	public void SetRenderSettings(bool horizontal, in Engine.Dimension area)
	{
		_renderSettings.Horizontal = horizontal;
		_renderSettings.Area = area;
	}

	public void SetColour(float r, float g, float b)
	{
		_renderSettings.Colour.R = r;
		_renderSettings.Colour.G = g;
		_renderSettings.Colour.B = b;
	}

	public void SetTransparency(float alpha)
	{
		_renderSettings.Colour.A = alpha;
	}

	public bool CreateGraphics()
	{
		if (_texFilename.IsEmpty())
		{
			return false;
		}
		// Any loaded texture is destroyed before the new one is created, so repeated calls replace
		// it rather than keep two.
		if (_tex != null && _tex.IsOk())
		{
			_tex.Destroy();
			_tex = null;
		}
		_tex = new Engine.Texture(_program);
		if (!_tex.Load(_texFilename, true))
		{
			Engine.Log.Error("Could not load battery texture");
			// After a failed load _tex is null, and Render must not be called until a later
			// CreateGraphics succeeds.
			_tex = null;
			return false;
		}
		return true;
	}

	public void DestroyGraphics()
	{
		if (_tex != null)
		{
			_tex.Destroy();
			_tex = null;
		}
	}

	public bool Render(bool setup_2d = true)
	{
		ref Details details = ref _details;
		ref RenderSettings renderSettings = ref _renderSettings;

		// Need to have got details
		if (details.PercentageCharged == null)
		{
			return false;
		}

		// This converts the integer percentage to a 0..1 fraction, for example 75 becomes 0.75.
		float localPerc = details.PercentageCharged.Value * 0.01f;

		bool did_2d = false;
		if (setup_2d)
		{
			did_2d = _program._graphics.PrepareFor2DIfNeeded(true);
		}

		// The blending state is saved here and restored at the end. The 2D setup and
		// begin-rendering steps are undone only if this call started them.
		_program._graphics.SaveOrRestoreBlendingState(true);
		_program._graphics.EnableDefaultBlendingType();
		bool did_rendering = _program._graphics.BeginRenderingIfNeeded();

		float chargedWidth, usedWidth;
		float partWidthRatio;
		float fillTopRatio, fillBottomRatio;
		float usedLeftRatio, fillLeftRatio;
		float usedLeftTopRatio, fillLeftTopRatio;
		float width, height;

		if (renderSettings.Horizontal)
		{
			// Estimate 7.5% for the right end
			width = renderSettings.Area.W * 0.075f;
			// For example, with W 210 the end cap is 15.75 wide, leaving 194.25. At 60% the
			// charged part is 116.55 wide, drawn from Area.X, and the used part is 77.7, drawn
			// between the charged part and the cap.
			float remainingWidth = renderSettings.Area.W - width;
			chargedWidth = remainingWidth * localPerc;
			usedWidth = remainingWidth * (1 - localPerc);

			// Pixels/widths of various parts of the Battery.tga on the ratios
			fillTopRatio = 0.51f;
			fillBottomRatio = 0.74f;
			usedLeftRatio = 0;
			fillLeftRatio = 0.25f;
			usedLeftTopRatio = 0.244f;
			fillLeftTopRatio = 0.46f;
			partWidthRatio = 0.5f;
			// Once a visible charged part exists, the used section samples from further right in
			// the texture.
			if (chargedWidth > 1)
			{
				usedLeftTopRatio = 0.278f;
			}

			height = renderSettings.Area.H;

			// Render right end of battery
			_tex.SetPosition(
				renderSettings.Area.X + renderSettings.Area.W - width,
				renderSettings.Area.Y,
				width, height);
			_tex.DrawPartWithColour(fillLeftTopRatio, fillTopRatio, partWidthRatio, fillBottomRatio, renderSettings.Colour);

			// Render fill area
			if (usedWidth > 0)
			{
				_tex.SetPosition(
					renderSettings.Area.X + renderSettings.Area.W - width - usedWidth, renderSettings.Area.Y,
					usedWidth, height);
				_tex.DrawPartWithColour(usedLeftTopRatio, fillTopRatio, fillLeftTopRatio, fillBottomRatio, renderSettings.Colour);
			}
			
			// Render rest of battery (left part of specified area)
			if (chargedWidth > 0)
			{
				_tex.SetPosition(
					renderSettings.Area.X, renderSettings.Area.Y,
					chargedWidth, height);
				_tex.DrawPartWithColour(usedLeftRatio, fillTopRatio, fillLeftRatio, fillBottomRatio, renderSettings.Colour);
			}
		}
		// Vertical
		else
		{
			// Vertically the tip takes the top 10%, the used part sits below it and the charged
			// part fills the bottom. For example, with H 200 at 25%: the tip is 20, used is 135
			// and charged is 45, starting at Y+155.
			height = renderSettings.Area.H * 0.1f;
			float remainingHeight = renderSettings.Area.H - height;
			chargedWidth = remainingHeight * localPerc;
			usedWidth = remainingHeight * (1 - localPerc);

			float leftRatio = 0.005f;
			float partHeightRatio = 0.245f;
			float tipTopRatio = 0f;
			partWidthRatio = 0.04f;
			float usedBottomRatio = 0.244f;
			fillTopRatio = 0.31f;
			fillBottomRatio = 0.5f;
			if (chargedWidth > 1)
			{
				usedBottomRatio = 0.2f;
			}

			_tex.SetPosition(renderSettings.Area.X, renderSettings.Area.Y, renderSettings.Area.W, height);
			_tex.DrawPartWithColour(leftRatio, tipTopRatio, partHeightRatio, partWidthRatio, renderSettings.Colour);

			if (usedWidth > 0)
			{
				_tex.SetPosition(renderSettings.Area.X, renderSettings.Area.Y + height, renderSettings.Area.W, usedWidth);
				_tex.DrawPartWithColour(leftRatio, partWidthRatio, partHeightRatio, usedBottomRatio, renderSettings.Colour);
			}

			if (chargedWidth > 0)
			{
				_tex.SetPosition(
						renderSettings.Area.X, renderSettings.Area.Y + height + usedWidth,
						renderSettings.Area.W, chargedWidth);
				_tex.DrawPartWithColour(leftRatio, fillTopRatio, partHeightRatio, fillBottomRatio, renderSettings.Colour);
			}
		}

		// Only the state this call began is ended, and it is ended in reverse order of setup.
		if (did_rendering)
		{
			_program._graphics.EndRendering();
		}
		if (did_2d)
		{
			_program._graphics.RestoreAfter2D();
		}
		_program._graphics.SaveOrRestoreBlendingState(false);
		return true;
	}
}

}

/*
 * Keeps a registry of GUI textures and of texture buttons, which are sets of up to four per-state
 * pieces that each point at a registered texture and a texture-coordinate rectangle, and draws
 * those buttons. Textures are registered by id and filename first, buttons then refer to them by
 * id, and CreateTextures later turns every registered filename into a loaded Texture. Buttons
 * store texture list indices and the standard-slot arrays store button list indices, so
 * registrations are only cleared in bulk and never removed one by one. Drawing picks the button
 * state, falls back to Normal when that state has no texture, and splits the rectangle into three
 * columns, three rows or a 3x3 grid of stretched edge and body pieces.
 */
using System.Collections.Generic;

namespace Engine.GUI
{

    /// <summary>
    /// This stores all the textures. This uses .xnb files.
    /// </summary>
    public class Textures
	{
		
/// <summary>
/// Matches the four drawable State values Normal to Disabled and sizes each button's States array.
/// </summary>
public const int NumStates = 4;
/// <summary>
/// Equals the member count of StdTex and is used both to size _stdTexButNums and to range-check
/// StdTex values.
/// </summary>
public const int NumStandardTexs = 35;
/// <summary>
/// Equals the member count of StdOverlay and is used to size _stdOverlayNums and to range-check
/// overlay values.
/// </summary>
public const int NumStandardOverlays = 5;

/// <summary>
/// All and None are negative, so they can never index a States array; DrawTextureButton rejects
/// both.
/// </summary>
public enum State
{
	All = -2,
	None = -1,
	Normal = 0,
	High,
	Pressed,
	Disabled,
	NumStates
}

public enum StdTex // Standard backgrounds and artwork
{
	WinBack = 0,
	WinTitle,
	ButtonHide,
	ButtonBack,
	ButtonBack2,
	LeftArrow,
	RightArrow,
	UpArrow,
	DownArrow,
	ScrollButton,
	ScrollBack,
	VScrollButton,
	VScrollBack,
	ListOpenMain,
	ListOpenTop,
	ListOpenBot,
	ListOpenSel,
	CheckButton,
	UncheckButton,
	TabPanelHeading,
	TabPanelVertDiv,
	TabPanelRowBack1,
	TabPanelRowBack2,
	TabPanelRowSel,
	TabPanelRowEmpty,
	BackHeading,
	BackMain,
	PushButton,
	TextEdit,
	Choice,
	Panel,
	Black,
	White,
	Progress,
	Outline
}
public enum StdOverlay // Standard overlays that force you to exit the current screen (if you can)
{
	Menu,
	Settings,
	Close,
	Prev,
	Next
}

/// <summary>
/// Tex stays null until CreateTextures loads TexFilename, and goes back to null after
/// DestroyTextures or when a load fails.
/// </summary>
public class MWinTexture
{
	public string Id;
	public string TexFilename;
	public bool HasAlpha;
	public Texture.AlphaType AlphaType;
	
	public Texture Tex;
}

/// <summary>
/// TexNum is an index into _textures, with -1 meaning the state has no texture, in which case
/// drawing uses the Normal state instead.
/// </summary>
public class MWinTextureButtonState
{
	public int TexNum;
	public TexCoords TCs;
	public bool HasColMult; // Colour multiplier
	public ColourRGBA ColMult;
	
	public MWinTextureButtonState()
	{
		// Starts with no texture, full texture coordinates and a black multiplier, which
		// HasColMult leaves unused until it is set.
		TexNum = -1;
		TCs.SetFull();
		ColMult.SetBlack();
	}
}

public class MWinTextureButton
{
	/// <summary>
	/// Filled in by SetId from MWin.GetStandardTexButNumFromName, and null whenever the id is empty
	/// or null.
	/// </summary>
	public StdTex? StdTex;
	public string Id { get; private set; }
	public MWinTextureButtonState[] States;
	
	/// <summary>
	/// Only a value above 1 turns on splitting into edge and body pieces; 0 or 1 draws the state as
	/// one stretched quad.
	/// </summary>
	public int NumDrawX;
	public int NumDrawY;
	/// <summary>
	/// The fraction applies inside the state's own TCs rectangle, so 0.25 gives each edge piece a
	/// quarter of that rectangle and the body the middle half.
	/// </summary>
	public float DrawXDiv; // fractions [0-1] of the border pieces to draw where 0 is the left/top border, and 1 is the right/bottom border.
	public float DrawYDiv;
	public float XMinSize; // minimum number of pixels that NumXDraw > 1 and NumYDraw > 1 takes effect.
	public float YMinSize;

	/// <summary>
	/// ExtraWidth grows the drawn rectangle by half its value on each side, ExtraY1 pushes the top
	/// edge up and ExtraY2 pushes the bottom edge down.
	/// </summary>
	public float ExtraWidth;
	public float ExtraY1;
	public float ExtraY2;

	
	public MWinTextureButton()
	{
		// One state object per drawable State, so States[(int)state] is always valid for Normal to
		// Disabled.
		States = new MWinTextureButtonState[NumStates];
		for (int a = 0; a < NumStates; a++)
		{
			States[a] = new MWinTextureButtonState();
		}
	}
	
	/// <summary>
	/// Passing null or empty clears StdTex, and RemoveStandardTextureButton uses this so the entry
	/// is no longer found by id lookups while keeping its list position.
	/// </summary>
	public void SetId(string id)
	{
		Id = id;
		if (id.HasContent())
		{
			StdTex = MWin.GetStandardTexButNumFromName(id, false);
		}
		else
		{
			StdTex = null;
		}
	}
}





List<string> _texFilenames = new List<string>();
/// <summary>
/// A texture's position in this list is the TexNum stored in button states, so removing or
/// reordering single entries would make those states point at the wrong texture.
/// </summary>
public List<MWinTexture> _textures = new List<MWinTexture>();
/// <summary>
/// List positions here are what _stdTexButNums, _stdOverlayNums and callers holding texbut numbers
/// refer to.
/// </summary>
public List<MWinTextureButton> _texbuts = new List<MWinTextureButton>();



Program _program;
Engine.Window _window;
MWin _mwin;

/// <summary>
/// True only after a CreateTextures call in which every registered texture loaded.
/// </summary>
bool _texturesLoaded;

/// <summary>
/// Each slot holds an index into _texbuts, or -1 when no button is assigned; the constructor and
/// the RemoveAll methods reset every slot to -1.
/// </summary>
int[] _stdTexButNums = new int[NumStandardTexs];
int[] _stdOverlayNums = new int[NumStandardOverlays];


internal Textures(Program program, MWin mwin)
{
	_program = program;
	_mwin = mwin;
	_window = program.GetWindow();

	for (int a = 0; a < NumStandardTexs; a++) { _stdTexButNums[a] = -1; }
	for (int a = 0; a < NumStandardOverlays; a++) { _stdOverlayNums[a] = -1; }
}


#region Add Texture Button

/// <summary>
/// Only records the texture; nothing is loaded until CreateTextures. Ids are not checked for
/// duplicates, and the id lookups return the first match.
/// </summary>
public bool AddTexture(string texId, string texFilename, bool hasAlpha, Texture.AlphaType alphaType)
{
	if (string.IsNullOrEmpty(texFilename)) { Log.Error("No filename passed in"); return false; }

	// A filename that exists as given is stored unchanged; the fallbacks below are tried only when
	// it is missing.
	if (!File.Exists(texFilename))
	{
		bool found = false;

		// See if we can translate the filename into a Graphics folder filename to correct it.
		// E.g. "Assets/Chess_idle.png" to "Assets/Graphics/Chess_idle.png"
		if (texFilename.StartsWith(Platform.AssetsFolderName + "/"))
		{
			if (!texFilename.StartsWith(Platform.AssetsFolderName + "/Graphics/"))
			{
				// Inserts the Graphics folder right after the assets folder prefix, keeping the
				// rest of the relative path.
				string tryFilename = Platform.AssetsFolderName + "/Graphics/" + texFilename.Substring(Platform.AssetsFolderName.Length + 1);
				if (File.Exists(tryFilename)) { texFilename = tryFilename; found = true; }
				else
				{
					// See if we can find the XNB version of this file.
					if (!tryFilename.EndsWith(".xnb"))
					{
						// Swaps the last four characters for ".xnb", so
						// "Assets/Graphics/Chess_idle.png" is tried as
						// "Assets/Graphics/Chess_idle.xnb".
						string tryXNBFilename = tryFilename.Substring(0, tryFilename.Length - 4) + ".xnb";
						if (File.Exists(tryXNBFilename)) { texFilename = tryXNBFilename; found = true; }
					}
				}
			}
		}

		// Not found yet? See if we can find the XNB version of this file.
		if (!found)
		{
			if (!texFilename.EndsWith(".xnb"))
			{
				// Same extension swap on the path as given, for files outside the assets folder or
				// when the Graphics variant was not found.
				string tryXNBFilename = texFilename.Substring(0, texFilename.Length - 4) + ".xnb";
				if (File.Exists(tryXNBFilename)) { texFilename = tryXNBFilename; found = true; }
			}
		}

		// The logged name is the filename as passed in, because texFilename is only replaced when
		// a candidate exists.
		if (!found) { Log.Error("File does not exist: " + texFilename); return false; }
	}

	// The stored filename is the resolved one, which is what CreateTextures later loads.
	MWinTexture texture = new MWinTexture() { Id = texId, TexFilename = texFilename, HasAlpha = hasAlpha, AlphaType = alphaType };
	_textures.Add(texture);

	return true;
}

public bool AddTexture(string texId, string texFilename)
{
	if (texFilename.IsEmpty()) { Log.ErrorBadParameters(); return false; }

	// Let's work out whether the image file has transparency/alpha or not.
	// For which we use the file extension only, which is awful, because its not the right way to do it,
	// but it'll mostly work.
	if (Texture.DoesFileExtensionHaveTransparency(texFilename)) { return AddTexture(texId, texFilename, true, Texture.AlphaType.FromFileOrFull); }
	// Any extension not reported as having transparency is registered as opaque with AllFull
	// alpha.
	return AddTexture(texId, texFilename, false, Texture.AlphaType.AllFull);
}


/// <summary>
/// Fails with null for an empty id or an id already used by another button (exact Equals
/// comparison). States with an empty texture id stay unset; a state whose texture id is not
/// registered logs an error but the button is still added.
/// </summary>
public MWinTextureButton AddTextureButton(string texButId, string texIdStateNormal, TexCoords tcsNormal,
	string texIdStateHigh, TexCoords tcsHigh,
	string texIdStatePressed, TexCoords tcsPressed,
	string texIdStateDisabled, TexCoords tcsDisabled)
{
	if (string.IsNullOrEmpty(texButId)) { Log.Error("Invalid ID passed in"); return null; }

	for (int texButNum = 0; texButNum < _texbuts.Count; texButNum++)
	{
		if (texButId.Equals(_texbuts[texButNum].Id))
		{
			Log.Error("Texture button alread exits: " + texButId);
			return null;
		}
	}

	var texBut = new MWinTextureButton();

	texBut.SetId(texButId);

	if (!string.IsNullOrEmpty(texIdStateNormal))   { SetTextureButtonState(texBut, State.Normal, texIdStateNormal, tcsNormal); }
	if (!string.IsNullOrEmpty(texIdStateHigh))     { SetTextureButtonState(texBut, State.High, texIdStateHigh, tcsHigh); }
	if (!string.IsNullOrEmpty(texIdStatePressed))  { SetTextureButtonState(texBut, State.Pressed, texIdStatePressed, tcsPressed); }
	if (!string.IsNullOrEmpty(texIdStateDisabled)) { SetTextureButtonState(texBut, State.Disabled, texIdStateDisabled, tcsDisabled); }
	
	// Defaults draw as a single piece; the 16 pixel minimums only matter once NumDrawX or NumDrawY
	// is raised above 1.
	texBut.NumDrawX = 1; texBut.DrawXDiv = 0; texBut.XMinSize = 16;
	texBut.NumDrawY = 1; texBut.DrawYDiv = 0; texBut.YMinSize = 16;
	
	_texbuts.Add(texBut);
	// This is the texBut just added, returned so callers can keep configuring it.
	return _texbuts[_texbuts.Count - 1];
}
public MWinTextureButton AddTextureButton(string texButId, string texId, TexCoords tcs)
{
	// All four states share the same texture and coordinates, so every state looks the same unless
	// changed later.
	return AddTextureButton(texButId, texId, tcs, texId, tcs, texId, tcs, texId, tcs);
}
public MWinTextureButton AddTextureButton(string texButId, string texNormalId, string texHighId, string texPressedId, string texDisabledId)
{
	// Builds all four states from the normal texture with full coordinates, then overrides a state
	// only when its own id is given, so an empty high, pressed or disabled id keeps the normal
	// texture.
	var texBut = AddTextureButton(texButId, texNormalId, new TexCoords(true));

	if (texBut == null) { return null; }

	if (!string.IsNullOrEmpty(texHighId)) { SetTextureButtonState(texBut, State.High, texHighId, new TexCoords(true)); }
	if (!string.IsNullOrEmpty(texPressedId)) { SetTextureButtonState(texBut, State.Pressed, texPressedId, new TexCoords(true)); }
	if (!string.IsNullOrEmpty(texDisabledId)) { SetTextureButtonState(texBut, State.Disabled, texDisabledId, new TexCoords(true)); }

	return texBut;
}
public MWinTextureButton AddTextureButton(string texButId, string texId)
{
	return AddTextureButton(texButId, texId, new TexCoords(true));
}
/// <summary>
/// The texture must be registered before the button because the button's states resolve their
/// texture by id; if the texture cannot be added no button is created.
/// </summary>
public MWinTextureButton AddTextureWithOneTextureButton(string texAndTexbutId, string texFilename, bool hasAlpha, Texture.AlphaType alphaType)
{
	// Just adds a texture, with 1 texture button, with the same ID as the texture and sets the full UVS.
	if (!AddTexture(texAndTexbutId, texFilename, hasAlpha, alphaType)) { return null; }
	return AddTextureButton(texAndTexbutId, texAndTexbutId);
}
public MWinTextureButton AddTextureWithOneTextureButton(string texAndTexbutId, string texFilename)
{
	// Always registers the texture as opaque, regardless of file extension.
	return AddTextureWithOneTextureButton(texAndTexbutId, texFilename, false, Texture.AlphaType.AllFull);
}
/// <summary>
/// Requires the Normal state to have a texture, and passes each of the High, Pressed and Disabled
/// states together with the Normal state to Utilities.DuckCopyShallowSlow.
/// </summary>
bool CopyAllStatesFromNormalState(string texButId)
{
	if (string.IsNullOrEmpty(texButId)) { Log.Error("Invalid ID passed in"); return false; }
	
	int texButNum = -1;
	// The loop does not break, so with repeated ids the last matching button is used.
	for (int a = 0; a < _texbuts.Count; a++) { if (texButId.Equals(_texbuts[a].Id)) { texButNum = a; } }
	if (texButNum < 0) { Log.Error("Could not find texture button: " + texButId); return false; }

	var texBut = _texbuts[texButNum];
	var tbs = texBut.States[(int)State.Normal];
	
	if (tbs.TexNum < 0) { Log.Error("No normal state texture set on button: " + texButId); return false; }


	for (int tbState = (int)State.High; tbState <= (int)State.Disabled; tbState++)
	{
		var tbsTo = texBut.States[tbState];
		Log.WarningNotTested();
		Utilities.DuckCopyShallowSlow(tbsTo, tbs);
	}

	return true;
}
/// <summary>
/// The state's TexNum is reset to -1 before validation, so a failed call leaves that state unset
/// and drawing falls back to Normal.
/// </summary>
bool SetTextureButtonState(MWinTextureButton tb, State state, string texId, TexCoords tcs)
{
	if (tb != null) { tb.States[(int)state].TexNum = -1; }

	if ((tb == null) || string.IsNullOrEmpty(texId)) { Log.Error("Invalid parameters passed in"); return false; }

	int texNum = -1;
	// Uses the first texture whose id matches, stopping at the first hit.
	for (int a = 0; a < _textures.Count; a++) { if (_textures[a].Id.Is(texId)) { texNum = a; break; } }
	if (texNum < 0) { Log.Error("Texture does not exist: " + texId); return false; }
	
	var texBut = tb.States[(int)state];

	texBut.TexNum = texNum;
	texBut.TCs.CopyFrom(tcs);

	return true;
}
bool SetTextureButtonState(string texButId, State state, string texId, TexCoords tcs)
{
	if (string.IsNullOrEmpty(texButId) || string.IsNullOrEmpty(texId)) { Log.Error("Invalid parameters passed in"); return false; }

	// GetTexButNumFromID logs its own error when the id is not found, so a miss produces two log
	// messages.
	int texBut = GetTexButNumFromID(texButId);
	if (texBut < 0) { Log.Error("Texture Button does not exist: " + texButId); return false; }

	return SetTextureButtonState(_texbuts[texBut], state, texId, tcs);
}
/// <summary>
/// Values are stored without range checks; see DrawTextureButton for how NumDrawX, DrawXDiv and
/// XMinSize combine.
/// </summary>
public bool SetTexButDrawStyle(string texButId, int numDrawX, float drawXDiv, float xMinSize, int numDrawY, float drawYDiv, float yMinSize)
{
	int texBut = GetTexButNumFromID(texButId);
	if (texBut < 0) { Log.Error("Texture Button does not exist: " + texButId); return false; }
	var tb = _texbuts[texBut];
	
	tb.NumDrawX = numDrawX;
	tb.DrawXDiv = drawXDiv;
	tb.XMinSize = xMinSize;

	tb.NumDrawY = numDrawY;
	tb.DrawYDiv = drawYDiv;
	tb.YMinSize = yMinSize;

	return true;
}
public bool SetTexButDrawExtra(string texButId, float extraWidth, float extraY1, float extraY2)
{
	int texBut = GetTexButNumFromID(texButId);
	if (texBut < 0) { Log.Error("Texture Button does not exist: " + texButId); return false; }

	var mtbb = _texbuts[texBut];

	mtbb.ExtraWidth = extraWidth;
	mtbb.ExtraY1 = extraY1;
	mtbb.ExtraY2 = extraY2;

	return true;
}
/// <summary>
/// Splits the single height evenly between top and bottom, so an extraHeightOld of 10 gives ExtraY1
/// = 5 and ExtraY2 = 5.
/// </summary>
public bool SetTexButDrawExtra(string texButId, float extraWidthOld, float extraHeightOld, float dummy1Old, float dummy2Old)
{
	float extraY12 = extraHeightOld / 2f;
	return SetTexButDrawExtra(texButId, extraWidthOld, extraY12, extraY12);
}
/// <summary>
/// Stores the index of the first button whose id equals texButId; a null or empty id is a valid way
/// to clear the slot.
/// </summary>
bool SetStandardTextureToTexBut(StdTex stdTexNum, string texButId)
{
	if ((int)stdTexNum < 0 || (int)stdTexNum >= NumStandardTexs) { Log.Error("Invalid std tex num: " + ((int)stdTexNum).ToString()); return false; }

	// texButId is allowed to be null.
	if (string.IsNullOrEmpty(texButId))
	{
		_stdTexButNums[(int)stdTexNum] = -1;
		return true;
	}

	int texButNum = -1;
	for (int a = 0; a < _texbuts.Count; a++) { if (_texbuts[a].Id != null && _texbuts[a].Id.Equals(texButId)) { texButNum = a; break; } }
	if (texButNum < 0) { Log.Error("Texture Button does not exist: " + texButId); return false; }

	_stdTexButNums[(int)stdTexNum] = texButNum;
	return true;
}
/// <summary>
/// Same rules as SetStandardTextureToTexBut, but filling the overlay slot array.
/// </summary>
bool SetStandardTextureToOverlay(StdOverlay stdOverlayNum, string texButId)
{
	if ((int)stdOverlayNum < 0 || (int)stdOverlayNum >= NumStandardOverlays) { Log.Error("Invalid std overlay num: " + ((int)stdOverlayNum).ToString()); return false; }

	// texButId is allowed to be null.
	if (string.IsNullOrEmpty(texButId))
	{
		_stdOverlayNums[(int)stdOverlayNum] = -1;
		return true;
	}

	int texButNum = -1;
	for (int a = 0; a < _texbuts.Count; a++) { if (_texbuts[a].Id != null && _texbuts[a].Id.Equals(texButId)) { texButNum = a; break; } }
	if (texButNum < 0) { Log.Error("Texture Button does not exist: " + texButId); return false; }

	_stdOverlayNums[(int)stdOverlayNum] = texButNum;
	return true;
}
/// <summary>
/// A null button clears the slot by passing an empty id.
/// </summary>
bool SetStandardTextureToTexBut(StdTex stdTexNum, MWinTextureButton texBut)
{
	if (texBut != null) { return SetStandardTextureToTexBut(stdTexNum, texBut.Id); }
	return SetStandardTextureToTexBut(stdTexNum, "");
}
/// <summary>
/// If SetTexButDrawStyle fails, false is returned although the button is already added and assigned
/// to its slot.
/// </summary>
internal bool AddStandardTextureButton(StdTex stdTexNum, string texButId, string texIdStateNormal, TexCoords tcsNormal, string texIdStateHigh, TexCoords tcsHigh, string texIdStatePressed, TexCoords tcsPressed, string texIdStateDisabled, TexCoords tcsDisabled,
	int numDrawX, float drawXDiv, float xMinSize, int numDrawY, float drawYDiv, float yMinSize)
{
	if (!AddStandardTextureButton(stdTexNum, texButId, texIdStateNormal, tcsNormal, texIdStateHigh, tcsHigh, texIdStatePressed, tcsPressed, texIdStateDisabled, tcsDisabled)) { return false; }
	if (!SetTexButDrawStyle(texButId, numDrawX, drawXDiv, xMinSize, numDrawY, drawYDiv, yMinSize)) { return false; }
	return true;
}
/// <summary>
/// Uses the one normal texture for all four states. Leaving the draw-style defaults at 0 overrides
/// AddTextureButton's defaults and makes the overlay draw as one stretched piece.
/// </summary>
internal bool AddStandardOverlay(StdOverlay stdOverlayNum, string texButId, string texIdStateNormal, TexCoords tcsNormal, int numDrawX = 0, float drawXDiv = 0f, float xMinSize = 0f, int numDrawY = 0, float drawYDiv = 0f, float yMinSize = 0f)
{
	if (!AddStandardOverlay(stdOverlayNum, texButId, texIdStateNormal, tcsNormal, texIdStateNormal, tcsNormal, texIdStateNormal, tcsNormal, texIdStateNormal, tcsNormal)) { return false; }
	if (!SetTexButDrawStyle(texButId, numDrawX, drawXDiv, xMinSize, numDrawY, drawYDiv, yMinSize)) { return false; }
	return true;
}
internal bool AddStandardTextureButton(StdTex stdTexNum, string texButId, string texIdStateNormal, TexCoords tcsNormal, string texIdStateHigh, TexCoords tcsHigh, string texIdStatePressed, TexCoords tcsPressed, string texIdStateDisabled, TexCoords tcsDisabled)
{
	// The button has to exist before the slot is set, because SetStandardTextureToTexBut finds it
	// by id.
	var texBut = AddTextureButton(texButId, texIdStateNormal, tcsNormal, texIdStateHigh, tcsHigh, texIdStatePressed, tcsPressed, texIdStateDisabled, tcsDisabled);
	if (texBut == null) { return false; }
	return SetStandardTextureToTexBut(stdTexNum, texButId);
}
internal bool AddStandardOverlay(StdOverlay stdOverlayNum, string texButId, string texIdStateNormal, TexCoords tcsNormal,
	string texIdStateHigh, TexCoords tcsHigh, string texIdStatePressed, TexCoords tcsPressed,
	string texIdStateDisabled, TexCoords tcsDisabled)
{
	// Same order as the texture-button version: add the button, then look it up by id for the
	// overlay slot.
	var texBut = AddTextureButton(texButId, texIdStateNormal, tcsNormal, texIdStateHigh, tcsHigh, texIdStatePressed, tcsPressed, texIdStateDisabled, tcsDisabled);
	if (texBut == null) { return false; }
	return SetStandardTextureToOverlay(stdOverlayNum, texButId);
}
internal bool AddStandardTextureButton(StdTex stdTexNum, string texButId, string texIdStateNormal, string texIdStateHigh, string texIdStatePressed, string texIdStateDisabled)
{
	// NOTE)) These textures will have default TCs and all the other bits. Use the version that passes in the TCs and draw bits to set it up properly in one step.
	var texBut = AddTextureButton(texButId, texIdStateNormal, texIdStateHigh, texIdStatePressed, texIdStateDisabled);
	if (texBut == null) { return false; }
	return SetStandardTextureToTexBut(stdTexNum, texButId);
}
internal bool AddStandardOverlay(StdOverlay stdOverlay, string texButId, string texIdStateNormal, string texIdStateHigh, string texIdStatePressed, string texIdStateDisabled)
{
	// NOTE)) These textures will have default TCs and all the other bits. Use the version that passes in the TCs and draw bits to set it up properly in one step.
	var texBut = AddTextureButton(texButId, texIdStateNormal, texIdStateHigh, texIdStatePressed, texIdStateDisabled);
	if (texBut == null) { return false; }
	return SetStandardTextureToOverlay(stdOverlay, texButId);
}
/// <summary>
/// Registers the file as a texture, wraps it in a same-named button and assigns that button to the
/// standard slot; a failure at the first step stops before the slot is touched.
/// </summary>
bool AddStandardTextureButton(StdTex stdTexNum, string texAndTexbutId, string texFilename, bool hasAlpha, Texture.AlphaType alphaType)
{
	if (AddTextureWithOneTextureButton(texAndTexbutId, texFilename, hasAlpha, alphaType) == null) { return false; }
	return SetStandardTextureToTexBut(stdTexNum, texAndTexbutId);
}
bool AddStandardTextureButton(StdTex stdTexNum, string texAndTexbutId, string texFilename)
{
	return AddStandardTextureButton(stdTexNum, texAndTexbutId, texFilename, false, Texture.AlphaType.AllFull);
}


/// <summary>
/// A null colour or one with alpha of zero or less switches the multiplier off instead of storing
/// it, so a fully transparent multiplier cannot be set this way.
/// </summary>
internal bool SetTextureButtonStateColourMultiplier(string texButId, State state, ColourRGBA? colMult)
{
	if (string.IsNullOrEmpty(texButId)) { Log.Error("Empty texbut ID"); return false; }
	int texBut = GetTexButNumFromID(texButId);
	if (texBut < 0) { Log.Error("Unknown texbut ID: " + texButId); return false; }

	MWinTextureButton mtb = _texbuts[texBut];
	var mtbs = mtb.States[(int)state];
	if (colMult != null && colMult.Value.A > 0f) { mtbs.HasColMult = true; mtbs.ColMult.CopyFrom(colMult.Value); }
	else { mtbs.HasColMult = false; }

	return true;
}
internal bool SetTextureButtonStateColourMultiplier(string texButId, State state, float r, float g, float b, float a)
{
	ColourRGBA col = new ColourRGBA(r, g, b, a);
	return SetTextureButtonStateColourMultiplier(texButId, state, col);
}
internal bool SetTextureButtonStateColourMultiplier(string texButId, State state, float m)
{
	// A grey multiplier with full alpha, so m = 0.5 gives (0.5, 0.5, 0.5, 1) and darkens the state
	// to half brightness.
	ColourRGBA col = new ColourRGBA(m, m, m, 1f);
	return SetTextureButtonStateColourMultiplier(texButId, state, col);
}
internal bool SetTextureButtonStateColourMultiplier(StdTex stdTexNum, State state, ColourRGBA? colMult)
{
	// If the slot is unassigned, GetStandardTexButID logs and returns null, and the empty-id check
	// below then fails with a second error.
	return SetTextureButtonStateColourMultiplier(GetStandardTexButID(stdTexNum), state, colMult);
}
internal bool SetTextureButtonStateColourMultiplier(StdOverlay stdOverlayNum, State state, ColourRGBA? colMult)
{
	return SetTextureButtonStateColourMultiplier(GetStandardOverlayID(stdOverlayNum), state, colMult);
}
internal bool SetTextureButtonStateColourMultiplier(StdTex stdTexNum, State state, float r, float g, float b, float a)
{
	ColourRGBA col = new ColourRGBA(r, g, b, a);
	return SetTextureButtonStateColourMultiplier(GetStandardTexButID(stdTexNum), state, col);
}
internal bool SetTextureButtonStateColourMultiplier(StdOverlay stdOverlay, State state, float r, float g, float b, float a)
{
	ColourRGBA col = new ColourRGBA(r, g, b, a);
	return SetTextureButtonStateColourMultiplier(GetStandardOverlayID(stdOverlay), state, col);
}
internal bool SetTextureButtonStateColourMultiplier(StdTex stdTexNum, State state, float m)
{
	ColourRGBA col = new ColourRGBA(m, m, m, 1f);
	return SetTextureButtonStateColourMultiplier(GetStandardTexButID(stdTexNum), state, col);
}
/// <summary>
/// Returns false without logging when the slot is already empty or holds an index outside the
/// button list.
/// </summary>
public bool RemoveStandardTextureButton(StdTex stdTexNum)
{
	if ((int)stdTexNum < 0 || (int)stdTexNum >= NumStandardTexs) { Log.Error("Invalid standard texbut num: " + ((int)stdTexNum).ToString()); return false; }
	if (!Math.IsInRange(_stdTexButNums[(int)stdTexNum], 0, _texbuts.Count)) { return false; }
	
	// We don't remove it from the list because it would mess up the _stdTexButNums, or we'd have to rebuild the whole thing.
	_texbuts[_stdTexButNums[(int)stdTexNum]].SetId(null);

	// The slot is cleared after the id so the button stays in _texbuts but is no longer reachable
	// through this slot or by its old id, and the id can be used again.
	_stdTexButNums[(int)stdTexNum] = -1;
	return true;
}
public bool RemoveStandardOverlay(StdOverlay stdOverlayNum)
{
	if ((int)stdOverlayNum < 0 || (int)stdOverlayNum >= NumStandardOverlays) { Log.Error("Invalid standard overlay num: " + ((int)stdOverlayNum).ToString()); return false; }
	if (!Math.IsInRange(_stdOverlayNums[(int)stdOverlayNum], 0, _texbuts.Count)) { return false; }

	_texbuts[_stdOverlayNums[(int)stdOverlayNum]].SetId(null);

	_stdOverlayNums[(int)stdOverlayNum] = -1;
	return true;
}
/// <summary>
/// Returns the stored index or -1 for an unassigned slot; an out-of-range enum value also returns
/// -1 but logs an error.
/// </summary>
internal int GetStandardTexButNum(StdTex stdTexNum)
{
	if ((int)stdTexNum < 0 || (int)stdTexNum >= NumStandardTexs) { Log.Error("Invalid standard texbut num: " + stdTexNum.ToString()); return -1; }
	if (_stdTexButNums[(int)stdTexNum] < 0) { return -1; }
	return _stdTexButNums[(int)stdTexNum];
}
internal int GetStandardOverlayNum(StdOverlay stdOverlayNum)
{
	if ((int)stdOverlayNum < 0 || (int)stdOverlayNum >= NumStandardOverlays) { Log.Error("Invalid standard overlay num: " + stdOverlayNum.ToString()); return -1; }
	if (_stdOverlayNums[(int)stdOverlayNum] < 0) { return -1; }
	return _stdOverlayNums[(int)stdOverlayNum];
}
/// <summary>
/// Logs and returns null when the slot is unassigned, which the colour-multiplier overloads pass on
/// as a failure.
/// </summary>
internal string GetStandardTexButID(StdTex stdTexNum)
{
	if ((int)stdTexNum < 0 || (int)stdTexNum >= NumStandardTexs) { Log.Error("Invalid standard texbut num: " + ((int)stdTexNum).ToString()); return null; }
	if (!Math.IsInRange(_stdTexButNums[(int)stdTexNum], 0, _texbuts.Count)) { Log.Error(string.Format("Bad value: {0} ({1}).", _stdTexButNums[(int)stdTexNum], stdTexNum)); return null; }
	return _texbuts[_stdTexButNums[(int)stdTexNum]].Id;
}
internal string GetStandardOverlayID(StdOverlay stdOverlayNum)
{
	if ((int)stdOverlayNum < 0 || (int)stdOverlayNum >= NumStandardOverlays) { Log.Error("Invalid standard overlay num: " + ((int)stdOverlayNum).ToString()); return null; }
	if (!Math.IsInRange(_stdOverlayNums[(int)stdOverlayNum], 0, _texbuts.Count)) { Log.Error(string.Format("Bad value: {0} ({1}).", _stdOverlayNums[(int)stdOverlayNum], stdOverlayNum)); return null; }
	return _texbuts[_stdOverlayNums[(int)stdOverlayNum]].Id;
}
/// <summary>
/// showErrorIfDoesNotExist only silences the unassigned-slot error; an invalid enum value is always
/// logged.
/// </summary>
internal MWinTextureButton GetStandardTexBut(StdTex stdTexNum, bool showErrorIfDoesNotExist = true)
{
	if ((int)stdTexNum < 0 || (int)stdTexNum >= NumStandardTexs) { Log.Error("Invalid standard texbut num: " + ((int)stdTexNum).ToString()); return null; }
	if (!Math.IsInRange(_stdTexButNums[(int)stdTexNum], 0, _texbuts.Count)) { if (showErrorIfDoesNotExist) { Log.Error(string.Format("Bad value: {0} ({1}).", _stdTexButNums[(int)stdTexNum], stdTexNum)); } return null; }
	return _texbuts[_stdTexButNums[(int)stdTexNum]];
}
internal MWinTextureButton GetStandardOverlayTexBut(StdOverlay stdOverlay, bool showErrorIfDoesNotExist = true)
{
	if ((int)stdOverlay < 0 || (int)stdOverlay >= NumStandardOverlays) { Log.Error("Invalid standard overlay num: " + ((int)stdOverlay).ToString()); return null; }
	if (!Math.IsInRange(_stdOverlayNums[(int)stdOverlay], 0, _texbuts.Count)) { if (showErrorIfDoesNotExist) { Log.Error(string.Format("Bad value: {0} ({1}).", _stdOverlayNums[(int)stdOverlay], stdOverlay)); } return null; }
	return _texbuts[_stdOverlayNums[(int)stdOverlay]];
}
/// <summary>
/// Returns the first matching index and logs an error when nothing matches, unlike GetTexButFromID,
/// which stays silent.
/// </summary>
internal int GetTexButNumFromID(string texButId)
{
	if (texButId.IsEmpty()) { Log.ErrorBadParameters(); return -1; }

	for (int texButNum = 0; texButNum < _texbuts.Count; texButNum++)
	{
		if (_texbuts[texButNum].Id.Is(texButId)) { return texButNum; }
	}

	Log.Error("Could not find tex but: " + texButId);
	return -1;
}
/// <summary>
/// Out-of-range numbers give "MWIN_TEXBUT_NONE". With returnIndividualStdIds false, a button held
/// in a standard slot gives "MWIN_TEXBUT_DEFAULT" when no button type is given, or when that slot
/// is the one Button.GetDefaultBackTexForType returns for the type; otherwise the button's own Id
/// is returned.
/// </summary>
public string GetIDFromTexButNum(int texbutNum, bool returnIndividualStdIds, Button.ButtonType? buttonType)
{
	if (texbutNum < 0 || texbutNum >= _texbuts.Count)
	{
		// Shouldn't happen.
		return "MWIN_TEXBUT_NONE";
	}
	if (returnIndividualStdIds == false)
	{
		for (int a = 0; a < NumStandardTexs; a++)
		{
			if (texbutNum == _stdTexButNums[a])
			{
				if (buttonType == null || a == (int)Button.GetDefaultBackTexForType(buttonType.Value)) { return "MWIN_TEXBUT_DEFAULT"; }
			}
		}
	}
	return _texbuts[texbutNum].Id;
}
/// <summary>
/// Maps a name to an overlay by its position in MWin.StandardOverlayNames, so that array has to
/// list names in StdOverlay order with at least NumStandardOverlays entries.
/// </summary>
internal static StdOverlay? GetOverlayForId(string overlayId)
{
	if (overlayId.IsEmpty()) { Log.ErrorBadParameters(); return null; }

	for (int a = 0; a < Textures.NumStandardOverlays; a++)
	{
		if (overlayId.Is(MWin.StandardOverlayNames[a]))
		{
			return (StdOverlay)a;
		}
	}
	
	Log.Error("Could not find overlay with id of: " + overlayId);
	return null;
}
/// <summary>
/// Linear search returning the first match, or -1 when none matches, without logging.
/// </summary>
public int GetTextureNumFromID(string texId)
{
	for (int a = 0; a < _textures.Count; a++) { if (_textures[a].Id.Is(texId)) { return a; } }
	return -1;
}
MWinTexture GetTextureFromID(string texId)
{
	for (int a = 0; a < _textures.Count; a++) { if (_textures[a].Id.Is(texId)) { return _textures[a]; } }
	return null;
}
public MWinTextureButton GetTexButFromID(string texButId)
{
	for (int a = 0; a < _texbuts.Count; a++) { if (_texbuts[a].Id.Is(texButId)) { return _texbuts[a]; } }
	return null;
}

#endregion Add Texture Button










/// <summary>
/// Gives every registered texture a new Texture named after its list index and loads it. A failed
/// load leaves that entry's Tex null and makes the result false while the others stay loaded.
/// </summary>
internal bool CreateTextures()
{
	bool ok = true;

	// A second call while already loaded logs and runs DestroyTextures first, so the old Texture
	// objects are destroyed before being replaced.
	if (!Log.CheckOk(!_texturesLoaded, "Textures already loaded")) { DestroyTextures(); }

	for (int texNum = 0; texNum < _textures.Count; texNum++)
	{
		var tex = _textures[texNum];

		tex.Tex = new Texture(_mwin._program, "Textures:" + texNum.ToString());
		if (!tex.Tex.Load(tex.TexFilename, tex.HasAlpha, tex.AlphaType))
		{
			tex.Tex = null;
			ok = false;
		}
	}

	// The flag is set only when every load succeeded, so after a partial failure it stays false
	// even though some Tex objects exist.
	_texturesLoaded = ok;
	return ok;
}

/// <summary>
/// Only the loaded Texture objects are destroyed; the registrations stay, so CreateTextures can
/// load them again.
/// </summary>
internal void DestroyTextures()
{
	Log.CheckOk(_texturesLoaded, "Textures not loaded");

	for (int texNum = 0; texNum < _textures.Count; texNum++)
	{
		var tex = _textures[texNum];
		if (tex.Tex != null) { tex.Tex.Destroy(); tex.Tex = null; }
	}

	_texturesLoaded = false;
}
internal bool AreTexturesLoaded() { return _texturesLoaded; }

/// <summary>
/// Maps fractions of the state's TCs rectangle to real texture coordinates, e.g. TU1 = 0.5 and TU2
/// = 0.75 with tu1 = 0.25 and tu2 = 0.75 gives 0.5625 to 0.6875. The caller must call SetPosition
/// on the texture first.
/// </summary>
static void DrawTextureButtonPart(Texture tex, MWinTextureButtonState tbs, float tu1, float tv1, float tu2, float tv2, ColourRGBA? col)
{
	if (tex == null) { return; }
	if (!tex.IsOk()) { return; }

	float uDrawRange = tbs.TCs.TU2 - tbs.TCs.TU1;
	float vDrawRange = tbs.TCs.TV2 - tbs.TCs.TV1;

	float tu1Draw = tbs.TCs.TU1 + uDrawRange * tu1;
	float tv1Draw = tbs.TCs.TV1 + vDrawRange * tv1;
	float tu2Draw = tbs.TCs.TU1 + uDrawRange * tu2;
	float tv2Draw = tbs.TCs.TV1 + vDrawRange * tv2;

	// With both a colour and a multiplier the two are multiplied channel by channel; with only
	// one, that one is used; with neither, the texture is drawn plainly.
	if (col != null)
	{
		if (!tbs.HasColMult)
		{
			tex.DrawPartWithColour(tu1Draw, tv1Draw, tu2Draw, tv2Draw, col);
		}
		else
		{
			tex.DrawPartWithColour(tu1Draw, tv1Draw, tu2Draw, tv2Draw, tbs.ColMult.R * col.Value.R, tbs.ColMult.G * col.Value.G, tbs.ColMult.B * col.Value.B, tbs.ColMult.A * col.Value.A);
		}
	}
	else
	{
		if (!tbs.HasColMult)
		{
			tex.DrawPartWithColour(tu1Draw, tv1Draw, tu2Draw, tv2Draw);
		}
		else
		{
			tex.DrawPartWithColour(tu1Draw, tv1Draw, tu2Draw, tv2Draw, tbs.ColMult);
		}
	}
}
/// <summary>
/// Same colour rules as the fraction version, but draws the state's whole TCs rectangle.
/// </summary>
static void DrawTextureButtonPart(Texture tex, MWinTextureButtonState tbs, ColourRGBA? col)
{
	if (tex == null) { return; }
	if (!tex.IsOk()) { return; }

	if (col != null)
	{
		if (!tbs.HasColMult)
		{
			tex.DrawPartWithColour(tbs.TCs, col);
		}
		else
		{
			tex.DrawPartWithColour(tbs.TCs, tbs.ColMult.R * col.Value.R, tbs.ColMult.G * col.Value.G, tbs.ColMult.B * col.Value.B, tbs.ColMult.A * col.Value.A);
		}
	}
	else
	{
		if (!tbs.HasColMult)
		{
			tex.DrawPartWithColour(tbs.TCs);
		}
		else
		{
			tex.DrawPartWithColour(tbs.TCs, tbs.ColMult);
		}
	}
}
internal bool DrawTextureButton(int texbutNum, State state, Dimension dim, ColourRGBA? col)
{
	return DrawTextureButton(texbutNum, state, dim.X, dim.Y, dim.W, dim.H, col);
}
/// <summary>
/// Returns false for a non-positive size, an unknown button, State.None or State.All, or a state
/// texture that is missing or not loaded; otherwise it draws and returns true.
/// </summary>
internal bool DrawTextureButton(int texbutNum, State state, float x, float y, float w, float h, ColourRGBA? col = null)
{
	if (w <= 0f || h <= 0f) { return false; }

	if (texbutNum < 0 || texbutNum >= _texbuts.Count) { return false; }

	MWinTextureButton texBut = _texbuts[texbutNum];

	// Check for no valid state passed in.
	if (state == State.None || state == State.All) { Log.Error("State is: " + state.ToString()); return false; }

	// Try to show the other state if valid, else show normal.
	if (texBut.States[(int)state].TexNum < 0) { state = State.Normal; }

	// Check the tex button texture number is valid.
	MWinTextureButtonState texButState = _texbuts[texbutNum].States[(int)state];
	if (texButState.TexNum < 0 || texButState.TexNum >= _textures.Count) { return false; }

	MWinTexture mtex = _textures[texButState.TexNum];
	if (mtex.Tex == null || !mtex.Tex.IsOk()) { return false; }

	// Extras apply after the size check and before the divider checks, so ExtraWidth = 10 turns x
	// = 100, w = 50 into x = 95, w = 60, and the dividers are judged on the enlarged size.
	if (texBut.ExtraWidth != 0f)
	{
		float eW_half = texBut.ExtraWidth * 0.5f;
		x -= eW_half;
		w += eW_half * 2f;
	}
	if (texBut.ExtraY1 != 0f)
	{
		y -= texBut.ExtraY1;
		h += texBut.ExtraY1;
	}
	if (texBut.ExtraY2 != 0f)
	{
		h += texBut.ExtraY2;
	}

	bool drawn = false;
	
	bool drawXDividers = false;
	float xDrawDividerSize = 0f;
	if (texBut.NumDrawX > 1)
	{
		// The minimum is scaled by the window's width ratio, and the rectangle has to be wider
		// than two edge pieces for columns to be used.
		float xMinSize = texBut.XMinSize * _window._xWidescreenRatio;
		if (xMinSize > 0f && (w > xMinSize + xMinSize)) { drawXDividers = true; xDrawDividerSize = xMinSize; }
	}
	
	bool drawYDividers = false;
	float yDrawDividerSize = 0f;
	if (texBut.NumDrawY > 1)
	{
		float yMinSize = texBut.YMinSize * _window._yNarrowscreenRatio;
		// Edge rows are drawn 1.333333 times the scaled minimum. With YMinSize 16 and ratio 1 a
		// height must exceed 32 to pass here, but the piece is 21.33 pixels, so the check below
		// also needs it to exceed 42.67.
		if (yMinSize > 0f && (h > yMinSize + yMinSize)) { drawYDividers = true; yDrawDividerSize = yMinSize * 1.333333f; }
	}
	
	// Tests again against the final piece sizes; for rows this can switch dividers off, such as h
	// = 40 in the example above, which falls back to a single piece.
	if (drawXDividers)
	{
		if (xDrawDividerSize <= 0f) { drawXDividers = false; }
		else if (w <= xDrawDividerSize + xDrawDividerSize) { drawXDividers = false; }
	}
	if (drawYDividers)
	{
		if (yDrawDividerSize <= 0f) { drawYDividers = false; }
		else if (h <= yDrawDividerSize + yDrawDividerSize) { drawYDividers = false; }
	}

	float tu1 = 0f;
	float tv1 = 0f;
	float tu2 = 1f;
	float tv2 = 1f;

	// Three columns: the left edge uses texture fraction 0 to DrawXDiv, the body DrawXDiv to 1 -
	// DrawXDiv, and the right edge the rest. With w = 100, a 16 pixel edge and DrawXDiv 0.25, that
	// is 16, 68 and 16 pixels from 0 to 0.25, 0.25 to 0.75 and 0.75 to 1.
	if (drawXDividers && !drawYDividers)
	{
		float bodyW = w - xDrawDividerSize - xDrawDividerSize;

		if (xDrawDividerSize > 0f)
		{
			mtex.Tex.SetPosition(x, y, xDrawDividerSize, h);
			DrawTextureButtonPart(mtex.Tex, texButState, tu1, tv1, texBut.DrawXDiv, tv2, col);
		}

		if (bodyW > 0f)
		{
			mtex.Tex.SetPosition(x + xDrawDividerSize, y, bodyW, h);
			DrawTextureButtonPart(mtex.Tex, texButState, texBut.DrawXDiv, tv1, tu2 - texBut.DrawXDiv, tv2, col);
		}

		if (xDrawDividerSize > 0f && bodyW > 0f)
		{
			mtex.Tex.SetPosition(x + w - xDrawDividerSize, y, xDrawDividerSize, h);
			DrawTextureButtonPart(mtex.Tex, texButState, tu2 - texBut.DrawXDiv, tv1, tu2, tv2, col);
		}

		drawn = true;
	}
	else if (drawYDividers && !drawXDividers)
	{
		float bodyH = h - yDrawDividerSize - yDrawDividerSize;

		if (yDrawDividerSize > 0f)
		{
			mtex.Tex.SetPosition(x, y, w, yDrawDividerSize);
			DrawTextureButtonPart(mtex.Tex, texButState, tu1, tv1, tu2, texBut.DrawYDiv, col);
		}

		if (bodyH > 0f)
		{
			mtex.Tex.SetPosition(x, y + yDrawDividerSize, w, bodyH);
			DrawTextureButtonPart(mtex.Tex, texButState, tu1, texBut.DrawYDiv, tu2, tv2 - texBut.DrawYDiv, col);
		}

		if (yDrawDividerSize > 0f && bodyH > 0f)
		{
			mtex.Tex.SetPosition(x, y + h - yDrawDividerSize, w, yDrawDividerSize);
			DrawTextureButtonPart(mtex.Tex, texButState, tu1, tv2 - texBut.DrawYDiv, tu2, tv2, col);
		}

		drawn = true;
	}
	else if (drawXDividers && drawYDividers)
	{
		float bodyW = w - xDrawDividerSize - xDrawDividerSize;
		float bodyH = h - yDrawDividerSize - yDrawDividerSize;

		if (xDrawDividerSize > 0f && yDrawDividerSize > 0f)
		{
			mtex.Tex.SetPosition(x, y, xDrawDividerSize, yDrawDividerSize);
			DrawTextureButtonPart(mtex.Tex, texButState, tu1, tv1, texBut.DrawXDiv, texBut.DrawYDiv, col);
		}
		
		if (bodyW > 0f && yDrawDividerSize > 0f)
		{
			mtex.Tex.SetPosition(x + xDrawDividerSize, y, bodyW, yDrawDividerSize);
			DrawTextureButtonPart(mtex.Tex, texButState, texBut.DrawXDiv, tv1, tu2 - texBut.DrawXDiv, texBut.DrawYDiv, col);
		}

		if (xDrawDividerSize > 0f && yDrawDividerSize > 0f && bodyW > 0f)
		{
			mtex.Tex.SetPosition(x + w - xDrawDividerSize, y, xDrawDividerSize, yDrawDividerSize);
			DrawTextureButtonPart(mtex.Tex, texButState, tu2 - texBut.DrawXDiv, tv1, tu2, texBut.DrawYDiv, col);
		}

		if (xDrawDividerSize > 0f && bodyH > 0f)
		{
			mtex.Tex.SetPosition(x, y + yDrawDividerSize, xDrawDividerSize, bodyH);
			DrawTextureButtonPart(mtex.Tex, texButState, tu1, texBut.DrawYDiv, texBut.DrawXDiv, tv2 - texBut.DrawYDiv, col);
		}

		if (bodyW > 0f && bodyH > 0f)
		{
			mtex.Tex.SetPosition(x + xDrawDividerSize, y + yDrawDividerSize, bodyW, bodyH);
			DrawTextureButtonPart(mtex.Tex, texButState, texBut.DrawXDiv, texBut.DrawYDiv, tu2 - texBut.DrawXDiv, tv2 - texBut.DrawYDiv, col);
		}

		if (xDrawDividerSize > 0f && bodyH > 0f && bodyW > 0f)
		{
			mtex.Tex.SetPosition(x + w - xDrawDividerSize, y + yDrawDividerSize, xDrawDividerSize, bodyH);
			DrawTextureButtonPart(mtex.Tex, texButState, tu2 - texBut.DrawXDiv, texBut.DrawYDiv, tu2, tv2 - texBut.DrawYDiv, col);
		}

		if (xDrawDividerSize > 0f && yDrawDividerSize > 0f && bodyH > 0f)
		{
			mtex.Tex.SetPosition(x, y + h - yDrawDividerSize, xDrawDividerSize, yDrawDividerSize);
			DrawTextureButtonPart(mtex.Tex, texButState, tu1, tv2 - texBut.DrawYDiv, texBut.DrawXDiv, tv2, col);
		}
		if (bodyW > 0f && yDrawDividerSize > 0f && bodyH > 0f)
		{
			mtex.Tex.SetPosition(x + xDrawDividerSize, y + h - yDrawDividerSize, bodyW, yDrawDividerSize);
			DrawTextureButtonPart(mtex.Tex, texButState, texBut.DrawXDiv, tv2 - texBut.DrawYDiv, tu2 - texBut.DrawXDiv, tv2, col);
		}
		if (xDrawDividerSize > 0f && yDrawDividerSize > 0f && bodyW > 0f && bodyH > 0f)
		{
			mtex.Tex.SetPosition(x + w - xDrawDividerSize, y + h - yDrawDividerSize, xDrawDividerSize, yDrawDividerSize);
			DrawTextureButtonPart(mtex.Tex, texButState, tu2 - texBut.DrawXDiv, tv2 - texBut.DrawYDiv, tu2, tv2, col);
		}

		drawn = true;
	}

	// Reached when neither direction splits, drawing the whole state rectangle stretched over the
	// area.
	if (!drawn)
	{
		mtex.Tex.SetPosition(x, y, w, h);
		DrawTextureButtonPart(mtex.Tex, texButState, col);
	}

	return true;
}
/// <summary>
/// Draws an explicit fraction range of one state at a given position, with the same fallback to
/// Normal when that state has no texture.
/// </summary>
bool DrawTextureButtonPart(int texbutNum, State state, float x, float y, float w, float h, float tu1, float tv1, float tu2, float tv2, ColourRGBA col)
{
	if (texbutNum < 0 || texbutNum >= _texbuts.Count) { return false; }
	if (_texbuts[texbutNum].States[(int)state].TexNum < 0) { state = State.Normal; }
	MWinTextureButtonState mtbs = _texbuts[texbutNum].States[(int)state];
	if (mtbs.TexNum < 0 || mtbs.TexNum >= _textures.Count) { return false; }
	MWinTexture mtex = _textures[mtbs.TexNum];
	if (mtex.Tex == null || mtex.Tex.IsOk() == false) { return false; }

	mtex.Tex.SetPosition(x, y, w, h);
	DrawTextureButtonPart(mtex.Tex, mtbs, tu1, tv1, tu2, tv2, col);
	
	return true;
}

/// <summary>
/// A null area draws nothing; a parent area only offsets the position and does not clip or resize.
/// </summary>
bool DrawTextureButton(int texbutNum, State state, Dimension? area, Dimension? parentArea, ColourRGBA? col)
{
	if (area == null) { return false; }
	if (parentArea != null)
	{
		return DrawTextureButton(texbutNum, state, area.Value.X + parentArea.Value.X, area.Value.Y + parentArea.Value.Y, area.Value.W, area.Value.H, col);
	}
	return DrawTextureButton(texbutNum, state, area.Value.X, area.Value.Y, area.Value.W, area.Value.H, col);
}

/// <summary>
/// All three outputs are zero when the number is out of range, so callers can use them even after a
/// false return.
/// </summary>
internal bool GetTextureButtonExtraRenderSize(int texbutNum, out float ew, out float ey1, out float ey2)
{
	if (texbutNum < 0 || texbutNum >= _texbuts.Count) { ew = 0f; ey1 = 0f; ey2 = 0f; return false; }
	MWinTextureButton mtbb = _texbuts[texbutNum];
	ew = mtbb.ExtraWidth; ey1 = mtbb.ExtraY1; ey2 = mtbb.ExtraY2;
	return true;
}

/// <summary>
/// Destroys the loaded Texture objects but keeps the texture registrations, while every button and
/// standard slot is cleared.
/// </summary>
internal void RemoveAllTexButs()
{
	if (_texturesLoaded) { DestroyTextures(); }

	_texbuts.Clear();
	for (int a = 0; a < NumStandardTexs; a++) { _stdTexButNums[a] = -1; }
	for (int a = 0; a < NumStandardOverlays; a++) { _stdOverlayNums[a] = -1; }
}

internal void RemoveAllTexturesAndTexButs()
{
	if (_texturesLoaded) { DestroyTextures(); }

	// Catches Tex objects left by a partial CreateTextures, where the loaded flag stayed false and
	// DestroyTextures was skipped; entries DestroyTextures already handled are null here.
	foreach (MWinTexture mtex in _textures) { if (mtex.Tex != null) { mtex.Tex.Destroy(); } }

	_textures.Clear();
	_texbuts.Clear();
	for (int a = 0; a < NumStandardTexs; a++) { _stdTexButNums[a] = -1; }
	for (int a = 0; a < NumStandardOverlays; a++) { _stdOverlayNums[a] = -1; }
}

~Textures()
{
}

    }
}

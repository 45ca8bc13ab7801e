/*
 * Implements one GUI window inside a Collection. It owns a list of button Groups, an optional
 * title bar with hide and extra buttons, a background that is either a standard or a custom
 * texture button, and per-axis scrollbars for content larger than the window. Geometry is kept
 * twice: _origArea in virtual layout units, and _actualArea after the MWin widescreen and
 * narrowscreen ratios. Every position or size change goes through SetOrigPos, which rebuilds the
 * actual area, title bar, title buttons, button areas and scrollbar geometry. Mouse, key, wheel
 * and controller input first tries window-level features (dragging, scrollbars, title buttons,
 * Escape/Enter/Tab, d-pad navigation), then the active button, then buttons scanned from the last
 * group and last button backwards, so later entries act as topmost. Render draws the title bar,
 * background and scrollbars first and the groups last, so buttons appear above the window chrome.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Microsoft.Xna.Framework;

namespace Engine.GUI
{
	public class Window
	{
		#region Public Data

		/// <summary>
		/// Sentinel values for CreateInfo.X and CreateInfo.Y. The constructor replaces them with a
		/// position that centres the window in this layout's virtual screen. Because the sentinel
		/// is a real float, a window can never be placed at exactly -9999 through CreateInfo.
		/// </summary>
		public const float CenterXPos = -9999f;
		public const float CenterYPos = -9999f;

		/// <summary>
		/// Counts the members of the enum that follows, so it must be changed whenever a member is
		/// added or removed.
		/// </summary>
		public const int NumMoveableTypes = 3;
		/// <summary>
		/// Read by HandleButtonPressed when a primary press hits no button. MoveableFromTitleBar
		/// starts a drag only if the window has a title bar and the cursor is inside the title text
		/// area. MoveableFromAnywhere starts a drag wherever the press lands in the window.
		/// </summary>
		public enum MoveableType
		{
			NotMoveable,
			MoveableFromTitleBar,
			MoveableFromAnywhere
		}
		/// <summary>
		/// Counts the members of the WindowType enum that follows; keep the two in step.
		/// </summary>
		public const int NumWindowTypes = 3;
		/// <summary>
		/// Stored in _type. SetType tells the parent collection through WindowsChanged; within
		/// Window the value is only stored and reported by GetWindowType.
		/// </summary>
		public enum WindowType
		{
			Normal,
			Popup,
			OnTop
		}

		#endregion // Public Data

		#region Public Fields

		/// <summary>
		/// Used by ToString, error messages and the message queue key in
		/// SendButtonCallCallbackMessage. HandleButtonPressed stops dispatching to buttons once
		/// this is empty.
		/// </summary>
		public string _id;
		/// <summary>
		/// May be null. Render treats a null parent as a destroyed window and draws nothing, and
		/// HandleButtonPressed returns false before reaching the buttons.
		/// </summary>
		public Collection _parent;
		/// <summary>
		/// The constructor always inserts one group. Index 0 receives the hide and extra title
		/// buttons and is the only group used by SetExtraSizeToFitAllButtons. After RemoveAllGroups
		/// the list is empty and GetFirstGroup logs an error.
		/// </summary>
		public List<Group> _groups;

		/// <summary>
		/// The window's own record of its settings. Setters such as SetTitleText, the texbut
		/// setters and ShowHideButton write back into it, so later rebuilds (for example
		/// UpdateHideAndExtraButtons) read the current choices from here.
		/// </summary>
		public CreateInfo _info;

		public Dimension _origArea;  // set by SetOrigPos() and used to process windows when mousecursor changes
		/// <summary>
		/// Screen-space rectangle derived from _origArea by SetOrigPos. A window drag in
		/// HandleMouseMove moves only this rectangle, so until the next SetOrigPos call it can
		/// differ from _origArea by more than the scaling ratios.
		/// </summary>
		public Dimension _actualArea;
		/// <summary>
		/// Relative to _actualArea's top-left corner. Its Y is minus the title bar height, so the
		/// bar is drawn directly above the window body rather than inside it.
		/// </summary>
		public Dimension _titleBgArea;
		/// <summary>
		/// The title background area with a slot removed for each side that holds a hide or extra
		/// button. It is also the grab zone tested for MoveableFromTitleBar.
		/// </summary>
		public Dimension _titleTextArea;
		/// <summary>
		/// Window-local body rectangle at (0,0) with the actual size, rebuilt on every
		/// UpdateTitleBar whether or not a title bar is shown.
		/// </summary>
		public Dimension _mainArea;

		/// <summary>
		/// Set by UpdateAutoResizeFlag. When true, the original area is multiplied by the MWin
		/// ratios to get the actual area, and fonts use the widescreen-aware scaling calls.
		/// </summary>
		public bool _autoResizeOn;

		/// <summary>
		/// Escape key and controller Back queue this button's callback through HandleEscapeKeyDown,
		/// which tries the hide button if no escape button is usable.
		/// </summary>
		public Button _escapeButton;
		/// <summary>
		/// HandleEnterKeyDown queues this button's callback when Enter is pressed with no modifier
		/// and no text being edited.
		/// </summary>
		public Button _defaultButton;
		/// <summary>
		/// Only stored and returned by the accessors here.
		/// </summary>
		public Button _focusButton;

		/// <summary>
		/// Besides user font indices, -1 selects the standard font and -2 turns title text off, as
		/// set by SetTitleFontFromFontID.
		/// </summary>
		public int _titleFontNum;     // this refers to the font _defs in the first MWin instance only
		public int _titleTexbutNum;   // this refers to the TexBut _defs in the first MWin instance only
		public TextContainer _titleText;
		/// <summary>
		/// -1 means no texture button, as set by SetHideTexButToNone.
		/// </summary>
		public int _hideTexbutNum;    // this refers to the TexBut _defs in the first MWin instance only
		public int _extraTexbutNum;   // this refers to the TexBut _defs in the first MWin instance only
		/// <summary>
		/// Render skips the window background when this is negative; a custom texbut also forces it
		/// to -1.
		/// </summary>
		public int _backTexbutNum;    // this refers to the TexBut _defs in the first MWin instance only
		public int _tempData;
		public int _userData1;
		public int _userData2;
		public ColourRGBA _titleTextColour;
		public Vector2 _titleTextScale;
		public Font.TextAlign _titleTextAlign;
		/// <summary>
		/// When false, the window is drawn untinted: GetColour reports white and Render passes a
		/// null colour to the texture calls.
		/// </summary>
		public bool _hasColour;
		/// <summary>
		/// Applied to the title bar, background and scrollbars only while _hasColour is set. It
		/// keeps its old RGB even while tinting is off, so SetTransparency can later reactivate
		/// those values.
		/// </summary>
		public ColourRGBA _colour;
		/// <summary>
		/// True while either _extraSize entry is positive. Scrollbar input, drawing and geometry
		/// are all skipped while it is false.
		/// </summary>
		public bool _extraSizeSet;
		/// <summary>
		/// How far content extends beyond the visible area. Index 0 is extra width (horizontal
		/// scrollbar), index 1 extra height (vertical scrollbar); a positive entry turns that
		/// scrollbar on.
		/// </summary>
		public float[] _extraSize = new float[2];        // horz,vert
		/// <summary>
		/// Only toggled by EnableActiveFrame and DisableActiveFrame in the code here.
		/// </summary>
		public bool _activeFrameDisabled;
		/// <summary>
		/// Read by the groups when they crop button areas. UseWindowMarginsForCroppingButtons
		/// changes it and recomputes every button's actual area.
		/// </summary>
		public bool _useWindowMargins;
		/// <summary>
		/// When set, ProcessControllerInput neither moves the active frame with the d-pad nor
		/// passes unhandled actions on to the active button.
		/// </summary>
		public bool _dontAllowDPadNavigation;    // eg D-pad changing of ActiveFrame not supported ATM in text editor

		#endregion // Public Fields

		#region Public Properties

		/// <summary>
		/// The setters build a full area and go through SetOrigArea, so the 1-unit minimum size,
		/// the title bar clamp and the button refresh in SetOrigPos all apply.
		/// </summary>
		public float Width { get { return _origArea.W; } set { SetOrigArea(new Dimension(_origArea.X, _origArea.Y, value, _origArea.H)); } }
		public float Height { get { return _origArea.H; } set { SetOrigArea(new Dimension(_origArea.X, _origArea.Y, _origArea.W, value)); } }
		/// <summary>
		/// Write-only; assigning plain text clears any title language token, so Render shows this
		/// text.
		/// </summary>
		public string Title { set { SetTitleText(value); } }

		#endregion // Public Properties

		#region Simple Accessors

		/// <summary>
		/// UpdateTitleBar rebuilds the title areas and buttons, or zeroes them when hidden. It does
		/// not re-clamp the window's Y against the new bar height.
		/// </summary>
		public void ShowTitleBar(bool show = true)
		{
			_info.HasTitleBar = show;
			UpdateTitleBar();
		}

		public bool IsTitleBarShown()
		{
			return _info.HasTitleBar;
		}

		public string GetTitle()
		{
			// Returns the plain title text held in _titleText; a language-token title is not
			// resolved here.
			return _titleText.GetTextOrNull();
		}

		public bool TitleHasLang()
		{
			return !string.IsNullOrEmpty(_info.TitleLangToken);
		}

		public string GetTitleLangToken()
		{
			return _info.TitleLangToken;
		}

		/// <summary>
		/// Once off, BounceButtons returns true at once and no button is animated.
		/// </summary>
		public void TurnOffBouncingButtons()
		{
			_allowBouncingButtons = false;
		}

		internal bool IsActive()
		{
			return _active;
		}

		internal bool IsShown()
		{
			return _shown;
		}

		internal bool IsHidden()
		{
			return !_shown;
		}

		internal Collection GetParent()
		{
			return _parent;
		}

		internal Collection GetCollection()
		{
			return _parent;
		}

		internal Button GetHideButton()
		{
			return _hideButton;
		}

		internal bool HideButtonHasLang()
		{
			return _hideButton != null && _hideButton._hasLang;
		}

		internal string GetHideButtonLangToken()
		{
			if (_hideButton != null)
				return _hideButton._langToken;
			return null;
		}

		internal Button GetExtraButton()
		{
			return _extraButton;
		}

		internal bool ExtraButtonHasLang()
		{
			return _extraButton != null && _extraButton._hasLang;
		}

		internal string GetExtraButtonLangToken()
		{
			if (_extraButton != null)
				return _extraButton._langToken;
			return null;
		}

		internal bool IsButtonHideButton(Button b)
		{
			if (_hideButton != null && b == _hideButton)
				return true;
			return false;
		}

		internal bool IsButtonExtraButton(Button b)
		{
			if (_extraButton != null && b == _extraButton)
				return true;
			return false;
		}

		internal bool IsButtonEscapeButton(Button b)
		{
			if (_escapeButton != null && b == _escapeButton)
				return true;
			return false;
		}

		internal void SetMoveable(MoveableType Type)
		{
			_info.Moveable = Type;
		}

		internal void ClearEscapeButton()
		{
			_escapeButton = null;
		}

		internal void ClearDefaultButton()
		{
			_defaultButton = null;
		}

		internal void ClearFocusButton()
		{
			_focusButton = null;
		}

		internal void EnableActiveFrame()
		{
			_activeFrameDisabled = false;
		}

		internal void DisableActiveFrame()
		{
			_activeFrameDisabled = true;
		}

		public void DontAllowDPadNavigation()
		{
			_dontAllowDPadNavigation = true;
		}

		internal void SetContext(object context)
		{
			_context = context;
		}

		/// <summary>
		/// Asserts unless canBeNull is passed, so callers that expect a context are told when it
		/// was never set.
		/// </summary>
		internal object GetContext(bool canBeNull = false)
		{
			Log.Assert(canBeNull || _context != null);
			return _context;
		}

		public override string ToString()
		{
			return _id;
		}

		#endregion // Simple Accessors

		#region Constructor

		/// <summary>
		/// The order of steps matters. Group 0 and the extra-size infos are created before anything
		/// calls UpdateTitleBar or SetOrigPos, since both touch them. _parent is set before
		/// UpdateAutoResizeFlag reads the collection's setting. The position is applied last, once
		/// the title bar settings and scaling flag are known.
		/// </summary>
		public Window(MWin mwin, string id, Collection parent, Program.Layout layout, CreateInfo info)
		{
			Log.Assert(mwin != null, "No mwin");
			_mwin = mwin;
			_windowScreenLayout = layout;
			_groups = new List<Group>();
			_groups.Add(new Group(mwin, this));
			_extraSizeInfo = new MWinWinExtraSizeInfo[2];
			ResetExtraSizeInfos();
			_customTexbut = new MWin.CustomTexBut();
			_useWindowMargins = true;
			_allowBouncingButtons = true;

			_id = id;
			_parent = parent;
			_type = info.Type;
			UpdateAutoResizeFlag();

			// Always get virtual size with include the scrollbar areas subtracted
			float virtualWidth, virtualHeight;
			GetVirtualSize(out virtualWidth, out virtualHeight, false);

			// Translate special settings
			if (info.W < 0) info.W = 100;
			// A negative width or height means "use the default" of 100. These writes, and the
			// centring below, go into the caller's CreateInfo object before it is copied.
			if (info.H < 0) info.H = 100;
			Vector2 extraPos = GetVirtualPos();
			// Centring uses the layout's virtual size. Example: virtual width 640 and W 200 give X
			// = 320 - 100 = 220.
			if (info.X == CenterXPos) info.X = virtualWidth / 2 - info.W / 2;
			if (info.Y == CenterYPos) info.Y = virtualHeight / 2 - info.H / 2;

			// _info is a new object filled from info, not the caller's reference, so later setters
			// change the window's own settings.
			_info = new CreateInfo();
			Utilities.DuckCopyShallowSlow(_info, info);

			// Hide and extra buttons are positioned inside the title bar, so without one they are
			// turned off with an error.
			if (_info.HasHideButton && !_info.HasTitleBar)
			{
				Log.Error("Hide button but no Title bar");
				_info.HasHideButton = false;
			}
			if (_info.HasExtraButton && !_info.HasTitleBar)
			{
				Log.Error("Extra button but no Title bar");
				_info.HasExtraButton = false;
			}

			// _titleText is created only for a non-empty title string; otherwise it stays unset
			// until SetTitleText.
			if (_info.TitleStr.HasContent())
			{
				_titleText = new TextContainer(_info.TitleStr);
			}
			SetTitleLangToken(_info.TitleLangToken);

			// The results are not checked. An unknown id leaves the matching number negative,
			// which makes Render skip that texture.
			SetTitleTexButToTexBut(_info.TitleTexbutId);
			SetBackTexButToTexBut(_info.BackTexbutId);
			SetTitleFontFromFontID(_info.TitleFontId);
			SetTitleTextColour(_info.TitleTextColour);
			// The title scale always starts at 1,1; CreateInfo carries no scale.
			SetTitleTextScale(new Vector2(1f, 1f));
			SetTitleTextAlign(_info.TitleTextAlign);
			_hasColour = false;
			_colour.SetWhite();

			// Runs last because it needs _autoResizeOn, _info.HasTitleBar and the layout settings
			// to compute the actual area and title bar.
			SetOrigPos(_info.X, _info.Y, _info.W, _info.H);

			_active = false;
			_shown = true;

			// Render and HandleButtonPressed treat a window whose _created flag is false as
			// destroyed.
			_created = true;
		}
		/// <summary>
		/// Finalizer; it releases the custom texbut textures and each group's graphics objects when
		/// the garbage collector reclaims the window.
		/// </summary>
		~Window()
		{
			DestroyGraphicsObjects();
		}

		#endregion // Constructor

		#region Main Internal Functions

		/// <summary>
		/// Starts true, takes the parent collection's setting when there is a parent, and is forced
		/// false whenever MWin's main auto-resize is off. Example: collection on but main off gives
		/// false.
		/// </summary>
		internal void UpdateAutoResizeFlag()
		{
			_autoResizeOn = true;
			if (_parent != null)
				_autoResizeOn = _parent.IsCollectionAutoResizeOn();
			if (_mwin != null)
				if (!_mwin.IsMainAutoResizeOn())
					_autoResizeOn = false;
		}

		/// <summary>
		/// Returns 1 when auto-resize is off, otherwise the MWin horizontal widescreen ratio.
		/// </summary>
		internal float GetAutoResizeScaleX()
		{
			if (!_autoResizeOn)
				return 1f;
			return _mwin._window._xWidescreenRatio;
		}

		/// <summary>
		/// Uses _yNarrowscreenRatioForGUI, the same ratio that GetTitleBarHeight scales by.
		/// SetOrigPos scales the height by _yNarrowscreenRatio instead.
		/// </summary>
		internal float GetAutoResizeScaleY()
		{
			if (!_autoResizeOn)
				return 1f;
			return _mwin._window._yNarrowscreenRatioForGUI;
		}

		internal void VirtualSizeChanged()
		{
		}

		/// <summary>
		/// Any custom texbut is destroyed first, so the window never draws both. If textures are
		/// not available, the stored id is left as it was.
		/// </summary>
		internal void SetBackTexButToDefault()
		{
			DestroyCustomTexBut();
			_hasCustomTexbut = false;

			if (_mwin == null || _mwin._textures == null)
				return;
			_info.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
			_backTexbutNum = _mwin._textures.GetStandardTexButNum(Textures.StdTex.WinBack);
		}

		internal void SetBackTexButToNone()
		{
			DestroyCustomTexBut();
			_hasCustomTexbut = false;

			_info.BackTexbutId = "MWIN_TEXBUT_NONE";
			_backTexbutNum = -1;
		}

		/// <summary>
		/// Two reserved ids select the default or no background. Any other id is looked up. For an
		/// unknown non-empty id the method returns false, but _backTexbutNum already holds the
		/// failed lookup result, so no background is drawn. An empty id passes the check whatever
		/// number comes back.
		/// </summary>
		internal bool SetBackTexButToTexBut(string texbutId)
		{
			// String.Is is an extension used for id comparison throughout this class.
			if (texbutId.Is("MWIN_TEXBUT_DEFAULT"))
				SetBackTexButToDefault();
			else if (texbutId.Is("MWIN_TEXBUT_NONE"))
				SetBackTexButToNone();
			else
			{
				if (_mwin == null || _mwin._textures == null)
					return false;
				_backTexbutNum = _mwin._textures.GetTexButNumFromID(texbutId);
				if (texbutId.HasContent() && _backTexbutNum < 0)
					return false;
				if (texbutId != _info.BackTexbutId)
					_info.BackTexbutId = texbutId;
			}
			return true;
		}

		/// <summary>
		/// Unlike the background default, the id is recorded even when textures are unavailable and
		/// the number is left unchanged.
		/// </summary>
		internal void SetTitleTexButToDefault()
		{
			_info.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
			if (_mwin == null || _mwin._textures == null)
				return;
				_titleTexbutNum = _mwin._textures.GetStandardTexButNum(Textures.StdTex.WinTitle);
		}

		internal void SetTitleTexButToNone()
		{
			_info.TitleTexbutId = "MWIN_TEXBUT_NONE";
			_titleTexbutNum = -1;
		}

		/// <summary>
		/// Same dispatch as SetBackTexButToTexBut, but for the title bar's texture button number.
		/// </summary>
		internal bool SetTitleTexButToTexBut(string texbutId)
		{
			if (texbutId.Is("MWIN_TEXBUT_DEFAULT"))
				SetTitleTexButToDefault();
			else if (texbutId.Is("MWIN_TEXBUT_NONE"))
				SetTitleTexButToNone();
			else
			{
				if (_mwin == null || _mwin._textures == null)
					return false;
				_titleTexbutNum = _mwin._textures.GetTexButNumFromID(texbutId);
				if (texbutId.HasContent() && _titleTexbutNum < 0)
					return false;
				if (texbutId != _info.TitleTexbutId)
					_info.TitleTexbutId = texbutId;
			}
			return true;
		}

		/// <summary>
		/// Maps a standard texture enum to its id and reuses the id path, so the reserved-id
		/// handling and _info update still apply.
		/// </summary>
		public bool SetBackTexButToStdTexBut(Textures.StdTex stdTexBut)
		{
			if (_mwin == null || _mwin._textures == null)
			{ Log.ErrorNotSetup(); return false; }
			return SetBackTexButToTexBut(_mwin._textures.GetStandardTexButID(stdTexBut));
		}

		/// <summary>
		/// Phones use the dedicated hide-button texture and other platforms the push-button one. An
		/// already-created hide button is switched to the same id so it changes at once.
		/// </summary>
		internal void SetHideTexButToDefault()
		{
			if (_mwin == null || _mwin._textures == null)
				return;
			_info.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
			Textures.StdTex texBut = Textures.StdTex.PushButton;
			if (Platform.IsPhone())
				texBut = Textures.StdTex.ButtonHide;
			_hideTexbutNum = _mwin._textures.GetStandardTexButNum(texBut);
			if (_hideButton != null)
				_hideButton.SetBackTexButToTexBut(_mwin._textures.GetStandardTexButID(texBut));
		}

		internal void SetHideTexButToNone()
		{
			_info.HideTexbutId = "MWIN_TEXBUT_NONE";
			_hideTexbutNum = -1;
			if (_hideButton != null) _hideButton.SetBackTexButToNone();
		}

		/// <summary>
		/// Unlike the back and title versions, the id is always stored and pushed to the live hide
		/// button after a successful lookup.
		/// </summary>
		internal bool SetHideTexButToTexBut(string texbutId)
		{
			if (texbutId.Is("MWIN_TEXBUT_DEFAULT"))
				SetHideTexButToDefault();
			else if (texbutId.Is("MWIN_TEXBUT_NONE"))
				SetHideTexButToNone();
			else
			{
				if (_mwin == null || _mwin._textures == null)
					return false;
				_hideTexbutNum = _mwin._textures.GetTexButNumFromID(texbutId);
				if (texbutId.HasContent() && _hideTexbutNum < 0)
					return false;
				_info.HideTexbutId = texbutId;
				if (_hideButton != null) _hideButton.SetBackTexButToTexBut(texbutId);
			}
			return true;
		}

		/// <summary>
		/// The extra button always defaults to the standard push-button texture and is updated in
		/// place if it exists.
		/// </summary>
		internal void SetExtraTexButToDefault()
		{
			if (_mwin == null || _mwin._textures == null)
				return;
			_info.ExtraTexbutId = "MWIN_TEXBUT_DEFAULT";
			_extraTexbutNum = _mwin._textures.GetStandardTexButNum(Textures.StdTex.PushButton);
			if (_extraButton != null) _extraButton.SetBackTexButToTexBut(
				_mwin._textures.GetStandardTexButID(Textures.StdTex.PushButton));
		}

		internal void SetExtraTexButToNone()
		{
			_info.ExtraTexbutId = "MWIN_TEXBUT_NONE";
			_extraTexbutNum = -1;
			if (_extraButton != null) _extraButton.SetBackTexButToNone();
		}

		/// <summary>
		/// Mirrors SetHideTexButToTexBut for the extra button.
		/// </summary>
		internal bool SetExtraTexButToTexBut(string texbutId)
		{
			if (texbutId.Is("MWIN_TEXBUT_DEFAULT"))
				SetExtraTexButToDefault();
			else if (texbutId.Is("MWIN_TEXBUT_NONE"))
				SetExtraTexButToNone();
			else
			{
				if (_mwin == null || _mwin._textures == null)
					return false;
				_extraTexbutNum = _mwin._textures.GetTexButNumFromID(texbutId);
				if (texbutId.HasContent() && _extraTexbutNum < 0)
					return false;
				_info.ExtraTexbutId = texbutId;
				if (_extraButton != null) _extraButton.SetBackTexButToTexBut(texbutId);
			}
			return true;
		}

		/// <summary>
		/// Clears the language token because UpdateExtraButtonText gives a token priority over
		/// plain text.
		/// </summary>
		internal void SetExtraButtonText(string text)
		{
			_info.ExtraButtonStr = text;
			_info.ExtraButtonLangToken = null;
			if (_extraButton != null)
			{
				UpdateExtraButtonText();
			}
		}

		/// <summary>
		/// Level 0 is normal size, 1 scales size and text by 0.8, 2 by 0.6, as applied in
		/// UpdateHideAndExtraButtons. forceExtra is true so the extra button is rebuilt with the
		/// new size.
		/// </summary>
		public void MakeExtraButtonSmaller(int smallerLevel = 1)
		{
			if (smallerLevel < 0 || smallerLevel > 2)
			{ Log.Error(Log.StandardError.BadParameters); return; }
			_extraButtonIsSmaller = smallerLevel;
			UpdateHideAndExtraButtons(false, true, true);
		}

		/// <summary>
		/// Switches the window to a custom background texture. The standard background is dropped
		/// (number -1, id "MWIN_TEXBUT_NONE") and previous custom textures are destroyed before the
		/// new state is filled. An empty asset name just clears the custom background and still
		/// reports success.
		/// </summary>
		internal bool SetBackTexButToCustom(
			Textures.State state, string assetName, bool HasAlpha, Texture.AlphaType alphaLoadType, byte blendType,
			float tu1, float tv1, float tu2, float tv2, float rm, float gm, float bm, float am)
		{
			_hasCustomTexbut = false;
			_backTexbutNum = -1;
			_info.BackTexbutId = "MWIN_TEXBUT_NONE";
			DestroyCustomTexBut();
			if (string.IsNullOrEmpty(assetName))
				return true;
			// All is stored in the Normal slot, so a single-state call fills one slot only.
			if (state == Textures.State.All)
				state = Textures.State.Normal;
			MWin.CustomTexButState s = _customTexbut.states[(int)state];
			s.assetName = assetName;
			s.hasAlpha = HasAlpha;
			s.alphaLoadType = alphaLoadType;
			s.blendType = blendType;
			s.TU1 = tu1;
			s.TV1 = tv1;
			s.TU2 = tu2;
			s.TV2 = tv2;
			s.rm = rm;
			s.gm = gm;
			s.bm = bm;
			s.am = am;
			_hasCustomTexbut = true;
			// Loading happens right away. On failure every custom texture is released and the
			// custom flag cleared, so the window draws no background.
			if (!CreateCustomTexBut())
			{
				DestroyCustomTexBut();
				_hasCustomTexbut = false;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Convenience overload: one texture for all states with colour multipliers of 1.
		/// </summary>
		internal bool SetBackTexButToCustom(
			string texFilename, bool HasAlpha, Texture.AlphaType alphaLoadType, byte blendType,
			float tu1, float tv1, float tu2, float tv2)
		{
			return SetBackTexButToCustom(
				Textures.State.All, texFilename, HasAlpha, alphaLoadType, blendType, tu1, tv1, tu2, tv2,
				1f, 1f, 1f, 1f);
		}

		/// <summary>
		/// Uses the whole texture (0,0 to 1,1).
		/// </summary>
		internal bool SetBackTexButToCustom(
			string texFilename, bool HasAlpha, Texture.AlphaType alphaLoadType, byte blendType)
		{
			return SetBackTexButToCustom(texFilename, HasAlpha, alphaLoadType, blendType, 0f, 0f, 1f, 1f);
		}

		/// <summary>
		/// Opaque, full texture, blend type 0.
		/// </summary>
		internal bool SetBackTexButToCustom(string texFilename)
		{
			return SetBackTexButToCustom(texFilename, false, Texture.AlphaType.AllFull, 0, 0f, 0f, 1f, 1f);
		}

		/// <summary>
		/// Like SetBackTexButToCustom, but with an already created Texture. With no asset name,
		/// CreateCustomTexBut neither releases nor reloads it. DestroyCustomTexBut does destroy it,
		/// so the window takes ownership of the texture passed in.
		/// </summary>
		internal bool SetBackTexButToCustomTexP(Textures.State state, Texture tex, bool HasAlpha, Texture.AlphaType alphaLoadType, byte blendType,
			float tu1, float tv1, float tu2, float tv2, float rm, float gm, float bm, float am)
		{
			_hasCustomTexbut = false;
			_backTexbutNum = -1;
			_info.BackTexbutId = "MWIN_TEXBUT_NONE";
			DestroyCustomTexBut();
			if (state == Textures.State.All)
				state = Textures.State.Normal;

			MWin.CustomTexButState s = _customTexbut.states[(int)state];
			s.assetName = null;
			s.tex = null;
			s.tex = tex;
			s.hasAlpha = HasAlpha;
			s.alphaLoadType = alphaLoadType;
			s.blendType = blendType;
			s.TU1 = tu1;
			s.TV1 = tv1;
			s.TU2 = tu2;
			s.TV2 = tv2;
			// Flags the common whole-texture case, for example 0,0,1,1, so drawing can skip
			// sub-rectangle handling.
			if (tu1 == 0f && tv1 == 0f && tu2 == 1f && tv2 == 1f)
				s.fullTcs = true; else s.fullTcs = false;
			s.rm = rm;
			s.gm = gm;
			s.bm = bm;
			s.am = am;
			_hasCustomTexbut = true;

			if (!CreateCustomTexBut())
			{
				DestroyCustomTexBut();
				_hasCustomTexbut = false;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Whole texture, opaque, white multipliers, Normal slot.
		/// </summary>
		internal bool SetBackTexButToCustomTexP(Texture tex)
		{
			return SetBackTexButToCustomTexP(Textures.State.All, tex, false, Texture.AlphaType.AllFull, 0,
				0f, 0f, 1f, 1f, 1f, 1f, 1f, 1f);
		}

		/// <summary>
		/// Reads slot 0 only, whichever state a single-state call stored into.
		/// </summary>
		internal string GetBackCustomTexButAssetName()
		{
			if (!_hasCustomTexbut)
				return null;
			return _customTexbut.states[0].assetName;
		}

		/// <summary>
		/// Rebuilds custom textures from their stored settings, for example after
		/// CreateGraphicsObjects. Textures loaded from an asset name are released and reloaded;
		/// textures passed in directly are left alone.
		/// </summary>
		private bool CreateCustomTexBut()
		{
			// Only textures loaded from an asset name are released here, as only those can be reloaded
			for (int s = 0; s < 4; s++)
				if (!string.IsNullOrEmpty(_customTexbut.states[s].assetName) && _customTexbut.states[s].tex != null)
				{
					_customTexbut.states[s].tex.Destroy();
					_customTexbut.states[s].tex = null;
				}
			// The release above still runs when custom mode is off, so disabled asset textures do
			// not stay loaded.
			if (!_hasCustomTexbut)
				return true;
			// we only destroy (not erase) custom tex structure
			for (int s = 0; s < 4; s++)
			{
				// Fields are changed through this reference, which assumes the state type is a
				// class; a struct copy would not write back to the array.
				MWin.CustomTexButState cs = _customTexbut.states[s];
				if (!string.IsNullOrEmpty(cs.assetName))
				{
					if (cs.tex == null)
						cs.tex = new Texture(_mwin._program, "Window - Custom");
					// On the first failed slot the custom flag is cleared and false returned. The
					// caller destroys any slots already loaded.
					if (!cs.tex.Load(cs.assetName, cs.hasAlpha, cs.alphaLoadType))
					{
						Log.Error("Could not load custom texture state " + s + "<" + cs.assetName + ">");
						_hasCustomTexbut = false;
						cs.tex = null;
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Destroys every slot's texture, including ones passed in directly, but keeps asset names
		/// and parameters so CreateCustomTexBut can rebuild them.
		/// </summary>
		private void DestroyCustomTexBut()
		{
			for (int s = 0; s < 4; s++)
				if (_customTexbut.states[s].tex != null)
				{
					_customTexbut.states[s].tex.Destroy();
					_customTexbut.states[s].tex = null;
				}
		}

		/// <summary>
		/// Continues after a failure so every group still gets its graphics objects; returns false
		/// if any step failed.
		/// </summary>
		internal bool CreateGraphicsObjects()
		{
			bool allGood = true;
			if (!CreateCustomTexBut()) allGood = false;
			foreach (Group g in _groups)
				if (!g.CreateGraphicsObjects()) allGood = false;
			return allGood;
		}

		/// <summary>
		/// Counterpart of CreateGraphicsObjects; also called by the finalizer.
		/// </summary>
		internal void DestroyGraphicsObjects()
		{
			DestroyCustomTexBut();
			foreach (Group g in _groups)
				g.DestroyGraphicsObjects();
		}

		internal Program.Layout GetScreenLayout()
		{
			return _windowScreenLayout;
		}

		/// <summary>
		/// MWin keeps one LayoutSettings per screen layout; this window reads the one for the
		/// layout it was built for.
		/// </summary>
		private MWin.LayoutSettings GetLayoutSettings()
		{
			return _mwin._layoutSettings[(int)_windowScreenLayout];
		}

		internal WindowType GetWindowType()
		{
			return _type;
		}

		/// <summary>
		/// The parent is notified so it can react to the new type.
		/// </summary>
		public void SetType(WindowType Type)
		{
			_type = Type;
			if (_parent != null)
				_parent.WindowsChanged();
		}

		/// <summary>
		/// Show(false) routes to Hide so deactivation happens too.
		/// </summary>
		public void Show(bool show = true)
		{
			if (!show)
			{ Hide(); return; }
			_shown = true;
			if (_parent != null)
				_parent.WindowsChanged();
		}

		/// <summary>
		/// Deactivates first so a hidden window is never left marked active.
		/// </summary>
		public void Hide()
		{
			Deactivate();
			_shown = false;
			if (_parent != null)
				_parent.WindowsChanged();
		}

		/// <summary>
		/// "MWIN_FONT_DEFAULT" maps to -1 and "MWIN_FONT_NONE" to -2 (no title text is drawn);
		/// anything else is looked up. Always returns true. The id is stored only on request; the
		/// constructor passes false because the id is already in _info.
		/// </summary>
		internal bool SetTitleFontFromFontID(string fontId, bool setTitleFontId = false)
		{
			if (fontId.Is("MWIN_FONT_DEFAULT"))
				_titleFontNum = -1;
			else if (fontId.Is("MWIN_FONT_NONE"))
				_titleFontNum = -2;
			else
				_titleFontNum = _mwin._fonts.GetFontNumFromID(fontId, true);
			if (setTitleFontId)
				_info.TitleFontId = fontId;
			return true;
		}

		public void SetTitleTextColour(float r, float g, float b, float a = 1f)
		{
			_titleTextColour.R = r;
			_titleTextColour.G = g;
			_titleTextColour.B = b;
			_titleTextColour.A = a;
		}

		public void SetTitleTextColour(ColourRGBA col)
		{
			_titleTextColour.CopyFrom(in col);
		}

		public void SetTitleTextScale(Vector2 scale)
		{
			_titleTextScale = scale;
		}

		public void SetTitleTextScale(float x, float y)
		{
			_titleTextScale = new Vector2(x, y);
		}

		public void SetTitleTextAlign(Font.TextAlign align)
		{
			_titleTextAlign = align;
		}

		/// <summary>
		/// A null argument turns tinting off but keeps the stored RGBA values.
		/// </summary>
		public void SetColour(ColourRGBA? col)
		{
			if (!col.HasValue)
			{ _hasColour = false; return; }
			_hasColour = true;
			_colour.CopyFrom(col.Value);
		}

		public void SetColour(float r, float g, float b, float a)
		{
			_hasColour = true;
			_colour.SetFrom(r, g, b, a);
		}

		/// <summary>
		/// A null argument turns tinting off and resets RGB to white, but alpha keeps its last
		/// value.
		/// </summary>
		public void SetColour(ColourRGB? col)
		{
			if (!col.HasValue)
			{ _hasColour = false; _colour.R = 1f; _colour.G = 1f; _colour.B = 1f; return; }
			_hasColour = true;
			_colour.CopyFrom(col.Value);
		}

		/// <summary>
		/// Transparency 1 with tinting off only writes alpha and leaves tinting off. Any other
		/// value turns tinting on, so the stored RGB becomes active too. Example: after
		/// construction the colour is white, so SetTransparency(0.5f) draws white at half alpha.
		/// </summary>
		public void SetTransparency(float trans)
		{
			// for compatibility with other engine versions, do not allow both color and alpha change
			if (trans == 1.0f && !_hasColour)
				_colour.A = 1.0f;
			else
			{
				_hasColour = true;
				_colour.A = trans;
			}
		}

		/// <summary>
		/// Always returns a new copy, so callers cannot change the window's colour through it.
		/// </summary>
		public ColourRGBA GetColour()
		{
			if (!_hasColour)
				return new ColourRGBA(1f, 1f, 1f, 1f);
			return new ColourRGBA(_colour);
		}

		public float GetTransparency()
		{
			if (!_hasColour)
				return 1f;
			return _colour.A;
		}

		/// <summary>
		/// Main entry for moving and resizing. Width and height are clamped to at least 1. With a
		/// title bar, y is pushed down to the bar height so the bar stays on screen; example: bar
		/// height 30 and y 10 give y 30.
		/// </summary>
		internal void SetOrigPos(float x, float y, float w, float h)
		{
			if (w < 1.0f) w = 1f;
		    if (_info.HasTitleBar && y < GetTitleBarHeight()) y = GetTitleBarHeight();
			if (h < 1.0f) h = 1f;

			float virtualWidth, virtualHeight;
			GetVirtualSize(out virtualWidth, out virtualHeight, false);
		    
			_origArea.W = w;
		    _origArea.H = h;

		    // Example: W 200 with widescreen ratio 1.2 gives an actual width of 240. The size is
		    // set before the position because the position conversion uses the new width and
		    // height.
		    if (_autoResizeOn)
		    {
			    _actualArea.W = _origArea.W * _mwin._window._xWidescreenRatio;
			    _actualArea.H = _origArea.H * _mwin._window._yNarrowscreenRatio;
		    }
		    else
		    {
			    _actualArea.W = _origArea.W;
			    _actualArea.H = _origArea.H;
		    }
		    // The two-argument overload sets the position, refreshes the title bar and updates
		    // button areas.
		    SetOrigPos(x, y);

			// Each button re-applies its own original area so its actual area follows the new
			// window size, not just the new position.
			foreach (Group g in _groups)
				foreach (Button b in g._buttons)
					b.SetOrigPos(b._origArea.X, b._origArea.Y, b._origArea.W, b._origArea.H);
		}

		/// <summary>
		/// Position-only path. Unlike the four-argument overload, x and y are not clamped here.
		/// </summary>
		internal void SetOrigPos(float x, float y)
		{
			_origArea.X = x;
			_origArea.Y = y;

			// With auto-resize, MWin converts the virtual position using the window's original
			// size.
			if (_autoResizeOn)
			{
				// We need actual new width and height to calculate actual pos - store temps
				_actualArea.X = _mwin.ApplyWidescreenRatioToXPos(_origArea.X, _origArea.W);
				_actualArea.Y = _mwin.ApplyNarrowscreenRatioToYPos(_origArea.Y, _origArea.H);
			}
			else
			{
				_actualArea.X = _origArea.X;
				_actualArea.Y = _origArea.Y;
			}
			// Refreshes _touchingTop and _touchingBottom from the new original area before they
			// are tested below.
			UpdateTitleBar();

			// A window placed flush under the title bar in virtual units may land elsewhere after
			// scaling, so its actual top is snapped to the scaled bar height. Example: bar 30, GUI
			// ratio 1.2, scaled height 36. If it also touched the bottom, its height is stretched
			// to 480 - 36 = 444.
			if (_info.HasTitleBar && _touchingTop && _actualArea.Y != GetTitleBarHeight())
			{
				if (_touchingBottom)
				{
					_actualArea.Y = GetTitleBarHeight();
					_actualArea.H = 480f - _actualArea.Y;
				}
				else
					_actualArea.Y = GetTitleBarHeight();
			}
			// The button areas depend on the window's actual position, so they are recomputed
			// after any snapping.
			foreach (Group g in _groups)
				g.UpdateButtonsActualAreas();
			// Called again because the snap may have changed the actual area that the title areas
			// and scrollbars are built from.
			UpdateTitleBar();
		}

		internal void SetOrigPos(Vector2 pos)
		{
			SetOrigPos(pos.X, pos.Y);
		}

		public void SetOrigArea(Dimension area)
		{
			SetOrigPos(area.X, area.Y, area.W, area.H);
		}

		public void SetOrigSize(Size size)
		{
			SetOrigPos(_origArea.X, _origArea.Y, size.W, size.H);
		}

		public void SetOrigSize(ISize size)
		{
			SetOrigPos(_origArea.X, _origArea.Y, size.W, size.H);
		}

		/// <summary>
		/// Re-applies the current original position, for example after the scaling ratios change.
		/// </summary>
		internal void SetOrigPos()
		{
			SetOrigPos(_origArea.X, _origArea.Y);
		}

		internal void GetOrigPos(out float x, out float y, out float w, out float h)
		{
			x = _origArea.X;
			y = _origArea.Y;
			w = _origArea.W;
			h = _origArea.H;
		}

		internal void GetOrigArea(out Dimension area)
		{
			area = new Dimension(_origArea);
		}
		       
		internal Dimension GetOrigAreaCopy()
		{
			return new Dimension(_origArea);
		}

		/// <summary>
		/// X and Y go through the two-argument SetOrigPos, so they are not clamped; W and H go
		/// through SetOrigSize, which clamps.
		/// </summary>
		public float X
		{
			get { return _origArea.X; }
			set { SetOrigPos(value, _origArea.Y); }
		}

		public float Y
		{
			get { return _origArea.Y; }
			set { SetOrigPos(_origArea.X, value); }
		}

		/// <summary>
		/// W and H setters keep the current position and clamp the new size to at least 1.
		/// </summary>
		public float W
		{
			get { return _origArea.W; }
			set { SetOrigSize(new Size(value, _origArea.H)); }
		}

		public float H
		{
			get { return _origArea.H; }
			set { SetOrigSize(new Size(_origArea.W, value)); }
		}

		public float X1
		{
			get { return X; }
			set { X = value; }
		}

		public float Y1
		{
			get { return Y; }
			set { Y = value; }
		}

		/// <summary>
		/// The X2 and Y2 setters keep the size and move the window. Example: W 100 and X2 = 300
		/// give X 200.
		/// </summary>
		public float X2
		{
			get { return X + W; }
			set { X = value - W; }
		}

		public float Y2
		{
			get { return Y + H; }
			set { Y = value - H; }
		}

		/// <summary>
		/// Centre setters keep the size. Example: W 100 and XCenter = 320 give X 270.
		/// </summary>
		public float XCenter
		{
			get { return X + W / 2f; }
			set { X = value - W / 2f; }
		}

		public float YCenter
		{
			get { return Y + H / 2f; }
			set { Y = value - H / 2f; }
		}

		/// <summary>
		/// Read-only views of the scaled screen-space area; they change only through the orig
		/// setters or a drag.
		/// </summary>
		public float AX
		{
			get { return _actualArea.X; }
		}

		public float AY
		{
			get { return _actualArea.Y; }
		}

		public float AW
		{
			get { return _actualArea.W; }
		}

		public float AH
		{
			get { return _actualArea.H; }
		}

		public float AX1
		{
			get { return AX; }
		}

		public float AY1
		{
			get { return AY; }
		}

		public float AX2
		{
			get { return AX + AW; }
		}

		public float AY2
		{
			get { return AY + AH; }
		}

		public float AXCenter
		{
			get { return AX + AW / 2f; }
		}

		public float AYCenter
		{
			get { return AY + AH / 2f; }
		}

		internal Dimension GetActualAreaCopy()
		{
			return new Dimension(_actualArea);
		}

		/// <summary>
		/// Returns MWin's screen size for this window's layout.
		/// </summary>
		internal void GetVirtualSize(out float width, out float height, bool includeScrollbars = true)
		{
			width = _mwin._screenSizes[(int)_windowScreenLayout].X;
			height = _mwin._screenSizes[(int)_windowScreenLayout].Y;
		}

		/// <summary>
		/// Returns the current content scroll offset, which is minus the scrollbar position on the
		/// scrolled axis.
		/// </summary>
		internal Vector2 GetVirtualPos()
		{
			return _extraPos;
		}

		public bool HasTitleBar()
		{
			return _info.HasTitleBar;
		}

		/// <summary>
		/// Layout bar height, scaled by the GUI narrowscreen ratio when auto-resize is on. Example:
		/// 30 with ratio 1.2 gives 36. A ratio of exactly 1 returns the unscaled value directly.
		/// </summary>
		public float GetTitleBarHeight()
		{
			if (!_autoResizeOn || _mwin._window._yNarrowscreenRatioForGUI == 1f)
				return GetLayoutSettings().TitleBarHeight;
			return GetLayoutSettings().TitleBarHeight * _mwin._window._yNarrowscreenRatioForGUI;
		}

		public float GetTitleBarHeightIfPresent()
		{
			if (!_info.HasTitleBar)
				return 0f;
			return GetTitleBarHeight();
		}

		/// <summary>
		/// Clamps the original area against the program window's virtual size. Left and top are
		/// fixed first, then right and bottom, so a window wider than the screen ends up with a
		/// negative X; example: W 700 on 640 gives X -60. Returns true only when it moved the
		/// window.
		/// </summary>
		public bool EnsureOnScreen()
		{
			bool ror = false;
			Dimension area;
			GetOrigArea(out area);
			if (area.X < 0)
			{
				area.X = 0;
				ror = true;
			}
			if (area.Y < 0)
			{
				area.Y = 0;
				ror = true;
			}
			if (area.X + area.W > _mwin._program._window.VirtualSize.W)
			{
				area.X = _mwin._program._window.VirtualSize.W - area.W;
				ror = true;
			}
			if (area.Y + area.H > _mwin._program._window.VirtualSize.H)
			{
				area.Y = _mwin._program._window.VirtualSize.H - area.H;
				ror = true;
			}
			if (!ror)
				return false;
			SetOrigArea(area);
			return true;
		}

		/// <summary>
		/// Re-runs the full SetOrigPos path from the current original area, rebuilding the actual
		/// area from the present ratios.
		/// </summary>
		public void UpdateActualArea()
		{
			SetOrigArea(GetOrigAreaCopy());
		}

		/// <summary>
		/// Rebuilds title bar geometry from the actual width and, unless internalCall is set,
		/// repositions the hide and extra buttons. A zero or negative bar height turns the bar off
		/// with an error and reruns once through the no-bar branch. Scrollbar geometry is rebuilt
		/// at the end in both cases.
		/// </summary>
		internal void UpdateTitleBar(bool internalCall = false)
		{
			if (_info.HasTitleBar)
			{
				MWin.LayoutSettings ls = GetLayoutSettings();
				if (GetTitleBarHeight() <= 0.0f)
				{
					Log.Error("Title bar height not set.");
					_info.HasTitleBar = false;
					UpdateTitleBar(internalCall);
					return;
				}

				// These will be used to ensure it stays wide enough etc.
				_touchingTop = ((_origArea.Y == GetLayoutSettings().TitleBarHeight));
				// 480 is treated as the bottom of the virtual screen here and in SetOrigPos,
				// MakeFullScreen and MakeFullHeight.
				_touchingBottom = ((_origArea.Y + _origArea.H) == 480f);

				// The bar sits above the window body: Y is minus the bar height and the width
				// matches the actual width.
				_titleBgArea.SetFrom(0f, -GetTitleBarHeight(), _actualArea.W, GetTitleBarHeight());
				_titleTextArea.CopyFrom(_titleBgArea);
				if (_info.HasHideButton || _info.HasExtraButton)
				{
					// One button slot is the layout's button width plus its horizontal margin.
					// Left-aligned text with its only button on the right loses one slot of width.
					// Right-aligned text with its only button on the left is shifted and shortened
					// by one slot. Every other case, including two buttons or centred text, loses
					// a slot on both sides.
					if ((_titleTextAlign == Font.TextAlign.Left &&
						((!_info.HasExtraButton && ls.TitleHideButtonOnRight) ||
						(!_info.HasHideButton && !ls.TitleHideButtonOnRight))))
					{
						_titleTextArea.W -= ls.TitleHideButtonSize.X + ls.TitleHideButtonMargins.X;
					}
					else if (_titleTextAlign == Font.TextAlign.Right &&
						((!_info.HasExtraButton && !ls.TitleHideButtonOnRight) ||
						(!_info.HasHideButton && ls.TitleHideButtonOnRight)))
					{
						_titleTextArea.W -= ls.TitleHideButtonSize.X + ls.TitleHideButtonMargins.X;
						_titleTextArea.X += ls.TitleHideButtonSize.X + ls.TitleHideButtonMargins.X;
					}
					else
					{
						// Example: slot 24 + 4 = 28 and bar width 300 give a text area at X 28
						// with width 244.
						_titleTextArea.W -= (ls.TitleHideButtonSize.X + ls.TitleHideButtonMargins.X) * 2;
						_titleTextArea.X += ls.TitleHideButtonSize.X + ls.TitleHideButtonMargins.X;
					}
				}
				
				_mainArea.SetFrom(0f, 0f, _actualArea.W, _actualArea.H);

				// UpdateHideAndExtraButtons can lead back here through the buttons' own updates;
				// internalCall lets callers skip that step.
				if (!internalCall)
					UpdateHideAndExtraButtons(false, false, true);
			}
			else
			{
				_titleBgArea.SetZero();
				_titleTextArea.SetZero();
				_mainArea.SetFrom(0f, 0f, _actualArea.W, _actualArea.H);
			}
			// If the area changes, update the extra display area
			UpdateExtraSizeInfo();
		}

		/// <summary>
		/// Creates, positions and labels the title bar buttons. References to disabled buttons are
		/// dropped. forceHide and forceExtra drop existing buttons so they are rebuilt, for example
		/// after a texture or size change. With neither button enabled, or no groups, both
		/// references are cleared.
		/// </summary>
		internal void UpdateHideAndExtraButtons(bool forceHide, bool forceExtra, bool internalCall)
		{
			if ((_info.HasHideButton || _info.HasExtraButton) && _groups.Count > 0)
			{
				if (!_info.HasHideButton)
					_hideButton = null;
				if (!_info.HasExtraButton)
					_extraButton = null;

				MWin.LayoutSettings ls = GetLayoutSettings();

				// Default position

				float x;
				// The variable named y holds the button width (the layout's
				// TitleHideButtonSize.X). x is the hide button's X and x2 the extra button's X on
				// the opposite side.
				float y = ls.TitleHideButtonSize.X;
				float x2;
				if (ls.TitleHideButtonOnRight)
				{
					x = _origArea.W - ls.TitleHideButtonMargins.X - y;
					x2 = ls.TitleHideButtonMargins.X;
				}
				else
				{
					x = ls.TitleHideButtonMargins.X;
					x2 = _origArea.W - ls.TitleHideButtonMargins.X - y;
				}

				// The height is capped at the bar height minus 4. Example: bar 30 and button
				// height 28 give 26.
				float y2 = ls.TitleHideButtonSize.Y;
				if (y2 >= GetTitleBarHeight() - 4f)
					y2 = GetTitleBarHeight() - 4f;

				// Centres the button vertically inside the bar, which lies at negative Y, then
				// adds the layout's vertical margin. Example: bar 30 and height 24 give -15 - 12 +
				// margin = -27 + margin.
				float y3 = -(GetTitleBarHeight() / 2f) + -(y2 / 2f) + ls.TitleHideButtonMargins.Y;

				if (forceHide && _hideButton != null) _hideButton = null;
				if (forceExtra && _extraButton != null) _extraButton = null;

				// Hide button
				if (_info.HasHideButton && _hideButton == null)
				{
					// An unset texture id falls back to the default texture before the button is
					// built.
					if (string.IsNullOrEmpty(_info.HideTexbutId))
						SetHideTexButToDefault();
					_hideButton = null;
					// Title buttons are created in group 0 with the TitleBarButton type.
					_hideButton = new Button(_mwin, "STD_HIDE", _groups[0], Button.ButtonType.TitleBarButton, _info.HideTexbutId, null,
						x, y3, y, y2);
					SetHideTexButToTexBut(_info.HideTexbutId);
				}

				// Extra button
				if (_info.HasExtraButton && _extraButton == null)
				{
					if (string.IsNullOrEmpty(_info.ExtraTexbutId))
						SetExtraTexButToDefault();
					_extraButton = null;
					_extraButton = new Button(_mwin, "STD_EXTRA", _groups[0], Button.ButtonType.TitleBarButton, _info.ExtraTexbutId, null,
						x2, y3, y, y2);
					SetExtraTexButToTexBut(_info.ExtraTexbutId);
				}
				
				if (_hideButton != null)
				{
					// Subtracting _extraPos.Y cancels the vertical scroll offset, as
					// UpdateExtraPos does, so the button stays on the title bar while content
					// scrolls.
					_hideButton.SetOrigPos(x, y3 - _extraPos.Y, y, y2);
					_hideButton.SetFont(_info.TitleFontId);
					_hideButton.SetTextColour(_titleTextColour);
					float extraScaleF;
					// Button text is the title scale times 0.9 on mobile or 0.8 elsewhere.
					if (Platform.IsMobile())
						extraScaleF = 0.9f;
					else
						extraScaleF = 0.8f;
					_hideButton.SetTextScale(_titleTextScale.X * extraScaleF, _titleTextScale.Y * extraScaleF);
					// The hide button will be updated when text and font scales are updated
					if (_info.HideButtonLangToken.HasContent())
					{
						// A language token is tried first. If it cannot be set, the plain string
						// is used, or the text is cleared when there is none.
						if (!_hideButton.SetTextLanguageToken(_info.HideButtonLangToken))
						{
							if (_info.HideButtonStr.HasContent())
								_hideButton.SetText(_info.HideButtonStr);
							else
								_hideButton.ClearText();
						}
					}
					else if (_info.HideButtonStr.HasContent())
						_hideButton.SetText(_info.HideButtonStr);
					else
						_hideButton.ClearText();
				}

				if (_extraButton != null)
				{
					float extraScaleF;
					if (Platform.IsMobile())
						extraScaleF = 0.9f;
					else
						extraScaleF = 0.8f;
					float sizeScaleF = 1f;
					// Level 1 on desktop gives text 0.8 x 0.8 = 0.64 of the title scale and size
					// 0.8; level 2 gives 0.48 and 0.6.
					if (_extraButtonIsSmaller == 1)
					{ extraScaleF *= 0.8f; sizeScaleF *= 0.8f; }
					else if (_extraButtonIsSmaller == 2)
					{ extraScaleF *= 0.6f; sizeScaleF *= 0.6f; }

					if (sizeScaleF == 1f)
						_extraButton.SetOrigPos(x2, y3 - _extraPos.Y, y, y2);
					else
					{
						// For a shrunken button, y1 is the full-size button's right edge and y2B
						// its vertical centre. The small button is placed right-aligned to that
						// edge minus the margin and centred vertically. Example: x2 4, width 24,
						// margin 4, level 1: scaled width 19.2, X = 28 - 19.2 - 4 = 4.8.
						float y1 = x2 + y;
						float y2B = y3 - _extraPos.Y + y2 / 2;
						float scaledW = y * sizeScaleF;
						float scaledH = y2 * sizeScaleF;
						_extraButton.SetOrigPos(y1 - scaledW - ls.TitleHideButtonMargins.X, y2B - scaledH / 2, scaledW, scaledH);
					}
					_extraButton.SetFont(_info.TitleFontId);
					_extraButton.SetTextColour(_titleTextColour);
					_extraButton.SetTextScale(_titleTextScale.X * extraScaleF, _titleTextScale.Y * extraScaleF);
					UpdateExtraButtonText();
				}
			}
			else
			{
				_hideButton = null;
				_extraButton = null;
			}
		}

		/// <summary>
		/// A language token beats the plain string; with neither, the text is cleared. Unlike the
		/// hide button, there is no fallback to the string when the token cannot be set.
		/// </summary>
		private void UpdateExtraButtonText()
		{
			if (_extraButton == null)
			{ Log.ErrorDoesNotExist(); return; }
			if (_info.ExtraButtonLangToken.HasContent())
				_extraButton.SetTextLanguageToken(_info.ExtraButtonLangToken);
			else if (_info.ExtraButtonStr.HasContent())
				_extraButton.SetText(_info.ExtraButtonStr);
			else
				_extraButton.ClearText();
		}

		/// <summary>
		/// Used by HandleButtonPressed when the hide button is released over itself; without it the
		/// press goes to the collection controller.
		/// </summary>
		internal void SetHideButtonCallback(Button.CallbackWindow cb)
		{
			_hideButtonCB = cb;
		}

		internal void SetExtraButtonCallback(Button.CallbackWindow cb)
		{
			_extraButtonCB = cb;
		}

		/// <summary>
		/// Both force flags are passed, so both title buttons are rebuilt from _info.
		/// </summary>
		internal void ShowHideButton(bool show = true)
		{
			if (!show)
			{
				HideHideButton();
				return;
			}
			_info.HasHideButton = true;
			UpdateHideAndExtraButtons(true, true, true);
		}

		internal void HideHideButton()
		{
			_info.HasHideButton = false;
			UpdateHideAndExtraButtons(true, true, true);
		}

		internal void ShowExtraButton(bool show = true)
		{
			if (!show)
			{
				HideExtraButton();
				return;
			}
			_info.HasExtraButton = true;
			UpdateHideAndExtraButtons(true, true, true);
		}

		internal void HideExtraButton()
		{
			_info.HasExtraButton = false;
			UpdateHideAndExtraButtons(true, true, true);
		}

		/// <summary>
		/// Every button's actual area is recomputed so the new cropping rule takes effect at once.
		/// </summary>
		internal void UseWindowMarginsForCroppingButtons(bool useMargins)
		{
			_useWindowMargins = useMargins;
			foreach (Group g in _groups)
				g.UpdateButtonsActualAreas();
		}

		/// <summary>
		/// Plain text replaces any language token; the token number is reset so Render uses
		/// _titleText.
		/// </summary>
		internal void SetTitleText(string text)
		{
			_info.TitleStr = text;
			_info.TitleLangToken = null;
			_titleLangTokenNum = -1;
			_titleText = new TextContainer(text);
		}

		/// <summary>
		/// Render draws Languages.GetString for the token number whenever it is zero or more, ahead
		/// of the plain title text.
		/// </summary>
		internal void SetTitleLangToken(string token)
		{
			if (string.IsNullOrEmpty(token))
			{
				_info.TitleLangToken = null;
				_titleLangTokenNum = -1;
				return;
			}
			_info.TitleLangToken = token;
			if (!string.IsNullOrEmpty(token))
				_titleLangTokenNum = Languages.GetTokenNumForToken(_info.TitleLangToken);
			else
				_titleLangTokenNum = -1;
		}

		/// <summary>
		/// Re-resolves the title token's number and passes the language change to both title
		/// buttons and every group.
		/// </summary>
		internal void NewLanguageSet()
		{
			if (_info.TitleLangToken.HasContent())
				SetTitleLangToken(_info.TitleLangToken);
			if (_hideButton != null)
				_hideButton.NewLanguageSet();
			if (_extraButton != null)
				_extraButton.NewLanguageSet();
			foreach (Group g in _groups)
				g.NewLanguageSet();
		}

		/// <summary>
		/// Only for mobile in landscape. Each button's base text scale is multiplied by
		/// height/width on X and width/height on Y. Example: virtual 640x480 gives x times 0.75 and
		/// y times about 1.33.
		/// </summary>
		internal void AdjustWindowButtonsTextScalesForOrientation()
		{
			if (!Platform.IsMobile())
				return;
			if (_mwin._program.GetOrientationAlt() == Program.Orientation.Portrait ||
				_mwin._program.GetOrientationAlt() == Program.Orientation.PortraitUpsideDown)
				return;
			foreach (Group g in _groups)
				foreach (Button b in g._buttons)
				{
					float x, y;
					b.GetTextScaleNoOrientation(out x, out y);
					x = x * _mwin._program._window.VirtualSize.H / _mwin._program._window.VirtualSize.W;
					y = y * _mwin._program._window.VirtualSize.W / _mwin._program._window.VirtualSize.H;
					b.SetTextScale(x, y);
				}
		}

		/// <summary>
		/// Fills the 640x480 area below the title bar. Example: bar 30 gives (0, 30, 640, 450),
		/// which makes the window touch both the top and the bottom.
		/// </summary>
		public void MakeFullScreen()
		{
			SetOrigArea(new Dimension(0, GetTitleBarHeight(), 640f, 480f - GetTitleBarHeight()));
		}

		/// <summary>
		/// Keeps X and width and stretches from under the title bar to 480.
		/// </summary>
		public void MakeFullHeight()
		{
			SetOrigArea(new Dimension(
				GetOrigAreaCopy().X,
				GetTitleBarHeight(),
				GetOrigAreaCopy().W,
				480f - GetTitleBarHeight()));
		}

		public void SetKeyDownCB(MWIN_WINDOW_KEY_DOWN_CB keyDownCb)
		{
			_keyDownCB = keyDownCb;
		}

		/// <summary>
		/// Resets the bounce cycle so the next BounceButtons call starts again from the first
		/// button.
		/// </summary>
		internal void ButtonsChanged()
		{
			_bouncingButton = null;
			_bounceTrav = 0f;
		}

		/// <summary>
		/// Animates one eligible button at a time and returns true when nothing is bouncing.
		/// Progress grows by half the frame time per call, so each button bounces for 2 seconds; at
		/// 60 fps that is 120 calls. The next button is eligible only if it should bounce, is
		/// shown, enabled and a tab stop.
		/// </summary>
		internal bool BounceButtons()
		{
			if (!_allowBouncingButtons)
				return true;
			// With no current button, progress is set to 1 so the block below picks the first
			// button on this same call.
			if (_bouncingButton == null)
				_bounceTrav = 1f;
			_bounceTrav += 0.5f * _mwin._program._fpsInverse;
			if (_bounceTrav >= 1f)
			{
				if (_bouncingButton != null) _bouncingButton.SetBounceVar(0f);
				if (_bouncingButton == null)
					_bouncingButton = GetFirstGroup().GetFirstButton();
				else
					_bouncingButton = _bouncingButton.GetNextButton();
				// Reaching the end of the buttons returns true with no current button, so the next
				// call starts a new cycle from the first button.
				if (_bouncingButton == null)
					return true;
				while (true)
				{
					if (_bouncingButton == null)
						return true;
					if (_bouncingButton.ShouldBounce() && _bouncingButton.IsShown() && _bouncingButton.IsEnabled() && _bouncingButton.IsATabStop())
						break;
					_bouncingButton = _bouncingButton.GetNextButton();
				}
				_bounceTrav = 0f;
			}
			if (_bouncingButton != null) _bouncingButton.SetBounceVar(_bounceTrav);
			return false;
		}

		/// <summary>
		/// Returns true when something consumed the tick. On mobile, a kinetic scroller movement
		/// updates the matching scroll position and returns early, so groups skip that frame. A
		/// scroller that reports activity also stops the group ticks.
		/// </summary>
		internal bool Tick()
		{
			if (!_shown)
				return false;
			_hideButton?.SetActiveFrameIfNeeded();
			_extraButton?.SetActiveFrameIfNeeded();
			if (_scroller != null && _scroller.IsOn() && Platform.IsMobile())
			{
				for (int axis = 0; axis < 2; axis++)
				{
					if (_scroller.IsAxisOn(axis))
					{
						float newSbPos;
						if (axis == 0)
							newSbPos = _scroller.GetCurrentXPos();
						else
							newSbPos = _scroller.GetCurrentYPos();
						// UpdateExtraPos is told not to push the position back to the scroller,
						// because the value just came from it.
						if (newSbPos != _extraSizeInfo[axis].SbPos)
						{
							_extraSizeInfo[axis].SbPos = newSbPos;
							UpdateExtraPos(axis, false);
							_scroller.Tick();
							return true;
						}
					}
				}
				// Process scroller initially - this way buttons are more likely to be dragged off
				if (_scroller.Tick())
					return true;
			}
			// Every group is ticked even after one returns true; the result only reports that at
			// least one did.
			bool ret = false;
			foreach (Group g in _groups)
				if (g.Tick())
					if (!ret)
						ret = true;
			return ret;
		}

		internal void InactiveTick()
		{
			if (!_shown)
				return;
			foreach (Group g in _groups)
				g.InactiveTick();
		}

		/// <summary>
		/// Always returns true. Order matters: title bar, title text, title buttons, background,
		/// scrollbars, then groups, so later items draw over earlier ones. An active window uses
		/// the High texture state and an inactive one Normal.
		/// </summary>
		internal bool Render()
		{
			if (!_created || _parent == null)
				return true;   // destroyed
			if (_mwin == null || _mwin._textures == null) return true;    // destroyed
			if (!_shown)
				return true;

			MWin.LayoutSettings ls = GetLayoutSettings();

			Textures.State texState;
			if (_active)
				texState = Textures.State.High;
			else
				texState = Textures.State.Normal;

			// Null means untinted; texture calls then use their own colour.
			ColourRGBA? lastColour = null;
			if (_hasColour)
				lastColour = _colour;
		
			// Draw Title bar textures

			if (_info.HasTitleBar)
			{
				_mwin._textures.DrawTextureButton(_titleTexbutNum, texState,
					_actualArea.X + _titleBgArea.X, _actualArea.Y + _titleBgArea.Y,
					_titleBgArea.W, _titleBgArea.H, lastColour);

				// Draw the title text for the titlebar
				if (_titleText.HasContent() || _titleLangTokenNum >= 0)
				{
					// -2 is the no-title-text font setting.
					if (_titleFontNum != -2)
					{
						UpdateTitleFontColourAndScale();
						_mwin.RenderText(_titleFontNum, _titleTextAlign,
							(ls.TitleTextSideMargin), _actualArea.X + _titleTextArea.X, _actualArea.Y + _titleTextArea.Y,
							_titleTextArea.W, _titleTextArea.H, null,
							_titleLangTokenNum >= 0 ? Languages.GetString(_titleLangTokenNum) : _titleText, _active, true, true);
					}
				}

				// Draw this Window's hide and extra buttons
				if (_hideButton != null && _hideButton.IsShown())
				{
					// The Pressed override lasts only for this draw, so the button's own state is
					// untouched afterwards.
					if (_hideButtonPressed)
						_hideButton.SetOverrideRenderState(Textures.State.Pressed);
					_hideButton.RenderNoPrepare();
					if (_hideButtonPressed)
						_hideButton.SetOverrideRenderState(null);
				}

				if (_extraButton != null && _extraButton.IsShown())
				{
					if (_extraButtonPressed)
						_extraButton.SetOverrideRenderState(Textures.State.Pressed);
					_extraButton.RenderNoPrepare();
					if (_extraButtonPressed)
						_extraButton.SetOverrideRenderState(null);
				}
			}

			// Draw Window textures
			if (_backTexbutNum >= 0)
			{
				// With a vertical scrollbar the background is narrowed by the bar width.
				// Otherwise, with a horizontal one, it is shortened by the bar height. When both
				// are on, only the width is reduced.
				if (_extraSize[1] > 0f)
					_mwin._textures.DrawTextureButton(_backTexbutNum, texState,
						_actualArea.X, _actualArea.Y, _actualArea.W - ls.WindowScrollVertBackW, _actualArea.H, lastColour);
				else if (_extraSize[0] > 0f)
					_mwin._textures.DrawTextureButton(_backTexbutNum, texState,
						_actualArea.X, _actualArea.Y, _actualArea.W, _actualArea.H - ls.WindowScrollHorzBackH, lastColour);
				else
					_mwin._textures.DrawTextureButton(_backTexbutNum, texState, _actualArea, lastColour);
			}
			// Scrollbar pieces always use the Normal state, so they do not light up with the
			// window.
			if (_extraSizeSet)
			{
				// Always draw in normal state
				if (_extraSize[0] > 0f)
				{
					_mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.ScrollBack), Textures.State.Normal,
						_extraSizeInfo[0].SbBack, lastColour);
					_mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.ScrollButton), Textures.State.Normal,
						_extraSizeInfo[0].SbButton, lastColour);
				}
				if (_extraSize[1] > 0f)
				{
					_mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.VScrollBack), Textures.State.Normal,
						_extraSizeInfo[1].SbBack, lastColour);
					_mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.VScrollButton), Textures.State.Normal,
						_extraSizeInfo[1].SbButton, lastColour);
				}
			}

			// Draw widgets
			foreach (Group g in _groups)
				g.Render();

			return true;
		}

		/// <summary>
		/// Prepares the shared font for the title text just before Render draws it. With tinting
		/// on, each channel is multiplied. Example: title white with tint (1, 0.5, 0.5, 0.8) draws
		/// as (1, 0.5, 0.5, 0.8).
		/// </summary>
		private void UpdateTitleFontColourAndScale()
		{
			if (_titleFontNum < -1)
				return;
			Font f;
			if (_titleFontNum == -1)
				f = _mwin._fonts.GetStandardFont(true);
			else
				f = _mwin._fonts.GetUserFont(_titleFontNum);
			if (f == null)
				return;
			MWin.LayoutSettings ls = GetLayoutSettings();
			SetFontScale(f, ls.FontScale, _titleTextScale);
			if (_hasColour)
				f.SetColour(
					_titleTextColour.R * _colour.R,
					_titleTextColour.G * _colour.G,
					_titleTextColour.B * _colour.B,
					_titleTextColour.A * _colour.A);
			else
				f.SetColour(_titleTextColour);

			// Runs on every title render, so the title buttons' positions, font, colour and text
			// are refreshed each frame.
			UpdateHideAndExtraButtons(false, false, true);
		}

		/// <summary>
		/// Auto-resize windows use the widescreen-aware scale so text matches the scaled layout.
		/// </summary>
		public void SetFontScale(Font fd, float sx, float sy)
		{
			if (fd == null)
				return;
			if (_autoResizeOn)
				fd.SetScaleIncWidescreen(sx, sy);
			else
				fd.SetScale(sx, sy);
		}
		
		public void SetFontScale(Font fd, in Vector2 v)
		{
			if (fd == null)
				return;
			if (_autoResizeOn)
				fd.SetScaleIncWidescreen(v);
			else
				fd.SetScale(v);
		}

		/// <summary>
		/// The multiplier applies only when both parts are positive; example: (2, 0) is ignored and
		/// sx, sy are used unchanged.
		/// </summary>
		public void SetFontScale(Font fd, in Vector2 scaleMult, float sx, float sy)
		{
			if (fd == null)
				return;
			if (scaleMult.X > 0f && scaleMult.Y > 0f)
				SetFontScale(fd, sx * scaleMult.X, sy * scaleMult.Y);
			else
				SetFontScale(fd, sx, sy);
		}

		public void SetFontScale(Font fd, in Vector2 scaleMult, in Vector2 v)
		{
			if (fd == null)
				return;
			if (scaleMult.X > 0f && scaleMult.Y > 0f)
				SetFontScale(fd, v.X * scaleMult.X, v.Y * scaleMult.Y);
			else
				SetFontScale(fd, v);
		}

		public int GetNumGroups()
		{
			return _groups.Count;
		}

		/// <summary>
		/// Out-of-range indices log an error and return null.
		/// </summary>
		private Group GetNthGroup(int num)
		{
			if (num < 0 || num >= _groups.Count)
			{
				Log.Error("Group " + num + " not found.");
				return null;
			}
			return _groups[num];
		}

		/// <summary>
		/// New groups go to the end. Input loops scan from the end and Render draws in order, so a
		/// later group is both drawn and hit-tested on top.
		/// </summary>
		internal Group AddGroup()
		{
			Group g = new Group(_mwin, this);
			_groups.Add(g);
			return g;
		}

		/// <summary>
		/// HandleMouseMove is called so the button under the cursor is highlighted as soon as the
		/// window becomes active.
		/// </summary>
		internal void Activate()
		{
			_active = true;
			ActivateButtonUnderMouse();
		}

		internal void Deactivate()
		{
			_active = false;
		}

		internal void ActivateButtonUnderMouse()
		{
			HandleMouseMove();
		}

		/// <summary>
		/// Also registers this window with the parent as its escape window.
		/// </summary>
		internal void SetEscapeButton(Button b)
		{
			_escapeButton = b;
			if (_parent != null)
				_parent.SetEscapeWindow(this);
		}

		internal Button GetEscapeButton()
		{
			return _escapeButton;
		}

		public void SetBackButtonCB(Button.CallbackBack cb)
		{
			_backButtonCB = cb;
		}

		internal bool DoesBackButtonCBExist()
		{
			if (_backButtonCB != null)
				return true;
			return false;
		}

		/// <summary>
		/// Returns false with an error when no callback was set; otherwise returns the callback's
		/// own result.
		/// </summary>
		internal bool CallBackButtonCB(bool usingButtonDown)
		{
			if (_backButtonCB == null)
			{ Log.Error("No back button callback setup."); return false; }
			return _backButtonCB(usingButtonDown);
		}

		public void SetEmptyPressCB(MWIN_WINDOW_EMPTY_PRESS_CB cb)
		{
			_emptyPressCB = cb;
		}

		internal void SetDefaultButton(Button b)
		{
			_defaultButton = b;
		}

		internal Button GetDefaultButton()
		{
			return _defaultButton;
		}

		internal void SetFocusButton(Button b)
		{
			_focusButton = b;
		}

		internal Button GetFocusButton()
		{
			return _focusButton;
		}

		/// <summary>
		/// Only group 0's buttons are updated.
		/// </summary>
		internal void UpdateButtonsTextStylesFromFontStyleID(string styleId)
		{
			if (_groups.Count == 0)
			{ Log.ErrorNotSetup(); return; }
			_groups[0].UpdateButtonsTextStylesFromFontStyleID(styleId);
		}

		/// <summary>
		/// With a title bar, the actual area is temporarily grown upward by the bar height for the
		/// test and then restored. Example: Y 100, H 200, bar 30 tests Y 70 to 300.
		/// </summary>
		internal bool IsMouseCursorInWindow()
		{
			if (_mwin == null) return false;
			if (!_info.HasTitleBar)
				return _mwin.IsMouseViewportCursorInArea(_actualArea, null);

			MWin.LayoutSettings ls = GetLayoutSettings();
			_actualArea.Y -= GetTitleBarHeight();
			_actualArea.H += GetTitleBarHeight();
			bool ret = _mwin.IsMouseViewportCursorInArea(_actualArea, null);
			_actualArea.Y += GetTitleBarHeight();
			_actualArea.H -= GetTitleBarHeight();
			return ret;
		}

		internal bool KeepFocusOnMouseMove()
		{
			Button active = GetActiveButton();
			if (active == null)
				return false;
			return active.KeepFocusOnMouseMove();
		}

		/// <summary>
		/// Handles cursor movement: an ongoing window drag, a button that keeps focus, title button
		/// hover, then highlighting of the topmost button under the cursor. Returns true when the
		/// move was used.
		/// </summary>
		internal bool HandleMouseMove()
		{
			if (_mwin == null)
			{ Log.ErrorNotSetup(); return false; }
			if (!_shown)
				return false;

			float virtualWidth, virtualHeight;
			GetVirtualSize(out virtualWidth, out virtualHeight, false);
			MWin.LayoutSettings ls = GetLayoutSettings();

			// In a middle of a drag? Then just update the window position
			if (_movingWindow)
			{
				// New position = actual position at drag start + mouse movement. It is clamped to
				// the right and bottom edges, then to 0, then below the title bar. Example: W 200,
				// start X 400, +100 gives 500; 700 > 640, so X becomes 440.
				float deltaX = _mwin._viewportMousePos.X - _movingStartX;
				float deltaY = _mwin._viewportMousePos.Y - _movingStartY;
				float newX = _movingOrigX + deltaX;
				float newY = _movingOrigY + deltaY;
				if ((newX + _actualArea.W) > virtualWidth)
				{
					deltaX = virtualWidth - _movingOrigX - _actualArea.W;
					newX = _movingOrigX + deltaX;
				}
				if ((newY + _actualArea.H) > virtualHeight)
				{
					deltaY = virtualHeight - _movingOrigY - _actualArea.H;
					newY = _movingOrigY + deltaY;
				}
				if (newX < 0) { deltaX = -_movingOrigX; newX = 0; }
				if (newY < 0) { deltaY = -_movingOrigY; newY = 0; }
				if (_info.HasTitleBar && newY < GetTitleBarHeight())
				{
					deltaY = GetTitleBarHeight() - _movingOrigY;
					newY = GetTitleBarHeight();
				}

				// Only _actualArea is moved during a drag; _origArea keeps its old value until the
				// next SetOrigPos.
				if (newX >= 0 && (newX + _actualArea.W) <= virtualWidth &&
					newY >= 0 && (newY + _actualArea.H) <= virtualHeight)
				{
					_actualArea.X = newX;
					_actualArea.Y = newY;
					foreach (Group g in _groups)
						g.UpdateButtonsActualAreas();
					UpdateTitleBar();
				}
				return true;
			}

			// A button that keeps focus, such as one being dragged, receives every move
			// exclusively.
			if (GetActiveButton() != null && GetActiveButton().KeepFocusOnMouseMove())
			{
				GetActiveButton().HandleMouseMove();
				return true;
			}

			// Entering a title button plays the highlight sound once; leaving it deactivates it
			// and cancels a pending press.
			if (_hideButton != null && _hideButton.IsShown() && _hideButton.IsEnabled())
				if (_mwin.IsMouseViewportCursorInArea(_hideButton._actualArea, null))
				{
					if (!_hideButton.IsActive())
						_mwin.PlaySound(MWin.SoundEvent.Highlight);
					_hideButton.Activate();
				}
				else if (_hideButton.IsActive())
				{
					_hideButton.Deactivate();
					_hideButtonPressed = false;
				}

			if (_extraButton != null && _extraButton.IsShown() && _extraButton.IsEnabled())
				if (_mwin.IsMouseViewportCursorInArea(_extraButton._actualArea, null))
				{
					if (!_extraButton.IsActive())
						_mwin.PlaySound(MWin.SoundEvent.Highlight);
					_extraButton.Activate();
				}
				else if (_extraButton.IsActive())
				{
					_extraButton.Deactivate();
					_extraButtonPressed = false;
				}

			// Despite its name, this is set when the move newly highlights a button.
			bool buttonWasActivatedFromPress = false;
			bool cursorOverButton = false;
			if (_groups.Count > 0)
			{
				// Scanning runs from the last group and button backwards. Only the first shown
				// button under the cursor counts, so overlapping lower buttons are deactivated.
				for (int g = _groups.Count - 1; g >= 0; g--)
				{
					Group group = _groups[g];
					if (!group.IsShown() || group._buttons.Count == 0)
						continue;
					for (int b = group._buttons.Count - 1; b >= 0; b--)
					{
						Button button = group._buttons[b];
						bool isMouseCursorOverButton = false;
						if (!cursorOverButton && button.IsShown())
						{
							isMouseCursorOverButton = _mwin.IsMouseViewportCursorInArea(button._actualArea, null);
							if (isMouseCursorOverButton)
								cursorOverButton = true;
						}
						if (isMouseCursorOverButton && !button.IsActive() && button.IsShown())
						{
							button.Activate();
							// The highlight sound is desktop-only and only for enabled tab stops.
							if (!Platform.IsMobile() && button.IsEnabled() && button.IsATabStop() && _mwin != null)
								_mwin.PlaySound(MWin.SoundEvent.Highlight);
							buttonWasActivatedFromPress = true;
						}
						else if (!isMouseCursorOverButton && button.IsActive())
							button.Deactivate();
						// A button that lost highlight loses its pressed state, so releasing
						// elsewhere does not click it.
						if (!button.IsActive())
						{
							if (button._pressed) button._pressed = false;
						}
					}
				}
			}

			// nothing new highlighted - process the active button. This is for toggles etc.
			if (!buttonWasActivatedFromPress)
			{
				// When no new button was highlighted, the current active button still gets the
				// move, which is what toggles and similar widgets need.
				Button b = GetActiveButton();
				if (b != null)
				{
					b.HandleMouseMove();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Button 0 is the primary button; other values are ignored by the drag, title button and
		/// empty-press logic. internalUse is non-zero only for the re-sent press from the scroller
		/// path, which keeps the scrollbar handler from handling it twice.
		/// </summary>
		internal bool HandleButtonPressed(sbyte button, bool down, byte fromMove, bool fromTapEnd, sbyte internalUse = 0)
		{
			if (_mwin == null)
			{ Log.ErrorNotSetup(); return false; }
			if (!_shown)
				return false;

			// Were in the middle of window drag?
			if (_movingWindow)
			{
				// A drag consumes every press until the primary button is released.
				if (button == 0 && !down)
					_movingWindow = false;
				return true;
			}

			// Scrollbar thumbs, tracks and the mobile scroller come before any button.
			if (ExtraSizeScrollbarsHandleButtonPressed(button, down, fromMove, fromTapEnd, internalUse))
				return true;

			// Destroyed?
			if (_mwin == null || !_created || _parent == null)
				return false;

			// Is the hide or extra button pressed?
			for (int a = 0; a < 2; a++)
			{
				// Index 0 checks the hide button and 1 the extra button.
				Button b;
				if (a == 0)
					b = _hideButton;
				else
					b = _extraButton;
				if (b == null) continue;
				if (!b.IsShown()) continue;
				if (_mwin.IsMouseViewportCursorInArea(b._actualArea, null))
				{
					// Clicking an enabled, inactive title button ends any text editing in the
					// active button first.
					if (b.IsEnabled() &&
						!b.IsActive() && GetActiveButton() != null && GetActiveButton().TextEditIsTextBeingEdited())
							GetActiveButton().TextEditTurnOffEditing();
					if (button != 0) // mouse button not pressed
						return true;
					// Press over a title button only marks it pressed, for Render; the action
					// happens on release.
					if (down)
					{
						if (a == 0)
							_hideButtonPressed = true;
						else
							_extraButtonPressed = true;
						return true;
					}
					_hideButtonPressed = false;
					_extraButtonPressed = false;
					if (b.IsActive() && b.IsEnabled() && _mwin != null)
					{
						string parentId = "";
						if (_parent != null)
							parentId = _parent._id;
						string windowId = "";
						if (_parent != null)
							windowId = _parent._id;
						// remember button IDs rather than pointers in case something changes before RecieveMessages() call
						bool calledBack = false;
						// A window callback set for the button is attached and queued as a
						// message; otherwise the collection controller handles it directly. The
						// press sound plays only if one of these took the click.
						if (a == 0 && _hideButtonCB != null)
						{
							b.SetWindowCallback(_hideButtonCB);
							SendButtonCallCallbackMessage(b);
							calledBack = true;
						}
						else if (a == 1 && _extraButtonCB != null)
						{
							b.SetWindowCallback(_extraButtonCB);
							SendButtonCallCallbackMessage(b);
							calledBack = true;
						}
						else if (GetController(false) != null)
						{
							Button.CallbackInfo info = b.FillCallbackInfo();
							if (GetController().ButtonsCallback(b, info))
								calledBack = true;
						}
						if (calledBack && _mwin != null)
							_mwin.PlaySound(MWin.SoundEvent.ButtonPress);
						if (_mwin != null && _mwin.IsOn())
							_mwin.GetWindowFromIDs(windowId, parentId);
						return true;	// something hid/shows us
					}
					return true;   // click outside ignored
				}
			}

			// Has the active button got first priority to take the key?
			if (!down)
			{
				// A release goes only to the active button, and its answer is final; no other
				// button sees the release.
				Button active = GetActiveButton();
				if (active != null)
				{
					// If the activ element returns false, send it to the other buttons/scrollbars
					if (active.HandleMouseButtonPressed(button, down, fromMove, fromTapEnd))
						return true;
					else
						return false;
				}
			}
			// A focus-keeping active button receives presses too, wherever they land.
			if (GetActiveButton() != null && GetActiveButton().KeepFocusOnMouseMove())
				return GetActiveButton().HandleMouseButtonPressed(button, down, fromMove, fromTapEnd);

			if (_groups.Count > 0)
			{
				// The first shown button under the cursor, from the top down, gets the press.
				// Buttons passed over before it stop any text editing.
				for (int g = _groups.Count - 1; g >= 0; g--)
				{
					Group group = _groups[g];
					if (!group.IsShown() || group.GetNumButtons() == 0)
						continue;
					for (int b = group._buttons.Count - 1; b >= 0; b--)
					{
						Button button2 = group._buttons[b];
						if (_mwin == null || _id.IsEmpty())
							return false;
						if (_mwin.IsMouseViewportCursorInArea(button2._actualArea, null) && button2.IsShown())
							return button2.HandleMouseButtonPressed(button, down, fromMove, fromTapEnd);
						else if (button2._textIsBeingEdited) button2.TextEditTurnOffEditing();
					}
				}
			}

			// Non-primary buttons that hit nothing are not consumed.
			if (button != 0)    // mouse button not pressed
				return false;

			if (down)
			{
				// See if this node is moveable and active
				if (_info.Moveable != MoveableType.NotMoveable)
				{
					// A drag records the mouse and actual position at the start; HandleMouseMove
					// moves relative to them.
					bool canBeMoved = false;
					if (_info.Moveable == MoveableType.MoveableFromAnywhere)
						canBeMoved = true;
					else if (_info.Moveable == MoveableType.MoveableFromTitleBar && _info.HasTitleBar &&
						_mwin.IsMouseViewportCursorInArea(_titleTextArea, _actualArea))
						canBeMoved = true;
					if (canBeMoved)
					{
						_movingWindow = true;
						_movingStartX = _mwin._viewportMousePos.X;
						_movingStartY = _mwin._viewportMousePos.Y;
						_movingOrigX = _actualArea.X;
						_movingOrigY = _actualArea.Y;
						return true;
					}
				}
				// Called if none of the child buttons process the event.
				// Handy for popup windows to allow users to click outside them to close them.
				if (_emptyPressCB != null)
					return _emptyPressCB(this);
			}

			// A press that no button, drag or empty-press callback handled.
			return false;
		}

		/// <summary>
		/// Cancels the active button's press and clears both scrollbars' drag and track-press
		/// states, so a later release does nothing.
		/// </summary>
		internal void HandleMouseButtonPressCanceled()
		{
			if (GetActiveButton() != null)
				GetActiveButton().HandleMouseButtonPressCanceled();

			for (int i = 0; i < 2; i++)
			{
				_extraSizeInfo[i].Dragging = false;
				_extraSizeInfo[i].PressedBar = 0;
			}
		}

		/// <summary>
		/// The first active button in a shown group, searched from the end, gets the wheel
		/// exclusively. Only without one does the vertical scrollbar scroll.
		/// </summary>
		internal bool HandleMouseWheel(float linesToScroll)
		{
			if (!_shown)
				return false;
			if (_groups.Count == 0)
				return false;
			for (int g = _groups.Count - 1; g >= 0; g--)
			{
				Group group = _groups[g];
				if (!group.IsShown() || group._buttons.Count == 0)
					continue;
				for (int b = group._buttons.Count - 1; b >= 0; b--)
				{
					Button button = group._buttons[b];
					if (button.IsActive())
						return button.HandleMouseWheel(linesToScroll);
				}
			}
			return ExtraSizeScrollbarsHandleMouseWheel(linesToScroll);
		}

		/// <summary>
		/// A negative size, or a missing MWin, resets scrolling the same way as 0,0. On mobile,
		/// each scrolled axis also gets a kinetic scroller. Ends with UpdateTitleBar, which
		/// rebuilds scrollbar geometry.
		/// </summary>
		internal void SetExtraSize(float width = 0f, float height = 0f)
		{
			// Destroyed?
			if (_mwin == null || width < 0f || height < 0f)
			{
				// Also turns the mobile scroller off and resets the scroll positions.
				_extraSize[0] = 0f;
				_extraSize[1] = 0f;
				_extraSizeSet = false;
				if (_scroller != null)
				{
					_scroller.TurnOff();
					_scroller = null;
				}
				ResetExtraSizeInfos();
				return;
			}
			if (width < 0f)
				width = 0f;
			if (height < 0f)
				height = 0f;
			if ((width > 0f) || (height > 0f))
			{
				_extraSize[0] = width;
				_extraSize[1] = height;
				_extraSizeSet = true;
				// The scroller area is the window minus the scrollbar thickness on the other edge.
				// The actual area is shrunk only for the TurnOn call and restored right after.
				if (Platform.IsMobile())
				{
					if (width > 0f)
					{
						MWin.LayoutSettings ls = GetLayoutSettings();
						_actualArea.H -= ls.WindowScrollHorzBackH;
						if (_scroller == null)
							_scroller = new Scroller(_mwin._program);
                        _scroller.TurnOn(in _actualArea, true, true, _extraSizeInfo[0].SbPos, 0f, _extraSize[0], _actualArea.W,
							0f, true, false, 0f, 0f, 0f, 0f, 0f, false, 1f);
						_actualArea.H += ls.WindowScrollHorzBackH;
					}
					if (height > 0f)
					{
						MWin.LayoutSettings ls = GetLayoutSettings();
						_actualArea.W -= ls.WindowScrollVertBackW;
						if (_scroller == null)
							_scroller = new Scroller(_mwin._program);
                        _scroller.TurnOn(in _actualArea, true, false, 0f, 0f, 0f, 0f, 0f, false,
							true, _extraSizeInfo[1].SbPos, 0f, _extraSize[1], _actualArea.H, 0f, true, 1f);
						_actualArea.W += ls.WindowScrollVertBackW;
					}
				}
			}
			else
			{
				_extraSize[0] = 0f;
				_extraSize[1] = 0f;
				_extraSizeSet = false;
				if (_scroller != null)
				{
					_scroller.TurnOff();
					_scroller = null;
				}
				ResetExtraSizeInfos();
			}
			UpdateTitleBar();
		}

		/// <summary>
		/// Fresh per-axis state with full-screen proportion and zero offset. Both UpdateExtraPos
		/// calls then push that zero offset to every button.
		/// </summary>
		private void ResetExtraSizeInfos()
		{
			for (int a = 0; a < 2; a++)
			{
				_extraSizeInfo[a] = new MWinWinExtraSizeInfo();
				_extraSizeInfo[a].ScreenPerc = new Vector2(1f, 1f);
			}
			_extraPos = new Vector2(0f, 0f);
			UpdateExtraPos(0, true);
			UpdateExtraPos(1, true);
		}

		private Vector2 GetExtraSize()
		{
			return new Vector2(_extraSize[0], _extraSize[1]);
		}

		/// <summary>
		/// Uses the actual right and bottom edges of group 0's buttons against 640x480 and adds 10
		/// of padding. Example: furthest right edge 700 gives extra width 70.
		/// </summary>
		public void SetExtraSizeToFitAllButtons()
		{
			if (GetFirstGroup() == null)
			{
				SetExtraSize(0f, 0f);
				return;
			}
			float w = 0f;
			float h = 0f;
			foreach (Button b in GetFirstGroup()._buttons)
			{
				if (b._actualArea.X2 > w) w = b._actualArea.X2;
				if (b._actualArea.Y2 > h) h = b._actualArea.Y2;
			}
			if (w > 640f && h > 480f)
				SetExtraSize(w - 640f + 10, h - 480f + 10);
			else if (w > 640f)
				SetExtraSize(w - 640f + 10, 0f);
			else if (h > 480f)
				SetExtraSize(0f, h - 480f + 10);
			else
				SetExtraSize(0f, 0f);
		}

		public bool IsVerticalScrollbarOn()
		{
			if (_extraSize[1] > 0f)
				return true;
			return false;
		}

		/// <summary>
		/// UpdateExtraPos keeps the position within 0 and the extra height, so this scrolls to the
		/// end.
		/// </summary>
		public void ScrollToBottom()
		{
			_extraSizeInfo[1].SbPos = _extraSize[1];
			UpdateExtraPos(1, true);
		}

		/// <summary>
		/// Rebuilds scrollbar geometry after any area change while keeping both scroll positions.
		/// Positions are saved first because ResetExtraSizeInfos clears them, and UpdateExtraPos
		/// clamps them again to the new limits.
		/// </summary>
		private void UpdateExtraSizeInfo()
		{
			float sbPos0 = _extraSizeInfo[0].SbPos;
			float sbPos1 = _extraSizeInfo[1].SbPos;
			ResetExtraSizeInfos();
			if (_mwin == null) return;
			if (!_extraSizeSet) return;

			MWin.LayoutSettings ls = GetLayoutSettings();

			if (_extraSize[0] > 0f)
			{
				_extraSizeInfo[0].SbBack.SetFrom(_actualArea.X, _actualArea.Y + _actualArea.H - ls.WindowScrollHorzBackH,
					_actualArea.W, ls.WindowScrollHorzBackH);
				// The thumb is the visible part of the whole width. Example: W 400 and extra 600
				// give 0.4, a thumb of 160 and 240 of travel.
				if (_actualArea.W + _extraSize[0] > 0f)
					_extraSizeInfo[0].ScreenPerc.X = _actualArea.W / (_actualArea.W + _extraSize[0]);
				else
					_extraSizeInfo[0].ScreenPerc.X = 1f;
				float barW = _actualArea.W * _extraSizeInfo[0].ScreenPerc.X;
				_extraSizeInfo[0].ScreenDiff.X = _actualArea.W - barW;
				// The thumb is centred vertically inside the horizontal track.
				float sbButYPos = _extraSizeInfo[0].SbBack.Y + _extraSizeInfo[0].SbBack.H / 2 - ls.WindowScrollHorzButtonH / 2;
				_extraSizeInfo[0].SbButton.SetFrom(_actualArea.X, sbButYPos, barW, ls.WindowScrollHorzButtonH);
				_extraSizeInfo[0].SbPos = sbPos0;
				UpdateExtraPos(0, true);
			}
			if (_extraSize[1] > 0f)
			{
				float thisH = _actualArea.H;
				_extraSizeInfo[1].SbBack.SetFrom(_actualArea.X + _actualArea.W - ls.WindowScrollVertBackW, _actualArea.Y,
					ls.WindowScrollVertBackW, thisH);
				if (thisH + _extraSize[1] > 0f)
					_extraSizeInfo[1].ScreenPerc.Y = thisH / (thisH + _extraSize[1]);
				else
					_extraSizeInfo[1].ScreenPerc.Y = 1f;
				// Same proportion for the vertical bar; the thumb spans the full bar width.
				float barH = thisH * _extraSizeInfo[1].ScreenPerc.Y;
				_extraSizeInfo[1].ScreenDiff.Y = thisH - barH;
				float sbButXPos = _extraSizeInfo[1].SbBack.X + _extraSizeInfo[1].SbBack.W / 2 - ls.WindowScrollVertButtonW / 2;
				_extraSizeInfo[1].SbButton.SetFrom(sbButXPos, _actualArea.Y, ls.WindowScrollVertButtonW, barH);
				_extraSizeInfo[1].SbPos = sbPos1;
				UpdateExtraPos(1, true);
			}
		}

		/// <summary>
		/// Clamps one axis's scroll position to between 0 and the extra size, moves the thumb and
		/// sets the content offset. The other axis's offset is set to 0, so content is offset along
		/// one axis at a time. Title buttons are re-anchored afterwards.
		/// </summary>
		private void UpdateExtraPos(int axis, bool updateScroller)
		{
			if (axis == 0)
			{
				_extraPos.Y = 0;
				if (_extraSizeInfo[axis].SbPos < 0f)
					_extraSizeInfo[axis].SbPos = 0f;
				if (_extraSizeInfo[axis].SbPos > _extraSize[axis])
					_extraSizeInfo[axis].SbPos = _extraSize[axis];
				// The mobile scroller is updated only when asked and only if it differs, so values
				// coming from the scroller are not echoed back.
				if (updateScroller && _scroller != null && _scroller.IsAxisOn(axis) && Platform.IsMobile())
				{
					if (_scroller.GetCurrentXPos() != _extraSizeInfo[axis].SbPos)
						_scroller.SetXPos(_extraSizeInfo[axis].SbPos);
				}
				// The thumb moves in proportion. Example: position 300, travel 240 and extra 600
				// put it 120 from the track start.
				if (_extraSize[axis] > 0f)
					_extraSizeInfo[axis].SbButton.X = _actualArea.X + _extraSizeInfo[axis].SbPos * _extraSizeInfo[axis].ScreenDiff.X / _extraSize[axis];
				_extraPos.X = -_extraSizeInfo[axis].SbPos;
			}
			else if (axis == 1)
			{
				_extraPos.X = 0f;
				if (_extraSizeInfo[axis].SbPos < 0f)
					_extraSizeInfo[axis].SbPos = 0f;
				if (_extraSizeInfo[axis].SbPos > _extraSize[axis])
					_extraSizeInfo[axis].SbPos = _extraSize[axis];
				if (updateScroller && _scroller != null && _scroller.IsAxisOn(axis) && Platform.IsMobile())
				{
					if (_scroller.GetCurrentYPos() != _extraSizeInfo[axis].SbPos)
						_scroller.SetYPos(_extraSizeInfo[axis].SbPos);
				}
				if (_extraSize[axis] > 0f)
					_extraSizeInfo[axis].SbButton.Y = _actualArea.Y + _extraSizeInfo[axis].SbPos *
						_extraSizeInfo[axis].ScreenDiff.Y / _extraSize[axis];
				_extraPos.Y = -_extraSizeInfo[axis].SbPos;
			}
			// Buttons read _extraPos when recomputing their actual areas, so scrolling moves them.
			foreach (Group g in _groups)
				g.UpdateButtonsActualAreas();

			// Update the hide and extra button area also to stop them from sliding left/right
			if (_hideButton != null)
			{
				// Keeps the title button's X and size and recomputes Y with the new offset
				// cancelled, so it stays on the title bar.
				Dimension area = _hideButton.GetOrigAreaCopy();
				MWin.LayoutSettings ls = GetLayoutSettings();
				float buttonY = -(GetTitleBarHeight() / 2f) + -(area.H / 2f) + ls.TitleHideButtonMargins.Y;
				_hideButton.SetOrigPos(area.X, buttonY - _extraPos.Y, area.W, area.H);
			}
			if (_extraButton != null)
			{
				Dimension area = _extraButton.GetOrigAreaCopy();
				MWin.LayoutSettings ls = GetLayoutSettings();
				float buttonY = -(GetTitleBarHeight() / 2f) + -(area.H / 2f) + ls.TitleHideButtonMargins.Y;
				_extraButton.SetOrigPos(area.X, buttonY - _extraPos.Y, area.W, area.H);
			}
		}

		/// <summary>
		/// Gives moves to the mobile scroller on axes not being dragged, then applies thumb drags.
		/// Example drag: 24 units of mouse movement with extra 600 and travel 240 scrolls 60.
		/// Horizontal is handled before vertical, and only one axis per call.
		/// </summary>
		internal bool ExtraSizeScrollbarsHandleMouseMove()
		{
			for (int axis = 0; axis < 2; axis++)
			{
				if (_extraSizeInfo[axis].Dragging == false && _scroller != null && _scroller.IsAxisOn(axis) && Platform.IsMobile())
					if (_scroller.MouseMoved(in _mwin._viewportMousePos, 0))
						return true;
			}
			// Nothing to do unless a thumb is being dragged.
			if (!_extraSizeInfo[0].Dragging && !_extraSizeInfo[1].Dragging)
				return false;
			// Technically the scroller should be shut off hen the extra window size changes
			// while it is active.  But...
			if (!_extraSizeSet)
			{
				_extraSizeInfo[0].Dragging = false;
				_extraSizeInfo[1].Dragging = false;
				return false;
			}
			if (_extraSize[0] > 0f && _extraSizeInfo[0].Dragging)
			{
				float delta = _mwin._viewportMousePos.X - _extraSizeInfo[0].StartMousePos;
				if (_extraSizeInfo[0].ScreenDiff.X > 0f)
					_extraSizeInfo[0].SbPos = _extraSizeInfo[0].SbStartPos + ((delta * _extraSize[0]) / _extraSizeInfo[0].ScreenDiff.X);
				UpdateExtraPos(0, true);
				return true;
			}
			if (_extraSize[1] > 0f && _extraSizeInfo[1].Dragging)
			{
				float delta = _mwin._viewportMousePos.Y - _extraSizeInfo[1].StartMousePos;
				if (_extraSizeInfo[1].ScreenDiff.Y > 0f)
					_extraSizeInfo[1].SbPos = _extraSizeInfo[1].SbStartPos + ((delta * _extraSize[1]) / _extraSizeInfo[1].ScreenDiff.Y);
				UpdateExtraPos(1, true);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Handles primary presses on the scrollbars. Press on the thumb starts a drag. Press on
		/// the track before or after the thumb records -1 or +1. Release applies a page of one
		/// visible width or height in that direction; example: W 400 scrolls 400.
		/// </summary>
		public bool ExtraSizeScrollbarsHandleButtonPressed(sbyte button, bool down, byte fromMove, bool fromTapEnd, sbyte internalUse)
		{
			if (!_extraSizeSet)
				return false;
			if (internalUse != 0) return false;    // only allow mouse button presses at this point
			if (button != 0) return false;      // mouse button not pressed
			bool handled = false;
			for (int i = 0; i < 2; i++)
			{
				if (_extraSize[i] > 0f)
				{
					if (!down)
					{
						if (_extraSizeInfo[i].Dragging)
						{
							_extraSizeInfo[i].Dragging = false;
							_extraSizeInfo[i].PressedBar = 0;
							handled = true;
						}
						else if (_extraSizeInfo[i].PressedBar != 0)
						{
							if (i == 0)
								_extraSizeInfo[i].SbPos += _actualArea.W * _extraSizeInfo[i].PressedBar;
							else
								_extraSizeInfo[i].SbPos += _actualArea.H * _extraSizeInfo[i].PressedBar;
							UpdateExtraPos(i, true);
							_extraSizeInfo[i].PressedBar = 0;
							handled = true;
						}
					}
					else
					{
						if (_mwin.IsMouseViewportCursorInArea(_extraSizeInfo[i].SbButton, null))
						{
							_extraSizeInfo[i].SbStartPos = _extraSizeInfo[i].SbPos;
							if (i == 0)
								_extraSizeInfo[i].StartMousePos = _mwin._viewportMousePos.X;
							else
								_extraSizeInfo[i].StartMousePos = _mwin._viewportMousePos.Y;
							_extraSizeInfo[i].Dragging = true;
							handled = true;
						}
						else if (_mwin.IsMouseViewportCursorInArea(_extraSizeInfo[i].SbBack, null))
						{
							if (i == 0)
							{
								if (_mwin._viewportMousePos.X < _extraSizeInfo[i].SbButton.X)
									_extraSizeInfo[i].PressedBar = -1;
								else if (_mwin._viewportMousePos.X > (_extraSizeInfo[i].SbButton.X + _extraSizeInfo[i].SbButton.W))
									_extraSizeInfo[i].PressedBar = 1;
							}
							else
							{
								if (_mwin._viewportMousePos.Y < _extraSizeInfo[i].SbButton.Y)
									_extraSizeInfo[i].PressedBar = -1;
								else if (_mwin._viewportMousePos.Y > (_extraSizeInfo[i].SbButton.Y + _extraSizeInfo[i].SbButton.H))
									_extraSizeInfo[i].PressedBar = 1;
							}
							handled = true;
						}
					}
				}
			}
			if (handled)
				return true;
			// On mobile, the kinetic scroller gets the press unless the active widget wants that
			// input itself.
			if (_scroller != null && Platform.IsMobile())
			{
				for (sbyte axis = 0; axis < 2; axis++)
				{
					if (_scroller.IsAxisOn(axis))
					{
						bool wants = true;
						Button active = GetActiveButton();
						if (active != null)
						{
							if (active._type == Button.ButtonType.HorzScrollbar)
							{
								if (((HorzScrollbar)active).IsMouseVieportCursorInButton())    
									wants = false;
							}
							if (active._type == Button.ButtonType.TabPanel)
							{
								if (((TabPanel)active).WantsScrollingInput(axis))
									wants = false;
							}
							if (active._type == Button.ButtonType.Editor)
							{
								if (((Editor)active).WantsScrollingInput(axis))
									wants = false;
							}
						}
						if (wants && _scroller.MouseButtonPressed(button, down, _mwin._viewportMousePos, false, false, fromTapEnd))
						{
							_scrollerPressed = true;
							return true;
						}
						// A press the scroller did not take clears the flag. A release after a
						// scroller press re-sends the tap with internalUse 99, so buttons get it
						// while this handler returns at once. Returning false lets the original
						// release continue too.
						if (down)
							_scrollerPressed = false;
						else if (_scrollerPressed)
						{
							_scrollerPressed = false;
							HandleMouseMove();
							HandleButtonPressed(button, true, 0, fromTapEnd, 99);
							return false;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// One wheel line scrolls 2% of the extra height; positive lines scroll toward the top.
		/// Example: extra 500 and 3 lines move -30. Ignored while the vertical thumb is being
		/// dragged.
		/// </summary>
		public bool ExtraSizeScrollbarsHandleMouseWheel(float linesToScroll)
		{
			if (!_extraSizeSet)
				return false;

			// Another edge case that makes lib settings crash - scrolling while dragging!
			if (_extraSizeInfo[1].Dragging)
				return false;

			if (_extraSize[1] > 0f)
			{
				_extraSizeInfo[1].SbPos += _extraSize[1] * -linesToScroll * 0.02f;
				UpdateExtraPos(1, false);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Order: Escape and Enter shortcuts, Tab navigation, the active button, then the window
		/// key callback. Returns true when any of them took the key.
		/// </summary>
		internal bool HandleKeyDown(Key key)
		{
			if (!_shown)
				return false;

			// The below let the esacpe and Enter keys switch menu screens from anywhere.
			if (key == Key.Escape && HandleEscapeKeyDown())
				return true;
			if (key == Key.Enter && HandleEnterKeyDown())
				return true;

			// Handle the tabbing between buttons
			if (key == Key.Tab && !_mwin._program.IsAModifierExceptShiftPressed())
			{
				// Tab moves to the next tab stop in the active button's group, wrapping to the
				// start; Shift+Tab moves backwards. Moving is done by placing the cursor on the
				// target's centre.
				Button active = GetActiveButton();
				Group activeGroup;
				if (active != null)
					activeGroup = active.GetGroup();
				else
					activeGroup = _groups[0];
				if (activeGroup == null)
					return true;
				// The active button's index is looked up in the first group's list; -1 means none
				// was found.
				int activeGroupNum = -1;
				if (active != null)
					for (int b = 0; b < _groups[0]._buttons.Count; b++)
						if (active == _groups[0]._buttons[b])
						{
							activeGroupNum = b;
							break;
						}
				Button moveToButton = null;
				if (!_mwin._program.IsShiftPressed())
				{   // Find the next button
					// With the last button active, Tab is consumed without wrapping; likewise
					// Shift+Tab at or before the first button.
					if (activeGroupNum >= activeGroup._buttons.Count - 1)
						return true;
					for (int b = activeGroupNum + 1; b < activeGroup._buttons.Count; b++)
						if (activeGroup._buttons[b].IsATabStop())
						{
							moveToButton = activeGroup._buttons[b];
							break;
						}
					if (moveToButton == null)
						for (int b = 0; b < activeGroupNum; b++)
							if (activeGroup._buttons[b].IsATabStop())
							{
								moveToButton = activeGroup._buttons[b];
								break;
							}
				}
				else
				{   // Find the previous button
					if (activeGroupNum <= 0)
						return true;
					for (int b = activeGroupNum - 1; b >= 0; b--)
						if (activeGroup._buttons[b].IsATabStop())
						{
							moveToButton = activeGroup._buttons[b];
							break;
						}
					if (moveToButton == null)
						for (int b = activeGroup._buttons.Count - 1; b > activeGroupNum; b--)
							if (activeGroup._buttons[b].IsATabStop())
							{
								moveToButton = activeGroup._buttons[b];
								break;
							}
				}
				if (moveToButton != null)
				{
					MoveCursorToButtonCenter(moveToButton);
					return true;
				}
				// If the active button does not process tabs, just ignore it
				return false;
			}

			// Check for a change in key state (ie, "pressed" to "unpressed")
			if (_groups.Count > 0)
			{
				for (int g = _groups.Count - 1; g >= 0; g--)
				{
					Group group = _groups[g];
					if (!group.IsShown() || group._buttons.Count == 0)
						continue;
					for (int b = group._buttons.Count - 1; b >= 0; b--)
					{
						Button button = group._buttons[b];
						if (button != null && button._mwin == _mwin && _mwin != null && _mwin.IsOn() && button.IsActive() &&
							button.HandleKeyDown(key))
							return true;
					}
				}
			}
			if (_keyDownCB != null)
				if (_keyDownCB(key, this))
					return true;
			return false;
		}

		/// <summary>
		/// The escape button wins over the hide button. Neither fires while text is edited or the
		/// active button's list is open. checkOnly reports whether Escape would be handled without
		/// queueing anything.
		/// </summary>
		private bool HandleEscapeKeyDown(bool checkOnly = false)
		{
			if (_escapeButton != null && _escapeButton.IsShown() && _escapeButton.IsEnabled() && !_mwin.IsTextBeingEdited())
				if (GetActiveButton() == null || !GetActiveButton().ListIsOpen())
				{
					if (!checkOnly)
						SendButtonCallCallbackMessage(_escapeButton);
					return true;
				}
			if (_hideButton != null && _hideButton.IsShown() && _hideButton.IsEnabled() && !_mwin.IsTextBeingEdited())
				if (GetActiveButton() == null || !GetActiveButton().ListIsOpen())
				{
					if (!checkOnly)
						SendButtonCallCallbackMessage(_hideButton);
					return true;
				}
			return false;
		}

		/// <summary>
		/// Needs no modifier keys, no text being edited and no open list on the active button.
		/// </summary>
		private bool HandleEnterKeyDown()
		{
			if (_defaultButton != null && _defaultButton.IsShown() && _defaultButton.IsEnabled() &&
				!_mwin._program.IsAModifierPressed() && !_mwin.IsTextBeingEdited())
				if (GetActiveButton() == null || !GetActiveButton().ListIsOpen())
				{
					SendButtonCallCallbackMessage(_defaultButton);
					return true;
				}
			return false;
		}

		/// <summary>
		/// Ends text editing, then moves the mouse cursor to the button or one of its parts. A
		/// Choice part goes to the centre of that item, with the two returned values used as X and
		/// width. A Panel part scrolls into view first. Panels and TabPanels without a part aim
		/// between their top and display-area bottom.
		/// </summary>
		public void MoveCursorToButtonCenter(Button button, int? buttonPart = null)
		{
			if (GetActiveButton() != null && GetActiveButton().TextEditIsTextBeingEdited())
				GetActiveButton().TextEditTurnOffEditing();

			if (_mwin == null || !_mwin.IsOn() || _mwin._window == null)
				return;

			if (buttonPart != null)
			{
				if (button._type == Button.ButtonType.Choice)
				{
					Dimension area = button._actualArea;
					button.ChoiceGetPartArea(buttonPart.Value, out float x1, out float x2);
					area.X = x1;
					area.W = x2;
					_mwin._window.SetCursorPosRatioed(area.Center);
					return;
				}
				else if (button._type == Button.ButtonType.Panel)
				{
					button.PanelEnsurePosIsVisible(buttonPart.Value);
					Dimension? area = button.PanelGetNthItemsDimension(buttonPart.Value);
					if (area != null && area.HasValue)
					{
						_mwin._window.SetCursorPosRatioed(area.Value.Center);
						return;
					}
					_mwin._window.SetCursorPosRatioed(button._actualArea.Center);
					return;
				}
				// Other button types do not support parts; they log an error and fall through to
				// whole-button placement.
				Log.ErrorNeedsUpdating();
			}

			float? bottom = null;
			if (button._type == Button.ButtonType.Panel)
				bottom = button.PanelGetDisplayAreaY2();
			if (button._type == Button.ButtonType.TabPanel)
				bottom = (button as TabPanel)?.GetDisplayAreaY2();
			if (bottom == null)
			{
				_mwin._window.SetCursorPosRatioed(button._actualArea.Center);
				return;
			}
			_mwin._window.SetCursorPosRatioed(
					button._actualArea.XCenter,
					button._actualArea.Y1 + ((bottom.Value - button._actualArea.Y1) / 2));
		}

		/// <summary>
		/// Called when moving to a button while using the window API. Return false
		/// from the callback to stop this moving to that button.
		/// </summary>
		public void SetAllowMovingToButtonCB(AllowMovingToButtonDelegate cb)
		{
			// Consulted by MoveToButtonNearCursor before each d-pad move.
			_allowMovingToButtonCB = cb;
		}

		/// <summary>
		/// Returns false when there is no candidate in that direction or the callback vetoes the
		/// move.
		/// </summary>
		private bool MoveToButtonNearCursor(Button activeButton, sbyte xDir, sbyte yDir)
		{
			ButtonPart bp = GetButtonPartNearCursor(activeButton, xDir, yDir);
			if (bp == null)
				return false;
			if (_allowMovingToButtonCB != null)
				if (!_allowMovingToButtonCB(activeButton, xDir, yDir, bp.Button))
					return false;
			MoveCursorToButtonCenter(bp.Button, bp.Part);
			return true;
		}

		/// <summary>
		/// An enabled Choice is split into one entry per item, so d-pad navigation can land on
		/// each; any other button is one entry.
		/// </summary>
		private void AddButtonWithPartsToList(List<ButtonPart> list, Button button)
		{
			if (list == null || button == null)
			{ Log.ErrorBadParameters(); return; }
			if (button.IsEnabled() && button._type == Button.ButtonType.Choice)
			{
				for (int a = 0; a < button.ChoiceGetNumItems(); a++)
					list.Add(new ButtonPart(button, a));
			}
			else
				list.Add(new ButtonPart(button));
		}

		/// <summary>
		/// Finds the d-pad target. The origin is the active button (or its active-frame part), else
		/// an active title button, else a zero-size rectangle at the mouse. Candidates are the
		/// title buttons and every tab stop in shown groups, except the origin.
		/// </summary>
		private ButtonPart GetButtonPartNearCursor(Button activeButton, sbyte xDir, sbyte yDir)
		{
			if (xDir == 0 && yDir == 0)
			{ Log.ErrorBadParameters(); return null; }

			if (activeButton == null)
				if (_hideButton?.IsShown() == true && _hideButton.IsActive() && _hideButton.IsEnabled())
					activeButton = _hideButton;
			if (activeButton == null)
				if (_extraButton?.IsShown() == true && _extraButton.IsActive() && _extraButton.IsEnabled())
					activeButton = _extraButton;

			Dimension currentActiveArea;
			if (activeButton != null)
			{
				if (activeButton == _mwin.GetActiveFrameButton())
					currentActiveArea = activeButton.GetActualAreaForPart(_mwin.GetActiveFrameButtonPart());
				else
					currentActiveArea = activeButton.GetActualAreaCopy();
			}
			else
			    currentActiveArea = new Dimension(_mwin._mousePos.X, _mwin._mousePos.Y, 0f, 0f);

			List<ButtonPart> allPossibleButtons = new List<ButtonPart>();

			if (_hideButton?.IsShown() == true && _hideButton.IsEnabled())
				 if (_hideButton != activeButton)
					allPossibleButtons.Add(new ButtonPart(_hideButton));
			if (_extraButton?.IsShown() == true && _extraButton.IsEnabled())
				if (_extraButton != activeButton)
					allPossibleButtons.Add(new ButtonPart(_extraButton));

			for (int g = _groups.Count - 1; g >= 0; g--)
			{
				Group group = _groups[g];
				if (!group.IsShown() || group._buttons.Count == 0)
					continue;
				for (int b = group._buttons.Count - 1; b >= 0; b--)
				{
					Button button = group._buttons[b];
					if (button == activeButton || !button.IsATabStop())
					{ continue; }
					AddButtonWithPartsToList(allPossibleButtons, button);
				}
			}

			// find all buttons in the right quadrant
			List<ButtonPart> quadrantButtons = new List<ButtonPart>();
			// A candidate counts only if its centre is at or beyond the origin's edge in the
			// chosen direction.
			foreach (ButtonPart bp in allPossibleButtons)
			{
				Dimension partArea = bp.Button.GetActualAreaForPart(bp.Part);
				bool add = false;
				if (xDir < 0 && partArea.XCenter <= currentActiveArea.X1)
					add = true;
				else if (xDir > 0 && partArea.XCenter >= currentActiveArea.X2)
					add = true;
				else if (yDir < 0 && partArea.YCenter <= currentActiveArea.Y1)
					add = true;
				else if (yDir > 0 && partArea.YCenter >= currentActiveArea.Y2)
					add = true;
				if (add)
					quadrantButtons.Add(bp);
			}

			// simple, intuitive way to decide what to choose - closest one in chosen dir
			float? lengthFromMiddleOfScreenClosest = null;
			ButtonPart closestFormAndReally = null;
			// First try: candidates lined up with the origin (either centre within the other's
			// span), nearest by centre distance. This pass needs an active button.
			if (activeButton != null)
			{
				// Alignment is tested against the whole active button, while distances use
				// currentActiveArea, which may be a single part.
				Dimension currentActiveAreaBlarg = activeButton.GetActualAreaCopy();
				foreach (ButtonPart bp in quadrantButtons)
				{
					Dimension partArea = bp.Button.GetActualAreaForPart(bp.Part);

					// see of the form overlaps
					bool overlaps = false;
					if (xDir != 0)
					{
						if (partArea.YCenter >= currentActiveAreaBlarg.Y1 && partArea.YCenter < currentActiveAreaBlarg.Y2)
							overlaps = true;
						else if (currentActiveAreaBlarg.YCenter >= partArea.Y1 && currentActiveAreaBlarg.YCenter < partArea.Y2)
							overlaps = true;
					}
					if (yDir != 0)
					{
						if (partArea.XCenter >= currentActiveAreaBlarg.X1 && partArea.XCenter < currentActiveAreaBlarg.X2)
							overlaps = true;
						else if (currentActiveAreaBlarg.XCenter >= partArea.X1 && currentActiveAreaBlarg.XCenter < partArea.X2)
							overlaps = true;
					}
					if (overlaps)
					{
						float len = Math.GetLineLength2D(partArea.XCenter, partArea.YCenter, currentActiveArea.XCenter, currentActiveArea.YCenter);
						if (lengthFromMiddleOfScreenClosest == null ||
							len < lengthFromMiddleOfScreenClosest)
						{
							lengthFromMiddleOfScreenClosest = len;
							closestFormAndReally = bp;
						}
					}
				}
			}

			// if that didn't work, fall back to the weighted distance
			if (closestFormAndReally != null)
				return closestFormAndReally;

			// Fallback: squared distance with the cross-axis difference times 100, so staying in
			// line beats being close. Example moving right: dx 50 and dy 10 give 2500 + 1,000,000.
			lengthFromMiddleOfScreenClosest = null;
			closestFormAndReally = null;
			foreach (ButtonPart bp in quadrantButtons)
			{
				Dimension partArea = bp.Button.GetActualAreaForPart(bp.Part);

				float xAx = Math.Fabs(partArea.XCenter - currentActiveArea.XCenter);
				if (yDir != 0)	// yes, this is deliberate
					xAx *= 100f;

				float yAx = Math.Fabs(partArea.YCenter - currentActiveArea.YCenter);
				if (xDir != 0)
					yAx *= 100f;

				float ac = (xAx * xAx) + (yAx * yAx);

				if (lengthFromMiddleOfScreenClosest == null || (ac < lengthFromMiddleOfScreenClosest))
				{
					lengthFromMiddleOfScreenClosest = ac;
					closestFormAndReally = bp;
				}
			}
			return closestFormAndReally;
		}

		/// <summary>
		/// Only the first active button found, scanning from the last group backwards, gets the
		/// key-up.
		/// </summary>
		internal bool HandleKeyUp(Key key)
		{
			if (!_shown)
				return false;
			if (_groups.Count == 0)
				return false;
			for (int g = _groups.Count - 1; g >= 0; g--)
			{
				Group group = _groups[g];
				if (!group.IsShown() || group._buttons.Count == 0)
					continue;
				for (int b = group._buttons.Count - 1; b >= 0; b--)
				{
					Button button = group._buttons[b];
					if (button._mwin == _mwin && _mwin != null && _mwin.IsOn() && button.IsActive())
						return button.HandleKeyUp(key);
				}
			}
			return false;
		}

		public void SetHandleControlInputCallback(HandleControlInputDelegate cb)
		{
			_handleControlInputCallback = cb;
		}

		/// <summary>
		/// Order: window callback, stale-release guard, active button callback, built-in actions
		/// and d-pad moves, then the active button's own handling. Returns true when consumed.
		/// </summary>
		internal bool ProcessControllerInput(MWin.ControllerInputData data)
		{
			if (!_shown)
				return false;

			if (_handleControlInputCallback?.Invoke(this, data) == true)
				return true;

			Button active = GetActiveButton(true);
			
			// This is an edge case finally arising from trying to fix MP and test it at the same time...
			if (data.Action == _lastAction)
				if (active != _lastActionButton)
					if (!data.ButtonDown)
					{
						_lastActionButton = null;
						return true;
					}
			// Remembers which button had focus when an action was pressed. A release of the same
			// action after focus moved is swallowed, so it does not act on the new button.
			if (data.ButtonDown)
			{
				_lastAction = data.Action;
				_lastActionButton = active;
			}

			if (active?._handleControlInputCallback?.Invoke(active, data) == true)
				return true;

			// Captured frames block d-pad moves. An auto-capturing Panel or TabPanel is the
			// exception: a non-repeating up or down may leave from its first or last item. Text
			// being edited, an open list, or left/right on a horizontal scrollbar also block
			// moves.
			bool mayMoveActiveFrame = true;

			if (active != null)
			{
				if (_mwin.IsActiveFrameCaptured())
				{
					if (active._type == Button.ButtonType.Panel && active.PanelIsAutoCaptureOn())
					{
						if (data.Action == MWin.ControllerAction.Up || data.Action == MWin.ControllerAction.Down)
						{
							if (active._panelInfo.AutoCaptureAllowMoveOffEnds && !data.Repeating)
							{
								if (!(_mwin._activeFrameCaptureItem <= 0 && data.Action == MWin.ControllerAction.Up) &&
									!(_mwin._activeFrameCaptureItem >= (active._panelInfo.numEntries - 1) && data.Action == MWin.ControllerAction.Down))
									mayMoveActiveFrame = false;
							}
							else
								mayMoveActiveFrame = false;
						}
					}
					else if (active._type == Button.ButtonType.TabPanel && ((TabPanel)active).IsAutoCaptureOn())
					{
						TabPanel panel = (TabPanel)active;
						if (data.Action == MWin.ControllerAction.Up || data.Action == MWin.ControllerAction.Down)
						{
							if (panel._autoCaptureAllowMoveOffEnds && !data.Repeating)
							{
								if (!(_mwin._activeFrameCaptureItem <= 0 && data.Action == MWin.ControllerAction.Up) &&
									!(_mwin._activeFrameCaptureItem >= (panel.GetNumRows() - 1) && data.Action == MWin.ControllerAction.Down))
									mayMoveActiveFrame = false;
							}
							else
								mayMoveActiveFrame = false;
						}
					}
					else
						mayMoveActiveFrame = false;
				}
				// Don't allow moving the active widget while some things are active
				else if (active._type == Button.ButtonType.TextEdit && active.TextEditIsTextBeingEdited() ||
					(active._type == Button.ButtonType.List && active.ListIsOpen()) ||
					(active._type == Button.ButtonType.HorzScrollbar && (data.Action == MWin.ControllerAction.Left || data.Action == MWin.ControllerAction.Right)))
					mayMoveActiveFrame = false;
				else if (_dontAllowDPadNavigation)
					mayMoveActiveFrame = false;
			}

			switch (data.Action)
			{
			// Actions supported by default
			case MWin.ControllerAction.Primary:
				// Primary on the active hide button fires on release; the press is consumed too.
				if (_hideButton?.IsActive() == true)
				{
					if (!data.ButtonDown)
						_hideButton.CallCallback();
					return true;
				}
				break;
			case MWin.ControllerAction.Secondary:
				if (_extraButton?.IsActive() == true)
				{
					if (!data.ButtonDown)
						_extraButton.CallCallback();
					return true;
				}
				break;
			// Back acts only if Escape would, which excludes platform back handling with no escape
			// or hide button.
			case MWin.ControllerAction.Back:
				if (!_mwin.IsActiveFrameCaptured())
					if (HandleEscapeKeyDown(true)) // only handle buttons that can be escaped - not eg the back button on the Android system
					{
						if (!data.ButtonDown)
							HandleEscapeKeyDown();
						return true;
					}
				break;
			// Moving the active frame between buttons
			case MWin.ControllerAction.Left:
				// On a Choice with the active frame, left and right step through its items before
				// leaving the button. Moves happen on press; the release is consumed.
				if (mayMoveActiveFrame)
				{
					if (data.ButtonDown)
					{
						if (active != null && active._type == Button.ButtonType.Choice && active.IsEnabled() &&
							_mwin.GetActiveFrameButton() == active && _mwin.GetActiveFrameButtonPart() > 0)
						{
							_mwin.SetActiveFrameButtonPart(_mwin.GetActiveFrameButtonPart() - 1);
							_mwin.PlaySound(MWin.SoundEvent.Highlight);
						}
						else
							MoveToButtonNearCursor(active, -1, 0);
					}
					return true;
				}
				break;
			case MWin.ControllerAction.Right:
				if (mayMoveActiveFrame)
				{
					if (data.ButtonDown)
					{
						if (active != null && active._type == Button.ButtonType.Choice && active.IsEnabled() &&
							_mwin.GetActiveFrameButton() == active &&
							_mwin.GetActiveFrameButtonPart() < (active.ChoiceGetNumItems() - 1))
						{
							_mwin.SetActiveFrameButtonPart(_mwin.GetActiveFrameButtonPart() + 1);
							_mwin.PlaySound(MWin.SoundEvent.Highlight);
						}
						else
							MoveToButtonNearCursor(active, 1, 0);
					}
					return true;
				}
				break;
			case MWin.ControllerAction.Up:
				if (mayMoveActiveFrame)
				{
					if (data.ButtonDown)
						MoveToButtonNearCursor(active, 0, -1);
					return true;
				}
				break;
			case MWin.ControllerAction.Down:
				if (mayMoveActiveFrame)
				{
					if (data.ButtonDown)
						MoveToButtonNearCursor(active, 0, 1);
					return true;
				}
				break;
			}

			// Actions not handled above go to the first active button found from the end.
			if (_groups.Count == 0)
				return false;

			if (_dontAllowDPadNavigation)
				return false;

			// Process a specific button
			for (int g = _groups.Count - 1; g >= 0; g--)
			{
				Group group = _groups[g];
				if (!group.IsShown() || group._buttons.Count == 0)
					continue;
				for (int b = group._buttons.Count - 1; b >= 0; b--)
				{
					Button button = group._buttons[b];
					if (button._mwin == _mwin && _mwin != null && _mwin.IsOn() && button.IsActive())
						return button.ProcessControllerInput(data);
				}
			}
			return false;
		}

		public Group GetFirstGroup()
		{
			if (_groups.Count < 1)
			{ Log.Error("No groups."); return null; }
			return _groups[0];
		}

		/// <summary>
		/// Leaves the window with no groups; GetFirstGroup then logs an error.
		/// </summary>
		internal void RemoveAllGroups()
		{
			foreach (Group g in _groups)
				g.RemoveAllButtons();
			_groups.Clear();
		}

		/// <summary>
		/// Neighbours come from the parent's window list for this window's layout; null at either
		/// end or when not found.
		/// </summary>
		public Window GetPrevWindow()
		{
			int wnum = GetWindowNumberInCollection();
			if (wnum < 0)
				return null;
			if (wnum == 0)
				return null;
			return _parent._windows[(int)_windowScreenLayout][wnum - 1];
		}

		public Window GetNextWindow()
		{
			int wnum = GetWindowNumberInCollection();
			if (wnum < 0)
				return null;
			if (wnum >= _parent._windows[(int)_windowScreenLayout].Count - 1)
				return null;
			return _parent._windows[(int)_windowScreenLayout][wnum + 1];
		}

		public int GetWindowNumberInCollection()
		{
			if (_parent == null)
			{ Log.Error("No parent."); return -1; }
			for (int w = 0; w < _parent._windows[(int)_windowScreenLayout].Count; w++)
				if (_parent._windows[(int)_windowScreenLayout][w] == this)
					return w;
			Log.Error("Could not find ourself in collection.");
			return -1;
		}

		/// <summary>
		/// Groups are checked from first to last, and the last active button in the first group
		/// that has one is returned. Hidden windows and hidden groups report none.
		/// </summary>
		internal Button GetActiveButton(bool mustBeATabStop = false)
		{
			if (!_shown)
				return null;
			if (_groups.Count == 0)
				return null;
			foreach (Group group in _groups)
			{
				if (!group.IsShown())
					continue;
				Button active = null;
				foreach (Button b in group._buttons)
					if (b.IsActive())
						if (!mustBeATabStop || b.IsATabStop())
						{
							active = b; // should only be 1
						}
				if (active != null)
					return active;
			}
			return null;
		}

		/// <summary>
		/// Title buttons and the escape button are checked before the groups.
		/// </summary>
		internal Button GetButtonFromID(string buttonId, bool showErrorIfDoesNotExist)
		{
			if (buttonId.IsEmpty())
			{
				if (showErrorIfDoesNotExist)
					Log.Error("No Button ID");
				return null;
			}
			if (_hideButton != null && buttonId.Equals(_hideButton._id))
				return _hideButton;
			if (_extraButton != null && buttonId.Equals(_extraButton._id))
				return _extraButton;
			if (_escapeButton != null && buttonId.Equals(_escapeButton._id))
				return _escapeButton;
			foreach (Group g in _groups)
				foreach (Button b in g._buttons)
					if (b._id.Is(buttonId))
						return b;
			if (showErrorIfDoesNotExist)
			{
				string wName;
				if (_parent != null)
					wName = _parent._id;
				else
					wName = "none";
				Log.Error("Button " + buttonId + " not found in window <" + _id + "> of collection <" + wName + ">");
			}
			return null;
		}

		internal Button GetButtonFromID(string buttonId)
		{
			return GetButtonFromID(buttonId, true);
		}

		private Button SetButtonCallback(string buttonId, Button.Callback cb, int UserData1, int userData_2)
		{
			Button b = GetButtonFromID(buttonId);
			if (b == null)
				return null;
			b.SetCallback(cb, UserData1, userData_2);
			return b;
		}

		/// <summary>
		/// Checks that the button belongs to this window. Hidden buttons fail, with an optional
		/// error, and disabled ones fail silently. The callback is queued by collection, window and
		/// button ids for MWin to run later.
		/// </summary>
		internal bool SendButtonCallCallbackMessage(Button button, bool showErrorIfNotShown = true)
		{
			if (button == null || button._window == null || button._window != this || _parent == null)
			{ Log.Error("Invalid button"); return false; }
			if (!button.IsShown())
			{
				if (showErrorIfNotShown)
					Log.Error("Button is not shown: " + button._id);
				return false;
			}
			if (!button.IsEnabled())
				return false;
			return _mwin.AddMessageToQueue(button._window._parent._id, button._window._id, button._id, MWin.MessageNum.ButtonCallCallback);
		}

		/// <summary>
		/// Switches to controller mode; UseCallbacks switches back.
		/// </summary>
		internal void SetController(CollectionController controller)
		{
			_controller = controller;
			_useController = true;
		}

		/// <summary>
		/// Asserts by default when no controller is in use; returns null in callback mode.
		/// </summary>
		internal CollectionController GetController(bool checkIfExists = true)
		{
			if (checkIfExists)
				Log.Assert(_controller != null && _useController);
			if (!_useController) return null;
			return _controller;
		}

		public void UseCallbacks()
		{
			_useController = false;
		}

		/// <summary>
		/// Centres the body plus title bar as one block in the parent's area. Example: centre Y
		/// 240, H 200, bar 30 gives Y 155, so the whole spans 125 to 355.
		/// </summary>
		public void CenterInCollection()
		{
			if (_parent == null)
				{ Log.ErrorNotSetup(); return; }
			Dimension coArea = _parent._overallArea;
			float titleHOffset = GetTitleBarHeightIfPresent();
			SetOrigPos(coArea.XCenter - _origArea.W / 2f, coArea.YCenter - (_origArea.H - titleHOffset) / 2f);
		}

		/// <summary>
		/// Moves shown buttons in shown groups so their joint bounding box is centred in the
		/// window. Example: W 400 and buttons spanning X 10 to 110 give an adjust of -140, so they
		/// span 150 to 250.
		/// </summary>
		internal void CenterAllShownButtons(bool horz, bool vert)
		{
			if (_groups.Count == 0)
				return;
			float minX = 0;
			float minY = 0;
			float maxX = 0;
			float maxY = 0;
			bool some = false;

			foreach (Group g in _groups)
				if (g.IsShown())
					foreach (Button b in g._buttons)
						if (b.IsShown())
							if (!some)
							{
								minX = b._origArea.X;  maxX = b._origArea.X + b._origArea.W;
								minY = b._origArea.Y;  maxY = b._origArea.Y + b._origArea.H;
								some = true;
							}
							else
							{
								if (b._origArea.X < minX) minX = b._origArea.X;
								if (b._origArea.X + b._origArea.W > maxX) maxX = b._origArea.X + b._origArea.W;
								if (b._origArea.Y < minY) minY = b._origArea.Y;
								if (b._origArea.Y + b._origArea.H > maxY) maxY = b._origArea.Y + b._origArea.H;
							}
			if (!some)
				return;

			// Work out the adjustments to make
			float xAdjust = 0, yAdjust = 0;
			float buttonsAreaXPos = minX + _origArea.X;
			float buttonsAreaYPos = minY + _origArea.Y;
			float buttonsAreaXEnd = maxX + _origArea.X;
			float buttonsAreaYEnd = maxY + _origArea.Y;

			float windowXPos = _origArea.X + _origArea.W / 2;
			float windowYPos = _origArea.Y + _origArea.H / 2;
			if (horz)
			{
				float buttonsW = buttonsAreaXEnd - buttonsAreaXPos;
				xAdjust = windowXPos - buttonsW / 2;
				xAdjust = buttonsAreaXPos - xAdjust;
			}
			if (vert)
			{
				float buttonsH = buttonsAreaYEnd - buttonsAreaYPos;
				yAdjust = windowYPos - buttonsH / 2;
				yAdjust = buttonsAreaYPos - yAdjust;
			}
			foreach (Group g in _groups)
				if (g.IsShown())
					foreach (Button b in g._buttons)
						if (b.IsShown())
						{
							if (horz)
								b._origArea.X -= xAdjust;
							if (vert)
								b._origArea.Y -= yAdjust;
							b.SetOrigArea(b._origArea);
						}
		}

		/// <summary>
		/// Like CenterAllShownButtons, but for a given list. The vertical target is raised by half
		/// the title bar height, and extraAdjust is subtracted from the result on each enabled
		/// axis.
		/// </summary>
		internal void CenterGroupOfButtons(List<Button>buttons, bool horz, bool vert, float extraAdjust = 0f)
		{
			if (buttons == null || buttons.Count == 0)
				{ Log.Error("No buttons"); return; }
			float minX = 0;
			float minY = 0;
			float maxX = 0;
			float maxY = 0;
			bool some = false;

			foreach (Button b in buttons)
				if (b != null && b.IsShown())
				{
					if (!some)
					{
						minX = b._origArea.X;  maxX = b._origArea.X + b._origArea.W;
						minY = b._origArea.Y;  maxY = b._origArea.Y + b._origArea.H;
					}
					else
					{
						if (b._origArea.X < minX) minX = b._origArea.X;
						if (b._origArea.X + b._origArea.W > maxX) maxX = b._origArea.X + b._origArea.W;
						if (b._origArea.Y < minY) minY = b._origArea.Y;
						if (b._origArea.Y + b._origArea.H > maxY) maxY = b._origArea.Y + b._origArea.H;
					}
					some = true;
				}
			if (!some)
				return;

			// Work out the adjustments to make
			float xAdjust = 0, yAdjust = 0;
			float buttonsAreaXPos = minX + _origArea.X;
			float buttonsAreaYPos = minY + _origArea.Y;
			float buttonsAreaXEnd = maxX + _origArea.X;
			float buttonsAreaYEnd = maxY + _origArea.Y;

			float windowXPos = _origArea.X + _origArea.W / 2;
			float windowYPos = _origArea.Y + _origArea.H / 2;
			if (_info.HasTitleBar)
			{
				MWin.LayoutSettings ls = GetLayoutSettings();
				// oK, this rather assumes the window size won't change having two buttons pushed up/down - but we can't fix everybody
				windowYPos -= GetTitleBarHeight() / 2;
			}
			if (horz)
			{
				float buttonsW = buttonsAreaXEnd - buttonsAreaXPos;
				xAdjust = windowXPos - buttonsW / 2;
				xAdjust = buttonsAreaXPos - xAdjust;
				xAdjust += extraAdjust;
			}
			if (vert)
			{
				float buttonsH = buttonsAreaYEnd - buttonsAreaYPos;
				yAdjust = windowYPos - buttonsH / 2;
				yAdjust = buttonsAreaYPos - yAdjust;
				yAdjust += extraAdjust;
			}
			foreach (Button b in buttons)
				if (b != null && b.IsShown())
				{
					if (horz)
						b._origArea.X -= xAdjust;
					if (vert)
						b._origArea.Y -= yAdjust;
					b.SetOrigArea(b._origArea);
				}
		}

		internal void CenterGroupOfButtons(Button[] buttons, bool horz, bool vert)
		{
			if(buttons == null) return;
			List<Button> newList = new List<Button>();
			foreach(Button b in buttons) newList.Add(b);
			CenterGroupOfButtons(newList, horz, vert);
		}

		/// <summary>
		/// Makes the gaps between consecutive shown buttons equal to their average, keeping the
		/// first in place. Example: spans 0-50, 60-110, 200-250 have gaps 10 and 90, average 50, so
		/// the second moves to 100 and the third stays at 200.
		/// </summary>
		internal void SpaceAllShownButtons(bool horz, bool vert)
		{
			int num;
			float totalGapX = 0, totalGapY = 0;
			float lastX = -1, lastY = -1;
			num = 0;
			foreach (Group g in _groups)
				if (g.IsShown())
					foreach (Button b in g._buttons)
						if (b.IsShown() && b._window != null)
						{
							if (lastX >= 0)
							{
								totalGapX += b._origArea.X + b._window._origArea.X - lastX;
								totalGapY += b._origArea.Y + b._window._origArea.Y - lastY;
							}
							lastX = b._origArea.X + b._window._origArea.X + b._origArea.W;
							lastY = b._origArea.Y + b._window._origArea.Y + b._origArea.H;
							num++;
						}
			if (num <= 2)
				return;     // nothing to space with 2 or fewer buttons
			// The average divides by the number of gaps, one fewer than the buttons.
			totalGapX /= num - 1;
			totalGapY /= num - 1;
			lastX = -1;
			foreach (Group g in _groups)
				if (g.IsShown())
					foreach (Button b in g._buttons)
						if (b.IsShown() && b._window != null)
						{
							if (lastX >= 0)
							{
								if (horz)
									b._origArea.X = lastX + totalGapX - b._window._origArea.X;
								if (vert)
									b._origArea.Y = lastY + totalGapY - b._window._origArea.Y;
				                b.SetOrigPos();
							}
							lastX = b._origArea.X + b._window._origArea.X + b._origArea.W;
							lastY = b._origArea.Y + b._window._origArea.Y + b._origArea.H;
						}
		}

		/// <summary>
		/// Same as SpaceAllShownButtons, for the given list in list order.
		/// </summary>
		public void SpaceGroupOfButtons(List<Button> buttons, bool horz, bool vert)
		{
			if (buttons == null || buttons.Count == 0)
			{ Log.Error("No buttons"); return;}

			int num;
			float totalGapX = 0, totalGapY = 0;
			float lastX = -1, lastY = -1;
			num = 0;
			foreach (Button b in buttons)
				if (b != null && b.IsShown() && b._window != null)
				{
					if (lastX >= 0)
					{
						totalGapX += b._origArea.X + b._window._origArea.X - lastX;
						totalGapY += b._origArea.Y + b._window._origArea.Y - lastY;
					}
					lastX = b._origArea.X + b._window._origArea.X + b._origArea.W;
					lastY = b._origArea.Y + b._window._origArea.Y + b._origArea.H;
					num++;
				}
			if (num <= 2)
				return;     // nothing to space with 2 or fewer buttons
			totalGapX /= num - 1;
			totalGapY /= num - 1;
			lastX = -1;
			foreach (Button b in buttons)
				if (b != null && b.IsShown() && b._window != null)
				{
					if (lastX >= 0)
					{
						if (horz)
							b._origArea.X = lastX + totalGapX - b._window._origArea.X;
						if (vert)
							b._origArea.Y = lastY + totalGapY - b._window._origArea.Y;
						b.SetOrigPos();
					}
					lastX = b._origArea.X + b._window._origArea.X + b._origArea.W;
					lastY = b._origArea.Y + b._window._origArea.Y + b._origArea.H;
				}
		}

		internal void SpaceGroupOfButtons(Button[] buttons, bool horz, bool vert)
		{
			if (buttons == null)
				return;
			List<Button> newList = new List<Button>();
			foreach (Button b in buttons) newList.Add(b);
			SpaceGroupOfButtons(newList, horz, vert);
		}

		/// <summary>
		/// Largest bottom edge of any shown button, in original units; 0 when none is shown.
		/// </summary>
		public float GetShownButtonsMaxOrigAreaY2()
		{
			float top = 0f;
			foreach (Group g in _groups)
				foreach(Button b in g._buttons)
					if (b.IsShown())
					{
						if (top == 0f || b.GetOrigAreaY2() > top)
							top = b.GetOrigAreaY2();
					}
			return top;
		}

		// Positions the title, main and info buttons of each line, top to bottom.
		// If the lines don't fit, the main and info buttons make room for the vertical scrollbar.
		// This runs in terms of virtual positions.
		public void ArrangeButtonsInLines(List<ArrangeLine> lines)
		{
			// Margins and gaps scale with MWin's text scale Y. Only lines with ShowTextsAbove are
			// laid out. Other lines with a visible button log an error, and lines with no buttons
			// add 1.5 line gaps of space.
			if (lines == null)
			{ Log.ErrorBadParameters(); return; }
			if (_mwin == null)
			{ Log.ErrorNotSetup(); return; }

			MWin.LayoutSettings ls = _mwin.GetLayoutSettings();
			if (ls == null)
				return;

			float marginY = 15f * _mwin.GetMainAutoResizeTextScaleY();          // from y1 and y2
			float betweenStatsY = 2f * _mwin.GetMainAutoResizeTextScaleY();     // between title and main
			float betweenLinesY = 15f * _mwin.GetMainAutoResizeTextScaleY();    // between lines
			float belowStatsY = 20f * _mwin.GetMainAutoResizeTextScaleY();		// if we need more space
			float betweenH = ls.DefaultButtonH * _mwin.GetMainAutoResizeTextScaleY();    // height of button lines
			float fromX = 20;
			float marginBetweenFields = 20;
			float infoDevW = ls.DefaultButtonW * _mwin.GetMainAutoResizeScaleX();
			float vertScrollW = ls.WindowScrollVertBackW;

			// First, see the y pos we need to be at to draw the odices and title bars
			float y = marginY;
			foreach (ArrangeLine line in lines)
			{
				if (line.TitleButton != null && line.TitleButton.IsShown())
				{
					if (line.MainButton == null || line.MainButton.IsShown())
					{
						if (line.ShowTextsAbove)
						{
							line.TitleButton.UseStandardHeight(false);
							if (line.MainButton != null)
								line.MainButton.UseStandardHeight(false);
							if (line.InfoButton != null)
								line.InfoButton.UseStandardHeight(false);
							Dimension area = line.TitleButton.GetOrigAreaCopy();
							area.Y = y;
							area.H = belowStatsY;
							area.X = fromX;
							// Example: virtual width 640, margins 20, scrollbar 16 give a title
							// width of 584.
							area.W = _mwin._window.VirtualSize.W - fromX - fromX - vertScrollW;
							line.TitleButton.SetOrigArea(area);
							line.TitleButton.SetTextAlign(Font.TextAlign.Left);
							y += belowStatsY + betweenStatsY;
							float width = area.X2;
							Dimension mainArea;
							if (line.MainButton != null)
							{
								mainArea = line.MainButton.GetActualAreaCopy();
								mainArea.Y = y;
								mainArea.H = betweenH;
								mainArea.X = fromX;
								mainArea.W = _mwin._window.VirtualSize.W - fromX - fromX;
								// The info button's default width and a 20 gap are taken off the
								// main button, and the info button goes right after it.
								if (line.InfoButton != null && line.InfoButton.IsShown())
									mainArea.W -= marginBetweenFields + infoDevW;
								line.MainButton.SetOrigArea(mainArea);
								width = mainArea.X2;
							}
							if (line.InfoButton != null && line.InfoButton.IsShown())
							{
								mainArea = line.InfoButton.GetActualAreaCopy();
								mainArea.Y = y;
								mainArea.H = betweenH;
								mainArea.X = width + marginBetweenFields;
								mainArea.W = infoDevW;
								line.InfoButton.SetOrigArea(mainArea);
							}
							y += betweenH + betweenLinesY;
							continue;
						}
					}
				}
				if ((line.TitleButton != null && line.TitleButton.IsShown()) ||
					(line.MainButton != null && line.MainButton.IsShown()) || (line.InfoButton != null && line.InfoButton.IsShown()))
				{   // this IS possible, we would have to indicate a width 
					Log.ErrorNotImplemented();
					continue;
				}
				if (line.TitleButton == null && line.MainButton == null && line.InfoButton == null)
				{   // just skip height
					y += betweenLinesY * 1.5f;
					continue;
				}
			}
			// When the stacked lines reach the screen height below the title bar, main buttons are
			// narrowed and info buttons shifted left by the scrollbar width.
			if (y >= _mwin._window.VirtualSize.H - GetTitleBarHeightIfPresent())
			{   // we need frame size
				foreach (ArrangeLine line in lines)
					if (line.MainButton?.IsShown() == true)
						if (line.InfoButton?.IsShown() == true)
						{
							Dimension area = line.MainButton.GetOrigAreaCopy();
							area.W -= vertScrollW;
							line.MainButton.SetOrigArea(area);
							area = line.InfoButton.GetOrigAreaCopy();
							area.X-= vertScrollW;
							line.InfoButton.SetOrigArea(area);
						}
						else if (line.MainButton?.IsShown() == true)
						{
							Dimension area = line.MainButton.GetOrigAreaCopy();
							area.W -= vertScrollW;
							line.MainButton.SetOrigArea(area);
						}
			}
		}

		/// <summary>
		/// Puts the window's bottom edge yGap above the collection's bottom, or the virtual
		/// screen's when the collection area is unset. Example: H 100, bottom 480, gap 10 give Y
		/// 370.
		/// </summary>
		public void AlignToCollectionBottom(float yGap = 0f)
		{
			if (_parent == null || _mwin?._program?._window == null)
				{ Log.ErrorNotSetup(); return; }
			Dimension coArea;
			if (GetCollection()._overallAreaSet)
				coArea = GetCollection()._overallArea;
			else
				coArea = new Dimension(0f, 0f, _mwin._program._window.VirtualSize.W, _mwin._program._window.VirtualSize.H);
			SetOrigPos(_origArea.X, coArea.Y2 - yGap - _origArea.H);
		}

		#endregion // Main Internal Functions

		#region Internal Main Data

		internal MWin _mwin;        // used internally only - all guaranteed non-NULL, unlike _parent

		/// <summary>
		/// Reported by GetWindowType and replaced by SetType.
		/// </summary>
		private WindowType _type;
		private bool _created;

		/// <summary>
		/// Selects the per-layout screen size, layout settings and parent window list.
		/// </summary>
		private Program.Layout _windowScreenLayout;

		private Button _hideButton;
		private Button _extraButton;
		private int _extraButtonIsSmaller;   // 0 nothing, 1 smaller, 2 smaller again
		/// <summary>
		/// Set when a title button is pressed, cleared on release or when the cursor leaves it;
		/// Render draws Pressed while set.
		/// </summary>
		private bool _hideButtonPressed;
		private bool _extraButtonPressed;

		/// <summary>
		/// Set by Activate and cleared by Deactivate and Hide; picks the High texture state in
		/// Render.
		/// </summary>
		internal bool _active;
		private bool _shown;

		/// <summary>
		/// -1 means no title language token; otherwise Render draws that language string.
		/// </summary>
		private int _titleLangTokenNum;

		// Moving children
		internal bool _movingWindow;
		/// <summary>
		/// Drag anchors recorded when a drag starts: mouse position and actual window position.
		/// </summary>
		private float _movingStartX;
		private float _movingStartY;
		private float _movingOrigX;
		private float _movingOrigY;

		/// <summary>
		/// True while a custom background is in use; then _backTexbutNum is -1.
		/// </summary>
		private bool _hasCustomTexbut;
		private MWin.CustomTexBut _customTexbut;

		private MWIN_WINDOW_KEY_DOWN_CB _keyDownCB;

		private object _context;

		#endregion // Internal Main Data

		#region Internal Functions and Data For Extra Size (Scrollbars)

		/// <summary>
		/// Per-axis scrollbar state, index 0 horizontal and 1 vertical.
		/// </summary>
		public class MWinWinExtraSizeInfo
		{
			/// <summary>
			/// Visible fraction of the content on the axis; 1 when not scrolling.
			/// </summary>
			public Vector2 ScreenPerc;
			/// <summary>
			/// How far the thumb can travel: track length minus thumb length.
			/// </summary>
			public Vector2 ScreenDiff;
			public Dimension SbBack;
			public Dimension SbButton;
			public bool Dragging;
			/// <summary>
			/// -1 or +1 after a track press before or after the thumb; the page is applied on
			/// release.
			/// </summary>
			public sbyte PressedBar;
			/// <summary>
			/// Scroll position and mouse coordinate saved when a thumb drag starts.
			/// </summary>
			public float SbStartPos;
			public float StartMousePos;
			/// <summary>
			/// Scroll amount, clamped between 0 and the extra size on that axis.
			/// </summary>
			public float SbPos;
		}

		/// <summary>
		/// Minus the scroll position on the scrolled axis and 0 on the other; added into button
		/// areas and cancelled for title buttons.
		/// </summary>
		internal Vector2 _extraPos;

		internal MWinWinExtraSizeInfo[] _extraSizeInfo;

		/// <summary>
		/// Kinetic scroller, created only on mobile while an extra size is set.
		/// </summary>
		private Scroller _scroller;
		/// <summary>
		/// Remembers that the scroller took the last press, so the release can be re-sent to
		/// buttons.
		/// </summary>
		private bool _scrollerPressed;

		/// <summary>
		/// Flags from UpdateTitleBar: touching top means the original Y equals the unscaled title
		/// bar height, touching bottom means the original bottom is 480.
		/// </summary>
		private bool _touchingTop;
		private bool _touchingBottom;

		#endregion // Internal Functions and Data For Extra Size (Scrollbars)

		#region Internal Functions and Data For All Button Bouncing

		private bool _allowBouncingButtons;

		private Button _bouncingButton;
		/// <summary>
		/// Progress of the current bounce from 0 to 1; reaching 1 moves to the next button.
		/// </summary>
		private float _bounceTrav;

		#endregion // Internal Functions and Data For All Button Bouncing

		#region Create Info Data Structures

		/// <summary>
		/// Constructor input. Negative W or H means 100, CenterXPos and CenterYPos centre the
		/// window, and texture ids may be the reserved default or none names.
		/// </summary>
		public class CreateInfo
		{
			public WindowType Type;
			public float X;
			public float Y;
			public float W;
			public float H;
			public MoveableType Moveable;
			public bool HasHideButton;
			public bool HasExtraButton;
			public bool HasTitleBar;
			public string TitleStr;
			public string TitleTexbutId;
			public string BackTexbutId;
			public string TitleFontId;
			public Font.TextAlign TitleTextAlign;
			public ColourRGBA TitleTextColour;
			public string HideButtonStr;
			public string HideTexbutId;
			public string ExtraButtonStr;
			public string ExtraTexbutId;
			public string TitleLangToken;
			public string HideButtonLangToken;
			public string ExtraButtonLangToken;
		}

		#endregion // Create Info Data Structures

		#region Callbacks and Callers

		#region Button Pressed

		private Button.CallbackWindow _hideButtonCB;
		private Button.CallbackWindow _extraButtonCB;

		#endregion // Button Pressed

		#region Back button pressed

		private Button.CallbackBack _backButtonCB;

		#endregion // Back button pressed

		#region Empty space pressed

		/// <summary>
		/// Called for a primary press that hit nothing in the window; return true to consume it.
		/// </summary>
		public delegate bool MWIN_WINDOW_EMPTY_PRESS_CB(Window window);

		private MWIN_WINDOW_EMPTY_PRESS_CB _emptyPressCB;

		#endregion // Empty space pressed

		#region Window Key Down Inteceptor

		/// <summary>
		/// Last step of HandleKeyDown; return true to consume the key.
		/// </summary>
		public delegate bool MWIN_WINDOW_KEY_DOWN_CB(Key key, Window window);

		#endregion // Window Key Down Inteceptor		

		#region Control Input Inteceptor

		/// <summary>
		/// Checked first by ProcessControllerInput; return true to stop further handling.
		/// </summary>
		public delegate bool HandleControlInputDelegate(Window window, MWin.ControllerInputData data);
		internal HandleControlInputDelegate _handleControlInputCallback;

		#endregion // Control Input Inteceptor

		#region Controller Callback

		private CollectionController _controller;
		/// <summary>
		/// True after SetController, false after UseCallbacks; GetController returns null while
		/// false.
		/// </summary>
		private bool _useController;

		#endregion // Controller Callback

		#endregion // Callbacks and Callers

		#region Controller Allow Moving Hook Code

		/// <summary>
		/// Return false to stop the d-pad move from fromButton to toButton.
		/// </summary>
		public delegate bool AllowMovingToButtonDelegate(Button fromButton, sbyte xDir, sbyte yDir, Button toButton);
		AllowMovingToButtonDelegate _allowMovingToButtonCB;

		/// <summary>
		/// A navigation target: a button and an optional item index, used for Choice and Panel
		/// items. A null Part means the whole button.
		/// </summary>
		private class ButtonPart
		{
			public Button Button;
			public int? Part;

			public ButtonPart(Button button)
			{
				this.Button = button;
			}

			public ButtonPart(Button button, int? part)
			{
				this.Button = button;
				Part =  part;
			}

			/// <summary>
			/// Debug text "id_part", or just the id for a whole button.
			/// </summary>
			public override string ToString()
			{
				if(Button == null) return "(No Button)";
				if(Part == null) return Button._id;
				return Button._id + "_" + Part;
			}
		}

		/// <summary>
		/// Action and focused button of the last controller press, used to swallow a release after
		/// focus moved.
		/// </summary>
		private MWin.ControllerAction _lastAction;
		private Button _lastActionButton;

		#endregion // Controller Allow Moving Hook Code

		#region Auto-Oranigse Button Lines

		// adds a simple button set, main on bottom, which the above appear on
		public class ArrangeLine
		{
			public Button TitleButton;
			public Button MainButton;
			public Button InfoButton;
			/// <summary>
			/// Defaults to true on phones; ArrangeButtonsInLines lays out only lines with it set.
			/// </summary>
			public bool ShowTextsAbove;

			public ArrangeLine(Button title, Button main)
			{
				TitleButton = title;
				MainButton = main;
				InfoButton = null;
				ShowTextsAbove = Platform.IsPhone();
			}

			public ArrangeLine()
			{
				TitleButton = null;
				MainButton = null;
				InfoButton = null;
				ShowTextsAbove = Platform.IsPhone();
			}

			public ArrangeLine(Button title, Button main, Button info)
			{
				TitleButton = title;
				MainButton = main;
				InfoButton = info;
				ShowTextsAbove = Platform.IsPhone();
			}
		}

		#endregion // Auto-Oranigse Button Lines
	}
}

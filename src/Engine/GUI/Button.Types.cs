using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Engine.GUI {
// Handles the user editing a text
public partial class Button {

	/// <summary>
	/// Runs every edit through the verify callback, the length limit, cursor clamping, the optional
	/// per-key callback and the key sound, in that order. Returns false, and changes nothing, when
	/// there is no text or verification rejects it.
	/// </summary>
	bool TextEditVerifyAndSetInfoText(string text, int? advanceCursorLength, bool callCallback = true) {
		if (_textEditInfo.Text == null) {
			Log.ErrorNotSetup();
			return false;
		}

		if (_textEditInfo.VerifyTextOkCB != null) {
			if (!_textEditInfo.VerifyTextOkCB(text))
				return false;
		}

		// The new text is stored before truncation, so a verify callback sees the untruncated
		// string; MaxLength null or 0 or below means no limit. Example: MaxLength 5 and "abcdefg"
		// keeps "abcde".
		_textEditInfo.Text.SetText(text);
		if (_textEditInfo.MaxLength != null && _textEditInfo.MaxLength > 0) {
			if ((int)_textEditInfo.MaxLength < _textEditInfo.Text.Text.Length)
				_textEditInfo.Text.SetText(_textEditInfo.Text.Text.Substring(0, (int)_textEditInfo.MaxLength));
		}

		// The cursor is moved only after truncation and then clamped to 0..Text.Length, so a paste
		// cut by MaxLength never leaves Pos past the end of the text.
		if (advanceCursorLength.HasValue) {
			_textEditInfo.Pos += (int)advanceCursorLength;
			if (_textEditInfo.Pos < 0)
				_textEditInfo.Pos = 0;
			if (_textEditInfo.Pos > _textEditInfo.Text.Text.Length)
				_textEditInfo.Pos = _textEditInfo.Text.Text.Length;
		}
		TextEditUpdateCursor();

		if (callCallback) {
			// The per-key callback fires only when asked for, when a callback exists and when the
			// control is shown, so hidden controls stay silent.
			if (_textEditInfo.CallCallbackForEachKeypress) {
				if (HasCallback(false)) {
					if (IsShown()) {
						CallbackInfo ci = FillCallbackInfo();
						// Enter and Escape close editing with other values (1 and 0 are passed to
						// TextEditTurnOffEditing), so listeners can tell a per-key update apart
						// from a close.
						ci.TextEditCloseVal = -1;           // -1 so we know it's not from Enter or Escape
						CallCallback(ci);
					}
				}
			}
		}

		TextEditPlayKeySound();

		return true;
	}

	/// <summary>
	/// Returns true when the key was used, so callers do not pass it on. When not editing, only
	/// Enter is used, and it starts editing.
	/// </summary>
	bool TextEditHandleKeyDown2(Key key) {
		if (!_textIsBeingEdited) {
			if (key == Key.Enter) {
				TextEditTurnOnEditing(1);
				return true;
			}
			return false;
		}

		if (_textEditInfo.Text == null) {
			Log.Error("No text");
			return false;
		}

		if (key == Key.Escape) {
			TextEditTurnOffEditing(0);
			return true;
		}
		if (key == Key.Enter) {
			TextEditTurnOffEditing(1);
			return true;
		}

		if (key == Key.Left) {
			if (_textEditInfo.Pos > 0)
				_textEditInfo.Pos--;
			TextEditUpdateCursor();
			TextEditPlayKeySound();
			return true;
		}

		if (key == Key.Right) {
			if (_textEditInfo.Pos < _textEditInfo.Text.Text.Length)
				_textEditInfo.Pos++;
			TextEditUpdateCursor();
			TextEditPlayKeySound();
			return true;
		}

		if (key == Key.Home) {
			_textEditInfo.Pos = 0;
			TextEditUpdateCursor();
			TextEditPlayKeySound();
			return true;
		}

		if (key == Key.End) {
			_textEditInfo.Pos = _textEditInfo.Text.Text.Length;
			TextEditUpdateCursor();
			TextEditPlayKeySound();
			return true;
		}

		if (key == Key.Back) {
			// At the start of the text there is nothing to delete; the key is still reported as
			// handled.
			if (_textEditInfo.Pos <= 0)
				return true;
			// Backspace removes the character before the cursor and moves it back one. Example:
			// "abcd" with Pos 2 gives "acd" with Pos 1. If verification rejects the text, neither
			// the text nor Pos changes.
			TextEditVerifyAndSetInfoText(_textEditInfo.Text.Text.Substring(0, _textEditInfo.Pos - 1) + _textEditInfo.Text.Text.Substring(_textEditInfo.Pos), -1, true);
			return true;
		}

		if (key == Key.Delete) {
			if (_textEditInfo.Pos >= _textEditInfo.Text.Text.Length)
				return true;
			// Delete removes the character at the cursor, so the cursor keeps its position
			// (advance 0). Example: "abcd" with Pos 2 gives "abd" with Pos 2.
			TextEditVerifyAndSetInfoText(_textEditInfo.Text.Text.Substring(0, _textEditInfo.Pos) + _textEditInfo.Text.Text.Substring(_textEditInfo.Pos + 1), 0, true);
			return true;
		}

		// Up and Down are swallowed while editing so they cannot move focus to another control in
		// the middle of an edit.
		if (key == Key.Up || key == Key.Down)
			return true;

		return false;
	}

	/// <summary>
	/// Maps gamepad actions onto the same key handling as the keyboard. Primary and Back act on
	/// release, while the cursor moves act on press.
	/// </summary>
	bool TextEditProcessControllerInput(MWin.ControllerInputData data) {
		switch (data.Action) {
		case MWin.ControllerAction.Primary:
			if (!data.ButtonDown) {
				if (!_textIsBeingEdited)
					TextEditHandleMousePress();
				else {
					TextEditHandleKeyDown(Key.Enter);
				}
			}
			return true;

		case MWin.ControllerAction.Secondary:
		case MWin.ControllerAction.Tertiary:
			return true;

		case MWin.ControllerAction.Back:
			// When not editing, Back is left to the caller, for example to close the menu.
			if (!_textIsBeingEdited)
				return false;
			if (!data.ButtonDown)
				TextEditHandleKeyDown(Key.Escape);
			return true;

		case MWin.ControllerAction.Left:
		case MWin.ControllerAction.Right:
		case MWin.ControllerAction.Up:
		case MWin.ControllerAction.Down:
			if (TextEditIsTextBeingEdited()) {
				if (data.ButtonDown) {
					if (data.Action == MWin.ControllerAction.Left)
						TextEditHandleKeyDown(Key.Left);
					if (data.Action == MWin.ControllerAction.Right)
						TextEditHandleKeyDown(Key.Right);
					if (data.Action == MWin.ControllerAction.Up)
						TextEditHandleKeyDown(Key.Home);
					if (data.Action == MWin.ControllerAction.Down)
						TextEditHandleKeyDown(Key.End);
				}
				return true;
			}
			// When not editing, directional input falls out of the switch and returns false so it
			// can move focus between controls.
			break;

		// Unlike the directional actions, these are consumed even when not editing, and
		// TextEditHandleKeyDown is called either way.
		case MWin.ControllerAction.ChangeLeft:
		case MWin.ControllerAction.ChangeRight:
		case MWin.ControllerAction.ChangeLeftAlt:
		case MWin.ControllerAction.ChangeRightAlt:
			if (data.ButtonDown) {
				if (data.Action == MWin.ControllerAction.ChangeLeft)
					TextEditHandleKeyDown(Key.Left);
				if (data.Action == MWin.ControllerAction.ChangeRight)
					TextEditHandleKeyDown(Key.Right);
				if (data.Action == MWin.ControllerAction.ChangeLeftAlt)
					TextEditHandleKeyDown(Key.Home);
				if (data.Action == MWin.ControllerAction.ChangeRightAlt)
					TextEditHandleKeyDown(Key.End);
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// The stick must pass half deflection on either side; RightStickInputRepeat paces the repeats,
	/// and input past the threshold is consumed even on ticks where no move happens.
	/// </summary>
	bool TextEditHandleControllerRightStickInput(float xDir) {
		if (TextEditIsTextBeingEdited()) {
			if (xDir < -0.5f) {
				if (RightStickInputRepeat(true))
					TextEditHandleKeyDown(Key.Left);
				return true;
			}
			if (xDir > 0.5f) {
				if (RightStickInputRepeat(true))
					TextEditHandleKeyDown(Key.Right);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// On mobile, editing that began with a single touch (Entering 2) survives deactivation,
	/// presumably so the on-screen keyboard stays up. Deactivation ends editing as if Escape were
	/// pressed (0).
	/// </summary>
	void TextEditDeactivate() {
		if (_textIsBeingEdited)
			if (!Platform.IsMobile() || _textEditInfo.Entering != 2)
				TextEditTurnOffEditing(0);
	}
	internal bool IsTextBeingEditing() {
		return _textIsBeingEdited;
	}

	/// <summary>
	/// Every cursor move or edit plays the same option-move sound, and none plays when no MWin is
	/// attached.
	/// </summary>
	void TextEditPlayKeySound() {
		if (_mwin != null)
			_mwin.PlaySound(MWin.SoundEvent.OptionMove);
	}

	internal class PieInfo {
		/// <summary>
		/// Fraction of the circle filled by the part slice.
		/// </summary>
		public float PartSize;            // 0.0 = 0 .. 1.0 = full circle
		public float FullSize;
		public ColourRGBA PartCol;
		public ColourRGBA FullCol;
		public ColourRGBA RimCol;
		public TriangleList PartTriList;
		public TriangleList FullTriList;
		public TriangleList RimTriList;
	}

	internal class RangeInfo {
		public RangeInfo() {
		}
	}

	internal class ChoiceInfo {
		public bool UseArrows;
		public int Sel;
		public int Num;
		public MWin.TextsCB TextsCb;
		public MWin.StringsCB StringsCb;
		/// <summary>
		/// Reading the choice text falls back on whichever of Texts and Strings is filled.
		/// </summary>
		public TextContainer[] Texts;           // Either this or Strings must be filled out
		public string[] Strings;				// Either this or Texts must be filled out
		public float[] Widths;                 // Optional: used for width of text boxes if the text contains the '~' separator
		public bool LangSet;

		public bool WantHighlightCallbacks;
		public int HighlightedItem;

		public bool SelHasExtraWidth;
		public float SelExtraWidthMult;

		public bool AdjustWidthsUsingTextsWidths;
		public bool RenderUsingButtons;
		public Margin? RenderUsingButtonsMargin;
	}

	public delegate void ActivatedDelegate(bool active);

	public enum ButtonType {
		Unset = -1,
		TitleBarButton,
		PushButton,
		Text,
		TextEdit,
		HorzScrollbar,
		VertScrollbar,
		ProgressBar,
		List,
		Checkbox,
		Choice,
		Panel,
		ColourPicker,
		Pie,
		Graph,
		Script,
		TabPanel,
		Range,
		Frame,
		Editor,
	}

	public delegate void Callback(MWin mwin, CallbackInfo ci, int userData1, int userData2);
	public delegate bool CallbackBack(bool buttonDown);
	public delegate void CallbackButton(Button button);
	public delegate bool CallbackKeyDown(Key key, Button button);
	public delegate bool CallbackMouseWheel(float linesToMove);
	public delegate void CallbackPlain();
	public delegate void CallbackWindow(Window window);

	struct CheckOkInfo {
		public MWin MWin;
		public string CollectionId;
		public string WindowId;
		public string ButtonId;
	}

	public delegate void EXTRA_RENDER_CB(Button button, in Dimension area, Textures.State state, int userDataNum);
	public delegate bool HandleControlInputDelegate(Button button, MWin.ControllerInputData data);

	public class CallbackInfo {
		public string Id;
		public string ParentId;
		public Button Button;       // Do not use this anymore -- pass in by value instead

		// TextEdit varData
		public int TextEditCloseVal;

		// Scrollbar varData
		public bool ScrollbarDragging;
		public double ScrollbarPos;

		// List varData
		public sbyte ListClosed;
		public int ListSel;

		// Checkbox varData
		public bool CheckboxChecked;

		// Choice varData
		public int ChoiceSel;
		public bool ChoiceHighlighting;

		// Panel varData
		public int PanelVal;
		public int PanelPos;
		/// <summary>
		/// Used to tell a press apart from a release, so a selection is not applied twice.
		/// </summary>
		public sbyte PanelFromMousePress;	// 1 = from mouse press; 2 = from mouse up; 0 = neither

		// ColourPicker varData
		public bool ColourDragging;

		// Tabpanel varData
		public int TabpanelRow;     // If it's already showing a tab then this is the currently shown tab; otherwise it's the tab being mouse-overed; otherwise it's -1
		public bool TabpanelSel;    // True if a tab has been selected
		public bool TabpanelSortChanged;
		public sbyte TabpanelFromMousePress;	// 1 = from mouse press; 2 = from mouse up; 0 = neither

		// Range varData
		public bool RangeDragging;

		/// <summary>
		/// -1 marks selection fields as unset, since 0 is a valid index.
		/// </summary>
		public CallbackInfo() {
			ListSel = -1;
			ChoiceSel = -1;
			PanelVal = -1;
			PanelPos = -1;
			TabpanelRow = -1;
		}
	}

	internal class RegVar {
		public RegVarType VarType;
		public BoolHolder BoolVar;
		public SByteHolder SByteVar;
		public ByteHolder ByteVar;
		public IntHolder IntVar;
		public int IntDiv;
		public UIntHolder UIntVar;
		public uint UIntDiv;
		public ShortHolder ShortVar;
		public short ShortDiv;
		public UShortHolder UShortVar;
		public ushort UShortDiv;
		public LongHolder LongVar;
		public long LongDiv;
		public ULongHolder ULongVar;
		public ulong ULongDiv;
		public FloatHolder FloatVar;
		public float FloatDiv;
		public ColourRGBHolder ColourRgbVar;
		public StringHolder StrVar;

		public RegVar() {
		}
	}

	public enum RegVarType {
		Unset = 0,
		Bool,
		SByte,
		Byte,
		Int,
		UInt,
		Short,
		Ushort,
		Long,
		ULong,
		Float,
		TwoFloats,
		ColourRGB,
		String,
		Area,
	}

	public delegate void UpdateVarCallback(Button button);

	class ListInfo {
		Button _button;

		public int pos;					// Used only for finding the "Small Start" to begin rendering the text from
		public int numEntries;
		public MWin.TextsCB textsCb;
		public TextContainer[] texts;
		public MWin.StringsCB stringsCb;
		public string[] strings;
		public bool langSet;

		public bool isOpen;				// Is the dropdown list open?
		public int openStartPos;        // The 'pos' since we opened the dropdown
		public int openEndPos;
		public int openSelPos;          // The 'pos' but for item 'openSel'
		public int openOrigSelPos;      // The selected position before we opened the dropdown
		public float openMainY;
		public float openMainH;
		public float openTopY;
		public float openTopH;
		public float openBottomY;
		public float openBottomH;
		public float openSelY;          // This is the 'Y' for the -top- of the item pointed to by xxx.Sel when we open the dropdown (it sort of crops).  This is the Y of the overall selection
		public bool openCanScrollUp, openCanScrollDown;
		public float openScrollUpY;		// There should always be a scroll buttons when the dropdown is open but check "openCanScrollXXX" first!
		public float openScrollUpH;
		public float openScrollDownY;
		public float openScrollDownH;
		public int openScrollAmount;
		public int openScrollSpeed;     // When the user holds down the mouse on the up/down scroll buttons, initally the scroll speed is slow so we can select a single item.  But it gets faster quickly if they continue to pressa down
		public double openTime;			// When the dropdown open was last opened (used for auto-scrolling and initial scroll speed and press time)
		public Vector2 openButtonPos;	// Where the user clicked on the popup button to make it pop open

		/// <summary>
		/// Holds which scroll button is held on mobile, so auto-scrolling continues while the
		/// finger stays down.
		/// </summary>
		public sbyte buttonHeldDownMobile;      // 0 = not pressing up/down buttons;  1 = pressing up;  2 = pressing down

		// We need to do all of this at construction so everything is non-null and so we don't get blank "texts" if we call SetText...

		public ListInfo(Button button) {
			_button = button;

			pos = 0;
			numEntries = 0;
			textsCb = null;
			texts = null;
			stringsCb = null;
			strings = null;
			langSet = false;

			isOpen = false;
			openStartPos = -1;
			openEndPos = -1;
			openSelPos = -1;
			openOrigSelPos = -1;
			openMainY = -1.0f;
			openMainH = -1.0f;
			openTopY = -1.0f;
			openTopH = -1.0f;
			openBottomY = -1.0f;
			openBottomH = -1.0f;
			openSelY = -1.0f;
			openCanScrollUp = false;
			openCanScrollDown = false;
			openScrollUpY = -1.0f;
			openScrollUpH = -1.0f;
			openScrollDownY = -1.0f;
			openScrollDownH = -1.0f;
			openScrollAmount = 0;
			// Scrolling starts slow so a single item can be picked; see openScrollSpeed.
			openScrollSpeed = L_START_SCROLL_SPEED;

			buttonHeldDownMobile = 0;
		}
	}

	internal class PanelInfo {
		public bool allowNoPos;
		public int pos;                         // -1 = none
		public int lastPosPressed;				// -1 = none
		public bool[] selList;                  // The allocated size is 'pos_list_params.numEntries'
		public int numEntries;			        // Only set -after- calling Init()...
		public int numPerPage;					// Num actually able to be in one page at the moment, after checking the size and such
		public int numPerPageStd;			    // Num to put in a page as the 'standard'
		public bool allowMultisel;
		public bool pressTogglesSel;
		public bool showSel;
		public MWin.TextsCB textsCb;
		public MWin.StringsCB stringsCb;
		public TextContainer[] texts;
		public string[] strings;
		public bool langSet;
		public PANEL_ITEM_RENDER_CB panelItemRenderCb;
		/// <summary>
		/// Can run past both ends while dragging, so readers must not assume it is within
		/// 0..numEntries.
		/// </summary>
		public float panelDisplayPos;	        // The absolute pos at the top; so 0.0 = the top of the 1st entry (can be any value -vert_intvl_to_0 .. (numEntries-numPerPage)+vert_intvl)
		public float itemHeight;
		public int maxStrLen;
		public bool showSideBar;
		public PanelSideBarInfo sideBar;
		public List<ColourRGBA> cols;
		public bool AutoCaptureOn;
		public bool AutoCaptureAllowMoveOffEnds;
		public bool CaptureItemSet;
		public float startDragY;
		public float lastDragY;
		public float lastDragY2;
		public double lastDragTime;
		public double lastDragTime2;
		public float startDisplayPos;
		public float afterDragSpeed;

		public PanelInfo() {
			showSel = true;
		}
	}

	public delegate void PANEL_ITEM_RENDER_CB(Button button, in Dimension area, Textures.State state, int itemNum);

	internal struct PanelSideBarInfo {
		public float BoxW, X1, W;
		public float Y1, H;
		public float X2, Y2;
		public float ButX1, ButW;
		public float ButY1, ButY2, ButH;
		public float ButCalcH;
		public float ButTopY, ButBotY;
		public float ButTotalH;
	}

	internal class PictureInfo {
		public sbyte PicAttached;
		public Texture Tex;
		public Picture Epic;
		public bool EpicDoTick;
		public float EpicTickSpeedMult;
		public bool HasTCs;
		public TexCoords TCs;
		public bool HasBorders;
		public float[] Borders = new float[4];
		public bool HasArea;
		public Dimension Area;
		public Dimension ActualArea;
		public float Alpha = 1.0f;
		public bool TurnOffCrop;
	}

	internal class TextEditInfo {
		public bool CursorOn;
		/// <summary>
		/// Value 2 is checked by TextEditDeactivate to keep touch-started editing alive on mobile.
		/// </summary>
		public sbyte Entering;      // -1 = exiting; 1 = entering; 2 = entering via a single touch on mobile; 0 otherwise
		public TextContainer Text;
		public int? MaxLength;
		public int Pos;
		public TextEditType Type;
		public MWin.VerifyTextOkDelegate VerifyTextOkCB;
		public MWin.VoidVoidCB StartEditingCb;
		public bool ClearText;
		public bool CallCallbackForEachKeypress;
		public bool HideLetters;		// Show asterisks in place of letters, for password entry etc
		public bool FirstLetterCaps;	// Force the first letter for every letter to be capitalized (english-ified at the moment)
		public TextContainer CursorText;
		public TextContainer SpaceText;
		public TextContainer AsteriskText;

		public TextEditInfo() {
			CursorOn = false;
			Entering = 0;
			// Text starts as an empty container, never null, so the null checks in the editing
			// code pass from the outset.
			Text = new TextContainer("");
			MaxLength = null;
			Pos = 0;
			Type = TextEditType.String;
			StartEditingCb = null;
			ClearText = false;
			CallCallbackForEachKeypress = false;
			HideLetters = false;
			FirstLetterCaps = false;
			CursorText = new TextContainer("I");
			SpaceText = new TextContainer(" ");
			AsteriskText = new TextContainer("*");
		}
	};

	public enum TextEditType {
		String = 0,
		Number,
		IpAddress,
		Email,
	}
}
}

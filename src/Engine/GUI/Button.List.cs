/*
 * Lets a Button hold one registered numeric, boolean or colour variable, and runs its drop-down
 * list mode. Each register method records which holder is active in _regVar, and most numeric ones
 * also store a non-zero divisor. Lists take their entries from one of five sources: a text
 * callback, a text array, a string callback, a string array or a language token. The setters clear
 * the other sources, and every reader checks them in the same priority order. While the list is
 * open, ListOpen, ListTick, ListTraverse and ListClose share the open-state fields in _listInfo.
 * ListCalcOpenListVariables recomputes the on-screen geometry from those fields, and
 * ListRenderOnTopOfOtherButtons draws it.
 */
using System;

namespace Engine.GUI
{
	// ######################################################################## //
	// ########################################################################
	// Button
	// ########################################################################
	// ######################################################################## //

	public partial class Button
	{
		// ######################################################## //
		// start of functions
		// ######################################################## //

		// ======================================================== //
		// variables
		// ======================================================== //

		public bool RegisterShortVariable(ShortHolder regVar, short shortDiv = 1)
		{
			// A zero divisor is rejected before anything is written, so the earlier registration
			// stays in effect. The error text calls it a multiplier, but it is stored as ShortDiv.
			if (shortDiv == 0)
			{
				Log.Error("Zero val passed as mult");
				return false;
			}
			// Only VarType decides which holder is active. Registering a new type switches VarType
			// but leaves the other holder fields as they were.
			_regVar.VarType = RegVarType.Short;
			_regVar.ShortVar = regVar;
			_regVar.ShortDiv = shortDiv;
			return true;
		}

		/// <summary>
		/// Works the same way as the short version: a zero divisor logs an error and returns false,
		/// otherwise the holder and divisor replace the active registration.
		/// </summary>
		public bool RegisterUnsignedShortVariable(UShortHolder regVar, ushort ushortDiv = 1)
		{
			if (ushortDiv == 0)
			{
				Log.Error("Zero val passed as mult");
				return false;
			}
			_regVar.VarType = RegVarType.Ushort;
			_regVar.UShortVar = regVar;
			_regVar.UShortDiv = ushortDiv;
			return true;
		}

		public bool RegisterLongVariable(LongHolder regVar, long longDiv = 1)
		{
			if (longDiv == 0)
			{
				Log.Error("Zero val passed as mult");
				return false;
			}
			_regVar.VarType = RegVarType.Long;
			_regVar.LongVar = regVar;
			_regVar.LongDiv = longDiv;
			return true;
		}

		public bool RegisterUnsignedLongVariable(ULongHolder regVar, ulong ulongDiv = 1)
		{
			if (ulongDiv == 0)
			{
				Log.Error("Zero val passed as mult");
				return false;
			}
			_regVar.VarType = RegVarType.ULong;
			_regVar.ULongVar = regVar;
			_regVar.ULongDiv = ulongDiv;
			return true;
		}

		/// <summary>
		/// Bool, sbyte and byte registrations take no divisor, so they always succeed and return
		/// true.
		/// </summary>
		public bool RegisterBoolVariable(BoolHolder regVar)
		{
			_regVar.VarType = RegVarType.Bool;
			_regVar.BoolVar = regVar;
			return true;
		}

		public bool RegisterSByteVariable(SByteHolder regVar)
		{
			_regVar.VarType = RegVarType.SByte;
			_regVar.SByteVar = regVar;
			return true;
		}

		public bool RegisterByteVariable(ByteHolder regVar)
		{
			_regVar.VarType = RegVarType.Byte;
			_regVar.ByteVar = regVar;
			return true;
		}

		/// <summary>
		/// The float divisor is compared exactly against zero. A very small non-zero value such as
		/// 0.0001f passes the check.
		/// </summary>
		public bool RegisterFloatVariable(FloatHolder regVar, float floatDiv = 1.0f)
		{
			if (floatDiv == 0)
			{
				Log.Error("Zero val passed as mult");
				return false;
			}
			_regVar.VarType = RegVarType.Float;
			_regVar.FloatVar = regVar;
			_regVar.FloatDiv = floatDiv;
			return true;
		}

		/// <summary>
		/// A null holder clears the registration to Unset instead of failing, so this method always
		/// returns true. A non-null holder also resets FloatDiv to 1.
		/// </summary>
		public bool RegisterColourRGBVariable(ColourRGBHolder regVar)
		{
			if (regVar != null)
			{
				this._regVar.VarType = RegVarType.ColourRGB;
				this._regVar.ColourRgbVar = regVar;
				_regVar.FloatDiv = 1;
			}
			else
			{
				this._regVar.VarType = RegVarType.Unset;
				this._regVar.ColourRgbVar = null;
			}
			return true;
		}

		/// <summary>
		/// Records the identity of this button (MWin, button id, window id, collection id) in one
		/// of four slots, 0 to 3. DoWeStillExist later checks against this snapshot. An isolated
		/// button may have no window or parent, so missing ids are only logged when the button is
		/// not isolated.
		/// </summary>
		private void FillStillExistsCheckInfo(sbyte index)
		{
			if (index < 0 || index >= 4)
			{
				Log.ErrorInternalError();
				return; 
			}
			_checkOkInfos[index] = new CheckOkInfo();
			_checkOkInfos[index].MWin = _mwin;
			_checkOkInfos[index].ButtonId = _id;
			if (_window != null)
			{
				_checkOkInfos[index].WindowId = _window._id;
			}
			else if (!IsIsolated())
			{
				Log.Error("No window.");
			}
			if (_window != null && _window._parent != null)
			{
				_checkOkInfos[index].CollectionId = _window._parent._id;
			}
			else if (!IsIsolated())
			{
				Log.Error("No collection.");
			}
		}

		/// <summary>
		/// Decides whether this button is still the same live object that was recorded in the given
		/// slot, typically after a callback that may have torn down the GUI. Every check must pass:
		/// the program and window exist, the snapshot is filled in, the MWin is unchanged and on,
		/// and for non-isolated buttons a lookup by the stored ids returns this exact instance.
		/// </summary>
		private bool DoWeStillExist(sbyte index)
		{
			if (index < 0 || index >= 4)
			{
				Log.ErrorInternalError();
				return false;
			}
			if (this == null)
			{
				return false;
			}
			if (_mwin == null || _mwin._program == null || _mwin._window == null)
			{
				return false;
			}
			var info = _checkOkInfos[index];
			if (!IsIsolated())
			{
				// Isolated buttons never record window or collection ids, so only the MWin part of
				// the snapshot is required for them.
				if (info.MWin == null || info.CollectionId.IsEmpty() ||
				    info.WindowId.IsEmpty())
				{
					Log.ErrorNotSetup();
					return false;
				}
			}
			else
			{
				if (info.MWin == null)
				{
					Log.ErrorNotSetup();
					return false;
				}
			}
			if (info.MWin != _mwin)
			{
				return false;
			}
			if (!info.MWin.IsOn())
			{
				return false;
			}
			if (!IsIsolated())
			{
				// An id match alone is not enough. A rebuilt window could reuse the same ids for a
				// new Button object, so the looked-up instance must also be reference-equal to
				// this one.
				var b = info.MWin.GetButtonFromIDs(info.CollectionId, info.WindowId, info.ButtonId, false);
				if (b == null)
				{
					return false;
				}
				if (b != this)
				{
					return false;
				}
			}
			if (!AreWeStillCreatedOk())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Creation counts as intact only when _createdOk is set and _createdCheckB is exactly
		/// _createdCheckA + 1. For example, A=7 and B=8 passes, while B=7 or B=9 fails.
		/// </summary>
		private bool AreWeStillCreatedOk()
		{
			if (!_createdOk || _createdCheckB != _createdCheckA + 1)
			{
				return false;
			}
			return true;
		}

		// ======================================================== //
		// list functions
		// ======================================================== //

		private void ListReset()
		{
			// Replaces the whole list state, including open-state fields and every entry source,
			// with a fresh ListInfo bound to this button.
			_listInfo = new ListInfo(this);
		}

		/// <summary>
		/// numEntries may be smaller than texts.Length; entries beyond numEntries are ignored.
		/// Unlike the callback setters, this one does not push entry 0 to the button text.
		/// </summary>
		public void ListSetTexts(int numEntries, TextContainer[] texts)
		{
			if (_type != ButtonType.List)
			{
				Log.Error("button not a list: " + _id);
				return;
			}
			if (texts == null || texts.Length == 0)
			{
				Log.Error("No texts:" + _id);
				return;
			}
			if (texts.Length < numEntries)
			{
				Log.Error("Not enough texts:" + _id);
				return;
			}
			// Each setter resets the position to 0, closes the list and clears the other four
			// sources. This keeps the priority chain in the readers from picking up a stale
			// source.
			_listInfo.pos = 0;
			_listInfo.numEntries = numEntries;
			_listInfo.textsCb = null;
			_listInfo.texts = texts;
			_listInfo.stringsCb = null;
			_listInfo.strings = null;
			_listInfo.langSet = false;
			SetTextLanguageToken(null);
			_listInfo.isOpen = false;
			_leftArrow = false;
			_rightArrow = false;
			_setup = true;
		}

		/// <summary>
		/// Works like the text-array setter, but stores plain strings. Readers return them directly
		/// instead of going through GetTextOrNull.
		/// </summary>
		public void ListSetStrings(int numEntries, string[] strs)
		{
			if (this._type != ButtonType.List)
			{
				Log.Error("button not a list: " + this._id);
				return;
			}
			if (strs == null || strs.Length == 0)
			{
				Log.Error("No strings:" + this._id);
				return;
			}
			if (strs.Length < numEntries)
			{
				Log.Error("Not enough strings:" + this._id);
				return;
			}
			this._listInfo.pos = 0;
			this._listInfo.numEntries = numEntries;
			this._listInfo.textsCb = null;
			this._listInfo.texts = null;
			this._listInfo.stringsCb = null;
			this._listInfo.strings = strs;
			this._listInfo.langSet = false;
			this.SetTextLanguageToken(null);
			this._listInfo.isOpen = false;
			_leftArrow = false;
			_rightArrow = false;
			this._setup = true;
		}

		/// <summary>
		/// Uses the whole array as the entry list. Null is caught here, so the inner overload's
		/// empty and length checks still apply.
		/// </summary>
		public void ListSetTexts(TextContainer[] texts)
		{
			if (texts == null)
			{
				Log.Error("Null texts: " + _id);
				return;
			}
			this.ListSetTexts(texts.Length, texts);
		}

		public void ListSetStrings(string[] strs)
		{
			if (strs == null)
			{
				Log.Error("Null strings: " + _id);
				return;
			}
			ListSetStrings(strs.Length, strs);
		}

		/// <summary>
		/// Zero entries are allowed here, unlike in the language-token setter. The callback is only
		/// invoked for entry 0, to set the visible text, when there is at least one entry.
		/// </summary>
		public void ListSetTextsCallback(int numEntries, MWin.TextsCB textsCb)
		{
			if (_type != ButtonType.List)
			{
				Log.Error("button not a list: " + _id);
				return;
			}
			if (numEntries < 0)
			{
				Log.Error("invalid num entries: " + numEntries);
				return;
			}
			_listInfo.pos = 0;
			_listInfo.numEntries = numEntries;
			_listInfo.textsCb = textsCb;
			_listInfo.texts = null;
			_listInfo.stringsCb = null;
			_listInfo.strings = null;
			_listInfo.langSet = false;
			SetTextLanguageToken(null);
			_listInfo.isOpen = false;
			_leftArrow = false;
			_rightArrow = false;
			_setup = true;
			if (numEntries > 0 && textsCb != null)
			{
				var curText = textsCb(0, this);
				SetText(curText);
			}
		}

		/// <summary>
		/// Mirrors ListSetTextsCallback but with a string-producing callback. With numEntries of 0,
		/// or a null callback, the button text is left unchanged.
		/// </summary>
		public void ListSetStringsCallback(int numEntries, MWin.StringsCB stringsCb)
		{
			if (_type != ButtonType.List)
			{
				Log.Error("button not a list: " + _id);
				return;
			}
			if (numEntries < 0)
			{
				Log.Error("invalid num entries: " + numEntries);
				return;
			}
			_listInfo.pos = 0;
			_listInfo.numEntries = numEntries;
			_listInfo.textsCb = null;
			_listInfo.texts = null;
			_listInfo.stringsCb = stringsCb;
			_listInfo.strings = null;
			_listInfo.langSet = false;
			SetTextLanguageToken(null);
			_listInfo.isOpen = false;
			_leftArrow = false;
			_rightArrow = false;
			_setup = true;
			if (numEntries > 0 && stringsCb != null)
			{
				var curText = stringsCb(0, this);
                SetText(curText);
			}
		}

		/// <summary>
		/// Entries come from Languages.LS using the token number together with a position. The
		/// visible text is first set from the token with no position. _langTokenNum is read only
		/// after SetTextLanguageToken(token) has run.
		/// </summary>
		public void ListSetStringsLanguageToken(int num, string token)
		{
			if (_type != ButtonType.List)
			{
				Log.Error("button not a list: " + _id);
				return;
			}
			if (num <= 0)
			{
				Log.Error("invalid num: " + num);
				return;
			}
			if (token.IsEmpty())
			{
				Log.Error("Null token: " + _id);
				return;
			}
			_listInfo.pos = 0;
			_listInfo.numEntries = num;
			_listInfo.textsCb = null;
			_listInfo.texts = null;
			_listInfo.strings = null;
			_listInfo.stringsCb = null;
			_listInfo.langSet = true;
			SetTextLanguageToken(token);
			_listInfo.isOpen = false;
			_leftArrow = false;
			_rightArrow = false;
			_setup = true;
			SetText(Languages.LS(_langTokenNum));
		}

		/// <summary>
		/// Changes the position without firing the button callback. ListSetPos still calls the
		/// update-variable callback through its else branch.
		/// </summary>
		public void ListSetPos(int pos)
		{
			ListSetPos(pos, false);
		}

		public void ListSetPos(int pos, bool callCallback)
		{
			if (_type != ButtonType.List)
			{
				Log.Error("button not a list: " + _id);
				return;
			}
			// An out-of-range position is logged and ignored, leaving pos and the text unchanged.
			// With 5 entries, pos 5 or -1 is rejected.
			if (pos < 0 || pos >= _listInfo.numEntries)
			{
				Log.Error("invalid pos : " + pos + "(" + _id + ", " + _listInfo.numEntries + ")");
				return;
			}
			_listInfo.pos = pos;
			// The sources are checked in the same priority order used everywhere in this file:
			// texts callback, texts, strings callback, strings, language token.
			if (_listInfo.textsCb != null)
			{
				SetText(_listInfo.textsCb(pos, this));
			}
			else if (_listInfo.texts != null)
			{
				SetText(_listInfo.texts[pos]);
			}
			else if (_listInfo.stringsCb != null)
			{
				SetText(_listInfo.stringsCb(pos, this));
			}
			else if (_listInfo.strings != null)
			{
				SetText(_listInfo.strings[pos]);
			}
			else if (_listInfo.langSet)
			{
				SetText(Languages.LS(_langTokenNum, pos));
			}
			// When the button callback fires, ListClosed is 0 if the list is currently open and 1
			// if it is closed. Otherwise only the update-variable callback path runs, so exactly
			// one of the two is invoked.
			if (callCallback && HasCallback(false))
			{
				var info = FillCallbackInfo();
				info.ListClosed = (sbyte)(ListIsOpen() ? 0 : 1);
				info.ListSel = ListGetPos();
				CallCallback(info);
			}
			else
			{
				CallUpdateVarCallbackWithChecks();
			}
		}

		/// <summary>
		/// Clears the update-variable callback during the position change so it is not notified of
		/// this programmatic change, then installs cb afterwards.
		/// </summary>
		public void ListSetPosAndUpdateCallback<T>(T pos, UpdateVarCallback cb, bool callCallback = false)
		{
			SetUpdateVarCallback(null);
			ListSetPosGeneric(pos, (sbyte)(callCallback ? 1 : 0));
			SetUpdateVarCallback(cb);
		}

		private void ListSetPosGeneric<T>(T pos, sbyte callCallback)
		{
			// Unboxing through object requires the exact runtime type, so each supported integer
			// type is cast separately. A long or uint falls through to the error branch, and the
			// position is not changed.
			var typeOfPos = pos.GetType();
			switch (Type.GetTypeCode(typeOfPos))
			{
				case TypeCode.SByte:
				{
					ListSetPos((sbyte)(object)pos, callCallback > 0);
				}
					break;
				case TypeCode.Byte:
				{
					ListSetPos((byte)(object)pos, callCallback > 0);
				}
					break;
				case TypeCode.Int16:
				{
					ListSetPos((Int16)(object)pos, callCallback > 0);
				}
					break;
				case TypeCode.UInt16:
				{
					ListSetPos((UInt16)(object)pos, callCallback > 0);
				}
					break;
				case TypeCode.Int32:
				{
					ListSetPos((int)(object)pos, callCallback > 0);
				}
					break;
				default:
				{
					Log.Error("Unsupported type:" + pos.GetType());
				}
					break;
			}
		}


		// ----------------------------------------------------

		public int ListGetNumEntries()
		{
			// Non-list buttons report 0 entries, after logging.
			if (_type != ButtonType.List)
			{
				Log.Error("button not a list: " + _id);
				return 0;
			}
			return _listInfo.numEntries;
		}

		public int ListGetPos()
		{
			if (_type != ButtonType.List)
			{
				Log.Error("button not a list: " + _id);
				return 0;
			}
			return _listInfo.pos;
		}

		public sbyte ListGetPosSByte()
		{
			if (_type != ButtonType.List)
			{
				Log.Error("button not a list: " + _id);
				return 0;
			}
			// Out-of-range positions are logged but still cast, which wraps the value. For
			// example, pos 200 becomes (sbyte)200 = -56.
			if (_listInfo.pos < SByte.MinValue || _listInfo.pos > SByte.MaxValue)
			{
				Log.Error("Not a sbyte value: " + _listInfo.pos);
			}
			return (sbyte)_listInfo.pos;
		}

		// ----------------------------------------------------

		public string ListGetString()
		{
			if (_type != ButtonType.List)
			{
				Log.Error("button not a list: " + _id);
				return null;
			}
			// Returns the current entry's text, or null when no source is set. Text containers are
			// converted with GetTextOrNull, and strings are returned as stored.
			if (_listInfo.textsCb != null)
			{
				return _listInfo.textsCb(_listInfo.pos, this).GetTextOrNull();
			}
			else if (_listInfo.texts != null)
			{
				return _listInfo.texts[_listInfo.pos].GetTextOrNull();
			}
			else if (_listInfo.stringsCb != null)
			{
				return _listInfo.stringsCb(_listInfo.pos, this);
			}
			else if (_listInfo.strings != null)
			{
				return _listInfo.strings[_listInfo.pos];
			}
			else if (_listInfo.langSet)
			{
				return Languages.LS(_langTokenNum, _listInfo.pos).GetTextOrNull();
			}
			return null;
		}

		private string ListGetOpenString()
		{
			if (_type != ButtonType.List)
			{
				Log.Error("button not a list: " + _id);
				return null;
			}
			// Only meaningful while open. It reads the highlighted openSelPos instead of the
			// committed pos, and returns null without logging when openSelPos is out of range.
			if (!_listInfo.isOpen)
			{
				Log.ErrorNotValid();
				return null;
			}
			if (_listInfo.openSelPos < 0 || _listInfo.openSelPos >= _listInfo.numEntries)
			{
				return null;
			}
			if (_listInfo.textsCb != null)
			{
				return _listInfo.textsCb(_listInfo.openSelPos, this).GetTextOrNull();
			}
			else if (_listInfo.texts != null)
			{
				return _listInfo.texts[_listInfo.openSelPos].GetTextOrNull();
			}
			else if (_listInfo.stringsCb != null)
			{
				return _listInfo.stringsCb(_listInfo.openSelPos, this);
			}
			else if (_listInfo.strings != null)
			{
				return _listInfo.strings[_listInfo.openSelPos];
			}
			else if (_listInfo.langSet)
			{
				return Languages.LS(_langTokenNum, _listInfo.openSelPos).GetTextOrNull();
			}
			return null;
		}

		private string ListGetStringAtPos(int pos)
		{
			if (_type != ButtonType.List)
			{
				Log.Error("button not a list: " + _id);
				return null;
			}
			// Same source chain as ListGetString but for an arbitrary index, with a bounds check
			// against numEntries first.
			if (pos < 0 || pos >= _listInfo.numEntries)
			{
				Log.Error("Bad pos: " + pos + " (" + _listInfo.numEntries + ")");
				return null;
			}
			if (_listInfo.textsCb != null)
			{
				return _listInfo.textsCb(pos, this).GetTextOrNull();
			}
			else if (_listInfo.texts != null)
			{
				return _listInfo.texts[pos].GetTextOrNull();
			}
			else if (_listInfo.stringsCb != null)
			{
				return _listInfo.stringsCb(pos, this);
			}
			else if (_listInfo.strings != null)
			{
				return _listInfo.strings[pos];
			}
			else if (_listInfo.langSet)
			{
				return Languages.LS(_langTokenNum, pos).GetTextOrNull();
			}
			return null;
		}

		private bool ListSetPosToString(string str, bool callCallback)
		{
			if (_type != ButtonType.List)
			{
				Log.Error("button not a list: " + _id);
				return false;
			}
			// Scans from position 0 and selects the first entry whose text matches via Is. If no
			// source is set at all, the first iteration returns false.
			for (var pos = 0; pos < _listInfo.numEntries; pos++)
			{
				string s;
				if (_listInfo.textsCb != null)
				{
					s = _listInfo.textsCb(pos, this).GetTextOrNull();
				}
				else if (_listInfo.texts != null)
				{
					s = _listInfo.texts[pos].GetTextOrNull();
				}
				else if (_listInfo.stringsCb != null)
				{
					s = _listInfo.stringsCb(pos, this);
				}
				else if (_listInfo.strings != null)
				{
					s = _listInfo.strings[pos];
				}
				else if (_listInfo.langSet)
				{
					s = Languages.LS(_langTokenNum, pos).GetTextOrNull();
				}
				else
				{
					return false;
				}
				if (s.Is(str))
				{
                    // Only the first match is selected. Later duplicates of the same string are
                    // never reached.
                    ListSetPos(pos, callCallback);
					return true;
				}
			}
			return false;
		}

		public int ListGetFirstPosWithString(string str)
		{
			if (_type != ButtonType.List)
			{
				Log.Error("button not a list: " + _id);
				return -1;
			}
			// A null or contentless search string is rejected up front with -1, the same value
			// returned for not found or no source.
			if (!str.HasContent())
			{
				Log.ErrorBadParameters();
				return -1;
			}
            for (var pos = 0; pos < _listInfo.numEntries; pos++)
            {
                string s;
                if (_listInfo.textsCb != null)
                {
                    s = _listInfo.textsCb(pos, this).GetTextOrNull();
                }
                else if (_listInfo.texts != null)
                {
                    s = _listInfo.texts[pos].GetTextOrNull();
                }
                else if (_listInfo.stringsCb != null)
                {
                    s = _listInfo.stringsCb(pos, this);
                }
                else if (_listInfo.strings != null)
                {
                    s = _listInfo.strings[pos];
                }
                else if (_listInfo.langSet)
                {
                    s = Languages.LS(_langTokenNum, pos).GetTextOrNull();
                }
                else
                {
                    return -1;
                }
                if (s.Is(str))
                {
                    return pos;
                }
            }
            return -1;
		}

		internal bool ListIsOpen()
		{
			// A list that has not been given its entries by a setter always reports closed.
			if (!_setup)
			{
				return false;
			}
			if (_type != ButtonType.List)
			{
				return false;
			}
			return _listInfo.isOpen;
		}

		/// <summary>
		/// Returns -1 while closed, so callers can use the result without checking ListIsOpen
		/// first.
		/// </summary>
		internal int ListGetOpenPos()
		{
			if (!_listInfo.isOpen)
			{
				return -1;
			}
			return _listInfo.openSelPos;
		}

		internal void ListOpen()
		{
			// Opening anchors the drop-down at the button's current position and starts with the
			// highlight on the committed entry and no scroll. openStartPos and openEndPos are set
			// to -1 so they are recomputed below.
			_listInfo.isOpen = true;
			_listInfo.openButtonPos.X = _actualArea.X;
			_listInfo.openButtonPos.Y = _actualArea.Y;
			_listInfo.openSelPos = _listInfo.pos;
			_listInfo.openOrigSelPos = _listInfo.openSelPos;
			_listInfo.openStartPos = -1;
			_listInfo.openEndPos = -1;
			_listInfo.openScrollAmount = 0;
			_listInfo.openScrollSpeed = L_START_SCROLL_SPEED;
			_listInfo.openTime = _mwin._program._currentTime;
			ListCalcOpenListVariables();
			// If the first computed layout leaves no entries in view, the anchor is moved one
			// button height down or up and the layout is recomputed once.
			if (_listInfo.openStartPos >= _listInfo.numEntries)
			{
				_listInfo.openButtonPos.Y += _actualArea.H;
				ListCalcOpenListVariables();
				return;
			}
			if (_listInfo.openEndPos < 1)
			{
				_listInfo.openButtonPos.Y -= _actualArea.H;
				ListCalcOpenListVariables();
				return;
			}
		}

		/// <summary>
		/// set=true commits the highlighted entry and reports ListClosed=1. set=false keeps the old
		/// position and only reports ListClosed=2 when the highlight had moved away from it. With
		/// set=false and an unchanged highlight, no callback fires.
		/// </summary>
		internal void ListClose(bool set, bool callCallback)
		{
			if (!_listInfo.isOpen)
			{
				return;
			}
			_listInfo.isOpen = false;
			if (set)
			{
				// This two-argument-free call does not fire the button callback itself. The
				// ListClosed=1 callback below is the only one raised for this close.
				ListSetPos(_listInfo.openSelPos);
				if (callCallback && HasCallback(false))
				{
					var info = FillCallbackInfo();
					info.ListClosed = 1;
					info.ListSel = ListGetPos();
					CallCallback(info);
				}
			}
			else
			{
				if (callCallback && HasCallback(false) && _listInfo.openSelPos != _listInfo.pos)
				{
					_listInfo.isOpen = false;
					var info = FillCallbackInfo();
					info.ListClosed = 2;
					info.ListSel = ListGetPos();
					CallCallback(info);
				}
			}
		}

		/// <summary>
		/// Auto-scrolls while the highlight sits on a scroll-arrow row. It returns false when the
		/// list is closed, or on mobile when nothing is held, and true otherwise. Each call asks
		/// the program for another timer tick, so scrolling continues without input events.
		/// </summary>
		private bool ListTick()
		{
			if (!_listInfo.isOpen)
			{
				return false;
			}
			if (Platform.IsMobile() && _listInfo.buttonHeldDownMobile == 0)
			{
				return false;
			}
			if (_mwin._program != null)
			{
				_mwin._program.EventDrivenLoopDoTimerActionOnNextTick();
			}

			sbyte dir;
			// The scroll-up arrow row shows entry openStartPos - 1 and the scroll-down row shows
			// entry openEndPos. Leaving both resets the speed so the next scroll starts slow
			// again.
			if (_listInfo.openCanScrollUp && _listInfo.openSelPos == _listInfo.openStartPos - 1)
			{
				dir = -1;
			}
			else if (_listInfo.openCanScrollDown && _listInfo.openSelPos == _listInfo.openEndPos)
			{
				dir = 1;
			}
			else
			{
				_listInfo.openScrollSpeed = L_START_SCROLL_SPEED;
				return true;
			}
			// openScrollSpeed is treated as milliseconds, since it is divided by 1000 before being
			// compared with _currentTime. A speed of 200 means at most one step every 0.2 time
			// units.
			if (_mwin._program._currentTime < _lastScrollTime + (_listInfo.openScrollSpeed / 1000.0))
			{
				return true;
			}
			_lastScrollTime = _mwin._program._currentTime;
			// _lastScrollTime is updated before this check, so during the initial wait after
			// opening the interval clock keeps restarting.
			if (_mwin._program._currentTime < _listInfo.openTime + L_TIME_TO_WAIT_BEFORE_SCROLLING)
			{
				return true;
			}
			// Each step shortens the interval by L_SCROLL_SPEED_ACC, down to a floor of 5, so
			// holding on an arrow accelerates scrolling.
			_listInfo.openScrollSpeed -= L_SCROLL_SPEED_ACC;
			if (_listInfo.openScrollSpeed < 5)
			{
				_listInfo.openScrollSpeed = 5;
			}
			_listInfo.openScrollAmount += dir;
			ListSelectNewOpenPos(_listInfo.openSelPos + dir, false);
			// On mobile, state 1 becomes 2 after the first automatic step, marking that the hold
			// has already scrolled.
			if (_listInfo.buttonHeldDownMobile == 1)
			{
				_listInfo.buttonHeldDownMobile = 2;
			}
			if (_mwin != null)
			{
				_mwin.PlaySound(MWin.SoundEvent.OptionMove);
			}
			ListCalcOpenListVariables();
			return true;
		}

		// ----------------------------------------------------

		private bool ListCalcOpenListVariables()
		{
			// Resets every derived coordinate to -1 or false first, so a closed list or early
			// return leaves nothing stale for the renderer, which tests for >= 0.
			_listInfo.openMainY = -1;
			_listInfo.openTopY = -1;
			_listInfo.openBottomY = -1;
			_listInfo.openCanScrollUp = false;
			_listInfo.openCanScrollDown = false;
			_listInfo.openScrollUpY = -1;
			_listInfo.openScrollDownY = -1;
			if (!_listInfo.isOpen)
			{
				return false;
			}
			if (_listInfo.numEntries == 0)
			{
				// An open list with no entries is closed as cancelled instead of laid out.
				ListClose(false, true);
				return false;
			}
			if (_type != ButtonType.List)
			{
				Log.Error("Open List ID %s is not a list: " + _id);
				return false;
			}
			if (_actualArea.H <= 0)
			{
				return false;
			}
			// Counts how many whole rows fit above the anchor and below it (the anchor row
			// included), then clamps them to the entries that exist. For example, with H=20,
			// Y=100, screen 300, 10 entries and orig 3: above=5 clamps to 3, and below=10 clamps
			// to 7.
			var aboveBrowserCount = (int)(_listInfo.openButtonPos.Y / _actualArea.H);
			var belowBrowserCount = (int)((_program._window.VirtualSize.H - _listInfo.openButtonPos.Y - _actualArea.H) / _actualArea.H) + 1;
			if (_listInfo.openOrigSelPos + _listInfo.openScrollAmount - aboveBrowserCount < 0)
			{
				aboveBrowserCount = _listInfo.openOrigSelPos + _listInfo.openScrollAmount;
			}
			if (_listInfo.openOrigSelPos + _listInfo.openScrollAmount + belowBrowserCount > _listInfo.numEntries)
			{
				belowBrowserCount = _listInfo.numEntries - (_listInfo.openOrigSelPos + _listInfo.openScrollAmount);
			}
			// Continuing that example: start=0 and end=10, so neither arrow appears,
			// mainY=100-3*20=40 and mainH=200. A negative start or an end past numEntries would
			// mean the clamps failed, which is logged as an internal error.
			_listInfo.openStartPos = _listInfo.openOrigSelPos + _listInfo.openScrollAmount - aboveBrowserCount;
			if (_listInfo.openStartPos > 0)
			{
				_listInfo.openCanScrollUp = true;
			}
			else if (_listInfo.openStartPos != 0)
			{
				Log.Error("Internal Error 1");
			}
			_listInfo.openEndPos = _listInfo.openOrigSelPos + _listInfo.openScrollAmount + belowBrowserCount;
			if (_listInfo.openEndPos < _listInfo.numEntries)
			{
				_listInfo.openCanScrollDown = true;
			}
			else if (_listInfo.openEndPos != _listInfo.numEntries)
			{
				Log.Error("Internal Error 2");
			}
			_listInfo.openMainY = _listInfo.openButtonPos.Y - aboveBrowserCount * _actualArea.H;
			_listInfo.openMainH = (_listInfo.openEndPos - _listInfo.openStartPos) * _actualArea.H;
			if (_listInfo.openMainY < 0)
			{
				_listInfo.openMainH -= -_listInfo.openMainY;
				_listInfo.openMainY = 0;
			}
			if (_listInfo.openMainY + _listInfo.openMainH > _program._window.VirtualSize.H)
			{
				_listInfo.openMainH = _program._window.VirtualSize.H - _listInfo.openMainY;
			}
			// Without scroll arrows, half-height end caps are drawn overlapping the main area. In
			// the example, topH=10, topY=35, bottomH=10 and bottomY=235, and both are clamped to
			// stay on screen.
			if (!_listInfo.openCanScrollUp)
			{
				_listInfo.openTopH = _actualArea.H / 2;
				_listInfo.openTopY = _listInfo.openMainY - (_listInfo.openTopH / 2);
				if (_listInfo.openTopY < 0)
				{
					_listInfo.openTopY = 0;
				}
			}
			if (!_listInfo.openCanScrollDown)
			{
				_listInfo.openBottomH = _actualArea.H / 2;
				_listInfo.openBottomY = _listInfo.openMainY + _listInfo.openMainH - (_listInfo.openBottomH / 2);
				if (_listInfo.openBottomY > _program._window.VirtualSize.H - _listInfo.openBottomH)
				{
					_listInfo.openBottomY = _program._window.VirtualSize.H - _listInfo.openBottomH;
				}
			}
			// The highlight row is offset from the anchor by its distance from the original
			// selection plus the scroll. It is only updated while the highlight is inside the
			// visible range.
			if (_listInfo.openSelPos >= _listInfo.openStartPos && _listInfo.openSelPos < _listInfo.openEndPos)
			{
				_listInfo.openSelY = _listInfo.openButtonPos.Y + ((_listInfo.openSelPos - _listInfo.openOrigSelPos - _listInfo.openScrollAmount) * _actualArea.H);
			}
			// An arrow takes one row from the main area and hides that entry. With 30 entries,
			// orig 15 and the other numbers the same, start 10 and end 25 become 11 and 24, the
			// arrows sit at y=0 and y=280, and entries 11 to 23 fill y=20 to 280.
			if (_listInfo.openCanScrollUp)
			{
				_listInfo.openScrollUpY = _listInfo.openMainY;
				_listInfo.openScrollUpH = _actualArea.H;
				_listInfo.openMainY += _actualArea.H;
				_listInfo.openMainH -= _actualArea.H;
				_listInfo.openStartPos++;
			}
			if (_listInfo.openCanScrollDown)
			{
				_listInfo.openScrollDownY = _listInfo.openMainY + _listInfo.openMainH - _actualArea.H;
				_listInfo.openScrollDownH = _actualArea.H;
				_listInfo.openMainH -= _actualArea.H;
				_listInfo.openEndPos--;
			}
			return true;
		}

		/// <summary>
		/// Closed lists draw the normal background plus stacked half-height up and down arrows at
		/// the right edge. An open list's body is drawn later, on top of the other buttons.
		/// </summary>
		private void ListRenderBack(Textures.State state)
		{
			if (!_listInfo.isOpen)
			{
				RenderNormalBack(state);
				float x, y;
				var layout = GetLayoutSettings();
				x = _actualArea.X + _actualArea.W - layout.ListButtonW - layout.ListXMargin;
				y = _actualArea.Y + (_actualArea.H / 2) - (layout.ListButtonH / 2);
				ColourRGBA? c = null;
				if (_hasColour)
				{
					c = _colour;
				}
				_mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.UpArrow), state, x, y, layout.ListButtonW, layout.ListButtonH / 2, c);
				_mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.DownArrow), state, x, y + (layout.ListButtonH / 2), layout.ListButtonW, layout.ListButtonH / 2, c);
			}
		}

		private void ListRenderText()
		{
			if (!_listInfo.isOpen)
			{
				var layout = GetLayoutSettings();
				// The width is narrowed so text does not run under the arrows. The += below must
				// stay paired with this line, or _actualArea is left altered for other code.
				_actualArea.W -= layout.ListButtonW + layout.ListXMargin;
				if (!_listInfo.langSet)
				{
                    RenderNormalText();
				}
				else
				{
					if (_langTokenNum >= 0)
					{
						_mwin.RenderText(_fontNum, _textAlign, layout.TextXMargin, _actualArea, null, Languages.LS(_langTokenNum, _listInfo.pos), _window.IsActive(), true, _shrinkStrsIfTooLong);
					}
				}
				_actualArea.W += layout.ListButtonW + layout.ListXMargin;
			}
		}

		/// <summary>
		/// Draws the open drop-down above other buttons: the background pieces, then the highlight,
		/// then the arrows, then the entry texts.
		/// </summary>
		private void ListRenderOnTopOfOtherButtons(Textures.State state)
		{
			if (!_listInfo.isOpen)
			{
				return;
			}
			var layout = GetLayoutSettings();
			// A highlighted button state is downgraded for the panel, so only the selected row
			// appears highlighted.
			if (state == Textures.State.High)
			{
				state = Textures.State.Normal;
			}
			if (_listInfo.openMainY >= 0 && _listInfo.openMainH > 0)
			{
				ListRenderBackPart(state, Textures.StdTex.ListOpenMain, _listInfo.openButtonPos.X, _listInfo.openMainY, _actualArea.W, _listInfo.openMainH);
			}
			if (_listInfo.openTopY >= 0)
			{
				ListRenderBackPart(state, Textures.StdTex.ListOpenTop, _listInfo.openButtonPos.X, _listInfo.openTopY, _actualArea.W, _listInfo.openTopH);
			}
			if (_listInfo.openBottomY >= 0)
			{
				ListRenderBackPart(state, Textures.StdTex.ListOpenBot, _listInfo.openButtonPos.X, _listInfo.openBottomY, _actualArea.W, _listInfo.openBottomH);
			}
			if (_listInfo.openCanScrollUp)
			{
				ListRenderBackPart(state, Textures.StdTex.ListOpenMain, _listInfo.openButtonPos.X, _listInfo.openScrollUpY, _actualArea.W, _listInfo.openScrollUpH);
			}
			if (_listInfo.openCanScrollDown)
			{
				ListRenderBackPart(state, Textures.StdTex.ListOpenMain, _listInfo.openButtonPos.X, _listInfo.openScrollDownY, _actualArea.W, _listInfo.openScrollDownH);
			}
			// The highlight is also drawn when it sits on an arrow row, which is one row past
			// either end of the visible range. From this point state stays High for the arrows
			// drawn next.
			if (_listInfo.openSelY >= 0 && _listInfo.openSelPos >= _listInfo.openStartPos - 1 && _listInfo.openSelPos < _listInfo.openEndPos + 1)
			{
				if (state == Textures.State.Normal)
				{
					state = Textures.State.High;
				}
				ListRenderBackPart(state, Textures.StdTex.ListOpenSel, _listInfo.openButtonPos.X, _listInfo.openSelY, _actualArea.W, _actualArea.H);
			}
			if (_listInfo.openCanScrollUp)
			{
				ListRenderBackPart(state, Textures.StdTex.UpArrow, _listInfo.openButtonPos.X + (_actualArea.W / 2) - (layout.ListButtonW / 2), _listInfo.openScrollUpY + (_listInfo.openScrollUpH / 2) - (layout.ListButtonH / 2), layout.ListButtonW, layout.ListButtonH);
			}
			if (_listInfo.openCanScrollDown)
			{
				ListRenderBackPart(state, Textures.StdTex.DownArrow, _listInfo.openButtonPos.X + (_actualArea.W / 2) - (layout.ListButtonW / 2), _listInfo.openScrollDownY + (_listInfo.openScrollDownH / 2) - (layout.ListButtonH / 2), layout.ListButtonW, layout.ListButtonH);
			}
			UpdateTextFontColourAndScale();
			for (var pos = _listInfo.openStartPos; pos < _listInfo.openEndPos; pos++)
			{
				// y is the vertical centre of the entry's row relative to the anchor. For example,
				// pos 11 with anchor 100, H=20, orig 15 and scroll 0 gives 100+10-80=30.
				var y = _listInfo.openButtonPos.Y + (_actualArea.H / 2) + (_actualArea.H * (pos - _listInfo.openOrigSelPos - _listInfo.openScrollAmount));
				TextContainer ot = null;
				if (_listInfo.textsCb != null)
				{
					ot = _listInfo.textsCb(pos, this);
				}
				else if (_listInfo.texts != null)
				{
					ot = _listInfo.texts[pos];
				}
				else if (_listInfo.stringsCb != null)
				{
					ot = new TextContainer(_listInfo.stringsCb(pos, this));
				}
				else if (_listInfo.strings != null)
				{
					ot = new TextContainer(_listInfo.strings[pos]);
				}
				else if (_listInfo.langSet)
				{
					ot = Languages.LS(_langTokenNum, pos);
				}
				if (ot != null)
				{
					_mwin.RenderText(_fontNum, _textAlign, layout.TextXMargin, _listInfo.openButtonPos.X, y, _actualArea.W, 0, null, ot, _window._active, true, _shrinkStrsIfTooLong);
				}
			}
		}

		/// <summary>
		/// Draws one standard texture piece with no tint, unlike the closed-list arrows, which use
		/// the button colour.
		/// </summary>
		private void ListRenderBackPart(Textures.State state, Textures.StdTex stdTexNum, float x, float y, float w, float h)
		{
			_mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(stdTexNum), state, x, y, w, h, null);
		}

		/// <summary>
		/// Moves the highlight by dir rows, truncated to int. It is clamped so the highlight can
		/// land on an arrow row (openStartPos - 1 or openEndPos) but not beyond, which lets
		/// ListTick take over scrolling from there.
		/// </summary>
		private bool ListTraverse(float dir)
		{
			var p = _listInfo.openSelPos + (int)dir;
			if (p > _listInfo.openEndPos)
			{
				p = _listInfo.openEndPos;
			}
			if (p < _listInfo.openStartPos - 1)
			{
				p = _listInfo.openStartPos - 1;
			}
			return ListSelectNewOpenPos(p, true);
		}

		// ######################################################## //
		// End of functions
		// ######################################################## //

	}
}

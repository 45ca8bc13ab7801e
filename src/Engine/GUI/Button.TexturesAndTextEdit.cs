/*
 * Manages two separate things on a button: which texture is drawn behind it and as an overlay, and
 * how it behaves as an editable text field. A back texture or overlay is either a named texbut
 * looked up by id in `_mwin._textures` (its number is -1 when none is set or the id is not yet
 * found) or a custom set of four per-state textures; setting one form resets the other. Text
 * editing runs between `TextEditTurnOnEditing`, which loads `_texts[0]` into `_textEditInfo.Text`
 * and sets `_textIsBeingEdited`, and `TextEditTurnOffEditing`, which pushes the edited text back,
 * updates any registered variable and fires the callback. While editing, `TextEditTick` blinks the
 * cursor and `TextEditHandleKeyDown` filters and inserts typed or pasted characters; on
 * controllers and mobile a text popup does the typing instead.
 */
using System;
using Microsoft.Xna.Framework;


namespace Engine.GUI
{
/// @cond INTERNAL

public partial class Button
{
    /// <summary>
    /// Picks the standard back texture for a button type. Several types share one texture, for
    /// example List uses the Choice texture and Checkbox uses the PushButton texture, and any type
    /// not listed falls back to ButtonBack.
    /// </summary>
    public static Textures.StdTex GetDefaultBackTexForType(ButtonType type)
    {
        switch (type) {
        case ButtonType.PushButton: return Textures.StdTex.PushButton;
        case ButtonType.Text: return Textures.StdTex.ButtonBack2;
        case ButtonType.TextEdit: return Textures.StdTex.TextEdit;
        case ButtonType.Choice: return Textures.StdTex.Choice;
        case ButtonType.Panel: return Textures.StdTex.Panel;
        case ButtonType.List: return Textures.StdTex.Choice;
        case ButtonType.TabPanel: return Textures.StdTex.ButtonBack2;
        case ButtonType.HorzScrollbar: return Textures.StdTex.ScrollBack;
        case ButtonType.VertScrollbar: return Textures.StdTex.VScrollBack;
        case ButtonType.ProgressBar: return Textures.StdTex.Black;
        case ButtonType.ColourPicker: return Textures.StdTex.ScrollBack;
        case ButtonType.Checkbox: return Textures.StdTex.PushButton;
        case ButtonType.Frame: return Textures.StdTex.ButtonBack;
        case ButtonType.Editor: return Textures.StdTex.ButtonBack2;
        default: // MWIN_BUT_WINDOW.
            return Textures.StdTex.ButtonBack;
        }
    }

    /// <summary>
    /// Custom textures are destroyed before the flags are cleared, so nothing loaded is left
    /// behind. The -1 number is what makes `HasBackTex` report false afterwards.
    /// </summary>
    internal void SetBackTexButToNone()
    {
        DestroyCustomBackTexBut();
        _hasCustomBackTexbut = false;
        _hasDefaultBackTexbut = false;
        // Put this in because I need to know that it's not changed.
        _backTexButId = "MWIN_TEXBUT_NONE";
        _backTexButNum = -1;
    }

    /// <summary>
    /// Unlike the back texture, which keeps the "MWIN_TEXBUT_NONE" id, an overlay with nothing set
    /// has a null id.
    /// </summary>
    internal void SetOverlayToNone()
    {
        DestroyCustomOverlay();
        _hasCustomOverlay = false;
        _overlayId = null;
        _overlayNum = -1;
    }

    /// <summary>
    /// Only the looked-up texbut number is checked. The custom setters also reset this number to
    /// -1, so a button that only has a custom back texture reports false here.
    /// </summary>
    internal bool HasBackTex()
    {
        if(_backTexButNum >= 0) {
            return true;
        }
        return false;
    }

    internal bool HasOverlayTex()
    {
        if(_overlayNum >= 0) {
            return true;
        }
        return false;
    }

    internal string GetBackTexButId()
    {
        return _backTexButId;
    }

    internal string GetOverlayId()
    {
        return _overlayId;
    }

    /// <summary>
    /// Returns true when the id was applied or handled as a sentinel. An empty id logs an error,
    /// clears the back texture and returns false. "MWIN_TEXBUT_DEFAULT" and "MWIN_TEXBUT_NONE" are
    /// routed to their own setters instead of being looked up.
    /// </summary>
    internal bool SetBackTexButToTexBut(string texbutId)
    {
        if(string.IsNullOrEmpty(texbutId)) {
            Log.Error("No id");
            SetBackTexButToNone();
            return false;
        }

        if(texbutId.Equals("MWIN_TEXBUT_DEFAULT")) {
            // SetBackTexToDefault() will call us again.
            SetBackTexButToDefault();
        } else if(texbutId.Equals("MWIN_TEXBUT_NONE")) {
            SetBackTexButToNone();
        } else {
            // The id is stored before the lookup. It stays set even when the textures are missing
            // or the id is unknown, which allows a later load to resolve it.
            _backTexButId = texbutId;

            if(_mwin == null || _mwin._textures == null) {
                return false;
            }

            // A negative number means the textures have no texbut with this id. The method then
            // returns false, but the stored id is kept.
            _backTexButNum = _mwin._textures.GetTexButNumFromID(texbutId);
            if(texbutId.HasContent() && _backTexButNum < 0) {
                // It's OK if the textures are not loaded yet. Let LoadButtonTextures search again.
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// An empty id clears the overlay and still counts as success, so nothing is logged. No
    /// sentinel ids are handled here; any other string is looked up as a texbut id, the same way as
    /// the back texture.
    /// </summary>
    internal bool SetOverlayToTexBut(string texbutId)
    {
        if(texbutId.IsEmpty()) {
            SetOverlayToNone();
        } else {
            _overlayId = texbutId;

            if(_mwin == null || _mwin._textures == null) {
                return false;
            }

            _overlayNum = _mwin._textures.GetTexButNumFromID(texbutId);
            if(texbutId.HasContent() && _overlayNum < 0) {
                // It's OK if the textures are not loaded yet. Let LoadButtonTextures search again.
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Turns the standard-texture enum into its id through the textures object, then goes through
    /// the normal id path, including its default and none handling. Fails and logs when the window
    /// or its textures are not set up.
    /// </summary>
    public bool SetBackTexButToStdTexBut(Textures.StdTex stdTexBut)
    {
        if(_mwin == null || _mwin._textures == null) {
            Log.ErrorNotSetup();
            return false;
        }
        return SetBackTexButToTexBut(_mwin._textures.GetStandardTexButID(stdTexBut));
    }

    public bool SetOverlayToStdOverlay(Textures.StdOverlay stdOverlay)
    {
        if(_mwin == null || _mwin._textures == null) {
            Log.ErrorNotSetup();
            return false;
        }
        return SetOverlayToTexBut(_mwin._textures.GetStandardOverlayID(stdOverlay));
    }

    /// <summary>
    /// First drops any named texbut (number -1, id "MWIN_TEXBUT_NONE") and frees the loaded custom
    /// textures. An empty asset name then ends with success and no back texture at all. Otherwise
    /// the chosen state's slot is filled in and every slot with an asset name is loaded again. If
    /// any load fails, the custom textures are freed, the flag is cleared and the method returns
    /// false.
    /// </summary>
    internal bool SetBackTexButToCustom(Textures.State state, string assetName, bool hasAlpha, Texture.AlphaType alphaLoadType, byte blendType, float tu1, float tv1, float tu2, float tv2, float rm, float gm, float bm, float am)
    {
        _hasCustomBackTexbut = false;
        _hasDefaultBackTexbut = false;
        // Just in case things are loaded.
        _backTexButNum = -1;
        _backTexButId = "MWIN_TEXBUT_NONE";

        DestroyCustomBackTexBut(); // It will already have been destroyed in MWin.

        if(string.IsNullOrEmpty(assetName)) {
            return true;
        }

        // All has no slot of its own. It is written to the Normal slot only.
        if(state == Textures.State.All) {
            state = Textures.State.Normal;
        }

        var butState = _customBackTexbut.states[(int)state];
        butState.assetName = assetName;
        butState.hasAlpha = hasAlpha;
        butState.alphaLoadType = alphaLoadType;
        butState.blendType = blendType;
        butState.TU1 = tu1;
        butState.TV1 = tv1;
        butState.TU2 = tu2;
        butState.TV2 = tv2;
        butState.rm = rm;
        butState.gm = gm;
        butState.bm = bm;
        butState.am = am;
        // The flag must be set before `CreateCustomBackTexBut`, because that method returns true
        // right away and loads nothing while the flag is false.
        _hasCustomBackTexbut = true;

        if(!CreateCustomBackTexBut()) {
            DestroyCustomBackTexBut();
            _hasCustomBackTexbut = false;
            return false;
        }

        return true;
    }

    internal bool SetOverlayToCustom(Textures.State state, string assetName, bool hasAlpha, Texture.AlphaType alphaLoadType, byte blendType, float tu1, float tv1, float tu2, float tv2, float rm, float gm, float bm, float am)
    {
        _hasCustomOverlay = false;
        _overlayNum = -1;
        _overlayId = null;

        DestroyCustomOverlay(); // It will already have been destroyed in MWin.

        if(string.IsNullOrEmpty(assetName)) {
            return true;
        }

        if(state == Textures.State.All) {
            state = Textures.State.Normal;
        }

        var butState = _customOverlay.states[(int)state];
        butState.assetName = assetName;
        butState.hasAlpha = hasAlpha;
        butState.alphaLoadType = alphaLoadType;
        butState.blendType = blendType;
        butState.TU1 = tu1;
        butState.TV1 = tv1;
        butState.TU2 = tu2;
        butState.TV2 = tv2;
        butState.rm = rm;
        butState.gm = gm;
        butState.bm = bm;
        butState.am = am;
        _hasCustomOverlay = true;

        if(!CreateCustomOverlay()) {
            DestroyCustomOverlay();
            _hasCustomOverlay = false;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Targets the Normal slot through `State.All` and uses 1 for every colour multiplier, so the
    /// texture is drawn untinted.
    /// </summary>
    internal bool SetBackTexButToCustom(string assetName, bool hasAlpha, Texture.AlphaType alphaLoadType, byte blendType, float tu1, float tv1, float tu2, float tv2)
    {
        return SetBackTexButToCustom(Textures.State.All, assetName, hasAlpha, alphaLoadType, blendType, tu1, tv1, tu2, tv2, 1f, 1f, 1f, 1f);
    }

    internal bool SetOverlayToCustom(string assetName, bool hasAlpha, Texture.AlphaType alphaLoadType, byte blendType, float tu1, float tv1, float tu2, float tv2)
    {
        return SetOverlayToCustom(Textures.State.All, assetName, hasAlpha, alphaLoadType, blendType, tu1, tv1, tu2, tv2, 1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// The UVs 0,0 to 1,1 use the whole texture.
    /// </summary>
    internal bool SetBackTexButToCustom(string assetName, bool hasAlpha, Texture.AlphaType alphaLoadType, byte blendType)
    {
        return SetBackTexButToCustom(assetName, hasAlpha, alphaLoadType, blendType, 0f, 0f, 1f, 1f);
    }

    internal bool SetOverlayToCustom(string assetName, bool hasAlpha, Texture.AlphaType alphaLoadType, byte blendType)
    {
        return SetOverlayToCustom(assetName, hasAlpha, alphaLoadType, blendType, 0f, 0f, 1f, 1f);
    }

    /// <summary>
    /// Uses the simplest defaults: no alpha, `AlphaType.AllFull`, blend type 0 and full-texture
    /// UVs.
    /// </summary>
    internal bool SetBackTexButToCustom(string assetName)
    {
        return SetBackTexButToCustom(assetName, false, Texture.AlphaType.AllFull, 0, 0f, 0f, 1f, 1f);
    }

    internal bool SetOverlayToCustom(string assetName)
    {
        return SetOverlayToCustom(assetName, false, Texture.AlphaType.AllFull, 0, 0f, 0f, 1f, 1f);
    }

    /// <summary>
    /// Uses a `Texture` the caller already has, instead of loading one from an asset. The slot's
    /// asset name is left null, so `CreateCustomBackTexBut` skips the slot (it does not reload it)
    /// and `DestroyCustomBackTexBut`, which only frees slots whose asset name has content, never
    /// destroys this texture. The caller keeps ownership of it.
    /// </summary>
    internal bool SetBackTexButToCustomTexP(Textures.State state, Texture tex, byte blendType, float tu1, float tv1, float tu2, float tv2, float rm, float gm, float bm, float am)
    {
        _hasCustomBackTexbut = false;
        _hasDefaultBackTexbut = false;
        // Just in case things are loaded.
        _backTexButNum = -1;
        _backTexButId = "MWIN_TEXBUT_NONE";

        DestroyCustomBackTexBut(); // It will already have been destroyed in MWin.

        if(state == Textures.State.All) {
            state = Textures.State.Normal;
        }

        // The alpha settings are fixed to the defaults because nothing is loaded for this slot, so
        // they are not used.
        var butState = _customBackTexbut.states[(int)state];
        butState.assetName = null;
        butState.tex = null;
        butState.tex = tex;
        butState.hasAlpha = false;
        butState.alphaLoadType = Texture.AlphaType.AllFull;
        butState.blendType = blendType;
        butState.TU1 = tu1;
        butState.TV1 = tv1;
        butState.TU2 = tu2;
        butState.TV2 = tv2;
        butState.rm = rm;
        butState.gm = gm;
        butState.bm = bm;
        butState.am = am;
        _hasCustomBackTexbut = true;

        if(!CreateCustomBackTexBut()) {
            DestroyCustomBackTexBut();
            _hasCustomBackTexbut = false;
            return false;
        }

        return true;
    }

    internal bool SetOverlayToCustomTexP(Textures.State state, Texture tex, byte blendType, float tu1, float tv1, float tu2, float tv2, float rm, float gm, float bm, float am)
    {
        _hasCustomOverlay = false;
        _overlayNum = -1;
        _overlayId = null;

        DestroyCustomOverlay(); // It will already have been destroyed in MWin.

        if(state == Textures.State.All) {
            state = Textures.State.Normal;
        }

        var butState = _customOverlay.states[(int)state];
        butState.assetName = null;
        butState.tex = null;
        butState.tex = tex;
        butState.hasAlpha = false;
        butState.alphaLoadType = Texture.AlphaType.AllFull;
        butState.blendType = blendType;
        butState.TU1 = tu1;
        butState.TV1 = tv1;
        butState.TU2 = tu2;
        butState.TV2 = tv2;
        butState.rm = rm;
        butState.gm = gm;
        butState.bm = bm;
        butState.am = am;
        _hasCustomOverlay = true;

        if(!CreateCustomOverlay()) {
            DestroyCustomOverlay();
            _hasCustomOverlay = false;
            return false;
        }

        return true;
    }

    internal bool SetBackTexButToCustomTexP(Texture tex)
    {
        return SetBackTexButToCustomTexP(Textures.State.All, tex, 0, 0f, 0f, 1f, 1f, 1f, 1f, 1f, 1f);
    }

    internal bool SetOverlayToCustomTexP(Texture tex)
    {
        return SetOverlayToCustomTexP(Textures.State.All, tex, 0, 0f, 0f, 1f, 1f, 1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// Always reads the first of the four slots, whichever state the custom texture was set for.
    /// Returns null when there is no custom back texture.
    /// </summary>
    internal string GetBackCustomTexButAssetName()
    {
        if(!_hasCustomBackTexbut) {
            return null;
        }
        return _customBackTexbut.states[0].assetName;
    }

    internal string GetOverlayCustomTexButAssetName()
    {
        if(!_hasCustomOverlay) {
            return null;
        }
        return _customOverlay.states[0].assetName;
    }

    // Returns false if there's an error.
    private bool CreateCustomBackTexBut()
    {
        // With no custom back texture there is nothing to load, and that counts as success.
        if(!_hasCustomBackTexbut) {
            return true;
        }

        // Walks all four state slots. Slots without an asset name are skipped; this includes slots
        // that hold a caller-supplied texture.
        for(int i=0; i < 4; i++) {
            var butState = _customBackTexbut.states[i];
            if(string.IsNullOrEmpty(butState.assetName)) {
                continue;
            }

            // An existing `Texture` object is reloaded in place; a new one is only made for a slot
            // that has none.
            if(butState.tex == null) {
                butState.tex = new Texture(_mwin._program, "Button - Custom");
            }
            // Stops at the first slot that fails to load. The flag is cleared and that slot's
            // texture reference is dropped. Slots loaded before it stay loaded until the caller
            // runs `DestroyCustomBackTexBut`.
            if(!butState.tex.Load(butState.assetName, butState.hasAlpha, butState.alphaLoadType)) {
                Log.Error("Could not load custom texture state "+i+" <"+butState.assetName+">");
                _hasCustomBackTexbut = false;
                butState.tex = null;
                return false;
            }
        }

        return true;
    }

    // Returns false if there's an error.
    private bool CreateCustomOverlay()
    {
        if(!_hasCustomOverlay) {
            return true;
        }

        for(int i=0; i < 4; i++) {
            var butState = _customOverlay.states[i];
            if(string.IsNullOrEmpty(butState.assetName)) {
                continue;
            }

            if(butState.tex == null) {
                butState.tex = new Texture(_mwin._program, "Button - Custom");
            }
            if(!butState.tex.Load(butState.assetName, butState.hasAlpha, butState.alphaLoadType)) {
                Log.Error("Could not load custom texture state "+i+" <"+butState.assetName+">");
                _hasCustomOverlay = false;
                butState.tex = null;
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Frees only textures that this class loaded from an asset name. Slots filled by
    /// `SetBackTexButToCustomTexP` have no asset name and are left alone. The
    /// `DestroyCustomOverlay` method below follows the same rule.
    /// </summary>
    private void DestroyCustomBackTexBut()
    {
        for(int i=0; i < 4; i++) {
            var customState = _customBackTexbut.states[i];
            if(customState.assetName.HasContent() && customState.tex != null) {
                customState.tex.Destroy();
                customState.tex = null;
            }
        }
    }

    private void DestroyCustomOverlay()
    {
        for(int i=0; i < 4; i++) {
            var customState = _customOverlay.states[i];
            if(customState.assetName.HasContent() && customState.tex != null) {
                customState.tex.Destroy();
                customState.tex = null;
            }
        }
    }

    /// <summary>
    /// Replaces the whole edit state with a new `TextEditInfo`, so max length, type, callbacks and
    /// flags all return to the values of a new object. It also marks the button as a set-up
    /// TextEdit.
    /// </summary>
    private void TextEditReset()
    {
        _textEditInfo = new TextEditInfo();
        _type = ButtonType.TextEdit;
        _setup = true;
    }

    /// <summary>
    /// A null max length, like 0 or a negative value, means no limit. This is because each check is
    /// written as `MaxLength &gt; 0`, and with a null nullable int that comparison is false.
    /// </summary>
    internal void TextEditSetup(int? maxLength = null)
    {
        TextEditSetMaxLength(maxLength);
    }

    public void TextEditCallCallbackForEachKeyPress()
    {
        _textEditInfo.CallCallbackForEachKeypress = true;
    }

    /// <summary>
    /// Turning off first-letter caps here also stops it being passed to the text popup along with
    /// hidden letters.
    /// </summary>
    public void TextEditHideLetters()
    {
        _textEditInfo.HideLetters = true;
        _textEditInfo.FirstLetterCaps = false; // Not needed cause we are hiding letters
    }

    public void TextEditFirstLetterCaps()
    {
        _textEditInfo.FirstLetterCaps = true;
    }

    /// <summary>
    /// Null or empty text is stored as "". The cursor is then kept inside the text: with "abc" and
    /// Pos 5, Pos becomes 2; with empty text, -1 is raised to 0. The callback only runs when asked
    /// for, when one is set and when the button is shown. `TextEditCloseVal` is 0 if editing is
    /// still in progress and 1 otherwise.
    /// </summary>
    public void TextEditSetText(string text, bool callCallback = false)
    {
        if(text.HasContent()) {
            SetText(text);
        } else {
            SetText("");
        }

        if(_textEditInfo.Pos >= _textEditInfo.Text.GetTextLengthOrZero()) {
            _textEditInfo.Pos = (_textEditInfo.Text.GetTextLengthOrZero() - 1);
        }
        if(_textEditInfo.Pos < 0) {
            _textEditInfo.Pos = 0;
        }

        if(callCallback && HasCallback() && IsShown()) {
            CallbackInfo callback = FillCallbackInfo();
            callback.TextEditCloseVal = TextEditIsTextBeingEdited() ? 0 : 1;
            CallCallback(callback);
        }
    }

    /// <summary>
    /// The type is set after the text, so setting the text does not depend on the field already
    /// being a number field.
    /// </summary>
    public void TextEditSetNumber(int number)
    {
        TextEditSetText(number.ToString());
        _textEditInfo.Type = TextEditType.Number;
    }

    /// <summary>
    /// The max length of 63 is set before the text, so the starting address is held to that limit.
    /// </summary>
    private void TextEditSetIpAddress(string ipAddress)
    {
        TextEditSetMaxLength(63);
        TextEditSetText(ipAddress);
        _textEditInfo.Type = TextEditType.IpAddress;
    }

    private void TextEditSetEmail(string email, int maxLength)
    {
        TextEditSetMaxLength(maxLength);
        TextEditSetText(email);
        _textEditInfo.Type = TextEditType.Email;
    }

    /// <summary>
    /// During editing the live edit buffer is the source; otherwise the button's stored text is.
    /// </summary>
    public bool TextEditHasText()
    {
        if(_textIsBeingEdited) {
            return _textEditInfo.Text.HasContent();
        }
        return HasText();
    }

    /// <summary>
    /// Gives "" instead of null when there is no text, and reads from the same source that
    /// `TextEditHasText` used.
    /// </summary>
    public string TextEditGetText()
    {
        if(!TextEditHasText()) {
            return "";
        }
        if(_textIsBeingEdited) {
            return _textEditInfo.Text.GetTextOrNull();
        }
        return GetText(0);
    }

    /// <summary>
    /// Any text that `int.TryParse` rejects gives 0, as does no text at all. For example, "-5"
    /// gives -5, but "1.5" gives 0 even though a Number field accepts a period.
    /// </summary>
    public int TextEditGetNumber()
    {
        if(_textIsBeingEdited) {
            int val;
            if(int.TryParse(_textEditInfo.Text.GetTextOrNull(), out val)) {
                return val;
            } else {
                return 0;
            }
        } else if(HasText(0)) {
            int val;
            if(int.TryParse(GetText(0), out val)) {
                return val;
            } else {
                return 0;
            }
        } else {
            return 0;
        }
    }

    /// <summary>
    /// If a positive limit is set and the edit buffer is longer, the buffer is cut to its first
    /// `maxLength` characters: "abcdef" with a limit of 4 becomes "abcd". Only `_textEditInfo.Text`
    /// is trimmed here.
    /// </summary>
    public void TextEditSetMaxLength(int? maxLength = null)
    {
        _textEditInfo.MaxLength = maxLength;

        // If there's some text already then make sure it's not too long.
        if(maxLength > 0 && TextContainerExtenstions.HasContent(_textEditInfo.Text) &&
           TextContainerExtenstions.GetTextLengthOrZero(_textEditInfo.Text) > maxLength) {
            // ASSUMPTION!  Text.Length == LetterWidths.Count
            _textEditInfo.Text.SetText(_textEditInfo.Text.Text.Substring(0, _textEditInfo.MaxLength.Value));
        }
    }

    public void TextEditSetType(TextEditType type)
    {
        _textEditInfo.Type = type;
    }

    // When editing starts wipe out the previous text (default "").
    private void TextEditClearTextWhatEditingStarts()
    {
        // `TextEditTurnOnEditing` reads this flag and clears the button's text when editing
        // starts.
        _textEditInfo.ClearText = true;
    }

    /// <summary>
    /// A null holder is ignored. Otherwise the field starts from the holder's value, and
    /// `TextEditTurnOffEditing` writes the result back. When writing back, holders are checked in
    /// the order string, int, short, ushort, and registering one type does not clear a holder of
    /// another type.
    /// </summary>
    public void TextEditRegisterStringVariable(StringHolder strVar, int? maxLength = null)
    {
        if(strVar == null) {
            return;
        }
        _regVar.VarType = RegVarType.String;
        _regVar.StrVar = strVar;
        TextEditSetMaxLength(maxLength);
        TextEditSetText(strVar.Value);
    }

    /// <summary>
    /// Goes through `TextEditSetNumber`, so the field also becomes a Number field. The short and
    /// ushort versions below do the same.
    /// </summary>
    public void TextEditRegisterIntVariable(IntHolder intVar, int? maxLength = null)
    {
        if(intVar == null) {
            return;
        }
        _regVar.VarType = RegVarType.Int;
        _regVar.IntVar = intVar;
        TextEditSetMaxLength(maxLength);
        TextEditSetNumber(intVar.Value);
    }

    public void TextEditRegisterShortVariable(ShortHolder shortVar, int? maxLength = null)
    {
        if(shortVar == null) {
            return;
        }
        _regVar.VarType = RegVarType.Short;
        _regVar.ShortVar = shortVar;
        TextEditSetMaxLength(maxLength);
        TextEditSetNumber(shortVar.Value);
    }

    public void TextEditRegisterUShortVariable(UShortHolder ushortVar, int? maxLength = null)
    {
        if(ushortVar == null) {
            return;
        }
        _regVar.VarType = RegVarType.Ushort;
        _regVar.UShortVar = ushortVar;
        TextEditSetMaxLength(maxLength);
        TextEditSetNumber(ushortVar.Value);
    }

    /// <summary>
    /// The update-variable callback is detached while the max length and text are set, and only
    /// attached once they are in place.
    /// </summary>
    public void TextEditSetTextAndUpdateCallback(string text, UpdateVarCallback cb, int? maxLength = null)
    {
        SetUpdateVarCallback(null); // A bit nasty.  If you need this please use only the other calls without the callback and set the text manually.
        TextEditSetMaxLength(maxLength);
        TextEditSetText(text);
        SetUpdateVarCallback(cb);
    }

    public void TextEditSetVerifyTextCB(MWin.VerifyTextOkDelegate verifyTextOkCB)
    {
        _textEditInfo.VerifyTextOkCB = verifyTextOkCB;
    }

    private void TextEditSetStartEditingCB(MWin.VoidVoidCB startEditingCb)
    {
        _textEditInfo.StartEditingCb = startEditingCb;
    }

    /// <summary>
    /// Returns whether the field is being edited. When it is not, the cursor is turned off and a
    /// render is requested only if the cursor was still showing, so an idle field does not ask for
    /// renders every tick.
    /// </summary>
    private bool TextEditTick()
    {
        if(_textEditInfo.Entering == 0) {
            if(_textEditInfo.CursorOn) {
                _textEditInfo.CursorOn = false;
                _mwin.RenderNeeded();
            }
            return false;
        }

        // Keeps the button drawn as pressed for the whole time it is being edited.
        // `TextEditTurnOffEditing` clears this.
        if(!_pressed) {
            _pressed = true;
            _mwin.RenderNeeded();
        }

        // The cursor is toggled once at least `CURSOR_BLINK_TIME` has passed, measured in
        // `_program._currentTime` units since the last toggle. Each toggle also pushes the buffer
        // to the displayed text.
        double currentTime = _mwin._program._currentTime;
        if(currentTime - _TextEditTickLastTime >= CURSOR_BLINK_TIME) {
            _textEditInfo.CursorOn = !_textEditInfo.CursorOn;
            TextEditUpdateCursor();
            _TextEditTickLastTime = currentTime;
        }

        return true;
    }

    /// <summary>
    /// Outside editing the displayed text is left as it is. During editing the edit buffer is
    /// copied into the button's text and a render is requested.
    /// </summary>
    private void TextEditUpdateCursor()
    {
        // Length needed because of the cursor.
        if(!_textIsBeingEdited) {
            return;
        }
        SetText(_textEditInfo.Text);
        _mwin.RenderNeeded();
    }

    /// <summary>
    /// Moves the mouse to the middle of the button's actual area, for example X 100 with W 50 gives
    /// 125, and then starts editing with the normal value 1.
    /// </summary>
    internal void TextEditMoveCursorToButtonAndTurnOnEditing()
    {
        Dimension actual = GetActualAreaCopy();
        int mouseX = (int)(actual.X + (actual.W / 2));
        int mouseY = (int)(actual.Y + (actual.H / 2));
        _mwin.MoveMouse(new Vector2(mouseX, mouseY));
        _mwin.MoveMouse(null);
        TextEditTurnOnEditing(1);
    }

    // enteringVal used to be bool but Android keyboard callbacks dislike it when marshalled into C so it's now sbyte.
    internal void TextEditTurnOnEditing(sbyte enteringVal = 1)
    {
        // Calling this while already editing does nothing, so the start-editing callback cannot
        // fire twice.
        if(_textIsBeingEdited) {
            return;
        }

        // The start callback runs before `Entering` is set, so at that point the field still
        // reports that it is not being edited.
        _textEditInfo.StartEditingCb?.Invoke();

        _textEditInfo.Entering = enteringVal;
        if(_textEditInfo.ClearText) {
            SetText((string)null); // Won't affect _regVar
        }
        // _text stops being used so make sure it does what it is meant to.
        _textEditInfo.Text = _texts[0];
        if(_textEditInfo.Text.Text == null) {
            _textEditInfo.Text.SetText("");
        }

        // The cursor starts after the last character: "abc" gives Pos 3.
        _textEditInfo.Pos = _textEditInfo.Text.GetTextLengthOrZero();
        _textIsBeingEdited = true;

        if(_mwin != null) {
            _mwin.PlaySound(MWin.SoundEvent.OptionMove);
        }

        // The parent window is activated first, then the button's window, then the button itself.
        if(_window != null && _window._parent != null) {
            _window._parent.Activate();
        }
        if(_window != null) {
            _window.Activate();
        }
        Activate();

        _mwin.RenderNeeded();
    }

    /// <summary>
    /// Changes only the edit buffer, cutting it to a positive max length: "abcdefgh" with a limit
    /// of 5 becomes "abcde". Empty or null input becomes "".
    /// </summary>
    private void TextEditSetCurrentlyBeingEditedText(string text)
    {
        if(text.IsEmpty()) {
            _textEditInfo.Text.SetText("");
        } else if(_textEditInfo.MaxLength > 0 && text.Length > _textEditInfo.MaxLength) {
            _textEditInfo.Text.SetText(text.Substring(0, _textEditInfo.MaxLength.Value));
        } else {
            _textEditInfo.Text.SetText(text);
        }
        // _text is done in TextEditTurnOffEditing
    }

    /// <summary>
    /// Does nothing if the field is not being edited. Otherwise it trims the buffer to the max
    /// length, copies it into the button's text, resets the edit state, writes any registered
    /// variable, and plays the press sound unless `cbVal` is 0. After that it either fires the
    /// button callback with `cbVal` or, when there is no callback or the button is hidden, runs the
    /// update-variable callback. If that update-variable check returns false, the render request
    /// and buttons-changed notice are skipped.
    /// </summary>
    internal void TextEditTurnOffEditing(int cbVal = 0)
    {
        if(!_textIsBeingEdited) {
            return;
        } else if(_textEditInfo.Text == null) {
            Log.Error("No text");
            return;
        }

        if(_textEditInfo.MaxLength > 0 && _textEditInfo.Text.GetTextLengthOrZero() > _textEditInfo.MaxLength) {
            // ASSUMPTION!  Text.Length == LetterWidths.Count
            _textEditInfo.Text.SetText(_textEditInfo.Text.Text.Substring(0, _textEditInfo.MaxLength.Value));
        }
        // This must happen before `_textIsBeingEdited` is cleared, because afterwards the getters
        // read the button's stored text and not the buffer.
        SetText(_textEditInfo.Text);

        _textEditInfo.Entering = 0;
        _textEditInfo.Pos = 0; // Mostly so a real keyboard does not show excess letters.
        _pressed = false;
        _textIsBeingEdited = false;

        // Since `_textIsBeingEdited` is already false, `TextEditGetNumber` parses the button text
        // that was just set above.
        if(_regVar.StrVar != null) {
            if(_textEditInfo.Text != null) {
                _regVar.StrVar.Value = _textEditInfo.Text.GetTextOrNull();
            } else {
                _regVar.StrVar.Value = "";
            }
        } else if(_regVar.IntVar != null) {
            _regVar.IntVar.Value = TextEditGetNumber();
        } else if(_regVar.ShortVar != null) {
            // The int result is cast without a range check: 70000 becomes 4464 in a short. In the
            // ushort branch below, -1 becomes 65535.
            _regVar.ShortVar.Value = (short)TextEditGetNumber();
        } else if(_regVar.UShortVar != null) {
            _regVar.UShortVar.Value = (ushort)TextEditGetNumber();
        }

        if(_mwin != null) {
            if(cbVal != 0) { // Closing through escape does not do the option press sound.
                _mwin.PlaySound(MWin.SoundEvent.OptionPress);
            }
        }

        // `TextEditCloseVal` carries how editing ended: 0 when a click lands outside the field, 2
        // when it comes from the controller or mobile popup.
        if(HasCallback() && IsShown()) {
            CallbackInfo callback = FillCallbackInfo();
            callback.TextEditCloseVal = cbVal;
            CallCallback(callback);
        } else {
            if(!CallUpdateVarCallbackWithChecks()) {
                return;
            }
        }

        _mwin.RenderNeeded();
        _mwin.ButtonsChanged();
    }

    /// <summary>
    /// Based on `Entering`, which `TextEditTurnOnEditing` and `TextEditTurnOffEditing` set together
    /// with `_textIsBeingEdited`.
    /// </summary>
    public bool TextEditIsTextBeingEdited()
    {
        return _textEditInfo.Entering != 0;
    }

    // Either renders the text it or with asterisks.
    private void TextEditRenderText()
    {
        // Fields with hidden letters are drawn as one asterisk per character; other fields use the
        // normal text render.
        if(_mwin == null) {
            return;
        }

        if(!_textEditInfo.HideLetters) {
            RenderNormalText();
            return;
        }

        // Apparently you cannot add and take off from the button x pos and have it come back the same.  The ROUND() in RenderText() makes this happen.
        // I'd rather not change it because of the nasty side effect.  Save it here and restore it after.
        TextEditRenderHiddenLetters();
    }

    /// <summary>
    /// Draws `AsteriskText` once per character of the stored text, moving `_actualArea.X` right by
    /// one asterisk width each time, then puts X back. With X 10, an asterisk width of 8 and 3
    /// letters, it draws at 10, 18 and 26 and returns a cursor X of 38, limited to the right edge
    /// X+W. `TextEditRenderText` ignores the returned value.
    /// </summary>
    private float TextEditRenderHiddenLetters()
    {
        if(_mwin == null) {
            return 0;
        }

        MWin.LayoutSettings layoutSettings = GetLayoutSettings();

        // Don't render "-1" if there is no text
        if(!HasText(0)) {
            return 0;
        }
        Font font = _mwin._fonts.GetFont(_fontNum);
        if(font == null) {
            return 0;
        }

        float cursorXPos = 0;
        float asteriskWidth = font.GetStringWidth("*");
        int textLength = GetText().Length;

        // ASSUMPTION!  All letters are the same width.  This is a password field, so if they are the same font size then this should be true assuming the user does not use a "courier" font or something.
        float origX = _actualArea.X;
        for(int i=0; i<textLength; ++i) {
            _mwin.RenderText(_fontNum, _textAlign, layoutSettings.TextXMargin, _actualArea, null, _textEditInfo.AsteriskText, _window._active, true, _shrinkStrsIfTooLong);
            _actualArea.X += asteriskWidth;
        }
        cursorXPos = _actualArea.X + (asteriskWidth / 2);
        _actualArea.X = origX;

        if(cursorXPos > (_actualArea.X + _actualArea.W)) {
            cursorXPos = _actualArea.X + _actualArea.W;
        }
        return cursorXPos;
    }

    /// <summary>
    /// On a controller or mobile device a press starts editing through a text popup, and a press
    /// while already editing or while a popup is open is only logged. With a mouse, a press during
    /// editing moves the cursor when it lands inside the button and ends editing (with no sound)
    /// when it lands outside; a press while not editing starts editing.
    /// </summary>
    private void TextEditHandleMousePress()
    {
        if(_mwin._inputIsFromController || Platform.IsMobile()) {
            // It's not like we can move a mouse cursor like on PC.
            // If you want to be able to edit then there MUST be a separate keyboard button.  Too much work to override that.
            if(!_textIsBeingEdited && !_mwin.PopupIsOn()) {
                TextEditTurnOnEditing(2); // 2 = from Controller / Mobile
                // The popup edits a copy of the buffer in this holder. `TextEditDoneCBKI` reads it
                // back when the popup closes.
                _textEditMobileTextHolder = new StringHolder(_textEditInfo.Text.Text);
                _mwin.PopupGetTextSetTypeKI(_textEditInfo.Type, _textEditInfo.HideLetters, _textEditInfo.FirstLetterCaps);
                _mwin.PopupGetText(null, null, _textEditMobileTextHolder, TextEditDoneCBKI);
            } else {
                Log.Error("Not handling mouse press.");
            }
        } else {
            if(_textEditInfo.Entering != 0) { // Already editing.

                // Get mouse position with relation to the position of the text in the button.  Move cursor to under mouse.
                if(_mwin.IsMouseViewportCursorInArea(_actualArea)) {
                    if(_textEditInfo.Text != null) {
                        Font font = _mwin._fonts.GetFont(_fontNum);
                        MWin.LayoutSettings layoutSettings = GetLayoutSettings();
                        if(font != null) {
                            // Looks for the first prefix length `i` whose right edge (area X +
                            // margin + prefix width) is at or right of the mouse. Setting `i` to
                            // the length ends the loop. With "abc", X 100, margin 4 and 10-wide
                            // letters, the edges are 104, 114 and 124: a mouse X of 110 gives Pos
                            // 1, and 140 matches nothing, so it gives the length 3.
                            int newPos = -1;
                            UpdateTextFontColourAndScale();
                            for(int i = 0; i < _textEditInfo.Text.Text.Length; ++i) {
                                string txt = _textEditInfo.Text.Text.Substring(0, i);
                                float letterX = _actualArea.X + layoutSettings.TextXMargin + font.GetStringWidth(txt);
                                if(_mwin._mousePos.X <= letterX) {
                                    newPos = i;
                                }
                                if(newPos >= 0) {
                                    i = _textEditInfo.Text.Text.Length; // Break
                                }
                            }
                            if(newPos < 0) {
                                newPos = _textEditInfo.Text.Text.Length;
                            }

                            // Validate
                            _textEditInfo.Pos = newPos;

                            // The cursor is kept at or below the last index, so the 3 from the
                            // example above becomes 2. An empty buffer gives 0.
                            if(_textEditInfo.Pos >= _textEditInfo.Text.Text.Length) {
                                _textEditInfo.Pos = _textEditInfo.Text.Text.Length - 1;
                            }
                            if(_textEditInfo.Pos < 0) {
                                _textEditInfo.Pos = 0;
                            }
                            TextEditUpdateCursor();
                        }
                    }
                } else {
                    TextEditTurnOffEditing(0);
                }
            } else {
                TextEditTurnOnEditing(1);
            }
        }
    }

    /// <summary>
    /// Closes editing with value 2, so the press sound plays and the callback receives 2. The
    /// popup's result is not checked.
    /// </summary>
    private void TextEditDoneCBKI(MWin.PopupResult result)
    {
        // The popup text goes into the text being edited before editing is closed, so bound
        // variables and the callback get the text from the popup.
        TextEditSetCurrentlyBeingEditedText(_textEditMobileTextHolder?.Value);
        TextEditTurnOffEditing(2); // 2 = closegtype.got_from_controller - only used for pressing A (act_fromcontrol) as this is the closed version of GetFromController where no popup runs.
        if(_textEditMobileTextHolder == null) {
            Log.ErrorInternalError();
            return;
        }
        // After editing has closed, the popup text is also applied through `TextEditSetText`,
        // which resets the cursor range. The holder is then dropped.
        TextEditSetText(_textEditMobileTextHolder.Value);
        _textEditMobileTextHolder = null;
    }

    /// <summary>
    /// Returns true when the key was used by the field, even if nothing changed. Returns false so
    /// the key can be handled elsewhere: when the field is not being edited, on Tab, on keys with
    /// no character, on other modifiers, and on characters the field type rejects.
    /// </summary>
    private bool TextEditHandleKeyDown(Key key)
    {
        if(!_textIsBeingEdited) {
            return false;
        }
        if(_textEditInfo.Text?.Text == null) {
            Log.ErrorNotSetup();
            return true;
        }

        // Keys that edit or move the cursor, and keys that end editing, are handled by
        // `TextEditHandleKeyDown2`. Tab is left for other handlers.
        switch(key) {
        case Key.Back:
        case Key.Enter:
        case Key.Escape:
        case Key.End:
        case Key.Home:
        case Key.Left:
        case Key.Right:
        case Key.Delete:
            return TextEditHandleKeyDown2(key);
        case Key.Tab:
            return false;
        }

        char? c = _program.GetCharacterForKey(key, false);
        if(c == null) {
            return false;
        }
        char character = (char)c;

        // A capital letter typed without Shift is made lower case, for example 'Q' becomes 'q'.
        if(_program.IsShiftPressed() == false && character >= 'A' && character <= 'Z') {
            character = (char)(character - 'A' + 'a');  // Make lower-case any capitals.  Avoids problems with key to char conversions.
        }

        // Paste is Ctrl+V with no Shift and no Alt/Option. Copy, below, uses Ctrl on PC and
        // Command on Mac. Either one ends here with true, even when the clipboard cannot be used
        // or is empty.
        if(key == Key.V && _program.IsControlPressed() && _program.IsShiftPressed() == false && _program.IsPcAltOrMacOptionPressed() == false) {
            // If we can't paste give up here.  Even on mac it's windows or maybe mono.net that does the checking here apparently.
            if(!Engine.Clipboard.IsAvailable()) {
                return true;
            }

            // I guess this only supports text pastes.  There's probably other modes if we ever need them.
            string pasteText = Engine.Clipboard.GetString();
            if(pasteText.IsEmpty()) {
                return true;
            }

            // Remove screwed up chars.
            pasteText = pasteText.Replace("\r\n", " ");
            pasteText = pasteText.Replace("\r", " ");
            pasteText = pasteText.Replace("\n", " ");

            // Line breaks were turned into spaces above, so "a\r\nb" pastes as "a b". The paste is
            // inserted at the cursor, with its length passed along with it.
            TextEditVerifyAndSetInfoText(_textEditInfo.Text.Text.Substring(0, _textEditInfo.Pos) + pasteText + _textEditInfo.Text.Text.Substring(_textEditInfo.Pos), pasteText.Length);
            return true;

        } else if(key == Key.C && _program.IsPcControlOrMacCommandPressed() && _program.IsShiftPressed() == false && _program.IsPcAltOrMacOptionPressed() == false) {
            if(_textEditInfo.Text.Text.Length > 0) {
                // If we can't copy give up here.  Even on mac it's windows or maybe mono.net that does the checking here apparently.
                if(!Engine.Clipboard.IsAvailable()) {
                    return true;
                }
                Engine.Clipboard.PushString(_textEditInfo.Text.Text);
            }
            return true;
        }

        // Keys held with any modifier other than Shift are not typed into the field.
        if(_program.IsAModifierExceptShiftPressed()) {
            return false;
        }

        if(_textEditInfo.Text.Text == null) {
            Log.ErrorNotSetup();
            return false;
        }
        int length = _textEditInfo.Text.Text.Length;
        // Once the buffer has reached a positive max length, extra characters are used up without
        // being inserted.
        if(_textEditInfo.MaxLength > 0 && length >= _textEditInfo.MaxLength) {
            return true;
        }

        // A Number field accepts digits, plus minus and period keys. These checks look at the
        // whole text, not at the cursor position.
        if(_textEditInfo.Type == TextEditType.Number) {
            // A minus is only accepted while the text is empty, so it can only ever be the first
            // character typed.
            if(key == Key.OemMinus && length != 0) {
                return false;
            }
            if(character < '0' || character > '9') {
                if(key != Key.OemMinus && key != Key.OemPeriod) {
                    return false;
                }
            }
            for(int p = 0; p < length; ++p) {
                if(_textEditInfo.Text.Text[p] == '-' && key == Key.OemMinus) {
                    return false;
                }
            }
            // Once a period is present, no second period is accepted and neither is a minus: "-12"
            // takes a '.', but "-12." refuses another one.
            for(int p = 0; p < length; ++p) {
                if(_textEditInfo.Text.Text[p] == '.' && (key == Key.OemPeriod || key == Key.OemMinus)) {
                    return false;
                }
            }
        }

        // An IP address field accepts only digits and periods. Its text cannot begin with a period
        // or contain two periods in a row, judged by the last character.
        if(_textEditInfo.Type == TextEditType.IpAddress) {
            if(character < '0' || character > '9') {
                if(key != Key.OemPeriod) {
                    return false;
                }
            }
            if(length > 0 && _textEditInfo.Text.Text[length-1] == '.' && key == Key.OemPeriod) {
                return false;
            }
            if(length == 0 && key == Key.OemPeriod) {
                return false;
            }
            // A fourth digit in a row is refused, judged from the end of the text: "192" rejects
            // another digit, while "192." and "19" accept one.
            if(character >= '0' && character <= '9' && length >= 3 && _textEditInfo.Text.Text[length-3] != '.' && _textEditInfo.Text.Text[length-2] != '.' && _textEditInfo.Text.Text[length-1] != '.') {
                return false;
            }
        }

        // An email field refuses the space key.
        if(_textEditInfo.Type == TextEditType.Email) {
            if(key == Key.Space) {
                return false;
            }
        }

        // The character is inserted at the cursor, with 1 as the count of inserted characters, the
        // same way a paste passes its length.
        TextEditVerifyAndSetInfoText(_textEditInfo.Text.Text.Substring(0, _textEditInfo.Pos) + character + _textEditInfo.Text.Text.Substring(_textEditInfo.Pos), 1);

        return true;
    }
}

/// @endcond
}

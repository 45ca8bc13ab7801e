/*
 * Builds and runs modal popups for the GUI window: confirmations, notices, text entry, panel,
 * choice, script and button-list dialogs. Each builder creates the "MWIN_POPUP" collection, lays
 * out the title, message and standard buttons, adds its own control below the message, and then
 * registers a result callback, returning false at the first step that fails. The popup state lives
 * in shared _popup* fields. PopupCloseCollection clears those fields and restores the collections,
 * menu and settings it finds flagged or saved. The Ok/Cancel/No/Extra handlers and the TurnOff
 * helpers decide which result reaches the before-close and result callbacks. A separate key
 * handler validates characters typed on the key-input text entry.
 */
using System;
using System.Collections.Generic;
using Engine;
using Microsoft.Xna.Framework;























namespace Engine
{
namespace GUI
{
public partial class MWin
{
/// <summary>
/// The four preset dialogs below run the same three steps in the same order and differ only in the
/// four button flags given to PopupSetupDefaultButtons; the boxH output is not used by any of them.
/// </summary>
public bool PopupOkCancel(string title, string message, PopupCallback cb)
	    {
if(!PopupCreateCollection())
{ return false;
}
float boxH;
	if(!PopupSetupDefaultButtons(title, message, 1, 1, false, false, 0, 0, out boxH))
	{ return false;
}
	if(!PopupCompleteSetup(cb))
	{ return false;
}

	return true;
    }

public bool PopupYesNo(string title, string message, PopupCallback cb)
	    {
if(!PopupCreateCollection())
{ return false;
}
float boxH;
	if(!PopupSetupDefaultButtons(title, message, 2, 2, false, false, 0, 0, out boxH))
	{ return false;
}
	if(!PopupCompleteSetup(cb))
	{ return false;
}

	return true;
    }

public bool PopupYesNoCancel(string title, string message, PopupCallback cb)
	    {
if(!PopupCreateCollection())
{ return false;
}
float boxH;
	if(!PopupSetupDefaultButtons(title, message, 2, 1, true, false, 0, 0, out boxH))
	{ return false;
}
	if(!PopupCompleteSetup(cb))
	{ return false;
}

	return true;
    }

/// <summary>
/// This preset is the only one that sets the fourth flag, the one the other presets leave false.
/// </summary>
public bool PopupYesNoCancelExtra(string title, string message, PopupCallback cb)
	    {
if(!PopupCreateCollection())
{ return false;
}
float boxH;
	if(!PopupSetupDefaultButtons(title, message, 2, 1, true, true, 0, 0, out boxH))
	{ return false;
}
	if(!PopupCompleteSetup(cb))
	{ return false;
}

	return true;
    }

/// <summary>
/// Runs when the popup's text edit fires. A positive TextEditCloseVal makes the popup act as if its
/// OK button were pressed, so confirming the edit closes the dialog through OkCallback.
/// </summary>
void GetTextCallback(MWin mwin, Button.CallbackInfo ci, int i1, int i2)
	    {
if(ci != null  &&  ci.TextEditCloseVal > 0  &&  mwin._popupWin != null  &&  mwin._popupOkButton != null)
	 mwin._popupWin.SendButtonCallCallbackMessage(mwin._popupOkButton, true);
   }

/// <summary>
/// These are the vertical gaps between stacked buttons in PopupButtons; the larger value is used
/// while a controller is active.
/// </summary>
public const  int    MWP_BUTTON_INSET_MIN = 5;
public const  int    MWP_BUTTON_INSET_TABLET = 6;	// On consoles, ideal buttons are this spread apart.

/// <summary>
/// On controller or mobile input this hands off to the key-input path. Otherwise it builds a
/// desktop popup with a single text edit under the message, bound two ways to textVar. A null
/// textVar fails at once.
/// </summary>
public bool PopupGetText(string title, string message, StringHolder textVar, PopupCallback cb, int? maxLength = null, VerifyTextOkDelegate verifyTextEntryOkCB = null, Button.TextEditType? textEditType = null, int? minBoxW = null)
	    {
if(textVar == null)
{  Log.ErrorNotSetup();
	 return false;
}

if(IsControllerActive()  ||  Platform.IsMobile())
{
// The type is stored for the next key-input popup, with hidden text and first-letter caps both
// forced off.
if(textEditType != null)
  PopupGetTextSetTypeKI(textEditType.Value, false, false);

	        return PopupGetTextKI(title, message, textVar, cb, maxLength, verifyTextEntryOkCB);
}

// Index 0 selects the portrait entry of the per-orientation size arrays and 1 the landscape entry.
// The same choice is made in every builder below.
int oriI = _program.IsOrientationPortraitOrPortraitUpsideDown()  ?  0  :  1;
// The default inset is 20 per side. The edit's height is reserved twice over in the box height,
// and no extra width is requested unless the case below applies.
float textEditInset = 20, textEditH = _popupButtonHs[oriI] * 2, textEditW = 0;

// These are lifted comparisons, so a null message, title or maxLength makes them false. For
// example, a message of 10 characters, a title of 5 and maxLength 30 give an inset of 10 and
// request 180 more units of box width.
if(message?.Length < 20  &&  title?.Length < 20)
 if(maxLength > 20)
{   textEditInset = 10;
    textEditW = 180;
}

	        if(!PopupCreateCollection())
	        { return false;
}

	if(!PopupSetupDefaultButtons(title, message, 1, 1, false, false, textEditW, textEditH, out float boxH, minBoxW))
	{ return false;
}

// The edit goes 15 below the message button when there is one. With neither message nor title it
// moves up to 10.
float textEditYAbove = 20;
if(message.HasContent()  &&  _popupMessageButton != null)
  textEditYAbove = _popupMessageButton.GetOrigAreaY2() + 15;
 else if(title.IsEmpty())
	 textEditYAbove -= 10;	// If no message or title.

// Width is the popup window width minus both insets, for example 300 - 2 * 20 = 260.
_popupTextEditButton = _popupWin.GetFirstGroup().AddButton("TEXTEDIT", Button.ButtonType.TextEdit, _popupButtonsTexbutId, textVar.Value, -1, textEditYAbove, _popupWin._origArea.W - textEditInset * 2, _popupButtonHs[oriI]);
// Each edit copies the button's text back into textVar, so the caller's holder tracks the typing
// live.
_popupTextEditButton.TextEditSetTextAndUpdateCallback(textVar.Value, (Button b) => { textVar.Value = b.TextEditGetText(); }, null);

if(textEditType != null)
  _popupTextEditButton.TextEditSetType(textEditType.Value);
if(maxLength != null)
  _popupTextEditButton.TextEditSetMaxLength(maxLength);

	if(!PopupSetupButton(_popupTextEditButton))
	{ return false;
}

_popupTextEditButton.SetCallback(GetTextCallback, 0, 0);
_popupTextEditButton.TextEditRegisterStringVariable(textVar, maxLength);
_popupTextEditButton.TextEditSetVerifyTextCB(verifyTextEntryOkCB);

	if(!PopupCompleteSetup(cb))
	{ return false;
}

// Editing is switched on only after PopupCompleteSetup succeeds, so the cursor lands on a finished
// popup.
if(_popupTextEditButton != null)
  _popupTextEditButton.TextEditMoveCursorToButtonAndTurnOnEditing();

	        return true;
	    }

/// <summary>
/// Shows a scrolling string panel whose selection is written into panelSelVal. A panel value of 1
/// acts as OK, and other changes report their position through selCb.
/// </summary>
public bool PopupPanel(string title, string message, int numEntries, int numPerPage, float panelWidth, float panelHeight, StringsCB panelStringsCb, bool showOkButton, bool showCancelButton, IntHolder panelSelVal, PopupPanelSelectionCallback selCb = null, PopupBeforeCloseCallback beforeCloseCb = null, PopupCallback doneCb = null)
	    {
if(panelSelVal == null)
{  Log.Error("No panel sel val");
	 return false;
}

        if(!PopupCreateCollection())
        { return false;
}

int oriI = _program.IsOrientationPortraitOrPortraitUpsideDown()  ?  0  :  1;
// The minimum box width is raised to fit the panel just while the default layout runs, then
// restored so later popups keep the normal minimum.
float origMinBoxW = _popupMinBoxWs[oriI];
	_popupMinBoxWs[oriI] = panelWidth + 10;
float heightAbovePanel = 10;
// With neither OK nor Cancel, the gap above the panel doubles to 20.
if(showOkButton == false  &&  showCancelButton == false)
 heightAbovePanel *= 2;

float boxH;
	if(!PopupSetupDefaultButtons(title, message, (sbyte)(showOkButton ? 1 : 0), (sbyte)(showCancelButton ? 1 : 0), false, false, 0, panelHeight + heightAbovePanel, out boxH))
	{ return false;
}
	_popupMinBoxWs[oriI] = origMinBoxW;

	_popupPanelSelCb = selCb;
	_popupBeforeCloseCb = beforeCloseCb;
	// Both callbacks are stored before the panel is added, because PanelCallback and the close
	// handlers read them from the shared fields.
	_popupPanelButton = _popupWin.GetFirstGroup().AddButton("PANEL", Button.ButtonType.Panel, _popupButtonsTexbutId, "", -1, 10, panelWidth, panelHeight);
	if(!PopupSetupButton(_popupPanelButton))
	{ _popupPanelButton = null;
	 return false;
}

_popupPanelButton.SetBackTexButToDefault();
_popupPanelButton.SetCallback(PanelCallback, 0, 0);
	_popupPanelButton.PanelSetStringsCallback(numEntries, numPerPage, panelStringsCb);
	_popupPanelButton.PanelRegisterIntVariable(panelSelVal, 0);

	if(!PopupCompleteSetup(doneCb))
	{ return false;
}

      return true;
    }

/// <summary>
/// Shared by the panel and choice popups. PanelVal 1 triggers the OK button's callback; any other
/// value passes the button's current panel position (0 with no button) to the selection callback.
/// </summary>
void PanelCallback(MWin mwin, Button.CallbackInfo ci, int i1, int i2)
	    {
if(ci.PanelVal == 1)
{// OK.
	    	    if(mwin._popupWin != null  &&  mwin._popupOkButton != null)
	    		       mwin._popupWin.SendButtonCallCallbackMessage(mwin._popupOkButton, true);
}
   else
   {
int buttonPos = 0;
	   if(ci.Button != null)
	     buttonPos = ci.Button.PanelGetPos();
	   mwin._popupPanelSelCb?.Invoke(buttonPos);
   }
   }

/// <summary>
/// Shows a script button of the given size holding scriptText, laid out like the panel popup with
/// 20 extra width and a 5 unit margin under the script.
/// </summary>
public bool PopupScript(string title, string message, string scriptText, string scriptBgTexId, float scriptWidth, float scriptHeight, sbyte showOkButton, sbyte showCancelButton, bool showNoButton, PopupCallback doneCb)
	    {
if(!PopupCreateCollection())
{  return false;
}

int oriI = _program.IsOrientationPortraitOrPortraitUpsideDown()  ?  0  :  1;
float origMinBoxW = _popupMinBoxWs[oriI];
	_popupMinBoxWs[oriI] = scriptWidth + 20;
float boxH;
if(!PopupSetupDefaultButtons(title, message, showOkButton, showCancelButton, showNoButton, false, 20, scriptHeight + 5, out boxH))
{ return false;
}
	_popupMinBoxWs[oriI] = origMinBoxW;

// Controls go 5 below the bottom of the "MSG" button when a message exists, otherwise 10 from the
// top.
float yAbove = 10;
if(message.HasContent())
{Button moe = null;
 if(_popupWin != null)
 moe = _popupWin.GetButtonFromID("MSG");
 if(moe != null)
  yAbove = moe._origArea.Y + moe._origArea.H + 5;
}

	_popupScriptButton = _popupWin.GetFirstGroup().AddScriptButton("SCRIPT", scriptBgTexId, -1, yAbove, scriptWidth, scriptHeight);
	if(!PopupSetupButton(_popupScriptButton))
	{ _popupScriptButton = null;
	 return false;
}

	_popupScriptButton.SetContent(scriptText);

	if(!PopupCompleteSetup(doneCb))
	{ return false;
}

	return true;
}

/// <summary>
/// A single choice button, one popup-button row tall, lets the user pick among numEntries strings,
/// and the pick is stored in choicelSelVal.
/// </summary>
public bool PopupChoice(string title, string message, int numEntries, float choiceWidth, StringsCB choiceStringsCb, bool showOkButton, bool showCancelButton, SByteHolder choicelSelVal, PopupCallback doneCb)
	    {
if(choicelSelVal == null)
{  Log.Error("No choice sel val");
	 return false;
}

        if(!PopupCreateCollection())
        { return false;
}

int oriI = _program.IsOrientationPortraitOrPortraitUpsideDown()  ?  0  :  1;
// Popup button height scaled by the height multiplier and the current auto-resize text scale;
// PopupButtons uses the same formula.
float buttonH = _popupButtonHs[oriI] * MWP_BUTTON_HEIGHT_MULT * GetMainAutoResizeTextScaleY();
float origMinBoxW = _popupMinBoxWs[oriI];
	_popupMinBoxWs[oriI] = choiceWidth + 10;
float heightAbovePanel = 10;
if(showOkButton == false  &&  showCancelButton == false)
  heightAbovePanel *= 2;

float boxH;
	if(!PopupSetupDefaultButtons(title, message, (sbyte)(showOkButton ? 1 : 0), (sbyte)(showCancelButton ? 1 : 0), false, false, 0, buttonH + heightAbovePanel, out boxH))
	{ return false;
}

	_popupMinBoxWs[oriI] = origMinBoxW;

float heightAbovePanel2 = 10;
if(message.HasContent())
{Button moe = null;
 if(_popupWin != null)
  moe = _popupWin.GetButtonFromID("MSG");
 if(moe != null)
  heightAbovePanel2 = moe._origArea.Y + moe._origArea.H + 5;
}

	_popupChoiceButton = _popupWin.GetFirstGroup().AddButton("CHOICE", Button.ButtonType.Choice, _popupButtonsTexbutId, "", -1, heightAbovePanel2, choiceWidth, buttonH);
	if(!PopupSetupButton(_popupChoiceButton))
	{ _popupChoiceButton = null;
	 return false;
}

_popupChoiceButton.SetBackTexButToDefault();
// Reuses PanelCallback, so a choice value of 1 also triggers OK.
_popupChoiceButton.SetCallback(PanelCallback, 0, 0);
	_popupChoiceButton.ChoiceSetStringsCallback(numEntries, choiceStringsCb);
	_popupChoiceButton.ChoiceRegisterSByteVariable(choicelSelVal);

	if(!PopupCompleteSetup(doneCb))
	{ return false;
}

      return true;
    }

/// <summary>
/// Stacks one push button per list entry under the message. An empty or null list fails with
/// buttons set to null.
/// </summary>
public bool PopupButtons(string title, string message, List<ButtonTextAndCallback> buttonsTextsAndCallbacks, float? buttonsWidth, bool closeIfTapOutside, bool showOkButton, bool showCancelButton, PopupCallback doneCb, out Button[] buttons)
{
buttons = null;
 if(buttonsTextsAndCallbacks == null  ||  buttonsTextsAndCallbacks.Count == 0)
 {  Log.ErrorBadParameters();
	 return false;
}

 if(!PopupCreateCollection())
 { return false;
}

int oriI = _program.IsOrientationPortraitOrPortraitUpsideDown()  ?  0  :  1;
float buttonH = _popupButtonHs[oriI] * MWP_BUTTON_HEIGHT_MULT * GetMainAutoResizeTextScaleY();
// In general buttons will all fit on the screen.
float insetY = MWP_BUTTON_INSET_MIN;
if(IsControllerActive())
  insetY = MWP_BUTTON_INSET_TABLET;
// But, however in the case of messages, we need to restrict how many buttons.
float messageButtonH = 0;
// The message height is measured at the virtual screen width less 20, so it can be subtracted from
// the room left for buttons.
if(message.HasContent())
{float he;
	CalcButtonTextSize(title, message, true, null, _program._window.VirtualSize.W - 20, out he, out messageButtonH);
}

 // A title adds one scaled button height, plus 10 more when a message follows it.
 if(title.HasContent())
{  messageButtonH += _popupButtonHs[oriI] * MWP_BUTTON_HEIGHT_MULT * GetMainAutoResizeTextScaleY();
	 if(message.HasContent())
	  messageButtonH += 10;
}
float buttonH2 = buttonH + insetY;

// The button stack is limited to 460 units minus the message height. With messageButtonH 60,
// insetY 5, 10 buttons and buttonH 40, 45 * 10 = 450 >= 400, so buttonH becomes (400 - 50) / 10 =
// 35.
if(buttonH2 * buttonsTextsAndCallbacks.Count >= 460 - messageButtonH)
{// Won't all fit, squash the buttons together more.
	 buttonH = (460 - messageButtonH - insetY * buttonsTextsAndCallbacks.Count) / buttonsTextsAndCallbacks.Count;
}

 // With no width given, every button takes the width of the widest text, converted back by the
 // widescreen ratio, plus 20.
 if(!buttonsWidth.HasValue)
 {// Which ever is the widest, that's how wide each button will be.
	 buttonsWidth = 0;
	 foreach (var buttonWithTextAndCallback in buttonsTextsAndCallbacks)
	 {
		 if(buttonWithTextAndCallback.Text.HasContent())
		 {float w = CalcButtonTextWidth(title, buttonWithTextAndCallback.Text, null, _program._window.VirtualSize.W - 20);
				if(w > buttonsWidth.Value)
				{ buttonsWidth = w;
				}
		}
	 }
	 buttonsWidth /= _program._window._xWidescreenRatio;	// For CalcButtonTextWidth.
	 buttonsWidth += 20;	// Just an inset border.
}

 float origMinBoxW = _popupMinBoxWs[oriI];
 _popupMinBoxWs[oriI] = buttonsWidth.Value + 10;
 float heightAbovePanel = 10;
 if(showOkButton == false && showCancelButton == false)
	 heightAbovePanel *= 2;

 float messBoxH;
 // Extra box height is count * (buttonH + insetY) + heightAbovePanel - insetY, since the last
 // button needs no trailing gap.
 if(!PopupSetupDefaultButtons(title, message, (sbyte)(showOkButton ? 1 : 0), (sbyte)(showCancelButton ? 1 : 0), false, false, 0, (buttonH + insetY) * buttonsTextsAndCallbacks.Count + heightAbovePanel - insetY, out messBoxH))
 { return false;
}
 _popupMinBoxWs[oriI] = origMinBoxW;

 float heightBelowMess = 10;
 if(message.HasContent())
 {Button moe = null;
	 if(_popupWin != null)
	  moe = _popupWin.GetButtonFromID("MSG");
	 if(moe != null)
	  heightBelowMess = moe._origArea.Y + moe._origArea.H + 5;
 }

// A null entry is logged and leaves a null slot in the array without advancing y, so later buttons
// close up the gap.
buttons = new Button[buttonsTextsAndCallbacks.Count];
for(int i = 0; i < buttonsTextsAndCallbacks.Count; i++)
{ButtonTextAndCallback bc = buttonsTextsAndCallbacks[i];

 if(bc != null)
 {
Button buttonJ = _popupWin.GetFirstGroup().AddButton("Button" + i, Button.ButtonType.PushButton, TexbutDefaultId, bc.Text, -1, heightBelowMess, buttonsWidth.Value, buttonH);

		if(!PopupSetupButton(buttonJ))
		{ return false;
	}
		if(bc.Callback != null)
		  buttonJ.SetPlainCallback(bc.Callback);
		if(bc.IsFocusButton)
		  buttonJ.SetFocusButtonForParentWindow();
		buttons[i] = buttonJ;

		heightBelowMess += buttonH + insetY;
}
   else
	 {   Log.Error("Entry " + i + " is empty.");
 }
}

if(!PopupCompleteSetup(doneCb))
{ buttons = null;
	 return false;
}

 // Tapping outside the popup windows closes it with a Cancel result, through
 // PopupTurnOffAndCallCallback.
 if(closeIfTapOutside)	// We don't want this on when it's "Are your sure you want to close".
   _popupColl.SetTapOutsideWindowsCallback(() => { PopupTurnOffAndCallCallback(PopupResult.Cancel); });

	return true;
}

/// <summary>
/// Bare button list: no title, message, OK, Cancel or done callback, and widths measured from the
/// texts.
/// </summary>
public bool PopupButtons(List<ButtonTextAndCallback> buttonsTextsAndCallbacks, bool closeIfTapOutside, out Button[] buttons)
{
	 return PopupButtons(null, null, buttonsTextsAndCallbacks, null, closeIfTapOutside, false, false, null, out buttons);
}


/// <summary>
/// A buttonless popup with a null callback. The active frame is switched off only after setup
/// succeeds.
/// </summary>
public bool PopupNotice(string title, string message)
	    {
	        if(!PopupCreateCollection())
	        { return false;
}

float boxH;
	if(!PopupSetupDefaultButtons(title, message, 0, 0, false, false, 0, 0, out boxH))
	{ return false;
}
	if(!PopupCompleteSetup((MWin.PopupCallback) null))
	{ return false;
}

	TurnOffActiveFrame();

	        return true;
	    }

/// <summary>
/// Blocks the calling thread for about `seconds` while the notice is shown, then removes it. Any
/// popup already on is removed first.
/// </summary>
public bool PopupNoticeForTime(string title, string message, double seconds, bool fade = false)
	    {
PopupTurnOff();

	        if(!PopupNotice(title, message))
	        { return false;
}

	// Fades need 0.1 s in and 0.1 s out, so they are only used when the total exceeds 0.2 s.
	if(fade  &&  seconds <= 0.2)
	  fade = false;

	if(fade)
	{
			// The fade time is taken from the hold so the total stays near the request: 2.0 gives
			// 0.1 in, a 1.8 hold and 0.1 out.
			seconds -= 0.2;	// Fade in and out.

			// Screen darkening is switched off before the fade starts.
			_desktop?.TurnOffDarkenScreenBeforeRenderingActiveCollection();

		PopupSetTransparency(0);
			DateTime startTime = DateTime.Now;
			DateTime stopTime = startTime.AddSeconds(0.1);
			float alpha = 0;
			// A busy loop that redraws every pass: alpha climbs from 0 toward 1 as the remaining
			// 0.1 s runs out, and is then pinned to 1.
			while(startTime < stopTime)
			{
					alpha = 1 - (float)(stopTime - startTime).TotalSeconds / 0.1f;
					alpha = Math.Clamp(alpha, 0, 1);
					PopupSetTransparency(alpha);
				_program.PresentDisplay();

					startTime = DateTime.Now;
			}

				PopupSetTransparency(1);
				_program.PresentDisplay();

		Misc.SleepWithHang(seconds);

startTime = DateTime.Now;
stopTime = startTime.AddSeconds(0.1);
alpha = 1;
// The mirror of the fade-in: alpha falls from 1 toward 0 as the remaining time shrinks.
while(startTime < stopTime)
{
		alpha = (float)(stopTime - startTime).TotalSeconds / 0.1f;
		Misc.KeepInRangeFloat(ref alpha, 0, 1);
		PopupSetTransparency(alpha);
	_program.PresentDisplay();

		startTime = DateTime.Now;
}
	}
	   else
   {
				// Without a fade, one frame is presented so the notice is visible during the
				// blocking sleep.
				_program.PresentDisplay();

		Misc.SleepWithHang(seconds);
	}

PopupTurnOff();

	        return true;
	    }


	   /// <summary>
	   /// These overloads resolve text containers to strings (or null) and forward to the string
	   /// version.
	   /// </summary>
	   public bool PopupNoticeForTime(TextContainer title, TextContainer message, double seconds, bool fade = false)
	   {
string titleStr = title.GetTextOrNull();
string messageStr = message.GetTextOrNull();
	    return PopupNoticeForTime(titleStr, messageStr, seconds, fade);
	   }

	   public bool PopupNoticeForTime(TextContainer title, string message, double seconds, bool fade = false)
	   {
string titleStr = title.GetTextOrNull();
return PopupNoticeForTime(titleStr, message, seconds, fade);
	   }

	   public bool PopupNoticeForTime(string message, double seconds, bool fade = false)
	   {
return PopupNoticeForTime((string)null, message, seconds, fade);
	   }

/// <summary>
/// Shows the notice for one presented frame and removes it at once. It returns false regardless of
/// the outcome.
/// </summary>
public bool PopupNoticeShowItAndRemoveIt(string title, string message)
	    {
	        PopupNotice(title, message);
			_program.PresentDisplay();
	        PopupTurnOff();
	        return false;
	    }


/// <summary>
/// Sets a deadline for PopupTick to remove the current popup. A zero or negative time cancels any
/// pending deadline.
/// </summary>
public void PopupRemoveMessageAfterTime(double timeInSeconds)
{
	 if(timeInSeconds >0)
		 _popupRemovePopupTime = DateTime.Now.AddSeconds(timeInSeconds);
 else
	 _popupRemovePopupTime = null;
}

/// <summary>
/// Applies the alpha to the popup window and to every button in every group, because the window's
/// own setting is not relied on to reach them.
/// </summary>
public void PopupSetTransparency(float alpha)
{
 if(_popupWin == null)
 {  return;
}

 _popupWin.SetTransparency(alpha);
	foreach(Group gr in _popupWin._groups)
	{
		foreach(Button bu in gr._buttons)
		{  bu.SetTransparency(alpha);
		}
	}
}

/// <summary>
/// Moves the popup vertically and keeps its original X.
/// </summary>
void PopupSetWindowYPos(float ypos)
	    {
	        if(_popupWin == null)
	        { 
return;
	        }

	        var origWinArea = _popupWin.GetOrigAreaCopy();
	        _popupWin.SetOrigPos(origWinArea.X, ypos);
	    }

    /// <summary>
    /// Closes the popup once the removal deadline passes. If the popup is already off, the stale
    /// deadline is dropped, so it cannot close a later popup.
    /// </summary>
    void PopupTick()
	    {
	        if(_popupRemovePopupTime != null)
	        {
	            if(PopupIsOn())
				{
				if(DateTime.Now >= _popupRemovePopupTime)
				{
		            _popupRemovePopupTime = null;
			        PopupTurnOff();
				}
			}
		       else
		       {
		            _popupRemovePopupTime = null;
		       }
		}
	    }

/// <summary>
/// Tears down the popup and undoes what opening it changed. If the desktop is missing or the
/// collection cannot be removed, it returns false and every popup field is left as it was.
/// </summary>
bool PopupCloseCollection()
	    {
	        if(!Log.CheckOk(_desktop != null, "No desktop"))
	        { return false;
	        }

	        if(!_desktop.RemoveCollection("MWIN_POPUP"))
	        { 
return false;
	        }
	        _popupWin = null;
	        _popupColl = null;
	        _popupMessageButton = null;
	        _popupOkButton = null;
	        _popupCancelButton = null;
	        _popupNoButton = null;
	        _popupExtraButton = null;
	        _popupTextEditButton = null;
			_popupPanelButton = null;
			_popupScriptButton = null;
			_popupChoiceButton =null;
			_popupPanelSelCb = null;
			_popupBeforeCloseCb = null;

	        _desktop.TurnOffDarkenScreenBeforeRenderingActiveCollection();

			// -1 marks that no mouse-over setting was saved, so the setting is restored at most
			// once.
			if(_popupSaveMouseOverCollections >=0)
			{
				_settings.ActivateCollectionsOnMouseOver = _popupSaveMouseOverCollections;
				_popupSaveMouseOverCollections = -1;
			}

			// The menu is re-enabled only when the popup recorded that it disabled it (value 1).
			if(_popupDisabledComMenu == 1  &&  _window._menu != null)
			{
				_window._menu.Enable();
				_popupDisabledComMenu = -1;
			}
	        _popupOn = false;

			// A non-zero _tempData flags a collection or window to reactivate. Only windows of the
			// current screen layout are checked, and each flag is cleared after use.
			foreach(var coll in _desktop._collections)
			{
				if(coll._tempData != 0u)
				{
						coll.Activate();
					coll._tempData = 0u;

					foreach(var win in coll._windows[(int)coll.GetScreenLayout()])
					{
						if(win._tempData != 0)
						{
						win.Activate();
						win._tempData = 0;
						}
					}
				}
			}

	        RenderNeeded();
	        // The cursor is put back only while D-pad navigation is in use.
	        if(_popupSaveCursorPos != null  &&  _controllerNavigatingUsingDPad)
	        {
		    			var pos = _popupSaveCursorPos.GetValueOrDefault();
	            _program._window.SetCursorPosRatioed(in pos);
	        }
	        ButtonsChanged();

	        return true;
	    }

	    /// <summary>
	    /// The check is an exact type match, so an instance of a class derived from MWin is
	    /// rejected with an error and null.
	    /// </summary>
	    MWin GetMWinFromContext(object context)
	    {
	        if(context == null)
	        {  Log.Error("No context.");
	            return null;
	        }
	        if(context.GetType() != typeof(MWin))
	        {
	              Log.Error("Not a mwin type.");
	            return null;
	        }
	        return (MWin)(context);
	    }



/// <summary>
/// The OK handler. The before-close callback sees the result first. The result callback is read
/// before closing and runs only if the close succeeds. Cancel, No and Extra follow the same
/// pattern.
/// </summary>
void OkCallback(MWin mwin, Button.CallbackInfo ci, int i1, int i2)
			{
				if(_popupBeforeCloseCb != null)
					_popupBeforeCloseCb(PopupResult.Ok);
				var cb = mwin._popupCallback;
				if(mwin.PopupCloseCollection())
				{
				if(cb != null)
					cb(PopupResult.Ok);
				}
			}

/// <summary>
/// The before-close callback receives Cancel here, matching the result given to the result callback.
/// </summary>
void CancelCallback(MWin mwin, Button.CallbackInfo ci, int i1, int i2)
{
				if(_popupBeforeCloseCb != null)
					_popupBeforeCloseCb(PopupResult.Cancel);
				var cb = mwin._popupCallback;
				if(mwin.PopupCloseCollection())
				{
				if(cb != null)
					cb(PopupResult.Cancel);
				}
}

void NoCallback(MWin mwin, Button.CallbackInfo ci, int i1, int i2)
{
				if(_popupBeforeCloseCb != null)
					_popupBeforeCloseCb(PopupResult.No);
				var cb = mwin._popupCallback;
				if(mwin.PopupCloseCollection())
				{
				if(cb != null)
					cb(PopupResult.No);
				}
}

void ExtraCallback(MWin mwin, Button.CallbackInfo ci, int i1, int i2)
{
				if(_popupBeforeCloseCb != null)
					_popupBeforeCloseCb(PopupResult.Extra);
				var cb = mwin._popupCallback;
				if(mwin.PopupCloseCollection())
				{
				if(cb != null)
					cb(PopupResult.Extra);
				}
}

    /// <summary>
    /// Returns true if it closed something. A collection still existing while the popup counts as
    /// off is logged, then closed anyway.
    /// </summary>
    public bool PopupTurnOff()
	    {
	        if(!PopupIsOn())
	        {
	            if(_popupColl != null)
	            {
	                Log.Error("Collection exists.");
	                PopupCloseCollection();

	                return true;
	            }
	            return false;
	        }

	        PopupCloseCollection();

	        return true;
	    }

	    /// <summary>
	    /// Simulates pressing OK only when the popup has both an OK button and a result callback;
	    /// otherwise it just closes and returns false.
	    /// </summary>
	    public bool PopupTurnOffAndCallOkCB()
	    {
	        if(!PopupIsOn())
	        {
	            return false;
	        }
	        if(_popupOkButton != null  &&  _popupCallback != null)
	        {
	            OkCallback(this, null, 0, 0);
	        }
	        else
	        {
	            PopupCloseCollection();
	            return false;
	        }
	        return true;
	    }
	    public bool PopupTurnOffAndCallCancelOrNoCB()
	    {
	        if(!PopupIsOn())
	        {
	            return false;
	        }
	       // Cancel is preferred over No when both buttons exist.
	       if(_popupCancelButton != null  &&  _popupCallback != null)
	        {
	            CancelCallback(this, null, 0, 0);
	        }
	        else if(_popupNoButton != null  &&  _popupCallback != null)
	        {
	            NoCallback(this, null, 0, 0);
	        }
	        else
	        {
	            PopupCloseCollection();
	            return false;
	        }
	        return true;
	    }

	    /// <summary>
	    /// Unlike the button handlers, this runs the result callback before closing and never calls
	    /// the before-close callback.
	    /// </summary>
	    public void PopupTurnOffAndCallCallback(PopupResult result)
	    {
	        if(!PopupIsOn())
	        {
	            Log.ErrorDoesNotExist();
	            return;
	        }
	        if(_popupCallback != null)
	            _popupCallback(result);
	        PopupCloseCollection();
	    }

	    /// <summary>
	    /// Returns the first window of the popup collection for the current screen layout, or null
	    /// if the popup is off or has no windows.
	    /// </summary>
	    public Window PopupGetWindow()
	    {
	        if(!PopupIsOn())
	        {
	            return null;
	        }

	        if(_popupColl == null)
	            return null;
	        if(_popupColl._mwin == null)
	            return null;
	        if(_popupColl._windows[(int)_popupColl._mwin.GetScreenLayout()].Count == 0)
	            return null;
	        return _popupColl._windows[(int)_popupColl._mwin.GetScreenLayout()][0];
	    }

	/// <summary>
	/// Stored settings that the next key-input text popup will use.
	/// </summary>
	public void PopupGetTextSetTypeKI(Button.TextEditType type, bool hideText = false, bool firstLetterCaps = false)
	{
	  _popupNextTextEditTypeKI = type;
	  _popupNextHideTextKI = hideText;
	  _popupNextFirstLetterCapsKI = firstLetterCaps;
	}

	/// <summary>
	/// The on-screen key handler. userData1 &gt;= 0 means a character key whose code is userData2;
	/// otherwise 254 toggles shift and 255 is backspace. Rejected input returns early and skips the
	/// redraw and click sound.
	/// </summary>
	void PopupGetTextKeyKICB(MWin mwinp, Button.CallbackInfo ci, int userData1, int userData2)
			{
			if(mwinp == null  ||  _popupKeyInputCC._mainWinTextText == null  ||  _popupTextHolder == null)
				return;

			// A null text is treated as empty so that Length and appending work.
			if(_popupTextHolder.Value == null)
				_popupTextHolder.Value = "";

// A proper character.
	 if(userData1 >= 0)
{
	// Once the text reaches the maximum length, further characters are dropped, while shift and
	// backspace still work.
	if(_popupTextMaxLen != null)
	{  if(_popupTextHolder.Value.Length >= _popupTextMaxLen.Value)
	{   return;
	}
}

char c = (char)userData2;

// For String and Email, a letter is lowercased unless shift is on. For String, shift is one-shot:
// any non-space character turns it off.
if(_popupGettextType == Button.TextEditType.String  ||  _popupGettextType == Button.TextEditType.Email)
{
	 	if(!_popupTextShiftOn  &&  c >= 'A'  &&  c <= 'Z')
	   	 	 c = LowerChar(c);
	  	if(_popupGettextType == Button.TextEditType.String  &&  c != ' ')
	{ _popupTextShiftOn = false;
		PopupGetTextUpdateShiftKeyKI();
}
}
else if(_popupGettextType == Button.TextEditType.Number)
{
	   	 // Number accepts digits, '-' and '.'. '-' is allowed only as the first character, and
	   	 // neither '.' nor '-' is allowed after a '.'.
	   	 if((c < '0'  ||  c > '9')  &&  c != '-'  &&  c != '.')
				 	return;
	    	if(c == '-'  &&  _popupTextHolder.Value.Length != 0)	// Only allow '-' as first char.
						return;
				for(int i = 0; i < _popupTextHolder.Value.Length; i++)
				{   if(_popupTextHolder.Value[i] == '-'  &&  c == '-')	// Only one '-'.
						   {
						return;
						}
				}
				for(int i = 0; i < _popupTextHolder.Value.Length; i++)
				{   if(_popupTextHolder.Value[i] == '.')
			   	{	    if(c == '.'  ||  c == '-')	// Only one '.', and no '-' after it.
					  	{
						  		return;
							}
					 }
}
}
else if(_popupGettextType == Button.TextEditType.IpAddress)
{
	   	 // IpAddress accepts digits and '.'; the rules below forbid a leading '.' and two dots in
	   	 // a row.
	   	 if((c < '0'  ||  c > '9')  &&  c != '.')
				 	return;
					if(_popupTextHolder.Value.Length > 0  &&  _popupTextHolder.Value[_popupTextHolder.Value.Length - 1] == '.'  &&  c == '.')	// '.' should not follow '.'.
						{  return;
	}
					if(_popupTextHolder.Value.Length == 0  &&  c == '.')	// Must be a number first before'.'.
						{  return;
	}

					// A digit is refused when the last three characters are all non-dots, which
					// caps each group at three digits. "10.12" accepts '3', but "10.123" rejects
					// '4'.
					if((c >= '0'  && c <= '9')  &&  _popupTextHolder.Value.Length >= 3	// IP address only when valid numbers.
						  &&  _popupTextHolder.Value[_popupTextHolder.Value.Length - 3] != '.'
						  &&  _popupTextHolder.Value[_popupTextHolder.Value.Length - 2] != '.'
						  &&  _popupTextHolder.Value[_popupTextHolder.Value.Length - 1] != '.')
						{  return;
	}
}

// The verifier sees the candidate string with the new character before it is committed, so a
// refusal leaves the text unchanged.
if(_popupVerifyTextEntryOkCB != null)
{
	if(!_popupVerifyTextEntryOkCB(_popupTextHolder.Value + c))		// Must do this BEFORE the char is added.
  	return;
}

// New char.
	_popupTextHolder.Value += c;

// Extras.
if(c == '.'  ||  c == ' ')
 if(_popupGettextType == Button.TextEditType.String  &&  _popupFirstLetterCaps == true)
  { _popupTextShiftOn = true;
	// With first-letter caps on, a '.' or space re-arms shift for the next letter.
	PopupGetTextUpdateShiftKeyKI();
}

// Show an example of char pressed.
if(ci != null  &&  ci.Button != null)
{   _popupTextCharPressed = c.ToString();
    _popupTextCharPressedTime = _program._currentTime;
				// The key preview is 1.1 times the key's width and 1.6 times its height, centred
				// above it with a gap of 5. A key at X 100, Y 300, 40 by 50 gives a preview at 98,
				// 215, sized 44 by 80, centred at 120, 255.
				var buttonDim = ci.Button.GetActualAreaCopy();
	 			float w = buttonDim.W * 1.1f;
	 			float h = buttonDim.H * 1.6f;
	      _popupTextCharPressedDim = new Dimension(buttonDim.X + buttonDim.W / 2 - w / 2, buttonDim.Y - h - 5, w, h);
				_popupTextCharPressedPos.X = _popupTextCharPressedDim.X + _popupTextCharPressedDim.W / 2;
				_popupTextCharPressedPos.Y = _popupTextCharPressedDim.Y + _popupTextCharPressedDim.H / 2;
}
}
// Shift key.
		else if(userData2 == 254)
	{  _popupTextShiftOn = !_popupTextShiftOn;
		// Shift toggles, and the key labels are updated to match.
		PopupGetTextUpdateShiftKeyKI();
	}
// Backspace.
		else if(userData2 == 255)
	{  if(_popupTextHolder.Value.Length <= 0)
						   return;

						// Backspace always clears shift first. On empty text it does nothing.
						_popupTextShiftOn = false;
								_popupTextHolder.Value = _popupTextHolder.Value.Substring(0, _popupTextHolder.Value.Length - 1);

				if(_popupGettextType == Button.TextEditType.String  &&  _popupFirstLetterCaps == true)
				{
 					 // With first-letter caps on, shift is re-armed at the start of the text or
 					 // right after a '.'.
 					 if(_popupTextHolder.Value.Length == 0)	// Sentence start.
					   	 _popupTextShiftOn = true;
 					 if(_popupTextHolder.Value.Length >= 1  &&  _popupTextHolder.Value[_popupTextHolder.Value.Length - 1] == '.')
					  		_popupTextShiftOn = true;
				}

				PopupGetTextUpdateShiftKeyKI();
	}

			// The display is refreshed in white after every accepted key.
			PopupGetTextSetButtonText_Mobile(_popupKeyInputCC._mainWinTextText, (string)_popupTextHolder);
			_popupKeyInputCC._mainWinTextText.SetTextColour(1, 1, 1, 1);
			_popupKeyInputCC._mainWinTextText.SetColour(1, 1, 1, 1);

			if(mwinp != null)
			  mwinp.PlaySound(SoundEvent.OptionPress);	// Click.
			}        

/// <summary>
/// Colours the shift key green when shift is on and white when off, then relabels the keys with IDs
/// "KEY_" plus the char code for A to Z as upper or lower case.
/// </summary>
void PopupGetTextUpdateShiftKeyKI()
{
	if(_popupKeyInputCC._mainWinShiftButton == null)
	   return;

	if(_popupTextShiftOn)
		_popupKeyInputCC._mainWinShiftButton.SetColour(Colour.GreenA);
   else
		_popupKeyInputCC._mainWinShiftButton.SetColour(Colour.White1);

  var mw = _popupKeyInputCC._mainWinShiftButton.GetWindow();
	if(mw == null)
   return;

		   for(char c = 'A'; c <= 'Z'; c++)
	 {    var but = mw.GetButtonFromID("KEY_" + (int)c);
		   if(but != null)
		   {
		    	if(_popupTextShiftOn)
		   		  but.SetText(c.ToString());
		   	 else
		   		  but.SetText(LowerChar(c).ToString());
		   }
	}
    }

    }
}
}

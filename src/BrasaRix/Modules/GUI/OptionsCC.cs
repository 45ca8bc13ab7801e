/*
 * Runs an options screen made of registered sub-screens, each supplying its own callbacks for
 * adding buttons, starting, button presses, ticks, rendering and closing. The current sub-screen
 * is kept only as an id inside the options object returned by the options callback, so
 * GetCurrentSubScreen resolves it again on every tick, render and button press. On desktop and
 * tablet a choice button picks the sub-screen, TypeCB rebuilds the buttons after it, and
 * MoveButtons lays them out in a 480-unit-high area. On phones a list of prefixed push buttons
 * opens a full-screen sub-screen, and BackCB returns to that list. Hybrid view mode changes reload
 * all content, and the extra window button can show the current language's flag.
 */
using Engine;
using Engine.GUI;
using System;
using System.Collections.Generic;

namespace BrasaRix.Modules.GUI
{

public class OptionsCC : OptionsCollectionController
{

/// <summary>
/// The callCallback values given to ChoiceSetSel: YES runs the choice's callback, NO only moves the selection.
/// </summary>
public static class PlayAudioOnCallback
{
public const sbyte NO = 0;
public const sbyte YES = 1;
}

/// <summary>
/// Holds literal text, a language token, or both; ToString prefers the token, passing Text along to
/// Languages.LSE, and returns Text only when the token has no content.
/// </summary>
public class TextOrToken
{
public string Text;
public string Token;

public TextOrToken()
{
}

public TextOrToken(string text, string token)
{
Text = text;
Token = token;
}


public override string ToString()
{
if (Token.HasContent()) {
// If the lookup returns null, the null-conditional yields null here rather than falling back to
// Text.
return Languages.LSE(Token, Text)?.Text;
}
return Text;
}
}

/// <summary>
/// One sub-screen: its id, its titles and the callbacks the controller forwards to while this
/// sub-screen is current.
/// </summary>
public class OptionsSubScreen
{
public FourCharId	SubScreenId;
public TextOrToken	TitleShort;
public TextOrToken	TitleLong;
public AddMainWinWindowButtonsToWindowDelegate	AddMainWinWindowButtonsToWindowCB;
public StartingCallbackDelegate	StartingCB;
public ButtonsCallbackDelegate	ButtonsCB;
public TickCallbackDelegate		TickCB;
public RenderCallbackDelegate	RenderCB;
public OptionsMenuDoneDelegate	OptionsMenuClosingCB;

public OptionsSubScreen()
{
}

/// <summary>
/// Titles are copied into new TextOrToken objects, so later changes to the caller's title objects
/// do not reach the stored copy. Delegates are copied as references.
/// </summary>
public OptionsSubScreen(OptionsSubScreen os)
{
if (os.TitleShort != null) {
TitleShort = new TextOrToken(os.TitleShort.Text, os.TitleShort.Token);
} else {
TitleShort = null;
}
if (os.TitleLong != null) {
TitleLong = new TextOrToken(os.TitleLong.Text, os.TitleLong.Token);
} else {
TitleLong = null;
}
SubScreenId = os.SubScreenId;
AddMainWinWindowButtonsToWindowCB = os.AddMainWinWindowButtonsToWindowCB;
StartingCB	= os.StartingCB;
ButtonsCB	= os.ButtonsCB;
TickCB		= os.TickCB;
RenderCB	= os.RenderCB;
OptionsMenuClosingCB = os.OptionsMenuClosingCB;
}

public override string ToString()
{
if (!SubScreenId.IsSet()) {
return "(No Id)";
}
return SubScreenId.ToString();
}

public string GetShortText()
{
// Requires TitleShort to be non-null; GetTypeHeading checks this before calling.
return TitleShort.ToString();
}

public string GetLongText()
{
return TitleLong.ToString();
}
}

private GetModulesOptionsDelegate		_getModulesOptionsCB;
private IsInMainMenuDelegate			_isInMainMenuCB;
private IsHybridModeAvailableDelegate	_isHybridModeAvailableCB;
private OptionsLanguageChangedCB		_optionsLanguageChangedCB;
private OptionsScreenDoneDelegate		_optionsScreenDoneCB;
private Modules							_modules;
private UserScreens						_userScreens;
private Engine.Controllers				_controllers;
private bool							_showControllerButtons;
/// <summary>
/// Id of the background button MoveButtons last used, reused when it is called with null.
/// </summary>
private string							_lastBgId;
/// <summary>
/// Set by StartingCB when the extra button shows the language flag; ButtonsCallback only acts on
/// extra-button presses while this is true.
/// </summary>
private bool							_extraButtonShowsLanguage;
/// <summary>
/// Prefix of the phone list button ids; the rest of each id is the sub-screen id text, which
/// ButtonsCallback parses back.
/// </summary>
private readonly string					_phoneScreenIdStart = "_OPT_";
/// <summary>
/// The order of registration is the index used by the type choice button and by TypeCB.
/// </summary>
private List<OptionsSubScreen>			_subScreens = new List<OptionsSubScreen>();

public OptionsCC(MWin mwin, Engine.GUI.Screens screens, Modules modules, ModulesScreens modulesScreens,
UserScreens userScreens, Engine.Controllers controllers, bool showControllerButtons, GetModulesOptionsDelegate getModulesOptionsCB,
IsInMainMenuDelegate isInMainMenuCB,
IsHybridModeAvailableDelegate isHybridModeAvailableCB,
OptionsLanguageChangedCB optionsLanguageChangedCB,
OptionsScreenDoneDelegate optionsScreenDoneCB)	: base(mwin, screens)
{
this._modules = modules;
this._userScreens = userScreens;
this._controllers = controllers;
this._showControllerButtons = showControllerButtons;
this._getModulesOptionsCB = getModulesOptionsCB;
this._optionsScreenDoneCB = optionsScreenDoneCB;
this._isInMainMenuCB = isInMainMenuCB;
this._isHybridModeAvailableCB = isHybridModeAvailableCB;
this._optionsLanguageChangedCB = optionsLanguageChangedCB;
}

/// <summary>
/// Null screens, unset ids and duplicate ids are logged and ignored; otherwise a copy is appended,
/// so the call order sets the choice index.
/// </summary>
public void AddSubScreen(OptionsSubScreen screen)
{
if (screen == null || !screen.SubScreenId.IsSet()) {
Log.ErrorBadParameters();
return;
}
foreach (OptionsSubScreen s in _subScreens) {
if (s.SubScreenId == screen.SubScreenId) {
Log.Error("Screen " + s.SubScreenId.ToString()  + " already exists.");
return;
}
}
_subScreens.Add(new OptionsSubScreen(screen));
}

/// <summary>
/// Resolves the id stored in the options object. Non-phone platforms always get a sub-screen when
/// any exist: an unset or unknown id falls back to the first one and writes its id back into
/// options.
/// </summary>
private OptionsSubScreen GetCurrentSubScreen()
{
if (_getModulesOptionsCB == null) {
Log.ErrorNotSetup();
return null;
}
Modules.Options options = _getModulesOptionsCB();
if (options == null) {
Log.Error("No options");
return null;
}
if (_subScreens.Count == 0) {
Log.ErrorDoesNotExist();
return null;
}
// On a phone an unset id means the list is showing, so null is returned without logging.
if (Platform.IsPhone()) {
if (!options.OptionsSubScreenId.IsSet()) {
return null;
}
}
OptionsSubScreen os = GetSubScreenForId(options.OptionsSubScreenId);
if (os == null) {
Log.Error("Bad sub screen id: " + options.OptionsSubScreenId.ToString());
if (Platform.IsPhone()) {
// A phone with an unknown id drops back to the list instead of falling back to the first
// sub-screen.
options.OptionsSubScreenId = Engine.FourCharId.NotSet;
return null;
}
options.OptionsSubScreenId = _subScreens[0].SubScreenId;
return _subScreens[0];
}
return os;
}

/// <summary>
/// Returns NotSet when nothing resolves, for example while the phone list is showing.
/// </summary>
public FourCharId GetCurrentSubScreenId()
{
var currentSubScreen = GetCurrentSubScreen();
if (currentSubScreen == null) {
return FourCharId.NotSet;
}
return currentSubScreen.SubScreenId;
}

private OptionsSubScreen GetSubScreenAt(int num)
{
if (num < 0 || num >= _subScreens.Count) {
Log.Error("Bad num: " + num);
return null;
}
return _subScreens[num];
}

private OptionsSubScreen GetSubScreenForId(FourCharId id)
{
int num = GetSubScreenNumForId(id);
if (num < 0) {
return null;
}
return _subScreens[num];
}

/// <summary>
/// Linear search by id; returns -1 and logs for an unset or unknown id.
/// </summary>
private int GetSubScreenNumForId(FourCharId id)
{
if (!id.IsSet()) {
Log.ErrorBadParameters();
return -1;
}
int t;
for (t = 0; t < _subScreens.Count; t++) {
if (_subScreens[t].SubScreenId == id) {
return t;
}
}
Log.Error("Subscreen not found: " + id.ToString());
return -1;
}

/// <summary>
/// Selecting with YES runs the choice's callback as a user selection would. The id is stored in
/// options before the type choice is checked, so a false return from that check still leaves the
/// new id in place.
/// </summary>
public bool EnterSubScreen(FourCharId subScreenId)
{
if (!subScreenId.IsSet()) {
Log.ErrorBadParameters();
return false;
}
int num = -1;
for (int t = 0; t < _subScreens.Count; t++) {
if (_subScreens[t].SubScreenId == subScreenId) {
num = t;
break;
}
}
if (num < 0) {
Log.Error("Sub screen " + subScreenId.ToString() + " not found.");
return false;
}
Modules.Options options = _getModulesOptionsCB?.Invoke();		// Possibly null on phone, used to restore last subscreen, but not essential.
if (options != null) {
options.OptionsSubScreenId = subScreenId;
}
if (_mainWinTypeChoice == null) {
Log.ErrorInternalError();
return false;
}

_mainWinTypeChoice.ChoiceSetSel(num, PlayAudioOnCallback.YES);

return true;
}

/// <summary>
/// Runs when the options screen starts. Phones show either the list or the stored sub-screen; other
/// platforms set up the type choice. All platforms then set up hybrid buttons, the extra button,
/// placement outside the main menu, navigation rules and the final layout.
/// </summary>
public override void StartingCB(object extraData)
{
if (_getModulesOptionsCB == null) {
Log.ErrorNotSetup();
return;
}
Modules.Options options = _getModulesOptionsCB();
if (options == null) {
Log.Error("No options");
return;
}
if (Platform.IsPhone()) {
// A stored id that no longer matches a registered sub-screen is cleared, so the phone shows the
// list.
if (options.OptionsSubScreenId.IsSet() && GetSubScreenForId(options.OptionsSubScreenId) == null) {
options.OptionsSubScreenId.Clear();
}
if (!options.OptionsSubScreenId.IsSet()) {
SetupPhoneMainScreen();
} else {
SetupPhoneSubScreen(options.OptionsSubScreenId);
}
} else {
if (_mainWinTypeChoice != null) {
// Get the screen options will start in.
if (!options.OptionsSubScreenId.IsSet()) {
options.OptionsSubScreenId = _subScreens[0].SubScreenId;
}
// Keeps the selection in range; for example, an id from an unregistered sub-screen gives -1, which
// becomes index 0.
int num = GetSubScreenNumForId(options.OptionsSubScreenId);
if (num < 0) {
num = 0;
options.OptionsSubScreenId = _subScreens[0].SubScreenId;
}

_mainWinTypeChoice.ChoiceAdjustWidthsUsingTextsWidths(true);		// Because we use a really fancy font.
// One string per sub-screen, supplied by GetTypeHeading.
_mainWinTypeChoice.ChoiceSetStringsCallback(_subScreens.Count, GetTypeHeading);
// NO moves the selection without running the choice callback; TypeCB(null) then builds the
// sub-screen directly, and its null argument skips BackCB.
_mainWinTypeChoice.ChoiceSetSel(num, PlayAudioOnCallback.NO);
TypeCB(null);	
} else {
Log.ErrorNotSetup();
}
}

SetupHybridButtons(null, _mainWinHybridModeChoice, _mainWinHybridModeInfoButton, _mainWinWindow, options, _isHybridModeAvailableCB);

_extraButtonShowsLanguage = false;

if (_mainWinWindow?.GetExtraButton()?.IsShown() == true) {
Button extraButton = _mainWinWindow.GetExtraButton();
// The extra button is taken over only when its text is empty or "LANG". It becomes a language flag
// when the user module is multilingual and more than one language exists; otherwise it is hidden.
if ((extraButton.Text.IsEmpty() || extraButton.Text.Is("LANG")) && _userScreens != null) {
if (_modules.UserModule.IsMultiLingual && Languages.GetNumberOfLanguages() > 1) {
_mainWinWindow._info.ExtraButtonStr = "";
_extraButtonShowsLanguage = true;
SetupLanguageButton(extraButton, _modules);
} else {
extraButton.Hide();
}
} else {
Log.Error("Unexpected text in extra button: " + extraButton.Text);
}
}

// Outside the main menu the background text is hidden and the type choice is placed again. On
// mobile it sits at x 10, width 620, raised by 10 and made 10 taller; elsewhere it sits at x 60,
// width 520, keeping its y and height.
if (!(_isInMainMenuCB != null && _isInMainMenuCB.Invoke())) {
if (_mainWinTypeBgText != null) {
_mainWinTypeBgText.Hide();
}
if (_mainWinTypeChoice != null) {
Dimension dim = _mainWinTypeChoice.GetOrigAreaCopy();
if (Platform.IsMobile()) {
_mainWinTypeChoice.SetOrigPos(10f, dim.Y - 10f, 620f, dim.H + 10f);
} else {
_mainWinTypeChoice.SetOrigPos(60f, dim.Y, 520f, dim.H);
}
}

if (Platform.IsMobile() && _mainWinWindow != null && _mainWinWindow.IsShown()) {
// On mobile, presses on an empty part of the window go to EmptyPressCallback, which can close the
// screen.
_mainWinWindow.SetEmptyPressCB( EmptyPressCallback );
}
}

if (_mainWinTypeChoice?.IsShown() == true && _mainWinTypeChoice._window == _mainWinWindow) {
_mainWinWindow.SetAllowMovingToButtonCB((fromButton, xDir, yDir, toButton) => {
// Only moves with a nonzero xDir that target the type choice are refused; vertical moves onto it
// still work.
if (toButton == _mainWinTypeChoice && xDir != 0) {
return false;		// Stops moving to the type button on failed nav.
} else {
return true;
}
});
}

MoveButtons(null);
}

/// <summary>
/// Builds the phone list. Buttons from any earlier list are removed, then one push button per
/// sub-screen is added, using the first button's area as a template. Each new button sits below the
/// last by the first button's actual height plus 5; with Y1 100 and height 40 they land at 100, 145
/// and 190.
/// </summary>
private bool SetupPhoneMainScreen()
{
if (_mainWinWindow == null || _mainWinFirstButton == null) {
Log.ErrorNotSetup();
return false;
}

_mainWinWindow.SetBackTexButToDefault();
_mainWinWindow.SetTitleLangToken("Options_OptionsTitle");
_mainWinWindow.MakeFullScreen();

var g = _mainWinFirstButton._group;

for (int t = 0; t < g.GetNumButtons(); t++) {
if (g._buttons[t]._id.StartsWith(_phoneScreenIdStart)) {
g.RemoveButton(g._buttons[t]);
// Removal shifts the indices and the count, so the loop restarts from 0 after each removal until
// no prefixed button is left.
t = -1;
}
}

Dimension dim = _mainWinFirstButton.GetOrigAreaCopy();
float sep = 5;
float y = dim.Y1;
foreach (var screen in _subScreens) {
Button sb = g.AddButton(_phoneScreenIdStart + screen.SubScreenId.ToString(), Button.ButtonType.PushButton,
_mainWinFirstButton._backTexButId, screen.GetLongText(), dim.X, y, dim.W, dim.H);
sb.CopyTextStylesFromOtherButton(_mainWinFirstButton);
if (Platform.IsMobile()) {
if (_program.IsOrientationPortraitOrPortraitUpsideDown()) {
sb.UseStandardHeight();
}
}
y += _mainWinFirstButton.GetActualAreaHeight() + sep;
}

_mainWinHybridModeChoice?.AlignToWindowBottom(10f);
_mainWinHybridModeInfoButton?.AlignToWindowBottom(10f);

// The template button is hidden, and the window grows to fit the new list.
_mainWinFirstButton.Hide();
_mainWinWindow.SetExtraSizeToFitAllButtons();

return true;
}

/// <summary>
/// Returns false with nothing changed for an unknown id. Otherwise it replaces every button in the
/// first group with the sub-screen's buttons, stores the id, sets the long title and runs the
/// sub-screen's StartingCB.
/// </summary>
private bool SetupPhoneSubScreen(FourCharId subScreenId)
{
OptionsSubScreen os = GetSubScreenForId(subScreenId);
if (os == null) {
return false;
}

if (_mainWinWindow == null) {
Log.ErrorNotSetup();
return false;
}

_mainWinWindow.MakeFullHeight();
_mainWinWindow.SetBackTexButToDefault();
_mainWinWindow.GetFirstGroup().RemoveAllButtons();
if (os.AddMainWinWindowButtonsToWindowCB != null) {
os.AddMainWinWindowButtonsToWindowCB.Invoke(_mwin.GetScreenLayout(), _mainWinWindow);
}

Modules.Options options = _getModulesOptionsCB?.Invoke();    // Possibly null on phone, used to restore last subscreen, but not essential.
if (options != null) {
options.OptionsSubScreenId = os.SubScreenId;
}

_mainWinWindow.SetTitleText(os.GetLongText());

if (os.StartingCB != null) {
os.StartingCB.Invoke(null);
}

_mainWinWindow.SetExtraSizeToFitAllButtons();

return true;
}

/// <summary>
/// When hybrid mode is available on mobile, fills the three-entry choice and maps the mode to an
/// index: Phone 0, TabletLQ 1, TabletHD 2. Detect is first replaced by the detected mode, and any
/// other mode is reset to Phone. Otherwise the hybrid buttons are hidden and the window is shrunk.
/// </summary>
public static void SetupHybridButtons(Button hybridTitleTextButton, Button hybridModeChoice, Button hybridModeInfoButton, 
Window optionsMainWindow, Modules.Options modulesOptions, IsHybridModeAvailableDelegate isHybridModeAvailableCB)
{
if (hybridModeChoice == null) {
return;
}

if (modulesOptions == null) {
Log.ErrorBadParameters();
return;
}
if (isHybridModeAvailableCB != null && isHybridModeAvailableCB.Invoke() && Platform.IsMobile()) {
hybridModeChoice.ChoiceSetStringsLanguageToken(3, "Options_ViewModeList");
if (modulesOptions.HybridMode == Platform.HybridMode.Detect) {
modulesOptions.HybridMode = Platform.GetDetectedHybridMode();
Log.Info("Detected mode: " + modulesOptions.HybridMode.ToString());
}
switch (modulesOptions.HybridMode) {
case Platform.HybridMode.TabletHD:
hybridModeChoice.ChoiceSetSel(2);
break;
case Platform.HybridMode.TabletLQ:
hybridModeChoice.ChoiceSetSel(1);
break;
case Platform.HybridMode.Phone:
hybridModeChoice.ChoiceSetSel(0);
break;
default:
Log.Error("Unsupported mode: " + modulesOptions.HybridMode.ToString());
modulesOptions.HybridMode = Platform.HybridMode.Phone;
hybridModeChoice.ChoiceSetSel(0);
break;
}
} else {
if (isHybridModeAvailableCB != null && isHybridModeAvailableCB.Invoke() && !Platform.IsMobile()) {
Log.Error("Only supported for mobile devices.");
}
// Hides when no window is given or when the choice is shown. With a window, the height becomes the
// lowest shown bottom plus 20, clamped to end at 480: Y 100 with a bottom at 400 gives H 420, Y2
// 520, so H becomes 380.
if (optionsMainWindow != null && hybridModeChoice.IsShown() || optionsMainWindow == null) {
hybridModeChoice.Hide();
hybridModeInfoButton?.Hide();
hybridTitleTextButton?.Hide();
if (optionsMainWindow != null) {
float y = optionsMainWindow.GetShownButtonsMaxOrigAreaY2();
Dimension dim = optionsMainWindow.GetOrigAreaCopy();
dim.H = y + 20;
if (dim.Y2 > 480f) {
dim.H = 480f - dim.Y;
}
optionsMainWindow.SetOrigArea(dim);
}
}
}
}

/// <summary>
/// Maps the index back: 2 is TabletHD, 1 is TabletLQ, anything else is Phone. oldMode stays null
/// without options, so HybridCB then always proceeds.
/// </summary>
public void HandleHybridModeChoiceCallback(Button hybridModeChoice) 
{
Modules.Options modulesOptions = _getModulesOptionsCB?.Invoke();
Platform.HybridMode? oldMode = null;
if (modulesOptions != null) {
oldMode = modulesOptions.HybridMode;
}
sbyte sel = hybridModeChoice.ChoiceGetSelSByte();
Platform.HybridMode newMode;
switch (sel) {
case 2:
newMode = Platform.HybridMode.TabletHD;
break;
case 1:
newMode = Platform.HybridMode.TabletLQ;
break;
default:
newMode = Platform.HybridMode.Phone;
break;
}
HybridCB(oldMode, newMode);
}

/// <summary>
/// Shows the flag of the current language's country on the button; with no matching country the
/// picture is removed instead.
/// </summary>
public static void SetupLanguageButton(Button b, Modules modules, bool removeBackTexture = false, float border = 0.0f)
{
if (modules == null || b == null) {
Log.ErrorBadParameters();
return;
}
if (removeBackTexture) {
b.SetBackTexButToNone();
}
int num = modules.Countries.GetCountryNumFromCode(Languages.GetCurrentLanguageFlagCode(), false);
if (num < 0) {
b.PictureRemoveTextureFromButton();
return;
}
Size size = b.GetOrigAreaCopy().Size;
modules.Countries.GetFlagTextureCoordinates(num, out var texCoordinates);
modules.Countries.GetFlagSizesForDrawingOnButtons(size, true, out var size2, out var scale);
b.PictureAttachTextureToButton(modules.Countries.GetFlagsTexture());
b.PictureSetTextureCoordinates(texCoordinates);
// The flag is placed at 50,50 with the size returned for this button's original size.
b.PictureSetArea(50f, 50f, size2.W, size2.H);
}

/// <summary>
/// Supplies the choice strings: "?" for an index out of range, null when the sub-screen has no
/// short title.
/// </summary>
public string GetTypeHeading(int item, Button b)
{
OptionsSubScreen os = GetSubScreenAt(item);
if (os == null) {
return "?";
}
if (os.TitleShort == null) {
return null;
}
return os.GetShortText();
}

/****************************
 * 
 * MoveButtons: Moves the bg
 * button dynamically, so the
 * buttons fit in just the
 * right amount of space.
 * 
 ***************************/

public void MoveButtons(Button bgButton)
{
if (_mainWinWindow == null) {
return;
}

if (Platform.IsPhone()) {
MoveButtonsPhone();
return;
}

// Picks the background button: a shown "Bg" button wins, then the passed button, then the last
// used id, defaulting to "TypeBg". Phones return before this, and tablets use the chosen button
// too.
Button regButton = _mainWinWindow.GetButtonFromID("Bg");
if (regButton != null && regButton.IsShown()) {
bgButton = regButton;
_lastBgId = "Bg";
}
if (_lastBgId.IsEmpty()) {
_lastBgId = "TypeBg";
}
if (bgButton != null) {
_lastBgId = bgButton._id;
}
if (bgButton == null) {
bgButton = _mainWinWindow.GetButtonFromID(_lastBgId);
}
if (bgButton == null || _mainWinTypeChoice == null) {
Log.ErrorInternalError();
return;
}

if (Engine.Platform.IsTablet()) {
MoveButtonsTablet(bgButton);
return;
}

MoveButtonsDesktop(bgButton);
}

/// <summary>
/// Lays out desktop buttons. In the main menu, the buttons after the type choice are shifted down
/// under it. Elsewhere the type choice goes to y 3 and the following buttons shift so the
/// background top is 5 below it. The background is then fitted to the shown buttons, or marked
/// empty.
/// </summary>
private void MoveButtonsDesktop(Button bgButton)
{
Button tmpButton, tmp2Button;

if (_isInMainMenuCB != null && _isInMainMenuCB.Invoke()) {
// Align under bg button
Dimension typeOrigArea = _mainWinTypeChoice.GetOrigAreaCopy();
float bgOrigY = bgButton.GetOrigAreaYPos();
// For example, type choice Y 10 H 30 and background Y 35 give yDiff 15, so the background moves to
// 50, 10 below the choice.
float yDiff = typeOrigArea.Y + typeOrigArea.H - bgOrigY + 2;
yDiff += 8;		// Kludge to adjust for the text heights.
for (tmpButton = _mainWinTypeChoice.GetNextButton(); tmpButton != null; tmpButton = tmpButton.GetNextButton()) {
Dimension orig = tmpButton.GetOrigAreaCopy();
orig.Y += yDiff;
tmpButton.SetOrigPos(orig.X, orig.Y);
}
if (_mainWinTypeBgText != null) {
_mainWinTypeBgText.Hide();
}
} else {
_mainWinTypeChoice.Hide();			// De-select in case the user has things moving around, in which case, it can get confused.
if (_mainWinTypeBgText != null) {
_mainWinTypeBgText.Hide();
}

if (_mainWinTypeChoice.GetWindow() != null) {
_mainWinTypeChoice.GetWindow().CenterAllShownButtons(true, false);
}
_mainWinTypeChoice.Show();

// Shift down from the top.
Dimension newOrigArea = _mainWinTypeChoice.GetOrigAreaCopy();
newOrigArea.Y = 3;
_mainWinTypeChoice.SetOrigArea(in newOrigArea);

// Align the type button over the bgButton.
Dimension typeOrigArea = _mainWinTypeChoice.GetOrigAreaCopy();
Dimension bgOrigArea = bgButton.GetOrigAreaCopy();
// For example, type choice Y 3 H 30 and background Y 20 give yDiff 18, so the background moves to
// 38.
float yDiff = typeOrigArea.Y + typeOrigArea.H - bgOrigArea.Y;
yDiff += 5;
// Move the remaining options buttons underneath the subscreen button.
for (tmpButton = _mainWinTypeChoice.GetNextButton(); tmpButton != null; tmpButton = tmpButton.GetNextButton()) {
Dimension orig = tmpButton.GetOrigAreaCopy();
orig.Y += yDiff;
tmpButton.SetOrigPos(orig.X, orig.Y);
}
}

if (bgButton != null && bgButton.IsShown() && bgButton.GetNextButton() != null) {
// Check if the btton will cover the buttons, and if so,
// move the buttons down.
float maxY = 480f;
// Finds the highest top among the shown buttons after the background; 480 stays as the value when
// none is shown.
for (tmpButton = bgButton.GetNextButton(); tmpButton != null; tmpButton = tmpButton.GetNextButton()) {
if (tmpButton.IsShown()) {
Dimension dim = tmpButton.GetOrigAreaCopy();
if (dim.Y < maxY) {
maxY = dim.Y;
}
}
}
if (maxY != 480f) {
// shift down?
float bgY = maxY - bgButton.GetOrigAreaYPos();
if (bgY > 0) {
// Every following button moves by the same amount, so the topmost shown one lands 15 below the
// background top: background 40 and topmost 100 give bgY 45, moving 100 to 55.
bgY -= 15;
for (tmp2Button = bgButton.GetNextButton(); tmp2Button != null; tmp2Button = tmp2Button.GetNextButton()) {
Dimension dim = tmp2Button.GetOrigAreaCopy();
dim.Y -= bgY;
tmp2Button.SetOrigArea(in dim);
}
}
}
}

if (bgButton != null && bgButton.IsShown() && bgButton.GetNextButton() != null) {
// Move the bg button to fit tightly around the buttons.
float maxY = 0;
for (tmpButton = bgButton.GetNextButton(); tmpButton != null; tmpButton = tmpButton.GetNextButton()) {
if (tmpButton.IsShown()) {
Dimension dim = tmpButton.GetOrigAreaCopy();
if (dim.Y + dim.H > maxY) {
maxY = dim.Y + dim.H;
}
}
}
// The background's bottom is set 15 below the lowest shown bottom, only while that bottom is under
// 465; background Y 40 and bottom 300 give H 275.
if (maxY > 0 && maxY < 480f - 15) {
Dimension bgOrigArea = bgButton.GetOrigAreaCopy();
bgOrigArea.H = (maxY - bgOrigArea.Y) + 15;
bgButton.SetOrigArea(in bgOrigArea);
}
}

if (bgButton != null && bgButton.IsShown()) {
// If there are no sub buttons, then put a message saying so.
bool foundButton = false;
for (tmpButton = bgButton.GetNextButton(); tmpButton != null; tmpButton = tmpButton.GetNextButton()) {
if (tmpButton.IsShown()) {
foundButton = true;
break;
}
}
// With no shown buttons after it, the background shrinks to height 40 and shows a half-transparent
// notice.
if (!foundButton) {
Dimension bgOrigArea = bgButton.GetOrigAreaCopy();
bgOrigArea.H = 40;
bgButton.SetOrigArea(in bgOrigArea);
bgButton.SetText( "No Options Available" );
bgButton.SetTransparency(0.5f);
}
}
}

private void MoveButtonsPhone()
{
if (_mainWinWindow == null) {
return;
}
}

/// <summary>
/// Pins the background text at y 1 and the type choice at y 3, puts the background 8 below the
/// choice, shifts the shown buttons so the topmost sits 10 below the background top, then stretches
/// the background and the background text, each ending no lower than 480.
/// </summary>
private void MoveButtonsTablet(Button bgButton)
{
if (_mainWinWindow == null) {
return;
}

if (_mainWinTypeBgText == null) {
Log.Error("No options bg button");
return;
}

// Move to the top
float z1 = _mainWinTypeBgText.GetOrigAreaXPos();
_mainWinTypeBgText.SetOrigPos(z1, 1);
float z2 = _mainWinTypeChoice.GetOrigAreaXPos();
_mainWinTypeChoice.SetOrigPos(z2, 3);

float z = bgButton.GetOrigAreaXPos();
Dimension oa = _mainWinTypeChoice.GetOrigAreaCopy();

bgButton.SetOrigPos(z, oa.Y + oa.H + 8);
float buttonsMinY = 0;
float buttonsMaxY = 0;
bool foundButton = false;
Button buttonMaxY = null;
for (Button b = bgButton.GetNextButton(); b != null; b = b.GetNextButton()) {
if (b.IsShown()) {
var ba1 = b.GetOrigAreaCopy();
float y2 = ba1.Y + ba1.H;
if (!foundButton) {
buttonsMinY = ba1.Y;
buttonsMaxY = y2;
foundButton = true;
buttonMaxY = b;
} else {
if (ba1.Y < buttonsMinY) {
buttonsMinY = ba1.Y;
}
if (y2 > buttonsMaxY) {
buttonsMaxY = y2;
buttonMaxY = b;
}
}
}
}
if (!foundButton) {
return;
}

float moveBy;
// For example, background top 41 and topmost button 120 give moveBy -69.
moveBy = bgButton.GetOrigAreaYPos() + 10 - buttonsMinY;
for (Button b = bgButton.GetNextButton(); b != null; b = b.GetNextButton()) {
if (b.IsShown()) {
var ba1 = b.GetOrigAreaCopy();
b.SetOrigPos(ba1.X, ba1.Y + moveBy);
}
}

if (buttonMaxY != null) {
Dimension ba1 = bgButton.GetOrigAreaCopy();
// Ends 10 below the lowest shown button, capped at 480.
float btnY2 = buttonMaxY.GetOrigAreaY2() + 10;
if (btnY2 > 480f) {
btnY2 = 480f;
}
ba1.H = btnY2 - ba1.Y;
bgButton.SetOrigArea(in ba1);
}

if (_mainWinTypeBgText != null) {
Dimension ba1 = _mainWinTypeBgText.GetOrigAreaCopy();
float otherButtonY2 = bgButton.GetOrigAreaY2() + 10;
if (otherButtonY2 > 480f) {
otherButtonY2 = 480f;
}
ba1.H = otherButtonY2 - ba1.Y;
_mainWinTypeBgText.SetOrigArea(in ba1);
}
}

/// <summary>
/// Forwards to the current sub-screen; nothing runs while the phone list is showing.
/// </summary>
public override void TickCB()
{
var currentSubScreen = GetCurrentSubScreen();
if (currentSubScreen == null) {
return;
}
currentSubScreen.TickCB?.Invoke();
}

/// <summary>
/// The order of checks decides who handles a press: type choice, hide buttons, extra button, hybrid
/// buttons (only when available), then the current sub-screen. The escape button closes the screen
/// only when the sub-screen did not report the press as handled.
/// </summary>
public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
{
if (b == null) {
return false;
}

if (b == _mainWinTypeChoice) {
TypeCB(ci);
return true;
}
if (b.GetWindow()?.IsButtonHideButton(b) == true) {
BackCB(true, true);
return true;
}
if (_mainWinWindow?.IsButtonHideButton(b) == true) {
BackCB(true, true);
return true;
}
if (_mainWinWindow?.IsButtonExtraButton(b) == true) {
if (_extraButtonShowsLanguage) {
ChangeLanguageCB(true, false);
} else {
Log.ErrorNotSupported();
}
return true;
}
if (_isHybridModeAvailableCB != null && _isHybridModeAvailableCB.Invoke()) {
if (b == _mainWinHybridModeChoice) {
HandleHybridModeChoiceCallback(_mainWinHybridModeChoice);
return true;
} else if (b == _mainWinHybridModeInfoButton) {
HybridInfoCB();
return true;
}
}

bool processed = false;
OptionsSubScreen option = GetCurrentSubScreen();
if (option != null && option.ButtonsCB != null) {
processed = option.ButtonsCB(b, ci);
} else if (option == null && Engine.Platform.IsPhone() && b._id.StartsWith(_phoneScreenIdStart)) {
if (_extraButtonShowsLanguage) {
_mainWinWindow?.GetExtraButton()?.Hide();
}
string sub = b._id.Substring(_phoneScreenIdStart.Length);
SetupPhoneSubScreen(new Engine.FourCharId(sub));
}
if (!processed && b.GetWindow()?.IsButtonEscapeButton(b) == true) {
BackCB(true, true);
return true;
}

return processed;
}


/// <summary>
/// On mobile, closes the screen when a press on the main window's empty area is outside the last
/// background button and below its top. Returns true when it handled the press.
/// </summary>
public bool EmptyPressCallback(Window w)
{
if (Platform.IsMobile()) {
if (Engine.StringExtensions.HasContent(_lastBgId)) {
if (w != null && w == _mainWinWindow) {
Button b = w.GetButtonFromID(_lastBgId);
if (b != null && b.IsShown()) {
if (!_mwin.IsMouseViewportCursorInArea(b._actualArea) && _mwin._viewportMousePos.Y > b._actualArea.Y) {
BackCB(true, true);
return true;
}
}
}
}
}

return false;
}

public void TypeCB(Button.CallbackInfo ci)
{
if (ci != null)	// Null if not called from callback, but called to set up.
{
// BackCB runs before the new selection is stored, so the sub-screen being left still gets its
// closing callback, and resolution settings are saved without leaving the screen.
BackCB(false, false);
}

if (_mainWinTypeChoice == null) {
Log.Error("No type choice button");
return;
}

if (_getModulesOptionsCB == null) {
Log.ErrorNotSetup();
return;
}
Modules.Options options = _getModulesOptionsCB();
if (options == null) {
Log.Error("No options");
return;
}
int sel = _mainWinTypeChoice.ChoiceGetSel();
// A selection out of range stores NotSet; on non-phone platforms GetCurrentSubScreen then falls
// back to the first sub-screen.
if (sel >= 0 && sel < _subScreens.Count) {
options.OptionsSubScreenId = _subScreens[sel].SubScreenId;
} else {
options.OptionsSubScreenId = Engine.FourCharId.NotSet;
}

Window w = _mainWinTypeChoice._window;
if (w == null) {
return;
}

Button b = null;
// Removes the type choice's next button again and again until it has none, clearing the previous
// sub-screen's buttons.
do {
b = _mainWinTypeChoice.GetNextButton();
if (b != null && w.GetFirstGroup() != null) {
w.GetFirstGroup().RemoveButton(b);
}
} while (b != null);

OptionsSubScreen os = GetCurrentSubScreen();
if (os == null) {
return;
}

if (Engine.Platform.IsMobile()) {
if (os.AddMainWinWindowButtonsToWindowCB != null) {
os.AddMainWinWindowButtonsToWindowCB.Invoke(_mwin.GetScreenLayout(), w);
}

if (os.StartingCB != null) {
os.StartingCB.Invoke(null);
}
} else {
if (os.AddMainWinWindowButtonsToWindowCB != null) {
os.AddMainWinWindowButtonsToWindowCB.Invoke(_mwin.GetScreenLayout(), w);
}

if (os.StartingCB != null) {
os.StartingCB.Invoke(null);
}

// The window title prefers the long title, then the short one, then an empty string.
if (_mainWinWindow != null && _mainWinWindow.IsShown()) {
if (os.TitleLong != null) {
_mainWinWindow.SetTitleText(os.GetLongText());
} else if (os.TitleShort != null) {
_mainWinWindow.SetTitleText(os.GetShortText());
} else {
_mainWinWindow.SetTitleText("");
}
}
}

MoveButtons(null);
_mwin.ButtonsChanged();
}

/// <summary>
/// Does nothing when the mode is unchanged. Otherwise content is unloaded under the old mode and
/// loaded under the new one. Tablet modes leave through BackFromHideButtonCB_Hybrid, which skips
/// the sub-screen's closing callback, and Phone leaves through CallDoneCB.
/// </summary>
public void HybridCB(Platform.HybridMode? oldMode, Platform.HybridMode newMode)
{
if (oldMode == newMode) {
return;
}

_mwin.PopupNoticeShowItAndRemoveIt(null, "Changing mode...");

Modules.Options modulesOptions = _getModulesOptionsCB?.Invoke();
if (modulesOptions != null) {
modulesOptions.HybridMode = newMode;
}

_program.UnloadAllContent();
Platform.SetHybridMode(newMode);
_program.LoadAllContent();
_program.HybridModeUpdated();

if (newMode == Platform.HybridMode.TabletHD || newMode == Platform.HybridMode.TabletLQ) {
BackFromHideButtonCB_Hybrid();
} else {
CallDoneCB();
}

_program.UpdateForNewOrientation();
}

public void HybridInfoCB()
{
if (Platform.IsPhone()) {
// Phones show the info popup text at 0.8 scale.
_mwin.PopupSetTextScaleMultiplierForNextPopup(0.8f);
}
_mwin.PopupMessage(Languages.LS("Options_ViewModeInfoMsg").ToString());
}

public void ChangeLanguageCB(bool showCancelButton = true, bool detectLanguage = false)
{
// The action passed to LangCB calls the language-changed callback, then reloads the current
// screen.
_userScreens.GetUsersCC().LangCB( showCancelButton, detectLanguage, () => { 
_optionsLanguageChangedCB?.Invoke();
_mwin?.ReloadCurrentScreen(); 
} );
}

/// <summary>
/// Forwards each render stage to the current sub-screen, if it has a render callback.
/// </summary>
public override void RenderCB(RenderStage renderStage)
{
var currentSubScreen = GetCurrentSubScreen();
if (currentSubScreen == null) {
return;
}
if (currentSubScreen.RenderCB != null) {
currentSubScreen.RenderCB(renderStage);
}
}

/// <summary>
/// The current sub-screen's closing callback can block the close, but only for back-button presses.
/// On a phone inside a sub-screen, the base buttons are rebuilt and StartingCB shows the list
/// again. Otherwise resolution settings are saved, full false stops there, and a true result from
/// the done callback skips GoBackToPreviousScreen.
/// </summary>
public void BackCB(bool full, bool fromBackButtonPress)
{
var currentSubScreen = GetCurrentSubScreen();
if (currentSubScreen != null) {
if (currentSubScreen.OptionsMenuClosingCB != null) {
currentSubScreen.OptionsMenuClosingCB(fromBackButtonPress, out var res);
if (fromBackButtonPress && !res) {
return;		// Block back call.
}
}
}

if (Engine.Platform.IsPhone() && currentSubScreen != null) {
Modules.Options options = _getModulesOptionsCB();
if (options != null) {
options.OptionsSubScreenId = FourCharId.NotSet;
}
_mainWinWindow.GetFirstGroup().RemoveAllButtons();
AddMainWinWindowButtonsToWindowForLayout(_mwin.GetScreenLayout(), _mainWinWindow);
StartingCB(null);
return;
}

if (_modules != null && _modules.Resolution != null) {
_modules.Resolution.UpdateSettingsFromCurrent();
_modules.Resolution.SaveSettings();
}

if (!full) {
return;
}

if (_optionsScreenDoneCB != null) {
if (_optionsScreenDoneCB()) {
return;
}
}
_mwin.GoBackToPreviousScreen();
}

public void CallDoneCB()
{
// Closes fully without a back-button press, so the sub-screen's closing callback cannot block it.
BackCB(true, false);
}

/// <summary>
/// Like a full BackCB but skips the sub-screen's closing callback and the phone list handling. If
/// hybrid mode is unavailable it logs an error and continues.
/// </summary>
public void BackFromHideButtonCB_Hybrid()
{
if (_isHybridModeAvailableCB == null || !_isHybridModeAvailableCB.Invoke()) {
Log.Error("Should not be called.");
}

if (_modules != null && _modules.Resolution != null) {
_modules.Resolution.UpdateSettingsFromCurrent();
_modules.Resolution.SaveSettings();
}

if (_optionsScreenDoneCB != null) {
if (_optionsScreenDoneCB()) {
return;
}
}
_mwin.GoBackToPreviousScreen();
}

/***********************************
 * 
 * Delegates.
 * 
 ***********************************/

public delegate bool AddMainWinWindowButtonsToWindowDelegate(Program.Layout layout, Window w);
/// <summary>
/// A true return marks the press as handled; on false, ButtonsCallback still checks for the escape
/// button.
/// </summary>
public delegate bool ButtonsCallbackDelegate(Button b, Button.CallbackInfo ci);
public delegate Modules.Options GetModulesOptionsDelegate();
public delegate bool IsHybridModeAvailableDelegate();
public delegate bool IsInMainMenuDelegate();
public delegate void OptionsLanguageChangedCB();
/// <summary>
/// The out value is only acted on when fromBackButtonPress is true; false then blocks leaving the
/// screen.
/// </summary>
public delegate void OptionsMenuDoneDelegate(bool fromBackButtonPress, out bool canLeaveScreenFromBackButtonPress);
/// <summary>
/// Returning true stops BackCB and BackFromHideButtonCB_Hybrid from calling GoBackToPreviousScreen.
/// </summary>
public delegate bool OptionsScreenDoneDelegate();
public delegate void RenderCallbackDelegate(RenderStage renderStage);
public delegate void StartingCallbackDelegate(object extraData);
public delegate void TickCallbackDelegate();
}
}

/*
 * Drives the About screen. StartingCB fills in the version, title and a credits script whose
 * content depends on the platform. It also hides unused buttons, resizes the details area and may
 * open a new-version popup once. If the game is not in the Playing state, StartingCB first goes to
 * the main screen and back to About, then returns. ButtonsCallback sends clicks to the What's New
 * popup, the online pages, the logs screen or the new-version popup. TickCB keeps the version text
 * highlighted while update checks are possible. The What's New text is rebuilt on each request and
 * released when its popup closes.
 */
using System;
using System.Linq;
using System;
using Engine;
using Engine.GUI;
using BrasaRix;

namespace Solitaire.GUI
{
public class AboutCC : AboutCollectionController
{
/// <summary>
/// Source of the game state, the screens and the resolution object that carries the new-version
/// info.
/// </summary>
private Solitaire.Core.SolGame _game;

/// <summary>
/// Set while the first block of StartingCB runs, so a nested call skips the state check and the
/// button centering.
/// </summary>
private bool _inStartingFunc;

/// <summary>
/// Credits script, rebuilt on each StartingCB call; it stays null when the screen has no details
/// script.
/// </summary>
private string _detailsText;
/// <summary>
/// Holds the What's New script only while its popup is open; AfterWhatsNewTextPopupCB sets it back
/// to null.
/// </summary>
private string _whatsNewText;
/// <summary>
/// Limits the automatic new-version popup to once per controller instance; clicking the version
/// text can still reopen it.
/// </summary>
private bool _showedNewVersion;

public AboutCC(Solitaire.Core.SolGame game, Engine.GUI.Screens screens)
: base(screens)
{
_game = game;
_inStartingFunc = false;

_detailsText = null;
_whatsNewText = null;
}


// Called by the Sceen Draw function.
//
override public void RenderCB(Engine.GUI.RenderStage renderStage)
{

}


override public void StartingCB(Object extraData)
{
// Only this block is guarded; everything after it runs on every call, nested ones included.
if ( !_inStartingFunc )
	{
	// It seems that there may be a recursive call 
	// issue as the function Show() appears
	// to call Starting().
	//
	_inStartingFunc = true;
	
	// Outside of play, the controller jumps to the main screen and then back to About, and returns
	// at once, so none of the text below is set on this call.
	if ( _game.GetGameState() != Solitaire.Core.SolGame.GameState.Playing )
		{
		_mwin.GotoScreen(Solitaire.Core.SolScreens.MainScreenId,null);
        _mwin.GotoScreen(Solitaire.Core.SolScreens.AboutScreenId, null);
		return;
		}
		
	_mainWinVersionText.GetWindow().CenterAllShownButtons(true,true);
	}



// Label text comes from the language table, followed by a space and the version string.
_mainWinVersionText.SetText( Engine.Languages.LS("Startup_Version") + " " + Engine.Misc.GetVersionAsString(7.84f) );

if ( _mainWinCopyrightText != null )
	{
	_mainWinCopyrightText.SetText("(c) 2021 cardmaker.example");
	}

_mainWinTitleText.SetText(Solitaire.Core.Version.GetGameDisplayName());


if ( _mainWinSendUserButton != null )
	{
	_mainWinSendUserButton.Hide();
	}

if ( _mainWinGetUserButton != null )
	{
	_mainWinGetUserButton.Hide();
	}

if ( _mainWinPlayPhoneButton != null )
	{
	_mainWinPlayPhoneButton.Hide();
	}



// The number tag at the start of each script line picks one of the three styles set here: 1 for
// section headings, 2 for main entries and 3 for secondary lines.
if ( _mainWinDetailsScript != null )
	{
	_detailsText = null;
	_mainWinDetailsScript.SetStyle(
							1,
							Engine.Colour.FernGreen.Desaturate(0.8f).Lighten(0.30f),
							0.8f,
							0.8f
							);
	_mainWinDetailsScript.SetStyle(
							2,
							Engine.Colour.White,
							1.0f,
							1.0f
							);
	_mainWinDetailsScript.SetStyle(
							3,
							Engine.Colour.LightGoldenrodYellow.Darken(0.20f),
							0.8f,
							0.8f
							);

    _detailsText = "";

	_detailsText += "<1>created by\n";
	_detailsText += "<2>TelriLia\n";
	_detailsText += "<3>www.cardmaker.example\n";
	_detailsText += "\n\n";

    // Desktop and tablet get different asset credits; a platform that is neither gets no asset
    // section.
    if (Engine.Platform.IsDesktop())
        {
        _detailsText += "<1>Card Decks\n";
        _detailsText += "<2>www.dxpo-playingcards.com\n";
        _detailsText += "\n\n";

        _detailsText += "<1>cartoon art\n";
        _detailsText += "<2>www.wpclipart.com\n";
        _detailsText += "\n\n";

        _detailsText += "<1>board textures\n";
        _detailsText += "<2>WebTreats ETC\n";
        _detailsText += "<3>webtreats.mysitemyway.com\n"; 
        _detailsText += "\n\n";
        }

    else if (Engine.Platform.IsTablet())
        {
        _detailsText += "<1>backgrounds\n";
        _detailsText += "<2>Pixabay\n";
        _detailsText += "<3>www.Pixabay.com\n"; 
        _detailsText += "\n\n";
        }

    // The music and engine sections are added on every platform.
    _detailsText += "<1>music\n";
    _detailsText += "<2>Chopin's Waltz in A-Minor\n";
    _detailsText += "<3>electronic variation by Sam Rowe\n"; 
	_detailsText += "\n\n";

    _detailsText += "<1>built with\n";
    _detailsText += "<2>MonoGame\n";
    _detailsText += "<3>www.monogame.net\n";

	_mainWinDetailsScript.SetContent(_detailsText);
	// Starts the credits scrolling by themselves once the content is in place.
	_mainWinDetailsScript.AutoScroll(1.50f);
	}


// The whole extra-text group is hidden, and the details background is then stretched to use that
// space.
if ( _mainWinBoxExtraText != null )
	{
	if ( _mainWinBoxExtraText != null)
		{
		_mainWinBoxExtraText.Hide();
		}

	if ( _mainWinExtra1Text != null )
		{
		_mainWinExtra1Text.Hide();
		}

	if ( _mainWinExtra2Text != null )
		{
		_mainWinExtra2Text.Hide();
		}

	if ( _mainWinExtraActionButton != null )
		{
		_mainWinExtraActionButton.Hide();
		}

	if ( ! _mainWinBoxExtraText.IsShown() )
		{
		if ( _mainWinDetailsBackText != null && _mainWinDetailsScript != null )
			{
			Engine.Dimension backArea = _mainWinDetailsBackText.GetOrigAreaCopy();
			Engine.Dimension extraTextArea = _mainWinBoxExtraText.GetOrigAreaCopy();
			
			// The background is stretched down to the bottom edge of the extra box. For example,
			// back Y=100 and extra Y=300, H=50 give H = 350 - 100 = 250.
			backArea.H = (extraTextArea.Y + extraTextArea.H) - backArea.Y;
			
			_mainWinDetailsBackText.SetOrigArea(in backArea);
			}
		}
	
	}


// Insets the script inside its background by 2 on each side and 4 at the top and bottom. For
// example, (10,20,200,100) becomes (12,24,196,92).
if ( _mainWinDetailsBackText != null && _mainWinDetailsScript != null )
	{
	Dimension dim = _mainWinDetailsBackText.GetOrigAreaCopy();
	dim.X += 2;
	dim.W -= 4;
	dim.Y += 4;
	dim.H -= 8;
	_mainWinDetailsScript.SetOrigArea(in dim);
	}



if ( BrasaRix.Updater.CanCheckForNewVersion() )
	{
	// If the version info is missing, the ?? false treats it the same as no new version.
	if ( _game.GetResolution().NewVersionInfo?.NewVersionExists ?? false )
		{
		// Gives the version text a push-button background; ButtonsCallback treats clicks on it as
		// a request for the new-version popup.
		_mainWinVersionText.SetBackTexButToTexBut( _mwin.GetTextures().GetStandardTexButID(Engine.GUI.Textures.StdTex.PushButton) );
		// Shows the popup automatically only the first time; later visits keep only the button
		// look.
		if ( ! _showedNewVersion )
			{
			ShowNewVersionPopup();
			_showedNewVersion = true;
			}
		}
	}



_inStartingFunc = false;
}


override public void TickCB()
{
// Runs on every tick, so the highlight follows any change to the version info.
if ( BrasaRix.Updater.CanCheckForNewVersion() )
	{
	BrasaRix.Updater.HighlightNewVersionButtonText(_program,_mainWinVersionText,_game.GetResolution().NewVersionInfo);
	}
}


/// <summary>
/// Callback function for when the player clicks on a
/// button in one of the screens managed by this controller.
/// </summary>
/// <param name="b"> The button that was clicked. </param>
/// <param name="ci"> Contains extra data about the button click. </param>
/// <returns>
/// true if the button event was handled by this function.
/// false if the button event was not handled by this function.
/// </returns>
override public bool ButtonsCallback(Engine.GUI.Button b, Engine.GUI.Button.CallbackInfo ci)
{
// While a game is in play, the hide button hands closing over to the help controller's DoneCB;
// otherwise it returns to the main screen.
if ( _mainWinWindow != null && _mainWinWindow.IsButtonHideButton(b) )
	{
	if ( _game.GetGameState() != Solitaire.Core.SolGame.GameState.Playing )
		{
        _mwin.GotoScreen(Solitaire.Core.SolScreens.MainScreenId, null);
		return true;
		}

	_game.GetScreens().GetHelpCC().DoneCB();
	return true;
	}


if ( b == _mainWinWhatsNewButton )
	{
	ShowWhatsNew();
	}


else if ( b == _mainWinHomePageButton )
	{
	HomePageCB();
	}


else if ( b == _mainWinForumsButton )
	{
	// Opens the forum page and passes the IfDesktopFullscreenOnly choices for both prompting and
	// exiting.
	BrasaRix.Various.GoOnlineToTelriLia(_program,_mwin,null,
											"solitaire/forum",
											BrasaRix.Various.GoOnlinePrompt.IfDesktopFullscreenOnly,
											BrasaRix.Various.GoOnlineExit.IfDesktopFullscreenOnly
											);
	}


else if ( b == _mainWinLogButton )
	{
	_game.GetScreens().GotoScreen( BrasaRix.Modules.ModulesScreens.LogsScreenId, null );
	}


else if ( b == _mainWinVersionText && BrasaRix.Updater.CanCheckForNewVersion() )
	{
	// The version text acts as a button only while update checks are possible; otherwise the click
	// reaches the else branch and returns false.
	ShowNewVersionPopup();
	}


else
	{
	// Unrecognised buttons report false so that the caller can pass them on to other handlers.
	return false;
	}


return true;
}


/// <summary>
/// Same online call as the forum button, but with the base path.
/// </summary>
public void HomePageCB()
{
BrasaRix.Various.GoOnlineToTelriLia(_program,_mwin,null,
										"solitaire",
										BrasaRix.Various.GoOnlinePrompt.IfDesktopFullscreenOnly,
										BrasaRix.Various.GoOnlineExit.IfDesktopFullscreenOnly
										);
}



public void ShowWhatsNew()
{
_whatsNewText = "";

// Logs a needs-updating error when the game version constant differs from the value this list was
// written against; the text is still built and shown.
if ( Solitaire.Core.Version.GAME_VERSION_1000 != 7840 ) { Engine.Log.ErrorNeedsUpdating(); }


_whatsNewText += "<1<Version 7.84\n";

// Entries are filtered by platform, so each platform sees only the changes that apply to it; a few
// headings appear only on desktop.
if ( Engine.Platform.IsDesktop() )
	{
	_whatsNewText += "<2<. Added device filtering to Scores.\n";
	}

_whatsNewText += "\n";


_whatsNewText += "<1<Version 7.83\n";

if ( Engine.Platform.IsDesktop() )
	{
	_whatsNewText += "<2<. New Gamepad friendly Interface.\n";
	}

_whatsNewText += "<2<. Now 200 scores are shown.\n";
_whatsNewText += "<2<. Added Portuguese translation.\n";

_whatsNewText += "\n";


_whatsNewText += "<1<Version 7.82\n";
_whatsNewText += "<2<. Fixed 'no more plays' tutorial problem.\n";
_whatsNewText += "<2<. Added option to hide award popups.\n";
_whatsNewText += "<2<. Added French translation.\n";
_whatsNewText += "\n";


_whatsNewText += "<1<Version 7.80\n";
_whatsNewText += "<2<. Added Awards.\n";
_whatsNewText += "<2<. Improved GamePad controls.\n";
_whatsNewText += "<2<. Added Menu sounds.\n";
_whatsNewText += "\n";


_whatsNewText += "<1<Version 7.52\n";
_whatsNewText += "<2<. Added Spanish and German translations.\n";

if ( Engine.Platform.IsMobile() )
	{
	_whatsNewText += "<2<. Updated some of the card decks.\n";	//mobile only
	}

_whatsNewText += "\n";

if ( Engine.Platform.IsDesktop() )
	{
	_whatsNewText += "<1<Version 7.51\n";
	_whatsNewText += "<2<. Updated some of the card decks.\n";
	_whatsNewText += "\n";
	}


if ( Engine.Platform.IsDesktop() )
	{
	_whatsNewText += "<1<Version 7.50\n";

	if ( Engine.Platform.IsDesktop() )
		{
		_whatsNewText += "<2<. You can now play using a GamePad or the Keyboard.\n";
		_whatsNewText += "<2<. Added new cursor options.\n";
		}

	_whatsNewText += "\n";
	}


_whatsNewText += "<1<Version 7.40\n";
_whatsNewText += "<2<. Fixed some issues in score submissions.\n";

if ( Engine.Platform.IsMobile() )
	{
	_whatsNewText += "<2<. Can now place the menu bar at the bottom of the screen.\n";
	}

if ( Engine.Platform.IsTablet() )
	{
	_whatsNewText += "<2<. Fixed \"Grandfather's Clock\" layout.\n";
	}

_whatsNewText += "\n";


_whatsNewText += "<1<New in version 7.30\n";

if ( Engine.Platform.IsPhone() )
	{
	_whatsNewText += "<2<. Updated card decks.\n";
	}

_whatsNewText += "<2<. Some bug fixes.\n";
_whatsNewText += "\n";


_whatsNewText += "<1<New in version 7.20\n";
_whatsNewText += "<2<. Updated card decks.\n";
_whatsNewText += "<2<. Some bug fixes.\n";
_whatsNewText += "\n";


_whatsNewText += "<1<New in version 7.15\n";
_whatsNewText += "<2<. Improved loading times.\n";
_whatsNewText += "\n";


_whatsNewText += "<1<New in version 7.10\n";
_whatsNewText += "<2<. It is now possible to restart games.\n";
_whatsNewText += "<2<. Some optimizations and bug fixes.\n";
_whatsNewText += "\n";


_whatsNewText += "<1<New in version 7.01\n";
_whatsNewText += "<2<. Some updates and bug fixes.\n";
_whatsNewText += "\n";


_whatsNewText += "<1<New in version 7.00\n";
_whatsNewText += "<2<. New internal graphics engine.\n";
_whatsNewText += "<2<. Added \"Tri-Peaks\" solitaire.\n";
_whatsNewText += "<2<. Added \"Algerian Patience\" solitaire (unlocked by Sharing).\n";
_whatsNewText += "<2<. Can now undo plays after loading a game.\n";
_whatsNewText += "<2<. Internal updates and fixes.\n";
_whatsNewText += "\n";


// The closing note, drawn in style 4, is added only when the popup is opened from a screen other
// than About.
if ( _game.GetScreens().GetCurrentScreen() != Solitaire.Core.SolScreens.AboutScreenId )
	{
	_whatsNewText += "<4>Note: This message can also be viewed from the About screen.\n";
	}


float w,h;

// Phones get a larger popup, 580 by 400, against 500 by 300 elsewhere.
if ( Engine.Platform.IsPhone() )
	{
	w = 580;
	h = 400;
	}
	else
	{
	w = 500;
	h = 300;
	}

// AfterWhatsNewTextPopupCB runs when the popup closes and releases the text.
_mwin.PopupScript(null,null,
				_whatsNewText,
				"Back2",w,h,1,0,false,
				AfterWhatsNewTextPopupCB
				);

// Styles can only be set after PopupScript, because the script button is fetched from the popup
// that call creates; a null result skips styling.
Engine.GUI.ScriptButton whatsNewText = _mwin.PopupGetScriptButton();

if ( whatsNewText != null )
	{
	whatsNewText.SetStyle(
						1,
						Engine.Colour.White,
						0.80f,
						0.72f
						);

	whatsNewText.SetStyle(
						2,
						Engine.Colour.White,
						0.64f,
						0.80f
						);

	whatsNewText.SetStyle(
						3,
						Engine.Colour.RedA,
						0.72f,
						0.72f
						);
	whatsNewText.SetStyle(
						4,
						Engine.Colour.White,
						0.64f,
						0.72f
						);
	}

}

public void AfterWhatsNewTextPopupCB(MWin.PopupResult popupResult)
{
// Frees the script text, which is rebuilt the next time ShowWhatsNew is called.
_whatsNewText = null;
}



public void ShowNewVersionPopup()
{
// Calling this when update checks are unavailable logs an internal error and does nothing else.
if ( ! BrasaRix.Updater.CanCheckForNewVersion() ) { Engine.Log.ErrorInternalError(); return; }

// With no version info, or no newer version, it returns without a popup.
if ( _game.GetResolution().NewVersionInfo == null || ! _game.GetResolution().NewVersionInfo.NewVersionExists )
	{
	return;
	}

BrasaRix.Updater.ShowNewVersionPopup(_program,_mwin,_game.GetResolution().NewVersionInfo);
}






}
}

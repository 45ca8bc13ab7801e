/*
 * Drives the game-ads screen. Each time the screen starts, or the user moves to another ad,
 * StartingCB reads the current ad's texts, image filenames and settings from GameAds and rebuilds
 * the window's buttons, picture slots and sizes to match. Button presses are only recorded by
 * ButtonsCallback and are handled on the next TickCB. The same tick also runs the desktop exit
 * countdown, the phone description ticker, swipe detection through the Scroller and the
 * download-button pulse. RenderCB draws a fading swipe hint on mobile, and BackCB clears every
 * button reference before leaving the screen.
 */
using System;

using Engine;
using Engine.GUI;
using static Engine.Input;
using Microsoft.Xna.Framework;

namespace BrasaRix.GameAdsGUI
{
    public class GameAdsCC : GameAdsCollectionController
    {
        public GameAdsCC(Program program, GameAds gameAds, Screens screens)
         : base(screens)
        {
            _program = program;

            _gameAds = gameAds;

            _downloadButtonCol = new ColourRGBA(1, 1, 1, 1);

            // -1 means the swipe hint has not been decided yet. The first StartingCB sets it to 1
            // (play the hint) or 0 (never show it).
            _swipeShown = -1;

            // Holds six picture-slot areas for each of five layouts, indexed as layout * 6 + slot.
            // The current layout's integer value must therefore lie between 0 and 4.
            _saveButtonAreas = new Dimension[30];

            _scroller = new Scroller(program);
        }

        /// <summary>
        /// Only swaps the source. The screen keeps showing the old ad until StartingCB runs again.
        /// </summary>
        public void SetGameAds(GameAds gameAds)
        {
            _gameAds = gameAds;
        }

        /// <summary>
        /// Rebuilds the whole screen for the current ad. PrevCB and NextCB call it again, so each
        /// step must work when the window still shows a previous ad. That is why textures are
        /// cleared before being reassigned and sizes are recomputed from the saved base areas
        /// rather than from the current ones.
        /// </summary>
        public override void StartingCB(object extraData)
        {
            if (_gameAds == null)
            {
                Log.ErrorNotSetup();
                return;
            }

            // Refreshing first makes every later query in this method describe the same ad.
            _gameAds.RefreshCurrentGameAd();

            Button b;

            if (Platform.IsMobile())
            {
                b = _mwin.GetButtonFromIDs("GameAds", "MainWin", "Platform");
                if (b != null)
                {
                    // The first matching ad type wins, so an ad that passes more than one check
                    // gets the earliest label in this chain.
                    if (_gameAds.IsCurrentAdAnIPhoneApp())
                    {
                        b.SetText("for iPhones");
                    }
                    else if (_gameAds.IsCurrentAdAnIPadApp())
                    {
                        b.SetText("for the iPad");
                    }
                    else if (_gameAds.IsCurrentAdAnAndroidApp())
                    {
                        b.SetText("for Android");
                    }
                    else if (_gameAds.IsCurrentAdAnXboxApp())
                    {
                        b.SetText("for the Xbox");
                    }
                    else if (_gameAds.IsCurrentAdAnAllInOneAd())
                    {
                        b.SetText("at TelriLia.com & in App Stores");
                    }
                    else
                    {
                        b.SetText("for Macs & PCs from TelriLia.com");
                    }
                    b.SetTextColour(new ColourRGBA(Colour.GreenC1, 1));
                }
            }

            GameAds.GameAdTexts texts = _gameAds.GetCurrentGameAdTexts();

            GameAds.GameAdFilenames filenames = _gameAds.GetCurrentGameAdFilenames();

            GameAds.GameAdVars vars = _gameAds.GetCurrentGameAdVars();

            // If any of the three pieces is missing the screen is abandoned. By then only the
            // mobile platform label has been changed.
            if ((texts == null) || (filenames == null) || (vars == null))
            {
                _mwin.GoBackToPreviousScreen();
                return;
            }

            b = _mwin.GetButtonFromIDs("GameAds", "MainWin", "Title");
            if (b != null)
            {
                // Tablets and portrait phones show the bare title. Desktop and landscape phones
                // get a platform suffix instead, with the same check order as the mobile label
                // above.
                if (Platform.IsMobile() && ((!Platform.IsPhone()) || _program.IsOrientationPortraitOrPortraitUpsideDown()))
                {
                    b.SetText(texts.TitleCaps);
                }
                else
                {
                    if (_gameAds.IsCurrentAdAnIPhoneApp())
                    {
                        b.Text = texts.TitleCaps + "  (iPhone)";
                    }
                    else if (_gameAds.IsCurrentAdAnIPadApp())
                    {
                        b.Text = texts.TitleCaps + "  (iPad)";
                    }
                    else if (_gameAds.IsCurrentAdAnAndroidApp())
                    {
                        b.Text = texts.TitleCaps + "  (Android)";
                    }
                    else if (_gameAds.IsCurrentAdAnXboxApp())
                    {
                        b.Text = texts.TitleCaps + "  (Xbox)";
                    }
                    else
                    {
                        b.Text = texts.TitleCaps;
                    }
                }

                // On a landscape phone the finished title is also copied into the window's title
                // bar.
                if (Platform.IsPhone() && _program.IsOrientationLandscapeLeftOrLandscapeRight())
                {
                    Window window = b.GetWindow();
                    if (window != null)
                    {
                        window.SetTitleText(b.GetText());
                    }
                }
            }

            if (Platform.IsMobile() && Platform.IsPhone())
            {
                _descButton = _mwin.GetButtonFromIDs("GameAds", "MainWin", "Desc");
                if (_descButton != null)
                {
                    // Reset to null rather than empty. In C#, concatenating a string onto null
                    // yields just that string, so the first += starts the text.
                    _scrollText = null;

                    if (texts.Desc1.HasContent())
                    {
                        _scrollText += texts.Desc1;
                    }

                    if (texts.Desc2.HasContent())
                    {
                        // Text that starts with a capital letter gets four spaces in front, other
                        // text gets one. For example, Desc1 "Fast." with Desc2 "Fun" gives "Fast.
                        // Fun", while Desc2 "and fun" gives "Fast. and fun".
                        if ((texts.Desc2[0] >= 'A') && (texts.Desc2[0] <= 'Z'))
                        {
                            _scrollText += "    ";
                        }
                        else
                        {
                            _scrollText += " ";
                        }
                        _scrollText += texts.Desc2;
                    }
                    else
                    {
                        // An empty second or third part still adds eight spaces, which keeps a gap
                        // before the text wraps round.
                        _scrollText += "        ";
                    }

                    if (texts.Desc3.HasContent())
                    {
                        if ((texts.Desc3[0] >= 'A') && (texts.Desc3[0] <= 'Z'))
                        {
                            _scrollText += "    ";
                        }
                        else
                        {
                            _scrollText += " ";
                        }
                        _scrollText += texts.Desc3;
                    }
                    else
                    {
                        _scrollText += "        ";
                    }

                    // The ticker starts at x 640. The width goes back to 0 so that
                    // RenderScrollingText measures the new text on its next draw; until then
                    // TickCB does not move it.
                    _scrollTextPos = 640;

                    _scrollTextWidth = 0;

                    _descButton.SetText("");

                    // The button's own text is blanked and the ticker is drawn through this extra
                    // render callback, which uses _scrollTextPos.
                    _descButton.SetExtraRenderCB(RenderScrollingText, 0);
                }
            }
            else
            {
                // On devices other than phones, the parts are joined with newlines into the
                // description script, but only when that script is shown.
                if ((_mainWinDescriptionScript != null) && _mainWinDescriptionScript.IsShown())
                {
                    string desc = texts.Desc1;

                    if (texts.Desc2.HasContent())
                    {
                        desc += "\n" + texts.Desc2;
                    }

                    if (texts.Desc3.HasContent())
                    {
                        desc += "\n" + texts.Desc3;
                    }

                    _mainWinDescriptionScript.SetText("");

                    _mainWinDescriptionScript.SetContent(desc);

                    _mainWinDescriptionScript.CenterContentVertically(true);
                }
            }

            // Releases the previous ad's textures and builds the current ones, so GetAdTex1 and
            // GetAdTex2 below return this ad's pictures.
            CreateGraphics();

            _pic1BgButton = _mwin.GetButtonFromIDs("GameAds", "MainWin", "Pic1Bg", false);
            _pic1Button = _mwin.GetButtonFromIDs("GameAds", "MainWin", "Pic1", false);
            _pic2BgButton = _mwin.GetButtonFromIDs("GameAds", "MainWin", "Pic2Bg", false);
            _pic2Button = _mwin.GetButtonFromIDs("GameAds", "MainWin", "Pic2", false);
            _picCenBgButton = _mwin.GetButtonFromIDs("GameAds", "MainWin", "PicCenBg", false);
            _picCenButton = _mwin.GetButtonFromIDs("GameAds", "MainWin", "PicCen", false);

            // The two-picture arrangement is the default. The centre slot is hidden here and
            // brought back further down only on desktop when there is no second picture.
            if (_pic1BgButton != null)
            {
                _pic1BgButton.Show();
            }
            if (_pic1Button != null)
            {
                _pic1Button.Show();
            }
            if (_pic2BgButton != null)
            {
                _pic2BgButton.Show();
            }
            if (_pic2Button != null)
            {
                _pic2Button.Show();
            }
            if (_picCenButton != null)
            {
                _picCenButton.Hide();
            }
            if (_picCenBgButton != null)
            {
                _picCenBgButton.Hide();
            }

            // Textures are cleared first, so a slot whose new texture is missing or not OK shows
            // nothing rather than the previous ad's picture.
            if (_pic1Button != null)
            {
                _pic1Button.SetBackTexButToNone();
            }

            if (_pic2Button != null)
            {
                _pic2Button.SetBackTexButToNone();
            }

            if (_picCenButton != null)
            {
                _picCenButton.SetBackTexButToNone();
            }

            Texture tex = _gameAds.GetAdTex1();

            if ((tex != null) && tex.IsOk() && (_pic1Button != null))
            {
                _pic1Button.SetBackTexButToCustomTexP(tex);
            }

            Texture tex2 = _gameAds.GetAdTex2();

            if ((tex2 != null) && tex2.IsOk() && (_pic2Button != null))
            {
                _pic2Button.SetBackTexButToCustomTexP(tex2);
            }

            // Browse style uses previous, next and back navigation instead of the timed exit
            // button.
            if (_useBrowseStyle)
            {
                _prevButtonp = _mwin.GetButtonFromIDs("GameAds", "MainWin", "Prev");
                _nextButtonp = _mwin.GetButtonFromIDs("GameAds", "MainWin", "Next");
                _backButtonp = _mwin.GetButtonFromIDs("GameAds", "MainWin", "Back", false);
                // When there is no dedicated back button, the window's hide button takes its
                // place. Only if that is also missing is an error logged.
                if (_backButtonp == null)
                {
                    Window window = _mwin.GetWindowFromIDs("GameAds", "MainWin", true);
                    if (window != null)
                    {
                        _backButtonp = window.GetHideButton();
                    }
                    if (_backButtonp == null)
                    {
                        Log.Error("No back button");
                    }
                }
                if (Platform.IsMobile())
                {
                    // Tablets and portrait phones have a GetApp button in the layout. Landscape
                    // phones use the window's extra button instead, and the field stays null if
                    // there is no window.
                    if ((!Platform.IsPhone()) || _program.IsOrientationPortraitOrPortraitUpsideDown())
                    {
                        _getAppButtonp = _mwin.GetButtonFromIDs("GameAds", "MainWin", "GetApp");
                    }
                    else
                    {
                        Window window = _mwin.GetWindowFromIDs("GameAds", "MainWin", true);
                        _getAppButtonp = null;
                        if (window != null)
                        {
                            _getAppButtonp = window.GetExtraButton();
                        }
                    }
                }
                if (_backButtonp != null)
                {
                    // Escape then acts like pressing back.
                    _backButtonp.SetEscapeButtonForParentWindow();
                }
            }
            else
            {
                if (Platform.IsDesktop())
                {
                    _exitButtonp = _mwin.GetButtonFromIDs("GameAds", "MainWin", "Exit");
                    // On the first show the exit button is disabled and TickCB counts three
                    // seconds before enabling it.
                    if (!_shown)
                    {
                        _exitStartTime = _program._currentTime;
                        if (_exitButtonp != null)
                        {
                            _exitButtonp.Disable();
                        }
                    }
                    else
                    {
                        // Later shows backdate the start by three seconds, so the next tick
                        // enables exit at once.
                        _exitStartTime = _program._currentTime - 3;
                    }
                }
            }

            _throbButton = false;

            if (Platform.IsDesktop())
            {
                _tellFriendButtonp = _mwin.GetButtonFromIDs("GameAds", "MainWin", "TellAFriend", false);

                _downloadButtonp = _mwin.GetButtonFromIDs("GameAds", "MainWin", "Download", false);
                if (_downloadButtonp == null)
                {
                    _downloadButtonp = _mwin.GetButtonFromIDs("GameAds", "MainWin", "HomePage");
                }
                if (_downloadButtonp != null)
                {
                    // The button's original text colour is captured only once, before any ad has
                    // had a chance to change it.
                    if (!_downloadButtonColSet)
                    {
                        _downloadButtonCol.CopyFrom(_downloadButtonp._textColour);
                        _downloadButtonColSet = true;
                    }

                    // The label follows the ad type in this order, falling back to the home-page
                    // label.
                    if (_gameAds.IsCurrentAdAnIOSApp())
                    {
                        _downloadButtonp.SetText(Languages.LSE("GameAds_AppStore", "App Store"));
                    }
                    else if (_gameAds.IsCurrentAdAnAndroidApp())
                    {
                        _downloadButtonp.SetText(Languages.LSE("GameAds_PlayStore", "Play Store"));
                    }
                    else if (_gameAds.IsCurrentAdAnXboxApp())
                    {
                        _downloadButtonp.SetText(Languages.LSE("GameAds_XboxStore", "Xbox Store"));
                    }
                    else if (_gameAds.IsCurrentAdAnAllInOneAd())
                    {
                        _downloadButtonp.SetText(Languages.LSE("GameAds_GetApp", "Get App!"));
                    }
                    else
                    {
                        _downloadButtonp.SetText(Languages.LSE("Startup_HomePage", "Home Page"));
                    }
                }

                if (_downloadButtonp != null)
                {
                    _downloadButtonp.SetTransparency(1);
                }
            }

            // Desktop ads with no second picture file switch to the single centre slot. The first
            // texture is shown there, and the two-picture slots and their backgrounds are hidden.
            if (Platform.IsDesktop() && filenames.Pic2.IsEmpty())
            {
                if (_picCenButton == null)
                {
                    Log.Error("No center pic button");
                }

                if (_pic1BgButton != null)
                {
                    _pic1BgButton.Hide();
                }

                if (_pic1Button != null)
                {
                    _pic1Button.Hide();
                }

                if (_pic2BgButton != null)
                {
                    _pic2BgButton.Hide();
                }

                if (_pic2Button != null)
                {
                    _pic2Button.Hide();
                }

                if (_picCenButton != null)
                {
                    _picCenButton.Show();
                }

                if (_picCenBgButton != null)
                {
                    _picCenBgButton.Show();
                }

                if ((tex != null) && tex.IsOk() && (_picCenButton != null))
                {
                    _picCenButton.SetBackTexButToCustomTexP(tex);
                }
            }

            // Set after the exit-timer step, so that only the very first StartingCB gets the
            // disabled countdown.
            _shown = true;

            if (Platform.IsDesktop() && !_showBottomText)
            {
                b = _mwin.GetButtonFromIDs("GameAds", "MainWin", "NoteText", false);
                if (b != null)
                {
                    b.Hide();
                }
            }

            // Decided only once: the hint is queued when more than one ad is included, and never
            // shown otherwise.
            if (_swipeShown == -1)
            {
                if (_gameAds.GetNumAdsIncluded() > 1)
                {
                    _swipeShown = 1;
                }
                else
                {
                    _swipeShown = 0;
                }
            }

            if (Platform.IsMobile())
            {
                // With more than one ad, the picture area becomes the swipe region. On tablets and
                // portrait phones it is widened to span x 0 to 640. With one ad the scroller is
                // switched off, so no swipe can change the ad.
                if ((_pic1Button != null) && (_gameAds.GetNumAdsIncluded() > 1))
                {
                    Dimension area = _pic1Button.GetActualAreaCopy();

                    if (Platform.IsTablet() || _program.IsOrientationPortraitOrPortraitUpsideDown())
                    {
                        area.X = 0;
                        area.W = 640;
                    }

                    _scroller.TurnOn(area, true, true, 0.0f, -320, 320, 1.0f, 0.0f, true);
                }
                else
                {
                    _scroller.TurnOff();
                }
            }

            // The array order fixes each slot's index into _saveButtonAreas, so it must stay the
            // same in both loops below.
            Button[] buts = { _pic1BgButton, _pic1Button, _pic2BgButton, _pic2Button, _picCenBgButton, _picCenButton };

            Program.Layout layout = _program.GetCurrentLayout();

            for (int i = 0; i < 6; i++)
            {
                // The first shown size of each slot in each layout is kept as a base. Because
                // SetOrigArea below overwrites the button's area, scaling from this base stops
                // ratios compounding when the user moves between ads.
                if ((_saveButtonAreas[(int)layout * 6 + i].W == 0) && (buts[i] != null) && (buts[i].IsShown()))
                {
                    _saveButtonAreas[(int)layout * 6 + i] = buts[i].GetOrigAreaCopy();
                }
            }

            float xExtra = 1;
            float yExtra = 1;
            // Only positive ratios other than 1 change the scale. Zero or negative ratios leave
            // the factor at 1.
            if ((filenames.XRatio != 1) && (filenames.XRatio > 0))
            {
                xExtra *= filenames.XRatio;
            }
            if ((filenames.YRatio != 1) && (filenames.YRatio > 0))
            {
                yExtra *= filenames.YRatio;
            }

            for (int i = 0; i < 6; i++)
            {
                if ((buts[i] != null) && (buts[i].IsShown()))
                {
                    Dimension dim = buts[i].GetOrigAreaCopy();

                    // The button keeps its centre while taking the scaled base size. For example,
                    // an area at X 100 with W 200 has its centre at 200; with a saved W of 200 and
                    // an XRatio of 1.5 the new W is 300 and X becomes 50.
                    float midx = (dim.X + (dim.W / 2));
                    float midy = (dim.Y + (dim.H / 2));

                    dim.W = _saveButtonAreas[(int)layout * 6 + i].W * xExtra;
                    dim.H = _saveButtonAreas[(int)layout * 6 + i].H * yExtra;
                    dim.X = midx - (dim.W / 2);
                    dim.Y = midy - (dim.H / 2);

                    buts[i].SetOrigArea(dim);
                }
            }

            // For ads flagged as transparent, the background behind each visible picture is
            // hidden.
            if (vars.HasTransparency)
            {
                if ((_pic1BgButton != null) && (_pic1Button != null) && _pic1Button.IsShown())
                {
                    _pic1BgButton.Hide();
                }

                if ((_pic2BgButton != null) && (_pic2Button != null) && _pic2Button.IsShown())
                {
                    _pic2BgButton.Hide();
                }

                if ((_picCenBgButton != null) && (_picCenButton != null) && _picCenButton.IsShown())
                {
                    _picCenBgButton.Hide();
                }
            }

            // With one ad or none, previous and next are hidden. On desktop the download and
            // tell-a-friend buttons are centred as a pair, but only when both are shown.
            if (_gameAds.GetNumAdsIncluded() <= 1)
            {
                if (_prevButtonp != null)
                {
                    _prevButtonp.Hide();
                }
                if (_nextButtonp != null)
                {
                    _nextButtonp.Hide();
                }

                if (Platform.IsDesktop())
                {
                    if ((_downloadButtonp != null) && _downloadButtonp.IsShown())
                    {
                        if ((_tellFriendButtonp != null) && _tellFriendButtonp.IsShown())
                        {
                            _mainWinWindow.CenterGroupOfButtons(new Button[2] { _downloadButtonp, _tellFriendButtonp }, true, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Per-frame update. A deferred button press takes the whole tick; otherwise the exit
        /// timer, ticker, swipe check and pulse run in that order.
        /// </summary>
        public override void TickCB()
        {
            if (_buttonCallback != null)
            {
                // The field is cleared before processing, so a handler that records a new press,
                // or leaves the screen, is not run twice.
                Button button = _buttonCallback;
                _buttonCallback = null;
                ProcessButtonCallback(button);
                return;
            }

            if (!_useBrowseStyle)
            {
                if (_exitButtonp != null)
                {
                    // Once three seconds have passed, every tick returns here. The later steps
                    // therefore run only before that point, or when there is no exit button.
                    if ((_program._currentTime - _exitStartTime) >= 3)
                    {
                        if (!_exitButtonp.IsEnabled())
                        {
                            if (Languages.TokenExists("Common_ButtonExit"))
                            {
                                _exitButtonp.SetTextLanguageToken("Common_ButtonExit");
                            }
                            else
                            {
                                _exitButtonp.SetText("Exit");
                            }
                            _exitButtonp.Enable();
                        }
                        return;
                    }
                    else
                    {
                        // The countdown shows whole seconds left. For example, after 1.4 seconds i
                        // is 1 and the label reads "Exit (2)".
                        int i = (int)(_program._currentTime - _exitStartTime);

                        if (Languages.TokenExists("Common_ButtonExit"))
                        {
                            _exitButtonp.Text = Languages.LS("Common_ButtonExit")?.Text + " (" + (3 - i) + ")";
                        }
                        else
                        {
                            _exitButtonp.Text = "Exit (" + (3 - i) + ")";
                        }
                    }
                }
            }

            if (Platform.IsMobile() && Platform.IsPhone())
            {
                if (_descButton != null)
                {
                    // Nothing moves until RenderScrollingText has measured a positive width.
                    // Portrait moves at the full speed constant scaled by _fpsInverse, landscape
                    // at three quarters of it.
                    if (_scrollTextWidth > 0)
                    {
                        if (_program.IsOrientationPortraitOrPortraitUpsideDown())
                        {
                            _scrollTextPos -= GAME_ADS_SCROLL_TEXT_SPEED * _program._fpsInverse;
                        }
                        else
                        {
                            _scrollTextPos -= ((float)GAME_ADS_SCROLL_TEXT_SPEED * 0.75f) * _program._fpsInverse;
                        }

                        // Once the whole text has moved past its own width to the left of x 0, it
                        // restarts from x 960.
                        if (_scrollTextPos < -_scrollTextWidth)
                        {
                            _scrollTextPos = 960;
                        }
                    }
                }
            }

            if (Platform.IsMobile() && _scroller.IsOn())
            {
                _scroller.Tick();

                float xPos = _scroller.GetCurrentXPos();

                // A scroller position beyond ±0.05 counts as a swipe: negative goes to the
                // previous ad, positive to the next. The scroller is turned off first, and
                // StartingCB turns it back on if the new ad still has neighbours.
                if (xPos < -0.05f)
                {
                    _scroller.TurnOff();
                    PrevCB();
                    return;
                }
                else if (xPos > 0.05f)
                {
                    _scroller.TurnOff();
                    NextCB();
                    return;
                }
            }

            if ((_downloadButtonp != null) && _downloadButtonp.IsShown())
            {
                if (_throbButton)
                {
                    // The pulse scales ThrobEffect's value by 0.3 and offsets it by 0.7, advancing
                    // _throbAng at four times the per-frame step.
                    float t = Misc.ThrobEffect(ref _throbAng, _program._fpsInverse * 4) * 0.3f + 0.7f;

                    _downloadButtonp.SetTransparency(t);
                }
            }
        }

        /// <summary>
        /// Only records the press and reports it handled. The action runs from the next TickCB, and
        /// if several presses arrive before a tick, only the last is kept.
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            if (b == null)
                return false;
            _buttonCallback = b;
            return true;
        }

        /// <summary>
        /// Matches the button against the stored references in turn. Null references match nothing,
        /// because a null b is never stored. Returns false for buttons this screen does not handle.
        /// </summary>
        public bool ProcessButtonCallback(Button b)
        {
            if (_gameAds == null)
            {
                Log.ErrorNotSetup();
                return false;
            }

            if (b == _prevButtonp)
            {
                PrevCB();
            }
            else if (b == _nextButtonp)
            {
                NextCB();
            }
            else if (b == _backButtonp)
            {
                BackCB();
            }
            else if (b == _getAppButtonp)
            {
                GetAppCB();
            }
            else if (b == _exitButtonp)
            {
                ExitCB();
            }
            else if (b == _tellFriendButtonp)
            {
                _gameAds.TellAFriendCB(_mwin);
            }
            else if (_prevButtonp?.GetWindow() != null)
            {
                if ((b != null) && (b == _prevButtonp.GetWindow().GetHideButton()))
                {
                    BackCB();
                }
                else
                {
                    return false;
                }
            }
            else
                return false;
            return true;
        }

        /// <summary>
        /// Draws the swipe hint only on mobile and only at the stage after the main window, so it
        /// appears above the screen's buttons.
        /// </summary>
        public override void RenderCB(RenderStage renderStage)
        {
            if (!Platform.IsMobile())
                return;

            if (renderStage != RenderStage.PostMWin)
                return;

            if (_swipeShown > 0)
            {
                Font font = _mwin.GetFonts().GetUserFont("Main", true);
                // Without the font the hint is reset to undecided, and the next StartingCB decides
                // it again.
                if (font == null)
                {
                    _swipeShown = -1;
                    return;
                }

                // Hint sequence: state 1 schedules a 0.5 second wait, state 2 waits, and state 3
                // fades in at twice _fpsInverse per frame, capped after one second. State 4 holds
                // for 1.5 seconds, state 5 fades out, and state 0 ends the hint.
                switch (_swipeShown)
                {
                    case 1:
                        _swipeTime = _program._currentTime + 0.5;
                        _swipeAlpha = 0;
                        _swipeShown++;
                        break;
                    case 2:
                        if (_program._currentTime >= _swipeTime)
                        {
                            _swipeTime = _program._currentTime + 1.0;
                            _swipeShown++;
                        }
                        break;
                    case 3:
                        _swipeAlpha += 2 * _program._fpsInverse;
                        if ((_swipeAlpha >= 1) || (_program._currentTime > _swipeTime))
                        {
                            _swipeAlpha = 1;
                            _swipeTime = _program._currentTime + 1.5;
                            _swipeShown++;
                        }
                        break;
                    case 4:
                        if (_program._currentTime >= _swipeTime)
                        {
                            _swipeShown++;
                        }
                        break;
                    case 5:
                        _swipeAlpha -= 2 * _program._fpsInverse;
                        if (_swipeAlpha <= 0)
                        {
                            _swipeAlpha = 0;
                            _swipeShown = 0;
                        }
                        break;
                    default:
                        break;
                }

                // Each prepare reports whether it changed state, and only those changes are undone
                // after drawing.
                bool rotate = _program._graphics.PrepareFor2DWithOrientationIfNeeded();
                bool restore;
                font.PrepareForDrawingWithOrientationIfNeeded(1, out restore);

                // One text scale per layout, indexed by the layout's integer value, so it covers
                // the same five layouts as _saveButtonAreas.
                Vector2[] arr = { new Vector2(1, 1), new Vector2(6, 4), new Vector2(5, 5), new Vector2(3, 1.5f), new Vector2(2, 2) };

                font.SetScale(arr[(int)_program.GetCurrentLayout()]);

                font.SetColour(0, 0, 0, _swipeAlpha);
                TextContainer tc = new TextContainer("<-- SWIPE -->");
                // A black copy offset by 3 in both directions is drawn first as a shadow under the
                // white text. Both share the current fade alpha.
                font.DrawStringAlign(320 + 3, 240 + 3, tc);
                font.SetColour(1, 1, 1, _swipeAlpha);
                font.DrawStringAlign(320, 240, tc);

                if (restore)
                {
                    font.RestoreAfterDrawingIfNeeded();
                }

                if (rotate)
                {
                    _program._graphics.RestoreAfter2D();
                }
            }
        }

        public delegate void OnDoneDelegate();

        /// <summary>
        /// Must be called before StartingCB, which reads the flag to decide which navigation
        /// buttons to look up.
        /// </summary>
        public void UseBrowseStyle()
        {
            _useBrowseStyle = true;
        }

        public void SetDoneCB(OnDoneDelegate cb)
        {
            _doneCb = cb;
        }

        /// <summary>
        /// A null argument leaves the current setting as it is.
        /// </summary>
        public void CustomiseAppearence(bool? showBottomText)
        {
            if (showBottomText != null)
            {
                _showBottomText = (bool)showBottomText;
            }
        }

        /// <summary>
        /// Always destroys first, so the old textures are released before new ones are built.
        /// Returns true when no GameAds is set, otherwise whatever GameAds reports.
        /// </summary>
        public bool CreateGraphics()
        {
            DestroyGraphics();

            return ((_gameAds == null) || _gameAds.CreateGraphics(false));
        }

        /// <summary>
        /// Detaches the picture textures from the buttons before GameAds frees them. The second
        /// slot is only cleared on platforms other than mobile.
        /// </summary>
        public void DestroyGraphics()
        {
            Button button = _mwin.GetButtonFromIDs("GameAds", "MainWin", "Pic1");
            if (button != null)
            {
                button.SetBackTexButToCustomTexP(null);
            }

            if (!Platform.IsMobile())
            {
                button = _mwin.GetButtonFromIDs("GameAds", "MainWin", "Pic2");
                if (button != null)
                {
                    button.SetBackTexButToCustomTexP(null);
                }
            }

            if (_gameAds != null)
            {
                _gameAds.DestroyGraphics();
            }
        }

        /// <summary>
        /// Extra render callback for the phone description button. Draws the ticker left-aligned at
        /// _scrollTextPos, vertically centred in the button's area.
        /// </summary>
        public void RenderScrollingText(Button button, in Dimension area, Engine.GUI.Textures.State state, int userData)
        {
            if ((!Platform.IsMobile()) || (!Platform.IsPhone()))
            {
                return;
            }

            if (button == null)
            {
                return;
            }

            Font font = button.GetTextFont();
            if (font == null)
            {
                return;
            }

            // Width is measured lazily with the button's own font. It stays cached until
            // StartingCB resets it to 0, so a zero result is measured again on each draw.
            if (_scrollTextWidth == 0)
            {
                _scrollTextWidth = font.GetStringWidth(_scrollText);
            }

            if (_scrollTextWidth <= 0)
            {
                return;
            }

            font.DrawStringAlign(_scrollTextPos,
                area.Y + area.H / 2,
                Engine.Font.TextAlign.Left,
                Engine.Font.VertTextAlign.Center,
                new TextContainer(_scrollText));
        }

        public void ExitCB()
        {
            Misc.CloseProgram(_program);
        }

        public void PrevCB()
        {
            // PrevCB and NextCB share the same order: release graphics, step the ad index, then
            // rebuild the screen through StartingCB.
            if (_gameAds == null)
            {
                Log.ErrorNotSetup();
                return;
            }

            DestroyGraphics();

            _gameAds.GoToPrevAdNum();

            StartingCB(null);
        }

        public void NextCB()
        {
            if (_gameAds == null)
            {
                Log.ErrorNotSetup();
                return;
            }

            DestroyGraphics();

            _gameAds.GoToNextAdNum();

            StartingCB(null);
        }

        /// <summary>
        /// The flags force a branch whatever the current ad type is, which lets the all-in-one
        /// chooser reuse these messages. If neither the flags nor the ad type match, an error is
        /// logged and no popup appears.
        /// </summary>
        private void ShowSearchAppStorePopupCB(MWin mwin, bool useIPhone = false, bool useIPad = false, bool useAndroid = false)
        {
            if ((_gameAds == null) || (mwin == null) || (!mwin.IsOn()))
            {
                Log.ErrorNotSetup();
                return;
            }

            if (_gameAds.IsCurrentAdAnIPhoneApp() || useIPhone)
            {
                mwin.PopupMessage("Search the App Store on your iPhone for \"TelriLia\" to find the app.");
                return;
            }
            else if (_gameAds.IsCurrentAdAnIPadApp() || useIPad)
            {
                mwin.PopupMessage("Search the App Store on your iPad for \"TelriLia\" to find the app.");
                return;
            }
            else if (_gameAds.IsCurrentAdAnAndroidApp() || useAndroid)
            {
                mwin.PopupMessage("Search Google Play on your Android phone\nor tablet for \"TelriLia\" to find the app.");
                return;
            }
            else if (_gameAds.IsCurrentAdAnXboxApp())
            {
                mwin.PopupMessage("Search the Xbox Store for \"TelriLia\" to find the app.");
                return;
            }

            Log.ErrorNotImplemented();
        }

        private void ShowAllInOnePopupCB(MWin mwin)
        {
            if ((_gameAds == null) || (mwin == null) || (!mwin.IsOn()))
            {
                Log.ErrorNotSetup();
                return;
            }

            // 1 when the ad has a desktop Linux set, otherwise 0. It adds one row, and all later
            // row indices shift by that amount.
            sbyte hasLinux = _gameAds.DoesSetExistForCurrentAd(GameAds.Set.DesktopLinux) ? (sbyte)1 : (sbyte)0;
            float height = mwin.GetLayoutSettings().DefaultButtonH;

            if (Platform.IsDesktop())
            {
                height *= 1.5f;
            }
            // The window fits one row per entry plus 20. For example, on desktop with
            // DefaultButtonH 40 and the extra row, the height is 60 * 6 + 20 = 380.
            float windowheight = (height * (5 + hasLinux)) + 20;

            // The selection holder is created once and reused across popups, so the last choice is
            // kept.
            if (_multiPanelSelVal == null)
            {
                _multiPanelSelVal = new IntHolder(0);
            }

            mwin.PopupPanel(null, null, 5 + hasLinux, 5 + hasLinux, Platform.IsDesktop() ? 200 : 300, windowheight, (x, button) =>
                            {
                                // Rows 0 and 1, and row 2 when hasLinux is 1, are desktop entries.
                                // The three mobile entries follow, with indices shifted by
                                // hasLinux.
                                if (x == 0)
                                {
                                    return "Mac OS X";
                                }
                                else if (x == 1)
                                {
                                    return "Windows";
                                }
                                else if ((hasLinux == 1) && (x == 2))
                                {
                                    return "Linux";
                                }
                                else if (x == 2 + hasLinux)
                                {
                                    return "iPhone";
                                }
                                else if (x == 3 + hasLinux)
                                {
                                    return "iPad";
                                }
                                else if (x == 4 + hasLinux)
                                {
                                    return "Android";
                                }
                                return null;
                            }, false, false, _multiPanelSelVal, r =>
            {
                mwin.PopupTurnOff();

                // Desktop rows open the home page when running on desktop, and show a go-online
                // message elsewhere. The first two mobile rows reuse the search popups by forcing
                // a flag.
                if ((_multiPanelSelVal.Value == 0) || (_multiPanelSelVal.Value == 1) || ((hasLinux == 1) && (_multiPanelSelVal.Value == 2)))
                {
                    if (Platform.IsDesktop())
                    {
                        _gameAds.HomePageCB();
                    }
                    else
                    {
                        mwin.PopupMessage("Go online to  TelriLia.com  on your computer to download the app.");
                    }
                }
                else if (_multiPanelSelVal.Value == 2 + hasLinux)
                {
                    ShowSearchAppStorePopupCB(mwin, true, false, false);
                }
                else if (_multiPanelSelVal.Value == 3 + hasLinux)
                {
                    ShowSearchAppStorePopupCB(mwin, false, true, false);
                }
                else if (Platform.IsAndroid() && _gameAds.GetAndroidStoreIdForCurrentAd(true, true).HasContent())
                {
                    _gameAds.OpenAndroidAppOnAppStoreForCurrentAd(true, true);
                }
                else
                {
                    ShowSearchAppStorePopupCB(mwin, false, false, true);
                }
            },
            null, null);
        }

        public void GetAppCB()
        {
            if (_gameAds == null)
            {
                Log.ErrorNotSetup();
                return;
            }

            // On Android the store is opened directly if possible. Only when that call returns
            // false does the method go on to the message chain.
            if (Platform.IsAndroid())
            {
                if (_gameAds.OpenAndroidAppOnAppStoreForCurrentAd())
                {
                    return;
                }
            }

            if (_gameAds.IsCurrentAdAnIPhoneApp())
            {
                _mwin.PopupMessage("Search for \"telrilia\" (one word) in the App Store on your iPhone to get the app.");
            }
            else if (_gameAds.IsCurrentAdAnIPadApp())
            {
                _mwin.PopupMessage("Search for \"telrilia\" (one word) in the App Store on your iPad to get the app.");
            }
            else if (_gameAds.IsCurrentAdAnAndroidApp())
            {
                _mwin.PopupMessage("Search for \"telrilia\" (one word) in the Play Store on your phone or tablet to get the app.");
            }
            else if (_gameAds.IsCurrentAdAnXboxApp())
            {
                _mwin.PopupMessage("Search for \"telrilia\" (one word) in the Xbox Store to get the app.");
            }
            else if (_gameAds.IsCurrentAdAnAllInOneAd())
            {
                ShowAllInOnePopupCB(_mwin);
            }
            else
            {
                _mwin.PopupMessage("Go online to  TelriLia.com  on your computer to download the app.");
            }
        }

        /// <summary>
        /// Swipe input reaches the scroller only while it is on and no popup is showing, so swipes
        /// over a popup do not change the ad.
        /// </summary>
        public bool Input(InputEvent e)
        {
            if (_scroller.IsOn())
            {
                if ((_mwin == null) || (!_mwin.IsOn()) || (!_mwin.PopupIsOn()))
                {
                    return _scroller.Input(e);
                }
            }

            return false;
        }

        public void BackCB()
        {
            // This must be the first thing done to prevent repeated button presses.
            _exitButtonp = null;
            _prevButtonp = null;
            _nextButtonp = null;
            _backButtonp = null;
            _downloadButtonp = null;
            _pic1BgButton = null;
            _pic1Button = null;
            _pic2BgButton = null;
            _pic2Button = null;
            _picCenButton = null;
            _picCenBgButton = null;
            _descButton = null;
            _getAppButtonp = null;

            // Leaving the screen comes before the done callback. The callback is cleared after it
            // runs, so it fires at most once per SetDoneCB.
            _mwin.GoBackToPreviousScreen();

            if (_doneCb != null)
            {
                _doneCb();
                _doneCb = null;
            }
        }

        private GameAds _gameAds = null;
        private bool _useBrowseStyle = false;

        private OnDoneDelegate _doneCb = null;

        /// <summary>
        /// Time of the first show, which drives the three-second exit countdown in TickCB.
        /// </summary>
        private double _exitStartTime = 0;

        private bool _showBottomText = true;

        private Button _exitButtonp = null;
        private Button _prevButtonp = null;
        private Button _nextButtonp = null;
        private Button _backButtonp = null;
        private Button _tellFriendButtonp = null;
        private Button _downloadButtonp = null;
        private Button _pic1BgButton = null;
        private Button _pic1Button = null;
        private Button _pic2BgButton = null;
        private Button _pic2Button = null;
        private Button _picCenButton = null;
        private Button _picCenBgButton = null;
        private Button _descButton = null;

        /// <summary>
        /// False until the first StartingCB finishes. Only that first show gets the disabled exit
        /// countdown.
        /// </summary>
        private bool _shown = false;

        /// <summary>
        /// The download button's original text colour, captured once, as marked by
        /// _downloadButtonColSet.
        /// </summary>
        private ColourRGBA _downloadButtonCol;
        private bool _downloadButtonColSet = false;

        private Button _getAppButtonp = null;

        private Scroller _scroller = null;

        /// <summary>
        /// The press recorded by ButtonsCallback, waiting for the next TickCB.
        /// </summary>
        private Button _buttonCallback = null;

        private bool _throbButton = false;

        private Dimension[] _saveButtonAreas = null;


        /// <summary>
        /// Ticker state: the joined description, its measured width (0 means not measured yet) and
        /// the current left x.
        /// </summary>
        private string _scrollText = null;
        private float _scrollTextWidth = 0;
        private float _scrollTextPos;

        private const float GAME_ADS_SCROLL_TEXT_SPEED = 250;

        /// <summary>
        /// Swipe hint state: -1 undecided, 0 done or never shown, 1 to 5 the steps run in RenderCB.
        /// </summary>
        private sbyte _swipeShown = -1;
        private float _swipeAlpha = 0;
        private double _swipeTime = 0;

        private float _throbAng = 0;

        private DateTime _nextKeyPressTime = DateTime.MinValue;

        /// <summary>
        /// Holds the row chosen in the all-in-one popup and is read in its close handler.
        /// </summary>
        private IntHolder _multiPanelSelVal = null;
    }
}

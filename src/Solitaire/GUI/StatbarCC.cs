using System;
using Solitaire.Core;
using Engine;
using Engine.GUI;
using Microsoft.Xna.Framework.Graphics;
using BrasaRix;

namespace Solitaire.GUI
{
    /// <summary>
    /// Status bar for mobiles collection controller.
    /// </summary>
    public class StatbarCC : StatbarCollectionController
    {
        //Reference to game object.
        private SolGame _game;
        
        //For updating callbacks on buttons.
        public Collection _coll;
        /// <summary>
        /// _coll and _win stay null until StartingCB or UpdateCollectionVar finds the status bar.
        /// </summary>
        public Window _win;

        /// <summary>
        /// Constructor for StatbarCC class.
        /// </summary>
        /// <param name="game">Reference to game object.</param>
        /// <param name="screens">Screens collection reference.</param>
        public StatbarCC(SolGame game, Screens screens)
            : base(screens)
        {
            _game = game;
            _coll = null;
            _win = null;
        }

        /// <summary>
        /// Things to do when this collection controller is ticked.
        /// </summary>
        public override void TickCB()
        {
        }

        /// <summary>
        /// Callback function to get button messages for this collection.
        /// </summary>
        /// <param name="b">The button that is the source of the callback.</param>
        /// <param name="ci">Optional extra info for the callback.</param>
        /// <returns>True if button message has been handled.</returns>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            return false;
        }

        /// <summary>
        /// Method to do drawing to screen for this collection.
        /// </summary>
        /// <param name="renderStage">The active render stage.</param>
        public override void RenderCB(RenderStage renderStage)
        {
        }

        /// <summary>
        /// Things to do when the statbar screen is starting.
        /// </summary>
        /// <param name="extraData">Any extra data that should be used.</param>
        public override void StartingCB(Object extraData = null)
        {
            // The status bar exists only on mobile platforms.
            if (!Platform.IsMobile()) { Log.Error("Should not be called."); return; }

            if (!Log.CheckOk(_mainWinGameTimeButton != null, "Internal Error 1")) { return; }
            _win = _mainWinGameTimeButton.GetWindow();
            if (!Log.CheckOk(_win != null, "Internal Error 2")) { return; }
            _win.UseCallbacks();
            // The collection is the parent of the game time button's window. It is sized to its
            // first window and takes no input.
            _coll = _win._parent;
            if (!Log.CheckOk(_coll != null, "Internal Error 4")) { return; }
            _coll.SetOverallAreaToSizeOfFirstWindow();
            _coll.DisableInput();

            // _win is reassigned to the main window after the collection has been found through
            // the game time window.
            _win = _mainWinWindow;

            _win.UseWindowMarginsForCroppingButtons(false);
            if (_program.IsOrientationPortraitOrPortraitUpsideDown())
            {
                float height;
                float top;
                float barHeight;
                float textBottomMargin;
                float textRightMargin;
                float batteryHeight;
                float textSize;
                float textSpacing;
                if (Platform.IsPhone())
                {
                    // Phone sizes, with a 1-unit bar line above the text. Other devices use
                    // smaller values and no bar.
                    height = 23.0f;
                    top = 480.0f;

                    barHeight = 1.0f;
                    textBottomMargin = 19.0f;
                    textRightMargin = 2.0f;
                    batteryHeight = 18.0f; //Centering for battery icon.

                    textSize = 0.9f; textSpacing = 0.95f;
                }
                else
                {
                    height = 13.0f;
                    top = 481.0f;

                    barHeight = 0.0f;
                    textBottomMargin = 10.0f;
                    textRightMargin = 1.0f;
                    batteryHeight = 8.0f; //Centering for battery icon.

                    textSize = 0.9f; textSpacing = 0.95f;
                }
                float diff = height;

                // Height is scaled, and the text and battery offsets grow by the same absolute
                // amount. For example, height 23 at ratio 1.2 becomes 27.6, so margin 19 becomes
                // 23.6 and battery 18 becomes 22.6.
                float normalscale = _program._window._yNarrowscreenRatioForGUI;
                float origheight = height;
                height *= normalscale;
                textBottomMargin += (height - origheight); batteryHeight += (height - origheight);
                textSpacing *= normalscale;

                Dimension area = _win.GetOrigAreaCopy();
                // The window's bottom edge sits at top, so Y is top minus the scaled height.
                _win.SetOrigPos(area.X, top - height, area.W, height);

                area = _mainWinGameTimeButton.GetOrigAreaCopy();
                _mainWinGameTimeButton.SetOrigPos(area.X, barHeight, area.W, textBottomMargin);
                _mainWinGameTimeButton.SetTextScale(textSize, textSpacing);

                area = _mainWinClockText.GetOrigAreaCopy();
                _mainWinClockText.SetOrigPos(area.X, barHeight, area.W, textBottomMargin);
                _mainWinClockText.SetTextScale(textSize, textSpacing);

                area = _mainWinGameScoreButton.GetOrigAreaCopy();
                _mainWinGameScoreButton.SetOrigPos(area.X, barHeight, area.W, textBottomMargin);
                _mainWinGameScoreButton.SetTextScale(textSize, textSpacing);

                area = _mainWinBatteryText.GetOrigAreaCopy();
                _mainWinBatteryText.SetOrigPos(area.X, textRightMargin, area.W, batteryHeight);
                _mainWinBatteryText.SetTextScale(textSize, textSpacing);
            }

            UpdateGameTime(null);
            UpdateClock(_game.GetMisc().GetTimeStr());
            UpdateGameScore(_game.GetScores().GetGameScoreStr());

            // Battery text is cleared; the battery indicator is drawn by the Battery object
            // instead.
            _mainWinBatteryText.SetText((string)null);
            if (_game.GetBattery() != null) { _game.GetBattery().UpdateDetails(); }

            UpdateButtons();

            _game.GetViewport().Update();
        }

        /// <summary>
        /// Update the grouping buttons.
        /// </summary>
        public void UpdateButtons()
        {
            // When time, clock and score are all hidden, the status bar collection is removed and
            // the references cleared. This only happens when the collection is known and the main
            // window is on.
            if ((_coll != null) && (_mwin.IsOn()))
            {
                //If options changed, then delete.
                if ((!_game.GetUserOptions(false).Misc.ShowTime) &&
                    (!_game.GetUserOptions(false).Misc.ShowClock) &&
                    (!_game.GetUserOptions(false).Misc.ShowScore)
                    )
                {
                    _mwin.GetDesktop().RemoveCollection("Statbar");
                    Cleanup();
                    return;
                }
            }

            //For updating visual components.
            Window win;
            float overallBrightness = _game.GetScreens(false).GetDisplayCC().GetOverallBrightnessVarMobile();

            //Game Time button.
            if (_mainWinGameTimeButton != null) { win = _mainWinGameTimeButton.GetWindow(); }
            if (_mainWinGameTimeButton != null)
            {
                _mainWinGameTimeButton.Show(_game.GetUserOptions(false).Misc.ShowTime);
                _mainWinGameTimeButton.SetTransparency(_game.GetUserOptions(false).Misc.ScoreTimeBlend);
                _mainWinGameTimeButton.SetTextColour(overallBrightness, overallBrightness, overallBrightness, 1.0f);
            }

            //Clock button. No need to update text here as handled in click.
            if (_mainWinClockText != null)
            {
                //Adjust clock button based on whether there is now a battery displayed to the right.
                Dimension area = _mainWinClockText.GetOrigAreaCopy();

                // With a battery shown, the clock's right edge sits as far left of 320 as the
                // battery's left edge sits right of it. For example, battery X 340 and clock width
                // 60 give 320 - 60 - 20 = 240. Without a battery the clock is centered on 320.
                if (_game.GetUserOptions(false).Misc.ShowBatteryMobile) { area.X = (320.0f - area.W) - (_mainWinBatteryText.GetOrigAreaCopy().X - 320.0f); }
                else { area.X = 320.0f - area.W / 2.0f; }

                _mainWinClockText.SetOrigArea(area);

                _mainWinClockText.Show(_game.GetUserOptions(false).Misc.ShowClock);
                _mainWinClockText.SetTransparency(_game.GetUserOptions(false).Misc.ScoreTimeBlend);
                _mainWinClockText.SetTextColour(overallBrightness, overallBrightness, overallBrightness, 1.0f);
            }

            //Battery button. No need to update text here as handled in click.
            if (_mainWinBatteryText != null)
            {
                _mainWinBatteryText.SetTransparency(_game.GetUserOptions(false).Misc.ScoreTimeBlend);
                _mainWinBatteryText.SetTextColour(overallBrightness, overallBrightness, overallBrightness, 1.0f);

                UpdateBatteryPos();
            }

            //Game Score button. No need to update text here as handled in click.
            if (_mainWinGameScoreButton != null)
            {
                _mainWinGameScoreButton.Show(_game.GetUserOptions(false).Misc.ShowScore);
                _mainWinGameScoreButton.SetTransparency(_game.GetUserOptions(false).Misc.ScoreTimeBlend);
                _mainWinGameScoreButton.SetTextColour(overallBrightness, overallBrightness, overallBrightness, 1.0f);
            }

            //Assume all buttons in same window.
            if (_mainWinGameTimeButton != null) { win = _mainWinGameTimeButton.GetWindow(); }
        }

        /// <summary>
        /// Update the game time text button.
        /// </summary>
        /// <param name="text">The new text for the button.</param>
        public void UpdateGameTime(TextContainer text)
        {
            if (_mainWinGameTimeButton == null) { return; }
            // A button whose id is not "GameTime" is logged and the status bar references are
            // cleared.
            if (!_mainWinGameTimeButton._id.Is("GameTime")) { Log.Error("Problem with button"); Cleanup(); return; }
            _mainWinGameTimeButton.SetText(text);
        }

        /// <summary>
        /// Update the game time text button.
        /// </summary>
        /// <param name="str">New string value or no colour change.</param>
        /// <param name="col">New colour value or no colour change.</param>
        public void UpdateGameTime(TextContainer str, in ColourRGBA? col = null)
        {
            if (_mainWinGameTimeButton == null) { return; }
            if (!_mainWinGameTimeButton._id.Is("GameTime")) { Log.Error("Problem with button"); Cleanup(); return; }
            _mainWinGameTimeButton.SetText(str);
            if (col != null) { _mainWinGameTimeButton.SetTextColour(col); }
        }

        /// <summary>
        /// Update the clock text button.
        /// </summary>
        /// <param name="str">The new text for the button.</param>
        public void UpdateClock(TextContainer str)
        {
            if (_mainWinClockText == null) { return; }
            _mainWinClockText.SetText(str);
        }

        /// <summary>
        /// Update the clock text button.
        /// </summary>
        /// <param name="str">The new text for the button.</param>
        public void UpdateClockWithGameTime(TextContainer str)
        {
            if (_mainWinClockText == null) { return; }
            _mainWinClockText.SetText(str);
        }

        /// <summary>
        /// Update the game score text button.
        /// </summary>
        /// <param name="str">The new text for the button.</param>
        public void UpdateGameScore(TextContainer str)
        {
            if (_mainWinGameScoreButton == null) { return; }
            
            //Handle tutorials display differently.
            if (_game.GetTutorials().AreOn() || _game.GetGen().GenCurrent.Vars.TutorialGame)
            {
                _mainWinGameScoreButton.SetTextLanguageToken("Tutorial_ButtonTitleShortCaps");
                return;
            }
            
            _mainWinGameScoreButton.SetText(str);
        }

        /// <summary>
        /// Update the game score text button.
        /// </summary>
        /// <param name="str">New string value or no text change.</param>
        /// <param name="col">New colour value or no colour change.</param>
        public void UpdateGameScore(TextContainer str, in ColourRGBA? col = null)
        {
            if (_mainWinGameScoreButton == null) { return; }
            _mainWinGameScoreButton.SetText(str);
            if (col != null) { _mainWinGameScoreButton.SetTextColour(col); }
        }

        /// <summary>
        /// Update position of battery graphic if needed.
        /// </summary>
        public void UpdateBatteryPos()
        {
            if (_mainWinBatteryText == null) { return; }
            Battery bat = _game.GetBattery();
            if (bat == null) { return; }

            float overallBrightness = _game.GetScreens(false).GetDisplayCC().GetOverallBrightnessVarMobile();
            bat.SetColour(overallBrightness, overallBrightness, overallBrightness);
            bat.SetTransparency(_mainWinBatteryText.GetTransparency());
            
            // Indexed by the screen layout value cast to int, so each table needs an entry for
            // every layout value. Index 0 gives a zero size.
            float[] widthsPlus3 = { 0.0f, 52.0f, 40.0f, 35.0f, 28.0f };
            float[] heightsPlus3 = { 0.0f, 15.0f, 19.0f, 9.0f, 13.0f };
            float width = widthsPlus3[(int)_mwin.GetScreenLayout()]; 
            float centerX = width / 2.0f;
            float height = heightsPlus3[(int)_mwin.GetScreenLayout()];
            float centerY = height / 2.0f;

            Dimension area = _mainWinBatteryText.GetActualAreaCopy();
            if (!_game.GetUserOptions(false).Misc.ShowClock)
            {
                //Move to be more central since digital clock area not shown.
                area.X = 300.0f;
                area.W = 40.0f;
            }
            // The icon is centered in the area. For example, layout 1 (width 52) in area X 300, W
            // 40 gives X = 320 - 26 = 294.
            bat.SetRenderSettings(true, new Dimension
            {
                X = area.X + area.W / 2.0f - centerX,
                Y = area.Y + area.H / 2.0f - centerY,
                W = width,
                H = height
            });
        }

        /// <summary>
        /// Called from Battery class to ensure it draws its battery indicator.
        /// </summary>
        public void Render()
        {
            // The battery draws only when the battery option is on.
            if (_game.GetUserOptions(false).Misc.ShowBatteryMobile) { if (_game.GetBattery() != null) { _game.GetBattery().Render(); } }
        }

        /// <summary>
        /// Update the collection variable based on found values.
        /// </summary>
        public void UpdateCollectionVar()
        {
            // Both references are cleared first and set again only when the parent collection's id
            // is "Statbar".
            _coll = null;
            _win = null;

            if ((_mainWinGameTimeButton != null) && (_mainWinGameTimeButton.GetWindow() != null) &&
                (_mainWinGameTimeButton.GetWindow()._parent != null) && (_mainWinGameTimeButton.GetWindow()._parent._id.Is("Statbar")))
            {
                _win = _mainWinGameTimeButton.GetWindow();
                _coll = _win._parent;
            }
        }

        /// <summary>
        /// Destroy variables.
        /// </summary>
        public void Cleanup()
        {
            _coll = null;
            _win = null;
            // The controller registered with the screens also has its variables removed.
            _game.GetScreens(false).GetStatbarCC().RemoveVars();
        }
    }
}

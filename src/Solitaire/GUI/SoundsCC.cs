using System;
using System.Collections.Generic;
using Solitaire.Core;
using Engine;
using Engine.GUI;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using BrasaRix;

namespace Solitaire.GUI
{
    /// <summary>
    /// Game sounds collection controller.
    /// </summary>
    public class SoundsCC : SoundsCollectionController
    {
        //Reference to game object.
        private SolGame _game;

        //For applying user settings.
        private bool _goMusicWasOn;
        /// <summary>
        /// Last music volume seen by TickCB, so only later slider changes trigger a preview.
        /// </summary>
        private byte _goMusicVol;
        /// <summary>
        /// Time at which the music preview is stopped; null when no preview is pending.
        /// </summary>
        private DateTime? _stopMusicTime;

        /// <summary>
        /// MinValue means no card-volume drag has been seen yet; the first drag callback only arms
        /// the 0.1 second throttle and plays nothing.
        /// </summary>
        private DateTime _nextPlayTime = DateTime.MinValue;
        /// <summary>
        /// Starts at -1 so the first increment plays deal sound index 0.
        /// </summary>
        private int _playSoundNum = -1;

        //CONSTRUCTORS/DESTRUCTORS---------------------------------

        /// <summary>
        /// Constructor for SoundsCC class.
        /// </summary>
        /// <param name="game">Reference to game object.</param>
        /// <param name="mwin">Reference to Solitaire Engine.</param>
        /// <param name="screens">Screens collection reference.</param>
        public SoundsCC(SolGame game, MWin mwin, Screens screens)
            : base(mwin, screens)
        {
            _game = game;
            Log.Assert(_game != null, "No game.");
        }

        /// <summary>
        /// Things to do when the sounds screen is starting.
        /// </summary>
        /// <param name="extraData">Any extra data that should be used.</param>
        public override void StartingCB(Object extraData)
        {
            //Don't run if no Modules data.
            if ((_game.GetModules() == null) || (_game.GetModules().Resolution == null) || (_game.GetUserOptions(true) == null))
            {
                Log.ErrorNotSetup();
                return;
            }

            //If no sound stored, set all sounds to off.
            if (!_game.GetResolutionSettings().SoundOn)
            {
                // With program-level sound off, every sound level is forced to zero so sliders
                // read "Off" and each On flag matches its volume.
                _game.GetUserOptions(false).Sounds.CardSoundsOn = false;
                _game.GetUserOptions(false).Sounds.CardSoundsVol = 0.0f;
                _game.GetUserOptions(false).Sounds.ControllerSoundsOn = false;
                _game.GetUserOptions(false).Sounds.ControllerSoundsVol = 0.0f;
                _game.GetUserOptions(false).Sounds.AwardsSoundsOn = false;
                _game.GetUserOptions(false).Sounds.AwardsSoundsVol = 0.0f;
                _game.GetUserOptions(false).Sounds.MenuSoundsOn = false;
                _game.GetUserOptions(false).Sounds.MenuSoundsVol = 0.0f;
            }

            //If music set to be off in settings, default to off.
            if (!_game.GetResolutionSettings().MusicOn)
            {
                _game.GetUserOptions(false).Sounds.GameMusicOn = false;
                _game.GetUserOptions(false).Sounds.GameMusicVol100 = 0;
            }

            //For applying user settings.
            _goMusicWasOn = _game.GetUserOptions(false).Sounds.GameMusicOn;
            // Snapshot taken after the forced defaults above, so TickCB reacts only to changes
            // made while this screen is open.
            _goMusicVol = _game.GetUserOptions(false).Sounds.GameMusicVol100;

            //Apply a user setting change to the engine sound levels.
            if (_mainWinCardSoundsVolHScrollbar != null)
            {
                // Card, menu and award volumes are floats from 0.0 to 1.0, the range
                // GetLogVolumeDisplayText expects.
                _mainWinCardSoundsVolHScrollbar.UseLogScale(true, 1.0f);
                _mainWinCardSoundsVolHScrollbar.SetValues(0, 1.0f, 0, 0);
                _mainWinCardSoundsVolHScrollbar.SetPosAndUpdateCallback(_game.GetUserOptions(false).Sounds.CardSoundsVol, delegate (HorzScrollbar x)
                { _game.GetUserOptions(false).Sounds.CardSoundsVol = x.GetPosFloat(); });
            }

            //Apply a user setting change to the engine sound levels.
            if (_mainWinControllerSoundsVolHScrollbar != null)
            {
                _mainWinControllerSoundsVolHScrollbar.UseLogScale(true, 1.0f);
                _mainWinControllerSoundsVolHScrollbar.SetValues(0, 1.0f, 0, 0);
                _mainWinControllerSoundsVolHScrollbar.SetPosAndUpdateCallback(_game.GetUserOptions(false).Sounds.ControllerSoundsVol, delegate (HorzScrollbar x)
                { _game.GetUserOptions(false).Sounds.ControllerSoundsVol = x.GetPosFloat(); });
                
                //Hide for now until used in future.
                _mainWinControllerSoundsVolHScrollbar.Hide();
                if (_mainWinControllerSoundsTextText != null) { _mainWinControllerSoundsTextText.Hide(); }
            }

            //Apply a user setting change to the engine sound levels.
            if (_mainWinMenuSoundsVolHScrollbar != null)
            {
                _mainWinMenuSoundsVolHScrollbar.UseLogScale(true, 1.0f);
                _mainWinMenuSoundsVolHScrollbar.SetValues(0, 1.0f, 0, 0);
                _mainWinMenuSoundsVolHScrollbar.SetPosAndUpdateCallback(_game.GetUserOptions(false).Sounds.MenuSoundsVol, delegate (HorzScrollbar x)
                { _game.GetUserOptions(false).Sounds.MenuSoundsVol = x.GetPosFloat(); });
            }

            //Apply a user setting change to the engine sound levels.
            if (_mainWinAwardsSoundsVolHScrollbar != null)
            {
                _mainWinAwardsSoundsVolHScrollbar.UseLogScale(true, 1.0f);
                _mainWinAwardsSoundsVolHScrollbar.SetValues(0, 1.0f, 0, 0);
                _mainWinAwardsSoundsVolHScrollbar.SetPosAndUpdateCallback(_game.GetUserOptions(false).Sounds.AwardsSoundsVol, delegate (HorzScrollbar x)
                { _game.GetUserOptions(false).Sounds.AwardsSoundsVol = x.GetPosFloat(); });
            }
            
            //Apply a user setting change to the engine music levels.
            if (_mainWinEndGameMusicVolHScrollbar != null)
            {
                _mainWinEndGameMusicVolHScrollbar.UseLogScale(true, 1.0f);
                // Music volume is a byte from 0 to 100 rather than a 0.0 to 1.0 float, hence
                // GetPosByte in the callback.
                _mainWinEndGameMusicVolHScrollbar.SetValues(0, 100, 0, 0);
                _mainWinEndGameMusicVolHScrollbar.SetPosAndUpdateCallback(_game.GetUserOptions(false).Sounds.GameMusicVol100, delegate (HorzScrollbar x)
                { _game.GetUserOptions(false).Sounds.GameMusicVol100 = x.GetPosByte(); });
            }

            //Make graphic for this screen.
            CreateGraphics();

            //Update texts.
            CardSoundsCB(null);
            // Called with a null info so only the On flags, program settings and texts refresh,
            // with no preview sound.
            MenuSoundsCB(null);
            AwardsSoundsCB(null);
            EndGameMusicCB(null);

            //If mobile, arrange the buttons in a new way.
            if (Platform.IsMobile()) { ArrangeButtons(); }
        }

        /// <summary>
        /// A special call for laying the buttons out differently for mobiles (phones) that rotate.
        /// </summary>
        private void ArrangeButtons()
        {
            //If not a mobile platform, exit.
            if (!Platform.IsMobile()) { return; }
            //If not portrait screen orientation, exit.
            if (!_program.IsOrientationPortraitOrPortraitUpsideDown()) { return; }
            //Tablet size if too big to use alternate layout.
            if (Platform.IsTablet()) { return; }

            //Setup the buttons in bespoke positions.
            List<Window.ArrangeLine> lines1 = new List<Window.ArrangeLine>();
            lines1.Add(new Window.ArrangeLine(_mainWinCardSoundsTextText, _mainWinCardSoundsVolHScrollbar));
            lines1.Add(new Window.ArrangeLine());
            lines1.Add(new Window.ArrangeLine(_mainWinMenuSoundsTextText, _mainWinMenuSoundsVolHScrollbar));
            lines1.Add(new Window.ArrangeLine());
            lines1.Add(new Window.ArrangeLine(_mainWinEndGameMusicTextText, _mainWinEndGameMusicVolHScrollbar));
            lines1.Add(new Window.ArrangeLine());
            lines1.Add(new Window.ArrangeLine(_mainWinAwardsSoundsTextText, _mainWinAwardsSoundsVolHScrollbar));
            // The layout window is taken from the card scrollbar, so all arranged rows are
            // expected to share that window.
            Window win = _mainWinCardSoundsVolHScrollbar._window; if (win == null) { Log.ErrorInternalError(); return; }
            win.MakeFullScreen();
            win.ArrangeButtonsInLines(lines1);
        }

        //METHODS--------------------------------------------------

        /// <summary>
        /// Method to create needed graphic objects.
        /// </summary>
        /// <returns>True if no error occurs.</returns>
        public bool CreateGraphics()
        {
            return true;
        }

        /// <summary>
        /// Method to destroy created graphic objects.
        /// </summary>
        public void DestroyGraphics()
        {
        }
        
        /// <summary>
        /// Things to do when this collection controller is ticked.
        /// </summary>
        public override void TickCB()
        {
            if (_game.GetUserOptions(true) == null) { return; }

            //If music being turned off, stop it.
            bool newOn = _game.GetUserOptions(false).Sounds.GameMusicOn;
            byte newVol100 = _game.GetUserOptions(false).Sounds.GameMusicVol100;
            if (newOn != _goMusicWasOn)
            {
                // Turning music off stops it at once; turning it on starts nothing until the
                // volume changes.
                if (!newOn) { _game.GetSound().StopGameOverMusic(false); }
                _goMusicWasOn = newOn;
            }

            //Update game over music volume.
            if (newVol100 != _goMusicVol)
            {
                if (newOn)
                {
                    // Each volume change either starts the music or adjusts its volume, then moves
                    // the stop deadline to 2 seconds later. Continuous dragging keeps the preview
                    // playing until 2 seconds after the last change.
                    if (!_game.GetSound().IsGameOverMusicPlaying()) { _game.GetSound().PlayGameOverMusic(); }
                    else { _game.GetSound().UpdateGameOverMusicVolume(false); }
                    _stopMusicTime = DateTime.Now.AddSeconds(2); //2 seconds.
                }

                // Stored even when music is off, so switching it on later does not replay a stale
                // change.
                _goMusicVol = newVol100;
            }

            //Stop the music if started and the 2 second time limit is up.
            if ((_stopMusicTime != null) && (DateTime.Now >= _stopMusicTime.Value))
            {
                _game.GetSound().StopGameOverMusic(false);
                _stopMusicTime = null;
            }
        }

        /// <summary>
        /// Method to do drawing to screen for this collection.
        /// </summary>
        /// <param name="renderStage">The active render stage.</param>
        public override void RenderCB(RenderStage renderStage)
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
            if (b == _mainWinCardSoundsVolHScrollbar)           { CardSoundsCB(ci); return true; }
            else if (b == _mainWinMenuSoundsVolHScrollbar)      { MenuSoundsCB(ci); return true; }
            else if (b == _mainWinAwardsSoundsVolHScrollbar)    { AwardsSoundsCB(ci); return true; }
            else if (b == _mainWinEndGameMusicVolHScrollbar)    { EndGameMusicCB(ci); return true; }
            else if (_mainWinWindow != null && _mainWinWindow.IsButtonHideButton(b))    { DoneCB(true); return true; }

            //Button not handled.
            return false;
        }

        /// <summary>
        /// Things to do when the card sounds volume adjustment are changed.
        /// </summary>
        /// <param name="ci">Call info for what scrollbar has been used.</param>
        public void CardSoundsCB(Button.CallbackInfo ci)
        {
            // The On flag is derived only from the volume, so a slider at 0 means off.
            _game.GetUserOptions(false).Sounds.CardSoundsOn = (_game.GetUserOptions(false).Sounds.CardSoundsVol > 0.0f);
            //If sounds are being turned on for the program settings, ensure it's saved so game sounds can be used too.
            if (_game.GetUserOptions(false).Sounds.CardSoundsOn && (!_game.GetModules().Resolution.Settings.SoundOn))
            {
                // Turning any sound on while program-level sound is off sets, saves and reloads
                // the program sound settings. Without this the sounds would not be loaded.
                _game.GetResolutionSettings().SoundOn = true;
                _game.GetResolution(false).SaveSettings(false);
                _game.ReloadSounds();
            }

            //Set button text.
            _mainWinCardSoundsVolHScrollbar.SetText(GetLogVolumeDisplayText(_game.GetUserOptions(false).Sounds.CardSoundsVol));

            //If not an update from calling function, we are done.
            if (ci == null) { return; }

            //Ensure not playing sounds too fast.
            if (_nextPlayTime == DateTime.MinValue)
            {
                //First time, so update time to play next time one is allowed.
                _nextPlayTime = DateTime.Now.AddSeconds(0.1d);
                // The first drag callback returns without playing, so the first preview sound
                // comes on a later callback.
                return;
            }
            else
            {
                //Check time.
                if (DateTime.Now < _nextPlayTime) { return; }
            }

            //Play next card deal sound.
            _game.GetSound().UpdateCardSoundsVolume();
            // Cycles through the deal sounds. With 3 deals the sequence is 0, 1, 2, 0.
            _playSoundNum++; if (_playSoundNum >= SolSound.NUM_DEALS) { _playSoundNum = 0; }
            // At most one preview sound every 0.1 seconds, because later calls return until
            // _nextPlayTime.
            _game.GetSound().Play(SolSound.DEAL + _playSoundNum);

            //Update time to play next time one is allowed.
            _nextPlayTime = DateTime.Now.AddSeconds(0.1d);
        }
        /// <summary>
        /// Things to do when the menu sounds volume adjustment are changed.
        /// </summary>
        /// <param name="ci">Call info for what scrollbar has been used.</param>
        private void MenuSoundsCB(Button.CallbackInfo ci)
        {
            _game.GetUserOptions(false).Sounds.MenuSoundsOn = (_game.GetUserOptions(false).Sounds.MenuSoundsVol > 0.0f);
            //If sounds are being turned on for the program settings, ensure it's saved so game sounds can be used too.
            if (_game.GetUserOptions(false).Sounds.MenuSoundsOn && (!_game.GetModules().Resolution.Settings.SoundOn))
            {
                _game.GetResolutionSettings().SoundOn = true;
                _game.GetResolutionSettings().MenuSoundsOn = true;
                _game.GetResolutionSettings().MenuSoundsVolume = _game.GetUserOptions(false).Sounds.MenuSoundsVol;
                _game.GetResolution(false).SaveSettings(false);
                _game.ReloadSounds();
            }

            //Easy to forget, update resolution options in case they turn off the setting when storing settings.
            _game.GetResolutionSettings().MenuSoundsOn = _game.GetUserOptions(false).Sounds.MenuSoundsOn;
            _game.GetResolutionSettings().MenuSoundsVolume = _game.GetUserOptions(false).Sounds.MenuSoundsVol;

            //Set button text.
            _mainWinMenuSoundsVolHScrollbar.SetText(GetLogVolumeDisplayText(_game.GetUserOptions(false).Sounds.MenuSoundsVol));

            //If not an update from calling function, we are done.
            if (ci == null) { return; }

            //Ensure that the submenu sounds are set to be loaded.
            if (_game.GetUserOptions(false).Sounds.MenuSoundsOn)
            {
                // GUI sounds are loaded on demand when menu sounds go on and removed when they go
                // off.
                if (!_game.GetMWin(false).AreSoundsLoaded()) { _game.GetSound().LoadGUISounds(); }
                _game.GetMWin(false).SetSoundsVolume(_game.GetUserOptions(false).Sounds.MenuSoundsVol);
            }
            else
            {
                if (_game.GetMWin(false).AreSoundsLoaded()) { _game.GetMWin(false).RemoveSounds(); }
            }
        }
        /// <summary>
        /// Things to do when the awards sounds volume value is changed.
        /// </summary>
        /// <param name="ci">Call info for what scrollbar has been used.</param>
        private void AwardsSoundsCB(Button.CallbackInfo ci)
        {
            _game.GetUserOptions(false).Sounds.AwardsSoundsOn = (_game.GetUserOptions(false).Sounds.AwardsSoundsVol > 0.0f);
            //If sounds are being turned on for the program settings, ensure it's saved so game sounds can be used too.
            if (_game.GetUserOptions(false).Sounds.AwardsSoundsOn && (!_game.GetModules().Resolution.Settings.SoundOn))
            {
                _game.GetResolutionSettings().SoundOn = true;
                _game.GetResolution(false).SaveSettings(false);
                _game.ReloadSounds();
            }

            //Set button text.
            _mainWinAwardsSoundsVolHScrollbar.SetText(GetLogVolumeDisplayText(_game.GetUserOptions(false).Sounds.AwardsSoundsVol));

            //If not an update from calling function, we are done.
            if ((ci == null) || (ci.ScrollbarDragging)) { return; }

            //Ensure the awards sounds volume is refreshed
            _game.GetAwards().UpdateSoundVolume();
        }
        /// <summary>
        /// Convert a volume level from 0.0 to 1.0 to a text display string.
        /// </summary>
        /// <param name="volume">The volume level from 0.0 to 1.0 to convert to a display string.</param>
        /// <returns>The display string.</returns>
        private string GetLogVolumeDisplayText(float volume)
        {
            // An out-of-range value is logged but still formatted.
            if ((volume < 0.0f) || (volume > 1.0f)) { Log.ErrorBadParameters(); }
            if (volume <= 0.0f) { return "Off"; }
            // Tiny non-zero volumes show "1" rather than rounding to "0". For example 0.004 gives
            // "1" and 0.456 gives "46".
            if (volume <= 0.01f) { return "1"; }
            return (System.Math.Round(volume * 100.0f)).ToString();
        }
        /// <summary>
        /// Things to do when the end game music volume adjustment are changed.
        /// </summary>
        /// <param name="ci">Call info for what scrollbar has been used.</param>
        private void EndGameMusicCB(Button.CallbackInfo ci)
        {
            // A volume of 0 means music is off, and the text shows "Off".
            _game.GetUserOptions(false).Sounds.GameMusicOn = (_game.GetUserOptions(false).Sounds.GameMusicVol100 > 0);
            _mainWinEndGameMusicVolHScrollbar.SetText((_game.GetUserOptions(false).Sounds.GameMusicOn) ? (_game.GetUserOptions(false).Sounds.GameMusicVol100).ToString() : "Off");

            //If not an update from calling function, we are done.
            if (ci == null) { return; }

            //Ensure that game over music volume is refreshed
            _game.GetSound().UpdateGameOverMusicVolume(false); //So sample game over music can be played in a couple of seconds.
        }

        /// <summary>
        /// Things to do when options menu closing event received.
        /// </summary>
        /// <param name="fromBackButtonPress">If the call is from a back button press being received.</param>
        /// <param name="canLeaveScreenFromBackButtonPress">Returns true if going back from a back button press is allowed.</param>
        public void OptionsMenuClosingCB(bool fromBackButtonPress, out bool canLeaveScreenFromBackButtonPress)
        {
            // Leaving this screen by the back button is always allowed.
            canLeaveScreenFromBackButtonPress = true;  //This allows going back.
            DoneCB(false);
        }

        /// <summary>
        /// Method to simulate done button callback.
        /// </summary>
        /// <param name="full">If doing a full leave and not a minor pop up.</param>
        public void DoneCB(bool full)
        {
            //Apply new settings.
            _game.UpdateCardSoundsOnOrOff();
            // Settings are applied before the preview music is stopped. Clearing the deadline
            // keeps TickCB from stopping music started later.
            _game.GetSound().UpdateCardSoundsVolume();
            _game.GetSound().StopGameOverMusic(false);
            _stopMusicTime = null;
                                        
            // A partial close only applies the settings and stays off the options screen.
            if (!full) { return; }

            //Go back to options screen.
            _game.GetScreens(false).GetHelpCC().DoneCB();
        }
    }
}

using System;
using Solitaire.Core;
using Engine;
using Engine.GUI;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using BrasaRix;
using BrasaRix.Modules;

namespace Solitaire.GUI
{
    /// <summary>
    /// The Intro screen collection controller.
    /// </summary>
    public class IntroCC : IntroCollectionController
    {
        //Reference to game.
        private SolGame _game;

        //So the background can be cleared once.
        Viewport _viewport;
        /// <summary>
        /// Filled through ref by MainCC.SetupTitleTextButton.
        /// </summary>
        private Dimension? _titleArea;
        /// <summary>
        /// Makes the full display clear happen only on the first start of this screen.
        /// </summary>
        private bool _firstCall;

        /// <summary>
        /// Constructor for IntroCC object.
        /// </summary>
        /// <param name="game">Reference to game object.</param>
        /// <param name="screens">Screens collection reference.</param>
        public IntroCC(SolGame game, Screens screens) : base(screens)
        {
            _game = game;
            _firstCall = true;
        }

        /// <summary>
        /// Things to do when screen starts.
        /// </summary>
        /// <param name="extraData">Any extra data that should be used.</param>
        public override void StartingCB(Object extraData)
        {
            //Prepare graphics (if first time).
            CreateGraphics();

            //Set title location and class variable.
            MainCC.SetupTitleTextButton(_game, _mainWinSolTextPicButton, true, ref _titleArea);

            //Apply appropriate text to buttons.
            if (_mainWinPlayerChangeButton != null)
            {

                // Compact text (the name alone) is used on portrait phones, on portrait tablets
                // that show the DLC button, and on UWP. Otherwise the localized "Main_PlayerName"
                // string wraps the name.
                if ((Platform.IsTablet() && _program.IsOrientationPortraitOrPortraitUpsideDown() && (_mainWinDlcButton != null)) || (Platform.IsPhone() && _program.IsOrientationPortraitOrPortraitUpsideDown()) || Platform.IsUWP())
                {
                    _mainWinPlayerChangeButton.Text = _game.GetUser(false).GetNameForDisplay(true);
                    // The second text line is cleared in both layouts.
                    _mainWinPlayerChangeButton.SetText2((string)null);
                }
                else
                {
                    string str = Languages.GetStringFromTokenWithArg("Main_PlayerName", _game.GetUser(false).GetNameForDisplay(true));
                    _mainWinPlayerChangeButton.Text = str;
                    _mainWinPlayerChangeButton.SetText2((string)null);
                }
            }

            //Hide other games button for UWP platforms until Windows store allows this.
            if (Platform.IsUWP())
            {
                if (_mainWinOtherGamesButton != null) { _mainWinOtherGamesButton.Hide(); }
                if (!Platform.IsDesktop()) { Log.Error("Buttons not updated for hiding other games button."); }   //Hopefully the screen layout will be okay as long as displaying on desktop.
            }
            
            //Not needed if program doesn't support it.
            if (!_game.HasSharing()) { if (_mainWinShareButton != null) { _mainWinShareButton.Hide(); } }

            //Space the buttons out along vertical axis if needed.
            Button button = _mainWinPlayButton;
            // Walks the button chain from Play to Exit and keeps only shown buttons, so buttons
            // hidden above leave no gaps. This must run after those hides. If Exit is not in the
            // chain, the walk ends at the first null.
            List<Button> buttons = new List<Button>();
            while (button != null)
            {
                if (button.IsShown()) { buttons.Add(button); }
                if (button == _mainWinExitButton) { button = null; }
                else { button = button.GetNextButton(); }
            }
            // Spacing goes through the Options button's window, so it is skipped when that button
            // or its window is absent.
            if ((buttons.Count > 0) && (_mainWinOptionsButton != null) && (_mainWinOptionsButton.GetWindow() != null))
            { _mainWinOptionsButton.GetWindow().SpaceGroupOfButtons(buttons, false, true); }

            //Redraw whole screen on first call to same screen.
            _program._graphics.SetViewportFullScreen();

            //First call of tick to setup User text.
            _mainWinStatsBgText.Hide();
            // The stats background is hidden before the first tick sets up the title text.
            TickCB();

            //Testing for obfuscation.
            if (!Utilities.IsObfuscationPresentOrNotNeeded(true))
            {
                Button playbut = _mainWinPlayButton;
                if (playbut != null) { playbut.SetColour(Colour.Red); }
            }

            GameCC.UpdateViewportForButton(_game, _mainWinCardsText, ref _viewport);

            //Ensure background is cleared at least once.
            _game.GetCameras().SetView(10);
            _game.CameraChanged();
            // The display is cleared only once, after the camera view is set.
            if (_firstCall) { _program.ClearDisplay(); _firstCall = false; }
            
        }

        /// <summary>
        /// Method to create needed controls when screen is first setup.
        /// </summary>
        public void CreateGraphics()
        {
            // Graphics for this screen are owned by the users controller.
            _game.GetScreens(false).GetUserScreens().GetUsersCC().CreateGraphics();
        }

        /// <summary>
        /// Method to destroy created graphics controls when screens are shut off and game resources lost.
        /// </summary>
        public void DestroyGraphics()
        {
            _game.GetScreens(false).GetUserScreens().GetUsersCC().DestroyGraphics();
        }

        /// <summary>
        /// Callback function to get button messages for this collection.
        /// </summary>
        /// <param name="b">The button that is the source of the callback.</param>
        /// <param name="ci">Optional extra info for the callback.</param>
        /// <returns>True if button message has been handled.</returns>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            if (b == _mainWinPlayButton)                    { PlayCB(); return true; }
            else if(b == _mainWinPlayerChangeButton)        { PlayerChangeCB(); return true; }
            else if (b == _mainWinAboutButton)              { AboutCB(); return true; }
            else if (b == _mainWinOptionsButton)            { OptionsCB(); return true; }
            else if (b == _mainWinVideosButton)             { VideosCB(); return true; }
            else if (b == _mainWinAwardsButton)             { AwardsCB(); return true; }
            else if (b == _mainWinDlcButton)                { DlcCB(); return true; }
            else if (b == _mainWinSolTextPicButton)         { GoToTelriLiaCB(); return true; }
            else if (b == _mainWinTipsButton)               { TipsCB(); return true; }
            else if (b == _mainWinShareButton)              { ShareCB(); return true; }
            else if (b == _mainWinOtherGamesButton)         { GameAdsCB(); return true; }
            else if (b == _mainWinExitButton)               { ExitCB(); return true; }

            //Button not handled.
            return false;
        }

        /// <summary>
        /// Things to do when play button pressed.
        /// </summary>
        internal void PlayCB()
        {
            _game.GetScreens(false).GotoScreen(SolScreens.MainScreenId);
        }

        /// <summary>
        /// Things to do when player change button pressed.
        /// </summary>
        private void PlayerChangeCB()
        {
            //Reset screen variables.
            RemoveVars();

            //Go to next player.
            MainCC.PlayerChangeCB(_game);
        }

        /// <summary>
        /// Things to do when registration is pressed.
        /// </summary>
        private void DlcCB()
        {
            MainCC.DlcCB(_game);
        }
        private void Reg1CB()
        {
            MainCC.Reg1CB(_game);
        }
        /// <summary>
        /// Method to execute this controller's logic.
        /// </summary>
        public override void TickCB()
        {
            MainCC.UpdateTitleTextButton(_game, _mainWinSolTextPicButton);
        }

        /// <summary>
        /// Method to do drawing to screen for this collection.
        /// </summary>
        /// <param name="renderStage">The active render stage.</param>
        public override void RenderCB(RenderStage renderStage)
        {
        }

        /// <summary>
        /// Things to do when Video button is pressed.
        /// </summary>
        public void VideosCB()
        {
            _mwin.GotoScreen(SolScreens.VideosScreenId, null);
        }

        /// <summary>
        /// Things to do when Awards button is pressed.
        /// </summary>
        public void AwardsCB()
        {
            _game.GetScreens(false).GotoScreen(SolScreens.AwardsScreenId, null);
        }

        /// <summary>
        /// Things to do when Options button is pressed.
        /// </summary>
        public void OptionsCB()
        {
            _mwin.GotoScreen(ModulesScreens.OptionsScreenId);
        }

        /// <summary>
        /// Things to do when About button is pressed.
        /// </summary>
        public void AboutCB()
        {
            _mwin.GotoScreen(SolScreens.AboutScreenId);
        }

        /// <summary>
        /// Things to do when Share button is pressed.
        /// </summary>
        public void ShareCB()
        {
            Log.ErrorNeedsUpdating();
        }

        /// <summary>
        /// Things to do when Tips button is pressed.
        /// </summary>
        public void TipsCB()
        {
            Log.ErrorNeedsUpdating();
        }

        /// <summary>
        /// Things to do when Game Ads button is pressed.
        /// </summary>
        public void GameAdsCB()
        {
            Log.ErrorNeedsUpdating();
        }

        /// <summary>
        /// Go to page with list of games and information.
        /// </summary>
        public void GoToTelriLiaCB()
        {
            MainCC.GoToTelriLiaCB(_game);
        }

        /// <summary>
        /// Things to do when exit button is pressed.
        /// </summary>
        public void ExitCB()
        {
            Misc.CloseProgram(_program);
        }
    }
}

/*
 * Runs the videos screen: it lists the videos of the chosen type in a one-column tab panel,
 * remembers the selected row for each type, and shows a share or upgrade note for the selected
 * video. StartingCB checks the stored type, ties the type choice to user options and calls TypeCB,
 * which rebuilds the list through UpdateButtons. ButtonsCallback sends button presses to the view,
 * row-select, type-change, upgrade and done handlers. Viewing starts playback through the anim
 * player, whose setup callback leaves the video list and opens the player screen.
 */
using Engine.GUI;
using Engine;
using Solitaire.Core;
using System.Diagnostics.CodeAnalysis;

namespace Solitaire.GUI
{
    public class VideosCC : VideosCollectionController
    {
        private SolGame _game;
        /// <summary>
        /// Last selected panel row for each video type, indexed by VideosType, with -1 meaning none
        /// is remembered; there are four slots, but only indices below maxChoice (2, or 3 on
        /// mobile) are ever written.
        /// </summary>
        private int[] _tabPos;

        private StringHolder _renameStr;

        public override void RenderCB(Engine.GUI.RenderStage renderStage) { }

        public VideosCC(SolGame game, Screens screens) : base(screens)
        {
            _game = game;

            _tabPos = new int[4];
            for (int t = 0; t < 4; t++) _tabPos[t] = -1;

            _renameStr = new StringHolder(null);
        }

        public override void StartingCB(object extraData)
        {
            _game.GetUserOptions().ClickedVideoButton = 0;

            // The file-management and tutorial-making buttons are hidden on each start, so this
            // screen offers only viewing.
            if (_mainWinRenameButton != null) _mainWinRenameButton.Hide();
            if (_mainWinDeleteButton != null) _mainWinDeleteButton.Hide();
            if (_mainWinTestButton != null) _mainWinTestButton.Hide();
            if (_mainWinTestAllButton != null) _mainWinTestAllButton.Hide();
            if (_mainWinMakeTutButton != null) _mainWinMakeTutButton.Hide();
            if (_mainWinMakeSampleButton != null) _mainWinMakeSampleButton.Hide();

            _mainWinTypeChoice.ChoiceSetStringsLanguageToken(2, "Videos_TypeList");
            	int maxChoice = 2;
	            if (Platform.IsMobile()) maxChoice++;
				// Types 0 and 1 are always offered; mobile adds a third. An out-of-range stored
				// type, including one saved on a platform with more choices, is reset to
				// Tutorials so it can index _tabPos and the choice control.
				if ((_game.GetUserOptions().VideosType < 0) ||
                    (_game.GetUserOptions().VideosType >= maxChoice))
                    _game.GetUserOptions().VideosType = (sbyte)AnimPlayer.DirType.Tutorials;
            // The selection callback writes the picked type back to user options as an sbyte, so
            // the choice persists for the next start.
            _mainWinTypeChoice.ChoiceSetSelAndUpdateCallback(_game.GetUserOptions().VideosType, (x) => {  _game.GetUserOptions().VideosType = x.ChoiceGetSelSByte(); });
            // The list is rebuilt before the remembered row is restored, so the stored index
            // refers to rows of the current type.
            TypeCB();
            // For example, if row 3 was last picked under type 1, re-entering with type 1 selects
            // row 3 and centers it; -1 skips this.
            if ((_mainWinVideosTabPanel != null) && (_tabPos[_game.GetUserOptions().VideosType] >= 0))
            {
                _mainWinVideosTabPanel.SelectRow(_tabPos[_game.GetUserOptions().VideosType], 1, true, 0);
                _mainWinVideosTabPanel.CenterToFirstSelectedRowIfPossible();
            }
        }

        public void UpdateButtons()
        {
            // Refreshes the video list for the current type before rows are built, so GetNumVideos
            // and GetVideoInfo below match it.
            _game.GetVideos().UpdateList((AnimPlayer.DirType)_game.GetUserOptions().VideosType, false);

            if (_mainWinVideosTabPanel == null) return;
            _mainWinVideosTabPanel.SetPreferences(false, true, false, true, 0, false, 0.0f);
            _mainWinVideosTabPanel.SetRenderPreferences(false, 0.0f, 0.0f, 0.0f, true, -1.0f, -1.0f, true, 1.0f, true, -1.0f);
            _mainWinVideosTabPanel.SetNumberOfColumns(1);
            _mainWinVideosTabPanel.ShowHeading(true);
            _mainWinVideosTabPanel.SetNumberOfRowsToShow(TabPanel.RowsShownType.Less);

            // One row is added per video even when its info is null; that cell stays blank, but
            // row indices stay aligned with GetVideoInfo indices.
            for (int r = 0; r < _game.GetVideos().GetNumVideos(); r++)
            {
                _mainWinVideosTabPanel.AddRow();
                AnimPlayer.VideoFileInfo vfi = _game.GetVideos().GetVideoInfo(r);
                if (vfi != null) _mainWinVideosTabPanel.SetCellText(r, 0, vfi.GameName);

            }
            _mainWinVideosTabPanel.SetColumnTextAlign(0, Font.TextAlign.Left);

            // No row is selected after a rebuild, so the per-video notes are cleared; TypeCB may
            // show the tutorials note again.
            if (_mainWinInfoText != null) _mainWinInfoText.Hide();
            if (_mainWinUpgradeButton != null) _mainWinUpgradeButton.Hide();
        }

        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            // The window's hide button closes the screen the same way DoneCB does.
            if ((_mainWinWindow != null) && (_mainWinWindow.IsButtonHideButton(b)))
            {
                DoneCB();
                return true;
            }
            else if (b == _mainWinViewButton)
            {
                ViewCB();
                return true;
            }
            else if (b == _mainWinVideosTabPanel)
            {
                VideosCB(ci, 0, 0);
                return true;
            }
            else if (b == _mainWinTypeChoice)
            {
                TypeCB();
                return true;
            }
            else if (b == _mainWinUpgradeButton)
            {
                UpgradeCB();
                return true;
            }
            // Buttons not handled here return false.
            return false;
        }

        public override void TickCB() { }

        /// <summary>
        /// Returns the selected video and its row, or null with -1 when there is no panel or the
        /// row is out of range.
        /// </summary>
        private AnimPlayer.VideoFileInfo GetSelectedVideoFile(out int panelSelectedNum)
        {
            panelSelectedNum = -1;
            if (_mainWinVideosTabPanel == null) return null;

            int panelSelectedRow = _mainWinVideosTabPanel.GetFirstSelectedRow();
            // With exactly one video it counts as selected even if no row is highlighted.
            if (_game.GetVideos().GetNumVideos() == 1) panelSelectedRow = 0;
            if ((panelSelectedRow < 0) || (panelSelectedRow >= _game.GetVideos().GetNumVideos())) return null;

            panelSelectedNum = panelSelectedRow;
            return _game.GetVideos().GetVideoInfo(panelSelectedRow);
        }

        private AnimPlayer.VideoFileInfo GetSelectedVideoFile()
        {
            int temp;
            return GetSelectedVideoFile(out temp);
        }

        public void TypeCB()
        {
            UpdateButtons();

            // Only the Tutorials type shows the more-tutorials note; other types keep the info
            // text hidden by UpdateButtons.
            if (_game.GetUserOptions().VideosType == (int)AnimPlayer.DirType.Tutorials)
            {
                if (_mainWinInfoText != null)
                {
                    _mainWinInfoText.SetText(Languages.LS("Videos_MoreTutorialsAvailable"));
                    _mainWinInfoText.Show();
                }
                if (_mainWinUpgradeButton != null) _mainWinUpgradeButton.Hide();
            }
        }

        public void VideosCB(Button.CallbackInfo ci, int unusedParameter1, int unusedParameter2)
        {
            // Both controls are needed, since each branch below may change either one.
            if ((_mainWinInfoText == null) || (_mainWinUpgradeButton == null)) return;

            _mainWinInfoText.Hide();
            _mainWinUpgradeButton.Hide();

            AnimPlayer.VideoFileInfo vfi = GetSelectedVideoFile();
            if (vfi == null) return;

            // Videos with this game code get a share note instead of an upgrade prompt.
            if (vfi.GameCode.Is("ALGP"))
            {                
                _mainWinInfoText.SetText(Languages.LS("Tutorials_Share"));
                _mainWinInfoText.Show();
            }
            else if ((_game.GetGen().DoesFullGameGameCodeExistInCurrentGamesList(vfi.GameCode) == false) &&
                (_game.GetUserOptions().VideosViewedUpgradeVideo == true))
            {
                if (Platform.IsMobile())
                {
                    _mainWinInfoText.SetText(Languages.LS("Videos_NeedToUpgradeGame_Mobile"));
                    _mainWinInfoText.Show();
                    _mainWinUpgradeButton.SetText(Languages.LS("Videos_UpgradeButton_Mobile"));
                }
                else
                {
                    _mainWinInfoText.SetText(Languages.LS("Videos_NeedToUpgradeGame_Normal"));
                    _mainWinInfoText.Show();
                    _mainWinUpgradeButton.SetText(Languages.LS("Videos_UpgradeButton_Normal"));
                }

                _mainWinUpgradeButton.Show();
            }
            // Saves the selected row under the current type, with the same range check as
            // StartingCB, so the _tabPos index stays in bounds.
            int maxChoice = 2;
            if (Platform.IsMobile()) maxChoice++;
            if ((_mainWinVideosTabPanel != null) &&
                (_game.GetUserOptions().VideosType >= 0) &&
                (_game.GetUserOptions().VideosType < maxChoice))
                _tabPos[_game.GetUserOptions().VideosType] = _mainWinVideosTabPanel.GetFirstSelectedRow();
        }

        public void ViewCB()
        {
            AnimPlayer.VideoFileInfo vfi = GetSelectedVideoFile();
            if (vfi == null)
            {
                _mwin.PopupNoticeForTime((string)null, Languages.LS("Videos_SelectAVideoFirst")?.Text, 1.5f, false);
                return;
            }

            // Viewing a video whose game is not in the list sets the flag that later enables the
            // upgrade prompt in VideosCB.
            if (_game.GetGen().DoesFullGameGameCodeExistInCurrentGamesList(vfi.GameCode) == false)
                _game.GetUserOptions().VideosViewedUpgradeVideo = true;

            // Any current playback is stopped first; if loading fails, a message is shown and the
            // screen stays open.
            _game.GetAnimPlayer().Exit(false);
            if (!_game.GetAnimPlayer().PlaybackVideoFromFile(vfi, AnimPlayer.FromWhere.VideosScreen, ViewSetupCB))
            {
                _mwin.PopupMessage("Could not load video");
                return;
            }
        }
        
		public void ViewSetupCB()
		{
            // Runs as playback setup: the video list is exited before switching to the player
            // screen.
            _game.GetVideos().Exit();
			_mwin.GotoScreen(SolScreens.PlayerScreenId);
		}

        public void UpgradeCB()
        {
            // The upgrade action is handed to the full-info screen controller.
            _game.GetScreens().GetFullInfoCC().GetCB();
        }

		public void DoneCB() 
		{
			_mwin.GotoScreen(_game.GetStartingScreenID());
			_game.GetVideos().Exit();
		}
    }


}

/*
 * Runs the upgrade info screen, which plays sample-game videos one after another with buttons to
 * step through them, list the games or leave. Start records whether a specific game code was asked
 * for, then switches to the screen; the screen's StartingCB sets up the buttons and title and
 * calls StartVideoPlayback. StartVideoPlayback picks an index into the video list, and
 * SetupAnimPlayer hooks the finish callback so each finished video advances through NextGameCB.
 * _curVideo is shared by all of these, and DoneCB clears it and the other state so the next Start
 * begins fresh. With no game code the prev/next buttons are hidden and TickCB alternates between
 * two title texts.
 */
using Engine;
using Solitaire.Core;

namespace Solitaire.GUI
{
    public class FullInfoCC : FullInfoCollectionController
    {
        /// <summary>
        /// Upper limit for the title transparency: TickCB multiplies the blend value by this, so a
        /// blend of 1 gives 0.85.
        /// </summary>
        private const float TITLE_MAX_BLEND = 0.85f;

        private SolGame _game;

        private int _curVideo;  // index of current video playing. -1 for none playing
        private bool _fromUserLoad;   // true when no specific game was requested

        private Engine.Misc.BlendVar _blendVar;
        /// <summary>
        /// Toggled between 0 and 1 by TickCB each time _blendVar.Update returns true; read only by
        /// UpdateTitleText.
        /// </summary>
        private int _titleText;  // 0 = "Upgrade_GetGame", 1 = "Upgrade_ManySolitaires"

        private string _fullGameCode;  // the specific game requested by the caller, if any
        /// <summary>
        /// Set just before playback starts and used by OnOrientationChange to show the game's name;
        /// cleared when loading fails or on DoneCB.
        /// </summary>
        private string _curGameCode;   // the current code of the game being played back


        /// <summary>
        /// The same holder object is passed to every games-list popup, so whatever PopupPanel keeps
        /// in it carries over between openings.
        /// </summary>
        private Engine.IntHolder _panelPos;

        public FullInfoCC(SolGame game, Engine.GUI.Screens screens) :
            base(screens)
        {
            _game = game;
            _curVideo = -1;
            _fromUserLoad = false;

            _blendVar = new Engine.Misc.BlendVar(_program);
            _titleText = 0;

            _fullGameCode = null;
            _curGameCode = null;

            _panelPos = new Engine.IntHolder(0);
        }

        public override void RenderCB(Engine.GUI.RenderStage renderStage)
        {
        }

        public void Start(string gameCode = null)
        {
            // A code only counts when it has content; otherwise the screen runs in the looping
            // mode with no game requested.
            if (gameCode != null && gameCode.HasContent())
            {
                _fullGameCode = gameCode;
                _fromUserLoad = false;
            }
            else
            {
                _fullGameCode = null;
                _fromUserLoad = true;
            }

            // Resetting to -1 makes StartVideoPlayback look up the requested game's video, or pick
            // a random one, instead of reusing the last index.
            _curVideo = -1;
            _mwin.GotoScreen(SolScreens.FullInfoScreenId);
        }

        public override void StartingCB(object extraData)
        {
            _mainWinGetButton.SetTextLanguageToken("Common_GetIt");
            _mainWinDoneButton.SetTextLanguageToken("Common_DoLater");

            // Without a requested game, the prev/next buttons are hidden for this visit to the
            // screen.
            if (_fromUserLoad)
            {
                if (_mainWinPrevGameButton != null)
                {
                    _mainWinPrevGameButton.Hide();
                }

                if (_mainWinNextGameButton != null)
                {
                    _mainWinNextGameButton.Hide();
                }
            }

            _mainWinDoneButton.SetEscapeButtonForParentWindow();

            // Timings for the title blend cycle that TickCB drives.
            _blendVar.TimeToWaitFullyBlended = 30;
            _blendVar.TimeToWaitAfterBlendingOut = 5;

            // One tick here sets the title transparency before the first frame, and
            // UpdateTitleText sets the matching text.
            TickCB();
            UpdateTitleText();

            // A video that is already running is left alone rather than restarted, since
            // StartVideoPlayback refuses to start while one is playing.
            if (!_game.GetAnimPlayer().IsPlaying())
            {
                StartVideoPlayback();
            }

            OnOrientationChange();
        }

        public override bool ButtonsCallback(Engine.GUI.Button b,
                                             Engine.GUI.Button.CallbackInfo ci)
        {
            if (b == _mainWinPrevGameButton)
            {
                PrevGameCB();
            }
            else if (b == _mainWinNextGameButton)
            {
                NextGameCB();
            }
            else if (b == _mainWinGameListButton)
            {
                ShowGamesListCB();
            }
            else if (b == _mainWinGetButton)
            {
                GetCB();
            }
            else if (b == _mainWinDoneButton)
            {
                DoneCB();
            }
            else
            {
                return false;
            }

            return true;
        }

        public void StartVideoPlayback()
        {
            AnimPlayer.VideoFileInfo vi;

            if (_game.GetAnimPlayer().IsPlaying())
            {
                Engine.Log.Error("Already playing");
                return;
            }

            // update list of videos
            _game.GetVideos().UpdateList(AnimPlayer.DirType.SampleGames);

            // An empty list leaves _curVideo unchanged and nothing playing.
            if (_game.GetVideos().GetNumVideos() <= 0)
            {
                Engine.Log.Error("No videos");
                return;
            }

            // choose the requested game's video, otherwise a random one
            if (_fullGameCode.HasContent() && _curVideo < 0)
            {
                _curVideo = -1;
                for (int i = 0; i < _game.GetVideos().GetNumVideos(); i++)
                {
                    vi = _game.GetVideos().GetVideoInfo(i);
                    if (vi != null && vi.GameCode.Is(_fullGameCode))
                    {
                        _curVideo = i;
                        // Setting i to the count ends the loop at the first match.
                        i = _game.GetVideos().GetNumVideos();
                    }
                }
                if (_curVideo < 0)
                {
                    Engine.Log.Error("No sample video for game <" + _fullGameCode + ">");
                }
            }
            // Covers both a failed search and an index left over from a list that has since
            // shrunk; RandomNumber is given the video count as its argument.
            if (_curVideo < 0 || _curVideo >= _game.GetVideos().GetNumVideos())
            {
                _curVideo = Engine.Utilities.RandomNumber(_game.GetVideos().GetNumVideos());
            }

            vi = _game.GetVideos().GetVideoInfo(_curVideo);
            if (vi == null)
            {
                return;
            }

            // Any player state left from an earlier video is cleared before the new one is loaded.
            _game.GetAnimPlayer().Exit(false);

            _curGameCode = vi.GameCode;

            // SetupAnimPlayer is passed as the setup callback, which sets the view area and
            // registers the finish callback.
            if (!_game.GetAnimPlayer().PlaybackVideoFromFile(vi,
                                                             AnimPlayer.FromWhere.FullInfo,
                                                             SetupAnimPlayer))
            {
                Engine.Log.Error("Could not load video");
                //video not loaded, so go back
                _curGameCode = null;
                // On failure the video list is released and the screen closes, the same steps
                // DoneCB takes.
                _game.GetVideos().Exit();
                _mwin.GoBackToPreviousScreen();
                return;
            }

            _game.GetAnimPlayer().SetPlaybackSpeed(2);
        }

        /// <summary>
        /// Registers OnPlaybackFinishedCB, so the end of each video moves on to the next one.
        /// </summary>
        public void SetupAnimPlayer()
        {
            if (_mainWinBgButton == null)
            {
                return;
            }

            // Returns early when the background button is missing, so no finish callback is set
            // and playback does not advance by itself.
            OnOrientationChange();

            _game.GetAnimPlayer().SetOnPlaybackFinishedCB(OnPlaybackFinishedCB);
        }

        public void OnOrientationChange()
        {
            if (_mainWinBgButton == null)
            {
                return;
            }

            // The video is drawn in the background button's area, and that button is then hidden
            // so the video shows in its place.
            _game.GetAnimPlayer().SetViewArea(null, _mainWinBgButton);

            _mainWinBgButton.Hide();

            if (_mainWinCurGameNameButton != null)
            {
                _mainWinCurGameNameButton.Show();
                _mainWinCurGameNameButton.SetText(_game.GetGen().GetFullListGameNameFromGameCode(_curGameCode));
                // Removing callbacks makes the game-name button a plain label.
                _mainWinCurGameNameButton.RemoveAllCallbacks();
            }
        }

        public void OnPlaybackFinishedCB()
        {
            NextGameCB();
        }

        public void StopVideoPlayback()
        {
            if (_game.GetAnimPlayer().IsPlaying())
            {
                _game.GetAnimPlayer().EndVideoPlayback();
                _game.GetAnimPlayer().Exit(false);
            }
        }

        public override void TickCB()
        {
            if (_fromUserLoad)
            {
                // Only in the looping mode does the title fade and switch text; with a requested
                // game it keeps the text set by UpdateTitleText.
                if (_mainWinTitleButton != null)
                {
                    if (_blendVar.Update())
                    {
                        _titleText++;
                        if (_titleText > 1)
                        {
                            _titleText = 0;
                        }

                        UpdateTitleText();
                    }

                    _mainWinTitleButton.SetTransparency(_blendVar.Blend * TITLE_MAX_BLEND);
                }
            }
        }

        public void UpdateTitleText()
        {
            if (_mainWinTitleButton == null)
            {
                return;
            }

            // With a requested game the first title is always used, whatever _titleText holds.
            if (!_fromUserLoad || _titleText == 0)
            {
                _mainWinTitleButton.SetTextLanguageToken("Upgrade_GetGame");
                return;
            }

            _mainWinTitleButton.SetTextLanguageToken("Upgrade_ManySolitaires");
        }

        public void PrevGameCB()
        {
            // Stepping works only while a video is playing and the index is valid; otherwise the
            // press does nothing.
            if (!_game.GetAnimPlayer().IsPlaying())
            {
                return;
            }

            if (_curVideo < 0 || _curVideo >= _game.GetVideos().GetNumVideos())
            {
                return;
            }

            // stop current playback
            StopVideoPlayback();

            // select previous video
            _curVideo--;
            // Wraps around: with 3 videos, going back from index 0 gives index 2.
            if (_curVideo < 0)
            {
                _curVideo = _game.GetVideos().GetNumVideos() - 1;
            }

            // and start playback of next video
            StartVideoPlayback();
        }

        public void NextGameCB()
        {
            if (!_game.GetAnimPlayer().IsPlaying())
            {
                return;
            }

            if (_curVideo < 0 || _curVideo >= _game.GetVideos().GetNumVideos())
            {
                return;
            }

            // stop current playback
            StopVideoPlayback();

            // select next video
            _curVideo++;
            // Wraps around: with 3 videos, index 2 moves on to index 0.
            if (_curVideo >= _game.GetVideos().GetNumVideos())
            {
                _curVideo = 0;
            }

            // and start playback of next video
            StartVideoPlayback();
        }

        public void ShowGamesListCB()
        {
            // Both popup button texts are set to the same OK string for this popup.
            _mwin.PopupChangeButtonTextsForNextPopup(Engine.Languages.LS("Common_ButtonOk")?.Text,
                                                      Engine.Languages.LS("Common_ButtonOk")?.Text);

            string title;

            title = Engine.Languages.LS("Upgrade_SolitairesListTitle")?.Text;

            // On phones the list popup has no title.
            if (Engine.Platform.IsPhone())
            {
                title = null;
            }

            // Indexed by the screen layout value, so that value must lie between 0 and 4 for these
            // five-entry tables.
            float[] panelWs = new float[] { 300, 500, 400, 400, 300 };
            float[] panelHs = new float[] { 250, 350, 400, 300, 350 };
            _mwin.PopupPanel(null, title, 125, -1,
                             panelWs[(int)_mwin.GetScreenLayout()], panelHs[(int)_mwin.GetScreenLayout()],
                             (int x, Engine.GUI.Button y) => {
                                 return _game.GetGen().GetFullListGameName(x);
                             },
                             false, true, _panelPos);

            // Row selection is turned off, so the list is for reading only.
            if (_mwin.PopupGetPanelButton() != null)
            {
                _mwin.PopupGetPanelButton().PanelShowSel(false);
            }
        }

        public int GetCB()
        {
            // Opens the store page for a fixed app package id; the return value is always 1.
            Engine.Android.Utils.OpenMarketPageForApp("com.telrilia.Solitaire3D7");

            return 1;
        }

        public void DoneCB()
        {
            StopVideoPlayback();

            // Clearing the state here means the next Start is not affected by this visit.
            _curVideo = -1;
            _fromUserLoad = false;
            _fullGameCode = null;
            _curGameCode = null;

            _game.GetVideos().Exit();
            _mwin.GoBackToPreviousScreen();
        }

    }
}

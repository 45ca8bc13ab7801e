/*
 * Controls the in-game side panel: deck count and difficulty/skill bars, the autoplay level list,
 * the deal-number entry, the rules/scores/stats buttons on mobile, and the 3D viewport fitted to
 * the render area. StartingCB runs the setup in order: bar width first, because UpdateItems scales
 * both bars by it, then the viewport, camera and autoplay list, where SetupAutoplayEntries must
 * fill _ap before SetupAutoplayButton reads it. _ap marks which autoplay levels the current game
 * allows; list positions count only the marked levels, and AutoplayCB, FillAutoplayChoiceCB and
 * SetNextAutoplayOption all map between list positions and level indices the same way. The shuffle
 * seed shown on the deal-number button is cached per save file name, and GameStarted clears that
 * cache.
 */
using Microsoft.Xna.Framework.Graphics;
using Engine;
using Engine.GUI;

namespace Solitaire.GUI
{
    public class GameCC : GameCollectionController
    {
        private Core.SolGame _game;

        private Core.GenClass _gen;

        /// <summary>
        /// One entry per autoplay level, 1 when that level appears in the list and 0 otherwise. For
        /// example, [1,0,1,1] gives list positions 0,1,2 for levels 0,2,3.
        /// </summary>
        private sbyte[] _ap = new sbyte[(int)Core.Options.GameOptions.Autoplay.NUM_LEVELS];

        /// <summary>
        /// Full width of the skill bar as first laid out, captured in StartingCB before UpdateItems
        /// narrows the bars; both bars are scaled against it.
        /// </summary>
        private float _barWidth;

        private Viewport _viewport;

        /// <summary>
        /// Shared by GameNumCB and both popup callbacks that follow, because the typed text is only
        /// read back after the popup closes.
        /// </summary>
        private Engine.StringHolder _dealNumTextHolder;

        /// <summary>
        /// Original areas of the rules and stats buttons, saved so UpdateRuleButton can restore
        /// them or offset from them on phones in portrait.
        /// </summary>
        private Engine.Dimension? _rulesButtonArea;
        private Engine.Dimension? _statsButtonArea;

        // for mobile devices
        public bool _updatingLayout;

        /// <summary>
        /// Seed of the current saved game, cached together with its file name so the save is read
        /// again only when the file name changes.
        /// </summary>
        private uint? _lastShuffleSeed;
        private string _lastShuffleSeedFileName;

        public GameCC(Core.SolGame game, Engine.GUI.MWin mwin, Engine.GUI.Screens screens) :
            base(mwin, screens)
        {
            _game = game;
            Engine.Log.Assert(_game != null, "No game.");

            _gen = _game.GetGen();
            Engine.Log.Assert(_gen != null, "No gen.");
        }

        public override void StartingCB(object extraData = null)
        {
            if (_mainWinTempBgText != null)
            {
                _mainWinTempBgText.Hide();
            }

            if (Engine.Platform.IsMobile())
            {
                if (_mainWinMainBgText != null)
                {
                    _mainWinMainBgText.Hide();
                }
            }

            // Must run before UpdateItems, which sizes both bars from this width.
            _barWidth = _mainWinSkillText.GetOrigAreaWidth();

            UpdateItems();

            UpdateViewport();

            _gen.UpdateLights();

            _game.GetCameras().SetView(10,
                                       _game.GetScreens(false).GetMainCC().GetCameraAspectMult());
            _game.CameraChanged();

            SetupAutoplayEntries();
            SetupAutoplayButton();

            if (Engine.Platform.IsMobile())
            {
                if (_mainWinRulesButton != null && _mainWinStatsButton != null)
                {
                    _rulesButtonArea = _mainWinRulesButton.GetOrigAreaCopy();
                    _statsButtonArea = _mainWinStatsButton.GetOrigAreaCopy();

                    // The label reads "tutorial" when the current game has one and "rules"
                    // otherwise; only whether the stage is null matters.
                    if (_game.GetTutorials().DoesCurrentGameHaveATutorial(true))
                    {
                        UpdateRuleButton(0);
                    }
                    else
                    {
                        UpdateRuleButton(null);
                    }
                }
            }

            if (_mainWinGameNumButton != null)
            {
                Core.GenClass.CombinedFileName cfi;

                cfi = _gen.GetCurrentSavedGameFilename(Core.GenClass.SaveGameFilenameType.Normal, false);

                // With no existing save file the cache is cleared and the button shows an empty
                // text.
                if (cfi != null && cfi.FileName.HasContent() &&
                    Engine.File.Exists(cfi.CloudContainerName, cfi.FileName))
                {
                    // Reading the save file is skipped when the same file has already been read.
                    if (!_lastShuffleSeedFileName.Is(cfi.FileName))
                    {
                        _lastShuffleSeed = null;
                        _lastShuffleSeedFileName = null;

                        bool readOk;
                        Core.GenClass.Gen gen = _gen.ReadGenFromSavedGameFile(cfi, false, null, false, out readOk);

                        if (readOk && gen != null)
                        {
                            // A seed is shown only for games started from a seed; other saves show
                            // an empty button, while the file name is still cached so it is not
                            // read again.
                            if (gen.Vars.GameStartedWithSeed)
                            {
                                _lastShuffleSeed = (uint?)gen.Vars.ShuffleSeed;
                            }
                            else
                            {
                                _lastShuffleSeed = null;
                            }

                            _lastShuffleSeedFileName = cfi.FileName;
                        }
                    }
                }
                else
                {
                    _lastShuffleSeed = null;
                    _lastShuffleSeedFileName = null;
                }

                if (_lastShuffleSeed.HasValue)
                {
                    _mainWinGameNumButton.Text = _lastShuffleSeed.Value.ToString();
                }
                else
                {
                    _mainWinGameNumButton.SetText("");
                }
            }

            _game.GetScreens(false).GetMainCC().AdjustMobileButtonsForThinDisplays();

            // When the console layout is applied the buttons move, so the viewport is fitted again
            // to the render area, or to the main background on mobile.
            if (_game.GetScreens(false).GetMainCC().SetupButtonsForConsoleLayout())
            {
                Engine.GUI.Button b = _mainWinRenderBgText;
                if (Engine.Platform.IsMobile())
                {
                    b = _mainWinMainBgText;
                }
                UpdateViewportForButton(_game, b, ref _viewport);
            }

            if (Engine.Platform.IsPhone())
            {
                // In landscape the three buttons share the width in proportion to their text; in
                // portrait only stats and rules do.
                if (_program.IsOrientationLandscapeLeftOrLandscapeRight())
                {
                    System.Collections.Generic.List<Engine.GUI.Button> buttonList =
                      new System.Collections.Generic.List<Engine.GUI.Button>();

                    buttonList.Add(_mainWinRulesButton);
                    buttonList.Add(_mainWinStatsButton);
                    buttonList.Add(_mainWinScoresButton);

                    Engine.GUI.Button.DistributeWidthsUsingTextWidths(buttonList);
                }
                else
                {
                    System.Collections.Generic.List<Engine.GUI.Button> buttonList =
                      new System.Collections.Generic.List<Engine.GUI.Button>();

                    buttonList.Add(_mainWinStatsButton);
                    buttonList.Add(_mainWinRulesButton);

                    Engine.GUI.Button.DistributeWidthsUsingTextWidths(buttonList);
                }
            }

            UpdateLayoutIfNeeded();
        }
        /// <summary>
        /// Stretches the panel to fill bgButton minus yMargin at top and bottom. Buttons linked
        /// from _mainWinBgText through _mainWinAutoplayInfoButton move up by topChange, the chain
        /// from _mainWinBotBgText through the same stop button moves down by botChange, and the
        /// render area is then stretched down so its gap to the bottom box (d1) stays the same.
        /// </summary>
        internal void UpdateForConsoleLayout(Engine.GUI.Button bgButton, float yMargin)
        {
            float d1 = _mainWinBotBgText.Y1 - _mainWinRenderBgText.Y2;

            // make the top box go up a little
            float topChange = _mainWinBgText.Y1 - (bgButton.Y1 + yMargin);
            // Follows GetNextButton links and stops after _mainWinAutoplayInfoButton is moved, or
            // at the end of the chain.
            for (Engine.GUI.Button b = _mainWinBgText;
                b != null && b != _mainWinAutoplayInfoButton.GetNextButton();
                b = b.GetNextButton())
            {
                b.Y -= topChange;
            }

            // make the bottom box go down a little
            float botChange = bgButton.Y2 - yMargin - _mainWinBotBgText.Y2;
            for (Engine.GUI.Button b = _mainWinBotBgText;
                b != null && b != _mainWinAutoplayInfoButton.GetNextButton();
                b = b.GetNextButton())
            {
                b.Y += botChange;
            }

            // Uses the bottom box's new Y1, so this must come after the bottom chain has moved.
            _mainWinRenderBgText.StretchButtonY2(_mainWinBotBgText.Y1 - d1);

            // The render area takes the bottom box's horizontal position and width.
            _mainWinRenderBgText.X = _mainWinBotBgText.X;
            _mainWinRenderBgText.W = _mainWinBotBgText.W;
        }

        public override bool ButtonsCallback(Engine.GUI.Button b,
                                             Engine.GUI.Button.CallbackInfo ci)
        {
            if (b == _mainWinAutoplayList)
            {
                AutoplayCB();
            }
            else if (b == _mainWinAutoplayInfoButton)
            {
                AutoplayInfoCB();
            }
            else if (b == _mainWinGameNumButton)
            {
                GameNumCB();
            }
            else if (b == _mainWinRulesButton)
            {
                // On other platforms these buttons still count as handled, because true is
                // returned, but nothing happens.
                if (Engine.Platform.IsMobile())
                {
                    RulesCB();
                }
            }
            else if (b == _mainWinScoresButton)
            {
                if (Engine.Platform.IsMobile())
                {
                    ScoresCB();
                }
            }
            else if (b == _mainWinStatsButton)
            {
                if (Engine.Platform.IsMobile())
                {
                    StatsCB();
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        public void UpdateItems()
        {
            // The game entry is indexed by the current game's number.
            Core.GenClass.GenGame gg = _gen.Games[(int)_gen.CurrentGame];

            _mainWinDeck1Text.Show(gg.NumDecks >= 1);
            _mainWinDeck2Text.Show(gg.NumDecks >= 2);
            _mainWinDeck3Text.Show(gg.NumDecks >= 3);

            Engine.Dimension area;

            area = _mainWinDifficultyText.GetOrigAreaCopy();
            // A higher difficulty gives a shorter bar: with a bar width of 200, difficulty 100
            // gives 2 and difficulty 1 gives 200.
            area.W = _barWidth * (101 - gg.Difficulty) / 100.0f;
            // Widths are held to at least 1, so a skill of 0 still draws a sliver.
            if (area.W <= 1)
            {
                area.W = 1;
            }
            _mainWinDifficultyText.SetOrigArea(area);

            area = _mainWinSkillText.GetOrigAreaCopy();
            // Skill 50 on a 200-wide bar gives width 100.
            area.W = _barWidth * gg.Skill / 100.0f;
            if (area.W <= 1)
            {
                area.W = 1;
            }
            _mainWinSkillText.SetOrigArea(area);
        }

        public void SetupAutoplayButton()
        {
            if (_mainWinAutoplayList == null || _mainWinAutoplayInfoButton == null)
            {
                return;
            }

            // m is the number of levels the list will offer.
            int m = 0;
            for (int i = 0; i < (int)Core.Options.GameOptions.Autoplay.NUM_LEVELS; i++)
            {
                m += _ap[i];
            }

            if (m > 0)
            {
                _mainWinAutoplayList.Enable();
                _mainWinAutoplayList.ListSetStringsCallback(m, FillAutoplayChoiceCB);

                Core.Options.GameOptions go = _game.GetOptions(false).GetGameOptionsForCurrentGame().GameOptions;
                int cur = 0;

                // Finds the list position of the saved level by adding up the marked levels before
                // it; if the saved level is unmarked, the position is not changed.
                for (int i = 0; i < (int)Core.Options.GameOptions.Autoplay.NUM_LEVELS; i++)
                {
                    if (go.AutoplayLevel == i)
                    {
                        _mainWinAutoplayList.ListSetPos(cur);
                    }
                    cur += _ap[i];
                }
            }
            else
            {
                _mainWinAutoplayList.Disable();
                _mainWinAutoplayList.SetText(Engine.Languages.LS("Game_AutoplayNotAvailable"));
            }
        }

        /// <summary>
        /// Turns a list position into the label of the level at that position, walking _ap the same
        /// way SetupAutoplayButton does; a position past the last marked level gives the fixed
        /// fallback text.
        /// </summary>
        public string FillAutoplayChoiceCB(int num, Engine.GUI.Button b)
        {
            int m = 0;

            for (int i = 0; i < (int)Core.Options.GameOptions.Autoplay.NUM_LEVELS; i++)
            {
                if (num == m && _ap[i] != 0)
                {
                    if (i == (int)Core.Options.GameOptions.Autoplay.Off) { return Engine.Languages.LS("Game_AutoplayList", 0)?.Text; }
                    if (i == (int)Core.Options.GameOptions.Autoplay.On) { return Engine.Languages.LS("Game_AutoplayList", 1)?.Text; }
                    if (i == (int)Core.Options.GameOptions.Autoplay.Greedy) { return Engine.Languages.LS("Game_AutoplayList", 2)?.Text; }
                    if (i == (int)Core.Options.GameOptions.Autoplay.Grand) { return Engine.Languages.LS("Game_AutoplayList", 3)?.Text; }
                }

                m += _ap[i];
            }

            return "Autoplay: ???";
        }

        public void AutoplayCB()
        {
            if (_mainWinAutoplayList == null)
            {
                return;
            }

            Core.Options.GameOptions go = _game.GetOptions(false).GetGameOptionsForCurrentGame().GameOptions;

            int pos = _mainWinAutoplayList.ListGetPos();

            int cur = 0;

            // Inverse of the position mapping: the first marked level whose running count equals
            // the chosen position is stored in the game's options.
            for (sbyte i = 0; i < (int)Core.Options.GameOptions.Autoplay.NUM_LEVELS; i++)
            {
                if (pos == cur && _ap[i] != 0)
                {
                    go.AutoplayLevel = i;
                    return;
                }

                cur += _ap[i];
            }
        }

        /// <summary>
        /// Shows three messages in a row, each popup's callback opening the next.
        /// </summary>
        public void AutoplayInfoCB()
        {
            _mwin.PopupMessage(Engine.Languages.LS("Game_AutoplayLevels")?.Text,
                               Engine.Languages.LS("GameAutoplayMessage1")?.Text,
                               AutoplayInfo2CB);
        }

        private void AutoplayInfo2CB(Engine.GUI.MWin.PopupResult popupResult)
        {
            _mwin.PopupMessage(null,
                               Engine.Languages.LS("GameAutoplayMessage2")?.Text,
                               AutoplayInfo3CB);
        }

        private void AutoplayInfo3CB(Engine.GUI.MWin.PopupResult popupResult)
        {
            _mwin.PopupMessage(null,
                               Engine.Languages.LS("GameAutoplayMessage3")?.Text);
        }

        /// <summary>
        /// Fills _ap from the levels the game allows. Nothing is marked unless the Off level is
        /// allowed; in that case every other allowed level is marked and then Off too, so the list
        /// always offers Off.
        /// </summary>
        public void SetupAutoplayEntries()
        {
            Core.GenClass.GenGame gg = _gen.Games[(int)_gen.CurrentGame];

            for (int i = 0; i < (int)Core.Options.GameOptions.Autoplay.NUM_LEVELS; i++)
            {
                _ap[i] = 0;
            }

            if (gg.AutoplayLevels[(int)Core.Options.GameOptions.Autoplay.Off])
            {
                // True when at least two of On, Greedy and Grand are allowed.
                if (gg.AutoplayLevels[(int)Core.Options.GameOptions.Autoplay.On] && gg.AutoplayLevels[(int)Core.Options.GameOptions.Autoplay.Greedy] ||
                    gg.AutoplayLevels[(int)Core.Options.GameOptions.Autoplay.On] && gg.AutoplayLevels[(int)Core.Options.GameOptions.Autoplay.Grand] ||
                    gg.AutoplayLevels[(int)Core.Options.GameOptions.Autoplay.Greedy] && gg.AutoplayLevels[(int)Core.Options.GameOptions.Autoplay.Grand])
                {
                    if (gg.AutoplayLevels[(int)Core.Options.GameOptions.Autoplay.On])
                    {
                        _ap[(int)Core.Options.GameOptions.Autoplay.On] = 1;
                    }

                    if (gg.AutoplayLevels[(int)Core.Options.GameOptions.Autoplay.Greedy])
                    {
                        _ap[(int)Core.Options.GameOptions.Autoplay.Greedy] = 1;
                    }

                    if (gg.AutoplayLevels[(int)Core.Options.GameOptions.Autoplay.Grand])
                    {
                        _ap[(int)Core.Options.GameOptions.Autoplay.Grand] = 1;
                    }
                }
                else
                {
                    if (gg.AutoplayLevels[(int)Core.Options.GameOptions.Autoplay.On])
                    {
                        _ap[(int)Core.Options.GameOptions.Autoplay.On] = 1;
                    }

                    if (gg.AutoplayLevels[(int)Core.Options.GameOptions.Autoplay.Greedy])
                    {
                        _ap[(int)Core.Options.GameOptions.Autoplay.Greedy] = 1;
                    }

                    if (gg.AutoplayLevels[(int)Core.Options.GameOptions.Autoplay.Grand])
                    {
                        _ap[(int)Core.Options.GameOptions.Autoplay.Grand] = 1;
                    }

                    // This branch means fewer than two of them are allowed, so a sum other than 1
                    // means only Off is allowed, which is logged as an error.
                    if (_ap[(int)Core.Options.GameOptions.Autoplay.On] +
                        _ap[(int)Core.Options.GameOptions.Autoplay.Greedy] +
                        _ap[(int)Core.Options.GameOptions.Autoplay.Grand] != 1)
                    {
                        Engine.Log.Error("Autoplay problem");
                    }
                }

                _ap[(int)Core.Options.GameOptions.Autoplay.Off] = 1;
            }
        }

        /// <summary>
        /// Moves the saved level to the next marked level after the current one, wrapping to the
        /// first marked level, and returns the new level's label. Returns false with a message when
        /// no level is marked.
        /// </summary>
        public bool SetNextAutoplayOption(out string text)
        {
            int m = 0;
            text = null;

            for (int i = 0; i < (int)Core.Options.GameOptions.Autoplay.NUM_LEVELS; i++)
            {
                m += _ap[i];
            }

            if (m == 0)
            {
                text = Engine.Languages.LS("Game_AutoplayNotAvailable2")?.Text;
                return false;
            }

            Core.Options.GameOptions go = _game.GetOptions(false).GetGameOptionsForCurrentGame().GameOptions;

            int cur = 0;
            sbyte prev = -1;
            sbyte pickClosest = -1;
            for (sbyte i = 0; i < (int)Core.Options.GameOptions.Autoplay.NUM_LEVELS; i++)
            {
                // The current level itself is never picked here; only a later marked level can be.
                if ((int)go.AutoplayLevel == i)
                {
                    // found current
                    prev = i;
                }
                else if (prev >= 0 && pickClosest < 0 && _ap[i] != 0)
                {
                    pickClosest = i;
                }

                cur += _ap[i];
            }

            // No marked level after the current one: take the first marked level. If the current
            // level is the only one marked, it is picked again.
            if (pickClosest < 0)
            {
                // didn't find any after current, pick first instead
                for (sbyte i = 0; i < (int)Core.Options.GameOptions.Autoplay.NUM_LEVELS; i++)
                {
                    if (_ap[i] != 0)
                    {
                        pickClosest = i;
                        // Setting i to the level count ends the search at the first marked level.
                        i = (int)Core.Options.GameOptions.Autoplay.NUM_LEVELS;
                    }
                }
            }

            if (pickClosest < 0)
            {
                text = "Internal error changing autoplay options";
                return false;
            }

            if (pickClosest == (int)Core.Options.GameOptions.Autoplay.Off)
            {
                text = Engine.Languages.LS("Game_Autoplay2List", 0)?.Text;
            }
            if (pickClosest == (int)Core.Options.GameOptions.Autoplay.On)
            {
                text = Engine.Languages.LS("Game_Autoplay2List", 1)?.Text;
            }
            if (pickClosest == (int)Core.Options.GameOptions.Autoplay.Greedy)
            {
                text = Engine.Languages.LS("Game_Autoplay2List", 2)?.Text;
            }
            if (pickClosest == (int)Core.Options.GameOptions.Autoplay.Grand)
            {
                text = Engine.Languages.LS("Game_Autoplay2List", 3)?.Text;
            }

            go.AutoplayLevel = pickClosest;
            return true;
        }
        public void GameNumCB()
        {
            uint? cur = _gen.ReadGameNumberFromSavedGame(true);
            // The entry box starts out holding the current deal number when it is above 0, and
            // empty otherwise.
            if (cur != null && cur > 0)
            {
                _dealNumTextHolder = new Engine.StringHolder(cur + "");
            }
            else
            {
                _dealNumTextHolder = new Engine.StringHolder("");
            }

            // 4,200,000 × 1,000 + 94,967,295 = 4,294,967,295, which equals UInt32.MaxValue, so the
            // error is logged only if the platform's value differs.
            uint maxUint = 4200000u;
            maxUint *= 1000u;
            maxUint += 94967295u;

            if (System.UInt32.MaxValue != maxUint)
            {
                Engine.Log.Error("Update function: " + System.UInt32.MaxValue);
            }

            // Input is limited to 10 characters of numeric type, the digit count of the largest
            // uint.
            _mwin.PopupGetText(null,
                               Engine.Languages.LS("Game_EnterNewDealNumber")?.Text,
                               _dealNumTextHolder,
                               AfterGameNumPopupCB,
                               10,
                               null,
                               Engine.GUI.Button.TextEditType.Number);
        }

        public void AfterGameNumPopupCB(Engine.GUI.MWin.PopupResult popupResult)
        {
            if (popupResult != Engine.GUI.MWin.PopupResult.Ok)
            {
                return;
            }

            int n = _dealNumTextHolder.Value.Length;

            // Accepts only 1 to 10 characters, all of them ASCII digits.
            if (n < 1 ||
                n > 10)
            {
                return;
            }

            for (int i = 0; i < n; i++)
            {
                if (_dealNumTextHolder.Value[i] < '0' ||
                    _dealNumTextHolder.Value[i] > '9')
                {
                    return;
                }
            }

            uint num;
            // Ten-digit values above 4,294,967,295 fail to parse and are dropped silently.
            if (!uint.TryParse(_dealNumTextHolder.Value,
                              System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite,
                              System.Globalization.CultureInfo.InvariantCulture,
                              out num))
            {
                return;
            }

            // 0 is rejected, the same value GameNumCB treats as having no deal number.
            if (num == 0)
            {
                return;
            }

            _mwin.PopupMessage(null,
                               Engine.Languages.LS("Game_GameNumberNote")?.Text,
                               AfterGameNumPopup2CB);
        }

        /// <summary>
        /// The text is parsed again because only the string is kept between the two popups; a valid
        /// number starts a new game seeded with it.
        /// </summary>
        public void AfterGameNumPopup2CB(Engine.GUI.MWin.PopupResult popupResult)
        {
            // get seed num
            uint num;
            if (!uint.TryParse(_dealNumTextHolder.Value,
                              System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite,
                              System.Globalization.CultureInfo.InvariantCulture,
                              out num))
            {
                return;
            }

            if (num == 0)
            {
                return;
            }

            _game.GetScreens(false).GetMainCC().NewGameWithSeed(num);
        }

        public void RulesCB()
        {
            _mwin.GotoScreen(Core.SolScreens.HelpScreenId);
        }

        public void ScoresCB()
        {
            _mwin.GotoScreen(Core.SolScreens.ScoresScreenId);
        }

        public void StatsCB()
        {
            _mwin.GotoScreen(Core.SolScreens.StatsScreenId);
        }

        public void UpdateViewport()
        {
            // Only non-mobile platforms fit the viewport here, and only while the window is on and
            // showing the main screen.
            if (!Engine.Platform.IsMobile())
            {
                if (!_mwin.IsOn() ||
                    _mwin.GetCurrentScreen() != Core.SolScreens.MainScreenId)
                {
                    return;
                }

                Engine.GUI.Button b = _mainWinRenderBgText;
                if (Engine.Platform.IsMobile())
                {
                    b = _mainWinMainBgText;
                }

                UpdateViewportForButton(_game, b, ref _viewport);
            }
        }

        /// <summary>
        /// Converts the button's area, given in 640×480 layout units, into a pixel viewport for the
        /// current window, inset by 4 units on each side. For example, X 100 and width 200 give X
        /// 104 and width 192; in a 1280-wide window these become 208 and 384.
        /// </summary>
        internal static void UpdateViewportForButton(Core.SolGame game, Engine.GUI.Button button, ref Viewport viewport)
        {
            if (button == null)
            {
                return;
            }

            Core.Program program = game.GetProgram();

            Engine.Dimension area = button.GetActualAreaCopy();

            int left = (int)area.X;
            int top = (int)area.Y;
            int right = (int)area.X2;
            int bottom = (int)area.Y2;

            int borderSize = 4;

            int vpX = left + borderSize;
            int vpY = top + borderSize;
            int width = right - left - borderSize - borderSize;
            int height = bottom - top - borderSize - borderSize;

            viewport.X = vpX;
            viewport.Y = vpY;
            viewport.Width = width;
            viewport.Height = height;

            // Multiplying before dividing keeps the precision of the integer fields; dividing
            // first would cut the fractions off before scaling.
            viewport.X *= program._window.Size.W;
            viewport.Y *= program._window.Size.H;
            viewport.Width *= program._window.Size.W;
            viewport.Height *= program._window.Size.H;

            viewport.X /= 640;
            viewport.Y /= 480;
            viewport.Width /= 640;
            viewport.Height /= 480;

            // Full depth range.
            viewport.MinDepth = 0.0f;
            viewport.MaxDepth = 1.0f;
        }

        public override void TickCB()
        {
        }

        private void UpdateRuleButton(int? stage)
        {
            if (stage == null)
            {
                _mainWinRulesButton.SetTextLanguageToken("InGame_Rules");
            }
            else
            {
                _mainWinRulesButton.SetTextLanguageToken("Help_Tutorial");
            }

            // Only phones in portrait change the button areas. The tutorial label widens the rules
            // button 20 units to the left and narrows stats by 20, while the rules label restores
            // both saved areas.
            if (Engine.Platform.IsPhone() && _program.IsOrientationPortraitOrPortraitUpsideDown())
            {
                if (_mainWinRulesButton != null &&
                    _mainWinStatsButton != null &&
                    _rulesButtonArea != null &&
                    _statsButtonArea != null)
                {
                    if (stage == null)
                    {
                        Engine.Dimension area = _rulesButtonArea.Value;
                        _mainWinRulesButton.SetOrigArea(area);

                        area = _statsButtonArea.Value;
                        _mainWinStatsButton.SetOrigArea(area);
                    }
                    else
                    {
                        _mainWinStatsButton.SetOrigWidth(_statsButtonArea.Value.W - 20);
                        _mainWinRulesButton.SetOrigXPos(_rulesButtonArea.Value.X - 20);
                        _mainWinRulesButton.SetOrigWidth(_rulesButtonArea.Value.W + 20);
                    }
                }
            }
        }

        public override void RenderCB(Engine.GUI.RenderStage renderStage)
        {
            if (renderStage != Engine.GUI.RenderStage.PostMWin)
            {
                return;
            }
        }

        private void RenderCards()
        {
        }

        private void UpdateLayoutIfNeeded()
        {
        }

        /// <summary>
        /// Clears the seed cache so the next StartingCB reads the save file again and shows the new
        /// game's seed.
        /// </summary>
        public void GameStarted()
        {
            _lastShuffleSeed = null;
            _lastShuffleSeedFileName = null;
        }
    }
}

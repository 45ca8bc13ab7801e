/*
 * Runs the statistics screen for the current solitaire game. StartingCB is the entry point and
 * runs again after any reset: it adjusts the layout for mobile or desktop, loads the stats, and
 * restores the pie and graph range choices from the user's menu options. It then draws the
 * won/lost pie and the history graph. The graph shows either the daily win percentage or the
 * average time per game. It has one point per day for ranges up to MIN_GRAPH_DIVS days, and
 * averaged buckets for longer ranges. Button presses reach ButtonsCallback, which sends each one
 * to a small callback that saves the choice and redraws. UpdateGraph depends on
 * _numDaysSinceStart, which StartingCB must set first.
 */
using Engine;
using Engine.GUI;
using Solitaire.Core;

namespace Solitaire.GUI
{
    /// <summary>
    /// Controller for the stats screen. The buttons and window it uses (_mainWin*, _mwin, _program)
    /// come from StatsCollectionController; this class only sets their content, layout and
    /// reactions.
    /// </summary>
    public class StatsCC : StatsCollectionController
    {
        /// <summary>
        /// Used in three places: as the largest range drawn one point per day, as the number of
        /// buckets for longer ranges, and as the day count for the fourth pie choice and the third
        /// graph choice.
        /// </summary>
        private const int MIN_GRAPH_DIVS = 30;

        //////////////////////////////////////////////////////////////
        // Main cc.
        //////////////////////////////////////////////////////////////
        private readonly ColourRGBA PIE_HUMAN_COL = new ColourRGBA(Colour.GreenA1, 1.0f);
        private readonly ColourRGBA PIE_COMP_COL = new ColourRGBA(Colour.WineA1, 1.0f);
        private readonly ColourRGBA PIE_BORDER_COL = new ColourRGBA(Colour.BlueD3, 1.0f);
        private readonly ColourRGBA PIE_BORDER1_COL = new ColourRGBA(Colour.BlueD4, 1.0f);
        private readonly ColourRGBA PIE_BORDER2_COL = new ColourRGBA(Colour.BlueD3, 1.0f);

        /// <summary>
        /// Colour set 1 draws the percentage graph and set 2 draws the time graph. The axis, mark
        /// and border colours are shared by both.
        /// </summary>
        private readonly float GRAPH_LINE_THICKNESS = 1.0f;
        private readonly ColourRGBA GRAPH_LINE_COL1 = new ColourRGBA(Colour.AstronautBlue.Desaturate(0.4f).Lighten(0.2f), 1.0f);
        private readonly ColourRGBA GRAPH_FILL_COL1 = new ColourRGBA(Colour.AstronautBlue.Desaturate(0.4f).Darken(0.1f), 1.0f);
        private readonly ColourRGBA GRAPH_LINE_COL2 = new ColourRGBA(Colour.Pelorous.Desaturate(0.4f).Darken(0.1f), 1.0f);
        private readonly ColourRGBA GRAPH_FILL_COL2 = new ColourRGBA(Colour.Pelorous.Desaturate(0.4f).Darken(0.4f), 1.0f);
        private readonly ColourRGBA GRAPH_AXIS_COL = new ColourRGBA(Colour.White4, 1.0f);
        private readonly ColourRGBA GRAPH_MARK_COL = new ColourRGBA(Colour.White4, 1.0f);
        private readonly ColourRGBA GRAPH_BORDER_COL = new ColourRGBA(Colour.White3, 1.0f);

        /// <summary>
        /// Both references are fetched once in the constructor and asserted non-null. Every stats
        /// query goes through _game, with _gen.CurrentGame as the key.
        /// </summary>
        private SolGame _game; //!< Shortcut, not owner.
        private GenClass _gen; //!< Shortcut, not owner.
        /// <summary>
        /// Number of earlier days with stats for the current game, refreshed on every StartingCB. A
        /// value below 1 makes UpdateGraph hide the graph and disable the range choice. It also
        /// caps every graph range and picks the oldest day whose value seeds the carry-forward
        /// logic.
        /// </summary>
        private int _numDaysSinceStart;

        /// <summary>
        /// Nothing updates per frame; all redrawing happens when a button is pressed or on
        /// StartingCB.
        /// </summary>
        public override void TickCB()
        {
        }

        public override void RenderCB(RenderStage renderStage)
        {
        }

        /// <summary>
        /// Fails through Log.Assert if the game or its gen object is missing, since every later
        /// method dereferences both without checking.
        /// </summary>
        public StatsCC(SolGame game, Screens screens) : base(screens)
        {
            _game = game;
            Log.Assert(_game != null, "No game.");

            _gen = _game.GetGen();
            Log.Assert(_gen != null, "No gen.");

            _numDaysSinceStart = 0;
        }

        /// <summary>
        /// Also called after a reset, so every step here must give the same result when repeated.
        /// </summary>
        public override void StartingCB(object extraData = null)
        {
            // The graph background is needed below to size the graph on desktop, so without it the
            // setup stops after logging an error.
            if (_mainWinGraphBgText == null)
            {
                Log.ErrorInternalError();
                return;
            }

            if (_mainWinTempBgText != null)
            {
                _mainWinTempBgText.Hide();
            }

            // On mobile the done button acts as the window's escape button, and the title shows
            // the current game's name. The window's extra button, which ButtonsCallback treats as
            // reset, is made smaller and partly transparent.
            if (Platform.IsMobile())
            {
                _mainWinDoneButton.SetEscapeButtonForParentWindow();

                string titleString = Languages.GetStringFromTokenWithArg("Stats_GamesStatistics", _game.GetGen().GetCurrentGameName());
                _mainWinTitleTextButton.SetText(titleString);
                _mainWinTitleTextButton.GetWindow().SetTitleText(titleString);
                if (_mainWinTitleTextButton.GetWindow().GetExtraButton() != null)
                {
                    _mainWinTitleTextButton.GetWindow().MakeExtraButtonSmaller(2);
                    _mainWinTitleTextButton.GetWindow().GetExtraButton().SetTransparency(0.75f);
                }
            }
            else if (_mainWinTitleTextButton != null)
            {
                _mainWinTitleTextButton.Hide();
            }

            if (Platform.IsDesktop())
            {
                _mainWinGraphGraphButton.SetTextScale(0.7f);
                _mainWinGraphGraphButton.SetTextTransparency(0.5f);

                // The graph's area comes from the background's original area with inner margins
                // taken off. Because the graph's current area is not used, running this again
                // after a reset does not shrink it further.
                Dimension gbDimensions = _mainWinGraphBgText.GetOrigAreaCopy();
                _mainWinGraphGraphButton.SetOrigArea(gbDimensions.AddInnerMargin(40.0f, 10.0f, 40.0f, 5.0f));
            }

            // Stats must be loaded before reading the day count here and before UpdatePie and
            // UpdateGraph read any per-day values.
            _game.GetStats().LoadDataIfNeeded();
            _numDaysSinceStart = _game.GetStats().GetPrevDaysStatsForCurGame();

            // Pie options.
            _mainWinPieSetChoice.ChoiceAdjustWidthsUsingTextsWidths(true);
            // Five labels, matching the five cases in UpdatePie (0 to 3, and anything else).
            _mainWinPieSetChoice.ChoiceSetStringsLanguageToken(5, "Stats_Times1List");

            // The delegate saves the user's pick as an sbyte in ScPieSet, which UpdatePie reads to
            // choose how far back to look.
            _mainWinPieSetChoice.ChoiceSetSelAndUpdateCallback(_game.GetUserOptions().Menus.ScPieSet, delegate (Button x)
            {
                _game.GetUserOptions().Menus.ScPieSet = x.ChoiceGetSelSByte();
            }, false);

            // The pie can be drawn now; the graph waits until its draw style and colours are set
            // below.
            UpdatePie();

            // Graph options.
            _mainWinGraphSetChoice.ChoiceAdjustWidthsUsingTextsWidths(true);
            // Four labels, matching ScGraphSet values 0 to 3 in UpdateGraph.
            _mainWinGraphSetChoice.ChoiceSetStringsLanguageToken(4, "Stats_Times2List");

            _mainWinGraphSetChoice.ChoiceSetSelAndUpdateCallback(_game.GetUserOptions().Menus.ScGraphSet, delegate (Button x)
            {
                _game.GetUserOptions().Menus.ScGraphSet = x.ChoiceGetSelSByte();
            }, false);

            // Custom drawing style.
            GraphButton.DrawStyle ds = new GraphButton.DrawStyle();
            ds.Style = GraphButton.Style.LinesFilled;
            ds.DrawAxes = true;
            ds.DrawMarksType = GraphButton.DrawMarksType.EndMarks;
            ds.DrawBorders = false;
            ds.BorderThickness = 0.0f;
            ds.MarkThickness = 1.0f;
            ds.AxisThickness = 1.0f;
            ds.MarkLength = 1.0f;
            ds.BlockXGap = 0.0f;
            // Mobile drops the end marks that desktop keeps.
            if (Platform.IsMobile())
            {
                ds.DrawMarksType = GraphButton.DrawMarksType.NoMarks;
            }
            _mainWinGraphGraphButton.SetDrawStyle(ds);

            _mainWinGraphGraphButton.SetColours(new GraphButton.Colours { AxisCol = GRAPH_AXIS_COL, MarkCol = GRAPH_MARK_COL,
                    BorderCol = GRAPH_BORDER_COL });

            // Both callbacks rewrite ScGraphType as 0 or 1, set the history heading and call
            // UpdateGraph. Any stored non-zero type therefore becomes the time graph.
            if (_game.GetUserOptions().Menus.ScGraphType == 0)
            {
                GraphPercsCB();
            }
            else
            {
                GraphTimesCB();
            }

            _game.GetScreens().GetMainCC().SetupButtonsForConsoleLayout();
        }

        /// <summary>
        /// Moves the run of buttons from the won/lost heading through the graph-times button,
        /// following the button chain, so that the first one's Y1 equals bgButton.Y1 + yMargin. For
        /// example, a heading at Y1 200 with bgButton.Y1 100 and a margin of 10 gives a difference
        /// of 90, and every button in the run moves by 90.
        /// </summary>
        internal void UpdateForConsoleLayout(Button bgButton, float yMargin)
        {
            // Shuffle down the list of counts (but allow extra button to be offscreen).
            float difference = _mainWinWonLostTextText.Y1 - (bgButton.Y1 + yMargin);
            // The loop stops at the button after the graph-times button, or at the end of the
            // chain.
            for (Button b = _mainWinWonLostTextText; b != null && b != _mainWinGraphTimesButton.GetNextButton(); b = b.GetNextButton())
            {
                b.Y -= difference;
            }

            // Just keep t1 and t2 heights the same, shuffle down everything else, stretch bottom to keep things similar.
            float difY1 = _mainWinGraphSetChoice.Y1 - _mainWinGraphBgText.Y2;
            float difY2 = _mainWinGraphBgText.Y2 - _mainWinGraphGraphButton.Y2;
            float difGY1 = _mainWinGraphGraphButton.Y1 - _mainWinGraphBgText.Y1;

            _mainWinGraphSetChoice.Y2 = bgButton.Y2 - yMargin;

            _mainWinGraphBgText.StretchButtonY2(_mainWinGraphSetChoice.Y1 - difY1);
            _mainWinGraphGraphButton.Y = _mainWinGraphBgText.Y + difGY1;
            _mainWinGraphGraphButton.StretchButtonY2(_mainWinGraphBgText.Y2 - difY2);
        }

        /// <summary>
        /// Returns true only when the button was handled. Specific buttons are tested before the
        /// generic window tests, so a button that matches both takes its specific action.
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            if (b == null)
            {
                Log.ErrorInternalError();
                return false;
            }

            if (b == _mainWinPieSetChoice)
            {
                PieSetCB();
            }
            else if (b == _mainWinGraphSetChoice)
            {
                GraphSetCB();
            }
            else if (b == _mainWinResetButton)
            {
                ResetCB();
            }
            else if (Platform.IsMobile() && b.IsExtraButtonOfParentWindow())
            {
                ResetCB();
            }
            else if (b == _mainWinGraphPercsButton)
            {
                GraphPercsCB();
            }
            else if (b == _mainWinGraphTimesButton)
            {
                GraphTimesCB();
            }
            else if (b != null && b.IsEscapeButtonOfParentWindow())
            {
                DoneCB();
            }
            else if (Platform.IsMobile() && b.IsHideButtonOfParentWindow())
            {
                DoneCB();
            }
            else
            {
                return false;
            }

            // Handled message.
            return true;
        }

        /// <summary>
        /// Re-shows everything from the pie to the total count in the button chain, then fills the
        /// pie for the current game over the window picked by ScPieSet.
        /// </summary>
        public void UpdatePie()
        {
            int numPlayed = 0;
            int numWon = 0;

            // Change any previous no-data setup.
            for (Button b = _mainWinWonLostPiePie; b != _mainWinTotalNumText.GetNextButton(); b = b.GetNextButton())
            {
                b.Show();
            }
            _mainWinPieNoDataTextText.Hide();

            // Number of days to look back.
            if (_game.GetUserOptions().Menus.ScPieSet == 0)
            {
                _game.GetStats().GetGameStats(_gen.CurrentGame, -1, out numPlayed, out numWon);
            }
            else if (_game.GetUserOptions().Menus.ScPieSet == 1)
            {
                _game.GetStats().GetGameStats(_gen.CurrentGame, 0, out numPlayed, out numWon);
            }
            else if (_game.GetUserOptions().Menus.ScPieSet == 2)
            {
                _game.GetStats().GetGameStats(_gen.CurrentGame, 7, out numPlayed, out numWon);
            }
            else if (_game.GetUserOptions().Menus.ScPieSet == 3)
            {
                _game.GetStats().GetGameStats(_gen.CurrentGame, MIN_GRAPH_DIVS, out numPlayed, out numWon);
            }
            else
            {
                _game.GetStats().GetGameStats(_gen.CurrentGame, 365, out numPlayed, out numWon);
            }

            SetupPieDetails(_mainWinWonLostPiePie, _mainWinPieBgText,
                _mainWinWonNumText, _mainWinWonPercText, _mainWinLostNumText, _mainWinLostPercText,
                _mainWinTotalNumText, numPlayed, numWon);
        }

        /// <summary>
        /// Shared setup for a pie and its six labels: it draws the pie from numWon out of numPlayed
        /// and writes the counts and percentages.
        /// </summary>
        public void SetupPieDetails(Button pieB, Button bgB, Button wonNumB, Button wonPercB,
               Button lostNumB, Button lostPercB, Button totalNumB, int numPlayed, int numWon)
        {
            // In mobile portrait the pie's height becomes the background's original height minus
            // 10, scaled by the window's narrow-screen ratio, with its vertical centre kept.
            if (Platform.IsMobile() && _program.IsOrientationPortraitOrPortraitUpsideDown())
            {
                float w = bgB.GetOrigAreaHeight() - 10.0f;
                w *= _program._window._yNarrowscreenRatioForGUI;
                pieB.SetHeightPreseveYCenter(w);
            }

            // With no games, a fixed half-filled pie in border colours serves as the placeholder,
            // drawn fully opaque.
            if (numPlayed <= 0)
            {
                pieB.SetTransparency(1.0f);
                pieB.PieSetValuesFloat(0.5f, 1.0f);
                pieB.PieSetColours(PIE_BORDER2_COL, PIE_BORDER2_COL, PIE_BORDER1_COL);
            }
            else
            {
                pieB.SetTransparency(0.7f);
                pieB.PieReset();
                pieB.PieSetValuesFloat(numWon, numPlayed);
                pieB.PieSetColours(PIE_HUMAN_COL, PIE_COMP_COL, PIE_BORDER_COL);
            }

            wonNumB.SetText(numWon.ToString());
            // The lost count is derived as played minus won. For example, 9 played with 7 won
            // shows 7, 2 and 9.
            lostNumB.SetText((numPlayed - numWon).ToString());
            totalNumB.SetText(numPlayed.ToString());

            if (numPlayed > 0)
            {
                // Each percentage is rounded on its own; 7 won of 9 gives about 77.8, shown as
                // "(78%)", and 2 lost gives about 22.2, shown as "(22%)".
                wonPercB.SetText("(" + Math.Round(numWon * 100.0f / numPlayed).ToString() + "%)");
                lostPercB.SetText("(" + Math.Round((numPlayed - numWon) * 100.0f / numPlayed).ToString() + "%)");
            }
            else
            {
                // Labels are blanked when nothing was played, so there is no division by zero.
                wonPercB.SetText("");
                lostPercB.SetText("");
            }
        }

        /// <summary>
        /// Rebuilds the history graph from per-day stats. It picks the range from ScGraphSet and
        /// caps it at _numDaysSinceStart. It then fills one line either day by day or in averaged
        /// buckets, and sets the top label and the two date labels.
        /// </summary>
        public void UpdateGraph()
        {
            string percTimeString = "100%";
            sbyte type = _game.GetUserOptions().Menus.ScGraphType;
            if (type > 0)
            {
                percTimeString = "0:00:00";
            }

            // With no earlier days on record there is nothing to plot, so the graph is hidden and
            // the range choice is disabled. Later passes through TurnOffGraph leave the choice as
            // it is.
            if (_numDaysSinceStart < 1)
            {
                // No graph.
                TurnOffGraph();
                _mainWinGraphSetChoice.Disable();

                return;
            }

            // Three forms of today's date for the right-hand label: day and month, the same with
            // the full year, and the same with an apostrophe and the year without its century. The
            // two longer forms are used only when the range starts in an earlier year.
            Date currentDate = Date.CurrentDateLocal;
            string dateString = currentDate.Day.ToString() + " " + Languages.LS("Misc_MonthsShortList", (int)currentDate.Month);
            string dateString2 = currentDate.Day.ToString() + " " + Languages.LS("Misc_MonthsShortList", (int)currentDate.Month) +
                " " + currentDate.Year.ToString();
            string dateString3 = currentDate.Day.ToString() + " " + Languages.LS("Misc_MonthsShortList", (int)currentDate.Month) +
                " '" + Date.GetYearWithoutCentury(currentDate.Year).ToString();

            _mainWinGraphGraphButton.Show();
            _mainWinGraphNoDataTextText.Hide();

            // Number of days to look back.
            int numDays = 0;
            // Choice 0 covers every day on record; choices 1 to 3 cover 7, MIN_GRAPH_DIVS and 365
            // days.
            if (_game.GetUserOptions().Menus.ScGraphSet == 0)
            {
                numDays = _numDaysSinceStart;
            }
            else if (_game.GetUserOptions().Menus.ScGraphSet == 1)
            {
                numDays = 7;
            }
            else if (_game.GetUserOptions().Menus.ScGraphSet == 2)
            {
                numDays = MIN_GRAPH_DIVS;
            }
            else if (_game.GetUserOptions().Menus.ScGraphSet == 3)
            {
                numDays = 365;
            }
            else
            {
                return;
            }

            // Limit from special '0' above (or too much time).
            if (numDays > _numDaysSinceStart)
            {
                numDays = _numDaysSinceStart;
            }

            // Current day can't be graphed without some finish time stat saved.
            if (numDays < 1)
            {
                // No graph.
                TurnOffGraph();

                return;
            }

            // Default.
            _mainWinGraphGraphButton.RemoveAllLines();
            if (type > 0)
            {
                _mainWinGraphGraphButton.AddLine(GRAPH_LINE_THICKNESS,
                       GRAPH_LINE_COL2, GRAPH_FILL_COL2);
            }
            else
            {
                _mainWinGraphGraphButton.AddLine(GRAPH_LINE_THICKNESS,
                       GRAPH_LINE_COL1, GRAPH_FILL_COL1);
            }

            // Every SetHorizontalMarkValue call below falls between this call and
            // EndSettingHorizontalMarkValues.
            _mainWinGraphGraphButton.BeginSettingHorizontalMarkValues();

            // The percentage axis starts at 100 and can only grow, so its top is at least 100.
            // maxTime starts at 0 and is found from the data.
            float max = 100.0f;
            int maxTime = 0;
            // Daily mode draws numDays + 1 points. Index i is day numDays - i before today, so i =
            // 0 is the oldest day and i = numDays is today. For example, with numDays 7 there are
            // 8 points, from 7 days ago up to today.
            if (numDays <= MIN_GRAPH_DIVS)
            {
                if (type > 0)
                {
                    // Find the maximum.
                    for (int i = 0; i <= numDays; i++)
                    {
                        int timeForTheDay = GetTimeForAPreviousDay(numDays - i, out int numPlayed);
                        if (timeForTheDay > maxTime)
                        {
                            maxTime = timeForTheDay;
                        }
                    }

                    // When every day's average is 0, the axis uses 3600 seconds as its top instead
                    // of a zero-height range.
                    if (maxTime == 0)
                    {
                        // Seconds.
                        maxTime = 3600;
                    }

                    _mainWinGraphGraphButton.SetMarks(0, numDays, numDays + 1, 0, maxTime);

                    // Fill in the correct Y values.
                    int lastGoodTime = GetTimeForAPreviousDay(_numDaysSinceStart, out int numPlayedX);
                    if (lastGoodTime > maxTime)
                    {
                        lastGoodTime = maxTime;
                    }

                    if (numPlayedX <= 0)
                    {
                        Log.Error("File Error");
                    }

                    // Each index is written twice when the day has games, and the second write is
                    // the same value. Days without games repeat the last day that had games, so
                    // the line stays flat through gaps rather than dropping to 0.
                    for (int i = 0; i <= numDays; i++)
                    {
                        // Get value.
                        int timeForTheDay = GetTimeForAPreviousDay(numDays - i, out int numPlayed);

                        // Some values returned in 0.0f are 'no data' state.
                        if (numPlayed > 0)
                        {
                            _mainWinGraphGraphButton.SetHorizontalMarkValue(0, i, timeForTheDay);
                            lastGoodTime = timeForTheDay;
                        }
                        _mainWinGraphGraphButton.SetHorizontalMarkValue(0, i, lastGoodTime);
                    }
                }
                else
                {
                    // Find the maximum.
                    for (int i = 0; i <= numDays; i++)
                    {
                        float percForTheDay = GetPercentageForAPreviousDay(numDays - i, out int numPlayed);
                        if (percForTheDay > max)
                        {
                            max = percForTheDay;
                        }
                    }

                    // Current day can't be done.
                    if (max == 0.0f)
                    {
                        max = 100.0f;
                    }

                    _mainWinGraphGraphButton.SetMarks(0, numDays, numDays + 1, 0, (decimal)max);

                    // Fill in the correct Y values.
                    float lastGoodPerc = GetPercentageForAPreviousDay(_numDaysSinceStart, out int numPlayedX);
                    if (numPlayedX <= 0)
                    {
                        Log.Error("File Error");
                    }

                    // Same carry-forward rule as the time graph. A day whose percentage is 0 but
                    // which had games is still plotted as 0, because only numPlayed tells "no
                    // data" apart from a real 0.
                    for (int i = 0; i <= numDays; i++)
                    {
                        // Get value.
                        float percForTheDay = GetPercentageForAPreviousDay(numDays - i, out int numPlayed);
                        if (numPlayed > 0)
                        {
                            _mainWinGraphGraphButton.SetHorizontalMarkValue(0, i, (decimal)percForTheDay);
                            lastGoodPerc = percForTheDay;
                        }
                        else if (lastGoodPerc >= 0.0f)
                        {
                            // Use previous or no drop in percentage.
                            _mainWinGraphGraphButton.SetHorizontalMarkValue(0, i, (decimal)lastGoodPerc);
                        }
                        else
                        {
                            // First record.
                            _mainWinGraphGraphButton.SetHorizontalMarkValue(0, i, 0);
                            lastGoodPerc = 0.0f;
                        }
                    }
                }
            }
            else
            {
                // There's max MIN_GRAPH_DIVS+1 markers. This acts like an average going from
                // date earliest to date latest.

                // El steppo.
                float step = numDays / (float)MIN_GRAPH_DIVS;

                // Set up X data.
                int prevb = -1;
                int numPoints = 0;
                // At most MIN_GRAPH_DIVS points are stored. The numPoints < MIN_GRAPH_DIVS checks
                // keep writes inside these arrays even if the float loop runs one more time.
                float[] perc = new float[MIN_GRAPH_DIVS];
                int[] timeValues = new int[MIN_GRAPH_DIVS];

                // Init to data from the eldest day taken, if possible.
                float lastGoodPerc = GetPercentageForAPreviousDay(_numDaysSinceStart, out int numPlayedY);
                int lastGoodTime = GetTimeForAPreviousDay(_numDaysSinceStart, out numPlayedY);
                if (numPlayedY <= 0)
                {
                    Log.Error("File Error");
                }
                // The index i counts from the oldest day, as in daily mode. Each bucket runs from
                // the day after the previous bucket's end up to round(f + step), capped at
                // numDays. For 365 days the first bucket is 0 to 12 and the second is 13 to 24. A
                // pass whose start is already past numDays adds no point.
                for (float f = 0; f <= numDays; f += step)
                {
                    int a = prevb + 1;
                    int b = Math.Round(f + step);

                    // Cap at end of intervals.
                    if (a <= numDays)
                    {
                        if (b > numDays)
                        {
                            b = numDays;
                        }

                        // Averages only over days that had games. If exactly one day had games,
                        // its value is used as it is. If no day had games, the bucket repeats the
                        // last good value.
                        if (type > 0)
                        {
                            // Sum over the interval.
                            int sum = 0;
                            int hasData = 0;
                            for (int i = a; i <= b; i++)
                            {
                                // Get value.
                                int percForTheDay = GetTimeForAPreviousDay(numDays - i, out int numPlayed);
                                if (numPlayed > 0)
                                {
                                    sum += percForTheDay;
                                    hasData++;
                                }
                            }

                            // Average if there are points.
                            if (hasData > 1)
                            {
                                sum /= hasData;
                            }

                            // Cap if we cap the x-axis size.
                            if (numPoints < MIN_GRAPH_DIVS)
                            {
                                if (hasData > 0)
                                {
                                    timeValues[numPoints] = sum;
                                    lastGoodTime = sum;
                                }
                                else
                                {
                                    // First record.
                                    timeValues[numPoints] = lastGoodTime;
                                }

                                if (timeValues[numPoints] > maxTime)
                                {
                                    maxTime = timeValues[numPoints];
                                }
                            }
                        }
                        else
                        {
                            // Sum over the interval.
                            float sum = 0.0f;
                            int hasData = 0;
                            for (int i = a; i <= b; i++)
                            {
                                // Get value.
                                float percForTheDay = GetPercentageForAPreviousDay(numDays - i, out int numPlayed);
                                if (numPlayed > 0)
                                {
                                    sum += percForTheDay;
                                    hasData++;
                                }
                            }

                            // Average if there are points.
                            if (hasData > 1)
                            {
                                sum /= hasData;
                            }

                            // Cap if we cap the x-axis size.
                            if (numPoints < MIN_GRAPH_DIVS)
                            {
                                if (hasData > 0)
                                {
                                    perc[numPoints] = sum;
                                    lastGoodPerc = sum;
                                }
                                else if (lastGoodPerc >= 0.0f)
                                {
                                    // Use previous.
                                    perc[numPoints] = lastGoodPerc;
                                }
                                else
                                {
                                    // First record.
                                    perc[numPoints] = 0.0f;
                                    lastGoodPerc = 0.0f;
                                }

                                if (perc[numPoints] > max)
                                {
                                    max = perc[numPoints];
                                }
                            }
                        }
                        numPoints++;
                    }

                    prevb = b;
                }

                if (numPoints > MIN_GRAPH_DIVS)
                {
                    numPoints = MIN_GRAPH_DIVS;
                }

                if (type > 0)
                {
                    if (maxTime == 0)
                    {
                        // Use seconds.
                        maxTime = 3600;
                    }

                    // The x axis runs from 0 to numPoints - 1 with one mark per bucket, instead of
                    // one per day.
                    _mainWinGraphGraphButton.SetMarks(0, numPoints - 1, numPoints, 0, maxTime);

                    for (int i = 0; i < numPoints; i++)
                    {
                        _mainWinGraphGraphButton.SetHorizontalMarkValue(0, i, timeValues[i]);
                    }
                }
                else
                {
                    // Current day can't be done.
                    if (max == 0.0f)
                    {
                        max = 100.0f;
                    }

                    _mainWinGraphGraphButton.SetMarks(0, numPoints - 1, numPoints, 0, (decimal)max);
                    for (int i = 0; i < numPoints; i++)
                    {
                        _mainWinGraphGraphButton.SetHorizontalMarkValue(0, i, (decimal)perc[i]);
                    }
                }
            }

            _mainWinGraphGraphButton.EndSettingHorizontalMarkValues();

            if (type > 0)
            {
                // The top label uses the game clock's formatter on maxTime multiplied by 10. The
                // percentage label is the rounded axis top, such as "100%".
                percTimeString = _game.GetGameTime().GetTimeString(maxTime * 10, false).Text;
            }
            else
            {
                percTimeString = Math.Round(max).ToString() + "%";
            }

            // The left label is the date numDays ago. It shows only day and month when it is in
            // the same year as today. Otherwise both labels gain a year: an apostrophe and the
            // year without its century when both dates share a century, or the full year when they
            // do not.
            Date oldDate = Date.CurrentDateLocal.AddDays(-numDays);
            if (oldDate.Year == currentDate.Year)
            {
                string minString = oldDate.Day.ToString() + " " + Languages.LS("Misc_MonthsShortList", (int)oldDate.Month);
                if (type > 0)
                {
                    _mainWinGraphGraphButton.SetTexts(percTimeString, "0:00", minString, dateString);
                }
                else
                {
                    _mainWinGraphGraphButton.SetTexts(percTimeString, "0%", minString, dateString);
                }
            }
            else
            {
                string minString = oldDate.Day.ToString() + " " + Languages.LS("Misc_MonthsShortList", (int)oldDate.Month);
                string maxString;
                if (Date.GetCenturyOfYear(oldDate.Year) == Date.GetCenturyOfYear(currentDate.Year))
                {
                    // Same century, don't include century in date string.
                    minString = minString + " '" + Date.GetYearWithoutCentury(oldDate.Year).ToString();
                    maxString = dateString3;
                }
                else
                {
                    // Not same century, include century in date string.
                    minString = minString + " " + oldDate.Year.ToString();
                    maxString = dateString2;
                }

                if (type > 0)
                {
                    _mainWinGraphGraphButton.SetTexts(percTimeString, "0:00", minString, maxString);
                }
                else
                {
                    _mainWinGraphGraphButton.SetTexts(percTimeString, "0%", minString, maxString);
                }
            }
        }

        /// <summary>
        /// Win percentage for one earlier day, or 0 when no games were played. The out count lets
        /// callers tell "no data" from a real 0%. For example, 3 won of 4 played gives 75.
        /// </summary>
        public float GetPercentageForAPreviousDay(int numDaysPrev, out int numPlayed)
        {
            _game.GetStats().GetGameStatsForAPreviousDay(_gen.CurrentGame, numDaysPrev, out numPlayed, out int numWon, out int _);
            if (numPlayed <= 0)
            {
                return 0;
            }

            return numWon * 100.0f / numPlayed;
        }

        /// <summary>
        /// Average of the day's total seconds over its games, using integer division, so 250 over 3
        /// games gives 83. It returns 0 when no games were played.
        /// </summary>
        public int GetTimeForAPreviousDay(int numDaysPrev, out int numPlayed)
        {
            _game.GetStats().GetGameStatsForAPreviousDay(_gen.CurrentGame, numDaysPrev, out numPlayed, out int _, out int totalSeconds);
            if (numPlayed <= 0)
            {
                return 0;
            }

            return totalSeconds / numPlayed;
        }

        /// <summary>
        /// Clears the line and labels and sets the marks to a minimal 0-to-1 range before hiding
        /// the graph, so nothing from the previous range is left in it when it is shown again. The
        /// no-data text takes its place.
        /// </summary>
        public void TurnOffGraph()
        {
            _mainWinGraphGraphButton.RemoveAllLines();
            _mainWinGraphGraphButton.SetTexts(null, null, null, null);
            _mainWinGraphGraphButton.SetMarks(0, 1, 2, 0, 1);
            _mainWinGraphGraphButton.Hide();

            _mainWinGraphNoDataTextText.Show();
        }

        public void PieSetCB()
        {
            UpdatePie();
        }

        public void GraphSetCB()
        {
            UpdateGraph();
        }

        /// <summary>
        /// Saves the graph type as 0 (percentage), switches the history heading to match, and
        /// redraws.
        /// </summary>
        public void GraphPercsCB()
        {
            _game.GetUserOptions().Menus.ScGraphType = 0;
            _mainWinWonLostHistoryTextText.SetTextLanguageToken("Stats_PercGamesWonHistory");

            UpdateGraph();
        }

        /// <summary>
        /// Saves the graph type as 1 (average time), switches the history heading to match, and
        /// redraws.
        /// </summary>
        public void GraphTimesCB()
        {
            _game.GetUserOptions().Menus.ScGraphType = 1;
            _mainWinWonLostHistoryTextText.SetTextLanguageToken("Stats_GamesWonTimesHistory");

            UpdateGraph();
        }

        /// <summary>
        /// Shows a three-button popup whose first two buttons are relabelled "this game" and "all
        /// games". The widened buttons and new labels apply to this popup only, and the button
        /// widths are restored right after it opens.
        /// </summary>
        public void ResetCB()
        {
            _mwin.PopupMakeButtonsWide();
            _mwin.PopupChangeButtonTextsForNextPopup(Languages.LS("Stats_ThisGame")?.Text,
                Languages.LS("Stats_AllGames")?.Text, null);
            _mwin.PopupYesNoCancel(Languages.LS("Stats_ResetStatistics")?.Text,
                    Languages.LS("Stats_ResetStatisticsQuestion")?.Text, AfterResetPopupCB);
            _mwin.PopupRestoreButtonWidths();
        }

        /// <summary>
        /// Ok resets only the current game and reruns StartingCB to reload and redraw everything.
        /// No asks for a second confirmation before resetting all games. Any other result does
        /// nothing.
        /// </summary>
        public void AfterResetPopupCB(MWin.PopupResult popupResult)
        {
            if (popupResult == MWin.PopupResult.Ok)
            {
                _game.GetStats().ResetThisGame();
                StartingCB();
            }
            else if (popupResult == MWin.PopupResult.No)
            {
                _mwin.PopupOkCancel(Languages.LS("Stats_ResetAllStatistics")?.Text,
                        Languages.LS("Stats_ResetAllStatisticsQuestion")?.Text, AfterResetPopup2CB);
            }
        }

        /// <summary>
        /// Only an explicit Ok resets the stats of all games; afterwards the screen is rebuilt
        /// through StartingCB.
        /// </summary>
        public void AfterResetPopup2CB(MWin.PopupResult popupResult)
        {
            if (popupResult != MWin.PopupResult.Ok)
            {
                return;
            }

            _game.GetStats().ResetAllGames();
            StartingCB();
        }

        public void DoneCB()
        {
            _mwin.GoBackToPreviousScreen();
        }
    }
}

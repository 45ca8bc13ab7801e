/*
 * Builds and draws a chart inside a GUI button. One or more series become coloured triangle lists
 * in line, filled, line-plus-fill, block or candlestick style, with axes, ticks, grid lines and
 * labels around them. Data enters through AddLine plus AddPoint or SetFromOhlcSet, or through
 * SetMarks followed by the Begin/SetHorizontalMarkValue/End sequence. DoneAddingPoints scans the
 * data for ranges and gaps, picks the slot count and fills each line's HorzMarkValues, and
 * CalcMarks spaces the mark values and builds their texts. PositionUpdated then sizes every
 * triangle list, lays out the plot edges held in the _ax/_ay fields, reruns DoneAddingPoints
 * internally and has UpdateHorzMark place each slot's triangles. Render only replays the prepared
 * lists, so geometry changes reach the screen through PositionUpdated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine.Finance;

namespace Engine.GUI
{
    /// <summary>
    /// A Button whose face is a chart. It keeps the series in _lines and every layout result in
    /// fields, so Render only replays triangle lists that earlier calls prepared.
    /// </summary>
    public class GraphButton : Button
    {
        /// <summary>
        /// Series in draw order, indexed by the lineNum that the public methods take. Each entry
        /// owns its triangle lists, and RenderGraph draws later entries over earlier ones.
        /// </summary>
        public List<LineInfo> _lines = new List<LineInfo>();
        /// <summary>
        /// Horizontal data range. It holds Unix times from ToUnixTimeLocal for candlesticks, XIndex
        /// values for manual points, or whatever SetMarks was given; CalcMarks spaces the mark
        /// values across it.
        /// </summary>
        private decimal _horzLowVal;
        private decimal _horzHighVal;
        /// <summary>
        /// Count of usable marks. After SetMarks, _horzMarks holds one more entry than this, and
        /// GetNumHorzMarksToDraw turns this count into a slot count for the current style.
        /// </summary>
        private int _numHorzMarks;
        /// <summary>
        /// Value mapped to the plot's bottom edge. SetMarks sets it to the low value; when vertical
        /// grid lines or texts are on, PositionUpdated rounds it down to the grid step (low 123
        /// with step 100 gives 100), so bars start on a grid line.
        /// </summary>
        private decimal _baseLowVal;
        private decimal _vertLowVal;
        private decimal _vertHighVal;
        /// <summary>
        /// Largest candle volume. DoneAddingPoints starts it at 0.1, so the volume-bar ratio in
        /// UpdateHorzMark has a positive divisor even when every volume is 0.
        /// </summary>
        private decimal _maxVolume;

        /// <summary>
        /// Digit counts for the "N" format of horizontal mark texts and vertical grid texts. The
        /// vertical count comes from GetNumDecimalPlaces over the vertical range.
        /// </summary>
        private decimal _horzNumDecimalPlaces;
        private decimal _vertNumDecimalPlaces;

        /// <summary>
        /// Screen anchors of the texts at the axis ends. PositionUpdated works them out from the
        /// plot edges and RenderTexts reads them.
        /// </summary>
        private float _textVertAxisTopX;
        private float _textVertAxisTopY;
        private float _textVertAxisBotX;

        private float _textVertAxisBotY;

        private float _textHorzAxisLeftX;
        private float _textHorzAxisLeftY;

        private float _textHorzAxisRightX;
        private float _textHorzAxisRightY;

        private DrawStyle _drawStyle;

        private HorzAndVertLinesSettings _horzLineSettings;

        private HorzAndVertLinesSettings _vertLineSettings;

        private Colours _colours;

        /// <summary>
        /// True for every style except candlesticks, whose value axis, ticks and labels sit on the
        /// right.
        /// </summary>
        private bool _yAxisOnLeft;
        /// <summary>
        /// Steps along the value axis, each with a transform position, a screen position and a
        /// label. They are drawn as horizontal strips across the plot.
        /// </summary>
        private VertLinesInfo[] _vertLines;

        /// <summary>
        /// Minor ticks per grid step: 0, 2, 4 or 10. The count is chosen from the step's pixel
        /// height so that ticks stay more than 5 units apart.
        /// </summary>
        private int _numMarksBetweenVertLines;

        /// <summary>
        /// Per-tick step in transform units; RenderGraph adds it to move the tick shapes up the
        /// axis.
        /// </summary>
        private float _marksBetweenVertLinesYGap1;

        /// <summary>
        /// The same per-tick step in screen units, negative because ticks move upward. RenderGraph
        /// compares the running value with _ay1 to skip ticks above the plot.
        /// </summary>
        private float _marksBetweenVertLinesYGap2;

        /// <summary>
        /// Optional placement of blocks within their slot, set by SetBlocksOffset. _blocksOffsetX
        /// shifts a block by that fraction of the slot width and _blocksOffsetW sets its width as a
        /// fraction of the slot.
        /// </summary>
        private bool _blocksOffsetSet;
        private float _blocksOffsetX;

        private float _blocksOffsetW;
        /// <summary>
        /// Horizontal marks, each with its axis value, transform x position, texts and measured
        /// width. SetMarks allocates one spare entry; for block and candle styles that entry holds
        /// the right edge of the last slot.
        /// </summary>
        private HorzMarkInfo[] _horzMarks;

        /// <summary>
        /// Optional custom texts at the four axis ends. While this is null, RenderTexts returns
        /// before drawing any mark or grid labels.
        /// </summary>
        private TextsInfo _textInfos;

        /// <summary>
        /// Widest unscaled label of any mark. RenderTexts uses it to decide whether neighbouring
        /// labels would overlap.
        /// </summary>
        private float _horzMarksMaxDrawWidthUnscaled;
        /// <summary>
        /// Widest unscaled value-axis label. PositionUpdated reserves this width, times the text
        /// scale, beside the value axis and lays out again when it changes.
        /// </summary>
        private float _vertLinesMaxTextDrawWidthUnscaled;
        private bool _volumesInGraph;
        private float _volumesHeight;

        /// <summary>
        /// Screen distance between the first two marks, computed in PositionUpdated.
        /// </summary>
        private float _horzMarksXGap;

        /// <summary>
        /// Fixed-size lists built in the constructor: axis and border with 4 triangles, the rest
        /// with 2. The tick and grid shapes are built around 0 on one axis and moved by a transform
        /// for each copy drawn.
        /// </summary>
        private TriangleList _axisTriList;
        private TriangleList _axisVolTriList;
        private TriangleList _hlinesTriList;
        private TriangleList _vlinesTriList;
        private TriangleList _borderTriList;

        private TriangleList _markTriList1n;
        private TriangleList _markTriList1w;
        private TriangleList _markTriList2;

        /// <summary>
        /// Re-entry guard. DoneAddingPoints can reach PositionUpdated through SetMarks, and
        /// PositionUpdated calls DoneAddingPoints for every line, so a nested call returns at once.
        /// </summary>
        private bool _inDoneAddingPointsMethod;

        /// <summary>
        /// True between BeginSettingHorizontalMarkValues and EndSettingHorizontalMarkValues.
        /// SetHorizontalMarkValue refuses values outside that window.
        /// </summary>
        private bool _settingHorizontalMarkValues;

        /// <summary>
        /// Plot edges in screen units. _ax1 and _ax2 bound the slots, and _ax2e is how far the
        /// bottom axis and grid strips reach. _ay1 is the top, _ay2b is the bottom axis, and _ay2a
        /// is the baseline values are measured from (_ay2b less the volume strip).
        /// </summary>
        private float _ax1;
        private float _ay1;
        private float _ax2;
        private float _ax2e;
        private float _ay2a;
        private float _ay2b;

        /// <summary>
        /// The triangle lists are created before Reset and PositionUpdated run, because
        /// PositionUpdated returns at once while _axisTriList is null. PositionUpdated then lays
        /// out the empty chart.
        /// </summary>
        public GraphButton(MWin mwin, string id, Group parent, string texbutId, float x, float y, float w, float h) : base(mwin, id, parent, ButtonType.Graph, texbutId, null, x, y, w, h)
        {
            _axisTriList = new TriangleList(mwin._program, TriangleList.Type.PosCol, 4);
            _axisVolTriList = new TriangleList(mwin._program, TriangleList.Type.PosCol, 2);
            _hlinesTriList = new TriangleList(mwin._program, TriangleList.Type.PosCol, 2);
            _vlinesTriList = new TriangleList(mwin._program, TriangleList.Type.PosCol, 2);
            _borderTriList = new TriangleList(mwin._program, TriangleList.Type.PosCol, 4);

            _markTriList1n = new TriangleList(mwin._program, TriangleList.Type.PosCol, 2);
            _markTriList1w = new TriangleList(mwin._program, TriangleList.Type.PosCol, 2);
            _markTriList2 = new TriangleList(mwin._program, TriangleList.Type.PosCol, 2);

            Reset();
            PositionUpdated();
        }

        /// <summary>
        /// On finalization, drops the marks, texts, grid steps and series, then restores the
        /// default settings.
        /// </summary>
        ~GraphButton()
        {
            Free();
            Reset();
        }

        /// <summary>
        /// Restores the default 0 to 100 ranges and rebuilds the draw style and colours from the
        /// window's settings and layout. Free at the end also empties _lines, so every series has
        /// to be added again with AddLine after a reset.
        /// </summary>
        public override void Reset()
        {
            _horzLowVal = 0;
            _horzHighVal = 100;
            _horzMarks = null;

            _baseLowVal = 0;
            _vertLowVal = 0;
            _vertHighVal = 100;

            MWin.LayoutSettings ls = GetLayoutSettings();
            _drawStyle = new DrawStyle();
            _drawStyle.Style = _mwin._settings.GraphStyle;
            _drawStyle.DrawAxes = _mwin._settings.GraphDrawAxes;
            _drawStyle.DrawMarksType = _mwin._settings.GraphDrawMarks;
            _drawStyle.DrawBorders = _mwin._settings.GraphShowBorders;
            _drawStyle.OuterSpacing = ls.GraphOuterSpacing;
            _drawStyle.BorderThickness = ls.GraphBorderLineThickness;
            _drawStyle.AxisThickness = ls.GraphAxisThickness;
            _drawStyle.MarkThickness = ls.GraphMarkThickness;
            _drawStyle.MarkLength = ls.GraphMarkLength;
            _drawStyle.BlockXGap = 0;

            _horzLineSettings = new HorzAndVertLinesSettings();
            _vertLineSettings = new HorzAndVertLinesSettings();

            _colours = new Colours();
            _colours.AxisCol = new ColourRGBA(_mwin._settings.GraphAxesCol);
            _colours.MarkCol = new ColourRGBA(_mwin._settings.GraphMarksCol);
            _colours.BorderCol = new ColourRGBA(_mwin._settings.GraphBorderCol);

            _blocksOffsetSet = false;
            _blocksOffsetX = 0;
            _blocksOffsetW = 0;

            Free();
            CalcMarks();
        }

        /// <summary>
        /// Replaces the whole style and rebuilds the geometry. The style decides the triangle count
        /// per slot (4 for candlesticks, 2 otherwise), the minimum mark count and which side the
        /// value axis is on.
        /// </summary>
        public void SetDrawStyle(DrawStyle drawStyle)
        {
            _drawStyle = drawStyle;
            PositionUpdated();
        }

        /// <summary>
        /// Changes only the fields whose argument is non-null, then rebuilds the geometry. For
        /// example, Style: Style.Blocks with BlockXGap: 4 leaves the thicknesses and mark settings
        /// as they were.
        /// </summary>
        public void SetDrawStyle(Style? Style = null,
            bool? DrawAxes = null,
            DrawMarksType? drawMarks = null,
            bool? showBorders = null,
            float? borderThickness = null,
            float? axisThickness = null,
            float? markThickness = null,
            float? markLength = null,
            float? BlockXGap = null)
        {
            if (Style != null)
            {
                _drawStyle.Style = (Style)Style;
            }

            if (DrawAxes != null)
            {
                _drawStyle.DrawAxes = (bool)DrawAxes;
            }

            if (drawMarks != null)
            {
                _drawStyle.DrawMarksType = (DrawMarksType)drawMarks;
            }

            if (showBorders != null)
            {
                _drawStyle.DrawBorders = (bool)showBorders;
            }

            if (borderThickness != null)
            {
                _drawStyle.BorderThickness = (float)borderThickness;
            }

            if (axisThickness != null)
            {
                _drawStyle.AxisThickness = (float)axisThickness;
            }

            if (markThickness != null)
            {
                _drawStyle.MarkThickness = (float)markThickness;
            }

            if (markLength != null)
            {
                _drawStyle.MarkLength = (float)markLength;
            }

            if (BlockXGap != null)
            {
                _drawStyle.BlockXGap = (float)BlockXGap;
            }

            PositionUpdated();
        }

        /// <summary>
        /// Converts a layout size to horizontal screen units using the window's auto-resize scale.
        /// </summary>
        private float GetSizeX(float v)
        {
            float f = _mwin.GetMainAutoResizeScaleX();
            return v * f;
        }

        /// <summary>
        /// Converts a layout size to vertical units by multiplying by the window's
        /// width-over-height ratio; 2 at 16:9 gives about 3.56. The auto-resize scale that GetSizeX
        /// uses is not applied here.
        /// </summary>
        private float GetSizeY(float v)
        {
            return v * _program._window._widthOverHeight;
        }

        /// <summary>
        /// Stores the settings for vertical grid lines at the marks and for the horizontal-axis
        /// labels. Their colour goes into triangle colours and ShowLines/ShowTexts change the
        /// geometry, so both updates run.
        /// </summary>
        public void SetHorizontalLinesSettings(HorzAndVertLinesSettings hls)
        {
            _horzLineSettings = hls;

            ColoursUpdated();
            PositionUpdated();
        }

        /// <summary>
        /// Stores the settings for the strips at each value-axis step and their labels. ShowLines
        /// or ShowTexts also makes PositionUpdated build the grid and round _baseLowVal to it.
        /// </summary>
        public void SetVerticalLinesSettings(HorzAndVertLinesSettings vls)
        {
            _vertLineSettings = vls;

            ColoursUpdated();
            PositionUpdated();
        }

        /// <summary>
        /// Colours only change triangle colours, so no relayout is needed.
        /// </summary>
        public void SetColours(Colours colours)
        {
            _colours = colours;
            ColoursUpdated();
        }

        /// <summary>
        /// A null argument leaves that colour unchanged; given colours are copied into new
        /// ColourRGBA values.
        /// </summary>
        public void SetColours(ColourRGBA? AxisCol, ColourRGBA? MarkCol)
        {
            if (AxisCol != null)
            {
                _colours.AxisCol = new ColourRGBA((ColourRGBA)AxisCol);
            }

            if (MarkCol != null)
            {
                _colours.MarkCol = new ColourRGBA((ColourRGBA)MarkCol);
            }

            ColoursUpdated();
        }

        /// <summary>
        /// Empties the series list without a relayout; the removed lines' triangle lists go with
        /// them.
        /// </summary>
        public void RemoveAllLines()
        {
            _lines.Clear();
        }

        /// <summary>
        /// Creates a series; missing arguments fall back to the layout's line thickness and the
        /// first line colour, and the fill defaults to that colour darkened by 0.2. Its four
        /// triangle lists start empty until PositionUpdated sizes them. UpdateLineDefaultHorzMarks
        /// gives it placeholder points when marks already exist.
        /// </summary>
        public void AddLine(float? lineThickness = null, ColourRGBA? lineCol = null, ColourRGBA? fillCol = null)
        {
            LineInfo li = new LineInfo();
            if (lineThickness != null)
            {
                li.LineThickness = (float)lineThickness;
            }
            else
            {
                li.LineThickness = GetLayoutSettings().GraphLineThickness;
            }

            if (lineCol != null)
            {
                li.LineCol = new ColourRGBA((ColourRGBA)lineCol);
            }
            else
            {
                li.LineCol = new ColourRGBA(_mwin._settings.GraphLine1Col);
            }

            if (fillCol != null)
            {
                li.FillCol = new ColourRGBA((ColourRGBA)fillCol);
            }
            else
            {
                li.FillCol = new ColourRGBA(_mwin._settings.GraphLine1Col.Darken(0.2f));
            }

            li.PointData = new List<LinePointData>();
            li.PointDataSetManually = false;
            li.CandlestickData = null;
            li.HorzMarkValues = new List<LineHorzMarkInfo>();
            li.GraphTriList = new TriangleList(_mwin._program, TriangleList.Type.PosCol, 0);
            li.GraphTriList2 = new TriangleList(_mwin._program, TriangleList.Type.PosCol, 0);
            li.GraphVolTriList = new TriangleList(_mwin._program, TriangleList.Type.PosCol, 0);
            li.GraphSMATriList = new TriangleList(_mwin._program, TriangleList.Type.PosCol, 0);

            _lines.Add(li);
            UpdateLineDefaultHorzMarks(_lines.Count - 1);
            PositionUpdated();
        }

        /// <summary>
        /// Keeps a series that has neither manual points nor candlestick style in step with the
        /// marks. PointData gets one placeholder per mark at _vertLowVal + 10, taking that mark's
        /// current HorzMark as XIndex, and HorzMarkValues gets one empty entry per mark. After
        /// SetMarks with 5 marks the array has 6 entries, giving 5 of each; lists already that long
        /// are kept.
        /// </summary>
        private void UpdateLineDefaultHorzMarks(int lineNum)
        {
            if (lineNum < 0 || lineNum >= _lines.Count)
            {
                Log.ErrorBadParameters();
                return;
            }

            LineInfo li = _lines[lineNum];
            if (IsCandlestick() == true || li.PointDataSetManually == true)
            {
                return;
            }

            if (_horzMarks == null)
            {
                return;
            }

            // Length - 1 is the mark count, because SetMarks allocates one spare entry.
            if (li.PointData.Count != _horzMarks.Length - 1)
            {
                li.PointData.Clear();
                if (_horzMarks != null && _horzMarks.Length > 1)
                {
                    for (int i = 0; i < _horzMarks.Length - 1; i++)
                    {
                        li.PointData.Add(new LinePointData() { Number = _vertLowVal + 10, XIndex = _horzMarks[i].HorzMark });
                    }
                }
            }

            if (li.HorzMarkValues.Count != _horzMarks.Length - 1)
            {
                li.HorzMarkValues = new List<LineHorzMarkInfo>();
                if (_horzMarks != null && _horzMarks.Length > 1)
                {
                    for (int i = 0; i < _horzMarks.Length - 1; i++)
                    {
                        li.HorzMarkValues.Add(new LineHorzMarkInfo());
                    }
                }
            }
        }

        /// <summary>
        /// Recolours every fixed list, with loop bounds matching the sizes set in the constructor.
        /// The series lists follow through GraphLineColoursUpdated.
        /// </summary>
        private void ColoursUpdated()
        {
            for (int i = 0; i < 4; i++)
            {
                _axisTriList.SetTriangleColour(i, _colours.AxisCol);
            }

            for (int i = 0; i < 2; i++)
            {
                _axisVolTriList.SetTriangleColour(i, _colours.AxisCol);
            }

            for (int i = 0; i < 2; i++)
            {
                _markTriList1n.SetTriangleColour(i, _colours.MarkCol);
                _markTriList1w.SetTriangleColour(i, _colours.MarkCol);
                _markTriList2.SetTriangleColour(i, _colours.MarkCol);
            }

            for (int i = 0; i < 2; i++)
            {
                _hlinesTriList.SetTriangleColour(i, _horzLineSettings.LinesCol);
            }

            for (int i = 0; i < 2; i++)
            {
                _vlinesTriList.SetTriangleColour(i, _vertLineSettings.LinesCol);
            }

            for (int i = 0; i < _borderTriList.GetNumTriangles(); i++)
            {
                _borderTriList.SetTriangleColour(i, _colours.BorderCol);
            }

            GraphLineColoursUpdated();
        }

        /// <summary>
        /// With LinesFilled, GraphTriList holds the fill and takes FillCol, while GraphTriList2
        /// holds the outline and takes LineCol; other styles colour GraphTriList with LineCol.
        /// Volume and overlay lists are not touched here. UpdateHorzMark colours those and
        /// overwrites the candle colours for every slot it places.
        /// </summary>
        public void GraphLineColoursUpdated()
        {
            foreach (LineInfo l in _lines)
            {
                if (_drawStyle.Style == Style.LinesFilled)
                {
                    if (l.GraphTriList.HasTriangles())
                    {
                        for (int i = 0; i < l.GraphTriList.GetNumTriangles(); i++)
                        {
                            l.GraphTriList.SetTriangleColour(i, l.FillCol);
                        }
                    }

                    if (l.GraphTriList2.HasTriangles())
                    {
                        for (int i = 0; i < l.GraphTriList2.GetNumTriangles(); i++)
                        {
                            l.GraphTriList2.SetTriangleColour(i, l.LineCol);
                        }
                    }
                }
                else
                {
                    if (l.GraphTriList.HasTriangles())
                    {
                        for (int i = 0; i < l.GraphTriList.GetNumTriangles(); i++)
                        {
                            l.GraphTriList.SetTriangleColour(i, l.LineCol);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each non-null string becomes a TextContainer for that axis end, and RenderTexts then
        /// leaves out the grid or mark label at that end when the text has content. Four nulls
        /// remove all custom end texts.
        /// </summary>
        public void SetTexts(string VertTopText, string VertBotText, string HorzLeftText, string HorzRightText)
        {
            if (VertTopText == null && VertBotText == null && HorzLeftText == null && HorzRightText == null)
            {
                _textInfos = null;
                return;
            }

            _textInfos = new TextsInfo();

            if (VertTopText != null)
            {
                _textInfos.VertTopText = new TextContainer(VertTopText);
            }
            else
            {
                _textInfos.VertTopText = null;
            }

            if (VertBotText != null)
            {
                _textInfos.VertBotText = new TextContainer(VertBotText);
            }
            else
            {
                _textInfos.VertBotText = null;
            }

            if (HorzLeftText != null)
            {
                _textInfos.HorzLeftText = new TextContainer(HorzLeftText);
            }
            else
            {
                _textInfos.HorzLeftText = null;
            }

            if (HorzRightText != null)
            {
                _textInfos.HorzRightText = new TextContainer(HorzRightText);
            }
            else
            {
                _textInfos.HorzRightText = null;
            }
        }

        /// <summary>
        /// Example: posMult 0.5 and widthMult 0.5 put each block in the right half of its slot.
        /// UpdateHorzMark moves x1 by half the slot width and makes the block half as wide. A width
        /// of zero or less turns the offset off, without a relayout.
        /// </summary>
        public void SetBlocksOffset(float posMult, float widthMult)
        {
            if (widthMult <= 0f)
            {
                _blocksOffsetSet = false;
                return;
            }

            _blocksOffsetSet = true;
            _blocksOffsetX = posMult;
            _blocksOffsetW = widthMult;
            PositionUpdated();
        }

        /// <summary>
        /// Empties one series and zeroes its triangle lists. When it is the only series, the grid
        /// is reset too: the two-entry mark array lets CalcMarks fall back to its minimum of one or
        /// two marks if DoneAddingPoints then finds no data.
        /// </summary>
        public void ClearAllData(int lineNum)
        {
            if (lineNum < 0 || lineNum >= _lines.Count)
            {
                Log.ErrorBadParameters();
                return;
            }

            LineInfo li = _lines[lineNum];
            li.PointData.Clear();
            li.PointDataSetManually = false;
            li.CandlestickData = null;
            li.HorzMarkValues.Clear();

            li.GraphTriList.SetNumTriangles(0);
            li.GraphTriList2.SetNumTriangles(0);
            li.GraphVolTriList.SetNumTriangles(0);
            li.GraphSMATriList.SetNumTriangles(0);

            if (lineNum == 0 && _lines.Count == 1)
            {
                _vertLines = new VertLinesInfo[0];
                _horzMarks = new HorzMarkInfo[2];
                
                _numHorzMarks = 1;
            }

            DoneAddingPoints(lineNum);
        }

        /// <summary>
        /// The first manual point discards placeholder data and marks the series as manual, which
        /// stops UpdateLineDefaultHorzMarks from refilling it. Points may arrive in any order,
        /// because the external DoneAddingPoints sorts them by XIndex. Pass false while adding many
        /// points, then call DoneAddingPoints once at the end.
        /// </summary>
        public void AddPoint(int lineNum, decimal xPos, decimal value, bool callDoneAddingPoints)
        {
            if (lineNum < 0 || lineNum >= _lines.Count)
            {
                Log.ErrorBadParameters();
                return;
            }

            LineInfo li = _lines[lineNum];
            if (li.PointDataSetManually == false)
            {
                li.PointData.Clear();
                li.PointDataSetManually = true;
            }

            LinePointData p = new LinePointData();
            p.XIndex = xPos;
            p.Number = value;
            li.PointData.Add(p);

            if (callDoneAddingPoints)
            {
                DoneAddingPoints(lineNum);
            }
        }

        /// <summary>
        /// Clears the series first, which runs DoneAddingPoints once with no data, then attaches
        /// the set and recomputes ranges and marks from it. The set is read only while the style is
        /// Candlesticks.
        /// </summary>
        public void SetFromOhlcSet(int lineNum, OhlcSet stocksGraph)
        {
            if (lineNum < 0 || lineNum >= _lines.Count)
            {
                Log.ErrorBadParameters();
                return;
            }

            ClearAllData(lineNum);
            _lines[lineNum].CandlestickData = stocksGraph;
            DoneAddingPoints(lineNum);
        }

        /// <summary>
        /// Checks that dataNum indexes the attached set, then recomputes the whole series. It
        /// returns false with a log entry for a bad line, a missing set or a bad index.
        /// </summary>
        public bool OhlcDataUpdated(int lineNum, int dataNum)
        {
            if (lineNum < 0 || lineNum >= _lines.Count)
            {
                Log.ErrorBadParameters();
                return false;
            }

            if (_lines[lineNum].CandlestickData == null)
            {
                Log.ErrorNotSetup();
                return false;
            }

            if (dataNum < 0 || dataNum >= _lines[lineNum].CandlestickData.Data.Count)
            {
                Log.Error("Bad data num: " + dataNum.ToString());
                return false;
            }

            DoneAddingPoints(lineNum);
            return true;
        }

        /// <summary>
        /// Derives the horizontal and vertical ranges from a series' manual points or candles,
        /// picks the slot count, fills HorzMarkValues and respaces the marks. An external call
        /// sorts manual points and rebuilds the marks through SetMarks with a full relayout. The
        /// internal call from PositionUpdated keeps the slot layout and only refills the values.
        /// Series configured through SetMarks keep the ranges they were given.
        /// </summary>
        public void DoneAddingPoints(int lineNum, bool internalCall = false)
        {
            if (lineNum < 0 || lineNum >= _lines.Count)
            {
                Log.ErrorBadParameters();
                return;
            }

            // Nested calls return here, such as those PositionUpdated makes while SetMarks is
            // laying out again.
            if (_inDoneAddingPointsMethod)
            {
                return;
            }

            _inDoneAddingPointsMethod = true;


            LineInfo li = _lines[lineNum];

            // Only data-driven series reset their ranges; the scans below rebuild them starting
            // from the first item.
            if (IsCandlestick() == true || li.PointDataSetManually == true)
            {
                _horzLowVal = 0;
                _horzHighVal = 0;
                _vertLowVal = 0;
                _vertHighVal = 0;
            }

            // An external call starts the mark count from zero. If no data raises it, CalcMarks
            // later falls back to the style minimum.
            if (internalCall == false)
            {
                _numHorzMarks = 0;
            }

            // The two trackers watch the gaps between neighbouring items. biggestTimeDiff ends as
            // the smallest positive gap, and seenDiffTimes turns true once any positive gap
            // differs from the smallest seen so far. Gaps of 60, 60 and 120 give 60 and true; gaps
            // of 60 only give 60 and false.
            _maxVolume = 0.1M;
            bool seenDiffTimes = false;
            decimal biggestTimeDiff = 0;
            if (IsCandlestick() == true)
            {
                if (li.CandlestickData != null)
                {
                    OhlcSet ohlcSet = li.CandlestickData;
                    bool firstValue = false;
                    for (int i = 0; i < ohlcSet.Data.Count; i++)
                    {
                        Ohlc d = ohlcSet.Data[i];
                        // Times are compared as local Unix seconds, which CalcMarksText converts
                        // back with ToDateTimeLocal for the mark labels.
                        long t = d.Date.ToUnixTimeLocal();
                        if (i == 0)
                        {
                            _horzLowVal = t;
                            _horzHighVal = t;
                        }
                        else
                        {
                            if (t < _horzLowVal)
                            {
                                _horzLowVal = t;
                                Log.ErrorInternalError(); // should be sorted already
                            }

                            if (t > _horzHighVal)
                            {
                                _horzHighVal = t;
                            }
                        }

                        if (d.Volume > _maxVolume)
                        {
                            _maxVolume = d.Volume;
                        }

                        // The vertical range spans the lowest low and the highest high, so every
                        // wick fits in the plot.
                        if (firstValue == false)
                        {
                            _vertLowVal = d.L;
                            _vertHighVal = d.H;
                            firstValue = true;
                        }

                        if (firstValue == true)
                        {
                            if (d.L < _vertLowVal)
                            {
                                _vertLowVal = d.L;
                            }

                            if (d.H > _vertHighVal)
                            {
                                _vertHighVal = d.H;
                            }
                        }

                        // Gaps of zero or less, from duplicate or out-of-order times, are left out
                        // when finding the step.
                        if (i > 0)
                        {
                            {
                                Ohlc dp = ohlcSet.Data[i - 1];
                                decimal tp = t - dp.Date.ToUnixTimeLocal();
                                if (tp > 0)
                                {
                                    if (biggestTimeDiff != 0 && tp != biggestTimeDiff)
                                    {
                                        seenDiffTimes = true;
                                    }

                                    if (biggestTimeDiff == 0 || tp < biggestTimeDiff)
                                    {
                                        biggestTimeDiff = tp;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (li.PointDataSetManually == true)
            {
                if (internalCall == false)
                {
                    // Sorting keeps the range scan and the slot-by-index assignment below in X
                    // order. The internal pass relies on the order left by the last external call.
                    li.PointData.Sort((x, y) => x.XIndex.CompareTo(y.XIndex));
                }

                bool firstValue = false;
                for (int i = 0; i < li.PointData.Count; i++)
                {
                    LinePointData d = li.PointData[i];
                    if (i == 0)
                    {
                        _horzLowVal = d.XIndex;
                        _horzHighVal = d.XIndex;
                    }
                    else
                    {
                        if (d.XIndex < _horzLowVal)
                        {
                            _horzLowVal = d.XIndex;
                            Log.ErrorInternalError(); // should be sorted already
                        }

                        if (d.XIndex > _horzHighVal)
                        {
                            _horzHighVal = d.XIndex;
                        }
                    }

                    if (firstValue == false)
                    {
                        _vertLowVal = d.Number;
                        _vertHighVal = d.Number;
                        firstValue = true;
                    }

                    if (firstValue == true)
                    {
                        if (d.Number < _vertLowVal)
                        {
                            _vertLowVal = d.Number;
                        }

                        if (d.Number > _vertHighVal)
                        {
                            _vertHighVal = d.Number;
                        }
                    }

                    // Same gap tracking as for candles, using XIndex differences.
                    if (i > 0)
                    {
                        {
                            LinePointData dp = li.PointData[i - 1];
                            decimal t = d.XIndex - dp.XIndex;
                            if (t > 0)
                            {
                                if (biggestTimeDiff != 0 && t != biggestTimeDiff)
                                {
                                    seenDiffTimes = true;
                                }

                                if (biggestTimeDiff == 0 || t < biggestTimeDiff)
                                {
                                    biggestTimeDiff = t;
                                }
                            }
                        }
                    }
                }
            }

            // Horizontal mark texts get no decimals. Vertical grid texts get as many as the range
            // needs, for example 2 for a range of 0.15.
            _horzNumDecimalPlaces = 0;
            _vertNumDecimalPlaces = GetNumDecimalPlaces(_vertHighVal, _vertLowVal);

            // SetMarks below resets _baseLowVal to the low value, so the rounded baseline is kept
            // here first.
            decimal oldBaseLowVal = _baseLowVal;
            // Evenly spaced data, or data with at most one gap, gets one slot per item, so item i
            // goes to mark i.
            if (seenDiffTimes == false)
            {
                int numValues = 0;
                if (IsCandlestick() == true)
                {
                    if (li.CandlestickData != null)
                    {
                        numValues = li.CandlestickData.Data.Count;
                    }
                }
                else
                {
                    numValues = li.PointData.Count;
                }

                // With no items nothing is rebuilt, and CalcMarks later falls back to its minimum
                // mark count.
                if (numValues > 0)
                {
                    if (IsCandlestick() == true || li.PointDataSetManually == true)
                    {
                        // SetHorizontalMarkValue requires the entry count to equal _numHorzMarks,
                        // and SetMarks sets both to the item count. The external call makes fresh
                        // entries, while the internal call keeps them and clears their contents.
                        // SetMarks rejects a single item for the line styles, which need two marks
                        // per segment.
                        if (internalCall == false)
                        {
                            li.HorzMarkValues.Clear();
                            for (int i = 0; i < numValues; i++)
                            {
                                li.HorzMarkValues.Add(new LineHorzMarkInfo());
                            }

                            SetMarks(_horzLowVal, _horzHighVal, numValues, _vertLowVal, _vertHighVal, !internalCall);
                        }
                        else
                        {
                            foreach (LineHorzMarkInfo lh in li.HorzMarkValues)
                            {
                                lh.HorzMarkValue = null;
                                lh.HorzMarkOhlc = null;
                            }

                            SetMarks(_horzLowVal, _horzHighVal, numValues, _vertLowVal, _vertHighVal, !internalCall);
                        }
                    }
                }

                if (IsCandlestick() == true)
                {
                    if (li.CandlestickData != null)
                    {
                        // Candles go to slots by index, and SetHorizontalMarkValue does not clamp
                        // them to the range. The slots are then placed here instead of through the
                        // full update End can run.
                        BeginSettingHorizontalMarkValues();
                        for (int i = 0; i < li.CandlestickData.Data.Count; i++)
                        {
                            SetHorizontalMarkValue(lineNum, i, null, li.CandlestickData.Data[i]);
                        }

                        EndSettingHorizontalMarkValues(false);

                        // UpdateHorzMark ignores indexes at or beyond the drawable slot count;
                        // with line styles that is the last item.
                        for (int i = 0; i < li.CandlestickData.Data.Count; i++)
                        {
                            UpdateHorzMark(i, GetNumHorzMarksToDraw());
                        }
                    }
                }
                else
                {
                    if (li.PointDataSetManually == true)
                    {
                        // Manual values are passed to slots by index and clamped to the vertical
                        // range found above.
                        BeginSettingHorizontalMarkValues();
                        for (int i = 0; i < li.PointData.Count; i++)
                        {
                            SetHorizontalMarkValue(lineNum, i, li.PointData[i].Number);
                        }

                        EndSettingHorizontalMarkValues(false);
                    }

                    // This loop also runs for series set through SetMarks, redrawing their slots
                    // from the values they already hold.
                    for (int i = 0; i < li.PointData.Count; i++)
                    {
                        UpdateHorzMark(i, GetNumHorzMarksToDraw());
                    }
                }
            }
            else
            {
                // A step below 1 is raised to 1, so the slot count below is never divided by zero
                // or a negative number.
                if (biggestTimeDiff <= 0)
                {
                    biggestTimeDiff = 1;
                }

                // The number of grid slots is the span divided by the smallest gap, truncated, plus
                // one. Example: span 240 and gap 60 give 5 slots. Items are then snapped to the nearest
                // slot, and slots with no item stay empty (null) and are skipped when drawing.
                int numMarks = (int)((_horzHighVal - _horzLowVal) / biggestTimeDiff) + 1;
                // An external call builds empty values for every slot and has SetMarks space the
                // marks evenly. The internal call only empties the existing values and relies on
                // the marks already in place.
                if (internalCall == false)
                {
                    li.HorzMarkValues.Clear();
                    for (int i = 0; i < numMarks; i++)
                    {
                        li.HorzMarkValues.Add(new LineHorzMarkInfo());
                    }

                    SetMarks(_horzLowVal, _horzHighVal, numMarks, _vertLowVal, _vertHighVal, !internalCall);
                }
                else
                {
                    foreach (LineHorzMarkInfo lh in li.HorzMarkValues)
                    {
                        lh.HorzMarkValue = null;
                        lh.HorzMarkOhlc = null;
                    }
                }

                // Each candle goes to the mark whose value is nearest its time, and a tie keeps
                // the lower index because the test is strict. With marks at 0, 60, 120, 180 and
                // 240, a candle at 100 is 20 from 120 and goes to slot 2.
                if (IsCandlestick() == true)
                {
                    if (li.CandlestickData != null)
                    {
                        for (int i = 0; i < li.CandlestickData.Data.Count; i++)
                        {
                            Ohlc d = li.CandlestickData.Data[i];
                            int hmi = -1;
                            decimal distDiff = default;
                            for (int j = 0; j < numMarks; j++)
                            {
                                decimal diff = System.Math.Abs(_horzMarks[j].HorzMark - d.Date.ToUnixTimeLocal());
                                if (hmi == -1 || diff < distDiff)
                                {
                                    distDiff = diff;
                                    hmi = j;
                                }
                            }

                            if (hmi >= 0)
                            {
                                SetHorizontalMarkValue(lineNum, hmi, null, d);
                            }
                            else
                            {
                                Log.Error("Could not get horzMarkNum for point at " + d.Date.ToUnixTimeLocal().ToString() + ".");
                            }
                        }
                    }
                }
                else
                {
                    // Manual points use the same nearest-mark search on XIndex.
                    for (int i = 0; i < li.PointData.Count; i++)
                    {
                        LinePointData d = li.PointData[i];
                        int hmi = -1;
                        decimal distDiff = default;
                        for (int j = 0; j < numMarks; j++)
                        {
                            decimal diff = System.Math.Abs(_horzMarks[j].HorzMark - d.XIndex);
                            if (hmi == -1 || diff < distDiff)
                            {
                                distDiff = diff;
                                hmi = j;
                            }
                        }

                        if (hmi >= 0)
                        {
                            SetHorizontalMarkValue(lineNum, hmi, d.Number);
                        }
                        else
                        {
                            Log.Error("Could not get horzMarkNum for point at " + d.XIndex.ToString() + ".");
                        }
                    }
                }
            }

            // Restores the baseline saved before SetMarks reset it when the vertical grid rounds
            // it; see the note above.
            if (_vertLineSettings.ShowLines == true || _vertLineSettings.ShowTexts == true)
            {
                _baseLowVal = oldBaseLowVal;
            }
            // Respaces the mark values over the new range and rebuilds their texts and widths.
            CalcMarks();
            
            // Cleared last, so any DoneAddingPoints reached during this call has been skipped.
            _inDoneAddingPointsMethod = false;
        }

        /// <summary>
        /// Picks the decimal count for value labels from the size of the range, using the power of
        /// ten from GetBasePower10 negated when it is negative. A range from 1.10 to 1.25 is 0.15,
        /// giving power -2 and 2 digits, while a range of 350 gives power 2 and 0 digits. A zero
        /// range uses the high value instead; when both values are 0, GetBasePower10 returns 0 and
        /// there are 0 digits.
        /// </summary>
        private int GetNumDecimalPlaces(decimal high, decimal low)
        {
            decimal difff = high - low;
            if (difff < 0)
            {
                difff = -difff;
            }
            else if (difff == 0)
            {
                difff = high;
            }

            int powerVar = GetBasePower10(difff, out decimal baseVar);
            if (powerVar >= 0)
            {
                return 0;
            }
            else
            {
                return -powerVar;
            }
        }

        /// <summary>
        /// Only candlesticks read CandlestickData, get two-line date texts and four triangles per
        /// slot, and put the value axis on the right.
        /// </summary>
        private bool IsCandlestick()
        {
            if (_drawStyle.Style == Style.Candlesticks)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Blocks and candles fill one slot per mark, so they need at least one mark. The line
        /// styles join pairs of marks and need two.
        /// </summary>
        private bool IsBlocksOrCandlestick()
        {
            if (_drawStyle.Style == Style.Blocks)
            {
                return true;
            }

            if (_drawStyle.Style == Style.Candlesticks)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the ranges and mark count directly. It rejects counts below the style minimum or
        /// inverted ranges, allocates numHorzMarks + 1 fresh entries, resets _baseLowVal to the low
        /// value and re-seeds default series. With callCalcs, the first PositionUpdated sizes the
        /// lists and the grid, CalcMarks spaces the mark values, and the second PositionUpdated
        /// lays out again with those values and measured texts.
        /// </summary>
        public void SetMarks(decimal horzLowVal, decimal horzHighVal, int numHorzMarks, decimal vertLowVal, decimal vertHighVal, bool callCalcs = true)
        {
            int minHm;
            if (IsBlocksOrCandlestick() == true)
            {
                minHm = 1;
            }
            else
            {
                minHm = 2;
            }

            if (numHorzMarks < minHm || horzLowVal > horzHighVal || vertLowVal > vertHighVal)
            {
                Log.Error("Invalid Parameters");
                return;
            }

            _horzMarks = new HorzMarkInfo[numHorzMarks + 1];
            for (int i = 0; i < numHorzMarks + 1; i++)
            {
                _horzMarks[i] = new HorzMarkInfo();
            }

            _horzLowVal = horzLowVal;
            _horzHighVal = horzHighVal;
            _numHorzMarks = numHorzMarks;
            _baseLowVal = vertLowVal;
            _vertLowVal = vertLowVal;
            _vertHighVal = vertHighVal;

            // Series without their own data get placeholder points and empty values for the new
            // mark count.
            for (int i = 0; i < _lines.Count; i++)
            {
                UpdateLineDefaultHorzMarks(i);
            }

            if (callCalcs == false)
            {
                return;
            }

            PositionUpdated();
            CalcMarks();
            PositionUpdated();
        }

        /// <summary>
        /// Opens a batch of SetHorizontalMarkValue calls. A second Begin logs an error but keeps
        /// the batch open.
        /// </summary>
        public void BeginSettingHorizontalMarkValues()
        {
            if (_settingHorizontalMarkValues == true)
            {
                Log.ErrorAlreadySetup();
            }

            _settingHorizontalMarkValues = true;
        }

        /// <summary>
        /// Stores one slot's content for a series; a null value leaves the slot empty, which the
        /// line styles skip. Marks must exist, the slot must be below _numHorzMarks, and the series
        /// must have exactly that many entries. Non-candle values outside the vertical range are
        /// clamped with a warning, so 120 with range 0 to 100 is stored as 100; a null value fails
        /// both comparisons and stays null.
        /// </summary>
        public void SetHorizontalMarkValue(int lineNum, int horzMarkNum, decimal? vertValue, Ohlc vertOhlcData = null)
        {
            if (_settingHorizontalMarkValues == false)
            {
                Log.Error("BeginSettingHorizontalMarkValues() not called.");
                return;
            }

            if (_horzMarks == null)
            {
                Log.Error("Marks not setup");
                return;
            }

            if (horzMarkNum < 0 || horzMarkNum >= _numHorzMarks)
            {
                Log.Error("Invalid horz mark num: " + horzMarkNum.ToString());
                return;
            }

            if (lineNum < 0 || lineNum >= _lines.Count)
            {
                Log.Error("Invalid line num: " + lineNum.ToString());
                return;
            }

            LineInfo l = _lines[lineNum];
            if (l.HorzMarkValues.Count != _numHorzMarks)
            {
                Log.Error("Line not ok (" + l.HorzMarkValues.Count.ToString() + "!=" + _numHorzMarks.ToString() + ").");
                return;
            }

            if (_drawStyle.Style != Style.Candlesticks)
            {
                if ((vertValue < _vertLowVal) || (vertValue > _vertHighVal))
                {
                    Log.Error("Warning - Invalid vert val: " + ((float)vertValue).ToString() + " (" + _vertLowVal.ToString() + ", " + _vertHighVal.ToString() + ") - cropping");
                    if (vertValue < _vertLowVal)
                    {
                        vertValue = _vertLowVal;
                    }
                    else if (vertValue > _vertHighVal)
                    {
                        vertValue = _vertHighVal;
                    }
                }
            }

            l.HorzMarkValues[horzMarkNum].HorzMarkValue = vertValue;
            l.HorzMarkValues[horzMarkNum].HorzMarkOhlc = vertOhlcData;
        }

        /// <summary>
        /// Closes the batch. With callUpdate it rebuilds the triangles of every drawable slot;
        /// otherwise the caller places them itself.
        /// </summary>
        public void EndSettingHorizontalMarkValues(bool callUpdate = true)
        {
            if (callUpdate == true)
            {
                int numHorzDraw = GetNumHorzMarksToDraw();
                for (int i = 0; i < numHorzDraw; i++)
                {
                    UpdateHorzMark(i, numHorzDraw);
                }
            }

            _settingHorizontalMarkValues = false;
        }

        /// <summary>
        /// Returns a slot's stored value, or null when the slot is empty. It returns 0 with a log
        /// entry when the mark, series or entry count does not check out.
        /// </summary>
        private decimal? GetHorizontalMarkValue(int lineNum, int horzMarkNum)
        {
            if (_horzMarks == null)
            {
                Log.Error("Marks not setup");
                return 0;
            }

            if (horzMarkNum < 0 || horzMarkNum >= _numHorzMarks)
            {
                Log.Error("Invalid horz mark num:" + horzMarkNum.ToString());
                return 0;
            }

            if (lineNum < 0 || lineNum >= _lines.Count)
            {
                Log.Error("Invalid line num: " + lineNum.ToString());
                return 0;
            }

            LineInfo l = _lines[lineNum];
            if (l.HorzMarkValues.Count != _numHorzMarks)
            {
                Log.Error("Line not ok (" + l.HorzMarkValues.Count.ToString() + "!=" + _numHorzMarks.ToString());
                return 0;
            }

            return l.HorzMarkValues[horzMarkNum].HorzMarkValue;
        }

        public int GetNumHorizontalMarks()
        {
            return _numHorzMarks;
        }

        /// <summary>
        /// Spaces the mark values evenly over the horizontal range: mark i = low + i × (high − low)
        /// / (count − 1). From 10 to 50 with 5 marks this gives 10, 20, 30, 40 and 50. A count not
        /// above the style minimum, or an inverted range, falls back to that minimum, with the low
        /// and high values as the first two entries; this needs the array to have at least two
        /// entries.
        /// </summary>
        private void CalcMarks()
        {
            if (_horzMarks == null)
            {
                return;
            }

            decimal diff = _horzHighVal - _horzLowVal;
            int hmi;
            if (IsBlocksOrCandlestick() == true)
            {
                hmi = 1;
            }
            else
            {
                hmi = 2;
            }

            if (diff >= 0 && _numHorzMarks > hmi)
            {
                _horzMarks[0].HorzMark = _horzLowVal;
                _horzMarks[_numHorzMarks - 1].HorzMark = _horzHighVal;

                if (IsBlocksOrCandlestick() == true)
                {
                    for (int i = 1; i < _numHorzMarks; i++)
                    {
                        _horzMarks[i].HorzMark = (_horzLowVal + (i * diff) / (_numHorzMarks - 1));
                    }
                }
                else
                {
                    for (int i = 1; i < _numHorzMarks; i++)
                    {
                        _horzMarks[i].HorzMark = (_horzLowVal + (i * diff) / (_numHorzMarks - 1));
                    }
                }
            }
            else
            {
                _numHorzMarks = hmi;
                _horzMarks[0].HorzMark = _horzLowVal;
                _horzMarks[1].HorzMark = _horzHighVal;
            }

            CalcMarksText();
        }

        /// <summary>
        /// Builds texts for the first _numHorzMarks entries. Candle marks get a date line ("MMM d")
        /// and a time line ("HH:mm") from the local time of their Unix value. Other marks get one
        /// number in "N" format with _horzNumDecimalPlaces digits. Each entry is measured right
        /// after its text is built.
        /// </summary>
        private void CalcMarksText()
        {
            for (int i = 0; i < _numHorzMarks; i++)
            {
                if (IsCandlestick() == true)
                {
                    System.DateTime time = ((long)_horzMarks[i].HorzMark).ToDateTimeLocal();
                    _horzMarks[i].Text1 = new TextContainer(time.ToString("MMM d"));
                    _horzMarks[i].Text2 = new TextContainer(time.ToString("HH:mm"));
                    _horzMarks[i].Text = null;
                }
                else
                {
                    _horzMarks[i].Text = new TextContainer(_horzMarks[i].HorzMark.ToString("N" + _horzNumDecimalPlaces.ToString()));
                    _horzMarks[i].Text1 = null;
                    _horzMarks[i].Text2 = null;
                }

                CalcHorzMarksMaxDrawWith(i);
            }
        }

        /// <summary>
        /// Stores the entry's widest text line as measured with the current font, then refreshes
        /// the maximum over the whole array. Entries not yet measured count as 0. Without a font
        /// nothing changes.
        /// </summary>
        private void CalcHorzMarksMaxDrawWith(int horzMarkNum)
        {
            Font f = _mwin._fonts.GetFont(_fontNum);
            if (f == null)
            {
                return;
            }

            float drawWidth = 0;
            if (_horzMarks[horzMarkNum].Text1 == null)
            {
                if (_horzMarks[horzMarkNum].Text != null)
                {
                    float? w = _horzMarks[horzMarkNum].Text.UpdateDrawWidth(f);
                    if (w != null)
                    {
                        drawWidth = (float)w;
                    }
                }
            }
            else
            {
                float? w = _horzMarks[horzMarkNum].Text1.UpdateDrawWidth(f);
                if (w != null)
                {
                    drawWidth = (float)w;
                }

                if (_horzMarks[horzMarkNum].Text2 != null)
                {
                    w = _horzMarks[horzMarkNum].Text2.UpdateDrawWidth(f);
                    if (w != null)
                    {
                        if ((float)w > drawWidth)
                        {
                            drawWidth = (float)w;
                        }
                    }
                }
            }

            _horzMarks[horzMarkNum].MaxDrawWidthUnscaled = drawWidth;
            _horzMarksMaxDrawWidthUnscaled = _horzMarks.Max(x => x.MaxDrawWidthUnscaled);
        }

        /// <summary>
        /// Rebuilds all geometry. It sizes each series' lists to the slot count, refills values
        /// through the internal DoneAddingPoints, and lays out the plot edges, axes, border and
        /// tick shapes. It then converts mark positions to transform units, places every slot
        /// through UpdateHorzMark and builds the value-axis grid. It calls itself once more when
        /// the widest grid label changes the reserved text column.
        /// </summary>
        internal override void PositionUpdated()
        {
            if (_axisTriList == null)
            {
                return;
            }

            GetNumHorzMarksToDraw(out int numHorz, out int minHorz);

            for (int d = 0; d < _lines.Count; d++)
            {
                LineInfo line = _lines[d];

                if (numHorz >= minHorz)
                {
                    // Triangles per slot: two for a segment, area or block, and four for a candle
                    // (wick and body). 100 candles need 400 here, 200 for volumes and 1200 for
                    // overlays. Counts are cast to short, hence the 32767 limit, and each resize
                    // is followed by ColoursUpdated so the new triangles get the series colours.
                    int nt;
                    if (_drawStyle.Style == Style.Candlesticks)
                    {
                        nt = numHorz * 4;
                    }
                    else
                    {
                        nt = numHorz * 2;
                    }

                    if (line.GraphTriList.GetNumTriangles() != nt)
                    {
                        line.GraphTriList.Destroy();
                        if (nt < 32767)
                        {
                            line.GraphTriList.SetNumTriangles((short)nt);
                            ColoursUpdated();
                        }
                        else
                        {
                            Log.Error("Too many horz values.");
                        }
                    }

                    // Only LinesFilled uses the second list, for the outline drawn over the fill;
                    // other styles empty it.
                    if (_drawStyle.Style == Style.LinesFilled)
                    {
                        if (line.GraphTriList2.GetNumTriangles() != nt)
                        {
                            line.GraphTriList2.Destroy();
                            if (nt < 32767)
                            {
                                line.GraphTriList2.SetNumTriangles((short)nt);
                                ColoursUpdated();
                            }
                            else
                            {
                                Log.Error("Too many horz values.");
                            }
                        }
                    }
                    else
                    {
                        if (line.GraphTriList2.GetNumTriangles() != 0)
                        {
                            line.GraphTriList2.SetNumTriangles(0);
                        }
                    }

                    // Candles also get two volume triangles and twelve overlay triangles per slot:
                    // four each for the SMA, the upper band and the lower band. Other styles empty
                    // those lists.
                    if (_drawStyle.Style == Style.Candlesticks)
                    {
                        nt = numHorz * 2;
                        if (line.GraphVolTriList.GetNumTriangles() != nt)
                        {
                            line.GraphVolTriList.Destroy();
                            if (nt < 32767)
                            {
                                line.GraphVolTriList.SetNumTriangles((short)nt);
                                ColoursUpdated();
                            }
                        }

                        nt = numHorz * 12;
                        if (line.GraphSMATriList.GetNumTriangles() != nt)
                        {
                            line.GraphSMATriList.Destroy();
                            if (nt < 32767)
                            {
                                line.GraphSMATriList.SetNumTriangles((short)nt);
                                ColoursUpdated();
                            }
                        }
                    }
                    else
                    {
                        if (line.GraphVolTriList.GetNumTriangles() != 0)
                        {
                            line.GraphVolTriList.SetNumTriangles(0);
                        }

                        if (line.GraphSMATriList.GetNumTriangles() != 0)
                        {
                            line.GraphSMATriList.SetNumTriangles(0);
                        }
                    }
                }
                else
                {
                    // With too few marks for the style, none of the series' lists keep triangles,
                    // so it isn't drawn.
                    line.GraphTriList.Destroy();
                    line.GraphTriList2.Destroy();
                    line.GraphVolTriList.Destroy();
                    line.GraphSMATriList.Destroy();
                }
            }

            // Refills each series' slot values against the current marks. A series is skipped when
            // this layout runs from inside an external DoneAddingPoints.
            for (int i = 0; i < _lines.Count; i++)
            {
                DoneAddingPoints(i, true);
            }

            if (IsCandlestick() == true)
            {
                _yAxisOnLeft = false;
            }
            else
            {
                _yAxisOnLeft = true;
            }

            // With _volumesInGraph true the strip height is 0, so _ay2a equals _ay2b and volume
            // bars rise from the price baseline.
            _volumesInGraph = true;
            if (IsCandlestick() == true)
            {
                if (_volumesInGraph == false)
                {
                    _volumesHeight = 40;
                }
                else
                {
                    _volumesHeight = 0;
                }
            }
            else
            {
                _volumesHeight = 0;
            }

            // Style sizes are layout units: X sizes use the auto-resize scale and Y sizes use the
            // aspect ratio.
            float axisThickness = GetSizeX(_drawStyle.AxisThickness);
            float axisThicknessY = GetSizeY(_drawStyle.AxisThickness);

            float markThickness = GetSizeX(_drawStyle.MarkThickness);
            float markThicknessY = GetSizeY(_drawStyle.MarkThickness);

            float outerSpacing = GetSizeX(_drawStyle.OuterSpacing);
            float outerSpacingY = GetSizeY(_drawStyle.OuterSpacing);

            float markLength = GetSizeX(_drawStyle.MarkLength);
            float markLengthY = GetSizeY(_drawStyle.MarkLength);

            float markHalfLength = markLength / 2;
            float markHalfLengthY = markLengthY / 2;

            float markHalfThick = markThickness / 2;
            float markHalfThickY = markThicknessY / 2;

            // With the axis on the left, the left part of the area holds spacing, the widest grid
            // label times its text scale, a mark length and a 3-unit gap. For example, X 0,
            // spacing 4, a label of 30 at scale 1 and a mark of 6 put _ax1 at 47. With the axis on
            // the right, the same column is cut from _ax2, while _ax2e still reaches the right
            // edge so the bottom axis runs under the labels.
            if (_yAxisOnLeft == true)
            {
                _ax1 = _actualArea.X + outerSpacing + (_vertLinesMaxTextDrawWidthUnscaled * _vertLineSettings.TextsScale.X) + markLength + 3 + outerSpacing;
                _ax2 = _actualArea.X + _actualArea.W - outerSpacing - outerSpacing;
                _ax2e = _ax2;
            }
            else
            {
                _ax1 = _actualArea.X + outerSpacing;
                _ax2 = _actualArea.X + _actualArea.W - outerSpacing - outerSpacing - (_vertLinesMaxTextDrawWidthUnscaled * _vertLineSettings.TextsScale.X) - markLength - 3;
                _ax2e = _actualArea.X + _actualArea.W - outerSpacing - outerSpacing;
            }

            // When the button has its own text, the top edge drops below one line of it; a height
            // of 10 is used if no font is found.
            _ay1 = _actualArea.Y + outerSpacingY;
            if (HasText() == true)
            {
                Font f = _mwin._fonts.GetFont(_fontNum);
                if (f != null)
                {
                    _ay1 += f.GetLineHeight() * _textScaleX + outerSpacingY;
                }
                else
                {
                    _ay1 += 10 + outerSpacingY;
                }
            }

            // 16 units at the bottom are kept for the horizontal mark labels.
            _ay2b = _actualArea.Y + _actualArea.H - outerSpacingY - 16;
            _ay2a = _ay2b - _volumesHeight;

            // Value-axis labels are aligned to this x, 3 units beyond a full tick on the axis
            // side.
            if (_yAxisOnLeft == true)
            {
                _textVertAxisTopX = _ax1 - markLength - 3;
            }
            else
            {
                _textVertAxisTopX = _ax2 + markLength + 3;
            }

            _textVertAxisTopY = _ay1;

            _textVertAxisBotX = _textVertAxisTopX;
            // The bottom end label is anchored just above the baseline.
            _textVertAxisBotY = _ay2a - axisThicknessY;

            _textHorzAxisLeftX = _ax1 + axisThickness;
            _textHorzAxisLeftY = _ay2b + markLengthY + 3;

            _textHorzAxisRightX = _ax2;
            _textHorzAxisRightY = _textHorzAxisLeftY;

            // The border is a bar along the top plus a bar on the side away from the value axis;
            // the axis bars close the other two sides.
            float borderThicknessHalfX = GetSizeX(_drawStyle.BorderThickness) / 2;
            float borderThicknessHalfY = GetSizeY(_drawStyle.BorderThickness) / 2;

            float bx1 = _actualArea.X + outerSpacing;
            float bx2 = _ax2;
            float by1 = _ay1 - borderThicknessHalfY;
            float by2 = _ay2b;
            _borderTriList.SetTrianglePositionRatioed(
                0,
                bx1 - borderThicknessHalfX, by1 - borderThicknessHalfY, 0,
                bx2, by1 + borderThicknessHalfY, 0,
                bx1 - borderThicknessHalfX, by1 + borderThicknessHalfY, 0
            );

            _borderTriList.SetTrianglePositionRatioed(
                1,
                bx1 - borderThicknessHalfX, by1 - borderThicknessHalfY, 0,
                bx2, by1 - borderThicknessHalfY, 0,
                bx2, by1 + borderThicknessHalfY, 0
            );

            if (_yAxisOnLeft == true)
            {
                _borderTriList.SetTrianglePositionRatioed(
                    2,
                    bx2 - borderThicknessHalfX, by1, 0,
                    bx2 + borderThicknessHalfX, by2, 0,
                    bx2 - borderThicknessHalfX, by2, 0
                );

                _borderTriList.SetTrianglePositionRatioed(
                    3,
                    bx2 - borderThicknessHalfX, by1, 0,
                    bx2 + borderThicknessHalfX, by1, 0,
                    bx2 + borderThicknessHalfX, by2, 0
                );
            }
            else
            {
                _borderTriList.SetTrianglePositionRatioed(
                    2,
                    bx1 - borderThicknessHalfX, by1, 0,
                    bx1 + borderThicknessHalfX, by2, 0,
                    bx1 - borderThicknessHalfX, by2, 0
                );

                _borderTriList.SetTrianglePositionRatioed(
                    3,
                    bx1 - borderThicknessHalfX, by1, 0,
                    bx1 + borderThicknessHalfX, by1, 0,
                    bx1 + borderThicknessHalfX, by2, 0
                );
            }

            // Axis quads: a vertical bar of axisThickness on the value side from _ay1 to _ay2b,
            // and a horizontal bar along _ay2b from _ax1 to _ax2e. The volume list repeats the
            // horizontal bar at _ay2a when a volume strip has height.
            if (_yAxisOnLeft == true)
            {
                _axisTriList.SetTrianglePositionRatioed(
                    0,
                    _ax1, _ay1, 0,
                    _ax1 + axisThickness, _ay2b, 0,
                    _ax1, _ay2b, 0
                );

                _axisTriList.SetTrianglePositionRatioed(
                    1,
                    _ax1, _ay1, 0,
                    _ax1 + axisThickness, _ay1, 0,
                    _ax1 + axisThickness, _ay2b, 0
                );

                _axisTriList.SetTrianglePositionRatioed(
                    2,
                    _ax1, _ay2b - axisThicknessY, 0,
                    _ax2e, _ay2b - axisThicknessY, 0,
                    _ax2e, _ay2b, 0
                );

                _axisTriList.SetTrianglePositionRatioed(
                    3,
                    _ax1, _ay2b - axisThicknessY, 0,
                    _ax2e, _ay2b, 0,
                    _ax1, _ay2b, 0
                );

                if (_volumesHeight > 0)
                {
                    _axisVolTriList.SetTrianglePositionRatioed(
                        0,
                        _ax1, _ay2a - axisThicknessY, 0,
                        _ax2e, _ay2a - axisThicknessY, 0,
                        _ax2e, _ay2a, 0
                    );

                    _axisVolTriList.SetTrianglePositionRatioed(
                        1,
                        _ax1, _ay2a - axisThicknessY, 0,
                        _ax2e, _ay2a, 0,
                        _ax1, _ay2a, 0
                    );
                }
            }
            else
            {
                _axisTriList.SetTrianglePositionRatioed(
                    0,
                    _ax2 - axisThickness, _ay1, 0,
                    _ax2, _ay2b, 0,
                    _ax2 - axisThickness, _ay2b, 0
                );

                _axisTriList.SetTrianglePositionRatioed(
                    1,
                    _ax2 - axisThickness, _ay1, 0,
                    _ax2, _ay1, 0,
                    _ax2, _ay2b, 0
                );

                _axisTriList.SetTrianglePositionRatioed(
                    2,
                    _ax1, _ay2b - axisThicknessY, 0,
                    _ax2e, _ay2b - axisThicknessY, 0,
                    _ax2e, _ay2b, 0
                );

                _axisTriList.SetTrianglePositionRatioed(
                    3,
                    _ax1, _ay2b - axisThicknessY, 0,
                    _ax2e, _ay2b, 0,
                    _ax1, _ay2b, 0
                );

                if (_volumesHeight > 0)
                {
                    _axisVolTriList.SetTrianglePositionRatioed(
                        0,
                        _ax1, _ay2a - axisThicknessY, 0,
                        _ax2e, _ay2a - axisThicknessY, 0,
                        _ax2e, _ay2a, 0
                    );

                    _axisVolTriList.SetTrianglePositionRatioed(
                        1,
                        _ax1, _ay2a - axisThicknessY, 0,
                        _ax2e, _ay2a, 0,
                        _ax1, _ay2a, 0
                    );
                }
            }

            // Tick shapes sit at y = 0 just outside the value axis, and the transform in
            // RenderGraph moves them to each tick position. _markTriList1n is half a mark long and
            // _markTriList1w a full mark.
            if (_yAxisOnLeft == true)
            {
                _markTriList1n.SetTrianglePositionRatioed(
                    0,
                    _ax1 - markHalfLength, -markHalfThickY, 0,
                    _ax1, -markHalfThickY, 0,
                    _ax1, +markHalfThickY, 0
                );

                _markTriList1n.SetTrianglePositionRatioed(
                    1,
                    _ax1 - markHalfLength, -markHalfThickY, 0,
                    _ax1, +markHalfThickY, 0,
                    _ax1 - markHalfLength, +markHalfThickY, 0
                );

                _markTriList1w.SetTrianglePositionRatioed(
                    0,
                    _ax1 - markLength, -markHalfThickY, 0,
                    _ax1, -markHalfThickY, 0,
                    _ax1, +markHalfThickY, 0
                );

                _markTriList1w.SetTrianglePositionRatioed(
                    1,
                    _ax1 - markLength, -markHalfThickY, 0,
                    _ax1, +markHalfThickY, 0,
                    _ax1 - markLength, +markHalfThickY, 0
                );
            }
            else
            {
                _markTriList1n.SetTrianglePositionRatioed(
                    0,
                    _ax2, -markHalfThickY, 0,
                    _ax2 + markHalfLength, -markHalfThickY, 0,
                    _ax2 + markHalfLength, markHalfThickY, 0
                );

                _markTriList1n.SetTrianglePositionRatioed(
                    1,
                    _ax2, -markHalfThickY, 0,
                    _ax2 + markHalfLength, markHalfThickY, 0,
                    _ax2, markHalfThickY, 0
                );

                _markTriList1w.SetTrianglePositionRatioed(
                    0,
                    _ax2, -markHalfThickY, 0,
                    _ax2 + markLength, -markHalfThickY, 0,
                    _ax2 + markLength, markHalfThickY, 0
                );

                _markTriList1w.SetTrianglePositionRatioed(
                    1,
                    _ax2, -markHalfThickY, 0,
                    _ax2 + markLength, markHalfThickY, 0,
                    _ax2, markHalfThickY, 0
                );
            }

            // Tick under the bottom axis, centred on x = 0 and moved to each mark's HorzXPos when
            // drawn.
            _markTriList2.SetTrianglePositionRatioed(
                0,
                -markHalfThick, _ay2b, 0,
                markHalfThick, _ay2b + markLengthY, 0,
                -markHalfThick, _ay2b + markLengthY, 0
            );

            _markTriList2.SetTrianglePositionRatioed(
                1,
                -markHalfThick, _ay2b, 0,
                markHalfThick, _ay2b, 0,
                markHalfThick, _ay2b + markLengthY, 0
            );

            // Converts mark positions to transform units by dividing screen x by half the virtual
            // width, so x 480 at width 1920 gives 0.5. It fills numHorz + 1 entries, one per slot
            // edge. Candles add half a slot so that ticks and labels sit at slot centres.
            if (_horzMarks != null && numHorz >= minHorz)
            {
                float width = _ax2 - _ax1 - markThickness;
                float offsetX;
                if (_yAxisOnLeft == true)
                {
                    offsetX = axisThickness;
                }
                else
                {
                    offsetX = 0;
                }

                for (int i = 0; i < numHorz + 1; i++)
                {
                    float hmIndex = i;
                    if (IsCandlestick() == true)
                    {
                        hmIndex += 0.5f;
                    }

                    _horzMarks[i].HorzXPos = (decimal)((hmIndex * (width - axisThickness) / numHorz) + _ax1 + markHalfThick + offsetX) / ((decimal)_mwin._window.VirtualSize.W / 2.0M);
                }

                // Screen gap between the first two marks, or 0 when there are no slots.
                _horzMarksXGap = 0;
                if (numHorz > 0)
                {
                    _horzMarksXGap = (float)(_horzMarks[1].HorzXPos - _horzMarks[0].HorzXPos) * (_mwin._window.VirtualSize.W / 2);
                }
            }

            // Places each slot's triangles now that the plot edges are known.
            foreach (LineInfo l in _lines)
            {
                if (l.GraphTriList.HasTriangles() == true)
                {
                    for (int i = 0; i < numHorz; i++)
                    {
                        UpdateHorzMark(i, numHorz);
                    }
                }
            }

            // Vertical grid line shape spanning the plot height, centred on x = 0 and moved to
            // each mark when drawn; its thickness is used unscaled.
            if (_horzLineSettings.ShowLines == true || _horzLineSettings.ShowTexts == true)
            {
                float ww = _horzLineSettings.LineThickness / 2;
                _hlinesTriList.SetTrianglePositionRatioed(
                    0,
                    -ww, _ay1, 0,
                    ww, _ay1, 0,
                    ww, _ay2b, 0
                );

                _hlinesTriList.SetTrianglePositionRatioed(
                    1,
                    -ww, _ay1, 0,
                    ww, _ay2b, 0,
                    -ww, _ay2b, 0
                );
            }

            // Horizontal strip shape across the plot width, centred on y = 0 and moved to each
            // grid step when drawn.
            if (_vertLineSettings.ShowLines == true || _vertLineSettings.ShowTexts == true)
            {
                float wh = _vertLineSettings.LineThickness / 2;
                _vlinesTriList.SetTrianglePositionRatioed(
                    0,
                    _ax1, -wh, 0,
                    _ax2e, -wh, 0,
                    _ax2e, +wh, 0
                );

                _vlinesTriList.SetTrianglePositionRatioed(
                    1,
                    _ax1, -wh, 0,
                    _ax2e, +wh, 0,
                    _ax1, +wh, 0
                );

                // Grid steps: GetBasePower10 turns the vertical range into a power-of-ten step,
                // and _baseLowVal becomes the low value rounded down to a multiple of that step.
                _vertLines = null;
                if (_vertHighVal > _vertLowVal)
                {
                    GetBasePower10(_vertHighVal - _vertLowVal, out decimal baseVar);
                    if (baseVar > 0)
                    {
                        // remainder ends as the high value rounded down to a step, with an exact
                        // multiple going one step lower. For example, 347 with step 100 leaves 47
                        // after the loop, so remainder is 300, while 300 leaves 100 and gives 200.
                        decimal remainder = _vertHighVal;
                        while (remainder > baseVar)
                        {
                            remainder = remainder - baseVar;
                        }

                        remainder = _vertHighVal - remainder;

                        // % keeps the sign of the low value, so a low of 123 gives 100 and -123
                        // gives -100.
                        _baseLowVal = _vertLowVal - (_vertLowVal % baseVar);

                        // Computed like remainder. A base of 100 with step 100 leaves 100 after
                        // the loop, making lowRemainder 0.
                        decimal lowRemainder = _baseLowVal;
                        while (lowRemainder > baseVar)
                        {
                            lowRemainder = lowRemainder - baseVar;
                        }

                        lowRemainder = _baseLowVal - lowRemainder;

                        // Number of grid steps from the base upward: remainder 300, lowRemainder 0
                        // and step 100 give 5 steps, at 100 to 500. Steps above the plot top are
                        // kept, but RenderGraph and RenderTexts skip them by testing LineYPos2
                        // against _ay1.
                        int numInc = (int)((remainder - lowRemainder) / baseVar) + 2;
                        if (numInc > 0)
                        {
                            _vertLines = new VertLinesInfo[numInc];

                            // Negative, since the top anchor has the smaller y.
                            decimal axysHeight = (decimal)(_textVertAxisTopY - _textVertAxisBotY);

                            Font f = _mwin._fonts.GetFont(_fontNum);
                            float w = 0;
                            for (int i = 0; i < numInc; i++)
                            {
                                _vertLines[i] = new VertLinesInfo();

                                decimal vertValue = (i * baseVar) + _baseLowVal;
                                _vertLines[i].VertText = new TextContainer(vertValue.ToString("N" + _vertNumDecimalPlaces.ToString()));
                                if (f != null)
                                {
                                    _vertLines[i].VertText.UpdateDrawWidth(f);
                                }

                                if (_vertLines[i].VertText.DrawWidthUnscaled != null && _vertLines[i].VertText.DrawWidthUnscaled > w)
                                {
                                    w = (float)_vertLines[i].VertText.DrawWidthUnscaled;
                                }

                                // Height of the step above the baseline as a share of the value
                                // span; value 300 with base 100 and high 500 is half the axis
                                // height. LineYPos2 is the screen y. LineYPos1 is the same y
                                // divided by minus half the virtual height, for use with the
                                // transform.
                                decimal lyp = (vertValue - _baseLowVal) / (_vertHighVal - _baseLowVal);
                                lyp = lyp * -axysHeight;
                                _vertLines[i].LineYPos1 = (_ay2a - markHalfThickY - (float)lyp - axisThicknessY) / -(_mwin._window.VirtualSize.H / 2);
                                _vertLines[i].LineYPos2 = (_ay2a - markHalfThickY - (float)lyp - axisThicknessY);
                            }

                            // Minor ticks per step come from the pixel gap between the first two
                            // steps, keeping ticks more than 5 units apart. A gap over 50 gives
                            // 10, over 20 gives 4, over 10 gives 2, and anything smaller gives
                            // none; a gap of 30 gives 4 ticks 7.5 apart.
                            _numMarksBetweenVertLines = 0;
                            if (numInc > 1)
                            {
                                float yGap = _vertLines[0].LineYPos2 - _vertLines[1].LineYPos2;
                                if (yGap > 0)
                                {
                                    float minGap = 5.0f;

                                    if (((yGap) / 10f) > minGap)
                                    {
                                        _numMarksBetweenVertLines = 10;
                                    }
                                    else if (((yGap) / 4f) > minGap)
                                    {
                                        _numMarksBetweenVertLines = 4;
                                    }
                                    else if (((yGap) / 2f) > minGap)
                                    {
                                        _numMarksBetweenVertLines = 2;
                                    }

                                    if (_numMarksBetweenVertLines > 0)
                                    {
                                        _marksBetweenVertLinesYGap1 = (_vertLines[1].LineYPos1 - _vertLines[0].LineYPos1) / _numMarksBetweenVertLines;
                                        _marksBetweenVertLinesYGap2 = -yGap / _numMarksBetweenVertLines;
                                    }
                                }
                            }

                            // A new widest label changes the width reserved beside the axis, so
                            // layout runs again. The labels depend only on the values, so the
                            // second run finds the same width and stops.
                            if (w > 0 && w != _vertLinesMaxTextDrawWidthUnscaled)
                            {
                                _vertLinesMaxTextDrawWidthUnscaled = w;
                                PositionUpdated();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the grid step 10^p, where p is the power for which the range lies in (2·10^p,
        /// 2·10^(p+1)]; a range therefore spans between 2 and 20 steps. For example, 224 gives step
        /// 100, 150 gives 10 and 0.15 gives 0.01. Zero returns p 0 with step 0, and anything at or
        /// below 2·10^-14, including a negative value, gives -15. The step is built by repeated ×10
        /// or ÷10, which is exact in decimal.
        /// </summary>
        private static int GetBasePower10(decimal diff, out decimal baseVal)
        {
            if (diff == 0)
            {
                baseVal = 0;
                return 0;
            }

            int powerVar;
            if (diff > 2000000000000000)
            {
                powerVar = 15;
            }
            else if (diff > 200000000000000)
            {
                powerVar = 14;
            }
            else if (diff > 20000000000000)
            {
                powerVar = 13;
            }
            else if (diff > 2000000000000)
            {
                powerVar = 12;
            }
            else if (diff > 200000000000)
            {
                powerVar = 11;
            }
            else if (diff > 20000000000)
            {
                powerVar = 10;
            }
            else if (diff > 2000000000)
            {
                powerVar = 9;
            }
            else if (diff > 200000000)
            {
                powerVar = 8;
            }
            else if (diff > 20000000)
            {
                powerVar = 7;
            }
            else if (diff > 2000000)
            {
                powerVar = 6;
            }
            else if (diff > 200000)
            {
                powerVar = 5;
            }
            else if (diff > 20000)
            {
                powerVar = 4;
            }
            else if (diff > 2000)
            {
                powerVar = 3;
            }
            else if (diff > 200)
            {
                powerVar = 2;
            }
            else if (diff > 20)
            {
                powerVar = 1;
            }
            else if (diff > 2)
            {
                powerVar = 0;
            }
            else if (diff > 0.2M)
            {
                powerVar = -1;
            }
            else if (diff > 0.02M)
            {
                powerVar = -2;
            }
            else if (diff > 0.002M)
            {
                powerVar = -3;
            }
            else if (diff > 0.0002M)
            {
                powerVar = -4;
            }
            else if (diff > 0.00002M)
            {
                powerVar = -5;
            }
            else if (diff > 0.000002M)
            {
                powerVar = -6;
            }

            else if (diff > 0.0000002M)
            {
                powerVar = -7;
            }
            else if (diff > 0.00000002M)
            {
                powerVar = -8;
            }
            else if (diff > 0.000000002M)
            {
                powerVar = -9;
            }
            else if (diff > 0.0000000002M)
            {
                powerVar = -10;
            }
            else if (diff > 0.00000000002M)
            {
                powerVar = -11;
            }
            else if (diff > 0.000000000002M)
            {
                powerVar = -12;
            }
            else if (diff > 0.0000000000002M)
            {
                powerVar = -13;
            }
            else if (diff > 0.00000000000002M)
            {
                powerVar = -14;
            }
            else
            {
                powerVar = -15;
            }

            baseVal = 1.0M;
            if (powerVar > 0)
            {
                for (int i = 0; i < powerVar; i++)
                {
                    baseVal = baseVal * 10.0M;
                }
            }

            if (powerVar < 0)
            {
                for (int i = 0; i < -powerVar; i++)
                {
                    baseVal = baseVal / 10.0M;
                }
            }

            return powerVar;
        }

        /// <summary>
        /// Returns the slot count plus the style's minimum; PositionUpdated compares them to decide
        /// whether the series can be drawn.
        /// </summary>
        private void GetNumHorzMarksToDraw(out int numHorz, out int minHorz)
        {
            numHorz = GetNumHorzMarksToDraw();
            if (IsBlocksOrCandlestick() == true)
            {
                minHorz = 1;
            }
            else
            {
                minHorz = 2;
            }
        }

        /// <summary>
        /// Blocks and candles draw one slot per mark; the line styles draw one segment between
        /// neighbouring marks, so 5 marks give 4 slots.
        /// </summary>
        private int GetNumHorzMarksToDraw()
        {
            if (IsBlocksOrCandlestick() == true)
            {
                return _numHorzMarks;
            }

            return _numHorzMarks - 1;
        }

        /// <summary>
        /// Places slot hm of every series that has triangles. The slot is an equal share of the
        /// plot width left after the value axis and one mark thickness. With graphWidth 400,
        /// numHorz 4 and xgap 50, slot 1 runs from 150 to 250.
        /// </summary>
        private void UpdateHorzMark(int hm, int numHorz)
        {
            if (hm >= numHorz)
            {
                return;
            }

            // Remeasures the slot's mark text so that RenderTexts sees current widths.
            CalcHorzMarksMaxDrawWith(hm);

            for (int ln = 0; ln < _lines.Count; ln++)
            {
                LineInfo line = _lines[ln];
                if (line.GraphTriList.HasTriangles() == true)
                {
                    // Series with fewer entries than slots skip the extra slots.
                    if (hm >= line.HorzMarkValues.Count)
                    {
                        continue;
                    }

                    float graphWidth = _ax2 - _ax1 - GetSizeX(_drawStyle.MarkThickness) - GetSizeX(_drawStyle.AxisThickness);

                    float offsetX;
                    if (_yAxisOnLeft == true)
                    {
                        offsetX = GetSizeX(_drawStyle.AxisThickness);
                    }
                    else
                    {
                        offsetX = 0;
                    }

                    float xgap = _ax1 + offsetX + (GetSizeX(_drawStyle.MarkThickness) / 2);
                    
                    float x1 = (hm * graphWidth / numHorz) + xgap,
                          x2 = ((hm + 1) * graphWidth / numHorz) + xgap;
                    
                    float y1, y2, y2a = _ay2a - GetSizeY(_drawStyle.AxisThickness), y2b = _ay2b, axisThicknessY = GetSizeY(_drawStyle.AxisThickness);
                    float lineLen = line.LineThickness / 2;

                    // Values map to y = y2a − (v − _baseLowVal) / vertDst × (y2a − _ay1). With
                    // base 100, high 500, y2a 300 and _ay1 100, the value 300 lands at y 200. A
                    // span of zero or less puts every value on the baseline.
                    decimal vertDst = _vertHighVal - _baseLowVal;

                    if (_drawStyle.Style == Style.Lines || _drawStyle.Style == Style.LinesFilled)
                    {
                        // A segment needs values at both of its ends, hm and hm + 1, so an empty
                        // slot leaves a gap in the line.
                        if (line.HorzMarkValues[hm].HorzMarkValue != null && line.HorzMarkValues[hm + 1].HorzMarkValue != null)
                        {
                            if (vertDst <= 0)
                            {
                                y1 = y2a;
                            }
                            else
                            {
                                y1 = y2a - (float)(((decimal)line.HorzMarkValues[hm].HorzMarkValue - _baseLowVal) / vertDst) * (y2a - _ay1);
                            }

                            if (vertDst <= 0)
                            {
                                y2 = y2a;
                            }
                            else
                            {
                                y2 = y2a - (float)(((decimal)line.HorzMarkValues[hm + 1].HorzMarkValue - _baseLowVal) / vertDst) * (y2a - _ay1);
                            }

                            // Turns the segment into a strip of the series' thickness. ysin and
                            // xcos offset both ends by half the thickness at right angles to the
                            // segment, and two triangles fill the strip. LinesFilled writes it
                            // into the second list so that the outline lies over the fill.
                            float ang = (float)System.Math.Atan2(y1 - y2, x2 - x1);
                            float ysin = lineLen * (float)System.Math.Sin(ang);
                            float xcos = lineLen * (float)System.Math.Cos(ang);
                            if (_drawStyle.Style == Style.Lines)
                            {
                                line.GraphTriList.SetTrianglePositionRatioed(
                                    hm * 2,
                                    x1 + ysin, y1 + xcos, 0,
                                    x1 - ysin, y1 - xcos, 0,
                                    x2 - ysin, y2 - xcos, 0
                                );
                                line.GraphTriList.SetTrianglePositionRatioed(
                                    hm * 2 + 1,
                                    x1 + ysin, y1 + xcos, 0,
                                    x2 - ysin, y2 - xcos, 0,
                                    x2 + ysin, y2 + xcos, 0
                                );
                            }
                            else
                            {
                                line.GraphTriList2.SetTrianglePositionRatioed(
                                    hm * 2,
                                    x1 + ysin, y1 + xcos, 0,
                                    x1 - ysin, y1 - xcos, 0,
                                    x2 - ysin, y2 - xcos, 0
                                );
                                line.GraphTriList2.SetTrianglePositionRatioed(
                                    hm * 2 + 1,
                                    x1 + ysin, y1 + xcos, 0,
                                    x2 - ysin, y2 - xcos, 0,
                                    x2 + ysin, y2 + xcos, 0
                                );
                            }
                        }
                    }

                    // Area under the segment: two triangles run from the value line down to the
                    // baseline y2a.
                    if (_drawStyle.Style == Style.Filled || _drawStyle.Style == Style.LinesFilled)
                    {
                        if (line.HorzMarkValues[hm].HorzMarkValue != null && line.HorzMarkValues[hm + 1].HorzMarkValue != null)
                        {
                            if (vertDst <= 0)
                            {
                                y1 = y2a;
                            }
                            else
                            {
                                y1 = y2a - (float)(((decimal)line.HorzMarkValues[hm].HorzMarkValue - _baseLowVal) / vertDst) * (y2a - _ay1);
                            }

                            if (vertDst <= 0)
                            {
                                y2 = y2a;
                            }
                            else
                            {
                                y2 = y2a - (float)(((decimal)line.HorzMarkValues[hm + 1].HorzMarkValue - _baseLowVal) / vertDst) * (y2a - _ay1);
                            }

                            line.GraphTriList.SetTrianglePositionRatioed(
                                hm * 2,
                                x1, y1, 0,
                                x2, y2a, 0,
                                x1, y2a, 0
                            );

                            line.GraphTriList.SetTrianglePositionRatioed(
                                hm * 2 + 1,
                                x1, y1, 0,
                                x2, y2, 0,
                                x2, y2a, 0
                            );
                        }
                    }

                    // Blocks need one value per slot and run from the value down to the baseline.
                    // Half of BlockXGap is trimmed from each side unless the slot is no wider than
                    // that half; the gap is used in raw units.
                    if (_drawStyle.Style == Style.Blocks)
                    {
                        if (line.HorzMarkValues[hm].HorzMarkValue != null)
                        {
                            if (vertDst <= 0)
                            {
                                y1 = y2a;
                            }
                            else
                            {
                                y1 = y2a - (float)(((decimal)line.HorzMarkValues[hm].HorzMarkValue - _baseLowVal) / vertDst) * (y2a - _ay1);
                            }

                            y2 = y1;

                            float hbg;
                            hbg = (_drawStyle.BlockXGap / 2);
                            if ((x2 - x1) <= hbg)
                            {
                                hbg = 0;
                            }

                            // The offset moves and narrows the block within its slot before the
                            // gap is trimmed.
                            if (_blocksOffsetSet == true)
                            {
                                float tw = x2 - x1;
                                x1 += tw * _blocksOffsetX;
                                tw = tw * _blocksOffsetW;
                                x2 = x1 + tw;

                                line.GraphTriList.SetTrianglePositionRatioed(
                                    hm * 2,
                                    x1 + hbg, y1, 0,
                                    x2 - hbg, y2a, 0,
                                    x1 + hbg, y2a, 0
                                );

                                line.GraphTriList.SetTrianglePositionRatioed(
                                    hm * 2 + 1,
                                    x1 + hbg, y1, 0,
                                    x2 - hbg, y2, 0,
                                    x2 - hbg, y2a, 0
                                );
                            }
                            else
                            {
                                line.GraphTriList.SetTrianglePositionRatioed(
                                    hm * 2,
                                    x1 + hbg, y1, 0,
                                    x2 - hbg, y2a, 0,
                                    x1 + hbg, y2a, 0
                                );

                                line.GraphTriList.SetTrianglePositionRatioed(
                                    hm * 2 + 1,
                                    x1 + hbg, y1, 0,
                                    x2 - hbg, y2, 0,
                                    x2 - hbg, y2a, 0
                                );
                            }
                        }
                    }

                    // A candle has a 2-unit wick around the slot centre xm from high to low, and a
                    // body inset 0.8 on each side between open and close. The body is green when
                    // close ≥ open and red otherwise. The volume bar is inset 0.1 on each side.
                    if (_drawStyle.Style == Style.Candlesticks)
                    {
                        ref Ohlc d = ref line.HorzMarkValues[hm].HorzMarkOhlc;
                        if (d != null)
                        {
                            float xm = (x2 - x1) / 2 + x1;
                            float wa = (xm - 1), wb = (xm + 1);
                            float xa = x1 + 0.8f, xb = x2 - 0.8f;
                            float Ya = x1 + 0.1f, Yb = x2 - 0.1f;
                            bool green = (d.C >= d.O);
                            float yo;
                            if (vertDst <= 0)
                            {
                                yo = y2a;
                            }
                            else
                            {
                                yo = y2a - (float)(((decimal)d.O - _baseLowVal) / vertDst) * (y2a - _ay1);
                            }

                            float yh;
                            if (vertDst <= 0)
                            {
                                yh = y2a;
                            }
                            else
                            {
                                yh = y2a - (float)(((decimal)d.H - _baseLowVal) / vertDst) * (y2a - _ay1);
                            }

                            float yl;
                            if (vertDst <= 0)
                            {
                                yl = y2a;
                            }
                            else
                            {
                                yl = y2a - (float)(((decimal)d.L - _baseLowVal) / vertDst) * (y2a - _ay1);
                            }

                            float yc;
                            if (vertDst <= 0)
                            {
                                yc = y2a;
                            }
                            else
                            {
                                yc = y2a - (float)(((decimal)d.C - _baseLowVal) / vertDst) * (y2a - _ay1);
                            }

                            float yvol;
                            if (_maxVolume <= 0)
                            {
                                yvol = y2a;
                            }
                            else
                            {
                                // The largest volume reaches half the plot height, so a volume of
                                // 500 with a maximum of 1000 reaches a quarter.
                                yvol = y2a - (float)((d.Volume * 0.5M) / _maxVolume) * (y2a - _ay1);
                            }

                            // A flat candle gets a 1-unit body so that it still shows.
                            if (yo == yc)
                            {
                                yo += 0.5f;
                                yc -= 0.5f;
                            }

                            // Same gap trimming as for blocks, applied to the wick, body and
                            // volume bar.
                            float hbg;
                            hbg = (_drawStyle.BlockXGap / 2);
                            if ((x2 - x1) <= hbg)
                            {
                                hbg = 0;
                            }

                            line.GraphTriList.SetTrianglePositionRatioed(
                                hm * 4,
                                wa + hbg, yh, 0,
                                wb - hbg, yl, 0,
                                wa + hbg, yl, 0
                            );

                            line.GraphTriList.SetTrianglePositionRatioed(
                                hm * 4 + 1,
                                wa + hbg, yh, 0,
                                wb - hbg, yh, 0,
                                wb - hbg, yl, 0
                            );

                            if (green == true)
                            {
                                line.GraphTriList.SetTrianglePositionRatioed(
                                    hm * 4 + 2,
                                    xa + hbg, yc, 0,
                                    xb - hbg, yo, 0,
                                    xa + hbg, yo, 0
                                );

                                line.GraphTriList.SetTrianglePositionRatioed(
                                    hm * 4 + 3,
                                    xa + hbg, yc, 0,
                                    xb - hbg, yc, 0,
                                    xb - hbg, yo, 0
                                );
                            }
                            else
                            {
                                line.GraphTriList.SetTrianglePositionRatioed(
                                    hm * 4 + 2,
                                    xa + hbg, yo, 0,
                                    xb - hbg, yc, 0,
                                    xa + hbg, yc, 0
                                );

                                line.GraphTriList.SetTrianglePositionRatioed(
                                    hm * 4 + 3,
                                    xa + hbg, yo, 0,
                                    xb - hbg, yo, 0,
                                    xb - hbg, yc, 0
                                );
                            }

                            // Wick colour is set per candle, overwriting what
                            // GraphLineColoursUpdated gave. The bodies take fixed green or red.
                            float pa = 1.0f;

                            {
                                ColourRGBA pc = new ColourRGBA(Colour.BlizzardBlue.Darken(0.6f), pa);
                                for (int i = 0; i < 2; i++)
                                {
                                    line.GraphTriList.SetTriangleColour(hm * 4 + i, pc);
                                }
                            }

                            for (int i = 2; i < 4; i++)
                            {
                                if (green == true)
                                {
                                    line.GraphTriList.SetTriangleColour(hm * 4 + i, new ColourRGBA(Colour.DarkGreen, pa));
                                }
                                else
                                {
                                    line.GraphTriList.SetTriangleColour(hm * 4 + i, new ColourRGBA(Colour.DarkRed, pa));
                                }
                            }

                            line.GraphVolTriList.SetTrianglePositionRatioed(
                                hm * 2,
                                Ya + hbg, yvol, 0,
                                Yb - hbg, y2a, 0,
                                Ya + hbg, y2a, 0
                            );

                            line.GraphVolTriList.SetTrianglePositionRatioed(
                                hm * 2 + 1,
                                Ya + hbg, yvol, 0,
                                Yb - hbg, yvol, 0,
                                Yb - hbg, y2a, 0
                            );

                            for (int i = 0; i < 2; i++)
                            {
                                line.GraphVolTriList.SetTriangleColour(hm * 2 + i, new ColourRGBA(Colour.SlateGray.Desaturate(0.3f).Darken(0.3f), 1.0f));
                            }

                            // Neighbouring candles give the ends of the overlay lines. In the
                            // first slot, in the last slot or next to an empty slot, this candle
                            // is used instead, which makes that half flat.
                            Ohlc pp = null;

                            if (hm > 0)
                            {
                                pp = line.HorzMarkValues[hm - 1].HorzMarkOhlc;
                            }

                            if (pp == null)
                            {
                                pp = d;
                            }

                            Ohlc pn = null;

                            if (hm < line.HorzMarkValues.Count - 1)
                            {
                                pn = line.HorzMarkValues[hm + 1].HorzMarkOhlc;
                            }

                            if (pn == null)
                            {
                                pn = d;
                            }

                            // Each overlay (the SMA and the upper and lower bands from the
                            // candle's Vars) is drawn as two pieces 1 unit high. The first runs
                            // from the midpoint with the previous candle at x1 to this candle at
                            // xm. The second runs from there to the midpoint with the next candle
                            // at x2. Neighbouring slots meet at the same midpoint, so the pieces
                            // join into one continuous line.
                            float overlayLineHeight = 1.0f;

                            float smaY = GetLineYPos(vertDst, y2a, d.Vars.SMA, overlayLineHeight, out float smaY1, out float smaY2);
                            GetLineYPos(vertDst, y2a, pp.Vars.SMA, overlayLineHeight, out float smaPrevY1, out float smaPrevY2, smaY);
                            GetLineYPos(vertDst, y2a, pn.Vars.SMA, overlayLineHeight, out float smaNextY1, out float smaNextY2, smaY);

                            line.GraphSMATriList.SetTrianglePositionRatioed(
                                (hm * 12),
                                x1, smaPrevY1, 0,
                                xm, smaY2, 0,
                                x1, smaPrevY2, 0
                            );

                            line.GraphSMATriList.SetTrianglePositionRatioed(
                                (hm * 12) + 1,
                                x1, smaPrevY1, 0,
                                xm, smaY1, 0,
                                xm, smaY2, 0
                            );

                            line.GraphSMATriList.SetTrianglePositionRatioed(
                                (hm * 12) + 2,
                                xm, smaY1, 0,
                                x2, smaNextY2, 0,
                                xm, smaY2, 0
                            );

                            line.GraphSMATriList.SetTrianglePositionRatioed(
                                (hm * 12) + 3,
                                xm, smaY1, 0,
                                x2, smaNextY1, 0,
                                x2, smaNextY2, 0
                            );

                            float upperY = GetLineYPos(vertDst, y2a, d.Vars.UpperBB, overlayLineHeight, out float upperY1, out float upperY2);
                            GetLineYPos(vertDst, y2a, pp.Vars.UpperBB, overlayLineHeight, out float upperPrevY1, out float upperPrevY2, upperY);
                            GetLineYPos(vertDst, y2a, pn.Vars.UpperBB, overlayLineHeight, out float upperNextY1, out float upperNextY2, upperY);

                            line.GraphSMATriList.SetTrianglePositionRatioed(
                                (hm * 12) + 4,
                                x1, upperPrevY1, 0,
                                xm, upperY2, 0,
                                x1, upperPrevY2, 0
                            );

                            line.GraphSMATriList.SetTrianglePositionRatioed(
                                (hm * 12) + 5,
                                x1, upperPrevY1, 0,
                                xm, upperY1, 0,
                                xm, upperY2, 0
                            );

                            line.GraphSMATriList.SetTrianglePositionRatioed(
                                (hm * 12) + 6,
                                xm, upperY1, 0,
                                x2, upperNextY2, 0,
                                xm, upperY2, 0
                            );

                            line.GraphSMATriList.SetTrianglePositionRatioed(
                                (hm * 12) + 7,
                                xm, upperY1, 0,
                                x2, upperNextY1, 0,
                                x2, upperNextY2, 0
                            );

                            float lowerY = GetLineYPos(vertDst, y2a, d.Vars.LowerBB, overlayLineHeight, out float lowerY1, out float lowerY2);
                            GetLineYPos(vertDst, y2a, pp.Vars.LowerBB, overlayLineHeight, out float lowerPrevY1, out float lowerPrevY2, lowerY);
                            GetLineYPos(vertDst, y2a, pn.Vars.LowerBB, overlayLineHeight, out float lowerNextY1, out float lowerNextY2, lowerY);

                            line.GraphSMATriList.SetTrianglePositionRatioed(
                                (hm * 12) + 8,
                                x1, lowerPrevY1, 0,
                                xm, lowerY2, 0,
                                x1, lowerPrevY2, 0
                            );

                            line.GraphSMATriList.SetTrianglePositionRatioed(
                                (hm * 12) + 9,
                                x1, lowerPrevY1, 0,
                                xm, lowerY1, 0,
                                xm, lowerY2, 0
                            );

                            line.GraphSMATriList.SetTrianglePositionRatioed(
                                (hm * 12) + 10,
                                xm, lowerY1, 0,
                                x2, lowerNextY2, 0,
                                xm, lowerY2, 0
                            );

                            line.GraphSMATriList.SetTrianglePositionRatioed(
                                (hm * 12) + 11,
                                xm, lowerY1, 0,
                                x2, lowerNextY1, 0,
                                x2, lowerNextY2, 0
                            );

                            // Triangles 0 to 3 are the SMA in half-transparent yellow, and 4 to 11
                            // the bands in half-transparent blue.
                            for (int i = 0; i < 4; i++)
                            {
                                line.GraphSMATriList.SetTriangleColour(hm * 12 + i, new ColourRGBA(Colour.SelectiveYellow.Desaturate(0.5f).Darken(0.2f), 0.5f));
                            }

                            for (int i = 4; i < 12; i++)
                            {
                                line.GraphSMATriList.SetTriangleColour(hm * 12 + i, new ColourRGBA(Colour.Blue.Lighten(0.2f), 0.5f));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a value to screen y the same way UpdateHorzMark does. With keepHalfDistanceYPos, it
        /// instead gives the point halfway between that y and this one; this y 220 and a given y of
        /// 200 give 210. yPos1 and yPos2 lie half of lineHeight above and below, and the resulting
        /// y is returned.
        /// </summary>
        private float GetLineYPos(decimal h, float y2a, decimal yValue, float lineHeight, out float yPos1, out float yPos2, float? keepHalfDistanceYPos = null)
        {
            float y;
            if (h <= 0)
            {
                y = y2a;
            }
            else
            {
                y = y2a - (float)(((decimal)yValue - _baseLowVal) / h) * (y2a - _ay1);
            }

            if (keepHalfDistanceYPos != null)
            {
                y = (float)keepHalfDistanceYPos + (y - (float)keepHalfDistanceYPos) / 2.0f;
            }

            yPos1 = y - (lineHeight / 2);
            yPos2 = y + (lineHeight / 2);

            return y;
        }

        /// <summary>
        /// Draws the button background first and restores render state, then draws the chart and
        /// its texts on top.
        /// </summary>
        internal override void Render()
        {
            if (PrepareForRender() == false)
            {
                return;
            }

            RenderNormalBack(GetRenderState());

            RestoreAfterRender();

            RenderGraph();
            RenderTexts();
        }

        /// <summary>
        /// Draw order decides overlap: border, axes, ticks, grid lines, then per series the
        /// volumes, main triangles, outline and overlays.
        /// </summary>
        private void RenderGraph()
        {
            if (_drawStyle.DrawBorders == true)
            {
                _borderTriList.Render();
            }

            if (_drawStyle.DrawAxes == true)
            {
                _axisTriList.Render();
                if (_volumesHeight > 0)
                {
                    _axisVolTriList.Render();
                }
            }

            // Tick shapes are built around 0, so each copy is drawn by setting the transform
            // position; the push and pop keep that change local.
            if (_drawStyle.DrawMarksType != DrawMarksType.NoMarks)
            {
                _mwin._graphics.PushTransformMatrix();
                {
                    // AllMarks draws minor ticks upward from every grid step. A tick is wide at
                    // the step itself and at the middle tick (5 of 10, 2 of 4; with 2 ticks all
                    // are wide), and narrow otherwise. Ticks above the plot top are skipped, and
                    // then one tick is drawn under every mark.
                    if (_drawStyle.DrawMarksType == DrawMarksType.AllMarks)
                    {
                        if (_vertLines != null && _numMarksBetweenVertLines > 0)
                        {
                            for (int i = 0; i < _vertLines.Length; i++)
                            {
                                float ys = _vertLines[i].LineYPos1;
                                float ya = _vertLines[i].LineYPos2;
                                for (int j = 0; j < _numMarksBetweenVertLines; j++)
                                {
                                    if (ya > _ay1)
                                    {
                                        _mwin._graphics.SetTransformMatrixPos(0, ys, 0);
                                        if (j != 0 && ((_numMarksBetweenVertLines == 10 && j != 5) || (_numMarksBetweenVertLines == 4 && j != 2)))
                                        {
                                            _markTriList1n.Render();
                                        }
                                        else
                                        {
                                            _markTriList1w.Render();
                                        }
                                    }

                                    ys += _marksBetweenVertLinesYGap1;
                                    ya += _marksBetweenVertLinesYGap2;
                                }
                            }
                        }

                        if (_horzMarks != null)
                        {
                            for (int i = 0; i < _numHorzMarks; i++)
                            {
                                _mwin._graphics.SetTransformMatrixPos((float)_horzMarks[i].HorzXPos, 0, 0);
                                _markTriList2.Render();
                            }
                        }
                    }
                    else
                    {
                        // EndMarks steps by max(1, count − 1), so only the first and last marks
                        // get a tick, for example indexes 0 and 4 of 5.
                        if (_horzMarks != null)
                        {
                            for (int i = 0; i < _numHorzMarks; i += System.Math.Max(1, _numHorzMarks - 1))
                            {
                                _mwin._graphics.SetTransformMatrixPos((float)_horzMarks[i].HorzXPos, 0, 0);
                                _markTriList2.Render();
                            }
                        }
                    }
                }

                _mwin._graphics.PopTransformMatrix();
            }

            // One vertical grid line at each mark.
            if (_horzLineSettings.ShowLines == true)
            {
                if (_horzMarks != null)
                {
                    _mwin._graphics.PushTransformMatrix();
                    {
                        for (int i = 0; i < _numHorzMarks; i++)
                        {
                            _mwin._graphics.SetTransformMatrixPos((float)_horzMarks[i].HorzXPos, 0, 0);
                            _hlinesTriList.Render();
                        }
                    }

                    _mwin._graphics.PopTransformMatrix();
                }
            }

            // Strips start at index 1 because step 0 lies on the bottom axis; steps above the plot
            // top are skipped.
            if (_vertLineSettings.ShowLines == true)
            {
                if (_vertLines != null && _vertLines.Length > 1)
                {
                    _mwin._graphics.PushTransformMatrix();
                    {
                        for (int i = 1; i < _vertLines.Length; i++)
                        {
                            if (_vertLines[i].LineYPos2 > _ay1)
                            {
                                _mwin._graphics.SetTransformMatrixPos(0, _vertLines[i].LineYPos1, 0);
                                _vlinesTriList.Render();
                            }
                        }
                    }

                    _mwin._graphics.PopTransformMatrix();
                }
            }

            foreach (LineInfo l in _lines)
            {
                if (l.GraphVolTriList.HasTriangles() == true)
                {
                    l.GraphVolTriList.Render();
                }

                if (l.GraphTriList.HasTriangles() == true)
                {
                    l.GraphTriList.Render();
                }

                if (l.GraphTriList2.HasTriangles() == true)
                {
                    l.GraphTriList2.Render();
                }

                if (l.GraphSMATriList.HasTriangles() == true)
                {
                    l.GraphSMATriList.Render();
                }
            }
        }

        /// <summary>
        /// The button's own text is drawn in the strip above the plot: _actualArea is shortened to
        /// end at _ay1 and restored afterwards. Axis labels follow, drawn with the font in oriented
        /// mode until RestoreAfterDrawing.
        /// </summary>
        private void RenderTexts()
        {
            UpdateTextFontColourAndScale();
            if (HasText() == true)
            {
                Dimension d = _actualArea;
                _actualArea.H = _ay1 - _actualArea.Y;
                RenderNormalText();
                _actualArea.H = d.H;
            }

            if (_textInfos == null)
            {
                return;
            }

            Font f = _mwin._fonts.GetFont(_fontNum);
            if (f == null)
            {
                return;
            }

            f.PrepareForDrawingWithOrientation(1, true);

            // Mark labels are placed left to right, each centred on its mark and taking half the
            // widest label width on each side. A label is placed only if it starts more than 2
            // units after the last placed one and ends inside the area, so crowded labels are
            // thinned. The end marks give way to custom end texts.
            if (_horzLineSettings.ShowTexts == true && _numHorzMarks > 0)
            {
                float lastX = _actualArea.X + GetSizeX(_drawStyle.OuterSpacing);
                f.SetColour(_horzLineSettings.TextsCol);
                f.SetScale(_horzLineSettings.TextsScale);
                for (int i = 0; i < _numHorzMarks; i++)
                {
                    if (TextContainerExtenstions.HasContent(_textInfos.HorzRightText) == true && i == _numHorzMarks - 1)
                    {
                        // Will be drawn later
                    }
                    else if (TextContainerExtenstions.HasContent(_textInfos.HorzLeftText) == true && i == 0)
                    {
                        // Will be drawn later
                    }
                    else
                    {
                        float x = (float)_horzMarks[i].HorzXPos * (_mwin._window.VirtualSize.W / 2);

                        float w = _horzMarksMaxDrawWidthUnscaled / 2 * f.GetScaleX();
                        float startx = x - w, endx = x + w;

                        if (startx > lastX + 2 && endx <= _actualArea.X + _actualArea.W)
                        {
                            // The further test draws the label only for the first mark, or once
                            // lastX has passed the value-axis label anchor in the direction of the
                            // axis side. lastX still advances when it fails.
                            if (i == 0 || _yAxisOnLeft == true && lastX > _textVertAxisTopX || _yAxisOnLeft == false && lastX < _textVertAxisTopX)
                            {
                                if (_horzMarks[i].Text1 != null)
                                {
                                    // Candle marks use two lines, 3 units above and below the
                                    // label row.
                                    if (_horzMarks[i].Text2 != null)
                                    {
                                        f.DrawStringAlign(x, _textHorzAxisLeftY - 3, Font.TextAlign.Center, Font.VertTextAlign.Top, _horzMarks[i].Text1);
                                        f.DrawStringAlign(x, _textHorzAxisLeftY + 3, Font.TextAlign.Center, Font.VertTextAlign.Top, _horzMarks[i].Text2);
                                    }
                                    else
                                    {
                                        f.DrawStringAlign(x, _textHorzAxisLeftY, Font.TextAlign.Center, Font.VertTextAlign.Top, _horzMarks[i].Text1);
                                    }
                                }
                                else if (_horzMarks[i].Text != null)
                                {
                                    f.DrawStringAlign(x, _textHorzAxisLeftY, Font.TextAlign.Center, Font.VertTextAlign.Top, _horzMarks[i].Text);
                                }
                            }

                            lastX = endx;
                        }
                    }
                }

                // Restores the button's text colour and scale after the label settings.
                UpdateTextFontColourAndScale();
            }

            // Grid labels sit at each step inside the plot: right-aligned to the anchor when the
            // axis is on the left, left-aligned otherwise. The end steps give way to custom end
            // texts.
            if (_vertLineSettings.ShowTexts == true && _vertLines != null)
            {
                f.SetColour(_vertLineSettings.TextsCol);
                f.SetScale(_vertLineSettings.TextsScale);
                for (int i = 0; i < _vertLines.Length; i++)
                {
                    if (TextContainerExtenstions.HasContent(_textInfos.VertTopText) == true && i == _vertLines.Length - 1)
                    {
                        // Will be drawn later
                    }
                    else if (TextContainerExtenstions.HasContent(_textInfos.VertBotText) == true && i == 0)
                    {
                        // Will be drawn later
                    }
                    else
                    {
                        if (_vertLines[i].LineYPos2 > _ay1)
                        {
                            Font.TextAlign ta;
                            if (_yAxisOnLeft == true)
                            {
                                ta = Font.TextAlign.Right;
                            }
                            else
                            {
                                ta = Font.TextAlign.Left;
                            }

                            f.DrawStringAlign(_textVertAxisTopX, _vertLines[i].LineYPos2, ta, Font.VertTextAlign.Bottom, _vertLines[i].VertText);
                        }
                    }
                }

                UpdateTextFontColourAndScale();
            }

            // Custom end texts are drawn at the anchors computed in PositionUpdated.
            if (TextContainerExtenstions.HasContent(_textInfos.VertTopText) == true)
            {
                f.DrawStringAlign(_textVertAxisTopX, _textVertAxisTopY, Font.TextAlign.Right, Font.VertTextAlign.Center, _textInfos.VertTopText);
            }

            if (TextContainerExtenstions.HasContent(_textInfos.VertBotText) == true)
            {
                f.DrawStringAlign(_textVertAxisBotX, _textVertAxisBotY, Font.TextAlign.Right, Font.VertTextAlign.Bottom, _textInfos.VertBotText);
            }

            if (TextContainerExtenstions.HasContent(_textInfos.HorzLeftText) == true)
            {
                f.DrawStringAlign(_textHorzAxisLeftX, _textHorzAxisLeftY, Font.TextAlign.Center, Font.VertTextAlign.Top, _textInfos.HorzLeftText);
            }

            if (TextContainerExtenstions.HasContent(_textInfos.HorzRightText) == true)
            {
                f.DrawStringAlign(_textHorzAxisRightX, _textHorzAxisRightY, Font.TextAlign.Center, Font.VertTextAlign.Top, _textInfos.HorzRightText);
            }

            f.RestoreAfterDrawing();
        }

        /// <summary>
        /// Drops derived data and every series; the fixed triangle lists are kept.
        /// </summary>
        private void Free()
        {
            _horzMarks = null;
            _textInfos = null;
            _vertLines = null;
            _lines.Clear();
        }

        /// <summary>
        /// A struct, so the array is updated in place through _horzMarks[i]. HorzMark is the axis
        /// value and HorzXPos the position in transform units. Candle marks use Text1 and Text2,
        /// others use Text.
        /// </summary>
        private struct HorzMarkInfo
        {
            public decimal HorzMark;
            public decimal HorzXPos;
            public TextContainer Text;
            public TextContainer Text1;
            public TextContainer Text2;
            public float MaxDrawWidthUnscaled;

            /// <summary>
            /// Debug text: value and position with 2 decimals, followed by whichever texts are set.
            /// </summary>
            public override string ToString()
            {
                string s = "[" + HorzMark.ToString("N2") + " " + HorzXPos.ToString("N2") + "]";
                if (Text != null)
                {
                    return s + " " + Text;
                }
                else if (Text1 != null && Text2 != null)
                {
                    return s + " " + Text1 + " - " + Text2;
                }
                else if (Text1 != null)
                {
                    return s + " " + Text1;
                }
                else if (Text2 != null)
                {
                    return s + " " + Text2;
                }
                else
                {
                    return s;
                }
            }
        }

        private class TextsInfo
        {
            public TextContainer VertTopText;
            public TextContainer VertBotText;
            public TextContainer HorzLeftText;
            public TextContainer HorzRightText;
        }

        /// <summary>
        /// One value-axis grid step: LineYPos1 is in transform units for drawing, and LineYPos2 in
        /// screen units for clipping and labels.
        /// </summary>
        private struct VertLinesInfo
        {
            public float LineYPos1;
            public float LineYPos2;
            public TextContainer VertText;

            public override string ToString()
            {
                return VertText.GetTextOrNull() + ": " + LineYPos1.ToString("F3");
            }
        }

        /// <summary>
        /// One series: its colours and thickness, its source data (manual points, placeholders or
        /// candles), the per-slot values derived from that data, and four triangle lists (main,
        /// outline, volume and overlays).
        /// </summary>
        public class LineInfo
        {
            public ColourRGBA LineCol;
            public ColourRGBA FillCol;
            public float LineThickness;
            public List<LineHorzMarkInfo> HorzMarkValues;
            public bool PointDataSetManually;
            public List<LinePointData> PointData;
            public OhlcSet CandlestickData;
            public TriangleList GraphTriList;
            public TriangleList GraphTriList2;
            public TriangleList GraphVolTriList;
            public TriangleList GraphSMATriList;
        }

        public class LinePointData
        {
            public decimal XIndex;
            public decimal Number;
        }

        /// <summary>
        /// Slot content for one series: a value for non-candle styles, an Ohlc for candlesticks, or
        /// neither for an empty slot.
        /// </summary>
        public class LineHorzMarkInfo
        {
            public decimal? HorzMarkValue;
            public Ohlc HorzMarkOhlc;

            public bool IsSet()
            {
                if (HorzMarkValue != null)
                {
                    return true;
                }
                else if (HorzMarkOhlc != null)
                {
                    return true;
                }

                return false;
            }

            public override string ToString()
            {
                // "Mixed" marks an entry that holds both kinds.
                if (HorzMarkValue != null && HorzMarkOhlc != null)
                {
                    return "Mixed";
                }
                else if (HorzMarkValue != null)
                {
                    return ((decimal)HorzMarkValue).ToString("N2");
                }
                else if (HorzMarkOhlc != null)
                {
                    return HorzMarkOhlc.ToString("N8");
                }
                else
                {
                    return "(empty)";
                }
            }
        }

        public struct Colours
        {
            public ColourRGBA AxisCol;
            public ColourRGBA MarkCol;
            public ColourRGBA BorderCol;
        }

        /// <summary>
        /// How many ticks RenderGraph draws: none, only the first and last ticks under the bottom
        /// axis, or all of those plus the minor value-axis ticks.
        /// </summary>
        public enum DrawMarksType
        {
            NoMarks,
            EndMarks,
            AllMarks
        }

        /// <summary>
        /// Lines draws strips, LinesFilled an area with an outline, Filled only the area, Blocks
        /// one bar per slot, and Candlesticks OHLC candles with volumes and overlays.
        /// </summary>
        public enum Style
        {
            Lines,
            LinesFilled,
            Filled,
            Blocks,
            Candlesticks
        }

        /// <summary>
        /// Every size here except BlockXGap is scaled through GetSizeX or GetSizeY; BlockXGap is
        /// used raw.
        /// </summary>
        public struct DrawStyle
        {
            public Style Style;
            public bool DrawAxes;
            public DrawMarksType DrawMarksType;
            public float OuterSpacing;
            public bool DrawBorders;
            public float BorderThickness;
            public float AxisThickness;
            public float MarkThickness;
            public float MarkLength;
            public float BlockXGap;
        }

        /// <summary>
        /// _horzLineSettings uses this for vertical lines at the marks and for the horizontal-axis
        /// labels, and _vertLineSettings for the strips at value-axis steps and their labels.
        /// LineThickness is used unscaled, and TextsScale.X also sizes the label column beside the
        /// axis.
        /// </summary>
        public struct HorzAndVertLinesSettings
        {
            public bool ShowLines;
            public float LineThickness;
            public ColourRGBA LinesCol;
            public bool ShowTexts;
            public Vector2 TextsScale;
            public ColourRGBA TextsCol;
        }
    }
}

/*
 * A scrollable table widget drawn as a GUI button. It holds per-column layout and style, rows of
 * cells, an optional heading row, the row selection and a sort indicator. SetNumberOfColumns must
 * run first: it allocates the columns and heading row and sets _setup, which AddRow and
 * SetNumberOfRowsToShow require. GetSidebarDimensions turns the button's area, margins and
 * rows-per-page into the rows area and row height. It also creates, places or drops the vertical
 * scrollbar and repositions cell buttons; UpdateColumnWidths then splits that width between the
 * columns. The scroll position is the fractional _displayRow, which the scrollbar, the mobile
 * touch scroller, rendering, hit-testing and controller navigation all read or write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Engine.GUI
{
	/// <summary>
	/// Table panel with a heading, rows of text cells, selection, sortable columns and embedded
	/// cell buttons, built on Button with ButtonType.TabPanel.
	/// </summary>
	public class TabPanel : Button
	{
		//		**************************************************
		//		* Definitions
		//		**************************************************

		public class Preferences
		{
			/// <summary>
			/// Each null field leaves the matching setting unchanged when passed to
			/// SetPreferences(Preferences).
			/// </summary>
			public bool? ShowHeading = null;
			public bool? AlternateRowBacks = null;
			public bool? ShowBacksOfEmptyRows = null;
			public bool? AllowSelection = null;
			/// <summary>
			/// Uses the same codes as _canSelectMultipleRows: 0 no, 1 yes, 2 yes only for added
			/// rows.
			/// </summary>
			public sbyte? AllowMultipleRowsSelection = null;
			public bool? AllowSortColumns = null;
			/// <summary>
			/// Only applied when greater than zero, and forced to 0 while the heading is hidden.
			/// </summary>
			public float? TitleHeight = null;
		}

		/// <summary>
		/// Nullable render settings for SetRenderPreferences(RenderPreferences); a null field keeps
		/// the current value.
		/// </summary>
		public class RenderPreferences
		{
			public bool? DrawMainButtonBg = null;
			public float? XMargin = null;
			public float? YMargin = null;
			public float? YMarginHeading = null;
			public bool? DrawColumnDividers = null;
			public float? ColDivTopMargin = null;
			public float? ColDivBottomMargin = null;
			public bool? DrawRowBacks = null;
			/// <summary>
			/// RenderBack tints row textures with this alpha only when it lies in [0, 1); outside
			/// that range the textures are drawn with no colour argument.
			/// </summary>
			public float? RowTexturesAlpha = null;
			public bool? DrawHeadingRowBack = null;
			public float? HeadingRowAlpha = null;
		}

		public class ColumnInfo
		{
			/// <summary>
			/// Requested width percentage, used by UpdateColumnWidths only while automatic widths
			/// are off.
			/// </summary>
			public int PercW;
			/// <summary>
			/// Pixel width computed by UpdateColumnWidths; 0 for hidden columns, and every draw and
			/// hit-test loop skips zero-width columns.
			/// </summary>
			public float CalcW;
			/// <summary>
			/// Offset from the table's left margin, the running sum of the CalcW of all earlier
			/// columns.
			/// </summary>
			public float XPosRelative;

			/// <summary>
			/// Font.TextAlign.Unset makes rendering fall back to the button's own _textAlign.
			/// </summary>
			public Font.TextAlign Align;

			/// <summary>
			/// True only when TextScale differs from (1,1); RenderText multiplies the column scale
			/// in only when this is set.
			/// </summary>
			public bool TextScaleSet = false;
			public Vector2 TextScale;
			/// <summary>
			/// True only when TextColour differs from opaque white; RenderText multiplies the
			/// column colour in only when this is set.
			/// </summary>
			public bool TextColourSet = false;
			public ColourRGBA TextColour;

			/// <summary>
			/// Hidden columns get CalcW 0, so they take no space and are never drawn or hit.
			/// </summary>
			public bool Hide = false;
		}

		public class RowInfo
		{
			public bool sel;
		}

		/// <summary>
		/// MainCol -1 means no sort. RenderBack draws a down arrow for MainDir 0 and an up arrow
		/// for any other value. SubCol/SubDir receive the previous main column when
		/// SetMainSortColumn is asked to keep it.
		/// </summary>
		public class SortInfo
		{
			public int MainCol;
			public sbyte MainDir;
			public int SubCol;
			public sbyte SubDir;
		}

		public class Row
		{
			/// <summary>
			/// Sized to the column count at the time the row was added.
			/// </summary>
			public Cell[] Cells;
			public bool Selected;
			/// <summary>
			/// When set, replaces the white tint of this row's back texture in RenderBack, keeping
			/// the alpha rules of _rowTexturesAlpha.
			/// </summary>
			public ColourRGB? RowBackColour = null;
		}

		public class Cell
		{
			public TextContainer Text;
			public Vector2? TextScale = null;
			public ColourRGBA? TextColour = null;
			/// <summary>
			/// BgColour and BgStdTex are set together or cleared together by the setters;
			/// RenderBack draws them as an extra layer over the row backs.
			/// </summary>
			public ColourRGBA? BgColour = null;
			public Textures.StdTex? BgStdTex = null;
			/// <summary>
			/// A button placed inside the cell; it is also listed in _innerButtons so the panel can
			/// route input to it and show or hide it.
			/// </summary>
			public Button InnerButton = null;
			public Vector2? InnerButtonMargin = null;
		}
		
		/// <summary>
		/// Chooses how UpdateNumPerPageVar sizes the page: Manual keeps a fixed count, the others
		/// divide the height by a layout-dependent row height.
		/// </summary>
		public enum RowsShownType
		{
			Manual, // set manually
			Normal, // regular
			More, // entry limit is a bit bigger
			Less, // entry limit is a bit smaller
		}

		/// <summary>
		/// Id given to the panel's vertical scrollbar whenever it is created.
		/// </summary>
		public const string MWIN_TAB_PANEL_VERT_SCROLLBAR_ID = "MWIN_TP_VS_ID";
		
		//		**************************************************
		//		* Variables
		//		**************************************************

		Row _headingRow = null;
		/// <summary>
		/// An empty array means no columns are set up; layout and rendering return early in that
		/// case.
		/// </summary>
		ColumnInfo[] _colInfos = new ColumnInfo[0];
		List<Row> _rows = new List<Row>();
		/// <summary>
		/// Rows visible per page; divisor for the row height, so most layout and render paths check
		/// it for &lt;= 0.
		/// </summary>
		int _numPerPage;
		RowsShownType _rowsShownType;
		bool _showHeading;
		Vector2 _titleTextScale;
		ColourRGBA _titleTextColour;
		bool _allowSelection;
		/// <summary>
		/// In mode 2 a click toggles a row without any modifier key and never clears the others
		/// first.
		/// </summary>
		sbyte _canSelectMultipleRows; // can be 0 = no, 1 = yes, 2 = yes only for added rows
		/// <summary>
		/// Index 0 styles even rows and index 1 odd rows, chosen by row index in RenderText;
		/// _rowTextColours uses the same indexing.
		/// </summary>
		Vector2[] _rowTextScales = new Vector2[2];
		ColourRGBA[] _rowTextColours = new ColourRGBA[2];
		/// <summary>
		/// Anchor for shift-click range selection; SelectRow updates it for every call, ClearSel
		/// sets it to -1.
		/// </summary>
		int _lastSelectedRow;
		SortInfo _sortInfo = new SortInfo();
		bool _allowSortColumns;
		bool _autoCalcColWidths;
		bool _oneButtonBackPerLine;
		bool _alternateRowBacks;
		bool _showBacksOfEmptyRows;
		bool _drawMainButtonBg;
		float _xMargin;
		float _yMargin;
		float _yMarginHeading;
		bool _drawHeadingRowBack;
		float _headingRowAlpha;
		bool _drawRowBacks;
		bool _drawColumnDividers;
		float _colDivTopMargin;
		float _colDivBottomMargin;
		float _rowTexturesAlpha;
		/// <summary>
		/// First visible row as a float; the fractional part scrolls rows by part of a row height.
		/// The scrollbar writes it through RegisterFloatVariable, and on mobile the scroller writes
		/// it in Tick.
		/// </summary>
		FloatHolder _displayRow = new FloatHolder(0);
		/// <summary>
		/// Row height, _mainArea.H divided by _numPerPage, computed in GetSidebarDimensions.
		/// </summary>
		float _itemHeight;
		/// <summary>
		/// Heading height; SetPreferences forces it to 0 whenever the heading is hidden.
		/// </summary>
		float _titleH;
		/// <summary>
		/// Once set by a cell or row background setter it stays true until RemoveAllRows or
		/// Destroy, letting RenderBack skip the cell-back pass otherwise.
		/// </summary>
		bool _hasCustomCellBacks;
		bool _hasInnerButtons;
		/// <summary>
		/// Every button placed in a cell, used for input routing and visibility.
		/// UpdateInnerButtonPositions borrows each button's _userData2 as a visible-this-pass
		/// marker.
		/// </summary>
		List<Button> _innerButtons = new List<Button>();
		/// <summary>
		/// Set when an inner button consumes a down press: the touch scroller then ignores presses
		/// and moves, and the matching release is swallowed.
		/// </summary>
		bool _innerButtonHandledDownPress;
		ColourRGBA _divCol = new ColourRGBA(1f, 1f, 1f, 0.5f);
		/// <summary>
		/// Rows area below the heading, computed by GetSidebarDimensions and narrowed by the
		/// scrollbar width when the scrollbar is shown.
		/// </summary>
		Dimension _mainArea;
		/// <summary>
		/// True while there are more rows than fit on a page and the scrollbar is in use.
		/// </summary>
		bool _showSideBar;
		Scroller _scroller;
		VertScrollbar _vertScrollbar;
		/// <summary>
		/// When on, Activate captures the active frame for d-pad navigation, and a Back release is
		/// passed on to the window.
		/// </summary>
		bool _autoCaptureOn;
		internal bool _autoCaptureAllowMoveOffEnds;
		/// <summary>
		/// Whether the captured row has been chosen; CaptureActiveFrame picks it only once until
		/// UncaptureActiveFrameIfNeeded(true) clears this.
		/// </summary>
		bool _captureItemSet;

		//		**************************************************
		//		* Functions
		//		**************************************************

		public TabPanel(MWin mw
							, string id
							, Group parent
							, string texbutId
							, float x
							, float y
							, float w
							, float h)
			: base(mw, id, parent, ButtonType.TabPanel, texbutId, "", x, y, w, h)
		{
			// The constructor body reads _mwin settings and _program, so both must exist.
			Log.Assert(mw != null && mw._program != null, "");

			// Reset runs before the scrollbar is built because it sets _titleH and the margins
			// that the scrollbar placement below uses.
			Reset();

			if(mw._textures != null)
			{
				MWin.LayoutSettings ls = mw._layoutSettings[(int)(mw.GetScreenLayout())];
				// Placed at the right edge below the heading, with width from the current layout's
				// settings; it stays hidden until GetSidebarDimensions finds more rows than fit.
				_vertScrollbar = new VertScrollbar(mw, MWIN_TAB_PANEL_VERT_SCROLLBAR_ID, parent, "MWIN_TEXBUT_DEFAULT", null, x + w - ls.SbButtonVertW, y + _titleH, ls.SbButtonVertW, h - _titleH);
				// Initial range 0 to 1; GetSidebarDimensions later sets the real range from the
				// row count and page size.
				_vertScrollbar.SetValues(0, 1, 0.1, 0.01);
				_vertScrollbar.SetPos(0, false);
				_vertScrollbar.Hide();

				_mainArea.W = _actualArea.W - _xMargin - _xMargin;
			}
			else
			{
				_vertScrollbar = null;
				_mainArea.W = _actualArea.W - _xMargin - _xMargin;
			}

			// Created last; PositionUpdated returns early while this is still null, so layout
			// calls made before the constructor finishes do nothing.
			_scroller = new Scroller(mw._program);
		}

		/// <summary>
		/// The finalizer clears the scrollbar reference before freeing. It runs on the finalizer
		/// thread, so it does not Reset, which reads _mwin settings and asks for renders.
		/// </summary>
		~TabPanel()
		{
			// clear pointer
			_vertScrollbar = null;

			// free memory
			Free();
		}

		/// <summary>
		/// Rows area as last computed by GetSidebarDimensions.
		/// </summary>
		public Dimension GetMainAreaCopy() { return _mainArea; }

		/// <summary>
		/// Restores defaults from the window settings and current layout, and empties columns,
		/// rows, heading and inner buttons. _setup is left unchanged.
		/// </summary>
		public override void Reset()
		{
			MWin.LayoutSettings ls = GetLayoutSettings();

			_colInfos = new ColumnInfo[0];
			_rows.Clear();
			_headingRow = null;

			// Set before UpdateNumPerPageVar, which reads it to pick the page size.
			_rowsShownType = RowsShownType.Normal;
			UpdateNumPerPageVar();

			_itemHeight = 0;
			_showHeading = false;
			_allowSelection = _mwin._settings.TabpanelAllowSelection;
			_canSelectMultipleRows = 0;
			_lastSelectedRow = -1;
			_allowSortColumns = true;
			_alternateRowBacks = _mwin._settings.TabpanelAlternateRowBacks;
			_showBacksOfEmptyRows = true;
			_drawMainButtonBg = true;
			_xMargin = 2;
			_yMargin = 2;
			_yMarginHeading = 2;
			_drawHeadingRowBack = true;
			_headingRowAlpha = 1;
			_drawRowBacks = true;
			_drawColumnDividers = true;
			_colDivTopMargin = ls.TabpanelVerticalDividerTopMargin;
			_colDivBottomMargin = ls.TabpanelVerticalDividerBottomMargin;
			_rowTexturesAlpha = 0.75f;
			_displayRow.Value = 0.0f;
			_autoCalcColWidths = _mwin._settings.TabpanelAutoCalcColumnWidths;
			_oneButtonBackPerLine = _mwin._settings.TabpanelOneButtonBackPerLine;
			_hasCustomCellBacks = false;
			_hasInnerButtons = false;
			_innerButtons.Clear();

			_titleH = ls.TabpanelHeadingH;
			
			_titleTextScale = new Vector2(1f, 1f);
			_titleTextColour = new ColourRGBA(1f, 1f, 1f, 1f);

			for(int i = 0; i < 2; ++i)
			{
				_rowTextScales[i] = new Vector2(1f, 1f);
				_rowTextColours[i] = new ColourRGBA(1f, 1f, 1f, 1f);
			}

			// A negative column clears both main and sub sort columns and directions.
			SetMainSortColumn(-1, 0, false);
			
			// Re-asserted because SelectRow and the variable registration methods refuse to work
			// unless the type is TabPanel.
			_type = ButtonType.TabPanel;
			
			// With the columns just emptied this returns at once; widths are computed again once
			// columns exist.
			UpdateColumnWidths();
		}

		/// <summary>
		/// Each null argument keeps its current value. The heading row itself is only built by
		/// SetNumberOfColumns, so turning the heading on should come before that call.
		/// </summary>
		public void SetPreferences(bool? showHeading = null, bool? alternateRowBacks = null, bool? showBacksOfEmptyRows = null
											, bool? allowSelection = null, sbyte? canSelectMultipleRows = null
											, bool? allowSortColumns = null
											, float? titleHeight = null)
		{
			if(showHeading != null) { _showHeading = (bool)showHeading; }
			if(alternateRowBacks != null) { _alternateRowBacks = (bool)alternateRowBacks; }
			if(showBacksOfEmptyRows != null) { _showBacksOfEmptyRows = (bool)showBacksOfEmptyRows; }
			if(allowSelection != null) { _allowSelection = (bool)allowSelection; }
			if(canSelectMultipleRows != null) { _canSelectMultipleRows = (sbyte)canSelectMultipleRows; }
			if(allowSortColumns != null) { _allowSortColumns = (bool)allowSortColumns; }
			// A non-positive title height is ignored and the previous height kept.
			if(titleHeight != null && titleHeight > 0.0f) { _titleH = (float)titleHeight; }

			// A hidden heading takes no vertical space, whatever height was set.
			if(!_showHeading) { _titleH = 0.0f; }

			// The title height moves the rows area, so column widths and the rows area are
			// recomputed here.
			UpdateColumnWidths();
			GetSidebarDimensions();
		}

		/// <summary>
		/// Forwards every field, so null fields leave settings as they are.
		/// </summary>
		public void SetPreferences(Preferences p)
		{
			SetPreferences(p.ShowHeading, p.AlternateRowBacks, p.ShowBacksOfEmptyRows
							, p.AllowSelection, p.AllowMultipleRowsSelection
							, p.AllowSortColumns
							, p.TitleHeight);
		}

		/// <summary>
		/// Changes only the heading flag; all other preferences are passed as null and kept.
		/// </summary>
		public void ShowHeading(bool showHeading = true)
		{
			SetPreferences(showHeading);
		}

		/// <summary>
		/// Only stores values; new margins take effect at the next UpdateColumnWidths,
		/// GetSidebarDimensions or PositionUpdated call.
		/// </summary>
		public void SetRenderPreferences(bool? drawMainButtonBg = null, float? xMargin = null, float? yMargin = null, float? yMarginHeading = null
													, bool? drawColumnDividers = null, float? colDivTopMargin = null, float? colDivBottomMargin = null
													, bool? drawRowBacks = null, float? rowTexturesAlpha = null
													, bool? drawHeadingRowBack = null, float? headingRowAlpha = null)
		{
			if(drawMainButtonBg != null) { _drawMainButtonBg = (bool)drawMainButtonBg; }
			if(xMargin != null) { _xMargin = (float)xMargin; }
			if(yMargin != null) { _yMargin = (float)yMargin; }
			if(yMarginHeading != null) { _yMarginHeading = (float)yMarginHeading; }
			if(drawColumnDividers != null) { _drawColumnDividers = (bool)drawColumnDividers; }
			if(colDivTopMargin != null) { _colDivTopMargin = (float)colDivTopMargin; }
			if(colDivBottomMargin != null) { _colDivBottomMargin = (float)colDivBottomMargin; }
			if(drawRowBacks != null) { _drawRowBacks = (bool)drawRowBacks; }
			if(rowTexturesAlpha != null) { _rowTexturesAlpha = (float)rowTexturesAlpha; }
			if(drawHeadingRowBack != null) { _drawHeadingRowBack = (bool)drawHeadingRowBack; }
			if(headingRowAlpha != null) { _headingRowAlpha = (float)headingRowAlpha; }
		}

		/// <summary>
		/// Same as the argument overload, field by field; layout is not recomputed here either.
		/// </summary>
		public void SetRenderPreferences(RenderPreferences rp)
		{
			if(rp.DrawMainButtonBg != null) { _drawMainButtonBg = (bool)rp.DrawMainButtonBg; }
			if(rp.XMargin != null) { _xMargin = (float)rp.XMargin; }
			if(rp.YMargin != null) { _yMargin = (float)rp.YMargin; }
			if(rp.YMarginHeading != null) { _yMarginHeading = (float)rp.YMarginHeading; }
			if(rp.DrawColumnDividers != null) { _drawColumnDividers = (bool)rp.DrawColumnDividers; }
			if(rp.ColDivTopMargin != null) { _colDivTopMargin = (float)rp.ColDivTopMargin; }
			if(rp.ColDivBottomMargin != null) { _colDivBottomMargin = (float)rp.ColDivBottomMargin; }
			if(rp.DrawRowBacks != null) { _drawRowBacks = (bool)rp.DrawRowBacks; }
			if(rp.RowTexturesAlpha != null) { _rowTexturesAlpha = (float)rp.RowTexturesAlpha; }
			if(rp.DrawHeadingRowBack != null) { _drawHeadingRowBack = (bool)rp.DrawHeadingRowBack; }
			if(rp.HeadingRowAlpha != null) { _headingRowAlpha = (float)rp.HeadingRowAlpha; }
		}

		public void AllowSelection(bool allowSelection)
		{
			_allowSelection = allowSelection;
		}

		/// <summary>
		/// Setting the mode it already has does nothing; a real change clears the selection,
		/// because a selection made under one mode may not fit the other.
		/// </summary>
		public void AllowMultipleRowsSelection(sbyte allowMultipleRowsSelection)
		{
			if(_canSelectMultipleRows == allowMultipleRowsSelection) { return; }
			
			_canSelectMultipleRows = allowMultipleRowsSelection;
			ClearSel();
		}

		/// <summary>
		/// Rebuilds the table with a new column count and drops all rows. Rows are removed even
		/// when the count is rejected.
		/// </summary>
		public bool SetNumberOfColumns(int numberOfColumns)
		{
			RemoveAllRows();

			if(numberOfColumns < 1)
			{
				Log.Error("invalid num cols  [" + numberOfColumns + "]  (ID:  [" + _id + "] )");
				return false;
			}

			// Discards the old column infos before the new array is made.
			Free();

			_colInfos = new ColumnInfo[numberOfColumns];

			for(int i = 0; i < numberOfColumns; ++i)
			{
				// New columns start with unset alignment, identity scale, white colour and shown.
				_colInfos[i] = new ColumnInfo(){ Align = Font.TextAlign.Unset
														, TextScaleSet = false, TextScale = new Vector2(1f, 1f), TextColourSet = false, TextColour = new ColourRGBA(1, 1, 1, 1)
														, Hide = false };
			}

			// The heading row exists only if the heading is on at this moment; turning it on later
			// leaves _headingRow null and heading setters log an error.
			if(_showHeading)
			{
				_headingRow = new Row(){ Cells = new Cell[numberOfColumns] };
				for(int i = 0; i < numberOfColumns; ++i)
				{
					_headingRow.Cells[i] = new Cell();
				}
			}
			else { _headingRow = null; }

			// Clears the button's own label so only cell texts are drawn.
			SetTextLanguageToken(null);

			_displayRow.Value = 0;

			UpdateColumnWidths();

			// Marks the panel ready; AddRow and SetNumberOfRowsToShow fail until this is set.
			_setup = true;
			_mwin.RenderNeeded();
			return true;
		}

		/// <summary>
		/// Manual mode needs a count of at least 1; the other modes derive the count from the panel
		/// height in UpdateNumPerPageVar.
		/// </summary>
		public bool SetNumberOfRowsToShow(RowsShownType rowsShownType, int? numRowsToShow = null)
		{
			if(!_setup) { Log.ErrorNotSetup(); return false; }

			if(rowsShownType == RowsShownType.Manual)
			{
				if(numRowsToShow == null || numRowsToShow < 1)
				{
					Log.ErrorBadParameters();
					return false;
				}

				_rowsShownType = rowsShownType;
				_numPerPage = (int)numRowsToShow;
			}
			else
			{
				_rowsShownType = rowsShownType;
				UpdateNumPerPageVar();
			}
			
			_mwin.RenderNeeded();
			return true;
		}

		/// <summary>
		/// Keeps the columns and the scroll position; only rows and the cell-related flags and
		/// buttons go.
		/// </summary>
		public void RemoveAllRows()
		{
			_rows.Clear();
			_hasCustomCellBacks = false;
			_hasInnerButtons = false;
			_innerButtons.Clear();
			_mwin.RenderNeeded();
		}

		/// <summary>
		/// Returns the new row's index, or -1 before SetNumberOfColumns has run.
		/// </summary>
		public int AddRow()
		{
			if(!_setup) { Log.ErrorNotSetup(); return -1; }

			Row r = new Row(){ Cells = new Cell[GetNumColumns()] };
			for(int i = 0; i < GetNumColumns(); ++i)
			{
				r.Cells[i] = new Cell();
			}
			r.Selected = false;

			_rows.Add(r);

			// Adding a row can push the count past the page size, so UpdateColumnWidths (through
			// GetSidebarDimensions) may create the scrollbar here and narrow the columns.
			UpdateNumPerPageVar();

			UpdateColumnWidths();

			_mwin.RenderNeeded();
			return _rows.Count - 1;
		}

		/// <summary>
		/// Adds an empty row, then fills it; a -1 from AddRow is returned unchanged.
		/// </summary>
		public int AddRow(string[] texts)
		{
			int row = AddRow();
			if(row < 0) { return row; }
			
			SetRowTexts(row, texts);
			return row;
		}

		public int GetNumRows() { return _rows.Count; }

		public int GetNumColumns() { return _colInfos.Length; }

		/// <summary>
		/// Clears every heading cell first, so columns beyond the given texts end up empty. Extra
		/// texts are ignored, and too few only log a warning.
		/// </summary>
		public void SetHeadingTexts(string[] texts)
		{
			if(_headingRow == null) { Log.Error("No heading."); return; }

			foreach(Cell c in _headingRow.Cells) { c.Text = null; }
			if(texts.Length < _headingRow.Cells.Length) { Log.Warning("Not enough texts."); }
			for(int i = 0; i < texts.Length; ++i)
			{
				if(i < _headingRow.Cells.Length)
				{
					_headingRow.Cells[i].Text = new TextContainer(texts[i]);
				}
			}
		}

		public void SetHeadingTexts(TextContainer[] texts)
		{
			if(_headingRow == null) { Log.Error("No heading."); return; }

			foreach(Cell c in _headingRow.Cells) { c.Text = null; }
			if(texts.Length < _headingRow.Cells.Length) { Log.Warning("Not enough texts."); }
			for(int i = 0; i < texts.Length; ++i)
			{
				if(i < _headingRow.Cells.Length)
				{
					// Builds a new container from each text; a null element gives a container with
					// null text.
					_headingRow.Cells[i].Text = new TextContainer(texts[i]?.Text);
				}
			}
		}

		/// <summary>
		/// Stores the given container itself, not a copy.
		/// </summary>
		public void SetHeadingText(int colNum, TextContainer text)
		{
			if(_headingRow == null) { Log.Error("No heading."); return; }
			if(colNum < 0 || colNum >= _headingRow.Cells.Length)
			{
				Log.Error("Bad col num: " + colNum);
				return;
			}

			_headingRow.Cells[colNum].Text = text;
		}

		public void SetHeadingTexts(int colNum, string text) { SetHeadingText(colNum, new TextContainer(text)); }

		/// <summary>
		/// A negative colNum applies the scale to every heading cell; null removes the per-cell
		/// scale so the title scale alone applies.
		/// </summary>
		public void SetHeadingTextsScale(Vector2? textScale, int colNum = -1)
		{
			if(_headingRow == null) { Log.Error("No heading."); return; }

			for(int i = 0; i < _headingRow.Cells.Length; ++i)
			{
				if(colNum < 0 || i == colNum)
				{
					_headingRow.Cells[i].TextScale = textScale;
				}
			}
		}

		public void SetHeadingTextsScale(float scale, int colNum = -1) { SetHeadingTextsScale(new Vector2(scale), colNum); }

		/// <summary>
		/// A negative colNum applies to every heading cell; null falls back to font colour times
		/// title colour in RenderText.
		/// </summary>
		public void SetHeadingTextsColour(ColourRGBA? textColour, int colNum = -1)
		{
			if(_headingRow == null) { Log.Error("No heading."); return; }

			for(int i = 0; i < _headingRow.Cells.Length; ++i)
			{
				if(colNum < 0 || i == colNum)
				{
					_headingRow.Cells[i].TextColour = textColour;
				}
			}
		}

		/// <summary>
		/// Uses the default colNum of -1, so every heading cell gets the colour.
		/// </summary>
		public void SetHeadingTextsColour(ColourRGB textColour) { SetHeadingTextsColour(new ColourRGBA(textColour)); }

		/// <summary>
		/// Same rule as the heading version: all cells are cleared first, extra texts are ignored
		/// and too few log a warning.
		/// </summary>
		public void SetRowTexts(int rowNum, string[] texts)
		{
			if(rowNum < 0 || rowNum >= _rows.Count)
			{
				Log.Error("Bad row: " + rowNum);
				return;
			}

			Row r = _rows[rowNum];
			foreach(Cell c in r.Cells) { c.Text = null; }
			if(texts.Length < r.Cells.Length) { Log.Warning("Not enough texts."); }
			for(int i = 0; i < texts.Length; ++i)
			{
				if(i < r.Cells.Length)
				{
					r.Cells[i].Text = new TextContainer(texts[i]);
				}
			}
		}

		public void SetCellText(int rowNum, int colNum, string text)
		{
			if(rowNum < 0 || rowNum >= _rows.Count)
			{
				Log.Error("Bad row: " + rowNum);
				return;
			}

			Row r = _rows[rowNum];
			if(colNum < 0 || colNum >= r.Cells.Length)
			{
				Log.Error("Bad col: " + colNum);
				return;
			}
			r.Cells[colNum].Text = new TextContainer(text);
		}

		/// <summary>
		/// Returns the stored container, which is null for a cell never given text.
		/// </summary>
		public TextContainer GetCellText(int rowNum, int colNum)
		{
			if(rowNum < 0 || rowNum >= _rows.Count)
			{
				Log.Error("Bad row: " + rowNum);
				return null;
			}

			Row r = _rows[rowNum];
			if(colNum < 0 || colNum >= r.Cells.Length)
			{
				Log.Error("Bad col: " + colNum);
				return null;
			}
			return r.Cells[colNum].Text;
		}

		/// <summary>
		/// Applies to every cell of the row; null returns the cells to the row-style scale.
		/// </summary>
		public void SetRowTextsScale(int rowNum, Vector2? textScale)
		{
			if(rowNum < 0 || rowNum >= _rows.Count)
			{
				Log.Error("Bad row: " + rowNum);
				return;
			}

			Row r = _rows[rowNum];
			for(int i = 0; i < r.Cells.Length; ++i)
			{
				r.Cells[i].TextScale = textScale;
			}
		}

		public void SetRowTextsScale(int rowNum, float scale, int colNum = -1) { SetRowTextsScale(rowNum, new Vector2(scale)); }

		/// <summary>
		/// Applies to every cell of the row; null returns the cells to the font colour times the
		/// row-style colour.
		/// </summary>
		public void SetRowTextsColour(int rowNum, ColourRGBA? textColour)
		{
			if(rowNum < 0 || rowNum >= _rows.Count)
			{
				Log.Error("Bad row: " + rowNum);
				return;
			}

			Row r = _rows[rowNum];
			for(int i = 0; i < r.Cells.Length; ++i)
			{
				r.Cells[i].TextColour = textColour;
			}
		}

		public void SetRowTextsColour(int rowNum, ColourRGB textColour) { SetRowTextsColour(rowNum, new ColourRGBA(textColour)); }

		public void SetCellTextScale(int rowNum, int colNum, Vector2? textScale)
		{
			if(rowNum < 0 || rowNum >= _rows.Count)
			{
				Log.Error("Bad row: " + rowNum);
				return;
			}

			Row r = _rows[rowNum];
			if(colNum < 0 || colNum >= r.Cells.Length)
			{
				Log.Error("Bad col: " + colNum);
				return;
			}
			r.Cells[colNum].TextScale = textScale;
		}

		public void SetCellTextScale(int rowNum, int colNum, float scale) { SetCellTextScale(rowNum, colNum, new Vector2(scale)); }

		public void SetCellTextColour(int rowNum, int colNum, ColourRGBA? textColour)
		{
			if(rowNum < 0 || rowNum >= _rows.Count)
			{
				Log.Error("Bad row: " + rowNum);
				return;
			}

			Row r = _rows[rowNum];
			if(colNum < 0 || colNum >= r.Cells.Length)
			{
				Log.Error("Bad col: " + colNum);
				return;
			}
			r.Cells[colNum].TextColour = textColour;
		}

		/// <summary>
		/// A null colour clears the cell colour, the same as ClearCellTextColour.
		/// </summary>
		public void SetCellTextColour(int rowNum, int colNum, ColourRGB? textColour)
		{
			if(textColour != null) { SetCellTextColour(rowNum, colNum, new ColourRGBA((ColourRGB)textColour)); }
			else { SetCellTextColour(rowNum, colNum, (ColourRGBA?)null); }
		}

		public void ClearCellTextColour(int rowNum, int colNum) { SetCellTextColour(rowNum, colNum, (ColourRGBA?)null); }

		/// <summary>
		/// Colour and texture must both be given or both be null; two nulls clear the row's cell
		/// backs.
		/// </summary>
		public void SetRowBgColourAndStdTex(int rowNum, ColourRGBA? bgColour, Textures.StdTex? bgStdTex)
		{
			if(bgColour != null && bgStdTex == null || bgColour == null && bgStdTex != null)
			{
				Log.ErrorBadParameters();
				return;
			}

			if(rowNum < 0 || rowNum >= _rows.Count)
			{
				Log.Error("Bad row: " + rowNum);
				return;
			}

			Row r = _rows[rowNum];
			for(int i = 0; i < r.Cells.Length; ++i)
			{
				r.Cells[i].BgColour = bgColour;
				r.Cells[i].BgStdTex = bgStdTex;
			}

			// Only ever raises the flag; clearing backs leaves it set, and the cell-back pass then
			// skips cells without both values.
			if(bgColour != null && bgStdTex != null)
			{
				_hasCustomCellBacks = true;
			}
		}

		public void SetRowBgColourAndStdTex(int rowNum, ColourRGB bgColour, Textures.StdTex? bgStdTex) { SetRowBgColourAndStdTex(rowNum, new ColourRGBA(bgColour), bgStdTex); }

		/// <summary>
		/// Same pairing rule as the row version, for one cell.
		/// </summary>
		public void SetCellBgColourAndStdTex(int rowNum, int colNum, ColourRGBA? bgColour, Textures.StdTex? bgStdTex)
		{
			if(bgColour != null && bgStdTex == null || bgColour == null && bgStdTex != null)
			{
				Log.ErrorBadParameters();
				return;
			}
			
			if(rowNum < 0 || rowNum >= _rows.Count)
			{
				Log.Error("Bad row: " + rowNum);
				return;
			}

			Row r = _rows[rowNum];
			if(colNum < 0 || colNum >= r.Cells.Length)
			{
				Log.Error("Bad col: " + colNum);
				return;
			}

			r.Cells[colNum].BgColour = bgColour;
			r.Cells[colNum].BgStdTex = bgStdTex;

			if(bgColour != null && bgStdTex != null)
			{
				_hasCustomCellBacks = true;
			}
		}

		public void SetCellBgColourAndStdTex(int rowNum, int colNum, ColourRGB bgColour, Textures.StdTex? bgStdTex) { SetCellBgColourAndStdTex(rowNum, colNum, new ColourRGBA(bgColour), bgStdTex); }

		/// <summary>
		/// Null returns the row to the default tint.
		/// </summary>
		public void SetRowBackColour(int rowNum, ColourRGB? colour)
		{
			if(rowNum < 0 || rowNum >= _rows.Count)
			{
				Log.Error("Bad row: " + rowNum);
				return;
			}

			Row r = _rows[rowNum];
			r.RowBackColour = colour;
		}

		/// <summary>
		/// Places a button in a cell and tracks it for input and visibility. A button already in
		/// the cell is first dropped from the tracked list, and a null button just empties the
		/// cell.
		/// </summary>
		public bool AddButtonToCell(int row, int column, Button button, Vector2? margin = null)
		{
			if(row < 0 || row >= _rows.Count)
			{
				Log.Error("Bad row: " + row);
				return false;
			}

			Row r = _rows[row];
			if(column < 0 || column >= r.Cells.Length)
			{
				Log.Error("Bad col: " + column);
				return false;
			}

			// remove inner button if one there to replace it
			if(r.Cells[column].InnerButton != null && _innerButtons.Contains(r.Cells[column].InnerButton)) { _innerButtons.Remove(r.Cells[column].InnerButton); }

			r.Cells[column].InnerButton = button;
			r.Cells[column].InnerButtonMargin = margin;
			if(button != null)
			{
				_hasInnerButtons = true;
				// The panel routes mouse input and rendering to the button through _innerButtons
				// and RenderInnerButtons.
				button.SetIsolated();
				if(!_innerButtons.Contains(button)) { _innerButtons.Add(button); }
				// Positions are computed at once so the new button shows in the right place before
				// the next scroll.
				UpdateInnerButtonPositions();
			}

			return true;
		}

		/// <summary>
		/// Derives _numPerPage from the panel height and a row height indexed by the current
		/// layout. Example with height 400 and layout 0 (row height 20): Normal gives 20 rows. On
		/// desktop More gives 400/13.2 = 30 and Less gives 400/24 = 16. On phones More gives 400/16
		/// = 25 and Less gives 400/30 = 13.
		/// </summary>
		public void UpdateNumPerPageVar()
		{
			if(_rowsShownType == RowsShownType.Manual) { return; }
			
			float[] byLayout = { 20, 32, 44, 18, 26 };
			
			float h = _actualArea.H;
			float rowHeight = byLayout[(int)(_mwin._program.GetCurrentLayout())];

			if(_rowsShownType == RowsShownType.Normal)
			{
				_numPerPage = (int)(h / rowHeight);
				return;
			}

			if(Platform.IsPhone())
			{
				if(_rowsShownType == RowsShownType.More) { _numPerPage = (int)(h / (rowHeight * 0.8f)); }
				else if(_rowsShownType == RowsShownType.Less) { _numPerPage = (int)(h / (rowHeight * 1.5f)); }
				else { _numPerPage = (int)(h / (rowHeight * 0.6f)); }
			}
			else
			{
				if(_rowsShownType == RowsShownType.More) { _numPerPage = (int)(h / (rowHeight * 0.66f)); }
				else if(_rowsShownType == RowsShownType.Less) { _numPerPage = (int)(h / (rowHeight * 1.2f)); }
				else { _numPerPage = (int)(h / (rowHeight * 0.4f)); }
			}
		}

		/// <summary>
		/// sel &gt;= 1 selects, 0 deselects, and a negative value toggles. In single-selection mode
		/// selecting a row clears all others. The view scrolls just enough to show the row, the row
		/// index goes to any registered variable, and then either the callback or the
		/// variable-update callback runs.
		/// </summary>
		public bool SelectRow(int row, sbyte sel = 1, bool callCallback = false, sbyte fromMousePress = 0)
		{
			if(_type != ButtonType.TabPanel) { Log.Error("Button is not a panel"); return false; }
			if(_rows.Count <= 0) { Log.Error("No rows"); return false; }
			if(row < 0 || row >= _rows.Count) { Log.Error("Bad row number [ [" + row + " ]]"); return false; }

			// Recorded even when deselecting or toggling, so it is always the anchor for the next
			// shift-click range.
			_lastSelectedRow = row;
			
			Row r = _rows[row];
			
			if(sel >= 1) { r.Selected = true; }
			else if(sel == 0) { r.Selected = false; }
			else { r.Selected = !r.Selected; } // toggle
			if(r.Selected && _canSelectMultipleRows == 0)
			{
				for(int i = 0; i < _rows.Count; ++i)
				{
					if(i != row) { _rows[i].Selected = false; }
				}
			}

			// Minimal scroll into view: with 10 rows per page, top row 0 and row 15, the top row
			// becomes 6, showing rows 6 to 15.
			if(row < (int)(_displayRow.Value)) { _displayRow.Value = row; }

			else if(row >= (int)(_displayRow.Value) + _numPerPage) { _displayRow.Value = row - _numPerPage + 1; }

			GetSidebarDimensions();
		
			// Byte and sbyte variables get a cast of the row index.
			if(_regVar.VarType == RegVarType.Int)
			{
				if(_regVar.IntVar != null) { _regVar.IntVar.Value = row; }
			}
			else if(_regVar.VarType == RegVarType.SByte)
			{
				if(_regVar.SByteVar != null) { _regVar.SByteVar.Value = (sbyte)row; }
			}
			else if(_regVar.VarType == RegVarType.Byte)
			{
				if(_regVar.ByteVar != null) { _regVar.ByteVar.Value = (byte)row; }
			}

			if(callCallback && HasCallback(false))
			{
				CallbackInfo custom = FillCallbackInfo();
				custom.TabpanelSel = r.Selected;
				custom.TabpanelRow = row;
				custom.TabpanelFromMousePress = fromMousePress;
				CallCallback(custom);
			}
			else
			{
				// When the update-variable callback reports false, the method returns true without
				// asking for a render.
				if(!CallUpdateVarCallbackWithChecks()) { return true; }
			}
			
			_mwin.RenderNeeded();
			return true;
		}

		public int GetNumSelectedRows()
		{
			if(_rows.Count <= 0) { return 0; }

			int ret = 0;
			for(int i = 0; i < _rows.Count; ++i)
			{
				if(_rows[i].Selected) { ret++; }
			}
			return ret;
		}

		public int GetFirstSelectedRow()
		{
			if(_rows.Count <= 0) { return -1; }

			for(int i = 0; i < _rows.Count; ++i)
			{
				if(_rows[i].Selected) { return i; }
			}

			return -1;
		}

		public List<int> GetSelectedRowNumbers()
		{
			List<int> ret = new List<int>();
			if(_rows.Count <= 0) { return ret; }

			for(int i = 0; i < _rows.Count; ++i)
			{
				if(_rows[i].Selected)
				{
					ret.Add(i);
				}
			}
			
			return ret;
		}

		/// <summary>
		/// selNum is zero-based among selected rows in index order; -1 when there are fewer
		/// selected rows.
		/// </summary>
		public int GetNthSelectedRowNumber(int selNum)
		{
			if(_rows.Count <= 0) { return -1; }

			int j = 0;
			for(int i = 0; i < _rows.Count; ++i)
			{
				if(_rows[i].Selected)
				{
					if(selNum == j) { return i; }
					j++;
				}
			}
			
			return -1;
		}

		/// <summary>
		/// Out-of-range rows are ignored; the value is not clamped to the last full page.
		/// </summary>
		public void SetFirstRowDisplayed(int displayRow)
		{
			if(_rows.Count <= 0) { return; }
			if(displayRow < 0 || displayRow >= _rows.Count) { return; }
			
			_displayRow.Value = displayRow;
			GetSidebarDimensions();
		}

		/// <summary>
		/// Scrolls so the last row sits at the bottom: 25 rows with 10 per page gives top row 15,
		/// showing rows 15 to 24. Nothing changes when all rows fit.
		/// </summary>
		public void EnsureLastRowDisplayed()
		{
			if(_rows.Count <= 0) { return; }
			if(_rows.Count < _numPerPage) { return; }
			
			float old = _displayRow.Value;
			
			_displayRow.Value = _rows.Count - _numPerPage;

			GetSidebarDimensions();

			if(_displayRow.Value != old) { _mwin.RenderNeeded(); }
		}

		/// <summary>
		/// Truncates the fractional scroll position and treats a negative one as 0.
		/// </summary>
		public int GetFirstDisplayedRow()
		{
			if(_displayRow.Value < 0) { return 0; }
			return (int)(_displayRow.Value);
		}

		/// <summary>
		/// With top 6.4 and 10 per page this gives 6 + 10 - 1 = 15, clamped to the last row; with
		/// no rows it returns -1.
		/// </summary>
		public int GetLastDisplayedRow()
		{
			int lastDisplayed = (int)(_displayRow.Value) + _numPerPage - 1;
			if(lastDisplayed >= _rows.Count) { lastDisplayed = _rows.Count - 1; }
			return lastDisplayed;
		}

		/// <summary>
		/// Midpoint of the displayed range: rows 6 to 15 give 6 + 9/2 = 10.
		/// </summary>
		public int GetCenterDisplayedRow()
		{
			int firstDisplayed = GetFirstDisplayedRow();
			int lastDisplayed = GetLastDisplayedRow();

			int ret = firstDisplayed + (lastDisplayed - firstDisplayed) / 2;
			if(ret < 0) { return 0; }
			return ret;
		}

		/// <summary>
		/// With no rows the last displayed row is -1, so this returns 0.
		/// </summary>
		public int GetNumDisplayedRows()
		{
			int d = GetFirstDisplayedRow();
			int c = GetLastDisplayedRow() - d + 1;
			
			if(c < 0) { return 0; }
			return c;
		}

		/// <summary>
		/// A plain offset from the first displayed row; no range check is made here.
		/// </summary>
		public int GetNthDisplayedRowNumber(int displayRowNum) { return GetFirstDisplayedRow() + displayRowNum; }

		/// <summary>
		/// Screen rectangle of a cell in the n-th displayed row. The first-row terms cancel, so y =
		/// (n - fraction of _displayRow) * _itemHeight + _mainArea.Y. Example: top 3.25, row height
		/// 20, rows area at y 50, n 2 gives (2 - 0.25) * 20 + 50 = 85. x adds the widths of the
		/// preceding columns.
		/// </summary>
		public bool GetNthDisplayedRowDimensionForColumn(int displayRowNum, int col, out Dimension dim)
		{
			dim = new Dimension();
			
			if(col < 0 || col >= _colInfos.Length)
			{
				Log.Error("Column does not exist");
				return false;
			}
			
			if(_numPerPage <= 0)
			{
				Log.Error(" [" + _id + " ]: NUM PER PAGE <= 0");
				return false;
			}
			
			float extraOffset = -(_displayRow.Value - (int)(_displayRow.Value));

			float y = (GetFirstDisplayedRow() + displayRowNum - (int)(_displayRow.Value) + extraOffset) * _itemHeight + _mainArea.Y;
			float x = _actualArea.X + _xMargin;

			for(int i = 0; i < col; ++i) { x += _colInfos[i].CalcW; }

			dim.X = x;
			dim.Y = y;
			dim.W = _colInfos[col].CalcW;
			dim.H = _itemHeight;

			return true;
		}

		/// <summary>
		/// Accepts rows from one above the page to one past it, which covers rows partly shown when
		/// scrolled by a fraction. With top 3.25 and 10 per page, rows 2 to 13 pass. The width
		/// excludes the scrollbar back while the sidebar is shown.
		/// </summary>
		public bool GetRowDisplayedArea(int row, out Dimension d)
		{
			d = new Dimension();
			
			if(row < 0 || row < (int)(_displayRow.Value - 1) || row >= (int)(_displayRow.Value + 1) + _numPerPage) { return false; }
			if(_numPerPage <= 0) { return false; }
			
			float h = _mainArea.H / _numPerPage;
			
			d.X = _actualArea.X + _xMargin;
			d.W = _actualArea.W - _xMargin - _xMargin;
			d.Y = (row - _displayRow.Value) * h + _mainArea.Y;
			d.H = h;

			if(_showSideBar) { d.W -= GetLayoutSettings().SbButtonVertBackW; }

			return true;
		}

		/// <summary>
		/// Like GetRowDisplayedArea but for one column, using its XPosRelative and CalcW; the
		/// scrollbar width is not subtracted.
		/// </summary>
		public bool GetEntryDisplayedArea(int row, int col, out Dimension d)
		{
			d = new Dimension();
			
			if(row < 0 || row < (int)(_displayRow.Value - 1) || row >= (int)(_displayRow.Value + 1) + _numPerPage) { return false; }
			if(col < 0 || col >= _colInfos.Length) { return false; }
			if(_numPerPage <= 0) { return false; }
			
			float h = _mainArea.H / _numPerPage;

			d.X = _actualArea.X + _xMargin + _colInfos[col].XPosRelative;
			d.W = _colInfos[col].CalcW;
			d.Y = (row - _displayRow.Value) * h + _mainArea.Y;
			d.H = h;

			return true;
		}

		/// <summary>
		/// Bottom edge of the last displayed row, or of the whole panel when scrolling is in use or
		/// that row has no area.
		/// </summary>
		public float GetDisplayAreaY2()
		{
			if(_showSideBar) { return _actualArea.Y2; }
			
			Dimension d;
			if(!GetEntryDisplayedArea(GetLastDisplayedRow(), 0, out d)) { return _actualArea.Y2; }
			return d.Y2;
		}
		
		/// <summary>
		/// Also resets the shift-click anchor.
		/// </summary>
		public void ClearSel()
		{
			if(_rows.Count <= 0) { return; }
			
			for(int i = 0; i < _rows.Count; ++i)
			{
				_rows[i].Selected = false;
			}
			_lastSelectedRow = -1;
			_mwin.RenderNeeded();
		}

		/// <summary>
		/// Does not move the anchor or call callbacks.
		/// </summary>
		public void SelectAll()
		{
			if(_rows.Count <= 0) { return; }
			
			for(int i = 0; i < _rows.Count; ++i)
			{
				_rows[i].Selected = true;
			}
			
			_mwin.RenderNeeded();
		}

		public void AutoCalcColumnWidths(bool autoCalcOn) { _autoCalcColWidths = autoCalcOn; }

		/// <summary>
		/// Percentages not summing to 100 are scaled to 100 with truncation, and the caller's array
		/// is changed in place. {30,30,60} sums to 120 and becomes {25,25,50}; {1,1,1} becomes
		/// {33,33,33}. Widths are recomputed once at the end.
		/// </summary>
		public void SetColumnWidthsPercentages(int[] percs)
		{
			if(percs == null || percs.Length != _colInfos.Length)
			{
				Log.Error("Does not match columns.");
				return;
			}

			int tot = percs.Sum();
			if(tot != 100 && tot > 0)
			{
				float factor = 100f / tot;
				for(int i = 0; i < percs.Length; ++i)
				{
					percs[i] = (int)((float)percs[i] * factor);
				}
			}

			for(int i = 0; i < percs.Length; ++i)
			{
				SetColumnWidthPercentage(i, percs[i], false);
			}
			UpdateColumnWidths();
		}

		/// <summary>
		/// Any explicit percentage switches automatic widths off. Values outside 0 to 100 are
		/// rejected and logged.
		/// </summary>
		public void SetColumnWidthPercentage(int column, int perc, bool update = true)
		{
			if(column < 0 || column >= _colInfos.Length)
			{
				Log.Error("Column does not exist [ [" + column + " ]]");
				return;
			}

			if(perc < 0 || perc > 100)
			{
				Log.Error("Invalid percentage: [ [" + perc + " ]]");
				return;
			}

			_colInfos[column].PercW = perc;

			_autoCalcColWidths = false;

			if(update) { UpdateColumnWidths(); }
		}

		public void SetColumnTextsAligns(Font.TextAlign[] aligns)
		{
			if(aligns == null || aligns.Length != _colInfos.Length)
			{
				Log.Error("Does not match columns.");
				return;
			}

			for(int i = 0; i < aligns.Length; ++i)
			{
				SetColumnTextAlign(i, aligns[i]);
			}
		}

		public void SetColumnTextAlign(int column, Font.TextAlign align)
		{
			if(column < 0 || column >= _colInfos.Length)
			{
				Log.Error("Column does not exist [ [" + column + " ]]");
				return;
			}

			_colInfos[column].Align = align;
		}

		/// <summary>
		/// Widths are recomputed so the remaining columns share the freed space.
		/// </summary>
		public void HideColumn(int column, bool hide = true)
		{
			if(column < 0 || column >= _colInfos.Length)
			{
				Log.Error("Column does not exist [ [" + column + " ]]");
				return;
			}

			_colInfos[column].Hide = hide;
			UpdateColumnWidths();
		}

		/// <summary>
		/// Null scale or colour resets the title style to identity scale and opaque white. No
		/// render is requested here.
		/// </summary>
		public void SetTitleTextStyle(Vector2? scale, ColourRGBA? colour)
		{
			if(scale != null) { _titleTextScale = new Vector2(scale.Value.X, scale.Value.Y); }
			else { _titleTextScale = new Vector2(1f, 1f); }
			if(colour != null) { _titleTextColour = new ColourRGBA(colour.Value); }
			else { _titleTextColour = new ColourRGBA(1f, 1f, 1f, 1f); }
		}
		
		/// <summary>
		/// A negative scale component keeps that component. Any negative r, g or b keeps all three
		/// current colour channels, and a negative a keeps the current alpha.
		/// </summary>
		public void SetTitleTextStyle(float scaleX, float scaleY, float r, float g, float b, float a)
		{
			Vector2 sv = new Vector2(scaleX, scaleY);
			if(scaleX < 0f) { sv.X = _titleTextScale.X; }
			if(scaleY < 0f) { sv.Y = _titleTextScale.Y; }
			ColourRGBA cv = new ColourRGBA(r, g, b, a);
			if(r < 0f || g < 0f || b < 0f) { cv.R = _titleTextColour.R; cv.G = _titleTextColour.G; cv.B = _titleTextColour.B; }
			if(a < 0f) { cv.A = _titleTextColour.A; }
			
			SetTitleTextStyle(sv, cv);
			
			_mwin.RenderNeeded();
		}
		
		/// <summary>
		/// oddEven 0 styles even rows, 1 odd rows, and -1 both. Null values reset to identity scale
		/// and white.
		/// </summary>
		public void SetRowTextStyle(sbyte oddEven, Vector2? scale, ColourRGBA? colour)
		{
			for(int i = 0; i < 2; ++i)
			{
				
				if(oddEven == i || oddEven == -1)
				{
					if(scale != null) { _rowTextScales[i] = new Vector2(scale.Value.X, scale.Value.Y); }
					else { _rowTextScales[i] = new Vector2(1f, 1f); }
					if(colour != null) { _rowTextColours[i] = new ColourRGBA(colour.Value); }
					else { _rowTextColours[i] = new ColourRGBA(1f, 1f, 1f, 1f); }
				}
			}
			
			_mwin.RenderNeeded();
		}
		
		/// <summary>
		/// Unlike the title overload, negative values are passed through unchanged.
		/// </summary>
		public void SetRowTextStyle(sbyte oddEven, float scaleX, float scaleY, float r, float g, float b, float a)
		{
			Vector2 sv = new Vector2(scaleX, scaleY);
			ColourRGBA cv = new ColourRGBA(r, g, b, a);
			
			SetRowTextStyle(oddEven, sv, cv);
		}
		
		/// <summary>
		/// Null resets to identity, and the Set flags follow from comparing with identity. Setting
		/// scale (1,1) or opaque white therefore counts as no column style.
		/// </summary>
		public void SetColumnTextStyle(int column, Vector2? scale, ColourRGBA? colour)
		{
			if(column < 0 || column >= _colInfos.Length)
			{
				Log.Error("Column does not exist [ [" + column + " ]]");
				return;
			}

			ColumnInfo ci = _colInfos[column];

			if(scale != null) { ci.TextScale = new Vector2(scale.Value.X, scale.Value.Y); }
			else { ci.TextScale = new Vector2(1f, 1f); }
			if(colour != null) { ci.TextColour = new ColourRGBA(colour.Value); }
			else { ci.TextColour = new ColourRGBA(1f, 1f, 1f, 1f); }

			if(ci.TextScale.X != 1f || ci.TextScale.Y != 1f) { ci.TextScaleSet = true; }
			else { ci.TextScaleSet = false; }

			if(ci.TextColour.R != 1f || ci.TextColour.G != 1f || ci.TextColour.B != 1f || ci.TextColour.A != 1f) { ci.TextColourSet = true; }
			else { ci.TextColourSet = false; }
			
			_mwin.RenderNeeded();
		}
		
		public void SetColumnTextStyle(int column, float scaleX, float scaleY, float r, float g, float b, float a)
		{
			Vector2 sv = new Vector2(scaleX, scaleY);
			ColourRGBA cv = new ColourRGBA(r, g, b, a);
			
			SetColumnTextStyle(column, sv, cv);
		}

		/// <summary>
		/// A negative column clears all sort state. With setSubToOldMain, a different old main
		/// column moves to the sub slot with its direction. A negative mainSortDir keeps the
		/// current direction. Example: main 2/dir 1, then (4, 0, true) gives sub 2/1 and main 4/0.
		/// </summary>
		public void SetMainSortColumn(int mainSortCol, sbyte mainSortDir, bool setSubToOldMain)
		{
			SortInfo p = _sortInfo;

			if(mainSortCol < 0)
			{
				p.MainCol = -1;
				p.MainDir = 0;
				p.SubCol = -1;
				p.SubDir = 0;
			}
			else
			{
				if(setSubToOldMain && p.SubCol != p.MainCol)
				{
					p.SubCol = p.MainCol;
					p.SubDir = p.MainDir;
				}
				
				p.MainCol = mainSortCol;

				if(mainSortDir >= 0) { p.MainDir = mainSortDir; }
			}
			
			_mwin.RenderNeeded();
		}

		public SortInfo GetSortInfo() { return _sortInfo; }

		/// <summary>
		/// Splits the rows width between shown columns, then fills XPosRelative.
		/// GetSidebarDimensions runs first so _mainArea.W already excludes the scrollbar.
		/// </summary>
		public void UpdateColumnWidths()
		{
			if(_colInfos.Length == 0) { return; }

			GetSidebarDimensions();

			float totW = _mainArea.W - _xMargin - _xMargin;
			
			// Automatic mode gives every shown column an equal share: 300 px over 3 shown columns
			// gives 100 each.
			if(_autoCalcColWidths)
			{
				int numShown = 0;
				for(int i = 0; i < _colInfos.Length; ++i)
				{
					if(!_colInfos[i].Hide) { numShown++; }
				}
				
				if(numShown > 0)
				{
					for(int i = 0; i < _colInfos.Length; ++i)
					{
						if(!_colInfos[i].Hide) { _colInfos[i].CalcW = totW / numShown; }
						else { _colInfos[i].CalcW = 0; }
					}
				}
			}
			else
			{
				int totPercForAll = 0;
				for(int i = 0; i < _colInfos.Length; ++i)
				{
					if(!_colInfos[i].Hide) { totPercForAll += _colInfos[i].PercW; }
				}
				
				// With no usable percentages, automatic mode is switched on permanently and the
				// widths are computed again in that mode.
				if(totPercForAll <= 0)
				{
					_autoCalcColWidths = true;
					UpdateColumnWidths();
					return;
				}

				float factor = 1;
				
				// Percentages of 100 or more are scaled down to fit: {60,60} over 300 px gives
				// factor 0.833 and 150 px each.
				if(totPercForAll >= 100)
				{
					factor = (100.0f / totPercForAll);

					for(int i = 0; i < _colInfos.Length; ++i)
					{
						if(!_colInfos[i].Hide) { _colInfos[i].CalcW = totW * factor * _colInfos[i].PercW * 0.01f; }
						else { _colInfos[i].CalcW = 0; }
					}
				}
				else
				{
					int numInactive = 0;
					for(int i = 0; i < _colInfos.Length; ++i)
					{
						if(_colInfos[i].PercW <= 0 && !_colInfos[i].Hide) { numInactive++; }
					}
					
					// All shown columns have a percentage but the sum is under 100, so they are
					// scaled up: {20,30} over 300 px gives factor 2, so 120 and 180 px.
					if(numInactive == 0)
					{
						factor = (100.0f / totPercForAll);

						for(int i = 0; i < _colInfos.Length; ++i)
						{
							if(!_colInfos[i].Hide) { _colInfos[i].CalcW = totW * factor * _colInfos[i].PercW * 0.01f; }
							else { _colInfos[i].CalcW = 0; }
						}
					}
					else
					{
						// Columns without a percentage share the remainder equally: {50,0,0} over
						// 300 px gives 150, then 25% each, so 75 and 75 px.
						float singleW = (100 - totPercForAll) / (float)numInactive;
						
						for(int i = 0; i < _colInfos.Length; ++i)
						{
							if(_colInfos[i].PercW > 0 && !_colInfos[i].Hide) { _colInfos[i].CalcW = totW * _colInfos[i].PercW * 0.01f; }
							else if(!_colInfos[i].Hide) { _colInfos[i].CalcW = totW * singleW * 0.01f; }
							else { _colInfos[i].CalcW = 0; }
						}
					}
				}
			}
			
			// Hidden columns add 0, so a hidden column shares its offset with the next one.
			_colInfos[0].XPosRelative = 0;
			for(int i = 1; i < _colInfos.Length; ++i)
			{
				_colInfos[i].XPosRelative = _colInfos[i - 1].XPosRelative + _colInfos[i - 1].CalcW;
			}
			
			_mwin.RenderNeeded();
		}

		/// <summary>
		/// Out-of-range row or column gives an empty string; otherwise the cell's text or null.
		/// </summary>
		public string GetEntryString(int row, int column)
		{
			if(row < 0 || row >= _rows.Count) { return ""; }
			if(column < 0 || column >= _rows[row].Cells.Length) { return ""; }

			return _rows[row].Cells[column].Text.GetTextOrNull();
		}

		/// <summary>
		/// Selects the first row whose cell in that column matches, using SelectRow defaults (no
		/// callback), which also scrolls it into view.
		/// </summary>
		public bool SetFirstSelectedRowNumberToColumnString(int column, string str)
		{
			for(int i = 0; i < _rows.Count; ++i)
			{
				if(column >= 0 && column < _rows[i].Cells.Length && _rows[i].Cells[column].Text.Is(str))
				{
					SelectRow(i);
					return true;
				}
			}

			return false;
		}

		public void CenterToFirstSelectedRowIfPossible()
		{
			int row = GetFirstSelectedRow();
			if(row < 0) { return; }
			CenterToRowIfPossible(row);
			_mwin.RenderNeeded();
		}

		/// <summary>
		/// Puts the row mid-page, clamped to the first and last full pages. With 50 rows and 10 per
		/// page, row 3 gives -2 and then 0, and row 48 gives 43 and then 40. The final clamp to 0
		/// covers tables with fewer rows than a page.
		/// </summary>
		public void CenterToRowIfPossible(int row)
		{
			if(row < 0 || row >= _rows.Count) { return; }
			_displayRow.Value = row - _numPerPage / 2;
			if(_displayRow.Value < 0) { _displayRow.Value = 0; }
			if(_displayRow.Value > _rows.Count - _numPerPage) { _displayRow.Value =  _rows.Count - _numPerPage; }
			if(_displayRow.Value < 0) { _displayRow.Value = 0; }
			GetSidebarDimensions();
			_mwin.RenderNeeded();
		}

		/// <summary>
		/// A row within the first page shows the table from the top; a later row is centred.
		/// </summary>
		public void ShowFirstSelectedRow()
		{
			int row = GetFirstSelectedRow();
			if(row < 0) { return; }
			
			if(row < _numPerPage) { _displayRow.Value = 0; GetSidebarDimensions(); return; }

			CenterToFirstSelectedRowIfPossible();
		}

		/// <summary>
		/// Needs selection to be allowed; after registering, the variable's current value is
		/// selected as a row.
		/// </summary>
		public bool RegisterIntVariable(IntHolder regVar, bool callCallback)
		{
			if(_type != ButtonType.TabPanel) { return false; }
			if(!_allowSelection) { Log.Error("Selection not active"); return false; }

			if(!base.RegisterIntVariable(regVar, (sbyte)1)) { return false; }

			SelectRow(regVar.Value, 1, callCallback);
			
			return true;
		}

		/// <summary>
		/// The inner call resolves to the inherited single-argument registration.
		/// </summary>
		public bool RegisterSByteVariable(SByteHolder regVar, bool callCallback)
		{
			if(_type != ButtonType.TabPanel) { return false; }
			if(!_allowSelection) { Log.Error("Selection not active"); return false; }
			
			if(!RegisterSByteVariable(regVar)) { return false; }

			SelectRow(regVar.Value, 1, callCallback);
			
			return true;
		}

		/// <summary>
		/// Re-reads the registered variable and selects that row; other variable types do nothing.
		/// </summary>
		public void UpdateFromRegisteredVariable(bool callCallback)
		{
			if(_type != ButtonType.TabPanel) { return; }
			if(!_allowSelection) { Log.Error("Selection not active"); return; }

			switch(_regVar.VarType)
			{
				case RegVarType.SByte:
					SelectRow(_regVar.SByteVar.Value, 1, callCallback);
					break;
				case RegVarType.Byte:
					SelectRow(_regVar.ByteVar.Value, 1, callCallback);
					break;
				case RegVarType.Int:
					SelectRow(_regVar.IntVar.Value, 1, callCallback);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Computes the rows area and row height from the button area, margins and title. It feeds
		/// the mobile scroller, then either drops the scrollbar when every row fits or creates and
		/// places it and narrows the rows area. Returns true when the scrollbar is in use.
		/// </summary>
		public bool GetSidebarDimensions()
		{
			MWin.LayoutSettings ls = GetLayoutSettings();

			_mainArea.X = _actualArea.X + _xMargin;
			_mainArea.W = _actualArea.W - _xMargin - _xMargin;
			if(_showHeading)
			{
				// With a heading, the top gap is _yMarginHeading; otherwise it is _yMargin.
				// Example without heading: height 300, margin 2, title 0 gives a rows area 296
				// high starting 2 below the top.
				_mainArea.H = _actualArea.H - _yMarginHeading - _titleH - _yMargin;
				_mainArea.Y = _actualArea.Y + _yMarginHeading + _titleH;
			}
			else
			{
				_mainArea.H = _actualArea.H - _yMargin - _titleH - _yMargin;
				_mainArea.Y = _actualArea.Y + _yMargin + _titleH;
			}

			// With no page size the whole area counts as one row.
			if(_numPerPage <= 0) { _itemHeight = _mainArea.H; }
			else { _itemHeight = _mainArea.H / _numPerPage; }
		
			if(Platform.IsMobile())
			{
				Dimension actualForScroller = _actualArea;
				
				// When all rows fit, the scroller's area is narrowed by the scrollbar width.
				if(_numPerPage >= _rows.Count) { actualForScroller.W -= ls.SbButtonVertW; }
				
				if(_rows.Count > 0 && _numPerPage > 0)
				{
					float maxVal;
					// The scroll range runs from 0 to the number of rows below the first full
					// page.
					if(_numPerPage >= _rows.Count) { maxVal = 0; }
					else { maxVal = _rows.Count - _numPerPage; }
					
					_scroller.TurnOn(actualForScroller // actualArea
											, true // yScroll
											, false // xScroll
											, 0.0f // borderX
											, 0.0f // borderSide
											, 0.0f // borderTop
											, 0.0f // borderBottom
											, 0.0f // totalnumPixelsRangeX
											, false // wrapX
											, true // wrapY
											, _displayRow.Value // xPos
											, 0 // xMin
											, maxVal // xMax
											, _numPerPage * _actualArea.H / (_actualArea.H - _titleH) // numPixels
											, 0.0f // velocity
											, true
											, 1.0f); // dragFraction
				}
				else
				{
					_scroller.TurnOff();
				}
			}

			// Everything fits, so the scrollbar and its callback are dropped and the view returns
			// to the top; cell buttons are still repositioned.
			if(_numPerPage >= _rows.Count)
			{
				_showSideBar = false;

				if(_vertScrollbar != null)
				{
					_vertScrollbar.SetCallback(null);
					_vertScrollbar = null;
					
					_displayRow.Value = 0;
				}

				UpdateInnerButtonPositions();
				return false;
			}

			// Recreated on demand with a placeholder area, which the code below replaces.
			if(_vertScrollbar == null)
			{
				_vertScrollbar = new VertScrollbar(_mwin, MWIN_TAB_PANEL_VERT_SCROLLBAR_ID, _group, "MWIN_TEXBUT_DEFAULT", null, 0f, 0f, 1f, 1f);
				_vertScrollbar.SetValues(0, 1, 0.1, 0.01);
				_vertScrollbar.SetPos(0, false);
			}

			if(_vertScrollbar != null)
			{
				// Placed at the right edge inside the x margin, measured from _origArea; its
				// vertical extent matches the rows area.
				Dimension tempD = new Dimension(_origArea.X + _origArea.W - _xMargin - ls.SbButtonVertW, 0, ls.SbButtonVertW, 0);

				_vertScrollbar.Show();
				
				if(_showHeading)
				{
					tempD.Y = _origArea.Y + _yMarginHeading + _titleH;
					tempD.H = _origArea.H - _yMarginHeading - _yMargin - _titleH;
				}
				else
				{
					tempD.Y = _origArea.Y + _yMargin + _titleH;
					tempD.H = _origArea.H - _yMargin - _yMargin - _titleH;
				}

				_vertScrollbar.SetOrigArea(tempD);
				_vertScrollbar.Show();
				// Range 0 to rows minus page size, page size and step 1: 25 rows with 10 per page
				// give 0 to 15.
				_vertScrollbar.SetValues(0, (_rows.Count - _numPerPage), _numPerPage, 1);
				
				// The scrollbar now writes the scroll position straight into _displayRow.
				_vertScrollbar.RegisterFloatVariable(_displayRow);
				
				// UpdateColumnWidths reads this narrowed width, so columns never run under the
				// scrollbar.
				_mainArea.W = _actualArea.W - _xMargin - _xMargin - _vertScrollbar._origArea.W;
				
				if(IsActive()) { _vertScrollbar.Activate(); }
			}
			
			_showSideBar = true;

			UpdateInnerButtonPositions();

			return true;
		}

		/// <summary>
		/// Re-derives page size, column widths and rows area after the button moves or resizes.
		/// </summary>
		internal override void PositionUpdated()
		{
			if(_scroller == null) { return; }
			UpdateNumPerPageVar();
			UpdateColumnWidths();
			GetSidebarDimensions();
			_mwin.RenderNeeded();
		}
		
		/// <summary>
		/// Only mobile platforms do work here: the touch scroller advances and its position becomes
		/// _displayRow.
		/// </summary>
		internal override bool Tick()
		{
			if(!ShouldTick()) { return false; }

			SetActiveFrameIfNeeded();
			
			if(!Platform.IsMobile()) { return false; }
			
			if(_scroller.IsOn())
			{
				// Skipped while the scrollbar is being dragged so the scroller does not fight the
				// drag.
				if(_vertScrollbar == null || !_vertScrollbar.IsDragging())
				{
					_scroller.Tick();
					
					_displayRow.Value = _scroller.GetCurrentYPos();
					UpdateInnerButtonPositions();
					
					if(_vertScrollbar != null)
					{
						// update vert scrollbar visuals
						_vertScrollbar.UpdateFromRegisteredVariable(false);
					}
				}
			}

			return true;
		}
		
		/// <summary>
		/// Draws the main back, row backs, cell texts and inner buttons, then the extra-render
		/// callback, then the scrollbar cropped to the window.
		/// </summary>
		internal override void Render()
		{
			if(!PrepareForRender()) { return; }

			Textures.State state = GetRenderState();

			if(_drawMainButtonBg) { RenderNormalBack(state); }
			
			RenderBack(state);
			RenderText(state);
			
			RenderInnerButtons();
			
			_extraRenderCB?.Invoke(this, _actualArea, state, _extraRenderCBUserDataNum);

			if(_vertScrollbar != null)
			{
				CropRenderAreaToWindow();
				_vertScrollbar.RenderNoPrepare();
				RestoreAfterRenderAreaCrop();
			}
			
			RestoreAfterRender();
			
			PictureDraw();
		}

		/// <summary>
		/// Draws the heading back and sort arrow, then row backs and optional custom cell backs,
		/// then column dividers.
		/// </summary>
		internal override void RenderBack(Textures.State state)
		{
			if(_showHeading)
			{
				CropToTableRowsArea(true);
				
				if(_drawHeadingRowBack)
				{
					Textures.State butState = Textures.State.Normal;
					if(!_enabled) { butState = Textures.State.Disabled; }
					
					ColourRGBA col = new ColourRGBA(1, 1, 1, _headingRowAlpha);
					
					_mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.TabPanelHeading)
																, butState
																, _actualArea.X + _xMargin, _actualArea.Y + _yMarginHeading, _actualArea.W - _xMargin - _xMargin, _titleH
																, col);
				}

				// The arrow sits at the right end of the main sort column, so x sums the widths up
				// to and including it. With titleH 30 the arrow is 10 px square, 10 px left of
				// that edge and vertically centred.
				SortInfo p = _sortInfo;
				if(p.MainCol >= 0 && p.MainCol < _colInfos.Length)
				{
					float x = _actualArea.X + _xMargin;
					for(int i = 0; i <= p.MainCol; ++i)
					{
						x += _colInfos[i].CalcW;
					}

					int arrow;
					if(p.MainDir != 0) { arrow = _mwin._textures.GetStandardTexButNum(Textures.StdTex.UpArrow); }
					else { arrow = _mwin._textures.GetStandardTexButNum(Textures.StdTex.DownArrow); }

					float s = _titleH / 3;
					_mwin._textures.DrawTextureButton(arrow
																, Textures.State.Normal
																, x - s, _actualArea.Y + _yMarginHeading + _titleH / 2 - s / 2, s, s
																, null);
				}

				RestoreAfterRenderAreaCrop();
			}
			
			// Nothing below the heading can be laid out without a page size.
			if(_numPerPage <= 0)
			{
				Log.Error(" [" + _id + " ]: NUM PER PAGE <= 0");
				return ;
			}

			// Minus the fractional scroll: at 3.25 every row moves up a quarter row height.
			float extraOffset = -(_displayRow.Value - (int)(_displayRow.Value));

			if(_itemHeight > 0)
			{
				CropToTableRowsArea(false);
				
				float W = _mainArea.W;
				
				int firstDisplayed = GetFirstDisplayedRow();
				// At least _numPerPage + 2 row indices are visited so a partly scrolled extra row
				// at the bottom is drawn; indices past the last row are skipped.
				int lastDisplayed = GetLastDisplayedRow() + 1;
				if(lastDisplayed < firstDisplayed + _numPerPage + 1) { lastDisplayed = firstDisplayed + _numPerPage + 1; }
				
				int numToDraw;
				// One full-width back per row, or one back per column per row.
				if(_colInfos.Length == 0 || _oneButtonBackPerLine) { numToDraw = 1; }
				else { numToDraw = _colInfos.Length; }
				
				float x = _actualArea.X + _xMargin;
				
				ColourRGBA aColour = new ColourRGBA(1f, 1f, 1f, _rowTexturesAlpha);
				ColourRGBA? col;
				col = null; if(_rowTexturesAlpha >= 0.0f && _rowTexturesAlpha < 1.0f) { col = aColour; }

				for(int i = 0; i < numToDraw; ++i)
				{
					float columnWidth;
					if(_colInfos.Length == 0 || _oneButtonBackPerLine) { columnWidth = W; }
					else { columnWidth = _colInfos[i].CalcW; }
					
					if(columnWidth > 0)
					{
						for(int j = firstDisplayed; j <= lastDisplayed; ++j)
						{
							if(j >= 0 && j < _rows.Count)
							{
								if(_showBacksOfEmptyRows || (j >= 0 && j < _rows.Count))
								{
									float y = (j - (int)(_displayRow.Value) + extraOffset) * _itemHeight + _mainArea.Y;

									Textures.StdTex specificTex;
									if(_alternateRowBacks)
									{
										// Alternation uses the absolute row index, so the stripe
										// pattern moves with the rows when scrolling.
										if(j % 2 == 0) { specificTex = Textures.StdTex.TabPanelRowBack1; }
										else { specificTex = Textures.StdTex.TabPanelRowBack2; }
									}
									else { specificTex = Textures.StdTex.TabPanelRowBack1; }
									
									// A row with a custom back colour uses it; other rows use the
									// default colour.
									col = null; if(_rowTexturesAlpha >= 0.0f && _rowTexturesAlpha < 1.0f) { col = aColour; }
									if(_rows[j].RowBackColour != null)
									{
										if(_rowTexturesAlpha >= 0.0f && _rowTexturesAlpha < 1.0f) { col = new ColourRGBA((ColourRGB)(_rows[j].RowBackColour), _rowTexturesAlpha); }
										else { col = new ColourRGBA((ColourRGB)(_rows[j].RowBackColour), 1); }
									}

									// Selected rows always get the selection texture, even when
									// _drawRowBacks is off.
									if(j >= 0 && j < _rows.Count && _rows[j].Selected) // if selected
									{
										_mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.TabPanelRowSel), Textures.State.Normal, x, y, columnWidth, _itemHeight, col);
									}
									else
									{
										if(j >= 0 && j < _rows.Count && _drawRowBacks) // if not selected
										{
											_mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(specificTex), Textures.State.Normal, x, y, columnWidth, _itemHeight, col);
										}
										else if(_drawRowBacks)
										{
											_mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.TabPanelRowEmpty), Textures.State.Normal, x, y, columnWidth, _itemHeight, col);
										}
									}
								}
							}
						}
						
						// Only columns with width advance x, matching their XPosRelative.
						x += columnWidth;
					}
				}

				// Custom cell backs are drawn as a second pass so they cover the row backs.
				if(_hasCustomCellBacks)
				{
					x = _actualArea.X + _xMargin;
					for(int i = 0; i < _colInfos.Length; ++i)
					{
						float columnWidth = _colInfos[i].CalcW;
						if(columnWidth > 0)
						{
							for(int j = firstDisplayed; j <= lastDisplayed; ++j)
							{
								if(j >= 0 && j < _rows.Count && i <= _rows[j].Cells.Length)
								{
									Cell cell = _rows[j].Cells[i];
									if(cell.BgColour != null && cell.BgStdTex != null)
									{
										float y = (j - (int)(_displayRow.Value) + extraOffset) * _itemHeight + _mainArea.Y;
										int tex = _mwin._textures.GetStandardTexButNum((Textures.StdTex)(cell.BgStdTex));
										_mwin._textures.DrawTextureButton(tex, Textures.State.Normal, x, y, columnWidth, _itemHeight, cell.BgColour);
									}
								}
							}
							x += columnWidth;
						}
					}
				}

				RestoreAfterRenderAreaCrop();
			}

			// Dividers are drawn only in one-back-per-line mode with more than one column and a
			// non-zero divider width, at the right edge of every column except the last.
			if(_drawColumnDividers)
			{
				MWin.LayoutSettings ls = GetLayoutSettings();
				
				if(_oneButtonBackPerLine && _colInfos.Length > 1 && ls.TabpanelVerticalDividerW > 0)
				{
					float extraY = _actualArea.Y + _colDivTopMargin;

					float height;
					int type;
					// With empty-row backs shown, a single pass covers the panel's full height,
					// cropped to include the heading.
					if(_showBacksOfEmptyRows)
					{
						height = _origArea.H;
						type = 1;
					}
					else
					{
						// Otherwise the dividers span only the existing rows and scroll with them,
						// starting at row 0's scrolled position.
						height = _itemHeight * _rows.Count;
						extraY = (-(int)(_displayRow.Value) + extraOffset) * _itemHeight + _actualArea.Y + _titleH;
						type = 2;
					}

					if(_showHeading)
					{
						extraY += _yMarginHeading;
						height -= _yMarginHeading + _yMargin;
					}
					else
					{
						extraY += _yMargin;
						height -= _yMargin + _yMargin;
					}
					height -= _colDivTopMargin + _colDivBottomMargin;

					for(int k = 0; k < type; ++k)
					{
						float eY = extraY;
						float h = height;

						// In two-pass mode the first pass draws the short heading part, uncropped.
						if(!_showBacksOfEmptyRows && k == 0)
						{
							eY = _actualArea.Y + _colDivTopMargin;
							h = _titleH - _colDivTopMargin + _colDivBottomMargin;
						}

						if(h > 0)
						{
							// The second pass is cropped to the rows area so scrolled dividers do
							// not spill into the heading.
							if(k == 1) { CropToTableRowsArea(false); }
							else if(type == 1) { CropToTableRowsArea(true); }
							
							float x = _actualArea.X + _xMargin;
							for(int i = 0; i < _colInfos.Length - 1; ++i)
							{
								float width = _colInfos[i].CalcW;
								if(width > 0)
								{
									_mwin._textures.DrawTextureButton(_mwin._textures.GetStandardTexButNum(Textures.StdTex.TabPanelVertDiv)
																					, Textures.State.Normal
																					, x + width, eY
																					, ls.TabpanelVerticalDividerW, h
																					, _divCol);
									x += width;
								}
							}
							
							if(k == 1 || type == 1) { RestoreAfterRenderAreaCrop(); }
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws heading and cell texts, each cropped to its cell. Scale and colour multiply the
		/// base font values with title, row, column and cell styles. The font's original scale and
		/// colour are saved here and put back at the end.
		/// </summary>
		internal override void RenderText(Textures.State state)
		{
			Font f;
			Microsoft.Xna.Framework.Vector2 origFontScale;
			ColourRGBA origFontCol;
			float firstRowY, lastRowY;
			bool origCropOn;
			float xMin, xMax;

			UpdateTextFontColourAndScale();

			f = _mwin._fonts.GetFont(_fontNum);
			if(f == null) { return; }
			origFontScale = f.GetScaleCopy();
			origFontCol = f.GetColourCopy();

			MWin.LayoutSettings ls = GetLayoutSettings();

			if(_numPerPage <= 0)
			{
				Log.Error(" [" + _id + " ]: NUM PER PAGE <= 0");
				return ;
			}

			if(_colInfos.Length == 0) { return; }
			if(_rows.Count <= 0 && !_showHeading) { return; }

			float h = _mainArea.H / _numPerPage;
			if(h <= 0) { return; }

			origCropOn = _mwin._graphics.IsCropOn();

			GetTextXLimits(out xMin, out xMax, ls.PanelTextXMargin);
			if(_showSideBar) { xMax -= ls.SbButtonVertBackW; }

			if(_showHeading) // title/heading
			{
				float x = _actualArea.X + _xMargin;
				for(int i = 0 ; i < _colInfos.Length ; ++i)
				{
					float columnWidth = _colInfos[i].CalcW;
					if(columnWidth > 0)
					{
						Font.TextAlign align = _textAlign;
						if(_colInfos[i].Align != Font.TextAlign.Unset) { align = _colInfos[i].Align; }

						if(_headingRow != null && i < _headingRow.Cells.Length)
						{
							Cell c = _headingRow.Cells[i];
							if(c?.Text != null)
							{
								CropRenderAreaToArea(x, _actualArea.Y + _yMarginHeading, columnWidth, _titleH);

								f.PrepareForDrawingWithOrientation(1, true);
								
								// Heading scale is cell scale times font scale times title scale;
								// a cell colour replaces the font-times-title colour.
								if(c.TextScale != null) { f.SetScale(c.TextScale.Value.X * origFontScale.X * _titleTextScale.X, c.TextScale.Value.Y * origFontScale.Y * _titleTextScale.Y); }
								else { f.SetScale(origFontScale.X * _titleTextScale.X, origFontScale.Y * _titleTextScale.Y); }
								
								if(c.TextColour != null) { f.SetColour(c.TextColour); }
								else { f.SetColour(origFontCol.R * _titleTextColour.R, origFontCol.G * _titleTextColour.G, origFontCol.B * _titleTextColour.B, origFontCol.A * _titleTextColour.A); }

								_mwin.RenderTextPart(_fontNum, align, ls.PanelTextXMargin, x, _actualArea.Y + _yMarginHeading, columnWidth, _titleH, null, c.Text, _window.IsActive(), false, _shrinkStrsIfTooLong);
								
								f.RestoreAfterDrawing();
							}
						}

						x += columnWidth;
					}
				}
			}
			
			if(_rows.Count > 0) // items
			{
				float x = _actualArea.X + _xMargin;
				float extraOffset = -(_displayRow.Value - (int)(_displayRow.Value));
				
				int firstDisplayed = GetFirstDisplayedRow();
				int lastDisplayed = GetLastDisplayedRow() + 1;

				float maxY = _mainArea.Y + _mainArea.H;
				
				for(int i = 0 ; i < _colInfos.Length ; ++i)
				{
					float columnWidth = _colInfos[i].CalcW;
					if(columnWidth > 0)
					{
						ColumnInfo ci = _colInfos[i];

						Font.TextAlign align = _textAlign;
						if(ci.Align != Font.TextAlign.Unset) { align = ci.Align; }
						
						for(int j = firstDisplayed; j <= lastDisplayed; ++j)
						{
							float y = (j - (int)(_displayRow.Value) + extraOffset) * h + _mainArea.Y;

							// Rows outside the virtual window are skipped entirely.
							if(y < 0 || y >= _program._window.VirtualSize.H - h) { continue; }

							if(j >= _rows.Count || j < 0 || j >= _rows.Count || i >= _rows[j].Cells.Length) { continue; }

							Cell c = _rows[j].Cells[i];

							int row = 1;
							// 0 for even row indices and 1 for odd, selecting the alternating row
							// style.
							if(j / 2 * 2 == j) { row = 0; }
							
							firstRowY = y;
							lastRowY = firstRowY + h;

							// Rows wholly inside the rows area are cropped to themselves. Others
							// are clipped at the area's top and bottom: y 240 with height 20 and
							// bottom 250 gives a 10 px crop.
							if(firstRowY >= _mainArea.Y && lastRowY <= maxY) { CropRenderAreaToArea(x, y, columnWidth, h); }
							else
							{
								float usedY = y;
								if(usedY < _mainArea.Y) { usedY = _mainArea.Y; }
								float usedH = h;
								if(lastRowY > maxY) { usedH -= (lastRowY - maxY); }
								
								CropRenderAreaToArea(x, usedY, columnWidth, usedH);
							}
							
							f.PrepareForDrawingWithOrientation(1, true);

							// Example: font scale 0.5, row style 1.2 and a set column scale 2 with
							// no cell scale give 0.5 * 1.2 * 2 = 1.2.
							if(ci.TextScaleSet)
							{
								if(c.TextScale != null) { f.SetScale(c.TextScale.Value.X * origFontScale.X * _rowTextScales[row].X * ci.TextScale.X, c.TextScale.Value.Y * origFontScale.Y * _rowTextScales[row].Y * ci.TextScale.Y); }
								else { f.SetScale(origFontScale.X * _rowTextScales[row].X * ci.TextScale.X, origFontScale.Y * _rowTextScales[row].Y * ci.TextScale.Y); }
							}
							else
							{
								if(c.TextScale != null) { f.SetScale(c.TextScale.Value.X * origFontScale.X * _rowTextScales[row].X, c.TextScale.Value.Y * origFontScale.Y * _rowTextScales[row].Y); }
								else { f.SetScale(origFontScale.X * _rowTextScales[row].X, origFontScale.Y * _rowTextScales[row].Y); }
							}
							
							// A cell colour replaces the font and row colours, but a set column
							// colour still multiplies it.
							if(c.TextColour != null)
							{
								if(ci.TextColourSet) { f.SetColour(c.TextColour.Value.R * ci.TextColour.R, c.TextColour.Value.G * ci.TextColour.G, c.TextColour.Value.B * ci.TextColour.B, c.TextColour.Value.A * ci.TextColour.A); }
								else { f.SetColour(c.TextColour); }
							}
							else
							{
								if(ci.TextColourSet) { f.SetColour(origFontCol.R * _rowTextColours[row].R * ci.TextColour.R, origFontCol.G * _rowTextColours[row].G * ci.TextColour.G, origFontCol.B * _rowTextColours[row].B * ci.TextColour.B, origFontCol.A * _rowTextColours[row].A * ci.TextColour.A); }
								else { f.SetColour(origFontCol.R * _rowTextColours[row].R, origFontCol.G * _rowTextColours[row].G, origFontCol.B * _rowTextColours[row].B, origFontCol.A * _rowTextColours[row].A); }
							}

							_mwin.RenderTextPart(_fontNum, align, ls.PanelTextXMargin, x, y, columnWidth, h, null, c.Text, _window.IsActive(), false, _shrinkStrsIfTooLong);
							
							f.RestoreAfterDrawing();
						}
						
						x += columnWidth;
					}
				}
			}

			// Restores the font so later users of the shared font see its original scale and
			// colour.
			f.SetScale(origFontScale);
			f.SetColour(origFontCol);

			// Leaves cropping as it was before rendering text began.
			if(origCropOn) { CropRenderAreaToButton(); }
			else { RestoreAfterRenderAreaCrop(); }
		}

		/// <summary>
		/// Places each inner button over its cell in the visible rows. _userData2 marks buttons
		/// found this pass: cleared first, set to 1 for placed buttons, then used to show or hide
		/// each button and cleared again. It covers the same row range as RenderBack.
		/// </summary>
		void UpdateInnerButtonPositions()
		{
			if(!_hasInnerButtons) { return; }

			foreach(Button b in _innerButtons)
			{
				b._userData2 = 0;
			}
			
			float extraOffset = -(_displayRow.Value - (int)(_displayRow.Value));

			if(_itemHeight > 0)
			{
				CropToTableRowsArea(false);
				
				int firstDisplayed = GetFirstDisplayedRow();
				int lastDisplayed = GetLastDisplayedRow() + 1;
				if(lastDisplayed < firstDisplayed + _numPerPage + 1) { lastDisplayed = firstDisplayed + _numPerPage + 1; }

				float x = _actualArea.X + _xMargin;
				
				for(int i = 0; i < _colInfos.Length; ++i)
				{
					float columnWidth = _colInfos[i].CalcW;
					if(columnWidth > 0)
					{
						for(int j = firstDisplayed; j <= lastDisplayed; ++j)
						{
							if(j >= 0 && j < _rows.Count && i <= _rows[j].Cells.Length)
							{
								Cell c = _rows[j].Cells[i];
								if(c.InnerButton != null)
								{
									float y = (j - (int)(_displayRow.Value) + extraOffset) * _itemHeight + _mainArea.Y;
									
									if(c.InnerButtonMargin != null)
									{
										// The margin shrinks the button inside its cell.
										c.InnerButton.SetOrigArea(new Dimension(x, y, columnWidth, _itemHeight).AddInnerMargin((Vector2)c.InnerButtonMargin));
									}
									else
									{
										c.InnerButton.SetOrigArea(new Dimension(x, y, columnWidth, _itemHeight));
									}

									c.InnerButton._userData2 = 1;
								}
							}
						}
						
						x += columnWidth;
					}
				}

				RestoreAfterRenderAreaCrop();
			}

			foreach(Button b in _innerButtons)
			{
				if(b._userData2 != 0) { b.Show(); }
				else { b.Show(false); }
				b._userData2 = 0;
			}
		}

		/// <summary>
		/// Renders only buttons in the visible row range, cropped to the rows area.
		/// </summary>
		void RenderInnerButtons()
		{
			if(!_hasInnerButtons) { return; }
			if(_itemHeight <= 0) { return; }

			CropToTableRowsArea(false);
			
			int firstDisplayed = GetFirstDisplayedRow();
			int lastDisplayed = GetLastDisplayedRow() + 1;
			if(lastDisplayed < firstDisplayed + _numPerPage + 1) { lastDisplayed = firstDisplayed + _numPerPage + 1; }

			for(int i = 0; i < _colInfos.Length; ++i)
			{
				float columnWidth = _colInfos[i].CalcW;
				if(columnWidth > 0)
				{
					for(int j = firstDisplayed; j <= lastDisplayed; ++j)
					{
						if(j >= 0 && j < _rows.Count && i <= _rows[j].Cells.Length)
						{
							Cell c = _rows[j].Cells[i];
							if(c.InnerButton != null) { c.InnerButton.RenderNoPrepare(); }
						}
					}
				}
			}

			RestoreAfterRenderAreaCrop();
		}

		/// <summary>
		/// Crops only when the window asks for button cropping. With the header included, the crop
		/// starts at the heading top and is widened by the scrollbar width plus 1.
		/// </summary>
		public void CropToTableRowsArea(bool includeHeader = false)
		{
			if(_mwin == null) { Log.Error("No mwin."); return; }

			if(!_mwin.ShouldCropButtonsWhenRendering()) { return; }

			if(includeHeader && _showHeading)
			{
				float extraWidth = 0f;
				if(_vertScrollbar != null) { extraWidth = _vertScrollbar._origArea.W + 1; }
				
				CropRenderAreaToArea(_mainArea.X
											, _actualArea.Y + _yMarginHeading
											, _mainArea.W + extraWidth
											, _actualArea.H - _yMarginHeading - _yMargin);

				return;
			}

			CropRenderAreaToArea(_mainArea);
		}

		public void RestoreAfterCrop() { RestoreAfterRenderAreaCrop(); }

		/// <summary>
		/// Press handling goes to the scrollbar, then the mobile scroller, then heading sort
		/// clicks, then inner buttons, then row selection on release.
		/// </summary>
		internal override bool HandleMouseButtonPressed(sbyte button
																			, bool down // if button was pressed or released
																			, byte fromMove
																			, bool fromTapEnd
																			)
		{
			if(_vertScrollbar != null) // NOTE - Should always have the idea that if a scrollbar is dragging, that it keeps capture - since we don't want the user to be able to move the tabpanel till they release the scrollbar and maybe even allow the tabpanel to respond to moving the mouse off the panel cancelling things
			{
				if(_vertScrollbar._dragging != 0
						|| _mwin.IsMouseViewportCursorInArea(_vertScrollbar._actualArea))
				{
					bool res = _vertScrollbar.HandleMouseButtonPressed(button, down, fromMove, fromTapEnd);
					
					// A scrollbar change is copied to the scroller so both keep the same position.
					if(Platform.IsMobile() && _scroller.IsOn())
					{
						_scroller.SetYPos(_displayRow.Value);
						UpdateInnerButtonPositions();
					}
					
					return res;
				}
			}
			
			if(!ShouldHandleMouseButtonPressed(button, down, fromMove)) { return false; }
			
			// scroller - handle here and pass on only up presses, otherwise leave to inner buttons
			bool updateActiveFrame = false;
			// The scroller takes the press unless an inner button owns the current down press; a
			// consumed release ends handling here.
			if(Platform.IsMobile() && !_innerButtonHandledDownPress && _scroller.IsOn() && _scroller.MouseButtonPressed(button, down, _mwin._mousePos, false, false, fromTapEnd))
			{
				UpdateInnerButtonPositions();
				
				if(!down) { return true; }
				
				// Once a later step handles this press, the scroller is reset.
				updateActiveFrame = true;
			}
			
			if(_colInfos.Length == 0) { return false; }

			float mouseX = _mwin._viewportMousePos.X;
			float mouseY = _mwin._viewportMousePos.Y;
			
			bool overRows = true;
			if(mouseX < _mainArea.X || mouseX > _mainArea.X + _mainArea.W) { overRows = false; }
			if(mouseY < _mainArea.Y || mouseY > _mainArea.Y + _mainArea.H) { overRows = false; }

			// A press in the heading strip never selects a row. A left release over a column
			// changes the sort when allowed and fires the callback with TabpanelSortChanged.
			if(!overRows
					&& _dragging == 0
					&& _showHeading
					&& mouseY < _mainArea.Y
					&& mouseY >= _actualArea.Y + _yMarginHeading)
			{
				float x = _actualArea.X + _xMargin;
				int which = -1;
				
				for(int i = 0; i < _colInfos.Length; ++i)
				{
					// Zero-width columns never match; x still advances for every column.
					if(mouseX >= x && mouseX < x + _colInfos[i].CalcW) { which = i; }
					x += _colInfos[i].CalcW;
				}
				
				if(which >= 0)
				{
					if(button == 0 && !down)
					{
						if(_allowSortColumns)
						{
							SortInfo p = _sortInfo;
							// A new column becomes main with direction 0 and the old main moves to
							// the sub slot; the same column flips direction between 0 and 1.
							if(which != p.MainCol) { SetMainSortColumn(which, 0, true); }
							else { p.MainDir = (sbyte)(1 - p.MainDir); } //toggle
			
							if(HasCallback(false))
							{
								CallbackInfo custom = FillCallbackInfo();
								custom.TabpanelSortChanged = true;
								CallCallback(custom);
							}
						}
					}
					
					if(updateActiveFrame) { _scroller.Reset(); }
			
					_dragging = 0;
					return true;
				}
			}
			// ^ so can't select a row on a column heading

			if(_numPerPage <= 0) { overRows = false; }
			float rowHeight = 0;
			if(overRows)
			{
				rowHeight = _mainArea.H / _numPerPage;
				if(rowHeight <= 0) { overRows = false; }
			}
			
			// Outside the rows only a left-button down press goes on to the checks below.
			if(!overRows)
			{
				if(button != 0 || !down) { _dragging = 0;return false; }
			}

			// Inner buttons get the press before row selection.
			if(_hasInnerButtons && _dragging == 0)
			{
				foreach(Button b in _innerButtons)
				{
					if(b.HandleMouseButtonPressed(button, down, fromMove, fromTapEnd))
					{
						if(down) { _innerButtonHandledDownPress = true; }
						if(updateActiveFrame) { _scroller.Reset(); }
						return true;
					}
				}
			}

			// The release that follows an inner button's down press is swallowed.
			if(_innerButtonHandledDownPress && !down)
			{
				_innerButtonHandledDownPress = false;
				return true;
			}

			if(!down && _dragging == 0 && _allowSelection && rowHeight > 0)
			{
				// Row under the cursor: top 3.25, cursor 45 px into the rows, row height 20 gives
				// 3.25 + 2.25 = 5.5, so row 5.
				int which = (int)((_displayRow.Value) + (mouseY - _mainArea.Y) / rowHeight);

				if(which < 0) { return false; }
				if(which >= _rows.Count) { return false; }

				// The old selection is cleared unless mode 2 is on, or mode 1 is on with Shift or
				// Ctrl/Cmd held.
				if(_canSelectMultipleRows == 0
						|| (_canSelectMultipleRows != 2 && !_program.IsShiftPressed() && !_program.IsPcControlOrMacCommandPressed()))
				{
					ClearSel();
				}

				// Shift-click selects the range silently, then the clicked row with a callback.
				// Anchor 2 and click 5 select 2, 3 and 4, then 5; anchor 7 and click 4 select 5, 6
				// and 7, then 4. The clicked row then becomes the new anchor.
				if(_canSelectMultipleRows > 0 && _program.IsShiftPressed() && _lastSelectedRow >= 0 && _lastSelectedRow != which)
				{
					int row1 = _lastSelectedRow;
					
					if(row1 < which)
					{
						for(int j = row1; j < which; ++j)
						{
							SelectRow(j, 1, false, 1);
						}
					}
					else
					{
						for(int j = which + 1; j <= row1; ++j)
						{
							SelectRow(j, 1, false, 1);
						}
					}
					
					SelectRow(which, 1, true, 1);
				}
				else if(_canSelectMultipleRows == 2)
				{
					// Mode 2 toggles the clicked row on every click.
					SelectRow(which, -1, true, 1);
				}
				else if(_canSelectMultipleRows == 1)
				{
					// In mode 1 Ctrl or Cmd toggles the row; a plain click selects it.
					if(_program.IsPcControlOrMacCommandPressed()) { SelectRow(which, -1, true, 1); }
					else { SelectRow(which, 1, true, 1); }
				}
				else
				{
					SelectRow(which, 1, true, 1);
				}
				
				if(updateActiveFrame) { _scroller.Reset(); }
			}
			else
			{
				// Down presses and presses not allowed to select are consumed here.
				_dragging = 0;
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Forwards the cancel to the scrollbar and the mobile scroller, then re-places inner
		/// buttons after any scroll.
		/// </summary>
		internal override void HandleMouseButtonPressCanceled()
		{
			if(_vertScrollbar != null) { _vertScrollbar.HandleMouseButtonPressCanceled(); }
			if(Platform.IsMobile() && _scroller.IsOn())
			{
				_scroller.MouseButtonPressed(0, false, _mwin._mousePos, true);
				UpdateInnerButtonPositions();
			}
		}

		/// <summary>
		/// A scrollbar drag re-lays out the table. On mobile, a scroller drag moves the rows and
		/// consumes the move. Otherwise inner buttons are activated under the cursor and
		/// deactivated elsewhere unless they keep focus, then get the move themselves.
		/// </summary>
		internal override bool HandleMouseMove()
		{
			if(!ShouldHandleMouseMove()) { return false; }

			if(_vertScrollbar != null && _vertScrollbar._dragging != 0)
			{
				_vertScrollbar.HandleMouseMove();
				GetSidebarDimensions();
				return true;
			}

			bool updateActiveFrame = false;
			if(Platform.IsMobile() && !_innerButtonHandledDownPress && _scroller.IsOn())
			{
				if(_scroller.MouseMoved(_mwin._mousePos, 0)) { updateActiveFrame = true; }
				if(_scroller.IsDragging())
				{
					UpdateInnerButtonPositions();
					_mwin.RenderNeeded();
					return true;
				}
			}

			bool ret = false;
			
			if(_hasInnerButtons && _dragging == 0)
			{
				foreach(Button b in _innerButtons)
				{
					if(b.IsShown())
					{
						if(_mwin.IsMouseViewportCursorInArea(b._actualArea))
						{
							if(!b.IsActive())
							{
								if(updateActiveFrame) { _scroller.Reset(); }
								b.Activate(); ret = true;
							}
						}
						else
						{
							if(b.IsActive())
							{
								if(updateActiveFrame) { _scroller.Reset(); }
								if(!b.KeepFocusOnMouseMove()) { b.Deactivate(); }
								ret = true;
							}
						}
					}
				}
	
				foreach(Button b in _innerButtons)
				{
					if(b.HandleMouseMove()) { if(updateActiveFrame) { _scroller.Reset(); } ret = true; }
				}
			}

			// The scroller moved but nothing else reacted, so the buttons are re-placed and a
			// render requested.
			if(!ret && updateActiveFrame)
			{
				UpdateInnerButtonPositions();
				_mwin.RenderNeeded();
				return true;
			}
			
			return ret;
		}

		/// <summary>
		/// While a scrollbar exists, only its answer counts; otherwise an active, shown inner
		/// button that keeps focus keeps it for the panel.
		/// </summary>
		internal override bool KeepFocusOnMouseMove()
		{
			if(_vertScrollbar != null) { return _vertScrollbar.KeepFocusOnMouseMove(); }
	
			if(_hasInnerButtons)
			{
				foreach(Button b in _innerButtons)
				{
					if(b.IsShown() && b.IsActive() && b.KeepFocusOnMouseMove()) { return true; }
				}
			}

			return false;
		}

		/// <summary>
		/// The scrollbar takes the wheel first. With no scrolling and single selection, the wheel
		/// moves the selection: a positive value moves up one row, clamped at both ends. Past the
		/// first check it always returns true.
		/// </summary>
		internal override bool HandleMouseWheel(float linesToScroll)
		{
			if(!ShouldHandleMouseWheel()) { return false; }
			
			if(_vertScrollbar != null && _vertScrollbar.HandleMouseWheel(linesToScroll))
			{
				GetSidebarDimensions();
				return true;
			}
			
			if(!_showSideBar && _allowSelection && _canSelectMultipleRows == 0)
			{
				int row = GetFirstSelectedRow();
				if(row < 0) { return true; }
				
				int prev = row;
				if(linesToScroll > 0) { row--; }
				else if(linesToScroll < 0) { row++; }
				
				if(row < 0) { row = 0; }
				if(row >= _rows.Count) { row = _rows.Count - 1; }
				if(row < 0) { return true; }
				
				SelectRow(prev, 0);
				SelectRow(row, 1, true);
				return true;
			}

			return true;
		}

		internal override bool HandleKeyDown(Key key)
		{
			ShouldHandleKeyDown();
			return false;
		}

		#region CONTROLLER

		/// <summary>
		/// When this panel is the active frame, Primary captures it, and while captured Up/Down
		/// move one row, Left/Right a page, Primary toggles the row and Back releases. Otherwise
		/// buttons map to key presses.
		/// </summary>
		internal override bool ProcessControllerInput(MWin.ControllerInputData data)
		{
			if(_mwin.GetActiveFrameButton() == this)
			{
				if(!(_mwin.IsActiveFrameCaptured()))
				{
					if(data.Action == MWin.ControllerAction.Primary)
					{
						if(!data.ButtonDown)
						{
							// Capturing a panel with no rows is skipped, but the press is still
							// consumed.
							if(GetNumRows() > 0)
							{
								CaptureActiveFrame(true);
							}
						}
						
						return true;
					}
				}
				else
				{
					switch(data.Action)
					{
						case MWin.ControllerAction.Down:
							if(data.ButtonDown) { UpdateCapturedActiveFrame(1); }
							return true;
						case MWin.ControllerAction.Up:
							if(data.ButtonDown) { UpdateCapturedActiveFrame(-1); }
							return true;
						case MWin.ControllerAction.Left:
							if(data.ButtonDown) { UpdateCapturedActiveFrame(-_numPerPage); }
							return true;
						case MWin.ControllerAction.Right:
							if(data.ButtonDown) { UpdateCapturedActiveFrame(_numPerPage); }
							return true;
						case MWin.ControllerAction.Primary:
							if(!data.ButtonDown)
							{
								// Selects the captured row alone, with a callback, unless it is
								// already the first selected row, in which case the selection is
								// cleared.
								if(GetFirstSelectedRow() != _mwin._activeFrameCaptureItem)
								{
									ClearSel();
									SelectRow(_mwin._activeFrameCaptureItem, 1, true);
								}
								else
								{
									ClearSel();
								}
							}
							return true;
						case MWin.ControllerAction.Back:
							if(!data.ButtonDown)
							{
								_mwin.UncaptureActiveFrame(true);
								
								//NOTE: we call the window so it can tell any newly started popups of the input we are absorbing
								if(_autoCaptureOn) { _window.ProcessControllerInput(data); }
							}
							return true;
						default:
							break;
					}
				}

				return false;
			}

			switch(data.Action)
			{
				case MWin.ControllerAction.Primary:
					if(data.ButtonDown) { HandleKeyDown(Key.Down); }
					return true;
				case MWin.ControllerAction.Secondary:
				case MWin.ControllerAction.Tertiary:
					if(data.ButtonDown) { HandleKeyDown(Key.Up); }
					return true;
				case MWin.ControllerAction.ChangeLeft:
				case MWin.ControllerAction.ChangeRight:
				case MWin.ControllerAction.ChangeLeftAlt:
				case MWin.ControllerAction.ChangeRightAlt:
					if(data.ButtonDown)
					{
						if(data.Action == MWin.ControllerAction.ChangeLeft) { HandleKeyDown(Key.Up); }
						if(data.Action == MWin.ControllerAction.ChangeRight) { HandleKeyDown(Key.Down); }
						if(data.Action == MWin.ControllerAction.ChangeLeftAlt) { HandleKeyDown(Key.PageUp); }
						if(data.Action == MWin.ControllerAction.ChangeRightAlt) { HandleKeyDown(Key.PageDown); }
					}
					return true;
				default:
					break;
			}

			return false;
		}

		public void AutoCaptureActiveFrame(bool autoCaptureOn = true, bool allowMoveOffEnds = true)
		{
			_autoCaptureOn = autoCaptureOn;
			_autoCaptureAllowMoveOffEnds = allowMoveOffEnds;
		}
		
		public bool IsAutoCaptureOn() { return _autoCaptureOn; }
		
		/// <summary>
		/// Picks the captured row once: the first selected row, else the centre displayed row if
		/// above 0, else 0. The choice is kept for later captures until reset.
		/// </summary>
		public void CaptureActiveFrame(bool playSound)
		{
			_mwin.CaptureActiveFrame(playSound);
			if(!_captureItemSet)
			{
				if(GetNumSelectedRows() > 0) { _mwin._activeFrameCaptureItem = GetFirstSelectedRow(); }
				else if(GetCenterDisplayedRow() > 0) { _mwin._activeFrameCaptureItem = GetCenterDisplayedRow(); }
				else { _mwin._activeFrameCaptureItem = 0; }
				_captureItemSet = true;
			}
			UpdateCapturedActiveFrame();
		}
		
		/// <summary>
		/// Moves the captured row, clamps it to the table and scrolls just enough to show it. With
		/// 30 rows, 10 per page, top 0 and row 9 moved down 1, row 10 is past the last shown row 9,
		/// so the top becomes 1. The frame then covers that row.
		/// </summary>
		void UpdateCapturedActiveFrame(int changeAmount = 0)
		{
			if(GetNumRows() == 0) { return; }
			
			if(changeAmount != 0) { _mwin._activeFrameCaptureItem += changeAmount; }
			
			if(_mwin._activeFrameCaptureItem < 0) { _mwin._activeFrameCaptureItem = 0; }
			else if(_mwin._activeFrameCaptureItem >= GetNumRows()) { _mwin._activeFrameCaptureItem = GetNumRows() - 1; }
			
			if(GetFirstDisplayedRow() > _mwin._activeFrameCaptureItem)
			{
				SetFirstRowDisplayed(_mwin._activeFrameCaptureItem);
			}
			else if(_mwin._activeFrameCaptureItem > GetLastDisplayedRow())
			{
				SetFirstRowDisplayed(_mwin._activeFrameCaptureItem - _numPerPage + 1);
			}
			
			GetRowDisplayedArea(_mwin._activeFrameCaptureItem, out _mwin._activeFrameCaptureArea);
			_mwin.ReduceActiveFrameSizeForPart(ref _mwin._activeFrameCaptureArea, 3f, 1f);
		}
		
		/// <summary>
		/// Releases capture only if this panel holds the frame; resetActiveItem makes the next
		/// capture pick its row afresh.
		/// </summary>
		public void UncaptureActiveFrameIfNeeded(bool resetActiveItem)
		{
			if(_mwin.GetActiveFrameButton() == this) { _mwin.UncaptureActiveFrame(false); }
			
			if(resetActiveItem) { _captureItemSet = false; }
		}

		internal override bool HandleControllerRightStickInput(float xDir, float yDir)
		{
			if(_vertScrollbar != null)
			{
				if(yDir == 0f) { return false; }

				// Movement is scaled by frame time; while captured, the captured row follows the
				// centre displayed row.
				_vertScrollbar.Move(yDir * 1f * _program._fpsInverse, true);

				if(_mwin.GetActiveFrameButton() == this && _mwin.IsActiveFrameCaptured())
				{
					_mwin._activeFrameCaptureItem = GetCenterDisplayedRow();
					UpdateCapturedActiveFrame();
				}
				
				return true;
			}

			return false;
		}

		public bool WantsScrollingInput(sbyte axis)
		{
			// Only the vertical axis (1) is wanted, and only while a scrollbar exists.
			if(axis == 1 && _vertScrollbar != null) { return true; }
			return false;
		}

		#endregion

		/// <summary>
		/// Also activates the scrollbar. With auto capture on, d-pad navigation in use and rows
		/// present, the panel takes the active frame and captures it silently.
		/// </summary>
		internal override void Activate()
		{
			base.Activate();
			
			if(_vertScrollbar != null) { _vertScrollbar.Activate(); }
			
			if(_autoCaptureOn && _mwin.UsingControllersDPadForNavigating() && GetNumRows() > 0)
			{
				_mwin.SetActiveFrameButton(this);
				CaptureActiveFrame(false);
			}
		}

		internal override void Deactivate()
		{
			if(_vertScrollbar != null) { _vertScrollbar.Deactivate(); }
			
			base.Deactivate();
		}

		/// <summary>
		/// Clears rows, columns and cell-button state and unsets _setup, so AddRow refuses until
		/// SetNumberOfColumns runs again.
		/// </summary>
		public void Destroy()
		{
			_hasCustomCellBacks = false;
			_hasInnerButtons = false;
			_innerButtons.Clear();
			Free();
			_setup = false;
		}
		
		/// <summary>
		/// Empties columns and rows only; the heading row, inner buttons and _setup are left as
		/// they are.
		/// </summary>
		public void Free()
		{
			_colInfos = new ColumnInfo[0];
			_rows.Clear();
		}
	}
}

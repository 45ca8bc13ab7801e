#nullable enable annotations
using System;

namespace Engine.GUI;

public partial class Editor : Button
{
    // IDs for ButtonVertScrollbar and ButtonHorzScrollbar components.
    // These are used internally
    public const string	MWIN_EDITOR_VERT_SCROLLBAR_ID = "MWIN_ED_VS_ID";
    public const string	MWIN_EDITOR_HORZ_SCROLLBAR_ID = "MWIN_ED_HS_ID";

    // Editor type button:
    // Box of text to interact with user

    public Editor( MWin mw, string id, Group parent, string texbutId, float x, float y, float w, float h ) : base( mw, id, parent, Button.ButtonType.Editor, texbutId, "", x, y, w, h )
    {
        // The engine must exist before anything else runs, since the scroller built below takes
        // mw._program and cannot be created without it.
        Log.Assert( mw != null && mw._program != null );
        // Reset runs before the scrollbars are built, so margins and flags such as _showBottomBar
        // hold their defaults when the areas below are worked out from them.
        Reset();
        // Editor inits
        if( mw._textures != null )
        {
            // Create ButtonVertScrollbar and ButtonHorzScrollbar subcomponents.
            MWin.LayoutSettings ls = mw._layoutSettings![ ( int ) mw.GetScreenLayout() ];
            // The vertical bar sits flush with the right edge, so it takes its own width off x +
            // w. With x = 100, w = 300 and SbButtonVertW = 20 it starts at 380.
            _vertScrollbar = new VertScrollbar( mw, MWIN_EDITOR_VERT_SCROLLBAR_ID, parent, "MWIN_TEXBUT_DEFAULT", null, x + w - ls.SbButtonVertW, y, ls.SbButtonVertW, h );
            // The range 0..1 is only a placeholder. GetSidebarDimensions sets the real range once
            // the line count is known, and it also drops this bar when every line fits.
            _vertScrollbar.SetValues( 0d, 1d, 0.1d, 0.01d );
            _vertScrollbar.SetPos( 0, false );
            // The bar stays hidden until GetSidebarDimensions finds more lines than fit on screen.
            _vertScrollbar.Hide();

            // 4.2.1 Set horzizontal area. Width used by vertical bar, if visible, will be subtracted in GetSidebarDimensions()
            this._mainArea.W = _actualArea.W - _xMargin - _xMargin;

            // The horizontal bar runs the full width along the bottom edge.
            // UpdateHorzScrollbarArea later shortens it to leave room for the vertical bar.
            _horzScrollbar = new HorzScrollbar( mw, MWIN_EDITOR_HORZ_SCROLLBAR_ID, parent, "MWIN_TEXBUT_DEFAULT", null, x, y + h - ls.SbButtonHorzH, w, ls.SbButtonHorzH );
            _horzScrollbar.SetValues( 0d, 1d, 0.1d, 0.01d );
            _horzScrollbar.SetPos( 0, false );
            // Text height loses the bar height as well as both margins. With H = 200, margins of 2
            // and a bar height of 16, that leaves 180.
            _mainArea.H = _actualArea.H - _yMargin - _yMargin - _horzScrollbar._actualArea.H;
        }
        else
        {
            _vertScrollbar = null;
            _horzScrollbar = null;
            _mainArea.W = _actualArea.W - _xMargin - _xMargin;
            _mainArea.H = _actualArea.H - _yMargin - _yMargin;
        }

        // The scroller is always created, even without textures. Tick and the mouse handlers call
        // it on mobile without a null check.
        _scroller = new Scroller( mw._program! );

        // The public text setters refuse to work until this flag is set, so it has to be the last
        // step.
        _setup = true;
    }

    /// <summary>
    /// The finalizer can run after Destroy, so Free and Reset must both cope with _lines already
    /// being null.
    /// </summary>
    ~Editor() // Destructor
    {
        _vertScrollbar = null;
        _horzScrollbar = null;
        Free();
        Reset();
    }

    public override void Reset() // Reset all data to defaults - called by constructor
    {
        _xMargin = 2;
        _yMargin = 2;
        _showSideBar = false;
        _showBottomBar = true;
        _allowSelection = true;
        _selection = null;
        _drawMainButtonBg = true;
        _showLineNumbers = false;

        // These FloatHolder objects are registered with the scrollbars, so only their values are
        // reset and the objects themselves are kept. A new object would cut that link.
        _displayRow.Value = 0f;
        _displayCol.Value = 0f;

        _type = Button.ButtonType.Editor;

        VerticalScrollbarPositionChangedCB = null;
    }


    public void AllowSelection( bool allowSelection ) // 4.2.1
    {
        _allowSelection = allowSelection;
    }

    public void ClearEditorText()
    {
        // A null text with append false empties the lines and then recomputes the sidebar, so the
        // vertical bar is removed as well.
        ParseText( null );
        _mwin.RenderNeeded();
    }

    public void SetEditorText( string text ) // 4.2.1
    {
        if( !_setup ) { Log.ErrorNotSetup(); return; }

        ParseText( text );
        _mwin.RenderNeeded();
    }

    /// <summary>
    /// The prefix and colour apply to every line added in this call. A text containing '\n' can
    /// therefore add several prefixed, coloured lines.
    /// </summary>
    public void AppendToEditorText( string text, string? prefix = null, ColourRGBA? col = null )
    {
        if( !_setup ) { Log.ErrorNotSetup(); return; }

        ParseText( text, true, prefix, col );
        // The view jumps to the bottom after an append, so appended log-style output stays in
        // view.
        this.EnsureLastRowDisplayed();
        _mwin.RenderNeeded();
    }

    public void SetEditorTextToFileContents( string filename, bool showLineNumbers = false ) // 4.2.1
    {
        if( !_setup ) { Log.ErrorNotSetup(); return; }

        // showLineNumbers added for UTF-8 views, but then added to other file views also
        _showLineNumbers = showLineNumbers;

        // File.ReadAllText throws when the file is missing or unreadable, and the exception is not
        // caught here, so the current text and line-number setting stay as they were before the
        // read.
        string? text = File.ReadAllText( filename );
        ParseText( text );
        _mwin.RenderNeeded();
    }

    // If col is not null, override defaults
    private void ParseText( string? text, bool append = false, string? prefix = null, ColourRGBA? col = null )
    {
        // Force update of bg with text heights
        if( text == null )  // Don't use string.IsNullOrWhiteSpace(text) - empty string or space could be a valid line and not at end of string
        {
            // A null append leaves the existing lines alone. Only a set or clear drops them.
            if( !append ) // 4.2.1
            {
                Free();
            }
            GetSidebarDimensions();
            return;
        }

        // Parse into a string array
        string[] parts;
        if( text.Contains( "\t" ) )
        {
            // Each tab becomes four spaces before splitting. This keeps the character counts used
            // for horizontal scrolling in step with the text that is actually drawn.
            parts = text.Replace( "\t", "    " ).Split( new char[] { '\n' } );
        }
        else
        {
            parts = text.Split( new char[] { '\n' } );
        }
        // String.Split always returns at least one element, so this branch is only a guard. An
        // empty string still gives one empty line.
        if( parts == null || parts.Length == 0 )
        {
            if( !append ) // 4.2.1
            {
                Free();
            }
            GetSidebarDimensions();
            return;
        }

        // Store in array, one per row/line
        if( !append || this._lines == null ) // 4.2.1
        {
            // A text ending in '\n' yields a trailing empty line, because Split keeps the empty
            // last part.
            _lines = new Line[ parts.Length ];
            for( int i = 0; i < parts.Length; i++ )
            {
                _lines[ i ] = new Line()
                {
                    Text = new TextContainer( prefix + parts[ i ].TrimEnd( '\r' ) ),
                    Colour = col
                };
            }
        }
        else
        {
            int orig_num_lines = _lines.Length;
            // Array.Resize copies the old Line references into the new array, so lines already
            // shown keep their own colours.
            Array.Resize<Line>( ref _lines, orig_num_lines + parts.Length );
            for( int i = 0; i < parts.Length; i++ )
            {
                _lines[ orig_num_lines + i ] = new Line()
                {
                    Text = new TextContainer( prefix + parts[ i ].TrimEnd( '\r' ) ),
                    Colour = col
                };
            }
        }
        // Any earlier selection is cleared, because its line indexes may no longer point at the
        // same text.
        this._selection = null;

        // Check size so that we can add floating horizontal scrollbar if width of longest line is too long
        float max_line_width = 0;
        // The character count of the widest line is the unit for horizontal scrolling, so the
        // horizontal position is measured in characters, not pixels.
        int number_of_source_chars_of_max_line_width = 0;
        Font? font = GetTextFont();
        if( font != null )
        {
            UpdateTextFontColourAndScale();
            // The whole array is measured, including lines from earlier appends, so the bar
            // reflects the widest line overall. Each append costs time in proportion to the total
            // line count.
            foreach( Line? line in _lines )
            {
                // Note that IsNullOrWhiteSpace on its own is not enough, for example a space is whitespace, but may be a valid line to show
                if( line.Text.HasContent() )
                {
                    float line_width = font.GetStringWidth( line.Text!.Text, false );
                    if( line_width > max_line_width )
                    {
                        max_line_width = line_width;
                        number_of_source_chars_of_max_line_width = line.Text.Text!.Length;
                    }
                }
            }
            Log.Debug( "Max line width: " + max_line_width.ToString() + " (" + _mainArea.W.ToString() + ")" );

            // The comparison uses _mainArea.W as it stands now. That width may still include or
            // leave out the vertical bar, depending on the previous layout pass.
            if( max_line_width > _mainArea.W )
            {
                _showBottomBar = true;

                // 4.2.1 Only create a new hscrollbar if one doesn't exist already
                if( this._horzScrollbar == null )
                {
                    // A bar created here starts at a 1x1 placeholder size. UpdateHorzScrollbarArea
                    // gives it its real size on the next line.
                    this._horzScrollbar = new HorzScrollbar( _mwin, MWIN_EDITOR_HORZ_SCROLLBAR_ID, this._group, "MWIN_TEXBUT_DEFAULT", null, 0, 0, 1, 1 );
                    this._horzScrollbar.SetValues( 0d, 1d, 0.1d, 0.01d );
                    this._horzScrollbar.SetPos( 0, false );
                }

                // May need to resize hscrollbar, if vertical scrollbar added later
                UpdateHorzScrollbarArea();

                this._horzScrollbar!.Show();

                // The page size is the number of characters that fit. With 200 characters at 1000
                // px wide and a 300 px area it is 60, so the range is 0..140.
                int pageSize = ( int ) ( number_of_source_chars_of_max_line_width * this._mainArea.W / max_line_width );
                this._horzScrollbar.SetValues( 0, number_of_source_chars_of_max_line_width - pageSize, pageSize, 1 );

                // The bar writes its position straight into _displayCol, which RenderText uses as
                // a character offset.
                this._horzScrollbar.RegisterFloatVariable( this._displayCol, 1f );

                // This uses _origArea.H, while the constructor uses _actualArea.H.
                // GetSidebarDimensions also uses _origArea.H, so it overwrites this value anyway.
                this._mainArea.H = _actualArea.H - _yMargin - _yMargin - _horzScrollbar!._origArea.H;
                if( this.IsActive() )
                {
                    _horzScrollbar.Activate();
                }

                //GetSidebarDimensions() called below also calls the CB function, so we don't have to do that here
                this._showSideBar = true;
            }
            else
            {
                // _showBottomBar is changed only when a font is found. Without a font the earlier
                // value stays and the bar is not rebuilt.
                _showBottomBar = false;
                this._mainArea.H = _actualArea.H - _yMargin - _yMargin;

                if( this._horzScrollbar != null )
                {
                    // The callback is cleared before the reference is dropped, so the old bar no
                    // longer sends updates here.
                    this._horzScrollbar.SetCallback( null, 0, 0 );
                    this._horzScrollbar = null;
                    // The horizontal offset is reset so the text is not left clipped with no way
                    // to scroll it back.
                    this._displayCol.Value = 0f;
                }
            }
        }

        GetSidebarDimensions();
    }

    private void UpdateHorzScrollbarArea()
    {
        if( this._horzScrollbar == null )
            return;

        if( !_showBottomBar )
            return;

        // Move horizontal scrollbar, leaving room for the vertical scrollbar if it is visible
        var ls = GetLayoutSettings();

        if( _showSideBar )
        {
            // The bar sits inside the margins and loses one vertical-bar width on the right. With
            // X = 100, W = 300, margin 2 and SbButtonVertW = 20 it runs from 102 and is 276 wide.
            Dimension dim = new Dimension( this._origArea.X + this._xMargin,
                                          this._origArea.Y + this._origArea.H - this._yMargin - ls.SbButtonHorzH,
                                          this._origArea.W - this._xMargin - this._xMargin - ls.SbButtonVertW,
                                          ls.SbButtonHorzH );
            this._horzScrollbar.SetOrigArea( dim );
        }
        else
        {
            Dimension dim = new Dimension( this._origArea.X + this._xMargin,
                                          this._origArea.Y + this._origArea.H - this._yMargin - ls.SbButtonHorzH,
                                          this._origArea.W - this._xMargin - this._xMargin,
                                          ls.SbButtonHorzH );
            this._horzScrollbar.SetOrigArea( dim );
        }
    }

    // Get array of strings, one per line
    // 4.2.1
    public string?[] GetEditorTextLines()
    {
        if( this._lines == null )
        {
            // An empty array is returned rather than null, unlike GetEditorText, so callers can
            // loop over the result without checking.
            return new string[ 0 ];
        }

        string?[] ret_strs = new string[ this._lines.Length ];
        for( int i = 0; i < this._lines.Length; i++ )
        {
            ret_strs[ i ] = this._lines[ i ]?.Text?.GetTextOrNull();
        }

        return ret_strs;
    }

    // Get selected lines as array of strings, one per line
    // 4.2.1
    public string?[]? GetEditorSelectedTextLines()
    {
        if( this._lines == null )
        {
            return null;
        }

        if( this._selection == null )
        {
            return null;
        }

        // FirstLine and LastLine are public fields, so a reversed range can still get in by
        // editing the object returned by GetSelection.
        if( this._selection.LastLine < this._selection.FirstLine )
        {
            Log.ErrorInternalError();
            return null;
        }

        // The array holds LastLine - FirstLine + 1 entries; a selection of 3..5 gives 3 entries. A
        // line that is out of range discards the whole result.
        string?[] ret_strs = new string[ this._selection.LastLine - this._selection.FirstLine + 1 ];
        for( int i = this._selection.FirstLine; i <= this._selection.LastLine; i++ )
        {
            if( i < 0 || i >= this._lines.Length )
            {
                Log.Error( "No line at " + i.ToString() );
                return null;
            }

            ret_strs[ i - this._selection.FirstLine ] = this._lines[ i ]?.Text?.GetTextOrNull();
        }

        return ret_strs;
    }

    // 4.2.1 Get selected line numbers
    public Selection? GetSelection()
    {
        return _selection;
    }

    // Set select line numbers
    public bool SetSelection( Selection? sel )
    {
        if( sel == null ) // De-select
        {
            _selection = null;
        }
        else
        {
            // This reads _lines.Length without a null check, so a non-null selection needs text to
            // be loaded first.
            if( sel.FirstLine < 0 || sel.FirstLine >= this._lines.Length )
            {
                Log.Error( "Bad first line num: " + sel.FirstLine.ToString() );
                return false;
            }

            if( sel.LastLine < 0 || sel.LastLine >= this._lines.Length )
            {
                Log.Error( "Bad last line num: " + sel.LastLine.ToString() );
                return false;
            }

            if( sel.LastLine < sel.FirstLine )
            {
                Log.Error( $"Bad selection ({sel.FirstLine},{sel.LastLine})." );
                return false;
            }

            // Using just one selection object member
            if( this._selection == null )
            {
                // Values are copied in, never the caller's object, so later changes the caller
                // makes to sel do not affect the editor.
                this._selection = new Selection( sel.FirstLine, sel.LastLine );
            }
            else
            {
                this._selection.FirstLine = sel.FirstLine;
                this._selection.LastLine = sel.LastLine;
            }
        }

        return true;
    }

    public string? GetEditorText()
    {
        if( this._lines == null )
        {
            return null;
        }

        string? ret_str = "";
        for( int i = 0; i < this._lines.Length; i++ )
        {
            // Lines whose text is null add only "\n". The final TrimEnd removes every trailing
            // newline, so empty trailing lines vanish and the result can differ from the text that
            // was set.
            ret_str = ret_str + this._lines[ i ]?.Text?.GetTextOrNull() + "\n";
        }
        ret_str = ret_str?.TrimEnd( '\n' ); // Remove the last EOL

        return ret_str;
    }

    public string? GetEditorSelectedText()
    {
        if( this._lines == null )
        {
            return null;
        }

        if( this._selection == null )
        {
            return null;
        }

        string? ret_str = "";
        // Unlike GetEditorSelectedTextLines, the range is not checked against _lines here. An
        // out-of-range selection throws IndexOutOfRangeException.
        for( int i = this._selection.FirstLine; i <= this._selection.LastLine; i++ )
        {
            ret_str = ret_str + this._lines[ i ]?.Text?.GetTextOrNull() + "\n";
        }
        ret_str = ret_str?.TrimEnd( '\n' ); // Remove the last EOL

        return ret_str;
    }

    public int GetEditorNumLines()
    {
        if( this._lines == null )
        {
            return 0;
        }

        return this._lines.Length;
    }

    public void SetFirstRowDisplayed( int displayRow )
    {
        if( this.GetEditorNumLines() <= 0 ) // If no text
        {
            return;
        }

        // An out-of-range row is silently ignored. The value is not clamped.
        if( displayRow < 0 || displayRow >= this.GetEditorNumLines() )
        {
            return;
        }

        _displayRow.Value = displayRow;
        this.GetSidebarDimensions();
    }

    public void EnsureLastRowDisplayed()
    {
        if( this._lines == null || this._lines.Length == 0 )
        {
            return;
        }

        // Short-circuit if display row will not change
        if( this._lines.Length < this._screenNumLines )
        {
            return;
        }

        float orig_displayRow = this._displayRow.Value;
        // The first row becomes count minus visible lines. With 50 lines and 20 visible, rows
        // 30..49 are shown.
        this._displayRow.Value = this.GetEditorNumLines() - this._screenNumLines;

        this.GetSidebarDimensions();

        // 4.3.0 Need to call render if value has changed or will not see more text
        //       Note that EnsureLastRowDisplayed() may be called from outside of the editor
        if( this._displayRow.Value != orig_displayRow )
        {
            _mwin.RenderNeeded();
        }
    }

    public int GetFirstDisplayedRow()
    {
        // Reutrns zero if no rows are displayed
        if( _displayRow.Value < 0f )
        {
            return 0;
        }

        // The cast cuts off the fractional part of a touch-scroll position. Row 3.7 reports 3.
        return ( int ) _displayRow.Value;
    }

    public int GetLastDisplayedRow()
    {
        // With row 3 and 20 visible lines the last row is 22, capped at count - 1. With no lines
        // this gives -1.
        int lastRow = ( int ) _displayRow.Value + this._screenNumLines - 1;
        if( lastRow >= this.GetEditorNumLines() )
        {
            return this.GetEditorNumLines() - 1;
        }

        return lastRow;
    }

    public int GetNumDisplayedRows()
    {
        int firstRow = this.GetFirstDisplayedRow();
        int lastRow = this.GetLastDisplayedRow();
        int numRows = lastRow - firstRow + 1;

        // Watch for negavives
        if( numRows < 0 )
        {
            // Without text the last row is -1 and the first is 0, so the raw count would be 0. The
            // guard catches anything lower.
            return 0;
        }

        return numRows;
    }

    public int GetNthDisplayedRowNumber( int displayRowNum )
    {
        return this.GetFirstDisplayedRow() + displayRowNum;
    }

    // Clear selection
    public void ClearSel()
    {
        // This only requests a redraw. The selection is left unchanged.
        _mwin.RenderNeeded();
    }

    // Select all
    public void SelectAll()
    {
        // This only requests a redraw and selects nothing.
        _mwin.RenderNeeded();
    }

    // 4.2.1 Return null if scrollbar not in use
    public float? GetVerticalScrollbarPosition()
    {
        if( !this._showSideBar )
        {
            return null;
        }

        if( this._vertScrollbar == null )
        {
            return null;
        }

        return this._vertScrollbar.GetPosFloat();
    }

    public void SetVerticalScrollbarPosition( float pos, bool callCallback, bool showErrorIfCannot = true )
    {
        if( !this._showSideBar || this._vertScrollbar == null )
        {
            if( showErrorIfCannot )
            {
                Log.Error( "Scrollbar is not on." );
            }
            return;
        }

        // Only negative values are rejected. Any upper limit is left to the scrollbar's SetPos.
        if( pos < 0 )
        {
            Log.Error( "Bad pos: " + pos.ToString() );
            return;
        }

        this._vertScrollbar.SetPos( pos, callCallback );
    }

    public bool GetSidebarDimensions()
    {
        var ls = GetLayoutSettings();

        // Reset main area to include the horzizontal scrollbar if it is on
        // Remove vertical scrollbar width later if not needed
        this._mainArea.X = this._actualArea.X + this._xMargin;
        this._mainArea.Y = this._actualArea.Y + this._yMargin;
        // The layout is rebuilt from _actualArea every time, so repeated calls never subtract the
        // bar sizes twice.
        this._mainArea.W = this._actualArea.W - this._xMargin - this._xMargin;
        this._mainArea.H = this._actualArea.H - this._yMargin - this._yMargin;
        if( this._showBottomBar )
        {
            // This relies on _horzScrollbar being set whenever _showBottomBar is true. Reset sets
            // the flag to true, so a text-less editor with no bar would throw here.
            this._mainArea.H -= this._horzScrollbar!._origArea.H;
        }

        CalcNumLinesInScreen();

        // Update vertical scroller
        // The horizontal offset follows the horizontal bar, or is 0 without one.
        this._displayCol.Value = this._horzScrollbar != null ? this._horzScrollbar.GetPosFloat() : 0;

        if( Platform.IsMobile() )
        {
            float scroller_bottom;

            // Only have one row above the number of lines in screen
            if( this._screenNumLines >= GetEditorNumLines() )
            {
                scroller_bottom = 0;
            }
            else
            {
                // The lowest scroll position is count minus visible lines. With 50 lines and 20
                // visible it is 30.
                scroller_bottom = ( float ) ( GetEditorNumLines() - _screenNumLines );
            }
            // Dimension is copied by value here, since changing its width leaves _actualArea's own
            // width as it was.
            Dimension noArrowsArea = this._actualArea;

            // If text does not fill screen, leave room for scrollbar so user knows scrolling is possible/not possible
            if( this._screenNumLines >= GetEditorNumLines() )
            {
                noArrowsArea.W -= ls.SbButtonVertW;
            }

            if( GetEditorNumLines() <= 0 || this._screenNumLines <= 0 )
            {
                this._scroller.TurnOff();
            }
            else
            {
                this._scroller.TurnOn( noArrowsArea, // Subtract scrollbar if no scrolling possible
                                    true, false,
                                    0, 0, 0, 0, 0,
                                    false, true,
                                    this._displayRow.Value,
                                    0f,
                                    scroller_bottom,
                                    this._screenNumLines * this._actualArea.H / this._actualArea.H,
                                    0,
                                    true,
                                    1f ); // All in rows
            }
        }

        // The old position is saved before the bar may be rebuilt, so CheckIfVerticalSBPosChanged
        // below can report the change.
        SaveVerticalSBPos(); // 4.2.1

        // Remove vertical scrollbar
        if( this._screenNumLines >= GetEditorNumLines() )
        {
            this._showSideBar = false;

            // Deactivate and free memory
            if( this._vertScrollbar != null )
            {
                this._vertScrollbar!.SetCallback( null, 0, 0 );
                this._vertScrollbar = null;
                // The view goes back to the top, because no bar remains to reach any other row.
                this._displayRow.Value = 0f;
            }

            CheckIfVerticalSBPosChanged();
            UpdateHorzScrollbarArea();

            // It returns false when no vertical scrollbar is needed and true when one is shown.
            return false;
        }

        // Add vertical scrollbar
        if( this._vertScrollbar == null ) // Only add if we can't already see it
        {
            this._vertScrollbar = new VertScrollbar( _mwin, MWIN_EDITOR_VERT_SCROLLBAR_ID, this._group, "MWIN_TEXBUT_DEFAULT", null, 0, 0, 1, 1 );
            this._vertScrollbar.SetValues( 0d, 1d, 0.1d, 0.01d );
            this._vertScrollbar.SetPos( 0, false );
        }

        Dimension dim = new Dimension( _origArea.X + _origArea.W - _xMargin - ls.SbButtonVertW,
                                      this._origArea.Y + this._yMargin,
                                      ls.SbButtonVertW,
                                      _origArea.H - _yMargin - _yMargin );
        this._vertScrollbar!.SetOrigArea( dim );
        this._vertScrollbar.Show();

        // The range is one step per line beyond the visible page. 50 lines with 20 visible gives
        // 0..30.
        this._vertScrollbar.SetValues( 0, GetEditorNumLines() - _screenNumLines, _screenNumLines, 1 );
        // The bar writes its position into _displayRow, which is shared with the touch scroller.
        this._vertScrollbar.RegisterFloatVariable( this._displayRow, 1f );

        // 4.2.1 Set horzizontal area
        this._mainArea.W = _actualArea.W - _xMargin - _xMargin - this._vertScrollbar!._origArea.W;

        if( this.IsActive() )
        {
            this._vertScrollbar.Activate();
        }

        this._showSideBar = true;

        CheckIfVerticalSBPosChanged();
        UpdateHorzScrollbarArea();

        return true;
    }

    // 4.2.1
    public delegate void VerticalScrollbarPositionChanged( float? pos );
    public VerticalScrollbarPositionChanged? VerticalScrollbarPositionChangedCB;
    private float? _saveVerticalSBPos;

    /// <summary>
    /// Nothing is saved until a callback is registered, so no callback means no work on every mouse
    /// event.
    /// </summary>
    private void SaveVerticalSBPos()
    {
        if( VerticalScrollbarPositionChangedCB == null )
        {
            return;
        }

        // Not on
        if( !this._showSideBar || this._vertScrollbar == null )
        {
            this._saveVerticalSBPos = null;
            return;
        }

        // Note - this fl does not limit to one line resolution
        this._saveVerticalSBPos = this._vertScrollbar.GetPosFloat();
    }

    private void CheckIfVerticalSBPosChanged()
    {
        if( VerticalScrollbarPositionChangedCB == null )
        {
            return;
        }

        // The old value must be read before SaveVerticalSBPos overwrites it, or the comparison
        // would always match.
        var sbp = _saveVerticalSBPos;
        SaveVerticalSBPos();
        if( _saveVerticalSBPos != sbp )
        {
            // A null argument tells the listener that the vertical bar has gone away.
            VerticalScrollbarPositionChangedCB( _saveVerticalSBPos );
        }
    }

    private void CalcNumLinesInScreen()
    {
        // Zero is kept when there is no font, no line height or no area. Callers treat zero as no
        // visible lines.
        this._screenNumLines = 0;

        UpdateTextFontColourAndScale();
        Font? f = _mwin._fonts.GetFont( _fontNum );
        if( f == null )
            return;

        float f_LineHeight = f.GetLineHeight();
        if( f_LineHeight <= 0 )
        {
            return;
        }

        if( this._mainArea.H <= 0 )
        {
            return;
        }

        // Floating point errors here could cause an incorrect result with sometimes with round, but generally allow as is
        this._screenNumLines = Math.Round( this._mainArea.H / f_LineHeight );
    }

    // Called from Window when Editor has moved dimensions
    internal override void PositionUpdated()
    {
        // PositionUpdated may be called before the scroller exists, so it bails out instead of
        // laying out half-built state.
        if( this._scroller == null )
        {
            return;
        }

        GetSidebarDimensions();

        this._mwin.RenderNeeded(); // So Editor's text appears inside scrollbar.
    }

    // Called regulary, must only return true if something was updated
    internal override bool Tick()
    {
        if( !Platform.IsMobile() )
        {
            return false;
        }

        if( !this.ShouldTick() )
        {
            return false;
        }

        if( this._scroller.IsOn() )
        {
            // While the vertical scrollbar is being dragged, the scroller's momentum is not
            // applied, so the two do not fight over _displayRow.
            if( this._vertScrollbar == null || !this._vertScrollbar.IsDragging() ) // Otherwise we take over dragging the scrollbar itself (for desktop)
            {
                this._scroller.Tick();
                // The scroller writes _displayRow directly, so the bar is told to re-read it and
                // keep its thumb in step.
                this._vertScrollbar?.UpdateFromRegisteredVariable(false); // 4.3.0
            }
        }

        // It returns true whenever the mobile scroller is ticked, even when nothing moved.
        return true;
    }

    internal override void Render()
    {
        if( !PrepareForRender() )
        {
            return;
        }

        var state = GetRenderState();

        if( this._drawMainButtonBg )
        {
            RenderNormalBack( state );
        }

        // Put this _after_ RenderNormalBack() so it overwrites anything else
        RenderBack( state );

        RenderText( state );

        // Tail-end call to cb
        if( this._extraRenderCB != null )
        {
            this._extraRenderCB( this, this._actualArea, state, this._extraRenderCBUserDataNum );
        }

        // Draw horizontal/vertical scrollbars
        if( this._vertScrollbar != null )
        {
            // Each bar draws with the crop set to the window, since the text pass cropped to
            // single lines.
            this.CropRenderAreaToWindow();

            this._vertScrollbar.RenderNoPrepare();

            this.RestoreAfterRenderAreaCrop();
        }

        if( this._horzScrollbar != null )
        {
            this.CropRenderAreaToWindow();

            this._horzScrollbar.RenderNoPrepare(); // 4.2.1

            this.RestoreAfterRenderAreaCrop();
        }

        this.RestoreAfterRender(); // 4.2.1
    }

    internal override void RenderText( Textures.State state )
    {
        if( this._lines == null ) // Text may not have been loaded into this editor
        {
            return;
        }

        UpdateTextFontColourAndScale();
        Font? f = _mwin._fonts.GetFont( this._fontNum );
        if( f == null )
        {
            return;
        }

        MWin.LayoutSettings ls = GetLayoutSettings()!;

        // Clip editor text
        bool wasCrop = this._mwin._graphics.IsCropOn(); // Actual Gfx crop state, not game logic crop state

        // These value don't change
        // Note, x pos is adjusted for line numbers below
        Dimension fd = this._actualArea;
        float xx = fd.X + _xMargin;
        float ww = fd.W - this._xMargin - _xMargin;
        // yy is the height of one line. Line positions are counted in rows of this height.
        float yy = f.GetLineHeight();

        // Add in fractional bit
        float fscrollOffset = -( _displayRow.Value - ( int ) _displayRow.Value );
        float hscrollOffset = this._displayCol.Value;

        int first_disp_line_num = this.GetFirstDisplayedRow();
        // One extra row is drawn so a partly scrolled row at the bottom is still shown.
        int last_disp_line_num = this.GetLastDisplayedRow() + 1; // Print one extra row; a partial row, part of a display pagination by fraction
        float active_bottom = _mainArea.Y + _mainArea.H;
        bool wasColour = false;
        float line_number_width = 35;
        ColourRGBA lineNumberColor = new ColourRGBA( 1f, 1f, 1f, 0.2f );

        for( int lineNum = first_disp_line_num; lineNum <= last_disp_line_num; lineNum++ )
        {
            // With row 3.25 and a line height of 16, line 4 lands at (4 - 3 - 0.25) * 16 = 12 px
            // below _mainArea.Y.
            float lineYy = ( lineNum - ( int ) this._displayRow.Value + fscrollOffset ) * yy + this._mainArea.Y;
            if( lineYy < 0f )
                continue;
            // Rows that would pass the bottom of the virtual window are skipped entirely, not
            // cropped.
            if( lineYy >= this._program._window.VirtualSize.H - yy ) // Partial row
                continue;

            // Optimisation, skip empty lines, but still calculate offset above - probably quite fast anyway
            if( lineNum >= this._lines.Length ) // Off bottom of list? If we try getting the next element we will crash
                continue;
            if( this._lines[ lineNum ] == null )
                continue;

            // Empty lines are skipped only when numbers are off, since a numbered empty line still
            // shows its number.
            if( !this._showLineNumbers && !this._lines[ lineNum ].Text.HasContent() )
                continue;

            float lineBottom = lineYy + yy;

            if( lineYy >= this._mainArea.Y && lineBottom <= active_bottom )
            {
                // All text visible on scren, so just add it all
                this.CropRenderAreaToArea( xx, lineYy, ww, yy ); // Leave floats in for accuracy
            }
            else
            {
                // Text partly offscreen, render it but block where it wouldn't be visible
                float block_yy = lineYy;
                if( block_yy < this._mainArea.Y )
                {
                    block_yy = this._mainArea.Y;
                }
                float block_hh = yy;
                if( lineBottom > active_bottom )
                {
                    // The crop height shrinks by the overhang. A 16 px line that sticks out 6 px
                    // is cropped to 10 px.
                    block_hh = block_hh - ( lineBottom - active_bottom ); // Get how many pixels over the botttom
                }
                this.CropRenderAreaToArea( xx, block_yy, ww, block_hh );
            }

            // Draw text
            f.PrepareForDrawingWithOrientation( 1 );

            // 4.2.3
            // Print line number
            if( this._showLineNumbers )
            {
                if( this._selection != null && lineNum >= this._selection.FirstLine && lineNum <= this._selection.LastLine )
                {
                    UpdateTextFontColour( f, Colour.Green );
                }
                else
                {
                    UpdateTextFontColour( f, lineNumberColor );
                }
                _mwin.RenderTextPart(
                    this._fontNum,
                    this._textAlign,
                    ls.PanelTextXMargin,
                    xx,
                    lineYy,
                    ww,
                    yy,
                    null,
                    new TextContainer( ( lineNum + 1 ) + ":" ),
                    this._window.IsActive(),
                    false,
                    false
                );
                // Text moves right by a fixed 35 px after a number. It is moved back at the end of
                // the loop so the next line starts at the base x.
                xx += line_number_width;
            }

            // Print line
            if( this._lines[ lineNum ].Colour != null ) // Take colour if not null
            {
                UpdateTextFontColour( f, this._lines[ lineNum ].Colour!.Value );
                wasColour = true;
            }
            else if( this._selection != null && lineNum >= this._selection.FirstLine && lineNum <= this._selection.LastLine )
            {
                UpdateTextFontColour( f, Colour.Green );
                wasColour = true;
            }
            else if( wasColour || this._showLineNumbers )
            {
                UpdateTextFontColour( f, null ); // Back to default, Colour.PanelText
                wasColour = false;
            }

            var textPart = this._lines[ lineNum ].Text;
            // If we have scrolled right, et us clip the text to start further in
            if( hscrollOffset >= 1 )
            {
                // The text is cut by whole characters at the horizontal position. If the offset
                // reaches the line length, nothing of the line is drawn.
                if( textPart.GetTextLengthOrZero() > hscrollOffset )
                {
                    textPart = new TextContainer( textPart.Text!.Substring( ( int ) hscrollOffset ) );
                }
                else
                {
                    textPart = null;
                }
            }
            if( textPart != null && textPart.HasContent() )
            {
                // If showLineNumbers, only print line content if the line has any
                if( !this._showLineNumbers || this._lines[ lineNum ].Text.HasContent() )
                {
                    _mwin.RenderTextPart(
                        this._fontNum,
                        this._textAlign,
                        ls.PanelTextXMargin,
                        xx,
                        lineYy,
                        ww,
                        yy,
                        null,
                        textPart,
                        this._window.IsActive(),
                        false,
                        false
                    );
                }
            }

            // Back to main x pos
            if( this._showLineNumbers )
            {
                xx -= line_number_width;
            }

            f.RestoreAfterDrawing();
        }

        if( wasColour )
        {
            UpdateTextFontColour( f, null ); // Back to default, Colour.PanelText
        }

        // Restore crop
        if( wasCrop )
        {
            CropRenderAreaToButton();
        }
        else
        {
            RestoreAfterRenderAreaCrop();
        }
    }

    internal override bool HandleMouseButtonPressed( sbyte button, bool down, byte fromMove, bool fromTapEnd )
    {
        SaveVerticalSBPos(); // 4.2.1

        // 4.2.1 Try slider first
        if( _vertScrollbar != null )
        {
            // While the bar is dragged it keeps every event, even when the pointer leaves its
            // area, so a drag is not lost.
            if( _vertScrollbar._dragging != 0 || _mwin.IsMouseViewportCursorInArea( this._vertScrollbar._actualArea ) )
            {
                bool vs_ret = this._vertScrollbar.HandleMouseButtonPressed( button, down, fromMove, fromTapEnd );

                // Update scroller if we used the mouse on the vertical scrollbar. (note: _displayRow is updated on mouse down but not up
                if( Platform.IsMobile() && this._scroller.IsOn() )
                {
                    // A tap on the scrollbar moves _displayRow, so the touch scroller is resynced
                    // to stop it jumping back.
                    this._scroller.SetYPos( this._displayRow.Value );
                }

                CheckIfVerticalSBPosChanged();
                return vs_ret;
            }
        }
        if( _horzScrollbar != null )
        {
            if( _horzScrollbar._dragging != 0 || _mwin.IsMouseViewportCursorInArea( _horzScrollbar._actualArea ) )
            {
                return this._horzScrollbar.HandleMouseButtonPressed( button, down, fromMove, fromTapEnd );
            }
        }

        // Editor Button
        if( !ShouldHandleMouseButtonPressed( button, down, fromMove ) )
        {
            // Any press the editor ignores also clears the selection.
            _selection = null;
            return false; // Let someone else handle
        }

        bool scrollerGotIt = false;
        if( Platform.IsMobile() && this._scroller.IsOn() && this._scroller.MouseButtonPressed( button, down, _mwin._mousePos, false, false, fromTapEnd ) )
        {
            if( !down )
            {
                // The scroller keeps the release from a touch scroll, so lifting the finger after
                // a scroll does not select a line.
                return true;
            }
            scrollerGotIt = true;
        }

        if( this.GetEditorNumLines() == 0 )
        {
            CheckIfVerticalSBPosChanged(); // 4.2.1
            return false; // Editors won't always have text in it (eg. the temporary path editor)
        }

        float rel_x = ( _mwin._viewportMousePos.X );
        float rel_y = ( _mwin._viewportMousePos.Y );

        // Limit editor to inside it
        bool wasMouseInside = true;
        if( rel_x < _mainArea.X || rel_x > _mainArea.X + _mainArea.W )
        {
            wasMouseInside = false;
        }
        if( rel_y < _mainArea.Y || rel_y > _mainArea.Y + _mainArea.H )
        {
            wasMouseInside = false;
        }

        // Don't do calculations if no visible lines
        float activeLine_origH = 0f;
        if( this._screenNumLines <= 0 )
        {
            wasMouseInside = false;
        }
        else if( wasMouseInside )
        {
            // The row height here is area height divided by visible rows, not the font line
            // height, so clicks line up with the rounded row count.
            activeLine_origH = _mainArea.H / this._screenNumLines; // So y is recalced below
            if( activeLine_origH <= 0 )
            {
                wasMouseInside = false;
            }
        }

        // When finger/mouse pointer leaves text buttton, we de-select
        // unless doing left mouse down on a slider/button move
        if( !wasMouseInside && ( button != ( int ) MWin.MouseButtonSpecial.MWIN_MB_LEFT || !down ) )
        {
            this._dragging = 0; // So when we enter in button again at a later time, we don't try to drag
            this._selection = null;
            CheckIfVerticalSBPosChanged(); // 4.2.1
            return false; // Button 0, just being deselect
        }

        if( this._dragging == 0 && this._allowSelection && activeLine_origH > 0 )
        {
            // With row 3, 10 px from the top and a 16 px row, the clicked line is 3. The
            // fractional row is included, so touch scrolling stays accurate.
            int clickedLineNum = ( int ) ( this._displayRow.Value + ( rel_y - _mainArea.Y ) / activeLine_origH );
            if( clickedLineNum < 0 )
            {
                return false;
            }
            if( clickedLineNum >= this.GetEditorNumLines() )
            {
                return false;
            }

            if( this._selection != null )
            {
                // Shift, or a release at the end of a tap, grows the selection out to the clicked
                // line. A click inside the range changes nothing.
                if( this._program.IsShiftPressed() || down == false ) // Just been deselected
                {
                    if( clickedLineNum < this._selection.FirstLine )
                    {
                        this._selection.FirstLine = clickedLineNum;
                    }
                    else if( clickedLineNum <= this._selection.LastLine )
                    {
                    }
                    else // >
                    {
                        this._selection.LastLine = clickedLineNum;
                    }
                }
                else // New click without shift pressed
                {
                    this._selection = new Selection( clickedLineNum );
                }
            }
            else
            {
                this._selection = new Selection( clickedLineNum );
            }

            if( down == false && scrollerGotIt )
            {
                // Once a tap ends in a selection, the scroller's momentum is dropped so the view
                // does not drift.
                this._scroller.Reset();
            }

            if( down )
            {
                this._dragging = 1;
                // The anchor line is kept so a drag can shrink back towards it and flip across it.
                this._draggingStartLine = clickedLineNum;
            }
        }
        else
        {
            this._dragging = 0;
            CheckIfVerticalSBPosChanged(); // 4.2.1

            // It returns true when a drag is already under way or selection is off, so the event
            // counts as handled.
            return true;
        }

        CheckIfVerticalSBPosChanged(); // 4.2.1

        return false;
    }

    internal override void HandleMouseButtonPressCanceled()
    {
        SaveVerticalSBPos(); // 4.2.1

        if( _vertScrollbar != null )
        {
            _vertScrollbar.HandleMouseButtonPressCanceled();
        }

        if( _horzScrollbar != null )
        {
            _horzScrollbar.HandleMouseButtonPressCanceled();
        }

        if( Platform.IsMobile() && this._scroller.IsOn() )  // Anything else should just get set to false in below code
        {
            this._scroller.MouseButtonPressed( ( sbyte ) MWin.MouseButtonSpecial.MWIN_MB_LEFT, false, _mwin._mousePos, true, false, false );
        }

        if( this._dragging != 0 )
        {
            // A cancelled drag drops its partial selection. A selection made earlier by tapping is
            // kept.
            this._selection = null;
            this._dragging = 0;
        }

        CheckIfVerticalSBPosChanged(); // 4.2.1
    }

    internal override bool HandleMouseMove()
    {
        if( !ShouldHandleMouseMove() )
        {
            return false;
        }

        SaveVerticalSBPos(); // 4.2.1

        // 4.2.1 Try slider first
        if( this._vertScrollbar != null )
        {
            // Use dragging, not IsInside, for async seeking
            if( this._vertScrollbar._dragging != 0 )
            {
                this._vertScrollbar.HandleMouseMove();
                CheckIfVerticalSBPosChanged(); // 4.2.1
                // After a scrollbar drag moves _displayRow, the layout and touch scroller are
                // refreshed.
                GetSidebarDimensions(); // 4.3.0 Fix (update leftside counter sidebar when uing scrollbar). Rendering
                                        // will happen in common code (as something changed)
                return true;
            }
        }
        if( this._horzScrollbar != null )
        {
            // Use dragging, not IsInside, for async seeking
            if( this._horzScrollbar._dragging != 0 )
            {
                this._horzScrollbar.HandleMouseMove();
                return true;
            }
        }

        bool wasMoved = false;
        if( Platform.IsMobile() && this._scroller.IsOn() )
        {
            // Mouse move
            if( this._scroller.MouseMoved( this._mwin._mousePos, ( sbyte ) MWin.MouseButtonSpecial.MWIN_MB_LEFT ) )
            {
                wasMoved = true;
            }

            // Yes, they were dragging, so handle it
            if( this._scroller.IsDragging() )
            {
                this._mwin.RenderNeeded();
                CheckIfVerticalSBPosChanged(); // 4.2.1
                return true;
            }
        }

        if( wasMoved )
        {
            this._mwin.RenderNeeded();
            CheckIfVerticalSBPosChanged(); // 4.2.1
            return true;
        }

        // Editor
        if( this._selection != null && this._dragging != 0 && this._screenNumLines > 0 )
        {
            // Recalc
            float line_height = _mainArea.H / this._screenNumLines;
            if( line_height > 0 )
            {
                float rel_y = _mwin._viewportMousePos.Y;
                int clickedLineNum = ( int ) ( this._displayRow.Value + ( rel_y - _mainArea.Y ) / line_height );
                if( clickedLineNum >= 0 && clickedLineNum < this.GetEditorNumLines() )
                {
                    if( clickedLineNum < this._selection.FirstLine ) // New starting line at top
                    {
                        this._selection.FirstLine = clickedLineNum;
                        // Dragging above the start makes the anchor the bottom end, so the range
                        // never crosses the anchor.
                        if( this._selection.LastLine > this._draggingStartLine )
                        {
                            this._selection.LastLine = this._draggingStartLine;
                        }
                    }
                    else if( clickedLineNum > this._selection.LastLine ) // new ending line at bottom
                    {
                        this._selection.LastLine = clickedLineNum;
                        if( this._selection.FirstLine < this._draggingStartLine )
                        {
                            this._selection.FirstLine = this._draggingStartLine;
                        }
                    }
                    else if( clickedLineNum < this._selection.LastLine && clickedLineNum >= this._draggingStartLine ) // Moved back
                    {
                        this._selection.LastLine = clickedLineNum;
                    }
                    else if( clickedLineNum > this._selection.FirstLine && clickedLineNum <= this._draggingStartLine ) // Moved back
                    {
                        this._selection.FirstLine = clickedLineNum;
                    }
                }
            }
        }

        CheckIfVerticalSBPosChanged(); // 4.2.1
        return false;
    }

    internal override bool KeepFocusOnMouseMove()
    {
        if( _vertScrollbar != null && _vertScrollbar.KeepFocusOnMouseMove() )
        {
            return true;
        }

        if( _horzScrollbar != null && _horzScrollbar.KeepFocusOnMouseMove() )
        {
            return true;
        }

        return false;
    }

    // 4.2.1
    internal override bool HandleMouseWheel( float linesToScroll )
    {
        if( !ShouldHandleMouseWheel() )
        {
            return false;
        }

        SaveVerticalSBPos(); // 4.2.1

        // If one of the scrollers wants it, give it to them
        if( this._vertScrollbar != null && this._vertScrollbar.HandleMouseWheel( linesToScroll ) )
        {
            CheckIfVerticalSBPosChanged(); // 4.2.1
            GetSidebarDimensions(); // 4.3.0 Fix (update leftside counter sidebar when uing scrollbar). Rendering
            // will happen in common code (as something changed)
            return true;
        }

        if( this._horzScrollbar != null && this._horzScrollbar.HandleMouseWheel( linesToScroll ) )
        {
            return true;
        }

        CheckIfVerticalSBPosChanged(); // 4.2.1

        // It always returns true, so the wheel is used up even when neither bar can scroll.
        return true;
    }

    internal override bool HandleKeyDown( Key key )
    {
        if( !ShouldHandleKeyDown() )
        {
            return false;
        }

        return false;
    }

    internal override bool ProcessControllerInput( MWin.ControllerInputData data )
    {
        return false;
    }

    public bool WantsScrollingInput( sbyte axis ) // E.g. for ' ' to page down
    {
        // Axis 1 is the vertical axis. Scrolling input is only wanted while a vertical bar exists.
        if( axis == 1 && this._vertScrollbar != null )
        {
            return true;
        }

        return false;
    }

    internal override void Activate()
    {
        base.Activate();

        if( _vertScrollbar != null )
        {
            _vertScrollbar.Activate();
        }

        if( _horzScrollbar != null )
        {
            _horzScrollbar.Activate();
        }
    }

    internal override void Deactivate()
    {
        if( _vertScrollbar != null )
        {
            _vertScrollbar.Deactivate();
        }

        if( _horzScrollbar != null )
        {
            _horzScrollbar.Deactivate();
        }

        // The scrollbars are deactivated before the base class, mirroring the order in Activate.
        base.Deactivate();
    }

    public void Destroy()
    {
        Free();

        this._setup = false;
    }

    public void Free()
    {
        this._lines = null;

        // Every Free forces a full garbage collection, which costs time and also runs from the
        // finalizer.
        System.GC.Collect();
    }
}

#nullable enable annotations
namespace Engine.GUI;

public partial class Editor : Button
{
    private Line[]? _lines;

    private float _xMargin;
    private float _yMargin;
    /// <summary>
    /// This is the text area in screen coordinates, after margins and any visible scrollbars are
    /// taken off.
    /// </summary>
    private Dimension _mainArea; // Main editor text area
    /// <summary>
    /// The count is rounded, so it can include a last line that is only partly visible.
    /// </summary>
    private int _screenNumLines; // How many whole lines fit in the main area
    private bool _showSideBar; // Do we want to show the selector always on the side?
    private bool _showBottomBar; // Do we want to show the bottom selector?
    private bool _allowSelection; // Left click to select text, else just scroll through the text
    /// <summary>
    /// This is null when nothing is selected. When set, FirstLine &lt;= LastLine, both counted from
    /// 0 as indexes into _lines.
    /// </summary>
    private Selection? _selection; // Selection index start.
    /// <summary>
    /// This is the line where a drag started. Drag selection grows away from it in either
    /// direction.
    /// </summary>
    private int _draggingStartLine; // This var keeps track of the starting point of drag selection.

    // Drawing settings
    private bool _drawMainButtonBg;

    private bool _showLineNumbers; // 4.2.3  If this is on then line numbers will be rendered before each line of text.

    // Scrollbars
    private Scroller? _scroller; // This is added to any _vertScrollbar, not as an alternative - only useful on mobile
    private HorzScrollbar? _horzScrollbar;
    private VertScrollbar? _vertScrollbar;

    /// <summary>
    /// The scrollbars and scroller hold these objects, so they must be changed through Value and
    /// never replaced.
    /// </summary>
    private FloatHolder  _displayRow = new FloatHolder( 0 );
    /// <summary>
    /// This is a character offset, not pixels. RenderText cuts this many characters off each line.
    /// </summary>
    private FloatHolder  _displayCol = new FloatHolder( 0 );
}

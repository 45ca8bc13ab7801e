/*
 * An on-screen log console that receives Log messages through a callback, word-wraps them to a box
 * width and draws the visible rows over the scene, with a bordered background and a scrollbar.
 * Incoming entries pass from LogMessageCallback to DoAddLog, which turns them into LogLine rows in
 * _logs, or parks them in _unprocessedLogs while no font or box width exists. On resize or
 * graphics creation, MoveLogsToUnProcessedLogs joins wrapped rows back into entries so
 * ProcessUnProcessedLogs can wrap them again for the new width. SetBoxSize computes the geometry
 * and line capacity only after SetupBgQuad has built the quad list. Render follows the newest rows
 * unless scrolling has paused it, and the input handlers move _firstShownLogNum.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace Engine
{
	public class LogsUI
	{
		/// <summary>
		/// When true, new entries are prefixed with their caller and " &gt; " before wrapping, so
		/// the prefix is counted in the wrapped width.
		/// </summary>
		public bool ShowCaller = true;
		public bool ControlUsingMouse;
		public bool ControlUsingKeys = true;
		/// <summary>
		/// A hidden console turns itself on when a message of Error level or higher arrives.
		/// </summary>
		public bool TurnOnIfErrorOccurs = true;

		readonly Program _program;

		Window _window;
		Graphics _graphics;

		Font _font;
		/// <summary>
		/// _useProgramMainFont makes GetFont return the program's main font; _manageFontGraphics
		/// means this class built _font itself and so creates and destroys its graphics on the
		/// program's content events.
		/// </summary>
		bool _useProgramMainFont;
		bool _manageFontGraphics;

		SpriteBatch _spriteBatch;

		Vector2 _origin;
		/// <summary>
		/// _scale is the per-platform base scale chosen in SetupBgQuad; _textScale is the value
		/// actually used for measuring and drawing text, with window ratios applied when not
		/// screen-independent.
		/// </summary>
		Vector2 _scale;
		Vector2 _textScale;

		readonly Color[] _colours;
		readonly Color[] _noteColours;

		/// <summary>
		/// Holds six quads: 0 the background, 1 to 4 the top, left, bottom and right borders, and 5
		/// the scrollbar thumb. It is null until graphics exist, and SetBoxSize skips all layout
		/// while it is null.
		/// </summary>
		QuadList _bgQuadList;
		/// <summary>
		/// The full scrollbar track, down the left edge of the box; UpdateScrollbar fits quad 5
		/// inside it.
		/// </summary>
		Dimension _bgQuadListSbArea;

		/// <summary>
		/// Box size in the units taken by the window's GetFullVirtualWidth and
		/// GetFullVirtualHeight; the bools anchor it to the right or bottom, and the Add values
		/// offset it.
		/// </summary>
		float _boxW;
		float _boxH;
		bool _boxAtBottom;
		bool _boxAtRight;
		float _boxXAdd;
		float _boxYAdd;

		/// <summary>
		/// _boxArea is the text area in virtual units; _boxAreaRatioed is the same area multiplied
		/// by the window ratio, used for wrap width, line count and pointer hit tests.
		/// </summary>
		Dimension _boxArea;
		Dimension _boxAreaRatioed;
		/// <summary>
		/// The text area's bottom edge, moved up by one line height. A row is drawn only while its
		/// top lies above this value.
		/// </summary>
		float _boxDrawY2;

		readonly float _opacity;
		float _scaleMult;
		readonly bool _scaleIndependentOfScreen;
		readonly float _sbWidth = 3.0f;

		bool _shown;
		/// <summary>
		/// True while the user has scrolled away from the end; Render then keeps _firstShownLogNum
		/// instead of following new rows.
		/// </summary>
		bool _paused;
		float _lineHeight;
		/// <summary>
		/// The text area height divided by the line height; it stays zero until a font and box
		/// exist, and Render draws nothing while it is zero.
		/// </summary>
		int _maxLinesToDraw;

		/// <summary>
		/// Index in _logs of the top visible row.
		/// </summary>
		int _firstShownLogNum;
		readonly List<LogLine> _logs;
		List<Log.LogEntry> _unprocessedLogs;

		/// <summary>
		/// Cap applied separately to the _logs rows and the _unprocessedLogs entries after each
		/// message; the oldest are removed first.
		/// </summary>
		const int _maxLogsToKeep = 1000;

		readonly Key _showKey = Key.OemTilde;
		readonly Key _scrollDownKey = Key.OemCloseBrackets;
		readonly Key _scrollUpKey = Key.OemOpenBrackets;
		readonly Key _insertTextKey = Key.OemQuotes;
		readonly Key _clearKey = Key.OemPipe;
		/// <summary>
		/// Set through CanUseKeys; gates only the insert, clear and scroll keys, never the show
		/// key.
		/// </summary>
		bool _canUseKeys = true;

		bool _touchPressed;
		Vector2 _lastTouchPos;
		/// <summary>
		/// Records whether the current touch drag scrolled, so that lifting the finger outside the
		/// box does not hide the console.
		/// </summary>
		bool _scrolled;

		/// <summary>
		/// Last x axis value that triggered a jump to the start or end; a later jump must pass this
		/// value.
		/// </summary>
		float _lastXAxisValue;
		float _lastYAxisValue;

		public LogsUI(Program program)
		{
			_program = program;
			_window = _program._window;
			_graphics = _program._graphics;

			_logs = new List<LogLine>();
			_unprocessedLogs = new List<Log.LogEntry>();
			// The finalizer removes this subscription and the program event handlers.
			Log.LogMessageCallback += LogMessageCallback;

			if (Platform.IsDesktop())
			{
				_scaleIndependentOfScreen = true;
			}
			else
			{
				/// That looks too big on Android
				_scaleIndependentOfScreen = false;
			}
			_scaleMult = 1;
			
			_opacity = 0.75f;

			_origin = Vector2.Zero;
			_scale = new Vector2(0.5f, 0.5f);

			if (Platform.IsDesktop())
			{
				_boxW = 250;
				_boxH = 475;
				_boxAtRight = false;
				_boxAtBottom = false;
			}
			else
			{
				if (Platform.IsTablet())
				{
					_boxW = 500;
					_boxH = 400;
					_boxAtRight = false;
					_boxAtBottom = false;
				}
				else
				{
					_boxW = 640;
					_boxH = 400;
					_boxAtRight = false;
					_boxAtBottom = false;
				}
			}

			// Indexed by (int)Log.Level and (int)Log.NoteType.
			_colours = new Color[7];
			_colours[(int)Log.Level.Trace] = TraceColour().ToColor();
			_colours[(int)Log.Level.Debug] = DebugColour().ToColor();
			_colours[(int)Log.Level.Info] = InfoColour().ToColor();
			_colours[(int)Log.Level.Warning] = WarningColour().ToColor();
			_colours[(int)Log.Level.Error] = ErrorColour().ToColor();
			_colours[(int)Log.Level.Fatal] = FatalColour().ToColor();

			_noteColours = new Color[5];
			_noteColours[(int)Log.NoteType.Normal] = NoteNormalColour().ToColor();
			_noteColours[(int)Log.NoteType.Bad] = NoteBadColour().ToColor();
			_noteColours[(int)Log.NoteType.Standout] = NoteStandoutColour().ToColor();
			_noteColours[(int)Log.NoteType.Alt] = NoteAltColour().ToColor();

			// Only the level colours are scaled, by the opacity plus 0.2 capped at 1, so 0.75
			// gives 0.95; the note colours stay at full strength.
			for (int i = 0; i < _colours.Length; i++)
			{
				float mult = _opacity + 0.2f;
				if (mult > 1) { mult = 1; }
				_colours[i] *= mult;
			}

			_program.WindowSizeChangedEvents += WindowSizeChanged;

			_program.LoadContentEvents += CreateGraphics;
			_program.UnloadContentEvents += DestroyGraphics;

			// SetBoxSize returns early here because no quad list exists yet; the layout is built
			// later by CreateGraphics.
			UseProgramMainFont();
		}

		~LogsUI()
		{
			if (_program != null)
			{
				_program.WindowSizeChangedEvents -= WindowSizeChanged;
				_program.LoadContentEvents -= CreateGraphics;
				_program.UnloadContentEvents -= DestroyGraphics;
			}

			Log.LogMessageCallback -= LogMessageCallback;
		}

		public void UpdateWindowAndGraphics()
		{
			_window = _program.GetWindow();
			_graphics = _program.GetGraphics();
		}

		public void UseProgramMainFont()
		{
			_useProgramMainFont = true;
			_font = null;
			_manageFontGraphics = false;
			SetBoxSize();
		}

		public void UseFixedFont()
		{
			// Creates a font owned by this console; the 0.5 multiplier rebuilds the quads straight
			// away when they already exist.
			UseFont(new Font.Details("Graphics/Fixed") {
				SizeMultiplier = new Vector2(0.1f, 0.1f),
				PosAdjust = new Vector2(0, 0),
				LetterSpacing = 0,
				LineSpacingMultiplier = 1,
			});
			SetTextScaleMultiplier(0.5f);
			SetBoxSize();
		}

		public void UseFont(Font font)
		{
			_font = font;
			_manageFontGraphics = false;
			_useProgramMainFont = false;
			SetBoxSize();
		}

		/// <summary>
		/// Graphics are created now if the device is ready, otherwise on the next CreateGraphics
		/// call.
		/// </summary>
		public void UseFont(Font.Details details)
		{
			_font = new Font(_program, details);
			if (_graphics.IsGraphicsDeviceReady())
			{
				_font.CreateGraphicsIfNeeded();
			}
			_manageFontGraphics = true;
			_useProgramMainFont = false;
			SetBoxSize();
		}

		/// <summary>
		/// The value reaches _scale only through SetupBgQuad. Without a quad list it waits until
		/// CreateGraphics, and rows that are already wrapped keep their wrapping until the next
		/// WindowSizeChanged.
		/// </summary>
		public void SetTextScaleMultiplier(float mult)
		{
			_scaleMult = mult;
			if (_bgQuadList != null)
			{
				SetupBgQuad();
			}
		}

		public void Show()
		{
			_shown = true;
			UpdateScrollbar();
		}

		public void Hide()
		{
			_shown = false;
		}

		public bool IsShown()
		{
			return _shown;
		}

		public void ToggleShow()
		{
			if (_shown)
			{ 
				Hide();
			}
			else
			{
				Show();
			}
		}

		/// This adds a log.  If you use a number that there's not a log for, it will add empty logs before it.
		public void SetLogText(int logNum, string message)
		{
			// Padding rows are Info with no message and WrappedState 0. A negative logNum skips
			// this loop and then throws from the list indexer. The text is stored as given,
			// without wrapping.
			while (_logs.Count <= logNum)
			{
				_logs.Add(new LogLine()
				{
					Level = Log.Level.Info,
				});
			}
			_logs[logNum].Message = message;
		}

		public int GetNumLogs()
		{
			if (_logs == null)
			{
				return 0;
			}
			return _logs.Count;
		}

		public LogLine GetLog(int num)
		{
			if (num < 0 || num >= _logs.Count)
			{
				return null;
			}
			return _logs[num];
		}

		public void RemoveAllLogs()
		{
			_logs.Clear();
			_firstShownLogNum = 0;
			UpdateScrollbar();
		}

		public void Clear()
		{
			// Sends ten single-space debug messages through Log before the list is emptied and the
			// view is reset to the top.
			for (int i = 0; i < 10; i++)
			{
				Log.DebugShort(" ");
			}
			_logs.Clear();
			_firstShownLogNum = 0;
			UpdateScrollbar();
		}

		public void CanUseKeys(bool canUseKeys)
		{
			_canUseKeys = canUseKeys;
		}

		void WindowSizeChanged()
		{
			// The quads are rebuilt first so that _boxAreaRatioed holds the new width before the
			// rows are joined and wrapped again below.
			if (_bgQuadList != null)
			{
				_bgQuadList = null;
				SetupBgQuad();
			}

			{
				MoveLogsToUnProcessedLogs();
				ProcessUnProcessedLogs();
				UpdateScrollbar();
			}
		}

		/// <summary>
		/// Returns false if the SpriteBatch cannot be created, leaving the quads unbuilt so Render
		/// and SetBoxSize do nothing.
		/// </summary>
		bool CreateGraphics()
		{
			if (_font != null)
			{
				if (_manageFontGraphics)
				{
					_font.CreateGraphicsIfNeeded();
				}
			}

			try
			{
				_spriteBatch = new SpriteBatch(_program.GraphicsDevice);
			}
			catch (Exception e)
			{
				Log.Exception(e);
				return false;
			}

			SetupBgQuad();

			// Runs after SetupBgQuad so the non-null quad list is rebuilt and any entries queued
			// before a font existed are wrapped now.
			WindowSizeChanged();

			return true;
		}

		public void SetupBgQuad()
		{
			// Each platform has its own base scale, times _scaleMult; for example a phone in
			// portrait with multiplier 0.5 gets (0.20, 0.125).
			if (Platform.IsDesktop())
			{
				_scale = new Vector2(0.30f * _scaleMult, 0.30f * _scaleMult);
			}
			else
			{
				if (Platform.IsTablet())
				{
					_scale = new Vector2(0.25f * _scaleMult, 0.25f * _scaleMult);
				}
				else
				{
					if (_program.IsOrientationPortraitOrPortraitUpsideDown())
					{
						_scale = new Vector2(0.40f * _scaleMult, 0.25f * _scaleMult);
					}
					else
					{
						_scale = new Vector2(0.30f * _scaleMult, 0.40f * _scaleMult);
					}
				}
			}

			_textScale = _scale;
			// On screen-dependent platforms the text scale also follows the window ratio and its
			// widescreen and narrowscreen text factors.
			if (!_scaleIndependentOfScreen)
			{
				_textScale *= _window._ratio;
				_textScale.X *= _window._xWidescreenRatioForTexts;
				_textScale.Y *= _window._yNarrowscreenRatioForGUI;
			}

			_bgQuadList = new QuadList(_program, QuadList.Type.PosCol, 6);
			// Runs before the colours are set; it positions all six quads and derives the line
			// height from the _textScale set above.
			SetBoxSize();
			_bgQuadList.SetQuadColour(0, new ColourRGBA(Colour.Black, _opacity));
			for (int i = 1; i < 5; i++)
			{
				_bgQuadList.SetQuadColour(i, new ColourRGBA(Colour.JudgeGray, _opacity));
			}
			_bgQuadList.SetQuadColour(5, new ColourRGBA(Colour.DonkeyBrown.Darken(0.0f), _opacity));
		}

		void DestroyGraphics()
		{
			if (_font != null)
			{
				if (_manageFontGraphics)
				{
					_font.DestroyGraphics();
				}
			}

			_bgQuadList = null;

			_spriteBatch = null;
		}

		/// <summary>
		/// Null arguments keep the current values. Values are stored even while the quad list is
		/// null and are applied when SetupBgQuad later calls this again.
		/// </summary>
		public void SetBoxSize(float? w = null,
								float? h = null,
								bool? atRight = null,
								bool? atBottom = null,
								float? xAdd = null,
								float? yAdd = null)
		{
			if (w != null)
			{
				_boxW = (float)w;
			}
			if (h != null)
			{
				_boxH = (float)h;
			}
			if (atRight != null)
			{
				_boxAtRight = (bool)atRight;
			}
			if (atBottom != null)
			{
				_boxAtBottom = (bool)atBottom;
			}
			if (xAdd != null)
			{
				_boxXAdd = (float)xAdd;
			}
			if (yAdd != null)
			{
				_boxYAdd = (float)yAdd;
			}
			if (_bgQuadList == null)
			{
				return;
			}

			float sw = _window.GetFullVirtualWidth(_boxW);
			float sh = _window.GetFullVirtualHeight(_boxH);

			// The margin, border thickness (3) and gap (4) are multiplied by the inverse ratio, so
			// they stay the same size in window units at any scale.
			float x2 = 6 * _window._ratioInv.X;
			float y2 = 8 * _window._ratioInv.Y;

			float startX = x2;
			float startY = y2;

			float boundarySize = 3 * _window._ratioInv.X;
			float boundarySizeH = 3 * _window._ratioInv.Y;
			float spaceBoundary = 4 * _window._ratioInv.X;
			float spaceBoundaryH = 4 * _window._ratioInv.Y;

			float sbWidth = _sbWidth * _window._ratioInv.X;

			float x = startX;
			float y = startY;
			// The outer rectangle is shrunk by border, gap and margin; with an inverse ratio of 1,
			// sw loses 13 and sh loses 15.
			sw -= boundarySize + spaceBoundary + x2;
			sh -= boundarySizeH + spaceBoundaryH + y2;
			if (_boxAtRight)
			{
				x = _window.VirtualSize.W - x2 - sw;
			}
			if (_boxAtBottom)
			{
				y = _window.VirtualSize.H - y2 - sh;
			}
			x += _boxXAdd;
			y += _boxYAdd;

			// The text area is inset by border and gap on both sides, plus the scrollbar width on
			// the left. With an inverse ratio of 1 and no offsets it starts at x 16 and is sw - 17
			// wide.
			_boxArea = new Dimension(x + boundarySize + spaceBoundary + sbWidth, y + boundarySizeH + spaceBoundaryH,
				sw - boundarySize - boundarySize - spaceBoundary - spaceBoundary - sbWidth, sh - boundarySizeH - boundarySizeH - spaceBoundaryH - spaceBoundaryH);
			_boxAreaRatioed = new Dimension(_boxArea.X * _window._ratio.X, _boxArea.Y * _window._ratio.Y,
				_boxArea.W * _window._ratio.X, _boxArea.H * _window._ratio.Y);
			_boxDrawY2 = _boxAreaRatioed.Y2;

			_bgQuadList.SetQuadPositionRatioed(0, new Dimension(x, y, sw, sh));
			_bgQuadList.SetQuadPositionRatioed(1, new Dimension(x, y, sw, boundarySizeH));
			_bgQuadList.SetQuadPositionRatioed(2, new Dimension(x, y + boundarySizeH, boundarySize, sh - boundarySizeH - boundarySizeH));
			_bgQuadList.SetQuadPositionRatioed(3, new Dimension(x, y + sh - boundarySizeH, sw, boundarySizeH));
			_bgQuadList.SetQuadPositionRatioed(4, new Dimension(x + sw - boundarySize, y + boundarySizeH, boundarySize, sh - boundarySizeH - boundarySizeH));

			_bgQuadListSbArea = new Dimension(x, y, sbWidth, sh);
			_bgQuadList.SetQuadPositionRatioed(5, _bgQuadListSbArea);

			Font theFont = GetFont();
			if (theFont != null)
			{
				// For example a pure font height of 40 with text scale Y 0.3 gives 12-unit lines,
				// and a 300-high area gives 25 lines.
				float theFontHeight = theFont.GetFontHeightPure();
				if (_textScale.Y > 0)
				{
					///Unscaled font height used
					_lineHeight = theFontHeight * _textScale.Y;
					_maxLinesToDraw = (int)(_boxAreaRatioed.H / _lineHeight);
					_boxDrawY2 = _boxDrawY2 - _lineHeight;
				}
			}
		}

		void LogMessageCallback(Log.LogEntry log)
		{
			// Levels are compared through their integer values, so every level from Error upward
			// counts.
			if (!_shown && TurnOnIfErrorOccurs && ((int)log.Level >= (int)Log.Level.Error))
			{
				_shown = true;
			}

			// The scroll position is saved before adding, so that a paused view can be moved back
			// by the number of rows trimmed below.
			int offset = _firstShownLogNum;
			int logsRemoved = 0;
			if (log.Message != null && log.Message.Contains("\n"))
			{
				// Each line becomes its own entry with the same caller, level, time and note type;
				// a trailing carriage return is removed from each.
				string[] messages = log.Message.Split('\n');
				foreach (var message in messages)
				{
					Log.LogEntry log2 = new Log.LogEntry()
					{
						Caller = log.Caller,
						Level = log.Level,
						Time = log.Time,
						NoteType = log.NoteType,
					};
					if (message.EndsWith("\r"))
					{
						log2.Message = message.TrimEnd('\r');
					}
					else
					{
						log2.Message = message;
					}
					DoAddLog(log2);
				}
			}
			else
			{
				DoAddLog(log);
			}

			while (_logs.Count > _maxLogsToKeep)
			{
				_logs.RemoveAt(0);
				logsRemoved++;
			}
			while (_unprocessedLogs.Count > _maxLogsToKeep)
			{
				_unprocessedLogs.RemoveAt(0);
			}

			// Keeps the same rows on screen while paused: at 500 with 3 rows trimmed it becomes
			// 497, clamped to the list.
			if (_paused)
			{
				_firstShownLogNum = offset - logsRemoved;
				if (_firstShownLogNum >= _logs.Count)
				{
					_firstShownLogNum = _logs.Count - 1;
				}
				if (_firstShownLogNum < 0)
				{
					_firstShownLogNum = 0;
				}
			}

			UpdateScrollbar();
		}

		/// <summary>
		/// Returns false only for an empty message, or when a queue flush finds no font or width.
		/// When called from outside, a missing font or zero width queues the entry and still
		/// returns true. Otherwise the queue is flushed first, so older entries are wrapped before
		/// this one.
		/// </summary>
		bool DoAddLog(Log.LogEntry log, bool processingLogs = false)
		{
			if (log.Message.IsEmpty())
			{
				return false;
			}

			Font theFont = GetFont();
			if (theFont == null || _boxAreaRatioed.W <= 0)
			{
				if (processingLogs)
				{
					return false;
				}
				else
				{
					_unprocessedLogs.Add(log);
					return true;
				}
			}
			else
			{
				if (!processingLogs)
				{
					ProcessUnProcessedLogs();
				}
			}

			string msg;
			if ((ShowCaller) && log.Caller.HasContent())
			{
				msg = log.Caller + " > " + log.Message;
			}
			else
			{
				msg = log.Message;
			}

			if (theFont != null && theFont.StringContainsCharactersToBeSwapped(msg))
			{
				msg = theFont.ReplaceUnsupporterCharactersInString(msg);
			}

			// Row states: 0 fits on one row, 1 is the first wrapped row, 2 a middle row, 3 the
			// last row.
			byte wrapped = 1;
			while (msg != null)
			{
				float width;
				try
				{
					// A measuring exception counts as width 0, which is taken as fitting, so the
					// text becomes one row.
					width = (theFont.GetStringWidth(msg) * _textScale.X);
				}
				catch (Exception)
				{
					width = 0;
				}
				if ((width > 0) && (width >= _boxAreaRatioed.W))
				{
					// The split point is estimated in proportion to width: width 400 in a 300-wide
					// box with 80 characters gives split 60. The search then looks back from index
					// 59 for a space to break at.
					float ratio = _boxAreaRatioed.W / width;
					int split = (int)(msg.Length * ratio);
					if (split > 0)
					{
						int loc = -1;
						if (split > 1)
						{
							for (int i = split - 1; i >= 0; i--)
							{
								if (msg[i] == ' ')
								{
									loc = i;
									break;
								}
							}
						}

						int origSplit = split;
						if (loc > 0)
						{
							split = loc;
						}
						string theMsg = msg.Substring(0, split).TrimEnd(' ');
						// If the prefix before the space is only blanks, the proportional split is
						// used; if that is blank too, the rest of the message is dropped.
						if (!theMsg.HasContent())
						{
							if (origSplit > split)
							{
								split = origSplit;
								theMsg = msg.Substring(0, split).TrimEnd(' ');
								if (!theMsg.HasContent())
								{
									break;
								}
							}
							else
							{
								break;
							}
						}

						LogLine logLine = new LogLine()
						{
							Level = log.Level,
							NoteType = log.NoteType,
							Message = theMsg,
							WrappedState = wrapped,
						};
						_logs.Add(logLine);

						if (wrapped == 1)
						{
							wrapped = 2;
						}

						if ((msg.Length == 0) || ((msg.Length == 1) && (msg[0] == ' ')))
						{
							break;
						}
						// Each continuation row starts with three spaces, and these count toward
						// the next measurement.
						msg = "   " + msg.Substring(split).TrimStart(' ');
					}
					else
					{
						// A split of 0 means the box is narrower than one character's share of the
						// width, and the rest of the text is dropped.
						msg = null;
					}
				}
				else
				{
					// Text that fits is state 0 if it was never wrapped, and otherwise state 3,
					// marking the final piece.
					if (wrapped == 1)
					{
						wrapped = 0;
					}
					else
					{
						wrapped = 3;
					}

					LogLine logLine = new LogLine()
					{
						Level = log.Level,
						NoteType = log.NoteType,
						Message = msg,
						WrappedState = wrapped,
					};
					_logs.Add(logLine);

					break;
				}
			}

			return true;
		}

		void ProcessUnProcessedLogs()
		{
			if (_unprocessedLogs.Count == 0) { return; }
			// processingLogs true stops DoAddLog from queueing the entry again or flushing this
			// list while the loop iterates over it.
			for (int i = 0; i < _unprocessedLogs.Count; i++)
			{
				// Skips empty entries. Stops at the first entry that cannot be wrapped yet and
				// keeps it and the entries after it queued for the next pass.
				if (!DoAddLog(_unprocessedLogs[i], true))
				{
					if (_unprocessedLogs[i].Message.IsEmpty()) { continue; }
					_unprocessedLogs.RemoveRange(0, i);
					return;
				}
			}
			_unprocessedLogs.Clear();
		}

		/// <summary>
		/// Joins rows back into one entry per message so that the caller can wrap them again. A row
		/// of state 1 or 2 keeps adding to the message until it reaches a row of state 3, the last
		/// row, or a row followed by state 0 or 1. Rebuilt entries keep only Level and Message, so
		/// note colours are lost and the caller prefix stays in the text. The three-space
		/// continuation prefix stays as well, so "hello" plus "   world" becomes "hello   world".
		/// </summary>
		void MoveLogsToUnProcessedLogs()
		{
			if (_logs.Count == 0) { return; }

			List<Log.LogEntry> oldUnProcessedLogs = new List<Log.LogEntry>();
			if (_unprocessedLogs.Count > 0)
			{
				foreach (var unprocessedLog in _unprocessedLogs)
				{
					oldUnProcessedLogs.Add(unprocessedLog);
				}
				_unprocessedLogs.Clear();
			}

			string combinedMsg = null;
			for (int i = 0; i < _logs.Count; i++)
			{
				LogLine log = _logs[i];
				if (log.WrappedState == 0)
				{
					_unprocessedLogs.Add(new Log.LogEntry()
					{ 
						Level = log.Level,
						Message = log.Message,
					});
					combinedMsg = null;
					continue;
				}

				if (i == _logs.Count - 1 || _logs[i + 1].WrappedState <= 1 || _logs[i].WrappedState == 3)
				{
					combinedMsg += log.Message;
					_unprocessedLogs.Add(new Log.LogEntry()
					{ 
						Level = log.Level,
						Message = combinedMsg,
					});
					combinedMsg = null;
				}
				else
				{
					combinedMsg += log.Message;
				}
			}

			// Entries that were already queued go after the rebuilt ones, keeping them in arrival
			// order.
			if (oldUnProcessedLogs.Count > 0)
			{
				foreach (var unProcessedLog in oldUnProcessedLogs)
				{
					_unprocessedLogs.Add(unProcessedLog);
				}
				oldUnProcessedLogs.Clear();
			}

			_logs.Clear();
		}

		/// May return null
		public Font GetFont()
		{
			if (_useProgramMainFont)
			{
				if (_program._mainFont == null)
				{
					return null;
				}
				return _program._mainFont;
			}
			else
			{
				return _font;
			}
		}

		/// May return null
		public Font GetFontIfDifferentThanMainFont()
		{
			// Returns null when the main font is in use; when a custom font is selected but
			// missing, it logs an error and also returns null.
			if (_useProgramMainFont)
			{
				return null;
			}

			if (_font == null)
			{
				Log.Error("Font does not exist.");
			}                                  
			return _font;
		}

		/// <summary>
		/// Draws nothing unless the console is shown, has a positive line capacity, a live
		/// SpriteBatch and a font.
		/// </summary>
		public void Render()
		{
			if (!_shown) { return; }
			if (_maxLinesToDraw <= 0) { return; }

			if (_spriteBatch == null || _spriteBatch.IsDisposed)
			{
				return;
			}

			Font theFont = GetFont();
			if (theFont == null)
			{
				return;
			}

			Viewport? oldViewport = null;
			// The full-screen viewport is used while drawing, and the previous viewport is
			// restored at the end.
			if (!_program._graphics.IsViewportFullScreen())
			{
				oldViewport = _graphics.GetCurrentViewportCopy();
				_program._graphics.SetViewportFullScreen();
			}

			if (_bgQuadList != null)
			{
				// The 2D state and lighting are restored only if these calls changed them.
				bool changed2D = _graphics.PrepareFor2DIfNeeded();
				bool turnedOffLighting = _graphics.TurnOffLightingIfNeeded();

				_graphics.BeginRendering(false, false);

				_bgQuadList.Render();

				_graphics.EndRendering();

				if (changed2D)
				{
					_graphics.RestoreAfter2D();
				}
				if (turnedOffLighting)
				{
					_graphics.TurnOnLighting();
				}
			}

			_spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null);

			float offset = 0;

			// Follows the newest rows: 40 rows with 25 lines gives a first row of 15. Here the
			// start row can only move forward, and the scrollbar is updated when it moves.
			if (!_paused)
			{
				int origFirstShownLogNum = _firstShownLogNum;
				_firstShownLogNum = 0;
				if (_logs.Count > _maxLinesToDraw)
				{
					_firstShownLogNum = _logs.Count  - _maxLinesToDraw;
				}

				if (_firstShownLogNum < origFirstShownLogNum)
				{
					_firstShownLogNum = origFirstShownLogNum;
				}
				else if (_firstShownLogNum != origFirstShownLogNum)
				{
					UpdateScrollbar();
				}
			}

			float lastOffset = theFont.GetFontHeightPure() * _textScale.Y;
			for (int i = _firstShownLogNum; i < _logs.Count; i++)
			{
				LogLine log = _logs[i];
				if (log == null) { break; }
				Vector2 loc = new Vector2(_boxArea.X * _window._ratio.X, _boxArea.Y * _window._ratio.Y + offset);
				// Rows are drawn one line height apart; once a row would begin at or below
				// _boxDrawY2, i is set to the count to end the loop.
				if (loc.Y < _boxDrawY2)
				{
					// NoteType 0 uses the level colour; any other note type uses its note colour.
					if ((int)log.NoteType == 0)
					{
						theFont.DrawString(_spriteBatch, log.Message, loc, _colours[(int)log.Level], _textScale);
					}
					else
					{
						theFont.DrawString(_spriteBatch, log.Message, loc, _noteColours[(int)log.NoteType], _textScale);
					}
					offset += lastOffset;
				}
				else
				{
					i = _logs.Count;
				}
			}

			_spriteBatch.End();

			if (oldViewport != null)
			{
				_program._graphics.SetViewportToViewportStruct((Viewport)oldViewport);
			}
		}

		/// <summary>
		/// Returns true when the event is consumed.
		/// </summary>
		public bool ProcessInput(in Input.InputEvent e)
		{
			switch (e.Type)
			{
				case Input.InputEventType.KeyDown:
				{
					if (e.Key == _showKey)
					{
						_shown = !_shown;
						if (_shown)
						{
							UpdateScrollbar();
						}
						return true;
					}

					if (ControlUsingKeys && _canUseKeys)
					{
						if (e.Key == _insertTextKey)
						{
							Log.DebugShort(" " + DateTime.Now.ToString("HH:mm:ss.f") + "  ####################");
							return true;
						}

						if (e.Key == _clearKey)
						{
							Clear();
							Show();
							return true;
						}

						if (_shown)
						{
							if (e.Key == _scrollDownKey)
							{
								ScrollText(_maxLinesToDraw);
								return true;
							}

							if (e.Key == _scrollUpKey)
							{
								ScrollText(-_maxLinesToDraw);
								return true;
							}
						}
					}
					break;
				}
				case Input.InputEventType.KeyUp:
				{
					// Releases of the keys handled on KeyDown are consumed as well.
					if (e.Key == _showKey)
					{
						return true;
					}

					if (ControlUsingKeys && _canUseKeys)
					{
						if (e.Key == _insertTextKey)
						{
							return true;
						}

						if (e.Key == _clearKey)
						{
							return true;
						}

						if (_shown)
						{
							if (e.Key == _scrollDownKey)
							{
								return true;
							}

							if (e.Key == _scrollUpKey)
							{
								return true;
							}
						}
					}
					break;
				}
				case Input.InputEventType.MouseButtonPressed:
				{
					if (ControlUsingMouse && _shown)
					{
						if (e.ButtonOrFingerNumber == 0)
						{
							if (_program.IsCursorInsideAreaWindowCoords(in _boxAreaRatioed))
							{
								// The press is consumed even when PressedOrRepeat is true, but
								// pause is toggled only when it is false.
								if (!e.PressedOrRepeat)
								{
									_paused = !_paused;
								}
								return true;
							}
						}
					}
					break;
				}
				case Input.InputEventType.MouseWheel:
				{
					if (ControlUsingMouse && _shown)
					{
						if (_program.IsCursorInsideAreaWindowCoords(in _boxAreaRatioed))
						{
							// A wheel amount of 1 with 24 lines scrolls up by 6 rows; the result
							// is truncated toward zero.
							ScrollText((int)(e.WheelAmount * _maxLinesToDraw * -0.25f));
							return true;
						}
					}
					break;
				}
				case Input.InputEventType.TouchPressed:
				{
					_scrolled = false;
					if (_shown)
					{
						if (_boxAreaRatioed.ContainsPoint(e.Pos))
						{
							_touchPressed = true;
							_lastTouchPos = e.Pos;
							return true;
						}
					}
					break;
				}
				case Input.InputEventType.TouchMoved:
				{
					if (_shown)
					{
						if (_touchPressed)
						{
							// A movement of 2 units or less scrolls nothing, but the last position
							// is still updated. A 20-unit drag with 25 lines scrolls up by 5 rows.
							if (System.Math.Abs(e.Pos.Y - _lastTouchPos.Y) > 2)
							{
								ScrollText((int)((e.Pos.Y - _lastTouchPos.Y) * _maxLinesToDraw * -0.01f));
								_scrolled = true;
							}
							_lastTouchPos = e.Pos;
							return true;
						}
					}
					break;
				}
				case Input.InputEventType.TouchTapEnded:
				case Input.InputEventType.TouchMoveEnded:
				{
					_touchPressed = false;
					if (_shown)
					{
						// A tap that ends outside the box, with no scroll, hides the console.
						if (_boxAreaRatioed.ContainsPoint(e.Pos))
						{
							return true;
						}
						///We need this or otherwise the text scroll will close the console when you've tapped and scrolled
						if (_scrolled)
						{
							return true;
						}
						_shown = false;
						return true;
					}
					break;
				}
			}

			return false;
		}

		/// <summary>
		/// Releasing the button (false) toggles the console. An x axis past ±0.5 jumps to the start
		/// or the end. A y axis outside the ±0.1 dead zone scrolls -y × 10 rows, so 0.35 scrolls up
		/// by 3.
		/// </summary>
		public void HandleControllerInput(bool? buttonDown = null,
										  float? xAxis = null,
										  float? yAxis = null)
		{
			if (buttonDown != null)
			{
				if (!(bool)buttonDown)
				{
					ToggleShow();
				}
			}

			if (xAxis != null)
			{
				// A jump needs the axis to pass the last recorded value, so a second jump in the
				// same direction needs a more extreme value unless the other direction was used in
				// between.
				if ((float)xAxis < -0.5f && (float)xAxis < _lastXAxisValue)
				{
					ScrollText(-_logs.Count);
					_lastXAxisValue = (float)xAxis;
				}
				if ((float)xAxis > 0.5f && (float)xAxis > _lastXAxisValue)
				{
					ScrollText(_logs.Count);
					_lastXAxisValue = (float)xAxis;
				}
			}

			if (yAxis != null)
			{
				if ((float)yAxis >= 0.1f || (float)yAxis <= -0.1f)
				{
					ScrollText((int)((-(float)yAxis) * 10));
				}
			}
		}

		/// <summary>
		/// Any scroll pauses following. Reaching or passing the last page pins the view there and
		/// resumes following; for example 100 rows, 25 lines and a target of 80 give 75, unpaused.
		/// </summary>
		void ScrollText(int linesToScroll)
		{
			_paused = true;
			_firstShownLogNum += linesToScroll;

			if (_firstShownLogNum < 0)
			{
				_firstShownLogNum = 0;
			}
			else if (_firstShownLogNum >= _logs.Count - _maxLinesToDraw)
			{
				if (_logs.Count <= _maxLinesToDraw)
				{
					_firstShownLogNum = 0;
				}
				else
				{
					_firstShownLogNum = _logs.Count - _maxLinesToDraw;
				}

				_paused = false;
			}

			UpdateScrollbar();
		}

		/// <summary>
		/// Runs only while the console is shown and the quads exist; Show calls it to catch up. The
		/// thumb has zero height when every row fits.
		/// </summary>
		void UpdateScrollbar()
		{
			if (!_shown) { return; }
			if (_bgQuadList == null) { return; }

			float top = _bgQuadListSbArea.Y;
			float height = 0;
			if (_logs.Count > _maxLinesToDraw)
			{
				float start = (float)_firstShownLogNum / _logs.Count;
				// The end fraction uses the first row plus twice the line count minus one: first
				// row 50, 25 lines and 100 rows give a start of 0.5 and an end of 0.99.
				float end = ((float)(_firstShownLogNum + _maxLinesToDraw + (_maxLinesToDraw - 1)) / _logs.Count);
				top = _bgQuadListSbArea.Y + (_bgQuadListSbArea.H * start);
				height = ((_bgQuadListSbArea.Y + (_bgQuadListSbArea.H * end)) - top);
			}
			_bgQuadList.SetQuadPositionRatioed(5,
				new Dimension(_bgQuadListSbArea.X, top, _bgQuadListSbArea.W, height));
		}

		/// <summary>
		/// These return the base colours before the opacity scaling applied in the constructor.
		/// </summary>
		public static ColourRGB TraceColour()
		{
			return Colour.Beige;
		}
		public static ColourRGB DebugColour()
		{
			return Colour.BlizzardBlue.Darken(0.2f);
		}
		public static ColourRGB InfoColour()
		{
			return Colour.Gray2.Darken(0.1f);
		}
		public static ColourRGB WarningColour()
		{
			return Colour.SelectiveYellow.Darken(0.3f);
		}
		public static ColourRGB ErrorColour()
		{
			return Colour.MilanoRed.Desaturate(0.2f).Lighten(0.2f);
		}
		public static ColourRGB FatalColour()
		{
			return Colour.Red;
		}

		public static ColourRGB NoteNormalColour()
		{
			return Colour.Gray1;
		}
		public static ColourRGB NoteBadColour()
		{
			return Colour.MexicanRed.Desaturate(0.3f).Lighten(0.1f);
		}
		public static ColourRGB NoteStandoutColour()
		{
			return Colour.PurpleC1.Desaturate(0.2f);
		}
		public static ColourRGB NoteAltColour()
		{
			return Colour.Wafer.Darken(0.1f);
		}

		/// <summary>
		/// One display row; WrappedState holds the row states set in DoAddLog, which
		/// MoveLogsToUnProcessedLogs reads to join rows again.
		/// </summary>
		public class LogLine
		{
			public Log.Level Level;
			public Log.NoteType NoteType;
			public string Message;
			public byte WrappedState;
		}
	}
}
